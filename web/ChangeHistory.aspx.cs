/*
 * Shows the change history of one change record in a grid, which can be filtered to a single
 * column of the change table. Page_Load runs the login check and, on the first request only, stops
 * the page unless the apprpclevel setting is "true". InitCtrl then stores the change id in
 * ViewState and fills the field dropdown. UpdateList rebinds the grid on every request and
 * whenever the dropdown changes, reading the id back from ViewState, so InitCtrl must have run on
 * the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebChart;
using System.Drawing.Printing;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;

public partial class ChangeHistory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ///////////////////////////////////
        // Login Check
        if ((Session["EUserChgHistory"] as string) == "EndUserChgHistory")
        {
            LayUtil.CheckLoginEUser(Session, Response);
            Prev.Visible = false;
            EPrev.Visible = true;
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }
        
        ///////////////////////////////////
        // Check Access
        if (!IsPostBack)
        {
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            InitCtrl();
        }
        // This also runs on postbacks, so the grid is rebuilt from the dropdown's current value on
        // every request.
        UpdateList();
    }

    private void InitCtrl()
    {
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        // An empty sys_change_id ends the response here, so UpdateList never queries with an empty
        // id.
        if (ViewState["sys_change_id"].ToString() == "")
        {
            Response.End();
            return;
        }
        lbTTL.Text = "History for Change Id " + HttpUtility.HtmlEncode(ViewState["sys_change_id"].ToString());
                
        // Set DataGrid Caption
        dgHistory.Columns[1].Header.Text = Application["appuserterm"].ToString();


        // Add empty row to Field DropDown
        DropDownItem item = new DropDownItem("(None)", "");
        // The "(None)" item carries an empty value, and choosing it passes an empty field name to
        // GetChangeHistory.
        ddField.Items.Add(item);

        // Get Master Table Column Info
        DataSet dsCols;
        dsCols = DataDesignDA.GetTblCol("change");
        
        if (dsCols != null && dsCols.Tables.Count > 0)
        {
            foreach (DataRow row in dsCols.Tables[0].Rows)
            {
                item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                ddField.Items.Add(item);
            }
        }

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // Clear Datagrid
        dgHistory.ClearDataSource();
        
        string fieldName = ddField.SelectedValue;
        DataSet objds = ChangeDA.GetChangeHistory(ViewState["sys_change_id"].ToString(), fieldName);
        dgHistory.DataSource = objds;
        dgHistory.DataBind();
    }

    protected void ddField_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached in OnInit so it is in place before UpdateList binds rows.
        dgHistory.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // The form font is set again for each row the grid initializes.
        LayUtil.SetFont(form1, Application);
    }
}
