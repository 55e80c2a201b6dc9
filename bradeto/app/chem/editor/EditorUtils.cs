using System;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using bradeto.Lib.Classes;
using bradeto.Lib.Classes.Windows;
using bradeto.app.chem.editor.Files;

namespace bradeto.app.chem.editor
{
    /// <summary>
    /// Carries no data; the handler reads the settings from the sending dialog.
    /// </summary>
    public class ApplyEventArgs : EventArgs
    {
        public ApplyEventArgs()
        {
        }
    }

    /// <summary>
    /// Zusätzliche Funktionen für den Jalvimex_Editor
    /// </summary>
    internal class EditorUtils
    {
        /// <summary>
        /// Datei in den Papierkorb verschieben
        /// </summary>
        /// <param name="filename">Zu löschende Datei</param>
        /// <returns>true, wenn das Löschen erfolgreich war.</returns>
        public static bool SendFileToRecyleBin(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }
            try
            {
                WinAPI.SHFILEOPSTRUCT f = new WinAPI.SHFILEOPSTRUCT();
                f.wFunc = WinAPI.FO_DELETE;
                // SHFileOperation takes a list of paths, each ended by a null, with the list ended
                // by a second null.
                f.pFrom = filename + '\0' + '\0';
                // ALLOWUNDO sends the file to the recycle bin rather than deleting it;
                // NOCONFIRMATION skips the shell prompt.
                f.fFlags = (short)(WinAPI.FOF_ALLOWUNDO | WinAPI.FOF_NOCONFIRMATION);
                // Zero means success; any other code, or an exception, gives false.
                return (WinAPI.SHFileOperation(ref f) == 0);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Gibt das Enum in der richtigen Sprache zurück
        /// </summary>
        /// <param name="o">Enum</param>
        /// <returns>Lokalisiertes Enum</returns>
        public static string LocalizeEnum(object o)
        {
            Type t = o.GetType();
            // Nur behandeln, wenn das ein Enum ist
            if (!t.IsEnum)
            {
                return o.ToString();
            }
            try
            {
                // Resourcenmanager für das Enum constituieren
                ResourceManager rm = new ResourceManager(t);
                string s = rm.GetString(o.ToString());
                if (s != null)
                {
                    return s;
                }
            }
            catch (Exception ex)
            {
                // A failing lookup is shown to the user, but the enum's name is still returned.
                MessageBox.Show(ex.Message);
            }
            return o.ToString();
        }
    }
    /// <summary>
    /// Enthält Informationen zu einem File und einen eventuellen Prefix
    /// </summary>
    internal class TemplateFileInfo
    {
        System.IO.FileInfo fi;
        string displayName;
        string prefix;
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="fi">Die Dateiinformationen zum File</param>
        public TemplateFileInfo(FileInfo fi)
        {
            this.fi = fi;
            displayName = fi.Name;
            prefix = "";
            try
            {
                // Splits at the first hyphen only, so "003-a-b.ecsk" gives display name "a-b".
                // Without a hyphen, parts[1] throws and the whole name without extension is used.
                string[] parts = fi.Name.Split(new char[] { '-' }, 2);
                prefix = parts[0];
                displayName = Path.GetFileNameWithoutExtension(parts[1]);
            }
            catch
            {
                displayName = Path.GetFileNameWithoutExtension(fi.Name);
            }
            // Mit ChemEdit den effektiven Titel des SKetches finden
            try
            {
                // Files in no importable format keep the name taken from the file name.
                var ImportFormat = FileFormats.GetStandardImportFormat(fi.Name);
                if (ImportFormat == bradeto.Lib.Controls.ChemEdit.ImportableFormats.None)
                {
                    return;
                }

                var Sketch = new bradeto.Lib.Controls.ChemEdit.Sketch(AppSettings.Instance.SketchConfig);
                Sketch.Open(fi.FullName, ImportFormat);
                // The sketch's first text, if not empty, replaces the name taken from the file.
                var Title = Sketch.ExtractFirstText();
                if (Title != null && Title != "")
                {
                    displayName = Title;
                }
            }
            catch
            {
                // An unreadable file is reported, and the object keeps the file-derived name.
                Messages.ShowError("Error.CouldNotOpen", fi.FullName);
            }
        }
        /// <summary>
        /// Ändert den Prefix
        /// </summary>
        /// <param name="NewPrefix">Der neue Prefix</param>
        /// <param name="CheckDuplicates">Nach Duplikaten suchen</param>
        internal void SetPrefix(string NewPrefix, bool CheckDuplicates)
        {
            prefix = NewPrefix;
            string DirPart = Strings.AddBackslash(Path.GetDirectoryName(fi.FullName));
            // The name is rebuilt as prefix-name.ecsk from the filtered display name; the old
            // extension is not kept.
            string NewFilename = DirPart + prefix + '-' + FilterDisplayName() + ".ecsk";
            if (CheckDuplicates)
            {
                int Count = 1;
                // Check for duplicate names
                while (File.Exists(NewFilename))
                {
                    NewFilename = DirPart + prefix + '-' + FilterDisplayName() + " (" + Count++.ToString() + ").ecsk";
                }
            }
            // MoveTo throws if the target exists; afterwards fi refers to the new path.
            fi.MoveTo(NewFilename);
        }
        // Löscht alle ungültigen Zeichen
        private string FilterDisplayName()
        {
            return FilterName(displayName);
        }
        /// <summary>
        /// Löscht alle ungültigen Zeichen aus einem Namen
        /// </summary>
        /// <param name="name">der Name</param>
        /// <returns>Der gefilterte Name</returns>
        public static string FilterName(string name)
        {
            string newName = "";
            // Invalid characters are removed, not replaced, so "a/b" gives "ab". A name made only
            // of invalid characters gives "".
            char[] InvalidChars = Path.GetInvalidFileNameChars();
            foreach (char ch in name)
            {
                bool Invalid = false;
                foreach (char InvalidChar in InvalidChars)
                {
                    if (InvalidChar == ch)
                    {
                        Invalid = true;
                        break;
                    }
                }
                if (!Invalid)
                {
                    newName += ch;
                }
            }
            return newName;
        }
        /// <summary>
        /// Bestimmt den höchsten Prefix in diesem Verzeichnis
        /// </summary>
        /// <param name="di"></param>
        /// <returns></returns>
        private static string GetPrefix(DirectoryInfo di)
        {
            int HighestPrefix = 0;
            foreach (FileInfo fi in di.GetFiles())
            {
                try
                {
                    // Names with no number before the first hyphen fail to parse and are skipped.
                    string[] parts = fi.Name.Split('-');
                    string prefix = parts[0];
                    int prefixInt = int.Parse(prefix);
                    if (prefixInt > HighestPrefix)
                    {
                        HighestPrefix = prefixInt;
                    }
                }
                catch { }
            }
            // One above the highest prefix, so a folder without numbered files starts at "001".
            HighestPrefix += 1;
            return GetPrefix(HighestPrefix);
        }
        /// <summary>
        /// Bestimmt den Prefix für eine bestimmte Zahl
        /// </summary>
        /// <param name="n">der Basiswert</param>
        /// <returns>Der gültige Prefix</returns>
        public static string GetPrefix(int n)
        {
            string HighestPrefixString = string.Format("{0}", n);
            // Pads to at least three digits: 7 gives "007", while 1234 stays "1234".
            while (HighestPrefixString.Length < 3)
            {
                HighestPrefixString = '0' + HighestPrefixString;
            }
            return HighestPrefixString;
        }
        /// <summary>
        /// Entfernt den Prefix eines Dateinamens
        /// </summary>
        /// <param name="FileName">Der Dateiname</param>
        /// <returns>Dateiname ohne Prefix</returns>
        internal static string RemovePrefix(string FileName)
        {
            int Pos = FileName.IndexOf('-');
            if (Pos < 0)
            {
                return FileName; // kein Prefix vorhanden
            }
            string Prefix = FileName.Substring(0, Pos);
            // "-x" and "abc-x" keep their text; only a numeric part such as "012-x" is removed,
            // giving "x".
            if (string.IsNullOrEmpty(Prefix))
            {
                return FileName; // kein Prefix vorhanden
            }
            int Dummy;
            if (!int.TryParse(Prefix, out Dummy))
            {
                return FileName; // kein Prefix vorhanden
            }
            return FileName.Remove(0, Pos + 1);
        }
        /// <summary>
        /// Generiert einen neuen Filenamen
        /// </summary>
        /// <param name="di">Path des Files</param>
        /// <param name="templateName">Name des Files</param>
        /// <returns>Der generierte Filename</returns>
        public static string GenerateFilename(System.IO.DirectoryInfo di, string templateName)
        {
            // For example, prefixes 001 to 005 in di give "006-Name.ecsk".
            return Strings.AddBackslash(di.FullName) + GetPrefix(di) + '-' + FilterName(templateName) + ".ecsk";
        }
        /// <summary>
        /// Gibt das FileInfo-Objekt zurück
        /// </summary>
        public FileInfo FileInfo
        {
            get
            {
                return fi;
            }
        }
        /// <summary>
        /// Setzt oder liest den Anzeigenamen
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                try
                {
                    // The display name changes even when the rename is skipped because the target
                    // exists or the move fails.
                    displayName = value;
                    string DirPart = Strings.AddBackslash(Path.GetDirectoryName(fi.FullName));
                    string NewFilename = DirPart + prefix + '-' + FilterDisplayName() + ".ecsk";
                    if (!File.Exists(NewFilename))
                    {
                        fi.MoveTo(NewFilename);
                    }
                }
                catch (Exception ex)
                {
                    Messages.ShowError("Error.CouldNotMoveFile", ex);
                }

            }
        }
        /// <summary>
        /// Setzt oder liest den Prefix und prüft, bis der Filename gültig ist
        /// </summary>
        public string Prefix
        {
            get
            {
                return prefix;
            }
            set
            {
                // Renames the file, adding " (n)" while the target name is taken.
                SetPrefix(value, true);
            }
        }
        /// <summary>
        /// Gibt den Anzeigenamen als ToString zurück
        /// </summary>
        public override string ToString()
        {
            return displayName;
        }

    }
}
