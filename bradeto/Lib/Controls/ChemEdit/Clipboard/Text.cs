/*
 * Moves text between the editor's object data and the Windows clipboard. Copying joins the text of
 * the objects in a container and passes it to the Win32 SetClipboardData call as CF_TEXT, while
 * reading uses the Windows Forms clipboard with a format picked by OS version.
 * ContainedInClipboard and FetchFromClipboard share ContainsText, so a fetch builds an object only
 * when that format check passes.
 */
using System;

using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace bradeto.Lib.Controls.ChemEdit.Clipboard
{
    /// <summary>
    /// interface to the clipboard for text
    /// </summary>
    class Text
    {
        #region methods

        /// <summary>
        /// transfer text content from text data objects to the clipboard
        /// </summary>
        public static void CopyToClipboard(bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.ObjectDataContainer container)
        {
            // Each text object adds its text plus CRLF, so two objects with "A" and "B" give
            // "A\r\nB\r\n".
            string tx = "";

            foreach (bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData obj in container)
            {
                // A single non-text object ends the method before anything reaches the clipboard,
                // so a mixed selection copies nothing.
                if (obj.MainObjectType == ObjectData.MainObjectTypes.Text)
                {
                    bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.MultiTextData to = (bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.MultiTextData)obj;
                    tx += to.Text + "\r\n";
                }
                else
                {
                    // foreign objects
                    return;
                }
            }

            // tx starts as "" and every text object adds at least "\r\n", so this test only skips
            // the copy when the container held no objects.
            if (tx != null && tx.Length != 0)
            {
                // The string is converted to the system ANSI code page in unmanaged memory,
                // matching the CF_TEXT format passed next.
                IntPtr ptr = Marshal.StringToHGlobalAnsi(tx);
                bradeto.Lib.Classes.Windows.WinAPI.SetClipboardData(bradeto.Lib.Classes.Windows.WinAPI.CF_TEXT, ptr);
            }
        }

        private static string TextFormat()
        {
            // An NT platform with major version 5 or higher reads Unicode text, and anything else
            // falls back to plain text.
            if ((Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                (Environment.OSVersion.Version.Major >= 5))
            {
                // use unicode text if platform supports it
                return DataFormats.UnicodeText;
            }
            else
            {
                return DataFormats.Text;
            }
        }

        /// <summary>
        /// asserts that the clipboards content is text
        /// </summary>
        private static bool ContainsText()
        {
            // Any exception from clipboard access is reported as no text rather than thrown.
            try
            {
                IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();

                if (iData != null)
                {
                    return iData.GetDataPresent(TextFormat(), false);
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// asserts if text is contained in the clipboard
        /// </summary>
        public static bool ContainedInClipboard
        {
            get
            {
                return ContainsText();
            }
        }

        /// <summary>
        /// gets the content of the clipboard as a string
        /// </summary>
        private static string GetText()
        {
            try
            {
                IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();

                if (iData != null)
                {
                    // The as cast yields null when the data is not a string, which falls through
                    // to the empty result.
                    string retval = iData.GetData(TextFormat(), false) as string;
                    
                    if (retval != null)
                    {
                        return retval;
                    }
                }

                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// fetches the content of the clipboard if it contains text
        /// </summary>
        public static bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.MultiTextData FetchFromClipboard()
        {
            bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.MultiTextData retval = null;

            // Returns null when no text is present, so callers must check, and the text can still
            // be empty if reading fails after this check.
            if (ContainsText() == true)
            {
                retval = new bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.MultiTextData();

                retval.Text = GetText();
            }
        
            return retval;
        }

        #endregion
    }
}
