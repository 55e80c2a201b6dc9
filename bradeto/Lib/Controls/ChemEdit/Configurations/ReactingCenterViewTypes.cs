namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	/// <summary>
	/// How reacting centers are shown.
	/// </summary>
	public enum ReactingCenterViewTypes
	{
		/// <summary>
		/// Color is 0, so default(ReactingCenterViewTypes) is Color.
		/// </summary>
		Color,
		Hatch
	}
}
