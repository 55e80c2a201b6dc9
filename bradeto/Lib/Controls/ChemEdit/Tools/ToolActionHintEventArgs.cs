using System;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
	/// <summary>
	/// Event arguments passed from a Tool on the firing of
	/// the ToolActionHint event to the View object that is
	/// using the ToolManager
	/// </summary>
	public class ToolActionHintEventArgs : EventArgs
	{	// internal fields 

		private ToolActionHints _ToolActionHint;
		private object          _EventData;

		/// <summary>
		/// Only this assembly can create these. Both values are fixed after construction.
		/// </summary>
		internal ToolActionHintEventArgs(ToolActionHints ActionHint, object EventData)
		{
			_ToolActionHint = ActionHint;
			_EventData   = EventData;
			
		}

		/// <summary>
		/// Gets the action hint that was raised by the ChemTool object
		/// </summary>
		public ToolActionHints ToolActionHint
		{
			get
			{
				return _ToolActionHint;
			}
		}

		/// <summary>
		/// Gets an object that is the object that the ChemTool has found to be to its liking
		/// </summary>
		public Object EventData
		{
			// Returns exactly what the tool passed in, which can be null.
			get 
			{
				return this._EventData;
			}
		}
	}
}
