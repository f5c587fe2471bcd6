/*
 * Admin page that lists impact entries in a grid and lets users edit or delete them through
 * dialogs. Page_Load checks the admin login, hides the dialogs on the first request, and rebinds
 * the grid on every request. The edit link loads one entry into the edit dialog and leaves its
 * original name in textNameH and the operation in textOP. The save button reads both to choose
 * between insert and update, and the delete button uses textNameH to find the entry. After a
 * successful change, UpdatePage closes the dialogs and rebinds the grid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Resources.Appearance;
using System.Resources;

/// <summary>
/// Chart label renderer that turns the row index supplied by the chart into a label built from the
/// first two columns of the table passed to the constructor.
/// </summary>
public class MyLabelRendererReport : Infragistics.UltraChart.Resources.IRenderLabel
{
    private System.Data.DataTable _dt;

    public MyLabelRendererReport(System.Data.DataTable dt)
    {
        _dt = dt;
    }

    public string ToString(System.Collections.Hashtable context)
    {
        int row = (int)context["DATA_ROW"];
        // For row 2 holding "High" and 5 the label is "High (5)". An index at or past the row
        // count gives an empty label.
        if (row < _dt.Rows.Count)
        {
            string label = _dt.Rows[row][0].ToString() + " (" + _dt.Rows[row][1].ToString() + ")";
            return label;
        }
        else
        {
            return "";
        }
    }
}

public partial class Admin_LibImpact : System.Web.UI.Page
{
    /// <summary>
    /// Refilled by UpdateList on every request, so it holds the list most recently bound to the
    /// grid.
    /// </summary>
    public System.Data.DataSet ds;
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected ImageButton btnAddPre;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected Label Label1;
    protected Label Label2;
    protected TextBox textName;
    protected Label Label3;
    protected TextBox textDesc;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected Label lbMSG;
    protected ImageButton btnUpdate;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected Label lbDelMSG;
    protected ImageButton btnDel;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected TextBox textOP;
    protected TextBox textNameH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Rebinding also happens on postbacks, before the click handlers run. Handlers that change
        // data rebind again through UpdatePage so the grid shows the result.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Impact";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler is in place before the grid is bound in Page_Load.
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Runs once for each grid row as it is initialized, and each time it reapplies the
        // application font to the whole form.
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibImpactDA.GetItemInfo("");
        if (ds != null && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton btn1 = (LinkButton)sender;
        string strEditId1 = btn1.CommandArgument;
        // The original name is kept in textNameH so btnUpdate_Click can tell a rename from a plain
        // description change, and btnDel_Click knows which entry to delete.
        textNameH.Text = strEditId1;

        System.Data.DataSet sds1 = LibImpactDA.GetItemInfo(strEditId1);
        // If the entry cannot be found the handler stops and the dialog stays hidden.
        if (sds1 == null || sds1.Tables.Count == 0 || sds1.Tables[0].Rows.Count == 0) return;
        System.Data.DataRow sdr1 = sds1.Tables[0].Rows[0];
        textName.Text = sdr1["sys_impact"].ToString();
        textDesc.Text = sdr1["sys_impact_description"].ToString();
        textOP.Text = "Update";

        dialogInfo.Header.CaptionText = "Edit Impact";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        textName.Focus();
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textName.Text == "")
        {
            lbMSG.Text = "Impact Name cannot be empty";
            return;
        }

        string strCmd = textOP.Text;
        string strNameH = textNameH.Text;
        string strName = textName.Text;

        if (!LayUtil.IsValidName(strName))
        {
            lbMSG.Text = "Name can only consist of Characters and Numbers.";
        }
        else
        {
            // Add refuses a name that already exists. Update checks only when the name changed:
            // renaming "Low" to "Minor" checks "Minor", while saving "Low" with a new description
            // skips the check so the entry is not matched against itself. If textOP holds neither
            // value, nothing is written but the dialog still closes.
            if (strCmd == "Add")
            {
                if (LibImpactDA.CheckExist(textName.Text))
                {
                    lbMSG.Text = "'" + textName.Text + "' already exists.";
                    return;
                }
                LibImpactDA.InsertItem(textName.Text, textDesc.Text);
            }
            if (strCmd == "Update")
            {
                if (strNameH != textName.Text)
                {
                    if (LibImpactDA.CheckExist(textName.Text))
                    {
                        lbMSG.Text = "'" + textName.Text + "' already exists.";
                        return;
                    }
                }
                LibImpactDA.UpdateItem(strNameH, textName.Text, textDesc.Text);
            }

            // After a rename the hidden name takes the new value, so a delete or another save from
            // the same dialog targets the renamed entry.
            textNameH.Text = strName;
            UpdatePage();
        }
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Deletion is blocked, with the reason shown in lbDelMSG and the dialog left open, in two
        // cases: when the entry's id is the configured default for requests, problems or changes,
        // or when any request, problem or change still uses it. The default checks come first. All
        // three dependant counts are fetched before any of them is tested.
        string strName = textNameH.Text;
        System.Data.DataSet sds = LibImpactDA.GetItemInfo(strName);
        if (sds == null || sds.Tables.Count == 0 || sds.Tables[0].Rows.Count == 0) return;
        string strID = sds.Tables[0].Rows[0]["sys_impact_id"].ToString();
        if (strID == SysDA.GetSettingValue("appdefaultimpact", Application))
        {
            lbDelMSG.Text = "This is set to be default for " + Application["apprequestterm"] + " and cannot be deleted.";
            return;
        }

        if (strID == SysDA.GetSettingValue("appdefaultimpactproblem", Application))
        {
            lbDelMSG.Text = "This is set to be default for Problem and cannot be deleted.";
            return;
        }

        if (strID == SysDA.GetSettingValue("appdefaultimpactchg", Application))
        {
            lbDelMSG.Text = "This is set to be default for Change and cannot be deleted.";
            return;
        }

        int intNum = LibImpactDA.CheckDependantReq(strID);
        int intNumProb = LibImpactDA.CheckDependantProblem(strID);
        int intNumChg = LibImpactDA.CheckDependantChg(strID);

        if (intNum > 0)
        {
            lbDelMSG.Text = "The Impact is against " + intNum.ToString() + " " + Application["apprequestterm"] + "s";
            return;
        }

        if (intNumProb > 0)
        {
            lbDelMSG.Text = "The Impact is against " + intNumProb.ToString() + " Problems";
            return;
        }
        if (intNumChg > 0)
        {
            lbDelMSG.Text = "The Impact is against " + intNumChg.ToString() + " Changes";
            return;
        }

        // The entry is deleted by its name, while the checks above used its id.
        LibImpactDA.DeleteItem(strName);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }
}
