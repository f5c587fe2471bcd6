/*
 * Renders and saves an admin edit form for one row of the priority table, laid out by the
 * "priority" form XML. Each request loads that XML and reads the row named by the sys_priority_id
 * in ViewState into ds; on the first load that key comes from the query string. It then collects
 * column types and sizes into htCols and htColSize, and LoadCtrl builds absolutely positioned
 * controls into phCtrls. The controls are created in code, so the same build runs again on every
 * postback; this lets posted values and the save button's Click handler reach them. On save,
 * CheckInput validates the values read back through GetUserInput and records the typed key in
 * strNewPK. SaveData then runs an INSERT or an UPDATE, or for a changed key an insert, a
 * repointing of dependants and a delete, before returning to LibPriority.aspx.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI;
using System.Data.SqlClient;
using Telerik.Web.UI;

public partial class Admin_PriorityDetail : System.Web.UI.Page
{
    #region MyPage
    public String strBackImg = "";
    /// <summary>
    /// Key value typed into the form. CheckInput sets it and SaveData compares it with the
    /// ViewState key, so CheckInput must run first on each save. It stays empty on requests that do
    /// not save.
    /// </summary>
    public String strNewPK = "";

#region InitVariable
    /// <summary>
    /// Form layout loaded from the "priority" form XML. Each child of its root describes one
    /// on-screen item: the element name chooses the kind of control, and the inner text names the
    /// table column or carries the caption.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Result of LoadVal's query for the current key. GetValue reads its first row, and an empty
    /// result means a new record.
    /// </summary>
    public DataSet ds = null;
    /// <summary>
    /// Maps each column name of the priority table to its type string (Integer, Decimal, Text and
    /// so on). CheckInput uses it to choose its validation.
    /// </summary>
    public Hashtable htCols = null;
    /// <summary>
    /// Maps each column name to its size string. LoadCtrl uses it for text box MaxLength and
    /// CheckInput uses it for the Text length limit.
    /// </summary>
    public Hashtable htColSize = null;
#endregion

    #region Event Handler
    /// <summary>
    /// Handles the Init event of the Page control.
    /// </summary>
    private void Page_Init()
    {
    }
   
    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs before anything else on every request, first load and
        // postback alike.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // The message dialog starts hidden; ShowMsg opens it only when validation fails.
            dialogMsg.WindowState = DialogWindowState.Hidden;
        }
        if (!IsPostBack)
        {            
            // The key is read from the query string only on the first request and then kept in
            // ViewState. It survives postbacks there, and SaveData compares it with the key typed
            // into the form.
            SaveQueryStr();
            MyInit();
        }
        else
        {
            // Postbacks rebuild the same controls with the same IDs. Without this, FindControl in
            // GetUserInput would find nothing and the dynamically wired sys_button1 Click handler
            // would never run. ASP.NET applies posted values to controls added during Load in a
            // second pass after Load, replacing the database values LoadCtrl put in.
            MyInit2();
        }
    }
        
    /// <summary>
    /// Saves the query STR.
    /// </summary>
    private void SaveQueryStr()
    {
        //priority id
        ViewState["sys_priority_id"] = LayUtil.GetQueryString(Request, "sys_priority_id");
    }

    /// <summary>
    /// My initialize.
    /// </summary>
    private void MyInit()
    {
        // Order matters here. LoadVal needs xmlForm for its lookup columns, and LoadCtrl needs ds,
        // htCols and htColSize filled first.
        xmlForm = FormXMLUtil.LoadFormXML("priority");
        LoadVal();

        String strTable = "priority";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet dsTmp = DataDesignDA.GetTblCol(strTable); 
        if (dsTmp != null && dsTmp.Tables.Count > 0)
        {
            foreach (DataRow dr in dsTmp.Tables[0].Rows)
            {
                // Hashtable.Add throws on a repeated key, so the column list must not name a
                // column twice. A null or tableless result leaves both tables empty.
                htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
            }
        }

        LoadCtrl();

        //Font Setup
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// My initialize2.
    /// </summary>
    private void MyInit2()
    {
        // Same steps as MyInit, repeated so that the control tree on a postback matches the one
        // built on the first request.
        xmlForm = FormXMLUtil.LoadFormXML("priority");
        LoadVal();

        String strTable = "priority";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet dsTmp = DataDesignDA.GetTblCol(strTable); 
        if (dsTmp != null && dsTmp.Tables.Count > 0)
        {
            foreach (DataRow dr in dsTmp.Tables[0].Rows)
            {
                htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
            }
        }

        LoadCtrl();

        //Font Setup
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Loads the val.
    /// </summary>
    private void LoadVal()
    {
        // Builds a query for the one priority row. It selects all of the row's columns plus one
        // scalar subquery for each form element whose displaytable names another table, aliased by
        // the element's inner text so GetValue can read it like a column.
        String strTable = "priority";
        StringBuilder strSQL = new StringBuilder("SELECT [" + strTable + "].* ");
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            String strLookupTable = child.GetAttribute("displaytable");
            String strLookupTableLink = child.GetAttribute("displaytablelink");
            String strMainTableLink = child.GetAttribute("mastertablelink");
            // Elements without displaytable, or whose displaytable is priority itself, get their
            // value from priority's own columns and add nothing here.
            if (strLookupTable != "" && strLookupTable != strTable)
            { 
                // For example, displaytable "x", displaytablelink "id", mastertablelink "x_id" and
                // inner text "x_name" append ", (SELECT x_name FROM [x] WHERE
                // [x].id=[priority].x_id) AS x_name".
                strSQL.Append(", (SELECT " + child.InnerText + " FROM [" + strLookupTable +
                               "] WHERE [" + strLookupTable + "]." + strLookupTableLink + "=[" +
                               strTable + "]." + strMainTableLink + ") AS " + child.InnerText);
            }
        }
        strSQL.Append(" FROM [" + strTable + "]");
        // With no key, the comparison with Null matches no row under SQL Server's default
        // ANSI_NULLS setting. ds then holds an empty table and GetValue supplies the new-record
        // defaults.
        if (ViewState["sys_priority_id"] == null || ViewState["sys_priority_id"].ToString() == "")
        {
            strSQL.Append(" WHERE sys_priority_id = Null");
        }
        else
        {
            // Single quotes in the key are doubled so the value stays inside its string literal;
            // a'b becomes 'a''b'.
            strSQL.Append(" WHERE sys_priority_id='" + ViewState["sys_priority_id"].ToString().Replace("'", "''") + "'");
        }
        // ds is read by LoadCtrl through GetValue and is also handed to LayUtil.RplDataVal for
        // hyperlink URLs.
        ds = LayUtilDA.GetDSSQL(strSQL.ToString());
    }

    /// <summary>
    /// Sets the control att.
    /// </summary>
    /// <param name="ctrl">The control.</param>
    private void SetCtrlAtt(Control ctrl)
    {
    }

    /// <summary>
    /// Loads the control.
    /// </summary>
    private void LoadCtrl()
    {
        // Every generated control goes into the phCtrls placeholder, which GetUserInput later
        // searches by ID.
        Control ctrl = phCtrls;
        // With no root element nothing is rendered and StyleArea keeps its markup content.
        if (xmlForm.DocumentElement == null)
        {
            return;
        }

        // Collects font CSS from each drop-down and writes it into StyleArea once, after the loop.
        StringBuilder strStyle = new StringBuilder("<style type=\"text/css\">");
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The stored value for the element's column, or the new-record default from GetValue.
            String strValue = GetValue(child.InnerText);
            // Branches are tested in order on the element-name prefix, case-insensitively. "sys_b"
            // must be tested before the broader "sys_" so that buttons do not fall into the field
            // branches.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                // A label shows the element's inner text as its caption, not a column value.
                Label lbTmp = new Label();
                lbTmp.Text = LayUtil.RplTm(Application, child.InnerText);
                lbTmp.ID = "lb" + child.Name;
                lbTmp.Style["Top"] = child.GetAttribute("top") + "px";
                lbTmp.Style["Left"] = child.GetAttribute("left") + "px";
                lbTmp.Style["Position"] = "absolute";
                lbTmp.Font.Name = child.GetAttribute("font-family");
                lbTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lbTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                {
                    lbTmp.Font.Bold = true;
                }

                ctrl.Controls.Add(lbTmp);
                // The element with tabindex 1 receives the initial focus; if several have it, the
                // last Focus call made wins.
                if (child.GetAttribute("tabindex") == "1")
                {
                    lbTmp.Focus();
                }
            }
            else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Read-only fields show the column value as a label. GetUserInput returns an empty
                // string for them and the save commands skip their names, so they are never
                // written.
                Label lbTmp = new Label();
                lbTmp.Text = strValue;
                lbTmp.ID = "lb" + child.Name;
                lbTmp.Style["Top"] = child.GetAttribute("top") + "px";
                lbTmp.Style["Left"] = child.GetAttribute("left") + "px";
                lbTmp.Style["Position"] = "absolute";
                lbTmp.Font.Name = child.GetAttribute("font-family");
                lbTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lbTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                ctrl.Controls.Add(lbTmp);
                if (child.GetAttribute("tabindex") == "1")
                {
                    lbTmp.Focus();
                }
            }
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hlTmp = new HyperLink();
                hlTmp.Target = child.GetAttribute("target");
                hlTmp.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), ds);

                // An image attribute makes this an image link with the imagealt text as tooltip.
                // The font settings apply only to text links.
                if (child.GetAttribute("image") != "")
                {
                    hlTmp.ImageUrl = child.GetAttribute("image");
                    hlTmp.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                }
                else
                {
                    hlTmp.Text = LayUtil.RplTm(Application, child.InnerText);
                    hlTmp.Font.Name = child.GetAttribute("font-family");
                    hlTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hlTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }
                hlTmp.ID = "hl" + child.Name;
                hlTmp.Style["Top"] = child.GetAttribute("top") + "px";
                hlTmp.Style["Left"] = child.GetAttribute("left") + "px";
                hlTmp.Style["Position"] = "absolute";
                ctrl.Controls.Add(hlTmp);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hlTmp.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                // Elements named fieldc… become drop-downs filled from the list named in their
                // values attribute. Other field elements get an editor chosen by the column's
                // type.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    //dropdown
                    WebDropDown ddTmp = new WebDropDown();
                    ddTmp.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        ddTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    String strWidthTmp = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidthTmp))
                    {
                        strWidthTmp = LayUtil.DDDefWidth;
                    }
                    ddTmp.Width = new Unit(strWidthTmp + "px");

                    //css of font
                    strStyle.Append(LayUtil.GetDropDownFontCss(ddTmp, child.GetAttribute("font-family"),
                                           child.GetAttribute("font-size") + "px"));
                    
                    ddTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    ddTmp.Style["Left"] = child.GetAttribute("left") + "px";
                    ddTmp.Style["Position"] = "absolute";

                    //z-index, topview
                    String strZ = "20000";
                    String strTop = child.GetAttribute("top");
                    int iTmp = 0;
                    // The z-index is 20000 minus the top offset, so a drop-down placed higher on
                    // the form stacks above lower ones and its open list covers the controls
                    // beneath. Top 120 gives 19880 and top 300 gives 19700; a non-numeric top
                    // keeps 20000.
                    if (int.TryParse(strTop, out iTmp))
                    { 
                        int iValZ = 20000 - iTmp;
                        strZ = iValZ.ToString();
                    }
                    ddTmp.Style["Z-Index"] = strZ;
                    ddTmp.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddTmp.DropDownContainerHeight = new Unit("0px");

                    ddTmp.Font.Name = child.GetAttribute("font-family");
                    ddTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    ddTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    ddTmp.DisplayMode = DropDownDisplayMode.DropDown;
                    
                    // bEmpty is true unless the element is marked userreq="true".
                    Boolean bEmpty = false;
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }
                    // SetDropDown adds a blank item first and may preselect a default. A non-empty
                    // stored value then replaces that selection below.
                    SetDropDown(ddTmp, child.GetAttribute("values"), bEmpty);

                    if (strValue != "")
                    {
                        ddTmp.SelectedValue = strValue;
                    }
                    ctrl.Controls.Add(ddTmp);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        ddTmp.Focus();
                    }
                }
                else
                {
                    // The column type comes from DataDesignDA. When it is empty no control is
                    // created, so GetUserInput later finds nothing for this element.
                    String strType = DataDesignDA.GetFieldType("priority", child.InnerText);
                    if (strType != "")
                    {
                        // The htmleditor flag takes precedence over the column type. The editor is
                        // wrapped in a div, and its position is set on that div.
                        if (child.GetAttribute("htmleditor") == "true")
                        {
                            RadEditor htmlTmp = LayUtil.CreateHTMLEditor(Page, child);
                            htmlTmp.Content = strValue;
                            //for position
                            HtmlGenericControl divTmp = new HtmlGenericControl("div");
                            divTmp.Style["Top"] = child.GetAttribute("top") + "px";
                            divTmp.Style["Left"] = child.GetAttribute("left") + "px";
                            divTmp.Style["Position"] = "absolute";
                            divTmp.Controls.Add(htmlTmp);
                            ctrl.Controls.Add(divTmp);
                            if (child.GetAttribute("tabindex") == "1")
                            {
                                htmlTmp.Focus();
                            }
                        }
                        else if (strType == "DateTime")
                        {
                            String strWidthTmp = child.GetAttribute("width");                            
                            if (!LayUtil.IsNumeric(strWidthTmp))
                            {
                                strWidthTmp = LayUtil.DatePickerDefWidth;
                            }
                            WebDatePicker datepkTmp = new WebDatePicker();
                            datepkTmp.Width = new Unit(strWidthTmp + "px");

                            datepkTmp.ID = "datepicker" + child.Name;
                            // Format "g" is the .NET general pattern: short date plus short time
                            // in the current culture. It is used for both display and editing, and
                            // the save path parses that text back with DateTime.Parse.
                            datepkTmp.DisplayModeFormat = "g";
                            datepkTmp.EditModeFormat = "g";
                            datepkTmp.Font.Name = child.GetAttribute("font-family");
                            datepkTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            datepkTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                            datepkTmp.Style["Top"] = child.GetAttribute("top") + "px";
                            datepkTmp.Style["Left"] = child.GetAttribute("left") + "px";
                            datepkTmp.Style["Position"] = "absolute";
                            datepkTmp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Up;
                            // A stored value comes first. Otherwise autopopulate fills in the
                            // current server time, and failing that the picker is made nullable
                            // and left empty.
                            if (strValue != "")
                            {
                                // DateTime.Parse uses the current culture, so the stored value's
                                // text must be parseable in it.
                                DateTime dtTmp = DateTime.Parse(strValue);
                                datepkTmp.Value = dtTmp;
                            }
                            else if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dtTmp = DateTime.Now;
                                datepkTmp.Value = dtTmp;
                            }
                            else
                            {
                                datepkTmp.Nullable = true;
                                datepkTmp.Value = null;
                            }
                            ctrl.Controls.Add(datepkTmp);
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            {
                                datepkTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                            }
                            if (child.GetAttribute("tabindex") == "1")
                            {
                                datepkTmp.Focus();
                            }
                        }
                        else
                        {
                            TextBox txtTmp = new TextBox();
                            txtTmp.ID = "text" + child.Name;
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            {
                                txtTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                            }
                            txtTmp.Style["Top"] = child.GetAttribute("top") + "px";
                            txtTmp.Style["Left"] = child.GetAttribute("left") + "px";
                            txtTmp.Style["Position"] = "absolute";
                            txtTmp.Font.Name = child.GetAttribute("font-family");
                            txtTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            txtTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                            String strWidthTmp = child.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidthTmp))
                            {
                                strWidthTmp = LayUtil.TextDefWidth;
                            }
                            txtTmp.Width = new Unit(strWidthTmp + "px");

                            String strHeight = child.GetAttribute("height");
                            // A numeric height makes the box multi-line, with height counted in
                            // 16-pixel rows: height 3 gives 48px. The sys_ branches below use
                            // height as pixels directly.
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                txtTmp.TextMode = TextBoxMode.MultiLine;
                                txtTmp.Height = new Unit((int.Parse(strHeight) * 16) + "px");
                            }

                            //format
                            if (strType == "Decimal" && LayUtil.IsNumeric(strValue))
                            {
                                strValue = String.Format("{0:F2}", float.Parse(strValue));
                            }

                            txtTmp.Text = strValue;
                            // Every field element's inner text must be a key in htColSize, or the
                            // indexer returns null and ToString throws. A size that will not parse
                            // as int leaves MaxLength unset.
                            String strSize = htColSize[child.InnerText].ToString();
                            if (LayUtil.IsNumeric(strSize))
                            {
                                try
                                {
                                    txtTmp.MaxLength = int.Parse(strSize);
                                }
                                catch
                                { }
                            }
                            ctrl.Controls.Add(txtTmp);
                            if (child.GetAttribute("tabindex") == "1")
                            {
                                txtTmp.Focus();
                            }
                        }
                    }
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                //image
                HtmlImage imgTmp = new HtmlImage();
                // The image source is the element's inner text itself, not a column value.
                imgTmp.Src = child.InnerText;
                imgTmp.Border = 0;
                imgTmp.Style["Cursor"] = "auto !important";
                imgTmp.Style["Top"] = child.GetAttribute("top") + "px";
                imgTmp.Style["Left"] = child.GetAttribute("left") + "px";
                imgTmp.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    imgTmp.Width = int.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    imgTmp.Height = int.Parse(child.GetAttribute("height"));
                }
                ctrl.Controls.Add(imgTmp);
                if (child.GetAttribute("tabindex") == "1")
                {
                    imgTmp.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Unless LayUtil.GetAttribute reports hide as "true", the button is rendered;
                // otherwise nothing is added for it.
                if (LayUtil.GetAttribute(child, "hide") != "true")
                {
                    // Only sys_button1 saves: its Click is wired to sys_button1_Click, which is
                    // why the controls must be rebuilt on postback. Every other sys_b element
                    // becomes the close button.
                    if (child.Name == "sys_button1")
                    {
                        ImageButton imgbtnTmp = new ImageButton();
                        imgbtnTmp.ImageUrl = child.GetAttribute("image");
                        imgbtnTmp.Click += new ImageClickEventHandler(sys_button1_Click);
                        imgbtnTmp.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                        imgbtnTmp.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                        imgbtnTmp.Style["cursor"] = "hand";
                        imgbtnTmp.Style["Top"] = child.GetAttribute("top") + "px";
                        imgbtnTmp.Style["Left"] = child.GetAttribute("left") + "px";
                        imgbtnTmp.Style["Position"] = "absolute";
                        ctrl.Controls.Add(imgbtnTmp);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            imgbtnTmp.Focus();
                        }
                    }
                    else //close button
                    {
                        ImageButton imgbtnTmp = new ImageButton();
                        imgbtnTmp.ImageUrl = child.GetAttribute("image");
                        // PostBackUrl makes this a cross-page postback to LibPriority.aspx, so
                        // leaving through it runs no save on this page.
                        imgbtnTmp.PostBackUrl = "LibPriority.aspx";
                        imgbtnTmp.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                        imgbtnTmp.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                        imgbtnTmp.Style["cursor"] = "hand";
                        imgbtnTmp.Style["Top"] = child.GetAttribute("top") + "px";
                        imgbtnTmp.Style["Left"] = child.GetAttribute("left") + "px";
                        imgbtnTmp.Style["Position"] = "absolute";
                        ctrl.Controls.Add(imgbtnTmp);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            imgbtnTmp.Focus();
                        }
                    }
                }
            }
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // These five columns hold a user. Each gets a text box followed by a picker link.
                if (child.InnerText == "sys_autoresolve_assignto" ||
                        child.InnerText == "sys_autores_assignto" ||
                        child.InnerText == "sys_autoesc1_assignto" ||
                        child.InnerText == "sys_autoesc2_assignto" ||
                        child.InnerText == "sys_autoesc3_assignto")
                {
                    TextBox txtTmp = new TextBox();                    
                    txtTmp.Text = strValue;
                    txtTmp.ID = "text" + child.Name;
                    String strWidthTmp = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidthTmp))
                    {
                        strWidthTmp = LayUtil.TextDefWidth;
                    }
                    txtTmp.Width = new Unit(strWidthTmp + "px");
                    txtTmp.Font.Name = child.GetAttribute("font-family");
                    txtTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    txtTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    txtTmp.Style["Left"] = child.GetAttribute("left") + "px";
                    txtTmp.Style["Position"] = "absolute";
                    String strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtTmp.TextMode = TextBoxMode.MultiLine;
                        txtTmp.Height = new Unit(strHeight + "px");
                    }
                    String strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            txtTmp.MaxLength = int.Parse(strSize);
                        }
                        catch
                        { }
                    }
                    ctrl.Controls.Add(txtTmp);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtTmp.Focus();
                    }

                    //hyperlink
                    HyperLink hlTmp = new HyperLink();
                    // The link calls the page's client-side selectuser function with the text
                    // box's ClientID. ClientID is read after the box has joined phCtrls, so it
                    // carries the naming-container prefix.
                    hlTmp.NavigateUrl = "javascript:selectuser('" + txtTmp.ClientID +
                                        "','sys_requesttype_id');";
                    hlTmp.ImageUrl = "Application_Images/16x16/select_16px.png";                    
                    hlTmp.ToolTip = "Select " + Application["appuserterm"];
                    hlTmp.ID = "hl" + child.Name;
                    hlTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    // The picker icon sits just right of the text box, at left plus width plus
                    // LayUtil.PixelSpace; left 100 and width 150 give 250 plus PixelSpace. Both
                    // left and the width used must parse as int, or int.Parse throws.
                    hlTmp.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidthTmp) +
                                          LayUtil.PixelSpace) + "px";
                    hlTmp.Style["Position"] = "absolute";
                    ctrl.Controls.Add(hlTmp);
                }
                else if (child.InnerText == "sys_autoresolve_assigntogroup" ||
                    child.InnerText == "sys_autoesc1_assigntogroup" ||
                    child.InnerText == "sys_autoesc2_assigntogroup" ||
                    child.InnerText == "sys_autoesc3_assigntogroup" ||
                    child.InnerText == "sys_autores_assigntogroup")
                {
                    // Group columns are built like the user columns above, except that the text
                    // box is disabled so it cannot be typed into, and the link calls
                    // selectanalgroup instead.
                    TextBox txtTmp = new TextBox();                    
                    txtTmp.Text = strValue;
                    txtTmp.ID = "text" + child.Name;
                    String strWidthTmp = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidthTmp))
                    {
                        strWidthTmp = LayUtil.TextDefWidth;
                    }
                    txtTmp.Width = new Unit(strWidthTmp + "px");
                    txtTmp.Font.Name = child.GetAttribute("font-family");
                    txtTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    txtTmp.Enabled = false;
                    txtTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    txtTmp.Style["Left"] = child.GetAttribute("left") + "px";
                    txtTmp.Style["Position"] = "absolute";
                    String strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtTmp.TextMode = TextBoxMode.MultiLine;
                        txtTmp.Height = new Unit(strHeight + "px");
                    }
                    String strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            txtTmp.MaxLength = int.Parse(strSize);
                        }
                        catch
                        { }
                    }
                    ctrl.Controls.Add(txtTmp);
                    if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtTmp.Focus();
                    }

                    //hyperlink
                    HyperLink hlTmp = new HyperLink();
                    hlTmp.NavigateUrl = "javascript:selectanalgroup('" + txtTmp.ClientID +
                        "','sys_requesttype_id');";
                    hlTmp.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hlTmp.ToolTip = "Select " + Application["appuserterm"]+" Group";
                    hlTmp.ID = "hl" + child.Name;
                    hlTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    hlTmp.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidthTmp) +
                                          LayUtil.PixelSpace) + "px";
                    hlTmp.Style["Position"] = "absolute";
                    ctrl.Controls.Add(hlTmp);
                }
                else if (child.InnerText == "sys_allowedit")
                {
                    //dropdown
                    WebDropDown ddTmp = new WebDropDown();
                    ddTmp.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        ddTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    String strWidthTmp = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidthTmp))
                    {
                        strWidthTmp = LayUtil.DDDefWidth;
                    }
                    ddTmp.Width = new Unit(strWidthTmp + "px");

                    //css of font
                    strStyle.Append(LayUtil.GetDropDownFontCss(ddTmp, child.GetAttribute("font-family"),
                                           child.GetAttribute("font-size") + "px"));
                    
                    ddTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    ddTmp.Style["Left"] = child.GetAttribute("left") + "px";
                    ddTmp.Style["Position"] = "absolute";

                    //z-index, topview
                    String strZ = "20000";
                    String strTop = child.GetAttribute("top");
                    int iTmp = 0;
                    if (int.TryParse(strTop, out iTmp))
                    { 
                        int iValZ = 20000 - iTmp;
                        strZ = iValZ.ToString();
                    }
                    ddTmp.Style["Z-Index"] = strZ;
                    ddTmp.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddTmp.DropDownContainerHeight = new Unit("0px");

                    ddTmp.Font.Name = child.GetAttribute("font-family");
                    ddTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    ddTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // Yes/No flags store 1 or 0, and an empty stored value is shown as No.
                    DropDownItem dditemTmp = new DropDownItem("No", "0");
                    ddTmp.Items.Add(dditemTmp);
                    dditemTmp = new DropDownItem("Yes", "1");
                    ddTmp.Items.Add(dditemTmp);
                    
                    if (strValue == "")
                    {
                        strValue = "0";
                    }
                    ddTmp.SelectedValue = strValue;
                    ctrl.Controls.Add(ddTmp);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        ddTmp.Focus();
                    }
                }
                else if (child.InnerText == "sys_escalate1emailassignee" ||
                    child.InnerText == "sys_escalate2emailassignee" ||
                    child.InnerText == "sys_escalate3emailassignee" ||
                    child.InnerText == "sys_resolveemailassignee" ||
                    child.InnerText == "sys_respondemailassignee")
                {
                    //dropdown
                    WebDropDown ddTmp = new WebDropDown();
                    // Same 0/1 drop-down as sys_allowedit, used for the five assignee e-mail
                    // flags. GetUserInput lists the same names, so their values are read back from
                    // the drop-down.
                    ddTmp.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        ddTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    String strWidthTmp = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidthTmp))
                    {
                        strWidthTmp = LayUtil.DDDefWidth;
                    }
                    ddTmp.Width = new Unit(strWidthTmp + "px");

                    //css of font
                    strStyle.Append(LayUtil.GetDropDownFontCss(ddTmp, child.GetAttribute("font-family"),
                                           child.GetAttribute("font-size") + "px"));

                    ddTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    ddTmp.Style["Left"] = child.GetAttribute("left") + "px";
                    ddTmp.Style["Position"] = "absolute";

                    //z-index, topview
                    String strZ = "20000";
                    String strTop = child.GetAttribute("top");
                    int iTmp = 0;
                    if (int.TryParse(strTop, out iTmp))
                    {
                        strZ = (20000 - iTmp).ToString();
                    }
                    ddTmp.Style["Z-Index"] = strZ;
                    ddTmp.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddTmp.DropDownContainerHeight = new Unit("0px");

                    ddTmp.Font.Name = child.GetAttribute("font-family");
                    ddTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    ddTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    DropDownItem dditemTmp = new DropDownItem("No", "0");
                    ddTmp.Items.Add(dditemTmp);
                    dditemTmp = new DropDownItem("Yes", "1");
                    ddTmp.Items.Add(dditemTmp);

                    if (strValue == "")
                    {
                        strValue = "0";
                    }
                    ddTmp.SelectedValue = strValue;
                    ctrl.Controls.Add(ddTmp);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        ddTmp.Focus();
                    }
                }
                else if (child.GetAttribute("htmleditor") == "true")
                {
                    // sys_ elements flagged htmleditor get the rich editor, wrapped in a
                    // positioned div as in the field branch.
                    RadEditor htmlTmp = LayUtil.CreateHTMLEditor(Page, child); 
                    htmlTmp.Content = strValue;
                    //for position
                    HtmlGenericControl divTmp = new HtmlGenericControl("div");
                    divTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    divTmp.Style["Left"] = child.GetAttribute("left") + "px";
                    divTmp.Style["Position"] = "absolute";
                    divTmp.Controls.Add(htmlTmp);
                    ctrl.Controls.Add(divTmp);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        htmlTmp.Focus();
                    }
                }
                else
                {
                    // Any other sys_ element becomes a plain text box. Unlike the field branch,
                    // its height is taken as pixels and its value is not reformatted by column
                    // type.
                    TextBox txtTmp = new TextBox();                    
                    txtTmp.Text = strValue;
                    txtTmp.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtTmp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    String strWidthTmp = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidthTmp))
                    {
                        strWidthTmp = LayUtil.TextDefWidth;
                    }
                    txtTmp.Width = new Unit(strWidthTmp + "px");
                    txtTmp.Style["Top"] = child.GetAttribute("top") + "px";
                    txtTmp.Style["Left"] = child.GetAttribute("left") + "px";
                    txtTmp.Style["Position"] = "absolute";
                    txtTmp.Font.Name = child.GetAttribute("font-family");
                    txtTmp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtTmp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    String strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtTmp.TextMode = TextBoxMode.MultiLine;
                        txtTmp.Height = new Unit(strHeight + "px");
                    }
                    String strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            txtTmp.MaxLength = int.Parse(strSize);
                        }
                        catch
                        { }
                    }
                    ctrl.Controls.Add(txtTmp);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtTmp.Focus();
                    }
                }
            }
        }
        // The style element is closed even when no drop-down added CSS, so StyleArea always
        // receives one complete style block.
        strStyle.AppendLine("</style>");
        StyleArea.InnerHtml = strStyle.ToString();
    }

    /// <summary>
    /// Shows the MSG.
    /// </summary>
    /// <param name="strMsg">The STR MSG.</param>
    private void ShowMsg(String strMsg)
    {
        // Shows strMsg in the centred message dialog. Callers return false right after, so nothing
        // is saved.
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Gets the user input.
    /// </summary>
    /// <param name="child">The child.</param>
    /// <returns></returns>
    private String GetUserInput(XmlElement child)
    {
        // Returns the posted value of the control LoadCtrl built for the element, found by the
        // same ID prefix plus element name, or an empty string when no such control exists. The
        // branching must mirror LoadCtrl's, or a lookup can find a control of another type and the
        // cast throws.
        String strUserInput = "";

        Control ctrl = phCtrls;

        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                WebDropDown ddTmp = (WebDropDown)ctrl.FindControl("dd" + child.Name);
                if (ddTmp != null)
                {
                    strUserInput = ddTmp.SelectedValue;
                }
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                // The editor is looked up as "html" plus the element name, so the editor from
                // LayUtil.CreateHTMLEditor has to carry that ID.
                RadEditor htmlTmp = (RadEditor)ctrl.FindControl("html" + child.Name);
                if (htmlTmp != null)
                {
                    strUserInput = htmlTmp.Content;
                }
            }
            else if (DataDesignDA.GetFieldType("priority", child.InnerText) == "DateTime")
            {
                WebDatePicker datepkTmp = (WebDatePicker)ctrl.FindControl("datepicker" + child.Name);
                if (datepkTmp != null)
                {
                    // The date comes back as the picker's text, which GetInsCmd and GetUpdCmd
                    // parse with DateTime.Parse.
                    strUserInput = datepkTmp.Text;
                }
            }
            else
            {
                TextBox txtTmp = (TextBox)ctrl.FindControl("text" + child.Name);
                if (txtTmp != null)
                {
                    strUserInput = txtTmp.Text;
                }
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            // These names must match the drop-down branches in LoadCtrl. Any other sys_ element
            // falls through to the text box lookup.
            if (child.InnerText == "sys_escalate1emailassignee" ||
                child.InnerText == "sys_escalate2emailassignee" ||
                child.InnerText == "sys_escalate3emailassignee" ||
                child.InnerText == "sys_resolveemailassignee" ||
                child.InnerText == "sys_respondemailassignee" ||
                child.InnerText == "sys_allowedit")
            {
                WebDropDown ddTmp = (WebDropDown)ctrl.FindControl("dd" + child.Name);
                if (ddTmp != null)
                {
                    strUserInput = ddTmp.SelectedValue;
                }
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                RadEditor htmlTmp = (RadEditor)ctrl.FindControl("html" + child.Name);
                if (htmlTmp != null)
                {
                    strUserInput = htmlTmp.Content;
                }
            }
            else
            {
                TextBox txtTmp = (TextBox)ctrl.FindControl("text" + child.Name);

                if (txtTmp != null)
                {
                    strUserInput = txtTmp.Text;
                }
            }
        }

        return strUserInput;
    }

    /// <summary>
    /// Checks the input.
    /// </summary>
    /// <returns></returns>
    private Boolean CheckInput()
    {
        // Without a form definition there is nothing to validate, so the save goes ahead.
        if (xmlForm.DocumentElement == null)
        {
            return true;
        }

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            String strValue = GetUserInput(child);
            // Messages use the caption attribute when it is set, otherwise the column name.
            String strLabel = (!string.IsNullOrEmpty(child.GetAttribute("caption"))) ?
                              (child.GetAttribute("caption")) : (child.InnerText);
            
            //get new pk value
            if (child.InnerText == "sys_priority_id")
            {
                // The typed key is kept for SaveData, which compares it with the ViewState key to
                // choose insert, update or rename.
                strNewPK = strValue;

                // The key must pass LayUtil.IsValidName before anything else is checked for it.
                if (!LayUtil.IsValidName(strNewPK))
                {
                    ShowMsg(Application["apppriorityterm"] + " name can only consist of Characters and Numbers.");
                    return false;
                }

                String strOldPK = "";
                if (ViewState["sys_priority_id"] != null)
                {
                    strOldPK = ViewState["sys_priority_id"].ToString();
                }
                // The duplicate check runs only when the typed key differs from the stored one
                // after trimming, so saving an unchanged key does not report itself. For a new
                // record the stored key is empty, so the check runs for any typed key.
                if (strOldPK.Trim() != strValue.Trim() && LibPriorityDA.CheckExistPri(strValue))
                {
                    ShowMsg("You already have this " + Application["apppriorityterm"] + " established.");
                    return false;
                }
            }
            // Only elements whose names start with sys_field or field, compared case-sensitively,
            // are validated. These are the same elements GetInsCmd and GetUpdCmd write.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                // Elements whose column is missing from htCols are skipped entirely, including the
                // userreq check.
                if (htCols[child.InnerText] != null)
                {
                    String strType = htCols[child.InnerText].ToString();
                    if (strType == "Integer")
                    {
                        if (strValue != "")
                        {
                            if (child.Name.ToString() == "sys_field1")
                            {
                            }
                            else if (!LayUtil.IsNumeric(strValue))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strLabel + "\" field.");
                                return false;
                            }
                            else
                            {
                                int iVal = int.Parse(strValue);
                                // Integer columns accept only the 16-bit range: 32767 passes,
                                // while 40000 and -40000 are rejected.
                                if (iVal > 32767 || iVal < -32768)
                                {
                                    ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \"" +
                                            strLabel + "\" field.");
                                    return false;
                                }
                            }
                        }
                    }
                    if (strType == "Decimal")
                    {
                        if (strValue != "" && !LayUtil.IsNumeric(strValue))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strLabel + "\" field.");
                            return false;
                        }
                    }
                    // Text columns are checked against the column size; size 50 rejects a
                    // 51-character value. A missing or non-numeric size skips the check.
                    if (strType == "Text")
                    {
                        String strSize = "";
                        if (htColSize[child.InnerText] != null)
                        {
                            strSize = htColSize[child.InnerText].ToString();
                        }
                        if (strSize != "" && LayUtil.IsNumeric(strSize) && strValue.Length > int.Parse(strSize))
                        {
                            ShowMsg("You can only enter a maximum of " + strSize + " characters in the \"" +
                                    strLabel + "\" field.");
                            return false;
                        }
                    }
                    // The required check comes after the type checks, which all let an empty value
                    // through, so an empty required field is reported here.
                    if (child.GetAttribute("userreq") == "true" && strValue == "")
                    {
                        ShowMsg("You must enter a value in the \"" + strLabel + "\" field.");
                        return false;
                    }
                }
            }
        }
        // Validation stops at the first failing element and shows only its message; true means
        // every element passed.
        return true;
    }

    /// <summary>
    /// Gets the INS CMD.
    /// </summary>
    /// <returns></returns>
    private SqlCommand GetInsCmd()
    {
        // Builds a parameterised INSERT. Each saved element adds its column to the column list and
        // either NULL or a parameter named after the element to the VALUES list. For example,
        // field1 on column sys_priority_id with "High" plus an empty field2 on col2 give INSERT
        // INTO priority (sys_priority_id,col2,sys_priority_order)
        // VALUES(@field1,NULL,@sys_priority_order).
        SqlCommand cmdTmp = new SqlCommand();
        cmdTmp.CommandText = "";
        cmdTmp.CommandType = CommandType.Text;

        SqlParameter param;
        String strSQL;
        strSQL = "INSERT INTO priority (";
        String strSQL1 = " VALUES(";
        // bFirst puts commas only between items, never before the first one.
        Boolean bFirst = true;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            String strValue = GetUserInput(child);
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSQL += ",";
                    strSQL1 += ",";
                }
                bFirst = false;
                strSQL += child.InnerText;
                // Empty input is written as a literal NULL with no parameter.
                if (strValue == "")
                {
                    strSQL1 += "NULL";
                }
                else
                {
                    strSQL1 += "@" + child.Name;
                    param = new SqlParameter();
                    param.ParameterName = "@" + child.Name;
                    param.Direction = ParameterDirection.Input;
                    //handle datetime error
                    if (DataDesignDA.GetFieldType("priority", child.InnerText) == "DateTime")
                    {
                        DateTime dtTmp = DateTime.Parse(strValue);
                        if (dtTmp > DateTime.MinValue)
                        {
                            param.Value = dtTmp;
                        }
                        else
                        {
                            param.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Other values are passed as strings after LayUtil.RplTm, and SQL Server
                        // converts them to the column type.
                        param.Value = LayUtil.RplTm(Application, strValue);
                    }
                    cmdTmp.Parameters.Add(param);
                }
            }            
        }

        //set sys_priority_order
        int iOrder = 0;
        // sys_priority_order is always written, although no form element supplies it.
        strSQL += ",sys_priority_order";
        strSQL1 += ",@sys_priority_order";
        // SaveData calls this method only for a new record or a renamed key. When ViewState holds
        // a key, this is a rename, and the new row copies the old row's sys_priority_order so its
        // place in the list is kept.
        if (!String.IsNullOrEmpty(Convert.ToString(ViewState["sys_priority_id"])))
        {
            //Update
            //priority ID
            DataSet dsPriInfo = LibPriorityDA.GetPriorityInfo(ViewState["sys_priority_id"].ToString());
            if (dsPriInfo != null && dsPriInfo.Tables.Count > 0 && dsPriInfo.Tables[0].Rows.Count > 0)
            {
                iOrder = Convert.ToInt32(dsPriInfo.Tables[0].Rows[0]["sys_priority_order"]);
            }
        }
        else
        {
            //Insert
            DataSet dsPriInfo = LibPriorityDA.GetPriorityInfo("");
            if (dsPriInfo != null && dsPriInfo.Tables.Count > 0)
            {
                // A brand-new priority goes after the existing ones. Its order is the number of
                // rows GetPriorityInfo returns for an empty id plus one, so 4 rows give order 5.
                // With a null or tableless result the order stays 0.
                iOrder = dsPriInfo.Tables[0].Rows.Count + 1;
            }
        }

        param = new SqlParameter();
        param.ParameterName = "@sys_priority_order";
        param.Direction = ParameterDirection.Input;
        param.DbType = DbType.Int32;
        param.Value = iOrder;
        cmdTmp.Parameters.Add(param);
        
        // Closes both lists and joins them into the final statement.
        strSQL += ")" + strSQL1 + ")";
        cmdTmp.CommandText = strSQL;
        return cmdTmp;
    }

    /// <summary>
    /// Gets the UPD CMD.
    /// </summary>
    /// <returns></returns>
    private SqlCommand GetUpdCmd()
    {
        // Builds a parameterised UPDATE for the row with the ViewState key, setting each saved
        // column either to NULL or to a parameter named after its element.
        SqlCommand cmdTmp = new SqlCommand();
        cmdTmp.CommandText = "";
        cmdTmp.CommandType = CommandType.Text;

        SqlParameter param;
        String strSQL = "UPDATE priority SET ";
        Boolean bFirst = true;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The key column is skipped, so an update never changes the key; a changed key goes
            // through SaveData's rename path instead.
            if (child.InnerText == "sys_priority_id")
            {
                continue; //no update for pk
            }
            String strValue = GetUserInput(child);
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSQL += ",";
                }
                bFirst = false;
                if (strValue == "")
                {
                    strSQL += child.InnerText + "=NULL";
                }
                else
                {
                    strSQL += "[" + child.InnerText + "]=@" + child.Name;
                    param = new SqlParameter();
                    param.ParameterName = "@" + child.Name;
                    param.Direction = ParameterDirection.Input;
                    //handle datetime error
                    if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                    {
                        DateTime dtTmp = DateTime.Parse(strValue);
                        if (dtTmp > DateTime.MinValue)
                        {
                            param.Value = dtTmp;
                        }
                        else
                        {
                            param.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        param.Value = LayUtil.RplTm(Application, strValue);
                    }
                    cmdTmp.Parameters.Add(param);
                }
            }
        }

        // The row is matched by the key kept in ViewState, the stored key, not the one typed into
        // the form.
        strSQL += " WHERE sys_priority_id=@sys_priority_id";
        param = new SqlParameter();
        param.ParameterName = "@sys_priority_id";
        param.Direction = ParameterDirection.Input;
        // ViewState must hold the key here; SaveData calls this method only when it does.
        param.Value = ViewState["sys_priority_id"].ToString();
        cmdTmp.Parameters.Add(param);
        cmdTmp.CommandText = strSQL;
        return cmdTmp;
    }

    /// <summary>
    /// Saves the data.
    /// </summary>
    private Boolean SaveData()
    {
        SqlCommand cmd;
        String strPK = "";

        // The stored key decides the path: empty means a new record, equal to strNewPK means an
        // update in place, and any other value means the key was renamed.
        if (ViewState["sys_priority_id"] != null)
        {
            strPK = ViewState["sys_priority_id"].ToString();
        }
        
        //this code is about pk change, happen in admin
        if (strPK == "")
        {
            // New record: run the insert and return RunSqlCmd's result.
            cmd = GetInsCmd();
            return LayUtilDA.RunSqlCmd(cmd);
        }
        else if (strPK.Trim() == strNewPK.Trim())
        {
            // Keys are compared after trimming, so stored "High" and typed "High " take the update
            // path.
            cmd = GetUpdCmd();
            return LayUtilDA.RunSqlCmd(cmd);
        }
        else
        {
            // A renamed key is saved as a new row; dependants are then repointed and the old row
            // deleted. Both follow only when the insert succeeds; the old row stays when the
            // dependants could not be repointed.
            cmd = GetInsCmd();
            Boolean bCheck = LayUtilDA.RunSqlCmd(cmd);
            if (!bCheck)
                return false;
            if (!LibPriorityDA.UpdateDependant(strPK, strNewPK))
                return false;
            LibPriorityDA.DelPriority(strPK);
            return bCheck;
        }
    }

    #region sys_button1_Click
    /// <summary>
    /// Handles the Click event of the sys_button1 control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
    protected void sys_button1_Click(Object sender, ImageClickEventArgs e)
    {
        // CheckInput must run first: it shows any message and sets strNewPK, which SaveData uses
        // to choose its path.
        if (!CheckInput())
        {
            return;
        }

        // On success the browser goes back to the list page. When SaveData returns false the form
        // stays as posted and no message is shown.
        if (SaveData())
        {
            Response.Redirect("LibPriority.aspx");
        }
    }
    #endregion

    #endregion

    #region SetDropDown
    /// <summary>
    /// Sets the drop down.
    /// </summary>
    /// <param name="dd">The drop down.</param>
    /// <param name="strList">The STR list.</param>
    private void SetDropDown(WebDropDown dd, String strList, Boolean bEmpty)
    {
        // Fills the drop-down from the list named by strList: a blank item first, then one item
        // per row whose text and value are both the row's listitem.
        DataSet dsTmp = LibComboDA.GetSubItemList(strList);
        DropDownItem ddtmp = new DropDownItem("", "");
        dd.Items.Add(ddtmp);
        if (dsTmp != null && dsTmp.Tables.Count > 0)
        {
            foreach (DataRow dr in dsTmp.Tables[0].Rows)
            {
                ddtmp = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(ddtmp);
                // For a new record, any row with a non-empty isdefault becomes the selection; if
                // several do, the last one wins. LoadCtrl replaces this selection when the stored
                // value is not empty.
                if (ViewState["sys_priority_id"].ToString() == "" && dr["isdefault"].ToString() != "")
                {
                    dd.SelectedValue = dr["listitem"].ToString();
                }
            }
            if (ViewState["sys_priority_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }
    #endregion

    #region GetValue
    /// <summary>
    /// Gets the value of data table.
    /// </summary>
    /// <param name="strField">The STR field.</param>
    /// <returns></returns>
    public String GetValue(String strField)
    {
        // A null, tableless or empty result means a new record. The key shows "New " plus the
        // application's priority term, and the resolve and escalate day, hour and minute fields
        // start at 0.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            //New
            String strTmp = "";

            switch (strField)
            {
                case "sys_priority_id":
                    strTmp = "New " + Application["apppriorityterm"];
                    break;
                case "sys_resolvedays":
                    strTmp = "0";
                    break;
                case "sys_resolvehours":
                    strTmp = "0";
                    break;
                case "sys_resolvemins":
                    strTmp = "0";
                    break;
                case "sys_escalatedays":
                    strTmp = "0";
                    break;
                case "sys_escalatehours":
                    strTmp = "0";
                    break;
                case "sys_escalatemins":
                    strTmp = "0";
                    break;                    
                default:
                    // Every other column of a new record starts empty.
                    strTmp = "";
                    break;
            }
            return strTmp;
        }
        String strRetValue;
        try
        {
            // Reads the column from the first row. A column not in the result gives an empty
            // string through the catch, and a DBNull value also becomes empty through ToString.
            strRetValue = ds.Tables[0].Rows[0][strField].ToString();
        }
        catch
        {
            strRetValue = "";
        }
        return strRetValue;
    }
    #endregion MyPage
#endregion
}
