using System;
using System.Collections;

using bradeto.Lib.Classes.Chem.Data.Atoms;

namespace bradeto.Lib.Classes.Chem.Data
{
	/// <summary>
	/// The periodic table of the elements (PSE): symbols, standard atomic masses and the usual
	/// valences of the elements 1 to 118, and the special symbols (D, T) molfiles may hold.
	/// </summary>
	/// <remarks>
	/// The PSE index is the atomic number; index 0 means "no element".
	/// Masses of elements without a standard atomic weight are the mass numbers of their most stable isotopes.
	/// </remarks>
	public sealed class PSE
	{
		#region Element data
		private static readonly string[] symbols = {
			"",
			"H",  "He", "Li", "Be", "B",  "C",  "N",  "O",  "F",  "Ne",
			"Na", "Mg", "Al", "Si", "P",  "S",  "Cl", "Ar", "K",  "Ca",
			"Sc", "Ti", "V",  "Cr", "Mn", "Fe", "Co", "Ni", "Cu", "Zn",
			"Ga", "Ge", "As", "Se", "Br", "Kr", "Rb", "Sr", "Y",  "Zr",
			"Nb", "Mo", "Tc", "Ru", "Rh", "Pd", "Ag", "Cd", "In", "Sn",
			"Sb", "Te", "I",  "Xe", "Cs", "Ba", "La", "Ce", "Pr", "Nd",
			"Pm", "Sm", "Eu", "Gd", "Tb", "Dy", "Ho", "Er", "Tm", "Yb",
			"Lu", "Hf", "Ta", "W",  "Re", "Os", "Ir", "Pt", "Au", "Hg",
			"Tl", "Pb", "Bi", "Po", "At", "Rn", "Fr", "Ra", "Ac", "Th",
			"Pa", "U",  "Np", "Pu", "Am", "Cm", "Bk", "Cf", "Es", "Fm",
			"Md", "No", "Lr", "Rf", "Db", "Sg", "Bh", "Hs", "Mt", "Ds",
			"Rg", "Cn", "Nh", "Fl", "Mc", "Lv", "Ts", "Og"
		};

		private static readonly double[] masses = {
			0.0,
			1.008,   4.0026,  6.94,    9.0122,  10.81,   12.011,  14.007,  15.999,  18.998,  20.180,
			22.990,  24.305,  26.982,  28.085,  30.974,  32.06,   35.45,   39.948,  39.098,  40.078,
			44.956,  47.867,  50.942,  51.996,  54.938,  55.845,  58.933,  58.693,  63.546,  65.38,
			69.723,  72.630,  74.922,  78.971,  79.904,  83.798,  85.468,  87.62,   88.906,  91.224,
			92.906,  95.95,   98.0,    101.07,  102.91,  106.42,  107.87,  112.41,  114.82,  118.71,
			121.76,  127.60,  126.90,  131.29,  132.91,  137.33,  138.91,  140.12,  140.91,  144.24,
			145.0,   150.36,  151.96,  157.25,  158.93,  162.50,  164.93,  167.26,  168.93,  173.05,
			174.97,  178.49,  180.95,  183.84,  186.21,  190.23,  192.22,  195.08,  196.97,  200.59,
			204.38,  207.2,   208.98,  209.0,   210.0,   222.0,   223.0,   226.0,   227.0,   232.04,
			231.04,  238.03,  237.0,   244.0,   243.0,   247.0,   247.0,   251.0,   252.0,   257.0,
			258.0,   259.0,   266.0,   267.0,   268.0,   269.0,   270.0,   269.0,   278.0,   281.0,
			282.0,   285.0,   286.0,   289.0,   290.0,   293.0,   294.0,   294.0
		};

		/// <summary>
		/// The usual valences, lowest first, of the elements that carry implicit hydrogens.
		/// </summary>
		private static readonly Hashtable valences = new Hashtable();

		/// <summary>
		/// The special symbols and their masses; they take hydrogens as hydrogen does.
		/// </summary>
		private static readonly string[] specialSymbols = { "D", "T" };
		private static readonly double[] specialMasses = { 2.0141, 3.0160 };

		private static readonly Hashtable indices = new Hashtable();
		#endregion

