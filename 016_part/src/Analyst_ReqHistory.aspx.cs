/*
 * Shows the change history of one request in a grid, with an optional filter by a column of the
 * request table. Page_Load checks the login on every hit. On the first load only, InitCtrl stores
 * the request id in ViewState, sets the title and two column captions, and fills the field
 * dropdown. UpdateList then rebinds the grid on every load from that ViewState id and the selected
 * field, so InitCtrl must have run first.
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

public partial class Analyst_ReqHistory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }

        // Runs on postbacks too, reading the id from ViewState rather than the query string.
        UpdateList();
    }
    private void InitCtrl()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        // An empty id ends the response, so the first load never reaches UpdateList without an id.
        if (ViewState["sys_request_id"].ToString() == "")
        {
            Response.End();   // no more processing
        }
        // The id comes straight from the query string, so it is HTML-encoded before going into the
        // label.
        lbTTL.Text = "History for " + Application["apprequestterm"] + " Id " + HttpUtility.HtmlEncode(ViewState["sys_request_id"].ToString());

        ((Infragistics.Web.UI.GridControls.FieldCaption)this.dgHistory.Columns[1].Header).Text = Application["appuserterm"].ToString();
        ((Infragistics.Web.UI.GridControls.FieldCaption)this.dgHistory.Columns[2].Header).Text = Application["appenduserterm"].ToString();

        Infragistics.Web.UI.ListControls.DropDownItem newitem;
        newitem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        ddField.Items.Add(newitem);

        DataSet ds;
        ds = DataDesignDA.GetTblCol("request");
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each column name is both the text and the value, so the value UpdateList reads
                // from ddField is a column name.
                newitem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                ddField.Items.Add(newitem);
            }
        }
        LayUtil.SetFont(form1, Application);

    }

    private void UpdateList()
    {
        // The old source is cleared so rows from the previous bind do not linger.
        dgHistory.ClearDataSource();

        string strField;
        strField = ddField.SelectedValue;

        DataSet ds;
        ds = RequestDA.GetReqHistory(ViewState["sys_request_id"].ToString(), strField);

        dgHistory.DataSource = ds;
        dgHistory.DataBind();                
    }
    protected void ddField_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // Page_Load has already called UpdateList on this postback, so the grid is bound a second
        // time with the same selection.
        UpdateList();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Hooked in OnInit so every grid row re-applies the page font settings as it is
        // initialized.
        this.dgHistory.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
}
