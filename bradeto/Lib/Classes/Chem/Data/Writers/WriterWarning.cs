namespace bradeto.Lib.Classes.Chem.Data.Writers
{
	/// <summary>
	/// Store warning messages which occur at writing mol and rxn file streams
	/// </summary>
	public class WriterWarning
	{
		/// <summary>
		/// Warnings while writing molfiles and rxnfiles
		/// </summary>
		public enum Warnings 
		{
			/// <summary>Unknown warning</summary>
			UnknownWarning = -1, 
			/// <summary>No warning</summary>
			NoWarning = 0, 
			/// <summary>No atoms present</summary>
			NoAtomsPresent = 1, 
			/// <summary>Atom counts greater then 255: -> V3000 file</summary>
			AtomCountExceedsLimit = 2,
			/// <summary>Bond counts greater than 255: -> V3000 file</summary>
			BondCountExceedsLimit = 3,
			/// <summary>Atom list counts greater than 30: -> V3000 file</summary>
			AtomlistCountExceedsLimit = 4,
			/// <summary>None PSE atom in the atom list block: Information lost</summary>
			NonPSEAtomInAtomListBlock = 5,
			/// <summary>Bad value of an atom list block enty number (> 5: Bad value and Information is lost</summary>
			InvalidAtomlistEntryNum = 6,
			/// <summary>Neither reactants nor products in the data block</summary>
			NeitherReactantsNorProducts = 7
		}
		/// <summary>
		/// A line or column of 0 and a null hint mean "not given", and Message leaves those fields
		/// empty. A genuine line or column 0 therefore cannot be reported.
		/// </summary>
		internal WriterWarning() : this(Warnings.UnknownWarning, 0, 0, null)
		{
		}
		internal WriterWarning(Warnings warning) : this(warning, 0, 0, null)
		{
		}
		internal WriterWarning(Warnings warning, string hint) : this(warning, 0, 0, hint)
		{
		}
		internal WriterWarning(Warnings warning, int line, int column) : this(warning, line, column, null)
		{
		}
		internal WriterWarning(Warnings warning, int line, int column, string hint) 
		{
			this.warning = warning;
			this.line = line;
			this.column = column;
			this.hint = hint;
		}
		/// <summary>
		/// Number of the warning
		/// </summary>
		public Warnings Warning
		{
			get {return this.warning;}
		}
		/// <summary>
		/// Number of the line where the warning occurs
		/// </summary>
		public int Line
		{
			get {return this.line;}
		}
		/// <summary>
		/// Number of the column where the warning occurs
		/// </summary>
		public int Column
		{
			get {return this.column;}
		}
		/// <summary>
		/// Hint for more specific warning detection\n
		/// May be null
		/// </summary>
		public string Hint 
		{
			get {return this.hint;}
		}
		/// <summary>
		/// Error message including warning number, message text, line, column and hint
		/// </summary>
		public string Message
		{
			get 
			{
				System.Text.StringBuilder line = new System.Text.StringBuilder(); 
				// Message has the form "number,description,line,column,hint". For example,
				// AtomCountExceedsLimit with nothing else set gives "2,Atom count exceeds limit of
				// 255 atoms of V2000 format,,,".
				line.Append((int)this.warning);
				line.Append(",");
				// UnknownWarning is -1, which cannot index the array, so it takes its own text.
				if (this.warning == Warnings.UnknownWarning)
				{
					line.Append(UnknownWarning);
				}
				else
				{
					// The array is indexed by enum value, so its eight entries must stay in the
					// order of values 0 to 7. Adding a warning needs a matching entry, or this
					// line throws IndexOutOfRangeException.
					line.Append(ErrorDescriptions[(int)this.warning]);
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
		private static readonly string UnknownWarning = "Unknown warnig";
		private static readonly string[] ErrorDescriptions = 
		{"No warning",
		 "No atoms present",
		 "Atom count exceeds limit of 255 atoms of V2000 format",
		 "Bond count exceeds limit of 255 bonds of V2000 format",
		 "Atomlist count exceeds limit of 30 atomlists of V2000 format",
		 "Non PSE atom in V2000 atomlist block not allowed, defaulting to \"C\"",
		 "Invalid atom list block entry number (maximal 5 entries are allowed in V2000 format",
		 "Neither reactants nor products present"};
		#endregion
		#region local variables
		private Warnings warning;
		private int line;
		private int column;
		private string hint;
		#endregion
	}
}
