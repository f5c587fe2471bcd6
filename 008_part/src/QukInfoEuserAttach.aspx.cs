/*
 * Lists the attachments stored for one end user, named by the sys_eusername query string, in a
 * grid whose cells link to GetEuserAttachment.aspx, and deletes one on request. Page_Load checks
 * the login, keeps the user name in ViewState, ends the response when an end user asks for another
 * user's list, and then rebuilds the grid through UpdateList. AddColumn gives each column a
 * RequestCell template that renders its hyperlink. btnDel_Click deletes the chosen file for the
 * same user and rebinds.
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
using Infragistics.Web.UI.ListControls;

public partial class QukInfoEuserAttach : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
        if (Session["EuserDocAttach"] == (object)"EuserDocument")
        {
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
		    LayUtil.CheckLoginUser(Session, Response);
        }

        lbTTL.Text = "End User Attachments";

		if(!IsPostBack)
		{
            // Only the first request reads the query string; postbacks such as a delete reuse this
            // stored name.
            this.ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
		}
        //An end user sees and deletes only their own attachments.
        if (Session["Role"].ToString() == "enduser" && this.ViewState["sys_eusername"].ToString().ToLower() != Session["User"].ToString().ToLower())
        {
            // Both names are lowercased, so "Bob" and "bob" match; on a mismatch the response ends
            // before any grid is bound.
            Response.End();
            return;
        }
		dialogDelConfirm.WindowState = DialogWindowState.Hidden;
		// Runs on every request, postbacks included, so the grid is rebuilt each time.
		UpdateList();
	}

	private void UpdateList()
	{
		dgAttach.ClearDataSource();

		AddColumn(dgAttach, "AttachDate");
		AddColumn(dgAttach, "FileName");
				
		dgAttach.DataSource = RequestDA.GetEuserAttachment(ViewState["sys_eusername"].ToString());
		dgAttach.DataBind();
	}

	private void AddColumn(WebDataGrid dgResult, string strField)
	{
		// The column is added only once, but its template is replaced on every call so that it
		// carries the current user name.
		TemplateDataField templateColumn = (TemplateDataField)dgResult.Columns[strField];

		if (templateColumn == null)
		{
			templateColumn = new TemplateDataField();
			templateColumn.Key = strField;

			dgResult.Columns.Add(templateColumn);
		}
		
		templateColumn = (TemplateDataField)dgResult.Columns[strField];
        
        templateColumn.ItemTemplate = new RequestCell(strField, ViewState["sys_eusername"].ToString(), this);
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		dgAttach.InitializeRow+=new InitializeRowEventHandler(dg_InitializeRow);
	}
	private void dg_InitializeRow(object sender, RowEventArgs e)
	{
		LayUtil.SetFont(form1, Application);
	}
	//ReportModeGrid
	//old fashion
	private class RequestCell : System.Web.UI.ITemplate
	{
		string strField;
		string strEuser;
		QukInfoEuserAttach ParentPage;
		public RequestCell(string field
			, string Euser
			, QukInfoEuserAttach page)
		{
			strField = field;
			strEuser = Euser;
			ParentPage = page;
		}
		public void InstantiateIn(System.Web.UI.Control container)
		{
			// The link always targets the FileName column, whatever field the cell shows, and both
			// query values are URL-encoded.
			string strFileName= ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();
			HyperLink hl=new HyperLink();
			hl.NavigateUrl="~/GetEuserAttachment.aspx?fn="+ParentPage.Server.UrlEncode(strFileName)+"&sys_eusername="+ParentPage.Server.UrlEncode(strEuser);
			hl.Text=((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();
			
			//open link
			string strExt=LayUtil.GetFileExt(strFileName).ToLower();
			// Lowercasing makes "Report.PDF" give "pdf", so it opens in a new window; any
			// extension not listed opens in the same window.
			if( strExt == "txt" || strExt == "doc" || strExt == "xls" || strExt == "pdf" || strExt == "htm" || strExt == "bmp" || strExt == "jpg" || strExt == "jpeg" || strExt == "gif" || strExt == "mht")
			{
				hl.Target="_blank";
			}

			container.Controls.Add(hl);
		}
	}

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // The file name comes from textNameH, and the delete is limited to the user held in
        // ViewState.
        string strFileName = textNameH.Text;
        RequestDA.DelEAttachFile(this.ViewState["sys_eusername"].ToString(), strFileName);

        //finish
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
}
