/*
 * Holds the data shared by every atom in the chemical editor: one position, a hot-spot flag, the
 * bonds and metal bonds attached to the atom, and the fragment it belongs to. It also defines a
 * concrete star atom that adds nothing beyond its type. Position and hot-spot changes raise the
 * object-changed notification, and Transform, handle moves and Read all end by writing the
 * position. The bond list is kept up to date by the Add/Remove methods and by
 * ObjectDataReferenceChanged. The geometry helpers (bond angles, adjacent bonds, largest free
 * bisector) reach the partner atoms' positions through that list. Write and Read handle the base
 * data, then position, then hot-spot, and must keep that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Security.Permissions;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Classes.Properties;

using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
    /// <summary>
    /// declares the super-class of all atoms
    /// </summary>
    public abstract class AbstractAtomBaseData : AbstractObjectData
    {
        #region declaration

        #region position
        /// <summary>
        /// Starts at PointF.Null; writes through Position pass ClampPoint, while Read stores the
        /// value straight from the stream.
        /// </summary>
        private PointF position = PointF.Null;
        #endregion
        #region connected bonds
        /// <summary>
        /// Each bond appears at most once, since AddConnectedBond skips duplicates; the list keeps
        /// insertion order, which is what GetConnectedBond indexes, so a reference swapped in
        /// ObjectDataReferenceChanged moves to the end.
        /// </summary>
        List<BondData> connectedBonds = new List<BondData>();
        #endregion
        #region connected metalbonds
        /// <summary>
        /// Kept apart from connectedBonds, so metal bonds count toward neither
        /// ConnectedBondValence, IsTerminal nor the angle helpers.
        /// </summary>
        List<MetalBondData> connectedMetalBonds = new List<MetalBondData>();
        #endregion
        #region hot-spot
        bool isHotSpot = false;
        #endregion
        #region fragment
        /// <summary>
        /// Mirrors the fragment's own atom list; set it through the Fragment property so both sides
        /// stay in step.
        /// </summary>
        FragmentData fragment = null;
        #endregion

        #endregion
        #region construction
        /// <summary>
        /// protected constructor to create an instance of an AbstractAtomBaseData object.
        /// </summary>
        protected AbstractAtomBaseData() : base()
        {
        }
        #endregion
        #region properties
        #region MainObjectType
        /// <summary>
        /// see AbstractObjectData.<see cref="ObjectData.AbstractObjectData.MainObjectType"/>
        /// </summary>
        public override MainObjectTypes MainObjectType
        {
            get
            {
                return MainObjectTypes.Atom;
            }
        }
        #endregion
        #region Position
        /// <summary>
        /// gets/sets the position of this atom.
        /// </summary>
        [DefaultValue(typeof(PointF), "0, 0"), Description("The position of the atom"), Category("Position"), FilterCondition("!NoPositions")]
        public PointF Position
        {
            get
            {
                return position;
            }
            set
            {
                // ClampPoint is applied before storing, so the value read back may differ from the
                // one assigned.
                position = ClampPoint(value);
                OnObjectDataChanged();
            }
        }
        #endregion
        #region atom type
        /// <summary>
        /// gets the atom type.
        /// </summary>
        [Category("Atom type"), Description("The atom type")]
        public abstract AtomTypes AtomType
        {
            get;
        }
        #endregion
        #region hot-spot
        /// <summary>
        /// gets/sets the hot-spot property of this atom.
        /// </summary>
        [ReadOnly(true), Category("Hot-spot"), DefaultValue(false), Description("Specifies if this atom is a hot-spot atom."), FilterCondition("!NoHotspots")]
        public bool IsHotSpot
        {
            get
            {
                return isHotSpot;
            }
            set
            {
                isHotSpot = value;
                OnObjectDataChanged();
            }
        }
        #endregion
        #endregion
        #region methods
        #region internal
        #region Transform
        internal override void Transform(TransformationF tm)
        {
            base.Transform(tm);
            // Goes through the Position setter, so the transformed point is clamped and a change
            // notification is raised.
            this.Position = tm.Transform(this.Position);
        }
        #endregion
        #region Write
        internal override void Write(ObjectDataWriter output)
        {
            if (output == null)
                return;
            base.Write(output);
            // Position and then hot-spot follow the base data; Read consumes the same fields in
            // the same order.
            output.WritePointF2D(this.Position);
            output.WriteBool(this.IsHotSpot);
        }
        #endregion
        #region Read
        internal override void Read(ObjectDataReader input)
        {
            if (input == null)
                return;
            base.Read(input);
            // Fields are set directly rather than through the properties, so no clamping happens
            // and only the single notification below is raised.
            this.position = input.ReadPointF2D();
            this.isHotSpot = input.ReadBool();
            OnObjectDataChanged();
        }
        #endregion
        #region CenterDistance
        internal override float CenterDistance(PointF p)
        {
            // Plain Euclidean distance from p to the atom's position.
            return (p - this.Position).Length;
        }
        #endregion
        #region IsContainedIn
        internal override bool IsContainedIn(IEdgeShaped shape)
        {
            return shape.Contains(this.Position);
        }
        #endregion
        #region HandleCount
        internal override int HandleCount
        {
            get
            {
                // An atom has a single handle, its position; GetHandlePosition and
                // SetHandlePosition ignore the index.
                return 1;
            }
        }
        #endregion
        #region GetHandlePosition
        internal override PointF GetHandlePosition(int index)
        {
            return this.Position;
        }
        #endregion
        #region SetHandlePosition
        internal override void SetHandlePosition(int index, PointF p)
        {
            this.Position = p;
        }
        #endregion
        #region Relation Lifecycle
        internal void AddConnectedBond(BondData bondData)
        {
            // Null is rejected with ArgumentNullException before the list is looked at.
            if (bondData == null)
            {
                throw new ArgumentNullException("BondData cannot be null");
            }
            // A bond already listed is not added again, yet the change notification below is still
            // raised.
            if (!this.connectedBonds.Contains(bondData))
            {
                connectedBonds.Add(bondData);
            }
            OnObjectDataChanged();
        }
        internal void AddConnectedMetalBond(MetalBondData bondData)
        {
            if (bondData == null)
            {
                throw new ArgumentNullException("BondData cannot be null");
            }
            if (!this.connectedMetalBonds.Contains(bondData))
            {
                connectedMetalBonds.Add(bondData);
            }
            OnObjectDataChanged();
        }
        internal void RemoveConnectedBond(BondData bondData)
        {
            if (bondData == null)
            {
                throw new ArgumentNullException("BondData cannot be null");
            }
            // Removing a bond that is not listed leaves the list as it is but still raises the
            // notification.
            if (this.connectedBonds.Contains(bondData))
            {
                connectedBonds.Remove(bondData);
            }
            OnObjectDataChanged();
        }
        internal void RemoveConnectedMetalBond(MetalBondData bondData)
        {
            if (bondData == null)
            {
                throw new ArgumentNullException("BondData cannot be null");
            }
            if (this.connectedMetalBonds.Contains(bondData))
            {
                connectedMetalBonds.Remove(bondData);
            }
            OnObjectDataChanged();
        }
        internal int ConnectedBondCount
        {
            get
            {
                return this.connectedBonds.Count;
            }
        }
        internal int ConnectedMetalBondCount
        {
            get
            {
                return this.connectedMetalBonds.Count;
            }
        }
        internal BondData GetConnectedBond(int index)
        {
            // An out-of-range index, including any index on an empty list, yields null instead of
            // an exception.
            if (index < 0 || index > this.connectedBonds.Count - 1)
            {
                return null;
            }
            return this.connectedBonds[index];
        }
        internal MetalBondData GetConnectedMetalBond(int index)
        {
            if (index < 0 || index > this.connectedMetalBonds.Count - 1)
            {
                return null;
            }
            return this.connectedMetalBonds[index];
        }
        #endregion
        #region ConnectedBondValence
        internal int ConnectedBondValence
        {
            get
            {
                // Sums BondCount over the attached bonds, skipping dative ones; metal bonds are
                // not included. For example, bonds with BondCount 2 and 1 plus a dative bond give
                // 3.
                int valence = 0;
                foreach (BondData bond in this.connectedBonds)
                {
                    if (bond.BondType != BondTypes.Dative)
                    {
                        valence += bond.BondCount;
                    }
                }
                return valence;
            }
        }
        #endregion
        #region IsConnectedTo
        internal bool IsConnectedTo(AbstractAtomBaseData atom)
        {
            // An atom is never reported as connected to itself or to null; otherwise the result is
            // true if any attached bond has that atom at either end.
            if (atom == null || atom == this)
            {
                return false;
            }
            foreach (BondData bond in this.connectedBonds)
            {
                if (bond.FirstAtom == atom || bond.SecondAtom == atom)
                {
                    return true;
                }
            }
            return false;
        }
        internal bool IsConnectedTo(BondData bond)
        {
            if (bond == null)
            {
                return false;
            }
            foreach (BondData test in this.connectedBonds)
            {
                if (test == bond)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region Fragment
        [Browsable(false)]
        internal FragmentData Fragment
        {
            set
            {
                // The old fragment drops this atom before the field changes, and the new one
                // receives it only if not already listed, which keeps duplicates out of
                // FragmentAtoms; assigning null just leaves the old fragment.
                if (this.fragment != null && this.fragment.FragmentAtoms.Contains(this))
                {
                    fragment.RemoveContainedAtom(this);
                }
                this.fragment = value;
                if (this.fragment != null && !this.fragment.FragmentAtoms.Contains(this))
                {
                    fragment.AddContainedAtom(this);
                }
            }
            get
            {
                return this.fragment;
            }
        }
        #endregion
        #region GetAdjacentBondsTo
        internal void GetAdjacentBondsTo(BondData bond, out BondData clockwiseBond, out BondData anticlockwiseBond)
        {
            // Both outputs stay null when no other bond is attached, and with exactly one other
            // bond both receive it. Otherwise clockwiseBond gets the partner with the smallest
            // angle from GetBondAngle and anticlockwiseBond the one with the smallest 2π minus
            // that angle. For example, partners at 1 and 5 radians give the 1-radian bond first
            // and the 5-radian bond second, since 2π−5 ≈ 1.28.
            clockwiseBond = null;
            anticlockwiseBond = null;
            float clockwiseAngle = float.MaxValue;
            float anticlockwiseAngle = float.MaxValue;
            foreach (BondData partner in this.connectedBonds)
            {
                if (partner != bond)
                {
                    float angle = GetBondAngle(bond, partner);
                    float conjAngle = (float)(2 * Math.PI) - angle;
                    if (angle < clockwiseAngle)
                    {
                        clockwiseBond = partner;
                        clockwiseAngle = angle;
                    }
                    if (conjAngle < anticlockwiseAngle)
                    {
                        anticlockwiseBond = partner;
                        anticlockwiseAngle = conjAngle;
                    }
                }
            }
        }
        #endregion
        #region GetBondAngle
        internal float GetBondAngle(BondData bond1, BondData bond2)
        {
            RayF r1 = null;
            RayF r2 = null;
            // Each branch orients both rays to start at the end of the bond line that belongs to
            // the atom both bonds share, treating P1 as the FirstAtom end and P2 as the SecondAtom
            // end. The angle is thus measured between the bonds as seen from that atom.
            if (bond1.FirstAtom == bond2.FirstAtom)
            {
                r1 = new RayF(bond1.BondLine.P1, bond1.BondLine.P2);
                r2 = new RayF(bond2.BondLine.P1, bond2.BondLine.P2);
            }
            else if (bond1.FirstAtom == bond2.SecondAtom)
            {
                r1 = new RayF(bond1.BondLine.P1, bond1.BondLine.P2);
                r2 = new RayF(bond2.BondLine.P2, bond2.BondLine.P1);
            }
            else if (bond1.SecondAtom == bond2.FirstAtom)
            {
                r1 = new RayF(bond1.BondLine.P2, bond1.BondLine.P1);
                r2 = new RayF(bond2.BondLine.P1, bond2.BondLine.P2);
            }
            else if (bond1.SecondAtom == bond2.SecondAtom)
            {
                r1 = new RayF(bond1.BondLine.P2, bond1.BondLine.P1);
                r2 = new RayF(bond2.BondLine.P2, bond2.BondLine.P1);
            }
            // A zero-length bond has no direction, so the angle is reported as 0.
            if (r1.Direction.IsNullVector || r2.Direction.IsNullVector)
            {
                return 0;
            }
            return r1.Direction.AngleTo(r2.Direction);
        }
        #endregion
        #region LargestBisector
        internal VectorF LargestBisector
        {
            get
            {
                if (this.ConnectedBondCount == 0)
                {
                    // With no bonds every direction is free, so the unit x vector is returned.
                    return new VectorF(1, 0);
                }
                if (this.ConnectedBondCount == 1)
                {
                    BondData partner = GetConnectedBond(0); // 0 works since we have a terminal atom
                    AbstractAtomBaseData partnerAtomData = partner.GetPartner(this);
                    VectorF v = new VectorF(this.Position, partnerAtomData.Position);
                    if (v.Length == 0)
                    {
                        return new VectorF(1, 0);
                    }
                    // For a terminal atom the free direction points straight away from its only
                    // partner, which is the bond vector turned by 180 degrees.
                    return v.AngleVector(MathRoutines.Deg2Rad(180f));
                }
                // Collects (angle to the x axis, vector) pairs for partners at a distinct
                // position; partners sitting on this atom are skipped, so the list can be shorter
                // than ConnectedBondCount.
                ArrayList positions = new ArrayList();
                for (int i = 0; i < this.ConnectedBondCount; i++)
                {
                    BondData partner = GetConnectedBond(i);
                    AbstractAtomBaseData partnerAtomData = partner.GetPartner(this);
                    VectorF v = new VectorF(this.Position, partnerAtomData.Position);
                    if (v.Length != 0)
                    {
                        positions.Add(new bradeto.Lib.Classes.Collections.Pair(v.AngleToE0, v));
                    }
                }
                // Sorting by angle makes consecutive entries neighbours around the atom, so each
                // gap between bonds is the angle from one entry to the next.
                positions.Sort(new bradeto.Lib.Classes.Collections.PairFirstComparer());
                float max = 0;
                float angle = 0;
                for (int i = 0; i < positions.Count; i++)
                {
                    VectorF first = (VectorF)((bradeto.Lib.Classes.Collections.Pair)positions[i]).second;
                    // The modulo wraps the last entry onto the first, so the gap crossing angle
                    // zero is also considered; with three vectors, i = 2 pairs with entry 0.
                    VectorF second = (VectorF)((bradeto.Lib.Classes.Collections.Pair)positions[(i + 1) % positions.Count]).second;
                    float between = first.AngleTo(second);
                    if (between > max)
                    {
                        max = between;
                        angle = first.AngleToE0;
                    }
                }
                // The result bisects the widest gap: its start angle plus half its width. If every
                // partner was skipped, the loop never runs and angle 0 is used.
                float resAngle = angle + 0.5f * max;
                return VectorF.AngleVectorE0(resAngle);
            }
        }
        #endregion
        #region IsTerminal
        internal bool IsTerminal
        {
            get
            {
                // Zero or one bond counts as terminal; metal bonds are not counted.
                return this.ConnectedBondCount <= 1;
            }
        }
        #endregion
        #region ProvidesPositions
        internal override bool ProvidesPositions
        {
            get
            {
                return true;
            }
        }
        #endregion
        #region TopLeftPosition
        internal override PointF TopLeftPosition
        {
            get
            {
                // An atom is a point, so its bounding box collapses to the position in both
                // corners.
                return this.Position;
            }
        }
        #endregion
        #region BottomRightPosition
        internal override PointF BottomRightPosition
        {
            get
            {
                return this.Position;
            }
        }
        #endregion
        #region ObjectDataReferenceChanged
        internal override void ObjectDataReferenceChanged(object sender, ObjectDataReferenceChangedEventArgs e)
        {
            base.ObjectDataReferenceChanged(sender, e);
            // A replaced bond is removed and its new reference appended at the end of the list;
            // the method then returns, so the later checks are skipped for that event.
            if (e.OldReference is BondData)
            {
                BondData oldRef = (BondData)e.OldReference;
                BondData newRef = (BondData)e.NewReference;
                if (this.connectedBonds.Contains(oldRef))
                {
                    this.connectedBonds.Remove(oldRef);
                    this.connectedBonds.Add(newRef);
                    return;
                }
            }
            if (e.OldReference is MetalBondData)
            {
                MetalBondData oldRef = (MetalBondData)e.OldReference;
                MetalBondData newRef = (MetalBondData)e.NewReference;
                if (this.connectedMetalBonds.Contains(oldRef))
                {
                    this.connectedMetalBonds.Remove(oldRef);
                    this.connectedMetalBonds.Add(newRef);
                    return;
                }
            }
            // Assigning through the Fragment property also moves this atom from the old fragment's
            // atom list to the new one.
            if ((object)e.OldReference == (object)this.fragment)
            {
                FragmentData newRef = (FragmentData)e.NewReference;
                this.Fragment = newRef;
            }
        }
        #endregion
        #region ConnectedObjects
        internal override ICollection<AbstractObjectData> ConnectedObjects
        {
            get
            {
                // A new list is built on each read, so callers can change it without touching the
                // atom's own lists.
                List<AbstractObjectData> connected = new List<AbstractObjectData>();
                connected.AddRange(this.connectedBonds.ToArray());
                connected.AddRange(this.connectedMetalBonds.ToArray());
                if (this.fragment != null)
                {
                    connected.Add(this.fragment);
                }
                return connected;
            }
        }
        #endregion
        #region ContentEquals
        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;
            if (obj == null)
                return false;
            AbstractAtomBaseData test = (AbstractAtomBaseData)obj;
            // Positions are compared with the invariant culture's NumberDecimalDigits, which is 2,
            // passed as the precision argument of PointF.Equals.
            return Position.Equals((object)test.Position, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalDigits);
        }
        #endregion
        #endregion
        #endregion
    }

	/// <summary>
	/// declares a star atom
	/// </summary>
	[DefaultProperty("AtomType")]
	public class StarAtomData : AbstractAtomBaseData
	{
		#region construction
        /// <summary>
        /// creates an instance of an StarAtomData object
        /// </summary>
		public StarAtomData() : base()
		{
		}
		#endregion
        #region properties
        #region AtomType
        /// <summary>
        /// Returns StarAtom.
        /// </summary>
        public override AtomTypes AtomType
        {
            get
            {
                // Star atoms carry no data beyond the base, so Write, Read and ContentEquals only
                // defer to the base class.
                return AtomTypes.StarAtom;
            }
        }
        #endregion
        #endregion
        #region methods

        #region internal
        #region Write
        internal override void Write(ObjectDataWriter output)
        {
            base.Write(output);
        }
        #endregion
        #region Read
        internal override void Read(ObjectDataReader input)
        {
            base.Read(input);
        }
        #endregion
        #region ContentEquals
        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;
            return true;
        }
        #endregion
        #endregion
        #endregion
    }
}
