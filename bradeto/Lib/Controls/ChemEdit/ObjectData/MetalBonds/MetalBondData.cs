/*
 * Holds a metal bond: a link atom plus a set of contained atoms, kept in the order of the bonds
 * joining them and flagged as a ring when every atom has two neighbours in the set. Atoms enter
 * through ToggleContainedAtom one at a time, through SetContainedAtoms as a whole list, or through
 * Recalculate. All three go through BuildAtomList, which picks a chain end with GetCurveStartAtom
 * and walks the bond graph depth-first with CollectMetalBondAtoms. Sets that do not form one
 * connected piece are rejected. The link atom and each contained atom carry a back-reference to
 * this bond, added and removed through AddConnectedMetalBond and RemoveConnectedMetalBond as the
 * references change.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using System.ComponentModel;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds
{
	internal class MetalBondData : AbstractObjectData
	{
        #region Data elements

        /// <summary>
        /// Registered with this bond through the LinkAtom setter. LinkAtomValid requires it to lie
        /// in a different fragment from the contained atoms.
        /// </summary>
        private AbstractAtomBaseData _LinkAtom = null;
        /// <summary>
        /// Kept in the order produced by BuildAtomList. Each atom is registered with this bond
        /// while it is in the list.
        /// </summary>
        private List<AbstractAtomBaseData> _AtomList = new List<AbstractAtomBaseData>();
        private bool _IsRingBond = false;
        /// <summary>
        /// True only after BuildAtomList succeeded with a non-empty result, and reset to false at
        /// the start of every call to it.
        /// </summary>
        private bool _AtomListValid = false;
        /// <summary>
        /// Set from outside through ArrowMidPoint. It is the object's only handle position and the
        /// only point used in hit tests against a shape.
        /// </summary>
        private PointF _ArrowMidPoint;

        /// <summary>
        /// Copy of the last non-empty selection made by ToggleContainedAtom, taken before
        /// BuildAtomList can discard it. Recalculate falls back to it when AtomList is empty.
        /// </summary>
        private List<AbstractAtomBaseData> _TempAtomList = new List<AbstractAtomBaseData>();
        // for storing atom list before element click (undo at first link element)

        #endregion // Data elements

        #region Construction / Destruction

        public MetalBondData()
            : base()
        {
        }

        #endregion // Construction / Destruction

        #region Methods

        // Clear link atom, atomlist
        internal void Clear()
        {
            // Unregisters this bond from the link atom and every contained atom before dropping
            // them. RemoveAtomConnections walks the current fields, so after the reset it would
            // find nothing.
            RemoveAtomConnections();
            _LinkAtom = null;
            _AtomList.Clear();
        }

        /// <summary>
        /// Adds the atom if absent or removes it if present, keeping its registration in step, then
        /// reorders the whole list. Removing the last atom calls Clear, which also drops the link
        /// atom, and returns without OnObjectDataChanged. If the remaining atoms are not one
        /// connected piece, AtomList becomes empty while _TempAtomList keeps the selection.
        /// </summary>
        internal void ToggleContainedAtom(AbstractAtomBaseData ToggleElement)
        {
            if (ToggleElement == null)
            {
                throw new ArgumentNullException("ToggleElement may not be null");
            }
            if (_AtomList.Contains(ToggleElement))
            {
                ToggleElement.RemoveConnectedMetalBond(this);
                _AtomList.Remove(ToggleElement);
            }
            else
            {
                _AtomList.Add(ToggleElement);
                ToggleElement.AddConnectedMetalBond(this);
            }
            if (_AtomList.Count == 0)
            {
                Clear();
                return;                
            }
            // Start with list of atoms selected so far
            _TempAtomList.Clear();
            _TempAtomList.AddRange(_AtomList);
            // Example: toggling C onto A and B, where the bonds run A-B-C, yields A, B, C.
            // Toggling an atom with no bond path to A and B makes the counts differ, so the list
            // becomes empty.
            ICollection<AbstractAtomBaseData> atoms = BuildAtomList(_AtomList);
            if (atoms == null)
            {
                _AtomList = new List<AbstractAtomBaseData>();
            }
            else if (atoms.Count == 0)
            {
                _AtomList = new List<AbstractAtomBaseData>();
            }
            else
            {
                _AtomList = new List<AbstractAtomBaseData>(atoms);
            }
            CheckRingBond();
            OnObjectDataChanged();
        }

        /// <summary>
        /// Returns the source atoms in depth-first visit order. It returns null when the source is
        /// null or empty, or when the walk misses a source atom, as with separate pieces or
        /// duplicates. The walk starts at a chain end if GetCurveStartAtom finds one, else at the
        /// first enumerated atom. Sets _AtomListValid as a side effect.
        /// </summary>
        private ICollection<AbstractAtomBaseData> BuildAtomList(ICollection<AbstractAtomBaseData> SourceList)
        {
            _AtomListValid = false;
            if (SourceList == null || SourceList.Count == 0)
            {
                return null;
            }
            // For a chain A-B-C only A and C have exactly one neighbour in the set, so the first
            // of them in source order is the start. In a six-ring no atom qualifies.
            AbstractAtomBaseData CurveStart = GetCurveStartAtom(SourceList);
            if (CurveStart == null)
            {
                IEnumerator<AbstractAtomBaseData> enumerator = SourceList.GetEnumerator();
                if (enumerator == null)
                {
                    return null;
                }
                enumerator.MoveNext();
                CurveStart = enumerator.Current;
            }
            if (CurveStart == null)
            {
                return null;
            }
            ICollection<AbstractAtomBaseData> TargetList = CollectMetalBondAtoms(CurveStart, SourceList);
            if (TargetList == null)
            {
                return null;
            }
            // The walk adds each reached source atom once, so a shorter result means a source atom
            // was unreachable or listed twice.
            if (TargetList.Count != SourceList.Count)
            {
                return null;
            }
            _AtomListValid = (TargetList.Count > 0);
            return TargetList;
        }

        /// <summary>
        /// The set counts as a ring only when every contained atom has at least two bonds to other
        /// contained atoms. A six-ring passes, a chain fails at its ends, and an empty list is
        /// never a ring. The loop stops at the first atom that fails.
        /// </summary>
        private void CheckRingBond()
        {
            this._IsRingBond = (_AtomList != null && _AtomList.Count > 0);
            if (!_IsRingBond)
            {
                return;
            }
            foreach (AbstractAtomBaseData atom in _AtomList)
            {
                int InnerBondCount = 0;
                for (int i = 0; i < atom.ConnectedBondCount; i++)
                {
                    BondData bond = atom.GetConnectedBond(i);
                    AbstractAtomBaseData attachedAtom = null;
                    if (bond.FirstAtom == atom)
                    {
                        attachedAtom = bond.SecondAtom;
                    }
                    else if (bond.SecondAtom == atom)
                    {
                        attachedAtom = bond.FirstAtom;
                    }
                    else
                    {
                        // A bond listed on an atom must have that atom at one of its ends;
                        // anything else is treated as corrupt data.
                        throw new InvalidOperationException("Invalid bond detected");
                    }
                    if (_AtomList.Contains(attachedAtom))
                    {
                        InnerBondCount++;
                    }
                }
                if (InnerBondCount < 2)
                {
                    this._IsRingBond = false;
                    break;
                }
            }
        }

        private ICollection<AbstractAtomBaseData> CollectMetalBondAtoms(AbstractAtomBaseData StartAtom, ICollection<AbstractAtomBaseData> SourceList)
        {
            List<AbstractAtomBaseData> TargetList = new List<AbstractAtomBaseData>();
            if (CollectMetalBondAtoms(StartAtom, SourceList, TargetList, new List<AbstractAtomBaseData>()) == true)
            {
                return TargetList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Walks the whole connected piece around StartAtom. Atoms outside SourceList are passed
        /// through but not added to TargetList. It returns false on reaching a null atom, such as a
        /// bond with no end atom, and that false ends every level above it. Recursion depth grows
        /// with the size of the piece.
        /// </summary>
        private bool CollectMetalBondAtoms(AbstractAtomBaseData StartAtom, ICollection<AbstractAtomBaseData> SourceList, ICollection<AbstractAtomBaseData> TargetList, ICollection<AbstractAtomBaseData> VisitedList)
        {
            if (StartAtom == null || SourceList == null || TargetList == null)
            {
                return false;
            }
            if (SourceList.Contains(StartAtom))
            {
                TargetList.Add(StartAtom);
            }
            VisitedList.Add(StartAtom);
            // Build sorted bond list: First bonds which are conected
            // with atoms contained in the source list, next all others
            List<BondData> BondList = new List<BondData>();
            for (int i = 0; i < StartAtom.ConnectedBondCount; i++)
            {
                BondData bond = StartAtom.GetConnectedBond(i);
                if (bond == null)
                {
                    throw new InvalidOperationException("Null bond encountered");
                }
                // Bonds with both ends in the source go first, so the walk follows the selected
                // chain or ring before leaving it. Insert(0) reverses their relative order.
                if (SourceList.Contains(bond.FirstAtom) && SourceList.Contains(bond.SecondAtom))
                {
                    BondList.Insert(0, bond);
                }
                else
                {
                    BondList.Add(bond);
                }
            }
            foreach (BondData bond in BondList)
            {
                AbstractAtomBaseData attachedAtom = null;
                if (bond.FirstAtom == StartAtom)
                {
                    attachedAtom = bond.SecondAtom;
                }
                else if (bond.SecondAtom == StartAtom)
                {
                    attachedAtom = bond.FirstAtom;
                }
                else
                {
                    throw new InvalidOperationException("Invalid bond detected");
                }
                // VisitedList stops the walk from circling a ring forever.
                if (!VisitedList.Contains(attachedAtom) &&
                    !CollectMetalBondAtoms(attachedAtom, SourceList, TargetList, VisitedList))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first source atom in enumeration order with exactly one bond to another
        /// source atom, which is a chain end. It returns null for a ring, for a single atom, or for
        /// atoms with no bonds between them. Bonds are taken from ConnectedObjects, filtered to
        /// BondData.
        /// </summary>
        private AbstractAtomBaseData GetCurveStartAtom(ICollection<AbstractAtomBaseData> SourceList)
        {
            if (SourceList == null)
            {
                return null;
            }
            foreach (AbstractAtomBaseData atom in SourceList)
            {
                if (atom.ConnectedBondCount > 0)
                {
                    int InnerBondCount = 0;
                    foreach (AbstractObjectData o in atom.ConnectedObjects)
                    {
                        if (o is BondData)
                        {
                            BondData bond = (BondData)o;
                            AbstractAtomBaseData attachedAtom = null;
                            if (bond.FirstAtom == atom)
                            {
                                attachedAtom = bond.SecondAtom;
                            }
                            else if (bond.SecondAtom == atom)
                            {
                                attachedAtom = bond.FirstAtom;
                            }
                            else
                            {
                                throw new InvalidOperationException("Invalid bond detected");
                            }
                            if (SourceList.Contains(attachedAtom))
                            {
                                InnerBondCount++;
                            }
                        }
                    }
                    if (InnerBondCount == 1)
                    {
                        return atom;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the contained atoms with AtomList in bonding order. Throws on null. When the
        /// set is rejected it returns false and leaves the list and registrations untouched. It
        /// does not raise OnObjectDataChanged or update _TempAtomList.
        /// </summary>
        internal bool SetContainedAtoms(ICollection<AbstractAtomBaseData> AtomList)
        {
            if (AtomList == null)
            {
                throw new ArgumentNullException("AtomList may not be null");
            }
            ICollection<AbstractAtomBaseData> TargetList = BuildAtomList(AtomList); // AtomList, can be in any order
            if (TargetList == null)
            {
                return false;
            }
            // Unregistering must come before clearing, since RemoveAtomConnections iterates the
            // current list. Afterwards RegisterAtomConnections registers the link atom and all new
            // atoms.
            RemoveAtomConnections();
            _AtomList.Clear();
            _AtomList.AddRange(TargetList);
            CheckRingBond();
            RegisterAtomConnections();
            return true;
        }        

        // Recalculates the atom list and returns true if ok

        public bool Recalculate()
        {
            // An empty list is refilled from the selection saved by ToggleContainedAtom. If that
            // is empty too, SetContainedAtoms gets an empty list and the result is false.
            if (_AtomList == null || _AtomList.Count == 0)
            {
                this._AtomList = new List<AbstractAtomBaseData>(this._TempAtomList);
            }
            return this.SetContainedAtoms(new List<AbstractAtomBaseData>(_AtomList));
        }

        #endregion // Methods

        #region Properties

        internal PointF ArrowMidPoint
        {
            set { _ArrowMidPoint = value; }
        }

        [Browsable(false)]
        public AbstractAtomBaseData LinkAtom
        {
            get { return _LinkAtom; }
            // Moves this bond's registration from the previous link atom to the new one; assigning
            // null only unregisters.
            set
            {
                if (_LinkAtom != null)
                {
                    _LinkAtom.RemoveConnectedMetalBond(this);
                }
                _LinkAtom = value;
                if (_LinkAtom != null)
                {
                    _LinkAtom.AddConnectedMetalBond(this);
                }
            }
        }
        internal bool LinkAtomValid
        {
            // Only AtomList[0] is compared with the link atom's fragment; the fragments of the
            // other atoms are not checked.
            get
            {
                if (_LinkAtom == null)
                {
                    return false;
                }
                if (_AtomList.Count == 0)
                {
                    return false;
                }
                if (_LinkAtom.Fragment == _AtomList[0].Fragment)
                {
                    return false;
                }
                return true;
            }
        }

        [Browsable(false)]
        public List<AbstractAtomBaseData> AtomList
        {
            // Returns the live list, not a copy. Changes made through it skip the registration and
            // reordering done by ToggleContainedAtom and SetContainedAtoms.
            get { return _AtomList; }
        }

        internal bool AtomListValid
        {
            get { return _AtomListValid; }
        }

        [Browsable(false)]
        public bool IsRingBond
        {
            get { return _IsRingBond; }
        }

        #endregion // Properties

        #region AbstractObjectData implementations

        internal override ICollection<AbstractObjectData> ConnectedObjects
		{
			// The link atom comes first and is added even when null, followed by the contained
			// atoms in list order.
			get
			{
                List<AbstractObjectData> result = new List<AbstractObjectData>();
                result.Add(_LinkAtom);
                result.AddRange(_AtomList.ToArray());
				return result;
			}
		}

		internal override int DependencyLevel
		{
			get
			{
				return 2;
			}
		}

		internal override ICollection<AbstractObjectData> DependsOn
		{
			get
			{
                List<AbstractObjectData> result = new List<AbstractObjectData>();
                result.Add(_LinkAtom);
                if (_AtomList != null)
                {
                    result.AddRange(_AtomList.ToArray());
                }
				return result;				
			}
		}

		/// <summary>
		/// Replaces the old atom wherever it is referenced, as link atom or in the list. All
		/// registrations are removed first and restored afterwards, so the old atom drops this bond
		/// and the new one gains it. The new atom is appended at the end rather than put in the old
		/// position, and the list is not reordered here.
		/// </summary>
		internal override void ObjectDataReferenceChanged(object sender, ObjectDataReferenceChangedEventArgs e)
		{
			base.ObjectDataReferenceChanged (sender, e);
			RemoveAtomConnections();
			if (e.OldReference is AbstractAtomBaseData)
			{
				AbstractAtomBaseData OldAtom = (AbstractAtomBaseData)e.OldReference;
				AbstractAtomBaseData NewAtom = (AbstractAtomBaseData)e.NewReference;
				if (e.OldReference == _LinkAtom)
				{
					_LinkAtom = NewAtom;
				}
				if (_AtomList.Contains(OldAtom))
				{
					_AtomList.Remove(OldAtom);
					_AtomList.Add(NewAtom);
				}
			}
			RegisterAtomConnections();
		}

        private void RegisterAtomConnections()
        {
            if (_LinkAtom != null)
            {
                _LinkAtom.AddConnectedMetalBond(this);
            }
            foreach (AbstractAtomBaseData atom in _AtomList)
            {
                atom.AddConnectedMetalBond(this);
            }
        }

        private void RemoveAtomConnections()
        {
            if (_LinkAtom != null)
            {
                _LinkAtom.RemoveConnectedMetalBond(this);
            }
            foreach (AbstractAtomBaseData atom in _AtomList)
            {
                atom.RemoveConnectedMetalBond(this);
            }
        }

        public override MainObjectTypes MainObjectType
		{
			get {return MainObjectTypes.MetalBond;}
		}

		internal override int HandleCount
		{
			get
			{
				return  1;
			}
		}

        /// <summary>
        /// Ignores index; with HandleCount 1 the only handle sits at the arrow midpoint.
        /// </summary>
        internal override PointF GetHandlePosition(int index)
        {
            return _ArrowMidPoint;
        }

        /// <summary>
        /// Empty, so dragging the handle leaves this object unchanged.
        /// </summary>
        internal override void SetHandlePosition(int index, PointF p)
        {
        }

        internal override float CenterDistance(PointF p)
        {
            return 10000.0f;
        }

        internal override bool IsContainedIn(IEdgeShaped shape)
        {
            return shape.Contains(_ArrowMidPoint);
        }
		
		/// <summary>
		/// Compares the base data, the link atom with ==, and the contained atoms as a set. The
		/// counts must match and every atom of obj must be found here, so order does not matter.
		/// </summary>
		internal override bool ContentEquals(AbstractObjectData obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (!(obj is MetalBondData))
			{
				return false;
			}
			if (!base.ContentEquals (obj))
			{
				return false;
			}
			MetalBondData d = (MetalBondData)obj;
			if (d._AtomList.Count != _AtomList.Count)
			{
				return false;
			}
			foreach (AbstractAtomBaseData a in d._AtomList)
			{
				if (!_AtomList.Contains(a))
				{
					return false;
				}
			}
			if (!(d.LinkAtom == _LinkAtom))
			{
				return false;
			}
			return true;
		}

		internal override bool CanBeRotated
		{
			get {return false;}
		}


		internal override bool CanBeScaled
		{
			get {return false;}
		}

		#region Serialization

		/// <summary>
		/// The order is base data, link atom, atom count, each atom, then the valid flag and the
		/// ring flag; Read consumes them in the same order.
		/// </summary>
		internal override void Write(ObjectDataWriter output)
		{
			base.Write (output);
			if (output == null)
			{
				return;
			}
			output.WriteObject(_LinkAtom);
            output.WriteInt(_AtomList.Count);
            foreach (AbstractAtomBaseData atom in _AtomList)
            {
                output.WriteObject(atom);
            }
			output.WriteBool(_AtomListValid);
			output.WriteBool(_IsRingBond);
		}

		internal override void Read(ObjectDataReader input)
		{
			base.Read (input);
			if (input == null)
			{
				return;
			}
			// Assigned straight to the field, so nothing is registered here. SetContainedAtoms
			// registers it along with the atoms when that call succeeds.
			_LinkAtom = (AbstractAtomBaseData)input.ReadObject();
            List<AbstractAtomBaseData> list = new List<AbstractAtomBaseData>();
            int AtomCount = input.ReadInt();
            for (int i = 0; i < AtomCount; i++)
            {
                list.Add((AbstractAtomBaseData)input.ReadObject());
            }
            // The stored atoms are ordered and checked again and the return value is ignored. The
            // flags read next overwrite the ones this call computed.
            SetContainedAtoms(list);
			_AtomListValid = input.ReadBool();
			_IsRingBond = input.ReadBool();
			OnObjectDataChanged();
		}

		#endregion		// Serialization

		#region Clone

		/// <summary>
		/// Rebuilds the copy's ordered atom list and, when that succeeds, registers the copy with
		/// its link atom and atoms.
		/// </summary>
		internal override void AfterClone(AbstractObjectData OldObject)
		{
			base.AfterClone(OldObject);
			Recalculate();
		}

		#endregion		// Clone

		#endregion AbstractObjectData implementations
	}
}
