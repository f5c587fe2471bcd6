/*
 * Builds the request-information form at runtime from the XML layout in xmlForm: one control per
 * child element of the root, each absolutely positioned inside the placeholder phCtrls. The
 * element name's prefix picks the kind of control (tab, label, read-only label, hyperlink, field,
 * image, button or sys_ field), and its inner text names the data column that GetValue reads.
 * Along the way two outputs are built. sbTxt is a JavaScript snippet of parallel arrays, indexed
 * by nLen, that maps column names to client IDs and control types, and it ends up in txtArray.
 * strCSS collects drop-down font rules, which end up in StyleArea. On first load, key values are
 * copied into hidden H text boxes, and later postbacks read them back. xmlForm, htCols, htColSize,
 * htStatus and ViewState["sys_request_id"] must be set before LoadCtrl runs.
 */
#region Using Directives

using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Xml;
using System.DirectoryServices;
using System.Xml.Serialization;
using Infragistics.Web.UI;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.WebUI;
using Telerik.Web.UI;

#endregion

public partial class Analyst_ReqInfo : System.Web.UI.Page
{

    #region Methods

    /// <summary>
    /// Recreates every dynamic control of the form. ASP.NET raises Click and ValueChanged events
    /// and restores posted values only for controls that exist again on the postback, so this runs
    /// on every request, not just the first. dsUser must hold at least one row in its first table.
    /// That row's sys_userallowproblem and sys_userallowchg must convert to int: Convert.ToInt32
    /// throws on DBNull or on non-numeric text before any control is built.
    /// </summary>
    private void LoadCtrl(DataSet dsUser)
    {
        // Local alias of the page placeholder; every control the loop creates is added to this one
        // container.
        Control phCtrls = this.phCtrls;
        // The script buffer is a field that is recreated here, so calling LoadCtrl again starts an
        // empty script instead of appending duplicate array entries to an old one.
        sbTxt = new System.Text.StringBuilder();
        // The four array declarations come first so that each later indexed assignment in the
        // snippet writes into an array that already exists when the browser runs it.
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen is the running index shared by all branches that register a control with the client
        // arrays. Each registration writes arrCtrlID, arrClientID and arrCtrlType at the current
        // value and then increments it, so indices run 0..n-1 with no gaps. For example, a phone
        // text box and then a priority drop-down give entries 0 and 1, leave nLen at 2, and
        // produce "var ctrlno=2;". arrCtrlSize is only filled at indices that belong to HTML
        // editors.
        nLen = 0;
        // Convert.ToString turns a missing session role into an empty string instead of throwing.
        // The value is used only by the sys_button15 and sys_button16 gates below, and its
        // comparison to "Administrator" is case-sensitive.
        string strRole = Convert.ToString(Session["Role"]);
        // A value of zero or less hides the sys_button15 button unless the role is exactly
        // "Administrator".
        int nAllowProblem = Convert.ToInt32(dsUser.Tables[0].Rows[0]["sys_userallowproblem"]);
        // A value of zero or less hides the sys_button16 button unless the role is exactly
        // "Administrator".
        int nAllowChange = Convert.ToInt32(dsUser.Tables[0].Rows[0]["sys_userallowchg"]);
        // Drop-down fonts are written as CSS rules into this buffer rather than set only on the
        // control. The buffer opens a style element here and is closed and published into
        // StyleArea after the loop.
        System.Text.StringBuilder strCSS = new System.Text.StringBuilder("<style type=\"text/css\">");
        // Counter for cascading request-type drop-downs. It starts at 1 and rises only in that
        // branch, so the first such drop-down gets suffix and level 1, the second gets 2, and so
        // on.
        int n2nd = 1;
        // The foreach variable is typed XmlElement, so each child node of the root is cast. A
        // comment node, or a whitespace text node kept by the loader, would throw
        // InvalidCastException here.
        foreach (XmlElement xElem1 in xmlForm.DocumentElement.ChildNodes)
        {
            // strVal is the stored value of the column named by the element's inner text. For
            // example, an element named field3 containing sys_phone yields GetValue("sys_phone").
            // Most branches show this value, and some replace it with a hidden-field value on
            // postback.
            string strVal = GetValue(xElem1.InnerText);
            // Only an editable request-date element is remembered. The readonlyfield variant is
            // excluded, so Session["dtRqDate"] holds the element name from which the date picker's
            // ID ("datepicker" + name) is built further down.
            if (xElem1.Name.Contains("readonlyfield") == false)
                if (xElem1.InnerText == "sys_requestdate")
                { Session["dtRqDate"] = xElem1.Name; };
            // This switch runs only on the first load and before the element's control is built.
            // It seeds hidden H text boxes with the stored values. On postbacks those hidden
            // fields keep whatever the client wrote into them, and the matching sys_ branches
            // below read them instead of strVal, which keeps a selection made in a popup across
            // round trips.
            if (IsPostBack == false)
                switch (xElem1.InnerText)
                {
                    case "sys_siteid":
                        // Both settings must be exactly "true". Then the site ID is turned into a
                        // site name and the company name is looked up from the same ID. Otherwise
                        // the raw site ID is stored, and sys_company_idH is left to its own case.
                        if ((SysDA.GetSettingValue("appcompanylevel", Application) == "true") && (SysDA.GetSettingValue("appdispcompanyseperately", Application) == "true"))
                        {
                            sys_siteidH.Text = UserDA.GetSiteNameFrmSiteId(strVal);
                            sys_company_idH.Text = UserDA.GetComNameFrmSiteId(strVal);
                        }
                        else
                            sys_siteidH.Text = strVal;
                        break;
                    // The remaining cases copy the stored value unchanged into the hidden field of
                    // the same column. Columns not listed here get no hidden field.
                    case "sys_company_id":
                        sys_company_idH.Text = strVal;
                        break;
                    case "sys_solution_id":
                        sys_solution_idH.Text = strVal;
                        break;
                    case "sys_requesttype_id":
                        sys_requesttype_idH.Text = strVal;
                        break;
                    case "sys_assignedto":
                        sys_assignedtoH.Text = strVal;
                        break;
                    case "sys_ownedby":
                        sys_ownedbyH.Text = strVal;
                        break;
                    case "sys_assignedtoanalgroup":
                        sys_assignedtoanalgroupH.Text = strVal;
                        break;
                    case "sys_requestparent_id":
                        sys_requestparent_idH.Text = strVal;
                        break;
                }


            // Tab element: builds one Infragistics WebTab with a resize extender and hands it to
            // AddTabs to fill its tabs.
            if (xElem1.Name == "tab")
            {
                // When tabs are switched off, the tab element is skipped entirely. No tab, no
                // extender and no AddTabs call happen, and textTabCIdH keeps its previous text.
                if (bShowTab == false)
                    continue;
                //Dynamically define Tab array
                Infragistics.Web.UI.LayoutControls.WebTab wtab1 = new Infragistics.Web.UI.LayoutControls.WebTab();
                // Tabs are cleared and view state is disabled because the tab is rebuilt from the
                // layout on every request. Its state does not need to survive in view state.
                wtab1.Tabs.Clear();
                wtab1.EnableViewState = false;
                string strTabW = xElem1.GetAttribute("width");
                string strTabH = xElem1.GetAttribute("height");
                // A numeric width is used in pixels and also kept as text in strTabWidth;
                // otherwise both fall back to 200. For example, width "640" gives a 640px tab and
                // strTabWidth "640", while width "" gives 200px and "200".
                if (LayUtil.IsNumeric(strTabW))
                {
                    wtab1.Width = new Unit(strTabW.ToString() + "px");
                    strTabWidth = strTabW;
                }
                else
                {
                    wtab1.Width = new Unit("200px");
                    strTabWidth = "200";
                }
                // A height that is not numeric falls back to 100px.
                if (LayUtil.IsNumeric(strTabH))
                {
                    wtab1.Height = new Unit(strTabH.ToString() + "px");
                }
                else
                {
                    wtab1.Height = new Unit("100px");
                }
                // strTabHeight is taken from the Unit's numeric value, not from the attribute, so
                // the fallback case also yields a number: "100px" gives Value 100, which prints as
                // "100".
                strTabHeight = wtab1.Height.Value.ToString();
                wtab1.ToolTip = xElem1.GetAttribute("caption");

                wtab1.Font.Name = xElem1.GetAttribute("font-family");
                // This attribute goes to FontUnit unchanged. Other branches append "px" to a
                // font-size attribute, so this one must already carry its unit, for example
                // "12px".
                wtab1.Font.Size = new FontUnit(xElem1.GetAttribute("font-sizepx"));
                wtab1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                wtab1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                wtab1.Style["Position"] = "absolute";
                wtab1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                // TabIndex is a short, so Int16.Parse throws OverflowException for a value beyond
                // 32767 if LayUtil.IsNumeric accepts it. The same holds for every tabindex parse
                // below.
                if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                    wtab1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                // The fixed ID "tabMain" is what the resize extender targets by name. A layout
                // with two tab elements would put two controls with this ID into the same
                // placeholder, which ASP.NET rejects when the page builds its control tree.
                wtab1.ID = "tabMain";
                wtab1.EnableOverlappingTabs = true;
                wtab1.TabMoving.Enabled = false;
                // The moved-event postback flag and the tab_TabItemsMoved handler are attached
                // each time the tab is rebuilt. A server event is only delivered to a handler
                // attached to the recreated control.
                wtab1.AutoPostBackFlags.TabMoved = AutoPostBackFlag.On;
                wtab1.TabItemsMoved += new TabItemsMovedEventHandler(tab_TabItemsMoved);
                // The resize extender finds the tab through TargetControlID and calls the page's
                // JavaScript functions myResizeFnc and myResizingFnc while and after the user
                // resizes it. The handle is styled through CSS class hand0.
                WebResizingExtender wre1 = new WebResizingExtender();
                wre1.TargetControlID = "tabMain";
                wre1.OnClientResize = "myResizeFnc";
                wre1.OnClientResizing = "myResizingFnc";
                wre1.HandleClass = "hand0";
                // The tab must be in the placeholder before ClientID is read, because ClientID
                // includes the naming containers above it.
                phCtrls.Controls.Add(wtab1);
                phCtrls.Controls.Add(wre1);
                // The tab's final client ID is stored in a hidden text box so that client script
                // can find the tab whose ID ASP.NET generated.
                textTabCIdH.Text = wtab1.ClientID;
                // AddTabs gets the tab only after it sits in the control tree, so any controls it
                // adds to the tab also get their final IDs.
                AddTabs(wtab1);
            }
            else if (xElem1.Name.Length >= 5 && xElem1.Name.Substring(0, 5).ToLower() == "label")
            {
                //Dynamically define label controll
                Label lb1 = new Label();
                // A plain label shows its own inner text, passed through RplTm, and not a data
                // value. Its strVal is read but not used here.
                lb1.Text = LayUtil.RplTm(Application, xElem1.InnerText);

                // The ID is "lb" plus the element name, so element names must be unique among
                // labels to avoid duplicate IDs.
                lb1.ID = "lb" + xElem1.Name;
                lb1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                lb1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                lb1.Style["Position"] = "absolute";
                lb1.Font.Name = xElem1.GetAttribute("font-family");
                // Font sizes here are given in the layout as bare numbers, and "px" is appended to
                // form the FontUnit string. For example, "11" becomes "11px".
                lb1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                lb1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                // Bold applies only when the attribute is exactly "true"; any other value leaves
                // the default weight.
                if (xElem1.GetAttribute("font-bold") == "true")
                    lb1.Font.Bold = true;
                phCtrls.Controls.Add(lb1);
                // Focus goes to any control whose tabindex is exactly "1". Each Focus call
                // replaces the page's earlier focus target, so if several elements carry "1", the
                // last one in layout order wins.
                if (xElem1.GetAttribute("tabindex") == "1")
                {
                    lb1.Focus();
                }
            }
            else if (xElem1.Name.Length >= 13 && xElem1.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                //Dynamically define readonly label controll
                Label lb1 = new Label();
                // A request status is shown by name. An existing request looks its code up in
                // htStatus, and a code with no entry there is shown as "Closed". A new request (no
                // request id in view state, or an empty one) shows nothing.
                if (xElem1.InnerText == "sys_requeststatus")
                {
                    if (ViewState["sys_request_id"] != null && ViewState["sys_request_id"].ToString() !="")
                    {
                        if (htStatus[strVal] != null)
                        {
                            lb1.Text = htStatus[strVal].ToString();
                        }
                        else
                        {
                            lb1.Text = "Closed";
                        }

                    }
                    else
                    {
                        lb1.Text = "";
                    }
                }
                else if (xElem1.InnerText == "sys_request_24mins"||xElem1.InnerText == "sys_request_hdmins")
                {
                    // Durations stored in minutes are formatted by RequestDA.Mins2Time, using the
                    // statsdurationdisplay setting to choose the presentation.
                    string sDurationDisplay = SysDA.GetSettingValue("statsdurationdisplay",Application);
                    lb1.Text = RequestDA.Mins2Time(strVal, sDurationDisplay);                    
                }
                else if (xElem1.InnerText == "sys_forename")
                {
                    // The forename column depends on which table the element is linked to. An
                    // end-user link reads euser_forename. A user link reads the alias for the
                    // linked role; for example, displaytable "user" with mastertablelink
                    // "sys_ownedby" reads "ownedby_forename". Any other combination reads
                    // sys_forename itself.
                    string strDTable = xElem1.GetAttribute("displaytable");
                    string strDTLink = xElem1.GetAttribute("displaytablelink");
                    string strMTLink = xElem1.GetAttribute("mastertablelink");
                    string strFld = xElem1.InnerText;
                    if (strDTable == "euser") strFld = "euser_forename";
                    if (strDTable == "user")
                    {
                        if (strMTLink == "sys_assignedto") strFld = "assignedto_forename";
                        if (strMTLink == "sys_ownedby") strFld = "ownedby_forename";
                        if (strMTLink == "sys_respondedby") strFld = "respondedby_forename";
                    }
                    lb1.Text = GetValue(strFld);
                }
                else if (xElem1.InnerText == "sys_surname")
                {
                    // Mirrors the forename mapping for surnames. For example, displaytable "user"
                    // with mastertablelink "sys_assignedto" reads "assignedto_surname", and
                    // displaytable "euser" reads "euser_surname".
                    string strDTable = xElem1.GetAttribute("displaytable");
                    string strDTLink = xElem1.GetAttribute("displaytablelink");
                    string strMTLink = xElem1.GetAttribute("mastertablelink");
                    string strFld = xElem1.InnerText;
                    if (strDTable == "euser") strFld = "euser_surname";
                    if (strDTable == "user")
                    {
                        if (strMTLink == "sys_assignedto") strFld = "assignedto_surname";
                        if (strMTLink == "sys_ownedby") strFld = "ownedby_surname";
                        if (strMTLink == "sys_respondedby") strFld = "respondedby_surname";
                    }
                    lb1.Text = GetValue(strFld);
                }
                else
                {
                    // Every other read-only column shows its stored value after RplTm processing.
                    lb1.Text = LayUtil.RplTm(Application, strVal);
                }
                lb1.ID = "lb" + xElem1.Name;
                lb1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                lb1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                lb1.Style["Position"] = "absolute";
                lb1.Font.Name = xElem1.GetAttribute("font-family");
                lb1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                lb1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                // The label is added before the session keys below are written, because ClientID
                // is only final once the control sits in its naming container.
                phCtrls.Controls.Add(lb1);
                // The client IDs of read-only contact and address labels are stored under fixed
                // session keys so that code outside this method can address those labels in the
                // browser. If two elements show the same column, the later one overwrites the key.
                if (xElem1.InnerText == "sys_surname")
                {
                    Session["SNctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_forename")
                {
                    Session["FNctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_eclient_id")
                {
                    Session["CLctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_phone")
                {
                    Session["PHctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_email")
                {
                    Session["EctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_mobile")
                {
                    Session["MctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_addstreet1")
                {
                    Session["S1ctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_addstreet2")
                {
                    Session["S2ctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_addsuburb")
                {
                    Session["SUctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_addstate")
                {
                    Session["StctrlID1"] = lb1.ClientID;
                }
                if (xElem1.InnerText == "sys_addpostcode")
                {
                    Session["PCctrlID1"] = lb1.ClientID;
                }
                if (xElem1.GetAttribute("tabindex") == "1")
                {
                    lb1.Focus();
                }
            }
            else if (xElem1.Name.Length >= 9 && xElem1.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                //Dynamically define hyperlink control
                HyperLink hl1 = new HyperLink();
                hl1.Target = xElem1.GetAttribute("target");
                // RplDataVal substitutes values from dsOldValue into the configured URL, so the
                // link can point at details of the current record.
                hl1.NavigateUrl = LayUtil.RplDataVal(xElem1.GetAttribute("url"), dsOldValue);
                // A non-empty image attribute turns the link into an image whose alt text becomes
                // the tooltip. In that case the inner text and font attributes are ignored;
                // otherwise the inner text is the link caption.
                if (xElem1.GetAttribute("image") != "")
                {
                    hl1.ImageUrl = xElem1.GetAttribute("image");
                    hl1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                }
                else
                {
                    hl1.Text = LayUtil.RplTm(Application, xElem1.InnerText);
                    hl1.Font.Name = xElem1.GetAttribute("font-family");
                    hl1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    hl1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                }
                // The ID is "hl" plus the element name. Read-only variants of the select-icon
                // links below use the same pattern, so an element name may not be reused between a
                // hyperlink element and a sys_ field.
                hl1.ID = "hl" + xElem1.Name;
                if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                    hl1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                hl1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                hl1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                hl1.Style["Position"] = "absolute";
                phCtrls.Controls.Add(hl1);
                if (xElem1.GetAttribute("tabindex") == "1")
                {
                    hl1.Focus();
                }
            }
            else if (xElem1.Name.Length >= 5 && xElem1.Name.Substring(0, 5).ToLower() == "field")
            {
                if (xElem1.Name.Length >= 6 && xElem1.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    //Dynamically define checkboject/dropdown control
                    Infragistics.Web.UI.ListControls.WebDropDown wdd1 = new Infragistics.Web.UI.ListControls.WebDropDown();
                    wdd1.ID = "dd" + xElem1.Name;
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wdd1.TabIndex=Int16.Parse(xElem1.GetAttribute("tabindex"));
                    string strW = xElem1.GetAttribute("width");
                    // A width that is not numeric falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DDDefWidth;
                    wdd1.Width = new Unit(strW + "px");
                    wdd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wdd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wdd1.Style["Position"] = "absolute";
                    // Drop-downs get a z-index of 20000 minus their top offset, so one placed
                    // higher on the form stacks above lower ones and its open list covers them.
                    // For example, top 150 gives 19850 and top 300 gives 19700. A top that is not
                    // an integer keeps 20000.
                    string strZIndex = "20000";
                    string y = xElem1.GetAttribute("top");
                    int zT = 0;
                    if (Int32.TryParse(y, out zT))
                    {
                        strZIndex = (20000 - zT).ToString();
                    }
                    wdd1.Style["Z-Index"] = strZIndex;
                    wdd1.DisplayMode = DropDownDisplayMode.DropDown;
                    // The container starts at zero height, up to the shared maximum, so the list
                    // area only takes the height its items need, up to LayUtil.DropDownMaxHeight.
                    wdd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd1.DropDownContainerHeight = new Unit("0px"); 
                    // The drop-down's font is applied as a CSS rule built by LayUtil for this
                    // control and collected in strCSS, instead of through the Font property used
                    // elsewhere.
                    strCSS.Append(LayUtil.GetDropDownFontCss(wdd1, xElem1.GetAttribute("font-family"), xElem1.GetAttribute("font-size") + "px"));
                    wdd1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    // chkdis is true unless userreq is exactly "true". It goes to SetDropDown
                    // together with the values list and the column name, and SetDropDown fills the
                    // items from them.
                    bool chkdis = false;
                    if (xElem1.GetAttribute("userreq") != "true")
                        chkdis = true;
                    SetDropDown(wdd1, xElem1.GetAttribute("values"), chkdis, xElem1.InnerText);
                    // An empty stored value leaves whatever selection SetDropDown made; otherwise
                    // the stored value is selected.
                    if (strVal != "")
                        wdd1.SelectedValue = strVal;
                    phCtrls.Controls.Add(wdd1);
                    // Registers the drop-down with the client arrays under its column name and
                    // type "DD", then moves nLen on. The same four-step pattern recurs for every
                    // registered control.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(wdd1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen += 1;
                    // Disabling happens after registration, so the client arrays still list a
                    // disabled drop-down.
                    if (UserReadOnly(xElem1))
                        wdd1.Enabled = false;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wdd1.Focus();
                    }
                }
                else
                {
                    //Dynamically define TextBox control
                    if (htCols[xElem1.InnerText] != null)
                    {
                        // strType is the column's type name from htCols. "DateTime" selects a date
                        // picker and "Decimal" triggers two-decimal formatting, while anything
                        // else is a plain text box.
                        string strType = htCols[xElem1.InnerText].ToString();
                        // The htmleditor attribute wins over the column type, so even a DateTime
                        // column marked as an HTML editor becomes a rich-text editor.
                        if (xElem1.GetAttribute("htmleditor") == "true")
                        {                            
                            RadEditor editor1 = LayUtil.CreateHTMLEditor(this.Page, xElem1);
                            // On an iPhone the Telerik editor is restricted to HTML mode.
                            if (IsiPhone())
                            {
                                editor1.EditModes = Telerik.Web.UI.EditModes.Html;
                            }
                            editor1.Content = strVal;
                            editor1.OnClientCommandExecuting = "OnClientCommandExecuting";
                            editor1.OnClientLoad = "OnClientLoad";
                            editor1.OnClientModeChange = "OnClientModeChange";
                            // The editor sits inside an absolutely positioned div, and the div
                            // carries the layout position.
                            HtmlGenericControl div1 = new HtmlGenericControl("div");
                            div1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            div1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                            div1.Style["Position"] = "absolute";
                            div1.Controls.Add(editor1);
                            phCtrls.Controls.Add(div1);
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(xElem1.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(editor1.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("HTML");
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlSize[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            // Only HTML editors record a size in arrCtrlSize, taken from
                            // htColSize. That table must have an entry for the column, since
                            // ToString on a missing entry throws NullReferenceException.
                            sbTxt.Append(htColSize[xElem1.InnerText].ToString());
                            sbTxt.Append("';");
                            nLen += 1;
                            // A read-only column disables the editor after it has been registered
                            // with the client arrays.
                            if (UserReadOnly(xElem1))
                                editor1.Enabled = false;
                            if (xElem1.GetAttribute("tabindex") == "1")
                            {
                                editor1.Focus();
                            }
                        }
                        else if (strType == "DateTime")
                        {
                            string strW = xElem1.GetAttribute("width");
                            // A width that is not numeric falls back to
                            // LayUtil.DatePickerDefWidth.
                            if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DatePickerDefWidth;
                            Infragistics.Web.UI.EditorControls.WebDatePicker wd1 = new Infragistics.Web.UI.EditorControls.WebDatePicker();                            
                            wd1.Width = new Unit(strW + "px");
                            wd1.ID = "datepicker" + xElem1.Name;
                            // The "g" format is .NET's general short date and short time pattern
                            // of the current culture, used both for display and for editing.
                            wd1.DisplayModeFormat = "g";
                            wd1.EditModeFormat = "g";
                            wd1.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                            wd1.Font.Name = xElem1.GetAttribute("font-family");
                            wd1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                            wd1.ForeColor =LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                            wd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            wd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                            wd1.Style["Position"] = "absolute";
                            wd1.CalendarAnimation.SlideOpenDirection = SlideDirection.LeftDown;
                            DateTime dtNow;
                            // A stored value is parsed with DateTime.Parse, which throws on text
                            // it cannot read. An empty value is filled with the current server
                            // time only when autopopulate is "true"; otherwise the picker is made
                            // nullable and left empty.
                            if (strVal != "")
                            {
                                dtNow = DateTime.Parse(strVal);
                                wd1.Value = dtNow;
                            }
                            else if (xElem1.GetAttribute("autopopulate")=="true")
                            {
                                dtNow = DateTime.Now;
                                wd1.Value = dtNow;
                            }
                            else
                            {
                                wd1.Nullable = true;
                                wd1.Value = null;
                            }
                            phCtrls.Controls.Add(wd1);
                            // The tab index is set after the picker is added to the placeholder;
                            // position in the control tree does not affect it.
                            if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                                wd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                            if (xElem1.GetAttribute("tabindex") == "1")
                            {
                                wd1.Focus();
                            }
                            // Read-only pickers still post their value, unlike disabled controls.
                            if (UserReadOnly(xElem1))
                                wd1.ReadOnly = true;
                        }
                        else
                        {
                            TextBox textb1 = new TextBox();
                            textb1.ID = "text" + xElem1.Name;
                            if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                                textb1.TabIndex=Int16.Parse(xElem1.GetAttribute("tabindex"));
                            textb1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            textb1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                            textb1.Style["Position"] = "absolute";
                            textb1.Font.Name = xElem1.GetAttribute("font-family");
                            textb1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                            textb1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                            string strW = xElem1.GetAttribute("width");
                            // A width that is not numeric falls back to LayUtil.TextDefWidth.
                            if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                            textb1.Width = new Unit(strW + "px");
                            string strH = xElem1.GetAttribute("height");
                            // A numeric height turns the text box into a multi-line text area of
                            // that height; otherwise it stays single-line at its default height.
                            if (LayUtil.IsNumeric(strH))
                            {
                                textb1.TextMode = TextBoxMode.MultiLine;
                                textb1.Height = new Unit(strH + "px");
                            }
                            // Decimal columns are shown with exactly two decimals when the value
                            // is numeric. For example, "12.5" becomes "12.50" and "3" becomes
                            // "3.00", while a non-numeric or empty value passes through unchanged.
                            if (strType == "Decimal" && LayUtil.IsNumeric(strVal))
                            {
                                strVal = string.Format("{0:F2}", decimal.Parse(strVal));
                            }
                            textb1.Text = strVal;
                            phCtrls.Controls.Add(textb1);
                            // MaxLength comes from the column size in htColSize when that size is
                            // numeric, for example 50. A size that is not numeric leaves the box
                            // unlimited, and a parse failure is caught and ignored, which also
                            // leaves it unlimited.
                            string strSize = htColSize[xElem1.InnerText].ToString();
                            if (LayUtil.IsNumeric(strSize))
                            {
                                try
                                {
                                    textb1.MaxLength = int.Parse(strSize);
                                }
                                catch (Exception fx)
                                {
                                }
                            }

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(xElem1.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(textb1.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");
                            nLen += 1;
                            // Generic text fields use ReadOnly, so a locked value is still posted
                            // back with the form.
                            if (UserReadOnly(xElem1))
                                textb1.ReadOnly = true;
                            if (xElem1.GetAttribute("tabindex") == "1")
                            {
                                textb1.Focus();
                            }
                        }
                    }
                }
            }
            else if (xElem1.Name.Length >= 5 && xElem1.Name.Substring(0, 5).ToLower() == "image")
            {
                //Dynamically Image control
                HtmlImage imgc1 = new HtmlImage();
                imgc1.Src = xElem1.InnerText;
                imgc1.Border = 0;
                // The cursor style is forced to auto so that the picture does not show a pointer.
                imgc1.Style["Cursor"] = "auto !important";
                imgc1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                imgc1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                imgc1.Style["Position"] = "absolute";
                // Width and height are applied only when numeric; otherwise the browser uses the
                // image's natural size.
                if (LayUtil.IsNumeric(xElem1.GetAttribute("width")))
                    imgc1.Width = int.Parse(xElem1.GetAttribute("width"));
                if (LayUtil.IsNumeric(xElem1.GetAttribute("height")))
                    imgc1.Height = int.Parse(xElem1.GetAttribute("height"));
                phCtrls.Controls.Add(imgc1);
                if (xElem1.GetAttribute("tabindex") == "1")
                {
                    imgc1.Focus();
                }
            }
            else if (xElem1.Name.Length >= 5 && xElem1.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Hidden buttons and buttons marked as shown on the tab are not placed on the form
                // here.
                if (LayUtil.GetAttribute(xElem1, "hide") == "true")
                    continue;
                if (LayUtil.GetAttribute(xElem1, "ontab") == "true")
                    continue;
                // Save button. Each button below follows one scheme. When bAllowChange is true,
                // the client script posts back under the button's own name and the server Click
                // handler does the work. When it is false, CheckAllowed runs in the browser, and
                // most buttons then navigate straight to their own page for the request.
                if (xElem1.Name == "sys_button1")
                {
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange==true)
                    {                        
                        // Before posting back, the page's disablebuttonaftersavee script runs on
                        // the save button; the other buttons do not call it. "return false"
                        // cancels the image input's own submit, so only the explicit postback
                        // happens.
                        imgbtn1.OnClientClick = "javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button1_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);return false;";
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    // Registering the button with ScriptManager1 makes its click a full postback
                    // even inside an update panel, so the Click handler's response (for example a
                    // redirect) reaches the whole page.
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button2")
                {
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button2_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ReqChgStatus.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex =Int16.Parse(xElem1.GetAttribute("tabindex"));
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button3")
                {
                    // The task button shows how many tasks the request has. The count is only
                    // queried for an existing request; a new one shows 0. When the count is above
                    // zero and hasitemsimage is set, that image replaces the default one.
                    // ViewState["sys_request_id"] must not be null here, or ToString throws.
                    string strBtnImg = xElem1.GetAttribute("image");
                    int nTasks = 0;
                    if (ViewState["sys_request_id"].ToString() != "")
                    {
                        nTasks = RequestDA.GetReqTaskCnt(ViewState["sys_request_id"].ToString());
                        if (nTasks > 0 && xElem1.GetAttribute("hasitemsimage") != "")
                        {
                            strBtnImg = xElem1.GetAttribute("hasitemsimage");
                        }
                    }
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = strBtnImg;
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button3_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='UserTask.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    // The count is appended to both the alt text and the tooltip. For example,
                    // imagealt "Tasks" with 3 tasks reads "Tasks (3 items)".
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt")) + " (" + nTasks.ToString() + " items)";
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt")) + " (" + nTasks.ToString() + " items)";
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button4")
                {
                    // The list button is a plain link to GetListURL with no permission branch,
                    // postback handler or ScriptManager registration.
                    HyperLink imgbtn1 = new HyperLink();
                    imgbtn1.NavigateUrl = GetListURL();
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    imgbtn1.ToolTip = LayUtil.RplTm(Application,xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button5")
                {
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button5_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ReqHistory.aspx?sys_request_id=" + ViewState["sys_request_id"] + "';return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button6")
                {
                    string strBtnImg = xElem1.GetAttribute("image");
                    // Unlike the task button, the attachment count is queried even when the
                    // request id is empty. The hasitemsimage swap and the "(n items)" text work as
                    // for tasks.
                    int nAttch = RequestDA.GetReqAttchCnt(ViewState["sys_request_id"].ToString());
                    if (nAttch > 0 && xElem1.GetAttribute("hasitemsimage") != "")
                    {
                        strBtnImg = xElem1.GetAttribute("hasitemsimage");
                    }
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = strBtnImg;
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button6_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ReqAttach.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt")) + " (" + nAttch.ToString() + " items)";
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt")) + " (" + nAttch.ToString() + " items)";
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button7")
                {
                    // The comment button's HTML-editor flag and its layout element are kept in
                    // fields before the inline check. Comment code outside this loop can then use
                    // them even when the button itself is skipped because comments are shown
                    // inline.
                    strCommentHtml=xElem1.GetAttribute("commenthtmleditor");
                    nodeComment = xElem1;
                    // When the form root has commentsinline="true", no comment button is placed.
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") == "true")
                    {
                        continue;
                    }
                    string strBtnImg = xElem1.GetAttribute("image");
                    int nComments = 0;
                    int nCommentReads = 0;
                    // The image reflects read state. With comments present and more comments than
                    // this user has read, buttonhasunreaditemsimg is used if set. With all read,
                    // hasitemsimage is used if set. With none, the default stays. For example, 5
                    // comments with 3 read shows the unread image, while 5 with 5 read shows the
                    // has-items image.
                    if (ViewState["sys_request_id"].ToString() != "")
                    {
                        nComments = RequestDA.GetCommentCntByReqId(ViewState["sys_request_id"].ToString());
                        nCommentReads = RequestDA.GetCommentReadCntByUserReqId(ViewState["sys_request_id"].ToString(), Session["User"].ToString());
                        if (nComments > 0)
                        {
                            if (nComments > nCommentReads)
                            {
                                if (xElem1.GetAttribute("buttonhasunreaditemsimg") != "")
                                {
                                    strBtnImg = xElem1.GetAttribute("buttonhasunreaditemsimg");
                                }
                            }
                            else if (xElem1.GetAttribute("hasitemsimage") != "")
                            {
                                strBtnImg = xElem1.GetAttribute("hasitemsimage");
                            }
                        }
                    }
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = strBtnImg;
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button7_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt")) + " (" + nComments.ToString() + " items)";
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt")) + " (" + nComments.ToString() + " items)";
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button8")
                {
                    // The spawn button appears only when the appreqallowspawn setting is "true".
                    if (SysDA.GetSettingValue("appreqallowspawn", Application) != "true")
                        continue;
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button8_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button9")
                {
                    // The template button gets no ID, so ASP.NET generates one. It has no server
                    // Click handler, and with change rights it only calls the page's
                    // selecttemplate script.
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "selecttemplate();return false;";
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button10")
                {
                    // The copy button appears only when showcopyrequest is "true". Without change
                    // rights it navigates to the copy page directly, without calling CheckAllowed.
                    if (SysDA.GetSettingValue("showcopyrequest", Application) != "true")
                        continue;
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button10_Click);
                    }
                    else imgbtn1.OnClientClick = "document.location='ReqCopy.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button11")
                {                    
                    // The request-class button is shown only when the user can pick between more
                    // than one class. sys_requestclassrestrict "0" means the full class list is
                    // used; any other value means only the user's assigned classes. For example, a
                    // user limited to one class gets no button, because the table has a single
                    // row.
                    string mc = GetUserVal("sys_requestclassrestrict");
                    DataSet dsC = null;
                    if (mc == "0")
                    {
                        dsC = LibReqClassBR.GetReqClassList();
                    }
                    else
                    {
                        dsC = LibReqClassDA.GetUserReqClass(Session["User"].ToString());
                    }
                    // A null data set, a set without tables and a table with zero or one row all
                    // leave the button out.
                    if ((dsC != null) && (dsC.Tables.Count > 0) && (dsC.Tables[0].Rows.Count > 1))
                    {
                        ImageButton imgbtn1 = new ImageButton();
                        imgbtn1.ID = "imgbtn" + xElem1.Name;
                        imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                        if (bAllowChange)
                        {
                            imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            imgbtn1.Click += new ImageClickEventHandler(sys_button11_Click);
                        }
                        else imgbtn1.OnClientClick = "CheckAllowed(this);return false;";
                        imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                        imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                        imgbtn1.Style["cursor"] = "hand";
                        imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                        imgbtn1.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(imgbtn1);
                        ScriptManager1.RegisterPostBackControl(imgbtn1);
                        if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                            imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                        if (xElem1.GetAttribute("tabindex") == "1")
                        {
                            imgbtn1.Focus();
                        }
                    }
                }
                else if (xElem1.Name == "sys_button12")
                {
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button12_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ReqCallback.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button13")
                {
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button13_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ReqCost.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button14")
                {
                    // The link button appears only when the apprpclevel setting is "true".
                    if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                        continue;
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button14_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ReqLink.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button15")
                {
                    // The problem button needs apprpclevel "true" and, in addition, either a
                    // positive sys_userallowproblem or the exact role "Administrator".
                    if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                        continue;
                    if (nAllowProblem <= 0 && strRole != "Administrator")
                        continue;
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button15_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ProblemInfo.aspx?newfromreq=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else if (xElem1.Name == "sys_button16")
                {
                    // The change button needs apprpclevel "true" and, in addition, either a
                    // positive sys_userallowchg or the exact role "Administrator".
                    if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                        continue;
                    if (nAllowChange <= 0 && strRole != "Administrator")
                        continue;
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button16_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);document.location='ChangeInfo.aspx?newfromreq=" + ViewState["sys_request_id"] + "'; return false;";
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
                else
                {
                    //sys_buttonxx set default as sys_button1
                    ImageButton imgbtn1 = new ImageButton();
                    imgbtn1.ID = "imgbtn" + xElem1.Name;
                    imgbtn1.ImageUrl = xElem1.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn1.Click += new ImageClickEventHandler(sys_button1_Click);
                    }
                    else imgbtn1.OnClientClick = "CheckAllowed(this);return false;";
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    imgbtn1.AlternateText = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.ToolTip = LayUtil.RplTm(Application, xElem1.GetAttribute("imagealt"));
                    imgbtn1.Style["cursor"] = "hand";
                    imgbtn1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    imgbtn1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    imgbtn1.Style["Position"] = "absolute";
                    phCtrls.Controls.Add(imgbtn1);
                    ScriptManager1.RegisterPostBackControl(imgbtn1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        imgbtn1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        imgbtn1.Focus();
                    }
                }
            }
            else if (xElem1.Name.Length >= 4 && xElem1.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Problem and solution descriptions marked as shown on the tab are not placed on
                // the form.
                if (xElem1.InnerText == "sys_problemdesc" || xElem1.InnerText == "sys_solutiondesc")
                {
                    string strTab = LayUtil.GetAttribute(xElem1, "ontab");
                    if (strTab == "true")
                    {                        
                        continue;
                    }
                }
                // The request number is shown in a disabled text box. It is not registered in the
                // client arrays, and being disabled, its value is not posted back.
                if (xElem1.InnerText == "sys_request_id")
                {
                    //Dynamically define TextBox control
                    TextBox textbx1 = new TextBox();
                    textbx1.Text = strVal;
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.Enabled = false;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    phCtrls.Controls.Add(textbx1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }
                }
                else if (xElem1.InnerText == "sys_requestdate")
                {
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DatePickerDefWidth;
                    Infragistics.Web.UI.EditorControls.WebDatePicker wd1 = new Infragistics.Web.UI.EditorControls.WebDatePicker();            
                    wd1.Width = new Unit(strW + "px");
                    wd1.ID = "datepicker" + xElem1.Name;
                    wd1.Nullable = false;
                    wd1.DisplayModeFormat = "g";
                    wd1.EditModeFormat = "g";
                    wd1.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        wd1.DisplayModeFormat = Session["strculture"].ToString();
                    }
                    wd1.Font.Name = xElem1.GetAttribute("font-family");
                    wd1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    wd1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    wd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wd1.Style["Position"] = "absolute";
                    wd1.CalendarAnimation.SlideOpenDirection = SlideDirection.LeftDown;
                    DateTime dtNow;

                    // With applocaltime "true", the stored time is shifted by
                    // Session["UtcTimeset"] minutes unless that value is "+0". For example, a
                    // stored 09:00 with an offset of "120" displays 11:00, and "-60" gives 08:00.
                    // The shifted time is then converted back to a string and re-parsed with
                    // DateTime.Parse, both in the current culture.
                    if (strVal != "")
                    {
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            DateTime dtDB = Convert.ToDateTime(strVal);
                            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                            {
                                dtDB = dtDB.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }
                            strVal = Convert.ToString(dtDB);
                        }
                        dtNow=DateTime.Parse(strVal);
                    }

                    else if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        dtNow=DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                    }
                    else
                    {
                        dtNow = DateTime.Now;
                    }
                    wd1.Value = dtNow;
                    phCtrls.Controls.Add(wd1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wd1.Focus();
                    }
                    // Editing rights depend on role and the appallowreqdatechanges setting. For
                    // "administrator", setting "3" locks the date; otherwise UserReadOnly decides.
                    // For "standard", an empty setting or "1" lets UserReadOnly decide, and any
                    // other value locks it. Any other role string leaves the picker editable.
                    // These comparisons are case-sensitive, and a missing session role makes
                    // ToString throw.
                    if (Session["Role"].ToString() == "administrator")
                    {
                        if (SysDA.GetSettingValue("appallowreqdatechanges", Application) == "3")
                        {
                            wd1.ReadOnly = true;
                        }
                        else
                        {
                            if (UserReadOnly(xElem1))
                                wd1.ReadOnly = true;
                        }
                    }
                    else if (Session["Role"].ToString() == "standard")
                    {
                        if (SysDA.GetSettingValue("appallowreqdatechanges", Application) == "" || SysDA.GetSettingValue("appallowreqdatechanges", Application) == "1")
                        {
                            if (UserReadOnly(xElem1))
                                wd1.ReadOnly = true;
                        }
                        else
                        {
                            wd1.ReadOnly = true;
                        }
                    }

                }
                else if (xElem1.InnerText == "sys_requestclosedate")
                {
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DatePickerDefWidth;
                    Infragistics.Web.UI.EditorControls.WebDatePicker wd1 = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    wd1.Width = new Unit(strW + "px");
                    wd1.ID = "datepicker" + xElem1.Name;
                    wd1.Nullable = false;
                    wd1.DisplayModeFormat = "g";
                    wd1.EditModeFormat = "g";
                    wd1.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        wd1.DisplayModeFormat = Session["strculture"].ToString();
                    }
                    wd1.Font.Name = xElem1.GetAttribute("font-family");
                    wd1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    wd1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    wd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wd1.Style["Position"] = "absolute";
                    wd1.CalendarAnimation.SlideOpenDirection = SlideDirection.LeftDown;
                    DateTime dtNow;
                    if (strVal != "")
                    {
                        dtNow = DateTime.Parse(strVal);
                    }
                    else
                    {
                        dtNow = DateTime.Now;
                    }
                    wd1.Value = dtNow;
                    phCtrls.Controls.Add(wd1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wd1.Focus();
                    }
                    if (UserReadOnly(xElem1))
                        wd1.ReadOnly = true;
                }
                else if (xElem1.InnerText == "sys_eusername")
                {
                    //Dynamically define TextBox control
                    TextBox textbx1 = new TextBox();
                    textbx1.Text = strVal;
                    // The hidden end-user field is overwritten with the stored value on every
                    // request, including postbacks. The attachment lookups below read this hidden
                    // field, so the sys_site_id branch sees this value only if the end-user
                    // element comes earlier in the layout.
                    sys_eusernameH.Text = strVal;
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    phCtrls.Controls.Add(textbx1);
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                        // Besides receiving focus, the end-user box is kept in ctrlFocus when its
                        // tabindex is "1".
                        ctrlFocus = textbx1;
                    }
                    // When the box loses focus, the verify_enduser script is given the box's
                    // client ID plus the request class and link type held in the page fields
                    // strReqClass and strReqLinkType.
                    textbx1.Attributes["onblur"] = "javascript:verify_enduser('" + textbx1.ClientID + "','" 
                        + strReqClass + "','" + strReqLinkType + "');return false;";
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // When the column is read-only, the box is locked and only a quick-info icon
                    // is placed, just right of it at left + width + LayUtil.PixelSpace. For
                    // example, left 100 and width 200 put it at 300 + PixelSpace. The left
                    // attribute must be an integer here, or int.Parse throws.
                    if (UserReadOnly(xElem1))
                    {
                        textbx1.ReadOnly = true;
                        HyperLink hlQuickInfo = new HyperLink();
                        hlQuickInfo.NavigateUrl = "javascript:quickinfoenduser('" + textbx1.ClientID + "')";
                        hlQuickInfo.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlQuickInfo.ToolTip = "Quick Info on " + ((string)Application["appenduserterm"]);
                        hlQuickInfo.ID = "hl" + xElem1.Name;
                        hlQuickInfo.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlQuickInfo.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlQuickInfo.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlQuickInfo);
                    }
                    else
                    {
                        // The editable box gets a select icon right of it at left + width +
                        // PixelSpace, using the same icon offsets as the read-only case.
                        HyperLink hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:selectenduser('" + textbx1.ClientID + "','"
                            + strReqClass + "','" + strReqLinkType + "');";
                        hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlsel.ToolTip = "Select " + ((string)Application["appenduserterm"]);
                        hlsel.ID = "hl" + xElem1.Name + "seleuser";
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                        // docstatus is reset to empty on every editable build and set to
                        // "DocStatusOpen" only when end-user documents are enabled.
                        Session["docstatus"] = "";
                        if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                        {
                            Session["docstatus"] = "DocStatusOpen";
                            // The attachment icon shows the has-items image when the end user in
                            // the hidden field has at least one attachment, and the plain image
                            // otherwise. strBtnImg always starts empty, so both inner checks
                            // always pass.
                            int nAttch = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                            string strBtnImg = "";
                            if (nAttch > 0)
                            {
                                if (strBtnImg == "")
                                {
                                    strBtnImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                }
                            }
                            else
                            {
                                if (strBtnImg == "")
                                {
                                    strBtnImg = "Application_Images/16x16/attach_icon_16px.png";
                                }
                            }
                            HyperLink hlAttch = new HyperLink();
                            hlAttch.NavigateUrl = "javascript:enduserattachment('" + textbx1.ClientID + "');";
                            hlAttch.ImageUrl = strBtnImg;
                            hlAttch.ToolTip = ((string)Application["appenduserterm"]) + " Documents";
                            hlAttch.ID = "h2" + xElem1.Name + "seleuser";
                            // The attachment link's server ID is kept in Session["attachID"].
                            Session["attachID"] = hlAttch.ID;
                            hlAttch.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            // The attachment icon sits 45 pixels right of the select icon. For
                            // example, left 100, width 200 and PixelSpace p put it at 345 + p
                            // pixels.
                            int attachx = Convert.ToInt32((int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString()) + 45;
                            hlAttch.Style["Left"] = attachx + "px";
                            hlAttch.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlAttch);
                        }
                        hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:quickinfoenduser('" + textbx1.ClientID + "')";
                        hlsel.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlsel.ToolTip = "Quick Info on " + ((string)Application["appenduserterm"]);
                        hlsel.ID = "hl" + xElem1.Name + "qukeuser";
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        // The quick-info icon follows the select icon at left + width + PixelSpace
                        // + SmallIconSize + PixelSpace, so it sits one icon width plus one gap
                        // after it.
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                }
                else if (xElem1.InnerText == "sys_asset_id")
                {
                    //Dynamically define TextBox control
                    TextBox textb1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textb1.Text = strVal;
                    }
                    textb1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textb1.Width = new Unit(strW + "px");

                    textb1.Font.Name = xElem1.GetAttribute("font-family");
                    textb1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textb1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textb1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textb1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textb1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textb1.TextMode = TextBoxMode.MultiLine;
                        textb1.Height = new Unit(strH + "px");
                    }

                    phCtrls.Controls.Add(textb1);
                    // A read-only asset box is disabled, so its value is not posted, and it gets
                    // no tab index or focus.
                    if (UserReadOnly(xElem1))
                    {
                        textb1.Enabled = false;
                    }
                    else
                    {
                        if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                            textb1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                        if (xElem1.GetAttribute("tabindex") == "1")
                        {
                            textb1.Focus();
                        }
                    }
                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textb1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textb1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // Asset popups appear only when appawenabled is "true". Read-only boxes get a
                    // quick-info icon; editable ones get a select icon followed by a quick-info
                    // icon at the standard offsets.
                    if (SysDA.GetSettingValue("appawenabled", Application) == "true")
                    {
                        if (UserReadOnly(xElem1))
                        {
                            HyperLink hlsel1 = new HyperLink();
                            hlsel1.NavigateUrl = "javascript:quickinfoasset('" + textb1.ClientID + "')";
                            hlsel1.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hlsel1.ToolTip = "Quick Info on Asset";
                            hlsel1.ID = "hl" + xElem1.Name;
                            hlsel1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            int nLeft = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace);
                            hlsel1.Style["Left"] = nLeft.ToString() + "px";
                            hlsel1.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlsel1);
                        }
                        else
                        {
                            HyperLink hlsel1 = new HyperLink();
                            hlsel1.NavigateUrl = "javascript:selectawasset('" + textb1.ClientID + "')";
                            hlsel1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hlsel1.ToolTip = "Select Asset";
                            hlsel1.ID = "hl" + xElem1.Name + "selasset";
                            hlsel1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            int nLeft = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace);
                            hlsel1.Style["Left"] = nLeft.ToString() + "px";
                            hlsel1.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlsel1);
                            hlsel1 = new HyperLink();
                            hlsel1.NavigateUrl = "javascript:quickinfoasset('" + textb1.ClientID + "')";
                            hlsel1.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hlsel1.ToolTip = "Quick Info on Asset";
                            hlsel1.ID = "hl" + xElem1.Name + "qukasset";
                            hlsel1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            int nLeft2 = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace);
                            hlsel1.Style["Left"] = nLeft2.ToString() + "px";
                            hlsel1.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlsel1);
                        }
                    }
                }
                else if (xElem1.InnerText == "sys_asset_location")
                {
                    //Dynamically define TextBox control
                    TextBox textb1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textb1.Text = strVal;
                    }
                    textb1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textb1.Width = new Unit(strW + "px");
                    textb1.Font.Name = xElem1.GetAttribute("font-family");
                    textb1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textb1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textb1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textb1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textb1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textb1.TextMode = TextBoxMode.MultiLine;
                        textb1.Height = new Unit(strH + "px");
                    }

                    phCtrls.Controls.Add(textb1);
                    if (UserReadOnly(xElem1))
                    {
                        textb1.Enabled = false;
                    }
                    else
                    {
                        if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                            textb1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                        if (xElem1.GetAttribute("tabindex") == "1")
                        {
                            textb1.Focus();
                        }
                    }
                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textb1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textb1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    if (SysDA.GetSettingValue("appawenabled", Application) == "true")
                        if (!UserReadOnly(xElem1))
                        {
                            HyperLink hlsel1 = new HyperLink();
                            hlsel1.NavigateUrl = "javascript:selectawassetlocation('" + textb1.ClientID + "')";
                            hlsel1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hlsel1.ToolTip = "Select Asset";
                            hlsel1.ID = "hl" + xElem1.Name;
                            hlsel1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            int nLeft = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace);
                            hlsel1.Style["Left"] = nLeft.ToString() + "px";
                            hlsel1.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlsel1);
                        }
                }
                else if (xElem1.InnerText == "sys_requesttype_id")
                {
                    // The element name of the most recent request-type element is stored in
                    // session; with several levels, the last one wins.
                    Session["requesttypeID"] = xElem1.Name;
                    if (nReqTypeCtrlCnt == 1)
                    {
                        TextBox textbx1 = new TextBox();
                        // On first load the stored type is shown and remembered in view state. On
                        // postbacks the hidden field's value is shown, because the popup writes
                        // the new choice there.
                        if (IsPostBack == false)
                        {
                            textbx1.Text = strVal;
                            ViewState["sys_requesttype_id"] = strVal;
                        }
                        else
                        {
                            textbx1.Text = sys_requesttype_idH.Text;
                        }
                        // The text box is given a "dd" prefix, the same prefix the drop-down form
                        // uses.
                        textbx1.ID = "dd" + xElem1.Name;
                        string strW = xElem1.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                        textbx1.Width = new Unit(strW + "px");
                        textbx1.Font.Name = xElem1.GetAttribute("font-family");
                        textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                        textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                        textbx1.ReadOnly = true;
                        textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                        textbx1.Style["Position"] = "absolute";
                        string strH = xElem1.GetAttribute("height");
                        if (LayUtil.IsNumeric(strH))
                        {
                            textbx1.TextMode = TextBoxMode.MultiLine;
                            textbx1.Height = new Unit(strH + "px");
                        }
                        if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                            textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                        phCtrls.Controls.Add(textbx1);
                        if (xElem1.GetAttribute("tabindex") == "1")
                        {
                            textbx1.Focus();
                        }

                        string strSize = htColSize[xElem1.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSize))
                        {
                            try
                            {
                                textbx1.MaxLength = int.Parse(strSize);
                            }
                            catch (Exception fx)
                            {
                            }
                        }
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(xElem1.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(textbx1.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");
                        nLen += 1;
                        // The type picker link is placed only when the column is editable; the box
                        // itself stays read-only and changes only through that popup.
                        if (!UserReadOnly(xElem1))
                        {
                            HyperLink hlsel = new HyperLink();
                            hlsel.NavigateUrl = "javascript:selectrequesttype('" + textbx1.ClientID + "');";
                            hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hlsel.ToolTip = "Select " + ((string)Application["apprequesttypeterm"]);
                            hlsel.ID = "hl" + xElem1.Name;
                            hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                            hlsel.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlsel);

                        }
                    }
                    else
                    {
                        WebDropDown wdd1 = new WebDropDown();
                        // Each level's ID joins the column name with its level number, for example
                        // ddsys_requesttype_id1 and ddsys_requesttype_id2. The element name is
                        // appended to strCtrlArray with a leading slash, so two levels named
                        // field7 and field8 leave "/field7/field8".
                        wdd1.ID = "dd" + xElem1.InnerText + n2nd;
                        strCtrlArray += "/" + xElem1.Name;
                        if (IsPostBack == false)
                        {
                            ViewState["sys_requesttype_id"] = strVal;
                        }
                        else
                        {
                            // On postbacks the level is rebuilt from the hidden field's value, not
                            // from the stored value.
                            strVal = sys_requesttype_idH.Text;
                        }
                        if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                            wdd1.TabIndex=Int16.Parse(xElem1.GetAttribute("tabindex"));
                        string strW = xElem1.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DDDefWidth;
                        wdd1.Width = new Unit(strW + "px");
                        wdd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        wdd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                        wdd1.Style["Position"] = "absolute";
                        string strZIndex = "20000";
                        string y = xElem1.GetAttribute("top");
                        int zT = 0;
                        if (Int32.TryParse(y, out zT))
                        {
                            strZIndex = (20000 - zT).ToString();
                        }
                        wdd1.Style["Z-Index"] = strZIndex;
                        wdd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        wdd1.DropDownContainerHeight = new Unit("0px");
                        strCSS.Append(LayUtil.GetDropDownFontCss(wdd1, xElem1.GetAttribute("font-family"), xElem1.GetAttribute("font-size") + "px"));
                        wdd1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                        wdd1.DisplayMode = DropDownDisplayMode.DropDown;
                        // The level number is also written as an Index attribute.
                        wdd1.Attributes["Index"] = n2nd.ToString();
                        // SetDDReqType fills this level's items for the current type value and
                        // level number. n2nd is incremented afterwards, so the next level gets the
                        // next number.
                        SetDDReqType(wdd1, strVal, n2nd);
                        n2nd += 1;
                        // Choosing an item posts back at once and raises ReqTypeSel_ValueChanged.
                        // That event is only delivered because this code recreates the drop-down
                        // with the handler attached on every request.
                        wdd1.ValueChanged += new DropDownValueChangedEventHandler(ReqTypeSel_ValueChanged);
                        wdd1.AutoPostBack = true;
                        wdd1.AutoPostBackFlags.ValueChanged=Infragistics.Web.UI.AutoPostBackFlag.On;
                        // The item count is taken before the drop-down joins the control tree and
                        // again after. If the list grew during the add and was not empty before,
                        // every item past the original count is removed. For example, 4 items
                        // before and 8 after removes the item at index 4 until 4 remain. A list
                        // that started empty is never trimmed.
                        int nItemCnt = 0;
                        nItemCnt = wdd1.Items.Count;
                        phCtrls.Controls.Add(wdd1);
                        int n1 = wdd1.Items.Count;
                        int n2 = nItemCnt;
                        if ((n1 > nItemCnt) && (nItemCnt != 0))
                        {
                            int n3 = n1;
                            while (n2 < n3)
                            {
                                wdd1.Items.RemoveAt(n2);
                                n3 = wdd1.Items.Count;
                            }
                        }
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(xElem1.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(wdd1.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        nLen += 1;
                        if (UserReadOnly(xElem1))
                            wdd1.Enabled = false;
                        if (xElem1.GetAttribute("tabindex") == "1")
                        {
                            wdd1.Focus();
                        }
                    }

                }
                else if (xElem1.InnerText == "sys_siteid")
                {
                    TextBox textbx1 = new TextBox();
                    textbx1.Text = sys_siteidH.Text;
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.ReadOnly = true;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    phCtrls.Controls.Add(textbx1);

                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // When the column is read-only, only a quick-info icon is placed, plus an
                    // attachment icon when appsiteallowadddoc is "true". The icon image depends on
                    // the attachment count for the hidden end-user value.
                    if (UserReadOnly(xElem1))
                    {
                        HyperLink hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:quickinfosite('" + textbx1.ClientID + "')";
                        hlsel.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlsel.ToolTip = "Quick Info on " + ((string)Application["appsiteterm"]);
                        hlsel.ID = "hl" + xElem1.Name;
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                        // docstatus is reset and possibly reopened only in this read-only path;
                        // the editable path below leaves the session value as earlier code set it.
                        Session["docstatus"] = "";
                        if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                        {
                            Session["docstatus"] = "DocStatusOpen";
                            int nAttch = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                            string strBtnImg = "";
                            if (nAttch > 0)
                            {
                                if (strBtnImg == "")
                                {
                                    strBtnImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                }
                            }
                            else
                            {
                                if (strBtnImg == "")
                                {
                                    strBtnImg = "Application_Images/16x16/attach_icon_16px.png";
                                }
                            }
                            HyperLink hlAttch = new HyperLink();
                            hlAttch.NavigateUrl = "javascript:siteattachment('" + textbx1.ClientID + "');";
                            hlAttch.ImageUrl = strBtnImg;
                            hlAttch.ToolTip = ((string)Application["appsiteterm"]) + " Documents";
                            hlAttch.ID = "h2" + xElem1.Name;
                            hlAttch.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            int attachx = Convert.ToInt32((int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString()) + 45;
                            hlAttch.Style["Left"] = attachx + "px";
                            hlAttch.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlAttch);
                        }
                    }
                    else
                    {
                        // An editable site field gets a select icon. It also gets an attachment
                        // icon 45 pixels right of the select icon when site documents are enabled,
                        // and a quick-info icon after the select icon.
                        HyperLink hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:selectsite('" + textbx1.ClientID + "');";
                        hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlsel.ToolTip = "Select " + ((string)Application["appsiteterm"]);
                        hlsel.ID = "hl" + xElem1.Name + "selsite";
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                        if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                        {
                            int nAttch = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                            string strBtnImg = "";
                            if (nAttch > 0)
                            {
                                if (strBtnImg == "")
                                {
                                    strBtnImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                }
                            }
                            else
                            {
                                if (strBtnImg == "")
                                {
                                    strBtnImg = "Application_Images/16x16/attach_icon_16px.png";
                                }
                            }
                            HyperLink hlAttch = new HyperLink();
                            hlAttch.NavigateUrl = "javascript:siteattachment('" + textbx1.ClientID + "');";
                            hlAttch.ImageUrl = strBtnImg;
                            hlAttch.ToolTip = ((string)Application["appsiteterm"]) + " Documents";
                            hlAttch.ID = "h2" + xElem1.Name + "selsite";
                            hlAttch.Style["Top"] = xElem1.GetAttribute("top") + "px";
                            int attachx = Convert.ToInt32((int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString()) + 45;
                            hlAttch.Style["Left"] = attachx + "px";
                            hlAttch.Style["Position"] = "absolute";
                            phCtrls.Controls.Add(hlAttch);
                        }
                        hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:quickinfosite('" + textbx1.ClientID + "')";
                        hlsel.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlsel.ToolTip = "Quick Info on " + ((string)Application["appsiteterm"]);
                        hlsel.ID = "hl" + xElem1.Name + "quksite";
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                }
                else if (xElem1.InnerText == "sys_company_id")
                {
                    TextBox textbx1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textbx1.Text = strVal;
                    }
                    else
                    {
                        textbx1.Text = sys_company_idH.Text;
                    }
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.ReadOnly = true;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    phCtrls.Controls.Add(textbx1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }

                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                }
                else if (xElem1.InnerText == "sys_solution_id")
                {
                    TextBox textbx1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textbx1.Text = strVal;
                    }
                    else
                    {
                        textbx1.Text = sys_solution_idH.Text;
                    }
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.ReadOnly = true;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    phCtrls.Controls.Add(textbx1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }

                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;

                    if (!UserReadOnly(xElem1))
                    {
                        HyperLink hlsel = new HyperLink();
                        // The solution picker is told the box's client ID, the sys_solutiondesc
                        // column, and the request id. When view state holds no request id, an
                        // empty string is passed.
                        if (this.ViewState["sys_request_id"] != null)
                            hlsel.NavigateUrl = "javascript:selectsolution('" + textbx1.ClientID + "','sys_solutiondesc','" + this.ViewState["sys_request_id"].ToString() + "')";
                        else
                            hlsel.NavigateUrl = "javascript:selectsolution('" + textbx1.ClientID + "','sys_solutiondesc','')";

                        hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlsel.ToolTip = "Select " + ((string)Application["appsolutionterm"]);
                        hlsel.ID = "hl" + xElem1.Name;
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                }
                else if (xElem1.InnerText == "sys_assignedto")
                {
                    TextBox textbx1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textbx1.Text = strVal;
                    }
                    else
                    {
                        textbx1.Text = sys_assignedtoH.Text;
                    }
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");

                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.ReadOnly = true;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    phCtrls.Controls.Add(textbx1);
                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // The user picker appears only when the column is editable and the user's
                    // sys_requestassign value is "0". It is passed 'yes' where the owner picker
                    // passes 'no'.
                    string casetool = GetUserVal("sys_requestassign");
                    if (!UserReadOnly(xElem1) && casetool == "0")
                    {
                        HyperLink hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:selectuser('" + textbx1.ClientID + "','yes');";
                        hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlsel.ToolTip = "Select " + ((string)Application["appuserterm"]);
                        hlsel.ID = "hl" + xElem1.Name;
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                }
                else if (xElem1.InnerText == "sys_ownedby")
                {
                    TextBox textbx1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textbx1.Text = strVal;
                    }
                    else
                    {
                        textbx1.Text = sys_ownedbyH.Text;
                    }
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.ReadOnly = true;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    phCtrls.Controls.Add(textbx1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }

                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // The owner picker appears only when the column is editable and the user's
                    // sys_requestowner value is "0".
                    string ownertool = GetUserVal("sys_requestowner");
                    if (!UserReadOnly(xElem1) && ownertool == "0")
                    {
                        HyperLink hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:selectuser('" + textbx1.ClientID + "','no');";
                        hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlsel.ToolTip = "Select " + ((string)Application["appuserterm"]);
                        hlsel.ID = "hl" + xElem1.Name;
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                }
                else if (xElem1.InnerText == "sys_assignedtoanalgroup")
                {
                    TextBox textbx1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textbx1.Text = strVal;
                    }
                    else
                    {
                        textbx1.Text = sys_assignedtoanalgroupH.Text;
                    }
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.ReadOnly = true;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");

                    }
                    phCtrls.Controls.Add(textbx1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }

                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // Analyst-group box: editable columns get a group picker whose tooltip is the
                    // configured user term followed by " Group".
                    if (!UserReadOnly(xElem1))
                    {
                        HyperLink hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:selectanalgroup('" + textbx1.ClientID + "');";
                        hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlsel.ToolTip = "Select " + ((string)Application["appuserterm"]) + " Group";
                        hlsel.ID = "hl" + xElem1.Name;
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                }
                else if (xElem1.InnerText == "sys_requestpriority")
                {
                    //CheckBox or DropDown
                    WebDropDown wdd1 = new WebDropDown();
                    wdd1.ID = "dd" + xElem1.Name;
                    // Changing the priority calls the page's priorityChange script in the browser;
                    // no postback is wired.
                    wdd1.ClientEvents.ValueChanged = "priorityChange";
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wdd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DDDefWidth;
                    wdd1.Width = new Unit(strW + "px");
                    wdd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wdd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wdd1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string y = xElem1.GetAttribute("top");
                    int zT = 0;
                    if (Int32.TryParse(y, out zT))
                    {
                        strZIndex = (20000 - zT).ToString();
                    }
                    wdd1.Style["Z-Index"] = strZIndex;
                    wdd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd1.DropDownContainerHeight = new Unit("0px"); 

                    // Priority sets its font both on the control and through the collected CSS
                    // rule.
                    wdd1.Font.Name = xElem1.GetAttribute("font-family");
                    wdd1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    strCSS.Append(LayUtil.GetDropDownFontCss(wdd1, xElem1.GetAttribute("font-family"), xElem1.GetAttribute("font-size") + "px"));
                    wdd1.ForeColor =LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    wdd1.DisplayMode = DropDownDisplayMode.DropDown;
                    // SetDDPriority fills the items, then the stored value is selected when
                    // non-empty.
                    SetDDPriority(wdd1, strVal);
                    if (strVal != "")
                        wdd1.SelectedValue = strVal;
                    phCtrls.Controls.Add(wdd1);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(wdd1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen += 1;
                    if (UserReadOnly(xElem1))
                        wdd1.Enabled = false;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wdd1.Focus();
                    }
                }
                else if (xElem1.InnerText == "sys_requestparent_id")
                {
                    TextBox textbx1 = new TextBox();
                    if (IsPostBack == false)
                    {
                        textbx1.Text = strVal;
                    }
                    else
                    {
                        textbx1.Text = sys_requestparent_idH.Text;
                    }
                    textbx1.ID = "text" + xElem1.Name;
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    textbx1.ReadOnly = true;
                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    phCtrls.Controls.Add(textbx1);
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }

                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // A read-only parent link gets only a quick-info icon. An editable one gets a
                    // request picker followed by a quick-info icon at the standard offsets.
                    if (UserReadOnly(xElem1))
                    {
                        HyperLink hlsel = new HyperLink();
                        hlsel.NavigateUrl = "javascript:quickinfolinkspawn('" + textbx1.ClientID + "')";
                        hlsel.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlsel.ToolTip = "Link Information";
                        hlsel.ID = "hl" + xElem1.Name;
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                    else
                    {
                        HyperLink hlsel = new HyperLink();
                        if(this.ViewState["sys_request_id"]!=null)
                            hlsel.NavigateUrl = "javascript:selectlinkrequest('" + textbx1.ClientID + "','" + this.ViewState["sys_request_id"].ToString() + "')";
                        else
                            hlsel.NavigateUrl = "javascript:selectlinkrequest('" + textbx1.ClientID + "','')";
                        hlsel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hlsel.ToolTip = "Select " + Application["apprequestterm"];
                        hlsel.ID ="hl"+ xElem1.Name+"sellkreq";
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                        hlsel = new HyperLink();
                        if (this.ViewState["sys_request_id"] != null)
                            hlsel.NavigateUrl = "javascript:quickinfolinkspawn('" + textbx1.ClientID + "','" + this.ViewState["sys_request_id"].ToString() + "')";
                        else
                            hlsel.NavigateUrl = "javascript:quickinfolinkspawn('" + textbx1.ClientID + "')";
                        hlsel.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hlsel.ToolTip = "Link Information";
                        hlsel.ID = "hl" + xElem1.Name+"quklinreq";
                        hlsel.Style["Top"] = xElem1.GetAttribute("top") + "px";
                        hlsel.Style["Left"] = (int.Parse(xElem1.GetAttribute("left")) + int.Parse(strW) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                        hlsel.Style["Position"] = "absolute";
                        phCtrls.Controls.Add(hlsel);
                    }
                }
                else if (xElem1.InnerText == "sys_blocksurvey")
                {
                    //CheckBox or DropDown
                    WebDropDown wdd1 = new WebDropDown();
                    wdd1.ID = "dd" + xElem1.Name;
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wdd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));

                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DDDefWidth;
                    wdd1.Width = new Unit(strW + "px");
                    wdd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wdd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wdd1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string y = xElem1.GetAttribute("top");
                    int zT = 0;
                    if (Int32.TryParse(y, out zT))
                    {
                        strZIndex = (20000 - zT).ToString();
                    }
                    wdd1.Style["Z-Index"] = strZIndex;
                    wdd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd1.DropDownContainerHeight = new Unit("00px"); 
                    wdd1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    strCSS.Append(LayUtil.GetDropDownFontCss(wdd1, xElem1.GetAttribute("font-family"), xElem1.GetAttribute("font-size") + "px"));
                    wdd1.DisplayMode = DropDownDisplayMode.DropDown;
                    DropDownItem objItem1 = new DropDownItem("Off", "0");
                    wdd1.Items.Add(objItem1);
                    DropDownItem objItem2 = new DropDownItem("On", "1");
                    wdd1.Items.Add(objItem2);
                    if (strVal == "1")
                        wdd1.SelectedValue = "1";
                    else
                        wdd1.SelectedValue = "0";
                    phCtrls.Controls.Add(wdd1);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(wdd1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen += 1;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wdd1.Focus();
                    }
                }
                else if (xElem1.InnerText == "sys_impact")
                {
                    //CheckBox or DropDown
                    WebDropDown wdd1 = new WebDropDown();
                    wdd1.ID = "dd" + xElem1.Name;
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wdd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));

                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DDDefWidth;
                    wdd1.Width = new Unit(strW + "px");
                    wdd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wdd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wdd1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string y = xElem1.GetAttribute("top");
                    int zT = 0;
                    if (Int32.TryParse(y, out zT))
                    {
                        strZIndex = (20000 - zT).ToString();
                    }
                    wdd1.Style["Z-Index"] = strZIndex;
                    wdd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd1.DropDownContainerHeight = new Unit("00px"); 
                    wdd1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    strCSS.Append(LayUtil.GetDropDownFontCss(wdd1, xElem1.GetAttribute("font-family"), xElem1.GetAttribute("font-size") + "px"));
                    wdd1.DisplayMode = DropDownDisplayMode.DropDown;
                    SetDDImpact(wdd1, strVal);
                    phCtrls.Controls.Add(wdd1);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(wdd1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen += 1;
                    if (UserReadOnly(xElem1))
                        wdd1.Enabled = false;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wdd1.Focus();
                    }
                }
                else if (xElem1.InnerText == "sys_urgency")
                {
                    //CheckBox or DropDown
                    WebDropDown wdd1 = new WebDropDown();
                    wdd1.ID = "dd" + xElem1.Name;
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wdd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DDDefWidth;
                    wdd1.Width = new Unit(strW + "px");
                    wdd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wdd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wdd1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string y = xElem1.GetAttribute("top");
                    int zT = 0;
                    if (Int32.TryParse(y, out zT))
                    {
                        strZIndex = (20000 - zT).ToString();
                    }
                    wdd1.Style["Z-Index"] = strZIndex;
                    wdd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd1.DropDownContainerHeight = new Unit("00px"); 
                    wdd1.ForeColor =LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    strCSS.Append(LayUtil.GetDropDownFontCss(wdd1, xElem1.GetAttribute("font-family"), xElem1.GetAttribute("font-size") + "px"));
                    wdd1.DisplayMode = DropDownDisplayMode.DropDown;
                    SetDDUrgency(wdd1, strVal);
                    phCtrls.Controls.Add(wdd1);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(wdd1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen += 1;
                    if (UserReadOnly(xElem1))
                        wdd1.Enabled = false;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wdd1.Focus();
                    }
                }
                else if (xElem1.InnerText == "sys_itservice")
                {
                    //CheckBox or DropDown
                    WebDropDown wdd1 = new WebDropDown();
                    wdd1.ID = "dd" + xElem1.Name;
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        wdd1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));
                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.DDDefWidth;
                    wdd1.Width = new Unit(strW + "px");
                    wdd1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    wdd1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    wdd1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string y = xElem1.GetAttribute("top");
                    int zT = 0;
                    if (Int32.TryParse(y, out zT))
                    {
                        strZIndex = (20000 - zT).ToString();
                    }
                    wdd1.Style["Z-Index"] = strZIndex;
                    wdd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd1.DropDownContainerHeight = new Unit("00px"); 
                    wdd1.ForeColor =LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    strCSS.Append(LayUtil.GetDropDownFontCss(wdd1, xElem1.GetAttribute("font-family"), xElem1.GetAttribute("font-size") + "px"));
                    wdd1.DisplayMode = DropDownDisplayMode.DropDown;
                    SetDDITService(wdd1, strVal);
                    phCtrls.Controls.Add(wdd1);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(wdd1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen += 1;
                    if (UserReadOnly(xElem1))
                        wdd1.Enabled = false;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        wdd1.Focus();
                    }
                }
                else if (xElem1.GetAttribute("htmleditor") == "true")
                {
                    RadEditor editor1 = LayUtil.CreateHTMLEditor(this.Page, xElem1);
                    if (IsiPhone())
                    {
                        editor1.EditModes = Telerik.Web.UI.EditModes.Html;
                    }
                    editor1.Content = strVal;
                    editor1.OnClientCommandExecuting = "OnClientCommandExecuting";
                    editor1.OnClientLoad = "OnClientLoad";
                    editor1.OnClientModeChange = "OnClientModeChange";
                    HtmlGenericControl div1 = new HtmlGenericControl("div");
                    div1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    div1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    div1.Style["Position"] = "absolute";
                    div1.Controls.Add(editor1);
                    phCtrls.Controls.Add(div1);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(editor1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(htColSize[xElem1.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen += 1;
                    if (UserReadOnly(xElem1))
                        editor1.Enabled = false;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        editor1.Focus();
                    }
                }
                else
                {
                    TextBox textbx1 = new TextBox();
                    textbx1.Text = strVal;
                    textbx1.ID = "text" + xElem1.Name;
                    if (LayUtil.IsNumeric(xElem1.GetAttribute("tabindex")))
                        textbx1.TabIndex = Int16.Parse(xElem1.GetAttribute("tabindex"));

                    string strW = xElem1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW)) strW = LayUtil.TextDefWidth;
                    textbx1.Width = new Unit(strW + "px");

                    textbx1.Style["Top"] = xElem1.GetAttribute("top") + "px";
                    textbx1.Style["Left"] = xElem1.GetAttribute("left") + "px";
                    textbx1.Style["Position"] = "absolute";
                    textbx1.Font.Name = xElem1.GetAttribute("font-family");
                    textbx1.Font.Size = new FontUnit(xElem1.GetAttribute("font-size") + "px");
                    textbx1.ForeColor = LayUtil.GetColorFrmStr(xElem1.GetAttribute("color"));
                    string strH = xElem1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        textbx1.TextMode = TextBoxMode.MultiLine;
                        textbx1.Height = new Unit(strH + "px");
                    }
                    string strSize = htColSize[xElem1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            textbx1.MaxLength = int.Parse(strSize);
                        }
                        catch (Exception fx)
                        {
                        }
                    }
                    phCtrls.Controls.Add(textbx1);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xElem1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(textbx1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen += 1;
                    // Here read-only means disabled, not ReadOnly, so the browser does not post
                    // this box's value back.
                    if (UserReadOnly(xElem1))
                        textbx1.Enabled = false;
                    if (xElem1.GetAttribute("tabindex") == "1")
                    {
                        textbx1.Focus();
                    }
                }
            }
        }
        // The style element is closed after the last drop-down rule, and StyleArea's contents are
        // replaced with the whole block. The block is rebuilt on every request.
        strCSS.AppendLine("</style>");
        StyleArea.InnerHtml = strCSS.ToString();
        // ctrlno is the number of registered controls, one past the highest array index. A form
        // with no registered controls yields "var ctrlno=0;".
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");
        // The finished snippet is stored as text in txtArray. For example, a single phone text box
        // gives the four array declarations, then arrCtrlID[0]='sys_phone'; with its client ID and
        // type 'TEXTBOX', then var ctrlno=1;.
        txtArray.Text = sbTxt.ToString();
    }

    #endregion
}
