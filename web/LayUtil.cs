/*
 * Static helpers shared by the web pages, covering six areas. Session role checks send users
 * without a fitting role to the login page. {{term}} placeholders are swapped for wording from the
 * application settings. Entries are appended to daily text logs under ~/LogFiles, and font
 * settings are applied down a whole control tree. Email subject and body are built from an XML
 * template, filled with terms and then with row values, and handed to LayUtilDA.InsMail. RadEditor
 * controls are built with file folders under DataCommon.DataFolder, and Exchange appointments are
 * created, updated and deleted over WebDAV when the version string is "2003" and over EWS
 * otherwise.
 */
using System;
using System.Net.Mail;
using System.Net;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Infragistics.Web.UI.ListControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Data;
using System.Web.UI;
using System.Xml;
using System.Text.RegularExpressions;
using Telerik.Web.UI.Editor.DialogControls;
using Telerik.Web.UI;
using Telerik.Web.UI.WebControls;
using System.Web.UI.WebControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;
using EAGetMail;
using EASendMail;
using static Infragistics.Web.UI.Framework.AppSettings;
using System.Text;
using Independentsoft.Webdav.Exchange;
using Independentsoft.Webdav.Exchange.Entity;
using Independentsoft.Webdav.Common;
using Independentsoft.Webdav.Exchange.ContentClass;
using Independentsoft.Webdav;
using Microsoft.Exchange.WebServices.Data;
using Independentsoft.Webdav.Exchange.Enum;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using System.Net.Mime;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI.WebDataInput;
using System.Security.Cryptography.X509Certificates;
using System.Security.AccessControl;

public class LayUtil
{
    /// <summary>
    /// Layout defaults are public static and not readonly, so a page that assigns one changes it
    /// for every later request in the application domain. The height per character is twice the
    /// width per character.
    /// </summary>
    public static float PixelPerCh = 6.4f;
    public static float PixelPerChHeight = 12.8f;
    public static int OffsetDropDown = 6;
    public static  string TextDefWidth="160";
    public static int nTextDefWidth = 160;
    public static  string TextDefHeight="16";
    public static  string DDDefWidth="165";
    public static   int PixelSpace = 10;
    public static  string ResSetDefHeight="500px";
    public static int ResSetDefPageSize = 15;
    public static int SmallIconSize = 15;
    public static string FilterDefWidth = "165";
    public static string DatePickerDefWidth = "165";

    public static int nRadGridFilterMinWidth = 75;
    public static string DropDownMaxHeight = "200px";

    /// <summary>
    /// 4194304 bytes is 4 × 1024 × 1024, i.e. 4 MB; it becomes the upload limit of every file
    /// manager in CreateHTMLEditor and CreateHTMLEditorInTab.
    /// </summary>
    public static int RadEditorMaxUploadFileSize = 4194304;

    /// <summary>
    /// Number of characters GetBriefInfo keeps before it appends " ....".
    /// </summary>
    public static int BriefInfoLen = 30;

    public LayUtil()
    {
    }

    /// <summary>
    /// LogInfo and FlatLogInfo write the value of this enum as the first tab-separated field of
    /// each entry.
    /// </summary>
    public enum LogType
    {
        Info,
        Warning,
        Error,
        SysErrorLog,
        FATAL,
        PageInLoad,
        DB_ERROR,
        // The name the asset tree page (AWAssets) logs its errors under.
        log_error = Error,
        Log,
        Err,
        ProInfo,
        VALIDATION,
        // The name the end user's change page logs its task-template errors under.
        CONVERT_TEMPLATE
    }

    /// <summary>
    /// Display texts of the change approval states; the ids below pair with the first four of them,
    /// and Pending has no id constant.
    /// </summary>
    public const string ChgApprvState_NotYetReq="Not Yet Requested";
    public const string ChgApprvState_Requested="Requested";
    public const string ChgApprvState_Approved="Approved";
    public const string ChgApprvState_Rejected="Rejected";
    public const string ChgApprvState_Pending="Pending";
    public const string idChgApprvState_NotYetReq="0";
    public const string idChgApprvState_Requested="1";
    public const string idChgApprvState_Approved="2";
    public const string idChgApprvState_Rejected="3";
    /// <summary>
    /// Page-size step and upper bound for paged lists, e.g. 5, 10, 15 … up to 100.
    /// </summary>
    public const int nPageSizeStep=5;
    public const int nPageMaxSize=100;         

    /// <summary>
    /// Redirects unless the session holds both "User" and "Role" and the role is "administrator" or
    /// "standard". Response.Redirect with only a URL also ends the current response, so code after
    /// a failed check does not run.
    /// </summary>
    public static void CheckLoginAdmin(HttpSessionState session, HttpResponse res)
    {
        if (session["User"] == null || session["Role"] == null || (session["Role"].ToString() != "administrator" && session["Role"].ToString() != "standard"))
        {
            res.Redirect("Trn2Login.aspx");
        }
    }

    /// <summary>
    /// Uses the same condition as CheckLoginAdmin, so a "standard" role passes both checks.
    /// </summary>
    public static void CheckLoginUser(HttpSessionState session, HttpResponse res)
    {
        if (session["User"] == null || session["Role"] == null || (session["Role"].ToString() != "administrator" && session["Role"].ToString() != "standard"))
        {
            res.Redirect("Trn2Login.aspx");
        }
    }

