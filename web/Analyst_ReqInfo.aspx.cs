/*
 * Turns an XML layout into the live controls of a request form through one method, LoadCtrl. It
 * walks the layout's elements in order and picks a branch from each element's name prefix: a tab
 * strip, static labels, read-only values, links, layout fields, images, command buttons and named
 * system columns. Values come from the request's stored data through GetValue, and column types
 * and sizes come from htCols and htColSize. Picker fields such as site, company, assignee and
 * request type keep their value in hidden ...H text boxes, which are filled on first load and read
 * back on postback. Every data-bound input is also listed in a script written to txtArray, indexed
 * by nLen, and buttons post back to their own handlers only when bAllowChange is true.
 */
#region USING DIRECTIVES

using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Text;
using System.Xml;

using Infragistics.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.WebUI;

#endregion

using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{

    #region LOAD FORM

    /// <summary>
    /// Builds every control of the request form from xmlForm, one child element at a time, in
    /// document order, and adds them to phCtrls. It also writes two outputs. StyleArea gets the
    /// drop-down font CSS. txtArray gets a script that lists every data-bound control for the
    /// client side. dsUser must hold at least one row in its first table, because the two
    /// permission flags are read from row 0 before the loop starts.
    /// </summary>
    void LoadCtrl(DataSet dsUser)
    {
        // Every control created below is added here. Each control's position comes only from its
        // own top and left style, so the order in which they are added does not move anything on
        // screen.
        Control phForm = phCtrls;

        // Restarts the client-side arrays on each call. The script is rebuilt on every load,
        // postbacks included, so the indexes always match the controls created in this pass.
        sbTxt = new StringBuilder();
        // The declarations come first in the script, so every indexed assignment appended later
        // fills an array that already exists.
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen is the shared index into arrCtrlID, arrClientID, arrCtrlType and arrCtrlSize. Every
        // branch that appends an entry must add one to nLen right after, or the next entry
        // overwrites it. At the end nLen is written out as ctrlno.
        nLen = 0;

        // cache security for request category
        string userrole = Convert.ToString(Session["Role"]);
        // Both flags are read once, before the loop, so the link buttons sys_button15 and
        // sys_button16 do not query per element. A value of 0 or less hides that button unless the
        // session role is "Administrator".
        int allowreqtask = dsUser.Tables[0].Rows[0].IsNull("sys_userallowproblem") ? 0 : Convert.ToInt32(dsUser.Tables[0].Rows[0]["sys_userallowproblem"]);
        // IsNull is checked first because Convert.ToInt32 cannot convert DBNull. A null column
        // counts as 0, which means not allowed.
        int allowreqchg = dsUser.Tables[0].Rows[0].IsNull("sys_userallowchg") ? 0 : Convert.ToInt32(dsUser.Tables[0].Rows[0]["sys_userallowchg"]);

        // Opened before the loop so every drop-down branch can add its rules to this one style
        // element.
        StringBuilder sb2 = new StringBuilder("<style type=\"text/css\">");
        // Counter used to build unique IDs for request-type drop-downs. It starts at 1, and its
        // value is also passed to SetDDReqType and stored as the drop-down's Index attribute.
        // Example: the first sys_requesttype_id drop-down placed on "fieldx" gets ID
        // "ddsys_requesttype_id1".
        int nDDCtrl = 1;
        // The foreach casts each child node to XmlElement, so the root may hold only element
        // children, and a comment or text node would throw. Document order fixes each field's nLen
        // index and decides which tabindex-1 control gets focus last.
        foreach (XmlElement element in xmlForm.DocumentElement.ChildNodes)
        {
            // strElValue is the stored value for the column named in the element's text. It is
            // looked up once here and reused by every branch. Some branches below replace it with
            // the posted hidden value, or reformat it.
            string strElValue = GetValue(element.InnerText);

            // Only an editable element that carries the request date records its element name in
            // Session["dtRqDate"]. A readonlyfield showing the same column is skipped, so the
            // session always points at the editable control.
            if (element.Name.Contains("readonlyfield") == false)
            {
                if (element.InnerText == "sys_requestdate")
                {
                    Session["dtRqDate"] = element.Name;
                }
            }


            // The hidden ...H fields are filled from the stored values only on the first load. On
            // a postback they keep whatever the client wrote into them. The branches below read
            // those hidden fields back when IsPostBack is true, so the user's picks survive the
            // postback.
            if (!IsPostBack)
            {

                // Only these columns have hidden copies. Columns not listed here have no ...H
                // field to fall back on after a postback.
                switch( element.InnerText)
                {

                    case "sys_siteid":
                        // When companies are shown separately, the stored site id is turned into a
                        // site name and a company name. Otherwise the raw site id goes into the
                        // hidden field. The sys_siteid text box further down always displays
                        // sys_siteidH, so it shows whichever of the two was chosen here.
                        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true" && SysDA.GetSettingValue("appdispcompanyseperately", Application) == "true")
                        {
                            // The hidden company field is filled from the site here. If a
                            // sys_company_id element comes later in the layout, its case below
                            // overwrites this name with the stored company value, so element order
                            // decides which one stays.
                            sys_siteidH.Text = UserDA.GetSiteNameFrmSiteId(strElValue);
                            sys_company_idH.Text = UserDA.GetComNameFrmSiteId(strElValue);
                        }
                        else
                        {
                            sys_siteidH.Text = strElValue;
                        }
                        break;
                    case "sys_company_id":
                        sys_company_idH.Text = strElValue;
                        break;
                    case "sys_solution_id":
                        sys_solution_idH.Text = strElValue;
                        break;
                    case "sys_requesttype_id":
                        // Both request-type branches further down read this field back on
                        // postback, whether the type is shown as a text box or a drop-down.
                        sys_requesttype_idH.Text = strElValue;
                        break;
                    case "sys_assignedto":
                        // Assigned-to, owner, group and parent follow the same rule: the stored
                        // value on first load, then whatever the client left in the hidden field.
                        sys_assignedtoH.Text = strElValue;
                        break;
                    case "sys_ownedby":
                        sys_ownedbyH.Text = strElValue;
                        break;
                    case "sys_assignedtoanalgroup":
                        sys_assignedtoanalgroupH.Text = strElValue;
                        break;
                    case "sys_requestparent_id":
                        sys_requestparent_idH.Text = strElValue;
                        break;

                }
            

            }

            // A "tab" element is skipped entirely while bShowTab is false, including its resize
            // extender and the call to AddTabs.
            if (element.Name == "tab")
            {
                if (bShowTab == false)
                {
                    continue;
                }

                WebTab tab = new WebTab();
                // EnableViewState is off, so the tab strip gets no saved state back. It is rebuilt
                // from the XML on every request.
                tab.Tabs.Clear();
                tab.EnableViewState = false;

                // width and height
                string tabwidth = element.GetAttribute("width");
                // GetAttribute returns an empty string for a missing attribute, so a missing width
                // or height reaches the IsNumeric checks as "".
                string tabheight = element.GetAttribute("height");

                // Width and height fall back to 200px and 100px when the attribute is not numeric.
                // strTabWidth and strTabHeight keep the values in effect, without "px", for use
                // elsewhere in the page.
                if (LayUtil.IsNumeric(tabwidth))
                {
                    // Example: a width of "640" gives a 640px tab strip and stores "640" in
                    // strTabWidth.
                    tab.Width = new Unit(tabwidth + "px");
                    strTabWidth = tabwidth;
                }
                else
                {
                    tab.Width = new Unit("200px");
                    strTabWidth = "200";
                }

                if (LayUtil.IsNumeric(tabheight))
                {
                    tab.Height = new Unit(tabheight + "px");
                }
                else
                {
                    tab.Height = new Unit("100px");
                }

                // Reads the height back from the Unit, so the stored value is numeric whether it
                // came from the XML or from the default. Example: a height of "350" gives "350".
                strTabHeight = tab.Height.Value.ToString();

                // caption
                tab.ToolTip = element.GetAttribute("caption");

                // font
                tab.Font.Name = element.GetAttribute("font-family");
                // This reads the "font-sizepx" attribute as a complete font unit string, with no
                // "px" appended. Every other control here reads "font-size" and appends "px"
                // itself.
                tab.Font.Size = new FontUnit(element.GetAttribute("font-sizepx"));

                // top and left
                tab.Style["Top"] = element.GetAttribute("top") + "px";
                // Every positioned control in this method builds its offsets this way: the
                // attribute text plus "px", with absolute positioning inside phForm. A missing
                // attribute leaves only "px".
                tab.Style["Left"] = element.GetAttribute("left") + "px";
                tab.Style["Position"] = "absolute";

                // color
                tab.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));

                // tabindex
                if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                {
                    // short.Parse accepts whole numbers from -32768 to 32767, so a value that
                    // passes IsNumeric but lies outside that range throws here. The same
                    // check-then-parse step is used for every tabindex below.
                    tab.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                }

                // id
                tab.ID = "tabMain";
                // Because the ID is fixed, the layout can hold only one tab element. A second one
                // would put two controls named tabMain in phForm, which ASP.NET rejects.
                tab.EnableOverlappingTabs = true;

                // step, turn off dragging
                tab.TabMoving.Enabled = false;
                // Tab dragging is off, but a TabMoved postback and the tab_TabItemsMoved handler
                // are still set up, so any move the control reports posts back to the server.
                tab.AutoPostBackFlags.TabMoved = AutoPostBackFlag.On;
                tab.TabItemsMoved += new TabItemsMovedEventHandler(tab_TabItemsMoved);


                // resize
                WebResizingExtender ext = new WebResizingExtender();
                // Must equal tab.ID set above. The extender finds its target by ID within the same
                // naming container, and that is why both are added to phForm.
                ext.TargetControlID = "tabMain";

                // The control calls these client functions by name when the user resizes the tab
                // strip, so the page script must define them. hand0 is the CSS class of the drag
                // handle.
                ext.OnClientResize = "myResizeFnc";
                ext.OnClientResizing = "myResizingFnc";
                ext.HandleClass = "hand0";

                // The tab goes in before its extender, and both are in the tree before ClientID is
                // read, so the stored client ID carries the naming-container prefix.
                phForm.Controls.Add(tab);
                phForm.Controls.Add(ext);
                // Keeps the tab's client ID in a hidden text box so client script can find the tab
                // strip.
                textTabCIdH.Text = tab.ClientID;

                // AddTabs runs after the tab is in phForm and its client ID has been stored.
                AddTabs(tab);
            }
            else if ((element.Name.Length >= 5) && (element.Name.Substring(0, 5).ToLower() == "label"))
            {
                // display a label
                Label lb = new Label();
                // Static label text goes through RplTm, which is given the Application state,
                // before display. Labels are not added to the client arrays, so they are never
                // posted as field values.
                lb.Text = LayUtil.RplTm(Application, element.InnerText);
                // Control IDs are built from element names, so each element name must be unique in
                // the layout, or two labels get the same "lb" ID. The prefix test ignores case, so
                // names such as Label1 or LABEL2 both match.
                lb.ID = "lb" + element.Name;
                lb.Style["Top"] = element.GetAttribute("top") + "px";
                lb.Style["Left"] = element.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";

                lb.Font.Name = element.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));

                // Only the exact text "true" makes the label bold.
                if (element.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }

                phForm.Controls.Add(lb);

                // A tabindex of exactly "1" gives the control initial focus. If several elements
                // have tabindex 1, the last Focus call made in this loop is the one that applies.
                if (element.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if ((element.Name.Length >= 13) && (element.Name.Substring(0, 13).ToLower() == "readonlyfield"))
            {
                // Read-only values are labels, not inputs, so none of them is registered in the
                // client arrays or posted with the form.
                Label lb = new Label();

                if( element.InnerText == "sys_requeststatus")
                {
                    // Status text is shown only for a request that already exists. For a new
                    // request, with no sys_request_id, the label stays empty.
                    if( ViewState["sys_request_id"] != null && ViewState["sys_request_id"].ToString() != "")
                    {
                        // A status value that is not found in htStatus is shown as "Closed".
                        if( htStatus[strElValue] != null)
                        {
                            // htStatus maps a stored status value to the text shown.
                            lb.Text = htStatus[strElValue].ToString();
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
                else if (element.InnerText == "sys_request_24mins" || element.InnerText == "sys_request_hdmins")
                {
                    // Both duration columns hold minutes. Mins2Time formats them according to the
                    // system setting "statsdurationdisplay".
                    string systimestat = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    
                    lb.Text = RequestDA.Mins2Time(strElValue, systimestat);
                }
                else if (element.InnerText == "sys_forename")
                {
                    // The forename column is ambiguous until displaytable and mastertablelink are
                    // read. These pick which joined column to show: the end user's, or the
                    // forename of the assigned, owning or responding user. Any other combination
                    // falls back to the plain sys_forename value.
                    string displaytable = element.GetAttribute("displaytable");
                    string displaytablelink = element.GetAttribute("displaytablelink");
                    string mastertablelink = element.GetAttribute("mastertablelink");
                    // displaytablelink is read here but does not affect which column is chosen.
                    string elname = element.InnerText;

                    // Example: displaytable "user" with mastertablelink "sys_ownedby" reads
                    // ownedby_forename. Displaytable "euser" reads euser_forename whatever the
                    // link is. Displaytable "user" with any other link keeps sys_forename.
                    if (displaytable == "euser")
                    {
                        elname = "euser_forename";
                    }
                    else if (displaytable == "user")
                    {
                        if (mastertablelink == "sys_assignedto")
                        {
                            elname = "assignedto_forename";
                        }
                        else if (mastertablelink == "sys_ownedby")
                        {
                            elname = "ownedby_forename";
                        }
                        else if (mastertablelink == "sys_respondedby")
                        {
                            elname = "respondedby_forename";
                        }

                    }


                    // GetValue is called again with the chosen joined column, so strElValue, which
                    // was read for sys_forename, is not used here.
                    lb.Text = GetValue(elname);
                
                }
                else if (element.InnerText == "sys_surname")
                {
                    // Same column selection as for forename, using the surname columns.
                    string displaytable = element.GetAttribute("displaytable");
                    string displaytablelink = element.GetAttribute("displaytablelink");
                    string mastertablelink = element.GetAttribute("mastertablelink");
                    string elname = element.InnerText;

                    // Example: displaytable "user" with mastertablelink "sys_respondedby" reads
                    // respondedby_surname.
                    if (displaytable == "euser")
                    {
                        elname = "euser_surname";
                    }
                    else if (displaytable == "user")
                    {
                        if (mastertablelink == "sys_assignedto")
                        {
                            elname = "assignedto_surname";
                        }
                        else if (mastertablelink == "sys_ownedby")
                        {
                            elname = "ownedby_surname";
                        }
                        else if (mastertablelink == "sys_respondedby")
                        {
                            elname = "respondedby_surname";
                        }

                    }

                    lb.Text = GetValue(elname);
                
                }
                else
                {
                    // Any other read-only column shows its stored value after the same RplTm pass
                    // that static label text gets.
                    lb.Text = LayUtil.RplTm(Application, strElValue);
                }
                lb.ID = "lb" + element.Name;
                lb.Style["Top"] = element.GetAttribute("top") + "px";
                lb.Style["Left"] = element.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = element.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                // The label is added before the session keys below read its ClientID, so each
                // stored ID includes the naming-container prefix.
                phForm.Controls.Add(lb);

                // The client IDs of these read-only contact labels are kept in the session under
                // fixed keys. Each key holds the ID of the last label of that kind built in this
                // pass.
                if (element.InnerText == "sys_surname")
                {
                    Session["SNctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_forename")
                {
                    Session["FNctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_eclient_id")
                {
                    Session["CLctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_phone")
                {
                    Session["PHctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_email")
                {
                    Session["EctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_mobile")
                {
                    Session["MctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_addstreet1")
                {
                    Session["S1ctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_addstreet2")
                {
                    Session["S2ctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_addsuburb")
                {
                    Session["SUctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_addstate")
                {
                    Session["StctrlID1"] = lb.ClientID;
                }
                if (element.InnerText == "sys_addpostcode")
                {
                    Session["PCctrlID1"] = lb.ClientID;
                }
                if (element.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }

            }
            else if ((element.Name.Length >= 9) && (element.Name.Substring(0, 9).ToLower() == "hyperlink"))
            {
                // Hyperlink elements read their own attributes: target, url, image and imagealt.
                // Their text is the static element text, not a stored column value.
                HyperLink hyp = new HyperLink();
                // The link URL gets its placeholders filled from dsOldValue, the request's stored
                // data, before it is used.
                hyp.Target = element.GetAttribute("target");

                hyp.NavigateUrl = LayUtil.RplDataVal(element.GetAttribute("url"), dsOldValue);

                // When an image is given, the link shows only that image, with imagealt as its
                // tooltip. Font and colour are applied only to text links.
                if (element.GetAttribute("image") != "")
                {
                    hyp.ImageUrl = element.GetAttribute("image");
                    hyp.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                }
                else
                {
                    hyp.Text = LayUtil.RplTm(Application, element.InnerText);
                    hyp.Font.Name = element.GetAttribute("font-family");
                    hyp.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                    hyp.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                }

                // Hyperlinks get the "hl" prefix and labels get "lb". This keeps their IDs apart
                // from the input controls made for the same element name.
                hyp.ID = "hl" + element.Name;

                // Unlike labels, links take a tab index, so they join the keyboard order.
                if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                {
                    hyp.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                }
                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                hyp.Style["Left"] = element.GetAttribute("left") + "px";
                hyp.Style["Position"] = "absolute";
                phForm.Controls.Add(hyp);

                if (element.GetAttribute("tabindex") == "1")
                {
                    hyp.Focus();
                }
            }
            else if ((element.Name.Length >= 5) && (element.Name.Substring(0, 5).ToLower() == "field"))
            {
                // Names starting with "fieldc" become list drop-downs filled from the element's
                // values attribute. Every other field name goes to the editors chosen by SQL type.
                // The length check keeps Substring from throwing on a name like "field", which
                // then takes the typed-editor path.
                if ((element.Name.Length >= 6) && (element.Name.Substring(0, 6).ToLower() == "fieldc"))
                {

                    WebDropDown ddl = new WebDropDown();
                    // The prefixes dd, datepicker and text keep a drop-down, a picker and a text
                    // box apart even when they are made from similar element names.
                    ddl.ID = "dd" + element.Name;

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        ddl.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }
                    string ddWidth = element.GetAttribute("width");
                    if (!LayUtil.IsNumeric(ddWidth))
                    {
                        // A missing or non-numeric width falls back to LayUtil.DDDefWidth before
                        // "px" is appended.
                        ddWidth = LayUtil.DDDefWidth;
                    }
                    ddl.Width = new Unit(ddWidth + "px");

                    ddl.Style["Top"] = element.GetAttribute("top") + "px";
                    ddl.Style["Left"] = element.GetAttribute("left") + "px";
                    ddl.Style["Position"] = "absolute";

                    // Z-index falls by one for each pixel of top offset. Example: a drop-down at
                    // top 100 gets 19900 and one at top 300 gets 19700, so the open list of a
                    // higher drop-down is drawn over the controls below it. A top that is not
                    // numeric keeps 20000.
                    string zin = "20000";
                    string ptop = element.GetAttribute("top");
                    int ninptop = 0;

                    if (int.TryParse(ptop, out ninptop))
                    {
                        zin = (20000 - ninptop).ToString();
                    }
                    ddl.Style["Z-Index"] = zin;
                    
                    ddl.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                    ddl.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The closed container height is 0px, and the list is limited by
                    // DropDownMaxHeight when it opens.
                    ddl.DropDownContainerHeight = new Unit("0px");
                    // Infragistics drop-downs are styled through CSS, so their font rules are
                    // collected in sb2 and written into StyleArea once the loop ends.
                    sb2.Append(LayUtil.GetDropDownFontCss(ddl, element.GetAttribute("font-family"), element.GetAttribute("font-size") + "px"));


                    ddl.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));

                    bool blank = false;

                    // Adds a blank first choice unless the field is marked as required.
                    if (element.GetAttribute("userreq") != "true")
                    {
                        blank = true;
                    }
                    // SetDropDown receives the values attribute, the blank flag and the column
                    // name, and it builds the list before any selection is made below.
                    SetDropDown(ddl, element.GetAttribute("values"), blank, element.InnerText);

                    // set selected value
                    if (strElValue != "")
                    {
                        // With an empty stored value nothing is selected here, so the drop-down
                        // keeps whatever selection SetDropDown left.
                        ddl.SelectedValue = strElValue;
                    }

                    // Added to phForm before ClientID is read for the client arrays, so
                    // arrClientID holds the full rendered ID.
                    phForm.Controls.Add(ddl);

                    // Registers the control for client script. arrCtrlID holds the column name,
                    // arrClientID the rendered ID, and arrCtrlType the kind of control: DD,
                    // TEXTBOX or HTML.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(element.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append(("]='"));
                    sbTxt.Append("DD");
                    sbTxt.Append("';");

                    // Incremented right after the three entries are appended, so the next
                    // data-bound control takes the next index.
                    nLen = nLen + 1;


                    // A drop-down is made read-only by disabling it. Disabled inputs are not
                    // posted by the browser, so the client script reaching it through arrClientID
                    // sees an inactive control.
                    if (UserReadOnly(element))
                    {
                        ddl.Enabled = false;
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        ddl.Focus();
                    }



                }
                else
                {

                    // A field whose column is not in htCols is skipped without creating a control.
                    // This also keeps the htColSize lookups below from reading a missing key.
                    if (htCols[element.InnerText] == null)
                    {
                        continue;
                    }

                    // The SQL type name decides the editor: "DateTime" gives a date picker,
                    // "Decimal" is formatted to two places, and anything else is a plain text box.
                    string sqltype = htCols[element.InnerText].ToString();

                    // The htmleditor attribute is tested before the SQL type, so an element marked
                    // htmleditor="true" gets an editor even for a DateTime or Decimal column.
                    if (element.GetAttribute("htmleditor") == "true")
                    {
                        // create html editor
                        Telerik.Web.UI.RadEditor htmledit = LayUtil.CreateHTMLEditor(this.Page, element);
                        
                        // disable mode switching on an iPhone
                        if (IsiPhone())
                        {
                            htmledit.EditModes = Telerik.Web.UI.EditModes.Html;
                        }

                        // This method sets no ID, size or font on the editor. It only passes the
                        // element to LayUtil.CreateHTMLEditor. The stored value goes in as content
                        // on every load, postbacks included.
                        htmledit.Content = strElValue;

                        // These client handler names must exist in the page's script, because the
                        // editor calls them by name.
                        htmledit.OnClientCommandExecuting = "OnClientCommandExecuting";
                        htmledit.OnClientLoad = "OnClientLoad";
                        htmledit.OnClientModeChange = "OnClientModeChange";

                        // The editor is wrapped in an absolutely positioned div. The position is
                        // set on the div, not on the editor.
                        HtmlGenericControl hd = new HtmlGenericControl("div");
                        hd.Style["Top"] = element.GetAttribute("top") + "px";
                        hd.Style["Left"] = element.GetAttribute("left") + "px";
                        hd.Style["Position"] = "absolute";

                        hd.Controls.Add(htmledit);

                        // Only the wrapper div is added to phForm, and the editor reaches the page
                        // as its child.
                        phForm.Controls.Add(hd);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(htmledit.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");

                        // Only HTML editors get an arrCtrlSize entry. The column size is passed to
                        // the client because an editor has no MaxLength of its own. For the other
                        // control types arrCtrlSize has no entry at that index.
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        // htCols was checked for this column but htColSize was not, so htColSize
                        // needs an entry for every column that htCols lists.
                        sbTxt.Append(htColSize[element.InnerText].ToString());
                        sbTxt.Append("';");

                        nLen = nLen + 1;

                        if (UserReadOnly(element))
                        {
                            // Read-only editors are disabled.
                            htmledit.Enabled = false;
                        }

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            htmledit.Focus();
                        }


                    }
                    else if (sqltype == "DateTime")
                    {
                        // datepicker && time
                        string dateWidth = element.GetAttribute("width");
                        DateTime dt;
                        if (!LayUtil.IsNumeric(dateWidth))
                        {
                            // A non-numeric width uses LayUtil.DatePickerDefWidth.
                            dateWidth = LayUtil.DatePickerDefWidth;
                        }
                        Infragistics.Web.UI.EditorControls.WebDatePicker wdp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        wdp.Width = new Unit(dateWidth + "px");
                        // The datepicker prefix keeps this ID apart from the text and drop-down
                        // IDs.
                        wdp.ID = "datepicker" + element.Name;
                        // Format "g" is the general short date and short time pattern of the
                        // current culture, so both the date and the time can be edited.
                        wdp.DisplayModeFormat = "g";
                        wdp.EditModeFormat = "g";
                        // Enum.Parse with the fixed name "OnRight" throws if the enum has no
                        // member by that name.
                        wdp.Buttons.SpinButtonsDisplay = (Infragistics.Web.UI.EditorControls.ButtonDisplay)Enum.Parse(typeof(Infragistics.Web.UI.EditorControls.ButtonDisplay), "OnRight");
                        wdp.Font.Name = element.GetAttribute("font-family");
                        wdp.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        wdp.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        wdp.Style["Top"] = element.GetAttribute("top") + "px";
                        wdp.Style["Left"] = element.GetAttribute("left") + "px";
                        wdp.Style["Position"] = "absolute";
                        wdp.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;

                        // A stored value is parsed with DateTime.Parse under the server culture
                        // and throws if it cannot be read. An empty value becomes the current
                        // server time only when autopopulate is "true". Otherwise the picker is
                        // nullable and left blank.
                        if (strElValue != "")
                        {
                            dt = DateTime.Parse(strElValue);
                            wdp.Value = dt;
                        }
                        else
                        {
                            // handle auto populate
                            if (element.GetAttribute("autopopulate") == "true")
                            {
                                // DateTime.Now is server time. Unlike the request date branch,
                                // this path applies no UtcTimeset offset.
                                dt = DateTime.Now;
                                wdp.Value = dt;
                            }
                            else
                            {
                                // Nullable allows the picker to hold no date, and the null value
                                // set next depends on it.
                                wdp.Nullable = true;
                                wdp.Value = null;
                            }
                        }

                        // The tab index is set after the control is added, unlike the text box
                        // branch. Both orders give the same rendered attribute.
                        phForm.Controls.Add(wdp);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            wdp.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }
                        if (element.GetAttribute("tabindex") == "1")
                        {
                            wdp.Focus();
                        }
                        // Date pickers use ReadOnly rather than Enabled = false, so they stay in
                        // the posted form.
                        if (UserReadOnly(element))
                        {
                            wdp.ReadOnly = true;
                        }

                    }
                    else
                    {

                        // textbox
                        TextBox txt = new TextBox();
                        // Field element names and sys_ element names start differently, so the
                        // text prefix used for both never produces the same ID twice.
                        txt.ID = "text" + element.Name;


                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            // A non-numeric width falls back to LayUtil.TextDefWidth.
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            // Any numeric height turns the text box into a multi-line text area.
                            // Without a height it stays a single line.
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }
                        
                        // formatted data
                        if (sqltype == "Decimal")
                        {
                            // Decimal values are shown with exactly two decimals. Example: "12.5"
                            // is shown as "12.50". A value that is not numeric is shown as it is.
                            if (LayUtil.IsNumeric(strElValue))
                            {
                                strElValue = string.Format("{0:F2}", decimal.Parse(strElValue));
                            }
                        }


                        // Decimal formatting is applied only in this field branch, and system text
                        // boxes show stored decimals as they are. The text is set from the stored
                        // value on every load, postbacks included.
                        txt.Text = strElValue;

                        phForm.Controls.Add(txt);

                        // The column size from htColSize becomes the client-side MaxLength. A size
                        // that is numeric but does not parse as an int is ignored, and the text
                        // box then has no limit.
                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }
                        
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;


                        if (UserReadOnly(element))
                        {
                            // ReadOnly keeps the text box in the submitted form. The drop-down
                            // branch disables its control instead.
                            txt.ReadOnly = true;
                        }

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                    }
                }

            }
            else if ((element.Name.Length >= 5) && (element.Name.Substring(0, 5).ToLower() == "image"))
            {
                // image
                HtmlImage img = new System.Web.UI.HtmlControls.HtmlImage();
                // For image elements the element text is used as the image source path.
                img.Src = element.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = element.GetAttribute("top") + "px";
                img.Style["Left"] = element.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(element.GetAttribute("width")))
                {
                    img.Width = int.Parse(element.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(element.GetAttribute("height")))
                {
                    img.Height = int.Parse(element.GetAttribute("height"));
                }
                phForm.Controls.Add(img);

                if (element.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }

            }
            else if ((element.Name.Length >= 5) && (element.Name.Substring(0, 5).ToLower() == "sys_b"))
            {
                // button command

                if (LayUtil.GetAttribute(element, "hide") == "true")
                {
                    // cannot hide save button
                    continue;
                }

                string ontab = LayUtil.GetAttribute(element, "ontab");
                if (ontab == "true")
                {
                    // do not display on the form if ontab
                    continue;
                }


                // save
                if (element.Name == "sys_button1")
                {
                    // The button's ID, "imgbtn" plus the element name, must be the same on every
                    // request so the posted event target finds the rebuilt button.
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        // The script calls disablebuttonaftersavee on the button, then posts back
                        // with the button's name as the event target. Return false stops the
                        // image's own submit, so only one postback is sent, and it raises the
                        // Click handler on the server.
                        btn.OnClientClick = "javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
                        // Click handlers on controls built in code are not kept between requests.
                        // This wiring must run again on each request that rebuilds the form, or
                        // the posted click finds no handler.
                        btn.Click += new ImageClickEventHandler(sys_button1_Click);


                    }
                    else
                    {
                        // Without change rights the button runs only CheckAllowed and never posts
                        // back.
                        btn.OnClientClick = "CheckAllowed(this);return false;";
                    }

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    // AlternateText and ToolTip get the same imagealt text after the RplTm pass.
                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    // register as postback control cuz update panel
                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button2")
                {
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        // Same postback script as save, without the disabling step.
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button2_Click);
                    }
                    else
                    {
                        // Without change rights, the click runs CheckAllowed and then moves the
                        // browser to the status page for this request. No server handler is wired.
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='ReqChgStatus.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    }


                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    // RegisterPostBackControl is called after the button is in the page. It makes
                    // the button send a full postback instead of an asynchronous UpdatePanel
                    // update.
                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }
                }
                else if (element.Name == "sys_button3")
                {
                    // TASKS
                    string btnImg = element.GetAttribute("image");

                    // count 
                    int cnt = 0;
                    // The task count is queried only for a saved request. A new request shows "(0
                    // items)" and the normal image.
                    if (ViewState["sys_request_id"].ToString() != "")
                    {
                        // ViewState["sys_request_id"] must already be set, at least to "", because
                        // ToString on a missing entry throws. An empty id marks a new request.
                        cnt = RequestDA.GetReqTaskCnt(ViewState["sys_request_id"].ToString());

                        if (cnt > 0)
                        {
                            // The "has items" image is used only when the request has tasks and
                            // the element gives a hasitemsimage. Otherwise the plain image stays.
                            if (element.GetAttribute("hasitemsimage") != "")
                            {
                                // Example: with 2 tasks and no hasitemsimage attribute, the plain
                                // image stays and the text reads "(2 items)".
                                btnImg = element.GetAttribute("hasitemsimage");
                            }
                        }
                    }

                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    // btnImg holds either the plain image or hasitemsimage, as chosen above.
                    btn.ImageUrl = btnImg;

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button3_Click);
                    }
                    else
                    {
                        // Without change rights the browser moves to UserTask.aspx for this
                        // request after CheckAllowed. For a new request the id in the URL is
                        // empty.
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='UserTask.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    // The item count is added to the button's text. Example: imagealt "Tasks" with
                    // 3 tasks gives "Tasks (3 items)".
                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt")) + " (" + cnt.ToString() + " items)";
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt")) + " (" + cnt.ToString() + " items)";

                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }


                }
                else if (element.Name == "sys_button4")
                {
                    // BACK FUNCTION
                    // LINK
                    HyperLink hyp = new HyperLink();

                    // breadcrumb
                    hyp.NavigateUrl = GetListURL();
                    // Back is a plain link to the URL from GetListURL: no postback, no Click
                    // handler, no bAllowChange check and no ScriptManager registration. It has no
                    // ID, so ASP.NET generates one.
                    hyp.ImageUrl = element.GetAttribute("image");

                    hyp.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));

                    hyp.Style["cursor"] = "hand";
                    hyp.Style["Top"] = element.GetAttribute("top") + "px";
                    hyp.Style["Left"] = element.GetAttribute("left") + "px";
                    hyp.Style["Position"] = "absolute";
                    phForm.Controls.Add(hyp);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        hyp.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        hyp.Focus();
                    }

                }
                else if (element.Name == "sys_button5")
                {
                    // HISTORY
                    ImageButton btn = new ImageButton();
                    btn.ImageUrl = element.GetAttribute("image");
                    btn.ID = "imgbtn" + element.Name;

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button5_Click);
                    }
                    else
                    {
                        // Without change rights CheckAllowed runs, then the browser moves to
                        // ReqHistory.aspx for this request.
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='ReqHistory.aspx?sys_request_id=" + ViewState["sys_request_id"] + "';return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button6")
                {

                    string btnImg = element.GetAttribute("image");

                    // count 
                    int cnt = RequestDA.GetReqAttchCnt(ViewState["sys_request_id"].ToString());
                    // Unlike the task button, the attachment count is fetched even for a new
                    // request, using an empty id.
                    if (cnt > 0)
                    {
                        if (element.GetAttribute("hasitemsimage") != "")
                        {
                            btnImg = element.GetAttribute("hasitemsimage");
                        }
                    }


                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = btnImg;

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button6_Click);
                    }
                    else
                    {
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='ReqAttach.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    // The attachment count is added to the text the same way as the task count,
                    // for example "(2 items)".
                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt")) + " (" + cnt.ToString() + " items)";
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt")) + " (" + cnt.ToString() + " items)";
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }
                    
                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button7")
                {
                    // COMMENTS
                    strCommentHtml = element.GetAttribute("commenthtmleditor");
                    // The comment settings are kept in page fields outside this loop.
                    // strCommentHtml holds the element's commenthtmleditor attribute, and
                    // nodeComment holds the element itself.
                    nodeComment = element;

                    // With comments shown inline, no button is made here: a saved request shows its
                    // comment list in the button's place.
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") == "true")
                    {
                        // In inline mode a new request adds nothing.
                        if (ViewState["sys_request_id"].ToString() != "")
                        {
                            // InlineComments builds the comment list from the element, the comment
                            // and return pages, the key column, the request id and the session.
                            // Its result goes straight into phForm.
                            phForm.Controls.Add(FormPageBR.InlineComments(element, "ReqComment.aspx", "ReqInfo.aspx", "sys_request_id", ViewState["sys_request_id"].ToString(), Session));
                        }
                    }
                    else
                    {
                        // just a button to display a popup

                        string btnImg = element.GetAttribute("image");

                        // count 
                        int cnt = 0;
                        int cntread = 0;

                        if (this.ViewState["sys_request_id"].ToString() != "")
                        {
                            // Both counts are read only for a saved request. cntread counts the
                            // comments marked read for Session["User"].
                            cnt = RequestDA.GetCommentCntByReqId(this.ViewState["sys_request_id"].ToString());

                            // count read
                            cntread = RequestDA.GetCommentReadCntByUserReqId(this.ViewState["sys_request_id"].ToString(), Session["User"].ToString());

                            if (cnt > 0)
                            {

                                // The unread image wins over the has-items image. Example: 5
                                // comments with 3 read shows buttonhasunreaditemsimg. 5 with 5
                                // read shows hasitemsimage. 0 comments keeps the plain image.
                                if (cnt > cntread)
                                {
                                    // unread exist, display unread button image
                                    if (element.GetAttribute("buttonhasunreaditemsimg") != "")
                                    {
                                        btnImg = element.GetAttribute("buttonhasunreaditemsimg");
                                    }
                                }
                                else
                                {
                                    // all read, display has items image
                                    if (element.GetAttribute("hasitemsimage") != "")
                                    {
                                        btnImg = element.GetAttribute("hasitemsimage");
                                    }
                                }

                            }
                        }

                        ImageButton btn = new ImageButton();
                        btn.ID = "imgbtn" + element.Name;
                        btn.ImageUrl = btnImg;

                        if (bAllowChange == true)
                        {
                            btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            btn.Click += new ImageClickEventHandler(sys_button7_Click);
                        }
                        else
                        {
                            // strCommentHtml is added unencoded to the CommentHTML query string of
                            // the comment page link.
                            btn.OnClientClick = "CheckAllowed(this);" + "document.location='ReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                        }

                        btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt")) + " (" + cnt.ToString() + " items)";
                        btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt")) + " (" + cnt.ToString() + " items)";
                        btn.Style["cursor"] = "hand";
                        btn.Style["Top"] = element.GetAttribute("top") + "px";
                        btn.Style["Left"] = element.GetAttribute("left") + "px";
                        btn.Style["Position"] = "absolute";
                        phForm.Controls.Add(btn);

                        ScriptManager1.RegisterPostBackControl(btn);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            btn.Focus();
                        }
                    }
                }
                else if (element.Name == "sys_button8")
                {

                    // check if apprequestallowspanning
                    if (SysDA.GetSettingValue("appreqallowspawn", Application) != "true")
                    {
                        // When appreqallowspawn is not "true", no spawn button is made and the
                        // loop moves to the next element.
                        continue;
                    }

                    // SPAWN TASKS
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button8_Click);
                    }
                    else
                    {
                        // Without change rights, this only calls CheckAllowed. It has no return
                        // false, so the image button's normal submit still follows, but no click
                        // handler is wired.
                        btn.OnClientClick = "CheckAllowed(this);";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button9")
                {
                    // TEMPLATES
                    ImageButton btn = new ImageButton();
                    // This button gets no ID and no server Click handler. Its script always
                    // returns false, so it never posts back.
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        // strReqClass goes through JavaScriptStringEncode because it is placed
                        // inside a quoted script string.
                        btn.OnClientClick = "selecttemplate('" + System.Web.HttpUtility.JavaScriptStringEncode(strReqClass) + "');return false;";
                    }
                    else
                    {
                        // Without change rights the template button only runs CheckAllowed.
                        btn.OnClientClick = "CheckAllowed(this);return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button10")
                {
                    // check setting
                    if (SysDA.GetSettingValue("showcopyrequest", Application) != "true")
                    {
                        // Copy appears only when showcopyrequest is "true".
                        continue;
                    }

                    // COPY REQUEST
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button10_Click);
                    }
                    else
                    {
                        // Without change rights, copy goes straight to ReqCopy.aspx and does not
                        // call CheckAllowed first.
                        btn.OnClientClick = "document.location='ReqCopy.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button11")
                {
                    // A restriction of "0" means the user may pick any request class. Any other
                    // value limits the choice to the user's own classes.
                    string reqrestrict = GetUserVal("sys_requestclassrestrict");

                    // Starts as null so the count check below also covers a lookup that returns
                    // nothing.
                    DataSet ReqClassList = null;
                   
                    if (reqrestrict == "0")
                    {
                        // All Request Class
                        ReqClassList = LibReqClassBR.GetReqClassList();
                    }
                    else
                    {
                        // Specific
                        ReqClassList = LibReqClassDA.GetUserReqClass(Session["User"].ToString());
                    }


                    // The class-change button appears only when there is more than one class to
                    // choose from. With one class, or none, there is nothing to switch to.
                    if (ReqClassList != null && ReqClassList.Tables.Count > 0 && ReqClassList.Tables[0].Rows.Count > 1)
                    {
                        // MORE THAN ONE CHOICE
                        ImageButton btn = new ImageButton();
                        btn.ID = "imgbtn" + element.Name;
                        btn.ImageUrl = element.GetAttribute("image");

                        if (bAllowChange == true)
                        {
                            btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                            btn.Click += new ImageClickEventHandler(sys_button11_Click);
                        }
                        else
                        {
                            btn.OnClientClick = "CheckAllowed(this);return false;";
                        }

                        btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                        btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                        btn.Style["cursor"] = "hand";
                        btn.Style["Top"] = element.GetAttribute("top") + "px";
                        btn.Style["Left"] = element.GetAttribute("left") + "px";
                        btn.Style["Position"] = "absolute";
                        phForm.Controls.Add(btn);

                        ScriptManager1.RegisterPostBackControl(btn);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            btn.Focus();
                        }

                    }



                }
                else if (element.Name == "sys_button12")
                {
                    // CALLBACK
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button12_Click);
                    }
                    else
                    {
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='ReqCallback.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button13")
                {
                    // COST
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button13_Click);
                    }
                    else
                    {
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='ReqCost.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }


                }
                else if (element.Name == "sys_button14")
                {
                    // LINK SPAWN
                    if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                    {
                        // Link spawn, like the problem and change buttons after it, needs
                        // apprpclevel to be "true".
                        continue;
                    }
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button14_Click);
                    }
                    else
                    {
                        btn.OnClientClick = "CheckAllowed(this);document.location='ReqLink.aspx?sys_request_id=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application,element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button15")
                {
                    if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                    {
                        continue;
                    }

                    // The role is compared with "Administrator", written with a capital A.
                    if( allowreqtask <= 0 && userrole != "Administrator")
                    {
                        // user cannot link new problem
                        continue;
                    }

                    // Reached only when apprpclevel is "true" and the user may create problems or
                    // has the role Administrator.
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button15_Click);
                    }
                    else
                    {
                        // Without change rights, the problem page opens with newfromreq set to
                        // this request's id.
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='ProblemInfo.aspx?newfromreq=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else if (element.Name == "sys_button16")
                {
                    if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                    {
                        continue;
                    }

                    if (allowreqchg <= 0 && userrole != "Administrator")
                    {
                        // user cannot link new normal change
                        continue;
                    }

                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button16_Click);
                    }
                    else
                    {
                        btn.OnClientClick = "CheckAllowed(this);" + "document.location='ChangeInfo.aspx?newfromreq=" + ViewState["sys_request_id"] + "'; return false;";
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }

                }
                else
                {

                    // Any other sys_b name becomes an image button wired to sys_button1_Click, the
                    // handler the save button uses.
                    ImageButton btn = new ImageButton();
                    btn.ID = "imgbtn" + element.Name;
                    btn.ImageUrl = element.GetAttribute("image");

                    if (bAllowChange == true)
                    {
                        btn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        btn.Click += new ImageClickEventHandler(sys_button1_Click);
                    }
                    else
                    {
                        btn.OnClientClick = "CheckAllowed(this);return false;";
                    }

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    btn.AlternateText = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.ToolTip = LayUtil.RplTm(Application, element.GetAttribute("imagealt"));
                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = element.GetAttribute("top") + "px";
                    btn.Style["Left"] = element.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    phForm.Controls.Add(btn);

                    ScriptManager1.RegisterPostBackControl(btn);

                    if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                    {
                        btn.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                    }

                    if (element.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }




                }

            }
            else
            {
                // system fields
                if ((element.Name.Length >= 4) && (element.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    // if allowothreq then field is a button that opens up window
                    if (element.InnerText == "sys_problemdesc" || element.InnerText == "sys_solutiondesc")
                    {
                        // Only the problem and solution descriptions honour ontab in this branch,
                        // and other system fields are placed whatever that attribute says. An
                        // element whose name matches no prefix and does not start with sys_
                        // produces no control.
                        string ontab = LayUtil.GetAttribute(element, "ontab");
                        if (ontab == "true")
                        {
                            // do not display on the form if ontab
                            continue;
                        }
                    }


                    // The request id is shown in a disabled text box that is not registered in the
                    // client arrays, so the client script never posts it as a field.
                    if (element.InnerText == "sys_request_id")
                    {
                        TextBox txt = new TextBox();
                        // The id is shown from the stored value on every load.
                        txt.Text = strElValue;
                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        // Disabled rather than read-only, so the browser does not submit its
                        // value.
                        txt.Enabled = false;
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }

                        phForm.Controls.Add(txt);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                    }



                    else if (element.InnerText == "sys_requestdate")
                    {
                        // request date
                        // datepicker && time
                        string dateWidth = element.GetAttribute("width");
                        DateTime dt;
                        if (!LayUtil.IsNumeric(dateWidth))
                        {
                            dateWidth = LayUtil.DatePickerDefWidth;
                        }
                        Infragistics.Web.UI.EditorControls.WebDatePicker wdp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        wdp.Width = new Unit(dateWidth + "px");
                        wdp.ID = "datepicker" + element.Name;
                        // The request date can never be empty. When no value is stored, the
                        // current time is used.
                        wdp.Nullable = false;
                        wdp.DisplayModeFormat = "g";
                        wdp.EditModeFormat = "g";
                        wdp.Buttons.SpinButtonsDisplay = (Infragistics.Web.UI.EditorControls.ButtonDisplay)Enum.Parse(typeof(Infragistics.Web.UI.EditorControls.ButtonDisplay), "OnRight");
                        // With local time enabled, the display format becomes the user's culture
                        // string from the session. Session["strculture"] must be set, or ToString
                        // throws.
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            wdp.DisplayModeFormat = Session["strculture"].ToString();
                        }
                        wdp.Font.Name = element.GetAttribute("font-family");
                        wdp.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        wdp.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));

                        wdp.Style["Top"] = element.GetAttribute("top") + "px";
                        wdp.Style["Left"] = element.GetAttribute("left") + "px";
                        wdp.Style["Position"] = "absolute";
                        wdp.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;

                        if (strElValue != "")
                        {
                            // display in local time
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                            {
                                // Convert.ToDateTime reads the stored text under the server
                                // culture, as DateTime.Parse does below.
                                DateTime newdate = Convert.ToDateTime(strElValue);
                                // The stored value is shifted by the user's UTC offset in minutes,
                                // unless that offset is "+0", empty or missing. Example: a stored
                                // 10:00 with an offset of "-300" is shown as 05:00.
                                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != (object)"" && Session["UtcTimeset"] != null)
                                {
                                    newdate = newdate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                                }
                                // The shifted date goes back to a string and is parsed again
                                // below. Both steps use the server culture.
                                strElValue = Convert.ToString(newdate);
                            }

                            // The second parse gives dt for both paths, shifted or not.
                            dt = DateTime.Parse(strElValue);
                        }
                        else
                        {
                            // display in local time
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                            {
                                // The offset here is converted without the checks used above. A
                                // missing session value converts to 0, but an empty string throws.
                                dt = DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }
                            else
                            {
                                dt = DateTime.Now;
                            }
                        }
                        
                        // The picker never receives null here, which matches Nullable = false
                        // above.
                        wdp.Value = dt;

                        phForm.Controls.Add(wdp);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            wdp.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            wdp.Focus();
                        }

                        // The roles are compared in lower case here: "administrator" and
                        // "standard". With appallowreqdatechanges set to "3", administrators
                        // cannot edit the date.
                        if (Session["Role"].ToString() == "administrator")
                        {
                            // A setting value of "3" locks the date for administrators whatever
                            // the field's own rights say. Any other value falls back to
                            // UserReadOnly.
                            if (SysDA.GetSettingValue("appallowreqdatechanges", Application) == "3")
                            {
                                wdp.ReadOnly = true;
                            }
                            else
                            {
                                if (UserReadOnly(element))
                                {
                                    wdp.ReadOnly = true;
                                }
                            }
                        }
                        else if (Session["Role"].ToString() == "standard")
                        {
                            // Standard users follow the field's own rights only when the setting
                            // is empty or "1". Any other setting makes the date read-only for
                            // them.
                            if (SysDA.GetSettingValue("appallowreqdatechanges", Application) == "" || SysDA.GetSettingValue("appallowreqdatechanges", Application) == "1")
                            {

                                if (UserReadOnly(element))
                                {
                                    wdp.ReadOnly = true;
                                }
                            }
                            else
                            {
                                // Roles other than "administrator" and "standard" reach none of
                                // these branches, so no ReadOnly is set for them, whatever
                                // UserReadOnly returns. Session["Role"] must be set, or ToString
                                // throws.
                                wdp.ReadOnly = true;
                            }


                        }

                    }
                    else if (element.InnerText == "sys_requestclosedate")
                    {
                        // request closed date
                        // datepicker && time
                        string dateWidth = element.GetAttribute("width");
                        DateTime dt;
                        // The close date is shown as stored, with no local-time shift. When empty
                        // it is filled with the current time, and it cannot be left empty.
                        if (!LayUtil.IsNumeric(dateWidth))
                        {
                            dateWidth = LayUtil.DatePickerDefWidth;
                        }
                        Infragistics.Web.UI.EditorControls.WebDatePicker wdp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        wdp.Width = new Unit(dateWidth + "px");
                        wdp.ID = "datepicker" + element.Name;
                        wdp.Nullable = false;
                        wdp.DisplayModeFormat = "g";
                        wdp.EditModeFormat = "g";
                        wdp.Buttons.SpinButtonsDisplay = (Infragistics.Web.UI.EditorControls.ButtonDisplay)Enum.Parse(typeof(Infragistics.Web.UI.EditorControls.ButtonDisplay), "OnRight");
                        // The culture display format still applies when applocaltime is "true",
                        // even though this value is not shifted.
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            wdp.DisplayModeFormat = Session["strculture"].ToString();
                        }
                        wdp.Font.Name = element.GetAttribute("font-family");
                        wdp.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        wdp.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        wdp.Style["Top"] = element.GetAttribute("top") + "px";
                        wdp.Style["Left"] = element.GetAttribute("left") + "px";
                        wdp.Style["Position"] = "absolute";
                        wdp.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;

                        if (strElValue != "")
                        {
                            // DateTime.Parse throws if the stored text cannot be read under the
                            // server culture.
                            dt = DateTime.Parse(strElValue);
                        }
                        else
                        {
                            // An empty close date becomes the current server time, so a request
                            // with no stored close date shows one once this element is on the
                            // form.
                            dt = DateTime.Now;
                        }

                        wdp.Value = dt;

                        phForm.Controls.Add(wdp);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            wdp.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }
                        if (element.GetAttribute("tabindex") == "1")
                        {
                            wdp.Focus();
                        }
                        if (UserReadOnly(element))
                        {
                            wdp.ReadOnly = true;
                        }

                    }
                    else if (element.InnerText == "sys_eusername")
                    {
                        // CONTACT
                        TextBox txt = new TextBox();
                        // The text box starts from the stored contact name on every load,
                        // postbacks included.
                        txt.Text = strElValue;
                        // The contact name also goes into sys_eusernameH on every load. That
                        // hidden value is used for the document count further down.
                        sys_eusernameH.Text = strElValue;


                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }

                        // The text box is in phForm before the icons and the onblur script below
                        // read its ClientID.
                        phForm.Controls.Add(txt);

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                            // Remembered in ctrlFocus, which the other branches do not set.
                            ctrlFocus = txt;
                        }


                        // When the field loses focus, the contact is checked on the client with
                        // the current request class and link type, so a name typed by hand is
                        // checked too.
                        txt.Attributes["onblur"] = "javascript:verify_enduser('" + txt.ClientID + "','" + strReqClass + "','" + strReqLinkType + "');return false;";



                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;



                        // A read-only contact gets only a quick-info icon. An editable one gets
                        // select, documents and quick-info icons.
                        if (UserReadOnly(element))
                        {
                            // no need to select so the textbox will be readonly
                            txt.ReadOnly = true;
                            // display quick select link enduser quick info
                            HyperLink hyp = new HyperLink();
                            // The javascript: link runs a client function with the text box's
                            // client ID, so the script can find the contact field on the page.
                            hyp.NavigateUrl = "javascript:quickinfoenduser('" + txt.ClientID + "')";
                            hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            // Application["appenduserterm"] supplies the word shown for contacts.
                            // A missing entry leaves just "Quick Info on ".
                            hyp.ToolTip = "Quick Info on " + Application["appenduserterm"];
                            hyp.ID = "hl" + element.Name;
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            // The icon is placed right after the text box. Example: left 100,
                            // width 200 and PixelSpace 4 put it at 304px. The left attribute must
                            // be an integer here, or int.Parse throws.
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth)) + LayUtil.PixelSpace).ToString() + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);
                        }
                        else
                        {
                            // display quick select link enduser
                            HyperLink hyp = new HyperLink();
                            // Passes the text box ID together with strReqClass and strReqLinkType,
                            // the same values onblur uses, so the picker gets the same class and
                            // link type as the blur check.
                            hyp.NavigateUrl = "javascript:selectenduser('" + txt.ClientID + "','" + strReqClass + "','" + strReqLinkType + "');";
                            hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hyp.ToolTip = "Select " + Application["appenduserterm"];
                            // Each icon in the editable form has its own ID: the seleuser suffix
                            // for select, h2 plus seleuser for documents, and qukeuser for quick
                            // info.
                            hyp.ID = "hl" + element.Name + "seleuser";
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth)) + LayUtil.PixelSpace).ToString() + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);

                            // add document icon
                            Session["docstatus"] = "";
                            // The documents icon appears only when appenduserallowadddoc is
                            // "true". Session["docstatus"] is cleared just before this and set to
                            // DocStatusOpen only inside the block.
                            if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                            {
                                // can add document
                        
                                Session["docstatus"] = "DocStatusOpen";
                                // The count uses sys_eusernameH, which was set from the same
                                // contact value a few lines up.
                                int cnt = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                                
                                // icon
                                string btnImg = "";
                                if (cnt > 0)
                                {
                                    // btnImg is always empty at this point. The count alone
                                    // chooses between the has-items image and the empty attachment
                                    // image.
                                    if (btnImg == "")
                                    {
                                        btnImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                    }
                                }
                                else
                                {
                                    if (btnImg == "")
                                    {
                                        btnImg = "Application_Images/16x16/attach_icon_16px.png";

                                    }
                                }

                                HyperLink hyp2 = new HyperLink();
                                hyp2.NavigateUrl = "javascript:enduserattachment('" + txt.ClientID + "');";
                                hyp2.ImageUrl = btnImg;
                                hyp2.ToolTip = Application["appenduserterm"] + " Documents";
                                hyp2.ID = "h2" + element.Name + "seleuser";
                                // Remembers the documents icon's ID so other code can update it.
                                Session["attachID"] = hyp2.ID;
                                hyp2.Style["Top"] = element.GetAttribute("top") + "px";
                                // The documents icon sits 45px to the right of the select icon.
                                // Example: 304 gives 349px.
                                int nleft = Convert.ToInt32((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + 45;
                                hyp2.Style["Left"] = nleft + "px";
                                hyp2.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp2);

                            }

                            // display quick select link enduser quick info
                            hyp = new HyperLink();
                            hyp.NavigateUrl = "javascript:quickinfoenduser('" + txt.ClientID + "')";
                            hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hyp.ToolTip = "Quick Info on " + Application["appenduserterm"];
                            hyp.ID = "hl" + element.Name + "qukeuser";
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            // The quick-info icon sits one small icon plus one more gap past the
                            // select icon. Example: 304 + SmallIconSize 16 + 4 gives 324px, before
                            // the documents icon at 349px.
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString()) + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);

                        }
                    }
                    else if (element.InnerText == "sys_asset_id")
                    {
                        // ASSET
                        TextBox txt = new TextBox();

                        // The stored asset value is used only on first load. On a postback the
                        // text comes back through the control's own posted value.
                        if (!IsPostBack)
                        {
                            txt.Text = strElValue;
                        }
                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }
                        phForm.Controls.Add(txt);

                        // A read-only asset field is disabled, and it then gets no tab index or
                        // focus.
                        if (UserReadOnly(element))
                        {
                            txt.Enabled = false;
                        }
                        else
                        {

                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                txt.Focus();
                            }


                        }

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }

                        // The asset box is registered even when it is disabled, so client code can
                        // still find it through arrClientID.
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;

                        // The asset select and quick-info icons appear only when the setting
                        // appawenabled is "true".
                        if (SysDA.GetSettingValue("appawenabled", Application) == "true")
                        {
                            // Read-only assets get only a quick-info icon, and editable ones get
                            // select and quick-info icons. Both depend on appawenabled.
                            if (UserReadOnly(element))
                            {
                                // display quick info link for asset
                                HyperLink hyp = new HyperLink();
                                hyp.NavigateUrl = "javascript:quickinfoasset('" + txt.ClientID + "')";
                                hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                                hyp.ToolTip = "Quick Info on Asset";
                                hyp.ID = "hl" + element.Name;
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth)) + LayUtil.PixelSpace).ToString() + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);

                            }
                            else
                            {
                                // display quick select link asset
                                HyperLink hyp = new HyperLink();
                                hyp.NavigateUrl = "javascript:selectawasset('" + txt.ClientID + "')";
                                hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                                hyp.ToolTip = "Select Asset";
                                hyp.ID = "hl" + element.Name + "selasset";
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth)) + LayUtil.PixelSpace).ToString() + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);

                                hyp = new HyperLink();
                                hyp.NavigateUrl = "javascript:quickinfoasset('" + txt.ClientID + "')";
                                hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                                hyp.ToolTip = "Quick Info on Asset";
                                hyp.ID = "hl" + element.Name + "qukasset";
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                // Quick info sits one small icon plus a gap past the select icon,
                                // the same offset the contact icons use.
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString()) + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);
                            }
                        }

                    }

                    else if (element.InnerText == "sys_asset_location")
                    {
                        // Location
                        TextBox txt = new TextBox();

                        if (!IsPostBack)
                        {
                            // Filled from the stored location only on first load, as the asset
                            // field is.
                            txt.Text = strElValue;
                        }

                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }
                        phForm.Controls.Add(txt);

                        if (UserReadOnly(element))
                        {
                            txt.Enabled = false;
                        }
                        else
                        {
                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            if (element.GetAttribute("tabindex") == "1")
                            {
                                txt.Focus();
                            }

                        }


                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;


                        if (SysDA.GetSettingValue("appawenabled", Application) == "true")
                        {
                            // Location has a select icon only. There is no quick-info icon, and
                            // nothing extra is shown when it is read-only.
                            if (UserReadOnly(element) == false)
                            {
                                // display quick select link location
                                HyperLink hyp = new HyperLink();
                                // selectawassetlocation receives this text box's client ID. The
                                // tooltip reads "Select Asset", like the asset picker's.
                                hyp.NavigateUrl = "javascript:selectawassetlocation('" + txt.ClientID + "')";
                                hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                                hyp.ToolTip = "Select Asset";
                                hyp.ID = "hl" + element.Name;
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth)) + LayUtil.PixelSpace).ToString() + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);

                            }
                        }



                    }
                    else if (element.InnerText == "sys_requesttype_id")
                    {
                        // REQUEST TYPE (dropdown)
                        Session["requesttypeID"] = element.Name;

                        // With exactly one request-type control, the type is shown as a read-only
                        // text box chosen through a popup. Otherwise it becomes a postback
                        // drop-down.
                        if (nReqTypeCtrlCnt == 1)
                        {
                            // do not use drop down 

                            TextBox txt = new TextBox();

                            if (!IsPostBack)
                            {
                                txt.Text = strElValue;
                                // The first value is kept in ViewState. On a postback the text
                                // comes from the hidden field that the client selection updates.
                                this.ViewState["sys_requesttype_id"] = strElValue;
                            }
                            else
                            {
                                txt.Text = sys_requesttype_idH.Text;
                            }

                            // The "dd" prefix is used here too, so client code finds the control
                            // under the same ID whether it is a text box or a drop-down.
                            txt.ID = "dd" + element.Name;

                            string ddWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(ddWidth))
                            {
                                // This text-box form falls back to LayUtil.TextDefWidth, while the
                                // drop-down form uses LayUtil.DDDefWidth.
                                ddWidth = LayUtil.TextDefWidth;
                            }
                            txt.Width = new Unit(ddWidth + "px");

                            txt.Font.Name = element.GetAttribute("font-family");
                            txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                            txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            // Always read-only, so the value cannot be typed. The select link
                            // below is the way to change it when the field is editable.
                            txt.ReadOnly = true;
                            txt.Style["Top"] = element.GetAttribute("top") + "px";
                            txt.Style["Left"] = element.GetAttribute("left") + "px";
                            txt.Style["Position"] = "absolute";

                            string textHeight = element.GetAttribute("height");

                            if (LayUtil.IsNumeric(textHeight))
                            {
                                txt.TextMode = TextBoxMode.MultiLine;
                                txt.Height = new Unit(textHeight + "px");
                            }

                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }

                            phForm.Controls.Add(txt);

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                txt.Focus();
                            }

                            string maxlength = htColSize[element.InnerText].ToString();

                            if (LayUtil.IsNumeric(maxlength))
                            {
                                try
                                {
                                    txt.MaxLength = int.Parse(maxlength);
                                }
                                catch
                                {
                                }
                            }

                            // Registered as TEXTBOX under sys_requesttype_id, even though its ID
                            // uses the dd prefix.
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(txt.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            // The select icon appears only when the field is editable. A read-only
                            // type gets no icon at all.
                            if (!UserReadOnly(element))
                            {
                                // display quick select link
                                HyperLink hyp = new HyperLink();
                                hyp.NavigateUrl = "javascript:selectrequesttype('" + txt.ClientID + "');";
                                hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                                hyp.ToolTip = "Select " + Application["apprequesttypeterm"];
                                hyp.ID = "hl" + element.Name;
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                // The icon's left offset uses ddWidth, the width this text box
                                // actually got.
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(ddWidth) + LayUtil.PixelSpace).ToString()) + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);
                            }
                        }
                        else
                        {

                            WebDropDown dd = new WebDropDown();
                            // The ID uses the column name and a counter rather than the element
                            // name, so several request-type drop-downs each get a unique ID.
                            // strCtrlArray collects their element names, separated by "/".
                            dd.ID = "dd" + element.InnerText + nDDCtrl;
                            strCtrlArray = strCtrlArray + "/" + element.Name;

                            if (!IsPostBack)
                            {

                                // The first-load value is recorded in ViewState in this form too.
                                this.ViewState["sys_requesttype_id"] = strElValue;
                            }
                            else
                            {
                                // On a postback the selection comes from the hidden field, so the
                                // list is rebuilt for the type the user last picked.
                                strElValue = sys_requesttype_idH.Text;
                            }

                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                dd.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            string ddWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(ddWidth))
                            {
                                ddWidth = LayUtil.DDDefWidth;
                            }
                            dd.Width = new Unit(ddWidth + "px");

                            dd.Style["Top"] = element.GetAttribute("top") + "px";
                            dd.Style["Left"] = element.GetAttribute("left") + "px";
                            dd.Style["Position"] = "absolute";

                            string zin = "20000";
                            string ptop = element.GetAttribute("top");
                            int ninptop = 0;

                            if (int.TryParse(ptop, out ninptop))
                            {
                                zin = (20000 - ninptop).ToString();
                            }
                            dd.Style["Z-Index"] = zin;
                            dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                            dd.DropDownContainerHeight = new Unit("0px");
                            
                            sb2.Append(LayUtil.GetDropDownFontCss(dd, element.GetAttribute("font-family"), element.GetAttribute("font-size") + "px"));

                            dd.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                            dd.Attributes["Index"] = nDDCtrl.ToString();

                            // SetDDReqType fills the list for this level, using the current value
                            // and the level index.
                            SetDDReqType(dd, strElValue, nDDCtrl);

                            // Incremented after SetDDReqType, so the first drop-down uses index 1
                            // and the next one uses 2.
                            nDDCtrl = nDDCtrl + 1;

                            // Changing the type posts back at once, so ReqTypeSel_ValueChanged can
                            // rebuild the form for the new type.
                            dd.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(ReqTypeSel_ValueChanged);
                            // AutoPostBack together with the ValueChanged flag sends a change to
                            // the server at once instead of waiting for the next submit.
                            dd.AutoPostBack = true;
                            dd.AutoPostBackFlags.ValueChanged = AutoPostBackFlag.On;

                            // Counts the items before the control joins the page. Adding it can
                            // reload items kept from the last request, so any items past the first
                            // count are removed below. Example: 4 items before and 7 after leaves
                            // 4. When the count before is 0, nothing is trimmed.
                            int noe = 0;
                            noe = dd.Items.Count;
                            

                            phForm.Controls.Add(dd);

                            int noes = dd.Items.Count;

                            int nitem = noe;
                            if (noes > noe && noe != 0)
                            {
                                int ntstop = noes;
                                while (nitem < ntstop)
                                {
                                    // Removes at the same index each time and reads the new count,
                                    // so the loop stops once the list is back to the first count.
                                    dd.Items.RemoveAt(nitem);
                                    ntstop = dd.Items.Count;
                                }

                            }

                            // Every request-type drop-down is listed under the same column name,
                            // each with its own client ID.
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(dd.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("DD");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            if (UserReadOnly(element))
                            {
                                dd.Enabled = false;
                            }

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                dd.Focus();
                            }
                        }
                    }
                    else if (element.InnerText == "sys_siteid")
                    {
                        // SITE (textbox)
                        TextBox txt = new TextBox();
                        // Shows the hidden field, which holds the site name or the raw id
                        // depending on the company settings above. The text box is read-only, and
                        // it changes only through the select popup.
                        txt.Text = sys_siteidH.Text;
                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        // Read-only, so typing is blocked. When the field is editable, the
                        // selectsite link below is the way to change it.
                        txt.ReadOnly = true;
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }

                        phForm.Controls.Add(txt);

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }
                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                        // Registered as TEXTBOX under sys_siteid. Its text may be a site name
                        // rather than an id, depending on the company settings.
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;

                        // A read-only site gets a quick-info icon, plus a documents icon when
                        // appsiteallowadddoc is "true". An editable site gets select, documents
                        // and quick-info icons.
                        if (UserReadOnly(element))
                        {
                            // display quick link
                            HyperLink hyp = new HyperLink();
                            hyp.NavigateUrl = "javascript:quickinfosite('" + txt.ClientID + "')";
                            hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hyp.ToolTip = "Quick Info on " + Application["appsiteterm"];
                            hyp.ID = "hl" + element.Name;
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);

                            // add document icon
                            Session["docstatus"] = "";
                            if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                            {
                                // can add document
                                Session["docstatus"] = "DocStatusOpen";
                                // The site documents icon is also chosen using the contact
                                // attachment count from sys_eusernameH.
                                int cnt = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);

                                // icon
                                string btnImg = "";
                                if (cnt > 0)
                                {
                                    if (btnImg == "")
                                    {
                                        btnImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                    }
                                }
                                else
                                {
                                    if (btnImg == "")
                                    {
                                        btnImg = "Application_Images/16x16/attach_icon_16px.png";

                                    }
                                }

                                HyperLink hyp2 = new HyperLink();
                                hyp2.NavigateUrl = "javascript:siteattachment('" + txt.ClientID + "');";
                                hyp2.ImageUrl = btnImg;
                                hyp2.ToolTip = Application["appsiteterm"] + " Documents";
                                // h2 plus the element name. The editable branch uses h2 plus the
                                // name and selsite instead.
                                hyp2.ID = "h2" + element.Name;
                                hyp2.Style["Top"] = element.GetAttribute("top") + "px";
                                // Placed 45px to the right of the quick-info icon's left edge, the
                                // same offset as the contact documents icon.
                                int nleft = Convert.ToInt32((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + 45;
                                hyp2.Style["Left"] = nleft + "px";
                                hyp2.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp2);
                            }
                        }
                        else
                        {
                            // display quick select link site
                            HyperLink hyp = new HyperLink();
                            hyp.NavigateUrl = "javascript:selectsite('" + txt.ClientID + "');";
                            hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hyp.ToolTip = "Select " + Application["appsiteterm"];
                            hyp.ID = "hl" + element.Name + "selsite";
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);

                            // add document icon
                            if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                            {
                                // Unlike the read-only branch, this branch leaves
                                // Session["docstatus"] unchanged.
                                int cnt = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);

                                // icon
                                string btnImg = "";
                                if (cnt > 0)
                                {
                                    if (btnImg == "")
                                    {
                                        btnImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                    }
                                }
                                else
                                {
                                    if (btnImg == "")
                                    {
                                        btnImg = "Application_Images/16x16/attach_icon_16px.png";

                                    }
                                }

                                HyperLink hyp2 = new HyperLink();
                                hyp2.NavigateUrl = "javascript:siteattachment('" + txt.ClientID + "');";
                                hyp2.ImageUrl = btnImg;
                                hyp2.ToolTip = Application["appsiteterm"] + " Documents";
                                hyp2.ID = "h2" + element.Name + "selsite";
                                hyp2.Style["Top"] = element.GetAttribute("top") + "px";
                                int nleft = Convert.ToInt32((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + 45;
                                hyp2.Style["Left"] = nleft + "px";
                                hyp2.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp2);
                            }
                            // end doc icon

                            // display quick select link site quick info
                            hyp = new HyperLink();
                            hyp.NavigateUrl = "javascript:quickinfosite('" + txt.ClientID + "')";
                            hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hyp.ToolTip = "Quick Info on " + Application["appsiteterm"];
                            hyp.ID = "hl" + element.Name + "quksite";
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString()) + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);
                        }
                    }
                    else if (element.InnerText == "sys_company_id")
                    {
                        // COMPANY (textbox)
                        TextBox txt = new TextBox();
                        // Like the other picker fields, the stored value is used only on first
                        // load. On a postback the value comes from the hidden field that the popup
                        // updates.
                        if (!IsPostBack)
                        {
                            txt.Text = strElValue;
                        }
                        else
                        {
                            txt.Text = sys_company_idH.Text;
                        }

                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        txt.ReadOnly = true;
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }

                        phForm.Controls.Add(txt);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }
                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }


                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        // This branch adds no icon. On postback the text comes from
                        // sys_company_idH, which the first-load sys_siteid case may have filled
                        // with a company name.
                        nLen = nLen + 1;

                    }
                    else if (element.InnerText == "sys_solution_id")
                    {
                        // SOLUTION
                        TextBox txt = new TextBox();
                        if (!IsPostBack)
                        {
                            txt.Text = strElValue;
                        }
                        else
                        {
                            // On postback the text comes from sys_solution_idH rather than the
                            // stored value.
                            txt.Text = sys_solution_idH.Text;
                        }

                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        txt.ReadOnly = true;
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }

                        phForm.Controls.Add(txt);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }
                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }


                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;

                        // A read-only solution gets no icon.
                        if (UserReadOnly(element) == false)
                        {
                            // display quick select link
                            HyperLink hyp = new HyperLink();


                            // The current request id, or an empty string for a new request, is
                            // passed to the solution picker together with the target field
                            // sys_solutiondesc.
                            if (ViewState["sys_request_id"] != null)
                            {
                                // Example: request id 42 gives selectsolution with the text box's
                                // client ID, 'sys_solutiondesc' and '42'.
                                hyp.NavigateUrl = "javascript:selectsolution('" + txt.ClientID + "','sys_solutiondesc','" + this.ViewState["sys_request_id"].ToString() + "')";
                            }
                            else
                            {
                                // A null ViewState entry sends an empty third argument.
                                hyp.NavigateUrl = "javascript:selectsolution('" + txt.ClientID + "','sys_solutiondesc','')";
                            }

                            hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hyp.ToolTip = "Select " + Application["appsolutionterm"];
                            hyp.ID = "hl" + element.Name;
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);
                        }

                    }
                    else if (element.InnerText == "sys_assignedto")
                    {
                        // Assigned To
                        TextBox txt = new TextBox();

                        if (!IsPostBack)
                        {
                            txt.Text = strElValue;
                        }
                        else
                        {
                            txt.Text = sys_assignedtoH.Text;
                        }

                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        txt.ReadOnly = true;
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }
                        phForm.Controls.Add(txt);

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }

                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;


                        // The assign picker appears only when the field is editable and the user's
                        // sys_requestassign restriction is "0". The second argument "yes" tells
                        // selectuser this is the assigned-to field.
                        string reqrestrict = GetUserVal("sys_requestassign");


                        // Example: a user whose sys_requestassign is "1" sees the assigned-to box
                        // with no select icon, even when the field is editable.
                        if (UserReadOnly(element) == false && reqrestrict == "0")
                        {
                            // display quick select link assign to
                            HyperLink hyp = new HyperLink();
                            hyp.NavigateUrl = "javascript:selectuser('" + txt.ClientID + "','yes');";
                            hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hyp.ToolTip = "Select " + Application["appuserterm"];
                            hyp.ID = "hl" + element.Name;
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);
                        }

                    }
                    else if (element.InnerText == "sys_ownedby")
                    {
                        // Owned By
                        TextBox txt = new TextBox();

                        if (!IsPostBack)
                        {
                            txt.Text = strElValue;
                        }
                        else
                        {
                            txt.Text = sys_ownedbyH.Text;
                        }

                        txt.ID = "text" + element.Name;

                        string textWidth = element.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textWidth))
                        {
                            textWidth = LayUtil.TextDefWidth;
                        }

                        txt.Width = new Unit(textWidth + "px");

                        txt.Font.Name = element.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                        txt.ReadOnly = true;
                        txt.Style["Top"] = element.GetAttribute("top") + "px";
                        txt.Style["Left"] = element.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";

                        string textHeight = element.GetAttribute("height");

                        if (LayUtil.IsNumeric(textHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(textHeight + "px");
                        }
                        phForm.Controls.Add(txt);

                        if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                        }
                        if (element.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                        string maxlength = htColSize[element.InnerText].ToString();

                        if (LayUtil.IsNumeric(maxlength))
                        {
                            try
                            {
                                txt.MaxLength = int.Parse(maxlength);
                            }
                            catch
                            {
                            }
                        }


                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(element.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append(("]='"));
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");

                        nLen = nLen + 1;


                        // Same rule for the owner, using sys_requestowner. "no" marks it as the
                        // owned-by field.
                        string reqrestrict = GetUserVal("sys_requestowner");


                        // Both conditions must hold. A read-only field, or any restriction value
                        // other than "0", leaves no select icon.
                        if (UserReadOnly(element) == false && reqrestrict == "0")
                        {
                            // display quick select link own by
                            HyperLink hyp = new HyperLink();
                            hyp.NavigateUrl = "javascript:selectuser('" + txt.ClientID + "','no');";
                            hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hyp.ToolTip = "Select " + Application["appuserterm"];
                            hyp.ID = "hl" + element.Name;
                            hyp.Style["Top"] = element.GetAttribute("top") + "px";
                            hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                            hyp.Style["Position"] = "absolute";
                            phForm.Controls.Add(hyp);
                        }

                    }
                    else
                    {
                        if (element.InnerText == "sys_assignedtoanalgroup")
                        {
                            // Assigned Analyst Group
                            TextBox txt = new TextBox();

                            if (!IsPostBack)
                            {
                                txt.Text = strElValue;
                            }
                            else
                            {
                                txt.Text = sys_assignedtoanalgroupH.Text;
                            }

                            txt.ID = "text" + element.Name;

                            string textWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(textWidth))
                            {
                                textWidth = LayUtil.TextDefWidth;
                            }

                            txt.Width = new Unit(textWidth + "px");

                            txt.Font.Name = element.GetAttribute("font-family");
                            txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                            txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            txt.ReadOnly = true;
                            txt.Style["Top"] = element.GetAttribute("top") + "px";
                            txt.Style["Left"] = element.GetAttribute("left") + "px";
                            txt.Style["Position"] = "absolute";

                            string textHeight = element.GetAttribute("height");

                            if (LayUtil.IsNumeric(textHeight))
                            {
                                txt.TextMode = TextBoxMode.MultiLine;
                                txt.Height = new Unit(textHeight + "px");
                            }

                            phForm.Controls.Add(txt);

                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            if (element.GetAttribute("tabindex") == "1")
                            {
                                txt.Focus();
                            }

                            string maxlength = htColSize[element.InnerText].ToString();

                            if (LayUtil.IsNumeric(maxlength))
                            {
                                try
                                {
                                    txt.MaxLength = int.Parse(maxlength);
                                }
                                catch
                                {
                                }
                            }


                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(txt.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            // Unlike assigned-to and owner, the group picker has no user
                            // restriction check. Only UserReadOnly hides it.
                            if (UserReadOnly(element) == false)
                            {
                                // display quick select link analyst group
                                HyperLink hyp = new HyperLink();
                                hyp.NavigateUrl = "javascript:selectanalgroup('" + txt.ClientID + "');";
                                hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                                hyp.ToolTip = "Select " + Application["appuserterm"] + " Group";
                                hyp.ID = "hl" + element.Name;
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);
                            }

                        }
                        else if (element.InnerText == "sys_requestpriority")
                        {
                            // REQUEST PRIORITY (dropdown)
                            WebDropDown dd = new WebDropDown();
                            dd.ID = "dd" + element.Name;
                            // A priority change runs priorityChange on the client only, with no
                            // postback.
                            dd.ClientEvents.ValueChanged = "priorityChange";
                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                dd.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            string ddWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(ddWidth))
                            {
                                ddWidth = LayUtil.DDDefWidth;
                            }
                            dd.Width = new Unit(ddWidth + "px");

                            dd.Style["Top"] = element.GetAttribute("top") + "px";
                            dd.Style["Left"] = element.GetAttribute("left") + "px";
                            dd.Style["Position"] = "absolute";

                            string zin = "20000";
                            string ptop = element.GetAttribute("top");
                            int ninptop = 0;

                            if (int.TryParse(ptop, out ninptop))
                            {
                                zin = (20000 - ninptop).ToString();
                            }
                            dd.Style["Z-Index"] = zin;
                            dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                            dd.DropDownContainerHeight = new Unit("0px");
                            // Priority sets its font both on the control and through the collected
                            // CSS.
                            dd.Font.Name = element.GetAttribute("font-family");
                            dd.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");

                            sb2.Append(LayUtil.GetDropDownFontCss(dd, element.GetAttribute("font-family"), element.GetAttribute("font-size") + "px"));

                            dd.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                            // SetDDPriority builds the list with the stored value passed in. The
                            // selection is then set again from that value when it is not empty.
                            SetDDPriority(dd, strElValue);

                            if (strElValue != "")
                            {
                                dd.SelectedValue = strElValue;
                            }

                            phForm.Controls.Add(dd);

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(dd.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("DD");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            if (UserReadOnly(element))
                            {
                                dd.Enabled = false;
                            }

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                dd.Focus();
                            }

                        }

                        else if (element.InnerText == "sys_requestparent_id")
                        {
                            // Parent Request
                            TextBox txt = new TextBox();

                            if (!IsPostBack)
                            {
                                txt.Text = strElValue;
                            }
                            else
                            {
                                txt.Text = sys_requestparent_idH.Text;
                            }

                            txt.ID = "text" + element.Name;

                            string textWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(textWidth))
                            {
                                textWidth = LayUtil.TextDefWidth;
                            }

                            txt.Width = new Unit(textWidth + "px");

                            txt.Font.Name = element.GetAttribute("font-family");
                            txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                            txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            txt.ReadOnly = true;
                            txt.Style["Top"] = element.GetAttribute("top") + "px";
                            txt.Style["Left"] = element.GetAttribute("left") + "px";
                            txt.Style["Position"] = "absolute";

                            string textHeight = element.GetAttribute("height");

                            if (LayUtil.IsNumeric(textHeight))
                            {
                                txt.TextMode = TextBoxMode.MultiLine;
                                txt.Height = new Unit(textHeight + "px");
                            }

                            phForm.Controls.Add(txt);

                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            if (element.GetAttribute("tabindex") == "1")
                            {
                                txt.Focus();
                            }

                            string maxlength = htColSize[element.InnerText].ToString();

                            if (LayUtil.IsNumeric(maxlength))
                            {
                                try
                                {
                                    txt.MaxLength = int.Parse(maxlength);
                                }
                                catch
                                {
                                }
                            }

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(txt.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            // A read-only parent link gets only the info icon. An editable one
                            // gets select and info icons.
                            if (UserReadOnly(element))
                            {
                                // display quick select link
                                HyperLink hyp = new HyperLink();
                                // In the read-only case quickinfolinkspawn gets only the text box
                                // ID, without the request id.
                                hyp.NavigateUrl = "javascript:quickinfolinkspawn('" + txt.ClientID + "')";
                                hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                                hyp.ToolTip = "Link Information";
                                hyp.ID = "hl" + element.Name;
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);
                            }
                            else
                            {
                                // display quick select link
                                HyperLink hyp = new HyperLink();
                                if (ViewState["sys_request_id"] != null)
                                {
                                    // The current request id goes in as the second argument, and a
                                    // null entry sends an empty string.
                                    hyp.NavigateUrl = "javascript:selectlinkrequest('" + txt.ClientID + "','" + this.ViewState["sys_request_id"].ToString() + "')";
                                }
                                else
                                {
                                    hyp.NavigateUrl = "javascript:selectlinkrequest('" + txt.ClientID + "','')";
                                }
                                hyp.ImageUrl = "Application_Images/16x16/select_16px.png";
                                hyp.ToolTip = "Select " + Application["apprequestterm"];
                                hyp.ID = "hl" + element.Name + "sellkreq";
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace).ToString()) + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);


                                // display quick link
                                hyp = new HyperLink();
                                if (ViewState["sys_request_id"] != null)
                                {
                                    // The editable branch passes the request id to
                                    // quickinfolinkspawn as a second argument when one is set.
                                    hyp.NavigateUrl = "javascript:quickinfolinkspawn('" + txt.ClientID + "','" + this.ViewState["sys_request_id"].ToString() + "')";
                                }
                                else
                                {
                                    hyp.NavigateUrl = "javascript:quickinfolinkspawn('" + txt.ClientID + "')";
                                }
                                hyp.ImageUrl = "Application_Images/16x16/Info_16px.png";
                                hyp.ToolTip = "Link Information";
                                hyp.ID = "hl" + element.Name + "quklinreq";
                                hyp.Style["Top"] = element.GetAttribute("top") + "px";
                                hyp.Style["Left"] = ((int.Parse(element.GetAttribute("left")) + int.Parse(textWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString()) + "px";
                                hyp.Style["Position"] = "absolute";
                                phForm.Controls.Add(hyp);
                            }


                        }

                        else if (element.InnerText == "sys_blocksurvey")
                        {
                            // Survey Block (dropdown)
                            WebDropDown dd = new WebDropDown();
                            dd.ID = "dd" + element.Name;
                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                dd.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            string ddWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(ddWidth))
                            {
                                ddWidth = LayUtil.DDDefWidth;
                            }
                            dd.Width = new Unit(ddWidth + "px");

                            dd.Style["Top"] = element.GetAttribute("top") + "px";
                            dd.Style["Left"] = element.GetAttribute("left") + "px";
                            dd.Style["Position"] = "absolute";

                            string zin = "20000";
                            string ptop = element.GetAttribute("top");
                            int ninptop = 0;

                            if (int.TryParse(ptop, out ninptop))
                            {
                                zin = (20000 - ninptop).ToString();
                            }
                            dd.Style["Z-Index"] = zin;
                            dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                            dd.DropDownContainerHeight = new Unit("0px");
                            dd.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            sb2.Append(LayUtil.GetDropDownFontCss(dd, element.GetAttribute("font-family"), element.GetAttribute("font-size") + "px"));

                            dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;

                            // Two fixed items are built here rather than by a helper: Off with
                            // value "0" and On with value "1".
                            Infragistics.Web.UI.ListControls.DropDownItem item0 = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");
                            dd.Items.Add(item0);

                            Infragistics.Web.UI.ListControls.DropDownItem item5 = new Infragistics.Web.UI.ListControls.DropDownItem("On", "1");
                            dd.Items.Add(item5);

                            // The survey block is always an Off/On choice. Any stored value other
                            // than "1" shows Off. This drop-down is never disabled by the user's
                            // rights.
                            if (strElValue == "1")
                            {
                                dd.SelectedValue = "1";
                            }
                            else
                            {
                                dd.SelectedValue = "0";
                            }

                            phForm.Controls.Add(dd);

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(dd.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("DD");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                dd.Focus();
                            }
                        }

                        else if (element.InnerText == "sys_impact")
                        {
                            // IMPACT (dropdown)
                            WebDropDown dd = new WebDropDown();
                            dd.ID = "dd" + element.Name;
                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                dd.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            string ddWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(ddWidth))
                            {
                                ddWidth = LayUtil.DDDefWidth;
                            }
                            dd.Width = new Unit(ddWidth + "px");

                            dd.Style["Top"] = element.GetAttribute("top") + "px";
                            dd.Style["Left"] = element.GetAttribute("left") + "px";
                            dd.Style["Position"] = "absolute";

                            string zin = "20000";
                            string ptop = element.GetAttribute("top");
                            int ninptop = 0;

                            if (int.TryParse(ptop, out ninptop))
                            {
                                zin = (20000 - ninptop).ToString();
                            }
                            dd.Style["Z-Index"] = zin;
                            dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                            dd.DropDownContainerHeight = new Unit("0px");
                            dd.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            sb2.Append(LayUtil.GetDropDownFontCss(dd, element.GetAttribute("font-family"), element.GetAttribute("font-size") + "px"));

                            dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;

                            // No SelectedValue is set in this branch. The stored value reaches the
                            // list only through the strElValue argument to SetDDImpact.
                            SetDDImpact(dd, strElValue);

                            phForm.Controls.Add(dd);

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(dd.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("DD");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            if (UserReadOnly(element))
                            {
                                dd.Enabled = false;
                            }

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                dd.Focus();
                            }

                        }

                        else if (element.InnerText == "sys_urgency")
                        {
                            // URGENCY (dropdown)
                            WebDropDown dd = new WebDropDown();
                            dd.ID = "dd" + element.Name;
                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                dd.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            string ddWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(ddWidth))
                            {
                                ddWidth = LayUtil.DDDefWidth;
                            }
                            dd.Width = new Unit(ddWidth + "px");

                            dd.Style["Top"] = element.GetAttribute("top") + "px";
                            dd.Style["Left"] = element.GetAttribute("left") + "px";
                            dd.Style["Position"] = "absolute";

                            string zin = "20000";
                            string ptop = element.GetAttribute("top");
                            int ninptop = 0;

                            if (int.TryParse(ptop, out ninptop))
                            {
                                zin = (20000 - ninptop).ToString();
                            }
                            dd.Style["Z-Index"] = zin;
                            dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                            dd.DropDownContainerHeight = new Unit("0px");
                            dd.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));
                            sb2.Append(LayUtil.GetDropDownFontCss(dd, element.GetAttribute("font-family"), element.GetAttribute("font-size") + "px"));

                            dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;

                            // As with impact, SetDDUrgency receives the stored value, and nothing
                            // here sets SelectedValue afterwards.
                            SetDDUrgency(dd, strElValue);
                            phForm.Controls.Add(dd);

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(dd.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("DD");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            if (UserReadOnly(element))
                            {
                                dd.Enabled = false;
                            }

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                dd.Focus();
                            }

                        }

                        else if (element.InnerText == "sys_itservice")
                        {
                            // ITIL IT SERVICE
                            WebDropDown dd = new WebDropDown();
                            dd.ID = "dd" + element.Name;
                            if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                            {
                                dd.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                            }
                            string ddWidth = element.GetAttribute("width");
                            if (!LayUtil.IsNumeric(ddWidth))
                            {
                                ddWidth = LayUtil.DDDefWidth;
                            }
                            dd.Width = new Unit(ddWidth + "px");

                            dd.Style["Top"] = element.GetAttribute("top") + "px";
                            dd.Style["Left"] = element.GetAttribute("left") + "px";
                            dd.Style["Position"] = "absolute";

                            string zin = "20000";
                            string ptop = element.GetAttribute("top");
                            int ninptop = 0;

                            if (int.TryParse(ptop, out ninptop))
                            {
                                zin = (20000 - ninptop).ToString();
                            }
                            dd.Style["Z-Index"] = zin;
                            dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                            dd.DropDownContainerHeight = new Unit("0px");
                            dd.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));

                            sb2.Append(LayUtil.GetDropDownFontCss(dd, element.GetAttribute("font-family"), element.GetAttribute("font-size") + "px"));
                            
                            dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;

                            // The IT service list follows the same pattern: SetDDITService gets
                            // the stored value, and no selection is made here.
                            SetDDITService(dd, strElValue);
                            
                            phForm.Controls.Add(dd);

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(element.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(dd.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append(("]='"));
                            sbTxt.Append("DD");
                            sbTxt.Append("';");

                            nLen = nLen + 1;

                            if (UserReadOnly(element))
                            {
                                dd.Enabled = false;
                            }

                            if (element.GetAttribute("tabindex") == "1")
                            {
                                dd.Focus();
                            }


                        }
                        else
                        {
                            // Any other system column becomes an HTML editor or a plain text box,
                            // following the element's htmleditor attribute.
                            if (element.GetAttribute("htmleditor") == "true")
                            {
                                // create html editor
                                Telerik.Web.UI.RadEditor htmledit = LayUtil.CreateHTMLEditor(this.Page, element);

                                // disable mode switching on an iPhone
                                if (IsiPhone())
                                {
                                    htmledit.EditModes = Telerik.Web.UI.EditModes.Html;
                                }

                                htmledit.Content = strElValue;

                                htmledit.OnClientCommandExecuting = "OnClientCommandExecuting";
                                htmledit.OnClientLoad = "OnClientLoad";
                                htmledit.OnClientModeChange = "OnClientModeChange";

                                HtmlGenericControl hd = new HtmlGenericControl("div");
                                hd.Style["Top"] = element.GetAttribute("top") + "px";
                                hd.Style["Left"] = element.GetAttribute("left") + "px";
                                hd.Style["Position"] = "absolute";

                                hd.Controls.Add(htmledit);

                                phForm.Controls.Add(hd);

                                sbTxt.Append("arrCtrlID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(element.InnerText);
                                sbTxt.Append("';");

                                sbTxt.Append("arrClientID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(htmledit.ClientID);
                                sbTxt.Append("';");

                                sbTxt.Append("arrCtrlType[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append(("]='"));
                                sbTxt.Append("HTML");
                                sbTxt.Append("';");

                                sbTxt.Append("arrCtrlSize[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append(("]='"));
                                // This branch never checks htCols, so htColSize must hold every
                                // system column that can be shown as an editor.
                                sbTxt.Append(htColSize[element.InnerText].ToString());
                                sbTxt.Append("';");

                                nLen = nLen + 1;

                                if (UserReadOnly(element))
                                {
                                    htmledit.Enabled = false;
                                }

                                if (element.GetAttribute("tabindex") == "1")
                                {
                                    htmledit.Focus();
                                }


                            }
                            else
                            {
                                // normal textboxes
                                TextBox txt = new TextBox();
                                // The stored value is set on every load, postbacks included.
                                txt.Text = strElValue;
                                txt.ID = "text" + element.Name;
                                if (LayUtil.IsNumeric(element.GetAttribute("tabindex")))
                                {
                                    txt.TabIndex = short.Parse(element.GetAttribute("tabindex"));
                                }
                                
                                string textWidth = element.GetAttribute("width");
                                if (!LayUtil.IsNumeric(textWidth))
                                {
                                    textWidth = LayUtil.TextDefWidth;
                                }

                                txt.Width = new Unit(textWidth + "px");

                                txt.Style["Top"] = element.GetAttribute("top") + "px";
                                txt.Style["Left"] = element.GetAttribute("left") + "px";
                                txt.Style["Position"] = "absolute";
                                txt.Font.Name = element.GetAttribute("font-family");
                                txt.Font.Size = new FontUnit(element.GetAttribute("font-size") + "px");
                                txt.ForeColor = LayUtil.GetColorFrmStr(element.GetAttribute("color"));

                                string textHeight = element.GetAttribute("height");
                           
                                if (LayUtil.IsNumeric(textHeight))
                                {
                                    txt.TextMode = TextBoxMode.MultiLine;
                                    txt.Height = new Unit(textHeight + "px");
                                }

                                // htColSize must hold this column's size. A missing key throws on
                                // ToString.
                                string maxlength = htColSize[element.InnerText].ToString();

                                if (LayUtil.IsNumeric(maxlength))
                                {
                                    try
                                    {
                                        txt.MaxLength = int.Parse(maxlength);
                                    }
                                    catch
                                    {
                                    }
                                }

                                phForm.Controls.Add(txt);

                                sbTxt.Append("arrCtrlID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(element.InnerText);
                                sbTxt.Append("';");

                                sbTxt.Append("arrClientID[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append("]='");
                                sbTxt.Append(txt.ClientID);
                                sbTxt.Append("';");

                                sbTxt.Append("arrCtrlType[");
                                sbTxt.Append(nLen.ToString());
                                sbTxt.Append(("]='"));
                                sbTxt.Append("TEXTBOX");
                                sbTxt.Append("';");

                                nLen = nLen + 1;

                                // Plain system text boxes are disabled rather than made read-only.
                                // A disabled field is not posted.
                                if (UserReadOnly(element))
                                {
                                    txt.Enabled = false;
                                }

                                if (element.GetAttribute("tabindex") == "1")
                                {
                                    txt.Focus();
                                }

                            }
                        }
                    }


                }
            }
        }

        // Closes the style block only after the loop, so every drop-down's CSS gathered along the
        // way lands in one block.
        sb2.AppendLine("</style>");
        // The whole style block becomes StyleArea's inner HTML and replaces its previous content.
        StyleArea.InnerHtml = sb2.ToString();

        // ctrlno tells the client script how many entries the arrays hold. It is 0 when the layout
        // has no data-bound fields.
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");

        // The finished script, with its declarations, entries and ctrlno, goes to the client as
        // the text of txtArray.
        txtArray.Text = sbTxt.ToString();

    }

    #endregion

}
