using System.Drawing;

namespace bradeto.app.chem.editor.Properties
{
    /// <summary>
    /// The program's icons, embedded beside this class (plain placeholders for the brands' icons).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each access makes a new Icon from the embedded stream.
        /// </summary>
        internal static Icon AccordDraw
        {
            get { return Load("AccordDraw.ico"); }
        }

        internal static Icon drataTix
        {
            get { return Load("drataTix.ico"); }
        }

        private static Icon Load(string name)
        {
            // The resource name is the namespace of this class plus the file name, so an icon file
            // must lie beside this class to be found.
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name));
        }
    }
}
