/*
 * Holds error codes as integer constants grouped in blocks. Each block has a private base that is
 * a multiple of 1000 above 10000000, and its codes are the base plus 1, 2, 3 and so on.
 */
namespace bradeto.Lib.Classes
{
	/// <summary>
	/// Abstract and holding only constants, so it cannot be instantiated directly and serves only
	/// to group the codes.
	/// </summary>
	public abstract class LibErrorCodes
	{
		// 10000000 Unspecific
		private const int baseUnspecific = 10000000;
		/// <summary>
		/// A new code takes the next free offset in its block. Offsets above 999 would run into the
		/// next block's base.
		/// </summary>
		public const int Unknown = baseUnspecific + 1;				// 10000001 Unknown
		public const int General = baseUnspecific + 2;				// 10000002 General
		public const int Exception = baseUnspecific + 3;			// 10000003 Exception
		
		// 10001000 TransportBasic
		private const int baseTransport = 10001000;
		/// <summary>
		/// Serialization, deserialization and empty input each have separate stream and string
		/// codes.
		/// </summary>
		public const int StreamSerializationFailed = baseTransport + 1;		// 10001001 StreamSerializationFailed
		public const int StringSerializationFailed = baseTransport + 2;		// 10001002 StringSerializationFailed
		public const int StreamDeserializationFailed = baseTransport + 3;	// 10001003 StreamDeserializationFailed
		public const int StringDeserializationFailed = baseTransport + 4;	// 10001004 StringDeserializationFailed
		public const int StreamToDeserializeIsEmpty = baseTransport + 5;	// 10001005 StreamToDeserializeIsEmpty
		public const int StringToDeserializeIsEmpty = baseTransport + 6;	// 10001006 StringToDeserializeIsEmpty

		// 10002000 Database Connection
		private const int baseDbConnection = 10002000;
		public const int GetListOfDatabasesFailed = baseDbConnection + 1;	// 10002001 GetListOfDatabasesFailed
		public const int OpenConnectionFailed = baseDbConnection + 2;		// 10002002 OpenConnectionFailed
		public const int LoadObjectFromIDFailed = baseDbConnection + 3;		// 10002003 LoadObjectFromIDFailed
		public const int LoadObjectListFailed = baseDbConnection + 4;		// 10002004 LoadObjectListFailed
		public const int NoUserRights = baseDbConnection + 5;				// 10002005 NoUserRights

		// 10003000 ServerConnection
		private const int baseServerConnection = 10003000;
		/// <summary>
		/// Following the same pattern, a new group would start at a base of 10004000.
		/// </summary>
		public const int ServerCallFailed = baseServerConnection + 1;		// 10003001 ServerCallFailed
		public const int InvalidServerDispatchID = baseServerConnection + 2;// 10003002 InvalidServerDispatchID
		public const int ProcessServerCallFailed = baseServerConnection + 3;// 10003003 ProcessServerCallFailed
		public const int ProcessAspxPageFailed = baseServerConnection + 4;	// 10003004 ProcessAspxPageFailed
	}
}
