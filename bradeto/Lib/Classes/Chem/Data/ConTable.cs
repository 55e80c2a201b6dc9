using System;
using System.Text;
using System.Collections;
using System.Globalization;

using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Chem.Data.SGroups;
using bradeto.Lib.Classes.Chem.Data.Extensions;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Collections;

namespace bradeto.Lib.Classes.Chem.Data
{
	/// <summary>
	/// Connection table
	/// </summary>
	/// <remarks>
	/// Holds atoms, bonds, other objects
	/// </remarks>
	public class ConTable: ICloneable
	{
		/// <summary>
		/// CTAB version
		/// </summary>
		public enum CTabVersions
		{
			/// <summary>
			/// Supports atom and bond blocks
			/// </summary>
			V2000 = 0,
			/// <summary>
			/// Additional support for data blocks, v2000 compatible
			/// </summary>
			V3000
		}

		/// <summary>
		/// CTAB text as it was loaded from file
		/// </summary>
		internal StringBuilder orgString;
		/// <summary>
		/// CTAB version
		/// </summary>
		internal CTabVersions ctabVersion;
		/// <summary>
		/// Origina CTAB version
		/// </summary>
		internal CTabVersions orgVersion;
		/// <summary>
		/// Specifies whether stereo information is present
		/// </summary>
		internal bool chiral;
		/// <summary>
		/// Atoms
		/// </summary>
		internal IntObjectDictionary atoms;
		/// <summary>
		/// Bonds
		/// </summary>
		internal IntObjectDictionary bonds;
		/// <summary>
		/// SGoups
		/// </summary>
		internal IntObjectDictionary sgroups;
		/// <summary>
		/// External N2 bonds
		/// </summary>
		internal ArrayList extbonds;
		/// <summary>
		/// External N2 delocalized bonds
		/// </summary>
		internal ArrayList extdelocalizeds;
		/// <summary>
		/// Text objects
		/// </summary>
		internal ArrayList stexts;
		/// <summary>
		/// Lists of allowed group numbers for atoms
		/// </summary>
		internal ArrayList rgrouplogics;
		/// <summary>
		/// Regisstry number
		/// </summary>
		internal int registryNumber;
		/// <summary>
		/// File name from which data originated
		/// </summary>
		internal string ctabName;
		/// <summary>
		/// Stoichiometry factor
		/// </summary>
		internal int stoichiometryFactor;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConTable()
		{
			atoms = new IntObjectDictionary();
			bonds = new IntObjectDictionary();
			chiral = false;
			ctabName = null;
			ctabVersion = CTabVersions.V2000;
			orgString = new StringBuilder();
			orgVersion = CTabVersions.V2000;
			registryNumber = 0;
			rgrouplogics = new ArrayList();
			sgroups = new IntObjectDictionary();
			extbonds = new ArrayList();
			extdelocalizeds = new ArrayList();
			stexts = new System.Collections.ArrayList();
			stoichiometryFactor = 0;
		}

		/// <summary>
		/// Determines Connected atoms for every atom
		/// </summary>
		internal void SetConnectedAtoms()
		{
			Atom atom;
			// Every connection list is cleared first, so calling this again rebuilds the lists
			// instead of appending duplicates.
			foreach ( System.Collections.DictionaryEntry entry in atoms )
			{
				atom = (Atom) entry.Value;
				atom.connectedAtoms.Clear();
			}
			Bond bond;
			Atom firstAtom, secondAtom;
			Atom.Connection cReverse, cForward;
			foreach ( System.Collections.DictionaryEntry entry in bonds )
			{
				bond = (Bond) entry.Value;
				// Each bond adds one connection to both of its end atoms, each naming the opposite
				// atom and the bond. Both end ids are expected to be keys in atoms.
				firstAtom = (Atom) atoms[bond.firstAtom];
				cReverse = new Atom.Connection( bond.secondAtom, bond.id, bond.bondType );
				firstAtom.connectedAtoms.Add( cReverse );
				secondAtom = (Atom) atoms[bond.secondAtom];
				cForward = new Atom.Connection( bond.firstAtom, bond.id, bond.bondType );
				secondAtom.connectedAtoms.Add( cForward );
			}
		}

