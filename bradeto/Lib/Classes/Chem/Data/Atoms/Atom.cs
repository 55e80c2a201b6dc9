using System;
using System.Collections;
using bradeto.Lib.Classes.Math.Math3D;

namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
	/// <summary>
	/// Base class for handling atom data. An atom can be a usual PSE
	/// atom or a more special atom used in a query molecule, such as a R-group atom.
	/// For high performance purposes the atom members are  declared as internal and not
	/// as private.
	/// </summary>
	public abstract class Atom : ICloneable
	{
		/// <summary>
		/// Atom types
		/// </summary>
		public enum AtomTypes
		{
			/// <summary>PSE atom</summary>
			PSEAtom,
			/// <summary>Usual atom</summary>
			NonPSEAtom,
			/// <summary>Query atom</summary>
			QueryAtom,
			/// <summary>Atom list</summary>
			AtomList,
			/// <summary>R-group atom</summary>
			RGroupAtom,
			/// <summary>Lone pair atom</summary>
			LonePairAtom,
			/// <summary>Star atom (no specified element)</summary>
			StarAtom
		};
		/// <summary>
		/// Attachment points
		/// </summary>
		public enum AttachmentPoints
		{
			/// <summary>First and second</summary>
			FirstAndSecond,
			/// <summary>Unspecified</summary>
			Unspecified,
			/// <summary>First only</summary>
			FirstOnly,
			/// <summary>Second only</summary>
			SecondOnly		
		};
		/// <summary>
		/// Inversion, prohibition/retention of an atom at a query substructure search
		/// </summary>
		public enum InvRetConfigs
		{
			/// <summary>Neither inversion nor retention</summary>
			None,
			/// <summary>Inverting</summary>
			Inverted,
			/// <summary>Retaining</summary>
			Retained
		};
		/// <summary>
		/// Radical types
		/// </summary>
		public enum RadicalTypes
		{
			/// <summary>Not a radical</summary>
			None,
			/// <summary>Singlet radical</summary>
			Singlet,
			/// <summary>Doublet radical</summary>
			Doublet,
			/// <summary>Tripet radical</summary>
			Triplet
		};
		/// <summary>
		/// Stereo boxes considering
		/// </summary>
		public enum StereoBoxes
		{
			/// <summary>Ignore the box</summary>
			Ignore,
			/// <summary>Consider the box</summary>
			Consider
		};
		/// <summary>
		/// Stereo paritities
		/// </summary>
		public enum StereoParities
		{
			/// <summary>Not a stereo center</summary>
			NotStereo,
			/// <summary>Odd parity</summary>
			Odd,
			/// <summary>Even parity</summary>
			Even,
			/// <summary>Either or unmarked stereo center</summary>
			EitherOrUmarked
		};
		/// <summary>
		/// A connection from an atom to a neighbored atom
		/// </summary>
		public class Connection : ICloneable
		{
			/// <summary>
			/// Creates a new Connection object
			/// </summary>
			/// <param name="atomID">Atom ID of the connected atom</param>
			/// <param name="bondID">Bond ID of the bond which connects the atoms</param>
			/// <param name="bondType">Bond type of this bond</param>
			public Connection(int atomID, int bondID, Data.Bonds.Bond.BondTypes bondType)
			{
				this.atomID = atomID;
				this.bondID = bondID;
				this.bondType = bondType;
			}
			/// <summary>
			/// AtomID of the connected atom
			/// </summary>
			public int AtomID
			{
				get {return atomID;}
			}
			/// <summary>
			/// BondID of the bond which connects the atoms
			/// </summary>
			public int BondID
			{
				get {return bondID;}
			}
			/// <summary>
			/// Bond type of this bond
			/// </summary>
			public Data.Bonds.Bond.BondTypes BondType
			{
				get {return bondType;}
			}
			/// <summary>
			/// Clone of the object
			/// </summary>
			/// <returns>The clone of the object</returns>
			public object Clone()
			{	
				// A connection holds only value fields, so a new instance with the same values is
				// a full copy.
				return new Connection(this.atomID, this.bondID, this.bondType);
			}
			#region internal members
			internal int atomID;
			internal int bondID;
			internal bradeto.Lib.Classes.Chem.Data.Bonds.Bond.BondTypes bondType;
			#endregion
		}
		/// <summary>
		/// Extended attachment point abbreviation item
		/// </summary>
		public class Abbreviation : ICloneable
		{
			/// <summary>
			/// Extended attachment point abbreviation item
			/// </summary>
			public Abbreviation(int p, string label)
			{
				this.p = p;
				this.label = label;
			}
			/// <summary>Position of the abbreviation</summary>
			public int P
			{
				get {return this.p;}
			}
			/// <summary>The abbreviation</summary>
			public string Label
			{
				get {return this.label;}
				set {this.label = value;}
			}
			/// <summary>
			/// Clone for the Abbreviation object
			/// </summary>
			/// <returns>A cloned Abbreviation</returns>
			public object Clone()
			{
				// The label string is shared with the copy. P is fixed after construction, and
				// only Label can change.
				return new Abbreviation(this.p, this.label);
			}
			#region internal members
			internal int p;
			internal string label;
			#endregion
		}
		/// <summary>
		/// An atom may be a link node atom
		/// </summary>
		public class LinkNode : ICloneable
		{
			/// <summary>
			/// Internal, so link nodes are created only inside this assembly. Repeats can change
			/// afterwards, but B and C cannot.
			/// </summary>
			internal LinkNode(int repeats, int b, int c)
			{
				this.repeats = repeats;
				this.b = b;
				this.c = c;
			}
			/// <summary>
			/// Number of repeater pattern of the link node
			/// </summary>
			public int Repeats
			{
				get {return this.repeats;}
				set{this.repeats = value;}
			}
			/// <summary>
			/// B value of the link node
			/// </summary>
			public int B
			{
				get {return this.b;}
			}
			/// <summary>
			/// Atom ID of the last atom of a link node.
			/// </summary>
			public int C
			{
				get {return this.c;}
			}
			/// <summary>
			/// Clone for the LinkNode object
			/// </summary>
			/// <returns>A cloned LinkNode</returns>
			public object Clone()
			{				
				return new LinkNode(this.repeats, this.b, this.c);
			}
			#region internal members
			internal int repeats;
			internal int b;
			internal int c;
			#endregion
		}
		internal Atom()
		{
			// -1 marks an atom that has no ID in a connection table yet.
			this.id = -1;
		}
		/// <summary>
		/// Clone for the Atom object
		/// </summary>
		/// <returns>A cloned Atom</returns>
		public virtual object Clone()
		{			
			// CreateInstance(Type) uses the public parameterless constructor, so every concrete
			// subclass needs one or Clone throws.
			Atom atom = (Atom) System.Activator.CreateInstance(GetType());
			atom.abbr = (this.abbr == null) ? null : (Abbreviation) this.abbr.Clone();
			atom.AtomAlias = this.atomAlias;
			atom.atomMappingNumber = this.atomMappingNumber;
			atom.AtomValue = this.atomValue;
			atom.attachmentPoint = this.attachmentPoint;
			atom.charge = this.charge;
			// Each Connection is cloned, so edits to the copy's neighbour list do not reach the
			// original.
			foreach (Atom.Connection connection in this.connectedAtoms)
				atom.connectedAtoms.Add(connection.Clone());
			atom.exactChange = this.exactChange;
			// The ID is copied as well. A caller adding the clone as a separate atom must assign a
			// new one, as Node.AddDuplication does.
			atom.id = this.id;
			atom.invRetConfig = this.invRetConfig;
			atom.isotope = this.isotope;
			atom.linkNode = (this.linkNode == null) ? null : (LinkNode) this.linkNode.Clone();
			atom.pos = this.pos;
			atom.querySubstCount = this.querySubstCount;
			atom.radicalType = this.radicalType;
			atom.reqHydrogenCount = this.reqHydrogenCount;
			atom.ringBondCount = this.ringBondCount;
			atom.stereoBox = this.stereoBox;
			atom.stereoParity = this.stereoParity;
			atom.unsaturated = this.unsaturated;
			atom.valence = this.valence;
			return atom;
		}
		#region internal members
		internal AtomTypes atomType;
		internal int id;
		internal Point pos;
		internal int atomMappingNumber;
		internal int charge;
		internal RadicalTypes radicalType;
		internal StereoParities stereoParity;
		internal int isotope;
		internal int valence;
		internal int reqHydrogenCount;
		internal StereoBoxes stereoBox;
		internal InvRetConfigs invRetConfig;
		internal bool exactChange;
		internal int querySubstCount;
		internal bool unsaturated;
		internal int ringBondCount;
		internal string atomAlias = null;
		internal string atomValue = null;
		internal Abbreviation abbr = null; 
		internal LinkNode linkNode = null; 
		internal AttachmentPoints attachmentPoint = AttachmentPoints.Unspecified;
		internal ArrayList connectedAtoms = new ArrayList();
		#endregion
		
		/// <summary>
		/// Type of the atom
		/// </summary>
		public AtomTypes AtomType
		{
			get {return this.atomType;}
		} 
		/// <summary>
		/// The unique ID of the atom in the contable resides in.
		/// </summary>
		public int ID
		{
			get {return this.id;}
		}
		/// <summary>
		/// Position of the atom.
		/// </summary>
		public Math.Math3D.Point Position
		{
			get {return this.pos;}
			set {this.pos = value;}
		}
		/// <summary>
		/// Atom mapping number for a reaction atom\n
		/// Valid only from 0 to 999
		/// </summary>
		public int AtomMappingNumber
		{
			get {return this.atomMappingNumber;}
			set {this.atomMappingNumber = value;}
		}
		/// <summary>
		/// Charge of the atom
		/// </summary>
		public int Charge
		{
			get {return this.charge;}
			set {this.charge = value;}
		}
		/// <summary>
		/// Type of the radical
		/// </summary>
		public RadicalTypes RadicalType
		{
			get {return this.radicalType;}
			set {this.radicalType = value;}
		}
		/// <summary>
		/// Stereo parity of the atom
		/// </summary>
		public StereoParities StereoParity
		{
			get {return this.stereoParity;}
			set {this.stereoParity = value;}
		}
		/// <summary>
		/// Isotope designation. E.g. deuterium D, because H would be then 1H\n
		/// Valid only 0 or positive values
		/// </summary>
		public int Isotope
		{
			get {return this.isotope;}
			set 
			{
				// 0 is accepted; only negatives are rejected.
				if (value < 0) throw new ArgumentOutOfRangeException("value", value, 
										   "value must be >= 0");
				this.isotope = value;
			}
		}
		/// <summary>
		/// Valence of the atom, -1 means zero valence. Maximally 14 at CTAB\n
		/// Valid only -1 and positive values
		/// </summary>
		public int Valence
		{
			get {return this.valence;}
			set 
			{
				// -1 is accepted and HydrogenCount reads it as zero valence, while 0 leaves the
				// valence unspecified.
				if (value < -1) throw new ArgumentOutOfRangeException("value", value, 
										  "Value must be >= -1");
				this.valence = value;
			}
		}
		/// <summary>
		/// Explicitly given number of hydrogen atoms at query search\n
		/// Valid only -1 and positive values
		/// </summary>
		public int RequestedHydrogenCount
		{
			get {return this.reqHydrogenCount;}
			set 
			{
				// Accepts -1 and above, and any non-zero value takes precedence in HydrogenCount.
				if (value < -1) throw new ArgumentOutOfRangeException("value", value, 
													  "Value must be >= -1");
				this.reqHydrogenCount = value;
			}
		}
		/// <summary>
		/// Stereo box considering for this atom
		/// </summary>
		public StereoBoxes ConsiderStereoConfig
		{
			get {return this.stereoBox;}
			set {this.stereoBox = value;}
		}
		/// <summary>
		/// Inverting or retaining of this atom
		/// </summary>
		public InvRetConfigs InvRetConfiguration
		{
			get {return this.invRetConfig;}
			set {this.invRetConfig = value;}
		}
		/// <summary>
		/// This atom must be changed not more than the number
		/// of atoms in the query atom block
		/// </summary>
		public bool ExactChange
		{
			get {return this.exactChange;}
			set {this.exactChange = value;}
		}
		/// <summary>
		/// Number of substituents\n
		/// Valid only -2 to 7
		/// </summary>
		public int QuerySubstitutionCount
		{
			get {return this.querySubstCount;}
			set 
			{
				// Both bounds are inclusive.
				if (value < - 2 || value > 7) throw new ArgumentOutOfRangeException("value", value, 
										  "QuerySubstituionCount must be in the range from -2 to 7");
				this.querySubstCount = value;
			}
		}
		/// <summary>
		/// This atom must be unsaturated at query atoms.
		/// </summary>
		public bool Unsaturated
		{
			get {return this.unsaturated;}
			set {this.unsaturated = value;}
		}
		/// <summary>
		/// Number of ring members\n
		/// Valid only -2 to 5
		/// </summary>
		public int RingBondCount
		{
			get {return this.ringBondCount;}
			set 
			{
				// Both bounds are inclusive.
				if (value < - 2 || value > 5) throw new ArgumentOutOfRangeException("value", value, 
										  "RingBondCount must be in the range from -2 to 5");
				this.ringBondCount = value;
			}
		}
		/// <summary>
		/// The string of an atomAlias
		/// </summary>
		public string AtomAlias
		{
			get {return this.atomAlias;}
			set {this.atomAlias = value;}
		}
		/// <summary>
		/// The string of the atom value
		/// </summary>
		public string AtomValue
		{
			get {return this.atomValue;}
			set {this.atomValue = value;}
		}
		/// <summary>
		/// Extended attachment Point for a superatom type
		/// </summary>
		public Abbreviation GroupAbbreviation
		{
			get {return this.abbr;}
		}
		/// <summary>
		/// Link node properties of the atom
		/// </summary>
		public LinkNode LinkNodeAtom
		{
			get {return this.linkNode;}
		}
		/// <summary>
		/// Attachment point
		/// </summary>
		public AttachmentPoints AttachmentPoint
		{
			get {return this.attachmentPoint;}
			set {this.attachmentPoint = value;}
		}
		/// <summary>
		/// Number of connected atoms
		/// </summary>
		public int ConnectedAtomCount
		{
			get {return this.connectedAtoms.Count;}
		}
		/// <summary>
		/// The connection of the connected atom number index
		/// </summary>
		/// <param name="index">Index of the atom connection</param>
		/// <returns>A Connection object</returns>
		public Connection GetConnection(int index)
		{
			// An index outside 0 to ConnectedAtomCount - 1 makes the ArrayList indexer throw
			// ArgumentOutOfRangeException.
			return (Connection)this.connectedAtoms[index];		
		}
		/// <summary>
		/// Is this atom connected to the atom which has the id atomID
		/// </summary>
		/// <param name="atomID">The atom ID to be tested</param>
		/// <returns>True: Is connected, False: Otherwise</returns>
		public bool IsConnectedTo(int atomID)
		{
			// Linear scan over the connections that stops at the first match.
			foreach (Connection con in this.connectedAtoms)
			{
				if (con.AtomID == atomID)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Does this query atom contain query features in a CTAB
		/// </summary>
		public virtual bool QueryFeaturesPresent
		{
			get 
			{
				// Only a requested count above 0 counts as a query feature. Any non-zero
				// substitution or ring bond count counts, negatives included.
				if (this.reqHydrogenCount > 0) return true;
				if (this.stereoBox != StereoBoxes.Ignore) return true;
				if (this.exactChange) return true;
				if (this.querySubstCount != 0) return true;
				if (this.unsaturated) return true;
				if (this.ringBondCount != 0) return true;
				if (this.linkNode != null) return true;
				return false;
			}
		} 
		/// <summary>
		/// Amount of hydrogen atoms
		/// </summary>
		public virtual int? HydrogenCount
		{
			get 
			{
				// An explicit requested count wins. Otherwise the count is valence minus the bond
				// order sum, e.g. valence 4 with one double and one single bond gives 4 - 3 = 1.
				// Valence 0 means unknown and yields null, and -1 (zero valence) yields 0.
				if (this.reqHydrogenCount != 0) return this.reqHydrogenCount;
				if (this.valence != 0)
				{
					if (this.valence == -1) return 0; // zero valence
					int hCount = this.valence;
					hCount -= BondCount;
					// More bond orders than the valence gives null rather than a negative count.
					if (hCount < 0) return null;
					return hCount;
				}
				return null;
			}
		}
		private int deuteriumCount;
		/// <summary>
		/// Number of deuteriums
		/// </summary>
		public virtual int DeuteriumCount
		{
			get{return this.deuteriumCount;}
			set{this.deuteriumCount=value;}
		}
		
		private int tritiumCount;
		/// <summary>
		/// Number of tritiums
		/// </summary>
		public virtual int TritiumCount
		{
			get{return this.tritiumCount;}
			set{this.tritiumCount=value;}
		}
		/// <summary>
		/// Atom mass
		/// </summary>
		public virtual double Mass
		{
			get 
			{
				// The base class returns the isotope number, and derived types can override this
				// virtual member.
				return this.isotope;
			}
		}
		/// <summary>
		/// Atom mass including hydrogens
		/// </summary>
		public virtual double MassWithHydrogens
		{	
			get 
			{
				// A null hydrogen count adds nothing, and each hydrogen adds PSE.GetAtomMass(1).
				// Example: Mass 12 with HydrogenCount 3 gives 12 + 3 * GetAtomMass(1).
				return this.Mass + ((this.HydrogenCount ?? 0) * PSE.GetAtomMass(1));
			}
		}
		/// <summary>
		/// Number of bonds. The number of bonds is less than or equal to the number of
		/// connected atoms
		/// </summary>
		public virtual int BondCount
		{
			get
			{
				// Sums bond orders: single 1, double 2, triple 3, every other type 1. The result
				// is therefore at least ConnectedAtomCount; one double and two single connections
				// give 4.
				int count = 0;
				foreach(Connection con in connectedAtoms)
				{
					switch (con.BondType)
					{
						case bradeto.Lib.Classes.Chem.Data.Bonds.Bond.BondTypes.Single: 
							count++;
							break;
						case bradeto.Lib.Classes.Chem.Data.Bonds.Bond.BondTypes.Double: 
							count += 2;
							break;
						case bradeto.Lib.Classes.Chem.Data.Bonds.Bond.BondTypes.Triple: 
							count += 3;
							break;
						default: 
							count ++;
							break;
					}
				}
				return count;
			}
		}
	}
}
