/*
 * Shows the cost records of one request in a grid with a total, and deletes a chosen cost together
 * with its transactions. The request id is read from the query string on first load and kept in
 * ViewState, so every later postback takes it from there. UpdateList refills the public ds on
 * every load, and the delete handler checks the posted id against that freshly loaded ds before
 * removing anything. Links to the transaction page carry the request id, and the session value
 * holds the address to return to.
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

public partial class ReqCost : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Costs of the current request, reloaded by UpdateList on every request; IsReqCost depends on
    /// it being filled before the delete handler runs.
    /// </summary>
    public DataSet ds;

    #region Inialization
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, after InitMyCtrl on first load, so ds is current before
        // btnDel_Click checks against it.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        // Any id that is not numeric ends the response, so later code can rely on a numeric id in
        // ViewState.
        if (!LayUtil.IsNumeric(ViewState["sys_request_id"].ToString()))
        {
            Response.End();
            return;
        }
        Session["CostkBack"] = "ReqCost.aspx?sys_request_id=" + ViewState["sys_request_id"];
        hlCostAdd.NavigateUrl = "CostTransn.aspx?back=Req&sys_request_id=" + ViewState["sys_request_id"];
        lbTTL.Text = "Costs Summary for " + Application["apprequestterm"] + " '" + ViewState["sys_request_id"] + "'";

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }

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
        dg.ClearDataSource();
        ds = CostDA.GetReqCost(ViewState["sys_request_id"].ToString());
        // With no table returned, the grid stays cleared and the total label keeps its earlier
        // text.
        if (ds == null || ds.Tables.Count <= 0) return;

        DataSet dsTotal = CostDA.GetReqTotalCost(ViewState["sys_request_id"].ToString());
        if (dsTotal != null && dsTotal.Tables.Count > 0 && dsTotal.Tables[0].Rows.Count > 0)
        {
            lbCostTotal.Text = "Total: " + CostDA.FormatCost(dsTotal.Tables[0].Rows[0]["CostTotal"], SysDA.GetSettingValue("appcostcurrency", Application));
        }
        else
        {
            // With no total row, the label shows the currency setting followed by 0.00, so a
            // setting of "$" gives "Total: $0.00".
            lbCostTotal.Text = "Total: " + SysDA.GetSettingValue("appcostcurrency", Application) + "0.00";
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
        string strCostId = textIDH.Text;
        // The id comes from a text box posted by the client, so a cost is deleted only if it is
        // among this request's rows in ds; otherwise nothing is removed and the list is just
        // redrawn.
        if (IsReqCost(strCostId))
        {
            // Transactions are removed before the cost they belong to.
            CostDA.DelCostTransactions(strCostId);
            CostDA.DelCost(strCostId);
        }
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }

    private bool IsReqCost(string strCostId)
    {
        if (ds == null || ds.Tables.Count <= 0 || !ds.Tables[0].Columns.Contains("sys_cost_id")) return false;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (dr["sys_cost_id"].ToString() == strCostId) return true;
        }
        return false;
    }

    /// <summary>
    /// For cost 7 on request 12 this gives
    /// CostTransn.aspx?back=Req&amp;sys_cost_id=7&amp;sys_request_id=12.
    /// </summary>
    public string GetTransactionUrl(object objVal)
    {
        string strCostId = objVal.ToString();
        return "CostTransn.aspx?back=Req&sys_cost_id=" + strCostId + "&sys_request_id=" + ViewState["sys_request_id"];
    }
    #endregion
}
