/*
 * Builds and caches the lists of file formats offered when opening chemistry, saving chemistry and
 * picking help files, and maps file names and filter indexes back to format types. Each list is a
 * FileFormats instance that a private static getter creates on first access and fills through an
 * Initialize method chosen by AppSettings.Instance.IsAccordDraw at that moment. The public static
 * methods turn a list into a pipe-separated filter string whose 1-based positions follow FItems
 * order, then turn a chosen name and index back into a FileFormatInfo. Other methods translate
 * FileTypes into ImportableFormats or ExportableFormats when IsAccordDraw is off, and to and from
 * the format name strings handled when it is on.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using bradeto.Lib.Controls.ChemEdit;

namespace bradeto.app.chem.editor.Files
{
    /// <summary>
    /// Every public method is static and works on one of three cached instances; an instance holds
    /// nothing but its ordered FItems list.
    /// </summary>
    public class FileFormats
    {
        #region Construction and destruction
        /// <summary>
        /// Creates an empty list; entries are added only by the Initialize methods, which the
        /// static getters call right after construction.
        /// </summary>
        public FileFormats()
        {
        }
        #endregion
        #region Constants
        
        #endregion
        #region Variables
        /// <summary>
        /// FileFormat entries in the order they were added. That order is the order of the filter
        /// string, so a dialog filter index N selects FItems[N - 1], and it sets priority in
        /// TypeFromExtension, where the first entry listing an extension wins.
        /// </summary>
        private ArrayList			FItems					= new ArrayList();
        #endregion
        #region Classes
        
        #endregion
        #region Events
       
        #endregion
        #region Delegate declaration
        
        #endregion
        #region Properties
        
        #endregion
        #region Methods
        #region Accord or jalvimex
        /// <summary>
        /// Built on the first read of OpenChemistry and then reused, so its contents follow the
        /// IsAccordDraw value seen at that first read, not any later change.
        /// </summary>
        private static FileFormats		FOpenChemistry		= null;
        /// <summary>
        /// Same caching as FOpenChemistry, for the save list.
        /// </summary>
        private static FileFormats		FSaveChemistry		= null;
        /// <summary>
        /// Same caching, for the single help entry.
        /// </summary>
        private static FileFormats		FHelpFiles				= null;

        /// <summary>
        /// Chooses between the IsAccordDraw open list and the four-entry standard list.
        /// </summary>
        private void InitializeOpenChemistry()
        {
            if(AppSettings.Instance.IsAccordDraw)
                InitializeOpenChemistryAccord();
            else
                InitializeOpenChemistryStandard();
        }

        /// <summary>
        /// Chooses between the IsAccordDraw save list and the standard save list.
        /// </summary>
        private void InitializeSaveChemistry()
        {
            if (AppSettings.Instance.IsAccordDraw)
                InitializeSaveChemistryAccord();
            else
                InitializeSaveChemistryStandard();
        }

        /// <summary>
        /// AllReadableFiles is first, so the default filter index 1 selects the combined entry that
        /// OpenChemistryFilter builds from the entries' extensions.
        /// </summary>
        private void InitializeOpenChemistryStandard()
        {
            FItems.Add(new FileFormat(FileTypes.AllReadableFiles));    
            FItems.Add(new FileFormat(FileTypes.jalvimexSketch));
            FItems.Add(new FileFormat(FileTypes.MolFile));
            FItems.Add(new FileFormat(FileTypes.RxnFile));
        }

        /// <summary>
        /// Here Accord is at index 1, the default, while AllFiles and AllReadableFiles sit at
        /// positions 4 and 5.
        /// </summary>
        private void InitializeOpenChemistryAccord()
        {
            FItems.Add(new FileFormat(FileTypes.Accord));             
            FItems.Add(new FileFormat(FileTypes.AccordHex));            
            FItems.Add(new FileFormat(FileTypes.AccordXml));
            FItems.Add(new FileFormat(FileTypes.AllFiles));           
            FItems.Add(new FileFormat(FileTypes.AllReadableFiles));    
            FItems.Add(new FileFormat(FileTypes.CasCxf));              
            FItems.Add(new FileFormat(FileTypes.ChemDraw));
            FItems.Add(new FileFormat(FileTypes.jalvimexSketch));
            FItems.Add(new FileFormat(FileTypes.IsisSketch2));
            FItems.Add(new FileFormat(FileTypes.MolFile));             
            FItems.Add(new FileFormat(FileTypes.RxnFile));             
            FItems.Add(new FileFormat(FileTypes.MolFileV3000));        
            FItems.Add(new FileFormat(FileTypes.RxnFileV3000));        
            FItems.Add(new FileFormat(FileTypes.Smarts));              
            FItems.Add(new FileFormat(FileTypes.Smiles));              
            FItems.Add(new FileFormat(FileTypes.SmilesStrict));        
            FItems.Add(new FileFormat(FileTypes.Smd));                 
        }

        /// <summary>
        /// Save lists contain no AllFiles or AllReadableFiles entry; index 1, the default here, is
        /// jalvimexSketch.
        /// </summary>
        private void InitializeSaveChemistryStandard()
        {
            FItems.Add(new FileFormat(FileTypes.jalvimexSketch));
            FItems.Add(new FileFormat(FileTypes.MolFile));
            FItems.Add(new FileFormat(FileTypes.RxnFile));
            FItems.Add(new FileFormat(FileTypes.WindowsMetafile));   
            FItems.Add(new FileFormat(FileTypes.EnhancedMetafile) ); 
            FItems.Add(new FileFormat(FileTypes.Bitmap));            
            FItems.Add(new FileFormat(FileTypes.Jpeg));              
            FItems.Add(new FileFormat(FileTypes.Png));               
            FItems.Add(new FileFormat(FileTypes.Gif));               
        }

        /// <summary>
        /// Twenty-two entries; UniqueSmiles appears in this list and in neither open list.
        /// </summary>
        private void InitializeSaveChemistryAccord()
        {
            FItems.Add(new FileFormat(FileTypes.Accord));                
            FItems.Add(new FileFormat(FileTypes.AccordHex));             
            FItems.Add(new FileFormat(FileTypes.AccordXml));             
            FItems.Add(new FileFormat(FileTypes.CasCxf));                
            FItems.Add(new FileFormat(FileTypes.ChemDraw));              
            FItems.Add(new FileFormat(FileTypes.jalvimexSketch));        
            FItems.Add(new FileFormat(FileTypes.IsisSketch2));            
            FItems.Add(new FileFormat(FileTypes.MolFile));               
            FItems.Add(new FileFormat(FileTypes.RxnFile));               
            FItems.Add(new FileFormat(FileTypes.MolFileV3000));          
            FItems.Add(new FileFormat(FileTypes.RxnFileV3000));          
            FItems.Add(new FileFormat(FileTypes.Smarts));                
            FItems.Add(new FileFormat(FileTypes.Smiles));                
            FItems.Add(new FileFormat(FileTypes.SmilesStrict));          
            FItems.Add(new FileFormat(FileTypes.Smd));                   
            FItems.Add(new FileFormat(FileTypes.UniqueSmiles));          
            FItems.Add(new FileFormat(FileTypes.Bitmap));                
            FItems.Add(new FileFormat(FileTypes.EnhancedMetafile));      
            FItems.Add(new FileFormat(FileTypes.Gif));                   
            FItems.Add(new FileFormat(FileTypes.Jpeg));                  
            FItems.Add(new FileFormat(FileTypes.Png));                   
            FItems.Add(new FileFormat(FileTypes.WindowsMetafile));       
        }

        /// <summary>
        /// One entry, so the help filter has a single pair and index 1 selects it.
        /// </summary>
        private void InitializeHelpFiles()
        {
            FItems.Add(new FileFormat(FileTypes.Help));
        }

        /// <summary>
        /// Creates and fills the open list on first access and returns the same instance
        /// afterwards.
        /// </summary>
        private static FileFormats OpenChemistry
        {
            get
            {
                if (FOpenChemistry == null)
                {
                    FOpenChemistry = new FileFormats();
                    FOpenChemistry.InitializeOpenChemistry();
                }
                return FOpenChemistry;
            }
        }

        private static FileFormats SaveChemistry
        {
            get
            {
                if (FSaveChemistry == null)
                {
                    FSaveChemistry = new FileFormats();
                    FSaveChemistry.InitializeSaveChemistry();
                }
                return FSaveChemistry;
            }
        }

        private static FileFormats HelpFiles
        {
            get
            {
                if (FHelpFiles == null)
                {
                    FHelpFiles = new FileFormats();
                    FHelpFiles.InitializeHelpFiles();
                }
                return FHelpFiles;
            }
        }

        /// <summary>
        /// Linear search through each entry's FExtensions using a case-insensitive invariant
        /// comparison, so "MOL" and "mol" match alike; the extension must be given without its
        /// leading dot. Returns the FType of the first matching entry, or Unknown when none
        /// matches.
        /// </summary>
        private FileTypes TypeFromExtension(string Extension)
        {
            foreach(object O in FItems)
            {
                FileFormat	Format	= (FileFormat)O;
                foreach(object O2 in Format.FExtensions)
                {
                    string Ext		= (string)O2;
                    if(Ext.Equals(Extension,StringComparison.InvariantCultureIgnoreCase))
                        return Format.FType;
                }
            }
            return FileTypes.Unknown;
        }

        /// <summary>
        /// Joins each entry's Filter with "|", the same slot OpenChemistryFilter fills with a
        /// description|pattern pair. DefaultIndex is always 1, even when the list is empty and an
        /// empty string comes back.
        /// </summary>
        private string DefaultFilter(out int DefaultIndex)
        {
            DefaultIndex		= 1;
            if(FItems.Count == 0)
                return string.Empty;
            StringBuilder		SB	= new StringBuilder();
            foreach(object O in FItems)
            {
                if(SB.Length > 0)
                    SB.Append("|");
                FileFormat		Format	= (FileFormat)O;
                SB.Append(Format.Filter);
            }
            return SB.ToString();
        }

        /// <summary>
        /// False whenever IsAccordDraw is off; otherwise true only for the listed types, which
        /// include both All types, while jalvimexSketch and the image types stay false. The list
        /// matches NeedsAccordForExport exactly.
        /// </summary>
        public static bool NeedsAccordForImport(FileTypes Type)
        {
            if (!AppSettings.Instance.IsAccordDraw)
                return false;
            // Example: with IsAccordDraw on, MolFile gives true here while GetStandardImportFormat
            // gives None for it, so each type is claimed by at most one of the two.
            return Type == FileTypes.Accord || Type == FileTypes.AccordHex || Type == FileTypes.AccordXml ||
                Type == FileTypes.MolFile || Type == FileTypes.RxnFile || Type == FileTypes.MolFileV3000 || Type == FileTypes.RxnFileV3000 || Type == FileTypes.CasCxf ||
                Type == FileTypes.ChemDraw || Type == FileTypes.IsisSketch2 || Type == FileTypes.Smarts || Type == FileTypes.Smd || Type == FileTypes.Smiles ||
                Type == FileTypes.SmilesStrict || Type == FileTypes.UniqueSmiles || Type == FileTypes.AllReadableFiles || Type == FileTypes.AllFiles;
        }

        /// <summary>
        /// With IsAccordDraw on, the image types are false here and are mapped by
        /// GetStandardExportFormat instead.
        /// </summary>
        public static bool NeedsAccordForExport(FileTypes Type)
        {
            if (!AppSettings.Instance.IsAccordDraw)
                return false;
            return Type == FileTypes.Accord || Type == FileTypes.AccordHex || Type == FileTypes.AccordXml ||
                Type == FileTypes.MolFile || Type == FileTypes.RxnFile || Type == FileTypes.MolFileV3000 || Type == FileTypes.RxnFileV3000 || Type == FileTypes.CasCxf ||
                Type == FileTypes.ChemDraw || Type == FileTypes.IsisSketch2 || Type == FileTypes.Smarts || Type == FileTypes.Smd || Type == FileTypes.Smiles ||
                Type == FileTypes.SmilesStrict || Type == FileTypes.UniqueSmiles || Type == FileTypes.AllReadableFiles || Type == FileTypes.AllFiles;
        }

        /// <summary>
        /// Path.GetExtension keeps the dot, giving ".mol" for "a.mol", so one character is removed
        /// before the lookup; a name with no extension returns None straight away.
        /// </summary>
        public static ImportableFormats GetStandardImportFormat(string FileName)
        {
            ImportableFormats	Result	= ImportableFormats.None;
            string Extension = Path.GetExtension(FileName);
            if (string.IsNullOrEmpty(Extension))
                return Result;
            Extension = Extension.Remove(0, 1);
            // Covers an extension that was only the dot.
            if (string.IsNullOrEmpty(Extension))
                return Result;
            // The lookup uses the cached open list, so which entries can match depends on
            // IsAccordDraw when that list was first built.
            FileTypes Type = OpenChemistry.TypeFromExtension(Extension);
            Result = GetStandardImportFormat(Type);
            return Result;
        }

        /// <summary>
        /// Only three types map: jalvimexSketch always, MolFile and RxnFile only when IsAccordDraw
        /// is off; every other type, Unknown included, gives None. IsAccordDraw is read on each
        /// call, unlike the cached lists.
        /// </summary>
        public static ImportableFormats GetStandardImportFormat(FileTypes Type)
        {
            ImportableFormats	Result	= ImportableFormats.None;
            bool IsAccord = AppSettings.Instance.IsAccordDraw;
            switch (Type)
            {
                case FileTypes.jalvimexSketch:
                    Result = ImportableFormats.jalviMexSketch;
                    break;

                case FileTypes.MolFile:
                    if (!IsAccord)
                        Result = ImportableFormats.MolFile;
                    break;

                case FileTypes.RxnFile:
                    if (!IsAccord)
                        Result = ImportableFormats.RxnFile;
                    break;
            }
            return Result;
        }

        /// <summary>
        /// Export counterpart that adds six image types, which map regardless of IsAccordDraw;
        /// MolFile and RxnFile give None when it is on, the case where NeedsAccordForExport returns
        /// true for them.
        /// </summary>
        public static ExportableFormats GetStandardExportFormat(FileTypes Type)
        {
            ExportableFormats	Result	= ExportableFormats.None;
            bool IsAccord = AppSettings.Instance.IsAccordDraw;
            switch (Type)
            {
                case FileTypes.jalvimexSketch:
                    Result = ExportableFormats.jalviMexSketch;
                    break;

                case FileTypes.MolFile:
                    if (!IsAccord)
                        Result = ExportableFormats.MolFile;
                    break;

                case FileTypes.RxnFile:
                    if (!IsAccord)
                        Result = ExportableFormats.RxnFile;
                    break;

                case FileTypes.Bitmap:
                    Result = ExportableFormats.Bmp;
                    break;

                case FileTypes.EnhancedMetafile:
                    Result = ExportableFormats.EnhancedMetafile;
                    break;

                case FileTypes.Gif:
                    Result = ExportableFormats.Gif;
                    break;

                case FileTypes.Jpeg:
                    Result = ExportableFormats.Jpeg;
                    break;

                case FileTypes.Png:
                    Result = ExportableFormats.Png;
                    break;

                case FileTypes.WindowsMetafile:
                    Result = ExportableFormats.WindowsMetafile;
                    break;
            }
            return Result;
        }

        /// <summary>
        /// Gives the name string that AccordFormatToFileFormat reverses; the All types and every
        /// type without a case, such as jalvimexSketch or the image types, give an empty string.
        /// </summary>
        public static string FileFormatToAccordFormat(FileTypes Type)
        {
            string Result = string.Empty;
            switch (Type)
            {
                case FileTypes.Accord:
                    Result = "Accord Chemistry";
                    break;

                case FileTypes.AccordHex:
                    Result = "Accord Hex Chemistry";
                    break;

                case FileTypes.AccordXml:
                    Result = "Accord XML Chemistry";
                    break;

                case FileTypes.MolFile:
                    Result = "MDL Molfile";
                    break;

                case FileTypes.RxnFile:
                    Result = "MDL Rxnfile";
                    break;

                case FileTypes.MolFileV3000:
                    Result = "MDL V3000 Molfile";
                    break;

                case FileTypes.RxnFileV3000:
                    Result = "MDL V3000 Rxnfile";
                    break;

                case FileTypes.CasCxf:
                    Result = "CXF";
                    break;

                case FileTypes.ChemDraw:
                    Result = "ChemDraw";
                    break;

                case FileTypes.IsisSketch2:
                    Result = "ISIS Sketch";
                    break;

                case FileTypes.Smarts:
                    Result = "SMARTS";
                    break;

                case FileTypes.Smd:
                    Result = "SMD";
                    break;

                case FileTypes.Smiles:
                    Result = "SMILES";
                    break;
                case FileTypes.SmilesStrict:
                    Result = "SMILES STRICT";
                    break;

                case FileTypes.UniqueSmiles:
                    Result = "Unique Smiles";
                    break;

                case FileTypes.AllFiles:
                case FileTypes.AllReadableFiles:
                    Result = string.Empty;
                    break;
            }
            return Result;
        }

        /// <summary>
        /// Inverse of FileFormatToAccordFormat with case-sensitive matching. Unmatched text gives
        /// Unknown, and so does null, since no case matches it.
        /// </summary>
        public static FileTypes AccordFormatToFileFormat(string Format)
        {
            FileTypes Result = FileTypes.Unknown;
            switch (Format)
            {
                case "Accord Chemistry":
                    Result = FileTypes.Accord;
                    break;

                case "Accord Hex Chemistry":
                    Result = FileTypes.AccordHex;
                    break;

                case "Accord XML Chemistry":
                    Result = FileTypes.AccordXml;
                    break;

                case "MDL Molfile":
                    Result = FileTypes.MolFile;
                    break;


                case "MDL Rxnfile":
                    Result = FileTypes.RxnFile;
                    break;

                case "MDL V3000 Molfile":
                    Result = FileTypes.MolFileV3000;
                    break;

                case "MDL V3000 Rxnfile":
                    Result = FileTypes.RxnFileV3000;
                    break;

                case "CXF":
                    Result = FileTypes.CasCxf;
                    break;

                case "ChemDraw":
                    Result = FileTypes.ChemDraw;
                    break;

                case "ISIS Sketch":
                    Result = FileTypes.IsisSketch2;
                    break;

                case "SMARTS":
                    Result = FileTypes.Smarts;
                    break;

                case "SMD":
                    Result = FileTypes.Smd;
                    break;

                case "SMILES":
                    Result = FileTypes.Smiles;
                    break;

                case "SMILES STRICT":
                    Result = FileTypes.SmilesStrict;
                    break;

                case "Unique Smiles":
                    Result = FileTypes.UniqueSmiles;
                    break;

                // The empty string maps to AllReadableFiles, so AllFiles, and any type without a
                // name, comes back from a round trip as AllReadableFiles.
                case "":
                    Result = FileTypes.AllReadableFiles;
                    break;
            }
            return Result;
        }

        /// <summary>
        /// Builds the open filter from the cached open list in two passes; DefaultIndex 1 is
        /// AllReadableFiles in the standard list and Accord in the IsAccordDraw list.
        /// </summary>
        public static string OpenChemistryFilter(out int DefaultIndex)
        {
            DefaultIndex		                = 1;
            FileFormats         Formats         = OpenChemistry;
            if (Formats.FItems.Count == 0)
                return string.Empty;
            // First pass joins each non-empty Extension with "; " into the pattern for the
            // combined entry; values A, B and C give "A; B; C".
            StringBuilder       SB              = new StringBuilder();
            for (int I = 0; I < Formats.FItems.Count; I++)
            {
                FileFormat      Format          = (FileFormat)Formats.FItems[I];
                string          Extension       = Format.Extension;
                if (string.IsNullOrEmpty(Extension))
                    continue;
                if (SB.Length > 0)
                    SB.Append("; ");
                SB.Append(Extension);
            }
            string              AllFormats      = SB.ToString();
            SB                                  = new StringBuilder();
            // Second pass emits one pair per entry in list order, keeping filter indexes aligned
            // with FItems positions. AllReadableFiles pairs its Description with the collected
            // patterns, AllFiles pairs its Description with *.*, and every other entry adds its
            // own Filter.
            foreach(object O in Formats.FItems)
            {
                if(SB.Length > 0)
                    SB.Append("|");
                FileFormat		Format	        = (FileFormat)O;
                if (Format.FType == FileTypes.AllReadableFiles)
                    SB.Append(string.Format("{0}|{1}", Format.Description, AllFormats));
                else
			        if (Format.FType == FileTypes.AllFiles)
                        SB.Append(string.Format("{0}|{1}", Format.Description, "*.*"));
                    else
				        SB.Append(Format.Filter);
            }
            return SB.ToString();
        }

        /// <summary>
        /// Returns null for a null or empty name. FilterIndex is 1-based: values above the count
        /// fall back to 1.
        /// </summary>
        public static FileFormatInfo GetOpenChemistryFile(string FileName, int FilterIndex)
        {
            if (string.IsNullOrEmpty(FileName))
                return null;
            FileFormats             Formats         = OpenChemistry;
            if (FilterIndex > Formats.FItems.Count)
                FilterIndex = 1;
            FileFormat              Format;
            // Zero or below means no filter and is treated as AllFiles via a temporary
            // FileFormatInfo, which works because FileFormatInfo is assignable to FileFormat.
            if (FilterIndex > 0)
                Format = (FileFormat)Formats.FItems[FilterIndex - 1];
            else
                Format = new FileFormatInfo(FileTypes.AllFiles, false, FileName);
            // With an All filter the extension decides. Only bradetoAccordXml, jalvimexSketch, or
            // MolFile and RxnFile with IsAccordDraw off give a FileFormatInfo of the detected type
            // with true; any other result keeps the All type with false. Example: standard list,
            // FilterIndex 1 and a name whose extension no entry before jalvimexSketch lists, but
            // jalvimexSketch does, gives jalvimexSketch, true, and the name.
            if (Format.FType == FileTypes.AllFiles || Format.FType == FileTypes.AllReadableFiles)
            {
                string          Extension = Path.GetExtension(FileName);
                // A name without an extension looks up an empty string.
                if (!string.IsNullOrEmpty(Extension))
                    Extension   = Extension.Remove(0, 1);
                FileTypes       Type = Formats.TypeFromExtension(Extension);
                bool            IsAccord = AppSettings.Instance.IsAccordDraw;
                if (Type == FileTypes.bradetoAccordXml || Type == FileTypes.jalvimexSketch || (!IsAccord && (Type == FileTypes.MolFile || Type == FileTypes.RxnFile)))
                    return new FileFormatInfo(Type, true, FileName);
                return new FileFormatInfo(Format.FType, false, FileName);
            }
            // A specific filter wins over the extension: choosing the MolFile entry yields MolFile
            // with false whatever the name ends in.
            return new FileFormatInfo(Format.FType, false, FileName);
        }

        /// <summary>
        /// Uses the cached save list, so the filter order and default index follow that list.
        /// </summary>
        public static string SaveChemistryFilter(out int DefaultIndex)
        {
            return SaveChemistry.DefaultFilter(out DefaultIndex);
        }

        /// <summary>
        /// The type comes only from the extension, looked up in the save list in order; the name
        /// comes back unchanged, and a name without an extension looks up an empty string.
        /// </summary>
        public static FileFormatInfo	GetSaveChemistryFile(string FileName)
        {
            string          Extension       = Path.GetExtension(FileName);
            if (!string.IsNullOrEmpty(Extension))
                Extension					= Extension.Remove(0, 1);
            FileFormats     Formats         = SaveChemistry;
            FileTypes       Type            = Formats.TypeFromExtension(Extension);
            return new FileFormatInfo(Type, false, FileName);
        }

        /// <summary>
        /// FilterIndex below 1 or above the count falls back to 1, the first save entry. The result
        /// always takes the chosen entry's type, whatever the name's extension.
        /// </summary>
        public static FileFormatInfo	GetSaveChemistryFile(string FileName, int FilterIndex)
        {
            FileFormats     Formats         = SaveChemistry;
            if (FilterIndex < 1)
                FilterIndex = 1;
            if (FilterIndex > Formats.FItems.Count)
                FilterIndex = 1;
            FileFormat      Format          = (FileFormat)Formats.FItems[FilterIndex - 1];
            bool            HasExt          = false;
            string          Extension       = Path.GetExtension(FileName);
            if (!string.IsNullOrEmpty(Extension))
            {
                Extension = Extension.Remove(0, 1);
                // Compares against every extension of the chosen entry, case-insensitively; a
                // match leaves the name as typed.
                for (int I = 0; I < Format.FExtensions.Count; I++)
                {
                    string  Ext             = (string)Format.FExtensions[I];
                    if (Ext.Equals(Extension, StringComparison.InvariantCultureIgnoreCase))
                        HasExt = true;
                }
            }
            // Otherwise the first extension is appended, so the chosen entry needs at least one
            // extension. Example: the Png entry selected and "ring.x" typed, with x not among that
            // entry's extensions, gives "ring.x." followed by that entry's first extension.
            if (!HasExt)
                FileName = FileName + "." + Format.FExtensions[0];
            return new FileFormatInfo(Format.FType, false, FileName);
        }

        /// <summary>
        /// Filter for the single help entry, with DefaultIndex 1.
        /// </summary>
        public static string GetHelpFilesFilter(out int DefaultIndex)
        {
            return HelpFiles.DefaultFilter(out DefaultIndex);
        }
        #endregion
        #endregion
    }
}
