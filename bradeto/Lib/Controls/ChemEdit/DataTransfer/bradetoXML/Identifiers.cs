#region Using directives

using System;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML
{
	/// <summary>
	/// Contains all required identifiers for the bradetoXML Language. This is defined
	/// down to a level of detail where defaults are required (i.e. where XML
	/// deserialization may or may not create default values). However, mandatory
	/// values are completely mentioned.
	/// </summary>
	internal static class Identifiers
	{
		/// <summary>
		/// Identifiers for main node and version.
		/// </summary>
		public static class JalviMexSketch
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "jalvimexsketch";
			/// <summary>
			/// Version attribute.
			/// </summary>
			public static readonly string VersionAttribute = "version";
		}

		/// <summary>
		/// Identifiers that are used for several classes.
		/// </summary>
		public static class Common
		{
			/// <summary>
			/// ID attribute (mandatory)
			/// </summary>
			public static readonly string IDAttribute = "id";
			/// <summary>
			/// Identifiers for System.Drawing.PointF.
			/// </summary>
			public static class PointF
			{
				/// <summary>
				/// X attribute.
				/// </summary>
				public static readonly string X = "x";
				/// <summary>
				/// Y attribute.
				/// </summary>
				public static readonly string Y = "y";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Classes.Math.VectorF"/>.
			/// </summary>
			public static class VectorF
			{
				/// <summary>
				/// X attribute.
				/// </summary>
				public static readonly string X = "x";
				/// <summary>
				/// Y attribute.
				/// </summary>
				public static readonly string Y = "y";
			}
			/// <summary>
			/// Identifiers for System.Drawing.Font.
			/// </summary>
			public static class Font
			{
				/// <summary>
				/// FontFamily element (mandatory).
				/// </summary>
				public static readonly string FontFamily = "font-family";
				/// <summary>
				/// GraphicsUnit element (mandatory).
				/// </summary>
				public static readonly string GraphicsUnit = "graphics-unit";
				/// <summary>
				/// Size element (mandatory).
				/// </summary>
				public static readonly string Size = "size";
				/// <summary>
				/// Style (mandatory).
				/// </summary>
				public static readonly string Style = "style";
			}
			/// <summary>
			/// Identifiers for System.Drawing.Color.
			/// </summary>
			public static class Color
			{
				/// <summary>
				/// Red (mandatory).
				/// </summary>
				public static readonly string Red = "red";
				/// <summary>
				/// Green (mandatory)
				/// </summary>
				public static readonly string Green = "green";
				/// <summary>
				/// Blue (mandatory)
				/// </summary>
				public static readonly string Blue = "blue";
				/// <summary>
				/// Alpha/transparency (mandatory).
				/// </summary>
				public static readonly string Alpha = "alpha";
			}
		}

		/// <summary>
		/// Identifiers for all object-related elements.
		/// </summary>
		public static class ObjectElementNames
		{
			/// <summary>
			/// Atom list element name.
			/// </summary>
			public static readonly string AtomList = "atom-list";
			/// <summary>
			/// Non-PSE atom element name.
			/// </summary>
			public static readonly string NonPSEAtom = "non-pse-atom";
			/// <summary>
			/// PSE atom element name.
			/// </summary>
			public static readonly string PSEAtom = "pse-atom";
			/// <summary>
			/// Query atom element name.
			/// </summary>
			public static readonly string QueryAtom = "query-atom";
			/// <summary>
			/// R-group atom element name.
			/// </summary>
			public static readonly string RGroup = "rgroup";
			/// <summary>
			/// Lone pair element name.
			/// </summary>
			public static readonly string LonePair = "lone-pair";
			/// <summary>
			/// Star atom element name.
			/// </summary>
			public static readonly string StarAtom = "star-atom";
			/// <summary>
			/// Bond element name.
			/// </summary>
			public static readonly string Bond = "bond";
			/// <summary>
			/// Component bracket element name.
			/// </summary>
			public static readonly string Component = "component";
			/// <summary>
			/// Copolymer bracket element name.
			/// </summary>
			public static readonly string Copolymer = "compolymer";
			/// <summary>
			/// Multiple bracket element name.
			/// </summary>
			public static readonly string MultipleBracket = "multiple";
			/// <summary>
			/// SRU bracket element name.
			/// </summary>
			public static readonly string SRUBracket = "sru";
			/// <summary>
			/// Standard bracket element name.
			/// </summary>
			public static readonly string StandardBracket = "standard";
			/// <summary>
			/// Standard connectable bracket element name.
			/// </summary>
			public static readonly string StandardConnectableBracket = "standard-connectable";
			/// <summary>
			/// Arrow element name.
			/// </summary>
			public static readonly string Arrow = "arrow";
			/// <summary>
			/// Plus element name.
			/// </summary>
			public static readonly string Plus = "plus";
			/// <summary>
			/// Text element name.
			/// </summary>
			public static readonly string MultiText = "multi-text";
			/// <summary>
			/// Fragment element name.
			/// </summary>
			public static readonly string Fragment = "fragment";
			/// <summary>
			/// Chiral flag element name.
			/// </summary>
			public static readonly string ChiralFlag = "chiral-flag";
			/// <summary>
			/// Metalbond element name.
			/// </summary>
			public static readonly string MetalBond = "metal-bond";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData"/>.
		/// </summary>
		public static class AbstractObjectData
		{
			/// <summary>
			/// Color element name (mandatory).
			/// </summary>
			public static readonly string Color = "color";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractAtomBaseData"/>.
		/// </summary>
		public static class AbstractAtomBaseData
		{
			/// <summary>
			/// Position element name (mandatory).
			/// </summary>
			public static readonly string Position = "position";
			/// <summary>
			/// Hot spot (mandatory).
			/// </summary>
			public static readonly string HotSpot = "hot-spot";
			/// <summary>
			/// Fragment ID element name (mandatory).
			/// </summary>
			public static readonly string Fragment = "fragment";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractPropAtomBaseData"/>.
		/// </summary>
		public static class AbstractPropAtomBaseData
		{
			/// <summary>
			/// AtomAtomMappingNumber element name (mandatory).
			/// </summary>
			public static readonly string AtomAtomMappingNumber = "atom-atom-mapping-number";
			/// <summary>
			/// Charge element name (mandatory).
			/// </summary>
			public static readonly string Charge = "charge";
			/// <summary>
			/// ExactChange element name (mandatory).
			/// </summary>
			public static readonly string ExactChange = "exact-change";
			/// <summary>
			/// InvRetConfig element name (mandatory).
			/// </summary>
			public static readonly string InvRetConfig = "inv-ret-config";
			/// <summary>
			/// Istotope element name (mandatory).
			/// </summary>
			public static readonly string Isotope = "isotope";
			/// <summary>
			/// LocalHydrogenCount element name (mandatory).
			/// </summary>
			public static readonly string LocalHydrogenCount = "local-hydrogen-count";
			/// <summary>
			/// LocalDeuteriumCount element name (mandatory).
			/// </summary>
			public static readonly string LocalDeuteriumCount = "local-deuterium-count";
			/// <summary>
			/// LocalTritiumCount element name (mandatory).
			/// </summary>
			public static readonly string LocalTritiumCount = "local-tritium-count";
			/// <summary>
			/// NoImplicitH element name (mandatory).
			/// </summary>
			public static readonly string NoImplicitH = "no-implicit-h";
			/// <summary>
			/// RadicalType element name (mandatory).
			/// </summary>
			public static readonly string RadicalType = "radical-type";
			/// <summary>
			/// RingBondCount element name (mandatory).
			/// </summary>
			public static readonly string RingBondCount = "ring-bond-count";
			/// <summary>
			/// SubstitutionCount element name (mandatory).
			/// </summary>
			public static readonly string SubstitutionCount = "substitution-count";
			/// <summary>
			/// Unsaturated element name (mandatory).
			/// </summary>
			public static readonly string Unsaturated = "unsaturated";
			/// <summary>
			/// Valence element name (mandatory).
			/// </summary>
			public static readonly string Valence = "valence";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractPropAtomBaseData.InvRetConfig"/>.
			/// </summary>
			public static class InvRetConfigs
			{
				/// <summary>
				/// inverted
				/// </summary>
				public static readonly string Inverted = "inverted";
				/// <summary>
				/// retained
				/// </summary>
				public static readonly string Retained = "retained";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
			}
			/// <summary>
			/// Identifiers for Bradeto.Chemistry.Data.RadicalType.
			/// </summary>
			public static class RadicalTypes
			{
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
				/// <summary>
				/// singlet
				/// </summary>
				public static readonly string Singlet = "singlet";
				/// <summary>
				/// doublet
				/// </summary>
				public static readonly string Doublet = "doublet";
				/// <summary>
				/// triplet
				/// </summary>
				public static readonly string Triplet = "triplet";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractPropAtomBaseData.RingBondCount"/>.
			/// </summary>
			public static class RingBondCounts
			{
				/// <summary>
				/// as-drawn
				/// </summary>
				public static readonly string AsDrawn = "as-drawn";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
				/// <summary>
				/// one
				/// </summary>
				public static readonly string One = "one";
				/// <summary>
				/// two
				/// </summary>
				public static readonly string Two = "two";
				/// <summary>
				/// three
				/// </summary>
				public static readonly string Three = "three";
				/// <summary>
				/// four-or-more
				/// </summary>
				public static readonly string FourOrMore = "four-or-more";
				/// <summary>
				/// five-or-more
				/// </summary>
				public static readonly string FiveOrMore = "five-or-more";
				/// <summary>
				/// default
				/// </summary>
				public static readonly string Default = "default";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractPropAtomBaseData.SubstitutionCount"/>.
			/// </summary>
			public static class SubstitutionCounts
			{
				/// <summary>
				/// as-drawn
				/// </summary>
				public static readonly string AsDrawn = "as-drawn";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
				/// <summary>
				/// one
				/// </summary>
				public static readonly string One = "one";
				/// <summary>
				/// two
				/// </summary>
				public static readonly string Two = "two";
				/// <summary>
				/// three
				/// </summary>
				public static readonly string Three = "three";
				/// <summary>
				/// four
				/// </summary>
				public static readonly string Four = "four";
				/// <summary>
				/// five
				/// </summary>
				public static readonly string Five = "five";
				/// <summary>
				/// six-or-more
				/// </summary>
				public static readonly string SixOrMore = "six-or-more";
				/// <summary>
				/// seven-or-more
				/// </summary>
				public static readonly string SevenOrMore = "seven-or-more";
				/// <summary>
				/// default
				/// </summary>
				public static readonly string Default = "default";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomListData"/>.
		/// </summary>
		public static class AtomListData
		{
			/// <summary>
			/// AtomListType element name (mandatory).
			/// </summary>
			public static readonly string AtomListType = "type";
			/// <summary>
			/// AtomListMembers element name (mandatory).
			/// </summary>
			public static readonly string AtomListMembers = "members";
			/// <summary>
			/// AtomListMember element name (mandatory).
			/// </summary>
			public static readonly string AtomListMember = "item";
			/// <summary>
			/// Identifiers for and values for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomListData.ATOMLIST_TYPES"/>.
			/// </summary>
			public static class AtomListTypes
			{
				/// <summary>
				/// not-list
				/// </summary>
				public static readonly string NotList = "not-list";
				/// <summary>
				/// normal
				/// </summary>
				public static readonly string Normal = "normal";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.NonPSEAtomData"/>.
		/// </summary>
		public static class NonPSEAtomData
		{
			/// <summary>
			/// AtomSymbol element name (mandatory).
			/// </summary>
			public static string AtomSymbol = "symbol";
		}
		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.PSEAtomData"/>.
		/// </summary>
		public static class PSEAtomData
		{
			/// <summary>
			/// AtomSymbol element name (mandatory).
			/// </summary>
			public static readonly string AtomSymbol = "symbol";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomData"/>.
		/// </summary>
		public static class QueryAtomData
		{
			/// <summary>
			/// QueryAtomType element name (mandatory).
			/// </summary>
			public static string QueryAtomType = "type";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomData.QueryAtomType"/>.
			/// </summary>
			public static class QueryAtomTypes
			{
				/// <summary>
				/// any-but-h
				/// </summary>
				public static readonly string AnyButH = "any-but-h";
				/// <summary>
				/// any-but-h-and-c
				/// </summary>
				public static readonly string AnyButHC = "any-but-h-and-c";
				/// <summary>
				/// any-halogen
				/// </summary>
				public static readonly string Halogens = "any-halogen";
				/// <summary>
				/// any-metal
				/// </summary>
				public static readonly string Metals = "any-metal";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RGroupAtomData"/>.
		/// </summary>
		public static class RGroupAtomData
		{
			/// <summary>
			/// RGroupNumber element name (mandatory).
			/// </summary>
			public static readonly string RGroupNumber = "number";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.BondData"/>.
		/// </summary>
		public static class BondData
		{
			/// <summary>
			/// FirstAtomID element name (mandatory).
			/// </summary>
			public static readonly string FirstAtomID = "first-atom-id";
			/// <summary>
			/// SecondAtomID element name (mandatory).
			/// </summary>
			public static readonly string SecondAtomID = "second-atom-id";
			/// <summary>
			/// BondType element name (mandatory).
			/// </summary>
			public static readonly string BondType = "type";
			/// <summary>
			/// Topology element name (mandatory).
			/// </summary>
			public static readonly string Topology = "topology";
			/// <summary>
			/// ReactingCenterStatus element name (mandatory).
			/// </summary>
			public static readonly string ReactingCenterStatus = "reacting-center-status";
			/// <summary>
			/// HotSpot element name (mandatory).
			/// </summary>
			public static readonly string HotSpot = "hot-spot";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.BondData.BondType"/>.
			/// </summary>
			public static class BondTypes
			{
				/// <summary>
				/// single
				/// </summary>
				public static readonly string Single = "single";
				/// <summary>
				/// single-up
				/// </summary>
				public static readonly string SingleUp = "single-up";
				/// <summary>
				/// single-up-hollow
				/// </summary>
				public static readonly string SingleUpHollow = "single-up-hollow";
				/// <summary>
				/// single-up-from-both
				/// </summary>
				public static readonly string SingleUpFromBoth = "single-up-from-both";
				/// <summary>
				/// single-down
				/// </summary>
				public static readonly string SingleDown = "single-down";
				/// <summary>
				/// single-down-from-both
				/// </summary>
				public static readonly string SingleDownFromBoth = "single-down-from-both";
				/// <summary>
				/// single-down-from-both-dashed
				/// </summary>
				public static readonly string SingleDownFromBothDashed = "single-down-from-both-dashed";
				/// <summary>
				/// single-either
				/// </summary>
				public static readonly string SingleEither = "single-either";
				/// <summary>
				/// single-either-from-both
				/// </summary>
				public static readonly string SingleEitherFromBoth = "single-either-from-both";
				/// <summary>
				/// double
				/// </summary>
				public static readonly string Double = "double";
				/// <summary>
				/// double-either
				/// </summary>
				public static readonly string DoubleEither = "double-either";
				/// <summary>
				/// double-pure-unknown
				/// </summary>
				public static readonly string DoublePureUnknown = "double-pure-unknown";
				/// <summary>
				/// triple
				/// </summary>
				public static readonly string Triple = "triple";
				/// <summary>
				/// quadruple
				/// </summary>
				public static readonly string Quadruple = "quadruple";
				/// <summary>
				/// dative
				/// </summary>
				public static readonly string Dative = "dative";
				/// <summary>
				/// aromatic
				/// </summary>
				public static readonly string Aromatic = "aromatic";
				/// <summary>
				/// single-or-aromatic
				/// </summary>
				public static readonly string SingleOrAromatic = "single-or-aromatic";
				/// <summary>
				/// double-or-aromatic
				/// </summary>
				public static readonly string DoubleOrAromatic = "double-or-aromatic";
				/// <summary>
				/// single-or-double
				/// </summary>
				public static readonly string SingleOrDouble = "single-or-double";
				/// <summary>
				/// single-or-triple
				/// </summary>
				public static readonly string SingleOrTriple = "single-or-triple";
				/// <summary>
				/// single-or-quadruple
				/// </summary>
				public static readonly string SingleOrQuadruple = "single-or-quadruple";
				/// <summary>
				/// double-or-triple
				/// </summary>
				public static readonly string DoubleOrTriple = "double-or-triple";
				/// <summary>
				/// double-or-quadruple
				/// </summary>
				public static readonly string DoubleOrQuadruple = "double-or-quadruple";
				/// <summary>
				/// triple-or-quadruple
				/// </summary>
				public static readonly string TripleOrQuadruple = "triple-or-quadruple";
				/// <summary>
				/// single-or-double-or-triple
				/// </summary>
				public static readonly string SingleOrDoubleOrTriple = "single-or-double-or-triple";
				/// <summary>
				/// single-or-double-or-quadruple
				/// </summary>
				public static readonly string SingleOrDoubleOrQuadruple = "single-or-double-or-quadruple";
				/// <summary>
				/// single-or-triple-or-quadruple
				/// </summary>
				public static readonly string SingleOrTripleOrQuadruple = "single-or-triple-or-quadruple";
				/// <summary>
				/// double-or-triple-or-quadruple
				/// </summary>
				public static readonly string DoubleOrTripleOrQuadruple = "double-or-triple-or-quadruple";
				/// <summary>
				/// single-or-double-or-triple-or-quadruple
				/// </summary>
				public static readonly string SingleOrDoubleOrTripleOrQuadruple = "single-or-double-or-triple-or-quadruple";
				/// <summary>
				/// any
				/// </summary>
				public static readonly string Any = "any";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.BondData.Topology"/>.
			/// </summary>
			public static class BondTopologies
			{
				/// <summary>
				/// either
				/// </summary>
				public static readonly string Either = "either";
				/// <summary>
				/// chain
				/// </summary>
				public static readonly string Chain = "chain";
				/// <summary>
				/// ring
				/// </summary>
				public static readonly string Ring = "ring";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.BondData.ReactingCenterStatus"/>.
			/// </summary>
			public static class ReactingCenterStati
			{
				/// <summary>
				/// unmarked
				/// </summary>
				public static readonly string Unmarked = "unmarked";
				/// <summary>
				/// not-center
				/// </summary>
				public static readonly string NotCenter = "not-center";
				/// <summary>
				/// center
				/// </summary>
				public static readonly string Center = "center";
				/// <summary>
				/// no-change
				/// </summary>
				public static readonly string NoChange = "no-change";
				/// <summary>
				/// bond-made-or-broken
				/// </summary>
				public static readonly string BondMadeBroken = "bond-made-or-broken";
				/// <summary>
				/// bond-order-changes
				/// </summary>
				public static readonly string BondOrderChanges = "bond-order-changes";
				/// <summary>
				/// bond-made-or-broken-and-order-changes
				/// </summary>
				public static readonly string BondMadeBrokenAndOrderChanges = "bond-made-or-broken-and-order-changes";
				/// <summary>
				/// center-and-bond-made-or-broken
				/// </summary>
				public static readonly string CenterAndBondMadeBroken = "center-and-bond-made-or-broken";
				/// <summary>
				/// center-and-bond-order-changes
				/// </summary>
				public static readonly string CenterAndBondOrderChanges = "center-and-bond-order-changes";
				/// <summary>
				/// center-bond-made-or-broken-and-order-changes
				/// </summary>
				public static readonly string CenterBondMadeBrokenAndBondOrderChanges = "center-bond-made-or-broken-and-order-changes";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.AbstractBracketData"/>.
		/// </summary>
		public static class AbstractBracketData
		{
			/// <summary>
			/// BracketPositions element name (mandatory).
			/// </summary>
			public static readonly string BracketPositions = "positions";
			/// <summary>
			/// top-left
			/// </summary>
			public static readonly string TopLeft = "top-left";
			/// <summary>
			/// bottom-left
			/// </summary>
			public static readonly string BottomLeft = "bottom-left";
			/// <summary>
			/// top-right
			/// </summary>
			public static readonly string TopRight = "top-right";
			/// <summary>
			/// bottom-right
			/// </summary>
			public static readonly string BottomRight = "bottom-right";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.AbstractConnectableBracketData"/>.
		/// </summary>
		public static class AbstractConnectableBracketData
		{
			/// <summary>
			/// Connectivity element name (mandatory).
			/// </summary>
			public static readonly string Connectivity = "connectivity";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.AbstractConnectableBracketData.Connectivity"/>.
			/// </summary>
			public static class Connectivities
			{
				/// <summary>
				/// either-unknown
				/// </summary>
				public static readonly string EU = "either-unknown";
				/// <summary>
				/// head-to-head
				/// </summary>
				public static readonly string HH = "head-to-head";
				/// <summary>
				/// head-to-tail
				/// </summary>
				public static readonly string HT = "head-to-tail";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.ComponentBracketData"/>.
		/// </summary>
		public static class ComponentBracketData
		{
			/// <summary>
			/// ComponentNumber element name (mandatory).
			/// </summary>
			public static readonly string ComponentNumber = "component-number";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.CopolymerBracketData"/>.
		/// </summary>
		public static class CopolymerBracketData
		{
			/// <summary>
			/// CopolymerSubtype element name (mandatory).
			/// </summary>
			public static readonly string CopolymerSubtype = "subtype";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.CopolymerBracketData.CopolymerSubtype"/>.
			/// </summary>
			public static class CopolymerSubtypes
			{
				/// <summary>
				/// alternate
				/// </summary>
				public static readonly string Alternate = "alternate";
				/// <summary>
				/// block
				/// </summary>
				public static readonly string Block = "block";
				/// <summary>
				/// random
				/// </summary>
				public static readonly string Random = "random";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.MultipleBracketData"/>.
		/// </summary>
		public static class MultipleBracketData
		{
			/// <summary>
			/// RepeatCount element name (mandatory).
			/// </summary>
			public static readonly string RepeatCount = "repeat-count";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.SRUBracketData"/>.
		/// </summary>
		public static class SRUBracketData
		{
			/// <summary>
			/// SRULabel element name (optional).
			/// </summary>
			public static readonly string SRULabel = "label";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardBracketData"/>.
		/// </summary>
		public static class StandardBracketData
		{
			/// <summary>
			/// Type element name (mandatory).
			/// </summary>
			public static readonly string BracketType = "type";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardBracketData.BracketType"/>.
			/// </summary>
			public static class StandardBracketTypes
			{
				/// <summary>
				/// generic
				/// </summary>
				public static readonly string Generic = "generic";
				/// <summary>
				/// formulation
				/// </summary>
				public static readonly string Formulation = "formulation";
				/// <summary>
				/// mer
				/// </summary>
				public static readonly string Mer = "mer";
				/// <summary>
				/// mixture
				/// </summary>
				public static readonly string Mixture = "mixture";
				/// <summary>
				/// monomer
				/// </summary>
				public static readonly string Monomer = "monomer";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardConnectableBracketData"/>.
		/// </summary>
		public static class StandardConnectableBracketData
		{
			/// <summary>
			/// Type element name (mandatory).
			/// </summary>
			public static readonly string BracketType = "type";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardConnectableBracketData.BracketType"/>.
			/// </summary>
			public static class StandardConnectableBracketTypes
			{
				/// <summary>
				/// any-polymer
				/// </summary>
				public static readonly string Anypolymer = "any-polymer";
				/// <summary>
				/// crosslink
				/// </summary>
				public static readonly string Crosslink = "crosslink";
				/// <summary>
				/// graft
				/// </summary>
				public static readonly string Graft = "graft";
				/// <summary>
				/// modification
				/// </summary>
				public static readonly string Modification = "modification";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Reactions.ArrowData"/>.
		/// </summary>
		public static class ArrowData
		{
			/// <summary>
			/// ArrowEndPosition element name (mandatory).
			/// </summary>
			public static readonly string ArrowEndPosition = "end-position";
			/// <summary>
			/// ArrowHeadPosition element name (mandatory).
			/// </summary>
			public static readonly string ArrowHeadPosition = "head-position";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Reactions.PlusData"/>.
		/// </summary>
		public static class PlusData
		{
			/// <summary>
			/// PlusPosition element name (mandatory).
			/// </summary>
			public static readonly string PlusPosition = "plus-position";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.MultiTextData"/>.
		/// </summary>
		public static class MultiTextData
		{
			/// <summary>
			/// Content element name (mandatory).
			/// </summary>
			public static readonly string Content = "content";
			/// <summary>
			/// Position element name (mandatory).
			/// </summary>
			public static readonly string Position = "position";
			/// <summary>
			/// XAlignment element name (mandatory).
			/// </summary>
			public static readonly string XAlignment = "x-alignment";
			/// <summary>
			/// YAlignment element name (mandatory).
			/// </summary>
			public static readonly string YAlignment = "y-alignment";
			/// <summary>
			/// Font element name (mandatory).
			/// </summary>
			public static readonly string Font = "font";
			/// <summary>
			/// Width element name (mandatory).
			/// </summary>
			public static readonly string Width = "width";
			/// <summary>
			/// Orientation element name (mandatory).
			/// </summary>
			public static readonly string Orientation = "orientation";
			/// <summary>
			/// AutoSize element name (mandatory).
			/// </summary>
			public static readonly string AutoSize = "auto-size";
			/// <summary>
			/// BackgroundColor element name (mandatory).
			/// </summary>
			public static readonly string BackgroundColor = "background-color";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.TextData.XAlignment"/>.
			/// </summary>
			public static class XAlignments
			{
				/// <summary>
				/// left
				/// </summary>
				public static readonly string Left = "left";
				/// <summary>
				/// center
				/// </summary>
				public static readonly string Center = "center";
				/// <summary>
				/// right
				/// </summary>
				public static readonly string Right = "right";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.TextData.YAlignment"/>.
			/// </summary>
			public static class YAlignments
			{
				/// <summary>
				/// top
				/// </summary>
				public static readonly string Top = "top";
				/// <summary>
				/// center
				/// </summary>
				public static readonly string Center = "center";
				/// <summary>
				/// base
				/// </summary>
				public static readonly string Base = "base";
				/// <summary>
				/// bottom
				/// </summary>
				public static readonly string Bottom = "bottom";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Fragments.FragmentData"/>.
		/// </summary>
		public static class FragmentData
		{
			/// <summary>
			/// ChiralClassification element name (mandatory).
			/// </summary>
			public static readonly string ChiralClassification = "chiral-classification";
			/// <summary>
			/// GeometricClassification element name (mandatory).
			/// </summary>
			public static readonly string GeometricClassification = "geometric-classification";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Fragments.FragmentData.ChiralClassification"/>.
			/// </summary>
			public static class ChiralClassifications
			{
				/// <summary>
				/// Abs
				/// </summary>
				public static readonly string Abs = "abs";
				/// <summary>
				/// Abs unk
				/// </summary>
				public static readonly string AbsUnk = "abs-unk";
				/// <summary>
				/// Dia
				/// </summary>
				public static readonly string Dia = "dia";
				/// <summary>
				/// Rac
				/// </summary>
				public static readonly string Rac = "rac";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Fragments.FragmentData.GeometricClassification"/>.
			/// </summary>
			public static class GeometricClassifications
			{
				/// <summary>
				/// dia
				/// </summary>
				public static readonly string Dia = "dia";
				/// <summary>
				/// geo
				/// </summary>
				public static readonly string Geo = "geo";
				/// <summary>
				/// geo-unk
				/// </summary>
				public static readonly string GeoUnk = "geo-unk";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.ChiralFlags.ChiralFlagData"/>.
		/// </summary>
		public static class ChiralFlagData
		{
			/// <summary>
			/// Position element name (mandatory).
			/// </summary>
			public static readonly string Position = "position";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds.MetalBondData"/>.
		/// </summary>
		public static class MetalBondData
		{
			/// <summary>
			/// LinkAtomID element name (mandatory).
			/// </summary>
			public static readonly string LinkAtomID = "link-atom-id";
			/// <summary>
			/// ContainedAtoms element name (mandatory).
			/// </summary>
			public static readonly string ContainedAtoms = "contained-atoms";
			/// <summary>
			/// AtomID element name (mandatory).
			/// </summary>
			public static readonly string AtomID = "atom-id";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.Atoms.AtomBlockExport"/>.
		/// </summary>
		public static class AtomBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "atom-block";
			/// <summary>
			/// PSE atom identifiers.
			/// </summary>
			public static readonly string PSEAtom = "pse-atom";
			/// <summary>
			/// AtomSymbol element name (mandatory).
			/// </summary>
			public static readonly string PSEAtomSymbol = "symbol";
			/// <summary>
			/// Query atom identifier.
			/// </summary>
			public static readonly string QueryAtom = "query-atom";
			/// <summary>
			/// QueryAtomType element name (mandatory).
			/// </summary>
			public static readonly string QueryAtomType = "type";
			/// <summary>
			/// Non-PSE atom identifier.
			/// </summary>
			public static readonly string NonPSEAtom = "non-pse-atom";
			/// <summary>
			/// Non-PSE atom symbol (mandatory).
			/// </summary>
			public static readonly string NonPSEAtomSymbol = "symbol";
			/// <summary>
			/// Atom list atom identifier.
			/// </summary>
			public static readonly string AtomList = "atom-list";

			/// <summary>
			/// The AtomBaseData Identifier.
			/// </summary>
			public static readonly string AtomBaseData = "base-data";
			/// <summary>
			/// The AtomBaseProperties Identifier.
			/// </summary>
			public static readonly string AtomBaseProperties = "base-properties";

			/// <summary>
			/// AtomListType Identifier.
			/// </summary>
			public static readonly string AtomListType = "type";
			/// <summary>
			/// AtomListMembers Identifier.
			/// </summary>
			public static readonly string AtomListMembers = "members";
			/// <summary>
			/// AtomListMember Identifier.
			/// </summary>
			public static readonly string AtomListMember = "item";
			/// <summary>
			/// R-group atom identifier.
			/// </summary>
			public static readonly string RGroup = "rgroup";
			/// <summary>
			/// R-group number (mandatory).
			/// </summary>
			public static readonly string RGroupNumber = "number";
			/// <summary>
			/// Lone pair identifier.
			/// </summary>
			public static readonly string LonePair = "lone-pair";
			/// <summary>
			/// Star identifier.
			/// </summary>
			public static readonly string Star = "star";
			/// <summary>
			/// Position element name (mandatory).
			/// </summary>
			public static readonly string Position = "position";
			/// <summary>
			/// Hot spot identifier (mandatory).
			/// </summary>
			public static readonly string HotSpot = "hot-spot";
			/// <summary>
			/// AtomAtomMappingNumber element name (mandatory).
			/// </summary>
			public static readonly string AtomAtomMappingNumber = "atom-atom-mapping-number";
			/// <summary>
			/// Charge element name (mandatory).
			/// </summary>
			public static readonly string Charge = "charge";
			/// <summary>
			/// ExactChange element name (mandatory).
			/// </summary>
			public static readonly string ExactChange = "exact-change";
			/// <summary>
			/// InvRetConfig element name (mandatory).
			/// </summary>
			public static readonly string InvRetConfig = "inversion-retention-config";
			/// <summary>
			/// Istotope element name (mandatory).
			/// </summary>
			public static readonly string Isotope = "isotope";
			/// <summary>
			/// LocalHydrogenCount element name (mandatory).
			/// </summary>
			public static readonly string LocalHydrogenCount = "local-hydrogen-count";
			/// <summary>
			/// LocalTritiumCount element name (mandatory).
			/// </summary>
			public static readonly string LocalTritiumCount = "local-tritium-count";
			/// <summary>
			/// LocalDeuteriumCount element name (mandatory).
			/// </summary>
			public static readonly string LocalDeuteriumCount = "local-deuterium-count";
			/// <summary>
			/// NoImplicitH element name (mandatory).
			/// </summary>
			public static readonly string NoImplicitH = "no-implicit-h";
			/// <summary>
			/// RadicalType element name (mandatory).
			/// </summary>
			public static readonly string RadicalType = "radical-type";
			/// <summary>
			/// RingBondCount element name (mandatory).
			/// </summary>
			public static readonly string RingBondCount = "ring-bond-count";
			/// <summary>
			/// SubstitutionCount element name (mandatory).
			/// </summary>
			public static readonly string SubstitutionCount = "substitution-count";
			/// <summary>
			/// Unsaturated element name (mandatory).
			/// </summary>
			public static readonly string Unsaturated = "unsaturated";
			/// <summary>
			/// Valence element name (mandatory).
			/// </summary>
			public static readonly string Valence = "valence";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomInvRetConfig"/>
			/// </summary>
			public static class InvRetConfigs
			{
				/// <summary>
				/// inverted
				/// </summary>
				public static readonly string Inverted = "inverted";
				/// <summary>
				/// retained
				/// </summary>
				public static readonly string Retained = "retained";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Chemistry.Data.RadicalType"/>
			/// </summary>
			public static class RadicalTypes
			{
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
				/// <summary>
				/// singlet
				/// </summary>
				public static readonly string Singlet = "singlet";
				/// <summary>
				/// doublet
				/// </summary>
				public static readonly string Doublet = "doublet";
				/// <summary>
				/// triplet
				/// </summary>
				public static readonly string Triplet = "triplet";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomRingBondCount"/>
			/// </summary>
			public static class RingBondCounts
			{
				/// <summary>
				/// as-drawn
				/// </summary>
				public static readonly string AsDrawn = "as-drawn";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
				/// <summary>
				/// one
				/// </summary>
				public static readonly string One = "one";
				/// <summary>
				/// two
				/// </summary>
				public static readonly string Two = "two";
				/// <summary>
				/// three
				/// </summary>
				public static readonly string Three = "three";
				/// <summary>
				/// four-or-more
				/// </summary>
				public static readonly string FourOrMore = "four-or-more";
				/// <summary>
				/// default
				/// </summary>
				public static readonly string Default = "default";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomSubstitutionCount"/>
			/// </summary>
			public static class SubstitutionCounts
			{
				/// <summary>
				/// as-drawn
				/// </summary>
				public static readonly string AsDrawn = "as-drawn";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
				/// <summary>
				/// one
				/// </summary>
				public static readonly string One = "one";
				/// <summary>
				/// two
				/// </summary>
				public static readonly string Two = "two";
				/// <summary>
				/// three
				/// </summary>
				public static readonly string Three = "three";
				/// <summary>
				/// four
				/// </summary>
				public static readonly string Four = "four";
				/// <summary>
				/// five
				/// </summary>
				public static readonly string Five = "five";
				/// <summary>
				/// six-or-more
				/// </summary>
				public static readonly string SixOrMore = "six-or-more";
				/// <summary>
				/// default
				/// </summary>
				public static readonly string Default = "default";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.QueryAtomData.QueryAtomType"/>
			/// </summary>
			public static class QueryAtomTypes
			{
				/// <summary>
				/// any-but-h
				/// </summary>
				public static readonly string AnyButH = "any-but-h";
				/// <summary>
				/// any-but-h-and-c
				/// </summary>
				public static readonly string AnyButHC = "any-but-h-and-c";
				/// <summary>
				/// any-halogen
				/// </summary>
				public static readonly string Halogens = "any-halogen";
				/// <summary>
				/// any-metal
				/// </summary>
				public static readonly string Metals = "any-metal";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomListData.ATOMLIST_TYPES"/>
			/// </summary>
			public static class AtomListTypes
			{
				/// <summary>
				/// not-list
				/// </summary>
				public static readonly string NotList = "not-list";
				/// <summary>
				/// normal
				/// </summary>
				public static readonly string Normal = "normal";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.Bonds.BondBlockExport"/>.
		/// </summary>
		public static class BondBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "bond-block";
			/// <summary>
			/// Bond.
			/// </summary>
			public static readonly string Bond = "bond";
			/// <summary>
			/// FirstAtomID element name (mandatory).
			/// </summary>
			public static readonly string FirstAtomID = "first-atom-id";
			/// <summary>
			/// SecondAtomID element name (mandatory).
			/// </summary>
			public static readonly string SecondAtomID = "second-atom-id";
			/// <summary>
			/// BondType element name (mandatory).
			/// </summary>
			public static readonly string BondType = "type";
			/// <summary>
			/// Topology element name (mandatory).
			/// </summary>
			public static readonly string Topology = "topology";
			/// <summary>
			/// ReactingCenterStatus element name (mandatory).
			/// </summary>
			public static readonly string ReactingCenterStatus = "reacting-center-status";
			/// <summary>
			/// HotSpot element name (mandatory).
			/// </summary>
			public static readonly string HotSpot = "hot-spot";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.AtomBond.BondType"/>
			/// </summary>
			public static class BondTypes
			{
				/// <summary>
				/// single
				/// </summary>
				public static readonly string Single = "single";
				/// <summary>
				/// single-up
				/// </summary>
				public static readonly string SingleUp = "single-up";
				/// <summary>
				/// single-up-hollow
				/// </summary>
				public static readonly string SingleUpHollow = "single-up-hollow";
				/// <summary>
				/// single-up-from-both
				/// </summary>
				public static readonly string SingleUpFromBoth = "single-up-from-both";
				/// <summary>
				/// single-down
				/// </summary>
				public static readonly string SingleDown = "single-down";
				/// <summary>
				/// single-down-from-both
				/// </summary>
				public static readonly string SingleDownFromBoth = "single-down-from-both";
				/// <summary>
				/// single-down-from-both-dashed
				/// </summary>
				public static readonly string SingleDownFromBothDashed = "single-down-from-both-dashed";
				/// <summary>
				/// single-either
				/// </summary>
				public static readonly string SingleEither = "single-either";
				/// <summary>
				/// single-either-from-both
				/// </summary>
				public static readonly string SingleEitherFromBoth = "single-either-from-both";
				/// <summary>
				/// double
				/// </summary>
				public static readonly string Double = "double";
				/// <summary>
				/// double-either
				/// </summary>
				public static readonly string DoubleEither = "double-either";
				/// <summary>
				/// double-pure-unknown
				/// </summary>
				public static readonly string DoublePureUnknown = "double-pure-unknown";
				/// <summary>
				/// triple
				/// </summary>
				public static readonly string Triple = "triple";
				/// <summary>
				/// quadruple
				/// </summary>
				public static readonly string Quadruple = "quadruple";
				/// <summary>
				/// dative
				/// </summary>
				public static readonly string Dative = "dative";
				/// <summary>
				/// aromatic
				/// </summary>
				public static readonly string Aromatic = "aromatic";
				/// <summary>
				/// single-or-aromatic
				/// </summary>
				public static readonly string SingleOrAromatic = "single-or-aromatic";
				/// <summary>
				/// double-or-aromatic
				/// </summary>
				public static readonly string DoubleOrAromatic = "double-or-aromatic";
				/// <summary>
				/// single-or-double
				/// </summary>
				public static readonly string SingleOrDouble = "single-or-double";
				/// <summary>
				/// any
				/// </summary>
				public static readonly string Any = "any";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.AtomBond.Topology"/>
			/// </summary>
			public static class BondTopologies
			{
				/// <summary>
				/// either
				/// </summary>
				public static readonly string Either = "either";
				/// <summary>
				/// chain
				/// </summary>
				public static readonly string Chain = "chain";
				/// <summary>
				/// ring
				/// </summary>
				public static readonly string Ring = "ring";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.AtomBond.ReactingCenterStatus"/>
			/// </summary>
			public static class ReactingCenterStati
			{
				/// <summary>
				/// unmarked
				/// </summary>
				public static readonly string Unmarked = "unmarked";
				/// <summary>
				/// not-center
				/// </summary>
				public static readonly string NotCenter = "not-center";
				/// <summary>
				/// center
				/// </summary>
				public static readonly string Center = "center";
				/// <summary>
				/// no-change
				/// </summary>
				public static readonly string NoChange = "no-change";
				/// <summary>
				/// bond-made-or-broken
				/// </summary>
				public static readonly string BondMadeBroken = "bond-made-or-broken";
				/// <summary>
				/// bond-order-changes
				/// </summary>
				public static readonly string BondOrderChanges = "bond-order-changes";
				/// <summary>
				/// bond-made-or-broken-and-order-changes
				/// </summary>
				public static readonly string BondMadeBrokenAndOrderChanges = "bond-made-or-broken-and-order-changes";
				/// <summary>
				/// center-and-bond-made-or-broken
				/// </summary>
				public static readonly string CenterAndBondMadeBroken = "center-and-bond-made-or-broken";
				/// <summary>
				/// center-and-bond-order-changes
				/// </summary>
				public static readonly string CenterAndBondOrderChanges = "center-and-bond-order-changes";
				/// <summary>
				/// center-bond-made-or-broken-and-order-changes
				/// </summary>
				public static readonly string CenterBondMadeBrokenAndBondOrderChanges = "center-bond-made-or-broken-and-order-changes";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.Brackets.BracketBlockExport"/>.
		/// </summary>
		public static class BracketBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "bracket-block";
			/// <summary>
			/// BracketPositions identifier (mandatory).
			/// </summary>
			public static readonly string BracketPositions = "positions";

			/// <summary>
			/// Component bracket identifier.
			/// </summary>
			public static readonly string Component = "component";
			/// <summary>
			/// ComponentNumber element name (mandatory).
			/// </summary>
			public static readonly string ComponentNumber = "component-number";

			/// <summary>
			/// Copolymer bracket identifier.
			/// </summary>
			public static readonly string Copolymer = "copolymer";
			/// <summary>
			/// CopolymerSubtype element name (mandatory).
			/// </summary>
			public static readonly string CopolymerSubtype = "subtype";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.CopolymerBracketData.CopolymerSubtype"/>
			/// </summary>
			public static class CopolymerSubtypes
			{
				/// <summary>
				/// alternate
				/// </summary>
				public static readonly string Alternate = "alternate";
				/// <summary>
				/// block
				/// </summary>
				public static readonly string Block = "block";
				/// <summary>
				/// random
				/// </summary>
				public static readonly string Random = "random";
				/// <summary>
				/// none
				/// </summary>
				public static readonly string None = "none";
			}

			/// <summary>
			/// Multiple bracket identifier.
			/// </summary>
			public static readonly string Multiple = "multiple";
			/// <summary>
			/// RepeatCount element name (mandatory).
			/// </summary>
			public static readonly string RepeatCount = "repeat-count";

			/// <summary>
			/// SRU bracket identifier.
			/// </summary>
			public static readonly string SRU = "sru";
			/// <summary>
			/// SRULabel element name (optional).
			/// </summary>
			public static readonly string SRULabel = "label";

			/// <summary>
			/// TopLeft element name (mandatory).
			/// </summary>
			public static readonly string TopLeft = "top-left";
			/// <summary>
			/// BottomLeft element name (mandatory).
			/// </summary>
			public static readonly string BottomLeft = "bottom-left";
			/// <summary>
			/// TopRight element name (mandatory).
			/// </summary>
			public static readonly string TopRight = "top-right";
			/// <summary>
			/// BottomRight element name (mandatory).
			/// </summary>
			public static readonly string BottomRight = "bottom-right";

			/// <summary>
			/// Connectivity element name (mandatory).
			/// </summary>
			public static readonly string Connectivity = "connectivity";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.AbstractConnectableBracketData.Connectivity"/>.
			/// </summary>
			public static class Connectivities
			{
				/// <summary>
				/// either-unknown
				/// </summary>
				public static readonly string EU = "either-unknown";
				/// <summary>
				/// head-to-head
				/// </summary>
				public static readonly string HH = "head-to-head";
				/// <summary>
				/// head-to-tail
				/// </summary>
				public static readonly string HT = "head-to-tail";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardBracketData.StandardBracketTypes"/>
			/// </summary>
			public static class StandardBracketTypes
			{
				/// <summary>
				/// generic
				/// </summary>
				public static readonly string Generic = "generic";
				/// <summary>
				/// formulation
				/// </summary>
				public static readonly string Formulation = "formulation";
				/// <summary>
				/// mer
				/// </summary>
				public static readonly string Mer = "mer";
				/// <summary>
				/// mixture
				/// </summary>
				public static readonly string Mixture = "mixture";
				/// <summary>
				/// monomer
				/// </summary>
				public static readonly string Monomer = "monomer";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets.StandardConnectableBracketData.StandardConnectableBracketTypes"/>
			/// </summary>
			public static class StandardConnectableBracketTypes
			{
				/// <summary>
				/// any-polymer
				/// </summary>
				public static readonly string Anypolymer = "any-polymer";
				/// <summary>
				/// crosslink
				/// </summary>
				public static readonly string Crosslink = "crosslink";
				/// <summary>
				/// graft
				/// </summary>
				public static readonly string Graft = "graft";
				/// <summary>
				/// modification
				/// </summary>
				public static readonly string Modification = "modification";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.Reactions.ReactionBlockExport"/>.
		/// </summary>
		public static class ReactionBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "reaction-block";
			/// <summary>
			/// Arrow identifier.
			/// </summary>
			public static readonly string Arrow = "arrow";
			/// <summary>
			/// ArrowEndPosition element name (mandatory).
			/// </summary>
			public static readonly string ArrowEndPosition = "end-position";
			/// <summary>
			/// ArrowHeadPosition element name (mandatory).
			/// </summary>
			public static readonly string ArrowHeadPosition = "head-position";
			/// <summary>
			/// Plus identifier.
			/// </summary>
			public static readonly string Plus = "plus";
			/// <summary>
			/// PlusPosition element name (mandatory).
			/// </summary>
			public static readonly string PlusPosition = "plus-position";
		}
		
		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.Texts.TextBlockExport"/>.
		/// </summary>
		public static class TextBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "text-block";
			/// <summary>
			/// Text element name (mandatory).
			/// </summary>
			public static readonly string Text = "text";

			/// <summary>
			/// MultiText atom identifier.
			/// </summary>
			public static readonly string MultiText = "multitext";
			/// <summary>
			/// Content element name (mandatory).
			/// </summary>
			public static readonly string Content = "content";
			/// <summary>
			/// Position element name (mandatory).
			/// </summary>
			public static readonly string Position = "position";
			/// <summary>
			/// XAlignment element name (mandatory).
			/// </summary>
			public static readonly string XAlignment = "x-alignment";
			/// <summary>
			/// YAlignment element name (mandatory).
			/// </summary>
			public static readonly string YAlignment = "y-alignment";
			/// <summary>
			/// Font element name (mandatory).
			/// </summary>
			public static readonly string Font = "font";
			/// <summary>
			/// Color element name (mandatory).
			/// </summary>
			public static readonly string Color = "color";
			/// <summary>
			/// Width element name (mandatory).
			/// </summary>
			public static readonly string Width = "width";
			/// <summary>
			/// Orientation element name (mandatory).
			/// </summary>
			public static readonly string Orientation = "orientation";
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.TextData.XAlignment"/>.
			/// </summary>
			public static class XAlignments
			{
				/// <summary>
				/// left
				/// </summary>
				public static readonly string Left = "left";
				/// <summary>
				/// center
				/// </summary>
				public static readonly string Center = "center";
				/// <summary>
				/// right
				/// </summary>
				public static readonly string Right = "right";
			}
			/// <summary>
			/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.TextData.YAlignment"/>.
			/// </summary>
			public static class YAlignments
			{
				/// <summary>
				/// top
				/// </summary>
				public static readonly string Top = "top";
				/// <summary>
				/// center
				/// </summary>
				public static readonly string Center = "center";
				/// <summary>
				/// base
				/// </summary>
				public static readonly string Base = "base";
				/// <summary>
				/// bottom
				/// </summary>
				public static readonly string Bottom = "bottom";
			}
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.Fragments.FragmentBlockExport"/>.
		/// </summary>
		public static class FragmentBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "fragment-block";
		}

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.ChiralFlags.ChiralFlagBlockExport"/>.
		/// </summary>
		public static class ChiralFlagBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "chiral-flag-block";

		} // ChiralFlagBlock

		/// <summary>
		/// Identifiers for <see cref="bradeto.Lib.Controls.ChemEdit.DataTransfer.ensoclipXML.Export.V1.MetalBonds.MetalBondBlockExport"/>.
		/// </summary>
		public static class MetalBondBlock
		{
			/// <summary>
			/// Root node.
			/// </summary>
			public static readonly string RootNode = "metal-bond-block";
		}
	}
}
