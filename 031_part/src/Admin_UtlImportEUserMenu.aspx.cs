/*
 * Admin page that lists the files waiting to be imported in a grid, and lets an administrator
 * upload new CSV or TXT files or delete listed ones. Every request checks the admin login and then
 * rebinds the grid from SysUtlDA's file list, so uploads and deletes show up in the same response.
 * The title and the hidden dialog state are set only on the first load.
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
using Infragistics.Web.UI.LayoutControls;


	public partial class Admin_UtlImportEUserMenu : System.Web.UI.Page
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
			LayUtil.CheckLoginAdmin(Session,Response);
			if (!IsPostBack)
			{
				InitCtrl();
			}	
			// Runs on postbacks too, so the grid is bound again before any click handler runs.
			UpdateList();
		}


		private void InitCtrl()
		{
			lbTTL.Text="Import "+Application["appenduserterm"];
			dialogInfo.WindowState=DialogWindowState.Hidden;
		}


		private void UpdateList()
		{
			dg.ClearDataSource();
			DataSet ds=SysUtlDA.GetImportFileList(Server);
			dg.DataSource=ds;
			dg.DataBind();
			LayUtil.SetFont(form1,Application);
		}


		#region dg event
		protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			ImageButton btn=(ImageButton)sender;
			string strPath=btn.CommandArgument;

			SysUtlDA.DelImportFile(strPath);
			UpdateList();

			// Redirecting issues a fresh GET, so refreshing the browser afterwards does not resend
			// the delete postback.
			Page.Response.Redirect("UtlImportEUserMenu.aspx");
		}


		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			dg.InitializeRow+=new InitializeRowEventHandler(dg_InitializeRow);
		}


		private void dg_InitializeRow(object sender, RowEventArgs e)
		{
			//apply the selected font
			LayUtil.SetFont(form1,Application);
		}
		#endregion


		#region file upload
		protected void btnUpload_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string strFileName=fuMain.FileName;

			// The extension is lowercased first, so "DATA.CSV" passes the check and "data.xls" is
			// rejected.
			string ext=LayUtil.GetFileExt(strFileName).ToLower();
			if(ext!="csv" && ext!="txt")
			{
				lbMSG.Text="You can only upload CSV or TXT files.";
				return;
			}

			try
			{
				fuMain.SaveAs(UtlDA.GetImportFileFullPath(strFileName));
				dialogInfo.WindowState=DialogWindowState.Hidden;
				UpdateList();
			}
			catch
			{
				lbMSG.Text="Failed to upload file.";
				return;
			}
		}
		#endregion




	}
