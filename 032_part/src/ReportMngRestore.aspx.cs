/*
 * Lets an administrator tick reports in the report library and restore them. Every request
 * rebuilds the grid and its check box template column, because dynamically created template
 * controls must exist again on the postback for their CheckedChanged events to be raised. Each
 * toggle adds or removes the report id in a Hashtable kept in the page's ViewState under "report".
 * The save button reads that table and restores each id by updating the existing report from the
 * library or inserting it, and the id "0" stands for every library report.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using Infragistics.Web.UI.GridControls;

/// <summary>
/// Report Library Restore
/// </summary>

public partial class ReportMngRestore : System.Web.UI.Page
{
    #region our code
    /// <summary>
    /// Item template that puts one auto-posting check box in each row, carrying the row's report id
    /// in an attribute and writing selection changes into the parent page's ViewState.
    /// </summary>
    class CheckTemplate : ITemplate
    {
        private ReportMngRestore ParentPage = null;
        public CheckTemplate(ReportMngRestore page)
        {
            ParentPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The container's DataItem is cast to DataRowView, so the grid must be bound to a
            // DataSet or DataTable that has a sys_report_id column.
            string strReportId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)(container)).DataItem)["sys_report_id"].ToString();

            System.Web.UI.WebControls.CheckBox chk = new System.Web.UI.WebControls.CheckBox();
            chk.Checked = false;
            // The ID is derived from the report id, so it is the same on every rebuild and the
            // posted state can be matched to the same check box on the next request.
            chk.ID = "chk" + strReportId;
            // Each click posts back at once, so the selection is stored in ViewState before the
            // save button is pressed.
            chk.AutoPostBack = true;
            chk.Attributes.Add("sys_report_id", strReportId);
            chk.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
            container.Controls.Add(chk);
        }
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox chk = (System.Web.UI.WebControls.CheckBox)sender;
            string strReportId = chk.Attributes["sys_report_id"].ToString();
            Hashtable tb = null;
            // The table does not exist until the first toggle, so an empty one is started here.
            if (ParentPage.ViewState["report"] == null)
            {
                tb = new Hashtable();
            }
            else
            {
                tb = (Hashtable)ParentPage.ViewState["report"];
            }
            // Checking stores the id with the value "true", and checking it again just overwrites
            // it. Unchecking removes the id only if it is present.
            if (chk.Checked)
            {
                tb[strReportId] = "true";
            }
            else if (tb.Contains(strReportId))
            {
                tb.Remove(strReportId);
            }
            // The table is written back so the change persists to the next postback.
            ParentPage.ViewState["report"] = tb;
        }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // Called on every request, not only the first, so the template check boxes exist when
        // postback events are processed.
        InitGrid();
    }

    public void InitGrid()
    {
        AddColumn();
        // Only the exact string "true" for apprpclevel selects the first query; any other value,
        // empty included, uses the NoPC query.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            dgReport.DataSource = ReportingDA.GetReportInLibWithAll();
        }
        else
        {
            dgReport.DataSource = ReportingDA.GetReportInLibNoPCWithAll();
        }
        dgReport.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dgReport.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    public string GetReportName(object obj)
    {
        return LayUtil.RplTm(Application, obj.ToString());
    }
    private void AddColumn()
    {
        // Reuses the column if it already exists, and otherwise adds it once. The template is
        // reassigned on every call so it always refers to the current page instance.
        Infragistics.Web.UI.GridControls.TemplateDataField fieldR = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReport.Columns["CheckBox"];
        if (fieldR == null)
        {
            fieldR = new Infragistics.Web.UI.GridControls.TemplateDataField();
            fieldR.Key = "CheckBox";
            fieldR.Header.Text = "";
            dgReport.Columns.Add(fieldR);
        }
        fieldR.ItemTemplate = new CheckTemplate(this);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // With nothing selected yet, the method returns without any message.
        if (ViewState["report"] == null)
        {
            return;
        }
        Hashtable tb = (Hashtable)ViewState["report"];
        if (tb.Count <= 0)
        {
            return;
        }
        // When "0" is among the selected ids, every report returned by the library query is
        // restored and the other selected ids are ignored.
        if (tb["0"] != null)
        {
            DataSet ds = null;
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                ds = ReportingDA.GetReportInLib();
            }
            else
            {
                ds = ReportingDA.GetReportInLibNoPC();
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RestoreReport(dr["sys_report_id"].ToString());
            }
        }
        else
        {
            foreach (string strReportId in tb.Keys)
            {
                RestoreReport(strReportId);
            }
        }
        // Shown after every restore pass, whatever RestoreReport returned for each report.
        lbMsg.Text = "Updated.";
    }
    private bool RestoreReport(string strReportId)
    {
        // Updates the report from the library if it already exists and inserts it otherwise; the
        // returned success flag is not checked by imgSave_Click.
        if (ReportingDA.ExistReport(strReportId))
        {
            return ReportingDA.UpdFrmLib(strReportId);
        }
        return ReportingDA.InsFrmLib(strReportId);
    }
}
