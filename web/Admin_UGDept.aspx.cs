/*
 * Lists department records in one of two grids, filtered by company when the "appcompanylevel"
 * setting is "true". It also edits each department's weekly working hours and closed periods
 * through dialogs. Page_Load checks the admin login, sets up the controls on the first request,
 * and rebinds the department grid on every request. It also rebinds the closed-period grid while
 * that dialog is open. Hidden text boxes carry keys between postbacks: textNameH holds the
 * department for hours and delete, textDeptIdH the department for closed periods, and textCPSusIdH
 * plus textOP the closed period being edited and whether saving it adds or updates.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

//Added for access data
using System.Xml;

using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.WebDataInput;

public partial class Admin_UGDept : System.Web.UI.Page
{
  /// <summary>
  /// Reassigned by every UpdateList call to whatever GetComDepts returned, so it can be null when
  /// that call returns null.
  /// </summary>
  public DataSet ds;

  /// <summary>
  /// Runs the admin login check before any data is read. The department grid is rebound on every
  /// request, postbacks included, so it is repopulated before any click handler runs.
  /// </summary>
  protected void Page_Load(object sender, EventArgs e)
  {
    LayUtil.CheckLoginAdmin(Session, Response);

    if (IsPostBack == false) {
      InitMyCtrl();
    }

    UpdateList();

    // While the closed-period dialog is open, its grid is rebound from the department key kept in
    // textDeptIdH by the earlier postback.
    if (dialogCP.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
    {
      UpdateSusList();
    }


  }

  /// <summary>
  /// Runs only on the first request. Every dialog starts hidden, and the company dropdown is filled
  /// once because its items then persist across postbacks.
  /// </summary>
  private void InitMyCtrl()
  {
    dialogCP.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    dialogCPInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    dialogHours.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    
    lbTTL.Text = "Manage " + Application["appeclientterm"];
    lbCompany.Text = "Select " + Application["appcompanyterm"];
    dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    // A plain case-sensitive string comparison, so any value other than exactly "true" (for
    // example "True") hides the company selector.
    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
    {
      lbCompany.Text = "Select " + Application["appcompanyterm"];
      DataSet cpDs = UserDA.GetCompanies();
      // "All" uses value "0", which UpdateList passes straight to GetComDepts. Each company uses
      // its sys_company_id as both text and value.
      Infragistics.Web.UI.ListControls.DropDownItem dd = new Infragistics.Web.UI.ListControls.DropDownItem("All", "0");
      ddCom.Items.Add(dd);
      foreach (DataRow dr in cpDs.Tables[0].Rows)
      {
        dd = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_company_id"].ToString(), dr["sys_company_id"].ToString());
        ddCom.Items.Add(dd);
      }
      ddCom.SelectedValue = "0";
      // Stores the return address for the department info page; ddCom_ValueChanged keeps it in
      // step with the chosen company.
      Session["DeptInfoBack"] = "UGDept.aspx?com=0";
    }
    else
    {
      lbCompany.Visible = false;
      ddCom.Visible = false;
    }

    LayUtil.SetFont(form1, Application);
  }

  /// <summary>
  /// Shows exactly one of the two grids, depending on the company-level setting. The visible grid
  /// is cleared first, so a null or table-less result leaves it empty. That early return also skips
  /// the SetFont call at the end.
  /// </summary>
  private void UpdateList()
  {
    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
    {
      dgWithoutCom.Visible = false;
      dgWithCom.Visible = true;
      dgWithCom.ClearDataSource();
      // Passes the selected company value, "0" when "All" is chosen.
      ds = UserDA.GetComDepts(ddCom.SelectedValue);
      if (ds == null || ds.Tables.Count <= 0)
        return;

      dgWithCom.DataSource = ds;
      dgWithCom.DataBind();
    }
    else
    {
      dgWithCom.Visible = false;
      dgWithoutCom.Visible = true;
      dgWithoutCom.ClearDataSource();      
      // An empty company value is passed when companies are not in use.
      ds = UserDA.GetComDepts("");
      if (ds == null || ds.Tables.Count <= 0)
        return;     
      dgWithoutCom.DataSource = ds;
      dgWithoutCom.DataBind();
    }

    LayUtil.SetFont(form1, Application);
  }

  private void UpdatePage()
  {
    UpdateList();
  }

  /// <summary>
  /// textNameH holds the department key. GetDetpDepEUser counts the end users attached to it. If
  /// that count is above zero, the delete is refused, the button is hidden and the dialog stays
  /// open with the count. For example, n = 3 gives "The &lt;client term&gt; is against 3 &lt;end
  /// user term&gt;s".
  /// </summary>
  protected void btnDel_Click(object sender, ImageClickEventArgs e)
  {
    string key = textNameH.Text;
    int n = UserDA.GetDetpDepEUser(key);
    if (n > 0)
    {
      lbDelMSG.Text = "The " + Application["appeclientterm"] + " is against " + n + " " + Application["appenduserterm"] + "s" ;
      btnDel.Style["visibility"] = "hidden";
      return;
    }

    // Deletion happens only when no end user is attached; the grid is then refreshed so the
    // removed row disappears.
    UserDA.DelDept(key);
    dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    UpdatePage();
  }

  /// <summary>
  /// Validates all seven days before writing anything. A day may be blank in both boxes, but
  /// filling only one box is rejected. When both are filled, open must be strictly earlier than
  /// close: "09:00" and "09:00" are rejected because Compare returns 0. The first failing day sets
  /// lbHoursMsg and returns with the dialog still open.
  /// </summary>
  protected void btnHoursSave_Click(object sender, ImageClickEventArgs e)
  {
    string key = textNameH.Text;
    // Becomes true once any day has both times. If every day is blank, an empty string is saved,
    // and btnEditWHPre treats that as "no hours" and clears the boxes.
    bool haveTime = false;
    lbHoursMsg.Text = "";
    // An OR test first catches a day where at least one box has text; the AND test inside then
    // separates a complete pair from a half-filled one.
    if (tMonOpen.Text != "" || tMonClose.Text != "")
    {
      if ((tMonOpen.Text != "") && (tMonClose.Text != ""))
      {
        DateTime open = DateTime.Parse(tMonOpen.Text);
        DateTime close = DateTime.Parse(tMonClose.Text);
        if (DateTime.Compare(open, close) >= 0)
        {
          lbHoursMsg.Text = "You must specify an open time before the specifed close time for Monday.";
          return;
        }
        haveTime = true;
      }
      else
      {
        lbHoursMsg.Text = "Monday Open and Close Hours should be both valid time or blank.";
        return;
      }
    }
    // The same rule is applied to Tuesday and to each following day, each with its own message.
    if (tTueOpen.Text != "" || tTueClose.Text != "")
    {
      if ((tTueOpen.Text != "") && (tTueClose.Text != ""))
      {
        DateTime open = DateTime.Parse(tTueOpen.Text);
        DateTime close = DateTime.Parse(tTueClose.Text);
        if (DateTime.Compare(open, close) >= 0)
        {
          lbHoursMsg.Text = "You must specify an open time before the specifed close time for Tuesday.";
          return;
        }
        haveTime = true;
      }
      else
      {
        lbHoursMsg.Text = "Tuesday Open and Close Hours should be both valid time or blank.";
        return;
      }
    }
    if (tWenOpen.Text != "" || tWenClose.Text != "")
    {
      if ((tWenOpen.Text != "") && (tWenClose.Text != ""))
      {
        DateTime open = DateTime.Parse(tWenOpen.Text);
        DateTime close = DateTime.Parse(tWenClose.Text);
        if (DateTime.Compare(open, close) >= 0)
        {
          lbHoursMsg.Text = "You must specify an open time before the specifed close time for Wendesday.";
          return;
        }
        haveTime = true;
      }
      else
      {
        lbHoursMsg.Text = "Wendesday Open and Close Hours should be both valid time or blank.";
        return;
      }
    }
    if (tThuOpen.Text != "" || tThuClose.Text != "")
    {
      if ((tThuOpen.Text != "") && (tThuClose.Text != ""))
      {
        DateTime open = DateTime.Parse(tThuOpen.Text);
        DateTime close = DateTime.Parse(tThuClose.Text);
        if (DateTime.Compare(open, close) >= 0)
        {
          lbHoursMsg.Text = "You must specify an open time before the specifed close time for Thursday.";
          return;
        }
        haveTime = true;
      }
      else
      {
        lbHoursMsg.Text = "Thursday Open and Close Hours should be both valid time or blank.";
        return;
      }
    }
    if (tFriOpen.Text != "" || tFriClose.Text != "")
    {
      if ((tFriOpen.Text != "") && (tFriClose.Text != ""))
      {
        DateTime open = DateTime.Parse(tFriOpen.Text);
        DateTime close = DateTime.Parse(tFriClose.Text);
        if (DateTime.Compare(open, close) >= 0)
        {
          lbHoursMsg.Text = "You must specify an open time before the specifed close time for Friday.";
          return;
        }
        haveTime = true;
      }
      else
      {
        lbHoursMsg.Text = "Friday Open and Close Hours should be both valid time or blank.";
        return;
      }
    }
    if (tSatOpen.Text != "" || tSatClose.Text != "")
    {
      if ((tSatOpen.Text != "") && (tSatClose.Text != ""))
      {
        DateTime open = DateTime.Parse(tSatOpen.Text);
        DateTime close = DateTime.Parse(tSatClose.Text);
        if (DateTime.Compare(open, close) >= 0)
        {
          lbHoursMsg.Text = "You must specify an open time before the specifed close time for Saturday.";
          return;
        }
        haveTime = true;
      }
      else
      {
        lbHoursMsg.Text = "Saturday Open and Close Hours should be both valid time or blank.";
        return;
      }
    }
    if (tSunOpen.Text != "" || tSunClose.Text != "")
    {
      if ((tSunOpen.Text != "") && (tSunClose.Text != ""))
      {
        DateTime open = DateTime.Parse(tSunOpen.Text);
        DateTime close = DateTime.Parse(tSunClose.Text);
        if (DateTime.Compare(open, close) >= 0)
        {
          lbHoursMsg.Text = "You must specify an open time before the specifed close time for Sunday.";
          return;
        }
        haveTime = true;
      }
      else
      {
        lbHoursMsg.Text = "Sunday Open and Close Hours should be both valid time or blank.";
        return;
      }
    }
    
    if (haveTime)
    {
      // Starts from the global hours template rather than the department's saved XML. Each day
      // element is found by name, so days missing from the template are not written. Blank days
      // are written as empty text.
      XmlDocument doc = UserDA.LoadGlobalHoursXML();

      // The foreach casts every child to XmlElement, so the template's day elements and their
      // children must all be elements, not comments or text nodes.
      foreach (XmlElement parNode in doc.DocumentElement.ChildNodes)
      {
        if (parNode.Name == "apphoursmonday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              // Inside the day's first child, the element named open1 gets the open time and every
              // other element gets the close time. For example, tMonOpen "08:00" and tMonClose
              // "17:00" set open1 to 08:00 and its sibling to 17:00.
              if (aNode.Name == "open1")
              {
                aNode.InnerText = tMonOpen.Text;
              }
              else
              {
                aNode.InnerText = tMonClose.Text;
              }
            }
            // Only the first child of each day element is filled in; later children are left as
            // they came from the template.
            break;
          }
        }
        else if (parNode.Name == "apphourstuesday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open2")
              {
                aNode.InnerText = tTueOpen.Text;
              }
              else
              {
                aNode.InnerText = tTueClose.Text;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphourswednesday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open3")
              {
                aNode.InnerText = tWenOpen.Text;
              }
              else
              {
                aNode.InnerText = tWenClose.Text;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphoursthursday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open4")
              {
                aNode.InnerText = tThuOpen.Text;
              }
              else
              {
                aNode.InnerText = tThuClose.Text;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphoursfriday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open5")
              {
                aNode.InnerText = tFriOpen.Text;
              }
              else
              {
                aNode.InnerText = tFriClose.Text;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphourssaturday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open6")
              {
                aNode.InnerText = tSatOpen.Text;
              }
              else
              {
                aNode.InnerText = tSatClose.Text;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphourssunday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open7")
              {
                aNode.InnerText = tSunOpen.Text;
              }
              else
              {
                aNode.InnerText = tSunClose.Text;
              }
            }
            break;
          }
        }
      }

      // The whole edited template is stored as a string under the department key.
      UserDA.SaveDeptHoursXML(key, doc.InnerXml);
    }
    else
    {
      UserDA.SaveDeptHoursXML(key, "");
    }
    // The dialog closes only when validation passed; every error path returned earlier with the
    // dialog still shown.
    dialogHours.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
  }

  /// <summary>
  /// The button's CommandArgument is the department key. It is copied to textNameH so that
  /// btnHoursSave_Click and btnDel_Click act on the same department. The stored hours are then read
  /// into the fourteen boxes, which is the reverse of the mapping used when saving.
  /// </summary>
  protected void btnEditWHPre_Clicked(object sender, ImageClickEventArgs e)
  {
    ImageButton btn = (ImageButton)sender;
    string key = btn.CommandArgument;
    textNameH.Text = key;
    lbHoursMsg.Text = "";
    XmlDocument doc;
      
    string xmlStr = UserDA.LoadDeptHoursXML(key);
    if (xmlStr != "")
    {
      doc = new XmlDocument();
      // A null resolver stops LoadXml from fetching any external DTD or entity referenced by the
      // stored string.
      doc.XmlResolver = null;
      doc.LoadXml(xmlStr);
      // Only days present in the stored XML are set, so a day missing from it keeps whatever its
      // boxes held from the previous dialog.
      foreach (XmlElement parNode in doc.DocumentElement.ChildNodes)
      {
        if (parNode.Name == "apphoursmonday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open1")
              {
                tMonOpen.Text = aNode.InnerText;
              }
              else
              {
                tMonClose.Text = aNode.InnerText;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphourstuesday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open2")
              {
                tTueOpen.Text = aNode.InnerText;
              }
              else
              {
                tTueClose.Text = aNode.InnerText;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphourswednesday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open3")
              {
                tWenOpen.Text = aNode.InnerText;
              }
              else
              {
                tWenClose.Text = aNode.InnerText;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphoursthursday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open4")
              {
                tThuOpen.Text = aNode.InnerText;
              }
              else
              {
                tThuClose.Text = aNode.InnerText;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphoursfriday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open5")
              {
                tFriOpen.Text = aNode.InnerText;
              }
              else
              {
                tFriClose.Text = aNode.InnerText;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphourssaturday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open6")
              {
                tSatOpen.Text = aNode.InnerText;
              }
              else
              {
                tSatClose.Text = aNode.InnerText;
              }
            }
            break;
          }
        }
        else if (parNode.Name == "apphourssunday")
        {
          foreach (XmlElement node in parNode.ChildNodes)
          {
            foreach (XmlElement aNode in node.ChildNodes)
            {
              if (aNode.Name == "open7")
              {
                tSunOpen.Text = aNode.InnerText;
              }
              else
              {
                tSunClose.Text = aNode.InnerText;
              }
            }
            break;
          }
        }
      }
    }
    else
    {
      // No stored hours means every box is blanked, matching the empty string saved when no day
      // had times.
      tMonOpen.Text = "";
      tMonClose.Text = "";
      tTueOpen.Text = "";
      tTueClose.Text = "";
      tWenOpen.Text = "";
      tWenClose.Text = "";
      tThuOpen.Text = "";
      tThuClose.Text = "";
      tFriOpen.Text = "";
      tFriClose.Text = "";
      tSatOpen.Text = "";
      tSatClose.Text = "";
      tSunOpen.Text = "";
      tSunClose.Text = "";
    }
   
    dialogHours.Header.CaptionText = "Manage Working Hours for " + key;
    dialogHours.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
  }

  //Suspend Period
  protected void btnEditCPPre_Clicked(object sender, ImageClickEventArgs e)
  {
    // The department key goes into textDeptIdH, which UpdateSusList and btnCPSave_Click both read.
    // The list is rebound here so it shows this department before the dialog opens.
    ImageButton btn = (ImageButton)sender;
    string key = btn.CommandArgument;
    textDeptIdH.Text = key;

    UpdateSusList();
    dialogCP.Header.CaptionText = "Manage Closed Periods for " + key;
    dialogCP.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
  }

  protected void btnSusDel_Click(object sender, ImageClickEventArgs e)
  {
    // CommandArgument here is the closed period's own key, not the department key. The list is
    // rebound afterwards from textDeptIdH.
    ImageButton btn = (ImageButton)sender;
    string key = btn.CommandArgument;

    UserDA.DelSus(key);
    UpdateSusList();
  }

  /// <summary>
  /// Switches the closed-period editor to update mode for the clicked record. btnCPSave_Click reads
  /// textOP and textCPSusIdH to decide what to save.
  /// </summary>
  protected void btnEditCPListPre_Clicked(object sender, ImageClickEventArgs e)
  {
    ImageButton btn = (ImageButton)sender;
    string key = btn.CommandArgument;

    textCPSusIdH.Text = key;
    textOP.Text = "Update";
    dialogCPInfo.Header.CaptionText = "Edit Closed Period";
    lbCPMSG.Text = "";

    DataSet ds = UserDA.GetCPSus(key);
    // With no matching row, or with an empty begin or end, the date controls keep their previous
    // values.
    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
    {
      DataRow dr = ds.Tables[0].Rows[0];
      string sTime = dr["sys_suspend_begin"].ToString();
      if (sTime != "")
      {
        dateStart.Value = DateTime.Parse(sTime);
      }

      string eTime = dr["sys_suspend_end"].ToString();
      if (eTime != "")
      {
        dateEnd.Value = DateTime.Parse(eTime);
      }
    }

    dialogCPInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
  }

  protected void btnCPSave_Click(object sender, ImageClickEventArgs e)
  {
    // The unboxing casts need both date controls to hold a value; an empty one gets a message.
    if (!(dateStart.Value is DateTime) || !(dateEnd.Value is DateTime))
    {
      lbCPMSG.Text = "You must specify both a begin point and an end point.";
      return;
    }
    DateTime sTime = (DateTime)dateStart.Value;
    DateTime eTime = (DateTime)dateEnd.Value;

    // Equal begin and end pass because only Compare > 0 is rejected, unlike the hours check, which
    // also rejects equal times.
    if (DateTime.Compare(sTime, eTime) > 0)
    {
      lbCPMSG.Text = "You must sepcify a begin point before the end point.";
      return;
    }

    string op = textOP.Text;
    string key = textCPSusIdH.Text;
    string pkey = textDeptIdH.Text;

    // Any textOP value other than "Add" or "Update" saves nothing, but the list is still refreshed
    // and the dialog closed.
    if (op == "Add")
    {
      // A new period is attached to the department in textDeptIdH; an update uses the period key
      // in textCPSusIdH. Both record the session user.
      UserDA.InsertDeptCPSus(pkey, sTime, eTime, Session["User"].ToString());
    }
    else if (op == "Update")
    {
      UserDA.UpdCPSus(key, sTime, eTime, Session["User"].ToString());
    }

    UpdateSusList();
    dialogCPInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
  }

  /// <summary>
  /// Always reads the department from textDeptIdH, so that box must be set before this is called.
  /// It is empty until btnEditCPPre_Clicked has run.
  /// </summary>
  private void UpdateSusList()
  {
    DataSet cpDS = UserDA.GetDeptCP(textDeptIdH.Text);
    // Bind it to the grid.
    dgCPList.DataSource = cpDS;
    dgCPList.DataBind();
  }
  /// <summary>
  /// Rebinds the department grid for the new company and updates the return address. For example,
  /// choosing "All" gives "UGDept.aspx?com=0".
  /// </summary>
  protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
  {
    UpdateList();
    Session["DeptInfoBack"] = "UGDept.aspx?com=" + ddCom.SelectedValue;
  }
  /// <summary>
  /// Builds the department info link. The key is URL-encoded so characters such as spaces or
  /// '&amp;' do not break the query string: "Sales &amp; Ops" becomes "Sales+%26+Ops".
  /// </summary>
  public string GetDeptUrl(object obj)
  {
    return "UGDeptInfo.aspx?sys_eclient_id=" + Server.UrlEncode(obj.ToString());
  }
  /// <summary>
  /// The row handlers are attached in OnInit so they are in place before Page_Load binds either
  /// grid.
  /// </summary>
  protected override void OnInit(EventArgs e)
  {
    base.OnInit(e);
    dgWithCom.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    dgWithoutCom.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
  }

  /// <summary>
  /// Called once per bound row, and it reapplies the font to the whole form each time, so the font
  /// setting also reaches controls created by the grid.
  /// </summary>
  private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
  {
    LayUtil.SetFont(form1, Application);
  }  
}
