/*
 * Shows the files in one asset folder as a grid, with each row's type description taken from
 * audit-trail data. Page_Load picks which login check applies from the "appallowenduserviewasset"
 * setting. On first load only, InitCtrl reads FolderId from the query string into view state, or
 * ends the response if the feature is off or the id is not numeric. UpdateList then rebinds the
 * grid from that view-state id on every request.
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

public partial class AWAssetFS : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // End users may view this page only when the setting is exactly "true"; any other value
        // uses CheckLoginUser instead of CheckLogin.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
            SolveDex.CheckLogin(Session, Response);
        else
            SolveDex.CheckLoginUser(Session, Response);
        if (!this.IsPostBack)
        {
            InitCtrl();
            
        }
        // Runs on postbacks too, so the grid is refilled on every request using the FolderId kept
        // in view state.
        UpdateList();
    }

    private void InitCtrl()
    {
        if (SysDA.GetSettingValue("appawenabled", Application)!="true")
        {
            Response.End();
            return;
        }

        ViewState["FolderId"] = SolveDex.GetQueryString(Request, "FolderId");
        if (!SolveDex.IsNumeric(ViewState["FolderId"].ToString()))
        {
            Response.End();
            return;
        }

        lbTTL.Text = "Audited Data";
        SolveDex.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        // int.Parse relies on InitCtrl having checked the value with IsNumeric.
        dg.DataSource = AssetDA.GetFileInFolder(int.Parse(ViewState["FolderId"].ToString()));
        dg.DataBind();

    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Attached in OnInit so the handler is in place before any data binding in Page_Load.
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        SolveDex.SetFont(form1, Application);
    }
    /// <summary>
    /// The cast expects a DataRowView; any other item throws InvalidCastException. The type text
    /// comes from an AuditTrailEntry built on the row.
    /// </summary>
    public string GetTypeDescription(object obj)
    {
        DataRowView drv = (DataRowView)obj;
        AuditTrailEntry ate = new AuditTrailEntry(drv.Row);
        return ate.GetTypeDescription();
    }

}
