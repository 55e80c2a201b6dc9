/*
 * Imports an arrow: the base fields first, then the end position and the head position. Each
 * position comes from a required child element read with CommonTypesReader.ReadPointF. A missing
 * element or a malformed point ends in an ImportException with InvalidContent.
 */
using System.Xml;

using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.ReactionElements
{
  internal class ArrowDataImport : ObjectDataImport
  {
    protected override AbstractObjectData CreateInstance()
    {
      return new ArrowData();
    }

    public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
    {
      ArrowData objectData = (ArrowData)base.Import(element, importInfo);

      XmlElement arrowEndPointElement = GetChildElement(element, Identifiers.ArrowData.ArrowEndPosition);
      if (arrowEndPointElement == null)
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
      // ReadPointF in turn needs X and Y child elements inside this element, in any order.
      objectData.EndPosition = CommonTypesReader.ReadPointF(arrowEndPointElement);

      XmlElement arrowHeadPointElement = GetChildElement(element, Identifiers.ArrowData.ArrowHeadPosition);
      if (arrowHeadPointElement == null)
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
      // The head position is read the same way as the end position, and it is also required.
      objectData.HeadPosition = CommonTypesReader.ReadPointF(arrowHeadPointElement);

      return objectData;
    }

  }
}
