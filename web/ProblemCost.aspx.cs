/*
 * Lists the cost records for one problem with a running total, and deletes a cost on request. The
 * first load checks that the problem-cost feature is on and that the problem id is numeric. It
 * then stores the id in ViewState and sets a return URL in Session for the cost transaction page.
 * Every request reloads the grid and the total from CostDA. Deletion reads the chosen id from a
 * hidden text box and acts only if that id appears in this problem's cost list.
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
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;

public class ProblemCost : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // The page is only available when the apprpclevel setting is exactly "true". Otherwise
            // the response ends empty.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            InitMyCtrl();
        }

        UpdateList();
    }
    private void InitMyCtrl()
    {
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        if (!LayUtil.IsNumeric(this.ViewState["sys_problem_id"].ToString()))
        {
            Response.End();
            return;
        }

        // Stored in Session so that the cost transaction page can send the user back to this
        // problem's list.
        Session["CostBack"] = "ProblemCost.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];

        lbTTL.Text = "Costs for Problem '" + this.ViewState["sys_problem_id"] + "'";
        hlCostAdd.NavigateUrl = "CostTransn.aspx?back=Problem&sys_problem_id=" + this.ViewState["sys_problem_id"];

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;


        //--------Font
        LayUtil.SetFont(form1, Application);
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Wired in OnInit so the handler is attached before the grid binds during load.
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // Reapplies the form font as each grid row is created.
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        dg.ClearDataSource();

        ds = CostDA.GetProblemCost(this.ViewState["sys_problem_id"].ToString());
        if (ds == null || ds.Tables.Count <= 0) return;

        string currency = SysDA.GetSettingValue("appcostcurrency", Application);

        //--------Total cost
        DataSet ds1 = CostDA.GetProblemTotalCost(this.ViewState["sys_problem_id"].ToString());
        if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
        {
            lbCostTotal.Text = "Total: " + CostDA.FormatCost(ds1.Tables[0].Rows[0]["CostTotal"], currency);
        }
        else
        {
            // With no total row, the label shows the currency setting followed by "0.00".
            lbCostTotal.Text = "Total: " + currency + "0.00";
        }

        dg.DataSource = ds;
        dg.DataBind();

    }
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

        UpdateList();
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string sys_cost_id = textIDH.Text;

        // The id comes from a client-editable text box, so it must appear in this problem's own
        // cost list before anything is deleted.
        if (LayUtil.ListsValue(CostDA.GetProblemCost(this.ViewState["sys_problem_id"].ToString()), "sys_cost_id", sys_cost_id))
        {
            // Transactions are deleted before the cost itself, so no transactions are left for a
            // cost that has been removed.
            CostDA.DelCostTransactions(sys_cost_id);
            CostDA.DelCost(sys_cost_id);
        }

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        
        UpdatePage();
    }
    /// <summary>
    /// Builds the link to a cost's transaction page. It carries both the cost id and the problem
    /// id, so the target page knows which record to open and which problem list to return to.
    /// </summary>
    public string GetTransactionUrl(object objVal)
    {
        string sys_cost_id = objVal.ToString();
        return "CostTransn.aspx?back=Problem" + "&sys_cost_id=" + sys_cost_id + "&sys_problem_id=" + this.ViewState["sys_problem_id"];
    }



    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbCostTotal;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.WebControls.ImageButton btnDel;
    protected System.Web.UI.WebControls.Label lbDelMSG;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected System.Web.UI.WebControls.TextBox textIDH;
    protected System.Web.UI.WebControls.TextBox textOP;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.HyperLink hlCostAdd;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
