/*
 * Shows the request templates of one request class as a grid of links, each opening
 * SelReqTemplateApply.aspx with that template's id. The class comes from the reqclass query string
 * on the first request and is kept in view state. The grid is rebound on every request, postbacks
 * included.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using System.Data;

public class SelReqTemplate : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTLTemplate;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgReqTemplate;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        if (!this.IsPostBack) {
            InitCtrl();
        }
        UpdateTemplateList();
    }

    #region frontend function
    private void InitCtrl()
    {
        // Kept in view state so that later postbacks reuse the class from the first request.
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        this.lbTTLTemplate.Text = Application["apprequestterm"] + " Template";
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateTemplateList()
    {
        string reqclass = ViewState["reqclass"].ToString();

        // An empty class leaves the grid unbound.
        if (reqclass == "")
        {

        }
        else
        {
            // The column and its cell template must exist before the data is bound.
            AddColumn(dgReqTemplate);
            dgReqTemplate.DataSource = RequestDA.GetReqTemplateByClass(reqclass);
            dgReqTemplate.DataBind();
        }
    }

    private void AddColumn(WebDataGrid dgResult)
    {
        string key = "sys_requesttemplate";

        TemplateDataField col = (TemplateDataField)dgResult.Columns[key];

        // The column is added only once, while the cell template is reassigned on every call.
        if (col == null)
        {

            TemplateDataField tddfCell = new TemplateDataField();
                tddfCell.Key = key;
            dgResult.Columns.Add(tddfCell);

        }
        col = (TemplateDataField)dgResult.Columns[key];

        col.ItemTemplate = new RequestCell();

    }

    #endregion

    #region define template class
    private class RequestCell: ITemplate
    {

        public RequestCell()
        {

        }

        public void InstantiateIn(System.Web.UI.Control container)
        {

            HyperLink hlRequest = new HyperLink();

            // Each cell reads its bound DataRowView: sys_request_id goes into the link address and
            // sys_requesttemplate becomes the link text.
            hlRequest.NavigateUrl = "SelReqTemplateApply.aspx?templateid=" + ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString();
            hlRequest.Text = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requesttemplate"].ToString();

            container.Controls.Add(hlRequest);

        }
    }
    #endregion

    #region Web Form Designer generated code
    override protected void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Attached in OnInit, so the handler is in place before Page_Load binds the grid.
        this.dgReqTemplate.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

    }

    #endregion

    #region event handle

    private void dg_InitializeRow(Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Runs once per grid row and reapplies the font to the whole form.
        LayUtil.SetFont(form1, Application);
    }

    #endregion

}
