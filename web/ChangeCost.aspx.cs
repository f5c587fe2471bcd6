/*
 * Lists the cost records of one change, given by the numeric sys_change_id query value, with a
 * total and a delete action. On the first request only, InitMyCtrl checks the apprpclevel setting
 * and the id, then stores the id in ViewState. It also saves this page's address in Session and
 * hides both dialogs. Page_Load then calls UpdateList on every request, which refills the public
 * ds field. btnDel_Click relies on that refill having run before it, since it only deletes ids
 * found in ds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;



public partial class ChangeCost : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack) InitMyCtrl();
        UpdateList();
    }
    private void InitMyCtrl()
    {
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            this.Response.End();
            return;
        }
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        if (!LayUtil.IsNumeric(ViewState["sys_change_id"].ToString()))
        {
            this.Response.End();
            return;
        }

        // Session["CostBack"] holds this page's address for the current change, e.g.
        // "ChangeCost.aspx?sys_change_id=42" when the id is 42.
        Session["CostBack"] = "ChangeCost.aspx?sys_change_id=" + ViewState["sys_change_id"].ToString();
        hlCostAdd.NavigateUrl = "CostTransn.aspx?back=Change&sys_change_id=" + ViewState["sys_change_id"].ToString();
        lbTTL.Text = "Cost Summary for Change '" + ViewState["sys_change_id"].ToString() + "'";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(this.form1, Application);
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = CostDA.GetChangeCost(ViewState["sys_change_id"].ToString());
        // When no cost data comes back, the grid stays cleared and the total label keeps whatever
        // text it had.
        if (ds == null) return;
        if (ds.Tables.Count <= 0) return;
        string curr = SysDA.GetSettingValue("appcostcurrency", Application);
        DataSet ds1 = CostDA.GetChangeTotalCost(ViewState["sys_change_id"].ToString());
        if ((ds1 != null)&&(ds1.Tables.Count > 0)&&(ds1.Tables[0].Rows.Count > 0))
        {
            lbCostTotal.Text = "Total: " + CostDA.FormatCost(ds1.Tables[0].Rows[0]["CostTotal"], curr);
        }
        else
        {
            // With no total row the label is built by hand, e.g. a currency setting of "$" gives
            // "Total: $0.00".
            lbCostTotal.Text = "Total: " + curr + "0.00";
        }
        dg.DataSource = ds;
        dg.DataBind();
    }
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }
    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string id = textIDH.Text;
        // The id from the hidden text box must be numeric and must appear in the sys_cost_id
        // column of ds, which holds only this change's costs, so no other cost can be deleted from
        // here. ds was already filled by Page_Load, which runs before this click handler.
        if (!LayUtil.IsNumeric(id) || !LayUtil.ListsValue(ds, "sys_cost_id", id))
        {
            UpdatePage();
            return;
        }
        // The cost's transactions are removed before the cost row itself.
        CostDA.DelCostTransactions(id);
        CostDA.DelCost(id);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // The grid was bound in Page_Load before the delete, so it is rebound here to drop the
        // removed row.
        UpdatePage();
    }
    public string GetTransactionUrl(Object objVal)
    {
        string objid = objVal.ToString();
        // The link carries the cost id, this change's id from ViewState and back=Change.
        return("CostTransn.aspx?back=Change&sys_cost_id=" + objid + "&sys_change_id=" + ViewState["sys_change_id"].ToString());
    }


}
