/*
 * Shows the user data values of one asset in a grid. The appallowenduserviewasset setting decides
 * which login check applies. On first load InitCtrl stores AssetID and CatID from the query string
 * in ViewState, and ends the response if the asset feature is off or either id is not numeric.
 * UpdateList then rebinds on every request from those ViewState values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI;

public partial class AWAssetUserData : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // With the setting "true", CheckLogin is used; any other value uses CheckLoginUser.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
        {
            LayUtil.CheckLogin(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }
        if (!this.IsPostBack)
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
        {
            ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
            ViewState["CatID"] = LayUtil.GetQueryString(Request, "CatID");
        }
        if (LayUtil.IsNumeric(ViewState["AssetID"].ToString()) == false
            || LayUtil.IsNumeric(ViewState["CatID"].ToString()) == false)
        {
            Response.End();
            return;
        }

        lbTTL.Text = "User Data";

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {

        dg.ClearDataSource();
        // int.Parse relies on the numeric checks InitCtrl made on the first load, since the ids
        // come back from ViewState.
        dg.DataSource = AssetDA.GetUserDataVal(int.Parse(ViewState["AssetID"].ToString()), int.Parse(ViewState["CatID"].ToString()));
        dg.DataBind();

    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #region UserMethod
    public string GetTypeDescription(object obj)
    {
        // obj must be a DataRowView; its underlying row is wrapped in AuditTrailEntry, which
        // supplies the text.
        DataRowView drView = (DataRowView)obj;
        AuditTrailEntry entry = new AuditTrailEntry(drView.Row);
        return entry.GetTypeDescription();
    }

    #endregion
}
