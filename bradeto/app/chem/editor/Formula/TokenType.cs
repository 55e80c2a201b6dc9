namespace bradeto.app.chem.editor.Formula
{
	/// <summary>
	/// The kinds of tokens the formula <see cref="Parser"/> reads.
	/// </summary>
	internal enum TokenType
	{
		/// <summary>A count: a fragment multiplier or an atom index, e.g. "2" or "12".</summary>
		Number,
		/// <summary>An element symbol: an upper case letter and its lower case letters, e.g. "C" or "Cl".</summary>
		Symbol,
		/// <summary>The reaction arrow "-->".</summary>
		Arrow,
		/// <summary>The "+" between the molecules of one reaction side.</summary>
		Plus,
		/// <summary>The "*" between the fragments of one molecule.</summary>
		MoleculeSeparator,
		/// <summary>The end of the formula text.</summary>
		EOL
	}
}
