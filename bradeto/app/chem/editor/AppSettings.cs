/*
 * Holds the editor's user preferences as one lazily created shared instance, stored as XML in a
 * per-user profile folder. Instance calls Load on first use. Load runs XmlSerializer, which builds
 * the object through the protected constructor's defaults and then applies each stored public
 * read/write property. Save writes the same properties back. While Save runs, the _Saving flag and
 * the help-map rewrite replace known folders with $(EXEPATH), $(COMMONFILES) or $(PROFILE) tokens,
 * and both are undone afterwards so paths in memory stay absolute. Nested configurations and the
 * help-file map travel as Base64 BinaryFormatter text, read back through SettingsBinder's type
 * filter, while toolbar objects live in static fields shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using bradeto.app.chem.editor.PropertiesInternal;
using bradeto.Lib.Classes;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Configurations;

namespace bradeto.app.chem.editor
{
    [Serializable]
    public class AppSettings : ICloneable
    {
        private const String _AccordDrawConfigPath = @"Seltezo\Accord Draw";
        private const String _AccordDrawHelpPath = @"Seltezo\Accord Draw 1.0\Help";

        /// <summary>
        /// Tokens stored in place of the executable's folder, the common program files folder and
        /// the profile folder; SetPlaceHolder and RemovePlaceHolder convert between each token and
        /// its absolute folder.
        /// </summary>
        private const String _PathExeLocation = "$(EXEPATH)";
        private const String _PathCommonFiles = "$(COMMONFILES)";
        private const String _PathUserProfile = "$(PROFILE)";

        /// <summary>
        /// Shared instance, null until Instance or Load first runs; Load and CopyFrom replace it,
        /// so references taken earlier keep the old object.
        /// </summary>
        private static AppSettings instance;
        private bool isAccordDraw;
        /// <summary>
        /// An empty or missing folder here means "use the default"; the StandardTemplates getter
        /// then writes the computed default back into this field.
        /// </summary>
        private String standardTemplates = @"";
        private String privateTemplates = String.Empty;
        private SketchConfiguration sketchConfig;
        private EditConfiguration editConfig;
        private Languages language;
        private ArrayList recentFiles = new ArrayList();
        /// <summary>
        /// True only inside Save, which makes the template getters hand placeholder forms to the
        /// XML writer.
        /// </summary>
        private bool _Saving;
        private float FLastScaleFactor = 100f;
        private bool queryFeatures = true;
        /// <summary>
        /// Static, so XmlSerializer never stores these and every instance, clones included, sees
        /// the same toolbar objects.
        /// </summary>
        private static ToolStripContainer toolstripContainer = null;
        private static ToolStrip[] toolbars = null;
        internal static ToolStripInfo[] visibleToolbars = null;
        private bool formulaPanelVisible = false;
        private bool propertyPanelVisible = false;
        private int propertyPanelWidth = 260;
        private LeftRight propertyPanelDock = LeftRight.Right;
        private String printerName = String.Empty;
        private String paperSource = String.Empty;
        private String paperSize = String.Empty;
        private Margins printMargins;
        private bool printLandscape;
        private Size propertyDialogSize = System.Drawing.Size.Empty;
        private Point propertyDialogPosition = System.Drawing.Point.Empty;
        /// <summary>
        /// Maps a Languages value to a help-file path; values are absolute in memory and carry
        /// placeholder tokens only while Save runs.
        /// </summary>
        private Hashtable helpNamespaces = new Hashtable();
        /// <summary>
        /// Location, width and height start at -1 until a stored window geometry is read.
        /// </summary>
        private Point location = new Point(-1, -1);
        private int width = -1;
        private int height = -1;
        private FormWindowState windowState = FormWindowState.Maximized;

        private bool switchFromTemplateToSelect = false;
        private bool switchFromAtomToSelect = false;
        private bool switchFromBondToSelect = false;
        /// <summary>
        /// Starts at False; the getter turns the Default state into True or False from
        /// IsAccordDraw.
        /// </summary>
        private bradeto.app.chem.editor.Common.Settings.SettingsBool silentTemplateSelect = Common.Settings.SettingsBool.False;

        [Browsable(false)]
        public static AppSettings Instance
        {
            // Once Load has run, instance is set on every path, including failure, so this getter
            // does not return null afterwards.
            get
            {
                if (instance == null)
                {
                    Load();
                }
                return instance;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsAccordDraw
        {
            get { return isAccordDraw; }
            // Turning the flag on forces the language to en. The flag is XmlIgnore, so it is never
            // persisted and must be set again after each Load.
            set
            {
                isAccordDraw = value;
                if (isAccordDraw)
                    language = Languages.en;
            }
        }

        /// <summary>
        /// Checks the executable's folder first, then common program files, then the profile
        /// folder, and rewrites only the first that matches; with C:\App as the exe folder,
        /// C:\App\Templates becomes $(EXEPATH)\Templates, and a path matching none comes back
        /// unchanged.
        /// </summary>
        private String SetPlaceHolder(String PathName)
        {
            String ExePath = Assembly.GetExecutingAssembly().Location;
            ExePath = Path.GetDirectoryName(ExePath);

            if (PathName.IndexOf(ExePath, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // The folder's length is cut from the front of the path and the token is put in
                // its place, so the rest of the path, starting with its backslash, is kept.
                PathName = PathName.Remove(0, ExePath.Length);
                PathName = _PathExeLocation + PathName;
            }
            else
            {
                ExePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                if (PathName.IndexOf(ExePath, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    PathName = PathName.Remove(0, ExePath.Length);
                    PathName = _PathCommonFiles + PathName;
                }
                else
                {
                    // GetProfileFolder may create the profile folder and shows an error dialog if
                    // that fails.
                    ExePath = GetProfileFolder();
                    if (PathName.IndexOf(ExePath, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        PathName = PathName.Remove(0, ExePath.Length);
                        PathName = _PathUserProfile + PathName;
                    }
                }
            }
            return PathName;
        }

        /// <summary>
        /// Reverses SetPlaceHolder: $(EXEPATH)\Templates becomes the executable's folder plus
        /// \Templates. Only the first matching token is expanded, and a path without tokens passes
        /// through.
        /// </summary>
        private String RemovePlaceHolder(String PathName)
        {
            String ExePath;
            if (PathName.IndexOf(_PathExeLocation, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                ExePath = Assembly.GetExecutingAssembly().Location;
                ExePath = Path.GetDirectoryName(ExePath);
                PathName = PathName.Remove(0, _PathExeLocation.Length);
                PathName = ExePath + PathName;
            }
            else
            {
                if (PathName.IndexOf(_PathCommonFiles, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    ExePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                    PathName = PathName.Remove(0, _PathCommonFiles.Length);
                    PathName = ExePath + PathName;
                }
                else
                {
                    if (PathName.IndexOf(_PathUserProfile, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        ExePath = GetProfileFolder();
                        PathName = PathName.Remove(0, _PathUserProfile.Length);
                        PathName = ExePath + PathName;
                    }
                }
            }
            return PathName;
        }

        private void SetHelpDirectoryPlaceHolders()
        {
            // A new table is built instead of assigning into helpNamespaces, because changing a
            // Hashtable while enumerating its Keys throws.
            Hashtable copy = new Hashtable();

            foreach (Languages Lng in helpNamespaces.Keys)
            {
                String LngNameSpace = (String)helpNamespaces[Lng];
                LngNameSpace = SetPlaceHolder(LngNameSpace);
                copy.Add(Lng, LngNameSpace);
            }
            helpNamespaces = copy;
        }

        private void RemoveHelpDirectoryPlaceHolders()
        {
            Hashtable copy = new Hashtable();

            // Same rebuild as SetHelpDirectoryPlaceHolders, turning tokens back into absolute
            // paths.
            foreach (Languages Lng in helpNamespaces.Keys)
            {
                String LngNameSpace = (String)helpNamespaces[Lng];
                LngNameSpace = RemovePlaceHolder(LngNameSpace);
                copy.Add(Lng, LngNameSpace);
            }
            helpNamespaces = copy;
        }

        [Editor(typeof(DirectoryEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(DirectoryConverter))]
        [Category("General")]
        public String StandardTemplates
        {
            get
            {
                // An existing folder is returned without its trailing backslash, and in token form
                // while Save is writing.
                if (standardTemplates != "" && Directory.Exists(standardTemplates))
                {
                    String ret = Strings.RemoveBackslash(standardTemplates);
                    if (_Saving)
                        ret = SetPlaceHolder(ret);
                    return ret;
                }

                // The fallback is the Templates folder beside the executable. It is stored in the
                // field even if that folder does not exist, so later reads recompute it until it
                // does.
                String filePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                standardTemplates = Strings.AddBackslash(Path.GetDirectoryName(filePath)) + "Templates";
                String tmpRet = Strings.RemoveBackslash(standardTemplates);
                if (_Saving)
                    tmpRet = SetPlaceHolder(tmpRet);
                return tmpRet;
            }
            set
            {
                // Values arriving from the XML file may carry tokens, so the setter expands them
                // before storing.
                String set = Strings.RemoveBackslash(value);
                set = RemovePlaceHolder(set);
                standardTemplates = set;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public String StandardLngTemplates
        {
            get
            {
                // While Save runs, this value would be in placeholder form, but the property is
                // XmlIgnore and is not read by the serializer.
                String templates = StandardTemplates;
                if (String.IsNullOrEmpty(templates))
                {
                    return String.Empty;
                }

                // Appends the language as a suffix: C:\App\Templates with de gives
                // C:\App\Templates.de, returned only if that folder exists, otherwise empty.
                templates = templates + "." + Language;
                if (Directory.Exists(templates))
                    return templates;

                return String.Empty;
            }
        }

        [TypeConverter(typeof(DirectoryConverter))]
        [Category("General")]
        [Editor(typeof(DirectoryEditor), typeof(UITypeEditor))]
        public String PrivateTemplates
        {
            get
            {
                // Same pattern as StandardTemplates, but the fallback is a Templates folder under
                // the profile folder.
                if (privateTemplates != "" && Directory.Exists(privateTemplates))
                {
                    String ret = Strings.RemoveBackslash(privateTemplates);
                    if (_Saving)
                        ret = SetPlaceHolder(ret);
                    return ret;
                }

                String profileFolder = GetProfileFolder();
                // A null profile folder means its creation failed and an error was already shown.
                if (String.IsNullOrEmpty(profileFolder))
                {
                    return String.Empty;
                }

                profileFolder = Strings.AddBackslash(profileFolder) + "Templates";
                // The fallback folder is created on first read. If creation fails, an error is
                // shown and the field is set to null.
                try
                {
                    if (!Directory.Exists(profileFolder))
                        Directory.CreateDirectory(profileFolder);
                    privateTemplates = profileFolder;
                }
                catch (Exception Exp)
                {
                    Messages.ShowError("Settings.CreateTemplateDirError", Exp);
                    privateTemplates = null;
                }

                String privTempln = Strings.RemoveBackslash(privateTemplates);
                if (_Saving)
                    privTempln = SetPlaceHolder(privTempln);
                
                return privTempln;
            }
            set
            {
                String set = Strings.RemoveBackslash(value);
                set = RemovePlaceHolder(set);
                privateTemplates = set;
            }
        }

        /// <summary>
        /// Builds ApplicationData\AppSettingsFolder\ApplicationName and creates it if missing. On
        /// failure it shows an error and returns null, which Save, Load and the template getters
        /// treat as "no profile folder".
        /// </summary>
        private static String GetProfileFolder()
        {
            String folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            folder = Strings.AddBackslash(folder) + GlobalStrings.AppSettingsFolder;
            folder = Strings.AddBackslash(folder) + GlobalStrings.ApplicationName;
            try
            {
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
            }
            catch (Exception Exp)
            {
                Messages.ShowError("Settings.CreateProfileDirError", Exp);
                folder = null;
            }

            return folder;
        }

        [Browsable(false)]
        [XmlIgnore]
        public SketchConfiguration SketchConfig
        {
            get { return sketchConfig; }
            set { sketchConfig = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public EditConfiguration EditConfig
        {
            get { return editConfig; }
            set { editConfig = value; }
        }

        /// <summary>
        /// Stores editConfig in the XML file as Base64 BinaryFormatter bytes, because the object
        /// itself is XmlIgnore.
        /// </summary>
        [Browsable(false)]
        public String EditConfigB64
        {
            get
            {
                IFormatter Frmt = new BinaryFormatter();
                MemoryStream buf = new MemoryStream();
                Frmt.Serialize(buf, editConfig);
                buf.Close();
                return Convert.ToBase64String(buf.GetBuffer());
            }
            // Any decoding, binder or cast failure is swallowed, leaving the configuration the
            // constructor created.
            set
            {
                try
                {
                    IFormatter Frmt = new BinaryFormatter();
                    MemoryStream buf = new MemoryStream(Convert.FromBase64String(value));
                    Frmt.Binder = new SettingsBinder();
                    Object obj = Frmt.Deserialize(buf);
                    buf.Close();
                    editConfig = (EditConfiguration)obj;
                }
                catch { }
            }
        }

        /// <summary>
        /// Same Base64 round trip as EditConfigB64, for the sketch configuration.
        /// </summary>
        [Browsable(false)]
        public String SketchConfigB64
        {
            get
            {
                IFormatter Frmt = new BinaryFormatter();
                MemoryStream buf = new MemoryStream();
                Frmt.Serialize(buf, sketchConfig);
                buf.Close();
                return Convert.ToBase64String(buf.GetBuffer());
            }
            set
            {
                try
                {
                    IFormatter Frmt = new BinaryFormatter();
                    MemoryStream buf = new MemoryStream(Convert.FromBase64String(value));
                    Frmt.Binder = new SettingsBinder();
                    Object obj = Frmt.Deserialize(buf);
                    buf.Close();
                    sketchConfig = (SketchConfiguration)obj;
                    // EnsureChildObjects runs after the deserialized object has been stored in
                    // sketchConfig, before the setter returns.
                    sketchConfig.EnsureChildObjects();
                }
                catch { }
            }
        }

        [Browsable(false)]
        public bool PruneUndo
        {
            // Always true; with no setter, XmlSerializer does not store it.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The current language also selects which help-map entry HelpNamespace reads and writes,
        /// and which language-specific template folder StandardLngTemplates looks for.
        /// </summary>
        [Category("General")]
        [ReadOnly(false)]
        public bradeto.app.chem.editor.Languages Language
        {
            get { return language; }
            set { language = value; }
        }

        public void Save()
        {
            try
            {
                // With no profile folder, Save returns without writing; the finally block still
                // runs.
                String folder = GetProfileFolder();
                if (String.IsNullOrEmpty(folder))
                {
                    return;
                }

                String fileName = Strings.AddBackslash(folder) + GlobalStrings.SettingsFile;
                // The help map is rewritten to token form before serializing, because the
                // HelpNamespaces getter Base64-encodes it as it stands.
                SetHelpDirectoryPlaceHolders();

                // Set after the map rewrite so the template getters emit tokens during Serialize;
                // the finally block resets both on success, on failure and on the early return.
                _Saving = true;

                XmlSerializer ser = new XmlSerializer(typeof(bradeto.app.chem.editor.AppSettings));
                StreamWriter writer = new StreamWriter(fileName);
                ser.Serialize(writer, this);
                writer.Close();
            }
            catch (Exception Exp)
            {
                Messages.ShowError("Settings.SaveProfile", Exp);
            }
            finally
            {
                RemoveHelpDirectoryPlaceHolders();
                _Saving = false;
            }
        }

        /// <summary>
        /// Returns defaults when there is no profile folder, when the settings file is missing, or
        /// when reading fails (after an error dialog). Otherwise it returns the deserialized
        /// object, and in every case it stores the result in instance.
        /// </summary>
        public static AppSettings Load()
        {
            try
            {
                String folder = GetProfileFolder();
                if (String.IsNullOrEmpty(folder))
                {
                    instance = new bradeto.app.chem.editor.AppSettings();
                    return instance;
                }

                String fileName = Strings.AddBackslash(folder) + GlobalStrings.SettingsFile;
                if (!File.Exists(fileName))
                {
                    instance = new bradeto.app.chem.editor.AppSettings();
                    return instance;
                }

                XmlSerializer ser = new XmlSerializer(typeof(bradeto.app.chem.editor.AppSettings));

                FileStream Appsettings = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                XmlTextReader reader = new XmlTextReader(Appsettings);
                // With no resolver, DTDs and other external resources named in the file are not
                // fetched.
                reader.XmlResolver = null;
                // Elements missing from the file leave the constructor's defaults in place, since
                // XmlSerializer only assigns properties it finds.
                bradeto.app.chem.editor.AppSettings value = (bradeto.app.chem.editor.AppSettings)ser.Deserialize(reader);
                reader.Close();
                instance = value;
            }
            catch (Exception Exp)
            {
                Messages.ShowError("Settings.LoadProfile", Exp);
                instance = new bradeto.app.chem.editor.AppSettings();
            }
            finally
            {
                // Runs on every path, because each branch above has assigned instance. Settings
                // read from the file already had their template paths expanded by the property
                // setters, and this expands the help map.
                instance.RemoveHelpDirectoryPlaceHolders();
            }
            return instance;
        }

        /// <summary>
        /// Protected, so code outside the class and its subclasses gets settings through Instance,
        /// Load or Clone.
        /// </summary>
        protected AppSettings()
        {
            InitDefault();

            // Picks the language from the current culture's two-letter code: "de" and "fr" select
            // those languages, and anything else gives en.
            String langId = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            if (langId == Languages.de.ToString())
            {
                language = Languages.de;
            }
            else if (langId == Languages.fr.ToString())
            {
                language = Languages.fr;
            }
            else
            {
                language = Languages.en;
            }
        }

        /// <summary>
        /// Moves or inserts the file at the front and keeps at most four entries. [a,b,c,d] plus c
        /// gives [c,a,b,d], then plus e gives [e,c,a,b].
        /// </summary>
        public void AddRecentFile(String filename)
        {
            // Removes only the first equal entry, found with ArrayList's case-sensitive equality.
            recentFiles.Remove(filename);
            recentFiles.Insert(0, filename);
            while (recentFiles.Count > 4)
            {
                recentFiles.RemoveAt(4);
            }
        }

        [Browsable(false)]
        public String HelpNamespaces
        {
            get
            {
                // An empty map is written as an empty string, which the setter reads back as "keep
                // the current map".
                if (helpNamespaces.Count == 0)
                    return String.Empty;
                IFormatter Frmt = new BinaryFormatter();
                MemoryStream buf = new MemoryStream();
                Frmt.Serialize(buf, helpNamespaces);
                buf.Close();
                return Convert.ToBase64String(buf.GetBuffer());
            }
            set
            {
                MemoryStream buf = null;

                try
                {
                    IFormatter Frmt = new BinaryFormatter();
                    buf = new MemoryStream(Convert.FromBase64String(value));
                    // An empty string decodes to zero bytes and leaves the map as it was.
                    if (buf == null || buf.Length == 0L)
                        return;
                    Frmt.Binder = new SettingsBinder();
                    Object obj = Frmt.Deserialize(buf);
                    buf.Close();
                    helpNamespaces = (Hashtable)obj;
                }
                catch { }
                finally
                {
                    // Ensures the map is never null, whatever the deserializer produced. The
                    // stream may already be closed here, and closing it again does no harm.
                    if (helpNamespaces == null)
                        helpNamespaces = new Hashtable();
                    if (buf != null) buf.Close();
                }
            }
        }

        /// <summary>
        /// Used by every BinaryFormatter read in this class: a rejected type throws
        /// SerializationException, which the property setters swallow.
        /// </summary>
        private sealed class SettingsBinder : SerializationBinder
        {
            public override Type BindToType(String assemblyName, String typeName)
            {
                // Resolves the name as "type, assembly"; an unknown type is rejected just like a
                // disallowed one.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException(typeName);
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type. A closed generic needs every argument
            /// allowed and then its definition checked: List&lt;String&gt; passes through String
            /// and List&lt;&gt;, while Dictionary&lt;String,Int32&gt; fails because
            /// Dictionary&lt;,&gt; is not listed.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    foreach (Type arg in type.GetGenericArguments())
                        if (!IsAllowed(arg))
                            return false;
                    type = type.GetGenericTypeDefinition();
                }
                Assembly asm = type.Assembly;
                if (asm == typeof(AppSettings).Assembly || asm == typeof(Color).Assembly) // the program's own types and System.Drawing's
                    return true;
                return type.IsPrimitive || type.IsEnum || type == typeof(String) || type == typeof(Decimal)
                    || type == typeof(DateTime) || type == typeof(Hashtable) || type == typeof(ArrayList)
                    || type == typeof(List<>);
            }
        }

        /// <summary>
        /// Looks for ApplicationName.&lt;language&gt;.chm in a fixed folder under common program
        /// files, and falls back to the help folder beside the executable if that file is absent.
        /// </summary>
        private String GetDefaultHelpPathAccord()
        {
            String ProgramFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            String tmpPath = Strings.AddBackslash(ProgramFilesPath) + _AccordDrawHelpPath;

            tmpPath = Strings.AddBackslash(tmpPath) + GlobalStrings.ApplicationName + "."
                + language.ToString() + ".chm";

            if (!File.Exists(tmpPath))
            {
                tmpPath = GetDefaultHelpPathDrataTix();
            }
            return tmpPath;
        }

        /// <summary>
        /// Builds &lt;exe folder&gt;\help\ApplicationName.&lt;language&gt;.chm, for example
        /// ...\help\ApplicationName.de.chm, without checking that the file exists.
        /// </summary>
        private String GetDefaultHelpPathDrataTix()
        {
            String AppPath = Assembly.GetExecutingAssembly().Location;
            String helpFolder = Path.GetDirectoryName(AppPath);
            helpFolder = Strings.AddBackslash(helpFolder) + "help";
            return Strings.AddBackslash(helpFolder) + GlobalStrings.ApplicationName + "." + language.ToString() + ".chm";
        }

        private String GetDefaultHelpPath()
        {
            if (IsAccordDraw)
                return GetDefaultHelpPathAccord();
            return GetDefaultHelpPathDrataTix();
        }

        [Editor(typeof(HelpFileEditor), typeof(UITypeEditor))]
        [XmlIgnore()]
        [Category("Help")]
        [TypeConverter(typeof(FileConverter))]
        public String HelpNamespace
        {
            get
            {
                // A missing or empty entry for the current language is replaced by the default
                // path and cached in the map, so the next Save stores it.
                String retVal = (String)helpNamespaces[language];
                if (String.IsNullOrEmpty(retVal))
                {
                    retVal = GetDefaultHelpPath();
                    helpNamespaces[language] = retVal;
                }
                return retVal;
            }
            set
            {
                // Storing an empty string makes the next read fall back to the default path again.
                helpNamespaces[language] = value;
            }
        }

        [Browsable(false)]
        public Point Location
        {
            get { return location; }
            set { location = value; }
        }

        [Browsable(false)]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        [Browsable(false)]
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        [Browsable(false)]
        public FormWindowState WindowState
        {
            get { return windowState; }
            set { windowState = value; }
        }

        [Browsable(false)]
        public String[] RecentFiles
        {
            // Exposes a copy as an array for XML storage; the setter builds a new list from the
            // given array.
            get { return (String[])recentFiles.ToArray(typeof(String)); }
            set { recentFiles = new ArrayList(value); }
        }

        [Browsable(false)]
        public static ToolStrip[] ToolStrips
        {
            get { return toolbars; }
            set { toolbars = value; }
        }

        [Browsable(false)]
        public static ToolStripContainer ToolStripContainer
        {
            get { return toolstripContainer; }
            set { toolstripContainer = value; }
        }

        /// <summary>
        /// Orders toolbar snapshots within one panel by their position along that panel: by X for
        /// top and bottom, by Y for left and right. Left X=10 against right X=40 gives -30, so left
        /// comes first.
        /// </summary>
        public class ToolStripInfoComparer : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                ToolStripInfo left;
                ToolStripInfo right;
                if (x is ToolStripInfo && y is ToolStripInfo)
                {
                    left = x as ToolStripInfo;
                    right = y as ToolStripInfo;

                    // Snapshots in different panels, or objects that are not ToolStripInfo,
                    // compare as equal.
                    if (left.Panel != right.Panel)
                        return 0;

                    switch (left.Panel)
                    {
                        case ToolStripPanels.Top:
                        case ToolStripPanels.Bottom:
                            return left.Location.X - right.Location.X;

                        case ToolStripPanels.Left:
                        case ToolStripPanels.Right:
                            return left.Location.Y - right.Location.Y;
                    }
                }

                return 0;
            }
            #endregion
        }

        /// <summary>
        /// Plain snapshot of one toolbar's position, name, visibility and dock panel, written to
        /// the XML file through VisibleToolbars.
        /// </summary>
        public class ToolStripInfo
        {

            private Point location;
            private String name;
            private bradeto.app.chem.editor.AppSettings.ToolStripPanels panel;
            private bool visible;

            public Point Location
            {
                get { return location; }
                set { location = value; }
            }

            public String Name
            {
                get { return name; }
                set { name = value; }
            }

            public bradeto.app.chem.editor.AppSettings.ToolStripPanels Panel
            {
                get { return panel; }
                set { panel = value; }
            }

            public Boolean Visible
            {
                get { return visible; }
                set { visible = value; }
            }
        }

        public enum ToolStripPanels
        {
            /// <summary>
            /// Top is the first member, so a ToolStripInfo whose panel was never set reports Top.
            /// </summary>
            Top,
            Left,
            Right,
            Bottom
        }

        [Browsable(false)]
        public ToolStripInfo[] VisibleToolbars
        {
            // Builds a fresh snapshot from the static toolbar list and container each time it is
            // read, so Save stores the live layout; if either static is null, the result is empty.
            get
            {
                ArrayList tools = new ArrayList();
                if (toolbars == null || toolstripContainer == null)
                    return (ToolStripInfo[])tools.ToArray(typeof(ToolStripInfo));
                foreach (ToolStrip tring in toolbars)
                {
                    ToolStripInfo toolStringInfo = new ToolStripInfo();
                    toolStringInfo.Location = tring.Location;
                    toolStringInfo.Name = tring.Name;
                    toolStringInfo.Visible = tring.Visible;

                    // A toolbar whose parent is none of the four panels keeps the default Panel
                    // value, Top.
                    if (tring.Parent == toolstripContainer.BottomToolStripPanel)
                        toolStringInfo.Panel = ToolStripPanels.Bottom;
                    else if (tring.Parent == toolstripContainer.TopToolStripPanel)
                        toolStringInfo.Panel = ToolStripPanels.Top;
                    else if (tring.Parent == toolstripContainer.LeftToolStripPanel)
                        toolStringInfo.Panel = ToolStripPanels.Left;
                    else if (tring.Parent == toolstripContainer.RightToolStripPanel)
                        toolStringInfo.Panel = ToolStripPanels.Right;

                    tools.Add(toolStringInfo);
                }
                // Also caches the snapshot in the static field that the setter fills during Load.
                visibleToolbars = (ToolStripInfo[])tools.ToArray(typeof(ToolStripInfo));
                return visibleToolbars;
            }
            // Only stores the loaded snapshot in the static field; nothing here moves the
            // toolbars.
            set
            {
                visibleToolbars = value;
            }
        }

        [Browsable(false)]
        public float LastScaleFactor
        {
            get { return FLastScaleFactor; }
            set { FLastScaleFactor = value; }
        }

        [Browsable(false)]
        public bool QueryFeatures
        {
            get { return queryFeatures; }
            set { queryFeatures = value; }
        }

        [Category("General")]
        public bool SwitchFromTemplateToSelect
        {
            get { return switchFromTemplateToSelect; }
            set { switchFromTemplateToSelect = value; }
        }

        [Category("General")]
        public bool SwitchFromAtomToSelect
        {
            get { return switchFromAtomToSelect; }
            set { switchFromAtomToSelect = value; }
        }
        [Category("General")]
        public bool SwitchFromBondToSelect
        {
            get { return switchFromBondToSelect; }
            set { switchFromBondToSelect = value; }
        }
        [Category("General")]
        public bradeto.app.chem.editor.Common.Settings.SettingsBool SilentTemplateSelect
        {

            get
            {
                // Default is turned into True when IsAccordDraw is set and False otherwise, and is
                // stored, so later flag changes do not change the result.
                if (silentTemplateSelect == Common.Settings.SettingsBool.Default)
                {
                    if (IsAccordDraw)
                        silentTemplateSelect = Common.Settings.SettingsBool.True;
                    else
                        silentTemplateSelect = Common.Settings.SettingsBool.False;
                }
                return silentTemplateSelect;

            }
            set { silentTemplateSelect = value; }
        }

        [Browsable(false)]
        public bool FormulaPanelVisible
        {
            get { return formulaPanelVisible; }
            set { formulaPanelVisible = value; }
        }

        [Browsable(false)]
        public bool PropertyPanelVisible
        {
            get { return propertyPanelVisible; }
            set { propertyPanelVisible = value; }
        }

        [Browsable(false)]
        public int PropertyPanelWidth
        {
            get { return propertyPanelWidth; }
            set { propertyPanelWidth = value; }
        }

        [Category("Window")]
        [ReadOnly(false)]
        public LeftRight PropertyPanelDock
        {
            get { return propertyPanelDock; }
            set { propertyPanelDock = value; }
        }

        [Browsable(false)]
        public String PrinterName
        {
            get { return printerName; }
            set { printerName = value; }
        }

        [Browsable(false)]
        public String PaperSource
        {
            get { return paperSource; }
            set { paperSource = value; }
        }

        [Browsable(false)]
        public String PaperSize
        {
            get { return paperSize; }
            set { paperSize = value; }
        }

        [Browsable(false)]
        public Margins PrintMargins
        {
            get { return printMargins; }
            set { printMargins = value; }
        }

        [Browsable(false)]
        public bool PrintLandscape
        {
            get { return printLandscape; }
            set { printLandscape = value; }
        }

        /// <summary>
        /// Kept in memory and copied by Clone, but XmlIgnore keeps these out of the settings file.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public Size PropertyDialogSize
        {
            get { return propertyDialogSize; }
            set { propertyDialogSize = value; }
        }

        [Browsable(false), XmlIgnore]
        public Point PropertyDialogPosition
        {
            get { return propertyDialogPosition; }
            set { propertyDialogPosition = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Starts from a constructor-built object, so its defaults and culture-based language are
        /// then overwritten field by field. Settings that are not copied here keep those defaults.
        /// </summary>
        public object Clone()
        {
            AppSettings retVal = new AppSettings();
            // Goes through the public setters, so the template paths are normalized and any tokens
            // expanded again.
            retVal.StandardTemplates = standardTemplates;
            retVal.PrivateTemplates = privateTemplates;
            // SketchConfig and editConfig are cloned rather than shared, so edits to the copy do
            // not reach this instance.
            retVal.SketchConfig = (bradeto.Lib.Controls.ChemEdit.Configurations.SketchConfiguration)SketchConfig.Clone();
            retVal.EditConfig = (bradeto.Lib.Controls.ChemEdit.Configurations.EditConfiguration)editConfig.Clone();
            retVal.Language = Language;
            retVal.RecentFiles = RecentFiles;
            retVal.PropertyPanelVisible = PropertyPanelVisible;
            retVal.PropertyPanelWidth = PropertyPanelWidth;
            // The Base64 round trip gives the copy its own help map, filtered by SettingsBinder on
            // the way back.
            retVal.HelpNamespaces = HelpNamespaces;
            retVal.formulaPanelVisible = formulaPanelVisible;
            retVal.switchFromTemplateToSelect = this.switchFromTemplateToSelect;
            retVal.switchFromAtomToSelect = this.switchFromAtomToSelect;
            retVal.switchFromBondToSelect = this.switchFromBondToSelect;
            retVal.SilentTemplateSelect = this.silentTemplateSelect;
            retVal.Height = this.Height;
            retVal.Width = this.Width;
            retVal.Location = this.Location;
            retVal.WindowState = this.WindowState;
            retVal.LastScaleFactor = LastScaleFactor;
            retVal.QueryFeatures = QueryFeatures;
            // Assigned after Language, so a true flag leaves the copy's language as en whatever
            // Language held.
            retVal.IsAccordDraw = IsAccordDraw;
            retVal.PropertyPanelDock = PropertyPanelDock;
            retVal.PrinterName = PrinterName;
            retVal.PaperSize = PaperSize;
            retVal.PaperSource = PaperSource;
            retVal.PrintMargins = PrintMargins;
            retVal.PrintLandscape = PrintLandscape;
            retVal.PropertyDialogSize = PropertyDialogSize;
            retVal.PropertyDialogPosition = PropertyDialogPosition;

            return retVal;
        }

        public static void CopyFrom(AppSettings settings)
        {
            // Installs a copy, not the given object, so later changes to settings do not affect
            // the shared instance.
            instance = (bradeto.app.chem.editor.AppSettings)settings.Clone();
        }

        #endregion

        /// <summary>
        /// Resets only the fields InitDefault touches; window geometry, printer settings, recent
        /// files and language are left as they are.
        /// </summary>
        public void Default()
        {
            InitDefault();
        }

        protected void InitDefault()
        {
            switchFromTemplateToSelect = false;
            switchFromAtomToSelect = false;
            switchFromBondToSelect = false;
            standardTemplates = String.Empty;
            // Set through the properties: PrivateTemplates expands tokens, and HelpNamespace
            // stores an empty entry under the language current at that moment, which later reads
            // replace with the default path.
            PrivateTemplates = String.Empty;
            HelpNamespace = String.Empty;
            sketchConfig = new bradeto.Lib.Controls.ChemEdit.Configurations.SketchConfiguration();

            editConfig = new EditConfiguration();
            // Default selection highlight, RGB 210, 220, 250.
            editConfig.SelectionColor = Color.FromArgb(210, 220, 250); 
            propertyPanelVisible = true;
            propertyPanelDock = LeftRight.Right;
            silentTemplateSelect = Common.Settings.SettingsBool.False;
            formulaPanelVisible = false;
        }

    }
}
