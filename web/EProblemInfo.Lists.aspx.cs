/*
 * Builds and maintains the problem record page's tabs, add buttons and related-item grids. It
 * merges suspension periods into a start-sorted list in which no pair that SPOverlapped reports as
 * overlapping remains. It builds tab items from form-layout XML nodes held in htTabNode and writes
 * tab order and size changes back into the user's form XML. Each add button saves the problem
 * first and then redirects to a target page, either at once or after PromptPopup. The list methods
 * rebind the grids for tasks, attachments, callbacks, history and links, shifting dates by a
 * session minute offset when the applocaltime setting is "true". They read the problem id from
 * ViewState and the tab entries kept in htTabs, htTabText and htTabName.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Microsoft.Win32;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;

public partial class EProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Returns a new period that spans both inputs. Its start is the earlier of the two starts. If
    /// either end is open (bEndNull), the result is open and keeps that input's dtEnd, taking A's
    /// when both are open. Otherwise the result ends at the later of the two ends. Example: A 1–5
    /// and B 3–9 merge to 1–9; A 1–5 and an open-ended B from 3 merge to an open period starting at
    /// 1.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod spM = new SusPeriod();
        if( spA.bEndNull || spB.bEndNull )
        {
            // An open end on either side wins, because a period with no end cannot be bounded by
            // the other period's end date.
            spM.bEndNull = true;
            if( spA.bEndNull )
                spM.dtEnd = spA.dtEnd;
            else
                spM.dtEnd = spB.dtEnd;
        }
        else
        {
            if( DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0 )
                spM.dtEnd = spB.dtEnd;
            else
                spM.dtEnd = spA.dtEnd;
            spM.bEndNull = false;
        }

        // On equal starts, Compare returns 0 and B's start is taken, which is the same value.
        if( DateTime.Compare(spA.dtStart, spB.dtStart) < 0 )
            spM.dtStart = spA.dtStart;
        else
            spM.dtStart = spB.dtStart;

        return spM;
    }

    /// <summary>
    /// Comparison delegate for List.Sort, ordering periods by start date only; end dates play no
    /// part in the order.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }
    /// <summary>
    /// Collapses listSus in place until SPOverlapped reports no pair as overlapping, then sorts by
    /// start. For each merge, the two periods are removed and the merged one is appended at the
    /// end. Index i is not advanced, so the element that moved into slot i is checked again. Each
    /// merge shrinks the list by one, so the loop ends. Example: [1–5, 3–9, 20–25] becomes [20–25,
    /// 1–9] after the first merge, then neither pair merges, and the sort yields [1–9, 20–25].
    /// </summary>
    private void MergeSusPrdList()
    {
        for( int i = 0; i < listSus.Count; )
        {
            SusPeriod sp = listSus.ElementAt(i);
            bool bMerged = false;
            for( int j = i + 1; j < listSus.Count; j++ )
            {
                SusPeriod sp1 = listSus.ElementAt(j);
                if( SPOverlapped(sp, sp1) )
                {
                    SusPeriod sp2 = MergeSP(sp, sp1);
                    listSus.Remove(sp);
                    listSus.Remove(sp1);
                    listSus.Add(sp2);
                    bMerged = true;
                    // Leave the inner loop at once, because the list was just changed and index j
                    // no longer matches the same elements.
                    break;
                }
            }
            if( !bMerged )
                ++i;
        }
        // Appending merged periods disturbs the order, so the final sort restores ascending start
        // dates.
        listSus.Sort(CompareSP);
    }
    protected void imgLdDefEsc_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        LoadDefEscTime();
    }
    protected void imgSaveEsc_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Writes the four escalation and expiry picker values for this problem, hides the dialog
        // and redirects to the URL in PostConfirmURL. The add-button handlers in this file store
        // that URL before calling PromptPopup.
        string ProblemID = ViewState["sys_problem_id"].ToString();
        ProblemDA.UpdEscalation(ProblemID, dpEsc1.Text, dpEsc2.Text, dpEsc3.Text, dpExpire.Text);

        dialogEsc.WindowState = DialogWindowState.Hidden;

        Response.Redirect(ViewState["PostConfirmURL"].ToString());
    }
    /// <summary>
    /// Runs after the user reorders tabs on the client. For each node flagged ontab, it finds the
    /// tab item whose ImageAltText equals the node name, as set in AddTabs. It maps the tab's new
    /// position through htTabOrders back to an htTabNode slot and stores that slot as ontaborder.
    /// The whole form XML is then saved.
    /// </summary>
    private void tab_TabItemsMoved(object sender, EventArgs e)
    {
        WebTab tab = (WebTab)sender;
        foreach (XmlElement xn in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(xn, "ontab") == "true")
                foreach (ContentTabItem it in tab.Tabs)
                {
                    if (it.ImageAltText == xn.Name)
                    {
                        // htTabOrders is keyed by tab position as a string, so only positions
                        // inside its range are looked up. Otherwise the tab's Index is used as the
                        // key.
                        if (it.VisibleIndex >= 0 && it.VisibleIndex < htTabOrders.Count)
                            LayUtil.SetAttribute(xn, "ontaborder", htTabOrders[it.VisibleIndex.ToString()].ToString());
                        else
                            LayUtil.SetAttribute(xn, "ontaborder", htTabOrders[it.Index.ToString()].ToString());
                    }
                }
        }
        SaveXML();
    }
    private bool SaveXML()
    {
        // Persists the entire in-memory form XML as the current session user's problem form.
        // Changes to xmlForm are lost unless this is called.
        return FormDesignerBR.SaveUserProblemForm(Session["User"].ToString(), xmlForm.InnerXml);
    }
    private void AddTabs(WebTab tab)
    {
        // i counts nodes found in htTabNode, and b walks the slot keys "0" to "254". The loop
        // stops once i reaches the node count or b reaches 255. Empty slots only advance b.
        int i = 0;
        byte b = 0;
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();
        while (i < htTabNode.Count && b < 255)
        {
            if (htTabNode[b.ToString()] == null)
            {
                b++;
                continue;
            }

            XmlNode xn = (XmlNode)htTabNode[b.ToString()];
            // When the apprpclevel setting is anything other than "true", every found node is
            // counted and skipped, so no tabs are added.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                b++;
                i++;
                continue;
            }

            // Records which htTabNode slot the next tab position comes from, for example
            // {"0":"0","1":"2","2":"5"} for nodes in slots 0, 2 and 5. If this node turns out to
            // add no tab, the next tab added at the same position overwrites the entry.
            htTabOrders[tab.Tabs.Count.ToString()] = b.ToString();
            b++;
            ContentTabItem ti = new ContentTabItem();
            // These three long-text fields become tabs holding either an HTML editor or a plain
            // multiline text box, chosen by the node's htmleditor attribute.
            if (xn.InnerText == "sys_problem_description" || xn.InnerText == "sys_problem_cause" || xn.InnerText == "sys_problem_solution")
            {
                tab.Tabs.Add(ti);
                ti.ScrollBars = ContentOverflow.Auto;
                ti.Text = LayUtil.GetAttribute(xn, "caption");

                string szValue = GetValue(xn.InnerText);
                if (LayUtil.GetAttribute(xn, "htmleditor") == "true")
                {
                    // A two-row table: the first row holds a right-aligned icon link that toggles
                    // the editor tools, and the second row holds the editor.
                    HtmlTable t = new HtmlTable();
                    HtmlTableRow r = new HtmlTableRow();
                    HtmlTableCell c = new HtmlTableCell();
                    
                    t.Width = "100%";
                    r.Cells.Add(c);
                    HyperLink hlTools = new HyperLink();
                    hlTools.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                    hlTools.ToolTip = "Show/Hide Tools";
                    hlTools.ID = "hl" + xn.Name;
                    c.Align = "right";
                    c.Height = "16px";
                    c.Controls.Add(hlTools);
                    t.Controls.Add(r);

                    r = new HtmlTableRow();
                    c = new HtmlTableCell();
                    c.Width = "100%";
                    r.Cells.Add(c);

                    RadEditor edt = LayUtil.CreateHTMLEditorInTab(this.Page, xn);
                    edt.Content = szValue;
                    edt.OnClientCommandExecuting = "OnClientCommandExecuting";
                    edt.EnableResize = false;
                    c.VAlign = "top";
                    c.Controls.Add(edt);
                    t.Controls.Add(r);
                    ti.Controls.Add(t);

                    // Registers the field in client-side script arrays at index nLen, giving the
                    // field name, the editor's client id, type 'HTML' and the column size from
                    // htColSize. nLen is then advanced so the next control gets the next index.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xn.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(edt.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(htColSize[xn.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen++;

                    // Keeps a reference to each editor in its own field, for use by other methods
                    // of this page.
                    if (xn.InnerText == "sys_problem_description")
                        edtProblem = edt;
                    else if (xn.InnerText == "sys_problem_cause")
                        edtCause = edt;
                    else if (xn.InnerText == "sys_problem_solution")
                        edtSolution = edt;
                    // Set only after the editor exists, because the script needs the editor's
                    // ClientID.
                    hlTools.NavigateUrl = "javascript:Show_HTMLTools(this, '" + edt.ClientID + "')";
                }
                else
                {
                    TextBox txt = new TextBox();
                    txt.ID = "text" + xn.Name;
                    txt.Font.Name = LayUtil.GetAttribute(xn, "font-family");
                    txt.Font.Size = new FontUnit(LayUtil.GetAttribute(xn, "font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xn, "color"));
                    txt.Width = new Unit("99.5%");
                    txt.TextMode = TextBoxMode.MultiLine;
                    // Fits the box inside the tab, 32 px shorter than the tab. For example, a 300
                    // px tab gives a 268 px box.
                    txt.Height = new Unit((tab.Height.Value - 32).ToString() + "px");
                    txt.Style["overflow"] = "auto";
                    txt.Style["position"] = "relative";

                    // The column size from htColSize becomes MaxLength only when LayUtil.IsNumeric
                    // accepts it. A parse failure, such as an out-of-range number, leaves
                    // MaxLength unset instead of failing the page.
                    string szLen = htColSize[xn.InnerText].ToString();
                    if (LayUtil.IsNumeric(szLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(szLen);
                        }
                        catch { }
                    }
                    txt.Text = szValue;
                    ti.Controls.Add(txt);

                    // Same script registration as for the editor, but with the text box's client
                    // id and no arrCtrlSize entry.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xn.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txt.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    nLen++;
                }
            }
            else
            {
                string szImageURL = LayUtil.GetAttribute(xn, "tabimage");
                if (szImageURL != "")
                {
                    ti.ImageUrl = szImageURL;
                    ti.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(xn, "tabimagetitle"));
                }

                // sys_button3 gets no tab. This continue and the one in the final else skip the
                // i++ at the end of the loop body.
                if (xn.Name == "sys_button3")
                    continue;
                else if (xn.Name == "sys_button6")
                {
                    HtmlTable t = new HtmlTable();
                    HtmlTableRow r = new HtmlTableRow();
                    HtmlTableCell c = new HtmlTableCell();
                
                    r.Cells.Add(c);
                    ImageButton b6 = new ImageButton();
                    b6.Style["Cursor"] = "pointer !important";
                    b6.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    // When changes are allowed, the button posts back to btnAttach_Click, which
                    // saves first. Otherwise client script calls CheckAllowed and navigates
                    // straight to the attachment page.
                    if (bAllowChange)
                    {
                        b6.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        b6.Click += new System.Web.UI.ImageClickEventHandler(this.btnAttach_Click);
                    }
                    else
                        b6.OnClientClick = "CheckAllowed(this);document.location='ProblemAttach.aspx?field=" + xn.Name + "&sys_problem_id=" + ViewState["sys_problem_id"] + "'; return false;";
                    b6.ID = "btnAttach";
                    b6.ToolTip = "Add Attachment";
                    c.Controls.Add(b6);
                    c.Align = "right";
                    t.Controls.Add(r);

                    r = new HtmlTableRow();
                    c = new HtmlTableCell();
                    r.Cells.Add(c);
                    // The attachment grid is taken out of its placeholder and moved into this tab,
                    // so it is rendered inside the tab.
                    dgAttach.Visible = true;
                    phDG.Controls.Remove(dgAttach);
                    c.Controls.Add(dgAttach);
                    t.Controls.Add(r);
                    t.Width = "100%";
                    c.Width = "100%";
                    ti.Controls.Add(t);
                    // These entries must be set before UpdateAttachList, which reads
                    // htTabs["attach"] and htTabText["attach"] to put the row count in the tab
                    // caption.
                    htTabs["attach"] = ti;
                    htTabText["attach"] = LayUtil.RplTm(Application, xn.InnerText);
                    htTabName["attach"] = xn.Name;
                    UpdateAttachList();

                    // Stores the page to return to, with this tab's field and the problem id, for
                    // use after leaving for the attachment page.
                    Session["ButtonBack"] = "ProblemInfo.aspx?field=" + xn.Name + "&sys_problem_id=" + ViewState["sys_problem_id"];
                }
                else if (xn.Name == "sys_button7")
                {
                    HtmlTable t = new HtmlTable();
                    HtmlTableRow r = new HtmlTableRow();
                    HtmlTableCell c = new HtmlTableCell();
                    r.Cells.Add(c);
                    ImageButton b7 = new ImageButton();
                    b7.Style["Cursor"] = "pointer !important";
                    b7.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    // Same pattern as the attachment button: a postback to btnAddCommnt_Click when
                    // changes are allowed, otherwise a CheckAllowed check and direct navigation to
                    // the comment page.
                    if (bAllowChange)
                    {
                        b7.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        b7.Click += new System.Web.UI.ImageClickEventHandler(this.btnAddCommnt_Click);
                    }
                    else
                        b7.OnClientClick = "CheckAllowed(this);document.location='EProblemCommtInfo.aspx?from=problem&field=" + xn.Name + "&sys_problem_id=" + ViewState["sys_problem_id"] + "'; return false;";
                    b7.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    b7.ToolTip = "Add " + Application["appcommentterm"];
                    b7.ID = "btnAddCommnt";
                    c.Align = "right";
                    c.Controls.Add(b7);
                    t.Controls.Add(r);

                    r = new HtmlTableRow();
                    c = new HtmlTableCell();
                    // The empty second-row cell is kept in hdgCommCell, and UpdateCommntList is
                    // called once the "comment" entries are stored.
                    hdgCommCell = c;
                    r.Cells.Add(c);
                    t.Controls.Add(r);

                    t.Width = "100%";
                    c.Width = "100%";
                    ti.Controls.Add(t);
                    htTabs["comment"] = ti;
                    htTabText["comment"] = LayUtil.RplTm(Application, xn.InnerText);
                    htTabName["comment"] = xn.Name;
                    UpdateCommntList();
                }
                else
                    continue;

                // Only the attachment and comment button nodes reach here; every other non-text
                // node was skipped by the continue above.
                tab.Tabs.Add(ti);
                ti.ScrollBars = ContentOverflow.Hidden;
            }
            ti.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            // The node name is stored as alt text so tab_TabItemsMoved can map a tab back to its
            // XML node.
            ti.ImageAltText = xn.Name;
            // Selects the tab whose node name matches the field passed in ViewState, so the user
            // returns to the tab they left from.
            if (ViewState["field"].ToString() == xn.Name)
                tab.SelectedIndex = ti.Index;

            tab.ClientEvents.SelectedIndexChanged = "";
            i++;
        }
    }
    private void btnAddTask_Click(object sender, ImageClickEventArgs e)
    {
        // Saves the problem before leaving the page. Nothing happens if the save fails. The target
        // URL goes to ViewState so imgSaveEsc_Click can redirect to it later. The code redirects
        // at once only when PromptPopup returns false.
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "TaskInfo.aspx?from=problem&field=" + htTabName["task"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }
    private void btnAttach_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // Besides the target page, sets ButtonBack so the attachment page can return to this
            // tab of the same problem.
            ViewState["PostConfirmURL"] = "ProblemAttach.aspx?from=problem&field=" + htTabName["attach"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];
            Session["ButtonBack"] = "ProblemInfo.aspx?from=problem&field=" + htTabName["attach"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }
    private void btnAddCallback_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // Same save-then-navigate flow, aimed at the callback page with the "callback" tab's
            // field name.
            ViewState["PostConfirmURL"] = "ProblemCallbackInfo.aspx?from=problem&field=" + htTabName["callback"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }
    private void btnAddCommnt_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // Same save-then-navigate flow, aimed at the comment page.
            ViewState["PostConfirmURL"] = "EProblemCommtInfo.aspx?from=problem&field=" + htTabName["comment"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }
    private void btnAddCost_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // Same save-then-navigate flow, aimed at the cost transaction page with back=Problem.
            ViewState["PostConfirmURL"] = "CostTransn.aspx?back=Problem&from=problem&field=" + htTabName["cost"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }
    private void btnLink_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // Same save-then-navigate flow for the link page, also setting ButtonBack to this
            // problem's link tab.
            ViewState["PostConfirmURL"] = "ProblemLink.aspx?back=problem&from=problem&field=" + htTabName["link"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];
            Session["ButtonBack"] = "ProblemInfo.aspx?field=" + htTabName["link"] +
                "&sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }
    public string GetAttachUrl(object obj)
    {
        // Builds the download URL for an attachment, URL-encoding the file name and adding the
        // current problem id.
        return "~/GetAttachment.aspx?fn=" + Server.UrlEncode(obj.ToString()) + "&sys_problem_id=" + ViewState["sys_problem_id"].ToString();
    }
#region Web Form Designer generated code
    override protected void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // All seven grids share one row handler.
        dgTask.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgAttach.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgCost.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgReq.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgChange.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgHistory.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgCallback.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // Each row initialization on any grid reapplies the application font to all seven grids,
        // not only to the sender.
        LayUtil.SetFont(dgTask, Application);
        LayUtil.SetFont(dgAttach, Application);
        LayUtil.SetFont(dgCost, Application);
        LayUtil.SetFont(dgReq, Application);
        LayUtil.SetFont(dgChange, Application);
        LayUtil.SetFont(dgHistory, Application);
		LayUtil.SetFont(dgCallback, Application);
}
#endregion
    private void CheckTabSize()
    {
        // ele_tabsize carries a "width,height" pair such as "800,400", which becomes width "800"
        // and height "400" on each "tab" element. The value must contain a comma, or Substring
        // with index −1 throws. The field is cleared after use so later postbacks do not apply it
        // again.
        if (ele_tabsize.Text != "")
        {
            string szTabSize = ele_tabsize.Text;
            foreach (XmlElement xn in xmlForm.DocumentElement.ChildNodes)
            {
                if (xn.Name == "tab" && szTabSize != "")
                {
                    string width = szTabSize.Substring(0, szTabSize.IndexOf(","));
                    string height = szTabSize.Substring(szTabSize.IndexOf(",") + 1);
                    xn.SetAttribute("width", width);
                    xn.SetAttribute("height", height);
                }
            }
            ele_tabsize.Text = "";
            SaveXML();
        }
    }
    private void UpdateTaskList()
    {
        // Rebinds the task grid and appends the row count to the tab caption, for example "Tasks
        // (3)". An entry for "task" must already be in htTabs and htTabText.
        dgTask.ClearDataSource();
        dgTask.DataSource = ProblemDA.GetProblemTask(ViewState["sys_problem_id"].ToString());
        dgTask.DataBind();
        ContentTabItem ti = (ContentTabItem)htTabs["task"];
        ti.Text = htTabText["task"] + " (" + ((DataSet)dgTask.DataSource).Tables[0].Rows.Count + ")";
    }
    private void UpdateAttachList()
    {
        dgAttach.ClearDataSource();
        string szProblemID = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetProblemAttachment(szProblemID);
        // When applocaltime is "true", each AttachDate is shifted by the session offset in minutes
        // and stored back as text. The text is formatted with the session strculture value used as
        // the format string.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int utcTime = 0;
                // An offset of "+0", empty or null leaves utcTime at 0. Otherwise the value is
                // parsed as minutes, so "-300" turns 10:00 into 05:00.
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                utcTime = Convert.ToInt32(Session["UtcTimeset"]);
              DateTime dttimestamp=Convert.ToDateTime(dr["AttachDate"]);
              DateTime date = dttimestamp.AddMinutes(utcTime);
              dr["AttachDate"] = date.ToString(Session["strculture"].ToString());
            }
        }
        dgAttach.DataSource = ds;
        dgAttach.DataBind();
        ContentTabItem ti = (ContentTabItem)htTabs["attach"];
        // Reads the count from the bound DataSet, so a null or table-less result throws here.
        ti.Text = htTabText["attach"] + " (" + ((DataSet)dgAttach.DataSource).Tables[0].Rows.Count + ")";
    }
   private void UpdateCallbackList()
    {
        // Same shape as UpdateAttachList, but sys_callback_datetime is shifted and kept as a
        // DateTime rather than formatted text. It uses the "callback" tab entries for the caption.
        dgCallback.ClearDataSource();
        string szCallbackID = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetProblemCallback(szCallbackID);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int utcTime = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    utcTime = Convert.ToInt32(Session["UtcTimeset"]);
                dr["sys_callback_datetime"] = Convert.ToDateTime(dr["sys_callback_datetime"]).AddMinutes(utcTime);
            }
        }
        dgCallback.DataSource = ds;
        dgCallback.DataBind();
        ContentTabItem ti = (ContentTabItem)htTabs["callback"];
        ti.Text = htTabText["callback"] + " (" + ((DataSet)dgCallback.DataSource).Tables[0].Rows.Count + ")";
    }
   
    /// <summary>
    /// Replaces the item templates of the two change columns with GridCell instances. This must
    /// happen before the history grid is bound.
    /// </summary>
    private void SetColTooltip(WebDataGrid dgHis)
    {
        AddColumn("sys_changedfrom", dgHis);
        AddColumn("sys_changedto", dgHis);
    }
    private void AddColumn(string strField, WebDataGrid dg)
    {
        // The cast throws if either column is not a TemplateDataField.
        TemplateDataField column = (TemplateDataField)dg.Columns[strField];
        column.ItemTemplate = new GridCell(strField, this);
    }
    private void UpdateHistoryList(string strField)
    {
        // Loads the history for the given field of this problem, shifting sys_timestamp by the
        // session minute offset when applocaltime is "true". The grid's tab caption is not
        // updated.
        SetColTooltip(dgHistory);
        dgHistory.ClearDataSource();
        DataSet ds = ProblemDA.GetProblemHistory(ViewState["sys_problem_id"].ToString(), strField);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int utcTime = 0;
                // A null offset also yields 0 here, because Convert.ToString turns null into an
                // empty string.
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Convert.ToString(Session["UtcTimeset"]) != "")
                    utcTime = Convert.ToInt32(Session["UtcTimeset"]);
                dr["sys_timestamp"] = Convert.ToDateTime(dr["sys_timestamp"]).AddMinutes(utcTime);
            }
        }
        dgHistory.DataSource = ds;
        dgHistory.DataBind();
    }
    /// <summary>
    /// Refreshes both link grids, for linked requests and linked changes.
    /// </summary>
    private void UpdateLinkList()
    {
        UpdateLinkReqList();
        UpdateLinkChgList();
    }
    private void UpdateLinkReqList()
    {
        // Rebinds the linked-request grid, shifting sys_requestdate by the session offset in
        // minutes when applocaltime is "true".
        dgReq.ClearDataSource();
        string szProblemID = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetLinkedRequest(szProblemID);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int utcTime = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    utcTime = Convert.ToInt32(Session["UtcTimeset"]);
                dr["sys_requestdate"] = Convert.ToDateTime(dr["sys_requestdate"]).AddMinutes(utcTime);
            }
        }
        dgReq.DataSource = ds;
        dgReq.DataBind();
    }
    private void UpdateLinkChgList()
    {
        // Rebinds the linked-change grid, shifting sys_changedate by the session offset in minutes
        // when applocaltime is "true".
        dgChange.ClearDataSource();
        string szProblemID = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetLinkedChange(szProblemID);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int utcTime = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    utcTime = Convert.ToInt32(Session["UtcTimeset"]);
                dr["sys_changedate"] = Convert.ToDateTime(dr["sys_changedate"]).AddMinutes(utcTime);
            }
        }
        dgChange.DataSource = ds;
        dgChange.DataBind();
    }
}
