/*
 * Shows the callbacks for one request id or one username, both taken from the query string, in the
 * grid dg. On the first request, InitMyCtrl saves those query values in ViewState, sets two column
 * headers from Application values, hides the dialogs and stores a return link in Session. Every
 * load, postbacks included, then refills ds and rebinds the grid through UpdateList. Deleting
 * checks the chosen id against that freshly loaded ds.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Utilities;
using System.Web.SessionState;

using WNVData;

public partial class Analyst_ReqCallback : System.Web.UI.Page
{
	/// <summary>
	/// Filled during Page_Load, which runs before click handlers, so btnDel_Click sees this
	/// request's rows.
	/// </summary>
	public DataSet ds;
	protected void Page_Load(object sender, EventArgs e)
	{
        LayUtil.CheckLoginUser(Session, Response);
		if (!IsPostBack)
        {
        	InitMyCtrl();
        }

        // Depends on the ViewState keys that InitMyCtrl sets on the first request.
        UpdateList();

	}

	private void InitMyCtrl()
	{
		ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");
		ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");

		string strTmp;

		strTmp = Application["apprequestterm"].ToString();
		dg.Columns[1].Header.Text = strTmp;

		strTmp = Application["appuserterm"].ToString();
		dg.Columns[3].Header.Text = strTmp;

		dialogDelConfirm.WindowState = DialogWindowState.Hidden;
		dialogHidden.WindowState = DialogWindowState.Hidden;

		Session["CallbackBack"] = "ReqCallback.aspx?sys_request_id=" + ViewState["sys_request_id"];
		LayUtil.SetFont(form1, Application);

	}

	private void UpdateList()
	{
		dg.ClearDataSource();
		String strId = ViewState["sys_request_id"].ToString();
		String strUser = ViewState["sys_username"].ToString();
		// The request id wins over the username; with neither, the response ends and nothing is
		// bound.
		if (strId != "")
		{
			ds = RequestDA.GetReqCallback(strId);
		}
		else if (strUser != "")
		{
			ds = RequestDA.GetUserCallback(strUser);
		}
		else
		{
			Response.End();
			return;
		}
		if (ds == null || ds.Tables.Count <= 0) return;

		dg.DataSource = ds;
		dg.DataBind();
	}

	private void UpdatePage()
	{
	    dialogDelConfirm.WindowState = DialogWindowState.Hidden;
		UpdateList();
	}
	protected void btnDel_Click(object sender, ImageClickEventArgs e)
	{
		String strId = textNameH.Text;
		// Only ids present in the list just loaded are deleted.
		if (LayUtil.ListsValue(ds, "sys_callback_id", strId))
			RequestDA.DeleteReqCallback(strId);
		UpdatePage();
	}

	public string GetStatus(object objVal)
	{
		string strVal = objVal.ToString();
		// The check ignores case, so "True" gives "Enabled" and any other value gives "Disabled".
		if (strVal.ToLower() == "true")
			return "Enabled";
		else
			return "Disabled";
	}

	public string GetEditUrl(object objVal)
	{
		String strId = objVal.ToString();
		return "ReqCallbackInfo.aspx?sys_callback_id=" + strId + "&sys_request_id=" + ViewState["sys_request_id"]
					+ "&sys_username=" + ViewState["sys_username"];
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
	}

	private void dg_InitializeRow(Object sender, RowEventArgs e)
	{
		LayUtil.SetFont(form1, Application);
	}
}
