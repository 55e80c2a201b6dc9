/*
 * Exception raised when an export fails. It carries an ExportReasons value, whose name also
 * becomes the message, and optionally the objects that caused the failure. All constructors are
 * internal, so code outside the assembly can catch and inspect it but not create it.
 */
using System;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer
{
	public class ExportException : ApplicationException
	{
		private ExportReasons	reason;
		private IList			causingObjects;

		internal ExportException(ExportReasons reason) : base(reason.ToString())
		{
			this.reason = reason;
			causingObjects = new ArrayList();
		}

		internal ExportException(ExportReasons reason, AbstractObjectData causingObject) : base(reason.ToString())
		{
			this.reason = reason;
			causingObjects = new ArrayList();
			causingObjects.Add(causingObject);
		}

		/// <summary>
		/// Keeps the passed list itself, not a copy, so later changes to that list show up in
		/// CausingObjects.
		/// </summary>
		internal ExportException(ExportReasons reason, IList causingObjects) : base(reason.ToString())
		{
			this.reason = reason;
			this.causingObjects = causingObjects;
		}

		/// <summary>
		/// Wraps another exception. The reason is fixed to InnerException and there are no causing
		/// objects.
		/// </summary>
		internal ExportException(Exception innerException) : base(ExportReasons.InnerException.ToString(), innerException) 
		{
			reason = ExportReasons.InnerException;
			causingObjects = new ArrayList();
		}

		public ExportReasons Reason
		{
			get
			{
				return this.reason;
			}
		}

		public ObjectDataItem[]	CausingObjects
		{
			get
			{
				// A new array is built on each call. Every stored element must be an
				// AbstractObjectData, or the cast throws. An empty list gives an empty array.
				ObjectDataItem[]	items = new ObjectDataItem[this.causingObjects.Count];
				for(int i=0; i<this.causingObjects.Count; i++)
				{
					items[i] = new ObjectDataItem((AbstractObjectData) this.causingObjects[i]);
				}
				return items;
			}
		}
	}
}
