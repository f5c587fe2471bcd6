/*
 * Lets an administrator add, edit or delete one field of a stored form layout. A field is a child
 * element such as sys_field3: its inner text names the bound database column, and its attributes
 * hold caption, font, position and behaviour flags. Each request reloads the XML into xmlForm. On
 * first load only, InitCtrl copies query-string values into text boxes that postbacks read back,
 * and fills the controls from the chosen element. Save then edits, recreates or appends the
 * element, SaveXML writes the whole document to the store those text boxes select, and
 * NavigateBack redirects. On request forms, a user grid edits readonlyuser children and saves on
 * each click.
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
using System.Web.SessionState;
using System.Xml;
using Infragistics.WebUI.UltraWebChart;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;

public partial class Admin_FormEditSysField : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Reloaded by MyInit on every request. AddField, UpdateField, imgDel_Click and the grid
    /// checkboxes all change this in-memory copy, and nothing lasts past the request unless SaveXML
    /// writes it back.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Users bound to dgUserList. InitUserList fills it only for the userrequest and
    /// userspawnedrequest forms and leaves it null otherwise. InitCtrl declares a local of the same
    /// name, which does not touch this field.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Table the form is built on, read from the root element's "table" attribute; an empty value
    /// falls back to "user". It picks the column list offered in InitCtrl and the rule sets used by
    /// SysFieldCanAddtoForm and SysFieldCanBeHtml.
    /// </summary>
    public string strTable = "user";
    /// <summary>
    /// Maps a user name to "true" for each readonlyuser child of the edited element. InitUserList
    /// rebuilds it on every request, and CheckTemplate.IsEnable reads it to decide each grid
    /// checkbox's starting state.
    /// </summary>
    public Hashtable htROUser;
    #region Page Methods
    /// <summary>
    /// Order matters here. The XML must be loaded before any control is filled from it. InitCtrl
    /// runs only on the first request because the controls keep their own values across postbacks.
    /// InitUserList runs every time, so the dynamically built grid checkboxes exist again on
    /// postback and their CheckedChanged handlers can fire.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        
        // Runs before MyInit, which reads Session["User"] to load the form.
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();
        if (!IsPostBack)
        {
            InitCtrl();
        }
        InitUserList();
    }
    /// <summary>
    /// Runs on every request, before anything reads xmlForm or strTable. It also applies the
    /// application font settings to the page's form.
    /// </summary>
    private void MyInit()
    {
        // The layout is looked up from the request and the current session user; the ToString call
        // needs Session["User"] to be set.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        // With no "table" attribute, the rules below treat the form as built on the user table.
        strTable = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
        if (strTable == "")
            strTable = "user";
        LayUtil.SetFont(this.form1,Application);      
    }
    /// <summary>
    /// Fills the page once. Query-string values go into text boxes, and defaults or the edited
    /// element's attributes go into locals. Then it fills the column drop-down or label, sets the
    /// visibility of each optional control by form kind, and sets the back link and delete button.
    /// </summary>
    private void InitCtrl()
    {
        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // The two ignore checkboxes are labelled with the application's request term.
        chkIgnoreBRNew.Text = "When Creating New " + Application["apprequestterm"].ToString();
        chkIgnoreBRUpd.Text = "When Updating Existing " + Application["apprequestterm"].ToString();
               
        // These text boxes carry the query-string keys across postbacks. Later code treats an
        // empty value as not given. SaveXML checks form, quick info, result set and search form in
        // that order.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        // Defaults for a new element. strField keeps this placeholder when no element is edited,
        // so none of the on-tab column checks below match and the on-tab checkbox stays hidden
        // while adding.
        string strField="Enter DB Field";
        string strCaption = "";
        string strFont = Application["appfont"].ToString();
        string strFontSize = Application["appdeffontpx"].ToString();
        string strFColor = "#000000";
        string strTabInd="";
        string strWidth = LayUtil.TextDefWidth;
        string strHeight="";
        string strReqUser = "false";        
        string strReqCol = "false";
        string strRange="";
        string strLeft="";
        string strTop="";
        string strReaodlyFld = "false";
        string strH = "false";
        string strHh = "";
        string strHw = "";
        string strOnTab="";
        lbOnTab.Visible = false;
        chkOnTab.Visible = false;
        string strIsNewRec = "false";
        string strIsUpdRec = "false";

#region Load Element Xmlnode Settings
        // Every child whose tag equals the "element" value overwrites all the locals, with no
        // break, so with duplicate tags the last one wins. If none matches, the defaults stay; the
        // page still takes the existing-element path and shows the placeholder in the label.
        if (textEleH.Text != "")//if no element, could just be adding a new element, else setting up existing element
        {
            foreach (XmlNode nodeField in xmlForm.DocumentElement.ChildNodes)
            {
                //enable admin to overrite existing element..
                if (nodeField.Name == textEleH.Text)//as enable previouse element                   
                {
                    // The inner text is the bound column, e.g. "sys_problemdesc"; the tag, e.g.
                    // "sys_field4", is only the element's key.
                    strField = nodeField.InnerText;
                    strCaption = LayUtil.GetAttribute(nodeField, "caption");
                    strFont = LayUtil.GetAttribute(nodeField, "font-family");
                    strFontSize = LayUtil.GetAttribute(nodeField, "font-size");
                    strFColor = LayUtil.GetAttribute(nodeField, "color");

                    strWidth = LayUtil.GetAttribute(nodeField, "width");
                    strHeight = LayUtil.GetAttribute(nodeField, "height");
                    strTabInd = LayUtil.GetAttribute(nodeField, "tabindex");
                    strReqUser = LayUtil.GetAttribute(nodeField, "userreq");
                    strReqCol = LayUtil.GetAttribute(nodeField, "closereq");
                    strRange = LayUtil.GetAttribute(nodeField, "range");
                    strLeft = LayUtil.GetAttribute(nodeField, "left");
                    strTop = LayUtil.GetAttribute(nodeField, "top");
                    strReaodlyFld = LayUtil.GetAttribute(nodeField, "fieldreadonly");
                    strH = LayUtil.GetAttribute(nodeField, "htmleditor");
                    strHh = LayUtil.GetAttribute(nodeField, "htmleditorheight");
                    strHw = LayUtil.GetAttribute(nodeField, "htmleditorwidth");
                    strOnTab = LayUtil.GetAttribute(nodeField, "ontab");
                    strIsNewRec = LayUtil.GetAttribute(nodeField, "IgnoreBRNew");
                    strIsUpdRec = LayUtil.GetAttribute(nodeField, "IgnoreBRUpd");
                }
            }//@end loop form xml nodes
        }
#endregion
#region Load Field Control
        // New element: offer each sys_ column of the table that no element binds yet and that
        // SysFieldCanAddtoForm allows for this table and form.
        if (textEleH.Text == "")
        {
            lbFieldName.Visible = false ;
            ddFieldName.Visible = true;
            // Keys are the columns already bound by some element. The null check stops
            // Hashtable.Add from throwing when two elements bind the same column.
            Hashtable htFieldView = new Hashtable();
            foreach (XmlNode nodeEle in xmlForm.DocumentElement.ChildNodes)
            {
                // On the request table, sys_requesttype_id is left out of the set, so it is still
                // offered even when an element already binds it.
                if (strTable == "request")//for request need to make sure request type id not there..
                {
                    if (nodeEle.InnerText == "sys_requesttype_id")
                        continue;
                }
                if (htFieldView[nodeEle.InnerText] == null)
                {
                    htFieldView.Add(nodeEle.InnerText, nodeEle.InnerText);
                }
            }
            //view for all the sys_ fields that not exist in current form xml
            DataSet ds = DataDesignDA.GetTblCol(strTable);
            ddFieldName.Items.Clear();
            foreach (DataRow rowF in ds.Tables[0].Rows)
            {
                if ((htFieldView[rowF["ColName"].ToString()] == null))
                {
                    // The length check keeps Substring(0, 4) from throwing on names shorter than
                    // four characters, e.g. "id". Only names starting exactly with "sys_" qualify.
                    if ((rowF["ColName"].ToString().Length >= 4) && (rowF["ColName"].ToString().Substring(0, 4) == "sys_"))
                    {
                        if (SysFieldCanAddtoForm(rowF["ColName"].ToString(), strTable, textFormH.Text ))
                        {
                            DropDownItem newItem = new DropDownItem(rowF["ColName"].ToString(), rowF["ColName"].ToString());
                            ddFieldName.Items.Add(newItem);
                        }
                        
                    }
                }
                else//sys_ fields can not be deleted. UNLESS for request table 
                {
                    // Already-bound columns are normally skipped. On the request table,
                    // sys_ownedby is offered again, still subject to SysFieldCanAddtoForm, which
                    // denies it on enduserrequest.
                    if (strTable == "request")
                    {
                        // The stored value equals its key, so this compares the column name
                        // itself.
                        if (htFieldView[rowF["ColName"].ToString()].ToString() == "sys_ownedby")//Default owner added in the begining of Ownered by text box..
                        {
                             if ((rowF["ColName"].ToString().Length >= 4) && (rowF["ColName"].ToString().Substring(0, 4) == "sys_"))
                             {
                                 if (SysFieldCanAddtoForm(rowF["ColName"].ToString(), strTable, textFormH.Text))
                                 {
                                     DropDownItem newItem = new DropDownItem(rowF["ColName"].ToString(), rowF["ColName"].ToString());
                                     ddFieldName.Items.Add(newItem);
                                 }
                            
                             }
                        }
                    }
                }
            }
            // The first allowed column is preselected and the HTML options are set for it. With no
            // column left, the drop-down stays empty and imgSave_Click answers with the
            // no-further-field message.
            if (ddFieldName.Items.Count > 0)
            {
                ddFieldName.SelectedItemIndex = 0;
                this.SetHtmlVisiblity(ddFieldName.SelectedValue);
            }
        }
        else//for existing field
        {
            // Existing element: the bound column cannot change here. The label shows it, and
            // imgSave_Click and AddField(false) read it back on save.
            this.SetHtmlVisiblity(strField);
            lbFieldName.Visible = true;
            ddFieldName.Visible = false;
            lbFieldName.Text = strField;
        }
        textCaption.Text = strCaption;        
        textLeft.Text=strLeft;
        textTop.Text=strTop;
        
        ddFont.Items.Clear();
        DropDownItem di = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(di);
        di = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(di);
        di = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(di);
        di = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(di);
        // Selects the stored font, or the application default for a new element.
        ddFont.SelectedValue = strFont;
        
        // Sizes 8 through 20. The stored size, or the application default size for a new element,
        // is then selected.
        for (int iC = 8; iC < 21; iC++)
        {
            di = new DropDownItem(iC.ToString(), iC.ToString());
            ddFontSize.Items.Add(di);        
        }
        ddFontSize.SelectedValue = strFontSize;

        // Background and text share one colour, so the box shows a swatch while still holding the
        // colour string that AddField and UpdateField save as "color".
        textFieldColor.Style.Add("background-color", strFColor);
        textFieldColor.Style.Add("color", strFColor);
        textFieldColor.Text = strFColor;
        // The colour picker starts from the same string, converted by LayUtil.GetColorFrmStr.
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strFColor);

        textPlainWidth.Text = strWidth;
        textPlainHeight.Text = strHeight;

        // Only the exact string "true" selects HTML mode. An empty or other value falls to plain
        // mode, which enables the plain width and height boxes instead of the HTML ones.
        if (strH == "true")
        {
            this.radioHtml.Checked = true;
            this.SetHtmlEnable(true);
            this.radioPlain.Checked = false;
        }
        else
        {
            this.radioHtml.Checked = false;
            this.SetHtmlEnable(false);
            this.radioPlain.Checked = true;
        }
        textHTMLHeight.Text = strHh;
        textHTMLWidth.Text = strHw;
        textTabInd.Text = strTabInd;

        // As with the other flags, only "true" ticks the box; a missing or other value reads as
        // not required.
        if (strReqUser == "true")
        {
            chkRequired.Checked = true;
        }
        else
        {
            chkRequired.Checked = false;
        }
        
        //initiate 
        lbRngSrch.Visible = false;
        // All optional controls are hidden first. Each block below shows only those that apply to
        // the current search form or form kind.
        ddRgnSrch.Visible = false;
        lbReqClose.Visible = false;
        chkReqClose.Visible = false;
        lbReadOnly.Visible = false;
        chkReadOnly.Visible = false;
        lbEditUser.Visible = false;
        imgDel.Visible = false;

        // Search forms only. The choice is stored as "range", with values "0" for Do Not Allow,
        // "1" for Horizontal and "2" for Vertical.
        if (textSrchFormH.Text != "")
        {
            lbRngSrch.Visible = true;
            ddRgnSrch.Visible = true;
                
            DropDownItem di1;        
            di1 = new DropDownItem("Do Not Allow", "0");
            ddRgnSrch.Items.Add(di1);
            di1 = new DropDownItem("Horizontal", "1");
            ddRgnSrch.Items.Add(di1);
            di1 = new DropDownItem("Vertical", "2");
            ddRgnSrch.Items.Add(di1);
            ddRgnSrch.SelectedValue=strRange;           
        }

        // The three request form kinds show close-required and the two ignore flags, ticked only
        // when the stored value is "true".
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
                
            if (strReqCol == "true")
            {
                this.chkReqClose.Checked = true;
            }
            else
            {
                this.chkReqClose.Checked = false;
            }
            lbIgnoreBRNew.Visible = true;
            chkIgnoreBRNew.Visible = true;
            chkIgnoreBRUpd.Visible = true;
            if (strIsNewRec == "true")
                chkIgnoreBRNew.Checked = true;
            else
                chkIgnoreBRNew.Checked = false;
            if (strIsUpdRec == "true")
                chkIgnoreBRUpd.Checked = true;
            else
                chkIgnoreBRUpd.Checked = false;
        }
        // The read-only flag and user grid heading appear only for userrequest and
        // userspawnedrequest, the same two forms for which InitUserList builds the grid.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
        {
            if (strReaodlyFld == "true")
            {
                chkReadOnly.Checked = true;
            }
            else
            {
                chkReadOnly.Checked = false;
            }
            lbReadOnly.Visible = true;
            lbEditUser.Visible = true;
            lbEditUser.Text = "Edit " + Application["appuserterm"];
            chkReadOnly.Visible = true;
                
            dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;                         
            dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];
        }
        // On-tab is offered only when the edited column is one of a fixed set per form kind, e.g.
        // sys_problemdesc or sys_solutiondesc on request forms. The other form kinds below follow
        // the same pattern.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            if ((strField == "sys_problemdesc") || (strField == "sys_solutiondesc"))
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                    chkOnTab.Checked = true;
                else
                    chkOnTab.Checked = false;
            }
        }
        else if (textFormH.Text == "problem")
        {
            // Problem forms add close-required for every column and on-tab for the three problem
            // text columns.
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
                
            if (strReqCol == "true")
            {
                this.chkReqClose.Checked = true;
            }
            else
            {
                this.chkReqClose.Checked = false;
            }
            
            if ((strField == "sys_problem_description") || (strField == "sys_problem_cause") || (strField == "sys_problem_solution") )
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                    chkOnTab.Checked = true;
                else
                    chkOnTab.Checked = false;
            }
        }
        else if (textFormH.Text == "change")
        {
            // Change forms: close-required, plus on-tab for the four listed change text columns.
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
                
            if (strReqCol == "true")
            {
                this.chkReqClose.Checked = true;
            }
            else
            {
                this.chkReqClose.Checked = false;
            }
            
            if ((strField == "sys_change_description") || (strField == "sys_change_impact") || (strField == "sys_change_implementation") || (strField == "sys_change_rollback"))
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                    chkOnTab.Checked = true;
                else
                    chkOnTab.Checked = false;
            }
        }
        else if (textFormH.Text == "solution" || textFormH.Text == "endusersolution")
       {
            // Solution forms show on-tab only; close-required stays hidden.
            if ((strField == "sys_problemdesc") || (strField == "sys_solutiondesc"))
            {
                lbOnTab.Visible = true;
                chkOnTab.Visible = true;
                if (strOnTab == "true")
                    chkOnTab.Checked = true;
                else
                    chkOnTab.Checked = false;
            }
        }
        else if (textFormH.Text == "action")
        {
            // Action forms show close-required only.
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;

            if (strReqCol == "true")
            {
                this.chkReqClose.Checked = true;
            }
            else
            {
                this.chkReqClose.Checked = false;
            }
        }        
#endregion      
        //Navigate back to Maintain form or maintain searchform  
        if(textFormH.Text!="")
        {
            // A form value wins over a search form value, the same precedence NavigateBack uses.
            // With neither, the back button's PostBackUrl is left unchanged.
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
        }
        else  if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text ;
        }
        if (textEleH.Text != "")//existing element
        {
            // The form argument joins search form and form names. Usually only one is set, so ""
            // plus "user" gives "user". The delete button stays hidden for new elements and for
            // columns the rules protect.
            if (SysFieldCanDelFrmForm(strField, textSrchFormH.Text + textFormH.Text))
            {
                //if element exist - allow delete, if not this might be a new element, the save button will take care of this.
                imgDel.Visible = true;
            }
        }
    }
    /// <summary>
    /// Only the two request forms with per-user read-only settings get the grid. Each readonlyuser
    /// child of the edited element adds its "user" attribute to htROUser before the grid binds, so
    /// CheckTemplate sees the saved state.
    /// </summary>
    private void InitUserList()
    {
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
        {
            htROUser = new Hashtable();
            foreach (XmlNode nodeMenu in xmlForm.DocumentElement.ChildNodes)
            {
                if (nodeMenu.Name == textEleH.Text)
                {
                    foreach (XmlNode nodeR in nodeMenu.ChildNodes)
                    {
                        // Children whose tag starts with "readonlyuser" count. The length check
                        // keeps Substring(0, 12) from throwing on shorter tags. A user listed
                        // twice makes Hashtable.Add throw.
                        if (nodeR.Name.Length >= 12)
                        {
                            if (nodeR.Name.Substring(0, 12) == "readonlyuser")
                            {
                                htROUser.Add(LayUtil.GetAttribute(nodeR, "user"),"true");
                            }
                        }
                    }
                }
            }
            // Columns, with their template, must exist before DataBind builds the rows.
            ds = UserDA.GetUsers();
            CreateColumns();
            dgUserList.DataSource = ds;
            dgUserList.DataBind();
        }
    }
    #endregion
    #region Field Methods
    /// <summary>
    /// Shows or hides the plain/HTML radio pair and the HTML size boxes, with their labels, all
    /// together, based on SysFieldCanBeHtml for the given column.
    /// </summary>
    private void SetHtmlVisiblity(string strField)
    {
        if (SysFieldCanBeHtml(strField) == true)
        {
            radioPlain.Visible = true;
            radioHtml.Visible = true;
            lbHtmlWidth.Visible = true;
            lbHtmlHeight.Visible = true;
            textHTMLWidth.Visible = true;
            textHTMLHeight.Visible = true;
            lbHtmlWidthP.Visible = true;
            lbHtmlHeightP.Visible = true;            
        }
        else
        {
            radioPlain.Visible = false;
            radioHtml.Visible = false;
            lbHtmlWidth.Visible = false;
            lbHtmlHeight.Visible = false;
            textHTMLWidth.Visible = false;
            textHTMLHeight.Visible = false;
            lbHtmlWidthP.Visible = false;
            lbHtmlHeightP.Visible = false;            
        }
   }    

    /// <summary>
    /// Rules keyed by table and form pair. Request forms use deny lists that allow by default. The
    /// login, site and user forms use allow lists that deny by default. Any pair not listed allows
    /// every column. Example: ("sys_resolve", "request", "userrequest") gives false, ("sys_email",
    /// "user", "loginuser") gives false, and ("site", "company") allows anything.
    /// </summary>
    private bool SysFieldCanAddtoForm(string strField,string strTable, string strForm)
    {
        bool canAdd = false;
        // userrequest denies the close, escalation, response and timing columns, plus
        // sys_createdby, sys_requestlinktype and sys_request_lastupdate.
        if ((strTable == "request") && (strForm == "userrequest"))
        {
            switch (strField)
            {
                case "sys_requestclosedate":
                    canAdd = false;
                    break;
                case "sys_requestclass_id":
                    canAdd = false;
                    break;
                case "sys_resolve":
                    canAdd = false; 
                    break;
                case "sys_escalate1":
                    canAdd = false;
                    break;
                case "sys_escalate2":
                    canAdd = false;
                    break;
                case "sys_escalate3":
                    canAdd = false; 
                    break;
                case "sys_requeststatus":
                    canAdd = false;
                    break;
                case "sys_resolve_emailed":
                    canAdd = false; 
                    break;
                case "sys_escalate1_emailed":
                    canAdd = false; 
                    break;
                case "sys_escalate2_emailed":
                    canAdd = false; 
                    break;
                case "sys_escalate3_emailed":
                    canAdd = false; 
                    break;
                case "sys_resolve_assigned":
                    canAdd = false; 
                    break;
                case "sys_escalate1_assigned":
                    canAdd = false; 
                    break;
                case "sys_escalate2_assigned":
                    canAdd = false; 
                    break;
                case "sys_escalate3_assigned":
                    canAdd = false; 
                    break;
                case "sys_closedonschedule":
                    canAdd = false; 
                    break;
                case "sys_expiryto":
                    canAdd = false; 
                    break;
                case "sys_esc1to":
                    canAdd = false; 
                    break;
                case "sys_esc2to":
                    canAdd = false; 
                    break;
                case "sys_esc3to":
                    canAdd = false; 
                    break;
                case "sys_requestlinktype":
                    canAdd = false; 
                    break;
                case "sys_request_hdmins":
                    canAdd = false; 
                    break;
                case "sys_request_24mins":
                    canAdd = false; 
                    break;
                case "sys_respond":
                    canAdd = false; 
                    break;
                case "sys_respond_emailed":
                    canAdd = false; 
                    break;
                case "sys_responded":
                    canAdd = false; 
                    break;
                case "sys_respondedby":
                    canAdd = false; 
                    break;
                case "sys_respond_assigned":
                    canAdd = false; 
                    break;
                case "sys_request_lastupdate":
                    canAdd = false; 
                    break;
                case "sys_createdby":
                    canAdd = false; 
                    break;
                default:
                    canAdd = true;
                    break;
            }//@end switch field for START up userrequest
        }
        else if ((strTable == "request") && (strForm == "userspawnedrequest"))
        {
            // Same deny list as userrequest minus sys_request_lastupdate, plus
            // sys_requestparent_id.
            switch (strField)
            {
                case "sys_requestclosedate":
                    canAdd = false;
                    break;
                case "sys_requestclass_id":
                    canAdd = false;
                    break;
                case "sys_resolve":
                    canAdd = false;
                    break;
                case "sys_escalate1":
                    canAdd = false;
                    break;
                case "sys_escalate2":
                    canAdd = false;
                    break;
                case "sys_escalate3":
                    canAdd = false;
                    break;
                case "sys_requeststatus":
                    canAdd = false;
                    break;
                case "sys_resolve_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate1_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate2_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate3_emailed":
                    canAdd = false;
                    break;
                case "sys_resolve_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate1_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate2_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate3_assigned":
                    canAdd = false;
                    break;
                case "sys_closedonschedule":
                    canAdd = false;
                    break;
                case "sys_expiryto":
                    canAdd = false;
                    break;
                case "sys_esc1to":
                    canAdd = false;
                    break;
                case "sys_esc2to":
                    canAdd = false;
                    break;
                case "sys_esc3to":
                    canAdd = false;
                    break;
                case "sys_requestparent_id":
                    canAdd = false;
                    break;
                case "sys_requestlinktype":
                    canAdd = false;
                    break;
                case "sys_request_hdmins":
                    canAdd = false;
                    break;
                case "sys_request_24mins":
                    canAdd = false;
                    break;
                case "sys_respond":
                    canAdd = false;
                    break;
                case "sys_respond_emailed":
                    canAdd = false;
                    break;
                case "sys_responded":
                    canAdd = false;
                    break;
                case "sys_respondedby":
                    canAdd = false;
                    break;
                case "sys_respond_assigned":
                    canAdd = false;
                    break;
                case "sys_createdby":
                    canAdd = false;
                    break;
                default:
                    canAdd = true;
                    break;
            }//@end switch field for START up userspawnedrequest
        }
        else if ((strTable == "request") && (strForm == "enduserrequest"))
        {
            // Compared with userrequest, this list drops sys_requestlinktype and
            // sys_request_lastupdate and adds sys_assignedtoanalgroup, sys_ownedby and
            // sys_request_timespent.
            switch (strField)
            {
                case "sys_requestclosedate":
                    canAdd = false;
                    break;
                case "sys_requestclass_id":
                    canAdd = false;
                    break;
                case "sys_resolve":
                    canAdd = false;
                    break;
                case "sys_escalate1":
                    canAdd = false;
                    break;
                case "sys_escalate2":
                    canAdd = false;
                    break;
                case "sys_escalate3":
                    canAdd = false;
                    break;
                case "sys_resolve_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate1_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate2_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate3_emailed":
                    canAdd = false;
                    break;
                case "sys_resolve_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate1_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate2_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate3_assigned":
                    canAdd = false;
                    break;
                case "sys_closedonschedule":
                    canAdd = false;
                    break;
                case "sys_expiryto":
                    canAdd = false;
                    break;
                case "sys_esc1to":
                    canAdd = false;
                    break;
                case "sys_esc2to":
                    canAdd = false;
                    break;
                case "sys_esc3to":
                    canAdd = false;
                    break;
                case "sys_requeststatus":
                    canAdd = false;
                    break;
                case "sys_assignedtoanalgroup":
                    canAdd = false;
                    break;
                case "sys_ownedby":
                    canAdd = false;
                    break;
                case "sys_request_hdmins":
                    canAdd = false;
                    break;
                case "sys_request_24mins":
                    canAdd = false;
                    break;
                case "sys_request_timespent":
                    canAdd = false;
                    break;
                case "sys_respond":
                    canAdd = false;
                    break;
                case "sys_respond_emailed":
                    canAdd = false;
                    break;
                case "sys_responded":
                    canAdd = false;
                    break;
                case "sys_respondedby":
                    canAdd = false;
                    break;
                case "sys_respond_assigned":
                    canAdd = false;
                    break;
                case "sys_createdby":
                    canAdd = false;
                    break;
                default:
                    canAdd = true;
                    break;
            }//@end switch field for START up enduserrequest
        }
        else if (strTable == "user" && strForm == "standaloneloginenduser")
        {
            // The three login forms on the user table each allow only sys_username and
            // sys_userpwd.
            if (strField == "sys_username")
            {
                canAdd = true;
            }
            else if (strField == "sys_userpwd")
            {
                canAdd = true;
            }
            else
            {
                canAdd = false;
            }
        }
        else if (strTable == "user" && strForm == "standaloneloginuser")
        {
            if (strField == "sys_username")
            {
                canAdd = true;
            }
            else if (strField == "sys_userpwd")
            {
                canAdd = true;
            }
            else
            {
                canAdd = false;
            }
        }
        else if (strTable == "user" && strForm == "loginuser")
        {
            if (strField == "sys_username")
            {
                canAdd = true;
            }
            else if (strField == "sys_userpwd")
            {
                canAdd = true;
            }
            else
            {
                canAdd = false;
            }
        }
        else if (strTable == "euser" && strForm == "enduser")
        {
            // End user form: every column except sys_euserpwd and sys_disabled.
            if (strField == "sys_euserpwd")//create enduser login is password not null 
            {
                canAdd = false;
            }
            else if (strField == "sys_disabled")
            {
                canAdd = false;
            }
            else
            {
                canAdd = true;
            }
        }
        else if (strTable == "euser" && strForm == "registerenduser")
        {
            // Registration denies the same two as the end user form, plus sys_autologin and
            // sys_ntlmlogin.
            if (strField == "sys_autologin")//when creating end user login is working, this should not be need
            {
                canAdd = false;              
            }
            else if (strField == "sys_ntlmlogin")//when creating end user login is working , this should not be need
            {
                canAdd = false; 
            }
            else if (strField == "sys_disabled")
            {
                canAdd = false;
            }
            else if (strField == "sys_euserpwd")//create enduser login is password not null 
            {
                canAdd = false;
            }
            else
            {
                canAdd = true;
            }
        }
        else if (strTable == "site" && strForm == "site")
        {
            // Site form: only the three listed columns.
            if (strField == "sys_siteid")
            {
                canAdd = true;
            }
            else if (strField == "sys_company_id")
            {
                canAdd = true;
            }
            else if (strField == "sys_site_username")
            {
                canAdd = true;
            }
            else
            {
                canAdd = false;
            }
        }
        else if (strTable == "company" && strForm == "company")
        {
            // Company form: everything except the working-hours XML and the three requests-over
            // columns.
            if (strField == "sys_workinghours_xml")
            {
                canAdd = false;
            }
            else if (strField == "sys_requestsovernotifygroup")
            {
                canAdd = false;
            }
            else if (strField == "sys_requestsover")
            {
                canAdd = false;
            }
            else if (strField == "sys_requestsovernotifyfreq")
            {
                canAdd = false;
            }
            else
            {
                canAdd = true;
            }
        }
        else if (strTable == "user" && strForm == "user")
        {
            // User form: an allow list of eight columns. sys_userpwd is named but denied, like
            // every unlisted column.
            switch (strField)
            {
                case "sys_username":
                    canAdd = true;
                    break;
                case "sys_userpwd":
                    canAdd = false;
                    break;
                case "sys_usergroup":
                    canAdd = true;
                    break;
                case "sys_forename":
                    canAdd = true;
                    break;
                case "sys_surname":
                    canAdd = true;
                    break;
                case "sys_assign":
                    canAdd = true;
                    break;
                case "sys_autoassign":
                    canAdd = true;
                    break;
                case "sys_email":
                    canAdd = true;
                    break;
                case "sys_requestcost_rate":
                    canAdd = true;
                    break;
                default:
                    canAdd = false;
                    break;
            }
        }
        else if (strTable == "action" && strForm == "action")
        {
            // Action form: a deny list. String switch matching is ordinal and case-sensitive, so
            // "sys_ReminderStatus" matches only with that exact casing.
            switch (strField)
            {
                case "sys_action_hdmins":
                    canAdd = false;
                    break;
                case "sys_action_notifybeforedue_done":
                    canAdd = false;
                    break;
                case "sys_action_24mins":
                    canAdd = false;
                    break;
                case "sys_actiondepends_id":
                    canAdd = false;
                    break;
                case "sys_action_createdfrom":
                    canAdd = false;
                    break;
                case "sys_resolve":
                    canAdd = false;
                    break;
                case "sys_escalate1":
                    canAdd = false;
                    break;
                case "sys_escalate2":
                    canAdd = false;
                    break;
                case "sys_escalate3":
                    canAdd = false;
                    break;
                case "sys_resolve_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate1_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate2_emailed":
                    canAdd = false;
                    break;
                case "sys_escalate3_emailed":
                    canAdd = false;
                    break;
                case "sys_resolve_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate1_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate2_assigned":
                    canAdd = false;
                    break;
                case "sys_escalate3_assigned":
                    canAdd = false;
                    break;
                case "sys_closedonschedule":
                    canAdd = false;
                    break;
                case "sys_expiryto":
                    canAdd =false;
                    break;
                case "sys_esc1to":
                    canAdd = false;
                    break;
                case "sys_esc2to":
                    canAdd =false;
                    break;
                case "sys_esc3to":
                    canAdd = false;
                    break;
                case "sys_ReminderStatus":
                    canAdd = false;
                    break;
                default:
                    canAdd = true;
                    break;
            }
        }
        else if (strTable == "problem" && strForm == "problem")
        {
            // Problem, change and priority forms each deny their status, close-date or order
            // columns and allow the rest.
            if (strField == "sys_problem_status")
                canAdd = false;
            else if (strField == "sys_problem_closedate")
                canAdd = false;
            else
                canAdd = true;
        }
        else if (strTable == "change" && strForm == "change")
        {
            if (strField == "sys_change_status")
                canAdd = false;
            else
                canAdd = true;
        }
        else if (strTable == "priority" && strForm == "priority")
        {
            if (strField == "sys_priority_order")
                canAdd = false;
            else
                canAdd = true;
        }
        else
        {
            // Any other table and form pair allows all sys_ columns. This includes every search
            // form, whose form name is empty.
            canAdd = true;
        }

        return canAdd;
    }

    /// <summary>
    /// Decides from the form name alone whether the edited element may be deleted. Listed key
    /// columns are protected, unlisted forms allow deletion, and loginuser never does. Example:
    /// ("sys_requestdate", "userrequest") gives false; ("sys_problemsummary", "userrequest") gives
    /// true.
    /// </summary>
    private bool SysFieldCanDelFrmForm(string strField,string strForm)
    {
        bool canDel = false;
        // userrequest protects its id, priority and date columns. The other request forms protect
        // id and date, and userspawnedrequest also protects the parent id.
        if (strForm == "userrequest")
        {            
            switch (strField)
            {
                case "sys_request_id":
                    canDel = false;
                    break;
                case "sys_requestpriority":
                    canDel = false;
                    break;
                case "sys_requestdate":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;
            }            
        }
        else if (strForm == "action")
        {
            switch (strField)
            {
                case "sys_action_id":
                    canDel = false;
                    break;
                case "sys_actionstatus":
                    canDel = false;
                    break;                
                default:
                    canDel = true;
                    break;
            }            
        }
        else if (strForm == "userspawnedrequest")
        {
            switch (strField)
            {
                case "sys_request_id":
                    canDel = false;
                    break;
                case "sys_requestdate":
                    canDel = false;
                    break;
                case "sys_requestparent_id":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;
            }            
        }
        else if (strForm == "enduserrequest")
        {
            switch (strField)
            {
                case "sys_request_id":
                    canDel = false;
                    break;
                case "sys_requestdate":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;
            }            
        }
        else if (strForm == "user")
        {
            // User form protects username, group, both assign flags and email. enduser and
            // registerenduser protect their name and email columns.
            switch (strField)
            {
                case "sys_username":
                    canDel = false;
                    break;
                case "sys_usergroup":
                    canDel = false;
                    break;
                case "sys_assign":
                    canDel = false;
                    break;
                case "sys_autoassign":
                    canDel = false;
                    break;
                case "sys_email":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;

            }            
        }
        else if (strForm == "enduser")
        {
            switch (strField)
            {
                case "sys_username":
                    canDel = false;
                    break;
                case "sys_email":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;
            }                       
        }
        else if (strForm == "client")
        {
            if (strField == "sys_eclient_id")
            {
                canDel = false;
            }
            else
            {
                canDel = true;
            }
        }
        else if (strForm == "company")
        {
            if (strField == "sys_company_id")
            {
                canDel = false;
            }
            else
            {
                canDel = true;
            }
        }
        else if (strForm == "solution")
        {
            // Solution forms allow deleting any element.
            canDel = true;
        }
        else if (strForm == "loginuser")
        {
            // Nothing may be deleted from loginuser.
            canDel = false;
        }
        else if (strForm == "standaloneloginuser")
        {
            // These two forms protect by element tag, read again from the "element" query key, not
            // by column. Here sys_field2 and sys_field3 are protected; the end-user variant below
            // protects sys_field1 and sys_field2. ToString on a string returns it unchanged.
            if (LayUtil.GetQueryString(Request, "element").ToString() == "sys_field2" || LayUtil.GetQueryString(Request, "element") == "sys_field3")
            {
                canDel = false;
            }
            else
            {
                canDel = true;
            }
        }
        else if (strForm == "standaloneloginenduser")
        {
            if (LayUtil.GetQueryString(Request, "element").ToString() == "sys_field1" || LayUtil.GetQueryString(Request, "element") == "sys_field2")
            {
                canDel = false;
            }
            else
            {
                canDel = true;
            }
        }
        else if (strForm == "priority")
        {
            // Priority form protects its id, the SLA flag, the four hours columns and
            // sys_allowedit.
            switch (strField)
            {
                case "sys_priority_id":
                    canDel = false;
                    break;
                case "sys_prioritysla":
                    canDel = false;
                    break;
                case "sys_resolvehours":
                    canDel = false;
                    break;
                case "sys_escalate1hours":
                    canDel = false;
                    break;
                case "sys_escalate2hours":
                    canDel = false;
                    break;
                case "sys_escalate3hours":
                    canDel = false;
                    break;
                case "sys_allowedit":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;

            }
        }
        else if (strForm == "registerenduser")
        {
            switch (strField)
            {
                case "sys_eusername":
                    canDel = false;
                    break;
                case "sys_email":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;
            }            
        }
        else if (strForm == "site")
        {
            if (strField == "sys_siteid")
            {
                canDel = false;
            }
            else
            {
                canDel = true;
            }
        }
        else if (strForm == "survey")
        {
            if (strField == "sys_survey_id")
            {
                canDel = false;
            }
            else
            {
                canDel = true;
            }
        }
        else if (strForm == "problem")
        {
            // Problem protects its id, priority and date. The change form below protects its id
            // and date.
            switch (strField)
            {
                case "sys_problem_id":
                    canDel = false;
                    break;
                case "sys_priority":
                    canDel = false;
                    break;
                case "sys_problemdate":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;
            }
        }
        else if (strForm == "change")
        {
            switch (strField)
            {
                case "sys_change_id":
                    canDel = false;
                    break;
                case "sys_changedate":
                    canDel = false;
                    break;
                default:
                    canDel = true;
                    break;
            }
        }
        else
        {
            // Form names not listed allow deletion.
            canDel = true;
        }
        return canDel;
    }

    /// <summary>
    /// Reads the page field strTable rather than a parameter. Only a few text columns per table may
    /// use the HTML editor, and tables not listed return false at once.
    /// </summary>
    private bool SysFieldCanBeHtml(string strField)
    {
        bool canDel = false;
        if (strTable == "request")
        {
            switch (strField)
            {
                case "sys_problemsummary":
                    canDel = true;
                    break;
                case "sys_solutiondesc":
                    canDel = true;
                    break;
                case "sys_problemdesc":
                    canDel = true;
                    break;
                default:
                    canDel = false;
                    break;
            }            
        }
        else if (strTable == "problem")
        {
            switch (strField)
            {
                case "sys_problem_description":
                    canDel = true;
                    break;
                case "sys_problem_cause":
                    canDel = true;
                    break;
                case "sys_problem_solution":
                    canDel = true;
                    break;
                default:
                    canDel = false;
                    break;
            }            
        }
        else if (strTable == "change")
        {
            switch (strField)
            {
                case "sys_change_description":
                    canDel = true;
                    break;
                case "sys_change_impact":
                    canDel = true;
                    break;
                case "sys_change_implementation":
                    canDel = true;
                    break;
                case "sys_change_rollback":
                    canDel = true;
                    break;
                case "sys_change_review":
                    canDel = true;
                    break;
                case "sys_change_summary":
                    canDel = true;
                    break;
                default:
                    canDel = false;
                    break;
            } 
        }
        else if (strTable == "solution")
        {
            switch (strField)
            {
                case "sys_problemdesc":
                    canDel = true;
                    break;
                case "sys_solutiondesc":
                    canDel = true;
                    break;
                case "sys_problemsummary":
                    canDel = true;
                    break;
                default:
                    canDel = false;
                    break;
            }            
        }
        else if (strTable == "action")
        {
            // The action table compares against "actiondesc", with no sys_ prefix.
            if (strField == "actiondesc")
            {
                canDel = true;
            }
            else
            {
                canDel = false;
            }
        }
        else
        {
            return false;
        }
        return canDel;
    }
#endregion
#region Button and DialogWindow Events
    /// <summary>
    /// The column comes from the label for an existing element or the drop-down for a new one. An
    /// empty choice is rejected. A new element is also rejected if a sys_field element already
    /// binds the column. A caption is required; then the element is updated or added, saved, and
    /// the page redirects. Each early return leaves the page showing a message.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        bool bCanCreate = true;
        bool bEXSE = false;
        string strField = "";

        // A non-empty element key means edit. bEXSE then routes to UpdateField and skips the
        // duplicate check.
        if (textEleH.Text != "")//current element, just edit contents
        {
            bEXSE = true;
            strField = lbFieldName.Text;
        }
        else
        {
            strField = ddFieldName.SelectedValue;
        }
        // Reached when the drop-down had no allowed column left.
        if (strField == "")
        {
            lbMSG.Text = "No further system field available for selection.";
            return;
        }
        if (bEXSE == false)//new element, make sure sys field not included 
        {
            // Checks every sys_field tag. Since textEleH is empty on this path, the tag test never
            // excludes anything.
            foreach (XmlNode nodeField in xmlForm.DocumentElement.ChildNodes)
            {
                // The length check guards Substring(0, 9); "sys_field" is nine characters long.
                if (nodeField.Name.Length >= 9)
                {
                    if ((nodeField.Name.Substring(0, 9) == "sys_field")&&(nodeField.Name != textEleH.Text))
                    {
                        //for existing sys_field field, not the one currently update, sys_requesttype_id does not matter.
                        if (nodeField.InnerText == strField)
                        {
                            // A column starting with the 18 characters "sys_requesttype_id" may be
                            // bound more than once; any other match blocks creation. Example: a
                            // second sys_problemdesc is refused.
                            if (! (nodeField.InnerText.Length >= 18 && nodeField.InnerText.Substring(0, 18) == "sys_requesttype_id"))
                            {
                                bCanCreate = false;
                                break;
                            }
                        }//@end match sys_field
                    }//@end if sys_fields
                }//@end node name >= 9
            }//@end loop form fields            
        }//@end if field is brand new, so can't include existing sys_ fields
        if (bCanCreate == false)
        {
            lbInfo.Text = "You must specify a system field, not already in use on this form, for the form field box to be bound to.";
            // Shows the info dialog rather than lbMSG; nothing is added or saved.
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }
        // Caption is the only input checked here. Width, left and top fall back to defaults later
        // in AddField and UpdateField.
        if (textCaption.Text == String.Empty)
        {
            lbMSG.Text = "You must provide value for Caption field";
            return;
        }

        if (bEXSE == true)//existing element, update only..
        {
            // UpdateField picks between an in-place edit and a rebuild by radioMTLayer.
            UpdateField();
        }
        else//new element
        {
            // AddField(true) takes the column from the drop-down.
            AddField(true);
        }
        
        // The XML is always saved, even when nothing changed. NavigateBack then redirects, which
        // ends the request; a failed save says so and stays on the page.
        if (!SaveXML())//save, since have to write back to the form anyway, even if no change
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
         
        NavigateBack();
       
    }
    /// <summary>
    /// Returns the smallest non-negative integer, as a string, that no child uses as "ontaborder".
    /// Example: orders "0", "1" and "3" give "2"; no orders give "0". Values compare as strings, so
    /// "01" does not occupy 1.
    /// </summary>
    public string GetEmptyOnTabOrder()
    {
        Hashtable hlXML = new Hashtable();

        string strOnTaborder;
        // The cast to XmlElement expects every child of the root to be an element.
        foreach (XmlElement nodeEle in xmlForm.DocumentElement.ChildNodes)
        {                            
            strOnTaborder = LayUtil.GetAttribute(nodeEle, "ontaborder");
            if (strOnTaborder != "")
            {
                hlXML[strOnTaborder] = "true";
            }
        }
      
        int iC;
        // With n distinct orders recorded, one of 0 to n is always free, so the loop returns by iC
        // equal to n at the latest.
        for (iC = 0; iC < Int32.MaxValue; iC++)
        {
            if (hlXML[iC.ToString()] == null)
            {
                return iC.ToString();
            }
        }
        return "";
    }
    /// <summary>
    /// Builds a new field element with a tag one past the highest numeric sys_field tag, fills its
    /// attributes from the controls and inserts it. bAdd true takes the column from the drop-down
    /// for a new element. bAdd false takes it from the label, when UpdateField recreates an
    /// existing element.
    /// </summary>
    private void AddField(bool bAdd)//either newly added, or edit / delete 
    {
        //create new element.
        int iE = 0;
        //When pass into here, should know this is a new element
        //Find maximum sys_field no. and increment it by 1.
        foreach (XmlElement nodeField in xmlForm.DocumentElement.ChildNodes)//must be sys_field
        {
            if (nodeField.Name.Length >= 9)
            {
                if (nodeField.Name.Substring(0, 9) == "sys_field")
                {
                    // Only tags with a numeric suffix count. Example: sys_field1, sys_field7 and
                    // sys_fieldX give iE 7, so the new tag is sys_field8; gaps such as 2 to 6 are
                    // not reused.
                    if (nodeField.Name.Length >= 10 && LayUtil.IsNumeric(nodeField.Name.Substring(9)))
                    {
                        int iMax = Int32.Parse(nodeField.Name.Substring(9));
                        if (iMax > iE)
                            iE = iMax;
                    }
                }
            }
        }
        iE = iE + 1;
        XmlElement newField = xmlForm.CreateElement("sys_field" + iE.ToString());
        if (bAdd == true)
        {
            newField.InnerText = ddFieldName.SelectedValue;
        }
        else
        {
            newField.InnerText = lbFieldName.Text;
        }
        LayUtil.SetAttribute(newField, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(newField, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(newField, "color", textFieldColor.Text);
        if (chkRequired.Checked==true)
        {
            LayUtil.SetAttribute(newField, "userreq", "true");
        }
        else
        {
            LayUtil.SetAttribute(newField, "userreq", "false");
        }
        // A non-numeric width, including an empty one, becomes LayUtil.TextDefWidth. Left and top
        // below fall back to "1" the same way, while height and tab index are saved as typed.
        if (LayUtil.IsNumeric(textPlainWidth.Text) == false)
            LayUtil.SetAttribute(newField, "width", LayUtil.TextDefWidth);
        else
            LayUtil.SetAttribute(newField, "width", textPlainWidth.Text);
        LayUtil.SetAttribute(newField, "caption", textCaption.Text);
        LayUtil.SetAttribute(newField, "tabindex", textTabInd.Text);
        LayUtil.SetAttribute(newField, "height", textPlainHeight.Text);
        if (LayUtil.IsNumeric(textLeft.Text))
        {
            LayUtil.SetAttribute(newField, "left", textLeft.Text);
        }
        else
        {
            LayUtil.SetAttribute(newField, "left", "1");
        }
        if (LayUtil.IsNumeric(textTop.Text))
        {
            LayUtil.SetAttribute(newField, "top", textTop.Text);
        }
        else
        {
            LayUtil.SetAttribute(newField, "top", "1");
        }
        if (this.radioHtml.Checked == true)
        {
            LayUtil.SetAttribute(newField, "htmleditor", "true");
        }
        else
        {
            LayUtil.SetAttribute(newField, "htmleditor", "false");
        }
        LayUtil.SetAttribute(newField, "htmleditorheight", textHTMLHeight.Text);
        LayUtil.SetAttribute(newField, "htmleditorwidth", textHTMLWidth.Text);
        if (this.chkReadOnly.Checked == true)
        {
            LayUtil.SetAttribute(newField, "fieldreadonly", "true");                        
        }
        else
        {
            LayUtil.SetAttribute(newField, "fieldreadonly", "false");
        }        
        // Range is written only for search forms, where InitCtrl showed its drop-down.
        if (textSrchFormH.Text != "")
        {
            LayUtil.SetAttribute(newField, "range", this.ddRgnSrch.SelectedValue);
        }
        // Request forms get close-required and both ignore flags here, so the request branch of
        // the chain below only handles on-tab.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            if (this.chkReqClose.Checked == true)
            {
                LayUtil.SetAttribute(newField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(newField, "closereq", "false");
            }
            if (this.chkIgnoreBRNew.Checked == true)
            {
                LayUtil.SetAttribute(newField, "IgnoreBRNew", "true");
            }
            else
            {
                LayUtil.SetAttribute(newField, "IgnoreBRNew", "false");
            }
            if (this.chkIgnoreBRUpd.Checked == true)
            {
                LayUtil.SetAttribute(newField, "IgnoreBRUpd", "true");
            }
            else
            {
                LayUtil.SetAttribute(newField, "IgnoreBRUpd", "false");
            }
        }
        // For request forms this first writes ontab="true" with a fresh order whenever the
        // bound column is a description. The block below then overwrites "ontab" from the
        // checkbox. If the box is unchecked, the "ontaborder" written here stays on the element.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            // These checks read the column already set on the new element, from the drop-down or,
            // when UpdateField recreates the field, from the label.
            if ((newField.InnerText == "sys_problemdesc") || (newField.InnerText == "sys_solutiondesc"))
            {
                LayUtil.SetAttribute(newField, "ontab", "true");
                LayUtil.SetAttribute(newField, "ontaborder", GetEmptyOnTabOrder());
            }
        }

        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            if ((newField.InnerText == "sys_problemdesc") || (newField.InnerText == "sys_solutiondesc"))
            {
                if (this.chkOnTab.Checked == true)
                {
                    LayUtil.SetAttribute(newField, "ontab", "true");
                    // GetEmptyOnTabOrder scans only elements already in the document, and newField
                    // is not inserted yet, so the order written for it just above is not counted.
                    LayUtil.SetAttribute(newField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(newField, "ontab", "false");
                }
            }
        }
        else if (textFormH.Text == "problem")
        {
            // Problem, change and action forms write close-required in their own branches, since
            // the earlier close-required block only covers request forms.
            if (this.chkReqClose.Checked == true)
            {
                LayUtil.SetAttribute(newField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(newField, "closereq", "false");
            }
            if ((newField.InnerText == "sys_problem_description") || (newField.InnerText == "sys_problem_cause") || ( newField.InnerText == "sys_problem_solution") )
            {
                if (this.chkOnTab.Checked == true)
                {
                    LayUtil.SetAttribute(newField, "ontab", "true");
                    LayUtil.SetAttribute(newField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(newField, "ontab", "false");
                }
            }
        }
        else if (textFormH.Text == "change")
        {
            if (this.chkReqClose.Checked == true)
            {
                LayUtil.SetAttribute(newField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(newField, "closereq", "false");
            }

            if ((newField.InnerText == "sys_change_description") || (newField.InnerText == "sys_change_impact") || (newField.InnerText == "sys_change_implementation") || (newField.InnerText == "sys_change_rollback"))
            {
                if (this.chkOnTab.Checked == true)
                {
                    LayUtil.SetAttribute(newField, "ontab", "true");
                    LayUtil.SetAttribute(newField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(newField, "ontab", "false");
                }
            }
        }
        else if (textFormH.Text == "solution" || textFormH.Text == "endusersolution")
        {
            if ((newField.InnerText == "sys_problemdesc") || (newField.InnerText == "sys_solutiondesc"))
            {
                if (this.chkOnTab.Checked == true)
                {
                    LayUtil.SetAttribute(newField, "ontab", "true");
                    LayUtil.SetAttribute(newField, "ontaborder", GetEmptyOnTabOrder());
                }
                else
                {
                    LayUtil.SetAttribute(newField, "ontab", "false");
                }
            }
                    
        }
        else if (textFormH.Text == "action")
        {
            if (this.chkReqClose.Checked == true)
            {
                LayUtil.SetAttribute(newField, "closereq", "true");
            }
            else
            {
                LayUtil.SetAttribute(newField, "closereq", "false");
            }
        }
        // With radioSDBack, the element goes before the root's first child when that child has
        // non-empty inner XML, otherwise at the end. Without it, the element goes before the first
        // sys_button1 in document order, or at the end if there is none.
        if (this.radioSDBack.Checked == true)
        {
            if (xmlForm.DocumentElement.FirstChild.InnerXml != "")
            {
                xmlForm.DocumentElement.InsertBefore(newField, xmlForm.DocumentElement.FirstChild);
            }
            else
            {
                xmlForm.DocumentElement.AppendChild(newField);
            }
        }
        else
        {
            XmlNodeList nodelSubmit = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
            if (nodelSubmit.Count > 0)
            {
                //submit button back always there, hard code request form
                //if ,new request form, then need to have a default button.
                xmlForm.DocumentElement.InsertBefore(newField, nodelSubmit[0]);
            }
            else
            {
                xmlForm.DocumentElement.AppendChild(newField);
            }
        }
        
    }//@end AddField()
    /// <summary>
    /// Does nothing without an element key. radioMTLayer edits the matching element's attributes in
    /// place. Otherwise the element is removed and rebuilt by AddField(false), which gives it a new
    /// tag and placement.
    /// </summary>
    private void UpdateField()
    {
        if (textEleH.Text == "")//element id is the key of forms field element
        {
            return;
        }        
        if (this.radioMTLayer.Checked == true)
        {
            // There is no break, so every child carrying this tag is updated the same way.
            foreach (XmlElement nodeField in xmlForm.DocumentElement.ChildNodes)
            {
                if (nodeField.Name == textEleH.Text)
                {
                    //sys_field could not be changed
                    LayUtil.SetAttribute(nodeField, "font-family", ddFont.SelectedValue);
                    LayUtil.SetAttribute(nodeField, "font-size", ddFontSize.SelectedValue);
                    LayUtil.SetAttribute(nodeField, "color", textFieldColor.Text);
                    if (chkRequired.Checked == true)
                    {
                        LayUtil.SetAttribute(nodeField, "userreq", "true");
                    }
                    else
                    {
                        LayUtil.SetAttribute(nodeField, "userreq", "false");
                    }

                    if (LayUtil.IsNumeric(textPlainWidth.Text) == false)
                        LayUtil.SetAttribute(nodeField, "width", LayUtil.TextDefWidth);
                    else
                        LayUtil.SetAttribute(nodeField, "width", textPlainWidth.Text);

                    LayUtil.SetAttribute(nodeField, "caption", textCaption.Text);
                    LayUtil.SetAttribute(nodeField, "tabindex", textTabInd.Text);
                    LayUtil.SetAttribute(nodeField, "height", textPlainHeight.Text);

                    if (LayUtil.IsNumeric(textLeft.Text))
                    {
                        LayUtil.SetAttribute(nodeField, "left", textLeft.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(nodeField, "left", "1");
                    }
                    if (LayUtil.IsNumeric(textTop.Text))
                    {
                        LayUtil.SetAttribute(nodeField, "top", textTop.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(nodeField, "top", "1");
                    }
                    if (this.radioHtml.Checked == true)
                    {
                        LayUtil.SetAttribute(nodeField, "htmleditor", "true");
                    }
                    else
                    {
                        LayUtil.SetAttribute(nodeField, "htmleditor", "false");
                    }
                    LayUtil.SetAttribute(nodeField, "htmleditorheight", textHTMLHeight.Text);
                    LayUtil.SetAttribute(nodeField, "htmleditorwidth", textHTMLWidth.Text);
                    if (chkReadOnly.Checked == true)
                    {
                        LayUtil.SetAttribute(nodeField, "fieldreadonly", "true");
                    }
                    else
                    {
                        LayUtil.SetAttribute(nodeField, "fieldreadonly", "false");
                    }
                    if (textSrchFormH.Text != "")
                    {
                        LayUtil.SetAttribute(nodeField, "range", this.ddRgnSrch.SelectedValue);
                    }
                    if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
                    {
                        if (this.chkReqClose.Checked == true)
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "false");
                        }
                        if (this.chkIgnoreBRNew.Checked == true)
                        {
                            LayUtil.SetAttribute(nodeField, "IgnoreBRNew", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(nodeField, "IgnoreBRNew", "false");
                        }
                        if (this.chkIgnoreBRUpd.Checked == true)
                        {
                            LayUtil.SetAttribute(nodeField, "IgnoreBRUpd", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(nodeField, "IgnoreBRUpd", "false");
                        }
                    }

                    if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
                    {
                        if ((lbFieldName.Text == "sys_problemdesc") || (lbFieldName.Text == "sys_solutiondesc"))
                        {
                            if (this.chkOnTab.Checked == true)
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "true");
                                // An element already on a tab keeps its order; only one without
                                // "ontaborder" takes the next free value. Unticking sets "ontab"
                                // to false and leaves any order in place.
                                string strOnTabO = LayUtil.GetAttribute(nodeField, "ontaborder");
                                if (strOnTabO == "")//new added on tab should get order
                                {
                                    LayUtil.SetAttribute(nodeField, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "false");
                            }
                        }
                    }
                    else if (textFormH.Text == "problem")
                    {
                        if (this.chkReqClose.Checked == true)
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "false");
                        }

                        if ((lbFieldName.Text == "sys_problem_description") || (lbFieldName.Text == "sys_problem_cause") || (lbFieldName.Text == "sys_problem_solution"))
                        {
                            if (this.chkOnTab.Checked == true)
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "true");
                                string strOnTabO = LayUtil.GetAttribute(nodeField, "ontaborder");
                                if (strOnTabO == "")//new added on tab should get order
                                {
                                    LayUtil.SetAttribute(nodeField, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "false");
                            }

                        }
                    }
                    else if (textFormH.Text == "change")
                    {
                        if (this.chkReqClose.Checked == true)
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "false");
                        }
                                          
                        if ((lbFieldName.Text == "sys_change_description") || (lbFieldName.Text == "sys_change_impact") || (lbFieldName.Text == "sys_change_implementation") || (lbFieldName.Text == "sys_change_rollback"))
                        {
                            if (this.chkOnTab.Checked == true)
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "true");
                                string strOnTabO = LayUtil.GetAttribute(nodeField, "ontaborder");
                                if (strOnTabO == "")//new added on tab should get order
                                {
                                    LayUtil.SetAttribute(nodeField, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "false");
                            }
                        }
                    }
                    else if (textFormH.Text == "solution" || textFormH.Text == "endusersolution")
                    {
                        if ((lbFieldName.Text == "sys_problemdesc") || (lbFieldName.Text == "sys_solutiondesc"))
                        {
                            if (this.chkOnTab.Checked == true)
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "true");
                                string strOnTabO = LayUtil.GetAttribute(nodeField, "ontaborder");
                                if (strOnTabO == "")//new added on tab should get order
                                {
                                    LayUtil.SetAttribute(nodeField, "ontaborder", GetEmptyOnTabOrder());
                                }
                            }
                            else
                            {
                                LayUtil.SetAttribute(nodeField, "ontab", "false");
                            }
                        }
                       
                    }
                    else if (textFormH.Text == "action")
                    {
                        if (this.chkReqClose.Checked == true)
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "true");
                        }
                        else
                        {
                            LayUtil.SetAttribute(nodeField, "closereq", "false");
                        }
                    }
                }
            }
        }
        else
        {
            // The rebuild changes the tag: removing sys_field3 when sys_field9 is highest yields
            // sys_field10. Anything AddField does not write, such as readonlyuser children, is
            // dropped. The loop breaks right after RemoveChild because the child list it walks has
            // just changed.
            foreach (XmlElement nodeField in xmlForm.DocumentElement.ChildNodes)
            {
                if (nodeField.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(nodeField);
                    AddField(false);
                    break;
                }
            }
            
            
        }   
    }

    /// <summary>
    /// Writes the whole document as one string to the first store whose key is set. The order is
    /// form (with the request class when one is given), then quick info, then result set for the
    /// session user, then search form. With no key, nothing is written and true is returned.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            if (textReqClassH.Text == "")
            {
                return FormDesignerBR.SaveFormXML(textFormH.Text, xmlForm.InnerXml);
            }
            else
            {
                return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
            }
        }
        else if (textQukInfoH.Text != "")
        {
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if (textRessetH.Text != "")
        {
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }//@end SaveXML

    /// <summary>
    /// Removes the first child with the edited tag, saves, then redirects. The loop breaks at once
    /// because the child list changed. With neither a form nor a search form key, NavigateBack does
    /// nothing and the page renders again.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode nodeField in xmlForm.DocumentElement.ChildNodes)
            {
                if (nodeField.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(nodeField);
                    break;
                }
            }
            SaveXML();
        }
        NavigateBack();
    }
#endregion
#region Private Methods
    /// <summary>
    /// Adds the user-name and Editable columns only when the grid lacks them, so repeated calls
    /// across postbacks add no duplicates. The CheckTemplate is assigned on every call so the
    /// checkboxes refer to this request's page, whose htROUser was just rebuilt.
    /// </summary>
    private void CreateColumns()
    {        
        BoundDataField colUser = (BoundDataField)dgUserList.Columns["UserName"];
        if (colUser == null)
        {
            BoundDataField colNew;
            colNew = new BoundDataField();
            colNew.Key = "UserName";
            colNew.DataFieldName = "sys_username";            
            colNew.Header.Text = Application["appuserterm"].ToString();
            dgUserList.Columns.Add(colNew);
        }
        TemplateDataField colE = (TemplateDataField)dgUserList.Columns["Editable"];
        if (colE == null)
        {
            TemplateDataField colNew;
            colNew = new TemplateDataField();
            colNew.Key = "Editable";
            colNew.Header.Text = "Enable";
            dgUserList.Columns.Add(colNew);
        }
        colE = (TemplateDataField)dgUserList.Columns["Editable"];
        colE.ItemTemplate = new CheckTemplate(this);
        colE.Width = new Unit("40%");
    }
    /// <summary>
    /// Same precedence as the back button: form first, then search form. Response.Redirect with
    /// only a URL ends the request, so nothing after a redirecting call runs.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
           Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);            
        }
        else if (textSrchFormH.Text != "")
        {
             Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);            
        }
    }
#endregion
#region Control event
    #region Dropdown events
    /// <summary>
    /// Changing the chosen column only refreshes which HTML options are visible; it does not change
    /// the mode radios.
    /// </summary>
    protected void ddFieldName_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        this.SetHtmlVisiblity(ddFieldName.SelectedValue);
    }
#endregion    
    #region Radio: Plain / Html
    /// <summary>
    /// Plain mode: the plain width and height become editable and the HTML sizes are locked.
    /// </summary>
    protected void radioPlain_CheckedChanged(object sender, EventArgs e)
    {
        this.SetHtmlEnable(false);
    }

    /// <summary>
    /// Toggles which pair of size boxes is editable. The radio buttons themselves decide what
    /// AddField and UpdateField save as "htmleditor".
    /// </summary>
    private void SetHtmlEnable(bool bEnable)
    {
        if (bEnable == true)
        {
            //allow html widht : widht , and height
            textHTMLHeight.Enabled = true;
            textHTMLWidth.Enabled = true;
            textPlainHeight.Enabled = false;
            textPlainWidth.Enabled = false;
        }
        else
        {
            textHTMLHeight.Enabled = false;
            textHTMLWidth.Enabled = false;
            textPlainHeight.Enabled = true;
            textPlainWidth.Enabled = true;
        }
    }

    protected void radioHtml_CheckedChanged(object sender, EventArgs e)
    {
        this.SetHtmlEnable(true);
    }
#endregion    
#endregion
    
#region UserGrid Template
       /// <summary>
       /// Grid cell template with one auto-posting checkbox per user row. Each click posts back,
       /// and the handler edits the XML and saves at once, apart from the Save button.
       /// </summary>
       private class CheckTemplate : ITemplate
       {
           /// <summary>
           /// Gives the template access to the page's xmlForm, htROUser and element key.
           /// </summary>
           private Admin_FormEditSysField ParentPage;
           public CheckTemplate(Admin_FormEditSysField pPage)
           {
               this.ParentPage = pPage;
           }
           public void InstantiateIn(System.Web.UI.Control container)
           {
               string strBin = "";
               // The grid is bound to a DataSet, so each row's item is a DataRowView. Rows with an
               // empty sys_username get no checkbox.
               strBin = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();
               if (strBin != "")
               {
                   CheckBox MyControl = new CheckBox();
                   MyControl.Checked = IsEnable(strBin);
                   // The user name serves as both the control ID and the "User" attribute the
                   // handler reads back.
                   MyControl.ID = strBin;
                   MyControl.AutoPostBack = true;
                   MyControl.Attributes.Add("User", strBin);//Add array of attributes .. key and value
                   MyControl.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                   container.Controls.Add(MyControl);
               }
           }
   //@end InstantiateIn()
           private bool IsEnable(string strUser)
           {
               // True only when htROUser holds the exact string "true" for this user.
               if (this.ParentPage.htROUser[strUser] != null)
               {
                   if (this.ParentPage.htROUser[strUser].ToString() == "true")
                       return true;                   
               }
               return false;
           }//@end IsEnable()

           protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
           {
               CheckBox myCheck = (CheckBox)sender;
               string strUser = myCheck.Attributes["User"].ToString();
               
               // Ticking appends a readonlyuser element with the user attribute to each child
               // carrying the edited tag, without checking for one already present.
               if (myCheck.Checked == true)
               {
                   foreach (XmlNode nodeMenu in this.ParentPage.xmlForm.DocumentElement.ChildNodes)
                   {
                       if (nodeMenu.Name == ParentPage.textEleH.Text)
                       {
                           XmlElement xmlR = this.ParentPage.xmlForm.CreateElement("readonlyuser");
                           LayUtil.SetAttribute(xmlR, "user", strUser);
                           nodeMenu.AppendChild(xmlR);
                       }
                   }
               }
               else
               {
                   // Unticking removes children of the edited element whose "user" attribute
                   // matches, whatever their tag.
                   foreach (XmlNode nodeMenu in this.ParentPage.xmlForm.DocumentElement.ChildNodes)
                   {
                       if (nodeMenu.Name == ParentPage.textEleH.Text)
                       {
                           foreach (XmlNode nodeReq in nodeMenu.ChildNodes)
                           {
                               if (LayUtil.GetAttribute(nodeReq, "user") == strUser)
                               {
                                   nodeMenu.RemoveChild(nodeReq);
                               }
                           }
                       }
                   }
               }
               // Saves straight away, since the next request reloads xmlForm from the store.
               ParentPage.SaveXML();
           }
       }
#endregion       
}//@end Partial class
