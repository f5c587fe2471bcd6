/*
 * Shows the cost records of one problem, chosen by a numeric "sys_problem_id" query value, with
 * their total, and deletes a chosen cost. Page_Load checks the login. On the first request it also
 * checks a setting and keeps the id in ViewState. On every request it then rebinds the grid
 * through UpdateList, which also fills the shared ds field. btnDel_Click runs after Page_Load, so
 * IsProblemCost tests the posted id against rows loaded in that same request. Only then are the
 * cost's transactions and the cost itself deleted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Telerik.Web.UI;

using Infragistics.WebUI.WebDataInput;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Documents.Excel;
using Infragistics.WebUI.Shared;

public partial class ProblemCost : System.Web.UI.Page
{
    /// <summary>
    /// Reloaded by UpdateList on every request; IsProblemCost relies on it being filled before the
    /// delete handler runs.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        //Security Check
        LayUtil.CheckLoginUser(Session, Response);

        // Put user code to initialize the page here
        if (!IsPostBack)
        {
            // Unless the "apprpclevel" setting is exactly "true", the first request ends with no
            // page output; postbacks skip this check.
            Boolean bOk = (SysDA.GetSettingValue("apprpclevel", Application) == "true");
            if (bOk == false)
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
        // Kept in ViewState so postbacks reuse the id from the first request; a non-numeric value
        // ends the response before any control is set up.
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        if (!LayUtil.IsNumeric(this.ViewState["sys_problem_id"].ToString()))
        {
            Response.End();
            return;
        }
        // Records this page's address with the problem id under the session key "CostkBack".
        Session["CostkBack"] = "ProblemCost.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
        lbTTL.Text = "Costs for Problem '" + this.ViewState["sys_problem_id"] + "'";
        hlCostAdd.NavigateUrl = "CostTransn.aspx?back=Problem&sys_problem_id=" + this.ViewState["sys_problem_id"];

        // Both dialogs start hidden; btnDel_Click hides the confirm dialog again after a delete.
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // Cleared first so no old rows remain; if the query returns nothing, the grid stays empty
        // and the total label keeps its previous text.
        dg.ClearDataSource();

        ds = CostDA.GetProblemCost(this.ViewState["sys_problem_id"].ToString());

        if ((ds == null) || (ds.Tables.Count == 0))
        {
            return;
        }
        string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);
        DataSet dsTotal = CostDA.GetProblemTotalCost(this.ViewState["sys_problem_id"].ToString());
        if ((dsTotal != null) &&
            (dsTotal.Tables.Count > 0) &&
            (dsTotal.Tables[0].Rows.Count > 0))
        {
            // The total comes from the "CostTotal" column of the first row, formatted with the
            // currency setting. With no rows the text is built by hand, so a setting of "$" gives
            // "Total: $0.00".
            lbCostTotal.Text = "Total: " + CostDA.FormatCost(dsTotal.Tables[0].Rows[0]["CostTotal"], strCurrency);
        }
        else
        {
            lbCostTotal.Text = "Total: " + strCurrency + "0.00";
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
        // textIDH carries the id of the cost picked for deletion across the postback.
        string strId = textIDH.Text;
        // Deletes only when the id is one of this problem's rows; transactions are removed before
        // the cost they belong to.
        if (IsProblemCost(strId))
        {
            CostDA.DelCostTransactions(strId);
            CostDA.DelCost(strId);
        }

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }

    private bool IsProblemCost(string strId)
    {
        // Linear scan comparing ids as strings; with no data loaded, nothing counts as this
        // problem's cost.
        if (ds == null || ds.Tables.Count <= 0) return false;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (dr["sys_cost_id"].ToString() == strId) return true;
        }
        return false;
    }

    public string GetTransactionUrl(object objVal)
    {
        // Keeps the problem id in the link so the transaction page can carry it along.
        string strId = objVal.ToString();
        return "CostTransn.aspx?back=Problem&sys_cost_id=" + strId + "&sys_problem_id=" + this.ViewState["sys_problem_id"];
    }
}
