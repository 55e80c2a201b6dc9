/*
 * Keeps floats boxed in CollectionBase's inner list; each typed member wraps one List call, and
 * OnValidate admits only boxed System.Single, which keeps the unboxing casts in the indexer and
 * Clone valid.
 */
using System;
using System.Collections;
namespace bradeto.Lib.Classes.Collections
{
	[Serializable]
	public sealed class FloatCollection : CollectionBase, ICloneable
	{
		public float this[int index]
		{
			get
			{
				return (float) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		public int Add(float value)
		{
			return this.List.Add(value);
		}
		public int IndexOf(float value)
		{
			return this.List.IndexOf(value);
		}
		public void Insert(int index, float value)
		{
			this.List.Insert(index, value);
		}
		public void Remove(float value)
		{
			this.List.Remove(value);
		}
		public void RemoveLast()
		{
			this.RemoveAt(this.Count - 1);
		}
		public bool Contains(float value)
		{
			return this.List.Contains(value);
		}
		public void Sort()
		{
			// Sorts the inner list directly with the default comparer, so no validation hooks run;
			// every element is a Single, so the comparisons succeed.
			InnerList.Sort();
		}
		protected override void OnValidate(object value)
		{
			if(value.GetType() != System.Type.GetType("System.Single"))
			{
				throw new ArgumentException("value must be of type System.Single", "value");
			}
		}
		public Object Clone()
		{
			FloatCollection all_elements = new FloatCollection();
			// Presizing to Count avoids regrowth while each value is re-added.
			all_elements.InnerList.Capacity = this.Count;
			foreach(float item in this)
			{
				all_elements.Add(item);
			}
			return all_elements;
		}
	}
}
