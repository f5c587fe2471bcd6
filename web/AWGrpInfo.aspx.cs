/*
 * Shows the assets of one asset group in a grid. Page_Load first checks login, with the check
 * chosen by a setting. On the first load, InitCtrl stores the AssetGroup query value in ViewState
 * and titles the page and first grid column by AssetDA.bDomain. Every load then rebinds the grid
 * from that stored value.
 */
using System;

public class AWGrpInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected new System.Web.Profile.DefaultProfile Profile {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance {
        get { return (ASP.global_asax)(this.Context.ApplicationInstance); }
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
           LayUtil.CheckLogin(Session, Response);
        else
           LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
        }
        // Runs on postbacks too, and reads the group from ViewState rather than the query string.
        UpdateList();
    }

    private void InitCtrl()
    {
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            // Response.End stops the request here, so UpdateList never runs.
            Response.End();
            return;
        }
        ViewState["AssetGroup"] = LayUtil.GetQueryString(Request, "AssetGroup");
        if (ViewState["AssetGroup"].ToString() == "")
        {
            Response.End();
            return;
        }

        if (AssetDA.bDomain)
        {
             lbTTL.Text = "Domain";
             dg.Columns[0].Header.Text = "Domain";
         }
        else
        {
             lbTTL.Text = "Location";
             dg.Columns[0].Header.Text = "Location";
         }

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        // Passes the same bDomain flag that chose the column header.
        dg.DataSource=AssetDA.GetAssets(AssetDA.bDomain,ViewState["AssetGroup"].ToString());
        dg.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Wired in OnInit, before Page_Load binds the grid, so rows raise this handler.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);

    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
         LayUtil.SetFont(form1, Application);
    }
}
