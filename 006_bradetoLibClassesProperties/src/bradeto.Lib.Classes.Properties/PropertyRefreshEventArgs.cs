namespace bradeto.Lib.Classes.Properties
{
	public enum PropertyRefreshReason { EntireObjectRecreate = 0, ObjectPropertyChange = 1 };

	public delegate void PropertyRefreshEventHandler(object sender, PropertyRefreshEventArgs e);
}
