/*
 * Shows the change history of one request in a grid, with a drop-down that picks the column used
 * to order it. The first load reads the request id from the query string into ViewState and fills
 * the column headers and the drop-down. Every load, postbacks included, then rebinds the grid from
 * RequestDA.GetReqHistory.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Analyst_ReqHistory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
        // Runs outside the IsPostBack check, so the grid is rebound on every request using
        // whatever column the drop-down holds.
        UpdateList();
    }

    #region user methods
    #region initial control
    private void InitCtrl()
    {
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        // A missing id ends the response at once, so no page is rendered.
        if (this.ViewState["sys_request_id"].ToString() == "")
        {
            Response.End();
            return;
        }
        // The id is HTML-encoded because it comes straight from the query string.
        lbTTL.Text = "History for " + Application["apprequestterm"] + " Id " + HttpUtility.HtmlEncode(this.ViewState["sys_request_id"].ToString());
        dgHistory.Columns[1].Header.Text = Application["appuserterm"].ToString();
        dgHistory.Columns[2].Header.Text = Application["appenduserterm"].ToString();
        Infragistics.Web.UI.ListControls.DropDownItem drItem1;
        // This first entry has an empty value, so the history can load without a chosen sort
        // column.
        drItem1 = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");

        ddField.Items.Add(drItem1);

        DataSet dsTblCol = DataDesignDA.GetTblCol("request");
        if (dsTblCol != null && dsTblCol.Tables.Count > 0)
        {
            foreach (DataRow dr in dsTblCol.Tables[0].Rows)
            {
                drItem1 = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                ddField.Items.Add(drItem1);
            }
        }
        LayUtil.SetFont(form1, Application);
    }
    #endregion initial control

    #region UpdateList
    private void UpdateList()
    {
        // The drop-down's selected value becomes the sort field; (None) passes an empty string.
        dgHistory.ClearDataSource(); string sortField = ddField.SelectedValue;
        DataSet ds = RequestDA.GetReqHistory(this.ViewState["sys_request_id"].ToString(), sortField);
        dgHistory.DataSource = ds;
        dgHistory.DataBind();
    }
    #endregion UpdateList

    #region ddField_ValueChanged
    protected void ddField_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }
    #endregion ddField_ValueChanged

    #endregion user methods

    #region dgLogs handlers
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Attached in OnInit, so the handler is in place before the grid binds data later in the
        // page life cycle.
        this.dgHistory.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Reapplies the page font as each grid row is initialized.
        LayUtil.SetFont(form1, Application);
    }
    #endregion
}
