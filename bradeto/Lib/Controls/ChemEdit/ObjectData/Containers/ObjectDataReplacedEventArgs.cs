/*
 * Event data naming the object being replaced and the object that replaces it. Construction is
 * internal, access to both references is read-only, and neither reference is checked for null.
 */
using System;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
	class ObjectDataReplacedEventArgs : EventArgs
	{
		private AbstractObjectData oldReference;
		private AbstractObjectData newReference;

		internal ObjectDataReplacedEventArgs (AbstractObjectData oldReference, AbstractObjectData newReference)
		{
			this.oldReference = oldReference;
			this.newReference = newReference;
		}

		public AbstractObjectData OldReference
		{
			get
			{
				return this.oldReference;
			}
		}

		public AbstractObjectData NewReference
		{
			get
			{
				return this.newReference;
			}
		}
	}
}
