/*
 * Collects error records together with the machine context they occurred in, and converts them to
 * and from XML-serializable adapter objects for transport. Error holds a list of ErrorItem entries
 * plus code, module, computer, address, OS, user and database fields. Each Add or Insert stores an
 * item and calls Invalidate, which clears the OK flag and fills any missing machine fields.
 * CreateAdapter turns an Error into an ErrorAdapter whose Items array holds one ErrorItemAdapter
 * per item, and Assign(TransportAdapter, Error) rebuilds state from one. Protocol methods record
 * their own failures into the Error passed in, or rethrow when it is null.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

namespace bradeto.Lib.Classes
{
	#region ErrorAdapter
	//
	// ErrorAdapter
	//

	[XmlRoot( "item" )]
   
   public class ErrorItemAdapter : TransportAdapter
	{
		/// <summary>
		/// The XML element names are abbreviated; renaming any of them changes the serialized form
		/// that Assign on the receiving side reads.
		/// </summary>
		[XmlElement( IsNullable=false, ElementName="snd" )]
		public string Sender;

		[XmlElement( IsNullable=false, ElementName="prc" )]
		public string Procedure;

		[XmlElement( IsNullable=false, ElementName="msg" )]
		public string Message;

		[XmlElement( IsNullable=false, ElementName="ext" )]
		public string ExceptionType;

		[XmlElement( IsNullable=false, ElementName="exm" )]
		public string ExceptionMessage;

		[XmlElement( IsNullable=false, ElementName="stc" )]
		public string StackTrace;
		
		public ErrorItemAdapter()
		{
		}
	}

	/// <summary>
	/// Serialized under root "error", it carries the header fields of Error and its items as an
	/// "itms" array.
	/// </summary>
	[XmlRoot( "error" )]
   
   public class ErrorAdapter : TransportAdapter
	{
		#region Private members

		private ErrorItemAdapter[] FItems;

		#endregion

		#region Public members

		[XmlElement( IsNullable=false, ElementName="mod" )]
		public string Module;

		/// <summary>
		/// Written even when zero; Error.Assign treats a zero Code with no items as an OK record.
		/// </summary>
		[XmlElement( IsNullable=false, ElementName="cod" )]
		public int Code;

		[XmlElement( IsNullable=false, ElementName="cpn" )]
		public string Computer;

		[XmlElement( IsNullable=false, ElementName="ipa" )]
		public string IPAddress;

		[XmlElement( IsNullable=false, ElementName="sys" )]
		public string OperatingSystem;

		[XmlElement( IsNullable=false, ElementName="usr" )]
		public string UserName;

		[XmlElement( IsNullable=false, ElementName="dbu" )]
		public string DbUserName;

		[XmlElement( IsNullable=false, ElementName="dbk" )]
		public string DatabaseKey;

		/// <summary>
		/// The array serializes as an "itms" element wrapping one element per item. It stays null
		/// when the source Error had no items, because CreateAdapter only sets it when Count is
		/// above zero.
		/// </summary>
		[XmlArray( IsNullable=false, ElementName="itms" )]
		public ErrorItemAdapter[] Items
		{
			get { return FItems; }
			set { FItems = value; }
		}

		#endregion

		#region Construction

		public ErrorAdapter()
		{
		}

		#endregion
	}
	#endregion


	#region ErrorItem
	//
	// ErrorItem class
	//

	[XmlRoot( "item" )]
	[TransportAdapter( typeof( ErrorItemAdapter ) )]
	public class ErrorItem : TransportableClass
	{
		#region Private members

		/// <summary>
		/// Fields stay null until a constructor or Assign copies a non-null value; the public
		/// properties turn null into an empty string, so ToString can test Length without null
		/// checks.
		/// </summary>
		private string FSender = null;
		private string FProcedure = null;
		private string FMessage = null;
		private string FExceptionType = null;
		private string FExceptionMessage = null;
		private string FStackTrace = null;

		#endregion

		#region Construction

		/// <summary>
		/// Builds an item from a deserialized adapter by passing it to the base constructor.
		/// </summary>
		public ErrorItem(ErrorItemAdapter Adapter): base( Adapter ) {}

		/// <summary>
		/// Only the runtime type name of Sender is kept, not the object, so an item holds no
		/// reference to the caller.
		/// </summary>
		internal ErrorItem(object Sender, string Procedure)
		{
			if (Sender != null)
			{
				FSender = Sender.GetType().Name.ToString();
			}
			if (Procedure != null)
			{
				FProcedure = String.Copy(Procedure);
			}
		}

		/// <summary>
		/// Chained after the two-argument constructor, so Sender and Procedure are already set when
		/// the message is copied.
		/// </summary>
		internal ErrorItem(object Sender, string Procedure, string Message): this( Sender, Procedure )
		{
			if (Message != null)
			{
				FMessage = String.Copy(Message);
			}
		}

		/// <summary>
		/// Keeps only the outermost exception's type and stack trace. Each inner exception's
		/// message is appended after a CRLF, down the whole InnerException chain. Example: an outer
		/// "A" wrapping "B" wrapping "C" gives "A\r\nB\r\nC".
		/// </summary>
		internal ErrorItem(object Sender, string Procedure, Exception Except): this( Sender, Procedure )
		{
			if (Except != null)
			{
				FExceptionType = Except.GetType().Name.ToString();
				if (Except.Message != null)
				{
					FExceptionMessage = String.Copy(Except.Message);
				}
				Exception inner = Except.InnerException;
				while (inner != null)
				{
					if (inner.Message != null)
					{
						FExceptionMessage += "\r\n";
						FExceptionMessage += inner.Message;
					}
					inner = inner.InnerException;
				}
				if (Except.StackTrace != null)
				{
					FStackTrace = String.Copy(Except.StackTrace);
				}
			}
		}

		/// <summary>
		/// Chains through the exception constructor first, so the explicit Message is set after the
		/// exception fields without disturbing them.
		/// </summary>
		internal ErrorItem(object Sender, string Procedure, string Message, Exception Except): this( Sender, Procedure, Except )
		{
			if (Message != null)
			{
				FMessage = String.Copy(Message);
			}
		}

		/// <summary>
		/// Copy constructor used by Error.Assign(Error). Source must not be null, since its fields
		/// are read without a check; null fields stay null in the copy.
		/// </summary>
		internal ErrorItem(ErrorItem Source)
		{
			if (Source.FSender != null)
			{
				FSender = String.Copy(Source.FSender);
			}
			if (Source.FProcedure != null)
			{
				FProcedure = String.Copy(Source.FProcedure);
			}
			if (Source.FMessage != null)
			{
				FMessage = String.Copy(Source.FMessage);
			}
			if (Source.FExceptionType != null)
			{
				FExceptionType = String.Copy(Source.FExceptionType);
			}
			if (Source.FExceptionMessage != null)
			{
				FExceptionMessage = String.Copy(Source.FExceptionMessage);
			}
			if (Source.FStackTrace != null)
			{
				FStackTrace = String.Copy(Source.FStackTrace);
			}
		}

		#endregion

		#region Standard methods + properties

		/// <summary>
		/// Emits one labelled line per non-empty field in a fixed order, each ending with CRLF. An
		/// item with every field empty yields an empty string, and so does any exception during
		/// formatting.
		/// </summary>
		public override string ToString()
		{
			try
			{
				string s = "\r\n";
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (this.Sender.Length > 0)
				{
					sb.Append("Sender:            ");
					sb.Append(this.Sender);
					sb.Append(s);
				}
				if (this.Procedure.Length > 0)
				{
					sb.Append("Procedure:         ");
					sb.Append(this.Procedure);
					sb.Append(s);
				}
				if (this.Message.Length > 0)
				{
					sb.Append("Message:           ");
					sb.Append(this.Message);
					sb.Append(s);
				}
				if (this.ExceptionType.Length > 0)
				{
					sb.Append("Exception type:    ");
					sb.Append(this.ExceptionType);
					sb.Append(s);
				}
				if (this.ExceptionMessage.Length > 0)
				{
					sb.Append("Exception message: ");
					sb.Append(this.ExceptionMessage);
					sb.Append(s);
				}
				if (this.StackTrace.Length > 0)
				{
					sb.Append("Stack trace:       ");
					sb.Append(this.StackTrace);
					sb.Append(s);
				}
				return sb.ToString();
			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// Sender through StackTrace are read-only; only the constructors and Assign set the
		/// underlying fields.
		/// </summary>
		public string Sender
		{
			get
			{
				if (FSender == null)
				{
					return "";
				}
				else
				{
					return FSender;
				}
			}
		}
		public string Procedure
		{
			get
			{
				if (FProcedure == null)
				{
					return "";
				}
				else
				{
					return FProcedure;
				}
			}
		}
		public string Message
		{
			get
			{
				if (FMessage == null)
				{
					return "";
				}
				else
				{
					return FMessage;
				}
			}
		}
		public string ExceptionType
		{
			get
			{
				if (FExceptionType == null)
				{
					return "";
				}
				else
				{
					return FExceptionType;
				}
			}
		}
		public string ExceptionMessage
		{
			get
			{
				if (FExceptionMessage == null)
				{
					return "";
				}
				else
				{
					return FExceptionMessage;
				}
			}
		}
		public string StackTrace
		{
			get
			{
				if (FStackTrace == null)
				{
					return "";
				}
				else
				{
					return FStackTrace;
				}
			}
		}

		#endregion

		#region Protocol methods

		/// <summary>
		/// Null fields are left unset on the adapter, so XmlSerializer omits those elements rather
		/// than writing empty ones.
		/// </summary>
		public override TransportAdapter CreateAdapter( Error Error )
		{
			ErrorItemAdapter adapter;
			adapter = new ErrorItemAdapter();
			if (this.FSender != null)
			{
				adapter.Sender = String.Copy(this.FSender);
			}
			if (this.FProcedure != null)
			{
				adapter.Procedure = String.Copy(this.FProcedure);
			}
			if (this.FMessage != null)
			{
				adapter.Message = String.Copy(this.FMessage);
			}
			if (this.FExceptionType != null)
			{
				adapter.ExceptionType = String.Copy(this.FExceptionType);
			}
			if (this.FExceptionMessage != null)
			{
				adapter.ExceptionMessage = String.Copy(this.FExceptionMessage);
			}
			if (this.FStackTrace != null)
			{
				adapter.StackTrace = String.Copy(this.FStackTrace);
			}
			return adapter;
		}

		/// <summary>
		/// Only non-null adapter fields overwrite current values, so assigning onto an existing
		/// item keeps the fields the adapter lacks. On failure the exception is recorded into Error
		/// when one is given, and rethrown otherwise.
		/// </summary>
		public override void Assign( TransportAdapter Adapter, Error Error )
		{
			try
			{
				if (Adapter != null)
				{
					base.Assign( Adapter, Error );
					// Any other adapter type throws InvalidCastException here, which lands in the
					// catch below.
					ErrorItemAdapter adapter = (ErrorItemAdapter)Adapter;
					if (adapter.Sender != null)
					{
						FSender = String.Copy( adapter.Sender );
					}
					if (adapter.Procedure != null)
					{
						FProcedure = String.Copy( adapter.Procedure );
					}
					if (adapter.Message != null)
					{
						FMessage = String.Copy( adapter.Message );
					}
					if (adapter.ExceptionType != null)
					{
						FExceptionType = String.Copy( adapter.ExceptionType );
					}
					if (adapter.ExceptionMessage != null)
					{
						FExceptionMessage = String.Copy( adapter.ExceptionMessage );
					}
					if (adapter.StackTrace != null)
					{
						FStackTrace = String.Copy( adapter.StackTrace );
					}
				}
			}
			catch (Exception e)
			{
				if (Error != null)
				{
					Error.Add( this, "ErrorItemAdapter.Assign", "Error assigning transport adapter", e );
				}
				else
				{
					throw e;
				}
			}
		}

		#endregion
	}
	#endregion

	#region ErrorItemEnumerator
	/// <summary>
	/// Walks an Error by index. It reads Count and the indexer on every step rather than taking a
	/// snapshot, so items added during enumeration are visited.
	/// </summary>
	public class ErrorItemEnumerator: IEnumerator 
	{
		#region Private members

		private Error	FError;
		private int		FPosition = -1;

		#endregion

		#region Construction

		/// <summary>
		/// Starts before the first item, so the first MoveNext moves to index 0.
		/// </summary>
		internal ErrorItemEnumerator( Error Error )
		{
			Reset();
			FError = Error;
		}

		#endregion

		#region Protocol methods

		public void Reset()
		{ 
			FPosition = -1;
		}

		/// <summary>
		/// Returns null instead of throwing when read before the first MoveNext or past the end.
		/// </summary>
		public object Current
		{
			get
			{
				if (FPosition >= 0 && FPosition < FError.Count)
				{ 
					return FError[FPosition]; 
				}
				return null; 
			}
		}

		/// <summary>
		/// Example: with 2 items the position goes -1 to 0 to 1 with two true results; then 1 &gt;=
		/// 1 returns false and the position stays at 1. With zero items, -1 &gt;= -1 makes the
		/// first call return false.
		/// </summary>
		public bool MoveNext()
		{
			if (FPosition >= FError.Count - 1)
			{
				return false;
			}
			else
			{
				FPosition = FPosition + 1;
				return true;
			}
		}
		#endregion
	}
	
	#endregion

	#region
	//
	// Error class
	//
	[XmlRoot( "error" )]
	[TransportAdapter( typeof( ErrorAdapter ) )]
	public class Error : TransportableClass, IEnumerable
	{
		#region Private members

		/// <summary>
		/// FOK starts true and becomes false through Invalidate whenever an item is added or Code
		/// is set. Clear restores it, and Assign from an adapter recomputes it.
		/// </summary>
		private int			FCode = 0;
		private string		FModule = null;
		private string		FComputer = null;
		private string		FIPAddress = null;
		private string		FOperatingSystem = null;
		private string		FUserName = null;
		private string		FDbUserName = null;
		private string		FDatabaseKey = null;
		private bool    FOK = true;
		/// <summary>
		/// Created lazily by CheckItems, so Count, the indexer and Clear must all tolerate null.
		/// </summary>
		private ArrayList	        FItems = null;

		#endregion

		#region Construction
		public Error(ErrorAdapter Adapter): base( Adapter ) { }

		/// <summary>
		/// Copies Source including its Code. Source must not be null, because Error.Code is read
		/// before Assign checks for null.
		/// </summary>
		public Error( Error Error )
		{
			this.Assign( Error.Code, Error );
		}

		/// <summary>
		/// Leaves the record OK with no items until something is added.
		/// </summary>
		public Error(string Module)
		{
			this.FModule = Module;
		}
		#endregion

		#region Private methods
		
		/// <summary>
		/// Resets the OK flag, code, items and machine fields; Module and DatabaseKey survive a
		/// Clear.
		/// </summary>
		public void Clear()
		{
            if (this.FItems != null)
			{
				FItems.Clear();
			}
			this.FCode = 0;
			this.FComputer = null;
			this.FIPAddress = null;
			this.FOperatingSystem = null;
			this.FUserName = null;
			this.FDbUserName = null;
			this.FOK = true;
		}

		/// <summary>
		/// Sets the code through the field, so OK stays true even for a nonzero code, unlike
		/// setting it through the Code property.
		/// </summary>
		public void Init(int ErrCode)
		{
			Clear();
			FCode = ErrCode;
		}

		private void CheckItems()
		{
			if (this.FItems == null)
			{
				this.FItems = new ArrayList();
			}
		}

		/// <summary>
		/// Marks the record as failed and stamps machine context only into fields still null, so
		/// values copied from another Error are kept. If any lookup throws, the remaining null
		/// fields become empty strings, so later calls do not retry them.
		/// </summary>
		private void Invalidate()
		{
			this.FOK = false;
			try
			{
				if (this.FComputer == null)
				{
					this.FComputer = SystemInformation.ComputerName.ToString(); 
				}
				if (this.FIPAddress == null)
				{
					this.FIPAddress = NetInfo.GetIPAddress();
				}
				if (this.FUserName == null)
				{
					this.FUserName = Environment.UserName.ToString();
				}
				if (this.FOperatingSystem == null)
				{
					this.FOperatingSystem = Environment.OSVersion.Platform.ToString() + " " + Environment.OSVersion.Version.ToString();
				}
			}
			catch
			{
				if (this.FComputer == null) {this.FComputer = "";}
				if (this.FIPAddress == null) {this.FIPAddress = "";}
				if (this.FUserName == null) {this.FUserName = "";}
				if (this.FOperatingSystem == null) {this.FOperatingSystem = "";}
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Insert puts the new item at index 0, ahead of existing items in enumeration and
		/// ToString; Add appends at the end.
		/// </summary>
		public void Insert( object Sender, string Procedure )
		{
			this.CheckItems();
			this.FItems.Insert( 0, new ErrorItem( Sender, Procedure ) );
			this.Invalidate();
		}

		public void Insert( object Sender, string Procedure, string Message )
		{
			this.CheckItems();
			this.FItems.Insert( 0, new ErrorItem( Sender, Procedure, Message ) );
			this.Invalidate();
		}

		/// <summary>
		/// Does nothing when Except is null: no item is added and OK is unchanged. The overloads
		/// without an exception always add.
		/// </summary>
		public void Insert( object Sender, string Procedure, Exception Except )
		{
			if (Except != null)
			{
				this.CheckItems();
				this.FItems.Insert( 0, new ErrorItem( Sender, Procedure, Except ) );
				this.Invalidate();
			}
		}

		public void Insert( object Sender, string Procedure, string Message, Exception Except )
		{
			if (Except != null)
			{
				this.CheckItems();
				this.FItems.Insert( 0, new ErrorItem( Sender, Procedure, Message, Except ) );
				this.Invalidate();
			}
		}

		public void Add( object Sender, string Procedure )
		{
			this.CheckItems();
			this.FItems.Add( new ErrorItem( Sender, Procedure ) );
			this.Invalidate();
		}

		public void Add( object Sender, string Procedure, string Message )
		{
			this.CheckItems();
			this.FItems.Add( new ErrorItem( Sender, Procedure, Message ) );
			this.Invalidate();
		}

		public void Add( object Sender, string Procedure, Exception Except )
		{
			if (Except != null)
			{
				this.CheckItems();
				this.FItems.Add( new ErrorItem( Sender, Procedure, Except ) );
				this.Invalidate();
			}
		}

		public void Add( object Sender, string Procedure, string Message, Exception Except )
		{
			if (Except != null)
			{
				this.CheckItems();
				this.FItems.Add( new ErrorItem( Sender, Procedure, Message, Except ) );
				this.Invalidate();
			}
		}

		/// <summary>
		/// Deep-copies Source, with each item going through the ErrorItem copy constructor. OK is
		/// taken from Source rather than recomputed. A null Source leaves this Error cleared, with
		/// Module and DatabaseKey kept from before.
		/// </summary>
		public void Assign( Error Source )
		{
			this.Clear();
			if (Source != null)
			{
				if (Source.Count > 0)
				{
					this.CheckItems();
					for (int i = 0; i < Source.Count; i++)
					{
						this.FItems.Add( new ErrorItem( Source[i] ) );
					}
				}
				this.FCode = Source.FCode;
				if (Source.FModule != null)
				{
					this.FModule = String.Copy(Source.FModule);
				}
				if (Source.FComputer != null)
				{
					this.FComputer = String.Copy(Source.FComputer);
				}
				if (Source.FIPAddress != null)
				{
					this.FIPAddress = String.Copy(Source.FIPAddress);
				}
				if (Source.FOperatingSystem != null)
				{
					this.FOperatingSystem = String.Copy(Source.FOperatingSystem);
				}
				if (Source.FUserName != null)
				{
					this.FUserName = String.Copy(Source.FUserName);
				}
				if (Source.FDbUserName != null)
				{
					this.FDbUserName = String.Copy(Source.FDbUserName);
				}
				if (Source.FDatabaseKey != null)
				{
					this.FDatabaseKey = String.Copy(Source.FDatabaseKey);
				}
				this.FOK = Source.FOK;
			}
		}

		/// <summary>
		/// Code is written to the field after the copy, so OK keeps Source's value. Example:
		/// copying an OK Source with code 5 yields Code 5 but OK still true.
		/// </summary>
		public void Assign( int Code, Error Source )
		{
			this.Assign( Source );
			this.FCode = Code;
		}

		/// <summary>
		/// Only fills the database fields; a null ConnInfo or null members leave the existing
		/// values.
		/// </summary>
		public void Assign( ConnectionInfo ConnInfo )
		{
			if (ConnInfo != null)
			{
				if (ConnInfo.UserID != null)
				{
					FDbUserName = String.Copy( ConnInfo.UserID );
				}
				if (ConnInfo.DatabaseKey != null)
                {
					FDatabaseKey = String.Copy( ConnInfo.DatabaseKey );
				}
			}
		}

		/// <summary>
		/// Ignores empty strings as well as null, whereas Assign(ConnectionInfo) copies empty
		/// strings.
		/// </summary>
		public void Assign( string DbKey, string DbUser )
		{
			if (DbKey != null && DbKey.Length > 0)
			{
				FDatabaseKey = String.Copy( DbKey );
			}
			if (DbUser != null && DbUser.Length > 0)
			{
				FDbUserName = String.Copy( DbUser );
			}
		}
		#endregion
	
		#region Standard methods + properties
		
		public bool OK
		{
			get { return this.FOK; }
		}
		public string Module
		{
			get
			{
				if (FModule == null)
				{
					return "";
				}
				else
				{
					return FModule;
				}
			}
			set {this.FModule = value;}
		}

		/// <summary>
		/// Setting Code, even to 0, calls Invalidate, so OK becomes false and the machine fields
		/// are filled.
		/// </summary>
		public int Code
		{
			get { return this.FCode; }
			set 
			{ 
				this.FCode = value; 
				this.Invalidate();
			}
		}
	
		public int Count
		{
			get
			{
				if (this.FItems != null)
				{
					return this.FItems.Count;
				}
				else
				{
					return 0;
				}
			}
		}
		/// <summary>
		/// An out-of-range index or an absent list returns null instead of throwing.
		/// </summary>
		public ErrorItem this[ int Index ]
		{
			get
			{
				if (FItems != null && Index >= 0 && Index < FItems.Count)
				{
					return (ErrorItem)FItems[Index];
				}
				else
				{
					return null;
				}
			}
		}

		public string Computer
		{
			get
			{
				if (FComputer == null)
				{
					return "";
				}
				else
				{
					return FComputer;
				}
			}
		}
		
		public string IPAddress
		{
			get
			{
				if (FIPAddress == null)
				{
					return "";
				}
				else
				{
					return FIPAddress;
				}
			}
		}
		public string OperatingSystem
		{
			get
			{
				if (FOperatingSystem == null)
				{
					return "";
				}
				else
				{
					return FOperatingSystem;
				}
			}
		}
		public string UserName
		{
			get
			{
				if (FUserName == null)
				{
					return "";
				}
				else
				{
					return FUserName;
				}
			}
		}
		public string DbUserName
		{
			get
			{
				if (FDbUserName == null)
				{
					return "";
				}
				else
				{
					return FDbUserName;
				}
			}
		}
		public string DatabaseKey
		{
			get
			{
				if (FDatabaseKey == null)
				{
					return "";
				}
				else
				{
					return FDatabaseKey;
				}
			}
		}

		/// <summary>
		/// The Code line is always written; the other header lines appear only when non-empty.
		/// Items follow after a blank line, and each item's block is followed by an extra CRLF, so
		/// items are separated by blank lines.
		/// </summary>
		public override string ToString()
		{
            try
			{
 				string s = "\r\n";
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (this.Module.Length > 0)
				{
					sb.Append("Module:            ");
					sb.Append(this.Module);
					sb.Append(s);
				}
				sb.Append("Code:              ");
				sb.Append(this.Code);
				sb.Append(s);
				if (this.Computer.Length > 0)
				{
					sb.Append("Computer:          ");
					sb.Append(this.Computer);
					sb.Append(s);
				}
				if (this.IPAddress.Length > 0)
				{
					sb.Append("IP Adreess:        ");
					sb.Append(this.IPAddress);
					sb.Append(s);
				}
				if (this.OperatingSystem.Length > 0)
				{
					sb.Append("Operating system:  ");
					sb.Append(this.OperatingSystem);
					sb.Append(s);
				}
				if (this.UserName.Length > 0)
				{
					sb.Append("Username:          ");
					sb.Append(this.UserName);
					sb.Append(s);
				}
				if (this.DbUserName.Length > 0)
				{
					sb.Append("DB Username:       ");
					sb.Append(this.DbUserName);
					sb.Append(s);
				}
				if (this.DatabaseKey.Length > 0)
				{
					sb.Append("Database key:      ");
					sb.Append(this.FDatabaseKey);
					sb.Append(s);
				}
				if (this.Count > 0)
				{
					sb.Append(s);
					for (int i = 0; i < this.Count; i++)
					{
						sb.Append(this[ i ].ToString());
						sb.Append(s);
					}
				}
				return sb.ToString();
			}
			catch
			{
				return "";
			}
		}
		#endregion

		#region Protocol methods

		/// <summary>
		/// An OK record returns null, so no error is transported when nothing failed. Each item's
		/// adapter comes from its GetAdapter, passed the same Error.
		/// </summary>
		public override TransportAdapter CreateAdapter( Error Error )
		{
			if (FOK == true)
			{
				return null;
			}
			else
			{
				try
				{
					ErrorAdapter adapter;
					adapter = new ErrorAdapter();
					adapter.Code = this.FCode;
					if (this.FModule != null)
					{
						adapter.Module = String.Copy(this.FModule);
					}
					if (this.FComputer != null)
					{
						adapter.Computer = String.Copy(this.FComputer);
					}
					if (this.FIPAddress != null)
					{
						adapter.IPAddress = String.Copy(this.FIPAddress);
					}
					if (this.FOperatingSystem != null)
					{
						adapter.OperatingSystem = String.Copy(this.FOperatingSystem);
					}
					if (this.FUserName != null)
					{
						adapter.UserName = String.Copy(this.FUserName);
					}
					if (this.FDbUserName != null)
					{
						adapter.DbUserName = String.Copy(this.FDbUserName);
					}
					if (this.FDatabaseKey != null)
					{
						adapter.DatabaseKey = String.Copy(this.FDatabaseKey);
					}
					if (this.Count > 0)
					{
						ErrorItemAdapter[] itemAdapters =
							new ErrorItemAdapter[this.Count];
						for (int i = 0; i < this.Count; i++)
						{
							// The cast relies on each ErrorItem producing an ErrorItemAdapter.
							itemAdapters[i] = (ErrorItemAdapter)this[i].GetAdapter( Error );
						}
						adapter.Items = itemAdapters;
					}
					return adapter;
				}
				catch (Exception e)
				{
					if (Error != null)
					{
						Error.Add( this, "Error.GetAdapter", "Error creating transport adapter", e );
					}
					else
					{
						throw e;
					}
				}
			}
			// Reached only after the catch has recorded the failure into Error; the caller then
			// gets null.
			return null;
		}

		/// <summary>
		/// Merges onto the current state: header fields are overwritten only when present in the
		/// adapter, and items are appended to any existing ones rather than replacing them.
		/// </summary>
		public override void Assign( TransportAdapter Adapter, Error Error )
		{
			try
			{
				if (Adapter != null)
				{
					base.Assign( Adapter, Error );
					ErrorAdapter adapter = (ErrorAdapter)Adapter;
					this.FCode = adapter.Code;
					if (adapter.Module != null)
					{
						this.FModule = String.Copy( adapter.Module );
					}
					if (adapter.Computer != null)
					{
						this.FComputer = String.Copy( adapter.Computer );
					}
					if (adapter.IPAddress != null)
					{
						this.FIPAddress = String.Copy( adapter.IPAddress );
					}
					if (adapter.OperatingSystem != null)
					{
						this.FOperatingSystem = String.Copy( adapter.OperatingSystem );
					}
					if (adapter.UserName != null)
					{
						this.FUserName = String.Copy( adapter.UserName );
					}
					if (adapter.DbUserName != null)
					{
						this.FDbUserName = String.Copy( adapter.DbUserName );
					}
					if (adapter.DatabaseKey != null)
					{
						this.FDatabaseKey = String.Copy( adapter.DatabaseKey );
					}
					// Ensures FItems exists before its Count is read below, even when the adapter
					// has no items; the call inside the branch then finds it already created.
					this.CheckItems();
					if (adapter.Items != null && adapter.Items.Length > 0)
					{
						this.CheckItems();
						for (int i = 0; i < adapter.Items.Length; i++)
						{
							this.FItems.Add( new ErrorItem( adapter.Items[i] ) );
						}
					}
					// Recomputed from content rather than copied. Example: code 0 with an empty
					// itms array gives OK true, while code 0 with one item gives false.
					this.FOK = (this.FCode == 0) && (this.FItems.Count == 0);
				}
			}
			catch (Exception e)
			{
				if (Error != null)
				{
					Error.Add( this, "Error.Assign", "Error assigning transport adapter", e );
				}
				else
				{
					throw e;
				}
			}
		}

		#endregion

		#region IEnumerable

		/// <summary>
		/// Each call returns a fresh enumerator positioned before the first item.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new ErrorItemEnumerator( this );
		}

		#endregion
	}

	#endregion
}
