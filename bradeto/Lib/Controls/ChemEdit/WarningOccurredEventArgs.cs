using System;

namespace bradeto.Lib.Controls.ChemEdit
{
	internal delegate void WarningOccurredEventHandler(object sender, WarningOccurredEventArgs e);

	/// <summary>
	/// Data of the <see cref="Sketch.WarningOccurred"/> event; a handler may abort the operation
	/// that gave the warning, where it can be aborted.
	/// </summary>
	public class WarningOccurredEventArgs : EventArgs
	{
		private ImportWarnings warning;
		private string message;
		private bool abortable;
		private bool operationAborted = false;

		public WarningOccurredEventArgs(ImportWarnings warning, string message, bool abortable)
		{
			this.warning = warning;
			this.message = message;
			this.abortable = abortable;
		}

		public ImportWarnings Warning
		{
			get { return warning; }
		}

		public string Message
		{
			get { return message; }
		}

		/// <summary>Whether the operation can be aborted.</summary>
		public bool Abortable
		{
			get { return abortable; }
		}

		/// <summary>Set to abort the operation (only where it is abortable).</summary>
		public bool OperationAborted
		{
			get { return operationAborted; }
			// Only an abortable warning can be marked aborted; setting true when Abortable is
			// false leaves it false.
			set { operationAborted = value && abortable; }
		}
	}
}
