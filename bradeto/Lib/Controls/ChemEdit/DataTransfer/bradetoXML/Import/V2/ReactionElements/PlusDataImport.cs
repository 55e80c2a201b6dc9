/*
 * Imports a reaction's plus sign: after the base import, the required PlusPosition child is read
 * as a point and becomes the plus's position.
 */
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.ReactionElements
{
  internal class PlusDataImport : ObjectDataImport
  {
    protected override AbstractObjectData CreateInstance()
    {
      return new PlusData();
    }

    public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
    {
      PlusData objectData = (PlusData)base.Import(element, importInfo);

      XmlElement plusPositionElement = GetChildElement(element, Identifiers.PlusData.PlusPosition);
      // A plus without PlusPosition is rejected with InvalidContent instead of being placed at a
      // default point.
      if (plusPositionElement == null)
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
      objectData.Position = CommonTypesReader.ReadPointF(plusPositionElement);

      return objectData;
    }

  }
}
