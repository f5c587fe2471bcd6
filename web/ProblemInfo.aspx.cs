/*
 * Turns an XML layout into the problem record screen at run time. Each child of xmlForm's root
 * element is matched by its name prefix, or by the field named in its inner text, and becomes
 * absolutely positioned controls in phCtrls, filled from the record through GetValue. On postback,
 * picker fields take their text from hidden server boxes that the first load seeds, so their
 * values survive round trips. Entry controls are listed in a client script through sbTxt and the
 * running index nLen. Image buttons post back to their sys_buttonN_Click handlers, or, without
 * bAllowChange, call CheckAllowed and may open a related page keyed by
 * ViewState["sys_problem_id"].
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.DirectoryServices;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Web.SessionState;
using ImageButton = System.Web.UI.WebControls.ImageButton;

using Telerik.Web.UI;
using Infragistics.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.EditorControls;

public partial class ProblemInfo : System.Web.UI.Page, IRequiresSessionState
{
        #region LoadCtrl
    /// <summary>
    /// Builds the record form from xmlForm. Each child element of the layout becomes one or more
    /// controls under phCtrls, chosen by the prefix of the element name, and the element's inner
    /// text names the record field. Alongside, it writes a script into txtArray that declares
    /// arrays listing the data-entry controls, and a style block into StyleArea for drop-down
    /// fonts. These controls are created in code, so view state and click events reach them only if
    /// this runs on every request with the same layout and yields the same IDs in the same order.
    /// </summary>
    private void LoadCtrl()
    {
        // All controls, icons and wrapper divs built below go into this one placeholder. They are
        // appended in the layout's element order and never inserted at a position, so a later
        // element always renders after an earlier one, even when their top and left put it above
        // or beside it on screen.
        Control ctrlParent = this.phCtrls;
        // The script keeps four parallel arrays indexed by nLen. They hold the field name, the
        // rendered client ID, a type tag of "DD", "TEXTBOX" or "HTML", and, for HTML editors only,
        // the column size. Every registration below writes one index into each array and then
        // increments nLen, so the entries stay aligned.
        sbTxt = new StringBuilder();
        // The declarations are written before any entry. When the browser runs the script, the
        // index assignments appended during the loop therefore find their arrays already created,
        // whatever order the elements came in.
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        // Only HTML editor entries write into this array. On the client, arrCtrlSize at the index
        // of a drop-down, list box or text box reads as undefined rather than as a column size, so
        // client code must check the type tag before using it.
        sbTxt.Append("var arrCtrlSize = new Array();");
        // One style element collects the font rule of every drop-down built below. With no
        // drop-downs in the layout, it is still closed and written after the loop as an empty
        // style element.
        StringBuilder sbHTML = new StringBuilder("<style type=\"text/css\">");

        // Counts the request-type drop-downs, starting at 1. Each one takes the current count into
        // its ID and its Index attribute, so two such elements become ddsys_requesttype_id1 and
        // ddsys_requesttype_id2.
        int nddrtCnt = 1;

        // Elements are handled in document order, which fixes both the order of controls in the
        // placeholder and their positions in the script arrays. When several elements carry
        // tabindex 1, each calls Focus and the last one processed keeps it.
        if (xmlForm.DocumentElement != null)
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // Fetched once per element from the field named by the inner text. Branches that need
            // another column, such as the forename and surname remaps, look it up again.
            string strValue = GetValue(node.InnerText);

            // Stores the element name, not a client ID, of the editable problem-date element.
            // Read-only displays of the same field are excluded so they cannot replace it. With
            // several editable date elements, the last one wins.
            if (!node.Name.Contains("readonlyfield") && node.InnerText == "sys_problemdate")
            {
                // Nothing in this method clears this session key. A name stored by an earlier
                // build stays in the session when a later layout has no editable problem-date
                // element, and it carries over to any other page that reads the same session.
                Session["dtPrbDateID"] = node.Name;
            }

            // The hidden fields are seeded from the record only on the first load. On postback
            // they keep whatever was posted, and the picker branches below read them back instead
            // of the record value.
            if (!IsPostBack)
            {
                // Only the seven field names in the switch seed a hidden box. Any other inner text
                // matches no case, and the switch does nothing for it. A layout that names the
                // same picker field twice seeds the hidden box twice with the same value.
                string sysFieldTag = node.InnerText;
                switch (sysFieldTag)
                {
                    case "sys_siteid":
                        // Each hidden box gets the same string that the matching visible box shows
                        // on first load. The two start equal and part only through what the client
                        // writes into the hidden field before a postback.
                        sys_siteidH.Text = strValue;
                        break;
                    case "sys_solution_id":
                        sys_solution_idH.Text = strValue;
                        break;
                    case "sys_requesttype_id":
                        sys_requesttype_idH.Text = strValue;
                        break;
                    case "sys_assignedto":
                        sys_assignedtoH.Text = strValue;
                        break;
                    case "sys_loggedby":
                        sys_loggedbyH.Text = strValue;
                        break;
                    case "sys_eusername":
                        sys_eusernameH.Text = strValue;
                        break;
                    case "sys_assignedtoanalgroup":
                        sys_assignedtoanalgroupH.Text = strValue;
                        break;
                }
            }

            // Tab
            if (node.Name == "tab")
            {
                // With bShowTab false, the tab element produces nothing, and no other branch
                // handles it.
                if (bShowTab == true)
                {
                    // View state is off for the tab control, so its tabs are rebuilt by AddTabs on
                    // every request.
                    WebTab tabMain = new WebTab();
                    tabMain.Tabs.Clear();
                    tabMain.EnableViewState = false;

                    // Width and height fall back to 200 and 100 pixels when the attribute is
                    // missing or not numeric.
                    string strABC = node.GetAttribute("width");
                    string strTabHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strABC))
                    {
                        tabMain.Width = new Unit(strABC + "px");
                    }
                    else
                    {
                        tabMain.Width = new Unit("200px");
                    }
                    if (LayUtil.IsNumeric(strTabHeight))
                    {
                        tabMain.Height = new Unit(strTabHeight + "px");
                    }
                    else
                    {
                        tabMain.Height = new Unit("100px");
                    }
                    // Keeps the pixel height as a bare number; a height attribute of 350 gives
                    // "350".
                    this.strTabHeight = tabMain.Height.Value.ToString();
                    // The caption attribute is used only as the tooltip of the whole tab control.
                    // An element without one gets an empty tooltip.
                    tabMain.ToolTip = node.GetAttribute("caption");
                    tabMain.Font.Name = node.GetAttribute("font-family");
                    // This reads the font-sizepx attribute whole. Unlike the other elements, no
                    // "px" is appended here, so the attribute must carry the full size string.
                    tabMain.Font.Size = new FontUnit(node.GetAttribute("font-sizepx"));
                    // Top and left are pasted into the style with no numeric check. A top of "120"
                    // gives "120px", while a missing attribute gives the bare string "px", because
                    // GetAttribute returns an empty string for an absent attribute. Every element
                    // type below builds its position the same way.
                    tabMain.Style["Top"] = (node.GetAttribute("top") + "px");
                    tabMain.Style["Left"] = (node.GetAttribute("left") + "px");
                    tabMain.Style["Position"] = "absolute";
                    // Colour parsing is left to LayUtil.GetColorFrmStr for every control in this
                    // method. The attribute string is passed unchanged, including an empty one
                    // when the layout gives no colour.
                    tabMain.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // Only the exact string "1" counts as first in tab order, so "01" or " 1" set
                    // no focus. The same literal comparison is repeated for every element type
                    // below.
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tabMain.Focus();
                    }

                    // The fixed ID ties the resizing extender and textTabCIdH to this control. The
                    // extender targets "tabMain" by name, so a second tab element in one layout
                    // would repeat the ID.
                    tabMain.ID = "tabMain";
                    tabMain.EnableOverlappingTabs = true;
                    tabMain.TabMoving.Enabled = false;
                    tabMain.AutoPostBackFlags.TabMoved = AutoPostBackFlag.On;
                    // The handler is attached to a new control object on every build. A TabMoved
                    // postback reaches tab_TabItemsMoved only because this branch runs again on
                    // that request and creates a tab with the same ID.
                    tabMain.TabItemsMoved += new TabItemsMovedEventHandler(tab_TabItemsMoved);

                    // The resizing extender is a separate control added right after the tab. It
                    // holds no object reference to tabMain and finds its target only through
                    // TargetControlID when rendered.
                    Infragistics.WebUI.WebResizingExtender wre = new Infragistics.WebUI.WebResizingExtender();

                    // Must match tabMain.ID. The client functions myResizeFnc and myResizingFnc
                    // and the hand0 class are looked up by name on the page.
                    wre.TargetControlID = "tabMain";
                    wre.OnClientResize = "myResizeFnc";
                    wre.OnClientResizing = "myResizingFnc";

                    wre.HandleClass = "hand0";

                    // Both controls are added before AddTabs runs, so the extender already sits
                    // beside its target in the tree when the tabs are filled in.
                    ctrlParent.Controls.Add(tabMain);
                    ctrlParent.Controls.Add(wre);
                    // Read after the tab is added to the placeholder, so the client ID carries the
                    // naming-container prefix.
                    textTabCIdH.Text = tabMain.ClientID;

                    // Tabs are added only after the tab control is in the tree.
                    AddTabs(tabMain);
                }
            }
            // Label
            else if ((node.Name.Length >= 5) && (node.Name.Substring(0, 5).ToLower() == "label"))
            {
                // A label shows text from the layout, the element's own inner text, rather than a
                // record field. RplTm receives the Application state along with that text.
                Label lblText = new Label();
                // Label text comes from the layout, passed through RplTm, and is not HTML-encoded.
                // Record values in the read-only branch below are encoded.
                lblText.Text = LayUtil.RplTm(Application, node.InnerText);
                lblText.ID = "lb" + node.Name;
                lblText.Style["Top"] = (node.GetAttribute("top") + "px");
                lblText.Style["Left"] = (node.GetAttribute("left") + "px");
                lblText.Style["Position"] = "absolute";
                lblText.Font.Name = node.GetAttribute("font-family");
                // The font-size attribute is a bare number with "px" added, so "12" gives a
                // 12-pixel font. Read-only fields, hyperlinks, text boxes and date pickers use the
                // same rule, while drop-downs pass the same string into the style block.
                lblText.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lblText.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                // Of all the element types here, only labels read font-bold. The comparison is
                // exact, so "True" or "1" leaves the text at normal weight.
                if (node.GetAttribute("font-bold") == "true")
                {
                    lblText.Font.Bold = true;
                }
                ctrlParent.Controls.Add(lblText);
                if (node.GetAttribute("tabindex") == "1")
                {
                    lblText.Focus();
                }
            }
            // Readonly Field
            else if ((node.Name.Length >= 13) && (node.Name.Substring(0, 13).ToLower() == "readonlyfield"))
            {
                // Read-only fields are plain labels. Their values are shown but never posted back,
                // and they are never listed in the script arrays, so client code that walks
                // arrCtrlID does not see them.
                Label lblText = new Label();

                // The branches below pick the display text by field. They cover status, the two
                // minute counts, forename and surname with their remaps, and every other field as
                // encoded record text.
                if (node.InnerText == "sys_problem_status")
                {
                    // The status text is shown only once the record has an id; a new record gets
                    // an empty label.
                    if ((this.ViewState["sys_problem_id"] != null) && (this.ViewState["sys_problem_id"].ToString() != ""))
                    {
                        // A status code missing from htStatus is displayed as "Closed".
                        if (htStatus[strValue] != null)
                        {
                            // htStatus is keyed by the raw stored status string. With a status of
                            // "2" mapped to some text, that text is encoded and shown.
                            lblText.Text = HttpUtility.HtmlEncode(htStatus[strValue].ToString());
                        }
                        else
                        {
                            lblText.Text = "Closed";
                        }
                    }
                    else
                    {
                        lblText.Text = "";
                    }

                }
                else if (node.InnerText == "sys_problem_24mins" || node.InnerText == "sys_problem_hdmins")
                {
                    // Both minute counts become display text through Mins2Time, formatted by the
                    // statsdurationdisplay setting.
                    string strStats = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    lblText.Text = RequestDA.Mins2Time(strValue, strStats);
                }
                else
                {
                    if (node.InnerText == "sys_forename")
                    {
                        string disptablename = node.GetAttribute("displaytable");
                        string disptablelink = node.GetAttribute("displaytablelink");
                        string mastertablelink = node.GetAttribute("mastertablelink");

                        // strname starts as the plain field name. It changes only when the display
                        // table is "user" and the master link is one of the two recognised names,
                        // so a display table of "site" keeps sys_forename.
                        string strname = node.InnerText;
                        // With displaytable "user", one forename tag can show either person. A
                        // mastertablelink of sys_assignedto reads assignedto_forename,
                        // sys_loggedby reads loggedby_forename, and anything else keeps
                        // sys_forename.
                        if (disptablename == "user")
                        {
                            if (mastertablelink == "sys_assignedto")
                            {
                                strname = "assignedto_forename";
                            }
                            else if (mastertablelink == "sys_loggedby")
                            {
                                strname = "loggedby_forename";
                            }
                        }
                        lblText.Text = HttpUtility.HtmlEncode(GetValue(strname));
                    }
                    else if (node.InnerText == "sys_surname")
                    {
                        string disptablename = node.GetAttribute("displaytable");
                        string disptablelink = node.GetAttribute("displaytablelink");
                        string mastertablelink = node.GetAttribute("mastertablelink");

                        string strname = node.InnerText;
                        // The same remapping applies to surnames, giving assignedto_surname or
                        // loggedby_surname.
                        if (disptablename == "user")
                        {
                            if (mastertablelink == "sys_assignedto")
                            {
                                strname = "assignedto_surname";
                            }
                            else if (mastertablelink == "sys_loggedby")
                            {
                                strname = "loggedby_surname";
                            }
                        }
                        lblText.Text = HttpUtility.HtmlEncode(GetValue(strname));
                    }
                    else
                    {
                        // Other fields show the record value encoded, so markup stored in the data
                        // appears as literal text in the label rather than as formatting.
                        lblText.Text = HttpUtility.HtmlEncode(strValue);
                    }
                }
                // IDs are "lb" plus the element name, so element names must be unique within the
                // layout.
                lblText.ID = "lb" + node.Name;
                lblText.Style["Top"] = (node.GetAttribute("top") + "px");
                lblText.Style["Left"] = (node.GetAttribute("left") + "px");
                lblText.Style["Position"] = "absolute";
                lblText.Font.Name = node.GetAttribute("font-family");
                lblText.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lblText.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                ctrlParent.Controls.Add(lblText);
                if (node.GetAttribute("tabindex") == "1")
                {
                    lblText.Focus();
                }
            }
            // Hyperlink
            else if ((node.Name.Length >= 9) && (node.Name.Substring(0, 9).ToLower() == "hyperlink"))
            {
                // The link's address comes from the url attribute after placeholder replacement.
                // The inner text serves only as link text, and only in the text-link case.
                HyperLink hlText = new HyperLink();
                // An empty target attribute leaves the link opening in the same window, because
                // HyperLink writes no target attribute for an empty Target.
                hlText.Target = node.GetAttribute("target");
                // Placeholders in the url attribute are filled from dsOldValue through RplDataVal.
                hlText.NavigateUrl = LayUtil.RplDataVal(node.GetAttribute("url"), dsOldValue);
                // An image attribute turns this into an image link with imagealt as its tooltip.
                // Font and colour apply only to text links.
                if (node.GetAttribute("image") != "")
                {
                    // An image link shows only the picture. Its inner text is ignored, and the
                    // font and colour attributes are not applied.
                    hlText.ImageUrl = node.GetAttribute("image");
                    hlText.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                }
                else
                {
                    hlText.Text = LayUtil.RplTm(Application, node.InnerText);
                    hlText.Font.Name = node.GetAttribute("font-family");
                    hlText.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hlText.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                }
                hlText.ID = "hl" + node.Name;
                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                {
                    // The tabindex must fit in a short; short.Parse throws for values outside
                    // -32768 to 32767.
                    hlText.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                }
                hlText.Style["Top"] = (node.GetAttribute("top") + "px");
                hlText.Style["Left"] = (node.GetAttribute("left") + "px");
                hlText.Style["Position"] = "absolute";
                ctrlParent.Controls.Add(hlText);
                if (node.GetAttribute("tabindex") == "1")
                {
                    hlText.Focus();
                }
            }
            // Field (DropDown / TextBox)
            else if ((node.Name.Length >= 5) && (node.Name.Substring(0, 5).ToLower() == "field"))
            {
                // Drop Down
                if ((node.Name.Length >= 6) && (node.Name.Substring(0, 6).ToLower() == "fieldc"))
                {

                    // Any element whose name starts with fieldc becomes a drop-down, whatever type
                    // htCols gives its column. Its items come only from the values attribute, not
                    // from the database, so the htCols and htColSize tables are not consulted for
                    // it.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        // DDDefWidth applies when the width attribute is missing or not numeric.
                        strddWidth = LayUtil.DDDefWidth;
                    }
                    // The width is always taken in pixels. A width attribute of 180 gives 180px,
                    // and DDDefWidth is used the same way when the attribute fails IsNumeric.
                    dd.Width = new Unit(strddWidth + "px");
                    dd.Style["Top"] = (node.GetAttribute("top") + "px");
                    dd.Style["Left"] = (node.GetAttribute("left") + "px");
                    dd.Style["Position"] = "absolute";

                    // Drop-downs higher on the page get a higher stacking order, so an open list
                    // covers the controls below it. A top of 120 gives z-index 19880 and a top of
                    // 300 gives 19700. A top that is not an integer keeps 20000.
                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop) == true)
                    {
                        strZIndex = (20000 - nTop).ToString();
                    }

                    // A top above 20000 makes the index negative, so a top of 20500 gives -500.
                    // Equal tops give equal z-indexes, and then markup order decides which list
                    // covers the other.
                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // The drop-down font goes into the shared style block rather than onto the
                    // control's Font.
                    sbHTML.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;

                    // A blank choice is offered unless the layout marks the field userreq="true".
                    bool bAllowBlank = false;
                    if (node.GetAttribute("userreq") != "true")
                    {
                        bAllowBlank = true;
                    }
                    // Items must exist before SelectedValue is set. An empty value leaves the
                    // default selection.
                    SetDropDown(dd, node.GetAttribute("values"), bAllowBlank);
                    if (strValue != "")
                    {
                        // Unlike the picker text boxes, this drop-down gets the stored record
                        // value on every build, first load and postback alike. No hidden field
                        // takes part.
                        dd.SelectedValue = strValue;
                    }
                    ctrlParent.Controls.Add(dd);

                    // Read after the drop-down is in the tree, so dd.ClientID includes the
                    // container prefix that client script needs.
                    sbTxt.Append("arrCtrlID[");
                    // Indexes follow creation order across all branches. If nLen is 0 on entry and
                    // the layout holds two drop-downs and then a text box, they take 0, 1 and 2,
                    // and ctrlno ends at 3.
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // The rendered client ID is stored, not the server ID, so client script can
                    // find the element directly in the page without rebuilding naming-container
                    // prefixes.
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // The type tag tells client code what kind of control sits at this index.
                    // Drop-downs, request-type chains and both list boxes all use "DD".
                    sbTxt.Append("DD");
                    sbTxt.Append("';");

                    // Every registration ends with this increment. Without it the next control
                    // would overwrite this entry in all three arrays.
                    nLen++;

                    // Read-only drop-downs stay registered in the arrays; they are only disabled.
                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (htCols[node.InnerText] != null)
                {
                    // A field element whose column is missing from htCols produces no control at
                    // all and takes no array index. Otherwise the htmleditor attribute is checked
                    // first, and then the column's type string, such as "DateTime" or "Decimal",
                    // picks a date picker or a text box.
                    string strtype = htCols[node.InnerText].ToString();
                    if (node.GetAttribute("htmleditor") == "true")
                    {
                        // Editor creation, including the editor's ID and size, is left to
                        // LayUtil.CreateHTMLEditor. This branch sets only the content, the client
                        // command hook, the placement and the array registration.
                        Telerik.Web.UI.RadEditor htmlForm = LayUtil.CreateHTMLEditor(this.Page, node);

                        // The editor gets the raw stored markup, not an encoded copy.
                        htmlForm.Content = strValue;
                        // The value names a client function that the page must define. The editors
                        // built for sys_ fields further down register the same function name.
                        htmlForm.OnClientCommandExecuting = "OnClientCommandExecuting";

                        // The editor is wrapped in an absolutely positioned div, so the layout
                        // coordinates apply to the whole editor.
                        HtmlGenericControl newHtmlDiv = new HtmlGenericControl("div");
                        newHtmlDiv.Style["Top"] = (node.GetAttribute("top") + "px");
                        newHtmlDiv.Style["Left"] = (node.GetAttribute("left") + "px");
                        newHtmlDiv.Style["Position"] = "absolute";
                        newHtmlDiv.Controls.Add(htmlForm);
                        // The wrapper div goes into the placeholder and the editor into the div.
                        // The editor's ClientID, read below, therefore reflects its place inside
                        // that div.
                        ctrlParent.Controls.Add(newHtmlDiv);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(htmlForm.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // htColSize must hold an entry for every column listed in htCols; a
                        // missing one makes ToString throw here. Only HTML editors fill
                        // arrCtrlSize.
                        sbTxt.Append(htColSize[node.InnerText].ToString());
                        sbTxt.Append("';");

                        nLen++;

                        if (UserReadOnly(node))
                        {
                            // Editors are disabled rather than made read-only, as drop-downs are,
                            // and like them they keep their place in the arrays.
                            htmlForm.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            htmlForm.Focus();
                        }
                    }
                    else if (strtype == "DateTime")
                    {
                        // Date pickers fall back to DatePickerDefWidth, a default separate from
                        // the text-box and drop-down widths.
                        string strddWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strddWidth))
                        {
                            strddWidth = LayUtil.DatePickerDefWidth;
                        }
                        // Date pickers are never written to the script arrays, here or in the
                        // problem-date and close-date branches. ctrlno does not count them, and
                        // client code that walks arrCtrlID never reaches a date.
                        WebDatePicker dpUpdateOn = new WebDatePicker();
                        dpUpdateOn.Width = new Unit(strddWidth + "px");
                        // The "datepicker" prefix plus the element name gives each picker the same
                        // ID on every request, which lets its posted value find it again.
                        dpUpdateOn.ID = "datepicker" + node.Name;
                        // "g" is the general pattern of the current culture: short date followed
                        // by short time.
                        dpUpdateOn.DisplayModeFormat = "g";
                        dpUpdateOn.EditModeFormat = "g";
                        dpUpdateOn.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                        // Localize
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            // With applocaltime on, the display format becomes the session's
                            // culture string, so Session["strculture"] must be set. The edit
                            // format stays "g".
                            dpUpdateOn.DisplayModeFormat = Session["strculture"].ToString();
                        }

                        dpUpdateOn.Font.Name = node.GetAttribute("font-family");
                        dpUpdateOn.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        dpUpdateOn.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        dpUpdateOn.Style["Top"] = (node.GetAttribute("top") + "px");
                        dpUpdateOn.Style["Left"] = (node.GetAttribute("left") + "px");
                        dpUpdateOn.Style["Position"] = "absolute";
                        // The calendar slides open to the right, the same setting that the
                        // problem-date and close-date pickers use.
                        dpUpdateOn.CalendarAnimation.SlideOpenDirection = SlideDirection.Right;

                        // UpdateOn
                        if (strValue != "")
                        {
                            // Parsed with the current culture; a stored value that does not parse
                            // throws.
                            DateTime dtUpdateOn = DateTime.Parse(strValue);
                            dpUpdateOn.Value = dtUpdateOn;
                        }
                        else
                        {
                            // An empty date is filled with the server's current time only when
                            // autopopulate is "true". Otherwise the picker is made nullable and
                            // left blank.
                            if (node.GetAttribute("autopopulate") == "true")
                            {
                                // DateTime.Now is the server's local clock, not the user's. Unlike
                                // the problem-date branch, no UtcTimeset offset is added here.
                                DateTime dtUpdateOn = DateTime.Now;
                                dpUpdateOn.Value = dtUpdateOn;
                            }
                            else
                            {
                                // Nullable is set only on this path. A picker that got a stored or
                                // current value keeps the control's default nullability.
                                dpUpdateOn.Nullable = true;
                                dpUpdateOn.Value = null;
                            }
                        }
                        ctrlParent.Controls.Add(dpUpdateOn);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dpUpdateOn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dpUpdateOn.Focus();
                        }
                        if (UserReadOnly(node))
                        {
                            // Date pickers are made read-only rather than disabled, unlike the
                            // drop-downs and editors in this method.
                            dpUpdateOn.ReadOnly = true;
                        }
                    }
                    else
                    {
                        // Every other column type, including "Decimal" and any type string not
                        // named above, becomes a text box.
                        TextBox tbxForm = new TextBox();

                        tbxForm.ID = "text" + node.Name;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }
                        tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                        tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                        tbxForm.Style["Position"] = "absolute";
                        tbxForm.Font.Name = node.GetAttribute("font-family");
                        tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        string strddWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strddWidth))
                        {
                            strddWidth = LayUtil.TextDefWidth;
                        }
                        tbxForm.Width = new Unit(strddWidth + "px");

                        // A numeric height switches the box to multi-line. Without one the box
                        // stays single-line and no height is set.
                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            // A multi-line box renders as a textarea, which affects the MaxLength
                            // set below.
                            tbxForm.TextMode = TextBoxMode.MultiLine;
                            tbxForm.Height = new Unit(strHeight + "px");
                        }
                        // Decimal columns show two decimals: "12.5" becomes "12.50" and "3"
                        // becomes "3.00". Non-numeric text is left as it is.
                        if (strtype == "Decimal")
                        {
                            if (LayUtil.IsNumeric(strValue))
                            {
                                strValue = String.Format("{0:F2}", decimal.Parse(strValue));
                            }
                        }
                        // For types other than Decimal, the text is the stored string exactly as
                        // GetValue returned it, with no formatting or encoding.
                        tbxForm.Text = strValue;

                        // MaxLength follows the column size. A size that passes IsNumeric but
                        // fails int.Parse, such as one beyond int range, leaves MaxLength unset
                        // through the empty catch.
                        string strLen = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                // A column size of 50 caps input at 50 characters. ASP.NET does
                                // not render MaxLength for a box switched to multi-line above, so
                                // the cap holds only for single-line boxes.
                                tbxForm.MaxLength = int.Parse(strLen);
                            }
                            catch
                            { }
                        }
                        ctrlParent.Controls.Add(tbxForm);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(tbxForm.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        if (UserReadOnly(node))
                        {
                            // The browser still posts a read-only TextBox, but the server does not
                            // load posted text into it. The box keeps the value set here, unlike
                            // an editable box, which takes what the user typed.
                            tbxForm.ReadOnly = true;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            tbxForm.Focus();
                        }
                    }

                }
            }
            // Image
            else if ((node.Name.Length >= 5) && (node.Name.Substring(0, 5).ToLower() == "image"))
            {
                // Image elements draw a static picture from the layout. No record value is used,
                // and nothing is registered in the script arrays.
                HtmlImage img = new HtmlImage();
                // The inner text is the image source. Width and height are set only when numeric;
                // otherwise the image keeps its natural size.
                img.Src = node.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = (node.GetAttribute("top") + "px");
                img.Style["Left"] = (node.GetAttribute("left") + "px");
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                {
                    // Width and height go to the img element as attributes, not as style values,
                    // unlike top and left.
                    img.Width = int.Parse(node.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(node.GetAttribute("height")))
                {
                    img.Height = int.Parse(node.GetAttribute("height"));
                }
                ctrlParent.Controls.Add(img);
                if (node.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            // Button
            else if ((node.Name.Length >= 5) && (node.Name.Substring(0, 5).ToLower() == "sys_b"))
            {
                // Buttons marked hide produce nothing.
                if (LayUtil.GetAttribute(node, "hide") == "true")
                {
                    // A hidden button is skipped before any control is created. It takes no ID,
                    // and no click handler is wired for it on that request.
                    continue;
                }

                // Buttons marked ontab are not drawn by this loop.
                string strOnTab = LayUtil.GetAttribute(node, "ontab");
                if (strOnTab == "true")
                {
                    continue;
                }

                // Button Add
                if (node.Name == "sys_button1")
                {
                    ImageButton addBtn = new ImageButton();
                    // The server ID "imgbtn" plus the element name must come out the same on the
                    // postback, with bAllowChange still true, for the click to reach
                    // sys_button1_Click. If rights change between requests, the handler is not
                    // attached and the click does nothing on the server.
                    addBtn.ID = "imgbtn" + node.Name;
                    addBtn.ImageUrl = node.GetAttribute("image");
                    // With change rights, the click runs disablebuttonaftersavee and then posts
                    // back under the button's name to reach sys_button1_Click. The trailing return
                    // false stops the browser's own image submit, so only the scripted postback is
                    // sent. Without rights, CheckAllowed runs and nothing is posted.
                    if (bAllowChange)
                    {
                        addBtn.OnClientClick = "javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
                        addBtn.Click += new ImageClickEventHandler(sys_button1_Click);
                    }
                    else
                    {
                        addBtn.OnClientClick = "CheckAllowed(this);return false;";
                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        addBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    // Tooltip and alternate text both come from imagealt through RplTm, so an
                    // image that fails to load still shows the same label as the hover text.
                    addBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    addBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    addBtn.Style["cursor"] = "hand";
                    addBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    addBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    addBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(addBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(addBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        addBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        addBtn.Focus();
                    }
                }
                // Button Edit
                else if (node.Name == "sys_button2")
                {
                    // With rights, the edit button posts back to sys_button2_Click. Without
                    // rights, it goes straight to the status page, as the script below shows.
                    ImageButton editBtn = new ImageButton();
                    editBtn.ID = "imgbtn" + node.Name;
                    editBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        // Unlike the add button, this script posts back without calling
                        // disablebuttonaftersavee first. The remaining postback buttons below do
                        // the same.
                        editBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        editBtn.Click += new ImageClickEventHandler(sys_button2_Click);
                    }
                    else
                    {
                        // Without change rights this button never posts back. After CheckAllowed
                        // it navigates straight to the status page for the current id.
                        editBtn.OnClientClick = "CheckAllowed(this);document.location='ProblemChgStatus.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        editBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    editBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    editBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    editBtn.Style["cursor"] = "hand";
                    editBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    editBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    editBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(editBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(editBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        editBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        editBtn.Focus();
                    }
                }
                // Button Task
                else if (node.Name == "sys_button3")
                {
                    // The plain image is the default. Only a saved record that has tasks can swap
                    // it.
                    string strTaskImage = node.GetAttribute("image");
                    int nTaskCnt = 0;
                    // ViewState["sys_problem_id"] must be present here, even if empty. Tasks are
                    // counted only when the id is non-empty, so a new record shows 0 items and the
                    // plain image.
                    if (this.ViewState["sys_problem_id"].ToString() != "")
                    {
                        // The count comes from ProblemDA for the id held in view state. It also
                        // feeds the tooltip below, so the image and the item count always agree.
                        nTaskCnt = ProblemDA.GetProblemTaskCnt(this.ViewState["sys_problem_id"].ToString());
                        // The hasitemsimage swap needs both at least one task and a non-empty
                        // attribute.
                        if ((nTaskCnt > 0) && (node.GetAttribute("hasitemsimage") != ""))
                        {
                            strTaskImage = node.GetAttribute("hasitemsimage");
                        }
                    }

                    ImageButton taskBtn = new ImageButton();
                    taskBtn.ID = "imgbtn" + node.Name;
                    taskBtn.ImageUrl = strTaskImage;
                    if (bAllowChange)
                    {
                        taskBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        taskBtn.Click += new ImageClickEventHandler(sys_button3_Click);
                    }
                    else
                    {
                        // The id goes into the address as it stands in view state. For an unsaved
                        // record it is empty, which gives UserTask.aspx?sys_problem_id= with no
                        // value.
                        taskBtn.OnClientClick = "CheckAllowed(this);document.location='UserTask.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    // Tooltip and alternate text carry the count, as the imagealt text followed by
                    // " (3 items)" for three tasks.
                    taskBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nTaskCnt.ToString() + " items)";
                    taskBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nTaskCnt.ToString() + " items)";
                    taskBtn.Style["cursor"] = "hand";
                    taskBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    taskBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    taskBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(taskBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(taskBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        taskBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        taskBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button4")
                {
                    // This one is a plain link to GetListURL, with no ID, no server click and no
                    // postback registration.
                    HyperLink mailBtn = new HyperLink();

                    // GetListURL is called on every build. Clicking the link is a plain
                    // navigation, so bAllowChange has no effect on this button and CheckAllowed is
                    // never called for it.
                    mailBtn.NavigateUrl = GetListURL();
                    mailBtn.ImageUrl = node.GetAttribute("image");
                    mailBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    mailBtn.Style["cursor"] = "hand";
                    mailBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    mailBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    mailBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(mailBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        mailBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        mailBtn.Focus();
                    }
                }
                // Button History
                else if (node.Name == "sys_button5")
                {
                    ImageButton histBtn = new ImageButton();
                    histBtn.ID = "imgbtn" + node.Name;
                    histBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        histBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        histBtn.Click += new ImageClickEventHandler(sys_button5_Click);
                    }
                    else
                    {
                        // Without rights, this opens the history page for the current id directly,
                        // using the same concatenation as the other navigation buttons.
                        histBtn.OnClientClick = "CheckAllowed(this);document.location='ProblemHistory.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "';return false;";
                    }
                    histBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    histBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    histBtn.Style["cursor"] = "hand";
                    histBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    histBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    histBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(histBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(histBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        histBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        histBtn.Focus();
                    }
                }
                // Button Attachment
                else if (node.Name == "sys_button6")
                {
                    // The attachment count is fetched before the button is built, so the chosen
                    // image and the count in the tooltip come from the same query.
                    string strHistImage = node.GetAttribute("image");
                    // The count is queried with whatever id is in view state, including an empty
                    // one.
                    int nAttchCnt = ProblemDA.GetProblemAttchCnt(this.ViewState["sys_problem_id"].ToString());
                    // With 2 attachments and a non-empty hasitemsimage, the button uses that
                    // image. With 0 attachments, or with the attribute empty, it keeps the plain
                    // image.
                    if ((nAttchCnt > 0) && (node.GetAttribute("hasitemsimage") != ""))
                    {
                        strHistImage = node.GetAttribute("hasitemsimage");
                    }

                    ImageButton attchBtn = new ImageButton();
                    attchBtn.ID = "imgbtn" + node.Name;
                    // The variable name aside, this is the attachment image chosen above.
                    attchBtn.ImageUrl = strHistImage;
                    if (bAllowChange)
                    {
                        attchBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        attchBtn.Click += new ImageClickEventHandler(sys_button6_Click);
                    }
                    else
                    {
                        attchBtn.OnClientClick = "CheckAllowed(this);document.location='ProblemAttach.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    attchBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nAttchCnt.ToString() + " items)";
                    attchBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nAttchCnt.ToString() + " items)";
                    attchBtn.Style["cursor"] = "hand";
                    attchBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    attchBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    attchBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(attchBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(attchBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        attchBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        attchBtn.Focus();
                    }
                }
                // Button Comment
                else if (node.Name == "sys_button7")
                {
                    // The node is kept before the inline check, so nodeComment is set even when no
                    // comment button is drawn.
                    nodeComment = node;
                    // Comment is now inline: a saved problem shows its comment list in the button's
                    // place.
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") == "true")
                    {
                        // Inline comments need a saved record. For a new record, the inline
                        // setting yields neither a list nor a button, because continue follows
                        // either way.
                        if (this.ViewState["sys_problem_id"].ToString() != "")
                        {
                            // FormPageBR.InlineComments builds the list from the same node, the
                            // comment and return page names, the key name, the id and the session.
                            // The control it returns goes straight into the placeholder in the
                            // button's position.
                            ctrlParent.Controls.Add(FormPageBR.InlineComments(node, "ProblemComment.aspx", "ProblemInfo.aspx", "sys_problem_id", ViewState["sys_problem_id"].ToString(), Session));
                        }
                        continue;
                    }

                    // The image starts plain and may be swapped below, depending on the total and
                    // read counts.
                    string strCommentImage = node.GetAttribute("image");
                    int nCommentCnt = 0;
                    int nCommentReadCnt = 0;
                    // Counts are read only for a saved record. Session["User"] must be set for the
                    // read count.
                    if (this.ViewState["sys_problem_id"].ToString() != "")
                    {
                        nCommentCnt = ProblemDA.GetCommentCntByProblemId(this.ViewState["sys_problem_id"].ToString());
                        nCommentReadCnt = ProblemDA.GetCommentReadCntByUserProblemId(this.ViewState["sys_problem_id"].ToString(), Session["User"].ToString());

                        // More comments than this user has read shows buttonhasunreaditemsimg, for
                        // example 5 comments with 3 read. All read shows hasitemsimage, for
                        // example 5 and 5. Each swap happens only when its attribute is non-empty.
                        if (nCommentCnt > 0)
                        {
                            if (nCommentCnt > nCommentReadCnt)
                            {
                                if (node.GetAttribute("buttonhasunreaditemsimg") != "")
                                {
                                    strCommentImage = node.GetAttribute("buttonhasunreaditemsimg");
                                }
                            }
                            else if (node.GetAttribute("hasitemsimage") != "")
                            {
                                strCommentImage = node.GetAttribute("hasitemsimage");
                            }
                        }
                    }

                    ImageButton commentBtn = new ImageButton();
                    commentBtn.ID = "imgbtn" + node.Name;
                    commentBtn.ImageUrl = strCommentImage;
                    if (bAllowChange)
                    {
                        commentBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        commentBtn.Click += new ImageClickEventHandler(sys_button7_Click);
                    }
                    else
                    {
                        // Without rights, this opens ProblemComment.aspx for the id held in view
                        // state.
                        commentBtn.OnClientClick = "CheckAllowed(this);document.location='ProblemComment.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    // The tooltip shows the total comment count, not the unread count.
                    commentBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nCommentCnt.ToString() + " items)";
                    commentBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nCommentCnt.ToString() + " items)";
                    commentBtn.Style["cursor"] = "hand";
                    commentBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    commentBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    commentBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(commentBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(commentBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        commentBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        commentBtn.Focus();
                    }
                }
                // Button Template
                else if (node.Name == "sys_button9")
                {
                    // No ID and no server handler are set. With rights, the click only runs
                    // selecttemplate on the client.
                    ImageButton tempBtn = new ImageButton();
                    // With no ID set, the button gets an automatically generated one that depends
                    // on its position among the placeholder's children. Adding or removing an
                    // earlier unnamed control changes it.
                    tempBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        tempBtn.OnClientClick = "selecttemplate();return false;";
                    }
                    else
                    {
                        tempBtn.OnClientClick = "CheckAllowed(this);return false;";
                    }
                    tempBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    tempBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    tempBtn.Style["cursor"] = "hand";
                    tempBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    tempBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    tempBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(tempBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(tempBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tempBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tempBtn.Focus();
                    }
                }
                // Button Copy
                else if (node.Name == "sys_button10")
                {
                    // The copy button exists only when the showcopyrequest setting is "true";
                    // otherwise the element produces nothing.
                    if (SysDA.GetSettingValue("showcopyrequest", Application) == "true")
                    {
                        // Same shape as the close button below, wired to sys_button10_Click. Like
                        // the other postback buttons here, it does not call
                        // disablebuttonaftersavee.
                        ImageButton addBtn = new ImageButton();
                        addBtn.ID = "imgbtn" + node.Name;
                        addBtn.ImageUrl = node.GetAttribute("image");
                        if (bAllowChange)
                        {
                            addBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            addBtn.Click += new ImageClickEventHandler(sys_button10_Click);
                        }
                        else
                        {
                            addBtn.OnClientClick = "CheckAllowed(this);return false;";
                        }
                        addBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                        addBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                        addBtn.Style["cursor"] = "hand";
                        addBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                        addBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                        addBtn.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(addBtn);

                        // Prevent button's postback from being blocked by being contained in update panel
                        this.ScriptManager1.RegisterPostBackControl(addBtn);

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            addBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            addBtn.Focus();
                        }
                    }
                }
                // Button Close
                else if (node.Name == "sys_button11")
                {
                    // The close button has no setting gate. It posts to sys_button11_Click, or
                    // without rights only runs CheckAllowed and goes nowhere.
                    ImageButton addBtn = new ImageButton();
                    addBtn.ID = "imgbtn" + node.Name;
                    addBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        addBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        addBtn.Click += new ImageClickEventHandler(sys_button11_Click);
                    }
                    else
                    {
                        addBtn.OnClientClick = "CheckAllowed(this);return false;";
                    }
                    addBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    addBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    addBtn.Style["cursor"] = "hand";
                    addBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    addBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    addBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(addBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(addBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        addBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        addBtn.Focus();
                    }
                }
                // Button Callback
                else if (node.Name == "sys_button12")
                {
                    // The callback button posts to sys_button12_Click, or without rights goes to
                    // ProblemCallback.aspx for the current id.
                    ImageButton editBtn = new ImageButton();
                    editBtn.ID = "imgbtn" + node.Name;
                    editBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        editBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        editBtn.Click += new ImageClickEventHandler(sys_button12_Click);
                    }
                    else
                    {
                        editBtn.OnClientClick = "CheckAllowed(this);document.location='ProblemCallback.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    editBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    editBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    editBtn.Style["cursor"] = "hand";
                    editBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    editBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    editBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(editBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(editBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        editBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        editBtn.Focus();
                    }
                }
                // Button Cost
                else if (node.Name == "sys_button13")
                {
                    // The cost button posts to sys_button13_Click, or without rights opens
                    // ProblemCost.aspx for the current id.
                    ImageButton costBtn = new ImageButton();
                    costBtn.ID = "imgbtn" + node.Name;
                    costBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        costBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        costBtn.Click += new ImageClickEventHandler(sys_button13_Click);
                    }
                    else
                    {
                        costBtn.OnClientClick = "CheckAllowed(this);document.location='ProblemCost.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    costBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    costBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    costBtn.Style["cursor"] = "hand";
                    costBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    costBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    costBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(costBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(costBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        costBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        costBtn.Focus();
                    }
                }
                // Button Link
                else if (node.Name == "sys_button14")
                {
                    // The link button posts to sys_button14_Click, or without rights opens
                    // ProblemLink.aspx for the current id.
                    ImageButton linkBtn = new ImageButton();
                    linkBtn.ID = "imgbtn" + node.Name;
                    linkBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        linkBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        linkBtn.Click += new ImageClickEventHandler(sys_button14_Click);
                    }
                    else
                    {
                        linkBtn.OnClientClick = "CheckAllowed(this);document.location='ProblemLink.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    linkBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    linkBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    linkBtn.Style["cursor"] = "hand";
                    linkBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    linkBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    linkBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(linkBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(linkBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        linkBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        linkBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button16")
                {
                    // With rights, this posts to sys_button16_Click. Without rights, it opens a
                    // new change record seeded from this problem, as the script below shows.
                    ImageButton linkBtn = new ImageButton();
                    linkBtn.ID = "imgbtn" + node.Name;
                    linkBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        linkBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        linkBtn.Click += new ImageClickEventHandler(sys_button16_Click);
                    }
                    else
                    {
                        // Without rights, this navigates to ChangeInfo.aspx with this record's id
                        // passed as newfromproblem.
                        linkBtn.OnClientClick = "CheckAllowed(this);document.location='ChangeInfo.aspx?newfromproblem=" + this.ViewState["sys_problem_id"] + "'; return false;";
                    }
                    linkBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    linkBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    linkBtn.Style["cursor"] = "hand";
                    linkBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    linkBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    linkBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(linkBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(linkBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        linkBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        linkBtn.Focus();
                    }
                }
                else
                {
                    // Any other sys_b element becomes a generic image button that posts back to
                    // sys_button1_Click.
                    ImageButton extraBtn = new ImageButton();
                    extraBtn.ID = "imgbtn" + node.Name;
                    extraBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        extraBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        // All generic buttons share sys_button1_Click with the add button. The
                        // handler can tell them apart only through the sender, whose ID is
                        // "imgbtn" plus the element name.
                        extraBtn.Click += new ImageClickEventHandler(sys_button1_Click);
                    }
                    else
                    {
                        extraBtn.OnClientClick = "CheckAllowed(this);return false;";
                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        extraBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    extraBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    extraBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    extraBtn.Style["cursor"] = "hand";
                    extraBtn.Style["Top"] = (node.GetAttribute("top") + "px");
                    extraBtn.Style["Left"] = (node.GetAttribute("left") + "px");
                    extraBtn.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(extraBtn);

                    // Prevent button's postback from being blocked by being contained in update panel
                    this.ScriptManager1.RegisterPostBackControl(extraBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        extraBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        extraBtn.Focus();
                    }
                }
            }
            // SYS Field
            else if ((node.Name.Length >= 4) && (node.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                // Description, cause and solution elements marked ontab are skipped by this loop.
                if (node.InnerText == "sys_problem_description" || node.InnerText == "sys_problem_cause" || node.InnerText == "sys_problem_solution")
                {
                    // ontab is read only for these three fields. Every other sys_ field is built
                    // here whatever its ontab attribute says.
                    string strOnTab = LayUtil.GetAttribute(node, "ontab");
                    if (strOnTab == "true")
                    {
                        continue;
                    }
                }

                // Problem Id
                if (node.InnerText == "sys_problem_id")
                {
                    // The id is shown in a disabled box whatever UserReadOnly says. Disabled
                    // inputs are not submitted, and this box is not added to the script arrays.
                    TextBox tbxProblemID = new TextBox();
                    // The id box always shows the record value, on first load and on postback,
                    // because no hidden field backs it.
                    tbxProblemID.Text = strValue;
                    tbxProblemID.ID = "text" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxProblemID.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.TextDefWidth;
                    }
                    tbxProblemID.Width = new Unit(strddWidth + "px");
                    tbxProblemID.Font.Name = node.GetAttribute("font-family");
                    tbxProblemID.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tbxProblemID.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    tbxProblemID.Enabled = false;
                    tbxProblemID.Style["Top"] = (node.GetAttribute("top") + "px");
                    tbxProblemID.Style["Left"] = (node.GetAttribute("left") + "px");
                    tbxProblemID.Style["Position"] = "absolute";
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tbxProblemID.TextMode = TextBoxMode.MultiLine;
                        tbxProblemID.Height = new Unit(strHeight + "px");
                    }
                    // MaxLength follows the id column's size in htColSize, with the same empty
                    // catch as the other boxes.
                    string strLen = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            tbxProblemID.MaxLength = int.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    ctrlParent.Controls.Add(tbxProblemID);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxProblemID.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tbxProblemID.Focus();
                    }
                }
                else if (node.InnerText == "sys_problemdate")
                {
                    // The picker is chosen by inner text, so any sys_ element naming
                    // sys_problemdate builds it. That element's name is also the one stored in
                    // Session["dtPrbDateID"].
                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker dpUpdateOn = new WebDatePicker();
                    dpUpdateOn.Width = new Unit(strddWidth + "px");
                    dpUpdateOn.ID = "datepicker" + node.Name;
                    // The problem date cannot be cleared, so an empty stored value is always
                    // replaced by a time.
                    dpUpdateOn.Nullable = false;
                    dpUpdateOn.DisplayModeFormat = "g";
                    dpUpdateOn.EditModeFormat = "g";
                    dpUpdateOn.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                    // Localize
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        // When applocaltime is on, Session["strculture"] must hold a format
                        // string. ToString on a missing session value throws before the picker is
                        // added.
                        dpUpdateOn.DisplayModeFormat = Session["strculture"].ToString();
                    }

                    dpUpdateOn.Font.Name = node.GetAttribute("font-family");
                    dpUpdateOn.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    dpUpdateOn.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    dpUpdateOn.Style["Top"] = (node.GetAttribute("top") + "px");
                    dpUpdateOn.Style["Left"] = (node.GetAttribute("left") + "px");
                    dpUpdateOn.Style["Position"] = "absolute";
                    dpUpdateOn.CalendarAnimation.SlideOpenDirection = SlideDirection.Right;

                    // UpdateOn
                    if (strValue != "")
                    {
                        // Local Time Local
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            // Local Time Server
                            DateTime dtProblemOn = Convert.ToDateTime(strValue);
                            // Session["UtcTimeset"] holds a minute offset that is added to the
                            // stored time, and an offset of "+0" skips the shift. With "-300", a
                            // stored 14:00 is shown as 09:00.
                            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && (Session["UtcTimeset"] != null))
                            {
                                dtProblemOn = dtProblemOn.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }
                            // The shifted time is turned back into a string and parsed again below
                            // under the same current culture.
                            strValue = Convert.ToString(dtProblemOn);
                        }

                        // Without applocaltime, the stored string is parsed directly. With it, the
                        // shifted value's string form is parsed instead.
                        DateTime dtUpdateOn = DateTime.Parse(strValue);
                        dpUpdateOn.Value = dtUpdateOn;
                    }
                    else
                    {
                        // For an empty value the picker starts at the server's current time plus
                        // the same offset. A null or empty offset counts as 0, while
                        // non-integer text throws.
                        if ((SysDA.GetSettingValue("applocaltime", Application) == "true"))
                        {
                            // With an offset of "60", a server time of 10:00 starts the picker at
                            // 11:00. With "-300", it starts at 05:00.
                            DateTime dtUpdateOn0 = DateTime.Now;
                            dtUpdateOn0 = dtUpdateOn0.AddMinutes(Convert.ToString(Session["UtcTimeset"]) == "" ? 0 : Convert.ToInt32(Session["UtcTimeset"]));
                            dpUpdateOn.Value = dtUpdateOn0;
                        }
                        else
                        {
                            // Without applocaltime, an empty date shows the server's current time,
                            // with no offset.
                            DateTime dtUpdateOn = DateTime.Now;
                            dpUpdateOn.Value = dtUpdateOn;
                        }
                    }
                    ctrlParent.Controls.Add(dpUpdateOn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dpUpdateOn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dpUpdateOn.Focus();
                    }
                    if (UserReadOnly(node))
                    {
                        dpUpdateOn.ReadOnly = true;
                    }
                }
                // ClosedOn
                else if (node.InnerText == "sys_problem_closedate")
                {
                    // The close-date picker mirrors the problem-date one, except that no
                    // UtcTimeset shift is applied, whether the value is stored or empty.
                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker dpUpdateOn = new WebDatePicker();
                    dpUpdateOn.Width = new Unit(strddWidth + "px");
                    dpUpdateOn.ID = "datepicker" + node.Name;
                    // The close date cannot be cleared either. An empty stored value shows the
                    // current server time, and applocaltime changes only the display format, not
                    // the value.
                    dpUpdateOn.Nullable = false;
                    dpUpdateOn.DisplayModeFormat = "g";
                    dpUpdateOn.EditModeFormat = "g";
                    dpUpdateOn.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;

                    // Localize
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        dpUpdateOn.DisplayModeFormat = Session["strculture"].ToString();
                    }

                    dpUpdateOn.Font.Name = node.GetAttribute("font-family");
                    dpUpdateOn.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    dpUpdateOn.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    dpUpdateOn.Style["Top"] = (node.GetAttribute("top") + "px");
                    dpUpdateOn.Style["Left"] = (node.GetAttribute("left") + "px");
                    dpUpdateOn.Style["Position"] = "absolute";
                    dpUpdateOn.CalendarAnimation.SlideOpenDirection = SlideDirection.Right;

                    // UpdateOn
                    if (strValue != "")
                    {
                        // The stored close date is parsed as it stands, and no offset is added. A
                        // string that does not parse under the current culture throws.
                        DateTime dtUpdateOn = DateTime.Parse(strValue);
                        dpUpdateOn.Value = dtUpdateOn;
                    }
                    else
                    {
                        DateTime dtUpdateOn = DateTime.Now;
                        dpUpdateOn.Value = dtUpdateOn;
                    }
                    ctrlParent.Controls.Add(dpUpdateOn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dpUpdateOn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dpUpdateOn.Focus();
                    }
                    if (UserReadOnly(node))
                    {
                        dpUpdateOn.ReadOnly = true;
                    }
                }
                // Solution
                else if (node.InnerText == "sys_solution_id")
                {
                    // Solution, site, request type, assigned user, logged by and user group all
                    // follow this read-only box pattern. The end-user box differs, because it
                    // stays editable.
                    TextBox tbxForm = new TextBox();
                    // A read-only TextBox does not take posted text on the server. On postback the
                    // box is refilled from sys_solution_idH instead, which does keep the posted
                    // value.
                    if (!IsPostBack)
                    {
                        tbxForm.Text = strValue;
                    }
                    else
                    {
                        // On postback, sys_solution_idH, seeded on first load and carrying the
                        // posted value, supplies the text.
                        tbxForm.Text = sys_solution_idH.Text;
                    }
                    tbxForm.ID = "text" + node.Name;

                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.TextDefWidth;
                    }
                    tbxForm.Width = new Unit(strddWidth + "px");
                    tbxForm.Font.Name = node.GetAttribute("font-family");
                    tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    tbxForm.ReadOnly = true;
                    tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                    tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                    tbxForm.Style["Position"] = "absolute";

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tbxForm.TextMode = TextBoxMode.MultiLine;
                        tbxForm.Height = new Unit(strHeight + "px");
                    }
                    string strLen = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            tbxForm.MaxLength = int.Parse(strLen);
                        }
                        catch
                        { }
                    }

                    ctrlParent.Controls.Add(tbxForm);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tbxForm.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbxForm.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");

                    nLen++;


                    // The picker icon is added only for an editable field. The box itself is
                    // read-only either way, so without the icon the value cannot change from this
                    // form.
                    if (!UserReadOnly(node))
                    {
                        HyperLink linkQSolution = new HyperLink();

                        // The picker receives the box's client ID and the name sys_solutiondesc.
                        linkQSolution.NavigateUrl = "javascript:selectsolution('" + tbxForm.ClientID + "','sys_solutiondesc');";
                        linkQSolution.ImageUrl = "Application_Images/16x16/select_16px.png";
                        linkQSolution.ToolTip = "Select Solution";
                        // The icon takes "hl" plus the element name as its ID. The box uses "text"
                        // plus the same name, so the two never clash.
                        linkQSolution.ID = "hl" + node.Name;
                        linkQSolution.Style["Top"] = (node.GetAttribute("top") + "px");
                        // The select icon sits to the right of the box. With left 100 and width
                        // 150 it lands at 250 plus PixelSpace. Here the left attribute must be an
                        // integer, because int.Parse throws on anything else, while the box itself
                        // only pastes it into a style.
                        linkQSolution.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                        linkQSolution.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkQSolution);
                    }
                }
                else if (node.InnerText == "sys_requesttype_id")
                {
                    // When nReqTypeCtrlCnt is exactly 1, the request type is a read-only box with
                    // a picker. Any other count builds a chain of drop-downs instead.
                    if (nReqTypeCtrlCnt == 1)
                    {
                        TextBox tbxForm = new TextBox();

                        if (!IsPostBack)
                        {
                            tbxForm.Text = strValue;
                            // The first-load value is kept in view state as well as in the hidden
                            // field.
                            this.ViewState["sys_requesttype_id"] = strValue;
                        }
                        else
                        {
                            // On postback, the hidden field fills the box, not the view state copy
                            // stored on first load.
                            tbxForm.Text = sys_requesttype_idH.Text;
                        }
                        tbxForm.ID = "text" + node.Name;

                        string strddWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strddWidth))
                        {
                            strddWidth = LayUtil.TextDefWidth;
                        }
                        tbxForm.Width = new Unit(strddWidth + "px");
                        tbxForm.Font.Name = node.GetAttribute("font-family");
                        tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        tbxForm.ReadOnly = true;
                        tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                        tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                        tbxForm.Style["Position"] = "absolute";
                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tbxForm.TextMode = TextBoxMode.MultiLine;
                            tbxForm.Height = new Unit(strHeight + "px");
                        }
                        string strLen = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                tbxForm.MaxLength = int.Parse(strLen);
                            }
                            catch
                            { }
                        }
                        ctrlParent.Controls.Add(tbxForm);

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            tbxForm.Focus();
                        }
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(tbxForm.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        // As with the solution box, the picker is offered only when the field is
                        // editable.
                        if (!UserReadOnly(node))
                        {
                            HyperLink linkQReqType = new HyperLink();

                            // selectrequesttype receives only the box's client ID, while the
                            // solution picker also gets a description field name.
                            linkQReqType.NavigateUrl = "javascript:selectrequesttype('" + tbxForm.ClientID + "');";
                            linkQReqType.ImageUrl = "Application_Images/16x16/select_16px.png";
                            // The tooltip joins "Select " and the configured application term. If
                            // Application["apprequesttypeterm"] is null, the text is just "Select
                            // ".
                            linkQReqType.ToolTip = "Select " + Application["apprequesttypeterm"];
                            linkQReqType.ID = "hl" + node.Name;
                            linkQReqType.Style["Top"] = (node.GetAttribute("top") + "px");
                            // With left 100 and width 150, the icon's left is 250 plus PixelSpace.
                            // The box's left attribute must be an integer here.
                            linkQReqType.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                            linkQReqType.Style["Position"] = "absolute";
                            ctrlParent.Controls.Add(linkQReqType);
                        }
                    }
                    else
                    {
                        WebDropDown dd = new WebDropDown();
                        // The ID is built from the inner text and the counter, not from the
                        // element name, so repeated request-type elements still get distinct IDs.
                        dd.ID = "dd" + node.InnerText + nddrtCnt;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }
                        string strddWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strddWidth))
                        {
                            strddWidth = LayUtil.DDDefWidth;
                        }
                        dd.Width = new Unit(strddWidth + "px");
                        dd.Style["Top"] = (node.GetAttribute("top") + "px");
                        dd.Style["Left"] = (node.GetAttribute("left") + "px");
                        dd.Style["Position"] = "absolute";

                        string strZIndex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (int.TryParse(strTop, out nTop) == true)
                        {
                            strZIndex = (20000 - nTop).ToString();
                        }

                        // The same stacking rule as the other drop-downs applies, so a top of 200
                        // gives z-index 19800.
                        dd.Style["Z-Index"] = strZIndex;

                        dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        dd.DropDownContainerHeight = new Unit("0px");
                        dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        sbHTML.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"),
                            node.GetAttribute("font-size") + "px"));
                        dd.DisplayMode = DropDownDisplayMode.DropDown;

                        // SetDDReqType receives the same index that the Index attribute carries,
                        // and the counter moves on only after both are set.
                        dd.Attributes["Index"] = nddrtCnt.ToString();
                        SetDDReqType(dd, strValue, nddrtCnt);
                        nddrtCnt++;
                        // Each change of selection posts back to ReqTypeSel_ValueChanged.
                        dd.ValueChanged += new DropDownValueChangedEventHandler(ReqTypeSel_ValueChanged);
                        // AutoPostBack turns each selection change into a postback. Because the
                        // drop-down is rebuilt with the same counter-based ID,
                        // ReqTypeSel_ValueChanged receives the event.
                        dd.AutoPostBack = true;

                        ctrlParent.Controls.Add(dd);
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // Every drop-down in the chain registers under the same field name,
                        // sys_requesttype_id, each with its own index and client ID. Client code
                        // therefore sees several entries for one field.
                        sbTxt.Append(node.InnerText);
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

                        if (UserReadOnly(node))
                        {
                            dd.Enabled = false;
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dd.Focus();
                        }
                    }
                }
                // Site
                else if (node.InnerText == "sys_siteid")
                {
                    // Same pattern as the solution box: the record value on first load, the hidden
                    // field on postback.
                    TextBox tbxForm = new TextBox();
                    if (!IsPostBack)
                    {
                        tbxForm.Text = strValue;
                    }
                    else
                    {
                        // On postback, sys_siteidH supplies the text.
                        tbxForm.Text = sys_siteidH.Text;
                    }
                    tbxForm.ID = "text" + node.Name;

                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.TextDefWidth;
                    }
                    tbxForm.Width = new Unit(strddWidth + "px");
                    tbxForm.Font.Name = node.GetAttribute("font-family");
                    tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    tbxForm.ReadOnly = true;
                    tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                    tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                    tbxForm.Style["Position"] = "absolute";

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tbxForm.TextMode = TextBoxMode.MultiLine;
                        tbxForm.Height = new Unit(strHeight + "px");
                    }
                    string strLen = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            tbxForm.MaxLength = int.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    ctrlParent.Controls.Add(tbxForm);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tbxForm.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbxForm.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");

                    nLen++;

                    // A read-only site keeps only the quick-info icon. An editable one gets the
                    // select icon and then the quick-info icon one icon further right. The
                    // distinct ID suffixes let both exist together.
                    if (UserReadOnly(node))
                    {
                        // A read-only site gets only the info icon. Its ID is "hl" plus the
                        // element name, and it sits right after the box.
                        HyperLink linkQSite = new HyperLink();

                        // quickinfosite gets the site box's client ID. The read-only and editable
                        // cases call it the same way.
                        linkQSite.NavigateUrl = "javascript:quickinfosite('" + tbxForm.ClientID + "')";
                        linkQSite.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        linkQSite.ToolTip = "Quick Info on " + Application["appsiteterm"];
                        linkQSite.ID = "hl" + node.Name;
                        linkQSite.Style["Top"] = (node.GetAttribute("top") + "px");
                        linkQSite.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                        linkQSite.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkQSite);
                    }
                    else
                    {
                        HyperLink linkSSite = new HyperLink();

                        // selectsite gets the site box's client ID, which is also written into
                        // arrClientID above.
                        linkSSite.NavigateUrl = "javascript:selectsite('" + tbxForm.ClientID + "');";
                        linkSSite.ImageUrl = "Application_Images/16x16/select_16px.png";
                        linkSSite.ToolTip = "Select " + Application["appsiteterm"];
                        linkSSite.ID = "hl" + node.Name + "selsite";
                        linkSSite.Style["Top"] = (node.GetAttribute("top") + "px");
                        linkSSite.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                        linkSSite.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSSite);

                        linkSSite = new HyperLink();

                        linkSSite.NavigateUrl = "javascript:quickinfosite('" + tbxForm.ClientID + "')";
                        linkSSite.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        linkSSite.ToolTip = "Quick Info on " + Application["appsiteterm"];
                        // With left 100 and width 150, the info icon's left is 250 plus
                        // SmallIconSize plus two PixelSpace gaps.
                        linkSSite.ID = "hl" + node.Name + "quksite";
                        linkSSite.Style["Top"] = (node.GetAttribute("top") + "px");
                        // The second icon sits past the box edge, a gap, one small icon and a
                        // second gap.
                        linkSSite.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace
                            + LayUtil.SmallIconSize + LayUtil.PixelSpace) + "px";
                        linkSSite.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSSite);
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    // Same pattern: the record value on first load, sys_assignedtoH on postback.
                    TextBox tbxForm = new TextBox();
                    if (!IsPostBack)
                    {
                        tbxForm.Text = strValue;
                    }
                    else
                    {
                        // On postback, sys_assignedtoH supplies the text.
                        tbxForm.Text = sys_assignedtoH.Text;
                    }
                    tbxForm.ID = "text" + node.Name;

                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.TextDefWidth;
                    }
                    tbxForm.Width = new Unit(strddWidth + "px");
                    tbxForm.Font.Name = node.GetAttribute("font-family");
                    tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    tbxForm.ReadOnly = true;
                    tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                    tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                    tbxForm.Style["Position"] = "absolute";

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tbxForm.TextMode = TextBoxMode.MultiLine;
                        tbxForm.Height = new Unit(strHeight + "px");
                    }
                    string strLen = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            tbxForm.MaxLength = int.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    ctrlParent.Controls.Add(tbxForm);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tbxForm.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbxForm.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");

                    nLen++;

                    // The user picker appears only when the field is editable and
                    // GetUserVal("sys_requestassign") returns "0".
                    string strAllowDonate = GetUserVal("sys_requestassign");
                    // An editable field with any result other than "0", an empty one included,
                    // still shows the box but offers no picker.
                    if (!UserReadOnly(node) && strAllowDonate == "0")
                    {
                        HyperLink linkSUser = new HyperLink();

                        // Both the assigned-to and the logged-by pickers pass the fixed string
                        // "no" to selectuser as the second argument.
                        linkSUser.NavigateUrl = "javascript:selectuser('" + tbxForm.ClientID + "','no');";
                        linkSUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                        linkSUser.ToolTip = "Select " + Application["appuserterm"];
                        linkSUser.ID = "hl" + node.Name;
                        linkSUser.Style["Top"] = (node.GetAttribute("top") + "px");
                        linkSUser.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                        linkSUser.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSUser);
                    }
                }
                else if (node.InnerText == "sys_loggedby")
                {
                    // Same pattern: the record value on first load, sys_loggedbyH on postback.
                    TextBox tbxForm = new TextBox();
                    if (!IsPostBack)
                    {
                        tbxForm.Text = strValue;
                    }
                    else
                    {
                        // On postback, sys_loggedbyH supplies the text.
                        tbxForm.Text = sys_loggedbyH.Text;
                    }
                    tbxForm.ID = "text" + node.Name;

                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.TextDefWidth;
                    }
                    tbxForm.Width = new Unit(strddWidth + "px");
                    tbxForm.Font.Name = node.GetAttribute("font-family");
                    tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    tbxForm.ReadOnly = true;
                    tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                    tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                    tbxForm.Style["Position"] = "absolute";

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tbxForm.TextMode = TextBoxMode.MultiLine;
                        tbxForm.Height = new Unit(strHeight + "px");
                    }
                    string strLen = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            tbxForm.MaxLength = int.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    ctrlParent.Controls.Add(tbxForm);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tbxForm.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbxForm.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");

                    nLen++;

                    // The logged-by picker is added without a UserReadOnly check.
                    HyperLink linkSUser = new HyperLink();

                    linkSUser.NavigateUrl = "javascript:selectuser('" + tbxForm.ClientID + "','no');";
                    linkSUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                    linkSUser.ToolTip = "Select " + Application["appuserterm"];
                    linkSUser.ID = "hl" + node.Name;
                    linkSUser.Style["Top"] = (node.GetAttribute("top") + "px");
                    // The icon sits right after the box. With left 100 and width 150, its left is
                    // 250 plus PixelSpace.
                    linkSUser.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                    linkSUser.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(linkSUser);
                }
                // End user
                else if (node.InnerText == "sys_eusername")
                {
                    // Same pattern: the record value on first load, sys_eusernameH on postback.
                    TextBox tbxForm = new TextBox();
                    // Same postback pattern as the other picker boxes, with sys_eusernameH as the
                    // source of the text.
                    if (!IsPostBack)
                    {
                        tbxForm.Text = strValue;
                    }
                    else
                    {
                        tbxForm.Text = sys_eusernameH.Text;
                    }
                    tbxForm.ID = "text" + node.Name;

                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.TextDefWidth;
                    }
                    tbxForm.Width = new Unit(strddWidth + "px");
                    tbxForm.Font.Name = node.GetAttribute("font-family");
                    tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                    tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                    tbxForm.Style["Position"] = "absolute";
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tbxForm.TextMode = TextBoxMode.MultiLine;
                        tbxForm.Height = new Unit(strHeight + "px");
                    }
                    ctrlParent.Controls.Add(tbxForm);

                    string strLen = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            tbxForm.MaxLength = int.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tbxForm.Focus();
                    }
                    // Leaving the box runs verify_enduser with its client ID. The box stays
                    // editable unless UserReadOnly holds.
                    tbxForm.Attributes["onblur"] = "javascript:verify_enduser('" + tbxForm.ClientID + "','','');return false;";

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbxForm.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");

                    nLen++;

                    if (UserReadOnly(node))
                    {
                        // A read-only end user gets only the info icon, placed right after the box
                        // with "hl" plus the element name as its ID.
                        tbxForm.ReadOnly = true;

                        HyperLink linkQEu = new HyperLink();

                        // quickinfoenduser gets the box's client ID in both the read-only and the
                        // editable case.
                        linkQEu.NavigateUrl = "javascript:quickinfoenduser('" + tbxForm.ClientID + "')";
                        linkQEu.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        linkQEu.ToolTip = "Quick Info on " + Application["appenduserterm"];
                        linkQEu.ID = "hl" + node.Name;
                        linkQEu.Style["Top"] = (node.GetAttribute("top") + "px");
                        linkQEu.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                        linkQEu.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkQEu);
                    }
                    else
                    {
                        HyperLink linkSEUser = new HyperLink();

                        // selectenduser gets the box's client ID and two empty strings.
                        linkSEUser.NavigateUrl = "javascript:selectenduser('" + tbxForm.ClientID + "','','');";
                        linkSEUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                        linkSEUser.ToolTip = "Select " + Application["appenduserterm"];
                        linkSEUser.ID = "hl" + node.Name + "seleuser";
                        linkSEUser.Style["Top"] = (node.GetAttribute("top") + "px");
                        linkSEUser.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                        linkSEUser.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSEUser);

                        // docstatus is cleared on every build and set to DocStatusOpen only when
                        // appenduserallowadddoc is "true".
                        Session["docstatus"] = "";
                        if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                        {
                            Session["docstatus"] = "DocStatusOpen";

                            // The count uses the hidden end-user field. It therefore reflects the
                            // first-load value or the last posted one, not text typed since.
                            int nAttchCnt = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                            string strAttchImage = "";
                            // With at least one document, the icon shows
                            // attachhasitems_icon_16px.png. With none, it shows
                            // attach_icon_16px.png.
                            if (nAttchCnt > 0)
                            {
                                if (strAttchImage == "")
                                {
                                    strAttchImage = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                }
                            }
                            else
                            {
                                if (strAttchImage == "")
                                {
                                    strAttchImage = "Application_Images/16x16/attach_icon_16px.png";
                                }
                            }

                            linkSEUser = new HyperLink();

                            linkSEUser.NavigateUrl = "javascript:enduserattachment('" + tbxForm.ClientID + "');";
                            linkSEUser.ImageUrl = strAttchImage;
                            linkSEUser.ToolTip = Application["appenduserterm"] + " Documents";
                            linkSEUser.ID = "h2" + node.Name + "seleuser";
                            // Session keeps the server ID of the documents icon: "h2", then the
                            // element name, then "seleuser".
                            Session["attachID"] = linkSEUser.ID;
                            linkSEUser.Style["Top"] = (node.GetAttribute("top") + "px");
                            // nleft is the select icon's own position: the box's left, plus its
                            // width, plus one gap.
                            int nleft = int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace;
                            // The documents icon sits 45 pixels past the select icon. With left
                            // 100 and width 150, that is 295 plus PixelSpace.
                            int nIconLeft = Convert.ToInt32(nleft.ToString()) + 45;
                            linkSEUser.Style["Left"] = nIconLeft + "px";
                            linkSEUser.Style["Position"] = "absolute";
                            ctrlParent.Controls.Add(linkSEUser);

                        }

                        linkSEUser = new HyperLink();

                        linkSEUser.NavigateUrl = "javascript:quickinfoenduser('" + tbxForm.ClientID + "')";
                        linkSEUser.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        linkSEUser.ToolTip = "Quick Info on " + Application["appenduserterm"];
                        // The info icon's ID ends in "qukeuser". The select icon ends in
                        // "seleuser" and the documents icon starts with "h2", so all three coexist
                        // without clashing.
                        linkSEUser.ID = "hl" + node.Name + "qukeuser";
                        linkSEUser.Style["Top"] = (node.GetAttribute("top") + "px");
                        // The quick-info icon sits one small icon and one more gap past the select
                        // icon.
                        linkSEUser.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace
                            + LayUtil.SmallIconSize + LayUtil.PixelSpace) + "px";
                        linkSEUser.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSEUser);
                    }
                }
                // UserGroup
                else if (node.InnerText == "sys_assignedtoanalgroup")
                {
                    // Same pattern: the record value on first load, sys_assignedtoanalgroupH on
                    // postback.
                    TextBox tbxForm = new TextBox();
                    if (!IsPostBack)
                    {
                        tbxForm.Text = strValue;
                    }
                    else
                    {
                        // On postback, sys_assignedtoanalgroupH supplies the text.
                        tbxForm.Text = sys_assignedtoanalgroupH.Text;
                    }
                    tbxForm.ID = "text" + node.Name;

                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.TextDefWidth;
                    }
                    tbxForm.Width = new Unit(strddWidth + "px");
                    tbxForm.Font.Name = node.GetAttribute("font-family");
                    tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    tbxForm.ReadOnly = true;
                    tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                    tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                    tbxForm.Style["Position"] = "absolute";

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tbxForm.TextMode = TextBoxMode.MultiLine;
                        tbxForm.Height = new Unit(strHeight + "px");
                    }
                    string strLen = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            tbxForm.MaxLength = int.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    ctrlParent.Controls.Add(tbxForm);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tbxForm.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbxForm.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");

                    nLen++;

                    if (!UserReadOnly(node))
                    {
                        HyperLink linkSUserGrp = new HyperLink();

                        // selectanalgroup receives only the box's client ID.
                        linkSUserGrp.NavigateUrl = "javascript:selectanalgroup('" + tbxForm.ClientID + "');";

                        linkSUserGrp.ImageUrl = "Application_Images/16x16/select_16px.png";
                        // The tooltip joins the user term and " Group", so a term of "Analyst"
                        // reads "Select Analyst Group".
                        linkSUserGrp.ToolTip = "Select " + Application["appuserterm"] + " Group";
                        linkSUserGrp.ID = "hl" + node.Name;
                        linkSUserGrp.Style["Top"] = (node.GetAttribute("top") + "px");
                        linkSUserGrp.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strddWidth) + LayUtil.PixelSpace) + "px";
                        linkSUserGrp.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSUserGrp);
                    }
                }
                // Priority
                else if (node.InnerText == "sys_priority")
                {
                    // Priority, impact and urgency share one drop-down shape. They differ only in
                    // the Set method that fills the items.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strddWidth + "px");
                    dd.Style["Top"] = (node.GetAttribute("top") + "px");
                    dd.Style["Left"] = (node.GetAttribute("left") + "px");
                    dd.Style["Position"] = "absolute";

                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop) == true)
                    {
                        strZIndex = (20000 - nTop).ToString();
                    }

                    dd.Style["Z-Index"] = strZIndex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    sbHTML.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"),
                        node.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;

                    // SetDDPriority fills the items before the stored value is selected; impact
                    // and urgency below follow the same order.
                    SetDDPriority(dd, strValue);
                    // As with fieldc drop-downs, the stored value is selected on every build,
                    // postbacks included.
                    if (strValue != "")
                    {
                        dd.SelectedValue = strValue;
                    }
                    ctrlParent.Controls.Add(dd);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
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

                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                // Impact
                else if (node.InnerText == "sys_impact")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strddWidth + "px");
                    dd.Style["Top"] = (node.GetAttribute("top") + "px");
                    dd.Style["Left"] = (node.GetAttribute("left") + "px");
                    dd.Style["Position"] = "absolute";

                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop) == true)
                    {
                        strZIndex = (20000 - nTop).ToString();
                    }

                    dd.Style["Z-Index"] = strZIndex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    sbHTML.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"),
                        node.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;

                    // SetDDImpact is passed the stored value too, before SelectedValue is set from
                    // it.
                    SetDDImpact(dd, strValue);
                    if (strValue != "")
                    {
                        dd.SelectedValue = strValue;
                    }
                    ctrlParent.Controls.Add(dd);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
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

                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (node.InnerText == "sys_urgency")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    string strddWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strddWidth))
                    {
                        strddWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strddWidth + "px");
                    dd.Style["Top"] = (node.GetAttribute("top") + "px");
                    dd.Style["Left"] = (node.GetAttribute("left") + "px");
                    dd.Style["Position"] = "absolute";

                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop) == true)
                    {
                        strZIndex = (20000 - nTop).ToString();
                    }

                    dd.Style["Z-Index"] = strZIndex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    sbHTML.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"),
                        node.GetAttribute("font-size") + "px"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;

                    // SetDDUrgency follows the same order: items first, then the stored value.
                    SetDDUrgency(dd, strValue);
                    if (strValue != "")
                    {
                        dd.SelectedValue = strValue;
                    }
                    ctrlParent.Controls.Add(dd);
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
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

                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                // Assets affected
                else if (node.InnerText == "sys_assetsaffected")
                {
                    RadListBox pAssets = new RadListBox();
                    // The fixed ID allows one assets element per layout. Items load only when the
                    // record id is numeric, so a new record starts with an empty list.
                    pAssets.ID = "lbsys_assetsaffected";
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        pAssets.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    pAssets.Width = new Unit(strWidth + "px");
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        pAssets.Height = new Unit(strHeight + "px");
                    }
                    pAssets.Style["Top"] = (node.GetAttribute("top") + "px");
                    pAssets.Style["Left"] = (node.GetAttribute("left") + "px");
                    pAssets.Style["Position"] = "absolute";
                    pAssets.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // View state is turned on explicitly for the list box, while the tab control
                    // has it off.
                    pAssets.EnableViewState = true;

                    // ToString here needs ViewState["sys_problem_id"] to be present, as in the
                    // task button branch. A missing entry throws before the numeric test runs.
                    if (LayUtil.IsNumeric(this.ViewState["sys_problem_id"].ToString()))
                    {
                        // Rows are read only from the first table of the returned DataSet. A null
                        // result, no tables or no rows add nothing.
                        DataSet dsPAsset = ProblemDA.GetAssets(this.ViewState["sys_problem_id"].ToString());
                        if ((dsPAsset != null) && (dsPAsset.Tables.Count > 0) && (dsPAsset.Tables[0].Rows.Count > 0))
                        {
                            foreach (DataRow dr in dsPAsset.Tables[0].Rows)
                            {
                                // Item text is the asset id and item value is the asset type.
                                RadListBoxItem pAsset = new RadListBoxItem(dr["sys_asset_id"].ToString(), dr["sys_assettype"].ToString());
                                pAssets.Items.Add(pAsset);
                            }
                        }
                    }
                    ctrlParent.Controls.Add(pAssets);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        pAssets.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        pAssets.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(pAssets.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // The list box is registered with the "DD" type tag.
                    sbTxt.Append("DD");
                    sbTxt.Append("';");

                    nLen++;

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        pAssets.Focus();
                    }
                    // The select icon appears only for an editable list. The info icon below is
                    // added either way.
                    if (!UserReadOnly(node))
                    {
                        HyperLink linkSelAssetAffect = new HyperLink();

                        // The picker gets the list box's client ID and "problem" followed by the
                        // record id, such as "problem42".
                        linkSelAssetAffect.NavigateUrl = "javascript:selassetaffected('" + pAssets.ClientID
                            + "','problem" + this.ViewState["sys_problem_id"] + "');";
                        linkSelAssetAffect.ImageUrl = "Application_Images/16x16/select_16px.png";
                        linkSelAssetAffect.ToolTip = "Select Assets affected";
                        linkSelAssetAffect.ID = "hl" + node.Name + "selassets";
                        linkSelAssetAffect.Style["Top"] = (node.GetAttribute("top") + "px");
                        // With left 40 and width 200, the select icon's left is 240 plus
                        // PixelSpace. The left attribute must be an integer here.
                        linkSelAssetAffect.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        linkSelAssetAffect.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSelAssetAffect);
                    }

                    HyperLink linkQAssetAfft = new HyperLink();

                    // quickinfoasset gets the list box's client ID.
                    linkQAssetAfft.NavigateUrl = "javascript:quickinfoasset('" + pAssets.ClientID + "')";
                    linkQAssetAfft.ImageUrl = "Application_Images/16x16/Info_16px.png";
                    linkQAssetAfft.ToolTip = "Quick Info on Asset";
                    // The "hlq" prefix keeps this ID apart from the select icon's ID, which ends
                    // in "selassets".
                    linkQAssetAfft.ID = "hlq" + node.Name;
                    // For a read-only list the select icon is absent, but this icon keeps its
                    // offset, so one icon and one gap are left empty between the list and the info
                    // icon.
                    linkQAssetAfft.Style["Top"] = (node.GetAttribute("top") + "px");
                    linkQAssetAfft.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace
                            + LayUtil.SmallIconSize + LayUtil.PixelSpace) + "px";
                    linkQAssetAfft.Style["Position"] = "absolute";
                    ctrlParent.Controls.Add(linkQAssetAfft);
                }
                // Service affected
                else if (node.InnerText == "sys_itservice")
                {
                    // The services list gets only a select icon. Unlike the asset list, it has no
                    // info icon.
                    RadListBox pSvcs = new RadListBox();
                    // Fixed ID as with assets, and items also load only for a numeric record id.
                    pSvcs.ID = "lbsys_itservice";
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        pSvcs.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    pSvcs.Width = new Unit(strWidth + "px");
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        pSvcs.Height = new Unit(strHeight + "px");
                    }
                    pSvcs.Style["Top"] = (node.GetAttribute("top") + "px");
                    pSvcs.Style["Left"] = (node.GetAttribute("left") + "px");
                    pSvcs.Style["Position"] = "absolute";
                    pSvcs.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    pSvcs.EnableViewState = true;

                    // As with assets, ToString needs the view state id present, and items load
                    // only when IsNumeric accepts it.
                    if (LayUtil.IsNumeric(this.ViewState["sys_problem_id"].ToString()))
                    {
                        DataSet dsPSvc = ProblemDA.GetItServices(this.ViewState["sys_problem_id"].ToString());
                        if ((dsPSvc != null) && (dsPSvc.Tables.Count > 0) && (dsPSvc.Tables[0].Rows.Count > 0))
                        {
                            foreach (DataRow dr in dsPSvc.Tables[0].Rows)
                            {
                                // Here the item text is the service name and the value is its id,
                                // the reverse of the asset list's id-as-text.
                                RadListBoxItem pSvc = new RadListBoxItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                                pSvcs.Items.Add(pSvc);
                            }
                        }
                    }
                    ctrlParent.Controls.Add(pSvcs);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        pSvcs.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        pSvcs.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(pSvcs.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");

                    nLen++;

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        pSvcs.Focus();
                    }
                    if (!UserReadOnly(node))
                    {
                        HyperLink linkSelAssetAffect = new HyperLink();

                        // The picker gets the list's client ID and "problem" plus the record id,
                        // as the asset picker does.
                        linkSelAssetAffect.NavigateUrl = "javascript:selitservice('" + pSvcs.ClientID
                            + "','problem" + this.ViewState["sys_problem_id"] + "');";
                        linkSelAssetAffect.ImageUrl = "Application_Images/16x16/select_16px.png";
                        linkSelAssetAffect.ToolTip = "Select Services affected";
                        linkSelAssetAffect.ID = "hl" + node.Name + "selitservice";
                        linkSelAssetAffect.Style["Top"] = (node.GetAttribute("top") + "px");
                        linkSelAssetAffect.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace) + "px";
                        linkSelAssetAffect.Style["Position"] = "absolute";
                        ctrlParent.Controls.Add(linkSelAssetAffect);
                    }
                }
                else
                {
                    // The remaining sys_ fields, description, cause and solution among them,
                    // become an HTML editor when htmleditor is "true" and a text box otherwise.
                    if (node.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor htmlForm = LayUtil.CreateHTMLEditor(this.Page, node);

                        if (node.InnerText == "sys_problem_description")
                        {
                            htmlForm.Content = strValue;
                        }
                        else
                        {
                            htmlForm.Content = strValue;
                        }

                        HtmlGenericControl newHtmlDiv = new HtmlGenericControl("div");
                        newHtmlDiv.Style["Top"] = (node.GetAttribute("top") + "px");
                        newHtmlDiv.Style["Left"] = (node.GetAttribute("left") + "px");
                        newHtmlDiv.Style["Position"] = "absolute";
                        newHtmlDiv.Controls.Add(htmlForm);
                        ctrlParent.Controls.Add(newHtmlDiv);

                        htmlForm.OnClientCommandExecuting = "OnClientCommandExecuting";
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(htmlForm.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // As in the field branch, htColSize must hold an entry for this field, or
                        // ToString throws here.
                        sbTxt.Append(htColSize[node.InnerText].ToString());
                        sbTxt.Append("';");

                        nLen++;

                        if (UserReadOnly(node))
                        {
                            // The editor is disabled, as in the field branch, and stays registered
                            // in the arrays.
                            htmlForm.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            htmlForm.Focus();
                        }
                    }
                    else
                    {
                        TextBox tbxForm = new TextBox();
                        // The generic box always takes the record value, on postback too, because
                        // no hidden field backs it.
                        tbxForm.Text = strValue;

                        tbxForm.ID = "text" + node.Name;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            tbxForm.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }
                        string strddWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strddWidth))
                        {
                            strddWidth = LayUtil.TextDefWidth;
                        }
                        tbxForm.Width = new Unit(strddWidth + "px");
                        tbxForm.Style["Top"] = (node.GetAttribute("top") + "px");
                        tbxForm.Style["Left"] = (node.GetAttribute("left") + "px");
                        tbxForm.Style["Position"] = "absolute";
                        tbxForm.Font.Name = node.GetAttribute("font-family");
                        tbxForm.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        tbxForm.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tbxForm.TextMode = TextBoxMode.MultiLine;
                            tbxForm.Height = new Unit(strHeight + "px");
                        }

                        // MaxLength comes from the column size, with the same empty catch for
                        // sizes that fail int.Parse.
                        string strLen = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                tbxForm.MaxLength = int.Parse(strLen);
                            }
                            catch
                            { }
                        }
                        ctrlParent.Controls.Add(tbxForm);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(tbxForm.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen++;

                        // Generic system fields are disabled rather than made read-only when
                        // UserReadOnly holds, so their value is not submitted with the form.
                        if (UserReadOnly(node))
                        {
                            tbxForm.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            tbxForm.Focus();
                        }
                    }
                }
            }
        }
        // Closes the style block opened before the loop, so the drop-down font rules gathered
        // above land in StyleArea.
        sbHTML.AppendLine("</style>");
        // StyleArea's inner HTML is replaced on each build, not added to, so rules from an earlier
        // request do not pile up.
        this.StyleArea.InnerHtml = sbHTML.ToString();

        // ctrlno takes nLen as it stands. This method never resets nLen, so the count starts from
        // whatever value nLen held on entry.
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");
        // txtArray's text is replaced whole. With no entry controls, it holds only the four
        // declarations and ctrlno set to nLen.
        this.txtArray.Text = sbTxt.ToString();
    }
        #endregion
}
