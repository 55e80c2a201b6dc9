namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// EntireObjectRecreate: show BaseObject anew, which may be a new object replacing the shown
	/// one. ObjectPropertyChange: only PropertyName changed on the same object.
	/// </summary>
	public enum PropertyRefreshReason { EntireObjectRecreate = 0, ObjectPropertyChange = 1 };

	public delegate void PropertyRefreshEventHandler(object sender, PropertyRefreshEventArgs e);

	/// <summary>
	/// Tells that a property of an object shown in a <see cref="PropertyBag"/> was changed.
	/// </summary>
	public class PropertyRefreshEventArgs : System.EventArgs
	{
		private PropertyRefreshReason reason;
		private object baseObject;
		private string propertyName;

		public PropertyRefreshEventArgs(PropertyRefreshReason reason, object baseObject, string propertyName)
		{
			this.reason = reason;
			this.baseObject = baseObject;
			this.propertyName = propertyName;
		}

		/// <summary>Whether the object has to be shown anew or only the property changed.</summary>
		public PropertyRefreshReason Reason { get { return reason; } }

		/// <summary>The changed object.</summary>
		public object BaseObject { get { return baseObject; } }

		/// <summary>The name of the changed property.</summary>
		public string PropertyName { get { return propertyName; } }
	}
}