		#region Construction
		static PSE()
		{
			for (int i = 1; i < symbols.Length; i++)
				indices[symbols[i]] = i;

			valences[1] = new int[] { 1 };				// H
			valences[5] = new int[] { 3 };				// B
			valences[6] = new int[] { 4 };				// C
			valences[7] = new int[] { 3, 5 };			// N
			valences[8] = new int[] { 2 };				// O
			valences[9] = new int[] { 1 };				// F
			valences[14] = new int[] { 4 };				// Si
			valences[15] = new int[] { 3, 5 };			// P
			valences[16] = new int[] { 2, 4, 6 };		// S
			valences[17] = new int[] { 1, 3, 5, 7 };	// Cl
			valences[32] = new int[] { 4 };				// Ge
			valences[33] = new int[] { 3, 5 };			// As
			valences[34] = new int[] { 2, 4, 6 };		// Se
			valences[35] = new int[] { 1, 3, 5, 7 };	// Br
			valences[51] = new int[] { 3, 5 };			// Sb
			valences[52] = new int[] { 2, 4, 6 };		// Te
			valences[53] = new int[] { 1, 3, 5, 7 };	// I
			valences[85] = new int[] { 1, 3, 5, 7 };	// At
		}

		private PSE() {}
		#endregion

		#region Elements
		/// <summary>
		/// Returns the PSE index (atomic number) of an element symbol, 0 if it names no element.
		/// </summary>
		public static int GetPSEIndex(string symbol)
		{
			if (symbol == null)
				return 0;

			object index = indices[symbol];
			return index == null ? 0 : (int)index;
		}

		/// <summary>
		/// Returns the symbol of the element with the PSE index, an empty string for an invalid index.
		/// </summary>
		public static string GetAtomSymbol(int pseIndex)
		{
			if (pseIndex < 1 || pseIndex >= symbols.Length)
				return "";
			return symbols[pseIndex];
		}

		/// <summary>
		/// Returns the standard atomic mass of the element with the PSE index, 0 for an invalid index.
		/// </summary>
		public static double GetAtomMass(int pseIndex)
		{
			if (pseIndex < 1 || pseIndex >= masses.Length)
				return 0.0;
			return masses[pseIndex];
		}

		/// <summary>
		/// Returns the number of implicit hydrogens of an element atom with the given bond valence
		/// (sum of bond orders), charge and radical: the lowest usual valence that holds the bonds and
		/// the unpaired electrons, less those. A charged atom takes the valences of the element it is
		/// isoelectronic with (N+ as C, O- as F); elements without usual valences take no hydrogens.
		/// </summary>
		public static int GetHydrogenCount(int pseIndex, int bonds, int charge, Atom.RadicalTypes radical)
		{
			int[] usual = valences[pseIndex - charge] as int[];
			if (usual == null || pseIndex < 1 || pseIndex >= symbols.Length)
				return 0;

			int used = bonds;
			switch (radical)
			{
				case Atom.RadicalTypes.Doublet:
					used += 1;
					break;
				case Atom.RadicalTypes.Singlet:
				case Atom.RadicalTypes.Triplet:
					used += 2;
					break;
			}

			foreach (int valence in usual)
			{
				if (valence >= used)
					return valence - used;
			}
			return 0;
		}
		#endregion

		#region Special symbols
		/// <summary>
		/// Returns whether the symbol is one of the special symbols (D, T).
		/// </summary>
		public static bool IsSpecialSymbol(string symbol)
		{
			return Array.IndexOf(specialSymbols, symbol) >= 0;
		}

		/// <summary>
		/// Returns the mass of a special symbol, 0 if the symbol is not special.
		/// </summary>
		public static double GetSpecialMass(string symbol)
		{
			int index = Array.IndexOf(specialSymbols, symbol);
			return index < 0 ? 0.0 : specialMasses[index];
		}

		/// <summary>
		/// Returns the number of implicit hydrogens of a special symbol's atom, null if the symbol is not special.
		/// </summary>
		public static int? GetSpecialHydrogenCount(string symbol, int bonds, int charge, Atom.RadicalTypes radical)
		{
			if (!IsSpecialSymbol(symbol))
				return null;
			return GetHydrogenCount(GetPSEIndex("H"), bonds, charge, radical);
		}
		#endregion
	}
}
