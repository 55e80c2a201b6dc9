/*
 * Parses a connection table (atoms, bonds, atom lists, S-groups and extension records) into a
 * ConTable, from either the fixed-column V2000 layout read line by line from a TextReader or the
 * tokenized V3000 layout read through a V3000Scanner. ParseConTableStream reads the counts line
 * first and uses its version field to choose between the V2000 block sequence and ParseV3000CTab.
 * The two scanner-based entry points skip the counts line and start directly at a BEGIN CTAB
 * token. Every entry point calls InitParser first, so the ConTable, the warning list and the line
 * counter are per-call state held in fields. Structural errors throw ParserException; recoverable
 * problems become ParserWarning entries that are copied into the caller's result after
 * SetConnectedAtoms runs.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections;
using System.Globalization;
using bradeto.Lib.Classes.Math;
using Point2D = bradeto.Lib.Classes.Math.Math2D.Point;
using bradeto.Lib.Classes.Math.Math3D;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Chem.Data.Parsers.Tokens;
using bradeto.Lib.Classes.Chem.Data.SGroups;
using bradeto.Lib.Classes.Chem.Data.Extensions;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// Keeps all parse state in fields so the block parsers can share the declared counts, the
	/// growing ConTable and the warning list. InitParser replaces the ConTable and the warnings on
	/// every entry call, so a finished parse survives only through the result object it filled.
	/// </summary>
	class ConTableParser
	{
		//--- V2000 attributes ----------------------------
		private int lineNo;
		/// <summary>
		/// Read only by GetLine for V2000 lines and passed to the V3000Scanner constructor; the two
		/// scanner-based entry points never assign it.
		/// </summary>
		private TextReader reader;
		/// <summary>
		/// Table under construction, created fresh by InitParser and handed to the result at the
		/// end. GetLine and the V3000 paths also append the raw source text to its orgString.
		/// </summary>
		private ConTable conTable;
		/// <summary>
		/// ParserWarning objects gathered during one parse; they are appended to result.warnings
		/// only when the parse finishes without an exception.
		/// </summary>
		private ArrayList warnings;
		/// <summary>
		/// Token source for V3000 input. ActualToken is the current token and Advance moves on and
		/// returns the new one. Each V3000 method expects ActualToken to sit on the first keyword
		/// of the construct it parses and leaves the scanner on the token after that construct's
		/// line end.
		/// </summary>
		private V3000Scanner scanner;
		/// <summary>
		/// Declared atom count from the V2000 counts line or the V3000 COUNTS line. It drives the
		/// V2000 atom loop, bounds atom ids in V2000 bond, atom-list, SAL, SPA and EDS records, and
		/// is compared with the number of atoms actually parsed in V3000.
		/// </summary>
		private int atomNo;
		/// <summary>
		/// Declared bond count; drives the V2000 bond loop, bounds bond ids in M  SBL lines and is
		/// compared with the parsed bond count in V3000.
		/// </summary>
		private int bondNo;
		/// <summary>
		/// Number of lines in the V2000 atom list block, read from the counts line.
		/// </summary>
		private int atomlistNo;
		/// <summary>
		/// Number of V2000 STEXT entries; each entry uses two lines.
		/// </summary>
		private int stextNo;
		//-------------------------------------------------
		
		//--- V3000 attributes ----------------------------
		private int sgroupNo;
		/// <summary>
		/// Fourth number on the V3000 COUNTS line; it is only checked to be an integer. The field
		/// above it, sgroupNo, is the third number and is compared with the S-group count after the
		/// SGROUP block.
		/// </summary>
		private int constraint3DNo;
		//-------------------------------------------------
		
		internal ConTableParser()
		{
			// Fields stay null until an entry point runs InitParser; the integer counts start at
			// 0.
			this.conTable = null;
			this.lineNo = 0;
			this.reader = null;
			this.scanner = null;
			this.warnings = null;
		}
		
		/// <summary>
		/// Expects the reader to sit on the counts line. result.lastParsedLine carries the number
		/// of lines the caller has already consumed, so warnings report positions in the whole
		/// stream, and the updated count is written back so the caller can keep counting.
		/// </summary>
		internal void ParseConTableStream(TextReader reader, ConTableParseResult result)
		{
			this.InitParser();
			this.lineNo = result.lastParsedLine;
            this.reader = reader;
 
			// The counts line must be read first: it supplies the version that selects the branch
			// below and the counts that size every V2000 loop.
			this.ParseCountsLine();
			
			if (conTable.ctabVersion == ConTable.CTabVersions.V3000)
			{
				// The scanner starts from the current lineNo so its token positions continue the
				// numbering after the counts line.
				this.scanner = new V3000Scanner(reader, lineNo);
                                
 				this.ParseV3000CTab();
				// After the CTAB, tokens are discarded until an end tag, the end of the file or an
				// invalid line start, so trailing V3000 content before one of those markers is
				// consumed without being interpreted.
				V3000Token actToken = this.scanner.ActualToken;
  				while (!(actToken is V3000FlagToken && (((V3000FlagToken)(actToken)).flag == V3000FlagToken.Flags.EndTag ||
 					 ((V3000FlagToken)(actToken)).flag == V3000FlagToken.Flags.FileEnd ||
 					 ((V3000FlagToken)(actToken)).flag == V3000FlagToken.Flags.InvalidLineStart)))
				{
					actToken = this.scanner.Advance();				
				}
				// V3000 lines never pass through GetLine, so the line number and original text are
				// taken from the scanner. orgString therefore holds the counts line that GetLine
				// added, followed by the scanner's text.
				lineNo = this.scanner.Line;
				conTable.orgString.Append(this.scanner.OriginalString);
				conTable.orgVersion = ConTable.CTabVersions.V3000;
			}
			else
			{
				// The blocks are read in a fixed order, and each loop consumes exactly the number
				// of lines announced in the counts line. A wrong count shifts every later block,
				// for example making a bond line be read as an atom list entry.
				this.ParseV2000AtomBlock();
				this.ParseV2000BondBlock();
				this.ParseV2000AtomListBlock();
				this.ParseV2000STextBlock();
				this.ParseV2000PropertiesBlock();

			}
			// Runs once all atoms and bonds are stored and before the table is handed back, in
			// both branches.
			conTable.SetConnectedAtoms();
			result.conTable = conTable;
			// AddRange appends, so warnings that are already in the result from earlier parsing
			// stay ahead of this table's warnings.
			result.warnings.AddRange(this.warnings);
			result.lastParsedLine = lineNo;
			
		}

		/// <summary>
		/// Used when the CTAB is embedded in a V3000 reaction: the caller owns the scanner, which
		/// must sit on the BEGIN token, and no counts line is read. The scanner is left after the
		/// CTAB for the caller. lineNo keeps InitParser's 0 unless ParseV3000CTab takes its early
		/// END branch, and that value is what lastParsedLine receives.
		/// </summary>
		internal void ParseConTableInV3000Rxn(V3000Scanner scanner, ConTableParseResult result)
		{
			this.InitParser();
			this.scanner = scanner;

			this.ParseV3000CTab();
			conTable.orgVersion = ConTable.CTabVersions.V3000;			
			conTable.SetConnectedAtoms();
			result.conTable = conTable;
			result.warnings.AddRange(this.warnings);
			result.lastParsedLine = lineNo;			
		}

		/// <summary>
		/// Same steps as ParseConTableInV3000Rxn, offered as a separate entry point for R-group
		/// files.
		/// </summary>
		internal void ParseConTableInV3000RGFile(V3000Scanner scanner, ConTableParseResult result)
		{
			this.InitParser();
			this.scanner = scanner;

			this.ParseV3000CTab();
			conTable.orgVersion = ConTable.CTabVersions.V3000;			
			conTable.SetConnectedAtoms();
			result.conTable = conTable;
			result.warnings.AddRange(this.warnings);
			result.lastParsedLine = lineNo;			
		}

		/// <summary>
		/// Resets only the per-table state. The count fields and the scanner are not cleared here;
		/// each parse path assigns the ones it reads.
		/// </summary>
		private void InitParser()
		{
			this.lineNo = 0;
			this.conTable = new ConTable();
			this.warnings = new ArrayList();
		}
		
		
		/// <summary>
		/// Reads fixed columns: atoms at offsets 0-2, bonds 3-5, atom lists 6-8, chiral flag 12-14,
		/// STEXT count 15-17 and version 34-38. Column arguments in exceptions and warnings are the
		/// 1-based start of the field, so the bond count at offset 3 is reported as column 4.
		/// </summary>
		private void ParseCountsLine()
		{
			// Without a counts line there is no table to read, so this is a format error rather
			// than a warning.
			if (!this.GetLine(out string str1))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, lineNo, 1);
			}

			//--- number of atoms -----
			if (!Strings.GetIntFromStringLength(str1, 0, 3, out atomNo))
			{
				// The atom, bond and atom list counts are mandatory because the block loops depend
				// on them; a missing or non-numeric field throws.
				throw new ParserException(ParserException.Exceptions.WrongCountsline, lineNo, 1);
			}
			//-------------------------
			
			//--- number of bonds -----
			if (!Strings.GetIntFromStringLength(str1, 3, 3, out bondNo))
			{
				throw new ParserException(ParserException.Exceptions.WrongCountsline, lineNo, 4);
			}
			//-------------------------
			
			//--- number of atomlists --
			if (!Strings.GetIntFromStringLength(str1, 6, 3, out atomlistNo))
			{
				throw new ParserException(ParserException.Exceptions.WrongCountsline, lineNo, 7);
			}
			//--------------------------

			//--- chiral flag ----------
			if (!Strings.GetIntFromStringLength(str1, 12, 3, out int chiralFlag))
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.ChiralFlagNotPresent, lineNo, 13));
				conTable.chiral = false;
			}
			else
			{
				// Values other than 0 and 1 raise a warning, and only exactly 1 sets chiral, so a
				// flag of 2 gives false.
				if ((chiralFlag != 0) && (chiralFlag != 1))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.WrongChiralFlag, lineNo, 13));
				}
				conTable.chiral = (chiralFlag == 1);
			}
			
			//--- number Stext entries ----------
			if (!Strings.GetIntFromStringLength(str1, 15, 3, out stextNo))
			{
				// A missing STEXT count is only a warning; parsing continues to the version field.
				warnings.Add(new ParserWarning(ParserWarning.Warnings.NoSTextCount, lineNo, 16));
			}
			//-----------------------
			
			//-------------------------
			
			string version = Strings.Substring(str1, 34, 5);
			// The version tag is compared case-insensitively. Anything other than V2000 or V3000,
			// including a blank field, falls back to V2000 with a warning, so a counts line
			// without a version is still read as V2000.
			if (Strings.CompareNoCase(version, "V2000") == 0)
			{
				conTable.ctabVersion = ConTable.CTabVersions.V2000;
				conTable.orgVersion = ConTable.CTabVersions.V2000;
			}
			else if (Strings.CompareNoCase(version, "V3000") == 0)
			{
				conTable.ctabVersion = ConTable.CTabVersions.V3000;
				conTable.orgVersion = ConTable.CTabVersions.V3000;
			}
			else
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.VersionNotDetected, lineNo, 35));
				conTable.ctabVersion = ConTable.CTabVersions.V2000;
				conTable.orgVersion = ConTable.CTabVersions.V2000;
			}
			
			// Limited to V2000 because for V3000 the real counts come later from the COUNTS line,
			// and ParseV3000CountsLine raises its own NoAtomsPresent warning.
			if ((atomNo == 0) && (conTable.ctabVersion != ConTable.CTabVersions.V3000))
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.NoAtomsPresent, lineNo, 1));
			}

		}
		
		
		/// <summary>
		/// Reads atomNo lines and numbers the atoms 1..atomNo in line order, which is how bonds and
		/// properties refer to them. The coordinates are mandatory and throw on error. Each later
		/// field is read only when the line is long enough to hold all of it; otherwise a "Missing"
		/// warning is raised and the atom keeps its default value.
		/// </summary>
		private void ParseV2000AtomBlock()
		{
			for(int i=1; i<=atomNo; i++)
			{
				// A stream that ends before atomNo lines have been read throws UnexpectedEnd.
				if (!this.GetLine(out string str1))
				{
					throw new ParserException(ParserException.Exceptions.UnexpectedEnd, lineNo, 1);
				}
				
				//--- Atom position ------------------------
				if (!Strings.GetDoubleFromStringLength(str1, 0, 10, out double atomX))
				{
					// The three coordinates are 10-character fields at offsets 0, 10 and 20, and
					// any one of them failing to parse aborts the whole parse.
					throw new ParserException(ParserException.Exceptions.WrongAtomPositionFormat, lineNo, 1);
				}
				if (!Strings.GetDoubleFromStringLength(str1, 10, 10, out double atomY))
				{
					throw new ParserException(ParserException.Exceptions.WrongAtomPositionFormat, lineNo, 11);
				}
				if (!Strings.GetDoubleFromStringLength(str1, 20, 10, out double atomZ))
				{
					throw new ParserException(ParserException.Exceptions.WrongAtomPositionFormat, lineNo, 21);
				}
				Point atomPos = new Point(atomX, atomY, atomZ);
				//------------------------------------------

				//--- Atom symbol -----
				Atom atom = null;
				// The symbol is the 3-character field at offset 31, trimmed, so padding on either
				// side does not affect the lookups below.
				string atomSymbol = Strings.Substring(str1, 31, 3).Trim();
				
				   
				// The query and special symbols are tested case-insensitively before the element
				// table. "L" creates an empty AtomList whose members come later from the atom list
				// block or from M  ALS.
				if (Strings.CompareNoCase(atomSymbol, "L") == 0)
				{
					atom = new AtomList();
				}
				else if (Strings.CompareNoCase(atomSymbol, "A") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.AnyButH;
				}
				else if (Strings.CompareNoCase(atomSymbol, "Q") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.AnyButHC;
				}
				else if (Strings.CompareNoCase(atomSymbol, "X") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.Halogens;
				}
				else if (Strings.CompareNoCase(atomSymbol, "M") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.Metals;
				}
				else if (Strings.CompareNoCase(atomSymbol, "*") == 0)
				{
					atom = new StarAtom();
				}
				else if (Strings.CompareNoCase(atomSymbol, "R#") == 0)
				{
					atom = new RGroupAtom();
				}
				else if (Strings.CompareNoCase(atomSymbol, "LP") == 0)
				{
					atom = new LonePairAtom();
				}
				else  
				{
					// An index of 0 means the symbol is not in the element table. Such symbols
					// become NonPSEAtom with the text kept, except that an empty symbol leaves the
					// symbol unset. A warning is raised unless PSE.IsSpecialSymbol accepts the
					// symbol.
					int pseIndex = PSE.GetPSEIndex(atomSymbol);
					if (pseIndex != 0)
					{
						atom = new PSEAtom();
						((PSEAtom)(atom)).pseIndex = pseIndex;
					}
					else
					{
						atom = new NonPSEAtom();
						if (atomSymbol.Length > 0)
						{
							((NonPSEAtom)(atom)).symbol = atomSymbol;
						}
						if (!PSE.IsSpecialSymbol(atomSymbol))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomSymbol, lineNo, 32));
						}
					}
				}
                
				// The id is the line ordinal, not a value read from the file.
				atom.id = i;
				atom.pos = atomPos;
				//------------------------------------------
				
				//--- Atom mass diff ------------------------
				if (str1.Length >= 36)
				{
					// The mass difference is the 2-character field at offset 34 and is read only
					// when the line has at least 36 characters.
					if (!Strings.GetIntFromStringLength(str1, 34, 2, out int massDiff))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidMassDiff, lineNo, 35));
					}
					else
					{
						// A difference outside -3..4 raises a warning but is still applied by the
						// code below.
						if ((massDiff < -3) || (massDiff > 4))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidMassDiff, lineNo, 35));
						}
						// Zero leaves isotope untouched. For an element, isotope is the rounded
						// element mass plus the difference: a rounded mass of 12 with difference
						// -1 gives 11. Other atom kinds cannot take a difference and get a
						// warning.
						if (massDiff != 0)
						{
							if (atom is PSEAtom)
							{
								PSEAtom pseAtom = (PSEAtom)(atom);
								pseAtom.isotope = MathRoutines.Round2Int(PSE.GetAtomMass(pseAtom.pseIndex)) + massDiff;
							}
							else if (atom is NonPSEAtom)
							{
								NonPSEAtom naAtom = (NonPSEAtom)(atom);
								// For a non-element symbol, the special mass table supplies the
								// base mass, and a rounded mass of 0 counts as unknown, so a
								// warning is raised and no isotope is set.
								int naAtomMass = MathRoutines.Round2Int(PSE.GetSpecialMass(naAtom.symbol));
								if (naAtomMass == 0)
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidMassDiff, lineNo, 35));
								}
								else
								{
									naAtom.isotope = naAtomMass + massDiff;
								}
							} 
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidMassDiff, lineNo, 35));
							}
						}

					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.MassDiffMissing, lineNo, 35));
				}
				//------------------------------------------
					
				//--- Charge ---------------------------------
				if (str1.Length >= 39)
				{
					// The charge code is the 3-character field at offset 36, read only when the
					// line has at least 39 characters.
					if (!Strings.GetIntFromStringLength(str1, 36, 3, out int charge))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidCharge, lineNo, 37));
					}
					else
					{
						// Only codes 0..7 are interpreted; anything else raises a warning and
						// changes nothing.
						if ((charge < 0) || (charge > 7))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidCharge, lineNo, 37));
						}
						else
						{
							// The charge is 4 minus the code: 1→+3, 2→+2, 3→+1, 5→−1, 6→−2, 7→−3.
							// Code 4 sets a doublet radical and leaves the charge alone. Code 0
							// matches no case and leaves the default charge.
							switch (charge)
							{
								case 1:
								case 2:
								case 3:
								case 5:
								case 6:
								case 7:
									atom.charge = 4 - charge;
									break;
								case 4:
									atom.radicalType = Atom.RadicalTypes.Doublet;
									break;
							}
						}
					}

				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.ChargeMissing, lineNo, 37));
				}
				//------------------------------------------
				
				//--- StereoParity ---------------------------
				if (str1.Length >= 42)
				{
					// Stereo parity is the field at offset 39; values 0..3 map to the four parity
					// states, and anything else raises a warning and leaves the default.
					if (!Strings.GetIntFromStringLength(str1, 39, 3, out int stereoParity))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoParity, lineNo, 40));
					}
					else
					{
						if ((stereoParity < 0) || (stereoParity > 3))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoParity, lineNo, 40));
						}
						else
						{
							switch (stereoParity)
							{
								case 0:
									atom.stereoParity = Atom.StereoParities.NotStereo;
									break;
								case 1:
									atom.stereoParity = Atom.StereoParities.Odd;
									break;
								case 2:
									atom.stereoParity = Atom.StereoParities.Even;
									break;
								case 3:
									atom.stereoParity = Atom.StereoParities.EitherOrUmarked;
									break;
							}
						}
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.StereoParityMissing, lineNo, 40));
				}
				//------------------------------------------
				
				//--- Hydrogen count ---------------------------
				if (str1.Length >= 45)
				{
					// The hydrogen count field is at offset 42 and is stored shifted by one: 1
					// becomes −1 and n ≥ 2 becomes n−1, so 3 gives 2. Zero leaves the default.
					if (!Strings.GetIntFromStringLength(str1, 42, 3, out int hCount))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidHydrogenCount, lineNo, 43));
					}
					else
					{
						// Values outside 0..5 raise a warning, but a larger value is still stored
						// shifted, so 7 gives 6.
						if ((hCount < 0) || (hCount > 5))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidHydrogenCount, lineNo, 43));
						}
						if (hCount > 0)
						{
							if (hCount == 1)
							{
								atom.reqHydrogenCount = -1;
							}
							else
							{
								atom.reqHydrogenCount = hCount - 1;
							}
						}
					}
					
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.HydrogenCountMissing, lineNo, 43));
				}
				//------------------------------------------
				
				//--- stereo care box ---------------------------
				if (str1.Length >= 48)
				{
					// Stereo care box at offset 45: 0 means ignore and 1 means consider. The
					// warnings raised here carry no position.
					if (!Strings.GetIntFromStringLength(str1, 45, 3, out int stereoCare))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoCareBox));
					}
					else
					{
						if (stereoCare == 0)
						{
							atom.stereoBox = Atom.StereoBoxes.Ignore;
						}
						else if (stereoCare == 1)
						{
							atom.stereoBox = Atom.StereoBoxes.Consider;
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoCareBox));
						}
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.StereoCareBoxMissing));
				}
				//------------------------------------------

				//--- Valence  ---------------------------
				if (str1.Length >= 51)
				{
					// Valence field at offset 48.
					if (!Strings.GetIntFromStringLength(str1, 48, 3, out int valence))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidValence, lineNo, 49));
					}
					else
					{
						if ((valence < 0) || (valence > 15))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidValence, lineNo, 49));
						}
						// Values 1..14 are stored as they are and 15 is stored as −1. Zero and
						// out-of-range values are not stored; the out-of-range ones are warned
						// about just above.
						if ((valence >= 1) && (valence <= 14))
						{
							atom.valence = valence;
						}
						else if (valence == 15)
						{
							atom.valence = -1;
						}
					}
					
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.ValenceMissing, lineNo, 49));
				}
				//------------------------------------------
				
				//--- Atom Mapping Number  ---------------------------
				if (str1.Length >= 63)
				{
					// The atom mapping number at offset 60 is stored without any range check.
					if (!Strings.GetIntFromStringLength(str1, 60, 3, out int atomMapping))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomMappingNumber, lineNo, 61));
					}
					else
					{
						atom.atomMappingNumber = atomMapping;
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.AtomMappingNumberMissing, lineNo, 61));
				}
				//------------------------------------------

				//--- Inversion Flag ---------------------------
				if (str1.Length >= 66)
				{
					// The inversion/retention flag at offset 63 maps 0, 1 and 2 to the three
					// configurations; other values raise a warning.
					if (!Strings.GetIntFromStringLength(str1, 63, 3, out int inv))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidInversionFlag, lineNo, 64));
					}
					else
					{
						switch (inv)
						{
							case 0:
								atom.invRetConfig = Atom.InvRetConfigs.None;
								break;
							case 1:
								atom.invRetConfig = Atom.InvRetConfigs.Inverted;
								break;
							case 2:
								atom.invRetConfig = Atom.InvRetConfigs.Retained;
								break;
							default:
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidInversionFlag, lineNo, 64));
								break;
						}
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.InversionFlagMissing, lineNo, 64));
				}
				//------------------------------------------

				//--- Exact Change Flag ---------------------------
				if (str1.Length >= 69)
				{
					// Exact change flag at offset 66.
					if (!Strings.GetIntFromStringLength(str1, 66, 3, out int exact))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidExactChangeFlag, lineNo, 67));
					}
					else
					{
						// Any value other than 1 yields false; values other than 0 and 1 also
						// raise a warning.
						if ((exact != 0) && (exact != 1))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidExactChangeFlag, lineNo, 67));
						}
						atom.exactChange = (exact == 1);
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.ExactChangeFlagMissing, lineNo, 67));
				}
				//------------------------------------------
				
				if (atom == null)
				{
					throw new Exception();
				}
				// Atoms are keyed by their 1-based id, and every later lookup uses Contains and
				// the indexer with that id.
				conTable.atoms.Add(atom.id, atom);
			}
		}
		
		
		/// <summary>
		/// Reads bondNo lines and numbers the bonds 1..bondNo in line order. The two atom ids
		/// (offsets 0 and 3) and the type (offset 6) are mandatory. Stereo (offset 9), topology
		/// (offset 15) and reacting-centre status (offset 18) are optional and checked against the
		/// line length.
		/// </summary>
		private void ParseV2000BondBlock()
		{
			for(int i=1; i<=bondNo; i++)
			{
				if (!this.GetLine(out string str1))
				{
					throw new ParserException(ParserException.Exceptions.UnexpectedEnd, lineNo, 1);
				}

				//--- Atoms --------------------------------
				Bond bond = new Bond();
				bond.id = i;

				if (!Strings.GetIntFromStringLength(str1, 0, 3, out int firstAtomID))
				{
					throw new ParserException(ParserException.Exceptions.CouldNotGetFirstAtom, lineNo, 1);
				}
				// An atom id above the declared atom count throws. The same error for the second
				// atom is also reported at column 1.
				if (firstAtomID > atomNo)
				{
					throw new ParserException(ParserException.Exceptions.AtomDoesNotExist, lineNo, 1);
				}
				bond.firstAtom = firstAtomID;
				
				if (!Strings.GetIntFromStringLength(str1, 3, 3, out int secondAtomID))
				{
					throw new ParserException(ParserException.Exceptions.CouldNotGetSecondAtom, lineNo, 4);
				}
				if (secondAtomID > atomNo)
				{
					throw new ParserException(ParserException.Exceptions.AtomDoesNotExist, lineNo, 1);
				}
				bond.secondAtom = secondAtomID;
				//------------------------------------------
                
				//--- BondType -----------------------------
				if (!Strings.GetIntFromStringLength(str1, 6, 3, out int symbolicBondType))
				{
					throw new ParserException(ParserException.Exceptions.CouldNotGetBondType, lineNo, 7);
				}
				// Types 1..8 map directly. Any other code falls back to Single with a warning, so
				// the bond is still added.
				switch (symbolicBondType)
				{
					case 1:
						bond.bondType = Bond.BondTypes.Single;
						break;
					case 2:
						bond.bondType = Bond.BondTypes.Double;
						break;
					case 3:
						bond.bondType = Bond.BondTypes.Triple;
						break;
					case 4:
						bond.bondType = Bond.BondTypes.Aromatic;
						break;
					case 5:
						bond.bondType = Bond.BondTypes.SingleOrDouble;
						break;
					case 6:
						bond.bondType = Bond.BondTypes.SingleOrAromatic;
						break;
					case 7:
						bond.bondType = Bond.BondTypes.DoubleOrAromatic;
						break;
					case 8:
						bond.bondType = Bond.BondTypes.Any;
						break;
					default:
						bond.bondType = Bond.BondTypes.Single;
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondType));
						break;
				}
				//------------------------------------------

				//--- Stereo -----------------------------
				if (str1.Length >= 12)
				{
					// The stereo field is read only when the line has at least 12 characters.
					if (!Strings.GetIntFromStringLength(str1, 9, 3, out int stereoConfiguration))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, lineNo, 10));
					}
					else
					{
						// The meaning of the stereo code depends on the bond type, which is why
						// the type is parsed first. Single: 1 Up, 3 or 4 Either, 6 Down. Double: 3
						// Either. Every other type accepts only 0.
						if (bond.bondType == Bond.BondTypes.Single)
						{
							switch (stereoConfiguration)
							{
								case 0:
									bond.stereoConfiguration = Bond.StereoConfigurations.None;
									break;
								case 1:
									bond.stereoConfiguration = Bond.StereoConfigurations.Up;
									break;
								case 4:
								case 3:
									bond.stereoConfiguration = Bond.StereoConfigurations.Either;
									break;
								case 6:
									bond.stereoConfiguration = Bond.StereoConfigurations.Down;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, lineNo, 10));
									break;
							}
						}
						else if (bond.bondType == Bond.BondTypes.Double)
						{
							switch (stereoConfiguration)
							{
								case 0:
									bond.stereoConfiguration = Bond.StereoConfigurations.None;
									break;
								case 3:
									bond.stereoConfiguration = Bond.StereoConfigurations.Either;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, lineNo, 10));
									break;
							}
						}
						else
						{
							if (stereoConfiguration != 0)
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, lineNo, 10));
							}
						}
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.StereoBondMissing, lineNo, 10));
				}
				//------------------------------------------

				//--- BondTopology -----------------------------
				if (str1.Length >= 18)
				{
					// Topology codes: 0 either, 1 ring, 2 chain; any other value raises a warning.
					if (!Strings.GetIntFromStringLength(str1, 15, 3, out int bondTopology))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTopology, lineNo, 16));
					}
					else
					{
						switch (bondTopology)
						{
							case 0:
								bond.bondTopology = Bond.BondTopologies.Either;
								break;
							case 1:
								bond.bondTopology = Bond.BondTopologies.Ring;
								break;
							case 2:
								bond.bondTopology = Bond.BondTopologies.Chain;
								break;
							default:
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTopology, lineNo, 16));
								break;
						}
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.BondTopologyMissing, lineNo, 16));
				}
				//------------------------------------------
				
				//--- Reacting Center Status -----------------------------
				if (str1.Length >= 21)
				{
					if (!Strings.GetIntFromStringLength(str1, 18, 3, out int reactingCenterStatus))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidReactingCenterStatus, lineNo, 19));
					}
					else
					{
						// Besides −1, 0, 1, 2, 4 and 8, each accepted code is a sum of single
						// codes with the matching combined name: 5 = 1+4, 9 = 1+8, 12 = 4+8, 13 =
						// 1+4+8. Other sums, such as 3 or 6, raise a warning.
						switch (reactingCenterStatus)
						{
							case -1:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.NotCenter;
								break;
							case 0:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.Unmarked;
								break;
							case 1:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.Center;
								break;
							case 2:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.NoChange;
								break;
							case 4:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.BondMadeBroken;
								break;
							case 8:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.BondOrderChanges;
								break;
							case 12:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.BondMadeBrokenAndOrderChanges;
								break;
							case 5:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.CenterAndBondMadeBroken;
								break;
							case 9:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.CenterAndBondOrderChanges;
								break;
							case 13:
								bond.reactingCenterStatus = Bond.ReactingCenterStatuses.CenterBondMadeBrokenAndOrderChanges;
								break;
							default:
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidReactingCenterStatus, lineNo, 19));
								break;
						}
					}
					
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.ReactingCenterStatusMissing, lineNo, 19));
				}
				//------------------------------------------
				
				conTable.bonds.Add(bond.id, bond);
			}
		}

		
		/// <summary>
		/// Each line names an atom (offset 0), a T/F exclusion flag (offset 4), an entry count (one
		/// digit at offset 9) and 3-digit atomic numbers starting at offset 11. A failed check
		/// skips the rest of that line with continue; the line has already been consumed, so the
		/// next entry stays aligned.
		/// </summary>
		private void ParseV2000AtomListBlock()
		{
			for(int i=1; i<=atomlistNo; i++)
			{
				if (!this.GetLine(out string str1))
				{
					throw new ParserException(ParserException.Exceptions.UnexpectedEnd, lineNo, 1);
				}
				
				//--- Atom ID -------------------
				if (Strings.GetIntFromStringLength(str1, 0, 3, out int atomID))
				{
					// The id must lie in 1..atomNo before the table is consulted.
					if ((atomID < 1) || (atomID > atomNo))
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, lineNo, 1));
						continue;
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, lineNo, 1));
					continue;
				}
				// The atom must exist, and it must have been created as an AtomList by an "L"
				// symbol in the atom block.
				if (!conTable.atoms.Contains(atomID))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, lineNo, 1));
					continue;
				}
				Atom atom = (Atom)(conTable.atoms[atomID]);
				if (!(atom is AtomList))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.AtomIsNoAtomlist, lineNo, 1));
					continue;
				}
				AtomList atomlist = (AtomList)(atom);
				//--------------------------------------------
				
				//--- Atom notList -------------------
				string notList = Strings.Substring(str1, 4, 1);
				// T makes it an exclusion list and F an inclusion list. Any other letter raises a
				// warning, keeps the default and still reads the entries.
				if (Strings.CompareNoCase(notList, "T") == 0)
				{
					atomlist.notList = true;
				}
				else if (Strings.CompareNoCase(notList, "F") == 0)
				{
					atomlist.notList = false;
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlistType, lineNo, 5));
				}
				//--------------------------------------------

				//--- Number entries -------------------------
				if (Strings.GetIntFromStringLength(str1, 9, 1, out int numEntries))
				{
					// A count of 0 or less skips the line. A count above 5 raises a warning, but
					// every announced entry is still read.
					if (numEntries < 1)
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, lineNo, 10));
						continue;
					}
					else if (numEntries > 5)
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.TooManyAtomlistEntries));
					}
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, lineNo, 10));
					continue;
				}
				//--------------------------------------------

				//--- Atom Entries ---------------------------
				int entrypos = 11;
				// Entries are 4 characters apart: a count of 3 reads offsets 11, 15 and 19.
				for(int j=1; j<=numEntries; j++)
				{
					if (Strings.GetIntFromStringLength(str1, entrypos, 3, out int atomN))
					{
						// Atomic numbers 1..118 are turned into symbols through PSE.GetAtomSymbol;
						// other numbers raise a warning and are skipped.
						if ((atomN < 1) || (atomN > 118))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlistEntry));
						}
						else
						{
							// A duplicate atomic number adds nothing, so the list holds distinct
							// symbols.
							string atomSymbol = PSE.GetAtomSymbol(atomN);
							if (!atomlist.atoms.Contains(atomSymbol))
							{
								atomlist.atoms.Add(atomSymbol);
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, lineNo, entrypos + 1));
					}
					entrypos += 4;
				}
				//--------------------------------------------
			}
		}
		
		
		/// <summary>
		/// Each entry uses two lines: x and y as 10-character numbers at offsets 0 and 10, then a
		/// line whose whole text is stored as the entry's text. A missing coordinate only raises a
		/// warning, but a missing second line throws.
		/// </summary>
		private void ParseV2000STextBlock()
		{
			for(int i=1; i<=stextNo; i++)
			{
				//--- read first line -------------
				if (!this.GetLine(out string str1))
				{
					throw new ParserException(ParserException.Exceptions.UnexpectedEnd, lineNo, 1);
				}
				//----------------------------------------
				
				//--- ParseST line ------------------
				ConTable.SText stext = new ConTable.SText();
				if (!Strings.GetDoubleFromStringLength(str1, 0, 10, out double x))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.STextXPosMissing, lineNo, 1));
				}
				if (!Strings.GetDoubleFromStringLength(str1, 10, 10, out double y))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.STextYPosMissing, lineNo, 11));
				}
				// The text line is read directly into stext.text through GetLine's out parameter,
				// so it is also recorded in orgString.
				stext.pos = new Point2D(x, y);
				//----------------------------------------

				//--- read second line -------------
				if (!this.GetLine(out stext.text))
				{
					throw new ParserException(ParserException.Exceptions.UnexpectedEnd, lineNo, 1);
				}
				//----------------------------------------

				conTable.stexts.Add(stext);
			}
		}
		
		
		
		/// <summary>
		/// Reads property lines until one whose first six characters are "M  END", compared
		/// case-insensitively. Running out of input raises a warning and returns instead of
		/// throwing. Each handler is an independent if that tests its own prefix and sets
		/// processed, and an unmatched line raises UnprocessedProperty. S-group lines look their
		/// group up with GetSGroup, so the M  STY line that creates a group must come before the
		/// other lines for it.
		/// </summary>
		private void ParseV2000PropertiesBlock()
		{
			string str1;
			do
			{
				bool processed = false;
				// Reaching the end of the stream here is tolerated: the table so far is kept and
				// only a warning is recorded.
				if (!this.GetLine(out str1))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, lineNo, 1));
					return;
				}
				Atom atom = null;
				// Most handlers match on these six characters. The alias, value and abbreviation
				// handlers use the first three, and SDS EXP uses ten.
				string propertyName = Strings.Substring(str1, 0, 6);
                
				//--- SKP ----------------------------------
				if (Strings.CompareNoCase(propertyName, "S  SKP") == 0)
				{
					// A skip count n discards the next n lines unread; a count of 2 drops two
					// lines. They still pass through GetLine, so they are counted and kept in
					// orgString.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int lineCount))
					{
						for(int j=1; j<=lineCount; j++)
						{
							if (!this.GetLine(out string str2))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, lineNo, 1));
								return;
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidProperty, lineNo, 1, str1));
					}
					processed = true;
				}
				//------------------------------------------

				//--- Atom Alias ----------------------------------
				if (Strings.CompareNoCase(Strings.Substring(str1, 0, 3), "A  ") == 0)
				{
					// Atom alias: the atom id is at offset 3 and the alias text is the whole next
					// line.
					if (Strings.GetIntFromStringLength(str1, 3, 3, out int atomID))
					{
						if (GetPropAtom(atomID, out atom))
						{
							if (!this.GetLine(out atom.atomAlias))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, lineNo, 1));
								return;
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidProperty, lineNo, 1, str1));
						// When the id cannot be read, the following text line is still consumed so
						// it is not mistaken for a property.
						if (!this.GetLine(out str1))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, lineNo, 1));
							return;
						}
					}
					processed = true;
				}
				//------------------------------------------
				//--- Atom value ----------------------------------
				if (Strings.CompareNoCase(Strings.Substring(str1, 0, 3), "V  ") == 0)
				{
					// Atom value: id at offset 3, value text from offset 7 to the end of the line.
					// An empty value raises a warning but is stored.
					if (Strings.GetIntFromStringLength(str1, 3, 3, out int atomID))
					{
						if (GetPropAtom(atomID, out atom))
						{
							atom.atomValue = Strings.Substring(str1, 7);
							if (atom.atomValue.Length == 0)
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidProperty, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidProperty, lineNo, 1, str1));
					}
					processed = true;
				}
				//------------------------------------------
				//--- Atom group abbreviations ----------------------------------
				if (Strings.CompareNoCase(Strings.Substring(str1, 0, 3), "G  ") == 0)
				{
					// Group abbreviation: atom id at offset 3, second atom at offset 6,
					// abbreviation text on the next line.
					if (Strings.GetIntFromStringLength(str1, 3, 3, out int atomID))
					{
						if (GetPropAtom(atomID, out atom))
						{
							// A missing second atom only raises a warning; the abbreviation is
							// still read and recorded.
							if (!Strings.GetIntFromStringLength(str1, 6, 3, out int dummyAtom))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.MissingSecondAbbrAtom, lineNo, 7));
							}
							if (!this.GetLine(out string abbr))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, lineNo, 1));
								return;
							}
							atom.abbr = new Atom.Abbreviation(dummyAtom, abbr);
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidProperty, lineNo, 1, str1));
						if (!this.GetLine(out str1))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, lineNo, 1));
							return;
						}
					}
					processed = true;
				}
				//------------------------------------------
				
                
				//--- Charges --------------------------------
				if (Strings.CompareNoCase(propertyName, "M  CHG") == 0)
				{
					// Entry count at offset 6, then pairs of 3-character fields: atom at 10,
					// charge at 14, and the next pair 8 characters further on, so two entries read
					// atoms at 10 and 18 and charges at 14 and 22. A count outside 1..8 raises a
					// warning, but the loop still runs for that count.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int charge))
							{
								if (GetPropAtom(atomID, out atom))
								{
									// The charge is assigned before the range check, so a value
									// outside −15..15 is kept along with a warning. pos+5 is the
									// 1-based column of the value field.
									atom.charge = charge;
								}
								if ((charge < -15) || (charge > 15))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidCharge, lineNo, pos + 5));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
				
                
				//--- Radicals -------------------------------
				if (Strings.CompareNoCase(propertyName, "M  RAD") == 0)
				{
					// Same pair layout as M  CHG, with radical codes 0..3 for none, singlet,
					// doublet and triplet.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						// pos advances in the for header, so the continue taken for a missing atom
						// still moves on to the next pair.
						for (int j=1; j<=entryCount; j++, pos+=8)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int radicalType))
							{
								if (!GetPropAtom(atomID, out atom))
								{
									continue;
								}
								switch (radicalType)
								{
									case 0:
										atom.radicalType = Atom.RadicalTypes.None;
										break;
									case 1:
										atom.radicalType = Atom.RadicalTypes.Singlet;
										break;
									case 2:
										atom.radicalType = Atom.RadicalTypes.Doublet;
										break;
									case 3:
										atom.radicalType = Atom.RadicalTypes.Triplet;
										break;
									default:
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRadical, lineNo, pos+5));
										break;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
				
                
				//--- Isotopes -------------------------------
				if (Strings.CompareNoCase(propertyName, "M  ISO") == 0)
				{
					// Same pair layout; the value is an absolute mass number.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int isotope))
							{
								if (GetPropAtom(atomID, out atom))
								{
									// The isotope is stored first and then checked for
									// plausibility against the rounded atomic mass minus 18 to
									// plus 12. A rounded mass of 12 accepts −6..24; outside that,
									// a warning is raised and the value stays.
									atom.isotope = isotope;
									if (atom is PSEAtom)
									{
										PSEAtom pseAtom = (PSEAtom)(atom);
										int atomMass = MathRoutines.Round2Int(PSE.GetAtomMass(pseAtom.pseIndex));
										if ((isotope < atomMass - 18) || (isotope > atomMass + 12))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidIsotope, lineNo, pos + 1));
										}
									}
									else if (atom is NonPSEAtom)
									{
										NonPSEAtom naAtom = (NonPSEAtom)(atom);
										// For non-elements the special mass is used; an unknown
										// symbol rounds to 0 and gives an accepted range of
										// −18..12. Other atom kinds are not range-checked.
										int naAtomMass = MathRoutines.Round2Int(PSE.GetSpecialMass(naAtom.symbol));
										if ((isotope < naAtomMass - 18) || (isotope > naAtomMass + 12))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidIsotope, lineNo, pos + 1));
										}
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
				
                
				//--- ring bond count ---------------------
				if (Strings.CompareNoCase(propertyName, "M  RBC") == 0)
				{
					// Ring bond count pairs in the same layout as M  CHG.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int ringBondCount))
							{
								if (GetPropAtom(atomID, out atom))
								{
									// Values below −2 raise a warning and are not stored. Values
									// above 4 are clamped to 4 with a warning, so 6 becomes 4.
									// Values from −2 to 4 are stored as they are.
									if (ringBondCount < -2)
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRingBondCount, lineNo, pos+1));
									}
									else if (ringBondCount > 4)
									{
										atom.ringBondCount = 4;
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRingBondCount, lineNo, pos+1));
									}
									else
									{
										atom.ringBondCount = ringBondCount;
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, pos+1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
                
				
				//--- substitution -------------------------
				if (Strings.CompareNoCase(propertyName, "M  SUB") == 0)
				{
					// Substitution count pairs in the same layout.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int substCount))
							{
								if (GetPropAtom(atomID, out atom))
								{
									// Same scheme as the ring bond count, but clamped at 6: below
									// −2 is rejected and 9 becomes 6.
									if (substCount < -2)
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSubstitutionCount, lineNo, pos+1));
									}
									else if (substCount > 6)
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSubstitutionCount, lineNo, pos+1));
										atom.querySubstCount = 6;
									}
									else
									{
										atom.querySubstCount = substCount;
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, pos+1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
                
				
				//--- unsaturated atom -------------------
				if (Strings.CompareNoCase(propertyName, "M  UNS") == 0)
				{
					// Unsaturation flag pairs in the same layout.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int unsaturatedFlag))
							{
								// The flag is validated before the atom lookup, so an odd value is
								// reported even for a missing atom. Only 1 sets unsaturated; every
								// other value clears it.
								if ((unsaturatedFlag != 0) && (unsaturatedFlag != 1))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidUnsaturatedFlag, lineNo, pos+1));
								}
								if (GetPropAtom(atomID, out atom))
								{
									atom.unsaturated = unsaturatedFlag == 1;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, pos+1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
                
				
				//--- LIN - Link Nodes ------------------------------
                
				if (Strings.CompareNoCase(propertyName, "M  LIN") == 0)
				{
					// Link nodes allow at most 4 entries, each 16 characters wide: atom at pos,
					// repeat order at pos+4, next at pos+8, prior at pos+12. The second entry
					// therefore starts at offset 26.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 4))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							// All four numbers must parse, otherwise the entry raises a warning
							// and nothing is stored.
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int order) &&
								Strings.GetIntFromStringLength(str1, pos+8, 3, out int next) &&
								Strings.GetIntFromStringLength(str1, pos+12, 3, out int prior))
							{
								if (GetPropAtom(atomID, out atom))
								{
									// An order below 2 raises a warning, but the link node is
									// still attached.
									if (order < 2)
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidLinkNode, lineNo, pos+1));
									}
									atom.linkNode = new Atom.LinkNode(order, next, prior);
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidLinkNode, lineNo, pos+1));
							}
							pos += 16;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidLinkNode, lineNo, 1, str1));
					}
					processed = true;
				}				
				//---------------------------------------

				
				//--- ALS - AtomList ---------------------------
				if (Strings.CompareNoCase(propertyName, "M  ALS") == 0)
				{
					// Here the atom id is at offset 7, unlike the count-first records. Then follow
					// the count at 10, a T/F flag at 14 and 4-character symbol fields from offset
					// 16.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int atomID))
					{
						if (GetPropAtom(atomID, out atom))
						{
							if (!(atom is AtomList))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.AtomIsNoAtomlist, lineNo, 8));
							}
							else
							{
								AtomList atomlist = (AtomList)(atom);
								// A new collection replaces any members set by the V2000 atom list
								// block, so M  ALS wins when both describe the same atom.
								atomlist.atoms = new StringCollection();
								if (Strings.GetIntFromStringLength(str1, 10, 3, out int atomCount))
								{
									if ((atomCount < 1) || (atomCount > 16))
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum));
									}
									// T makes an exclusion list and F an inclusion list; any other
									// letter raises a warning and keeps the earlier setting.
									string truefalse = Strings.Substring(str1, 14, 1);
									if (Strings.CompareNoCase(truefalse, "F") == 0)
									{
										atomlist.notList = false;
									}
									else if (Strings.CompareNoCase(truefalse, "T") == 0)
									{
										atomlist.notList = true;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlistType, lineNo, 15, truefalse));
									}
									int pos = 16;
									for (int j=1; j<=atomCount; j++)
									{
										string atomSymbol = Strings.Substring(str1, pos, 4).Trim();
										// Blank fields and repeated symbols are skipped. A count
										// outside 1..16 raises a warning, but all announced fields
										// are read.
										if ((atomSymbol.Length > 0) && (!atomlist.atoms.Contains(atomSymbol)))
										{
											atomlist.atoms.Add(atomSymbol);
										}
										pos += 4;
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
								}
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
				
				
				//--- APO - attachment points --------------
				if (Strings.CompareNoCase(propertyName, "M  APO") == 0)
				{
					// Attachment point pairs, at most 2 expected. Codes 0..3 map to unspecified,
					// first only, second only, and first and second.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 2))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						// pos advances in the for header so the continue for a missing atom still
						// steps to the next pair.
						for (int j=1; j<=entryCount; j++, pos+=8)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int attachmentPoint))
							{
								if (!GetPropAtom(atomID, out atom))
								{
									continue;
								}
								switch (attachmentPoint)
								{
									case 0:
										atom.attachmentPoint = Atom.AttachmentPoints.Unspecified;
										break;
									case 1:
										atom.attachmentPoint = Atom.AttachmentPoints.FirstOnly;
										break;
									case 2:
										atom.attachmentPoint = Atom.AttachmentPoints.SecondOnly;
										break;
									case 3:
										atom.attachmentPoint = Atom.AttachmentPoints.FirstAndSecond;
										break;
									default:
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAttachmentPoint, lineNo, pos+5));
										break;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
				
                
				//--- AAL - attachment atom -------------------
				if (Strings.CompareNoCase(propertyName, "M  AAL") == 0)
				{
					// R-group atom id at offset 7 and pair count at 10, then pairs starting at 14,
					// 8 apart, each an attached atom index and its order. Any atom other than an
					// R# atom raises a warning.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int atomID))
					{
						if (GetPropAtom(atomID, out atom))
						{
							if (atom is RGroupAtom)
							{
								RGroupAtom rgroupAtom = (RGroupAtom)(atom);
								if (Strings.GetIntFromStringLength(str1, 10, 3, out int entryCount))
								{
									if ((entryCount < 1) || (entryCount > 2))
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 11));
									}
									int pos = 14;
									for (int j=1; j<=entryCount; j++, pos+=8)
									{
										if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomIdx) &&
											Strings.GetIntFromStringLength(str1, pos+4, 3, out int order))
										{
											RGroupAtom.AttachmentOrder attachmentOrder = new RGroupAtom.AttachmentOrder(atomIdx, order);
											// The first pair becomes firstAttachOrder and the
											// second becomes secondAttachOrder. Pairs beyond the
											// second match no case and are dropped.
											switch (j)
											{
												case 1:
													rgroupAtom.firstAttachOrder = attachmentOrder;
													break;
												case 2:
													rgroupAtom.secondAttachOrder = attachmentOrder;
													break;
											}
										}
										else
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAttachmentOrder, lineNo, 1));
										}
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAttachmentOrder, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
				
                
				//--- RGP - rgroup ------------------------
				if (Strings.CompareNoCase(propertyName, "M  RGP") == 0)
				{
					// R-group number pairs; the number is stored only on atoms created from the R#
					// symbol.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID) &&
								Strings.GetIntFromStringLength(str1, pos + 4, 3, out int rgroup))
							{
								// A missing atom gets a second warning here, on top of the one
								// GetPropAtom already raised.
								if (GetPropAtom(atomID, out atom))
								{
									if (atom is RGroupAtom)
									{
										((RGroupAtom)(atom)).rgroupNum = rgroup;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, lineNo, pos + 1));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, pos + 1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//------------------------------------------
				
				
				//--- LOG - rgroup logic ---------------------
				if (Strings.CompareNoCase(propertyName, "M  LOG") == 0)
				{
					// Each LOG line appends one new RGroupLogic, built from fixed fields at
					// offsets 10, 14 and 18 and free text from offset 22. This line never raises a
					// warning.
					ConTable.RGroupLogic rgroupLogic = new ConTable.RGroupLogic();
					Strings.GetIntFromStringLength(str1, 10, 3, out rgroupLogic.r);
					Strings.GetIntFromStringLength(str1, 14, 3, out rgroupLogic.i);
					Strings.GetIntFromStringLength(str1, 18, 3, out int h);
					// The flag is true only when its field reads exactly 1.
					rgroupLogic.h = h == 1;
					// The occurrence text is kept as written, untrimmed, from offset 22 to the
					// end.
					rgroupLogic.occurenceRequired = Strings.Substring(str1, 22);
					conTable.rgrouplogics.Add(rgroupLogic);
					processed = true;
				}
				//------------------------------------------
				
				
				//--- STY - SGroup Types ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  STY") == 0)
				{
					// Creates the S-groups that every later S-group line refers to: each entry has
					// an id at pos and a 3-letter type name at pos+4. CreateSGroupFromName returns
					// null for an unknown name, and that entry raises a warning and is not
					// registered.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							// The group is registered under the id given in the file, which is the
							// key GetSGroup uses later.
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupID))
							{
								string sgroupName = Strings.Substring(str1, pos + 4, 3);
								SGroup sgroup = SGroup.CreateSGroupFromName(sgroupName);
								if (sgroup == null)
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSGroup, lineNo, pos + 5, sgroupName));
								}
								else
								{
									sgroup.id = sgroupID;
									conTable.sgroups.Add(sgroupID, sgroup);
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SST - SGroup subtypes -------------------------
				if (Strings.CompareNoCase(propertyName, "M  SST") == 0)
				{
					// Subtype pairs: ALT, RAN or BLO apply only to copolymer S-groups. Other group
					// types raise SGroupSubtypeNotAllowed.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupID))
							{
								if (GetSGroup(sgroupID, out SGroup sgroup))
								{
									if (sgroup.sgroupType == SGroup.SGroupTypes.Copolymer)
									{
										CopolymerSGroup copolymerSGroup = (CopolymerSGroup)(sgroup);
										string subType = Strings.Substring(str1, pos + 4, 3);
										if (Strings.CompareNoCase(subType, "ALT") == 0)
										{
											copolymerSGroup.copolymerSubType = CopolymerSGroup.CopolymerSubTypes.Alternate;
										}
										else if (Strings.CompareNoCase(subType, "RAN") == 0)
										{
											copolymerSGroup.copolymerSubType = CopolymerSGroup.CopolymerSubTypes.Random;
										}
										else if (Strings.CompareNoCase(subType, "BLO") == 0)
										{
											copolymerSGroup.copolymerSubType = CopolymerSGroup.CopolymerSubTypes.Block;
										}
										else
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSGroupSubtype, lineNo, pos + 5, subType));
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.SGroupSubtypeNotAllowed, lineNo, pos + 1));
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SLB - SGroups Labels --------------------------
				if (Strings.CompareNoCase(propertyName, "M  SLB") == 0)
				{
					// Label pairs: stores each group's external index.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupID) &&
								Strings.GetIntFromStringLength(str1, pos + 4, 3, out int externalIndex))
							{
								if (GetSGroup(sgroupID, out SGroup sgroup))
								{
									sgroup.externalIndex = externalIndex;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SCN - Connectivity ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SCN") == 0)
				{
					// Connectivity pairs. The code is trimmed so a 2-letter value padded to 3
					// matches HH, HT or EU; only connectivity-bracketed groups accept it.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupID))
							{
								if (GetSGroup(sgroupID, out SGroup sgroup))
								{
									if (sgroup is ConnectivityBracketedSGroup)
									{
										ConnectivityBracketedSGroup cbsgroup = (ConnectivityBracketedSGroup)(sgroup);
										// Trimming matters here because the field is 3 characters
										// wide and every accepted code has 2 letters.
										string connect = Strings.Substring(str1, pos + 4, 3).Trim();
										if (Strings.CompareNoCase(connect, "HH") == 0)
										{
											cbsgroup.connectivity = ConnectivityBracketedSGroup.Connectivities.HH;
										}
										else if (Strings.CompareNoCase(connect, "HT") == 0)
										{
											cbsgroup.connectivity = ConnectivityBracketedSGroup.Connectivities.HT;
										}
										else if (Strings.CompareNoCase(connect, "EU") == 0)
										{
											cbsgroup.connectivity = ConnectivityBracketedSGroup.Connectivities.EU;
										}
										else
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidConnectivity, lineNo, pos + 5, connect));
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.ConnectivityNotAllowed, lineNo, pos + 1));
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SDS EXP - Expanded State ----------------------------
				if (Strings.CompareNoCase(Strings.Substring(str1, 0, 10), "M  SDS EXP") == 0)
				{
					// Expanded state: the count is at offset 10 and the ids are 3-character fields
					// 4 apart from offset 14, so up to 15 entries fit. Listed superatom and
					// multiple groups are set to expanded; other group types raise a warning.
					if (Strings.GetIntFromStringLength(str1, 10, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 15))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 14;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupID))
							{
								if (GetSGroup(sgroupID, out SGroup sgroup))
								{
									if (sgroup is SuperatomSGroup)
									{
										((SuperatomSGroup)(sgroup)).expanded = true;
									}
									else if (sgroup is MultipleSGroup)
									{
										((MultipleSGroup)(sgroup)).expanded = true;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.ExpandedStateNotAllowed, lineNo, pos + 1));
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 4;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SAL -  SGroups Atom List ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SAL") == 0)
				{
					// S-group atom list: group id at 7, count at 10, atom ids 4 apart from 14.
					// Repeated lines for the same group keep appending, so long lists can span
					// several lines.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (Strings.GetIntFromStringLength(str1, 10, 3, out int entryCount))
							{
								if ((entryCount < 1) || (entryCount > 15))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 11));
								}
								int pos = 14;
								for (int j=1; j<=entryCount; j++)
								{
									if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID))
									{
										// Ids outside 1..atomNo raise a warning and are skipped.
										if ((atomID > atomNo) || (atomID < 1))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.AtomDoesNotExist, lineNo, pos + 1));
										}
										else
										{
											sgroup.atoms.Add(atomID);
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
										// An unreadable field stops the rest of this line, since
										// later offsets can no longer be trusted.
										break;
									}
									pos += 4;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SBL - SGroups Bond List ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SBL") == 0)
				{
					// Bond list with the same layout as M  SAL, bounded by bondNo.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (Strings.GetIntFromStringLength(str1, 10, 3, out int entryCount))
							{
								if ((entryCount < 1) || (entryCount > 15))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 11));
								}
								int pos = 14;
								for (int j=1; j<=entryCount; j++)
								{
									if (Strings.GetIntFromStringLength(str1, pos, 3, out int bondID))
									{
										if ((bondID > bondNo) || (bondID < 1))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.BondDoesNotExist, lineNo, pos + 1));
										}
										else
										{
											// Data groups keep these bonds as cbonds; every other
											// group type stores them as xbonds.
											if (sgroup is DataSGroup)
											{
												((DataSGroup)(sgroup)).cbonds.Add(bondID);
											}
											else
											{
												sgroup.xbonds.Add(bondID);
											}
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
										break;
									}
									pos += 4;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SPA - SGroups Parent Atom List ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SPA") == 0)
				{
					// Parent atom list with the same layout as M  SAL, accepted only for multiple
					// groups, whose patoms it fills.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							
							if (sgroup is MultipleSGroup)
							{
								if (Strings.GetIntFromStringLength(str1, 10, 3, out int entryCount))
								{
									if ((entryCount < 1) || (entryCount > 15))
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 11));
									}
									int pos = 14;
									for (int j=1; j<=entryCount; j++)
									{
										if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomID))
										{
											if ((atomID > atomNo) || (atomID < 1))
											{
												warnings.Add(new ParserWarning(ParserWarning.Warnings.AtomDoesNotExist, lineNo, pos + 1));
											}
											else
											{
												((MultipleSGroup)(sgroup)).patoms.Add(atomID);
											}
										}
										else
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
											break;
										}
										pos += 4;
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.ParentAtomsNotAllowed, lineNo, 1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SMT - SGroup Lables ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SMT") == 0)
				{
					// Label line: group id at offset 7, label text from offset 11 to the end. How
					// the label is used depends on the group type.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							string label = Strings.Substring(str1, 11);
							if (sgroup is MultipleSGroup)
							{
								// For a multiple group the label is a repeat count, so it is
								// trimmed and parsed.
								label = label.Trim();
								int repeatCount = 0;
								try
								{
									// A parse failure is swallowed and leaves repeatCount at 0,
									// which the check below turns into 1 with a warning; a label
									// such as "x3" therefore gives 1.
									repeatCount = Int32.Parse(label, NumberFormatInfo.InvariantInfo);
								}
								catch(Exception)
								{
								}
								if (repeatCount < 1)
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRepeatCount, lineNo, 12));
									repeatCount = 1;
								}
								((MultipleSGroup)(sgroup)).repeatCount = repeatCount;
							}
							else if (sgroup is SRUSGroup)
							{
								((SRUSGroup)(sgroup)).sruLabel = label;
							}
							else if (sgroup is SuperatomSGroup)
							{
								((SuperatomSGroup)(sgroup)).abbreviation = label;
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSMTSGroupType, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				

				//--- CRS - Correspondence----------------------------
				if (Strings.CompareNoCase(propertyName, "M  CRS") == 0)
				{
					// Correspondence: group id at 7, count at 10, and three bond ids at 14, 18 and
					// 22, which must all parse. The entry is appended first, and a count other
					// than 3 is warned about afterwards.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is BracketedSGroup)
							{
								BracketedSGroup bsgroup = (BracketedSGroup)(sgroup);
								if (Strings.GetIntFromStringLength(str1, 10, 3, out int entryCount) &&
									Strings.GetIntFromStringLength(str1, 14, 3, out int xbBracket1) &&
									Strings.GetIntFromStringLength(str1, 18, 3, out int xbBracket2) &&
									Strings.GetIntFromStringLength(str1, 22, 3, out int xbBracket3))
								{
									BracketedSGroup.SGroupCorrespondence correspondence = new BracketedSGroup.SGroupCorrespondence();
									correspondence.xb1 = xbBracket1;
									correspondence.xb2 = xbBracket2;
									correspondence.xb3 = xbBracket3;
									bsgroup.sgroupCorrespondences.Add(correspondence);
									if (entryCount != 3)
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 11));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.CorrespondenceNotAllowed, lineNo, 8));
							}
							
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				//--- SDI - Bracket Display Info.----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SDI") == 0)
				{
					// Bracket display: group id at 7, count at 10, then four 10-character
					// coordinates at 13, 23, 33 and 43 that form two points with z set to 0. Each
					// line appends one bracket.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is BracketedSGroup)
							{
								BracketedSGroup bsgroup = (BracketedSGroup)(sgroup);
								if (Strings.GetIntFromStringLength(str1, 10, 3, out int entryCount) &&
									Strings.GetDoubleFromStringLength(str1, 13, 10, out double x0) &&
									Strings.GetDoubleFromStringLength(str1, 23, 10, out double y0) &&
									Strings.GetDoubleFromStringLength(str1, 33, 10, out double x1) &&
									Strings.GetDoubleFromStringLength(str1, 43, 10, out double y1))
								{
									if (entryCount != 4)
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 11));
									}
									// pos3 is left as a default-constructed Point, because this
									// record carries only two points.
									Point p1, p2, p3;
									p1 = new Point();
									p2 = new Point();
									p3 = new Point();
									p1 = new Point(x0, y0, 0);
									p2 = new Point(x1, y1, 0);
									BracketedSGroup.BracketPosition bracketPosition = new BracketedSGroup.BracketPosition();
									bracketPosition.pos1 = p1;
									bracketPosition.pos2 = p2;
									bracketPosition.pos3 = p3;
									bsgroup.bracketPositions.Add(bracketPosition);
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.BracketsNotAllowed, lineNo, 8));
							}
							
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SBV - Bond Vector Info.----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SBV") == 0)
				{
					// Bond vector: group id at 7, entry index at 11, then X and Y as 10-character
					// numbers at 14 and 24, giving a vector with z 0. Each line appends a CState
					// to a superatom group.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is SuperatomSGroup)
							{
								SuperatomSGroup ssgroup = (SuperatomSGroup)(sgroup);
								if (Strings.GetIntFromStringLength(str1, 11, 3, out int entr) &&
									Strings.GetDoubleFromStringLength(str1, 14, 10, out double X) &&
									Strings.GetDoubleFromStringLength(str1, 24, 10, out double Y))
								{

									SuperatomSGroup.CState cstate = new SuperatomSGroup.CState(entr, new Vector(X, Y, 0));
									ssgroup.cstates.Add(cstate);
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.BondVectorInformationNotAllowed, lineNo, 8));
							}
							
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SDT - SGroup Desription ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SDT") == 0)
				{
					// Field description: fixed substrings for the name (offset 11, 30 chars), type
					// (41, 2), info (43, 20), query type (63, 2) and query operator (offset 65 to
					// the end). All are stored untrimmed.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is DataSGroup)
							{
								DataSGroup dsgroup = (DataSGroup)(sgroup);
								dsgroup.dataSGroupFieldDesc.fieldName = Strings.Substring(str1, 11, 30);
								dsgroup.dataSGroupFieldDesc.fieldType = Strings.Substring(str1, 41, 2);
								dsgroup.dataSGroupFieldDesc.fieldInfo = Strings.Substring(str1, 43, 20);
								dsgroup.dataSGroupFieldDesc.queryType = Strings.Substring(str1, 63, 2);
								dsgroup.dataSGroupFieldDesc.queryOperator = Strings.Substring(str1, 65);
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, lineNo, 1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------


				//--- SDD - SGroup Desription ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SDD") == 0)
				{
					// Display information for a data group; the line must have at least 38
					// characters.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is DataSGroup)
							{
								DataSGroup dsgroup = (DataSGroup)(sgroup);
								if (str1.Length >= 38)
								{
									if (Strings.GetDoubleFromStringLength(str1, 11, 10, out double x) &&
										Strings.GetDoubleFromStringLength(str1, 21, 10, out double y))
									{
										dsgroup.dataSGroupDisplayInfo.pos = new Point2D(x, y);
									
										// The letters at offsets 35 and 36 choose
										// attached/detached and absolute/relative placement, in
										// either case. Any other letter leaves the earlier
										// setting, and a U or u at offset 37 turns on unit
										// display.
										switch (str1[35])
										{
											case 'A':
											case 'a':
												dsgroup.dataSGroupDisplayInfo.dataDisplayType = DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Attached;
												break;
											case 'D':
											case 'd':
												dsgroup.dataSGroupDisplayInfo.dataDisplayType = DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Detached;
												break;
										}
										switch (str1[36])
										{
											case 'A':
											case 'a':
												dsgroup.dataSGroupDisplayInfo.placementType = DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Absolute;
												break;
											case 'R':
											case 'r':
												dsgroup.dataSGroupDisplayInfo.placementType = DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Relative;
												break;
										}
										dsgroup.dataSGroupDisplayInfo.displayUnits = (str1[37] == 'U') || (str1[37] == 'u');
										// The character limit at offset 41: "ALL" is stored as 0
										// and a number is stored as read. Anything else is
										// swallowed by the catch, leaving the earlier value.
										string numChars = Strings.Substring(str1, 41, 3);
										if (Strings.CompareNoCase(numChars, "ALL") == 0)
										{
											dsgroup.dataSGroupDisplayInfo.numberOfCharacters = 0;
										}
										else
										{
											try
											{
												int numberOfChars = Int32.Parse(numChars, NumberFormatInfo.InvariantInfo);
												dsgroup.dataSGroupDisplayInfo.numberOfCharacters = numberOfChars;
											}
											catch(Exception)
											{
											}
										}
										// The tag character at offset 52 and the position digit at
										// offset 54 are read only when the line reaches them.
										if (str1.Length >= 53)
										{
											dsgroup.dataSGroupDisplayInfo.tagCharacter = str1[52];
										}
										if (str1.Length >= 55)
										{
											Strings.GetIntFromStringLength(str1, 54, 1, out dsgroup.dataSGroupDisplayInfo.daspPos);
										}

									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, lineNo, 1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				//--- SCD/SED - SGroup Data ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SCD") == 0 ||
					Strings.CompareNoCase(propertyName, "M  SED") == 0)
				{
					// Data lines: the text from offset 11, trimmed, is appended to the group's
					// data, so continuation lines join in order; "ab" followed by "cd" gives
					// "abcd". Because of the trimming, spaces at the joins are lost.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is DataSGroup)
							{
								DataSGroup dsgroup = (DataSGroup)(sgroup);
								string dataPart = Strings.Substring(str1, 11).Trim();
								dsgroup.sGroupData += dataPart;
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, lineNo, 1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------

				//--- SPL - SGroup Parent ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SPL") == 0)
				{
					// Parent pairs: child group at pos and parent group at pos+4. Both must
					// already exist, and only the parent's index is stored on the child.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupIndex) &&
								Strings.GetIntFromStringLength(str1, pos + 4, 3, out int psgroupIndex))
							{
								if (GetSGroup(sgroupIndex, out SGroup sgroup) && GetSGroup(psgroupIndex, out var parentSGroup))
								{
									sgroup.parentIndex = psgroupIndex;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SNC - Component Numver ----------------------------
				if (Strings.CompareNoCase(propertyName, "M  SNC") == 0)
				{
					// Component number pairs, accepted only for component groups.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 7));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupID) &&
								Strings.GetIntFromStringLength(str1, pos + 4, 3, out int compNum))
							{
								if (GetSGroup(sgroupID, out SGroup sgroup))
								{
									if (sgroup is ComponentSGroup)
									{
										((ComponentSGroup)(sgroup)).componentNumber = compNum;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.ComponentNumberNotAllowed, lineNo, pos + 1));
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
							pos += 8;
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SAP - SGroup attachment Points ---------------
				if (Strings.CompareNoCase(propertyName, "M  SAP") == 0)
				{
					// Superatom attachment points: group id at 7, count at 10, then entries 11
					// characters wide from offset 14. Each entry holds an atom id, a 3-character
					// index at +4 and a 2-character id at +8, so the second entry starts at 25.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is SuperatomSGroup)
							{
								SuperatomSGroup ssgroup = (SuperatomSGroup)(sgroup);
								if (Strings.GetIntFromStringLength(str1, 10, 3, out int entry))
								{
									int pos = 14;
									for (int j = 0; j < entry; j++)
									{
										Strings.GetIntFromStringLength(str1, pos, 3, out int atomID);
										pos += 4;
										
										Strings.GetIntFromStringLength(str1, pos, 3 , out int atIndex);
										pos += 4;
										
										string atomType = Strings.Substring(str1, pos, 2);
										pos += 3;

										SuperatomSGroup.SuperatomAttachPoint sap = new SuperatomSGroup.SuperatomAttachPoint(atomID, atIndex, atomType);
										ssgroup.saps.Add(sap);
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSGroupType, lineNo, 1, str1));
							}
							
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- SCL - SGroup Class ----------------------
				if (Strings.CompareNoCase(propertyName, "M  SCL") == 0)
				{
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int sgroupID))
					{
						if (GetSGroup(sgroupID, out SGroup sgroup))
						{
							if (sgroup is SuperatomSGroup)
							{
								((SuperatomSGroup)(sgroup)).superatomClass = Strings.Substring(str1, 11);
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSGroupType, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//------------------------------------------
				
				
				//--- REGNO - Registry Number ---------------
				if (Strings.CompareNoCase(propertyName, "M  REG") == 0)
				{
					// The registry number is parsed from offset 7 with the current culture. Any
					// failure sets it to 0 without a warning.
					string numStr = Strings.Substring(str1, 7);
					try
					{
						conTable.registryNumber = Int32.Parse(numStr);
					}
					catch(Exception)
					{
						conTable.registryNumber = 0;
					}
					processed = true;
				}
				//-------------------------------------------------

				
				//--- SBT - Bracket Style ---------------------
				if (Strings.CompareNoCase(propertyName, "M  SBT") == 0)
				{
					// Bracket style pairs: 0 gives square brackets and 1 gives parentheses, for
					// bracketed groups only. pos advances in the for header.
					if (Strings.GetIntFromStringLength(str1, 6, 3, out int entryCount))
					{
						if ((entryCount < 1) || (entryCount > 8))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, 7, 3));
						}
						int pos = 10;
						for (int j=1; j<=entryCount; j++, pos+=8)
						{
							if (Strings.GetIntFromStringLength(str1, pos, 3, out int sgroupID) &&
								Strings.GetIntFromStringLength(str1, pos+4, 3, out int bracketType))
							{
								if (GetSGroup(sgroupID, out SGroup sgroup))
								{
									if (sgroup is BracketedSGroup)
									{
										BracketedSGroup bsgroup = (BracketedSGroup)(sgroup);
										switch (bracketType)
										{
											case 0:
												bsgroup.bracketType = BracketedSGroup.BracketTypes.Bracket;
												break;
											case 1:
												bsgroup.bracketType = BracketedSGroup.BracketTypes.Parenthesis;
												break;
											default:
												warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBracketType, lineNo, pos + 5));
												break;
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.BracketStyleNotAllowed, lineNo, pos + 1));
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
							}
						}
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}				
				//---------------------------------------------
				
				
				//--- ESF - enhanced stereochemistry ----------
				if (Strings.CompareNoCase(propertyName, "M  ESF") == 0)
				{
					// Stoichiometry factor: a 10-character number at offset 7, rounded by
					// Math.Round's default midpoint-to-even rule, so 2.5 gives 2 and 3.5 gives 4.
					if (Strings.GetDoubleFromStringLength(str1, 7, 10, out double stoichFactor))
					{
						conTable.stoichiometryFactor = (int)System.Math.Round(stoichFactor);
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
					}
					processed = true;
				}
				//--------------------------------------------
				
				
				//--- EBT - extended bond type -------------
				if (Strings.CompareNoCase(propertyName, "M  EBT") == 0)
				{
					// Extended bond type: a bond id at offset 7 and a type name from offset 11 to
					// the end, converted by ExtBond.CreateExtBondTypeFromName.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int bond1))
					{
						string tName = Strings.Substring(str1, 11);
						ExtBond extbond = new ExtBond(bond1, ExtBond.CreateExtBondTypeFromName(tName));
						conTable.extbonds.Add(extbond);
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTypeExtension, lineNo, 1, str1));
					}
					processed = true;
				}
				//---------------------------------------
				
				
				//--- EBS - bonding system ---------------
				if (Strings.CompareNoCase(propertyName, "M  EBS") == 0)
				{
					// Bonding system: two bond ids at offsets 7 and 11 and a type name from offset
					// 15.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int bond1) &&
						Strings.GetIntFromStringLength(str1, 11, 3, out int bond2))
					{
						string tName = Strings.Substring(str1, 15);
						ExtBond extbond = new ExtBond(bond1, bond2, ExtBond.CreateExtBondTypeFromName(tName));
						conTable.extbonds.Add(extbond);
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondingSystemExtension, lineNo, 1, str1));
					}
					processed = true;
				}
				//----------------------------------------
				
				
				//--- EDS - extended delocalized bond -------
				if (Strings.CompareNoCase(propertyName, "M  EDS") == 0)
				{
					// Delocalization record: type at 7, atom count at 10, atom ids 4 apart from
					// 14. Ids outside 1..atomNo are skipped with a warning, and an unreadable id
					// ends the list.
					if (Strings.GetIntFromStringLength(str1, 7, 3, out int etype))
					{
						ExtDelocalized extdelocalized = new ExtDelocalized(etype);
						if (Strings.GetIntFromStringLength(str1, 10, 3, out int atomcount))
						{
							if ((atomcount < 1) || (atomcount > 15))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidEntryNum, lineNo, 11));
							}
							int pos = 14;
							for(int j=1; j <= atomcount; j++)
							{
								if (Strings.GetIntFromStringLength(str1, pos, 3, out int atomIndex))
								{
									if ((atomIndex > atomNo) || (atomIndex < 1))
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.AtomDoesNotExist, lineNo, pos + 1));
									}
									else
									{
										extdelocalized.LinkedAtomIds.Add(atomIndex);
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidPropertyFormat, lineNo, 1, str1));
									break;
								}
								pos += 4;
							}
						}
						// The record is added even when the atom count cannot be read, in which
						// case it has no linked atoms.
						conTable.extdelocalizeds.Add(extdelocalized);
					}
					else
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidDelocalizedTypeExtension, lineNo, 1, str1));
					}
					processed = true;
				}
				//----------------------------------------

                
				if (Strings.CompareNoCase(propertyName, "M  END") == 0)
				{
					// Marking M  END as processed avoids the unprocessed warning; the loop
					// condition then ends the block.
					processed = true;
				}
                
				// The warning carries the whole line so the skipped property can be identified.
				if (!processed)
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.UnprocessedProperty, lineNo, 1, str1));
				}
			}
			while (Strings.CompareNoCase(Strings.Substring(str1, 0, 6), "M  END") != 0);
		
		}
		
		/// <summary>
		/// Expects the sequence BEGIN CTAB [name] line-end, the COUNTS line, an optional ATOM
		/// block, an optional BOND block, then any mix of other BEGIN blocks and LINKNODE lines,
		/// and finally END CTAB followed by a line end. beginIsPresent records that a BEGIN was
		/// just consumed, so the current token is taken as a block name.
		/// </summary>
		private void ParseV3000CTab()
		{
			V3000Token token = this.scanner.ActualToken;
			if (!token.IsString("BEGIN"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
 
			token = this.scanner.Advance();
			if (!token.IsString("CTAB"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			// A string token before the line end is taken as the CTAB name; without one, the line
			// end must follow CTAB directly.
			token = this.scanner.Advance();
			if (token.IsString())
			{
				token.GetString(out conTable.ctabName);
				token = this.scanner.Advance();                                        
			}
			
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			this.scanner.Advance();

			// The scanner has been advanced past the BEGIN CTAB line end, so ActualToken is the
			// COUNTS keyword that ParseV3000CountsLine requires.
			this.ParseV3000CountsLine();
			
			token = this.scanner.ActualToken;
			// END directly after COUNTS means a table with no blocks: CTAB must follow, a warning
			// is raised, and the scanner's line and text are copied before returning early.
			if (token.IsString("END"))
			{
				token = this.scanner.Advance();
				if (!token.IsString("CTAB"))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, token.line, token.column));
				this.lineNo = this.scanner.Line;
				conTable.orgString.Append(this.scanner.OriginalString);
				return;
			}
			bool beginIsPresent = false;
			if (token.IsString("BEGIN"))
			{
				token = this.scanner.Advance();
				beginIsPresent = true; 
			}
			// ATOM is parsed only as the first block and BOND only directly after it or first. A
			// BEGIN naming any other block falls through to the loop below.
			if (beginIsPresent && token.IsString("ATOM"))
			{
				this.ParseV3000AtomBlock();
				beginIsPresent = false;
				token = this.scanner.ActualToken;
				if (token.IsString("BEGIN"))
				{
					token = this.scanner.Advance();
					beginIsPresent = true; 
				}
			}
			if (beginIsPresent && token.IsString("BOND"))
			{
				this.ParseV3000BondBlock();
				beginIsPresent = false;
				token = this.scanner.ActualToken;
				if (token.IsString("BEGIN"))
				{
					token = this.scanner.Advance();
					beginIsPresent = true; 
				}
			}
			// BEGIN SGROUP is parsed, every other BEGIN block is skipped with a warning, and
			// LINKNODE lines are parsed. The loop ends at the first token that is neither a
			// consumed BEGIN nor LINKNODE.
			while (beginIsPresent || token.IsString("LINKNODE"))
			{
				if (beginIsPresent)
				{
					if (token.IsString("SGROUP"))
					{
						this.ParseV3000SGroupBlock();
					}
					else
					{
						this.SkipV3000Block();
					}
				}
				else
				{
					this.ParseV3000LinkNode();
					token = this.scanner.ActualToken;
				}
				beginIsPresent = false;
				token = this.scanner.ActualToken;
				if (token.IsString("BEGIN"))
				{
					token = this.scanner.Advance();
					beginIsPresent = true; 
				}
			}
			
			// A missing END or CTAB here only raises a warning.
			if (token.IsString("END"))
			{
				token = this.scanner.Advance();
				if (!token.IsString("CTAB"))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, token.line, token.column));
				}
			}
			else
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedEnd, token.line, token.column));
			}

			// After the closing keywords, the next token must be some kind of end marker,
			// otherwise the format is invalid; the scanner is then moved past it.
			token = this.scanner.Advance();
			if (!token.IsAnyEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat);
			}
			
			this.scanner.Advance();
		}

		/// <summary>
		/// Reads COUNTS na nb nsg n3d chiral [REGNO=n], where every number is mandatory. The only
		/// pair accepted is REGNO, and any other key throws.
		/// </summary>
		private void ParseV3000CountsLine()
		{
			V3000Token token = this.scanner.ActualToken;
			if (!token.IsString("COUNTS"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
 
			token = this.scanner.Advance();
			if (!token.GetInt(out atomNo))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
 			// An atom count of zero is only a warning.
 			if (atomNo == 0)
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.NoAtomsPresent, token.line, token.column));
			}

			token = this.scanner.Advance();
			if (!token.GetInt(out bondNo))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			token = this.scanner.Advance();

			if (!token.GetInt(out sgroupNo))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			token = this.scanner.Advance();
			if (!token.GetInt(out constraint3DNo))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			token = this.scanner.Advance();
			if (!token.GetInt(out int chiralFlag))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			if ((chiralFlag != 0) && (chiralFlag != 1))
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.WrongChiralFlag, token.line, token.column));
			}
			conTable.chiral = (chiralFlag == 1);
			
			token = this.scanner.Advance();
			// REGNO is optional; when present its value must be an integer, and it becomes the
			// registry number.
			if (token.IsPair())
			{
				token.GetKey(out string key);
				if (Strings.CompareNoCase(key, "REGNO") != 0)
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				V3000Token token1;
				token.GetValue(out token1);
				if (!token1.GetInt(out conTable.registryNumber))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				token = scanner.Advance();
			}
			
			// The counts must fill the line, so extra tokens before the line end throw.
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			this.scanner.Advance();
		}

		/// <summary>
		/// After the BEGIN ATOM line, each line holds an id, a symbol, x, y, z and a mapping
		/// number, followed by KEY=VALUE pairs up to the line end. Unlike V2000, the ids come from
		/// the file. The loop stops at END, after which ATOM and a line end are required.
		/// </summary>
		private void ParseV3000AtomBlock()
		{
			V3000Token token = this.scanner.ActualToken;
			if (!token.IsString("ATOM"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
 
			token = this.scanner.Advance();
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			token = this.scanner.Advance();
			Atom atom;
			// Every atom line must start with an integer id; the END token ends the block.
			while (!token.IsString("END"))
			{
				if (!token.GetInt(out int atomID))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}


				token = this.scanner.Advance();
				if (!token.GetString(out string symbol))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				// The symbol tests follow the V2000 ones, but there is no "L". Atom lists are
				// written inline as "[...]" or "NOT[...]" and handed to ParseV3000AtomList.
				if (Strings.CompareNoCase(symbol, "R#") == 0)
				{
					atom = new RGroupAtom();
				}
				else if (Strings.CompareNoCase(symbol, "A") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.AnyButH;
				}
				else if (Strings.CompareNoCase(symbol, "Q") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.AnyButHC;
				}
				else if (Strings.CompareNoCase(symbol, "X") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.Halogens;
				}
				else if (Strings.CompareNoCase(symbol, "M") == 0)
				{
					atom = new QueryAtom();
					((QueryAtom)(atom)).type = QueryAtom.Types.Metals;
				}
				else if (Strings.CompareNoCase(symbol, "LP") == 0)
				{
					atom = new LonePairAtom();
				}
				else if (Strings.CompareNoCase(symbol, "*") == 0)
				{
					atom = new StarAtom();
				}
				else if ((symbol.Length > 0) && (symbol[0] == '['))
				{
					this.ParseV3000AtomList(symbol, out atom, token.line, token.column);
				}
				else if ((symbol.Length >= 4) && Strings.CompareNoCase(symbol.Substring(0, 4), "NOT[") == 0)
				{
					this.ParseV3000AtomList(symbol, out atom, token.line, token.column);
				}
				else
				{
					// Unknown symbols become NonPSEAtom with the symbol kept and, unlike V2000, no
					// warning.
					int pseIndex = PSE.GetPSEIndex(symbol);
					if (pseIndex != 0)
					{
						atom = new PSEAtom();
						((PSEAtom)(atom)).pseIndex = pseIndex;
					}
					else
					{
						atom = new NonPSEAtom();
						((NonPSEAtom)(atom)).symbol = symbol;
					}
				}
				
				atom.id = atomID;
				token = this.scanner.Advance();

				if (!token.GetDouble(out double x))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				token = this.scanner.Advance();
				if (!token.GetDouble(out double y))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				token = this.scanner.Advance();
				if (!token.GetDouble(out double z))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				atom.pos = new Point(x, y, z);

				token = this.scanner.Advance();
				// The mapping number is a mandatory positional field, and a non-integer throws.
				if (!token.GetInt(out atom.atomMappingNumber))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}

				token = this.scanner.Advance();
				// Any token that is not a pair raises a warning and is skipped. Keys are matched
				// case-insensitively, and an unrecognised key raises UnprocessedToken.
				while (!token.IsAnyEnd())
				{
					if (!token.IsPair())
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedToken, token.line, token.column));
						token = this.scanner.Advance();
						continue;
					}
					token.GetKey(out string v3000Key);
					token.GetValue(out V3000Token value);
					bool processed = false;
					if (Strings.CompareNoCase(v3000Key, "CHG") == 0)
					{
						// The charge is stored even outside −15..15; the range check only raises a
						// warning.
						if (value.GetInt(out atom.charge))
						{
							if ((atom.charge < -15) || (atom.charge > 15))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidCharge, value.line, value.column));
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidCharge, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "RAD") == 0)
					{
						if (value.GetInt(out int radicalType))
						{
							switch (radicalType)
							{
								case 0:
									atom.radicalType = Atom.RadicalTypes.None;
									break;
								case 1:
									atom.radicalType = Atom.RadicalTypes.Singlet;
									break;
								case 2:
									atom.radicalType = Atom.RadicalTypes.Doublet;
									break;
								case 3:
									atom.radicalType = Atom.RadicalTypes.Triplet;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRadical, token.line, token.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRadical, token.line, token.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "CFG") == 0)
					{
						if (value.GetInt(out int stereoParity))
						{
							switch (stereoParity)
							{
								case 0:
									atom.stereoParity = Atom.StereoParities.NotStereo;
									break;
								case 1:
									atom.stereoParity = Atom.StereoParities.Odd;
									break;
								case 2:
									atom.stereoParity = Atom.StereoParities.Even;
									break;
								case 3:
									atom.stereoParity = Atom.StereoParities.EitherOrUmarked;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoParity, value.line, value.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoParity, value.line, value.column));
						}
						processed = true;
					}
					// MASS is an absolute mass number stored without any range check.
					if (Strings.CompareNoCase(v3000Key, "MASS") == 0)
					{
						if (!value.GetInt(out atom.isotope))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidIsotope, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "VAL") == 0)
					{
						if (!value.GetInt(out atom.valence))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidValence, value.line, value.column));
						}
						processed = true;
					}
					// Accepted hydrogen counts are −1..4. A parsed value outside that range raises
					// a warning and is kept.
					if (Strings.CompareNoCase(v3000Key, "HCOUNT") == 0)
					{
						if (value.GetInt(out atom.reqHydrogenCount))
						{
							if ((atom.reqHydrogenCount < -1) || (atom.reqHydrogenCount > 4))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidHydrogenCount, value.line, value.column));
							}
						}
						else if ((atom.reqHydrogenCount < -1) || (atom.reqHydrogenCount > 4))
						{
							// When the value is not an integer, whatever GetInt left in the field
							// is kept unless it lies outside −1..4, in which case it is reset to
							// 0.
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidHydrogenCount, value.line, value.column));
							atom.reqHydrogenCount = 0;
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "STBOX") == 0)
					{
						if (value.GetInt(out int stereoCare))
						{
							switch (stereoCare)
							{
								case 0:
									atom.stereoBox = Atom.StereoBoxes.Ignore;
									break;
								case 1:
									atom.stereoBox = Atom.StereoBoxes.Consider;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoCareBox, value.line, value.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoCareBox, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "INVRET") == 0)
					{
						if (value.GetInt(out int inv))
						{
							switch (inv)
							{
								case 0:
									atom.invRetConfig = Atom.InvRetConfigs.None;
									break;
								case 1:
									atom.invRetConfig = Atom.InvRetConfigs.Inverted;
									break;
								case 2:
									atom.invRetConfig = Atom.InvRetConfigs.Retained;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidInversionFlag, value.line, value.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidInversionFlag, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "EXACHG") == 0)
					{
						if (value.GetInt(out int exact))
						{
							switch (exact)
							{
								case 0:
									atom.exactChange = false;
									break;
								case 1:
									atom.exactChange = true;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidExactChangeFlag, value.line, value.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidExactChangeFlag, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "SUBST") == 0)
					{
						if (!value.GetInt(out atom.querySubstCount))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSubstitutionCount, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "UNSAT") == 0)
					{
						if (value.GetInt(out int unsaturatedFlag))
						{
							switch (unsaturatedFlag)
							{
								case 0:
									atom.unsaturated = false;
									break;
								case 1:
									atom.unsaturated = true;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidUnsaturatedFlag, value.line, value.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidUnsaturatedFlag, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "RBCNT") == 0)
					{
						if (!value.GetInt(out atom.ringBondCount))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRingBondCount, value.line, value.column));
						}
						processed = true;
					}
					
					// Unlike the V2000 M  APO codes, where 3 means both points, here −1 means both
					// and 0..2 keep their V2000 meaning.
					if (Strings.CompareNoCase(v3000Key, "ATTCHPT") == 0)
					{
						if (value.GetInt(out int type))
						{
							switch (type)
							{
								case -1:
									atom.attachmentPoint = Atom.AttachmentPoints.FirstAndSecond;
									break;
								case 0:
									atom.attachmentPoint = Atom.AttachmentPoints.Unspecified;
									break;
								case 1:
									atom.attachmentPoint = Atom.AttachmentPoints.FirstOnly;
									break;
								case 2:
									atom.attachmentPoint = Atom.AttachmentPoints.SecondOnly;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAttachmentPoint, value.line, value.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAttachmentPoint, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "RGROUPS") == 0)
					{

						// The value must be a list and the atom must be an R# atom; otherwise a
						// warning is raised.
						if (value.IsList() && (atom is RGroupAtom))
						{
							if (value.GetListElem(0, out V3000Token element) &&
								element.GetInt(out int size))
							{
								// Element 0 of the list is its size and elements 1..size are
								// R-group numbers. Each number overwrites rgroupNum, so only the
								// last is kept: a list of size 2 holding 1 and 3 leaves 3.
								for (int i = 1; i <= size; i++)
								{
									if (value.GetListElem(i, out element) &&
										element.GetInt(out int item))
									{
										((RGroupAtom)(atom)).rgroupNum = (int)item;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, value.line, value.column));
										break;
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, value.line, value.column));
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "ATTCHORD") == 0)
					{
						// The value must be a list on an R# atom: element 0 is the size, followed
						// by (atom, order) pairs.
						if(value.IsList() && (atom is RGroupAtom))
						{
							if (value.GetListElem(0, out V3000Token element) &&
								element.GetInt(out int size))
							{
							
								// Pair i uses elements 2i−1 and 2i, so size 4 gives pairs (1,2)
								// and (3,4). An odd size drops the last element, and pairs beyond
								// the second are read but matched by no case.
								for (int i = 1; i <= size/2; i++)
								{
									int number;
									int order;
									if (!value.GetListElem((i * 2) - 1, out element) || !element.GetInt(out number))
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, value.line, value.column));
										break;
									}
									if (!value.GetListElem(i * 2, out element) || !element.GetInt(out order))
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, value.line, value.column));
										break;
									}
									
									RGroupAtom.AttachmentOrder attOrder = new RGroupAtom.AttachmentOrder(number, order);
									switch (i)
									{
										case 1:
											((RGroupAtom)(atom)).firstAttachOrder = attOrder;
											break;
										case 2:
											((RGroupAtom)(atom)).secondAttachOrder = attOrder;
											break;
										default:
											break;
									}
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, value.line, value.column));
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidRGroups, value.line, value.column));
						}
						processed = true;
					}

					// The warning names the key, so a reader can see which attribute was ignored.
					if (!processed)
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.UnprocessedToken, token.line, token.column, v3000Key));
					}
					token = this.scanner.Advance();
				}
				// The atom is stored only after all its attributes are read and before the
				// line-end check.
				this.conTable.atoms.Add(atom.id, atom);
				

				if (!token.IsLineEnd())
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}

				token = this.scanner.Advance();
			}
 
			//--- read End ---
			token = this.scanner.Advance();
			// The loop stopped on END without consuming it, so the next token must be ATOM,
			// closing the block.
			if (!token.IsString("ATOM"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			token = this.scanner.Advance();
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			// A count different from the COUNTS line is only a warning.
			if (this.conTable.atoms.Count != atomNo)
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.WrongAtomNum));
			}
			this.scanner.Advance();
		}
		
		/// <summary>
		/// After the BEGIN BOND line, each line holds an id, a type, two atom ids and optional
		/// pairs. The atom ids must already exist in the table, so the ATOM block has to come
		/// first; an unknown atom throws.
		/// </summary>
		private void ParseV3000BondBlock()
		{
			V3000Token token = this.scanner.ActualToken;
			if (!token.IsString("BOND"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
 
			token = this.scanner.Advance();
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			token = this.scanner.Advance();
			while (!token.IsString("END"))
			{
				Bond bond = new Bond();

				if (!token.GetInt(out bond.id))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}

				token = this.scanner.Advance();
				if (!token.GetInt(out int symbolicBondType))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				switch (symbolicBondType)
				{
					case 1:
						bond.bondType = Bond.BondTypes.Single;
						break;
					case 2:
						bond.bondType = Bond.BondTypes.Double;
						break;
					case 3:
						bond.bondType = Bond.BondTypes.Triple;
						break;
					case 4:
						bond.bondType = Bond.BondTypes.Aromatic;
						break;
					case 5:
						bond.bondType = Bond.BondTypes.SingleOrDouble;
						break;
					case 6:
						bond.bondType = Bond.BondTypes.SingleOrAromatic;
						break;
					case 7:
						bond.bondType = Bond.BondTypes.DoubleOrAromatic;
						break;
					case 8:
						bond.bondType = Bond.BondTypes.Any;
						break;
					// An unknown type raises a warning, and the bond keeps its default type
					// instead of being forced to Single as in V2000.
					default:
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondType, token.line, token.column));
						break;
				}

				token = this.scanner.Advance();
				if (!token.GetInt(out bond.firstAtom))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				// The atoms are looked up by their V3000 ids, not by position.
				if (!this.conTable.atoms.Contains(bond.firstAtom))
				{
					throw new ParserException(ParserException.Exceptions.AtomDoesNotExist, token.line, token.column);
				}

				token = this.scanner.Advance();
				if (!token.GetInt(out bond.secondAtom))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				if (!this.conTable.atoms.Contains(bond.secondAtom))
				{
					throw new ParserException(ParserException.Exceptions.AtomDoesNotExist, token.line, token.column);
				}
				
				token = this.scanner.Advance();
				while (!token.IsAnyEnd())
				{
					if (!token.IsPair())
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedToken, token.line, token.column));
						token = this.scanner.Advance();
						continue;
					}
					token.GetKey(out string v3000Key);
					token.GetValue(out V3000Token value);
					bool processed = false;
					if (Strings.CompareNoCase(v3000Key, "CFG") == 0)
					{
						if (value.GetInt(out int stereoConfiguration))
						{
							// The V3000 codes differ from V2000. For single bonds: 1 Up, 2 Either,
							// 3 Down. For double bonds: 0 none, 2 cis/trans. Other bond types
							// reject any CFG value.
							if (bond.bondType == Bond.BondTypes.Single)
							{
								switch (stereoConfiguration)
								{
									case 0:
										bond.stereoConfiguration = Bond.StereoConfigurations.None;
										break;
									case 1:
										bond.stereoConfiguration = Bond.StereoConfigurations.Up;
										break;
									case 2:
										bond.stereoConfiguration = Bond.StereoConfigurations.Either;
										break;
									case 3:
										bond.stereoConfiguration = Bond.StereoConfigurations.Down;
										break;
									default:
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, value.line, value.column));
										break;
								}
							}
							else if (bond.BondType == Bond.BondTypes.Double)
							{
								// On a double bond only 0 and 2 are accepted; any other value
								// raises a warning.
								switch (stereoConfiguration)
								{
									case 0:
										bond.stereoConfiguration = Bond.StereoConfigurations.None;
										break;
									case 2:
										bond.stereoConfiguration = Bond.StereoConfigurations.CisTrans;
										break;
									default:
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, value.line, value.column));
										break;
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, value.line, value.column));
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoBond, value.line, value.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "TOPO") == 0)
					{
						if (value.GetInt(out int bondTopology))
						{
							switch (bondTopology)
							{
								case 0:
									bond.bondTopology = Bond.BondTopologies.Either;
									break;
								case 1:
									bond.bondTopology = Bond.BondTopologies.Ring;
									break;
								case 2:
									bond.bondTopology = Bond.BondTopologies.Chain;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTopology, value.line, value.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTopology, value.line, value.column));
						}
						processed = true;
					}
					// Same reacting-centre table as the V2000 bond block.
					if (Strings.CompareNoCase(v3000Key, "RXCTR") == 0)
					{
						if (value.GetInt(out int status))
						{
							switch (status)
							{
								case -1:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.NotCenter;
									break;
								case 0:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.Unmarked;
									break;
								case 1:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.Center;
									break;
								case 2:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.NoChange;
									break;
								case 4:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.BondMadeBroken;
									break;
								case 8:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.BondOrderChanges;
									break;
								case 12:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.BondMadeBrokenAndOrderChanges;
									break;
								case 5:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.CenterAndBondMadeBroken;
									break;
								case 9:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.CenterAndBondOrderChanges;
									break;
								case 13:
									bond.reactingCenterStatus = Bond.ReactingCenterStatuses.CenterBondMadeBrokenAndOrderChanges;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidReactingCenterStatus, token.line, token.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidReactingCenterStatus, token.line, token.column));
						}
						processed = true;
					}
					if (Strings.CompareNoCase(v3000Key, "STBOX") == 0)
					{
						if (value.GetInt(out int stereoCare))
						{
							switch (stereoCare)
							{
								case 0:
									bond.stereoBox = Bond.StereoBoxes.Ignore;
									break;
								case 1:
									bond.stereoBox = Bond.StereoBoxes.Consider;
									break;
								default:
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoCareBox, token.line, token.column));
									break;
							}
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStereoCareBox, token.line, token.column));
						}
						processed = true;
					}
					if (!processed)
					{
						warnings.Add(new ParserWarning(ParserWarning.Warnings.UnprocessedToken, token.line, token.column, v3000Key));
					}
					token = this.scanner.Advance();
				}

				// The bond is stored before the line-end check, keyed by its file id.
				this.conTable.bonds.Add(bond.id, bond);
				if (!token.IsLineEnd())
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}

				token = this.scanner.Advance();
			}
 
			//--- read End ---
			token = this.scanner.Advance();
			if (!token.IsString("BOND"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			token = this.scanner.Advance();
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			// A count different from the COUNTS line is only a warning.
			if (this.conTable.bonds.Count != bondNo)
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.WrongBondNum));
			}
			this.scanner.Advance();
		}
		
		/// <summary>
		/// After BEGIN SGROUP and an optional DEFAULT section, each line holds an id, a type name
		/// and then either a known S-group's external index and pairs, or one of the extension
		/// records ESF, EBT, EBS or EDS. Extension records are stored on the table, not as
		/// S-groups.
		/// </summary>
		private void ParseV3000SGroupBlock()
		{
			V3000Token token = this.scanner.ActualToken;
			if (!token.IsString("SGROUP"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
 
			token = this.scanner.Advance();
			// DEFAULT may be followed by one pair, which is skipped without being interpreted.
			if (token.IsString("DEFAULT"))
			{
				token = this.scanner.Advance();
				// Only one pair after DEFAULT is skipped; a second pair would reach the line-end
				// check and throw.
				if (token.IsPair())
				{
					token = this.scanner.Advance();
				}
			}
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			token = this.scanner.Advance();
			while (!token.IsString("END"))
			{
				if (!token.GetInt(out int sgroupID))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}

				token = this.scanner.Advance();
				if (!token.GetString(out string sgroupName))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				// A null result means the name is not an S-group type, so the extension records
				// are tried next.
				SGroup sGroup = SGroup.CreateSGroupFromName(sgroupName);
				if (sGroup == null)
				{
					if (Strings.CompareNoCase(sgroupName, "ESF") == 0)
					{
						// For ESF, the token after the name is skipped and the next must be a pair
						// with a numeric value, rounded like the V2000 M  ESF factor.
						token = this.scanner.Advance();
						token = this.scanner.Advance();
						if (token.IsPair() && token.GetValue(out V3000Token value) && value.IsDouble())
						{
							value.GetDouble(out double stoichFactor);
							conTable.stoichiometryFactor = (int)System.Math.Round(stoichFactor);
						}
						else
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidStoichiometryFactor, token.line, token.column));
						}
					}
					else if (Strings.CompareNoCase(sgroupName, "EBT") == 0)
					{
						// EBT is a bond id followed by a pair whose string value names the
						// extended bond type.
						token = this.scanner.Advance();
						if (!token.GetInt(out int bond1))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTypeExtension, token.line, token.column));
						}
						else
						{
							token = this.scanner.Advance();
							if (token.IsPair() && token.GetValue(out V3000Token value) && value.IsString())
							{
								value.GetString(out string tName);
								ExtBond extbond = new ExtBond(bond1, ExtBond.CreateExtBondTypeFromName(tName));
								this.conTable.extbonds.Add(extbond);
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTypeExtension, token.line, token.column));
							}
						}
					}
					else if (Strings.CompareNoCase(sgroupName, "EBS") == 0)
					{
						// EBS is two bond ids followed by a pair whose string value names the
						// bonding-system type.
						token = this.scanner.Advance();
						if (!token.GetInt(out int bond1))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondingSystemExtension, token.line, token.column));
						}
						else
						{
							token = this.scanner.Advance();
							if (!token.GetInt(out int bond2))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondingSystemExtension, token.line, token.column));
							}
							else
							{
								token = this.scanner.Advance();
								if (token.IsPair() && token.GetValue(out V3000Token value) && value.IsString())
								{
									value.GetString(out string tName);
									ExtBond extbond = new ExtBond(bond1, bond2, ExtBond.CreateExtBondTypeFromName(tName));
									this.conTable.extbonds.Add(extbond);
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondingSystemExtension, token.line, token.column));
								}
							}
						}
					}
					else if (Strings.CompareNoCase(sgroupName, "EDS") == 0)
					{
						// EDS is a type integer followed by an ATOMS= list whose element 0 is its
						// size.
						token = this.scanner.Advance();
						if (!token.GetInt(out int etype))
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidDelocalizedTypeExtension, token.line, token.column));
						}
						else
						{
							token = this.scanner.Advance();
							token.GetKey(out string key);
							token.GetValue(out V3000Token value);

							// The record is added only when the list size reads; an unreadable
							// element stops the list but keeps the ids already read.
							if ((Strings.CompareNoCase(key, "ATOMS") == 0) && value.IsList())
							{
								ExtDelocalized extdeloc = new ExtDelocalized(etype);
								if (value.GetListElem(0, out V3000Token element) &&
									element.GetInt(out int size))
								{
									for (int i = 1; i <= size; i++)
									{
										if (value.GetListElem(i, out element) &&
											element.GetInt(out int atomID))
										{
											extdeloc.LinkedAtomIds.Add(atomID);
										}
										else
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
											break;
										}
									}
									conTable.extdelocalizeds.Add(extdeloc);
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBondTypeExtension, token.line, token.column));
							}
						}
					}
					else
					{
						// Any other unknown name raises a warning, and the rest of the line is
						// discarded below.
						warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSGroup, token.line, token.column));
					}
					// Whatever an extension record left unread on its line is discarded up to the
					// end marker, which must be a line end.
					while (!token.IsAnyEnd())
					{
						token = this.scanner.Advance();
					}

					if (!token.IsLineEnd())
					{
						throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
					}
					token = this.scanner.Advance();
				}
				else
				{
					// A known S-group keeps the file id as its key and must have an integer
					// external index in the next position.
					sGroup.id = sgroupID;

					token = this.scanner.Advance();
					if (!token.GetInt(out sGroup.externalIndex))
					{
						throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
					}

					token = this.scanner.Advance();
					// Attribute pairs are handled the same way as in the atom block: non-pairs
					// raise a warning and are skipped, and unknown keys raise UnprocessedToken.
					while (!token.IsAnyEnd())
					{
						if (!token.IsPair())
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.UnexpectedToken, token.line, token.column));
							token = this.scanner.Advance();
							continue;
						}
						token.GetKey(out string v3000Key);
						token.GetValue(out V3000Token value);
						bool processed = false;
						// ATOMS is a list whose element 0 is the size; a bad element raises a
						// warning and stops the list, keeping the ids read so far.
						if (Strings.CompareNoCase(v3000Key, "ATOMS") == 0)
						{
							if (value.IsList())
							{
								if (value.GetListElem(0, out V3000Token element) &&
									element.GetInt(out int size))
								{
									for (int i = 1; i <= size; i++)
									{
										if (value.GetListElem(i, out element) &&
											element.GetInt(out int atomID))
										{
											sGroup.atoms.Add(atomID);
										}
										else
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
											break;
										}
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
							}
							processed = true;
						}
						// XBONDS uses the same list layout and applies to every S-group type.
						if (Strings.CompareNoCase(v3000Key, "XBONDS") == 0)
						{
							if (value.IsList())
							{
								if (value.GetListElem(0, out V3000Token element) &&
									element.GetInt(out int size))
								{
									for (int i = 1; i <= size; i++)
									{
										if (value.GetListElem(i, out element) &&
											element.GetInt(out int bondID))
										{
											sGroup.xbonds.Add(bondID);
										}
										else
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
											break;
										}
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
							}
							processed = true;
						}
						// CBONDS uses the same layout but is accepted only for data groups.
						if (Strings.CompareNoCase(v3000Key, "CBONDS") == 0)
						{
							if (sGroup is DataSGroup)
							{
								DataSGroup dataSGroup = (DataSGroup)(sGroup);
								if (value.IsList())
								{
									if (value.GetListElem(0, out V3000Token element) &&
										element.GetInt(out int size))
									{
										for (int i = 1; i <= size; i++)
										{
											if (value.GetListElem(i, out element) &&
												element.GetInt(out int bondID))
											{
												dataSGroup.cbonds.Add(bondID);
											}
											else
											{
												warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
												break;
											}
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, token.line, token.column));
							}
							processed = true;
						}
						// PATOMS uses the same layout and is accepted only for multiple groups.
						if (Strings.CompareNoCase(v3000Key, "PATOMS") == 0)
						{
							if (sGroup is MultipleSGroup)
							{
								MultipleSGroup msGroup = (MultipleSGroup)(sGroup);
								if (value.IsList())
								{
									if (value.GetListElem(0, out V3000Token element) && element.GetInt(out int size))
									{
										for (int i = 1; i <= size; i++)
										{
											if (value.GetListElem(i, out element) && element.GetInt(out int patomID))
											{
												msGroup.patoms.Add(patomID);
											}
											else
											{
												warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
												break;
											}
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.ParentAtomsNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// SUBTYPE accepts ALT, RAN or BLO, and only on copolymer groups.
						if (Strings.CompareNoCase(v3000Key, "SUBTYPE") == 0)
						{
							if (sGroup is CopolymerSGroup)
							{
								CopolymerSGroup cpsGroup = (CopolymerSGroup)(sGroup);
								if (value.GetString(out string cpType))
								{
									if (Strings.CompareNoCase(cpType, "ALT") == 0)
									{
										cpsGroup.copolymerSubType = CopolymerSGroup.CopolymerSubTypes.Alternate;
									}
									else if (Strings.CompareNoCase(cpType, "RAN") == 0)
									{
										cpsGroup.copolymerSubType = CopolymerSGroup.CopolymerSubTypes.Random;
									}
									else if (Strings.CompareNoCase(cpType, "BLO") == 0)
									{
										cpsGroup.copolymerSubType = CopolymerSGroup.CopolymerSubTypes.Block;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidSGroupSubtype, token.line, token.column, cpType));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.SGroupSubtypeNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// MULT is the repeat count of a multiple group.
						if (Strings.CompareNoCase(v3000Key, "MULT") == 0)
						{
							if (sGroup is MultipleSGroup)
							{
								MultipleSGroup mgGroup = (MultipleSGroup)(sGroup);
								if (!value.GetInt(out mgGroup.repeatCount))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.MultiplierNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// CONNECT takes HH, HT or EU, and only on connectivity-bracketed groups.
						if (Strings.CompareNoCase(v3000Key, "CONNECT") == 0)
						{
							if (sGroup is ConnectivityBracketedSGroup)
							{
								ConnectivityBracketedSGroup csGroup = (ConnectivityBracketedSGroup)(sGroup);
								if (value.GetString(out string conType))
								{
									if (Strings.CompareNoCase(conType, "HH") == 0)
									{
										csGroup.connectivity = ConnectivityBracketedSGroup.Connectivities.HH;
									}
									else if (Strings.CompareNoCase(conType, "HT") == 0)
									{
										csGroup.connectivity = ConnectivityBracketedSGroup.Connectivities.HT;
									}
									else if (Strings.CompareNoCase(conType, "EU") == 0)
									{
										csGroup.connectivity = ConnectivityBracketedSGroup.Connectivities.EU;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidConnectivity, token.line, token.column, conType));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.ConnectivityNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// PARENT stores the parent's index on any group type, without checking
						// that the parent exists.
						if (Strings.CompareNoCase(v3000Key, "PARENT") == 0)
						{
							if (!value.GetInt(out sGroup.parentIndex))
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
							}
							processed = true;
						}
						// COMPNO sets the component number of component groups; on other group
						// types it is marked processed with no warning.
						if (Strings.CompareNoCase(v3000Key, "COMPNO") == 0)
						{
							if (sGroup is ComponentSGroup)
							{
								ComponentSGroup cpsGroup = (ComponentSGroup)(sGroup);
								if (!value.GetInt(out cpsGroup.componentNumber))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							processed = true;
						}
						// XBHEAD replaces the correspondence list with one new entry per listed
						// bond, storing each bond in xb3.
						if (Strings.CompareNoCase(v3000Key, "XBHEAD") == 0)
						{
							if (sGroup is BracketedSGroup)
							{
								BracketedSGroup bhsGroup = (BracketedSGroup)(sGroup);
								if (value.IsList())
								{
									if (value.GetListElem(0, out V3000Token element) && element.GetInt(out int size))
									{
										bhsGroup.sgroupCorrespondences = new ArrayList();
										for (int i = 1; i <= size; i++)
										{
											int xbElem;
											if (!value.GetListElem(i, out element) || !element.GetInt(out xbElem))
											{
												warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
												break;
											}
											BracketedSGroup.SGroupCorrespondence corr = new BracketedSGroup.SGroupCorrespondence();
											corr.xb3 = xbElem;
											bhsGroup.sgroupCorrespondences.Add(corr);
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.CorrespondenceNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// XBCORR fills xb1 and xb2 of the entries XBHEAD created, in order, so
						// XBHEAD must appear earlier on the line. XBHEAD with bond 5 and XBCORR
						// with bonds 3 and 4 give one entry with xb3 5, xb1 3 and xb2 4.
						if (Strings.CompareNoCase(v3000Key, "XBCORR") == 0)
						{
							if (sGroup is BracketedSGroup)
							{
								BracketedSGroup bhsGroup = (BracketedSGroup)(sGroup);
								if (value.IsList())
								{
									if (value.GetListElem(0, out V3000Token element) && element.GetInt(out int size))
									{
										for (int i = 1; i <= size / 2; i++)
										{
											int xb1;
											int xb2;
											V3000Token xb1El;
											V3000Token xb2El;
											if (!value.GetListElem((i * 2) - 1, out xb1El) || !xb1El.GetInt(out xb1))
											{
												warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
												break;
											}
											if (!value.GetListElem(i * 2, out xb2El) || !xb2El.GetInt(out xb2))
											{
												warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
												break;
											}
											// More pairs than XBHEAD entries, or no XBHEAD at all,
											// raises a warning and stops.
											if (bhsGroup.sgroupCorrespondences == null || i - 1 >= bhsGroup.sgroupCorrespondences.Count ||
												bhsGroup.sgroupCorrespondences[i - 1] == null)
											{
												warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
												break;
											}
											BracketedSGroup.SGroupCorrespondence corr = (BracketedSGroup.SGroupCorrespondence)(bhsGroup.sgroupCorrespondences[i - 1]);
											corr.xb1 = xb1;
											corr.xb2 = xb2;
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.CorrespondenceNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// LABEL sets a superatom's abbreviation or an SRU group's label; other
						// group types raise a warning.
						if (Strings.CompareNoCase(v3000Key, "LABEL") == 0)
						{
							if (sGroup is SuperatomSGroup)
							{
								SuperatomSGroup spSGroup = (SuperatomSGroup)(sGroup);
								if (!value.GetString(out spSGroup.abbreviation))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else if (sGroup is SRUSGroup)
							{
								SRUSGroup sruGroup = (SRUSGroup)(sGroup);
								if (!value.GetString(out sruGroup.sruLabel))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.LabelNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "BRKXYZ") == 0)
						{
							if (sGroup is BracketedSGroup)
							{
								BracketedSGroup bhsGroup = (BracketedSGroup)(sGroup);
								if (value.IsList())
								{
									// BRKXYZ needs exactly 9 numbers forming three 3D points. Any
									// element that fails raises a warning and adds no bracket.
									if (value.GetListElem(0, out V3000Token element) && element.GetInt(out int size) && size == 9)
									{
										double x1, y1, z1, x2, y2, z2, x3, y3, z3;
										BracketedSGroup.BracketPosition pos = new BracketedSGroup.BracketPosition();
										if (!value.GetListElem(1, out element) || !element.GetDouble(out x1))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(2, out element) ||!element.GetDouble(out y1))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(3, out element) || !element.GetDouble(out z1))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(4, out element) || !element.GetDouble(out x2))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(5, out element) || !element.GetDouble(out y2))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(6, out element) || !element.GetDouble(out z2))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(7, out element) || !element.GetDouble(out x3))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(8, out element) || !element.GetDouble(out y3))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(9, out element) || !element.GetDouble(out z3))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else
										{
											pos.pos1 = new Point(x1, y1, z1);
											pos.pos2 = new Point(x2, y2, z2);
											pos.pos3 = new Point(x3, y3, z3);
											bhsGroup.bracketPositions.Add(pos);
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.BracketsNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "ESTATE") == 0)
						{
							if (value.GetString(out string expanded))
							{
								// Only "E" (any case) marks the group expanded; any other string
								// clears the flag.
								bool exp = Strings.CompareNoCase(expanded, "E") == 0;
								if (sGroup is SuperatomSGroup)
								{
									((SuperatomSGroup)(sGroup)).expanded = exp;
								}
								else if (sGroup is MultipleSGroup)
								{
									((MultipleSGroup)(sGroup)).expanded = exp;
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.ExpandedStateNotAllowed, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "CSTATE") == 0)
						{
							if (sGroup is SuperatomSGroup)
							{
								SuperatomSGroup ssSGroup = (SuperatomSGroup)(sGroup);
								if (value.IsList())
								{
									// CSTATE needs a list of size 4: an integer index followed by
									// x, y and z.
									if (value.GetListElem(0, out V3000Token element) && element.GetInt(out int size) && size == 4)
									{
										int index;
										double x = 0;
										double y = 0;
										double z = 0;
										if (!value.GetListElem(1, out element) || !element.GetInt(out index))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(2, out element) || !element.GetDouble(out x))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(3, out element) || !element.GetDouble(out y))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(4, out element) || !element.GetDouble(out z))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else
										{
											ssSGroup.cstates.Add(new SuperatomSGroup.CState(index, new Vector(x, y, z)));
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.BondVectorInformationNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// The FIELD*, QUERY* and FIELDDATA keys apply only to data groups; on
						// other types they raise PropertyOnlyAllowedAtDataSGroups.
						if (Strings.CompareNoCase(v3000Key, "FIELDNAME") == 0)
						{
							if (sGroup is DataSGroup)
							{
								DataSGroup dSGroup = (DataSGroup)(sGroup);
								if (!value.GetString(out dSGroup.dataSGroupFieldDesc.fieldName))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "FIELDINFO") == 0)
						{
							if (sGroup is DataSGroup)
							{
								DataSGroup dSGroup = (DataSGroup)(sGroup);
								if (!value.GetString(out dSGroup.dataSGroupFieldDesc.fieldInfo))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "FIELDDISP") == 0)
						{
							if (sGroup is DataSGroup)
							{
								DataSGroup dSGroup = (DataSGroup)(sGroup);
								if (value.GetString(out string info))
								{
									// The string follows the V2000 M  SDD layout shifted 11
									// characters left: x at 0, y at 10, display letter at 24,
									// placement at 25, units at 26, character limit at 30, tag at
									// 41, position digit at 43. Hence the 27-character minimum.
									if ((info.Length >= 27) &&
										Strings.GetDoubleFromStringLength(info, 0, 10, out double posX) &&
										Strings.GetDoubleFromStringLength(info, 10, 10, out double posY))
									{
										DataSGroup.DataSGroupDisplayInformation dispInfo = dSGroup.dataSGroupDisplayInfo;
										dispInfo.pos = new Point2D(posX, posY);
									
										switch (info[24])
										{
											case 'A':
											case 'a':
												dispInfo.dataDisplayType = DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Attached;
												break;
											case 'D':
											case 'd':
												dispInfo.dataDisplayType = DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Detached;
												break;
										}
										switch (info[25])
										{
											case 'A':
											case 'a':
												dispInfo.placementType = DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Absolute;
												break;
											case 'R':
											case 'r':
												dispInfo.placementType = DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Relative;
												break;
										}
										dSGroup.dataSGroupDisplayInfo.displayUnits = (info[26] == 'U') || (info[26] == 'u');
										// "ALL" is stored as 0, a number is stored as read, and
										// anything else is swallowed, leaving the earlier value.
										string numChars = Strings.Substring(info, 30, 3);
										if (Strings.CompareNoCase(numChars, "ALL") == 0)
										{
											dispInfo.numberOfCharacters = 0;
										}
										else
										{
											try
											{
												int nChars = Int32.Parse(numChars, NumberFormatInfo.InvariantInfo);
												dispInfo.numberOfCharacters = nChars;
											}
											catch(Exception)
											{
											}
										}
										if (info.Length >= 42)
										{
											dispInfo.tagCharacter = info[41];
										}
										if (info.Length >= 44)
										{
											Strings.GetIntFromStringLength(info, 43, 1, out dispInfo.daspPos);
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "QUERYTYPE") == 0)
						{
							if (sGroup is DataSGroup)
							{
								DataSGroup dSGroup = (DataSGroup)(sGroup);
								if (!value.GetString(out dSGroup.dataSGroupFieldDesc.queryType))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "QUERYOP") == 0)
						{
							if (sGroup is DataSGroup)
							{
								DataSGroup dSGroup = (DataSGroup)(sGroup);
								if (!value.GetString(out dSGroup.dataSGroupFieldDesc.queryOperator))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "FIELDDATA") == 0)
						{
							if (sGroup is DataSGroup)
							{
								DataSGroup dataSGroup = (DataSGroup)(sGroup);
								if (value.GetString(out string dataPart))
								{
									// FIELDDATA values are appended untrimmed, so repeated keys
									// concatenate in order.
									dataSGroup.sGroupData += dataPart;
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.PropertyOnlyAllowedAtDataSGroups, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "CLASS") == 0)
						{
							if (sGroup is SuperatomSGroup)
							{
								SuperatomSGroup spSGroup = (SuperatomSGroup)(sGroup);
								if (!value.GetString(out spSGroup.superatomClass))
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.SuperAtomClassNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						if (Strings.CompareNoCase(v3000Key, "SAP") == 0)
						{
							if (sGroup is SuperatomSGroup)
							{
								SuperatomSGroup ssSGroup = (SuperatomSGroup)(sGroup);
								if (value.IsList())
								{
									// SAP needs a list of size 3: atom id, attachment id and a
									// type string.
									if (value.GetListElem(0, out V3000Token element) && element.GetInt(out int size) && size == 3)
									{
										int atomId;
										int attachId;
										if (!value.GetListElem(1, out element) || !element.GetInt(out atomId))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(2, out element) || !element.GetInt(out attachId))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else if (!value.GetListElem(3, out element) || !element.GetString(out string type))
										{
											warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
										}
										else
										{
											SuperatomSGroup.SuperatomAttachPoint sap = new SuperatomSGroup.SuperatomAttachPoint(atomId, attachId, type);
											ssSGroup.saps.Add(sap);
										}
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.SuperAtomAttachmentPointNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						// BRKTYP accepts BRACKET or PAREN, case-insensitively, and only on
						// bracketed groups.
						if (Strings.CompareNoCase(v3000Key, "BRKTYP") == 0)
						{
							if (sGroup is BracketedSGroup)
							{
								BracketedSGroup bkSGroup = (BracketedSGroup)(sGroup);
								if (value.GetString(out string type))
								{
									if (Strings.CompareNoCase(type, "BRACKET") == 0)
									{
										bkSGroup.bracketType = BracketedSGroup.BracketTypes.Bracket;
									}
									else if (Strings.CompareNoCase(type, "PAREN") == 0)
									{
										bkSGroup.bracketType = BracketedSGroup.BracketTypes.Parenthesis;
									}
									else
									{
										warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidBracketType, token.line, token.column));
									}
								}
								else
								{
									warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidToken, token.line, token.column));
								}
							}
							else
							{
								warnings.Add(new ParserWarning(ParserWarning.Warnings.BracketStyleNotAllowed, token.line, token.column));
							}
							processed = true;
						}
						if (!processed)
						{
							warnings.Add(new ParserWarning(ParserWarning.Warnings.UnprocessedToken, token.line, token.column, v3000Key));
						}
						token = this.scanner.Advance();
					}
					
					// The group is registered only after all its pairs are read, keyed by its file
					// id.
					this.conTable.sgroups.Add(sGroup.id, sGroup);

					if (!token.IsLineEnd())
					{
						throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
					}

					token = this.scanner.Advance();
				}
			}
 
 			//--- read End ---
			token = this.scanner.Advance();
			// The loop stopped on END without consuming it, so SGROUP must follow here.
			if (!token.IsString("SGROUP"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			token = this.scanner.Advance();
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}

			// A count different from the COUNTS line is only a warning.
			if (this.conTable.sgroups.Count != sgroupNo)
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.WrongSGroupNum));
			}
			this.scanner.Advance();
		}
		
		/// <summary>
		/// Reads LINKNODE followed by a repeat minimum, an order, a bond count and, for two bonds,
		/// four atom numbers. The first atom gets a LinkNode built from the order and the second
		/// and fourth numbers. The repeat minimum and the third number are only checked to be
		/// integers.
		/// </summary>
		private void ParseV3000LinkNode()
		{
			V3000Token token = this.scanner.ActualToken;
			if (!token.IsString("LINKNODE"))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			
			token = this.scanner.Advance();
			if (!token.GetInt(out int minRepeat))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			token = this.scanner.Advance();
			if (!token.GetInt(out int order))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			token = this.scanner.Advance();
			if (!token.GetInt(out int bondCount))
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			token = this.scanner.Advance();
			// Only two bonds are supported; any other count raises a warning and the rest of the
			// line is skipped below.
			if (bondCount != 2)
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.Only2DirectedBondsSupported, token.line, token.column));
			}
			else
			{
				if (!token.GetInt(out int atomID))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				token = this.scanner.Advance();
				if (!token.GetInt(out int next))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				token = this.scanner.Advance();
				if (!token.GetInt(out int secondAtomID))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				token = this.scanner.Advance();
				if (!token.GetInt(out int prior))
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}

				token = this.scanner.Advance();
				// An unknown atom raises a warning, and no link node is stored.
				if (!this.conTable.atoms.Contains(atomID))
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidLinkNode, token.line, token.column));
				}
				else
				{
					Atom atom = (Atom)(conTable.atoms[atomID]);
					Atom.LinkNode node = new Atom.LinkNode(order, next, prior);
					atom.linkNode = node;
				}
			}

			// Any tokens left on the line are discarded, and the end marker must be a line end.
			while (!token.IsAnyEnd())
			{
				token = this.scanner.Advance();
			}
			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			
			this.scanner.Advance();
		}

		/// <summary>
		/// Turns an inline list into an AtomList. For "NOT[C,N]": the NOT prefix sets notList and
		/// leaves "[C,N]"; the first character is dropped, giving "C,N]"; the loop then cuts "C" at
		/// the comma and "N" at the bracket and finishes with an empty string.
		/// </summary>
		private void ParseV3000AtomList(string list, out Atom atom, int line, int column)
		{ 
			atom = new AtomList();
			AtomList atomList = (AtomList)(atom);
			// The NOT test is case-insensitive.
			if (Strings.CompareNoCase(Strings.Substring(list, 0, 3), "NOT") == 0)
			{
				list = Strings.Substring(list, 3);
				atomList.notList = true;
			}
			// The first character, normally '[', is dropped. A list of one character or less
			// raises a warning, and an empty atom list is returned.
			if (list.Length > 1)
			{
				list = list.Substring(1);
			}
			else
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, line, column, list));
				return;
			}
			while(list.Length > 0)
			{
				// Each symbol ends at the nearest comma or closing bracket. If neither remains, a
				// warning is raised and the symbols read so far are kept.
				int commaPos = list.IndexOf(',');
				int bracketPos = list.IndexOf(']');
				int pos;
				if (commaPos != -1 && bracketPos != -1)
				{
					pos = commaPos < bracketPos ? commaPos : bracketPos;
				}
				else if (commaPos != -1)
				{
					pos = commaPos;
				}
				else if (bracketPos != -1)
				{
					pos = bracketPos;
				}
				else
				{
					warnings.Add(new ParserWarning(ParserWarning.Warnings.InvalidAtomlist, line, column, list));
					return;
				}
				string symbol = Strings.Substring(list, 0, pos);
				// When the delimiter is the last character, nothing remains and the loop ends.
				if (list.Length > pos + 1)
				{
					list = list.Substring(pos + 1);
				}
				else
				{
					list = "";
				}
				atomList.atoms.Add(symbol);
			}
		}
		
		
		/// <summary>
		/// Handles a BEGIN block whose name is not supported: a warning with the name is raised,
		/// the rest of the BEGIN line is skipped, and tokens are then dropped up to and including
		/// the line that holds the next END token.
		/// </summary>
		private void SkipV3000Block()
		{
			V3000Token token = this.scanner.ActualToken;
			// The name is included in the warning only when the current token reads as a string.
			if (token.GetString(out string name))
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.UnsupportedBlock, token.line, token.column, name));
			}
			else
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.UnsupportedBlock, token.line, token.column));
			}
			while (!token.IsAnyEnd())
			{
				token = this.scanner.Advance();
			}

			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			this.scanner.Advance();

			// The first END token ends the skip, even one closing a nested block. An end tag or
			// the end of the file before any END throws.
			do
			{
				token = this.scanner.ActualToken;
				if (token.IsEndTag() || token.IsFileEnd())
				{
					throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
				}
				this.scanner.Advance();
			}
			while (!token.IsString("END"));
			// The rest of the END line, such as the block name, is discarded, and the scanner is
			// left after its line end.
			while (!token.IsAnyEnd())
			{
				token = this.scanner.Advance();
			}

			if (!token.IsLineEnd())
			{
				throw new ParserException(ParserException.Exceptions.InvalidFileFormat, token.line, token.column);
			}
			this.scanner.Advance();
		}
		

		
		/// <summary>
		/// Returns false at the end of the stream without touching any state. Each line that is
		/// read is counted and copied into orgString with a newline, which keeps the original V2000
		/// text.
		/// </summary>
		private bool GetLine(out string line)
		{
			line = this.reader.ReadLine();
			if (line == null)
			{
				return false;
			}
			conTable.orgString.Append(line);
			conTable.orgString.Append(Environment.NewLine);
			lineNo++;
			return true;
		}
		
		/// <summary>
		/// Resolves an atom id from a property line. A missing atom raises a warning at the current
		/// line with column 0 and returns false, and callers then skip the entry.
		/// </summary>
		private bool GetPropAtom(int atomID, out Atom atom)
		{
			if (!conTable.atoms.Contains(atomID))
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.PropAtomDoesNotExist, lineNo, 0));
				atom = null;
				return false;
			}
			atom = (Atom)(conTable.atoms[atomID]);
			return true;
		}
		
		/// <summary>
		/// Resolves an S-group id the same way. Groups exist only once M  STY or a V3000 SGROUP
		/// line has created them.
		/// </summary>
		private bool GetSGroup(int sgroupID, out SGroup sgroup)
		{
			if (!conTable.sgroups.Contains(sgroupID))
			{
				warnings.Add(new ParserWarning(ParserWarning.Warnings.SGroupDoesNotExist, lineNo, 0));
				sgroup = null;
				return false;
			}
			sgroup = (SGroup)(conTable.sgroups[sgroupID]);
			return true;
		}
	}
}
