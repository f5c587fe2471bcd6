/*
 * Builds a change-record search form at run time from a stored XML layout and turns the entered
 * criteria into a parameterized SQL filter. Page_Load calls MyInit on every request. MyInit loads
 * the layout and the current user's row, then LoadCtrl walks the layout elements and adds
 * positioned controls to phCtrls. The element name picks the kind of control and the inner text
 * names the column. When the search button is clicked, CheckUserInput validates the entries,
 * GetSrchCmd reads them back through GetUserInput using the same ID scheme, and the command is
 * stored in session before a redirect.
 */
using System;
using System.Data;
using System.Web.Profile;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Collections;
using Infragistics.Web.UI.EditorControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.Text;
using System.Web;
using System.Web.SessionState;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class SrchChange : System.Web.UI.Page, IRequiresSessionState {
    /// <summary>
    /// Search layout that MyInit loads on every request. Each child of its root element describes
    /// one control: the element name gives the control kind and the inner text gives the column
    /// name. LoadCtrlInfo, LoadCtrl, CheckUserInput and GetSrchCmd all loop over the same children
    /// in document order.
    /// </summary>
    public XmlDocument xmlForm = null;
    /// <summary>
    /// Result-set layout read by dg_InitializeRow for its maxrows setting. That handler indexes the
    /// first resultset element directly, so the document needs one before the handler runs.
    /// </summary>
    public XmlDocument xmlResSetForm = null;
    /// <summary>
    /// Record whose columns GetValue reads to prefill controls. When it is null or has no rows,
    /// every prefill value is an empty string and the form starts blank.
    /// </summary>
    public DataSet ds = null;
    /// <summary>
    /// Maps each change-table column name to its column type. Whichever of CheckUserInput or
    /// GetSrchCmd runs first in a request fills it. It decides which layout elements take part in
    /// validation and search, and how each value is compared.
    /// </summary>
    public Hashtable htCols = null;
    /// <summary>
    /// Maps each change-table column name to its declared size. It is filled together with htCols,
    /// and CheckUserInput uses it to cap the length of text entries.
    /// </summary>
    public Hashtable htColSize = null;
    /// <summary>
    /// Row of the signed-in user, loaded in MyInit from the session user name. GetUserVal reads
    /// single columns from its first row, for example the setting that decides whether an assignee
    /// picker is offered.
    /// </summary>
    public DataSet dsUser = null;

    public int nReqTypeCtrlCnt = 0;

    /// <summary>
    /// Set of the distinct inner-text values found in the layout, each mapped to the string true.
    /// LoadCtrlInfo builds it again on every request.
    /// </summary>
    public Hashtable htCtrl = null;

    public String strBackImg = "";
    public string[] strReqTypeArray = null;

    public string strNewPK = "";
    public string strReqClass = "";
    public string strReqLinkType = "";

    private void Page_Init() {
    }

    /// <summary>
    /// Controls are generated on every request, postbacks included. ASP.NET restores posted values
    /// into dynamically added controls, and raises their events, only when a control with the same
    /// ID exists again. Skipping MyInit on a postback would leave GetUserInput finding nothing and
    /// the search button's click unhandled.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {

        // The login check comes first, ahead of every later read of Session["User"] in MyInit and
        // UserReadOnly.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack) {
            // The page serves content only when the apprpclevel application setting is exactly the
            // string true. Any other value ends the response before any control is built, and the
            // return stops the rest of Page_Load.
            string strApprPCLevel = SysDA.GetSettingValue("apprpclevel", Application);
            if (strApprPCLevel != "true") {
                Response.End();
                return;
            }

            // The message dialog starts hidden. ShowMsg switches it to Normal when validation or
            // column loading fails.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            // These query-string values are copied into view state only on the first load, so they
            // travel with the page across postbacks without being read from the request again.
            this.ViewState["searchsql"] = LayUtil.GetQueryString(Request, "searchsql");
            this.ViewState["suppliedeuser"] = LayUtil.GetQueryString(Request, "suppliedeuser");
            this.ViewState["suppliedeuserblockauto"] = LayUtil.GetQueryString(Request, "suppliedeuserblockauto");
            this.ViewState["targetframe"] = LayUtil.GetQueryString(Request, "targetframe");
            this.ViewState["source"] = LayUtil.GetQueryString(Request, "source");
            this.ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
            this.ViewState["linktype"] = LayUtil.GetQueryString(Request, "linktype");
            this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");
            Session["reqSetting"] = "Settings";

            LayUtil.SetFont(dialogMsg, Application);
        }

     

        MyInit();
    }

    private void MyInit() {
        // Loads the layout stored for the change search form. An empty string leaves xmlForm
        // without a root element, and LoadCtrlInfo, LoadCtrl and the search methods all read
        // DocumentElement, so they depend on a layout with a root.
        String strXmlForm = FormDesignerDA.LoadSrchForm("change");
        xmlForm = new XmlDocument();
        if (strXmlForm != "") {
            xmlForm.LoadXml(strXmlForm);
        }

        // dsUser has to be in place before LoadCtrl, because the assigned-to branch calls
        // GetUserVal to decide whether to offer a user picker.
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        // LoadCtrlInfo and LoadCtrl both run on every request and rebuild their state from
        // scratch; nothing they produce is kept in view state.
        LoadCtrlInfo();
        LoadCtrl();
    }
 

    /// <summary>
    /// Collects each distinct inner-text value from the layout's children. The indexer check before
    /// Add matters because Hashtable.Add throws on a duplicate key. For example, children with
    /// inner texts sys_impact, sys_impact and sys_urgency give two entries, not three.
    /// </summary>
    private void LoadCtrlInfo() {
        htCtrl = new Hashtable();

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes) {
            if (htCtrl[child.InnerText] == null) {
                htCtrl.Add(child.InnerText, "true");
            }
        }
    }

    /// <summary>
    /// Walks the layout children in document order and adds one absolutely positioned control per
    /// element to phCtrls, sometimes with helper links, using the top and left attributes as pixel
    /// offsets. The element name prefix picks the branch. Prefixes are tested case-insensitively in
    /// the order label, readonlyfield, hyperlink, field, image, sys_b, sys_, and the first match
    /// wins, so sys_b names never reach the generic sys_ branch. Each control ID is a prefix plus
    /// the element name, and GetUserInput relies on that ID to find the control again, so element
    /// names must be unique within the layout.
    /// </summary>
    private void LoadCtrl() {
        //
        // Generate the form layout
        //        
        PlaceHolder ph = phCtrls;

        // Create a stylesheet on the fly, depending on the font used in html controls
        StringBuilder strCSS = new StringBuilder("<style type=\"text/css\">");
        // Use javascript to store all the controls onto an array
        StringBuilder strJScript = new StringBuilder();
        // Three parallel browser-side arrays get one entry per registered input, all at the same
        // index: the column name, the rendered client ID, and a kind tag of DD, HTML or TEXTBOX.
        // Labels, links, images, buttons and date pickers are not registered.
        strJScript.Append("var arrCtrlID = new Array();");
        strJScript.Append("var arrClientID = new Array();");
        strJScript.Append("var arrCtrlType = new Array();");
        // Next free index into the script arrays. Each registration writes at this index and then
        // increments it. After three registered inputs the indexes used are 0, 1 and 2, and ctrlno
        // is written as 3.
        int nCtrlCnt = 0;

        // Same child order as LoadCtrlInfo and the search methods; elements that match no prefix
        // below produce nothing.
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes) {
            // Prefill value for the element's column. GetValue returns an empty string when there
            // is no record or no such column, so looking up a label's caption text here simply
            // yields an empty string.
            string strValue = GetValue(child.InnerText);

            // The control items set with asp.net control need to set its value
            if (!IsPostBack) {
                // On the first load only, the hidden companions of the four user and group fields
                // receive their prefill value. On postbacks their content comes from what the
                // browser posts, and GetUserInput reads these hidden fields instead of the visible
                // boxes.
                string strKey = child.InnerText;
                if (strKey == "sys_requestedby") {
                    sys_requestedbyH.Text = strValue;
                } else if (strKey == "sys_assignedto") {
                    sys_assignedtoH.Text = strValue;
                } else if (strKey == "sys_assignedtoanalgroup") {
                    sys_assignedtoanalgroupH.Text = strValue;
                } else if (strKey == "sys_assignedtocabgroup") {
                    sys_assignedtocabgroupH.Text = strValue;
                }
            }

            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label") {
                // Create label on the fly, based on the XML Rule Elements
                Label lb = new Label();
                // Static caption. The inner text, passed through LayUtil.RplTm, is what gets
                // displayed; here it is not treated as a column name.
                lb.Text = LayUtil.RplTm(Application, child.InnerText);
                lb.ID = "lb" + child.Name;
                // XmlElement.GetAttribute returns an empty string for a missing attribute, so an
                // element without top or left gets the style value px alone.
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                // The color attribute is converted by LayUtil.GetColorFrmStr. Bold applies only
                // when font-bold is exactly true.
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                if (child.GetAttribute("font-bold") == "true") {
                    lb.Font.Bold = true;
                }

                ph.Controls.Add(lb);

                //Put focus to the first control
                if (child.GetAttribute("tabindex") == "1") {
                    // Any element whose tabindex attribute is exactly the string 1 asks for
                    // initial focus. The same check is repeated in every branch below.
                    lb.Focus();
                }
            } else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield") {
                // Create label on the fly, based on the XML Rule Elements
                Label lb = new Label();
                // Unlike the label branch, the text shown is the column's prefill value, not the
                // element text, and there is no bold option.
                lb.Text = strValue;
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                ph.Controls.Add(lb);

                //Put focus to the first control
                if (child.GetAttribute("tabindex") == "1") {
                    lb.Focus();
                }
            } else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink") {
                // The target and url attributes come straight from the layout. An image attribute
                // makes this an image link with a tooltip from imagealt; otherwise the element
                // text becomes the link text, in the element's font and color.
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                hl.NavigateUrl = child.GetAttribute("url");
                if (child.GetAttribute("image") != "") {
                    hl.ImageUrl = child.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                } else {
                    hl.Text = LayUtil.RplTm(Application, child.InnerText);
                    hl.Font.Name = child.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }
                hl.ID = "hl" + child.Name;
                // TabIndex is set only when the attribute passes LayUtil.IsNumeric, and the value
                // is then parsed as a short.
                if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                    hl.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                }
                hl.Style["Top"] = child.GetAttribute("top") + "px";
                hl.Style["Left"] = child.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ph.Controls.Add(hl);

                //Put focus to the first control
                if (child.GetAttribute("tabindex") == "1") {
                    hl.Focus();
                }
            } else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field") {
                // fieldc elements become combo-list drop-downs whose items come from the list
                // named in the values attribute. All other field elements get a control chosen
                // from the column's stored type.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc") {
                    // We need to create drop down field based on combo list
                    WebDropDown dd = new WebDropDown();
                    // The dd plus element-name ID is what GetUserInput looks up for fieldc
                    // elements.
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    // A width that is not numeric falls back to LayUtil.DDDefWidth before px is
                    // appended.
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    // Since font size can be set in html controls, need to style through stylesheet
                    strCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    String strTop = child.GetAttribute("top");
                    string strZ = "20000";
                    int nDropDownTop = 0;
                    // The z-index falls as the drop-down sits lower on the page, so an opened list
                    // overlaps drop-downs placed beneath it. For example, top 120 gives 19880 and
                    // top 300 gives 19700, so the upper list draws over the lower one. A top that
                    // is not an integer keeps 20000.
                    if (Int32.TryParse(strTop, out nDropDownTop)) {
                        strZ = (20000 - nDropDownTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZ;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The list container starts at height 0 and can grow up to
                    // LayUtil.DropDownMaxHeight.
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    bool bEmpty = false;
                    // bEmpty is true unless userreq is exactly true. SetDropDown adds a blank
                    // first item either way.
                    if (child.GetAttribute("userreq") != "true") {
                        bEmpty = true;
                    }
                    SetDropDown(dd, child.GetAttribute("values"), bEmpty);
                    // The stored value is preselected only when there is one; otherwise
                    // SetDropDown leaves the blank item selected.
                    if (strValue != "") {
                        dd.SelectedValue = strValue;
                    }
                    ph.Controls.Add(dd);

                    // Registers the drop-down with tag DD. ClientID is read after the control has
                    // joined phCtrls, so it carries the naming-container prefix that the browser
                    // will see.
                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(dd.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("DD");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    // For a user listed as read-only on this element, the drop-down is disabled
                    // entirely.
                    if (UserReadOnly(child)) {
                        dd.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dd.Focus();
                    }
                } else {
                    // The column type comes from the data design for the change table. An empty
                    // type means the inner text is not a known column, and the element then gets
                    // no control at all.
                    string fldType = DataDesignDA.GetFieldType("change", child.InnerText);
                    if (fldType != "") {
                        // The htmleditor attribute takes precedence over the column type, so even
                        // a DateTime column gets an HTML editor when it is set.
                        if (child.GetAttribute("htmleditor") == "true") {
                            // LayUtil.CreateHTMLEditor builds the editor from the element. It is
                            // wrapped in a div so that the absolute position applies to the
                            // wrapper.
                            RadEditor htmlEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                            htmlEditor.Content = strValue;

                            HtmlGenericControl html = new HtmlGenericControl("div");
                            html.Style["Top"] = child.GetAttribute("top") + "px";
                            html.Style["Left"] = child.GetAttribute("left") + "px";
                            html.Style["Position"] = "absolute";
                            html.Controls.Add(htmlEditor);
                            ph.Controls.Add(html);

                            strJScript.Append("arrCtrlID[");
                            strJScript.Append(nCtrlCnt.ToString());
                            strJScript.Append("]='");
                            strJScript.Append(child.InnerText);
                            strJScript.Append("';");
                            strJScript.Append("arrClientID[");
                            strJScript.Append(nCtrlCnt.ToString());
                            strJScript.Append("]='");
                            strJScript.Append(htmlEditor.ClientID);
                            strJScript.Append("';");
                            strJScript.Append("arrCtrlType[");
                            strJScript.Append(nCtrlCnt.ToString());
                            strJScript.Append("]='");
                            strJScript.Append("HTML");
                            strJScript.Append("';");
                            nCtrlCnt += 1;

                            if (UserReadOnly(child)) {
                                htmlEditor.Enabled = false;
                            }

                            //Put focus to the first control
                            if (child.GetAttribute("tabindex") == "1") {
                                htmlEditor.Focus();
                            }
                        } else if (fldType == "DateTime") {
                            // DateTime columns get a date picker. A non-numeric width falls back
                            // to LayUtil.DatePickerDefWidth, and the range offsets below reuse the
                            // resolved width.
                            string strWidth = child.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.DatePickerDefWidth;
                            }

                            // Create Date Picker control on the fly based on string(datetime) field
                            WebDatePicker dp = new WebDatePicker();
                            dp.Width = new Unit(strWidth + "px");
                            dp.ID = "datepicker" + child.Name;
                            // Format g is the general date with short time, used for both display
                            // and editing.
                            dp.DisplayModeFormat = "g";
                            dp.EditModeFormat = "g";
                            dp.Font.Name = child.GetAttribute("font-family");
                            dp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            dp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                            dp.Style["Top"] = child.GetAttribute("top") + "px";
                            dp.Style["Left"] = child.GetAttribute("left") + "px";
                            dp.Style["Position"] = "absolute";
                            dp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Auto;
                            // Prefill order: a stored value is parsed with DateTime.Parse under
                            // the current culture. An empty value with autopopulate true takes the
                            // current server time. Otherwise the picker is made nullable and left
                            // empty.
                            if (strValue != "") {
                                DateTime dt = DateTime.Parse(strValue);
                                dp.Value = dt;
                            } else if (child.GetAttribute("autopopulate") == "true") {
                                DateTime dt = DateTime.Now;
                                dp.Value = dt;
                            } else {
                                dp.Nullable = true;
                                dp.Value = null;
                            }
                            ph.Controls.Add(dp);
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                                dp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                            }

                            //Put focus to the first control
                            if (child.GetAttribute("tabindex") == "1") {
                                dp.Focus();
                            }

                            // Read-only users get a picker that still shows its value but cannot
                            // be edited, whereas drop-downs in the same situation are disabled.
                            if (UserReadOnly(child)) {
                                dp.ReadOnly = true;
                            }

                            // range 1 places a dash label and a second picker, whose ID ends in
                            // to, on the same row to the right. range 2 places the second picker
                            // 25 pixels below instead. GetUserInputRangeTo finds the second picker
                            // through that to suffix, and GetSrchCmd builds the range condition
                            // from both pickers.
                            if (child.GetAttribute("range") == "1") {
                                Label lbRangeTo = new Label();
                                lbRangeTo.Text = "---";
                                lbRangeTo.ID = "lb" + child.Name;
                                lbRangeTo.Width = new Unit("15px");
                                lbRangeTo.Style["Top"] = child.GetAttribute("top") + "px";
                                // The label starts 15 pixels past the first picker's right edge,
                                // and the second picker starts 45 pixels past it. For example,
                                // left 100 and width 150 put the label at 265 and the second
                                // picker at 295. Both left and the width must parse as integers
                                // here.
                                lbRangeTo.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + 15) + "px";
                                lbRangeTo.Style["Position"] = "absolute";
                                lbRangeTo.Font.Name = child.GetAttribute("font-family");
                                lbRangeTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                                lbRangeTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                                // The second picker is always nullable and starts without a value,
                                // so an untouched upper bound adds no condition.
                                WebDatePicker dpTo = new WebDatePicker();
                                dpTo.Width = new Unit(strWidth + "px");
                                dpTo.ID = "datepicker" + child.Name + "to";
                                dpTo.Nullable = true;
                                dpTo.DisplayModeFormat = "g";
                                dpTo.EditModeFormat = "g";
                                dpTo.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                                dpTo.Font.Name = child.GetAttribute("font-family");
                                dpTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                                dpTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                                dpTo.Style["Top"] = child.GetAttribute("top") + "px";
                                dpTo.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + 45) + "px";
                                dpTo.Style["Position"] = "absolute";
                                dpTo.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Auto;
                                ph.Controls.Add(dpTo);
                                ph.Controls.Add(lbRangeTo);
                            } else if (child.GetAttribute("range") == "2") {
                                WebDatePicker dpTo = new WebDatePicker();
                                dpTo.Width = new Unit(strWidth + "px");
                                dpTo.ID = "datepicker" + child.Name + "to";
                                dpTo.Nullable = true;
                                dpTo.DisplayModeFormat = "g";
                                dpTo.EditModeFormat = "g";
                                dpTo.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                                dpTo.Font.Name = child.GetAttribute("font-family");
                                dpTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                                dpTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                                // For example, top 200 puts the second picker at 225, directly
                                // below the first. In this layout only top has to parse as an
                                // integer.
                                dpTo.Style["Top"] = (int.Parse(child.GetAttribute("top")) + 25) + "px";
                                dpTo.Style["Left"] = child.GetAttribute("left") + "px";
                                dpTo.Style["Position"] = "absolute";
                                dpTo.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Auto;
                                ph.Controls.Add(dpTo);
                            }
                        } else {
                            // Create Text Box control on the fly based on string(text) field
                            TextBox tb = new TextBox();
                            // The text plus element-name ID is the fallback lookup in GetUserInput
                            // for field elements that are neither drop-downs, HTML editors nor
                            // DateTime columns.
                            tb.ID = "text" + child.Name;
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                                tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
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

                            // A numeric height turns the box into a multi-line text area of that
                            // height; without one the box stays single-line.
                            string strHeight = child.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight)) {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit(strHeight + "px");
                            }

                            // Since we allow string to store value of huge amount of decimal, need to put '0.00' format for GUI
                            if ((fldType == "Decimal") &&
                                LayUtil.IsNumeric(strValue)) {
                                // For example, a stored 3.14159 shows as 3.14 and 5 shows as 5.00.
                                // A value that fails LayUtil.IsNumeric is shown unchanged.
                                strValue = String.Format("{0:F2}", decimal.Parse(strValue));
                            }

                            tb.Text = strValue;
                            ph.Controls.Add(tb);

                            strJScript.Append("arrCtrlID[");
                            strJScript.Append(nCtrlCnt.ToString());
                            strJScript.Append("]='");
                            strJScript.Append(child.InnerText);
                            strJScript.Append("';");
                            strJScript.Append("arrClientID[");
                            strJScript.Append(nCtrlCnt.ToString());
                            strJScript.Append("]='");
                            strJScript.Append(tb.ClientID);
                            strJScript.Append("';");
                            strJScript.Append("arrCtrlType[");
                            strJScript.Append(nCtrlCnt.ToString());
                            strJScript.Append("]='");
                            strJScript.Append("TEXTBOX");
                            strJScript.Append("';");
                            nCtrlCnt += 1;

                            // Here a read-only user gets a ReadOnly box, while the generic sys_
                            // text box at the end of LoadCtrl is disabled instead.
                            if (UserReadOnly(child)) {
                                tb.ReadOnly = true;
                            }

                            //Put focus to the first control
                            if (child.GetAttribute("tabindex") == "1") {
                                tb.Focus();
                            }
                        }
                    }
                }
            } else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image") {
                // Create image on the fly, based on the XML Rule Elements
                HtmlImage img = new HtmlImage();
                // The element text is the image source, with no border. Width and height apply
                // only when numeric; otherwise no size attribute is set.
                img.Src = child.InnerText;
                img.Border = 0;

                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = child.GetAttribute("top") + "px";
                img.Style["Left"] = child.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(child.GetAttribute("width"))) {
                    img.Width = int.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height"))) {
                    img.Height = int.Parse(child.GetAttribute("height"));
                }
                ph.Controls.Add(img);

                //Put focus to the first control
                if (child.GetAttribute("tabindex") == "1") {
                    img.Focus();
                }
            } else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b") {
                // A hide attribute of true skips the button element entirely. Among sys_b elements
                // only sys_button1 produces a control, the submit button that starts the search.
                if (LayUtil.GetAttribute(child, "hide") == "true") {
                    continue;
                }

                if (child.Name == "sys_button1") {
                    // Create image button on the fly, based on the XML Rule Elements - Submit Button
                    ImageButton img = new ImageButton();
                    img.ImageUrl = child.GetAttribute("image");
                    // The click handler is attached on every request. That is why LoadCtrl must
                    // also run on postbacks for sys_button1_Click to fire.
                    img.Click += new ImageClickEventHandler(sys_button1_Click);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        img.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    img.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    img.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    img.Style["cursor"] = "hand";
                    img.Style["Top"] = child.GetAttribute("top") + "px";
                    img.Style["Left"] = child.GetAttribute("left") + "px";
                    img.Style["Position"] = "absolute";
                    ph.Controls.Add(img);

                    // The tab index is applied a second time after the button joins the
                    // placeholder, with the same value as above.
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        img.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        img.Focus();
                    }
                }
            } else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_") {
                //Generated controls
                if (child.InnerText == "sys_changedate" ||
                    child.InnerText == "sys_completedate" ||
                    child.InnerText == "sys_startdate" ||
                    child.InnerText == "sys_finishdate") {
                    // The four schedule date columns get nullable pickers that start empty, with
                    // spin buttons on the right. Unlike field pickers they receive no prefill, and
                    // a non-numeric width falls back to LayUtil.DatePickerDefWidth.
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DatePickerDefWidth;
                    }

                    // Create Date Picker control on the fly based on string(datetime) field
                    WebDatePicker dp = new WebDatePicker();
                    dp.Width = new Unit(strWidth + "px");
                    dp.ID = "datepicker" + child.Name;
                    dp.Nullable = true;
                    dp.DisplayModeFormat = "g";
                    dp.EditModeFormat = "g";
                    dp.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                    // When the applocaltime setting is true, the display format switches to the
                    // session's strculture value, so that session entry must then be present. The
                    // setting is read again for each picker created below.
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true") {
                        dp.DisplayModeFormat = Session["strculture"].ToString();
                    }
                    dp.Font.Name = child.GetAttribute("font-family");
                    dp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    dp.Style["Top"] = child.GetAttribute("top") + "px";
                    dp.Style["Left"] = child.GetAttribute("left") + "px";
                    dp.Style["Position"] = "absolute";
                    dp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Auto;
                    ph.Controls.Add(dp);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        dp.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dp.Focus();
                    }

                    // Same range layout as the field date pickers: offsets of 15 and 45 pixels to
                    // the right for range 1, and 25 pixels down for range 2.
                    if (child.GetAttribute("range") == "1") {
                        Label lbRangeTo = new Label();
                        lbRangeTo.Text = "---";
                        lbRangeTo.ID = "lb" + child.Name;
                        lbRangeTo.Width = new Unit("15px");
                        lbRangeTo.Style["Top"] = child.GetAttribute("top") + "px";
                        lbRangeTo.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + 15) + "px";
                        lbRangeTo.Style["Position"] = "absolute";
                        lbRangeTo.Font.Name = child.GetAttribute("font-family");
                        lbRangeTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        lbRangeTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        WebDatePicker dpTo = new WebDatePicker();
                        dpTo.Width = new Unit(strWidth + "px");
                        dpTo.ID = "datepicker" + child.Name + "to";
                        dpTo.Nullable = true;
                        dpTo.DisplayModeFormat = "g";
                        dpTo.EditModeFormat = "g";
                        dpTo.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true") {
                            dpTo.DisplayModeFormat = Session["strculture"].ToString();
                        }
                        dpTo.Font.Name = child.GetAttribute("font-family");
                        dpTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dpTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dpTo.Style["Top"] = child.GetAttribute("top") + "px";
                        dpTo.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + 45) + "px";
                        dpTo.Style["Position"] = "absolute";
                        dpTo.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Auto;
                        ph.Controls.Add(dpTo);
                        ph.Controls.Add(lbRangeTo);
                    } else if (child.GetAttribute("range") == "2") {
                        WebDatePicker dpTo = new WebDatePicker();
                        dpTo.Width = new Unit(strWidth + "px");
                        dpTo.ID = "datepicker" + child.Name + "to";
                        dpTo.Nullable = true;
                        dpTo.DisplayModeFormat = "g";
                        dpTo.EditModeFormat = "g";
                        dpTo.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true") {
                            dpTo.DisplayModeFormat = Session["strculture"].ToString();
                        }
                        dpTo.Font.Name = child.GetAttribute("font-family");
                        dpTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dpTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dpTo.Style["Top"] = (int.Parse(child.GetAttribute("top")) + 25) + "px";
                        dpTo.Style["Left"] = child.GetAttribute("left") + "px";
                        dpTo.Style["Position"] = "absolute";
                        dpTo.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Auto;
                        ph.Controls.Add(dpTo);
                    }
                } else if (child.InnerText == "sys_assignedtocabgroup") {
                    // If user is sys_assignedtocabgroup value, need to generate ajax text box field
                    TextBox cabgroupTB = new TextBox();
                    // The group box is always ReadOnly. The value the search uses is read from the
                    // hidden sys_assignedtocabgroupH field, not from this box.
                    cabgroupTB.Text = strValue;
                    cabgroupTB.ID = "text" + child.Name;

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    cabgroupTB.Width = new Unit(strWidth + "px");
                    cabgroupTB.Font.Name = child.GetAttribute("font-family");
                    cabgroupTB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    cabgroupTB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    cabgroupTB.ReadOnly = true;
                    cabgroupTB.Style["Top"] = child.GetAttribute("top") + "px";
                    cabgroupTB.Style["Left"] = child.GetAttribute("left") + "px";
                    cabgroupTB.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight)) {
                        cabgroupTB.TextMode = TextBoxMode.MultiLine;
                        cabgroupTB.Height = new Unit(strHeight + "px");
                    }

                    ph.Controls.Add(cabgroupTB);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        cabgroupTB.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        cabgroupTB.Focus();
                    }

                    // The control that user can interact
                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(cabgroupTB.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("TEXTBOX");
                    strJScript.Append("';");
                    nCtrlCnt += 1;                    

                    // Users who may edit the field get a picker link that calls selectcabgroup
                    // with the box's client ID.
                    if (!UserReadOnly(child)) {
                        // Hyper link will be generated for selecting the user
                        HyperLink hlSite = new HyperLink();
                        hlSite.NavigateUrl = "javascript:selectcabgroup('" + cabgroupTB.ClientID + "');";
                        hlSite.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlSite.ToolTip = "Select " + Application["appsiteterm"];
                        hlSite.ID = "hl" + child.Name + "selsite";
                        hlSite.Style["Top"] = child.GetAttribute("top") + "px";
                        // The link sits LayUtil.PixelSpace pixels past the box's right edge, so
                        // both left and the resolved width must parse as integers.
                        hlSite.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        hlSite.Style["Position"] = "absolute";                        
                        ph.Controls.Add(hlSite);
                    }
                } else if (child.InnerText == "sys_eusername") {
                    //If user is sys_eusername value, need to generate ajax textbox field and verification
                    TextBox euserTB = new TextBox();
                    // The end-user name box stays editable and is prefilled from the record. It is
                    // read back through the generic text lookup, since it has no hidden companion.
                    euserTB.Text = strValue;
                    euserTB.ID = "text" + child.Name;

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    euserTB.Width = new Unit(strWidth + "px");
                    euserTB.Font.Name = child.GetAttribute("font-family");
                    euserTB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    euserTB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    euserTB.Style["Top"] = child.GetAttribute("top") + "px";
                    euserTB.Style["Left"] = child.GetAttribute("left") + "px";
                    euserTB.Style["Position"] = "absolute";
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        euserTB.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight)) {
                        euserTB.TextMode = TextBoxMode.MultiLine;
                        euserTB.Height = new Unit(strHeight + "px");
                    }
                    ph.Controls.Add(euserTB);

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        euserTB.Focus();
                    }

                    // Leaving the box runs verify_enduser in the browser with its client ID.
                    // return false is appended to the handler text.
                    euserTB.Attributes["onblur"] = "javascript:verify_enduser('" + euserTB.ClientID + "','','');return false;";

                    // The control that user needs to interact
                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(euserTB.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("TEXTBOX");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    // Read-only users get a ReadOnly box plus a single quick-info icon. Everyone
                    // else gets a select icon followed by a quick-info icon further to the right.
                    if (UserReadOnly(child)) {
                        euserTB.ReadOnly = true;

                        HyperLink hlEInfo = new HyperLink();
                        hlEInfo.NavigateUrl = "javascript:quickinfoenduser('" + euserTB.ClientID + "')";
                        hlEInfo.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlEInfo.ToolTip = "Quick Info on " + Application["appenduserterm"];
                        hlEInfo.ID = "hl" + child.Name;
                        hlEInfo.Style["Top"] = child.GetAttribute("top") + "px";
                        hlEInfo.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        hlEInfo.Style["Position"] = "absolute";
                        ph.Controls.Add(hlEInfo);
                    } else {

                        HyperLink hlEUser = new HyperLink();
                        hlEUser.NavigateUrl = "javascript:selectenduser('" + euserTB.ClientID + "','','');";
                        hlEUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlEUser.ToolTip = "Select " + Application["appenduserterm"];
                        hlEUser.ID = "hl" + child.Name + "seleuser";
                        hlEUser.Style["Top"] = child.GetAttribute("top") + "px";
                        hlEUser.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        hlEUser.Style["Position"] = "absolute";
                        ph.Controls.Add(hlEUser);

                        HyperLink hlQEInfo = new HyperLink();
                        hlQEInfo.NavigateUrl = "javascript:quickinfoenduser('" + euserTB.ClientID + "')";
                        hlQEInfo.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlQEInfo.ToolTip = "Quick Info on " + Application["appenduserterm"];
                        hlQEInfo.ID = "hl" + child.Name + "qukeuser";
                        hlQEInfo.Style["Top"] = child.GetAttribute("top") + "px";
                        // The second icon sits one icon width and a second gap beyond the first.
                        // For example, with left 100, width 150, a gap of 4 and an icon size of
                        // 16, the select icon would be at 254 and this one at 274.
                        hlQEInfo.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace) + "px";
                        hlQEInfo.Style["Position"] = "absolute";
                        ph.Controls.Add(hlQEInfo);
                    }
                } else if (child.InnerText == "sys_assignedto") {
                    // If user is sys_assignedto value, need to generate ajax textbox field
                    TextBox assignedtoTB = new TextBox();
                    // The box is always ReadOnly. The search reads the hidden sys_assignedtoH
                    // value instead of this box.
                    assignedtoTB.Text = strValue;
                    assignedtoTB.ID = "text" + child.Name;

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    assignedtoTB.Width = new Unit(strWidth + "px");
                    assignedtoTB.Font.Name = child.GetAttribute("font-family");
                    assignedtoTB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    assignedtoTB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    assignedtoTB.ReadOnly = true;
                    assignedtoTB.Style["Top"] = child.GetAttribute("top") + "px";
                    assignedtoTB.Style["Left"] = child.GetAttribute("left") + "px";
                    assignedtoTB.Style["Position"] = "absolute";

                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight)) {
                        assignedtoTB.TextMode = TextBoxMode.MultiLine;
                        assignedtoTB.Height = new Unit(strHeight + "px");
                    }
                    ph.Controls.Add(assignedtoTB);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        assignedtoTB.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        assignedtoTB.Focus();
                    }

                    // The control that user needs to interact
                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(assignedtoTB.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("TEXTBOX");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    // The user's sys_requestassign column decides whether a picker is offered. It
                    // appears only when the value is the string 0 and the field is not read-only
                    // for this user. A missing column or user row gives an empty string, which
                    // also hides the link.
                    string strReqAssign = GetUserVal("sys_requestassign");

                    if (!UserReadOnly(child) && strReqAssign == "0") {
                        // Hyper link will be generated for selecting the user
                        HyperLink hlUser = new HyperLink();
                        // selectuser receives the box's client ID. This call passes true as its
                        // third argument, where the requested-by picker passes false.
                        hlUser.NavigateUrl = "javascript:selectuser('" + assignedtoTB.ClientID + "','no','true');";
                        hlUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlUser.ToolTip = "Select " + Application["appuserterm"];
                        hlUser.ID = "hl" + child.Name;
                        hlUser.Style["Top"] = child.GetAttribute("top") + "px";
                        hlUser.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        hlUser.Style["Position"] = "absolute";

                        ph.Controls.Add(hlUser);
                    }
                } else if (child.InnerText == "sys_requestedby") {
                    //If user is sys_requestby value, need to generate ajax textbox field
                    TextBox requestedbyTB = new TextBox();
                    // The value searched on comes from the hidden sys_requestedbyH field through
                    // GetUserInput, not from this box.
                    requestedbyTB.Text = strValue;
                    requestedbyTB.ID = "text" + child.Name;

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    requestedbyTB.Width = new Unit(strWidth + "px");
                    requestedbyTB.Font.Name = child.GetAttribute("font-family");
                    requestedbyTB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    requestedbyTB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    requestedbyTB.Enabled = false; // disable so that clients can not enter junk text

                    requestedbyTB.Style["Top"] = child.GetAttribute("top") + "px";
                    requestedbyTB.Style["Left"] = child.GetAttribute("left") + "px";
                    requestedbyTB.Style["Position"] = "absolute";

                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight)) {
                        requestedbyTB.TextMode = TextBoxMode.MultiLine;
                        requestedbyTB.Height = new Unit(strHeight + "px");
                    }
                    ph.Controls.Add(requestedbyTB);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        requestedbyTB.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        requestedbyTB.Focus();
                    }

                    // The control that user needs to interact
                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(requestedbyTB.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("TEXTBOX");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    // Only users who may edit the field get the picker link, placed one
                    // LayUtil.PixelSpace gap past the box.
                    if (!UserReadOnly(child)) {
                        // Hyper link will be generated for selecting the user
                        HyperLink hlUser = new HyperLink();
                        hlUser.NavigateUrl = "javascript:selectuser('" + requestedbyTB.ClientID + "','no','false');";
                        hlUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlUser.ToolTip = "Select " + Application["appuserterm"];
                        hlUser.ID = "hl" + child.Name;
                        hlUser.Style["Top"] = child.GetAttribute("top") + "px";
                        hlUser.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        hlUser.Style["Position"] = "absolute";

                        ph.Controls.Add(hlUser);
                    }
                } else if (child.InnerText == "sys_assignedtoanalgroup") {
                    // If user is sys_assignedtoanalgroup value, need to generate ajax textbox field
                    TextBox analgroupTB = new TextBox();
                    // ReadOnly like the other group field. Its search value comes from the hidden
                    // sys_assignedtoanalgroupH field.
                    analgroupTB.Text = strValue;
                    analgroupTB.ID = "text" + child.Name;

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    analgroupTB.Width = new Unit(strWidth + "px");
                    analgroupTB.Font.Name = child.GetAttribute("font-family");
                    analgroupTB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    analgroupTB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    analgroupTB.ReadOnly = true;
                    analgroupTB.Style["Top"] = child.GetAttribute("top") + "px";
                    analgroupTB.Style["Left"] = child.GetAttribute("left") + "px";
                    analgroupTB.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight)) {
                        analgroupTB.TextMode = TextBoxMode.MultiLine;
                        analgroupTB.Height = new Unit(strHeight + "px");
                    }
                    ph.Controls.Add(analgroupTB);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        analgroupTB.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        analgroupTB.Focus();
                    }

                    // The control that user needs to interact
                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(analgroupTB.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("TEXTBOX");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (!UserReadOnly(child)) {
                        // Hyper link will be generated for selecting the user
                        HyperLink hlUser = new HyperLink();
                        // The select link calls selectanalgroup, and its tooltip adds Group to the
                        // application's user term.
                        hlUser.NavigateUrl = "javascript:selectanalgroup('" + analgroupTB.ClientID + "');";
                        hlUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlUser.ToolTip = "Select " + Application["appuserterm"] + " Group";
                        hlUser.ID = "hl" + child.Name;
                        hlUser.Style["Top"] = child.GetAttribute("top") + "px";
                        hlUser.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        hlUser.Style["Position"] = "absolute";
                        ph.Controls.Add(hlUser);
                    }
                } else if (child.InnerText == "sys_change_status") {
                    // We need to create drop down field based on change status
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    // Since font size can be set in html controls, need to style through stylesheet
                    strCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    String strTop = child.GetAttribute("top");
                    string strZ = "20000";
                    int nDropDownTop = 0;
                    if (Int32.TryParse(strTop, out nDropDownTop)) {
                        strZ = (20000 - nDropDownTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZ;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // The items are a blank entry followed by every row of
                    // LibChgStatusDA.GetChgStatusList, shown by status name with the status ID as
                    // value, so the search compares on the ID.
                    DropDownItem ddItem = new DropDownItem("", "");
                    dd.Items.Add(ddItem);

                    DataSet dsChgStatus = LibChgStatusDA.GetChgStatusList("");
                    // A null result, or one with no tables, leaves only the blank item.
                    if (dsChgStatus != null && dsChgStatus.Tables.Count > 0) {
                        foreach (DataRow drChgStatus in dsChgStatus.Tables[0].Rows) {
                            ddItem = new DropDownItem(drChgStatus["sys_change_status"].ToString(),
                               drChgStatus["sys_change_status_id"].ToString());
                            dd.Items.Add(ddItem);
                        }
                    }

                    // The selection is reset to the blank first item, so no status filter applies
                    // until the user picks one. The prefill value is not applied to this
                    // drop-down.
                    dd.SelectedItemIndex = 0;
                    ph.Controls.Add(dd);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(dd.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("DD");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        dd.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dd.Focus();
                    }
                } else if (child.InnerText == "sys_approval_status") {
                    // We need to create drop down field based on approval status
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    // Since font size can be set in html controls, need to style through stylesheet
                    strCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    String strTop = child.GetAttribute("top");
                    string strZ = "20000";
                    int nDropDownTop = 0;
                    if (Int32.TryParse(strTop, out nDropDownTop)) {
                        strZ = (20000 - nDropDownTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZ;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // A fixed list: blank, Pending, Rejected and Approved. Each item uses the same
                    // text as its value, so the column is compared with these literal words.
                    DropDownItem ddItem = new DropDownItem("", "");
                    dd.Items.Add(ddItem);
                    ddItem = new DropDownItem("Pending", "Pending");
                    dd.Items.Add(ddItem);
                    ddItem = new DropDownItem("Rejected", "Rejected");
                    dd.Items.Add(ddItem);
                    ddItem = new DropDownItem("Approved", "Approved");
                    dd.Items.Add(ddItem);
                    
                    dd.SelectedItemIndex = 0;
                    ph.Controls.Add(dd);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(dd.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("DD");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        dd.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dd.Focus();
                    }
                } else if (child.InnerText == "sys_impact") {
                    // We need to create drop down field based on impact list
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    // Since font size can be set in html controls, need to style through stylesheet
                    strCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    String strTop = child.GetAttribute("top");
                    string strZ = "20000";
                    int nDropDownTop = 0;
                    if (Int32.TryParse(strTop, out nDropDownTop)) {
                        strZ = (20000 - nDropDownTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZ;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // SetDDImpact adds a blank item plus one item per impact row, with the ID as
                    // value. The selection is then forced back to the blank item below.
                    SetDDImpact(dd, strValue);

                    dd.SelectedItemIndex = 0;
                    ph.Controls.Add(dd);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(dd.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("DD");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        dd.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dd.Focus();
                    }
                } else if (child.InnerText == "sys_urgency") {
                    // We need to create drop down field based on the urgency list
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    // Since font size can be set in html controls, need to style through stylesheet
                    strCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    String strTop = child.GetAttribute("top");
                    string strZ = "20000";
                    int nDropDownTop = 0;
                    if (Int32.TryParse(strTop, out nDropDownTop)) {
                        strZ = (20000 - nDropDownTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZ;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // Same pattern as impact, using urgency rows with their IDs as values, and
                    // again starting on the blank item.
                    SetDDUrgency(dd, strValue);

                    dd.SelectedItemIndex = 0;
                    ph.Controls.Add(dd);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(dd.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("DD");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        dd.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dd.Focus();
                    }
                } else if (child.InnerText == "sys_itservice") {
                    // We need to create drop down field based on the itservice list
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    // Since font size can be set in html controls, need to style through stylesheet
                    strCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    String strTop = child.GetAttribute("top");
                    string strZ = "20000";
                    int nDropDownTop = 0;
                    if (Int32.TryParse(strTop, out nDropDownTop)) {
                        strZ = (20000 - nDropDownTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZ;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // The values are service IDs. GetSrchCmd matches them through the
                    // itserviceitem rows linked to the change, not through a column on the change
                    // row.
                    SetDDITService(dd, strValue);

                    dd.SelectedItemIndex = 0;
                    ph.Controls.Add(dd);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(dd.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("DD");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        dd.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dd.Focus();
                    }
                } else if (child.InnerText == "sys_change_type") {
                    // We need to create drop down field based on the Change Type list
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    // Since font size can be set in html controls, need to style through stylesheet
                    strCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    String strTop = child.GetAttribute("top");
                    string strZ = "20000";
                    int nDropDownTop = 0;
                    if (Int32.TryParse(strTop, out nDropDownTop)) {
                        strZ = (20000 - nDropDownTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZ;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // SetDDChgType uses the type name as both text and value. GetUserInput later
                    // looks up the matching sys_changetype_id, so the filter compares IDs.
                    SetDDChgType(dd, strValue);

                    dd.SelectedItemIndex = 0;
                    ph.Controls.Add(dd);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(dd.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("DD");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        dd.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        dd.Focus();
                    }
                } else if (child.InnerText == "sys_change_requesttype") {
                    // If user is sys_change_requesttype, we need to set it to be read only AJAX textbox
                    TextBox reqTypeTB = new TextBox();
                    // The box is always ReadOnly. The search reads the hidden
                    // sys_change_requesttypeH field rather than this box.
                    reqTypeTB.Text = strValue;
                    reqTypeTB.ID = "text" + child.Name;

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    reqTypeTB.Width = new Unit(strWidth + "px");
                    reqTypeTB.Font.Name = child.GetAttribute("font-family");
                    reqTypeTB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    reqTypeTB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    reqTypeTB.ReadOnly = true;
                    reqTypeTB.Style["Top"] = child.GetAttribute("top") + "px";
                    reqTypeTB.Style["Left"] = child.GetAttribute("left") + "px";
                    reqTypeTB.Style["Position"] = "absolute";

                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight)) {
                        reqTypeTB.TextMode = TextBoxMode.MultiLine;
                        reqTypeTB.Height = new Unit(strHeight + "px");
                    }

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        reqTypeTB.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    ph.Controls.Add(reqTypeTB);

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        reqTypeTB.Focus();
                    }

                    // The control that user needs to interact
                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(reqTypeTB.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("TEXTBOX");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (!UserReadOnly(child)) {
                        // Hyper link will be generated for selecting the requesttype
                        HyperLink hlReqType = new HyperLink();
                        // The picker link passes the box's client ID and the current prefill value
                        // to selectchgreqtype.
                        hlReqType.NavigateUrl = "javascript:selectchgreqtype('" + reqTypeTB.ClientID + "','" + strValue + "');";
                        hlReqType.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlReqType.ToolTip = "Select Change Request Type";
                        hlReqType.ID = "hl" + child.Name;
                        hlReqType.Style["Top"] = child.GetAttribute("top") + "px";
                        hlReqType.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        hlReqType.Style["Position"] = "absolute";

                        ph.Controls.Add(hlReqType);
                    }
                } else if (child.GetAttribute("htmleditor") == "true") {
                    // Any other sys_ element flagged htmleditor gets the same wrapped editor and
                    // HTML registration as in the field branch.
                    RadEditor htmlEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                    htmlEditor.Content = strValue;

                    HtmlGenericControl html = new HtmlGenericControl("div");
                    html.Style["Top"] = child.GetAttribute("top") + "px";
                    html.Style["Left"] = child.GetAttribute("left") + "px";
                    html.Style["Position"] = "absolute";
                    html.Controls.Add(htmlEditor);
                    ph.Controls.Add(html);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(htmlEditor.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("HTML");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        htmlEditor.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        htmlEditor.Focus();
                    }
                } else {
                    // Create Text Box control on the fly based on string(text) field
                    TextBox tb = new TextBox();
                    // Fallback for every remaining sys_ element. Unlike field text boxes, it
                    // applies no Decimal formatting, and read-only users get a disabled box rather
                    // than a ReadOnly one.
                    tb.Text = strValue;
                    tb.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex"))) {
                        tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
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
                    if (LayUtil.IsNumeric(strHeight)) {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(strHeight + "px");
                    }
                    ph.Controls.Add(tb);

                    strJScript.Append("arrCtrlID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(child.InnerText);
                    strJScript.Append("';");
                    strJScript.Append("arrClientID[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append(tb.ClientID);
                    strJScript.Append("';");
                    strJScript.Append("arrCtrlType[");
                    strJScript.Append(nCtrlCnt.ToString());
                    strJScript.Append("]='");
                    strJScript.Append("TEXTBOX");
                    strJScript.Append("';");
                    nCtrlCnt += 1;

                    if (UserReadOnly(child)) {
                        tb.Enabled = false;
                    }

                    //Put focus to the first control
                    if (child.GetAttribute("tabindex") == "1") {
                        tb.Focus();
                    }
                }
            }
        }
        // ctrlno carries the final count so browser code can loop over the three arrays. The
        // script and the accumulated CSS are written out only after every element has been
        // processed.
        strJScript.Append("var ctrlno=");
        strJScript.Append(nCtrlCnt.ToString());
        strJScript.Append(";");
        // txtArray receives the generated script text, and StyleArea receives the style block with
        // one font rule per drop-down.
        txtArray.Text = strJScript.ToString();
        strCSS.AppendLine("</style>");
        StyleArea.InnerHtml = strCSS.ToString();
    }

    // Use SQL command builder (against SQL Injection) to build up a query based on Search Form XML to do query
    private SqlCommand GetSrchCmd() {
        // Produces only the filter part of a query: CommandText is either empty or starts with
        // WHERE, with one condition per filled-in element joined by AND. Every user value travels
        // as a parameter named @ plus the element name. It returns null only when the change
        // table's columns cannot be loaded.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter p;
        string strSqlCmd = "";
        DataSet dsTblCol;

        // The column maps are loaded at most once per page instance. CheckUserInput normally fills
        // them first on the same request, so this block runs only when it has not.
        if (htCols == null ||
            htColSize == null) {
            dsTblCol = DataDesignDA.GetTblCol("change");
            if (dsTblCol == null ||
                   dsTblCol.Tables.Count <= 0) {
                ShowMsg("Cannot load 'change' table");
                return null;
            }
            htCols = new Hashtable();
            htColSize = new Hashtable();
            // Hashtable.Add throws if the column list repeats a name.
            foreach (DataRow dr in dsTblCol.Tables[0].Rows) {
                htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
            }
        }

        strSqlCmd = "";
        bool bFirst = true;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes) {
            // We want to retrieve only the fields that are in the change form and in change database
            if (htCols[child.InnerText] != null) {
                // Only elements whose inner text is a column of the change table contribute, so
                // captions, images and buttons drop out here.
                string val = GetUserInput(child);
                if (child.InnerText == "sys_itservice") {
                    string strTxt = GetUserInput(child);
                    if (strTxt != "") {
                        // bFirst makes the first condition open the WHERE clause and joins every
                        // later one with AND. For example, two filled fields give WHERE a=@x AND
                        // b=@y.
                        if (bFirst) {
                            strSqlCmd += " WHERE ";
                            bFirst = false;
                        } else {
                            strSqlCmd += " AND ";
                        }

                        // The service filter tests whether the chosen service ID is among the
                        // services linked to the change through itserviceitem.
                        strSqlCmd += " (@" + child.Name + " in (SELECT [sys_itservice_id] FROM itserviceitem WHERE itserviceitem.sys_change_id=change.sys_change_id))";

                        p = new SqlParameter();
                        p.ParameterName = "@" + child.Name;
                        p.Direction = ParameterDirection.Input;
                        p.Value = strTxt;
                        cmd.Parameters.Add(p);
                    }
                } else if (child.InnerText == "sys_assetsaffected") {
                    string strTxt = GetUserInput(child);
                    if (strTxt != "") {
                        if (bFirst) {
                            strSqlCmd += " WHERE ";
                            bFirst = false;
                        } else {
                            strSqlCmd += " AND ";
                        }

                        // Assets affected are matched the same way, through assetsaffected rows
                        // for the change. The value comes from whatever control the element
                        // produced, which here is the generic sys_ text box.
                        strSqlCmd += " (@" + child.Name + " IN (SELECT sys_asset_id FROM assetsaffected WHERE assetsaffected.sys_change_id=change.sys_change_id))";

                        p = new SqlParameter();
                        p.ParameterName = "@" + child.Name;
                        p.Direction = ParameterDirection.Input;
                        p.Value = strTxt;
                        cmd.Parameters.Add(p);
                    }
                } else if (htCols[child.InnerText].ToString() == "DateTime") {
                    // For range pickers: only a from value gives column >= from, only a to value
                    // gives column <= to, and both give BETWEEN from AND to. Both empty adds
                    // nothing.
                    if (child.GetAttribute("range") == "1" ||
                        child.GetAttribute("range") == "2") {

                        string val1 = GetUserInput(child);
                        string val2 = GetUserInputRangeTo(child);

                        if (val1 != "" || val2 != "") {
                            if (bFirst) {
                                strSqlCmd += " WHERE ";
                                bFirst = false;
                            } else {
                                strSqlCmd += " AND ";
                            }

                            if (val1 != "" && val2 == "") {
                                strSqlCmd += child.InnerText + ">=@" + child.Name;

                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name;
                                p.Direction = ParameterDirection.Input;
                                // DateTime.Parse reads the picker text under the current culture,
                                // and it throws on text it cannot parse.
                                p.Value = DateTime.Parse(val1);
                                cmd.Parameters.Add(p);
                            } else if (val1 == "" && val2 != "") {
                                strSqlCmd += child.InnerText + "<=@" + child.Name;

                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name;
                                p.Direction = ParameterDirection.Input;
                                p.Value = DateTime.Parse(val2);
                                cmd.Parameters.Add(p);
                            } else if (val1 != "" && val2 != "") {
                                // The upper bound uses the parameter name with the suffix to,
                                // mirroring the second picker's ID.
                                strSqlCmd += child.InnerText + " BETWEEN @" + child.Name + " AND @" + child.Name + "to";

                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name;
                                p.Direction = ParameterDirection.Input;
                                p.Value = DateTime.Parse(val1);
                                cmd.Parameters.Add(p);
                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name + "to";
                                p.Direction = ParameterDirection.Input;
                                p.Value = DateTime.Parse(val2);
                                cmd.Parameters.Add(p);
                            }
                        }
                    } else {
                        string val1 = GetUserInput(child);
                        if (val1 != "") {
                            if (bFirst) {
                                strSqlCmd += " WHERE ";
                                bFirst = false;
                            } else {
                                strSqlCmd += " AND ";
                            }
                            // A single date widens to that whole day, from midnight to 23:59:59.
                            // For example, a pick at 14:30 on some day searches 00:00:00 through
                            // 23:59:59 of that same day.
                            DateTime dtVal1 = DateTime.Parse(val1);
                            strSqlCmd += child.InnerText + " BETWEEN @" + child.Name + " AND @" + child.Name + "to";

                            p = new SqlParameter();
                            p.ParameterName = "@" + child.Name;
                            p.Direction = ParameterDirection.Input;
                            // Date.ToString followed by Parse gives midnight of the picked day.
                            // The short date string plus 23:59:59 gives its last second, again
                            // through the current culture.
                            p.Value = DateTime.Parse(dtVal1.Date.ToString());
                            cmd.Parameters.Add(p);
                            p = new SqlParameter();
                            p.ParameterName = "@" + child.Name + "to";
                            p.Direction = ParameterDirection.Input;
                            p.Value = DateTime.Parse(dtVal1.ToShortDateString() + " 23:59:59");
                            cmd.Parameters.Add(p);
                        }
                    }
                } else {
                    val = GetUserInput(child);
                    if (val != "") {
                        if (bFirst) {
                            strSqlCmd += " WHERE ";
                            bFirst = false;
                        } else {
                            strSqlCmd += " AND ";
                        }

                        // This repeats the outer column check, so the branches below always have a
                        // type to read.
                        if (htCols[child.InnerText] != null) {
                            // TEXTBOX for user related field, exact match
                            if (child.InnerText == "sys_requestedby" ||
                                child.InnerText == "sys_eusername" ||
                                child.InnerText == "sys_assignedto" ||
                                child.InnerText == "sys_assignedtoanalgroup" ||
                                child.InnerText == "sys_siteid" ||
                                child.InnerText == "sys_change_requesttype") {
                                // User, end-user, group, site and request-type columns are
                                // compared for equality rather than with LIKE.
                                strSqlCmd += child.InnerText + "=@" + child.Name;

                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name;
                                p.Direction = ParameterDirection.Input;
                                p.Value = val;
                                cmd.Parameters.Add(p);
                            } else if (htCols[child.InnerText].ToString() == "Text") {
                                // Text columns use LIKE. Entries longer than two characters match
                                // anywhere, so abc becomes %abc%. Entries of one or two characters
                                // match only at the start, so ab becomes ab%.
                                strSqlCmd += child.InnerText + " like @" + child.Name;

                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name;
                                p.Direction = ParameterDirection.Input;
                                if (val.Length > 2) {
                                    p.Value = "%" + val + "%";
                                } else {
                                    p.Value = val + "%";
                                }
                                cmd.Parameters.Add(p);
                            } else if (child.InnerText == "sys_change_type" &&
                                child.Name == "sys_field18") {
                                // For sys_change_type bound to sys_field18, this branch produces
                                // an equality test, like the default branch below.
                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name;
                                p.Direction = ParameterDirection.Input;
                                p.Value = val;
                                cmd.Parameters.Add(p);
                                strSqlCmd += child.InnerText + "=@" + child.Name;
                            } else {
                                // Every other column type, such as Integer or Decimal, is compared
                                // for equality with the string exactly as GetUserInput returned
                                // it.
                                strSqlCmd += child.InnerText + "=@" + child.Name;

                                p = new SqlParameter();
                                p.ParameterName = "@" + child.Name;
                                p.Direction = ParameterDirection.Input;
                                p.Value = val;
                                cmd.Parameters.Add(p);
                            }
                        }
                    }
                }
            }
        }

        // The command carries only this filter and its parameters; no connection is attached here.
        cmd.CommandText = strSqlCmd;

        return cmd;
    }

    private void dg_InitializeRow(object sender, RowEventArgs e) {
        // Sets the grid's page size from the maxrows attribute of the first resultset element in
        // xmlResSetForm. It falls back to LayUtil.ResSetDefPageSize when that value is not
        // numeric. For example, maxrows 25 gives 25 rows per page.
        WebDataGrid grid = (WebDataGrid)sender;         
        String strMaxRows = LayUtil.GetAttribute(xmlResSetForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        if (LayUtil.IsNumeric(strMaxRows)) {
            grid.Behaviors.Paging.PageSize = int.Parse(strMaxRows);
        } else {
            grid.Behaviors.Paging.PageSize = LayUtil.ResSetDefPageSize;
        }          
    }

    //===========================================================
    //This function checks if the control is read only to user
    //===========================================================
    private bool UserReadOnly(XmlElement node) {
        // Returns true only when the element has fieldreadonly set to true and one of its child
        // nodes whose name starts with readonlyuser, case-insensitively, has a user attribute
        // equal to the session user, ignoring case. Either condition alone leaves the field
        // editable, and the loop stops at the first match.
        bool bRet = false;
        if (node.GetAttribute("fieldreadonly") == "true") {
            foreach (XmlNode childInner in node.ChildNodes) {
                if (childInner.Name.Length >= 12 && childInner.Name.Substring(0, 12).ToLower() == "readonlyuser") {
                    String strUser = LayUtil.GetAttribute(childInner, "user");
                    if (strUser.ToLower() == Session["User"].ToString().ToLower()) {
                        bRet = true;
                        break;
                    }
                }
            }
        }

        return bRet;
    }

    private void ShowMsg(string strMsg) {
        // Shows the message in the centered dialog. Callers return false or null right after, so
        // the page renders again with the dialog open instead of continuing to the search.
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    //===========================================================
    //  Get the inputed value in the range to
    //===========================================================
    private string GetUserInputRangeTo(XmlElement child) {
        // Finds the second picker by the datepicker, element name, to ID that the range layouts
        // create. Without range 1 or 2 no such picker exists and the result is an empty string.
        string strValue = "";

        PlaceHolder ph = phCtrls;

        WebDatePicker dp = (WebDatePicker)ph.FindControl("datepicker" + child.Name + "to");
        if (dp != null) {
            strValue = dp.Text;
        }

        return strValue;
    }
    
    //===========================================================
    //  Get the inputed value from the control, return string
    //===========================================================
    private string GetUserInput(XmlElement child) {
        // Reads the current entry for one layout element by rebuilding the control ID that
        // LoadCtrl gave it, so every prefix here must match the one used there. Five columns are
        // answered from hidden companion fields first, whatever the element name. Anything not
        // found yields an empty string.
        string strValue = child.InnerText;

        // These checks use the inner text, so they take precedence over the element-name branches
        // below.
        if (strValue == "sys_requestedby") {
            return sys_requestedbyH.Text;
        }
        if (strValue == "sys_assignedtocabgroup") {
            return sys_assignedtocabgroupH.Text;
        }
        if (strValue == "sys_assignedto") {
            return sys_assignedtoH.Text;
        }
        if (strValue == "sys_assignedtoanalgroup") {
            return sys_assignedtoanalgroupH.Text;
        }
        if (strValue == "sys_change_requesttype") {
            return sys_change_requesttypeH.Text;
        }

        string strRet = "";
        PlaceHolder ph = phCtrls;
        

        // Mirrors the field branch of LoadCtrl: fieldc drop-downs, HTML editors, DateTime pickers
        // and other text boxes, tested in that order.
        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field") {
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc") {
                WebDropDown dd = (WebDropDown)ph.FindControl("dd" + child.Name);
                if (dd != null) {
                    strRet = dd.SelectedValue;
                }
            } else if (child.GetAttribute("htmleditor") == "true") {
                //  Get html editor value, easier way.. 
                RadEditor html = (RadEditor)ph.FindControl("html" + child.Name);
                if (html != null) {
                    strRet = html.Content;
                }
            } else if (DataDesignDA.GetFieldType("change",
                child.InnerText) == "DateTime") {
                // Read through the picker's Text, which GetSrchCmd later parses with
                // DateTime.Parse.
                WebDatePicker dp = (WebDatePicker)ph.FindControl("datepicker" + child.Name);
                if (dp != null) {
                    strRet = dp.Text;
                }
            } else {
                TextBox tb = (TextBox)ph.FindControl("text" + child.Name);
                if (tb != null) {
                    strRet = tb.Text;
                }
            }
        } else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_") {
            // These drop-downs return the selected value: an ID for status, impact, urgency and
            // service, and the plain word for approval. The chain that follows ends in a text-box
            // lookup that finds no control with that ID for them, so the value read here is kept.
            if (child.InnerText == "sys_approval_status"
                 || child.InnerText == "sys_change_status"
                 || child.InnerText == "sys_impact"
                 || child.InnerText == "sys_urgency"
                 || child.InnerText == "sys_itservice") {

                WebDropDown dd = (WebDropDown)ph.FindControl("dd" + child.Name);
                if (dd != null) {
                    strRet = dd.SelectedValue;
                }
            }

            if (child.InnerText == "sys_change_type") {
                WebDropDown dd = (WebDropDown)ph.FindControl("dd" + child.Name);
                if (dd != null) {
                    strRet = dd.SelectedValue;
                }

                //change to SQL string
                DataSet dsChgType = LayUtilDA.GetDSSQL("select sys_changetype_id from changetype where sys_changetype='" + dd.SelectedValue.ToString().Replace("'", "''") + "'");
                if (dsChgType.Tables[0].Rows.Count > 0) {
                    DataRow drChgType = dsChgType.Tables[0].Rows[0];
                    strRet = drChgType["sys_changetype_id"].ToString();
                }
            } else if ((child.InnerText == "sys_changedate") ||
            (child.InnerText == "sys_startdate") ||
            (child.InnerText == "sys_finishdate") ||
            (child.InnerText == "sys_completedate")) {
                WebDatePicker dp = (WebDatePicker)ph.FindControl("datepicker" + child.Name);
                if (dp != null) {
                    strRet = dp.Text;
                }
            } else if (child.GetAttribute("htmleditor") == "true") {
                //  Get html editor value, easier way.. 
                RadEditor html = (RadEditor)ph.FindControl("html" + child.Name);
                if (html != null) {
                    strRet = html.Content;
                }
            } else {
                TextBox tb = (TextBox)ph.FindControl("text" + child.Name);
                if (tb != null) {
                    strRet = tb.Text;
                }
            }
        }

        return strRet;
    }

    //===========================================================
    //  Check the inputed value from the control
    //===========================================================
    private bool CheckUserInput() {
        //===========================================================
        //  We need to mapped the new display fields to the original "change" columns
        //===========================================================       
        string strTable = "change";

        // Validates every field or sys_field element bound to a change column before a search,
        // stopping at the first problem with a dialog message and false. Here the prefixes are
        // compared case-sensitively. Integer and Decimal values must be numeric when filled, Text
        // must fit the column size, DateTime is not checked, and any element with userreq true
        // must be non-empty.
        DataSet dsTblCol;

        if (htCols == null ||
        htColSize == null) {
            dsTblCol = DataDesignDA.GetTblCol(strTable);
            if (dsTblCol == null ||
                   dsTblCol.Tables.Count <= 0) {
                ShowMsg("Cannot load '" + strTable + "' table");
                return false;
            }
            // These are the same maps GetSrchCmd uses. Filling them here spares it a second load
            // on the same request.
            htCols = new Hashtable();
            htColSize = new Hashtable();
            foreach (DataRow dr in dsTblCol.Tables[0].Rows) {
                htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
            }
        }

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes) {
            // The caption attribute, when present, names the field in messages; otherwise the
            // column name is used.
            string strCaption = child.InnerText;
            if (!String.IsNullOrEmpty(child.GetAttribute("caption"))) {
                strCaption = child.GetAttribute("caption");
            }

            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field")) {
                // We want to retrieve only the fields that are in the change form and in change database
                if (htCols[child.InnerText] != null) {
                    string val = GetUserInput(child);
                    string strType = htCols[child.InnerText].ToString();

                    if (strType == "Integer") {
                        // sys_change_type is exempt from the numeric test, so its value passes
                        // whatever GetUserInput returned for it.
                        if (val != "" && child.InnerText != "sys_change_type" && !LayUtil.IsNumeric(val)) {
                            ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    } else if (strType == "Decimal") {
                        if (val != "" && !LayUtil.IsNumeric(val)) {
                            ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    } else if (strType == "DateTime") {
                    } else if (strType == "Text") {
                        String strSize = "";
                        if (htColSize[child.InnerText] != null) {
                            strSize = htColSize[child.InnerText].ToString();
                        }

                        // For example, a column size of 50 accepts 50 characters and rejects 51. A
                        // missing or non-numeric size skips the length check.
                        if (strSize != "" && LayUtil.IsNumeric(strSize)) {
                            if (val.Length > int.Parse(strSize)) {
                                ShowMsg("You can only enter a maximum of " +
                                    strSize + " characters in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                    }

                    // The required test runs after the type tests, so a value of the wrong type is
                    // reported before a missing one.
                    if (child.GetAttribute("userreq") == "true" && val == "") {
                        ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                        return false;
                    }
                }
            }
        }

        return true;

    }

    protected void sys_button1_Click(object sender, ImageClickEventArgs e) {
        // The order matters. Validation runs first and also loads the column maps. The command is
        // then built from the same posted values, stored in session under ChangeSrchCmd, and the
        // browser is redirected to UserChange.aspx with searchsql=true. A failed check returns
        // with the dialog shown and no redirect.
        if (!CheckUserInput())
            return;

        //***********************************************************************
        //  Prepare User Search Form for Search Query
        //***********************************************************************

        SqlCommand cmd = GetSrchCmd();
        // GetSrchCmd returns null when the column list cannot be loaded, and in that case null is
        // what gets stored.
        Session["ChangeSrchCmd"] = cmd;

        //***********************************************************************
        //  Redirect to User Defined Search Result Form
        //***********************************************************************

        Response.Redirect("UserChange.aspx?searchsql=true");
    }

    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty) {
        // Fills a combo-list drop-down from LibComboDA by list name: a blank item first, then one
        // item per listitem row with identical text and value. SelectedValue is reset to blank
        // only when rows were returned, and LoadCtrl then applies the stored value if there is
        // one.
        DataSet ds = LibComboDA.GetSubItemList(strList);
        // Add drop down field items with no default text and value
        DropDownItem ddItem = new DropDownItem("", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                ddItem = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(ddItem);
            }
            dd.SelectedValue = "";
        }
    }

    public string GetUserVal(String strField) {
        // Returns the named column of the user's first row as a string. It returns an empty string
        // when the user data is missing, has no rows, or lacks the column; the exception from the
        // indexer is swallowed.
        if (dsUser != null &&
            dsUser.Tables.Count > 0 &&
            dsUser.Tables[0].Rows.Count > 0) {
            try {
                return dsUser.Tables[0].Rows[0][strField].ToString();
            } catch {
                return "";
            }
        }
        return "";
    }

    public string GetValue(String strField) {
        // Same contract as GetUserVal, but over ds. Every control prefill in LoadCtrl goes through
        // here, so empty data gives an empty form rather than an error.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) {
            return "";
        }
        try {
            return ds.Tables[0].Rows[0][strField].ToString();
        } catch {
            return "";
        }
    }

    private void SetDDImpact(WebDropDown dd, string strVal) {
        // Adds a blank item, then one item per impact row with the name as text and the ID as
        // value. A null result or one with no tables leaves only the blank item.
        DataSet ds = LibImpactDA.GetItemInfo("");

        // Add drop down field items with no default text and value
        DropDownItem ddItem = new DropDownItem("", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                ddItem = new DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
                dd.Items.Add(ddItem);
            }
        }
    }

    private void SetDDUrgency(WebDropDown dd, string strVal) {
        // Adds a blank item, then one item per urgency row with the ID as value, so the search
        // compares urgency IDs.
        DataSet ds = LibUrgencyDA.GetItemInfo("");
        // Add drop down field items with no default text and value
        DropDownItem ddItem = new DropDownItem("", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                ddItem = new DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(ddItem);
            }
        }
    }

    private void SetDDITService(WebDropDown dd, string strVal) {
        // Adds a blank item, then one item per service row with the ID as value. GetSrchCmd
        // matches that ID through itserviceitem.
        DataSet ds = LibITServiceDA.GetItemInfo("");

        // Add drop down field items with no default text and value
        DropDownItem ddItem = new DropDownItem("", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                ddItem = new DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                dd.Items.Add(ddItem);
            }
        }
    }

    private void SetDDChgType(WebDropDown dd, string strVal) {
        // Adds a blank item, then one item per change type using the name as both text and value.
        // GetUserInput converts the chosen name to its ID before the search.
        DataSet ds = LibChgTypeDA.GetList("");

        // Add drop down field items with no default text and value
        DropDownItem ddItem = new DropDownItem("", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                ddItem = new DropDownItem(dr["sys_changetype"].ToString(), dr["sys_changetype"].ToString());
                dd.Items.Add(ddItem);
            }
        }
    }
}
