/*
 * Maps int keys to arbitrary object values in DictionaryBase's hashtable; the hooks test only the
 * key's type, so a value may be any object, including null, and the class is not sealed.
 */
using System;
using System.Collections;
namespace bradeto.Lib.Classes.Collections
{
	[Serializable]
	public class IntObjectDictionary : DictionaryBase
	{
		public object this[int key]
		{
			get
			{
				// Returns null for an absent key, which cannot be told apart from a stored null
				// value.
				return Dictionary[key];
			}
			set
			{
				Dictionary[key] = value;
			}
		}
		public ICollection Keys
		{
			get
			{
				// Keys and Values are live views of the hashtable, in no fixed order.
				return (Dictionary.Keys);
			}
		}
		public ICollection Values
		{
			get
			{
				return (Dictionary.Values);
			}
		}
		public void Add(int key, object value)
		{
			Dictionary.Add(key, value);
		}
		public bool Contains(int key)
		{
			return Dictionary.Contains(key);
		}
		public void Remove(int key)
		{
			Dictionary.Remove(key);
		}
		protected override void OnInsert(Object key, Object value)
		{
			
			if(key.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "key");
			}
		}
		protected override void OnRemove(Object key, Object value)
		{
			
			if(key.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "key");
			}
		}
		protected override void OnValidate(Object key, Object value)
		{
			
			if(key.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "key");
			}
		}
	}
}
