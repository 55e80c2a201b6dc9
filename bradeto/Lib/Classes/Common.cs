/*
 * Shared helpers for strings, fixed-width formatting, serializable transport objects, text
 * encryption, INI files, directory copying and the host's IP addresses. Parsing and formatting
 * helpers use the invariant culture unless the caller passes a provider. A TransportableClass and
 * its XML adapter class find each other through TransportAdapterAttribute and
 * TransportableClassAttribute, and both carry connection info and an error as "inf" and "err"
 * elements. Coding builds its AES key from the CodingAttribute on the owner's type. IniFile parses
 * the whole file in its constructor, answers reads from memory and rewrites the whole file on
 * every WriteString.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.Text;

namespace bradeto.Lib.Classes
{
  #region Strings
  public sealed class Strings
  {
    /// <summary>
    /// The private constructor means the class only offers static members.
    /// </summary>
    private Strings() {}

    /// <summary>
    /// Doubles each single quote and wraps the result in single quotes, so O'Brien becomes
    /// 'O''Brien'; a null argument throws.
    /// </summary>
    public static string Quote(string Str)
    {
    string result = "";

      for (int i=0; i<Str.Length; i++)
      {
        if (Str[i] == '\'') result += "''";
        else result += Str[i];
      }

      return "'" + result + "'";
    }

    /// <summary>
    /// Returns the default for null, empty, badly formed or out-of-range input, so ParseInt("12a",
    /// 5) gives 5; parsing always uses the invariant culture.
    /// </summary>
    public static int ParseInt(string s, int defaultValue)
    {
      if (s == null || s.Length <= 0)
        return defaultValue;

      int result;
      // we use a try/catch block here because reading an invalid number
      // should not throw an exception... it should just use the default value
      try
      {
        result = Int32.Parse(s, NumberFormatInfo.InvariantInfo);
      }
      catch (Exception)
      {
        return defaultValue;
      }

      return result;
    }
    public static int ParseInt(string s)
    {
      return ParseInt(s, 0);
    }

    /// <summary>
    /// NumberStyles.Float allows surrounding white space, a sign, a decimal point and an exponent
    /// but no thousands separators; a null string makes TryParse fail, which also gives the
    /// default.
    /// </summary>
    public static double ParseDouble(string s, double defaultValue)
    {
      double result;
      if (Double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result))
        return result;
      
      // for all other cases (not that we expect that) we use default value
      return defaultValue;
    }

    public static double ParseDouble(string s)
    {
      return ParseDouble(s, 0.0);
    }
  
    /// <summary>
    /// Reads an integer from a fixed-width field: with s = "  42abc", start 0 and length 4 the
    /// field "  42" trims to "42" and yields 42. It returns false with i = 0 when the field runs
    /// past the end of s or doesn't parse.
    /// </summary>
    public static bool GetIntFromStringLength(string s, int start, int length, out int i) 
		{
			i = 0;
			if (start + length > s.Length)
				return false;
      string n = s.Substring(start, length).Trim();

      // we use a try/catch block here because reading an invalid number
      // should not throw an exception... it should just return false
      try
      {
        i = Int32.Parse(n, NumberFormatInfo.InvariantInfo);
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }
  
    /// <summary>
    /// Works like GetIntFromStringLength for doubles, using the Float number style; d stays 0.0
    /// when the field runs past the end of s.
    /// </summary>
    public static bool GetDoubleFromStringLength(string s, int start, int length, out double d)
    {
      d = 0.0;
      if (start + length > s.Length)
        return false;
      string n = s.Substring(start, length).Trim();

      return Double.TryParse(n, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d);
    }
  
    /// <summary>
    /// Returns a negative, zero or positive value like String.Compare, ignoring case under the
    /// invariant culture.
    /// </summary>
    public static int CompareNoCase(string s1, string s2)
    {
      return String.Compare(s1, s2, true, CultureInfo.InvariantCulture);
    }

    public static string Substring(string s, int start)
    {
			// don't allow returning a string starting outside the range of the strings length
      if (start >= s.Length)
        return "";
      return s.Substring(start);
    }

    /// <summary>
    /// Clips instead of throwing: Substring("abc", 1, 5) falls back to the two-argument overload
    /// and gives "bc".
    /// </summary>
    public static string Substring(string s, int start, int length)
    {
			// if the length we desire should be longer than the strings length, we take what we have
      if (start + length > s.Length)
        return Substring(s, start);
      return s.Substring(start, length);
    }

    /// <summary>
    /// Pads on the left with spaces up to length and cuts longer text from the right, keeping the
    /// leftmost characters, so (12345, 3) gives "123" and (42, 4) gives "  42".
    /// </summary>
    public static string GetSpaceFilledInt(int val, int length)
    {
			string result = val.ToString();
      for (; result.Length < length; result = ' ' + result);

      if (result.Length > length)
        return Substring(result, 0, length);

      return result;
    }

    /// <summary>
    /// Pads on the left with zeros and cuts like GetSpaceFilledInt, so (7, 3) gives "007".
    /// </summary>
    public static string GetZeroFilledInt(int val, int length)
    {
      string result = val.ToString();
      for (; result.Length < length; result = '0' + result);

      if (result.Length > length)
        return Substring(result, 0, length);

      return result;
    }
    
    /// <summary>
    /// Builds a custom format "0." followed by fraclength zeros, then right-aligns. Longer text
    /// keeps its rightmost characters: (1234.5, 5, 1) formats to "1234.5", which becomes "234.5".
    /// </summary>
    public static string GetSpaceFilledDouble(double d, int length, int fraclength)
    {
			StringBuilder b = new StringBuilder();
      
      b.Append("0.");
      int i;
      for (i=0; i<fraclength; i++)
      		b.Append('0');
      
      // The format string is built from fraclength; for fraclength 2 it is "0.00", which always
      // shows exactly two decimals.
      string n = d.ToString(b.ToString(), NumberFormatInfo.InvariantInfo);

      if (n.Length > length)
        return Substring(n, n.Length-length, length);

      for (; n.Length < length; n = ' ' + n);
      return n;
    }

    /// <summary>
    /// Uses a "0.00…" format with fraclength zeros, so (3.14159, 2) gives "3.14" and (2.5, 3) gives
    /// "2.500".
    /// </summary>
    public static string GetDoubleWithFracLength(double d, int fraclength, IFormatProvider provider)
    {
      StringBuilder b = new StringBuilder();
      
      b.Append("0.");
      int i;
      for (i=0; i<fraclength; i++)
        b.Append('0');
      
      string result = d.ToString(b.ToString(), provider);
      return result;
    }

    public static string GetDoubleWithFracLength(double d, int fraclength)
    {
      return GetDoubleWithFracLength(d, fraclength, NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// The '#' placeholders drop trailing zeros, so (2.5, 3) gives "2.5" where
    /// GetDoubleWithFracLength would give "2.500".
    /// </summary>
    public static string GetDoubleWithMaxFracLength(double d, int fraclength, IFormatProvider provider)
    {
      StringBuilder b = new StringBuilder();
      
      b.Append("0.");
      int i;
      for (i=0; i<fraclength; i++)
        b.Append('#');
      
      string result = d.ToString(b.ToString(), provider);
      return result;
    }

    public static string GetDoubleWithMaxFracLength(double d, int fraclength)
    {
      return GetDoubleWithMaxFracLength(d, fraclength, NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// Pads on the right with spaces or cuts to the first length characters, so ("ab", 4) gives "ab
    /// ".
    /// </summary>
    public static string GetRightSpaceFilledString(string s, int length)
    {
      if (s.Length > length)
        return Substring(s, 0, length);

      for (; s.Length < length; s = s + ' ');
      return s;
    }

    /// <summary>
    /// Builds the numeral greedily from large values down, prefixing '-' for negative input and
    /// returning "0" for zero. Besides the usual subtractive pairs it emits short forms such as IM,
    /// XM, ID, XD, IC and IL: 1999 gives "MIM" and 1994 gives "MXMIV".
    /// </summary>
    public static string GetIntAsRomanNumber(int n)
    {
    if (n == 0) return "0";
      
      string result = "";

      if (n < 0)
      {
        n = -n;
        result += '-';
      }

      while (n >= 1000)
      {
        result += "M";
        n -= 1000;
      }

      // These checks are ordered from the largest value down and each subtracts its value. The
      // exact-match tests for 999, 499, 99 and 49 must come before the range tests for 990, 490,
      // 90 and 40, or those numbers would take the longer form.
      if (n == 999)
      {
        result += "IM";
        n -= 999;
      }

      if (n >= 990)
      {
        result += "XM";
        n -= 990;
      }

      if (n >= 900)
      {
        result += "CM";
        n -= 900;
      }
      
      if (n >= 500) 
      {
        result += "D";
        n -= 500;
      }

      if (n == 499)
      {
        result += "ID";
        n -= 499;
      }

      if (n >= 490)
      {
        result += "XD";
        n -= 490;
      }

      if (n >= 400) 
      {
        result += "CD";
        n -= 400;
      }

      while (n >= 100)
      {
        result += "C";
        n -= 100;
      }

      if (n == 99)
      {
        result += "IC";
        n -= 99;
      }

      if (n >= 90)
      {
        result += "XC";
        n -= 90;
      }
      
      if (n >= 50) 
      {
        result += "L";
        n -= 50;
      }

      if (n == 49)
      {
        result += "IL";
        n -= 49;
      }

      if (n >= 40) 
      {
        result += "XL";
        n -= 40;
      }
      
      while (n >= 10)
      {
        result += "X";
        n -= 10;
      }

      if (n == 9)
      {
        result += "IX";
        n -= 9;
      }

      if (n >= 5) 
      {
        result += "V";
        n -= 5;
      }

      if (n == 4)
      {
        result += "IV";
        n -= 4;
      }

      while (n > 0)
      {
        result += "I";
        n -= 1;
      }

      return result;
    }

    /// <summary>
    /// Creates or overwrites the file in the system default encoding. Any exception, such as a bad
    /// path or a locked file, gives false instead of propagating.
    /// </summary>
    public static bool ToFile(string Value, string FileName)
    {
      try
      {
        FileStream filestream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.None);
				StreamWriter streamwriter = new StreamWriter(filestream, System.Text.Encoding.Default);
        streamwriter.Write(Value);
        streamwriter.Flush();
        streamwriter.Close();
        return true;
      }
      catch
      {
        return false;
      }
    }

		/// <summary>
		/// Reads the file line by line and joins the lines with CRLF. Any failure, including a
		/// missing file, gives "".
		/// </summary>
		public static string FromFile(string FileName)
		{
			try
			{
        StringBuilder builder = new StringBuilder();
				FileStream filestream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				StreamReader streamreader = new StreamReader(filestream, System.Text.Encoding.Default);
        string n;
        
        do
        {
          n = streamreader.ReadLine();
          if (n != null)
            builder.Append(n);
          // This also runs after the read that returns null, so the text always ends with one more
          // CRLF and an empty file gives "\r\n".
          builder.Append("\r\n");
        }
        while (n != null);

				filestream.Close();
				return builder.ToString();
			}
			catch
			{
				return "";
			}
    }

    /// <summary>
    /// Trailing zero bytes are dropped before decoding, so a fixed-size buffer such as {65, 66, 0,
    /// 0} decodes as "AB".
    /// </summary>
    public static string FromBuffer(byte[] Buffer)
    {
    int	length = Buffer.Length;
      while ((length > 0) && ((int)Buffer[length-1] == 0)) length--;
      
      Encoding encoding = Encoding.Default;
      return encoding.GetString(Buffer, 0, length);
    }

    public static bool Valid(string Data)
    {
      if (Data == null) return false;
      if (Data.Length == 0) return false;
      return true;
    }

    /// <summary>
    /// Appends the platform directory separator when it is missing; null and empty strings come
    /// back unchanged because Valid rejects them.
    /// </summary>
    public static string AddBackslash(string Data)
    {
      if (Valid(Data))
        if (Data[Data.Length-1] != System.IO.Path.DirectorySeparatorChar) Data += System.IO.Path.DirectorySeparatorChar;

    return Data;
    }

    /// <summary>
    /// Removes only one trailing separator, so "a\\" plus another separator loses just the last
    /// one.
    /// </summary>
    public static string RemoveBackslash(string Data)
    {
      if (Valid(Data))
        if (Data[Data.Length-1] == System.IO.Path.DirectorySeparatorChar)
          Data = Data.Remove(Data.Length-1, 1);

    return Data;
    }
  }
  #endregion

  #region Adapter Classes
	/// <summary>
	/// Base for the XML-serializable adapters. The "inf" and "err" elements carry the connection
	/// info and error of the TransportableClass the adapter was made from.
	/// </summary>
	public abstract class TransportAdapter
	{
	    [System.Xml.Serialization.XmlElement(IsNullable=false,ElementName="inf")]
	    public ConnectionInfoAdapter ConnInfo;
	    [System.Xml.Serialization.XmlElement(IsNullable=false,ElementName="err")]
	    public ErrorAdapter Error;
	    
	    
		/// <summary>
		/// A null argument leaves the current ConnInfo field as it is instead of clearing it;
		/// SetError below follows the same rule.
		/// </summary>
		internal void SetConnectionInfo(ConnectionInfo Value)
		{
			if (Value != null)
				ConnInfo = (ConnectionInfoAdapter)Value.GetAdapter(null);
		}

		internal void SetError(Error Value)
		{
			if (Value != null)
				Error = (ErrorAdapter)Value.GetAdapter(null);
		}

    /// <summary>
    /// Reads TransportableClassAttribute from the runtime type and returns null when the attribute
    /// is missing. The type test is an exact match, so subclasses of the attribute aren't found.
    /// </summary>
    public Type GetTransportableClassType()
    {
    Type result = null;

      foreach (object Attribute in this.GetType().GetCustomAttributes(false))
        if (Attribute.GetType() == typeof(TransportableClassAttribute))
        {
          result = ((TransportableClassAttribute)Attribute).TransportableClass;
          break;
        }
        
      return result;
    }
  }

  /// <summary>
  /// Serialized with root element "client" and short element names; Password and the other fields
  /// travel as plain strings.
  /// </summary>
  [XmlRoot("client")]
  public class ConnectionInfoAdapter : TransportAdapter
  {
    [XmlElement(IsNullable=false,ElementName="srv")]
    public string Server;
    [XmlElement(IsNullable=false,ElementName="uid")]
    public string UserID;
    [XmlElement(IsNullable=false,ElementName="pwd")]
    public string Password;
    [XmlElement(IsNullable=false,ElementName="dbk")]
    public string DatabaseKey;
    [XmlElement(IsNullable=false,ElementName="rgt")]
    public int Rights;
    [XmlElement(IsNullable=false,ElementName="clt")]
    public string Culture;
  }
  #endregion

  #region Abstract Transportable Class
  /// <summary>
  /// Keeps connection info and an error in private fields and converts between this object and its
  /// adapter. GetAdapter turns it into an adapter, and Assign or the adapter constructors read one
  /// back.
  /// </summary>
  public abstract class TransportableClass
  {
  Error FError;
  ConnectionInfo FConnInfo;
  
    public TransportableClass() {}
	  /// <summary>
	  /// Assign is virtual, so a derived override runs here after the derived field initializers
	  /// but before the derived constructor body.
	  /// </summary>
	  public TransportableClass(TransportAdapter Adapter)
	  {
		  Assign(Adapter, null);
	  }

	  public TransportableClass(TransportAdapter Adapter, Error Error)
	  {
		  Assign(Adapter, Error);
	  }

    /// <summary>
    /// The base returns null, so GetAdapter returns null unless a derived class overrides this
    /// method.
    /// </summary>
    public virtual TransportAdapter CreateAdapter(Error Error)
    {
      return null;
    }

    /// <summary>
    /// Lets the derived class build the adapter, then attaches the stored error and connection info
    /// through the adapter's setters. A null adapter is returned as it is.
    /// </summary>
    public TransportAdapter GetAdapter(Error Error)
    {
    TransportAdapter Adapter = this.CreateAdapter(Error);
    
      if (Adapter != null)
      {
        if (FError != null)
          Adapter.SetError(FError);

        if (FConnInfo != null)
          Adapter.SetConnectionInfo(FConnInfo);
      }
      return Adapter;
    }

    /// <summary>
    /// A null adapter is ignored. Only non-null sections replace the stored values, so a missing
    /// "inf" or "err" leaves the earlier value in place.
    /// </summary>
    public virtual void Assign(TransportAdapter Adapter, Error Error)
    {
      if (Adapter == null) return;
      
			if (Adapter.ConnInfo != null)
				FConnInfo = new ConnectionInfo(Adapter.ConnInfo);
			
      if (Adapter.Error != null)
        FError = new Error(Adapter.Error);
    }
    
    # region statics of TransportableClass
    /// <summary>
    /// Returns the type named by TransportAdapterAttribute on the class, or null when the attribute
    /// is missing; HasAdapterClass relies on that null.
    /// </summary>
    public static Type GetAdapterType(Type ClassType)
    {
    Type result = null;
    
      foreach (object Attribute in ClassType.GetCustomAttributes(false))
        if (Attribute.GetType() == typeof(TransportAdapterAttribute))
        {
          result = ((TransportAdapterAttribute)Attribute).Adapter;
          break;
        }
        
      return result;
    }
    /// <summary>
    /// Falls back to the class name when no XmlRootAttribute is present, so ConnectionInfoAdapter
    /// gives "client".
    /// </summary>
    public static string GetXmlRootName(Type ClassType)
    {
    string result = null;
    
      foreach (object Attribute in ClassType.GetCustomAttributes(false))
        if (Attribute.GetType() == typeof(XmlRootAttribute))
        {
          result = ((XmlRootAttribute)Attribute).ElementName;
          break;
        }
     
      if (result == null) result = ClassType.Name;

      return result;
    }
    
    /// <summary>
    /// IsSubclassOf is strict, so TransportAdapter itself returns false.
    /// </summary>
    public static bool IsAdapterClass(Type ClassType)
    {
      return ClassType.IsSubclassOf(typeof(TransportAdapter));
    }

    public static bool HasAdapterClass(Type ClassType)
    {
      return (GetAdapterType(ClassType) != null);
    }
    #endregion
    
    #region non-serialized properties for TransportableClass
    /// <summary>
    /// Excluded from XML. The getter returns a new ConnectionInfo built from the stored one, the
    /// setter stores a new one built from the value, and null clears the field; Error below works
    /// the same way.
    /// </summary>
    [XmlIgnore()]
    public ConnectionInfo ConnInfo
    {
      get
      {
        if (FConnInfo != null)
          return new ConnectionInfo(FConnInfo);
        return null;
      }
      set
      {
        if (value != null)
					FConnInfo = new ConnectionInfo(value);
				else
				  FConnInfo = null;
      }
    }

    [XmlIgnore()]
    public Error Error
    {
      get
      {
        if (FError != null)
          return new Error(FError);
        return null;
      }
      set
      {
        if (value != null)
          FError = new Error(value);
        else
          FError = null;
      }
    }
    #endregion
    
    #region explicitly serialized properties for TransportableClass
    /// <summary>
    /// This property and ErrorAdapter below carry the same data in XML form. The getter converts
    /// the stored object with GetAdapter(null), and the setter rebuilds it from the adapter.
    /// </summary>
    [XmlElement(IsNullable=false,ElementName="inf")]
    public ConnectionInfoAdapter ConnInfoAdapter
    {
      get
      {
        if (FConnInfo != null)
          return (ConnectionInfoAdapter)FConnInfo.GetAdapter(null);
        return null;
      }
      set
      {
        if (value != null)
          FConnInfo = new ConnectionInfo(value);
        else
          FConnInfo = null;
      }
    }

    [XmlElement(IsNullable=false,ElementName="err")]
    public ErrorAdapter ErrorAdapter
    {
      get
      {
        if (FError != null)
          return (ErrorAdapter)FError.GetAdapter(null);
        return null;
      }
      set
      {
        if (value != null)
          FError = new Error(value);
        else
          FError = null;
      }
    }
    #endregion
  }
  #endregion

  #region Coding
  public class CodingException : Exception
  {
    public CodingException(string Message) : base(Message) {}
  }
  
  /// <summary>
  /// Holds the secret text that Coding reads from the owner's type to build its key.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class CodingAttribute : Attribute
  {
    private string s;

    public CodingAttribute(string value) 
    {
      s = value;
    }

    public string a
    {
      get { return s; }
    }
  }
  
  /// <summary>
  /// Encrypts and decrypts strings with AES. The 16-byte key is derived once in the constructor
  /// from the owner's type, so only objects of the same type and attribute text share a key.
  /// </summary>
  public class Coding
  {
    private byte[]
      FKey;

    public Coding(object owner) 
    {
      FKey = CreateKey(owner);
    }
    
    private string GetCodingText(object[] attributes)
    {
      for (int i=0; i<attributes.Length; i++)
        if (attributes[i].GetType() == typeof(CodingAttribute))
          return ((CodingAttribute)attributes[i]).a;
          
    return null;
    }
    
    private string GetHashFormat()
    {
      return "{0:x}";
    }

    /// <summary>
    /// Joins the attribute text, the hex hash of the owner's full type name, and the text twice
    /// more. CreateKey keeps the first 16 characters.
    /// </summary>
    private string BuildKeyText(object owner, string text)
    {
    return text + String.Format(GetHashFormat(), owner.GetType().FullName.GetHashCode()) + text + text;
    }
    
    /// <summary>
    /// Throws CodingException when the owner has no CodingAttribute or the text is too short.
    /// Without the attribute only the hash hex remains, at most 8 characters, and Substring(0, 16)
    /// fails.
    /// </summary>
    private byte[] CreateKey(object owner)
    {
      try
      {
        UTF8Encoding encoding = new UTF8Encoding();
        // The 16 characters become 16 bytes only when they are ASCII. Otherwise the key is longer,
        // and EncodeText and Decode reject it with their length check.
        return encoding.GetBytes(BuildKeyText(owner, GetCodingText(owner.GetType().GetCustomAttributes(false))).Substring(0, 16));
      }
      catch
      {
      throw new CodingException("Invalid authorization");
      }
    }

    /// <summary>
    /// Writes the UTF-8 bytes through a Rijndael encryptor with default settings and returns the
    /// cipher bytes as Base64. Any failure becomes CodingException("Encoding error").
    /// </summary>
    private string EncodeText(string value)
    {
    byte[]
      iv = FKey;
      try
      {
        if (FKey.Length != 16)
          throw new CodingException("Encoding error");

        UTF8Encoding encoding = new UTF8Encoding();
        System.Security.Cryptography.RijndaelManaged    rm = new System.Security.Cryptography.RijndaelManaged();
        System.Security.Cryptography.ICryptoTransform   encryptor = rm.CreateEncryptor(FKey, iv);
        MemoryStream                                    encodestream = new MemoryStream();
        System.Security.Cryptography.CryptoStream       csencode = new System.Security.Cryptography.CryptoStream(encodestream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
        
        byte[] plainbytes = encoding.GetBytes(value);
        csencode.Write(plainbytes, 0, plainbytes.Length);
        // FlushFinalBlock writes the padded last block; without it the output would be missing its
        // final block.
        csencode.FlushFinalBlock();
        byte[] encodebytes = encodestream.ToArray();
        return Convert.ToBase64String(encodebytes);
      }
      catch
      {
      throw new CodingException("Encoding error");
      }
    }
    
    /// <summary>
    /// The '~' prefix marks encoded text; Decode uses it to tell encoded values from plain ones.
    /// </summary>
    public string Encode(string value)
    {
      return "~" + EncodeText(value);
    }
    
    /// <summary>
    /// Decrypts a "~"-prefixed Base64 string. Any failure, including null or empty input, becomes
    /// CodingException("Decoding error").
    /// </summary>
    public string Decode(string value)
    {
    char[]    delims = new char[]{'\0', ' '};
    byte[]    encodebuffer,
              iv,
              plainbuffer;
    UTF8Encoding encoding;
    System.Security.Cryptography.RijndaelManaged                rm;
    System.Security.Cryptography.ICryptoTransform decryptor;
    MemoryStream decodestream;
    System.Security.Cryptography.CryptoStream   csdecode;

      try
      {
        // Base64 decoding runs before the prefix test. A value without '~' comes back unchanged
        // only when its text after the first character is still valid Base64; otherwise this
        // throws.
        encodebuffer = Convert.FromBase64String(value.Substring(1));
        if (FKey.Length != 16)
          throw new CodingException("Decoding error");
        
        iv = FKey;
        // The plaintext is never longer than the cipher text, so this buffer is large enough; the
        // unused tail stays zero.
        plainbuffer = new byte[encodebuffer.Length];
        if (value.Substring(0, 1) == "~")
        {
          encoding = new UTF8Encoding();
          rm = new System.Security.Cryptography.RijndaelManaged();
          decryptor = rm.CreateDecryptor(FKey, iv);
          decodestream = new MemoryStream(encodebuffer);
          csdecode = new System.Security.Cryptography.CryptoStream(decodestream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read);
          csdecode.Read(plainbuffer, 0, plainbuffer.Length);
        
          // Trimming removes the zero-filled tail but also removes trailing spaces that were part
          // of the original text.
          return encoding.GetString(plainbuffer).TrimEnd(delims);
        }
      }
      catch
      {
      throw new CodingException("Decoding error");
      }
      
    return value;
    }
  }
  #endregion

  #region Attributes
  /// <summary>
  /// Put on a TransportableClass to name its adapter type; GetAdapterType reads it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class TransportAdapterAttribute : Attribute
  {
    private Type FAdapter;

    public TransportAdapterAttribute(Type AdapterType) 
    {
      FAdapter = AdapterType;
    }

    public System.Type Adapter
    {
      get {return FAdapter;}
    }
  }

  /// <summary>
  /// Put on an adapter to name its TransportableClass type, the reverse link that
  /// GetTransportableClassType reads.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class TransportableClassAttribute : Attribute
  {
    private Type FTransportableClass;

    public TransportableClassAttribute(Type TransportableClassType) 
    {
      FTransportableClass = TransportableClassType;
    }

    public System.Type TransportableClass
    {
      get {return FTransportableClass;}
    }
  }
  #endregion

	#region IO functions
	public class Files
	{
		/// <summary>
		/// Creates the destination when needed and overwrites existing files. With Recursive it
		/// descends into each subdirectory under the same name.
		/// </summary>
		public static void CopyDirectory(DirectoryInfo SrcPath, DirectoryInfo DestPath, bool Recursive)
		{
			if (SrcPath == null) 
				throw new System.ArgumentNullException("SrcPath");
      if (DestPath == null) 
        throw new System.ArgumentNullException("DestPath");

      if (!DestPath.Exists)
      {
        // create the destination directory
        DestPath.Create();
      }
	       
      // copy all files
      foreach(FileInfo File in SrcPath.GetFiles())
        File.CopyTo(Path.Combine(DestPath.FullName, File.Name), true);

      // copy all folders within the given directory
      if (Recursive)
      {
        foreach(DirectoryInfo Directory in SrcPath.GetDirectories())
          CopyDirectory(Directory, new DirectoryInfo(Path.Combine(DestPath.FullName, Directory.Name)), Recursive);
      }
    }
    
    /// <summary>
    /// Returns the whole file as bytes, or null for a null or empty name, a missing file or any I/O
    /// error. The finally block closes the stream in every case.
    /// </summary>
    public static byte[] ReadBinaryFile(string FileName)
    {
      FileStream stream = null;

      try
      {
        if ((FileName == null) || (FileName.Length == 0))
          return null;

        // Open the file
        if (!File.Exists(FileName))
          return null;
          
        stream = new FileStream(FileName, FileMode.Open, FileAccess.Read);

        byte[] buffer = new byte[stream.Length];
        stream.Read(buffer, 0, buffer.Length);
        
        return buffer;
      }
      catch
      {
        return null;
      }
      finally
      {
        if (stream != null) stream.Close();
      }
    }
  }
	#endregion

	#region IniFile
	/// <summary>
	/// Keeps sections in order of appearance, with upper-cased section names and keys. Reads use
	/// only memory, and WriteString rewrites the whole file from memory.
	/// </summary>
	public class IniFile
	{
		#region Subclasses
		/// <summary>
		/// FKeyList can hold several values per key; RewriteIniFile writes only the first of them.
		/// </summary>
		private class Section
		{
			internal string FName;
			internal System.Collections.Specialized.NameValueCollection FKeyList;

			internal Section(string Name)
			{
				FName = Name.ToUpper();
				FKeyList = new System.Collections.Specialized.NameValueCollection();
			}
		}
		#endregion

		#region Private classes and functions
		private System.Collections.ArrayList FSections;
		private string FFileName;

		private IniFile()
		{
		}

		private System.Collections.Specialized.NameValueCollection AddSection(string Name)
		{
			Section _Section = new Section(Name);

			FSections.Add(_Section);
			return _Section.FKeyList;
		}

		/// <summary>
		/// Empty lines are dropped here, so SetStrings only sees lines with content.
		/// </summary>
		private void LoadValues(string FileName)
		{
      System.Collections.ArrayList t = new System.Collections.ArrayList();

			FileStream Stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				StreamReader _stream = new StreamReader(Stream, System.Text.Encoding.Default);
				string _s;

				do
				{
					_s = _stream.ReadLine();

					if ((_s != null) && (_s != ""))
						t.Add(_s);
				} 
				while (_s != null);
			}
			finally
			{
				Stream.Close();
			}

      SetStrings(t);
		}

		/// <summary>
		/// Lines starting with ';' are comments and are never stored, so they are lost when the
		/// file is rewritten. Key lines before the first section header are also ignored. A
		/// repeated header adds a second section, and lookups only reach the first.
		/// </summary>
		private void SetStrings(System.Collections.ArrayList List)
		{
			int	i;
			string s;
			System.Collections.Specialized.NameValueCollection _Section = null;

			for (i = 0; i < List.Count; i++)
			{
				s = (string)List[i];
				if (!s.StartsWith(";"))
				{
					if ((s.StartsWith("[")) && (s.EndsWith("]")))
						_Section = AddSection(s.Substring(1, s.Length-2));
					else
					{
						if (_Section != null) 
						{
							// Splits at the first '=' only, so "a = b=c" gives key A with value
							// "b=c"; a line without '=' is skipped.
							string[] _split = s.Split(new char[1]{'='}, 2);
							if (_split.Length == 2)
								_Section.Add(_split[0].Trim().ToUpper(), _split[1].Trim());
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the file attributes first, so deleting a read-only file doesn't fail, then writes
		/// every section and key in memory order.
		/// </summary>
		private void RewriteIniFile()
		{
			FileStream Stream = null;
			StreamWriter _stream = null;

			try
			{
				if (File.Exists(FFileName))
				{
					File.SetAttributes(FFileName, FileAttributes.Normal);
					File.Delete(FFileName);
				}

				Stream = new FileStream(FFileName, FileMode.Create, FileAccess.Write);
				_stream = new StreamWriter(Stream);

				for (int i = 0; i < FSections.Count; i++)
				{
					Section _Section = (Section)FSections[i];

					_stream.WriteLine("[" + _Section.FName + "]");

					for (int j = 0; j < _Section.FKeyList.Count; j++)
						_stream.WriteLine(_Section.FKeyList.Keys[j] + "=" + _Section.FKeyList.GetValues(j)[0]);
				}
			}
			finally
			{
				if (_stream != null) _stream.Close();
				if (Stream != null) Stream.Close();
			}
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Fills Strings with the key names of the first section that matches Name without regard
		/// to case. The list is left empty when no section matches.
		/// </summary>
		public void ReadSection(string Name, System.Collections.ArrayList Strings)
		{
			int _j;
			Section _Section;
			System.Collections.Specialized.NameValueCollection _SectionStrings;

			Strings.Clear();

			for (int i = 0; i < FSections.Count; i++)
			{
				_Section = (Section)FSections[i];

				if (Name.ToUpper().CompareTo(_Section.FName) == 0)
				{
					_SectionStrings = _Section.FKeyList;

					for (_j = 0; _j < _SectionStrings.Count; _j++)
						Strings.Add(_SectionStrings.Keys[_j]);

					break;
				}
			}
		}

		public void ReadSections(System.Collections.ArrayList Strings)
		{
			Strings.Clear();

			for (int i = 0; i < FSections.Count; i++)
				Strings.Add(((Section)FSections[i]).FName);
		}

		/// <summary>
		/// Adds one string array per key, the result of GetValues, not single strings.
		/// </summary>
		public void ReadSectionValues(string Name, System.Collections.ArrayList Strings)
		{
			int _j;
			Section _Section;
			System.Collections.Specialized.NameValueCollection _SectionStrings;

			Strings.Clear();

			for (int i = 0; i < FSections.Count; i++)
			{
				_Section = (Section)FSections[i];

				if (Name.ToUpper().CompareTo(_Section.FName) == 0)
				{
					_SectionStrings = _Section.FKeyList;

					for (_j = 0; _j < _SectionStrings.Count; _j++)
						Strings.Add(_SectionStrings.GetValues(_j));

					break;
				}
			}
		}

		/// <summary>
		/// Gives Default when the section or key is missing or the value is empty. The section name
		/// and key are upper-cased to match the stored form.
		/// </summary>
		public string ReadString(string Name, string Key, string Default)
		{
			string _Result =	Default;

			for (int i = 0; i < FSections.Count; i++)
			{
				Section _Section = (Section)FSections[i];

				if (Name.ToUpper().CompareTo(_Section.FName) == 0)
				{
					_Result = _Section.FKeyList[Key.ToUpper()];

					if ((_Result != null) && (_Result != ""))
						break;
					else
						_Result = Default;

					break;
				}
			}
			return _Result;
		}

		/// <summary>
		/// Updates the first matching section or appends a new one, then saves at once. Each call
		/// costs a full rewrite of the file.
		/// </summary>
		public void WriteString(string Name, string Key, string Value)
		{
			Section _Section = null;

			for (int i = 0; i < FSections.Count; i++)
			{
				Section __Section = (Section)FSections[i];

				if (Name.ToUpper().CompareTo(__Section.FName) == 0)
				{
					_Section = __Section;
					break;
				}
			}
			
			if (_Section == null)
			{
				_Section = new Section(Name);
				FSections.Add(_Section);
			}

			if (_Section.FKeyList[Key] != null)
				_Section.FKeyList[Key] = Value;
			else
				_Section.FKeyList.Add(Key, Value);

			RewriteIniFile();
		}
		#endregion

		/// <summary>
		/// The file must exist. Opening it throws for a missing file, and this constructor doesn't
		/// catch that exception.
		/// </summary>
		public IniFile(string FileName)
		{
			FSections = new System.Collections.ArrayList();
			FFileName = FileName;

			LoadValues(FileName);
		}
	}
	#endregion
	
	#region NetInfo
	public abstract class NetInfo
	{
		/// <summary>
		/// Resolves this machine's host name and joins every address DNS returns, IPv4 and IPv6
		/// alike, with single spaces; the result is "" when the list is empty.
		/// </summary>
		public static string GetIPAddress()
		{
			string result = "";
			string hostName = System.Net.Dns.GetHostName();

			System.Net.IPHostEntry iphostentry = System.Net.Dns.GetHostEntry(hostName);

			for (int index = 0; index < iphostentry.AddressList.Length; index++)
			{
				string ipaddress = iphostentry.AddressList[index].ToString();

				if (result.Length > 0)
					result += " ";

				result += ipaddress;
			}

			return result;
		}
	}
	#endregion
}
