/*
 * Shows the user data values of one asset within one category in grid dg. Page_Load first checks
 * the login, using the broader check when the appallowenduserviewasset setting is "true". On first
 * load, InitCtrl validates the AssetID and CatID query values and keeps them in ViewState. On
 * every request, UpdateList rebinds the grid from those stored ids.
 */
using System.Data;

public partial class AWAssetUserData
  : System.Web.UI.Page
{


  protected void Page_Load(object sender, System.EventArgs e)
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

    // Runs on postbacks too, reading the ids from ViewState instead of the query string.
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
    ViewState["CatID"] = LayUtil.GetQueryString(Request, "CatID");

    // Both ids must be numeric, since UpdateList parses them with int.Parse.
    if (!LayUtil.IsNumeric(ViewState["AssetID"].ToString()))
    {
      Response.End();
      return;
    }

    if (!LayUtil.IsNumeric(ViewState["CatID"].ToString()))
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
    dg.DataSource = AssetDA.GetUserDataVal(int.Parse(ViewState["AssetID"].ToString()), int.Parse(ViewState["CatID"].ToString()));
    dg.DataBind();
  }

  protected override void OnInit(System.EventArgs e)
  {
    base.OnInit(e);

    dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
  }

  void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
  {
    LayUtil.SetFont(form1, Application);
  }

  public string GetTypeDescription(object obj)
  {
    DataRowView row = (DataRowView)obj;
    AuditTrailEntry a = new AuditTrailEntry(row.Row);

    return a.GetTypeDescription();
  }
}
