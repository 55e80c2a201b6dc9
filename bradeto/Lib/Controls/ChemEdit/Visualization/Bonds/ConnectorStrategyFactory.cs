namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Summary description for ConnectorStrategyFactory.
	/// </summary>
	internal sealed class ConnectorStrategyFactory
	{
		#region The factory
		/// <summary>
		/// Returns the strategy to decorate bonds.
		/// </summary>
		public static IConnectorStrategy Strategy
		{
			get {return strategy;}
		}

		/// <summary>
		/// Singleton constructor.
		/// </summary>
		private ConnectorStrategyFactory()
		{
		}
		#endregion

		#region Attributes
		/// <summary>
		/// One StandardConnectorStrategy is created at type initialization and shared by every
		/// caller. The private constructor prevents instances of the factory.
		/// </summary>
		private static IConnectorStrategy strategy = new StandardConnectorStrategy();
		#endregion
	}
}