		/// <summary>
		/// Original mol file text
		/// </summary>
		public string OriginalString
		{
			get
			{
				return orgString.ToString();
			}
		}

		/// <summary>
		/// CTAB version
		/// </summary>
		public CTabVersions CTabVersion
		{
			get
			{
				return ctabVersion;
			}
		}

		/// <summary>
		/// Molfile has stereo information
		/// </summary>
		public bool Chiral
		{
			get
			{
				return chiral;
			}
			set
			{
				chiral = value;
			}
		}

		/// <summary>
		/// Molecule regisstry number
		/// </summary>
		public int RegistryNumber
		{
			get
			{
				return registryNumber;
			}
			set
			{
				registryNumber = value;
			}
		}

		/// <summary>
		/// Number of atoms
		/// </summary>
		public int AtomCount
		{
			get
			{
				return atoms.Count;
			}
		}

		/// <summary>
		/// Atom IDs
		/// </summary>
		public System.Collections.ICollection AtomIDs
		{
			get { return atoms.Keys; }
		}

		/// <summary>
		/// Retrieves atom by its id
		/// </summary>
		/// <param name="id">Atom id</param>
		/// <returns>Atom object</returns>
		public Atom GetAtom( int id )
		{
			return (Atom) atoms[id];
		}

		/// <summary>
		/// Number of bonds
		/// </summary>
		public int BondCount
		{
			get
			{
				return bonds.Count;
			}
		}

		/// <summary>
		/// Bond ids
		/// </summary>
		public System.Collections.ICollection BondIDs
		{
			get { return bonds.Keys; }
		}

		/// <summary>
		/// Retrieves bond by its id
		/// </summary>
		/// <param name="id">Bond id</param>
		/// <returns>Bond object</returns>
		public Bond GetBond( int id )
		{
			return (Bond) bonds[id];
		}

		/// <summary>
		/// Number of s-groups
		/// </summary>
		public int SGroupCount
		{
			get
			{
				return sgroups.Count;
			}
		}

		/// <summary>
		/// S-Group IDs
		/// </summary>
		public System.Collections.ICollection SGroupIDs
		{
			get { return sgroups.Keys; }
		}

		/// <summary>
		/// Retrieves s-group by its id
		/// </summary>
		/// <param name="id">S-group id</param>
		/// <returns>S-group object</returns>
		public SGroup GetSGroup( int id )
		{
			return (SGroup) sgroups[id];
		}

		/// <summary>
		/// Number of external n2 bonds
		/// </summary>
		public int ExtBondCount
		{
			get
			{
				return extbonds.Count;
			}
		}

		/// <summary>
		/// Retrieve external n2 bond at lcoation
		/// </summary>
		/// <param name="id">location</param>
		/// <returns>External bond</returns>
		public ExtBond GetExtBond( int id )
		{
			return (ExtBond) extbonds[id];
		}

		/// <summary>
		/// Numbers of external n2 delocalized bonds
		/// </summary>
		public int ExtDelocalizedCount
		{
			get
			{
				return extdelocalizeds.Count;
			}
		}

		/// <summary>
		/// Retrieve external n2 delocalized bond at location
		/// </summary>
		/// <param name="id">location</param>
		/// <returns>Delocalized bond</returns>
		public ExtDelocalized GetExtDelocalized( int id )
		{
			return (ExtDelocalized) extdelocalizeds[id];
		}

		/// <summary>
		/// 3000 s-text objects count
		/// </summary>
		public int STextCount
		{
			get
			{
				return stexts.Count;
			}
		}

		/// <summary>
		/// Retrieve s-text at location
		/// </summary>
		/// <param name="index">location</param>
		/// <returns>SText object</returns>
		public SText GetSText( int index )
		{
			return (SText) stexts[index];
		}


		/// <summary>
		/// Number of rgrouplogic
		/// </summary>
		public int RGRoupLogicCount
		{
			get
			{
				return rgrouplogics.Count;
			}
		}

		/// <summary>
		/// Retrieve rgrouplogic at location
		/// </summary>
		/// <param name="index">index</param>
		/// <returns>RGroupLogic object</returns>
		public RGroupLogic GetRGroupLogic( int index )
		{
			return (RGroupLogic) rgrouplogics[index];
		}

