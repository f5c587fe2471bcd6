/*
 * Admin page for listing, editing and deleting global closed periods, each a begin and end time
 * shown as a row in a grid. Page_Load checks the admin login and rebinds the grid from UserDA on
 * every request. The grid's edit button puts the period id and an operation name into hidden text
 * boxes and opens a dialog with the stored dates. The save button reads those boxes back on the
 * next postback and inserts or updates the period, then rebinds the grid. Deleting removes a
 * period by id and also rebinds.
 */
using System;
using System.Data;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class Admin_SysGlobalCP : System.Web.UI.Page
{
    #region Property
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return this.Context.Profile as System.Web.Profile.DefaultProfile; }
    }
	
    protected ASP.global_asax ApplicationInstance
    { 
        get { return this.Context.ApplicationInstance as ASP.global_asax; }
    }
	
	#endregion

    #region Page Events

    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);        
        
        // The list is rebound on every request, postbacks included, so the grid buttons exist when
        // their click events fire.
        this.UpdateSusList();

        if (!IsPostBack)
        {
            this.InitMyCtrl();
        }
    }

    /// <summary>
    /// Runs only on the first request, so both dialogs start hidden and a later postback keeps
    /// whatever state they were given.
    /// </summary>
    private void InitMyCtrl()
    {             
        dialogCPInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }
    #endregion

    protected void btnEditCPListPre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        System.Web.UI.WebControls.ImageButton imgEdit = (System.Web.UI.WebControls.ImageButton)sender;
        // CommandArgument carries the period id of the clicked grid row; keeping it in a hidden
        // box carries it to the save postback.
        String strSusId = imgEdit.CommandArgument;
        this.textCPSusIdH.Text = strSusId;

        // textOP tells btnCPSave_Click whether to update or insert; any other value saves nothing.
        this.textOP.Text = "Update";

        this.dialogCPInfo.Header.CaptionText = "Edit Closed Period";

        lbCPMSG.Text = "";

        DataSet ds = UserDA.GetCPSus(strSusId);
        // If no row comes back, the dialog still opens, with the pickers keeping their earlier
        // values.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            String strSTime = dr["sys_suspend_begin"].ToString();
            // An empty database value leaves the picker with its previous value.
            if (strSTime != "")
                this.dateStart.Value = DateTime.Parse(strSTime);

            String strETime = dr["sys_suspend_end"].ToString();
            if (strETime != "")
                this.dateEnd.Value = DateTime.Parse(strETime);
        }
             

        dialogCPInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    protected void btnCPSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {

        // Both dates must be given before they are read.
        if (dateStart.Value == null || dateEnd.Value == null)
        {
            this.lbCPMSG.Text = "You must specify both a begin point and an end point.";
            return;
        }
        // After the null checks, the casts expect the pickers to return DateTime values.
        DateTime sSUS = (DateTime)dateStart.Value;
        DateTime eSUS = (DateTime)dateEnd.Value;

        // Equal begin and end dates are allowed.
        if (DateTime.Compare(sSUS, eSUS) > 0)
        {
            this.lbCPMSG.Text = "You must sepcify a begin point before the end point.";
            return ;
        }

        String strCmd = textOP.Text;
        String strSusId = textCPSusIdH.Text;
        if (strCmd == "Add")
        {
            // The logged-in user name from Session is recorded with the period.
            UserDA.InsertGlobalCPSus(sSUS, eSUS, Session["User"].ToString());
        }
        else if (strCmd == "Update")
        {
            // The id comes from the hidden box filled by the edit button, so an update only
            // targets a row chosen in the grid.
            UserDA.UpdCPSus(strSusId, sSUS, eSUS, Session["User"].ToString());
        }

        // do my update here again
        this.UpdateSusList();

        // The dialog is hidden only after a save; each validation failure returns early and leaves
        // it open with the message in lbCPMSG.
        dialogCPInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    private void UpdateSusList()
    {
        DataSet ds = UserDA.GetGlobalCP();

        this.dgCPList.ClearDataSource();
        this.dgCPList.DataSource =  ds;
        this.dgCPList.DataBind();
    }
    protected void btnSusDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {        
        System.Web.UI.WebControls.ImageButton img = (System.Web.UI.WebControls.ImageButton)sender;
        String strSusId = img.CommandArgument;
        
        UserDA.DelSus(strSusId);

        // do my update here again
        this.UpdateSusList();
    }
    
}
