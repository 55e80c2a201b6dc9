/*
 * Holds the component number of a component bracket on top of the shared bracket data. Setting it
 * raises the object-data change event. It is written and read after the base fields and is
 * compared in content equality.
 */
using System.ComponentModel;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
  public class ComponentBracketData : AbstractBracketData
  {
    private int componentNumber = 1;

    public ComponentBracketData()
    {
    }

    public override BracketTypes BracketType
    {
      get { return BracketTypes.Component; }
    }

    [Description("The component number. Must be >= 1")]
    [Category("Component")]
    [DefaultValue(1)]
    [FilterCondition("!AccordDraw")]
    public int ComponentNumber
    {
      get { return componentNumber; }
      set
      {
        componentNumber = value;
        OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
      }
    }

    internal override void Write(ObjectDataWriter output)
    {
      base.Write(output);
      // Written after the base fields, so Read must take them in the same order, base first, or
      // the stream falls out of step.
      output.WriteInt(componentNumber);
    }

    internal override void Read(ObjectDataReader input)
    {
      base.Read(input);
      componentNumber = input.ReadInt();
    }

    internal override bool ContentEquals(AbstractObjectData obj)
    {
      if (!base.ContentEquals(obj))
      {
        return false;
      }

      ComponentBracketData componentBracketData = (ComponentBracketData) obj;
      return ComponentNumber.Equals(componentBracketData.ComponentNumber);
    }
  }
}
