/*
 * Shows the change history of one asset in a grid. Page_Load first checks the login, then on the
 * first request InitCtrl checks the feature switch and the AssetID query value and keeps the id in
 * ViewState. On every request, UpdateList rebinds the grid from that stored id.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security; 
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration; 
using Infragistics.Web.UI.GridControls;

public partial class AWAssetHis : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the setting is exactly "true", CheckLogin is used; any other value, including a
        // missing one, leads to CheckLoginUser.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
        {
            LayUtil.CheckLogin(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }
        if (!IsPostBack)
        {
            InitCtrl();
        }
        UpdateList();
    }

    private void InitCtrl()
    {
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            Response.End();
            return;
        }

        // ViewState keeps the id across postbacks, where InitCtrl does not run but UpdateList
        // still needs it.
        this.ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
        if (!LayUtil.IsNumeric(this.ViewState["AssetID"].ToString()))
        {
            Response.End();
            return;
        }

        lbTTL.Text = "Asset Change History";

        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        // int.Parse only sees an id that passed IsNumeric on the first request, because
        // Response.End stops the request otherwise.
        dg.DataSource = AssetDA.GetAssetHisItems(int.Parse(this.ViewState["AssetID"].ToString()));
        dg.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    void dg_InitializeRow(Object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    public string GetTypeDescription(object obj)
    {
        // obj must be a DataRowView from the bound rows; its row is wrapped in an AuditTrailEntry,
        // whose description is returned.
        DataRowView rowView = (DataRowView)obj;
        AuditTrailEntry entry = new AuditTrailEntry(rowView.Row);
        return entry.GetTypeDescription();
    }
}
