using System;
using System.Text;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// Provides basic information about warnings that occurred while reading a <see cref="MolFile">MolFile</see>,
	/// <see cref="RGFile">RGFile</see> or an index of an <see cref="SDFile">SDFile</see>.
	/// <para>
	/// The exception may be handed as an argument to the ParserException. This enables the application to get more details on the exception. to obtain this informatio, one has the following possibilites:
	///</para>
	/// <para>
	///	Retrieving the message of the exception will return a coded string that contains all information included in the exception. The readily formatted warning may also
	///	be retrieved directly as <see cref="ParserWarning.Warnings">warning</see>. 
	///	</para>
	/// <para>
	///	Another possibility is to retrieve each part of the exception independently. The warning itself may be retrieved with
	///	the <b>Warning</b> property.
	///	</para>
	/// <para>
	///	Optionally the <see cref="MolFile">file</see>, if one exists, and the <see cref="ParserWarning.Line">line number and column</see> of the <see cref="MolFile">file</see>, where the warning occurred may
	///	be obtained.
	///</para>
	/// <para>
	///	Additionally the <see cref="Hint"> hint</see> property may get hints that helps debugging the cause of the problem.
	///</para>
	/// </summary>
	/// <remarks>
	/// 	<para>
	///	The warning provides different descriptions, i.e. enumerations, that describe what went wrong during the reading of a structure file. These descriptions are based
	///	on the message strings encountered in the message block of the under [1] described format.
	///	</para>
	///		[1] Elsevier MDL: CTfile Formats (http://www.mdli.com/downloadcenter/technical/whitepapers/ctfile/ctfile.jsp)
	/// </remarks>
	/// <seealso cref="ParserException">ParserException</seealso>
	public class ParserWarning
	{
		private static readonly string UnknownWarning = "Unknown warnig";

		private static readonly string[] ErrorDescriptions = new string[]
			{
				"No warning", // 0
				"Version of connection table not detected", // 1
				"No atoms in connection table", // 2
				"Chiral flag not present", // 3
				"Chiral flag has wrong format", // 4
				"No SText count in counts line", // 5
				"Invalid atom symbol", // 6
				"Invalid mass difference (invalid isotope)", // 7
				"Mass difference not allowed at this atomtype", // 8
				"Missing mass difference property", // 9
				"Invalid charge", // 10
				"Missing charge property", // 11
				"Invalid stereo parity", // 12
				"Missing stereo parity property", // 13
				"Invalid hydrogen count", // 14
				"Missing hydrogen count property", // 15
				"Invalid stereo care box", // 16
				"Missing stereo care box property", // 17
				"Invalid valence", // 18
				"Missing valence property", // 19
				"Invalid atom-atom mapping number", // 20
				"Missing atom-atom mapping number property", // 21
				"Invalid inversion/retention flag", // 22
				"Missing inversion/retention flag", // 23
				"Invalid exact change flag", // 24
				"Missing exact change flag", // 25
				"Invalid bond type", // 26
				"Invalid stereo bond type", // 27
				"Missing stereo bond property", // 28
				"Invalid bond topology", // 29
				"Missing bond topology property", // 30
				"Invalid reacting center status", // 31
				"Missing reacting center status property", // 32
				"Invalid atomlist", // 33
				"Atom specified in atomlist is no atomlist", // 34
				"Invalid atomlist type", // 35
				"Too many atomlist entries", // 36
				"Invalid atomlist entry", // 37
				"Stext x-coordinate missing", // 38
				"Stext y-coordinate missing", // 39
				"Unexpected end of file", // 40
				"Unsupported property (not processed)", // 41
				"Invalid property", // 42
				"Property atom does not exist", // 43
				"Missing second abbreviation atom", // 44
				"Invalid property format", // 45
				"Invalid radical", // 46
				"Isotope not allowed at this atomtype", // 47
				"Invalid isotope", // 48
				"Invalid entry num", // 49
				"Invalid entry", // 50
				"Invalid SGroup", // 51
				"SGroup does not exist", // 52
				"Subtype only allowed at coplymer sgroups", // 53
				"Invalid SGroup subtype", // 54
				"Connectivity not allowed at this type of sgroup", // 55
				"Invalid connectivity", // 56
				"Expanded state not allowed at this type of sgroup", // 57
				"Atom does not exist", // 58
				"Bond does not exist", // 59
				"Parent atoms not allowed", // 60
				"Invalid SGroup subscript type", // 61
				"Invalid repeat count", // 62
				"Invalid SGroup type", // 63
				"Sgroup correspondence not allowed at this type of SGroup", // 64
				"Brackets not allowed at this type of SGroup", // 65
				"Bond and vector information not allowed at this type of SGroup", // 66
				"Property only allowed at data SGroups", // 67
				"Component number only allowed at component SGroups", // 68
				"Bracket style only allowed at bracketed SGroups", // 69
				"Invalid bracket type", // 70
				"Neither reactants nor product present", // 71
				"Unexpected token", // 72
				"Unprocessed token", // 73
				"Invalid substitution count", // 74
				"Invalid unsaturated flag", // 75
				"Invalid ring bond count", // 76
				"Invalid attachment point", // 77
				"Invalid RGroups", // 78
				"Invalid attachment order", // 79
				"Atom count in atom block is different from atom count in counts line", // 80
				"Bond count in bond block is different from bond count in counts line", // 81
				"SGroup count in SGroup block is different from SGroup count in counts line", // 82
				"Invalid token format", // 83
				"Only two directed bonds supported in linknode", // 84
				"Invalid link node", // 85
				"Unsupported block (ignoring)", // 86
				"Invalid stoichiometry factor", // 87
				"Multiplier not allowed at this type of SGroup", // 88
				"Label not allowed at this type of SGroup", // 89
        "Superatom class not allowed at this type of SGroup", // 90
        "Superatom attachment point not allowed at this type of SGroup", // 91
				"Invalid bond type extension", // 92
				"Invalid bonding system extension", // 93
				"Invalid delocalized type extension" // 94
			};

		#region enum Exception

		///<summary>Provides the various warnings that may occur if the warning is read.</summary>
		public enum Warnings
		{
			/// <summary>
			/// The warning is not defined. This is the default warning.
			/// </summary>
			UnknownWarning = -1,
			/// <summary>
			/// There is no warning.
			/// </summary>
			NoWarning = 0,
			/// <summary>
			/// There was no version number found in the version line of the connection table.
			/// </summary>
			VersionNotDetected,
			/// <summary>
			///  The counts line of the connection table does not contain an atom count.
			/// </summary>
			NoAtomsPresent,
			/// <summary>
			/// The chiral flag is not present on the chiral flag line of the connection table.
			/// </summary>
			ChiralFlagNotPresent,
			/// <summary>
			/// The chiral flag has a wrong format on the chiral flag line of the connection table.
			/// </summary>
			WrongChiralFlag,
			/// <summary>
			/// The SText count is missing on the counts flag line of the connection table.
			/// </summary>
			NoSTextCount,
			/// <summary>
			/// The atom symbol of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidAtomSymbol,
			/// <summary>
			/// The mass difference is wrong in some entry.
			/// </summary>
			InvalidMassDiff,
			/// <summary>
			/// The mass difference is not allowed at this place.
			/// </summary>
			MassDiffNotAllowed,
			/// <summary>
			/// The mass difference is not available at a place where it must be.
			/// </summary>
			MassDiffMissing,
			/// <summary>
			/// The charge of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidCharge,
			/// <summary>
			/// The charge of an atom is missing somewhere in the molfile.
			/// </summary>
			ChargeMissing,
			/// <summary>
			/// The stereo parity of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidStereoParity,
			/// <summary>
			/// The stereo parity of an atom is missing somewhere in the molfile.
			/// </summary>
			StereoParityMissing,
			/// <summary>
			/// The hydrogen count of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidHydrogenCount,
			/// <summary>
			/// The hydrogen count of an atom is missing somewhere in the molfile.
			/// </summary>
			HydrogenCountMissing,
			/// <summary>
			/// The stereo care box of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidStereoCareBox,
			/// <summary>
			/// The stereo care box of an atom is missing somewhere in the molfile.
			/// </summary>
			StereoCareBoxMissing,
			/// <summary>
			/// The valence of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidValence,
			/// <summary>
			/// The valence of an atom is missing somewhere in the molfile.
			/// </summary>
			ValenceMissing,
			/// <summary>
			/// The atom-atom mapping number of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidAtomMappingNumber,
			/// <summary>
			/// The atom-atom mapping number of an atom is missing somewhere in the molfile.
			/// </summary>
			AtomMappingNumberMissing,
			/// <summary>
			/// The inversion/retention flag of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidInversionFlag,
			/// <summary>
			/// The inversion/retention flag of an atom is missing somewhere in the molfile.
			/// </summary>
			InversionFlagMissing,
			/// <summary>
			/// The exact change flag of an atom is invalid somewhere in the molfile.
			/// </summary>
			InvalidExactChangeFlag,
			/// <summary>
			/// The exact change flag of an atom is missing somewhere in the molfile.
			/// </summary>
			ExactChangeFlagMissing,
			/// <summary>
			/// The bond type of a bond is invalid somewhere in the molfile.
			/// </summary>
			InvalidBondType,
			/// <summary>
			/// The stereo bond type of a bond is invalid somewhere in the molfile.
			/// </summary>
			InvalidStereoBond,
			/// <summary>
			/// The stereo bond type of a bond is missing somewhere in the molfile.
			/// </summary>
			StereoBondMissing,
			/// <summary>
			/// The bond topology of a bond is invalid somewhere in the molfile.
			/// </summary>
			InvalidBondTopology,
			/// <summary>
			/// The bond topology of a bond is missing somewhere in the molfile.
			/// </summary>
			BondTopologyMissing,
			/// <summary>
			/// The reacting center status of a bond is invalid somewhere in the molfile.
			/// </summary>
			InvalidReactingCenterStatus,
			/// <summary>
			/// The reacting center status of a bond is missing somewhere in the molfile.
			/// </summary>
			ReactingCenterStatusMissing,
			/// <summary>
			/// The atomlist is invalid somewhere in the molfile.
			/// </summary>
			InvalidAtomlist,
			/// <summary>
			/// An atom is specified in the atomlist and it is no atomlist.
			/// </summary>
			AtomIsNoAtomlist,
			/// <summary>
			/// The type of the atomlist is invalid somewhere in the molfile.
			/// </summary>
			InvalidAtomlistType,
			/// <summary>
			/// The atomlist has too many entries somewhere in the molfile.
			/// </summary>
			TooManyAtomlistEntries,
			/// <summary>
			/// An invalid atomlist entry was found somewhere in the molfile.
			/// </summary>
			InvalidAtomlistEntry,
			/// <summary>
			/// The x-coordinate of Stext is missing somewhere in the molfile.
			/// </summary>
			STextXPosMissing,
			/// <summary>
			/// The y-coordinate of Stext is missing somewhere in the molfile.
			/// </summary>
			STextYPosMissing,
			/// <summary>
			/// The end of the file was reached although it was not expected.
			/// </summary>
			UnexpectedEnd,
			/// <summary>
			/// An unsupported property (not processed) was found somewhere in the molfile.
			/// </summary>
			UnprocessedProperty,
			/// <summary>
			/// A property is invalid somewhere in the molfile. 
			/// </summary>
			InvalidProperty,
			/// <summary>
			///The atom of a property does not exist. 
			/// </summary>
			PropAtomDoesNotExist,
			/// <summary>
			/// The second abbreviation atom is missing somewhere in the molfile.
			/// </summary>
			MissingSecondAbbrAtom,
			/// <summary>
			///The format of a property is invalid somewhere in the molfile. 
			/// </summary>
			InvalidPropertyFormat,
			/// <summary>
			/// The radical status is invalid somewhere in the molfile.
			/// </summary>
			InvalidRadical,
			/// <summary>
			/// The isotope is not allowed at the atomtype at some place in the molfile.
			/// </summary>
			IsotopeNotAllowed,
			/// <summary>
			/// The isotope is invalid somewhere in the molfile.
			/// </summary>
			InvalidIsotope,
			/// <summary>
			/// The entry number is invalid somewhere in the molfile.
			/// </summary>
			InvalidEntryNum,
			/// <summary>
			/// The entry is invalid somewhere in the molfile.
			/// </summary>
			InvalidEntry,
			/// <summary>
			/// The SGroup is invalid somewhere in the molfile.
			/// </summary>
			InvalidSGroup,
			/// <summary>
			/// The SGroup does not exist somewhere in the molfile. 
			/// </summary>
			SGroupDoesNotExist,
			/// <summary>
			/// The SGroup subtype is not allowed for this kind of SGroup somewhere in the molfile. 
			/// </summary>
			SGroupSubtypeNotAllowed,
			/// <summary>
			/// The SGroup subtype is invalid somewhere in the molfile. 
			/// </summary>
			InvalidSGroupSubtype,
			/// <summary>
			///The connectivity is not allowed for this kind of sgroup somewhere in the molfile. 
			/// </summary>
			ConnectivityNotAllowed,
			/// <summary>
			/// The connectivity is invalid somewhere in the molfile.
			/// </summary>
			InvalidConnectivity,
			/// <summary>
			/// ExpandedState not allowed at this type of SGroup, somewhere in the molfile.
			/// </summary>
			ExpandedStateNotAllowed,
			/// <summary>
			/// An atom does not exist at some place in the molfile.
			/// </summary>
			AtomDoesNotExist,
			/// <summary>
			/// A bond does not exist at some place in the molfile.
			/// </summary>
			BondDoesNotExist,
			/// <summary>
			/// Parent atoms are not allowed at this kind of SGroup somewhere in the molfile.
			/// </summary>
			ParentAtomsNotAllowed,
			/// <summary>
			/// The SGroup subscript type is invalid somewhere in the molfile.
			/// </summary>
			InvalidSMTSGroupType,
			/// <summary>
			///The repeat count is invalid somewhere in the molfile. 
			/// </summary>
			InvalidRepeatCount,
			/// <summary>
			/// The SGroup type is invalid somewhere in the molfile.
			/// </summary>
			InvalidSGroupType,
			/// <summary>
			/// Sgroup correspondence is not allowed at this type of SGroup, somewhere in the molfile.
			/// </summary>
			CorrespondenceNotAllowed,
			/// <summary>
			/// Brackets not allowed at this type of SGroup, somewhere in the molfile.
			/// </summary>
			BracketsNotAllowed,
			/// <summary>
			/// Bond and vector information not allowed at this type of SGroup, somewhere in the molfile.
			/// </summary>
			BondVectorInformationNotAllowed,
			/// <summary>
			/// The property is only allowed at a data SGroups, somewhere in the molfile.
			/// </summary>
			PropertyOnlyAllowedAtDataSGroups,
			/// <summary>
			/// Component number is only allowed at component SGroups, somewhere in the molfile.
			/// </summary>
			ComponentNumberNotAllowed,
			/// <summary>
			/// Bracket style is only allowed at bracketed SGroups, somewhere in the molfile.
			/// </summary>
			BracketStyleNotAllowed,
			/// <summary>
			/// The bracket type is invalid somewhere in the molfile.
			/// </summary>
			InvalidBracketType,
			/// <summary>
			/// Neither Reactants nor Products present in a molfile that is read although a reaction molfile is expected.
			/// </summary>
			NeitherReactantsNorProducts,
			/// <summary>
			/// An unexpected token was found somewhere in the molfile.
			/// </summary>
			UnexpectedToken,
			/// <summary>
			/// An unprocessed token was found somewhere in the molfile.
			/// </summary>
			UnprocessedToken,
			/// <summary>
			/// The substitution count is invalid somewhere in the molfile.
			/// </summary>
			InvalidSubstitutionCount,
			/// <summary>
			/// The unsaturated flag is invalid somewhere in the molfile.
			/// </summary>
			InvalidUnsaturatedFlag,
			/// <summary>
			/// The ring bond count is invalid somewhere in the molfile.
			/// </summary>
			InvalidRingBondCount,
			/// <summary>
			/// The attachment point is invalid somewhere in the molfile.
			/// </summary>
			InvalidAttachmentPoint,
			/// <summary>
			/// The rgroups are invalid somewhere in the molfile.
			/// </summary>
			InvalidRGroups,
			/// <summary>
			/// The attachment order is invalid somewhere in the molfile.
			/// </summary>
			InvalidAttachmentOrder,
			/// <summary>
			/// The atom count in the atom block is different from the atom count in the counts line.
			/// </summary>
			WrongAtomNum,
			/// <summary>
			/// The bond count in the bond block is different from the bond count in the counts line.
			/// </summary>
			WrongBondNum,
			/// <summary>
			/// The SGroup count in the SGroup block is different from the SGroup count in the counts line.
			/// </summary>
			WrongSGroupNum,
			/// <summary>
			/// The format of a token is invalid.
			/// </summary>
			InvalidToken,
			/// <summary>
			/// Only two directed bonds are supported in a linknode.
			/// </summary>
			Only2DirectedBondsSupported,
			/// <summary>
			/// The linknode is invalid somewhere  in the molfile.
			/// </summary>
			InvalidLinkNode,
			/// <summary>
			/// The block is unsupported and will therefore be ignored.
			/// </summary>
			UnsupportedBlock,
			/// <summary>
			/// The stoichiometry factor is invalid.
			/// </summary>
			InvalidStoichiometryFactor,
			/// <summary>
			/// The multiplier is not allowed at this type of SGroup.
			/// </summary>
			MultiplierNotAllowed,
			/// <summary>
			/// The label is not allowed at this type of SGroup.
			/// </summary>
			LabelNotAllowed,
      /// <summary>
      /// Superatom class is not allowed at this type of SGroup
      /// </summary>
      SuperAtomClassNotAllowed,
      /// <summary>
      /// Attachment point is not allowed at this type of SGroup
      /// </summary>
      SuperAtomAttachmentPointNotAllowed,
			/// <summary>
			/// The bond type extension is invalid.
			/// </summary>
			InvalidBondTypeExtension,
			/// <summary>
			/// The bonding system extension is invalid.
			/// </summary>
			InvalidBondingSystemExtension,
			/// <summary>
			/// The delocalized type extension is invalid.
			/// </summary>
			InvalidDelocalizedTypeExtension
		}
		#endregion
		private Warnings warning;
		private int line;
		private int column;
		private string hint;

		internal ParserWarning() :
			this(Warnings.UnknownWarning, 0, 0, null)
		{

		}

		internal ParserWarning(Warnings warning) :
			this(warning, 0, 0, null)
		{

		}

		internal ParserWarning(Warnings warning, string hint) :
			this(warning, 0, 0, hint)
		{

		}

		internal ParserWarning(Warnings warning, int line, int column) :
			this(warning, line, column, null)
		{

		}

		internal ParserWarning(Warnings warning, int line, int column, string hint)
		{
			this.warning=warning;
			this.line=line;
			this.column=column;
			this.hint=hint;
		}

		///<summary>Returns the warning, is <b>Warnings.UnknownWarning</b> by default.</summary>
		public Warnings Warning
		{
			get
			{
				return warning;
			}
		}

		///<summary>Returns the line number where the warning occurred.</summary>
		public int Line
		{
			get
			{
				return line;
			}
		}

		///<summary>Returns the column where the warning occurred.</summary>
		public int Column
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Returns hints that indicate where the exception occurred.
		/// </summary>
		public string Hint
		{
			get
			{
				return hint;
			}
		}

		/// <summary>
		/// Provides the error message of this exception.
		/// </summary>
		public string Message
		{
			get
			{
				StringBuilder b=new StringBuilder();

				b.Append((int)warning);
				b.Append(",");
				if (warning==Warnings.UnknownWarning)
				{
					b.Append(UnknownWarning);
				}
				else
				{
					b.Append(ErrorDescriptions[(int)warning]);
				}
				b.Append(",");
				if (line!=0)
				{
					b.Append(line);
				}
				b.Append(",");
				if (column!=0)
				{
					b.Append(column);
				}
				b.Append(",");
				if (hint!=null)
				{
					b.Append(hint);
				}
				return b.ToString();
			}
		}
	}
}
