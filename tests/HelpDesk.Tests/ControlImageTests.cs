// The control library's controls and the site's images through the running site: a dialog opened in the browser keeps
// its message after the post.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ControlImageTests
    {
        static ControlImageTests() { Database.Use(); }

        [Fact]
        public void DialogOpenedInTheBrowserShowsItsMessageAfterThePost()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibProblemStatus.aspx");
            // The Add button opens the dialog by its style; the form's submit hands the dialog's state to the post.
            var run = PageScriptTests.Node(PageScriptTests.Page(c), null, "addPre(); WebForm_OnSubmit();");
            c.Post(new Dictionary<string, string> { { "dialogInfo_clientState", (string)run.Of("dialogInfo_clientState", "value") } }, "dialogInfo$btnUpdate");
            Assert.Contains("Status cannot be empty", c.Html);
            Assert.DoesNotMatch("id=\"dialogInfo\"[^>]*display:none", c.Html);
        }
    }
}
