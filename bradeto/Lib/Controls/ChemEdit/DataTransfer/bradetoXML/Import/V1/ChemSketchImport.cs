/*
 * Reads the first XML sketch format into an ObjectDataContainer. Every public overload ends in a
 * forward-only XmlTextReader wrapped by a private instance. That instance checks the root element
 * and version, then sends each known child block to a loop that passes every child element to the
 * matching element importer. All importers add to the same ImportInfo, whose Container is
 * returned.
 */
using System;
using System.IO;
using System.Xml;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;


namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V1
{
	internal sealed class ChemSketchImport
	{
		/// <summary>
		/// The decimal constructor with low part 10 and scale 1 gives 1.0; only its integer part is
		/// compared.
		/// </summary>
		private static readonly decimal VERSION = new decimal(10, 0, 0, false, 1);

		private XmlTextReader reader;
		private ImportInfo importInfo = new ImportInfo();


		private ChemSketchImport(XmlTextReader reader)
		{
			this.reader = reader;
		}


		#region Import XML
		public static ObjectDataContainer Import(string s)
		{
			// Trimming removes whitespace before an XML declaration, which the reader would
			// otherwise reject.
			s = s.Trim();
			StringReader sr = new StringReader(s);
			
			return Import(sr);
		}

		public static ObjectDataContainer Import(Stream stream) 
		{
			StreamReader reader = new StreamReader(stream);

			return Import(reader);
		}
		
		public static ObjectDataContainer Import(TextReader reader)
		{
			XmlTextReader xmlReader = new XmlTextReader(reader);
			// Without a resolver, the reader does not fetch external DTDs or entities.
			xmlReader.XmlResolver = null;

			ChemSketchImport i = new ChemSketchImport(xmlReader);
			return i.Import();
		}


		private ObjectDataContainer Import()
		{
			if (!reader.IsStartElement(Identifiers.JalviMexSketch.RootNode))
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}

			string s = reader.GetAttribute(Identifiers.JalviMexSketch.VersionAttribute);

			// A missing or non-numeric version makes XmlConvert throw, which is reported as
			// InvalidContent; the version error is rethrown so the catch-all does not relabel it.
			// Versions compare by integer part, so 1.9 passes and 2.0 fails.
			try
			{
				decimal d = System.Xml.XmlConvert.ToDecimal(s);

				decimal f1 = decimal.Floor(ChemSketchImport.VERSION);

				decimal f2 = decimal.Floor(d);

				if (f2 > f1)
				{
					throw new ImportException(ImportReasons.VersionNotSupported);
				}
			}
			catch (ImportException)
			{
				throw;
			}
			catch
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}

			// An empty root holds no blocks, and calling ReadStartElement followed by
			// ReadEndElement on it would fail.
			if (!reader.IsEmptyElement)
			{
				reader.ReadStartElement();

				while (reader.IsStartElement())
				{
					if (reader.IsStartElement(Identifiers.AtomBlock.RootNode))
					{
						ImportAtomBlock();
					}
					else if (reader.IsStartElement(Identifiers.BondBlock.RootNode))
					{
						ImportBondBlock();
					}
					else if (reader.IsStartElement(Identifiers.BracketBlock.RootNode))
					{
						ImportBracketBlock();
					}
					else if (reader.IsStartElement(Identifiers.ReactionBlock.RootNode))
					{
						ImportReactionBlock();
					}
					else if (reader.IsStartElement(Identifiers.TextBlock.RootNode))
					{
						ImportTextBlock();
					}
					else
					{
						// Unknown children are skipped whole, so unrecognised elements do not stop
						// the import.
						reader.Skip();
					}
				}

				reader.ReadEndElement();
			}

			return (importInfo.Container);
		}

		private void ImportAtomBlock()
		{
			// Empty blocks are skipped for the same reason as an empty root.
			if (reader.IsEmptyElement)
			{
				reader.Skip();
				return;
			}

			reader.ReadStartElement(Identifiers.AtomBlock.RootNode);

			// Each importer call must move the reader past its element, or this loop never ends.
			while (reader.IsStartElement())
			{
				AtomImport.Import(reader, importInfo);
			}

			reader.ReadEndElement();
		}

		private void ImportBondBlock()
		{
			if (reader.IsEmptyElement)
			{
				reader.Skip();
				return;
			}

			reader.ReadStartElement(Identifiers.BondBlock.RootNode);

			while (reader.IsStartElement())
			{
				BondImport.Import(reader, importInfo);
			}

			reader.ReadEndElement();
		}

		private void ImportBracketBlock()
		{
			if (reader.IsEmptyElement)
			{
				reader.Skip();
				return;
			}

			reader.ReadStartElement(Identifiers.BracketBlock.RootNode);

			while (reader.IsStartElement())
			{
				BracketImport.Import(reader, importInfo);
			}

			reader.ReadEndElement();
		}

		private void ImportReactionBlock()
		{
			if (reader.IsEmptyElement)
			{
				reader.Skip();
				return;
			}

			reader.ReadStartElement(Identifiers.ReactionBlock.RootNode);

			while (reader.IsStartElement())
			{
				ReactionElementImport.Import(reader, importInfo);
			}

			reader.ReadEndElement();
		}

		private void ImportTextBlock()
		{
			if (reader.IsEmptyElement)
			{
				reader.Skip();
				return;
			}

			reader.ReadStartElement(Identifiers.TextBlock.RootNode);

			while (reader.IsStartElement())
			{
				TextImport.Import(reader, importInfo);
			}

			reader.ReadEndElement();
		}

        #endregion
        
    }
}
