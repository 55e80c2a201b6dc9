/*
 * Event data holding a single sketch object. It is constructed only within this assembly, and a
 * null object is stored as given.
 */
using System;
namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
	class ObjectDataEventArgs : EventArgs
	{
		private AbstractObjectData obj;

		internal ObjectDataEventArgs(AbstractObjectData obj)
		{
			this.obj = obj;
		}

		public AbstractObjectData ObjectData{get{return this.obj;}}
	}
}
