namespace Halcyon.Mvc.Helpers
{
    using System;
    using System.Web;

    /// <summary>
    /// This class defines and implements a cookie helper class
    /// to simplify reading and writing cookies.
    /// </summary>
    public static class CookieHelper
    {
        /// <summary>
        /// Reads a value from the users cookie.
        /// </summary>
        /// <param name="key">The cookie key.</param>
        /// <returns></returns>
        public static string ReadValue(string key)
        {
            // A missing cookie gives null.
            return ReadValue(key, null);
        }

        /// <summary>
        /// Reads a value from the users cookie.
        /// </summary>
        /// <param name="key">The cookie key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Invalid Key;key</exception>
        public static string ReadValue(string key, string defaultValue)
        {
            // An empty key throws before any read. Reads HttpContext.Current, so it only works
            // while a request is being handled.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Invalid Key", "key");
            }

            HttpCookie cookie = HttpContext.Current.Request.Cookies[key];

            // A cookie that is present but has an empty value returns the empty string, not the
            // default.
            if (cookie != null)
            {
                return cookie.Value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Writes a value to the users cookie.
        /// </summary>
        /// <param name="key">The cookie key.</param>
        /// <param name="value">The cookie value.</param>
        public static void WriteValue(string key, string value)
        {
            // The default lifetime is one year from local server time at the moment of writing.
            WriteValue(key, value, DateTime.Now.AddYears(1));
        }

        /// <summary>
        /// Writes a value to the users cookie.
        /// </summary>
        /// <param name="key">The cookie key.</param>
        /// <param name="value">The cookie value.</param>
        /// <param name="expiration">The cookie expiration date.</param>
        /// <exception cref="System.ArgumentException">Invalid Key;key</exception>
        /// <exception cref="System.ArgumentException">Invalid Value;value</exception>
        public static void WriteValue(string key, string value, DateTime expiration)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Invalid Key", "key");
            }

            // Empty values are refused, so this cannot be used to blank out a cookie.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Invalid Value", "value");
            }

            HttpCookie cookie;

            cookie = new HttpCookie(key);
            cookie.Value = value;
            cookie.Expires = expiration;

            // Set replaces any cookie of the same name already on this response, so the last write
            // in a request wins.
            HttpContext.Current.Response.Cookies.Set(cookie);
        }
    }
}
