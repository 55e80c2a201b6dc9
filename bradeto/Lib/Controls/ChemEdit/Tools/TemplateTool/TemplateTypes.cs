namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool
	{
	/// <summary>
	/// Where a template comes from: the general one, the standard templates (shipped, or shipped
	/// for the user's language) or the user's own.
	/// </summary>
	public enum TemplateTypes
		{
		/// <summary>
		/// A new TemplateToolData starts with this type.
		/// </summary>
		General,
		Standard,
		StandardLanguage,
		Private
		}
	}
