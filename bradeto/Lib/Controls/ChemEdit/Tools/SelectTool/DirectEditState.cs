using System.Windows.Forms;

using bradeto.Lib.Classes.Chem.Data;

using bradeto.Lib.Controls.ChemEdit;


namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	/// <summary>
	/// The direct atom editing state.
	/// </summary>
	internal class DirectEditState : AbstractSelectToolState
	{
		/// <summary>
		/// Create an instance of a <see cref="DirectEditState"/>. 
		/// </summary>
		/// <param name="Parent">Parent tool</param>
		public DirectEditState(SelectTool Parent) : base (Parent)
		{
		}


		/// <summary>
		/// Prepare to state change.
		/// </summary>
		public override void BeforeStateChange()
		{
			// The typed atom text is committed before the selection state changes to Scaling.
			this.SelectTool.AtomTypingTool.Commit();
			this.SelectTool.SelectionState = SelectTool.SelectionStates.Scaling;
		}


		/// <summary>
		/// Determines if a cancel can be performed.
		/// </summary>
		public override bool CancelAvailable 
		{
			get
			{
				// Cancelling is offered only once; after a cancel it stays unavailable until the
				// parent tool's canceled flag is reset.
				return !OperationCanceled;
			}
		}


		/// <summary>
		/// Cancel the smart atom typing.
		/// </summary>
		public override void CancelOperation()
		{
			// The base method does nothing; the atom typing tool performs the actual cancel.
			base.CancelOperation ();
			this.SelectTool.AtomTypingTool.CancelOperation();
		}
	}
}
