/*
 * Exception raised by import code that carries an ImportReasons value; when it wraps another
 * exception, the reason becomes InnerException and the message is fixed.
 */
using System;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer
{
	public class ImportException : ApplicationException
	{
		// variables ------------------
		private ImportReasons reason;
		
		// properties -----------------
		public ImportReasons Reason
		{
			get
			{
				return reason;
			}
		}

		// methods --------------------

		// internal
		internal ImportException (ImportReasons reason) : base (reason.ToString ())
		{
			this.reason = reason;
		}

		internal ImportException (Exception innerException) : base ("Inner exception", innerException)
		{
			reason = ImportReasons.InnerException;
		}
	}
} // namespace bradeto.Lib.Controls.ChemEdit.DataTransfer
