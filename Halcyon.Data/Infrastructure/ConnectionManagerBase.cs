using System;
using System.Data.Common;

namespace Halcyon.Data.Infrastructure
{
	/// <summary>
	/// Provides a base for connection managers.
	/// </summary>
	/// <typeparam name="TConnection">The type of the database connection.</typeparam>
	/// <typeparam name="TString">The type of the connection string.</typeparam>
	public abstract class ConnectionManagerBase<TConnection, TString>
		:
			IDisposable
		where
			TConnection : DbConnection, new()
		where
			TString : ConnectionStringBase, new()
		{

		#region Fields

		private TString connectionString;
		private int connectionTimeout;
		private bool shouldDisposeConnection;

		#endregion
		#region Construction

		/// <summary>
		/// Initializes an instance of the <c>ConnectionManagerBase</c> class using the default
		/// connection timeout.
		/// </summary>
		public ConnectionManagerBase()
			: this (new TString(), -1)
			{}

		/// <summary>
		/// Initializes an instance of the <c>ConnectionManagerBase</c> class using
		/// the specified connection timeout.
		/// </summary>
		/// <param name="connectionTimeout">The connection timeout, in seconds.</param>
		public ConnectionManagerBase(int connectionTimeout)
			: this (new TString(), connectionTimeout)
			{}

		/// <summary>
		/// Constructs a new instance of the <c>ConnectionManagerBase</c> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="connectionTimeout">The connection timeout, in seconds.</param>
		public ConnectionManagerBase(TString connectionString, int connectionTimeout)
			{
			this.connectionString = connectionString;
			this.connectionTimeout = connectionTimeout;
			// Off by default, so Dispose leaves the connection alone unless a subclass turns this
			// on.
			ShouldDisposeConnection = false;
			}

		#endregion
		#region Properties

		/// <summary>
		/// Gets the database connection.
		/// </summary>
		public TConnection Connection 
			{
			// Each read renders the connection string again with the stored timeout and passes it
			// to GetConnection, so whether the same connection comes back each time depends on the
			// subclass.
			get { return (GetConnection (this.connectionString.ToString (this.connectionTimeout))); }
			}

		/// <summary>
		/// Gets the database connection string.
		/// </summary>
		public string ConnectionString 
			{
			// The timeout is passed as stored, including the -1 set by the constructors that take
			// none; how it appears in the string is up to the connection string type.
			get { return (this.connectionString.ToString (this.connectionTimeout)); }
			}

		/// <summary>
		/// Gets the connection timeout, in seconds.
		/// </summary>
		public int ConnectionTimeout 
			{
			get { return (this.connectionTimeout); }
			}

		/// <summary>
		/// Gets/sets if the connection should be disposed.
		/// </summary>
		protected internal bool ShouldDisposeConnection 
			{
			get 
				{
				return (shouldDisposeConnection);
				}
			set 
				{
				shouldDisposeConnection = value;
				}
			}

		#endregion
		#region Methods

		/// <summary>
		/// Disposes the connection.
		/// </summary>
		protected abstract void DisposeConnection ();

		/// <summary>
		/// Gets the database connection using the specified connection string.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <returns>An instance of <typeparamref name="TConnection"/>.</returns>
		protected abstract TConnection GetConnection (string connectionString);

		#endregion
		#region IDisposable Implementation

		private bool disposed = false;

		/// <summary>
		/// Disposes the connection.
		/// </summary>
		~ConnectionManagerBase()
			{
			// From the finalizer only the disposed flag is set; DisposeConnection runs only from
			// an explicit Dispose, because other managed objects may already be finalized.
			Dispose (false);
			}

		/// <summary>
		/// Disposes the connection manager and the connection.
		/// </summary>
		public void Dispose()
			{
			Dispose (true);
			// Explicit disposal has done all the work, so the finalizer is skipped.
			GC.SuppressFinalize (this);
			}

		/// <summary>
		/// Disposes the connection manager and the connection.
		/// </summary>
		/// <param name="disposing">A flag indicating if the method was called explicitly.</param>
		protected virtual void Dispose (
			bool disposing)
			{
			if (!this.disposed)
				{
				if (disposing)
					{
					if (ShouldDisposeConnection)
						{
						DisposeConnection ();
						}
					}
				}
			// Set even when nothing was released, so any later call, explicit or from the
			// finalizer, does nothing.
			this.disposed = true;
			}

		#endregion
		}
}
