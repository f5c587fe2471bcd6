/*
 * Shows the recorded history of one change in the dgHistory grid, optionally narrowed to a single
 * column picked in ddField. The change is named by the sys_change_id query value. Page_Load picks
 * the login check from a session flag. On the first request it ends the response unless the
 * apprpclevel setting is "true", then runs InitCtrl, which stores the id in ViewState and fills
 * the column list. UpdateList reads that ViewState id on every request, so InitCtrl must have run
 * on the first load before it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ChangeHistory : System.Web.UI.Page
{      
    protected void Page_Load(object sender, EventArgs e)
    {		
		// The end-user variant also swaps the back link: Prev is hidden and EPrev is shown.
		if (Session["EUserChgHistory"] == "EndUserChgHistory")
        {
            LayUtil.CheckLoginEUser(Session,Response);
            Prev.Visible = false;
            EPrev.Visible = true;
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }		
		
        if (!IsPostBack)
        {
            if (SysDA.GetSettingValue("apprpclevel",Application) != "true")
            {
                Response.End();
                return;
            }
            InitCtrl();
        }
        UpdateList();
    }
    private void InitCtrl()
    {
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");		
        // A missing or empty id ends the response before any history is loaded.
        if (ViewState["sys_change_id"].ToString() == "")
        {
            Response.End();
            return;
        }		
        lbTTL.Text = "History for Change Id " + HttpUtility.HtmlEncode(ViewState["sys_change_id"].ToString());

        dgHistory.Columns[1].Header.Text = Application["appuserterm"].ToString();

        // The "(None)" entry has an empty value, which UpdateList passes as the field when no
        // column is picked; the other entries use each column name of the change table as both
        // text and value.
        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        ddField.Items.Add(ddItem);
        DataSet ds = DataDesignDA.GetTblCol("change");
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
					ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(),dr["ColName"].ToString());
					ddField.Items.Add(ddItem);
                }
            }
        }		        
        LayUtil.SetFont(form1,Application);
    }
    private void UpdateList()
    {
        dgHistory.ClearDataSource();
		
		string strField = ddField.SelectedValue;
		DataSet ds = ChangeDA.GetChangeHistory(ViewState["sys_change_id"].ToString(),strField);
		dgHistory.DataSource = ds;
		dgHistory.DataBind();
    }

	protected void ddField_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
	{
        UpdateList();
	}

    #region SetFont
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Rows built during DataBind raise InitializeRow, so the page font is applied again for
        // them as well.
        dgHistory.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #endregion		
}
