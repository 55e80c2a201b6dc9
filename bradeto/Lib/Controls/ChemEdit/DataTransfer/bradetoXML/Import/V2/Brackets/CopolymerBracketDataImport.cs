/*
 * Imports a copolymer bracket. The connectable-bracket base reads the common fields, then a
 * required subtype child element is read and its text is mapped to a CopolymerSubtypes value.
 */
using System;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Brackets
{
  internal class CopolymerBracketDataImport : AbstractConnectableBracketDataImport
  {
    protected override AbstractObjectData CreateInstance()
    {
      return new CopolymerBracketData();
    }

    public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
    {
      CopolymerBracketData objectData = (CopolymerBracketData)base.Import(element, importInfo);

      XmlElement subTypeElement = GetChildElement(element, Identifiers.CopolymerBracketData.CopolymerSubtype);
      // A missing subtype element aborts the import. Unrecognized text does not; it becomes None.
      if (subTypeElement == null)
      {
        throw new ImportException(ImportReasons.InvalidContent);
      }
      objectData.CopolymerSubtype = ParseCopolymerSubtype(subTypeElement.InnerText);

      return objectData;
    }

    /// <summary>
    /// The comparisons are exact and case-sensitive. For example, text that matches none of the
    /// three identifier strings, such as one differing only in case, yields None.
    /// </summary>
    private CopolymerSubtypes ParseCopolymerSubtype(string type)
    {
      if (type == Identifiers.CopolymerBracketData.CopolymerSubtypes.Alternate)
      {
        return CopolymerSubtypes.Alternate;
      }
      if (type == Identifiers.CopolymerBracketData.CopolymerSubtypes.Block)
      {
        return CopolymerSubtypes.Block;
      }
      if (type == Identifiers.CopolymerBracketData.CopolymerSubtypes.Random)
      {
        return CopolymerSubtypes.Random;
      }
      return CopolymerSubtypes.None;
    }

  }
}
