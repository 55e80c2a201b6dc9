using System.Windows.Forms;

namespace bradeto.Lib.Controls.ChemEdit.Tools {
	/// <summary>
	/// Arguments are fixed at construction. Only Handled can change, and it starts false, so a
	/// listener must set it explicitly.
	/// </summary>
	public class ToolEventEventArgs : System.EventArgs {
		//
		private Tools sendingTool;
		private ToolEventTypes eventType;
		private object hint;
		private bool handled = false;
		//
		internal ToolEventEventArgs(Tools sendingTool, ToolEventTypes eventType, object hint) {
			this.sendingTool = sendingTool;
			this.eventType = eventType;
			this.hint = hint;
		}
		//
		/// <summary>
		/// The tool instance that sends the event.
		/// </summary>
		public Tools SendingTool { get { return sendingTool; } }
		/// <summary>
		/// The event type of the event.
		/// </summary>
		public ToolEventTypes EventType { get { return eventType; } }
		/// <summary>
		/// An optional hint object containing additional information on the event.
		/// </summary>
		public object Hint { get { return hint; } }
		/// <summary>
		/// A "handled" flag indicating
		/// - that the event was already handled by event listener, thus ignored by the framework;
		/// - or vice versa.
		/// </summary>
		public bool Handled { get { return handled; } set { handled = value; } }
	}
}
