/*
 * Builds and saves an edit form for one scheduled task template row in requesttypeactions, with
 * its layout taken from the stored "action" form XML. On every request MyInit loads the layout,
 * then the stored row into dsOldValue, then the table's column types and sizes, and then LoadCtrl
 * creates one absolutely positioned control per layout element inside phCtrls and writes a client
 * script of control ids into txtArray. Save (sys_button1) validates with CheckInput, builds an
 * INSERT or UPDATE from the same elements through GetUserInput, and returns to
 * SchedulingTaskList.aspx with the schedule id. Cancel returns without saving. The action id and
 * the schedule id are read from the query string on first load and kept in view state afterwards.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Apart from view state and posted values, the page fields below are rebuilt from scratch on every
/// request by MyInit and LoadCtrl.
/// </summary>
public class SchedulingTaskInfo : System.Web.UI.Page
{
    /// <summary>
    /// Receives the generated script that declares arrCtrlID, arrClientID, arrCtrlType, arrCtrlSize
    /// and ctrlno.
    /// </summary>
    protected Literal txtArray;
    protected ScriptManager ScriptManager1;
    /// <summary>
    /// Holds every dynamic control. The input readers find controls here by the IDs that LoadCtrl
    /// assigns.
    /// </summary>
    protected PlaceHolder phCtrls;
    protected Label lbMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected TextBox textChgAllowed;
    protected TextBox sys_eusernameH;
    protected TextBox sys_asset_locationH;
    /// <summary>
    /// The hidden boxes ending in H hold the linked request, problem, change, action type and user
    /// values. LoadCtrl fills them on first load only, and GetUserInput reads them back when
    /// saving.
    /// </summary>
    protected TextBox sys_usernameH;
    protected TextBox sys_actiontype_idH;
    protected TextBox sys_request_idH;
    protected TextBox sys_problem_idH;
    protected TextBox sys_change_idH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    /// <summary>
    /// Receives the style block of dropdown font rules collected in LoadCtrl.
    /// </summary>
    protected HtmlGenericControl StyleArea;
    protected HtmlForm form1;

    public string strBackImg = "";
    /// <summary>
    /// CheckInput sets this to the action id text on the form. For a new action it is the
    /// placeholder text from GetValue.
    /// </summary>
    public string strNewPK = "";
    public bool bAllowChange = true;

    public SchedulingTaskInfo()
    {
    }

    /// <summary>
    /// Exposes the current request's profile typed as DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Exposes the running application object typed as the site's global class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    private void Page_Init()
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before MyInit, which reads Session["User"] through GetValue and
        // UserReadOnly.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // The ids are read only on first load. Later postbacks keep the ids from the first URL
            // through view state.
            SaveQueryStr();

            // The message dialog starts hidden. ShowMsg opens it by setting the state to Normal.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            LayUtil.SetFont(dialogMsg, Application);
        }
        // The dynamic controls are rebuilt on every request, including postbacks. Without this,
        // posted values, view state and the button Click handlers would not attach to any control.
        MyInit();
    }

    /// <summary>
    /// Copies both ids into view state, where MyInit, LoadVal, SetDropDown, GetInsCmd, GetUpdCmd,
    /// SaveData and NavBack read them. MyInit calls ToString on the stored action id, so a value
    /// must be stored here.
    /// </summary>
    private void SaveQueryStr()
    {
        ViewState["sys_action_id"] = LayUtil.GetQueryString(Request, "sys_action_id");
        ViewState["sys_schedule_id"] = LayUtil.GetQueryString(Request, "sys_schedule_id");
    }

    private void MyInit()
    {
        string strPK = ViewState["sys_action_id"].ToString();

        string strFormXML = "";

        // The layout comes from the form profile named "action". Only the XML in the first
        // returned row is used.
        DataSet dsFormProfile = FormDesignerDA.LoadFormXML("action");
        if (dsFormProfile != null && dsFormProfile.Tables.Count > 0 && dsFormProfile.Tables[0].Rows.Count > 0)
        {
            strFormXML = dsFormProfile.Tables[0].Rows[0]["sys_formprofile_xml"].ToString();

            // xmlForm is created only when a profile row exists. LoadVal and LoadCtrl both read
            // its DocumentElement, and LoadCtrl does not test it for null.
            xmlForm = new XmlDocument();
            // An empty layout string leaves the document without a root element. LoadVal then
            // returns without loading any values.
            if( strFormXML !="" )
            {
                xmlForm.LoadXml(strFormXML);
            }
        }
        else
        {
            // The failure is logged before the response is ended below.
            LayUtil.LogInfo(LayUtil.LogType.Error,"Couldn't load action form","DataSet doesn't contain data",DateTime.Now);
            // Without a form layout, the page cannot build anything, so the response ends here.
            Response.End();
        }

        // The stored row must be loaded before LoadCtrl, because GetValue reads dsOldValue to give
        // each control its starting value.
        if (ViewState["sys_action_id"].ToString() != "")
        {
            //update
            LoadVal();
        }

        // Column types and sizes are read from requesttypeactions. The field-type checks in
        // LoadCtrl, GetUserInput and the save commands instead ask DataDesignDA about the "action"
        // table.
        string strTable = "requesttypeactions";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        // The column types and sizes must be collected before LoadCtrl runs. LoadCtrl and
        // CheckInput read htColSize and htCols, and several branches call ToString on htColSize
        // entries for the field.
        DataSet dsCols = DataDesignDA.GetTblCol(strTable);
        if (dsCols != null && dsCols.Tables.Count > 0)
        {
            foreach (DataRow row in dsCols.Tables[0].Rows)
            {
                // Hashtable.Add throws on a repeated key, so each ColName may appear only once in
                // the metadata.
                htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
                htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
            }
        }
        // LoadCtrl runs after dsOldValue, htCols and htColSize are ready, because it reads all
        // three.
        LoadCtrl();

        // The font is applied on every request, including postbacks where Page_Load skips its own
        // call.
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Builds a SELECT of all requesttypeactions columns, plus one subquery column per element that
    /// shows a value from another table. It then loads the row for the current id into dsOldValue,
    /// which GetValue reads.
    /// </summary>
    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null)
        {
            return;
        }

        string strTable = "requesttypeactions";
        string strSQL = "SELECT [" + strTable + "].* ";
        string strDisplayTbl, strDisplayKey, strMasterKey;
        // Elements with no displaytable, or with displaytable equal to requesttypeactions, add
        // nothing because their column is already in the star list.
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strDisplayTbl = child.GetAttribute("displaytable");
            strDisplayKey = child.GetAttribute("displaytablelink");
            strMasterKey = child.GetAttribute("mastertablelink");
            if (strDisplayTbl != "" && strDisplayTbl != strTable)
            {
                // For example, displaytable "t", displaytablelink "k", mastertablelink "m" and
                // inner text "c" add ", (SELECT c FROM [t] WHERE [t].k=[requesttypeactions].m) AS
                // c". SQL Server raises an error if such a subquery returns more than one row.
                strSQL += ", (SELECT " + child.InnerText + " FROM [" + strDisplayTbl + "] WHERE [" + strDisplayTbl + "]." + strDisplayKey + "=[" + strTable + "]." + strMasterKey + ") AS " + child.InnerText;
            }
        }
        strSQL += " FROM [" + strTable + "]";

        // Comparing with NULL using "=" matches no rows, so dsOldValue ends up empty and GetValue
        // falls back to the new-record defaults.
        if (ViewState["sys_action_id"] == null || ViewState["sys_action_id"].ToString() == "")
        {
            strSQL += " WHERE sys_action_id = Null";
        }
        else
        {
            // Single quotes in the id are doubled so that the value stays inside the string
            // literal.
            strSQL += " WHERE " + "sys_action_id" + "='" + ViewState["sys_action_id"].ToString().Replace("'", "''") + "'";
        }

        // dsOldValue holds the stored row, or an empty table when the id matched nothing.
        dsOldValue = LayUtilDA.GetDSSQL(strSQL);
    }

    private void SetCtrlAtt(Control ctrl)
    {

    }

    /// <summary>
    /// The form layout. Each child of the root element is one control: its inner text is a column
    /// name, its element name picks the control kind, and its attributes give position, font and
    /// options.
    /// </summary>
    public XmlDocument xmlForm;

    /// <summary>
    /// The stored row being edited. It is empty for a new action, and GetValue then falls back to
    /// defaults.
    /// </summary>
    public DataSet dsOldValue;
    public DataSet dsReqValue;
    public DataSet dsProblemValue;

    /// <summary>
    /// Maps column name to type text from GetTblCol. CheckInput picks its checks from values such
    /// as "Integer", "Decimal" and "Text".
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Maps column name to size text. Many branches of LoadCtrl call ToString on the entry for
    /// their field, so each such field must exist in the table's metadata.
    /// </summary>
    public Hashtable htColSize;
    public Hashtable htStatus;

    /// <summary>
    /// Maps a column name to the first element name that shows it. GetUserInputDate uses it to
    /// rebuild the picker ID for a column.
    /// </summary>
    public Hashtable htChildName;
    public DataSet dsUser;

    private List<SusPeriod> listSus;

    /// <summary>
    /// Walks the layout elements in order and picks a control kind from each element's name.
    /// Labels, read-only fields, hyperlinks and images are display-only. "field" elements become a
    /// list dropdown (fieldc), an HTML editor, a date picker or a textbox. "sys_b" elements become
    /// the Save and Cancel buttons. Other "sys_" elements are built by the column in their inner
    /// text. Most editable controls are also registered in the client arrays at index nLen.
    /// </summary>
    private void LoadCtrl()
    {
        Control ctrlContainer;
        ctrlContainer = this.phCtrls;

        htChildName = new Hashtable();
        // The four script arrays run in parallel: entry i of each one describes the same control.
        sbTxt = new StringBuilder();
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen is reset here because the script is rebuilt on every request.
        nLen = 0;

        // Collects the dropdown font rules. The block is closed and written to StyleArea after the
        // loop.
        StringBuilder strStyle = new StringBuilder("<style type=\"text/css\">");

        string strField;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {

            // Button elements also start with "sys_", so they are registered under their inner
            // text as well. Label, hyperlink and image elements are not registered.
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field") ||
                (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_") )
            {
                // When several elements name the same field, only the first element's name is
                // kept. The lookup helpers find that element's control.
                if (htChildName[child.InnerText] == null)
                {
                    htChildName.Add(child.InnerText, child.Name);
                }
            }

            // GetValue runs for every element, including labels and images. It returns "" when the
            // inner text is not a column of the loaded row.
            strField = GetValue(child.InnerText);
            // The hidden textboxes are filled only on the first request. On a postback they must
            // keep whatever value was posted back, so they are not overwritten with the stored
            // value.
            if (!IsPostBack)
            {
                if (child.InnerText == "sys_request_id")
                {
                    sys_request_idH.Text = strField;
                }
                else if (child.InnerText == "sys_problem_id")
                {
                    sys_problem_idH.Text = strField;
                }
                else if (child.InnerText == "sys_change_id")
                {
                    sys_change_idH.Text = strField;
                }
                else if (child.InnerText == "sys_actiontype_id")
                {
                    sys_actiontype_idH.Text = strField;
                }
                else if (child.InnerText == "sys_username")
                {
                    sys_usernameH.Text = strField;
                }
            }

            // Label elements show their own inner text, not a column value.
            if (child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "label")
            {
                //Label
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, child.InnerText);
                // IDs are the element name behind a kind prefix. Element names must be unique,
                // because two controls with the same ID in phCtrls make ASP.NET fail.
                lb.ID = "lb" + child.Name;
                // top and left are pixel offsets inside the container. They are used as given,
                // with "px" appended.
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                    lb.Font.Bold = true;
                ctrlContainer.Controls.Add(lb);

                // The control whose tabindex is "1" gets the initial focus. If several have it,
                // the last one created keeps the focus.
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (child.Name.Length >= 13 && child.Name.Substring(0,13).ToLower() == "readonlyfield")
            {
                // Read-only fields are shown as labels, so they post nothing back and get no
                // client array entry.
                Label lb = new Label();
                if (child.InnerText == "sys_actionstatus")
                {
                    // The status is shown as text with the same rule as the status dropdown: "1"
                    // means Complete, and anything else means Scheduled.
                    if (strField == "1")
                    {
                        lb.Text = "Complete";
                    }
                    else
                    {
                        lb.Text = "Scheduled";
                    }
                }
                else if (child.InnerText == "sys_action_24mins" || child.InnerText == "sys_action_hdmins")
                {
                    // Minute columns are shown in the duration format chosen in the settings.
                    // CheckDuration accepts the same format.
                    string strStatDisplay = SysDA.GetSettingValue("statsdurationdisplay", Application);

                    // Mins2Time turns the stored minutes into text in the duration format of the
                    // statsdurationdisplay setting.
                    lb.Text = RequestDA.Mins2Time(strField, strStatDisplay);
                }
                else
                {
                    lb.Text = strField;
                }

                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                ctrlContainer.Controls.Add(lb);

                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // Hyperlinks use the url and target attributes as given. With an image attribute
                // they show that image with the imagealt tooltip, and otherwise they show their
                // inner text.
                HyperLink hl = new HyperLink();

                hl.Target = child.GetAttribute("target");
                hl.NavigateUrl = child.GetAttribute("url");
                if (child.GetAttribute("image") != "")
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
                // TabIndex is a short, so the attribute must also fit Int16 or Parse throws.
                if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                {
                    hl.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                }
                hl.Style["Top"] = child.GetAttribute("top") + "px";
                hl.Style["Left"] = child.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ctrlContainer.Controls.Add(hl);

                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "field")
            {
                // "fieldc" elements become list dropdowns whose items come from the list named in
                // the element's values attribute.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    //Drop down list
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // GetUserInput finds this dropdown again by the "dd" prefix plus the element
                    // name.
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }
                    // A width that is not numeric falls back to the shared default dropdown width.
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWid + "px");
                    // The CSS returned for this dropdown is collected into strStyle and written to
                    // StyleArea after the loop.
                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZindex = "20000";
                    string strVertPos = child.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strVertPos, out nTop))
                    {
                        // Dropdowns placed lower on the page get a lower z-index, so an opened
                        // list draws over the controls beneath it. For example, top 100 gives
                        // 20000 - 100 = 19900, and top 250 gives 19750. If top is not an integer,
                        // the z-index stays at 20000.
                        strZindex = (20000 - nTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZindex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;

                    bool bEmpty = false;
                    // Fields the user is not required to fill are marked as allowed to be empty.
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }

                    // SetDropDown adds a blank item and the list items, and for a new action it
                    // may preselect a default item.
                    SetDropDown(dd, child.GetAttribute("values"), bEmpty);

                    //get the value
                    if (strField != "")
                    {
                        // A stored value replaces any default that SetDropDown chose.
                        dd.SelectedValue = strField;
                    }

                    ctrlContainer.Controls.Add(dd);

                    // Dropdowns are registered with type DD and no size entry, so arrCtrlSize has
                    // gaps at their indexes.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString() );
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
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

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else 
                {
                    // Other "field" elements use the column's type in the "action" table. An empty
                    // type, such as an unknown column, skips the element without creating a
                    // control or an array entry.
                    string strFieldType = DataDesignDA.GetFieldType("action", child.InnerText);
                    if (strFieldType == "")
                    {
                        continue;
                    }

                    // The htmleditor attribute takes priority over the column type.
                    if (child.GetAttribute("htmleditor") == "true")
                    {

                        // The editor sits inside an absolutely positioned div, and the position is
                        // set on the div rather than on the editor.
                        Telerik.Web.UI.RadEditor radEdit = LayUtil.CreateHTMLEditor(this.Page, child);

                        radEdit.Content = strField;
                        HtmlGenericControl div= new HtmlGenericControl("div");

                        div.Style["Top"] = child.GetAttribute("top") + "px";
                        div.Style["Left"] = child.GetAttribute("left") + "px";
                        div.Style["Position"] = "absolute";
                        div.Controls.Add(radEdit);

                        ctrlContainer.Controls.Add(div);

                        // Names a client-side function that the page script must define.
                        radEdit.OnClientCommandExecuting = "OnClientCommandExecuting";

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(child.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(radEdit.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // Only HTML editor entries carry a size, which comes from the column size
                        // text.
                        sbTxt.Append(htColSize[child.InnerText].ToString());
                        sbTxt.Append("';");
                    
                        nLen++;

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            radEdit.Focus();
                        }
                    }
                    else if (strFieldType == "DateTime")
                    {
                        // Date columns get a date picker. These pickers are not added to the
                        // client arrays.
                        string strWid = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWid))
                        {
                            strWid = LayUtil.DatePickerDefWidth;
                        }
                        Infragistics.Web.UI.EditorControls.WebDatePicker datePick = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        datePick.Width = new Unit(strWid + "px");
                        datePick.ID = "datepicker" + child.Name;
                        // "g" is the .NET general date pattern with short time, formatted in the
                        // current culture. The save commands parse this display text back with
                        // DateTime.Parse.
                        datePick.DisplayModeFormat = "g";
                        datePick.EditModeFormat = "g";
                        datePick.Font.Name = child.GetAttribute("font-family");
                        datePick.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        datePick.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        datePick.Style["Top"] = child.GetAttribute("top") + "px";
                        datePick.Style["Left"] = child.GetAttribute("left") + "px";
                        datePick.Style["Position"] = "absolute";
                        datePick.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        // The starting value is the stored date if there is one, otherwise the
                        // current time when autopopulate is "true", and otherwise an empty
                        // nullable picker.
                        if (strField != "")
                        {
                            // GetValue produced this text from the stored date in the current
                            // culture, and Parse reads it back in the same culture.
                            DateTime dt = DateTime.Parse(strField);
                            datePick.Value = dt;
                        }
                        else if (child.GetAttribute("autopopulate") == "true")
                        {
                            DateTime dt = DateTime.Now;
                            datePick.Value = dt;
                        }

                        else
                        {
                            datePick.Nullable = true;
                            datePick.Value = null;

                        }

                        ctrlContainer.Controls.Add(datePick);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            datePick.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                        }

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            datePick.Focus();
                        }
                    }
                    else
                    {
                        //text box
                        TextBox tb = new TextBox();
                        tb.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                        }
                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strWid = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWid))
                        {
                            strWid = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(strWid + "px");

                        // A numeric height attribute turns the textbox into a multi-line box of
                        // that height.
                        string strHgt = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHgt))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHgt + "px");
                        }

                        // Stored decimals are shown with two decimal places. For example, 3.14159
                        // is shown as "3.14".
                        if (strFieldType == "Decimal" && LayUtil.IsNumeric(strField))
                        {
                            strField = String.Format("{0:F2}", decimal.Parse(strField));
                        }

                        tb.Text = strField;

                        // The column's size entry must exist here, because ToString is called on
                        // it without a null check.
                        string strColSize = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            try
                            {
                                // MaxLength limits typing in the browser only. For Text columns,
                                // CheckInput checks the length again on the server. A size that
                                // will not parse as int is ignored by the empty catch.
                                tb.MaxLength = int.Parse(strColSize);
                            }
                            catch { }
                        }

                        ctrlContainer.Controls.Add(tb);

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(child.InnerText);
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

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }

                    }
                
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "image")
            {
                // The inner text of an image element is used as the image source URL.
                string str;
                str = child.InnerText;

                HtmlImage imgCtrl = new HtmlImage();
                imgCtrl.Src = str;
                imgCtrl.Border = 0;
                imgCtrl.Style["Cursor"] = "auto !important";
                imgCtrl.Style["Top"] = child.GetAttribute("top") + "px";
                imgCtrl.Style["Left"] = child.GetAttribute("left") + "px";
                imgCtrl.Style["Position"] = "absolute";
                // Width and height are set only when numeric. Otherwise the image keeps its
                // natural size.
                if( LayUtil.IsNumeric(child.GetAttribute("width")) )
                {
                    imgCtrl.Width = int.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    imgCtrl.Height = int.Parse(child.GetAttribute("height"));
                }

                ctrlContainer.Controls.Add(imgCtrl);

                if (child.GetAttribute("tabindex") == "1")
                {
                    imgCtrl.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // With hide "true", no button is created, so its Click handler never exists.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }
                if (child.Name == "sys_button1")
                {
                    //add Save button
                    ImageButton imgBtn1 = new ImageButton();
                    imgBtn1.ImageUrl = child.GetAttribute("image");
                    // The handler is attached on every build. Because MyInit runs from Page_Load
                    // on postbacks too, the button exists before ASP.NET raises its postback Click
                    // event.
                    imgBtn1.Click += new ImageClickEventHandler(this.sys_button1_Click);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgBtn1.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }
                    imgBtn1.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBtn1.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt")); ;
                    imgBtn1.Style["cursor"] = "hand";
                    imgBtn1.Style["Top"] = child.GetAttribute("top") + "px";
                    imgBtn1.Style["Left"] = child.GetAttribute("left") + "px";
                    imgBtn1.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(imgBtn1);

                        
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgBtn1.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgBtn1.Focus();
                    }
                }
                else if (child.Name == "sys_button2")
                {
                    //add Cancel button
                    ImageButton imgBtn2 = new ImageButton();
                    imgBtn2.ImageUrl = child.GetAttribute("image");
                    // Cancel uses the same layout attributes as Save, but its handler only
                    // navigates back.
                    imgBtn2.Click += new ImageClickEventHandler(this.sys_button2_Click);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgBtn2.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }
                    imgBtn2.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBtn2.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt")); ;
                    imgBtn2.Style["cursor"] = "hand";
                    imgBtn2.Style["Top"] = child.GetAttribute("top") + "px";
                    imgBtn2.Style["Left"] = child.GetAttribute("left") + "px";
                    imgBtn2.Style["Position"] = "absolute";
                    ctrlContainer.Controls.Add(imgBtn2);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgBtn2.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgBtn2.Focus();
                    }
                }
            }
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Other "sys_" elements are built by the column in their inner text. The key box
                // is shown disabled and gets no client array entry.
                if (child.InnerText == "sys_action_id")
                {
                    TextBox tbAC = new TextBox();
                    tbAC.Text = strField;
                    tbAC.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tbAC.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.TextDefWidth;
                    }
                    tbAC.Width = new Unit(strWid + "px");
                    tbAC.Font.Name = child.GetAttribute("font-family");
                    tbAC.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tbAC.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tbAC.Style["Top"] = child.GetAttribute("top") + "px";
                    tbAC.Style["Left"] = child.GetAttribute("left") + "px";
                    tbAC.Style["Position"] = "absolute";

                    tbAC.Enabled = false;

                    string strColSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColSize))
                    {
                        try
                        {
                            tbAC.MaxLength = int.Parse(strColSize);
                        }
                        catch { }
                    }

                    ctrlContainer.Controls.Add(tbAC);
                }
                else if (child.InnerText == "sys_actiondate")
                {
                    // The action date is shown disabled and gets no client array entry. An empty
                    // stored value leaves the picker empty.
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker datePickSD = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    datePickSD.Width = new Unit(strWid + "px");
                    datePickSD.ID = "datepicker" + child.Name;
                    datePickSD.Nullable = true;
                    datePickSD.DisplayModeFormat = "g";
                    datePickSD.EditModeFormat = "g";
                    datePickSD.Font.Name = child.GetAttribute("font-family");
                    datePickSD.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    datePickSD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    datePickSD.Style["Top"] = child.GetAttribute("top") + "px";
                    datePickSD.Style["Left"] = child.GetAttribute("left") + "px";
                    datePickSD.Style["Position"] = "absolute";
                    datePickSD.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    if (strField != "")
                    {
                        datePickSD.Value = DateTime.Parse(strField);
                    }
                    datePickSD.Enabled = false;

                    ctrlContainer.Controls.Add(datePickSD);
                }
                else if (child.InnerText == "sys_actionpriority")
                {
                    //Drop down list
                    Infragistics.Web.UI.ListControls.WebDropDown ddPriority = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The priority dropdown gets its items and selection from SetDDPriority.
                    ddPriority.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        ddPriority.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));

                    }
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DDDefWidth;
                    }
                    ddPriority.Width = new Unit(strWid + "px");
                    strStyle.Append(LayUtil.GetDropDownFontCss(ddPriority, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    ddPriority.Style["Top"] = child.GetAttribute("top") + "px";
                    ddPriority.Style["Left"] = child.GetAttribute("left") + "px";
                    ddPriority.Style["Position"] = "absolute";

                    string strZindex = "20000";
                    string strVertPos = child.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strVertPos, out nTop))
                    {
                        strZindex = (20000 - nTop).ToString();
                    }
                    ddPriority.Style["Z-Index"] = strZindex;

                    ddPriority.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddPriority.DropDownContainerHeight = new Unit("0px");
                    ddPriority.Font.Name = child.GetAttribute("font-family");
                    ddPriority.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    ddPriority.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    SetDDPriority(ddPriority, strField);
                    ctrlContainer.Controls.Add(ddPriority);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddPriority.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    
                    nLen++;

                    // UserReadOnly is applied only to this dropdown and to the HTML editor and
                    // plain textbox in this "sys_" branch. The "field" branch never applies it.
                    if (UserReadOnly(child))
                    {
                        ddPriority.Enabled = false;
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        ddPriority.Focus();
                    }
                }
                else if (child.InnerText == "sys_username")
                {
                    // The assigned user box shows the stored user. For a new action that is the
                    // session user from GetValue.
                    TextBox tbDueUsername = new TextBox();
                    tbDueUsername.Text = strField;
                    tbDueUsername.ID = "text" + child.Name;

                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.TextDefWidth;
                    }
                    tbDueUsername.Width = new Unit(strWid + "px");
                    tbDueUsername.Font.Name = child.GetAttribute("font-family");
                    tbDueUsername.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tbDueUsername.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // The box is read-only, and its value is picked through the selectuser link.
                    // The saved value comes from sys_usernameH.
                    tbDueUsername.ReadOnly = true;

                    tbDueUsername.Style["Top"] = child.GetAttribute("top") + "px";
                    tbDueUsername.Style["Left"] = child.GetAttribute("left") + "px";
                    tbDueUsername.Style["Position"] = "absolute";

                    string strHgt = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHgt))
                    {
                        tbDueUsername.TextMode = TextBoxMode.MultiLine;
                        tbDueUsername.Height = new Unit(strHgt + "px");
                    }

                    string strColSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColSize))
                    {
                        try
                        {
                            tbDueUsername.MaxLength = int.Parse(strColSize);
                        }
                        catch { }
                    }

                    ctrlContainer.Controls.Add(tbDueUsername);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tbDueUsername.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tbDueUsername.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbDueUsername.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    
                    nLen++;

                    // The link calls the client function selectuser with the textbox's client ID,
                    // so that function must exist in the page script.
                    HyperLink hlSelectUser = new HyperLink();
                    hlSelectUser.NavigateUrl = "javascript:selectuser('" + tbDueUsername.ClientID + "');";
                    hlSelectUser.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hlSelectUser.ToolTip = "Select " + Application["appuserterm"];
                    hlSelectUser.ID = "hl" + child.Name;
                    hlSelectUser.Style["Top"] = child.GetAttribute("top") + "px";
                    // The select link sits just to the right of the textbox: left + width +
                    // LayUtil.PixelSpace. For example, 100 + 200 + the spacing. This requires the
                    // element's left attribute to be an integer.
                    hlSelectUser.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWid) + LayUtil.PixelSpace).ToString() + "px";
                    hlSelectUser.Style["Position"] = "absolute";

                    ctrlContainer.Controls.Add(hlSelectUser);

                }
                else if (child.InnerText == "sys_actiontype_id")
                {
                    // The action type uses the same pattern as the user: a read-only box, a
                    // selectactiontype link placed just to its right, and the saved value taken
                    // from sys_actiontype_idH.
                    TextBox tbDueActiontype = new TextBox();
                    tbDueActiontype.Text = strField;
                    tbDueActiontype.ID = "text" + child.Name;

                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.TextDefWidth;
                    }
                    tbDueActiontype.Width = new Unit(strWid + "px");
                    tbDueActiontype.Font.Name = child.GetAttribute("font-family");
                    tbDueActiontype.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tbDueActiontype.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tbDueActiontype.ReadOnly = true;

                    tbDueActiontype.Style["Top"] = child.GetAttribute("top") + "px";
                    tbDueActiontype.Style["Left"] = child.GetAttribute("left") + "px";
                    tbDueActiontype.Style["Position"] = "absolute";

                    string strHgt = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHgt))
                    {
                        tbDueActiontype.TextMode = TextBoxMode.MultiLine;
                        tbDueActiontype.Height = new Unit(strHgt + "px");
                    }

                    string strColSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColSize))
                    {
                        try
                        {
                            tbDueActiontype.MaxLength = int.Parse(strColSize);
                        }
                        catch { }
                    }

                    ctrlContainer.Controls.Add(tbDueActiontype);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tbDueActiontype.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tbDueActiontype.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbDueActiontype.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    
                    nLen++;

                    HyperLink hlSelectActiontype = new HyperLink();
                    hlSelectActiontype.NavigateUrl = "javascript:selectactiontype('" + tbDueActiontype.ClientID + "');";
                    hlSelectActiontype.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hlSelectActiontype.ToolTip = "Select " + Application["appuserterm"];
                    hlSelectActiontype.ID = "hl" + child.Name;
                    hlSelectActiontype.Style["Top"] = child.GetAttribute("top") + "px";
                    // Same placement rule as the user link: left plus width plus
                    // LayUtil.PixelSpace. The left attribute must be an integer or int.Parse
                    // throws.
                    hlSelectActiontype.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWid) + LayUtil.PixelSpace).ToString() + "px";
                    hlSelectActiontype.Style["Position"] = "absolute";

                    ctrlContainer.Controls.Add(hlSelectActiontype);


                }
                else if (child.InnerText == "sys_request_id")
                {
                    // The request id is shown disabled. The value that is saved comes from
                    // sys_request_idH.
                    TextBox tbDueRequestid = new TextBox();
                    tbDueRequestid.Text = strField;
                    tbDueRequestid.ID = "text" + child.Name;

                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.TextDefWidth;
                    }
                    tbDueRequestid.Width = new Unit(strWid + "px");
                    tbDueRequestid.Font.Name = child.GetAttribute("font-family");
                    tbDueRequestid.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tbDueRequestid.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tbDueRequestid.Enabled = false;

                    tbDueRequestid.Style["Top"] = child.GetAttribute("top") + "px";
                    tbDueRequestid.Style["Left"] = child.GetAttribute("left") + "px";
                    tbDueRequestid.Style["Position"] = "absolute";

                    string strHgt = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHgt))
                    {
                        tbDueRequestid.TextMode = TextBoxMode.MultiLine;
                        tbDueRequestid.Height = new Unit(strHgt + "px");
                    }

                    string strColSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColSize))
                    {
                        try
                        {
                            tbDueRequestid.MaxLength = int.Parse(strColSize);
                        }
                        catch { }
                    }

                    ctrlContainer.Controls.Add(tbDueRequestid);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tbDueRequestid.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tbDueRequestid.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbDueRequestid.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    
                    nLen++;

                }
                else if (child.InnerText == "sys_problem_id")
                {
                    // The problem id follows the same rule as the request id, and its saved value
                    // comes from sys_problem_idH.
                    TextBox tbDueRequestid = new TextBox();
                    tbDueRequestid.Text = strField;
                    tbDueRequestid.ID = "text" + child.Name;

                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.TextDefWidth;
                    }
                    tbDueRequestid.Width = new Unit(strWid + "px");
                    tbDueRequestid.Font.Name = child.GetAttribute("font-family");
                    tbDueRequestid.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tbDueRequestid.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tbDueRequestid.Enabled = false;

                    tbDueRequestid.Style["Top"] = child.GetAttribute("top") + "px";
                    tbDueRequestid.Style["Left"] = child.GetAttribute("left") + "px";
                    tbDueRequestid.Style["Position"] = "absolute";

                    string strHgt = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHgt))
                    {
                        tbDueRequestid.TextMode = TextBoxMode.MultiLine;
                        tbDueRequestid.Height = new Unit(strHgt + "px");
                    }

                    string strColSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColSize))
                    {
                        try
                        {
                            tbDueRequestid.MaxLength = int.Parse(strColSize);
                        }
                        catch { }
                    }

                    ctrlContainer.Controls.Add(tbDueRequestid);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tbDueRequestid.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tbDueRequestid.Focus();
                    }
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tbDueRequestid.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tbDueRequestid.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbDueRequestid.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    
                    nLen++;
                }
                else if (child.InnerText == "sys_change_id")
                {
                    // The change id follows the same rule, and its saved value comes from
                    // sys_change_idH.
                    TextBox tbDueChangeid = new TextBox();
                    tbDueChangeid.Text = strField;
                    tbDueChangeid.ID = "text" + child.Name;

                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.TextDefWidth;
                    }
                    tbDueChangeid.Width = new Unit(strWid + "px");
                    tbDueChangeid.Font.Name = child.GetAttribute("font-family");
                    tbDueChangeid.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tbDueChangeid.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tbDueChangeid.Enabled = false;

                    tbDueChangeid.Style["Top"] = child.GetAttribute("top") + "px";
                    tbDueChangeid.Style["Left"] = child.GetAttribute("left") + "px";
                    tbDueChangeid.Style["Position"] = "absolute";

                    string strHgt = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHgt))
                    {
                        tbDueChangeid.TextMode = TextBoxMode.MultiLine;
                        tbDueChangeid.Height = new Unit(strHgt + "px");
                    }

                    string strColSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColSize))
                    {
                        try
                        {
                            tbDueChangeid.MaxLength = int.Parse(strColSize);
                        }
                        catch { }
                    }

                    ctrlContainer.Controls.Add(tbDueChangeid);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tbDueChangeid.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tbDueChangeid.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(tbDueChangeid.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    
                    nLen++;

                }
                else if (child.InnerText == "sys_actionstatus")
                {
                    //Drop down list
                    Infragistics.Web.UI.ListControls.WebDropDown ddStatus = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The status dropdown follows the same position and z-index rules as the other
                    // dropdowns.
                    ddStatus.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        ddStatus.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));

                    }
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DDDefWidth;
                    }
                    ddStatus.Width = new Unit(strWid + "px");
                    strStyle.Append(LayUtil.GetDropDownFontCss(ddStatus, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    ddStatus.Style["Top"] = child.GetAttribute("top") + "px";
                    ddStatus.Style["Left"] = child.GetAttribute("left") + "px";
                    ddStatus.Style["Position"] = "absolute";

                    string strZindex = "20000";
                    string strVertPos = child.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strVertPos, out nTop))
                    {
                        strZindex = (20000 - nTop).ToString();
                    }
                    ddStatus.Style["Z-Index"] = strZindex;

                    ddStatus.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddStatus.DropDownContainerHeight = new Unit("0px");
                    ddStatus.Font.Name = child.GetAttribute("font-family");
                    ddStatus.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    ddStatus.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // The status can only be displayed here. GetUserInput still reads its value.
                    ddStatus.Enabled = false;

                    Infragistics.Web.UI.ListControls.DropDownItem item;
                    // Item values "0" and "1" match the "0" that GetValue gives a new action.
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("Scheduled", "0");
                    ddStatus.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("Complete", "1");
                    ddStatus.Items.Add(item);
                    // Only "1" means Complete. Any other stored value, including empty, is shown
                    // as Scheduled.
                    if (strField == "1")
                    {
                        ddStatus.SelectedValue = "1";
                    }
                    else
                    {
                        ddStatus.SelectedValue = "0";
                    }
                    ctrlContainer.Controls.Add(ddStatus);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddStatus.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    
                    nLen++;

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        ddStatus.Focus();
                    }
                }
                else if (child.InnerText == "sys_actionscheduleddate")
                {
                    // The scheduled date is shown disabled. GetInsCmd reads it through
                    // GetUserInputDate to work out a default reminder time.
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker datePickSD = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    datePickSD.Width = new Unit(strWid + "px");
                    datePickSD.ID = "datepicker" + child.Name;
                    datePickSD.Nullable = true;
                    datePickSD.DisplayModeFormat = "g";
                    datePickSD.EditModeFormat = "g";
                    datePickSD.Font.Name = child.GetAttribute("font-family");
                    datePickSD.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    datePickSD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    datePickSD.Style["Top"] = child.GetAttribute("top") + "px";
                    datePickSD.Style["Left"] = child.GetAttribute("left") + "px";
                    datePickSD.Style["Position"] = "absolute";
                    datePickSD.Enabled = false;
                    datePickSD.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    if (strField != "")
                    {
                        datePickSD.Value = DateTime.Parse(strField);
                    }
                    ctrlContainer.Controls.Add(datePickSD);
                }
                else if (child.InnerText == "sys_actioncompleteddate")
                {
                    // The completed date is shown disabled and gets no client array entry.
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker datePickSD = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    datePickSD.Width = new Unit(strWid + "px");
                    datePickSD.ID = "datepicker" + child.Name;
                    datePickSD.Nullable = true;
                    datePickSD.DisplayModeFormat = "g";
                    datePickSD.EditModeFormat = "g";
                    datePickSD.Font.Name = child.GetAttribute("font-family");
                    datePickSD.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    datePickSD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    datePickSD.Style["Top"] = child.GetAttribute("top") + "px";
                    datePickSD.Style["Left"] = child.GetAttribute("left") + "px";
                    datePickSD.Style["Position"] = "absolute";
                    datePickSD.Enabled = false;
                    datePickSD.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    if (strField != "")
                    {
                        datePickSD.Value = DateTime.Parse(strField);
                    }
                    ctrlContainer.Controls.Add(datePickSD);
                }
                else if (child.InnerText == "sys_action_notifybeforedue")
                {
                    // Unlike the other action dates, this picker gets a tab index and can take the
                    // initial focus.
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker datePickSD = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    datePickSD.Width = new Unit(strWid + "px");
                    datePickSD.ID = "datepicker" + child.Name;
                    datePickSD.Nullable = true;
                    datePickSD.DisplayModeFormat = "g";
                    datePickSD.EditModeFormat = "g";
                    datePickSD.Font.Name = child.GetAttribute("font-family");
                    datePickSD.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    datePickSD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    datePickSD.Style["Top"] = child.GetAttribute("top") + "px";
                    datePickSD.Style["Left"] = child.GetAttribute("left") + "px";
                    datePickSD.Style["Position"] = "absolute";
                    // The picker is read-only. When no value is stored, it shows the current time.
                    datePickSD.ReadOnly = true;
                    datePickSD.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    DateTime dateBeforeDue;
                    if (strField != "")
                    {
                        dateBeforeDue = DateTime.Parse(strField);
                    }
                    else
                    {
                        dateBeforeDue = DateTime.Now;
                    }
                    datePickSD.Value = dateBeforeDue;

                    ctrlContainer.Controls.Add(datePickSD);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        datePickSD.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        datePickSD.Focus();
                    }
                }
                else if (child.InnerText == "sys_EnableReminder")
                {
                    //Drop down list
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The reminder switch is a two-item dropdown whose values "true" and "false"
                    // are turned back into "1" and "0" by GetUserInput.
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWid + "px");
                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZindex = "20000";
                    string strVertPos = child.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strVertPos, out nTop))
                    {
                        strZindex = (20000 - nTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZindex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    Infragistics.Web.UI.ListControls.DropDownItem item;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("Enabled", "true");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("Disabled", "false");
                    dd.Items.Add(item);

                    // When there is no stored value, the first item ("Enabled") is selected.
                    if (strField == "")
                    {
                        dd.SelectedItemIndex = 0;
                    }
                    else
                    {
                        // Stored "1" and "0" map to the item values. Any other text is lowercased,
                        // so "True" selects "true".
                        dd.SelectedValue = strField == "1" ? "true" : (strField == "0" ? "false" : strField.ToLower());
                    }
                    ctrlContainer.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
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

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (child.InnerText == "sys_ReminderInterval")
                {
                    //Drop down list
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The reminder interval is a fixed list of choices. The stored value selects
                    // the matching item.
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWid + "px");
                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZindex = "20000";
                    string strVertPos = child.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strVertPos, out nTop))
                    {
                        strZindex = (20000 - nTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZindex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    Infragistics.Web.UI.ListControls.DropDownItem item;
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("0 minutes", "0");
                    dd.Items.Add(item);
                    // The item values are seconds, not minutes. For example, 5 minutes is 5 * 60 =
                    // 300, 1 hour is 3600, and 2 days is 2 * 86400 = 172800.
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("5 minutes", "300");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("10 minutes", "600");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("15 minutes", "900");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("30 minutes", "1800");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("1 hour", "3600");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("2 hours", "7200");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("4 hours", "14400");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("8 hours", "28800");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("0.5 days", "43200");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("1 day", "86400");
                    dd.Items.Add(item);
                    item = new Infragistics.Web.UI.ListControls.DropDownItem("2 days", "172800");
                    dd.Items.Add(item);
                    // Index 0 ("0 minutes") is selected first, as the fallback in case the stored
                    // value matches no item.
                    dd.SelectedItemIndex = 0;

                    // A stored value such as "300" selects "5 minutes".
                    dd.SelectedValue = strField.ToLower();
                    ctrlContainer.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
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
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (child.GetAttribute("htmleditor") == "true")
                {
                    // HTML editors for "sys_" elements are registered with type HTML and a size,
                    // and are disabled for read-only users.
                    Telerik.Web.UI.RadEditor radEdit = LayUtil.CreateHTMLEditor(this.Page, child);

                    radEdit.Content = strField;
                    HtmlGenericControl div = new HtmlGenericControl("div");

                    div.Style["Top"] = child.GetAttribute("top") + "px";
                    div.Style["Left"] = child.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";
                    div.Controls.Add(radEdit);

                    ctrlContainer.Controls.Add(div);

                    radEdit.OnClientCommandExecuting = "OnClientCommandExecuting";

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(radEdit.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(htColSize[child.InnerText].ToString());
                    sbTxt.Append("';");

                    nLen++;

                    if (UserReadOnly(child))
                    {
                        radEdit.Enabled = false;
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        radEdit.Focus();
                    }
                }
                else
                {
                    //text box
                    TextBox tb = new TextBox();
                    // Any other "sys_" column becomes a single-line textbox unless a numeric
                    // height is set. It is disabled for read-only users.
                    tb.Text = strField;
                    tb.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = (Int16.Parse(child.GetAttribute("tabindex")));
                    }
                    string strWid = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWid))
                    {
                        strWid = LayUtil.TextDefWidth;
                    }
                    tb.Width = new Unit(strWid + "px");
                    tb.Style["Top"] = (child.GetAttribute("top")) + "px";
                    tb.Style["Left"] = (child.GetAttribute("left")) + "px";
                    tb.Style["Position"] = "absolute";
                    tb.Font.Name = child.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    string strHgt = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHgt))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit(strHgt + "px");
                    }

                    string strColSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColSize))
                    {
                        try
                        {
                            tb.MaxLength = int.Parse(strColSize);
                        }
                        catch { }
                    }

                    ctrlContainer.Controls.Add(tb);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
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

                    if (UserReadOnly(child))
                    {
                        tb.Enabled = false;
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                }

            }
        }

        // ctrlno tells the client script how many entries the control arrays hold. It must equal
        // the number of entries registered above.
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");

        // The whole array script is written through the Literal in one piece.
        txtArray.Text = sbTxt.ToString();

        strStyle.AppendLine("</style>");
        // The style block closes after the last dropdown rule has been added.
        StyleArea.InnerHtml = strStyle.ToString();
    }

    /// <summary>
    /// This returns true only when the element is marked fieldreadonly and one of its readonlyuser
    /// children names the current session user. The name comparison ignores case.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bRes = false;

        if (node.GetAttribute("fieldreadonly") == "true")
        {
            // Only children whose names start with "readonlyuser" are checked, each through its
            // user attribute. For example, user="ADMIN" matches the session user "admin".
            foreach (XmlNode attr in node.ChildNodes)
            {
                if (attr.Name.Length >= 12 && attr.Name.Substring(0, 12).ToLower() == "readonlyuser")
                {
                    // Session["User"] must be set, because ToString is called on it directly.
                    if (LayUtil.GetAttribute(attr, "user").ToLower() == Session["User"].ToString().ToLower())
                    {
                        bRes = true;
                        break;
                    }
                }
            }
        }
        return bRes;
    }

    /// <summary>
    /// sbTxt accumulates the client script and nLen counts its entries. LoadCtrl resets both.
    /// </summary>
    public StringBuilder sbTxt;
    public int nLen;

    public string strClientIDs;

    /// <summary>
    /// Shows the message in the dialog. Callers return false right after, so the page renders again
    /// with the dialog open.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    private string GetUserInputText(string strField)
    {
        string strRes = "";

        Control ctrlContainer;
        ctrlContainer = this.phCtrls;

        if (strField == "sys_request_id")
        {
            return sys_request_idH.Text;
        }
        else if (strField == "sys_problem_id")
        {
            return sys_problem_idH.Text;
        }
        else if (strField == "sys_change_id")
        {
            return sys_change_idH.Text;
        }
        else if (strField == "sys_actiontype_id")
        {
            return sys_actiontype_idH.Text;
        }
        else if (strField == "sys_username")
        {
            return sys_usernameH.Text;
        }
        // The control ID is rebuilt from the element name kept in htChildName. If the element
        // produced no textbox, the stored value is returned instead.
        if (htChildName[strField] != null)
        {
            TextBox tb = (TextBox)ctrlContainer.FindControl("text" + htChildName[strField].ToString());
            if (tb != null)
            {
                strRes = tb.Text;
            }
            else
            {
                strRes = GetValue(strField);
            }
        }
        return strRes;
    }

    private string GetUserInputDD(string strField)
    {
        string strRes = "";

        Control ctrlContainer;
        ctrlContainer = this.phCtrls;

        if (htChildName[strField] != null)
        {
            Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)ctrlContainer.FindControl("dd" + htChildName[strField].ToString());
            if (dd != null)
            {
                strRes = dd.SelectedValue;
            }
            else
            {
                strRes = GetValue(strField);
            }
        }
        return strRes;
    }


    /// <summary>
    /// Finds the date picker built for a column by rebuilding its ID from htChildName, and returns
    /// the picker's display text. If no picker exists for that element, it returns the stored value
    /// text, and it returns "" when the column is not on the form. GetInsCmd uses it for
    /// sys_actionscheduleddate.
    /// </summary>
    private string GetUserInputDate(string strField)
    {
        string strRes = "";

        Control ctrlContainer;
        ctrlContainer = this.phCtrls;

        if (htChildName[strField] != null)
        {
            Infragistics.Web.UI.EditorControls.WebDatePicker dp = (Infragistics.Web.UI.EditorControls.WebDatePicker)ctrlContainer.FindControl("datepicker" + htChildName[strField].ToString());
            if (dp != null)
            {
                strRes = dp.Text;
            }
            else
            {
                strRes = GetValue(strField);
            }
        }
        return strRes;
    }


    /// <summary>
    /// Reads the posted value for one element from the control that LoadCtrl built for it, using
    /// the same name rules to choose the control kind. It returns "" when there is no such control,
    /// as for labels, hidden buttons and skipped fields.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strRes = "";

        // These five fields are read from the hidden textboxes, not from the visible read-only
        // boxes. The hidden boxes are filled once on first load and keep their posted values after
        // that.
        if (child.InnerText == "sys_request_id")
        {
            return sys_request_idH.Text;
        }
        else if (child.InnerText == "sys_problem_id")
        {
            return sys_problem_idH.Text;
        }
        else if (child.InnerText == "sys_change_id")
        {
            return sys_change_idH.Text;
        }
        else if (child.InnerText == "sys_actiontype_id")
        {
            return sys_actiontype_idH.Text;
        }
        else if (child.InnerText == "sys_username")
        {
            return sys_usernameH.Text;
        }

        Control ctrlContainer;
        ctrlContainer = this.phCtrls;

        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                //drop down list
                Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)ctrlContainer.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    strRes = dd.SelectedValue;
                }
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                // The editor is looked up by "html" plus the element name. If no control has that
                // ID, the result stays "".
                Telerik.Web.UI.RadEditor radEdit = (Telerik.Web.UI.RadEditor)ctrlContainer.FindControl("html" + child.Name);
                if (radEdit != null)
                {
                    strRes = radEdit.Content;
                }
            }
            else if (DataDesignDA.GetFieldType("action", child.InnerText) == "DateTime")
            {
                Infragistics.Web.UI.EditorControls.WebDatePicker dp = (Infragistics.Web.UI.EditorControls.WebDatePicker)ctrlContainer.FindControl("datepicker" + child.Name);
                if (dp != null)
                {
                    // Text is the picker's display text in the "g" format, which the save commands
                    // parse with DateTime.Parse.
                    strRes = dp.Text;
                }
            }
            else
            {
                TextBox tb = (TextBox)ctrlContainer.FindControl("text" + child.Name);
                if (tb != null)
                {
                    strRes = tb.Text;
                }
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            // These three columns post item values: a priority id, "0" or "1" for status, and
            // seconds for the interval.
            if (child.InnerText == "sys_actionpriority"
                || child.InnerText == "sys_actionstatus"
                || child.InnerText == "sys_ReminderInterval")
            {
                //drop down list
                Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)ctrlContainer.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    strRes = dd.SelectedValue;
                }
            }
            else if (child.InnerText == "sys_EnableReminder")
            {
                //drop down list
                Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)ctrlContainer.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    strRes = dd.SelectedValue;
                    // The dropdown holds "true" or "false", but the column stores 1 or 0. Any
                    // value other than "false" is saved as 1. If the dropdown is not on the form,
                    // the method returns "".
                    if (strRes == "false")
                    {
                        return "0";
                    }
                    else
                    {
                        return "1";
                    }
                }
            }
            else if (child.InnerText == "sys_actiondate"
                || child.InnerText == "sys_actionscheduleddate"
                || child.InnerText == "sys_actioncompleteddate"
                || child.InnerText == "sys_action_notifybeforedue")
            {
                // The four fixed action dates are read from their pickers by the "datepicker"
                // prefix.
                Infragistics.Web.UI.EditorControls.WebDatePicker dp = (Infragistics.Web.UI.EditorControls.WebDatePicker)ctrlContainer.FindControl("datepicker" + child.Name);
                if (dp != null)
                {
                    strRes = dp.Text;
                }
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                Telerik.Web.UI.RadEditor radEdit = (Telerik.Web.UI.RadEditor)ctrlContainer.FindControl("html" + child.Name);
                if (radEdit != null)
                {
                    strRes = radEdit.Content;
                }
            }
            else
            {
                TextBox tb = (TextBox)ctrlContainer.FindControl("text" + child.Name);
                if (tb != null)
                {
                    strRes = tb.Text;
                }
            }
        }
        return strRes;
    }

    /// <summary>
    /// Checks each element's posted value in layout order, by column type from htCols and by the
    /// userreq flag. It stops at the first failure and shows a message, and returns true only when
    /// every check passes.
    /// </summary>
    private bool CheckInput()
    {
        string strVal;
        string strCaption;
        string strFieldType;
        string strColSize;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // Every element is read, including ones that are not validated, because the key value
            // is also captured here.
            strVal = GetUserInput(child);

            // Messages use the caption attribute when one is present, and the field name
            // otherwise.
            if (!String.IsNullOrEmpty(child.GetAttribute("caption")))
            {
                strCaption = child.GetAttribute("caption");
            }
            else
            {
                strCaption = child.InnerText;
            }

            // The key shown on the form is kept in strNewPK.
            if (child.InnerText == "sys_action_id")
            {
                strNewPK = strVal;
            }
            

            // Only elements whose names start with "sys_field" or "field" are validated. This
            // prefix test is case-sensitive, unlike the lowercased tests in LoadCtrl. Other
            // elements are shown on the form but never checked here.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                // Elements whose column is not in htCols skip every check, including the required
                // check.
                if (htCols[child.InnerText] != null)
                {
                    strFieldType = htCols[child.InnerText].ToString();
                    if (strFieldType == "Integer")
                    {
                        //special case here
                        if (child.InnerText == "sys_action_timespent")
                        {
                            // The time spent column must be a duration in the configured format,
                            // because GetInsCmd and GetUpdCmd convert it to minutes.
                            if (strVal != "" && !CheckDuration(strVal))
                            {
                                ShowMsg("You must enter a valid duration (format specified in settings) in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                        else if (strVal != "" && child.InnerText != "sys_action_id" && child.InnerText != "sys_EnableReminder")
                        {
                            // The key and the reminder switch are exempt. For a new action the key
                            // holds placeholder text, which would fail the numeric test.
                            if (!LayUtil.IsNumeric(strVal))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");

                                return false;
                            }

                            int nVal;
                            // Text that IsNumeric accepts but int.TryParse cannot read as a whole
                            // int is rejected here.
                            if (!int.TryParse(strVal, out nVal))
                            {
                                ShowMsg("You must enter a whole number between -10,000,000 and 10,000,000 in the \"" + strCaption + "\" field.");

                                return false;
                            }
                            // Integer fields are limited to the range -10,000,000 to 10,000,000,
                            // inclusive at both ends.
                            if (nVal > 10000000 || nVal < -10000000)
                            {
                                // For example, 10000000 passes and 10000001 fails.
                                ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + strCaption + "\" field.");

                                return false;
                            }
                        }
                    }
                    else if (strFieldType == "Decimal")
                    {
                        // Decimals get only a numeric check, with no range or scale limit.
                        // LoadCtrl shows them with two decimal places.
                        if (strVal != "" && !LayUtil.IsNumeric(strVal))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                            return false;
                        }

                    }
                    else if (strFieldType == "Text")
                    {
                        strColSize = "";
                        if (htColSize[child.InnerText] != null)
                        {
                            strColSize = htColSize[child.InnerText].ToString();
                        }

                        // The text length is checked against the column size only when that size
                        // is numeric.
                        if (LayUtil.IsNumeric(strColSize) && strVal.Length > int.Parse(strColSize))
                        {
                            // For example, with size "50" a 51-character value fails.
                            ShowMsg("You can only enter a maximum of " + strColSize + " characters in the \"" + strCaption + "\" field.");

                            return false;
                        }
                    }

                    // The required check applies to every column type in htCols, including dates
                    // and dropdowns, and runs after the type checks.
                    if (child.GetAttribute("userreq") == "true")
                    {
                        if (strVal == "")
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
    /// Builds the INSERT for a new template action. The schedule id from view state comes first,
    /// then each "sys_field" or "field" element as one column. Empty input becomes the literal
    /// NULL, and other values become parameters named after the element.
    /// </summary>
    private SqlCommand GetInsCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter param;
        string strSQL;
        bool bFirst = true;

        // Every new action is tied to the schedule from the query string, which is always written
        // as the first column.
        strSQL = "INSERT INTO " + "[requesttypeactions]" + "(sys_schedule_id, ";
        string strParam = " VALUES(@sys_schedule_id, ";

        param = new SqlParameter();
        param.ParameterName = "@sys_schedule_id";
        param.Direction = System.Data.ParameterDirection.Input;
        // The schedule id is sent as text from view state.
        param.Value = ViewState["sys_schedule_id"].ToString();
        cmd.Parameters.Add(param);

        string strVal;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // The key column is never written. On insert the database supplies it, and on update
            // it is used only in the WHERE clause.
            if( child.InnerText =="sys_action_id")
            {
                    continue;
                }

            strVal = GetUserInput(child);
            //special case
            if (child.InnerText == "sys_action_timespent" && strVal != "")
            {
                // Time2Mins converts the entered duration to a minute count before it is stored.
                strVal = RequestDA.Time2Mins(strVal);
            }
            else if (child.InnerText == "sys_action_notifybeforedue" && strVal == "" && LayUtil.IsNumeric(SysDA.GetSettingValue("useractionremindhours",Application)))
            {
                // The scheduled date is read by column name because its picker element can be
                // anywhere in the layout.
                string strActionDue = GetUserInputDate("sys_actionscheduleddate");
                if (strActionDue != "")
                {
                    //get a remind time
                    int nHr= int.Parse( SysDA.GetSettingValue("useractionremindhours",Application));
                    // The reminder time is the scheduled date minus the configured number of
                    // hours. For example, a scheduled time of 10:00 with the setting 2 gives
                    // 08:00. This default applies only when the field was left empty and the
                    // setting is numeric.
                    TimeSpan ts = new TimeSpan(nHr,0, 0);
                    DateTime dt = DateTime.Parse(strActionDue).Subtract(ts);
                    // The text form is parsed back with DateTime.Parse further down, in the same
                    // culture.
                    strVal = dt.ToString();
                    // If the computed reminder time is already in the past, the value is cleared,
                    // so the column is saved as NULL instead of a time that has already passed.
                    if (DateTime.Compare(dt, DateTime.Now) < 0)
                    {
                        strVal = "";
                    }
                }
            }


            // Only elements named "sys_field…" or "field…" become columns in the INSERT. An empty
            // input is written as the literal NULL and no parameter is added for it.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSQL += ",";
                    strParam += ",";
                }
                bFirst = false;
                // The column name comes from the inner text, in brackets.
                strSQL += "[" + child.InnerText + "]";
                if (strVal == "")
                {
                    strParam += "NULL";
                }
                else
                {
                    // The parameter is named after the XML element name, not the column. Element
                    // names must therefore be unique and usable as SQL parameter names.
                    strParam += "@" + child.Name;

                    param = new SqlParameter();
                    param.ParameterName = "@" + child.Name;
                    param.Direction = System.Data.ParameterDirection.Input;
                    // The four fixed action dates are always parsed as dates. Other columns are
                    // parsed as dates only when the "action" table types them DateTime.
                    if (child.InnerText == "sys_actiondate"
                        || child.InnerText == "sys_actionscheduleddate"
                        || child.InnerText == "sys_actioncompleteddate"
                        || child.InnerText == "sys_action_notifybeforedue"
                        || DataDesignDA.GetFieldType("action", child.InnerText) == "DateTime")
                    {
                        // Date text comes from the picker's "g" display format and is parsed with
                        // the current culture. The server culture must therefore match the format
                        // the picker writes.
                        param.Value = DateTime.Parse(strVal);
                    }
                    else
                    {
                        // Non-date values are passed through LayUtil.RplTm with the application
                        // state before they are stored.
                        param.Value = LayUtil.RplTm(Application, strVal);
                    }

                    cmd.Parameters.Add(param);
                }
            }

        }
        // For example, fieldA showing x with "5" and fieldB showing y left empty give "INSERT INTO
        // [requesttypeactions](sys_schedule_id, [x],[y]) VALUES(@sys_schedule_id, @fieldA,NULL)".
        strSQL += ")" + strParam + ")";
        cmd.CommandText = strSQL;
        return cmd;
    }

    /// <summary>
    /// Builds the UPDATE with the same column and parameter rules as GetInsCmd. The schedule id is
    /// not rewritten, and there is no reminder default, so an empty reminder time is saved as NULL.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter param;
        string strSQL;

        bool bFirst = true;

        strSQL = "UPDATE " + "[requesttypeactions]" + " SET ";

        string strVal;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if( child.InnerText =="sys_action_id")
            {
                    continue;
            }

            strVal = GetUserInput(child);

            //special case
            if (child.InnerText == "sys_action_timespent" && strVal != "")
            {
                // The same duration-to-minutes conversion as on insert.
                strVal = RequestDA.Time2Mins(strVal);
            }

            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
                || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSQL += ",";
                }
                bFirst = false;

                // An empty input clears the column to NULL instead of sending an empty string.
                if (strVal == "")
                {
                    strSQL += "[" + child.InnerText + "]=NULL";
                }
                else
                {
                    // For example, fieldA showing x gives "[x]=@fieldA" in the SET list.
                    strSQL += "[" + child.InnerText + "]=@" + child.Name;

                    param = new SqlParameter();
                    param.ParameterName = "@" + child.Name;
                    param.Direction = System.Data.ParameterDirection.Input;
                    if (child.InnerText == "sys_actiondate"
                        || child.InnerText == "sys_actionscheduleddate"
                        || child.InnerText == "sys_actioncompleteddate"
                        || child.InnerText == "sys_action_notifybeforedue"
                        || DataDesignDA.GetFieldType("action", child.InnerText) == "DateTime")
                    {
                        param.Value = DateTime.Parse(strVal);
                    }
                    else
                    {
                        param.Value = LayUtil.RplTm(Application, strVal);
                    }

                    cmd.Parameters.Add(param);
                }

            }
        }

        strSQL += " WHERE " + "[" + "sys_action_id" + "]=" + "@" + "sys_action_id";
        param = new SqlParameter();
        param.ParameterName = "@" + "sys_action_id";
        param.Direction = System.Data.ParameterDirection.Input;
        // The row to update is identified by the key from the query string, not by the value shown
        // on the form.
        param.Value = ViewState["sys_action_id"].ToString();
        cmd.Parameters.Add(param);

        cmd.CommandText = strSQL;
        return cmd;
    }


    /// <summary>
    /// Runs either the insert or the update. When RunSqlCmd reports failure, it shows a message and
    /// returns false.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cmd;
        string strPK = "";
        if (ViewState["sys_action_id"] != null)
        {
            strPK = ViewState["sys_action_id"].ToString();
        }

        // An empty key from the query string means a new action, so an INSERT is run. Otherwise
        // the existing row is updated.
        if (strPK == "")
        {
            //add new
            cmd = GetInsCmd();

            bool bRes = LayUtilDA.RunSqlCmd(cmd);
            if (!bRes)
            {
                ShowMsg("Failed to save data.");

                return false;
            }
        }
        else
        {
            cmd = GetUpdCmd();

            bool bRes = LayUtilDA.RunSqlCmd(cmd);
            if (!bRes)
            {
                ShowMsg("Failed to save data.");

                return false;
            }
        }

        return true;
    }

    private bool SaveActionData()
    {
        // Validation runs before any database write. On failure, a message is already showing and
        // the page stays open.
        if (!CheckInput())
        {
            return false;
        }

        if (!SaveData())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Save handler, attached to the button that LoadCtrl creates for sys_button1.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        // The page leaves for the list only after a successful save, so validation or save
        // messages stay visible on failure.
        if (!SaveActionData())
        {
            return;
        }
        NavBack();
    }


    /// <summary>
    /// Cancel leaves without validating or saving, so unsaved edits are dropped.
    /// </summary>
    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        NavBack();
    }

    /// <summary>
    /// Response.Redirect with only a URL ends the current response, so nothing after NavBack runs.
    /// </summary>
    private void NavBack()
    {
        // The list page needs the schedule id to show the actions of the same schedule.
        Response.Redirect("SchedulingTaskList.aspx?sys_schedule_id=" + ViewState["sys_schedule_id"]);
    }

    /// <summary>
    /// Fills a list dropdown from the LibComboDA list named strList. Each item's text doubles as
    /// its value.
    /// </summary>
    private void SetDropDown(Infragistics.Web.UI.ListControls.WebDropDown dd, string strList, bool bEmpty)
    {
        //add values
        DataSet ds = LibComboDA.GetSubItemList(strList);

        Infragistics.Web.UI.ListControls.DropDownItem item;

        // A blank first item is always added, so an unselected dropdown posts "".
        item = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(item);
                // Default list items are preselected only for a new action. If more than one row
                // is marked as default, the last one wins.
                if (ViewState["sys_action_id"].ToString() == "" && row["isdefault"].ToString() != "")
                {
                    dd.SelectedValue = row["listitem"].ToString();
                }
            }

            if (ViewState["sys_action_id"].ToString() != "")
            {
                //edit mode
                dd.SelectedValue = strList;
            }
        }

    }

    /// <summary>
    /// Fills the priority dropdown with a "(None)" item followed by every priority id, using the id
    /// as both text and value, and selects strVal.
    /// </summary>
    private void SetDDPriority(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        //add values
        DataSet ds = LibPriorityDA.GetPriorityInfo("");

        Infragistics.Web.UI.ListControls.DropDownItem item;
        bool bFound = false;
        if (strVal == "")
        {
            // An empty value counts as found, so no extra item is added for it.
            bFound = true;
        }
        // "(None)" posts an empty value, which is saved as NULL.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(item);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(row["sys_priority_id"].ToString(), row["sys_priority_id"].ToString());
                dd.Items.Add(item);
                if (row["sys_priority_id"].ToString() == strVal)
                {
                    bFound = true;
                }
            }
            // For example, a stored "7" that is missing from the list first selects "", and then
            // the extra item below adds "7" and selects it.
            dd.SelectedValue = bFound ? strVal : "";
        }

        // A stored priority that is no longer in the priority list is added as an extra item, so
        // the saved value can still be shown and saved back.
        if (!bFound && strVal != "" )
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem(strVal, strVal);
            dd.Items.Add(item);
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Returns the text of one column from the loaded row, or a new-record default when no row is
    /// loaded.
    /// </summary>
    public string GetValue(string strField)
    {

        // If no row has been loaded (a new action, or an unknown id), new-record defaults are
        // used: a placeholder key, the current user, and status 0 (Scheduled).
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            switch (strField)
            {
                case "sys_action_id":
                    // This placeholder appears in the disabled key box and ends up in strNewPK. It
                    // is never saved, because both save commands skip the key.
                    return "(New " + Application["appactionterm"] + " Template)";
                case "sys_username":
                    // LoadCtrl copies this into sys_usernameH on first load, so a new action is
                    // saved for the current user unless another user is picked.
                    return Session["User"].ToString();
                case "sys_actionstatus":
                    return "0";
                default:
                     return "";
            }
        }
        try
        {
            DataRow drVal = dsOldValue.Tables[0].Rows[0];
            // A field that is not in the loaded row throws here, and the catch returns "" instead.
            string strRevVal = drVal[strField].ToString();

            return strRevVal;
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// In "decimal" display mode, any numeric text is accepted. Otherwise the value must be exactly
    /// "&lt;n&gt;hr &lt;m&gt;m" with m below 60. For example, "2hr 30m" passes, while "2hr 60m" and
    /// "150" fail.
    /// </summary>
    private bool CheckDuration(string strVal)
    {
        bool bRes = true;

        // This is the same setting LoadCtrl uses to display minute columns.
        string strStatDisplay = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strStatDisplay == "decimal")
        {
            if (strVal != "" && !LayUtil.IsNumeric(strVal))
            {
                bRes = false;
            }
        }
        else
        {
            if (strVal != "")
            {
                try
                {
                    // Each pass of this loop runs the same check on the whole string, so the
                    // result does not depend on the number of passes.
                    for (int i = 0; i < strVal.Length; i++)
                    {

                        // The input is split on single spaces, so "2hr  30m" with two spaces gives
                        // three pieces and fails.
                        string[] strArray = strVal.Split(' ');
                        if (strArray.Length == 2)
                        {
                            string strHr = strArray.ElementAt(0);
                            // A piece shorter than the suffix makes Substring throw. The catch
                            // below turns that into a failed check.
                            if (strHr.Substring(strHr.Length - 2).ToLower() == "hr")
                            {
                                // The hours part is whatever precedes "hr" and must pass
                                // LayUtil.IsNumeric.
                                if (!LayUtil.IsNumeric(strHr.Substring(0, strHr.Length - 2)))
                                {
                                    bRes = false;
                                }
                            }
                            else
                            {
                                bRes = false;
                            }

                            string strMin = strArray.ElementAt(1);
                            // The suffix test ignores case, so "30M" is accepted.
                            if (strMin.Substring(strMin.Length - 1).ToLower() == "m")
                            {
                                string strVal1 = strMin.Substring(0, strMin.Length - 1);
                                if (LayUtil.IsNumeric(strVal1))
                                {
                                    // For example, "45m" gives 45 and passes, while "60m" gives 60
                                    // and fails.
                                    int nVal = int.Parse(strVal1);
                                    if (nVal >= 60)
                                    {
                                        bRes = false;
                                    }
                                }
                                else
                                {
                                    bRes = false;
                                }
                            }
                            else
                            {
                                bRes = false;
                            }
                        }
                        else
                        {
                            bRes = false;
                        }
                    }
                }
                catch
                {
                    bRes = false;
                }
            }
            else
            {
                // In this mode an empty string counts as invalid. CheckInput calls this method
                // only for non-empty input.
                bRes = false;
            }
        }

        return bRes;
    }
}
