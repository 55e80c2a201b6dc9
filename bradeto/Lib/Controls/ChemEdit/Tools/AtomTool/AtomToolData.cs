/*
 * Holds the atom data template that the atom tool applies to newly created atoms, starting as a
 * PSEAtomData. The expandable converter lets a property grid edit the template's own properties in
 * place. The setter stores any value without raising a notification.
 */
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Tools.AtomTool
{
    [DefaultProperty("StandardAtomData")]
    public class AtomToolData : ToolData
    {
        private AbstractAtomBaseData standardAtomData = new PSEAtomData();


        //----------------------


        public AtomToolData()
        {
        }


        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("The data to use for newly created atoms.")]
        [Category("Tool data")]
        public AbstractAtomBaseData StandardAtomData
        {
            get { return standardAtomData; }
            set { standardAtomData = value; }
        }
    }
}
