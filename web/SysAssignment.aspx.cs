/*
 * Lets an administrator view and change the auto-assignment settings. On the first request the
 * dropdowns are filled with their fixed choices and the analyst groups. Only then are they set
 * from the stored settings, because a selected value can only point at an item that already
 * exists. Saving writes each dropdown's value back under its own setting key and reloads the
 * application-wide globals.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;

public partial class SysAssignment : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!(IsPostBack))
        {

            // Order matters: InitCtrl and LoadAnalGroup must add items before LoadSettingValue
            // selects among them.
            InitCtrl();
            LoadAnalGroup();
            LoadSettingValue();
        }
    }

    private void LoadAnalGroup()
    {
        DataSet ds = UserDA.GetAnaGroup();
        // (None) carries an empty value, so choosing it saves an empty default group.
        DropDownItem item = new DropDownItem("(None)", "");
        ddDefGroupEmailAutoAssign.Items.Add(item);

        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        item = new DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                        ddDefGroupEmailAutoAssign.Items.Add(item);
                    }
                }
            }
        }
    }
    private void SetDropDownOnOff(WebDropDown dd)
    {
        // Stores the strings "false" and "true", the values the two constraint settings hold.
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);

        item = new DropDownItem("On", "true");
        dd.Items.Add(item);

    }

    private void InitCtrl()
    {
        // Labels are display text only and the value is what gets saved, so the choice shown as
        // "Skill Load Balancing" is stored as "Preference Load Balancing" and the Auto Pop choices
        // carry an "AP " prefix.
        DropDownItem item = new DropDownItem("Off", "Off");
        ddAutoSuggAssgn.Items.Add(item);

        // The label includes the configured user term, so with appuserterm "Technician" it reads
        // "Load Balancing (Technician)" while the stored value stays "Load Balancing".
        item = new DropDownItem("Load Balancing (" + Application["appuserterm"] + ")", "Load Balancing");
        ddAutoSuggAssgn.Items.Add(item);

        item = new DropDownItem("Skill Load Balancing", "Preference Load Balancing");
        ddAutoSuggAssgn.Items.Add(item);

        item = new DropDownItem("Load Balancing (" + Application["appuserterm"] + " Group)", "Load Balancing Group");
        ddAutoSuggAssgn.Items.Add(item);

        item = new DropDownItem("Skill Load Balancing (" + Application["appuserterm"] + " Group)", "Preference Load Balancing Group");
        ddAutoSuggAssgn.Items.Add(item);

        item = new DropDownItem("Auto Pop: Load Balancing (" + Application["appuserterm"] + ")", "AP Load Balancing");
        ddAutoSuggAssgn.Items.Add(item);

        item = new DropDownItem("Auto Pop: Skill Load Balancing (" + Application["appuserterm"] + ")", "AP Preference Load Balancing");
        ddAutoSuggAssgn.Items.Add(item);

        item = new DropDownItem("Auto Pop: Load Balancing (" + Application["appuserterm"] + " Group)", "AP Load Balancing Group");
        ddAutoSuggAssgn.Items.Add(item);

        item = new DropDownItem("Auto Pop: Skill Load Balancing (" + Application["appuserterm"] + " Group)", "AP Preference Load Balancing Group");
        ddAutoSuggAssgn.Items.Add(item);

        // This list offers the same values as the first one, minus the Auto Pop choices.
        lbAutoAssgnEUserReq.Text = "Auto Assign " + Application["appenduserterm"] + " " + Application["apprequestterm"];
        item = new DropDownItem("Off", "Off");
        ddAutoAssgnEUserReq.Items.Add(item);

        item = new DropDownItem("Load Balancing (" + Application["appuserterm"] + ")", "Load Balancing");
        ddAutoAssgnEUserReq.Items.Add(item);

        item = new DropDownItem("Skill Load Balancing (" + Application["appuserterm"] + ")", "Preference Load Balancing");
        ddAutoAssgnEUserReq.Items.Add(item);

        item = new DropDownItem("Load Balancing (" + Application["appuserterm"] + " Group)", "Load Balancing Group");
        ddAutoAssgnEUserReq.Items.Add(item);

        item = new DropDownItem("Skill Load Balancing (" + Application["appuserterm"] + " Group)", "Preference Load Balancing Group");
        ddAutoAssgnEUserReq.Items.Add(item);



        lbConsSug2Site.Text = "Constrain Auto Assign/Suggest to " + Application["appsiteterm"];
        SetDropDownOnOff(ddConsSug2Site);

        lbConsSug2Skill.Text = "Constrain Auto Assign/Suggest Skill";
        SetDropDownOnOff(ddConsSug2Skill);

        LayUtil.SetFont(form1, Application);
    }

    private void SetCtrlVal(WebDropDown dd, string strVal, string strDef)
    {
        if (strVal == "")
        {
            dd.SelectedValue = strDef;
            return;
        }
        dd.SelectedValue = strVal;
    }
    private void LoadSettingValue()
    {
        // Each dropdown maps to exactly one setting key, and the keys here and in SaveSetting must
        // match character for character.
        ddAutoSuggAssgn.SelectedValue = SysDA.GetSettingValue("appautoassignrequest", Application);
        ddAutoAssgnEUserReq.SelectedValue = SysDA.GetSettingValue("appautoassignenduserrequest", Application);
        ddConsSug2Site.SelectedValue = SysDA.GetSettingValue("appautoassigncontraintosite", Application);
        ddConsSug2Skill.SelectedValue = SysDA.GetSettingValue("appautoassigncontrainskills", Application);
        ddDefGroupEmailAutoAssign.SelectedValue = SysDA.GetSettingValue("appdefgrpemailautoassign", Application);
    }
    private DataSet GetSettingDS()
    {
        return null;
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR appBR = new AppBR();
        appBR.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {
        string strPriSite = ddAutoSuggAssgn.SelectedItem.Value;
        // Saves SelectedValue, which is the item value, not the label shown.
        SysDA.SaveSettingValue("appautoassignrequest", ddAutoSuggAssgn.SelectedValue, Application);
        SysDA.SaveSettingValue("appautoassignenduserrequest", ddAutoAssgnEUserReq.SelectedValue, Application);
        SysDA.SaveSettingValue("appautoassigncontraintosite", ddConsSug2Site.SelectedValue, Application);
        SysDA.SaveSettingValue("appautoassigncontrainskills", ddConsSug2Skill.SelectedValue, Application);
        SysDA.SaveSettingValue("appdefgrpemailautoassign", ddDefGroupEmailAutoAssign.SelectedValue, Application);

        // Runs after all five writes, so the reload sees the complete new set of settings.
        AppBR appBR = new AppBR();
        appBR.LoadGlobal(Application);

        this.lbMsg.Text = "Saved.";
        return true;
    }
    private void NavigateBack()
    {

    }
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
}
