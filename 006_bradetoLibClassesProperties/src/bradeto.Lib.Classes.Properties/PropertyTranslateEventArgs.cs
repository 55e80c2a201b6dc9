namespace bradeto.Lib.Classes.Properties
{
	public enum PropertyTranslateType { Unknown = 0, PropertyName = 1, PropertyDescription = 2 };

	public delegate void PropertyTranslateEventHandler(object sender, PropertyTranslateEventArgs e);
}