    /// <summary>
    /// Only the "enduser" role passes; staff roles are redirected to the login page.
    /// </summary>
    public static void CheckLoginEUser(HttpSessionState session, HttpResponse res)
    {
        if (session["User"] == null || session["Role"] == null || session["Role"].ToString() != "enduser")
        {
            res.Redirect("Trn2Login.aspx");
        }
    }
    /// <summary>
    /// Any non-null role passes; only a missing user or role redirects.
    /// </summary>
    public static void CheckLogin(HttpSessionState session, HttpResponse res)
    {
        if (session["User"] == null || session["Role"] == null )
        {
            res.Redirect("Trn2Login.aspx");
        }
    }
    /// <summary>
    /// Swaps each {{term}} token for the wording held in application state, e.g. "New {{request}}"
    /// with apprequestterm "Ticket" gives "New Ticket". Each token keeps its braces, so the order
    /// of the replacements does not matter: "{{requesttype}}" does not contain "{{request}}". Every
    /// listed key has to be present, since ToString on a missing entry throws
    /// NullReferenceException. Null input returns "".
    /// </summary>
    public static string RplTm(HttpApplicationState app, string strOrg)
    {
        if (strOrg == null)
        {
            return string.Empty;
        }
        else
        {
            string strRpl = strOrg;
            strRpl = strRpl.Replace("{{user}}", app["appuserterm"].ToString());
            strRpl = strRpl.Replace("{{enduser}}", app["appenduserterm"].ToString());
            strRpl = strRpl.Replace("{{request}}", app["apprequestterm"].ToString());
            strRpl = strRpl.Replace("{{requesttype}}", app["apprequesttypeterm"].ToString());
            strRpl = strRpl.Replace("{{solution}}", app["appsolutionterm"].ToString());
            strRpl = strRpl.Replace("{{eclient}}", app["appeclientterm"].ToString());
            strRpl = strRpl.Replace("{{action}}", app["appactionterm"].ToString());
            strRpl = strRpl.Replace("{{actiontype}}", app["appactiontypeterm"].ToString());
            strRpl = strRpl.Replace("{{priority}}", app["apppriorityterm"].ToString());
            strRpl = strRpl.Replace("{{site}}", app["appsiteterm"].ToString());
            strRpl = strRpl.Replace("{{survey}}", app["appsurveyterm"].ToString());
            strRpl = strRpl.Replace("{{comment}}", app["appcommentterm"].ToString());
            strRpl = strRpl.Replace("{{company}}", app["appcompanyterm"].ToString());

            return strRpl;
        }
    }
    /// <summary>
    /// Same substitution as the HttpApplicationState overload, reading the terms from a Hashtable;
    /// the SendOutEmail overload that takes htSetting uses it.
    /// </summary>
    public static string RplTm(Hashtable app, string strOrg)
    {
        if (strOrg == null)
        {
            return string.Empty;
        }
        else
        {
            string strRpl = strOrg;
            strRpl = strRpl.Replace("{{user}}", app["appuserterm"].ToString());
            strRpl = strRpl.Replace("{{enduser}}", app["appenduserterm"].ToString());
            strRpl = strRpl.Replace("{{request}}", app["apprequestterm"].ToString());
            strRpl = strRpl.Replace("{{requesttype}}", app["apprequesttypeterm"].ToString());
            strRpl = strRpl.Replace("{{solution}}", app["appsolutionterm"].ToString());
            strRpl = strRpl.Replace("{{eclient}}", app["appeclientterm"].ToString());
            strRpl = strRpl.Replace("{{action}}", app["appactionterm"].ToString());
            strRpl = strRpl.Replace("{{actiontype}}", app["appactiontypeterm"].ToString());
            strRpl = strRpl.Replace("{{priority}}", app["apppriorityterm"].ToString());
            strRpl = strRpl.Replace("{{site}}", app["appsiteterm"].ToString());
            strRpl = strRpl.Replace("{{survey}}", app["appsurveyterm"].ToString());
            strRpl = strRpl.Replace("{{comment}}", app["appcommentterm"].ToString());
            strRpl = strRpl.Replace("{{company}}", app["appcompanyterm"].ToString());

            return strRpl;
        }
    }
    /// <summary>
    /// "{{usergroup}}" is not one of RplTm's tokens, so it is special-cased, e.g. appuserterm
    /// "Agent" gives "No Agent Group". Any other input is prefixed with "No ". A null input falls
    /// to the default branch, where RplTm returns "", so the result is "No ". The initial "No Data"
    /// is always overwritten.
    /// </summary>
    public static string RplTmNo(HttpApplicationState app, string strOrg)
    {
        string strDef = "No Data";

        switch (strOrg)
        {
            case "{{usergroup}}":
                strDef = RplTm(app, "No {{user}} Group");
                break;
            default:
                strDef = "No " + RplTm(app, strOrg);
                break;
        }
        return strDef;
    }
    /// <summary>
    /// Appends one entry of the form type, source, detail, long time, separated by tabs. Each entry
    /// is preceded by a line of asterisks. The month and day in the file name are not zero-padded,
    /// so the 5th of March writes to lsd_log_&lt;year&gt;_3_5.txt. StreamWriter is opened in append
    /// mode, which creates the file on the first entry of a day. The LogFiles folder must already
    /// exist.
    /// </summary>
    public static void LogInfo(LogType iType, string strSrc, string strDetail, DateTime dt)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(iType);
        sb.Append("\t");
        sb.Append(strSrc);
        sb.Append("\t");
        sb.Append(strDetail);
        sb.Append("\t");
        sb.Append(dt.ToLongTimeString());
        string strFile;
        strFile = "lsd_log_" + dt.Year.ToString() + "_" + dt.Month.ToString() + "_" + dt.Day.ToString() + ".txt";
        StreamWriter sw = new StreamWriter(HostingEnvironment.MapPath("~/LogFiles/" + strFile), true);
        sw.WriteLine("****************************************************************");
        sw.WriteLine(sb.ToString());
        sw.Flush();
        sw.Close();

    }
    /// <summary>
    /// Same entry format as LogInfo, written to a separate daily file whose name starts with
    /// lsd_flat_log_.
    /// </summary>
    public static void FlatLogInfo(LogType iType, string strSrc, string strDetail, DateTime dt)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(iType);
        sb.Append("\t");
        sb.Append(strSrc);
        sb.Append("\t");
        sb.Append(strDetail);
        sb.Append("\t");
        sb.Append(dt.ToLongTimeString());
        string strFile;
        strFile = "lsd_flat_log_" + dt.Year.ToString() + "_" + dt.Month.ToString() + "_" + dt.Day.ToString() + ".txt";
        StreamWriter sw = new StreamWriter(HostingEnvironment.MapPath("~/LogFiles/" + strFile), true);
        sw.WriteLine("****************************************************************");
        sw.WriteLine(sb.ToString());
        sw.Flush();
        sw.Close();
    }
    /// <summary>
    /// Returns "" both when the node has no attribute collection (Attributes is null for
    /// non-element nodes) and when the named attribute is absent, so callers cannot tell an empty
    /// attribute from a missing one.
    /// </summary>
    public static string GetAttribute(XmlNode node, string strAttr)
    {
        if (node.Attributes != null && node.Attributes.GetNamedItem(strAttr) != null)
        {
            return node.Attributes.GetNamedItem(strAttr).Value;
        }
        return string.Empty;
    }

    /// <summary>
    /// Always returns true; XmlElement.SetAttribute adds the attribute or overwrites an existing
    /// value.
    /// </summary>
    public static bool SetAttribute(XmlElement node, string strName, string strValue)
    {
        node.SetAttribute(strName, strValue);
        return true;
    }

    /// <summary>
    /// HttpRequest's indexer looks in the query string, form, cookies and server variables in that
    /// order. A posted value can therefore answer before the query string is checked. Returns an
    /// empty string when no value is found.
    /// </summary>
    /// <summary>The application's product term (the application setting "appterm"), "" when unset.</summary>
    public static string GetAppTerm(HttpApplicationState app)
    {
        object o = app["appterm"];
        return o == null ? "" : o.ToString();
    }

    public static string GetQueryString(HttpRequest req, string strName)
    {
        string strRep = string.Empty;
        if (req[strName] != null)
        {
            strRep = req[strName];
        }
        else if (req.QueryString[strName] != null)
        {
            strRep=req.QueryString[strName];
        }
        return strRep;
    }
    public static void ShowInfo(LogType iType, string strSrc, string strDetail, DateTime dt)
    {


    }
    /// <summary>
    /// Current local time as a count of 100-nanosecond ticks since 0001-01-01, written as a plain
    /// digit string.
    /// </summary>
    public static string GetCurrTimeString()
    {
        return DateTime.Now.Ticks.ToString();
    }
    /// <summary>
    /// Expects "#RRGGBB", e.g. "#FF8000" gives r 255, g 128, b 0. Any string that is not exactly 7
    /// characters long gives White. The first character is not checked. Non-hex digits make
    /// Convert.ToInt32 throw FormatException.
    /// </summary>
    public static Color GetColorFrmStr(string strColor)
    {
        if (strColor.Length != 7)
        {
            return Color.White;
        }
        int r = Convert.ToInt32(strColor.Substring(1, 2), 16);
        int g = Convert.ToInt32(strColor.Substring(3, 2), 16);
        int b = Convert.ToInt32(strColor.Substring(5, 2), 16);
        return Color.FromArgb(r, g, b);
    }
    /// <summary>
    /// Walks the control tree depth-first. Each control gets the first branch whose type matches,
    /// and its children are visited whether or not any branch matched. The settings appfont,
    /// appdeffontpx, appdeffontcolor, apptitlefontpx and apptitlefontcolor must all be in
    /// application state; sizes are pixel counts, e.g. "12" becomes a 12px font.
    /// </summary>
    public static void SetFont(Control rootCtrl, HttpApplicationState app)
    {
        Control ctrl = rootCtrl;
        if (ctrl is Label)
        {
            Label lb = (Label)ctrl;
            // The length check keeps Substring from throwing on short IDs. The prefix "lbttl" is
            // compared case-insensitively and selects the title size and colour instead of the
            // default ones.
            if (lb.ID != null && lb.ID.Length >= 5 && lb.ID.ToLower().Substring(0, 5) == "lbttl")
            {
                lb.Font.Name = app["appfont"].ToString();
                lb.Font.Size = new FontUnit(app["apptitlefontpx"].ToString() + "px");
                lb.ForeColor = GetColorFrmStr(app["apptitlefontcolor"].ToString());
            }
            else
            {
                lb.Font.Name = app["appfont"].ToString();
                lb.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
                lb.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
            }
        }
        else if (ctrl is TextBox)
        {
            TextBox tb = (TextBox)ctrl;
            tb.Font.Name = app["appfont"].ToString();
            tb.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            tb.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is CheckBox)
        {
            CheckBox cb = (CheckBox)ctrl;
            cb.Font.Name = app["appfont"].ToString();
            cb.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            cb.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is HyperLink)
        {
            HyperLink hl = (HyperLink)ctrl;
            hl.Font.Name = app["appfont"].ToString();
            hl.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            // Hyperlinks and link buttons are forced to black rather than the configured colour,
            // and drop-down lists below keep their own colour.
            hl.ForeColor = Color.Black;
        }
        else if (ctrl is LinkButton)
        {
            LinkButton lb = (LinkButton)ctrl;
            lb.Font.Name = app["appfont"].ToString();
            lb.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            lb.ForeColor = Color.Black;
        }
        else if (ctrl is DropDownList)
        {
            DropDownList ddl = (DropDownList)ctrl;
            ddl.Font.Name = app["appfont"].ToString();
            ddl.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
        }
        else if (ctrl is Panel)
        {
            Panel pl = (Panel)ctrl;
            pl.Font.Name = app["appfont"].ToString();
            pl.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            pl.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is Infragistics.Web.UI.ListControls.WebDropDown)
        {
            Infragistics.Web.UI.ListControls.WebDropDown wdd = (Infragistics.Web.UI.ListControls.WebDropDown)ctrl;
            wdd.Font.Name = app["appfont"].ToString();
            wdd.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            wdd.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
            // The client-side Initialize event is wired to a script function named initDropDown,
            // which the page must define.
            wdd.ClientEvents.Initialize = "initDropDown";
        }
        else if (ctrl is WebDialogWindow)
        {
            WebDialogWindow wdw = (WebDialogWindow)ctrl;
            // Only the dialog header is styled; the dialog's content controls are styled by the
            // recursive walk below.
            wdw.Header.Font.Name = app["appfont"].ToString();
            wdw.Header.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            wdw.Header.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is WebDataGrid)
        {
            WebDataGrid wdg = (WebDataGrid)ctrl;
            wdg.Font.Name = app["appfont"].ToString();
            wdg.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            wdg.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is Infragistics.Web.UI.NavigationControls.WebDataTree)
        {
            Infragistics.Web.UI.NavigationControls.WebDataTree tree = (Infragistics.Web.UI.NavigationControls.WebDataTree)ctrl;
            tree.Font.Name = app["appfont"].ToString();
            tree.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            tree.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is Infragistics.WebUI.WebSchedule.WebDateChooser)
        {
            Infragistics.WebUI.WebSchedule.WebDateChooser dt = (Infragistics.WebUI.WebSchedule.WebDateChooser)ctrl;
            dt.Font.Name = app["appfont"].ToString();
            dt.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            dt.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is UltraWebTab)
        {
            UltraWebTab tab = (UltraWebTab)ctrl;
            tab.Font.Name = app["appfont"].ToString();
            tab.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            tab.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is WebDateTimeEdit)
        {
            WebDateTimeEdit dt = (WebDateTimeEdit)ctrl;
            dt.Font.Name = app["appfont"].ToString();
            dt.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            dt.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is Infragistics.Web.UI.EditorControls.WebDatePicker)
        {
            Infragistics.Web.UI.EditorControls.WebDatePicker dt = (Infragistics.Web.UI.EditorControls.WebDatePicker)ctrl;
            dt.Font.Name = app["appfont"].ToString();
            dt.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            dt.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid)
        {
            Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid wdg = (Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid)ctrl;
            wdg.Font.Name = app["appfont"].ToString();
            wdg.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            wdg.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is ImageButton)
        {
            ImageButton ib=(ImageButton)ctrl;
            // Image buttons get a hand cursor and no font settings.
            ib.Style.Add("CURSOR", "hand");
        }
        else if (ctrl is Infragistics.WebUI.Misc.WebPanel)
        {
            Infragistics.WebUI.Misc.WebPanel wp = (Infragistics.WebUI.Misc.WebPanel)ctrl;
            wp.Font.Name = app["appfont"].ToString();
            wp.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            wp.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
            wp.Header.Font.Name = app["appfont"].ToString();
            wp.Header.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            wp.Header.ForeColor = GetColorFrmStr(app["appdeffontcolor"].ToString());
        }
        else if (ctrl is RadFileExplorer)
        {
            RadFileExplorer wdg = (RadFileExplorer)ctrl;
            wdg.Font.Name = app["appfont"].ToString();
            wdg.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            // The Telerik file explorer, tree view and list box take the title colour, not the
            // default one.
            wdg.ForeColor = GetColorFrmStr(app["apptitlefontcolor"].ToString());
        }
        else if ((  ctrl is RadTreeView))
        {
            RadTreeView rtv = (ctrl as RadTreeView);
            rtv.Font.Name = app["appfont"].ToString();
            rtv.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            rtv.ForeColor = GetColorFrmStr(app["apptitlefontcolor"].ToString());
        }
        else if ((ctrl is RadListBox))
        {
            RadListBox rlb = (ctrl as RadListBox);
            rlb.Font.Name = app["appfont"].ToString();
            rlb.Font.Size = new FontUnit(app["appdeffontpx"].ToString() + "px");
            rlb.ForeColor = GetColorFrmStr(app["apptitlefontcolor"].ToString());
        }
        // Recursion reaches every descendant, so one call on a page or container styles the whole
        // subtree.
        foreach (Control subCtrl in rootCtrl.Controls)
        {
            SetFont(subCtrl, app);
        }

    }
    public static void ApplyListItemSize(Infragistics.Web.UI.ListControls.WebDropDown wdd, string strFontName, string strSize,HtmlHead header)
    {
        // The selector is built from the control ID plus "_Items". The CssClass becomes the value
        // that AppStylingManager.CssRegistry.Add returns for the combined declaration.
        string strId = wdd.ID + "_Items";
        StringBuilder sb = new StringBuilder();
        sb.Append("font-size: ");
        sb.Append(strSize);
        sb.Append(" !important; font-family: ");
        sb.Append(strFontName);
        sb.Append(" !important;");
     
        wdd.CssClass = AppStylingManager.CssRegistry.Add(sb.ToString(), @"." + strId + " LI, INPUT");
    }

    /// <summary>
    /// Accepts one to three digits after trimming, i.e. 0 to 999 with leading zeros allowed: "042"
    /// passes, "1000" and "-1" fail.
    /// </summary>
    public static bool IsRangeNumeric(string value)
    {
        value = value.Trim();
        if (value == "")
        {
            return false;
        }
        return Regex.IsMatch(value, @"^[0-9][0-9]{0,2}$");        
    }
    /// <summary>
    /// Optional sign, digits, at most one dot, digits. For example, "-1.5", "12" and ".5" match,
    /// while "1,000" and "1e3" do not. Blank or whitespace-only input returns false before the
    /// regex runs.
    /// </summary>
    public static bool IsNumeric(string value)
    {
        value = value.Trim();
        if (value == "")
        {
            return false;
        }
        return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
    }
    /// <summary>
    /// Same pattern as IsNumeric with a required trailing %, e.g. "12.5%" and "-3%".
    /// </summary>
    public static bool IsPercentage(string value)
    {
        value = value.Trim();
        if (value == "")
        {
            return false;
        }
        return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*%$");
    }
    public static bool IsDigit(string value)
    {
        value = value.Trim();
        if (value == "")
        {
            return false;
        }
        return Regex.IsMatch(value, @"^[]?\d*[.]?\d*$");
    }
    public static string VerifyHL(string strHL)
    {
        return strHL;
    }
    /// <summary>
    /// Returns the text after the last dot. "archive.tar.gz" gives "gz", ".hidden" gives "hidden"
    /// because the split yields "" and "hidden", and a name with no dot gives "".
    /// </summary>
    public static string GetFileExt(string strFile)
    {
        string[] strList = strFile.Split('.');
        if (strList.Length < 2)
        {
            return "";
        }

        return strList[strList.Length - 1];
    }

    /// <summary>
    /// Only "\n" is replaced, so "\r\n" becomes "\r&lt;br /&gt;". The object must not be null.
    /// </summary>
    public static string Plain2HTMLBR(object obj)
    {
        string str = obj.ToString();
        str = str.Replace("\n", "<br />");
        return str;
    }

    /// <summary>
    /// Same as the ten-argument overload with no signature user.
    /// </summary>
    public static bool SendOutEmail(HttpApplicationState app, string strTemplate, string strToAddr, string strToUser, string strEUser, string strTbl, string strId,string strReqClass, SqlCommand cmd)
    {
        return SendOutEmail(app, strTemplate, strToAddr, strToUser, strEUser, strTbl, strId, strReqClass,cmd, "");
    }
    /// <summary>
    /// Flow: a request whose type has sys_donotemail "1" gets no mail. The template is read from
    /// DataFolder/emailbodies/&lt;template&gt;.xml. Terms are substituted, then the first row that
    /// cmd returns fills {{column}} tokens. The sender site mail is looked up and the result of
    /// LayUtilDA.InsMail is returned.
    /// </summary>
    public static bool SendOutEmail(HttpApplicationState app, string strTemplate, string strToAddr, string strToUser, string strEUser, string strTbl, string strId, string strReqClass, SqlCommand cmd, string strSignatureUser)
    {
        // The request checks only run for numeric ids; a request id with no row returns false
        // before any template is read.
        if (strTbl == "request" && IsNumeric(strId))
        {
            DataSet ds = RequestDA.GetReqById(strId);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return false;
            }
            string strReqTypeId = ds.Tables[0].Rows[0]["sys_requesttype_id"].ToString();
            if (strReqTypeId != "")
            {
                DataSet dsReqType = LibReqTypeDA.GetReqTypeInfo(strReqTypeId);
                if (dsReqType == null || dsReqType.Tables.Count <= 0 || dsReqType.Tables[0].Rows.Count <= 0)
                {
                    return false;
                }
                string strDoNotEmail = dsReqType.Tables[0].Rows[0]["sys_donotemail"].ToString();
                if (strDoNotEmail == "1")
                {
                    return false;
                }
            }
        }

        // The address, template name and data command are all required; the check comes after the
        // request lookup, so a suppressed request returns false even with valid arguments.
        if (strToAddr == "" || strTemplate == "" || cmd == null)
        {
            return false;
        }
        string emailfile = HostingEnvironment.MapPath(DataCommon.DataFolder + @"emailbodies/" + strTemplate + @".xml");

        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load(emailfile);
        }
        catch
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "SendOutEmail", "Failed to load Template file", DateTime.Now);
        }
        string subject = "";
        string body = "";
       
 
        if (strTbl == "request")
        {
            // "(default)" is treated the same as no class, so it selects the template elements
            // whose reqclass attribute is empty or missing.
            if (strReqClass.ToLower()=="(default)")
            {
                strReqClass="";
            }
            string strClassDef = "";
            string strSubjectDef = "";
            string strBodyDef = "";
            bool bRcs=false;
            // An element whose reqclass is empty fills the default subject or body. An element
            // that matches the requested class fills subject or body directly. When the class is
            // empty both cases coincide. Later elements overwrite earlier ones with the same
            // class.
            foreach (XmlElement node in doc.DocumentElement.ChildNodes)
            {
                string anReqClass = node.GetAttribute("reqclass");
                if (node.Name == "subject")
                {
                    if (node.GetAttribute("reqclass") == strClassDef)
                    {
                        strSubjectDef = node.InnerText;
                    }
                    if (node.GetAttribute("reqclass") == strReqClass)
                    {
                        subject = node.InnerText;
                        bRcs = true;
                    }
                }
                else if (node.Name == "body")
                {
                    if (node.GetAttribute("reqclass") == strClassDef)
                    {
                        strBodyDef = node.InnerText;
                    }
                    if (node.GetAttribute("reqclass") == strReqClass)
                    {
                        body = node.InnerText;
                        bRcs = true;
                    }
                }
            }
            // The default texts are used only when no element matched the class at all. If a
            // class-specific subject exists without a class-specific body, bRcs is true and the
            // body stays "".
            if (strReqClass != "" && bRcs == false)
            {
                subject = strSubjectDef;
                body = strBodyDef;
            }

        }
        else
        {
            // Other tables ignore reqclass, and the last subject and body elements in the template
            // win.
            foreach (XmlElement node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == "subject")
                {
                    subject = node.InnerText;
                }
                else if (node.Name == "body")
                {
                    body = node.InnerText;
                }
            }
        }
        // Terms are replaced before column values, so a {{term}} token is never seen by the column
        // pass. For example, a column named "user" would find its token already gone.
        subject = RplTm(app, subject);
        body = RplTm(app, body);
        DataSet ds1=LayUtilDA.GetDSCMD(cmd);
        DataRow dr;
        if(ds1 != null && ds1.Tables.Count>0 && ds1.Tables[0].Rows.Count>0)
        {
            dr=ds1.Tables[0].Rows[0];
            string strCol;
            // Each column of the first row replaces "{{columnname}}" with its string value, e.g.
            // column sys_request_id holding 42 turns "{{sys_request_id}}" into "42". DBNull
            // becomes "".
            foreach (DataColumn dc in ds1.Tables[0].Columns)
            {
                strCol = dc.ColumnName;
                // The status column holds an id, so the status text (sys_status) is looked up and
                // put in its place; an unknown id leaves the token replaced by "".
                if(strCol == "sys_requeststatus")
                {
                    string strReqStatId = "";
                    DataSet dsReqStat = LibReqStatusDA.GetReqStatusById(dr[strCol].ToString());
                    if (dsReqStat != null && dsReqStat.Tables.Count > 0 && dsReqStat.Tables[0].Rows.Count > 0)
                    {
                        strReqStatId = dsReqStat.Tables[0].Rows[0]["sys_status"].ToString();
                    }
                    subject = subject.Replace("{{" + strCol + "}}", strReqStatId);
                    body = body.Replace("{{" + strCol + "}}", strReqStatId);
                }
                else
                {
                    subject = subject.Replace("{{" + strCol + "}}", dr[strCol].ToString());
                    body = body.Replace("{{" + strCol + "}}", dr[strCol].ToString());
                }
            }
        }

        // The sender site mail is taken from the first source that gives a non-empty value: the
        // request or problem record by id, then the staff user, then the end user.
        string strCompanyEmailUser = "";
        if (IsNumeric(strId))
        {
            if (strTbl == "request")
            {
                strCompanyEmailUser = LayUtilDA.GetSiteMailByReqId(strId);
            }
            else if (strTbl == "problem")
            {
                strCompanyEmailUser = LayUtilDA.GetSiteMailByProblemId(strId);                
            }
        }
        if (strCompanyEmailUser == "" && strToUser != "")
        {
            strCompanyEmailUser = LayUtilDA.GetSiteMailByUser(strToUser);
        }
        if (strCompanyEmailUser == "" && strEUser != "")
        {
            strCompanyEmailUser = LayUtilDA.GetSiteMailByEUser(strEUser);
        }

        return LayUtilDA.InsMail(strToAddr, subject, body, strCompanyEmailUser, strSignatureUser, strReqClass);
    }

    /// <summary>
    /// Here the Hashtable keys are the literal text to replace, so they must include their braces,
    /// e.g. "{{name}}". Hashtable enumeration order is unspecified, so if one key contains another,
    /// the result depends on which is replaced first. Every key must be a string and every value
    /// non-null.
    /// </summary>
    public static bool SendOutEmail(HttpApplicationState app, string strTemplate, string strToAddr, Hashtable htValue)
    {
        if (strToAddr == "" || strTemplate == "")
        {
            return false;
        }
        string emailfile = HostingEnvironment.MapPath(DataCommon.DataFolder + @"emailbodies/" + strTemplate + @".xml");

        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load(emailfile);
        }
        catch
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "SendOutEmail", "Failed to load Template file", DateTime.Now);
        }
        string subject = "";
        string body = "";

        foreach (XmlElement node in doc.DocumentElement.ChildNodes)
        {
            if (node.Name == "subject")
            {
                subject = node.InnerText;
            }
            else if (node.Name == "body")
            {
                body = node.InnerText;
            }
        }
        subject = RplTm(app, subject);
        body = RplTm(app, body);

        foreach (string strKey in htValue.Keys)
        {

            subject = subject.Replace(strKey, htValue[strKey].ToString());
            body = body.Replace(strKey, htValue[strKey].ToString());
        }

        return LayUtilDA.InsMail(strToAddr, subject, body, "", "", "");
    }

    /// <summary>
    /// Same as the overload above, but the terms come from a Hashtable, so no HttpApplicationState
    /// is needed. HostingEnvironment.MapPath is still used to find the template.
    /// </summary>
    public static bool SendOutEmail(Hashtable htSetting, string strTemplate, string strToAddr, Hashtable htValue)
    {
        if (strToAddr == "" || strTemplate == "")
        {
            return false;
        }
        string emailfile = HostingEnvironment.MapPath(DataCommon.DataFolder + @"emailbodies/" + strTemplate + @".xml");

        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load(emailfile);
        }
        catch
        {
            LogInfo(LogType.Error, "SendOutEmail", "Failed to load Template file", DateTime.Now);
        }
        string subject = "";
        string body = "";

        foreach (XmlElement node in doc.DocumentElement.ChildNodes)
        {
            if (node.Name == "subject")
            {
                subject = node.InnerText;
            }
            else if (node.Name == "body")
            {
                body = node.InnerText;
            }
        }
        subject = RplTm(htSetting, subject);
        body = RplTm(htSetting, body);
        foreach (string strKey in htValue.Keys)
        {

            subject = subject.Replace(strKey, htValue[strKey].ToString());
            body = body.Replace(strKey, htValue[strKey].ToString());
        }

        return LayUtilDA.InsMail(strToAddr, subject, body, "", "", "");
    }

    /// <summary>
    /// Same column pass as SendOutEmail without the status lookup. A null or empty DataSet returns
    /// the text unchanged, and only the first row of the first table is used.
    /// </summary>
    public static string  RplDataVal(string strOrg, DataSet dsData)
    {
        DataRow dr;
        if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
        {
            dr = dsData.Tables[0].Rows[0];
            string strCol;
            foreach (DataColumn dc in dsData.Tables[0].Columns)
            {
                strCol = dc.ColumnName;
                strOrg = strOrg.Replace("{{" + strCol + "}}", dr[strCol].ToString());
            }
        }
        return strOrg;
    }
    /// <summary>
    /// Parses with the current culture and returns short date plus short time. Text that is not a
    /// date throws FormatException.
    /// </summary>
    public static string FormatDate(object obj) 
    {
        DateTime dt=DateTime.Parse(obj.ToString());
        return (dt.ToShortDateString() + " " + dt.ToShortTimeString());
    }
    /// <summary>
    /// A comment's date box is filled in the session's date format (objFormat) where local time is on;
    /// other text is parsed with the current culture, and text that is not a date gives the current time.
    /// </summary>
    public static DateTime ParseCommentDate(string strDate, object objFormat)
    {
        DateTime dt;
        // A null format provider means the current culture; the exact format is tried first so
        // day/month order follows the session's format.
        if (objFormat != null && DateTime.TryParseExact(strDate, objFormat.ToString(), null, System.Globalization.DateTimeStyles.None, out dt))
            return dt;
        if (DateTime.TryParse(strDate, out dt))
            return dt;
        return DateTime.Now;
    }
    /// <summary>
    /// Whether the first table of a page's listed rows has a row whose strColumn is strValue: a page
    /// deletes only an id that it lists.
    /// </summary>
    public static bool ListsValue(System.Data.DataSet ds, string strColumn, string strValue)
    {
        // A missing table or column means "not listed". Values are compared as strings, so an
        // integer cell 5 matches "5", and DBNull matches only "".
        if (ds == null || ds.Tables.Count == 0 || !ds.Tables[0].Columns.Contains(strColumn))
            return false;
        foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
        {
            if (dr[strColumn].ToString() == strValue)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Example: "a,,b" gives ["a", "", "b"], or ["a", "b"] when blank entries are removed; entries
    /// of only spaces are kept either way.
    /// </summary>
    public static List<string> ListFromString(string source, char separator, bool removeBlankEntries)
    {
        List<string> tmpList = new List<string>();
        StringSplitOptions options = StringSplitOptions.None;
        if (removeBlankEntries)
        {
            options = StringSplitOptions.RemoveEmptyEntries;
        }
        string[] strTokens = source.Split(new char[] { separator }, options);
        tmpList.AddRange(strTokens);
        return tmpList;
    }

    /// <summary>
    /// The search restarts one character after each match start, so overlapping matches count:
    /// counting "aa" in "aaa" finds index 0, then "aa" again at index 0 of the rest, giving 2.
    /// String.IndexOf(string) compares using the current culture.
    /// </summary>
    public static int CharCount(string strSource, string strToCount)
    {
        int nCount=0;
        int pos = strSource.IndexOf(strToCount);
        while (pos != -1)
        {
            ++nCount;
            strSource = strSource.Substring(pos + 1);
            pos = strSource.IndexOf(strToCount);
        }
        return nCount;
    }
    /// <summary>
    /// Strings longer than BriefInfoLen are cut to 30 characters plus " ....", so a 45-character
    /// text becomes 35 characters.
    /// </summary>
    public static string GetBriefInfo(object obj) 
    {
        string str = obj.ToString();
        if (str.Length > BriefInfoLen)
        {
            str = str.Substring(0, BriefInfoLen) + " ....";
        }
        return str;
    }

    /// <summary>
    /// Only one leading "re:" or "fw:" is removed, matched case-insensitively. "RE: Help" gives
    /// "Help", "Fw: Re: X" gives "Re: X", and a subject of exactly "re:" gives "". Substring(4)
    /// skips the prefix plus one more character.
    /// </summary>
    public static string RmvSubjectPrefix(string strSubject)
    {
        string strRet = strSubject;
        if (strSubject.Length >= 3)
        {
            string strElem = strSubject.Substring(0, 3).ToLower();
            if (strElem == "re:" || strElem == "fw:")
            {
                if (strSubject.Length >= 4)
                {
                    strRet = strSubject.Substring(4).Trim();
                }
                else
                {
                    strRet = "";
                }
            }
        }
        return strRet;
    }
    /// <summary>
    /// Returns CSS text and sets the drop-down's CssClass; the caller has to place the returned
    /// rules on the page.
    /// </summary>
    public static string GetDropDownFontCss(WebDropDown dd, string strFont, string strSize)
    {
        return ApplyListItemSize(dd, strFont, strSize);
    }

  
    /// <summary>
    /// Builds two rules under the class "&lt;ID&gt;_Items". For ID "ddlPri", font Arial and size
    /// 12px the result is ".ddlPri_Items LI { font-size: 12px !important; font-family: Arial
    /// !important; } .ddlPri_Items INPUT { … }". Unlike the four-argument overload, nothing is
    /// registered here.
    /// </summary>
    public static string ApplyListItemSize(Infragistics.Web.UI.ListControls.WebDropDown wdd, string font, string size)
    {
        string strProgrammedId = wdd.ID + "_Items";
        StringBuilder sb = new StringBuilder(@".");
        sb.Append(strProgrammedId);
        sb.Append(" LI { font-size: ");
        sb.Append(size);
        sb.Append(" !important; font-family: ");
        sb.Append(font);
        sb.Append(" !important; }");

        sb.Append(" .");
        sb.Append(strProgrammedId);
        sb.Append(" INPUT { font-size: ");
        sb.Append(size);
        sb.Append(" !important; font-family: ");
        sb.Append(font);
        sb.Append(" !important; }");
        wdd.CssClass = strProgrammedId;
        return sb.ToString();
    }

    /// <summary>
    /// True for any text containing a "&lt;…&gt;" run without nested angle brackets, so "a
    /// &lt;b&gt; c" passes and plain text such as "a &lt; b" does not.
    /// </summary>
    public static bool IsHTML(string strBody)
    {
        strBody = strBody.Trim().ToLower();
        if (strBody == "")
        {
            return false;
        }

        return Regex.IsMatch(strBody, "<[^<>]*>");
    }

    /// <summary>
    /// Falls back to "8" when the setting is not numeric by IsNumeric.
    /// </summary>
    public static string GetSnapPixel(HttpApplicationState app)
    {
        string str = SysDA.GetSettingValue("appsnappixel",app);
        if (!IsNumeric(str))
        {
            str = "8";
        }
        return str;
    }
    /// <summary>
    /// Equal strings are equal, including two empty ones. One empty string is unequal. Otherwise
    /// both strings are parsed and compared, so "9:00" and "09:00:00" are equal. Text that is not a
    /// time throws FormatException.
    /// </summary>
    public static bool EqualTime(string strTime1, string strTime2)
    {
        if (strTime1 == strTime2)
        {
            return true;
        }
        if(strTime1== ""  || strTime2=="")
        {
            return false;
        }
        if (DateTime.Compare(DateTime.Parse(strTime1), DateTime.Parse(strTime2))==0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds an editor from an XML layout node. The ID is "html" plus the node name, the font
    /// comes from the node's font-family, font-size and color attributes, and the size falls back
    /// to 600 × 400 px. Each file manager (documents, media, images, Flash, Silverlight, templates)
    /// is pointed at its own subfolder of DataFolder/Editor_Folder for viewing, upload and delete.
    /// </summary>
    public static RadEditor CreateHTMLEditor(Page pg, XmlNode node)
    {
        RadEditor htmlCtrl = new RadEditor();

        htmlCtrl.ID = "html" + node.Name;
        htmlCtrl.Font.Name = GetAttribute(node, "font-family");
        htmlCtrl.Font.Size = new FontUnit(GetAttribute(node, "font-size") + "px");
        htmlCtrl.ForeColor = GetColorFrmStr(GetAttribute(node, "color"));
        string strWidth = GetAttribute(node, "htmleditorwidth");
        if (IsNumeric(strWidth))
        {
            htmlCtrl.Width = new Unit(  strWidth + "px");
        }
        else
        {
            htmlCtrl.Width = new Unit( "600px");
        }
        string strHeight = GetAttribute(node, "htmleditorheight");
        if (IsNumeric(strHeight))
        {
            htmlCtrl.Height = new Unit( strHeight + "px");
        }
        else
        {
            htmlCtrl.Height = new Unit( "400px");
        }
       

        htmlCtrl.EnsureToolsFileLoaded();
        // Modules are cleared after the tools file is loaded, so the statistics module added next
        // is the only module left at this point.
        htmlCtrl.Modules.Clear();
        EditorModule statModule = new EditorModule();
        statModule.Name = "RadEditorStatistics";
        htmlCtrl.Modules.Add(statModule);

        htmlCtrl.Style["min-width"] = "0px";
        htmlCtrl.Style["min-height"] = "40px";

        htmlCtrl.EnableResize =false;
        htmlCtrl.AutoResizeHeight =false;
       
       
        htmlCtrl.ToolsFile = "ToolsFile.xml";

       
        htmlCtrl.StripFormattingOptions = Telerik.Web.UI.EditorStripFormattingOptions.MSWord;

        // Font tags, tag conversion and XHTML conversion are left off so stored HTML keeps its
        // original markup; URLs are made absolute.
        htmlCtrl.DisableFilter(EditorFilters.ConvertFontToSpan);
        htmlCtrl.DisableFilter(EditorFilters.ConvertTags);
        htmlCtrl.DisableFilter(EditorFilters.ConvertToXhtml);
        htmlCtrl.DisableFilter(EditorFilters.PdfExportFilter);
        htmlCtrl.EnableFilter(EditorFilters.MakeUrlsAbsolute);
        
        
        htmlCtrl.DocumentManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.MediaManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.ImageManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.FlashManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.SilverlightManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.TemplateManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
   

        // ResolveUrl turns the application-relative data folder into a path the browser can use;
        // view, upload and delete share one folder per kind.
        htmlCtrl.DocumentManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc") };
        htmlCtrl.DocumentManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc") };
        htmlCtrl.DocumentManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc") };
    
        htmlCtrl.DocumentManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc") };

        htmlCtrl.MediaManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media") };
        htmlCtrl.MediaManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media") };
        htmlCtrl.MediaManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media") };

        htmlCtrl.MediaManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media") };

        htmlCtrl.ImageManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image") };
        htmlCtrl.ImageManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image") };
        htmlCtrl.ImageManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image") };
    
        htmlCtrl.ImageManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image") };

        htmlCtrl.FlashManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash") };
        htmlCtrl.FlashManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash") };
        htmlCtrl.FlashManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash") };
    
        htmlCtrl.FlashManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash") };


        htmlCtrl.SilverlightManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight") };
        htmlCtrl.SilverlightManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight") };
        htmlCtrl.SilverlightManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight") };

        htmlCtrl.SilverlightManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight") };

        htmlCtrl.TemplateManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template") };
        htmlCtrl.TemplateManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template") };
        htmlCtrl.TemplateManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template") };

        htmlCtrl.TemplateManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template") };
        
        htmlCtrl.Skin = "Default";

        return htmlCtrl;
    }

    /// <summary>
    /// Same as CreateHTMLEditor except that the width is 100% of the container, no height is set,
    /// and the client load and mode-change events call script functions OnClientLoad and
    /// OnClientModeChange, which the page must define. The template folder here ends with a slash.
    /// </summary>
    public static RadEditor CreateHTMLEditorInTab(Page pg, XmlNode node)
    {
        RadEditor htmlCtrl = new RadEditor();

        htmlCtrl.ID = "html" + node.Name;
        htmlCtrl.Font.Name = GetAttribute(node, "font-family");
        htmlCtrl.Font.Size = new FontUnit(GetAttribute(node, "font-size") + "px");
        htmlCtrl.ForeColor = GetColorFrmStr(GetAttribute(node, "color"));
        htmlCtrl.Width = new Unit("100%");


        htmlCtrl.EnsureToolsFileLoaded();
        htmlCtrl.Modules.Clear();
        EditorModule statModule = new EditorModule();
        statModule.Name = "RadEditorStatistics";
        htmlCtrl.Modules.Add(statModule);

        htmlCtrl.Style["min-width"] = "0px";
        htmlCtrl.Style["min-height"] = "40px";

        htmlCtrl.EnableResize = false;
        htmlCtrl.AutoResizeHeight = false;


        htmlCtrl.ToolsFile = "ToolsFile.xml";

        htmlCtrl.OnClientLoad = "OnClientLoad";


        htmlCtrl.OnClientModeChange = "OnClientModeChange";

        htmlCtrl.StripFormattingOptions = Telerik.Web.UI.EditorStripFormattingOptions.MSWord;

        htmlCtrl.DisableFilter(EditorFilters.ConvertFontToSpan);
        htmlCtrl.DisableFilter(EditorFilters.ConvertTags);
        htmlCtrl.DisableFilter(EditorFilters.ConvertToXhtml);
        htmlCtrl.DisableFilter(EditorFilters.PdfExportFilter);


        htmlCtrl.EnableFilter(EditorFilters.MakeUrlsAbsolute);



        htmlCtrl.DocumentManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.MediaManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.ImageManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.FlashManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.SilverlightManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;
        htmlCtrl.TemplateManager.MaxUploadFileSize = RadEditorMaxUploadFileSize;

        htmlCtrl.DocumentManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc") };
        htmlCtrl.DocumentManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc") };
        htmlCtrl.DocumentManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc") };


        htmlCtrl.MediaManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media") };
        htmlCtrl.MediaManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media") };
        htmlCtrl.MediaManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media") };


        htmlCtrl.ImageManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image") };
        htmlCtrl.ImageManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image") };
        htmlCtrl.ImageManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image") };

        htmlCtrl.FlashManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash") };
        htmlCtrl.FlashManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash") };
        htmlCtrl.FlashManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash") };

        htmlCtrl.SilverlightManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight") };
        htmlCtrl.SilverlightManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight") };
        htmlCtrl.SilverlightManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight") };

        htmlCtrl.TemplateManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template/") };
        htmlCtrl.TemplateManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template/") };
        htmlCtrl.TemplateManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template/") };


        htmlCtrl.Skin = "Default";

        return htmlCtrl;
    }

    /// <summary>
    /// Points the file managers of an editor built elsewhere at the same Editor_Folder subfolders,
    /// each path ending with a slash.
    /// </summary>
    public static void SetHtmlEditorPath(Page pg, RadEditor ctrl)
    {
        ctrl.DocumentManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc/") };
        ctrl.DocumentManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc/") };
        ctrl.DocumentManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Doc/") };


        ctrl.MediaManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media/") };
        ctrl.MediaManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media/") };
        ctrl.MediaManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Media/") };


        ctrl.ImageManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image/") };
        ctrl.ImageManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image/") };
        ctrl.ImageManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Image/") };

        ctrl.FlashManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash/") };
        ctrl.FlashManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash/") };
        ctrl.FlashManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Flash/") };

        ctrl.SilverlightManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight/") };
        ctrl.SilverlightManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight/") };
        ctrl.SilverlightManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Silverlight/") };

        ctrl.TemplateManager.ViewPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template/") };
        ctrl.TemplateManager.UploadPaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template/") };
        ctrl.TemplateManager.DeletePaths = new string[] { pg.ResolveUrl(DataCommon.DataFolder + @"Editor_Folder/Template/") };
    }

    /// <summary>
    /// Returns "" when there is no row. A column name that is not in the table throws
    /// ArgumentException.
    /// </summary>
    public static string GetValue(DataSet ds, string strField)
    {
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][strField].ToString();
        }
            return "";
    }

    /// <summary>
    /// An empty or non-numeric attribute gives nDef; the value is parsed with Int32.Parse once
    /// IsNumeric accepts it.
    /// </summary>
    public static int GetEleValInt(XmlElement node, string strAttr, int nDef)
    {
        string strWh = node.GetAttribute(strAttr);
        if (IsNumeric(strWh))
        {
            return Int32.Parse(strWh);
        }
        return nDef;
    }

    /// <summary>
    /// Loads a user control, then runs a constructor of its base type with the given arguments on
    /// the instance already created. An ASP.NET control compiled from markup derives from its
    /// code-behind class, which is where the constructor is looked up.
    /// </summary>
    public static UserControl LoadControl(Page page, string UserControlPath, params object[] constructorParameters)
    {

        List<Type> constParamTypes = new List<Type>();
        foreach (object param in constructorParameters)
        {
            // Constructor lookup uses the runtime type of each argument, so a null argument throws
            // NullReferenceException here.
            constParamTypes.Add(param.GetType());
        }
        {

            UserControl ctl = page.LoadControl(UserControlPath) as UserControl;


            Type UcType = ctl.GetType().BaseType;
            System.Reflection.ConstructorInfo constructor = UcType.GetConstructor(constParamTypes.ToArray());

            if (constructor == null)
            {

                // Thrown when the base type has no constructor taking the argument types in this
                // order.
                throw new MemberAccessException("The requested constructor was not found on : " + ctl.GetType().BaseType.ToString());

            }

            else
            {

                // Invoking a ConstructorInfo on an existing object runs the constructor body on
                // that object instead of creating a new one.
                constructor.Invoke(ctl, constructorParameters);

                return ctl;

            }

        }
    }

    /// <summary>
    /// One or more letters, digits, spaces, hyphens or braces: "Site-1" and "{x}" pass, "a_b" and
    /// "" fail.
    /// </summary>
    public static bool IsValidName(String strName)
    {
        return Regex.IsMatch(strName, "^[a-zA-Z0-9 \\-{}]{1,}$");

    }
    public static string RemoveTroublesomeCharacters(string inString)
    {
       if (inString == null) return null;

       StringBuilder newString = new StringBuilder();
       char ch;

       for (int i = 0; i < inString.Length; i++)
       {

         ch = inString[i];
       // Keeps characters from 0x20 to 0xFC plus tab, LF and CR. Other control characters and
       // anything from 0xFD upward are dropped, so "é" (0xE9) stays while "ÿ" (0xFF) and "€"
       // (U+20AC) are removed.
       if ((ch < 0xFD && ch > 0x1F) || ch == '\t' || ch == '\n' || ch == '\r')
       {
         newString.Append(ch);
       }
       }
       return newString.ToString();
    }
    /// <summary>
    /// The object must not be null; its ToString result goes through the string overload.
    /// </summary>
    public static string RemoveTroublesomeCharacters(object objInString)
    {
        return RemoveTroublesomeCharacters(objInString.ToString());
    }

    /// <summary>
    /// subString is a regular expression, not literal text, so "." matches any character and an
    /// invalid pattern such as "(" throws ArgumentException. With ignoreCase set, a
    /// case-insensitive match is enough.
    /// </summary>
    public static bool ChkString(string mainString, string subString, bool ignoreCase)
    {
        if (ignoreCase)
        {
            Match match = Regex.Match(mainString, subString, RegexOptions.IgnoreCase);
            if (match.Success)
            {
                return true;
            }
        }
        Match match1 = Regex.Match(mainString,subString );
        if (match1.Success)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// The version string "2003" selects WebDAV. Any other value is parsed as an integer and cast
    /// to ExchangeVersion, and a non-numeric value throws FormatException here, outside the
    /// worker's try block. On success strItemId holds the new item's id for later update and delete
    /// calls.
    /// </summary>
    public static bool CreateExchangeAppointment(string strServerUrl, string strServerVer, string strUser, string strPass, string strToUser, string strSubject, DateTime dtStart, DateTime dtEnd, out string strItemId, out string strResMsg)
    {
       if (strServerVer == "2003")
       {
            return CreateExchangeAppointmentWebDav(strServerUrl, strServerVer, strUser, strPass, strToUser, strSubject, dtStart, dtEnd, out strItemId, out strResMsg);
       }
       else
       {
           
            ExchangeVersion neVer = (ExchangeVersion)Int32.Parse(strServerVer);

            return CreateExchangeAppointmentEWS(strServerUrl, neVer, strUser, strPass, strToUser, strSubject, dtStart, dtEnd, out strItemId, out strResMsg);
       }
    }

    /// <summary>
    /// Failures are caught: strItemId becomes "" and strResMsg the exception message, and false is
    /// returned.
    /// </summary>
    public static bool CreateExchangeAppointmentWebDav(string strServerUrl, string strServerVer, string strUser, string strPass, string strToUser, string strSubject, DateTime dtStart, DateTime dtEnd, out string strItemId, out string strResMsg)
    {
        try
        {
            ICredentials credentials = new NetworkCredential(strUser, strPass);

            WebdavSession session = new WebdavSession(credentials);

            
            // The mailbox URL is the server URL with a trailing slash followed by the target user.
            if (!strServerUrl.EndsWith("/"))
            {
                strServerUrl += "/";
            }
            session.UserMailbox = strServerUrl + strToUser;

            Resource resource = new Resource(session);

            Independentsoft.Webdav.Exchange.ContentClass.Appointment appointment = new Independentsoft.Webdav.Exchange.ContentClass.Appointment();
            appointment.Subject = strSubject;
            // The appointment body repeats the subject text.
            appointment.Body = strSubject;
            // Local times are turned into GMT by subtracting the offset in effect at each time,
            // daylight saving included, for example 10:00 at +02:00 is sent as 08:00 GMT.
            appointment.StartDate = dtStart.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtStart));
            appointment.EndDate = dtEnd.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtEnd));
            appointment.TimeZoneID = TimeZoneID.GMT;
            appointment.IsRecurring = false;

            // The id handed back is the HRef of the first response in the multistatus reply.
            MultiStatus multiStatus = resource.CreateItem(appointment);
            strItemId = multiStatus.Response[0].HRef;
            strResMsg = "";
            return true;
       }
       catch(Exception ex)
       {
             strItemId = "";
            strResMsg = ex.Message;
            return false;      
       }
    }
    /// <summary>
    /// Connects with the given credentials, impersonates strToUser by principal name, and saves the
    /// appointment in that user's calendar. Errors are caught and returned through strResMsg with
    /// an empty id.
    /// </summary>
    public static bool CreateExchangeAppointmentEWS(string strServerUrl, ExchangeVersion verServer, string strUser, string strPass, string strToUser, string strSubject, DateTime dtStart, DateTime dtEnd, out string strItemId, out string strResMsg)
    {
       try
        {
            ExchangeService service = new ExchangeService(verServer);
            service.Credentials = new WebCredentials(strUser, strPass);
            service.Url = new Uri(strServerUrl);

            // ServicePointManager's callback is process-wide, so assigning it applies
            // CertificateValidationCallBack to every later HTTPS connection in the application
            // domain, not only this service.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CertificateValidationCallBack);

            service.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.PrincipalName, strToUser);
            Microsoft.Exchange.WebServices.Data.Appointment meeting = new Microsoft.Exchange.WebServices.Data.Appointment(service);

            //// Set properties on the meeting object to create the meeting.
            meeting.Subject = strSubject;
            meeting.Body = strSubject;
            // Times are shifted by the UTC offset in effect at each time, daylight saving
            // included, and marked as UTC.
            meeting.Start = dtStart.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtStart));
            meeting.End = dtEnd.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtEnd));
            meeting.StartTimeZone = TimeZoneInfo.Utc;
           

            // SendToNone saves the appointment without sending meeting invitations.
            meeting.Save(SendInvitationsMode.SendToNone);

            strItemId = meeting.Id.UniqueId;
            strResMsg = "";
            return true;
        }
        catch(Exception ex)
        {
            strItemId = "";
            strResMsg = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Same dispatch as CreateExchangeAppointment: "2003" goes to WebDAV, other values are cast to
    /// ExchangeVersion.
    /// </summary>
    public static bool UpdateExchangeAppointment(string strServerUrl, string strServerVer, string strUser, string strPass, string strToUser, string strSubject, DateTime dtStart, DateTime dtEnd, string strItemId, out string strResMsg)
    {
        if (strServerVer == "2003")
        {
            return UpdateExchangeAppointmentWebDav(strServerUrl, strServerVer, strUser, strPass, strToUser, strSubject, dtStart, dtEnd, strItemId, out strResMsg);
        }
        else
        {

            ExchangeVersion neVer = (ExchangeVersion)Int32.Parse(strServerVer);

            return UpdateExchangeAppointmentEWS(strServerUrl, neVer, strUser, strPass, strToUser, strSubject, dtStart, dtEnd, strItemId, out strResMsg);
        }
    }
    public static bool UpdateExchangeAppointmentWebDav(string strServerUrl, string strServerVer, string strUser, string strPass, string strToUser, string strSubject, DateTime dtStart, DateTime dtEnd, string strItemId, out string strResMsg)
    {
        try
        {
            ICredentials credentials = new NetworkCredential(strUser, strPass);

            WebdavSession session = new WebdavSession(credentials);


            if (!strServerUrl.EndsWith("/"))
            {
                strServerUrl += "/";
            }
            session.UserMailbox = strServerUrl + strToUser;

            Resource resource = new Resource(session);

            // Loads the stored appointment by the id returned at creation, replaces subject, body
            // and times, and saves it back.
            Independentsoft.Webdav.Exchange.ContentClass.Appointment appointment = resource.GetAppointment (strItemId);
            appointment.Subject = strSubject;
            appointment.Body = strSubject;
            appointment.StartDate = dtStart.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtStart));
            appointment.EndDate = dtEnd.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtEnd));
            appointment.TimeZoneID = TimeZoneID.GMT;

            resource.SaveItem(appointment);
            strResMsg = "";
            return true;
        }
        catch (Exception ex)
        {
            // strItemId is a by-value parameter here, so this assignment does not reach the
            // caller.
            strItemId = "";
            strResMsg = ex.Message;
            return false;
        }
    }
    /// <summary>
    /// Binds to the existing item by id as the impersonated user and overwrites server-side changes
    /// with AlwaysOverwrite. strItemId is by-value, so the id read after the update stays local.
    /// </summary>
    public static bool UpdateExchangeAppointmentEWS(string strServerUrl, ExchangeVersion verServer, string strUser, string strPass, string strToUser, string strSubject, DateTime dtStart, DateTime dtEnd, string strItemId, out string strResMsg)
    {
        try
        {
            ExchangeService service = new ExchangeService(verServer);
            service.Credentials = new WebCredentials(strUser, strPass);
            service.Url = new Uri(strServerUrl);
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CertificateValidationCallBack); 

            service.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.PrincipalName, strToUser);
            Microsoft.Exchange.WebServices.Data.Appointment meeting = Microsoft.Exchange.WebServices.Data.Appointment.Bind(service, new ItemId(strItemId));

            // Set properties on the meeting object to create the meeting.
            meeting.Subject = strSubject;
            meeting.Body = strSubject;
            meeting.Start = dtStart.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtStart));
            meeting.End = dtEnd.Subtract(TimeZoneInfo.Local.GetUtcOffset(dtEnd));
            // The start time zone is set to the server's local zone.
            meeting.StartTimeZone = TimeZoneInfo.Local;
            meeting.Update(ConflictResolutionMode.AlwaysOverwrite);

            strItemId = meeting.Id.UniqueId;
            strResMsg = "";
            return true;
        }
        catch (Exception ex)
        {
            strItemId = "";
            strResMsg = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// strToUser is only passed to the WebDAV path; the EWS path deletes by item id without
    /// impersonation.
    /// </summary>
    public static bool DeleteExchangeAppointment(string strServerUrl, string strServerVer, string strUser, string strPass, string strItemId, out string strResMsg, string strToUser)
    {
        if (strServerVer == "2003")
        {
            return DeleteExchangeAppointmentWebDav(strServerUrl, strServerVer, strUser, strPass, strItemId, out strResMsg, strToUser);
        }
        else
        {

            ExchangeVersion neVer = (ExchangeVersion)Int32.Parse(strServerVer);

            return DeleteExchangeAppointmentEWS(strServerUrl, neVer, strUser, strPass, strItemId, out strResMsg);
        }
    }
    /// <summary>
    /// Deletes the resource at the given id within the target user's mailbox.
    /// </summary>
    public static bool DeleteExchangeAppointmentWebDav(string strServerUrl, string strServerVer, string strUser, string strPass, string strItemId, out string strResMsg, string strToUser)
    {
        try
        {
            ICredentials credentials = new NetworkCredential(strUser, strPass);

            WebdavSession session = new WebdavSession(credentials);


            if (!strServerUrl.EndsWith("/"))
            {
                strServerUrl += "/";
            }
            session.UserMailbox = strServerUrl + strToUser;

            Resource resource = new Resource(session);

 
            resource.Delete(strItemId);

            strResMsg = "";
            return true;
        }
        catch (Exception ex)
        {
            strItemId = "";
            strResMsg = ex.Message;
            return false;
        }
    }
    public static bool DeleteExchangeAppointmentEWS(string strServerUrl, ExchangeVersion verServer, string strUser, string strPass, string strItemId, out string strResMsg)
    {
        try
        {
            ExchangeService service = new ExchangeService(verServer);
            service.Credentials = new WebCredentials(strUser, strPass);
            service.Url = new Uri(strServerUrl);
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CertificateValidationCallBack); 


            Microsoft.Exchange.WebServices.Data.Appointment meeting = Microsoft.Exchange.WebServices.Data.Appointment.Bind(service, new ItemId(strItemId));

            // HardDelete removes the item permanently instead of moving it to Deleted Items.
            meeting.Delete(DeleteMode.HardDelete);

            strResMsg = "";
            return true;
        }
        catch (Exception ex)
        {
            strResMsg = ex.Message;
            return false;
        }
    }
    /// <summary>
    /// The certificate and chain are not inspected beyond the policy error flags the framework has
    /// already computed.
    /// </summary>
    private static bool CertificateValidationCallBack(
      object sender,
      System.Security.Cryptography.X509Certificates.X509Certificate certificate,
      System.Security.Cryptography.X509Certificates.X509Chain chain,
      System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        // If the certificate is a valid, signed certificate, return true.
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }
}
