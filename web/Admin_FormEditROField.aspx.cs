/*
 * Edits a single read-only field entry inside a form layout XML document for an administrator,
 * either changing an existing element or adding a new numbered one. Every request checks the admin
 * login and reloads the XML in MyInit. Only the first request runs InitCtrl, which copies
 * query-string values into text boxes so later postbacks can still read them, and fills the
 * controls from the matching element. The master table taken from the form name decides which
 * display tables SetDispTable offers. The chosen display table decides which columns SetDispTblFld
 * lists and which link columns SetLink offers. Saving or deleting changes the reloaded document,
 * and SaveXML writes it to the store picked by whichever query value was present.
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

    public partial class Admin_FormEditROField : System.Web.UI.Page
    {
        /// <summary>
        /// Form layout document, loaded again by MyInit on every request, postbacks included, so
        /// AddField, UpdateField and the delete handler always change a freshly loaded copy and
        /// never one kept from an earlier request.
        /// </summary>
        public XmlDocument xmlForm;
        public DataSet ds;
        public Hashtable htROUser;

        /// <summary>
        /// The order matters: the login check runs before MyInit reads the session, and MyInit runs
        /// on every request so the click handlers that fire later in the page lifecycle find
        /// xmlForm loaded. InitCtrl runs only on the first request; on a postback the controls keep
        /// their posted values, and running it again would replace the user's edits with the stored
        /// ones.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before MyInit, which reads Session["User"], so the check comes before any
            // session value is used.
            LayUtil.CheckLoginAdmin(Session, Response);
            MyInit();
            if (!this.IsPostBack)
            {
                InitCtrl();
            }
        }

        /// <summary>
        /// Applies the application font to the form and loads the layout XML; this is the only
        /// place xmlForm is assigned.
        /// </summary>
        private void MyInit()
        {
            LayUtil.SetFont(form1, Application);

            // Session["User"].ToString() throws a NullReferenceException when the session has no
            // User entry, so this needs a session that already holds one.
            xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        }

        /// <summary>
        /// Runs once per page visit. It sets up the master table, the display table list and the
        /// field list, then either copies values from the element named by the "element" query
        /// value (edit mode) or keeps the defaults (add mode), and then fills the font and size
        /// lists, the color swatch and the back link.
        /// </summary>
        private void InitCtrl()
        {
            // The info dialog starts closed on the first load.
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            string strTblN = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
            if (strTblN == "")
                strTblN = "user";

            // These text boxes keep the query-string values across postbacks. SaveXML, the save
            // and delete handlers and the back link read them later, long after Request no longer
            // carries the original query.
            textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");

            textFormH.Text = LayUtil.GetQueryString(Request, "form");
            textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
            textEleH.Text = LayUtil.GetQueryString(Request, "element");
            textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
            textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

            textFormH.Text = LayUtil.GetQueryString(Request, "form");

            // Turns the form name into the master table name that SetDispTable and SetLink test.
            // For example form=userspawnedrequest gives "request", enduser gives "euser" and
            // client gives "eclient". Any other form name is used as it stands, so form=site gives
            // "site" and form=action gives "action".
            lbTableName.Text = textFormH.Text;
            if (textFormH.Text == "enduserrequest" || textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
                lbTableName.Text = "request";
            else if (textFormH.Text == "enduser")
                lbTableName.Text = "euser";
            else if (textFormH.Text == "client")
                lbTableName.Text = "eclient";

            // Has to run before the element lookup. It fills ddDispTableName and selects the
            // master table, and both the displaytable selection at 89 and SetDispTblFld, which
            // reads ddDispTableName.SelectedValue, rely on that list being filled.
            SetDispTable();

            // Defaults for a new field: the master table, the application font and size, black
            // text, and empty size and position. The values from the element replace them in edit
            // mode.
            string strTable = lbTableName.Text;
            string strFont = Application["appfont"].ToString();
            string strFontPx = Application["appdeffontpx"].ToString();
            string strColor = "#000000";
            string strWidth = "";
            string strHeight = "";
            string strLeft = "";
            string strTop = "";

            string strMasLink;
            string strDispLink;

            // A non-empty element name means edit mode; an empty one means a new field is being
            // added.
            if (textEleH.Text != "")
            {
                strMasLink = "";
                strDispLink = "";
                // Looks only at the root's direct children. There is no break, so if several
                // children share the name, the values of the last match are the ones that stay.
                foreach (XmlNode xmlNd in xmlForm.DocumentElement.ChildNodes)
                {
                    if (xmlNd.Name == textEleH.Text)
                    {
                        // The element's inner text is the column name. It is passed to
                        // SetDispTblFld(string) at 109 through ddFieldName.SelectedValue, and that
                        // method selects it again after loading the column list of the display
                        // table.
                        ddFieldName.SelectedValue = xmlNd.InnerText;

                        // The display table is changed only when the attribute is non-empty.
                        // Otherwise the master table chosen by SetDispTable stays selected.
                        if (LayUtil.GetAttribute(xmlNd, "displaytable") != "")
                        {
                            strTable = LayUtil.GetAttribute(xmlNd, "displaytable");
                            ddDispTableName.SelectedValue = strTable;
                        }

                        // The link values are also kept in locals because SetLink, called below,
                        // clears both link lists and picks its own defaults. The locals let 111
                        // and 112 restore the stored choice.
                        strMasLink = LayUtil.GetAttribute(xmlNd, "mastertablelink");
                        ddMasLinkField.SelectedValue = strMasLink;

                        strDispLink = LayUtil.GetAttribute(xmlNd, "displaytablelink");
                        ddDispLinkField.SelectedValue = strDispLink;

                        // In edit mode these attributes replace the application defaults without
                        // any check, even when the element does not carry the attribute.
                        strFont = LayUtil.GetAttribute(xmlNd, "font-family");

                        strFontPx = LayUtil.GetAttribute(xmlNd, "font-size");

                        strColor = LayUtil.GetAttribute(xmlNd, "color");
                        strWidth = LayUtil.GetAttribute(xmlNd, "width");
                        strHeight = LayUtil.GetAttribute(xmlNd, "height");
                        strLeft = LayUtil.GetAttribute(xmlNd, "left");
                        strTop = LayUtil.GetAttribute(xmlNd, "top");
                    }
                }
                // The order is fixed: first load the columns of the chosen display table, then
                // rebuild the link lists, then put the stored link values back over the defaults
                // SetLink picked.
                SetDispTblFld(ddFieldName.SelectedValue);
                SetLink();
                // Example: a request field shown from "user" with mastertablelink sys_assignedto.
                // SetLink selects sys_ownedby by default, and this line selects sys_assignedto
                // again.
                ddMasLinkField.SelectedValue = strMasLink;
                ddDispLinkField.SelectedValue = strDispLink;
            }
            else
            {
                // Add mode: the first column of the master table is selected, and the link lists
                // get their default pair.
                SetDispTblFld();
                SetLink();
            }

            textLeft.Text = strLeft;
            textTop.Text = strTop;

            // Four fixed font choices. The stored or default font is then selected by value.
            ddFont.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem item;
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
            ddFont.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
            ddFont.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
            ddFont.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
            ddFont.Items.Add(item);
            ddFont.SelectedValue = strFont;

            int i;
            // Offers font sizes 8 through 20 inclusive (13 entries), because the loop stops before
            // 21.
            for (i = 8; i < 21; i++)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
                ddFontSize.Items.Add(item);
            }
            ddFontSize.SelectedValue = strFontPx;

            // Sets the text box's background and text to the same color, so it shows as a swatch
            // of the stored color. The color picker gets the parsed value.
            textFieldColor.Style.Add("background-color", strColor);
            textFieldColor.Style.Add("color", strColor);
            textFieldColor.Text = strColor;
            cpField.SelectedColor = LayUtil.GetColorFrmStr(strColor);

            textWidth.Text = strWidth;

            // The back button goes to FormDesigner with form and reqclass when a form is set, or
            // else to FormDesignerSrch with searchform. If neither is set, PostBackUrl keeps
            // whatever it already had.
            if (textFormH.Text != "")
                imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
            else if (textSrchFormH.Text != "") 
                imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
            // Delete is offered only in edit mode, because only then is there an element to
            // remove.
            if (textEleH.Text != "")
            {
                imgDel.Visible = true;
            }
        }

        /// <summary>
        /// Writes the control values into xmlForm (update in edit mode, add otherwise) and then
        /// saves. If the save fails, an alert is shown and the page stays put. After a successful
        /// save it goes back to FormDesigner only when a form name is set; quick info, result set
        /// and search form edits stay on this page.
        /// </summary>
        protected void imgSave_Click(object sender, ImageClickEventArgs e)
        {
            if (textEleH.Text != "")
                UpdateField();
            else
                AddField();

            if (!SaveXML())
            {
                // "SaveFailed" is the script key, so the alert is registered at most once per
                // response.
                ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
                return;
            }

            if (textFormH.Text != "")
                Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        }

        /// <summary>
        /// Picks the next free number from the highest numeric suffix among root children named
        /// readonlyfieldN. For example readonlyfield1 and readonlyfield3 give readonlyfield4, no
        /// such children give readonlyfield1, and a name like readonlyfieldX is skipped. The
        /// foreach casts every child to XmlElement, so a comment or text node directly under the
        /// root makes it throw InvalidCastException.
        /// </summary>
        private void AddField()
        {
            int intNo = 0;
            int intNewNo;
            string strNewNo;
            foreach (XmlElement xmlEl in xmlForm.DocumentElement.ChildNodes)
            {
                // The length checks make sure the name starts with the 13-character prefix and has
                // at least one character after it, before that suffix is tested as a number and
                // parsed.
                if (xmlEl.Name.Length >= 13 && xmlEl.Name.Substring(0, 13) == "readonlyfield" 
                    && xmlEl.Name.Length >= 14 && LayUtil.IsNumeric(xmlEl.Name.Substring(13)))
                {
                    intNewNo = int.Parse(xmlEl.Name.Substring(13));
                    if (intNewNo > intNo)
                        intNo = intNewNo;
                }
            }
            intNo = intNo + 1;
            // The new element takes the same attributes UpdateField writes, with the column name
            // as its inner text.
            XmlElement newxmlEl = xmlForm.CreateElement("readonlyfield" + intNo);
            newxmlEl.InnerText = ddFieldName.SelectedValue;
            LayUtil.SetAttribute(newxmlEl, "displaytable", ddDispTableName.SelectedValue);
            LayUtil.SetAttribute(newxmlEl, "mastertablelink", ddMasLinkField.SelectedValue);
            LayUtil.SetAttribute(newxmlEl, "displaytablelink", ddDispLinkField.SelectedValue);
            LayUtil.SetAttribute(newxmlEl, "font-family", ddFont.SelectedValue);
            LayUtil.SetAttribute(newxmlEl, "font-size", ddFontSize.SelectedValue);
            LayUtil.SetAttribute(newxmlEl, "color", textFieldColor.Text);
            // A left or top value that is not numeric, such as "" or "12px", is stored as "1".
            // Width is stored exactly as typed.
            if (LayUtil.IsNumeric(textLeft.Text))
                LayUtil.SetAttribute(newxmlEl, "left", textLeft.Text);
            else
                LayUtil.SetAttribute(newxmlEl, "left", "1");
            if (LayUtil.IsNumeric(textTop.Text))
                LayUtil.SetAttribute(newxmlEl, "top", textTop.Text);
            else
                LayUtil.SetAttribute(newxmlEl, "top", "1");
            LayUtil.SetAttribute(newxmlEl, "width", textWidth.Text);

            // The new field goes before the first sys_button1 element, or at the end of the root
            // when there is none. GetElementsByTagName searches all descendants, and InsertBefore
            // throws unless the element it finds is a direct child of the root.
            XmlNodeList nds;
            nds = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
            if (nds.Count > 0)
                xmlForm.DocumentElement.InsertBefore(newxmlEl, nds[0]);
            else
                xmlForm.DocumentElement.AppendChild(newxmlEl);

        }

        /// <summary>
        /// Writes the control values onto the first root child whose name matches the element
        /// value, then stops. If nothing matches, the document is unchanged, and imgSave_Click
        /// still saves it.
        /// </summary>
        private void UpdateField()
        {
            if (textEleH.Text == "")
                return;
            foreach (XmlElement xmlEl in xmlForm.DocumentElement.ChildNodes)
            {
                if (xmlEl.Name == textEleH.Text)
                {
                    LayUtil.SetAttribute(xmlEl, "displaytable", ddDispTableName.SelectedValue);
                    LayUtil.SetAttribute(xmlEl, "mastertablelink", ddMasLinkField.SelectedValue);
                    LayUtil.SetAttribute(xmlEl, "displaytablelink", ddDispLinkField.SelectedValue);
                    // Setting InnerText replaces only the element's child content. The attributes
                    // written just before stay in place.
                    xmlEl.InnerText = ddFieldName.SelectedValue;
                    LayUtil.SetAttribute(xmlEl, "font-family", ddFont.SelectedValue);
                    LayUtil.SetAttribute(xmlEl, "font-size", ddFontSize.SelectedValue);
                    LayUtil.SetAttribute(xmlEl, "color", textFieldColor.Text);
                    if (LayUtil.IsNumeric(textLeft.Text))
                        LayUtil.SetAttribute(xmlEl, "left", textLeft.Text);
                    else
                        LayUtil.SetAttribute(xmlEl, "left", "1");
                    if (LayUtil.IsNumeric(textTop.Text))
                        LayUtil.SetAttribute(xmlEl, "top", textTop.Text);
                    else
                        LayUtil.SetAttribute(xmlEl, "top", "1");
                    LayUtil.SetAttribute(xmlEl, "width", textWidth.Text);
                    break;
                }
            }
        }

        /// <summary>
        /// Chooses the store from the first non-empty value in this order: form, quickinfo,
        /// resultset, searchform. A form save goes to the class-specific store when reqclass is
        /// set. If none of the four is set, nothing is written and true is returned. The saved
        /// content is InnerXml of the whole document.
        /// </summary>
        public bool SaveXML()
        {
            if (textFormH.Text != "")
            {
                if (textReqClassH.Text == "")
                    return FormDesignerBR.SaveFormXML(textFormH.Text, xmlForm.InnerXml);
                else
                    return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
            }
            else if (textQukInfoH.Text != "")
                return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
            else if (textRessetH.Text != "")
                return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
            else if (textSrchFormH.Text != "")
                return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
            else
                return true;
        }

        /// <summary>
        /// Removes the first root child named by the element value, saves, and goes back to
        /// FormDesigner when a form is set. Without an element name nothing is removed or saved.
        /// </summary>
        protected void imgDel_Click(object sender, ImageClickEventArgs e)
        {
            if (textEleH.Text != "")
            {
                foreach (XmlNode xmlNd in xmlForm.DocumentElement.ChildNodes)
                {
                    if (xmlNd.Name == textEleH.Text)
                    {
                        xmlForm.DocumentElement.RemoveChild(xmlNd);
                        // Leaves the loop right after RemoveChild, so the enumeration never goes
                        // on over the changed child list.
                        break;
                    }
                }
                SaveXML();
            }
            if (textFormH.Text != "")
                Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        }

        /// <summary>
        /// Fills the display table choices allowed for the master table. In every branch the first
        /// entry is selected, and it is the master table itself except for endusersolution, which
        /// offers only solution. A master table not listed here leaves the list empty with nothing
        /// selected. SetLink must handle every table added here, or the link lists stay empty.
        /// </summary>
        private void SetDispTable()
        {
            ddDispTableName.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem item;
            if (lbTableName.Text == "survey")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("survey", "survey");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("request", "request");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "survey";
            }
            else if (lbTableName.Text == "action")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("action", "action");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("actiontype", "actiontype");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("priority", "priority");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("request", "request");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("requesttypeactions", "requesttypeactions");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "action";
            }
            else if (lbTableName.Text == "request")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("request", "request");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("analgroup", "analgroup");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("euser", "euser");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("priority", "priority");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("requestclass", "requestclass");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("requesttype", "requesttype");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("site", "site");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("solution", "solution");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "request";
            }
            else if (lbTableName.Text == "user")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("analgroup", "analgroup");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "user";
            }
            else if (lbTableName.Text == "euser")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("euser", "euser");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("eclient", "eclient");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("site", "site");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "euser";
            }
            else if (lbTableName.Text == "eclient")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("eclient", "eclient");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "eclient";
            }
            else if (lbTableName.Text == "site")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("site", "site");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("analgroup", "analgroup");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "site";
            }
            else if (lbTableName.Text == "solution")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("solution", "solution");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "solution";
            }
            else if (lbTableName.Text == "endusersolution")
            {
                // The endusersolution master offers only "solution". SetLink has no
                // endusersolution case, so the link lists are shown but stay empty.
                item = new Infragistics.Web.UI.ListControls.DropDownItem("solution", "solution");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "solution";
            }
            else if (lbTableName.Text == "priority")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("priority", "priority");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("analgroup", "analgroup");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "priority";
            }
            else if (lbTableName.Text == "problem")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("problem", "problem");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("analgroup", "analgroup");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("priority", "priority");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "problem";
            }
            else if (lbTableName.Text == "change")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("change", "change");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("analgroup", "analgroup");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("priority", "priority");
                ddDispTableName.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
                ddDispTableName.Items.Add(item);
                ddDispTableName.SelectedValue = "change";
            }
        }

        /// <summary>
        /// Runs on postback when the user picks another display table. It reloads that table's
        /// columns with the first one selected and resets the link lists to that pair's defaults,
        /// so any earlier field or link choice is replaced.
        /// </summary>
        protected void ddDispTableName_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
        {
            SetDispTblFld();

            SetLink();
        }

        /// <summary>
        /// Lists the columns of the selected display table from the ColName column of the first
        /// result table, and selects the first column when there is at least one.
        /// </summary>
        private void SetDispTblFld()
        {
            DataSet ds = DataDesignDA.GetTblCol(ddDispTableName.SelectedValue);

            ddFieldName.Items.Clear();
            // Clearing the selection first means an empty column list leaves nothing selected
            // rather than a value from the previous table.
            ddFieldName.SelectedValue = "";
            Infragistics.Web.UI.ListControls.DropDownItem item;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                ddFieldName.Items.Add(item);
                // Set on every pass of the loop, which still ends with index 0 selected. If there
                // are no rows this line never runs.
                ddFieldName.SelectedItemIndex = 0;
            }
        }

        /// <summary>
        /// Same column load as the overload above, but it selects the given column name instead of
        /// the first one. InitCtrl uses it in edit mode to restore the stored field.
        /// </summary>
        private void SetDispTblFld(string strSel)
        {
            DataSet ds = DataDesignDA.GetTblCol(ddDispTableName.SelectedValue);

            ddFieldName.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem item;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                ddFieldName.Items.Add(item);
            }
            ddFieldName.SelectedValue = strSel;
        }

        /// <summary>
        /// Makes both link rows visible and clears both lists, then fills them for the (master,
        /// display) pair. When the display table equals the master table no join is needed, so the
        /// four link controls are hidden. Otherwise fixed column names are added: the master list
        /// holds columns of the master table and the display list holds the matching column of the
        /// display table, and the first of each is selected. A pair not covered below leaves both
        /// lists visible and empty.
        /// </summary>
        private void SetLink()
        {
            lbMasTable.Visible = true;
            ddMasLinkField.Visible = true;
            lbDispTable.Visible = true;
            ddDispLinkField.Visible = true;
            ddMasLinkField.Items.Clear();
            ddDispLinkField.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem item;
            
            // These blocks are separate ifs rather than else-ifs, but lbTableName holds one value,
            // so at most one block runs.
            if (lbTableName.Text == "survey")
            {
                if (ddDispTableName.SelectedValue == "survey")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "request")
                {
                    // Survey to request joins on the same column name on both sides.
                    string strItem = "sys_request_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strItem, strItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strItem, strItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strItem;
                }
            }
            if (lbTableName.Text == "action")
            {
                if (ddDispTableName.SelectedValue == "action")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "actiontype")
                {
                    string strItem = "sys_actiontype_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strItem, strItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strItem, strItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strItem;
                }
                else if (ddDispTableName.SelectedValue == "priority")
                {
                    // Here the names differ: the action's sys_actionpriority is matched against
                    // sys_priority_id in priority.
                    string strMasItem = "sys_actionpriority";
                    string strDispItem = "sys_priority_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "request")
                {
                    string strMasItem = "sys_request_id";
                    string strDispItem = "sys_request_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "requesttypeactions")
                {
                    // An action links back to requesttypeactions through sys_action_createdfrom,
                    // matched against sys_action_id.
                    string strMasItem = "sys_action_createdfrom";
                    string strDispItem = "sys_action_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            if (lbTableName.Text == "request")
            {
                if (ddDispTableName.SelectedValue == "request")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "analgroup")
                {
                    // A request's assigned group column is matched against the group key
                    // sys_analgroup.
                    string strMasItem = "sys_assignedtoanalgroup";
                    string strDispItem = "sys_analgroup";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "euser")
                {
                    string strMasItem = "sys_eusername";
                    string strDispItem = "sys_eusername";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "priority")
                {
                    string strMasItem = "sys_requestpriority";
                    string strDispItem = "sys_priority_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "requestclass")
                {
                    string strMasItem = "sys_requestclass_id";
                    string strDispItem = "sys_requestclass_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "requesttype")
                {
                    string strMasItem = "sys_requesttype_id";
                    string strDispItem = "sys_requesttype_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "site")
                {
                    string strMasItem = "sys_siteid";
                    string strDispItem = "sys_siteid";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "solution")
                {
                    string strMasItem = "sys_solution_id";
                    string strDispItem = "sys_solution_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "user")
                {
                    // A request refers to users through three columns, so the master list offers
                    // all three with sys_ownedby selected. The display side is always
                    // sys_username.
                    string strDispItem = "sys_username";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_ownedby", "sys_ownedby");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto", "sys_assignedto");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_respondedby", "sys_respondedby");
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = "sys_ownedby";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            if (lbTableName.Text == "user")
            {
                if (ddDispTableName.SelectedValue == "user")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "analgroup")
                {
                    // For a user, the analgroup join goes through sys_requestsovernotifygroup.
                    string strMasItem = "sys_requestsovernotifygroup";
                    string strDispItem = "sys_analgroup";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            if (lbTableName.Text == "euser")
            {
                if (ddDispTableName.SelectedValue == "euser")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "eclient")
                {
                    // An end user joins eclient and site through columns that have the same name
                    // on both sides.
                    string strMasItem = "sys_eclient_id";
                    string strDispItem = "sys_eclient_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "site")
                {
                    string strMasItem = "sys_siteid";
                    string strDispItem = "sys_siteid";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            if (lbTableName.Text == "eclient")
            {
                if (ddDispTableName.SelectedValue == "eclient")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "user")
                {
                    // An eclient links to its user through sys_eclient_username, matched against
                    // sys_username.
                    string strMasItem = "sys_eclient_username";
                    string strDispItem = "sys_username";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            if (lbTableName.Text == "site")
            {
                if (ddDispTableName.SelectedValue == "site")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "analgroup")
                {
                    // A site reuses the same group column name as user,
                    // sys_requestsovernotifygroup, for its analgroup join.
                    string strMasItem = "sys_requestsovernotifygroup";
                    string strDispItem = "sys_analgroup";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "user")
                {
                    string strMasItem = "sys_site_username";
                    string strDispItem = "sys_username";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            // The solution master has only its own table as a display choice, so the link controls
            // are only ever hidden here.
            if (lbTableName.Text == "solution")
            {
                if (ddDispTableName.SelectedValue == "solution")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
            }
            if (lbTableName.Text == "priority")
            {
                if (ddDispTableName.SelectedValue == "priority")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "analgroup")
                {
                    // A priority refers to groups through five assignment columns. The first,
                    // sys_autores_assigntogroup, is selected by default, and each is matched
                    // against sys_analgroup.
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autores_assigntogroup", "sys_autores_assigntogroup");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoesc1_assigntogroup", "sys_autoesc1_assigntogroup");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoesc2_assigntogroup", "sys_autoesc2_assigntogroup");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoesc3_assigntogroup", "sys_autoesc3_assigntogroup");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoresolve_assigntogroup", "sys_autoresolve_assigntogroup");
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = "sys_autores_assigntogroup";
                    string strDispItem = "sys_analgroup";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "user")
                {
                    // The user join for priority offers five assignment columns, with
                    // sys_autoresolve_assignto selected by default, and each is matched against
                    // sys_username.
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoresolve_assignto", "sys_autoresolve_assignto");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoesc1_assignto", "sys_autoesc1_assignto");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoesc2_assignto", "sys_autoesc2_assignto");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autoesc3_assignto", "sys_autoesc3_assignto");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_autores_assignto", "sys_autores_assignto");
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = "sys_autoresolve_assignto";
                    string strDispItem = "sys_username";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            if (lbTableName.Text == "problem")
            {
                if (ddDispTableName.SelectedValue == "problem")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "analgroup")
                {
                    // Problem uses the same analgroup, priority and requesttype join columns as
                    // request.
                    string strMasItem = "sys_assignedtoanalgroup";
                    string strDispItem = "sys_analgroup";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "priority")
                {
                    string strMasItem = "sys_requestpriority";
                    string strDispItem = "sys_priority_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "requesttype")
                {
                    string strMasItem = "sys_requesttype_id";
                    string strDispItem = "sys_requesttype_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "user")
                {
                    // A problem refers to users through sys_loggedby (the default) or
                    // sys_assignedto, both matched against sys_username.
                    string strDispItem = "sys_username";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_loggedby", "sys_loggedby");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto", "sys_assignedto");
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = "sys_loggedby";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
            if (lbTableName.Text == "change")
            {
                if (ddDispTableName.SelectedValue == "change")
                {
                    lbMasTable.Visible = false;
                    ddMasLinkField.Visible = false;
                    lbDispTable.Visible = false;
                    ddDispLinkField.Visible = false;
                }
                else if (ddDispTableName.SelectedValue == "analgroup")
                {
                    // Change shares the analgroup, priority and requesttype join columns with
                    // problem and request.
                    string strMasItem = "sys_assignedtoanalgroup";
                    string strDispItem = "sys_analgroup";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "priority")
                {
                    string strMasItem = "sys_requestpriority";
                    string strDispItem = "sys_priority_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "requesttype")
                {
                    string strMasItem = "sys_requesttype_id";
                    string strDispItem = "sys_requesttype_id";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strMasItem, strMasItem);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = strMasItem;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
                else if (ddDispTableName.SelectedValue == "user")
                {
                    // A change refers to users through sys_requestedby (the default) or
                    // sys_assignedto, both matched against sys_username.
                    string strDispItem = "sys_username";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_requestedby", "sys_requestedby");
                    ddMasLinkField.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto", "sys_assignedto");
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = "sys_requestedby";
                    item = new Infragistics.Web.UI.ListControls.DropDownItem(strDispItem, strDispItem);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = strDispItem;
                }
            }
        }
    }
