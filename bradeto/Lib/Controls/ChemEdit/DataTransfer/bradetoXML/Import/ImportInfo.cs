/*
 * Collects objects read during an XML import into a new container and indexes them by file id for
 * later lookup.
 */
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import
{
	internal sealed class ImportInfo
	{
		public ObjectDataContainer Container
		{
			get
			{
				return this.container;
			}
		}

		/// <summary>
		/// A repeated id makes Hashtable.Add throw after the object is already in the container.
		/// </summary>
		public void AddObjectData(int id, AbstractObjectData od)
		{
			this.container.Add(od);
			this.id2ObjectData.Add(id, od);
		}

		public AbstractObjectData GetObjectData(int id)
		{
			// Ids not yet added fail with ObjectMissing, so referenced objects must be imported
			// first.
			if ( !id2ObjectData.Contains(id) )
				throw new ImportException(ImportReasons.ObjectMissing);
			return (AbstractObjectData)id2ObjectData[id];
		}

		#region private members
		private ObjectDataContainer container = new ObjectDataContainer();
		private Hashtable id2ObjectData = new Hashtable();
		#endregion
	}
}
