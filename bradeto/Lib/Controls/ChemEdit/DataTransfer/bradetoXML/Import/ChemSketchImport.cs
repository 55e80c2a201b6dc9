/*
 * Loads a ChemSketch XML document and turns it into an ObjectDataContainer. The Create factories
 * wrap a string, a stream or a text reader and load them into an XmlDocument. Import then reads
 * the root element's version attribute and rejects files whose whole version number is above the
 * supported one. For a newer file with the same whole number, it raises ImportLegacyFile so
 * subscribers can cancel. Files at version 1.0 or below are re-serialised and passed to the V1
 * importer. Later versions are read block by block, and each child element is given to an importer
 * chosen by its element name and registered under its id in a shared ImportInfo.
 */
using System;
using System.IO;
using System.Xml;

using bradeto.Lib.Classes;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import
{
	/// <summary>
	/// Class implementing the ChemSketch XML import.
	/// </summary>
	internal sealed class ChemSketchImport
	{
		#region Constructor to be used

		/// <summary>
		/// Create an ChemSketchImport to convert a ChemSketch-XML-String.
		/// </summary>
		/// <param name="s">ChemSketch-XML-String to be imported.</param>
		/// <returns>ChemSketchImport based on ChemSketch-XML-String.</returns>
		public static ChemSketchImport Create(string s)
		{
			// A null string is not caught by the reader null check further down, because
			// constructing StringReader with null already throws ArgumentNullException.
			return Create(new StringReader(s));
		}

		/// <summary>
		/// Create an ChemSketchImport based on a Stream that contains XML-Document.
		/// </summary>
		/// <param name="stream">Stream containing an XML-Document.</param>
		/// <returns>ChemSketchImport based on a Stream.</returns>
		public static ChemSketchImport Create(Stream stream)
		{
			return Create(new StreamReader(stream));
		}

		/// <summary>
		/// Create an ChemSketchImport based on a XML-TextReader.
		/// </summary>
		/// <param name="reader">TextReader containing an XML-Document.</param>
		/// <returns>ChemSketchImport based on a TextReader.</returns>
		public static ChemSketchImport Create(TextReader reader)
		{
			// Only a null TextReader passed directly gives a null result. The string and stream
			// overloads never pass null here.
			if (reader == null)
			{	return null;
			}
			XmlDocument document=new XmlDocument();
			// With the resolver cleared, DTDs and external entities referenced by the input are
			// not fetched while loading.
			document.XmlResolver = null;
			try
			{
				// Only XmlException is wrapped into ImportException. Other failures from reading
				// the TextReader propagate unchanged.
				document.Load(reader);
			}
			catch (XmlException exception)
			{	throw new ImportException(exception);
			}
			ChemSketchImport import=new ChemSketchImport(document);
			return import;
		}
		#endregion // Constructor to be used

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="document">ChemSketch-XML-Document to be imported.</param>
		private ChemSketchImport(XmlDocument document)
		{
			if (document == null)
			{	throw new ArgumentNullException("Document may not be null");
			}
			this.document = document;
		}


		#region Protected functions

		/// <summary>
		/// Get the XmlElement for ChemSketch.
		/// </summary>
		private XmlElement ChemSketchElement
		{
			get
			{
				// The XPath query is run again on every access, and a missing root throws
				// ImportException. GetVersion and every block import each depend on this check.
				XmlNode node = document.SelectSingleNode(Identifiers.JalviMexSketch.RootNode);
				if ((node == null) || !(node is XmlElement))
				{	throw new ImportException(ImportReasons.InvalidContent);
				}
				return (XmlElement) node;
			}
		}

		#endregion // Protected functions

		#region Public functions

		/// <summary>
		/// Import the document and return its ObjectDataContainer
		/// </summary>
		/// <returns>Imported ObjectDataContainer</returns>
		public ObjectDataContainer Import() 
		{
			// The version is read first, and an unparsable or missing version stops the import
			// before any objects are built.
			decimal version = GetVersion();

			DoVersionCheck(version);

			if (version > VERSION) 
			{
				ImportLegacyFileEventArgs a = new ImportLegacyFileEventArgs(version);
				OnImportLegacyFile(a);
				if (a.Cancel)
				{
					// The cancelled path returns an empty container and skips the
					// InitializeFragments step below.
					return new ObjectDataContainer();
				}
			}


			ObjectDataContainer container = null;
			// Example: a file at 1.0 takes the V1 path, while 2.0 and 2.3 take the block-based
			// path.
			if (version <= 1.0M)
			{
				container = ImportOldFormat();
			}
			else 
			{
				container = ImportNewFormat();
			}
			// After any import that yields no fragments, InitializeFragments is called before the
			// container is returned, so callers get a container that has gone through fragment
			// setup.
			if (container.Fragments.Count == 0)
			{
				container.InitializeFragments();
			}
			return container;
		}

		#endregion // Public functions

		#region version check
		/// <summary>
		/// The whole part, 2, bounds what is accepted. The fractional part only decides whether the
		/// ImportLegacyFile event is raised.
		/// </summary>
		private const decimal VERSION = 2.1M;

		private static void DoVersionCheck (decimal fileVersion) 
		{
			// Example: with 2.1 supported, a file at 3.0 gives 3 > 2 and throws, while 2.9 gives 2
			// = 2 and passes on to the event check.
			decimal importWhole = Decimal.Floor(VERSION);
			decimal fileWhole = Decimal.Floor(fileVersion);
			if (fileWhole > importWhole) 
			{
				throw new ImportException(ImportReasons.VersionNotSupported);
			}
		}
		#endregion // version check

		#region Import implementations
		/// <summary>
		/// Import the old format
		/// </summary>
		/// <returns>Imported ObjectDataContainer</returns>
		private ObjectDataContainer ImportOldFormat()
		{
			// The already-parsed document is written back out to a string because the V1 importer
			// takes its input as text.
			StringWriter writer = new StringWriter();
			document.Save(writer);
			string content = writer.ToString();

			return V1.ChemSketchImport.Import(content);
		}

		/// <summary>
		/// Import the new format
		/// </summary>
		/// <returns>Imported ObjectDataContainer</returns>
		private ObjectDataContainer ImportNewFormat()
		{
			// ImportException passes through, and any other exception from the block imports is
			// wrapped, so callers only need to handle ImportException.
			try
			{
				// A single ImportInfo collects every object by id, so the fixed block order
				// decides what is already registered when each later block is read.
				ImportInfo importInfo=new ImportInfo();
				ImportFragmentBlock(importInfo);
				ImportAtomBlock(importInfo);
				ImportBondBlock(importInfo);
				ImportBracketBlock(importInfo);
				ImportReactionBlock(importInfo);
				ImportTextBlock(importInfo);
				ImportChiralFlagBlock(importInfo);
				ImportMetalBondBlock(importInfo);
				return importInfo.Container;
			} 
			catch (ImportException exc)
			{	throw exc;
			}
			catch (Exception exc) 
			{	throw new ImportException(exc);
			}
		}

		#region Blocks
		private void ImportFragmentBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.FragmentBlock.RootNode, importInfo);
		}
		private void ImportAtomBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.AtomBlock.RootNode, importInfo);
		}
		private void ImportBondBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.BondBlock.RootNode, importInfo);
		}
		private void ImportBracketBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.BracketBlock.RootNode, importInfo);
		}
		private void ImportReactionBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.ReactionBlock.RootNode, importInfo);
		}
		private void ImportTextBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.TextBlock.RootNode, importInfo);
		}
		private void ImportChiralFlagBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.ChiralFlagBlock.RootNode, importInfo);
		}
		private void ImportMetalBondBlock(ImportInfo importInfo)
		{	ImportElementsInBlock(Identifiers.MetalBondBlock.RootNode, importInfo);
		}

		private void ImportElementsInBlock(string blockName, ImportInfo importInfo)
		{
			XmlNode blockNode = this.ChemSketchElement.SelectSingleNode(blockName);
			// A block that is missing or is not an element is skipped, so an absent block
			// contributes no objects instead of failing.
			if ((blockNode == null) || !(blockNode is XmlElement))
				return;
			XmlElement block = (XmlElement) blockNode;
			foreach (XmlNode node in block.ChildNodes)
			{
				// Whitespace, comments and other non-element children are ignored.
				if (node is XmlElement)
				{
					XmlElement element = (XmlElement) node;
					int id						   = GetId(element);
					// The element name alone selects the importer. The id is read first, so an
					// element without a valid id fails before any importer is created.
					V2.ObjectDataImport import = V2.ObjectDataImport.CreateImporter(element.Name);
					AbstractObjectData objectData = import.Import(element, importInfo);
					importInfo.AddObjectData(id, objectData);
				}
			}
		}

		/// <summary>
		/// Get the ObjectId from a given element
		/// </summary>
		/// <param name="element">The element to be queried</param>
		/// <returns>The id</returns>
		private int GetId(XmlElement element)
		{
			string idString = element.GetAttribute(Identifiers.Common.IDAttribute);
			// XmlElement.GetAttribute returns an empty string for a missing attribute, so the
			// length test is what catches an absent id.
			if ((idString == null) ||  (idString.Length == 0))
			{	throw new ImportException(ImportReasons.InvalidContent);
			}

			// XmlConvert.ToInt32 throws for text that is not an integer or does not fit, such as
			// "12a" or "3000000000", and any such failure becomes InvalidContent.
			try 
			{	return XmlConvert.ToInt32(idString);
			}
			catch
			{	throw new ImportException(ImportReasons.InvalidContent);
			}
		}

		#endregion // Blocks

		#region Version
		/// <summary>
		/// Get the version from the document.
		/// </summary>
		/// <returns>The version found in the document.</returns>
		private decimal GetVersion()
		{
			string versionString = ChemSketchElement.GetAttribute(Identifiers.JalviMexSketch.VersionAttribute);
			if ((versionString == null) || (versionString.Length == 0))
			{	throw new ImportException(ImportReasons.InvalidContent);
			}
	
			try
			{
				// XmlConvert parses culture-independently, so "2.1" is accepted and "2,1" fails
				// and is wrapped into ImportException.
				decimal version = XmlConvert.ToDecimal(versionString);
				return version;
			}
			catch (Exception exception)
			{	throw new ImportException(exception);
			}
		}

		#region ImportLegacyFile Event

		public delegate void ImportLegacyFileEvent(object sender, ImportLegacyFileEventArgs e);

		public class ImportLegacyFileEventArgs : EventArgs
		{
			public ImportLegacyFileEventArgs(decimal Version)
			{
				_Version = Version;
			}

			public decimal Version
			{
				get { return _Version; }
			}

			/// <summary>
			/// Defaults to false, so the import continues unless a handler sets it.
			/// </summary>
			public bool Cancel
			{
				get { return _Cancel; }
				set { _Cancel = value; }
			}

			private bool _Cancel;
			private decimal _Version = 0.0M;
		}

		private ImportLegacyFileEvent importLegacyFile;

		public event ImportLegacyFileEvent ImportLegacyFile
		{
			add {importLegacyFile += value;}
			remove {importLegacyFile -= value;}
		}

		private void OnImportLegacyFile(ImportLegacyFileEventArgs e)
		{
			// All subscribers receive the same arguments object. With several handlers, the Cancel
			// value set by the last one to run decides, and with no subscribers the import always
			// continues.
			if (importLegacyFile != null)
			{	importLegacyFile(this, e);
			}
		}

		#endregion // ImportLegacyFile Event

		#endregion // Version

		#endregion // Import implementations


		#region Attributes

		/// <summary>
		/// The XmlDocument.
		/// </summary>
		private XmlDocument document;

		#endregion // Attributes	
	}
}
