/*
 * Builds an edit page for one row of the company table from the "company" form XML and saves the
 * row back. Every request runs MyInit, which loads the XML into xmlForm, queries the row into ds,
 * fills htCols and htColSize with column types and sizes, and lets LoadCtrl place one absolutely
 * positioned control per XML element, naming each control by a prefix plus the element name. On
 * the save click, CheckInput and the command builders read the posted values back through
 * GetUserInput, which finds the controls by those same IDs. SaveData then inserts, updates, or,
 * when the id was changed, inserts a new row, moves sites, departments and other references to the
 * new id and deletes the old row, after which the browser goes to UGCompany.aspx. The company id
 * from the query string is kept in ViewState, and an empty id means a new company.
 */
using System;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using System.Text;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Telerik.Web.UI;
using ImageButton = System.Web.UI.WebControls.ImageButton;

/// <summary>
///UGCompanyInfo 的摘要描述
/// </summary>
public partial class UGCompanyInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public string strBackImg = "";
    /// <summary>
    /// Set by CheckInput to the company id read from the form, when an element's inner text is
    /// sys_company_id.
    /// </summary>
    public string strNewPK = "";
    /// <summary>
    /// Form layout loaded by MyInit on every request. Each child element of the root describes one
    /// control: its name prefix picks the control kind, its inner text names a company column or
    /// holds display text, and its attributes give position, font, size and flags.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;
    /// <summary>
    /// Row loaded by LoadVal; GetValue reads only row 0 and treats a null or empty result as
    /// new-company mode.
    /// </summary>
    public System.Data.DataSet ds;
    /// <summary>
    /// Maps a column name to the ColType text from DataDesignDA.GetTblCol; CheckInput picks its
    /// type check from it and skips columns that are absent from it.
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Maps a column name to the ColSize text; LoadCtrl uses it as the text box MaxLength and
    /// CheckInput uses it as the character limit for Text columns.
    /// </summary>
    public Hashtable htColSize;
    /// <summary>
    /// Maps a column name to the name of the first field or sys_ element bound to it, so
    /// GetUserInputText can find that element's text box from the column name alone.
    /// </summary>
    public Hashtable htChildName;

    private void Page_Init()
    {

    }

    /// <summary>
    /// Runs the login check before anything else. The query-string id is copied to ViewState only
    /// on the first request, so postbacks keep the id the page was opened with. MyInit runs on
    /// every request because the controls are created in code: they must be rebuilt with the same
    /// IDs on each postback for their posted values to load and for the save button's Click handler
    /// to fire.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        //判斷是否登錄
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            SaveQueryStr();
            // The message dialog starts hidden; ShowMsg makes it visible later.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
        MyInit();
    }
    /// <summary>
    /// Stores the id under the ViewState key read by LoadVal, SetDropDown, CheckInput, SaveData and
    /// GetUpdCmd; an empty string there selects new-company mode in all of them.
    /// </summary>
    private void SaveQueryStr()
    {
        ViewState["sys_company_id"] = Server.UrlDecode(Server.UrlEncode(LayUtil.GetQueryString(Request, "sys_company_id")));
    }

    /// <summary>
    /// Order matters here. LoadVal reads the displaytable attributes of xmlForm, so the XML is
    /// loaded first. LoadCtrl reads both ds, through GetValue, and htColSize, so the row and the
    /// column tables are filled before it runs.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("company");
        LoadVal();

        String strTable = "company";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        // Each row of the column table supplies ColName, ColType and ColSize; a null result, or
        // one without tables, leaves both hashtables empty.
        System.Data.DataSet dsTblCol = DataDesignDA.GetTblCol(strTable);
        if (dsTblCol != null && dsTblCol.Tables.Count > 0)
        {
            foreach (DataRow dr in dsTblCol.Tables[0].Rows)
            {
                // Hashtable.Add throws ArgumentException on a repeated key, so the column names in
                // this result must be distinct.
                htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
            }
        }

        LoadCtrl();
        // Applies font settings to the message dialog through LayUtil.SetFont with the application
        // state.
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// 載入數據
    /// </summary>
    private void LoadVal()
    {
        string strSQL;
        string strTable;
        string strDisplayTable;
        string strDisplayTableLink;
        string strMasterTableLink;

        strTable = "company";
        // Starts from every company column; scalar subqueries for display columns are appended
        // after it, then the FROM and WHERE clauses.
        strSQL = "SELECT [" + strTable + "].* ";

        foreach (System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strDisplayTable = child.GetAttribute("displaytable");
            strDisplayTableLink = child.GetAttribute("displaytablelink");
            strMasterTableLink = child.GetAttribute("mastertablelink");

            // An element whose displaytable names another table adds one scalar subquery aliased
            // as the element's inner text, so GetValue can read it like a company column. Example
            // with displaytable "t2", displaytablelink "k", mastertablelink "m" and inner text
            // "c": ", (SELECT c FROM [t2] WHERE [t2].k=[company].m) AS c". SQL Server rejects the
            // query when such a subquery returns more than one row.
            if (strDisplayTable != "" && strDisplayTable != strTable)
            {
                strSQL += ", (SELECT " + child.InnerText + " FROM [" + strDisplayTable
                    + "] WHERE [" + strDisplayTable + "]." + strDisplayTableLink
                    + "=[" + strTable + "]." + strMasterTableLink + ") AS " + child.InnerText;
            }
        }
        strSQL += " FROM [" + strTable + "]";

        // An empty id matches rows whose sys_company_id is null; when none exist, ds has no rows
        // and GetValue returns the new-company defaults.
        if (ViewState["sys_company_id"].ToString() == "")
        {
            strSQL += " WHERE sys_company_id is Null";
        }
        else
        {
            // Single quotes in the id are doubled so the value stays inside one SQL string
            // literal, e.g. a'b becomes 'a''b'.
            strSQL += " WHERE sys_company_id='" + ViewState["sys_company_id"].ToString().Replace("'", "''") + "'";
        }

        // The result is kept in the ds field for GetValue and for the url substitution done for
        // hyperlink elements.
        ds = LayUtilDA.GetDSSQL(strSQL);
    }

    /// <summary>
    /// 設置控件
    /// </summary>
    /// <param name="ctrl">The ctrl.</param>
    private void SetCtrlAtt(Control ctrl)
    {

    }

    /// <summary>
    /// 加載控件
    /// </summary>
    private void LoadCtrl()
    {
        /****
        1.從xmlForm中讀取訊息
        2.根據各節點的訊息加載控件(Label/Field/StaticImage)
        3.在phCtrls中addChild 控件
        ****/
        Control cPlaceHolder = phCtrls;

        // Without a root element no control is built and StyleArea is left unchanged, because this
        // return comes before its assignment at the end.
        if (xmlForm.DocumentElement == null)
        {
            return;
        }

        // Variable used to create the Style element
        htChildName = new Hashtable();
        // Collects the font CSS returned for each dropdown; the block is closed and written into
        // StyleArea after the loop.
        StringBuilder sbStyle = new StringBuilder("<style type=\"text/css\">");

        // Elements are handled in document order, and each branch ends with continue, so an
        // element yields at most one control. The checks run in a fixed order: sys_b names are
        // tested before the general sys_ branch because they share that prefix. Every field or
        // sys_ element is registered in htChildName before its branch runs.
        foreach (System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            //自動生成的subtable中如果有與company中result相同的field名稱，則會使得結果集中出現2個相同名稱的field.
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
                || (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                // Only the first element per column is recorded, which also keeps Hashtable.Add
                // from throwing when a second element is bound to the same column.
                if (htChildName[child.InnerText] == null)
                {
                    htChildName.Add(child.InnerText, child.Name);
                }
            }

            // Loaded value of the column named by the inner text, or the new-company default. It
            // is computed for every element, though labels, hyperlinks and images do not use it.
            string strVal = GetValue(child.InnerText);
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                //Static Label
                Label lb = new Label();
                // Label text is the inner text passed through LayUtil.RplTm with the application
                // state; the stored row value is not used.
                lb.Text = LayUtil.RplTm(Application, child.InnerText);
                lb.ID = "lb" + child.Name;
                // Position comes from the top and left attributes read as pixels, with absolute
                // positioning. For example, top 40 and left 120 give Top 40px and Left 120px. The
                // same scheme is used for every control below.
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                // Bold applies only when the attribute is exactly "true"; any other value keeps
                // the default.
                if (child.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }
                cPlaceHolder.Controls.Add(lb);
                //焦點顯示在第一個可輸入的控件
                if (child.GetAttribute("tabindex") == "1")
                {
                    // Focus goes to the control whose tabindex attribute is exactly "1". If
                    // several elements match, each Focus call replaces the earlier target, so the
                    // last match in document order receives focus.
                    lb.Focus();
                }
                continue;
            }

            // Read-only fields display the stored value as a label. Their names do not start with
            // field or sys_, so GetUserInput returns an empty string for them, and the insert and
            // update commands never include them.
            if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                //只讀field
                Label lb = new Label();
                lb.Text = strVal;
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                cPlaceHolder.Controls.Add(lb);
                //焦點顯示在第一個可輸入的控件
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                continue;
            }

            if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                //HyperLink
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                // The url attribute goes through LayUtil.RplDataVal together with the loaded row
                // in ds before it is used as the link target.
                hl.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), ds);
                ///image為空，則=text
                if (child.GetAttribute("image") != "")
                {
                    // With an image attribute the link shows that image and uses imagealt as the
                    // tooltip; otherwise it shows the inner text in the element's font and color.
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
                cPlaceHolder.Controls.Add(hl);

                //焦點顯示在第一個可輸入的控件
                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
                continue;
            }

            // Field elements bind to the company column named by their inner text. Names starting
            // with fieldc become dropdowns; the rest become an HTML editor, a date picker or a
            // text box, depending on the column.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                //Field

                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    //fieldc -> combox
                    WebDropDown dd = new WebDropDown();
                    // The dd prefix plus the element name is the ID that GetUserInput looks up on
                    // postback.
                    dd.ID = "dd" + child.Name;
                    // TabIndex
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        // The tabindex attribute is applied only when LayUtil.IsNumeric accepts
                        // it.
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        // A width attribute that is not numeric falls back to LayUtil.DDDefWidth.
                        strWidth = LayUtil.DDDefWidth;
                    }

                    dd.Width = new Unit(strWidth + "px");
                    // The dropdown's font is also emitted as CSS into the page style block through
                    // LayUtil.GetDropDownFontCss.
                    sbStyle.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int iTop = 0;
                    if (int.TryParse(strTop, out iTop))
                    {
                        // The z-index falls as the control sits lower on the page, so an upper
                        // dropdown's open list covers the controls beneath it. Example: top 120
                        // gives 19880 and top 300 gives 19700. A top that does not parse as an int
                        // keeps 20000.
                        strZIndex = (20000 - iTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;

                    bool bEmpty = false;
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }
                    // Fills the items from the list named by the values attribute; SetDropDown
                    // adds the empty first item and picks any default.
                    SetDropDown(dd, child.GetAttribute("values"), bEmpty);
                    // The stored value is assigned after the items exist, so it replaces any
                    // default picked in SetDropDown; an empty value leaves that pick in place.
                    if (strVal != "")
                    {
                        dd.SelectedValue = strVal;
                    }
                    cPlaceHolder.Controls.Add(dd);

                    //焦點顯示在第一個可輸入的控件
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                    continue;
                }
                else
                {
                    // Looks the column type up by table and column name; an empty result means the
                    // column is unknown, and the element gets no control.
                    string field_type = DataDesignDA.GetFieldType("company", child.InnerText);

                    //fieldx
                    if (field_type == "")
                    {
                        continue;
                    }

                    // The editor comes from LayUtil.CreateHTMLEditor and is wrapped in an
                    // absolutely positioned div. GetUserInput reads it back through the ID html
                    // plus the element name, so that must be the ID CreateHTMLEditor assigns.
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor html;
                        html = LayUtil.CreateHTMLEditor(this.Page, child);
                        html.Content = strVal;

                        HtmlGenericControl div1 = new HtmlGenericControl("div");
                        div1.Style["Top"] = child.GetAttribute("top") + "px";
                        div1.Style["Left"] = child.GetAttribute("left") + "px";
                        div1.Style["Position"] = "absolute";

                        div1.Controls.Add(html);
                        cPlaceHolder.Controls.Add(div1);

                        //焦點顯示在第一個可輸入的控件
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            html.Focus();
                        }
                        continue;
                    }

                    // Date columns use a WebDatePicker with the ID datepicker plus the element
                    // name; format "g" shows and edits the short date with the short time.
                    if (field_type == "DateTime")
                    {
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker wdp = new WebDatePicker();
                        wdp.Width = new Unit(strWidth + "px");
                        wdp.ID = "datepicker" + child.Name;
                        wdp.DisplayModeFormat = "g";// 表示顯示輸入格式AM/PM
                        wdp.EditModeFormat = "g"; //表示編輯輸入格式AM/PM
                        wdp.Buttons.SpinButtonsDisplay = ButtonDisplay.OnLeft;
                        wdp.Font.Name = child.GetAttribute("font-family");
                        wdp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        wdp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        wdp.Style["Top"] = child.GetAttribute("top") + "px";
                        wdp.Style["Left"] = child.GetAttribute("left") + "px";
                        wdp.Style["Position"] = "absolute";
                        //日期下拉界面位置
                        wdp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        if (strVal != "")
                        {
                            // DateTime.Parse uses the current culture and throws FormatException
                            // when the stored text is not a date.
                            System.DateTime myDate = System.DateTime.Parse(strVal);

                            wdp.Value = myDate;
                        }
                        else
                        {
                            // With no stored value, autopopulate="true" fills in the current
                            // server time; otherwise the picker is made nullable and left empty.
                            if (child.GetAttribute("autopopulate") == "true")
                            {
                                System.DateTime myDate = System.DateTime.Now;
                                wdp.Value = myDate;
                            }
                            else
                            {
                                wdp.Nullable = true;
                                wdp.Value = null;
                            }
                        }
                        cPlaceHolder.Controls.Add(wdp);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            wdp.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        //焦點顯示在第一個可輸入的控件
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            wdp.Focus();
                        }
                        continue;
                    }


                    {
                        // Any other field column gets a TextBox with the ID text plus the element
                        // name, which is the ID GetUserInput and GetUserInputText use.
                        TextBox tb = new TextBox();
                        tb.ID = "text" + child.Name;
                        // 設置tabOrder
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
                        
                        ///設置字段寬度
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWidth + "px");

                        //H>1,TextMode=2 這時的height=this.height*(16)
                        string sH = child.GetAttribute("height");
                        // A numeric height attribute switches the box to multi-line at 16 pixels
                        // per unit, e.g. height 3 gives 48px; without it the box stays
                        // single-line.
                        if (LayUtil.IsNumeric(sH))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit((Int32.Parse(sH) * 16).ToString() + "px");
                        }
                        //Decimal
                        if (field_type == "Decimal")
                        {
                            // Decimal values are shown with two decimal places, e.g. 12.5 becomes
                            // 12.50; a value that LayUtil.IsNumeric rejects is shown unchanged.
                            if (LayUtil.IsNumeric(strVal))
                            {
                                strVal = String.Format("{0:F2}", decimal.Parse(strVal));
                            }
                        }
                        tb.Text = strVal;

                        //Max Length
                        string strColSize = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            // A size that IsNumeric accepts but Int32.Parse does not, such as a
                            // value beyond the int range, is swallowed and MaxLength stays unset.
                            try
                            {
                                tb.MaxLength = Int32.Parse(strColSize);
                            }
                            catch
                            {
                            }
                        }
                        cPlaceHolder.Controls.Add(tb);

                        //焦點顯示在第一個可輸入的控件
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                        continue;
                    }
                }
            }

            // Image elements show the inner text as the picture source with no border; the width
            // and height attributes are applied only when numeric.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                //image button control
                System.Web.UI.HtmlControls.HtmlImage img = new System.Web.UI.HtmlControls.HtmlImage();
                img.Src = child.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = child.GetAttribute("top") + "px";
                img.Style["Left"] = child.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                //8.4屬性update(imagewidth,imageheight)
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    img.Width = Int32.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    img.Height = Int32.Parse(child.GetAttribute("height"));
                }
                cPlaceHolder.Controls.Add(img);

                //焦點顯示在第一個可輸入的控件
                if (child.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
                continue;
            }

            // Tested before the general sys_ branch below, which the same names would otherwise
            // enter. A hide attribute of "true" suppresses the button entirely.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                //sys button

                //新增/修改/刪除/列印
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }

                // sys_button1 is the save button. Because LoadCtrl runs on every request, its
                // Click handler is attached again on the postback that carries the click, which
                // lets sys_button1_Click run.
                if (child.Name == "sys_button1")
                {
                    //Save                    
                    ImageButton imgBtn = new ImageButton();
                    imgBtn.ImageUrl = child.GetAttribute("image");
                    imgBtn.Click += new ImageClickEventHandler(sys_button1_Click);
                    imgBtn.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = child.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = child.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";
                    cPlaceHolder.Controls.Add(imgBtn);

                    //焦點顯示在第一個可輸入的控件
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                    continue;
                }

                {
                    //Others
                    HyperLink hl = new HyperLink();
                    // Every other system button becomes an image link back to UGCompany.aspx, with
                    // no server-side handling.
                    hl.NavigateUrl = "UGCompany.aspx";
                    hl.ImageUrl = child.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    hl.ID = "hl" + child.Name;
                    hl.Style["Top"] = child.GetAttribute("top") + "px";
                    hl.Style["Left"] = child.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";
                    cPlaceHolder.Controls.Add(hl);

                    //焦點顯示在第一個可輸入的控件
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    }

                    continue;
                }
            }

            if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_") //sys_field
            {
                // The sys_siteid column gets a plain text box even when htmleditor is set. Unlike
                // the other text boxes, it gets no tab index and no focus, and its height
                // attribute is taken directly as pixels.
                if (child.InnerText == "sys_siteid")
                {
                    TextBox tb = new TextBox();
                    tb.Text = strVal;
                    tb.ID = "text" + child.Name;
                    //Width
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    tb.Width = new Unit(strWidth + "px");
                    tb.Font.Name = child.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tb.Style["Top"] = child.GetAttribute("top") + "px";
                    tb.Style["Left"] = child.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    //H>1,TextMode=2 這時的height=this.height
                    string strH = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        // Height here is used as plain pixels, e.g. height 3 gives 3px, not the
                        // 16-per-unit rule used for field text boxes.
                        tb.Height = new Unit(strH + "px");
                    }
                    //Max Length
                    string strColSize = htColSize[child.InnerText].ToString();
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
                    cPlaceHolder.Controls.Add(tb);
                    continue;
                }

                // Other sys_ elements honour htmleditor in the same way as field elements.
                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor html = LayUtil.CreateHTMLEditor(this.Page, child);
                    html.Content = strVal;

                    HtmlGenericControl div1 = new HtmlGenericControl("div");
                    div1.Style["Top"] = child.GetAttribute("top") + "px";
                    div1.Style["Left"] = child.GetAttribute("left") + "px";
                    div1.Style["Position"] = "absolute";

                    div1.Controls.Add(html);
                    cPlaceHolder.Controls.Add(div1);

                    //焦點顯示在第一個可輸入的控件
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        html.Focus();
                    }
                    continue;
                }

                //一般文本輸入框
                {
                    // The remaining sys_ elements become text boxes with the ID text plus the
                    // element name, which GetUserInput reads on postback.
                    TextBox tb = new TextBox();
                    tb.Text = strVal;
                    tb.ID = "text" + child.Name;
                    //tabindex
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    //Width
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
                    //H>1,TextMode=2 這時的height=this.height
                    string strH = child.GetAttribute("height");
                    // A numeric height turns on multi-line mode, with the attribute taken directly
                    // as pixels.
                    if (LayUtil.IsNumeric(strH))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(strH + "px");
                    }

                    //Max Length
                    string strColSize = htColSize[child.InnerText].ToString();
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
                    cPlaceHolder.Controls.Add(tb);

                    //焦點顯示在第一個可輸入的控件
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }

                    continue;
                }
            }
        }
        sbStyle.AppendLine("</style>");
        // The collected dropdown CSS replaces StyleArea's content on every request.
        this.StyleArea.InnerHtml = sbStyle.ToString();
    }

    /// <summary>
    /// Shows strMsg in the dialog, centred and not following the scroll. Callers stop processing
    /// after it, so only the first error of a save attempt is shown.
    /// </summary>
    private void ShowMsg(String strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Reads a column's value from its text box, found through htChildName. If the column's element
    /// produced no TextBox, as with a dropdown or date picker whose IDs use other prefixes, the
    /// loaded value from GetValue is returned. If no field or sys_ element names the column, the
    /// result is an empty string.
    /// </summary>
    private string GetUserInputText(string strField)
    {
        string strVal = "";
        Control cPlaceHolder = phCtrls;

        if (htChildName[strField] != null)
        {
            // Only text boxes get IDs beginning with text in LoadCtrl, so the cast holds whenever
            // the control is found.
            TextBox tb = (TextBox)cPlaceHolder.FindControl("text" + htChildName[strField].ToString());
            if (tb != null)
            {
                strVal = tb.Text;
            }
            else
            {
                strVal = GetValue(strField);
            }
        }
        return strVal;
    }

    /// <summary>
    /// 取客戶輸入數據
    /// </summary>
    /// <param name="child">The child.</param>
    /// <returns></returns>
    private string GetUserInput(System.Xml.XmlElement child)
    {
        // Mirrors LoadCtrl's branching and ID prefixes, so each element is read from the control
        // that was built for it. Elements that are neither field nor sys_ elements, and those
        // whose control was never created, yield an empty string.
        string strVal = "";
        Control cPlaceHolder = phCtrls;

        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {

            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {

                // A fieldc dropdown returns the selected item's value; the empty first item gives
                // an empty string.
                WebDropDown dd = (WebDropDown)cPlaceHolder.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    strVal = dd.SelectedValue;
                }

            }
            else
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor html = (RadEditor)cPlaceHolder.FindControl("html" + child.Name);
                    if (html != null)
                    {
                        strVal = html.Content;
                    }
                }
                else if (DataDesignDA.GetFieldType("company", child.InnerText) == "DateTime")
                {
                    // A date picker returns its text, which GetInsCmd and GetUpdCmd later pass to
                    // DateTime.Parse.
                    WebDatePicker wdp = (WebDatePicker)cPlaceHolder.FindControl("datepicker" + child.Name);
                    if (wdp != null)
                    {
                        strVal = wdp.Text;
                    }
                }
                else
                {

                    TextBox tb = (TextBox)cPlaceHolder.FindControl("text" + child.Name);
                    if (tb != null)
                    {
                        strVal = tb.Text;
                    }
                }
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_") //sys_field
        {

            if (child.InnerText == "sys_siteid")
            {

                // sys_siteid goes through the htChildName lookup, which falls back to the loaded
                // value when no text box exists.
                strVal = GetUserInputText("sys_siteid");
            }
            else
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor html = (RadEditor)cPlaceHolder.FindControl("html" + child.Name);
                    if (html != null)
                    {
                        strVal = html.Content;
                    }
                }
                else
                {
                    TextBox tb = (TextBox)cPlaceHolder.FindControl("text" + child.Name);
                    if (tb != null)
                    {
                        strVal = tb.Text;
                    }
                }
            }
        }
        return strVal;
    }

    /// <summary>
    /// 檢查客戶輸入數據
    /// </summary>
    /// <returns></returns>
    private bool CheckInput()
    {
        ///**************************
        /// 1.是否必填
        /// 2.數據合法性
        /// 3.字段大小超長
        ///**************************
        if (xmlForm.DocumentElement == null)
            return true;

        string strVal, strCaption;

        // Checks each element in document order and stops at the first failure after showing its
        // message. A true result means every check passed or there is no root element.
        foreach (System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {

            strVal = GetUserInput(child);

            // Messages use the caption attribute when present, otherwise the column name.
            strCaption = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;

            // The company id must be non-empty. When it differs from the id the page was opened
            // with, UserDA.CheckExistCom must report no existing company with that id; an
            // unchanged id skips that lookup.
            if (child.InnerText == "sys_company_id")
            {
                if (strVal == "")
                {
                    // A missing appcompanyterm entry concatenates as an empty string.
                    ShowMsg(Application["appcompanyterm"] + " id cannot be empty.");
                    return false;
                }

                this.strNewPK = strVal;
                string strOldPK = "";
                if (ViewState["sys_company_id"] != null)
                {
                    strOldPK = ViewState["sys_company_id"].ToString();
                }
                if (strOldPK != this.strNewPK)
                {
                    if (UserDA.CheckExistCom(strVal))
                    {
                        ShowMsg("You already have this " + Application["appcompanyterm"] + " established.");
                        return false;
                    }
                }
            }
            // The type and required checks apply only to names starting with sys_field or field,
            // compared case-sensitively.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                //***************************
                //數據類型合法性檢驗			
                //***************************	
                if (htCols[child.InnerText] == null)
                {
                    continue;
                }
                string strColType = htCols[child.InnerText].ToString();

                if (strColType == "Integer")
                {
                    if (strVal != "")
                    {
                        // An element named exactly sys_field1 is exempt from the numeric checks.
                        if (child.Name != "sys_field1")//sys_field1 不做驗證
                        {
                            if (!LayUtil.IsNumeric(strVal))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                                return false;
                            }
                            // Example: "40000" passes IsNumeric but exceeds 32767 and is rejected
                            // here, while "abc" has already failed with the plain numeric message.
                            Int32 iVal;
                            // Integer columns are limited to the 16-bit range -32768..32767.
                            if (!Int32.TryParse(strVal, out iVal) || iVal > 32767 || iVal < -32768)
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
                        // Decimal values only need to pass LayUtil.IsNumeric; no range or scale
                        // check is made.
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
                    //限定字段字數
                    string strColSize = "";
                    // Text length is checked against the column size, e.g. size 50 rejects a
                    // 51-character value; a missing or non-numeric size skips the check.
                    if (htColSize[child.InnerText] != null)
                    {
                        strColSize = htColSize[child.InnerText].ToString();
                    }
                    if (strColSize != "")
                    {
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            if (strVal.Length > Int32.Parse(strColSize))
                            {
                                ShowMsg("You can only enter a maximum of " + strColSize + " characters in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                    }
                }
                //is required?
                if (child.GetAttribute("userreq") == "true" && strVal == "")
                {
                    // The type checks run only on non-empty values, so an empty value in a
                    // required field reaches this message, while a bad value reports its type
                    // error first.
                    ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 取新增Sql Command
    /// </summary>
    /// <returns></returns>
    private System.Data.SqlClient.SqlCommand GetInsCmd()
    {
        // Builds an INSERT over every sys_field and field element in document order. An empty
        // input becomes the literal NULL with no parameter; any other input becomes a parameter
        // named @ plus the element name. Example: field1 bound to column a with "x" and field2
        // bound to column b with "" give INSERT INTO [company](a,b) VALUES(@field1,NULL) with one
        // parameter.
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlParam;
        string strSQL;
        bool bFirst = true;

        strSQL = "INSERT INTO [company](";
        string strParam = " VALUES(";

        foreach (System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strVal = GetUserInput(child);
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                // A comma is added before every column after the first, in both lists, so the
                // column list and the value list stay aligned.
                if (!bFirst)
                {
                    strSQL = strSQL + ",";
                    strParam = strParam + ",";
                }
                bFirst = false;

                strSQL = strSQL + child.InnerText;
                if (strVal == "")
                {
                    strParam = strParam + "NULL";
                }
                else
                {
                    strParam = strParam + "@" + child.Name;
                    sqlParam = new SqlParameter();
                    sqlParam.ParameterName = "@" + child.Name;
                    sqlParam.Direction = ParameterDirection.Input;

                    // Date columns are parsed with DateTime.Parse, which throws on text it cannot
                    // read; DateTime.MinValue is stored as DBNull.
                    if (DataDesignDA.GetFieldType("company", child.InnerText) == "DateTime")
                    {
                        DateTime myDate;
                        myDate = DateTime.Parse(strVal);
                        if (myDate > System.DateTime.MinValue)
                        {
                            sqlParam.Value = myDate;
                        }
                        else
                        {
                            sqlParam.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Other values pass through LayUtil.RplTm with the application state
                        // before being bound.
                        sqlParam.Value = LayUtil.RplTm(Application, strVal);
                    }
                    cmd.Parameters.Add(sqlParam);
                }
            }
        }
        strSQL = strSQL + ")" + strParam + ")";
        cmd.CommandText = strSQL;
        return cmd;
    }

    /// <summary>
    /// 取修改Sql commnad
    /// </summary>
    /// <returns></returns>
    private System.Data.SqlClient.SqlCommand GetUpdCmd()
    {
        // Builds an UPDATE of the same columns as GetInsCmd, with NULL for empty inputs and @ plus
        // the element name otherwise. Example: "UPDATE [company] SET a=NULL,[b]=@field2 WHERE
        // sys_company_id=@sys_company_id". SaveData calls it only when the form's id equals the id
        // in ViewState.
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlParam;
        string strSQL;
        bool bFirst = true;

        strSQL = "UPDATE [company] SET ";
        foreach (System.Xml.XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strVal = GetUserInput(child);
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSQL = strSQL + ",";
                }
                bFirst = false;

                if (strVal == "")
                {
                    strSQL += child.InnerText + "=NULL";
                }
                else
                {
                    strSQL += "[" + child.InnerText + "]=@" + child.Name;
                    sqlParam = new SqlParameter();
                    sqlParam.ParameterName = "@" + child.Name;
                    sqlParam.Direction = ParameterDirection.Input;

                    if (DataDesignDA.GetFieldType("company", child.InnerText) == "DateTime")
                    {
                        DateTime myDate;
                        myDate = DateTime.Parse(strVal);
                        if (myDate > System.DateTime.MinValue)
                        {
                            sqlParam.Value = myDate;
                        }
                        else
                        {
                            sqlParam.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        sqlParam.Value = LayUtil.RplTm(Application, strVal);
                    }
                    cmd.Parameters.Add(sqlParam);
                }
            }
        }
        strSQL += " WHERE sys_company_id=@sys_company_id";
        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@sys_company_id";
        sqlParam.Direction = ParameterDirection.Input;
        // The WHERE value comes from ViewState, which holds the id the page was opened with.
        sqlParam.Value = ViewState["sys_company_id"].ToString();
        cmd.Parameters.Add(sqlParam);

        cmd.CommandText = strSQL;
        return cmd;
    }

    /// <summary>
    /// 保存數據
    /// </summary>
    /// <returns></returns>
    private bool SaveData()
    {
        ///**************************************
        ///根據transid來判斷執行新增或修改
        ///**************************************
        System.Data.SqlClient.SqlCommand cmd;


        // Chooses the action from the ViewState id and the id currently typed on the form.
        string strOldPK = "";
        if (ViewState["sys_company_id"] != null)
        {
            strOldPK = ViewState["sys_company_id"].ToString();
        }

        // No original id means the company is new, so only an INSERT runs.
        if (strOldPK == "")
        {
            //Insert
            cmd = GetInsCmd();
            return LayUtilDA.RunSqlCmd(cmd);
        }


        // Reads the id now on the form; an unchanged id leads to an UPDATE of the existing row.
        string strCOnew = GetUserInputText("sys_company_id");
        if (strOldPK == strCOnew)
        {
            //Update
            cmd = GetUpdCmd();
            return LayUtilDA.RunSqlCmd(cmd);
        }
        else
        {
            // A changed id is handled as insert-then-migrate. The row is inserted under the new id
            // first, and only if that succeeds are dependent rows moved and the old row deleted. A
            // failed insert returns false with nothing moved.
            cmd = GetInsCmd();
            if (LayUtilDA.RunSqlCmd(cmd))
            {
                DataSet dsSite = UserDA.GetComSites(strOldPK);
                if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0)
                {
                    // A temporary site row keyed by the current tick count is created under the
                    // new company. For each old site, the rows in euser, request, suspend,
                    // analsite and priorityavail are first pointed at that temporary id. The site
                    // row then takes its new id, and those rows are pointed at the new id, so at
                    // every step they name a site row that exists. The temporary row is deleted
                    // after the loop.
                    String strTmpId = System.DateTime.Now.Ticks.ToString();
                    UserDA.InsSite(strTmpId, strCOnew);

                    foreach (System.Data.DataRow dr in dsSite.Tables[0].Rows)
                    {
                        String strSiteId = dr["sys_siteid"].ToString();
                        // The new site id is the new company id, a slash and the value
                        // GetSiteNameFrmSiteId returns for the old id; e.g. new id B and a
                        // returned name North give B/North.
                        String strNewSiteId = strCOnew + "/" + UserDA.GetSiteNameFrmSiteId(strSiteId);

                        UserDA.UpdSiteId("euser", strSiteId, strTmpId);
                        UserDA.UpdSiteId("request", strSiteId, strTmpId);
                        UserDA.UpdSiteId("suspend", strSiteId, strTmpId);
                        UserDA.UpdSiteId("analsite", strSiteId, strTmpId);
                        UserDA.UpdSiteId("priorityavail", strSiteId, strTmpId);

                        UserDA.UpdSiteId("site", strSiteId, strNewSiteId);
                        UserDA.UpdSiteId("euser", strTmpId, strNewSiteId);
                        UserDA.UpdSiteId("request", strTmpId, strNewSiteId);
                        UserDA.UpdSiteId("suspend", strTmpId, strNewSiteId);
                        UserDA.UpdSiteId("analsite", strTmpId, strNewSiteId);
                        UserDA.UpdSiteId("priorityavail", strTmpId, strNewSiteId);
                    }

                    UserDA.DelSite(strTmpId);
                }

                DataSet dsDept = UserDA.GetComDepts(strOldPK);
                if (dsDept != null && dsDept.Tables.Count > 0 && dsDept.Tables[0].Rows.Count > 0)
                {
                    // Departments follow the same temporary-id pattern as sites, covering euser
                    // and suspend, with eclient holding the department row itself and
                    // sys_eclient_id as its key.
                    String strTmpId = System.DateTime.Now.Ticks.ToString();
                    UserDA.InsDept(strTmpId, strCOnew);

                    foreach (System.Data.DataRow dr in dsDept.Tables[0].Rows)
                    {
                        String strDeptId = dr["sys_eclient_id"].ToString();
                        // The new department id is the new company id, a slash and the name
                        // returned by GetDeptNameFrmDeptId.
                        String strNewDeptId = strCOnew + "/" + UserDA.GetDeptNameFrmDeptId(strDeptId);

                        UserDA.UpdDeptId("euser", strDeptId, strTmpId);
                        UserDA.UpdDeptId("suspend", strDeptId, strTmpId);

                        UserDA.UpdDeptId("eclient", strDeptId, strNewDeptId);
                        UserDA.UpdDeptId("euser", strTmpId, strNewDeptId);
                        UserDA.UpdDeptId("suspend", strTmpId, strNewDeptId);
                    }

                    UserDA.DelDept(strTmpId);
                }

                // The remaining company references in site, eclient and directory are moved from
                // the old id to the new one before the old company row is deleted.
                UserDA.UpdComId("site", strOldPK, strCOnew);
                UserDA.UpdComId("eclient", strOldPK, strCOnew);
                UserDA.UpdComId("directory", strOldPK, strCOnew);

                // The overall result of this branch is the result of DelCompany.
                return UserDA.DelCompany(strOldPK);
            }
            return false;
        }
    }


    /// <summary>
    /// Validation runs first and shows its own message on failure. A successful save sends the
    /// browser to the company list with the current time in the query string, so each redirect URL
    /// differs. Passing true ends the current response, so nothing after the redirect runs.
    /// </summary>
    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (!CheckInput())
            return;
        if (SaveData())
        {
            Response.Redirect("UGCompany.aspx?d=" + DateTime.Now.ToString(), true);
        }
        else
        {
            // A false result from SaveData shows a generic failure message and keeps the user's
            // input on the page.
            ShowMsg("Failed to save data.");
        }
    }

    /// <summary>
    /// Fills dd from the item list that LibComboDA.GetSubItemList returns for strList. An empty
    /// item with value "" is always added first, so a blank choice exists; each list row supplies
    /// both text and value from listitem.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        System.Data.DataSet dsList = LibComboDA.GetSubItemList(strList);
        Infragistics.Web.UI.ListControls.DropDownItem empty = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(empty);
        if (dsList != null && dsList.Tables.Count > 0)
        {
            foreach (System.Data.DataRow dr in dsList.Tables[0].Rows)
            {
                Infragistics.Web.UI.ListControls.DropDownItem di = new Infragistics.Web.UI.ListControls.DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(di);
                // In new-company mode, every row with a non-empty isdefault becomes the selection,
                // so when several rows are flagged the last one stays selected.
                if (this.ViewState["sys_company_id"].ToString() == "")
                {
                    //default
                    if (dr["isdefault"].ToString() != "")
                    {
                        dd.SelectedValue = dr["listitem"].ToString();
                    }
                }
            }
            if (this.ViewState["sys_company_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    /// <summary>
    /// Returns the loaded value of a column as text. With no loaded row, it returns "New " plus
    /// Application["appcompanyterm"] for sys_company_id and an empty string for every other column,
    /// which prefills the id box for a new company.
    /// </summary>
    public string GetValue(string strField)
    {
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            //插入模式
            String strResult = "";
            switch (strField)
            {
                case "sys_company_id":
                    strResult = "New " + Application["appcompanyterm"];
                    break;

                default:
                    strResult = "";
                    break;
            }
            return strResult;
        }
        else
        {
            //更新模式

            try
            {
                // DBNull converts to an empty string; a column name that is not in the result
                // throws and is caught below, also giving an empty string.
                return ds.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }
    }
}
