using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
	/// <summary>
	/// Structure for handling data for <see cref="AbstractObjectData"/> objects being altered.
	/// </summary>
	internal class ObjectHandleData
	{
		/// <summary>
		/// Both fields are set only in the constructor, so a new instance is needed for each
		/// different object and handle pair.
		/// </summary>
		private AbstractObjectData parentObject;
		private int handleIndex;

		/// <summary>
		/// Constructs a new <see cref="ObjectHandleData"/> structure from the associated <see cref="AbstractObjectData"/> instance and the altered handle index.
		/// </summary>
		/// <param name="parentObject">The object being altered.</param>
		/// <param name="handleIndex">The handle index being altered.</param>
		public ObjectHandleData(AbstractObjectData parentObject, int handleIndex)
		{
			// Neither argument is checked; a null object or an out-of-range index is stored as
			// given.
			this.parentObject = parentObject;
			this.handleIndex = handleIndex;
		}

		/// <summary>
		/// Gets the <see cref="AbstractObjectData"/> instance being altered.
		/// </summary>
		public AbstractObjectData ParentObject {get {return parentObject;}}

		/// <summary>
		/// Gets the hanld index being altered.
		/// </summary>
		public int HandleIndex {get {return handleIndex;}}
	}
}
