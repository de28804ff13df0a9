/*
 * Runs the web portal as a separate process for integration tests and drives it over HTTP like a
 * browser. SiteFixture picks a free loopback port, gives the site its own repository copy, starts
 * it through scripts/site.sh and stops it on disposal. xUnit shares one SiteFixture across every
 * class in the "Site" collection. Browser keeps the last page's HTML and URL, which Post, Name and
 * Text all read, so a Get must come first. Send follows redirects itself and stores cookies
 * between requests, so sign-in state carries across calls on one Browser.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Security.Tests
{
    /// <summary>Starts the portal (scripts/site.sh) on a free loopback port with its own repository copy.</summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Chosen once per fixture and passed to site.sh as PORT on both start and stop, so both
        /// calls address the same instance.
        /// </summary>
        private readonly int mPort;

        public SiteFixture()
        {
            // Port and repository must be set before start, because Run(command) passes both to
            // the script.
            mPort = FreePort();
            Repository = TestRepository.Fresh();
            BaseUrl = "http://127.0.0.1:" + mPort + "/";
            Run("start");
        }

        /// <summary>
        /// Four directory levels above the test assembly's folder; used as the working directory
        /// for Run and as the base of Resource's file path.
        /// </summary>
        public static string Root { get; } = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SiteFixture).Assembly.Location), "../../../.."));

        public string BaseUrl { get; private set; }

        public string Repository { get; private set; }

        public Browser NewBrowser()
        {
            // Each browser starts with no cookies, so it is a fresh, signed-out visitor of the
            // shared site.
            return new Browser(BaseUrl);
        }

        public void Dispose()
        {
            // Stops the site started in the constructor; the assertion in Run fails disposal if
            // the script exits with a nonzero status.
            Run("stop");
        }

        /// <summary>
        /// Lets the operating system pick an unused loopback port by binding port 0, reads the port
        /// back and releases it so the site can bind it.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs a program in the repository's root; returns its output, ending in "exit N".</summary>
        public static string Run(string program, string arguments, params string[] variablesAndValues)
        {
            // Both streams are redirected so their text can be returned; UseShellExecute must be
            // false for redirection and for setting environment variables.
            ProcessStartInfo info = new ProcessStartInfo(program, arguments) { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // The variable list is read as name, value pairs: "PORT", "5000" sets PORT to 5000 for
            // the child process only.
            for (int i = 0; i < variablesAndValues.Length; i += 2)
            {
                info.EnvironmentVariables[variablesAndValues[i]] = variablesAndValues[i + 1];
            }
            using (Process process = Process.Start(info))
            {
                // Standard output comes first in the result, then standard error, then "exit " and
                // the code, e.g. "...exit 0".
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return output + "exit " + process.ExitCode;
            }
        }

        private void Run(string command)
        {
            // Runs the script through bash from the repository root with this fixture's port and
            // repository file.
            string output = Run("bash", "scripts/site.sh " + command, "PORT", mPort.ToString(), "VG_REPOSITORY", Repository);
            Assert.True(output.EndsWith("exit 0"), output);
        }
    }

    /// <summary>
    /// Ties the fixture to xUnit's "Site" collection: one SiteFixture is created before the first
    /// test of any class marked [Collection("Site")] and disposed after the last.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>A small browser: gets pages, posts their forms back with the hidden fields, keeps cookies.</summary>
    public class Browser
    {
        private readonly HttpClient mClient;

        // Cookies are kept here, not in a CookieContainer, which splits a value at its commas.
        private readonly Dictionary<string, string> mCookies = new Dictionary<string, string>();

        public Browser(string baseUrl)
        {
            // Handler cookies and automatic redirects are off; Send handles both so it can record
            // every Set-Cookie and the final URL.
            mClient = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri(baseUrl) };
            mClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
        }

        public string Html { get; private set; }

        public Uri Url { get; private set; }

        /// <summary>
        /// Returns the body of the final page after any redirects; the Accept-Language header is
        /// added only when one is given.
        /// </summary>
        public string Get(string path, string acceptLanguage = null)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, path);
            if (acceptLanguage != null)
            {
                request.Headers.Add("Accept-Language", acceptLanguage);
            }
            return Send(request);
        }

        /// <summary>
        /// Posts the page's form back: its hidden fields, then the given fields, each named by its
        /// control ID (the full name is found in the page) or by its full name. A link button is
        /// named as "@ID".
        /// </summary>
        public string Post(params string[] idsAndValues)
        {
            return Post(null, idsAndValues);
        }

        public string Post(Tuple<string, string, byte[]> file, params string[] idsAndValues)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Every hidden input, whatever its attribute order, is carried back with its
            // HTML-decoded value (empty when the tag has no value), as an ASP.NET postback needs
            // its view state and event fields.
            foreach (Match input in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                fields[Attribute(input.Value, "name")] = WebUtility.HtmlDecode(Attribute(input.Value, "value") ?? string.Empty);
            }
            for (int i = 0; i < idsAndValues.Length; i += 2)
            {
                // A link button posts back through __EVENTTARGET, so "@lnkLogOut" sets that field
                // to the control's full name.
                if (idsAndValues[i].StartsWith("@"))
                {
                    fields["__EVENTTARGET"] = Name(idsAndValues[i].Substring(1));
                }
                else
                {
                    // Names starting with "__" or holding "$" are already full form names and are
                    // used as given; any other is looked up with Name. Given fields overwrite
                    // hidden ones of the same name, e.g. an explicit "__EVENTTARGET".
                    fields[idsAndValues[i].StartsWith("__") || idsAndValues[i].Contains("$") ? idsAndValues[i] : Name(idsAndValues[i])] = idsAndValues[i + 1];
                }
            }
            // Posts back to the page last loaded, as the form's own postback does.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Url);
            if (file == null)
            {
                request.Content = new FormUrlEncodedContent(fields);
            }
            else
            {
                // With a file the form goes as multipart: the tuple holds the control ID, the file
                // name and the bytes.
                MultipartFormDataContent content = new MultipartFormDataContent();
                foreach (KeyValuePair<string, string> field in fields)
                {
                    content.Add(new StringContent(field.Value), field.Key);
                }
                content.Add(new ByteArrayContent(file.Item3), Name(file.Item1), file.Item2);
                request.Content = content;
            }
            return Send(request);
        }

        /// <summary>A text of ControlResource.resx, as the site shows it.</summary>
        public static string Resource(string key)
        {
            // Reloads the file on each call and takes the first data entry with that name; First
            // throws if the key is absent.
            return System.Xml.Linq.XDocument.Load(Path.Combine(SiteFixture.Root, "WebPortal/src/App_GlobalResources/ControlResource.resx")).Root.Elements("data").First(d => (string)d.Attribute("name") == key).Element("value").Value;
        }

        /// <summary>The full form name of a control, from its ID.</summary>
        public string Name(string id)
        {
            // Finds the first name attribute, or __doPostBack argument in plain or &#39; form,
            // whose value ends with "$" and the ID; e.g. for txtUserName it returns
            // ctl00$Main$txtUserName out of name="ctl00$Main$txtUserName". A bare ID with no
            // container prefix is not found.
            Match match = Regex.Match(Html, "(?:name=\"|__doPostBack\\(&#39;|__doPostBack\\(')([^\"'&]*[$]" + Regex.Escape(id) + ")[\"'&]");
            // The assertion makes Name also a check that a control is on the page.
            Assert.True(match.Success, "no control " + id + " in " + Url);
            return match.Groups[1].Value;
        }

        public string Cookie(string name)
        {
            string value;
            // Null when the site never set the cookie or has expired it.
            return mCookies.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>Sets a cookie, as the site or another browser could have left it.</summary>
        public void SetCookie(string name, string value)
        {
            // Sent with every later request until the site replaces or expires it.
            mCookies[name] = value;
        }

        /// <summary>The text of the element with the given ID suffix, tags removed.</summary>
        public string Text(string id)
        {
            // Takes the first element whose id ends with the suffix and its content up to the
            // first closing tag of any element, so "a<b>b</b>c" gives "ab". Null when no id
            // matches.
            Match match = Regex.Match(Html, "id=\"[^\"]*" + Regex.Escape(id) + "\"[^>]*>(.*?)</", RegexOptions.Singleline);
            return match.Success ? WebUtility.HtmlDecode(Regex.Replace(match.Groups[1].Value, "<[^>]*>", string.Empty)).Trim() : null;
        }

        private static string Attribute(string tag, string name)
        {
            // The leading whitespace keeps "name" from matching inside another attribute such as
            // data-name; only double-quoted values are found.
            Match match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return match.Success ? match.Groups[1].Value : null;
        }

        private string Send(HttpRequestMessage request)
        {
            // Each pass sends the request, stores its cookies and either returns the page or
            // builds the next GET.
            for (int redirects = 0; ; redirects++)
            {
                // Built from the stored cookies on each hop, so cookies set by a redirect response
                // go with the next request.
                request.Headers.Add("Cookie", string.Join("; ", mCookies.Select(c => c.Key + "=" + c.Value)));
                HttpResponseMessage response = mClient.SendAsync(request).Result;
                IEnumerable<string> setCookies;
                foreach (string setCookie in response.Headers.TryGetValues("Set-Cookie", out setCookies) ? setCookies : new string[0])
                {
                    // Only the first part, name=value, is kept, split at its first '=' so the
                    // value may itself hold '='; an Expires date not later than now removes the
                    // cookie.
                    string[] parts = setCookie.Split(';');
                    int equals = parts[0].IndexOf('=');
                    Match expires = Regex.Match(setCookie, "expires=([^;]*)", RegexOptions.IgnoreCase);
                    mCookies.Remove(parts[0].Substring(0, equals));
                    if (!expires.Success || DateTime.Parse(expires.Groups[1].Value) > DateTime.Now)
                    {
                        mCookies[parts[0].Substring(0, equals)] = parts[0].Substring(equals + 1);
                    }
                }
                // Relative request paths are resolved against the base address, so Url always
                // holds an absolute address.
                Url = request.RequestUri.IsAbsoluteUri ? request.RequestUri : new Uri(mClient.BaseAddress, request.RequestUri);
                // Ten redirects are followed; if the eleventh response redirects again, its own
                // body becomes Html.
                if (response.Headers.Location == null || redirects == 10)
                {
                    Html = response.Content.ReadAsStringAsync().Result;
                    return Html;
                }
                // Every redirect is followed with a GET to the Location resolved against the
                // current URL, whatever the first method was.
                request = new HttpRequestMessage(HttpMethod.Get, new Uri(Url, response.Headers.Location));
            }
        }
    }
}