		/// <summary>
		/// File name of this record
		/// </summary>
		public string CTabName
		{
			get
			{
				return ctabName;
			}
			set
			{
				ctabName = value;
			}
		}

		/// <summary>
		/// Stoichiometry factor
		/// </summary>
		public int StoichiometryFactor
		{
			get
			{
				return stoichiometryFactor;
			}
			set
			{
				if ( stoichiometryFactor < 0 )
				{
					throw new ArgumentOutOfRangeException( "value", value, "Factor must be >= 0" );
				}
				stoichiometryFactor = value;
			}
		}

		/// <summary>
		/// CTAB molecular mass
		/// </summary>
		public double Mass
		{
			get
			{
				double result = 0.0;
				// Each atom counts its own hydrogens, so the sum needs no separate hydrogen pass;
				// an empty table gives 0.0.
				foreach ( Atom a in atoms.Values )
				{
					result += a.MassWithHydrogens;
				}
				return result;
			}
		}

		/// <summary>
		/// CTAB formula, if CTAB represents multiple mixed components then mutiple formuals will be returned
		/// </summary>
		public string Formula
		{
			get
			{
				int amountOfC = 0;
				int amountOfH = 0;
				//	Same as H. In a future consider using Isotopic information
				int amountOfD = 0;
				//	Same as T. In a future consider using Isotopic information
				int amountOfT = 0;

				//	Format:
				//	Atom amount
				SortedList amountOfOtherAtoms = new SortedList();

				// C and H are counted apart so that they lead the formula. Every other symbol is
				// tallied in a SortedList, so it comes out in sorted key order.
				foreach ( Atom a in atoms.Values )
				{
					//	NonPSEAtoms
					if ( a is NonPSEAtom )
					{
						NonPSEAtom npa = (NonPSEAtom) a;
						string symbol = npa.symbol;
						if ( amountOfOtherAtoms.ContainsKey( symbol ) )
						{
							int amount = (int) amountOfOtherAtoms[symbol];
							amountOfOtherAtoms[symbol] = amount + 1;
						}
						else
						{
							amountOfOtherAtoms.Add( symbol, 1 );
						}

						// A null hydrogen count adds nothing.
						amountOfH += npa.HydrogenCount ?? 0;
					}


					if ( a is PSEAtom )
					{
						PSEAtom psea = (PSEAtom) a;

						switch ( psea.pseIndex )
						{
							//	H
							case 1:
								// An explicit H atom adds exactly one hydrogen, and its own
								// HydrogenCount is not added.
								amountOfH++;
								break;
							//	C
							case 6:
								amountOfC++;
								amountOfH += psea.HydrogenCount ?? 0;
								break;
							default:
								//	Other atoms that C and H
								string symbol = PSE.GetAtomSymbol( psea.pseIndex );
								amountOfH += psea.HydrogenCount ?? 0;

								if ( amountOfOtherAtoms.ContainsKey( symbol ) )
								{
									int amount = (int) amountOfOtherAtoms[symbol];
									amountOfOtherAtoms[symbol] = amount + 1;
								}
								else
								{
									amountOfOtherAtoms.Add( symbol, 1 );
								}
								break;
						}
						continue;
					}
				}

				//	Form a formula if it is not empty
				StringBuilder formula = new StringBuilder();
				// The order is C, H, D, T, then the other symbols. For example, two C, six H and
				// one O give "C2H6O".
				FormulaAppendAtom( "C", amountOfC, formula );
				FormulaAppendAtom( "H", amountOfH, formula );
				FormulaAppendAtom( "D", amountOfD, formula );
				FormulaAppendAtom( "T", amountOfT, formula );

				foreach ( DictionaryEntry atom in amountOfOtherAtoms )
				{
					FormulaAppendAtom( (string) atom.Key, (int) atom.Value, formula );
				}

				return formula.ToString();
			}
		}

