/*
 * Builds the tab strip of the problem page from the XML form layout and persists the user's tab
 * order, alongside a few helpers and event handlers. AddTabs walks htTabNode by ascending order
 * key and creates one tab per node. The three text fields each get an editor or text box, and each
 * button node gets its grid moved out of phDG into the tab. Lookup tables keyed by tab position
 * and by section name are filled, and JavaScript array assignments are appended to sbTxt at the
 * shared counter nLen. tab_TabItemsMoved reads htTabOrders and each tab's ImageAltText back to
 * rewrite ontaborder in xmlForm before SaveXML stores it. MergeSusPrdList separately collapses
 * overlapping entries of listSus and sorts them by start.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using ContentTabItem = Infragistics.Web.UI.LayoutControls.ContentTabItem;
using DropDownItem = Infragistics.Web.UI.ListControls.DropDownItem;
using RadEditor = Telerik.Web.UI.RadEditor;
using WebDropDown = Infragistics.Web.UI.ListControls.WebDropDown;
using WebTab = Infragistics.Web.UI.LayoutControls.WebTab;

public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Inclusive overlap test: A must start no later than B ends and end no earlier than B starts,
    /// so touching endpoints count (A 1–5 and B 5–9 overlap). The bEndNull flags are not consulted;
    /// dtEnd is compared as stored.
    /// </summary>
    private bool SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtEnd) <= 0
            && DateTime.Compare(spA.dtEnd, spB.dtStart) >= 0;
    }

    /// <summary>
    /// Returns a new period covering both inputs, built from the earliest start. If either end is
    /// open, the result is open and keeps the open input's dtEnd (spA's when both are open).
    /// Otherwise it takes the later end, so A 3–7 merged with B 5–10 gives 3–10.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod merged = new SusPeriod();
        if (spA.bEndNull || spB.bEndNull)
        {
            merged.bEndNull = true;
            merged.dtEnd = spA.bEndNull ? spA.dtEnd : spB.dtEnd;
        }
        else
        {
            merged.dtEnd = DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0 ? spB.dtEnd : spA.dtEnd;
            merged.bEndNull = false;
        }
        merged.dtStart = DateTime.Compare(spA.dtStart, spB.dtStart) < 0 ? spA.dtStart : spB.dtStart;
        return merged;
    }

    /// <summary>
    /// Orders periods by start only and is passed to List.Sort as a Comparison. Entries with equal
    /// starts compare as 0, and their relative order is not fixed because List.Sort is not stable.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// Merges in place. When the period at index overlaps any later one, both are replaced by their
    /// merge appended at the end, and index is not advanced. Each merge shortens the list by one,
    /// so the loop ends. Example: [1–3, 8–9, 2–5] becomes [8–9, 1–5] after one merge, then no
    /// further overlaps, and the sort yields [1–5, 8–9].
    /// </summary>
    private void MergeSusPrdList()
    {
        int index = 0;
        while (index < listSus.Count)
        {
            SusPeriod current = listSus[index];
            bool merged = false;
            for (int other = index + 1; other < listSus.Count; other++)
            {
                SusPeriod candidate = listSus[other];
                if (SPOverlapped(current, candidate))
                {
                    SusPeriod combined = MergeSP(current, candidate);
                    // Removing current shifts the next element into position index, so the outer
                    // loop re-examines that slot without incrementing.
                    listSus.Remove(current);
                    listSus.Remove(candidate);
                    listSus.Add(combined);
                    merged = true;
                    // The list has changed, so the inner scan stops and restarts from the same
                    // index on the next outer pass.
                    break;
                }
            }
            if (!merged)
            {
                index++;
            }
        }
        listSus.Sort(CompareSP);
    }

    protected void imgLdDefEsc_Click(object sender, ImageClickEventArgs e)
    {
        LoadDefEscTime();
    }

    /// <summary>
    /// Writes the four date editors' text as the problem's escalation times, hides the dialog, then
    /// redirects to the URL that an earlier handler such as btnAddTask_Click stored in
    /// ViewState["PostConfirmURL"]. Response.Redirect(string) ends the response, so nothing placed
    /// after it would run.
    /// </summary>
    protected void imgSaveEsc_Click(object sender, ImageClickEventArgs e)
    {
        string problemId = ViewState["sys_problem_id"].ToString();
        ProblemDA.UpdEscalation(problemId, dpEsc1.Text, dpEsc2.Text, dpEsc3.Text, dpExpire.Text);
        dialogEsc.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        Response.Redirect(ViewState["PostConfirmURL"].ToString());
    }

    /// <summary>
    /// Writes the user's new tab order back into the form XML and saves it. A tab is matched to its
    /// form element through ImageAltText, which AddTabs sets to the node name, and only elements
    /// marked ontab="true" are considered. The tab's current position is translated through
    /// htTabOrders, as AddTabs filled it, into an order value. Example: tabs built from orders 0, 2
    /// and 5 give {"0":"0","1":"2","2":"5"}; moving the third tab to the front makes its ontaborder
    /// "0", and the two shifted tabs get "2" and "5".
    /// </summary>
    private void tab_TabItemsMoved(object sender, EventArgs e)
    {
        WebTab movedTab = (WebTab)sender;
        foreach (XmlElement element in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(element, "ontab") != "true")
            {
                continue;
            }
            foreach (ContentTabItem item in movedTab.Tabs)
            {
                if (item.ImageAltText != element.Name)
                {
                    continue;
                }
                // VisibleIndex is used only when it is a valid key of htTabOrders; otherwise the
                // item's collection Index is the lookup key.
                string position = (item.VisibleIndex >= 0 && item.VisibleIndex < htTabOrders.Count)
                    ? item.VisibleIndex.ToString()
                    : item.Index.ToString();
                LayUtil.SetAttribute(element, "ontaborder", htTabOrders[position].ToString());
            }
        }
        SaveXML();
    }

    /// <summary>
    /// Saves the whole form XML as the current user's problem form, keyed by Session["User"], and
    /// returns the business layer's result.
    /// </summary>
    private bool SaveXML()
    {
        return FormDesignerBR.SaveUserProblemForm(Session["User"].ToString(), xmlForm.InnerXml);
    }

    /// <summary>
    /// Creates one tab per node in htTabNode, in ascending numeric order key ("0", "1", …), and
    /// resets the four lookup tables first. Keys missing from htTabNode are skipped without
    /// counting. The added counter stops the loop once every entry has been visited. The order &lt;
    /// 255 bound stops the byte counter before it could wrap to 0.
    /// </summary>
    private void AddTabs(WebTab tab)
    {
        int added = 0;
        byte order = 0;
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();

        while (added < htTabNode.Count && order < 255)
        {
            if (htTabNode[order.ToString()] == null)
            {
                order++;
                continue;
            }

            XmlNode node = (XmlNode)htTabNode[order.ToString()];
            // The setting is read on every pass. Unless it is "true", the node still counts toward
            // added but no tab is created, so the loop can still finish.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                order++;
                added++;
                continue;
            }

            // Maps the new tab's position (the tab count before adding) to its XML order key;
            // tab_TabItemsMoved reads this mapping back.
            htTabOrders[tab.Tabs.Count.ToString()] = order.ToString();
            ContentTabItem tabItem = new ContentTabItem();
            // The item joins tab.Tabs before its child controls are built, so controls created
            // below sit under it in the control tree, and the ClientID values read later reflect
            // that placement.
            tab.Tabs.Add(tabItem);
            tabItem.ScrollBars = Infragistics.Web.UI.ContentOverflow.Hidden;

            string field = node.InnerText;
            // These three text fields get an editable body, while every other node is treated as a
            // button section.
            if (field == "sys_problem_description" || field == "sys_problem_cause" || field == "sys_problem_solution")
            {
                tabItem.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
                tabItem.Text = LayUtil.GetAttribute(node, "caption");
                string fieldValue = GetValue(field);

                // The htmleditor attribute chooses between a RadEditor with a show/hide-tools link
                // row and a plain multi-line TextBox.
                if (LayUtil.GetAttribute(node, "htmleditor") == "true")
                {
                    HtmlTable editorTable = new HtmlTable();
                    editorTable.Width = "100%";

                    HtmlTableRow toolRow = new HtmlTableRow();
                    HtmlTableCell toolCell = new HtmlTableCell();
                    toolRow.Cells.Add(toolCell);
                    HyperLink toolsLink = new HyperLink();
                    toolsLink.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                    toolsLink.ToolTip = "Show/Hide Tools";
                    toolsLink.ID = "hl" + node.Name;
                    toolCell.Align = "right";
                    toolCell.Height = "16px";
                    toolCell.Controls.Add(toolsLink);
                    editorTable.Controls.Add(toolRow);

                    HtmlTableRow editorRow = new HtmlTableRow();
                    HtmlTableCell editorCell = new HtmlTableCell();
                    editorCell.Width = "100%";
                    editorRow.Cells.Add(editorCell);
                    // The editor is also stored in edtProblem, edtCause or edtSolution below, so
                    // other page code reaching those fields works with this dynamically created
                    // instance.
                    RadEditor editor = LayUtil.CreateHTMLEditorInTab(this.Page, node);
                    editor.Content = fieldValue;
                    editor.OnClientCommandExecuting = "OnClientCommandExecuting";
                    editor.EnableResize = false;
                    editorCell.VAlign = "top";
                    editorCell.Controls.Add(editor);
                    editorTable.Controls.Add(editorRow);
                    tabItem.Controls.Add(editorTable);

                    // Registers the control for client script in slot nLen of the parallel arrays
                    // arrCtrlID, arrClientID, arrCtrlType and arrCtrlSize. With nLen at 3, this
                    // emits arrCtrlID[3]='sys_problem_cause'; and so on, and then nLen becomes 4.
                    // nLen is shared with other code, so slots stay unique across the page.
                    string slot = nLen.ToString();
                    sbTxt.Append("arrCtrlID[").Append(slot).Append("]='").Append(field).Append("';");
                    sbTxt.Append("arrClientID[").Append(slot).Append("]='").Append(editor.ClientID).Append("';");
                    sbTxt.Append("arrCtrlType[").Append(slot).Append("]='").Append("HTML").Append("';");
                    sbTxt.Append("arrCtrlSize[").Append(slot).Append("]='").Append(htColSize[field].ToString()).Append("';");
                    nLen++;

                    if (field == "sys_problem_description")
                    {
                        edtProblem = editor;
                    }
                    else if (field == "sys_problem_cause")
                    {
                        edtCause = editor;
                    }
                    else if (field == "sys_problem_solution")
                    {
                        edtSolution = editor;
                    }
                    // Set after the editor is in the tree so its ClientID can be embedded in the
                    // client call that toggles its toolbar.
                    toolsLink.NavigateUrl = "javascript:Show_HTMLTools(this, '" + editor.ClientID + "')";
                }
                else
                {
                    TextBox textBox = new TextBox();
                    textBox.ID = "text" + node.Name;
                    textBox.Font.Name = LayUtil.GetAttribute(node, "font-family");
                    textBox.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size") + "px");
                    textBox.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
                    textBox.Width = new Unit("99.5%");
                    textBox.TextMode = TextBoxMode.MultiLine;
                    // The text box fills the tab's height minus 32 pixels; a 300px tab gives a
                    // 268px box.
                    textBox.Height = new Unit((tab.Height.Value - 32d).ToString() + "px");
                    textBox.Style["overflow"] = "auto";
                    textBox.Style["position"] = "relative";

                    // The column size from htColSize becomes MaxLength when it is numeric. A value
                    // LayUtil.IsNumeric accepts but int.Parse rejects is ignored, leaving the
                    // default of 0, which means no limit.
                    string size = htColSize[field].ToString();
                    if (LayUtil.IsNumeric(size))
                    {
                        try
                        {
                            textBox.MaxLength = int.Parse(size);
                        }
                        catch
                        {
                        }
                    }
                    textBox.Text = fieldValue;
                    tabItem.Controls.Add(textBox);

                    // Same slot scheme as the editor branch, but no arrCtrlSize entry is written
                    // for this slot, and the type is also recorded as HTML.
                    string slot = nLen.ToString();
                    sbTxt.Append("arrCtrlID[").Append(slot).Append("]='").Append(field).Append("';");
                    sbTxt.Append("arrClientID[").Append(slot).Append("]='").Append(textBox.ClientID).Append("';");
                    sbTxt.Append("arrCtrlType[").Append(slot).Append("]='").Append("HTML").Append("';");
                    nLen++;
                }
            }
            else
            {
                string tabImage = LayUtil.GetAttribute(node, "tabimage");
                if (tabImage != "")
                {
                    tabItem.ImageUrl = tabImage;
                    tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "tabimagetitle"));
                }

                // Convert.ToString returns an empty string rather than throwing when the ViewState
                // entry is missing, so the query strings below still build.
                string problemId = Convert.ToString(ViewState["sys_problem_id"]);

                // Each recognised button node name gets its own section. Any other node keeps an
                // empty tab with only the optional image and the colours set below.
                if (node.Name == "sys_button3")
                {
                    HtmlTable taskTable = new HtmlTable();
                    HtmlTableRow buttonRow = new HtmlTableRow();
                    HtmlTableCell buttonCell = new HtmlTableCell();
                    buttonRow.Cells.Add(buttonCell);
                    ImageButton addTask = new ImageButton();
                    addTask.Style["Cursor"] = "pointer !important";
                    addTask.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    // With bAllowChange the button posts back to the server handler, which saves
                    // the problem first. Otherwise client script calls CheckAllowed and navigates
                    // straight to the task page without saving.
                    if (bAllowChange)
                    {
                        addTask.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        addTask.Click += btnAddTask_Click;
                    }
                    else
                    {
                        addTask.OnClientClick = "CheckAllowed(this);document.location='TaskInfo.aspx?from=problem&field=" + node.Name + "&sys_problem_id=" + problemId + "'; return false;";
                    }
                    addTask.ToolTip = "Add " + Application["appactionterm"];
                    // The fixed ID lets the Click handler attached on this request receive the
                    // postback when the tabs are rebuilt with the same ID.
                    addTask.ID = "btnAddTask";
                    buttonCell.Align = "right";
                    buttonCell.Controls.Add(addTask);
                    taskTable.Controls.Add(buttonRow);
                    // Registering the button as a postback control makes it cause a full postback
                    // instead of a partial one, so the handler's Response.Redirect can take
                    // effect.
                    ScriptManager1.RegisterPostBackControl(addTask);

                    HtmlTableRow gridRow = new HtmlTableRow();
                    HtmlTableCell gridCell = new HtmlTableCell();
                    gridRow.Cells.Add(gridCell);
                    dgTask.Visible = true;
                    // The designer grid is detached from the hidden placeholder and placed inside
                    // this tab's table cell.
                    phDG.Controls.Remove(dgTask);
                    gridCell.Controls.Add(dgTask);
                    taskTable.Controls.Add(gridRow);
                    taskTable.Width = "100%";
                    gridCell.Width = "100%";
                    tabItem.Controls.Add(taskTable);

                    // Section-keyed entries let other code find the tab item, its caption text and
                    // its node name; btnAddTask_Click builds its redirect from htTabName["task"].
                    htTabs["task"] = tabItem;
                    htTabText["task"] = LayUtil.RplTm(Application, field);
                    htTabName["task"] = node.Name;
                    UpdateTaskList();
                }
                else if (node.Name == "sys_button5")
                {
                    HtmlTable historyTable = new HtmlTable();
                    HtmlTableRow filterRow = new HtmlTableRow();
                    HtmlTableCell filterCell = new HtmlTableCell();
                    filterRow.Cells.Add(filterCell);

                    WebDropDown fieldFilter = new WebDropDown();
                    // The filter list starts with "(None)" with an empty value, followed by every
                    // column of the problem table. A value change posts back to
                    // ddField_ValueChanged.
                    fieldFilter.Items.Add(new DropDownItem("(None)", ""));
                    DataSet columns = DataDesignDA.GetTblCol("problem");
                    if (columns != null && columns.Tables.Count > 0)
                    {
                        foreach (DataRow column in columns.Tables[0].Rows)
                        {
                            string colName = column["ColName"].ToString();
                            fieldFilter.Items.Add(new DropDownItem(colName, colName));
                        }
                    }
                    fieldFilter.EnableDropDownAsChild = false;
                    fieldFilter.Style["z-index"] = "20000";
                    fieldFilter.Width = new Unit("240px");
                    fieldFilter.AutoPostBackFlags.ValueChanged = Infragistics.Web.UI.AutoPostBackFlag.On;
                    fieldFilter.ValueChanged += ddField_ValueChanged;
                    fieldFilter.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    filterCell.Align = "right";
                    filterCell.Controls.Add(fieldFilter);
                    historyTable.Controls.Add(filterRow);

                    HtmlTableRow gridRow = new HtmlTableRow();
                    HtmlTableCell gridCell = new HtmlTableCell();
                    gridRow.Cells.Add(gridCell);
                    dgHistory.Visible = true;
                    phDG.Controls.Remove(dgHistory);
                    gridCell.Controls.Add(dgHistory);
                    historyTable.Controls.Add(gridRow);
                    historyTable.Width = "100%";
                    gridCell.Width = "100%";
                    tabItem.Controls.Add(historyTable);

                    htTabs["history"] = tabItem;
                    htTabText["history"] = LayUtil.RplTm(Application, field);
                    htTabName["history"] = node.Name;
                    // The history grid is first filled with whatever SelectedValue the new
                    // dropdown reports at this point. Only the history and link branches set the
                    // tab caption in this method.
                    UpdateHistoryList(fieldFilter.SelectedValue);
                    tabItem.Text = LayUtil.RplTm(Application, field);
                }
                else if (node.Name == "sys_button6")
                {
                    HtmlTable attachTable = new HtmlTable();
                    HtmlTableRow buttonRow = new HtmlTableRow();
                    HtmlTableCell buttonCell = new HtmlTableCell();
                    buttonRow.Cells.Add(buttonCell);
                    ImageButton addAttach = new ImageButton();
                    addAttach.Style["Cursor"] = "pointer !important";
                    addAttach.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    if (bAllowChange)
                    {
                        addAttach.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        addAttach.Click += btnAttach_Click;
                    }
                    else
                    {
                        addAttach.OnClientClick = "CheckAllowed(this);document.location='ProblemAttach.aspx?field=" + node.Name + "&sys_problem_id=" + problemId + "'; return false;";
                    }
                    addAttach.ID = "btnAttach";
                    addAttach.ToolTip = "Add Attachment";
                    buttonCell.Controls.Add(addAttach);
                    buttonCell.Align = "right";
                    attachTable.Controls.Add(buttonRow);
                    ScriptManager1.RegisterPostBackControl(addAttach);

                    HtmlTableRow gridRow = new HtmlTableRow();
                    HtmlTableCell gridCell = new HtmlTableCell();
                    gridRow.Cells.Add(gridCell);
                    dgAttach.Visible = true;
                    phDG.Controls.Remove(dgAttach);
                    gridCell.Controls.Add(dgAttach);
                    attachTable.Controls.Add(gridRow);
                    attachTable.Width = "100%";
                    gridCell.Width = "100%";
                    tabItem.Controls.Add(attachTable);

                    htTabs["attach"] = tabItem;
                    htTabText["attach"] = LayUtil.RplTm(Application, field);
                    htTabName["attach"] = node.Name;
                    UpdateAttachList();
                    // The link branch writes the same ButtonBack key, so the section built last
                    // decides its value.
                    Session["ButtonBack"] = "ProblemInfo.aspx?field=" + node.Name + "&sys_problem_id=" + problemId;
                }
                else if (node.Name == "sys_button7")
                {
                    HtmlTable commentTable = new HtmlTable();
                    HtmlTableRow buttonRow = new HtmlTableRow();
                    HtmlTableCell buttonCell = new HtmlTableCell();
                    buttonRow.Cells.Add(buttonCell);
                    ImageButton addComment = new ImageButton();
                    addComment.Style["Cursor"] = "pointer !important";
                    addComment.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    if (bAllowChange)
                    {
                        addComment.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        addComment.Click += btnAddCommnt_Click;
                    }
                    else
                    {
                        addComment.OnClientClick = "CheckAllowed(this);document.location='ProblemCommtInfo.aspx?from=problem&field=" + node.Name + "&sys_problem_id=" + problemId + "'; return false;";
                    }
                    addComment.ToolTip = "Add " + Application["appcommentterm"];
                    addComment.ID = "btnAddCommnt";
                    buttonCell.Align = "right";
                    buttonCell.Controls.Add(addComment);
                    commentTable.Controls.Add(buttonRow);
                    ScriptManager1.RegisterPostBackControl(addComment);

                    HtmlTableRow gridRow = new HtmlTableRow();
                    HtmlTableCell gridCell = new HtmlTableCell();
                    // No grid is moved in for comments; the empty cell is kept in hdgCommCell, and
                    // UpdateCommntList is called right after.
                    hdgCommCell = gridCell;
                    gridRow.Cells.Add(gridCell);
                    commentTable.Controls.Add(gridRow);
                    commentTable.Width = "100%";
                    gridCell.Width = "100%";
                    tabItem.Controls.Add(commentTable);

                    htTabs["comment"] = tabItem;
                    htTabText["comment"] = LayUtil.RplTm(Application, field);
                    htTabName["comment"] = node.Name;
                    UpdateCommntList();
                }
                else if (node.Name == "sys_button12")
                {
                    HtmlTable callbackTable = new HtmlTable();
                    HtmlTableRow buttonRow = new HtmlTableRow();
                    HtmlTableCell buttonCell = new HtmlTableCell();
                    buttonRow.Cells.Add(buttonCell);
                    ImageButton addCallback = new ImageButton();
                    addCallback.Style["Cursor"] = "pointer !important";
                    addCallback.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    if (bAllowChange)
                    {
                        addCallback.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        addCallback.Click += btnAddCallback_Click;
                    }
                    else
                    {
                        addCallback.OnClientClick = "CheckAllowed(this);document.location='ProblemCallbackInfo.aspx?from=problem&field=" + node.Name + "&sys_problem_id=" + problemId + "'; return false;";
                    }
                    addCallback.ToolTip = "Add Callback";
                    addCallback.ID = "btnAddCallback";
                    buttonCell.Align = "right";
                    buttonCell.Controls.Add(addCallback);
                    callbackTable.Controls.Add(buttonRow);
                    ScriptManager1.RegisterPostBackControl(addCallback);

                    HtmlTableRow gridRow = new HtmlTableRow();
                    HtmlTableCell gridCell = new HtmlTableCell();
                    gridRow.Cells.Add(gridCell);
                    dgCallback.Visible = true;
                    phDG.Controls.Remove(dgCallback);
                    gridCell.Controls.Add(dgCallback);
                    callbackTable.Controls.Add(gridRow);
                    callbackTable.Width = "100%";
                    gridCell.Width = "100%";
                    tabItem.Controls.Add(callbackTable);

                    htTabs["callback"] = tabItem;
                    htTabText["callback"] = LayUtil.RplTm(Application, field);
                    htTabName["callback"] = node.Name;
                    UpdateCallbackList();
                    // Return URLs stored in Session carry the field name so the page can come back
                    // with this tab selected; the callback and cost URLs also add back=true.
                    Session["CallbackBack"] = "ProblemInfo.aspx?back=true&field=" + node.Name + "&sys_problem_id=" + problemId;
                }
                else if (node.Name == "sys_button13")
                {
                    HtmlTable costTable = new HtmlTable();
                    HtmlTableRow buttonRow = new HtmlTableRow();
                    HtmlTableCell buttonCell = new HtmlTableCell();
                    buttonRow.Cells.Add(buttonCell);
                    ImageButton addCost = new ImageButton();
                    addCost.Style["Cursor"] = "pointer !important";
                    addCost.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    if (bAllowChange)
                    {
                        addCost.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        addCost.Click += btnAddCost_Click;
                    }
                    else
                    {
                        addCost.OnClientClick = "CheckAllowed(this);document.location='CostTransn.aspx?back=Problem&field=" + node.Name + "&from=problem&sys_problem_id=" + problemId + "'; return false;";
                    }
                    addCost.ToolTip = "Add Cost";
                    addCost.ID = "btnAddCost";
                    buttonCell.Align = "right";
                    buttonCell.Controls.Add(addCost);
                    costTable.Controls.Add(buttonRow);
                    ScriptManager1.RegisterPostBackControl(addCost);

                    HtmlTableRow gridRow = new HtmlTableRow();
                    HtmlTableCell gridCell = new HtmlTableCell();
                    gridRow.Cells.Add(gridCell);
                    dgCost.Visible = true;
                    phDG.Controls.Remove(dgCost);
                    gridCell.Controls.Add(dgCost);
                    costTable.Controls.Add(gridRow);
                    tabItem.Controls.Add(costTable);

                    HtmlTableRow totalRow = new HtmlTableRow();
                    HtmlTableCell totalCell = new HtmlTableCell();
                    totalRow.Cells.Add(totalCell);
                    // lbCost is created anew on each build and placed in a bold, right-aligned row
                    // under the cost grid.
                    lbCost = new Label();
                    lbCost.Font.Bold = true;
                    totalCell.Align = "right";
                    totalCell.Controls.Add(lbCost);
                    costTable.Controls.Add(totalRow);
                    costTable.Width = "100%";
                    totalCell.Width = "100%";

                    htTabs["cost"] = tabItem;
                    htTabText["cost"] = LayUtil.RplTm(Application, field);
                    htTabName["cost"] = node.Name;
                    UpdateCostList();
                    Session["CostBack"] = "ProblemInfo.aspx?back=true&field=" + node.Name + "&sys_problem_id=" + problemId;
                }
                else if (node.Name == "sys_button14")
                {
                    // The link section's edit button always posts back to btnLink_Click, whatever
                    // bAllowChange is.
                    HtmlTable linkTable = new HtmlTable();
                    HtmlTableRow buttonRow = new HtmlTableRow();
                    HtmlTableCell buttonCell = new HtmlTableCell();
                    linkTable.Width = "100%";
                    buttonRow.Cells.Add(buttonCell);
                    ImageButton editLink = new ImageButton();
                    editLink.Style["Cursor"] = "pointer !important";
                    editLink.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    editLink.ToolTip = "Edit Links";
                    editLink.ID = "btnEditLink";
                    editLink.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    editLink.Click += btnLink_Click;
                    buttonCell.Align = "right";
                    buttonCell.Width = "100%";
                    buttonCell.Controls.Add(editLink);
                    linkTable.Controls.Add(buttonRow);
                    ScriptManager1.RegisterPostBackControl(editLink);
                    tabItem.Controls.Add(linkTable);

                    tabLink.Visible = true;
                    phDG.Controls.Remove(tabLink);
                    tabItem.Controls.Add(tabLink);
                    // The nested tab strip is cleared before its two sub-tabs are added, so
                    // rebuilding does not duplicate them; Tabs[0] and Tabs[1] below refer to the
                    // requests and changes tabs just added.
                    tabLink.Tabs.Clear();

                    ContentTabItem requestTab = new ContentTabItem();
                    requestTab.Text = Application["apprequestterm"] + "s";
                    tabLink.Tabs.Add(requestTab);
                    requestTab.Controls.Add(dgReq);
                    dgReq.Visible = true;

                    ContentTabItem changeTab = new ContentTabItem();
                    changeTab.Text = "Changes";
                    tabLink.Tabs.Add(changeTab);
                    changeTab.Controls.Add(dgChange);
                    dgChange.Visible = true;

                    tabLink.Tabs[0].BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
                    tabLink.Tabs[1].BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

                    htTabs["link"] = tabItem;
                    htTabText["link"] = LayUtil.RplTm(Application, field);
                    htTabName["link"] = node.Name;
                    UpdateLinkList();
                    tabItem.Text = LayUtil.RplTm(Application, field);
                    Session["ButtonBack"] = "ProblemInfo.aspx?field=" + node.Name + "&sys_problem_id=" + problemId;
                }
            }

            tabItem.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            // ImageAltText carries the node name, and it is the key tab_TabItemsMoved matches form
            // elements against.
            tabItem.ImageAltText = node.Name;
            // The tab whose node name equals ViewState["field"] becomes the selected one.
            if (ViewState["field"].ToString() == node.Name)
            {
                tab.SelectedIndex = tabItem.Index;
            }
            tab.ClientEvents.SelectedIndexChanged = "";
            order++;
            added++;
        }
    }

    /// <summary>
    /// Saves the problem first and stops if that fails. The task page URL is stored in
    /// ViewState["PostConfirmURL"] so a handler run after a prompt, such as imgSaveEsc_Click, can
    /// redirect there later. When PromptPopup returns false, the redirect happens immediately.
    /// </summary>
    private void btnAddTask_Click(object sender, ImageClickEventArgs e)
    {
        if (!SaveProblemData())
        {
            return;
        }
        ViewState["PostConfirmURL"] = "TaskInfo.aspx?from=problem&field=" + htTabName["task"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
        if (!PromptPopup())
        {
            Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }
}
