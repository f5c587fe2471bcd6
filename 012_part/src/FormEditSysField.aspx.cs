/*
 * Admin page that adds one table column (a "system field") to a form layout held as XML, or edits
 * or deletes a field already on it. Page_Load runs the admin login check, then MyInit reloads the
 * form XML and its table on every request. On the first load only, InitCtrl copies the
 * query-string context into hidden text boxes and fills the controls, either from the edited
 * element or with defaults. The save, delete and read-only-user handlers change xmlForm in memory
 * and write it back through SaveXML, whose target depends on which hidden box is filled. Rule
 * methods keyed on table and form names decide which sys_ columns may be offered, deleted or
 * edited as HTML.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

public partial class Admin_FormEditSysField : System.Web.UI.Page
{
    /// <summary>
    /// Whole form layout. For field elements, the element name (such as sys_field3) identifies the
    /// placed item and the inner text is the bound column name. MyInit reloads it on every request,
    /// so changes last only if SaveXML writes them in the same request.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// User rows bound to the read-only user grid. InitUserList fills it only for the two request
    /// forms that show that grid.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// User names found as readonlyuser children of the edited element, each mapped to "true".
    /// CheckTemplate reads it to decide each row's checkbox state.
    /// </summary>
    public Hashtable htROUser;
    /// <summary>
    /// Table whose columns the form binds, taken from the root's table attribute. It also selects
    /// the rule set used in SysFieldCanAddtoForm and SysFieldCanBeHtml.
    /// </summary>
    public string strTable = "user";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before MyInit, which calls ToString on Session["User"] and so needs that session
        // value to be set.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Must come before InitCtrl and InitUserList, because both read xmlForm and strTable,
        // which are set here.
        MyInit();
        // Controls are filled from the XML only on the first request. On postbacks the hidden
        // boxes and the user's edits come back with the posted form, and refilling them would
        // overwrite those edits.
        if (!IsPostBack)
        {
            InitCtrl();
        }
        // Runs on postbacks as well, so the grid and its checkboxes are rebuilt each request.
        // Their CheckedChanged handlers are wired during this rebuild, before the postback events
        // are raised.
        InitUserList();
    }

    private void MyInit()
    {
        // The form is chosen from the request and the session user. The result's DocumentElement
        // is used with no null check, so a root element must exist.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        strTable = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
        // An empty table attribute falls back to "user", the same value as the field initializer.
        if (strTable == "") strTable = "user";
        LayUtil.SetFont(form1, Application);
    }
    private void InitCtrl()
    {
        // Both dialogs start hidden. imgSave_Click opens dialogInfo when the chosen column is
        // already bound on the form.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Checkbox captions use the application's term for a request, read from Application state.
        chkIgnoreBRNew.Text = "When Creating New " + Application["apprequestterm"].ToString();
        chkIgnoreBRUpd.Text = "When Updating Existing " + Application["apprequestterm"].ToString();
        // These hidden boxes keep the query-string context across postbacks. Later code reads the
        // boxes, not the query string, except for the standalone-login checks in
        // SysFieldCanDelFrmForm.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        // Defaults for adding a new field. In add mode strElement keeps the text "Enter DB Field",
        // so no column-specific check below matches it.
        string strElement = "Enter DB Field", strCaption = "";
        string strFontFamily = Application["appfont"].ToString();
        string strFontSize = Application["appdeffontpx"].ToString();
        string strColour = "#000000";
        // LayUtil.TextDefWidth is also the width AddField and UpdateField store when the width box
        // is not numeric.
        string strWidth = LayUtil.TextDefWidth;
        string strHeight = "";
        string strTabInd = "";
        string strUserReq = "false";
        string strClosereq = "false";
        string strRange = "";
        string strLeft = "";
        string strTop = "";
        string strFieldReadOnly = "false";
        string strOnTab = "";
        string strHTMLEditor = "false";
        string strHTMLEditorHeight = "";
        string strHTMLEditorWidth = "";
        string strIgnoreBRNew = "false";
        string strIgnoreBRUpd = "false";

        // Hidden by default. The form-specific branches below reveal the on-tab option only for
        // certain columns.
        lbOnTab.Visible = false;
        chkOnTab.Visible = false;
        // Edit mode: the child whose element name equals the element query value supplies every
        // setting. The loop has no break, so if several children shared that name, the last one's
        // values would win.
        if (textEleH.Text != "")
        {
            foreach (XmlNode Element in xmlForm.DocumentElement.ChildNodes)
            {
                if (Element.Name == textEleH.Text)
                {
                    // Inner text is the bound column name. It later decides HTML visibility and
                    // the on-tab option, and appears in lbFieldName.
                    strElement = Element.InnerText;
                    strCaption = LayUtil.GetAttribute(Element, "caption");
                    strFontFamily = LayUtil.GetAttribute(Element, "font-family");
                    strFontSize = LayUtil.GetAttribute(Element, "font-size");
                    strColour = LayUtil.GetAttribute(Element, "color");
                    strWidth = LayUtil.GetAttribute(Element, "width");
                    strHeight = LayUtil.GetAttribute(Element, "height");
                    strTabInd = LayUtil.GetAttribute(Element, "tabindex");
                    strUserReq = LayUtil.GetAttribute(Element, "userreq");
                    strClosereq = LayUtil.GetAttribute(Element, "closereq");
                    strRange = LayUtil.GetAttribute(Element, "range");
                    strLeft = LayUtil.GetAttribute(Element, "left");
                    strTop = LayUtil.GetAttribute(Element, "top");
                    strFieldReadOnly = LayUtil.GetAttribute(Element, "fieldreadonly");
                    strHTMLEditor = LayUtil.GetAttribute(Element, "htmleditor");
                    strHTMLEditorHeight = LayUtil.GetAttribute(Element, "htmleditorheight");
                    strHTMLEditorWidth = LayUtil.GetAttribute(Element, "htmleditorwidth");
                    strOnTab = LayUtil.GetAttribute(Element, "ontab");
                    strIgnoreBRNew = LayUtil.GetAttribute(Element, "IgnoreBRNew");
                    strIgnoreBRUpd = LayUtil.GetAttribute(Element, "IgnoreBRUpd");
                }
            }
        }
        // Add mode: offers the sys_ columns of strTable that are not yet bound on this form and
        // that SysFieldCanAddtoForm allows for the current form.
        if (textEleH.Text == "")
        {
            lbFieldName.Visible = false;
            ddFieldName.Visible = true;

            // Keys are column names already bound by children of the root. Each value equals its
            // key, which the sys_ownedby comparison below relies on.
            Hashtable htExist = new Hashtable();
            foreach (XmlNode Element in xmlForm.DocumentElement.ChildNodes)
            {
                // On the request table, sys_requesttype_id is not recorded, so it stays offered
                // even when already placed. imgSave_Click also skips it in its duplicate check.
                if (strTable == "request" && Element.InnerText == "sys_requesttype_id")
                {
                    continue;
                }
                else
                {
                    if (htExist[Element.InnerText] == null)
                    {
                        htExist.Add(Element.InnerText, Element.InnerText);
                    }
                }
            }

            ddFieldName.Items.Clear();
            // Each row's ColName holds one column name of strTable.
            DataSet ds = DataDesignDA.GetTblCol(strTable);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (htExist[dr["ColName"].ToString()] == null)
                {
                    // Only names starting with sys_ qualify. The length test keeps Substring from
                    // throwing on names shorter than four characters. For example, "sys_email"
                    // passes and "notes" does not.
                    if (dr["ColName"].ToString().Length >= 4 && dr["ColName"].ToString().Substring(0, 4) == "sys_")
                    {
                        if (SysFieldCanAddtoForm(dr["ColName"].ToString(), strTable, textFormH.Text))
                        {
                            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                            ddFieldName.Items.Add(item);
                        }
                    }
                }
                else if (strTable == "request" && htExist[dr["ColName"].ToString()].ToString() == "sys_ownedby")
                {
                    if (dr["ColName"].ToString().Length >= 4 && dr["ColName"].ToString().Substring(0, 4) == "sys_")
                    {
                        if (SysFieldCanAddtoForm(dr["ColName"].ToString(), strTable, textFormH.Text))
                        {
                            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                            ddFieldName.Items.Add(item);
                        }
                    }
                }
            }
            // Preselects the first offered column and shows or hides the HTML-editor options for
            // it. With no items, imgSave_Click finds an empty value and reports that no field is
            // left.
            if (ddFieldName.Items.Count > 0)
            {
                ddFieldName.SelectedItemIndex = 0;
                SetHtmlVisiblity(ddFieldName.SelectedValue);
            }
        }
        else
        {
            // Edit mode: the bound column is shown as a fixed label, so the binding cannot be
            // changed here; only its display settings can.
            SetHtmlVisiblity(strElement);
            lbFieldName.Visible = true;
            ddFieldName.Visible = false;
            lbFieldName.Text = strElement;
        }
        // Caption, left and top are shown as stored. AddField and UpdateField replace a
        // non-numeric left or top with "1" on save.
        textCaption.Text = strCaption;
        textLeft.Text = strLeft;
        textTop.Text = strTop;

        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ddi);
        // The stored font, or the application font in add mode, is selected by value from the four
        // fixed families.
        ddFont.SelectedValue = strFontFamily;

        // Offers sizes 8 through 20 inclusive; each item's text and value are the same number.
        for (int i = 8; i < 21; i++)
        {
            ddi = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(ddi);
        }
        ddFontSize.SelectedValue = strFontSize;

        // Background and text get the same colour, so the box reads as a swatch. cpField, the
        // colour picker, starts at the same colour.
        textFieldColor.Style.Add("background-color", strColour);
        textFieldColor.Style.Add("color", strColour);
        textFieldColor.Text = strColour;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strColour);

        textPlainWidth.Text = strWidth;
        textPlainHeight.Text = strHeight;
        // The htmleditor attribute decides which pair of size boxes is enabled. SetHtmlEnable
        // disables the other pair.
        if (strHTMLEditor == "true")
        {
            radioHtml.Checked = true;
            SetHtmlEnable(true);
            radioPlain.Checked = false;
        }
        else
        {
            radioHtml.Checked = false;
            SetHtmlEnable(false);
            radioPlain.Checked = true;
        }
        textHTMLHeight.Text = strHTMLEditorHeight;
        textHTMLWidth.Text = strHTMLEditorWidth;
        
        // The tab index is shown and saved as typed, with no numeric check.
        textTabInd.Text = strTabInd;
        // Only the exact value "true" checks the box. Any other stored value, or none, leaves it
        // clear.
        if (strUserReq == "true") chkRequired.Checked = true; else chkRequired.Checked = false;

        // Resets the optional controls to hidden. The branches below reveal each one for the form
        // types that use it.
        lbRngSrch.Visible = false;
        ddRgnSrch.Visible = false;
        lbReqClose.Visible = false;
        chkReqClose.Visible = false;
        lbReadOnly.Visible = false;
        chkReadOnly.Visible = false;
        lbEditUser.Visible = false;
        imgDel.Visible = false;

        // Range search is offered only for search forms. It is stored in the range attribute as
        // "0" (not allowed), "1" (horizontal) or "2" (vertical).
        if (textSrchFormH.Text != "")
        {
            lbRngSrch.Visible = true;
            ddRgnSrch.Visible = true;
            Infragistics.Web.UI.ListControls.DropDownItem item1 = new Infragistics.Web.UI.ListControls.DropDownItem("Do Not Allow", "0");
            ddRgnSrch.Items.Add(item1);
            item1 = new Infragistics.Web.UI.ListControls.DropDownItem("Horizontal", "1");
            ddRgnSrch.Items.Add(item1);
            item1 = new Infragistics.Web.UI.ListControls.DropDownItem("Vertical", "2");
            ddRgnSrch.Items.Add(item1);
            ddRgnSrch.SelectedValue = strRange;
        }

        // The three request forms show the close-required box and the two ignore flags, each
        // checked only when its attribute is "true".
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
            if (strClosereq == "true") chkReqClose.Checked = true; else chkReqClose.Checked = false;

            lbIgnoreBRNew.Visible = true;
            chkIgnoreBRNew.Visible = true;
            chkIgnoreBRUpd.Visible = true;
            if (strIgnoreBRNew == "true")
            {
                chkIgnoreBRNew.Checked = true;
            }
            else
            {
                chkIgnoreBRNew.Checked = false;
            }
            if (strIgnoreBRUpd == "true")
            {
                chkIgnoreBRUpd.Checked = true;
            }
            else
            {
                chkIgnoreBRUpd.Checked = false;
            }
        }
        // Read-only settings and the per-user grid appear only on these two forms. The same
        // condition gates InitUserList, which builds the grid.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
        {
            if (strFieldReadOnly == "true")
            {
                chkReadOnly.Checked = true;
            }
            else
            {
                chkReadOnly.Checked = false;
            }
            lbReadOnly.Visible = true;
            lbEditUser.Visible = true;
            // The label and dialog captions use the application's term for a user.
            lbEditUser.Text = "Edit " + Application["appuserterm"];
            chkReadOnly.Visible = true;
            dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];
        }

        // On-tab placement is offered per form type, only for the columns listed in each
        // condition.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            // In add mode strElement is still "Enter DB Field", so on these forms the on-tab box
            // is shown only when editing one of these two columns.
            if (strElement == "sys_problemdesc" || strElement == "sys_solutiondesc")
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                {
                    chkOnTab.Checked = true;
                }
                else
                {
                    chkOnTab.Checked = false;
                }
            }
        }
        else if (textFormH.Text == "problem")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
            if (strClosereq == "true") chkReqClose.Checked = true; else chkReqClose.Checked = false;

            if (strElement == "sys_problem_description" || strElement == "sys_problem_cause" || strElement == "sys_problem_solution")
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                {
                    chkOnTab.Checked = true;
                }
                else
                {
                    chkOnTab.Checked = false;
                }
            }
        }
        else if (textFormH.Text == "change")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
            if (strClosereq == "true") chkReqClose.Checked = true; else chkReqClose.Checked = false;

            if (strElement == "sys_change_description" || strElement == "sys_change_impact" || strElement == "sys_change_implementation" || strElement == "sys_change_rollback")
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                {
                    chkOnTab.Checked = true;
                }
                else
                {
                    chkOnTab.Checked = false;
                }
            }
        }
        else if (textFormH.Text == "solution" || textFormH.Text == "endusersolution")
        {
            if (strElement == "sys_problemdesc" || strElement == "sys_solutiondesc")
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                {
                    chkOnTab.Checked = true;
                }
                else
                {
                    chkOnTab.Checked = false;
                }
            }
        }
        else if (textFormH.Text == "action")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
            if (strClosereq == "true") chkReqClose.Checked = true; else chkReqClose.Checked = false;
        }

        // The back link prefers the form designer when a form name is present and falls back to
        // the search-form designer. Otherwise it keeps its markup value.
        if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text +"&reqclass=" + textReqClassH.Text;
        }
        else if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }

        // The search-form and form names are joined into one key. If both were set, the joined
        // string would match none of the named forms and reach the default branch. Delete is
        // offered only when editing.
        if (textEleH.Text != "" && SysFieldCanDelFrmForm(strElement, textSrchFormH.Text + textFormH.Text))
        {
            imgDel.Visible = true;
        }
    }

    /// <summary>
    /// For the two request forms: collects the users listed under the edited element into htROUser,
    /// loads all users, ensures the grid columns, then binds. htROUser must be filled before
    /// DataBind because CheckTemplate reads it while rows are instantiated.
    /// </summary>
    private void InitUserList()
    {
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
        {
            htROUser = new Hashtable();
            foreach (XmlNode Element in xmlForm.DocumentElement.ChildNodes)
            {
                if (Element.Name == textEleH.Text)
                {
                    foreach (XmlNode eleUser in Element.ChildNodes)
                    {
                        // Any child whose name starts with "readonlyuser" counts, and its user
                        // attribute becomes the key. Hashtable.Add throws on a repeated key, so
                        // each user may appear only once under the element.
                        if (eleUser.Name.Length >= 12 && eleUser.Name.Substring(0, 12) == "readonlyuser")
                        {
                            htROUser.Add(LayUtil.GetAttribute(eleUser, "user"), "true");
                        }
                    }
                }
            }
            // Assigned to the page field, not a local, so the same rows stay reachable after
            // binding.
            ds = UserDA.GetUsers();
            CreateColumns();
            dgUserList.DataSource = ds;
            dgUserList.DataBind();
        }
    }

    /// <summary>
    /// Item template for the grid's Editable column: one auto-posting checkbox per user row. It
    /// keeps the page so its handler can change xmlForm and save at once, independent of the Save
    /// button.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        Admin_FormEditSysField ParentPage;
        public CheckTemplate(Admin_FormEditSysField pPage)
        {
            ParentPage = pPage;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // DataItem is a DataRowView of the user rows. A row with an empty sys_username gets no
            // checkbox.
            string strUser = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();
            if (strUser != "")
            {
                CheckBox chk = new CheckBox();
                chk.Checked = IsEnable(strUser);
                // The user name serves both as the control ID and as the User attribute the
                // handler reads back.
                chk.ID = strUser;
                chk.AutoPostBack = true;
                chk.Attributes.Add("User", strUser);
                chk.CheckedChanged += new System.EventHandler(this.CheckBtn_CheckedChanged);
                container.Controls.Add(chk);
            }
        }

        private bool IsEnable(string strUser)
        {
            // Only the stored value "true" counts as enabled; a user missing from the table gives
            // false.
            if (ParentPage.htROUser[strUser] != null && ParentPage.htROUser[strUser].ToString() == "true")
                return true;
            else return false;
        }
        /// <summary>
        /// Checking appends a readonlyuser element carrying the user name to each child named like
        /// the edited element. Clearing removes children whose user attribute matches. Either way
        /// the XML is saved at once, so the change holds even if the page is left without pressing
        /// Save.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox chkBtn = (CheckBox)sender;
            string strUser = chkBtn.Attributes["User"].ToString();
            XmlNode Element;
            if (chkBtn.Checked)
            {
                foreach (XmlNode EleOrigin in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    Element = EleOrigin;
                    if (Element.Name == ParentPage.textEleH.Text)
                    {
                        XmlElement eleUser = ParentPage.xmlForm.CreateElement("readonlyuser");
                        LayUtil.SetAttribute(eleUser, "user", strUser);
                        Element.AppendChild(eleUser);
                    }
                }
            }
            else
            {
                foreach (XmlNode EleOrigin in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    Element = EleOrigin;
                    if (Element.Name == ParentPage.textEleH.Text)
                    {
                        foreach (XmlNode eleUser in Element.ChildNodes)
                        {
                            if (LayUtil.GetAttribute(eleUser, "user") == strUser)
                            {
                                Element.RemoveChild(eleUser);
                            }
                        }
                    }
                }
            }
            ParentPage.SaveXML();
        }
    }

    /// <summary>
    /// bMount is true when an element name came in the query string (edit mode). The bound column
    /// then comes from the label and stays unchanged. Otherwise the drop-down selection is added as
    /// a new element.
    /// </summary>
    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        bool bSave = true;
        bool bMount = false;
        string strFieldName;
        if (textEleH.Text != "")
        {
            bMount = true;
            strFieldName = lbFieldName.Text;
        }
        else
        {
            strFieldName = ddFieldName.SelectedValue;
        }
        // An empty name means the drop-down offered no columns.
        if (strFieldName == "")
        {
            lbMSG.Text = "No further system field available for selection.";
        }
        else
        {
            // Duplicate check, applied in add mode only: a sys_field element already bound to the
            // chosen column blocks the save. Columns starting with sys_requesttype_id may repeat.
            // In add mode textEleH is empty, so the name comparison never excludes an element.
            foreach (XmlNode Element in xmlForm.DocumentElement.ChildNodes)
            {
                if (!bMount)
                {
                    if (Element.Name.Length >= 9 && Element.Name.Substring(0, 9) == "sys_field" && Element.Name != textEleH.Text && Element.InnerText == strFieldName)
                    {
                        if (Element.InnerText.Length >= 18 && Element.InnerText.Substring(0, 18) == "sys_requesttype_id")
                        {
                            continue;
                        }
                        else
                        {
                            bSave = false;
                            break;
                        }
                    }
                }
            }

            // Checks run in order: duplicate column (shown in the dialog), then empty caption
            // (shown inline), then the write.
            if (!bSave)
            {
                lbInfo.Text = "You must specify a system field, not already in use on this form, for the form field box to be bound to.";
                dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (String.IsNullOrEmpty(textCaption.Text))
            {
                lbMSG.Text = "You must provide value for Caption field";
            }
            else
            {
                if (bMount)
                {
                    // Edit mode rewrites the existing element. Add mode passes true so AddField
                    // reads the column from the drop-down.
                    UpdateField();
                }
                else
                {
                    AddField(true);
                }
                // The save result is not used; NavigateBack then redirects to the designer that
                // opened this page.
                SaveXML();

                NavigateBack();
            }
        }
    }

    /// <summary>
    /// Returns the smallest non-negative integer, as a string, that no child's ontaborder attribute
    /// uses. Example: "0", "1" and "3" give "2"; no values give "0". Values are compared as
    /// strings, so "01" does not occupy 1. Every child of the root must be an element, because
    /// foreach casts each one to XmlElement.
    /// </summary>
    public string GetEmptyOnTabOrder()
    {
        Hashtable ht = new Hashtable();
        foreach (XmlElement Element in xmlForm.DocumentElement.ChildNodes)
        {
            string tabs = LayUtil.GetAttribute(Element, "ontaborder");
            if (tabs != "")
            {
                ht[tabs] = "true";
            }
        }
        for (int i = 0; i < Int32.MaxValue; i++)
        {
            if (ht[i.ToString()] == null)
            {
                return i.ToString();
            }
        }
        return "";
    }

    /// <summary>
    /// Creates an element named sys_field plus one more than the highest numeric suffix in use,
    /// fills its attributes from the controls and inserts it. bAdd true takes the column from the
    /// drop-down. False takes it from the label, which UpdateField uses when rebuilding an element.
    /// </summary>
    private void AddField(bool bAdd)
    {
        int nMaxField = 0;
        // Example: sys_field1, sys_field4 and sys_field2 give a maximum of 4, so the new name is
        // sys_field5. Names like sys_fieldA, or bare sys_field, are ignored. With no field
        // elements the first is sys_field1.
        foreach (XmlElement Element in xmlForm.DocumentElement.ChildNodes)
        {
            if (Element.Name.Length >= 9 && Element.Name.Substring(0, 9) == "sys_field")
            {
                if (Element.Name.Length >= 10 && LayUtil.IsNumeric(Element.Name.Substring(9)))
                {
                    int n = Int32.Parse(Element.Name.Substring(9));
                    if (n > nMaxField) nMaxField = n;
                }
            }
        }
        nMaxField++;
        XmlElement eleField = xmlForm.CreateElement("sys_field" + nMaxField.ToString());
        if (bAdd)
        {
            eleField.InnerText = ddFieldName.SelectedValue;
        }
        else
        {
            eleField.InnerText = lbFieldName.Text;
        }
        LayUtil.SetAttribute(eleField, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(eleField, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(eleField, "color", textFieldColor.Text);
        if (chkRequired.Checked) LayUtil.SetAttribute(eleField, "userreq", "true"); else LayUtil.SetAttribute(eleField, "userreq", "false");

        // A non-numeric width, such as "abc" or an empty box, is stored as LayUtil.TextDefWidth.
        // Height below is stored as typed.
        if (!LayUtil.IsNumeric(textPlainWidth.Text))
        {
            LayUtil.SetAttribute(eleField, "width", LayUtil.TextDefWidth);
        }
        else
        {
            LayUtil.SetAttribute(eleField, "width", textPlainWidth.Text);
        }

        LayUtil.SetAttribute(eleField, "caption", textCaption.Text);
        LayUtil.SetAttribute(eleField, "tabindex", textTabInd.Text);

        LayUtil.SetAttribute(eleField, "height", textPlainHeight.Text);
        // A non-numeric left or top becomes "1", placing the field at position 1 on that axis.
        if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(eleField, "left", textLeft.Text); else LayUtil.SetAttribute(eleField, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(eleField, "top", textTop.Text); else LayUtil.SetAttribute(eleField, "top", "1");
        // Both the plain and HTML sizes are stored whichever editor is chosen; the radio only
        // records the choice in htmleditor.
        if (radioHtml.Checked) LayUtil.SetAttribute(eleField, "htmleditor", "true"); else LayUtil.SetAttribute(eleField, "htmleditor", "false");
        LayUtil.SetAttribute(eleField, "htmleditorheight", textHTMLHeight.Text);
        LayUtil.SetAttribute(eleField, "htmleditorwidth", textHTMLWidth.Text);
        if (chkReadOnly.Checked) LayUtil.SetAttribute(eleField, "fieldreadonly", "true"); else LayUtil.SetAttribute(eleField, "fieldreadonly", "false");

        // Range is written only for search forms, from the value set offered in InitCtrl.
        if (textSrchFormH.Text != "") LayUtil.SetAttribute(eleField, "range", ddRgnSrch.SelectedValue);
        // Request forms store close-required and both ignore flags, each as "true" or "false" from
        // its checkbox.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            if (chkReqClose.Checked)
            {
                LayUtil.SetAttribute(eleField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(eleField, "closereq", "false");
            }
            if (chkIgnoreBRNew.Checked)
            {
                LayUtil.SetAttribute(eleField, "IgnoreBRNew", "true");
            }
            else
            {
                LayUtil.SetAttribute(eleField, "IgnoreBRNew", "false");
            }
            if (chkIgnoreBRUpd.Checked)
            {
                LayUtil.SetAttribute(eleField, "IgnoreBRUpd", "true");
            }
            else
            {
                LayUtil.SetAttribute(eleField, "IgnoreBRUpd", "false");
            }
        }

        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            // These checks use the column name already set on the new element, taken from the
            // drop-down or, in recreate mode, from the label.
            if (eleField.InnerText == "sys_problemdesc" || eleField.InnerText == "sys_solutiondesc")
            {
                // ontab is first set to "true" with a free order. The block below then rewrites
                // ontab from chkOnTab, while the ontaborder written here stays even when the box
                // is clear. The new element is not in the document yet, so both GetEmptyOnTabOrder
                // calls return the same value.
                LayUtil.SetAttribute(eleField, "ontab", "true");
                LayUtil.SetAttribute(eleField, "ontaborder", GetEmptyOnTabOrder());
            }
        }
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            if (eleField.InnerText == "sys_problemdesc" || eleField.InnerText == "sys_solutiondesc")
            {
                if (chkOnTab.Checked)
                {
                    LayUtil.SetAttribute(eleField, "ontab", "true");
                    LayUtil.SetAttribute(eleField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(eleField, "ontab", "false");
                }
            }
        }
        else if (textFormH.Text == "problem")
        {
            // Problem, change and action forms store close-required here, because the request-form
            // block above ran only for request forms.
            if (chkReqClose.Checked)
            {
                LayUtil.SetAttribute(eleField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(eleField, "closereq", "false");
            }
            if (eleField.InnerText == "sys_problem_description" || eleField.InnerText == "sys_problem_cause" || eleField.InnerText == "sys_problem_solution")
            {
                if (chkOnTab.Checked)
                {
                    LayUtil.SetAttribute(eleField, "ontab", "true");
                    LayUtil.SetAttribute(eleField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(eleField, "ontab", "false");
                }
            }
        }
        else if (textFormH.Text == "change")
        {
            if (chkReqClose.Checked)
            {
                LayUtil.SetAttribute(eleField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(eleField, "closereq", "false");
            }
            if (eleField.InnerText == "sys_change_description" || eleField.InnerText == "sys_change_impact" || eleField.InnerText == "sys_change_implementation" || eleField.InnerText == "sys_change_rollback")
            {
                if (chkOnTab.Checked)
                {
                    LayUtil.SetAttribute(eleField, "ontab", "true");
                    LayUtil.SetAttribute(eleField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(eleField, "ontab", "false");
                }
            }
        }
        else if (textFormH.Text == "solution" || textFormH.Text == "endusersolution")
        {
            if (eleField.InnerText == "sys_problemdesc" || eleField.InnerText == "sys_solutiondesc")
            {
                if (chkOnTab.Checked)
                {
                    LayUtil.SetAttribute(eleField, "ontab", "true");
                    LayUtil.SetAttribute(eleField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(eleField, "ontab", "false");
                }
            }
        }
        else if (textFormH.Text == "action")
        {
            if (chkReqClose.Checked)
            {
                LayUtil.SetAttribute(eleField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(eleField, "closereq", "false");
            }
        }

        // radioSDBack inserts the new element as the root's first child. If that first child has
        // empty inner XML, the element is appended at the end instead.
        if (radioSDBack.Checked)
        {
            if (xmlForm.DocumentElement.FirstChild.InnerXml != "")
            {
                xmlForm.DocumentElement.InsertBefore(eleField, xmlForm.DocumentElement.FirstChild);
            }
            else
            {
                xmlForm.DocumentElement.AppendChild(eleField);
            }
        }
        else
        {
            // Otherwise the element goes just before the first sys_button1 element, found at any
            // depth, or at the end when there is none.
            XmlNodeList lstButton = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
            if (lstButton.Count > 0)
                xmlForm.DocumentElement.InsertBefore(eleField, lstButton[0]);
            else
                xmlForm.DocumentElement.AppendChild(eleField);  
        }
    }

    /// <summary>
    /// Writes the controls back onto the edited element. With radioMTLayer checked it edits in
    /// place, keeping the element's name, position, children and any existing ontaborder. Otherwise
    /// it removes the element and calls AddField(false), so the field gets a new sys_fieldN name
    /// and a position chosen by radioSDBack, and starts without the old readonlyuser children.
    /// </summary>
    private void UpdateField()
    {
        // Without an element name there is nothing to update. imgSave_Click calls this only in
        // edit mode.
        if (textEleH.Text == "") return;
        if (radioMTLayer.Checked)
        {
            foreach (XmlNode EleOrigin in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement Element = (XmlElement)EleOrigin;
                if (Element.Name == textEleH.Text)
                {
                    LayUtil.SetAttribute(Element, "font-family", ddFont.SelectedValue);
                    LayUtil.SetAttribute(Element, "font-size", ddFontSize.SelectedValue);
                    LayUtil.SetAttribute(Element, "color", textFieldColor.Text);
                    if (chkRequired.Checked) LayUtil.SetAttribute(Element, "userreq", "true"); else LayUtil.SetAttribute(Element, "userreq", "false");

                    // Uses the same defaults as AddField: the default width here, and "1" for a
                    // non-numeric left or top.
                    if (!LayUtil.IsNumeric(textPlainWidth.Text))
                    {
                        LayUtil.SetAttribute(Element, "width", LayUtil.TextDefWidth);
                    }
                    else
                    {
                        LayUtil.SetAttribute(Element, "width", textPlainWidth.Text);
                    }

                    LayUtil.SetAttribute(Element, "caption", textCaption.Text);
                    LayUtil.SetAttribute(Element, "tabindex", textTabInd.Text);
                    LayUtil.SetAttribute(Element, "height", textPlainHeight.Text);
                    if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(Element, "left", textLeft.Text); else LayUtil.SetAttribute(Element, "left", "1");
                    if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(Element, "top", textTop.Text); else LayUtil.SetAttribute(Element, "top", "1");
                    if (radioHtml.Checked) LayUtil.SetAttribute(Element, "htmleditor", "true"); else LayUtil.SetAttribute(Element, "htmleditor", "false");
                    LayUtil.SetAttribute(Element, "htmleditorheight", textHTMLHeight.Text);
                    LayUtil.SetAttribute(Element, "htmleditorwidth", textHTMLWidth.Text);
                    if (chkReadOnly.Checked) LayUtil.SetAttribute(Element, "fieldreadonly", "true"); else LayUtil.SetAttribute(Element, "fieldreadonly", "false");

                    if (textSrchFormH.Text != "") LayUtil.SetAttribute(Element, "range", ddRgnSrch.SelectedValue);
                    if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
                    {
                        if (chkReqClose.Checked)
                        {
                            LayUtil.SetAttribute(Element, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(Element, "closereq", "false");
                        }
                        if (chkIgnoreBRNew.Checked)
                        {
                            LayUtil.SetAttribute(Element, "IgnoreBRNew", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(Element, "IgnoreBRNew", "false");
                        }
                        if (chkIgnoreBRUpd.Checked)
                        {
                            LayUtil.SetAttribute(Element, "IgnoreBRUpd", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(Element, "IgnoreBRUpd", "false");
                        }
                    }

                    if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
                    {
                        // The label holds the bound column in edit mode, so these checks use it
                        // rather than the drop-down.
                        if (lbFieldName.Text == "sys_problemdesc" || lbFieldName.Text == "sys_solutiondesc")
                        {
                            if (chkOnTab.Checked)
                            {
                                LayUtil.SetAttribute(Element, "ontab", "true");
                                // An order is assigned only when none exists, so saving again
                                // keeps the field's place in the tab sequence. Clearing the box
                                // sets ontab to "false" but leaves ontaborder.
                                string tabs = LayUtil.GetAttribute(Element, "ontaborder");
                                if (tabs == "")
                                {
                                    LayUtil.SetAttribute(Element, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(Element, "ontab", "false");
                            }
                        }
                    }
                    else if (textFormH.Text == "problem")
                    {
                        if (chkReqClose.Checked)
                        {
                            LayUtil.SetAttribute(Element, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(Element, "closereq", "false");
                        }

                        if (lbFieldName.Text == "sys_problem_description" || lbFieldName.Text == "sys_problem_cause" || lbFieldName.Text == "sys_problem_solution")
                        {
                            if (chkOnTab.Checked)
                            {
                                LayUtil.SetAttribute(Element, "ontab", "true");
                                string tabs = LayUtil.GetAttribute(Element, "ontaborder");
                                if (tabs == "")
                                {
                                    LayUtil.SetAttribute(Element, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(Element, "ontab", "false");
                            }
                        }
                    }
                    else if (textFormH.Text == "change")
                    {
                        if (chkReqClose.Checked)
                        {
                            LayUtil.SetAttribute(Element, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(Element, "closereq", "false");
                        }

                        if (lbFieldName.Text == "sys_change_description" || lbFieldName.Text == "sys_change_impact" || lbFieldName.Text == "sys_change_implementation" || lbFieldName.Text == "sys_change_rollback")
                        {
                            if (chkOnTab.Checked)
                            {
                                LayUtil.SetAttribute(Element, "ontab", "true");
                                string tabs = LayUtil.GetAttribute(Element, "ontaborder");
                                if (tabs == "")
                                {
                                    LayUtil.SetAttribute(Element, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(Element, "ontab", "false");
                            }
                        }
                    }
                    else if (textFormH.Text == "solution" || textFormH.Text == "endusersolution")
                    {
                        if (lbFieldName.Text == "sys_problemdesc" || lbFieldName.Text == "sys_solutiondesc")
                        {
                            if (chkOnTab.Checked)
                            {
                                LayUtil.SetAttribute(Element, "ontab", "true");
                                string tabs = LayUtil.GetAttribute(Element, "ontaborder");
                                if (tabs == "")
                                {
                                    LayUtil.SetAttribute(Element, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(Element, "ontab", "false");
                            }
                        }
                    }
                    else if (textFormH.Text == "action")
                    {
                        if (chkReqClose.Checked)
                        {
                            LayUtil.SetAttribute(Element, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(Element, "closereq", "false");
                        }
                    }
                    // Only the first child with the edited name is updated.
                    break;
                }
            }
        }
        else
        {
            foreach (XmlNode EleOrigin in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement Element = (XmlElement)EleOrigin;
                if (Element.Name == textEleH.Text)
                {
                    // The old element is removed before AddField runs, so its sys_fieldN suffix no
                    // longer counts toward the new maximum.
                    xmlForm.DocumentElement.RemoveChild(Element);
                    AddField(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picks one store by which hidden box is set, checked in the order form, quick info, result
    /// set, search form. A form with a request class uses the class-specific save. Result sets are
    /// saved for the session user. With none set, nothing is written and true is returned.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            if (textReqClassH.Text == "")
            {
                // The whole document's InnerXml is passed, not just the changed element.
                return FormDesignerBR.SaveFormXML(textFormH.Text, xmlForm.InnerXml);
            }
            else
            {
                return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);

            }
        }
        else if (textQukInfoH.Text != "")
        {
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if (textRessetH.Text != "")
        {
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }

    /// <summary>
    /// Decides whether a sys_ column may be offered for adding, based on the table and form pair.
    /// Request, euser, company, action, problem, change and priority pairs block the listed columns
    /// and allow the rest. Login, site and user pairs allow only the listed columns. Any pair not
    /// named allows every column.
    /// </summary>
    private bool SysFieldCanAddtoForm(string strField, string strTable, string strForm)
    {
        bool bCan = false;
        if (strTable == "request" && strForm == "userrequest")
        {
            // Example: sys_requeststatus on userrequest falls into a blocked case and returns
            // false, while a column missing from this list returns true.
            switch (strField)
            {
                case "sys_requestclosedate":
                    bCan = false;
                    break;
                case "sys_requestclass_id":
                    bCan = false;
                    break;
                case "sys_resolve":
                    bCan = false;
                    break;
                case "sys_escalate1":
                    bCan = false;
                    break;
                case "sys_escalate2":
                    bCan = false;
                    break;
                case "sys_escalate3":
                    bCan = false;
                    break;
                case "sys_requeststatus":
                    bCan = false;
                    break;
                case "sys_resolve_emailed":
                    bCan = false;
                    break;
                case "sys_escalate1_emailed":
                    bCan = false;
                    break;
                case "sys_escalate2_emailed":
                    bCan = false;
                    break;
                case "sys_escalate3_emailed":
                    bCan = false;
                    break;
                case "sys_resolve_assigned":
                    bCan = false;
                    break;
                case "sys_escalate1_assigned":
                    bCan = false;
                    break;
                case "sys_escalate2_assigned":
                    bCan = false;
                    break;
                case "sys_escalate3_assigned":
                    bCan = false;
                    break;
                case "sys_closedonschedule":
                    bCan = false;
                    break;
                case "sys_expiryto":
                    bCan = false;
                    break;
                case "sys_esc1to":
                    bCan = false;
                    break;
                case "sys_esc2to":
                    bCan = false;
                    break;
                case "sys_esc3to":
                    bCan = false;
                    break;
                case "sys_requestlinktype":
                    bCan = false;
                    break;
                case "sys_request_hdmins":
                    bCan = false;
                    break;
                case "sys_request_24mins":
                    bCan = false;
                    break;
                case "sys_respond":
                    bCan = false;
                    break;
                case "sys_respond_emailed":
                    bCan = false;
                    break;
                case "sys_responded":
                    bCan = false;
                    break;
                case "sys_respondedby":
                    bCan = false;
                    break;
                case "sys_respond_assigned":
                    bCan = false;
                    break;
                case "sys_request_lastupdate":
                    bCan = false;
                    break;
                case "sys_createdby":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strTable == "request" && strForm == "userspawnedrequest")
        {
            // Same blocked set as userrequest, plus sys_requestparent_id and minus
            // sys_request_lastupdate.
            switch (strField)
            {
                case "sys_requestclosedate":
                    bCan = false;
                    break;
                case "sys_requestclass_id":
                    bCan = false;
                    break;
                case "sys_resolve":
                    bCan = false;
                    break;
                case "sys_escalate1":
                    bCan = false;
                    break;
                case "sys_escalate2":
                    bCan = false;
                    break;
                case "sys_escalate3":
                    bCan = false;
                    break;
                case "sys_requeststatus":
                    bCan = false;
                    break;
                case "sys_resolve_emailed":
                    bCan = false;
                    break;
                case "sys_escalate1_emailed":
                    bCan = false;
                    break;
                case "sys_escalate2_emailed":
                    bCan = false;
                    break;
                case "sys_escalate3_emailed":
                    bCan = false;
                    break;
                case "sys_resolve_assigned":
                    bCan = false;
                    break;
                case "sys_escalate1_assigned":
                    bCan = false;
                    break;
                case "sys_escalate2_assigned":
                    bCan = false;
                    break;
                case "sys_escalate3_assigned":
                    bCan = false;
                    break;
                case "sys_closedonschedule":
                    bCan = false;
                    break;
                case "sys_expiryto":
                    bCan = false;
                    break;
                case "sys_esc1to":
                    bCan = false;
                    break;
                case "sys_esc2to":
                    bCan = false;
                    break;
                case "sys_esc3to":
                    bCan = false;
                    break;
                case "sys_requestparent_id":
                    bCan = false;
                    break;
                case "sys_requestlinktype":
                    bCan = false;
                    break;
                case "sys_request_hdmins":
                    bCan = false;
                    break;
                case "sys_request_24mins":
                    bCan = false;
                    break;
                case "sys_respond":
                    bCan = false;
                    break;
                case "sys_respond_emailed":
                    bCan = false;
                    break;
                case "sys_responded":
                    bCan = false;
                    break;
                case "sys_respondedby":
                    bCan = false;
                    break;
                case "sys_respond_assigned":
                    bCan = false;
                    break;
                case "sys_createdby":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strTable == "request" && strForm == "enduserrequest")
        {
            // Adds sys_assignedtoanalgroup, sys_ownedby and sys_request_timespent to the blocked
            // columns. Unlike userrequest, it blocks neither sys_requestlinktype nor
            // sys_request_lastupdate.
            switch (strField)
            {
                case "sys_requestclosedate":
                    bCan = false;
                    break;
                case "sys_requestclass_id":
                    bCan = false;
                    break;
                case "sys_resolve":
                    bCan = false;
                    break;
                case "sys_escalate1":
                    bCan = false;
                    break;
                case "sys_escalate2":
                    bCan = false;
                    break;
                case "sys_escalate3":
                    bCan = false;
                    break;
                case "sys_resolve_emailed":
                    bCan = false;
                    break;
                case "sys_escalate1_emailed":
                    bCan = false;
                    break;
                case "sys_escalate2_emailed":
                    bCan = false;
                    break;
                case "sys_escalate3_emailed":
                    bCan = false;
                    break;
                case "sys_resolve_assigned":
                    bCan = false;
                    break;
                case "sys_escalate1_assigned":
                    bCan = false;
                    break;
                case "sys_escalate2_assigned":
                    bCan = false;
                    break;
                case "sys_escalate3_assigned":
                    bCan = false;
                    break;
                case "sys_closedonschedule":
                    bCan = false;
                    break;
                case "sys_expiryto":
                    bCan = false;
                    break;
                case "sys_esc1to":
                    bCan = false;
                    break;
                case "sys_esc2to":
                    bCan = false;
                    break;
                case "sys_esc3to":
                    bCan = false;
                    break;
                case "sys_requeststatus":
                    bCan = false;
                    break;
                case "sys_assignedtoanalgroup":
                    bCan = false;
                    break;
                case "sys_ownedby":
                    bCan = false;
                    break;
                case "sys_request_hdmins":
                    bCan = false;
                    break;
                case "sys_request_24mins":
                    bCan = false;
                    break;
                case "sys_request_timespent":
                    bCan = false;
                    break;
                case "sys_respond":
                    bCan = false;
                    break;
                case "sys_respond_emailed":
                    bCan = false;
                    break;
                case "sys_responded":
                    bCan = false;
                    break;
                case "sys_respondedby":
                    bCan = false;
                    break;
                case "sys_respond_assigned":
                    bCan = false;
                    break;
                case "sys_createdby":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strTable == "user" && strForm == "standaloneloginenduser")
        {
            // The three login forms allow only the user name and password columns.
            if (strField == "sys_username")
                bCan = true;
            else if (strField == "sys_userpwd")
                bCan = true;
            else
                bCan = false;
        }
        else if (strTable == "user" && strForm == "standaloneloginuser")
        {
            if (strField == "sys_username")
                bCan = true;
            else if (strField == "sys_userpwd")
                bCan = true;
            else
                bCan = false;
        }
        else if (strTable == "user" && strForm == "loginuser")
        {
            if (strField == "sys_username")
                bCan = true;
            else if (strField == "sys_userpwd")
                bCan = true;
            else
                bCan = false;
        }
        else if (strTable == "euser" && strForm == "enduser")
        {
            // The euser forms block password and disabled columns. Registration also blocks the
            // two login-mode columns.
            if (strField == "sys_euserpwd")
                bCan = false;
            else if (strField == "sys_disabled")
                bCan = false;
            else
                bCan = true;
        }
        else if (strTable == "euser" && strForm == "registerenduser")
        {
            if (strField == "sys_autologin")
                bCan = false;
            else if (strField == "sys_ntlmlogin")
                bCan = false;
            else if (strField == "sys_disabled")
                bCan = false;
            else if (strField == "sys_euserpwd")
                bCan = false;
            else
                bCan = true;
        }
        else if (strTable == "site" && strForm == "site")
        {
            // The site form allows just these three columns.
            if (strField == "sys_siteid")
                bCan = true;
            else if (strField == "sys_company_id")
                bCan = true;
            else if (strField == "sys_site_username")
                bCan = true;
            else
                bCan = false;
        }
        else if (strTable == "company" && strForm == "company")
        {
            if (strField == "sys_workinghours_xml")
                bCan = false;
            else if (strField == "sys_requestsovernotifygroup")
                bCan = false;
            else if (strField == "sys_requestsover")
                bCan = false;
            else if (strField == "sys_requestsovernotifyfreq")
                bCan = false;
            else
                bCan = true;
        }
        else if (strTable == "user" && strForm == "user")
        {
            // The user form allows the listed columns. sys_userpwd is refused, the same as any
            // unlisted column.
            switch (strField)
            {
                case "sys_username":
                    bCan = true;
                    break;
                case "sys_userpwd":
                    bCan = false;
                    break;
                case "sys_usergroup":
                    bCan = true;
                    break;
                case "sys_forename":
                    bCan = true;
                    break;
                case "sys_surname":
                    bCan = true;
                    break;
                case "sys_assign":
                    bCan = true;
                    break;
                case "sys_autoassign":
                    bCan = true;
                    break;
                case "sys_email":
                    bCan = true;
                    break;
                case "sys_requestcost_rate":
                    bCan = true;
                    break;
                default:
                    bCan = false;
                    break;
            }
        }
        else if (strTable == "action" && strForm == "action")
        {
            switch (strField)
            {
                case "sys_action_hdmins":
                    bCan = false;
                    break;
                case "sys_action_notifybeforedue_done":
                    bCan = false;
                    break;
                case "sys_action_24mins":
                    bCan = false;
                    break;
                case "sys_actiondepends_id":
                    bCan = false;
                    break;
                case "sys_action_createdfrom":
                    bCan = false;
                    break;
                case "sys_resolve":
                    bCan = false;
                    break;
                case "sys_escalate1":
                    bCan = false;
                    break;
                case "sys_escalate2":
                    bCan = false;
                    break;
                case "sys_escalate3":
                    bCan = false;
                    break;
                case "sys_resolve_emailed":
                    bCan = false;
                    break;
                case "sys_escalate1_emailed":
                    bCan = false;
                    break;
                case "sys_escalate2_emailed":
                    bCan = false;
                    break;
                case "sys_escalate3_emailed":
                    bCan = false;
                    break;
                case "sys_resolve_assigned":
                    bCan = false;
                    break;
                case "sys_escalate1_assigned":
                    bCan = false;
                    break;
                case "sys_escalate2_assigned":
                    bCan = false;
                    break;
                case "sys_escalate3_assigned":
                    bCan = false;
                    break;
                case "sys_closedonschedule":
                    bCan = false;
                    break;
                case "sys_expiryto":
                    bCan = false;
                    break;
                case "sys_esc1to":
                    bCan = false;
                    break;
                case "sys_esc2to":
                    bCan = false;
                    break;
                case "sys_esc3to":
                    bCan = false;
                    break;
                case "sys_ReminderStatus":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strTable == "problem" && strForm == "problem")
        {
            if (strField == "sys_problem_status")
                bCan = false;
            else if (strField == "sys_problem_closedate")
                bCan = false;
            else
                bCan = true;
        }
        else if (strTable == "change" && strForm == "change")
        {
            if (strField == "sys_change_status")
                bCan = false;
            else
                bCan = true;
        }
        else if (strTable == "priority" && strForm == "priority")
        {
            if (strField == "sys_priority_order")
                bCan = false;
            else
                bCan = true;
        }
        else
        {
            // Table and form pairs not named above, including search forms, allow every sys_
            // column.
            bCan = true;
        }
        return bCan;
    }

    /// <summary>
    /// Decides whether the edited field may be deleted, keyed on the form name alone. Each listed
    /// form protects a few columns and allows the rest. loginuser allows no deletion, solution
    /// allows all, and unlisted forms allow deletion.
    /// </summary>
    private bool SysFieldCanDelFrmForm(string strField, string strForm)
    {
        bool bCan = false;
        if (strForm == "userrequest")
        {
            switch (strField)
            {
                case "sys_request_id":
                    bCan = false;
                    break;
                case "sys_requestpriority":
                    bCan = false;
                    break;
                case "sys_requestdate":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "action")
        {
            switch (strField)
            {
                case "sys_action_id":
                    bCan = false;
                    break;
                case "sys_actionstatus":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "userspawnedrequest")
        {
            switch (strField)
            {
                case "sys_request_id":
                    bCan = false;
                    break;
                case "sys_requestdate":
                    bCan = false;
                    break;
                case "sys_requestparent_id":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "enduserrequest")
        {
            switch (strField)
            {
                case "sys_request_id":
                    bCan = false;
                    break;
                case "sys_requestdate":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "user")
        {
            switch (strField)
            {
                case "sys_username":
                    bCan = false;
                    break;
                case "sys_usergroup":
                    bCan = false;
                    break;
                case "sys_assign":
                    bCan = false;
                    break;
                case "sys_autoassign":
                    bCan = false;
                    break;
                case "sys_email":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "enduser")
        {
            switch (strField)
            {
                case "sys_username":
                    bCan = false;
                    break;
                case "sys_email":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "client")
        {
            switch (strField)
            {
                case "sys_eclient_id":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "company")
        {
            switch (strField)
            {
                case "sys_company_id":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "solution")
        {
            bCan = true;
        }
        else if (strForm == "loginuser")
        {
            bCan = false;
        }
        else if (strForm == "standaloneloginuser")
        {
            // The standalone login forms decide by the element name from the query string, not by
            // the column. sys_field2 and sys_field3 are kept here, and sys_field1 and sys_field2
            // on the end-user variant.
            if (LayUtil.GetQueryString(Request, "element").ToString() == "sys_field2" || LayUtil.GetQueryString(Request, "element").ToString() == "sys_field3")
                bCan = false;
            else
                bCan = true;
        }
        else if (strForm == "standaloneloginenduser")
        {
            if (LayUtil.GetQueryString(Request, "element").ToString() == "sys_field1" || LayUtil.GetQueryString(Request, "element").ToString() == "sys_field2")
                bCan = false;
            else
                bCan = true;
        }
        else if (strForm == "priority")
        {
            // The priority form protects its identifier, SLA and hour columns, plus sys_allowedit.
            switch (strField)
            {
                case "sys_priority_id":
                    bCan = false;
                    break;
                case "sys_prioritysla":
                    bCan = false;
                    break;
                case "sys_resolvehours":
                    bCan = false;
                    break;
                case "sys_escalate1hours":
                    bCan = false;
                    break;
                case "sys_escalate2hours":
                    bCan = false;
                    break;
                case "sys_escalate3hours":
                    bCan = false;
                    break;
                case "sys_allowedit":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "registerenduser")
        {
            switch (strField)
            {
                case "sys_eusername":
                    bCan = false;
                    break;
                case "sys_email":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "site")
        {
            if (strField == "sys_siteid")
                bCan = false;
            else
                bCan = true;
        }
        else if (strForm == "survey")
        {
            if (strField == "sys_survey_id")
                bCan = false;
            else
                bCan = true;
        }
        else if (strForm == "problem")
        {
            switch (strField)
            {
                case "sys_problem_id":
                    bCan = false;
                    break;
                case "sys_priority":
                    bCan = false;
                    break;
                case "sys_problemdate":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else if (strForm == "change")
        {
            switch (strField)
            {
                case "sys_change_id":
                    bCan = false;
                    break;
                case "sys_changedate":
                    bCan = false;
                    break;
                default:
                    bCan = true;
                    break;
            }
        }
        else
        {
            bCan = true;
        }
        return bCan;
    }

    /// <summary>
    /// Adds the UserName and Editable columns only when the grid lacks them, so repeated calls
    /// across postbacks do not duplicate them. The template is assigned on every call, even for an
    /// existing column, because CheckTemplate holds the current page and reads its htROUser and
    /// xmlForm.
    /// </summary>
    private void CreateColumns()
    {
        Infragistics.Web.UI.GridControls.BoundDataField dfUser = (Infragistics.Web.UI.GridControls.BoundDataField)dgUserList.Columns["UserName"];
        if (dfUser == null)
        {
            dfUser = new Infragistics.Web.UI.GridControls.BoundDataField();
            dfUser.Key = "UserName";
            // The column binds sys_username, the same field CheckTemplate reads from each row.
            dfUser.DataFieldName = "sys_username";
            dfUser.Header.Text = Application["appuserterm"].ToString();
            this.dgUserList.Columns.Add(dfUser);
        }
        Infragistics.Web.UI.GridControls.TemplateDataField dfBtn = (Infragistics.Web.UI.GridControls.TemplateDataField)dgUserList.Columns["Editable"];
        if (dfBtn == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField field = new Infragistics.Web.UI.GridControls.TemplateDataField();
            field.Key = "Editable";
            field.Header.Text = "Enable";
            this.dgUserList.Columns.Add(field);
        }

        // Fetched again because the column created above is only held in a local within the
        // branch.
        dfBtn = (Infragistics.Web.UI.GridControls.TemplateDataField)dgUserList.Columns["Editable"];
        dfBtn.ItemTemplate = new CheckTemplate(this);
        dfBtn.Width = new Unit("40%");
    }

    /// <summary>
    /// Returns to the designer that opened the page, preferring the form designer over the
    /// search-form designer. Quick-info and result-set edits get no redirect and stay on this page.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text+"&reqclass="+textReqClassH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }
        else if (textQukInfoH.Text != "")
        {

        }
    }

    /// <summary>
    /// Changing the chosen column re-evaluates whether its HTML-editor options are shown.
    /// </summary>
    protected void ddFieldName_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        SetHtmlVisiblity(ddFieldName.SelectedValue);
    }

    /// <summary>
    /// Shows or hides the editor choice and all HTML size controls together, judged by
    /// SysFieldCanBeHtml for strTable.
    /// </summary>
    private void SetHtmlVisiblity(string strField)
    {
        if (SysFieldCanBeHtml(strField))
        {
            radioPlain.Visible = true;
            radioHtml.Visible = true;
            lbHtmlWidth.Visible = true;
            lbHtmlHeight.Visible = true;
            textHTMLWidth.Visible = true;
            textHTMLHeight.Visible = true;
            lbHtmlWidthP.Visible = true;
            lbHtmlHeightP.Visible = true;
        }
        else
        {
            radioPlain.Visible = false;
            radioHtml.Visible = false;
            lbHtmlWidth.Visible = false;
            lbHtmlHeight.Visible = false;
            textHTMLWidth.Visible = false;
            textHTMLHeight.Visible = false;
            lbHtmlWidthP.Visible = false;
            lbHtmlHeightP.Visible = false;
        }
    }

    /// <summary>
    /// Lists, per table, the columns that may use the HTML editor. Request and solution share
    /// sys_problemsummary, sys_problemdesc and sys_solutiondesc; problem has three columns and
    /// change six. Action accepts only "actiondesc", and other tables return false.
    /// </summary>
    private bool SysFieldCanBeHtml(string strField)
    {
        bool bCan = false;
        if (strTable == "request")
        {
            switch (strField)
            {
                case "sys_problemsummary":
                    bCan = true;
                    break;
                case "sys_solutiondesc":
                    bCan = true;
                    break;
                case "sys_problemdesc":
                    bCan = true;
                    break;
                default:
                    bCan = false;
                    break;
            }
        }
        else if (strTable == "problem")
        {
            switch (strField)
            {
                case "sys_problem_description":
                    bCan = true;
                    break;
                case "sys_problem_cause":
                    bCan = true;
                    break;
                case "sys_problem_solution":
                    bCan = true;
                    break;
                default:
                    bCan = false;
                    break;
            }
        }
        else if (strTable == "change")
        {
            switch (strField)
            {
                case "sys_change_description":
                    bCan = true;
                    break;
                case "sys_change_impact":
                    bCan = true;
                    break;
                case "sys_change_implementation":
                    bCan = true;
                    break;
                case "sys_change_rollback":
                    bCan = true;
                    break;
                case "sys_change_review":
                    bCan = true;
                    break;
                case "sys_change_summary":
                    bCan = true;
                    break;
                default:
                    bCan = false;
                    break;
            }
        }
        else if (strTable == "solution")
        {
            switch(strField)
            {
                case "sys_problemdesc":
                    bCan = true;
                    break;
                case "sys_solutiondesc":
                    bCan = true;
                    break;
                case "sys_problemsummary":
                    bCan = true;
                    break;
                default:
                    bCan = false;
                    break;
            }
        }
        else if (strTable == "action")
        {
            switch (strField)
            {
                case "actiondesc":
                    bCan = true;
                    break;
                default:
                    bCan = false;
                    break;
            }
        }
        else
        {
            return false;
        }
        return bCan;
    }

    protected void radioPlain_CheckedChanged(object sender, System.EventArgs e)
    {
        SetHtmlEnable(false);
    }

    /// <summary>
    /// Enables exactly one pair of size boxes: the HTML pair when true, the plain pair when false.
    /// This affects only the UI, since AddField and UpdateField store both pairs.
    /// </summary>
    private void SetHtmlEnable(bool bEnable)
    {
        if (bEnable)
        {
            textHTMLHeight.Enabled = true;
            textHTMLWidth.Enabled = true;
            textPlainHeight.Enabled = false;
            textPlainWidth.Enabled = false;
        }
        else
        {
            textHTMLHeight.Enabled = false;
            textHTMLWidth.Enabled = false;
            textPlainHeight.Enabled = true;
            textPlainWidth.Enabled = true;
        }
    }

    protected void radioHtml_CheckedChanged(object sender, System.EventArgs e)
    {
        SetHtmlEnable(true);
    }

    /// <summary>
    /// Removes the first root child named like the edited element and saves. In add mode nothing is
    /// removed or saved, and the page still returns to the designer.
    /// </summary>
    protected void imgDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode Element in xmlForm.DocumentElement.ChildNodes)
            {
                if (Element.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(Element);
                    break;
                }
            }
            SaveXML();
        }
        NavigateBack();
    }
}
