/*
 * Stores doubles in the untyped list of CollectionBase, boxing on write and unboxing on read;
 * OnValidate rejects every other boxed type, so the casts in the indexer and Clone cannot fail.
 */
using System;
using System.Collections;
namespace bradeto.Lib.Classes.Collections
{
	[Serializable]
	public sealed class DoubleCollection : CollectionBase, ICloneable
	{
		public double this[int index]
		{
			get
			{
				return (double) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		public int Add(double value)
		{
			return this.List.Add(value);
		}
		public int IndexOf(double value)
		{
			return this.List.IndexOf(value);
		}
		public void Insert(int index, double value)
		{
			this.List.Insert(index, value);
		}
		public void Remove(double value)
		{
			this.List.Remove(value);
		}
		public void RemoveLast()
		{
			// On an empty collection the index is -1, and RemoveAt throws
			// ArgumentOutOfRangeException.
			this.RemoveAt(this.Count - 1);
		}
		public bool Contains(double value)
		{
			return this.List.Contains(value);
		}
		public void Sort()
		{
			InnerList.Sort();
		}
		protected override void OnValidate(object value)
		{
			// The type test is exact: an Int32 added through the IList interface is rejected, not
			// converted.
			if(value.GetType() != System.Type.GetType("System.Double"))
			{
				throw new ArgumentException("value must be of type System.Double", "value");
			}
		}
		public Object Clone()
		{
			DoubleCollection all_elements = new DoubleCollection();
			all_elements.InnerList.Capacity = this.Count;
			foreach(double item in this)
			{
				all_elements.Add(item);
			}
			return all_elements;
		}
	}
}
