/*
 * Builds the request page's tab strip from XML layout nodes held in htTabNode, which are keyed by
 * their position as a string. Each node becomes one ContentTabItem. The problem and solution
 * description nodes get a rich editor or a multiline text box. Several named button nodes get a
 * tab with an add button above a grid or a nested tab control taken out of phDG. While building,
 * AddTabs appends JavaScript array assignments to sbTxt and advances nLen, and it files the task,
 * history, attach, comment, callback, cost and link tabs in lookup tables for other members of the
 * partial class. htTabNode, htColSize, sbTxt and ViewState["field"] must be set before the call.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
using System.Xml;
using Telerik.Web.UI;
using Infragistics.Web.UI.ListControls;


using ImageButton = System.Web.UI.WebControls.ImageButton;
using Infragistics.Web.UI;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    //Add Tabs
    private void AddTabs(WebTab tab)
    {
        // Walks positions j upward from 0 while i counts the nodes found, so gaps in the keys are
        // skipped without ending the loop. With keys "0", "2" and "5" and a Count of 3, j visits 0
        // through 5 and i reaches 3 after position 5. The cap of 255 ends the walk even if keys
        // lie beyond position 254. Tabs are added to tab in key order.
        int i, j;
        XmlNode node;

        i = 0;
        j = 0;
        // The four lookup tables are rebuilt on every call, so no entry from an earlier build
        // survives. htTabs, htTabText and htTabName use fixed keys such as "task" or "history",
        // while htTabOrders is keyed by tab index.
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();

        while ((i < htTabNode.Count) && (j < 255))
        {
            // A missing key only advances j. i stays put because no node was consumed.
            if (htTabNode[j.ToString()] == null)
            {
                j++;
            }
            else
            {
                node = (XmlNode)htTabNode[j.ToString()];
                // When the apprpclevel setting is not exactly "true", the sys_button14 node is
                // consumed without creating a tab. Both counters advance so the loop still ends
                // once every node is seen, but nothing is written to htTabOrders for it.
                if (SysDA.GetSettingValue("apprpclevel", Application) != "true" && node.Name == "sys_button14")
                {
                    j++;
                    i++;
                }
                else
                {
                    // Maps the index the new tab is about to get (the count before Add) to the
                    // node's position j. With keys "0" and "3", the tabs at indexes 0 and 1 map to
                    // "0" and "3". Gaps and a skipped sys_button14 node make tab index and
                    // position differ, and this table links the two.
                    htTabOrders[tab.Tabs.Count.ToString()] = j.ToString();
                    ContentTabItem obj = new ContentTabItem();
                    tab.Tabs.Add(obj);
                    obj.ScrollBars = ContentOverflow.Auto;
                    // The two description tabs are matched on the node's inner text, not on its
                    // element name. Their caption comes from the caption attribute, and strContent
                    // holds the field's current value as returned by GetValue.
                    if ((node.InnerText == "sys_problemdesc") || (node.InnerText == "sys_solutiondesc"))
                    {
                        obj.ScrollBars = ContentOverflow.Hidden;
                        obj.Text = LayUtil.GetAttribute(node, "caption");
                        string strContent;
                        strContent = GetValue(node.InnerText);
                        // Non-iPhone browsers get the rich editor or a filtered text box,
                        // depending on the htmleditor attribute. The iPhone path further down
                        // always uses a plain text box with no key filter.
                        if (!IsiPhone())
                        {
                            if (LayUtil.GetAttribute(node, "htmleditor") == "true")
                            {
                                HtmlTable tab1;
                                HtmlTableRow row1;
                                HtmlTableCell cell1;
                                HyperLink url1;
                                RadEditor htmled1;

                                // Lays out a two-row table. The first row holds a right-aligned
                                // 16px icon link that toggles the editor tools, and the second
                                // holds the editor itself.
                                tab1 = new HtmlTable();
                                row1 = new HtmlTableRow();
                                cell1 = new HtmlTableCell();
                                tab1.Width = "100%";
                                row1.Cells.Add(cell1);

                                url1 = new HyperLink();
                                url1.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                                url1.ToolTip = "Show/Hide Tools";
                                // The link ID is derived from the node name, so the problem and
                                // solution tabs each get a distinct link ID.
                                url1.ID = "hl" + node.Name;
                                cell1.Align = "right";
                                cell1.Height = "16px";
                                cell1.Controls.Add(url1);

                                tab1.Controls.Add(row1);
                                row1 = new HtmlTableRow();
                                cell1 = new HtmlTableCell();
                                cell1.Width = "100%";
                                row1.Cells.Add(cell1);

                                // The editor is created by the shared helper from the node's
                                // settings. OnClientCommandExecuting names the client-side
                                // function that the editor calls before a command runs.
                                htmled1 = LayUtil.CreateHTMLEditorInTab(this.Page, node);
                                htmled1.OnClientCommandExecuting = "OnClientCommandExecuting";
                                if (IsiPhone())
                                    htmled1.EditModes = EditModes.Html;

                                htmled1.Content = strContent;
                                // Resizing is turned off so the editor keeps the size the helper
                                // gave it inside the tab.
                                htmled1.EnableResize = false;
                                cell1.VAlign = "top";
                                cell1.Controls.Add(htmled1);

                                tab1.Controls.Add(row1);

                                ((Control)obj).Controls.Add(tab1);
                                // Registers the editor with the client script through four
                                // parallel arrays at index nLen: the field name, the rendered
                                // ClientID, the type tag "HTML" and the column size. With nLen at
                                // 2 this appends arrCtrlID[2]='sys_problemdesc'; and the matching
                                // entries. htColSize must hold an entry for the field, because a
                                // missing key yields null and ToString then throws.
                                sbTxt.Append("arrCtrlID[" + nLen.ToString() + "]='" + node.InnerText + "';");
                                sbTxt.Append("arrClientID[" + nLen.ToString() + "]='" + htmled1.ClientID + "';");
                                sbTxt.Append("arrCtrlType[" + nLen.ToString() + "]='" + "HTML" + "';");
                                sbTxt.Append("arrCtrlSize[" + nLen.ToString() + "]='" + htColSize[node.InnerText].ToString() + "';");
                                // nLen is advanced only after every entry for this control is
                                // written, so all arrays share the same index for one control.
                                nLen++;

                                // Stores the editor in edtProblem or edtSolution by field name.
                                // When a text box is used instead, neither field is assigned here.
                                if (node.InnerText == "sys_problemdesc")
                                    edtProblem = htmled1;
                                else if (node.InnerText == "sys_solutiondesc")
                                    edtSolution = htmled1;

                                // The toggle link is wired last because its script call needs the
                                // editor's ClientID.
                                url1.NavigateUrl = "javascript:Show_HTMLTools(this, '" + htmled1.ClientID + "')";
                            }
                            else
                            {
                                TextBox txtbox1;
                                string strSize;

                                // Text box used when htmleditor is not "true". Font, size and
                                // colour come from node attributes, and the height is the tab
                                // height minus 32 pixels, so a 400px tab gives a 368px box.
                                txtbox1 = new TextBox();
                                txtbox1.ID = "text" + node.Name;
                                txtbox1.Font.Name = LayUtil.GetAttribute(node, "font-family");
                                txtbox1.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size") + "px");
                                txtbox1.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
                                txtbox1.Width = new Unit("99.5%");
                                txtbox1.TextMode = TextBoxMode.MultiLine;
                                txtbox1.Height = new Unit((tab.Height.Value - 32).ToString() + "px");
                                txtbox1.Style["overflow"] = "auto";
                                txtbox1.Style["position"] = "relative";
                                // On every key release, removes the characters matched by [<>].
                                // Text loaded from strContent is not filtered until a key is
                                // pressed.
                                txtbox1.Attributes.Add("onkeyup", "javascript:this.value=this.value.replace(/[<>]/g,'');");
                                

                                // The loaded text is set without filtering. The onkeyup handler
                                // above only cleans it once the user releases a key.
                                txtbox1.Text = strContent;
                                // A numeric column size becomes MaxLength. If int.Parse still
                                // throws on a value that LayUtil.IsNumeric accepted, the error is
                                // swallowed and MaxLength keeps its default of 0, which sets no
                                // limit.
                                strSize = htColSize[node.InnerText].ToString();
                                if (LayUtil.IsNumeric(strSize))
                                {
                                    try
                                    {
                                        txtbox1.MaxLength = int.Parse(strSize);
                                    }
                                    catch
                                    {
                                        //do nothing
                                    }
                                }

                                ((Control)obj).Controls.Add(txtbox1);

                                // Text boxes are registered with the type "TEXTBOX". Unlike the
                                // editor, no arrCtrlSize entry is written at this index.
                                sbTxt.Append("arrCtrlID[" + nLen.ToString() + "]='" + node.InnerText + "';");
                                sbTxt.Append("arrClientID[" + nLen.ToString() + "]='" + txtbox1.ClientID + "';");
                                sbTxt.Append("arrCtrlType[" + nLen.ToString() + "]='" + "TEXTBOX" + "';");
                                nLen++;
                            }
                        }
                        else
                        {
                            // iPhone path. A table with two empty rows is added to the tab first,
                            // and the text box is then appended directly to the tab after that
                            // table, not inside one of its cells.
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;
                            TextBox txtbox1;
                            string strSize;

                            tab1 = new HtmlTable();
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            tab1.Width = "100%";
                            row1.Cells.Add(cell1);

                            tab1.Controls.Add(row1);
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            cell1.Width = "100%";
                            row1.Cells.Add(cell1);

                            tab1.Controls.Add(row1);

                            ((Control)obj).Controls.Add(tab1);

                            txtbox1 = new TextBox();
                            txtbox1.ID = "text" + node.Name;
                            txtbox1.Font.Name = LayUtil.GetAttribute(node, "font-family");
                            txtbox1.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size") + "px");
                            txtbox1.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
                            txtbox1.Width = new Unit("99.5%");
                            txtbox1.TextMode = TextBoxMode.MultiLine;
                            // Uses the same height rule as the other text box: the tab height
                            // minus 32 pixels.
                            txtbox1.Height = new Unit((tab.Height.Value - 32).ToString() + "px");
                            txtbox1.Style["overflow"] = "auto";
                            txtbox1.Style["position"] = "relative";

                            txtbox1.Text = strContent;
                            // Applies the same MaxLength rule as the non-iPhone text box: a failed
                            // parse is ignored.
                            strSize = htColSize[node.InnerText].ToString();
                            if (LayUtil.IsNumeric(strSize))
                            {
                                try
                                {
                                    txtbox1.MaxLength = int.Parse(strSize);
                                }
                                catch
                                {
                                    //do nothing
                                }
                            }

                            ((Control)obj).Controls.Add(txtbox1);

                            //Build Ctrl ID
                            sbTxt.Append("arrCtrlID[" + nLen.ToString() + "]='" + node.InnerText + "';");
                            // Uses the same nLen slot as the arrCtrlID entry just above, so the
                            // arrays stay aligned.
                            sbTxt.Append("arrClientID[" + nLen.ToString() + "]='" + txtbox1.ClientID + "';");
                            sbTxt.Append("arrCtrlType[" + nLen.ToString() + "]='" + "TEXTBOX" + "';");
                            nLen++;
                        }
                    }
                    else
                    {
                        string strTbImg;

                        // Every non-description tab gets its optional image here. An empty
                        // tabimage attribute leaves the tab with no image and no tooltip, and the
                        // tooltip text is passed through LayUtil.RplTm together with the
                        // application state.
                        strTbImg = LayUtil.GetAttribute(node, "tabimage");
                        if (strTbImg != "")
                        {
                            obj.ImageUrl = strTbImg;
                            obj.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "tabimagetitle"));
                        }

                        // Task tab: a right-aligned add button above dgTask. As in the attachment,
                        // comment, callback and cost tabs, the button posts back to a server
                        // handler when bAllowChange is true. Otherwise its client click runs
                        // CheckAllowed and then sets document.location to the task page, passing
                        // the node name and the request ID from ViewState.
                        if (node.Name == "sys_button3") //Task
                        {
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;
                            ImageButton btnAddTask;

                            tab1 = new HtmlTable();
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);
                            btnAddTask = new ImageButton();
                            btnAddTask.Style["Cursor"] = "pointer !important";
                            btnAddTask.ImageUrl = "Application_Images/16x16/add_icon_16px.png";

                            if (bAllowChange)
                            {
                                // The explicit __doPostBack followed by return false replaces the
                                // button's default submit, and the postback raises the Click
                                // handler attached next.
                                btnAddTask.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                btnAddTask.Click += new ImageClickEventHandler(btnAddTask_Click);
                            }
                            else
                                btnAddTask.OnClientClick = "CheckAllowed(this);document.location='TaskInfo.aspx?from=req&field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"] + "'; return false;";

                            btnAddTask.ToolTip = "Add " + Application["appactionterm"];
                            btnAddTask.ID = "btnAddTask";

                            // Registering with the script manager makes this button cause a full
                            // postback even when it sits inside a partial-rendering region.
                            ScriptManager1.RegisterPostBackControl(btnAddTask);

                            cell1.Align = "right";
                            cell1.Controls.Add(btnAddTask);

                            tab1.Controls.Add(row1);
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);

                            // dgTask is made visible, taken out of the phDG placeholder and placed
                            // in the second row, so it renders inside the tab instead of where it
                            // was declared.
                            dgTask.Visible = true;
                            phDG.Controls.Remove(dgTask);
                            cell1.Controls.Add(dgTask);
                            tab1.Controls.Add(row1);

                            tab1.Width = "100%";
                            cell1.Width = "100%";

                            ((Control)obj).Controls.Add(tab1);

                            // Files the tab item, its replaced text and the node name under the
                            // key "task", so the tab can be reached without knowing its index.
                            htTabs["task"] = obj;
                            htTabText["task"] = LayUtil.RplTm(Application, node.InnerText);
                            htTabName["task"] = node.Name;

                            // UpdateTaskList runs only after dgTask sits in the tab.
                            UpdateTaskList();
                        }
                        else if (node.Name == "sys_button5") //History
                        {
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;

                            DropDownItem dditem;
                            DataSet dsViews;

                            tab1 = new HtmlTable();
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);

                            // History tab: a field filter above dgHistory. The first item,
                            // "(None)", has an empty value and is followed by one item per column
                            // name that DataDesignDA.GetTblCol returns for the request table. A
                            // null result or a result with no tables leaves only "(None)".
                            WebDropDown ddField = new WebDropDown();
                            dditem = new DropDownItem("(None)", "");
                            ddField.Items.Add(dditem);
                            dsViews = DataDesignDA.GetTblCol("request");
                            if (dsViews != null && dsViews.Tables.Count > 0)
                            {
                                foreach (System.Data.DataRow dr in dsViews.Tables[0].Rows)
                                {
                                    dditem = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                                    ddField.Items.Add(dditem);
                                }
                            }

                            ddField.EnableDropDownAsChild = false;
                            ddField.Style["z-index"] = "20000";
                            ddField.Width = new Unit("240px");
                            // Changing the selection posts back at once and raises
                            // ddField_ValueChanged.
                            ddField.AutoPostBackFlags.ValueChanged = AutoPostBackFlag.On;
                            ddField.ValueChanged += new DropDownValueChangedEventHandler(ddField_ValueChanged);
                            ddField.DisplayMode = DropDownDisplayMode.DropDown;

                            cell1.Align = "right";
                            cell1.Controls.Add(ddField);

                            tab1.Controls.Add(row1);
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);

                            dgHistory.Visible = true;
                            phDG.Controls.Remove(dgHistory);
                            cell1.Controls.Add(dgHistory);
                            tab1.Controls.Add(row1);

                            tab1.Width = "100%";
                            cell1.Width = "100%";

                            ((Control)obj).Controls.Add(tab1);
                            
                            htTabs["history"] = obj;
                            htTabText["history"] = LayUtil.RplTm(Application, node.InnerText);
                            htTabName["history"] = node.Name;

                            // The list is filled using the dropdown's current value. History and
                            // link are the only button tabs whose text is set in this method.
                            UpdateHistoryList(ddField.SelectedValue);
                            obj.Text = LayUtil.RplTm(Application, node.InnerText);
                        }
                        else if (node.Name == "sys_button6") //Add Attach
                        {
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;
                            ImageButton btnAddAttach;

                            tab1 = new HtmlTable();
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);
                            btnAddAttach = new ImageButton();
                            btnAddAttach.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                            btnAddAttach.Style["Cursor"] = "pointer !important";

                            if (bAllowChange)
                            {
                                btnAddAttach.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                btnAddAttach.Click += new ImageClickEventHandler(btnAttach_Click);
                            }
                            else
                                btnAddAttach.OnClientClick = "CheckAllowed(this);document.location='ReqAttach.aspx?field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"] + "'; return false;";

                            btnAddAttach.ID = "btnAttach";
                            btnAddAttach.ToolTip = "Add Attachment";
                            cell1.Controls.Add(btnAddAttach);

                            ScriptManager1.RegisterPostBackControl(btnAddAttach);

                            cell1.Align = "right";
                            tab1.Controls.Add(row1);
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);
                            // dgAttach is made visible before any columns are pruned.
                            dgAttach.Visible = true;

                            // End users lose the Delete column of dgAttach when the
                            // appenduserattachdelete setting is exactly "false", and the column is
                            // removed only if it is found. Session["Role"] must be set, because
                            // ToString on a missing entry throws.
                            if (Session["Role"].ToString() == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
                            {
                                TemplateDataField tmpl = (TemplateDataField)dgAttach.Columns["Delete"];
                                if (tmpl != null)
                                    dgAttach.Columns.Remove(tmpl);
                            }
                            
                            phDG.Controls.Remove(dgAttach);
                            cell1.Controls.Add(dgAttach);
                            tab1.Controls.Add(row1);

                            tab1.Width = "100%";
                            cell1.Width = "100%";

                            ((Control)obj).Controls.Add(tab1);

                            htTabs["attach"] = obj;
                            htTabText["attach"] = LayUtil.RplTm(Application, node.InnerText);
                            htTabName["attach"] = node.Name;

                            UpdateAttachList();

                            // Stores the return address for the attachment pages. The link tab
                            // writes the same session key, so when both tabs exist the one
                            // processed later wins.
                            Session["ButtonBack"] = "ReqInfo.aspx?field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"];
                        }
                        else if (node.Name == "sys_button7") //Comment
                        {
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;
                            ImageButton btnAddCommnt;
                            ImageButton btnExpandAll;

                            tab1 = new HtmlTable();
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            // The commenthtmleditor attribute is read before the button is
                            // configured because the navigation URL for users without change
                            // rights carries it as the CommentHTML parameter.
                            strCommentHtml = LayUtil.GetAttribute(node, "commenthtmleditor");
                            row1.Cells.Add(cell1);
                            btnAddCommnt = new ImageButton();
                            btnExpandAll = new ImageButton();
                            btnAddCommnt.Style["Cursor"] = "pointer !important";
                            btnAddCommnt.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                            btnExpandAll.Style["Cursor"] = "pointer !important";
                            btnExpandAll.ImageUrl = "Application_Images/16x16/expandall-16.png";
                            // Expand-all works only on the client. It calls expandall() and
                            // returns false, so it never posts back and has no server handler.
                            btnExpandAll.OnClientClick = "javascript:expandall();return false;";
                            btnExpandAll.Style["margin-left"] = "8px";
                            btnExpandAll.Style["margin-right"] = "8px";

                            if (bAllowChange)
                            {
                                btnAddCommnt.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                btnAddCommnt.Click += new ImageClickEventHandler(btnAddCommnt_Click);
                            }
                            else
                                btnAddCommnt.OnClientClick = "CheckAllowed(this);document.location='ReqCommtInfo.aspx?from=req&field=" + node.Name + "&CommentHTML=" + strCommentHtml + "&sys_request_id=" + this.ViewState["sys_request_id"] + "'; return false;";

                            btnAddCommnt.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                            btnAddCommnt.ToolTip = "Add " + Application["appcommentterm"];
                            btnAddCommnt.ID = "btnAddCommnt";
                            btnExpandAll.ID = "btnexpandall";
                            ScriptManager1.RegisterPostBackControl(btnAddCommnt);

                            cell1.Align = "right";
                            cell1.Controls.Add(btnAddCommnt);
                            cell1.Controls.Add(btnExpandAll);

                            tab1.Controls.Add(row1);
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            // The second row's cell is left empty here and kept in hdgCommCell.
                            // Unlike the other list tabs, no grid is moved in, and
                            // UpdateCommntList is called once this cell is in the tab.
                            hdgCommCell = cell1;
                            row1.Cells.Add(cell1);
                            tab1.Controls.Add(row1);

                            tab1.Width = "100%";
                            cell1.Width = "100%";

                            ((Control)obj).Controls.Add(tab1);

                            htTabs["comment"] = obj;
                            htTabText["comment"] = LayUtil.RplTm(Application, node.InnerText);
                            htTabName["comment"] = node.Name;

                            UpdateCommntList();
                        }
                        else if (node.Name == "sys_button12") //Add Callback
                        {
                            // Callback tab: same layout as the task tab. dgCallback sits below an
                            // add button that posts back to btnAddCallback_Click, or that goes to
                            // ReqCallbackInfo.aspx for users without change rights.
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;
                            ImageButton btnAddCallback;

                            tab1 = new HtmlTable();
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);
                            btnAddCallback = new ImageButton();
                            btnAddCallback.Style["Cursor"] = "pointer !important";
                            btnAddCallback.ImageUrl = "Application_Images/16x16/add_icon_16px.png";

                            if (bAllowChange)
                            {
                                btnAddCallback.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                btnAddCallback.Click += new ImageClickEventHandler(btnAddCallback_Click);
                            }
                            else
                                btnAddCallback.OnClientClick = "CheckAllowed(this);document.location='ReqCallbackInfo.aspx?from=req&field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"] + "'; return false;";

                            btnAddCallback.ToolTip = "Add Callback";
                            btnAddCallback.ID = "btnAddCallback";
                            ScriptManager1.RegisterPostBackControl(btnAddCallback);

                            cell1.Align = "right";
                            cell1.Controls.Add(btnAddCallback);

                            tab1.Controls.Add(row1);
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);

                            dgCallback.Visible = true;
                            phDG.Controls.Remove(dgCallback);
                            cell1.Controls.Add(dgCallback);
                            tab1.Controls.Add(row1);

                            tab1.Width = "100%";
                            cell1.Width = "100%";

                            ((Control)obj).Controls.Add(tab1);

                            htTabs["callback"] = obj;
                            htTabText["callback"] = LayUtil.RplTm(Application, node.InnerText);
                            htTabName["callback"] = node.Name;

                            UpdateCallbackList();

                            // The callback return address carries back=true and is stored under
                            // its own session key.
                            Session["CallbackBack"] = "ReqInfo.aspx?back=true&field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"];
                        }
                        else if (node.Name == "sys_button13") //Add Cost
                        {
                            // Cost tab: an add button, dgCost, and a third row holding a bold,
                            // right-aligned label.
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;
                            ImageButton btnAddCost;

                            tab1 = new HtmlTable();
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);
                            btnAddCost = new ImageButton();
                            btnAddCost.Style["Cursor"] = "pointer !important";
                            btnAddCost.ImageUrl = "Application_Images/16x16/add_icon_16px.png";

                            if (bAllowChange)
                            {
                                btnAddCost.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                btnAddCost.Click += new ImageClickEventHandler(btnAddCost_Click);
                            }
                            else
                                btnAddCost.OnClientClick = "CheckAllowed(this);document.location='CostTransn.aspx?back=Req&field=" + node.Name + "&from=req&sys_request_id=" + this.ViewState["sys_request_id"] + "'; return false;";

                            btnAddCost.ToolTip = "Add Cost";
                            btnAddCost.ID = "btnAddCost";
                            ScriptManager1.RegisterPostBackControl(btnAddCost);

                            cell1.Align = "right";
                            cell1.Controls.Add(btnAddCost);

                            tab1.Controls.Add(row1);
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);

                            dgCost.Visible = true;
                            phDG.Controls.Remove(dgCost);
                            cell1.Controls.Add(dgCost);
                            tab1.Controls.Add(row1);

                            tab1.Width = "100%";
                            cell1.Width = "100%";
                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();
                            row1.Cells.Add(cell1);

                            // lbCost is recreated on every build, so it already refers to the
                            // label in this tab when UpdateCostList runs below.
                            lbCost = new Label();
                            lbCost.Font.Bold = true;
                            cell1.Align = "right";
                            cell1.Controls.Add(lbCost);
                            tab1.Controls.Add(row1);

                            ((Control)obj).Controls.Add(tab1);

                            htTabs["cost"] = obj;
                            htTabText["cost"] = LayUtil.RplTm(Application, node.InnerText);
                            htTabName["cost"] = node.Name;

                            UpdateCostList();

                            Session["CostBack"] = "ReqInfo.aspx?back=true&field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"];
                        }
                        else if (node.Name == "sys_button14") //Link
                        {
                            // Link tab, reached only when apprpclevel is "true". Unlike the other
                            // button tabs, its edit button always posts back to btnLink_Click
                            // whatever the value of bAllowChange.
                            HtmlTable tab1;
                            HtmlTableRow row1;
                            HtmlTableCell cell1;
                            ImageButton btnLink;

                            tab1 = new HtmlTable();
                            tab1.Width = "100%";

                            DataSet dssLoggedIn;
                            string strUserRole;
                            int nProblemAllowed, nChangeAllowed;

                            // Reads the logged-in user's problem and change permission flags, so
                            // Session["User"] must be set. A null result, an empty result or a
                            // null column leaves a flag at 0, and the role is taken from Session
                            // only when a user row exists, so without a row both rights count as
                            // missing.
                            dssLoggedIn = UserDA.GetUserInfo(Session["User"].ToString());
                            strUserRole = string.Empty;
                            nProblemAllowed = 0;
                            nChangeAllowed = 0;
                            if (dssLoggedIn != null && dssLoggedIn.Tables.Count > 0 && dssLoggedIn.Tables[0].Rows.Count > 0)
                            {
                                strUserRole = Convert.ToString(Session["Role"]);
                                nProblemAllowed = dssLoggedIn.Tables[0].Rows[0].IsNull("sys_userallowproblem") ? 0 : Convert.ToInt32(dssLoggedIn.Tables[0].Rows[0]["sys_userallowproblem"]);
                                nChangeAllowed = dssLoggedIn.Tables[0].Rows[0].IsNull("sys_userallowchg") ? 0 : Convert.ToInt32(dssLoggedIn.Tables[0].Rows[0]["sys_userallowchg"]);
                            }

                            row1 = new HtmlTableRow();
                            cell1 = new HtmlTableCell();

                            row1.Cells.Add(cell1);
                            btnLink = new ImageButton();
                            btnLink.Style["Cursor"] = "pointer !important";
                            btnLink.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                            btnLink.ToolTip = "Edit Links";
                            btnLink.ID = "btnEditLink";
                            btnLink.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            btnLink.Click += new ImageClickEventHandler(btnLink_Click);

                            cell1.Align = "right";
                            cell1.Width = "100%";
                            cell1.Controls.Add(btnLink);

                            ScriptManager1.RegisterPostBackControl(btnLink);

                            tab1.Controls.Add(row1);
                            ((Control)obj).Controls.Add(tab1);

                            // tabLink, a nested tab control, is moved from phDG into the outer tab
                            // below the button table. It is then cleared and refilled with exactly
                            // two items: index 0 "Problems" holding dgProblem and index 1
                            // "Changes" holding dgChange. The hiding logic below relies on these
                            // indexes.
                            tabLink.Visible = true;
                            phDG.Controls.Remove(tabLink);
                            ((Control)obj).Controls.Add(tabLink);
                            tabLink.Tabs.Clear();

                            ContentTabItem itemLink;

                            itemLink = new ContentTabItem();
                            itemLink.Text = "Problems";
                            tabLink.Tabs.Add(itemLink);
                            ((Control)itemLink).Controls.Add(dgProblem);
                            dgProblem.Visible = true;

                            itemLink = new ContentTabItem();
                            itemLink.Text = "Changes";
                            tabLink.Tabs.Add(itemLink);
                            ((Control)itemLink).Controls.Add(dgChange);
                            dgChange.Visible = true;

                            // Non-administrators with neither a positive problem flag nor a
                            // positive change flag get the outer tab hidden. That item is looked
                            // up as tab.Tabs[i].
                            if (nProblemAllowed <= 0 && strUserRole != "Administrator" && nChangeAllowed <= 0 && strUserRole != "Administrator")
                                tab.Tabs[i].Hidden = true;

                            // Each missing right hides its sub-tab and selects the other one. For
                            // an analyst with problem flag 0 and change flag 2, Problems is hidden
                            // and Changes at index 1 is selected. If both flags are 0, both
                            // sub-tabs are hidden and the later block leaves SelectedIndex at 0.
                            if (nProblemAllowed <= 0 && strUserRole != "Administrator")
                            {
                                tabLink.Tabs[0].Hidden = true;
                                tabLink.SelectedIndex = 1;
                            }

                            if (nChangeAllowed <= 0 && strUserRole != "Administrator")
                            {
                                tabLink.Tabs[1].Hidden = true;
                                tabLink.SelectedIndex = 0;
                            }

                            // Both sub-tabs take the application background colour, as each outer
                            // tab does at the end of the loop body.
                            tabLink.Tabs[0].BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
                            tabLink.Tabs[1].BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

                            htTabs["link"] = obj;
                            htTabText["link"] = LayUtil.RplTm(Application, node.InnerText);
                            htTabName["link"] = node.Name;

                            UpdateLinkList();
                            obj.Text = LayUtil.RplTm(Application, node.InnerText);

                            // Writes the same ButtonBack key as the attachment tab, with this
                            // tab's node name.
                            Session["ButtonBack"] = "ReqInfo.aspx?field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"];
                        }
                    }

                    // These steps run for every tab that is added, including description tabs and
                    // tabs whose node matched no branch. The node name is stored as the tab's
                    // image alt text.
                    obj.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
                    obj.ImageAltText = node.Name;

                    // The tab whose node name equals ViewState["field"] becomes selected. If none
                    // matches, the selection is left unchanged. ViewState["field"] must be
                    // non-null, or ToString throws.
                    if (this.ViewState["field"].ToString() == node.Name)
                        tab.SelectedIndex = obj.Index;

                    // Leaves the tab control with an empty client handler for
                    // SelectedIndexChanged. The handler is reset on each added tab.
                    tab.ClientEvents.SelectedIndexChanged = "";

                    // Both counters advance together once a tab has been built.
                    j++;
                    i++;
                }
            }
        }
    }
}
