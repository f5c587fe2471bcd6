/*
 * Shows the installed applications of one asset, named by the AssetID query string, in the grid
 * dg. The login check depends on the appallowenduserviewasset setting: CheckLogin when it is
 * "true", otherwise CheckLoginUser. On first load the response ends if appawenabled is not "true"
 * or the id is not numeric. Every request rebinds the grid from the id kept in ViewState.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Infragistics.Web.UI.GridControls;

/// <summary>
/// This page display local applications for a lsd asse.
/// </summary>
public partial class AWAssetAppInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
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
        if (LayUtil.IsNumeric(ViewState["AssetID"].ToString()) == false)
        {
            Response.End();
            return;
        }

        lbTTL.Text = "Installed applications";
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        // int.Parse relies on the numeric check done in InitCtrl on first load.
        dg.DataSource = AssetDA.GetAssetAppItems(int.Parse(ViewState["AssetID"].ToString()));
        dg.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
}
