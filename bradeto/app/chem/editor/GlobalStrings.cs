/*
 * Holds constant names, folder names and file extensions, and builds the settings and help file
 * names from the product name.
 */
namespace bradeto.app.chem.editor
{
  using System.Windows.Forms;
  using System.Xml.Serialization;

  public sealed class GlobalStrings
  {
    public const string ProductName = "drataTix";
    public const string TemplateFolder = "Templates";
    public const string HelpFolder = "help";
    public const string DefaultFolderFile = "folder.default";
    public const string SketchFilter = "*.ecsk";
    public const string SketchExtension = ".ecsk";
    public const string HtmlExtension = ".htm";
    public const string HelpExtension = ".chm";

    /// <summary>
    /// The private constructor stops instances from being created, so the class is used only
    /// through its static members.
    /// </summary>
    private GlobalStrings()
    {
    }

    public static string ApplicationName
    {
      get { return ProductName; }
    }

    public static string AppSettingsFolder
    {
      // Application.CompanyName reads the assembly's company attribute, so the settings folder
      // follows that attribute.
      get { return Application.CompanyName; }
    }

    public static string SettingsFile
    {
      get
      {
        // The settings file name is the product name followed by ".xml".
        return ApplicationName + ".xml";
      }
    }
    public static string HelpFile
    {
      get
      {
        return ApplicationName + GlobalStrings.HelpExtension;
      }
    }
  } // class GlobalStrings
} // namespace bradeto.app.chem.editor
