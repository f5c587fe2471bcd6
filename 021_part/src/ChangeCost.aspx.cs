/*
 * Shows the cost records of one change, with a formatted grand total, and deletes a chosen cost.
 * On the first request the page stops unless the "apprpclevel" setting is "true" and the query
 * string holds a numeric change id. That id is kept in ViewState, so it must be stored before
 * UpdateList reads it. UpdateList runs on every request and fills the shared ds field, which the
 * delete handler later checks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class ChangeCost : System.Web.UI.Page {
    public DataSet ds;

    /// <summary>
    /// Page events run before click handlers, so ds is always reloaded before btnDel_Click reads
    /// it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack) {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl() {
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true") {
            Response.End();
            return;
        }
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        if (LayUtil.IsNumeric(ViewState["sys_change_id"].ToString()) == false) {
            Response.End();
            return;
        }

        // Stores this page's address in the session under CostkBack, tied to the current change
        // id.
        Session["CostkBack"] = "ChangeCost.aspx?sys_change_id=" + ViewState["sys_change_id"];
        hlCostAdd.NavigateUrl = "CostTransn.aspx?back=Change&sys_change_id=" + ViewState["sys_change_id"];
        lbTTL.Text = "Cost Summary for Change '" + ViewState["sys_change_id"] + "'";

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e) {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    /// <summary>
    /// Reapplies the form font each time the grid initializes a row.
    /// </summary>
    private void dg_InitializeRow(object sender, RowEventArgs e) {
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// The grid is bound only when the cost query returns at least one table; otherwise the grid
    /// stays cleared.
    /// </summary>
    private void UpdateList() {
        dg.ClearDataSource();

        ds = CostDA.GetChangeCost(ViewState["sys_change_id"].ToString());
        if (ds != null && ds.Tables.Count > 0) {
            string csym = SysDA.GetSettingValue("appcostcurrency", Application);
            DataSet dsCost = CostDA.GetChangeTotalCost(ViewState["sys_change_id"].ToString());
            // With no total row, the text falls back to zero, e.g. a currency setting of "$" gives
            // "Total: $0.00".
            if (dsCost != null && dsCost.Tables.Count > 0 && dsCost.Tables[0].Rows.Count > 0)
                lbCostTotal.Text = "Total: " + CostDA.FormatCost(dsCost.Tables[0].Rows[0]["CostTotal"], csym);
            else
                lbCostTotal.Text = "Total: " + csym + "0.00";

            dg.DataSource = ds;
            dg.DataBind();
        }
    }

    private void UpdatePage() {
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// textIDH holds the id of the cost picked for deletion; its transactions are removed first,
    /// then the cost itself.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e) {
        string sid = textIDH.Text;
        if (IsChangeCost(sid)) {
            CostDA.DelCostTransactions(sid);
            CostDA.DelCost(sid);
        }
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }

    /// <summary>
    /// Accepts an id only if it matches sys_cost_id in a row of this change's cost list. For
    /// example, with rows 5 and 7 loaded, "9" returns false and nothing is deleted.
    /// </summary>
    private bool IsChangeCost(string sid) {
        if (ds == null || ds.Tables.Count <= 0) return false;
        foreach (DataRow dr in ds.Tables[0].Rows) {
            if (dr["sys_cost_id"].ToString() == sid) return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the transaction link for one cost row, e.g. cost 12 on change 40 gives
    /// CostTransn.aspx?back=Change&amp;sys_cost_id=12&amp;sys_change_id=40.
    /// </summary>
    public string GetTransactionUrl(Object objVal) {
        string queryString = objVal.ToString();
        return "CostTransn.aspx?back=Change&sys_cost_id=" + queryString + "&sys_change_id=" + ViewState["sys_change_id"];
    }
}
