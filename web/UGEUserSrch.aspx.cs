/*
 * Builds a search form for end-user records from an XML layout, validates what the user typed,
 * turns it into a parameterised query on the euser table, stores the resulting DataSet in
 * Session["SrchEUser"] and redirects to UGEUser.aspx. On the first request Page_Load copies the
 * query-string options into ViewState. MyInit then runs on every request, postbacks included, and
 * rebuilds the controls through LoadCtrl, so posted values and the button Click handler are in
 * place before sys_button1_Click runs. When the page is not in search mode, MyInit shows the
 * result-set area instead and applies the column width and column move edits from hidden text
 * boxes to the user's saved result-set layout. The column type and size tables htCols and
 * htColSize are loaded lazily by whichever of LoadCtrl, GetResultData, GetUserInput or
 * CheckUserInput first finds them null, and they are then shared for the rest of the request.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using System.Web.Configuration;
using Microsoft.Win32;
using System.Security.Principal;

public partial class UGEUserSrch : System.Web.UI.Page
{
    public string strBackImg="";
    public string strNewPK="";

    /// <summary>
    /// Search form layout, reloaded on every request by MyInit. Each child element of its root
    /// drives one control: the element Name (prefix and full name) picks the control kind and
    /// builds its ID, and the InnerText names the euser column that GetResultData filters on.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;
	/// <summary>
	/// Result-set layout, loaded only when the result placeholder is shown: first the user's own
	/// copy, then the profile default. CheckColsChange edits it and saves it back.
	/// </summary>
	public System.Xml.XmlDocument xmlResSetForm;
    /// <summary>
    /// Source row for GetValue and for the hyperlink URL substitution in LoadCtrl; when it is null
    /// or has no rows, GetValue returns "" for every field.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Maps each euser column name to its type string ("DateTime", "Text", "Integer", "Decimal" are
    /// the ones the code tests). Built from DataDesignDA.GetTblCol("euser") and filled together
    /// with htColSize, so the four copies of that loading code must stay in step.
    /// </summary>
    public System.Collections.Hashtable htCols;
    /// <summary>
    /// Maps each euser column name to its size string. Only CheckUserInput reads it, to enforce the
    /// maximum length of Text columns.
    /// </summary>
    public System.Collections.Hashtable htColSize;

    private void Page_Init()
    {
    }

    /// <summary>
    /// Every request goes through here, and MyInit runs on postbacks as well as first loads. The
    /// dynamically created controls must be rebuilt on each request with the same IDs, or their
    /// posted values and the image buttons' Click wiring would be lost.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // "form" is the only mode this code sets. MyInit shows the search controls only while
            // the mode is "form" and no user name was supplied.
            ViewState["mode"] = "form";
            // The message dialog starts hidden. ShowMsg is the only code that makes it visible.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

			// The query-string options are kept in ViewState so that postbacks, which may lack the
			// query string, still see them. GetResultData reads searchsql, suppliedeuser and
			// source, and MyInit reads suppliedeuser.
			ViewState["searchsql"] = LayUtil.GetQueryString(Request, "searchsql");
			ViewState["suppliedeuser"] = LayUtil.GetQueryString(Request, "suppliedeuser");
			ViewState["suppliedeuserblockauto"] = LayUtil.GetQueryString(Request, "suppliedeuserblockauto");
			ViewState["targetframe"] = LayUtil.GetQueryString(Request, "targetframe");
            ViewState["source"] = LayUtil.GetQueryString(Request, "source");
            ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
            ViewState["linktype"] = LayUtil.GetQueryString(Request, "linktype");
            ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        }
        MyInit();
    }

    /// <summary>
    /// Loads the "searchselectenduser" form XML, rebuilds the controls from it, and then decides
    /// which placeholder is visible. When the result placeholder is chosen, it also loads the
    /// result-set layout and applies any pending column edits to it.
    /// </summary>
    private void MyInit()
    {
        string strForm = FormDesignerDA.LoadSrchForm("searchselectenduser");
        xmlForm = new System.Xml.XmlDocument();
        if (strForm != "")
        {
            xmlForm.LoadXml(strForm);
        }

        // LoadCtrl runs before the placeholder choice, so the search controls exist even when
        // phCtrls is hidden. GetUserInput finds them by ID later in the request.
        LoadCtrl();

        // A supplied user name switches straight to the result view on the first load. In that
        // case GetResultData runs its prefix match on that name rather than the form filters.
        if (ViewState["mode"].ToString() == "form" && ViewState["suppliedeuser"].ToString() == "")
        {
            phCtrls.Visible = true;
            phResSet.Visible = false;
        }
        else
        {
            phCtrls.Visible = false;
            phResSet.Visible = true;

            // The user's own layout is looked up by key and current user name. A null result means
            // none is stored, and the profile default "defaultselectenduser" is used instead.
            xmlResSetForm = FormXMLUtil.LoadResultSetXML("sys_selectenduser_resultset_xml", Session["User"].ToString());

            if (xmlResSetForm == null)
            {
                strForm = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");
                xmlResSetForm = new System.Xml.XmlDocument();
                if (strForm != "")
                {
                    xmlResSetForm.LoadXml(strForm);
                }
            }
            // Runs on whichever layout was loaded, so a user who had no saved copy gets one once
            // they resize or move a column.
            CheckColsChange();
        }
    }
    /// <summary>
    /// Reads six hidden text boxes (names ending in H) and applies them to xmlResSetForm: the grid
    /// width, a column width, and a column move. Each applied box is cleared, so the same edit is
    /// not applied again on the next postback. The whole layout is saved only when width, height,
    /// column name or move column was given; a column width alone does not trigger a save.
    /// </summary>
    private void CheckColsChange()
    {
        string strWidth, strHeight, strColName, strColWidth, strMoveCol, strTargetIndex;
        bool bSave = false;
        strWidth = textWidthH.Text;
        strHeight = textHeightH.Text;
        strColName = textColNameH.Text;
        strColWidth = textColWidthH.Text;
        strMoveCol = textMoveColH.Text;
        strTargetIndex = textTargetIndexH.Text;

        // Height counts toward saving even though it only clears its box and writes nothing to the
        // layout.
        if (strWidth != "" || strHeight != "" || strColName != "" || strMoveCol != "")
        {
            bSave = true;
        }

        if (strWidth != "")
        {
            // The width goes on the first element named "resultset" anywhere in the document,
            // found with GetElementsByTagName.
            LayUtil.SetAttribute((XmlElement)(xmlResSetForm.DocumentElement.GetElementsByTagName("resultset"))[0], "width", strWidth);
            textWidthH.Text = "";
        }
        if (strHeight != "")
        {
            textHeightH.Text = "";
        }
        if (strColName != "" || strMoveCol != "")
        {
            // Only the first root child whose name starts with "result" (in any case) is edited;
            // the break at the end of this block stops the loop there.
            foreach (XmlNode elem in xmlResSetForm.DocumentElement.ChildNodes)
            {
                if (elem.Name.Substring(0, 6).ToLower() == "result")
                {
                    if (strColName != "")
                    {
                        // Every column whose text equals the name gets the new width, so
                        // duplicated column names all change together.
                        foreach (XmlElement child in elem.ChildNodes)
                        {
                            if (child.InnerText == strColName)
                            {
                                child.SetAttribute("width", strColWidth);
                            }
                        }
                        textColNameH.Text = "";
                    }

                    if (strMoveCol != "")
                    {
                        // A target index of "0" moves the column to the front: it is removed and
                        // then inserted before the new first child. The break right after the
                        // change is needed because the foreach is walking the ChildNodes list that
                        // was just modified.
                        if (strTargetIndex == "0")
                        {
                            foreach (XmlElement child in elem.ChildNodes)
                            {
                                if (child.InnerText == strMoveCol)
                                {
                                    elem.RemoveChild(child);
                                    elem.InsertBefore(child, elem.ChildNodes[0]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Any other target index is a 1-based position to insert after, taken
                            // before the moving column is removed. Example with columns A B C D,
                            // moving A with index 3: the target is C; removing A leaves B C D;
                            // inserting after C gives B C A D.
                            XmlNode elemTarget = elem.ChildNodes[int.Parse(strTargetIndex) - 1];
                            foreach (XmlElement child in elem.ChildNodes)
                            {
                                if (child.InnerText == strMoveCol)
                                {
                                    // Moving a column onto itself leaves the order unchanged.
                                    // Without this check, the column would be removed and then
                                    // InsertAfter would be asked to use a node that is no longer a
                                    // child as its reference.
                                    if (elemTarget == child) break;
                                    elem.RemoveChild(child);
                                    elem.InsertAfter(child, elemTarget);
                                    break;
                                }
                            }
                        }
                        textMoveColH.Text = "";
                    }
                    break;
                }
            }
        }
        if (bSave)
        {
            // Saves the edited layout as InnerXml under "selectenduser" for the current user,
            // replacing what was stored.
            FormDesignerDA.SaveUserRessetForm("selectenduser", Session["User"].ToString(), xmlResSetForm.InnerXml);
        }
    }
    /// <summary>
    /// 主体函数: 创建控规
    /// </summary>
    private void LoadCtrl()
    {
        // Walks the form's root children in document order and adds one absolutely positioned
        // control per element, using the top and left attributes in px. The tests run in a fixed
        // order: label, readonlyfield, hyperlink, field (with fieldc as a sub-case), image, sys_b,
        // sys_. Because "sys_b" is tested before "sys_", buttons never fall into the system-field
        // branch. IDs are a prefix plus the element name ("dd", "datepicker", "text", "lb", "hl"),
        // which is how GetUserInput finds them again. Only the element whose tabindex is exactly
        // "1" receives focus.
        Control phCtl = phCtrls;
		// The placeholder is emptied first, so a second call in the same request does not add
		// controls with duplicate IDs.
		phCtrls.Controls.Clear();
        StringBuilder strCss = new StringBuilder("<style type=\"text/css\">");

        DataSet dsColInfo;
        // When the column list cannot be loaded, the message is shown and nothing is built.
        // StyleArea is then left as it was, because the return comes before the CSS is written.
        if (htCols == null || htColSize == null)
        {
            dsColInfo = DataDesignDA.GetTblCol("euser");
            if (dsColInfo == null || dsColInfo.Tables.Count <= 0)
            {
                ShowMsg("Cannot load 'euser' table");
                return;
            }
            htCols = new Hashtable();
            htColSize = new Hashtable();
            foreach (DataRow row in dsColInfo.Tables[0].Rows)
            {
                // Hashtable.Add throws on a key that is already present, so a column name returned
                // twice stops the load with an exception.
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // Looked up for every element, labels included. It is "" whenever ds has no row or
            // lacks the column.
            string eValue = GetValue(child.InnerText);
            //-----LABEL
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label"))
            {
                // Labels get no ID, so GetUserInput can never read them back; their text is the
                // InnerText passed through LayUtil.RplTm.
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, child.InnerText);
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                // The size attribute is a bare number with "px" appended, so "12" becomes a 12px
                // font. The same pattern is used for every control below.
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px"); ;
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }
                phCtl.Controls.Add(lb);
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                continue;
            }
            //-----READONLY FIELD
            if ((child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield"))
            {
                // Read-only fields show the record value from eValue rather than the InnerText.
                // Their "lb" ID is not one that GetUserInput looks up.
                Label lb = new Label();
                lb.Text = eValue;
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px"); ;
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                phCtl.Controls.Add(lb);
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                continue;
            }
            //-----HYPERLINK
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink"))
            {
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                // The URL attribute is passed through LayUtil.RplDataVal together with the ds row
                // before it is used as the link target.
                hl.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), ds);
                // A non-empty image attribute makes this an image link with a tooltip; otherwise
                // it is a text link with font settings. Position and ID are set in either case.
                if (child.GetAttribute("image")!="")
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
                phCtl.Controls.Add(hl);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
                continue;
            }
            //-----FIELD
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field"))
            {
                //DropDown
                if ((child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc"))
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    dd.ID = "dd" + child.Name;

                    // The tab index is applied only when the attribute passes LayUtil.IsNumeric;
                    // otherwise the control keeps its default.
                    if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    string strDDWidth = child.GetAttribute("width");
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strDDWidth))
                    {
                        strDDWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strDDWidth + "px");
                    // Font CSS for each drop-down is collected in strCss and written once into
                    // StyleArea at the end of the method.
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // The z-index is 20000 minus the top offset, so a drop-down higher on the form
                    // stacks above the ones below it and its open list covers them. Example: top
                    // 120 gives 19880 and top 300 gives 19700; a non-numeric top keeps 20000.
                    string strDDZIndex="20000";
                    string strTop = child.GetAttribute("top");
                    int iTop=0;
                    if (Int32.TryParse(strTop,out iTop))
                    {
                        strDDZIndex=(20000-iTop).ToString();
                    }
                    dd.Style["Z-Index"] = strDDZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDownList;
                    bool bEmpty = false;
                    // bEmpty is true unless the field is marked userreq="true".
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }
                    SetDropDown(dd, child.GetAttribute("values"), bEmpty);
                    // A non-empty record value overrides whatever selection SetDropDown made.
                    if (eValue != "")
                    {
                        dd.SelectedValue = eValue;
                    }
                    phCtl.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                //HTML
                else if (child.GetAttribute("htmleditor") == "true")
                {
                    // The editor itself is made by LayUtil.CreateHTMLEditor. Position is put on a
                    // wrapping div rather than on the editor, and the div gets no ID.
                    Telerik.Web.UI.RadEditor htmlEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                    htmlEditor.Content = eValue;
                    HtmlGenericControl divHTMLEdit = new HtmlGenericControl("div");
                    divHTMLEdit.Style["Top"] = child.GetAttribute("top") + "px";
                    divHTMLEdit.Style["Left"] = child.GetAttribute("left") + "px";
                    divHTMLEdit.Style["Position"] = "absolute";
                    divHTMLEdit.Controls.Add(htmlEditor);
                    phCtl.Controls.Add(divHTMLEdit);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        htmlEditor.Focus();
                    }
                }
                //DATE
                else if (htCols[child.InnerText] != null && htCols[child.InnerText].ToString() == "DateTime")
                {
                    string strDateWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strDateWidth))
                    {
                        strDateWidth = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker dpicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    dpicker.Width = new Unit(strDateWidth + "px");
                    dpicker.ID = "datepicker" + child.Name;
                    // A nullable picker can be left empty; its Text is then "", and GetResultData
                    // adds no condition for that field.
                    dpicker.Nullable = true;
                    // "g" is the .NET general short date and short time pattern, used for both
                    // display and editing.
                    dpicker.DisplayModeFormat = "g";
                    dpicker.EditModeFormat = "g";
                    dpicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
                    dpicker.Font.Name = child.GetAttribute("font-family");
                    dpicker.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dpicker.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    dpicker.Style["Top"] = child.GetAttribute("top") + "px";
                    dpicker.Style["Left"] = child.GetAttribute("left") + "px";
                    dpicker.Style["Position"] = "absolute";
                    dpicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    phCtl.Controls.Add(dpicker);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dpicker.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dpicker.Focus();
                    }
                    
                    //Range
                    //Range type 1 - 2 side by side field
                    if (child.GetAttribute("range") == "1")
                    {
                        Label lb = new Label();
                        lb.Text = "---";
                        lb.ID = "lb" + child.Name;
                        lb.Width = new Unit("15px");
                        lb.Style["Top"] = child.GetAttribute("top") + "px";
                        lb.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strDateWidth)+15).ToString() + "px";
                        lb.Style["Position"] = "absolute";
                        lb.Font.Name = child.GetAttribute("font-family");
                        lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        Infragistics.Web.UI.EditorControls.WebDatePicker dpickerTo = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        dpickerTo.Width = new Unit(strDateWidth + "px");
                        // The "to" ID is the first picker's ID with "to" appended;
                        // GetUserInputRangeTo looks it up by exactly this name.
                        dpickerTo.ID = "datepicker" + child.Name + "to";
                        dpickerTo.Nullable = true;
                        dpickerTo.DisplayModeFormat = "g";
                        dpickerTo.EditModeFormat = "g";
                        dpickerTo.Font.Name = child.GetAttribute("font-family");
                        dpickerTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dpickerTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dpickerTo.Style["Top"] = child.GetAttribute("top") + "px";
                        dpickerTo.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strDateWidth)+45).ToString() + "px";
                        dpickerTo.Style["Position"] = "absolute";
                        dpickerTo.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        phCtl.Controls.Add(dpickerTo);
                        phCtl.Controls.Add(lb);
                    }
                    //Range type 2 - below or above field
                    else if (child.GetAttribute("range") == "2")
                    {
                        Infragistics.Web.UI.EditorControls.WebDatePicker dpickerTo = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        dpickerTo.Width = new Unit(strDateWidth + "px");
                        dpickerTo.ID = "datepicker" + child.Name + "to";
                        dpickerTo.Nullable = true;
                        dpickerTo.DisplayModeFormat = "g";
                        dpickerTo.EditModeFormat = "g";
                        dpickerTo.Font.Name = child.GetAttribute("font-family");
                        dpickerTo.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dpickerTo.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dpickerTo.Style["Top"] = (int.Parse(child.GetAttribute("top")) + 25).ToString() + "px";
                        dpickerTo.Style["Left"] = child.GetAttribute("left") + "px";
                        dpickerTo.Style["Position"] = "absolute";
                        dpickerTo.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        phCtl.Controls.Add(dpickerTo);
                    }
                    
                }
                else//Text
                {
                    // A plain text box, read back by GetUserInput under the "text" ID.
                    TextBox txtbox = new TextBox();
                    txtbox.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtbox.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    txtbox.Style["Top"] = child.GetAttribute("top") + "px";
                    txtbox.Style["Left"] = child.GetAttribute("left") + "px";
                    txtbox.Style["Position"] = "absolute";
                    txtbox.Font.Name = child.GetAttribute("font-family");
                    txtbox.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtbox.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    string strTextWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strTextWidth))
                    {
                        strTextWidth = LayUtil.TextDefWidth;
                    }
                    txtbox.Width = new Unit(strTextWidth + "px");
                    string strTextHeight = child.GetAttribute("height");
                    // A numeric height makes the box multi-line, with height counted in rows of
                    // 16px. Example: "3" gives 48px. The sys_ branch below uses the height as raw
                    // pixels instead.
                    if (LayUtil.IsNumeric(strTextHeight))
                    {
                        txtbox.TextMode = TextBoxMode.MultiLine;
                        txtbox.Height = new Unit((int.Parse(strTextHeight) * 16).ToString() + "px");
                    }
                    txtbox.Text = eValue;

                    phCtl.Controls.Add(txtbox);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtbox.Focus();
                    }
                }
                continue;
            }
            //-----IMAGE
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image"))
            {
                // The InnerText is the image source. Width and height are set only when numeric,
                // so otherwise the image keeps its natural size.
                HtmlImage htmlImage = new HtmlImage();
                htmlImage.Src = child.InnerText;
                htmlImage.Border = 0;
                htmlImage.Style["Cursor"] = "auto !important";
                htmlImage.Style["Top"] = child.GetAttribute("top") + "px";
                htmlImage.Style["Left"] = child.GetAttribute("left") + "px";
                htmlImage.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    htmlImage.Width = int.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    htmlImage.Height = int.Parse(child.GetAttribute("height"));
                }
                phCtl.Controls.Add(htmlImage);
                if (child.GetAttribute("tabindex") == "1")
                {
                    htmlImage.Focus();
                }
                continue;
            }
            //-----BUTTON
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b"))
            {
                // Every visible "sys_b" element becomes an image button wired to
                // sys_button1_Click, whatever its number. A hidden one adds no control at all.
                if (LayUtil.GetAttribute(child, "hide") != "true")
                {
                    ImageButton imgbutton = new ImageButton();
                    imgbutton.ImageUrl = child.GetAttribute("image");
                    // The handler is attached anew each time the controls are rebuilt. This is why
                    // MyInit must run on postbacks for the click to fire.
                    imgbutton.Click += new ImageClickEventHandler(sys_button1_Click);
                    imgbutton.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbutton.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbutton.Style["cursor"] = "hand";
                    imgbutton.Style["Top"] = child.GetAttribute("top") + "px";
                    imgbutton.Style["Left"] = child.GetAttribute("left") + "px";
                    imgbutton.Style["Position"] = "absolute";
                    phCtl.Controls.Add(imgbutton);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgbutton.Focus();
                    }
                }
                continue;
            }
            //-----SYSTEM
            if ((child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                // System fields have no DateTime branch. The two login settings become fixed
                // Off/On drop-downs, htmleditor="true" gives an editor, and anything else gives a
                // text box.
                if (child.InnerText == "sys_ntlmlogin")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    dd.ID = "dd" + child.Name;

                    if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    string strDDWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strDDWidth))
                    {
                        strDDWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strDDWidth + "px");
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strDDZIndex="20000";
                    string strTop = child.GetAttribute("top");
                    int iTop=0;
                    if (Int32.TryParse(strTop,out iTop))
                    {
                        strDDZIndex=(20000-iTop).ToString();
                    }
                    dd.Style["Z-Index"] = strDDZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // The items are fixed: a blank (value ""), "Off" with value "0", and "On" with
                    // value "1". The record value is then selected even when it is "", which picks
                    // the blank item.
                    Infragistics.Web.UI.ListControls.DropDownItem di = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
                    dd.Items.Add(di);
                    di = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");
                    dd.Items.Add(di);
                    di = new Infragistics.Web.UI.ListControls.DropDownItem("On", "1");
                    dd.Items.Add(di);
                    dd.SelectedValue = eValue;
                    phCtl.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (child.InnerText == "sys_autologin")
                {
                    // Built the same way as the sys_ntlmlogin drop-down. GetUserInput reads both
                    // through the same "dd" ID pattern.
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    dd.ID = "dd" + child.Name;

                    if(LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    string strDDWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strDDWidth))
                    {
                        strDDWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strDDWidth + "px");
                    strCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strDDZIndex="20000";
                    string strTop = child.GetAttribute("top");
                    int iTop=0;
                    if (Int32.TryParse(strTop,out iTop))
                    {
                        strDDZIndex=(20000-iTop).ToString();
                    }
                    dd.Style["Z-Index"] = strDDZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    Infragistics.Web.UI.ListControls.DropDownItem di = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
                    dd.Items.Add(di);
                    di = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");
                    dd.Items.Add(di);
                    di = new Infragistics.Web.UI.ListControls.DropDownItem("On", "1");
                    dd.Items.Add(di);
                    dd.SelectedValue = eValue;
                    phCtl.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (child.GetAttribute("htmleditor") == "true")
                {
                    Telerik.Web.UI.RadEditor htmlEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                    htmlEditor.Content = eValue;
                    HtmlGenericControl divHTMLEdit = new HtmlGenericControl("div");
                    divHTMLEdit.Style["Top"] = child.GetAttribute("top") + "px";
                    divHTMLEdit.Style["Left"] = child.GetAttribute("left") + "px";
                    divHTMLEdit.Style["Position"] = "absolute";
                    divHTMLEdit.Controls.Add(htmlEditor);
                    phCtl.Controls.Add(divHTMLEdit);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        htmlEditor.Focus();
                    }
                }
                //Text
                else
                {
                    TextBox txtbox = new TextBox();
                    txtbox.Text = eValue;
                    txtbox.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        txtbox.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }
                    string strTextWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strTextWidth))
                    {
                        strTextWidth = LayUtil.TextDefWidth;
                    }
                    txtbox.Width = new Unit(strTextWidth + "px");
                    txtbox.Style["Top"] = child.GetAttribute("top") + "px";
                    txtbox.Style["Left"] = child.GetAttribute("left") + "px";
                    txtbox.Style["Position"] = "absolute";
                    txtbox.Font.Name = child.GetAttribute("font-family");
                    txtbox.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtbox.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    string strTextHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strTextHeight))
                    {
                        txtbox.TextMode = TextBoxMode.MultiLine;
                        // Here the height is used directly as pixels, so "60" gives 60px, unlike
                        // the row-based height in the field branch.
                        txtbox.Height = new Unit(strTextHeight + "px");
                    }
                    phCtl.Controls.Add(txtbox);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        txtbox.Focus();
                    }
                }   
            }
        }
        strCss.AppendLine("</style>");
        // Replaces StyleArea's content with this request's drop-down CSS, including the closing
        // tag.
        StyleArea.InnerHtml = strCss.ToString();
    }

    /// <summary>
    /// Picks the SQL from one of three sources, in this priority: the SQL stored in
    /// Session["EUserSrchSql"] when searchsql is set; a prefix match on the supplied user name; or
    /// a WHERE clause built from the form inputs. Every path then gets the optional site
    /// restriction and a default ORDER BY before LayUtilDA.GetDSCMD runs the command. It returns
    /// null only when the column list cannot be loaded.
    /// </summary>
    private DataSet GetResultData()
    {
        SqlCommand comm = new SqlCommand();
        comm.CommandText = "";
        comm.CommandType = CommandType.Text;
        SqlParameter param;
        string strSql = "";
        // searchsql only flags a search whose SQL the session holds, as the other search pages' searchsql=true does.
        if (ViewState["searchsql"] != null && ViewState["searchsql"].ToString() != "" && Session["EUserSrchSql"] != null)
        {
            // The stored SQL is used as it is, with no parameters of its own; only the site
            // restriction below may add one.
            strSql = Session["EUserSrchSql"].ToString();
        }
        else if (ViewState["suppliedeuser"].ToString() != "")
        {
            // The supplied name is matched as a prefix: "smi" becomes the parameter "smi%".
            // Records with sys_disabled null, 0 or 1 all qualify.
            strSql = "select * from euser WHERE (sys_disabled is null or sys_disabled = 0 or sys_disabled = 1) AND sys_eusername like @sys_eusername";
            param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = ViewState["suppliedeuser"].ToString() + "%";
            comm.Parameters.Add(param);
        }
        else
        {

            DataSet dsColInfo;
            if (htCols == null || htColSize == null)
            {
                dsColInfo = DataDesignDA.GetTblCol("euser");
                if (dsColInfo == null || dsColInfo.Tables.Count <= 0)
                {
                    ShowMsg("Cannot load 'euser' table");
                    return null;
                }
                htCols = new Hashtable();
                htColSize = new Hashtable();
                foreach (DataRow row in dsColInfo.Tables[0].Rows)
                {
                    htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                    htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
                }
            }
            // With source "requestuser", records with sys_disabled = 1 are excluded. Any other
            // source, or none, also lets them in.
            if(ViewState["source"] == null || ViewState["source"].ToString() != "requestuser")
            {
                strSql = "select * from euser WHERE (sys_disabled is null or sys_disabled = 0 or sys_disabled = 1) ";
            }
            else
            {
                strSql = "select * from euser WHERE (sys_disabled is null or sys_disabled = 0) ";
            }
            // Only elements whose InnerText is a known euser column add conditions, so labels,
            // images and buttons drop out here. Each condition is joined with AND and its
            // parameter is named "@" plus the element Name, so element names must be unique and
            // valid as parameter names.
            foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
            {
                if (htCols[child.InnerText] != null)
                {
                    if (htCols[child.InnerText].ToString() == "DateTime")
                    {
                        // For a range field, a from value alone gives column >= @name and a to
                        // value alone gives column <= @name. Both give an inclusive BETWEEN @name
                        // AND @nameto. Neither adds nothing. The picker text is turned into a
                        // DateTime with DateTime.Parse.
                        if (child.GetAttribute("range") == "1" || child.GetAttribute("range") == "2")
                        {
                            string val1, val2;
                            val1 = GetUserInput(child);
                            val2 = GetUserInputRangeTo(child);
                            if (val1 != "" || val2 != "")
                            {
                                strSql += " AND ";
                                if (val1 != "" && val2 == "")
                                {
                                    strSql += child.InnerText + ">=@" + child.Name;
                                    param = new SqlParameter();
                                    param.ParameterName = "@" + child.Name;
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(val1);
                                    comm.Parameters.Add(param);
                                }
                                else if (val1 == "" && val2 != "")
                                {
                                    // In the to-only case the bound still uses the parameter
                                    // @name, not @nameto.
                                    strSql += child.InnerText + "<=@" + child.Name;
                                    param = new SqlParameter();
                                    param.ParameterName = "@" + child.Name;
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(val2);
                                    comm.Parameters.Add(param);
                                }
                                else if (val1 != "" && val2 != "")
                                {
                                    strSql += child.InnerText + " BETWEEN @" + child.Name + " AND @" + child.Name + "to";

                                    param = new SqlParameter();
                                    param.ParameterName = "@" + child.Name;
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(val1);
                                    comm.Parameters.Add(param);

                                    param = new SqlParameter();
                                    param.ParameterName = "@" + child.Name + "to";
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(val2);
                                    comm.Parameters.Add(param);
                                }
                            }
                        }
                        else
                        {
                            // A single date matches the whole day. The lower bound is midnight of
                            // the entered date and the upper bound is 23:59:59 of that date, so
                            // any time part of the input is dropped. Both bounds are round-tripped
                            // through strings and DateTime.Parse in the current culture.
                            string strVal = GetUserInput(child);
                            if (strVal != "")
                            {
                                DateTime dt = DateTime.Parse(strVal);

                                strSql += " AND ";
                                strSql += child.InnerText + " BETWEEN @" + child.Name + " AND @" + child.Name + "to";

                                param = new SqlParameter();
                                param.ParameterName = "@" + child.Name;
                                param.Direction = ParameterDirection.Input;
                                param.Value = DateTime.Parse(dt.Date.ToString());
                                comm.Parameters.Add(param);

                                param = new SqlParameter();
                                param.ParameterName = "@" + child.Name + "to";
                                param.Direction = ParameterDirection.Input;
                                param.Value = DateTime.Parse(dt.ToShortDateString() + " 23:59:59");
                                comm.Parameters.Add(param);
                            }
                        }
                    }
                    else
                    {
                        // Text columns use LIKE. An input longer than two characters matches
                        // anywhere ("abc" becomes "%abc%"), and one or two characters match only
                        // the start ("ab" becomes "ab%"). Every other column type compares for
                        // equality with the raw string.
                        string strVal = GetUserInput(child);
                        if (strVal != "")
                        {
                            strSql += " AND ";
                            if (htCols[child.InnerText] != null)
                            {
                                if (htCols[child.InnerText].ToString() == "Text")
                                {
                                    strSql += child.InnerText + " like @" + child.Name;
                                    param = new SqlParameter();
                                    param.ParameterName = "@" + child.Name;
                                    param.Direction = ParameterDirection.Input;
                                    if (strVal.Length > 2)
                                    {
                                        param.Value = "%" + strVal + "%";
                                    }
                                    else
                                    {
                                        param.Value = strVal + "%";
                                    }
                                }
                                else
                                {
                                    strSql += child.InnerText + "=@" + child.Name;
                                    param = new SqlParameter();
                                    param.ParameterName = "@" + child.Name;
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = strVal;
                                }
                                comm.Parameters.Add(param);
                            }
                        }
                    }
                }
            }
        }
        
        {
            // Applies to all three SQL sources. The site condition is added only when the current
            // user's row has sys_euseraccesssite equal to "1".
            DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0 && dsUser.Tables[0].Rows[0]["sys_euseraccesssite"].ToString() == "1")
            {
                string strSiteCond = " AND euser.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@sys_username)";
                // When the SQL already holds ORDER BY, the condition is inserted just before it,
                // with its leading space dropped by Substring(1) and a trailing space added. "...
                // WHERE x ORDER BY y" thus becomes "... WHERE x AND euser.sys_siteid IN (...)
                // ORDER BY y". The IndexOf match is case-sensitive.
                int iOrderBy = strSql.IndexOf("ORDER BY");
                if (iOrderBy != -1)
                {
                    strSql = strSql.Insert(iOrderBy, strSiteCond.Substring(1) + " ");
                }
                else
                {
                    strSql += strSiteCond;
                }
                param = new SqlParameter();
                param.ParameterName = "@sys_username";
                param.Direction = ParameterDirection.Input;
                param.Value = Session["User"].ToString();
                comm.Parameters.Add(param);
            }

            if (strSql.IndexOf("ORDER BY") == -1)//must be -1, because saved sql may contain ORDER BY
            {
                strSql += " ORDER BY sys_eusername;";
            }
            comm.CommandText = strSql;
            return LayUtilDA.GetDSCMD(comm);
        }
    }

    private void dg_InitializeRow(Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }
    /// <summary>
    /// Shows a text in the centred message dialog. Callers return right after calling it, so one
    /// message is shown per failure; a later call in the same request would overwrite the text.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Returns the text of the range "to" picker, or "" when no such picker exists, as for date
    /// fields without a range attribute.
    /// </summary>
    private string GetUserInputRangeTo(System.Xml.XmlElement child)
    {
        string strVal = "";
        Control phCtl = phCtrls;
        Infragistics.Web.UI.EditorControls.WebDatePicker dd = (Infragistics.Web.UI.EditorControls.WebDatePicker)phCtl.FindControl("datepicker" + child.Name + "to");
        if (dd != null)
        {
            strVal = dd.Text;
        }
        return strVal;
    }
    /// <summary>
    /// Returns the posted value of an element's control by repeating LoadCtrl's branch order and ID
    /// prefixes. It gives "" for element kinds it does not read (labels, images, hyperlinks,
    /// buttons) and whenever the control is not found. It therefore relies on LoadCtrl having built
    /// the controls earlier in the same request.
    /// </summary>
    private string GetUserInput(System.Xml.XmlElement child)
    {
        if (htCols == null || htColSize == null)
        {
            DataSet dsColInfo = DataDesignDA.GetTblCol("euser");
            if (dsColInfo == null || dsColInfo.Tables.Count <= 0)
            {
                ShowMsg("Cannot load 'euser' table");
                // When the column list cannot be loaded, the message is shown and "" is returned.
                // Callers then see an empty input and skip the field.
                return "";
            }
            htCols = new Hashtable();
            htColSize = new Hashtable();
            foreach (DataRow row in dsColInfo.Tables[0].Rows)
            {
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }

        string strVal = "";
        {


            Control phCtl = phCtrls;
            {
                //-----FIELD
                if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field"))
                {
                    //DropDown
                    if ((child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc"))
                    {
                        Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)phCtl.FindControl("dd" + child.Name);
                        if (dd != null)
                        {
                            strVal = dd.SelectedValue;
                        }
                    }
                    //HTML
                    else if (child.GetAttribute("htmleditor") == "true")
                    {
                        // The lookup depends on the editor carrying the ID "html" plus the element
                        // name. LoadCtrl assigns no ID to the editor itself.
                        Telerik.Web.UI.RadEditor html = (Telerik.Web.UI.RadEditor)phCtl.FindControl("html" + child.Name);
                        if (html != null)
                        {
                            strVal = html.Content;
                        }
                    }
                    //DATE
                    else if (htCols[child.InnerText] != null && htCols[child.InnerText].ToString() == "DateTime")
                    {
                        // Returns the picker's Text rather than a date value. GetResultData parses
                        // it later with DateTime.Parse.
                        Infragistics.Web.UI.EditorControls.WebDatePicker dd = (Infragistics.Web.UI.EditorControls.WebDatePicker)phCtl.FindControl("datepicker" + child.Name);
                        if (dd != null)
                        {
                            strVal = dd.Text;
                        }
                    }
                    //Text
                    else
                    {
                        TextBox txtBox = (TextBox)phCtl.FindControl("text" + child.Name);
                        if (txtBox != null)
                        {
                            strVal = txtBox.Text;
                        }
                    }
                }
                //-----SYSTEM
                else if ((child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    if (child.InnerText == "sys_ntlmlogin" || child.InnerText == "sys_autologin")
                    {
                        Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)phCtl.FindControl("dd" + child.Name);
                        if (dd != null)
                        {
                            strVal = dd.SelectedValue;
                        }
                    }
                    else if (child.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor html = (Telerik.Web.UI.RadEditor)phCtl.FindControl("html" + child.Name);
                        if (html != null)
                        {
                            strVal = html.Content;
                        }
                    }
                    //Text
                    else
                    {
                        TextBox txtBox = (TextBox)phCtl.FindControl("text" + child.Name);
                        if (txtBox != null)
                        {
                            strVal = txtBox.Text;
                        }
                    }
                }
            }
        }
        return strVal;
    }

    /// <summary>
    /// Checks each field element that names a known euser column and stops at the first problem,
    /// showing its message and returning false. Integer values must be numeric and fit in
    /// -32768..32767, Decimal values must be numeric, Text values must not exceed the column size,
    /// and DateTime values are not checked. After the type checks, userreq="true" demands a
    /// non-empty value. The prefix tests here are case-sensitive, unlike LoadCtrl's lower-cased
    /// ones.
    /// </summary>
    private bool CheckUserInput()
    {
        string tableName = "euser";
        DataSet dsColInfo;
        if (htCols == null || htColSize == null)
        {
            dsColInfo = DataDesignDA.GetTblCol(tableName);
            if (dsColInfo == null || dsColInfo.Tables.Count <= 0)
            {
                ShowMsg("Cannot load '" + tableName + "' table");
                return false;
            }
            htCols = new Hashtable();
            htColSize = new Hashtable();
            foreach (DataRow row in dsColInfo.Tables[0].Rows)
            {
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            {
                // The message names the field by its caption attribute when present, otherwise by
                // the column name.
                string strCaption = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;
                
                if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                    (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
                {
                    if (htCols[child.InnerText] != null)
                    {
                        string val = GetUserInput(child);
                        string type = htCols[child.InnerText].ToString();
                        if (type == "Integer")
                        {
                            // Empty values skip the type check, and sys_field1 is exempt from the
                            // Integer check entirely.
                            if ((val != "") && child.Name != "sys_field1")
                            {
                                if (!LayUtil.IsNumeric(val))
                                {
                                    ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                                    return false;
                                }
                                else
                                {
                                    int i;
                                    // A numeric value outside the 16-bit range is rejected.
                                    // Example: 40000 passes the numeric test but fails here with
                                    // the range message.
                                    if (!int.TryParse(val, out i) || (i > 32767) || (i < -32768))
                                    {
                                        ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \"" + strCaption + "\" field.");
                                        return false;
                                    }
                                }
                            }
                        }
                        else if (type == "Decimal")
                        {
                            if ((val != "") && (!LayUtil.IsNumeric(val)))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                        else if (type != "DateTime")
                        {
                            if (type == "Text")
                            {
                                string strSize = "";
                                if (htColSize[child.InnerText] != null)
                                {
                                    strSize = htColSize[child.InnerText].ToString();
                                }
                                // The length limit applies only when the column size is numeric.
                                // Example: with size 50, a 51-character value is rejected.
                                if ((strSize != "") && (LayUtil.IsNumeric(strSize)) && (val.Length > int.Parse(strSize)))
                                {
                                    ShowMsg("You can only enter a maximum of " + strSize + " characters in the \"" + strCaption + "\" field.");
                                    return false;
                                }
                            }
                        }
                        // The required check comes last, so an empty required field passes the
                        // type checks above and is rejected here.
                        if (child.GetAttribute("userreq") == "true" && val == "")
                        {
                            ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Validates, runs the query, stores the DataSet (null if the column list failed to load) in
    /// Session["SrchEUser"], and redirects to UGEUser.aspx. The local ds hides the page field of
    /// the same name, which is left unchanged.
    /// </summary>
    protected void sys_button1_Click(Object sender, ImageClickEventArgs e)
    {
        if (!CheckUserInput())
        {
            return;
        }
        DataSet ds = GetResultData();
        Session["SrchEUser"] = ds;
        Response.Redirect("UGEUser.aspx?com=0&dept=0&srch=true");
    }
    /// <summary>
    /// Fills a drop-down from LibComboDA.GetSubItemList. A blank item is added first, then each
    /// row's listitem is used as both text and value. Any row with a non-empty isdefault selects
    /// its item, so when several rows are marked, the last one wins.
    /// </summary>
    private void SetDropDown(Infragistics.Web.UI.ListControls.WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet dsList = LibComboDA.GetSubItemList(strList);
        Infragistics.Web.UI.ListControls.DropDownItem diEmpty = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(diEmpty);
        if (dsList != null && dsList.Tables.Count > 0)
        {
            foreach (DataRow row in dsList.Tables[0].Rows)
            {
                Infragistics.Web.UI.ListControls.DropDownItem di = new Infragistics.Web.UI.ListControls.DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(di);
                if (row["isdefault"].ToString() != "")
                {
                    dd.SelectedValue = row["listitem"].ToString();
                }
            }
            dd.SelectedValue = strList;
        }
    }
    
    /// <summary>
    /// Returns a column of the first row of ds as a string, or "" when ds is null, has no table or
    /// no rows. The catch also turns a lookup that throws, such as an unknown column name, into "".
    /// </summary>
    public string GetValue(string strField)
    {
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        try
        {
            return ds.Tables[0].Rows[0][strField].ToString();
        }
        catch (Exception)
        {
            return "";
        }
    }
}
