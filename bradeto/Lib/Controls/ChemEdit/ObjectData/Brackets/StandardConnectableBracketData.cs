/*
 * Bracket data whose general BracketType is derived from a narrower choice among four connectable
 * kinds. That choice is stored after the connectivity handled by the base class, so the stream
 * holds base fields, then connectivity, then this kind. Reading and comparing walk the fields in
 * the same order. Setting the kind raises a change notification, and because BracketType depends
 * on it, a property grid is told to refresh.
 */
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
    public class StandardConnectableBracketData : AbstractConnectableBracketData
    {
        private StandardConnectableBracketTypes standardConnectableBracketType;


        //----------------------


        public StandardConnectableBracketData()
        {
        }


        /// <summary>
        /// Maps each of the four kinds to the BracketTypes member of the same name. Any other
        /// value, such as an unknown int cast during Read, falls back to Anypolymer.
        /// </summary>
        public override BracketTypes BracketType
        {
            get
            {
                switch (StandardConnectableBracketType)
                {
                    case StandardConnectableBracketTypes.Anypolymer:
                        return BracketTypes.Anypolymer;
                    case StandardConnectableBracketTypes.Crosslink:
                        return BracketTypes.Crosslink;
                    case StandardConnectableBracketTypes.Graft:
                        return BracketTypes.Graft;
                    case StandardConnectableBracketTypes.Modification:
                        return BracketTypes.Modification;
                    default:
                        return BracketTypes.Anypolymer;
                }
            }
        }


        /// <summary>
        /// RefreshProperties.All makes a property grid re-read every property after a change,
        /// because BracketType is computed from this value. Browsable(false) keeps this property
        /// itself out of the grid.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(StandardConnectableBracketTypes.Anypolymer)]
        [Browsable(false)]
        [Description("The bracket type.")]
        [Category("Bracket type")]
        public StandardConnectableBracketTypes StandardConnectableBracketType
        {
            get { return standardConnectableBracketType; }
            set
            {
                standardConnectableBracketType = value;
                OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
            }
        }


        //----------------------


        internal override void Write(ObjectDataWriter output)
        {
            base.Write(output);
            // Comes last in the stream, after everything the base classes write.
            output.WriteInt((int) StandardConnectableBracketType);
        }

        internal override void Read(ObjectDataReader input)
        {
            base.Read(input);
            // Cast without a range check. An unknown number is kept as is and only shows up as
            // Anypolymer through BracketType.
            StandardConnectableBracketType = (StandardConnectableBracketTypes) input.ReadInt();
        }

        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;

            StandardConnectableBracketData ConnectableBracketData = (StandardConnectableBracketData) obj;
            // Reached only after connectivity and every base field already match.
            return StandardConnectableBracketType.Equals(ConnectableBracketData.StandardConnectableBracketType);
        }
    }
}
