/*
 * Maps int keys to int values on top of DictionaryBase's hashtable. The typed members go through
 * Dictionary, whose Add runs OnValidate then OnInsert, whose setter runs OnValidate, and whose
 * Remove runs OnValidate and OnRemove only when the key exists; each hook demands a boxed Int32
 * for both key and value.
 */
using System;
using System.Collections;
namespace bradeto.Lib.Classes.Collections
{
	[Serializable]
	public sealed class IntIntDictionary : DictionaryBase
	{
		public int this[int key]
		{
			get
			{
				// A missing key yields null, and unboxing null to int throws
				// NullReferenceException.
				return (int) Dictionary[key];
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
		public void Add(int key, int value)
		{
			// A duplicate key makes the hashtable throw ArgumentException, whereas the indexer
			// setter overwrites the existing value.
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
			if(value.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "value");
			}
		}
		protected override void OnRemove(Object key, Object value)
		{
			
			if(key.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "key");
			}
			if(value.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "value");
			}
		}
		protected override void OnValidate(Object key, Object value)
		{
			
			if(key.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "key");
			}
										if(value.GetType() != System.Type.GetType("System.Int32"))
			{
				throw new ArgumentException("Key must be of type System.Int32", "value");
			}
		}
	}
}
