/*
 * Edits one drop-down field of a form layout kept as XML. On the first request the page copies the
 * query string into hidden text boxes. It then fills the editors from the named child element, or
 * from defaults when adding a new one. On save it checks the input, writes the edits into the
 * in-memory XmlDocument, stores it through SaveXML and redirects back to the designer. The XML is
 * loaded fresh on every request in MyInit, so a change lasts only if SaveXML runs in that same
 * request. For two request form kinds a user grid is rebuilt on each request; each row's checkbox
 * posts back at once, adds or removes a readonlyuser child under the edited element, and saves.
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
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;

public partial class Admin_FormEditComboField : System.Web.UI.Page
{
    /// <summary>
    /// Form layout XML, reloaded in MyInit on each request; the nested CheckTemplate edits it
    /// directly and then calls SaveXML.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;
    /// <summary>
    /// Reused for several unrelated queries (table columns, list items, users), so only the latest
    /// result is kept; the user grid binds to the last one.
    /// </summary>
    public System.Data.DataSet ds;
    /// <summary>
    /// User names marked read-only for the edited element, each mapped to the string "true";
    /// InitUserList builds it before the grid binds so CheckTemplate.IsEnable can read it.
    /// </summary>
    public Hashtable htROUser;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before MyInit reads Session["User"].
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();

        // The editors are filled only on the first request; on postbacks the posted values and the
        // hidden text boxes' view state carry the input, which a refill would overwrite.
        if (!IsPostBack)
        {
            InitCtrl();
        }

        // Runs on postbacks too, so the grid's template checkboxes are created again and their
        // CheckedChanged events can be raised.
        InitUserList();
    }

    private void MyInit()
    {
        LayUtil.SetFont(form1, Application);
        // Loads the layout for the current user on every request, so any change not stored by
        // SaveXML in an earlier request is gone.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }

    private void InitCtrl()
    {
        this.dialogInfo.WindowState = DialogWindowState.Hidden;
        this.dialogSelUser.WindowState = DialogWindowState.Hidden;
        this.chkIgnoreBRNew.Text = "When Creating New " + Application["apprequestterm"].ToString();
        this.chkIgnoreBRUpd.Text = "When Updating Existing " + Application["apprequestterm"].ToString();

        // The query string values are copied into text boxes so they survive postbacks; the later
        // handlers read these boxes, not the query string.
        this.textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        this.textFormH.Text = LayUtil.GetQueryString(Request, "form");
        this.textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        this.textEleH.Text = LayUtil.GetQueryString(Request, "element");
        this.textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        this.textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

        // Defaults used for a new field, or when no child carries the given element name.
        string sField = "Enter DB Field";
        string sCaption = "";
        string sFontFamily = Application["appfont"].ToString();
        string sWidth = LayUtil.DDDefWidth;
        string sFontSize = Application["appdeffontpx"].ToString();
        string sColor = "#000000";
        string sTabInd = "";
        string sValues = "(None)";
        string sReq = "";
        string sReqClose = "";
        string sLeft = "";
        string sTop = "";
        string sReadOnly = "";
        string sIgnoreBRNew = "false";
        string sIgnoreBRUpd = "false";
                    
        if (this.textEleH.Text != "")
        {
            // Every child with the matching name is read, so with duplicate names the last one
            // wins.
            foreach (XmlNode tnode in xmlForm.DocumentElement.ChildNodes)
            {
                if (tnode.Name == this.textEleH.Text)
                {
                    sField = tnode.InnerText;

                    sCaption = LayUtil.GetAttribute(tnode, "caption");
                    sFontFamily = LayUtil.GetAttribute(tnode, "font-family");
                    sFontSize = LayUtil.GetAttribute(tnode, "font-size");
                    sColor = LayUtil.GetAttribute(tnode, "color");
                    sWidth = LayUtil.GetAttribute(tnode, "width");
                    sTabInd = LayUtil.GetAttribute(tnode, "tabindex");
                    sValues = LayUtil.GetAttribute(tnode, "values");
                    sReq = LayUtil.GetAttribute(tnode, "userreq");
                    sReqClose = LayUtil.GetAttribute(tnode, "closereq");
                    sLeft = LayUtil.GetAttribute(tnode, "left");
                    sTop = LayUtil.GetAttribute(tnode, "top");
                    sReadOnly = LayUtil.GetAttribute(tnode, "fieldreadonly");
                    sIgnoreBRNew = LayUtil.GetAttribute(tnode, "IgnoreBRNew");
                    sIgnoreBRUpd = LayUtil.GetAttribute(tnode, "IgnoreBRUpd");
                }
            }
        }

        // No element name means a new field is being added, so the bound column is picked from a
        // list instead of shown as a label.
        if (this.textEleH.Text == "")
        {
            this.lbFieldName.Visible = false;
            this.ddFieldName.Visible = true;

            string sTable = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
            // A form without a table attribute is taken to use the user table.
            if (sTable == "") sTable = "user";
            Hashtable htField = new Hashtable();
            // Collects the column bound by each child element (its inner text) so that column is
            // not offered again.
            foreach (XmlNode tn in xmlForm.DocumentElement.ChildNodes)
            {
                if (htField[tn.InnerText] == null)
                {
                    htField.Add(tn.InnerText, tn.InnerText);
                }
            }

            this.ddFieldName.Items.Clear();
            ds = DataDesignDA.GetTblCol(sTable);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A column is offered only if it is not bound yet, has at least four characters
                // and does not start with "sys_"; with columns sys_id, abc and priority, and
                // priority already bound, nothing is offered.
                if (htField[dr["ColName"].ToString()] == null && dr["ColName"].ToString().Length >= 4 && dr["ColName"].ToString().Substring(0, 4) != "sys_")
                {
                    DropDownItem ddi = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                    this.ddFieldName.Items.Add(ddi);

                    // The first column offered becomes the initial selection.
                    if (this.ddFieldName.SelectedValue == "") this.ddFieldName.SelectedValue = dr["ColName"].ToString();
                }
            }
        }
        else
        {
            this.lbFieldName.Visible = true;
            this.ddFieldName.Visible = false;
            this.lbFieldName.Text = sField;
        }

        ds = LibComboDA.GetItemList();
        DropDownItem ddi1;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            ddi1 = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
            this.ddCombo.Items.Add(ddi1);
        }
        // Selects the stored list name, or "(None)" for a new field.
        this.ddCombo.SelectedValue = sValues;

        this.textCaption.Text = sCaption;
        this.textLeft.Text = sLeft;
        this.textTop.Text = sTop;
        this.textWidth.Text = sWidth;

        this.ddFont.Items.Clear();
        ddi1 = new DropDownItem("Verdana", "Verdana");
        this.ddFont.Items.Add(ddi1);
        ddi1 = new DropDownItem("Arial", "Arial");
        this.ddFont.Items.Add(ddi1);
        ddi1 = new DropDownItem("Sans-Serif", "Sans-Serif");
        this.ddFont.Items.Add(ddi1);
        ddi1 = new DropDownItem("Times New Roman", "Times New Roman");
        this.ddFont.Items.Add(ddi1);
        this.ddFont.SelectedValue = sFontFamily;

        // Offers sizes 8 through 20, since the loop stops before 21.
        for (int i = 8; i < 21; i++)
        {
            ddi1 = new DropDownItem(i.ToString(), i.ToString());
            this.ddFontSize.Items.Add(ddi1);
        }
        this.ddFontSize.SelectedValue = sFontSize;

        // The color text is drawn in its own color on the same background, so the box shows as a
        // swatch of that color.
        this.textFieldColor.Style.Add("background-color", sColor);
        this.textFieldColor.Style.Add("color", sColor);
        this.textFieldColor.Text = sColor;
        this.cpField.SelectedColor = LayUtil.GetColorFrmStr(sColor);

        this.textTabInd.Text = sTabInd;

        if (sReq == "true")
        {
            this.chkRequired.Checked = true;
        }
        else
        {
            this.chkRequired.Checked = false;
        }

        // Hidden by default; the form kind checks below show only the options that kind stores.
        this.lbRngSrch.Visible = false;
        this.ddRgnSrch.Visible = false;

        this.lbReqClose.Visible = false;
        this.chkReqClose.Visible = false;

        this.lbReadOnly.Visible = false;
        this.chkReadOnly.Visible = false;

        this.lbEditUser.Visible = false;

        this.imgDel.Visible = false;

        // Close-required and the two ignore flags are shown for three request form kinds; AddField
        // and UpdateField write those attributes only for the same three.
        if (this.textFormH.Text == "userrequest" || this.textFormH.Text == "userspawnedrequest" || this.textFormH.Text == "enduserrequest")
        {
            this.lbReqClose.Visible = true;
            this.chkReqClose.Visible = true;
            if (sReqClose == "true")
            {
                this.chkReqClose.Checked = true;
            }
            else
            {
                this.chkReqClose.Checked = false;
            }

            this.lbIgnoreBRNew.Visible = true;
            this.chkIgnoreBRNew.Visible = true;
            this.chkIgnoreBRUpd.Visible = true;

            if (sIgnoreBRNew == "true")
            {
                this.chkIgnoreBRNew.Checked = true;
            }
            else
            {
                this.chkIgnoreBRNew.Checked = false;
            }
            if (sIgnoreBRUpd == "true")
            {
                this.chkIgnoreBRUpd.Checked = true;
            }
            else
            {
                this.chkIgnoreBRUpd.Checked = false;
            }
        }
        // Read-only and the per-user list apply to only two of those kinds, the same two tested in
        // InitUserList.
        if (this.textFormH.Text == "userrequest" || this.textFormH.Text == "userspawnedrequest")
        {
            if (sReadOnly == "true")
            {
                this.chkReadOnly.Checked = true;
            }
            else
            {
                this.chkReadOnly.Checked = false;
            }
            this.lbReadOnly.Visible = true;
            this.lbEditUser.Visible = true;
            this.lbEditUser.Text = "Edit " + Application["appuserterm"];
            this.chkReadOnly.Visible = true;

            this.dialogSelUser.WindowState = DialogWindowState.Hidden;
            this.dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];
        }

        // The back link goes to the form designer when a form is named, else to the search form
        // designer; otherwise it is left unchanged.
        if (this.textFormH.Text != "")
        {
            this.imgBack.PostBackUrl = "FormDesigner.aspx?form=" + this.textFormH.Text + "&reqclass=" + this.textReqClassH.Text;
        }
        else if (this.textSrchFormH.Text != "")
        {
            this.imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + this.textSrchFormH.Text;
        }

        // Delete is offered only for an existing element.
        if (this.textEleH.Text != "")
        {
            this.imgDel.Visible = true;
        }
    }

    /// <summary>
    /// Builds htROUser from the edited element's children whose names start with readonlyuser, then
    /// binds the user grid; htROUser must be filled before DataBind because each row's checkbox
    /// reads it when it is created.
    /// </summary>
    private void InitUserList()
    {
        if (this.textFormH.Text == "userrequest" || this.textFormH.Text == "userspawnedrequest")
        {
            htROUser = new Hashtable();
            foreach (XmlNode tn in xmlForm.DocumentElement.ChildNodes)
            {
                if (tn.Name == this.textEleH.Text)
                {
                    foreach (XmlNode tn1 in tn.ChildNodes)
                    {
                        if (tn1.Name.Length >= 12 && tn1.Name.Substring(0, 12) == "readonlyuser")
                        {
                            // Hashtable.Add throws if two children name the same user; the
                            // checkbox handler adds a child only when none exists yet for that
                            // user.
                            htROUser.Add(LayUtil.GetAttribute(tn1, "user"), "true");
                        }
                    }
                }
            }

            ds = UserDA.GetUsers();
            // Columns are set up before binding so the template column exists when the rows are
            // created.
            CreateColumns();
            this.dgUserList.DataSource = ds;
            this.dgUserList.DataBind();
        }
    }

    /// <summary>
    /// Checks the chosen column and the caption, then updates the existing element or adds a new
    /// one, stores the XML and returns to the designer; a failed check leaves the page in place
    /// with a message.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        bool bOK = true;
        bool bUpdate = false;
        string strField;

        // A non-empty element name means an existing field is being edited, and its bound column
        // then comes from the label.
        if (this.textEleH.Text != "")
        {
            bUpdate = true;
            strField = this.lbFieldName.Text;
        }
        else
        {
            strField = this.ddFieldName.SelectedValue;
        }

        // An empty value means no column was selected, as when the new-field list had nothing to
        // offer.
        if (strField == "")
        {
            this.lbMSG.Text = "Unable to save. Please add a user-defined field in Data Design section.";
            return;
        }

        // Only elements whose names start with "field" count, and the edited element itself is
        // skipped, so re-saving a field bound to its own column passes.
        foreach (XmlNode tn in xmlForm.DocumentElement.ChildNodes)
        {
            if (tn.Name.Length >= 5 && tn.Name.Substring(0, 5) == "field" && tn.Name != this.textEleH.Text)
            {
                if (tn.InnerText == strField)
                {
                    bOK = false;
                    break;
                }
            }
        }

        if (!bOK)
        {
            this.lbInfo.Text = "You must specify a field, not already in use on this form, for the form field box to be bound to.";
            this.dialogInfo.WindowState = DialogWindowState.Normal;
            return;
        }

        if (string.IsNullOrEmpty(this.textCaption.Text))
        {
            this.lbMSG.Text = "You must provide value for Caption field";
            return;
        }

        // Both paths change only the in-memory document; nothing is stored until SaveXML runs.
        if (bUpdate)
        {
            UpdateField();
        }
        else
        {
            AddField(true);
        }

        // On failure the page stays put with an alert, and the in-memory edits are lost at the
        // next request.
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }

        NavigateBack();
    }

    /// <summary>
    /// Creates a new fieldcomboN element from the editors and places it before sys_button1 or at
    /// the end; bAdd true takes the bound column from the drop-down, false takes it from the label,
    /// which is the re-create path of UpdateField.
    /// </summary>
    private void AddField(bool bAdd)
    {
        int iMax = 0;
        // Finds the highest numeric suffix after the first ten characters of any child whose name
        // starts with fieldc; for fieldcombo3 and fieldcombo12, iMax becomes 12 and the new
        // element is fieldcombo13.
        foreach (XmlElement tel in xmlForm.DocumentElement.ChildNodes)
        {
            if (tel.Name.Length >= 6 && tel.Name.Substring(0, 6) == "fieldc" && tel.Name.Length >= 11 && LayUtil.IsNumeric(tel.Name.Substring(10)))
            {
                int iCh = int.Parse(tel.Name.Substring(10));
                if (iCh > iMax)
                {
                    iMax = iCh;
                }
            }
        }
        // With no matching children iMax is still 0 here, so the first element is fieldcombo1.
        iMax++;

        XmlElement xmlField = xmlForm.CreateElement("fieldcombo" + iMax.ToString());

        if (bAdd)
        {
            xmlField.InnerText = this.ddFieldName.SelectedValue;
        }
        else
        {
            xmlField.InnerText = this.lbFieldName.Text;
        }

        LayUtil.SetAttribute(xmlField, "font-family", this.ddFont.SelectedValue);
        LayUtil.SetAttribute(xmlField, "font-size", this.ddFontSize.SelectedValue);
        LayUtil.SetAttribute(xmlField, "color", this.textFieldColor.Text);
        // A non-numeric width falls back to the default width, and a non-numeric left or top falls
        // back to 1.
        if (LayUtil.IsNumeric(this.textWidth.Text))
        {
            LayUtil.SetAttribute(xmlField, "width", this.textWidth.Text);
        }
        else
        {
            LayUtil.SetAttribute(xmlField, "width", LayUtil.DDDefWidth);
        }

        if (this.chkRequired.Checked)
        {
            LayUtil.SetAttribute(xmlField, "userreq", "true");
        }
        else
        {
            LayUtil.SetAttribute(xmlField, "userreq", "false");
        }

        LayUtil.SetAttribute(xmlField, "caption", this.textCaption.Text);
        // The tab index is stored as typed, without a numeric check.
        LayUtil.SetAttribute(xmlField, "tabindex", this.textTabInd.Text);

        if (LayUtil.IsNumeric(this.textLeft.Text))
        {
            LayUtil.SetAttribute(xmlField, "left", this.textLeft.Text);
        }
        else
        {
            LayUtil.SetAttribute(xmlField, "left", "1");
        }

        if (LayUtil.IsNumeric(this.textTop.Text))
        {
            LayUtil.SetAttribute(xmlField, "top", this.textTop.Text);
        }
        else
        {
            LayUtil.SetAttribute(xmlField, "top", "1");
        }

        LayUtil.SetAttribute(xmlField, "values", this.ddCombo.SelectedValue);

        if (this.chkReadOnly.Checked)
        {
            LayUtil.SetAttribute(xmlField, "fieldreadonly", "true");
        }
        else
        {
            LayUtil.SetAttribute(xmlField, "fieldreadonly", "false");
        }

        if (this.textFormH.Text == "userrequest" || this.textFormH.Text == "userspawnedrequest" || this.textFormH.Text == "enduserrequest")
        {
            if (this.chkReqClose.Checked)
            {
                LayUtil.SetAttribute(xmlField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(xmlField, "closereq", "false");
            }

            if (this.chkIgnoreBRNew.Checked)
            {
                LayUtil.SetAttribute(xmlField, "IgnoreBRNew", "true");
            }
            else
            {
                LayUtil.SetAttribute(xmlField, "IgnoreBRNew", "false");
            }
            if (this.chkIgnoreBRUpd.Checked)
            {
                LayUtil.SetAttribute(xmlField, "IgnoreBRUpd", "true");
            }
            else
            {
                LayUtil.SetAttribute(xmlField, "IgnoreBRUpd", "false");
            }
        }

        // Inserting before the first sys_button1 keeps the new field ahead of that button in
        // document order; without one it goes last.
        XmlNodeList oNodes = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if (oNodes.Count > 0)
        {
            xmlForm.DocumentElement.InsertBefore(xmlField, oNodes[0]);
        }
        else
        {
            xmlForm.DocumentElement.AppendChild(xmlField);
        }
    }

    /// <summary>
    /// Applies the editors to the element named in textEleH, either in place or by replacing it
    /// with a new element.
    /// </summary>
    private void UpdateField()
    {
        if (this.textEleH.Text == "") return;

        // In place keeps the element's name, position and child nodes, such as its readonlyuser
        // entries.
        if (this.radioMTLayer.Checked)
        {
            foreach (XmlElement tel in xmlForm.DocumentElement.ChildNodes)
            {
                if (tel.Name == this.textEleH.Text)
                {
                    LayUtil.SetAttribute(tel, "font-family", this.ddFont.SelectedValue);
                    LayUtil.SetAttribute(tel, "font-size", this.ddFontSize.SelectedValue);
                    LayUtil.SetAttribute(tel, "color", this.textFieldColor.Text);
                    if (LayUtil.IsNumeric(this.textWidth.Text))
                    {
                        LayUtil.SetAttribute(tel, "width", this.textWidth.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(tel, "width", LayUtil.DDDefWidth);
                    }

                    if (this.chkRequired.Checked)
                    {
                        LayUtil.SetAttribute(tel, "userreq", "true");
                    }
                    else
                    {
                        LayUtil.SetAttribute(tel, "userreq", "false");
                    }

                    LayUtil.SetAttribute(tel, "caption", this.textCaption.Text);
                    LayUtil.SetAttribute(tel, "tabindex", this.textTabInd.Text);

                    if (LayUtil.IsNumeric(this.textLeft.Text))
                    {
                        LayUtil.SetAttribute(tel, "left", this.textLeft.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(tel, "left", "1");
                    }

                    if (LayUtil.IsNumeric(this.textTop.Text))
                    {
                        LayUtil.SetAttribute(tel, "top", this.textTop.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(tel, "top", "1");
                    }

                    if (this.chkReadOnly.Checked)
                    {
                        LayUtil.SetAttribute(tel, "fieldreadonly", "true");
                    }
                    else
                    {
                        LayUtil.SetAttribute(tel, "fieldreadonly", "false");
                    }

                    LayUtil.SetAttribute(tel, "values", this.ddCombo.SelectedValue);

                    if (this.textFormH.Text == "userrequest" || this.textFormH.Text == "userspawnedrequest" || this.textFormH.Text == "enduserrequest")
                    {
                        if (this.chkReqClose.Checked)
                        {
                            LayUtil.SetAttribute(tel, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(tel, "closereq", "false");
                        }

                        if (this.chkIgnoreBRNew.Checked)
                        {
                            LayUtil.SetAttribute(tel, "IgnoreBRNew", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(tel, "IgnoreBRNew", "false");
                        }
                        if (this.chkIgnoreBRUpd.Checked)
                        {
                            LayUtil.SetAttribute(tel, "IgnoreBRUpd", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(tel, "IgnoreBRUpd", "false");
                        }
                    }

                    break;
                }
            }
        }
        else
        {
            // Replacement removes the element and calls AddField(false), which gives it a fresh
            // fieldcomboN name, a new position and no child nodes. Since the old element is
            // removed first, its number is free again: editing fieldcombo5 when it is the highest
            // yields fieldcombo5 again.
            foreach (XmlElement tel in xmlForm.DocumentElement.ChildNodes)
            {
                if (tel.Name == this.textEleH.Text)
                {
                    // The loop breaks right after the removal, so the child list is not walked
                    // further once it has changed.
                    xmlForm.DocumentElement.RemoveChild(tel);
                    AddField(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stores the whole document to the first target that is named: form (with or without a request
    /// class), quick info, result set for the current user, then search form; if none is named it
    /// stores nothing and returns true.
    /// </summary>
    public bool SaveXML()
    {
        if (this.textFormH.Text != "")
        {
            if (this.textReqClassH.Text=="")
            {
                return FormDesignerBR.SaveFormXML(this.textFormH.Text, xmlForm.InnerXml);
            }
            else
            {
                return FormDesignerBR.SaveClassFormXML(this.textFormH.Text, this.textReqClassH.Text, xmlForm.InnerXml);
            }
        }
        else if (this.textQukInfoH.Text != "")
        {
            return FormDesignerDA.SaveQukInfoFormXML(this.textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if (this.textRessetH.Text != "")
        {
            return FormDesignerDA.SaveUserRessetForm(this.textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (this.textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(this.textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }

    /// <summary>
    /// Removes the edited element, stores the document without checking the result and returns to
    /// the designer; with no element name it only navigates.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (this.textEleH.Text != "")
        {
            foreach (XmlNode tn in xmlForm.DocumentElement.ChildNodes)
            {
                if (tn.Name == this.textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(tn);
                    break;
                }
            }

            SaveXML();
        }

        NavigateBack();
    }

    /// <summary>
    /// Adds the user name column and the Editable column only when missing, so repeated calls on
    /// postbacks do not add them twice.
    /// </summary>
    private void CreateColumns()
    {
        BoundDataField tbf = (BoundDataField)dgUserList.Columns["UserName"];
        if (tbf == null)
        {
            tbf = new Infragistics.Web.UI.GridControls.BoundDataField();
            tbf.Key = "UserName";
            tbf.DataFieldName = "sys_username";
            tbf.Header.Text = Application["appuserterm"].ToString();
            dgUserList.Columns.Add(tbf);
        }

        TemplateDataField ttdf = (TemplateDataField)dgUserList.Columns["Editable"];
        if (ttdf == null)
        {
            ttdf = new Infragistics.Web.UI.GridControls.TemplateDataField();
            ttdf.Key = "Editable";
            ttdf.Header.Text = "Enable";
            dgUserList.Columns.Add(ttdf);
        }

        // The template is attached on every call because it holds this page instance, and each
        // request has a new page whose xmlForm and htROUser it must read.
        ttdf = (TemplateDataField)dgUserList.Columns["Editable"];
        ttdf.ItemTemplate = new CheckTemplate(this);
        ttdf.Width = new Unit("40%");
    }

    /// <summary>
    /// When neither a form nor a search form is named, no redirect happens and the current page
    /// renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (this.textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + this.textFormH.Text + "&reqclass=" + this.textReqClassH.Text);
        }
        else if (this.textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + this.textSrchFormH.Text);
        }
    }

    /// <summary>
    /// Item template for the grid's Editable column; it builds one auto-posting checkbox per user
    /// row, checked from htROUser, and writes each change straight into the parent page's XML.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        private Admin_FormEditComboField ParentPage;

        public CheckTemplate(Admin_FormEditComboField pPage)
        {
            this.ParentPage = pPage;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The container's data item is a row of the user data set bound in InitUserList.
            string strUser = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();
            // Rows with an empty user name get no checkbox.
            if (strUser != "")
            {

                CheckBox cbBtn = new CheckBox();
                cbBtn.Checked = IsEnable(strUser);
                // The user name serves both as the control ID and as the User attribute that the
                // handler reads back.
                cbBtn.ID = strUser;
                // Posting back on each toggle lets the change be stored at once, without the Save
                // button.
                cbBtn.AutoPostBack = true;
                cbBtn.Attributes.Add("User", strUser);
                cbBtn.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);

                container.Controls.Add(cbBtn);
            }
        }

        /// <summary>
        /// Returns true only when the user is in htROUser with the value "true"; users not listed
        /// there are unchecked.
        /// </summary>
        private bool IsEnable(string strUser)
        {
            if (ParentPage.htROUser[strUser] != null && ParentPage.htROUser[strUser].ToString() == "true")
            {
                return true;
            }
            return false;
        }

        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox cbBtn = (CheckBox)sender;
            string strUser = cbBtn.Attributes["User"].ToString();

            // Checking adds one readonlyuser child per user: an existing child with the same user
            // attribute stops a second one, which keeps the Hashtable.Add in InitUserList from
            // meeting duplicates.
            if (cbBtn.Checked)
            {
                foreach (XmlNode tnode in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    if (tnode.Name == ParentPage.textEleH.Text)
                    {
                        bool bExist = false;
                        foreach (XmlNode tn in tnode.ChildNodes)
                        {
                            if (LayUtil.GetAttribute(tn, "user") == strUser)
                            {
                                bExist = true;
                            }
                        }
                        if (!bExist)
                        {
                            // The element name readonlyuser has twelve characters, so it passes
                            // the prefix test in InitUserList.
                            XmlElement xmlReadOnlyUser = ParentPage.xmlForm.CreateElement("readonlyuser");
                            LayUtil.SetAttribute(xmlReadOnlyUser, "user", strUser);
                            tnode.AppendChild(xmlReadOnlyUser);
                        }
                    }
                }
            }
            else
            {
                // Unchecking removes the edited element's children whose user attribute matches.
                foreach (XmlNode tnode in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    if (tnode.Name == ParentPage.textEleH.Text)
                    {
                        foreach (XmlNode tn in tnode.ChildNodes)
                        {
                            if (LayUtil.GetAttribute(tn, "user") == strUser)
                            {
                                tnode.RemoveChild(tn);
                            }
                        }
                    }
                }
            }

            // Stores the document right away without checking the result; changes in the other
            // editors are not included, because they reach xmlForm only in imgSave_Click.
            ParentPage.SaveXML();
        }
    }
}