		/// <summary>
		/// A helper method, doesn't operate on any class properties
		/// Appends an Atom into the Formula
		/// </summary>
		private static void FormulaAppendAtom( string Atom, int Count, StringBuilder Formula )
		{
			// A count of zero or less appends nothing, and a count of one appends only the symbol.
			// For example, ("O", 1) gives "O" and ("C", 2) gives "C2".
			if ( Formula == null || ( string.IsNullOrEmpty( Atom ) ) )
				return;
			if ( Count > 0 )
			{
				Formula.Append( Atom );
				if ( Count > 1 )
				{
					Formula.Append( Count );
				}
			}
		}

		/// <summary>
		/// CTAB formula, if CTAB represents multiple mixed components then mutiple formuals will be returned
		/// </summary>
		public string GetFormulaEx( string separator )
		{
			// The table is wrapped in a temporary MolFile because ComponentBuilder splits a
			// MolFile into its components.
			MolFile mf = new MolFile();
			mf.conTable = this;
			ComponentBuilder cb = new ComponentBuilder();
			cb.SplitPureComponents( mf );

			StringBuilder result = new StringBuilder();
			string lastFormula = "";
			bool first = true;
			int compCount = 0;
			// Only adjacent components with equal formulas merge into one run with a count prefix,
			// and an equal formula met later starts a new run. For example, CH4, CH4, C2H6 with
			// separator "." give "2CH4.C2H6".
			for ( int i = 0; i < cb.ComponentCount; i++ )
			{
				MolFile comp = cb.GetComponent( i );
				string formula = comp.conTable.Formula;
				// A run is written only when the formula changes, so the last run has to be
				// written after the loop.
				if ( formula != lastFormula )
				{
					// Runs with an empty formula are dropped. The separator goes only between runs
					// that are written.
					if ( lastFormula.Length > 0 )
					{
						if ( first )
						{
							first = false;
						}
						else
						{
							result.Append( separator );
						}
						if ( compCount > 1 )
						{
							result.Append( compCount );
						}
						result.Append( lastFormula );
					}
					lastFormula = formula;
					compCount = 1;
				}
				else
				{
					compCount++;
				}
			}
			// This writes the final run, which the loop never writes.
			if ( lastFormula.Length > 0 )
			{
				if ( first )
				{
					first = false;
				}
				else
				{
					result.Append( separator );
				}
				if ( compCount > 1 )
				{
					result.Append( compCount );
				}
				result.Append( lastFormula );
			}

			return result.ToString();
		}

