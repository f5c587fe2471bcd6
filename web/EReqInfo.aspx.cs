/*
 * Builds an end user's request form from the XML layout in xmlForm. LoadCtrl walks the children of
 * the root element, picks a control kind from each element name, and fills the control with the
 * value GetValue returns for the field named in the node's inner text. Each control is placed
 * absolutely under phCtrls. Each control the client script needs is recorded at index nLen of
 * parallel JavaScript arrays collected in sbTxt; the finished script goes into txtArray and the
 * drop-down font rules go into StyleArea. Hidden fields such as sys_siteidH and
 * sys_requesttype_idH carry choices made on the client across postbacks, and on a postback several
 * branches read them instead of the stored value. Click and value-changed handlers are attached to
 * dynamically created controls, so the form must be rebuilt on every request, postbacks included,
 * with ViewState["reqclass"] set, for those handlers to fire.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Xml.XPath;
using System.Text;

using System.Drawing;

using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.LayoutControls;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.Cryptography;
using Infragistics.Web.UI.EditorControls;
using RadEditor = Telerik.Web.UI.RadEditor;
using SlideDirection = Infragistics.Web.UI.SlideDirection;
using ImageButton = System.Web.UI.WebControls.ImageButton;


public partial class EReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Builds the request form from the children of xmlForm's root element and places each control
    /// under phCtrls. Along the way it writes a script of parallel arrays into txtArray and the
    /// drop-down font CSS into StyleArea. The node's element name picks the kind of control. Its
    /// inner text names the request field it shows.
    /// </summary>
    private void LoadCtrl()
    {
        // Every control goes straight under phCtrls, and this variable is never reassigned.
        // Controls listed after a tab node are therefore siblings of the tab control, not children
        // of it.
        System.Web.UI.Control ctlParent = phCtrls;

        // Every control that registers on the client writes the same index nLen into arrCtrlID,
        // arrClientID and arrCtrlType, then increments nLen. arrCtrlSize is only written for HTML
        // editors, so its entries stay sparse.
        sbTxt = new StringBuilder();
        // The four arrays are declared again on every call. The script written to txtArray
        // therefore holds only entries for controls built in this call, never leftovers from an
        // earlier build.
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen is a field, so it is reset here. On every build, including each postback, the first
        // registered control gets index 0 and the indices stay in step with the array declarations
        // above.
        nLen = 0;

        // Drop-down branches append their font rules to this builder while the loop runs. The
        // block is closed and written to StyleArea only after the loop, so it stays an unfinished
        // style element until then.
        StringBuilder style = new StringBuilder("<style type=\"text/css\">");

        // nCount numbers the cascading request type drop-downs, starting at level 1. Only the
        // multi-drop-down request type path increments it, so other control kinds do not shift the
        // levels.
        int nCount = 1;

        // determine whether the form generator is enabled for this request class
        DataSet ds = LibReqClassDA.GetReqClsFrmGenByCls(ViewState["reqclass"].ToString());
        // This stays empty unless at least one row holds "1". When it is "1", the request ID box,
        // the request date picker and the attachment button are built but never added to the page.
        string strFormGenerator = "";
        // A null DataSet or one without tables leaves strFormGenerator empty. In that case the
        // request ID box, the request date picker and the attachment button are all added as
        // usual.
        if (ds != null && ds.Tables.Count > 0)
        {
            // Every row is scanned. One row holding "1" is enough, and later rows with other
            // values cannot reset the flag, because the assignment happens only inside the match.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr["sys_formgenerator"].ToString() == "1")
                {
                    // This can only assign "1", since it runs only when the cell equals "1". Later
                    // code compares the flag against that exact string.
                    strFormGenerator = dr["sys_formgenerator"].ToString();
                }
            }
        }

        // With no root element the loop body never runs. Even so, the script still gets the four
        // empty array declarations and ctrlno=0, StyleArea still gets an empty style block, and
        // the assigned-to fallbacks after the loop still run.
        if (xmlForm.DocumentElement != null)
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The value is looked up by the field name in the node's inner text, not by the
            // element name.
            string strCtrlValue = GetValue(node.InnerText);

            // The hidden fields are seeded from the stored request only on first load. On a
            // postback they keep whatever the browser posted back, so a selection made on the
            // client survives.
            if (!IsPostBack)
            {
                // The match is on the field name in the inner text, not the element name. So any
                // node kind that names one of these fields seeds the hidden field, a label
                // included.
                string strNodeName = node.InnerText;

                if (strNodeName == "sys_eusername")
                {
                    // The end-user attachment links below count attachments with
                    // sys_eusernameH.Text. On first load that count sees this stored value; on a
                    // postback it sees whatever was posted.
                    sys_eusernameH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_asset_id")
                {
                    sys_asset_idH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_asset_location")
                {
                    sys_asset_locationH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_siteid")
                {
                    // The visible site box built later reads sys_siteidH rather than strCtrlValue.
                    // This seeding is what puts the stored site into that box on first load.
                    sys_siteidH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_solution_id")
                {
                    sys_solution_idH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_requesttype_id")
                {
                    // On a postback the request type branches read sys_requesttype_idH in place of
                    // the stored value. This first-load seed is what they see until the client
                    // changes it.
                    sys_requesttype_idH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_assignedto")
                {
                    // The assigned-to and analyst group hidden fields can be written again after
                    // the loop when htCtrl has no entry for them. That later write is not limited
                    // to first load.
                    sys_assignedtoH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_ownedby")
                {
                    sys_ownedbyH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_assignedtoanalgroup")
                {
                    sys_assignedtoanalgroupH.Text = strCtrlValue;
                }
                else if (strNodeName == "sys_requestparent_id")
                {
                    sys_requestparent_idH.Text = strCtrlValue;
                }
            }

            // The element name, not the inner text, chooses the branch. "tab" must match exactly,
            // while label, readonlyfield, hyperlink, field, image and sys_b are matched by prefix
            // ignoring case. Any other name falls to the final field branch.
            if (node.Name == "tab")
            {
                // Show tabs
                if (!bShowTab)
                    continue;

                // Add Page Tabs Control
                WebTab tabs = new WebTab();
                // When bShowTab is false the node is skipped before this point. No tab control is
                // made, AddTabs is not called, and the strTabHeight field keeps whatever value it
                // already held.
                tabs.Tabs.Clear();
                // With view state off, the tab control holds nothing between requests. It is
                // rebuilt from the layout node each time LoadCtrl runs.
                tabs.EnableViewState = false;
                string strWidth = node.GetAttribute("width");
                string strHeight = node.GetAttribute("height");
                // A width or height that is missing or not numeric falls back to 200 by 100
                // pixels.
                if (LayUtil.IsNumeric(strWidth))
                    tabs.Width = new Unit(strWidth + "px");
                else
                    tabs.Width = new Unit("200px");
                if (LayUtil.IsNumeric(strHeight))
                    tabs.Height = new Unit(strHeight + "px");
                else
                    tabs.Height = new Unit("100px");
                // Height.Value is the bare number without its unit, for example "100" for 100px.
                strTabHeight = tabs.Height.Value.ToString();  // should be set here prior to first tab added
                // The caption attribute is used only as the tab control's tooltip here.
                tabs.ToolTip = node.GetAttribute("caption");

                // XmlElement.GetAttribute returns an empty string for a missing attribute, never
                // null. So every style read in this method yields "" or a bare "px" rather than
                // failing on null.
                tabs.Font.Name = node.GetAttribute("font-family");
                tabs.Font.Size = new FontUnit(node.GetAttribute("font-size" + "px"));

                // Position comes from the top and left attributes in pixels. If the layout omits
                // one, the style value is just "px".
                tabs.Style["Top"] = node.GetAttribute("top") + "px";
                tabs.Style["Left"] = node.GetAttribute("left") + "px";
                tabs.Style["Position"] = "absolute";
                tabs.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                // Only a tabindex of exactly "1" takes the initial focus. Any other value just
                // sets the tab order where the branch supports it.
                if (node.GetAttribute("tabindex") == "1")
                {
                    // Focus is requested on the tab control before it is added to phCtrls. The ID
                    // it needs is set further down, before rendering.
                    tabs.Focus();
                }

                // The ID is fixed, so the layout may hold only one tab node. A second one would
                // add a second control with the same ID.
                tabs.ID = "tabMain";
                // TabMoving is turned off, so the user cannot drag the tabs into a different order
                // on this page.
                tabs.EnableOverlappingTabs = true;
                tabs.TabMoving.Enabled = false;

                // The control is added before AddTabs runs, for the reason given just below.
                ctlParent.Controls.Add(tabs);

                // AddTabs fills the control after it is in the tree, so the tabs get their client
                // IDs under tabMain.
                AddTabs(tabs);
                continue;
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "label")
            {
                Label txt = new Label();
                // Label text goes through RplTm and is not HTML-encoded, so layout markup in a
                // label renders as HTML.
                txt.Text = LayUtil.RplTm(Application, node.InnerText);
                // The label ID is "lb" plus the element name. Read-only field labels use the same
                // prefix, so two layout elements with the same name would give two controls with
                // the same ID.
                txt.ID = "lb" + node.Name;

                txt.Style["Top"] = node.GetAttribute("top") + "px";
                txt.Style["Left"] = node.GetAttribute("left") + "px";
                txt.Style["Position"] = "absolute";
                txt.Font.Name = node.GetAttribute("font-family");
                txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                // Bold needs the exact lowercase "true". The other flags read in this method, such
                // as htmleditor, autopopulate, hide and ontab, use the same exact-match test.
                if (node.GetAttribute("font-bold") == "true")
                    txt.Font.Bold = true;

                // Labels get no tab index and no entry in the client arrays. They are display
                // only.
                ctlParent.Controls.Add(txt);

                if (node.GetAttribute("tabindex") == "1")
                {
                    txt.Focus();
                }
            }
            else if (node.Name.Length >= 13 && node.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label txt = new Label();

                // Only the status field goes through htStatus. The lookup key is the stored status
                // code returned by GetValue.
                if (node.InnerText == "sys_requeststatus")
                {
                    // A null or empty request ID in ViewState means a new request. That case takes
                    // the blank-status branch rather than the htStatus lookup.
                    if (ViewState["sys_request_id"] != null && ViewState["sys_request_id"].ToString() != "")
                    {
                        // For a saved request, a status code that is missing from htStatus is
                        // shown as "Closed". A new request with no ID shows a blank status.
                        if (htStatus[strCtrlValue] != null)
                            txt.Text = htStatus[strCtrlValue].ToString();
                        else
                            txt.Text = "Closed";
                    }
                    else
                    {
                        txt.Text = "";
                    }
                }
                else if (node.InnerText == "sys_request_24mins" || node.InnerText == "sys_request_hdmins")
                {
                    // These fields hold minutes. The display setting decides how Mins2Time formats
                    // them.
                    string strDurationDisplay = SysDA.GetSettingValue("statsdurationdisplay", Application); 
                    // The same settings lookup runs again for each of the two duration fields
                    // present in the layout.
                    txt.Text = RequestDA.Mins2Time(strCtrlValue, strDurationDisplay); ;
                }
                else
                {
                    // when the value is blank, fall back to the end user's value
                    txt.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(Application, strCtrlValue));
                    // GetEUserVal is consulted only when the stored value is null or empty. Its
                    // result is HTML-encoded the same way as the stored value.
                    if (string.IsNullOrEmpty(strCtrlValue))
                        txt.Text = HttpUtility.HtmlEncode(GetEUserVal(node.InnerText));
                }

                // Read-only fields are plain labels. They never post back and are not added to the
                // client arrays.
                txt.ID = "lb" + node.Name;

                txt.Style["Top"] = node.GetAttribute("top") + "px";
                txt.Style["Left"] = node.GetAttribute("left") + "px";
                txt.Style["Position"] = "absolute";
                txt.Font.Name = node.GetAttribute("font-family");
                txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                ctlParent.Controls.Add(txt);

                if (node.GetAttribute("tabindex") == "1")
                {
                    txt.Focus();
                }
            }
            else if (node.Name.Length >= 9 && node.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink t = new HyperLink();
                // Target and url are copied from the layout as they stand. An empty target leaves
                // the browser's default of opening in the same window.
                t.Target = node.GetAttribute("target");
                t.NavigateUrl = node.GetAttribute("url");
                // When an image is given, the link shows the image with imagealt as its tooltip.
                // Otherwise it shows text with the layout font and colour.
                if (node.GetAttribute("image") != "")
                {
                    // The image path is used as given by the layout.
                    t.ImageUrl = node.GetAttribute("image");
                    t.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                }
                else
                {
                    t.Text = LayUtil.RplTm(Application, node.InnerText);
                    t.Font.Name = node.GetAttribute("font-family");
                    t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                }

                // The "hl" prefix is also used by the picker links of the sys_ fields. Their
                // element names start with "sys_", not "hyperlink", so the resulting IDs do not
                // meet.
                t.ID = "hl" + node.Name;

                // Unlike labels, hyperlinks take part in the keyboard tab order when the layout
                // gives a numeric tabindex.
                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                {
                    // The tabindex must fit in a short. A larger number passes IsNumeric but makes
                    // short.Parse throw.
                    t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                }

                t.Style["Top"] = node.GetAttribute("top") + "px";
                t.Style["Left"] = node.GetAttribute("left") + "px";
                t.Style["Position"] = "absolute";

                ctlParent.Controls.Add(t);

                if (node.GetAttribute("tabindex") == "1")
                {
                    t.Focus();
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
            {
                // Controls
                if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // DropDown
                    WebDropDown t = new WebDropDown();
                    // Element names starting with "fieldc" take this drop-down path before
                    // GetFieldType is consulted, so the field's data type does not matter here.
                    // The ID is "dd" plus the element name.
                    t.ID = "dd" + node.Name;

                    // The tab index is set before the drop-down joins the tree. That is enough,
                    // because it only has to be in place before rendering.
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth. That
                    // default is then given a "px" suffix exactly like a value taken from the
                    // layout.
                    string width = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(width))
                        width = LayUtil.DDDefWidth;
                    t.Width = new Unit(width + "px");

                    // The font rule for this drop-down goes into the shared style block. The same
                    // family and size are also set directly on the control a few lines below.
                    style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    t.Style["Top"] = node.GetAttribute("top") + "px";
                    t.Style["Left"] = node.GetAttribute("left") + "px";
                    t.Style["Position"] = "absolute";

                    // The stacking order falls as the control sits lower on the page. For example,
                    // top 150 gives z-index 19850 and top 400 gives 19600, so an open list covers
                    // the controls below it. A top that is not an integer leaves the value at
                    // 20000.
                    string strIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    // TryParse leaves nTop at 0 on failure. The guard keeps the default "20000"
                    // string instead of using that 0.
                    if (Int32.TryParse(strTop, out nTop))
                    {
                        // A top above 20000 gives a negative value. For example, top 20500 gives
                        // z-index -500.
                        strIndex = (20000 - nTop).ToString();
                    }
                    t.Style["Z-Index"] = strIndex;

                    t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // Height 0px with a maximum height lets the list size itself to its items, up
                    // to DropDownMaxHeight.
                    t.DropDownContainerHeight = new Unit("0px");

                    // The font is set on the control as well as through the CSS appended above.
                    t.Font.Name = node.GetAttribute("font-family");
                    t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    // DropDownList mode limits the user to the items in the list, with no free
                    // typing.
                    t.DisplayMode = DropDownDisplayMode.DropDownList;


                    // The flag passed to SetDropDown is true unless the node's userreq attribute
                    // is exactly "true".
                    bool bUserReq = false;
                    if (node.GetAttribute("userreq") != "true")
                        bUserReq = true;
                    // The values attribute is passed raw, and SetDropDown builds the items from
                    // it. An empty stored value leaves that method's selection in place.
                    SetDropDown(t, node.GetAttribute("values"), bUserReq);

                    // An empty stored value leaves whatever selection SetDropDown made.
                    if (strCtrlValue != "")
                        t.SelectedValue = strCtrlValue;

                    // The control is added before its ClientID is written into the script, so the
                    // ID has its final form.
                    ctlParent.Controls.Add(t);

                    // The field name and client ID are put inside single quotes without escaping,
                    // so they must not contain a quote.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // ClientID is read after the control joins phCtrls. It therefore carries the
                    // naming-container prefix the browser will actually see.
                    sbTxt.Append(t.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");

                    // Advancing nLen after all three entries keeps each control's entries at one
                    // shared index.
                    nLen++;

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        t.Focus();
                    }
                }
                else
                {
                    // A field that GetFieldType does not know for "request" is skipped completely.
                    // It gets no control and no client array entry.
                    string strFieldType = DataDesignDA.GetFieldType("request", node.InnerText);

                    // An empty type reaches continue before any entry is written. nLen is not
                    // advanced, and the client arrays stay without gaps.
                    if (strFieldType == "")
                    {
                        continue;
                    }

                    // Text based control
                    if (node.GetAttribute("htmleditor") == "true")
                    {
                        // HTML editor
                        RadEditor t = LayUtil.CreateHTMLEditor(this.Page , node);
                        // The stored value is set as editor content as it is, without encoding.
                        t.Content = strCtrlValue;

                        // The editor sits inside an absolutely positioned div rather than being
                        // positioned itself.
                        HtmlGenericControl g = new HtmlGenericControl("div");
                        // The editor is wrapped in a div that carries the position. The editor
                        // itself is created from the node by CreateHTMLEditor.
                        g.Style["Top"] = node.GetAttribute("top") + "px";
                        g.Style["Left"] = node.GetAttribute("left") + "px";
                        g.Style["Position"] = "absolute";
                        g.Controls.Add(t);

                        ctlParent.Controls.Add(g);

                        // The client hook is given by function name. A script function called
                        // OnClientCommandExecuting must therefore exist on the page.
                        t.OnClientCommandExecuting = "OnClientCommandExecuting";

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // The editor's ClientID is read after its div joins phCtrls, so it
                        // includes the full naming path.
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");

                        // Only HTML editors write arrCtrlSize. It gives the client a column length
                        // for a control that has no MaxLength set here.
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // htColSize must hold an entry for every field rendered as an editor or
                        // text box. A missing key makes ToString throw.
                        sbTxt.Append(htColSize[node.InnerText].ToString());
                        sbTxt.Append("';");

                        nLen++;

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (strFieldType == "DateTime")
                    {
                        // Datetime
                        string width = node.GetAttribute("width");
                        // A missing or non-numeric width falls back to LayUtil.DatePickerDefWidth.
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DatePickerDefWidth;

                        WebDatePicker t = new WebDatePicker();
                        t.Width = new Unit(width + "px");
                        // Date pickers, here and in the sys_ date branches, are never written to
                        // the client arrays.
                        t.ID = "datepicker" + node.Name;
                        // "g" is the general short date and short time pattern of the current
                        // culture.
                        t.DisplayModeFormat = "g";
                        t.EditModeFormat = "g";
                        // The spin buttons appear only while the pointer is over the picker.
                        t.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseOver;
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";
                        t.CalendarAnimation.SlideOpenDirection = SlideDirection.BottomRight;

                        // An empty stored value is the only case that skips parsing. Whitespace or
                        // any other text still goes to DateTime.Parse.
                        if (strCtrlValue != "")
                        {
                            // The stored value must parse in the current culture, or
                            // DateTime.Parse throws.
                            DateTime dt = DateTime.Parse(strCtrlValue);
                            t.Value = dt;
                        }
                        else
                        {
                            // With autopopulate, an empty date shows the current server time.
                            // Otherwise the picker is made nullable and left blank so the user can
                            // clear it.
                            if (node.GetAttribute("autopopulate") == "true")
                            {
                                // The current time is the server's local time, with no user offset
                                // applied on this generic path.
                                DateTime dt = DateTime.Now;
                                t.Value = dt;
                            }
                            else
                            {
                                // Be able to clear a date value for manual population
                                t.Nullable = true;
                                t.Value = null;
                            }
                        }

                        // The picker joins the tree only after its value and nullability are
                        // settled.
                        ctlParent.Controls.Add(t);

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        // The focus test compares the raw attribute with "1", so a value such as
                        // "01" sets the tab index but not the focus.
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else
                    {
                        // non Wide text box - defaults within LayoutUtil.cs
                        TextBox t = new TextBox();
                        // Field types other than DateTime, Decimal included, end here as a text
                        // box with the "text" ID prefix.
                        t.ID = "text" + node.Name;

                        // The tab index is applied only for numeric attributes. Otherwise the
                        // browser's default order applies.
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // A missing or non-numeric width uses LayUtil.TextDefWidth.
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");

                        string strHeight = node.GetAttribute("height");
                        // Without a numeric height the box stays single-line, whatever the column
                        // size.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            // Any numeric height turns the box into a multi-line text area of that
                            // height.
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        // Decimal
                        if (strFieldType == "Decimal")
                        {
                            // Decimal values show two places, for example "3.14159" becomes
                            // "3.14".
                            if (LayUtil.IsNumeric(strCtrlValue))
                                strCtrlValue = string.Format("{0:F2}", decimal.Parse(strCtrlValue));
                        }

                        // The box shows the stored value. It is reformatted only for a numeric
                        // Decimal, and a Decimal value that fails IsNumeric is shown exactly as
                        // stored. Parsing and F2 formatting both follow the current thread
                        // culture, so the decimal separator matches the server's culture.
                        t.Text = strCtrlValue;

                        // The box joins the tree before its MaxLength is set. That is fine,
                        // because MaxLength only matters at render time.
                        ctlParent.Controls.Add(t);

                        string strLength = htColSize[node.InnerText].ToString();
                        // A length that is numeric but does not parse as an int is ignored, and
                        // the box keeps no maximum length.
                        if (LayUtil.IsNumeric(strLength))
                        {
                            // The empty catch keeps an unparsable length from stopping the page.
                            // The box then renders with no length limit.
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        // Text boxes register as "TEXTBOX" at the same index in all three arrays,
                        // just as drop-downs register as "DD".
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "image")
            {
                // Image elements take their source from the inner text. Buttons, by contrast, read
                // an image attribute.
                HtmlImage t = new HtmlImage();
                t.Src = node.InnerText;
                t.Border = 0;
                // The !important cursor overrides any hand cursor set by other style rules for
                // this image.
                t.Style["Cursor"] = "auto !important";

                t.Style["Top"] = node.GetAttribute("top") + "px";
                t.Style["Left"] = node.GetAttribute("left") + "px";
                t.Style["Position"] = "absolute";

                // Width and height are set only when IsNumeric accepts the attribute. int.Parse
                // then still needs a whole number within int range.
                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                    t.Width = int.Parse(node.GetAttribute("width"));
                if (LayUtil.IsNumeric(node.GetAttribute("height")))
                    t.Height = int.Parse(node.GetAttribute("height"));
                
                // Images get no tab index and no client array entry.
                ctlParent.Controls.Add(t);

                if (node.GetAttribute("tabindex") == "1")
                {
                    t.Focus();
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Buttons
                if (LayUtil.GetAttribute(node, "hide") == "true")
                    continue;

                // A button marked ontab "true" is skipped here, as is one marked hide "true".
                // Neither one gets a control on this page.
                string ontab = LayUtil.GetAttribute(node, "ontab");
                if (ontab == "true")
                    continue;

                // Only sys_button1, sys_button2, sys_button4, sys_button6 and sys_button7 build
                // controls. Any other element starting with "sys_b" creates nothing.
                if (node.Name == "sys_button1")
                {
                    ImageButton t = new ImageButton();
                    // Each image button's ID is "imgbtn" plus its element name. The postback
                    // script sends this.name, which ASP.NET maps back to this control so its Click
                    // event is raised.
                    t.ID = "imgbtn" + node.Name;
                    t.ImageUrl = node.GetAttribute("image");

                    if (bAllowChange)
                    {
                        // The script disables the button, posts back under the button's name so
                        // the server Click handler runs, and returns false to stop the browser's
                        // own submit.
                        t.OnClientClick = "javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
                        // The handler is attached on each build. The button must therefore be
                        // recreated during the postback for sys_button1_Click to run.
                        t.Click += new ImageClickEventHandler(sys_button1_Click);
                    }
                    else
                    {
                        // Without change permission no server handler is attached, so the click
                        // only runs CheckAllowed on the client.
                        t.OnClientClick = "CheckAllowed(this);return false;";
                    }

                    // The tab index is applied both before and after the button joins the tree,
                    // each time from the same attribute.
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    // The imagealt text, after RplTm, serves as both the tooltip and the alternate
                    // text.
                    t.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    t.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    t.Style["cursor"] = "hand";
                    t.Style["Top"] = node.GetAttribute("top") + "px";
                    t.Style["Left"] = node.GetAttribute("left") + "px";
                    t.Style["Position"] = "absolute";

                    // The button is added whatever bAllowChange is. Only its script and server
                    // handler differ.
                    ctlParent.Controls.Add(t);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        t.Focus();
                    }
                }
                else if (node.Name == "sys_button4")
                {
                    // sys_button4 follows the same pattern as sys_button1, with its own Click
                    // handler.
                    ImageButton t = new ImageButton();
                    t.ID = "imgbtn" + node.Name;
                    t.ImageUrl = node.GetAttribute("image");

                    if (bAllowChange)
                    {
                        // Unlike sys_button1, no disabling script runs before the postback here.
                        t.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        // As with the first button, the handler fires only if this control is
                        // rebuilt with the same ID during the postback.
                        t.Click += new ImageClickEventHandler(sys_button4_Click);
                    }
                    else
                    {
                        // This branch does not return false, unlike the other buttons, so the
                        // image button's normal submit still follows CheckAllowed.
                        t.OnClientClick = "CheckAllowed(this);";
                    }

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    t.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    t.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    t.Style["cursor"] = "hand";
                    t.Style["Top"] = node.GetAttribute("top") + "px";
                    t.Style["Left"] = node.GetAttribute("left") + "px";
                    t.Style["Position"] = "absolute";

                    ctlParent.Controls.Add(t);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        t.Focus();
                    }
                }
                else if (node.Name == "sys_button2")
                {
                    // The back button is a plain link, so it needs no postback and no server
                    // handler.
                    HyperLink t = new HyperLink();
                    // The back button is a plain link to the list page. It always works, whatever
                    // bAllowChange is.
                    t.NavigateUrl = GetListURL();
                    // The link shows only its image, and it sets no text.
                    t.ImageUrl = node.GetAttribute("image");
                    t.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    t.Style["cursor"] = "hand";
                    t.Style["Top"] = node.GetAttribute("top") + "px";
                    t.Style["Left"] = node.GetAttribute("left") + "px";
                    t.Style["Position"] = "absolute";

                    // The back link also skips the ontab and hide checks made above only when
                    // those flags are set. Otherwise it is added like any other button.
                    ctlParent.Controls.Add(t);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        t.Focus();
                    }
                }
                else if (node.Name == "sys_button6")
                {
                    // Attachments
                    string strAppendUserAttach = SysDA.GetSettingValue("appenduserattach", Application);
                    // The attachment button exists only when end-user attachments are turned on
                    // with the setting "true".
                    if (strAppendUserAttach != "true")
                        continue;

                    // Any setting value other than "true", an empty one included, has already left
                    // through continue, so the attachment count is queried only when the feature
                    // is on.
                    string strAttImage = node.GetAttribute("image");
                    // ViewState["sys_request_id"] must be set here, or ToString throws.
                    int nAttach = RequestDA.GetReqAttchCnt(ViewState["sys_request_id"].ToString());

                    // The has-items image is used only when at least one attachment exists and the
                    // layout gives a hasitemsimage.
                    if(nAttach>0)
                        if (node.GetAttribute("hasitemsimage") != "")
                        {
                            strAttImage = node.GetAttribute("hasitemsimage");
                        }

                    // The image chosen above, default or has-items, becomes the button image.
                    ImageButton t = new ImageButton();
                    t.ID = "imgbtn" + node.Name;
                    t.ImageUrl = strAttImage;

                    if (bAllowChange)
                    {
                        t.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        // The attachment button posts back to sys_button6_Click when changes are
                        // allowed.
                        t.Click += new ImageClickEventHandler(sys_button6_Click);
                    }
                    else
                    {
                        // The request ID is URL-encoded for the query string and then
                        // JavaScript-encoded because it sits inside a single-quoted script string.
                        t.OnClientClick = "CheckAllowed(this);document.location='ReqAttach.aspx?sys_request_id=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Convert.ToString(ViewState["sys_request_id"]))) + "'; return false;";
                    }

                    // The count is added to the tooltip, for example "Attachments (3 items)".
                    t.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nAttach.ToString() + " items)";
                    t.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nAttach.ToString() + " items)";
                    t.Style["cursor"] = "hand";
                    t.Style["Top"] = node.GetAttribute("top") + "px";
                    t.Style["Left"] = node.GetAttribute("left") + "px";
                    t.Style["Position"] = "absolute";
                    // Under the form generator the button is not added. Setting its tab order and
                    // focus after that has no visible effect.
                    if (strFormGenerator != "1")
                    {
                        // Under the form generator the button is built and configured but left out
                        // of phCtrls.
                        ctlParent.Controls.Add(t);
                    }

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        t.Focus();
                    }
                }
                else if (node.Name == "sys_button7")
                {
                    // This is read before the branch so that it is available for the comment page
                    // link below.
                    strCommentHtml = node.GetAttribute("commenthtmleditor");

                    // Write comments in the comment section
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") == "true")
                    {
                        // Inline comments need a saved request. For a new request with an empty ID
                        // this button adds nothing at all, and ViewState["sys_request_id"] must
                        // still be non-null for ToString.
                        if (ViewState["sys_request_id"].ToString() != "")
                        {
                            // The control InlineComments returns goes straight into phCtrls. This
                            // path builds no image button and does not check bAllowChange.
                            ctlParent.Controls.Add(FormPageBR.InlineComments(node, "EReqComment.aspx", "EReqInfo.aspx", "sys_request_id", ViewState["sys_request_id"].ToString(), Session));
                        }
                    }
                    else
                    {
                        // Attached notes
                        string strAttImage = node.GetAttribute("image");
                        // Both counts stay 0 for a new request, so the tooltip then reads "(0
                        // items)" and the default image is used.
                        int nComment = 0, nCommentRead = 0;
                        if (ViewState["sys_request_id"].ToString() != "")
                        {
                            // The comment count is by request, while the read count below is by
                            // request and the user in the session.
                            nComment = RequestDA.GetCommentCntByReqId(ViewState["sys_request_id"].ToString());
                            // Session["User"] must be set whenever a request ID exists, or
                            // ToString throws.
                            nCommentRead = RequestDA.GetCommentReadCntByUserReqId(ViewState["sys_request_id"].ToString(), Session["User"].ToString());
                            // Affects items tab and follow ups tab
                            if (nComment > 0)
                            {
                                // More comments than the user has read selects the unread image.
                                // If every comment has been read, the has-items image is used
                                // instead. With no comments, or for a new request, the default
                                // image stays.
                                if (nComment > nCommentRead) // There are unread text messages
                                {
                                    // An empty buttonhasunreaditemsimg keeps the default image
                                    // even when there are unread comments.
                                    if (node.GetAttribute("buttonhasunreaditemsimg") != "")
                                    {
                                        strAttImage= node.GetAttribute("buttonhasunreaditemsimg");
                                    }
                                }
                                else // There are no unread messages so show have items icon
                                {
                                    // An empty hasitemsimage keeps the default image even when all
                                    // comments are read.
                                    if (node.GetAttribute("hasitemsimage") != "")
                                    {
                                        strAttImage = node.GetAttribute("hasitemsimage");
                                    }
                                }
                            }
                        }
                        ImageButton t = new ImageButton();
                        t.ID = "imgbtn" + node.Name;
                        t.ImageUrl = strAttImage;

                        if (bAllowChange)
                        {
                            // The comments button posts back to sys_button7_Click when changes are
                            // allowed.
                            t.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            t.Click += new ImageClickEventHandler(sys_button7_Click);
                        }
                        else
                        {
                            // Both query values are URL-encoded and then JavaScript-encoded for
                            // the single-quoted script string.
                            t.OnClientClick = "CheckAllowed(this);document.location='EReqComment.aspx?CommentHTML=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(strCommentHtml)) + "&sys_request_id=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Convert.ToString(ViewState["sys_request_id"]))) + "'; return false;";
                        }

                        // The tooltip counts all comments, not only unread ones. For example, 5
                        // comments of which 3 are read still show "(5 items)".
                        t.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nComment.ToString() + " items)";
                        t.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nComment.ToString() + " items)";
                        t.Style["cursor"] = "hand";
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        // Unlike the attachment button, the comments button is added even under
                        // the form generator.
                        ctlParent.Controls.Add(t);

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                }
            }
            else
            {
                // Fields
                if (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    // these two fields are on the Ontab window - don't create them here.
                    if (node.InnerText == "sys_problemdesc" || node.InnerText == "sys_solutiondesc")
                    {
                        string ontab = LayUtil.GetAttribute(node, "ontab");
                        if (ontab == "true")
                            continue;
                    }

                    // The request ID gets a text box that is neither registered in the client
                    // arrays nor editable.
                    if (node.InnerText == "sys_request_id")
                    {
                        TextBox t = new TextBox();
                        // The box shows whatever GetValue returned for the request ID.
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        // A missing or non-numeric width uses LayUtil.TextDefWidth, as for the
                        // other text boxes.
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        // A disabled input is not submitted by the browser, so this box never
                        // posts the request ID back.
                        t.Enabled = false;  // Request ID is not editable

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        // A numeric height makes even this read-only ID box multi-line.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        // Under the form generator the box is built but not added to phCtrls.
                        if (strFormGenerator != "1")
                        {
                            ctlParent.Controls.Add(t);
                        }
                        // The length limit is applied even when the box was not added under the
                        // form generator.
                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        // The tab index is applied a second time here, from the same attribute.
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (node.InnerText == "sys_requestdate")
                    {
                        // Date
                        string width = node.GetAttribute("width");
                        // A missing or non-numeric width uses LayUtil.DatePickerDefWidth.
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DatePickerDefWidth;

                        // Like the other date pickers, the request date picker gets no client
                        // array entry.
                        WebDatePicker t = new WebDatePicker();
                        t.Width = new Unit(width + "px");
                        t.ID = "datepicker" + node.Name;
                        // The request date can never be cleared.
                        t.Nullable = false;
                        // Both formats start as "g". The display format may be replaced just below
                        // when local time is on.
                        t.DisplayModeFormat = "g";
                        t.EditModeFormat = "g";
                        t.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseOver;


                        // Culture
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true") // APPLOCALTIME
                        {
                            // With local time on, the display format becomes the user's culture
                            // string from the session. The edit format stays "g".
                            t.DisplayModeFormat = Session["strculture"].ToString();
                        }


                        // Font, colour and position come from the layout as for the other pickers.
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";
                        t.CalendarAnimation.SlideOpenDirection = SlideDirection.BottomRight;

                        // The stored value must be a date in the current culture. With
                        // applocaltime on it is converted, shifted, written back as a string and
                        // then parsed again.
                        if (strCtrlValue != "")
                        {
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true") // APPLOCALTIME
                            {
                                // Convert.ToDateTime throws for a value that is not a date in the
                                // current culture, before any shift is applied.
                                DateTime xdate = Convert.ToDateTime(strCtrlValue);
                                // Session["UtcTimeset"] is an offset in minutes. Convert.ToInt32
                                // accepts signs, so "-300" turns 10:00 into 05:00, and "+0" is
                                // skipped.
                                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                                {
                                    // A string offset in the session must be a whole number, or
                                    // Convert.ToInt32 throws. For example, "60" moves 09:00 to
                                    // 10:00.
                                    xdate = xdate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                                }
                                // The shifted date goes back to a string in the current culture
                                // and is parsed again below, so both steps must use the same
                                // culture.
                                strCtrlValue = Convert.ToString(xdate);
                            }
                            DateTime dt;
                            // When applocaltime is off, the stored string is parsed directly with
                            // no offset.
                            dt = DateTime.Parse(strCtrlValue);
                            t.Value = dt;
                        }
                        else
                        {
                            DateTime dt;

                            // The setting is read again here rather than reused from the lookups
                            // above.
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true") // APPLOCALTIME
                            {
                                // For a new request the default is the server time shifted by the
                                // user's offset. The session value must convert to an int here,
                                // because this path has no "+0" or null guard.
                                dt = (DateTime.Now).AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }
                            else
                            {
                                // Without applocaltime the default is plain server time with no
                                // offset.
                                dt = DateTime.Now;
                            }


                            t.Value = dt;

                        }
                        // The tab index is set before the decision whether to add the picker.
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        // Under the form generator the picker is left out. The ReadOnly and Focus
                        // settings that follow then act on a control that never renders.
                        if (strFormGenerator != "1")
                        {
                            ctlParent.Controls.Add(t);
                        }
                    
                        // Any non-empty value of this setting makes the date read-only, including
                        // values such as "false".
                        if (SysDA.GetSettingValue("appallowreqdatechanges", Application) != "")
                        {
                            // A read-only picker still shows its value but cannot be changed by
                            // the user.
                            t.ReadOnly = true;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (node.InnerText == "sys_requestclosedate")
                    {
                        // Date
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DatePickerDefWidth;
                        // Unlike the request date, the close date is added even under the form
                        // generator. It also ignores applocaltime entirely.
                        WebDatePicker t = new WebDatePicker();
                        t.Width = new Unit(width + "px");
                        t.ID = "datepicker" + node.Name;
                        // The close date is not nullable, so an empty value shows the current time
                        // rather than a blank.
                        t.Nullable = false;
                        t.DisplayModeFormat = "g";
                        t.EditModeFormat = "g";
                        t.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseOver;
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";
                        t.CalendarAnimation.SlideOpenDirection = SlideDirection.BottomRight;

                        // A stored close date is parsed in the current culture. An empty one shows
                        // the current server time instead of a blank.
                        if (strCtrlValue != "")
                        {
                            DateTime dt;
                            dt = DateTime.Parse(strCtrlValue);
                            t.Value = dt;
                        }
                        else
                        {
                            DateTime dt = DateTime.Now;
                            t.Value = dt;
                        }

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        // The close date picker is added unconditionally and, like the others,
                        // gets no client array entry.
                        ctlParent.Controls.Add(t);

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (node.InnerText == "sys_eusername")
                    {
                        TextBox t = new TextBox();
                        // The box shows the stored end-user name, while the attachment count below
                        // uses the hidden field.
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // The end-user name is read-only and is still registered for the client
                        // arrays.
                        t.ReadOnly = true;
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }
                        // The box joins the tree before its ClientID is used in the script and in
                        // the attachment link.
                        ctlParent.Controls.Add(t);
                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        // Attachments
                        // Allow end user to attach documents
                        Session["docstatus"] = "";
                        // Session["docstatus"] is reset to "" each time this field is built, and
                        // set to "DocStatusOpen" only when the setting is "true". The site branch
                        // writes the same key, so whichever of the two fields is built later
                        // decides the final value.
                        if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                        {
                            Session["docstatus"] = "DocStatusOpen";
                            // Attachments
                            int nAttach = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                            // strAttImage always starts empty here, so the attachment count alone
                            // picks the icon. For example, 2 attachments give the has-items icon
                            // and 0 gives the plain icon.
                            string strAttImage = "";
                            if (nAttach >0)
                            {
                                if(strAttImage=="")
                                    strAttImage = "Application_Images/16x16/attachhasitems_icon_16px.png";
                            }
                            else
                            {
                                if (strAttImage == "")
                                    strAttImage = "Application_Images/16x16/attach_icon_16px.png"; 
                            }

                            HyperLink h = new HyperLink();
                            // This session flag is set only when the attachment link is built.
                            Session["EuserDocAttach"] = "EuserDocument";
                            // The link calls the client function enduserattachment with the name
                            // box's client ID. That ID is final because the box was added above.
                            h.NavigateUrl = "javascript:enduserattachment('" + t.ClientID + "');";
                            h.ImageUrl = strAttImage; ;
                            // The tooltip is the application's end-user term plus " Documents". A
                            // null term gives just " Documents".
                            h.ToolTip = Application["appenduserterm"] + " Documents";
                            // The "seleuser" suffix keeps this ID apart from the site branch's
                            // link, which is "h2" plus the element name alone.
                            h.ID = "h2" + node.Name + "seleuser";

                            h.Style["Top"] = node.GetAttribute("top") + "px";
                            // The icon sits just right of the box: left + width + PixelSpace. For
                            // example, left 100 and width 200 give 300 + PixelSpace. The left
                            // attribute must be an integer, or int.Parse throws.
                            int width2 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString());
                            h.Style["Left"] = width2 + "px";
                            h.Style["Position"] = "absolute";
                            ctlParent.Controls.Add(h);
                        }
                    }
                    else if (node.InnerText == "sys_asset_id")
                    {
                        TextBox t = new TextBox();
                        // The asset box is editable, unlike most sys_ boxes, and still registered
                        // in the client arrays.
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        // The tab index is applied only for a numeric attribute.
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        // The box is added before ClientID is read for the script and the picker
                        // links.
                        ctlParent.Controls.Add(t);
                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }


                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        // Only "true" shows the select-asset link. With any other value the asset
                        // box has no picker and no quick-info link, since the quick-info check
                        // sits inside this branch.
                        if (SysDA.GetSettingValue("appawenabled", Application) == "true") // ACTIVEWIN
                        {
                            HyperLink h = new HyperLink();
                            // selectawasset receives the asset box's client ID.
                            h.NavigateUrl = "javascript:selectawasset('" + t.ClientID + "')";
                            h.ImageUrl = "Application_Images/16x16/select_16px.png";
                            h.ToolTip = "Select Asset";
                            // The select-asset link gets its own ID suffix so it does not clash
                            // with the quick-info link below, which uses "hl" plus the node name.
                            h.ID = "hl" + node.Name + "selasset";

                            h.Style["Top"] = node.GetAttribute("top") + "px";
                            // The icon sits at left + width + PixelSpace, where width is the same
                            // string used for the box. A non-numeric layout width therefore enters
                            // this sum as TextDefWidth.
                            int width2 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString());
                            h.Style["Left"] = width2 + "px";
                            h.Style["Position"] = "absolute";


                            ctlParent.Controls.Add(h);

                            // Add asset information
                            if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
                            {
                                // The same HyperLink variable is reused for the second link once
                                // the first has been added.
                                h = new HyperLink();
                                h.NavigateUrl = "javascript:quickinfoasset(\'" + t.ClientID + "\')";
                                h.ImageUrl = "Application_Images/16x16/Info_16px.png";
                                h.ToolTip = "Quick Info on Asset";
                                h.ID = "hl" + node.Name;
                                h.Style["Top"] = node.GetAttribute("top") + "px";
                                // The info icon sits one small icon and one more gap to the right
                                // of the select icon: left + width + 2×PixelSpace + SmallIconSize.
                                int width3 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString());
                                h.Style["Left"] = width3 + "px";
                                h.Style["Position"] = "absolute";
                                ctlParent.Controls.Add(h);
                            }
                        }
                    }
                    else if (node.InnerText == "sys_asset_location")
                    {
                        TextBox t = new TextBox();
                        // The asset location box is editable and is registered in the client
                        // arrays after its tab order and focus are set.
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        ctlParent.Controls.Add(t);
                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        // As for the asset ID, the select link needs the setting to be exactly
                        // "true".
                        if (SysDA.GetSettingValue("appawenabled", Application) == "true") // ACTIVEWIN
                        {
                            HyperLink h = new HyperLink();
                            h.NavigateUrl = "javascript:selectawassetlocation('" + t.ClientID + "')";
                            h.ImageUrl = "Application_Images/16x16/select_16px.png";
                            h.ToolTip = "Select Asset";
                            // This branch has no quick-info link, so the plain "hl" plus element
                            // name ID is free for the select link.
                            h.ID = "hl" + node.Name;

                            h.Style["Top"] = node.GetAttribute("top") + "px";
                            // With left 50 and width 150, the icon sits at 200 + PixelSpace.
                            int width2 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString());
                            h.Style["Left"] = width2 + "px";
                            h.Style["Position"] = "absolute";

                            ctlParent.Controls.Add(h);
                        }
                    }
                    else if (node.InnerText == "sys_requesttype_id")
                    {
                        // The request type is shown in one of three ways. The first two apply when
                        // end-user request types are not turned on with "true". With a single
                        // request type control, a read-only text box gets a picker link. Otherwise
                        // each node becomes one cascading drop-down. When the setting is on, only
                        // the first node becomes a parent-level drop-down.
                        if (SysDA.GetSettingValue("appenduserreqType", Application) != "true")
                        {
                            // nReqTypeCtrlCnt is read as it stands. Exactly 1 gives the read-only
                            // box with a picker, and any other count gives one drop-down per node.
                            if (nReqTypeCtrlCnt == 1)
                            {
                                // if there is no postback and therefore no choice has been made yet the request type will currently be set to the default selfservice request type from the Advanced Layouting window. 
                                // if there is a postback we need to use the ID in the hidden text field.

                                TextBox t = new TextBox();
                                // The hidden field holds the latest choice made on the client. A
                                // postback must show that value, not the stored one.
                                if (!IsPostBack)
                                {
                                    t.Text = strCtrlValue;
                                    // ViewState["sys_request_id"]'s sibling key
                                    // ViewState["sys_requesttype_id"] is written only on first
                                    // load. Postbacks leave the saved value as it was.
                                    ViewState["sys_requesttype_id"] = strCtrlValue;
                                }
                                else
                                {
                                    t.Text = sys_requesttype_idH.Text;
                                }
                                t.ID = "text" + node.Name;
                                string width = node.GetAttribute("width");
                                if (!LayUtil.IsNumeric(width))
                                    width = LayUtil.TextDefWidth;
                                t.Width = new Unit(width + "px");
                                t.Font.Name = node.GetAttribute("font-family");
                                t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                                t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                                // The box is read-only, so a new request type has to come through
                                // the picker link rather than typing.
                                t.ReadOnly = true;
                                t.Style["Top"] = node.GetAttribute("top") + "px";
                                t.Style["Left"] = node.GetAttribute("left") + "px";
                                t.Style["Position"] = "absolute";

                                string strHeight = node.GetAttribute("height");
                                if (LayUtil.IsNumeric(strHeight))
                                {
                                    t.TextMode = TextBoxMode.MultiLine;
                                    t.Height = new Unit(strHeight + "px");
                                }

                                // The box is added before its ClientID goes into the script and
                                // the picker link.
                                ctlParent.Controls.Add(t);

                                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                                {
                                    t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                                }

                                if (node.GetAttribute("tabindex") == "1")
                                {
                                    t.Focus();
                                }

                                string strLength = htColSize[node.InnerText].ToString();
                                if (LayUtil.IsNumeric(strLength))
                                {
                                    try
                                    {
                                        t.MaxLength = int.Parse(strLength);
                                    }
                                    catch
                                    {
                                    }
                                }

                                sbTxt.Append("arrCtrlID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(node.InnerText);
                                sbTxt.Append("';");

                                sbTxt.Append("arrClientID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(t.ClientID);
                                sbTxt.Append("';");

                                sbTxt.Append("arrCtrlType[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append("TEXTBOX");
                                sbTxt.Append("';");

                                nLen++;

                                HyperLink h = new HyperLink();
                                // selectrequesttype receives the read-only box's client ID.
                                h.NavigateUrl = "javascript:selectrequesttype('" + t.ClientID + "');";
                                h.ImageUrl = "Application_Images/16x16/select_16px.png";
                                h.ToolTip = "Select " + Application["apprequesttypeterm"];
                                h.ID = "hl" + node.Name;

                                h.Style["Top"] = node.GetAttribute("top") + "px";
                                // The icon sits at left + width + PixelSpace. For example, left
                                // 120 and width 180 give 300 + PixelSpace.
                                int width2 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString());
                                h.Style["Left"] = width2 + "px";
                                h.Style["Position"] = "absolute";

                                ctlParent.Controls.Add(h);
                            }
                            else
                            {
                                // Each node on this path becomes one level of a cascading set of
                                // drop-downs.
                                WebDropDown t = new WebDropDown();
                                // nCount is part of the ID so that several request type drop-downs
                                // on one form get distinct IDs.
                                t.ID = "dd" + node.InnerText + nCount;
                                // strCtrlArray collects the element names of the drop-downs
                                // created, each one prefixed with "/".
                                strCtrlArray = strCtrlArray + "/" + node.Name;
 
                                // On a postback the stored value is replaced by the hidden field,
                                // so SetDDReqType works from the latest client choice.
                                if (!IsPostBack)
                                {
                                    ViewState["sys_requesttype_id"] = strCtrlValue;
                                }
                                else
                                {
                                    strCtrlValue = sys_requesttype_idH.Text;
                                }


                                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                                {
                                    t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                                }

                                // A missing or non-numeric width uses LayUtil.DDDefWidth.
                                string width = node.GetAttribute("width");
                                if (!LayUtil.IsNumeric(width))
                                    width = LayUtil.DDDefWidth;
                                t.Width = new Unit(width + "px");

                                style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                                t.Style["Top"] = node.GetAttribute("top") + "px";
                                t.Style["Left"] = node.GetAttribute("left") + "px";
                                t.Style["Position"] = "absolute";

                                string strIndex = "20000";
                                string strTop = node.GetAttribute("top");
                                int nTop = 0;
                                if (Int32.TryParse(strTop, out nTop))
                                {
                                    // The z-index follows the same rule as the other drop-downs,
                                    // for example top 240 gives 19760.
                                    strIndex = (20000 - nTop).ToString();
                                }

                                t.Style["Z-Index"] = strIndex;

                                t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                                t.DropDownContainerHeight = new Unit("0px");

                                t.Font.Name = node.GetAttribute("font-family");
                                t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                                t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                                // The level number is written as an Index attribute. It is the
                                // same value passed to SetDDReqType just below.
                                t.Attributes["Index"] = nCount.ToString();

                                // SetDDReqType fills this level using the current nCount. The
                                // count then moves on, so the next drop-down gets the next level.
                                SetDDReqType(t, strCtrlValue, nCount);
                                // The increment happens after SetDDReqType, so the current
                                // drop-down is filled for its own level before the count moves on.
                                nCount++;
                                t.ValueChanged += new DropDownValueChangedEventHandler(
                                    ReqTypeSel_ValueChanged);
                                // AutoPostBack makes each change post back, so
                                // ReqTypeSel_ValueChanged can refill the levels that depend on it.
                                t.AutoPostBack = true;

                                int nCount1 = 0;
                                // The item count is taken before the control joins the tree,
                                // because adding it can append the items a second time.
                                nCount1 = t.Items.Count;        // First check how many items we have before the control is added.

                                // Adding the control to the tree is the step after which duplicate
                                // items can appear.
                                ctlParent.Controls.Add(t);  // does not normally apply events until added to the control. 

                                // x is the count after adding, and y stays at the original count
                                // as the index of the first surplus item.
                                int x = t.Items.Count;
                                int y = nCount1;

                                // Everything past the original count is removed. For example, 5
                                // items before and 10 after leaves items 0 to 4. If there were no
                                // items before, nothing is removed.
                                if ((x > nCount1) && (nCount1 != 0))    // Remove any duplicate items added when the control was added to the page.
                                {
                                    int i = x;
                                    // Each pass removes the item at index y and rereads the count,
                                    // so the loop stops once the count falls back to y.
                                    while (y < i)
                                    {
                                        t.Items.RemoveAt(y);
                                        i = t.Items.Count;
                                    }
                                }

                                // The drop-down registers as "DD", and its client ID reflects its
                                // place under phCtrls.
                                sbTxt.Append("arrCtrlID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(node.InnerText);
                                sbTxt.Append("';");

                                sbTxt.Append("arrClientID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(t.ClientID);
                                sbTxt.Append("';");

                                sbTxt.Append("arrCtrlType[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append("DD");
                                sbTxt.Append("';");

                                nLen++;

                                if (node.GetAttribute("tabindex") == "1")
                                {
                                    t.Focus();
                                }
                            }
                        }
                        else
                        {
                            // ctrCount keeps counting across nodes, so only the first request type
                            // node builds the parent drop-down. Later ones create nothing.
                            ctrCount = ctrCount + 1;
                            // This path fills the drop-down with SetDDReqTypeParent, and no level
                            // number is passed to it.
                            if (ctrCount == 1)
                            {
                                WebDropDown t = new WebDropDown();
                                // nCount is not advanced on this path, so the ID and Index use its
                                // current value.
                                t.ID = "dd" + node.InnerText + nCount;
                                strCtrlArray = strCtrlArray + "/" + node.Name;
                                // As on the multi-level path, ViewState is set only on first load,
                                // and the hidden field takes over on a postback.
                                if (!IsPostBack)
                                {
                                    ViewState["sys_requesttype_id"] = strCtrlValue;
                                }
                                else
                                {
                                    strCtrlValue = sys_requesttype_idH.Text;
                                }
                                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                                {
                                    t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                                }

                                string width = node.GetAttribute("width");
                                if (!LayUtil.IsNumeric(width))
                                    width = LayUtil.DDDefWidth;
                                t.Width = new Unit(width + "px");

                                style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                                t.Style["Top"] = node.GetAttribute("top") + "px";
                                t.Style["Left"] = node.GetAttribute("left") + "px";
                                t.Style["Position"] = "absolute";

                                string strIndex = "20000";
                                string strTop = node.GetAttribute("top");
                                int nTop = 0;
                                if (Int32.TryParse(strTop, out nTop))
                                {
                                    strIndex = (20000 - nTop).ToString();
                                }

                                t.Style["Z-Index"] = strIndex;

                                t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                                t.DropDownContainerHeight = new Unit("0px");

                                t.Font.Name = node.GetAttribute("font-family");
                                t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                                t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                                t.Attributes["Index"] = nCount.ToString();

                                // The parent drop-down is filled before its handler is attached
                                // and before it joins the tree.
                                SetDDReqTypeParent(t, strCtrlValue);
                                t.ValueChanged += new DropDownValueChangedEventHandler(
                                    ReqTypeSel_ValueChanged);
                                t.AutoPostBack = true;

                                // No surplus-item cleanup follows on this path.
                                ctlParent.Controls.Add(t);

                                sbTxt.Append("arrCtrlID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(node.InnerText);
                                sbTxt.Append("';");

                                sbTxt.Append("arrClientID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(t.ClientID);
                                sbTxt.Append("';");

                                sbTxt.Append("arrCtrlType[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append("DD");
                                sbTxt.Append("';");

                                nLen++;

                                if (node.GetAttribute("tabindex") == "1")
                                {
                                    t.Focus();
                                }
                            }
                        }
                    }
                    else if (node.InnerText == "sys_siteid")
                    {
                        TextBox t = new TextBox();
                        // The site box reads the hidden field rather than the stored value, so a
                        // site picked on the client survives a postback.
                        t.Text = sys_siteidH.Text;
                        // The ID is "text" plus the element name, while the two links below use
                        // "hl…selsite" and "h2" plus the element name.
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // The site box is read-only, so the site changes through the picker link.
                        t.ReadOnly = true;
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        ctlParent.Controls.Add(t);

                        // The tab index is set after the box joins the tree.
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }

                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        HyperLink h = new HyperLink();
                        // selectsite receives the site box's client ID.
                        h.NavigateUrl = "javascript:selectsite('" + t.ClientID + "');";
                        h.ImageUrl = "Application_Images/16x16/select_16px.png";
                        h.ToolTip = "Select " + Application["appsiteterm"];
                        h.ID = "hl" + node.Name + "selsite";

                        h.Style["Top"] = node.GetAttribute("top") + "px";
                        // The select icon sits at left + width + PixelSpace, as for the other
                        // pickers.
                        int width2 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString());
                        h.Style["Left"] = width2 + "px";
                        h.Style["Position"] = "absolute";
                        ctlParent.Controls.Add(h);
                        Session["docstatus"] = "";
                        // Only "true" builds the site attachment link. Either way the docstatus
                        // key has just been reset.
                        if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                        {
                            Session["docstatus"] = "DocStatusOpen";
                            // Attachments
                            int nAttach = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                            // The site attachment count also uses the end-user name in
                            // sys_eusernameH, the same lookup as the end-user link.
                            string strAttImage = "";
                            if (nAttach >0)
                            {
                                if(strAttImage=="")
                                    strAttImage = "Application_Images/16x16/attachhasitems_icon_16px.png";
                            }
                            else
                            {
                                if (strAttImage == "")
                                    strAttImage = "Application_Images/16x16/attach_icon_16px.png";
                            }
                            // This session flag is set only when the site attachment link is
                            // built.
                            Session["SiteDocAttach"] = "SiteDocument";
                            HyperLink h3 = new HyperLink();
                            // siteattachment receives the site box's client ID.
                            h3.NavigateUrl = "javascript:siteattachment('" + t.ClientID + "');";
                            h3.ImageUrl = strAttImage; ;
                            // A null site term gives a tooltip of just " Documents".
                            h3.ToolTip = Application["appsiteterm"] + " Documents";
                            h3.ID = "h2" + node.Name;
                            // The session keeps the link's ID under attachID.
                            Session["attachID"] = h3.ID;

                            h3.Style["Top"] = node.GetAttribute("top") + "px";
                            // The site attachment icon is shifted a further 45 pixels to clear the
                            // select icon. For example, left 100 and width 200 give 345 +
                            // PixelSpace.
                            int width3 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString()) + 45;
                            h3.Style["Left"] = width3 + "px";
                            h3.Style["Position"] = "absolute";
                            ctlParent.Controls.Add(h3);
                        }
                    }
                    else if (node.InnerText == "sys_solution_id")
                    {
                        // The solution field gets a read-only box with no picker link and no tab
                        // index. It is still registered in the client arrays.
                        TextBox t = new TextBox();
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        t.ReadOnly = true;
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        // The box is added before its ClientID is read for the script.
                        ctlParent.Controls.Add(t);
                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;
                    }
                    else if (node.InnerText == "sys_assignedto")
                    {
                        // The assigned-to field gets a read-only box, a tab index from the layout
                        // and a user picker link.
                        TextBox t = new TextBox();
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        t.ReadOnly = true;
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        ctlParent.Controls.Add(t);

                        // The tab index is applied after the box joins the tree.
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }

                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        // Technician selection
                        HyperLink h = new HyperLink();
                        // This picker passes 'yes' as its second argument to selectuser.
                        h.NavigateUrl = "javascript:selectuser('" + t.ClientID + "','yes');";
                        h.ImageUrl = "Application_Images/16x16/select_16px.png";
                        h.ToolTip = "Select " + Application["appuserterm"];
                        // The picker link's ID is "hl" plus the element name.
                        h.ID = "hl" + node.Name;

                        h.Style["Top"] = node.GetAttribute("top") + "px";
                        // For example, left 80 and width 200 put the picker at 280 + PixelSpace.
                        int width2 = Convert.ToInt32((int.Parse(node.GetAttribute("left")) + int.Parse(width) + LayUtil.PixelSpace).ToString());
                        h.Style["Left"] = width2 + "px";
                        h.Style["Position"] = "absolute";

                        ctlParent.Controls.Add(h);
                    }
                    else if (node.InnerText == "sys_ownedby")
                    {
                        // Owned-by, like the analyst group field below, becomes a read-only box
                        // with no picker link and no tab index.
                        TextBox t = new TextBox();
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        t.ReadOnly = true;
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        ctlParent.Controls.Add(t);
                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;
                    }
                    else if (node.InnerText == "sys_assignedtoanalgroup")
                    {
                        // The analyst group box shows the stored value, while its hidden field may
                        // be filled again after the loop.
                        TextBox t = new TextBox();
                        t.Text = strCtrlValue;
                        t.ID = "text" + node.Name;
                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.TextDefWidth;
                        t.Width = new Unit(width + "px");
                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        t.ReadOnly = true;
                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            t.TextMode = TextBoxMode.MultiLine;
                            t.Height = new Unit(strHeight + "px");
                        }

                        ctlParent.Controls.Add(t);

                        string strLength = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLength))
                        {
                            try
                            {
                                t.MaxLength = int.Parse(strLength);
                            }
                            catch
                            {
                            }
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;
                    }
                    else if (node.InnerText == "sys_requestpriority")
                    {
                        // The priority drop-down gets its font both on the control and through the
                        // style block.
                        WebDropDown t = new WebDropDown();
                        t.ID = "dd" + node.Name;

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DDDefWidth;
                        t.Width = new Unit(width + "px");

                        style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strIndex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            strIndex = (20000 - nTop).ToString();
                        }

                        t.Style["Z-Index"] = strIndex;

                        t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        t.DropDownContainerHeight = new Unit("0px");

                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        // SetDDPriority fills the list. A non-empty stored value is then selected
                        // explicitly.
                        SetDDPriority(t, strCtrlValue);

                        // A non-empty stored value is selected even if SetDDPriority already chose
                        // an item.
                        if (strCtrlValue != "")
                            t.SelectedValue = strCtrlValue;

                        // The drop-down is added before its ClientID goes into the script.
                        ctlParent.Controls.Add(t);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");

                        nLen++;

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (node.InnerText == "sys_blocksurvey")
                    {
                        // The survey flag uses a fixed two-item list instead of a data lookup.
                        WebDropDown t = new WebDropDown();

                        t.ID = "dd" + node.Name;

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DDDefWidth;
                        t.Width = new Unit(width + "px");

                        style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strIndex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            strIndex = (20000 - nTop).ToString();
                        }

                        t.Style["Z-Index"] = strIndex;

                        t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        t.DropDownContainerHeight = new Unit("0px");

                        t.Font.Name = node.GetAttribute("font-family");
                        t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        // The list is always exactly Off = "0" and On = "1".
                        DropDownItem item = new DropDownItem("Off", "0");
                        t.Items.Add(item);
                        item = new DropDownItem("On", "1");
                        t.Items.Add(item);

                        // Only "1" selects On. An empty or any other value shows Off.
                        if (strCtrlValue == "1")
                            t.SelectedValue = "1";
                        else
                            t.SelectedValue = "0";

                        // The drop-down is added after its selection is set.
                        ctlParent.Controls.Add(t);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");

                        nLen++;

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (node.InnerText == "sys_impact")
                    {
                        // Impact, urgency and IT service drop-downs get their font only through
                        // the style block, not on the control.
                        WebDropDown t = new WebDropDown();
                        t.ID = "dd" + node.Name;

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DDDefWidth;
                        t.Width = new Unit(width + "px");

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strIndex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            strIndex = (20000 - nTop).ToString();
                        }

                        t.Style["Z-Index"] = strIndex;

                        t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        t.DropDownContainerHeight = new Unit("0px");

                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                        // DropDownList mode limits the choice to the filled items.
                        t.DisplayMode = DropDownDisplayMode.DropDownList;

                        // SetDDImpact both fills the list and applies the stored value. No
                        // selection is set here.
                        SetDDImpact(t, strCtrlValue);

                        // The drop-down is added after SetDDImpact has filled and selected it.
                        ctlParent.Controls.Add(t);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");

                        nLen++;

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (node.InnerText == "sys_urgency")
                    {
                        WebDropDown t = new WebDropDown();
                        t.ID = "dd" + node.Name;

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DDDefWidth;
                        t.Width = new Unit(width + "px");

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strIndex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            strIndex = (20000 - nTop).ToString();
                        }

                        t.Style["Z-Index"] = strIndex;

                        t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        t.DropDownContainerHeight = new Unit("0px");

                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                        // As with impact, the user may only pick from the list.
                        t.DisplayMode = DropDownDisplayMode.DropDownList;

                        // SetDDUrgency both fills the list and applies the stored value.
                        SetDDUrgency(t, strCtrlValue);

                        // The drop-down is added after SetDDUrgency has filled and selected it.
                        ctlParent.Controls.Add(t);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");

                        nLen++;

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else if (node.InnerText == "sys_itservice")
                    {
                        WebDropDown t = new WebDropDown();
                        t.ID = "dd" + node.Name;

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        string width = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(width))
                            width = LayUtil.DDDefWidth;
                        t.Width = new Unit(width + "px");

                        t.Style["Top"] = node.GetAttribute("top") + "px";
                        t.Style["Left"] = node.GetAttribute("left") + "px";
                        t.Style["Position"] = "absolute";

                        string strIndex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            strIndex = (20000 - nTop).ToString();
                        }

                        t.Style["Z-Index"] = strIndex;

                        t.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        t.DropDownContainerHeight = new Unit("0px");

                        t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        style.Append(LayUtil.GetDropDownFontCss(t, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                        // As with impact, the user may only pick from the list.
                        t.DisplayMode = DropDownDisplayMode.DropDownList;

                        // SetDDITService both fills the list and applies the stored value.
                        SetDDITService(t, strCtrlValue);

                        // The drop-down is added after SetDDITService has filled and selected it.
                        ctlParent.Controls.Add(t);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(t.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");

                        nLen++;

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            t.Focus();
                        }
                    }
                    else
                    {
                        // Fields of any other name honour the htmleditor attribute, just like the
                        // generic "field" branch.
                        if (node.GetAttribute("htmleditor") == "true")
                        {
                            // HTML editor
                            RadEditor t = LayUtil.CreateHTMLEditor(this.Page, node);
                            // As in the generic field branch, the stored value becomes the editor
                            // content unchanged.
                            t.Content = strCtrlValue;

                            HtmlGenericControl g = new HtmlGenericControl("div");
                            g.Style["Top"] = node.GetAttribute("top") + "px";
                            g.Style["Left"] = node.GetAttribute("left") + "px";
                            g.Style["Position"] = "absolute";
                            g.Controls.Add(t);

                            ctlParent.Controls.Add(g);

                            t.OnClientCommandExecuting = "OnClientCommandExecuting";

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(node.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(t.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("HTML");
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlSize[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            // The same htColSize lookup as the generic editor branch supplies the
                            // size entry.
                            sbTxt.Append(htColSize[node.InnerText].ToString());
                            sbTxt.Append("';");

                            nLen++;

                            if (node.GetAttribute("tabindex") == "1")
                            {
                                t.Focus();
                            }
                        }
                        else
                        {
                            // Any other sys_ field becomes a plain editable text box. No
                            // GetFieldType check runs here, so date or decimal fields on this path
                            // get no special handling.
                            TextBox t = new TextBox();
                            t.Text = strCtrlValue;
                            t.ID = "text" + node.Name;

                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                t.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                            }

                            string width = node.GetAttribute("width");
                            if (!LayUtil.IsNumeric(width))
                                width = LayUtil.TextDefWidth;
                            t.Width = new Unit(width + "px");

                            t.Style["Top"] = node.GetAttribute("top") + "px";
                            t.Style["Left"] = node.GetAttribute("left") + "px";
                            t.Style["Position"] = "absolute";
                            t.Font.Name = node.GetAttribute("font-family");
                            t.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            t.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                            string strHeight = node.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                t.TextMode = TextBoxMode.MultiLine;
                                t.Height = new Unit(strHeight + "px");
                            }

                            // The box is added before its ClientID is read for the script.
                            ctlParent.Controls.Add(t);

                            string strLength = htColSize[node.InnerText].ToString();
                            if (LayUtil.IsNumeric(strLength))
                            {
                                try
                                {
                                    t.MaxLength = int.Parse(strLength);
                                }
                                catch
                                {
                                }
                            }

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(node.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(t.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");

                            nLen++;

                            if (node.GetAttribute("tabindex") == "1")
                            {
                                t.Focus();
                            }
                        }
                    }
                }
            }
        }

        // Create script variables, name of ctrls and value of ctrls
        sbTxt.Append("var ctrlno=");
        // ctrlno is the number of entries written to the parallel arrays, which is one past the
        // highest index.
        sbTxt.Append(nLen.ToString());
        // ctrlno ends the script, after every array entry has been written.
        sbTxt.Append(";");

        // The script replaces txtArray's text on each build, so the arrays match exactly the
        // controls made in this call.
        txtArray.Text = sbTxt.ToString();

        // Write style
        style.AppendLine("</style>");
        // StyleArea's HTML is replaced whole. With no drop-downs it holds an empty style element.
        StyleArea.InnerHtml = style.ToString();

        // When htCtrl has no entry for these fields, the hidden fields are filled from the stored
        // request so the values are still posted back.
        if (htCtrl["sys_assignedto"] == null)
        {
            // This runs on postbacks too. Whenever htCtrl lacks the key, a value posted in
            // sys_assignedtoH is overwritten with the stored one.
            sys_assignedtoH.Text = GetValue("sys_assignedto");
        }

        if (htCtrl["sys_assignedtoanalgroup"] == null)
        {
            // The analyst group hidden field follows the same rule as the assigned-to field just
            // above.
            sys_assignedtoanalgroupH.Text = GetValue("sys_assignedtoanalgroup");
        }

    }     
}
