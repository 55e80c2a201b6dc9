/*
 * Builds the text for one file type's entry in an import or export filter. The constructor loads
 * the type's extension list through Extensions.Get. Description looks up a localized name,
 * Extension turns the list into wildcard patterns, and Filter joins the two as
 * "description|patterns".
 */
namespace bradeto.app.chem.editor.Files
{
  using System;
  using System.Collections;
  // formats for import and export filters
  public class FileFormat
  {
    internal FileTypes FType;
    internal ArrayList FExtensions;
    internal FileFormat (FileTypes Type)
    {
      FType = Type;
      FExtensions = Extensions.Get (FType);
    }
    
    internal string Description
    {
      get
      {
        string LocaleStrId;
        // The two "all" types first fetch their id from resources under a fixed key; other types
        // use "Type." plus the enum name. Either id then goes through Get again at the return.
        if (FType == FileTypes.AllFiles)
          LocaleStrId = Resources.Files.Get ("Filter.OpenAll");
        else
          if (FType == FileTypes.AllReadableFiles)
          LocaleStrId = Resources.Files.Get ("Filter.OpenAllReadable");
        else
          LocaleStrId = "Type." + FType.ToString ();

        return Resources.Files.Get (LocaleStrId);
      }
    }
    
    internal string Extension
    {
      get
      {
        string Return = String.Empty;
        // Each extension becomes "*.ext", separated by "; ". For example, {"a","b"} gives "*.a;
        // *.b", and an empty list gives an empty string.
        for (int Count = 0; Count < FExtensions.Count; Count++)
        {
          string Tmp = "*." + (string)FExtensions[Count];
          if (Return.Length > 0)
            Return += "; ";
          Return += Tmp;
        }
        return Return;
      }
    }
    
    internal string Filter
    {
      get
      {
        string sDescription = Description;
        string sExtension = Extension;
        string sFilter = string.Format ("{0}|{1}", sDescription, sExtension);
        return sFilter;
      }
    }
  }
}