		/// <summary>
		/// CTAB elemental composition in OBMOL compatible format, if CTAB represents multiple mixed components then mutiple compositions will be returned
		/// </summary>
		public string Composition
		{
			get
			{
				double amountOfC = 0.0;
				double amountOfH = 0.0;
				double total = 0.0;

				//	Format:
				//	Atom amount
				SortedList amountOfOtherAtoms = new SortedList();

				foreach ( Atom a in atoms.Values )
				{
					// Atoms with zero mass are skipped entirely, including their hydrogens.
					double am = a.Mass;
					if ( am == 0.0 )
						continue;

					if ( a is PSEAtom )
					{
						int pseIndex = ( (PSEAtom) a ).pseIndex;
						double hm = 0.0;
						switch ( pseIndex )
						{
							//	H
							case 1:
								// H and C use the element table mass rather than the atom's own
								// Mass.
								hm = PSE.GetAtomMass( 1 );
								total += hm;
								amountOfH += hm;
								break;
							//	C
							case 6:
								hm = PSE.GetAtomMass( 6 );
								total += hm;
								amountOfC += hm;
								hm = PSE.GetAtomMass( 1 );
								amountOfH += hm * ( a.HydrogenCount ?? 0 );
								total += hm * ( a.HydrogenCount ?? 0 );
								break;
							default:
								//	Other atoms
								total += am;
								hm = PSE.GetAtomMass( 1 );
								amountOfH += hm * ( a.HydrogenCount ?? 0 );
								total += hm * ( a.HydrogenCount ?? 0 );

								string symbol = a.ToString();
								if ( amountOfOtherAtoms.Contains( symbol ) )
								{
									double amount = (double) amountOfOtherAtoms[symbol];
									amountOfOtherAtoms[symbol] = amount + am;
								}
								else
								{
									amountOfOtherAtoms.Add( symbol, am );
								}
								break;
						}
					}
					else
					{
						// Non-element atoms are handled like other elements: own mass, hydrogens
						// added as H, keyed by ToString().
						total += am;
						double hm = PSE.GetAtomMass( 1 );
						amountOfH += hm * ( a.HydrogenCount ?? 0 );
						total += hm * ( a.HydrogenCount ?? 0 );

						string symbol = a.ToString();
						if ( amountOfOtherAtoms.Contains( symbol ) )
						{
							double amount = (double) amountOfOtherAtoms[symbol];
							amountOfOtherAtoms[symbol] = amount + am;
						}
						else
						{
							amountOfOtherAtoms.Add( symbol, am );
						}
					}
				}
				// A zero total becomes 1, so the percentages below never divide by zero.
				if ( total == 0 )
				{
					total = 1;
				}

				//	Form a composition text if it is not empty
				StringBuilder result = new StringBuilder();
				result.Append( "<composition>" );
				result.Append( Environment.NewLine );
				// Each value is a mass percentage of total, written with the invariant culture so
				// the decimal separator is always a dot. For example, C mass 12 out of a total of
				// 16 gives <C>75</C>.
				if ( amountOfC > 0.0 )
				{
					result.AppendFormat(
						NumberFormatInfo.InvariantInfo,
						"<C>{0}</C>",
						amountOfC * 100 / total
						);
					result.Append( Environment.NewLine );
				}
				if ( amountOfH > 0.0 )
				{
					result.AppendFormat(
						NumberFormatInfo.InvariantInfo,
						"<H>{0}</H>",
						amountOfH * 100 / total
						);
					result.Append( Environment.NewLine );
				}

				foreach ( DictionaryEntry atom in amountOfOtherAtoms )
				{
					string name = (string) atom.Key;
					double value = (double) atom.Value;
					result.AppendFormat(
						NumberFormatInfo.InvariantInfo,
						"<{0}>{1}</{0}>",
						name,
						value * 100 / total
						);
					result.Append( Environment.NewLine );
				}

				result.Append( "</composition>" );
				result.Append( Environment.NewLine );

				return result.ToString();
			}
		}

