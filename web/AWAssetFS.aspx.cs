/*
 * Shows a grid of the files held in one asset folder, chosen by the numeric FolderId query value.
 * Page_Load checks the login first. On the first request only, InitCtrl validates the folder id
 * and stores it in ViewState. Every request, postbacks included, then rebinds the grid from that
 * stored id. GetTypeDescription wraps a bound row in an AuditTrailEntry to describe it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class AWAssetFS : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // CheckLogin is used when the appallowenduserviewasset setting is exactly "true"; any
        // other value, including a missing one, falls to CheckLoginUser.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
        {
            LayUtil.CheckLogin(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }
        if (!IsPostBack) InitCtrl();
        UpdateList();
    }
    private void InitCtrl()
    {
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            this.Response.End();
            return;
        }
        // The id is kept in ViewState because postbacks skip InitCtrl, yet UpdateList still parses
        // it from here; Response.End stops the request before a non-numeric id reaches int.Parse.
        ViewState["FolderId"] = LayUtil.GetQueryString(Request, "FolderId");
        if (!LayUtil.IsNumeric(ViewState["FolderId"].ToString()))
        {
            this.Response.End();
            return;
        }
        lbTTL.Text = "Audited Data";
        LayUtil.SetFont(this.form1, Application);
    }
    private void UpdateList()
    {
        dg.ClearDataSource();
        dg.DataSource = AssetDA.GetFileInFolder(int.Parse(ViewState["FolderId"].ToString()));
        dg.DataBind();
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

    public string GetTypeDescription(object obj)
    {
        DataRowView view = (DataRowView)obj;
        AuditTrailEntry entry = new AuditTrailEntry(view.Row);
        return entry.GetTypeDescription();
    }
}
