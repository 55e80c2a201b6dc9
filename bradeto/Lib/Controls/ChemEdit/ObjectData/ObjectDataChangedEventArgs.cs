using System;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData
{
	internal delegate void ObjectDataChangedEventHandler(object sender, ObjectDataChangedEventArgs e);

	/// <summary>
	/// ObjectDataChangedEventArgs.
	/// Returns the changed object's data.
	/// </summary>
	internal class ObjectDataChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the reference as passed, so handlers reach the live object data and see its
		/// current state.
		/// </summary>
		private AbstractObjectData od;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ObjectDataChangedEventArgs(AbstractObjectData od)
		{
			this.od = od;
		}

		/// <summary>
		/// Returns the changed object's data.
		/// </summary>
		public AbstractObjectData ChangedObjectData {get {return this.od;}}
	}
}
