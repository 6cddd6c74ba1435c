/*
 * Runs the website as a shared xUnit fixture for tests in the "website" collection and gives those
 * tests a cookie-keeping HTTP client to drive it. Site launches the start script, polls the logon
 * page until it answers, and terminates the process on dispose. Browser sends GETs and form POSTs
 * to Site.Address and wraps each response as a Page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Backend.Tests.Support;
using Xunit;

namespace Backend.Tests.Website
{
    /// <summary>
    /// The website started with the README's start command (its own build skipped, the tests'
    /// build made it), on the default ports, and stopped with the tests.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public const string Address = "http://127.0.0.1:8080";
        public const string Production = "TiscbzqNW0yefwobLD1OXw";
        private readonly Process start;

        public Site()
        {
            var info = new ProcessStartInfo("bash", "start.sh") { UseShellExecute = false, WorkingDirectory = StandIn.Root };
            info.EnvironmentVariables["NO_BUILD"] = "1";
            start = Process.Start(info);
            // Polls every half second; a refused connection is swallowed only while the
            // three-minute deadline is open and the script is still running, otherwise it escapes
            // and fails the fixture.
            for (var deadline = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
            {
                try
                {
                    if (new Browser().Get("/Account/LogOn").Status == HttpStatusCode.OK)
                        return;
                }
                catch (HttpRequestException) when (DateTime.Now < deadline && !start.HasExited) { }
            }
        }

        public void Dispose()
        {
            // Sends SIGTERM to the script and waits for kill itself to finish, then gives the
            // script up to 30 seconds to exit.
            Process.Start("kill", "-TERM " + start.Id).WaitForExit();
            start.WaitForExit(30000);
        }
    }

    [CollectionDefinition("website")]
    public class WebsiteCollection : ICollectionFixture<Site> { }

    /// <summary>
    /// One visitor of the site: keeps its cookies and follows redirects.
    /// </summary>
    public class Browser
    {
        private readonly HttpClient client;
        public readonly CookieContainer Cookies = new CookieContainer();

        public Browser()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri(Site.Address), Timeout = TimeSpan.FromSeconds(60) };
        }

        public class Page
        {
            public HttpStatusCode Status;
            public string Path;
            public string Body;
        }

        public Page Get(string path)
        {
            return Read(client.GetAsync(path).GetAwaiter().GetResult());
        }

        public Page Post(string path, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            // Fields alternate name and value, so ("a","1","b","2") becomes a=1&b=2; an odd count
            // throws on the last index.
            for (int i = 0; i < fields.Length; i += 2)
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return Read(client.PostAsync(path, new FormUrlEncodedContent(form)).GetAwaiter().GetResult());
        }

        public Page SignOn(string password = "operator1")
        {
            return Post("/Account/LogOn", "DeviceId", Site.Production, "UserName", "operator", "Password", password, "RememberMe", "false");
        }

        private static Page Read(HttpResponseMessage response)
        {
            // RequestMessage reflects the last request after any redirects, so Path is where the
            // visitor landed.
            return new Page { Status = response.StatusCode, Path = response.RequestMessage.RequestUri.PathAndQuery, Body = response.Content.ReadAsStringAsync().Result };
        }

        public static string Text(string body, string id)
        {
            // Captures the text between the tag holding this id and the next '<', so nested markup
            // yields only the text before it; returns null when nothing matches.
            var match = Regex.Match(body, "id=\"" + id + "\"[^>]*>([^<]*)<");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value.Trim()) : null;
        }
    }
}
