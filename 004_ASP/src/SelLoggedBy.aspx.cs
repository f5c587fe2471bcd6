/*
 * A popup picker listing two logged-by choices: the application's user term and its end-user term,
 * whose values are the placeholders {{user}} and {{enduser}}. Clicking one calls effect_loggedby
 * on the opener window with that value and the element id from the query string, then closes the
 * popup. The Clear link sends an empty value instead. The element id is saved in ViewState on
 * first load, while the grid is rebuilt and rebound on every request.
 */
using System;
using System.Data;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Account;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;
using System.Web.UI;

public class SelLoggedBy : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	protected System.Web.UI.ScriptManager ScriptManager1;
	protected System.Web.UI.WebControls.Label lbTTL;
	protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
	protected System.Web.UI.WebControls.HyperLink hlClear;
	protected System.Web.UI.UpdatePanel UpdatePanel1;
	protected System.Web.UI.HtmlControls.HtmlForm form1;

	protected System.Web.Profile.DefaultProfile Profile
	{
		get
		{
			return ((System.Web.Profile.DefaultProfile) (this.Context.Profile));
		}
	}
	protected ASP.global_asax ApplicationInstance
	{
		get
		{
			return ((ASP.global_asax) (this.Context.ApplicationInstance));
		}
	}
	
public DataSet ds; 
	
	protected void Page_Load(object sender, EventArgs e)
	{
	  	
		LayUtil.CheckLoginUser(Session,Response);
		
	  	if (!this.IsPostBack)
        {
 			InitMyCtrl();
		}
		// This runs on postbacks too, recreating the table and the template column before binding.
		UpdateList();
		
	}
	
	void InitMyCtrl()
	{
	
		lbTTL.Text = "Select";
		
		this.ViewState["element"] = LayUtil.GetQueryString(Request,"element");
		// The element id goes through JsUrlArg because it is embedded in a single-quoted string
		// inside a javascript: URL.
		hlClear.NavigateUrl = "javascript:window.opener.effect_loggedby('','" + JsUrlArg(ViewState["element"].ToString()) + "');self.close();";
		hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
		hlClear.Text = "Clear";
		
	}

	void UpdateList()
	{
		dg.ClearDataSource();
		
		DataTable odt = new DataTable();
		DataColumn column;
		
		column = new DataColumn();
		column.DataType = System.Type.GetType("System.String");
		column.ColumnName = "LoggedByName";
		column.AutoIncrement = false;
		column.Caption = "LoggedByName";
		column.ReadOnly = false;
		column.Unique = false;
		odt.Columns.Add(column);
		
		column = new DataColumn();
		column.DataType = System.Type.GetType("System.String");
		column.ColumnName = "LoggedByNameVal";
		column.AutoIncrement = false;
		column.Caption = "LoggedByNameVal";
		column.ReadOnly = false;
		column.Unique = false;
		odt.Columns.Add(column);
		
		DataRow odr = odt.NewRow();
		
		// The display text comes from application settings, while the stored value is a
		// placeholder token.
		odr["LoggedByName"] = Application["appuserterm"].ToString(); 
		odr["LoggedByNameVal"] = "{{user}}";
		
		odt.Rows.Add(odr);
		
		odr = odt.NewRow();
		
		odr["LoggedByName"] = Application["appenduserterm"].ToString(); 
		odr["LoggedByNameVal"] = "{{enduser}}";
		
		odt.Rows.Add(odr);
		
		
		
		CreateColumns();
		
		dg.DataSource = odt;
		dg.DataBind();

	LayUtil.SetFont(form1,Application);
		
	}

	
	void CreateColumns()
	{
		

		// The template column is added only if the grid lacks it, so repeated calls don't
		// duplicate it; the item template is reassigned on every call.
		TemplateDataField tdfXXX = (TemplateDataField)this.dg.Columns["LoggedByName"]; 
		
		if (tdfXXX == null)
		{
			TemplateDataField dFieldXXX = new TemplateDataField(); 
			dFieldXXX.Key = "LoggedByName"; 
			dFieldXXX.Header.Text = "Logged By";
			dg.Columns.Add(dFieldXXX);
		}
		tdfXXX = (TemplateDataField)this.dg.Columns["LoggedByName"];  
		tdfXXX.CssClass = "Col_Left";
		tdfXXX.ItemTemplate = new NameTemplate(this); 
		
		
	}
	
	/// <summary>
	/// Escapes the value for a quoted JavaScript string literal, then percent-encodes it, because
	/// the browser URL-decodes a javascript: URL before running it.
	/// </summary>
	private static string JsUrlArg(string value)
	{
		return Uri.EscapeDataString(System.Web.HttpUtility.JavaScriptStringEncode(value));
	}
	
	protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
	{
	
	   UpdateList();
		
	}
	
	/// <summary>
	/// Renders each grid row as a link. It reads element from the page's ViewState, which
	/// InitMyCtrl stores on first load and ViewState carries across postbacks.
	/// </summary>
	private class NameTemplate : ITemplate
	{
		 
		    private SelLoggedBy pPage;

		   public NameTemplate(SelLoggedBy page)
		   {
		       this.pPage = page;
		        
		   }

		   public void InstantiateIn(Control container)
		   {
		      
		        String SelLoggedName = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["LoggedByName"].ToString();     
		        String SelLoggedNameVal = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["LoggedByNameVal"].ToString();     
		        
		        HyperLink hl = new HyperLink(); 
		        
		        // The value token is inserted as it stands; only the element id is escaped.
		        hl.NavigateUrl = "javascript:window.opener.effect_loggedby('" + SelLoggedNameVal + "','" + JsUrlArg(this.pPage.ViewState["element"].ToString()) + "');self.close();"; 
		        
		        hl.Text = SelLoggedName; 
		        
		        container.Controls.Add(hl);
		        
		   }
	}


}
