/*
 * Base for a property object owned by an object-data item. The constructor binds it to its parent,
 * change notifications are raised on the parent's behalf, and each subclass must supply copying
 * from another property plus reading and writing through the storing reader and writer.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Storing;
using System.ComponentModel;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData
{
	public abstract class AbstractObjectProperty
	{
		public AbstractObjectProperty(AbstractObjectData ParentItem)
		{
			// A null parent throws here, so ParentDataItem is never null once an instance exists.
			if (ParentItem == null)
			{
				throw new ArgumentNullException("ParentItem may not be null");
			}

			this.parentDataItem = ParentItem;
		}

		/// <summary>
		/// References the object that owns this object property.
		/// </summary>
		private AbstractObjectData parentDataItem;
		[Browsable(false)]
		protected AbstractObjectData ParentDataItem
		{
			get
			{
				return this.parentDataItem;
			}
		}

		private ObjectDataChangedEventHandler objectDataChanged;
		internal event ObjectDataChangedEventHandler ObjectDataChanged
		{
			add
			{
				objectDataChanged += value;
			}
			remove
			{
				objectDataChanged -= value;
			}
		}

		internal virtual void OnObjectDataChanged (ObjectDataChangedEventArgs e)
		{
			// The sender is the owning parent item, not this property, so listeners see the object
			// that changed.
			if (objectDataChanged != null)
				objectDataChanged (this.parentDataItem, e);
		}

		public abstract void Assign (AbstractObjectProperty Source);

		internal abstract void Write(ObjectDataWriter output);
		internal abstract void Read (ObjectDataReader input);
	}
}
