/*
 * Holds a client's user ID and database key and moves them to and from a ConnectionInfoAdapter.
 * CreateAdapter copies the set fields into a new adapter, and Assign copies the adapter's non-null
 * fields back after the base class's own Assign has run.
 */
using System;
using System.Xml.Serialization;

namespace bradeto.Lib.Classes
{
	#region ConnectionInfo
	//
	// ConnectionInfo class: the client's connection data, carried by its ConnectionInfoAdapter
	//

	[XmlRoot( "client" )]
	[TransportAdapter( typeof( ConnectionInfoAdapter ) )]
	public class ConnectionInfo : TransportableClass
	{
		#region Private members

		private string FUserID = null;
		private string FDatabaseKey = null;

		#endregion

		#region Construction

		public ConnectionInfo(ConnectionInfoAdapter Adapter): base( Adapter ) {}

		public ConnectionInfo( ConnectionInfo ConnInfo ): base( ConnInfo.GetAdapter( null ) ) {}

		#endregion

		#region Public members

		public string UserID
		{
			get { return FUserID; }
		}

		public string DatabaseKey
		{
			get { return FDatabaseKey; }
		}

		#endregion

		#region Protocol methods

		public override TransportAdapter CreateAdapter( Error Error )
		{
			ConnectionInfoAdapter adapter = new ConnectionInfoAdapter();
			if (this.FUserID != null)
			{
				adapter.UserID = String.Copy( this.FUserID );
			}
			if (this.FDatabaseKey != null)
			{
				adapter.DatabaseKey = String.Copy( this.FDatabaseKey );
			}
			return adapter;
		}

		public override void Assign( TransportAdapter Adapter, Error Error )
		{
			// A null adapter returns before base.Assign runs, so nothing changes.
			if (Adapter == null) return;

			base.Assign( Adapter, Error );
			ConnectionInfoAdapter adapter = (ConnectionInfoAdapter)Adapter;
			// A null value in the adapter leaves the current field as it is, so Assign never
			// clears a field back to null.
			if (adapter.UserID != null)
			{
				this.FUserID = String.Copy( adapter.UserID );
			}
			if (adapter.DatabaseKey != null)
			{
				this.FDatabaseKey = String.Copy( adapter.DatabaseKey );
			}
		}

		#endregion
	}
	#endregion
}
