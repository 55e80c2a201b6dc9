namespace bradeto.app.chem.editor.Files
{
  // the file types the open and save dialogs offer, the help file and the Accord formats
  public enum FileTypes
  {
    /// <summary>
    /// As the first member (value 0) it is the enum's default, and lookups that find no match
    /// return it.
    /// </summary>
    Unknown,
    AllFiles,
    AllReadableFiles,
    jalvimexSketch,
    bradetoAccordXml,
    MolFile,
    RxnFile,
    MolFileV3000,
    RxnFileV3000,
    Accord,
    AccordHex,
    AccordXml,
    CasCxf,
    ChemDraw,
    IsisSketch2,
    Smarts,
    Smiles,
    SmilesStrict,
    UniqueSmiles,
    Smd,
    WindowsMetafile,
    EnhancedMetafile,
    Bitmap,
    Jpeg,
    Png,
    Gif,
    Help
  } // FileTypes
} // namespace bradeto.app.chem.editor.Files
