/*
 * Builds the request form at run time from the XML layout in xmlForm. LoadCtrl walks the layout's
 * child elements and picks a control kind from each element's name prefix. It positions each
 * control absolutely in the phCtrls placeholder and fills it with the value GetValue returns for
 * the field named by the element's text. Editable controls are also listed in a client script of
 * parallel arrays written to txtArray, and dropdown font rules are gathered into one style block
 * for StyleArea. ViewState, hidden fields such as sys_eusernameH, the bAllowChange and bShowTab
 * flags, SysDA settings and the htColSize, htStatus and htCtrl tables steer what gets built.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml; 
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using System.Web.Util;

public partial class EReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Creates every layout control in one pass over xmlForm and ends by writing the client script
    /// and the style block. The element's name decides the control kind; the element's inner text
    /// names the request field whose value fills it. It reads ViewState["reqclass"] and, for
    /// several branches, ViewState["sys_request_id"] with ToString, so both must be set before the
    /// call. It also writes the fields sbTxt, nLen, strTabHeight, strCommentHtml, strCtrlArray and
    /// ctrCount, which other members may read afterwards.
    /// </summary>
    private void LoadCtrl() 
    {  
        // Every control and wrapper div built below is added to this placeholder. The only
        // exception is the tabs themselves, which AddTabs fills into the tab control.
        Control ctr = phCtrls;
        
        // The script buffer and its counter are reset on each call, so the client arrays always
        // start at index 0 and hold only the controls built in this pass. Each registered control
        // writes arrCtrlID[n], arrClientID[n] and arrCtrlType[n] with n = nLen, then increments
        // nLen.
        sbTxt = new StringBuilder();
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen is both the next array index and, at the end, the total written as ctrlno. After
        // three registered controls it is 3, so indices 0, 1 and 2 are in use.
        nLen = 0;
 
        // The opening style tag is written here, dropdown font rules from
        // LayUtil.GetDropDownFontCss are appended as dropdowns are built, and the closing tag is
        // appended after the loop.
        StringBuilder sbStyles = new StringBuilder("<style type=\"text/css\">");

        //combox index for css classname
        int cbNo = 1;

        // Determine form generator
        DataSet dsreqclsfrmgen = LibReqClassDA.GetReqClsFrmGenByCls(this.ViewState["reqclass"].ToString());
        // Stays empty unless at least one row for the request class has sys_formgenerator equal to
        // "1". Later branches compare it with "1" to decide whether to place the attachment
        // button, the request ID box and the request date picker on the page.
        string strsysFormGenerator = "";

        // A null DataSet or one with no tables leaves the flag empty, so those controls are placed
        // as usual.
        if (dsreqclsfrmgen != null)
        {
            if (dsreqclsfrmgen.Tables.Count > 0)
            {
                // Every row is checked, and any matching row sets the flag to "1". A row with
                // another value never clears a flag already set by an earlier row.
                foreach (System.Data.DataRow drclsfrmgen in dsreqclsfrmgen.Tables[0].Rows)
                {
                    if (drclsfrmgen["sys_formgenerator"].ToString() == "1")
                    {
                        strsysFormGenerator = drclsfrmgen["sys_formgenerator"].ToString();
                    }
                }
            }
        }

        // Without a root element the loop is skipped, but the code after it still runs: txtArray
        // then gets only the empty array declarations with ctrlno=0, and StyleArea gets an empty
        // style block.
        if (xmlForm.DocumentElement != null)
        foreach (XmlElement xe in xmlForm.DocumentElement.ChildNodes)
        {
            // The element's inner text is the field name, for example "sys_asset_id", and val is
            // that field's current value. It is computed for every element, including labels and
            // buttons whose inner text is not a field.
            string val = GetValue(xe.InnerText);

            // Assign Values
            if (!IsPostBack)
            {
                // Seeds the hidden fields from the record only on the first load. On a postback
                // they keep the posted values, which the request-type and site branches below read
                // in place of val.
                switch (xe.InnerText)
                {
                    // Hide controls
                    case "sys_eusername":
                        sys_eusernameH.Text = val;
                        break;
                    case "sys_asset_id":
                        sys_asset_idH.Text = val;
                        break;
                    case "sys_asset_location":
                        sys_asset_locationH.Text = val;
                        break;
                    case "sys_siteid":
                        sys_siteidH.Text = val;
                        break;
                    case "sys_solution_id":
                        sys_solution_idH.Text = val;
                        break;
                    case "sys_requesttype_id":
                        sys_requesttype_idH.Text = val;
                        break;
                    case "sys_assignedto":
                        sys_assignedtoH.Text = val;
                        break;
                    case "sys_ownedby":
                        sys_ownedbyH.Text = val;
                        break;
                    case "sys_assignedtoanalgroup":
                        sys_assignedtoanalgroupH.Text = val;
                        break;
                    case "sys_requestparent_id":
                        sys_requestparent_idH.Text = val;
                        break;
                }
            }

            // A tab element builds a control only when bShowTab is set; otherwise it is ignored
            // and produces nothing.
            if (xe.Name == "tab")
            {
                if (bShowTab)
                {
                    WebTab tab = new WebTab();
                    
                    tab.Tabs.Clear();
                    tab.EnableViewState = false;
                    
                    String width = xe.GetAttribute("width");
                    String height = xe.GetAttribute("height");

                    // Numeric attributes are taken as pixels, for example width "450" gives 450px.
                    // A missing or non-numeric width falls back to 200px and a height to 100px.
                    if (LayUtil.IsNumeric(width))
                    {
                        tab.Width = new Unit(width + "px");
                    }
                    else
                    {
                        tab.Width = new Unit("200px");
                    }
                    
                    if (LayUtil.IsNumeric(height))
                    {
                        tab.Height = new Unit(height + "px");
                    }
                    else
                    {
                        tab.Height = new Unit("100px");
                    }

                    // Keeps the numeric height as a string, for example "100" when the default
                    // applied, for use outside this method.
                    strTabHeight = tab.Height.Value.ToString();

                    tab.ToolTip = xe.GetAttribute("caption");
                    tab.Font.Name = xe.GetAttribute("font-family");
                    tab.Font.Size = new FontUnit(xe.GetAttribute("font-sizepx"));

                    tab.Style["Top"] = xe.GetAttribute("top") + "px";
                    tab.Style["Left"] = xe.GetAttribute("left") + "px";
                    tab.Style["Position"] = "absolute";
                    tab.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));

                    // A tabindex of exactly "1" asks the page to give this control the initial
                    // focus. The same check follows every other control kind below.
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        tab.Focus();
                    }

                    // Every tab element receives this same fixed ID.
                    tab.ID = ("tabMain");
                    tab.EnableOverlappingTabs = true;
                    tab.TabMoving.Enabled = false;

                    // The tab control joins the placeholder before AddTabs fills its tabs.
                    ctr.Controls.Add(tab);
                    AddTabs(tab);
                }
            }
            else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "label")
            {
                // Labels show static layout text, not a record value. The text passes through
                // LayUtil.RplTm with the Application state before display, and font-bold must be
                // exactly "true" to apply bold.
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, xe.InnerText);
                lb.ID = "lb" + xe.Name;
                lb.Style["Top"] = xe.GetAttribute("top") + "px";
                lb.Style["Left"] = xe.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xe.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                if (xe.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }

                ctr.Controls.Add(lb);
                if (xe.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                           
            }
            else if (xe.Name.Length >= 13 && xe.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                //ReadOnlyField
                Label lb = new Label();
                // The status field shows a name looked up in htStatus by the stored status value.
                // A request with an ID whose value has no entry shows "Closed", and a new request
                // with no ID shows an empty label.
                if (xe.InnerText == "sys_requeststatus")
                {
                    if (ViewState["sys_request_id"] != null && this.ViewState["sys_request_id"].ToString() != "")
                    {
                        if (htStatus[val] != null)
                        {
                            lb.Text = htStatus[val].ToString();
                        }
                        else
                        {
                            lb.Text = "Closed";
                        }
                    }
                    else
                    {
                        lb.Text = "";
                    }
                }
                else if (xe.InnerText == "sys_request_24mins" || xe.InnerText == "sys_request_hdmins")
                {
                    // The two duration fields hold minutes. RequestDA.Mins2Time formats them
                    // according to the statsdurationdisplay setting rather than showing the raw
                    // number.
                    string strmindisplay = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    lb.Text = RequestDA.Mins2Time(val, strmindisplay);
                }
                else
                {
                    // A Label writes its Text into the page without encoding, so record values are
                    // HTML-encoded here to display as literal text. When the request has no value
                    // for the field, GetEUserVal supplies one from the end-user data and is
                    // encoded the same way.
                    lb.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(Application, val));
                    //enduser info
                    if (string.IsNullOrEmpty(val))
                    {
                        lb.Text = HttpUtility.HtmlEncode(GetEUserVal(xe.InnerText));
                    }
                }

                lb.ID = "lb" + xe.Name;
                lb.Style["Top"] = xe.GetAttribute("top") + "px";
                lb.Style["Left"] = xe.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xe.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                ctr.Controls.Add(lb);
                if (xe.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (xe.Name.Length >= 9 && xe.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // A hyperlink shows either an image, when the image attribute is non-empty, or
                // styled text. Target and url come straight from the layout.
                HyperLink hl = new HyperLink();

                hl.Target = xe.GetAttribute("target");
                hl.NavigateUrl = xe.GetAttribute("url");

                if (xe.GetAttribute("image") != "")
                {
                    hl.ImageUrl = xe.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, xe.InnerText);
                    hl.Font.Name = xe.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                }

                hl.ID = ("hl" + xe.Name);

                // The tabindex is applied only when LayUtil.IsNumeric accepts it. Int16.Parse then
                // needs a whole number within -32768 to 32767, or it throws.
                if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                {
                    hl.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                }
                hl.Style["Top"] = xe.GetAttribute("top") + "px";
                hl.Style["Left"] = xe.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";

                ctr.Controls.Add(hl);
                if (xe.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "field")
            {
                // Names starting with "fieldc" also start with "field", so this inner test
                // separates configurable dropdown fields from plain data fields.
                if (xe.Name.Length >= 6 && xe.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // The dropdown's options come from the layout's values attribute through
                    // SetDropDown, not from the database.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = ("dd" + xe.Name);

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DDDefWidth;
                    dd.Width = new Unit(width + "px");
                    // Dropdown fonts go into the shared style block through GetDropDownFontCss,
                    // and the same font is also set on the control itself.
                    sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = xe.GetAttribute("top") + "px";
                    dd.Style["Left"] = xe.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // Dropdowns placed higher on the page get a larger z-index, so their opened
                    // lists sit above dropdowns placed lower down. A top of "150" gives 19850. A
                    // top that is not an integer keeps 20000.
                    string strzindex = "20000";
                    string strTopz = xe.GetAttribute("top");
                    int ntopz = 0;
                    if (int.TryParse(strTopz, out ntopz))
                    {
                        strzindex = (20000 - ntopz).ToString();

                    }
                    dd.Style["Z-Index"] = strzindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = xe.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;

                    // Allow nulls
                    Boolean blnuserreq = false;
                    // Any userreq value other than "true", including a missing attribute, sets the
                    // allow-null flag passed to SetDropDown. userreq="true" passes false.
                    if (xe.GetAttribute("userreq") != "true")
                        blnuserreq = true;
                    SetDropDown(dd, xe.GetAttribute("values"), blnuserreq);

                    // The stored value is selected only when non-empty. Otherwise the dropdown
                    // keeps whatever selection SetDropDown left.
                    if (val != "")
                    {
                        dd.SelectedValue = val;
                    }
                    ctr.Controls.Add(dd);

                    // Registers the dropdown for client script under the next index. With nLen at
                    // 2 this writes arrCtrlID[2]='fieldname', arrClientID[2]='client id',
                    // arrCtrlType[2]='DD', then nLen becomes 3.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // The column's data type decides the control. An empty type means no control
                    // is built for this element at all.
                    string sType = DataDesignDA.GetFieldType("request", xe.InnerText);
                    if (sType != "")
                    {
                        if (xe.GetAttribute("htmleditor") == "true")
                        {
                            // The HTML editor is wrapped in an absolutely positioned div that
                            // carries the placement, because the editor is created by
                            // LayUtil.CreateHTMLEditor from the element.
                            Telerik.Web.UI.RadEditor ed = LayUtil.CreateHTMLEditor(this.Page, xe);
                            ed.Content = val;
                            //DIV used to set monospaced text property in css to ensure that display is 
                            //consistent with rich text edit, css not applicable inside editor only for div
                            HtmlGenericControl div = new HtmlGenericControl("div");
                            div.Style["Top"] = xe.GetAttribute("top") + "px";
                            div.Style["Left"] = xe.GetAttribute("left") + "px";
                            div.Style["Position"] = "absolute";
                            div.Controls.Add(ed);
                            ctr.Controls.Add(div);
                            ed.OnClientCommandExecuting =
                                "OnClientCommandExecuting"; //this property is referring to the JavaScript function

                            // HTML editors are the only entries that also write arrCtrlSize, using
                            // the column size from htColSize, so client script can check content
                            // length against the column.
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(xe.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(ed.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("HTML");
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlSize[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(htColSize[xe.InnerText].ToString());
                            sbTxt.Append("';");
                            nLen++;

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                ed.Focus();
                            }
                        }
                        else if (sType == "DateTime")
                        {
                            // Date columns get a date picker. A non-numeric width falls back to
                            // LayUtil.DatePickerDefWidth.
                            string width = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(width))
                                width = LayUtil.DatePickerDefWidth;
                            WebDatePicker datepicker = new WebDatePicker();
                            datepicker.Width = new Unit(width + "px");
                            datepicker.ID = ("datepicker" + xe.Name);
                            datepicker.DisplayModeFormat = "g"; //display as Date, Short time 
                            datepicker.EditModeFormat = "g";
                            datepicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                            datepicker.Font.Name = xe.GetAttribute("font-family");
                            datepicker.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                            datepicker.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            datepicker.Style["Top"] = xe.GetAttribute("top") + "px";
                            datepicker.Style["Left"] = xe.GetAttribute("left") + "px";
                            datepicker.Style["Position"] = "absolute";
                            datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                            // A stored value is parsed with DateTime.Parse under the current
                            // culture and throws if it cannot be read. With no value,
                            // autopopulate="true" fills in the current server time; otherwise the
                            // picker is made nullable and left empty.
                            if (val != "")
                            {
                                DateTime dt = DateTime.Parse(val);
                                datepicker.Value = dt;
                            }
                            else if (xe.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dt = DateTime.Now;
                                datepicker.Value = dt;
                            }
                            else
                            {
                                datepicker.Nullable = true;
                                datepicker.Value = null;
                            }


                            ctr.Controls.Add(datepicker);
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                datepicker.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                            }
                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                datepicker.Focus();
                            }
                        }
                        else
                        {
                            // Any other column type gets a textbox. A numeric height turns it into
                            // a multi-line box of that height, while the width defaults to
                            // LayUtil.TextDefWidth.
                            TextBox tb = new TextBox();
                            tb.ID = ("text" + xe.Name);
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                            }
                            tb.Style["Top"] = xe.GetAttribute("top") + "px";
                            tb.Style["Left"] = xe.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";
                            tb.Font.Name = xe.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            string width = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(width))
                                width = LayUtil.TextDefWidth;
                            tb.Width = new Unit(width + "px");

                            string height = xe.GetAttribute("height");
                            if (LayUtil.IsNumeric(height))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit(height + "px");
                            }

                            // Decimal values are shown with two places, for example "12.5" becomes
                            // "12.50". decimal.Parse uses the current culture.
                            if (sType == "Decimal" && LayUtil.IsNumeric(val))
                            {
                                val = String.Format("{0:F2}", decimal.Parse(val));
                            }

                            tb.Text = val;
                            ctr.Controls.Add(tb);

                            // The column size from htColSize caps the input length. A non-numeric
                            // size leaves MaxLength unset, and if Int32.Parse throws, for example
                            // on a number too large for an int, the empty catch leaves the box
                            // without a limit.
                            string maxlen = htColSize[xe.InnerText].ToString();
                            if (LayUtil.IsNumeric(maxlen))
                            {
                                try
                                {
                                    tb.MaxLength = Int32.Parse(maxlen);
                                }
                                catch
                                {
                                }
                            }

                            // Plain data textboxes register as 'TEXTBOX' with the field name and
                            // client ID, in the same pattern as the dropdowns.
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(xe.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(tb.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");
                            nLen++;

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus();
                            }
                        }
                    }
                }
            }
            else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "image")
            {
                // The element's inner text is the image source here, not a field name. Width and
                // height are set only when numeric.
                HtmlImage hi = new HtmlImage();
                hi.Src = xe.InnerText;
                hi.Border = 0;
                // Cursor is forced to auto so the image does not look clickable.
                hi.Style["Cursor"] = "auto !important";
                hi.Style["Top"] = xe.GetAttribute("top") + "px";
                hi.Style["Left"] = xe.GetAttribute("left") + "px";
                hi.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(xe.GetAttribute("width")))
                {
                    hi.Width = Int32.Parse(xe.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(xe.GetAttribute("height")))
                {
                    hi.Height = Int32.Parse(xe.GetAttribute("height"));
                }

                ctr.Controls.Add(hi);
                if (xe.GetAttribute("tabindex") == "1")
                {
                    hi.Focus();
                }                
            }
            else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Buttons marked hide="true", or marked to appear on a tab with ontab="true", are
                // skipped entirely. These flags are read through LayUtil.GetAttribute rather than
                // xe.GetAttribute.
                if (LayUtil.GetAttribute(xe, "hide") == "true")
                    continue;

                string s = LayUtil.GetAttribute(xe, "ontab");
                if(s == "true")
                    continue;

                // Buttons are told apart by exact element name. A sys_b element with any other
                // name builds nothing.
                if (xe.Name == "sys_button1")
                {
                    // With bAllowChange, the client script disables the button, posts back under
                    // its own name and returns false to cancel the image button's normal submit,
                    // and the server runs sys_button1_Click. Without it, CheckAllowed runs and the
                    // postback is cancelled.
                    ImageButton ibtn = new ImageButton();
                    ibtn.ID = ("imgbtn" + xe.Name);
                    ibtn.ImageUrl = xe.GetAttribute("image");

                    if (bAllowChange)
                    {
                        ibtn.OnClientClick = "javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
                        ibtn.Click += new ImageClickEventHandler(this.sys_button1_Click);
                    }
                    else
                        ibtn.OnClientClick = "CheckAllowed(this);return false;";

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        ibtn.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    ibtn.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                    ibtn.AlternateText = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                    ibtn.Style["cursor"] = "hand";
                    ibtn.Style["Top"] = xe.GetAttribute("top") + "px";
                    ibtn.Style["Left"] = xe.GetAttribute("left") + "px";
                    ibtn.Style["Position"] = "absolute";

                    ctr.Controls.Add(ibtn);
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        ibtn.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        ibtn.Focus();
                    } 
                }
                else if (xe.Name == "sys_button4")
                {
                    // Behaves like the first button, but without disabling itself on click, and
                    // posts back to sys_button4_Click when changes are allowed.
                    ImageButton ibtn = new ImageButton();
                    ibtn.ID = ("imgbtn" + xe.Name);
                    ibtn.ImageUrl = xe.GetAttribute("image");

                    if (bAllowChange)
                    {
                        ibtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        ibtn.Click += new ImageClickEventHandler(this.sys_button4_Click);
                    }
                    else
                        ibtn.OnClientClick = "CheckAllowed(this);";

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        ibtn.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    ibtn.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                    ibtn.AlternateText = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                    ibtn.Style["cursor"] = "hand";
                    ibtn.Style["Top"] = xe.GetAttribute("top") + "px";
                    ibtn.Style["Left"] = xe.GetAttribute("left") + "px";
                    ibtn.Style["Position"] = "absolute";

                    ctr.Controls.Add(ibtn);
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        ibtn.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        ibtn.Focus();
                    }                    
                }
                else if (xe.Name == "sys_button2")
                {
                    // This button is a plain link to the address built by GetListURL, so it
                    // navigates away without a postback.
                    HyperLink hl = new HyperLink();

                    hl.NavigateUrl = GetListURL();

                    hl.ImageUrl = xe.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                    hl.Style["cursor"] = "hand";
                    hl.Style["Top"] = xe.GetAttribute("top") + "px";
                    hl.Style["Left"] = xe.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";

                    ctr.Controls.Add(hl);
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        hl.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    } 
                }
                else if (xe.Name == "sys_button6")
                {
                    // The attachment button exists only when the appenduserattach setting is
                    // "true". Its image switches to hasitemsimage when the request has attachments
                    // and that attribute is set.
                    string strsysappenduserattach = SysDA.GetSettingValue("appenduserattach", Application);
                    if (strsysappenduserattach == "true")
                    {
                        string strimage = xe.GetAttribute("image");
                        // Reads the request ID from ViewState with ToString, so
                        // ViewState["sys_request_id"] must be set before this point.
                        int intAttachCnt = RequestDA.GetReqAttchCnt(this.ViewState["sys_request_id"].ToString());
                        if (intAttachCnt > 0)
                        {
                            if (xe.GetAttribute("hasitemsimage") != "")
                            {
                                strimage = xe.GetAttribute("hasitemsimage");
                            }
                        }
                        ImageButton ibtn = new ImageButton();
                        ibtn.ID = ("imgbtn" + xe.Name);
                        ibtn.ImageUrl = strimage;

                        if (bAllowChange)
                        {
                            ibtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            ibtn.Click += new ImageClickEventHandler(this.sys_button6_Click);
                        }
                        else
                            ibtn.OnClientClick = "CheckAllowed(this);" + "document.location='ReqAttach.aspx?sys_request_id=" + this.ViewState["sys_request_id"] + "'; return false;";

                        // The count is appended to the alternate text, for example "Attachments (2
                        // items)".
                        ibtn.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt")) + " (" + intAttachCnt.ToString() + " items)";
                        ibtn.AlternateText = LayUtil.RplTm(Application, xe.GetAttribute("imagealt")) + " (" + intAttachCnt.ToString() + " items)";
                        ibtn.Style["cursor"] = "hand";
                        ibtn.Style["Top"] = xe.GetAttribute("top") + "px";
                        ibtn.Style["Left"] = xe.GetAttribute("left") + "px";
                        ibtn.Style["Position"] = "absolute";
                        // When the request class uses the form generator, the button is fully
                        // configured but never added to the page.
                        if (strsysFormGenerator != "1")
                        {
                            ctr.Controls.Add(ibtn);
                        }
                        if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                        {
                            ibtn.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                        }
                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            ibtn.Focus();
                        } 
                    }
                }
                else if (xe.Name == "sys_button7")
                {
                    // The comment editor flag is recorded before any skip below, so strCommentHtml
                    // is set whenever this element exists.
                    strCommentHtml = xe.GetAttribute("commenthtmleditor");
                
                    // When the root element sets commentsinline="true", this branch never builds a
                    // comment button: a request without an ID is skipped and one with an ID simply
                    // falls through.
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") == "true")
                    {
                        if (this.ViewState["sys_request_id"].ToString() == "")
                            continue;
                    }
                    else
                    {
                        string strimage = xe.GetAttribute("image");
                        int intCommentCnt = 0;
                        int intCommentReadCnt = 0;
                        // Counts exist only for a saved request. Read counts are per user and use
                        // Session["User"], which must be set.
                        if (this.ViewState["sys_request_id"].ToString() != "")
                        {
                            intCommentCnt = RequestDA.GetCommentCntByReqId(this.ViewState["sys_request_id"].ToString());
                            intCommentReadCnt = RequestDA.GetCommentReadCntByUserReqId(this.ViewState["sys_request_id"].ToString(), Session["User"].ToString());
                            // More comments than the user has read shows the unread image, for
                            // example 3 comments with 1 read. Equal counts, such as 2 of 2, show
                            // hasitemsimage. Each swap happens only when its attribute is
                            // non-empty.
                            if (intCommentCnt > 0)
                            {
                                if (intCommentCnt > intCommentReadCnt)
                                {
                                    if (xe.GetAttribute("buttonhasunreaditemsimg") != "")
                                    {
                                        strimage = xe.GetAttribute("buttonhasunreaditemsimg");
                                    }
                                }
                                else
                                {
                                    if (xe.GetAttribute("hasitemsimage") != "")
                                    {
                                        strimage = xe.GetAttribute("hasitemsimage");
                                    }
                                }
                            }
                        }
                        ImageButton ibtn = new ImageButton();
                        ibtn.ID = ("imgbtn" + xe.Name);
                        ibtn.ImageUrl = strimage;

                        if (bAllowChange)
                        {
                            ibtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            ibtn.Click += new ImageClickEventHandler(this.sys_button7_Click);
                        }
                        else
                            ibtn.OnClientClick = "CheckAllowed(this);" + "document.location='EReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=" + this.ViewState["sys_request_id"] + "'; return false;";

                        ibtn.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt")) + " (" + intCommentCnt.ToString() + " items)";
                        ibtn.AlternateText = LayUtil.RplTm(Application, xe.GetAttribute("imagealt")) + " (" + intCommentCnt.ToString() + " items)";
                        ibtn.Style["cursor"] = "hand";
                        ibtn.Style["Top"] = xe.GetAttribute("top") + "px";
                        ibtn.Style["Left"] = xe.GetAttribute("left") + "px";
                        ibtn.Style["Position"] = "absolute";

                        ctr.Controls.Add(ibtn);
                        if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                        {
                            ibtn.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                        }
                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            ibtn.Focus();
                        } 
                    }
                } 
            }
            else if (xe.Name.Length >= 4 && xe.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Elements named with the sys_b prefix were taken by the button branch above, so
                // only other sys_ elements arrive here. The problem and solution descriptions are
                // left out here when they belong on a tab.
                if (xe.InnerText == "sys_problemdesc" || xe.InnerText == "sys_solutiondesc")
                {
                    string s = LayUtil.GetAttribute(xe, "ontab");
                    if (s == "true")
                        continue;
                }

                // The request ID is shown in a disabled box, so it cannot be edited. Like the date
                // below, it is not placed on the page when the form generator flag is "1".
                if (xe.InnerText == "sys_request_id")
                {
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    tb.Enabled = false;

                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }
                    if (strsysFormGenerator != "1")
                    {
                        ctr.Controls.Add(tb);
                    }
                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    } 
                }
                else if (xe.InnerText == "sys_requestdate")
                {                    
                    // The request date picker never allows an empty value. When a date is empty,
                    // the current time is filled in.
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DatePickerDefWidth;                    
                    WebDatePicker datepicker = new WebDatePicker();
                    datepicker.Width = new Unit(width + "px");
                    datepicker.ID = ("datepicker" + xe.Name);
                    datepicker.Nullable = false;
                    
                    datepicker.DisplayModeFormat = "g"; 
                    datepicker.EditModeFormat = "g";
                    datepicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;

                    // Display in the user's culture format when local time is enabled
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        datepicker.DisplayModeFormat = Session["strculture"].ToString(); 
                    }

                    datepicker.Font.Name = xe.GetAttribute("font-family");
                    datepicker.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    datepicker.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    datepicker.Style["Top"] = xe.GetAttribute("top") + "px";
                    datepicker.Style["Left"] = xe.GetAttribute("left") + "px";
                    datepicker.Style["Position"] = "absolute";
                    datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    
                    if (val != "")
                    {      
                        // Shift to the user's time zone when local time is enabled
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            // Moves the stored time by the user's offset in minutes. A session
                            // value of "+330" turns 10:00 into 15:30, and "+0", an empty value or
                            // a missing value leaves it unchanged.
                            DateTime convertime = Convert.ToDateTime(val);
                            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Convert.ToString(Session["UtcTimeset"]) != "" && Session["UtcTimeset"] != null)
                            {
                                convertime = convertime.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }
                            // The shifted time goes back through a string and is parsed again
                            // below, so both conversions use the current culture.
                            val = Convert.ToString(convertime);
                        }
                        
                        DateTime dt = DateTime.Parse(val);
                        datepicker.Value = dt;
                    }
                    else
                    {
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            // Without a stored date, now is shifted by the session offset. A
                            // missing offset counts as 0 minutes, since Convert.ToInt32 returns 0
                            // for null.
                            DateTime dt = System.DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            datepicker.Value = dt;                            
                        }
                        else
                        {
                            DateTime dt = System.DateTime.Now;
                            datepicker.Value = dt; 
                        }                         
                    }
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        datepicker.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (strsysFormGenerator != "1")
                    {
                        ctr.Controls.Add(datepicker);
                    }
                    // Any non-empty appallowreqdatechanges setting makes the request date
                    // read-only, whatever its text.
                    if (SysDA.GetSettingValue("appallowreqdatechanges", Application) != "")
                    {
                        datepicker.ReadOnly = true;
                    }
                    
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        datepicker.Focus();
                    } 
                }
                else if (xe.InnerText == "sys_requestclosedate")
                {
                    // The close date is always shown, filled with the current server time when
                    // empty, and gets no local-time shift.
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DatePickerDefWidth;                    
                    WebDatePicker datepicker = new WebDatePicker();
                    datepicker.Width = new Unit(width + "px");
                    datepicker.ID = ("datepicker" + xe.Name);                    

                    datepicker.Nullable = false;
                    datepicker.DisplayModeFormat = "g"; 
                    datepicker.EditModeFormat = "g";
                    datepicker.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                    datepicker.Font.Name = xe.GetAttribute("font-family");
                    datepicker.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    datepicker.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    datepicker.Style["Top"] = xe.GetAttribute("top") + "px";
                    datepicker.Style["Left"] = xe.GetAttribute("left") + "px";
                    datepicker.Style["Position"] = "absolute";
                    datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    if (val != "")
                    {
                        DateTime dt = DateTime.Parse(val);
                        datepicker.Value = dt;
                    }
                    else
                    {
                        DateTime dt = System.DateTime.Now;
                        datepicker.Value = dt;
                    }
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        datepicker.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    ctr.Controls.Add(datepicker);
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        datepicker.Focus();
                    } 
                }
                else if (xe.InnerText == "sys_eusername")
                {
                    // The end-user name box is read-only but still registered for client script,
                    // so script can fill it from another control.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    tb.ReadOnly = true;
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }
                    
                    ctr.Controls.Add(tb);

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;

                    //Attach enduser doc
                    Session["docstatus"] = "";
                    if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                    {
                        Session["docstatus"] = "DocStatusOpen"; //set attach document link status as open
                        // The icon choice counts attachments for the name in the hidden
                        // sys_eusernameH field, not val. Because strimg starts empty, the icon
                        // depends only on whether that count is above zero.
                        int intattchcnt = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                        string strimg = "";
                        if (intattchcnt > 0)
                        {
                            if (strimg == "")
                            {
                                strimg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                            }
                        }
                        else
                        {
                            if (strimg == "")
                            {
                                strimg = "Application_Images/16x16/attach_icon_16px.png";
                            }
                        }

                        HyperLink hl2 = new HyperLink();
                        Session["EuserDocAttach"] = "EuserDocument";        //set attachment type to enduser my doc
                        // The link calls a client function with the textbox's client ID, and
                        // Session["EuserDocAttach"] marks the attachment type for the next page.
                        hl2.NavigateUrl = "javascript:enduserattachment('" + tb.ClientID + "');";

                        hl2.ImageUrl = strimg;
                        hl2.ToolTip = Application["appenduserterm"] + " Documents";
                        hl2.ID = "h2" + xe.Name + "seleuser";

                        hl2.Style["Top"] = xe.GetAttribute("top") + "px";
                        // The icon sits just right of the textbox: left 100 with width 200 gives
                        // 300 plus LayUtil.PixelSpace. Width may be the default text width, and
                        // int.Parse throws when left is not an integer.
                        int intleft = Convert.ToInt32((int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString());
                        hl2.Style["Left"] = intleft + "px";
                        hl2.Style["Position"] = "absolute";

                        ctr.Controls.Add(hl2);
                    }
                }
                else if (xe.InnerText == "sys_asset_id")
                {
                    // The asset ID box stays editable and is registered for client script, so a
                    // selection made on the client can write into it.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }

                    ctr.Controls.Add(tb);

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    // Reveal link to select asset
                    if (SysDA.GetSettingValue("appawenabled", Application) == "true")
                    {
                        HyperLink hl = new HyperLink();

                        hl.NavigateUrl = "javascript:selectawasset('" + tb.ClientID + "')";

                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select Asset";
                        hl.ID = ("hl" + xe.Name + "selasset");

                        hl.Style["Top"] = xe.GetAttribute("top") + "px";
                        hl.Style["Left"] = (int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString() + "px";
                        hl.Style["Position"] = "absolute";

                        ctr.Controls.Add(hl);

                        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
                        {
                            hl = new HyperLink();

                            hl.NavigateUrl = "javascript:quickinfoasset('" + tb.ClientID + "')";

                            hl.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hl.ToolTip = "Quick Info on Asset";
                            hl.ID = ("hl" + xe.Name);

                            hl.Style["Top"] = xe.GetAttribute("top") + "px";
                            // The info icon goes one icon further right than the select icon: left
                            // + width + PixelSpace + SmallIconSize + PixelSpace.
                            hl.Style["Left"] = (int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                            hl.Style["Position"] = "absolute";

                            ctr.Controls.Add(hl);
                        }
                    }
                }
                else if (xe.InnerText == "sys_asset_location")
                {
                    // The asset location box follows the asset ID pattern, but its single select
                    // link calls selectawassetlocation and takes the plain "hl" + name ID.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }
                    ctr.Controls.Add(tb);

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    // Reveal link to select asset
                    if (SysDA.GetSettingValue("appawenabled", Application) == "true")
                    {
                        HyperLink hl = new HyperLink();

                        hl.NavigateUrl = "javascript:selectawassetlocation('" + tb.ClientID + "')";

                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select Asset";
                        hl.ID = ("hl" + xe.Name);

                        hl.Style["Top"] = xe.GetAttribute("top") + "px";
                        hl.Style["Left"] = (int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString() + "px";
                        hl.Style["Position"] = "absolute";

                        ctr.Controls.Add(hl);
                    }
                }
                else if (xe.InnerText == "sys_requesttype_id")
                {
                    // With appenduserreqType not "true", the request type appears as a read-only
                    // box with a picker when nReqTypeCtrlCnt is 1, and otherwise as one of a chain
                    // of dropdowns. With the setting "true", a single parent dropdown is built.
                    if (SysDA.GetSettingValue("appenduserreqType", Application) != "true") 
                    {
                        if (nReqTypeCtrlCnt == 1)
                        {
                            TextBox tb = new TextBox();
                            // On the first load, the record value fills the box and is saved in
                            // ViewState. On a postback the text comes from the hidden
                            // sys_requesttype_idH field, which carries the selection between
                            // requests.
                            if (!IsPostBack)
                            {
                                tb.Text = val;
                                ViewState["sys_requesttype_id"] = val;
                            }
                            else
                            {
                                tb.Text = sys_requesttype_idH.Text;
                            }
                            tb.ID = ("text" + xe.Name);
                            string width = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(width))
                                width = LayUtil.TextDefWidth;
                            tb.Width = new Unit(width + "px");
                            tb.Font.Name = xe.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            tb.ReadOnly = true;
                            tb.Style["Top"] = xe.GetAttribute("top") + "px";
                            tb.Style["Left"] = xe.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";

                            string height = xe.GetAttribute("height");
                            if (LayUtil.IsNumeric(height))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit(height + "px");
                            }

                            ctr.Controls.Add(tb);                        
                            
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                            }
                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus(); 
                            }
                        
                            string maxlen = htColSize[xe.InnerText].ToString();
                            if (LayUtil.IsNumeric(maxlen))
                            {
                                try
                                {
                                    tb.MaxLength = Int32.Parse(maxlen);
                                }
                                catch
                                {
                                }
                            }

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(xe.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(tb.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");
                            nLen++;
                            // Reveal link to select request type
                            HyperLink hl = new HyperLink();
                            hl.NavigateUrl = "javascript:selectrequesttype('" + tb.ClientID + "');";

                            hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl.ToolTip = "Select " + Application["apprequesttypeterm"];
                            hl.ID = ("hl" + xe.Name);

                            hl.Style["Top"] = xe.GetAttribute("top") + "px";
                            // The select link sits PixelSpace to the right of the read-only box.
                            hl.Style["Left"] = (int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString() + "px";
                            hl.Style["Position"] = "absolute";

                            ctr.Controls.Add(hl);
                        }
                        else
                        {
                            WebDropDown dd = new WebDropDown();
                            // cbNo numbers the request-type dropdowns in layout order, so IDs stay
                            // distinct, for example "ddsys_requesttype_id1" and then
                            // "ddsys_requesttype_id2". Each element name is added to strCtrlArray,
                            // separated by "/".
                            dd.ID = ("dd" + xe.InnerText + cbNo);
                            strCtrlArray = strCtrlArray + "/" + xe.Name;

                            if (!IsPostBack)
                            {
                                ViewState["sys_requesttype_id"] = val;
                            }
                            else
                            {
                                val = sys_requesttype_idH.Text;
                            }

                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                            }
                            string width = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(width))
                                width = LayUtil.DDDefWidth;
                            dd.Width = new Unit(width + "px");
                            sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));
                            dd.Style["Top"] = xe.GetAttribute("top") + "px";
                            dd.Style["Left"] = xe.GetAttribute("left") + "px";
                            dd.Style["Position"] = "absolute";
                            string strzindex = "20000";
                            string strTopz = xe.GetAttribute("top");
                            int ntopz = 0;
                            if (int.TryParse(strTopz, out ntopz))
                            {
                                strzindex = (20000 - ntopz).ToString();
                            }
                            dd.Style["Z-Index"] = strzindex;
                            dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                            dd.DropDownContainerHeight = new Unit("0px");
                            dd.Font.Name = xe.GetAttribute("font-family");
                            dd.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                            dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            // The level number is stored on the control and passed to SetDDReqType
                            // before cbNo moves on to the next level.
                            dd.Attributes["Index"] = cbNo.ToString();
                            
                            SetDDReqType(dd, val, cbNo);
                            cbNo = cbNo + 1;
                            // AutoPostBack sends every change to the server at once, where
                            // ReqTypeSel_ValueChanged handles it.
                            dd.ValueChanged += new DropDownValueChangedEventHandler(this.ReqTypeSel_ValueChanged);
                            dd.AutoPostBack = true;
                            
                            // Items are counted before the dropdown joins the page. If more appear
                            // once it is added, for example 5 before and 8 after, items are
                            // removed from index 5 until 5 remain. An original count of 0 skips
                            // the trim.
                            int oriItemCount = 0;
                            oriItemCount = dd.Items.Count;
                            
                            ctr.Controls.Add(dd);

                            int intitemcnt = dd.Items.Count;
                            int intorigcnt = oriItemCount;
                            if (intitemcnt > oriItemCount && oriItemCount != 0 )
                            {
                                int inext = intitemcnt;
                                while (intorigcnt < inext)
                                {
                                    dd.Items.RemoveAt(intorigcnt);
                                    inext = dd.Items.Count;
                                }
                            }                            

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(xe.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(dd.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("DD");
                            sbTxt.Append("';");
                            nLen++;

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                dd.Focus();
                            }
                        }   
                    }
                    else
                    {
                        // ctrCount rises with every request-type element, but only the first one
                        // builds the parent dropdown. Later elements add nothing.
                        ctrCount = ctrCount + 1;

                        if (ctrCount == 1)
                        {
                            //this is use to check if the wedropdown is created to preventrepeat creation of dropdown box
                            
                            {
                                WebDropDown dd = new WebDropDown();
                                dd.ID = ("dd" + xe.InnerText + cbNo);
                                strCtrlArray = strCtrlArray + "/" + xe.Name;

                                if (!IsPostBack)
                                {
                                    ViewState["sys_requesttype_id"] = val;
                                }
                                else
                                {
                                    val = sys_requesttype_idH.Text;
                                }

                                if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                                {
                                    dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                                }
                                string width = xe.GetAttribute("width");
                                if (!LayUtil.IsNumeric(width))
                                    width = LayUtil.DDDefWidth;
                                dd.Width = new Unit(width + "px");
                                sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));
                                dd.Style["Top"] = xe.GetAttribute("top") + "px";
                                dd.Style["Left"] = xe.GetAttribute("left") + "px";
                                dd.Style["Position"] = "absolute";
                                string strzindex = "20000";
                                string strTopz = xe.GetAttribute("top");
                                int ntopz = 0;
                                if (int.TryParse(strTopz, out ntopz))
                                {
                                    strzindex = (20000 - ntopz).ToString();
                                }
                                dd.Style["Z-Index"] = strzindex;
                                dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                                dd.DropDownContainerHeight = new Unit("0px");
                                dd.Font.Name = xe.GetAttribute("font-family");
                                dd.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                                dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                                dd.Attributes["Index"] = cbNo.ToString();

                                // SetDDReqTypeParent fills this single dropdown from the selected
                                // value. It posts back on change through the same handler as the
                                // chained dropdowns.
                                SetDDReqTypeParent(dd, val);
                                dd.ValueChanged += new DropDownValueChangedEventHandler(this.ReqTypeSel_ValueChanged);
                                dd.AutoPostBack = true;
                                ctr.Controls.Add(dd);

                                sbTxt.Append("arrCtrlID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(xe.InnerText);
                                sbTxt.Append("';");
                                sbTxt.Append("arrClientID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(dd.ClientID);
                                sbTxt.Append("';");
                                sbTxt.Append("arrCtrlType[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append("DD");
                                sbTxt.Append("';");
                                nLen++;

                                if (xe.GetAttribute("tabindex") == "1")
                                {
                                    dd.Focus();
                                }
                            }
                        }
                    }
                } 
                else if (xe.InnerText == "sys_siteid")
                {
                    // The site box shows the hidden sys_siteidH value rather than val. On the
                    // first load the switch above has already copied val into it, and on a
                    // postback it holds the posted site.
                    TextBox tb = new TextBox();
                    tb.Text = sys_siteidH.Text;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    tb.ReadOnly = true;
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }

                    ctr.Controls.Add(tb);
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                    
                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    // Reveal link to select site
                    HyperLink hl = new HyperLink();
                    // The select link passes the box's client ID, so a client function can write
                    // the chosen site back into it.
                    hl.NavigateUrl = "javascript:selectsite('" + tb.ClientID + "');"; 

                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appsiteterm"];
                    hl.ID = ("hl" + xe.Name + "selsite");

                    hl.Style["Top"] = xe.GetAttribute("top") + "px";
                    hl.Style["Left"] = (int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";

                    ctr.Controls.Add(hl);

                    Session["docstatus"] = "";
                    // The site documents link needs appsiteallowadddoc set to "true". Its icon
                    // choice still counts attachments for the end-user name in sys_eusernameH.
                    if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                    {
                        Session["docstatus"] = "DocStatusOpen"; //set attach document link status as open
                        int intattchcnt = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                        string strimg = "";
                        if (intattchcnt > 0)
                        {
                            if (strimg == "")
                            {
                                strimg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                            }
                        }
                        else
                        {
                            if (strimg == "")
                            {
                                strimg = "Application_Images/16x16/attach_icon_16px.png";
                            }
                        }

                        Session["SiteDocAttach"] = "SiteDocument";              //set attachment type to site doc

                        HyperLink hl2 = new HyperLink();
                        hl2.NavigateUrl = "javascript:siteattachment('" + tb.ClientID + "');";                       

                        hl2.ImageUrl = strimg;
                        hl2.ToolTip = Application["appsiteterm"] + " Documents";
                        hl2.ID = "h2" + xe.Name;
                        // The link ID is kept in Session["attachID"], alongside the SiteDocument
                        // attachment type.
                        Session["attachID"] = hl2.ID;

                        hl2.Style["Top"] = xe.GetAttribute("top") + "px";

                        // Like the other icons, this one starts PixelSpace right of the textbox,
                        // then moves 45 pixels further right.
                        int intleft = Convert.ToInt32((int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString()) + 45;
                        hl2.Style["Left"] = intleft + "px";
                        hl2.Style["Position"] = "absolute";
                        ctr.Controls.Add(hl2);
                    }
                }
                else if (xe.InnerText == "sys_solution_id")
                {
                    // The solution ID is a read-only box registered for client script. It has no
                    // select link and no focus handling.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    tb.ReadOnly = true;
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }
                    
                    ctr.Controls.Add(tb);

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;                  
                }
                else if (xe.InnerText == "sys_assignedto")
                {
                    // The assigned user box is read-only, with a select link that passes "yes" as
                    // the second argument to selectuser.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    tb.ReadOnly = true;
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }
                    
                    ctr.Controls.Add(tb);
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    // Reveal link to select user
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "javascript:selectuser('" + tb.ClientID + "','" + "yes" + "');";
                    
                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appuserterm"];
                    hl.ID = ("hl" + xe.Name);

                    hl.Style["Top"] = xe.GetAttribute("top") + "px";
                    hl.Style["Left"] = (int.Parse(xe.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";

                    ctr.Controls.Add(hl);
                }
                else if (xe.InnerText == "sys_ownedby")
                {
                    // The owner box is read-only and registered for client script, with no link
                    // beside it.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    tb.ReadOnly = true;
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }
                    
                    ctr.Controls.Add(tb);

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    
                }
                else if (xe.InnerText == "sys_assignedtoanalgroup")
                {
                    // The analyst group box is read-only and registered for client script, with no
                    // link beside it.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    tb.ReadOnly = true;
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }
                    ctr.Controls.Add(tb);

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;                   
                }
                else if (xe.InnerText == "sys_requestpriority")
                {
                    // SetDDPriority fills the priority dropdown from the current value, and the
                    // value is then selected again when it is non-empty.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = ("dd" + xe.Name);

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DDDefWidth;
                    dd.Width = new Unit(width + "px");
                    sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = xe.GetAttribute("top") + "px";
                    dd.Style["Left"] = xe.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strzindex = "20000";
                    string strTopz = xe.GetAttribute("top");
                    int ntopz = 0;
                    if (int.TryParse(strTopz, out ntopz))
                    {
                        strzindex = (20000 - ntopz).ToString();
                    }
                    dd.Style["Z-Index"] = strzindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = xe.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    
                    SetDDPriority(dd, val);

                    // Set current value
                    if (val != "")
                    {
                        dd.SelectedValue = val;
                    }
                    ctr.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (xe.InnerText == "sys_blocksurvey")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = ("dd" + xe.Name);

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DDDefWidth;
                    dd.Width = new Unit(width + "px");
                    sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = xe.GetAttribute("top") + "px";
                    dd.Style["Left"] = xe.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strzindex = "20000";
                    string strTopz = xe.GetAttribute("top");
                    int ntopz = 0;
                    if (int.TryParse(strTopz, out ntopz))
                    {
                        strzindex = (20000 - ntopz).ToString();
                    }
                    dd.Style["Z-Index"] = strzindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = xe.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    
                    // The survey block is a fixed two-item list. Only a stored "1" selects On; any
                    // other value, including empty, selects Off.
                    DropDownItem ddi = new DropDownItem("Off", "0");
                    dd.Items.Add(ddi);
                    ddi = new DropDownItem("On", "1");
                    dd.Items.Add(ddi);

                    if (val == "1")
                    {
                        dd.SelectedValue = "1";
                    }
                    else
                    {
                        dd.SelectedValue = "0";
                    }

                    ctr.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (xe.InnerText == "sys_impact")
                {
                    // The impact dropdown gets its font only through the style block, not on the
                    // control. SetDDImpact both fills it and handles the selection, since no
                    // SelectedValue is set here.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = ("dd" + xe.Name);

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DDDefWidth;
                    dd.Width = new Unit(width + "px");
                    dd.Style["Top"] = xe.GetAttribute("top") + "px";
                    dd.Style["Left"] = xe.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strzindex = "20000";
                    string strTopz = xe.GetAttribute("top");
                    int ntopz = 0;
                    if (int.TryParse(strTopz, out ntopz))
                    {
                        strzindex = (20000 - ntopz).ToString();
                    }
                    dd.Style["Z-Index"] = strzindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));

                    sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));

                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    SetDDImpact(dd, val);
                    ctr.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe.GetAttribute("tabindex") == "1")                    
                {
                        dd.Focus();
                    }
                }
                else if (xe.InnerText == "sys_urgency")
                {
                    // Urgency is built like impact, and SetDDUrgency fills the list from the
                    // current value.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = ("dd" + xe.Name);

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DDDefWidth;
                    dd.Width = new Unit(width + "px");
                    dd.Style["Top"] = xe.GetAttribute("top") + "px";
                    dd.Style["Left"] = xe.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strzindex = "20000";
                    string strTopz = xe.GetAttribute("top");
                    int ntopz = 0;
                    if (int.TryParse(strTopz, out ntopz))
                    {
                        strzindex = (20000 - ntopz).ToString();
                    }
                    dd.Style["Z-Index"] = strzindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    SetDDUrgency(dd, val);
                    ctr.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }   
                }
                else if (xe.InnerText == "sys_itservice")
                {
                    // IT service is built like impact, and SetDDITService fills the list from the
                    // current value.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = ("dd" + xe.Name);

                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DDDefWidth;
                    dd.Width = new Unit(width + "px");
                    dd.Style["Top"] = xe.GetAttribute("top") + "px";
                    dd.Style["Left"] = xe.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strzindex = "20000";
                    string strTopz = xe.GetAttribute("top");
                    int ntopz = 0;
                    if (int.TryParse(strTopz, out ntopz))
                    {
                        strzindex = (20000 - ntopz).ToString();
                    }
                    dd.Style["Z-Index"] = strzindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));

                    sbStyles.Append(LayUtil.GetDropDownFontCss(dd, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));

                    dd.DisplayMode = DropDownDisplayMode.DropDown;
                    SetDDITService(dd, val);
                    ctr.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (xe.GetAttribute("htmleditor") == "true")
                {
                    // Any other sys_ field flagged htmleditor="true" gets a wrapped editor. Like
                    // the field branch, it is registered as 'HTML' with its column size.
                    Telerik.Web.UI.RadEditor ed = LayUtil.CreateHTMLEditor(this.Page, xe);
                    ed.Content = val;
                    //DIV used to set monospaced text property in css to ensure that display is 
                    //consistent with rich text edit, css not applicable inside editor only for div
                    HtmlGenericControl div = new HtmlGenericControl("div");
                    div.Style["Top"] = xe.GetAttribute("top") + "px";
                    div.Style["Left"] = xe.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";
                    div.Controls.Add(ed);
                    ctr.Controls.Add(div);
                    ed.OnClientCommandExecuting = "OnClientCommandExecuting";

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ed.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(htColSize[xe.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen++;

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        ed.Focus();
                    } 
                }
                else
                {
                    // Any remaining sys_ field becomes an editable textbox, with a multi-line
                    // height, a column length cap and client registration as in the field branch.
                    TextBox tb = new TextBox();
                    tb.Text = val;
                    tb.ID = ("text" + xe.Name);
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    string width = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.TextDefWidth;
                    tb.Width = new Unit(width + "px");
                    tb.Style["Top"] = xe.GetAttribute("top") + "px";
                    tb.Style["Left"] = xe.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    tb.Font.Name = xe.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));

                    string height = xe.GetAttribute("height");
                    if (LayUtil.IsNumeric(height))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(height + "px");
                    }

                    ctr.Controls.Add(tb);

                    string maxlen = htColSize[xe.InnerText].ToString();
                    if (LayUtil.IsNumeric(maxlen))
                    {
                        try
                        {
                            tb.MaxLength = Int32.Parse(maxlen);
                        }
                        catch
                        {
                        }
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tb.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    if (xe.GetAttribute("tabindex") == "1")                
                {
                        tb.Focus();
                    }
                }
            }
        }

        // Ends the script with ctrlno set to the number of registered controls, so client code can
        // loop over indices 0 to ctrlno - 1.
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");
        txtArray.Text = sbTxt.ToString();

        // Closes the style block, which holds the font rules from every dropdown built in the
        // loop.
        sbStyles.AppendLine("</style>");
        StyleArea.InnerHtml = sbStyles.ToString();

        // Runs after the loop so that a field the pass has put into htCtrl keeps its hidden value.
        // Only fields without an htCtrl entry get their hidden field refilled from the record.
        if (htCtrl["sys_assignedto"] == null)   // Do not overwrite
        {
            sys_assignedtoH.Text = GetValue("sys_assignedto");
        }
        if (htCtrl["sys_assignedtoanalgroup"] == null)  // Do not overwrite
        {
            sys_assignedtoanalgroupH.Text = GetValue("sys_assignedtoanalgroup");
        }
    }
} //class
