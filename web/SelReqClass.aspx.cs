/*
 * Pop-up picker that lists request classes in a grid and hands the chosen class back to the window
 * that opened it. Each cell is a link whose script calls window.opener.effect_requestclass with
 * the class id and a target element name, then closes the pop-up; the Clear link passes an empty
 * id instead. The element name comes from the query string on the first load and is kept in view
 * state. The grid's data, columns and templates are rebuilt on every request.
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


	public partial class SelReqClass: System.Web.UI.Page
	{
		/// <summary>
		/// Holds the last class list loaded by UpdateList; it stays null until then.
		/// </summary>
		public DataSet ds=null;
        
		protected void Page_Load(object sender,EventArgs e)
		{
			LayUtil.CheckLoginUser(Session,Response);

			if (!IsPostBack)
			{
                InitMyCtrl();
			}
			UpdateList();
		}


		private void InitMyCtrl()
		{
			lbTTL.Text="Select "+Application["apprequestterm"]+" Class";
			// Stored in view state so that postbacks, which skip InitMyCtrl, can still read it
			// when building the link scripts.
			ViewState["element"]=LayUtil.GetQueryString(Request,"element");
			hlClear.NavigateUrl="javascript:window.opener.effect_requestclass('','"+ScriptString(ViewState["element"].ToString())+"');self.close();";
			hlClear.ImageUrl="Application_Images/24x24/clear_icon_24px.png";
			hlClear.Text="Clear";
		}


		private void UpdateList()
		{
			dg.ClearDataSource();

			ds=LibReqClassBR.GetReqClassList();
			// With no table, the grid stays cleared and no columns are set up.
			if(ds==null||ds.Tables.Count<=0)return;
		
			CreateColumns();

			dg.DataSource=ds;
			dg.DataBind();
			LayUtil.SetFont(form1,Application);
		}


		private void CreateColumns()
		{
			// The column is added only when the grid does not already hold it. The template and
			// width below are set on every call either way.
			TemplateDataField tdf=(TemplateDataField)dg.Columns["sys_requestclass_id"];
			if(tdf==null)
			{
				tdf=new TemplateDataField();
				tdf.Key="sys_requestclass_id";
				tdf.Header.Text=Application["apprequestterm"].ToString()+" Class";
				dg.Columns.Add(tdf);			}
		
			tdf=(TemplateDataField)dg.Columns["sys_requestclass_id"];
			tdf.CssClass="Col_Left";
			tdf.ItemTemplate=new NameTemplate(this,"sys_requestclass_id");
            tdf.Width = new System.Web.UI.WebControls.Unit("50%");


            tdf = (TemplateDataField)dg.Columns["sys_requestclass_desc"];
			if(tdf==null)
			{
				tdf=new TemplateDataField();
				tdf.Key="sys_requestclass_desc";
				tdf.Header.Text="Description";
				dg.Columns.Add(tdf);			}
		
			tdf=(TemplateDataField)dg.Columns["sys_requestclass_desc"];
			tdf.CssClass="Col_Left";
			tdf.ItemTemplate=new NameTemplate(this,"sys_requestclass_desc");
            tdf.Width = new System.Web.UI.WebControls.Unit("50%");

        }


		protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
		{
			UpdateList();
		}


		private static string ScriptString(string value)
		{
			return HttpUtility.JavaScriptStringEncode(value).Replace("%","\\u0025");
		}



		class NameTemplate:ITemplate
		{
			private SelReqClass pPage=null;
			private string strField;

			public NameTemplate(SelReqClass page,string field)
			{
				pPage=page;
				strField=field;
			}


			public void InstantiateIn(Control container)
			{
				// Both columns pass the row's class id, so clicking either the name or the
				// description selects the same class.
				string strID=((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestclass_id"].ToString();
                string strVal = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();

				System.Web.UI.WebControls.HyperLink hp=new HyperLink();
				hp.NavigateUrl = "javascript:window.opener.effect_requestclass('"+ScriptString(strID)+"','"+ScriptString(pPage.ViewState["element"].ToString())+"');self.close();";
				hp.Text=strVal;
				container.Controls.Add(hp);
			}
		}


	}
