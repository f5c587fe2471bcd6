/*
 * Shows the change history of one asset in a grid. Page_Load picks the login check by whether end
 * users may view assets. On first load InitCtrl ends the response unless the asset feature is
 * enabled and AssetID is numeric, then stores the id in ViewState. UpdateList parses that id on
 * every request, and each row's type text comes from an AuditTrailEntry built from the bound row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.DirectoryServices;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
 
public partial class AWAssetHis : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // With end-user viewing on, the general login check is used; otherwise the stricter user
        // check applies.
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

        ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID"); 

        // A non-numeric id ends the response here, before UpdateList can parse it.
        if (!LayUtil.IsNumeric(ViewState["AssetID"].ToString()))
        {
            Response.End();
            return;
        }
        lbTTL.Text = "Asset Change History";
       LayUtil.SetFont(form1, Application);
    }



    private void UpdateList()
    {
        // The grid is cleared before each rebind.
        dg.ClearDataSource();

        dg.DataSource = AssetDA.GetAssetHisItems(Int32.Parse(ViewState["AssetID"].ToString()));
        dg.DataBind();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    public string GetTypeDescription(object obj)
    {
        // The grid passes a DataRowView; its underlying DataRow builds the entry.
        DataRowView drow = (DataRowView)obj;
        AuditTrailEntry aTrail = new AuditTrailEntry(drow.Row);
        return aTrail.GetTypeDescription();

    }
}
