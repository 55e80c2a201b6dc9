using System;

namespace bradeto.Lib.Classes.Chem.Data.Writers
{
	/// <summary>
	/// Exceptions while writing mol and rxn files
	/// </summary>
	public class WriterException : System.ApplicationException
	{
		/// <summary>
		/// Exceptions while writing mol and rxn files
		/// </summary>
		public enum Exceptions 
		{
			/// <summary>Unknown error</summary>
			UnknownError = -1,
			/// <summary>No error</summary>
			NoError = 0, 
			/// <summary>File could not be created</summary>
			FileCouldNotBeCreated = 1, 
			/// <summary>Invalid data in the con table</summary>
			InvalidMolecule = 2, 
			/// <summary>Could not write to file</summary>
			CouldNotWriteToFile = 3,
			/// <summary>Neither name nor number given</summary>
			NeitherNameNorNumberGiven = 4,
			/// <summary>Data line is empty</summary>
			DataLineIsEmpty = 5
		}
		/// <summary>
		/// A line or column of 0 and a null hint mean "not given", and Message leaves those fields
		/// empty.
		/// </summary>
		internal WriterException() : this(Exceptions.UnknownError, 0, 0, null)
		{
		}
		internal WriterException(Exceptions exception) : this(exception, 0, 0, null)
		{
		}
		internal WriterException(Exceptions exception, string hint) : this(exception, 0, 0, hint)
		{
		}
		internal WriterException(Exceptions exception, int line, int column) : this(exception, line, column, null)
		{
		}
		internal WriterException(Exceptions exception, int line, int column, string hint) 
		{
			this.exception = exception;
			this.line = line;
			this.column = column;
			this.hint = hint;
		}
		/// <summary>
		/// Number of the exception
		/// </summary>
		public Exceptions Exception
		{
			get {return this.exception;}
		}
		/// <summary>
		/// Number of the line where the error occurs
		/// </summary>
		public int Line
		{
			get {return this.line;}
		}
		/// <summary>
		/// Number of the column where the error occurs
		/// </summary>
		public int Column
		{
			get {return this.column;}
		}
		/// <summary>
		/// Hint for more specific exception detection\n
		/// May be null
		/// </summary>
		public string Hint 
		{
			get {return this.hint;}
		}
		/// <summary>
		/// Error message including error number, message text, line, column and hint
		/// </summary>
		public override string Message
		{
			get 
			{
				System.Text.StringBuilder line = new System.Text.StringBuilder(); 
				// Message has the form "number,description,line,column,hint", and empty fields
				// keep their commas. For example, FileCouldNotBeCreated with hint "a.mol" gives
				// "1,File could not be created,,,a.mol".
				line.Append((int)this.exception);
				line.Append(",");
				// UnknownError is -1, which cannot index the array, so it takes its own text.
				if (this.exception == Exceptions.UnknownError)
				{
					line.Append(UnknownError);
				}
				else
				{
					// The array is indexed by enum value, so entry i must describe value i, from 0
					// to 5. A new enum value without a matching entry throws
					// IndexOutOfRangeException here.
					line.Append(ErrorDescriptions[(int)this.exception]);
				}
				line.Append(",");
				if (this.line != 0) line.Append(this.line);
				line.Append(",");
				if (this.column != 0) line.Append(this.column);
				line.Append(",");
				if (this.hint != null) line.Append(this.hint);
				return line.ToString();
			}
		}
		#region local consts
		private static readonly string UnknownError = "Unknown error";
		private static readonly string[] ErrorDescriptions = 
		{"No error",
		 "File could not be created",
		 "Invalid molecule",
		 "Could not write to file",
		 "Neither SDFile data entry name nor number given",
		 "Data line is empty"};
		#endregion
		#region local variables
		private Exceptions exception;
		private int line;
		private int column;
		private string hint;
		#endregion
	}
}
