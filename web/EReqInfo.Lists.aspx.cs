/*
 * Builds the tab strip of an end-user request page from configured XML nodes and sends the emails
 * tied to request status changes and creation. AddTabs walks htTabNode and creates one tab per
 * node. Description fields become an HTML editor or a multi-line text box; the attachment and
 * comment nodes get their grid or comment list. Those two tabs record their tab item, caption and
 * node name in htTabs, htTabText and htTabName under the keys "attach" and "comment".
 * UpdateAttachList, UpdateCommntList and the click handlers read those keys, so AddTabs has to run
 * first. The email methods choose recipients from the request row, the target status and
 * application flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.Web.UI.LayoutControls;
using System.Text;
using System.Collections;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Drawing;
using Telerik.Web.UI;
using Infragistics.Web.UI.GridControls;

public partial class EReqInfo : System.Web.UI.Page
{
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Hooked during init so every row bound later, including the binds done by
        // UpdateAttachList, reapplies the configured grid font.
        this.dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    public string strBackImg = "";
    public string strNewPK = "";
    public bool bAllowChange = true;
    public string strReqClass = "(Defalut)";
    public string strReqLinkType = "";

    private List<SusPeriod> listSus = null;
    private XmlDocument xmlHours = null;
    private Hashtable htOpenHr = null;
    private Hashtable htCloseHr = null;

    public int nReqTypeCtrlCnt = 0;
    public Hashtable htCtrl = null;
    public Hashtable htCtrlNode = null;
    public string[] strReqTypeArray = null;
    public string MyDDSize = "11px";

    public bool bShowTab = false;
    public Hashtable htTabNode = null;
    public Hashtable htTabOrders = null;
    public Hashtable htTabNodeWithInvIndex = null;
    public Hashtable htTabs = null;
    public Hashtable htTabText = null;
    public Hashtable htTabName = null;
    public Hashtable htBRVal = null;
    public bool bRule = false;
    public bool bDelComment = false;
    public bool bClosed = true;
    /// <summary>
    /// Collects client-side script that fills parallel arrays (control ID, client ID, type, size);
    /// nLen is the shared next index into those arrays.
    /// </summary>
    public StringBuilder sbTxt = null;
    public int nLen = 0;
    public string strTabHeight = "200";
    public RadEditor edtProblem = null;
    public RadEditor edtSolution = null;
    /// <summary>
    /// Carried as the text "true" or other into the comment page URLs; AddTabs replaces it with the
    /// comment node's commenthtmleditor attribute.
    /// </summary>
    public string strCommentHtml = "true";
    /// <summary>
    /// Cell that holds the comment list; stays null until the comment tab is built, and
    /// UpdateCommntList empties and refills it.
    /// </summary>
    private HtmlTableCell hdgCommCell = null;

    public bool HistFlag = false;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    #region Add Tab to Tab Control
    public int ctrCount = 0;
    /// <summary>
    /// Tabs are created in ascending order of the numeric string keys of htTabNode. nCtr counts
    /// nodes handled, including skipped ones, and ends the loop once it equals the table size. For
    /// keys "0","2","3": 0 makes a tab, 1 is missing and only advances nNode, 2 and 3 make tabs,
    /// and the loop stops at nCtr 3.
    /// </summary>
    private void AddTabs(Infragistics.Web.UI.LayoutControls.WebTab tab)
    {
        int nCtr = 0;
        byte nNode = 0;
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();

        // nNode is a byte, so keys above "254" are never reached even if the table holds them.
        while (nCtr < htTabNode.Count && nNode < byte.MaxValue)
        {
            if (htTabNode[nNode.ToString()] == null)
            {
                nNode++;
                continue;
            }
            XmlNode xmlRoot = (XmlNode)htTabNode[nNode.ToString()];

            // The approval tab and the end-user attachment tab are dropped unless their setting is
            // exactly "true"; they still count toward nCtr so the loop can finish.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true" && xmlRoot.Name == "sys_button14")
            {
                nNode++;
                nCtr++;
                continue;
            }
            if (SysDA.GetSettingValue("appenduserattach", Application) != "true" && xmlRoot.Name == "sys_button6")
            {
                nNode++;
                nCtr++;
                continue;
            }

            // Maps the index the new tab is about to take to its node key. When node "3" becomes
            // the first tab, htTabOrders["0"] is "3".
            htTabOrders[tab.Tabs.Count.ToString()] = nNode.ToString();

            ContentTabItem xmlNew = new ContentTabItem();
            tab.Tabs.Add(xmlNew);
            xmlNew.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;

            //### if first node is a textbox
            if (xmlRoot.InnerText == "sys_problemdesc" || xmlRoot.InnerText == "sys_solutiondesc")
            {
                xmlNew.ScrollBars = Infragistics.Web.UI.ContentOverflow.Scroll;
                xmlNew.Text = LayUtil.GetAttribute(xmlRoot, "caption");
                string Val = GetValue(xmlRoot.InnerText);
                if (LayUtil.GetAttribute(xmlRoot, "htmleditor") == "true")
                {
                    HtmlTable htmlTable1 = new HtmlTable();
                    HtmlTableRow htmlTr1 = new HtmlTableRow();
                    HtmlTableCell htmlTd1 = new HtmlTableCell();

                    htmlTable1.Width = "100%";

                    htmlTr1.Cells.Add(htmlTd1);
                    HyperLink Hll = new HyperLink();

                    Hll.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                    Hll.ToolTip = "Show/Hide Tools";
                    Hll.ID = "hl" + xmlRoot.Name;

                    htmlTd1.Align = "right";
                    htmlTd1.Height = "16px";
                    htmlTd1.Controls.Add(Hll);

                    htmlTable1.Controls.Add(htmlTr1);

                    htmlTr1 = new HtmlTableRow();
                    htmlTd1 = new HtmlTableCell();

                    htmlTd1.Width = "100%";
                    htmlTr1.Cells.Add(htmlTd1);
                    // Sits in its own table row under a right-aligned toolbar-toggle link, filling
                    // the tab width.
                    RadEditor edtTab = LayUtil.CreateHTMLEditorInTab(this.Page,xmlRoot);

                    edtTab.Content = Val;
                    edtTab.OnClientCommandExecuting = "OnClientCommandExecuting";
                    edtTab.EnableResize = false;
                    htmlTd1.VAlign = "top";
                    htmlTd1.Controls.Add(edtTab);
                    htmlTable1.Controls.Add(htmlTr1);

                    xmlNew.Controls.Add(htmlTable1);

                    // Registers the editor in the client arrays under the next nLen slot.
                    // htColSize must hold an entry for this field name.
                    sbTxt.Append("arrCtrlID["); sbTxt.Append(nLen.ToString()); sbTxt.Append("]='"); sbTxt.Append(xmlRoot.InnerText); sbTxt.Append("';");
                    sbTxt.Append("arrClientID["); sbTxt.Append(nLen.ToString()); sbTxt.Append("]='"); sbTxt.Append(edtTab.ClientID); sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType["); sbTxt.Append(nLen.ToString()); sbTxt.Append("]='"); sbTxt.Append("HTML"); sbTxt.Append("';");
                    sbTxt.Append("arrCtrlSize["); sbTxt.Append(nLen.ToString()); sbTxt.Append("]='"); sbTxt.Append(htColSize[xmlRoot.InnerText].ToString()); sbTxt.Append("';");
                    nLen++;
                    // Kept so other page code can reach the problem and solution editors directly.
                    if (xmlRoot.InnerText == "sys_problemdesc")
                    {
                        edtProblem = edtTab;
                    }
                    else if (xmlRoot.InnerText == "sys_solutiondesc")
                    {
                        edtSolution = edtTab;
                    }
                    // Assigned after the editor exists because the link needs the editor's client
                    // ID.
                    Hll.NavigateUrl = "javascript:Show_HTMLTools(this, '" + edtTab.ClientID + "')";
                }
                else
                {
                    TextBox txtTab = new TextBox();
                    txtTab.ID = "text" + xmlRoot.Name;
                    txtTab.Font.Name = LayUtil.GetAttribute(xmlRoot, "font-family");
                    txtTab.Font.Size = new FontUnit(LayUtil.GetAttribute(xmlRoot, "font-size") + "px");
                    txtTab.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlRoot, "color"));

                    txtTab.Width = new Unit("100%");
                    txtTab.TextMode = TextBoxMode.MultiLine;
                    // Leaves 32 px of the tab for its header; a 232 px tab gives a 200px box.
                    txtTab.Height = new Unit((tab.Height.Value - 32).ToString() + "px");
                    txtTab.Style["overflow"] = "auto";
                    txtTab.Style["position"] = "relative";
                    txtTab.Text = Val;

                    string strMax = htColSize[xmlRoot.InnerText].ToString();
                    // A limit is set only for numeric sizes; a value int.Parse rejects, such as
                    // one too large for an int, leaves the box without a limit.
                    if (LayUtil.IsNumeric(strMax))
                    {
                        try { txtTab.MaxLength = int.Parse(strMax); }
                        catch { }
                    }

                    xmlNew.Controls.Add(txtTab);
                }
            }
            else
            {
                // A tab image is optional; its tooltip text goes through RplTm first.
                string strTabImg = LayUtil.GetAttribute(xmlRoot, "tabimage");
                if (strTabImg != "")
                {
                    xmlNew.ImageUrl = strTabImg;
                    xmlNew.ToolTip
                        = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlRoot, "tabimagetitle"));
                }

                // Attachment tab: a right-aligned add button above the attachment grid.
                if (xmlRoot.Name == "sys_button6")
                {
                    HtmlTable html = new HtmlTable();
                    HtmlTableRow htr = new HtmlTableRow();
                    HtmlTableCell hti = new HtmlTableCell();
                    htr.Cells.Add(hti);

                    ImageButton Hll = new ImageButton();
                    Hll.Style["Cursor"] = "pointer !important";
                    Hll.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
                    // When changes are allowed the click posts back through __doPostBack under the
                    // button's own name so the server raises btnAttach_Click. The trailing return
                    // false stops the browser's default image submit.
                    if (bAllowChange)
                    {
                        Hll.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        Hll.Click += new ImageClickEventHandler(btnAttach_Click);
                    }
                    else
                    {
                        // When changes are not allowed, the applockenduserclose setting decides
                        // what the click does. Only the value "false" makes the button open the
                        // attachment page. Any other value routes the click to chkAllowComnt
                        // and cancels the postback.
                        string sValue = SysDA.GetSettingValue("applockenduserclose", Application);
                        if (sValue == "false")
                        {
                            // Goes to the attachment page on the client without saving the request
                            // first.
                            Hll.OnClientClick = "window.location.href='ReqAttach.aspx?field=" + xmlRoot.Name +
                            "&sys_request_id=" + this.ViewState["sys_request_id"] + "';return false;";
                        }
                        else
                        {
                            Hll.Attributes.Add("onClick", "chkAllowComnt(this); return false;");
                        }
                    }
                    Hll.ID = "btnAttach";
                    Hll.ToolTip = "Add Attachment";

                    hti.Controls.Add(Hll);
                    hti.Align = "right";
                    html.Controls.Add(htr);

                    htr = new HtmlTableRow();
                    hti = new HtmlTableCell();
                    htr.Cells.Add(hti);

                    dgAttach.Visible = true;
                    
                    // End users lose the Delete column when attachment deletion is turned off for
                    // them. Session["Role"] must be set.
                    if (Session["Role"].ToString() == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
                    {
                        TemplateDataField lic = (TemplateDataField)this.dgAttach.Columns["Delete"];
                        if (lic != null)
                        {
                            this.dgAttach.Columns.Remove(lic);
                        }
                    }

                    // Moves the grid out of its placeholder into the tab cell so it renders inside
                    // the tab.
                    phDG.Controls.Remove(dgAttach);
                    hti.Controls.Add(dgAttach);
                    html.Controls.Add(htr);

                    html.Width = "100%";
                    hti.Width = "100%";

                    xmlNew.Controls.Add(html);

                    // Must be stored before UpdateAttachList, which reads htTabs["attach"] and
                    // htTabText["attach"] to write the count caption.
                    htTabs["attach"] = xmlNew;
                    htTabText["attach"] = LayUtil.RplTm(Application, xmlRoot.InnerText);
                    htTabName["attach"] = xmlRoot.Name;
                    
                    UpdateAttachList();
                    // Tells the attachment page where to return so this tab is selected again.
                    Session["ButtonBack"] = "EReqInfo.aspx?field=" + xmlRoot.Name +
                            "&sys_request_id=" + this.ViewState["sys_request_id"];
                }
                else if (xmlRoot.Name == "sys_button7")
                {
                    // Kept in strCommentHtml, which UpdateCommntList and the comment URLs pass on.
                    strCommentHtml = LayUtil.GetAttribute(xmlRoot, "commenthtmleditor");
                    // The returned cell has to be stored before UpdateCommntList runs, since that
                    // method fills it.
                    hdgCommCell = FormPageBR.CommentTab(xmlNew, Application, bAllowChange, btnAddCommnt_Click,
                        "EReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=" + this.ViewState["sys_request_id"]);

                    htTabs["comment"] = xmlNew;
                    htTabText["comment"] = LayUtil.RplTm(Application, xmlRoot.InnerText);
                    htTabName["comment"] = xmlRoot.Name;

                    UpdateCommntList();
                }
            }
            xmlNew.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            xmlNew.ImageAltText = xmlRoot.Name;

            // ViewState["field"] selects the tab whose node name matches. A return URL with
            // field=sys_button6 reopens the attachment tab.
            if (ViewState["field"].ToString() == xmlRoot.Name)
            {
                tab.SelectedIndex = xmlNew.Index;
            }
            tab.ClientEvents.SelectedIndexChanged = "";
            
            nNode++;
            nCtr++;
        }
    }
    #endregion Add Tab to Tab Control

    public string reqStatusChanged = string.Empty;

    #region AttachControl

    /// <summary>
    /// Saves the request first; only when SaveReqData succeeds does it redirect to the attachment
    /// page. On failure the user stays on this page.
    /// </summary>
    private void btnAttach_Click(object sender, System.EventArgs e)
    {
        if(SaveReqData())
        {                    
            this.ViewState["PostConfirmURL"] = "ReqAttach.aspx?from=req&field=" + htTabName["attach"] +
            "&sys_request_id=" + this.ViewState["sys_request_id"];
            Session["ButtonBack"] = "EReqInfo.aspx?field=" + htTabName["attach"] + "&sys_request_id=" + this.ViewState["sys_request_id"];

            // Response.Redirect with one argument ends the response, so nothing after it runs.
            Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    public string GetAttachUrl(object obj)
    {
        // The file name is URL-encoded so spaces and symbols in it survive as the fn query value.
        return "~/GetAttachment.aspx?fn=" + Server.UrlEncode(obj.ToString())
                + "&sys_request_id=" + this.ViewState["sys_request_id"].ToString();
    }
    #endregion

    #region Set Font for datagrid
    /// <summary>
    /// Applies the font to the whole grid, not just the row raised by the event.
    /// </summary>
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(dgAttach, Application);
    }
    #endregion

    #region Update Attachment list
    /// <summary>
    /// Loads the request's attachments, rebinds the grid and rewrites the tab caption with the row
    /// count. It relies on AddTabs having stored the "attach" entries.
    /// </summary>
    private void UpdateAttachList()
    {
        this.dgAttach.ClearDataSource();
        string sys_request_id = this.ViewState["sys_request_id"].ToString();

        DataSet ds = RequestDA.GetReqAttachment(sys_request_id);
        // With local time on, each AttachDate is shifted by the session offset in minutes. It is
        // then replaced by text formatted with the session's strculture value.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    int sign = 0;
                    // An offset of "+0", empty or null leaves the shift at 0. "-300" moves 10:00
                    // back to 05:00.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        sign = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    DateTime dtX = Convert.ToDateTime(row["AttachDate"]).AddMinutes(sign);
                    row["AttachDate"] = dtX.ToString(Session["strculture"].ToString());
                }
            }
        }               
        this.dgAttach.DataSource = ds;
        dgAttach.DataBind();

        ContentTabItem tab = (ContentTabItem)htTabs["attach"];
        // A caption of "Attachments" with three rows becomes "Attachments (3)".
        tab.Text = htTabText["attach"] + " (" + ((DataSet) dgAttach.DataSource).Tables[0].Rows.Count +")";
    }
    #endregion

    #region Comment control

    /// <summary>
    /// Same save-then-redirect order as the attachment button, but it opens the new-comment page.
    /// That page gets the comment HTML flag and the comment node name.
    /// </summary>
    private void btnAddCommnt_Click(object sender, System.EventArgs e)
    {
        if (SaveReqData())
        {
            this.ViewState["PostConfirmURL"] = "EReqCommtInfo.aspx?from=req&field=" + htTabName["comment"] + "&CommentHTML=" + strCommentHtml + "&sys_request_id=" + this.ViewState["sys_request_id"];
            Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }        
    }

    /// <summary>
    /// Shifts comment dates the same way as attachments. These stay DateTime values rather than
    /// formatted text.
    /// </summary>
    private void UpdateCommntList()
    {
        DataSet ds = RequestDA.GetEUserCommentByReqId(this.ViewState["sys_request_id"].ToString());

        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    int sign = 0;
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        sign = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    row["sys_commentdate"] = Convert.ToDateTime(row["sys_commentdate"]).AddMinutes(sign);
                }
            }
        }       
        
        // Cleared first so a second call does not stack a second list control in the cell.
        hdgCommCell.Controls.Clear();
        // The user control gets the request ID, tab names, data and the closed, delete and HTML
        // flags it needs to render the list.
        Control c = LayUtil.LoadControl(this.Page, "EReqHdgCommt.ascx", this.ViewState["sys_request_id"].ToString(), htTabName, ds, bClosed, bDelComment, strCommentHtml);

        hdgCommCell.Controls.Add(c);

        ContentTabItem tab = (ContentTabItem)htTabs["comment"];
        // Reads Tables[0], so the comment query has to return at least one table.
        tab.Text = htTabText["comment"] + " (" + ds.Tables[0].Rows.Count +")";
    }

    public string GetNoCommntText()
    {
        // An appcommentterm of "Note" gives "No Notes".
        return ("No " + Application["appcommentterm"] + "s");
    }

    public string GetCommntURL(object obj)
    {
        // Opens one existing comment; the inline value from view state is passed along unchanged.
        return ("EReqCommtInfo.aspx?from=req&field=" + htTabName["comment"] + "&CommentHTML=" + strCommentHtml + 
                            "&inline=" + this.ViewState["inline"] + 
                            "&sys_comment_id=" + obj.ToString() + 
                            "&sys_request_id=" + this.ViewState["sys_request_id"]);
    }

    public string GetCommntAuthor(object objUser, object objEUser)
    {
        string strAuthor = objUser.ToString();
        // An empty analyst user name falls back to the end-user name.
        if (strAuthor != "") return strAuthor;
        else return objEUser.ToString();
    }

    /// <summary>
    /// Fires when a comment's child rows are populated. Expanding a comment therefore marks it read
    /// for the session user.
    /// </summary>
    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        DataRowView dr = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)e.Row.DataItem).Item;
        string strCommentId = dr["sys_comment_id"].ToString();
        RequestDA.SetCommentEUserRead(strCommentId, Session["User"].ToString());
    }
    #endregion

    /// <summary>
    /// Looks up the target status. If its sys_suspend is "2", close emails go to the assigned
    /// group, the end user and the owner, each behind its own application flag. Otherwise emails go
    /// out only when the status actually changes.
    /// </summary>
    private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus)
    {

        string sStatus = Convert.ToString(drRequest["sys_requeststatus"]);
        string sReqID = Convert.ToString(drRequest["sys_request_id"]);
        string sReqClassID = Convert.ToString(drRequest["sys_requestclass_id"]);


        // If the status lookup returns no row, no email is sent at all.
        DataSet dsReqStatus = LibReqStatusDA.GetReqStatusById(newStatus);
        if (dsReqStatus != null && dsReqStatus.Tables.Count > 0
            && dsReqStatus.Tables[0].Rows.Count > 0)
        {
            // The close branch does not compare old and new status, so re-saving a closed status
            // sends the close emails again.
            if (Convert.ToString(dsReqStatus.Tables[0].Rows[0]["sys_suspend"]) == "2")
            {
                if (Application["appemailcloseusergroupflag"].ToString() == "true")
                {
                    string strGroup = drRequest["sys_assignedtoanalgroup"].ToString();
                    if (strGroup != "")
                    {
                        DataSet dsUsers = UserDA.GetUserInGrpFullInfo(strGroup);
                        if (dsUsers != null && dsUsers.Tables.Count > 0
                            && dsUsers.Tables[0].Rows.Count > 0)
                        {
                            // Each group member with a non-empty address gets a separate email
                            // addressed by user name.
                            foreach (DataRow Drr in dsUsers.Tables[0].Rows)
                            {
                                string toEmail = Convert.ToString(Drr["sys_email"]);
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", toEmail, Drr["sys_username"].ToString(), "", "request", sReqID, sReqClassID,
                                        RequestDA.GetReqMailCmd(sReqID));
                                }
                            }
                        }
                    }
                }
                if (Application["appemailcloseenduserflag"].ToString() == "true")
                {
                    string strEndUser = drRequest["sys_eusername"].ToString();
                    if (strEndUser != "")
                    {
                        DataSet ds = UserDA.GetEUserInfo(strEndUser);
                        if (ds != null && ds.Tables.Count > 0
                            && ds.Tables[0].Rows.Count > 0)
                        {
                            string toEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(toEmail))
                            {
                                var strEUsersignature = "";
                                // When the signature flag is on, the session user's name is passed
                                // as the email signature.
                                if (Application["appemailcloseenduserflagsignature"].ToString() == "true")
                                {
                                    strEUsersignature = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "req_close_enduser", toEmail, "", strEndUser, "request", sReqID, sReqClassID,
                                RequestDA.GetReqMailCmd(sReqID), strEUsersignature);
                            }

                        }
                    }
                }
                if (Application["appemailcloseownerflag"].ToString() == "true")
                {
                    string strOwner = drRequest["sys_ownedby"].ToString();
                    if (strOwner != "")
                    {
                        DataSet ds = UserDA.GetUserInfo(strOwner);
                        if (ds != null && ds.Tables.Count > 0
                            && ds.Tables[0].Rows.Count > 0)
                        {
                            string toEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(toEmail))
                            {
                                LayUtil.SendOutEmail(Application, "req_close_requestowner", toEmail, "", strOwner, "request", sReqID, sReqClassID,
                                RequestDA.GetReqMailCmd(sReqID));
                            }

                        }
                    }
                }
            }
            else
            {
                // Outside the close case, an unchanged status sends nothing.
                if (sStatus != newStatus)
                {
                    if (Application["appemailchangestatususergroupflag"].ToString() == "true")
                    {
                        string strGroup = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);
                        if (strGroup != "")
                        {
                            DataSet dsUsers = UserDA.GetUserInGrpFullInfo(strGroup);
                            if (dsUsers != null && dsUsers.Tables.Count > 0
                                && dsUsers.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow Drr in dsUsers.Tables[0].Rows)
                                {
                                    string toEmail = Convert.ToString(Drr["sys_email"]);
                                    if (!string.IsNullOrEmpty(toEmail))
                                    {
                                        LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", toEmail, Drr["sys_username"].ToString(), "", "request", 
                                            sReqID, sReqClassID, RequestDA.GetReqMailCmd(sReqID));
                                    }
                                }
                            }
                        }
                    }
                    if (Application["appemailchangestatusenduserflag"].ToString() == "true")
                    {

                        // The end user is notified only if this status has its sys_status_value
                        // column set to "True". The application-wide flag must also be on.
                        var strStatus_Value = dsReqStatus.Tables[0].Rows[0]["sys_status_value"].ToString();
                        if (strStatus_Value == "True")
                        {
                            string strEndUser = Convert.ToString(drRequest["sys_eusername"]);
                            if (strEndUser != "")
                            {
                                DataSet ds = UserDA.GetEUserInfo(strEndUser);
                                if (ds != null && ds.Tables.Count > 0
                                    && ds.Tables[0].Rows.Count > 0)
                                {
                                    string toEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);
                                    if (!string.IsNullOrEmpty(toEmail))
                                    {
                                        var strEUsersignature = "";
                                        if (Application["appemailchangestatusenduserflagsignature"].ToString() == "true")
                                        {
                                            strEUsersignature = Session["User"].ToString();
                                        }
                                        LayUtil.SendOutEmail(Application, "req_changestatus_enduser", toEmail, "", strEndUser, "request", sReqID, 
                                                    sReqClassID, RequestDA.GetReqMailCmd(sReqID), strEUsersignature);
                                    }

                                }
                            }
                        }
                    }

                    if (Application["appemailchangestatusrequestownerflag"].ToString() == "true")
                    {
                        // The owner is likewise gated by the status's own sys_status_ownervalue
                        // column in addition to the application flag.
                        var strStatusOwner_Value = dsReqStatus.Tables[0].Rows[0]["sys_status_ownervalue"].ToString();
                        if (strStatusOwner_Value == "True")
                        {
                            string strOwner = Convert.ToString(drRequest["sys_ownedby"]);
                            if (strOwner != "")
                            {
                                DataSet ds = UserDA.GetUserInfo(strOwner);
                                if (ds != null && ds.Tables.Count > 0
                                    && ds.Tables[0].Rows.Count > 0)
                                {
                                    string toEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);
                                    if (!string.IsNullOrEmpty(toEmail))
                                    {
                                        LayUtil.SendOutEmail(Application, "req_changestatus_requestowner", toEmail, strOwner, "", "request", 
                                                    sReqID, sReqClassID, RequestDA.GetReqMailCmd(sReqID));
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the created notice to the request's end user. It is skipped when the user lookup finds
    /// no row or the address is empty.
    /// </summary>
    private void SendEmailRequestCreated(DataRow drRequest)
    {
        string sReqID = Convert.ToString(drRequest["sys_request_id"]);
        string sEUserName = Convert.ToString(drRequest["sys_eusername"]); 
        string sReqClassID = Convert.ToString(drRequest["sys_requestclass_id"]);

        DataSet ds = UserDA.GetEUserInfo(sEUserName);
        string toEmail = "";
        if (ds != null && ds.Tables.Count > 0
            && ds.Tables[0].Rows.Count > 0)
        {
            toEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);

        }
        
        if (!string.IsNullOrEmpty(toEmail))
            LayUtil.SendOutEmail(Application, "req_created_by_euser", toEmail,
                "", sEUserName, "request", sReqID, sReqClassID, RequestDA.GetReqMailCmd(sReqID));
    }
}
