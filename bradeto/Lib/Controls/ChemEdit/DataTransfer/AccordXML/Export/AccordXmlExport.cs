/*
 * Turns a chemistry drawing held in an ObjectDataContainer into an XML document string with a
 * chemistryDoc root element. The public static Export clones the container and builds a one-use
 * instance. GetObjects then copies out the atoms, bonds and texts and groups the drawing into
 * either reactions or plain structures. ExportObjects writes the sections in a fixed order:
 * molecules or reactions, atoms, bonds, repeat-unit brackets, atom map lists, then custom text
 * data. All methods share one XmlWriter and one object-to-ID table, so an element written late can
 * refer by "IDn" to an object first named early. Colours are written as integers with red in the
 * low byte.
 */
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using Properties = bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;
using System.Collections;

using System.Text;
using System.Xml;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML.Export
{
	/// <summary>
	/// One-shot exporter: the private constructor and instance Export are reached only through the
	/// static Export, so the collected lists and the ID table start empty for each export.
	/// </summary>
	internal sealed class AccordXmlExport
	{
		/// <summary>
		/// Snapshot of the container's atoms, filled by GetObjects; ExportAtoms casts each entry
		/// back to AbstractAtomBaseData.
		/// </summary>
		private ArrayList _Atoms = new ArrayList();
		private ArrayList _Bonds = new ArrayList();
		private ObjectDataContainer _Container;
		/// <summary>
		/// Maps each exported object to its "IDn" string. Every cross-reference in the output
		/// (molecule atoms, bond atoms, repeat-unit content, reaction molecules, map lists) is
		/// resolved through this table, so one object keeps one ID throughout.
		/// </summary>
		private Hashtable _IDList = new Hashtable();
		private ArrayList _Texts = new ArrayList();

		/// <summary>
		/// GetObjects sets exactly one of _Reactions and _Structures, or neither when the container
		/// is null; the export steps check for null to decide which branch of the output applies.
		/// </summary>
		private Reactions _Reactions;
		private Structures _Structures;
		/// <summary>
		/// Created in Export before ExportObjects runs; every Export* and Write* method writes
		/// through it and needs it to be open.
		/// </summary>
		private XmlWriter _Writer;

		//=========================================================================
		// Constructor
		//=========================================================================
		private AccordXmlExport(ObjectDataContainer Container)
		{
			_Container = Container;
		}

		//=========================================================================
		// GetObjects
		//=========================================================================
		private void GetObjects()
		{
			// With no container, all lists stay empty and both groupings stay null, so only the
			// document root and its namespace attributes are written.
			if (_Container == null)
				return;

			foreach (AbstractAtomBaseData A in _Container.Atoms)
				_Atoms.Add(A);

			foreach (BondData B in _Container.Bonds)
				_Bonds.Add(B);

			foreach (MultiTextData T in _Container.Texts)
				_Texts.Add(T);

			// The choice is exclusive: for a reaction the structures are reached through
			// Reaction.Reactants and Reaction.Products, so ExportMolecules writes nothing and
			// ExportReaction writes the molecules instead.
			if (_Container.IsReaction)
				_Reactions = new Reactions(_Container);
			else
				_Structures = new Structures(_Container);
		}

		//=========================================================================
		// GetID
		//=========================================================================
		private string GetID(object Object)
		{
			// The lookup is keyed by the object itself, and a null key makes Hashtable throw. For
			// an unseen object the indexer returns null, so a new ID is made from the current
			// entry count.
			string ID = (string) _IDList[Object];

			if (string.IsNullOrEmpty(ID))
			{
				// IDs are numbered by first request. With three objects already stored, the next
				// new object gets "ID4". Numbers are never reused, because entries are only ever
				// added.
				int Count = _IDList.Count + 1;
				ID = "ID" + Count;

				if (!_IDList.ContainsKey(Object))
					_IDList.Add(Object, ID);
			}

			return ID;
		}

		//=========================================================================
		// ToString
		//=========================================================================
		private string ToString(float Data)
		{
			// The culture-independent format info forces "." as the decimal mark, so coordinates
			// do not pick up a comma from the current culture.
			System.Globalization.NumberFormatInfo Format = new System.Globalization.NumberFormatInfo();
			Format.NumberDecimalSeparator = ".";
			Format.NumberGroupSeparator = string.Empty;
			Format.NumberDecimalDigits = 4;

			// "{0, 4}" uses the general format right-aligned to width 4, so short results are
			// padded with spaces; Trim removes them. For example, 0 gives "   0" and then "0", and
			// 12.5f gives "12.5". Int arguments such as ring-bond limits are widened to float, so
			// 255 gives "255".
			string ResultString = string.Format(Format, "{0, 4}", Data);
			return ResultString.Trim();
		}

		//=========================================================================
		// ExportMolecule
		//=========================================================================
		private void ExportMolecule(Structure Structure)
		{
			string MoleculeID = GetID(Structure);
			StringBuilder AtomIDs = new StringBuilder();
			StringBuilder BondIDs = new StringBuilder();

			// IDs for the molecule, its atoms and its bonds are assigned here, before ExportAtoms
			// and ExportBonds run. The later atom and bond elements therefore reuse exactly these
			// space-separated IDs.
			foreach (FragmentData FD in Structure)
			{
				foreach (AbstractAtomBaseData A in FD.FragmentAtoms)
					AtomIDs.Append(GetID(A) + " ");

				foreach (BondData B in FD.FragmentBonds)
					BondIDs.Append(GetID(B) + " ");
			}

			string SAtomIDs = AtomIDs.ToString().Trim();
			string SBondIDs = BondIDs.ToString().Trim();
			Bracket PolymerBracket = null;
			StringBuilder RepUnitIDs = new StringBuilder();

			// Multiple, SRU and Generic brackets become repeat-unit references; their IDs are
			// taken now so that ExportRepeatBracket later writes repeatUnit elements with matching
			// ids. Of all other bracket types, only the first one met is kept as the candidate for
			// this molecule's own type.
			foreach (Bracket B in Structure.Brackets)
			{
				BracketTypes BracketType = B.BracketType;
				switch (BracketType)
				{
					case BracketTypes.Multiple:
					case BracketTypes.SRU:
					case BracketTypes.Generic:
						RepUnitIDs.Append(GetID(B) + " ");
						break;

					default:
						if (PolymerBracket == null)
						{
							PolymerBracket = B;
						}
						break;
				}
			}

			string SRepUnitIDs = RepUnitIDs.ToString().Trim();

			_Writer.WriteStartElement("molecule");
			_Writer.WriteAttributeString("id", MoleculeID);
			_Writer.WriteAttributeString("atoms", SAtomIDs);
			_Writer.WriteAttributeString("bonds", SBondIDs);

			// Attributes go on before ExportMoleculeStereoChemistry adds child elements, because
			// XmlWriter rejects attributes written after a child element.
			if (SRepUnitIDs.Length > 0)
			{
				_Writer.WriteAttributeString("repeatUnits", SRepUnitIDs);
				// Once repeat units are present, the candidate polymer bracket is dropped. Every
				// non-repeat bracket is then written by the loop below as its own molecule
				// element.
				PolymerBracket = null;
			}
			else if (PolymerBracket != null)
			{
				// A candidate whose type has no mapping gets neither a type attribute nor bracket
				// coordinates. Because it still equals PolymerBracket, the loop below skips it
				// too.
				string SRUType = GetPolymerBracketType(PolymerBracket);
				if (SRUType != string.Empty)
				{
					_Writer.WriteAttributeString("type", SRUType);
					WriteBracketCoordinates(PolymerBracket);
				}
			}

			ExportMoleculeStereoChemistry(Structure);

			_Writer.WriteEndElement();

			// Runs after this molecule's element is closed, so extra bracket molecules are
			// siblings and not children. Repeat-type brackets map to an empty type and are skipped
			// here.
			foreach (Bracket B in Structure.Brackets)
			{
				if (B != PolymerBracket)
				{
					string SRUType = GetPolymerBracketType(B);
					if (SRUType != string.Empty)
					{
						_Writer.WriteStartElement("molecule");
						_Writer.WriteAttributeString("id", GetID(B));
						_Writer.WriteAttributeString("type", SRUType);
						WriteBracketCoordinates(B);
						_Writer.WriteEndElement();
					}
				}
			}
		}

		//=========================================================================
		// ExportMoleculeStereoChemistry
		//=========================================================================
		private void ExportMoleculeStereoChemistry(Structure Structure)
		{
			// Keeps the first specified classification over all fragments and flags any later
			// fragment that disagrees. For fragments Abs, Unspecified, Abs the result is absolute;
			// for Abs and Rac the flag is set and no chiralCategory element is written.
			Properties.ChiralClassifications MaxChiralClassification = Properties.ChiralClassifications.Unspecified;
			Properties.GeometricClassifications MaxGeometricKlassification = Properties.GeometricClassifications.Unspecified;
			bool ChiralClassificationsDiffer = false;
			bool GeometricClassificationsDiffer = false;

			foreach (FragmentData FD in Structure)
			{
				if (FD.ChiralClassification != Properties.ChiralClassifications.Unspecified)
				{
					if (MaxChiralClassification == Properties.ChiralClassifications.Unspecified)
						MaxChiralClassification = FD.ChiralClassification;
					else if (MaxChiralClassification != FD.ChiralClassification)
						ChiralClassificationsDiffer = true;
				}

				if (FD.GeometricClassification != Properties.GeometricClassifications.Unspecified)
				{
					if (MaxGeometricKlassification == Properties.GeometricClassifications.Unspecified)
						MaxGeometricKlassification = FD.GeometricClassification;
					else if (MaxGeometricKlassification != FD.GeometricClassification)
						GeometricClassificationsDiffer = true;
				}
			}

			if (MaxChiralClassification != Properties.ChiralClassifications.Unspecified && !ChiralClassificationsDiffer)
			{
				_Writer.WriteStartElement("chiralCategory");
				_Writer.WriteAttributeString("mode", "user");

				// A classification outside these three still writes the element, but with only the
				// mode attribute.
				switch (MaxChiralClassification)
				{
					case Properties.ChiralClassifications.Abs:
						_Writer.WriteAttributeString("category", "absolute");
						break;

					case Properties.ChiralClassifications.AbsUnk:
						_Writer.WriteAttributeString("category", "absoluteUnknown");
						break;

					case Properties.ChiralClassifications.Rac:
						_Writer.WriteAttributeString("category", "relative");
						break;
				}

				_Writer.WriteEndElement();
			}

			// Same single-value rule as the chiral case. Only GeoUnk maps to a category; any other
			// agreed value writes the element with just its mode.
			if (MaxGeometricKlassification != Properties.GeometricClassifications.Unspecified && !GeometricClassificationsDiffer)
			{
				_Writer.WriteStartElement("geometricCategory");
				_Writer.WriteAttributeString("mode", "user");

				switch (MaxGeometricKlassification)
				{
					case Properties.GeometricClassifications.GeoUnk:
						_Writer.WriteAttributeString("category", "pureUnknown");
						break;
				}

				_Writer.WriteEndElement();
			}
		}

		//=========================================================================
		// ExportMolecules
		//=========================================================================
		private void ExportMolecules()
		{
			if (_Structures == null)
				return;

			foreach (Structure StructData in _Structures)
				ExportMolecule(StructData);
		}

		//=========================================================================
		// ExportArrowForReaction
		//=========================================================================
		private void ExportArrowForReaction(Reaction Reaction)
		{
			// The arrow element is written inside the reaction element that ExportReaction has
			// open. The tail comes from EndPosition and the tip from HeadPosition.
			if (Reaction == null || Reaction.Arrow == null)
				return;

			_Writer.WriteStartElement("arrow");
			_Writer.WriteAttributeString("display", "user");
			_Writer.WriteAttributeString("startPoint2DX", ToString(Reaction.Arrow.EndPosition.X));
			_Writer.WriteAttributeString("startPoint2DY", ToString(Reaction.Arrow.EndPosition.Y));
			_Writer.WriteAttributeString("endPoint2DX", ToString(Reaction.Arrow.HeadPosition.X));
			_Writer.WriteAttributeString("endPoint2DY", ToString(Reaction.Arrow.HeadPosition.Y));
			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportPlusSymbolForStructure
		//=========================================================================
		private void ExportPlusSymbolForStructure(Structure Structure)
		{
			if (Structure == null || Structure.Plus == null)
				return;

			_Writer.WriteStartElement("plusSymbol");
			_Writer.WriteAttributeString("display", "user");
			_Writer.WriteAttributeString("coord2DX", ToString(Structure.Plus.Position.X));
			_Writer.WriteAttributeString("coord2DY", ToString(Structure.Plus.Position.Y));
			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportReactionTypes
		//=========================================================================
		private void ExportReactionTypes(Reaction Reaction)
		{
			// Reuses the reaction's ID, which ExportReaction assigned before calling this method.
			string ReactionID = GetID(Reaction);

			foreach (Structure Reactant in Reaction.Reactants)
			{
				const string RoleType = "reactant";
				// A fresh object is used only to draw a new number from the ID table, so every
				// role gets its own unique id and nothing can refer back to it.
				string RoleID = GetID(new object());
				// The structure already has its ID from ExportMolecule, so the role points at the
				// molecule element written earlier.
				string MoleculeID = GetID(Reactant);
				_Writer.WriteStartElement("reactionRole");
				_Writer.WriteAttributeString("id", RoleID);
				_Writer.WriteAttributeString("reaction", ReactionID);
				_Writer.WriteAttributeString("molecule", MoleculeID);
				_Writer.WriteAttributeString("type", RoleType);

				if (Reactant.Plus != null)
				{
					// The colour attribute must be written before ExportPlusSymbolForStructure
					// nests the plusSymbol element inside this role.
					System.Drawing.Color Col = Reactant.Plus.Color;
					if (Col != System.Drawing.Color.Empty)
					{
						// Red and blue are swapped before packing, so red lands in the low byte.
						// For example, R=0x11, G=0x22, B=0x33 gives 0x332211, which is written as
						// 3351057.
						Col = System.Drawing.Color.FromArgb(Col.B, Col.G, Col.R);
						int RGB = (Col.ToArgb() & 0xFFFFFF);
						_Writer.WriteAttributeString("colour", RGB.ToString());
					}

					ExportPlusSymbolForStructure(Reactant);
				}

				_Writer.WriteEndElement();
			}

			foreach (Structure Product in Reaction.Products)
			{
				const string RoleType = "product";
				string RoleID = GetID(new object());
				string MoleculeID = GetID(Product);
				_Writer.WriteStartElement("reactionRole");
				_Writer.WriteAttributeString("id", RoleID);
				_Writer.WriteAttributeString("reaction", ReactionID);
				_Writer.WriteAttributeString("molecule", MoleculeID);
				_Writer.WriteAttributeString("type", RoleType);

				if (Product.Plus != null)
				{
					System.Drawing.Color Col = Product.Plus.Color;
					if (Col != System.Drawing.Color.Empty)
					{
						Col = System.Drawing.Color.FromArgb(Col.B, Col.G, Col.R);
						int RGB = (Col.ToArgb() & 0xFFFFFF);
						_Writer.WriteAttributeString("colour", RGB.ToString());
					}

					ExportPlusSymbolForStructure(Product);
				}

				_Writer.WriteEndElement();
			}
		}

		//=========================================================================
		// ExportReaction
		//=========================================================================
		private void ExportReaction(Reaction Reaction)
		{
			// Molecules are written first so that the reaction and its roles can refer to IDs that
			// already exist.
			foreach (Structure ReactantData in Reaction.Reactants)
				ExportMolecule(ReactantData);

			foreach (Structure ProductData in Reaction.Products)
				ExportMolecule(ProductData);

			string ReactionID = GetID(Reaction);
			string ReactionType = "synthetic";

			_Writer.WriteStartElement("reaction");
			_Writer.WriteAttributeString("id", ReactionID);
			_Writer.WriteAttributeString("type", ReactionType);

			// The map-list ID is taken from the Mappings collection object. ExportReactionMapLists
			// later looks up the same object, so the reactionMapList element gets this exact id.
			if (Reaction.Mappings.Count > 0)
			{
				string MappingID = GetID(Reaction.Mappings);
				_Writer.WriteAttributeString("mapLists", MappingID);
			}

			// The colour goes on the reaction element before the nested arrow element is started,
			// since no attribute may follow a child element.
			if (Reaction.Arrow != null)
			{
				System.Drawing.Color Col = Reaction.Arrow.Color;
				if (Col != System.Drawing.Color.Empty)
				{
					Col = System.Drawing.Color.FromArgb(Col.B, Col.G, Col.R);
					int RGB = (Col.ToArgb() & 0xFFFFFF);
					_Writer.WriteAttributeString("colour", RGB.ToString());
				}

				ExportArrowForReaction(Reaction);
			}

			_Writer.WriteEndElement();

			// The roles are written after the reaction element is closed, as siblings of it.
			ExportReactionTypes(Reaction);
		}

		//=========================================================================
		// ExportReactions
		//=========================================================================
		private void ExportReactions()
		{
			if (_Reactions == null)
				return;

			// Writes the reaction at index 0 of _Reactions; ExportBrackets and
			// ExportReactionMapLists iterate the whole collection.
			ExportReaction(_Reactions[0]);
		}

		//=========================================================================
		// ExportReactionRoles
		//=========================================================================
		private void ExportReactionRoles()
		{
			if (_Reactions == null)
				return;
		}

		//=========================================================================
		// ExportAtomData
		//=========================================================================
		private void ExportAtomData(AbstractPropAtomBaseData Atom)
		{
			// Only adds attributes to the atom element that ExportAtom(AbstractAtomBaseData) has
			// open, so it must run before any child element of that atom is started.
			int Isoptope = Atom.Isotope;
			int Charge = Atom.Charge;
			int Valence = Atom.Valence;
			int HCount = Atom.LocalHydrogenCount.LocalHydrogenCount;
			int DCount = Atom.LocalHydrogenCount.LocalDeuteriumCount;
			int TCount = Atom.LocalHydrogenCount.LocalTritiumCount;
			string RadCount = string.Empty;
			string SpiMul = string.Empty;

			// Each radical type is written as an electron count and a spin multiplicity: singlet
			// gives 2 and 1, doublet gives 1 and 2, triplet gives 2 and 3. Any other type leaves
			// both strings empty, and neither attribute is written.
			switch (Atom.RadicalType)
			{
				case RadicalTypes.Singlet:
					RadCount = "2";
					SpiMul = "1";
					break;

				case RadicalTypes.Doublet:
					RadCount = "1";
					SpiMul = "2";
					break;

				case RadicalTypes.Triplet:
					RadCount = "2";
					SpiMul = "3";
					break;
			}

			// Zero isotope, hydrogen counts and charge are left out. Valence is written for any
			// value of zero or more, so only a negative value suppresses it.
			if (Isoptope != 0)
				_Writer.WriteAttributeString("massNumber", Isoptope.ToString());

			if (HCount != 0)
				_Writer.WriteAttributeString("hydrogenCount", HCount.ToString());

			if (DCount != 0)
				_Writer.WriteAttributeString("deuteriumCount", DCount.ToString());

			if (TCount != 0)
				_Writer.WriteAttributeString("tritiumCount", TCount.ToString());

			if (Charge != 0)
				_Writer.WriteAttributeString("charge", Charge.ToString());

			if (Valence >= 0)
				_Writer.WriteAttributeString("valency", Valence.ToString());

			if (RadCount.Length > 0)
				_Writer.WriteAttributeString("radicalCount", RadCount);

			if (SpiMul.Length > 0)
				_Writer.WriteAttributeString("spinMultiplicity", SpiMul);
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(PSEAtomData Atom)
		{
			string AtomSymbol = Atom.Atom.AtomSymbol;

			// PSE-Atom with symbol "D" is exported as "H"
			if (AtomSymbol.Equals("D"))
				AtomSymbol = "H";

			// PSE-Atom with symbol "T" is exported as "H"
			if (AtomSymbol.Equals("T"))
				AtomSymbol = "H";

			// Carbon and an empty symbol write no symbol attribute. D and T have already been
			// turned into "H" by this point.
			if (!string.IsNullOrEmpty(AtomSymbol) && !AtomSymbol.Equals("C"))
				_Writer.WriteAttributeString("symbol", AtomSymbol);

			ExportAtomData(Atom);
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(LonePairAtomData Atom)
		{
			// Lone pairs write only the ":" symbol. ExportAtomData is not called, because this
			// type is not passed as AbstractPropAtomBaseData here.
			_Writer.WriteAttributeString("symbol", ":");
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(NonPSEAtomData Atom)
		{
			string AtomSymbol = Atom.AtomSymbol;

			if (!string.IsNullOrEmpty(AtomSymbol) && !AtomSymbol.Equals("C"))
				_Writer.WriteAttributeString("symbol", AtomSymbol);

			ExportAtomData(Atom);
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(QueryAtomData Atom)
		{
			string AtomSymbol;
			// Query types outside the four listed get no symbol attribute, but their property
			// attributes are still written.
			switch (Atom.QueryAtomType)
			{
				case QueryAtomTypes.AnyButHC:
					AtomSymbol = "Q";
					break;
				case QueryAtomTypes.AnyButH:
					AtomSymbol = "A";
					break;
				case QueryAtomTypes.Halogens:
					AtomSymbol = "X";
					break;
				case QueryAtomTypes.Metals:
					AtomSymbol = "M";
					break;
				default:
					AtomSymbol = string.Empty;
					break;
			}

			if (!string.IsNullOrEmpty(AtomSymbol))
				_Writer.WriteAttributeString("symbol", AtomSymbol);

			ExportAtomData(Atom);
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(AtomListData Atom)
		{
			string MembersString = string.Empty;

			foreach (int AtomicNumber in Atom.Members.Members)
			{
				// Atomic numbers with no symbol are skipped, and the rest are joined by commas.
				// Members 6 and 7 give "C,N"; as a NOT list they give "~C,N".
				string ListMemberSymbol = bradeto.Lib.Classes.Chem.Data.PSE.GetAtomSymbol(AtomicNumber);
				if (!string.IsNullOrEmpty(ListMemberSymbol))
				{
					if (MembersString.Length > 0)
						MembersString += ",";

					MembersString += ListMemberSymbol;
				}
			}

			// With no usable members, a NOT list still becomes "~", which is non-empty and is
			// written as the symbol.
			if (Atom.AtomListType == AtomListTypes.NotList)
				MembersString = ("~" + MembersString);

			if (!string.IsNullOrEmpty(MembersString))
				_Writer.WriteAttributeString("symbol", MembersString);
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(RGroupAtomData Atom)
		{
			// The R-group number is appended directly, so group 3 becomes "R3".
			string AtomSymbol = "R" + Atom.RGroupNumber.ToString();

			_Writer.WriteAttributeString("symbol", AtomSymbol);
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(StarAtomData Atom)
		{
			string AtomSymbol = "*";

			_Writer.WriteAttributeString("symbol", AtomSymbol);
		}

		//=========================================================================
		// ExportAtomRingBondCount
		//=========================================================================
		private void ExportAtomRingBondCount(AbstractPropAtomBaseData Atom)
		{
			int Min = 0;
			int Max = 0;

			// Each count maps to a min–max range element. Default and any unlisted value return
			// before writing, so no ringBondsRange element appears.
			switch (Atom.RingBondCount)
			{
				case RingBondCounts.None:
					Min = 0;
					Max = 0;
					break;

				case RingBondCounts.One:
					Min = 1;
					Max = 1;
					break;

				case RingBondCounts.Two:
					Min = 2;
					Max = 2;
					break;

				case RingBondCounts.Three:
					Min = 3;
					Max = 3;
					break;

				// FourOrMore is written as 4..4, while FiveOrMore is open-ended as 5..255.
				case RingBondCounts.FourOrMore:
					Min = 4;
					Max = 4;
					break;

				case RingBondCounts.FiveOrMore:
					Min = 5;
					Max = 255;
					break;

				case RingBondCounts.Default:
					return;

				default:
					return;
			}

			_Writer.WriteStartElement("ringBondsRange");
			_Writer.WriteAttributeString("min", ToString(Min));
			_Writer.WriteAttributeString("max", ToString(Max));
			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportAtomSubstitutionCount
		//=========================================================================
		private void ExportAtomSubstitutionCount(AbstractPropAtomBaseData Atom)
		{
			int Min = 0;
			int Max = 0;

			// Same pattern as the ring-bond range: Default and unlisted values write nothing.
			switch (Atom.SubstitutionCount)
			{
				case SubstitutionCounts.None:
					Min = 0;
					Max = 0;
					break;

				case SubstitutionCounts.One:
					Min = 1;
					Max = 1;
					break;

				case SubstitutionCounts.Two:
					Min = 2;
					Max = 2;
					break;

				case SubstitutionCounts.Three:
					Min = 3;
					Max = 3;
					break;

				case SubstitutionCounts.Four:
					Min = 4;
					Max = 4;
					break;

				case SubstitutionCounts.Five:
					Min = 5;
					Max = 5;
					break;

				case SubstitutionCounts.SixOrMore:
					Min = 6;
					Max = 6;
					break;

				// SixOrMore is written as 6..6; only SevenOrMore gets the open upper bound 7..255.
				case SubstitutionCounts.SevenOrMore:
					Min = 7;
					Max = 255;
					break;

				case SubstitutionCounts.Default:
					return;

				default:
					return;
			}

			_Writer.WriteStartElement("substituentsRange");
			_Writer.WriteAttributeString("min", ToString(Min));
			_Writer.WriteAttributeString("max", ToString(Max));
			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportAtomUnsaturated
		//=========================================================================
		private void ExportAtomUnsaturated(AbstractPropAtomBaseData Atom)
		{
			if (Atom.Unsaturated)
			{
				// Unsaturated atoms get a fixed open range of 1..255. These strings are literals
				// and do not go through ToString.
				_Writer.WriteStartElement("unsaturationRange");
				_Writer.WriteAttributeString("min", "1");
				_Writer.WriteAttributeString("max", "255");
				_Writer.WriteEndElement();
			}
		}

		//=========================================================================
		// ExportAtomNoImplicitHydrogen
		//=========================================================================
		private void ExportAtomNoImplicitHydrogen(AbstractPropAtomBaseData Atom)
		{
			// A zero hydrogen-count range is how "no implicit hydrogen" is written.
			if (Atom.NoImplicitH)
			{
				_Writer.WriteStartElement("hydrogenCountRange");
				_Writer.WriteAttributeString("min", ToString(0));
				_Writer.WriteAttributeString("max", ToString(0));
				_Writer.WriteEndElement();
			}
		}

		//=========================================================================
		// ExportAtom
		//=========================================================================
		private void ExportAtom(AbstractAtomBaseData Atom)
		{
			// Atoms inside a molecule already have IDs from ExportMolecule. Any atom not in a
			// fragment gets a new ID here, which no molecule element references.
			string AtomID = GetID(Atom);

			bradeto.Lib.Classes.Math.Math2D.PointF Position = Atom.Position;
			float X = Position.X;
			float Y = Position.Y;
			System.Drawing.Color Col = Atom.Color;

			_Writer.WriteStartElement("atom");
			_Writer.WriteAttributeString("id", AtomID);
			_Writer.WriteAttributeString("coord2DX", ToString(X));
			_Writer.WriteAttributeString("coord2DY", ToString(Y));

			// AtomType selects the overload through an explicit cast, so AtomType must agree with
			// the object's runtime class, or the cast throws. An AtomType not listed here writes
			// no symbol.
			switch (Atom.AtomType)
			{
				case AtomTypes.AtomList:
					ExportAtom((AtomListData) Atom);
					break;

				case AtomTypes.LonePair:
					ExportAtom((LonePairAtomData) Atom);
					break;

				case AtomTypes.NonPSEAtom:
					ExportAtom((NonPSEAtomData) Atom);
					break;

				case AtomTypes.PSEAtom:
					ExportAtom((PSEAtomData) Atom);
					break;

				case AtomTypes.QueryAtom:
					ExportAtom((QueryAtomData) Atom);
					break;

				case AtomTypes.RGroup:
					ExportAtom((RGroupAtomData) Atom);
					break;

				case AtomTypes.StarAtom:
					ExportAtom((StarAtomData) Atom);
					break;
			}

			// The colour attribute has to come after the type-specific attributes but before the
			// range child elements below, since XmlWriter allows no attributes once a child
			// element has started.
			if (Col != System.Drawing.Color.Empty)
			{
				Col = System.Drawing.Color.FromArgb(Col.B, Col.G, Col.R);
				int RGB = (Col.ToArgb() & 0xFFFFFF);
				_Writer.WriteAttributeString("colour", RGB.ToString());
			}

			// Only property-bearing atoms get the range elements. Their order here fixes their
			// order in the output.
			if (Atom is AbstractPropAtomBaseData)
			{
				AbstractPropAtomBaseData PropAtom = (AbstractPropAtomBaseData) Atom;
				ExportAtomUnsaturated(PropAtom);
				ExportAtomNoImplicitHydrogen(PropAtom);
				ExportAtomRingBondCount(PropAtom);
				ExportAtomSubstitutionCount(PropAtom);
			}

			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportAtoms
		//=========================================================================
		private void ExportAtoms()
		{
			foreach (object O in _Atoms)
				ExportAtom((AbstractAtomBaseData) O);
		}

		//=========================================================================
		// GetBondType
		//=========================================================================
		private string GetBondType(BondData Bond)
		{
			// Wedge and hash single bonds give an empty string, so ExportBond writes no bondType
			// for them and describes them through the stereo attribute instead. The double stereo
			// variants all collapse to "double" and carry their detail in the geometry attribute.
			switch (Bond.BondType)
			{
				case BondTypes.Single:
					return "single";

				case BondTypes.Double:
				case BondTypes.DoubleEither:
				case BondTypes.DoublePureUnknown:
					return "double";

				case BondTypes.Triple:
					return "triple";

				case BondTypes.Quadruple:
					return "quadruple";

				case BondTypes.SingleOrDouble:
					return "singleOrDouble";

				case BondTypes.SingleOrTriple:
					return "singleOrTriple";

				case BondTypes.SingleOrQuadruple:
					return "singleOrQuadruple";

				case BondTypes.DoubleOrTriple:
					return "doubleOrTriple";

				case BondTypes.DoubleOrQuadruple:
					return "doubleOrQuadruple";

				case BondTypes.TripleOrQuadruple:
					return "tripleOrQuadruple";

				case BondTypes.SingleOrDoubleOrTriple:
					return "singleOrDoubleOrTriple";

				case BondTypes.SingleOrDoubleOrQuadruple:
					return "singleOrDoubleOrQuadruple";

				case BondTypes.SingleOrTripleOrQuadruple:
					return "singleOrTripleOrQuadruple";

				case BondTypes.DoubleOrTripleOrQuadruple:
					return "doubleOrTripleOrQuadruple";

				case BondTypes.SingleOrDoubleOrTripleOrQuadruple:
					return "singleOrDoubleOrTripleOrQuadruple";

				case BondTypes.Aromatic:
					return "aromatic";

				case BondTypes.SingleOrAromatic:
					return "singleOrAromatic";

				case BondTypes.DoubleOrAromatic:
					return "doubleOrAromatic";

				case BondTypes.Any:
					return "wildcard";

				case BondTypes.SingleUp:
				case BondTypes.SingleDown:
				case BondTypes.SingleEither:
				case BondTypes.SingleUpFromBoth:
				case BondTypes.SingleDownFromBoth:
				case BondTypes.SingleEitherFromBoth:
				case BondTypes.SingleUpHollow:
				case BondTypes.SingleDownFromBothDashed:
				default:
					return string.Empty;
			}
		}

		//=========================================================================
		// GetStereoBondType
		//=========================================================================
		private string GetStereoBondType(BondData Bond, bool ConfigurationOnly)
		{
			// The ConfigurationOnly flag drops the two "either" bonds.
			// GetBondStereoConfigurationType uses this to give a configuration only to bonds with
			// a definite direction.
			switch (Bond.BondType)
			{
				case BondTypes.SingleUp:
					return "upFromAtom1";

				case BondTypes.SingleDown:
					return "downFromAtom1";

				case BondTypes.SingleEither:
					if (ConfigurationOnly)
						return string.Empty;

					return "eitherFromAtom1";

				case BondTypes.SingleUpFromBoth:
					return "upFromBoth";

				case BondTypes.SingleDownFromBoth:
					return "downFromBoth";

				case BondTypes.SingleEitherFromBoth:
					if (ConfigurationOnly)
						return string.Empty;

					return "eitherFromBoth";

				case BondTypes.SingleUpHollow:
					return "upFromAtom1Hollow";

				case BondTypes.SingleDownFromBothDashed:
					return "downFromBothDashed";

				default:
					return string.Empty;
			}
		}

		//=========================================================================
		// GetBondStereoConfigurationType
		//=========================================================================
		private string GetBondStereoConfigurationType(BondData Bond)
		{
			// For example, a SingleUp bond in a fragment classified Abs gets "absolute". A
			// SingleEither bond gets no configuration at all.
			if (GetStereoBondType(Bond, true) == string.Empty)
				return string.Empty;

			// The bond's fragment is read without a null check, so every bond with a definite
			// stereo type must belong to a fragment.
			Properties.ChiralClassifications ChiralClassification = Bond.Fragment.ChiralClassification;

			switch (ChiralClassification)
			{
				case Properties.ChiralClassifications.Abs:
					return "absolute";

				case Properties.ChiralClassifications.AbsUnk:
					return "absoluteUnknown";

				case Properties.ChiralClassifications.Rac:
					return "relative";

				// Unspecified and any other classification fall back to "relative", the same value
				// that Rac gives.
				default:
					return "relative";
			}
		}

		//=========================================================================
		// GetBondGeometryType
		//=========================================================================
		private string GetBondGeometryType(BondData Bond)
		{
			switch (Bond.BondType)
			{
				case BondTypes.DoubleEither:
					return "either";

				case BondTypes.DoublePureUnknown:
					return "pureUnknown";

				// A plain double bond gets a geometry only when its fragment is classified GeoUnk,
				// which gives "pureUnknown"; otherwise the break leads to an empty string.
				case BondTypes.Double:
					Properties.GeometricClassifications GeometricClassification =
						Bond.Fragment.GeometricClassification;
					switch (GeometricClassification)
					{
						case Properties.GeometricClassifications.GeoUnk:
							return "pureUnknown";
					}
					break;
			}

			return string.Empty;
		}

		//=========================================================================
		// GetDativeBondType
		//=========================================================================
		private string GetDativeBondType(BondData Bond)
		{
			BondTypes BondType = Bond.BondType;
			if (BondType == BondTypes.Dative)
				return "dativeTail";

			return string.Empty;
		}

		//=========================================================================
		// ExportBondTopology
		//=========================================================================
		private void ExportBondTopology(BondData Bond)
		{
			// Any topology and unlisted values write no inRing attribute.
			switch (Bond.BondTopology)
			{
				case BondTopologies.Chain:
					_Writer.WriteAttributeString("inRing", "no");
					break;
				case BondTopologies.Ring:
					_Writer.WriteAttributeString("inRing", "yes");
					break;
				case BondTopologies.Any:
				default:
					return;
			}
		}

		//=========================================================================
		// ExportBondReactingCenter
		//=========================================================================
		private void ExportBondReactingCenter(BondData Bond)
		{
			string BondTransition = string.Empty;
			// Reacting-centre states not listed here leave BondTransition empty, and no
			// bondTransition attribute is written.
			switch (Bond.ReactingCenterStatus)
			{
				case ReactingCenterStati.NotCenter:
					BondTransition = "notChanged";
					break;

				case ReactingCenterStati.Center:
					BondTransition = "changed";
					break;

				case ReactingCenterStati.BondMadeBroken:
					BondTransition = "madeOrBroken";
					break;

				case ReactingCenterStati.BondOrderChanges:
					BondTransition = "orderChanged";
					break;
			}

			if (BondTransition != string.Empty)
				_Writer.WriteAttributeString("bondTransition", BondTransition);
		}

		//=========================================================================
		// ExportBond
		//=========================================================================
		private void ExportBond(BondData Bond)
		{
			string BondID = GetID(Bond);
			string AtomIDs = string.Empty;

			// The endpoint IDs normally exist already from ExportMolecule. Any endpoint not yet in
			// the table gets a new ID here.
			foreach (object ConnectedObject in Bond.ConnectedObjects)
			{
				AtomIDs += GetID(ConnectedObject) + " ";
			}

			AtomIDs = AtomIDs.Trim();

			string BondType = string.Empty;
			// A bond of type None gets no bondType attribute. A Dative bond is not in
			// GetBondType's list either, so it is written only with dative="dativeTail".
			if (Bond.BondType != BondTypes.None)
				BondType = GetBondType(Bond);

			string BondDative = GetDativeBondType(Bond);
			string BondStereo = GetStereoBondType(Bond, false);
			string BondConfiguration = GetBondStereoConfigurationType(Bond);
			string BondGeometry = GetBondGeometryType(Bond);
			System.Drawing.Color Col = Bond.Color;

			_Writer.WriteStartElement("bond");
			_Writer.WriteAttributeString("id", BondID);
			_Writer.WriteAttributeString("atoms", AtomIDs);

			if (!string.IsNullOrEmpty(BondType))
				_Writer.WriteAttributeString("bondType", BondType);

			if (!string.IsNullOrEmpty(BondDative))
				_Writer.WriteAttributeString("dative", BondDative);

			if (!string.IsNullOrEmpty(BondStereo))
				_Writer.WriteAttributeString("stereo", BondStereo);

			if (!string.IsNullOrEmpty(BondConfiguration))
				_Writer.WriteAttributeString("configuration", BondConfiguration);

			if (!string.IsNullOrEmpty(BondGeometry))
				_Writer.WriteAttributeString("geometry", BondGeometry);

			ExportBondReactingCenter(Bond);
			ExportBondTopology(Bond);

			// All attributes, colour included, are written before the element ends; a bond element
			// has no child elements.
			if (Col != System.Drawing.Color.Empty)
			{
				Col = System.Drawing.Color.FromArgb(Col.B, Col.G, Col.R);
				int RGB = (Col.ToArgb() & 0xFFFFFF);
				_Writer.WriteAttributeString("colour", RGB.ToString());
			}

			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportBonds
		//=========================================================================
		private void ExportBonds()
		{
			foreach (object O in _Bonds)
				ExportBond((BondData) O);
		}

		//=========================================================================
		// WriteBracketCoordinates
		//=========================================================================
		private void WriteBracketCoordinates(Bracket RefBracket)
		{
			_Writer.WriteStartElement("bracket");
			_Writer.WriteAttributeString("firstPoint2DX", ToString(RefBracket.BracketTopRight.X));
			_Writer.WriteAttributeString("firstPoint2DY", ToString(RefBracket.BracketTopRight.Y));
			_Writer.WriteAttributeString("secondPoint2DX", ToString(RefBracket.BracketBottomRight.X));
			_Writer.WriteAttributeString("secondPoint2DY", ToString(RefBracket.BracketBottomRight.Y));
			_Writer.WriteEndElement();
		}

		//=========================================================================
		// GetPolymerBracketType
		//=========================================================================
		private string GetPolymerBracketType(Bracket RefBracket)
		{
			string BracketType = string.Empty;
			if (RefBracket != null)
			{
				switch (RefBracket.BracketType)
				{
					case BracketTypes.Component:
						BracketType = "fragment";
						break;

					case BracketTypes.Copolymer:
						BracketType = "polymer";
						break;

					case BracketTypes.Mer:
						BracketType = "monomerNonHomo";
						break;

					case BracketTypes.Mixture:
						BracketType = "mixture";
						break;

					case BracketTypes.Monomer:
						BracketType = "monomerHomo";
						break;
				}
			}
			return BracketType;
		}

		//=========================================================================
		// ExportRepeatBracket
		//=========================================================================
		private void ExportRepeatBracket(Bracket RepBracket)
		{
			string BracketID = GetID(RepBracket);
			string BracketContent = string.Empty;
			System.Drawing.Color BracketColor = RepBracket.BracketColor;

			// The content lists bond IDs first and then atom IDs, space-separated, with the
			// trailing space trimmed off.
			foreach (BondData B in RepBracket.ContainedBonds)
				BracketContent += GetID(B) + " ";

			foreach (AbstractAtomBaseData A in RepBracket.ContainedFragmentAtoms)
				BracketContent += GetID(A) + " ";

			BracketContent = BracketContent.Trim();

			_Writer.WriteStartElement("repeatUnit");
			_Writer.WriteAttributeString("id", BracketID);
			_Writer.WriteAttributeString("content", BracketContent);
			_Writer.WriteAttributeString("bracketDisplay", "user");

			if (BracketColor != System.Drawing.Color.Empty)
			{
				BracketColor = System.Drawing.Color.FromArgb(BracketColor.B, BracketColor.G, BracketColor.R);
				int RGB = (BracketColor.ToArgb() & 0xFFFFFF);
				_Writer.WriteAttributeString("colour", RGB.ToString());
			}

			// Only SRU brackets carry a repetition attribute, and only for the HH and EU
			// connectivities; other values write none.
			if (RepBracket.BracketType == BracketTypes.SRU)
			{
				switch (RepBracket.BracketConnectivity)
				{
					case BracketConnectivities.HH:
						_Writer.WriteAttributeString("repetition", "headToHead");
						break;

					case BracketConnectivities.EU:
						_Writer.WriteAttributeString("repetition", "unknown");
						break;
				}
			}

			// The left edge is written first from the left corners, and WriteBracketCoordinates
			// then adds the right edge as a second bracket element.
			_Writer.WriteStartElement("bracket");
			_Writer.WriteAttributeString("firstPoint2DX", ToString(RepBracket.BracketTopLeft.X));
			_Writer.WriteAttributeString("firstPoint2DY", ToString(RepBracket.BracketTopLeft.Y));
			_Writer.WriteAttributeString("secondPoint2DX", ToString(RepBracket.BracketBottomLeft.X));
			_Writer.WriteAttributeString("secondPoint2DY", ToString(RepBracket.BracketBottomLeft.Y));
			_Writer.WriteEndElement();

			WriteBracketCoordinates(RepBracket);

			// Generic brackets get no multiplier element. Multiple and SRU brackets always get
			// one, and it may stay empty when the value is negative and no range is available.
			switch (RepBracket.BracketType)
			{
				case BracketTypes.Multiple:
				case BracketTypes.SRU:
					_Writer.WriteStartElement("multiplier");
					int Value = RepBracket.BracketMultiplier;
					// A non-negative multiplier is written directly. A negative one asks the
					// bracket for a min–max range, which is written as a nested range element only
					// when GetBracketRange returns true.
					if (Value >= 0)
					{
						_Writer.WriteAttributeString("value", Value.ToString());
					}
					else
					{
						int Min, Max;
						if (RepBracket.GetBracketRange(out Min, out Max))
						{
							_Writer.WriteStartElement("range");
							_Writer.WriteAttributeString("min", Min.ToString());
							_Writer.WriteAttributeString("max", Max.ToString());
							_Writer.WriteEndElement();
						}
					}

					_Writer.WriteEndElement();
					break;
			}

			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportPolymerBracket
		//=========================================================================
		private void ExportPolymerBracket(Bracket PolBracket)
		{
			// Writes no element; it only makes sure the bracket has an ID.
			GetID(PolBracket);
		}

		//=========================================================================
		// ExportBracket
		//=========================================================================
		private void ExportBracket(Structure Structure)
		{
			if (Structure == null)
				return;

			foreach (Bracket Bracket in Structure.Brackets)
			{
				// The ID is taken for every bracket, whatever its type, before dispatching on the
				// type.
				GetID(Bracket);

				BracketTypes BracketType = Bracket.BracketType;
				switch (BracketType)
				{
					case BracketTypes.Multiple:
					case BracketTypes.SRU:
					case BracketTypes.Generic:
						ExportRepeatBracket(Bracket);
						break;

					case BracketTypes.Monomer:
					case BracketTypes.Mer:
					case BracketTypes.Copolymer:
						ExportPolymerBracket(Bracket);
						break;

					case BracketTypes.Component:
					case BracketTypes.Mixture:
						ExportPolymerBracket(Bracket);
						break;
				}
			}
		}

		//=========================================================================
		// ExportBrackets
		//=========================================================================
		private void ExportBrackets()
		{
			// The reaction and structure branches are exclusive after GetObjects, so at most one
			// of these loops has any work.
			if (_Reactions != null)
			{
				foreach (Reaction ReactionData in _Reactions)
				{
					foreach (Structure ReactantData in ReactionData.Reactants)
						ExportBracket(ReactantData);

					foreach (Structure ProductData in ReactionData.Products)
						ExportBracket(ProductData);
				}
			}

			if (_Structures != null)
			{
				foreach (Structure StructData in _Structures)
					ExportBracket(StructData);
			}
		}

		//=========================================================================
		// ExportPiSystems
		//=========================================================================
		private void ExportPiSystems()
		{}

		//=========================================================================
		// ExportPiBonds
		//=========================================================================
		private void ExportPiBonds()
		{}

		//=========================================================================
		// ExportReactionSchemes
		//=========================================================================
		private void ExportReactionSchemes()
		{}

		//=========================================================================
		// ExportMapItem
		//=========================================================================
		private void ExportMapItem(Mapping Mapping)
		{
			AbstractPropAtomBaseData ReactAtom = Mapping.ReactantAtom;
			AbstractPropAtomBaseData ProdAtom = Mapping.ProductAtom;

			string ReactID = GetID(ReactAtom);
			string ProdID = GetID(ProdAtom);

			// The map pairs a reactant atom ID and a product atom ID, for example "ID3 ID12".
			string AtomsAsString = string.Format("{0} {1}", ReactID, ProdID);

			_Writer.WriteStartElement("atomMap");
			_Writer.WriteAttributeString("atoms", AtomsAsString);

			// The mapping number is written only when both atoms carry the same one.
			if (ReactAtom.AtomAtomMappingNumber == ProdAtom.AtomAtomMappingNumber)
				_Writer.WriteAttributeString("number", ReactAtom.AtomAtomMappingNumber.ToString());

			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportReactionMapLists
		//=========================================================================
		private void ExportReactionMapLists(Reaction Reaction)
		{
			// An empty mapping list writes nothing. This matches ExportReaction, which writes the
			// mapLists attribute only when Count is above zero.
			if (Reaction.Mappings.Count == 0)
				return;

			string MapListID = GetID(Reaction.Mappings);

			_Writer.WriteStartElement("reactionMapList");
			_Writer.WriteAttributeString("id", MapListID);

			foreach (Mapping MapData in Reaction.Mappings)
				ExportMapItem(MapData);

			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportReactionMapLists
		//=========================================================================
		private void ExportReactionMapLists()
		{
			if (_Reactions == null)
				return;

			foreach (Reaction Reaction in _Reactions)
				ExportReactionMapLists(Reaction);
		}

		//=========================================================================
		// ExportText
		//=========================================================================
		private void ExportText(MultiTextData Text)
		{
			float X;
			float Y;
			X = Text.Position.X;
			Y = Text.Position.Y;

			// Each text becomes a complexData element at the text's position, holding a single
			// simpleData entry named AttachedText with the raw text.
			_Writer.WriteStartElement("complexData");
			_Writer.WriteAttributeString("matchable", "true");
			_Writer.WriteAttributeString("coord2DX", ToString(X));
			_Writer.WriteAttributeString("coord2DY", ToString(Y));

			_Writer.WriteStartElement("simpleData");
			_Writer.WriteAttributeString("name", "AttachedText");
			_Writer.WriteAttributeString("value", Text.Text);
			_Writer.WriteEndElement();

			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportTexts
		//=========================================================================
		private void ExportTexts()
		{
			foreach (MultiTextData T in _Texts)
				ExportText(T);
		}

		//=========================================================================
		// HasCustomData
		//=========================================================================
		private bool HasCustomData()
		{
			// Texts are the only kind of custom data, so the customData wrapper is written only
			// when at least one text exists.
			return (_Texts.Count > 0);
		}

		//=========================================================================
		// ExportCustomData
		//=========================================================================
		private void ExportCustomData()
		{
			if (!HasCustomData())
				return;

			_Writer.WriteStartElement("customData");

			ExportTexts();

			_Writer.WriteEndElement();
		}

		//=========================================================================
		// ExportObjects
		//=========================================================================
		private void ExportObjects()
		{
			// The order matters: molecule and reaction export assign the IDs that the later atom,
			// bond, bracket and map-list sections refer to.
			ExportMolecules();
			ExportReactions();
			ExportReactionRoles();
			ExportAtoms();
			ExportBonds();
			ExportBrackets();
			ExportPiSystems();
			ExportPiBonds();
			ExportReactionSchemes();
			ExportReactionMapLists();
			ExportCustomData();
		}

		//=========================================================================
		// Export
		//=========================================================================
		private string Export()
		{
			GetObjects();

			// create the xml stuff.
			XmlWriterSettings Settings = new XmlWriterSettings();
			// Auto conformance lets the writer infer document-level rules from the
			// WriteStartDocument call below.
			Settings.ConformanceLevel = ConformanceLevel.Auto;
			Settings.OmitXmlDeclaration = false;
			Settings.Indent = true;
			Settings.Encoding = System.Text.Encoding.UTF8;

			// the output stream.
			System.IO.Stream OutStream = new System.IO.MemoryStream();

			// create the xml writer.
			_Writer = XmlWriter.Create(OutStream, Settings);
			_Writer.WriteStartDocument();
			_Writer.WriteComment("Accord XML generated by jalvimexEditor Control");

			// Passing the namespace here makes it the default namespace on the root, so every
			// unprefixed child element belongs to it.
			_Writer.WriteStartElement("chemistryDoc", "http://www.accelrys.com/chemistry");
			// Declares the xsi prefix on the root so that the schemaLocation attribute written
			// next can use it.
			_Writer.WriteAttributeString("xmlns", "xsi", null, @"http://www.w3.org/2001/XMLSchema-instance");
			_Writer.WriteAttributeString("xsi", "schemaLocation", null, @"http://www.accelrys.com/chemistry accelryschemtop.xsd");

			ExportObjects();

			_Writer.WriteEndElement();

			_Writer.WriteEndDocument();
			// Closing flushes all buffered output into the memory stream. The writer was created
			// without CloseOutput, so the stream stays open and can be read afterwards.
			_Writer.Close();

			// read all from beginning.
			OutStream.Position = 0;
			// The reader detects the UTF-8 byte-order mark from the start of the stream. The
			// returned string still contains the XML declaration naming UTF-8.
			System.IO.StreamReader OutReader = new System.IO.StreamReader(OutStream);
			string Text = OutReader.ReadToEnd();

			return Text;
		}

		//=========================================================================
		// Export (Public Static)
		//=========================================================================
		public static string Export(ObjectDataContainer Container)
		{
			// The export reads only the object returned by Container.Clone(), never Container
			// itself. A null Container throws here, before any export state is built.
			ObjectDataContainer CloneContainer = (ObjectDataContainer) Container.Clone();
			AccordXmlExport CDXExport = new AccordXmlExport(CloneContainer);
			return CDXExport.Export();
		}
	}
}
