/*
 * Manages the change-type list through a grid of all types, an edit dialog for adding or updating,
 * a delete confirm with a dependency check, and a jump to the CAB group template page. textOP
 * holds the mode ("Add" or "Update") and textTypeH holds the type's current name, so SaveChgType
 * knows which record to rename and a rename is not checked against itself. A sys_changetype query
 * value opens the editor on that type on first load. The list is reloaded on every request and
 * again after each save or delete.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_LibChgType : System.Web.UI.Page
{
	public DataSet ds;
	protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // Runs before the first-load branch on every request, so the grid is bound on postbacks
        // too.
        UpdateList();
        if (!IsPostBack)
        {
			InitMyCtrl();
        }
    }
	private void InitMyCtrl()
	{
		btnCabGroup.ToolTip="Manage Approval Cab group Template";
		dialogInfo.WindowState = DialogWindowState.Hidden;
		dialogInfo.Header.CaptionText = "Edit Change Type";
		dialogDelConfirm.WindowState = DialogWindowState.Hidden;
		dialogHidden.WindowState = DialogWindowState.Hidden;
		LayUtil.SetFont(form1, Application);
		// The decoded query value is kept in ViewState; an empty value leaves the editor closed.
		this.ViewState["sys_changetype"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_changetype"));
		string strType=this.ViewState["sys_changetype"].ToString();
		if(strType!="")
		{
			EditPre(strType);
		}
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		dgChangeType.InitializeRow +=new InitializeRowEventHandler(dg_InitializeRow);
	}
	private void dg_InitializeRow(object sender, RowEventArgs e)
	{
		LayUtil.SetFont(form1, Application);
	}

	private void UpdateList()
	{
		dgChangeType.ClearDataSource();
		
		ds=LibChgTypeDA.GetList("");
		
		dgChangeType.DataSource=ds;
		dgChangeType.DataBind();
	}
	protected void btnEditPre_Clicked(object sender, EventArgs e)
	{
		LinkButton btn = (LinkButton)sender;
		string strType=btn.CommandArgument;
		EditPre(strType);
	}
	private void EditPre(string strType)
	{
		lbMSG.Text="";
		textTypeH.Text=strType;

		DataSet ds=LibChgTypeDA.GetList(strType);
		
		// An unknown type returns early, leaving the dialog closed and the fields as they were.
		if(ds==null||ds.Tables.Count==0||ds.Tables[0].Rows.Count==0)
		{
			return;
		}

		DataRow dr=ds.Tables[0].Rows[0];
		
		textType.Text=dr["sys_changetype"].ToString();
		textDesc.Text=dr["sys_changetype_description"].ToString();

		textOP.Text="Update";

		dialogInfo.Header.CaptionText = "Edit Change Type";
		dialogInfo.WindowState=DialogWindowState.Normal;
		textType.Focus();
	}
	protected void btnCabGroup_Click(object sender, ImageClickEventArgs e)
	{
		// Redirects only when validation and the save both succeed, passing textTypeH, which by
		// then holds the saved name.
		if(!SaveChgType())
		{
			return;
		}
		Response.Redirect("LibChgTypeCabTemplate.aspx?sys_changetype="+Server.UrlEncode(textTypeH.Text));
	}
	protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
	{
		SaveChgType();
	}

	protected bool SaveChgType()
	{
		if(textType.Text=="")
		{
			lbMSG.Text="Type cannot be empty";
			return false;
		}

		string strOP=textOP.Text;
		string strOldType=textTypeH.Text;
		string strNewType=textType.Text;

		//validate
		if(!LayUtil.IsValidName(textType.Text))
		{
			lbMSG.Text="Name can only consist of Characters and Numbers.";
			return false;
		}

		//save
		if(strOP=="Add")
		{
			//check exist
			if(LibChgTypeDA.CheckExist(textType.Text))
			{
				lbMSG.Text="'"+textType.Text+"' already exists.";
				return false;
			}
			LibChgTypeDA.Insert(textType.Text,textDesc.Text);
		}
		else if(strOP=="Update")
		{
			//check exist
			if((strOldType!=textType.Text)&&(LibChgTypeDA.CheckExist(textType.Text)))
			{
				lbMSG.Text="'"+textType.Text+"' already exists.";
				return false;
			}
			LibChgTypeDA.Update(strOldType,textType.Text,textDesc.Text);
		}

		//save done
		textTypeH.Text=strNewType;

		UpdatePage();
		return true;
	}

	private void UpdatePage()
	{
		dialogInfo.WindowState=DialogWindowState.Hidden;
		dialogDelConfirm.WindowState=DialogWindowState.Hidden;
		UpdateList();
	}

   protected void btnDel_Click(object sender, ImageClickEventArgs e)
	{
		string strType=textTypeH.Text;
		//check
		int iRecordNo=LibChgTypeDA.CheckDependant(strType);
		// Refuses the delete while changes still use the type; a count of 3 shows "against 3
		// Changes" and leaves the dialog open.
		if(iRecordNo>0)
		{
			lbDelMSG.Text="The Change Type is against "+iRecordNo.ToString()+" Changes";
			return;
		}

		//Delete Content
		LibChgTypeDA.Delete(strType);
	
		//finish
		dialogDelConfirm.WindowState=DialogWindowState.Hidden;
		UpdatePage();
	}
	protected void dgChangeType_PageIndexChanged(object sender, PagingEventArgs e)
	{

	}
}
