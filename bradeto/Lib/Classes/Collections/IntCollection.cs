/*
 * Holds ints as boxed values in CollectionBase's list; writes through List pass OnValidate, which
 * admits only System.Int32, and Clone builds an independent copy by re-adding each value.
 */
using System;
using System.Collections;
namespace bradeto.Lib.Classes.Collections
{
	[Serializable]
	public sealed class IntCollection : CollectionBase, ICloneable
	{
		public int this[int index]
		{
			get
			{
				return (int) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		public int Add(int value)
		{
			return this.List.Add(value);
		}
		public int IndexOf(int value)
		{
			return this.List.IndexOf(value);
		}
		public void Insert(int index, int value)
		{
			this.List.Insert(index, value);
		}
		public void Remove(int value)
		{
			this.List.Remove(value);
		}
		public void RemoveLast()
		{
			// Removes the final element; with Count 0 this asks for index -1 and throws.
			this.RemoveAt(this.Count - 1);
		}
		public bool Contains(int value)
		{
			return this.List.Contains(value);
		}
		public void Sort()
		{
			InnerList.Sort();
		}
		protected override void OnValidate(object value)
		{
			// A boxed long or short fails this test even when its value fits in an int.
			if(value.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("value must be of type System.Int32", "value");
			}
		}
		public Object Clone()
		{
			IntCollection all_elements = new IntCollection();
			all_elements.InnerList.Capacity = this.Count;
			foreach(int item in this)
			{
				all_elements.Add(item);
			}
			return all_elements;
		}
	}
}
