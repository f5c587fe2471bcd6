/*
 * Renders one survey record as a page laid out at run time from a stored form definition.
 * Page_Load keeps the survey id from the query string in ViewState, then MyInit runs on every
 * request: it loads the "survey" form XML, LoadVal reads the matching survey row into dsOldValue,
 * and LoadCtrl turns each root child element into an absolutely positioned control inside phCtrls,
 * filled through GetValue. LoadCtrl also writes a script of three parallel arrays (column name,
 * client id, control kind) into txtArray and a style block into StyleArea. LoadVal must run before
 * LoadCtrl, because GetValue and the hyperlink URLs read dsOldValue.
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
using System.Text;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using System.Collections.Generic;
using System.Xml;
using Independentsoft.Webdav.Exchange;
using ImageButton = System.Web.UI.WebControls.ImageButton;
public partial class Analyst_SurveyInfo : System.Web.UI.Page
{
    private List<SusPeriod> listSus;
    /// <summary>
    /// Form layout loaded in MyInit; each child of its root element describes one control, the
    /// element name's prefix chooses the control kind and its inner text names the data column.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Filled by LoadVal; only the first row of the first table is ever read, by GetValue and by
    /// hyperlink URL resolution.
    /// </summary>
    public DataSet dsOldValue;
    public DataSet dsReqValue;
    public Hashtable htCols;
    public Hashtable htColSize;
    public Hashtable htStatus;
    /// <summary>
    /// Rebuilt on every LoadCtrl pass; maps a column name to the first "field"/"sys_" element name
    /// that uses it.
    /// </summary>
    public Hashtable htChildName;
    /// <summary>
    /// Read only through GetUserVal, which treats a null or empty set as blank values.
    /// </summary>
    public DataSet dsUser;
    private XmlDocument xmlHours;
    private Hashtable htOpenHr, htCloseHr;
    public string strClientIDs;
    public string strBackImg = "";
    public string strNewPK = "";
    public bool bAllowChange = true;

    protected void Page_Init(object sender, EventArgs e)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // Runs on every request, postbacks included, before any form or data work starts.
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // Captured only on the first request; later postbacks read the id back from ViewState,
            // which LoadVal and SetDropDown both depend on.
            ViewState["sys_survey_id"] = LayUtil.GetQueryString(Request, "sys_survey_id");
            dialogMsg.WindowState = DialogWindowState.Hidden;
            LayUtil.SetFont(dialogMsg, Application);
        }
        // Called on postbacks too: dynamically created controls must be rebuilt on each request so
        // that their posted state and the back button's Click event can be restored.
        MyInit();
    }

    private void MyInit()
    {
        // Stays blank when no id is held; LoadVal then builds a query that matches no row.
        string strPK = "";
        if (ViewState["sys_survey_id"] != null)
        {
            strPK = ViewState["sys_survey_id"].ToString();
        }
        string formName = "survey";
        string xmlStr = "";
        // The layout is looked up by the fixed form name, so every survey id shares one layout.
        DataSet ds = FormDesignerDA.LoadFormXML(formName);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            xmlStr = ds.Tables[0].Rows[0]["sys_formprofile_xml"].ToString();
            xmlForm = new XmlDocument();
            // An empty stored XML string leaves xmlForm without a root element, which makes
            // LoadVal return without querying.
            if (xmlStr != "")
            {
                xmlForm.LoadXml(xmlStr);
            }
        }
        else
        {
            // With no form definition nothing can be built, so the problem is logged and the
            // response is ended at once.
            LayUtil.LogInfo(LayUtil.LogType.Error, "Couldn't load survey form", "DataSet doesn't contain data", DateTime.Now);
            Response.End();
            return;
        }
        // Order matters here: LoadVal fills dsOldValue, which LoadCtrl reads for every control
        // value.
        LoadVal();
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    private void LoadVal()
    {
        // No root element means no column list, so no query runs and dsOldValue stays as it was,
        // making GetValue return "".
        if (xmlForm.DocumentElement == null)
        {
            return;
        }
        string maintablename = "survey";
        // Starts with every survey column; the loop below appends one scalar subquery per element
        // whose value lives in another table.
        string strSQL = "SELECT [" + maintablename + "].* ";
        foreach (XmlElement n in xmlForm.DocumentElement.ChildNodes)
        {
            string displaytable = n.GetAttribute("displaytable");
            string displaytablelink = n.GetAttribute("displaytablelink");
            string mastertablelink = n.GetAttribute("mastertablelink");
            if (displaytable != "" && displaytable != maintablename)
            {
                // Example: displaytable "user", displaytablelink "sys_user_id", mastertablelink
                // "sys_eusername", inner text "sys_email" appends ", (SELECT sys_email FROM [user]
                // WHERE [user].sys_user_id=[survey].sys_eusername) AS sys_email". As a scalar
                // subquery it must yield at most one row per survey.
                strSQL = strSQL + ", (SELECT " + n.InnerText + " FROM [" + displaytable + "] WHERE ["
                    + displaytable + "]." + displaytablelink + "=["
                    + maintablename + "]." + mastertablelink + ") AS " + n.InnerText;
            }
        }
        strSQL = strSQL + " FROM [" + maintablename + "]";
        if (ViewState["sys_survey_id"] == null || ViewState["sys_survey_id"].ToString() == "")
        {
            // With the usual ANSI null handling an equality test against Null matches nothing, so
            // a missing id gives an empty result and blank controls.
            strSQL = strSQL + " WHERE sys_survey_id = Null";
        }
        else
        {
            // Single quotes in the id are doubled so the value can sit inside the quoted SQL
            // literal.
            strSQL = strSQL + " WHERE sys_survey_id='" + ViewState["sys_survey_id"].ToString().Replace("'", "''") + "'";
        }
        dsOldValue = LayUtilDA.GetDSSQL(strSQL);
    }

    private void SetCtrlAtt(System.Web.UI.Control ctrl)
    {
    }

    /// <summary>
    /// Walks the form elements in document order and picks a branch by the element name's prefix.
    /// "label", "readonlyfield", "hyperlink" and "image" give display-only controls. "field" gives
    /// inputs driven by the column's data type. "sys_b" is tested before "sys_" so buttons never
    /// fall into the generic system-field branch. Names that match no prefix produce no control.
    /// Only drop-downs, HTML editors and text boxes in the "field" and non-id "sys_" branches get
    /// script array entries and advance ctrlNo.
    /// </summary>
    private void LoadCtrl()
    {
        System.Web.UI.Control phHolder = phCtrls;
        htChildName = new Hashtable();
        StringBuilder sbuffer = new StringBuilder();
        sbuffer.Append("var arrCtrlID = new Array();");
        sbuffer.Append("var arrClientID = new Array();");
        sbuffer.Append("var arrCtrlType = new Array();");
        int ctrlNo = 0;
        StringBuilder sbCss = new StringBuilder("<style type=\"text/css\">");
        foreach (XmlElement n in xmlForm.DocumentElement.ChildNodes)
        {
            // Looked up for every element, labels included. A column that is missing from the
            // result falls into GetValue's catch and yields "".
            string strVal = GetValue(n.InnerText);
            if ((n.Name.Length >= 5 && n.Name.Substring(0, 5).ToLower() == "field")
                || (n.Name.Length >= 4 && n.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                // The Hashtable indexer returns null for an absent key, so a repeated column name
                // keeps its first element name instead of making Add throw.
                if (htChildName[n.InnerText] == null)
                {
                    htChildName.Add(n.InnerText, n.Name);
                }
            }
            if (n.Name.Length >= 5 && n.Name.Substring(0, 5).ToLower() == "label")
            {
                Label label1 = new Label();
                label1.Text = LayUtil.RplTm(Application, n.InnerText);
                label1.ID = "lb" + n.Name;
                // Positions come straight from the layout's pixel coordinates. Every control here
                // uses absolute placement within the placeholder.
                label1.Style["Top"] = n.GetAttribute("top") + "px";
                label1.Style["Left"] = n.GetAttribute("left") + "px";
                label1.Style["Position"] = "absolute";

                label1.Font.Name = n.GetAttribute("font-family");
                label1.Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                label1.ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                if (n.GetAttribute("font-bold") == "true")
                {
                    label1.Font.Bold = true;
                }
                phHolder.Controls.Add(label1);

                // Focus goes only to an element whose tabindex is exactly the string "1". The same
                // test repeats in every branch.
                if (n.GetAttribute("tabindex") == "1")
                {
                    label1.Focus();
                }
            }
            else if (n.Name.Length >= 13 && n.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Shows the stored value as plain label text. It gets no script array entry, so
                // client script cannot see it as an input.
                Label label1 = new Label();
                label1.Text = strVal;
                label1.ID = "lb" + n.Name;
                label1.Style["Top"] = n.GetAttribute("top") + "px";
                label1.Style["Left"] = n.GetAttribute("left") + "px";
                label1.Style["Position"] = "absolute";

                label1.Font.Name = n.GetAttribute("font-family");
                label1.Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                label1.ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                phHolder.Controls.Add(label1);

                if (n.GetAttribute("tabindex") == "1")
                {
                    label1.Focus();
                }
            }
            else if (n.Name.Length >= 9 && n.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink newHyperlink = new HyperLink();

                newHyperlink.Target = n.GetAttribute("target");
                // dsOldValue is passed in, so the link can only use record data because LoadVal
                // has already run.
                newHyperlink.NavigateUrl = LayUtil.RplDataVal(n.GetAttribute("url"), dsOldValue);
                // A non-empty image attribute turns the link into an image with a tooltip.
                // Otherwise it is a text link styled like the labels.
                if (n.GetAttribute("image") != "")
                {
                    newHyperlink.ImageUrl = n.GetAttribute("image");
                    newHyperlink.ToolTip = LayUtil.RplTm(Application, n.GetAttribute("imagealt"));
                }
                else
                {
                    newHyperlink.Text = LayUtil.RplTm(Application, n.InnerText);
                    newHyperlink.Font.Name = n.GetAttribute("font-family");
                    newHyperlink.Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                    newHyperlink.ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                }
                newHyperlink.ID = "hl" + n.Name;
                if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                {
                    newHyperlink.TabIndex = short.Parse(n.GetAttribute("tabindex"));
                }

                newHyperlink.Style["Top"] = n.GetAttribute("top") + "px";
                newHyperlink.Style["Left"] = n.GetAttribute("left") + "px";
                newHyperlink.Style["Position"] = "absolute";

                phHolder.Controls.Add(newHyperlink);
                if (n.GetAttribute("tabindex") == "1")
                {
                    newHyperlink.Focus();
                }
            }
            else if (n.Name.Length >= 5 && n.Name.Substring(0, 5).ToLower() == "field")
            {
                // A "fieldc" prefix marks a combo: a drop-down whose items come from the list
                // named in the "values" attribute. Any other "field" element is typed from the
                // column metadata below.
                if (n.Name.Length >= 6 && n.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown ddlist = new WebDropDown();
                    ((Control)ddlist).ID = "dd" + n.Name;

                    if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                    {
                        ((WebDropDown)ddlist).TabIndex = short.Parse(n.GetAttribute("tabindex"));
                    }
                    string strWidth = n.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        // A missing or non-numeric width falls back to the shared drop-down
                        // default.
                        strWidth = LayUtil.DDDefWidth;
                    }

                    ((WebDropDown)ddlist).Width = new Unit(strWidth + "px");
                    // The drop-down's font rules are collected into sbCss, which is written into
                    // StyleArea once the loop finishes.
                    sbCss.Append(LayUtil.GetDropDownFontCss(ddlist, n.GetAttribute("font-family"), n.GetAttribute("font-size") + "px"));
                    ((WebDropDown)ddlist).Style["Top"] = n.GetAttribute("top") + "px";
                    ((WebDropDown)ddlist).Style["Left"] = n.GetAttribute("left") + "px";
                    ((WebDropDown)ddlist).Style["Position"] = "absolute";

                    // The z-index falls as the control sits lower on the page, so an open list
                    // overlaps the controls below it. For example, top 100 gives 19900 and top 300
                    // gives 19800. A non-numeric top keeps 20000.
                    string strZ = "20000";
                    string strTop = n.GetAttribute("top");
                    int topN = 0;
                    if (int.TryParse(strTop, out topN))
                    {
                        strZ = (20000 - topN).ToString();
                    }
                    ((WebDropDown)ddlist).Style["Z-Index"] = strZ;
                    ((WebDropDown)ddlist).DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ((WebDropDown)ddlist).DropDownContainerHeight = new Unit("0px");
                    ((WebDropDown)ddlist).Font.Name = n.GetAttribute("font-family");
                    ((WebDropDown)ddlist).Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                    ((WebDropDown)ddlist).ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                    ((WebDropDown)ddlist).DisplayMode = DropDownDisplayMode.DropDown;


                    bool bEmpty = false;
                    // Any value other than exactly "true" counts as not required.
                    if (n.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }
                    SetDropDown(ddlist, n.GetAttribute("values"), bEmpty);

                    // A stored value overrides any default item that SetDropDown selected. A blank
                    // value keeps that default.
                    if (strVal != "")
                    {
                        ((WebDropDown)ddlist).SelectedValue = strVal;
                    }

                    phHolder.Controls.Add(ddlist);

                    // One entry per input, using ctrlNo as the shared index so the three arrays
                    // stay parallel. ClientID is read after the control is added to the
                    // placeholder, so it carries the naming-container prefix the browser will see.
                    sbuffer.Append("arrCtrlID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(n.InnerText);
                    sbuffer.Append("';");
                    sbuffer.Append("arrClientID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(((Control)ddlist).ClientID);
                    sbuffer.Append("';");
                    sbuffer.Append("arrCtrlType[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append("DD");
                    sbuffer.Append("';");
                    ctrlNo++;
                    if (n.GetAttribute("tabindex") == "1")
                    {
                        ((Control)ddlist).Focus();
                    }
                }
                else
                {
                    // The column's data type comes from the design metadata for the survey table.
                    // An empty type means the column is unknown there, and the element is skipped:
                    // no control and no array entry.
                    string fieldtype = DataDesignDA.GetFieldType("survey", n.InnerText);
                    if (fieldtype == "")
                    {
                        continue;
                    }
                    // The editor flag is tested before the data type, so an HTML editor wins even
                    // for a DateTime column. In this branch the editor is created disabled.
                    if (n.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor radEditor1 = LayUtil.CreateHTMLEditor(this.Page, n);
                        radEditor1.Content = strVal;
                        radEditor1.Enabled = false;
                        System.Web.UI.HtmlControls.HtmlGenericControl AreaDiv = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                        AreaDiv.Style["Top"] = n.GetAttribute("top") + "px";
                        AreaDiv.Style["Left"] = n.GetAttribute("left") + "px";
                        AreaDiv.Style["Position"] = "absolute";
                        AreaDiv.Controls.Add(radEditor1);
                        phHolder.Controls.Add(AreaDiv);
                        sbuffer.Append("arrCtrlID[");
                        sbuffer.Append(ctrlNo);
                        sbuffer.Append("]='");
                        sbuffer.Append(n.InnerText);
                        sbuffer.Append("';");
                        sbuffer.Append("arrClientID[");
                        sbuffer.Append(ctrlNo);
                        sbuffer.Append("]='");
                        sbuffer.Append(((Control)radEditor1).ClientID);
                        sbuffer.Append("';");
                        sbuffer.Append("arrCtrlType[");
                        sbuffer.Append(ctrlNo);
                        sbuffer.Append("]='");
                        sbuffer.Append("HTML");
                        sbuffer.Append("';");
                        ctrlNo++;
                        if (n.GetAttribute("tabindex") == "1")
                        {
                            ((Control)radEditor1).Focus();
                        }
                    }
                    else if (fieldtype == "DateTime")
                    {
                        // DateTime columns get a date picker that shows date and short time
                        // (format "g"). A non-numeric width uses the date-picker default.
                        string strWidth = n.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker mydate = new WebDatePicker();
                        ((WebDatePicker)mydate).Width = new Unit(strWidth + "px");
                        ((Control)mydate).ID = "datepicker" + n.Name;
                        ((WebDateTimeEditor)mydate).DisplayModeFormat = "g";
                        ((WebDateTimeEditor)mydate).EditModeFormat = "g";
                        ((WebDatePicker)mydate).Font.Name = n.GetAttribute("font-family");
                        ((WebDatePicker)mydate).Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                        ((WebDatePicker)mydate).ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                        ((WebDatePicker)mydate).Style["Top"] = n.GetAttribute("top") + "px";
                        ((WebDatePicker)mydate).Style["Left"] = n.GetAttribute("left") + "px";
                        ((WebDatePicker)mydate).Style["Position"] = "absolute";
                        // The calendar opens downward.
                        mydate.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;
                        // There are three cases: a stored value is parsed with the current
                        // culture, autopopulate shows the current time, and otherwise the picker
                        // is made nullable and left empty.
                        if (strVal != "")
                        {
                            System.DateTime intime = System.DateTime.Parse(strVal);
                            ((WebTextEditor)mydate).Value = intime;
                        }
                        else if (n.GetAttribute("autopopulate") == "true")
                        {
                            System.DateTime intime = System.DateTime.Now;
                            ((WebTextEditor)mydate).Value = intime;
                        }
                        else
                        {
                            ((WebTextEditor)mydate).Nullable = true;
                            ((WebTextEditor)mydate).Value = null;
                        }
                        // Date pickers get no script array entry, unlike the other inputs in this
                        // branch.
                        phHolder.Controls.Add(mydate);
                        if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                        {
                            ((WebDatePicker)mydate).TabIndex = short.Parse(n.GetAttribute("tabindex"));
                        }
                        if (n.GetAttribute("tabindex") == "1")
                        {
                            ((Control)mydate).Focus();
                        }
                        // The picker is locked only for users listed in the element's read-only
                        // user entries (see UserReadOnly).
                        if (UserReadOnly(n))
                        {
                            ((WebTextEditor)mydate).ReadOnly = true;
                        }
                    }

                    else
                    {
                        // Fallback for every other column type.
                        TextBox mytext = new TextBox();
                        mytext.ID = "text" + n.Name;
                        if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                        {
                            mytext.TabIndex = short.Parse(n.GetAttribute("tabindex"));
                        }
                        mytext.Style["Top"] = n.GetAttribute("top") + "px";
                        mytext.Style["Left"] = n.GetAttribute("left") + "px";
                        mytext.Style["Position"] = "absolute";

                        mytext.Font.Name = n.GetAttribute("font-family");
                        mytext.Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                        mytext.ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                        string strWidth = n.GetAttribute("width");
                        if (LayUtil.IsNumeric(strWidth))
                        {
                            mytext.Width = new Unit(strWidth + "px");
                        }
                        string strHeight = n.GetAttribute("height");
                        // A numeric height turns the box into a multi-line area of that height.
                        // Without it the box stays single-line.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            mytext.TextMode = TextBoxMode.MultiLine;
                            mytext.Height = new Unit(strHeight + "px");
                        }
                        // Decimal values are shown with two decimals, so "12.5" becomes "12.50"
                        // and "3.14159" becomes "3.14". Non-numeric text is left unchanged.
                        if (fieldtype == "Decimal" && LayUtil.IsNumeric(strVal))
                        {
                            strVal = string.Format("{0:F2}", decimal.Parse(strVal));
                        }

                        mytext.Text = strVal;
                        phHolder.Controls.Add(mytext);

                        sbuffer.Append("arrCtrlID[");
                        sbuffer.Append(ctrlNo);
                        sbuffer.Append("]='");
                        sbuffer.Append(n.InnerText);
                        sbuffer.Append("';");
                        sbuffer.Append("arrClientID[");
                        sbuffer.Append(ctrlNo);
                        sbuffer.Append("]='");
                        sbuffer.Append(((Control)mytext).ClientID);
                        sbuffer.Append("';");
                        sbuffer.Append("arrCtrlType[");
                        sbuffer.Append(ctrlNo);
                        sbuffer.Append("]='");
                        sbuffer.Append("TEXTBOX");
                        sbuffer.Append("';");
                        ctrlNo++;
                        if (n.GetAttribute("tabindex") == "1")
                        {
                            ((Control)mytext).Focus();
                        }
                    }
                }

            }

            else if (n.Name.Length >= 5 && n.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage newimg = new HtmlImage();

                // For images the inner text is the image source rather than a column name.
                newimg.Src = n.InnerText;

                newimg.Border = 0;
                newimg.Style["Cursor"] = "auto !important";
                newimg.Style["Top"] = n.GetAttribute("top") + "px";
                newimg.Style["Left"] = n.GetAttribute("left") + "px";
                newimg.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(n.GetAttribute("width")))
                {
                    newimg.Width = int.Parse(n.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(n.GetAttribute("height")))
                {
                    newimg.Height = int.Parse(n.GetAttribute("height"));
                }
                phHolder.Controls.Add(newimg);
                if (n.GetAttribute("tabindex") == "1")
                {
                    newimg.Focus();
                }
            }

            else if (n.Name.Length >= 5 && n.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Hidden buttons are skipped entirely, so no control exists and no handler is
                // wired.
                if (LayUtil.GetAttribute(n, "hide") != "true")
                {

                    // Only the element named exactly sys_button2 produces a control. Other "sys_b"
                    // elements render nothing.
                    if (n.Name == "sys_button2")
                    {
                        ImageButton btn1 = new System.Web.UI.WebControls.ImageButton();
                        btn1.ImageUrl = n.GetAttribute("image");
                        // The handler is attached each time the page is rebuilt. Because MyInit
                        // also runs on postback, the button exists when ASP.NET raises its Click
                        // event.
                        btn1.Click += new System.Web.UI.ImageClickEventHandler(sys_button2_Click);
                        if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                        {
                            btn1.TabIndex = short.Parse(n.GetAttribute("tabindex"));
                        }
                        btn1.ToolTip = LayUtil.RplTm(Application, n.GetAttribute("imagealt"));
                        btn1.AlternateText = LayUtil.RplTm(Application, n.GetAttribute("imagealt"));
                        btn1.Style["cursor"] = "hand";

                        btn1.Style["Top"] = n.GetAttribute("top") + "px";
                        btn1.Style["Left"] = n.GetAttribute("left") + "px";
                        btn1.Style["Position"] = "absolute";

                        phHolder.Controls.Add(btn1);
                        if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                        {
                            btn1.TabIndex = short.Parse(n.GetAttribute("tabindex"));
                        }
                        if (n.GetAttribute("tabindex") == "1")
                        {
                            btn1.Focus();
                        }

                    }
                }

            }

            else if (n.Name.Length >= 4 && n.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // The record id and user name are always shown as read-only text boxes and are
                // left out of the script arrays.
                if (n.InnerText == "sys_survey_id" || n.InnerText == "sys_eusername")
                {
                    TextBox mytext = new TextBox();
                    mytext.Text = strVal;
                    mytext.ID = "text" + n.Name;
                    if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                    {
                        ((TextBox)mytext).TabIndex = short.Parse(n.GetAttribute("tabindex"));
                    }
                    string strWidth = n.GetAttribute("width");
                    if (LayUtil.IsNumeric(strWidth))
                    {
                        ((TextBox)mytext).Width = new Unit(strWidth + "px");
                    }

                    mytext.Font.Name = n.GetAttribute("font-family");
                    mytext.Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                    mytext.ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                    mytext.Style["Top"] = n.GetAttribute("top") + "px";
                    mytext.Style["Left"] = n.GetAttribute("left") + "px";
                    mytext.Style["Position"] = "absolute";
                    mytext.ReadOnly = true;
                    phHolder.Controls.Add(mytext);
                    if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                    {
                        ((TextBox)mytext).TabIndex = short.Parse(n.GetAttribute("tabindex"));
                    }
                    if (n.GetAttribute("tabindex") == "1")
                    {
                        mytext.Focus();
                    }
                }

                else if (n.InnerText == "sys_surveydate" || n.InnerText == "sys_completeddate" || DataDesignDA.GetFieldType("survey", n.InnerText) == "DateTime")
                {
                    // Covers the two fixed date columns and any other sys_ column typed DateTime.
                    // Because of short-circuit evaluation, the metadata lookup runs only for the
                    // other names.
                    string strWidth = n.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker mydate = new WebDatePicker();
                    ((WebDatePicker)mydate).Width = new Unit(strWidth + "px");
                    ((Control)mydate).ID = "datepicker" + n.Name;
                    ((WebDateTimeEditor)mydate).Nullable = false;
                    ((WebDateTimeEditor)mydate).DisplayModeFormat = "g";
                    ((WebDateTimeEditor)mydate).EditModeFormat = "g";
                    ((WebDatePicker)mydate).Font.Name = n.GetAttribute("font-family");
                    ((WebDatePicker)mydate).Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                    ((WebDatePicker)mydate).ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                    ((WebDatePicker)mydate).Style["Top"] = n.GetAttribute("top") + "px";
                    ((WebDatePicker)mydate).Style["Left"] = n.GetAttribute("left") + "px";
                    ((WebDatePicker)mydate).Style["Position"] = "absolute";
                    mydate.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;
                    System.DateTime intime;
                    // A blank stored value shows the current time, with no autopopulate flag
                    // needed.
                    if (strVal != "")
                    {
                        intime = System.DateTime.Parse(strVal);
                    }
                    else
                    {
                        intime = System.DateTime.Now;
                    }

                    ((WebTextEditor)mydate).Value = intime;
                    phHolder.Controls.Add(mydate);
                    if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                    {
                        ((WebDatePicker)mydate).TabIndex = short.Parse(n.GetAttribute("tabindex"));
                    }
                    if (n.GetAttribute("tabindex") == "1")
                    {
                        ((Control)mydate).Focus();
                    }

                }

                else if (n.InnerText.Length > 18
                    && n.InnerText.Substring(0, 18).ToLower() == "sys_survey_rating_")
                {
                    // Rating columns need a name longer than the 18-character prefix, so the bare
                    // prefix alone does not match. The items are the numbers from 0 up to the
                    // configured maximum.
                    WebDropDown ddlist = new WebDropDown();
                    ((Control)ddlist).ID = "dd" + n.Name;
                    if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                    {
                        ((WebDropDown)ddlist).TabIndex = short.Parse(n.GetAttribute("tabindex"));
                    }
                    string strWidth = n.GetAttribute("width");
                    if (LayUtil.IsNumeric(strWidth))
                    {
                        ((WebDropDown)ddlist).Width = new Unit(strWidth + "px");
                    }
                    sbCss.Append(LayUtil.GetDropDownFontCss(ddlist, n.GetAttribute("font-family"), n.GetAttribute("font-size") + "px"));
                    ((WebDropDown)ddlist).Style["Top"] = n.GetAttribute("top") + "px";
                    ((WebDropDown)ddlist).Style["Left"] = n.GetAttribute("left") + "px";
                    ((WebDropDown)ddlist).Style["Position"] = "absolute";

                    string strZ = "20000";
                    string strTop = n.GetAttribute("top");
                    int topN = 0;
                    if (int.TryParse(strTop, out topN))
                    {
                        strZ = (20000 - topN).ToString();
                    }
                    ((WebDropDown)ddlist).Style["Z-Index"] = strZ;
                    ((WebDropDown)ddlist).DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ((WebDropDown)ddlist).DropDownContainerHeight = new Unit("0px");
                    ((WebDropDown)ddlist).Font.Name = n.GetAttribute("font-family");
                    ((WebDropDown)ddlist).Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                    ((WebDropDown)ddlist).ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));

                    // Both settings are read on every rebuild. A non-numeric maximum falls back to
                    // 100, and a missing or non-positive step falls back to 5, so the loop always
                    // advances.
                    string surveyRate = SysDA.GetSettingValue("surveyrate", Application);
                    string surveyRateStep = SysDA.GetSettingValue("surveyratestep", Application);
                    int iRateMax = 100;
                    if (LayUtil.IsNumeric(surveyRate))
                    {
                        iRateMax = int.Parse(surveyRate);
                    }
                    int iRateStep = 5;
                    if (LayUtil.IsNumeric(surveyRateStep) && int.Parse(surveyRateStep) > 0)
                    {
                        iRateStep = int.Parse(surveyRateStep);
                    }

                    // The maximum is included only if it lands on a step. For example, max 10 with
                    // step 3 gives 0, 3, 6, 9, while the defaults give 21 items from 0 to 100. A
                    // negative maximum gives no items.
                    for (int count = 0; count <= iRateMax; count += iRateStep)
                    {
                        DropDownItem ddl1 = new DropDownItem(count.ToString(), count.ToString());
                        ddlist.Items.Add(ddl1);
                    }

                    ((WebDropDown)ddlist).SelectedValue = strVal;


                    phHolder.Controls.Add(ddlist);

                    sbuffer.Append("arrCtrlID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(n.InnerText);
                    sbuffer.Append("';");
                    sbuffer.Append("arrClientID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(((Control)ddlist).ClientID);
                    sbuffer.Append("';");
                    sbuffer.Append("arrCtrlType[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append("DD");
                    sbuffer.Append("';");
                    ctrlNo++;
                    if (n.GetAttribute("tabindex") == "1")
                    {
                        ((Control)ddlist).Focus();
                    }
                }
                else if (n.GetAttribute("htmleditor") == "true")
                {
                    // This sys_ editor stays enabled, unlike the one in the "field" branch.
                    Telerik.Web.UI.RadEditor radEditor1 = LayUtil.CreateHTMLEditor(this.Page, n);
                    radEditor1.Content = strVal;
                    System.Web.UI.HtmlControls.HtmlGenericControl AreaDiv = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                    AreaDiv.Style["Top"] = n.GetAttribute("top") + "px";
                    AreaDiv.Style["Left"] = n.GetAttribute("left") + "px";
                    AreaDiv.Style["Position"] = "absolute";
                    AreaDiv.Controls.Add(radEditor1);
                    phHolder.Controls.Add(AreaDiv);
                    sbuffer.Append("arrCtrlID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(n.InnerText);
                    sbuffer.Append("';");
                    sbuffer.Append("arrClientID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(((Control)radEditor1).ClientID);
                    sbuffer.Append("';");
                    sbuffer.Append("arrCtrlType[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append("HTML");
                    sbuffer.Append("';");
                    ctrlNo++;
                    if (n.GetAttribute("tabindex") == "1")
                    {
                        ((Control)radEditor1).Focus();
                    }
                }

                else
                {
                    // Any other sys_ column becomes a plain editable text box. A numeric height
                    // makes it multi-line.
                    TextBox mytext = new TextBox();
                    mytext.Text = strVal;
                    mytext.ID = "text" + n.Name;
                    if (LayUtil.IsNumeric(n.GetAttribute("tabindex")))
                    {
                        mytext.TabIndex = short.Parse(n.GetAttribute("tabindex"));
                    }
                    string strWidth = n.GetAttribute("width");
                    if (LayUtil.IsNumeric(strWidth))
                    {
                        mytext.Width = new Unit(strWidth + "px");
                    }
                    mytext.Style["Top"] = n.GetAttribute("top") + "px";
                    mytext.Style["Left"] = n.GetAttribute("left") + "px";
                    mytext.Style["Position"] = "absolute";
                    mytext.Font.Name = n.GetAttribute("font-family");
                    mytext.Font.Size = new FontUnit(n.GetAttribute("font-size") + "px");
                    mytext.ForeColor = LayUtil.GetColorFrmStr(n.GetAttribute("color"));
                    string strHeight = n.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        mytext.TextMode = TextBoxMode.MultiLine;
                        mytext.Height = new Unit(strHeight + "px");
                    }

                    phHolder.Controls.Add(mytext);
                    sbuffer.Append("arrCtrlID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(n.InnerText);
                    sbuffer.Append("';");
                    sbuffer.Append("arrClientID[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append(((Control)mytext).ClientID);
                    sbuffer.Append("';");
                    sbuffer.Append("arrCtrlType[");
                    sbuffer.Append(ctrlNo);
                    sbuffer.Append("]='");
                    sbuffer.Append("TEXTBOX");
                    sbuffer.Append("';");
                    ctrlNo++;
                    if (n.GetAttribute("tabindex") == "1")
                    {
                        mytext.Focus();
                    }
                }
            }
        }
        // The total number of array entries, so client script can loop over the parallel arrays.
        sbuffer.Append("var ctrlno=");
        sbuffer.Append(ctrlNo);
        sbuffer.Append(";");
        // The whole script is placed as text in txtArray, where the page markup can emit it.
        txtArray.Text = sbuffer.ToString();
        sbCss.AppendLine("</style>");
        // The style block is closed and written whole on each rebuild, replacing what a previous
        // request produced.
        StyleArea.InnerHtml = sbCss.ToString();
    }

    /// <summary>
    /// Returns true only when the element has fieldreadonly="true" and one of its child nodes,
    /// named with the "readonlyuser" prefix, has a user attribute equal to Session["User"],
    /// compared without regard to case. The first match ends the search.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bRet = false;
        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name.Length >= 12 && n.Name.Substring(0, 12).ToLower() == "readonlyuser"
                    && LayUtil.GetAttribute(n, "user").ToLower() == Session["User"].ToString().ToLower())
                {
                    bRet = true;
                    break;
                }
            }
        }
        return bRet;
    }

    /// <summary>
    /// Puts the text into lbMsg and shows the dialog, which Page_Load otherwise keeps hidden,
    /// centered and fixed to its starting spot when the page scrolls.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    /// <summary>
    /// Leaves the page for the survey search, passing back=true in the query string.
    /// </summary>
    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("SrchSurvey.aspx?back=true");
    }
    /// <summary>
    /// A blank item always comes first, followed by one item per row of the list named strList. For
    /// a new record (blank survey id), rows with a non-empty isdefault become selected, and the
    /// last such row wins.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds1 = LibComboDA.GetSubItemList(strList);
        DropDownItem ddl1 = new DropDownItem("", "");
        dd.Items.Add(ddl1);
        if (ds1 != null && ds1.Tables.Count > 0)
        {
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                ddl1 = new DropDownItem(dr1["listitem"].ToString(), dr1["listitem"].ToString());
                dd.Items.Add(ddl1);
                if (ViewState["sys_survey_id"].ToString() == "" && dr1["isdefault"].ToString() != "")
                {
                    dd.SelectedValue = dr1["listitem"].ToString();
                }
            }
            if (ViewState["sys_survey_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    /// <summary>
    /// Fills a priority drop-down. The "(None)" item always comes first, then every priority when
    /// the user's sys_priorityaccesssite value is "0", or only the priorities of the user's site
    /// otherwise.
    /// </summary>
    private void SetDDPriority(WebDropDown dd, string strVal)
    {
        string strPriAccess = GetUserVal("sys_priorityaccesssite");
        DataSet ds1;
        if (strPriAccess == "0")
        {
            ds1 = LibPriorityDA.GetPriorityInfo("");
        }
        else
        {
            ds1 = LibPriorityDA.GetUserSitePri(Session["User"].ToString());
        }
        DropDownItem ddl1;
        bool bFound = false;
        // A blank value never needs an extra item, so it counts as found from the start.
        if (strVal == "")
        {
            bFound = true;
        }

        ddl1 = new DropDownItem("(None)", "");
        dd.Items.Add(ddl1);
        if (ds1 != null && ds1.Tables.Count > 0)
        {
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                ddl1 = new DropDownItem(dr1["sys_priority_id"].ToString(), dr1["sys_priority_id"].ToString());
                dd.Items.Add(ddl1);
                if (dr1["sys_priority_id"].ToString() == strVal)
                {
                    bFound = true;
                }
            }
            dd.SelectedValue = "";
        }
        // A stored priority that is not in the loaded list is appended and selected, so the
        // record's value still shows. For example, "P9" missing from the rows gives the items
        // (None), the loaded ones, then P9, with P9 selected.
        if (!bFound && strVal != "")
        {
            ddl1 = new DropDownItem(strVal, strVal);
            dd.Items.Add(ddl1);
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Reads one column of dsUser's first row. An empty set or a missing column (caught) gives "".
    /// </summary>
    public string GetUserVal(string strField)
    {
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        try
        {
            return dsUser.Tables[0].Rows[0][strField].ToString();
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// Reads one column of the loaded survey row. No row, or a column not in the result, gives "".
    /// Database nulls also come back as "" through ToString.
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            return "";
        }

        try
        {
            DataRow dr = dsOldValue.Tables[0].Rows[0];
            return dr[strField].ToString();
        }
        catch
        {
            return "";
        }
    }
}
