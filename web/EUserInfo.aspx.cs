/*
 * Builds and saves a form for creating or editing one row of the euser table, with the layout read
 * from the registerenduser form XML. On every request MyInit loads the current user's row (keyed
 * by the session user kept in ViewState) and the euser column types and sizes. LoadCtrl then
 * rebuilds absolutely positioned controls from the XML elements and emits a client script of
 * control IDs plus drop-down font CSS. When the save button posts back, GetUserInput reads each
 * control back by the ID prefix LoadCtrl gave it, CheckInput validates against the column
 * metadata, and SaveData inserts or updates before the click handler redirects. An empty ViewState
 * username marks the new-user path throughout.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using Telerik.Web;
using Telerik.Web.UI;
using Infragistics.Web.UI;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class EUserInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public string strBackImg = "";
    /// <summary>
    /// Layout loaded from the registerenduser form XML on every request. Each child element
    /// describes one control. Its name prefix (label, hyperlink, field, fieldc, image, sys_b, sys_)
    /// picks the branch in LoadCtrl and GetUserInput, and its inner text names the euser column.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Trimmed username accepted by CheckInput. SaveData uses it as the key of a new row and as the
    /// new session user, so it holds a value only after CheckInput has run in the same postback.
    /// </summary>
    public string strNewPK = "";
    /// <summary>
    /// The euser row being edited, reloaded by LoadVal on every request. GetValue reads only its
    /// first row, and an empty result makes the form behave as a new registration.
    /// </summary>
    public DataSet dsOldValue;
    /// <summary>
    /// Maps each euser column name to its type string. CheckInput uses it to choose numeric, date
    /// or length checks, and it skips fields whose column is absent from the map.
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Maps each euser column name to its size string. LoadCtrl turns it into a text box MaxLength,
    /// and CheckInput uses it as the character limit for Text columns.
    /// </summary>
    public Hashtable htColSize;
    public System.Collections.Hashtable htCtrl = null;
    /// <summary>
    /// Maps a column name (element inner text) to the first XML element name bound to it, so the
    /// GetUserInput helpers can rebuild the control ID. For example, column phone in element field4
    /// gives the text box ID textfield4.
    /// </summary>
    public Hashtable htChildName;

    /// <summary>
    /// Receives the generated client script declaring arrCtrlID, arrClientID, arrCtrlType and
    /// ctrlno.
    /// </summary>
    protected Literal txtArray;
    protected ScriptManager ScriptManager1;
    protected PlaceHolder phCtrls;
    protected Label lbMsg;
    protected WebDialogWindow dialogMsg;
    /// <summary>
    /// Hidden copies of the site and client values, filled only on the first load. GetUserInput and
    /// GetUserInputText return these instead of the visible read-only boxes, so they are what gets
    /// validated and saved.
    /// </summary>
    protected TextBox sys_siteidH;
    protected TextBox sys_eclient_idH;
    protected WebDialogWindow dialogHidden;
    /// <summary>
    /// Receives the style block holding the per-drop-down font rules built in LoadCtrl.
    /// </summary>
    protected HtmlGenericControl StyleArea;
    protected HtmlForm form1;

    private void Page_Init()
    {
    }

    /// <summary>
    /// The self-maintenance setting is checked only on the first GET. MyInit runs on every request,
    /// postbacks included, because the form controls are created in code. They must exist again
    /// before ASP.NET can restore their posted values and raise sys_button1_Click.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Any value other than the exact string true ends the response here, so nothing else
            // is rendered.
            if (SysDA.GetSettingValue("appallowenduserselfmaint", this.Application) != "true")
            {
                Response.End();
                return;
            }
            // SaveQueryStr must run before MyInit: it resets the username slot to empty, and
            // MyInit then refills it from the session.
            SaveQueryStr();
            // The message dialog starts hidden; ShowMsg is what opens it.
            this.dialogMsg.WindowState = DialogWindowState.Hidden;
            LayUtil.SetFont(this.dialogMsg, this.Application);
        }
        MyInit();
    }
    /// <summary>
    /// Keeps the form, brand and pwdprompt query values in ViewState so they survive postbacks.
    /// Form and brand are passed on by the redirect after a new registration.
    /// </summary>
    private void SaveQueryStr()
    {
        this.ViewState["sys_eusername"] = "";
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        this.ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        this.ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
    }

    /// <summary>
    /// Order matters here. The user key is set before LoadVal queries the row. htCols and htColSize
    /// are filled before LoadCtrl, which reads htColSize for every text box it builds.
    /// </summary>
    private void MyInit()
    {
        string strFormName = "";
        // A logged-in user edits their own row. Without a session user the slot stays empty and
        // the page works in new-user mode.
        if (Session["User"] != null && Session["User"].ToString() != "")
        {
            this.ViewState["sys_eusername"] = Session["User"].ToString();
        }
        xmlForm = FormXMLUtil.LoadFormXML("registerenduser");
        LoadVal();

        string strTableName = "euser";

        htCols = new Hashtable();
        htColSize = new Hashtable();
        // Column metadata for euser gives ColName, ColType and ColSize per row. A null or
        // table-less result leaves both maps empty.
        DataSet dsTblCol = DataDesignDA.GetTblCol(strTableName);
        if (dsTblCol != null && dsTblCol.Tables.Count > 0)
        {
            // Column names must be unique in this result, since Hashtable.Add throws on a
            // duplicate key.
            foreach (DataRow row in dsTblCol.Tables[0].Rows)
            {
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }
        
        LoadCtrl();
        LayUtil.SetFont(this.dialogMsg, this.Application);
    }
    /// <summary>
    /// Loads the current user's euser row into dsOldValue. It returns early and leaves dsOldValue
    /// untouched when the form XML has no root element.
    /// </summary>
    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null) return;

        string strTableName = "euser";

        string strSQL = "SELECT [" + strTableName + "].* ";
        strSQL += " FROM [" + strTableName + "]";
        // Without a username the filter compares against Null. GetValue treats any empty result as
        // the new-user case and returns its defaults.
        if (this.ViewState["sys_eusername"] == null || this.ViewState["sys_eusername"].ToString() == "")
        {
            strSQL += " WHERE sys_eusername = Null";
        }
        else
        {
            // Single quotes are doubled before the name is embedded, so ab'c becomes 'ab''c' in
            // the WHERE clause.
            strSQL += " WHERE sys_eusername='" + this.ViewState["sys_eusername"].ToString().Replace("'", "''") + "'";
        }
        dsOldValue = LayUtilDA.GetDSSQL(strSQL);
    }
    private void SetCtrlAtt(Control ctrl)
    {
    }
    /// <summary>
    /// Walks the form XML once and creates one absolutely positioned control per element under
    /// phCtrls, using its top, left, font and colour attributes, with values filled from GetValue.
    /// Along the way it fills htChildName, registers editable controls in three parallel client
    /// arrays indexed by i, and gathers drop-down font CSS; the script and CSS are written out
    /// after the loop.
    /// </summary>
    private void LoadCtrl()
    {
        Control ctrlParent = phCtrls;
        htChildName = new Hashtable();

        StringBuilder strCtrlArray = new StringBuilder();
        strCtrlArray.Append("var arrCtrlID = new Array();");
        strCtrlArray.Append("var arrClientID = new Array();");
        strCtrlArray.Append("var arrCtrlType = new Array();");
        // Counts the client-array entries. Only registered controls advance it, so its final value
        // becomes ctrlno.
        int i = 0;
        StringBuilder strCss = new StringBuilder("<style type=\"text/css\">");

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // These prefix tests lower-case the element name, so Field1 or SYS_x match as well.
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
                || (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                // The first element wins when two elements name the same column.
                if (htChildName[child.InnerText] == null)
                {
                    htChildName.Add(child.InnerText, child.Name);
                }
            }
            // The value comes from the loaded row, or from the new-user defaults in GetValue.
            string val = GetValue(child.InnerText);
            // The hidden site and client values are seeded only on the first load. On postbacks
            // they keep whatever the browser sent back.
            if (!IsPostBack)
            {
                string fieldName = child.InnerText;
                if (fieldName == "sys_siteid")
                {
                    sys_siteidH.Text = val;
                }
                else if (fieldName == "sys_eclient_id")
                {
                    sys_eclient_idH.Text = val;
                }
            }
            // Branch order matters. sys_b elements are caught before the general sys_ branch, and
            // only names that reach the final else are treated as sys_ fields.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(this.Application, child.InnerText);
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }
                ctrlParent.Controls.Add(lb);

                // A tabindex of exactly 1 gives initial focus. If several elements have it, the
                // last Focus call made in the loop decides.
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hlParent = new HyperLink();
                hlParent.Target = child.GetAttribute("target");
                hlParent.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), dsOldValue);

                if (child.GetAttribute("image") != "")
                {
                    hlParent.ImageUrl = child.GetAttribute("image");
                    hlParent.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                }
                else
                {
                    hlParent.Text = LayUtil.RplTm(Application, child.InnerText);
                    hlParent.Font.Name = child.GetAttribute("font-family");
                    hlParent.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hlParent.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }
                hlParent.ID = "hl" + child.Name;
                // TabIndex is set only when the attribute is numeric; otherwise the control keeps
                // the default tab order.
                if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                {
                    hlParent.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                }
                hlParent.Style["Top"] = child.GetAttribute("top") + "px";
                hlParent.Style["Left"] = child.GetAttribute("left") + "px";
                hlParent.Style["Position"] = "absolute";

                ctrlParent.Controls.Add(hlParent);

                if (child.GetAttribute("tabindex") == "1")
                {
                    hlParent.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                // fieldc elements become list-backed drop-downs. Other field elements become an
                // HTML editor, a date picker or a text box, depending on the attribute and the
                // column type.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strWidth = child.GetAttribute("width");
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");
                    // Each drop-down's font rule from LayUtil.GetDropDownFontCss is appended to
                    // the shared style block written out after the loop.
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // The z-index falls as top grows, so a drop-down placed higher on the page
                    // stacks above those below it. Top 120 gives 19880 and top 300 gives 19700; a
                    // non-integer top keeps 20000.
                    string szzi = "20000";
                    string stopv = child.GetAttribute("top");
                    int itop = 0;
                    if (int.TryParse(stopv, out itop))
                    {
                        szzi = (20000 - itop).ToString();
                    }
                    dd.Style["Z-Index"] = szzi;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    dd.DisplayMode = DropDownDisplayMode.DropDownList;

                    bool bEmpty = false;
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }
                    SetDropDown(dd, child.GetAttribute("values"), bEmpty);

                    // A stored value replaces whatever default SetDropDown selected. An empty
                    // stored value leaves that default in place.
                    if (val != "")
                    {
                        dd.SelectedValue = val;
                    }
                    ctrlParent.Controls.Add(dd);

                    // Adds entry i to the three client arrays: column name, rendered client ID and
                    // control kind. For example, arrCtrlID[0]='dept';arrClientID[0]=the
                    // drop-down's ClientID;arrCtrlType[0]='DD';. ClientID is read after the
                    // control joins phCtrls, so it carries the naming-container prefix.
                    strCtrlArray.Append("arrCtrlID[");
                    strCtrlArray.Append(i.ToString());
                    strCtrlArray.Append("]='");
                    strCtrlArray.Append(child.InnerText);
                    strCtrlArray.Append("';");
                    strCtrlArray.Append("arrClientID[");
                    strCtrlArray.Append(i.ToString());
                    strCtrlArray.Append("]='");
                    strCtrlArray.Append(dd.ClientID);
                    strCtrlArray.Append("';");
                    strCtrlArray.Append("arrCtrlType[");
                    strCtrlArray.Append(i.ToString());
                    strCtrlArray.Append("]='");
                    strCtrlArray.Append("DD");
                    strCtrlArray.Append("';");
                    i++;

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // An empty type means the column is not known for euser. The element is
                    // skipped, with no control and no array entry.
                    string strType = DataDesignDA.GetFieldType("euser", child.InnerText);
                    if (strType == "")
                    {
                        continue;
                    }

                    // Position styles go on a wrapping div; the editor itself is built by
                    // LayUtil.CreateHTMLEditor from the element and registered with kind HTML.
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor re = LayUtil.CreateHTMLEditor(this.Page, child);
                        re.Content = val;
                        HtmlGenericControl phHtmlEditor = new HtmlGenericControl("div");
                        phHtmlEditor.Style["Top"] = child.GetAttribute("top") + "px";
                        phHtmlEditor.Style["Left"] = child.GetAttribute("left") + "px";
                        phHtmlEditor.Style["Position"] = "absolute";
                        phHtmlEditor.Controls.Add(re);

                        ctrlParent.Controls.Add(phHtmlEditor);

                        strCtrlArray.Append("arrCtrlID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(child.InnerText);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrClientID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(re.ClientID);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrCtrlType[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append("HTML");
                        strCtrlArray.Append("';");
                        i++;

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            re.Focus();
                        }
                    }
                    else if (strType == "DateTime")
                    {
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker dp = new WebDatePicker();
                        dp.Width = new Unit(strWidth + "px");
                        dp.ID = "datepicker" + child.Name;
                        // Format g is the .NET general date and time pattern, used for both
                        // display and edit. The picker's Text is later parsed back by CheckInput
                        // and the command builders.
                        dp.DisplayModeFormat = "g";
                        dp.EditModeFormat = "g";
                        dp.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseOver;
                        dp.Font.Name = child.GetAttribute("font-family");
                        dp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dp.Style["Top"] = child.GetAttribute("top") + "px";
                        dp.Style["Left"] = child.GetAttribute("left") + "px";
                        dp.Style["Position"] = "absolute";

                        dp.CalendarAnimation.SlideOpenDirection = SlideDirection.TopRight;

                        // A stored value is parsed with DateTime.Parse under the current culture.
                        // With no stored value, autopopulate=true fills in the current server
                        // time; otherwise the picker is made nullable and left empty.
                        if (val != "")
                        {
                            DateTime t = DateTime.Parse(val);
                            dp.Value = t;
                        }
                        else
                        {
                            if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime t = System.DateTime.Now;
                                dp.Value = t;
                            }
                            else
                            {
                                dp.Nullable = true;
                                dp.Value = null;
                            }
                        }
                        // Date pickers are not added to the client arrays, so i does not advance
                        // in this branch.
                        ctrlParent.Controls.Add(dp);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            dp.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            dp.Focus();
                        }
                    }
                    else
                    {
                        TextBox tb = new TextBox();
                        tb.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");

                        string strHeight = child.GetAttribute("height");
                        // Any numeric height turns the box into a multi-line text area of that
                        // height.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }

                        // Decimal values are shown with two decimals, so 12.5 becomes 12.50.
                        // Non-numeric stored text is shown unchanged.
                        if (strType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(val))
                            {
                                val = string.Format("{0:F2}", decimal.Parse(val));
                            }
                        }
                        tb.Text = val;

                        // Expects htColSize to hold the column. A numeric-looking size that does
                        // not fit an int falls into the empty catch and leaves MaxLength unset.
                        string strLen = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                tb.MaxLength = int.Parse(strLen);
                            }
                            catch { }
                        }

                        ctrlParent.Controls.Add(tb);

                        strCtrlArray.Append("arrCtrlID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(child.InnerText);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrClientID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(tb.ClientID);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrCtrlType[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append("TEXTBOX");
                        strCtrlArray.Append("';");
                        i++;

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage imgCtrl = new HtmlImage();
                imgCtrl.Src = child.InnerText;
                imgCtrl.Border = 0;
                imgCtrl.Style["Cursor"] = "auto !important";
                imgCtrl.Style["Top"] = child.GetAttribute("top") + "px";
                imgCtrl.Style["Left"] = child.GetAttribute("left") + "px";
                imgCtrl.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    imgCtrl.Width = Int32.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    imgCtrl.Height = Int32.Parse(child.GetAttribute("height"));
                }
                ctrlParent.Controls.Add(imgCtrl);

                if (child.GetAttribute("tabindex") == "1")
                {
                    imgCtrl.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                if (child.Name == "sys_button1")
                {
                    ImageButton imgbtnparent = new ImageButton();
                    imgbtnparent.ImageUrl = child.GetAttribute("image");
                    // The handler is attached on every request because the button is rebuilt each
                    // time. Without it the postback click would not be raised.
                    imgbtnparent.Click += new System.Web.UI.ImageClickEventHandler(this.sys_button1_Click);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtnparent.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    imgbtnparent.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtnparent.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtnparent.Style["cursor"] = "hand";
                    imgbtnparent.Style["Top"] = child.GetAttribute("top") + "px";
                    imgbtnparent.Style["Left"] = child.GetAttribute("left") + "px";
                    imgbtnparent.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(imgbtnparent);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtnparent.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgbtnparent.Focus();
                    }
                }
                else
                {
                    HyperLink hlParent = new HyperLink();
                    hlParent.NavigateUrl = GetListURL();
                    // Without a session user the link opens in the top-level window.
                    if (Session["User"] == null || Session["User"].ToString() == "")
                    {
                        hlParent.Target = "_top";
                    }
                    if (child.GetAttribute("image") != "")
                    {
                        hlParent.ImageUrl = child.GetAttribute("image");
                        hlParent.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    }
                    else
                    {
                        hlParent.Text = LayUtil.RplTm(Application, child.InnerText);
                        hlParent.Font.Name = child.GetAttribute("font-family");
                        hlParent.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        hlParent.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    }
                    hlParent.ID = "hl" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        hlParent.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    hlParent.Style["Top"] = child.GetAttribute("top") + "px";
                    hlParent.Style["Left"] = child.GetAttribute("left") + "px";
                    hlParent.Style["Position"] = "absolute";

                    ctrlParent.Controls.Add(hlParent);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        hlParent.Focus();
                    }
                }
            }
            else
            {
                // Fields prefixed sys_ are told apart by their column name (inner text). Each
                // named system column gets its own control, and any other column becomes an editor
                // or a text box.
                if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    if (child.InnerText == "sys_eusername")
                    {
                        TextBox tb = new TextBox();
                        tb.Text = val;
                        tb.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        // When editing an existing user the name box is read-only. GetUpdCmd also
                        // leaves the name column out and keys the update on the ViewState name, so
                        // the username cannot change on edit. New users can type one. This box is
                        // not registered in the client arrays.
                        if (this.ViewState["sys_eusername"].ToString() != "")
                        {
                            tb.ReadOnly = true;
                        }
                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }

                        string strLen = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                tb.MaxLength = int.Parse(strLen);
                            }
                            catch { }
                        }
                        ctrlParent.Controls.Add(tb);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                    else if (child.InnerText == "sys_eclient_id")
                    {
                        TextBox tb = new TextBox();
                        tb.Text = val;
                        tb.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        // Read-only in the browser; the value is chosen through the select icon.
                        tb.ReadOnly = true;
                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }

                        string strLen = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                tb.MaxLength = int.Parse(strLen);
                            }
                            catch { }
                        }
                        ctrlParent.Controls.Add(tb);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }

                        strCtrlArray.Append("arrCtrlID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(child.InnerText);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrClientID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(tb.ClientID);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrCtrlType[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append("TEXTBOX");
                        strCtrlArray.Append("';");
                        i++;

                        HyperLink hlparent = new HyperLink();
                        // The javascript link passes this box's client ID to the page script
                        // function selectdept.
                        hlparent.NavigateUrl = "javascript:selectdept('" + tb.ClientID + "');";
                        hlparent.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlparent.ToolTip = "Select " + this.Application["appeclientterm"];
                        hlparent.ID = "hl" + child.Name + "selecteclient";
                        hlparent.Style["Top"] = child.GetAttribute("top") + "px";
                        // The icon sits just right of the box at left + width +
                        // LayUtil.PixelSpace. For example, left 100 and width 150 give 250 plus
                        // PixelSpace. The left attribute must parse as an int here.
                        hlparent.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        hlparent.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(hlparent);
                    }
                    else if (child.InnerText == "sys_siteid")
                    {
                        TextBox tb = new TextBox();
                        tb.Text = val;
                        tb.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        tb.ReadOnly = true;
                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }

                        ctrlParent.Controls.Add(tb);

                        string strLen = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                tb.MaxLength = int.Parse(strLen);
                            }
                            catch { }
                        }

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }

                        strCtrlArray.Append("arrCtrlID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(child.InnerText);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrClientID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(tb.ClientID);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrCtrlType[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append("TEXTBOX");
                        strCtrlArray.Append("';");
                        i++;

                        HyperLink hlparent = new HyperLink();
                        hlparent.NavigateUrl = "javascript:selectsite('" + tb.ClientID + "');";
                        hlparent.ImageUrl = "Application_Images/16x16/select_16px.png";
                        // The tooltip is the word Select followed by the appsiteterm application
                        // value.
                        hlparent.ToolTip = "Select " + this.Application["appsiteterm"];
                        hlparent.ID = "hl" + child.Name + "selsite";
                        hlparent.Style["Top"] = child.GetAttribute("top") + "px";
                        hlparent.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        hlparent.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(hlparent);
                    }
                    else if (child.InnerText == "sys_dateformat")
                    {
                        WebDropDown dd = new WebDropDown();
                        dd.ID = "dd" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DDDefWidth;
                        }
                        dd.Width = new Unit(strWidth + "px");
                        strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                        dd.DisplayMode = DropDownDisplayMode.DropDownList;

                        dd.Style["Top"] = child.GetAttribute("top") + "px";
                        dd.Style["Left"] = child.GetAttribute("left") + "px";
                        dd.Style["Position"] = "absolute";
                        string szzi = "20000";
                        string stopv = child.GetAttribute("top");
                        int itop = 0;
                        if (int.TryParse(stopv, out itop))
                        {
                            szzi = (20000 - itop).ToString();
                        }
                        dd.Style["Z-Index"] = szzi;

                        dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        dd.DropDownContainerHeight = new Unit("0px");

                        dd.Font.Name = child.GetAttribute("font-family");
                        dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dd.DisplayMode = DropDownDisplayMode.DropDownList;

                        // Item values 0 to 6 are the codes stored in sys_dateformat.
                        // sys_button1_Click maps the same codes back to format strings, so the two
                        // lists must stay in step; 0 means the server default.
                        DropDownItem ddi = new DropDownItem("Default - Server Format", "0");
                        dd.Items.Add(ddi);

                        ddi = new DropDownItem("MM/dd/yyyy hh:mm tt", "1");
                        dd.Items.Add(ddi);

                        ddi = new DropDownItem("MM/dd/yyyy HH:mm", "2");
                        dd.Items.Add(ddi);

                        ddi = new DropDownItem("dd/MM/yyyy hh:mm tt", "3");
                        dd.Items.Add(ddi);

                        ddi = new DropDownItem("dd/MM/yyyy HH:mm", "4");
                        dd.Items.Add(ddi);

                        ddi = new DropDownItem("yyyy-MM-dd hh:mm tt", "5");
                        dd.Items.Add(ddi);

                        ddi = new DropDownItem("yyyy-MM-dd HH:mm", "6");
                        dd.Items.Add(ddi);

                        // 0 is selected first, so a user with no stored code sees the server
                        // default.
                        dd.SelectedValue = "0";

                        ctrlParent.Controls.Add(dd);

                        if (val != "")
                        {
                            dd.SelectedValue = val;
                        }
                        ctrlParent.Controls.Add(dd);

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            dd.Focus();
                        }
                    }
                    else if (child.InnerText == "sys_euserpwd")
                    {
                        TextBox tb = new TextBox();
                        tb.Text = val;
                        tb.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        tb.TextMode = TextBoxMode.Password;
                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }

                        ctrlParent.Controls.Add(tb);

                        string strLen = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                tb.MaxLength = int.Parse(strLen);
                            }
                            catch { }
                        }

                        strCtrlArray.Append("arrCtrlID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(child.InnerText);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrClientID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(tb.ClientID);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrCtrlType[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append("TEXTBOX");
                        strCtrlArray.Append("';");
                        i++;
                    }
                    else if (child.InnerText == "sys_blocksurvey")
                    {
                        WebDropDown dd = new WebDropDown();
                        dd.ID = "dd" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DDDefWidth;
                        }
                        dd.Width = new Unit(strWidth + "px");
                        strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                        dd.Style["Top"] = child.GetAttribute("top") + "px";
                        dd.Style["Left"] = child.GetAttribute("left") + "px";
                        dd.Style["Position"] = "absolute";
                        string szzi = "20000";
                        string stopv = child.GetAttribute("top");
                        int itop = 0;
                        if (int.TryParse(stopv, out itop))
                        {
                            szzi = (20000 - itop).ToString();
                        }
                        dd.Style["Z-Index"] = szzi;

                        dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        dd.DropDownContainerHeight = new Unit("0px");

                        dd.Font.Name = child.GetAttribute("font-family");
                        dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        DropDownItem listItem = new DropDownItem("Off", "0");
                        dd.Items.Add(listItem);
                        listItem = new DropDownItem("On", "1");
                        dd.Items.Add(listItem);

                        // Only a stored 1 selects On. Anything else, including an empty value,
                        // shows Off.
                        if (val == "1")
                        {
                            dd.SelectedItemIndex = 1;
                        }
                        else
                        {
                            dd.SelectedItemIndex = 0;
                        }

                        ctrlParent.Controls.Add(dd);

                        strCtrlArray.Append("arrCtrlID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(child.InnerText);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrClientID[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append(dd.ClientID);
                        strCtrlArray.Append("';");
                        strCtrlArray.Append("arrCtrlType[");
                        strCtrlArray.Append(i.ToString());
                        strCtrlArray.Append("]='");
                        strCtrlArray.Append("DD");
                        strCtrlArray.Append("';");
                        i++;

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            dd.Focus();
                        }
                    }
                    else
                    {
                        if (child.GetAttribute("htmleditor") == "true")
                        {
                            RadEditor re = LayUtil.CreateHTMLEditor(this.Page, child);
                            re.Content = val;
                            HtmlGenericControl phHtmlEditor = new HtmlGenericControl("div");
                            phHtmlEditor.Style["Top"] = child.GetAttribute("top") + "px";
                            phHtmlEditor.Style["Left"] = child.GetAttribute("left") + "px";
                            phHtmlEditor.Style["Position"] = "absolute";
                            phHtmlEditor.Controls.Add(re);

                            ctrlParent.Controls.Add(phHtmlEditor);

                            strCtrlArray.Append("arrCtrlID[");
                            strCtrlArray.Append(i.ToString());
                            strCtrlArray.Append("]='");
                            strCtrlArray.Append(child.InnerText);
                            strCtrlArray.Append("';");
                            strCtrlArray.Append("arrClientID[");
                            strCtrlArray.Append(i.ToString());
                            strCtrlArray.Append("]='");
                            strCtrlArray.Append(re.ClientID);
                            strCtrlArray.Append("';");
                            strCtrlArray.Append("arrCtrlType[");
                            strCtrlArray.Append(i.ToString());
                            strCtrlArray.Append("]='");
                            strCtrlArray.Append("HTML");
                            strCtrlArray.Append("';");
                            i++;

                            if (child.GetAttribute("tabindex") == "1")
                            {
                                re.Focus();
                            }
                        }
                        else
                        {
                            TextBox tb = new TextBox();
                            tb.Text = val;
                            tb.ID = "text" + child.Name;
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                            }
                            string strWidth = child.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }
                            tb.Width = new Unit(strWidth + "px");
                            tb.Style["Top"] = child.GetAttribute("top") + "px";
                            tb.Style["Left"] = child.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";
                            tb.Font.Name = child.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                            string strHeight = child.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit(strHeight + "px");
                            }

                            string strLen = htColSize[child.InnerText].ToString();
                            if (LayUtil.IsNumeric(strLen))
                            {
                                try
                                {
                                    tb.MaxLength = int.Parse(strLen);
                                }
                                catch { }
                            }

                            ctrlParent.Controls.Add(tb);

                            strCtrlArray.Append("arrCtrlID[");
                            strCtrlArray.Append(i.ToString());
                            strCtrlArray.Append("]='");
                            strCtrlArray.Append(child.InnerText);
                            strCtrlArray.Append("';");
                            strCtrlArray.Append("arrClientID[");
                            strCtrlArray.Append(i.ToString());
                            strCtrlArray.Append("]='");
                            strCtrlArray.Append(tb.ClientID);
                            strCtrlArray.Append("';");
                            strCtrlArray.Append("arrCtrlType[");
                            strCtrlArray.Append(i.ToString());
                            strCtrlArray.Append("]='");
                            strCtrlArray.Append("TEXTBOX");
                            strCtrlArray.Append("';");
                            i++;

                            if (child.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus();
                            }
                        }
                    }
                }
            }
        }
        // ctrlno is the number of registered entries; for example, it is 5 after entries 0 through
        // 4.
        strCtrlArray.Append("var ctrlno=");
        strCtrlArray.Append(i.ToString());
        strCtrlArray.Append(";");
        // The script text is emitted as-is into the page.
        txtArray.Text = strCtrlArray.ToString();
        strCss.AppendLine("</style>");
        StyleArea.InnerHtml = strCss.ToString();
    }
    /// <summary>
    /// Opens the message dialog centred in the window and shows strMsg. Callers return false right
    /// after, so nothing further is saved.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        this.dialogMsg.WindowState = DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    /// <summary>
    /// Reads a text value by column name through htChildName. Site and client come from the hidden
    /// boxes. A column whose text box was not built falls back to the stored value, and an unmapped
    /// column gives an empty string.
    /// </summary>
    private string GetUserInputText(string strField)
    {
        string strReturn = "";
        Control ctrlParent = phCtrls;
        if (strField == "sys_siteid")
        {
            return sys_siteidH.Text;
        }
        else if (strField == "sys_eclient_id")
        {
            return sys_eclient_idH.Text;
        }
        else
        {
            if (htChildName[strField] != null)
            {
                // The text box ID is rebuilt from the mapped element name, for example textfield4.
                TextBox tb = (TextBox)ctrlParent.FindControl("text" + htChildName[strField].ToString());
                if (tb != null)
                {
                    strReturn = tb.Text;
                }
                else
                {
                    strReturn = GetValue(strField);
                }
            }
            return strReturn;
        }
    }
    /// <summary>
    /// Drop-down counterpart of GetUserInputText. It returns the selected value of the dd-prefixed
    /// control, or the stored value when that control was not built.
    /// </summary>
    private string GetUserInputDD(string strField)
    {
        string strReturn = "";
        Control ctrlParent = phCtrls;
        if (htChildName[strField] != null)
        {
            WebDropDown dd = (WebDropDown)ctrlParent.FindControl("dd" + htChildName[strField].ToString());
            if (dd != null)
            {
                strReturn = dd.SelectedValue;
            }
            else
            {
                strReturn = GetValue(strField);
            }
        }
        return strReturn;
    }
    /// <summary>
    /// Date counterpart of GetUserInputText. It returns the picker's Text in the g pattern, or the
    /// stored value when no picker exists.
    /// </summary>
    private string GetUserInputDate(string strField)
    {
        string strReturn = "";
        Control ctrlParent = phCtrls;
        if (htChildName[strField] != null)
        {
            WebDatePicker dp = (WebDatePicker)ctrlParent.FindControl("datepicker" + htChildName[strField].ToString());
            if (dp != null)
            {
                strReturn = dp.Text;
            }
            else
            {
                strReturn = GetValue(strField);
            }
        }
        return strReturn;
    }

    /// <summary>
    /// Reads one element's posted value by rebuilding the ID that LoadCtrl gave its control: dd,
    /// datepicker or text plus the element name. Labels, links, images, buttons and controls that
    /// are not found return an empty string. Only DateTime fields fall back to the stored value
    /// when their picker is missing.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strName = child.InnerText;
        if (strName == "sys_siteid")
        {
            return sys_siteidH.Text;
        }
        else if (strName == "sys_eclient_id")
        {
            return sys_eclient_idH.Text;
        }
        else
        {
            string strReturn = "";
            Control ctrlParent = phCtrls;
            // These prefix tests mirror LoadCtrl by lower-casing the name, so they resolve to the
            // same control kind.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown dd = (WebDropDown)ctrlParent.FindControl("dd" + child.Name);
                    if (dd != null)
                    {
                        strReturn = dd.SelectedValue;
                    }
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor re = (RadEditor)ctrlParent.FindControl("html" + child.Name);
                        if (re != null)
                        {
                            strReturn = re.Content;
                        }
                    }
                    else if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                    {
                        WebDatePicker dp = (WebDatePicker)ctrlParent.FindControl("datepicker" + child.Name);
                        if (dp != null)
                        {
                            strReturn = dp.Text;
                        }
                        else
                        {
                            strReturn = GetValue(strName);
                        }
                    }
                    else
                    {
                        TextBox tb = (TextBox)ctrlParent.FindControl("text" + child.Name);
                        if (tb != null)
                        {
                            strReturn = tb.Text;
                        }
                    }
                }
            }
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // These two system columns are drop-downs in LoadCtrl, so they are read by
                // selected value.
                if (child.InnerText == "sys_blocksurvey" || child.InnerText == "sys_dateformat")
                {
                    WebDropDown dd = (WebDropDown)ctrlParent.FindControl("dd" + child.Name);
                    if (dd != null)
                    {
                        strReturn = dd.SelectedValue;
                    }
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor re = (RadEditor)ctrlParent.FindControl("html" + child.Name);
                        if (re != null)
                        {
                            strReturn = re.Content;
                        }
                    }
                    else
                    {
                        TextBox tb = (TextBox)ctrlParent.FindControl("text" + child.Name);
                        if (tb != null)
                        {
                            strReturn = tb.Text;
                        }
                    }
                }
            }
            return strReturn;
        }
    }

    /// <summary>
    /// Validates every element's posted value in XML order and stops at the first problem, showing
    /// one message and returning false. The username is trimmed, required, and checked for
    /// uniqueness only when it differs from the one being edited; on success it is kept in strNewPK
    /// for SaveData. Type and required checks apply only to sys_field and field elements whose
    /// column is in htCols.
    /// </summary>
    private bool CheckInput()
    {
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string val = GetUserInput(child);
            // Messages use the caption attribute, or the column name when no caption is given.
            string fieldName = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;
            if (child.InnerText == "sys_eusername")
            {
                // Leading and trailing spaces are dropped, so a padded name is stored without them
                // and a blank-only name counts as empty.
                val = val.Trim();
                if (val == "")
                {
                    ShowMsg("username cannot be empty.");
                    return false;
                }
                strNewPK = val;
                string strOldPK = "";
                if (this.ViewState["sys_eusername"] != null)
                {
                    strOldPK = this.ViewState["sys_eusername"].ToString();
                }
                // An unchanged name on edit skips the lookup; otherwise the user's own row would
                // count as a clash.
                if (strOldPK != strNewPK)
                {
                    if (UserDA.CheckExistEUser(val))
                    {
                        ShowMsg("You already have this username established.");
                        return false;
                    }
                }
            }
            // Element names must start with lower-case sys_field or field to be validated here.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                        || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (htCols[child.InnerText] == null)
                {
                    continue;
                }
                // Type strings are compared exactly against Integer, Decimal, DateTime and Text.
                // Any other type gets only the required check.
                string type = htCols[child.InnerText].ToString();
                if (type == "Integer")
                {
                    if (val != "")
                    {
                        if (!LayUtil.IsNumeric(val))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + fieldName + "\" field.");
                            return false;
                        }
                        else
                        {
                            int intVal;
                            // Numeric text must also fit an int and lie within plus or minus
                            // 10,000,000. 9999999 passes, 20000000 fails the range, and 3000000000
                            // fails TryParse.
                            if (!int.TryParse(val, out intVal) || intVal > 10000000 || intVal < -10000000)
                            {
                                ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + fieldName + "\" field.");
                                return false;
                            }
                        }
                    }
                }
                else if (type == "Decimal")
                {
                    if (val != "")
                    {
                        if (!LayUtil.IsNumeric(val))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + fieldName + "\" field.");
                            return false;
                        }
                    }
                }
                else if (type == "DateTime")
                {
                    DateTime dtVal;
                    // Empty dates pass; anything else must parse with DateTime.TryParse under the
                    // current culture.
                    if (val != "" && !DateTime.TryParse(val, out dtVal))
                    {
                        ShowMsg("You must enter a valid date in the \"" + fieldName + "\" field.");
                        return false;
                    }
                }
                else if (type == "Text")
                {
                    String strSize = "";
                    if (htColSize[child.InnerText] != null)
                    {
                        strSize = htColSize[child.InnerText].ToString();
                    }
                    if (LayUtil.IsNumeric(strSize))
                    {
                        // The limit comes from htColSize, so a size of 50 rejects a 51-character
                        // value. A missing or non-numeric size skips the check.
                        if (val.Length > int.Parse(strSize))
                        {
                            ShowMsg("You can only enter a maximum of " + strSize + " characters in the \"" + fieldName
                                + "\" field.");
                            return false;
                        }
                    }
                }
                // The required check comes after the type checks, which let empty values through,
                // so an empty required field is caught here.
                if (child.GetAttribute("userreq") == "true")
                {
                    if (val == "")
                    {
                        ShowMsg("You must enter a value in the \"" + fieldName + "\" field.");
                        return false;
                    }
                }
            }

        }

        return true;
    }

    SqlCommand GetInsCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter pam;
        string strSQL;
        // bFirstCol decides whether a comma goes before the next column and its value.
        bool bFirstCol = true;
        bool bFirstVal = true;
        strSQL = "INSERT INTO [euser] (";
        string strValues = ") VALUES(";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string val = GetUserInput(child);
            // Trimmed to match the name that CheckInput validated and stored in strNewPK.
            if (child.InnerText == "sys_eusername")
            {
                val = val.Trim();
            }
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                    || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                /*update data*/
                if (!bFirstCol)
                {
                    strSQL += ",";
                    strValues += ",";
                }
                bFirstCol = false;
                strSQL += "[" + child.InnerText + "]";
                if (val == "")
                {
                    strValues += "NULL";
                }
                else
                {
                    strValues += "@" + child.Name;
                    pam = new SqlParameter();
                    pam.ParameterName = "@" + child.Name;
                    pam.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(val);
                        // DateTime.MinValue is stored as a database NULL instead of as a date.
                        if (dt > System.DateTime.MinValue)
                        {
                            pam.Value = dt;
                        }
                        else
                        {
                            pam.Value = System.DBNull.Value;
                        }
                    }
                    else
                    {
                        // Non-date values pass through LayUtil.RplTm before being stored.
                        pam.Value = LayUtil.RplTm(this.Application, val);
                    }
                    cmd.Parameters.Add(pam);
                }
            }
        }
        // Column list and values are joined only at the end, for example INSERT INTO [euser]
        // ([a],[b]) VALUES(@field1,NULL).
        strSQL += strValues + ")";
        cmd.CommandText = strSQL;
        return cmd;
    }

    SqlCommand GetUpdCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter pam;
        string strSQL;
        bool bFirstCol = true;
        strSQL = "UPDATE [euser] SET ";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The password box renders empty; the password is changed on EUserPass.
            if (child.InnerText == "sys_eusername" || child.InnerText == "sys_euserpwd")
            {
                continue;
            }
            string val = GetUserInput(child);
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                    || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
                    {
                /*update data*/
                if (!bFirstCol)
                {
                    strSQL += ",";
                }
                bFirstCol = false;
                // An empty posted value clears the column to NULL.
                if (val == "")
                {
                    strSQL +=  "[" + child.InnerText + "]=NULL";
                }
                else
                {
                    strSQL += "[" + child.InnerText + "]=@" + child.Name;
                    pam = new SqlParameter();
                    pam.ParameterName = "@" + child.Name;
                    pam.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(val);
                        if (dt > System.DateTime.MinValue)
                        {
                            pam.Value = dt;
                        }
                        else
                        {
                            pam.Value = System.DBNull.Value;
                        }
                    }
                    else
                    {
                        pam.Value = LayUtil.RplTm(this.Application, val);
                    }
                    cmd.Parameters.Add(pam);
                }
            }
        }

        strSQL += " WHERE [sys_eusername]=@sys_eusername";
        pam = new SqlParameter();
        pam.ParameterName = "@sys_eusername";
        pam.Direction = ParameterDirection.Input;
        // The key is the name the row was loaded with, not a posted value.
        pam.Value = this.ViewState["sys_eusername"].ToString();
        cmd.Parameters.Add(pam);
        cmd.CommandText = strSQL;
        return cmd;
    }

    /// <summary>
    /// An empty ViewState username means insert; otherwise the row is updated. It returns the
    /// command's result, or false when the new name is already taken.
    /// </summary>
    private bool SaveData()
    {
        string strOldPK = "";
        if (this.ViewState["sys_eusername"] != null)
        {
            strOldPK = this.ViewState["sys_eusername"].ToString();
        }
        if (strOldPK == "")
        {
            // Checked again just before the insert, using the name that CheckInput accepted.
            if (UserDA.CheckExistEUser(strNewPK))
            {
                ShowMsg("You already have this username established.");
                return false;
            }
            SqlCommand inscmd = GetInsCmd();
            bool bRes = LayUtilDA.RunSqlCmd(inscmd);
            if (bRes)
            {
                // The new user is signed in, and AddReqClass2NewEndUser is called, only after the
                // insert succeeds. A failed insert leaves the session untouched.
                Session["User"] = strNewPK;
                Session["Role"] = "enduser";
                UserDA.AddReqClass2NewEndUser(strNewPK);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            SqlCommand updcmd = GetUpdCmd();
            return LayUtilDA.RunSqlCmd(updcmd);
        }
    }

    /// <summary>
    /// Validation runs before any write, and SaveData depends on the strNewPK it sets. A failed
    /// write shows a generic message, while validation failures have already shown their own.
    /// </summary>
    private bool SaveEUserData()
    {
        if (!CheckInput())
            return false;

        bool success = SaveData();
        if (!success)
        {
            ShowMsg("Failed to save data.");
        }
        return success;
    }

    /// <summary>
    /// Logged-in users go to EUserHome.aspx and visitors to Login.aspx. It reads ViewState, so
    /// MyInit must have run first.
    /// </summary>
    private string GetListURL()
    {
        string strURL;
        if (this.ViewState["sys_eusername"].ToString() != "")
        {
            strURL = "EUserHome.aspx";
        }
        else
        {
            strURL = "Login.aspx";
        }
        return strURL;
    }
    
    /// <summary>
    /// Save handler. A new user first needs LicenseDA.AddNewEUser to succeed. After a successful
    /// save the user row is reloaded to set the session date format. A new user then goes to
    /// LoginEUserTrans.aspx with the saved form and brand values, and an existing user goes to
    /// EUserHome.aspx.
    /// </summary>
    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strOldPK = "";
        if (this.ViewState["sys_eusername"] != null)
        {
            strOldPK = this.ViewState["sys_eusername"].ToString();
        }
        bool bNew = false;
        if (strOldPK == "")
        {
            bNew = true;
        }
        // The licence call comes first and only for new users. When it fails, nothing is validated
        // or saved.
        if (bNew && !LicenseDA.AddNewEUser(this.Application))
        {
            ShowMsg("Cannot create new " + this.Application["appenduserterm"] + " because the " + this.Application["appenduserterm"] + " license limit has been reached.");
        }
        else if (SaveEUserData())
        {
            // Session User is set on both paths by now: SaveData sets it for a new user, and for
            // an existing user it is where the ViewState name came from.
            DataSet dsUser = UserDA.GetEUserInfo(Session["User"].ToString());
            string strCulture = "";
            string strDateFormat = "";
            // strculture is cleared first, so a missing user row leaves it empty.
            Session["strculture"] = "";
            if (dsUser.Tables[0].Rows.Count > 0)
            {
                strDateFormat = dsUser.Tables[0].Rows[0]["sys_dateformat"].ToString();
                // An empty or 0 code defers to the appenduserdefaultdateformat setting, and a code
                // outside 1 to 6 leaves strculture empty. For example, a stored 4 gives dd/MM/yyyy
                // HH:mm.
                if (strDateFormat == "" || strDateFormat == "0")
                {
                    strDateFormat = SysDA.GetSettingValue("appenduserdefaultdateformat", this.Application);
                }
                switch (strDateFormat)
                {
                    case "1":
                        strCulture = "MM/dd/yyyy hh:mm tt";
                        break;
                    case "2":
                        strCulture = "MM/dd/yyyy HH:mm";
                        break;
                    case "3":
                        strCulture = "dd/MM/yyyy hh:mm tt";
                        break;
                    case "4":
                        strCulture = "dd/MM/yyyy HH:mm";
                        break;
                    case "5":
                        strCulture = "yyyy-MM-dd hh:mm tt";
                        break;
                    case "6":
                        strCulture = "yyyy-MM-dd HH:mm";
                        break;
                }
                Session["strculture"] = strCulture;
            }
            if (bNew)
            {
                string strForm = "";
                string strBrand = "";
                if (this.ViewState["form"] != null)
                {
                    strForm = this.ViewState["form"].ToString();
                }
                if (this.ViewState["brand"] != null)
                {
                    strBrand = this.ViewState["brand"].ToString();
                }
                // Form and brand come from the first-load query string saved by SaveQueryStr.
                Response.Redirect("LoginEUserTrans.aspx?form=" + strForm + "&brand=" + strBrand);
            }
            else
            {
                Response.Redirect("EUserHome.aspx");
            }
        }
    }
    /// <summary>
    /// Fills a drop-down from the list named strList. It always adds a blank first item, then one
    /// item per row. Any row with a non-empty isdefault is selected, so with several such rows the
    /// last one wins.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet dsList = LibComboDA.GetSubItemList(strList);
        DropDownItem listItem = new DropDownItem("", "");
        dd.Items.Add(listItem);
        if (dsList != null && dsList.Tables.Count > 0)
        {
            foreach (DataRow row in dsList.Tables[0].Rows)
            {
                // Text and value are both the listitem column, so the stored value equals the
                // visible text.
                listItem = new DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(listItem);

                if (row["isdefault"].ToString() != "")
                {
                    dd.SelectedValue = row["listitem"].ToString();
                }
            }
        }
    }

    /// <summary>
    /// Returns a column's stored value from the loaded row as a string, with DBNull giving an empty
    /// string. An unknown column also yields an empty string through the catch.
    /// </summary>
    public string GetValue(string strField)
    {
        string strReturn;
        // No loaded row is the new-user case: sys_eusername gets NewUser, and every other column
        // gets an empty string.
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            strReturn = "";
            switch (strField)
            {
                case "sys_eusername":
                    strReturn = "NewUser";
                    break;
                default:
                    strReturn = "";
                    break;
            }
            return strReturn;
        }
        else
        {
            try
            {
                DataRow dr = dsOldValue.Tables[0].Rows[0];
                strReturn = dr[strField].ToString();
            }
            catch
            {
                strReturn = "";
            }
            return strReturn;
        }
    }
}