		/// <summary>
		/// Specified whether CTAB will be displayed and saved in v3000 ctab format with respect to suggested maximum size of v2000 format and added v3000 functionality
		/// </summary>
		public bool V3000FormatSuggested
		{
			get
			{
				//	Check overall length
				if ( atoms.Count > 255 )
				{
					return true;
				}

				//	Check atom lists
				int ccount = 0;
				foreach ( Atom a in atoms.Values )
				{
					if ( !( a is AtomList ) )
					{
						continue;
					}
					AtomList al = (AtomList) a;
					ccount++;
					// One oversized atom list is enough, so the count of the remaining lists is
					// not needed.
					if ( al.atoms.Count > 5 )
					{
						return true;
					}
				}
				if ( ccount > 30 )
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Is there any query features (R-group, Queryh, atom lists) in CTAB
		/// </summary>
		public bool QueryFeaturesPresent
		{
			get
			{
				foreach ( Atom a in atoms.Values )
				{
					if ( a.QueryFeaturesPresent )
						return true;
				}

				foreach ( Bond b in bonds.Values )
				{
					if ( b.QueryFeaturesPresent )
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Minimal atom id
		/// </summary>
		internal int LowestAtomID
		{
			get
			{
				// An empty table reports 0. AddConTable relies on this when it computes its
				// offsets.
				if ( atoms.Count == 0 )
				{
					return 0;
				}
				int result = int.MaxValue;
				foreach ( int id in atoms.Keys )
				{
					if ( id < result )
					{
						result = id;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Maximal atom id
		/// </summary>
		internal int HighestAtomID
		{
			get
			{
				if ( atoms.Count == 0 )
				{
					return 0;
				}
				int result = int.MinValue;
				foreach ( int id in atoms.Keys )
				{
					if ( id > result )
					{
						result = id;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Minimal bond id
		/// </summary>
		internal int LowestBondID
		{
			get
			{
				if ( bonds.Count == 0 )
				{
					return 0;
				}
				int result = int.MaxValue;
				foreach ( int id in bonds.Keys )
				{
					if ( id < result )
					{
						result = id;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Maximal bond id
		/// </summary>
		internal int HighestBondID
		{
			get
			{
				if ( bonds.Count == 0 )
				{
					return 0;
				}
				int result = int.MinValue;
				foreach ( int id in bonds.Keys )
				{
					if ( id > result )
					{
						result = id;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Minimal sgroup id
		/// </summary>
		internal int LowestSGroupID
		{
			get
			{
				if ( sgroups.Count == 0 )
				{
					return 0;
				}
				int result = int.MaxValue;
				foreach ( int id in sgroups.Keys )
				{
					if ( id < result )
					{
						result = id;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Maximal sgroup id
		/// </summary>
		internal int HighestSGroupID
		{
			get
			{
				if ( sgroups.Count == 0 )
				{
					return 0;
				}
				int result = int.MinValue;
				foreach ( int id in sgroups.Keys )
				{
					if ( id > result )
					{
						result = id;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Add ConTable into current one
		/// </summary>
		internal void AddConTable( ConTable conTable )
		{

			// The offsets move the incoming ids to start just above this table's highest id. For
			// example, if the highest id here is 10 and the incoming lowest is 1, the offset is
			// +10, so incoming 1..5 become 11..15. If this table is empty, incoming ids start at
			// 1.
			int atomIdDif = HighestAtomID - conTable.LowestAtomID + 1;
			int bondIdDif = HighestBondID - conTable.LowestBondID + 1;
			int sgroupIdDif = HighestSGroupID - conTable.LowestSGroupID + 1;

			//	Create copies of atoms and place to their respective collections
			Atom a, na;
			RGroupAtom rga;
			foreach ( System.Collections.DictionaryEntry entry in conTable.atoms )
			{
				// Each atom is cloned, and every id stored in the copy is shifted by the matching
				// offset before the copy is added.
				a = (Atom) entry.Value;

				//	Create copy
				na = (Atom) a.Clone();
				na.id += atomIdDif;

				//	If Atom is a rgroupatom then another modifications needed
				if ( na is RGroupAtom )
				{
					rga = (RGroupAtom) na;

					if ( rga.firstAttachOrder != null )
					{
						// Zero means no reference and stays zero; only nonzero attach ids are
						// shifted.
						if ( rga.firstAttachOrder.neighbour != 0 )
						{
							rga.firstAttachOrder.neighbour += atomIdDif;
						}
						if ( rga.firstAttachOrder.order != 0 )
						{
							rga.firstAttachOrder.order += atomIdDif;
						}
					}

					if ( rga.secondAttachOrder != null )
					{
						if ( rga.secondAttachOrder.neighbour != 0 )
						{
							rga.secondAttachOrder.neighbour += atomIdDif;
						}
						if ( rga.secondAttachOrder.order != 0 )
						{
							rga.secondAttachOrder.order += atomIdDif;
						}
					}
				}

				//	update data in nodes
				if ( na.abbr != null )
				{
					// Only positive node references are shifted; zero or less stays as is.
					if ( na.abbr.p > 0 )
					{
						na.abbr.p += atomIdDif;
					}
				}
				if ( na.linkNode != null )
				{
					if ( na.linkNode.b > 0 )
					{
						na.linkNode.b += atomIdDif;
					}
					if ( na.linkNode.c > 0 )
					{
						na.linkNode.c += atomIdDif;
					}
				}

				//	Update data inside connected atoms
				foreach ( Atom.Connection connection in na.connectedAtoms )
				{
					// A connection names both an atom and a bond, so each gets its own offset.
					connection.atomID += atomIdDif;
					connection.bondID += bondIdDif;
				}

				// The offset places every shifted id above this table's existing ids, so the keys
				// do not collide.
				atoms.Add( na.id, na );
			}

			//	Create copies of bonds and place them to their respective collections
			Bond bond, nb;
			foreach ( System.Collections.DictionaryEntry entry in conTable.bonds )
			{
				bond = (Bond) entry.Value;

				//	Create copy
				nb = (Bond) bond.Clone();
				nb.id += bondIdDif;
				// Bond ends take the atom offset, while the bond id takes the bond offset.
				nb.firstAtom += atomIdDif;
				nb.secondAtom += atomIdDif;

				bonds.Add( nb.id, nb );
			}

			//	Create copies of s-groups and place to their respective collections
			SGroup sg, nsg;
			foreach ( System.Collections.DictionaryEntry entry in conTable.sgroups )
			{
				sg = (SGroup) entry.Value;

				//	Create copy
				nsg = (SGroup) sg.Clone();
				nsg.id += sgroupIdDif;
				// S-group member atoms and crossing bonds are shifted with the atom and bond
				// offsets respectively.
				for ( int j = 0; j < nsg.atoms.Count; j++ )
				{
					nsg.atoms[j] = nsg.atoms[j] + atomIdDif;
				}
				for ( int j = 0; j < nsg.xbonds.Count; j++ )
				{
					nsg.xbonds[j] = nsg.xbonds[j] + bondIdDif;
				}
				if ( nsg is DataSGroup )
				{
					DataSGroup ndg = (DataSGroup) nsg;
					for ( int j = 0; j < ndg.cbonds.Count; j++ )
					{
						ndg.cbonds[j] = ndg.cbonds[j] + bondIdDif;
					}
				}
				if ( nsg is MultipleSGroup )
				{
					MultipleSGroup nmg = (MultipleSGroup) nsg;
					for ( int j = 0; j < nmg.patoms.Count; j++ )
					{
						nmg.patoms[j] += atomIdDif;
					}
				}
				// A parentIndex of 0 means no parent and is not shifted.
				if ( nsg.parentIndex > 0 )
				{
					nsg.parentIndex += sgroupIdDif;
				}
				if ( nsg is BracketedSGroup )
				{
					BracketedSGroup bsg = (BracketedSGroup) nsg;
					for ( int j = 0; j < bsg.sgroupCorrespondences.Count; j++ )
					{
						BracketedSGroup.SGroupCorrespondence sc = (BracketedSGroup.SGroupCorrespondence) bsg.sgroupCorrespondences[j];
						// Zero crossing-bond references mean none and stay zero.
						if ( sc.xb1 > 0 )
						{
							sc.xb1 += bondIdDif;
						}
						if ( sc.xb2 > 0 )
						{
							sc.xb2 += bondIdDif;
						}
						if ( sc.xb3 > 0 )
						{
							sc.xb3 += bondIdDif;
						}
					}
				}
				if ( nsg is SuperatomSGroup )
				{
					SuperatomSGroup ssg = (SuperatomSGroup) nsg;
					foreach ( SuperatomSGroup.CState cState in ssg.cstates )
					{
						if ( cState.xbond > 0 )
						{
							cState.xbond += bondIdDif;
						}
					}
				}

				sgroups.Add( nsg.id, nsg );
			}

			//	Create copies of external n2 bonds and place them to their respective collections
			ExtBond enbond;
			foreach ( ExtBond exb in conTable.extbonds )
			{
				//	Create copy
				enbond = (ExtBond) exb.Clone();
				// A virtual bond refers to two atoms and any other to an existing bond, so only
				// the ids that apply are shifted.
				if ( enbond.VirtualBonding )
				{
					enbond.atomFirstId += atomIdDif;
					enbond.atomSecondId += atomIdDif;
				}
				else
				{
					enbond.bondId += bondIdDif;
				}

				extbonds.Add( enbond );
			}
			//	Create copies of external n2 delocalized bonds and place them to their respective collections
			ExtDelocalized endbond;
			foreach ( ExtDelocalized exdb in conTable.extdelocalizeds )
			{
				//	Create copy
				endbond = (ExtDelocalized) exdb.Clone();
				// The link atom and every linked atom take the atom offset.
				endbond.linkAtomId += atomIdDif;

				for ( int j = 0; j < endbond.LinkedAtomIds.Count; j++ )
				{
					endbond.LinkedAtomIds[j] =
						endbond.LinkedAtomIds[j] + atomIdDif;
				}

				extdelocalizeds.Add( endbond );
			}


			//	STexts will be omited since it will be too hard to determine their position
			// Update chiral flag

			Chiral = ( Chiral || conTable.Chiral );
		}

	#region clonning

		/// <summary>
		/// Clone current CTAB
		/// </summary>
		/// <returns>Copy of CTAB</returns>
		#region ICloneable Members

		public virtual object Clone() {
			ConTable ct = new ConTable();
			foreach ( DictionaryEntry entry in atoms )
			{
				// Elements are cloned one by one under the same keys, so ids stay equal in the
				// copy.
				ct.atoms.Add( (int) entry.Key, ( (Atom) entry.Value ).Clone() );
			}
			foreach ( DictionaryEntry entry in bonds )
			{
				ct.bonds.Add( (int) entry.Key, ( (Bond) entry.Value ).Clone() );
			}
			ct.chiral = chiral;
			ct.ctabName = ctabName;
			ct.ctabVersion = ctabVersion;
			ct.orgString = orgString;
			ct.registryNumber = registryNumber;
			foreach ( RGroupLogic rgl in rgrouplogics )
			{
				ct.rgrouplogics.Add( rgl.Clone() );
			}
			foreach ( DictionaryEntry entry in sgroups )
			{
				ct.sgroups.Add( (int) entry.Key, ( (System.ICloneable) entry.Value ).Clone() );
			}
			foreach ( ExtBond exb in extbonds )
			{
				ct.extbonds.Add( exb.Clone() );
			}
			foreach ( ExtDelocalized exb in extdelocalizeds )
			{
				ct.extdelocalizeds.Add( exb.Clone() );
			}
			foreach ( SText st in stexts )
			{
				ct.stexts.Add( st.Clone() );
			}
			ct.stoichiometryFactor = stoichiometryFactor;
			return ct;
		}

		#endregion
		#endregion

		#region Nested types

		/// <summary>
		/// Text object
		/// </summary>
		public class SText : ICloneable
		{
			/// <summary>
			/// Position of text
			/// </summary>
			internal Point pos;

			/// <summary>
			/// Text
			/// </summary>
			internal string text;

			/// <summary>
			/// Constructor
			/// </summary>
			public SText()
			{
				pos = new Point();
			}

			/// <summary>
			/// Position of text relative to bottom left corner of image
			/// </summary>
			public Point Position
			{
				get
				{
					return pos;
				}
				set
				{
					pos = value;
				}
			}

			/// <summary>
			/// Text
			/// </summary>
			public string Text
			{
				get
				{
					return text;
				}
				set
				{
					text = value;
				}
			}

			/// <summary>
			/// Copy it
			/// </summary>
			/// <returns></returns>
			#region ICloneable Members

			public virtual object Clone()
			{
				SText st = new SText();
				st.pos = pos;
				st.text = text;
				return st;
			}

			#endregion
		}

		/// <summary>
		/// R-Group logic
		/// </summary>
		public class RGroupLogic : ICloneable
		{
			/// <summary>
			/// R group number
			/// </summary>
			internal int r;

			/// <summary>
			/// Occurence
			/// </summary>
			internal int i;

			/// <summary>
			/// Rest H
			/// </summary>
			internal bool h;

			/// <summary>
			/// Occurence required
			/// </summary>
			internal string occurenceRequired;

			/// <summary>
			/// Constructor
			/// </summary>
			public RGroupLogic()
			{
				r = 0;
				i = 0;
				h = false;
				// The value starts empty, not null.
				occurenceRequired = "";
			}

			/// <summary>
			/// R group number
			/// </summary>
			public int RGroupNumber
			{
				get
				{
					return r;
				}
			}

			/// <summary>
			/// Occurence to satisfy
			/// </summary>
			public int ToSatisfy
			{
				get
				{
					return i;
				}
			}

			/// <summary>
			/// Rest H
			/// </summary>
			public bool RestH
			{
				get
				{
					return h;
				}
			}

			/// <summary>
			/// Occurence required
			/// </summary>
			public string OccurenceRequired
			{
				get
				{
					return occurenceRequired;
				}
			}

            public virtual object Clone()
            {
                RGroupLogic rgl = new RGroupLogic();
                rgl.h = h;
                rgl.i = i;
                rgl.occurenceRequired = occurenceRequired;
                rgl.r = r;
                return rgl;
            }

		}
		#endregion
	}
}
