/*
 * Adds a file name and a detect-type flag to FileFormat, both fixed when constructed, and lets the
 * file type change later.
 */
namespace bradeto.app.chem.editor.Files
{
  using System;
  // File format information
  public class FileFormatInfo : FileFormat
  {
    bool FDetectType;
    string FFileName = String.Empty;

    internal FileFormatInfo (FileTypes Type, bool DetectType, string FileName)
      : base (Type)
    {
      FDetectType = DetectType;
      FFileName = FileName;
    }
    
    public FileTypes Format
    {
      get
      {
        return FType;
      }
      set
      {
        // Setting the same type again returns early and keeps the current extension list.
        if (FType == value)
          return;

        FType = value;
        // Reloads the extensions so that Extension and Filter match the new type.
        FExtensions = Extensions.Get (FType);
      }
    }
    
    public bool DetectType
    {
      get { return FDetectType; }
    }
    
    public string FileName
    {
      get { return FFileName; } 
    }

  
  } // FileFormatInfo
} // namespace bradeto.app.chem.editor.Files
