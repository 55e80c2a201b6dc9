namespace bradeto.app.chem.editor
{
	/// <summary>
	/// What to do when the sketch does not fit on the paper (chosen in the <see cref="PrintOptionDialog"/>).
	/// </summary>
	public enum PrintOption
	{
		/// <summary>Print as it is; what lies outside the page is cut off.</summary>
		Anyway,
		/// <summary>Scale and move the sketch onto the page (undoable), then print.</summary>
		AutoArrange,
		/// <summary>Do not print; show the page so the user can arrange the sketch.</summary>
		ManualArrange,
		/// <summary>Do not print.</summary>
		Cancel
	}
}
