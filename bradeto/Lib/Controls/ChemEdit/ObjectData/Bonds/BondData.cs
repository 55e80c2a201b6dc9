/*
 * Holds a bond between two atom data objects, together with its type, topology, reacting-center
 * status and hot-spot flag. SetAtoms keeps the atoms' connected-bond lists in step with the bond's
 * two atom fields. Each property setter raises ObjectDataChanged, and SetAtoms raises it unless
 * told not to or nothing changed. Read restores the fields quietly and raises one change at the
 * end. Distance, containment, handle and angle queries are mostly derived from the line or
 * midpoint between the two atom positions, so they need both atoms set. Write and Read share one
 * field order that must stay aligned.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds
{
	/// <summary>
	/// Summary description for BondData.
	/// </summary>
	[
	DefaultProperty("BondType")
	]
	public class BondData : AbstractObjectData
	{
		#region Fields

		/// <summary>
		/// Set only through SetAtoms, so each atom's connected-bond list stays in step with these
		/// two fields. Either field may be null.
		/// </summary>
		private AbstractAtomBaseData firstAtom;
		private AbstractAtomBaseData secondAtom;
		private BondTypes bondType;
		private BondTopologies bondTopology;
		private ReactingCenterStati reactingCenterStatus;
		private bool isHotSpot;

		#endregion

		#region Constructor

		public BondData() : base()
		{
		}

		#endregion

		#region Overridden properties and methods

		/// <summary>
		/// Gets the main object type.
		/// </summary>
		public override MainObjectTypes MainObjectType
		{
			get { return MainObjectTypes.Bond; }
		}

		#endregion

		#region Public properties

		internal AbstractAtomBaseData FirstAtom
		{
			get { return this.firstAtom; }
		}

		internal AbstractAtomBaseData SecondAtom
		{
			get { return this.secondAtom; }
		}

		internal void SetAtoms(AbstractAtomBaseData firstAtom, AbstractAtomBaseData secondAtom)
		{
			this.SetAtoms(firstAtom, secondAtom, true);
		}

		/// <summary>
		/// Returns at once, with no event, when both atoms are unchanged. Otherwise it detaches
		/// this bond from the old atoms while the fields still point at them, then attaches it to
		/// the new ones. An atom present both before and after is removed and added again.
		/// </summary>
		internal void SetAtoms(AbstractAtomBaseData firstAtom, AbstractAtomBaseData secondAtom, bool fireObjectDataChangedEvent)
		{
			if ((firstAtom == this.firstAtom) && (secondAtom == this.secondAtom))
				return;

			if (this.FirstAtom != null)
				this.FirstAtom.RemoveConnectedBond(this);
			if (this.SecondAtom != null)
				this.SecondAtom.RemoveConnectedBond(this);

			this.firstAtom = firstAtom;
			this.secondAtom = secondAtom;

			if (this.FirstAtom != null)
				this.FirstAtom.AddConnectedBond(this);
			if (this.SecondAtom != null)
				this.SecondAtom.AddConnectedBond(this);

			// Each metal bond already attached to a new atom is recalculated after the connection
			// changes. The old atoms' metal bonds are not touched here.
			if (firstAtom != null)
			{
				for (int i=0; i<firstAtom.ConnectedMetalBondCount; i++)
				{
					firstAtom.GetConnectedMetalBond(i).Recalculate();
				}
			}
			if (secondAtom != null)
			{
				for (int i=0; i<secondAtom.ConnectedMetalBondCount; i++)
				{
					secondAtom.GetConnectedMetalBond(i).Recalculate();
				}
			}

			// Read passes false so that loading does not raise an event here; it raises its own
			// event once all fields are restored.
			if (fireObjectDataChangedEvent)
				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
		}

		/// <summary>
		/// Gets or sets the bond type.
		/// </summary>
		[
		Category     ("Bond"),
		DefaultValue (BondTypes.Single),
		Description  ("The bond type"),
		]
		public BondTypes BondType
		{
			get
			{
				return this.bondType;
			}
				
			set
			{
				// The event is raised even when the value is unchanged, and the other flag setters
				// below behave the same way.
				this.bondType = value;
				this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		/// <summary>
		/// Gets or sets the topology of the bond.
		/// </summary>
		[
		Category     ("Bond query features"),
		DefaultValue (BondTopologies.Either),
		Description  ("Bond topology"),
		]
		public BondTopologies BondTopology
		{
			get
			{
				return this.bondTopology;
			}
				
			set
			{
				this.bondTopology = value;
				this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		/// <summary>
		/// Gets or sets the reacting center status of the bond.
		/// </summary>
		[
		Category     ("Reacting center"),
		DefaultValue (ReactingCenterStati.Unmarked),
		Description  ("The reacting center status of the bond"),
		]
		public ReactingCenterStati ReactingCenterStatus
		{
			get
			{
				return this.reactingCenterStatus;
			}
				
			set
			{
				this.reactingCenterStatus = value;
				this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		/// <summary>
		/// Gets or sets the hot spot flag property of the bond.
		/// </summary>
		[
		Category        ("Hot-spot"),
		DefaultValue    (false),
		Description     ("Specifies if this bond is a hot-spot bond."),
		FilterCondition ("!NoHotspots"),
		ReadOnly        (true)
		]
		public bool IsHotSpot
		{
			get
			{
				return this.isHotSpot;
			}
				
			set
			{
				this.isHotSpot = value;
				this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		#endregion

		#region Internals

		/// <summary>
		/// This method will be called when an object, that is referenced
		/// by this object has been changed from oldReference to newReference.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Event data.</param>
		internal override void ObjectDataReferenceChanged(object sender, ObjectDataReferenceChangedEventArgs e)
		{
			// When a referenced atom is swapped, the matching end is rebound through SetAtoms so
			// the connected-bond lists follow. Each end that matches raises its own change event.
			base.ObjectDataReferenceChanged(sender, e);

			// Reconnect atom references
			if (this.FirstAtom == e.OldReference) 
				this.SetAtoms((AbstractAtomBaseData) e.NewReference, this.SecondAtom);
			if (this.SecondAtom == e.OldReference) 
				this.SetAtoms(this.FirstAtom, (AbstractAtomBaseData) e.NewReference);
		}

		internal override void Write(ObjectDataWriter output)
		{
			// The field order here must match Read exactly: the two atom references, then type,
			// topology and reacting-center status as ints, then the hot-spot flag.
			base.Write(output);

			output.WriteObject(this.FirstAtom);
			output.WriteObject(this.SecondAtom);
			output.WriteInt((int) this.BondType);
			output.WriteInt((int) this.BondTopology);
			output.WriteInt((int) this.ReactingCenterStatus);
			output.WriteBool(this.IsHotSpot);
		}

		internal override void Read(ObjectDataReader input)
		{
			base.Read(input);

			AbstractAtomBaseData firstAtom = (AbstractAtomBaseData)input.ReadObject();
			AbstractAtomBaseData secondAtom = (AbstractAtomBaseData)input.ReadObject();
			// The atoms are rebound without an event, and the remaining fields are assigned
			// directly rather than through the setters. As a result, only the single
			// OnObjectDataChanged call at the end fires.
			this.SetAtoms(firstAtom, secondAtom, false);
			this.bondType = (BondTypes) input.ReadInt();
			this.bondTopology = (BondTopologies) input.ReadInt();
			this.reactingCenterStatus = (ReactingCenterStati) input.ReadInt();
			this.isHotSpot = input.ReadBool();
			this.OnObjectDataChanged();		
		}

		/// <summary>
		/// This method is called directly after <CODE>ObjectData</CODE> cloning of bonds is done.
		/// It is called for the top object that has been cloned.
		/// </summary>
		/// <param name="OldObject">The <CODE>ObjectData</CODE> before cloning or <CODE>null</CODE>.
		/// This parameter is null when this method does not get called after cloning.</param>
		internal override void AfterClone(AbstractObjectData OldObject)
		{
			base.AfterClone (OldObject);
			// Forwards the clone fix-up to each end whose atom exists on both the clone and the
			// original, pairing first with first and second with second.
			if (OldObject != null && OldObject is BondData)
			{
				BondData oldObject = (BondData) OldObject;
				if (this.firstAtom != null && oldObject.FirstAtom != null)
				{
					this.firstAtom.AfterClone(oldObject.FirstAtom);
				}
				if (this.secondAtom != null && oldObject.SecondAtom != null)
				{
					this.secondAtom.AfterClone(oldObject.SecondAtom);
				}
			}
		}

		internal override float CenterDistance(PointF p)
		{
			// Returns the distance from p to the bond midpoint. For example, atoms at (0,0) and
			// (4,0) with p at (2,3) give midpoint (2,0) and distance 3.
			LineF Line = new LineF(FirstAtom.Position, SecondAtom.Position);
			PointF Center = Line.Center;

			return (p - Center).Length;
		}

		internal override bool IsContainedIn(Shapes.IEdgeShaped Shape)
		{
			// A bond counts as inside the shape when its midpoint is, even if the atoms themselves
			// lie outside.
			LineF Line = new LineF(FirstAtom.Position, SecondAtom.Position);
			
			return Shape.Contains(Line.Center);
		}

		internal override int HandleCount
		{
			get
			{
				return 1;
			}
		}
		
		/// <summary>
		/// The single handle sits at the bond midpoint, and index is not used. With one atom
		/// missing it falls back to the other atom's position; with both missing it throws.
		/// </summary>
		internal override PointF GetHandlePosition(int index)
		{
			if (this.FirstAtom == null && this.SecondAtom == null) throw new InvalidOperationException("Invalid bond without atoms detected");
			if (this.FirstAtom == null) return this.SecondAtom.Position;
			if (this.SecondAtom == null) return this.FirstAtom.Position;
			
			LineF Line = new LineF(FirstAtom.Position, SecondAtom.Position);
			return Line.Center;
		}
		
		internal override void SetHandlePosition(int index, PointF p)
		{
			// Moves both atoms by the offset from the current midpoint to p, which translates the
			// bond without changing its length or direction. For example, moving from midpoint
			// (2,0) to p (5,1) shifts each atom by (3,1).
			VectorF Delta = p - GetHandlePosition(0);
			this.FirstAtom.Position += Delta;
			this.SecondAtom.Position += Delta;
		}

		/// <summary>
		/// Gets the LineF that describes the geometry of this bond.
		/// </summary>
		internal LineF BondLine
		{
			// Built fresh from the current atom positions on each access, so it reflects any atom
			// moves.
			get {return new LineF(this.FirstAtom.Position, this.SecondAtom.Position);}
		}

		/// <summary>
		/// Gets partner atom, that is connected over this Bond, of <paramref name="atom"/>.
		/// </summary>
		/// <param name="atom">Atom for which to retrieve the partner.</param>
		/// <returns></returns>
		internal AbstractAtomBaseData GetPartner(AbstractAtomBaseData atom)
		{
			// Returns null when the given atom is on neither end.
			if (atom == this.FirstAtom) return this.SecondAtom;
			else if (atom == this.SecondAtom) return this.FirstAtom;
			else return null;
		}

		internal override ICollection<AbstractObjectData> ConnectedObjects
		{
			get
			{
				// Only non-null atoms are listed, so a bond with one atom yields one entry.
				List<AbstractObjectData> list = new List<AbstractObjectData>();
				if (this.firstAtom != null)  list.Add((AbstractObjectData)this.firstAtom);
				if (this.secondAtom != null) list.Add((AbstractObjectData)this.secondAtom);
				return list;
			}
		}

		internal override ICollection<AbstractObjectData> DependsOn
		{
			get
			{
				// Both atom slots are returned as they stand, including a null one.
				AbstractObjectData[] dependedObjects =
					new AbstractObjectData[]{this.FirstAtom, this.SecondAtom};
				return dependedObjects;
			}
		}

		[Browsable(false)]
		internal FragmentData Fragment
		{
			get
			{
				// Throws unless both atoms exist, both belong to a fragment, and that fragment is
				// the same one.
				if (FirstAtom==null || SecondAtom==null)
					throw new InvalidOperationException(
						"Bond is not connected to two atoms");

				if (FirstAtom.Fragment==null || SecondAtom.Fragment==null)
					throw new InvalidOperationException(
						"At least one atom does not belong to a fragment");

				FragmentData result = FirstAtom.Fragment;
				if (result != SecondAtom.Fragment)
					throw new InvalidOperationException(
						"Bond belongs to two different fragments");

				return result;
			}
		}

		internal int BondCount
		{
			get
			{
				// Maps the bond type to a multiplicity. Query types such as SingleOrDouble,
				// Aromatic and Any count as 1, the double variants as 2, and any unlisted value
				// falls back to 1.
				switch (BondType)
				{
					case (BondTypes.Single)            :
					case (BondTypes.SingleOrDouble)    :
					case (BondTypes.Aromatic)          :
					case (BondTypes.SingleOrAromatic)  :
					case (BondTypes.Any)               : return 1;
					case (BondTypes.Double)            :
					case (BondTypes.DoubleEither)      :
					case (BondTypes.DoublePureUnknown) : return 2;
					case (BondTypes.Triple)            : return 3;
					case (BondTypes.Quadruple)         : return 4;
					default	: return 1;
				}
			}
		}

		internal Sides TemplatePlaceSide
		{
			get 
			{
				// GetAdjacentBondsTo yields two neighbouring bonds at each atom. Angles toward
				// them are summed into a left and a right total, with 2π minus the angle used
				// where the measure runs the other way round.
				BondData Dummy; BondData First; BondData Second; BondData Third;
				this.FirstAtom.GetAdjacentBondsTo(this, out Dummy, out First);
				this.SecondAtom.GetAdjacentBondsTo(this, out Second, out Third);

				float LeftAngle=0, RightAngle=0;
				if (Dummy != null) 
				{
					LeftAngle  += (float) ((2*System.Math.PI) - this.GetBondAngle(this, First));
					RightAngle += (float) (this.GetBondAngle(this, Dummy));
				}
				if (Second != null) 
				{
					LeftAngle  += this.GetBondAngle(this, Second);
					RightAngle += (float) ((2*System.Math.PI) - this.GetBondAngle(this, Third));
				}

				// Ties choose Left. This includes a bond with no neighbours at either atom, where
				// both totals stay 0.
				if (LeftAngle >= RightAngle)
					return Sides.Left;
				return Sides.Right;
			}
		}

		/// <summary>
		/// Needs the two bonds to share an atom. Each of the four branches starts both rays at that
		/// shared atom and points them along their bonds, so the result is the angle between the
		/// bonds measured at the common atom.
		/// </summary>
		internal float GetBondAngle(BondData Bond1, BondData Bond2)
		{
			RayF RayFromBond1 = null;
			RayF RayFromBond2 = null;

			if (Bond1.FirstAtom == Bond2.FirstAtom)
			{
				RayFromBond1 = new RayF(Bond1.BondLine.P1, Bond1.BondLine.P2);
				RayFromBond2 = new RayF(Bond2.BondLine.P1, Bond2.BondLine.P2);
			} 
			else if (Bond1.FirstAtom == Bond2.SecondAtom)
			{
				RayFromBond1 = new RayF(Bond1.BondLine.P1, Bond1.BondLine.P2);
				RayFromBond2 = new RayF(Bond2.BondLine.P2, Bond2.BondLine.P1);
			} 
			else if (Bond1.SecondAtom == Bond2.FirstAtom)
			{
				RayFromBond1 = new RayF(Bond1.BondLine.P2, Bond1.BondLine.P1);
				RayFromBond2 = new RayF(Bond2.BondLine.P1, Bond2.BondLine.P2);
			} 
			else if (Bond1.SecondAtom == Bond2.SecondAtom)
			{
				RayFromBond1 = new RayF(Bond1.BondLine.P2, Bond1.BondLine.P1);
				RayFromBond2 = new RayF(Bond2.BondLine.P2, Bond2.BondLine.P1);
			}

			return RayFromBond1.Direction.AngleTo(RayFromBond2.Direction);
		}

		/// <summary>
		/// Bonds report level 1 to ObjectDataDependencyLevelComparer, which sorts by this value in
		/// ascending order.
		/// </summary>
		internal override int DependencyLevel { get {return 1;} }

		internal override bool ContentEquals(AbstractObjectData obj)
		{
			if (!base.ContentEquals(obj))
				return false;
			
			BondData otherBondData = (BondData) obj;

			// Only topology, type and reacting-center status are compared here; the hot-spot flag
			// and the atom references play no part.
			if (( ! this.BondTopology.Equals(otherBondData.BondTopology) ) ||
					( ! this.BondType.Equals(otherBondData.BondType) ) ||
					( ! this.ReactingCenterStatus.Equals(otherBondData.ReactingCenterStatus) ) )
				return false;

			return true;
		}

		internal override bool CanBeRotated { get {return false;} }

		internal enum Sides { Left, Right }

		#endregion
	}
}
