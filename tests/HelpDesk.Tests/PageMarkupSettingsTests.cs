// Page markup a user can read, pages S, through the running site: the administrator's General
// Settings › Default Closed Periods keeps its period dialog hidden until a period's Edit opens it, and the dialog
// holds the Begin and End pickers, each after its caption, with the period's dates and its Save; Request Settings'
// specified assignee, kept in a hidden box, is chosen through the users' pop-up beside its box and saved.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageMarkupSettingsTests
    {
        static PageMarkupSettingsTests() { Use(); }

        [Fact]
        public void ClosedPeriodEditOpensItsDialogWithTheCaptionedDates()
        {
            DateTime begin = new DateTime(2040, 1, 1, 8, 0, 0).AddDays(new Random().Next(0, 20000)), end = begin.AddDays(2);
            Db("INSERT INTO suspend (sys_suspend_begin, sys_suspend_end) VALUES (@b, @e)", new SqlParameter("@b", begin), new SqlParameter("@e", end));
            SiteClient c = SiteClient.Analyst();
            c.Get(SignInTests.ScriptTarget(c.Html));
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            c.PostBack("UltraWebToolbar1", Regex.Match(c.Html, "ids\\['GeneralSettings'\\] = '([0-9_]+)'").Groups[1].Value);
            c.Get(SiteClient.Link(c.Html, "SysGlobalCP.aspx"));

            // The dialog's own content: each picker after its caption, then its Save; hidden until the code opens it.
            string dialog = "<div id=\"dialogCPInfo\" style=\"{0}[^\"]*\"[^>]*>(?:(?!<div id=).)*Begin <input id=\"dialogCPInfo_dateStart\"[^>]*{1}[^>]*>"
                + "(?:(?!<div id=).)*End <input id=\"dialogCPInfo_dateEnd\"[^>]*{2}[^>]*>(?:(?!<div id=).)*<input type=\"image\" name=\"dialogCPInfo\\$btnCPSave\"[^>]*alt=\"Save\"";
            Assert.Matches(new Regex(string.Format(dialog, "display:none", "", ""), RegexOptions.Singleline), c.Html);

            Match edit = Regex.Match(c.Html, "<td>" + Regex.Escape(begin.ToShortDateString()) + "</td><td>" + Regex.Escape(end.ToShortDateString())
                + "</td><td>\\s*<input type=\"image\" name=\"([^\"]+btnEditCPListPre)\"");
            Assert.True(edit.Success, "the period is not listed with its Edit: " + c.Html);
            c.Post(null, edit.Groups[1].Value);
            Assert.Matches(new Regex(string.Format(dialog, "(?!display:none)", "value=\"" + begin.ToString("yyyy-MM-ddTHH:mm") + "\"",
                "value=\"" + end.ToString("yyyy-MM-ddTHH:mm") + "\""), RegexOptions.Singleline), c.Html);
        }

        [Fact]
        public void RequestSettingsSpecifiedAssigneeIsChosenInTheUsersPopupAndSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysReq.aspx");
            var page = SelectPopupTests.Read(c);
            c.Get(SelectPopupTests.Open(page, SelectPopupTests.Script(c.Html, "selectuser('textAssgnSpf')")));
            var chosen = SelectPopupTests.HandBack(page, SelectPopupTests.Read(c), "document.getElementById('RadListBoxDestination').options.add({ text: 'Admin', value: 'Admin' }); handback();");
            Assert.Equal("Admin", chosen["sys_assignedtoH"][1]);
            try
            {
                SelectPopupTests.Save(c, page, chosen, new Dictionary<string, string>(), "imgSave");
                Assert.Equal("Admin", Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appautopopulateassignedtospec'"));
            }
            finally { PageMarkupTests.Set("SysReq.aspx", "sys_assignedtoH", ""); }
        }
    }
}
