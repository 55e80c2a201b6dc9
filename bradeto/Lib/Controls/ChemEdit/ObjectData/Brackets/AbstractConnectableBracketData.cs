/*
 * Adds a bracket connectivity setting on top of the base bracket data. The setting defaults to HT
 * and raises a change notification whenever it is set. It is written after the base fields, read
 * back in that same order, and compared only after the base content comparison succeeds.
 */
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
    public abstract class AbstractConnectableBracketData : AbstractBracketData
    {
        private BracketConnectivities bracketConnectivity = BracketConnectivities.HT;


        //----------------------


        protected AbstractConnectableBracketData()
        {
        }

        [DefaultValue(BracketConnectivities.HT)]
        [Category("Bracket connectivity")]
        [Description("The bracket connectivity")]
        public BracketConnectivities BracketConnectivity
        {
            get { return bracketConnectivity; }
            set
            {
                bracketConnectivity = value;
                OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
            }
        }


        //----------------------


        internal override void Write(ObjectDataWriter output)
        {
            base.Write(output);
            // Written as an int directly after the base fields, so Read must take this value at
            // the same position in the stream.
            output.WriteInt((int) BracketConnectivity);
        }

        internal override void Read(ObjectDataReader input)
        {
            base.Read(input);
            // Assigning through the property rather than the field means loading a value also
            // raises the change notification.
            BracketConnectivity = (BracketConnectivities) input.ReadInt();
        }

        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;
            AbstractConnectableBracketData ConnectableBracketData = (AbstractConnectableBracketData) obj;

            // Two objects whose base content matches still differ if only their connectivity
            // differs.
            return BracketConnectivity.Equals(ConnectableBracketData.BracketConnectivity);
        }
    }
}
