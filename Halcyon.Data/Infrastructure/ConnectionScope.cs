using System;
using System.Data.Common;

namespace Halcyon.Data.Infrastructure
{
	/// <summary>
	/// Represents a thread-contained database connection.
	/// </summary>
	/// <typeparam name="TConnection">The type of the database connection.</typeparam>
	/// <typeparam name="TString">The type of the connection string.</typeparam>
	public class ConnectionScope<TConnection, TString>
		:
			IDisposable
		where
			TConnection : DbConnection, new()
		where
			TString : ConnectionStringBase, new()
		{

		#region Fields

		[ThreadStatic]
		private static ConnectionScope<TConnection, TString> currentScope;
		private TConnection connection;
		private bool disposed;

		#endregion
		#region Construction
		
		/// <summary>
		/// Initializes an instance with the default connection string and connection timeout.
		/// </summary>
		/// <returns>An instance of the <c>ConnectionScope</c> class.</returns>
		public ConnectionScope ()
			: this (new TString (), -1)
		{}

		/// <summary>
		/// Initializes an instance with the default connection string with the specified connection timeout.
		/// </summary>
		/// <param name="connectionTimeout">The connection timeout in integer seconds.</param>
		/// <returns>An instance of the <c>ConnectionScope</c> class.</returns>
		public ConnectionScope (int connectionTimeout)
			: this (new TString (), connectionTimeout)
			{}

		/// <summary>
		/// Initializes an instance with the specified connection string and connection timeout.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="connectionTimeout">The connection timeout in integer seconds.</param>
		/// <returns>An instance of the <c>ConnectionScope</c> class.</returns>
		public ConnectionScope (TString connectionString, int connectionTimeout)
			{
			disposed = false;
			// The field is per thread, so only an undisposed scope on this same thread blocks a
			// new one; a null or disposed scope lets construction go ahead.
			if (currentScope != null
					&& !currentScope.disposed)
				{
				throw new ApplicationException ("Multiple Instances Cannot Be Nested");
				}
			// The connection is opened before this scope is registered, so if Open throws,
			// currentScope keeps its earlier value.
			connection = new TConnection ();
			connection.ConnectionString = connectionString.ToString (connectionTimeout);
			try
				{
				connection.Open ();
				}
			catch
				{
				// No scope exists for the caller to dispose, so the connection is released here.
				connection.Dispose ();
				throw;
				}
			// Ended in an explicit Dispose, which must therefore run on this same thread.
			System.Threading.Thread.BeginThreadAffinity ();
			currentScope = this;
			}

		#endregion
		#region Properties

		/// <summary>
		/// Gets the connection of the current thread's scope, or <c>null</c> if there is none.
		/// </summary>
		public static TConnection CurrentConnection
			{
			get
				{
				if (currentScope == null)
					{
					return (default (TConnection));
					}
				return (currentScope.connection);
				}
			}

		#endregion
		#region IDisposable Implementation

		/// <summary>
		/// Disposes the scope.
		/// </summary>
		~ConnectionScope ()
			{
			Dispose (false);
			}

		/// <summary>
		/// Disposes the scope and closes the connection.
		/// </summary>
		public void Dispose ()
			{
			Dispose (true);
			GC.SuppressFinalize (this);
			}

		/// <summary>
		/// Disposes the scope and closes the connection.
		/// </summary>
		/// <param name="disposing">A flag indicating if the method was called explicitly.</param>
		protected virtual void Dispose (
			bool disposing)
			{
			if (!this.disposed)
				{
				if (disposing)
					{
					// Cleared first, so CurrentConnection on this thread returns null from here on
					// even if Close throws.
					currentScope = null;
					System.Threading.Thread.EndThreadAffinity ();
					connection.Close ();
					connection.Dispose ();
					connection = default (TConnection);
					}
				}
			// Also set when the finalizer runs, where the connection and thread affinity are left
			// untouched.
			this.disposed = true;
			}

		#endregion
		}
}
