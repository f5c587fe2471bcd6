/*
 * Builds the change form from the XML layout in xmlForm. Each child element becomes a server
 * control placed absolutely inside phCtrls, and the kind of control is picked by the element's
 * name prefix (tab, label, readonlyfield, hyperlink, field, image, sys_b buttons, other sys_
 * fields) and, for field elements, by the column type in htCols. Values come from GetValue on the
 * element's inner text, and edit rights come from UserReadOnly. Along the way it builds a
 * JavaScript declaration string for txtArray that lists the editable controls, and dropdown font
 * CSS for StyleArea.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Drawing;
using Telerik.Web.UI;
using Infragistics.Web.UI.ListControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class EChangeInfo : System.Web.UI.Page
{
    
    #region new controls creation
    /// <summary>
    /// The controls are created in code, so this must run on every request and give each element
    /// the same ID each time; that is how ASP.NET matches posted values and view state back to
    /// them. It reads xmlForm, htCols, htColSize, htStatus, dsOldValue, bShowTab, bAllowChange and
    /// ViewState["sys_change_id"], so these must already be filled when it runs.
    /// </summary>
    private void LoadNewCtrl()
    {
        // Every control below is added to this one container in the order the elements appear in
        // the XML, which is also the order in which they render.
        System.Web.UI.Control ctrlContainer = phCtrls;
        string strValue;

        //stringbuilder for client variable declaration
        sbTxt = new System.Text.StringBuilder();
        // These arrays are parallel and share one index, nLen. For each registered control,
        // arrCtrlID holds the field name, arrClientID its rendered ID and arrCtrlType its kind
        // (DD, TEXTBOX or HTML). arrCtrlSize is set only for HTML editors, so it has gaps at the
        // other indexes.
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen starts again at zero on each build. It is both the next free array index and, after
        // the loop, the count written out as ctrlno.
        nLen = 0;

        // The CSS for dropdown fonts is gathered here as one style block. It is closed and put
        // into StyleArea after the loop.
        StringBuilder scriptTxt = new StringBuilder("<style type=\"text/css\">");

        // The foreach casts every child of the root to XmlElement. A comment or text node directly
        // under the form root would throw InvalidCastException instead of being skipped.
        foreach (XmlElement xe1 in xmlForm.DocumentElement.ChildNodes)
        {
            // GetValue is called for every element, whatever its kind. Labels, images and buttons
            // simply ignore the result.
            strValue = GetValue(xe1.InnerText);
            
            //setup hidden fields
            if (!IsPostBack)
            {
                // On the first load, the stored values of the picker-backed fields are copied into
                // the hidden boxes. On a postback the boxes keep what the client posted, which may
                // be a new pick, and the site and request type branches below then read the hidden
                // box instead of the stored value.
                string strCtrl = xe1.InnerText;
                if (strCtrl == "sys_siteid")
                    sys_siteidH.Text = strValue;
                else if (strCtrl == "sys_assignedto")
                    sys_assignedtoH.Text = strValue;
                else if (strCtrl == "sys_requestedby")
                    sys_requestedbyH.Text = strValue;
                else if (strCtrl == "sys_change_requesttype")
                    sys_change_requesttypeH.Text = strValue;
                else if (strCtrl == "sys_assignedtoanalgroup")
                    sys_assignedtoanalgroupH.Text = strValue;
                else if (strCtrl == "sys_assignedtocabgroup")
                    sys_assignedtocabgroupH.Text = strValue;
            }

            // A tab element produces a control only when bShowTab is set; otherwise it is skipped
            // with no output.
            if (xe1.Name == "tab")
            {
                if (bShowTab)
                {
                    // The tab is built with view state turned off, so its look depends only on the
                    // XML attributes read on each request.
                    Infragistics.Web.UI.LayoutControls.WebTab tab = new Infragistics.Web.UI.LayoutControls.WebTab();
                    tab.Tabs.Clear();
                    tab.EnableViewState = false;
                    // The size falls back when the attributes are missing or not numeric. A width
                    // of "350" gives 350px, while a missing width gives 200px and a missing height
                    // 100px.
                    string strWidth = xe1.GetAttribute("width");
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strWidth))
                        tab.Width = new Unit(strWidth + "px");
                    else
                        tab.Width = new Unit("200px");
                    if (LayUtil.IsNumeric(strHeight))
                        tab.Height = new Unit(strHeight + "px");
                    else
                        tab.Height = new Unit("100px");
                    // strTabHeight stores the final height as a number string, for example "100"
                    // when the default was used.
                    strTabHeight = tab.Height.Value.ToString();
                    tab.ToolTip = xe1.GetAttribute("caption");
                    tab.Font.Name = xe1.GetAttribute("font-family");
                    tab.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    // Top and Left are the attribute text with "px" added and are not checked for
                    // being numeric. All branches below position their controls the same way.
                    tab.Style["Top"] = xe1.GetAttribute("top") + "px";
                    tab.Style["Left"] = xe1.GetAttribute("left") + "px";
                    tab.Style["Position"] = "absolute";
                    tab.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    // Only a tabindex of exactly "1" asks for the initial focus. The tab itself
                    // never gets a TabIndex from the attribute.
                    if (xe1.GetAttribute("tabindex") == "1")
                        tab.Focus();
                    // The resizer finds the tab by this fixed ID through TargetControlID, so the
                    // two values must change together. The fixed ID also means a form can hold
                    // only one tab element.
                    tab.ID = "tabMain";
                    tab.EnableOverlappingTabs = true;
                    tab.TabMoving.Enabled = false;
                    // Moving tabs in the browser is turned off, but a TabMoved event still posts
                    // back and runs tab_TabItemsMoved.
                    tab.AutoPostBackFlags.TabMoved = Infragistics.Web.UI.AutoPostBackFlag.On;
                    tab.TabItemsMoved += new Infragistics.Web.UI.LayoutControls.TabItemsMovedEventHandler(tab_TabItemsMoved);

                    //resizable tab
                    Infragistics.WebUI.WebResizingExtender resizer = new Infragistics.WebUI.WebResizingExtender();
                    resizer.TargetControlID = "tabMain";
                    resizer.OnClientResize = "myResizeFnc";
                    resizer.OnClientResizing = "myResizingFnc";
                    resizer.HandleClass = "hand0";
                    ctrlContainer.Controls.Add(tab);
                    ctrlContainer.Controls.Add(resizer);
                    // ClientID is read after the tab has been added to its container, so it
                    // includes the naming-container prefix the browser actually sees. Client
                    // script can then find the tab through textTabCIdH.
                    textTabCIdH.Text = tab.ClientID;
                    // The tab is filled by AddTabs only after it sits in the control tree, so
                    // anything added inside it gets client IDs under the tab's own ID.
                    AddTabs(tab);
                }
            }
            else if (xe1.Name.Length >= 5 && xe1.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, xe1.InnerText);
                // IDs are "lb" plus the element name, for example label3 becomes lblabel3. Element
                // names must be unique in the form, since ASP.NET rejects two controls with the
                // same ID in one container.
                lb.ID = "lb" + xe1.Name;
                lb.Style["Top"] = xe1.GetAttribute("top") + "px";
                lb.Style["Left"] = xe1.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xe1.GetAttribute("font-family");
                lb.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));

                // Bold is set only when the attribute is exactly "true". Any other value leaves
                // the default weight.
                if (xe1.GetAttribute("font-bold") == "true")
                    lb.Font.Bold = true;
                ctrlContainer.Controls.Add(lb);
                if (xe1.GetAttribute("tabindex") == "1")
                    lb.Focus();

                // The label27 caption "Assets Affected:" is hidden unless Session["AddChg"] is
                // "AddChgByEuser". Convert.ToString turns a missing session entry into an empty
                // string, so the label is hidden then too.
                if (Convert.ToString(Session["AddChg"]) != "AddChgByEuser" && xe1.Name == "label27" && lb.Text == "Assets Affected:")
                    lb.Visible = false;
            }
            else if (xe1.Name.Length >= 13 && xe1.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // A readonlyfield is only a Label. It is not added to the client arrays and never
                // posts a value back.
                Label lb = new Label();
                if (xe1.InnerText == "sys_change_status")
                {
                    // A new change (empty or missing ID) shows a blank status. A stored change
                    // shows the text that htStatus maps its stored value to, and "Closed" when
                    // htStatus has no entry for that value.
                    if (this.ViewState["sys_change_id"] != null && this.ViewState["sys_change_id"].ToString() != "")
                    {
                        if (htStatus[strValue] != null)
                            lb.Text = htStatus[strValue].ToString();
                        else
                            lb.Text = "Closed";
                    }
                    else
                        lb.Text = "";
                }
                else if (xe1.InnerText == "sys_forename")
                {
                    // The name shown depends on which table the element points at. displaytable
                    // "euser" reads euser_forename; "user" reads assignedto_forename or
                    // requestedby_forename according to mastertablelink; any other combination
                    // reads sys_forename itself.
                    string displayTable = xe1.GetAttribute("displaytable");
                    string displayTableLink = xe1.GetAttribute("displaytablelink");
                    string masterTableLink = xe1.GetAttribute("mastertablelink");
                    string strCtrlVal = xe1.InnerText;
                    if (displayTable == "euser")
                        strCtrlVal = "euser_forename";
                    else if (displayTable == "user")
                    {
                        if (masterTableLink == "sys_assignedto")
                            strCtrlVal = "assignedto_forename";
                        else if (masterTableLink == "sys_requestedby")
                            strCtrlVal = "requestedby_forename";
                    }
                    lb.Text = GetValue(strCtrlVal);
                }
                else if (xe1.InnerText == "sys_surname")
                {
                    // This works like the forename case, with the _surname columns.
                    string displayTable = xe1.GetAttribute("displaytable");
                    string displayTableLink = xe1.GetAttribute("displaytablelink");
                    string masterTableLink = xe1.GetAttribute("mastertablelink");
                    string strCtrlVal = xe1.InnerText;
                    if (displayTable == "euser")
                        strCtrlVal = "euser_surname";
                    else if (displayTable == "user")
                    {
                        if (masterTableLink == "sys_assignedto")
                            strCtrlVal = "assignedto_surname";
                        else if (masterTableLink == "sys_requestedby")
                            strCtrlVal = "requestedby_surname";
                    }
                    lb.Text = GetValue(strCtrlVal);
                }
                else
                {
                    // Every other read-only field shows the value that GetValue returned.
                    lb.Text = strValue;
                }

                lb.ID = "lb" + xe1.Name;
                lb.Style["Top"] = xe1.GetAttribute("top") + "px";
                lb.Style["Left"] = xe1.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xe1.GetAttribute("font-family");
                lb.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));

                ctrlContainer.Controls.Add(lb);
                if (xe1.GetAttribute("tabindex") == "1")
                    lb.Focus();
            }
            else if (xe1.Name.Length >= 9 && xe1.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // Placeholders in the url attribute are filled from dsOldValue by RplDataVal, so a
                // link can carry values of the current change.
                HyperLink hl = new HyperLink();
                hl.Target = xe1.GetAttribute("target");
                hl.NavigateUrl = LayUtil.RplDataVal(xe1.GetAttribute("url"), dsOldValue);
                // A non-empty image attribute makes this an image link with a tooltip. The font
                // and colour settings below apply only to text links.
                if (xe1.GetAttribute("image") != "")
                {
                    hl.ImageUrl = xe1.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, xe1.InnerText);
                    hl.Font.Name = xe1.GetAttribute("font-family");
                    hl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                }
                hl.ID = "hl" + xe1.Name;
                // TabIndex is a short, so a tabindex that passes IsNumeric but lies outside the
                // Int16 range, such as "40000", makes Int16.Parse throw OverflowException. The
                // same parse is used by every branch below.
                if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                    hl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                hl.Style["Left"] = xe1.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ctrlContainer.Controls.Add(hl);
                if (xe1.GetAttribute("tabindex") == "1")
                    hl.Focus();
            }

            //check "field" -- begin
            else if (xe1.Name.Length >= 5 && xe1.Name.Substring(0, 5).ToLower() == "field")
            {
                //check if field is a combobox
                if (xe1.Name.Length >= 6 && xe1.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // A fieldc element always becomes a dropdown, even if htCols has no entry for
                    // its column, because the htCols check applies only to the other field kinds.
                    WebDropDown ddl = new WebDropDown();
                    ddl.ID = "dd" + xe1.Name;
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        ddl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    //dropdown list width
                    string strWidth = xe1.GetAttribute("width");
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    ddl.Width = new Unit(strWidth + "px");

                    //dropdown list position
                    ddl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    ddl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    ddl.Style["Position"] = "absolute";
                    // Controls higher on the page get a higher z-index, so an opened list covers
                    // the controls below it. For example, top "150" gives 20000 - 150 = 19850, and
                    // top "300" gives 19700. A non-numeric top keeps 20000.
                    string strZIndex = "20000";
                    string snum = xe1.GetAttribute("top");
                    int num = 0;
                    if (int.TryParse(snum, out num))
                    {
                        int tmp = 20000 - num;
                        strZIndex = tmp.ToString();
                    }
                       
                    ddl.Style["Z-Index"] = strZIndex;
                    // The list area's height is capped at LayUtil.DropDownMaxHeight.
                    ddl.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddl.DropDownContainerHeight = new Unit("0px");
                    ddl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));

                    //dropdown list font name and size                 
                    scriptTxt.Append(LayUtil.GetDropDownFontCss(ddl, xe1.GetAttribute("font-family"), xe1.GetAttribute("font-size") + "px"));
                    ddl.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;

                    // Any field not marked userreq="true" is passed to SetDropDown with
                    // AppendBlank set to true, so a blank choice is offered.
                    Boolean AppendBlank = false;

                    if (xe1.GetAttribute("userreq") != "true")
                        AppendBlank = true;

                    // The items are filled from the values attribute before the selection is set,
                    // so the stored value can match an existing item.
                    SetDropDown(ddl, xe1.GetAttribute("values"), AppendBlank);
                    //select value
                    if (strValue != "")
                        ddl.SelectedValue = strValue;

                    ctrlContainer.Controls.Add(ddl);

                    // The control is registered in the client arrays only after it has been added,
                    // so its ClientID carries the container prefix. For example, when it is the
                    // third registered control: arrCtrlID[2]='sys_x';arrClientID[2]='<client
                    // id>';arrCtrlType[2]='DD';
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    // nLen must go up once per registered control, or the next control would
                    // overwrite this index in all three arrays.
                    nLen++;
                    // A read-only field is disabled rather than removed, so it still shows its
                    // value and keeps its array entry.
                    if (UserReadOnly(xe1))
                        ddl.Enabled = false;
                    if (xe1.GetAttribute("tabindex") == "1")
                        ddl.Focus();
                }
                //setup other field types
                else if (htCols[xe1.InnerText] != null)
                {
                    // This part runs only for fields whose column is in htCols. A field element
                    // naming an unknown column produces no control and no array entry. htCols
                    // gives the column's database type, such as "DateTime" or "Decimal".
                    string strDBType = htCols[xe1.InnerText].ToString();
                    //setup html editor
                    if (xe1.GetAttribute("htmleditor") == "true")
                    {
                        // The HTML editor is wrapped in an absolutely placed div. The editor is
                        // positioned through that wrapper, not through its own style.
                        RadEditor redEdit = LayUtil.CreateHTMLEditor(this.Page, xe1);
                        redEdit.Content = strValue;
                        HtmlGenericControl divHTML = new HtmlGenericControl("div");
                        divHTML.Style["Top"] = xe1.GetAttribute("top") + "px";
                        divHTML.Style["Left"] = xe1.GetAttribute("left") + "px";
                        divHTML.Style["Position"] = "absolute";
                        divHTML.Controls.Add(redEdit);
                        ctrlContainer.Controls.Add(divHTML);
                        // The client function OnClientCommandExecuting is called by name whenever
                        // the editor runs a command, so it must exist in the page script.
                        redEdit.OnClientCommandExecuting = "OnClientCommandExecuting";

                        // HTML editors are registered like the other editable controls, with the
                        // kind "HTML".
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(xe1.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(redEdit.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");

                        // Only HTML editors record the column size, taken from htColSize. For
                        // example, an editor at index 4 on a column of size 4000 writes
                        // arrCtrlSize[4]='4000', and the textbox and dropdown indexes stay
                        // undefined.
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(htColSize[xe1.InnerText].ToString());
                        sbTxt.Append("';");
                        nLen++;
                        // A read-only editor is disabled; it is still rendered and registered.
                        if (UserReadOnly(xe1))
                            redEdit.Enabled = false;
                        if (xe1.GetAttribute("tabindex") == "1")
                            redEdit.Focus();
                    }
                    //setup datepicker
                    else if (strDBType == "DateTime")
                    {
                        //datepicker width
                        string strWidth = xe1.GetAttribute("width");
                        // Date pickers fall back to LayUtil.DatePickerDefWidth when the width is
                        // missing or not numeric.
                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.DatePickerDefWidth;

                        Infragistics.Web.UI.EditorControls.WebDatePicker wdp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        wdp.Width = new System.Web.UI.WebControls.Unit(strWidth + "px");
                        wdp.ID = "datepicker" + xe1.Name;
                        // The "g" format shows the culture's short date with short time in both
                        // display and edit mode.
                        wdp.DisplayModeFormat = "g";
                        wdp.EditModeFormat = "g";
                        wdp.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
                        wdp.Font.Name = xe1.GetAttribute("font-family");
                        wdp.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                        wdp.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                        wdp.Style["Top"] = xe1.GetAttribute("top") + "px";
                        wdp.Style["Left"] = xe1.GetAttribute("left") + "px";
                        wdp.Style["Position"] = "absolute";
                        wdp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        // A stored value is shown as is. An empty value is set to the current time
                        // when autopopulate is "true", and otherwise the picker is made nullable
                        // and left empty.
                        if (strValue != "")
                        {
                            // DateTime.Parse uses the server's current culture and throws
                            // FormatException if the stored text isn't a date in that culture.
                            DateTime DT = DateTime.Parse(strValue);
                            wdp.Value = DT;
                        }
                        else if (xe1.GetAttribute("autopopulate") == "true")
                        {
                            DateTime DT = DateTime.Now;
                            wdp.Value = DT;
                        }
                        else
                        {
                            wdp.Nullable = true;
                            wdp.Value = null;
                        }
                        // Date pickers are not added to the client arrays, so the array-based
                        // client script never sees them.
                        ctrlContainer.Controls.Add(wdp);
                        if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                            wdp.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                        if (xe1.GetAttribute("tabindex") == "1")
                            wdp.Focus();
                        // A read-only picker keeps its value visible but can't be edited.
                        if (UserReadOnly(xe1))
                            wdp.ReadOnly = true;
                    }
                    //default to a textbox
                    else
                    {
                        // Any other column type, including Integer, Text and Decimal, becomes a
                        // plain TextBox.
                        TextBox txtCtrl = new TextBox();
                        txtCtrl.ID = "text" + xe1.Name;
                        if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                            txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                        txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                        txtCtrl.Style["Position"] = "absolute";
                        txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                        txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                        txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));

                        //textbox width
                        string strWidth = xe1.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.TextDefWidth;
                        txtCtrl.Width = new Unit(strWidth + "px");

                        //multiline textbox
                        string strHeight = xe1.GetAttribute("height");
                        // A numeric height turns the box into a multi-line text area of that
                        // height. Without one it stays a single line.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txtCtrl.TextMode = TextBoxMode.MultiLine;
                            txtCtrl.Height = new Unit(strHeight + "px");
                        }

                        //decimal formatting
                        if (strDBType == "Decimal" && LayUtil.IsNumeric(strValue))
                            strValue = string.Format("{0:F2}", decimal.Parse(strValue));

                        // A numeric Decimal value was rounded to two places just above, so "12.5"
                        // shows "12.50" and "3.14159" shows "3.14". Non-numeric text in a Decimal
                        // column is shown as stored.
                        txtCtrl.Text = strValue;

                        //textbox maximum input length
                        string strLen = htColSize[xe1.InnerText].ToString();
                        // MaxLength comes from the column size, so a size of "50" limits input to
                        // 50 characters. A size that passes IsNumeric but that Int32.Parse
                        // rejects, such as "10.5" or one too large for an int, is ignored by the
                        // empty catch, and no limit is set.
                        if (LayUtil.IsNumeric(strLen))
                        {
                            try
                            {
                                txtCtrl.MaxLength = Int32.Parse(strLen);
                            }
                            catch
                            { }
                        }
                        ctrlContainer.Controls.Add(txtCtrl);

                        // Editable text boxes are registered with the kind "TEXTBOX".
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(xe1.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txtCtrl.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");
                        nLen++;
                        // A read-only text box stays enabled but can't be edited.
                        if (UserReadOnly(xe1))
                            txtCtrl.ReadOnly = true;
                        if (xe1.GetAttribute("tabindex") == "1")
                            txtCtrl.Focus();
                    }
                }
            }
            //check "field" -- end
            else if (xe1.Name.Length >= 5 && xe1.Name.Substring(0, 5).ToLower() == "image")
            {
                // The image source is the element's inner text. Width and height are set only when
                // numeric, so otherwise the image keeps its natural size.
                HtmlImage ci = new HtmlImage();
                ci.Src = xe1.InnerText;
                ci.Border = 0;
                // The cursor rule uses !important so it wins over inherited cursor styles.
                ci.Style["Cursor"] = "auto !important";
                ci.Style["Top"] = xe1.GetAttribute("top") + "px";
                ci.Style["Left"] = xe1.GetAttribute("left") + "px";
                ci.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(xe1.GetAttribute("width")))
                    ci.Width = Int32.Parse(xe1.GetAttribute("width"));
                if (LayUtil.IsNumeric(xe1.GetAttribute("height")))
                    ci.Height = Int32.Parse(xe1.GetAttribute("height"));
                ctrlContainer.Controls.Add(ci);
                if (xe1.GetAttribute("tabindex") == "1")
                    ci.Focus();
            }
            //setup buttons -- begin
            else if (xe1.Name.Length >= 5 && xe1.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                //don't show buttons if hidden attribute is true
                if (LayUtil.GetAttribute(xe1, "hide") == "true")
                    continue;

                //buttons shown on a tab are not created here
                string strOnTab = LayUtil.GetAttribute(xe1, "ontab");
                // A button placed on the tab is skipped at this point. Together with the hide
                // check, a button element can end up with no control at all.
                if (strOnTab == "true")
                    continue;
                // Each known button name gets its own control and handler. Any other name starting
                // with sys_b creates nothing.
                if (xe1.Name == "sys_button1")
                {
                    // The image button's ID is "imgbtn" plus the element name, and it must stay
                    // the same from one request to the next so the posted click reaches
                    // sys_button1_Click.
                    ImageButton bt1 = new ImageButton();
                    bt1.ID = "imgbtn" + xe1.Name;
                    bt1.ImageUrl = xe1.GetAttribute("image");
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    // Returning false stops the image's own form submit. The request then carries
                    // only the __doPostBack event for this button's name, which raises its server
                    // Click. The buttons below use the same script.
                    bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    bt1.Click += new ImageClickEventHandler(sys_button1_Click);
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
                else if (xe1.Name == "sys_button2")
                {
                    // This button works like sys_button1 but runs sys_button2_Click.
                    ImageButton bt1 = new ImageButton();
                    bt1.ID = "imgbtn" + xe1.Name;
                    bt1.ImageUrl = xe1.GetAttribute("image");
                    bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    bt1.Click += new ImageClickEventHandler(sys_button2_Click);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
                else if (xe1.Name == "sys_button3")
                {
                    // The Tasks button is built by AddTaskButton, which shows the task count.
                    AddTaskButton(xe1, ctrlContainer);
                }
                else if (xe1.Name == "sys_button4")
                {
                    // This is a plain image link to the list from GetListURL(true), with no
                    // postback and no explicit ID, so ASP.NET assigns its ID.
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = GetListURL(true);
                    hl.ImageUrl = xe1.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    hl.Style["cursor"] = "hand";
                    hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    hl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(hl);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        hl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        hl.Focus();
                }
                else if (xe1.Name == "sys_button5")
                {
                    // This button works like sys_button1 but runs sys_button5_Click.
                    ImageButton bt1 = new ImageButton();
                    bt1.ID = "imgbtn" + xe1.Name;
                    bt1.ImageUrl = xe1.GetAttribute("image");
                    bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    bt1.Click += new ImageClickEventHandler(sys_button5_Click);
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
                else if (xe1.Name == "sys_button6")
                {
                    // The image changes to hasitemsimage only when the change has attachments and
                    // that attribute is set. The tooltip and alt text add the count; with 3
                    // attachments they read the imagealt text followed by " (3 items)".
                    string strImgSrc = xe1.GetAttribute("image");
                    // The count comes from ChangeDA.GetChangeAttchCnt for the change ID in view
                    // state.
                    int nCnt = ChangeDA.GetChangeAttchCnt(this.ViewState["sys_change_id"].ToString());
                    if (nCnt > 0 && xe1.GetAttribute("hasitemsimage") != "")
                        strImgSrc = xe1.GetAttribute("hasitemsimage");
                    ImageButton bt1 = new ImageButton();
                    bt1.ID = "imgbtn" + xe1.Name;
                    bt1.ImageUrl = strImgSrc;
                    bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    bt1.Click += new ImageClickEventHandler(sys_button6_Click);
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt")) + " (" + nCnt.ToString() + " items)";
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt")) + " (" + nCnt.ToString() + " items)";
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
                else if (xe1.Name == "sys_button7")
                {
                    // nodeComment is set even when the button isn't drawn, so the comment element
                    // is kept whether or not comments are shown inline.
                    nodeComment = xe1;
                    //comment button only when comments are out of page
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") != "true")
                    {
                        // For a stored change, unread comments choose buttonhasunreaditemsimg,
                        // while comments that are all read choose hasitemsimage. For example, 5
                        // comments with 3 read gives the unread image, 5 with 5 read gives the
                        // has-items image, and 0 keeps the base image. Each swap happens only if
                        // its attribute is set.
                        string strImgSrc = xe1.GetAttribute("image");
                        int nCnt = 0;
                        int nReadCnt = 0;                    
                        // A new change has an empty ID, so the counts stay 0, no database call is
                        // made and the tooltip ends in " (0 items)".
                        if (this.ViewState["sys_change_id"].ToString() != "")
                        {
                            nCnt = ChangeDA.GetCommentCntByChangeId(this.ViewState["sys_change_id"].ToString());
                            // The read count is taken for the user in Session["User"], so two
                            // users can see different images for the same change.
                            nReadCnt = ChangeDA.GetCommentReadCntByUserChangeId(this.ViewState["sys_change_id"].ToString(), Session["User"].ToString());
                            if (nCnt > 0)
                            {
                                if (nCnt > nReadCnt)
                                {
                                    if (xe1.GetAttribute("buttonhasunreaditemsimg") != "")
                                        strImgSrc = xe1.GetAttribute("buttonhasunreaditemsimg");
                                }
                                else
                                {
                                    if (xe1.GetAttribute("hasitemsimage") != "")
                                        strImgSrc = xe1.GetAttribute("hasitemsimage");
                                }
                            }
                        }
                        ImageButton bt1 = new ImageButton();
                        bt1.ID = "imgbtn" + xe1.Name;
                        bt1.ImageUrl = strImgSrc;
                        bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        bt1.Click += new ImageClickEventHandler(sys_button7_Click);
                        bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt")) + " (" + nCnt.ToString() + " items)";
                        bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt")) + " (" + nCnt.ToString() + " items)";
                        bt1.Style["cursor"] = "hand";
                        bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                        bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                        bt1.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(bt1);
                        if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                            bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                        if (xe1.GetAttribute("tabindex") == "1")
                            bt1.Focus();
                    }
                }
                else if (xe1.Name == "sys_button9")
                {
                    // This button runs entirely on the client. It has no ID and no server Click
                    // handler, and bAllowChange decides whether it opens selecttemplate() or
                    // CheckAllowed(this).
                    ImageButton bt1 = new ImageButton();
                    bt1.ImageUrl = xe1.GetAttribute("image");
                    if (bAllowChange)
                        bt1.OnClientClick = "selecttemplate();return false;";
                    else
                        bt1.OnClientClick = "CheckAllowed(this);return false;";
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
                else if (xe1.Name == "sys_button12")
                {
                    // This button works like sys_button1 but runs sys_button12_Click.
                    ImageButton bt1 = new ImageButton();
                    bt1.ID = "imgbtn" + xe1.Name;
                    bt1.ImageUrl = xe1.GetAttribute("image");
                    bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    bt1.Click += new ImageClickEventHandler(sys_button12_Click);
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
                else if (xe1.Name == "sys_button13")
                {
                    // This button works like sys_button1 but runs sys_button13_Click.
                    ImageButton bt1 = new ImageButton();
                    bt1.ID = "imgbtn" + xe1.Name;
                    bt1.ImageUrl = xe1.GetAttribute("image");
                    bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    bt1.Click += new ImageClickEventHandler(sys_button13_Click);
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
                else if (xe1.Name == "sys_button14")
                {
                    // This button works like sys_button1 but runs sys_button14_Click.
                    ImageButton bt1 = new ImageButton();
                    bt1.ID = "imgbtn" + xe1.Name;
                    bt1.ImageUrl = xe1.GetAttribute("image");
                    bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    bt1.Click += new ImageClickEventHandler(sys_button14_Click);
                    bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt"));
                    bt1.Style["cursor"] = "hand";
                    bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
                    bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
                    bt1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(bt1);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    if (xe1.GetAttribute("tabindex") == "1")
                        bt1.Focus();
                }
            }
            //setup buttons -- end
            //setup special fields -- begin
            else if (xe1.Name.Length >= 4 && xe1.Name.Substring(0, 4).ToLower() == "sys_")
            {
                //if description is being shown on a tab control, don't display it again
                if (xe1.InnerText == "sys_change_description" || xe1.InnerText == "sys_change_impact" ||
                    xe1.InnerText == "sys_change_implementation" || xe1.InnerText == "sys_change_rollback")
                {
                    // These four text fields may be shown inside the tab instead. When ontab is
                    // "true" the element is skipped here, so the field doesn't appear twice.
                    string strOnTab = LayUtil.GetAttribute(xe1, "ontab");
                    if (strOnTab == "true")
                        continue;
                }
                //CHANGEID
                if (xe1.InnerText == "sys_change_id")
                {
                    // The change ID is shown in a disabled text box. It isn't registered in the
                    // client arrays, and since browsers don't post disabled inputs, its value is
                    // never sent back.
                    TextBox txtCtrl = new TextBox();
                    txtCtrl.Text = strValue;
                    txtCtrl.ID = "text" + xe1.Name;
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    txtCtrl.Enabled = false;
                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    ctrlContainer.Controls.Add(txtCtrl);

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();
                }
                //COMPLETEDATE
                else if (xe1.InnerText == "sys_completedate")
                {
                    //datepicker width
                    string strWidth = xe1.GetAttribute("width");
                    // The completion date is nullable and stays empty when no value is stored.
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DatePickerDefWidth;

                    Infragistics.Web.UI.EditorControls.WebDatePicker wdp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    wdp.Width = new System.Web.UI.WebControls.Unit(strWidth + "px");
                    wdp.ID = "datepicker" + xe1.Name;
                    wdp.Nullable = true;
                    wdp.DisplayModeFormat = "g";
                    wdp.EditModeFormat = "g";
                    wdp.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
                    wdp.Font.Name = xe1.GetAttribute("font-family");
                    wdp.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    wdp.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    wdp.Style["Top"] = xe1.GetAttribute("top") + "px";
                    wdp.Style["Left"] = xe1.GetAttribute("left") + "px";
                    wdp.Style["Position"] = "absolute";
                    wdp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    if (strValue != "")
                        wdp.Value = DateTime.Parse(strValue);
                    ctrlContainer.Controls.Add(wdp);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        wdp.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        wdp.Focus();
                    if (UserReadOnly(xe1))
                        wdp.ReadOnly = true;
                }
                //CHANGEDATE
                else if (xe1.InnerText == "sys_changedate")
                {
                    //datepicker width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DatePickerDefWidth;

                    Infragistics.Web.UI.EditorControls.WebDatePicker wdp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    wdp.Width = new System.Web.UI.WebControls.Unit(strWidth + "px");
                    wdp.ID = "datepicker" + xe1.Name;
                    // The change date can't be empty. A new change with no stored date starts at
                    // the current time.
                    wdp.Nullable = false;
                    wdp.DisplayModeFormat = "g";
                    wdp.EditModeFormat = "g";
                    wdp.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
                    wdp.Font.Name = xe1.GetAttribute("font-family");
                    wdp.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    wdp.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    wdp.Style["Top"] = xe1.GetAttribute("top") + "px";
                    wdp.Style["Left"] = xe1.GetAttribute("left") + "px";
                    wdp.Style["Position"] = "absolute";
                    wdp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    DateTime DT;
                    if (strValue != "")
                        DT = DateTime.Parse(strValue);
                    else
                        DT = DateTime.Now;
                    wdp.Value = DT;
                    ctrlContainer.Controls.Add(wdp);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        wdp.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        wdp.Focus();
                    if (UserReadOnly(xe1))
                        wdp.ReadOnly = true;
                }
                //STARTDATE
                else if (xe1.InnerText == "sys_startdate" || xe1.InnerText == "sys_finishdate")
                {
                    //datepicker width
                    string strWidth = xe1.GetAttribute("width");
                    // Start and finish dates share this branch, so both are nullable and start
                    // empty when nothing is stored.
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DatePickerDefWidth;

                    Infragistics.Web.UI.EditorControls.WebDatePicker wdp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    wdp.Width = new System.Web.UI.WebControls.Unit(strWidth + "px");
                    wdp.ID = "datepicker" + xe1.Name;
                    wdp.Nullable = true;
                    wdp.DisplayModeFormat = "g";
                    wdp.EditModeFormat = "g";
                    wdp.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
                    wdp.Font.Name = xe1.GetAttribute("font-family");
                    wdp.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    wdp.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    wdp.Style["Top"] = xe1.GetAttribute("top") + "px";
                    wdp.Style["Left"] = xe1.GetAttribute("left") + "px";
                    wdp.Style["Position"] = "absolute";
                    wdp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    if (strValue != "")
                        wdp.Value = DateTime.Parse(strValue);
                    ctrlContainer.Controls.Add(wdp);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        wdp.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        wdp.Focus();
                    if (UserReadOnly(xe1))
                        wdp.ReadOnly = true;
                }
                //EUSER
                else if (xe1.InnerText == "sys_eusername")
                {
                    // The end-user name is read-only and is copied into sys_eusernameH on every
                    // build, not only on the first load. It is not registered in the client
                    // arrays.
                    TextBox txtCtrl = new TextBox();
                    txtCtrl.Text = strValue;
                    sys_eusernameH.Text = strValue;
                    txtCtrl.ID = "text" + xe1.Name;

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    txtCtrl.ReadOnly = true;
                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    ctrlContainer.Controls.Add(txtCtrl);

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();

                    // Session["docstatus"] is cleared on every build and set to "DocStatusOpen"
                    // only while the appenduserallowadddoc setting is "true".
                    Session["docstatus"] = "";
                    if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                    {
                        Session["docstatus"] = "DocStatusOpen";
                        // The attachment count for the end user in sys_eusernameH picks the icon:
                        // the has-items icon when there is at least one document, the plain attach
                        // icon otherwise.
                        int nCnt = RequestDA.GetEuserAttchCnt(this.sys_eusernameH.Text);
                        string strImg = "";
                        if (nCnt > 0)
                        {
                            if (strImg == "")
                                strImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                        }
                        else
                        {
                            if (strImg == "")
                                strImg = "Application_Images/16x16/attach_icon_16px.png";
                        }
                        HyperLink hl = new HyperLink();
                        Session["EuserDocAttach"] = "EuserDocument";
                        // The client function enduserattachment gets the text box's client ID, so
                        // it can read the end-user name shown there.
                        hl.NavigateUrl = "javascript:enduserattachment('" + txtCtrl.ClientID + "');";
                        hl.ImageUrl = strImg;
                        hl.ToolTip = Application["appenduserterm"] + " Documents";
                        hl.ID = "h2" + xe1.Name + "seleuser";
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        // The icon sits just right of the text box. For example, left "100" and
                        // width "200" give 300 plus LayUtil.PixelSpace. Here left must parse as an
                        // integer, unlike the Top and Left styles, which are copied as text.
                        int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        int iOffset = Convert.ToInt32(offset.ToString());
                        hl.Style["Left"] = iOffset + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);
                    }
                }
                 //USER
                else if (xe1.InnerText == "sys_assignedto")
                {
                    // The assignee text box is read-only; its value changes only through the
                    // selectuser picker link added below.
                    TextBox txtCtrl = new TextBox();
                    txtCtrl.Text = strValue;
                    txtCtrl.ID = "text" + xe1.Name;

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    txtCtrl.ReadOnly = true;
                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    ctrlContainer.Controls.Add(txtCtrl);

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();

                    //add arrays
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txtCtrl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    // The assignee is registered as a TEXTBOX so the client script can read the
                    // value the picker sets.
                    nLen++;

                    GetUserVal("sys_requestassign");
                    // The picker link is added only when the field can be edited; a read-only
                    // assignee shows the text box alone.
                    if (!UserReadOnly(xe1))
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:selectuser('" + txtCtrl.ClientID + "','no');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["appuserterm"];
                        hl.ID = "hl" + xe1.Name;
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        hl.Style["Left"] = offset.ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);
                    }
                }
                //REQUESTED BY
                else if (xe1.InnerText == "sys_requestedby")
                {
                    // Requested-by follows the assignee pattern, except that its picker link is
                    // added whatever UserReadOnly returns.
                    TextBox txtCtrl = new TextBox();
                    txtCtrl.Text = strValue;
                    txtCtrl.ID = "text" + xe1.Name;

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    txtCtrl.ReadOnly = true;
                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    ctrlContainer.Controls.Add(txtCtrl);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txtCtrl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;

                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "javascript:selectuser('" + txtCtrl.ClientID + "','no');";
                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appuserterm"];
                    hl.ID = "hl" + xe1.Name;
                    hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    // The link's left offset is the field's left plus its width plus
                    // LayUtil.PixelSpace, as in the assignee branch.
                    int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                    hl.Style["Left"] = offset.ToString() + "px";                    
                    hl.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(hl);
                }
                 //USER GROUP
                else if (xe1.InnerText == "sys_assignedtoanalgroup")
                {
                    // The user-group field is a read-only text box filled through selectanalgroup.
                    // Its link is offered only when the field can be edited.
                    TextBox txtCtrl = new TextBox();
                    txtCtrl.Text = strValue;
                    txtCtrl.ID = "text" + xe1.Name;

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    txtCtrl.ReadOnly = true;
                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    ctrlContainer.Controls.Add(txtCtrl);

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txtCtrl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;

                    if(!(UserReadOnly(xe1)))
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:selectanalgroup('" + txtCtrl.ClientID + "');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["appuserterm"] + " Group";
                        hl.ID = "hl" + xe1.Name;
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        hl.Style["Left"] = offset.ToString() + "px";                        
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);
                    }
                }
                //SITE
                else if (xe1.InnerText == "sys_siteid")
                {
                    // On the first load the site comes from the stored value. On a postback it
                    // comes from sys_siteidH, which holds whatever the site picker last set on the
                    // client.
                    TextBox txtCtrl = new TextBox();
                    if(!IsPostBack)
                        txtCtrl.Text = strValue;
                    else
                        txtCtrl.Text = sys_siteidH.Text;
                    txtCtrl.ID = "text" + xe1.Name;

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    txtCtrl.ReadOnly = true;
                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    ctrlContainer.Controls.Add(txtCtrl);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }

                    // The site is registered as a TEXTBOX so the client script can find the box
                    // the picker fills.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txtCtrl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;


                    // A read-only site gets the quick-info link and, if allowed, the documents
                    // link. An editable site gets the select link, the documents link and the
                    // quick-info link, each with its own ID suffix so none of them clash.
                    if (UserReadOnly(xe1))
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:quickinfosite('" + txtCtrl.ClientID + "')";
                        hl.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hl.ToolTip = "Quick Info on " + Application["appsiteterm"];
                        hl.ID = "hl" + xe1.Name;
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        hl.Style["Left"] = offset.ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);

                        //site doc attachments
                        if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                        {
                            // The session flag is set only while the site documents setting is
                            // "true", so the value is "SiteDocument" whenever the link is offered.
                            Session["SiteDocAttach"] = "SiteDocument";
                            HyperLink hl2 = new HyperLink();
                            hl2.NavigateUrl = "javascript:siteattachment('" + txtCtrl.ClientID + "');";
                            hl2.ImageUrl = "Application_Images/16x16/attach_16.png";
                            hl2.ToolTip = Application["appsiteterm"] + " Documents";
                            hl2.ID = "h2" + xe1.Name;
                            hl2.Style["Top"] = xe1.GetAttribute("top") + "px";
                            offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                            // The documents link sits 45px right of the first icon. With left
                            // "100" and width "200" that is 300 + PixelSpace + 45.
                            int offset2 = Convert.ToInt32(offset.ToString()) + 45;
                            hl2.Style["Left"] = offset2 + "px";
                            hl2.Style["Position"] = "absolute";
                            ctrlContainer.Controls.Add(hl2);
                        }
                    }
                    else
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:selectsite('" + txtCtrl.ClientID + "');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["appsiteterm"];
                        // The "selsite" suffix keeps this ID apart from the read-only branch,
                        // where the info link takes plain "hl" plus the name.
                        hl.ID = "hl" + xe1.Name + "selsite";
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        hl.Style["Left"] = offset.ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);
                        //site doc attachments
                        if (SysDA.GetSettingValue("appsiteallowadddoc", Application) == "true")
                        {
                            Session["SiteDocAttach"] = "SiteDocument";
                            HyperLink hl2 = new HyperLink();
                            hl2.NavigateUrl = "javascript:siteattachment('" + txtCtrl.ClientID + "');";
                            hl2.ImageUrl = "Application_Images/16x16/attach_16.png";
                            hl2.ToolTip = Application["appsiteterm"] + " Documents";
                            hl2.ID = "h2" + xe1.Name;
                            hl2.Style["Top"] = xe1.GetAttribute("top") + "px";
                            offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                            int offset2 = Convert.ToInt32(offset.ToString()) + 45;
                            hl2.Style["Left"] = offset2 + "px";
                            hl2.Style["Position"] = "absolute";
                            ctrlContainer.Controls.Add(hl2);
                        }
                        hl = new HyperLink();
                        hl.NavigateUrl = "javascript:quickinfosite('" + txtCtrl.ClientID + "')";
                        hl.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hl.ToolTip = "Quick Info on " + Application["appsiteterm"];
                        hl.ID = "hl" + xe1.Name + "quksite";
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        // The info link is shifted one icon further, past the select icon. With
                        // left "100" and width "200" it lands at 300 + 2 × PixelSpace +
                        // LayUtil.SmallIconSize.
                        offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace;
                        hl.Style["Left"] = offset.ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);
                    }
                }
             //IMPACT
                else if (xe1.InnerText == "sys_impact")
                {
                    // Impact is a dropdown built like the fieldc ones, but its items and selection
                    // come from SetDDImpact, which receives the stored value.
                    WebDropDown ddl = new WebDropDown();
                    ddl.ID = "dd" + xe1.Name;
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        ddl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    //dropdown list width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    ddl.Width = new Unit(strWidth + "px");
                    //dropdown list position
                    ddl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    ddl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    ddl.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string snum = xe1.GetAttribute("top");
                    int num = 0;
                    if (int.TryParse(snum, out num))
                    {
                        int tmp = 20000 - num;
                        strZIndex = tmp.ToString();
                    }

                    ddl.Style["Z-Index"] = strZIndex;
                    ddl.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddl.DropDownContainerHeight = new Unit("0px");
                    ddl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    //dropdown list font name and size                 
                    scriptTxt.Append(LayUtil.GetDropDownFontCss(ddl, xe1.GetAttribute("font-family"), xe1.GetAttribute("font-size") + "px"));
                    ddl.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                    SetDDImpact(ddl, strValue);
                    
                    ctrlContainer.Controls.Add(ddl);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(xe1))
                        ddl.Enabled = false;

                    if (xe1.GetAttribute("tabindex") == "1")
                        ddl.Focus();
                }
                //REQUEST TYPE
                else if (xe1.InnerText == "sys_change_requesttype")
                {
                    // On the first load the stored request type is also kept in
                    // ViewState["sys_change_requesttype"], so later postbacks still know the
                    // original value. On a postback the box shows sys_change_requesttypeH, which
                    // holds the client's latest pick.
                    TextBox txtCtrl = new TextBox();
                    if (!IsPostBack)
                    {
                        txtCtrl.Text = strValue;
                        this.ViewState["sys_change_requesttype"] = strValue;
                    }
                    else
                        txtCtrl.Text = sys_change_requesttypeH.Text;
                    txtCtrl.ID = "text" + xe1.Name;

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    txtCtrl.ReadOnly = true;
                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    ctrlContainer.Controls.Add(txtCtrl);
                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }
                        // The request type is registered as a TEXTBOX.
                        sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txtCtrl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;

                    if (!UserReadOnly(xe1))
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:selectchgreqtype('" + txtCtrl.ClientID + "','" + HttpUtility.JavaScriptStringEncode(strValue).Replace("%", "\\u0025") + "');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select Change Request Type";
                        hl.ID = "hl" + xe1.Name;
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        hl.Style["Left"] = offset.ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);
                    }
                }
                //URGENCY
                else if (xe1.InnerText == "sys_urgency")
                {
                    // Urgency follows the impact pattern, with items and selection set by
                    // SetDDUrgency.
                    WebDropDown ddl = new WebDropDown();
                    ddl.ID = "dd" + xe1.Name;
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        ddl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    //dropdown list width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    ddl.Width = new Unit(strWidth + "px");
                    //dropdown list position
                    ddl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    ddl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    ddl.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string snum = xe1.GetAttribute("top");
                    int num = 0;
                    if (int.TryParse(snum, out num))
                    {
                        int tmp = 20000 - num;
                        strZIndex = tmp.ToString();
                    }

                    ddl.Style["Z-Index"] = strZIndex;
                    ddl.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddl.DropDownContainerHeight = new Unit("0px");
                    ddl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));

                    //dropdown list font name and size                 
                    scriptTxt.Append(LayUtil.GetDropDownFontCss(ddl, xe1.GetAttribute("font-family"), xe1.GetAttribute("font-size") + "px"));
                    ddl.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                    SetDDUrgency(ddl, strValue);
                    ctrlContainer.Controls.Add(ddl);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(xe1))
                        ddl.Enabled = false;

                    if (xe1.GetAttribute("tabindex") == "1")
                        ddl.Focus();
                }
                //ASSET
                else if (xe1.InnerText == "sys_assetsaffected")
                {
                    // The asset list has the fixed ID "lbsys_assetsaffected" whatever the element
                    // is named, so a form can hold only one. Its view state is on so the items
                    // survive postbacks.
                    RadListBox lst = new RadListBox();
                    lst.ID = "lbsys_assetsaffected";
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        lst.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    //listbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    lst.Width = new Unit(strWidth + "px");

                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                        lst.Height = new Unit(strHeight + "px");
                    //listbox position
                    lst.Style["Top"] = xe1.GetAttribute("top") + "px";
                    lst.Style["Left"] = xe1.GetAttribute("left") + "px";
                    lst.Style["Position"] = "absolute";
                    lst.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    lst.EnableViewState = true;
                    // Items load only when the change ID is numeric, so a new change starts with
                    // an empty list.
                    if (LayUtil.IsNumeric(this.ViewState["sys_change_id"].ToString()))
                    {
                        DataSet dsType = ChangeDA.GetAssets(this.ViewState["sys_change_id"].ToString());
                        if (dsType != null && dsType.Tables.Count > 0 && dsType.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dsType.Tables[0].Rows)
                            {
                                // RadListBoxItem takes the text first and then the value, so each
                                // item shows sys_asset_id and carries sys_assettype as its value.
                                RadListBoxItem litem = new RadListBoxItem(dr["sys_asset_id"].ToString(), dr["sys_assettype"].ToString());
                                lst.Items.Add(litem);
                            }
                        }
                    }
                    ctrlContainer.Controls.Add(lst);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        lst.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    if (xe1.GetAttribute("tabindex") == "1")
                        lst.Focus();

                    // The list box is registered with the kind "DD" like a dropdown.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(lst.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe1.GetAttribute("tabindex") == "1")
                        lst.Focus();
                }
                 //IT Service affected
                else if (xe1.InnerText == "sys_itservice")
                {
                    // The IT service list works like the asset list. Its width falls back to the
                    // text default instead of the dropdown default, and it has a picker link.
                    RadListBox lst = new RadListBox();
                    lst.ID = "lbsys_itservice";
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        lst.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    //listbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    lst.Width = new Unit(strWidth + "px");

                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                        lst.Height = new Unit(strHeight + "px");
                    //listbox position
                    lst.Style["Top"] = xe1.GetAttribute("top") + "px";
                    lst.Style["Left"] = xe1.GetAttribute("left") + "px";
                    lst.Style["Position"] = "absolute";
                    lst.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    lst.EnableViewState = true;
                    if (LayUtil.IsNumeric(this.ViewState["sys_change_id"].ToString()))
                    {
                        DataSet dsType = ChangeDA.GetItServices(this.ViewState["sys_change_id"].ToString());
                        if (dsType != null && dsType.Tables.Count > 0 && dsType.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dsType.Tables[0].Rows)
                            {
                                // In this list the shown text is sys_itservice and the value is
                                // sys_itservice_id, the reverse of the asset list's ID-as-text
                                // order.
                                RadListBoxItem litem = new RadListBoxItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                                lst.Items.Add(litem);
                            }
                        }
                    }
                    ctrlContainer.Controls.Add(lst);
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        lst.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    if (xe1.GetAttribute("tabindex") == "1")
                        lst.Focus();

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(lst.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (xe1.GetAttribute("tabindex") == "1")
                        lst.Focus();
                    if (!UserReadOnly(xe1))
                    {
                        HyperLink hl = new HyperLink();
                        // The picker receives the list's client ID and "change" followed by the
                        // change ID, for example "change42". For a new change this is just
                        // "change".
                        hl.NavigateUrl = "javascript:selitservice('" + lst.ClientID + "','change" + this.ViewState["sys_change_id"] + "');";
                        // The services pop-up admits the end user who opens it from here.
                        Session["EUserChgSelIT"] = "EUserChgSelITService";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select Services affected";
                        hl.ID = "hl" + xe1.Name + "selitservice";
                        hl.Style["Top"] = xe1.GetAttribute("top") + "px";
                        int offset = int.Parse(xe1.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        hl.Style["Left"] = offset.ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlContainer.Controls.Add(hl);
                    }

                }
                //CHANGE TYPE
                else if (xe1.InnerText == "sys_change_type")
                {
                    // The change type dropdown has a fixed z-index of 20000 and no maximum list
                    // height, unlike the other dropdowns here. Its items and selection come from
                    // SetDDChangeType.
                    WebDropDown ddl = new WebDropDown();
                    ddl.ID = "dd" + xe1.Name;
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        ddl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    //dropdown list width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    ddl.Width = new Unit(strWidth + "px");
                    //dropdown list position
                    ddl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    ddl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    ddl.Style["Position"] = "absolute";
                    ddl.Style["Z-Index"] = "20000";
                    ddl.DropDownContainerHeight = new Unit(0);
                    ddl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    //dropdown list font name and size                 
                    scriptTxt.Append(LayUtil.GetDropDownFontCss(ddl, xe1.GetAttribute("font-family"), xe1.GetAttribute("font-size") + "px"));
                    ddl.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                    SetDDChangeType(ddl, strValue);
                    ctrlContainer.Controls.Add(ddl);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(xe1))
                        ddl.Enabled = false;

                    if (xe1.GetAttribute("tabindex") == "1")
                        ddl.Focus();
                }
            
                //APPROVAL status
                else if (xe1.InnerText == "sys_approval_status")
                {
                    // The approval status starts enabled and is disabled only when UserReadOnly is
                    // true. SetDDApprovalStatus fills it and selects the stored value.
                    WebDropDown ddl = new WebDropDown();
                    ddl.ID = "dd" + xe1.Name;
                    ddl.Enabled = true;
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        ddl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));
                    //dropdown list width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    ddl.Width = new Unit(strWidth + "px");
                    //dropdown list position
                    ddl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    ddl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    ddl.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string snum = xe1.GetAttribute("top");
                    int num = 0;
                    if (int.TryParse(snum, out num))
                    {
                        int tmp = 20000 - num;
                        strZIndex = tmp.ToString();
                    }

                    ddl.Style["Z-Index"] = strZIndex;
                    ddl.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddl.DropDownContainerHeight = new Unit("0px");
                    ddl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));
                    //dropdown list font name and size                 
                    scriptTxt.Append(LayUtil.GetDropDownFontCss(ddl, xe1.GetAttribute("font-family"), xe1.GetAttribute("font-size") + "px"));
                    ddl.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                    SetDDApprovalStatus(ddl, strValue);
                    ctrlContainer.Controls.Add(ddl);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(xe1))
                        ddl.Enabled = false;
                }
                else if (xe1.GetAttribute("htmleditor") == "true")
                {
                    // Any other sys_ field marked as an HTML editor is built as in the field
                    // branch, including its arrCtrlSize entry from htColSize.
                    RadEditor redEdit = LayUtil.CreateHTMLEditor(this.Page, xe1);
                    redEdit.Content = strValue;
                    HtmlGenericControl divHTML = new HtmlGenericControl("div");
                    divHTML.Style["Top"] = xe1.GetAttribute("top") + "px";
                    divHTML.Style["Left"] = xe1.GetAttribute("left") + "px";
                    divHTML.Style["Position"] = "absolute";
                    divHTML.Controls.Add(redEdit);
                    ctrlContainer.Controls.Add(divHTML);
                    redEdit.OnClientCommandExecuting = "OnClientCommandExecuting";

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(redEdit.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(htColSize[xe1.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(xe1))
                        redEdit.Enabled = false;
                    if (xe1.GetAttribute("tabindex") == "1")
                        redEdit.Focus();
                }
             else
                {
                    // Any other sys_ field becomes a plain text box registered as a TEXTBOX, with
                    // no Decimal rounding, unlike field elements.
                    TextBox txtCtrl = new TextBox();
                    txtCtrl.Text = strValue;
                    txtCtrl.ID = "text" + xe1.Name;
                    if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
                        txtCtrl.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

                    //textbox width
                    string strWidth = xe1.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    txtCtrl.Width = new Unit(strWidth + "px");

                    txtCtrl.Style["Top"] = xe1.GetAttribute("top") + "px";
                    txtCtrl.Style["Left"] = xe1.GetAttribute("left") + "px";
                    txtCtrl.Style["Position"] = "absolute";
                    txtCtrl.Font.Name = xe1.GetAttribute("font-family");
                    txtCtrl.Font.Size = new System.Web.UI.WebControls.FontUnit(xe1.GetAttribute("font-size") + "px");
                    txtCtrl.ForeColor = LayUtil.GetColorFrmStr(xe1.GetAttribute("color"));

                    //multiline textbox
                    string strHeight = xe1.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txtCtrl.TextMode = TextBoxMode.MultiLine;
                        txtCtrl.Height = new Unit(strHeight + "px");
                    }
                    ctrlContainer.Controls.Add(txtCtrl);

                    //textbox maximum input length
                    string strLen = htColSize[xe1.InnerText].ToString();
                    if (LayUtil.IsNumeric(strLen))
                    {
                        try
                        {
                            txtCtrl.MaxLength = Int32.Parse(strLen);
                        }
                        catch
                        { }
                    }
                    //add arrays
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(xe1.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txtCtrl.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    // In this branch a read-only box is disabled rather than made ReadOnly.
                    // Browsers don't post disabled inputs, so its value isn't sent back on a
                    // postback.
                    if (UserReadOnly(xe1))
                        txtCtrl.Enabled = false;
                    if (xe1.GetAttribute("tabindex") == "1")
                        txtCtrl.Focus();

                }
            }
        }
        //attach style sheet to page
        scriptTxt.AppendLine("</style>");
        // Every dropdown font rule gathered in the loop reaches the page as one style block in
        // StyleArea.
        StyleArea.InnerHtml = scriptTxt.ToString();

        //client var nlen, which is the number of dynamically created controls
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");
        // The full declaration string ends with "var ctrlno=" and the count. For example, two
        // registered controls give "...arrCtrlType[1]='DD';var ctrlno=2;". It is stored in
        // txtArray for the client script.
        txtArray.Text = sbTxt.ToString();
    }

    /// <summary>
    /// The Tasks button (sys_button3) of a new or stored change, with its task count; it saves the
    /// change and opens the end user's task list (sys_button3_Click).
    /// </summary>
    private void AddTaskButton(XmlElement xe1, System.Web.UI.Control ctrlContainer)
    {
        string strImgSrc = xe1.GetAttribute("image");
        int nCnt = 0;
        // A new change has an empty ID, so no task count is fetched, the base image stays and the
        // tooltip reads the imagealt text followed by " (0 items)".
        if (this.ViewState["sys_change_id"].ToString() != "")
        {
            //check if there are any tasks
            nCnt = ChangeDA.GetChangeTaskCnt(this.ViewState["sys_change_id"].ToString());
            // The has-items image is used only when at least one task exists and the element names
            // such an image.
            if (nCnt > 0 && xe1.GetAttribute("hasitemsimage") != "")
                strImgSrc = xe1.GetAttribute("hasitemsimage");
        }
        ImageButton bt1 = new ImageButton();
        bt1.ID = "imgbtn" + xe1.Name;
        bt1.ImageUrl = strImgSrc;
        // As with the other buttons, returning false leaves only the __doPostBack event, which
        // raises sys_button3_Click on the server.
        bt1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
        bt1.Click += new ImageClickEventHandler(sys_button3_Click);
        bt1.ToolTip = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt")) + " (" + nCnt.ToString() + " items)";
        bt1.AlternateText = LayUtil.RplTm(Application, xe1.GetAttribute("imagealt")) + " (" + nCnt.ToString() + " items)";
        bt1.Style["cursor"] = "hand";
        bt1.Style["Top"] = xe1.GetAttribute("top") + "px";
        bt1.Style["Left"] = xe1.GetAttribute("left") + "px";
        bt1.Style["Position"] = "absolute";
        ctrlContainer.Controls.Add(bt1);
        if (LayUtil.IsNumeric(xe1.GetAttribute("tabindex")))
            bt1.TabIndex = Int16.Parse(xe1.GetAttribute("tabindex"));

        if (xe1.GetAttribute("tabindex") == "1")
            bt1.Focus();
    }
    #endregion   
}
