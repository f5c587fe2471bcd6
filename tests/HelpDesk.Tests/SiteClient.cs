// A browser for the tests: one signed-in session on the running site (./run.sh test starts it at
// http://127.0.0.1:8080/, HELPDESK_URL overrides), which reads pages and posts their forms back.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// The site tests share one database and the service; they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HelpDesk.Tests
{
    public class SiteClient
    {
        public static readonly Uri Site = new Uri(Environment.GetEnvironmentVariable("HELPDESK_URL") ?? "http://127.0.0.1:8080/");

        public readonly HttpClient Http;
        /// <summary>The address of the last page read (after redirects).</summary>
        public Uri Final;
        /// <summary>The last page read.</summary>
        public string Html;

        public SiteClient()
        {
            Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true }) { BaseAddress = Site };
            Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
        }

        /// <summary>A session signed in as the analyst admin/admin, past the first-run sample-data page.</summary>
        public static SiteClient Analyst()
        {
            SiteClient c = new SiteClient();
            c.SignIn("LoginUser.aspx?form=&brand=", "admin", "admin");
            if (c.Final.AbsolutePath.EndsWith("UtlImpSampleData.aspx", StringComparison.OrdinalIgnoreCase))
            {
                Match back = Regex.Match(c.Html, "href=\"([^\"]*LoginUserTrans\\.aspx\\?sampleimported=true[^\"]*)\"");
                Assert.True(back.Success, "the sample-data page offers no way on");
                c.Get(HttpUtility.HtmlDecode(back.Groups[1].Value));
            }
            Assert.EndsWith("LoginUserTrans.aspx", c.Final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            return c;
        }

        /// <summary>A session signed in as the end user enduser/enduser.</summary>
        public static SiteClient EndUser()
        {
            SiteClient c = new SiteClient();
            c.Get("login.aspx?form=enduser");
            c.SignIn(Link(c.Html, "LoginEUser.aspx"), "enduser", "enduser");
            Assert.EndsWith("LoginEUserTrans.aspx", c.Final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            return c;
        }

        /// <summary>Form values from name, value pairs.</summary>
        public static Dictionary<string, string> Values(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        public string Get(string url)
        {
            HttpResponseMessage r = Http.GetAsync(url).Result;
            Final = r.RequestMessage.RequestUri;
            Html = r.Content.ReadAsStringAsync().Result;
            return Html;
        }

        /// <summary>The value of the first src/href attribute that contains the given page name.</summary>
        public static string Link(string html, string page)
        {
            Match m = Regex.Match(html, "(?:src|href)=\"([^\"]*" + Regex.Escape(page) + "[^\"]*)\"", RegexOptions.IgnoreCase);
            Assert.True(m.Success, "no link to " + page + " in: " + html);
            return HttpUtility.HtmlDecode(m.Groups[1].Value);
        }

        public static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>
        /// The fields the last page's form posts as served: hidden, text, password and textarea fields, checked boxes
        /// and radios, and the selected option of each list (no buttons).
        /// </summary>
        public Dictionary<string, string> Fields()
        {
            var fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
                if (name == null || type == "submit" || type == "image" || type == "button" || type == "file") continue;
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "\\schecked", RegexOptions.IgnoreCase)) continue;
                fields[name] = Attr(tag, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "<textarea([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name != null) fields[name] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            }
            foreach (Match m in Regex.Matches(Html, "<select([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name == null) continue;
                Match opt = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*>", RegexOptions.IgnoreCase);
                if (!opt.Success) opt = Regex.Match(m.Groups[2].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
                if (opt.Success) fields[name] = Attr(opt.Value, "value") ?? "";
            }
            return fields;
        }

        /// <summary>
        /// Posts the last page's form back with the given values over the served ones. A value set to null drops that
        /// field. An image button's name is posted as its click (name.x, name.y); any other button's name with its value.
        /// </summary>
        public string Post(IDictionary<string, string> values = null, string button = null)
        {
            var fields = Fields();
            if (values != null)
                foreach (var kv in values)
                    if (kv.Value == null) fields.Remove(kv.Key); else fields[kv.Key] = kv.Value;
            var list = new List<KeyValuePair<string, string>>(fields);
            if (button != null)
            {
                Match b = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(button) + "\"[^>]*>", RegexOptions.IgnoreCase);
                if (b.Success && (Attr(b.Value, "type") ?? "").ToLower() == "image")
                {
                    list.Add(new KeyValuePair<string, string>(button + ".x", "5"));
                    list.Add(new KeyValuePair<string, string>(button + ".y", "5"));
                }
                else list.Add(new KeyValuePair<string, string>(button, b.Success ? Attr(b.Value, "value") ?? "" : ""));
            }
            Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            Uri target = new Uri(Final, HttpUtility.HtmlDecode(action.Groups[1].Value));
            // Encoded here: Mono's FormUrlEncodedContent takes no value longer than 65519 characters (a large view state).
            var body = new System.Text.StringBuilder();
            foreach (var kv in list)
                body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(kv.Key)).Append('=').Append(HttpUtility.UrlEncode(kv.Value));
            HttpResponseMessage r = Http.PostAsync(target, new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
            Final = r.RequestMessage.RequestUri;
            Html = r.Content.ReadAsStringAsync().Result;
            return Html;
        }

        /// <summary>Posts the form back as a control's event would (__EVENTTARGET / __EVENTARGUMENT).</summary>
        public string PostBack(string target, string argument = "", IDictionary<string, string> values = null)
        {
            var v = new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", argument } };
            if (values != null) foreach (var kv in values) v[kv.Key] = kv.Value;
            return Post(v);
        }

        /// <summary>Fills the page's sign-in form (its text and password boxes) and clicks its image button.</summary>
        public string SignIn(string loginUrl, string user, string pwd)
        {
            Get(loginUrl);
            var values = new Dictionary<string, string>();
            string button = null;
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name"), type = (Attr(m.Value, "type") ?? "text").ToLower();
                if (name == null) continue;
                if (type == "password") values[name] = pwd;
                else if (type == "text") values[name] = user;
                else if (type == "image") button = name;
            }
            Assert.Contains("__VIEWSTATE", Html);
            return Post(values, button);
        }
    }
}
