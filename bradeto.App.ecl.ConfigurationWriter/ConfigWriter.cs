/*
 * Reads /URL= and /AUTOLOGIN= setup arguments into static fields, then writes an INI file in the
 * folder above the program's startup folder. Main must parse the arguments before calling
 * WriteClientConfig, since the writer reads those shared fields. An existing file is kept if it
 * already holds the section header; otherwise it is replaced whole. Every failure is reported
 * through a message box rather than an exit code.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace bradeto.App.ecl.ConfigurationWriter
{
    public class ConfigWriter
    {
        /// <summary>
        /// Becomes the Service value; stays empty when no /URL argument is given.
        /// </summary>
        private static string _Url = string.Empty;
        /// <summary>
        /// Only the exact text "1" adds the NeedLogin=0 line.
        /// </summary>
        private static string _AutoLogin = string.Empty;
        private const string _ClientIniFile = @"\..\ensochemLab.ini";

        public ConfigWriter()
        {
            return;
        }



        private static bool WriteClientConfig()
        {
            try
            {
                // Backslashes are swapped for the platform separator so the relative path resolves
                // outside Windows too.
                string filename = Application.StartupPath + _ClientIniFile.Replace('\\', Path.DirectorySeparatorChar);

                if (File.Exists(filename))
                {
                    string data = File.ReadAllText(filename).Trim();

                    if (!string.IsNullOrEmpty(data))
                    {
                        // The header may appear anywhere in the file; if found, nothing is written
                        // and the call still counts as success.
                        if (data.IndexOf("[jalvimexLab]") >= 0)
                        {
                            return true;
                        }
                    }
                }

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.AppendLine("[jalvimexLab]");
                sb.AppendLine(string.Format("Service={0}", _Url));

                // Example: /AUTOLOGIN=1 writes NeedLogin=0, while "0" or a missing argument omits
                // the line.
                if (_AutoLogin.Equals("1"))
                {
                    sb.AppendLine("NeedLogin=0");
                }

                sb.AppendLine();
                sb.AppendLine("[ASP]");
                sb.AppendLine("ExperimentData=Server.aspx");
                sb.AppendLine("UserData=Server.aspx");
                sb.AppendLine("GeneralData=Server.aspx");
                sb.AppendLine("BinaryData=Binaries.aspx");
                sb.AppendLine("DbAdministration=DbAdmin.aspx");

                // Opening with a path overwrites any existing file, dropping its other contents.
                using (StreamWriter sw = new StreamWriter(filename))
                {
                    sw.Write(sb.ToString());
                }

                return true;
            }
            catch (Exception e)
            {
                // Returning false makes Main show a second, generic error after this one.
                MessageBox.Show(string.Format(ErrorMessages.Err_WriteClientConfigException, e.Message), ErrorMessages.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
        }

        [STAThread]
        private static void Main(string[] Params)
        {
            // Without arguments nothing is parsed or written.
            if (Params.Length == 0)
            {
                MessageBox.Show(ErrorMessages.Err_NotCalledFromSetup, ErrorMessages.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }
            
            foreach (string param in Params)
            {
                string[] p = param.Split(new char[] { '=' }, 2);

                if (p.Length == 2)
                {
                    // Keys are matched case-insensitively; unknown keys and arguments without '='
                    // are ignored, and a repeated key keeps its last value.
                    switch (p[0].Trim().ToUpper())
                    {
                        case "/URL":
                            _Url = p[1].Trim();
                            // One surrounding quote is stripped from each end, so "\"abc\""
                            // becomes abc.
                            if (_Url.Length > 0 && _Url[0] == '\"')
                            {
                                _Url = _Url.Remove(0, 1);
                            }
                            if (_Url.Length > 0 && _Url[_Url.Length - 1] == '\"')
                            {
                                _Url = _Url.Remove(_Url.Length - 1, 1);
                            }
                            break;
                        case "/AUTOLOGIN":
                            _AutoLogin = p[1].Trim();
                            break;
                    }
                }
            }

            bool res = WriteClientConfig();

            if (!res)
            {
                MessageBox.Show(ErrorMessages.Err_CouldNotWriteClientCfg, ErrorMessages.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
