// The control library's grids, drop-downs and dialog window built as a page builds them, rendered
// through the page life cycle, and posted back the way ASP.NET posts a form back (view state plus the
// control's posted field; ASP.NET takes a request carrying __VIEWSTATE in its query string as a post back).
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Xunit;

/// <summary>
/// Each test hands a static method to InSite, which runs it in the site's application domain. That
/// method builds the controls, renders them in a TestPage through Run, RunInSession or RunPost, and
/// for a post back builds fresh controls with the same IDs and posts the hidden state of the
/// earlier response, so each request gets its own control instances as a page does.
/// </summary>
public class ControlTests
{
    // A page that adds its controls to its form in Init (as its designer part does; the 039 controls need
    // the page's ScriptManager) and runs its Page_Load (given IsPostBack).
    class TestPage : Page
    {
        /// <summary>
        /// Ctrls are placed in the form at Init; Load, when set, runs after the page's own load
        /// with IsPostBack, so a test can bind only on the first request.
        /// </summary>
        public Control[] Ctrls; public Action<bool> Load;
        public TestPage() { AppRelativeVirtualPath = "~/Test.aspx"; }
        /// <summary>
        /// The ScriptManager goes in ahead of the test's controls, and all of them are added before
        /// base.OnInit raises the page's Init event.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            var form = new HtmlForm { ID = "form1" };
            Controls.Add(form);
            form.Controls.Add(new ScriptManager { ID = "ScriptManager1" });
            foreach (var c in Ctrls) form.Controls.Add(c);
            base.OnInit(e);
        }
        protected override void OnLoad(EventArgs e) { base.OnLoad(e); Load?.Invoke(IsPostBack); }
    }

    // The pages run in an application domain of their own carrying the data an ASP.NET host gives a site's
    // domain (its root and virtual path), so the web configuration they load stays out of the other tests.
    static readonly Lazy<Site> Host = new Lazy<Site>(() =>
    {
        // Built once, on the first InSite. The folder of mscorlib serves as the install folder,
        // and CreateInstanceAndUnwrap returns a proxy to a Site created in the new domain, since
        // Site derives from MarshalByRefObject.
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        var d = AppDomain.CreateDomain("Site", null, new AppDomainSetup { ApplicationBase = dir });
        d.SetData(".appDomain", "*"); d.SetData(".appPath", dir); d.SetData(".appVPath", "/");
        d.SetData(".hostingVirtualPath", "/"); d.SetData(".hostingInstallDir", Path.GetDirectoryName(typeof(object).Assembly.Location));
        return (Site)d.CreateInstanceAndUnwrap(typeof(Site).Assembly.FullName, typeof(Site).FullName);
    });

    public class Site : MarshalByRefObject
    {
        /// <summary>
        /// Runs inside the site's domain. A failure comes back as the exception's text, a plain
        /// string that crosses domains, and null means the test passed.
        /// </summary>
        public string Run(Action test)
        {
            try { test(); return null; }
            catch (Exception e) { return e.ToString(); }
        }
    }

    static void InSite(Action test)
    {
        // The remote failure's text, stack trace included, is rethrown as an xUnit failure in the
        // test's own domain.
        string failure = Host.Value.Run(test);
        if (failure != null) throw new Xunit.Sdk.XunitException(failure);
    }

    static string Run(Action<bool> load, string post, params Control[] ctrls) { return RunInSession(null, load, post, ctrls); }

    /// <summary>
    /// post is a query string, not a form body: null makes a first request, while a string from
    /// PostOf carries __VIEWSTATE and so makes a post back. The page renders into sw.
    /// HttpContext.Current is set for the controls that read it and cleared in finally, so a failed
    /// run leaves no context behind. A session, when given, lets several runs share its items.
    /// </summary>
    static string RunInSession(System.Web.SessionState.IHttpSessionState session, Action<bool> load, string post, params Control[] ctrls)
    {
        var sw = new StringWriter();
        var ctx = new HttpContext(new HttpRequest("Test.aspx", "http://127.0.0.1/Test.aspx", post ?? ""), new HttpResponse(sw));
        if (session != null) System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(ctx, session);
        HttpContext.Current = ctx;
        try { ((IHttpHandler)new TestPage { Ctrls = ctrls, Load = load }).ProcessRequest(ctx); }
        finally { HttpContext.Current = null; }
        return sw.ToString();
    }

    // The form post of a rendered page: its hidden state fields plus the given field.
    static string PostOf(string html, string name, string value)
    {
        // Starts with the given field, then adds each hidden field named __ and capitals,
        // HTML-decoding the rendered value before URL-encoding it: PostOf(html, "cboSite", "S2")
        // gives cboSite=S2&__VIEWSTATE=... The pattern needs type, name, id and value in that
        // order; a field written otherwise is left out.
        string q = name + "=" + HttpUtility.UrlEncode(value);
        foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            q += "&" + m.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(m.Groups[2].Value));
        return q;
    }

    // A form post as a browser sends one (the controls that read Request.Form see its fields).
    class FormPost : System.Web.Hosting.SimpleWorkerRequest
    {
        /// <summary>
        /// Reports POST with a form-urlencoded body of the given length, preloaded whole, so
        /// Request.Form parses the fields.
        /// </summary>
        readonly byte[] body;
        public FormPost(string form, TextWriter output) : base("Test.aspx", "", output) { body = System.Text.Encoding.UTF8.GetBytes(form); }
        public override string GetHttpVerbName() { return "POST"; }
        public override string GetKnownRequestHeader(int index)
        {
            if (index == HeaderContentType) return "application/x-www-form-urlencoded";
            if (index == HeaderContentLength) return body.Length.ToString();
            return base.GetKnownRequestHeader(index);
        }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
    }

    static string RunPost(string form, params Control[] ctrls)
    {
        var sw = new StringWriter();
        var ctx = new HttpContext(new FormPost(form, sw));
        HttpContext.Current = ctx;
        // Flush pushes the buffered response through the worker request into sw before it is read.
        try { ((IHttpHandler)new TestPage { Ctrls = ctrls }).ProcessRequest(ctx); ctx.Response.Flush(); }
        finally { HttpContext.Current = null; }
        return sw.ToString();
    }

    static DataSet Sites()
    {
        var t = new DataTable();
        t.Columns.Add("sys_siteid"); t.Columns.Add("sys_site_name");
        // The second name holds an ampersand, so the tests can check that rendered text is
        // HTML-encoded as Branch &amp; Depot.
        t.Rows.Add("S1", "Head Office"); t.Rows.Add("S2", "Branch & Depot");
        var ds = new DataSet(); ds.Tables.Add(t);
        return ds;
    }

    [Fact]
    public void UltraWebGridRendersBoundRows() { InSite(UltraWebGridPage); }

    static void UltraWebGridPage()
    {
        var grid = new Infragistics.WebUI.UltraWebGrid.UltraWebGrid("dgSites");
        string html = Run(pb => { grid.DataSource = Sites(); grid.DataBind(); }, null, grid);
        // With no columns set, the header shows the field name itself, sys_site_name.
        Assert.Contains("<th>sys_site_name</th>", html);
        Assert.Contains("<td>Head Office</td>", html);
        Assert.Contains("<td>Branch &amp; Depot</td>", html);
    }

    [Fact]
    public void WebComboRendersItemsAndPostBackSelectsRow() { InSite(WebComboPage); }

    static void WebComboPage()
    {
        Func<Infragistics.WebUI.WebCombo.WebCombo> make = () => new Infragistics.WebUI.WebCombo.WebCombo { ID = "cboSite", DataValueField = "sys_siteid", DataTextField = "sys_site_name" };
        var combo = make();
        // Rows are bound only on the first request.
        string html = Run(pb => { if (!pb) { combo.DataSource = Sites(); combo.DataBind(); } }, null, combo);
        Assert.Contains(">Branch &amp; Depot</option>", html);

        // The browser posts the chosen option's value; the rows come back from view state.
        string option = HttpUtility.HtmlDecode(Regex.Match(html, "<option value=\"([^\"]*)\">Branch").Groups[1].Value);
        // A fresh combo with the same ID reads the posted option; with no Load its rows come from
        // view state. The second row gives SelectedIndex 1 and DataValue S2, and the change event
        // fires once.
        var posted = make();
        int changed = 0;
        posted.SelectedRowChanged += (s, e) => changed++;
        html = Run(null, PostOf(html, "cboSite", option), posted);
        Assert.Equal(1, posted.SelectedIndex);
        Assert.Equal("S2", posted.DataValue);
        Assert.Equal(1, changed);
        Assert.Contains("selected=\"selected\">Branch &amp; Depot", html);
    }

    [Fact]
    public void WebComboPostedFilterKeepsTheRowsWhoseTextStartsWithIt() { InSite(WebComboFilterPage); }

    static void WebComboFilterPage()
    {
        Func<Infragistics.WebUI.WebCombo.WebCombo> make = () => new Infragistics.WebUI.WebCombo.WebCombo { ID = "cboSite", DataValueField = "sys_siteid", DataTextField = "sys_site_name" };
        var combo = make();
        string html = Run(pb => { combo.DataSource = Sites(); combo.DataBind(); }, null, combo);
        // The combo's posted filter is the text typed into it, matched as text (a quote included).
        foreach (string typed in new[] { "Branch", "Branch & D", "O'Brien" })
        {
            var posted = make();
            string page = Run(pb => { posted.DataSource = Sites(); posted.DataBind(); }, PostOf(html, "cboSite", "SelectWhere\u0002" + typed), posted);
            Assert.DoesNotContain(">Head Office</option>", page);
            Assert.Equal(typed != "O'Brien", page.Contains(">Branch &amp; Depot</option>"));
        }
    }

    [Fact]
    public void WebDataGridRendersBoundAndTemplateColumnsFromInitializeRow() { InSite(WebDataGridPage); }

    static void WebDataGridPage()
    {
        var grid = new Infragistics.Web.UI.GridControls.WebDataGrid { ID = "dg", AutoGenerateColumns = false, DataKeyFields = "sys_siteid" };
        var name = new Infragistics.Web.UI.GridControls.BoundDataField { Key = "Name", DataFieldName = "sys_site_name" };
        name.Header.Text = "Site";
        grid.Columns.Add(name);
        var edit = new Infragistics.Web.UI.GridControls.TemplateDataField { Key = "Edit" };
        edit.ItemTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new LinkButton { ID = "btnEdit", Text = "Edit" }));
        grid.Columns.Add(edit);
        // As the pages do: the row's data item fills the controls of its template cell.
        grid.InitializeRow += (s, e) => ((LinkButton)e.Row.Items[1].FindControl("btnEdit")).CommandArgument = ((DataRowView)e.Row.DataItem)["sys_siteid"].ToString();
        string html = Run(pb => { grid.DataSource = Sites(); grid.DataBind(); }, null, grid);
        Assert.Contains(">Site<", html);
        Assert.Contains(">Head Office<", html);
        Assert.Contains(">Branch &amp; Depot<", html);
        Assert.Equal(2, Regex.Matches(html, ">Edit</a>").Count);
        Assert.Equal("S2", ((LinkButton)grid.Rows[1].Items[1].FindControl("btnEdit")).CommandArgument);
    }

    [Fact]
    public void WebDataGridBoundAgainHoldsOneHeaderTemplate() { InSite(WebDataGridRebindPage); }

    static int WithId(Control c, string id)
    {
        // Counts the control itself and every descendant whose ID matches, so a header template
        // built twice would give 2.
        int n = c.ID == id ? 1 : 0;
        foreach (Control k in c.Controls) n += WithId(k, id);
        return n;
    }

    static void WebDataGridRebindPage()
    {
        var grid = new Infragistics.Web.UI.GridControls.WebDataGrid { ID = "dg", AutoGenerateColumns = false };
        var all = new Infragistics.Web.UI.GridControls.TemplateDataField { Key = "Pick" };
        all.HeaderTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new CheckBox { ID = "cbAll" }));
        grid.Columns.Add(all);
        // Binding twice within one load must leave one instantiated header template, not one per
        // bind.
        Run(pb => { for (int i = 0; i < 2; i++) { grid.DataSource = Sites(); grid.DataBind(); } }, null, grid);
        Assert.Equal(1, WithId(grid, "cbAll"));
    }

    [Fact]
    public void WebDropDownRendersItemsAndPostBackSetsSelectedValue() { InSite(WebDropDownPage); }

    static void WebDropDownPage()
    {
        Func<Infragistics.Web.UI.ListControls.WebDropDown> make = () => new Infragistics.Web.UI.ListControls.WebDropDown { ID = "ddSite" };
        var dd = make();
        string html = Run(pb =>
        {
            // Items are made on the first request only; the post back brings them from view state.
            if (pb) return;
            dd.Items.Add(new Infragistics.Web.UI.ListControls.DropDownItem("Head Office", "S1"));
            dd.Items.Add(new Infragistics.Web.UI.ListControls.DropDownItem("Branch & Depot", "S2"));
            dd.SelectedValue = "S1";
        }, null, dd);
        Assert.Matches(">\\s*Branch &amp; Depot\\s*</option>", html);
        Assert.Matches("selected=\"selected\"[^>]*>\\s*Head Office\\s*<", html);

        // The items come back from view state; the posted option sets the value and raises the events.
        var posted = make();
        string value = null, old = null; int selection = 0;
        // ValueChanged reports the texts of the new and old items, while SelectedValue holds the
        // value S2.
        posted.ValueChanged += (s, e) => { value = (string)e.NewValue; old = (string)e.OldValue; };
        posted.SelectionChanged += (s, e) => selection++;
        string option = Regex.Match(html, "<option value=\"([^\"]*)\"[^>]*>\\s*Branch").Groups[1].Value;
        html = Run(null, PostOf(html, "ddSite", option), posted);
        Assert.Equal("S2", posted.SelectedValue);
        Assert.Equal("Branch & Depot", value);
        Assert.Equal("Head Office", old);
        Assert.Equal(1, selection);

        // Posting the selection it already has changes nothing.
        var again = make();
        again.ValueChanged += (s, e) => selection++;
        again.SelectionChanged += (s, e) => selection++;
        Run(null, PostOf(html, "ddSite", option), again);
        Assert.Equal("S2", again.SelectedValue);
        Assert.Equal(1, selection);
    }

    [Fact]
    public void WebDialogWindowIsShownOrHiddenByWindowState() { InSite(WebDialogWindowPage); }

    static void WebDialogWindowPage()
    {
        Func<Infragistics.Web.UI.LayoutControls.WebDialogWindow> make = () =>
        {
            var w = new Infragistics.Web.UI.LayoutControls.WebDialogWindow { ID = "dialogInfo", Modal = true };
            w.ContentPane.Controls.Add(new Label { ID = "lbMSG", Text = "Urgency saved." });
            return w;
        };
        // First load hides it (InitMyCtrl of the pages); a later post back shows it and the caption stays.
        var dlg = make();
        // The first request hides it and sets its caption; the second request's load sets only
        // Normal, so the caption shown then has to come from view state.
        string html = Run(pb => { dlg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden; dlg.Header.CaptionText = "Edit Urgency"; }, null, dlg);
        Assert.Matches("id=\"dialogInfo\"[^>]*display:none", html);

        var shown = make();
        html = Run(pb => shown.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal, PostOf(html, "textName", "Low"), shown);
        Assert.DoesNotMatch("id=\"dialogInfo\"[^>]*display:none", html);
        Assert.Contains("Edit Urgency", html);
        Assert.Contains("Urgency saved.", html);

        // Its close box writes the new state into the dialog's client state field, which the post back carries.
        string state = Regex.Match(html, "dialogInfo_clientState&#39;\\).value=&#39;([^&]*)&#39;").Groups[1].Value;
        var closed = make();
        Infragistics.Web.UI.LayoutControls.DialogWindowState? now = null;
        closed.StateChanged += (s, e) => now = e.NewState;
        html = Run(null, PostOf(html, "dialogInfo_clientState", state), closed);
        Assert.Equal(Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden, now);
        Assert.Matches("id=\"dialogInfo\"[^>]*display:none", html);
    }

    [Fact]
    public void WebDataGridWithASummaryOfARemovedColumnStillRenders() { InSite(WebDataGridSummaryPage); }

    static void WebDataGridSummaryPage()
    {
        var grid = new Infragistics.Web.UI.GridControls.WebDataGrid { ID = "dg", AutoGenerateColumns = false };
        grid.Columns.Add(new Infragistics.Web.UI.GridControls.BoundDataField { Key = "Name", DataFieldName = "sys_site_name" });
        // The saved layout still sums a column the grid no longer shows.
        var gone = new Infragistics.Web.UI.GridControls.ColumnSummaryInfo { ColumnKey = "Cost" };
        gone.Summaries.Add(new Infragistics.Web.UI.GridControls.Summary { SummaryType = Infragistics.Web.UI.GridControls.SummaryType.Count });
        grid.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.SummaryRow>().ColumnSummaries.Add(gone);
        // Given only its rows, the grid binds itself before it renders, with its behaviors loaded.
        string html = Run(pb => grid.DataSource = Sites(), null, grid);
        Assert.Contains(">Branch &amp; Depot<", html);
    }

    [Fact]
    public void WebDataMenuKeepsItsSelectedItemWhenTheItemIsCopied() { InSite(WebDataMenuClonePage); }

    static void WebDataMenuClonePage()
    {
        var menu = new Infragistics.Web.UI.NavigationControls.WebDataMenu { ID = "menu" };
        Infragistics.Web.UI.NavigationControls.DataMenuItem copy = null;
        // Clone(true) copies the item with Selected still true, and the original stays the menu's
        // SelectedItem.
        Run(pb => { menu.Items.Add("Requests").Selected = true; copy = menu.Items[0].Clone(true); }, null, menu);
        Assert.Same(menu.Items[0], menu.SelectedItem);
        Assert.True(copy.Selected);
    }

    [Fact]
    public void WebDataMenuTakesAnItemAddedSelectedAsItsSelectedItem() { InSite(WebDataMenuAddSelectedPage); }

    static void WebDataMenuAddSelectedPage()
    {
        var menu = new Infragistics.Web.UI.NavigationControls.WebDataMenu { ID = "menu" };
        var item = new Infragistics.Web.UI.NavigationControls.DataMenuItem("Requests") { Selected = true };
        // Two items are added selected; the menu takes the later one as SelectedItem and clears
        // Selected on the first.
        Run(pb => { menu.Items.Add("Home").Selected = true; menu.Items.Add(item); }, null, menu);
        Assert.Same(item, menu.SelectedItem);
        Assert.False(menu.Items[0].Selected);
    }

    [Fact]
    public void WebMaskEditorKeepsTheDigitsOfAValueAcrossAPostBack() { InSite(WebMaskEditorPage); }

    static void WebMaskEditorPage()
    {
        Func<Infragistics.Web.UI.EditorControls.WebMaskEditor> make = () => new Infragistics.Web.UI.EditorControls.WebMaskEditor { ID = "txtPhone", InputMask = "000-0000" };
        var mask = make();
        // The mask 000-0000 shows 1234567 as 123-4567; posting that text back gives the digits
        // alone, 1234567.
        string html = Run(pb => mask.Value = "1234567", null, mask);
        Assert.Contains("123-4567", html);
        var posted = make();
        Run(null, PostOf(html, "txtPhone", "123-4567"), posted);
        Assert.Equal("1234567", posted.Value);
    }

    [Fact]
    public void WebRatingTakesThePostedRating() { InSite(WebRatingPage); }

    static void WebRatingPage()
    {
        Func<Infragistics.Web.UI.EditorControls.WebRating> make = () => new Infragistics.Web.UI.EditorControls.WebRating { ID = "rtSurvey" };
        string html = Run(null, null, make());
        // A click on the fourth star writes its value into the rating's client state field.
        string state = Regex.Match(html, "rtSurvey_clientState&#39;\\).value=&#39;(4\\|true)&#39;").Groups[1].Value;
        Assert.Equal("4|true", state);
        var posted = make();
        double newValue = -1, previous = -1;
        posted.Rated += (s, e) => { newValue = e.NewValue; previous = e.PreviousValue; };
        Run(null, PostOf(html, "rtSurvey_clientState", state), posted);
        Assert.Equal(4, posted.Value);
        Assert.Equal(4, newValue);
        Assert.Equal(0, previous);
    }

    [Fact]
    public void WebSpellCheckerDialogReadsPostedDictionariesOnlyFromTheSiteFolder() { InSite(WebSpellCheckerDialogPage); }

    static void WebSpellCheckerDialogPage()
    {
        // The site's dictionary lies in HttpRuntime.AppDomainAppPath, the test folder given to the
        // domain; the other is a uniquely named file in the temp folder.
        string site = Path.Combine(HttpRuntime.AppDomainAppPath, "spelling.txt"), outside = Path.Combine(Path.GetTempPath(), "spelling-" + Guid.NewGuid().ToString("N") + ".txt");
        Func<Infragistics.WebUI.WebSpellChecker.WebSpellCheckerDialog> make = () => new Infragistics.WebUI.WebSpellChecker.WebSpellCheckerDialog { ID = "dlgSpell" };
        File.WriteAllText(site, "the hello world");
        try
        {
            // The site's own dictionary: a misspelt word is found, with its suggestion.
            string html = RunPost("textToCheck=the+helo&Dictionary=" + HttpUtility.UrlEncode(site), make());
            // pos:4 is the index of helo in "the helo": t, h, e and the space fill 0 to 3.
            Assert.Contains("{word:'helo',pos:4,suggestions:['hello']}", html);
            // A dictionary outside the site's folder is not read, nor is a user dictionary there.
            File.WriteAllText(outside, "the hello world");
            html = RunPost("textToCheck=the+helo&Dictionary=" + HttpUtility.UrlEncode(outside), make());
            Assert.DoesNotContain("hello", html);
            File.WriteAllText(outside, "helo");
            // With the site's dictionary and a user dictionary outside that holds helo, helo is
            // still flagged, so that user file was not read.
            html = RunPost("textToCheck=the+helo&Dictionary=" + HttpUtility.UrlEncode(site) + "&UserDictionaryFile=" + HttpUtility.UrlEncode(outside), make());
            Assert.Contains("{word:'helo',pos:4,suggestions:['hello']}", html);
        }
        finally { File.Delete(outside); File.Delete(site); }
    }

    [Fact]
    public void WebCaptchaKeepsItsAnswerOutOfThePageAndChecksIt() { InSite(WebCaptchaPage); }

    static void WebCaptchaPage()
    {
        // One session container serves every request, so the answer stored while the page renders
        // is there when the post is checked.
        var items = new System.Web.SessionState.SessionStateItemCollection();
        var session = new System.Web.SessionState.HttpSessionStateContainer("s1", items, new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, System.Web.SessionState.SessionStateMode.InProc, false);
        Infragistics.Web.UI.EditorControls.WebCaptcha captcha = null;
        // make assigns each new captcha to captcha, so the IsValid check reads the control of the
        // post.
        Func<Control[]> make = () => new Control[] { new TextBox { ID = "txtAnswer" }, captcha = new Infragistics.Web.UI.EditorControls.WebCaptcha { ID = "captcha", CaptchaEditorID = "txtAnswer" } };
        foreach (bool right in new[] { true, false })
        {
            string html = RunInSession(session, null, null, make());
            // The image handler draws the answer it finds in the session under the guid of the page's image.
            string guid = Regex.Match(html, "WebCaptchaImage.axd\\?guid=([^\"&]+)").Groups[1].Value;
            // The session item under the image's guid holds the answer; five characters are
            // expected.
            string answer = ((Infragistics.Web.UI.EditorControls.CaptchaImageSettings)items[guid]).Text;
            Assert.Equal(5, answer.Length);
            string state = Regex.Match(html, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
            // The view state, decoded from Base64, must not contain the answer.
            Assert.DoesNotContain(answer, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(HttpUtility.HtmlDecode(state))));
            // The right answer is posted in lower case, so a valid result shows the check ignores
            // case; "wrong" must fail.
            RunInSession(session, null, PostOf(html, "txtAnswer", right ? answer.ToLowerInvariant() : "wrong"), make());
            Assert.Equal(right, captcha.IsValid);
        }
    }
}
