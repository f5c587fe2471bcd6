/*
 * Lets an administrator view and edit a weekly table of open and close hours kept in an XML
 * document that UserDA loads and saves. After the admin login check, the first request fills
 * fourteen text boxes, one open and one close box for each weekday, from that XML. The save button
 * checks each day's pair in turn, stopping at the first bad pair with a message in lbHoursMsg. If
 * every pair passes, it loads the XML again, writes the box values into it and saves it, then
 * reports the outcome. Loading and saving find each day's values the same way: a root child named
 * for the day, that child's first child, then its children.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Telerik.Web.UI;
using Infragistics.WebUI.WebDataInput;

public partial class Admin_SysGlobalWH : System.Web.UI.Page
{
    /// <summary>
    /// The login check runs on every request, postbacks included. The hours are loaded only on the
    /// first request because Page_Load runs before the button's click handler. Reloading on a
    /// postback would overwrite the posted edits with the stored values before btnHoursSave_Click
    /// reads them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before any control is filled or any data is read, so the hours are only touched
        // after the admin check.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
            LoadGlobalHours();
        }
    }
    /// <summary>
    /// Applies the font from application state to the whole form; it is called only on the first
    /// request, alongside the first load of the hours.
    /// </summary>
    private void InitMyCtrl()
    {
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Checks the seven days in order from Monday to Sunday, and the first failing day sets
    /// lbHoursMsg and returns before any XML is loaded. A day passes if both boxes are blank, or if
    /// both hold times with open strictly before close. Only after all seven pass are the values
    /// written to the XML and saved.
    /// </summary>
    protected void btnHoursSave_Click(object sender, ImageClickEventArgs e)
    {
        Boolean bGood = false;
        lbHoursMsg.Text = "";
        // Both boxes blank is accepted as it is, with no time parsing; a blank pair is later
        // written as empty text into the XML.
        if (tMonOpen.Text == "" && tMonClose.Text == "")
        { } else if (tMonOpen.Text != "" && tMonClose.Text != "")
        {
            // A string holding only a time is parsed onto the current date, so the two values
            // differ only in time of day and the compare below orders them by clock time.
            DateTime dOpen = DateTime.Parse(tMonOpen.Text); DateTime dClose = DateTime.Parse(tMonClose.Text);
            // The test is greater than or equal to zero, so equal times are rejected too. For
            // example, open "9:00 AM" and close "5:00 PM" gives a negative compare and passes.
            // "5:00 PM" then "9:00 AM", or "9:00 AM" twice, gives the Monday message and stops.
            if (DateTime.Compare(dOpen, dClose) >= 0) { lbHoursMsg.Text = "You must specify an open time before the specifed close time for Monday."; return; } bGood = true;
        }
        else { lbHoursMsg.Text = "Monday Open and Close Hours should be both valid time or blank."; return; }


        // Tuesday follows the same rule as Monday, and only the day name in the messages changes;
        // the other five days below repeat it.
        if (tTueOpen.Text == "" && tTueClose.Text == "")
        { } else if (tTueOpen.Text != "" && tTueClose.Text != "")
        {
            DateTime dOpen = DateTime.Parse(tTueOpen.Text); DateTime dClose = DateTime.Parse(tTueClose.Text);
            if (DateTime.Compare(dOpen, dClose) >= 0) { lbHoursMsg.Text = "You must specify an open time before the specifed close time for Tuesday."; return; } bGood = true;
        }
        else { lbHoursMsg.Text = "Tuesday Open and Close Hours should be both valid time or blank."; return; }


        if (tWenOpen.Text == "" && tWenClose.Text == "")
        { } else if (tWenOpen.Text != "" && tWenClose.Text != "")
        {
            DateTime dOpen = DateTime.Parse(tWenOpen.Text); DateTime dClose = DateTime.Parse(tWenClose.Text);
            if (DateTime.Compare(dOpen, dClose) >= 0) { lbHoursMsg.Text = "You must specify an open time before the specifed close time for Wendesday."; return; } bGood = true;
        }
        else { lbHoursMsg.Text = "Wendesday Open and Close Hours should be both valid time or blank."; return; }


        if (tThuOpen.Text == "" && tThuClose.Text == "")
        { } else if (tThuOpen.Text != "" && tThuClose.Text != "")
        {
            DateTime dOpen = DateTime.Parse(tThuOpen.Text); DateTime dClose = DateTime.Parse(tThuClose.Text);
            if (DateTime.Compare(dOpen, dClose) >= 0) { lbHoursMsg.Text = "You must specify an open time before the specifed close time for Thursday."; return; } bGood = true;
        }
        else { lbHoursMsg.Text = "Thursday Open and Close Hours should be both valid time or blank."; return; }


        if (tFriOpen.Text == "" && tFriClose.Text == "")
        { } else if (tFriOpen.Text != "" && tFriClose.Text != "")
        {
            DateTime dOpen = DateTime.Parse(tFriOpen.Text); DateTime dClose = DateTime.Parse(tFriClose.Text);
            if (DateTime.Compare(dOpen, dClose) >= 0) { lbHoursMsg.Text = "You must specify an open time before the specifed close time for Friday."; return; } bGood = true;
        }
        else { lbHoursMsg.Text = "Friday Open and Close Hours should be both valid time or blank."; return; }


        if (tSatOpen.Text == "" && tSatClose.Text == "")
        { } else if (tSatOpen.Text != "" && tSatClose.Text != "")
        {
            DateTime dOpen = DateTime.Parse(tSatOpen.Text); DateTime dClose = DateTime.Parse(tSatClose.Text);
            if (DateTime.Compare(dOpen, dClose) >= 0) { lbHoursMsg.Text = "You must specify an open time before the specifed close time for Saturday."; return; } bGood = true;
        }
        else { lbHoursMsg.Text = "Saturday Open and Close Hours should be both valid time or blank."; return; }


        // Sunday is the last check, so getting past this block means all seven pairs are valid.
        if (tSunOpen.Text == "" && tSunClose.Text == "")
        { } else if (tSunOpen.Text != "" && tSunClose.Text != "")
        {
            DateTime dOpen = DateTime.Parse(tSunOpen.Text); DateTime dClose = DateTime.Parse(tSunClose.Text);
            if (DateTime.Compare(dOpen, dClose) >= 0) { lbHoursMsg.Text = "You must specify an open time before the specifed close time for Sunday."; return; } bGood = true;
        }
        else { lbHoursMsg.Text = "Sunday Open and Close Hours should be both valid time or blank."; return; }

        // The stored document is loaded fresh and edited in place rather than built anew. Any
        // elements not matched below keep their loaded content and are saved back as they were.
        XmlDocument xDoc;
        xDoc = UserDA.LoadGlobalHoursXML();

        // Matches root children by exact, case-sensitive name; a day whose element is missing from
        // the document is skipped without error.
        foreach (XmlElement element in xDoc.DocumentElement.ChildNodes)
        {
            if (element.Name == "apphoursmonday")
            {
                // Only the first child of the day element is used, because of the break after the
                // inner loop; any later children are left unchanged.
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        // The child named open1 takes the open time, and any other child, whatever
                        // its name, takes the close time. The digit follows day order, from open1
                        // for Monday to open7 for Sunday below.
                        if (filament.Name == "open1")
                            filament.InnerText = tMonOpen.Text;
                        else
                            filament.InnerText = tMonClose.Text;
                    }
                    // Stops after the first child, so exactly one child holds the day's pair.
                    break;
                }
            }
            else if (element.Name == "apphourstuesday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open2")
                            filament.InnerText = tTueOpen.Text;
                        else
                            filament.InnerText = tTueClose.Text;
                    }
                    break;
                }
            }
            else if (element.Name == "apphourswednesday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open3")
                            filament.InnerText = tWenOpen.Text;
                        else
                            filament.InnerText = tWenClose.Text;
                    }
                    break;
                }
            }
            else if (element.Name == "apphoursthursday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open4")
                            filament.InnerText = tThuOpen.Text;
                        else
                            filament.InnerText = tThuClose.Text;
                    }
                    break;
                }
            }
            else if (element.Name == "apphoursfriday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open5")
                            filament.InnerText = tFriOpen.Text;
                        else
                            filament.InnerText = tFriClose.Text;
                    }
                    break;
                }
            }
            else if (element.Name == "apphourssaturday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open6")
                            filament.InnerText = tSatOpen.Text;
                        else
                            filament.InnerText = tSatClose.Text;
                    }
                    break;
                }
            }
            else if (element.Name == "apphourssunday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open7")
                            filament.InnerText = tSunOpen.Text;
                        else
                            filament.InnerText = tSunClose.Text;
                    }
                    break;
                }
            }
        }

        // SaveGlobalHoursXML reports success as a boolean, and the page only turns that into a
        // message; the failure text points the user to the error log.
        if (UserDA.SaveGlobalHoursXML(xDoc))
        {
            lbHoursMsg.Text = "Successfully saved.";
        }
        else
        {
            lbHoursMsg.Text = "Failed to save. Please refer to error log.";
        }
    }

    /// <summary>
    /// Reverses the save mapping: each day's open-numbered node fills the open box and its other
    /// child nodes fill the close box. Boxes for a day with no matching element, or with no
    /// children, keep the text they already had. On the first request that is whatever the markup
    /// gives them.
    /// </summary>
    protected void LoadGlobalHours()
    {
        // Clears any earlier status so a reload never shows a stale save result.
        lbHoursMsg.Text = "";
        XmlDocument xDoc;
        xDoc = UserDA.LoadGlobalHoursXML();

        // Uses the same exact element names as btnHoursSave_Click, so renaming a day's element
        // must be done in both places or that day stops loading and saving.
        foreach (XmlElement element in xDoc.DocumentElement.ChildNodes)
        {
            if (element.Name == "apphoursmonday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        // If the first child held more than two nodes, each non-open node would
                        // overwrite the close box in turn, and the last one would win.
                        if (filament.Name == "open1")
                            tMonOpen.Text = filament.InnerText;
                        else
                            tMonClose.Text = filament.InnerText;
                    }
                    // Reads only the first child of the day element, matching the single child the
                    // save handler writes.
                    break;
                }
            }
            else if (element.Name == "apphourstuesday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open2")
                            tTueOpen.Text = filament.InnerText;
                        else
                            tTueClose.Text = filament.InnerText;
                    }
                    break;
                }
            }
            else if (element.Name == "apphourswednesday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open3")
                            tWenOpen.Text = filament.InnerText;
                        else
                            tWenClose.Text = filament.InnerText;
                    }
                    break;
                }
            }
            else if (element.Name == "apphoursthursday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        // Thursday maps open4 to the open box and any other node to the close box,
                        // matching the save handler.
                        if (filament.Name == "open4")
                            tThuOpen.Text = filament.InnerText;
                        else
                            tThuClose.Text = filament.InnerText;;
                    }
                    break;
                }
            }
            else if (element.Name == "apphoursfriday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open5")
                            tFriOpen.Text = filament.InnerText;
                        else
                            tFriClose.Text = filament.InnerText;
                    }
                    break;
                }
            }
            else if (element.Name == "apphourssaturday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open6")
                            tSatOpen.Text = filament.InnerText;
                        else
                            tSatClose.Text = filament.InnerText;
                    }
                    break;
                }
            }
            else if (element.Name == "apphourssunday")
            {
                foreach (XmlElement unbrella in element.ChildNodes)
                {
                    foreach (XmlElement filament in unbrella.ChildNodes)
                    {
                        if (filament.Name == "open7")
                            tSunOpen.Text = filament.InnerText;
                        else
                            tSunClose.Text = filament.InnerText;
                    }
                    // After this break, Sunday's boxes hold the stored values; no message is set
                    // on a successful load.
                    break;
                }
            }
        }
    }
    
}
