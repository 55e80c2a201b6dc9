/*
 * Holds the caption and message texts for ConfigWriter's error dialogs;
 * Err_WriteClientConfigException expects the exception message as its {0} argument.
 */
using System.Windows.Forms;

namespace bradeto.App.ecl.ConfigurationWriter
{
    public class ErrorMessages
    {
        public const string Caption = "Error";
        public const string Err_CouldNotWriteClientCfg = "Could not write client configuration data";
        public const string Err_WriteClientConfigException = "Unable to write client configuration: {0}";
        public const string Err_NotCalledFromSetup = "This program has to be called by Setup.exe engine";
    }
}
