using System;
using System.Collections;

using bradeto.Lib.Classes.Math.Math3D;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
    /// <summary>
    /// Defines a group of atoms that can be displayed as an abbreviation.
    /// </summary>
    public class SuperatomSGroup : SGroup, ICloneable
    {
        internal SuperatomSGroup()
        {
            // Every field starts non-null, with empty strings and empty lists, so the getters
            // never return null on a new group.
            abbreviation = "";
            cstates = new ArrayList();
            expanded = false;
            saps = new ArrayList();
            superatomClass = "";
        }
        #region Properties

        /// <summary>
        /// Gets or sets the abbreviation.
        /// </summary>
        public string Abbreviation
        {
            get
            {
                return abbreviation;
            }
            set
            {
                // Null is rejected, so the abbreviation is always a string. An empty string is
                // still allowed.
                if (value == null)
                    throw new ArgumentNullException("value");

                abbreviation = value;
            }
        }

        /// <summary>
        /// Gets or sets the expanded flag.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return expanded;
            }
            set
            {
                expanded = value;
            }
        }

        /// <summary>
        /// Gets the count of connecting states.
        /// </summary>
        public int ConnectingStateCount
        {
            get
            {
                return cstates.Count;
            }
        }

        /// <summary>
        /// Gets a connecting sate object by its index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The connecting state object.</returns>
        public CState GetConnectingState(int index)
        {
            // An index outside 0 to ConnectingStateCount - 1 makes ArrayList throw
            // ArgumentOutOfRangeException.
            return (CState)cstates[index];
        }

        /// <summary>
        /// Gets the count of attachment points.
        /// </summary>
        public int SuperAtomAttachmentPointCount
        {
            get
            {
                return saps.Count;
            }
        }

        /// <summary>
        /// Gets an attachment point by its index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The attachment point object.</returns>
        public SuperatomAttachPoint GetSuperAtomAttachmentPoint(int index)
        {
            // The same bounds rule applies, from 0 to SuperAtomAttachmentPointCount - 1.
            return (SuperatomAttachPoint)saps[index];
        }

        /// <summary>
        /// Gets the superatom class.
        /// </summary>
        public string SuperatomClass
        {
            // There is no public setter. Only code in this assembly can change the class, which
            // starts as "".
            get
            {
                return superatomClass;
            }
        }
        #endregion

        #region Member classes

        /// <summary>
        /// Represents a connecting state.
        /// </summary>
        public class CState : System.ICloneable
        {
            /// <summary>
            /// A crossing bond ID together with its bond vector, as reported by CrossingBond and
            /// BondVector.
            /// </summary>
            internal int xbond;
            internal Vector vector;

            public CState(int xbond, Vector vector)
            {
                this.xbond = xbond;
                this.vector = vector;
            }

            /// <summary>
            /// Gets the crossing bond.
            /// </summary>
            public int CrossingBond
            {
                get
                {
                    return xbond;
                }
            }

            /// <summary>
            /// Gets the bond vector.
            /// </summary>
            public Vector BondVector
            {
                get
                {
                    return vector;
                }
            }

            #region ICloneable Members

            public virtual object Clone()
            {
                CState state = new CState(xbond, vector);

                return state;
            }

            #endregion
        }

        /// <summary>
        /// Represents an attachment point.
        /// </summary>
        public class SuperatomAttachPoint : System.ICloneable
        {
            /// <summary>
            /// aidx is the attachment atom ID, lvidx the leaving atom ID, and id the attachment
            /// identifier, as the getters below expose them.
            /// </summary>
            internal int aidx;
            internal int lvidx;
            internal string id;

            public SuperatomAttachPoint(int aidx, int lvidx, string id)
            {
                this.aidx = aidx;
                this.lvidx = lvidx;
                this.id = id;
            }
            /// <summary>
            /// Gets the attachment point atom ID.
            /// </summary>
            public int AttachmentPointID
            {
                get
                {
                    return aidx;
                }
            }
            /// <summary>
            /// Gets the leaving atom ID.
            /// </summary>
            public int LeavingAtomID
            {
                get
                {
                    return lvidx;
                }
            }
            /// <summary>
            /// Gets the attachment identifier.
            /// </summary>
            public string AttachmentIdentifier
            {
                get
                {
                    return id;
                }
            }

            #region ICloneable Members
            
            public virtual object Clone()
            {
                SuperatomAttachPoint point = new SuperatomAttachPoint(aidx, lvidx, id);

                return point;
            }

            #endregion
        }
        #endregion

        internal string abbreviation;
        internal bool expanded;
        internal ArrayList cstates;
        internal ArrayList saps;
        internal string superatomClass;

        public override object Clone()
        {
            SuperatomSGroup clone = (SuperatomSGroup)base.Clone();

            clone.abbreviation = abbreviation;
            // New lists are built so that adding to or removing from the clone's lists never
            // changes the original's.
            clone.cstates = new ArrayList();
            // Each element is cloned as well, so the clone's list items are separate objects from
            // the original's.
            foreach (CState cstate in cstates)
                clone.cstates.Add(cstate.Clone());
            clone.expanded = expanded;
            clone.saps = new ArrayList();
            foreach (SuperatomAttachPoint sap in saps)
                clone.saps.Add(sap.Clone());
            clone.superatomClass = superatomClass;

            return clone;
        }
    }
}
