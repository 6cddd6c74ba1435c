/*
 * Disposes and removes, when each request ends, every DbConnection kept in HttpContext.Items under
 * a string key ending in the context's hex hash code. EndRequest calls the static
 * DisposeConnection, which can also be called directly.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Web;

namespace Halcyon.Web.HttpModules {
    public class AspNetObjectContextDisposalModule : IHttpModule {
        public void Init(HttpApplication context) {
            context.EndRequest += new EventHandler(EndOfHttpRequest);
        }
        public void Dispose() {
        }
        void EndOfHttpRequest(object sender, EventArgs e) {
            DisposeConnection();
        }
        public static void DisposeConnection() {
            if (HttpContext.Current == null)
                throw new InvalidOperationException("DisposeConection Can Only Be Used In An Http Context");
            var hash = HttpContext.Current.GetHashCode().ToString("x");
            // ToList snapshots the matching keys so that Remove inside the loop doesn't disturb
            // the enumeration.
            foreach (var key in HttpContext.Current.Items.Keys.OfType<string>().Where(k => k.EndsWith(hash)).ToList()) {
                var connection = HttpContext.Current.Items[key] as DbConnection;
                if (connection != null)
                    connection.Dispose();
                HttpContext.Current.Items.Remove(key);
            }
        }
    }
}
