/*
 * Lets an admin view and edit the opening and closing time for each day of the week, stored in a
 * global hours XML document. On the first request, Page_Load checks the admin login, applies the
 * font and fills the fourteen time editors from the XML that UserDA.LoadGlobalHoursXML returns. On
 * save, btnHoursSave_Click checks the days from Monday to Sunday and stops at the first bad one
 * with a message. Only when all seven pass does it reload the XML, write the editor texts into it
 * and store it with UserDA.SaveGlobalHoursXML. Loading and saving walk the same XML shape: day
 * elements under the root, each with a first child that holds the open and close elements.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.WebUI.WebDataInput;

/// <summary>
/// IRequiresSessionState is the ASP.NET marker that gives the page read and write access to
/// Session, which LayUtil.CheckLoginAdmin is handed on every request.
/// </summary>
public class Admin_SysGlobalWH : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label2;
    protected Label Label3;
    /// <summary>
    /// Each day has an open and a close editor, paired as t&lt;Day&gt;Open and t&lt;Day&gt;Close.
    /// The Wednesday XML element maps to the pair named tWen.
    /// </summary>
    protected WebDateTimeEdit tMonOpen;
    protected Label Label4;
    protected WebDateTimeEdit tMonClose;
    protected Label Label5;
    protected Label Label6;
    protected WebDateTimeEdit tTueOpen;
    protected Label Label7;
    protected WebDateTimeEdit tTueClose;
    protected Label Label8;
    protected Label Label9;
    protected WebDateTimeEdit tWenOpen;
    protected Label Label10;
    protected WebDateTimeEdit tWenClose;
    protected Label Label11;
    protected Label Label12;
    protected WebDateTimeEdit tThuOpen;
    protected Label Label13;
    protected WebDateTimeEdit tThuClose;
    protected Label Label14;
    protected Label Label15;
    protected WebDateTimeEdit tFriOpen;
    protected Label Label16;
    protected WebDateTimeEdit tFriClose;
    protected Label Label17;
    protected Label Label18;
    protected WebDateTimeEdit tSatOpen;
    protected Label Label19;
    protected WebDateTimeEdit tSatClose;
    protected Label Label20;
    protected Label Label21;
    protected WebDateTimeEdit tSunOpen;
    protected Label Label22;
    protected WebDateTimeEdit tSunClose;
    /// <summary>
    /// Shows the single validation or save result. Both the load and the save clear it first, so a
    /// stale message never survives the next action.
    /// </summary>
    protected Label lbHoursMsg;
    protected ImageButton ImageButton2;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before any control is filled or any save
        // handler runs.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Only the first request fills the editors from the XML. Page_Load runs before click
        // handlers, so reloading on a postback would overwrite the times the user just typed
        // before the save could read them.
        if (!IsPostBack) {
            InitMyCtrl();
            LoadGlobalHours();
        }
                
    }

    /// <summary>
    /// Applies the font from application state to the whole form. It is called only on the first
    /// request.
    /// </summary>
    private void InitMyCtrl()
    {
        LayUtil.SetFont(form1, Application); 
    }
    /// <summary>
    /// Handles an image-button click. It validates all seven days first and touches the stored XML
    /// only if none fails, so a bad day leaves every day unchanged.
    /// </summary>
    protected void btnHoursSave_Click(object sender, ImageClickEventArgs e)
    {
        // Clears the message so that a result from an earlier click doesn't stay next to the new
        // outcome.
        lbHoursMsg.Text = "";
        DateTime t, tt;
        
       // A day passes when both boxes are blank or both are filled with open strictly before
       // close. DateTime.Parse puts today's date on a time-only string, so the comparison is
       // effectively by time of day. Example: 09:00 and 09:00 compare to 0 and are rejected; 17:00
       // and 08:00 compare positive and are rejected, so a range that runs past midnight can't be
       // entered.
       if (!(tMonOpen.Text == "" && tMonClose.Text == "")) {
            if (tMonOpen.Text != "" && tMonClose.Text != "")
            {
                t = DateTime.Parse(tMonOpen.Text);
                tt = DateTime.Parse(tMonClose.Text);
                if (DateTime.Compare(t, tt) >= 0)
                {
                    lbHoursMsg.Text = "You must specify an open time before the specifed close time for Monday.";
                    return;
                }
            }
            else
            {
                // Reached when exactly one of the two boxes is blank, for example an open time
                // with no close time.
                lbHoursMsg.Text = "Monday Open and Close Hours should be both valid time or blank.";
                return;
            }
        }

        // Tuesday gets the same both-blank-or-ordered check. Each day below repeats it with its
        // own message, and the first failing day returns before any later day is looked at.
        DateTime tuesOpen, tuesClose;

        if (!(tTueOpen.Text == "" && tTueClose.Text == "")) {
            if (tTueOpen.Text != "" && tTueClose.Text != "") {
                tuesOpen = DateTime.Parse(tTueOpen.Text);
                tuesClose = DateTime.Parse(tTueClose.Text);
                if (DateTime.Compare(tuesOpen, tuesClose) >= 0) {                     
                    lbHoursMsg.Text = "You must specify an open time before the specifed close time for Tuesday.";
                    return;
                }
            } else
            {
                lbHoursMsg.Text = "Tuesday Open and Close Hours should be both valid time or blank.";
                return;
            }
        }

        DateTime wenOpen, wenClose;

        if (!(tWenOpen.Text == "" && tWenClose.Text == ""))
        {
            if (tWenOpen.Text != "" && tWenClose.Text != "")
            {
                wenOpen = DateTime.Parse(tWenOpen.Text);
                wenClose = DateTime.Parse(tWenClose.Text);
                if (DateTime.Compare(wenOpen, wenClose) >= 0) {
                    lbHoursMsg.Text = "You must specify an open time before the specifed close time for Wendesday.";
                    return;
                }
            } else
            {
                lbHoursMsg.Text = "Wendesday Open and Close Hours should be both valid time or blank.";
                return;
            }
        }

        DateTime thuOpen, thuClose;

        if (!(tThuOpen.Text == "" && tThuClose.Text == ""))
        {
            if (tThuOpen.Text != "" && tThuClose.Text != "")
            {
                thuOpen = DateTime.Parse(tThuOpen.Text);
                thuClose = DateTime.Parse(tThuClose.Text);
                if (DateTime.Compare(thuOpen, thuClose) >= 0) {
                    lbHoursMsg.Text = "You must specify an open time before the specifed close time for Thursday.";
                    return;
                }
            } else
            {
                lbHoursMsg.Text = "Thursday Open and Close Hours should be both valid time or blank.";
                return;
            }
        }

        DateTime friOpen, friClose;

        if (!(tFriOpen.Text == "" && tFriClose.Text == ""))
        {
            if (tFriOpen.Text != "" && tFriClose.Text != "")
            {
                friOpen = DateTime.Parse(tFriOpen.Text);
                friClose = DateTime.Parse(tFriClose.Text);
                if (DateTime.Compare(friOpen, friClose) >= 0) {
                    lbHoursMsg.Text = "You must specify an open time before the specifed close time for Friday.";
                    return;
                }
            } else
            {
                lbHoursMsg.Text = "Friday Open and Close Hours should be both valid time or blank.";
                return;
            }
        }

        DateTime satOpen, satClose;

        if (!(tSatOpen.Text == "" && tSatClose.Text == ""))
        {
            if (tSatOpen.Text != "" && tSatClose.Text != "")
            {
                satOpen = DateTime.Parse(tSatOpen.Text);
                satClose = DateTime.Parse(tSatClose.Text);
                if (DateTime.Compare(satOpen, satClose) >= 0) {
                    lbHoursMsg.Text = "You must specify an open time before the specifed close time for Saturday.";
                    return;
                }
            } else
            {
                lbHoursMsg.Text = "Saturday Open and Close Hours should be both valid time or blank.";
                return;
            }
        }

        DateTime sunOpen, sunClose;

        // This is the last check. Getting past it means all seven days are either blank or
        // ordered, which is the only way execution reaches the XML update.
        if (!(tSunOpen.Text == "" && tSunClose.Text == ""))
        {
            if (tSunOpen.Text != "" && tSunClose.Text != "")
            {
                sunOpen = DateTime.Parse(tSunOpen.Text);
                sunClose = DateTime.Parse(tSunClose.Text);
                if (DateTime.Compare(sunOpen, sunClose) >= 0) {
                    lbHoursMsg.Text = "You must specify an open time before the specifed close time for Sunday.";
                    return;
                }
            } else 
             {
                lbHoursMsg.Text = "Sunday Open and Close Hours should be both valid time or blank.";
                return;
            }
        }


        // Loads the stored document fresh instead of keeping one from the page load. Only the
        // inner text of the open and close elements is replaced, so anything else in the document
        // is written back as it was stored.
        XmlDocument xmlDoc = UserDA.LoadGlobalHoursXML();
        // Every child of the root must be an element, because the foreach casts each node to
        // XmlElement. Day names are matched exactly and are case-sensitive, and a child whose name
        // matches no day is skipped.
        foreach (XmlElement xmleWeek in xmlDoc.DocumentElement.ChildNodes)
        {            
            if (xmleWeek.Name == "apphoursmonday"){
                // Only the first child of the day element is used, because the break below ends
                // this loop after one pass. With two such children, for example, the second is
                // never written.
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        // Any child not named open1 gets the close text. If the item held a third
                        // element, it would get the close time too. A blank box writes an empty
                        // string, which stores the day as blank.
                        if (xmlWeekDay.Name == "open1")
                        {
                            xmlWeekDay.InnerText = tMonOpen.Text;
                        }
                        else
                        {
                            xmlWeekDay.InnerText = tMonClose.Text;
                        }
                    }
                    // Ends the loop after the first child, so only one open and close pair per day
                    // is updated.
                    break;
                }                
            }else if (xmleWeek.Name == "apphourstuesday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        // The open element names are numbered by day, open1 for Monday through
                        // open7 for Sunday. Load and save must use the same numbering, or a time
                        // would land in the wrong box.
                        if (xmlWeekDay.Name == "open2")
                        {
                            xmlWeekDay.InnerText = tTueOpen.Text;
                        }
                        else
                        {
                            xmlWeekDay.InnerText = tTueClose.Text;
                        }
                    }
                    break;
                }                
            }else if (xmleWeek.Name == "apphourswednesday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open3")
                        {
                            xmlWeekDay.InnerText = tWenOpen.Text;
                        }
                        else
                        {
                            xmlWeekDay.InnerText = tWenClose.Text;
                        }
                    }
                    break;
                }                
            }else if (xmleWeek.Name == "apphoursthursday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open4")
                        {
                            xmlWeekDay.InnerText = tThuOpen.Text;
                        }
                        else
                        {
                            xmlWeekDay.InnerText = tThuClose.Text;
                        }
                    }
                    break;
                }                
            }else if (xmleWeek.Name == "apphoursfriday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open5")
                        {
                            xmlWeekDay.InnerText = tFriOpen.Text;
                        }
                        else
                        {
                            xmlWeekDay.InnerText = tFriClose.Text;
                        }
                    }
                    break;
                }                
            }else if (xmleWeek.Name == "apphourssaturday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open6")
                        {
                            xmlWeekDay.InnerText = tSatOpen.Text;
                        }
                        else
                        {
                            xmlWeekDay.InnerText = tSatClose.Text;
                        }
                    }
                    break;
                }                
            }else if (xmleWeek.Name == "apphourssunday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open7")
                        {
                            xmlWeekDay.InnerText = tSunOpen.Text;
                        }
                        else
                        {
                            xmlWeekDay.InnerText = tSunClose.Text;
                        }
                    }
                    break;
                }                
            }
        }

        // The save helper reports success as a bool. On failure the details are expected in the
        // error log rather than on the page.
        if (UserDA.SaveGlobalHoursXML(xmlDoc))
        {
            lbHoursMsg.Text = "Successfully saved.";
        }
        else lbHoursMsg.Text = "Failed to save. Please refer to error log.";

    }

    /// <summary>
    /// Reverses the save mapping, copying each open or close element's text into its editor. An
    /// editor whose day element is missing keeps its current text. A blank stored value shows as a
    /// blank box, which the save accepts as the both-blank case.
    /// </summary>
    protected void LoadGlobalHours()
    {
        lbHoursMsg.Text = "";
        XmlDocument xmlDoc = UserDA.LoadGlobalHoursXML();
        // Same walk as the save: each root child is cast to XmlElement, and day names are matched
        // exactly.
        foreach (XmlElement xmleWeek in xmlDoc.DocumentElement.ChildNodes)
        {

            if (xmleWeek.Name == "apphoursmonday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        // Any child not named open1 fills the close box. If the item has several
                        // non-open children, the last one read wins.
                        if (xmlWeekDay.Name == "open1")
                        {
                            tMonOpen.Text = xmlWeekDay.InnerText;
                        }
                        else
                        {
                            tMonClose.Text = xmlWeekDay.InnerText;
                        }
                    }
                    // Only the first child of the day element is read, which matches the single
                    // element the save writes.
                    break;
                }
            }
            else if (xmleWeek.Name == "apphourstuesday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open2")
                        {
                            tTueOpen.Text = xmlWeekDay.InnerText;
                        }
                        else
                        {
                            tTueClose.Text = xmlWeekDay.InnerText;
                        }
                    }
                    break;
                }
            }
            else if (xmleWeek.Name == "apphourswednesday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open3")
                        {
                            tWenOpen.Text = xmlWeekDay.InnerText;
                        }
                        else
                        {
                            tWenClose.Text = xmlWeekDay.InnerText;
                        }
                    }
                    break;
                }
            }
            else if (xmleWeek.Name == "apphoursthursday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open4")
                        {
                            tThuOpen.Text = xmlWeekDay.InnerText;
                        }
                        else
                        {
                            tThuClose.Text = xmlWeekDay.InnerText;
                        }
                    }
                    break;
                }
            }
            else if (xmleWeek.Name == "apphoursfriday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open5")
                        {
                            tFriOpen.Text = xmlWeekDay.InnerText;
                        }
                        else
                        {
                            tFriClose.Text = xmlWeekDay.InnerText;
                        }
                    }
                    break;
                }
            }
            else if (xmleWeek.Name == "apphourssaturday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open6")
                        {
                            tSatOpen.Text = xmlWeekDay.InnerText;
                        }
                        else
                        {
                            tSatClose.Text = xmlWeekDay.InnerText;
                        }
                    }
                    break;
                }
            }
            else if (xmleWeek.Name == "apphourssunday")
            {
                foreach (XmlElement xmlItem in xmleWeek.ChildNodes)
                {
                    foreach (XmlElement xmlWeekDay in xmlItem.ChildNodes)
                    {
                        if (xmlWeekDay.Name == "open7")
                        {
                            tSunOpen.Text = xmlWeekDay.InnerText;
                        }
                        else
                        {
                            tSunClose.Text = xmlWeekDay.InnerText;
                        }
                    }
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Returns the current request's profile cast to DefaultProfile. The cast throws
    /// InvalidCastException if the configured profile is of another type.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// Returns the running application object cast to the site's global_asax type, so its members
    /// can be used with that type.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
