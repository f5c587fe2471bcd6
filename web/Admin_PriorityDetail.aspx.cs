/*
 * Serves an admin form that creates or edits one row of the "priority" table, with a layout driven
 * by the "priority" form XML. On the first request the record key is copied from the query string
 * into ViewState. MyInit then loads the XML, the record row and the column metadata, and builds
 * absolutely positioned controls in phCtrls. Every postback repeats the same build through
 * MyInit2, so the controls and the save button's handler exist again before events are raised. The
 * save click calls CheckInput, which also sets strNewPK, and then SaveData, which must run after
 * it, before returning to LibPriority.aspx.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using System.Xml;
using System.Text;
using Telerik.Web.UI;



public partial class Admin_PriorityDetail : System.Web.UI.Page
{
    public string strBackImg = "";
    /// <summary>
    /// Filled by CheckInput from the user's sys_priority_id input and read by SaveData to decide
    /// between update and rename; it stays empty if the form XML has no sys_priority_id element.
    /// </summary>
    public string strNewPK = "";
    /// <summary>
    /// Form layout loaded again on every request; each direct child element describes one control,
    /// its element name prefix picks the control kind, and its InnerText names the column it shows.
    /// </summary>
    public XmlDocument xmlForm = null;
    /// <summary>
    /// Result of LoadVal: either the single row whose key matches ViewState or no row at all;
    /// GetValue reads only row 0 and treats an empty result as a new record.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Maps column name to type string (for example "Integer", "Decimal", "Text") from
    /// DataDesignDA.GetTblCol; CheckInput skips columns missing from it.
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Maps column name to its size string; LoadCtrl uses it for TextBox.MaxLength and CheckInput
    /// uses it for the "Text" length limit.
    /// </summary>
    public Hashtable htColSize;

    private void Page_Init()
    {
    }

    /// <summary>
    /// Builds the dynamic controls during Load on every request. Because they get the same IDs each
    /// time, ASP.NET can match posted values to them and raise the save button's Click event after
    /// Load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else on every request, postbacks included, with the Session and
        // Response of the current request.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // Set only on the first request; on postbacks the dialog keeps the state it was given
            // earlier unless ShowMsg opens it again.
            dialogMsg.WindowState = DialogWindowState.Hidden;
        }
        if (!IsPostBack)
        {
            // Must come before MyInit, because LoadVal builds its WHERE clause from the key this
            // stores in ViewState.
            SaveQueryStr();
            MyInit();
        }
        else
        {
            // On postbacks the key is read from ViewState, where the first request stored it, not
            // from the query string again.
            MyInit2();
        }
    }

    /// <summary>
    /// Stores the record key in ViewState. LoadVal, CheckInput, GetInsCmd, GetUpdCmd, SaveData and
    /// SetDropDown all read it from there, and an empty value means a new record.
    /// </summary>
    private void SaveQueryStr()
    {
        ViewState["sys_priority_id"] = LayUtil.GetQueryString(Request, "sys_priority_id");
    }

    /// <summary>
    /// Order matters: xmlForm must exist before LoadVal walks its children, ds must be loaded
    /// before LoadCtrl calls GetValue, and htColSize must be filled before LoadCtrl reads it for
    /// text box limits.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("priority");
        LoadVal();
        String strTblName = "priority";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        // Each returned row supplies ColName, ColType and ColSize. Hashtable.Add throws if the
        // same column name appears twice.
        DataSet dsCols = DataDesignDA.GetTblCol(strTblName);
        if ((dsCols != null) && (dsCols.Tables.Count > 0))
        {
            foreach (DataRow row in dsCols.Tables[0].Rows)
            {
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Runs the same steps as MyInit on postbacks. Rebuilding with identical IDs lets the recreated
    /// controls take their posted values, which replace the database values LoadCtrl assigns.
    /// </summary>
    private void MyInit2()
    {
        xmlForm = FormXMLUtil.LoadFormXML("priority");
        LoadVal();        
        String strTblName = "priority";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet dsCols = DataDesignDA.GetTblCol(strTblName);
        if ((dsCols != null) && (dsCols.Tables.Count > 0))
        {
            foreach (DataRow row in dsCols.Tables[0].Rows)
            {
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Builds "SELECT [priority].*" plus one correlated subquery for each form element whose
    /// displaytable names another table. For an element with InnerText x, displaytable t,
    /// displaytablelink a and mastertablelink b, it appends ", (SELECT x FROM [t] WHERE
    /// [t].a=[priority].b) AS x". The full result is stored in ds.
    /// </summary>
    private void LoadVal()
    {
        String strTblName = "priority";
        String strSQL = "SELECT [" + strTblName + "].* ";
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string displaytable = child.GetAttribute("displaytable");
            string displaytablelink = child.GetAttribute("displaytablelink");
            string mastertablelink = child.GetAttribute("mastertablelink");
            // Elements with no displaytable, or whose displaytable is priority itself, add nothing
            // because their columns already come from [priority].*.
            if ((displaytable != "") && (displaytable != strTblName))
            {
                strSQL = strSQL + ", (SELECT " + child.InnerText + " FROM ["
                    + displaytable + "] WHERE [" + displaytable + "]." + displaytablelink 
                    + "=[" + strTblName + "]." + mastertablelink
                    + ") AS " + child.InnerText;
            }
        }
        strSQL = strSQL + " FROM [" + strTblName + "]";
        // With no key, "= Null" matches no row under SQL Server's default ANSI_NULLS setting, so
        // ds has no rows and GetValue supplies new-record defaults.
        if ((ViewState["sys_priority_id"] == null)
            || (ViewState["sys_priority_id"].ToString() == ""))
        {
            strSQL = strSQL + " WHERE sys_priority_id = Null";
        }
        else
        {
            // Single quotes in the key are doubled to keep the literal intact, so a'b becomes
            // 'a''b'.
            strSQL = strSQL + " WHERE sys_priority_id='" + ViewState["sys_priority_id"].ToString().Replace("'", "''") + "'";
        }

        ds = LayUtilDA.GetDSSQL(strSQL);
    }

    private void SetCtrlAtt(Control ctrl)
    {
    }

    /// <summary>
    /// Walks the form elements in document order and adds one control, or a control plus a select
    /// link, to phCtrls for each. Prefixes are tested in sequence: label, readonlyfield, hyperlink,
    /// field, image, sys_b, then sys_. "sys_b" must come before the broader "sys_" test.
    /// GetUserInput finds inputs by rebuilding the same ID, a prefix such as "dd", "text" or
    /// "datepicker" plus the element name, so ID schemes must change in both places together.
    /// </summary>
    private void LoadCtrl()
    {
        Control ctrl;
        ctrl = this.phCtrls;

        // Returning here skips writing StyleArea, so no drop-down font CSS is produced.
        if (xmlForm.DocumentElement == null) return;

        // Collects per-drop-down font CSS while looping; it is closed and written to StyleArea
        // after the loop.
        StringBuilder strCss = new StringBuilder("<style type=\"text/css\">");

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // Looked up for every element, including labels and buttons whose InnerText is not a
            // column; GetValue returns "" when the column is missing.
            String val = GetValue(child.InnerText);             

            // The length guard keeps Substring from throwing on short element names, and ToLower
            // makes the prefix match case-insensitive.
            if ((child.Name.Length >= 5)
                && (child.Name.Substring(0, 5).ToLower() == "label"))
            {
                Label objLabel = new Label();
                // A label's text comes from the element's own InnerText passed through
                // LayUtil.RplTm, not from the record.
                objLabel.Text = LayUtil.RplTm(Application, child.InnerText);
                objLabel.ID = "lb" + child.Name;
                objLabel.Style["Top"] = child.GetAttribute("top") + "px";
                objLabel.Style["Left"] = child.GetAttribute("left") + "px";
                objLabel.Style["Position"] = "absolute";
                objLabel.Font.Name = child.GetAttribute("font-family");
                objLabel.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                objLabel.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                {
                    objLabel.Font.Bold = true;
                }
                ctrl.Controls.Add(objLabel);
                // A tabindex of exactly "1" marks the control that receives initial focus; every
                // control kind below repeats this test.
                if (child.GetAttribute("tabindex") == "1")
                {
                    objLabel.Focus();
                }
            }
            else if ((child.Name.Length >= 13)
                 && (child.Name.Substring(0, 13).ToLower() == "readonlyfield"))
            {
                Label objLabel = new Label();
                objLabel.Text = val;
                objLabel.ID = "lb" + child.Name;
                objLabel.Style["Top"] = child.GetAttribute("top") + "px";
                objLabel.Style["Left"] = child.GetAttribute("left") + "px";
                objLabel.Style["Position"] = "absolute";
                objLabel.Font.Name = child.GetAttribute("font-family");
                objLabel.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                objLabel.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                ctrl.Controls.Add(objLabel);
                if (child.GetAttribute("tabindex") == "1")
                {
                    objLabel.Focus();
                }
            }
            else if ((child.Name.Length >= 9)
                && (child.Name.Substring(0, 9).ToLower() == "hyperlink"))
            {
                HyperLink hyplink = new HyperLink();
                hyplink.Target = child.GetAttribute("target");
                // The url attribute is passed through LayUtil.RplDataVal together with the loaded
                // record, so the link can depend on the current row.
                hyplink.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), ds);
                // With an image attribute the link shows the image and imagealt as a tooltip;
                // otherwise it shows styled InnerText.
                if (child.GetAttribute("image") != "")
                {
                    hyplink.ImageUrl = child.GetAttribute("image");
                    hyplink.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                }
                else
                {
                    hyplink.Text = LayUtil.RplTm(Application, child.InnerText);
                    hyplink.Font.Name = child.GetAttribute("font-family");
                    hyplink.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hyplink.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }

                hyplink.ID = "hl" + child.Name;
                hyplink.Style["Top"] = child.GetAttribute("top") + "px";
                hyplink.Style["Left"] = child.GetAttribute("left") + "px";
                hyplink.Style["Position"] = "absolute";
                ctrl.Controls.Add(hyplink);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hyplink.Focus();
                }
            }
            else if ((child.Name.Length >= 5)
                 && (child.Name.Substring(0, 5).ToLower() == "field"))
            {
                // Must be tested before the general field path because every "fieldc" name also
                // starts with "field". It is the only branch that builds a list from a named value
                // list.
                if ((child.Name.Length >= 6)
                    && (child.Name.Substring(0, 6).ToLower() == "fieldc"))
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string width = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                    {
                        width = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(width + "px");
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"),
                        child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // Drop-downs higher on the page get a larger z-index, so an open list covers
                    // controls below it. For example, top "120" gives 20000 - 120 = 19880, while a
                    // non-numeric top keeps 20000.
                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int ztop = 0;
                    if (int.TryParse(strTop, out ztop))
                    {
                        strZIndex = (20000 - ztop).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    bool bEmpty = false;
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }
                    // The values attribute names the list fetched by LibComboDA.GetSubItemList.
                    // SetDropDown may preselect a default item.
                    SetDropDown(dd, child.GetAttribute("values"), bEmpty);
                    // The stored value is applied after SetDropDown, so a saved value replaces any
                    // default selection.
                    if (val != "")
                    {
                        dd.SelectedValue = val;
                    }
                    ctrl.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // An element whose column has no known type gets no control at all, so
                    // GetUserInput later finds nothing and returns "".
                    String strTypeName = DataDesignDA.GetFieldType("priority", child.InnerText);
                    if (strTypeName == "")
                    {
                        continue;
                    }
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor txtEditor;
                        txtEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                        txtEditor.Content = val;
                        HtmlGenericControl divControl = new HtmlGenericControl("div");
                        divControl.Style["Top"] = child.GetAttribute("top") + "px";
                        divControl.Style["Left"] = child.GetAttribute("left") + "px";
                        divControl.Style["Position"] = "absolute";
                        divControl.Controls.Add(txtEditor);
                        ctrl.Controls.Add(divControl);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txtEditor.Focus();
                        }
                        // Skips the date and text box handling for this element.
                        continue;
                    }
                    if (strTypeName == "DateTime")
                    {
                        string width = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                        {
                            width = LayUtil.DatePickerDefWidth;
                        }

                        WebDatePicker objDate = new WebDatePicker();
                        objDate.Width = new Unit(width + "px");
                        objDate.ID = "datepicker" + child.Name;
                        // "g" shows and edits the value as a general date with short time.
                        objDate.DisplayModeFormat = "g";
                        objDate.EditModeFormat = "g";
                        objDate.Font.Name = child.GetAttribute("font-family");
                        objDate.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        objDate.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        objDate.Style["Top"] = child.GetAttribute("top") + "px";
                        objDate.Style["Left"] = child.GetAttribute("left") + "px";
                        objDate.Style["Position"] = "absolute";
                        objDate.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        if (val != "")
                        {
                            // DateTime.Parse uses the current culture and throws if the stored
                            // text cannot be parsed.
                            DateTime datVal = DateTime.Parse(val);
                            objDate.Value = datVal;
                        }
                        else
                        {
                            // When the record has no date, autopopulate="true" fills in the
                            // current server time; otherwise the picker is nullable and stays
                            // blank.
                            if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime datVal = DateTime.Now;                                
                                objDate.Value = datVal;
                            }
                            else
                            {
                                objDate.Nullable = true;
                                objDate.Value = null;
                            }
                        }
                        ctrl.Controls.Add(objDate);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            objDate.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            objDate.Focus();
                        }
                    }
                    else
                    {
                        TextBox txtBox = new TextBox();
                        txtBox.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            txtBox.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        txtBox.Style["Top"] = child.GetAttribute("top") + "px";
                        txtBox.Style["Left"] = child.GetAttribute("left") + "px";
                        txtBox.Style["Position"] = "absolute";
                        txtBox.Font.Name = child.GetAttribute("font-family");
                        txtBox.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txtBox.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        string width = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                        {
                            width = LayUtil.TextDefWidth;
                        }
                        txtBox.Width = new Unit(width + "px");
                        string strBoxHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strBoxHeight))
                        {
                            txtBox.TextMode = TextBoxMode.MultiLine;
                            // Here the height attribute is multiplied by 16, so "3" becomes 48px.
                            // The sys_ branches below use the height as pixels unchanged.
                            txtBox.Height = new Unit((Int32.Parse(strBoxHeight) * 16).ToString() + "px");
                        }
                        // Decimal columns are shown with two decimals, so "12.5" becomes "12.50"
                        // using the current culture; non-numeric text is left as it is.
                        if (strTypeName == "Decimal")
                        {
                            if (LayUtil.IsNumeric(val))
                            {
                                val = string.Format("{0:F2}", decimal.Parse(val));
                            }
                        }
                        txtBox.Text = val;

                        // Requires the column to be a key in htColSize; a missing key yields null
                        // and the ToString call throws.
                        string strMaxLen = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strMaxLen))
                        {
                            // If Int32.Parse rejects the size text, MaxLength simply stays unset.
                            try
                            {
                                txtBox.MaxLength = Int32.Parse(strMaxLen);
                            }
                            catch { }
                        }

                        ctrl.Controls.Add(txtBox);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txtBox.Focus();
                        }
                    }
                }

            }
            else if ((child.Name.Length >= 5)
                 && (child.Name.Substring(0, 5).ToLower() == "image"))
            {
                HtmlImage img = new HtmlImage();

                // The image source is the element's InnerText, not a record value.
                img.Src = child.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = child.GetAttribute("top") + "px";
                img.Style["Left"] = child.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    img.Width = Int32.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    img.Height = Int32.Parse(child.GetAttribute("height"));
                }
                ctrl.Controls.Add(img);
                if (child.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            else if ((child.Name.Length >= 5)
                && (child.Name.Substring(0, 5).ToLower() == "sys_b"))
            {
                // An element with hide="true" produces no button at all.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }
                // Only sys_button1 becomes the save button. Its Click handler is attached each
                // time the control is rebuilt, which is how the postback reaches
                // sys_button1_Click; any other sys_b element becomes a cancel button.
                if (child.Name == "sys_button1")
                {
                    System.Web.UI.WebControls.ImageButton btnSave = new System.Web.UI.WebControls.ImageButton();
                    btnSave.ImageUrl = child.GetAttribute("image");
                    btnSave.Click += new ImageClickEventHandler(this.sys_button1_Click);
                    btnSave.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnSave.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnSave.Style["cursor"] = "hand";
                    btnSave.Style["Top"] = child.GetAttribute("top") + "px";
                    btnSave.Style["Left"] = child.GetAttribute("left") + "px";
                    btnSave.Style["Position"] = "absolute";
                    ctrl.Controls.Add(btnSave);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        btnSave.Focus();
                    }
                }
                else
                {
                    System.Web.UI.WebControls.ImageButton btnCancel = new System.Web.UI.WebControls.ImageButton();
                    btnCancel.ImageUrl = child.GetAttribute("image");
                    // The cancel button posts straight to LibPriority.aspx, so CheckInput and
                    // SaveData never run for it.
                    btnCancel.PostBackUrl = "LibPriority.aspx";
                    btnCancel.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnCancel.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btnCancel.Style["cursor"] = "hand";
                    btnCancel.Style["Top"] = child.GetAttribute("top") + "px";
                    btnCancel.Style["Left"] = child.GetAttribute("left") + "px";
                    btnCancel.Style["Position"] = "absolute";
                    ctrl.Controls.Add(btnCancel);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        btnCancel.Focus();
                    }
                }
            }
            else if ((child.Name.Length >= 4)
                 && (child.Name.Substring(0, 4).ToLower() == "sys_"))
            {

                // Assignee columns get a text box plus a link that calls the page script
                // selectuser with the box's client ID.
                if (child.InnerText == "sys_autoresolve_assignto"
                    || child.InnerText == "sys_autores_assignto"
                    || child.InnerText == "sys_autoesc1_assignto"
                    || child.InnerText == "sys_autoesc2_assignto"
                    || child.InnerText == "sys_autoesc3_assignto")
                {
                    TextBox txtBox = new TextBox();
                    txtBox.Text = val;
                    txtBox.ID = "text" + child.Name;
                    string width = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                    {
                        width = LayUtil.TextDefWidth;
                    }
                    txtBox.Width = new Unit(width + "px");
                    txtBox.Font.Name = child.GetAttribute("font-family");
                    txtBox.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtBox.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    txtBox.Style["Top"] = child.GetAttribute("top") + "px";
                    txtBox.Style["Left"] = child.GetAttribute("left") + "px";
                    txtBox.Style["Position"] = "absolute";
                    string strBoxHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strBoxHeight))
                    {
                        txtBox.TextMode = TextBoxMode.MultiLine;
                        txtBox.Height = new Unit(strBoxHeight + "px");
                    }

                    string strMaxLen = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txtBox.MaxLength = Int32.Parse(strMaxLen);
                        }
                        catch { }
                    }

                    ctrl.Controls.Add(txtBox);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtBox.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtBox.Focus();
                    }

                    // The link must be built after the text box has been added to phCtrls so that
                    // txtBox.ClientID reflects its place in the page.
                    HyperLink hyplink = new HyperLink();
                    hyplink.NavigateUrl = "javascript:selectuser('"
                        + txtBox.ClientID + "','sys_requesttype_id');";
                    hyplink.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hyplink.ToolTip = "Select " + Application["appuserterm"];
                    hyplink.ID = "hl" + child.Name;
                    hyplink.Style["Top"] = child.GetAttribute("top") + "px";
                    // Places the link to the right of the box: left 100, width 150 and PixelSpace
                    // p give 250 + p pixels. Unlike elsewhere, left must be numeric here or
                    // Int32.Parse throws.
                    hyplink.Style["Left"] = (Int32.Parse(child.GetAttribute("left")) + Int32.Parse(width) + LayUtil.PixelSpace).ToString() + "px";
                    hyplink.Style["Position"] = "absolute";
                    ctrl.Controls.Add(hyplink);

                }
                else if (child.InnerText == "sys_autoresolve_assigntogroup"
                    || child.InnerText == "sys_autoesc1_assigntogroup"
                    || child.InnerText == "sys_autoesc2_assigntogroup"
                    || child.InnerText == "sys_autoesc3_assigntogroup"
                    || child.InnerText == "sys_autores_assigntogroup")
                {
                    // Group columns get the same layout as the assignee boxes, but the link calls
                    // selectanalgroup.
                    TextBox txtBox = new TextBox();
                    txtBox.Text = val;
                    txtBox.ID = "text" + child.Name;

                    string width = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                    {
                        width = LayUtil.TextDefWidth;
                    }
                    txtBox.Width = new Unit(width + "px");
                    txtBox.Font.Name = child.GetAttribute("font-family");
                    txtBox.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtBox.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // Browsers do not submit disabled inputs, so GetUserInput reads the Text the
                    // server set while rebuilding the controls.
                    txtBox.Enabled = false;
                    txtBox.Style["Top"] = child.GetAttribute("top") + "px";
                    txtBox.Style["Left"] = child.GetAttribute("left") + "px";
                    txtBox.Style["Position"] = "absolute";
                    string strBoxHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strBoxHeight))
                    {
                        txtBox.TextMode = TextBoxMode.MultiLine;
                        txtBox.Height = new Unit(strBoxHeight + "px");
                    }

                    string strMaxLen = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txtBox.MaxLength = Int32.Parse(strMaxLen);
                        }
                        catch { }
                    }

                    ctrl.Controls.Add(txtBox);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtBox.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtBox.Focus();
                    }

                    HyperLink hyplink = new HyperLink();
                    hyplink.NavigateUrl = "javascript:selectanalgroup('"
                        + txtBox.ClientID + "','sys_requesttype_id');";
                    hyplink.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hyplink.ToolTip = "Select " + Application["appuserterm"] + " Group";
                    hyplink.ID = "hl" + child.Name;
                    hyplink.Style["Top"] = child.GetAttribute("top") + "px";
                    hyplink.Style["Left"] = (Int32.Parse(child.GetAttribute("left")) + Int32.Parse(width) + LayUtil.PixelSpace).ToString() + "px";
                    hyplink.Style["Position"] = "absolute";
                    ctrl.Controls.Add(hyplink);
                }
                else if (child.InnerText == "sys_allowedit")
                {
                    // sys_allowedit is a fixed No/Yes list stored as "0"/"1" rather than a named
                    // value list.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string width = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                    {
                        width = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(width + "px");
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"),
                        child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int ztop = 0;
                    if (int.TryParse(strTop, out ztop))
                    {
                        strZIndex = (20000 - ztop).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    DropDownItem objItem;
                    objItem = new DropDownItem("No", "0");
                    dd.Items.Add(objItem);

                    objItem = new DropDownItem("Yes", "1");
                    dd.Items.Add(objItem);

                    // An empty value, as on a new record, selects "No".
                    if (val == "")
                    {
                        val = "0";
                    }
                    dd.SelectedValue = val;

                    ctrl.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (child.InnerText == "sys_escalate1emailassignee"
                    || child.InnerText == "sys_escalate2emailassignee"
                    || child.InnerText == "sys_escalate3emailassignee"
                    || child.InnerText == "sys_resolveemailassignee"
                    || child.InnerText == "sys_respondemailassignee")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string width = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                    {
                        width = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(width + "px");
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"),
                        child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int ztop = 0;
                    if (int.TryParse(strTop, out ztop))
                    {
                        strZIndex = (20000 - ztop).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    DropDownItem objItem;
                    objItem = new DropDownItem("No", "0");
                    dd.Items.Add(objItem);

                    objItem = new DropDownItem("Yes", "1");
                    dd.Items.Add(objItem);

                    if (val == "")
                    {
                        val = "0";
                    }
                    dd.SelectedValue = val;

                    ctrl.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // Any other sys_ column becomes an HTML editor or a text box. Unlike the field
                    // branch, there is no date picker here, and height is used as pixels
                    // unchanged.
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor txtEditor;
                        txtEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                        txtEditor.Content = val;
                        HtmlGenericControl divControl = new HtmlGenericControl("div");
                        divControl.Style["Top"] = child.GetAttribute("top") + "px";
                        divControl.Style["Left"] = child.GetAttribute("left") + "px";
                        divControl.Style["Position"] = "absolute";
                        divControl.Controls.Add(txtEditor);
                        ctrl.Controls.Add(divControl);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txtEditor.Focus();
                        }
                        continue;
                    }

                    TextBox txtBox = new TextBox();

                    txtBox.Text = val;
                    txtBox.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtBox.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string width = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                    {
                        width = LayUtil.TextDefWidth;
                    }
                    txtBox.Width = new Unit(width + "px");
                    txtBox.Style["Top"] = child.GetAttribute("top") + "px";
                    txtBox.Style["Left"] = child.GetAttribute("left") + "px";
                    txtBox.Style["Position"] = "absolute";
                    txtBox.Font.Name = child.GetAttribute("font-family");
                    txtBox.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtBox.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    string strBoxHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strBoxHeight))
                    {
                        txtBox.TextMode = TextBoxMode.MultiLine;
                        txtBox.Height = new Unit(strBoxHeight + "px");
                    }

                    // Same precondition as for field text boxes: the column must be a key in
                    // htColSize or ToString throws.
                    string strMaxLen = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txtBox.MaxLength = Int32.Parse(strMaxLen);
                        }
                        catch { }
                    }

                    ctrl.Controls.Add(txtBox);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtBox.Focus();
                    }
                }
            }
        }

        // Written after the loop so one style block holds the font CSS of every drop-down built
        // above.
        strCss.AppendLine("</style>");
        StyleArea.InnerHtml = strCss.ToString();
    }

    /// <summary>
    /// Only sets properties, so the message appears when the current response renders. Callers
    /// return false right after calling it so the page re-renders with the dialog open.
    /// </summary>
    private void ShowMsg(String strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Reads one element's submitted value by finding the control LoadCtrl created under the
    /// matching ID. It returns "" for element kinds that have no input (labels, readonly fields,
    /// links, images, buttons) and when the control is not found. The prefix tests and the list of
    /// drop-down sys_ columns must stay in step with LoadCtrl.
    /// </summary>
    private String GetUserInput(XmlElement child)
    {
        String val = "";
        Control ctrl;
        ctrl = this.phCtrls;

        if ((child.Name.Length >= 5)
                 && (child.Name.Substring(0, 5).ToLower() == "field"))
        {
            if ((child.Name.Length >= 6)
                && (child.Name.Substring(0, 6).ToLower() == "fieldc"))
            {
                WebDropDown dd;
                dd = (WebDropDown)ctrl.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    val = dd.SelectedValue;
                }
            }
            else
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    Telerik.Web.UI.RadEditor txtEditor;
                    txtEditor = (Telerik.Web.UI.RadEditor)ctrl.FindControl("html" + child.Name);
                    if (txtEditor != null)
                    {
                        val = txtEditor.Content;
                    }
                }
                else
                {
                    // The column type decides between the date picker and the text box, the same
                    // test LoadCtrl used when building them.
                    if (DataDesignDA.GetFieldType("priority", child.InnerText) == "DateTime")
                    {
                        WebDatePicker objDate;
                        objDate = (WebDatePicker)ctrl.FindControl("datepicker" + child.Name);
                        if (objDate != null)
                        {
                            // Returns the picker's displayed text, which GetInsCmd and GetUpdCmd
                            // later turn into a date with DateTime.Parse.
                            val = objDate.Text;
                        }
                    }
                    else
                    {
                        TextBox txtBox;
                        txtBox = (TextBox)ctrl.FindControl("text" + child.Name);
                        if (txtBox != null)
                        {
                            val = txtBox.Text;
                        }
                    }
                }
            }
        }
        else if ((child.Name.Length >= 4)
                 && (child.Name.Substring(0, 4).ToLower() == "sys_"))
        {
            // These columns were built as No/Yes drop-downs in LoadCtrl, so their value is the
            // selected "0" or "1".
            if (child.InnerText == "sys_escalate1emailassignee"
                || child.InnerText == "sys_escalate2emailassignee"
                || child.InnerText == "sys_escalate3emailassignee"
                || child.InnerText == "sys_resolveemailassignee"
                || child.InnerText == "sys_respondemailassignee"
                || child.InnerText == "sys_allowedit")
            {
                WebDropDown dd;
                dd = (WebDropDown)ctrl.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    val = dd.SelectedValue;
                }
            }
            else
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    Telerik.Web.UI.RadEditor txtEditor;
                    txtEditor = (Telerik.Web.UI.RadEditor)ctrl.FindControl("html" + child.Name);
                    if (txtEditor != null)
                    {
                        val = txtEditor.Content;
                    }
                }
                else
                {
                    TextBox txtBox;
                    txtBox = (TextBox)ctrl.FindControl("text" + child.Name);
                    if (txtBox != null)
                    {
                        val = txtBox.Text;
                    }
                }
            }
        }

        return val;
    }

    /// <summary>
    /// Validates every element in document order and stops at the first failure after showing a
    /// message. As a side effect it sets strNewPK, which SaveData needs, so it must run first. A
    /// form with no root element passes.
    /// </summary>
    private Boolean CheckInput()
    {
        if (xmlForm.DocumentElement == null) return true;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            String val = GetUserInput(child);
            String strFldName = "";
            // Messages name the field by its caption attribute when one is present, otherwise by
            // its column name.
            if (!string.IsNullOrEmpty(child.GetAttribute("caption")))
            {
                strFldName = child.GetAttribute("caption");
            }
            else
            {
                strFldName = child.InnerText;
            }
            // Checks the key. If the trimmed input equals the trimmed stored key, for example "P1
            // " against "P1", there is no existence check. A different key such as "P2" is
            // rejected if LibPriorityDA.CheckExistPri finds it already present.
            if (child.InnerText == "sys_priority_id")
            {
                strNewPK = val;
                if (!LayUtil.IsValidName(strNewPK))
                {
                    ShowMsg(Application["apppriorityterm"] + " name can only consist of Characters and Numbers.");
                    return false;
                }
                // info the same as orginal PK? if no, need to chk if primary key exist
                String strPKOld = "";
                if (ViewState["sys_priority_id"] != null)
                {
                    strPKOld = ViewState["sys_priority_id"].ToString();
                }
                if (strPKOld.Trim() != val.Trim())
                {
                    if (LibPriorityDA.CheckExistPri(val))
                    {
                        ShowMsg("You already have this " + Application["apppriorityterm"] + " established.");
                        return false;
                    }
                }
            }

            // && binds tighter than ||, so this reads (starts with "sys_field") or (starts with
            // "field"). Unlike LoadCtrl, the comparison here is case-sensitive.
            if ((child.Name.Length >= 9)
                && (child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5)
                && (child.Name.Substring(0, 5) == "field"))
            {
                // Columns missing from the table metadata skip all checks below, including
                // userreq.
                if (htCols[child.InnerText] == null)
                {
                    continue;
                }
                String strType = htCols[child.InnerText].ToString();
                if (strType == "Integer")
                {
                    if (val != "")
                    {
                        // sys_field1 is exempt from the integer checks.
                        if (child.Name != "sys_field1")
                        {
                            if (!LayUtil.IsNumeric(val))
                            {
                                ShowMsg("You must enter a numeric value in the \""
                           + strFldName + "\" field.");
                                return false;
                            }
                            Int32 intVal;
                            // Values must fit a 16-bit range: "40000" and "-40000" fail, "-5"
                            // passes. Text that Int32.TryParse rejects fails here too.
                            if (!Int32.TryParse(val, out intVal) || (intVal > Int16.MaxValue) || (intVal < Int16.MinValue))
                            {
                                ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \""
                                    + strFldName + "\" field.");
                                return false;
                            }
                        }
                    }
                }
                else if (strType == "Decimal")
                {
                    if (val != "")
                    {
                        if (!LayUtil.IsNumeric(val))
                        {
                            ShowMsg("You must enter a numeric value in the \""
                                + strFldName + "\" field.");
                            return false;
                        }

                    }
                }
                else if (strType == "DateTime")
                {
                }
                else if (strType == "Text")
                {
                    String strMaxLen = "";
                    if (htColSize[child.InnerText] != null)
                    {
                        strMaxLen = htColSize[child.InnerText].ToString();
                    }
                    if (strMaxLen != "" && LayUtil.IsNumeric(strMaxLen))
                    {
                        // Counts characters: with size "50", a 51-character value is rejected.
                        if (val.Length > Int32.Parse(strMaxLen))
                        {
                            ShowMsg("You can only enter a maximum of " + strMaxLen
                                + " characters in the \"" + strFldName + "\" field.");
                            return false;
                        }
                    }
                }

                // The required check runs only after the type checks pass, so a value that is both
                // empty and required gets this message.
                if (child.GetAttribute("userreq") == "true")
                {
                    if (val == "")
                    {
                        ShowMsg("You must enter a value in the \""
                       + strFldName + "\" field.");
                        return false;
                    }
                }
            }
        }
        return true;
    }

    private SqlCommand GetInsCmd()
    {
        SqlCommand objCmd = new SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;
        SqlParameter objParam;

        String strSQL;
        Boolean bFirst = true;
        strSQL = "INSERT INTO priority (";
        String strSQL2 = " VALUES(";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            String val = GetUserInput(child);
            if ((child.Name.Length >= 9)
                && (child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5)
                && (child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSQL = strSQL + ",";
                    strSQL2 = strSQL2 + ",";
                }
                bFirst = false;
                strSQL = strSQL + child.InnerText;
                if (val == "")
                {
                    strSQL2 = strSQL2 + "NULL";
                }
                else
                {
                    strSQL2 = strSQL2 + "@" + child.Name;
                    objParam = new SqlParameter();
                    objParam.ParameterName = "@" + child.Name;
                    objParam.Direction = ParameterDirection.Input;
                    // A parsed date equal to DateTime.MinValue is stored as NULL; text that cannot
                    // be parsed throws.
                    if (DataDesignDA.GetFieldType("priority", child.InnerText) == "DateTime")
                    {
                        DateTime dat = DateTime.Parse(val);
                        if (dat > DateTime.MinValue)
                        {
                            objParam.Value = dat;
                        }
                        else
                        {
                            objParam.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Non-date values are passed through LayUtil.RplTm and bound as strings.
                        objParam.Value = LayUtil.RplTm(Application, val);
                    }
                    objCmd.Parameters.Add(objParam);
                }
            }
        }

        // When an existing key is being renamed, the new row takes the old row's
        // sys_priority_order, or 0 if that row is not found. A brand-new record is appended after
        // all rows, so 4 existing rows give 5.
        Int32 orderval = 0;
        strSQL = strSQL + ",sys_priority_order";
        strSQL2 = strSQL2 + ",@sys_priority_order";
        //Get order nbr. -- add to the last
        DataSet ds;
        // Convert.ToString turns a null ViewState entry into "", so a missing key counts as a new
        // record.
        if (!string.IsNullOrEmpty(System.Convert.ToString(ViewState["sys_priority_id"])))
        {
            //get priority information
            ds = LibPriorityDA.GetPriorityInfo(ViewState["sys_priority_id"].ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                orderval = System.Convert.ToInt32(ds.Tables[0].Rows[0]["sys_priority_order"]);
        }
        else
        {
            //get all priority information
            ds = LibPriorityDA.GetPriorityInfo("");
            if (ds != null && ds.Tables.Count > 0)
                orderval = ds.Tables[0].Rows.Count + 1;
        }
        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_priority_order";
        objParam.Direction = ParameterDirection.Input;
        objParam.DbType = DbType.Int32;
        objParam.Value = orderval;
        objCmd.Parameters.Add(objParam);
        // end of order nbr.-- add to the last        

        strSQL = strSQL + ")" + strSQL2 + ")";
        objCmd.CommandText = strSQL;

        return objCmd;

    }

    /// <summary>
    /// Builds an UPDATE over the same sys_field/field elements as GetInsCmd, setting empty values
    /// to NULL. The key element is skipped, so the key column keeps its value. SaveData calls this
    /// only when the key is unchanged.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand objCmd = new SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;
        SqlParameter objParam;

        String strSQL;
        Boolean bFirst = true;
        strSQL = "UPDATE priority SET ";
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.InnerText == "sys_priority_id")
            {
                continue;
            }
            String val = GetUserInput(child);
            if ((child.Name.Length >= 9)
                && (child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5)
                && (child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSQL = strSQL + ",";
                }
                bFirst = false;
                if (val == "")
                {
                    strSQL = strSQL + child.InnerText + "=NULL";
                }
                else
                {
                    // Column names are bracketed here, and each value is bound to a parameter
                    // named after its element.
                    strSQL = strSQL + "[" + child.InnerText + "]=@" + child.Name;
                    objParam = new SqlParameter();
                    objParam.ParameterName = "@" + child.Name;
                    objParam.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                    {
                        DateTime dat = DateTime.Parse(val);
                        if (dat > DateTime.MinValue)
                        {
                            objParam.Value = dat;
                        }
                        else
                        {
                            objParam.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        objParam.Value = LayUtil.RplTm(Application, val);
                    }
                    objCmd.Parameters.Add(objParam);
                }
            }
        }

        // The WHERE clause uses the key from ViewState, the one the record was loaded with.
        strSQL = strSQL + " WHERE sys_priority_id=@sys_priority_id";

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_priority_id";
        objParam.Direction = ParameterDirection.Input;
        // Requires a non-null ViewState key, which SaveData guarantees by calling this only when
        // the old key is non-empty.
        objParam.Value = ViewState["sys_priority_id"].ToString();
        objCmd.Parameters.Add(objParam);

        objCmd.CommandText = strSQL;

        return objCmd;
    }

    /// <summary>
    /// Chooses the write from the old and new keys. An empty old key means insert. Old "High" with
    /// new "High" means update. Old "High" with new "Urgent" inserts an Urgent row, moves
    /// dependants from High to Urgent, then deletes High. It relies on strNewPK set by CheckInput
    /// earlier in the same request.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand objCmd;

        String strPKOld = "";
        bool bRes;

        if (ViewState["sys_priority_id"] != null)
        {
            strPKOld = ViewState["sys_priority_id"].ToString();
        }

        if (strPKOld == "")
        {
            objCmd = GetInsCmd();
            return LayUtilDA.RunSqlCmd(objCmd);
        }
        else
        {
            // Trimmed comparison, matching the one CheckInput used before deciding whether to
            // check for an existing key.
            if (strPKOld.Trim() == strNewPK.Trim())
            {
                objCmd = GetUpdCmd();
                return LayUtilDA.RunSqlCmd(objCmd);
            }
            else
            {
                // Inserting first means the new key exists before dependants are moved to it, and
                // the old row is deleted only after that move succeeds.
                objCmd = GetInsCmd();
                bRes = LayUtilDA.RunSqlCmd(objCmd);
                if (!bRes)
                    return false;

                // The old row stays while the references could not be moved to the new one.
                if (!LibPriorityDA.UpdateDependant(strPKOld, strNewPK))
                    return false;
                LibPriorityDA.DelPriority(strPKOld);

                // Returns the insert result; the delete's outcome does not change it.
                return bRes;
            }
        }

    }

    /// <summary>
    /// Validates first, and on failure the page re-renders with the CheckInput message. On a
    /// successful save Response.Redirect ends the response and returns to LibPriority.aspx.
    /// </summary>
    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (!CheckInput())
        {
            return;
        }
        if (SaveData())
        {
            Response.Redirect("LibPriority.aspx");
        }
    }

    /// <summary>
    /// Always adds a blank first item, then one item per list row with the listitem text as both
    /// text and value. For a new record, each row with a non-empty isdefault selects itself, so the
    /// last such row wins. Reading ViewState requires the key to be non-null.
    /// </summary>
    private void SetDropDown(WebDropDown dd, String strList, Boolean bEmpty)
    {
        DataSet objDS = LibComboDA.GetSubItemList(strList);
        DropDownItem objItem;

        objItem = new DropDownItem("", "");
        dd.Items.Add(objItem);

        if (objDS != null && objDS.Tables.Count > 0)
        {
            foreach (DataRow row in objDS.Tables[0].Rows)
            {
                objItem = new DropDownItem(row["listitem"].ToString(),
                    row["listitem"].ToString());
                dd.Items.Add(objItem);
                if (ViewState["sys_priority_id"].ToString() == "")
                {
                    if (row["isdefault"].ToString() != "")
                    {
                        dd.SelectedValue = row["listitem"].ToString();
                    }
                }
            }
            if (ViewState["sys_priority_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    /// <summary>
    /// Returns a column of the loaded row as a string. With no row it returns new-record defaults:
    /// the key shows "New " plus the priority term, the six resolve/escalate duration fields show
    /// "0", and everything else shows "". For example, "sys_resolvedays" with no row gives "0".
    /// </summary>
    public String GetValue(String strField)
    {
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            //new item   
            string rtnval = "";
            switch (strField)
            {
                case "sys_priority_id":
                    rtnval = "New " + Application["apppriorityterm"];
                    break;
                case "sys_resolvedays":
                case "sys_resolvehours":
                case "sys_resolvemins":
                case "sys_escalatedays":
                case "sys_escalatehours":
                case "sys_escalatemins":
                    rtnval = "0";
                    break;
                default:
                    rtnval = "";
                    break;
            }
            return rtnval;
        }
        try
        {
            // DBNull converts to "", and a column name not in the result throws, which the catch
            // turns into "".
            return ds.Tables[0].Rows[0][strField].ToString();
        }
        catch
        {
            return "";
        }
    }
}
