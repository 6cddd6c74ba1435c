using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Cassette.Views;

namespace Halcyon.Mvc.Helpers
{
	/// <summary>
	/// This class provides helper extension methods for dealing with scripts.
	/// </summary>
	public static class ScriptHelper
	{
		/// <summary>
		/// This function inserts the specified culture script.
		/// </summary>
		public static void CultureRef()
		{
			// Needs HttpContext.Current, so this only works during a request. The file lookup
			// checks the physical disk on every call.
			var culture = CultureInfo.CurrentCulture;
			const string scriptPath = @"~/Scripts/globalize/cultures/globalize.culture.{0}.js";

			// first try culture name
			// then two letter ISO name alias
			var scriptName = string.Format (scriptPath, "en-US");
			if (File.Exists (HttpContext.Current.Server.MapPath (string.Format (scriptPath, culture.Name)))) {
				scriptName = string.Format (scriptPath, culture.Name);
			} else if (File.Exists (HttpContext.Current.Server.MapPath (string.Format (scriptPath, culture.TwoLetterISOLanguageName)))) {
				scriptName = string.Format (scriptPath, culture.TwoLetterISOLanguageName);
			}

			// Globalize.culture always gets the full culture name, even when a fallback file was
			// referenced.
			Bundles.Reference (scriptName);
			Bundles.AddInlineScript (string.Format("Globalize.culture(\"{0}\");", culture.Name));
		}

		/// <summary>
		/// This function inserts the specified culture script.
		/// </summary>
		/// <param name="helper">This parameter is not used.</param>
		/// <returns>Returns a string containing the script tags.</returns>
		public static IHtmlString CultureScript(this UrlHelper helper)
		{
			var culture = CultureInfo.CurrentCulture;
			const string scriptPath = @"~/scripts/globalize/cultures/globalize.culture.{0}.js";

			// first try culture name
			// then two letter ISO name alias
			var scriptName = string.Format (scriptPath, "en-US");
			if (File.Exists (HttpContext.Current.Server.MapPath (string.Format(scriptPath, culture.Name)))) {
				scriptName = string.Format(scriptPath, culture.Name);
			}
			else if (File.Exists (HttpContext.Current.Server.MapPath(string.Format(scriptPath, culture.TwoLetterISOLanguageName)))) {
				scriptName = string.Format(scriptPath, culture.TwoLetterISOLanguageName);
			}

			// The first tag loads the culture file and the second activates the current culture by
			// its full name.
			const string template =
"<script src=\"{0}\" type=\"text/javascript\"></script>\n<script type=\"text/javascript\">Globalize.culture(\"{1}\");</script>";

			return new HtmlString(string.Format(template, helper.Content(scriptName), culture.Name));
		}

		/// <summary>
		/// This function inserts the specified Layout script.
		/// </summary>
		/// <param name="helper">This parameter is not used.</param>
		/// <param name="layout">The name of the view.</param>
		/// <returns>Returns a string containing the script tag.</returns>
		public static IHtmlString LayoutScript(this UrlHelper helper, string layout)
		{
			// A layout named "Main" maps to ~/Scripts/Views/Shared/Main.js.
			var scriptName = string.Format("~/Scripts/Views/Shared/{0}.js", layout);

			if (File.Exists(HttpContext.Current.Server.MapPath(scriptName)))
			{
				return new HtmlString(string.Format(
					@"<script src=""{0}"" type=""text/javascript""></script>", 
					helper.Content(scriptName)));
			}
			// Null when the file is absent, which Razor renders as nothing.
			return null;
		}

		/// <summary>
		/// This function inserts the specified View script.
		/// </summary>
		/// <param name="helper">This parameter is not used.</param>
		/// <returns>Returns a string containing the script tag.</returns>
		public static IHtmlString ViewScript(this UrlHelper helper)
		{
			// Built from the current route, so controller "Home" and action "Index" give
			// ~/Scripts/Views/Home/Index.js.
			var scriptName = string.Format("~/Scripts/Views/{0}/{1}.js",
				helper.RequestContext.RouteData.Values["controller"],
				helper.RequestContext.RouteData.Values["action"]);

			if (File.Exists(HttpContext.Current.Server.MapPath(scriptName)))
			{
				return new HtmlString(string.Format(
					@"<script src=""{0}"" type=""text/javascript""></script>", 
					helper.Content(scriptName)));
			}
			return null;
		}
	}
}
