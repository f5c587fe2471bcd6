/*
 * Lets an administrator add, edit or delete one column of a result-set layout stored in a form XML
 * document. The document is reloaded on every request, so each handler edits a fresh copy and then
 * writes the whole document back through FormDesignerDA. The query-string values are copied into
 * hidden text boxes on the first load, and the handlers read those boxes afterwards. bRequest
 * chooses the mode: request-type result sets pick a display table, a field and link columns, while
 * other result sets pick one column of the form's own table. Save and delete end with a redirect
 * to the result-set designer.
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

using Telerik.Web.UI;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public class Admin_FormEditRSField : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.Label Label12;
    protected System.Web.UI.WebControls.Label lbTableName;
    protected System.Web.UI.WebControls.Label Label13;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddDispTableName;
    protected System.Web.UI.WebControls.Label Label9;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddDispFieldName;
    protected System.Web.UI.WebControls.Label lbMasTable;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddMasLinkField;
    protected System.Web.UI.WebControls.Label lbDispTable;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddDispLinkField;
    protected System.Web.UI.WebControls.Panel pnlDispLnk;
    protected System.Web.UI.WebControls.Label Label1;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFieldName;
    protected System.Web.UI.WebControls.Panel pnlNormal;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox textHeading;
    protected System.Web.UI.WebControls.Label Label5;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFont;
    protected System.Web.UI.WebControls.Label Label6;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
    protected System.Web.UI.WebControls.Label Label7;
    protected System.Web.UI.WebControls.TextBox textFieldColor;
    protected Telerik.Web.UI.RadColorPicker cpField;
    protected System.Web.UI.WebControls.Label Label11;
    protected System.Web.UI.WebControls.TextBox textWidth;
    protected System.Web.UI.WebControls.Label Label8;
    protected System.Web.UI.WebControls.TextBox textWidthP;
    protected System.Web.UI.WebControls.Label Label10;
    protected System.Web.UI.WebControls.Label Label3;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddAlign;
    protected System.Web.UI.WebControls.Label Label4;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddHeaderAlign;
    protected System.Web.UI.WebControls.Label lbMSG;
    protected System.Web.UI.WebControls.ImageButton imgBack;
    protected System.Web.UI.WebControls.ImageButton imgDel;
    protected System.Web.UI.WebControls.ImageButton imgSave;
    protected System.Web.UI.WebControls.Label lbInfo;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected System.Web.UI.WebControls.TextBox textSrchFormH;
    protected System.Web.UI.WebControls.TextBox textFormH;
    protected System.Web.UI.WebControls.TextBox textReqClassH;
    protected System.Web.UI.WebControls.TextBox textEleH;
    protected System.Web.UI.WebControls.TextBox textFieldH;
    protected System.Web.UI.WebControls.TextBox textQukInfoH;
    protected System.Web.UI.WebControls.TextBox textRessetH;
    protected System.Web.UI.WebControls.TextBox textGlobalH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin check runs before the form XML is loaded or any control is filled.
        LayUtil.CheckLoginAdmin(Session, Response);

        // Instance fields start empty on every request, so xmlForm has to be loaded on postbacks
        // too, before any handler changes it.
        MyInit();

        if (IsPostBack == false)
        {
            InitCtrl();
        }
        else
        {
            // bRequest starts as true on each new page instance. On postbacks it is worked out
            // again from the hidden result-set name, so Save and Delete use the same mode as the
            // first load.
            if (textRessetH.Text == "request" || 
                textRessetH.Text == "defaultrequest" ||
                textRessetH.Text == "enduserrequest")
            {
                bRequest = true;
            }
            else
            {
                bRequest = false;
            }
        }
    }

    private void MyInit()
    {
        // Every later method reads or changes this document. Nothing reaches the store until
        // SaveXML runs.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        // set font
        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {

        this.dialogInfo.WindowState = DialogWindowState.Hidden;

        // Later code reads these hidden boxes, not the query string.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        this.textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        this.textEleH.Text = LayUtil.GetQueryString(Request, "element");
        this.textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        this.textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        this.textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        // Request mode is used only for these three result-set names. Any other value, including
        // an empty one, gives normal mode.
        if(textRessetH.Text == "request" || 
           textRessetH.Text == "defaultrequest" ||
           textRessetH.Text == "enduserrequest")
        {
            bRequest = true;
        }
        else
        {
            bRequest = false;
        }

        if (bRequest)
        {
            this.pnlDispLnk.Visible = true;
            this.pnlNormal.Visible = false;

            // SetLink builds link choices only when this label reads "request", and this line is
            // the only place that sets it.
            lbTableName.Text = "request";
            this.ddDispTableName.Items.Clear();
            DropDownItem item = new DropDownItem("request", "request");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("analgroup", "analgroup");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("euser", "euser");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("priority", "priority");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("requestclass", "requestclass");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("requesttype", "requesttype");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("site", "site");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("solution", "solution");
            ddDispTableName.Items.Add(item);
            item = new DropDownItem("user", "user");
            ddDispTableName.Items.Add(item);
            // This list of nine display tables is fixed, and a new field starts on the request
            // table itself.
            ddDispTableName.SelectedValue = "request";
        }
        else
        {
            this.pnlDispLnk.Visible = false;
            this.pnlNormal.Visible = true;
        }

        // These defaults are shown only for a new field; editing an existing one replaces them
        // with the element's text and attributes.
        string tEle = "Enter DB Field";
        string tHeading = "Enter Heading";
        string tFont = Application["appfont"].ToString();
        string tFontSize = Application["appdeffontpx"].ToString();
        string tColor = "#000000";
        string tWidth = "60";
        string tAlign = "center";
        string tHeaderAlign = "center";
        string tTLink = "";
        string tTDLink = "";

        if (bRequest)
        {
            if (textEleH.Text != "")
            {
                // Every root child whose first six letters read "result", in any case, is searched
                // for a child named after the element. If more than one result node holds it, the
                // last match fills the controls.
                foreach (System.Xml.XmlNode nodeLnk in xmlForm.DocumentElement.ChildNodes)
                {
                    if (nodeLnk.Name.Substring(0, 6).ToLower() == "result")
                    {
                        foreach (System.Xml.XmlNode nodeSub in nodeLnk.ChildNodes)
                        {
                            if (nodeSub.Name == textEleH.Text)
                            {
                                tEle = nodeSub.InnerText;
                                // The field and link values are set here before their lists are
                                // rebuilt, so the saved field name is passed to SetDispTblFld
                                // explicitly.
                                ddDispFieldName.SelectedValue = nodeSub.InnerText;
                                ddDispTableName.SelectedValue = LayUtil.GetAttribute(nodeSub, "displaytable");
                                tTLink = LayUtil.GetAttribute(nodeSub, "mastertablelink");
                                ddMasLinkField.SelectedValue = tTLink;
                                tTDLink = LayUtil.GetAttribute(nodeSub, "displaytablelink");
                                ddDispLinkField.SelectedValue = tTDLink;

                                tHeading = LayUtil.GetAttribute(nodeSub, "heading");
                                tFont = LayUtil.GetAttribute(nodeSub, "font-family");
                                tFontSize = LayUtil.GetAttribute(nodeSub, "font-size");
                                tColor = LayUtil.GetAttribute(nodeSub, "color");
                                tWidth = LayUtil.GetAttribute(nodeSub, "width");
                                tAlign = LayUtil.GetAttribute(nodeSub, "align");
                                tHeaderAlign = LayUtil.GetAttribute(nodeSub, "headingalign");
                            }
                        }
                    }
                }// for result

                SetDispTblFld(ddDispFieldName.SelectedValue);
                SetLink();

                // SetLink clears both link lists and selects its own defaults, so the saved link
                // values have to be assigned again afterwards. For example, a "user" field saved
                // with sys_assignedto would otherwise show sys_ownedby.
                ddMasLinkField.SelectedValue = tTLink;
                ddDispLinkField.SelectedValue = tTDLink;
            }
            else
            {
                // For a new field, both lists are filled for the default display table "request",
                // and SetLink hides the link controls for that table.
                SetDispTblFld();
                SetLink();
            }
        }
        else
        {
            // In normal mode only the column name and the styling attributes are read.
            if (textEleH.Text != "")
            {
                foreach (System.Xml.XmlNode nodeLnk in xmlForm.DocumentElement.ChildNodes)
                {
                    if (nodeLnk.Name.Substring(0, 6).ToLower() == "result")
                    {
                        foreach (System.Xml.XmlNode nodeSub in nodeLnk.ChildNodes)
                        {
                            if (nodeSub.Name == textEleH.Text)
                            {
                                tEle = nodeSub.InnerText;
                                tHeading = LayUtil.GetAttribute(nodeSub, "heading");
                                tFont = LayUtil.GetAttribute(nodeSub, "font-family");
                                tFontSize = LayUtil.GetAttribute(nodeSub, "font-size");
                                tColor = LayUtil.GetAttribute(nodeSub, "color");
                                tWidth = LayUtil.GetAttribute(nodeSub, "width");
                                tAlign = LayUtil.GetAttribute(nodeSub, "align");
                                tHeaderAlign = LayUtil.GetAttribute(nodeSub, "headingalign");
                            }
                        }
                    }
                }// for result
            }
        }

        string tTbl;
        tTbl = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
        // A root element with no table attribute falls back to the "user" table.
        if (tTbl == "") tTbl = "user";

        if (bRequest == false)
        {
            // normal
            ddFieldName.Items.Clear();
            // The first column is selected as the list fills, and then the element's saved text
            // replaces it at the end of the loop.
            this.ddFieldName.SelectedValue = "";

            DataSet ds;
            ds = DataDesignDA.GetTblCol(tTbl);
            DataRow dr;
            foreach (DataRow drC in ds.Tables[0].Rows)
            {
                dr = drC;

                DropDownItem item;
                item = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                ddFieldName.Items.Add(item);

                if (this.ddFieldName.SelectedValue == "")
                {
                    this.ddFieldName.SelectedValue = dr["ColName"].ToString();
                }
            }

            this.ddFieldName.SelectedValue = tEle;
        }

        textHeading.Text = tHeading;

        ddFont.Items.Clear();

        DropDownItem item2;
        item2 = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(item2);
        item2 = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(item2);
        item2 = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(item2);
        item2 = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(item2);
        ddFont.SelectedValue = tFont;

        // Font sizes run from 8 through 20, because the loop stops before 21.
        for (int ii = 8; ii < 21; ii++)
        {
            item2 = new DropDownItem(ii.ToString(), ii.ToString());
            ddFontSize.Items.Add(item2);
        }
        ddFontSize.SelectedValue = tFontSize;

        // The text and background use the same color, so the box shows as a plain swatch of the
        // saved value. The picker gets the parsed color.
        textFieldColor.Style.Add("background-color", tColor);
        textFieldColor.Style.Add("color", tColor);
        textFieldColor.Text = tColor;
        this.cpField.SelectedColor = LayUtil.GetColorFrmStr(tColor);

        // A width such as "50%" goes into the percent box as "50", and a width such as "60" goes
        // into the plain box. On save, the percent box wins whenever it holds a number.
        if (LayUtil.IsPercentage(tWidth))
        {
            this.textWidthP.Text = tWidth.Substring(0, tWidth.Length - 1);
        }
        else
        {
            textWidth.Text = tWidth;
        }


        // This is the same target that NavigateBack redirects to, so leaving without saving
        // returns to the same designer view.
        this.imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text + "";

        // Delete is shown only when an existing element is being edited.
        this.imgDel.Visible = false;
        if (textEleH.Text != "")
        {
            this.imgDel.Visible = true;
        }

        // The labels are capitalized, but the stored values are lowercase. An empty saved value
        // selects "center".
        ddAlign.Items.Clear();

        item2 = new DropDownItem("Center", "center");
        ddAlign.Items.Add(item2);
        item2 = new DropDownItem("Left", "left");
        ddAlign.Items.Add(item2);
        item2 = new DropDownItem("Right", "right");
        ddAlign.Items.Add(item2);

        if (tAlign == "")
        {
            this.ddAlign.SelectedValue = "center";
        }
        else
        {
            this.ddAlign.SelectedValue = tAlign;
        }

        ddHeaderAlign.Items.Clear();

        item2 = new DropDownItem("Center", "center");
        ddHeaderAlign.Items.Add(item2);
        item2 = new DropDownItem("Left", "left");
        ddHeaderAlign.Items.Add(item2);
        item2 = new DropDownItem("Right", "right");
        ddHeaderAlign.Items.Add(item2);

        if (tHeaderAlign == "")
        {
            this.ddHeaderAlign.SelectedValue = "center";
        }
        else
        {
            this.ddHeaderAlign.SelectedValue = tHeaderAlign;
        }

        // set font
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// A new display table resets the field list to its first column and rebuilds the link choices
    /// for that table.
    /// </summary>
    protected void ddDispTableName_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        SetDispTblFld();
        SetLink();
    }

    /// <summary>
    /// The columns come from the selected display table. The first item is selected once any row
    /// exists; with no rows the selection stays empty.
    /// </summary>
    private void SetDispTblFld()
    {
        DataSet ds;
        ds = DataDesignDA.GetTblCol(ddDispTableName.SelectedValue);
        ddDispFieldName.Items.Clear();

        this.ddDispFieldName.SelectedValue = "";
        DataRow dr;
        foreach (DataRow drC in ds.Tables[0].Rows)
        {
            dr = drC;

            DropDownItem item;
            item = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
            ddDispFieldName.Items.Add(item);

            ddDispFieldName.SelectedItemIndex = 0;
        }
    }

    /// <summary>
    /// This works like the overload above, but it selects the given saved field name instead of the
    /// first column.
    /// </summary>
    private void SetDispTblFld(string strSel)
    {
        DataSet ds;
        ds = DataDesignDA.GetTblCol(ddDispTableName.SelectedValue);
        ddDispFieldName.Items.Clear();

        DataRow dr;
        foreach (DataRow drC in ds.Tables[0].Rows)
        {
            dr = drC;

            DropDownItem item;
            item = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
            ddDispFieldName.Items.Add(item);

        }

        ddDispFieldName.SelectedValue = strSel;
    }

    /// <summary>
    /// Each display table maps to a fixed pair of columns: one on the request table (master) and
    /// one on the display table. For example, priority links sys_requestpriority to
    /// sys_priority_id. Only "user" offers three master columns, with sys_ownedby as the default.
    /// The link controls are hidden when the display table is "request".
    /// </summary>
    private void SetLink()
    {
        lbMasTable.Visible = true;
        ddMasLinkField.Visible = true;
        lbDispTable.Visible = true;
        ddDispLinkField.Visible = true;
        ddMasLinkField.Items.Clear();
        ddDispLinkField.Items.Clear();

        if (lbTableName.Text == "request")
        {
            if (ddDispTableName.SelectedValue == "request")
            {
                lbMasTable.Visible = false;
                ddMasLinkField.Visible = false;
                lbDispTable.Visible = false;
                ddDispLinkField.Visible = false;
            }
            else
            {
                DropDownItem item;
                string tMaster;
                string tDisp;
                if (ddDispTableName.SelectedValue == "analgroup")
                {
                    tMaster = "sys_assignedtoanalgroup";
                    tDisp = "sys_analgroup";
                    item = new DropDownItem(tMaster, tMaster);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = tMaster;

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
                else if (ddDispTableName.SelectedValue == "euser")
                {
                    tMaster = "sys_eusername";
                    tDisp = "sys_eusername";
                    item = new DropDownItem(tMaster, tMaster);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = tMaster;

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
                else if (ddDispTableName.SelectedValue == "priority")
                {
                    tMaster = "sys_requestpriority";
                    tDisp = "sys_priority_id";
                    item = new DropDownItem(tMaster, tMaster);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = tMaster;

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
                else if (ddDispTableName.SelectedValue == "requestclass")
                {
                    tMaster = "sys_requestclass_id";
                    tDisp = "sys_requestclass_id";
                    item = new DropDownItem(tMaster, tMaster);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = tMaster;

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
                else if (ddDispTableName.SelectedValue == "requesttype")
                {
                    tMaster = "sys_requesttype_id";
                    tDisp = "sys_requesttype_id";
                    item = new DropDownItem(tMaster, tMaster);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = tMaster;

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
                else if (ddDispTableName.SelectedValue == "site")
                {
                    tMaster = "sys_siteid";
                    tDisp = "sys_siteid";
                    item = new DropDownItem(tMaster, tMaster);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = tMaster;

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
                else if (ddDispTableName.SelectedValue == "solution")
                {
                    tMaster = "sys_solution_id";
                    tDisp = "sys_solution_id";
                    item = new DropDownItem(tMaster, tMaster);
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = tMaster;

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
                else if (ddDispTableName.SelectedValue == "user")
                {
                    tDisp = "sys_username";

                    item = new DropDownItem("sys_ownedby", "sys_ownedby");
                    ddMasLinkField.Items.Add(item);
                    item = new DropDownItem("sys_assignedto", "sys_assignedto");
                    ddMasLinkField.Items.Add(item);
                    item = new DropDownItem("sys_respondedby", "sys_respondedby");
                    ddMasLinkField.Items.Add(item);
                    ddMasLinkField.SelectedValue = "sys_ownedby";

                    item = new DropDownItem(tDisp, tDisp);
                    ddDispLinkField.Items.Add(item);
                    ddDispLinkField.SelectedValue = tDisp;
                }
            }
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Whether this is an edit or an add depends only on the hidden element name. Save writes
        // the XML and redirects in both cases; a failed save says so and stays on the page.
        if (textEleH.Text != "")
        {
            UpdateField();
        }
        else
        {
            AddField();
        }

        if (!SaveXML())
        {
            // The alert is registered and the method returns, so the user stays on the page with
            // the failed changes still in the form.
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        NavigateBack();
    }

    /// <summary>
    /// The new name is one more than the highest numeric suffix among the "fieldN" children of all
    /// result nodes. For example, field1, field3 and field10 give field11; names such as "fieldx"
    /// are ignored, and if none exist the result is field1.
    /// </summary>
    private void AddField()
    {
        int iCnt = 0;
        int iSeq;
        foreach (System.Xml.XmlNode nodeLnk in xmlForm.DocumentElement.ChildNodes)
        {
            if (nodeLnk.Name.Substring(0, 6).ToLower() == "result")
            {
                foreach (System.Xml.XmlElement nodeSub in nodeLnk.ChildNodes)
                {
                    if (nodeSub.Name.Length >= 5 && nodeSub.Name.Substring(0, 5) == "field" && nodeSub.Name.Length >= 6 &&
                        LayUtil.IsNumeric(nodeSub.Name.Substring(5)))
                    {
                        iSeq = int.Parse(nodeSub.Name.Substring(5));

                        if (iSeq > iCnt) iCnt = iSeq;
                    }
                }
            }
        }

        iCnt++;

        XmlElement eleField;
        XmlNodeList tList;

        // result
        foreach (System.Xml.XmlElement nodeLnk in xmlForm.DocumentElement.ChildNodes)
        {
            if (nodeLnk.Name.Substring(0, 6).ToLower() == "result")
            {
                eleField = xmlForm.CreateElement("field" + iCnt.ToString());

                if (bRequest)
                {
                    eleField.InnerText = this.ddDispFieldName.SelectedValue;
                    // Any exception from these three link attributes is swallowed, so the heading
                    // and styling attributes are still written.
                    try
                    {
                        LayUtil.SetAttribute(eleField, "displaytable", ddDispTableName.SelectedValue);
                        LayUtil.SetAttribute(eleField, "mastertablelink", ddMasLinkField.SelectedValue);
                        LayUtil.SetAttribute(eleField, "displaytablelink", ddDispLinkField.SelectedValue);
                    }
                    catch
                    { }
                }
                else
                {
                    eleField.InnerText = ddFieldName.SelectedValue;
                }

                // normal or requst with link
                LayUtil.SetAttribute(eleField, "heading", textHeading.Text);
                LayUtil.SetAttribute(eleField, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(eleField, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(eleField, "color", textFieldColor.Text);
                // A numeric percent box takes precedence, and "%" is added to it. Otherwise the
                // plain width text is stored as typed.
                if (LayUtil.IsNumeric(textWidthP.Text))
                {
                    LayUtil.SetAttribute(eleField, "width", textWidthP.Text + "%");
                }
                else
                {
                    LayUtil.SetAttribute(eleField, "width", textWidth.Text);
                }
                LayUtil.SetAttribute(eleField, "align", ddAlign.SelectedValue);
                LayUtil.SetAttribute(eleField, "headingalign", ddHeaderAlign.SelectedValue);

                // The new field goes before the first sys_button1 element found under the result
                // node, so it sits ahead of that element; without one it is appended.
                tList = nodeLnk.GetElementsByTagName("sys_button1");
                if (tList.Count > 0)
                    nodeLnk.InsertBefore(eleField, tList[0]);
                else
                    nodeLnk.AppendChild(eleField);
            }
        }
    }

    /// <summary>
    /// Every matching element in every result node is updated, so copies in several result nodes
    /// stay alike.
    /// </summary>
    private void UpdateField()
    {
        if(textEleH.Text == "") return;

        // result
        foreach (System.Xml.XmlNode nodeLnk in xmlForm.DocumentElement.ChildNodes)
        {
            if (nodeLnk.Name.Substring(0, 6).ToLower() == "result")
            {
                foreach (System.Xml.XmlElement nodeSub in nodeLnk.ChildNodes)
                {
                    if (nodeSub.Name == textEleH.Text)
                    {
                        if (bRequest)
                        {
                            nodeSub.InnerText = this.ddDispFieldName.SelectedValue;
                            try
                            {
                                LayUtil.SetAttribute(nodeSub, "displaytable", ddDispTableName.SelectedValue);
                                LayUtil.SetAttribute(nodeSub, "mastertablelink", ddMasLinkField.SelectedValue);
                                LayUtil.SetAttribute(nodeSub, "displaytablelink", ddDispLinkField.SelectedValue);
                            }
                            catch
                            { }
                        }
                        else
                        {
                            nodeSub.InnerText = ddFieldName.SelectedValue;
                        }

                        // normal or requst with link
                        LayUtil.SetAttribute(nodeSub, "heading", textHeading.Text);
                        LayUtil.SetAttribute(nodeSub, "font-family", ddFont.SelectedValue);
                        LayUtil.SetAttribute(nodeSub, "font-size", ddFontSize.SelectedValue);
                        LayUtil.SetAttribute(nodeSub, "color", textFieldColor.Text);
                        if (LayUtil.IsNumeric(textWidthP.Text))
                        {
                            LayUtil.SetAttribute(nodeSub, "width", textWidthP.Text + "%");
                        }
                        else
                        {
                            LayUtil.SetAttribute(nodeSub, "width", textWidth.Text);
                        }
                        LayUtil.SetAttribute(nodeSub, "align", ddAlign.SelectedValue);
                        LayUtil.SetAttribute(nodeSub, "headingalign", ddHeaderAlign.SelectedValue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The whole document is saved under the result-set name and the session user. With no
    /// result-set name nothing is written and true is returned.
    /// </summary>
    public bool SaveXML()
    {
        // Save to database
        if (this.textRessetH.Text != "")
        {
            return FormDesignerDA.SaveUserRessetForm(this.textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }

        return true;
    }

    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        // If new form field, no delete
        if (textEleH.Text != "")
        {
            // remove node
            foreach (System.Xml.XmlNode nodeLnk in xmlForm.DocumentElement.ChildNodes)
            {
                if (nodeLnk.Name.Substring(0, 6).ToLower() == "result")
                {
                    foreach (System.Xml.XmlNode nodeSub in nodeLnk.ChildNodes)
                    {
                        if (nodeSub.Name == textEleH.Text)
                        {
                            // The break stops the inner scan right after the removal, so the
                            // changed child list is not enumerated again. At most one match is
                            // removed per result node.
                            nodeLnk.RemoveChild(nodeSub);
                            break;
                        }
                    }
                }
            }

            this.SaveXML();
        }

        NavigateBack();
    }

    private void NavigateBack()
    {
        // Response.Redirect ends the current response by default, so nothing after a call to this
        // method runs.
        Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text + "");

    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// This is set again on every request, by InitCtrl on the first load and by Page_Load on
    /// postbacks.
    /// </summary>
    public bool bRequest = true;

    /// <summary>
    /// This is filled by MyInit on every request and written back by SaveXML as InnerXml.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;

    public DataSet ds;

    public System.Collections.Hashtable htROUser;
}
