/*
 * Lists companies in a grid and lets an admin delete a company or edit its notification settings,
 * weekly working hours and closed periods, each through its own dialog. Page_Load checks for an
 * admin login, initializes the controls on the first request only, rebinds the company grid on
 * every request, and rebinds the closed-period grid whenever that dialog is open. Hidden text
 * boxes carry the selected ids and the closed-period operation across postbacks. This lets the
 * "Pre" handlers that open a dialog pass context to the save or delete handlers that act on it.
 * All reads and writes go through UserDA, and label wording is built from terms stored in
 * Application.
 */
using System;
using System.Web.UI;
using Infragistics.Web.UI.GridControls;
using System.Data;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using System.Configuration;
using System.Xml;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.Security;
using ImageButton = System.Web.UI.WebControls.ImageButton;

/// <summary>
/// Implementing IRequiresSessionState gives the page read/write session access, which it uses to
/// read Session["User"] when saving closed periods and to write Session["GetCmpList"] when building
/// detail links.
/// </summary>
public class Admin_UGCompany : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.ImageButton btnDel;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::System.Web.UI.WebControls.Label lbMailOver;
    protected global::System.Web.UI.WebControls.TextBox textMailOverReq;
    protected global::System.Web.UI.WebControls.Label lbMailGrp;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddMailUserGrp;
    protected global::System.Web.UI.WebControls.Label lbMailGrpEvery;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddMailUserGrpIntvl;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSetting;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tMonOpen;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tMonClose;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::System.Web.UI.WebControls.Label Label6;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tTueOpen;
    protected global::System.Web.UI.WebControls.Label Label7;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tTueClose;
    protected global::System.Web.UI.WebControls.Label Label8;
    protected global::System.Web.UI.WebControls.Label Label9;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tWenOpen;
    protected global::System.Web.UI.WebControls.Label Label10;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tWenClose;
    protected global::System.Web.UI.WebControls.Label Label11;
    protected global::System.Web.UI.WebControls.Label Label12;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tThuOpen;
    protected global::System.Web.UI.WebControls.Label Label13;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tThuClose;
    protected global::System.Web.UI.WebControls.Label Label14;
    protected global::System.Web.UI.WebControls.Label Label15;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tFriOpen;
    protected global::System.Web.UI.WebControls.Label Label16;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tFriClose;
    protected global::System.Web.UI.WebControls.Label Label17;
    protected global::System.Web.UI.WebControls.Label Label18;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSatOpen;
    protected global::System.Web.UI.WebControls.Label Label19;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSatClose;
    protected global::System.Web.UI.WebControls.Label Label20;
    protected global::System.Web.UI.WebControls.Label Label21;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSunOpen;
    protected global::System.Web.UI.WebControls.Label Label22;
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSunClose;
    protected global::System.Web.UI.WebControls.Label lbHoursMsg;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton2;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHours;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgCPList;
    protected global::System.Web.UI.WebControls.ImageButton btnCPAdd;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogCP;
    protected global::System.Web.UI.WebControls.Label Label24;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateStart;
    protected global::System.Web.UI.WebControls.Label Label25;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateEnd;
    protected global::System.Web.UI.WebControls.Label lbCPMSG;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton3;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogCPInfo;
    /// <summary>
    /// Operation flag for the closed-period dialog: btnEditCPListPre_Clicked sets "Update", and
    /// btnCPSave_Click inserts on "Add", updates on "Update", and on any other value writes nothing
    /// but still refreshes the list and closes the dialog.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textOP;
    /// <summary>
    /// Company id shared by the delete, working-hours and settings handlers; the "Pre" handlers
    /// write it and the save or delete handlers read it on the next postback.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.TextBox CurSel;
    /// <summary>
    /// Company whose closed periods are shown; UpdateSusList reads it, so it must be set before
    /// that method runs.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textComIdH;
    /// <summary>
    /// Id of the closed period being edited, consumed by btnCPSave_Click when the operation is
    /// "Update".
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textCPSusIdH;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Filled by UpdateList on every request; the settings and closed-period handlers declare local
    /// DataSets with the same name, which hide this field inside them.
    /// </summary>
    public DataSet ds;

    /// <summary>
    /// Typed view of the request's profile, cast from Context.Profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {

            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Typed view of the application object, cast from Context.ApplicationInstance.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {

            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Runs on every request, before the clicked button's handler, so the company grid is always
    /// rebound from current data before any edit or delete runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check comes before any data is loaded or bound.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Captions and drop-down items are set up only once; DropDownItems are appended with
        // Items.Add, so repeating this on a postback would add the entries again.
        if (!(IsPostBack))
        {
            InitMyCtrl();
        }
        // anyway, need to update list first.
        UpdateList();

        // ... and then if CP list dialog opens, update it too.
        // this is the best moment to update since closed period operation doesn't cause update list.
        if (dialogCP.WindowState != DialogWindowState.Hidden)
        {
            // Uses the company id held in textComIdH from the previous round trip, so the list
            // matches the company whose dialog is open.
            UpdateSusList();
        }


    }
    /// <summary>
    /// Hides every dialog, builds captions from the Application terms, fills both mail drop-downs
    /// and resets the settings fields to their "none" values.
    /// </summary>
    private void InitMyCtrl()
    {
        // for safety, close all dialogs.
        dialogCP.WindowState = DialogWindowState.Hidden;
        dialogCPInfo.WindowState = DialogWindowState.Hidden;
        dialogHours.WindowState = DialogWindowState.Hidden;
        dialogSetting.WindowState = DialogWindowState.Hidden;
        // initialize appsetting dialog header.
        ((LayoutHeader)dialogSetting.Header).CaptionText = Application["appcompanyterm"] + " Setting";
        lbTTL.Text = "Manage " + Application["appcompanyterm"];
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        ((FieldCaption)dg.Columns[0].Header).Text = Application["appcompanyterm"].ToString();
        lbMailOver.Text = "Mail " + Application["appuserterm"] + " Group When Over " + Application["apprequestterm"] + "s Assigned";
        lbMailGrp.Text = "Mail " + Application["appuserterm"] + " Group";
        lbMailGrpEvery.Text = "Mail " + Application["appuserterm"] + " Group Every";
        // load data for dowp down.
        DropDownItem item = new DropDownItem("(None)", "0");
        ddMailUserGrp.Items.Add(item);
        // A null result or a set without tables leaves only the "(None)" entry in the list.
        DataSet o = UserDA.GetAnaGroup();
        if (!(o == null) && o.Tables.Count > 0)
        {
            foreach (DataRow row in o.Tables[0].Rows)
            {
                item = new DropDownItem(row["sys_analgroup"].ToString(), row["sys_analgroup"].ToString());
                ddMailUserGrp.Items.Add(item);
            }
        }
        ddMailUserGrp.SelectedValue = "0";
        item = new DropDownItem("(None)", "0");
        ddMailUserGrpIntvl.Items.Add(item);
        // i runs from 1 to 31, so the interval list holds 32 entries: "(None)" with value "0",
        // then "1 Days" through "31 Days" with values "1" to "31".
        for (int i = 1; i < 32; i++)
        {
            item = new DropDownItem(i.ToString() + " Days", i.ToString());
            ddMailUserGrpIntvl.Items.Add(item);
        }
        ddMailUserGrpIntvl.SelectedValue = "0";
        // Zero is the default request-count threshold shown before any company's settings are
        // loaded.
        textMailOverReq.Text = "0";
        // font
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Clears the grid's data source first, so a null result or one with no tables from
    /// UserDA.GetCompanies leaves the grid without data. A valid result is bound and fonts are
    /// reapplied to the freshly rendered rows.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        // get data
        ds = UserDA.GetCompanies();
        //  check empty
        if (!(ds == null) && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
            // replace term
            LayUtil.SetFont(form1, Application);
        }
    }
    /// <summary>
    /// Single refresh point after a change; for now it only rebinds the company grid.
    /// </summary>
    private void UpdatePage()
    {
        UpdateList();
    }
    /// <summary>
    /// Blocks a delete while anything depends on the company, checking sites first, then the second
    /// dependency count, then LDAP servers. The first non-zero count is reported and the dialog
    /// stays open. For example, 3 sites gives "The &lt;company&gt; has 3 &lt;site&gt;s" and no
    /// later check runs. Only when all three counts are zero is the company deleted, the dialog
    /// closed and the grid refreshed.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // hidden field.
        string id = textNameH.Text;
        // The button stays hidden while a dependency message is shown and is made visible again
        // only after a successful delete.
        btnDel.Style["visibility"] = "hidden";
        // check comp-dep.
        int count = UserDA.GetComDepSite(id);
        if (count > 0)
        {
            lbDelMSG.Text = "The " + Application["appcompanyterm"] + " has " + count.ToString() + " " + Application["appsiteterm"];
            // Plural suffix only above one: a count of 1 reads "1 <site>", 2 reads "2 <site>s".
            if (count > 1) lbDelMSG.Text += "s";
        }
        else
        {
            count = UserDA.GetComDepDept(id);
            if (count > 0)
            {
                lbDelMSG.Text = "The " + Application["appcompanyterm"] + " has " + count.ToString() + " " + Application["appeclientterm"];
                if (count > 1) lbDelMSG.Text += "s";
            }
            else
            {
                // for SuperAdmin only
                count = UserDA.GetComLdap(id);
                if (count > 0)
                {
                    if (count == 1) lbDelMSG.Text = count.ToString() + " LDAP server is dependant on this " + Application["appcompanyterm"] + ".";
                    else lbDelMSG.Text = count.ToString() + " LDAP servers are dependant on this " + Application["appcompanyterm"] + ".";
                }
                else
                {
                    // Reached only when sites, the second dependency and LDAP counts are all zero.
                    UserDA.DelCompany(id);
                    dialogDelConfirm.WindowState = DialogWindowState.Hidden;
                    btnDel.Style["visibility"] = "visible";
                    UpdatePage();
                }
            }
        }
    }

    /// <summary>
    /// Validates the seven day pairs in order from Monday to Sunday and returns on the first bad
    /// pair with a message. Nothing is saved and the dialog stays open. A pair must be both blank
    /// or both filled with open strictly before close. If at least one day is filled, the global
    /// hours template is loaded, filled in and saved for the company. If every day is blank, an
    /// empty string is saved instead.
    /// </summary>
    protected void btnHoursSave_Click(object sender, ImageClickEventArgs e)
    {
        // hidden field.
        string id = textNameH.Text;
        // check valid
        bool isValid = false;
        // Clears any message from an earlier attempt so a successful save leaves no stale error.
        lbHoursMsg.Text = "";
        // Shared by all seven day checks; only the open and close times of one day are compared at
        // a time.
        DateTime begin;
        DateTime end;

        // monday
        if (tMonOpen.Text == "" && tMonClose.Text == "")
        {
            // there may not be specified hours at some time resulting empty, so pass.
        }
        else if (tMonOpen.Text != "" && tMonClose.Text != "")
        {
            // DateTime.Parse throws on text it cannot read; time-only text such as "9:00 AM" is
            // given the current date, so only the times of day are compared.
            begin = DateTime.Parse(tMonOpen.Text);
            end = DateTime.Parse(tMonClose.Text);
            // Rejects equal times as well as reversed ones: open 17:00 with close 09:00 fails, and
            // so does open 09:00 with close 09:00.
            if (!(DateTime.Compare(begin, end) < 0))
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Monday.";
                return;
            }
            // Set once any day has both times, so a single filled day is enough for the XML to be
            // written.
            isValid = true;
        }
        else
        {
            // Exactly one of the two fields is filled, e.g. an open time without a close time.
            lbHoursMsg.Text = "Monday Open and Close Hours should be both valid time or blank.";
            return;
        }
        // tuesday
        if (tTueOpen.Text == "" && tTueClose.Text == "")
        {
            // there may not be specified hours at some time resulting empty, so pass.
        }
        else if (tTueOpen.Text != "" && tTueClose.Text != "")
        {
            begin = DateTime.Parse(tTueOpen.Text);
            end = DateTime.Parse(tTueClose.Text);
            if (!(DateTime.Compare(begin, end) < 0))
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Tuesday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Tuesday Open and Close Hours should be both valid time or blank.";
            return;
        }
        // wendesday
        if (tWenOpen.Text == "" && tWenClose.Text == "")
        {
            // there may not be specified hours at some time resulting empty, so pass.
        }
        else if (tWenOpen.Text != "" && tWenClose.Text != "")
        {
            begin = DateTime.Parse(tWenOpen.Text);
            end = DateTime.Parse(tWenClose.Text);
            if (!(DateTime.Compare(begin, end) < 0))
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Wendesday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Wendesday Open and Close Hours should be both valid time or blank.";
            return;
        }
        // thursday
        if (tThuOpen.Text == "" && tThuClose.Text == "")
        {
            // there may not be specified hours at some time resulting empty, so pass.
        }
        else if (tThuOpen.Text != "" && tThuClose.Text != "")
        {
            begin = DateTime.Parse(tThuOpen.Text);
            end = DateTime.Parse(tThuClose.Text);
            if (!(DateTime.Compare(begin, end) < 0))
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Thursday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Thursday Open and Close Hours should be both valid time or blank.";
            return;
        }
        // friday
        if (tFriOpen.Text == "" && tFriClose.Text == "")
        {
            // there may not be specified hours at some time resulting empty, so pass.
        }
        else if (tFriOpen.Text != "" && tFriClose.Text != "")
        {
            begin = DateTime.Parse(tFriOpen.Text);
            end = DateTime.Parse(tFriClose.Text);
            if (!(DateTime.Compare(begin, end) < 0))
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Friday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Friday Open and Close Hours should be both valid time or blank.";
            return;
        }
        //saturday
        if (tSatOpen.Text == "" && tSatClose.Text == "")
        {
            // there may not be specified hours at some time resulting empty, so pass.
        }
        else if (tSatOpen.Text != "" && tSatClose.Text != "")
        {
            begin = DateTime.Parse(tSatOpen.Text);
            end = DateTime.Parse(tSatClose.Text);
            if (!(DateTime.Compare(begin, end) < 0))
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Saturday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Saturday Open and Close Hours should be both valid time or blank.";
            return;
        }
        // sunday
        if (tSunOpen.Text == "" && tSunClose.Text == "")
        {
            // there may not be specified hours at some time resulting empty, so pass.
        }
        else if (tSunOpen.Text != "" && tSunClose.Text != "")
        {
            begin = DateTime.Parse(tSunOpen.Text);
            end = DateTime.Parse(tSunClose.Text);
            if (!(DateTime.Compare(begin, end) < 0))
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Sunday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Sunday Open and Close Hours should be both valid time or blank.";
            return;
        }
        // saving.
        if (isValid)
        {
            // The global template is used as the structure: each day element, from apphoursmonday
            // to apphourssunday, holds child elements whose own children are the open and close
            // values. Days left blank are written as empty text.
            XmlDocument hoursXmlDoc = UserDA.LoadGlobalHoursXML();
            // foreach with an XmlElement loop variable casts each child node to XmlElement.
            foreach (XmlElement appl in hoursXmlDoc.DocumentElement.ChildNodes)
            {
                // Day numbers in the open element names run from open1 for Monday to open7 for
                // Sunday; within a day, the element with that name gets the open time and every
                // other child gets the close time.
                if (appl.Name == "apphoursmonday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open1")
                            {
                                hour.InnerText = tMonOpen.Text;
                            }
                            else
                            {
                                hour.InnerText = tMonClose.Text;
                            }

                        }
                        // Only the first child of the day element is filled; the break skips any
                        // further children.
                        break;
                    }


                }
                else if (appl.Name == "apphourstuesday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open2")
                            {
                                hour.InnerText = tTueOpen.Text;
                            }
                            else
                            {
                                hour.InnerText = tTueClose.Text;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphourswednesday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open3")
                            {
                                hour.InnerText = tWenOpen.Text;
                            }
                            else
                            {
                                hour.InnerText = tWenClose.Text;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphoursthursday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open4")
                            {
                                hour.InnerText = tThuOpen.Text;
                            }
                            else
                            {
                                hour.InnerText = tThuClose.Text;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphoursfriday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open5")
                            {
                                hour.InnerText = tFriOpen.Text;
                            }
                            else
                            {
                                hour.InnerText = tFriClose.Text;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphourssaturday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open6")
                            {
                                hour.InnerText = tSatOpen.Text;
                            }
                            else
                            {
                                hour.InnerText = tSatClose.Text;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphourssunday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open7")
                            {
                                hour.InnerText = tSunOpen.Text;
                            }
                            else
                            {
                                hour.InnerText = tSunClose.Text;
                            }

                        }
                        break;
                    }
                }

            }
            // The whole filled-in document is stored as the company's hours, so later loads in
            // btnEditWHPre_Clicked find the same structure.
            UserDA.SaveComHoursXML(id, hoursXmlDoc.InnerXml);
        }
        else
        {
            // just pass empty string to set default.
            UserDA.SaveComHoursXML(id, "");
        }
        // close dialog.
        dialogHours.WindowState = DialogWindowState.Hidden;
    }
    /// <summary>
    /// Opens the working-hours dialog for the company whose id is the clicked button's
    /// CommandArgument and stores that id in textNameH for btnHoursSave_Click. It fills the
    /// fourteen time fields from the company's stored XML, or clears them all when nothing is
    /// stored.
    /// </summary>
    protected void btnEditWHPre_Clicked(object sender, ImageClickEventArgs e)
    {
        // remember the id of company
        ImageButton btn = (ImageButton)sender;
        string id = btn.CommandArgument;
        textNameH.Text = id;
        // clear error message.
        lbHoursMsg.Text = "";
        // load xml.
        XmlDocument hoursXmlDoc;
        // An empty string is what btnHoursSave_Click saves when every day is blank, so both cases
        // show as an empty form.
        string xml = UserDA.LoadComHoursXML(id);
        if (xml != "")
        {
            hoursXmlDoc = new XmlDocument();
            hoursXmlDoc.LoadXml(xml);
            // Reads the same layout the save writes; only fields whose day element is found are
            // assigned here.
            foreach (XmlElement appl in hoursXmlDoc.DocumentElement.ChildNodes)
            {
                if (appl.Name == "apphoursmonday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            // The element named open1 to open7 fills the open field, and every
                            // other child of that day fills the close field.
                            if (hour.Name == "open1")
                            {
                                tMonOpen.Text = hour.InnerText;
                            }
                            else
                            {
                                tMonClose.Text = hour.InnerText;
                            }

                        }
                        // As in the save, only the first child of each day element is read.
                        break;
                    }


                }
                else if (appl.Name == "apphourstuesday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open2")
                            {
                                tTueOpen.Text = hour.InnerText;
                            }
                            else
                            {
                                tTueClose.Text = hour.InnerText;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphourswednesday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open3")
                            {
                                tWenOpen.Text = hour.InnerText;
                            }
                            else
                            {
                                tWenClose.Text = hour.InnerText;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphoursthursday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open4")
                            {
                                tThuOpen.Text = hour.InnerText;
                            }
                            else
                            {
                                tThuClose.Text = hour.InnerText;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphoursfriday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open5")
                            {
                                tFriOpen.Text = hour.InnerText;
                            }
                            else
                            {
                                tFriClose.Text = hour.InnerText;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphourssaturday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open6")
                            {
                                tSatOpen.Text = hour.InnerText;
                            }
                            else
                            {
                                tSatClose.Text = hour.InnerText;
                            }

                        }
                        break;
                    }
                }
                else if (appl.Name == "apphourssunday")
                {
                    foreach (XmlElement i in appl.ChildNodes)
                    {
                        foreach (XmlElement hour in i.ChildNodes)
                        {
                            if (hour.Name == "open7")
                            {
                                tSunOpen.Text = hour.InnerText;
                            }
                            else
                            {
                                tSunClose.Text = hour.InnerText;
                            }

                        }
                        break;
                    }
                }

            }
        }
        else
        {
            // No stored hours: all fourteen fields are blanked so values from a company edited
            // earlier do not carry over.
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
        // set title of dialog.
        ((LayoutHeader)dialogHours.Header).CaptionText = "Manage Working Hours for " + id;
        // show dialog.
        dialogHours.WindowState = DialogWindowState.Normal;
    }
    /// <summary>
    /// Loads the company's first info row into the settings dialog and opens it; if no row is
    /// found, the dialog stays hidden and only textNameH changes.
    /// </summary>
    protected void btnEditSettingPre_Clicked(object sender, ImageClickEventArgs e)
    {
        // remember the id of company
        ImageButton btn = (ImageButton)sender;
        string id = btn.CommandArgument;
        textNameH.Text = id;
        // get info and show.
        DataSet ds = UserDA.GetCompanyInfo(id);
        if (!(ds == null) && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow info = ds.Tables[0].Rows[0];
            // A blank stored group maps to the "(None)" entry, whose value is "0".
            if (info["sys_requestsovernotifygroup"].ToString() == "") ddMailUserGrp.SelectedValue = "0";
            else ddMailUserGrp.SelectedValue = info["sys_requestsovernotifygroup"].ToString();
            // Same mapping for the interval: blank selects "(None)", otherwise the stored number
            // selects e.g. "7 Days" for "7".
            if (info["sys_requestsovernotifyfreq"].ToString() == "") ddMailUserGrpIntvl.SelectedValue = "0";
            else ddMailUserGrpIntvl.SelectedValue = info["sys_requestsovernotifyfreq"].ToString();
            textMailOverReq.Text = info["sys_requestsover"].ToString();
            dialogSetting.WindowState = DialogWindowState.Normal;
        }

    }
    /// <summary>
    /// Saves the raw threshold text and both selected values for the company in textNameH; "0" in
    /// either drop-down stands for "(None)".
    /// </summary>
    protected void btnSettingSave_Click(object sender, ImageClickEventArgs e)
    {
        UserDA.SaveCompanySetting(textNameH.Text, textMailOverReq.Text, ddMailUserGrp.SelectedValue, ddMailUserGrpIntvl.SelectedValue);
        dialogSetting.WindowState = DialogWindowState.Hidden;
    }
    /// <summary>
    /// textComIdH has to be set before UpdateSusList, which reads it to choose the company whose
    /// periods are listed.
    /// </summary>
    protected void btnEditCPPre_Clicked(object sender, ImageClickEventArgs e)
    {
        // hidden field
        ImageButton btn = (ImageButton)sender;
        string id = btn.CommandArgument;
        textComIdH.Text = id;
        UpdateSusList();
        // set title of dialog.
        ((LayoutHeader)dialogCP.Header).CaptionText = "Manage Closed Periods for " + id;
        // show dialog.
        dialogCP.WindowState = DialogWindowState.Normal;
    }
    /// <summary>
    /// The button's CommandArgument holds the closed period's id; after deletion the list is
    /// rebound for the company in textComIdH.
    /// </summary>
    protected void btnSusDel_Click(object sender, ImageClickEventArgs e)
    {
        // hidden field
        ImageButton btn = (ImageButton)sender;
        string id = btn.CommandArgument;
        UserDA.DelSus(id);
        UpdateSusList();
    }
    /// <summary>
    /// Prepares the closed-period dialog for editing the period whose id is in CommandArgument,
    /// marking the operation as "Update" for btnCPSave_Click.
    /// </summary>
    protected void btnEditCPListPre_Clicked(object sender, ImageClickEventArgs e)
    {
        // hidden field
        ImageButton btn = (ImageButton)sender;
        string id = btn.CommandArgument;
        textCPSusIdH.Text = id;

        // enter edit mode by checking op
        textOP.Text = "Update";
        // set title of dialog.
        ((LayoutHeader)dialogCPInfo.Header).CaptionText = "Edit Closed Period";
        // clear message.
        lbCPMSG.Text = "";
        // Get period and show it.
        DataSet ds = UserDA.GetCPSus(id);
        if (!(ds == null) && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow row = ds.Tables[0].Rows[0];
            string start = row["sys_suspend_begin"].ToString();
            // A blank stored value leaves the picker with whatever value it already had.
            if (start != "") dateStart.Value = DateTime.Parse(start);
            string end = row["sys_suspend_end"].ToString();
            if (end != "") dateEnd.Value = DateTime.Parse(end);
        }

        // show dialog.
        dialogCPInfo.WindowState = DialogWindowState.Normal;
    }
    /// <summary>
    /// Both pickers must hold a DateTime, and begin must not be after end. Unlike working hours,
    /// equal begin and end are accepted here. On an error the message is shown and the dialog stays
    /// open.
    /// </summary>
    protected void btnCPSave_Click(object sender, ImageClickEventArgs e)
    {
        // check start and end first
        if (!(dateStart.Value is DateTime) || !(dateEnd.Value is DateTime))
        {
            lbCPMSG.Text = "You must specify both a begin point and an end point.";
            return;
        }
        DateTime begin = (DateTime)dateStart.Value;
        DateTime end = (DateTime)dateEnd.Value;
        // Only begin strictly after end is rejected; begin 5 March with end 5 March passes.
        if (DateTime.Compare(begin, end) > 0)
        {
            lbCPMSG.Text = "You must sepcify a begin point before the end point.";
        }
        else
        {
            string op = textOP.Text;
            string id = textCPSusIdH.Text;
            string comId = textComIdH.Text;
            if (op == "Add")
            {
                // Inserts a new period for the company in textComIdH, recording the session user.
                UserDA.InsertCompanyCPSus(comId, begin, end, Session["User"].ToString());
            }
            else if (op == "Update")
            {
                // Updates the period whose id was stored in textCPSusIdH by
                // btnEditCPListPre_Clicked.
                UserDA.UpdCPSus(id, begin, end, Session["User"].ToString());
            }
            // The list is rebound here because Page_Load already refreshed it before this change
            // was made.
            UpdateSusList();

            dialogCPInfo.WindowState = DialogWindowState.Hidden;
        }
    }
    /// <summary>
    /// Binds whatever UserDA.GetComCP returns for the company in textComIdH, without checking for
    /// null or empty results.
    /// </summary>
    private void UpdateSusList()
    {
        DataSet ds = UserDA.GetComCP(textComIdH.Text);
        dgCPList.DataSource = ds;
        dgCPList.DataBind();

    }



    /// <summary>
    /// Builds the link to the company detail page with the id URL-encoded, so "A&amp;B Co" becomes
    /// "A%26B+Co". It also sets Session["GetCmpList"] to "GetCompanyList" on every call.
    /// </summary>
    public string GetCompanyUrl(object obj)
    {
        Session["GetCmpList"] = "GetCompanyList";


        return "UGCompanyInfo.aspx?sys_company_id=" + Server.UrlEncode(obj.ToString());
    }
}
