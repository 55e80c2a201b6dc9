using System;
using System.Text;

namespace bradeto.Lib.Classes.Chem.Data.Parsers
{
	/// <summary>
	/// Gets generated when an exception occurs during reading of a <see cref="MolFile">MolFile</see>,
	/// <see cref="RGFile">RGFile</see> or indexing of an <see cref="SDFile">SDFile</see>.
	/// <para>
	/// Retrieving the message of the exception will return a coded string that contains all information included in the exception. The readily formatted error may also
	///	be retrieved directly as <see cref="ParserException.Exception">exception</see>. 
	/// </para>
	/// <para>
	/// Another possibility is to retrieve each part of the exception seperately. The exception itself may be retrieved with
	/// the <b>Exception</b> property. 
	/// </para>
	/// <para>
	/// Optionally the <see cref="MolFile">file</see>, if one exists, and the <see cref="ParserException.Line">line number and column</see> of the <see cref="MolFile">file</see>, where the exception occurred may
	/// be obtained.
	/// </para>
	/// <para>
	/// Additionally the <see cref="Hint">hint</see> property may get hints that helps debugging the cause of the problem.
	/// </para>
	/// </summary>
	/// <remarks>
	/// 	<para>
	///	The exception provides different descriptions, i.e. enumerations, that describe what went wrong during the reading of a structure file. These descriptions are based
	///	on the message strings encountered in the message block of the under [1] described format.
	///	</para>
	///		[1] Elsevier MDL: CTfile Formats (http://www.mdli.com/downloadcenter/technical/whitepapers/ctfile/ctfile.jsp)
	/// </remarks>
	/// <seealso cref="ParserWarning">ParserWarning</seealso>
	public class ParserException: ApplicationException
	{
		private static readonly string UnknownError="Unknown error";

		/// <summary>
		/// Message indexes this array by the integer value of Exceptions, so entry n must describe
		/// the member whose value is n (0 to 19). A new enum member needs its text here at the same
		/// position. UnknownError (-1) has no entry and is handled separately.
		/// </summary>
		private static readonly string[] ErrorDescriptions = new string[] 
            { 
				"No Error", // 0
				"File not found", // 1
				"File could not be read", // 2
				"Invalid file format", // 3
				"Wrong countsline format", // 4
				"Unexpected end of file", // 5
				"Wrong atom position format", // 6
				"Could not get first atom of bond", // 7
				"Could not get second atom of bond", // 8
				"Bond is connected to an atom that does not exist", // 9
				"Bond type was not found", // 10
				"No molfile starts here", // 11
				"End of SD-File was reached", // 12
				"No SD-File index present", // 13
				"Invalid SD-File index", // 14
				"Indexing was cancelled", // 15
				"No RG-File starts here", // 16
				"No connection table in RGroup found", // 17
				"File is probably a RGFile, use appropriate functions", // 18
				"End of RD-File was reached" // 19
			};

		#region enum Exception
		///<summary>Provides the various exceptions that may occur if the exception is read.</summary>
		public enum Exceptions
		{
			/// <summary>
			/// The exception is not defined. This is the default exception.
			/// </summary>
			UnknownError=-1,
			/// <summary>
			/// There is no exception.
			/// </summary>
			NoError=0,
			/// <summary>
			/// The file could not be found.
			/// </summary>
			FileNotFound,
			/// <summary>
			/// The file could not be read.
			/// </summary>
			CouldNotReadFile,
			/// <summary>
			/// The file has an invalid format.
			/// </summary>
			InvalidFileFormat,
			/// <summary>
			/// The countsline has an invalid format.
			/// </summary>
			WrongCountsline,
			/// <summary>
			/// The file ends unexpectedly.
			/// </summary>
			UnexpectedEnd,
			/// <summary>
			/// The position of an atom has an invalid format.
			/// </summary>
			WrongAtomPositionFormat,
			/// <summary>
			/// The first atom of a bond could not be found.
			/// </summary>
			CouldNotGetFirstAtom,
			/// <summary>
			/// The second atom of a bond could not be found.
			/// </summary>
			CouldNotGetSecondAtom,
			/// <summary>
			/// An atom does not exist, i.e. a bond is connectec to an atom that has not been declared.
			/// </summary>
			AtomDoesNotExist,
			/// <summary>
			/// The bond type is not valid.
			/// </summary>
			CouldNotGetBondType,
			/// <summary>
			/// No molfile starts at the start of the seek position.
			/// </summary>
			NoMolfileStart,
			/// <summary>
			/// The end of the sd-File was reached.
			/// </summary>
			EndOfSDFileReached,
			/// <summary>
			/// The sd-File contains no index.
			/// </summary>
			NoSDFileIndexPresent,
			/// <summary>
			/// The sd-File contains an invalid index.
			/// </summary>
			InvalidSDFileIndex,
			/// <summary>
			/// The indexing was cancelled.
			/// </summary>
			IndexingCancelled,
			/// <summary>
			/// No rgfile starts at the start of the seek position.
			/// </summary>
			NoRGFileStart,
			/// <summary>
			/// No connection table found in RGFile.
			/// </summary>
			NoConTableInRGroup,
			/// <summary>
			/// The RGFile is probably an RGFile
			/// </summary>
			FileIsRGFile,
			/// <summary>
			/// The end of the RD-File was reached.
			/// </summary>
			EndOfRDFileReached
        }
		#endregion

		private Exceptions exception;
		private int line;
		private int column;
		private string hint;
		
		/// <summary>
		/// Defaults to UnknownError. Line and column 0 mean "not known", and Message leaves those
		/// fields empty.
		/// </summary>
		internal ParserException() :
			this(Exceptions.UnknownError, 0, 0, null)
		{

		}

		internal ParserException(Exceptions exception) :
			this(exception, 0, 0, null)
		{

		}

		internal ParserException(Exceptions exception, string hint) :
			this(exception, 0, 0, hint)
		{

		}

		internal ParserException(Exceptions exception, int line, int column) :
			this(exception, line, column, null)
		{

		}

		/// <summary>
		/// Pass 0 for a line or column that is not known. A null hint leaves the last field of
		/// Message empty.
		/// </summary>
		internal ParserException(Exceptions exception, int line, int column, string hint)
		{
			this.exception=exception;
			this.line=line;
			this.column=column;
			this.hint=hint;
		}

		///<summary>Returns the exception, is <b>Exceptions.UnknownError</b> by default.</summary>
		public Exceptions Exception
		{
			get
			{
				return exception;
			}
		}

		///<summary>Returns the line number where the exception occurred.</summary>
		public int Line
		{
			get
			{
				return line;
			}
		}

		///<summary>Returns the column where the exception occurred.</summary>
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
		public override string Message
		{
			get
			{
				StringBuilder b=new StringBuilder();

				b.Append((int)exception);
				b.Append(",");
				// -1 cannot index ErrorDescriptions, so it gets its own text.
				if (exception==Exceptions.UnknownError)
				{
					b.Append(UnknownError);
				}
				else
				{
					// Any value outside 0 to 19, such as an int cast to Exceptions, makes this
					// index out of range.
					b.Append(ErrorDescriptions[(int)exception]);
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
				// The hint is appended unchanged as the last field. Anyone splitting the string
				// should take everything after the fourth comma as the hint.
				if (hint!=null)
				{
					b.Append(hint);
				}
				return b.ToString();
			}
		}
	}
}
