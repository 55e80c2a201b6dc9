#region Using directives

using System.Collections;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.Aromaticity
{
	/// <summary>A class that describes a six bond ring.</summary>
	/// <remarks>Documented by Dev02, 2007-09-07</remarks>
	internal class SixRing
	{
		#region Fields (2) 

		private bool adapted = false;
		/// <summary>
		/// Holds exactly six bonds in the order the constructor received them. Adapt depends on
		/// that order, because neighbouring slots are treated as neighbouring bonds in the ring.
		/// </summary>
		private Bond[] bonds = new Bond[6];

		#endregion Fields

		#region Constructors (1) 

		/// <summary>Initializes a new instance of the SixRing class.</summary>
		/// <param name="bonds">IEnumerable of Bond objects.</param>
		/// <remarks>Documented by Dev02, 2007-09-07</remarks>
		public SixRing(IEnumerable bonds)
		{
			int i = 0;
			// A seventh bond would throw IndexOutOfRangeException, so callers must pass at most
			// six bonds.
			foreach (Bond bond in bonds)
			{
				this.bonds[i] = bond;
				i++;
			}
		}

		#endregion Constructors

		#region Properties (1) 

		/// <summary>Gets a value indicating whether the bonds in the ring are adapted.</summary>
		/// <value>A value indicating whether the bonds in the ring are adapted.</value>
		/// <remarks>Documented by Dev02, 2007-09-07</remarks>
		public bool Adapted
		{
			get { return adapted; }
		}

		#endregion Properties

		#region Methods (4) 

		// Public Methods (4) 

		/// <summary>Adapts the bonds of the six bond ring.</summary>
		/// <param name="bond">Reference bond.</param>
		/// <remarks>Documented by Dev02, 2007-09-07</remarks>
		public void Adapt(Bond bond)
		{
			if (adapted)
			{
				return;
			}
			// The flag is set before any bond changes or recursion begins. A ring reached again
			// through a shared bond then returns at once, which ends the mutual recursion.
			adapted = true;
			// The reference bond keeps its own type. The other five alternate single/double going
			// forward. For example, refIndex 4 gives slots 5, 0, 1, 2, 3 the types S, D, S, D, S.
			int refIndex = System.Array.IndexOf(bonds, bond);
			bonds[(refIndex + 1) % 6].BondData.BondType = ObjectData.Bonds.BondTypes.Single;
			bonds[(refIndex + 2) % 6].BondData.BondType = ObjectData.Bonds.BondTypes.Double;
			bonds[(refIndex + 3) % 6].BondData.BondType = ObjectData.Bonds.BondTypes.Single;
			bonds[(refIndex + 4) % 6].BondData.BondType = ObjectData.Bonds.BondTypes.Double;
			bonds[(refIndex + 5) % 6].BondData.BondType = ObjectData.Bonds.BondTypes.Single;

			// Adaptation spreads to every ring that shares any of the six bonds. Each of those
			// rings treats the shared bond as its fixed reference.
			for (int i = 0; i < 6; i++)
			{
				foreach (SixRing sixRing in bonds[i].SixRings)
				{
					sixRing.Adapt(bonds[i]);
				}
			}
		}

		/// <summary>Determines whether the specified object is equal to this instance.</summary>
		/// <param name="obj">The object to compare with this instance.</param>
		/// <returns>True if the given object is equal to this instance.</returns>
		/// <remarks>Documented by Dev02, 2007-09-07</remarks>
		public override bool Equals(object obj)
		{
			// Equality ignores order: a ring equals another holding the same bonds in any rotation
			// or direction.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			SixRing comparer = (SixRing)obj;
			foreach (Bond bond in comparer.bonds)
			{
				if (System.Array.IndexOf(bonds, bond) == -1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Returns the hash code for this instance.</summary>
		/// <returns>The hash code for this instance.</returns>
		/// <remarks>Documented by Dev02, 2007-09-07</remarks>
		public override int GetHashCode()
		{
			// XOR ignores order too, so equal rings produce equal hash codes.
			int hashCode = 0;
			foreach (Bond bond in bonds)
			{
				hashCode ^= bond.GetHashCode();
			}
			return hashCode;
		}

		#endregion Methods
	}
}
