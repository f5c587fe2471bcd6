/*
 * Creates or edits one end-user row in the euser table through a form whose layout comes from the
 * enduser form XML. Page_Load checks the login and, on first load, keeps the sys_eusername query
 * value in ViewState, where an empty value means a new user. MyInit then runs on every request: it
 * loads the XML, reads the existing row into dsOldValue, maps the euser column types and sizes
 * into htCols and htColSize, and LoadCtrl builds absolutely positioned controls into phCtrls. Each
 * control's ID is derived from its XML element name, so after a postback GetUserInput can find it
 * again. Saving runs sys_button1_Click, then SaveEUserData, then CheckInput, then SaveData, which
 * builds an INSERT or UPDATE whose values are SqlParameters. Session keys such as Eusernamedoc,
 * SecndEuserdoc, CompIDExist and siteID carry state between the control build, the save and the
 * attachment upload.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Principal;
using System.Xml;
using System.Text;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;
using System.Xml.XPath;
using System.Drawing;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class EUserInfoUser : System.Web.UI.Page
{
    public string strBackImg = "";
    /// <summary>
    /// Username typed into the form, captured by CheckInput while it validates; SaveData checks it
    /// for duplicates before inserting and InsertReqClasses links request classes to it, so
    /// CheckInput must run before either of them.
    /// </summary>
    public string strNewPK = "";
    /// <summary>
    /// Form layout loaded fresh on every request by MyInit. Each child element describes one
    /// control: the element name chooses the kind (label, hyperlink, fieldc, field, image, sys_b,
    /// sys_) and the inner text names the euser column or gives the caption.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Existing euser row for the username in ViewState, filled by LoadVal. It holds no rows for a
    /// new user, which makes GetValue return defaults instead of stored values.
    /// </summary>
    public DataSet dsOldValue;
    /// <summary>
    /// Maps each euser column name to its declared size as a string, read from
    /// DataDesignDA.GetTblCol. LoadCtrl turns the size into TextBox.MaxLength and CheckInput uses
    /// it as the length limit for Text columns.
    /// </summary>
    public Hashtable htColSize = null;
    public Hashtable htCtrl = null;

    /// <summary>
    /// Maps each euser column name to its type name. CheckInput branches on the values Integer,
    /// Decimal, DateTime and Text, and skips any column not found here.
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Maps a column name to the name of the first XML element bound to it, built during LoadCtrl
    /// from field and sys_ elements. GetUserInputText, GetUserInputDD and GetUserInputDate rebuild
    /// control IDs from it, so it is filled only after LoadCtrl has run.
    /// </summary>
    public Hashtable htChildName;
    public bool Sitebool = false;



    private void Page_Init()
    {
        
    }

    /// <summary>
    /// Runs on every request. The login check comes first, the first-load setup runs only when not
    /// posting back, and MyInit always runs, because the form controls are created in code and must
    /// be rebuilt before postback data and the save button's click event can reach them.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {

        LayUtil.CheckLoginUser(Session, Response);
        
        if (!IsPostBack)
        {
           
            // The query value must be in ViewState before the license check and LoadVal, which
            // both read it. It is not read again on postbacks, so the username stays fixed for the
            // page's lifetime.
            SaveQueryStr();
            // Both dialogs start hidden; ShowMsg reopens dialogMsg when a message is needed.
            dialogMsg.WindowState = DialogWindowState.Hidden;
            dialogInfo.WindowState = DialogWindowState.Hidden;
            LayUtil.SetFont(dialogMsg, Application);

            // An empty username means a new end user is being created, so a license slot is
            // checked before any controls are built. When none is left, the message shows, the
            // back link points to the list, and the early return skips MyInit, leaving the form
            // empty.
            if (this.ViewState["sys_eusername"].ToString() == "")
            {
                if (!LicenseDA.AddNewEUser(Application))
                {
                    ShowMsg("Cannot create new " + Application["appenduserterm"] + " because the " + Application["appenduserterm"] + " license limit has been reached.");
                    hlBack.NavigateUrl = GetListURL();
                    return;
                }
            }
            // Reached only when the page may go on: the back link is hidden and the two session
            // keys used by uploads and by the company check are reset for this form.
            hlBack.Visible = false;
            System.Web.HttpContext.Current.Session["Eusernamedoc"] = "";
            // CompIDExist is set again by LoadCtrl when the form has a sys_company_id element and
            // companies are on. SaveEUserData calls ToString on it, so it has to hold a string,
            // not null.
            System.Web.HttpContext.Current.Session["CompIDExist"] = "";
        }
        // Runs on postbacks as well, because the dynamic controls exist only if they are rebuilt
        // before the event handlers run.
        MyInit();
    }

    /// <summary>
    /// Stores the URL-decoded sys_eusername query value in ViewState so it survives postbacks.
    /// Every later step treats an empty string as a new user and any other value as the key of the
    /// row being edited.
    /// </summary>
    private void SaveQueryStr()
    {
        this.ViewState["sys_eusername"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_eusername"));
    }

    /// <summary>
    /// Order matters: LoadVal needs xmlForm, LoadCtrl needs dsOldValue and the column maps, and
    /// LoadCtrl must finish before any event handler looks up the controls it adds.
    /// </summary>
    private void MyInit()
    {
        string strTable = "";

        xmlForm = FormXMLUtil.LoadFormXML("enduser");

        LoadVal();

        strTable = "euser";
        htCols = new Hashtable();
        htColSize = new Hashtable();

        // Each row describes one euser column. Hashtable.Add throws on a repeated key, so a column
        // name listed twice would stop the page here.
        DataSet objDSAttr = DataDesignDA.GetTblCol(strTable);
        if (objDSAttr != null)
        {
            if (objDSAttr.Tables.Count > 0)
            {
                foreach (DataRow objDR in objDSAttr.Tables[0].Rows)
                {
                    htCols.Add(objDR["ColName"].ToString(), objDR["ColType"].ToString());
                    htColSize.Add(objDR["ColName"].ToString(), objDR["ColSize"].ToString());
                }
            }
        }
        // Runs on every request, so the controls, the htChildName map and the client-side arrays
        // are all rebuilt from the XML each time.
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Reads the whole euser row for the current username into dsOldValue. When the form XML has no
    /// root it does nothing and leaves dsOldValue null, which GetValue treats like an empty result.
    /// </summary>
    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null) return;

        string strTable = "";
        string strSQL = "";

        strTable = "euser";
        strSQL = "SELECT [" + strTable + "].* ";
        strSQL += " FROM [" + strTable + "]";

        // With no username the filter compares with Null. Under standard SQL NULL comparison that
        // matches no row, so a new user starts from GetValue's defaults.
        if (this.ViewState["sys_eusername"] == null || this.ViewState["sys_eusername"].ToString() == "")
        {
            strSQL += " WHERE sys_eusername = Null";
        }
        else
        {
            // The username is embedded as a literal with single quotes doubled, so a name ab'c
            // becomes 'ab''c' in the SQL text.
            strSQL += " WHERE sys_eusername='" + this.ViewState["sys_eusername"].ToString().Replace("'", "''") + "'";          
        }


        dsOldValue = LayUtilDA.GetDSSQL(strSQL);
    }

    private void SetCtrlAtt(Control ctrl)
    {

    }

    /// <summary>
    /// Builds one absolutely positioned control per XML element into phCtrls. Each control's ID is
    /// a prefix (lb, hl, dd, text, datepicker) plus the element name, so later lookups can find it.
    /// Along the way it fills htChildName, seeds the hidden site, client and company fields on
    /// first load, collects dropdown font CSS, and writes a script that lists the data controls for
    /// the client side.
    /// </summary>
    private void LoadCtrl()
    {


        Control ctrlHolder = phCtrls;
        htChildName = new Hashtable();

        StringBuilder strStyle = new StringBuilder("<style type=\"text/css\">");

        // Script text declaring three parallel arrays indexed by intNo: the column name, the
        // client ID, and a kind tag of DD, HTML or TEXTBOX. Labels, links, images, buttons, date
        // pickers and the username box are not listed. Example: the first listed text field on a
        // column city adds arrCtrlID[0]='city', its client ID and 'TEXTBOX', and intNo becomes 1.
        StringBuilder str = new StringBuilder();
        str.Append("var arrCtrlID = new Array();");
        str.Append("var arrClientID = new Array();");
        str.Append("var arrCtrlType = new Array();");
        int intNo = 0;

        XmlElement xmlChild;
        string strTmp;
        // Children are visited from last to first, so controls are added to phCtrls and numbered
        // in the script arrays in reverse document order; placement on screen comes from each
        // element's top and left attributes.
        for (int i = xmlForm.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
        {



            xmlChild = (XmlElement)xmlForm.DocumentElement.ChildNodes[i];
            // Only field and sys_ elements map a column. If two elements name the same column, the
            // first one visited wins, which is the later one in the XML.
            if ((xmlChild.Name.Length >= 5 && xmlChild.Name.Substring(0, 5).ToLower() == "field")
                || (xmlChild.Name.Length >= 4 && xmlChild.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                if (htChildName[xmlChild.InnerText] == null)
                {
                    htChildName.Add(xmlChild.InnerText, xmlChild.Name);
                }
            }


            // Stored value for the element's inner text, or a default from GetValue for a new
            // user. For label and image elements the caption or path is looked up as well, which
            // yields an empty string.
            strTmp = GetValue(xmlChild.InnerText);

            // The hidden fields are seeded only on first load. On postback they keep the posted
            // values, and the save reads site, client and company from them.
            if (!IsPostBack)
            {
                switch (xmlChild.InnerText)
                {
                    case "sys_siteid":
                        sys_siteidH.Text = strTmp;
                        break;
                    case "sys_eclient_id":
                        sys_eclient_idH.Text = strTmp;
                        break;
                    case "sys_company_id":
                        sys_company_idH.Text = strTmp;
                        // Records the literal column name sys_company_id, which SaveEUserData
                        // compares against to decide that site and company must agree.
                        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                        {
                            System.Web.HttpContext.Current.Session["CompIDExist"] = xmlChild.InnerText;
                        }
                            break;
                    case "sys_eusername":
                        // Eusernamedoc names the attachment folder; for a new user GetValue has
                        // returned NewUser here.
                        System.Web.HttpContext.Current.Session["Eusernamedoc"] = strTmp;
                        break;
                }
            }

            // Label: the caption passes through LayUtil.RplTm, and a label whose text is Company
            // or company is added only when the appcompanylevel setting is true.
            if (xmlChild.Name.Length >= 5 && xmlChild.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, xmlChild.InnerText);

                lb.ID = "lb" + xmlChild.Name;
                // Positions are pixel offsets taken from the top and left attributes with absolute
                // positioning, so the XML alone decides the layout; every control kind below
                // repeats this pattern.
                lb.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                lb.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xmlChild.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                if (xmlChild.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }

                if (xmlChild.InnerText == "Company" || xmlChild.InnerText == "company")
                {
                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                        ctrlHolder.Controls.Add(lb);
                }
                else
                {
                    ctrlHolder.Controls.Add(lb);
                }
                // The element with tabindex 1 asks for initial focus; each control kind repeats
                // this check.
                if (xmlChild.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (xmlChild.Name.Length >= 9 && xmlChild.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();

                hl.Target = xmlChild.GetAttribute("target");
                hl.NavigateUrl = LayUtil.RplDataVal(xmlChild.GetAttribute("url"), dsOldValue);
                if (xmlChild.GetAttribute("image") != "")
                {
                    hl.ImageUrl = xmlChild.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xmlChild.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, xmlChild.InnerText);
                    hl.Font.Name = xmlChild.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                }

                hl.ID = "hl" + xmlChild.Name;

                // TabIndex is set only when the attribute is numeric; short.Parse would throw for
                // a number outside the short range.
                if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                {
                    hl.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                }
                

                hl.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                hl.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";

                ctrlHolder.Controls.Add(hl);
                if (xmlChild.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
              
            }
            else if (xmlChild.Name.Length >= 6 && xmlChild.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                WebDropDown dd = new WebDropDown();
                dd.ID = "dd" + xmlChild.Name;
                if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                {
                    dd.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                }
                string def = xmlChild.GetAttribute("width");
                if (!LayUtil.IsNumeric(def))
                {
                    def = LayUtil.DDDefWidth;
                }
                dd.Width = new Unit(def + "px");
                strStyle.Append(LayUtil.GetDropDownFontCss(dd, xmlChild.GetAttribute("font-family"), xmlChild.GetAttribute("font-size") + "px"));


                dd.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                dd.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                dd.Style["Position"] = "absolute";

                // Dropdowns higher on the page get a larger z-index so that their open list covers
                // controls below. A top of 120 gives 19880, a top of 300 gives 19700, and a
                // non-numeric top keeps 20000.
                string strZ = "20000";
                string strTop = xmlChild.GetAttribute("top");
                int intTop = 0;
                if (int.TryParse(strTop, out intTop))
                {
                    strZ = (20000 - intTop).ToString();
                }

                dd.Style["Z-Index"] = strZ;

                dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                dd.DropDownContainerHeight = new Unit("0px");
                dd.Font.Name = xmlChild.GetAttribute("font-family");
                dd.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                dd.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                // DropDownList mode lets the user only pick listed items rather than type free
                // text.
                dd.DisplayMode = DropDownDisplayMode.DropDownList;
                bool bEmpty = false;
                if (xmlChild.GetAttribute("userreq") != "true")
                {
                    bEmpty = true;
                }
                // SetDropDown adds an empty first item and the list entries, and preselects the
                // default entry only for a new user.
                SetDropDown(dd, xmlChild.GetAttribute("values"), bEmpty);
                // A stored value overrides that preselection; an empty stored value leaves it in
                // place.
                if (strTmp != "")
                {
                    dd.SelectedValue = strTmp;
                }
                ctrlHolder.Controls.Add(dd);

                str.Append("arrCtrlID[");
                str.Append(intNo.ToString());
                str.Append("]='");
                str.Append(xmlChild.InnerText);
                str.Append("';");
                str.Append("arrClientID[");
                str.Append(intNo.ToString());
                str.Append("]='");
                str.Append(dd.ClientID);
                str.Append("';");
                str.Append("arrCtrlType[");
                str.Append(intNo.ToString());
                str.Append("]='");
                str.Append("DD");
                str.Append("';");

                intNo++;
                if (xmlChild.GetAttribute("tabindex") == "1")
                {
                    dd.Focus();
                }
            }
            else if (xmlChild.Name.Length >= 5 && xmlChild.Name.Substring(0, 5).ToLower() == "field")
            {
                // The column type comes from the data design. An element whose column has no type
                // is skipped entirely, with no control and no script entry, so GetUserInput later
                // finds nothing and returns an empty string for it.
                string strType = DataDesignDA.GetFieldType("euser", xmlChild.InnerText);

                if (strType == "")
                {
                    continue;
                }
                // The editor is wrapped in a positioned div because the editor itself gets no
                // position styles here; GetUserInput reads it back by the ID html plus the element
                // name.
                if (xmlChild.GetAttribute("htmleditor") == "true")
                {
                    RadEditor editor = LayUtil.CreateHTMLEditor(this.Page, xmlChild);
                    editor.Content = strTmp;

                    HtmlGenericControl div = new HtmlGenericControl("div");
                    div.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    div.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";
                    div.Controls.Add(editor);

                    ctrlHolder.Controls.Add(div);

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(editor.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("HTML");
                    str.Append("';");
                    intNo++;
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        editor.Focus();
                    }
                }
                else if (strType == "DateTime")
                {
                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker DatePicker = new WebDatePicker();
                    DatePicker.Width = new Unit(def + "px");
                    DatePicker.ID = "datepicker" + xmlChild.Name;
                    DatePicker.DisplayModeFormat = "g";
                    DatePicker.EditModeFormat = "g";
                    DatePicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;

                    DatePicker.Font.Name = xmlChild.GetAttribute("font-family");
                    DatePicker.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    DatePicker.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));

                    DatePicker.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    DatePicker.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    DatePicker.Style["Position"] = "absolute";

                    DatePicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    if (strTmp != "")
                    {
                        DateTime dt = DateTime.Parse(strTmp);
                        DatePicker.Value = dt;
                    }
                    else
                    {
                        if (xmlChild.GetAttribute("autopopulate") == "true")
                        {
                            DateTime dt = DateTime.Now;
                            DatePicker.Value = dt;
                        }
                        else
                        {
                            DatePicker.Nullable = true;
                            DatePicker.Value = null;
                        }
                    }

                    ctrlHolder.Controls.Add(DatePicker);


                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        DatePicker.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        DatePicker.Focus();
                    }

                }
                else
                {
                    // Any other column type becomes a TextBox; a numeric height attribute switches
                    // it to multi-line.
                    TextBox txt = new TextBox();
                    txt.ID = "text" + xmlChild.Name;
                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    txt.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    txt.Font.Name = xmlChild.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));

                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(def + "px");

                    string hei = xmlChild.GetAttribute("height");
                    if (LayUtil.IsNumeric(hei))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(hei + "px");
                    }

                    // Check Numeric
                    if (strType == "Decimal")
                    {
                        if (LayUtil.IsNumeric(strTmp))
                        {
                            strTmp = String.Format("{0:F2}", decimal.Parse(strTmp));
                        }
                    }

                    txt.Text = strTmp;

                    // strTmp is reused here for the column size. A size that IsNumeric accepts but
                    // int.Parse rejects is swallowed by the catch, leaving the box without a
                    // length limit.
                    strTmp = htColSize[xmlChild.InnerText].ToString();
                    if (LayUtil.IsNumeric(strTmp))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strTmp);
                        }
                        catch
                        {
                        }
                    }

                    ctrlHolder.Controls.Add(txt);

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(txt.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("TEXTBOX"); 
                    str.Append("';");

                    intNo++;
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                }
            }
            else if (xmlChild.Name.Length >= 5 && xmlChild.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage img = new HtmlImage();
                img.Src = xmlChild.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                img.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(xmlChild.GetAttribute("width")))
                {
                    img.Width = int.Parse(xmlChild.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(xmlChild.GetAttribute("height")))
                {
                    img.Height = int.Parse(xmlChild.GetAttribute("height"));
                }

                ctrlHolder.Controls.Add(img);
                if (xmlChild.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            else if (xmlChild.Name.Length >= 5 && xmlChild.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                if (LayUtil.GetAttribute(xmlChild, "hide") == "true")
                {
                    continue;
                }
                // Save button. Its click handler is attached on every request through MyInit,
                // which is what lets the click event fire after the postback.
                if (xmlChild.Name == "sys_button1")
                {
                    ImageButton btn = new ImageButton();
                    
                    btn.ImageUrl = xmlChild.GetAttribute("image");
                    btn.Click += new ImageClickEventHandler(sys_button1_Click);
                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                      
                        btn.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    btn.ToolTip = LayUtil.RplTm(Application, xmlChild.GetAttribute("imagealt"));
                    btn.AlternateText = LayUtil.RplTm(Application, xmlChild.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    btn.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    ctrlHolder.Controls.Add(btn);
                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }
              }
                else if (xmlChild.Name == "sys_button3")
                {
                    if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                    {
                        ImageButton btn = new ImageButton();
                        btn.ImageUrl = xmlChild.GetAttribute("image");
                        btn.OnClientClick = "javascript:FileUp();return false;";
                        if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                        {
                            btn.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                        }
                        btn.ToolTip = LayUtil.RplTm(Application, xmlChild.GetAttribute("imagealt"));
                        btn.AlternateText = LayUtil.RplTm(Application, xmlChild.GetAttribute("imagealt"));
                        btn.Style["cursor"] = "hand";
                        btn.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                        btn.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                        btn.Style["Position"] = "absolute";
                        ctrlHolder.Controls.Add(btn);
                        if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                        {
                            btn.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                        }
                        if (xmlChild.GetAttribute("tabindex") == "1")
                        {
                            btn.Focus();
                        }
                    }
                }
                else
                {
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = GetListURL();
                    if (xmlChild.GetAttribute("image") != "")
                    {
                        hl.ImageUrl = xmlChild.GetAttribute("image");
                        hl.ToolTip = LayUtil.RplTm(Application, xmlChild.GetAttribute("imagealt"));
                    }
                    else
                    {
                        hl.Text = LayUtil.RplTm(Application, xmlChild.InnerText);
                        hl.Font.Name = xmlChild.GetAttribute("font-family");
                        hl.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                        hl.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                    }

                    hl.ID = "hl" + xmlChild.Name;

                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        hl.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }

                    hl.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    hl.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";

                    ctrlHolder.Controls.Add(hl);
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    }
                }
            }
            else if (xmlChild.Name.Length >= 4 && xmlChild.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Username box. Its TextChanged handler records an edited name in SecndEuserdoc
                // for uploads, and each keystroke runs the client function ValidataSpecalChar. It
                // is not listed in the script arrays.
                if (xmlChild.InnerText == "sys_eusername")
                {
                    TextBox txt = new TextBox();
                    txt.Text = strTmp;
                    txt.ID = "text" + xmlChild.Name;
                    txt.TextChanged += new EventHandler(ctrl_TextChanged);
                    System.Web.HttpContext.Current.Session["Eusernamedoc"] = strTmp;
                    sys_eusername_idH.Text = strTmp;
                    sys_eusername_idH.Attributes.Add("onkeyup", "ValidataSpecalChar(this)");
                    txt.Attributes.Add("onkeyup", "ValidataSpecalChar(this)");

                  

                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }

                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(def + "px");
                    txt.Font.Name = xmlChild.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));

                    // When an existing user is edited the key cannot be changed here; GetUpdCmd
                    // also leaves the username out of its SET list.
                    if (this.ViewState["sys_eusername"].ToString() != "")
                    {
                        txt.ReadOnly = true;
                    }

                    txt.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    string hei = xmlChild.GetAttribute("height");
                    if (LayUtil.IsNumeric(hei))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(hei + "px");
                    }

                    strTmp = htColSize[xmlChild.InnerText].ToString();
                    if (LayUtil.IsNumeric(strTmp))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strTmp);
                        }
                        catch
                        {
                        }
                    }

                    ctrlHolder.Controls.Add(txt);

                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                }
                else if (xmlChild.InnerText == "sys_eclient_id")
                {
                    TextBox txt = new TextBox();
                    txt.Text = strTmp;
                    txt.ID = "text" + xmlChild.Name;

                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(def + "px");
                    txt.Font.Name = xmlChild.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                    txt.ReadOnly = true;


                    txt.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    string hei = xmlChild.GetAttribute("height");
                    if (LayUtil.IsNumeric(hei))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(hei + "px");
                    }

                    ctrlHolder.Controls.Add(txt);

                    strTmp = htColSize[xmlChild.InnerText].ToString();
                    if (LayUtil.IsNumeric(strTmp))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strTmp);
                        }
                        catch
                        {
                        }
                    }
                    
                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(txt.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("TEXTBOX");
                    str.Append("';");
                    intNo++;

                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "javascript:selectdept('" + txt.ClientID + "');";

                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appeclientterm"];

                    hl.ID = "hl" + xmlChild.Name + "selecteclient";

                    hl.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    // The picker icon sits just right of the box: left 100 and width 200 put it at
                    // 300 plus LayUtil.PixelSpace. The left attribute must be an integer here,
                    // because int.Parse is used rather than a numeric check.
                    hl.Style["Left"] = (int.Parse(xmlChild.GetAttribute("left")) + int.Parse(def) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";

                    ctrlHolder.Controls.Add(hl);
                }
                else if (xmlChild.InnerText == "sys_siteid")
                {

                   TextBox txt = new TextBox();
                   txt.Text = strTmp;
                    System.Web.HttpContext.Current.Session["siteID"] = strTmp;
                    txt.ID = "text" + xmlChild.Name;


                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(def + "px");
                    txt.Font.Name = xmlChild.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                    txt.ReadOnly = false;


                    txt.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    string hei = xmlChild.GetAttribute("height");
                    if (LayUtil.IsNumeric(hei))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(hei + "px");
                    }

                    strTmp = htColSize[xmlChild.InnerText].ToString();
                    if (LayUtil.IsNumeric(strTmp))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strTmp);
                        }
                        catch
                        {
                        }
                    }

                    ctrlHolder.Controls.Add(txt);

                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(txt.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("TEXTBOX");
                    str.Append("';");
                    intNo++;

                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "javascript:selectsite('" + txt.ClientID + "');";

                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appsiteterm"];

                    hl.ID = "hl" + xmlChild.Name + "selsite";

                    hl.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    hl.Style["Left"] = (int.Parse(xmlChild.GetAttribute("left")) + int.Parse(def) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";

                    ctrlHolder.Controls.Add(hl);
                }

                else if (xmlChild.InnerText == "sys_company_id")
                {
                    TextBox txt = new TextBox();
                    txt.Text = sys_company_idH.Text;
                    System.Web.HttpContext.Current.Session["companyID"] = strTmp;
                    txt.ID = "text" + xmlChild.Name;

                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(def + "px");
                    txt.Font.Name = xmlChild.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));

                    txt.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    string hei = xmlChild.GetAttribute("height");
                    if (LayUtil.IsNumeric(hei))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(hei + "px");
                    }
                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        ctrlHolder.Controls.Add(txt);
                    }
                    strTmp = htColSize[xmlChild.InnerText].ToString();
                    if (LayUtil.IsNumeric(strTmp))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strTmp);
                        }
                        catch
                        {
                        }
                    }



                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        txt.ReadOnly = true;
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:selectcom('" + txt.ClientID + "');";

                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["appcompanyterm"];

                        hl.ID = "hl" + xmlChild.Name;

                        hl.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                        hl.Style["Left"] = (int.Parse(xmlChild.GetAttribute("left")) + int.Parse(def) + LayUtil.PixelSpace).ToString() + "px";
                        hl.Style["Position"] = "absolute";

                        ctrlHolder.Controls.Add(hl);
                    }

                  
                }

                else if (xmlChild.InnerText == "sys_cont_startdate")
                {
                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker DatePicker = new WebDatePicker();
                    DatePicker.Width = new Unit(def + "px");
                    DatePicker.ID = "datepicker" + xmlChild.Name;
                    DatePicker.Nullable = false;
                    DatePicker.DisplayModeFormat = "g";
                    DatePicker.EditModeFormat = "g";
                    DatePicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;

                    DatePicker.Font.Name = xmlChild.GetAttribute("font-family");
                    DatePicker.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    DatePicker.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));

                    DatePicker.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    DatePicker.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    DatePicker.Style["Position"] = "absolute";

                    DatePicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    if (strTmp != "")
                    {
                        DateTime dt = DateTime.Parse(strTmp);
                        DatePicker.Value = dt;
                    }
                    else
                    {
                        DateTime dt = DateTime.Now;
                        DatePicker.Value = dt;
                    }

                    ctrlHolder.Controls.Add(DatePicker);


                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        DatePicker.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        DatePicker.Focus();
                    }
                    if(UserReadOnly(xmlChild))
                        DatePicker.ReadOnly = true;           

                }

                else if (xmlChild.InnerText == "sys_cont_enddate")
                {
                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker DatePicker = new WebDatePicker();
                    DatePicker.Width = new Unit(def + "px");
                    DatePicker.ID = "datepicker" + xmlChild.Name;
                    DatePicker.Nullable = false;
                    DatePicker.DisplayModeFormat = "g";
                    DatePicker.EditModeFormat = "g";
                    DatePicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;

                    DatePicker.Font.Name = xmlChild.GetAttribute("font-family");
                    DatePicker.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    DatePicker.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));

                    DatePicker.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    DatePicker.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    DatePicker.Style["Position"] = "absolute";

                    DatePicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    if (strTmp != "")
                    {
                        DateTime dt = DateTime.Parse(strTmp);
                        DatePicker.Value = dt;
                    }
                    else
                    {
                        DatePicker.Nullable = true;
                        DatePicker.Value = null;
                    }

                    ctrlHolder.Controls.Add(DatePicker);


                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        DatePicker.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        DatePicker.Focus();
                    }

                    if (UserReadOnly(xmlChild))
                        DatePicker.ReadOnly = true;           

                }

                else if (xmlChild.InnerText == "sys_euserpwd")
                {
                    TextBox txt = new TextBox();
                    txt.Text = strTmp;
                    txt.ID = "text" + xmlChild.Name;

                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(def + "px");
                    txt.Font.Name = xmlChild.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                    txt.TextMode = TextBoxMode.Password;

                    txt.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    string hei = xmlChild.GetAttribute("height");
                    if (LayUtil.IsNumeric(hei))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(hei + "px");
                    }

                    ctrlHolder.Controls.Add(txt);

                    strTmp = htColSize[xmlChild.InnerText].ToString();
                    if (LayUtil.IsNumeric(strTmp))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strTmp);
                        }
                        catch
                        {
                        }
                    }

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(txt.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("TEXTBOX");
                    str.Append("';");
                    intNo++;
                }
                else if (xmlChild.InnerText == "sys_ntlmlogin"
                    || xmlChild.InnerText == "sys_autologin"
                    || xmlChild.InnerText == "sys_blocksurvey"
                    || xmlChild.InnerText == "sys_disabled")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + xmlChild.Name;
                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(def + "px");
                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, xmlChild.GetAttribute("font-family"), xmlChild.GetAttribute("font-size") + "px"));


                    dd.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    dd.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZ = "20000";
                    string strTop = xmlChild.GetAttribute("top");
                    int intTop = 0;
                    if (int.TryParse(strTop, out intTop))
                    {
                        strZ = (20000 - intTop).ToString();
                    }

                    dd.Style["Z-Index"] = strZ;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = xmlChild.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));
                    dd.DisplayMode = DropDownDisplayMode.DropDownList;

                    DropDownItem item = new DropDownItem("Off", "0");
                    dd.Items.Add(item);
                    item = new DropDownItem("On", "1");
                    dd.Items.Add(item);
                    // The stored 0 or 1 picks the item; any other stored value matches neither
                    // item.
                    dd.SelectedValue = strTmp;

                    ctrlHolder.Controls.Add(dd);

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(dd.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("DD"); 
                    str.Append("';");
                    intNo++;
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (xmlChild.GetAttribute("htmleditor") == "true")
                {
                    RadEditor editor = LayUtil.CreateHTMLEditor(this.Page, xmlChild);
                    editor.Content = strTmp;

                    HtmlGenericControl div = new HtmlGenericControl("div");
                    div.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    div.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";
                    div.Controls.Add(editor);

                    ctrlHolder.Controls.Add(div);

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(editor.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("HTML");
                    str.Append("';");
                    intNo++;
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        editor.Focus();
                    }
                }


                else
                {
                    TextBox txt = new TextBox();
                    txt.Text = strTmp;
                    txt.ID = "text" + xmlChild.Name;
                    if (LayUtil.IsNumeric(xmlChild.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlChild.GetAttribute("tabindex"));
                    }
                    string def = xmlChild.GetAttribute("width");
                    if (!LayUtil.IsNumeric(def))
                    {
                        def = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(def + "px");
                    txt.Style["Top"] = xmlChild.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlChild.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    txt.Font.Name = xmlChild.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlChild.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlChild.GetAttribute("color"));

                    string hei = xmlChild.GetAttribute("height");
                    if (LayUtil.IsNumeric(hei))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(hei + "px");
                    }

                    strTmp = htColSize[xmlChild.InnerText].ToString();
                    if (LayUtil.IsNumeric(strTmp))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strTmp);
                        }
                        catch
                        {
                        }
                    }

                    ctrlHolder.Controls.Add(txt);

                    str.Append("arrCtrlID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(xmlChild.InnerText);
                    str.Append("';");
                    str.Append("arrClientID[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append(txt.ClientID);
                    str.Append("';");
                    str.Append("arrCtrlType[");
                    str.Append(intNo.ToString());
                    str.Append("]='");
                    str.Append("TEXTBOX"); 
                    str.Append("';");
                    intNo++;
                    if (xmlChild.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                }
            }
            
        }

        // ctrlno tells the client script how many entries the arrays hold; txtArray carries the
        // script and StyleArea carries the collected CSS.
        str.Append("var ctrlno=");
        str.Append(intNo.ToString());
        str.Append(";");
        txtArray.Text = str.ToString();
        strStyle.AppendLine("</style>");
        StyleArea.InnerHtml = strStyle.ToString();
       
    }

    /// <summary>
    /// Returns true only when fieldreadonly is true and some readonlyuser child has a user
    /// attribute equal, ignoring case, to Session User; otherwise the control stays editable.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bResult = false;
        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode readUser in node.ChildNodes)
            {
                if (readUser.Name.Length >= 12 && readUser.Name.Substring(0, 12).ToLower() == "readonlyuser")
                {
                    if (LayUtil.GetAttribute(readUser, "user").ToLower() == Session["User"].ToString().ToLower())
                    {
                        bResult = true;
                        break;
                    }
                }
            }
        }
        return bResult;
    }
    /// <summary>
    /// Puts the text in lbMsg and opens dialogMsg. It does not stop the calling code, so each
    /// caller returns right after.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
    }

   /// <summary>
   /// Reads a text value for a column. Site and client always come from the hidden fields, and
   /// company comes from its hidden field only when companies are on. Other columns are found as
   /// text plus the mapped element name; with no htChildName entry the result is empty, and when
   /// the control is missing the stored value is returned.
   /// </summary>
   private string GetUserInputText(string strField)
    {
        string strResult = "";

        Control ctrlHolder = phCtrls;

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
            if (strField == "sys_company_id")
            {
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    return sys_company_idH.Text;
                }
            }

            if (htChildName[strField] != null)
            {

                TextBox ctrl = (TextBox)ctrlHolder.FindControl("text" + htChildName[strField].ToString());

                if (ctrl != null)
                {
                    strResult = ctrl.Text;
                }
                else
                {
                    strResult = GetValue(strField);
                }
            }

            return strResult;
        }
    }

    /// <summary>
    /// Same lookup for a dropdown column: reads SelectedValue from the control with ID dd plus the
    /// element name, falling back to the stored value.
    /// </summary>
    private string GetUserInputDD(string strField)
    {
        string strResult = "";

        Control ctrlHolder = phCtrls;

        if (htChildName[strField] != null)
        {

            WebDropDown ctrl = (WebDropDown)ctrlHolder.FindControl("dd" + htChildName[strField].ToString());

            if (ctrl != null)
            {
                strResult = ctrl.SelectedValue;
            }
            else
            {
                strResult = GetValue(strField);
            }
        }

        return strResult;
    }

    /// <summary>
    /// Same lookup for a date column. It returns the picker's displayed text, so the result is in
    /// the g format set by LoadCtrl.
    /// </summary>
    private string GetUserInputDate(string strField)
    {
        string strResult = "";

        Control ctrlHolder = phCtrls;

        if (htChildName[strField] != null)
        {

            WebDatePicker ctrl = (WebDatePicker)ctrlHolder.FindControl("datepicker" + htChildName[strField].ToString());

            if (ctrl != null)
            {
                strResult = ctrl.Text;
            }
            else
            {
                strResult = GetValue(strField);
            }
        }

        return strResult;
    }


    /// <summary>
    /// Reads the posted value for one XML element by rebuilding the ID LoadCtrl gave its control,
    /// testing prefixes in the same order. Site, client and company always come from the hidden
    /// fields, whatever the company setting. Labels, links, images, buttons and controls that were
    /// never created yield an empty string; only the DateTime field branch falls back to the stored
    /// value.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strField = child.InnerText;

        if (strField == "sys_siteid")
        {
            return sys_siteidH.Text;
        }
        else if (strField == "sys_eclient_id")
        {
            return sys_eclient_idH.Text;
        }
        else if (strField == "sys_company_id")
        {
            return sys_company_idH.Text;
        }
        else
        {
            string strResult = "";

            Control ctrlHolder = phCtrls;
            WebDropDown ddResult;
            RadEditor HTMLResult;
            WebDatePicker DatePicker;
            TextBox txtResult;
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                ddResult = (WebDropDown)ctrlHolder.FindControl("dd" + child.Name);

                if (ddResult != null)
                {
                    strResult = ddResult.SelectedValue;
                }

            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    HTMLResult = (RadEditor)ctrlHolder.FindControl("html" + child.Name);

                    if (HTMLResult != null)
                    {
                        strResult = HTMLResult.Content;
                    }

                }
                else if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                {
                    DatePicker = (WebDatePicker)ctrlHolder.FindControl("datepicker" + child.Name);

                    if (DatePicker != null)
                    {
                        strResult = DatePicker.Text;
                    }
                    else
                    {
                        strResult = GetValue(strField);
                    }

                }
                else
                {
                    txtResult = (TextBox)ctrlHolder.FindControl("text" + child.Name);

                    if (txtResult != null)
                    {
                        strResult = txtResult.Text;
                    }
                }
            }
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {

                if (child.InnerText == "sys_ntlmlogin"
                    || child.InnerText == "sys_autologin"
                    || child.InnerText == "sys_blocksurvey"
                    || child.InnerText == "sys_disabled")
                {

                    ddResult = (WebDropDown)ctrlHolder.FindControl("dd" + child.Name);

                    if (ddResult != null)
                    {
                        strResult = ddResult.SelectedValue;
                    }

                }
                else if (child.InnerText == "sys_cont_startdate" || child.InnerText == "sys_cont_enddate")
                {
                   
                       
                        // Both contract dates are read from their pickers as display text; a
                        // missing picker gives an empty string.
                        DatePicker = (WebDatePicker)ctrlHolder.FindControl("datepicker" + child.Name);

                        if (DatePicker != null)
                        {
                            strResult = DatePicker.Text;
                        }
                   
                }
                else if (child.GetAttribute("htmleditor") == "true")
                {
                    HTMLResult = (RadEditor)ctrlHolder.FindControl("html" + child.Name);

                    if (HTMLResult != null)
                    {
                        strResult = HTMLResult.Content;
                    }

                }
                else
                {
                    txtResult = (TextBox)ctrlHolder.FindControl("text" + child.Name);

                    if (txtResult != null)
                    {
                        strResult = txtResult.Text;
                    }
                }
            }
            return strResult;
        }
    }

    /// <summary>
    /// Validates every element before anything is written and stops at the first problem, showing
    /// it with ShowMsg and returning false. It also sets strNewPK, which SaveData needs.
    /// </summary>
    private bool CheckInput()
    {
        string strTmp;
        string strTmp2, strOldPK;
        int intTmp;
        string strSize = "";
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strTmp = GetUserInput(child);
            if (child.InnerText == "sys_eusername")
            {

                // The username is required. It is checked against existing users only when it
                // differs from the name being edited, so saving an unchanged existing user does
                // not clash with itself.
                if (strTmp == "")
                {
                    ShowMsg("username cannot be empty.");
                    return false;
                }
                strNewPK = strTmp;
                strOldPK = "";
                if (this.ViewState["sys_eusername"] != null)
                {
                    strOldPK = this.ViewState["sys_eusername"].ToString();
                }
                if (strOldPK != strNewPK)
                {
                    if (UserDA.CheckExistEUser(strTmp))
                    {
                        ShowMsg("You already have this username established.");
                        return false;
                    }
                }
            }
            // Unlike LoadCtrl, these prefix tests are case-sensitive, so only elements named
            // sys_field... or field... are validated.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {

                // Columns missing from htCols are skipped, including the required-value check.
                if (htCols[child.InnerText] == null) continue;

                strTmp2 = htCols[child.InnerText].ToString();

                // Integers must parse as int and lie within ±10,000,000 inclusive: 10000000
                // passes, while 10000001 and 99999999999 fail, the last because int.TryParse
                // rejects it.
                if (strTmp2 == "Integer")
                {
                    if (strTmp != "")
                    {
                        if (!LayUtil.IsNumeric(strTmp) || !int.TryParse(strTmp, out intTmp))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + child.GetAttribute("caption") + "\" field.");
                            return false;
                        }
                        else
                        {
                            intTmp = int.Parse(strTmp);
                            if (intTmp > 10000000 || intTmp < -10000000)
                            {
                                ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + child.GetAttribute("caption") + "\" field.");
                                return false;
                            }
                        }
                    }
                }
                else if (strTmp2 == "Decimal")
                {
                    // A Decimal value only has to pass LayUtil.IsNumeric; DateTime values are not
                    // checked here.
                    if (strTmp != "" && !LayUtil.IsNumeric(strTmp))
                    {
                        ShowMsg("You must enter a numeric value in the \"" + child.GetAttribute("caption") + "\" field.");
                        return false;
                    }
                }
                else if (strTmp2 == "DateTime")
                {

                }
                else if (strTmp2 == "Text")
                {
                    // Text length is checked against the column size: with size 50, a 51-character
                    // value is rejected.
                    strSize = "";
                    if (htColSize[child.InnerText] != null)
                    {
                        strSize = htColSize[child.InnerText].ToString();
                    }
                    if (LayUtil.IsNumeric(strSize))
                    {
                        if (strTmp.Length > int.Parse(strSize))
                        {
                            ShowMsg("You can only enter a maximum of " + strSize + " characters in the \"" + child.GetAttribute("caption") + "\" field.");
                            return false;
                        }
                    }
                }

                // userreq is checked after the type checks, so an empty required integer passes
                // the numeric test and fails here.
                if (child.GetAttribute("userreq") == "true" && strTmp == "")
                {
                    ShowMsg("You must enter a value in the \"" + child.GetAttribute("caption") + "\" field.");
                    return false;
                }
            }

        }

        return true;
    }

    /// <summary>
    /// Builds the INSERT for a new user with one column per sys_field or field element; each value
    /// is bound as a parameter named @ plus the element name, or written as the literal NULL when
    /// empty. It also derives a company from a composite site id and adds sys_company_id and
    /// sys_manualcreate if the form did not. It sets showmessage when companies are on and only one
    /// of site and company was given.
    /// </summary>
    private SqlCommand GetInsCmd(ref bool showmessage)
    {

        bool cond = false, siteCondition = false;
        SqlCommand objCmd = new SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;
        SqlParameter objParam;

        string strSQL;


        bool bFirst = true;
        strSQL = "INSERT INTO [euser] (";
        string strValue = " VALUES(";
        string strTmp;
        string company_Id = "NULL";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strTmp = GetUserInput(child);

            if (child.InnerText == "sys_eusername")
            {
                strTmp = strTmp.Trim();
                // The trimmed username goes into ViewState before the command runs, so after the
                // insert the page knows the new key. SaveData puts the old empty value back when
                // the insert is refused or fails.
                this.ViewState["sys_eusername"] = strTmp;

            }
            // extract the company id from a composite site id
            if (child.InnerText == "sys_siteid")
            {
                // A site id of the form company/site yields the company part: C1/S7 gives C1.
                // Without a slash the company stays the literal NULL.
                if (strTmp.Contains('/') == true)
                {
                    string[] site_array = strTmp.Split('/');
                    company_Id = site_array[0];
                }
            }


            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {

                if (!bFirst)
                {
                    strSQL += ",";
                    strValue += ",";
                }
                bFirst = false;

                strSQL += ("[" + child.InnerText + "]");
                if (child.InnerText == "sys_siteid")

                {

                    if (strTmp != "")
                    {
                        siteCondition = true;

                    }
                }
                if (child.InnerText == "sys_company_id")
                {
                    if (strTmp != "")
                    {
                        cond = true;
                    }
                }
                // Empty input becomes SQL NULL rather than an empty string.
                if (strTmp == "")
                {

                    strValue += "NULL";
                }
                else
                {
                    strValue += ("@" + child.Name);

                    objParam = new SqlParameter();
                    objParam.ParameterName = "@" + child.Name;
                    objParam.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                    {
                        // DateTime values are parsed with DateTime.Parse, which throws on text it
                        // cannot read; other values go through LayUtil.RplTm first.
                        objParam.Value = DateTime.Parse(strTmp);
                    }
                    else
                    {
                        objParam.Value = LayUtil.RplTm(Application, strTmp);
                    }
                    objCmd.Parameters.Add(objParam);
                }

            }

        }
        // Site and company go together only with companies on; with them off the page takes no
        // company, and an end user is stored with a site alone.
        if (siteCondition && cond || !siteCondition && !cond || SysDA.GetSettingValue("appcompanylevel", Application) != "true")
        {
        }

        else
        {
            showmessage = true;
        }

        // The test searches for the column name anywhere in the statement text. When it is absent,
        // the company from the site prefix is bound as a parameter, or the literal NULL is used
        // when none was found.
        if (!strSQL.Contains("sys_company_id"))
        {
            strSQL += ",[sys_company_id]";
            if (company_Id == "NULL")
            {
                
                strValue = strValue + "," + company_Id;
            }
            else
            {
                strValue = strValue + ",@sys_company_id";

                objParam = new SqlParameter();
                objParam.ParameterName = "@sys_company_id";
                objParam.Direction = ParameterDirection.Input;
                objParam.Value = company_Id;
                objCmd.Parameters.Add(objParam);
            }
        } 
        // New rows from this page get sys_manualcreate set to 1 unless the form supplies that
        // column.
        if (!strSQL.Contains("sys_manualcreate"))
        {
            strSQL += ",[sys_manualcreate]";
            strValue += ",1";
        }
        // Example for elements sys_field1 on sys_eusername and sys_field2 on sys_siteid with site
        // C1/S7: INSERT INTO [euser]
        // ([sys_eusername],[sys_siteid],[sys_company_id],[sys_manualcreate])
        // VALUES(@sys_field1,@sys_field2,@sys_company_id,1).
        strSQL += (")" + strValue + ")");

        objCmd.CommandText = strSQL;

        return objCmd;
    }

    /// <summary>
    /// Builds the UPDATE for an existing user. It first makes sure a site row exists for Session
    /// siteID, the site value loaded with the form, inserting one through InsertSite when it is
    /// missing. It then sets every sys_field or field column except the username, keyed by the
    /// username in ViewState.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand objCmd = new SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;
        if (System.Web.HttpContext.Current.Session["siteID"] != "" && System.Web.HttpContext.Current.Session["siteID"] != null)
        {
            // Quotes are doubled in the session value itself because it is concatenated into the
            // site lookup; InsertSite undoes the doubling before binding it as a parameter.
            if ((System.Web.HttpContext.Current.Session["siteID"]).ToString().Contains("'") == true)
            {
                System.Web.HttpContext.Current.Session["siteID"] = ((System.Web.HttpContext.Current.Session["siteID"]).ToString()).Replace("'", "''");
            }
        }

        SqlParameter objParam;

        string strSQL;

        string query = "Select *from [site] where sys_siteid='" + System.Web.HttpContext.Current.Session["siteID"] + "'";
        DataSet dscheck = LayUtilDA.GetDSSQL(query);
        // An existing site row needs nothing, and an empty site id creates nothing.
        if (dscheck.Tables[0].Rows.Count > 0)
        {
        }
        else if (Convert.ToString(System.Web.HttpContext.Current.Session["siteID"]) != "")
        {
            LayUtilDA.RunSqlCmd(InsertSite());
        }
        bool bFirst = true;
        strSQL = "UPDATE [euser] SET ";

        string strTmp;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The username is the key, so it is never updated.
            if (child.InnerText == "sys_eusername") continue;

            strTmp = GetUserInput(child);
            // An empty password leaves the stored password unchanged.
            if (child.InnerText == "sys_euserpwd" && strTmp == "") continue;

            if (child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field"
                || child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field")
            {
                if (!bFirst)
                {
                    strSQL += ",";
                }
                bFirst = false;

                if (strTmp == "")
                {
                    strSQL += ("[" + child.InnerText + "]=NULL");
                }
                else
                {
                    strSQL = strSQL + "[" + child.InnerText + "]=" + "@" + child.Name;


                    objParam = new SqlParameter();
                    objParam.ParameterName = "@" + child.Name;
                    objParam.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("euser", child.InnerText) == "DateTime")
                    {
                        objParam.Value = DateTime.Parse(strTmp);
                    }
                    else
                    {
                        objParam.Value =LayUtil.RplTm(Application, strTmp);
                    }
                    objCmd.Parameters.Add(objParam);
                }
            }
        }
        strSQL += " WHERE [sys_eusername]=@sys_eusername"; 
        
        objParam = new SqlParameter();

        objParam.ParameterName = "@sys_eusername";
        objParam.Direction = ParameterDirection.Input;
        // The key is the username the page was opened with, not anything typed into the form.
        objParam.Value = this.ViewState["sys_eusername"].ToString();
        objCmd.Parameters.Add(objParam);


        objCmd.CommandText = strSQL;

        return objCmd;
    }

    /// <summary>
    /// Builds the insert for a missing site row. The session site id has its doubled quotes turned
    /// back into single ones, and its company is the text before the first slash: C1/S7 stores
    /// company C1, while S7 with no slash stores S7 as its own company.
    /// </summary>
    private SqlCommand InsertSite()
    {
        SqlCommand objCmd = new SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;
        SqlParameter objParam;


        string strResult = "";

        string str = System.Web.HttpContext.Current.Session["siteID"].ToString().Replace("''", "'");
        string[] Sitearray;
        string CompId;
        char[] delimiterchars = { '/' };
        Sitearray = str.Split(delimiterchars);
        CompId = Sitearray[0];


        strResult = "INSERT INTO [site] (sys_siteid,sys_company_id) values (@sys_siteid,@sys_company_id)";

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_siteid";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = str;
        objCmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_company_id";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = CompId;
        objCmd.Parameters.Add(objParam);

        objCmd.CommandText = strResult;

        return objCmd;
    }




    /// <summary>
    /// Writes the user: an empty ViewState username means insert, anything else means update. The
    /// insert path rechecks that strNewPK is free, refuses when GetInsCmd sets showmessage, and on
    /// success adds the default request classes for the new name. It returns whether the SQL
    /// command succeeded.
    /// </summary>
    private bool SaveData(ref bool showmessage)
    {
        SqlCommand objCmd = null;
        string strOldPK = "";
        if (this.ViewState["sys_eusername"] != null)
        {
            strOldPK = this.ViewState["sys_eusername"].ToString();
        }

        if (strOldPK == "")
        {
            if (UserDA.CheckExistEUser(strNewPK))
            {
                this.ShowMsg("You already have this username established.");
                return false;
            }
            else
            {

                objCmd = this.GetInsCmd(ref showmessage);


                if (showmessage == true)
                {
                    // GetInsCmd has already stored the new name in ViewState, so it is reset to
                    // empty to keep the page in new-user mode.
                    this.ViewState["sys_eusername"] = strOldPK;
                    ShowMsg("You can not create a user with company and no site.");
                    return false;
                }
                else
                {

                    bool success = LayUtilDA.RunSqlCmd(objCmd);
                    if (!success)
                    {
                        this.ViewState["sys_eusername"] = strOldPK;
                    }
                    if (success)
                    {
                        // Add default requestclasses
                        UserDA.AddReqClass2NewEndUser(this.ViewState["sys_eusername"].ToString());
                    }
                    return success;
                }
            }
        }
        else
        {
            objCmd = this.GetUpdCmd();
            return LayUtilDA.RunSqlCmd(objCmd);
        }
    }

    /// <summary>
    /// Runs CheckInput, then decides whether saving is allowed given site and company, and reports
    /// problems through ShowMsg. The company is the part of sys_siteidH before the first slash:
    /// C1/S7 gives C1, and an empty site gives an empty string.
    /// </summary>
    private bool SaveEUserData()
    {
        if (!CheckInput())
            return false;
        else
        {
            bool bResult = false;
            bool showmess_age = false;
            // company id taken from the end user's composite site id
            string str = sys_siteidH.Text;

            string[] str_array;
            string str_companyid;
            char[] delimiter_char = { '/' };
            str_array = str.Split(delimiter_char);
            str_companyid = str_array[0];

            string str_companyidCast = "sys_company_id";

            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {

                // With companies on and a company element on the form, a site that carries a
                // company must match the company hidden field. Site C1/S7 with company C2 is
                // refused without saving, and an empty site saves directly.
                if (str_companyidCast == System.Web.HttpContext.Current.Session["CompIDExist"].ToString())
                {
                    if (str_companyid != "")
                    {


                        if (str_companyid == sys_company_idH.Text)
                        {


                            bResult = SaveData(ref showmess_age);

                            if (showmess_age == true)
                            {
                                ShowMsg("You can not create a user with company and no site.");

                            }
                            else if (!bResult)
                            {
                                ShowMsg("Failed to save data.");
                            }
                        }

                        else
                        {
                            ShowMsg("Site ID does not belongs to the company ID");
                        }
                    }
                    else
                    {
                        bResult = SaveData(ref showmess_age);

                        if (showmess_age == true)
                        {
                            ShowMsg("You can not create a user with company and no site.");

                        }
                        else if (!bResult)
                        {
                            ShowMsg("Failed to save data.");
                        }
                    }
                }
            }
            // CompIDExist stays empty when companies are off or the form has no company element,
            // and then the save runs with no site check. When it is set, only the branch above can
            // save.
            if (System.Web.HttpContext.Current.Session["CompIDExist"].ToString() == "")
            {
                bResult = SaveData(ref showmess_age);

                if (showmess_age == true)
                {
                    ShowMsg("You can not create a user with company and no site.");

                }
                else if (!bResult)
                {
                    ShowMsg("Failed to save data.");
                }
            }

           
           
            return bResult;
        }
    }

    /// <summary>
    /// Inserts one enduserrequestclass row per request class in objDS for strNewPK. The INSERT
    /// lists no columns, so values go in table column order, user first, and each row runs as a
    /// separate command.
    /// </summary>
    private void InsertReqClasses(DataSet objDS)
    {
        string sys_requestclass_id;
        SqlCommand objCmd;
        SqlParameter objParam;
        foreach (DataRow objDR in objDS.Tables[0].Rows)
        {
            sys_requestclass_id = objDR["sys_requestclass_id"].ToString();
            objCmd = new SqlCommand();
            objCmd.CommandText = "INSERT INTO enduserrequestclass values(@strUser,@strReqClass)";
            objCmd.CommandType = CommandType.Text;
            objParam = new SqlParameter();
            objParam.ParameterName = "@strUser";
            objParam.Direction = ParameterDirection.Input;
            objParam.Value = strNewPK;
            objCmd.Parameters.Add(objParam);
            objParam = new SqlParameter();
            objParam.ParameterName = "@strReqClass";
            objParam.Direction = ParameterDirection.Input;
            objParam.Value = sys_requestclass_id;
            objCmd.Parameters.Add(objParam);

            LayUtilDA.RunSqlCmd(objCmd);
        }
    }

    /// <summary>
    /// Request classes flagged with sys_requestclass_neweuser = 1, in the shape that
    /// InsertReqClasses reads.
    /// </summary>
    private DataSet GetNewUserReqClasses()
    {
        string strSQL = "select sys_requestclass_id from requestclass where sys_requestclass_neweuser=1";
        return LayUtilDA.GetDSSQL(strSQL);
    }


    /// <summary>
    /// Back URL for the list page: the EUserInfoBack session value, or UGEUser.aspx when it is
    /// missing. When MngEndUser is MngEuser and NewEndUser is set, a search term is appended, so
    /// List.aspx?q with user1 becomes List.aspx?q=&amp;searcheuser=user1.
    /// </summary>
    private string GetListURL()
    {
        if (System.Web.HttpContext.Current.Session["EUserInfoBack"] != null)
        {
            string euserlisturl = System.Web.HttpContext.Current.Session["EUserInfoBack"].ToString();

            string url = System.Convert.ToString(Session["MngEndUser"]);

            if (url == "MngEuser")
            {
                if (Session["NewEndUser"] != null)
                {
                    euserlisturl = euserlisturl + "=" + "&searcheuser=" + Session["NewEndUser"].ToString();
                }
            }
            return euserlisturl;
           
        }
        else
        {
           return "UGEUser.aspx";
        }
    }



    /// <summary>
    /// Save button handler. A new user needs a license slot again at save time. After a successful
    /// save the username goes into Session NewEndUser, which GetListURL appends to the back URL,
    /// and the page redirects.
    /// </summary>
    protected void sys_button1_Click(Object sender, ImageClickEventArgs e)
    {

        if (this.ViewState["sys_eusername"].ToString() == "")
        {
            if (!LicenseDA.AddNewEUser(Application))
            {
                ShowMsg("Cannot create new " + Application["appenduserterm"] + " because the " + Application["appenduserterm"] + " license limit has been reached.");
                return;
            }

        }

        if (SaveEUserData())
        {
            Session["NewEndUser"] = "";
            Session["NewEndUser"] = this.ViewState["sys_eusername"].ToString();
            // Response.Redirect with one argument ends the response, so the line after this block
            // runs only when the save failed.
            Response.Redirect(GetListURL());
        }
        System.Web.HttpContext.Current.Session["Eusernamedoc"] = "";

    }

    /// <summary>
    /// TextChanged fires during a postback when the posted username differs from the one rendered;
    /// the new text is kept so the upload can pick the folder.
    /// </summary>
    private void ctrl_TextChanged(Object sender, EventArgs e)
    {
        System.Web.HttpContext.Current.Session["SecndEuserdoc"] = ((TextBox)sender).Text;
    }

    /// <summary>
    /// Uploads an attachment for the end user. The extension, lower-cased and empty when there is
    /// none, is checked against a block list of executable and server-script types. Any other file
    /// is saved where RequestDA.GetEndUserFileFullPath points for a username. For a new user,
    /// marked by Eusernamedoc being NewUser, the typed name in SecndEuserdoc is used when present;
    /// otherwise Eusernamedoc is used.
    /// </summary>
    protected void btnUpload_Click(Object sender, ImageClickEventArgs e)
    {

        string fileName = fuMain.FileName;
        string fileExt = (LayUtil.GetFileExt(fileName) ?? "").ToLowerInvariant();
        if (fileExt == "dll" || fileExt == "hta" || fileExt == "exe" || fileExt == "vbs" || fileExt == "asp" || fileExt == "aspx" || fileExt == "js"
            || fileExt == "ashx" || fileExt == "asmx" || fileExt == "ascx" || fileExt == "asax" || fileExt == "axd" || fileExt == "svc"
            || fileExt == "config" || fileExt == "cshtml" || fileExt == "vbhtml" || fileExt == "master" || fileExt == "asa"
            || fileExt == "cer" || fileExt == "cdx" || fileExt == "rem" || fileExt == "soap" || fileExt == "shtml" || fileExt == "shtm" || fileExt == "stm")
        {
            lbMSGAttach.Text = "You are not permitted to upload illegal file types.";
        }
        else
        {
            try
            {
                if (System.Web.HttpContext.Current.Session["Eusernamedoc"] == "NewUser")
                {
                    if (System.Web.HttpContext.Current.Session["SecndEuserdoc"] != null)
                    {
                        if (System.Web.HttpContext.Current.Session["SecndEuserdoc"] == System.Web.HttpContext.Current.Session["Eusernamedoc"])
                        {
                            fuMain.SaveAs(RequestDA.GetEndUserFileFullPath(System.Web.HttpContext.Current.Session["Eusernamedoc"].ToString(), fileName));
                        }
                        else
                        {
                            fuMain.SaveAs(RequestDA.GetEndUserFileFullPath(System.Web.HttpContext.Current.Session["SecndEuserdoc"].ToString(), fileName));
                        }
                        
                    }
                   
                    else
                    {
                        fuMain.SaveAs(RequestDA.GetEndUserFileFullPath(System.Web.HttpContext.Current.Session["Eusernamedoc"].ToString(), fileName));
                    }
                }
                else
                {
                    fuMain.SaveAs(RequestDA.GetEndUserFileFullPath(System.Web.HttpContext.Current.Session["Eusernamedoc"].ToString(), fileName));
                }
                // The upload dialog closes on success; any exception from saving leaves it open
                // with a failure message.
                dialogInfo.WindowState = DialogWindowState.Hidden;



            }
            catch
            {
                lbMSGAttach.Text = "Failed to upload attachment.";
            }
        }

    }

    /// <summary>
    /// Fills a dropdown with an empty first item, then one item per listitem row of the list named
    /// strList, using the same text and value. For a new user every row with a non-empty isdefault
    /// selects its item, so the last such row wins. For an existing user the selection is cleared
    /// to the empty item so that LoadCtrl can apply the stored value.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet objDS = LibComboDA.GetSubItemList(strList);

        DropDownItem item = new DropDownItem("", "");
        dd.Items.Add(item);
        if (objDS != null)
        {
            if (objDS.Tables.Count > 0)
            {
                foreach (DataRow objDR in objDS.Tables[0].Rows)
                {
                    item = new DropDownItem(objDR["listitem"].ToString(), objDR["listitem"].ToString());
                    dd.Items.Add(item);
                    if (this.ViewState["sys_eusername"].ToString() == "")
                    {
                       
                        if (objDR["isdefault"].ToString() != "")
                        {
                            dd.SelectedValue = objDR["listitem"].ToString();
                        }
                    }
                }
                if (this.ViewState["sys_eusername"].ToString() != "")
                {
                    dd.SelectedValue = "";
                }
            }
        }
    }


    /// <summary>
    /// Returns the stored value of a column as a string. Without a loaded row it returns NewUser
    /// for the username (also copying it to sys_eusername_idH), 0 for the four flag columns, and an
    /// empty string otherwise. With a row, an unknown column throws inside the try and gives an
    /// empty string, and a database NULL gives an empty string through DBNull.ToString.
    /// </summary>
    public string GetValue(string strField)
    {
        string strResult;
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            strResult = "";

            switch (strField)
            {
                case "sys_eusername":
                    strResult = "NewUser";
                    sys_eusername_idH.Text = strResult;
                    break;
                case "sys_ntlmlogin":
                case "sys_autologin":
                case "sys_blocksurvey":
                case "sys_disabled":
                    strResult = "0";
                    break;
                default:
                    strResult = "";
                    break;
            }

            return strResult;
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
