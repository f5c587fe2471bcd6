/*
 * Lists callbacks for one request or, when no request id is given, for one user, taking both ids
 * from the query string into ViewState on first load. Page_Load checks the login, initializes on
 * the first request, then rebinds the grid on every request, so the public ds field holds fresh
 * data before click handlers run. Deleting first checks the posted id against ds, then hides the
 * confirm dialog and rebinds. Public helpers turn row values into status text and edit links.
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

public partial class Analyst_ReqCallback : System.Web.UI.Page
{
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Runs on postbacks too, so ds is filled before btnDel_Click checks the id against it.
        UpdateList();

    }
    private void InitMyCtrl()
    {
        ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");

        dg.Columns[1].Header.Text = Application["apprequestterm"].ToString();
        dg.Columns[3].Header.Text = Application["appuserterm"].ToString();

        dialogDelConfirm.WindowState  = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState  = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        hlNew.NavigateUrl = "ReqCallbackInfo.aspx?sys_request_id=" + ViewState["sys_request_id"] + "&sys_username=" + ViewState["sys_username"];
        // Hidden when only a user id was passed, so new callbacks are added only under a request.
        hlNew.Visible = ViewState["sys_request_id"].ToString() != "";
        Session["CallbackBack"] = "ReqCallback.aspx?sys_request_id=" + ViewState["sys_request_id"];
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {

        dg.ClearDataSource();

        string strReqID = ViewState["sys_request_id"].ToString();
        string strUserID = ViewState["sys_username"].ToString();
        // A request id wins over a user id; with neither, the response ends with nothing rendered.
        if (strReqID != "")
        {
            ds = RequestDA.GetReqCallback(strReqID);

        }
        else
        {
            if (strUserID != "")
            {
                ds = RequestDA.GetUserCallback(strUserID);

            }
            else
            {
                Response.End();
                return;
                
            }
        }
        // With no tables the grid stays cleared.
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        dg.DataSource = ds;
        dg.DataBind();

    }
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {

        string strID = textNameH.Text;
        // Deletes only when the id appears in the sys_callback_id column of the current list.
        if (LayUtil.ListsValue(ds, "sys_callback_id", strID))
            RequestDA.DeleteReqCallback(strID);
        UpdatePage();
    
    }

    public string GetStatus(object objVal)
    {
        string istatus=objVal.ToString();
        // Both "True" and "true" give Enabled; any other value, such as "1", gives Disabled.
        if (istatus.ToLower()=="true")
        {
            return "Enabled";
        }
        else
        {
            return "Disabled";
        }
       

    }
    public string GetEditUrl(object objVal)
    {
        string strID = objVal.ToString();
        return  "ReqCallbackInfo.aspx?sys_callback_id=" + strID + "&sys_request_id=" + ViewState["sys_request_id"].ToString() + "&sys_username=" + ViewState["sys_username"].ToString();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so it is in place before Page_Load binds rows.
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
}
