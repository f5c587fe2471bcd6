/*
 * Shows one survey record to a logged-in end user, lets them fill it in, and saves it back to the
 * survey table. Page_Load checks the login and, on the first request only, keeps the survey id
 * from the query string in ViewState. It then runs MyInit on every request. MyInit loads the
 * "survey" form profile XML, reads the existing row through LoadVal, ends the response unless the
 * survey's request belongs to the session user, loads column types and sizes, and rebuilds all
 * controls in LoadCtrl. The save button runs CheckInput and then GetUpdCmd; both walk the same XML
 * elements and find controls by the IDs that LoadCtrl gave them.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;

using Infragistics.Web.UI;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;

using Telerik.Web.UI;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class EUserSurveyInfo : System.Web.UI.Page
{
    public string strBackImg = "";

    //Survey id entered by the user.
    public string strNewPK = "";
    //The form profile and its datasets.
    public XmlDocument xmlForm;
    /// <summary>
    /// Result of LoadVal's SELECT. GetValue reads the first row of its first table, so every value
    /// shown on the page comes from here. It stays null when the form XML has no root element.
    /// </summary>
    public DataSet dsOldValue;
    public DataSet dsReqValue;
    //Columns in current Table, from the DBTableStructure.
    public Hashtable htCols;
    //Columns size in current table, from the DBTableStructure.
    public Hashtable htColSize;
    //Request status names.
    public Hashtable htStatus;
    //Field name -> form element name.
    public Hashtable htChildName;
    //Dataset for user.
    public DataSet dsUser;


    public string strClientIDs;

    public bool bAllowChange = true;

    List<SusPeriod> listSus = null;
    XmlDocument xmlHours = null;
    Hashtable htOpenHr = null;
    Hashtable htCloseHr = null;

    #region Page_Init, Page_Load, UserInit.

    private void Page_Init()
    {
    }

    /// <summary>
    /// MyInit runs on postbacks as well as on the first request. The dynamically created controls,
    /// their posted values and the save button's click handler only exist on a request where they
    /// are built again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before any survey data is read or any control is built.
        LayUtil.CheckLoginEUser(this.Session, Response);

        if (!IsPostBack)
        {
            //Get survey id.
            this.ViewState["sys_survey_id"] = LayUtil.GetQueryString(Request, "sys_survey_id");
            //Hide dialog window.
            dialogMsg.WindowState = DialogWindowState.Hidden;
            //Set font for dialog.
            LayUtil.SetFont(this.dialogMsg, this.Application);
        }
        MyInit();
    }

    /// <summary>
    /// The order of steps matters. LoadVal needs xmlForm. The ownership check needs the row that
    /// LoadVal loads. LoadCtrl needs htColSize, which is filled in between.
    /// </summary>
    private void MyInit()
    {
        //Current survey id.
        string sys_survey_id = "";
        if (this.ViewState["sys_survey_id"] != null)
        {
            sys_survey_id = this.ViewState["sys_survey_id"].ToString();
        }

        //Get XML definition for survey.
        string strXML = "";
        // The form layout is stored as XML under the name "survey". Only the first row's
        // sys_formprofile_xml column is used.
        DataSet dsXML = FormDesignerDA.LoadFormXML("survey");
        if (dsXML != null && dsXML.Tables.Count > 0 && dsXML.Tables[0].Rows.Count > 0)
        {
            strXML = dsXML.Tables[0].Rows[0]["sys_formprofile_xml"].ToString();
            // If the stored XML is an empty string, xmlForm stays an empty document with no root
            // element. LoadVal then returns early and dsOldValue stays null.
            xmlForm = new XmlDocument();
            if (strXML != "")
            {
                xmlForm.LoadXml(strXML);
            }
        }
        else
        {
            // With no form profile row, the failure is logged and the request ends before any
            // control is built.
            LayUtil.LogInfo(LayUtil.LogType.FATAL, "Couldn't load survey form", "DataSet doesn't contain data", DateTime.Now);

            // Ends the response here, so nothing after this line runs for this request.
            Response.End();
        }

        //Load Values.
        LoadVal();

        //Only a survey of a request the end user raised is shown and saved.
        if (!RequestDA.IsEUserReq(GetValue("sys_request_id"), Session["User"].ToString()))
        {
            // Ends the request when the request id read from the survey row does not belong to
            // Session["User"]. With no row loaded, GetValue gives "" as the request id.
            Response.End();
            return;
        }

        // Set visible column.
        string strTable = "survey";

        // Both tables are rebuilt on every request. Keys are column names of the survey table;
        // values are the type name and the size as strings.
        htCols = new Hashtable();
        htColSize = new Hashtable();

        DataSet ds = DataDesignDA.GetTblCol(strTable);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Hashtable.Add throws on a duplicate key, so each column name must appear only
                // once in the column list.
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }


        //Load Ctrl.
        LoadCtrl();

        // The dialog font is set again on every request, not only on the first one as in
        // Page_Load.
        LayUtil.SetFont(this.dialogMsg, this.Application);
    }

    #endregion

    #region LoadVal(), LoadCtrl().

    /// <summary>
    /// Builds one SELECT of all survey columns, plus one scalar subquery for each XML element whose
    /// displaytable names another table. Each subquery is aliased as the element text, so GetValue
    /// can read it under that name. Example: text "title", displaytable "req", displaytablelink
    /// "id" and mastertablelink "req_id" give ", (SELECT title FROM [req] WHERE
    /// [req].id=[survey].req_id) AS title".
    /// </summary>
    private void LoadVal()
    {
        // An empty form document leaves dsOldValue null, and GetValue then returns "" for every
        // field.
        if (xmlForm.DocumentElement == null)
            return;

        string strTable = "survey";
        string strSQL = "SELECT [" + strTable + "].* ";

        string strDisTbl, strDisTblLink, strMasLink;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strDisTbl = child.GetAttribute("displaytable");
            strDisTblLink = child.GetAttribute("displaytablelink");
            strMasLink = child.GetAttribute("mastertablelink");

            //Skip the current table.
            if (strDisTbl != "" && strDisTbl != strTable)
            {
                // This is a scalar subquery, so SQL Server raises an error if the link matches
                // more than one row in the display table.
                strSQL += ", (SELECT " + child.InnerText + " FROM [" + strDisTbl + "] WHERE [" + strDisTbl
                    + "]." + strDisTblLink + "=[" + strTable + "]." + strMasLink + ") AS " + child.InnerText;
            }
        }

        strSQL += " FROM [" + strTable + "]";
        if (this.ViewState["sys_survey_id"] == null || this.ViewState["sys_survey_id"].ToString() == "")
        {
            // With the default ANSI_NULLS setting, "= Null" is never true, so no row comes back
            // and every field shows empty.
            strSQL += " WHERE sys_survey_id = Null";
        }
        else
        {
            // Single quotes in the id are doubled so the id stays inside its literal. For example,
            // O'1 becomes 'O''1'.
            strSQL += " WHERE sys_survey_id='" + this.ViewState["sys_survey_id"].ToString().Replace("'", "''") + "'";
        }

        // Stored for GetValue; LoadCtrl and the ownership check in MyInit read from it.
        dsOldValue = LayUtilDA.GetDSSQL(strSQL);
    }


    private void SetCtrlAtt(Control ctrl)
    {
    }

    /// <summary>
    /// Walks the form elements in document order. The element name prefix picks the branch: label,
    /// readonlyfield, hyperlink, field, image, sys_b and then sys_. Each control is placed
    /// absolutely from the top and left attributes and filled from GetValue(element text). Control
    /// IDs are a prefix plus the element name ("lb", "hl", "dd", "datepicker", "text"), and
    /// GetUserInput finds the controls by those same IDs. If one side changes, saving reads
    /// nothing. Editable controls also get an entry in three parallel script arrays.
    /// </summary>
    private void LoadCtrl()
    {
        Control mainCtrl = this.phCtrls;

        // Maps a column name (element text) to the element name, which is the suffix of the
        // control ID.
        htChildName = new Hashtable();

        StringBuilder sb = new StringBuilder();
        // These three arrays share one index, iCtrlCount, so entry n in each describes the same
        // control. ctrlno is appended at the end with the final count.
        sb.Append("var arrCtrlID = new Array();");
        sb.Append("var arrClientID = new Array();");
        sb.Append("var arrCtrlType = new Array();");
        int iCtrlCount = 0;

        // Collects CSS for each dropdown's font; it is closed and written to StyleArea after the
        // loop.
        StringBuilder sbStyle = new StringBuilder("<style type=\"text/css\">");

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The stored value for the element's column. It is "" when no row was loaded or the
            // row has no column by that name.
            string strValue = GetValue(child.InnerText);
            // Only elements named field* or sys_* are registered. The name test is
            // case-insensitive here.
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field") ||
                (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                // When two elements bind the same column, the first one in document order keeps
                // the mapping.
                if (htChildName[child.InnerText] == null)
                {
                    htChildName.Add(child.InnerText, child.Name);
                }
            }


            //Label.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label txtLabel = new Label();
                // The label shows the element's own text after RplTm, not a value from the data
                // row.
                txtLabel.Text = LayUtil.RplTm(Application, child.InnerText);
                txtLabel.ID = "lb" + child.Name;

                // Coordinates are pixel numbers from the XML. A missing attribute gives just "px".
                txtLabel.Style["Top"] = child.GetAttribute("top") + "px";
                txtLabel.Style["Left"] = child.GetAttribute("left") + "px";
                txtLabel.Style["Position"] = "absolute";

                txtLabel.Font.Name = child.GetAttribute("font-family");
                txtLabel.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                txtLabel.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                if (child.GetAttribute("font-bold") == "true")
                {
                    txtLabel.Font.Bold = true;
                }

                mainCtrl.Controls.Add(txtLabel);
                // Only a tabindex of exactly "1" requests focus. Every other branch below repeats
                // this rule.
                if (child.GetAttribute("tabindex") == "1")
                {
                    txtLabel.Focus();
                }

                //End Handle label.
            }
            //ReadOnlyField.
            else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label txtLabel = new Label();
                if (child.InnerText == "sys_requeststatus")
                {
                    if (this.ViewState["sys_request_id"] != null
                        && this.ViewState["sys_request_id"].ToString() != "")
                    {
                        if (htStatus[strValue] != null)
                        {
                            txtLabel.Text = htStatus[strValue].ToString();
                        }
                        else
                        {
                            txtLabel.Text = "Closed";
                        }
                    }
                    else
                    {
                        txtLabel.Text = "";
                    }
                }
                else
                {
                    // Read-only fields show the raw stored value as text. They get no script entry
                    // and are never read back when saving.
                    txtLabel.Text = strValue;
                }
                txtLabel.ID = "lb" + child.Name;

                txtLabel.Style["Top"] = child.GetAttribute("top") + "px";
                txtLabel.Style["Left"] = child.GetAttribute("left") + "px";
                txtLabel.Style["Position"] = "absolute";

                txtLabel.Font.Name = child.GetAttribute("font-family");
                txtLabel.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                txtLabel.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                mainCtrl.Controls.Add(txtLabel);
                if (child.GetAttribute("tabindex") == "1")
                {
                    txtLabel.Focus();
                }

                //End Handle label.
            }
            //HyperLink.
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                // The url attribute goes through RplDataVal with the loaded row, so the link can
                // carry values from this survey.
                hl.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), this.dsOldValue);

                // A non-empty image attribute makes an image link with a tooltip. Otherwise the
                // element text becomes the link text, with its own font and color.
                if (child.GetAttribute("image") != "")
                {
                    hl.ImageUrl = child.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, child.InnerText);
                    hl.Font.Name = child.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }
                hl.ID = "hl" + child.Name;
                if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                {
                    // TabIndex is a short, so the attribute is parsed with Int16.Parse.
                    hl.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                }

                hl.Style["Top"] = child.GetAttribute("top") + "px";
                hl.Style["Left"] = child.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";

                mainCtrl.Controls.Add(hl);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            //UDF: Fieldx.
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                //Combo box.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // Elements named fieldc* become dropdowns. All other field* elements fall
                    // through to the type-based branch below.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strWd = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWd))
                    {
                        // A missing or non-numeric width falls back to the shared dropdown
                        // default.
                        strWd = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWd + "px");
                    sbStyle.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int iTop = 0;
                    if (Int32.TryParse(strTop, out iTop))
                    {
                        // Z-index is 20000 minus the top offset, so dropdowns higher on the page
                        // sit above lower ones and their open lists are not covered. For example,
                        // top 120 gives 19880 and top 300 gives 19700. A top that is not an
                        // integer keeps 20000.
                        strZIndex = (20000 - iTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The container height starts at 0px and grows up to the maximum height from
                    // LayUtil.
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    dd.DisplayMode = DropDownDisplayMode.DropDown;

                    //if user required, don't put empty one.
                    bool isempty = false;
                    // A blank first item is added only when userreq is not "true". A required
                    // combo then starts on the first real item.
                    if (child.GetAttribute("userreq") != "true")
                    {
                        isempty = true;
                    }
                    // The values attribute names the item list that SetDropDown loads.
                    SetDropDown(dd, child.GetAttribute("values"), isempty);

                    // An empty stored value leaves whatever selection SetDropDown made.
                    if (strValue != "")
                    {
                        dd.SelectedValue = strValue;
                    }

                    mainCtrl.Controls.Add(dd);

                    #region JS Array.

                    sb.Append("arrCtrlID[");
                    sb.Append(iCtrlCount.ToString());
                    sb.Append("]='");
                    sb.Append(child.InnerText);
                    sb.Append("';");

                    sb.Append("arrClientID[");
                    sb.Append(iCtrlCount.ToString());
                    sb.Append("]='");
                    sb.Append(dd.ClientID);
                    sb.Append("';");

                    sb.Append("arrCtrlType[");
                    sb.Append(iCtrlCount.ToString());
                    sb.Append("]='");
                    sb.Append("DD");
                    sb.Append("';");

                    // The counter advances only after all three array entries are written, which
                    // keeps the arrays aligned.
                    iCtrlCount++;
                    #endregion

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                //Normal Fields.
                else
                {
                    // An element whose text is not a survey column gets no control and no script
                    // entry. GetUserInput then finds nothing and returns "" for it.
                    string strFieldType = DataDesignDA.GetFieldType("survey", child.InnerText);
                    if (strFieldType == "")
                    {
                        continue;
                    }


                    //HTML Editor
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor htmlEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                        htmlEditor.Content = strValue;
                        // The editor in a field* element is disabled, so it shows stored HTML
                        // only. The sys_ branch further down leaves its editor enabled.
                        htmlEditor.Enabled = false;

                        HtmlGenericControl divHTML = new HtmlGenericControl("div");
                        divHTML.Style["Top"] = child.GetAttribute("top") + "px";
                        divHTML.Style["Left"] = child.GetAttribute("left") + "px";
                        divHTML.Style["Position"] = "absolute";
                        divHTML.Controls.Add(htmlEditor);

                        mainCtrl.Controls.Add(divHTML);

                        #region JS Array.

                        sb.Append("arrCtrlID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(child.InnerText);
                        sb.Append("';");

                        sb.Append("arrClientID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(htmlEditor.ClientID);
                        sb.Append("';");

                        sb.Append("arrCtrlType[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append("HTML");
                        sb.Append("';");

                        iCtrlCount++;
                        #endregion

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            htmlEditor.Focus();
                        }
                    }
                    //Date Picker
                    else if (child.InnerText == "sys_surveydate" 
                        || child.InnerText == "sys_completeddate"
                    || strFieldType == "DateTime")
                    {
                        string strWd = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWd))
                        {
                            strWd = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker txtDate = new WebDatePicker();
                        txtDate.Width = new Unit(strWd + "px");
                        txtDate.ID = "datepicker" + child.Name;
                        // A non-nullable picker must always hold a date. The branches below either
                        // supply one or switch Nullable back on.
                        txtDate.Nullable = false;
                        txtDate.DisplayModeFormat = "g";
                        txtDate.EditModeFormat = "g";

                        //use local timezone if specicified
                        if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                        {
                            // When applocaltime is "true", the display format comes from
                            // Session["strculture"], so that session entry must be set.
                            txtDate.DisplayModeFormat = this.Session["strculture"].ToString();
                        }

                        txtDate.Font.Name = child.GetAttribute("font-family");
                        txtDate.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txtDate.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        txtDate.Style["Top"] = child.GetAttribute("top") + "px";
                        txtDate.Style["Left"] = child.GetAttribute("left") + "px";
                        txtDate.Style["Position"] = "absolute";

                        txtDate.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;

                        //check value.
                        if (child.InnerText == "sys_surveydate" 
                            || child.InnerText == "sys_completeddate")
                        {
                            DateTime datetime;
                            if (strValue != "")
                            {
                                datetime = DateTime.Parse(strValue);
                            }
                            else
                            {
                                datetime = DateTime.Now;
                            }
                            txtDate.Value = datetime;
                        }
                        else
                        {
                            // Other DateTime columns may stay empty, so the picker is made
                            // nullable and left blank.
                            if (strValue != "")
                            {
                                txtDate.Value = DateTime.Parse(strValue);
                            }
                            else
                            {
                                txtDate.Nullable = true;
                                txtDate.Value = null;
                            }
                        }

                        mainCtrl.Controls.Add(txtDate);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            // TabIndex is set after the control is added to the page; the order
                            // does not change the rendered value.
                            txtDate.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txtDate.Focus();
                        }
                    }
                    //Body
                    else
                    {
                        // Any other typed column becomes a text box with ID "text" + element name.
                        TextBox txtText = new TextBox();
                        txtText.ID = "text" + child.Name;

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            txtText.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        txtText.Style["Top"] = child.GetAttribute("top") + "px";
                        txtText.Style["Left"] = child.GetAttribute("left") + "px";
                        txtText.Style["Position"] = "absolute";

                        txtText.Font.Name = child.GetAttribute("font-family");
                        txtText.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txtText.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strWd = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWd))
                        {
                            strWd = LayUtil.TextDefWidth;
                        }
                        txtText.Width = new Unit(strWd + "px");

                        string strHt = child.GetAttribute("height");
                        // A numeric height turns the box into a multi-line area of that height.
                        // Without one, it stays single-line.
                        if (LayUtil.IsNumeric(strHt))
                        {
                            txtText.TextMode = TextBoxMode.MultiLine;
                            txtText.Height = new Unit(strHt + "px");
                        }

                        if (strFieldType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(strValue))
                            {
                                // Decimal values are shown with two decimals. For example, "12.5"
                                // becomes "12.50" and "7" becomes "7.00".
                                strValue = String.Format("{0:F2}", decimal.Parse(strValue));
                            }
                        }

                        // MaxLength comes from the column size. A size that cannot be parsed as an
                        // int leaves MaxLength unset, because the empty catch swallows the error.
                        string strSize = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSize))
                        {
                            try
                            {
                                txtText.MaxLength = Int32.Parse(strSize);
                            }
                            catch
                            {
                            }
                        }

                        txtText.Text = strValue;
                        mainCtrl.Controls.Add(txtText);

                        #region JS Array.

                        sb.Append("arrCtrlID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(child.InnerText);
                        sb.Append("';");

                        sb.Append("arrClientID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(txtText.ClientID);
                        sb.Append("';");

                        sb.Append("arrCtrlType[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append("TEXTBOX");
                        sb.Append("';");

                        iCtrlCount++;
                        #endregion

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txtText.Focus();
                        }

                    }
                }
            }
            //Image.
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage img = new HtmlImage();
                // The element text is the image source. Width and height are set only when they
                // are numeric.
                img.Src = child.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";

                img.Style["Top"] = child.GetAttribute("top") + "px";
                img.Style["Left"] = child.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    img.Width = (Int32.Parse(child.GetAttribute("width")));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    img.Height = (Int32.Parse(child.GetAttribute("height")));
                }

                mainCtrl.Controls.Add(img);
                if (child.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            //System Buttons.
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // This branch is tested before the general sys_ branch, so sys_b* elements become
                // buttons, not fields. A hidden button is not created at all, so its click handler
                // cannot run.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }
                if (child.Name == "sys_button1")
                {
                    //Create Save Button
                    ImageButton btnSave = new ImageButton();
                    btnSave.ImageUrl = child.GetAttribute("image");
                    // The handler is attached on every request. The click event of a postback only
                    // fires on a button that was built and wired again in this request.
                    btnSave.Click += new ImageClickEventHandler(sys_button1_Click);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        btnSave.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }

                    btnSave.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnSave.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnSave.Style["cursor"] = "hand";
                    
                    btnSave.Style["Top"] = child.GetAttribute("top") + "px";
                    btnSave.Style["Left"] = child.GetAttribute("left") + "px";
                    btnSave.Style["Position"] = "absolute";

                    // Save button; its click runs validation and the update before redirecting.
                    mainCtrl.Controls.Add(btnSave);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        btnSave.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        btnSave.Focus();
                    }
                }


                if (child.Name == "sys_button2")
                {
                    //Create Cancel Button
                    ImageButton btnCancel = new ImageButton();
                    btnCancel.ImageUrl = child.GetAttribute("image");
                    // Cancel button; its click leaves without saving anything.
                    btnCancel.Click += new ImageClickEventHandler(sys_button2_Click);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        btnCancel.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }

                    btnCancel.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnCancel.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnCancel.Style["cursor"] = "hand";

                    btnCancel.Style["Top"] = child.GetAttribute("top") + "px";
                    btnCancel.Style["Left"] = child.GetAttribute("left") + "px";
                    btnCancel.Style["Position"] = "absolute";

                    mainCtrl.Controls.Add(btnCancel);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        btnCancel.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        btnCancel.Focus();
                    }
                }
            }
            //Buildin fields
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                //Id & Username
                if (child.InnerText == "sys_survey_id"
                    || child.InnerText == "sys_eusername")
                {
                    // The id and user name are shown in read-only text boxes with no script entry.
                    // CheckInput copies the posted id into strNewPK. GetUpdCmd skips sys_survey_id
                    // and always takes the id from ViewState.
                    TextBox txtText = new TextBox();
                    txtText.Text = strValue;
                    txtText.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtText.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWd = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWd))
                    {
                        strWd = LayUtil.TextDefWidth;
                    }
                    txtText.Width = new Unit(strWd + "px");

                    txtText.Font.Name = child.GetAttribute("font-family");
                    txtText.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtText.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));


                    txtText.Style["Top"] = child.GetAttribute("top") + "px";
                    txtText.Style["Left"] = child.GetAttribute("left") + "px";
                    txtText.Style["Position"] = "absolute";

                    txtText.ReadOnly = true;

                    // MaxLength from the column size, as for the text fields above.
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            txtText.MaxLength = Int32.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }

                    mainCtrl.Controls.Add(txtText);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtText.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtText.Focus();
                    }
                }
                //Date Picker
                else if (child.InnerText == "sys_surveydate"
                    || child.InnerText == "sys_requestdate")
                {
                    // The survey date and request date always show a date, defaulting to the
                    // current server time.
                    string strWd = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWd))
                    {
                        strWd = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker txtDate = new WebDatePicker();
                    txtDate.Width = new Unit(strWd + "px");
                    txtDate.ID = "datepicker" + child.Name;
                    txtDate.Nullable = false;
                    txtDate.DisplayModeFormat = "g";
                    txtDate.EditModeFormat = "g";
                    //use local timezone if specicified
                    if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                    {
                        txtDate.DisplayModeFormat = this.Session["strculture"].ToString();
                    }


                    txtDate.Font.Name = child.GetAttribute("font-family");
                    txtDate.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtDate.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    txtDate.Style["Top"] = child.GetAttribute("top") + "px";
                    txtDate.Style["Left"] = child.GetAttribute("left") + "px";
                    txtDate.Style["Position"] = "absolute";

                    txtDate.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;

                    //check value.
                    DateTime datetime;
                    if (strValue != "")
                    {
                        datetime = DateTime.Parse(strValue);
                    }
                    else
                    {
                        datetime = DateTime.Now;
                    }
                    txtDate.Value = datetime;

                    mainCtrl.Controls.Add(txtDate);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtDate.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtDate.Focus();
                    }

                    // The date is made read-only only for the users that UserReadOnly lists for
                    // this element.
                    if (UserReadOnly(child))
                    {
                        txtDate.ReadOnly = true;
                    }


                }
                //Request Close Date
                else if (child.InnerText == "sys_requestclosedate")
                {

                    // The request close date is handled the same way as the dates above. It always
                    // shows a value and is read-only only for listed users.
                    string strWd = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWd))
                    {
                        strWd = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker txtDate = new WebDatePicker();
                    txtDate.Width = new Unit(strWd + "px");
                    txtDate.ID = "datepicker" + child.Name;
                    txtDate.Nullable = false;
                    txtDate.DisplayModeFormat = "g";
                    txtDate.EditModeFormat = "g";
                    //use local timezone if specicified
                    if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                    {
                        txtDate.DisplayModeFormat = this.Session["strculture"].ToString();
                    }


                    txtDate.Font.Name = child.GetAttribute("font-family");
                    txtDate.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtDate.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    txtDate.Style["Top"] = child.GetAttribute("top") + "px";
                    txtDate.Style["Left"] = child.GetAttribute("left") + "px";
                    txtDate.Style["Position"] = "absolute";

                    txtDate.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;

                    //check value.
                    DateTime datetime;
                    if (strValue != "")
                    {
                        datetime = DateTime.Parse(strValue);
                    }
                    else
                    {
                        datetime = DateTime.Now;
                    }
                    txtDate.Value = datetime;

                    mainCtrl.Controls.Add(txtDate);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtDate.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtDate.Focus();
                    }

                    if (UserReadOnly(child))
                    {
                        txtDate.ReadOnly = true;
                    }

                }
                else if (child.InnerText.Length > 18 && child.InnerText.Substring(0, 18).ToLower() == "sys_survey_rating_")
                {
                    // Handles elements whose text is sys_survey_rating_ followed by at least one
                    // more character, for example sys_survey_rating_1.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strWd = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWd))
                    {
                        strWd = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWd + "px");
                    sbStyle.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int iTop = 0;
                    if (Int32.TryParse(strTop, out iTop))
                    {
                        // The same top-based z-index rule as the fieldc dropdown above.
                        strZIndex = (20000 - iTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    //add rating
                    string strSurveyRate = SysDA.GetSettingValue("surveyrate", this.Application);
                    string strSurveyRateStep = SysDA.GetSettingValue("surveyratestep", this.Application);
                    // Items run from 0 up to surveyrate in steps of surveyratestep, with defaults
                    // of 100 and 5. The defaults give 21 items: 0, 5, and so on up to 100. A rate
                    // of 10 with a step of 3 gives 0, 3, 6 and 9, because 10 is never reached. No
                    // blank item is added, unlike SetDropDown.
                    int iSurveyRate = 100;
                    if (LayUtil.IsNumeric(strSurveyRate))
                    {
                        iSurveyRate = Int32.Parse(strSurveyRate);
                    }
                    int iSurveyRateStep = 5;
                    if (LayUtil.IsNumeric(strSurveyRateStep))
                    {
                        iSurveyRateStep = Int32.Parse(strSurveyRateStep);
                    }
                    for (int i = 0; i <= iSurveyRate; i += iSurveyRateStep)
                    {
                        DropDownItem drp = new DropDownItem(i.ToString(), i.ToString());
                        dd.Items.Add(drp);
                    }
                    // The stored rating is selected by value. The values are the same strings as
                    // the item texts.
                    dd.SelectedValue = strValue;

                    mainCtrl.Controls.Add(dd);

                    #region JS Array.

                    sb.Append("arrCtrlID[");
                    sb.Append(iCtrlCount.ToString());
                    sb.Append("]='");
                    sb.Append(child.InnerText);
                    sb.Append("';");

                    sb.Append("arrClientID[");
                    sb.Append(iCtrlCount.ToString());
                    sb.Append("]='");
                    sb.Append(dd.ClientID);
                    sb.Append("';");

                    sb.Append("arrCtrlType[");
                    sb.Append(iCtrlCount.ToString());
                    sb.Append("]='");
                    sb.Append("DD");
                    sb.Append("';");

                    iCtrlCount++;
                    #endregion

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    //HTML Editor
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        // Unlike the editor in the field* branch, this editor stays enabled. Its
                        // posted content is read back by GetUserInput under "html" + element name.
                        RadEditor htmlEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                        htmlEditor.Content = strValue;

                        HtmlGenericControl divHTML = new HtmlGenericControl("div");
                        divHTML.Style["Top"] = child.GetAttribute("top") + "px";
                        divHTML.Style["Left"] = child.GetAttribute("left") + "px";
                        divHTML.Style["Position"] = "absolute";
                        divHTML.Controls.Add(htmlEditor);

                        mainCtrl.Controls.Add(divHTML);

                        #region JS Array.

                        sb.Append("arrCtrlID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(child.InnerText);
                        sb.Append("';");

                        sb.Append("arrClientID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(htmlEditor.ClientID);
                        sb.Append("';");

                        sb.Append("arrCtrlType[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append("HTML");
                        sb.Append("';");

                        iCtrlCount++;
                        #endregion

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            htmlEditor.Focus();
                        }
                    }
                    else
                    {
                        // Any other built-in column becomes an editable text box. Unlike the
                        // field* branch, Decimal values are not reformatted here.
                        TextBox txtText = new TextBox();
                        txtText.Text = strValue;
                        txtText.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            txtText.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        string strWd = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWd))
                        {
                            strWd = LayUtil.TextDefWidth;
                        }
                        txtText.Width = new Unit(strWd + "px");

                        txtText.Style["Top"] = child.GetAttribute("top") + "px";
                        txtText.Style["Left"] = child.GetAttribute("left") + "px";
                        txtText.Style["Position"] = "absolute";

                        txtText.Font.Name = child.GetAttribute("font-family");
                        txtText.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txtText.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strHt = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHt))
                        {
                            txtText.TextMode = TextBoxMode.MultiLine;
                            txtText.Height = new Unit(strHt + "px");
                        }

                        string strSize = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSize))
                        {
                            try
                            {
                                txtText.MaxLength = Int32.Parse(strSize);
                            }
                            catch
                            {
                            }
                        }

                        mainCtrl.Controls.Add(txtText);

                        #region JS Array.

                        sb.Append("arrCtrlID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(child.InnerText);
                        sb.Append("';");

                        sb.Append("arrClientID[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append(txtText.ClientID);
                        sb.Append("';");

                        sb.Append("arrCtrlType[");
                        sb.Append(iCtrlCount.ToString());
                        sb.Append("]='");
                        sb.Append("TEXTBOX");
                        sb.Append("';");

                        iCtrlCount++;
                        #endregion

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txtText.Focus();
                        }

                    }
                }
            }




        }
        // ctrlno equals the number of entries written to each of the three arrays.
        sb.Append("var ctrlno=");
        sb.Append(iCtrlCount.ToString());
        sb.Append(";");
        // The script arrays are written as text into txtArray.
        this.txtArray.Text = sb.ToString();

        sbStyle.AppendLine("</style>");
        // The CSS collected for all dropdowns goes into StyleArea as one style block.
        StyleArea.InnerHtml = sbStyle.ToString();
    }

    /// <summary>
    /// Returns true only when fieldreadonly is "true" and a child element named readonlyuser* has a
    /// user attribute equal to Session["User"], ignoring case. For example, user="Ann" matches a
    /// session user "ann". Without fieldreadonly="true", the child list is not read at all.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bReturn = false;
        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name.Length >= 12 && subNode.Name.Substring(0, 12).ToLower() == "readonlyuser")
                {
                    if (LayUtil.GetAttribute(subNode, "user").ToLower() == this.Session["User"].ToString().ToLower())
                    {
                        bReturn = true;
                        break;
                    }
                }
            }
        }

        return bReturn;
    }

    #endregion

    #region ShowMsg(), GetUserInputX(), CheckInput(), SaveData().

    // Show JavaScript messagebox
    private void ShowMsg(string strMsg)
    {
        // CheckInput calls this and then returns false, so the page renders again with the dialog
        // open over the posted values.
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        // The dialog is centered and does not follow page scrolling.
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }


    private string GetUserInputText(string strField)
    {
        string strInput = "";
        Control parent = this.phCtrls;
        if (htChildName[strField] != null)
        {
            TextBox txtCtrl =
                (TextBox)parent.FindControl("text" + htChildName[strField].ToString());
            if (txtCtrl != null)
            {
                strInput = txtCtrl.Text;
            }
            else
            {
                strInput = GetValue(strField);
            }
        }
        return strInput;
    }

    private string GetUserInputDD(string strField)
    {
        string strInput = "";
        Control parent = this.phCtrls;
        if (htChildName[strField] != null)
        {
            WebDropDown ddCtrl =
                (WebDropDown)parent.FindControl("dd" + htChildName[strField].ToString());
            if (ddCtrl != null)
            {
                strInput = ddCtrl.SelectedValue;
            }
            else
            {
                strInput = GetValue(strField);
            }
        }
        return strInput;
    }

    private string GetUserInputDate(string strField)
    {
        string strInput = "";
        Control parent = this.phCtrls;
        if (htChildName[strField] != null)
        {
            WebDatePicker txtCtrl =
                (WebDatePicker)parent.FindControl("datepicker" + htChildName[strField].ToString());
            if (txtCtrl != null)
            {
                strInput = txtCtrl.Text;
            }
            else
            {
                strInput = GetValue(strField);
            }
        }
        return strInput;
    }


    /// <summary>
    /// Follows LoadCtrl's choice of control for each element, rebuilds the same ID, and reads the
    /// posted value. The result is "" for labels, images, links, buttons, read-only fields and any
    /// control it cannot find. Date pickers return their Text, formatted by the picker; GetUpdCmd
    /// parses that text again. Editors return their HTML content.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strInput = "";
        Control parent = this.phCtrls;

        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {
            //combo box.
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                WebDropDown ddCtrl =
                    (WebDropDown)parent.FindControl("dd" + child.Name);
                if (ddCtrl != null)
                {
                    strInput = ddCtrl.SelectedValue;
                }
            }
            //html editor.
            else if (child.GetAttribute("htmleditor") == "true")
            {
                RadEditor htmlCtrl =
                    (RadEditor)parent.FindControl("html" + child.Name);
                if (htmlCtrl != null)
                {
                    strInput = htmlCtrl.Content;
                }
            }
            else if (DataDesignDA.GetFieldType("survey", child.InnerText) == "DateTime")
            {
                WebDatePicker txtCtrl =
                    (WebDatePicker)parent.FindControl("datepicker" + child.Name);
                if (txtCtrl != null)
                {
                    strInput = txtCtrl.Text;
                }
            }
            else
            {
                TextBox txtCtrl =
                    (TextBox)parent.FindControl("text" + child.Name);
                if (txtCtrl != null)
                {
                    strInput = txtCtrl.Text;
                }
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            if (child.InnerText == "sys_surveydate" 
                || child.InnerText == "sys_completeddate"
                || DataDesignDA.GetFieldType("survey", child.InnerText) == "DateTime")
            {
                WebDatePicker txtCtrl =
                    (WebDatePicker)parent.FindControl("datepicker" + child.Name);
                if (txtCtrl != null)
                {
                    strInput = txtCtrl.Text;
                }
            }
            else if (child.InnerText.Length > 18 && child.InnerText.Substring(0, 18).ToLower() == "sys_survey_rating_")
            {
                // The rating is the selected item's value, for example "85".
                WebDropDown ddCtrl = (WebDropDown)parent.FindControl("dd" + child.Name);
                strInput = ddCtrl.SelectedValue;
            }
            else
            {
                //html editor.
                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor htmlCtrl =
                        (RadEditor)parent.FindControl("html" + child.Name);
                    if (htmlCtrl != null)
                    {
                        strInput = htmlCtrl.Content;
                    }
                }
                else
                {
                    TextBox txtCtrl =
                    (TextBox)parent.FindControl("text" + child.Name);
                    if (txtCtrl != null)
                    {
                        strInput = txtCtrl.Text;
                    }
                }

            }
        }
        return strInput;
    }

    /// <summary>
    /// Validates the elements in document order and stops at the first failure: it shows a message
    /// naming the caption (or the column when there is no caption) and returns false. Only elements
    /// named sys_field* or field* whose text is a survey column are checked. The name prefixes are
    /// matched case-sensitively here, while LoadCtrl lowercases them.
    /// </summary>
    private bool CheckInput()
    {
        string strInput;
        string strNm;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strInput = GetUserInput(child);
            strNm = !String.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;
            if (child.InnerText == "sys_survey_id")
            {
                strNewPK = strInput;
            }
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (htCols[child.InnerText] == null)
                {
                    continue;
                }

                //int
                string strType = htCols[child.InnerText].ToString();
                if (strType == "Integer")
                {
                    // An empty value and the element named sys_field1 are both exempt from the
                    // integer checks.
                    if (strInput != "" && child.Name != "sys_field1")
                    {
                        if (!LayUtil.IsNumeric(strInput))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strNm + "\" field.");
                            return false;
                        }
                        int iCheck;
                        // Accepts whole numbers from -10,000,000 to 10,000,000 inclusive. For
                        // example, "12345678" is rejected for the range, and "9999999999" fails
                        // TryParse and gets the same message.
                        if (!Int32.TryParse(strInput, out iCheck) || iCheck > 10000000 || iCheck < -10000000)
                        {
                            ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + strNm + "\" field.");
                            return false;
                        }
                    }
                }
                //decimal
                else if (strType == "Decimal")
                {
                    // Decimal values only need to be numeric; empty input passes this check.
                    if (strInput != "" && !LayUtil.IsNumeric(strInput))
                    {
                        ShowMsg("You must enter a numeric value in the \"" + strNm + "\" field.");
                        return false;
                    }
                }
                //datetime
                else if (strType == "DateTime")
                {

                }
                //nvarchar
                else if (strType == "Text")
                {
                    string strSize = "";
                    if (htColSize[child.InnerText] != null)
                    {
                        strSize = htColSize[child.InnerText].ToString();
                    }
                    // Text longer than the column size is rejected. With size 50, 51 characters
                    // fail. A missing or non-numeric size skips the check.
                    if (LayUtil.IsNumeric(strSize))
                    {
                        if (strInput.Length > Int32.Parse(strSize))
                        {
                            ShowMsg("You can only enter a maximum of " + strSize + " characters in the \"" + strNm + "\" field.");
                            return false;
                        }
                    }
                }

                //See if have user req
                if (child.GetAttribute("userreq") == "true")
                {
                    // The required check runs after the type checks. Empty input passes those
                    // checks and is caught here.
                    if (strInput == "")
                    {
                        ShowMsg("You must enter a value in the \"" + strNm + "\" field.");
                        return false;
                    }
                }
            } //if udf.
        } //for each.
        return true;
    }

    /// <summary>
    /// Get a SqlCommand to update a record
    /// </summary>
    /// <returns></returns>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam;
        string strSQL;
        // Stays true until the first assignment is written, so a comma goes before every
        // assignment except the first.
        bool bCommaBreak = true;

        strSQL = "UPDATE [survey] SET ";
        
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            //skip special columns
            if (child.InnerText == "sys_survey_id")
            {
                // The id is only used in the WHERE clause and is never changed.
                continue;
            }
            if (child.InnerText == "sys_completeddate")
            {
                // The posted completed date is ignored; it is always set to the current time after
                // the loop.
                continue;
            }

            string strInput = GetUserInput(child);

            //udf.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {

                if (!bCommaBreak)
                {
                    strSQL += ",";
                }

                bCommaBreak = false;

                // Empty input writes NULL and adds no parameter, so only non-empty fields have
                // parameters.
                if (strInput == "")
                {
                    strSQL += "[" + child.InnerText + "]=" + "NULL";
                }
                else
                {
                    strSQL += "[" + child.InnerText + "]" + "="
                        + "@" + child.Name;

                    objParam = new SqlParameter();
                    objParam.ParameterName = "@" + child.Name;
                    objParam.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("survey", child.InnerText) == "DateTime")
                    {
                        if (strInput != "")
                        {
                            try
                            {
                                // The picker text is parsed with the server's culture. Text it
                                // cannot parse is stored as NULL instead of failing the save.
                                objParam.Value = DateTime.Parse(strInput);
                            }
                            catch
                            {
                                objParam.Value = DBNull.Value;
                            }
                        }
                        else
                        {
                            objParam.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Non-date values pass through RplTm before they are stored.
                        objParam.Value = LayUtil.RplTm(this.Application, strInput);
                    }
                    objCommand.Parameters.Add(objParam);
                }
            } //if udf.
        } //for each.

        // The completed date is always added. If no field came before it, no comma is written and
        // it becomes the only assignment.
        if (!bCommaBreak)
        {
            strSQL += ",";
        }

        bCommaBreak = false;

        strSQL += "[sys_completeddate]" + "="
            + "@sys_completeddate";

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_completeddate";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = DateTime.Now;
        objCommand.Parameters.Add(objParam);

        //where clause.
        strSQL += " WHERE [sys_survey_id]=@sys_survey_id";

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_survey_id";
        objParam.Direction = ParameterDirection.Input;
        // The WHERE value comes from ViewState, not from the read-only id box, so posted edits to
        // the id do not change which row is updated.
        objParam.Value = this.ViewState["sys_survey_id"].ToString();
        objCommand.Parameters.Add(objParam);

        //Return results
        objCommand.CommandText = strSQL;
        return objCommand;
    }

    private bool SaveData()
    {
        SqlCommand sqlCommand = GetUpdCmd();
        // The result of RunSqlCmd decides whether the save button redirects.
        return LayUtilDA.RunSqlCmd(sqlCommand);
    }

    /// <summary>
    /// Validation comes first; when it fails, no UPDATE is built or run.
    /// </summary>
    private bool SaveSurveyData()
    {
        if (!CheckInput())
            return false;

        if (SaveData())
        {
            return true;
        }
        return false;
    }


    #endregion

    #region sys_button1_Click(), sys_button2_Click().

    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        //Save Data.
        if (!SaveSurveyData())
        {
            return;
        }
        // Redirects only after a successful save. On failure the same page renders again, with the
        // validation dialog when CheckInput failed.
        Response.Redirect("EUserSurveyFin.aspx");
    }

    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        // Leaves without validating or saving anything.
        Response.Redirect("EUserSurvey.aspx");
    }

    #endregion

    #region Misc.

    /// <summary>
    /// Fills the dropdown from the list named strList. Each row's listitem is both the text and the
    /// value. When bEmpty is true, a blank item goes first.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);

        DropDownItem ddi = new DropDownItem("", "");
        if (bEmpty)
        {
            dd.Items.Add(ddi);
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                ddi = new DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(ddi);
            }
            dd.SelectedValue = strList;
        }
    }

    #endregion

    #region GetValue

    /// <summary>
    /// Returns the named column of the first loaded row as a string. The result is "" when no row
    /// was loaded, and also when the column does not exist, since that exception is caught. A
    /// database NULL also becomes "" through ToString. LoadCtrl and MyInit's ownership check read
    /// all stored values through this method.
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0)
        {
            return "";
        }
        if (dsOldValue.Tables[0].Rows.Count <= 0)
        {
            return "";
        }

        try
        {
            DataRow row = dsOldValue.Tables[0].Rows[0];
            return row[strField].ToString();
        }
        catch
        {
            return "";
        }
    }
    #endregion

}
