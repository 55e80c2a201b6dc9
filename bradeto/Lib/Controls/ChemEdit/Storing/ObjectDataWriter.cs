/*
 * Serializes the object model as space-separated text tokens. WriteObject and WriteProperty give
 * each new object a sequential ID from 1, followed by its full type name and whatever its own
 * Write emits through these methods; a later write of the same object emits only the ID, and null
 * emits -1. Each new object starts on a fresh line, indented four spaces per nesting level.
 * WriteObjectReference writes IDs only, so the target must already have been written.
 */
using System;
using System.IO;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using bradeto.Lib.Classes.Math.Math2D;
using System.Globalization;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Storing
{
	/// <summary>
	/// write a Object from the  object model to a stream
	/// </summary>
	internal class ObjectDataWriter
	{
		#region Constructors

		public ObjectDataWriter(TextWriter writer)
		{
			this.writer = writer;
		}
		#endregion
		
		#region Members

		#region nextID

		private int nextID = 1;
		#endregion
	
		#region indent

		private int indent = 0;
		#endregion
	
		#region refMappings

		/// <summary>
		/// Data objects and properties share this table and the single ID counter.
		/// </summary>
		private Hashtable refMappings = new Hashtable();
		#endregion
	
		#region writer

		private TextWriter writer;
		#endregion

		#endregion

		#region Methods

		#region Map

		private void Map(AbstractObjectData obj)
		{
			// The mapping is recorded before the object's fields are written, so a nested
			// reference back to it during its own Write emits its ID instead of recursing.
			this.refMappings.Add(obj, this.nextID);			
			WriteInt(nextID);
			this.nextID ++;			
		}

		private void Map(AbstractObjectProperty obj)
		{
			this.refMappings.Add(obj, this.nextID);
			
			WriteInt(nextID);
			this.nextID ++;			
		}
		#endregion
		
		#region Mapped

		private bool Mapped(AbstractObjectData obj)
		{
			return this.refMappings.ContainsKey(obj);
		}

		private bool Mapped(AbstractObjectProperty obj)
		{
			return this.refMappings.ContainsKey(obj);
		}
		#endregion
	
		#region WriteRef

		private void WriteRef(AbstractObjectData obj)
		{
			// Called only after Mapped returned true; unboxing the null of a missing key would
			// throw.
			int mapping = (int)this.refMappings[obj];
			WriteInt(mapping);		
		}

		private void WriteRef(AbstractObjectProperty obj)
		{
			int mapping = (int)this.refMappings[obj];
			WriteInt(mapping);		
		}
		#endregion
			
		#region WriteClass

		private void WriteClass(object obj)
		{
			this.writer.Write(obj.GetType().FullName);
			Space();
		}
		#endregion

		#region SerializableObjectToBase64

		private string SerializableObjectToBase64(object obj)
		{
			// Serializes with BinaryFormatter and encodes the bytes as Base64, which
			// WriteSerializableObject writes as a quoted string.
			IFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, obj);
			stream.Close();
			return Convert.ToBase64String(stream.GetBuffer());
		}
		#endregion

		#region IncrementIndent

		private void IncrementIndent()
		{
			indent += 4;
		}
		#endregion
	
		#region DecrementIndent

		private void DecrementIndent()
		{
			indent -= 4;
		}
		#endregion
		
		#region NewLine

		private void NewLine()
		{
			writer.WriteLine();
			// One space per indent unit, e.g. at indent 8 the next token follows eight spaces.
			for (int i=0; i<this.indent; i++)
				this.Space();
		}
		#endregion
	
		#region Space

		private void Space()
		{
			writer.Write(' ');
		}
		#endregion
	
		#region EscapeString
		
		/// <summary>
		/// escapes a string for reading / writing with ObjectDataReader/Writer
		/// </summary>
		/// <param name="s">string to evaluate</param>
		/// <returns>a string that contains valid tokens for the token streamer</returns>
		private string EscapeString(string s)
		{
			// Wraps in double quotes and backslash-escapes only quotes and backslashes, e.g. a"b\c
			// becomes "a\"b\\c".
			System.Text.StringBuilder res = new System.Text.StringBuilder();
			res.Append("\"");
			for (int i=0; i<s.Length; i++)
				{
					char c = s[i];
					switch(c)
					{	case '"':
							res.Append("\\\"");
							break;
						case '\\':
							res.Append("\\\\");
							break;
						default:				
							res.Append(c);
							break;
					}
				}
			res.Append("\"");
			return res.ToString();	
		}
		#endregion

		#region WriteObject

		/// <summary>
		/// write a AbstractObjectData child
		/// </summary>
		public void WriteObject(AbstractObjectData obj)
		{						
			if (obj == null)
			{
				this.writer.Write(-1);				
				Space();
			}
			else if (this.Mapped(obj))
				WriteRef(obj);
			else
			{
				// Indent rises before the new line so the header starts one level deeper, and
				// falls after the content so siblings return to the parent's level.
				IncrementIndent();
				NewLine();
				this.Map(obj);
				WriteClass(obj);
				obj.Write(this);
				Space();
				DecrementIndent();
			}
		}
		#endregion

		#region WriteObjectReference

		/// <summary>
		/// write the reference to an existing AbstractObjectData child
		/// </summary>
		public void WriteObjectReference(AbstractObjectData obj)
		{						
			// Never writes content: an object not yet written is emitted as -1, the same token as
			// null.
			if (obj == null || !this.Mapped(obj))
			{
				this.writer.Write(-1);
				Space();
			}
			else			
				WriteRef(obj);			
		}
		#endregion
		
		#region WriteProperty

		/// <summary>
		/// write a AbstractObjectProperty child
		/// </summary>
		public void WriteProperty(AbstractObjectProperty obj)
		{				
			if (obj == null)
			{
				this.writer.Write(-1);				
				Space();
			}
			else if (this.Mapped(obj))
				WriteRef(obj);
			else
			{
				IncrementIndent();
				NewLine();
				this.Map(obj);
				WriteClass(obj);
				obj.Write(this);
				Space();
				DecrementIndent();
			}
		}
		#endregion

		#region WriteBool

		public void WriteBool(bool b)
		{
			// Booleans are stored as the integer tokens 1 and 0.
			if (b == true)
				this.WriteInt(1);
			else
				this.WriteInt(0);
		}
		#endregion

		#region WriteInt

		public void WriteInt(int i)
		{
			// Invariant culture keeps numbers independent of the machine's locale, e.g. floats
			// always use '.' as decimal point.
			string val = i.ToString(NumberFormatInfo.InvariantInfo);
			this.writer.Write(val);
			Space();
		}
		#endregion

		#region WriteFloat

		public void WriteFloat(float f)
		{
			string val = f.ToString(NumberFormatInfo.InvariantInfo);
			this.writer.Write(val);
			Space();							
		}
		#endregion
						
		#region WriteString

		public void WriteString(string s)
		{
			this.writer.Write(EscapeString(s));
			Space();							
		}
		#endregion

		#region WritePointF2D

		public void WritePointF2D(PointF p)
		{
			this.WriteFloat(p.X);
			this.WriteFloat(p.Y);
		}
		#endregion

		#region WriteVectorF2D

		public void WriteVectorF2D(VectorF v)
		{
			this.WriteFloat(v.X);
			this.WriteFloat(v.Y);
		}
		#endregion
				
		#region WriteSerializableObject

		public void WriteSerializableObject(object obj)
		{
			WriteString(SerializableObjectToBase64(obj));
		}
		#endregion

		#endregion
	}
}
