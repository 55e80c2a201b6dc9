/*
 * Looks up localized strings by ID in the resources embedded for this type. Each method builds a
 * fresh ResourceManager and returns the ID itself when the resource is missing or empty. The
 * variants then normalise line breaks: Get(ID, KeepBreaks) trims each line and rejoins the lines,
 * while GetFlat joins the trimmed lines with nothing between them. Any exception is swallowed, and
 * the method then returns null.
 */
using System;
using System.Text;
using System.Resources;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
    public class StringResources
    {
        public static String Get(String ID)
        {
            String res = null;
            try
            {
                ResourceManager rm = new ResourceManager(typeof(StringResources));
                res = rm.GetString(ID);
                if (String.IsNullOrEmpty(res))
                {
                    // Returning the ID lets callers such as Action.GetString detect a missing
                    // resource by comparing the result with the key.
                    res = ID;
                }

            }
            catch
            {
            }

            return res;
        }

        public static String Get(String ID, bool KeepBreaks)
        {
            String res = null;
            try
            {
                ResourceManager rm = new ResourceManager(typeof(StringResources));
                res = rm.GetString(ID);
                if (String.IsNullOrEmpty(res))
                {
                    res = ID;
                }
                StringBuilder sb = new StringBuilder();
                // Only CRLF pairs split the text; a lone LF stays inside a line and is not trimmed
                // there.
                String[] ss = res.Split(new String[] { "\r\n" }, StringSplitOptions.None);
                foreach (String s in ss)
                {
                    sb.Append(s.Trim());
                    if (KeepBreaks)
                    {
                        // Example: "Hello \r\n World" gives "Hello\n\rWorld\n\r" here. The final
                        // Trim removes the trailing "\n\r", leaving "Hello\n\rWorld". Without
                        // KeepBreaks the result is "Hello World".
                        sb.Append("\n\r");
                    }
                    else
                    {
                        sb.Append(" ");
                    }
                }
                res = sb.ToString().Trim();


            }
            catch
            {
            }

            return res;
        }

        public static String GetFlat(String ID)
        {
            String res = null;
            try
            {
                ResourceManager rm = new ResourceManager(typeof(StringResources));
                res = rm.GetString(ID);
                if (String.IsNullOrEmpty(res))
                {
                    res = ID;
                }
                StringBuilder sb = new StringBuilder();
                String[] ss = res.Split(new String[] { "\r\n" }, StringSplitOptions.None);
                foreach (String s in ss)
                {
                    // Lines are joined with no separator, so "Hello \r\n World" becomes
                    // "HelloWorld".
                    sb.Append(s.Trim());

                }
                res = sb.ToString().Trim();


            }
            catch
            {
            }

            return res;
        }
    }
}
