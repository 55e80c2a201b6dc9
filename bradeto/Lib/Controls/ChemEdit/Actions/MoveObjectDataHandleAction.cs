/*
 * Moves one handle of an object to a new position as an undoable step; the undo is the same action
 * aimed back at the old position.
 */
using System.Collections.Generic;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Summary description for MoveObjectDataHandleAction.
	/// </summary>
	internal class MoveObjectDataHandleAction : AbstractAction
	{
		private AbstractObjectData objectData;
		private int handleIndex;
		/// <summary>
		/// Target point for the handle; the undo action carries the old point in this field.
		/// </summary>
		private PointF destination;

		public MoveObjectDataHandleAction(Sketch target, AbstractObjectData objectData, int handleIndex, PointF destination) : base(target)
		{
			this.objectData = objectData;
			this.handleIndex = handleIndex;
			this.destination = destination;
		}

		#region IAction members
		public override IEnumerable<IAction> Do()
		{
			// The old position must be read before SetHandlePosition runs, or the undo would point
			// at the destination.
			IAction[] undoActions = new IAction[]{new MoveObjectDataHandleAction(Target, objectData, handleIndex, objectData.GetHandlePosition(handleIndex))};
			objectData.SetHandlePosition(handleIndex, destination);
			return undoActions;
		}
		#endregion
	}
}
