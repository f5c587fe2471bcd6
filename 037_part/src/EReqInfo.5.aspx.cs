/*
 * Builds a request page from an XML tab layout and sends request e-mail notices. AddTabs walks the
 * layout nodes and creates one content tab per node: description tabs get an HTML editor or a
 * multi-line text box, the attachment tab hosts the attachment grid, and the comment tab hosts a
 * loaded comment control. AddTabs fills the htTabs, htTabText and htTabName tables that
 * UpdateAttachList, UpdateCommntList, the click handlers and the URL helpers later read, so it
 * must run before them. The add buttons save the request through SaveReqData and then redirect,
 * using the request id kept in view state. The e-mail helpers pick templates from a request row
 * and a status lookup, and each send is switched on or off by an application flag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.LayoutControls;
using System.Data.SqlClient;
using System.Data;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Telerik.Web.UI;

public partial class EReqInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
    public string strBackImg = "";
    public string strNewPK = "";
    /// <summary>
    /// When true, the add buttons post back so the request is saved before leaving. When false,
    /// they navigate straight to the add page or call chkAllowComnt, depending on the
    /// applockenduserclose setting.
    /// </summary>
    public bool bAllowChange = true;
    public string strReqClass = "(Defalut)";
    public string strReqLinkType = "";
    /// <summary>
    /// Default size string for drop-downs on the page.
    /// </summary>
    public string MyDDSize = "11px";
    public bool bClosed = true; //When new requests created, we need to test if the User group is closed.
    /// <summary>
    /// Default tab height, in pixels as text.
    /// </summary>
    public string strTabHeight = "200";
    /// <summary>
    /// AddTabs overwrites this with the comment node's commenthtmleditor attribute. The value is
    /// then passed in the comment URLs and to the comment control.
    /// </summary>
    public string strCommentHtml = "true";
    /// <summary>
    /// Stays empty until some code assigns it.
    /// </summary>
    public string reqStatusChanged = String.Empty;

    //---------------------------------
    // Type: PRIVATE
    // Name: AddTabs
    // Parameters: WebTab
    // Returns: None
    // Description: Creates the tab according to the layout
    //---------------------------------
    private void AddTabs(WebTab tab)
    {
        // nTab counts layout nodes already handled and is compared with htTabNode.Count. nId is
        // the next numeric key to try.
        int nTab = 0;
        int nId = 0;
        string strText;
        XmlNode node;
        HtmlTableCell td;
        HtmlTableRow tr;
        HtmlTable htmlTable;
        HyperLink ShowTools;
        ContentTabItem tabT;
        RadEditor txtEdit;
        TextBox txtBox;
        string strHeight;
        string strUrl;
        HtmlTable mytab;
        HtmlTableRow mytr;
        HtmlTableCell mytd;
        string bLockEnduserComment;
        TemplateDataField txCol;
        HtmlTableRow mytr1;
        ImageButton imgbtn, imgbtnAll;  //For add and expand all
        string strOnClientClickOp;

        // The tables are recreated on each build, so lookups only see tabs created by this call.
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();

        // Keys may have gaps, so the loop stops when every node is handled or nId reaches 255.
        // Example: keys "0","2","3" with a count of 3. nId 0 gives nTab 1, key 1 is missing, nId 2
        // gives nTab 2, nId 3 gives nTab 3, and the loop ends.
        while ((nTab < htTabNode.Count) & (nId < 255))
        {
            if (htTabNode[nId.ToString()] != null)
            {
                // Each value in htTabNode is the layout XmlNode for one tab.
                node = (XmlNode)htTabNode[nId.ToString()];
				
				// hide approver tab 
				if(SysDA.GetSettingValue("apprpclevel",Application) != "true" && node.Name == "sys_button14")
				{
					nId++;
					nTab++;
					continue;
				}
				// hide attachment tab 
				if(SysDA.GetSettingValue("appenduserattach",Application) != "true" && node.Name == "sys_button6")
				{
					nId++;
					nTab++;
					continue;
				}
				
				
                // The tab count is read before the new tab is added, so the key is the new tab's
                // position. The value is the layout key, and hidden nodes take no position.
                htTabOrders[tab.Tabs.Count.ToString()] = nId.ToString();

                //add tabs
                //--------------------------------------
                tabT = new ContentTabItem();
                tab.Tabs.Add(tabT);
                tabT.ScrollBars = ContentOverflow.Auto;

                // For these two nodes the inner text names a request field. For the other nodes,
                // node.Name picks the button tab type.
                if (node.InnerText == "sys_problemdesc" || node.InnerText == "sys_solutiondesc")
                {
                    // The editor or text box handles its own scrolling, so the tab's scroll bars
                    // are turned off.
                    tabT.ScrollBars = ContentOverflow.Hidden;

                    tabT.Text = LayUtil.GetAttribute(node, "caption");
                    // The field's current value fills whichever editor is built below.
                    strText = GetValue(node.InnerText);

                    if (LayUtil.GetAttribute(node, "htmleditor") == "true")
                    {
                        htmlTable = new HtmlTable();
                        tr = new HtmlTableRow();
                        td = new HtmlTableCell();

                        htmlTable.Width = "100%";

                        tr.Cells.Add(td);

                        ShowTools = new HyperLink();
                        ShowTools.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                        ShowTools.ToolTip = "Show/Hide Tools";
                        // The link ID comes from the node name, so each description tab gets its
                        // own link.
                        ShowTools.ID = "hl" + node.Name;

                        td.Align = "right";
                        td.Height = "16px";
                        td.Controls.Add(ShowTools);

                        htmlTable.Controls.Add(tr);

                        tr = new HtmlTableRow();
                        td = new HtmlTableCell();
                        td.Width = "100%";
                        tr.Cells.Add(td);

                        // The editor is built from the node's attributes and then filled with the
                        // field value.
                        txtEdit = LayUtil.CreateHTMLEditorInTab(this.Page, node);
                        txtEdit.Content = strText;
                        txtEdit.OnClientCommandExecuting = "OnClientCommandExecuting";
                        txtEdit.EnableResize = false;

                        td.VAlign = "top";
                        td.Controls.Add(txtEdit);
                        htmlTable.Controls.Add(tr);

                        tabT.Controls.Add(htmlTable);

                        // Registers the editor in client-side arrays at slot nLen: field name,
                        // client ID, type "HTML" and size. nLen is then raised so the next control
                        // gets the next slot. The field must have an htColSize entry, because
                        // ToString is called on the lookup.
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txtEdit.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(htColSize[node.InnerText].ToString());
                        sbTxt.Append("';");
                        nLen++;

                        // Keeps references to the two editors so other page code can reach them.
                        if (node.InnerText == "sys_problemdesc")
                            edtProblem = txtEdit;
                        else if (node.InnerText == "sys_solutiondesc")
                            edtSolution = txtEdit;

                        // The link passes the editor's ClientID to Show_HTMLTools, which toggles
                        // the toolbar in the browser.
                        ShowTools.NavigateUrl = "javascript:Show_HTMLTools(this, '" + txtEdit.ClientID + "')";
                    }
                    else
                    {
                        txtBox = new TextBox();
                        txtBox.ID = "text" + node.Name;

                        txtBox.Font.Name = LayUtil.GetAttribute(node, "font-family");
                        // The layout gives font-size as a bare number, so "px" is appended.
                        // Example: "12" becomes 12px.
                        txtBox.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size") + "px");
                        txtBox.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
                        txtBox.Width = new Unit("100%");
                        txtBox.TextMode = TextBoxMode.MultiLine;
                        // The box fills the tab minus 32 pixels. Example: a 200px tab gives a
                        // 168px box.
                        txtBox.Height = new Unit((tab.Height.Value - 32).ToString() + "px");
                        txtBox.Style["overflow"] = "auto";
                        txtBox.Style["position"] = "relative";
                        txtBox.Text = strText;
                        //-------------------------------------------
                        strHeight = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            try
                            {
                                txtBox.MaxLength = Int32.Parse(strHeight);//Use textbox maxlength to limit the length to make consistent with RAD editor version.
                            }
                            catch
                            {
                            }
                        }
                        tabT.Controls.Add(txtBox);
                    }
                }
                else
                {
                    // Tabs other than the two descriptions may show an image, and its tooltip text
                    // goes through RplTm.
                    strUrl = LayUtil.GetAttribute(node, "tabimage");
                    if (strUrl != "")
                    {
                        tabT.ImageUrl = strUrl;
                        tabT.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "tabimagetitle"));
                    }
                    // sys_button6 is the attachment tab. The same name is hidden earlier when
                    // appenduserattach is not "true".
                    if (node.Name == "sys_button6")
                    {
                        //--------------------------------------
                        // SET THE ADD NEW BUTTON
                        //--------------------------------------
                        mytab = new HtmlTable();
                        mytr = new HtmlTableRow();
                        mytd = new HtmlTableCell();

                        mytr.Cells.Add(mytd);
                        imgbtn = new ImageButton();
                        imgbtn.Style["Cursor"] = "pointer !important";
                        imgbtn.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                        // Posting back with the button's own name raises btnAttach_Click, which
                        // saves before opening the attachment page.
                        if (bAllowChange)
                            {
                            imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            imgbtn.Click += new ImageClickEventHandler(btnAttach_Click);
                            }
                        else
                            {
                            strOnClientClickOp = SysDA.GetSettingValue("applockenduserclose",Application);
                            // With applockenduserclose set to "false", the button goes straight to
                            // ReqAttach.aspx without saving. Otherwise chkAllowComnt decides on
                            // the client.
                            if (strOnClientClickOp == "false")
                                imgbtn.OnClientClick = "window.location.href='ReqAttach.aspx?field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"] + "';return false;"; 
                            else
                                imgbtn.Attributes.Add("onClick", "chkAllowComnt(this); return false;"); 
                            }
                        imgbtn.ID = "btnAttach";
                        imgbtn.ToolTip = "Add Attachment";
                        mytd.Controls.Add(imgbtn);
                        mytd.Align = "right";
                        mytab.Controls.Add(mytr);

                        mytr = new HtmlTableRow();
                        mytd = new HtmlTableCell();
                        mytr.Cells.Add(mytd);


                        //-------------------------------------------------------------
                        // SET THE GRID
                        //-------------------------------------------------------------
                        dgAttach.Visible = true;

                        // End users lose the Delete column when appenduserattachdelete is "false".
                        // Session["Role"] must be set, or ToString throws.
                        if (Session["Role"].ToString() == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
                        {
                            txCol = (TemplateDataField)dgAttach.Columns["Delete"];
                            if (txCol != null)
                            {
                                dgAttach.Columns.Remove(txCol);
                            }
                        }

                        // Moves the existing grid out of its placeholder and into the tab's second
                        // row.
                        phDG.Controls.Remove(dgAttach);
                        mytd.Controls.Add(dgAttach);
                        mytab.Controls.Add(mytr);

                        mytab.Width = "100%";
                        mytd.Width = "100%";
                        tabT.Controls.Add(mytab);

                        // These entries must be set before UpdateAttachList, which reads
                        // htTabs["attach"] and htTabText["attach"] to show the row count in the
                        // tab caption.
                        htTabs["attach"] = tabT;
                        htTabText["attach"] = LayUtil.RplTm(Application, node.InnerText);
                        htTabName["attach"] = node.Name;
                        UpdateAttachList();
                            // Stores the return URL that leads back to this page with the
                            // attachment tab selected.
                            Session["ButtonBack"]="EReqInfo.aspx?field=" + node.Name + "&sys_request_id=" + this.ViewState["sys_request_id"];
                    }
                    else if (node.Name == "sys_button7")
                    {

                        mytab = new HtmlTable();
                        mytr = new HtmlTableRow();
                        mytd = new HtmlTableCell();

                        // Read before building the button URLs, which carry this value as
                        // CommentHTML.
                        strCommentHtml = LayUtil.GetAttribute(node, "commenthtmleditor");

                        mytr.Cells.Add(mytd);
                        imgbtn = new ImageButton();
                        imgbtn.Style["Cursor"] = "pointer !important";
                        imgbtn.ImageUrl = "Application_Images/16x16/add_icon_16px.png";

                        //Expand All Image button
                        imgbtnAll = new ImageButton();
                        imgbtnAll.Style["Cursor"] = "pointer !important";
                        imgbtnAll.ImageUrl = "Application_Images/16x16/expandall-16.png";
                        imgbtnAll.OnClientClick = "javascript:expandall();return false;";
                        imgbtnAll.Style["margin-left"] = "8px";
                        imgbtnAll.Style["margin-right"] = "8px";

                        if (bAllowChange)
                        {
                            // The postback raises btnAddCommnt_Click, which saves the request
                            // before opening the comment page.
                            imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            imgbtn.Click += new ImageClickEventHandler(btnAddCommnt_Click);
                        }
                        else
                        {
                            bLockEnduserComment = SysDA.GetSettingValue("applockenduserclose",Application);
                            // With the setting at "false", the button opens EReqComment.aspx
                            // directly. Otherwise chkAllowComnt decides on the client.
                            if(bLockEnduserComment == "false")
                                imgbtn.OnClientClick = "window.location.href='EReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=" + this.ViewState["sys_request_id"] + "';return false;";
                            else 
                                imgbtn.Attributes.Add("onClick","chkAllowComnt(this); return false;"); 

                        }

                        imgbtn.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                        // The tooltip uses the configured comment term. Example: "Note" gives "Add
                        // Note".
                        imgbtn.ToolTip = "Add " + Application["appcommentterm"];
                        imgbtn.ID = "btnAddCommnt";
                        imgbtnAll.ID = "btnexpandall";

                        //Align Buttons to Right Corner of Grid Cell
                        mytd.Align = "right";
                        mytd.Controls.Add(imgbtn);
                        mytd.Controls.Add(imgbtnAll);

                        mytab.Controls.Add(mytr);

                        mytr1 = new HtmlTableRow();
                        mytd = new HtmlTableCell();
                        // UpdateCommntList clears this cell and places the comment control in it,
                        // so it must be assigned before that call.
                        hdgCommCell = mytd;  //copy to class instance.  
                        //add header and data web datagrids
                        mytr1.Cells.Add(mytd);

                        mytab.Controls.Add(mytr1);

                        mytab.Width = "100%";
                        mytd.Width = "100%";
                        tabT.Controls.Add(mytab);
                        htTabs["comment"] = tabT;
                        htTabText["comment"] = LayUtil.RplTm(Application, node.InnerText);
                        htTabName["comment"] = node.Name;
                        // Runs after the comment entries are stored, because it reads
                        // htTabs["comment"], htTabText["comment"] and htTabName.
                        UpdateCommntList();
                    }
                }
                // appbackcolor must be present in Application, or ToString throws.
                tabT.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
                // The alt text holds the layout node name.
                tabT.ImageAltText = node.Name;
                //--------------------------------------
                if (this.ViewState["field"].ToString() == node.Name)
                {
                    tab.SelectedIndex = tabT.Index;
                }
                tab.ClientEvents.SelectedIndexChanged = "";
                // Both counters advance only after a tab is fully built.
                nId++;
                nTab++;

            }
            else
                nId++;
        }
    }
    private void btnAttach_Click(object sender, ImageClickEventArgs e)
    {              
        // If the save fails, the handler does nothing and the user stays on the page.
        if (SaveReqData())
        {
            // The request id comes from view state, so after saving it refers to the saved
            // request.
            this.ViewState["PostConfirmURL"] = "ReqAttach.aspx?from=req&field=" + htTabName["attach"] + "&sys_request_id=" + this.ViewState["sys_request_id"];
            Session["ButtonBack"]="EReqInfo.aspx?field=" + htTabName["attach"] + "&sys_request_id=" + this.ViewState["sys_request_id"];
            // Response.Redirect with one argument ends the current response, so nothing after it
            // runs.
            Response.Redirect((string)this.ViewState["PostConfirmURL"]);
        }
    }
    //Save the request before opening the comment page, so the new add button does not create duplicates.
    private void btnAddCommnt_Click(object sender, ImageClickEventArgs e)
    {
        // If the save fails, no redirect happens.
        if (SaveReqData())
        {
            // The URL carries the comment tab's node name and the HTML-editor flag read in
            // AddTabs.
            this.ViewState["PostConfirmURL"] = "EReqCommtInfo.aspx?from=req&field=" + htTabName["comment"] + "&CommentHTML=" + strCommentHtml + "&sys_request_id=" + this.ViewState["sys_request_id"];
            Response.Redirect((string)this.ViewState["PostConfirmURL"]);
        }
    }

    //---------------------------------
    // Type: PUBLIC
    // ASPX: NO
    // Name: GetAttachUrl
    // Parameters: file name
    // Returns: url
    // Description: called to get the url to download the attachment
    //---------------------------------
    public string GetAttachUrl(object obj)
    {
        // Only the file name is URL-encoded. The request id is appended as it is held in view
        // state, which must contain it.
        return "~/GetAttachment.aspx?fn=" + Server.UrlEncode(obj.ToString()) + "&sys_request_id=" + this.ViewState["sys_request_id"].ToString();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Wired in OnInit so the handler is attached before the grid binds in UpdateAttachList.
        dgAttach.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    //-------------------------------------------
    // Type: PRIVATE
    //
    // Name: dg_InitializeRow
    //
    // Parameters: sender, RowEventArgs
    //
    // Returns: None
    //
    // Description: called to set the attachment grid font
    //---------------------------------
    private void dg_InitializeRow(Object sender, RowEventArgs e)
    {

        // Runs on every row event and applies the font settings to the whole grid each time.
        LayUtil.SetFont(dgAttach, Application);
    }


    //---------------------------------
    // Type: PRIVATE
    // Name: UpdateAttachList
    // Parameters: None
    // Returns: None
    // Description: called to reload the grid containing the attachments
    //---------------------------------
    private void UpdateAttachList()
    {

        // Clears the old source so rebinding shows only the fresh query result.
        dgAttach.ClearDataSource();
        string strId = this.ViewState["sys_request_id"].ToString();
        DataSet ds = RequestDA.GetReqAttachment(strId);

        //Change Added On Date to Local Time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    int localutc = 0;
                    // UtcTimeset is a minute offset, with "+0" and missing meaning no shift.
                    // Example: "-300" turns 10:00 into 05:00.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        localutc = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    DateTime sysDatetime = Convert.ToDateTime(dr["AttachDate"]);
                    DateTime localDatetime = sysDatetime.AddMinutes(localutc);
                    // The shifted time is stored back as text, formatted by ToString with the
                    // session's strculture value.
                    dr["AttachDate"] = localDatetime.ToString(Session["strculture"].ToString());
                }
            }
        }
        // The modified DataSet is bound, so the grid shows the converted dates.
        dgAttach.DataSource = ds;
        dgAttach.DataBind();

        ContentTabItem tabT = (ContentTabItem)htTabs["attach"];
        // Shows the row count in the caption. Example: "Attachments" with three rows reads
        // "Attachments (3)". The DataSet must hold at least one table.
        tabT.Text = htTabText["attach"] + " (" + ((DataSet)dgAttach.DataSource).Tables[0].Rows.Count + ")";
    }

    //---------------------------------
    // Type: PRIVATE
    // Name: UpdateCommntList
    // Parameters: None
    // Returns: None
    // Description: called to reload the grid containing the comments
    //---------------------------------
    private void UpdateCommntList()
    {
        // Same offset rule as the attachment list, but the shifted value stays a DateTime.
        DataSet ds = RequestDA.GetEUserCommentByReqId(this.ViewState["sys_request_id"].ToString());
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    int localutc = 0;
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        localutc = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    DateTime sysDatetime = Convert.ToDateTime(dr["sys_commentdate"]);
                    DateTime localDatetime = sysDatetime.AddMinutes(localutc);
                    dr["sys_commentdate"] = localDatetime; ;
                }
            }
        }

        // Clearing first stops repeated calls from stacking several comment controls in the cell.
        hdgCommCell.Controls.Clear();

        //Don't support image in the middle of content
        string str = string.Empty;
        foreach (var table in ds.Tables)
        {
            foreach (DataRow dr in (table as DataTable).Rows)
            {
                 // Column index 6 holds the comment content. When it contains "<base href=", every
                 // "<base" becomes "<a". Example: "<base href='x'>" becomes "<a href='x'>".
                 str = dr[6].ToString();
                if (str.IndexOf("<base href=")>=0)
                   str= str.Replace("<base", "<a");
                dr[6] = str;
            }
        }

        // The control receives the request id, the tab names, the prepared data and the close and
        // delete flags in this order.
        Control ctrl = LayUtil.LoadControl(this.Page, "EReqHdgCommt.ascx", new object[] { this.ViewState["sys_request_id"].ToString(), htTabName, ds, bClosed, bDelComment, strCommentHtml });
        hdgCommCell.Controls.Add(ctrl);
    
        ContentTabItem tabT = (ContentTabItem)htTabs["comment"];
        // The count comes from the first table. Example: two comments give "Comments (2)".
        tabT.Text = htTabText["comment"] + " (" + ds.Tables[0].Rows.Count + ")";
    }

    //---------------------------------
    // Type: PUBLIC
    // Name: GetNoCommntText
    // Parameters: None
    // Returns: string
    // Description: called to get a text if no comment
    //---------------------------------
    public string GetNoCommntText()
    {
        // Example: with appcommentterm "Note" this returns "No Notes".
        return "No " + Application["appcommentterm"] + "s";

    }
    //---------------------------------
    // Type: PUBLIC
    // Name: GetCommntURL
    // Parameters: comment id
    // Returns: string
    // Description: called to get the url to edit a comment
    //---------------------------------
    public string GetCommntURL(object obj)//Open the comment window directly
    {
        // Builds the edit link for one comment. It also carries the inline flag from view state,
        // so the comment page opens in the same mode.
        return "EReqCommtInfo.aspx?from=req&field=" + htTabName["comment"] + "&CommentHTML=" + strCommentHtml + "&inline=" + this.ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + this.ViewState["sys_request_id"];

    }
    //---------------------------------
    // Type: PUBLIC
    // Name: GetCommntAuthor
    // Parameters: object obj, objEUser
    // Returns: string
    // Description: called to get the author of a comment
    //---------------------------------
    public string GetCommntAuthor(object objUser,object objEUser)
    {
        // Shows the analyst name when one is stored, otherwise the end-user name. An empty string
        // counts as missing.
        string str = objUser.ToString();
        if (str != "")
            return str;
        else
            return objEUser.ToString();
    }
    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        // When a comment row's child rows are populated, that comment is marked as read by the
        // current session user.
        DataRowView dr = (DataRowView)((WebHierarchyData)e.Row.DataItem).Item;
        string id = dr["sys_comment_id"].ToString();
        RequestDA.SetCommentEUserRead(id, Session["User"].ToString());
    }
    //Request status change email notification.
    private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus)
    {
        // oldStatus comes from the given row and is compared with newStatus, so the row should
        // hold the status from before the change.
        string oldStatus = Convert.ToString(drRequest["sys_requeststatus"]);
        string id = Convert.ToString(drRequest["sys_request_id"]);
        string reqclass = Convert.ToString(drRequest["sys_requestclass_id"]);
        //We need to get status related information for email template. 
        DataSet dsStatus = LibReqStatusDA.GetReqStatusById(newStatus);
        // Without a matching status record, no e-mail is sent.
        if (dsStatus != null && dsStatus.Tables.Count > 0 && dsStatus.Tables[0].Rows.Count > 0)
        {
            // A status whose sys_suspend is "2" takes the closing branch. Those e-mails go out
            // even when the old and new status ids match.
            if (Convert.ToString(dsStatus.Tables[0].Rows[0]["sys_suspend"]) == "2") //Close request
            {
                //Notify UserGroup the request has been closed
                if (Application["appemailcloseusergroupflag"].ToString() == "true")
                {
                    string usrgrpid = drRequest["sys_assignedtoanalgroup"].ToString();
                    if (usrgrpid != string.Empty)
                    {
                        DataSet dsUsrGrp = UserDA.GetUserInGrpFullInfo(usrgrpid); //We will need to get user and email for everyone in this group.
                        if (dsUsrGrp != null && dsUsrGrp.Tables.Count > 0 && dsUsrGrp.Tables[0].Rows.Count > 0)
                        {
                            // Every group member with a non-empty address gets a separate e-mail,
                            // with the analyst user name in the fourth argument.
                            foreach (DataRow drUsrGroup in dsUsrGrp.Tables[0].Rows)
                            {
                                string strEmail = Convert.ToString(drUsrGroup["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", strEmail, drUsrGroup["sys_username"].ToString(), "", "request", id, reqclass, RequestDA.GetReqMailCmd(id));
                            }
                        }
                    }
                }
                //Notify Enduser that the request has been closed
                if (Application["appemailcloseenduserflag"].ToString() == "true")
                {
                    string EndUsr = drRequest["sys_eusername"].ToString();
                    if (EndUsr != string.Empty)
                    {
                        DataSet dsEnduser = UserDA.GetEUserInfo(EndUsr);
                        if (dsEnduser != null && dsEnduser.Tables.Count > 0 && dsEnduser.Tables[0].Rows.Count > 0)
                        {
                            string strEmail = Convert.ToString(dsEnduser.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(strEmail))
                            {
                                string closer = "";
                                // With the signature flag on, the current session user is passed
                                // as the closer for the template.
                                if (Application["appemailcloseenduserflagsignature"].ToString() == "true")
                                    closer = Session["User"].ToString();
                                LayUtil.SendOutEmail(Application, "req_close_enduser", strEmail, "", EndUsr, "request", id, reqclass, RequestDA.GetReqMailCmd(id), closer);
                            }
                        }
                    }
                }
                //Notify request owner request has been closed
                if (Application["appemailcloseownerflag"].ToString() == "true")
                {
                    // The owner gets an e-mail only when sys_ownedby is filled and the user lookup
                    // finds an address.
                    string Owner = drRequest["sys_ownedby"].ToString();
                    if (Owner != string.Empty)
                    {
                        DataSet dsOwner = UserDA.GetUserInfo(Owner);
                        if (dsOwner != null && dsOwner.Tables.Count > 0 && dsOwner.Tables[0].Rows.Count > 0)
                        {
                            string strEmail = Convert.ToString(dsOwner.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(strEmail))
                                LayUtil.SendOutEmail(Application, "req_close_requestowner", strEmail, "", Owner, "request", id, reqclass, RequestDA.GetReqMailCmd(id));
                        }
                    }
                }
            }
            else if(oldStatus!=newStatus)
            {

                //Notify UserGroup the request has been changed status
                if (Application["appemailchangestatususergroupflag"].ToString() == "true")
                {
                    string usrgrpid = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);
                    if (usrgrpid != string.Empty)
                    {
                        DataSet dsUsrGrp = UserDA.GetUserInGrpFullInfo(usrgrpid); //We will need to get user and email for everyone in this group.
                        if (dsUsrGrp != null && dsUsrGrp.Tables.Count > 0 && dsUsrGrp.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drUsrGroup in dsUsrGrp.Tables[0].Rows)
                            {
                                string strEmail = Convert.ToString(drUsrGroup["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                    LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", strEmail, drUsrGroup["sys_username"].ToString(), "", "request", id, reqclass, RequestDA.GetReqMailCmd(id));
                            }
                        }
                    }
                }
                //Notify Enduser
                if (Application["appemailchangestatusenduserflag"].ToString() == "true")
                {
                    //if sys_status_value is true only, notify user.
                    string ifVisible = dsStatus.Tables[0].Rows[0]["sys_status_value"].ToString();
                    // The status flag is matched against "True", the text a boolean column gives
                    // through ToString. Any other value skips the end-user e-mail.
                    if (ifVisible == "True")
                    {
                        string EndUsr = Convert.ToString(drRequest["sys_eusername"]);
                        if (EndUsr != string.Empty)
                        {
                            DataSet dsEnduser = UserDA.GetEUserInfo(EndUsr);
                            if (dsEnduser != null && dsEnduser.Tables.Count > 0 && dsEnduser.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = Convert.ToString(dsEnduser.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                {
                                    string changer = "";
                                    // Same signature rule as the closing branch, using the change
                                    // template.
                                    if (Application["appemailchangestatusenduserflagsignature"].ToString() == "true")
                                        changer = Session["User"].ToString();
                                    LayUtil.SendOutEmail(Application, "req_changestatus_enduser", strEmail, "", EndUsr, "request", id, reqclass, RequestDA.GetReqMailCmd(id), changer);
                                }
                            }
                        }
                    }
                }
                //Notify request owner
                if (Application["appemailchangestatusrequestownerflag"].ToString() == "true")
                {
                    //if sys_status_ownervalue is true only, notify user.
                    string displayOwner = dsStatus.Tables[0].Rows[0]["sys_status_ownervalue"].ToString();
                    // The owner is told only when the status's owner flag reads "True".
                    if (displayOwner == "True")
                    {
                        string Owner = Convert.ToString(drRequest["sys_ownedby"]);
                        if (Owner != string.Empty)
                        {
                            DataSet dsOwner = UserDA.GetUserInfo(Owner);
                            if (dsOwner != null && dsOwner.Tables.Count > 0 && dsOwner.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = Convert.ToString(dsOwner.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                    LayUtil.SendOutEmail(Application, "req_changestatus_requestowner", strEmail, Owner, "", "request", id, reqclass, RequestDA.GetReqMailCmd(id));
                            }
                        }
                    }
                }
            }
        }       
    }
    /// <summary>
    /// Sends the creation notice to the request's end user only. Nothing is sent when the end user
    /// has no record or no e-mail address.
    /// </summary>
    private void SendEmailRequestCreated(DataRow drRequest)
    {
        string id = Convert.ToString(drRequest["sys_request_id"]);
        string EndUsr = Convert.ToString(drRequest["sys_eusername"]);
        string reqclass = Convert.ToString(drRequest["sys_requestclass_id"]);

        DataSet dsEnduser = UserDA.GetEUserInfo(EndUsr);
        string strEmail = "";
        if (dsEnduser != null && dsEnduser.Tables.Count > 0 && dsEnduser.Tables[0].Rows.Count > 0)
        {
            strEmail = Convert.ToString(dsEnduser.Tables[0].Rows[0]["sys_email"]);
        }
        if (!string.IsNullOrEmpty(strEmail))
        {
            LayUtil.SendOutEmail(Application, "req_created_by_euser", strEmail, "", EndUsr, "request", id, reqclass, RequestDA.GetReqMailCmd(id));
        }
    }
}
