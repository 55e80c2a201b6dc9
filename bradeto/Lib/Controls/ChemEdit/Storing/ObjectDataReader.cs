/*
 * Rebuilds a graph of AbstractObjectData and AbstractObjectProperty instances from a stream of
 * whitespace-separated tokens. Each object or property starts with an integer id. On its first
 * occurrence the id is followed by a type name: an instance is created, registered under that id,
 * and then its own Read method pulls its fields back through this reader's ReadInt, ReadFloat,
 * ReadString and similar calls. A later occurrence of the same id returns the registered instance,
 * so shared references come back as one object. An id of -1, or the end of input, yields null.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using SPoint2D = bradeto.Lib.Classes.Math.Math2D.PointF;
using SVector2D = bradeto.Lib.Classes.Math.Math2D.VectorF;

namespace bradeto.Lib.Controls.ChemEdit.Storing {

	internal class ObjectDataReader {

		private TextReader reader;
		/// <summary>
		/// Objects and properties share this table, keyed by stream id, for the reader's whole
		/// lifetime, so an id refers to one instance across the entire read.
		/// </summary>
		private Hashtable idMappings = new Hashtable();

		public ObjectDataReader(TextReader reader) {
			this.reader = reader;
		}

		private bool Mapped(int id) {
			return idMappings.ContainsKey(id);
		}

		private void Map(int id, AbstractObjectData obj) {
			idMappings.Add(id, obj);
		}
		private void Map(int id, AbstractObjectProperty obj) {
			idMappings.Add(id, obj);
		}

		private AbstractObjectData ReadRefObject(int id) {
			return (AbstractObjectData)idMappings[id];
		}

		private AbstractObjectProperty ReadRefProperty(int id) {
			return (AbstractObjectProperty)idMappings[id];
		}

		private AbstractObjectData ConstructClass() {
			string typeStrName = ReadNextToken();

			Type type = System.Type.GetType(typeStrName);
			// Only concrete subclasses of AbstractObjectData are accepted; the true argument below
			// also allows a non-public parameterless constructor.
			if (type == null || !typeof(AbstractObjectData).IsAssignableFrom(type) || type.IsAbstract) {
				throw new SerializationException("Unexpected object type: " + typeStrName);
			}
			AbstractObjectData result = (AbstractObjectData)Activator.CreateInstance(type,true);

			return result;
		}
		
		private AbstractObjectProperty ConstructProperty(AbstractObjectData ParentItem) {
			string typeStrName = ReadNextToken();

			Type type = System.Type.GetType(typeStrName);
			// Unlike ConstructClass, an unknown or unsuitable type gives null here instead of
			// throwing.
			if (type == null || !typeof(AbstractObjectProperty).IsAssignableFrom(type)) {
				return default(AbstractObjectProperty);
			}

			// Property types are built with the parent item as the single constructor argument.
			AbstractObjectProperty result = (AbstractObjectProperty)Activator.CreateInstance(type, ParentItem);

			return result;
		}

		private object DeserializeObjectFromBase64(string base64String) {
			IFormatter formatter = new BinaryFormatter();
			// The binder limits which types the formatter may create while deserializing.
			formatter.Binder = new DrawingBinder();
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64String));

			object result = formatter.Deserialize(ms);
			ms.Close();

			return result;
		}

		// the data holds only a text's Font and Color (with their enums), so no other type is made from it
		private sealed class DrawingBinder : SerializationBinder {
			public override Type BindToType(string assemblyName, string typeName) {
				Type type = System.Type.GetType(typeName + ", " + assemblyName, false);
				if (type != typeof(System.Drawing.Font) && type != typeof(System.Drawing.Color)
					&& (type == null || !type.IsEnum || type.Assembly != typeof(System.Drawing.Font).Assembly)) {
					throw new SerializationException("Unexpected object type: " + typeName);
				}
				return type;
			}
		}

		/// <summary>
		/// Example: for the input `  "a \"b\"" 5` the spaces are skipped, the opening quote turns
		/// on quoting, and the escapes add literal quotes. After the closing quote, the space ends
		/// the token, so the result is `a "b"` and the reader stops before 5. Returns null at end
		/// of input.
		/// </summary>
		private string ReadNextToken() {
			SkipWhitespace();

			if (reader.Peek() == -1) {
				return default(string);
			}

			StringBuilder resultBuilder = new StringBuilder();

			int ch = reader.Read();
			char supposedQuote = (char)ch;
			bool quoted = (supposedQuote == '\"');
			if (!quoted) {
				resultBuilder.Append(supposedQuote);
			}
			while (true) {
				ch = reader.Peek();
				if (ch == -1) {
					return resultBuilder.ToString();
				}
				char actChar = (char)ch;
				if (IsWhitespace(actChar) && (!quoted)) {
					return resultBuilder.ToString();
				}
				reader.Read();

				if (quoted) {
					if (actChar == '\\') {
						// The character after a backslash is appended literally, whatever it is.
						actChar = (char)reader.Read();
						resultBuilder.Append(actChar);
					} else if (actChar == '\"') {
						// The closing quote ends quoting but not the token; any non-whitespace
						// that follows is still appended.
						quoted = false;
					} else {
						resultBuilder.Append(actChar);
					}
				} else {
					resultBuilder.Append(actChar);
				}
			}
		}

		private void SkipWhitespace() {
			while (true) {
				int ch = reader.Peek();
				if (ch == -1) {
					return;
				}
				if (!(IsWhitespace((char)ch))) {
					return;
				}

				reader.Read();
			}
		}

		private bool IsWhitespace(char ch) {
			return ((ch == ' ') || (ch == '\t') || (ch == '\r') || (ch == '\n'));
		}

		private bool AtEndOfFile() {
			SkipWhitespace();
			return (reader.Peek() == -1);
		}

		public AbstractObjectData ReadObject() {
			// read id
			int id = ReadInt();
			if (id == -1) {
				return default(AbstractObjectData);
			}

			if (Mapped(id)) {
				return ReadRefObject(id);
			} else { // not mapped
				AbstractObjectData result = ConstructClass();
				// The id is registered before Read runs, so a nested reference back to this id
				// inside its own data resolves to this same instance.
				Map(id, result);

				result.Read(this);
				return result;
			}
		}

		/// <summary>
		/// Reads only an id and never constructs anything. It gives null for -1 and for any id that
		/// ReadObject has not already met earlier in the stream.
		/// </summary>
		public AbstractObjectData ReadObjectReference() {
			int id = ReadInt();
			if (id == -1) {
				return default(AbstractObjectData);
			}

			if (Mapped(id)) {
				return ReadRefObject(id);
			} else { // not mapped
				return default(AbstractObjectData);
			}
		}
		
		public AbstractObjectProperty ReadProperty(AbstractObjectData ParentItem) {
			if (ParentItem == default(AbstractObjectData)) {
				throw new ArgumentNullException("ParentItem may not be null");
			}
			
			// read id
			int id = ReadInt();
			if (id == -1) {
				return default(AbstractObjectProperty);
			}

			if (Mapped(id)) {
				return ReadRefProperty(id);
			} else { // not mapped
				AbstractObjectProperty result = ConstructProperty(ParentItem);
				Map(id, result);

				result.Read(this);
				return result;
			}
		}

		public string ReadString() {
			return ReadNextToken();
		}

		/// <summary>
		/// Any nonzero integer, such as 1 or 5, counts as true.
		/// </summary>
		public bool ReadBool() {
			int boolValue = ReadInt();
			return !(boolValue == 0);
		}

		public int ReadInt() {
			string token = ReadNextToken();
			// End of input or an empty quoted token ("") both map to -1, the same value used as
			// the null marker.
			if (string.IsNullOrEmpty(token)) {
				return -1;
			}

			// Quoted tokens may carry padding, e.g. `" 7 "` becomes 7.
			token = token.Trim();
			if (string.IsNullOrEmpty(token)) {
				return -1;
			}

			return int.Parse(token, System.Globalization.NumberFormatInfo.InvariantInfo);
		}

		public float ReadFloat() {
			string token = ReadNextToken();
			// Invariant culture keeps the dot as the decimal separator on every locale.
			return float.Parse(token, System.Globalization.NumberFormatInfo.InvariantInfo);
		}

		public SPoint2D ReadPointF2D() {
			// Coordinates are stored x first, then y.
			float x = ReadFloat();
			float y = ReadFloat();

			return new SPoint2D(x, y);
		}

		public SVector2D ReadVectorF2D() {
			float x = ReadFloat();
			float y = ReadFloat();

			return new SVector2D(x, y);
		}

		public object ReadSerializableObject() {
			string base64String = ReadString();
			return DeserializeObjectFromBase64(base64String);
		}
	}
}
