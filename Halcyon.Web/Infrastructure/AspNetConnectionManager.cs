/*
 * Caches one open connection per request in HttpContext.Items, keyed by text from the connection
 * string plus the context's hex hash code, the suffix that the end-of-request disposal module
 * matches. GetConnection returns an active ConnectionScope's connection if there is one, otherwise
 * it opens and caches one on first use. DisposeConnection removes and disposes the cached
 * connection.
 */
using System;
using System.Data.Common;
using System.Web;
using Halcyon.Data.Infrastructure;
namespace Halcyon.Web.Infrastructure {
    public class AspNetConnectionManager<TConnection, TString> : ConnectionManagerBase<TConnection, TString> where TConnection : DbConnection, new()
                                                                                                             where TString : ConnectionStringBase, new() {
        private string key;
        /// <summary>
        /// This lock belongs to one instance, so it serialises only calls through this manager and
        /// not through other managers that build the same key.
        /// </summary>
        private object lockObject;
        public AspNetConnectionManager() : this(new TString(), -1) { }
        public AspNetConnectionManager(int connectionTimeout) : this(new TString(), connectionTimeout) { }
        public AspNetConnectionManager(TString connectionString, int connectionTimeout) : base(connectionString, connectionTimeout) {
            if (HttpContext.Current == null)
                throw new Exception("AspNetConnectionManager Can Only Be Used In An Http Context");
            var providerString = connectionString.ToString(connectionTimeout);
            // Takes the text after the last dot of the provider string, trims any trailing ']' and
            // appends the hex context hash; for example "A.B]" with hash 2a gives "B2a". With no
            // dot, LastIndexOf returns -1 and the whole string is kept.
            key = providerString.Substring(providerString.LastIndexOf('.') + 1).TrimEnd(']') + HttpContext.Current.GetHashCode().ToString("x");
            lockObject = new object();
        }
        protected override void DisposeConnection() {
            lock (lockObject)
                if (HttpContext.Current.Items.Contains(key)) {
                    var connection = HttpContext.Current.Items[key] as DbConnection;
                    HttpContext.Current.Items.Remove(key);
                    connection.Dispose();
                }
        }
        protected override TConnection GetConnection(string connectionString) {
            lock (lockObject) {
                if (ConnectionScope<TConnection, TString>.CurrentConnection != null)
                    return ConnectionScope<TConnection, TString>.CurrentConnection;
                if (!HttpContext.Current.Items.Contains(key)) {
                    var connection = new TConnection();
                    connection.ConnectionString = connectionString;
                    connection.Open();
                    HttpContext.Current.Items.Add(key, connection);
                }
                return HttpContext.Current.Items[key] as TConnection;
            }
        }
    }
}
