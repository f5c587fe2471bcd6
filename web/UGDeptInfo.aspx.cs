/*
 * Shows and edits one row of the eclient table, chosen by the sys_eclient_id query value that is
 * kept in ViewState. On every request MyInit loads the "client" form layout and reads the row with
 * a SELECT built from that layout. It also caches the table's column types and sizes, and LoadCtrl
 * then builds absolutely positioned controls into phCtrls, picking each control by the prefix of
 * the layout element's name. When the save button is clicked, CheckInput reads each value back
 * through GetUserInput and validates it. SaveData then inserts, updates, or, when the id changed,
 * inserts a new row, moves euser and suspend references to it and deletes the old row. The hidden
 * boxes sys_eclient_usernameH and sys_company_idH carry the username and company values across
 * postbacks.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class UGDeptInfo : System.Web.UI.Page
{
    /// <summary>
    /// Layout loaded in MyInit. Each child element is one on-screen item: the element name's prefix
    /// picks the kind of control, the inner text names the eclient column (or label text), and
    /// attributes give position, size, font and options.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Result of LoadVal. GetValue reads row 0 of its first table, and hyperlink URLs are filled
    /// from it through LayUtil.RplDataVal.
    /// </summary>
    public DataSet ds;
    public string strBackImg = "";
    /// <summary>
    /// htCols maps column name to type string and htColSize maps column name to size string, both
    /// filled from DataDesignDA.GetTblCol in MyInit. htChildName maps column name to the first
    /// field or sys_ element bound to it; GetUserInputText uses it to find that element's text box.
    /// </summary>
    public Hashtable htCols, htColSize, htChildName;
    /// <summary>
    /// Set by CheckInput to the department id it has just validated.
    /// </summary>
    public string strNewPK = "";

    /// <summary>
    /// Typed views of the request's profile and application instance, cast from the HttpContext
    /// objects.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything is loaded, on first requests and postbacks alike.
        LayUtil.CheckLoginAdmin(Session, Response);

        // The query string is read only on the first request. Postbacks use the copy in ViewState,
        // so the record being edited stays fixed for the life of the page. The message dialog
        // starts hidden until ShowMsg opens it.
        if (!IsPostBack)
        {
            SaveQueryStr();
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
        // Runs on postbacks too, because the controls in phCtrls are created in code and must
        // exist again before their posted values can be read and before sys_button1_Click can be
        // raised.
        MyInit();
    }

    private void SaveQueryStr()
    {
        // An empty value marks a new department. LoadVal, SetDropDown and GetUpdCmd all call
        // ToString on this entry, so it has to be set before they run.
        ViewState["sys_eclient_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_eclient_id"));
    }

    private void MyInit()
    {
        // The order here matters. LoadVal fills ds before LoadCtrl asks GetValue for stored
        // values, and htColSize must be filled before LoadCtrl, whose text boxes look up their
        // column size in it.
        xmlForm = FormXMLUtil.LoadFormXML("client");

        LoadVal();


        string strTable = "eclient";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        // htCols and htColSize are rebuilt on every request from the table's column metadata.
        DataSet ds1 = DataDesignDA.GetTblCol(strTable);
        if (ds1 != null && ds1.Tables.Count > 0)
        {
            foreach (DataRow row in ds1.Tables[0].Rows)
            {
                // Hashtable.Add throws on a repeated key, so each ColName may appear only once in
                // the metadata.
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }

        LoadCtrl();

        // Applies the application's font settings to the message dialog.
        LayUtil.SetFont(dialogMsg, Application);
    }

    private void LoadVal()
    {
        string strTable = "eclient";
        // Starts from every eclient column. For each layout element whose displaytable names
        // another table, a correlated subquery is added that pulls one value and aliases it as the
        // element's inner text, so GetValue can read it like a normal column. Example: inner text
        // "x", displaytable "t2", displaytablelink "a" and mastertablelink "b" add ", (SELECT x
        // FROM [t2] WHERE [t2].a=[eclient].b) AS x".
        string strSQL = "SELECT [" + strTable + "].* ";
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strDispTable = child.GetAttribute("displaytable");
            string strDispTableLink = child.GetAttribute("displaytablelink");
            string strMasterTableLink = child.GetAttribute("mastertablelink");
            if (strDispTable != "" && strDispTable != strTable)
            {
                strSQL += ", (SELECT " + child.InnerText + " FROM [" + strDispTable + "] WHERE [" + strDispTable + "]." + strDispTableLink + "=[" + strTable + "]." + strMasterTableLink + ") AS " + child.InnerText;
            }
        }
        strSQL += " FROM [" + strTable + "]";
        // For a new department the id is empty and the filter asks for rows with a null id. When
        // that returns no row, GetValue falls back to its defaults.
        if (ViewState["sys_eclient_id"].ToString() == "")
        {
            strSQL += " WHERE sys_eclient_id is Null";
        }
        else
        {
            // Single quotes in the id are doubled before the id is embedded in the quoted literal.
            strSQL += " WHERE sys_eclient_id='" + ViewState["sys_eclient_id"].ToString().Replace("'", "''") + "'";
        }
        ds = LayUtilDA.GetDSSQL(strSQL);
    }

    private void SetCtrlAtt(Control ctrl)
    {
    }

    private void LoadCtrl()
    {
        // Every control built below goes into phCtrls. GetUserInput and GetUserInputText later
        // find them there by ID.
        Control ct = this.phCtrls;
        if (xmlForm.DocumentElement == null) return;

        // Rebuilt on every request, in step with the controls it indexes.
        htChildName = new Hashtable();

        // Collects the font CSS of each drop-down. It is closed and written into StyleArea after
        // the loop.
        StringBuilder sbCSS = new StringBuilder("<style type=\"text/css\">");

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // Only elements named field... or sys_... (any case) are indexed. The null check keeps
            // the first element per column and stops Hashtable.Add from throwing on a second one.
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field") ||
                (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                if (htChildName[child.InnerText] == null) htChildName.Add(child.InnerText, child.Name);
            }

            // The stored value for this element's column, or "" or "New <term>" when there is no
            // row or column (see GetValue).
            string strVal = GetValue(child.InnerText);

            // The hidden boxes are seeded only on the first request. After that they keep what was
            // posted back, and GetUserInput returns their text for these two fields instead of
            // reading the visible boxes.
            if (IsPostBack == false)
            {
                string strField = child.InnerText;
                if (strField == "sys_eclient_username")
                {
                    sys_eclient_usernameH.Text = strVal;
                }
                else if (strField == "sys_company_id")
                {
                    sys_company_idH.Text = strVal;
                }
            }


            // The prefix tests run in this order: label, readonlyfield, hyperlink, field, image,
            // sys_b, then any other sys_. So sys_b... elements never reach the general sys_
            // branch, and fieldc... is a sub-case of field.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                // Label text is the inner text passed through LayUtil.RplTm, not a column value.
                lb.Text = LayUtil.RplTm(Application, child.InnerText);
                // Control IDs are a fixed prefix plus the element name. GetUserInput depends on
                // the prefixes "dd", "datepicker", "html" and "text" matching what is built here.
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
                ct.Controls.Add(lb);
                // Only the exact tabindex "1" asks for focus; other values are not compared.
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label lb = new Label();
                lb.Text = strVal;
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                ct.Controls.Add(lb);
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                // The URL attribute is expanded against ds through LayUtil.RplDataVal before it is
                // used.
                hl.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), ds);
                // With an image attribute the link is an image whose tooltip is imagealt;
                // otherwise the link shows the inner text with the element's font.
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
                hl.Style["Top"] = child.GetAttribute("top") + "px";
                hl.Style["Left"] = child.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ct.Controls.Add(hl);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                // fieldc... elements become drop-downs filled from the list named in the "values"
                // attribute. The other field... elements get an editor chosen by the column's
                // type.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        // A numeric tabindex is parsed as Int16, the type of TabIndex.
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    sbCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // The z-index is 20000 minus the top offset, so a drop-down higher on the page
                    // stacks above those lower down and its open list draws over them. Example:
                    // top 120 gives 19880 and top 300 gives 19700. A top that is not an integer
                    // keeps 20000.
                    string strZindex = "20000";
                    string strTop = child.GetAttribute("top");
                    int nZIndex = 0;
                    if (Int32.TryParse(strTop, out nZIndex))
                    {
                        strZindex = (20000 - nZIndex).ToString();
                    }
                    dd.Style["Z-Index"] = strZindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    // bEmpty is true unless the element has userreq="true", and it is passed on to
                    // SetDropDown.
                    bool bEmpty = false;
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }

                    // Filling the list runs first, so the stored value set next replaces any
                    // default SetDropDown chose. An empty stored value leaves SetDropDown's choice
                    // in place.
                    SetDropDown(dd, child.GetAttribute("values"), bEmpty);
                    if (strVal != "")
                    {
                        dd.SelectedValue = strVal;
                    }

                    ct.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // A column with no type from DataDesignDA gets no control. GetUserInput then
                    // finds nothing and returns "" for it, though htChildName already holds the
                    // entry.
                    string strType = DataDesignDA.GetFieldType("eclient", child.InnerText);
                    if (strType == "") continue;

                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        // The editor is wrapped in a div, and the absolute position is set on that
                        // wrapper. GetUserInput looks the editor up by "html" plus the element
                        // name.
                        Telerik.Web.UI.RadEditor editor = LayUtil.CreateHTMLEditor(this.Page, child);
                        editor.Content = strVal;

                        HtmlGenericControl ctParent = new HtmlGenericControl("div");
                        ctParent.Style["Top"] = child.GetAttribute("top") + "px";
                        ctParent.Style["Left"] = child.GetAttribute("left") + "px";
                        ctParent.Style["Position"] = "absolute";
                        ctParent.Controls.Add(editor);
                        ct.Controls.Add(ctParent);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            editor.Focus();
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
                        // "g" is the general short date plus short time pattern of the current
                        // culture, used for both display and editing.
                        dp.DisplayModeFormat = "g";
                        dp.EditModeFormat = "g";
                        dp.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                        dp.Font.Name = child.GetAttribute("font-family");
                        dp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dp.Style["Top"] = child.GetAttribute("top") + "px";
                        dp.Style["Left"] = child.GetAttribute("left") + "px";
                        dp.Style["Position"] = "absolute";
                        dp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        if (strVal != "")
                        {
                            // A stored value that DateTime.Parse cannot read throws here.
                            DateTime dt = DateTime.Parse(strVal);
                            dp.Value = dt;
                        }
                        else
                        {
                            // With no stored value, autopopulate="true" fills in the current
                            // server time; otherwise the picker is made nullable and left empty.
                            if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dt = DateTime.Now;
                                dp.Value = dt;
                            }
                            else
                            {
                                dp.Nullable = true;
                                dp.Value = null;
                            }
                        }
                        ct.Controls.Add(dp);
                        // Unlike the other controls, the date picker gets its TabIndex after being
                        // added to phCtrls.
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
                        TextBox txt = new TextBox();
                        txt.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        txt.Style["Top"] = child.GetAttribute("top") + "px";
                        txt.Style["Left"] = child.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        txt.Font.Name = child.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        txt.Width = new Unit(strWidth + "px");
                        // A numeric height here counts rows of 16px. Example: height 3 gives a
                        // 48px multi-line box. The sys_ branches below use height as plain pixels
                        // instead.
                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit((Int32.Parse(strHeight) * 16).ToString() + "px");
                        }

                        // Decimal values are shown with two places, so "12.5" becomes "12.50". A
                        // value IsNumeric rejects is shown as stored.
                        if (strType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(strVal))
                            {
                                strVal = String.Format("{0:F2}", decimal.Parse(strVal));
                            }
                        }

                        txt.Text = strVal;
                        // MaxLength comes from the column size. A size that fails Int32.Parse is
                        // swallowed and leaves no limit.
                        string strSize = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSize))
                        {
                            try
                            {
                                txt.MaxLength = Int32.Parse(strSize);
                            }
                            catch
                            {
                            }
                        }
                        ct.Controls.Add(txt);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }
                    }
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                // The image source is the element's inner text. Width and height are set only when
                // numeric, so the browser's natural size is used otherwise.
                System.Web.UI.HtmlControls.HtmlImage img = new System.Web.UI.HtmlControls.HtmlImage();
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
                ct.Controls.Add(img);
                if (child.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // hide="true" skips the element entirely, so no control is created for it.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }
                // sys_button1 is the save button. Its click handler is attached again on every
                // request because the button is recreated each time. Its ID is generated, so it
                // matches its posted click only if the controls are created in the same order on
                // the postback.
                if (child.Name == "sys_button1")
                {
                    ImageButton btn = new ImageButton();
                    btn.ImageUrl = child.GetAttribute("image");
                    btn.Click += new ImageClickEventHandler(sys_button1_Click);
                    btn.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btn.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = child.GetAttribute("top") + "px";
                    btn.Style["Left"] = child.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    ct.Controls.Add(btn);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }
                }
                else
                {
                    HyperLink hl = new HyperLink();
                    // Every other sys_b... element becomes a back link to the page stored in
                    // Session["DeptInfoBack"], or to UGDept.aspx when none is stored.
                    string strBack = "UGDept.aspx";
                    if (Session["DeptInfoBack"] != null)
                    {
                        strBack = Session["DeptInfoBack"].ToString();
                    }
                    hl.NavigateUrl = strBack;
                    hl.ImageUrl = child.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    hl.ID = "hl" + child.Name;
                    hl.Style["Top"] = child.GetAttribute("top") + "px";
                    hl.Style["Left"] = child.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";
                    ct.Controls.Add(hl);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    }
                }
            }
            else
            {
                if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    // The id box is built without a TabIndex or focus. Its height, if numeric, is
                    // plain pixels.
                    if (child.InnerText == "sys_eclient_id")
                    {
                        TextBox txt = new TextBox();

                        // When appcompanylevel is "true" the box shows what
                        // UserDA.GetDeptNameFrmDeptId returns for the stored id, not the raw id.
                        // GetUserInputText later puts the company id back in front of what is
                        // typed.
                        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                        {
                            txt.Text = UserDA.GetDeptNameFrmDeptId(strVal);
                        }
                        else
                        {
                            txt.Text = strVal;
                        }
                        txt.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        txt.Width = new Unit(strWidth + "px");
                        txt.Font.Name = child.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        txt.Style["Top"] = child.GetAttribute("top") + "px";
                        txt.Style["Left"] = child.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(strHeight + "px");
                        }
                        string strSizeEclient = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSizeEclient))
                        {
                            try
                            {
                                txt.MaxLength = Int32.Parse(strSizeEclient);
                            }
                            catch
                            {
                            }
                        }
                        ct.Controls.Add(txt);
                    }
                    else if (child.InnerText == "sys_eclient_username")
                    {
                        TextBox txt = new TextBox();
                        txt.Text = strVal;

                        txt.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        txt.Width = new Unit(strWidth + "px");
                        txt.Font.Name = child.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        txt.ReadOnly = true;
                        txt.Style["Top"] = child.GetAttribute("top") + "px";
                        txt.Style["Left"] = child.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(strHeight + "px");
                        }
                        string strSizeEclient = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSizeEclient))
                        {
                            try
                            {
                                txt.MaxLength = Int32.Parse(strSizeEclient);
                            }
                            catch
                            {
                            }
                        }
                        ct.Controls.Add(txt);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                        HyperLink hl = new HyperLink();
                        // The box is already in phCtrls here, so its ClientID includes the
                        // naming-container prefix the script needs to find it in the browser.
                        hl.NavigateUrl = "javascript:selectuser('" + txt.ClientID + "','no');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip="Select " + Application["appuserterm"];
                        hl.ID = "hl" + child.Name;
                        hl.Style["Top"] = child.GetAttribute("top") + "px";
                        // The select link sits to the right of the box: left plus width plus
                        // LayUtil.PixelSpace. Example: left 100 and width 150 give 250 +
                        // PixelSpace. Int32.Parse throws if left is not an integer.
                        hl.Style["Left"] = (Int32.Parse(child.GetAttribute("left")) + Int32.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ct.Controls.Add(hl);
                    }
                    else if (child.InnerText == "sys_company_id")
                    {
                        // Built the same way as the username box. On save its value comes from
                        // sys_company_idH.
                        TextBox txt = new TextBox();
                        txt.Text = strVal;

                        txt.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        txt.Width = new Unit(strWidth + "px");
                        txt.Font.Name = child.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        txt.ReadOnly = true;
                        txt.Style["Top"] = child.GetAttribute("top") + "px";
                        txt.Style["Left"] = child.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(strHeight + "px");
                        }
                        string strSizeEclient = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSizeEclient))
                        {
                            try
                            {
                                txt.MaxLength = Int32.Parse(strSizeEclient);
                            }
                            catch
                            {
                            }
                        }
                        ct.Controls.Add(txt);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }
                        // The company picker link is shown only when appcompanylevel is "true";
                        // the box stays read-only either way.
                        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                        {
                            HyperLink hl = new HyperLink();
                            hl.NavigateUrl = "javascript:selectcom('" + txt.ClientID + "');";
                            hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl.ToolTip = "Select " + Application["appcompanyterm"];
                            hl.ID = "hl" + child.Name;
                            hl.Style["Top"] = child.GetAttribute("top") + "px";
                            hl.Style["Left"] = (Int32.Parse(child.GetAttribute("left")) + Int32.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl.Style["Position"] = "absolute";
                            ct.Controls.Add(hl);
                        }
                    }
                    else
                    {
                        // Any other sys_ element becomes an HTML editor or a text box. Here a
                        // numeric height is taken as plain pixels.
                        if (child.GetAttribute("htmleditor") == "true")
                        {
                            Telerik.Web.UI.RadEditor editor = LayUtil.CreateHTMLEditor(this.Page, child);
                            editor.Content = strVal;

                            HtmlGenericControl ctParent = new HtmlGenericControl("div");
                            ctParent.Style["Top"] = child.GetAttribute("top") + "px";
                            ctParent.Style["Left"] = child.GetAttribute("left") + "px";
                            ctParent.Style["Position"] = "absolute";
                            ctParent.Controls.Add(editor);
                            ct.Controls.Add(ctParent);
                            if (child.GetAttribute("tabindex") == "1")
                            {
                                editor.Focus();
                            }
                        }
                        else
                        {
                            TextBox txt = new TextBox();
                            txt.Text = strVal;

                            txt.ID = "text" + child.Name;
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            {
                                txt.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                            }
                            string strWidth = child.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }
                            txt.Width = new Unit(strWidth + "px");
                            txt.Style["Top"] = child.GetAttribute("top") + "px";
                            txt.Style["Left"] = child.GetAttribute("left") + "px";
                            txt.Style["Position"] = "absolute";
                            txt.Font.Name = child.GetAttribute("font-family");
                            txt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            txt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                            string strHeight = child.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                txt.TextMode = TextBoxMode.MultiLine;
                                txt.Height = new Unit(strHeight + "px");
                            }
                            string strSize = htColSize[child.InnerText].ToString();
                            if (LayUtil.IsNumeric(strSize))
                            {
                                try
                                {
                                    txt.MaxLength = Int32.Parse(strSize);
                                }
                                catch
                                {
                                }
                            }
                            ct.Controls.Add(txt);
                            if (child.GetAttribute("tabindex") == "1")
                            {
                                txt.Focus();
                            }
                        }
                    }
                }
            }
        }

        // InnerHtml replaces StyleArea's content, so the block written on each request holds only
        // that request's drop-down CSS.
        sbCSS.AppendLine("</style>");
        StyleArea.InnerHtml = sbCSS.ToString();
    }

    private void ShowMsg(string strMsg)
    {
        // Only shows the dialog, centered and not following scrolling. Callers return straight
        // after calling it so processing stops.
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Gives the value for one column by name. The username and company come from their hidden
    /// boxes. Other columns come from the text box of the element htChildName names, or from the
    /// stored value when that element has no text box.
    /// </summary>
    private string GetUserInputText(string strField)
    {
        string strText = "";
        Control ct = this.phCtrls;
        if (strField == "sys_eclient_username")
        {
            return sys_eclient_usernameH.Text;
        }
        else if (strField == "sys_company_id")
        {
            return sys_company_idH.Text;
        }
        else
        {
            // A column with no element in htChildName gives "".
            if (htChildName[strField] != null)
            {
                TextBox txt = (TextBox)ct.FindControl("text" + htChildName[strField].ToString());
                if (txt != null)
                {
                    strText = txt.Text;
                }
                else
                {
                    strText = GetValue(strField);
                }
            }
            // In company-level mode the id is prefixed with the company id and a slash. Example:
            // company "C1" and typed "Sales" give "C1/Sales". An empty company leaves the typed
            // text as it is.
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                if (strField == "sys_eclient_id" && sys_company_idH.Text != "")
                {
                    strText = sys_company_idH.Text + "/" + strText;
                }
            }
        }

        return strText;
    }

    /// <summary>
    /// Reads back one element's posted value. It follows the same name prefixes and control IDs
    /// that LoadCtrl used, and gives "" when no matching control exists.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strField = child.InnerText;

        if (strField == "sys_eclient_username")
        {
            return sys_eclient_usernameH.Text;
        }
        else if (strField == "sys_company_id")
        {
            return sys_company_idH.Text;
        }
        else
        {
            string strVal = "";
            Control ct = this.phCtrls;
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // fieldc... drop-downs give their selected value.
                    WebDropDown dd = (WebDropDown)ct.FindControl("dd" + child.Name);
                    if (dd != null)
                    {
                        strVal = dd.SelectedValue;
                    }
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor editor = (Telerik.Web.UI.RadEditor)ct.FindControl("html" + child.Name);
                        if (editor != null)
                        {
                            strVal = editor.Content;
                        }
                    }
                    else if (DataDesignDA.GetFieldType("eclient", child.InnerText) == "DateTime")
                    {
                        // The picker's text is returned, not its Value. GetInsCmd and GetUpdCmd
                        // parse it again with DateTime.Parse.
                        WebDatePicker dp = (WebDatePicker)ct.FindControl("datepicker" + child.Name);
                        if (dp != null)
                        {
                            strVal = dp.Text;
                        }
                    }
                    else
                    {
                        TextBox txt = (TextBox)ct.FindControl("text" + child.Name);
                        if (txt != null)
                        {
                            strVal = txt.Text;
                        }
                    }
                }
            }
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // The id goes through GetUserInputText, so in company-level mode it comes back as
                // "company/typed".
                if (child.InnerText == "sys_eclient_id")
                {
                    strVal = GetUserInputText("sys_eclient_id");
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor editor = (Telerik.Web.UI.RadEditor)ct.FindControl("html" + child.Name);
                        if (editor != null)
                        {
                            strVal = editor.Content;
                        }
                    }
                    else
                    {
                        TextBox txt = (TextBox)ct.FindControl("text" + child.Name);
                        if (txt != null)
                        {
                            strVal = txt.Text;
                        }
                    }
                }
            }
            // Label, hyperlink, image, readonlyfield and other non-field, non-sys_ elements always
            // give "".
            return strVal;
        }
    }

    private bool CheckInput()
    {
        // Checks elements in layout order and stops at the first failure, showing its message. A
        // layout with no root passes.
        if (xmlForm.DocumentElement == null) return true;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strVal = GetUserInput(child);
            // Messages use the caption attribute when it is present, otherwise the column name.
            string strCaption = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;

            // Only an element whose text is "sys_eclient_id" gets the id checks: the id must resolve to a
            // department name and, when it differs from the one loaded, must not exist already.
            if (child.InnerText == "sys_eclient_id")
            {
                if(UserDA.GetDeptNameFrmDeptId(strVal)=="")
                {

                    ShowMsg(Application["appeclientterm"] + " id cannot be empty.");
                    return false;
                }
                // The id that passed the check, with any company prefix, kept for the page.
                strNewPK = strVal;
                string strOldPK = "";
                if (ViewState["sys_eclient_id"] != null)
                {
                    strOldPK = ViewState["sys_eclient_id"].ToString();
                }
                if (strOldPK != strNewPK)
                {
                    // Only a changed id is checked for an existing match, so re-saving a
                    // department under its own id is allowed.
                    if (UserDA.CheckExistDeptById(strVal))
                    {
                        ShowMsg("You already have this " + Application["appeclientterm"] + " established.");
                        return false;
                    }
                }
            }

            // These prefix tests are case-sensitive, unlike the ones in LoadCtrl and GetUserInput.
            // Columns missing from htCols skip every check below, the required check included.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (htCols[child.InnerText] == null) continue;
                string strColType = htCols[child.InnerText].ToString();
                if (strColType == "Integer")
                {
                    if (strVal != "")
                    {
                        // sys_field1 is exempt from the integer checks. For other fields a value
                        // passing IsNumeric must still parse as Int32 and lie in -32768..32767.
                        // Example: 40000 gets the range message, as does any numeric text that is
                        // not a whole number.
                        if (child.Name != "sys_field1")
                        {
                            if (!LayUtil.IsNumeric(strVal))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                                return false;
                            }

                            int nValue;
                            if (!Int32.TryParse(strVal, out nValue) || nValue > 32767 || nValue < -32768)
                            {
                                ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                    }
                }
                else if (strColType == "Decimal")
                {
                    if (strVal != "")
                    {
                        if (!LayUtil.IsNumeric(strVal))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                }
                else if (strColType == "DateTime")
                {
                }
                else if (strColType == "Text")
                {
                    string strColSize = "";
                    if (htColSize[child.InnerText] != null)
                    {
                        strColSize = htColSize[child.InnerText].ToString();
                    }
                    // A column size that is empty or not numeric skips the length check. Example:
                    // size 50 rejects a 51-character value.
                    if (strColSize != "" && LayUtil.IsNumeric(strColSize))
                    {
                        if (strVal.Length > Int32.Parse(strColSize))
                        {
                            ShowMsg("You can only enter a maximum of " + strColSize + " characters in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                    // Slash is the separator between company and department in the full id, so no
                    // text field may contain it; the id is checked as typed, before its company.
                    if ((child.InnerText == "sys_eclient_id" ? ((TextBox)phCtrls.FindControl("text" + child.Name)).Text : strVal).IndexOf('/') > -1)
                    {
                        ShowMsg("You can't use the / character in a Department name ");
                        return false;
                    }
                }

                // The required check runs after the type checks and treats only an empty string as
                // missing.
                if (child.GetAttribute("userreq") == "true")
                {
                    if (strVal == "")
                    {
                        ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                        return false;
                    }
                }
            }
        }
        return true;
    }

    private System.Data.SqlClient.SqlCommand GetInsCmd()
    {
        // Builds an INSERT whose columns are every sys_field... or field... element's column, in
        // layout order, using the same case-sensitive prefixes as CheckInput.
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;

        System.Data.SqlClient.SqlParameter param;

        string strSQL = "";

        bool isFirst = true;
        strSQL = "INSERT INTO [eclient](";
        string strValue = " VALUES(";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The value is read for every element, but only matching elements are used below.
            string strVal = GetUserInput(child);
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {

                if (isFirst == false)
                {
                    strSQL += ",";
                    strValue += ",";
                }
                isFirst = false;
                strSQL += child.InnerText;
                // Empty input becomes the literal NULL; anything else becomes a parameter named
                // after the element. Example: field1 on column descr with "x" and field2 on column
                // budget left empty give "INSERT INTO [eclient](descr,budget)
                // VALUES(@field1,NULL)".
                if (strVal == "")
                {
                    strValue += "NULL";
                }
                else
                {
                    strValue += "@" + child.Name;
                    param = new System.Data.SqlClient.SqlParameter();
                    param.ParameterName = "@" + child.Name;
                    param.Direction = System.Data.ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("eclient", child.InnerText) == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(strVal);
                        // A parsed DateTime.MinValue is stored as a database null rather than as a
                        // date.
                        if (dt > DateTime.MinValue)
                        {
                            param.Value = dt;
                        }
                        else
                        {
                            param.Value = System.DBNull.Value;
                        }
                    }
                    else
                    {
                        // Non-date values are passed through LayUtil.RplTm before binding.
                        param.Value = LayUtil.RplTm(Application, strVal);
                    }
                    cmd.Parameters.Add(param);
                }
            }
        }

        // Both halves are closed only after the loop, because the column and value lists grow
        // together.
        strSQL += ")" + strValue + ")";
        cmd.CommandText = strSQL;

        return cmd;
    }

    private System.Data.SqlClient.SqlCommand GetUpdCmd()
    {
        // Builds an UPDATE over the same elements as GetInsCmd, with each empty value set to NULL.
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;

        System.Data.SqlClient.SqlParameter param;

        string strSQL = "";

        bool isFirst = true;

        strSQL = "UPDATE [eclient] SET ";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The id element is left out of SET, so an update never changes the key; SaveData
            // handles a changed id with an insert instead.
            if (child.InnerText == "sys_eclient_id")
            {
            }
            else
            {
                string strVal = GetUserInput(child);
                if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                    (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
                {

                    if (isFirst == false)
                    {
                        strSQL += ",";
                    }
                    isFirst = false;
                    if (strVal == "")
                    {
                        strSQL += child.InnerText + "=NULL";
                    }
                    else
                    {
                        strSQL += "[" + child.InnerText + "]=@" + child.Name;
                        param = new System.Data.SqlClient.SqlParameter();
                        param.ParameterName = "@" + child.Name;
                        param.Direction = System.Data.ParameterDirection.Input;
                        if (DataDesignDA.GetFieldType("eclient", child.InnerText) == "DateTime")
                        {
                            DateTime dt = DateTime.Parse(strVal);
                            if (dt > DateTime.MinValue)
                            {
                                param.Value = dt;
                            }
                            else
                            {
                                param.Value = System.DBNull.Value;
                            }
                        }
                        else
                        {
                            param.Value = LayUtil.RplTm(Application, strVal);
                        }
                        cmd.Parameters.Add(param);
                    }
                }
            }
        }

        // The row is matched on the id loaded with the page, taken from ViewState, not on the
        // edited id.
        strSQL += " WHERE sys_eclient_id=@sys_eclient_id";
        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_eclient_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = ViewState["sys_eclient_id"].ToString();
        cmd.Parameters.Add(param);

        cmd.CommandText = strSQL;

        return cmd;
    }

    private bool SaveData()
    {
        // Picks the write from the loaded id and the edited id. An empty loaded id inserts. An
        // unchanged id updates. A changed id inserts a new row, moves references, and deletes the
        // old one.
        System.Data.SqlClient.SqlCommand cmd;
        string strOldPK = "";
        if (ViewState["sys_eclient_id"] != null)
        {
            strOldPK = ViewState["sys_eclient_id"].ToString();
        }
        if (strOldPK == "")
        {
            cmd = GetInsCmd();
            return LayUtilDA.RunSqlCmd(cmd);
        }
        else
        {
            // Computed again from the posted boxes, the same way CheckInput's value was built, so
            // it holds the company prefix in company-level mode.
            string strNewPK = GetUserInputText("sys_eclient_id");
            if (strOldPK == strNewPK)
            {

                cmd = GetUpdCmd();
                return LayUtilDA.RunSqlCmd(cmd);
            }
            else
            {
                // Example: loaded "C1/Sales" and typed "Marketing" give "C1/Marketing". The full
                // row is inserted under the new id, euser and suspend rows are moved from the old
                // id to the new, and the old row is deleted. If the insert fails, nothing else
                // runs.
                cmd = GetInsCmd();
                if (LayUtilDA.RunSqlCmd(cmd))
                {
                    UserDA.UpdDeptId("euser", strOldPK, strNewPK);
                    UserDA.UpdDeptId("suspend", strOldPK, strNewPK);
                    // Only the delete's result is returned. The two UpdDeptId calls run before it
                    // and their results are not returned.
                    return UserDA.DelDept( strOldPK);
                }
                else
                {
                    return false;
                }
            }
        }
    }

    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        // Validation runs first; on failure CheckInput has already shown its message.
        if (!CheckInput()) return;
        if (SaveData())
        {
            string strBack = "UGDept.aspx";
            if (Session["DeptInfoBack"] != null)
            {
                strBack = Session["DeptInfoBack"].ToString();
            }
            // Goes back to the page in Session["DeptInfoBack"], or UGDept.aspx when none is
            // stored. Response.Redirect ends the current response.
            Response.Redirect(strBack);
        }
        else
        {
            ShowMsg("Failed to save data.");
        }
    }




    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        // The local ds hides the page's ds field inside this method; it holds the rows of the list
        // named by strList.
        DataSet ds = LibComboDA.GetSubItemList(strList);
        // A blank item always comes first so the list can show no selection.
        DropDownItem ddItem = new DropDownItem("", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                ddItem = new DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(ddItem);

                // For a new department each row with a non-empty isdefault becomes selected, so
                // the last such row in list order wins.
                if (ViewState["sys_eclient_id"].ToString() == "")
                {
                    if (row["isdefault"].ToString() != "")
                    {
                        dd.SelectedValue = row["listitem"].ToString();
                    }
                }
            }
            if (ViewState["sys_eclient_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    public string GetValue(string strField)
    {
        // With no row loaded, the id column reads "New <appeclientterm>" and every other column
        // reads "".
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            switch (strField)
            {
                case "sys_eclient_id":
                    return "New " + Application["appeclientterm"];
            }
            return "";
        }
        else
        {
            try
            {
                // Reads row 0 only. A database null gives "", and a column name not in the result
                // throws, which the catch turns into "".
                return ds.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }
    }
}
