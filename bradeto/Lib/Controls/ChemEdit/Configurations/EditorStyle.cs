/*
 * Holds one process-wide editor style value behind a single instance created with the type; the
 * private constructor leaves Current as the only way in.
 */
namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	/// <summary>
	/// Configuration for all structure editors.
	/// </summary>
	public sealed class EditorStyle
	{
		static private EditorStyle _Instance = new EditorStyle();

		private EditorStyles _Style;

		private EditorStyle()
		{}

		static public EditorStyle Current	{ get { return _Instance; } }

		public EditorStyles Style
		{
			set
			{
				this._Style = value;
			}
			get
			{
				return this._Style;
			}
		}
	}
}
