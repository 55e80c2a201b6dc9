/*
 * Holds a molecular fragment: a list of atoms plus a chiral and a geometric classification.
 * Setting either classification, adding or removing an atom, and reading from a stream raise the
 * object-changed notification; RemoveInvalidAtoms, RemoveAllContainedAtoms and Assign change state
 * without it. Bonds are never stored. FragmentAtomsAndBonds and FragmentBonds derive them on each
 * call from the atoms' ConnectedObjects, and when no bond is found FragmentAtomsAndBonds asks
 * GetFragmentAtomsAndBonds handlers for a list. Write and Read persist the classifications, then
 * the atom count and the atoms, in the same order, and Read links each atom's Fragment back to
 * this instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;
using bradeto.Lib.Classes.Math;

using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
	[Serializable()]
	internal class FragmentData : AbstractObjectData
	{
		#region Fragment Properties

		/// <summary>The fragment's contained atoms.</summary>
		List<AbstractAtomBaseData> _Atoms = new List<AbstractAtomBaseData>();


		/// <summary>The chiral classification for the fragment.</summary>
		ChiralClassifications chiralClassification = ChiralClassifications.Unspecified;

		/// <summary>The chiral classification for the fragment.</summary>
		[DefaultValue(ChiralClassifications.Unspecified)]
		[Category("Fragment properties")]
		[Description("The chiral classification for the fragment.")]
		public ChiralClassifications ChiralClassification
		{
			get
			{
				return chiralClassification;
			}
			set
			{
				// The notification is raised even when the new value equals the old one.
				chiralClassification = value;

				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}


		/// <summary>The geometric classification for the fragment.</summary>
		GeometricClassifications geometricClassification = GeometricClassifications.Unspecified;

		/// <summary>The geometric classification for the fragment.</summary>
		[Category("Fragment properties")]
		[Description("The geometric classification for the fragment.")]
		[DefaultValue(GeometricClassifications.Unspecified)]
		public GeometricClassifications GeometricClassification
		{
			get { return geometricClassification; }
			set
			{
				geometricClassification = value;

				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		#endregion

		#region AbstractObjectData Properties

		/// <summary>Fragments have no color of their own; always an empty color.</summary>
		[Browsable(false)]
		public ColorData DataColor
		{
			// A new ColorData is built on every read.
			get { return new ColorData(Color.Empty); }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// All AbstractObjectData for painting and transformation.
		/// Contains contained atoms and all bonds connected to atoms contained in this fragment.
		/// If there are no bonds, the list provided by the GetFragmentAtomsAndBonds event, if any,
		/// is returned instead (e.g. for fragments that don't really contain any atoms).
		/// </summary>
		[Browsable(false)]
		public List<AbstractObjectData> FragmentAtomsAndBonds
		{
			get
			{
				// Counts the distinct bonds found, and decides whether to fall back to the event.
				int declaredBondsCount = 0;

				List<AbstractObjectData> result = new List<AbstractObjectData>();

				BondData bond;

				foreach (AbstractAtomBaseData atom in _Atoms)
				{
					result.Add(atom);

					// Bonds to atoms outside the fragment are included too, unlike FragmentBonds,
					// which requires both ends to be inside.
					foreach (AbstractObjectData connectedObject in atom.ConnectedObjects)
					{
						if (connectedObject is BondData)
						{
							bond = (BondData)connectedObject;

							// A bond between two contained atoms is seen from both ends, so this
							// check adds it only once; Contains scans the whole result list each
							// time.
							if (!result.Contains(bond))
							{
								result.Add(bond);
								declaredBondsCount++;
							}
						}
					}
				}

				// Example: two unbonded atoms give a count of 0, so a handler's non-empty list, if
				// any, replaces the two-atom result entirely; otherwise the atoms alone are
				// returned.
				if (declaredBondsCount == 0)
				{
					List<AbstractObjectData> provided = OnGetFragmentAtomsAndBonds();
					if (provided != null)
						result = provided;
				}

				return result;
			}
		}

		/// <summary>
		/// Only the contained atoms.
		/// </summary>
		[Browsable(false)]
		public List<AbstractAtomBaseData> FragmentAtoms
		{
			get
			{
				// Returns a copy, so callers can change the list without touching _Atoms.
				List<AbstractAtomBaseData> result = new List<AbstractAtomBaseData>();

				foreach (AbstractAtomBaseData atom in _Atoms)
					result.Add(atom);

				return result;
			}
		}

		/// <summary>
		/// All BondData objects that connect only atoms that are contained by this fragment.
		/// </summary>
		[Browsable(false)]
		public List<BondData> FragmentBonds
		{
			get
			{
				List<BondData> result = new List<BondData>();

				BondData bond;

				foreach (AbstractAtomBaseData atom in _Atoms)
				{
					foreach (AbstractObjectData connectedObject in atom.ConnectedObjects)
					{
						if (connectedObject is BondData)
						{
							bond = (BondData)connectedObject;

							// GetPartner gives the bond's other end as seen from atom; the bond
							// counts only when that partner is also in _Atoms.
							if (_Atoms.Contains(bond.GetPartner(atom)))
								if (!result.Contains(bond))
									result.Add(bond);
						}
					}
				}
				return result;
			}
		}

		#endregion Public Properties

		/// <summary>
		/// In case our fragment does not contain any bonds, this event is raised so that a handler
		/// has the chance to provide a list of bonds/atoms that belong to our fragment.
		/// </summary>
		public event GetFragmentAtomsAndBondsEventHandler GetFragmentAtomsAndBonds;
		/// <summary>
		/// Returns null when there is no handler, when no handler set Handled, when the list is
		/// empty, or when a handler threw, because any exception is swallowed here; only a
		/// non-empty handled list is returned.
		/// </summary>
		private List<AbstractObjectData> OnGetFragmentAtomsAndBonds()
		{
			try
			{
				if (GetFragmentAtomsAndBonds == null)
					return null;

				GetFragmentAtomsAndBondsEventArgs EventArgs =
					new GetFragmentAtomsAndBondsEventArgs();

				// Every subscribed handler runs with the same args object, so a later handler
				// sees, and may change, what an earlier one set.
				GetFragmentAtomsAndBonds(this, EventArgs);

				if (!EventArgs.Handled)
					return null;

				if (EventArgs.AtomsAndBonds == null)
					return null;

				if (EventArgs.AtomsAndBonds.Count == 0)
					return null;

				return EventArgs.AtomsAndBonds;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Copies only the two classifications; the atoms are left as they are and no change
		/// notification is raised.
		/// </summary>
		internal void Assign(FragmentData Fragment)
		{
			if (Fragment == null)
				return;

			this.chiralClassification = Fragment.chiralClassification;
			this.geometricClassification = Fragment.geometricClassification;
		}

		internal override void Write(ObjectDataWriter output)
		{
			if (output == null)
				return;

			// Read must consume the stream in exactly this order: base data, chiral, geometric,
			// atom count, atoms.
			base.Write(output);

			output.WriteInt((Int32)chiralClassification);
			output.WriteInt((Int32)geometricClassification);

			output.WriteInt(_Atoms.Count);
			foreach (AbstractAtomBaseData atom in _Atoms)
				output.WriteObject(atom);
		}

		internal override void Read(ObjectDataReader input)
		{
			if (input == null)
				return;

			base.Read(input);

			chiralClassification = (ChiralClassifications)input.ReadInt();
			geometricClassification = (GeometricClassifications)input.ReadInt();

			// Clearing first means the stream fully replaces any atoms already held.
			_Atoms.Clear();
			int count;
			count = input.ReadInt();
			for (int i = 0; i < count; i++)
			{
				AbstractAtomBaseData atom = (AbstractAtomBaseData)input.ReadObject();
				_Atoms.Add(atom);
				// Each atom read is linked back to this fragment through its Fragment property.
				atom.Fragment = this;
			}

			OnObjectDataChanged();
		}

		internal override int DependencyLevel
		{
			get { return base.DependencyLevel + 10; }
		}

		internal override ICollection<AbstractObjectData> DependsOn
		{
			get
			{
				// Depends on every contained atom; ConvertAll with the identity converter only
				// widens the element type to AbstractObjectData.
				List<AbstractObjectData> result = new List<AbstractObjectData>(_Atoms.ConvertAll<AbstractObjectData>(this.ConvertDependentObject));
				return result;
			}
		}

		private AbstractObjectData ConvertDependentObject(AbstractAtomBaseData Source)
		{
			return Source;
		}

		internal override bool ProvidesPositions
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Location of topleft corner, used for bounding Box.
		/// </summary>
		internal override PointF TopLeftPosition
		{
			get
			{
				// Starts at float.MaxValue so any atom lowers it; with no atoms the result stays
				// (MaxValue, MaxValue). Example: atom top-left corners (2,5) and (4,1) give (2,1).
				PointF Position = new PointF(float.MaxValue, float.MaxValue);
				List<AbstractAtomBaseData> Atoms = this.FragmentAtoms;

				foreach (AbstractAtomBaseData Atom in Atoms)
				{

					if (Atom.TopLeftPosition.Y < Position.Y)
						Position.Y = Atom.TopLeftPosition.Y;

					if (Atom.TopLeftPosition.X < Position.X)
						Position.X = Atom.TopLeftPosition.X;

				}


				return Position;
			}
		}
		/// <summary>
		/// Location of the bottomright corner, used for bounding Box.
		/// </summary>
		internal override PointF BottomRightPosition
		{
			get
			{
				// Mirrors TopLeftPosition, starting at float.MinValue; an empty fragment returns
				// (MinValue, MinValue). Example: bottom-right corners (3,7) and (6,2) give (6,7).
				PointF Position = new PointF(float.MinValue, float.MinValue);
				List<AbstractAtomBaseData> Atoms = this.FragmentAtoms;

				foreach (AbstractAtomBaseData Atom in Atoms)
				{

					if (Atom.BottomRightPosition.Y > Position.Y)
						Position.Y = Atom.BottomRightPosition.Y;

					if (Atom.BottomRightPosition.X > Position.X)
						Position.X = Atom.BottomRightPosition.X;

				}


				return Position;
			}
		}

		public override MainObjectTypes MainObjectType
		{
			get
			{
				return MainObjectTypes.Fragment;
			}
		}

		internal override int HandleCount
		{
			// Fragments expose no handles, so GetHandlePosition returns PointF.Null and
			// SetHandlePosition does nothing.
			get { return 0; }
		}
		internal override PointF GetHandlePosition(int index)
		{
			return PointF.Null;
		}
		internal override void SetHandlePosition(int index, PointF p)
		{
		}

		/// <summary>
		/// For hit testing, the distance is a fixed float.MinValue whatever the point, and
		/// IsContainedIn returns false for any shape.
		/// </summary>
		internal override float CenterDistance(PointF p)
		{
			return float.MinValue;
		}
		internal override bool IsContainedIn(IEdgeShaped shape)
		{
			return false;
		}

		internal override bool ContentEquals(AbstractObjectData obj)
		{
			// A null argument counts as equal.
			if (obj == null)
				return true;

			if (!base.ContentEquals(obj))
				return false;

			// The cast throws if obj is not a FragmentData.
			FragmentData other = (FragmentData)obj;

			if (
				!this.chiralClassification.Equals(other.chiralClassification) ||
				!this.geometricClassification.Equals(other.geometricClassification)
				)
				return false;

			// Atoms are compared only by count, not by identity, so two fragments with the same
			// classifications and three different atoms each are equal.
			return this._Atoms.Count == other._Atoms.Count;


		}

		/// <summary>Adds an atom to our Atoms list.</summary>
		public void AddContainedAtom(AbstractAtomBaseData Atom)
		{

			if (Atom == null)
				return;

			// A duplicate is ignored and raises no notification.
			if (_Atoms.Contains(Atom))
				return;

			this._Atoms.Add(Atom);

			OnObjectDataChanged();
		}

		/// <summary>Removes an atom from our Atoms list.</summary>
		public void RemoveContainedAtom(AbstractAtomBaseData Atom)
		{
			if (Atom == null)
				return;

			if (!_Atoms.Contains(Atom))
				return;

			_Atoms.Remove(Atom);

			OnObjectDataChanged();
		}

		/// <summary>This method removes all atoms from the privately managed Atoms list that are not contained by the reference container.</summary>
		public void RemoveInvalidAtoms(ObjectDataContainer ReferenceContainer)
		{

			if (ReferenceContainer == null)
				throw new ArgumentNullException("Reference container may not be null");


			// Drops the atoms the reference container does not hold; unlike RemoveContainedAtom,
			// this raises no change notification.
			_Atoms.RemoveAll(
				delegate(AbstractAtomBaseData target)
				{
					return !ReferenceContainer.Contains(target);
				});
		}

		/// <summary>Removes all atoms from the privately managed Atoms list.</summary>
		public void RemoveAllContainedAtoms()
		{
			// No change notification is raised here.
			_Atoms.Clear();
		}

		/// <summary>
		/// Returns all contained atoms.
		/// Used for the fragments.
		/// </summary>
		internal override ICollection<AbstractObjectData> ConnectedObjects
		{
			get
			{
				// Lists only the atoms, in a new list.
				List<AbstractObjectData> result = new List<AbstractObjectData>();

				foreach (AbstractAtomBaseData atom in _Atoms)
					result.Add(atom);

				return result;
			}
		}

		internal override bool CanBeRotated
		{
			get { return false; }
		}

		internal AbstractAtomBaseData GetNearestAtom(PointF AdaptPoint)
		{
			// A linear search for the atom closest to AdaptPoint, which returns null for an empty
			// fragment. On a tie the first atom found is kept, because only a strictly smaller
			// distance replaces it.
			float MinDistance = float.MaxValue;
			AbstractAtomBaseData MinDistanceAtom = null;
			float CurrentDistance;

			foreach (AbstractAtomBaseData atom in this.FragmentAtoms)
			{
				CurrentDistance = Math.Abs((atom.Position - AdaptPoint).Length);

				if (CurrentDistance < MinDistance)
				{
					MinDistance = CurrentDistance;
					MinDistanceAtom = atom;
				}

			}
			return MinDistanceAtom;
		}

		internal override void ObjectDataReferenceChanged
			(object sender, ObjectDataReferenceChangedEventArgs e)
		{
			// Keeps the atom list in step when one atom object replaces another: the old atom is
			// removed and the new one is appended unless already present. Nothing happens if
			// either reference is null or not an atom, or if the old atom is not in this fragment.
			base.ObjectDataReferenceChanged(sender, e);

			if (e == null)
				return;

			if (e.OldReference == null) return;
			if (e.NewReference == null) return;

			if (!(e.OldReference is AbstractAtomBaseData)) return;
			if (!(e.NewReference is AbstractAtomBaseData)) return;

			AbstractAtomBaseData oldReferenceAtom =
				(AbstractAtomBaseData)e.OldReference;

			AbstractAtomBaseData newReferenceAtom =
				(AbstractAtomBaseData)e.NewReference;

			if (_Atoms.Contains(oldReferenceAtom))
			{
				_Atoms.Remove(oldReferenceAtom);

				if (!_Atoms.Contains(newReferenceAtom))
					_Atoms.Add(newReferenceAtom);
			}
		}

		public FragmentData ClonePropertiesOnly()
		{
			FragmentData myClone = (FragmentData)this.Clone();
			myClone._Atoms.Clear();
			return myClone;
		}

	}
}
