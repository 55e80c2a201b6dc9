/*
 * Turns one sketch object into one XML element and records the ID it received. The static Export
 * picks a concrete exporter from the object's runtime type and opens an element with that
 * exporter's name. It then writes the assigned ID as an attribute, adds the object to the shared
 * object-to-ID table, and lets the exporter's virtual Export write the content. The shown
 * subclasses call the base Export first, so the optional color comes before their own elements.
 * Because the table entry is added before the content is written, objects exported later can refer
 * to this one by its ID, as atoms do with their fragment.
 */
using System;
using System.Xml;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Bonds;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Texts;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Fragments;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.MetalBonds;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2 {
  /// <summary>
  /// Object data export: Abstract class.
  /// </summary>
  /// <remarks>
  /// - Exports an object data instance.
  /// </remarks>
  internal abstract class ObjectDataExport {

    #region Virtual members

    /// <summary>
    /// Gives the name of the element that the static Export opens, and each concrete exporter
    /// supplies its own.
    /// </summary>
    protected abstract string XMLElementName {
      get;
    }

    /// <summary>
    /// Writes only the color, and only when it is not empty. Overrides build the rest of the
    /// content and call this first.
    /// </summary>
    protected virtual void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID) {
      if (!objectData.Color.IsEmpty) {
        writer.WriteStartElement(Identifiers.AbstractObjectData.Color);
        CommonTypesWriter.Write(writer, objectData.Color);
        writer.WriteEndElement();
      }
    }

    #endregion

    /// <summary>
    /// An object whose type CreateExporter does not match leaves exporter null, so reading
    /// XMLElementName throws NullReferenceException.
    /// </summary>
    public static void Export(XmlWriter writer, AbstractObjectData objectData, int idToAssign, Hashtable objectData2ID) {
      ObjectDataExport exporter = CreateExporter(objectData);
      writer.WriteStartElement(exporter.XMLElementName);
      writer.WriteAttributeString(Identifiers.Common.IDAttribute, XmlConvert.ToString(idToAssign));

      // Hashtable.Add throws ArgumentException if the same object is exported twice. The entry is
      // made before the content is written, so the table already holds this object while its
      // exporter runs.
      objectData2ID.Add(objectData, idToAssign);

      exporter.Export(writer, objectData, objectData2ID);
      writer.WriteEndElement();
    }

    /// <summary>
    /// The type tests run in order and the first match wins, so a type that derives from another
    /// listed type must be tested before it to get its own exporter. Returns null when no test
    /// matches.
    /// </summary>
    private static ObjectDataExport CreateExporter(AbstractObjectData objectData) {
      if (objectData is AtomListData)
        return new AtomListDataExport();

      if (objectData is NonPSEAtomData)
        return new NonPSEAtomDataExport();

      if (objectData is PSEAtomData)
        return new PSEAtomDataExport();

      if (objectData is QueryAtomData)
        return new QueryAtomDataExport();

      if (objectData is RGroupAtomData)
        return new RGroupAtomDataExport();

      if (objectData is LonePairAtomData)
        return new LonePairAtomDataExport();

      if (objectData is StarAtomData)
        return new StarAtomDataExport();

      if (objectData is BondData)
        return new BondDataExport();

      if (objectData is ComponentBracketData)
        return new ComponentBracketDataExport();

      if (objectData is CopolymerBracketData)
        return new CopolymerBracketDataExport();

      if (objectData is MultipleBracketData)
        return new MultipleBracketDataExport();

      if (objectData is SRUBracketData)
        return new SRUBracketDataExport();

      if (objectData is StandardBracketData)
        return new StandardBracketDataExport();

      if (objectData is StandardConnectableBracketData)
        return new StandardConnectableBracketDataExport();

      if (objectData is ArrowData)
        return new ArrowDataExport();

      if (objectData is PlusData)
        return new PlusDataExport();

      if (objectData is MultiTextData)
        return new MultiTextDataExport();

      if (objectData is FragmentData)
        return new FragmentDataExport();

      if (objectData is ChiralFlagData)
        return new ChiralFlagDataExport();

      if (objectData is MetalBondData)
        return new MetalBondDataExport();

      return null;
    }

  }
}
