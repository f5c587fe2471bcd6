/*
 * Lets an admin tick reports from the library and copy them into the live reports. Each tick posts
 * back at once, and CheckTemplate records the report id in a Hashtable kept in ViewState under
 * "report". imgSave_Click later reads that table and calls RestoreReport for each id. The
 * "apprpclevel" setting picks which library queries feed both the grid and the full restore.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.Collections;
using System.Web.Hosting; 
using System.Web.Security;
using System.Web.Profile;

public class ReportMngRestore : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected WebDataGrid dgReport;
    protected Label lbMsg;
    protected ImageButton imgSave;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile) Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax) Context.ApplicationInstance; }
    }


    /// <summary>
    /// Admin use only. Called by Admin.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // This is not gated by IsPostBack, because dynamically templated checkboxes must be
        // recreated on each postback for CheckedChanged to fire.
        InitGrid();
    }

    public void InitGrid()
    {
        AddColumn();
   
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

        dgReport.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
   }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Passes the value's text through LayUtil.RplTm with the application state. obj must not be
    /// null, since ToString is called on it.
    /// </summary>
    public string GetReportName(object obj)
    {
        return LayUtil.RplTm(Application, obj.ToString());
    }

    private void AddColumn()
    {
        TemplateDataField ct = (TemplateDataField)dgReport.Columns["CheckBox"];

        if (ct == null)
        {
            ct = new TemplateDataField();
            ct.Key = "CheckBox";
            ct.Header.Text = "";
            dgReport.Columns.Add(ct);
        }
        // The template is reassigned on every load, whether the column was just created or already
        // existed.
        ct.ItemTemplate = new CheckTemplate(this);
    }

    protected void imgSave_Click(Object sender, ImageClickEventArgs e)
    {
        // Nothing was ever ticked on this page, so nothing is restored and no message is shown.
        if (ViewState["report"] == null)
        {
            return;
        }

        System.Collections.Hashtable htReport = (System.Collections.Hashtable)ViewState["report"];

        if (htReport.Count == 0)
        {
        }
        else
        {
            // A ticked id of "0" switches to restoring every report the library query returns, and
            // the other ticked ids are then ignored.
            if (htReport["0"] != null)
            {
                System.Data.DataSet dsResource = null;
                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dsResource = ReportingDA.GetReportInLib();
                }
                else
                {
                    dsResource = ReportingDA.GetReportInLibNoPC();
                }

                foreach (System.Data.DataRow dr in dsResource.Tables[0].Rows)
                {
                    RestoreReport(dr["sys_report_id"].ToString());
                }
            }
            else
            {
                foreach (string s_reportId in htReport.Keys)
                {
                    RestoreReport(s_reportId);
                }
            }
            // The RestoreReport results are not used here; the message appears once the loop
            // finishes.
            lbMsg.Text = "Updated.";
        }
    }

    private bool RestoreReport(string strReportId)
    {
        // An existing report is updated from the library and a missing one is inserted; the result
        // is that call's success flag.
        if (ReportingDA.ExistReport(strReportId))
        {
            return ReportingDA.UpdFrmLib(strReportId);
        }
        else
        {
            return ReportingDA.InsFrmLib(strReportId);
        }
    }

    private class CheckTemplate : ITemplate
    {
        private ReportMngRestore ParentPage;

        public CheckTemplate(ReportMngRestore page)
        {
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            string s = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_report_id"].ToString();
            CheckBox c = new CheckBox();
            c.Checked = false;
            // The "chk" prefix plus the report id gives each checkbox a distinct control id. The
            // id is also stored as an attribute so the handler can read it back from the sender.
            c.ID = "chk" + s;
            c.AutoPostBack = true;
            c.Attributes.Add("sys_report_id", s);
            c.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(c);
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkSel = (CheckBox)sender;
            string s = chkSel.Attributes["sys_report_id"].ToString();

            System.Collections.Hashtable htGRoleDB = null;

            if (ParentPage.ViewState["report"] == null)
            {
                htGRoleDB = new System.Collections.Hashtable();
            }
            else
            {
                htGRoleDB = (System.Collections.Hashtable)ParentPage.ViewState["report"];
            }
            // Example: ticking 12, then 15, then unticking 12 leaves the table holding only "15".
            // Writing the table back to ViewState keeps it for the save click.
            if (chkSel.Checked)
            {
                htGRoleDB[s] = "true";
            }
            else // uncheck
            {
                // delete datakey from hashtable
                if (htGRoleDB.Contains(s))
                {
                    htGRoleDB.Remove(s);
                }
            }
            ParentPage.ViewState["report"] = htGRoleDB;
        }
    }
}
