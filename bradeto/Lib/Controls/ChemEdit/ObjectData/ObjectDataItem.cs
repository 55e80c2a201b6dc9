/*
 * Pairs an object with a clone made at construction; callers edit or replace the clone through
 * ObjectData, and Changed compares its content against the untouched original.
 */
namespace bradeto.Lib.Controls.ChemEdit.ObjectData
{
	public class ObjectDataItem
	{
		private AbstractObjectData originalObjectData;
		private AbstractObjectData clonedObjectData;

		internal ObjectDataItem(AbstractObjectData originalObjectData)
		{
			this.originalObjectData = originalObjectData;
			this.clonedObjectData = (AbstractObjectData)originalObjectData.Clone();			
		}

		internal AbstractObjectData OriginalObjectData
		{
			get { return this.originalObjectData;}
		}

		public AbstractObjectData ObjectData
		{
			get {return this.clonedObjectData;} 
			set {this.clonedObjectData = value;}
		}
		
		public bool Changed
		{
			get { return !this.originalObjectData.ContentEquals(this.clonedObjectData);}
		}		
	}

	internal class ObjectDataItemDependencyLevelComparer : System.Collections.Generic.IComparer<ObjectDataItem>
	{
		#region IComparer Members

		int System.Collections.Generic.IComparer<ObjectDataItem>.Compare(ObjectDataItem x, ObjectDataItem y)
		{
			// Orders by ascending DependencyLevel with null items last; items with null ObjectData
			// compare equal to anything. E.g. levels 3 and 1 give 2, so the second sorts first.
			if (x == null && y == null)
				return 0;     
			else if (x == null)
				return 1;
			else if (y == null)
				return -1;         
			else if (x.ObjectData == null || y.ObjectData == null)
				return 0;
			else
				return x.ObjectData.DependencyLevel - y.ObjectData.DependencyLevel;
		}
		#endregion
	}
}
