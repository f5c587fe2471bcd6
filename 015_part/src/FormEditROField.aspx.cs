/*
 * Admin page for adding, editing or deleting one read-only field element (named readonlyfieldN) in
 * a form-layout XML document. Page_Load loads the XML on every request, and on the first request
 * InitCtrl fills the controls from the query string and from the element being edited. Three
 * helpers then fill the cascading dropdowns in a fixed order: SetDispTable picks the display
 * tables allowed for the master table, SetDispTblFld lists that table's columns, and SetLink
 * offers the join columns between master and display table. On save, UpdateField or AddField
 * writes the control values into xmlForm and SaveXML stores the document under whichever
 * identifier came in the query string. The hidden text boxes carry those query-string values
 * across postbacks.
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

public partial class Admin_FormEditROField : System.Web.UI.Page
{
    /// <summary>
    /// Parsed form layout, rebuilt by MyInit on every request; changes made by a click handler
    /// persist only once SaveXML writes them out in the same request.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;
    
    /// <summary>
    /// MyInit runs on every request so the click handlers have xmlForm on postbacks. InitCtrl runs
    /// only on the first request, so the values the user posts back are not replaced by defaults
    /// before imgSave_Click reads them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();
        if (!IsPostBack)
            InitCtrl();
    }
    /// <summary>
    /// Session["User"] is dereferenced with ToString, so a request without that session entry
    /// throws NullReferenceException here instead of loading a form.
    /// </summary>
    private void MyInit()
    {
        LayUtil.SetFont(this.form1, Application);
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    } 
    /// <summary>
    /// Builds the initial page state. It maps the form name to a master table, fills the three
    /// cascading dropdowns, and then either restores the attributes of an existing element (edit
    /// mode, element given) or keeps application defaults (add mode). It finally fills the font,
    /// size, color, position and navigation controls.
    /// </summary>
    private void InitCtrl()
    {
        Infragistics.Web.UI.ListControls.DropDownItem item;
        // The info dialog starts hidden on first display.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        string strTbl = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
        if (strTbl == "")
            strTbl = "user";
        // Query-string values are copied into hidden text boxes because the postback handlers
        // (save, delete, SaveXML) read these boxes and not the query string.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        // The master table name comes from the form name. For example, form=enduserrequest,
        // userrequest or userspawnedrequest gives "request", enduser gives "euser" and client
        // gives "eclient". Any other name, such as "action", is used unchanged.
        lbTableName.Text = textFormH.Text;
        if (textFormH.Text == "enduserrequest" || textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
            lbTableName.Text = "request";
        if (textFormH.Text == "enduser")
            lbTableName.Text = "euser";
        if (textFormH.Text == "client")
            lbTableName.Text = "eclient";
        // Must run after lbTableName is set and before SetDispTblFld and SetLink, which both read
        // lbTableName and the display table selected here.
        SetDispTable();
        // Defaults for add mode: display table equals the master table, font and pixel size come
        // from application settings, and color is black. Width and position stay empty.
        string strDefTable = lbTableName.Text;
        string strDefFont = Application["appfont"].ToString();
        string strDefSize = Application["appdeffontpx"].ToString();
        string strDefColor = "#000000";
        string strDefWidth = "";
        string strLeft = "";
        string strTop = "";
        // Edit mode: the element named in the query string supplies the current values.
        if (textEleH.Text != "")
        {
            string strMas = "";
            string strDisp = "";
            // The loop does not stop at the first match, so if several children share the name,
            // the last one's attributes end up in the controls.
            foreach (XmlNode xNode in xmlForm.DocumentElement.ChildNodes)
            {
                if (xNode.Name == textEleH.Text)
                {
                    // The stored column name is placed in ddFieldName.SelectedValue and read back
                    // at the SetDispTblFld call below. That call rebuilds the column list for the
                    // display table and reselects this value.
                    ddFieldName.SelectedValue = xNode.InnerText;
                    // Without a displaytable attribute the display table stays at the master-table
                    // default chosen by SetDispTable.
                    if (LayUtil.GetAttribute(xNode, "displaytable") != "")
                    {
                        strDefTable = LayUtil.GetAttribute(xNode, "displaytable");
                        ddDispTableName.SelectedValue = strDefTable;
                    }
                    // The link values are also kept in locals, because SetLink clears both link
                    // lists and selects its own defaults. They are put back after SetLink runs.
                    strMas = LayUtil.GetAttribute(xNode, "mastertablelink");
                    ddMasLinkField.SelectedValue = strMas;
                    strDisp = LayUtil.GetAttribute(xNode, "displaytablelink");
                    ddDispLinkField.SelectedValue = strDisp;
                    strDefFont = LayUtil.GetAttribute(xNode, "font-family");
                    strDefSize = LayUtil.GetAttribute(xNode, "font-size");
                    strDefColor = LayUtil.GetAttribute(xNode, "color");
                    strDefWidth = LayUtil.GetAttribute(xNode, "width");
                    LayUtil.GetAttribute(xNode, "height");
                    strLeft = LayUtil.GetAttribute(xNode, "left");
                    strTop = LayUtil.GetAttribute(xNode, "top");
                }
            }
            // Order matters here. Columns are listed first, then SetLink rebuilds the link lists
            // with defaults, and only then are the saved link columns reselected. A saved link is
            // kept only if it is among the options SetLink just added.
            SetDispTblFld(ddFieldName.SelectedValue);
            SetLink();
            ddMasLinkField.SelectedValue = strMas;
            ddDispLinkField.SelectedValue = strDisp;
        }
        else
        {
            // Add mode: the first column of the default display table is selected, along with
            // SetLink's default join columns.
            SetDispTblFld();
            SetLink();
        }
        textLeft.Text = strLeft;
        textTop.Text = strTop;
        // Four fixed font choices; the selection comes from the element's font-family or the
        // application default.
        ddFont.Items.Clear();
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(item);
        ddFont.SelectedValue = strDefFont;
        // Offers sizes 8 through 20 inclusive, 13 items, because the bound is exclusive at 21.
        for (int f = 8; f < 21; f++)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem(f.ToString(), f.ToString());
            ddFontSize.Items.Add(item);
        }
        ddFontSize.SelectedValue = strDefSize;
        // Giving the box the same background and text color turns it into a solid swatch. Its Text
        // still holds the color string that AddField and UpdateField save as the color attribute.
        textFieldColor.Style.Add("background-color", strDefColor);
        textFieldColor.Style.Add("color", strDefColor);
        textFieldColor.Text = strDefColor;
        // The color picker starts on the same color, converted from the string form by
        // GetColorFrmStr.
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strDefColor);
        textWidth.Text = strDefWidth;
        // The back button returns to the form designer when a form was given, otherwise to the
        // search-form designer. When neither is set, PostBackUrl keeps whatever the markup set.
        if (textFormH.Text != "")
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
        else if (textSrchFormH.Text != "")
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        // Delete is offered only when an existing element is being edited.
        if (textEleH.Text != "")
            imgDel.Visible = true;
    }
    /// <summary>
    /// A non-empty element name means edit and an empty one means add; either way the whole
    /// document is then persisted. Only the form-designer case redirects. Quick-info, result-set
    /// and search-form edits re-render this page.
    /// </summary>
    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
            UpdateField();
        else
            AddField();
        SaveXML();
        if (textFormH.Text != "")
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
    }
    /// <summary>
    /// Creates readonlyfieldN, where N is one more than the largest numeric suffix among existing
    /// readonlyfield children. For example, children readonlyfield1, readonlyfield4 and
    /// readonlyfieldX give a maximum of 4, so the new element is readonlyfield5. With no numbered
    /// ones it is readonlyfield1.
    /// </summary>
    private void AddField()
    {
        int Count = 0;
        int num;
        // Children are cast to XmlElement, so the document element must hold only elements; a
        // comment or text node child would throw InvalidCastException.
        foreach (XmlElement xNode in xmlForm.DocumentElement.ChildNodes)
        {
            // "readonlyfield" is 13 characters. The length checks keep Substring in range and
            // require at least one character after the prefix before the suffix is tested as a
            // number.
            if (xNode.Name.Length >= 13)
                if (xNode.Name.Substring(0, 13) == "readonlyfield")
                    if (xNode.Name.Length >= 14)
                        if (LayUtil.IsNumeric(xNode.Name.Substring(13)))
                        {
                            num = Int32.Parse(xNode.Name.Substring(13));
                            if (num > Count) Count = num;
                        }
        }
        Count++;
        XmlElement xEntry = xmlForm.CreateElement("readonlyfield" + Count.ToString());
        // The element's text holds the column to show. Its attributes record the display table,
        // the pair of join columns and the styling.
        xEntry.InnerText = ddFieldName.SelectedValue;
        LayUtil.SetAttribute(xEntry, "displaytable", ddDispTableName.SelectedValue);
        LayUtil.SetAttribute(xEntry, "mastertablelink", ddMasLinkField.SelectedValue);
        LayUtil.SetAttribute(xEntry, "displaytablelink", ddDispLinkField.SelectedValue);
        LayUtil.SetAttribute(xEntry, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(xEntry, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(xEntry, "color", textFieldColor.Text);
        // A blank or non-numeric left or top is stored as "1", so a new field always gets a
        // position. Width is stored exactly as typed.
        if (LayUtil.IsNumeric(textLeft.Text))
            LayUtil.SetAttribute(xEntry, "left", textLeft.Text);
        else
            LayUtil.SetAttribute(xEntry, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text))
            LayUtil.SetAttribute(xEntry, "top", textTop.Text);
        else
            LayUtil.SetAttribute(xEntry, "top", "1");
        LayUtil.SetAttribute(xEntry, "width", textWidth.Text);
        // Placing the field before the first sys_button1 element keeps it ahead of that element in
        // document order. InsertBefore requires that element to be a direct child of the document
        // element, or it throws ArgumentException. Without any sys_button1 the field goes last.
        XmlNodeList xNodeList = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if (xNodeList.Count > 0)
            xmlForm.DocumentElement.InsertBefore(xEntry, xNodeList[0]);
        else
            xmlForm.DocumentElement.AppendChild(xEntry);
    }
    /// <summary>
    /// Writes the control values into the first child whose name matches the edited element, using
    /// the same left and top fallback of "1" as AddField. With no match the document is left
    /// unchanged.
    /// </summary>
    private void UpdateField()
    {
        if (textEleH.Text == "")
            return;
        foreach (XmlElement xNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (xNode.Name == textEleH.Text)
            {
                LayUtil.SetAttribute(xNode, "displaytable", ddDispTableName.SelectedValue);
                LayUtil.SetAttribute(xNode, "mastertablelink", ddMasLinkField.SelectedValue);
                LayUtil.SetAttribute(xNode, "displaytablelink", ddDispLinkField.SelectedValue);
                // Replacing InnerText changes which column is displayed; the element keeps its
                // name and position in the document.
                xNode.InnerText = ddFieldName.SelectedValue;
                LayUtil.SetAttribute(xNode, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(xNode, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(xNode, "color", textFieldColor.Text);
                if (LayUtil.IsNumeric(textLeft.Text))
                    LayUtil.SetAttribute(xNode, "left", textLeft.Text);
                else
                    LayUtil.SetAttribute(xNode, "left", "1");
                if (LayUtil.IsNumeric(textTop.Text))
                    LayUtil.SetAttribute(xNode, "top", textTop.Text);
                else
                    LayUtil.SetAttribute(xNode, "top", "1");
                LayUtil.SetAttribute(xNode, "width", textWidth.Text);
                // Stopping here means only the first element with this name is updated.
                break;
            }
        }
    }
    /// <summary>
    /// Persists the whole document to one target, checked in this order: form (plain, or per
    /// request class when reqclass is set), quick info, result set, then search form. It returns
    /// that save call's result. When no identifier is set nothing is written and it returns true.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            // With a request class the layout is stored for that class only; otherwise the form's
            // general layout is saved.
            if (textReqClassH.Text == "")
                return FormDesignerBR.SaveFormXML(textFormH.Text, xmlForm.InnerXml);
            else
                return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
        }
        else if (textQukInfoH.Text != "")
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        else if (textRessetH.Text != "")
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        else
        {
            if (textSrchFormH.Text != "")
                return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }
    /// <summary>
    /// Removes the first child named like the edited element and saves. Like saving, it redirects
    /// back to the form designer only in the form case.
    /// </summary>
    protected void imgDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode xNode in xmlForm.DocumentElement.ChildNodes)
            {
                if (xNode.Name == textEleH.Text)
                {
                    // RemoveChild changes the live ChildNodes list, and the break ends the
                    // enumeration right after the removal.
                    xmlForm.DocumentElement.RemoveChild(xNode);
                    break;
                }
            }
            // Runs whenever an element name is set, whether or not a matching child was found.
            SaveXML();
        }
        if (textFormH.Text != "")
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
    }

    /// <summary>
    /// Fills ddDispTableName with the tables a read-only field on this master table may draw from.
    /// The master table comes first in each list and is selected, which SetLink treats as no join.
    /// A master name that matches no branch leaves the list empty.
    /// </summary>
    private void SetDispTable()
    {
        ddDispTableName.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem item;
        // Survey fields can also show columns of the related request.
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
    /// Changing the display table on the client posts back. Page_Load has already reloaded xmlForm,
    /// then the column list and join columns are rebuilt for the new table. The previously chosen
    /// column is dropped and the first column is selected.
    /// </summary>
    protected void ddDispTableName_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        SetDispTblFld();
        SetLink();
    }
    /// <summary>
    /// Lists the columns of the selected display table, taken from the ColName column of the first
    /// DataTable returned by GetTblCol. The first item is selected when there is at least one row;
    /// with none, the list is empty and SelectedValue stays "".
    /// </summary>
    private void SetDispTblFld()
    {
        DataSet ds = DataDesignDA.GetTblCol(ddDispTableName.SelectedValue);
        ddFieldName.Items.Clear();
        ddFieldName.SelectedValue = "";
        Infragistics.Web.UI.ListControls.DropDownItem item;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
            ddFieldName.Items.Add(item);
            ddFieldName.SelectedItemIndex = 0;
        }
    }
    /// <summary>
    /// Same column list as the overload above, but it reselects strSel, a stored column name in
    /// edit mode, instead of the first item.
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
    /// Shows the link controls, clears both link lists, then fills them for the current pair of
    /// master and display table. The master list holds the column(s) in the master table and the
    /// display list the key column in the display table, and these are what AddField and
    /// UpdateField save. When both tables are the same, all four link controls are hidden because
    /// no join is needed. The blocks are separate ifs, but lbTableName has one value, so at most
    /// one runs.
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
                // A survey row joins the request on the same column name on both sides.
                string strLink = "sys_request_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strLink;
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
                string strLink = "sys_actiontype_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strLink;
            }
            else if (ddDispTableName.SelectedValue == "priority")
            {
                // The column names differ across the join: the action's sys_actionpriority matches
                // priority's sys_priority_id.
                string strLink = "sys_actionpriority";
                string strRef = "sys_priority_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "request")
            {
                string strLink = "sys_request_id";
                string strRef = "sys_request_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "requesttypeactions")
            {
                // The request-type action row is reached from sys_action_createdfrom on the action
                // and matched against its sys_action_id.
                string strLink = "sys_action_createdfrom";
                string strRef = "sys_action_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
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
                // The request's assigned analyst group maps to the group table's sys_analgroup.
                string strLink = "sys_assignedtoanalgroup";
                string strRef = "sys_analgroup";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "euser")
            {
                string strLink = "sys_eusername";
                string strRef = "sys_eusername";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "priority")
            {
                string strLink = "sys_requestpriority";
                string strRef = "sys_priority_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "requestclass")
            {
                string strLink = "sys_requestclass_id";
                string strRef = "sys_requestclass_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "requesttype")
            {
                string strLink = "sys_requesttype_id";
                string strRef = "sys_requesttype_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "site")
            {
                string strLink = "sys_siteid";
                string strRef = "sys_siteid";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "solution")
            {
                string strLink = "sys_solution_id";
                string strRef = "sys_solution_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "user")
            {
                // A request refers to users in three roles, so the master list offers all three
                // and defaults to sys_ownedby. Each is matched to the user's sys_username.
                string strRef = "sys_username";
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_ownedby", "sys_ownedby");
                ddMasLinkField.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto", "sys_assignedto");
                ddMasLinkField.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_respondedby", "sys_respondedby");
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = "sys_ownedby";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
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
                // A user's over-notify group column is joined to the analyst group key.
                string strLink = "sys_requestsovernotifygroup";
                string strRef = "sys_analgroup";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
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
                // End users link to their client and site through identically named id columns.
                string strLink = "sys_eclient_id";
                string strRef = "sys_eclient_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "site")
            {
                string strLink = "sys_siteid";
                string strRef = "sys_siteid";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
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
                // A client's sys_eclient_username is matched to the user's sys_username.
                string strLink = "sys_eclient_username";
                string strRef = "sys_username";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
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
                // Sites use the same over-notify group column as users to reach the analyst group.
                string strLink = "sys_requestsovernotifygroup";
                string strRef = "sys_analgroup";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "user")
            {
                // A site's sys_site_username is matched to the user's sys_username.
                string strLink = "sys_site_username";
                string strRef = "sys_username";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
        }
        if (lbTableName.Text == "solution")
        {
            // Solution offers only itself, so the only case hides the link controls.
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
                // A priority holds five group assignments for auto-resolve and escalation levels;
                // the first, sys_autores_assigntogroup, is the default and each maps to
                // sys_analgroup.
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
                string strRef = "sys_analgroup";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "user")
            {
                // The user-side list has five assignee columns in a different order from the group
                // list; sys_autoresolve_assignto is the default and each maps to sys_username.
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
                string strRef = "sys_username";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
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
                // Problem joins its analyst group, priority and request type through the same
                // column names as request.
                string strLink = "sys_assignedtoanalgroup";
                string strRef = "sys_analgroup";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "priority")
            {
                string strLink = "sys_requestpriority";
                string strRef = "sys_priority_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "requesttype")
            {
                string strLink = "sys_requesttype_id";
                string strRef = "sys_requesttype_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "user")
            {
                // Problems refer to users either as logger or assignee, defaulting to
                // sys_loggedby.
                string strRef = "sys_username";
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_loggedby", "sys_loggedby");
                ddMasLinkField.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto", "sys_assignedto");
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = "sys_loggedby";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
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
                // Change joins its analyst group, priority and request type through the same
                // column names as request and problem.
                string strLink = "sys_assignedtoanalgroup";
                string strRef = "sys_analgroup";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "priority")
            {
                string strLink = "sys_requestpriority";
                string strRef = "sys_priority_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "requesttype")
            {
                string strLink = "sys_requesttype_id";
                string strRef = "sys_requesttype_id";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strLink, strLink);
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = strLink;
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
            else if (ddDispTableName.SelectedValue == "user")
            {
                // Changes refer to users either as requester or assignee, defaulting to
                // sys_requestedby; both match sys_username.
                string strRef = "sys_username";
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_requestedby", "sys_requestedby");
                ddMasLinkField.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto", "sys_assignedto");
                ddMasLinkField.Items.Add(item);
                ddMasLinkField.SelectedValue = "sys_requestedby";
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strRef, strRef);
                ddDispLinkField.Items.Add(item);
                ddDispLinkField.SelectedValue = strRef;
            }
        }
    }
}
