#region Using directives

using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.Aromaticity
{
	/// <summary>A bond as the aromaticity handler sees it: its data, the aromaticity found
	/// for it and the six bond rings it belongs to.</summary>
	internal class Bond
	{
		#region Fields (3) 

		/// <summary>
		/// Fixed at construction; only Aromaticity changes.
		/// </summary>
		private BondData bondData;
		private Aromaticities aromaticity = Aromaticities.Nothing;
		/// <summary>
		/// Created once and never replaced. Rings are added through the list SixRings returns.
		/// </summary>
		private List<SixRing> sixRings = new List<SixRing>();

		#endregion Fields

		#region Constructors (1) 

		/// <summary>Initializes a new instance of the Bond class.</summary>
		/// <param name="bondData">The bond data.</param>
		public Bond(BondData bondData)
		{
			this.bondData = bondData;
		}

		#endregion Constructors

		#region Properties (3) 

		/// <summary>Gets the bond data.</summary>
		public BondData BondData
		{
			get { return bondData; }
		}

		/// <summary>Gets or sets the aromaticity found for the bond.</summary>
		public Aromaticities Aromaticity
		{
			get { return aromaticity; }
			set { aromaticity = value; }
		}

		/// <summary>Gets the six bond rings the bond belongs to.</summary>
		public List<SixRing> SixRings
		{
			get { return sixRings; }
		}

		#endregion Properties
	}
}
