using System;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.ContextMenu
{
	public delegate void ContextMenuRequestEventHandler(object sender, ContextMenuRequestEventArgs e);

	/// <summary>
	/// Asks the host for a context menu at a position of the control.
	/// </summary>
	public class ContextMenuRequestEventArgs : EventArgs
	{
		/// <summary>
		/// The arguments are set once here and are read-only afterwards.
		/// </summary>
		public ContextMenuRequestEventArgs(Control control, Point contextMenuPosition, AbstractContextMenuRequest request)
		{
			this.Control = control;
			this.ContextMenuPosition = contextMenuPosition;
			this.Request = request;
		}

		public Control Control { get; }
		public Point ContextMenuPosition { get; }
		public AbstractContextMenuRequest Request { get; }
	}

	/// <summary>
	/// What a context menu is asked for: the control itself, one object or the selected objects.
	/// </summary>
	public abstract class AbstractContextMenuRequest
	{
		/// <summary>
		/// Type lets handlers switch on the kind of request without type tests; each subclass
		/// returns a fixed value.
		/// </summary>
		public enum Types { Control, ObjectData, ObjectDataList }

		public abstract Types Type { get; }
	}

	/// <summary>
	/// Internal subclasses reach hosts only through the base type and its Type.
	/// </summary>
	internal class ControlContextMenuRequest : AbstractContextMenuRequest
	{
		public override Types Type => Types.Control;
	}

	internal class ObjectDataListContextMenuRequest : AbstractContextMenuRequest
	{
		public override Types Type => Types.ObjectDataList;
	}

	public class ObjectDataContextMenuRequest : AbstractContextMenuRequest
	{
		/// <summary>
		/// Only this assembly creates the request; the object is handed out wrapped in an
		/// ObjectDataItem.
		/// </summary>
		internal ObjectDataContextMenuRequest(AbstractObjectData objectData)
		{
			this.ObjectDataItem = new ObjectDataItem(objectData);
		}

		public override Types Type => Types.ObjectData;

		public ObjectDataItem ObjectDataItem { get; }
	}
}
