// Sign-in through the real pages of the running site (./run.sh test starts it at http://127.0.0.1:8080/):
// an analyst reaches the request list, an end user reaches the end-user home, a wrong password is refused.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace HelpDesk.Tests
{
    public class SignInTests
    {
        private static readonly Uri Site = new Uri(Environment.GetEnvironmentVariable("HELPDESK_URL") ?? "http://127.0.0.1:8080/");

        private static HttpClient NewClient()
        {
            HttpClient c = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true }) { BaseAddress = Site };
            c.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
            return c;
        }

        private static string Get(HttpClient c, string url, out Uri final)
        {
            HttpResponseMessage r = c.GetAsync(url).Result;
            final = r.RequestMessage.RequestUri;
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The value of the first src/href attribute that contains the given page name.</summary>
        private static string Link(string html, string page)
        {
            Match m = Regex.Match(html, "(?:src|href)=\"([^\"]*" + Regex.Escape(page) + "[^\"]*)\"", RegexOptions.IgnoreCase);
            Assert.True(m.Success, "no link to " + page + " in: " + html);
            return HttpUtility.HtmlDecode(m.Groups[1].Value);
        }

        /// <summary>Fills the page's sign-in form (hidden fields such as __VIEWSTATE as served) and clicks its image button.</summary>
        private static string SignIn(HttpClient c, string loginUrl, string user, string pwd, out Uri final)
        {
            Uri page;
            string html = Get(c, loginUrl, out page);
            var fields = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = m.Value;
                string name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
                if (name == null) continue;
                if (type == "hidden") fields.Add(new KeyValuePair<string, string>(name, Attr(tag, "value") ?? ""));
                else if (type == "password") fields.Add(new KeyValuePair<string, string>(name, pwd));
                else if (type == "text") fields.Add(new KeyValuePair<string, string>(name, user));
                else if (type == "image") { fields.Add(new KeyValuePair<string, string>(name + ".x", "5")); fields.Add(new KeyValuePair<string, string>(name + ".y", "5")); }
            }
            Assert.Contains(fields, f => f.Key == "__VIEWSTATE");
            Match action = Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            Uri target = new Uri(page, HttpUtility.HtmlDecode(action.Groups[1].Value));
            HttpResponseMessage r = c.PostAsync(target, new FormUrlEncodedContent(fields)).Result;
            final = r.RequestMessage.RequestUri;
            return r.Content.ReadAsStringAsync().Result;
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>The address the sign-in transfer page sends the browser to (its script sets location.href).</summary>
        private static string ScriptTarget(string html)
        {
            Match m = Regex.Match(html, "var url = \"([^\"]*)\"");
            Assert.True(m.Success, "no onward address in: " + html);
            return Regex.Unescape(m.Groups[1].Value);
        }

        [Fact]
        public void AnalystSignsInAndSeesRequestList()
        {
            HttpClient c = NewClient();
            Uri final;
            string html = Get(c, "login.aspx", out final);
            html = Get(c, Link(html, "LoginList.aspx"), out final);
            string html2 = SignIn(c, Link(html, "LoginUser.aspx"), "admin", "admin", out final);
            if (final.AbsolutePath.EndsWith("UtlImpSampleData.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // First run of a fresh install: the sample-data page offers to go on without importing.
                Match back = Regex.Match(html2, "href=\"([^\"]*LoginUserTrans\\.aspx\\?sampleimported=true[^\"]*)\"");
                Assert.True(back.Success, "the sample-data page offers no way on");
                html2 = Get(c, HttpUtility.HtmlDecode(back.Groups[1].Value), out final);
            }
            Assert.EndsWith("LoginUserTrans.aspx", final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            string next = ScriptTarget(html2);
            Assert.StartsWith("Analyst.aspx", next);
            html = Get(c, next, out final);
            html = Get(c, Link(html, "AnalystMenu.aspx"), out final);
            html = Get(c, Link(html, "Analyst_Home.aspx"), out final);
            Assert.EndsWith("UserRequest.aspx", final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("tblReq", html);
        }

        [Fact]
        public void EndUserSignsInAndReachesHome()
        {
            HttpClient c = NewClient();
            Uri final;
            string html = Get(c, "login.aspx?form=enduser", out final);
            html = SignIn(c, Link(html, "LoginEUser.aspx"), "enduser", "enduser", out final);
            Assert.EndsWith("LoginEUserTrans.aspx", final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            string next = ScriptTarget(html);
            Assert.StartsWith("EUser.aspx", next);
            html = Get(c, next, out final);
            Get(c, Link(html, "EUserHome.aspx"), out final);
            Assert.DoesNotContain("Trn2Login", final.AbsolutePath);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            HttpClient c = NewClient();
            Uri final;
            string html = SignIn(c, "LoginUser.aspx?form=&brand=", "admin", "wrong", out final);
            Assert.EndsWith("LoginUser.aspx", final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("Your username / password was not valid.", html);
        }
    }
}
