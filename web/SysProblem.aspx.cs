/*
 * Lets an administrator edit the defaults applied to new problem records: logged-by and
 * assigned-to behaviour, plus default status, priority, urgency and impact. On first load InitCtrl
 * fills the dropdowns from fixed choices and lookup lists, and LoadSettingValue then selects the
 * stored values. That order matters, because a stored value can only be selected once its item
 * exists. Saving writes every control back under its setting key, reloads the global application
 * settings and selects the reloaded values again.
 */
using System;
using System.Data;
using System.Web.UI;

public partial class SysProblem : System.Web.UI.Page
{
  protected void Page_Load(Object Sender, EventArgs E)
  {
    // The admin check runs on every request, including postbacks, before any setting is read or
    // written.
    LayUtil.CheckLoginAdmin(Session, Response);

    if (!IsPostBack)
    {
      InitCtrl();
      Session["reqSetting"] = "Settings";
      LoadSettingValue();
    }

  }

  // ************************************************************************* 
  private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd) {
    Infragistics.Web.UI.ListControls.DropDownItem ddi;
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
    dd.Items.Add(ddi);
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
    dd.Items.Add(ddi);
  }

  // =========================================================================
  private void InitCtrl()
  {
    // RPC level 
    if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
    {
      // Response.End stops the request, so no part of the page is built or rendered unless the
      // apprpclevel setting is exactly "true".
      Response.End();
      return;
    }
    lbTTL.Text = "Problem Settings";

    Infragistics.Web.UI.ListControls.DropDownItem ddi;
    // logged by
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
    ddLoggedByDef.Items.Add(ddi);
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Logged in " + Application["appuserterm"], "true");
    ddLoggedByDef.Items.Add(ddi);
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Use Specified", "spec");
    ddLoggedByDef.Items.Add(ddi);
    ddLoggedByDef.SelectedValue = "true";
    // assigned to
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
    ddAssgnDef.Items.Add(ddi);
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Logged in " + Application["appuserterm"], "true");
    ddAssgnDef.Items.Add(ddi);
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Use Specified", "spec");
    ddAssgnDef.Items.Add(ddi);
    ddAssgnDef.SelectedValue = "1";

    // Status items display the status name but carry its id as value, so the saved default is the
    // id.
    DataSet ds = LibProblemStatusDA.GetStatusList("");
    foreach (DataRow dr in ds.Tables[0].Rows)
    {
      ddi = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_problem_status"].ToString(), dr["sys_problem_status_id"].ToString());
      ddDefStatus.Items.Add(ddi);
    }

    lbDefPriority.Text = "Default " + Application["apppriorityterm"];
    // A leading "(None)" item with an empty value lets the default be left blank.
    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
    ddDefPriority.Items.Add(ddi);
    ds = LibPriorityDA.GetPriorityInfo("");
    foreach (DataRow dr in ds.Tables[0].Rows)
    {
      // Priority items use the priority id as both the display text and the value.
      ddi = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
      ddDefPriority.Items.Add(ddi);
    }

    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
    ddDefUrgency.Items.Add(ddi);
    ds = LibUrgencyDA.GetItemInfo("");
    foreach (DataRow dr in ds.Tables[0].Rows)
    {
      ddi = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
      ddDefUrgency.Items.Add(ddi);
    }

    ddi = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
    ddDefImpact.Items.Add(ddi);
    ds = LibImpactDA.GetItemInfo("");
    foreach (DataRow dr in ds.Tables[0].Rows)
    {
      ddi = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
      ddDefImpact.Items.Add(ddi);
    }

    LayUtil.SetFont(this.form1, Application);
  }

  // ************************************************************
  private void SetCtrlVal(Infragistics.Web.UI.ListControls.WebDropDown dd, String strVal,String strDef) {
    // Falls back to strDef only when the stored value is empty; for example ("", "false") selects
    // "false", and ("spec", "false") selects "spec".
    if (strVal == "") {
      dd.SelectedValue = strDef;
    } else {
      dd.SelectedValue = strVal ;
    }
  }

  // ************************************************************
  private void LoadSettingValue()
  {
    // Stored values are selected only after InitCtrl has added the matching items.
    ddLoggedByDef.SelectedValue = SysDA.GetSettingValue("appautopopulateloggedbyproblem",Application);
    textLoggedBySpf.Text = SysDA.GetSettingValue("appautopopulateloggedbyspecproblem",Application);
    // The hidden fields hold copies of the specified names, and SaveSetting reads these copies
    // rather than the visible text boxes, so the saved text is whatever the hidden field carries
    // on postback.
    sys_loggedbyH.Text = textLoggedBySpf.Text;
    ddAssgnDef.SelectedValue = SysDA.GetSettingValue("appautopopulateassignedtoproblem",Application);
    textAssgnSpf.Text = SysDA.GetSettingValue("appautopopulateassignedtospecproblem",Application);
    sys_assignedtoH.Text = textAssgnSpf.Text;

    ddDefStatus.SelectedValue = SysDA.GetSettingValue("appdefaultstatusproblem", Application);
    ddDefPriority.SelectedValue = SysDA.GetSettingValue("appdefaultpriorityproblem", Application);
    ddDefUrgency.SelectedValue = SysDA.GetSettingValue("appdefaulturgencyproblem", Application);
    ddDefImpact.SelectedValue = SysDA.GetSettingValue("appdefaultimpactproblem", Application);
  }

  // =========================================================================
  private DataSet GetSettingDS()
  {
    return null;
  }

  // =========================================================================
  protected void imgSave_Click(Object Sender, ImageClickEventArgs E)
  {
    SaveSetting();
    // reload application, global setting
    AppBR AppInstance = new AppBR();
    // The global settings are reloaded before LoadSettingValue runs, so the controls show the
    // values as reloaded, not just what was posted.
    AppInstance.LoadGlobal(Application);
    LoadSettingValue();
  }

  // =========================================================================
  private bool SaveSetting()
  {
    // Each setting is saved on its own with no transaction; the keys match those read in
    // LoadSettingValue one for one.
    SysDA.SaveSettingValue("appautopopulateloggedbyproblem", ddLoggedByDef.SelectedValue, Application);
    SysDA.SaveSettingValue("appautopopulateloggedbyspecproblem", sys_loggedbyH.Text, Application);
    SysDA.SaveSettingValue("appautopopulateassignedtoproblem", ddAssgnDef.SelectedValue, Application);
    SysDA.SaveSettingValue("appautopopulateassignedtospecproblem", sys_assignedtoH.Text, Application);

    SysDA.SaveSettingValue("appdefaultstatusproblem", ddDefStatus.SelectedValue, Application);
    SysDA.SaveSettingValue("appdefaultpriorityproblem", ddDefPriority.SelectedValue, Application);
    SysDA.SaveSettingValue("appdefaulturgencyproblem", ddDefUrgency.SelectedValue, Application);
    SysDA.SaveSettingValue("appdefaultimpactproblem", ddDefImpact.SelectedValue, Application);

    lbMsg.Text = "Saved.";
    return true;
  }

  // =========================================================================
  private void NavigateBack()
  {
  }

  // =========================================================================
  protected void imgBack_Click(Object Sender, ImageClickEventArgs E)
  {
    NavigateBack();
  }

} // public partial class SysProblem : System.Web.UI.Page
