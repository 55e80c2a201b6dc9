namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
	using System;

	public class PSEAtom : Atom
	{
		#region Variables

		/// <summary>PSEIndex of atom.</summary>
		/// <remarks>Assigned index corresponds to atom properties stored in PSE class.</remarks>
		internal int pseIndex;
		#endregion

		#region Constructors

		/// <summary>Default constructor.</summary>
		public PSEAtom()
		{
			// New atoms start as carbon. The field is set directly, so the 1..118 check in the
			// setter does not run here.
			pseIndex = PSE.GetPSEIndex("C");
			atomType = AtomTypes.PSEAtom;
		}
		#endregion

		#region Properties

		/// <summary>Gets/Sets PSEIndex.</summary>
		/// <remarks>This index identifies the atom type of this PSEAtom. It corresponds to the properties of this atom type contained in the PSE class.</remarks>
		public int PSEIndex
		{
			get
			{
				return pseIndex;
			}
			set
			{
				// Only indices 1 to 118 are accepted; 0 and negative values throw.
				if (value < 1 || value > 118)
				{
					throw new ArgumentOutOfRangeException("value", value, "Invalid PSE index");
				}
				pseIndex = value;
			}
		}
		#endregion

		/// <summary>Returns the atom symbol.</summary>
		public override string ToString()
		{
			return PSE.GetAtomSymbol(pseIndex);
		}

		/// <summary>Sets/Gets the number of hydrogens attached to this atom.</summary> 
		public override int? HydrogenCount
		{
			get
			{
				int? hcount = base.HydrogenCount;
				// An explicit count set on the base wins. Null means it is derived from the
				// element, bond count, charge and radical type.
				return hcount ?? PSE.GetHydrogenCount(this.pseIndex, this.BondCount, this.Charge, this.RadicalType);
			}
		}

		/// <summary>Gets/Sets the atom mass in amu.</summary>
		/// <remarks>A value of 0.0 indicates that a default mass value for this type of atom is used.</remarks>
		public override double Mass
		{
			get
			{
				double mass = base.Mass;
				// 0.0 means no explicit mass, so the element's default mass is used.
				if (mass != 0.0)
				{
					return mass;
				}
				return PSE.GetAtomMass(pseIndex);
			}
		}

		public override object Clone()
		{
			PSEAtom clone = (PSEAtom) base.Clone();
			// pseIndex is set explicitly so the clone keeps the element whatever base.Clone
			// copies.
			clone.pseIndex = this.pseIndex;
			return clone;
		}
	}
}
