/*
 * Adds a copolymer subtype to connectable bracket data, stored as an int after the base fields and
 * compared in content equality. The connectivity property is re-declared only to attach its own
 * FilterCondition attribute.
 */
using System.ComponentModel;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
  public class CopolymerBracketData : AbstractConnectableBracketData
  {
    #region .  Variables  .

    private CopolymerSubtypes copolymerSubtype;

    #endregion

    public CopolymerBracketData()
    {
    }

    public override BracketTypes BracketType
    {
      get { return BracketTypes.Copolymer; }
    }

    [FilterCondition("!AccordDraw")]
    public new BracketConnectivities BracketConnectivity
    {
      get { return base.BracketConnectivity; }
      set { base.BracketConnectivity = value; }
    }

    [Description("The copolymer subtype.")]
    [Category("Copolymer")]
    [DefaultValue(CopolymerSubtypes.None)]
    [FilterCondition("!AccordDraw")]
    public CopolymerSubtypes CopolymerSubtype
    {
      get { return copolymerSubtype; }
      set {
        copolymerSubtype = value;
        OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
      }
    }

    internal override void Write(ObjectDataWriter output)
    {
      base.Write(output);
      output.WriteInt((int) CopolymerSubtype);
    }

    internal override void Read(ObjectDataReader input)
    {
      base.Read(input);
      // This assigns through the property setter rather than the field, so the object-data change
      // event is raised during Read as well.
      CopolymerSubtype = (CopolymerSubtypes) input.ReadInt();
    }

    internal override bool ContentEquals(AbstractObjectData obj)
    {
      if (!base.ContentEquals(obj))
      {
        return false;
      }

      CopolymerBracketData copolymerBracketData = (CopolymerBracketData)obj;
      return CopolymerSubtype.Equals(copolymerBracketData.CopolymerSubtype);
    }
  }
}
