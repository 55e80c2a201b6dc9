/*
 * Serializes an object container into an indented XML string. The output is a root element with a
 * version attribute, then one block element per object kind, each holding the objects written by
 * ObjectDataExport. IDs come from one counter shared by all blocks, and the same objectData2ID
 * table is handed to every export call.
 */
using System.IO;
using System.Xml;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2 {
	internal sealed class ChemSketchExport {
		/// <summary>
		/// Scale 1 on the integer 21 makes this 2.1, which XmlConvert writes as "2.1".
		/// </summary>
		private static readonly decimal VERSION = new decimal(21, 0, 0, false, 1);

		private ObjectDataContainer container;
		private XmlTextWriter writer;

		private int actualID = 1;
		private Hashtable objectData2ID = new Hashtable();

		private ChemSketchExport(ObjectDataContainer container) {
			this.container = container;
		}

		public static string Export(ObjectDataContainer container) {
			if (container == null) {
				return string.Empty;
			}

			// The exporter works on the object returned by Clone, not on the caller's container.
			ChemSketchExport exporter = new ChemSketchExport((ObjectDataContainer)container.Clone());
			return exporter.Export();
		}

		private string Export() {
			StringWriter sw = new StringWriter();
			writer = new XmlTextWriter(sw);
			writer.Formatting = Formatting.Indented;

			writer.WriteStartDocument(true);	
			writer.WriteStartElement(Identifiers.JalviMexSketch.RootNode);
			writer.WriteAttributeString("version", XmlConvert.ToString(VERSION));

			// The call order fixes both the block order in the output and the IDs: fragments come
			// first, then atoms, then bonds.
			WriteFragmentBlock();
			WriteAtomBlock();
			WriteBondBlock();
			WriteBracketBlock();
			WriteReactionElementBlock();
			WriteTextBlock();
			WriteChiralFlagBlock();
			WriteMetalBondBlock();

			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Close();
			
			return sw.ToString();
		}

		private void WriteFragmentBlock() {
			WriteBlock(Identifiers.FragmentBlock.RootNode, container.Fragments.ToArray());
		}

		private void WriteAtomBlock() {
			WriteBlock(Identifiers.AtomBlock.RootNode, container.Atoms.ToArray());
		}

		private void WriteBondBlock() {
			WriteBlock(Identifiers.BondBlock.RootNode, container.Bonds.ToArray());
		}

		private void WriteBracketBlock() {
			WriteBlock(Identifiers.BracketBlock.RootNode, container.Brackets);
		}

		private void WriteTextBlock() {
			WriteBlock(Identifiers.TextBlock.RootNode, container.Texts.ToArray());
		}

		private void WriteChiralFlagBlock() {
			WriteBlock(Identifiers.ChiralFlagBlock.RootNode, container.ChiralFlags.ToArray());
		}

		private void WriteMetalBondBlock() {
			WriteBlock(Identifiers.MetalBondBlock.RootNode, container.MetalBonds.ToArray());
		}

		private void WriteReactionElementBlock() {
			WriteBlock(Identifiers.ReactionBlock.RootNode, container.ReactionElements.ToArray());
		}

		private void WriteBlock(string blockID, AbstractObjectData[] blockObjects) {
			if ((blockObjects == null) || (blockObjects.Length == 0)) {
				return;
			}

			writer.WriteStartElement(blockID);

			foreach (AbstractObjectData data in blockObjects) {
				ObjectDataExport.Export(writer, data, actualID, objectData2ID);
				// actualID is never reset between blocks. With 2 fragments and 3 atoms, the
				// fragments get 1 and 2, the atoms 3 to 5, and the first bond 6. An empty or null
				// block writes no element and uses no ID.
				actualID ++;
			}

			writer.WriteEndElement();
		}
    
	}
}
