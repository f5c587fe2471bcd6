/*
 * Lists the business rules of one type ("r", "p" or "c", taken from the query string) in a grid,
 * with links to edit or add rules. The grid is re-bound on every request so that each row's enable
 * checkbox is rebuilt and its CheckedChanged event can fire on postback. Ticking a checkbox posts
 * back and switches that rule on or off at once. Deleting removes a rule's dependent records and
 * then the rule itself, and rebuilds the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;

public partial class SysBRList : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        UpdateList();
    }

    private void InitMyCtrl()
    {
        // The type is kept in ViewState for GetBRInfoUrl, which builds the edit links after
        // postbacks.
        ViewState["sys_businessrule_type"] = LayUtil.GetQueryString(Request, "sys_businessrule_type");

        string BRType = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        // An empty id tells the info page to create a new rule of this type.
        hlBRAdd.NavigateUrl = "SysBRInfo.aspx?sys_businessrule_id=&sys_businessrule_type=" + BRType;

        if (BRType == "r")
        {
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                lbTTL.Text = "Manage " + Application["apprequestterm"] + " Business Rules";
            }
            else
            {
                lbTTL.Text = "Manage Business Rules";
            }
        }
        else if (BRType == "p")
        {
            // Problem and change rules are available only when the apprpclevel setting is "true".
            // Otherwise the response is ended with no content.
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                lbTTL.Text = "Manage Problem Business Rules";
            }
            else
            {
                Response.End();
                return;
            }
        }
        else if (BRType == "c")
        {
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                lbTTL.Text = "Manage Change Business Rules";
            }
            else
            {
                Response.End();
                return;
            }
        }

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        //Font
        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        //Page Font
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        string BRType = LayUtil.GetQueryString(Request, "sys_businessrule_type");

        // Any other type leaves ds null, so the grid is cleared and left empty.
        dg.ClearDataSource();

        if(BRType == "r")
        { ds = BusinessRuleDA.GetReqBRList(); }
        else if (BRType == "p")
        {ds = BusinessRuleDA.GetProblemBRList(); }
        else if (BRType == "c")
        { ds = BusinessRuleDA.GetChgBRList(); }

        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        // The template must be attached before DataBind so that each row gets its checkbox when it
        // is created.
        this.CreateEnableCol();

        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // The rule id comes from the hidden textIDH box, not from the grid.
        string BRId = textIDH.Text;

        // Selections and actions are deleted before the rule that owns them.
        BusinessRuleDA.DelSelByBRId(BRId);

        BusinessRuleDA.DelActionByBRId(BRId);

        BusinessRuleDA.DelBRById(BRId);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    /// <summary>
    /// Grid Functions
    /// </summary>
    public string GetBRInfoUrl(object objVal)
    {
        string BRId = objVal.ToString();

        return "SysBRInfo.aspx?sys_businessrule_id=" + BRId + "&sys_businessrule_type=" + ViewState["sys_businessrule_type"];
    }

    private void CreateEnableCol()
    {
        //Create template for the enabled column
        Infragistics.Web.UI.GridControls.TemplateDataField tmpcol_enabled = (Infragistics.Web.UI.GridControls.TemplateDataField)this.dg.Columns["Enabled"];
        tmpcol_enabled.ItemTemplate = new CheckEnableTemplate();
    }

    /// <summary>
    /// Builds the enable checkbox for one grid row from that row's DataRowView.
    /// </summary>
    class CheckEnableTemplate : ITemplate
    {
        public CheckEnableTemplate() { }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string BRId = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem))["sys_businessrule_id"].ToString();
            string sys_enabled = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem))["sys_enabled"].ToString();

            // Rows with no rule id get no checkbox. The box is ticked only when sys_enabled is
            // exactly "true", so "True" or "1" shows as unticked.
            if (BRId != "")
            {
                CheckBox cbox = new CheckBox();
                cbox.Checked = (sys_enabled == "true");
                // The "chk" prefix plus the id gives each row a distinct control ID. The id is
                // also stored as an attribute so the handler can tell which rule was toggled.
                cbox.ID = "chk" + BRId;
                cbox.AutoPostBack = true;
                cbox.Attributes.Add("BRId", BRId);
                cbox.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(cbox);
            }
        }

        /// <summary>
        /// Saves the new state as the string "true" or "false", straight from the checkbox.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbox = (CheckBox)sender;
            string BRId = cbox.Attributes["BRId"].ToString();
            string blnenabled = "false";

            if(cbox.Checked)
            { blnenabled = "true"; }

            BusinessRuleDA.EnalbeBR(BRId, blnenabled);
        }
    } 
}
