/*
 * An atom that marks an R-group position, holding an R-group number and up to two attachment
 * orders, each pairing a neighbour value with an order value. The number starts at -1 and both
 * orders start as null. Only the number has a public setter, so the orders can be filled only
 * through the internal fields. Clone copies the number and gives the copy its own AttachmentOrder
 * objects.
 */
namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
    /// <summary>
    /// The atom type for R-Group atoms. Can be used to define a R-Group position.
    /// </summary>
    public class RGroupAtom : Atom
    {
        /// <summary>
        /// ToString prints this after "R", so 3 gives "R3" and the starting value of -1 gives
        /// "R-1".
        /// </summary>
        internal int rgroupNum;
        internal AttachmentOrder firstAttachOrder;
        internal AttachmentOrder secondAttachOrder;

        public RGroupAtom()
        {
            firstAttachOrder = null;
            rgroupNum = -1;
            secondAttachOrder = null;

            // Sets the type tag inherited from Atom so this instance reports itself as an R-group
            // atom.
            atomType = AtomTypes.RGroupAtom;
        }

        /// <summary>
        /// Gets or set the R-Group number.
        /// </summary>
        public int RGroupNum
        {
            get
            {
                return rgroupNum;
            }
            set
            {
                rgroupNum = value;
            }
        }


        public AttachmentOrder FirstAttachOrder
        {
            get
            {
                return firstAttachOrder;
            }
        }

        public AttachmentOrder SecondAttachOrder
        {
            get
            {
                return secondAttachOrder;
            }
        }


        /// <summary>
        /// Gets a string representation of this instance give the current settings.
        /// </summary>
        /// <returns>A string representation of this instance.</returns>
        public override string ToString()
        {
            return "R" + rgroupNum;
        }

        public override object Clone()
        {
            RGroupAtom atom = (RGroupAtom)base.Clone();

            // Each order that is not null is cloned into a new AttachmentOrder, so the copy and
            // the original never share one; a null order stays null.
            atom.firstAttachOrder = firstAttachOrder == null ? null : (AttachmentOrder)firstAttachOrder.Clone();
            atom.rgroupNum = rgroupNum;
            atom.secondAttachOrder = secondAttachOrder == null ? null : (AttachmentOrder)secondAttachOrder.Clone();
            
            return atom;
        }

        /// <summary>
        /// Both values are set only in the constructor and can only be read through the public
        /// properties, so Clone just builds a new instance from the same two numbers.
        /// </summary>
        public class AttachmentOrder : System.ICloneable
        {
            internal int neighbour;
            internal int order;

            public AttachmentOrder(int neighbour, int order)
            {
                this.neighbour = neighbour;
                this.order = order;
            }

            public int Neighbour
            {
                get
                {
                    return neighbour;
                }
            }

            public int Order
            {
                get
                {
                    return order;
                }
            }

            #region ICloneable Members

            public object Clone()
            {
                return new AttachmentOrder(neighbour, order);
            }

            #endregion
        }
    }
}
