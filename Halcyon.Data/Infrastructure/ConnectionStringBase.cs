namespace Halcyon.Data.Infrastructure
{
	/// <summary>
	/// A named connection string that renders itself for a given connection timeout.
	/// </summary>
	public abstract class ConnectionStringBase
		{
		/// <summary>
		/// Gets the name the connection string is read under from configuration.
		/// </summary>
		public string Name
			{
			get { return (GetConnectionStringName ()); }
			}

		/// <summary>
		/// Renders the connection string; a negative timeout keeps the configured one.
		/// </summary>
		public string ToString (int connectionTimeout)
			{
			return (GetConnectionString (connectionTimeout));
			}

		public override string ToString ()
			{
			return (GetConnectionString (-1));
			}

		protected abstract string GetConnectionString (int connectionTimeout);

		protected abstract string GetConnectionStringName ();

		protected abstract string GetDatabaseName ();

		/// <summary>
		/// Reads from the table; gives an empty string on success, else the errors.
		/// </summary>
		public abstract string TestConnection (string tableName, int connectionTimeout);
		}
}
