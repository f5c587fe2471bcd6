/*
 * Lists the callbacks of one problem, or of one user when no problem id is given, in a grid and
 * lets a listed callback be deleted. Page_Load checks the login and, on first load, ends the
 * response when the callback setting is off. Otherwise InitMyCtrl keeps the query values in
 * ViewState. UpdateList then rebinds the grid on every request, postbacks included, so ds is
 * filled before the delete handler reads it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI.WebDataInput;


public partial class ProblemCallback : System.Web.UI.Page 
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {   //check if callback is enabled
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }

            InitMyCtrl();
        }

        // This runs on postbacks too, and btnDel_Click depends on the ds filled here because click
        // events fire after Page_Load.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // UpdateList and GetEditUrl read these values back from ViewState on later postbacks.
        ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");

        ViewState["sys_problem_id"] =  LayUtil.GetQueryString(Request, "sys_problem_id");

        // A new callback of this problem; its page comes back here, as the request's and change's callbacks do.
        hlNew.NavigateUrl = "ProblemCallbackInfo.aspx?sys_problem_id=" + ViewState["sys_problem_id"] + "&sys_username=" + ViewState["sys_username"];
        hlNew.Visible = ViewState["sys_problem_id"].ToString() != "";
        Session["CallbackBack"] = "ProblemCallback.aspx?" + Request.QueryString.ToString();

        dg.Columns[1].Header.Text = "Problem ID";     
        dg.Columns[3].Header.Text = Application["appuserterm"].ToString();

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();

        string sys_id = ViewState["sys_problem_id"].ToString();
        string su = ViewState["sys_username"].ToString();

        // A problem id takes precedence over a user name. With neither, the response ends and no
        // grid is bound.
        if (sys_id != "")
        {
            ds = ProblemDA.GetProblemCallback(sys_id);
        }
        else if (su != "")
        {
            ds = RequestDA.GetUserCallback(su);
        }
        else
        {
            Response.End();
            return;
        }

        if (ds == null) return;
        if (ds.Tables.Count <= 0) return;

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
        string sys_id = textNameH.Text;

        // The id comes from a hidden text box and is deleted only if it matches a sys_callback_id
        // in the list just loaded.
        if (LayUtil.ListsValue(ds, "sys_callback_id", sys_id))
            ProblemDA.DeleteProblemCallback(sys_id);

        UpdatePage();
    }

    public string GetStatus(object objVal)
    {
        string strVal = objVal.ToString();

        // The check ignores case, so "True" and "true" give Enabled, while any other text, such as
        // "False" or "", gives Disabled.
        if (strVal.ToLower() == "true")
            return "Enabled";
        else
            return "Disabled";
    }

    public string GetEditUrl(object objVal)
    {
        string strVal = objVal.ToString();

        // The link carries both context values, so the edit page keeps the same problem or user.
        // For example, callback 7 under problem 12 with no user gives
        // sys_callback_id=7&sys_problem_id=12&sys_username=.
        return "ProblemCallbackInfo.aspx?sys_callback_id=" + strVal + 
            "&sys_problem_id=" + ViewState["sys_problem_id"].ToString() + 
            "&sys_username=" + ViewState["sys_username"].ToString();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);     

        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // The form font is reapplied as each grid row is built.
        LayUtil.SetFont(form1, Application);
    }
}
