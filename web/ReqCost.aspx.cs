/*
 * Shows the costs recorded for one request in the grid dg, with a total label, a link to add a
 * cost and links to each cost's transactions, and deletes a cost when asked. The request id is
 * read from the query string on first load and kept in ViewState, so postbacks reuse it. Page_Load
 * reloads the list on every request, which fills ds before btnDel_Click runs and lets that handler
 * check the posted id against the current list.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Infragistics.Web.UI.GridControls;

public partial class ReqCost : System.Web.UI.Page
{
    /// <summary>
    /// Filled by UpdateList on every request; btnDel_Click checks ids against it.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session,Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Runs on postbacks too, so the grid is rebound and ds is current before any click
        // handler.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        // A non-numeric or missing id ends the response before any link or label is set.
        if (!LayUtil.IsNumeric(this.ViewState["sys_request_id"].ToString()))
        {
            Response.End();
            return;
        }
        Session["CostBack"] = "ReqCost.aspx?sys_request_id=" + this.ViewState["sys_request_id"];
        hlCostAdd.NavigateUrl = "CostTransn.aspx?back=Req&sys_request_id=" + this.ViewState["sys_request_id"];
        lbTTL.Text = "Costs Summary for " + Application["apprequestterm"] + " '" + this.ViewState["sys_request_id"] + "'";

        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        this.dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(this.form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The row handler is attached in OnInit so it is in place before the grid binds during
        // Page_Load.
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Reapplies the font to the whole form each time a grid row is initialised.
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();

        ds = CostDA.GetReqCost(this.ViewState["sys_request_id"].ToString());
        // With no data set, the grid stays cleared and the total label keeps whatever text it had.
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        DataSet dsTotal = CostDA.GetReqTotalCost(this.ViewState["sys_request_id"].ToString());
        // When no total row comes back, the label shows the configured currency followed by 0.00.
        if (dsTotal != null && dsTotal.Tables.Count > 0 && dsTotal.Tables[0].Rows.Count > 0)
        {
            lbCostTotal.Text = "Total: " +
            CostDA.FormatCost(dsTotal.Tables[0].Rows[0]["CostTotal"], SysDA.GetSettingValue("appcostcurrency", Application));
        }
        else
        {
            lbCostTotal.Text = "Total: " + SysDA.GetSettingValue("appcostcurrency", Application) + "0.00";
        }

        dg.DataSource = ds;
        dg.DataBind();
    }

    private void UpdatePage()
    {
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strID = this.textIDH.Text;

        // A cost is deleted only when its id is found in the list loaded for this request; its
        // transactions are removed first, then the cost itself.
        if (LayUtil.ListsValue(ds, "sys_cost_id", strID))
        {
            //Delete all cost transactions
            CostDA.DelCostTransactions(strID);

            //Delete cost
            CostDA.DelCost(strID);
        }

        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // UpdatePage hides the dialog again and reloads the list, because ds was read before the
        // delete and still holds the removed cost.
        UpdatePage();
    }

    /// <summary>
    /// Builds the transactions link for one cost, carrying back=Req and the current request id from
    /// ViewState.
    /// </summary>
    public string GetTransactionUrl(object objVal)
    {
        string strID = objVal.ToString();
        return "CostTransn.aspx?back=Req&sys_cost_id=" + strID + "&sys_request_id=" + this.ViewState["sys_request_id"];
    }
}
