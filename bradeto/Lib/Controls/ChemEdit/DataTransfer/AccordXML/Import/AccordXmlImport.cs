/*
 * Reads an XML chemistry document into an ObjectDataContainer for the sketch editor. The static
 * Import overloads parse the text into an XmlDocument and pass it to a private instance, whose
 * Import(PointF) selects atom, bond, molecule, reaction, role, map, repeat-unit and custom-data
 * nodes by XPath. Atoms are created first and recorded in _AtomHash under their id. Every later
 * step (bonds, atom mapping, stereo categories, molecule sub-containers) resolves atom references
 * through that table, so atoms must be imported before anything else. Plain structures are then
 * scaled to the configured bond length and moved to the requested location. Reactions are split
 * into reactant and product sub-containers, which are either kept at their drawn arrow positions
 * or laid out left to right with an arrow and plus signs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using RectangleF = System.Drawing.RectangleF;
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML.Import
{
	/// <summary>
	/// One instance handles exactly one parsed document. The private constructor means instances
	/// come only from the static Import(TextReader, ...) overload, so the id tables below never
	/// outlive a single import.
	/// </summary>
	internal class AccordXmlImport
	{
		/// <summary>
		/// Parsed source document; every XPath query in Import(PointF) runs against it.
		/// </summary>
		private XmlDocument _Document;
		/// <summary>
		/// Supplies the target bond length used for scaling, and the arrow length and component
		/// spacing used when a reaction is laid out from scratch.
		/// </summary>
		private SketchConfiguration _Configuration;
		/// <summary>
		/// Maps the XML "id" of each imported atom to the atom object. Bonds, atom maps, stereo
		/// categories and molecule sub-containers look atoms up here, and a lookup of an unknown id
		/// yields null rather than throwing.
		/// </summary>
		private Hashtable _AtomHash = new Hashtable();
		/// <summary>
		/// Maps the XML "id" of each imported bond to the bond object. Because it is filled with
		/// Hashtable.Add, a second bond with the same id throws.
		/// </summary>
		private Hashtable _BondHash = new Hashtable();
		
		private AccordXmlImport(XmlDocument Document, SketchConfiguration Configuration)
		{
			_Document = Document;
			_Configuration = Configuration;
		}
		
		/// <summary>
		/// Returns the attribute's value, or an empty string when the node has no attribute
		/// collection or lacks that attribute. Callers can therefore treat "missing" and "empty"
		/// alike with string.IsNullOrEmpty.
		/// </summary>
		private string GetAttribute(XmlNode Node, string Attribute)
		{
			XmlAttributeCollection Attributes = Node.Attributes;
			if (Attributes != null)
			{
				XmlAttribute Attr = Attributes[Attribute];
				if (Attr != null)
				{
					return Attr.Value;
				}
			}
			return string.Empty;
		}
		
		private string GetID(XmlNode Node)
		{
			return GetAttribute(Node, "id");
		}

		/// <summary>
		/// A parsed colour never has zero alpha, so Color.Transparent doubles as the "no colour
		/// given" result that callers test for before assigning a colour.
		/// </summary>
		private Color LoadColor(XmlNode Node)
		{
			string StrColor = GetAttribute(Node, "colour");
			if (string.IsNullOrEmpty(StrColor))
			{
				return Color.Transparent;
			}
			int ColorCode;
			if (int.TryParse(StrColor, out ColorCode))
			{
				try
				{
					// Adds an opaque alpha byte to the stored integer; the surrounding cast wraps
					// in the default unchecked context. For "255" this gives 0xFF0000FF, which
					// FromArgb reads as A=255, R=0, G=0, B=255.
					ColorCode = (int) ((long) ((ulong) 0xFF000000) + ColorCode);
					Color TempColor = Color.FromArgb(ColorCode);
					// The stored integer keeps red in its lowest byte, so blue and red are
					// swapped. Continuing the example, (B,G,R) = (255,0,0) yields opaque red.
					TempColor = Color.FromArgb(TempColor.B, TempColor.G, TempColor.R);
					return TempColor;
				}
				catch
				{
				}
			}
			return Color.Transparent;
		}
		
		/// <summary>
		/// Sets the atom position from 2D coordinates, or from the X and Y of the 3D coordinates
		/// when both 2D values are absent; any Z value is ignored. If either present value fails to
		/// parse, the method returns without touching Atom.Position. A missing single coordinate
		/// counts as 0.
		/// </summary>
		private void LoadPositions(AbstractAtomBaseData Atom, XmlNode Node)
		{
			float PositionX = 0;
			float PositionY = 0;
			// Fixed format so parsing does not depend on the machine culture. With only leading
			// sign and decimal point allowed, "-1.25" parses to -1.25, while "1,5", thousands
			// separators and exponent notation are rejected.
			NumberFormatInfo Format = new NumberFormatInfo();
			Format.NumberDecimalSeparator = ".";
			Format.NumberGroupSeparator = string.Empty;
			string StrX = GetAttribute(Node, "coord2DX");
			string StrY = GetAttribute(Node, "coord2DY");
			if (string.IsNullOrEmpty(StrX)
					&& string.IsNullOrEmpty(StrY))
			{
				StrX = GetAttribute(Node, "coord3DX");
				StrY = GetAttribute(Node, "coord3DY");
			}
			if (!string.IsNullOrEmpty(StrX)
					&& !float.TryParse(StrX, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out PositionX))
			{
				return;
			}
			if (!string.IsNullOrEmpty(StrY)
					&& !float.TryParse(StrY, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out PositionY))
			{
				return;
			}
			Atom.Position = new PointF(PositionX, PositionY);
		}
		
		/// <summary>
		/// Reads a min/max pair for query ranges. Max is required and must be an integer. Min may
		/// be absent, in which case it stays 0. For example, max="3" with no min gives (0, 3) and
		/// true, while a present but non-numeric min gives false.
		/// </summary>
		private bool GetMinMaxRange(XmlNode Node, out int MinValue, out int MaxValue)
		{
			MinValue = 0;
			MaxValue = 0;
			string StrMin = GetAttribute(Node, "min");
			string StrMax = GetAttribute(Node, "max");
			if (string.IsNullOrEmpty(StrMax)
					|| !int.TryParse(StrMax, out MaxValue))
			{
				return false;
			}
			return string.IsNullOrEmpty(StrMin)
					|| int.TryParse(StrMin, out MinValue);
		}
		
		/// <summary>
		/// Translates query constraints. It first reads child range elements, then uses the plain
		/// count attributes only when the ranges left the value at Default, so a range element
		/// takes precedence over ringBondCount and substituentCount.
		/// </summary>
		private void LoadAdditionalAtomData(AbstractPropAtomBaseData Atom, XmlNode Node)
		{
			RingBondCounts RingBond = RingBondCounts.Default;
			SubstitutionCounts Substitute = SubstitutionCounts.Default;
			int MinValue;
			int MaxValue;
			foreach (XmlNode Child in Node.ChildNodes)
			{
				if (Child.Name == "ringBondsRange")
				{
					if (!GetMinMaxRange(Child, out MinValue, out MaxValue))
					{
						continue;
					}
					// The range's minimum selects the enum value. For example, min 2 gives Two
					// whatever the max is. Min 0 distinguishes an explicit "none" (max 0) from an
					// open range (max above 0, left at Default). A minimum outside 0..5 leaves the
					// earlier value unchanged.
					switch (MinValue)
					{
						case 0:
							if (MaxValue == 0)
							{
								RingBond = RingBondCounts.None;
							}
							else
							{
								RingBond = RingBondCounts.Default;
							}
							break;
						case 1:
							RingBond = RingBondCounts.One;
							break;
						case 2:
							RingBond = RingBondCounts.Two;
							break;
						case 3:
							RingBond = RingBondCounts.Three;
							break;
						case 4:
							RingBond = RingBondCounts.FourOrMore;
							break;
						case 5:
							RingBond = RingBondCounts.FiveOrMore;
							break;
					}
				}
				else if (Child.Name == "substituentsRange")
				{
					if (!GetMinMaxRange(Child, out MinValue, out MaxValue))
					{
						continue;
					}
					// Same scheme as the ring bond range but reaching higher. Min 6 and 7 map to
					// SixOrMore and SevenOrMore; values outside 0..7 leave the earlier value
					// unchanged.
					switch (MinValue)
					{
						case 0:
							if (MaxValue == 0)
							{
								Substitute = SubstitutionCounts.None;
							}
							else
							{
								Substitute = SubstitutionCounts.Default;
							}
							break;
						case 1:
							Substitute = SubstitutionCounts.One;
							break;
						case 2:
							Substitute = SubstitutionCounts.Two;
							break;
						case 3:
							Substitute = SubstitutionCounts.Three;
							break;
						case 4:
							Substitute = SubstitutionCounts.Four;
							break;
						case 5:
							Substitute = SubstitutionCounts.Five;
							break;
						case 6:
							Substitute = SubstitutionCounts.SixOrMore;
							break;
						case 7:
							Substitute = SubstitutionCounts.SevenOrMore;
							break;
					}
				}
				else if (Child.Name == "unsaturationRange")
				{
					if (GetMinMaxRange(Child, out MinValue, out MaxValue))
					{
						// Only a minimum of exactly 1 marks the atom unsaturated. A valid range
						// with any other minimum explicitly clears the flag.
						Atom.Unsaturated = MinValue == 1;
					}
				}
				else if (Child.Name == "hydrogenCountRange")
				{
					if (GetMinMaxRange(Child, out MinValue, out MaxValue))
					{
						// Runs after LoadAtomData, so a valid range overrides what hydrogenCount
						// set. For example, a range of 1..2 sets NoImplicitH to false even when
						// hydrogenCount was "0".
						Atom.NoImplicitH = MinValue == 0
								&& MaxValue == 0;
					}
				}
			}
			// A range element with min 0 and max above 0 also leaves Default, so in that case the
			// ringBondCount attribute can still decide the value.
			if (RingBond == RingBondCounts.Default)
			{
				string StrRingBond = GetAttribute(Node, "ringBondCount");
				int CrpRingBond;
				if (!string.IsNullOrEmpty(StrRingBond)
						&& int.TryParse(StrRingBond, out CrpRingBond))
				{
					switch (CrpRingBond)
					{
						case 0:
							RingBond = RingBondCounts.None;
							break;
						case 1:
							RingBond = RingBondCounts.One;
							break;
						case 2:
							RingBond = RingBondCounts.Two;
							break;
						case 3:
							RingBond = RingBondCounts.Three;
							break;
						case 4:
							RingBond = RingBondCounts.FourOrMore;
							break;
						case 5:
							RingBond = RingBondCounts.FiveOrMore;
							break;
					}
				}
			}
			if (Substitute == SubstitutionCounts.Default)
			{
				string StrSubstitute = GetAttribute(Node, "substituentCount");
				int CrpSubstitute;
				if (!string.IsNullOrEmpty(StrSubstitute)
						&& int.TryParse(StrSubstitute, out CrpSubstitute))
				{
					switch (CrpSubstitute)
					{
						case 0:
							Substitute = SubstitutionCounts.None;
							break;
						case 1:
							Substitute = SubstitutionCounts.One;
							break;
						case 2:
							Substitute = SubstitutionCounts.Two;
							break;
						case 3:
							Substitute = SubstitutionCounts.Three;
							break;
						case 4:
							Substitute = SubstitutionCounts.Four;
							break;
						case 5:
							Substitute = SubstitutionCounts.Five;
							break;
						case 6:
							Substitute = SubstitutionCounts.SixOrMore;
							break;
						case 7:
							Substitute = SubstitutionCounts.SevenOrMore;
							break;
					}
				}
			}
			Atom.RingBondCount = RingBond;
			Atom.SubstitutionCount = Substitute;
			
			// Read after the unsaturation range element, so when both are present this attribute
			// wins.
			string StrUnsaturated = GetAttribute(Node, "unsaturationCount");
			int CrpUnsaturated;
			if (!string.IsNullOrEmpty(StrUnsaturated)
					&& int.TryParse(StrUnsaturated, out CrpUnsaturated))
			{
				Atom.Unsaturated = CrpUnsaturated == 1;
			}
		}
		
		/// <summary>
		/// Copies scalar atom properties from attributes. Each one is applied only when present and
		/// parseable as an integer; otherwise the atom's existing value is kept. The query range
		/// data is loaded last.
		/// </summary>
		private void LoadAtomData(AbstractPropAtomBaseData Atom, XmlNode Node)
		{
			string StrIsotope = GetAttribute(Node, "massNumber");
			int Isotope;
			if (!string.IsNullOrEmpty(StrIsotope)
					&& int.TryParse(StrIsotope, out Isotope))
			{
				Atom.Isotope = Isotope;
			}
			string StrH = GetAttribute(Node, "hydrogenCount");
			int HCount;
			if (!string.IsNullOrEmpty(StrH)
					&& int.TryParse(StrH, out HCount))
			{
				// A count of zero is expressed as "no implicit hydrogens" rather than stored as a
				// local count of 0.
				if (HCount == 0)
				{
					Atom.NoImplicitH = true;
				}
				else
				{
					Atom.LocalHydrogenCount.LocalHydrogenCount = HCount;
				}
			}
			string StrD = GetAttribute(Node, "deuteriumCount");
			int DCount;
			if (!string.IsNullOrEmpty(StrD)
					&& int.TryParse(StrD, out DCount))
			{
				Atom.LocalHydrogenCount.LocalDeuteriumCount = DCount;
			}
			string StrT = GetAttribute(Node, "tritiumCount");
			int TCount;
			if (!string.IsNullOrEmpty(StrT)
					&& int.TryParse(StrT, out TCount))
			{
				Atom.LocalHydrogenCount.LocalTritiumCount = TCount;
			}
			string StrCharge = GetAttribute(Node, "charge");
			int Charge;
			if (!string.IsNullOrEmpty(StrCharge)
					&& int.TryParse(StrCharge, out Charge))
			{
				Atom.Charge = Charge;
			}
			string StrValence = GetAttribute(Node, "valency");
			int Valence;
			if (!string.IsNullOrEmpty(StrValence)
					&& int.TryParse(StrValence, out Valence))
			{
				Atom.Valence = Valence;
			}
			string StrRadicals = GetAttribute(Node, "radicalCount");
			string StrSpinMult = GetAttribute(Node, "spinMultiplicity");
			int Radicals;
			int SpinMult;
			if (!string.IsNullOrEmpty(StrRadicals)
					&& !string.IsNullOrEmpty(StrSpinMult)
					&& int.TryParse(StrRadicals, out Radicals)
					&& int.TryParse(StrSpinMult, out SpinMult))
			{
				// Needs both attributes as integers. Recognised pairs are 1 radical with
				// multiplicity 2 (Doublet), and 2 radicals with multiplicity 1 (Singlet) or 3
				// (Triplet). Any other combination leaves RadicalType as it was.
				switch (Radicals)
				{
					case 1:
						if (SpinMult == 2)
						{
							Atom.RadicalType = RadicalTypes.Doublet;
						}
						break;
					case 2:
						if(SpinMult == 1)
						{
							Atom.RadicalType = RadicalTypes.Singlet;
						}
						else if(SpinMult == 3)
						{
							Atom.RadicalType = RadicalTypes.Triplet;
						}
						break;
				}
			}
			LoadAdditionalAtomData(Atom, Node);
		}
		
		private AbstractAtomBaseData CreatePseAtom(int PseIndex, XmlNode Node)
		{
			PSEAtomData Atom = new PSEAtomData();
			Atom.Atom.PSEIndex = PseIndex;
			LoadAtomData(Atom, Node);
			return Atom;
		}
		
		/// <summary>
		/// Maps the four generic query letters to query types and then loads the usual atom
		/// properties. CreateAtom only calls this for those four letters, so the switch always
		/// matches.
		/// </summary>
		private AbstractAtomBaseData CreateQueryAtom(string Symbol, XmlNode Node)
		{
			QueryAtomData Atom = new QueryAtomData();
			switch (Symbol)
			{
				case "A":
					Atom.QueryAtomType = QueryAtomTypes.AnyButH;
					break;
				case "Q":
					Atom.QueryAtomType = QueryAtomTypes.AnyButHC;
					break;
				case "X":
					Atom.QueryAtomType = QueryAtomTypes.Halogens;
					break;
				case "M":
					Atom.QueryAtomType = QueryAtomTypes.Metals;
					break;
			}
			LoadAtomData(Atom, Node);
			return Atom;
		}
		
		/// <summary>
		/// Star atoms carry no element properties here; ImportAtom still applies their position and
		/// colour.
		/// </summary>
		private AbstractAtomBaseData CreateStarAtom(XmlNode Node)
		{
			StarAtomData Atom = new StarAtomData();
			// No Set ;-)
			return Atom;
		}

		private AbstractAtomBaseData CreateLonePairAtom(XmlNode Node)
		{
			LonePairAtomData Atom = new LonePairAtomData();
			// No Set ;-)
			return Atom;
		}
		
		/// <summary>
		/// Accepts "R" followed by an integer: "R12" becomes R-group 12. "R" alone or "Rx" returns
		/// null, which lets CreateAtom keep looking for another atom kind.
		/// </summary>
		private AbstractAtomBaseData CreateRGroupAtom(string Symbol, XmlNode Node)
		{
			if (Symbol.Length < 2)
			{
				return null;
			}
			if (!Symbol.Substring(0, 1).Equals("R"))
			{
				return null;
			}
			Symbol = Symbol.Remove(0, 1);
			int RGroup;
			if (!int.TryParse(Symbol, out RGroup))
			{
				return null;
			}
			RGroupAtomData Atom = new RGroupAtomData();
			Atom.RGroupNumber = RGroup;
			// No LoadAtomData ;-)
			return Atom;
		}

		/// <summary>
		/// Builds an atom list from a comma-separated symbol such as "~N,O". A leading "~" makes it
		/// an exclusion list. Symbols that the periodic table lookup does not resolve to a positive
		/// index are dropped, so the list can end up shorter than the input or empty.
		/// </summary>
		private AbstractAtomBaseData CreateAtomList(string Symbol, XmlNode Node)
		{
			
			string Symbols = Symbol;
			bool NotList = false;
			// CreateAtom only calls this for symbols containing a comma, so the string is never
			// empty here.
			if (Symbols.Substring(0, 1).Equals("~"))
			{
				NotList = true;
				Symbols = Symbols.Substring(1);
			}
			ArrayList Members = new ArrayList();
			string[] SingleSymbols = Symbols.Split(new char[] {','});
			int Member;
			foreach (string SingleSymbol in SingleSymbols)
			{
				Member = PSE.GetPSEIndex(SingleSymbol);
				if (Member > 0)
				{
					Members.Add(Member);
				}
			}
			int[] AtomListMembers = new int[Members.Count];
			Members.CopyTo(AtomListMembers);
			AtomListData Atom = new AtomListData();
			Atom.Members = new AtomListData.AtomListMembers(AtomListMembers);
			if (NotList)
			{
				Atom.AtomListType = AtomListTypes.NotList;
			}
			else
			{
				Atom.AtomListType = AtomListTypes.NormalList;
			}
			// No LoadAtomData ;-)
			return Atom;
		}

		private AbstractAtomBaseData CreateNonPseAtom(string Symbol, XmlNode Node)
		{
			NonPSEAtomData Atom = new NonPSEAtomData();
			Atom.AtomSymbol = Symbol;
			LoadAtomData(Atom, Node);
			return Atom;
		}
		
		/// <summary>
		/// Chooses the atom kind from the symbol in a fixed order. An empty symbol uses PSE index
		/// 6. Next comes a periodic table lookup, then the special letters D and T, "*", ":", A, Q,
		/// X and M, then "R&lt;number&gt;", then comma lists. Anything left becomes a free-text
		/// NonPSE atom carrying the raw symbol.
		/// </summary>
		private AbstractAtomBaseData CreateAtom(string Symbol, XmlNode Node)
		{
			int PseIndex;
			if (string.IsNullOrEmpty(Symbol))
			{
				PseIndex = 6;
			}
			else
			{
				PseIndex = PSE.GetPSEIndex(Symbol);
			}
			if (PseIndex > 0)
			{
				return CreatePseAtom(PseIndex, Node);
			}
			AbstractAtomBaseData Atom;
			switch (Symbol)
			{
				// Hydrogen isotopes are created as a plain PSE index 1 atom. Which isotope was
				// named is not recorded at this point.
				case "D":
				case "T":
					return CreatePseAtom(1, Node);
				case "*":
					return CreateStarAtom(Node);
				case ":":
					return CreateLonePairAtom(Node);
				case "A":
				case "Q":
				case "X":
				case "M":
					return CreateQueryAtom(Symbol, Node);
				default:
					if (Symbol.IndexOf("R") == 0)
					{
						Atom = CreateRGroupAtom(Symbol, Node);
						if (Atom != null)
						{
							return Atom;
						}
					}
					break;
			}
			// Reached for unrecognised symbols, including R-prefixed ones that CreateRGroupAtom
			// rejected. The comma test separates element lists from arbitrary labels.
			if (Symbol.IndexOf(",") >= 0)
			{
				Atom = CreateAtomList(Symbol, Node);
				if (Atom != null)
				{
					return Atom;
				}
			}
			return CreateNonPseAtom(Symbol, Node);
		}
		
		/// <summary>
		/// Atoms without an id are skipped entirely, because bonds and maps could not refer to
		/// them. When there is no symbol, the atomicNumber attribute is converted to a symbol so
		/// that the same CreateAtom path applies.
		/// </summary>
		private void ImportAtom(ObjectDataContainer Container, XmlNode Node)
		{
			string Id = GetID(Node);
			if (string.IsNullOrEmpty(Id))
			{
				return;
			}
			string StrSymbol = GetAttribute(Node, "symbol");
			if (string.IsNullOrEmpty(StrSymbol))
			{
				string StrPSEIndex = GetAttribute(Node, "atomicNumber");
				int PSEIndex;
				if (!string.IsNullOrEmpty(StrPSEIndex)
						&& int.TryParse(StrPSEIndex, out PSEIndex))
				{
					StrSymbol = PSE.GetAtomSymbol(PSEIndex);
				}
			}
			AbstractAtomBaseData Atom = CreateAtom(StrSymbol, Node);
			if (Atom == null)
			{
				return;
			}
			LoadPositions(Atom, Node);
			Color DefaultColor = LoadColor(Node);
			if (DefaultColor != Color.Transparent)
			{
				Atom.Color = DefaultColor;
			}
			// Texts attached to the atom through customData are added to the container as free
			// texts at the positions given in that data. They are not linked to the atom object.
			LoadAtomCustomData(Container, Atom, Node);
			// Registers the atom before it is added to the container. A duplicate id makes
			// Hashtable.Add throw, which aborts the whole import.
			_AtomHash.Add(Id, Atom);
			Container.Add(Atom);
		}
		
		private void ImportAtoms(ObjectDataContainer Container, XmlNodeList Nodes)
		{
			// Resets the id table so bond and map lookups only see atoms from this pass.
			_AtomHash.Clear();
			foreach (XmlNode Node in Nodes)
			{
				ImportAtom(Container, Node);
			}
		}
		
		/// <summary>
		/// Resolves the first two space-separated ids of the "atoms" attribute through _AtomHash.
		/// An unknown or missing id keeps the bond's current atom on that end. Ids are split on
		/// single spaces only, so "a1  a2" yields an empty second token that resolves to nothing.
		/// </summary>
		private void LoadBondAtoms(BondData Bond, XmlAttributeCollection Attributes)
		{
			XmlAttribute AtomsAttribute = Attributes["atoms"];
			if (AtomsAttribute == null)
			{
				return;
			}
			string Atoms = AtomsAttribute.Value;
			if (string.IsNullOrEmpty(Atoms))
			{
				return;
			}
			string[] SingleAtoms = Atoms.Split(new char[] { ' ' });
			if (SingleAtoms.Length == 0)
			{
				return;
			}
			AbstractAtomBaseData FirstAtom = Bond.FirstAtom;
			AbstractAtomBaseData SecondAtom = Bond.SecondAtom;
			string Id = SingleAtoms[0];
			object TempAtom = _AtomHash[Id];
			if (TempAtom != null)
			{
				FirstAtom = ((AbstractAtomBaseData) TempAtom);
			}
			if (SingleAtoms.Length > 1)
			{
				Id = SingleAtoms[1];
				TempAtom = _AtomHash[Id];
				if (TempAtom != null)
				{
					SecondAtom = ((AbstractAtomBaseData) TempAtom);
				}
			}
			Bond.SetAtoms(FirstAtom, SecondAtom);
		}
		
		/// <summary>
		/// The order resolution begins here. A recognised bond order other than "single" returns at
		/// once. "single", an unknown value or a missing bondType all fall through to
		/// LoadBondStereo, so a single bond can still become a wedge, a double-geometry bond or a
		/// dative bond. A "double" bond with geometry goes straight to LoadBondGeometry.
		/// </summary>
		private void LoadBondType(BondData Bond, XmlAttributeCollection Attributes)
		{
			XmlAttribute Type = Attributes["bondType"];
			if (Type != null)
			{
				XmlAttribute Geometry = Attributes["geometry"];
				switch (Type.Value)
				{
					case "single":
						Bond.BondType = BondTypes.Single;
						break;
					case "double":
						Bond.BondType = BondTypes.Double;
						if (Geometry != null)
						{
							LoadBondGeometry(Bond, Attributes);
						}
						return;
					case "triple":
						Bond.BondType = BondTypes.Triple;
						return;
					case "quadruple":
						Bond.BondType = BondTypes.Quadruple;
						return;
					case "singleOrDouble":
						Bond.BondType = BondTypes.SingleOrDouble;
						return;
					case "singleOrTriple":
						Bond.BondType = BondTypes.SingleOrTriple;
						return;
					case "singleOrQuadruple":
						Bond.BondType = BondTypes.SingleOrQuadruple;
						return;
					case "doubleOrTriple":
						Bond.BondType = BondTypes.DoubleOrTriple;
						return;
					case "doubleOrQuadruple":
						Bond.BondType = BondTypes.DoubleOrQuadruple;
						return;
					case "tripleOrQuadruple":
						Bond.BondType = BondTypes.TripleOrQuadruple;
						return;
					case "singleOrDoubleOrTriple":
						Bond.BondType = BondTypes.SingleOrDoubleOrTriple;
						return;
					case "singleOrDoubleOrQuadruple":
						Bond.BondType = BondTypes.SingleOrDoubleOrQuadruple;
						return;
					case "singleOrTripleOrQuadruple":
						Bond.BondType = BondTypes.SingleOrTripleOrQuadruple;
						return;
					case "doubleOrTripleOrQuadruple":
						Bond.BondType = BondTypes.DoubleOrTripleOrQuadruple;
						return;
					// Both the full four-order alternative and "wildcard" collapse to
					// BondTypes.Any.
					case "singleOrDoubleOrTripleOrQuadruple":
						Bond.BondType = BondTypes.Any;
						return;
					case "aromatic":
						Bond.BondType = BondTypes.Aromatic;
						return;
					case "singleOrAromatic":
						Bond.BondType = BondTypes.SingleOrAromatic;
						return;
					case "doubleOrAromatic":
						Bond.BondType = BondTypes.DoubleOrAromatic;
						return;
					case "wildcard":
						Bond.BondType = BondTypes.Any;
						return;
				}
			}
			LoadBondStereo(Bond, Attributes);
		}
		
		/// <summary>
		/// The wedge style is encoded in BondType. The "FromAtom2" variants reuse the "FromAtom1"
		/// types and then swap the atoms, so the narrow end always sits at the bond's first atom.
		/// This only works because ImportBond loads the atoms before the type.
		/// </summary>
		private void LoadBondStereo(BondData Bond, XmlAttributeCollection Attributes)
		{
			XmlAttribute Stereo = Attributes["stereo"];
			if (Stereo != null)
			{
				switch (Stereo.Value)
				{
					case "upFromAtom1":
						Bond.BondType = BondTypes.SingleUp;
						return;
					case "downFromAtom1":
						Bond.BondType = BondTypes.SingleDown;
						return;
					case "eitherFromAtom1":
						Bond.BondType = BondTypes.SingleEither;
						return;
					case "upFromBoth":
						Bond.BondType = BondTypes.SingleUpFromBoth;
						return;
					case "downFromBoth":
						Bond.BondType = BondTypes.SingleDownFromBoth;
						return;
					case "eitherFromBoth":
						Bond.BondType = BondTypes.SingleEitherFromBoth;
						return;
					case "upFromAtom1Hollow":
						Bond.BondType = BondTypes.SingleUpHollow;
						return;
					case "downFromBothDashed":
						Bond.BondType = BondTypes.SingleDownFromBothDashed;
						return;
					case "upFromAtom2":
						Bond.BondType = BondTypes.SingleUp;
						SwitchBondAtoms(Bond);
						return;
					case "downFromAtom2":
						Bond.BondType = BondTypes.SingleDown;
						SwitchBondAtoms(Bond);
						return;
					case "eitherFromAtom2":
						Bond.BondType = BondTypes.SingleEither;
						SwitchBondAtoms(Bond);
						return;
					case "upFromAtom2Hollow":
						Bond.BondType = BondTypes.SingleUpHollow;
						SwitchBondAtoms(Bond);
						return;
				}
			}
			// Reached when there is no stereo attribute or its value is not recognised.
			LoadBondGeometry(Bond, Attributes);
		}
		
		/// <summary>
		/// Maps the double-bond geometry values to their bond types. Unrecognised or absent
		/// geometry passes on to LoadBondDative.
		/// </summary>
		private void LoadBondGeometry(BondData Bond, XmlAttributeCollection Attributes)
		{
			XmlAttribute Geometry = Attributes["geometry"];
			if (Geometry != null)
			{
				switch (Geometry.Value)
				{
					case "either":
						Bond.BondType = BondTypes.DoubleEither;
						return;
					case "pureUnknown":
						Bond.BondType = BondTypes.DoublePureUnknown;
						return;
				}
			}
			LoadBondDative(Bond, Attributes);
		}
		
		/// <summary>
		/// A dative bond points from its first atom. "dativeHead" means the arrow starts at the
		/// listed second atom, so the atoms are swapped to keep that direction.
		/// </summary>
		private void LoadBondDative(BondData Bond, XmlAttributeCollection Attributes)
		{
			XmlAttribute Dative = Attributes["dative"];
			if (Dative != null)
			{
				switch (Dative.Value)
				{
					case "dativeTail":
						Bond.BondType = BondTypes.Dative;
						return;
					case "dativeHead":
						Bond.BondType = BondTypes.Dative;
						SwitchBondAtoms(Bond);
						return;
				}
			}
		}
		
		/// <summary>
		/// Only the literal values "yes" and "no" change the topology; anything else leaves the
		/// default.
		/// </summary>
		private void LoadBondTopology(BondData Bond, XmlAttributeCollection Attributes)
		{
			XmlAttribute Topology = Attributes["inRing"];
			if (Topology != null)
			{
				if (Topology.Value == "yes")
				{
					Bond.BondTopology = BondTopologies.Ring;
				}
				else if (Topology.Value == "no")
				{
					Bond.BondTopology = BondTopologies.Chain;
				}
			}
		}
		
		/// <summary>
		/// "orderChanged" and "aromaticityOrOrderChanged" share one status. Unknown values leave
		/// the bond's default status.
		/// </summary>
		private void LoadBondReactingCenter(BondData Bond, XmlAttributeCollection Attributes)
		{
			XmlAttribute ReactingCenter = Attributes["bondTransition"];
			if (ReactingCenter != null)
			{
				switch (ReactingCenter.Value)
				{
					case "notChanged":
						Bond.ReactingCenterStatus = ReactingCenterStati.NotCenter;
						return;
					case "changed":
						Bond.ReactingCenterStatus = ReactingCenterStati.Center;
						return;
					case "madeOrBroken":
						Bond.ReactingCenterStatus = ReactingCenterStati.BondMadeBroken;
						return;
					case "orderChanged":
					case "aromaticityOrOrderChanged":
						Bond.ReactingCenterStatus = ReactingCenterStati.BondOrderChanges;
						return;
				}
			}
		}

		private void SwitchBondAtoms(BondData Bond)
		{
			AbstractAtomBaseData FirstAtom = Bond.FirstAtom;
			AbstractAtomBaseData SecondAtom = Bond.SecondAtom;
			Bond.SetAtoms(SecondAtom, FirstAtom);
		}
		
		/// <summary>
		/// The steps run in a fixed order: atoms first, then type and stereo (which may swap the
		/// atoms), then reacting-centre and ring flags, then colour. Bonds without an id are
		/// skipped.
		/// </summary>
		private void ImportBond(ObjectDataContainer Container, XmlNode Node)
		{
			string Id = GetID(Node);
			if (string.IsNullOrEmpty(Id))
			{
				return;
			}
			XmlAttributeCollection Attributes = Node.Attributes;
			BondData Bond = new BondData();
			LoadBondAtoms(Bond, Attributes);
			LoadBondType(Bond, Attributes);
			LoadBondReactingCenter(Bond, Attributes);
			LoadBondTopology(Bond, Attributes);
			Color DefaultColor = LoadColor(Node);
			if (DefaultColor != Color.Transparent)
			{
				Bond.Color = DefaultColor;
			}
			_BondHash.Add(Id, Bond);
			Container.Add(Bond);
		}

		private void ImportBonds(ObjectDataContainer Container, XmlNodeList Nodes)
		{
			_BondHash.Clear();
			foreach (XmlNode Node in Nodes)
			{
				ImportBond(Container, Node);
			}
		}
		
		/// <summary>
		/// Gives both mapped atoms the same mapping number. An explicit positive "number" is used
		/// as given and pushes the running counter past it. A missing, zero, negative or unparsable
		/// number takes the next counter value. For example, maps numbered 5, none and 2 receive 5,
		/// 6 and 2, and the counter ends at 7.
		/// </summary>
		private void ImportMappedAtoms(ObjectDataContainer Container, XmlAttributeCollection Attributes, ref int CurrentMapNo)
		{
			XmlAttribute AtomsAttribute = Attributes["atoms"];
			if (AtomsAttribute == null)
			{
				return;
			}
			string Atoms = AtomsAttribute.Value;
			if (string.IsNullOrEmpty(Atoms))
			{
				return;
			}
			string[] SingleAtoms = Atoms.Split(new char[] { ' ' });
			if (SingleAtoms.Length == 0)
			{
				return;
			}
			AbstractPropAtomBaseData FirstAtom = null;
			AbstractPropAtomBaseData SecondAtom = null;
			string Id = SingleAtoms[0];
			object TempAtom = _AtomHash[Id];
			// Only property-bearing atoms can hold a mapping number. A map whose two ids do not
			// both resolve to such atoms is ignored and does not use up a counter value.
			if (TempAtom != null && TempAtom is AbstractPropAtomBaseData)
			{
				FirstAtom = ((AbstractPropAtomBaseData) TempAtom);
			}
			if (SingleAtoms.Length > 1)
			{
				Id = SingleAtoms[1];
				TempAtom = _AtomHash[Id];
				if (TempAtom != null && TempAtom is AbstractPropAtomBaseData)
				{
					SecondAtom = ((AbstractPropAtomBaseData) TempAtom);
				}
			}
			if (FirstAtom == null || SecondAtom == null)
			{
				return;
			}
			int MapNo = 0;
			XmlAttribute MapNoAttribute = Attributes["number"];
			if (MapNoAttribute != null
					&& !int.TryParse(MapNoAttribute.Value, out MapNo))
			{
				// An unparsable number is forced negative so that it falls into the automatic
				// numbering branch below.
				MapNo = -1;
			}
			if (MapNo > 0)
			{
				FirstAtom.AtomAtomMappingNumber = MapNo;
				SecondAtom.AtomAtomMappingNumber = MapNo;
				if (MapNo >= CurrentMapNo)
				{
					CurrentMapNo = MapNo + 1;
				}
			}
			else
			{
				FirstAtom.AtomAtomMappingNumber = CurrentMapNo;
				SecondAtom.AtomAtomMappingNumber = CurrentMapNo;
				CurrentMapNo++;
			}
		}
		
		private void ImportMapping(ObjectDataContainer Container, XmlNode Node, ref int CurrentMapNo)
		{
			XmlAttributeCollection Attrs;
			foreach (XmlNode Child in Node.ChildNodes)
			{
				if (Child.Name == "atomMap")
				{
					Attrs = Child.Attributes;
					if (Attrs != null)
					{
						ImportMappedAtoms(Container, Attrs, ref CurrentMapNo);
					}
				}
			}
		}

		/// <summary>
		/// The counter starts at 1 and is shared across all map lists, so automatic numbers never
		/// repeat within one import.
		/// </summary>
		private void ImportMapping(ObjectDataContainer Container, XmlNodeList Nodes)
		{
			int CurrentMapNo = 1;
			foreach (XmlNode Node in Nodes)
			{
				ImportMapping(Container, Node, ref CurrentMapNo);
			}
		}
		
		/// <summary>
		/// Adds an arrow from the start point (stored as the tail, EndPosition) to the end point
		/// (HeadPosition). Coordinate parsing follows LoadPositions. Returns false without adding
		/// anything when a value fails to parse or both points coincide, which includes the case
		/// where every coordinate is missing and both default to (0,0).
		/// </summary>
		private bool ImportReactionArrow(ObjectDataContainer Container, XmlNode ArrowNode, Color ArrowColor)
		{
			float HeadX = 0;
			float HeadY = 0;
			float TailX = 0;
			float TailY = 0;
			NumberFormatInfo Format = new NumberFormatInfo();
			Format.NumberDecimalSeparator = ".";
			Format.NumberGroupSeparator = string.Empty;
			string StrTailX = GetAttribute(ArrowNode, "startPoint2DX");
			string StrTailY = GetAttribute(ArrowNode, "startPoint2DY");
			if (string.IsNullOrEmpty(StrTailX)
					&& string.IsNullOrEmpty(StrTailY))
			{
				StrTailX = GetAttribute(ArrowNode, "startPoint3DX");
				StrTailY = GetAttribute(ArrowNode, "startPoint3DY");
			}
			if (!string.IsNullOrEmpty(StrTailX)
					&& !float.TryParse(StrTailX, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out TailX))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(StrTailY)
					&& !float.TryParse(StrTailY, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out TailY))
			{
				return false;
			}
			float ReactionArrowTailX = TailX;
			float ReactionArrowTailY = TailY;
			TailX = 0;
			TailY = 0;
			string StrHeadX = GetAttribute(ArrowNode, "endPoint2DX");
			string StrHeadY = GetAttribute(ArrowNode, "endPoint2DY");
			if (string.IsNullOrEmpty(StrHeadX)
					&& string.IsNullOrEmpty(StrHeadY))
			{
				StrHeadX = GetAttribute(ArrowNode, "endPoint3DX");
				StrHeadY = GetAttribute(ArrowNode, "endPoint3DY");
			}
			if (!string.IsNullOrEmpty(StrHeadX)
					&& !float.TryParse(StrHeadX, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out HeadX))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(StrHeadY)
					&& !float.TryParse(StrHeadY, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out HeadY))
			{
				return false;
			}
			float ReactionArrowHeadX = HeadX;
			float ReactionArrowHeadY = HeadY;
			if (ReactionArrowTailX != ReactionArrowHeadX
					|| ReactionArrowTailY != ReactionArrowHeadY)
			{
				ArrowData Arrow = new ArrowData();
				Arrow.EndPosition = new PointF(ReactionArrowTailX, ReactionArrowTailY);
				Arrow.HeadPosition = new PointF(ReactionArrowHeadX, ReactionArrowHeadY);
				if (ArrowColor != Color.Transparent)
				{
					Arrow.Color = ArrowColor;
				}
				Container.Add(Arrow);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Unlike the arrow and atom readers, a plus with no coordinates at all is rejected instead
		/// of being placed at the origin.
		/// </summary>
		private bool ImportReactionPlus(ObjectDataContainer Container, XmlNode PlusNode, Color PlusColor)
		{
			float X = 0;
			float Y = 0;
			NumberFormatInfo Format = new NumberFormatInfo();
			Format.NumberDecimalSeparator = ".";
			Format.NumberGroupSeparator = string.Empty;
			string StrX = GetAttribute(PlusNode, "coord2DX");
			string StrY = GetAttribute(PlusNode, "coord2DY");
			if (string.IsNullOrEmpty(StrX)
					&& string.IsNullOrEmpty(StrY))
			{
				StrX = GetAttribute(PlusNode, "coord3DX");
				StrY = GetAttribute(PlusNode, "coord3DY");
			}
			if (string.IsNullOrEmpty(StrX)
					&& string.IsNullOrEmpty(StrY))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(StrX)
					&& !float.TryParse(StrX, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out X))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(StrY)
					&& !float.TryParse(StrY, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out Y))
			{
				return false;
			}
			PlusData Plus = new PlusData();
			Plus.Position = new PointF(X, Y);
			if (PlusColor != Color.Transparent)
			{
				Plus.Color = PlusColor;
			}
			Container.Add(Plus);
			return true;
		}
		
		/// <summary>
		/// Scans the direct children of a reaction or role node for arrow and plus elements. The
		/// colour passed on is read from this parent node, not from the arrow or plus element
		/// itself.
		/// </summary>
		private void ImportReactionInfo(ObjectDataContainer Container, XmlNode Node)
		{
			foreach (XmlNode Child in Node.ChildNodes)
			{
				switch (Child.Name)
				{
					case "arrow":
						this.ImportReactionArrow(Container, Child, this.LoadColor(Node));
						break;
					case "plusSymbol":
						this.ImportReactionPlus(Container, Child, this.LoadColor(Node));
						break;
				}
			}
		}
		
		private void ImportSimpleDataText(ObjectDataContainer Container, string Value, float x, float y)
		{
			 MultiTextData Text = new MultiTextData();
			 Text.Position = new PointF(x, y);
			 Text.AutoSize = true;
			 Text.Text = Value;
			 Container.Add(Text);
		}
		
		/// <summary>
		/// Every recognised simpleData child becomes its own text at the single position read from
		/// the complexData node, so several texts in one block are stacked at the same point. An
		/// unparsable coordinate drops the whole block.
		/// </summary>
		private void ImportComplexData(ObjectDataContainer Container, XmlNode ComplexDataNode)
		{
			float X = 0;
			float Y = 0;
			NumberFormatInfo Format = new NumberFormatInfo();
			Format.NumberDecimalSeparator = ".";
			Format.NumberGroupSeparator = string.Empty;
			string StrX = GetAttribute(ComplexDataNode, "coord2DX");
			string StrY = GetAttribute(ComplexDataNode, "coord2DY");
			if (string.IsNullOrEmpty(StrX)
					&& string.IsNullOrEmpty(StrY))
			{
				StrX = GetAttribute(ComplexDataNode, "coord3DX");
				StrY = GetAttribute(ComplexDataNode, "coord3DY");
			}
			if (!string.IsNullOrEmpty(StrX)
					&& !float.TryParse(StrX, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out X))
			{
				return;
			}
			if (!string.IsNullOrEmpty(StrY)
					&& !float.TryParse(StrY, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out Y))
			{
				return;
			}
			XmlAttributeCollection SimpleDataAttr;
			XmlAttribute Name;
			XmlAttribute Value;
			foreach (XmlNode Child in ComplexDataNode.ChildNodes)
			{
				if (Child.Name == "simpleData")
				{
					SimpleDataAttr = Child.Attributes;
					if (SimpleDataAttr != null)
					{
						Name = SimpleDataAttr["name"];
						Value = SimpleDataAttr["value"];
						if (Name != null && Value != null)
						{
							// Both recognised names are imported the same way; other names are
							// ignored.
							switch (Name.Value)
							{
								case "AttachedText":
									ImportSimpleDataText(Container, Value.Value, X, Y);
									break;
								case "Floating Text":
									ImportSimpleDataText(Container, Value.Value, X, Y);
									break;
							}
						}
					}
				}
			}
		}
		
		private void ImportCustomData(ObjectDataContainer Container, XmlNode Node)
		{
			foreach (XmlNode Child in Node.ChildNodes)
			{
				if (Child.Name == "complexData")
				{
					ImportComplexData(Container, Child);
				}
			}
		}
		
		private void LoadAtomCustomData(ObjectDataContainer Container, AbstractAtomBaseData Atom, XmlNode Node)
		{
			foreach (XmlNode Child in Node.ChildNodes)
			{
				if (Child.Name == "customData")
				{
					ImportCustomData(Container, Child);
				}
			}
		}

		private void ImportCustomDataList(ObjectDataContainer Container, XmlNodeList Nodes)
		{
			foreach (XmlNode Child in Nodes)
			{
				ImportCustomData(Container, Child);
			}
		}
		
		/// <summary>
		/// Applies a user-set chiral category to the fragment that holds the molecule's first atom.
		/// Anything other than mode "user", or a missing category, leaves the fragment unchanged.
		/// The categories absolute, absoluteUnknown and relative map to Abs, AbsUnk and Rac.
		/// </summary>
		private void ImportChiralClassification(ObjectDataContainer Container, XmlNode Node,  FragmentData Fragment)
		{
			if (Fragment == null || Container.Fragments.Count < 1)
			{
				return;
			}
			string Mode = GetAttribute(Node, "mode");
			if (string.IsNullOrEmpty(Mode) || !Mode.Equals("user"))
			{
				return;
			}
			XmlAttributeCollection NodeAttribs = Node.Attributes;
			if (NodeAttribs != null)
			{
				XmlAttribute Category = NodeAttribs["category"];
				if (Category == null)
				{
					return;
				}
				FragmentData Sketch;
				if (Fragment == null)
				{
					Sketch = Container.Fragments[0];
				}
				else
				{
					Sketch = Fragment;
				}
				switch (Category.Value)
				{
					case "absolute":
						Sketch.ChiralClassification = ChiralClassifications.Abs;
						break;
					case "absoluteUnknown":
						Sketch.ChiralClassification = ChiralClassifications.AbsUnk;
						break;
					case "relative":
						Sketch.ChiralClassification = ChiralClassifications.Rac;
						break;
				}
			}
		}

		/// <summary>
		/// Same guards as the chiral variant. Only the "pureUnknown" category is mapped.
		/// </summary>
		private void ImportGeometricClassification(ObjectDataContainer Container, XmlNode Node, FragmentData Fragment)
		{
			if (Fragment == null || Container.Fragments.Count < 1)
			{
				return;
			}
			string Mode = GetAttribute(Node, "mode");
			if (string.IsNullOrEmpty(Mode) || !Mode.Equals("user"))
			{
				return;
			}
			XmlAttributeCollection NodeAttribs = Node.Attributes;
			if (NodeAttribs != null)
			{
				XmlAttribute Category = NodeAttribs["category"];
				if (Category == null)
				{
					return;
				}
				FragmentData Sketch;
				if (Fragment == null)
				{
					Sketch = Container.Fragments[0];
				}
				else
				{
					Sketch = Fragment;
				}
				switch (Category.Value)
				{
					case "pureUnknown":
						Sketch.GeometricClassification = GeometricClassifications.GeoUnk;
						break;
				}
			}
		}

		/// <summary>
		/// Finds the fragment through the first id in the molecule's "atoms" list. This relies on
		/// InitializeFragments having run after the atoms and bonds were imported; if that id is
		/// unknown, nothing is applied.
		/// </summary>
		private void ImportStereoChemistry(ObjectDataContainer Container, XmlNode Node)
		{
			string AtomsString = GetAttribute(Node, "atoms");
			if (string.IsNullOrEmpty(AtomsString))
			{
				return;
			}
			string[] Atoms = AtomsString.Split(new char[] { ' ' });
			if (Atoms.Length == 0)
			{
				return;
			}
			string Id = Atoms[0];
			object TempAtom = _AtomHash[Id];
			if (TempAtom == null)
			{
				return;
			}
			FragmentData Fragment = ((AbstractAtomBaseData) TempAtom).Fragment;
			foreach (XmlNode Child in Node.ChildNodes)
			{
				switch (Child.Name)
				{
					case "chiralCategory":
						ImportChiralClassification(Container, Child, Fragment);
						break;
					case "geometricCategory":
						ImportGeometricClassification(Container, Child, Fragment);
						break;
				}
			}
		}

		private void ImportStereoChemistryList(ObjectDataContainer Container, XmlNodeList MolNodes)
		{
			foreach (XmlNode Node in MolNodes)
			{
				ImportStereoChemistry(Container, Node);
			}
		}

		/// <summary>
		/// Reads the two end points of one bracket line. The 3D X/Y values are used only when both
		/// 2D values of that point are missing. Returns false on a parse failure, or when both
		/// points coincide, so a degenerate bracket is not used.
		/// </summary>
		private bool ImportBracketCoordinates(XmlNode BracketNode, out float firstX, out float firstY, out float secondX, out float secondY)
		{
			firstX = 0;
			firstY = 0;
			secondX = 0;
			secondY = 0;
			float X = 0;
			float Y = 0;
			NumberFormatInfo Format = new NumberFormatInfo();
			Format.NumberDecimalSeparator = ".";
			Format.NumberGroupSeparator = string.Empty;
			string StrX = GetAttribute(BracketNode, "firstPoint2DX");
			string StrY = GetAttribute(BracketNode, "firstPoint2DY");
			if (string.IsNullOrEmpty(StrX)
					&& string.IsNullOrEmpty(StrY))
			{
				StrX = GetAttribute(BracketNode, "firstPoint3DX");
				StrY = GetAttribute(BracketNode, "firstPoint3DY");
			}
			if (!string.IsNullOrEmpty(StrX)
					&& !float.TryParse(StrX, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out X))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(StrY)
					&& !float.TryParse(StrY, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out Y))
			{
				return false;
			}
			firstX = X;
			firstY = Y;
			X = 0;
			Y = 0;
			StrX = GetAttribute(BracketNode, "secondPoint2DX");
			StrY = GetAttribute(BracketNode, "secondPoint2DY");
			if (string.IsNullOrEmpty(StrX)
					&& string.IsNullOrEmpty(StrY))
			{
				StrX = GetAttribute(BracketNode, "secondPoint3DX");
				StrY = GetAttribute(BracketNode, "secondPoint3DY");
			}
			if (!string.IsNullOrEmpty(StrX)
					&& !float.TryParse(StrX, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out X))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(StrY)
					&& !float.TryParse(StrY, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Format, out Y))
			{
				return false;
			}
			secondX = X;
			secondY = Y;
			return firstX != secondX
					|| firstY != secondY;
		}

		/// <summary>
		/// Collects the first two valid bracket lines (p1–p2 and p3–p4) and the multiplier, then
		/// adds one bracket object. With no multiplier the bracket stays Generic. A numeric value
		/// makes it a Multiple bracket with that repeat count. An empty value makes it a structural
		/// repeat unit labelled from its range, so min 1 and max 5 give "1-5", and a missing min
		/// gives "-5". Returns false when fewer than two bracket lines are usable.
		/// </summary>
		private bool ImportRepeatUnitBracket(ObjectDataContainer Container, XmlNode RepeatUnitNode, Color RepeatUnitColor)
		{
			BracketTypes RepeatUnitType = BracketTypes.Generic;
			bool FirstBracket = true;
			bool HasBracket = false;
			PointF p1 = new PointF();
			PointF p2 = new PointF();
			PointF p3 = new PointF();
			PointF p4 = new PointF();
			int CrpMultipler = 0;
			string StrSRUAlias = string.Empty;
			float firstX;
			float firstY;
			float secondX;
			float secondY;
			foreach (XmlNode Child in RepeatUnitNode.ChildNodes)
			{
				switch (Child.Name)
				{
					case "bracket":
						if (HasBracket)
						{
							continue;
						}
						firstX = 0;
						firstY = 0;
						secondX = 0;
						secondY = 0;
						if (!ImportBracketCoordinates(Child, out firstX, out firstY, out secondX, out secondY))
						{
							continue;
						}
						if (FirstBracket)
						{
							p1.X = firstX;
							p1.Y = firstY;
							p2.X = secondX;
							p2.Y = secondY;
							FirstBracket = false;
						}
						else
						{
							p3.X = firstX;
							p3.Y = firstY;
							p4.X = secondX;
							p4.Y = secondY;
							HasBracket = true;
						}
						break;
					case "multiplier":
						string StrMultipler = GetAttribute(Child, "value");
						if (string.IsNullOrEmpty(StrMultipler))
						{
							RepeatUnitType = BracketTypes.SRU;
							foreach (XmlNode Child2 in Child.ChildNodes)
							{
								if (Child2.Name == "range")
								{
									StrSRUAlias = GetAttribute(Child2, "min")
											+ "-"
											+ GetAttribute(Child2, "max");
								}
							}
						}
						else
						{
							int Mult;
							if (int.TryParse(StrMultipler, out Mult))
							{
								CrpMultipler = Mult;
								RepeatUnitType = BracketTypes.Multiple;
							}
						}
						break;
				}
				// Stops scanning once both bracket lines and a non-generic type are known. Later
				// children, including further multipliers, are then ignored.
				if (HasBracket && RepeatUnitType != BracketTypes.Generic)
				{
					break;
				}
			}
			if (!HasBracket)
			{
				return false;
			}
			switch (RepeatUnitType)
			{
				case BracketTypes.Generic:
					StandardBracketData GenericRepeatUnit = new StandardBracketData();
					GenericRepeatUnit.SetBracketPositions(p1, p2, p3, p4);
					if (RepeatUnitColor != Color.Transparent)
					{
						GenericRepeatUnit.Color = RepeatUnitColor;
					}
					Container.Add(GenericRepeatUnit);
					break;
				case BracketTypes.Multiple:
					MultipleBracketData MultipleBracket= new MultipleBracketData();
					MultipleBracket.RepeatCount = CrpMultipler;
					MultipleBracket.SetBracketPositions(p1, p2, p3, p4);
					if (RepeatUnitColor != Color.Transparent)
					{
						MultipleBracket.Color = RepeatUnitColor;
					}
					Container.Add(MultipleBracket);
					break;
				case BracketTypes.SRU:
					SRUBracketData SRUBracket = new SRUBracketData();
					string repetition = GetAttribute(RepeatUnitNode, "repetition");
					// Only "headToHead" and "unknown" repetition values change the connectivity;
					// any other value keeps the bracket's default.
					switch(repetition)
					{
						case "headToHead":
							SRUBracket.BracketConnectivity = BracketConnectivities.HH;
							break;
						case "unknown":
							SRUBracket.BracketConnectivity = BracketConnectivities.EU;
							break;
					}
					if (StrSRUAlias != string.Empty)
					{
						SRUBracket.SRULabel = StrSRUAlias;
					}
					SRUBracket.SetBracketPositions(p1, p2, p3, p4);
					if (RepeatUnitColor != Color.Transparent)
					{
						SRUBracket.Color = RepeatUnitColor;
					}
					Container.Add(SRUBracket);
					break;
			}
			return true;
		}

		/// <summary>
		/// Imports every repeatUnit node whose id equals the requested one and which has a
		/// non-empty "content" attribute. An empty content ends the search for this id at once
		/// instead of moving on to the next node.
		/// </summary>
		private void ImportRepeatUnit(ObjectDataContainer Container, string RepeatUnitsID, XmlNodeList RepeatUnitsNodes)
		{
			string Id;
			string RepUnits;
			char[] Splitters;
			string[] SingleRepUnits;
			foreach (XmlNode RepeatUnitNode in RepeatUnitsNodes)
			{
				Id = this.GetID(RepeatUnitNode);
				if (!RepeatUnitsID.Equals(Id))
				{
					continue;
				}
				RepUnits = this.GetAttribute(RepeatUnitNode, "content");
				if (string.IsNullOrEmpty(RepUnits))
				{
					return;
				}
				Splitters = new char[] { ' ' };
				SingleRepUnits = RepUnits.Split(Splitters);
				if (SingleRepUnits.Length == 0)
				{
					return;
				}
				this.ImportRepeatUnitBracket(Container, RepeatUnitNode, this.LoadColor(RepeatUnitNode));
			}
		}

		private void ImportRepeatUnits(ObjectDataContainer Container, string[] RepeatUnitsIDs, XmlNodeList RepeatUnitsNodes)
		{
			foreach (string RepeatUnitID in RepeatUnitsIDs)
			{
				this.ImportRepeatUnit(Container, RepeatUnitID, RepeatUnitsNodes);
			}
		}

		/// <summary>
		/// The molecule's "repeatUnits" attribute lists repeat unit ids separated by single spaces.
		/// Each id is looked up among all repeatUnit nodes in the document.
		/// </summary>
		private void ImportRepeatUnitsList(ObjectDataContainer Container, XmlNode MolNode, XmlNodeList RepeatUnitsNodes)
		{
			string RepUnitAttrs = this.GetAttribute(MolNode, "repeatUnits");
			if (string.IsNullOrEmpty(RepUnitAttrs))
			{
				return;
			}
			char[] Splitters = new char[] { ' ' };
			string[] RepUnitNodeIDs = RepUnitAttrs.Split(Splitters);
			if (RepUnitNodeIDs.Length == 0)
			{
				return;
			}
			this.ImportRepeatUnits(Container, RepUnitNodeIDs, RepeatUnitsNodes);
		}

		private void ImportRepeatUnitsList(ObjectDataContainer Container, XmlNodeList MolNodes, XmlNodeList RepeatUnitsNodes)
		{
			foreach (XmlNode Node in MolNodes)
			{
				ImportRepeatUnitsList(Container, Node, RepeatUnitsNodes);
			}
		}

		/// <summary>
		/// Main import pipeline. It queries all needed node sets, imports atoms then bonds, and
		/// builds fragments from them. Plain structures are then decorated and laid out. Reactions
		/// are split into reactant and product containers and placed at Location. Returns null when
		/// the document has neither atoms nor top-level custom data.
		/// </summary>
		private ObjectDataContainer Import(PointF Location)
		{
			XmlNamespaceManager NsMgr = new XmlNamespaceManager(_Document.NameTable);
			// The "acc" prefix binds the format's namespace so the XPath queries below match
			// elements in that namespace.
			NsMgr.AddNamespace("acc", "http://www.accelrys.com/chemistry");
			XmlNodeList ReactionNodes = null;
			XmlNodeList RoleNodes = null;
			XmlNodeList MapNodes = null;
			XmlNodeList StructureNodes = null;
			XmlNodeList RepeatUnitNodes = null;
			XmlNodeList AtomNodes = null;
			XmlNodeList BondNodes = null;
			XmlNodeList CustomNodes = null;
			try
			{
				ReactionNodes = this._Document.SelectNodes("//acc:reaction", NsMgr);
				StructureNodes = _Document.SelectNodes("//acc:molecule", NsMgr);
				RepeatUnitNodes = _Document.SelectNodes("//acc:repeatUnit", NsMgr);
				AtomNodes = _Document.SelectNodes("//acc:atom", NsMgr);
				BondNodes = _Document.SelectNodes("//acc:bond", NsMgr);
				// Roles and maps are only queried when a reaction exists, so they stay null for
				// plain structures, which never read them.
				if (ReactionNodes.Count > 0)
				{
					RoleNodes = _Document.SelectNodes("//acc:reactionRole", NsMgr);
					MapNodes = _Document.SelectNodes("//acc:reactionMapList", NsMgr);
				}
				// Custom data inside atoms is excluded because ImportAtom already turned it into
				// texts.
				CustomNodes = _Document.SelectNodes("//acc:customData[not(ancestor::acc:atom)]", NsMgr);
			}
			catch(Exception Ex)
			{
				// XPath failures are rethrown as the import exception type, as load errors are.
				throw new DataTransfer.ImportException(Ex);
			}
			if (AtomNodes.Count == 0 && CustomNodes.Count == 0)
			{
				return null;
			}
			ObjectDataContainer Sketch = new ObjectDataContainer();
			// A document holding only free texts is still imported and positioned at Location.
			if (AtomNodes.Count == 0)
			{
				ImportCustomDataList(Sketch, CustomNodes);
				LayoutStructure(Sketch, Location);
				return Sketch;
			}
			ImportAtoms(Sketch, AtomNodes);
			ImportBonds(Sketch, BondNodes);
			// Fragments must exist before the stereo and sub-container steps, which read
			// Atom.Fragment.
			Sketch.InitializeFragments();
			if (ReactionNodes == null
					|| ReactionNodes.Count == 0)
			{
				ImportCustomDataList(Sketch, CustomNodes);
				ImportStereoChemistryList(Sketch, StructureNodes);
				ImportRepeatUnitsList(Sketch, StructureNodes, RepeatUnitNodes);
				LayoutStructure(Sketch, Location);
				return Sketch;
			}
			// Free texts are kept apart from the molecules during a reaction import. Atom-attached
			// texts already sitting in Sketch are moved over too, so that MoveContainer can later
			// hand each text to the component it lies beside.
			ObjectDataContainer Custom = new ObjectDataContainer();
			ImportCustomDataList(Custom, CustomNodes);
			MultiTextData Text;
			while (Sketch.Texts.Count > 0)
			{
				Text = Sketch.Texts[0];
				Sketch.Remove(Text);
				Custom.Add(Text);
			}
			if (MapNodes != null
					&& MapNodes.Count > 0)
			{
				ImportMapping(Sketch, MapNodes);
			}
			ArrayList ReactantContainers = new ArrayList();
			ArrayList ProductContainers = new ArrayList();
			// Only the first reaction node in the document is used. Its arrows and pluses are
			// added to Sketch, and each role molecule becomes its own sub-container.
			SplitContainer(Sketch, ReactantContainers, ProductContainers, ReactionNodes, RoleNodes, StructureNodes, RepeatUnitNodes);
			float Left = Location.X;
			float Top = Location.Y;
			// When the file supplies an arrow, the drawn layout is kept: the first arrow and all
			// pluses are scaled with the components and moved as one unit. Objects in Sketch that
			// belong to no role molecule are not carried into the result.
			if (Sketch.Arrows.Length > 0)
			{
				Custom.Add(Sketch.Arrows[0]);
				for(int i = 0; i < Sketch.Plusses.Length; i++)
				{
					Custom.Add(Sketch.Plusses[i]);
				}
				ScaleContainers(Sketch, ReactantContainers, ProductContainers, Custom);
				ObjectDataContainer TempSketch = new ObjectDataContainer();
				int j;
				for (j = 0; j < ReactantContainers.Count; j++)
				{
					TempSketch.AddContainerContents((ObjectDataContainer) ReactantContainers[j]);
				}
				int k;
				for (k = 0; k < ProductContainers.Count; k++)
				{
					TempSketch.AddContainerContents((ObjectDataContainer) ProductContainers[k]);
				}
				TempSketch.AddContainerContents(Custom);
				MoveContainer(TempSketch, new PointF(Left, Top));
				return TempSketch;
			}
			// Without a drawn arrow, a fresh left-to-right layout is built: reactants separated by
			// pluses, a generated arrow, then products. All items are vertically centred on the
			// tallest component and spaced by the configured component distance.
			ScaleContainers(Sketch, ReactantContainers, ProductContainers, Custom);
			Sketch = new ObjectDataContainer();
			float MaxContainerHeight = GetMaxContainerHeight(ReactantContainers, ProductContainers);
			AddContainers(Sketch, ReactantContainers, true, Custom, ref Left, Top, MaxContainerHeight, _Configuration.ReactionConfiguration.ComponentDistance);
			AddArrow(Sketch, ref Left, Top, MaxContainerHeight, _Configuration.ReactionConfiguration.ArrowLength, _Configuration.ReactionConfiguration.ComponentDistance);
			AddContainers(Sketch, ProductContainers, false, Custom, ref Left, Top, MaxContainerHeight, _Configuration.ReactionConfiguration.ComponentDistance);
			return Sketch;
		}
		
		/// <summary>
		/// Scales the whole container so its average bond length equals the configured default,
		/// then translates it so its top-left corner lands on Location. For example, an average of
		/// 1.5 with a default of 30 gives a scale factor of 20. Without bonds, or with a zero
		/// average, the scaling step is skipped.
		/// </summary>
		private void LayoutStructure(ObjectDataContainer Container, PointF Location)
		{
			if (Container.BondCount != 0)
			{
				float AverageBondLength = Container.AverageBondLength;
				if (AverageBondLength > 0)
				{
					float ScaleFactor = (float) (_Configuration.BondConfiguration.BondDefaultLength / AverageBondLength);
					TransformationF Transformations = new TransformationF();
					Transformations.Scale(ScaleFactor, ScaleFactor);
					Container.Transform(Transformations);
				}
			}
			if (Container.ProvidesPositions)
			{
				VectorF Vector = Location - Container.TopLeftPosition;
				TransformationF Transformations = new TransformationF();
				Transformations.Translate(Vector);
				Container.Transform(Transformations);
			}
		}
		
		/// <summary>
		/// The scale factor comes from the full sketch but is applied to the reactant, product and
		/// custom containers, so all parts keep their relative positions. With no bonds, the larger
		/// side of the bounding box stands in for the bond length, so the drawing's largest extent
		/// becomes one default bond length.
		/// </summary>
		private void ScaleContainers(ObjectDataContainer Container, ArrayList Reactants, ArrayList Products, ObjectDataContainer Custom)
		{
			float AverageBondLength = 1;
			if (Container.BondCount == 0)
			{
				RectangleF BoundingRectangle = Container.BoundingRectangle;
				if (BoundingRectangle != RectangleF.Empty)
				{
					if (BoundingRectangle.Width > BoundingRectangle.Height)
					{
						AverageBondLength = BoundingRectangle.Width;
					}
					else
					{
						AverageBondLength = BoundingRectangle.Height;
					}
				}
			}
			else
			{
				AverageBondLength = Container.AverageBondLength;
			}
			if (AverageBondLength > 0)
			{
				float ScaleFactor = (float) (_Configuration.BondConfiguration.BondDefaultLength / AverageBondLength);
				TransformationF Transformations = new TransformationF();
				Transformations.Scale(ScaleFactor, ScaleFactor);
				foreach (ObjectDataContainer Reactant in Reactants)
				{
					Reactant.Transform(Transformations);
				}
				foreach (ObjectDataContainer Product in Products)
				{
					Product.Transform(Transformations);
				}
				Custom.Transform(Transformations);
			}
		}
		
		/// <summary>
		/// The tallest reactant or product sets the row height that AddArrow, AddPlus and
		/// AddContainers centre on; a container without positions counts as 0.
		/// </summary>
		private float GetMaxContainerHeight(ArrayList Reactants, ArrayList Products)
		{
			float MaxContainerHeight = 0F;
			foreach (ObjectDataContainer Reactant in Reactants)
			{
				MaxContainerHeight = System.Math.Max(GetContainerHeight(Reactant), MaxContainerHeight);
			}
			foreach (ObjectDataContainer Product in Products)
			{
				MaxContainerHeight = System.Math.Max(GetContainerHeight(Product), MaxContainerHeight);
			}
			return MaxContainerHeight;
		}
		
		private float GetContainerHeight(ObjectDataContainer Container)
		{
			if (!Container.ProvidesPositions)
			{
				return 0;
			}
			PointF HelpPoint = Container.BottomRightPosition;
			return HelpPoint.Y - Container.TopLeftPosition.Y;
		}
		
		private float GetContainerWidth(ObjectDataContainer Container)
		{
			if (!Container.ProvidesPositions)
			{
				return 0;
			}
			PointF HelpPoint = Container.BottomRightPosition;
			return HelpPoint.X - Container.TopLeftPosition.X;
		}
		
		private void MoveContainer(ObjectDataContainer Container, PointF Destination)
		{
			MoveContainer(Container, Destination, null, false);
		}
		
		/// <summary>
		/// Translates the container so its top-left corner lands on Destination. When Custom is
		/// given, each text whose X is at or left of the container's right edge (measured before
		/// the move) is first moved into the container, so it travels with it. With DoAll, every
		/// remaining text is taken.
		/// </summary>
		private void MoveContainer(ObjectDataContainer Container, PointF Destination, ObjectDataContainer Custom, bool DoAll)
		{
			if (!Container.ProvidesPositions)
			{
				return;
			}
			VectorF Vector = Destination - Container.TopLeftPosition;
			if (Custom != null)
			{
				PointF HelpPoint = Container.BottomRightPosition;
				float Right = HelpPoint.X;
				foreach (MultiTextData Text in Custom.Texts)
				{
					if (!DoAll)
					{
						if (!(Text.Position.X <= Right))
						{
							continue;
						}
					}
					Custom.Remove(Text);
					Container.Add(Text);
				}
			}
			TransformationF Transformations = new TransformationF();
			Transformations.Translate(Vector);
			Container.Transform(Transformations);
		}
		
		/// <summary>
		/// Places a plus at the current cursor and advances the cursor by Distance, so the next
		/// component starts one distance to the right of the plus.
		/// </summary>
		private void AddPlus(ObjectDataContainer Container, ref float Left, float Y, float Distance)
		{
			PlusData Plus = new PlusData();
			Plus.Position = new PointF(Left, Y);
			Container.Add(Plus);
			Left = Left + Distance;
		}
		
		/// <summary>
		/// Draws a horizontal arrow at half the row height. For example, Left 0, Length 50 and
		/// Distance 20 give an arrow from 0 to 50 and a new Left of 70.
		/// </summary>
		private void AddArrow(ObjectDataContainer Container, ref float Left, float Top, float MaxHeight, float Length, float Distance)
		{
			float Y = Top + 0.5F * MaxHeight;
			ArrowData Arrow = new ArrowData();
			Arrow.EndPosition = new PointF(Left, Y);
			Arrow.HeadPosition = new PointF(Left + Length, Y);
			Container.Add(Arrow);
			Left = Left + (Length + Distance);
		}
		
		/// <summary>
		/// Places the containers left to right, putting a plus between neighbours, and centres each
		/// one vertically. For example, MaxHeight 100 and a component 40 high give Y = Top + 30.
		/// Because Import passes true for the reactants, any texts still unclaimed move with the
		/// last reactant, so the products normally find none left.
		/// </summary>
		private void AddContainers(ObjectDataContainer Container, ArrayList Containers, bool LastContainers, ObjectDataContainer Custom, ref float Left, float Top, float MaxHeight, float Distance)
		{
			for (int i = 0; i < Containers.Count; i++)
			{
				if (i != 0)
				{
					AddPlus(Container, ref Left, Top + 0.5F * MaxHeight, Distance);
				}
				ObjectDataContainer CrpContainer = (ObjectDataContainer) Containers[i];
				float X = Left;
				float Y = Top + 0.5F * (MaxHeight - GetContainerHeight(CrpContainer));
				float Width = GetContainerWidth(CrpContainer);
				bool DoAll = LastContainers && i == Containers.Count - 1;
				MoveContainer(CrpContainer, new PointF(X, Y), Custom, DoAll);
				Container.AddContainerContents(CrpContainer);
				Left = Left + (Width + Distance);
			}
		}
		
		/// <summary>
		/// Only the first reaction node is processed, even if the document holds several.
		/// </summary>
		private void SplitContainer(ObjectDataContainer Container, ArrayList ReactantContainer, ArrayList ProductContainer, XmlNodeList ReactionNodes, XmlNodeList RoleNodes, XmlNodeList StructureNodes, XmlNodeList RepeatUnitNodes)
		{
			this.SplitContainer(Container, ReactantContainer, ProductContainer, ReactionNodes[0], RoleNodes, StructureNodes, RepeatUnitNodes);
		}
		
		private void SplitContainer(ObjectDataContainer Container, ArrayList ReactantContainer, ArrayList ProductContainer, XmlNode ReactionNode, XmlNodeList RoleNodes, XmlNodeList StructureNodes, XmlNodeList RepeatUnitNodes)
		{
			// Arrows and pluses drawn directly under the reaction node are added before the roles
			// are processed.
			this.ImportReactionInfo(Container, ReactionNode);
			this.SplitContainer(Container, ReactantContainer, ProductContainer, this.GetID(ReactionNode), RoleNodes, StructureNodes, RepeatUnitNodes);
		}
		
		/// <summary>
		/// For each role that names this reaction, it imports the role's own arrows and pluses and
		/// builds a sub-container for the referenced molecule. The sub-container is filed as a
		/// product only for type "product"; every other or missing type counts as a reactant.
		/// Stereo categories and repeat-unit brackets are then applied to that sub-container.
		/// </summary>
		private void SplitContainer(ObjectDataContainer Container, ArrayList ReactantContainer, ArrayList ProductContainer, string ReactionID, XmlNodeList RoleNodes, XmlNodeList StructureNodes, XmlNodeList RepeatUnitNodes)
		{
			string RoleReaction;
			ObjectDataContainer TempContainer;
			string MolID;
			string RoleType;
			XmlNode StructureNode;
			foreach(XmlNode RoleNode in RoleNodes)
			{
				RoleReaction = this.GetAttribute(RoleNode, "reaction");
				if(RoleReaction.Equals(ReactionID))
				{
					this.ImportReactionInfo(Container, RoleNode);
					MolID = this.GetAttribute(RoleNode, "molecule");
					if(!string.IsNullOrEmpty(MolID))
					{
						TempContainer = this.GetContainer(Container, MolID, StructureNodes);
						if(TempContainer != null)
						{
							RoleType = this.GetAttribute(RoleNode, "type");
							if(RoleType == "reactant")
							{
								ReactantContainer.Add(TempContainer);
							}
							else if(RoleType == "product")
							{
								ProductContainer.Add(TempContainer);
							}
							else
							{
								ReactantContainer.Add(TempContainer);
							}
							StructureNode = this.GetMoleculeNodeForID(MolID, StructureNodes);
							if(StructureNode != null)
							{
								ImportStereoChemistry(TempContainer, StructureNode);
								ImportRepeatUnitsList(TempContainer, StructureNode, RepeatUnitNodes);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first molecule node with the given id, or null.
		/// </summary>
		private XmlNode GetMoleculeNodeForID(string MolID, XmlNodeList StructureNodes)
		{
			string Id;
			foreach (XmlNode MolNode in StructureNodes)
			{
				Id = this.GetID(MolNode);
				if (MolID.Equals(Id))
				{
					return MolNode;
				}
			}
			return null;
		}
		
		/// <summary>
		/// A molecule without an "atoms" attribute yields no container, and its role is skipped.
		/// </summary>
		private ObjectDataContainer GetContainer(ObjectDataContainer Container, string MolID, XmlNodeList StructureNodes)
		{
			XmlNode MolNode = this.GetMoleculeNodeForID(MolID, StructureNodes);
			if(MolNode == null)
			{
				return null;
			}
			string AtomList = this.GetAttribute(MolNode, "atoms");
			if(!string.IsNullOrEmpty(AtomList))
			{
				return GetContainer(Container, AtomList);
			}
			return null;
		}
		
		/// <summary>
		/// Collects the listed atoms, each atom's fragment (added once) and every bond touching one
		/// of the atoms (also added once via Contains), taking all of them from the previously
		/// imported objects. Ids that do not resolve are skipped.
		/// </summary>
		private ObjectDataContainer GetContainer(ObjectDataContainer Container, string AtomList)
		{
			ObjectDataContainer SubContainer = new ObjectDataContainer();
			string[] AtomIDs = AtomList.Split(new char[] { ' ' });
			AbstractAtomBaseData Atom;
			int j;
			BondData Bond;
			foreach(string AtomID in AtomIDs)
			{
				Atom = (AbstractAtomBaseData)this._AtomHash[AtomID];
				if(Atom != null)
				{
					SubContainer.Add(Atom);
					if (!SubContainer.Contains(Atom.Fragment))
					{
						SubContainer.Add(Atom.Fragment);
					}
					for(j = 0; j < Atom.ConnectedBondCount; j++)
					{
						Bond = Atom.GetConnectedBond(j);
						if(Bond != null)
						{
							if(!SubContainer.Contains(Bond))
							{
								SubContainer.Add(Bond);
							}
						}
					}
				}
			}
			return SubContainer;
		}
		
		public static ObjectDataContainer Import(string Data, SketchConfiguration Configuration, PointF Location)
		{
			return Import(new StringReader(Data), Configuration, Location);
		}

		public static ObjectDataContainer Import(Stream Stream, SketchConfiguration Configuration, PointF Location)
		{
			return Import(new StreamReader(Stream), Configuration, Location);
		}
		
		/// <summary>
		/// With XmlResolver set to null, loading does not fetch external DTDs or entities. Only
		/// XmlException is wrapped in the import exception type; other exceptions from reading
		/// propagate unchanged.
		/// </summary>
		public static ObjectDataContainer Import(TextReader Reader, SketchConfiguration Configuration, PointF Location)
		{
			XmlDocument Document = new XmlDocument();
			Document.XmlResolver = null;
			try
			{
				Document.Load(Reader);
			}
			catch(XmlException Ex)
			{
				throw new DataTransfer.ImportException(Ex);
			}
			AccordXmlImport ChemdrawImport = new AccordXmlImport(Document, Configuration);
			ObjectDataContainer StructureContainer = ChemdrawImport.Import(Location);
			return StructureContainer;
		}
	}
}
