/*
 * Writes an SRU bracket: the connectable-bracket base fields come first, then the bracket's label
 * as one more child element.
 */
using System;
using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
{
  internal class SRUBracketDataExport : AbstractConnectableBracketDataExport
  {
    protected override String XMLElementName
    {
      get
      {
        return Identifiers.ObjectElementNames.SRUBracket;
      }
    }

    protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
    {
      base.Export(writer, objectData, objectData2ID);
      SRUBracketData bracketData = (SRUBracketData)objectData;

      // The label is written unconditionally, unlike the optional fields in the bond exporter.
      writer.WriteElementString(Identifiers.SRUBracketData.SRULabel, bracketData.SRULabel);
    }

  }
}
