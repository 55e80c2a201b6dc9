/*
 * Maps each file type to its file extensions without the leading dot, the first one being the
 * default. Get builds a new list on every call, so a caller may change it freely. Any type without
 * a case gives an empty list rather than null.
 */
namespace bradeto.app.chem.editor.Files
{
  using System;
  using System.Collections;
  // file extensions (without the dot) of the file types; the first one is the default
  public sealed class Extensions
  {
    /// <summary>
    /// Private, so no instance is ever made; only the static Get is used.
    /// </summary>
    private Extensions ()
    {
    }

    // AllFiles, AllReadableFiles and Unknown have none: the filters build their own patterns
    internal static ArrayList Get (FileTypes Type)
    {
      ArrayList Result = new ArrayList ();
      switch (Type)
      {
        case FileTypes.jalvimexSketch:
          // Remove(0, 1) drops the first character, the dot, of the global sketch extension
          // string.
          Result.Add (GlobalStrings.SketchExtension.Remove (0, 1));
          break;
        case FileTypes.bradetoAccordXml:
        // Both XML formats share "xml", so the extension alone cannot tell them apart; the same
        // holds for the two mol, the two rxn and the three smi types.
        case FileTypes.AccordXml:
          Result.Add ("xml");
          break;
        case FileTypes.MolFile:
        case FileTypes.MolFileV3000:
          Result.Add ("mol");
          break;
        case FileTypes.RxnFile:
        case FileTypes.RxnFileV3000:
          Result.Add ("rxn");
          break;
        case FileTypes.Accord:
          Result.Add ("acc");
          break;
        case FileTypes.AccordHex:
          Result.Add ("hex");
          break;
        case FileTypes.CasCxf:
          Result.Add ("cxf");
          break;
        case FileTypes.ChemDraw:
          Result.Add ("cdx");
          break;
        case FileTypes.IsisSketch2:
          Result.Add ("skc");
          break;
        case FileTypes.Smarts:
          Result.Add ("sma");
          break;
        case FileTypes.Smiles:
        case FileTypes.SmilesStrict:
        case FileTypes.UniqueSmiles:
          Result.Add ("smi");
          break;
        case FileTypes.Smd:
          Result.Add ("smd");
          break;
        case FileTypes.WindowsMetafile:
          Result.Add ("wmf");
          break;
        case FileTypes.EnhancedMetafile:
          Result.Add ("emf");
          break;
        case FileTypes.Bitmap:
          Result.Add ("bmp");
          break;
        case FileTypes.Jpeg:
          // Jpeg has two extensions; "jpg" comes first and so is the default.
          Result.Add ("jpg");
          Result.Add ("jpeg");
          break;
        case FileTypes.Png:
          Result.Add ("png");
          break;
        case FileTypes.Gif:
          Result.Add ("gif");
          break;
        case FileTypes.Help:
          Result.Add (GlobalStrings.HelpExtension.Remove (0, 1));
          break;
      }
      return Result;
    }
  } // Extensions
} // namespace bradeto.app.chem.editor.Files
