// Stand-in for Cassette's Cassette.Views.Bundles, which is not served on NuGet: it records, for
// the current request, the bundles and inline scripts a page asked for. Nothing renders them.
using System.Collections.Generic;
using System.Web;

namespace Cassette.Views
{
    public static class Bundles
    {
        public const string ReferencesKey = "Cassette.Views.Bundles.References";
        public const string InlineScriptsKey = "Cassette.Views.Bundles.InlineScripts";

        public static void Reference(string path)
        {
            Requested(ReferencesKey).Add(path);
        }

        public static void AddInlineScript(string script)
        {
            Requested(InlineScriptsKey).Add(script);
        }

        private static List<string> Requested(string key)
        {
            var items = HttpContext.Current.Items;
            if (!(items[key] is List<string> list))
                items[key] = list = new List<string>();
            return list;
        }
    }
}
