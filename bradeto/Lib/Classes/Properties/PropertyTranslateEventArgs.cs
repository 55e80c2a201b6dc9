namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// Unknown is 0, the value a field of this type has when unset.
	/// </summary>
	public enum PropertyTranslateType { Unknown = 0, PropertyName = 1, PropertyDescription = 2 };

	public delegate void PropertyTranslateEventHandler(object sender, PropertyTranslateEventArgs e);

	/// <summary>
	/// Asks the handler for the translation of a property's name or description; the handler sets <see cref="Text"/>.
	/// </summary>
	public class PropertyTranslateEventArgs : System.EventArgs
	{
		private PropertyTranslateType translateType;
		private System.Type objectType;
		private string key;
		/// <summary>
		/// Stays null unless a handler sets it, so the caller can tell "no translation" from an
		/// empty one.
		/// </summary>
		private string text = null;

		public PropertyTranslateEventArgs(PropertyTranslateType translateType, System.Type objectType, string key)
		{
			this.translateType = translateType;
			this.objectType = objectType;
			this.key = key;
		}

		/// <summary>What is to be translated.</summary>
		public PropertyTranslateType TranslateType { get { return translateType; } }

		/// <summary>The type whose property is translated.</summary>
		public System.Type ObjectType { get { return objectType; } }

		/// <summary>The property's name.</summary>
		public string Key { get { return key; } }

		/// <summary>The translation; null while none is known.</summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}
	}
}
