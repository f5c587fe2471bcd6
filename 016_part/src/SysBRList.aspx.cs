/*
 * Lists business rules of one kind, chosen by the sys_businessrule_type query value: "r" for
 * request rules, "p" for problem rules and "c" for change rules. On first load it sets the title
 * and the add link, and for "p" and "c" it ends the response unless the apprpclevel setting is
 * "true". Every load reads the type again from the query string, fetches the matching list into
 * ds, gives the Enabled column a checkbox template and rebinds the grid. Deleting removes a rule's
 * selections and actions before the rule itself, and ticking or clearing a checkbox posts back and
 * writes the new enabled state at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class SysBRList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Filled by UpdateList on each load; it stays null when the type is not r, p or c.
    /// </summary>
    public DataSet ds;

    #region Initialization
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only an administrator login may reach this page, and the check runs before any other
        // work.
        LayUtil.CheckLoginAdmin(Session, Response);        
        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        UpdateList();
    }
    
    private void InitMyCtrl()
    {
        // The type is kept in ViewState for GetBRInfoUrl, while UpdateList reads it afresh from
        // the query string on every request.
        ViewState["sys_businessrule_type"] = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        string strBRType = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        hlBRAdd.NavigateUrl = "SysBRInfo.aspx?sys_businessrule_id=&sys_businessrule_type=" + strBRType;
        // For "r" the title names the request term only when apprpclevel is "true"; a type other
        // than r, p or c leaves the title as it is and still shows the page.
        if (strBRType == "r"){
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                lbTTL.Text = "Manage " + Application["apprequestterm"] + " Business Rules";
            }
            else
            {
                lbTTL.Text = "Manage Business Rules";
            }
        }        
        else if (strBRType == "p")
        {
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            lbTTL.Text = "Manage Problem Business Rules";
        }
        else if (strBRType == "c")
        {
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            lbTTL.Text = "Manage Change Business Rules";
        }        

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;        
        dialogHidden.WindowState = DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    #region Events
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);        
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    #region Update List
    private void UpdateList()
    {
        // An unknown type picks no list, so ds stays null and the grid is left empty.
        string strType = LayUtil.GetQueryString(Request, "sys_businessrule_type");

        dg.ClearDataSource();        
        if (strType == "r")
        {
            ds = BusinessRuleDA.GetReqBRList();
        }
        else if (strType == "p"){
            ds = BusinessRuleDA.GetProblemBRList();
        }
        else if (strType == "c"){
            ds = BusinessRuleDA.GetChgBRList();
        }
        if (ds == null || ds.Tables.Count <=0) return;
        // The template has to be in place before DataBind, since each checkbox is built from its
        // bound row.
        CreateEnableCol();
        
        dg.DataSource = ds;
        dg.DataBind();        
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strBRId = textIDH.Text;
        // Selections and actions go first, then the rule row; the id is taken from the hidden text
        // box as posted.
        BusinessRuleDA.DelSelByBRId(strBRId);
        BusinessRuleDA.DelActionByBRId(strBRId);
        BusinessRuleDA.DelBRById(strBRId);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }   

    public string GetBRInfoUrl(object objVal) 
    { 
        string strBRId = objVal.ToString(); 
        return "SysBRInfo.aspx?sys_businessrule_id=" + strBRId + "&sys_businessrule_type=" + ViewState["sys_businessrule_type"]; 
    }  
    #endregion

    #region Enable
    private void CreateEnableCol()
    {
        // The grid's Enabled column must be a TemplateDataField, or this cast throws.
        TemplateDataField enableCol = (TemplateDataField)dg.Columns["Enabled"];
        enableCol.ItemTemplate = new CheckEnableTemplate();
    }

    /// <summary>
    /// Builds one checkbox per bound row; UpdateList sets it and rebinds on every request, so the
    /// checkboxes exist again on each postback.
    /// </summary>
    private class CheckEnableTemplate : ITemplate
    {
        public CheckEnableTemplate()
        {
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string BRId = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_businessrule_id"].ToString();
            string strEnabled = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_enabled"].ToString();
            // Rows with an empty id get no checkbox.
            if (BRId != "")
            {
                CheckBox chkEnabled = new CheckBox();
                // Only the exact text "true" ticks the box; any other value shows it unticked.
                chkEnabled.Checked = (strEnabled == "true");
                // The ID includes the rule id so each row's box is distinct, e.g. rule 5 gives
                // "chk5"; the BRId attribute carries the id to the change handler.
                chkEnabled.ID = "chk" + BRId;                               
                chkEnabled.AutoPostBack  = true;
                chkEnabled.Attributes.Add("BRId", BRId);                
                chkEnabled.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
                container.Controls.Add(chkEnabled);
            }
        }

        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox chkEnabled = (CheckBox)sender;            
            string strBRId = chkEnabled.Attributes["BRId"].ToString();
            string strEnabled = "false";
            if (chkEnabled.Checked) strEnabled = "true";            
            // Stores "true" or "false" for the rule at once; this handler does not reload the
            // grid.
            BusinessRuleDA.EnalbeBR(strBRId, strEnabled);
        }
    }

    #endregion
}
