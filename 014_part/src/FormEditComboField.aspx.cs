/*
 * Edits one combo-box element in a form layout that is stored as XML. The layout is loaded on
 * every request. On first load the controls are filled from the element named in the query string,
 * or, for a new field, the page offers the table columns no element is bound to yet. On Save the
 * input is checked, the element is updated or added, and the whole document is written back.
 * Hidden text boxes filled from the query string decide where SaveXML writes and where
 * NavigateBack goes. For the userrequest and userspawnedrequest forms, a grid of user checkboxes
 * adds or removes readonlyuser children of the element and saves at once.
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
using System.Xml;
using System.Drawing;
using System.Security.Principal;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Telerik.Web.UI;

public partial class Admin_FormEditComboField : System.Web.UI.Page
{
    /// <summary>
    /// Layout document, reloaded in MyInit on every request, so an edit lasts only once SaveXML
    /// writes it; CheckTemplate reads and changes it through the parent page.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Scratch result set, reused in turn for table columns, combo lists and the user list.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// User names that have a readonlyuser child on the edited element, each mapped to "true";
    /// InitUserList fills it and CheckTemplate.IsEnable reads it.
    /// </summary>
    public Hashtable htROUser;

    /// <summary>
    /// Order matters: the login check runs first, and the XML is loaded before InitCtrl or
    /// InitUserList reads it. Controls are filled only on first load, so posted values survive
    /// postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();
        if (!this.IsPostBack)
        {
            InitCtrl();
        }
        // Runs on postbacks too, so the grid and its dynamically created checkboxes exist again
        // when ASP.NET raises their CheckedChanged events.
        InitUserList();
    }

    private void MyInit()
    {
        LayUtil.SetFont(this.form1, Application);
        // Runs on every request, so each postback starts from the stored layout and not from
        // in-memory edits made in an earlier request.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }

    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        chkIgnoreBRNew.Text = "When Creating New " + Application["apprequestterm"].ToString();
        chkIgnoreBRUpd.Text = "When Updating Existing " + Application["apprequestterm"].ToString();

        // The query string is copied into hidden boxes only on first load; after that every method
        // reads these boxes rather than the Request.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

        // Defaults for a new field; they are overwritten below when the element named in the query
        // string is found among the root's children.
        string strFName = "Enter DB Field";
        string strCaption = "";
        string strFont = Application["appfont"].ToString();
        string strWidth = LayUtil.DDDefWidth;
        string strFontSize = Application["appdeffontpx"].ToString();
        string strColor = "#000000";
        string strTI = "";
        string strCo = "(None)";
        string strReq = "";
        string strClose = "";
        string strLeft = "";
        string strTop = "";
        string strRO = "";
        string strIgnoreBRNew = "false";
        string strIgnoreBRUpd = "false";
        // Every direct child is scanned, so if several share the name, the last one's attributes
        // win.
        if (textEleH.Text != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    strFName = node.InnerText;
                    strCaption = LayUtil.GetAttribute(node, "caption");
                    strFont = LayUtil.GetAttribute(node, "font-family");
                    strFontSize = LayUtil.GetAttribute(node, "font-size");
                    strColor = LayUtil.GetAttribute(node, "color");
                    strWidth = LayUtil.GetAttribute(node, "width");
                    strTI = LayUtil.GetAttribute(node, "tabindex");
                    strCo = LayUtil.GetAttribute(node, "values");
                    strReq = LayUtil.GetAttribute(node, "userreq");
                    strClose = LayUtil.GetAttribute(node, "closereq");
                    strLeft = LayUtil.GetAttribute(node, "left");
                    strTop = LayUtil.GetAttribute(node, "top");
                    strRO = LayUtil.GetAttribute(node, "fieldreadonly");
                    strIgnoreBRNew = LayUtil.GetAttribute(node, "IgnoreBRNew");
                    strIgnoreBRUpd = LayUtil.GetAttribute(node, "IgnoreBRUpd");
                }
            }
        }

        //fieldname
        if (textEleH.Text == "")
        {
            // A new field picks its column from a drop-down, while an existing one shows its bound
            // column as fixed text that cannot be changed here.
            lbFieldName.Visible = false;
            ddFieldName.Visible = true;
            // Columns come from the table named on the root element, or from "user" when that
            // attribute is empty.
            string tblname = LayUtil.GetAttribute((XmlNode)xmlForm.DocumentElement, "table");
            if (tblname == "") tblname = "user";
            // Collects every column already bound by any child element (its inner text), so the
            // drop-down offers only unbound columns.
            Hashtable hUserField = new Hashtable();
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (hUserField[node.InnerText] == null)
                {
                    hUserField.Add(node.InnerText, node.InnerText);
                }
            }
            ddFieldName.Items.Clear();

            ds = DataDesignDA.GetTblCol(tblname);
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                if (hUserField[r["ColName"].ToString()] == null)
                {
                    // Columns shorter than four characters are skipped along with those starting
                    // with "sys_"; e.g. "sys_id" and "ab" are left out, while "cost" is offered.
                    if (r["ColName"].ToString().Length >= 4 && r["ColName"].ToString().Substring(0, 4) != "sys_")
                    {
                        DropDownItem li = new DropDownItem(r["ColName"].ToString(), r["ColName"].ToString());
                        ddFieldName.Items.Add(li);
                        // The first offered column becomes the default; if none is offered the
                        // selection stays empty and imgSave_Click refuses to save.
                        if (ddFieldName.SelectedValue == "")
                        {
                            ddFieldName.SelectedValue = r["ColName"].ToString();
                        }
                    }
                }
            }

        }
        else
        {
            lbFieldName.Visible = true;
            ddFieldName.Visible = false;
            lbFieldName.Text = strFName;
        }

        //Combo values
        ds = LibComboDA.GetItemList();
        // Every library list item becomes a choice; the stored "values" attribute, or "(None)" for
        // a new field, is then selected by value.
        foreach (DataRow r in ds.Tables[0].Rows)
        {
            DropDownItem li = new DropDownItem(r["listitem"].ToString(), r["listitem"].ToString());
            ddCombo.Items.Add(li);
        }
        ddCombo.SelectedValue = strCo;        
       
        textCaption.Text = strCaption;
        textLeft.Text = strLeft;
        textTop.Text = strTop;
        textWidth.Text = strWidth;

        //Font
        ddFont.Items.Clear();
        DropDownItem li1 = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(li1);
        DropDownItem li2 = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(li2);
        DropDownItem li3 = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(li3);
        DropDownItem li4 = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(li4);

        // The stored font is selected by value among the four fixed choices.
        ddFont.SelectedValue = strFont;

        //Font Size
        for (int i = 8; i < 21; i++)
        {
            // Sizes 8 through 20 inclusive are offered.
            DropDownItem li0 = new DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(li0);
        }
        ddFontSize.SelectedValue = strFontSize;
        // Background and text get the same colour, so the box works as a swatch showing the value.
        textFieldColor.Style.Add("background-color", strColor);
        textFieldColor.Style.Add("color", strColor);
        textFieldColor.Text = strColor;

        //Color
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strColor);
        textTabInd.Text = strTI;

        //Required
        if (strReq == "true") chkRequired.Checked = true; else chkRequired.Checked = false;

        // All form-specific controls start hidden; the blocks below show them only for the request
        // form types.
        lbRngSrch.Visible = false;
        ddRgnSrch.Visible = false;
        lbReqClose.Visible = false;
        chkReqClose.Visible = false;
        lbReadOnly.Visible = false;
        chkReadOnly.Visible = false;
        lbEditUser.Visible = false;
        imgDel.Visible = false;

        // Close-required and the two ignore checkboxes apply to all three request-style forms,
        // enduserrequest included.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
            if (strClose == "true") chkReqClose.Checked = true; else chkReqClose.Checked = false;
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

        // Read-only and the per-user edit list apply only to userrequest and userspawnedrequest,
        // the same test InitUserList uses before building the grid.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
        {
            if (strRO == "true")
            {
                chkReadOnly.Checked = true;
            }
            else
            {
                chkReadOnly.Checked = false;
            }
            lbReadOnly.Visible = true;
            lbEditUser.Visible = true;
            lbEditUser.Text = "Edit " + Application["appuserterm"];
            chkReadOnly.Visible = true;

            dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];
        }

        // The back button goes to the form designer when a form is set, otherwise to the search
        // form designer; NavigateBack checks in the same order.
        if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
        }
        else if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }

        // Delete is offered only when an existing element is being edited.
        if (textEleH.Text != "")
        {
            imgDel.Visible = true;
        }
    }

    private void InitUserList()
    {
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
        {
            // Keys are the user attribute of each child whose name starts with "readonlyuser";
            // CheckBtn_CheckedChanged avoids adding a second entry for the same user.
            htROUser = new Hashtable();
            foreach (XmlNode nd in xmlForm.DocumentElement.ChildNodes)
            {
                // When adding a new field textEleH is empty, so nothing matches, the table stays
                // empty and every checkbox starts unchecked.
                if (nd.Name == textEleH.Text)
                {
                    foreach (XmlNode n in nd.ChildNodes)
                    {
                        if (n.Name.Length >= 12 && n.Name.Substring(0, 12) == "readonlyuser")
                        {
                            htROUser.Add(LayUtil.GetAttribute(n, "user"), "true");
                        }
                    }
                }
            }

            // Columns must exist before DataBind so the Editable template is in place to build one
            // checkbox per row.
            ds = UserDA.GetUsers();
            CreateColumns();

            dgUserList.DataSource = ds;
            dgUserList.DataBind();
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // fdOK turns false when another field already binds the chosen column; fdEdit records
        // whether an existing element is being changed.
        bool fdOK = true;
        bool fdEdit = false;
        string FName;
        if (textEleH.Text != "")
        {
            fdEdit = true;
            FName = lbFieldName.Text;
        }
        else
        {
            FName = ddFieldName.SelectedValue;
        }

        // An empty name means the drop-down had no unbound column to offer.
        if (FName == "")
        {
            lbMSG.Text = "Unable to save. Please add a user-defined field in Data Design section.";
        }
        else
        {
            //Double check with field name. Only one field per db field allow 
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                // Only elements whose name starts with "field" are compared, and the edited
                // element is skipped so it can keep its own column. E.g. editing fieldcombo2,
                // which is bound to cost, passes even though fieldcombo2 itself holds cost.
                if (node.Name.Length >= 5)
                {
                    if (node.Name.Substring(0, 5) == "field")
                    {
                        if (node.Name != textEleH.Text)//exclude itself in editing mode
                        {
                            if (node.InnerText == FName)
                            {
                                fdOK = false;
                                break;
                            }
                        }
                    }
                }
            }

            // Checks run in order: duplicate column, then empty caption. Either one stops the save
            // and leaves the page open with a message.
            if (!fdOK)
            {
                lbInfo.Text = "You must specify a field, not already in use on this form, for the form field box to be bound to.";
                dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (string.IsNullOrEmpty(textCaption.Text))
            {
                lbMSG.Text = "You must provide value for Caption field";
            }
            else
            {
                if (fdEdit)
                {
                    UpdateField();
                }
                else
                {
                    AddField(true);
                }

                // The save result is not checked. When a form or search form is set,
                // NavigateBack's Response.Redirect then ends the request.
                SaveXML();
                NavigateBack();
            }
        }
    }

    /// <summary>
    /// Builds a new fieldcomboN element from the current control values and inserts it. blAdd
    /// chooses the bound column: true takes the drop-down (new field), and false keeps the label's
    /// column (re-adding from UpdateField).
    /// </summary>
    private void AddField(bool blAdd)
    {
        // N is one more than the highest numeric suffix after the tenth character among names
        // starting with "fieldc". E.g. fieldcombo2 and fieldcombo7 give 8, and with none the
        // element becomes fieldcombo1. A name whose tail is not numeric, such as fieldcombox, is
        // ignored.
        int maxNum = 0;
        foreach (XmlElement n in xmlForm.DocumentElement.ChildNodes)
        {
            if (n.Name.Length >= 6)
            {
                if (n.Name.Substring(0, 6) == "fieldc" && n.Name.Length >= 11 && LayUtil.IsNumeric(n.Name.Substring(10)))
                {
                    int i = int.Parse(n.Name.Substring(10));
                    if (i > maxNum) maxNum = i;
                }
            }
        }
        maxNum++;

        //Add field element
        XmlElement nd = xmlForm.CreateElement("fieldcombo" + maxNum.ToString());
        if (blAdd)
        {
            nd.InnerText = ddFieldName.SelectedValue;
        }
        else
        {
            nd.InnerText = lbFieldName.Text;
        }

        //attribute
        LayUtil.SetAttribute(nd, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(nd, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(nd, "color", textFieldColor.Text);
        // A non-numeric width falls back to the default drop-down width; left and top below fall
        // back to "1".
        if (LayUtil.IsNumeric(textWidth.Text))
        {
            LayUtil.SetAttribute(nd, "width", textWidth.Text);
        }
        else
        {
            LayUtil.SetAttribute(nd, "width", LayUtil.DDDefWidth);
        }
        if (chkRequired.Checked) LayUtil.SetAttribute(nd, "userreq", "true"); else LayUtil.SetAttribute(nd, "userreq", "false");//save it as boolean string
        LayUtil.SetAttribute(nd, "caption", textCaption.Text);
        LayUtil.SetAttribute(nd, "tabindex", textTabInd.Text);

        if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(nd, "left", textLeft.Text); else LayUtil.SetAttribute(nd, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(nd, "top", textTop.Text); else LayUtil.SetAttribute(nd, "top", "1");
        LayUtil.SetAttribute(nd, "values", ddCombo.SelectedValue);

        if (chkReadOnly.Checked) LayUtil.SetAttribute(nd, "fieldreadonly", "true"); else LayUtil.SetAttribute(nd, "fieldreadonly", "false");

        // These attributes are written only for the three request forms, so elements on other
        // forms never carry them.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            if (chkReqClose.Checked) LayUtil.SetAttribute(nd, "closereq", "true"); else LayUtil.SetAttribute(nd, "closereq", "false");
            if (chkIgnoreBRNew.Checked)
            {
                LayUtil.SetAttribute(nd, "IgnoreBRNew", "true");
            }
            else
            {
                LayUtil.SetAttribute(nd, "IgnoreBRNew", "false");
            }
            if (chkIgnoreBRUpd.Checked)
            {
                LayUtil.SetAttribute(nd, "IgnoreBRUpd", "true");
            }
            else
            {
                LayUtil.SetAttribute(nd, "IgnoreBRUpd", "false");
            }
        }

        // The element goes before the first sys_button1 element when one exists; otherwise it is
        // appended as the last child.
        XmlNodeList nodes = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if (nodes.Count > 0) xmlForm.DocumentElement.InsertBefore(nd, nodes[0]); else xmlForm.DocumentElement.AppendChild(nd);
    }

    /// <summary>
    /// Applies the controls to the edited element. With radioMTLayer checked, the element is
    /// changed in place and keeps its name and children. Otherwise it is removed and rebuilt by
    /// AddField(false), which gives it a new number, places it before sys_button1 and carries over
    /// no readonlyuser children.
    /// </summary>
    private void UpdateField()
    {
        if (textEleH.Text == "") return;

        if (radioMTLayer.Checked)
        {
            foreach (XmlNode n in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement node = (XmlElement)n;

                if (node.Name == textEleH.Text)
                {
                    LayUtil.SetAttribute(node, "font-family", ddFont.SelectedValue);
                    LayUtil.SetAttribute(node, "font-size", ddFontSize.SelectedValue);
                    LayUtil.SetAttribute(node, "color", textFieldColor.Text);
                    if (LayUtil.IsNumeric(textWidth.Text))
                    {
                        LayUtil.SetAttribute(node, "width", textWidth.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(node, "width", LayUtil.DDDefWidth);
                    }
                    
                    if (chkRequired.Checked) LayUtil.SetAttribute(node, "userreq", "true"); else LayUtil.SetAttribute(node, "userreq", "false");
                    LayUtil.SetAttribute(node, "caption", textCaption.Text);
                    LayUtil.SetAttribute(node, "tabindex", textTabInd.Text);
                    if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(node, "left", textLeft.Text); else LayUtil.SetAttribute(node, "left", "1");
                    if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(node, "top", textTop.Text); else LayUtil.SetAttribute(node, "top", "1");


                    if (chkReadOnly.Checked) LayUtil.SetAttribute(node, "fieldreadonly", "true"); else LayUtil.SetAttribute(node, "fieldreadonly", "false");
                    LayUtil.SetAttribute(node, "values", ddCombo.SelectedValue);
                    if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
                    {
                        if (chkReqClose.Checked) LayUtil.SetAttribute(node, "closereq", "true"); else LayUtil.SetAttribute(node, "closereq", "false");
                        if (chkIgnoreBRNew.Checked)
                        {
                            LayUtil.SetAttribute(node, "IgnoreBRNew", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(node, "IgnoreBRNew", "false");
                        }
                        if (chkIgnoreBRUpd.Checked)
                        {
                            LayUtil.SetAttribute(node, "IgnoreBRUpd", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(node, "IgnoreBRUpd", "false");
                        }
                    }
                    // Stops at the first element with the matching name.
                    break;
                }
            }
        }
        else
        {
            //DB Field changed
            //Remove the old field element
            foreach (XmlNode n in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement node = (XmlElement)n;

                if (node.Name == textEleH.Text)
                {
                    // The loop breaks right after the removal, so the changed child collection is
                    // not enumerated further.
                    xmlForm.DocumentElement.RemoveChild(node);
                    //Add a new element
                    AddField(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Writes the whole document to the first store whose hidden key is set, in this order: form
    /// (per request class when one is given), quick info, per-user result set, search form. With no
    /// key set, nothing is written and true is returned.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            if (textReqClassH.Text == "")
            {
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
        else return true;
    }

    /// <summary>
    /// Removes the first element with the edited name, saves, then returns; with no element name,
    /// nothing is removed or saved.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(node);
                    break;
                }
            }

            SaveXML();
        }

        NavigateBack();
    }

    #region Handle User List
    /// <summary>
    /// Adds the user-name and Editable columns only if the grid lacks them, but reassigns the
    /// checkbox template every time so that it refers to the current page object.
    /// </summary>
    private void CreateColumns()
    {
        BoundDataField unCol;
        unCol = (BoundDataField)dgUserList.Columns["UserName"];
        if (unCol == null)
        {
            unCol = new BoundDataField();
            unCol.Key = "UserName";
            unCol.DataFieldName = "sys_username";
            unCol.Header.Text = Application["appuserterm"].ToString();
            dgUserList.Columns.Add(unCol);
        }

        TemplateDataField singleCol;
        singleCol = (TemplateDataField)dgUserList.Columns["Editable"];
        if (singleCol == null)
        {
            TemplateDataField col4 = new TemplateDataField();
            col4.Key = "Editable";
            col4.Header.Text = "Enable";
            dgUserList.Columns.Add(col4);
        }
        // Fetched again because the column may have just been created above.
        singleCol = (TemplateDataField)dgUserList.Columns["Editable"];
        singleCol.ItemTemplate = new CheckTemplate(this);
        singleCol.Width = new Unit("40%");
    }

    /// <summary>
    /// Grid cell template that renders one auto-posting checkbox per user, checked when the user is
    /// in htROUser. Toggling a checkbox edits the readonlyuser children of the edited element and
    /// saves at once.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        private Admin_FormEditComboField ParentPage;
        public CheckTemplate(Admin_FormEditComboField pPage)
        {
            ParentPage = pPage;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The data item is a row of the user list bound in InitUserList; rows with an empty
            // user name get no checkbox.
            string strUser = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();
            if (strUser != "")
            {
                CheckBox newBox = new CheckBox();
                newBox.Checked = IsEnable(strUser);
                // The user name serves as the control ID and is also kept in the User attribute,
                // where the change handler reads it back.
                newBox.ID = strUser;
                newBox.AutoPostBack = true;
                newBox.Attributes.Add("User", strUser);
                newBox.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(newBox);
            }
        }

        private bool IsEnable(string strUser)
        {
            // A missing entry, or any value other than the string "true", counts as not enabled.
            if (ParentPage.htROUser[strUser] != null && ParentPage.htROUser[strUser].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbox = (CheckBox)sender;
            string strUser = cbox.Attributes["User"].ToString();
            // Checked adds a readonlyuser child for the user unless one with the same user
            // attribute exists already; unchecked removes the matching children.
            if (cbox.Checked)//add it
            {
                foreach (XmlNode node in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    if (node.Name == ParentPage.textEleH.Text)
                    {
                        //check duplication
                        bool blExist = false;
                        // Any child with a matching user attribute counts, whatever its element
                        // name.
                        foreach (XmlNode n in node.ChildNodes)
                        {
                            if (LayUtil.GetAttribute(n, "user") == strUser)
                            {
                                blExist = true;
                            }
                        }

                        if (!blExist)
                        {
                            XmlElement user = ParentPage.xmlForm.CreateElement("readonlyuser");
                            LayUtil.SetAttribute(user, "user", strUser);
                            node.AppendChild(user);
                        }
                    }
                }
            }
            else//remove it
            {
                foreach (XmlNode node in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    if (node.Name == ParentPage.textEleH.Text)
                    {
                        foreach (XmlNode n in node.ChildNodes)
                        {
                            if (LayUtil.GetAttribute(n, "user") == strUser)
                            {
                                node.RemoveChild(n);
                            }
                        }
                    }
                }
            }
            // Saved at once, so the change is stored even if the admin leaves without pressing
            // Save.
            ParentPage.SaveXML();
        }
    }
    #endregion

    /// <summary>
    /// Redirects to the form designer or to the search form designer, in the same order as the back
    /// button; if neither hidden key is set, no redirect happens and the page renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }
    }
}
