/*
 * Shows and edits one row of the "site" table, using a form layout loaded from XML. On every
 * request, Page_Load checks the admin login and then calls MyInit, which does four things in
 * order: loads the "site" form XML, runs LoadVal to fetch the row for the site id held in
 * ViewState, reads the column types and sizes, and has LoadCtrl rebuild the absolutely positioned
 * controls inside phCtrls. The controls are recreated on each postback so that GetUserInput can
 * find them again by ID prefix ("text", "dd", "datepicker") and read their posted values. The save
 * button runs CheckInput and then SaveData, which inserts a row, updates it, or inserts a new row
 * and moves references to it when the id changed. The upload button stores a file in the folder of
 * the site named by the Sitedoc or SecndSitedoc session keys.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using Infragistics.WebUI.UltraWebChart;
using System.Data.SqlClient;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class UGSiteInfo : System.Web.UI.Page
{

    /// <summary>
    /// Form layout for the page. Each child element describes one control: its element name prefix
    /// (label, field, fieldc, sys_b, and so on) picks the kind of control, its InnerText names the
    /// column, and its attributes give position, font, width and similar settings.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Result of LoadVal. GetValue reads only row 0 of table 0. A null or empty result means the
    /// page is editing a new site.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// htCols and htColSize map each "site" column name to its type and size; MyInit builds them on
    /// every request. htChildName maps a column name to the first element whose name starts with
    /// "field" or "sys_", so GetUserInputText can rebuild that element's control ID.
    /// </summary>
    public Hashtable htCols, htColSize, htChildName;
    public string strBackImg = "";
    /// <summary>
    /// Set by CheckInput to the site id the user entered, once that id has passed the empty check.
    /// </summary>
    public string strNewPK = "";

    private void Page_Init()
    {
    }

    #region web event
    /// <summary>
    /// Runs on every request. The query-string id is saved only on the first load, so ViewState
    /// keeps the id the page was opened with across postbacks. MyInit must run on postbacks too,
    /// because the dynamic controls have to exist again before their posted values and click events
    /// can be processed.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Called before anything else, so the login check comes ahead of any database access on
        // this request.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            SaveQueryStr();
            // Both dialogs start hidden. ShowMsg opens dialogMsg later, and a successful upload
            // hides dialogInfo again.
            dialogMsg.WindowState = DialogWindowState.Hidden;
            dialogInfo.WindowState = DialogWindowState.Hidden;
            // Clears the two session keys that btnUpload_Click uses to pick the upload folder.
            // LoadCtrl then fills Sitedoc again from the site id or the username during this same
            // request.
            Session["Sitedoc"] = "";
            Session["SecndSitedoc"] = "";
        }
        MyInit();
    }

    private void SaveQueryStr()
    {
        // The id passes through UrlEncode and then UrlDecode before it is stored. An empty value
        // marks a new record, both for LoadVal and SetDropDown and for the insert path in
        // SaveData.
        ViewState["sys_siteid"] = Server.UrlDecode(
            Server.UrlEncode(LayUtil.GetQueryString(Request, "sys_siteid")));
    }

    #endregion

    #region UI

    /// <summary>
    /// The order matters. LoadVal needs xmlForm, and LoadCtrl needs both ds and htColSize, because
    /// it calls ToString on htColSize entries for text boxes and would throw on a missing entry.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("site");

        LoadVal();

        string strTableName = "site";

        htCols = new Hashtable();
        htColSize = new Hashtable();
        // This local ds hides the field of the same name, so the field still holds the row that
        // LoadVal read.
        DataSet ds = DataDesignDA.GetTblCol(strTableName);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Hashtable.Add throws ArgumentException on a duplicate key, so each column name
                // must appear only once in the result of GetTblCol.
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }

        LoadCtrl();

        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Builds a SELECT of every "site" column. For each element whose displaytable differs from
    /// "site", it adds a correlated subquery whose value is aliased to the element's InnerText, so
    /// GetValue can read it under that name. Example: displaytable="company",
    /// displaytablelink="id", mastertablelink="sys_company_id" and InnerText "name" produce ",
    /// (SELECT name FROM [company] WHERE [company].id=[site].sys_company_id) AS name".
    /// </summary>
    private void LoadVal()
    {
        string strTableName = "site";

        string strSQL = "SELECT [" + strTableName + "].* ";
        foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes)
        {
            string childTbl, childTblLink, masterTblLink;
            childTbl = el.GetAttribute("displaytable");
            childTblLink = el.GetAttribute("displaytablelink");
            masterTblLink = el.GetAttribute("mastertablelink");
            if (childTbl != "" && childTbl != strTableName)
            {
                strSQL = strSQL + ", (SELECT " + el.InnerText +
                    " FROM [" + childTbl + "] WHERE [" + childTbl + "]." + childTblLink + "=[" + strTableName + "]." + masterTblLink + ") AS " + el.InnerText;
            }
        }
        strSQL = strSQL + " FROM [" + strTableName + "]";
        // An empty id selects only rows whose sys_siteid is null. When no such row exists, ds has
        // no rows and GetValue falls back to its new-record defaults.
        if (ViewState["sys_siteid"].ToString() == "")
        {
            strSQL += " WHERE sys_siteid is Null";
        }
        else
        {
            // Single quotes inside the id are doubled so the value stays inside the SQL string
            // literal; for example O'Hara becomes 'O''Hara'.
            strSQL = strSQL + " WHERE sys_siteid='" + ViewState["sys_siteid"].ToString().Replace("'", "''") + "'";
        }
        ds = LayUtilDA.GetDSSQL(strSQL);
    }

    private void SetCtrlAtt(Control ctrl)
    {
    }

    /// <summary>
    /// Walks the form elements in document order and adds one control per element, choosing by name
    /// prefix. The order of the prefix tests matters: "label", "readonlyfield" and "hyperlink" are
    /// tested first, "fieldc" is tested inside the "field" branch, and "sys_b" buttons are tested
    /// before the generic "sys_" branch. CSS produced for drop-downs is collected in strCss and
    /// written to StyleArea at the end.
    /// </summary>
    private void LoadCtrl()
    {
        Control oPanel = phCtrls;
        // With no document element, no controls are built and StyleArea keeps its markup content.
        if (xmlForm.DocumentElement == null)
            return;
        htChildName = new Hashtable();

        StringBuilder strCss = new StringBuilder("<style type=\"text/css\">");
        foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes)
        {
            if (el.Name.Length >= "field".Length && el.Name.Substring(0, "field".Length).ToLower() == "field" ||
                el.Name.Length >= "sys_".Length && el.Name.Substring(0, "sys_".Length).ToLower() == "sys_")
            {
                // Only the first element for a column is recorded; later elements naming the same
                // column are ignored, so GetUserInputText always reads the first one's text box.
                if (htChildName[el.InnerText] == null)
                {
                    htChildName.Add(el.InnerText, el.Name);
                }
            }

            // Called for every element, labels and buttons included. When InnerText is not a
            // column of the loaded row, GetValue catches the lookup failure and returns "".
            string strVal = GetValue(el.InnerText);
            // The hidden boxes are seeded from the database only on the first load; after that
            // they keep their posted values. GetUserInput and GetUserInputText read username and
            // company id from these hidden boxes, not from the visible text boxes.
            if (!IsPostBack)
            {
                // Process special fields
                string strField = el.InnerText;
                if (strField == "sys_site_username")
                {
                    sys_site_usernameH.Text = strVal;
                    // Makes the username the default upload folder key. The sys_siteid branch
                    // further down may overwrite it in the same pass, depending on element order.
                    Session["Sitedoc"] = strVal;
                }
                else if (strField == "sys_company_id")
                {
                    sys_company_idH.Text = strVal;
                }
            }

            // Process ctrl
            if (el.Name.Length >= "label".Length && el.Name.Substring(0, "label".Length).ToLower() == "label")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, el.InnerText);
                lb.ID = "lb" + el.Name;
                lb.Style["Top"] = el.GetAttribute("top") + "px";
                lb.Style["Left"] = el.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = el.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                if (el.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }
                oPanel.Controls.Add(lb);
                if (el.GetAttribute("tabindex") == "1")
                {
                    // Control.Focus only records the control on the page, so if several elements
                    // have tabindex "1", the last one processed gets the focus.
                    lb.Focus();
                }
            }
            else if (el.Name.Length >= "readonlyfield".Length && el.Name.Substring(0, "readonlyfield".Length).ToLower() == "readonlyfield")
            {
                // Shows the stored value as plain text. Nothing is posted back for it, and
                // GetUserInput skips it because its name starts with neither "field" nor "sys_".
                Label lb = new Label();
                lb.Text = strVal;
                lb.ID = "lb" + el.Name;
                lb.Style["Top"] = el.GetAttribute("top") + "px";
                lb.Style["Left"] = el.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = el.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                oPanel.Controls.Add(lb);
                if (el.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (el.Name.Length >= "hyperlink".Length && el.Name.Substring(0, "hyperlink".Length).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = el.GetAttribute("target");
                // The link target comes from the url attribute after RplDataVal has processed it
                // together with the loaded row.
                hl.NavigateUrl = LayUtil.RplDataVal(el.GetAttribute("url"), ds);
                if (el.GetAttribute("image") != "")
                {
                    hl.ImageUrl = el.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, el.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, el.InnerText);
                    hl.Font.Name = el.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                }
                hl.ID = "hl" + el.Name;
                hl.Style["Top"] = el.GetAttribute("top") + "px";
                hl.Style["Left"] = el.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                oPanel.Controls.Add(hl);
                if (el.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (el.Name.Length >= "field".Length && el.Name.Substring(0, "field".Length).ToLower() == "field")
            {
                if (el.Name.Length >= "fieldc".Length && el.Name.Substring(0, "fieldc".Length).ToLower() == "fieldc")
                {//combobox
                    // The "dd" ID prefix is what GetUserInput uses to find this drop-down again on
                    // postback.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + el.Name;
                    if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                    {
                        // TabIndex is a short, so a numeric tabindex outside the Int16 range would
                        // make Int16.Parse throw OverflowException.
                        dd.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                    }
                    string strWidth = el.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");
                    // Drop-down font settings are written as CSS rules into strCss, which ends up
                    // in StyleArea.
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, el.GetAttribute("font-family"), el.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    dd.Style["Top"] = el.GetAttribute("top") + "px";
                    dd.Style["Left"] = el.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    // set dropdown zIndex
                    string zIndexStr = "20000";
                    string topStr = el.GetAttribute("top");
                    int topValue = 0;
                    if (int.TryParse(topStr, out topValue))
                    {
                        // Example: top="120" gives z-index 19880, so a drop-down placed higher on
                        // the page stacks above those below it and its open list is not hidden
                        // behind them. A non-numeric top keeps 20000.
                        zIndexStr = (20000 - topValue).ToString();
                    }
                    dd.Style["Z-Index"] = zIndexStr;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The container height is 0px, with DropDownMaxHeight as the upper limit on
                    // the list.
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = el.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));

                    dd.DisplayMode = DropDownDisplayMode.DropDown;



                    bool bEmpty = false;
                    // bEmpty is true unless the element is marked userreq="true".
                    if (el.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }
                    SetDropDown(dd, el.GetAttribute("values"), bEmpty);
                    // The stored value is applied after SetDropDown has filled the items, so it
                    // replaces any default item SetDropDown selected.
                    if (strVal != "")
                    {
                        dd.SelectedValue = strVal;
                    }
                    oPanel.Controls.Add(dd);
                    if (el.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {//all other fields
                    // An element whose column has no type for "site" gets no control at all.
                    // GetUserInput then finds nothing for it and returns "".
                    string strType = DataDesignDA.GetFieldType("site", el.InnerText);
                    if (strType == "")
                    {
                        continue;
                    }
                    if (el.GetAttribute("htmleditor") == "true")
                    {//html editor field
                        // The editor is wrapped in a div because the absolute position is set on
                        // that div, not on the editor.
                        RadEditor htmlEdit = LayUtil.CreateHTMLEditor(this.Page, el);
                        htmlEdit.Content = strVal;
                        HtmlGenericControl oDiv = new HtmlGenericControl("div");
                        oDiv.Style["Top"] = el.GetAttribute("top") + "px";
                        oDiv.Style["Left"] = el.GetAttribute("left") + "px";
                        oDiv.Style["Position"] = "absolute";
                        oDiv.Controls.Add(htmlEdit);
                        oPanel.Controls.Add(oDiv);
                        if (el.GetAttribute("tabindex") == "1")
                        {
                            htmlEdit.Focus();
                        }
                    }
                    else if (strType == "DateTime")
                    {
                        string strWidth = el.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DatePickerDefWidth;
                        }

                        WebDatePicker dt = new WebDatePicker();
                        dt.Width = new Unit(strWidth + "px");
                        dt.ID = "datepicker" + el.Name;
                        // "g" is the general short date plus short time pattern, used both for
                        // display and for editing.
                        dt.DisplayModeFormat = "g";
                        dt.EditModeFormat = "g";
                        dt.Buttons.SpinButtonsDisplay = ButtonDisplay.OnLeft;

                        dt.Font.Name = el.GetAttribute("font-family");
                        dt.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                        dt.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));

                        dt.Style["Top"] = el.GetAttribute("top") + "px";
                        dt.Style["Left"] = el.GetAttribute("left") + "px";
                        dt.Style["Position"] = "absolute";

                        dt.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        if (strVal != "")
                        {//Has value
                            // DateTime.Parse uses the server culture; a stored value it cannot
                            // parse throws here and stops the page build.
                            DateTime d = DateTime.Parse(strVal);
                            dt.Value = d;
                        }
                        else
                        {//Value is null
                            // With autopopulate="true", an empty date shows the current server
                            // time. That time is then saved unless the user changes it.
                            if (el.GetAttribute("autopopulate") == "true")
                            {
                                DateTime d = System.DateTime.Now;
                                dt.Value = d;
                            }
                            else
                            {
                                // Nullable lets an empty picker post back empty, which GetInsCmd
                                // and GetUpdCmd then write as NULL.
                                dt.Nullable = true;
                                dt.Value = null;
                            }
                        }

                        oPanel.Controls.Add(dt);

                        if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                        {
                            dt.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                        }
                        if (el.GetAttribute("tabindex") == "1")
                        {
                            dt.Focus();
                        }
                    }
                    else
                    {//textbox
                        TextBox tb = new TextBox();
                        tb.ID = "text" + el.Name;
                        if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                        }
                        tb.Style["Top"] = el.GetAttribute("top") + "px";
                        tb.Style["Left"] = el.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = el.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                        string strWidth = el.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        string strHeight = el.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            // For these fields the height attribute counts rows at 16px each;
                            // height="4" gives a 64px multiline box. The sys_ text boxes further
                            // down use height as pixels instead.
                            tb.Height = new Unit((Int32.Parse(strHeight) * 16).ToString() + "px");
                        }
                        if (strType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(strVal))
                            {
                                // Decimal values are shown with two decimals, so "12.5" is
                                // displayed as "12.50".
                                strVal = string.Format("{0:F2}", decimal.Parse(strVal));
                            }
                        }
                        tb.Text = strVal;
                        // Relies on the column being in htColSize, which MyInit built from the
                        // same table; a missing key would throw a NullReferenceException here.
                        string strColSize = htColSize[el.InnerText].ToString();
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            // A column size that looks numeric but does not fit in Int32 is
                            // ignored, and the box keeps no length limit.
                            try
                            {
                                tb.MaxLength = Int32.Parse(strColSize);
                            }
                            catch { }
                        }
                        oPanel.Controls.Add(tb);
                        if (el.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                }
            }
            else if (el.Name.Length >= "image".Length && el.Name.Substring(0, "image".Length).ToLower() == "image")
            {
                HtmlImage img = new HtmlImage();
                // For image elements, InnerText holds the image URL, not a column name.
                img.Src = el.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = el.GetAttribute("top") + "px";
                img.Style["Left"] = el.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(el.GetAttribute("width")))
                {
                    img.Width = Int32.Parse(el.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(el.GetAttribute("height")))
                {
                    img.Height = Int32.Parse(el.GetAttribute("height"));
                }
                oPanel.Controls.Add(img);
                if (el.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            else if (el.Name.Length >= "sys_b".Length && el.Name.Substring(0, "sys_b".Length).ToLower() == "sys_b")
            {
                // Buttons with hide="true" get no control at all.
                if (LayUtil.GetAttribute(el, "hide") == "true")
                    continue;

                if (el.Name == "sys_button1")
                {
                    // The button has no explicit ID, so its automatic ID depends on how many
                    // controls were added before it. The element order must therefore stay the
                    // same between requests for the click to reach sys_button1_Click.
                    ImageButton bt = new ImageButton();
                    bt.ImageUrl = el.GetAttribute("image");
                    bt.Click += new ImageClickEventHandler(this.sys_button1_Click);
                    bt.ToolTip = LayUtil.RplTm(Application, el.GetAttribute("imagealt"));
                    bt.AlternateText = LayUtil.RplTm(Application, el.GetAttribute("imagealt"));
                    bt.Style["cursor"] = "hand";
                    bt.Style["Top"] = el.GetAttribute("top") + "px";
                    bt.Style["Left"] = el.GetAttribute("left") + "px";
                    bt.Style["Position"] = "absolute";
                    oPanel.Controls.Add(bt);
                    if (el.GetAttribute("tabindex") == "1")
                    {
                        bt.Focus();
                    }
                }
                else if (el.Name == "sys_button3")
                { // Attch file
                    // The attach button appears only when the appsiteallowadddoc setting is
                    // "true". It only calls the FileUp() script and returns false, so clicking it
                    // never causes a postback.
                    if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                    {
                        ImageButton bt = new ImageButton();
                        bt.ImageUrl = el.GetAttribute("image");
                        bt.OnClientClick = "javascript:FileUp();return false;";
                        if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                        {
                            bt.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                        }
                        bt.ToolTip = LayUtil.RplTm(Application, el.GetAttribute("imagealt"));
                        bt.AlternateText = LayUtil.RplTm(Application, el.GetAttribute("imagealt"));
                        bt.Style["cursor"] = "hand";
                        bt.Style["Top"] = el.GetAttribute("top") + "px";
                        bt.Style["Left"] = el.GetAttribute("left") + "px";
                        bt.Style["Position"] = "absolute";
                        oPanel.Controls.Add(bt);

                        if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                        {
                            bt.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                        }

                        if (el.GetAttribute("tabindex") == "1")
                        {
                            bt.Focus();
                        }
                    }
                }
                else
                {
                    // Any other sys_b button is a link that leaves without saving: it goes to
                    // UGSite.aspx, or to SelSite.aspx with Cancel=true when the page was opened
                    // with Addsite=true.
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "UGSite.aspx";
                    hl.ImageUrl = el.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, el.GetAttribute("imagealt"));
                    hl.ID = "hl" + el.Name;
                    hl.Style["Top"] = el.GetAttribute("top") + "px";
                    hl.Style["Left"] = el.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";
                    oPanel.Controls.Add(hl);

                    // sys_button1_Click reads ViewState["Addsite"], and this is the only place
                    // that sets it, so the form needs an element of this kind for saving to work.
                    ViewState["Addsite"] = LayUtil.GetQueryString(Request, "Addsite");
                    if (ViewState["Addsite"].ToString() == "true")
                    {
                        hl.NavigateUrl = "SelSite.aspx?Cancel=true" + "&CtrlID=" + Session["CtrID"];
                    }

                    if (el.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    }
                }
            }
            else
            { //"sys_*"
                if (el.Name.Length >= "sys_".Length && el.Name.Substring(0, "sys_".Length).ToLower() == "sys_")
                {
                    // The site id box. When the appcompanylevel setting is "true" it shows the
                    // site name looked up from the id; otherwise it shows the raw id. On a new
                    // record its value is the "New <site term>" text from GetValue.
                    if (el.InnerText == "sys_siteid")
                    {
                        //New site
                        TextBox tb = new TextBox();
                        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                        {
                            tb.Text = UserDA.GetSiteNameFrmSiteId(strVal);
                            // On postback the handler fires when the entered text differs from the
                            // previous value, and it moves that text into SecndSitedoc for
                            // uploads.
                            tb.TextChanged += new EventHandler(ctrl_TextChanged);
                            Session["Sitedoc"] = strVal;
                            // Both branches store the same value in Sitedoc and in the hidden id
                            // box; only the displayed text differs between them.
                            sys_site_usernameidH.Text = strVal;
                        }
                        else
                        {
                            tb.Text = strVal;
                            tb.TextChanged += new EventHandler(ctrl_TextChanged);
                            Session["Sitedoc"] = strVal;
                            sys_site_usernameidH.Text = strVal;
                        }

                        tb.ID = "text" + el.Name;
                        string strWidth = el.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = el.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                        tb.Style["Top"] = el.GetAttribute("top") + "px";
                        tb.Style["Left"] = el.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        string strHeight = el.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            // Here the height attribute is taken directly as pixels.
                            tb.Height = new Unit(strHeight + "px");
                        }
                        string strColSize = htColSize[el.InnerText].ToString();
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            try
                            {
                                tb.MaxLength = Int32.Parse(strColSize);
                            }
                            catch
                            {
                            }
                        }
                        oPanel.Controls.Add(tb);
                    }
                    else if (el.InnerText == "sys_site_username")
                    {
                        TextBox tb = new TextBox();
                        tb.Text = strVal;
                        tb.ID = "text" + el.Name;
                        string strWidth = el.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = el.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                        // The username box is read-only. The link next to it calls selectuser with
                        // this box's client ID, and GetUserInput reads the hidden
                        // sys_site_usernameH box instead of this one.
                        tb.ReadOnly = true;
                        tb.Style["Top"] = el.GetAttribute("top") + "px";
                        tb.Style["Left"] = el.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        string strHeight = el.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }
                        string strColSize = htColSize[el.InnerText].ToString();
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            try
                            {
                                tb.MaxLength = Int32.Parse(strColSize);
                            }
                            catch
                            {
                            }
                        }
                        oPanel.Controls.Add(tb);
                        if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                        }
                        if (el.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:selectuser('" + tb.ClientID + "','no');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["appuserterm"];
                        hl.ID = "hl" + el.Name;
                        hl.Style["Top"] = el.GetAttribute("top") + "px";
                        // Puts the select icon just right of the box. Example: left="100" with
                        // width "200" gives 300 plus PixelSpace. The left attribute must be
                        // numeric here, or Int32.Parse throws.
                        hl.Style["Left"] = ((Int32.Parse(el.GetAttribute("left")) + Int32.Parse(strWidth) + LayUtil.PixelSpace) + "px");
                        hl.Style["Position"] = "absolute";
                        oPanel.Controls.Add(hl);
                    }
                    else if (el.InnerText == "sys_company_id")
                    {
                        TextBox tb = new TextBox();
                        tb.Text = strVal;
                        tb.ID = "text" + el.Name;
                        string strWidth = el.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = el.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                        tb.ReadOnly = true;
                        tb.Style["Top"] = el.GetAttribute("top") + "px";
                        tb.Style["Left"] = el.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        string strHeight = el.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }
                        string strColSize = htColSize[el.InnerText].ToString();
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            try
                            {
                                tb.MaxLength = Int32.Parse(strColSize);
                            }
                            catch
                            {
                            }
                        }
                        oPanel.Controls.Add(tb);
                        if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                        }
                        if (el.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }

                        // The company picker link exists only when the appcompanylevel setting is
                        // "true"; otherwise the read-only company box cannot be changed on this
                        // page.
                        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                        {
                            HyperLink hl = new HyperLink();
                            hl.NavigateUrl = "javascript:selectcom('" + tb.ClientID + "');";
                            hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl.ToolTip = "Select " + Application["appcompanyterm"];
                            hl.ID = "hl" + el.Name;
                            hl.Style["Top"] = el.GetAttribute("top") + "px";
                            hl.Style["Left"] = ((Int32.Parse(el.GetAttribute("left")) + Int32.Parse(strWidth) + LayUtil.PixelSpace) + "px");
                            hl.Style["Position"] = "absolute";
                            oPanel.Controls.Add(hl);
                        }
                    }
                    else
                    {
                        // Any other sys_ column gets an HTML editor or a plain text box, with the
                        // same layout rules as the field branch. The one difference is that height
                        // counts in pixels here.
                        if (el.GetAttribute("htmleditor") == "true")
                        {
                            RadEditor htmlEdit = LayUtil.CreateHTMLEditor(this.Page, el);
                            htmlEdit.Content = strVal;
                            HtmlGenericControl oDiv = new HtmlGenericControl("div");
                            oDiv.Style["Top"] = el.GetAttribute("top") + "px";
                            oDiv.Style["Left"] = el.GetAttribute("left") + "px";
                            oDiv.Style["Position"] = "absolute";
                            oDiv.Controls.Add(htmlEdit);
                            oPanel.Controls.Add(oDiv);
                            if (el.GetAttribute("tabindex") == "1")
                            {
                                htmlEdit.Focus();
                            }
                        }
                        else
                        {
                            TextBox tb = new TextBox();
                            tb.Text = strVal;
                            tb.ID = "text" + el.Name;
                            if (LayUtil.IsNumeric(el.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = Int16.Parse(el.GetAttribute("tabindex"));
                            }
                            string strWidth = el.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }
                            tb.Width = new Unit(strWidth + "px");
                            tb.Style["Top"] = el.GetAttribute("top") + "px";
                            tb.Style["Left"] = el.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";
                            tb.Font.Name = el.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(el.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(el.GetAttribute("color"));
                            string strHeight = el.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit(strHeight + "px");
                            }
                            string strColSize = htColSize[el.InnerText].ToString();
                            if (LayUtil.IsNumeric(strColSize))
                            {
                                try
                                {
                                    tb.MaxLength = Int32.Parse(strColSize);
                                }
                                catch { }
                            }
                            oPanel.Controls.Add(tb);
                            if (el.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus();
                            }
                        }
                    }
                }
            }
        }
        // StyleArea is replaced on every request with the CSS collected from all drop-downs in
        // this pass.
        strCss.AppendLine("</style>");
        StyleArea.InnerHtml = strCss.ToString();
    }

    /// <summary>
    /// Shows the message dialog. CheckInput and sys_button1_Click use it for validation and save
    /// errors.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Reads the value for a column name, not for an element. Username and company id come from the
    /// hidden boxes. Other columns come from the text box of the element recorded in htChildName,
    /// falling back to the stored value when no text box with that ID exists. A column with no
    /// element yields "".
    /// </summary>
    private string GetUserInputText(string strField)
    {
        string strTxt = "";
        Control oPanel = phCtrls;
        if (strField == "sys_site_username")
        {
            return sys_site_usernameH.Text;
        }
        else if (strField == "sys_company_id")
        {
            return sys_company_idH.Text;
        }
        else
        {
            if (htChildName[strField] != null)
            {
                // The (TextBox) cast only applies to what FindControl returns for a "text" ID.
                // Drop-downs and date pickers use other prefixes, so they are not found here and
                // take the stored-value path.
                TextBox textCtrl = (TextBox)oPanel.FindControl("text" + htChildName[strField].ToString());
                if (textCtrl != null)
                {
                    strTxt = textCtrl.Text;
                }
                else
                {
                    strTxt = GetValue(strField);
                }
            }
            // At company level, the site id is prefixed with the company id; company "C1" and
            // entered text "North" give "C1/North". SaveData compares this combined form with the
            // original id.
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                if (strField == "sys_siteid" && sys_company_idH.Text != "")
                {
                    strTxt = sys_company_idH.Text + "/" + strTxt;
                }
            }
            return strTxt;
        }
    }

    /// <summary>
    /// Reads the posted value of one element's control by rebuilding its ID from the element name
    /// and the same prefix rules LoadCtrl used. Elements that are not "field" or "sys_" elements,
    /// such as labels, images and links, return "".
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strName = child.InnerText;
        if (strName == "sys_site_username")
        {
            return sys_site_usernameH.Text;
        }
        else if (strName == "sys_company_id")
        {
            return sys_company_idH.Text;
        }
        else
        {
            string strVal = "";
            Control oPanel = phCtrls;
            if (child.Name.Length >= "field".Length && child.Name.Substring(0, "field".Length).ToLower() == "field")
            {
                if (child.Name.Length >= "fieldc".Length && child.Name.Substring(0, "fieldc".Length).ToLower() == "fieldc")
                {//combobox
                    WebDropDown ctrl = (WebDropDown)oPanel.FindControl("dd" + child.Name);
                    if (ctrl != null)
                    {
                        strVal = ctrl.SelectedValue;
                    }
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor ctrl = (RadEditor)oPanel.FindControl("html" + child.Name);
                        if (ctrl != null)
                        {
                            strVal = ctrl.Content;
                        }
                    }
                    else if (DataDesignDA.GetFieldType("site", child.InnerText) == "DateTime")
                    {//time
                        WebDatePicker ctrl = (WebDatePicker)oPanel.FindControl("datepicker" + child.Name);
                        if (ctrl != null)
                        {
                            strVal = ctrl.Text;
                        }
                    }
                    else
                    {//textbox
                        TextBox ctrl = (TextBox)oPanel.FindControl("text" + child.Name);
                        if (ctrl != null)
                        {
                            strVal = ctrl.Text;
                        }
                    }
                }
            }
            else if (child.Name.Length >= "sys_".Length && child.Name.Substring(0, "sys_".Length).ToLower() == "sys_")
            {
                if (child.InnerText == "sys_siteid")
                {
                    // Delegates to GetUserInputText so that the company prefix is applied to the
                    // site id in the same way everywhere.
                    strVal = GetUserInputText("sys_siteid");
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor ctrl = (RadEditor)oPanel.FindControl("html" + child.Name);
                        if (ctrl != null)
                        {
                            strVal = ctrl.Content;
                        }
                    }
                    else
                    {
                        TextBox ctrl = (TextBox)oPanel.FindControl("text" + child.Name);
                        if (ctrl != null)
                        {
                            strVal = ctrl.Text;
                        }
                    }
                }
            }
            return strVal;
        }
    }

    #endregion

    #region access data

    /// <summary>
    /// Checks every element in document order and stops at the first failure. It shows a message
    /// that uses the caption attribute, or the column name when there is no caption, and returns
    /// false. It returns true when everything passes or there is no form.
    /// </summary>
    private bool CheckInput()
    {//check validation of user input i.e dates and numbers
        if (xmlForm.DocumentElement == null)
            return true;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strVal = GetUserInput(child);
            string strHead = child.GetAttribute("caption") != "" ? child.GetAttribute("caption") : child.InnerText;

            if (child.InnerText == "sys_siteid")
            {
                // Takes an empty site name for the entered id as meaning no id was given.
                if (UserDA.GetSiteNameFrmSiteId(strVal) == "")
                {
                    ShowMsg(Application["appsiteterm"] + " id cannot be empty.");
                    return false;
                }
                //Check duplication
                strNewPK = strVal;
                string strOld = "";
                if (ViewState["sys_siteid"] != null)
                {
                    strOld = ViewState["sys_siteid"].ToString();
                }
                // The duplicate check runs only when the id differs from the one the page was
                // loaded with, so saving an unchanged record does not find its own row. For a new
                // record the original id is "", so every entered id is checked.
                if (strOld != strNewPK)
                {
                    if (UserDA.CheckExistSiteById(strVal))
                    {
                        ShowMsg("You already have this " + Application["appsiteterm"] + " established.");
                        return false;
                    }
                }
            }
            // These prefix tests are case-sensitive, unlike the lower-cased tests in LoadCtrl, and
            // they accept "sys_field" rather than any "sys_" name.
            if ((child.Name.Length >= "sys_field".Length && child.Name.Substring(0, "sys_field".Length) == "sys_field") ||
                (child.Name.Length >= "field".Length && child.Name.Substring(0, "field".Length) == "field"))
            {//check field
                // Columns missing from htCols skip the rest of the loop body, including the
                // required check below.
                if (htCols[child.InnerText] == null)
                {
                    continue;
                }
                string strType = htCols[child.InnerText].ToString();
                if (strType == "Integer")
                {
                    if (strVal != "")
                    {
                        // sys_field1 is exempt from the integer checks.
                        if (child.Name != "sys_field1")
                        {
                            if (!LayUtil.IsNumeric(strVal))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strHead + "\" field.");
                                return false;
                            }
                            Int32 iVal;
                            // Integer values must fit a 16-bit signed range: "-5" passes, while
                            // "40000" fails with the range message.
                            if (!Int32.TryParse(strVal, out iVal) || iVal > 32767 || iVal < -32768)
                            {
                                ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \"" + strHead + "\" field.");
                                return false;
                            }
                        }
                    }
                }
                else if (strType == "Decimal")
                {
                    if (strVal != "")
                    {
                        if (!LayUtil.IsNumeric(strVal))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strHead + "\" field.");
                            return false;
                        }
                    }
                }
                else if (strType == "DateTime")
                {
                }
                else if (strType == "Text")
                {
                    string strColSize = "";
                    if (htColSize[child.InnerText] != null)
                    {
                        strColSize = htColSize[child.InnerText].ToString();
                    }
                    if (strColSize != "" && LayUtil.IsNumeric(strColSize))
                    {
                        // Example: with a column size of 50, a 51-character entry is rejected.
                        if (strVal.Length > Int32.Parse(strColSize))
                        {
                            ShowMsg("You can only enter a maximum of " + strColSize + " characters in the \"" + strHead + "\" field.");
                            return false;
                        }
                    }
                }
                //check required field
                if (child.GetAttribute("userreq") == "true")
                {
                    if (strVal == "")
                    {
                        ShowMsg("You must enter a value in the \"" + strHead + "\" field.");
                        return false;
                    }
                }
            }
        }
        return true;
    }

    private SqlCommand GetInsCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;

        SqlParameter par;
        string strCmd;
        bool bFirst = true;

        strCmd = "INSERT INTO [site](";
        string strValCmd = " VALUES(";
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strVal = GetUserInput(child);
            if (child.Name.Length >= "sys_field".Length && child.Name.Substring(0, "sys_field".Length) == "sys_field" ||
                child.Name.Length >= "field".Length && child.Name.Substring(0, "field".Length) == "field")
            {
                //save to db
                if (!bFirst)
                {
                    strCmd = strCmd + ",";
                    strValCmd = strValCmd + ",";
                }
                // bFirst makes sure the comma goes between entries and never before the first one.
                bFirst = false;
                strCmd = strCmd + child.InnerText;
                if (strVal == "")
                {
                    strValCmd = strValCmd + "NULL";
                }
                else
                {
                    strValCmd = strValCmd + "@" + child.Name;
                    par = new SqlParameter();
                    par.ParameterName = "@" + child.Name;
                    par.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("site", child.InnerText) == "DateTime")
                    {
                        // The posted date text is parsed with the server culture. A value equal to
                        // DateTime.MinValue is stored as DBNull.
                        DateTime dt = DateTime.Parse(strVal);
                        if (dt > DateTime.MinValue)
                        {
                            par.Value = dt;
                        }
                        else
                        {
                            par.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Non-date values pass through RplTm before they are stored.
                        par.Value = LayUtil.RplTm(Application, strVal);
                    }
                    cmd.Parameters.Add(par);
                }
            }
        }
        strCmd = strCmd + ")" + strValCmd + ")";
        cmd.CommandText = strCmd;

        return cmd;
    }

    /// <summary>
    /// Builds an UPDATE with one SET item per field element. An empty input becomes "column=NULL",
    /// and any other value gets a parameter named after the element. The sys_siteid element is
    /// skipped, so the id itself never changes through this command.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;

        SqlParameter par;
        string strCmd;
        bool bFirst = true;

        strCmd = "UPDATE [site] SET ";
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {//user input
            if (child.InnerText == "sys_siteid")
            {//ignor sys_siteid
                continue;
            }
            string strVal = GetUserInput(child);
            if (child.Name.Length >= "sys_field".Length && child.Name.Substring(0, "sys_field".Length) == "sys_field" ||
                child.Name.Length >= "field".Length && child.Name.Substring(0, "field".Length) == "field")
            {
                //save to db
                if (!bFirst)
                {
                    strCmd = strCmd + ",";
                }
                bFirst = false;
                if (strVal == "")
                {
                    strCmd = strCmd + child.InnerText + "=NULL";
                }
                else
                {
                    strCmd = strCmd + "[" + child.InnerText + "]=@" + child.Name;
                    par = new SqlParameter();
                    par.ParameterName = "@" + child.Name;
                    par.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("site", child.InnerText) == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(strVal);
                        if (dt > DateTime.MinValue)
                        {
                            par.Value = dt;
                        }
                        else
                        {
                            par.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        par.Value = LayUtil.RplTm(Application, strVal);
                    }
                    cmd.Parameters.Add(par);
                }
            }
        }
        // The row is matched by the id the page was opened with, held in ViewState, not by the id
        // the user entered.
        strCmd += " WHERE sys_siteid=@sys_siteid";
        par = new SqlParameter();
        par.ParameterName = "@sys_siteid";
        par.Direction = ParameterDirection.Input;
        par.Value = ViewState["sys_siteid"].ToString();
        cmd.Parameters.Add(par);
        cmd.CommandText = strCmd;

        return cmd;
    }

    #endregion

    /// <summary>
    /// Chooses one of three paths. No original id means insert. An unchanged id means update. A
    /// changed id means insert a new row, move the references in six tables from the old id to the
    /// new one, and delete the old row. Example: old "A" and new "B" insert B, repoint euser,
    /// request, suspend, analsite, analgroupsite and priorityavail, then delete A.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cmd;
        string strOld = "";
        if (ViewState["sys_siteid"] != null)
        {
            strOld = ViewState["sys_siteid"].ToString();
        }

        if (strOld == "")
        {//insert new record
            cmd = GetInsCmd();
            return LayUtilDA.RunSqlCmd(cmd);
        }
        else
        {
            // Compared in the same form that GetUserInputText returns, company prefix included
            // when that setting is on.
            string strNew = GetUserInputText("sys_siteid");
            if (strOld == strNew)
            {//update existing record, id not changed
                cmd = GetUpdCmd();
                return LayUtilDA.RunSqlCmd(cmd);
            }
            else
            {//update existing record, id changed
                cmd = GetInsCmd();
                // If the insert fails, nothing else runs. After a successful insert, the result of
                // each UpdSiteId call is not checked, and only the result of DelSite decides the
                // return value.
                if (LayUtilDA.RunSqlCmd(cmd))
                {
                    UserDA.UpdSiteId("euser", strOld, strNew);
                    UserDA.UpdSiteId("request", strOld, strNew);
                    UserDA.UpdSiteId("suspend", strOld, strNew);
                    UserDA.UpdSiteId("analsite", strOld, strNew);
                    UserDA.UpdSiteId("analgroupsite", strOld, strNew);
                    UserDA.UpdSiteId("priorityavail", strOld, strNew);
                    return UserDA.DelSite(strOld);
                }
                else
                {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Validation comes first, so nothing is written when CheckInput shows a message. After a
    /// successful save the user is sent back to the page that opened this one.
    /// </summary>
    protected void sys_button1_Click(Object sender, ImageClickEventArgs e)
    {//SAVE
        if (!CheckInput())
            return;
        if (SaveData())
        {
            // Pages opened with Addsite=true return to SelSite.aspx with SaveSite=true and the
            // CtrID session value.
            if (ViewState["Addsite"].ToString() == "true")
            {
                Response.Redirect("SelSite.aspx?SaveSite=true" + "&CtrlID=" + Session["CtrID"]);
            }
            else
            {
                Response.Redirect("UGSite.aspx");
            }
        }
        else
        {
            ShowMsg("Failed to save data.");
            return;
        }
        Session["Sitedoc"] = "";
        Session["SecndSitedoc"] = "";
    }

    /// <summary>
    /// Wired to the site id box. When the user edits the id, the old folder key is cleared and the
    /// new text becomes the second key, which btnUpload_Click falls back to.
    /// </summary>
    private void ctrl_TextChanged(object sender, EventArgs e)
    {
        Session["Sitedoc"] = "";
        Session["SecndSitedoc"] = ((TextBox)sender).Text;
    }
    /// <summary>
    /// Rejects a fixed set of extensions, compared after trimming and lower-casing, with a message.
    /// Otherwise it saves the file under the site folder that RequestDA.GetSiteFileFullPath builds
    /// from a session key. Any exception during the save shows a failure message.
    /// </summary>
    protected void btnUpload_Click(Object sender, ImageClickEventArgs e)
    {
        string fn = fuMain.FileName;

        // A null extension is treated as "", which is not in the blocked list.
        string strExt = (LayUtil.GetFileExt(fn) ?? "").Trim().ToLowerInvariant();

        if (strExt == "dll" || strExt == "hta" || strExt == "exe" ||
            strExt == "vbs" || strExt == "asp" || strExt == "aspx" || strExt == "js" ||
            strExt == "config" || strExt == "asax" || strExt == "ascx" || strExt == "ashx" ||
            strExt == "asmx" || strExt == "axd" || strExt == "cshtml" || strExt == "vbhtml" ||
            strExt == "svc" || strExt == "master" || strExt == "cdx" || strExt == "xamlx" ||
            strExt == "shtml" || strExt == "shtm" || strExt == "stm" || strExt == "cer" ||
            strExt == "asa" || strExt == "rem" || strExt == "soap")
        {
            lbMSGAttach.Text = "You are not permitted to upload illegal file types.";

        }
        else
        {
            try
            {
                string doc = Session["Sitedoc"].ToString();
                // When Sitedoc contains "/": a slash only at the end is dropped into the local
                // doc, leaving the session value unchanged. Otherwise the part after the first
                // slash replaces Sitedoc, so "C1/North" becomes "North".
                if (Session["Sitedoc"].ToString().Contains("/"))
                {
                    int pos = Session["Sitedoc"].ToString().IndexOf("/");
                    if (pos != -1)
                    {
                        if (pos == Session["Sitedoc"].ToString().Length - 1)
                        {
                            doc = Session["Sitedoc"].ToString().Substring(0, Session["Sitedoc"].ToString().Length - 1);
                        }
                        else
                        {
                            doc = Session["Sitedoc"].ToString().Substring(pos + 1);
                            Session["Sitedoc"] = doc;
                        }
                    }
                }
                // A non-empty Sitedoc is used as the folder key, except for the "New Site" value,
                // where the edited SecndSitedoc is chosen when it is set. An empty Sitedoc, as
                // left by ctrl_TextChanged, makes SecndSitedoc the key.
                if (Session["Sitedoc"].ToString() != "")
                {
                    if (Session["Sitedoc"].ToString() == "New Site")
                    {
                        if (Session["SecndSitedoc"] != "")
                        {
                            if (Session["SecndSitedoc"] == Session["Sitedoc"])
                            {
                                fuMain.SaveAs(RequestDA.GetSiteFileFullPath(Session["Sitedoc"].ToString(), fn));
                            }
                            else
                            {
                                fuMain.SaveAs(RequestDA.GetSiteFileFullPath(Session["SecndSitedoc"].ToString(), fn));
                            }
                        }
                        else
                        {
                            fuMain.SaveAs(RequestDA.GetSiteFileFullPath(Session["Sitedoc"].ToString(), fn));
                        }
                    }
                    else
                    {
                        fuMain.SaveAs(RequestDA.GetSiteFileFullPath(Session["Sitedoc"].ToString(), fn));
                    }
                }
                else
                {
                    fuMain.SaveAs(RequestDA.GetSiteFileFullPath(Session["SecndSitedoc"].ToString(), fn));
                }
                // The dialog is hidden only after SaveAs returns without an exception.
                dialogInfo.WindowState = DialogWindowState.Hidden;
            }
            catch
            {
                lbMSGAttach.Text = "Failed to upload attachment.";
            }
        }
    }
    /// <summary>
    /// Fills a drop-down from the list named by the element's values attribute. A blank item always
    /// comes first, followed by one item per listitem row with the same text and value. On a new
    /// record, each row whose isdefault is not empty is selected in turn, so the last such row
    /// stays selected. For an existing record, LoadCtrl sets the stored value after this returns.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        //Fill in Drop down
        DataSet ds = LibComboDA.GetSubItemList(strList);
        DropDownItem item = new DropDownItem("", "");
        dd.Items.Add(item);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                item = new DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(item);
                // An empty ViewState id means a new record, the same test that LoadVal uses.
                if (ViewState["sys_siteid"].ToString() == "")
                {//New record, select default item
                    if (row["isdefault"].ToString() != "")
                    {
                        dd.SelectedValue = row["listitem"].ToString();
                    }
                }
            }
            if (ViewState["sys_siteid"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    #region data prase

    /// <summary>
    /// Returns the stored value of a column, or a default when no row was loaded. For sys_siteid
    /// the default is "New " plus the appsiteterm setting, and that text is also copied into the
    /// hidden id box. Company id keeps whatever the hidden box holds. Every other column gets "".
    /// </summary>
    public string GetValue(string strField)
    {
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            string strTxt = "";
            switch (strField)
            {
                case "sys_siteid":
                    strTxt = "New " + Application["appsiteterm"];
                    sys_site_usernameidH.Text = strTxt;
                    break;

                case "sys_company_id":
                    strTxt = sys_company_idH.Text;
                    break;

                default:
                    strTxt = "";
                    break;
            }
            return strTxt;
        }
        else
        {
            try
            {
                // A column missing from the result throws and is caught below. A database null
                // turns into "" through ToString.
                return ds.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }
    }
    #endregion
}
