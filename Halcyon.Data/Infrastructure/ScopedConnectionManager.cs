using System.Data.Common;

namespace Halcyon.Data.Infrastructure
{
	/// <summary>
	/// Hands out the current thread's ConnectionScope connection when one is open, else a
	/// connection of its own that it disposes with itself.
	/// </summary>
	public class ScopedConnectionManager<TConnection, TString>
		:
			ConnectionManagerBase<TConnection, TString>
		where
			TConnection : DbConnection, new()
		where
			TString : ConnectionStringBase, new()
		{
		private TConnection connection;

		public ScopedConnectionManager (TString connectionString, int connectionTimeout)
			: base (connectionString, connectionTimeout)
			{
			ShouldDisposeConnection = true;
			}

		protected override TConnection GetConnection (string connectionString)
			{
			if (ConnectionScope<TConnection, TString>.CurrentConnection != null)
				{
				return (ConnectionScope<TConnection, TString>.CurrentConnection);
				}
			if (this.connection == null)
				{
				this.connection = new TConnection ();
				this.connection.ConnectionString = connectionString;
				}
			return (this.connection);
			}

		protected override void DisposeConnection ()
			{
			if (this.connection != null)
				{
				this.connection.Dispose ();
				this.connection = null;
				}
			}
		}
}
