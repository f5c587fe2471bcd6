/*
 * Loads and saves a signed-in user's display preferences: an auto-refresh interval, a general
 * landing view, separate landing views for requests, actions, problems and changes, and a date
 * format. On first load, InitCtrl reads the user's row through UserDA.GetUserInfo. It fills each
 * drop-down with fixed text/value pairs, building labels from application-level term settings, and
 * preselects the stored value, with a default for each blank field. Problem and change options
 * appear only when the apprpclevel setting is "true" and the user has the matching allow flag
 * above zero or the Administrator role. The save button writes all seven selected values back
 * through UserDA.UpdUserHome. It then rereads the row and turns the stored date-format code into a
 * format string kept in Session["strculture"].
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public partial class AnalHomeSetting : System.Web.UI.Page
{
    /// <summary>
    /// Control fields bound by name to the server controls declared in the page markup; the
    /// drop-downs among them are filled in InitCtrl and read back in imgSave_Click.
    /// </summary>
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.Label Label1;
    /// <summary>
    /// Item values are seconds between refreshes, from "0" for never up to "1800"; the value, not
    /// the text, is what gets saved.
    /// </summary>
    protected Infragistics.Web.UI.ListControls.WebDropDown ddAutoRefresh;
    protected System.Web.UI.WebControls.Label Label2;
    /// <summary>
    /// General landing view. Its request codes match ddReqHome, but its problem codes (21 to 37)
    /// and change codes (41 to 53) differ from the codes that ddProblemHome and ddChgHome use for
    /// the same views.
    /// </summary>
    protected Infragistics.Web.UI.ListControls.WebDropDown ddHome;
    protected System.Web.UI.WebControls.Label lbReqHome;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddReqHome;
    protected System.Web.UI.WebControls.Label lbProblemHome;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddProblemHome;
    protected System.Web.UI.WebControls.Label lbChgHome;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddChgHome;
    protected System.Web.UI.WebControls.Label lblActionHome;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddActionHome;
    protected System.Web.UI.WebControls.Label lbldtformat;
    protected Infragistics.Web.UI.ListControls.WebDropDown dddateformat;
    /// <summary>
    /// Shows the outcome of the last save attempt, either success or failure.
    /// </summary>
    protected System.Web.UI.WebControls.Label lbMsg;
    protected System.Web.UI.WebControls.ImageButton imgSave;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Typed access to the request's profile; the cast throws InvalidCastException if the context's
    /// profile is not a DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Typed access to the running application object; the cast throws InvalidCastException if the
    /// instance is not of that type.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the save handler is covered by the same
        // login check before it runs.
        LayUtil.CheckLoginUser(Session, Response);

        // Lists are filled only on first display. Calling InitCtrl on a postback would add every
        // item again and reset each selection to the stored value before imgSave_Click reads what
        // the user picked.
        if (!IsPostBack)
        {
            InitCtrl();

        }
    }

    /// <summary>
    /// Every value below comes from row 0 of table 0 of the user's data set. Each Items.Add
    /// appends, so display order follows call order and is independent of the numeric value codes.
    /// </summary>
    private void InitCtrl()
    {
        // Looks the user up by the same Session["User"] value that imgSave_Click passes to
        // UpdUserHome.
        DataSet UserSet = UserDA.GetUserInfo(Session["User"].ToString());

        // With no data set, no tables or no rows there is nothing to preselect, so the response is
        // ended before any list is filled; LayUtil.SetFont at the end is skipped too.
        if (UserSet == null || UserSet.Tables.Count <= 0 || UserSet.Tables[0].Rows.Count <= 0)
        {
            Response.End(); return;
        }



        // A blank stored interval becomes "0", which matches the "Never" item added below.
        string autoresreh = UserSet.Tables[0].Rows[0]["sys_autorefresh"].ToString();
        if (autoresreh == "") { autoresreh = "0"; }


        // A blank general home becomes "1", the "My Assigned ...s(Open)" view.
        string home = UserSet.Tables[0].Rows[0]["sys_home"].ToString();
        if (home == "") { home = "1"; }

        // Convert.ToString yields an empty string for a null session entry, so a missing role just
        // fails the Administrator comparisons below.
        string roleuser = Convert.ToString(Session["Role"]);
        // DBNull counts as 0, meaning not allowed, and any positive number allows. Each flag gates
        // its options twice: once in ddHome and again when ddProblemHome or ddChgHome is filled.
        int allowproblem = UserSet.Tables[0].Rows[0].IsNull("sys_userallowproblem") ? 0 : Convert.ToInt32(UserSet.Tables[0].Rows[0]["sys_userallowproblem"]);
        int allowchg = UserSet.Tables[0].Rows[0].IsNull("sys_userallowchg") ? 0 : Convert.ToInt32(UserSet.Tables[0].Rows[0]["sys_userallowchg"]);

        // One variable is reused for every item; each Add receives the new instance before the
        // next assignment replaces the reference.
        Infragistics.Web.UI.ListControls.DropDownItem item = null;
        // Text is what the user sees and the value is the code UpdUserHome stores; for example "2
        // minutes" is saved as "120".
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Never", "0");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("5 seconds", "5");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("10 seconds", "10");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("15 seconds", "15");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("30 seconds", "30");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("45 seconds", "45");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("1 minute", "60");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("2 minutes", "120");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("3 minutes", "180");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("5 minutes", "300");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("10 minutes", "600");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("20 minute", "1200");
        ddAutoRefresh.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("30 minute", "1800");
        ddAutoRefresh.Items.Add(item);
        // Selection is by value, not index, so reordering or inserting items above does not change
        // which stored interval is shown.
        ddAutoRefresh.SelectedValue = autoresreh;

        // "(Blank)" with code "0" is the first entry in every landing-view list on this page.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("(Blank)", "0");
        ddHome.Items.Add(item);
        // The Dashboard view (code 15) is offered only when the user's monitor flag is exactly the
        // string "1".
        if (UserSet.Tables[0].Rows[0]["sys_userallowmonitor"].ToString() == "1")
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Dashboard", "15");
            ddHome.Items.Add(item);
        }


        // Labels splice in the configured request term followed by a literal "s"; a term of
        // "Ticket" gives "My Assigned Tickets(Open)". Codes are not in display order: 8 and 9 are
        // listed before 6 and 7.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned " + Application["apprequestterm"] + "s(Open)", "1");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("My Owned " + Application["apprequestterm"] + "s(Open)", "2");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s", "3");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All " + Application["apprequestterm"] + "s", "4");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All Open " + Application["apprequestterm"] + "s", "5");
        ddHome.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem("Open " + Application["apprequestterm"] + "s at My " + Application["appsiteterm"] + "s", "8");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All " + Application["apprequestterm"] + "s at My " + Application["appsiteterm"] + "s", "9");
        ddHome.Items.Add(item);

        // Codes 6 and 7 exist only in this general list, not in ddReqHome.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Search " + Application["apprequestterm"] + "s", "6");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Search " + Application["appactionterm"] + "s", "7");
        ddHome.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned " + Application["apprequestterm"] + "s In My Group(All)", "10");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(All)", "11");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned " + Application["apprequestterm"] + "s In My Group(Open)", "12");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(Open)", "13");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(Open) & My Assigned " + Application["apprequestterm"] + "s(Open)", "20");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All " + Application["apprequestterm"] + "s In My Group(Open)", "26");
        ddHome.Items.Add(item);
        // Codes 16 to 19 follow the group views in display order even though their numbers are
        // lower than 20 and 26.
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s Oustside SLA", "16");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s at Level 1", "17");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s at Level 2", "18");
        ddHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s at Level 3", "19");
        ddHome.Items.Add(item);

        // Code 14 labels itself with the configured user term instead of the request term.
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["appuserterm"] + " Group Queues", "14");
        ddHome.Items.Add(item);


        // The comparison is against the exact string "true". Any other value, including "True",
        // leaves all problem and change views out of ddHome.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {

            // Administrators see problem views even when their allow flag is 0.
            if (allowproblem > 0 || roleuser == "Administrator")
            {

                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Problems(Open)", "21");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Problems", "23");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Problems(All)", "22");
                ddHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Problems In My Group(Open)", "32");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Problems In My Group(Open)", "33");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Problems In My Group(All)", "30");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Problems In My Group(All)", "31");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems Oustside SLA", "34");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems at Level 1", "35");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems at Level 2", "36");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems at Level 3", "37");
                ddHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Open Problems", "25");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Problems", "24");
                ddHome.Items.Add(item);

            }


            // Checked independently of the problem flag, so a user can get change views without
            // problem views or the reverse.
            if (allowchg > 0 || roleuser == "Administrator")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Changes(Open)", "41");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Changes", "43");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Changes(All)", "42");
                ddHome.Items.Add(item);


                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Changes In My Group(Open)", "52");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Changes In My Group(Open)", "53");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Changes In My Group(All)", "50");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Changes In My Group(All)", "51");
                ddHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Open Changes", "45");
                ddHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Changes", "44");
                ddHome.Items.Add(item);
            }
        }

        // Set only after every conditional item exists, since the stored code may refer to one of
        // them, such as 15 or 21.
        ddHome.SelectedValue = home;
        // Label wording follows the configured request term, like the items it describes.
        lbReqHome.Text = "View " + Application["apprequestterm"] + "s Home Screen.";
        //reqhome

        string reqhome = UserSet.Tables[0].Rows[0]["sys_reqhome"].ToString();
        // Blank becomes "1", matching the general list's default view.
        if (reqhome == "") { reqhome = "1"; }
        // Repeats the request codes of ddHome, so a code names the same view in both lists, but
        // leaves out Dashboard 15, the search views 6 and 7, and group queues 14.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("(Blank)", "0");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned " + Application["apprequestterm"] + "s(Open)", "1");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("My Owned " + Application["apprequestterm"] + "s(Open)", "2");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s", "3");
        ddReqHome.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem("Open " + Application["apprequestterm"] + "s at My " + Application["appsiteterm"] + "s", "8");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All " + Application["apprequestterm"] + "s at My " + Application["appsiteterm"] + "s", "9");
        ddReqHome.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned " + Application["apprequestterm"] + "s In My Group(All)", "10");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(All)", "11");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned " + Application["apprequestterm"] + "s In My Group(Open)", "12");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(Open)", "13");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(Open) & My Assigned " + Application["apprequestterm"] + "s(Open)", "20");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All " + Application["apprequestterm"] + "s In My Group(Open)", "26");
        ddReqHome.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s Oustside SLA", "16");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s at Level 1", "17");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s at Level 2", "18");
        ddReqHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + "s at Level 3", "19");
        ddReqHome.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem("All Open " + Application["apprequestterm"] + "s", "5");
        ddReqHome.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem("All " + Application["apprequestterm"] + "s", "4");
        ddReqHome.Items.Add(item);

        // Selected after the list is complete so any of the codes above can match.
        ddReqHome.SelectedValue = reqhome;

        //date format 

        string myformat = UserSet.Tables[0].Rows[0]["sys_dateformat"].ToString();
        // Blank becomes "0", the server-format entry, which imgSave_Click treats as "use the
        // application default".
        if (myformat == "") { myformat = "0"; }
        // Codes 1 to 6 pair with the same format strings as both switches in imgSave_Click.
        // Changing one side without the other makes the saved code produce a format that differs
        // from the label shown here.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Default - Server Format", "0");
        dddateformat.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("MM/dd/yyyy hh:mm tt", "1");
        dddateformat.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("MM/dd/yyyy HH:mm", "2");
        dddateformat.Items.Add(item);

        item = new Infragistics.Web.UI.ListControls.DropDownItem("dd/MM/yyyy hh:mm tt", "3");
        dddateformat.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("dd/MM/yyyy HH:mm", "4");
        dddateformat.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("yyyy-MM-dd hh:mm tt", "5");
        dddateformat.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("yyyy-MM-dd HH:mm", "6");
        dddateformat.Items.Add(item);

        dddateformat.SelectedValue = myformat;

        //action Home

        lblActionHome.Text = "View " + Application["appactionterm"] + "s Home Screen.";
        // Convert.ToString turns DBNull into an empty string, which the next line defaults to "1",
        // "My Scheduled ...s".
        string actionhome = Convert.ToString(UserSet.Tables[0].Rows[0]["sys_actionhome"]);
        if (actionhome == "") { actionhome = "1"; }
        // Action codes run 0 to 7 in display order and belong to this list only.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("(Blank)", "0");
        ddActionHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("My Scheduled " + Application["appactionterm"] + "s", "1");
        ddActionHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("My Completed " + Application["appactionterm"] + "s", "2");
        ddActionHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All My " + Application["appactionterm"] + "s", "3");
        ddActionHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("My Group Scheduled " + Application["appactionterm"] + "s", "4");
        ddActionHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All " + Application["appactionterm"] + "s", "5");
        ddActionHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All Scheduled " + Application["appactionterm"] + "s", "6");
        ddActionHome.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("All Completed " + Application["appactionterm"] + "s", "7");
        ddActionHome.Items.Add(item);

        // Selected after all eight items are added.
        ddActionHome.SelectedValue = actionhome;



        // Same test as for ddHome. Problem and change lists are filled only when it passes;
        // otherwise their labels and lists are hidden.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {

            if (allowproblem > 0 || roleuser == "Administrator")
            {

                //Problem

                string problemhome = UserSet.Tables[0].Rows[0]["sys_problemhome"].ToString();
                // Codes here restart at low numbers; "My Assigned Problems(Open)" is 1 in this
                // list but 21 in ddHome, and the level views are 15 to 17 here versus 35 to 37
                // there.
                if (problemhome == "") { problemhome = "1"; }
                item = new Infragistics.Web.UI.ListControls.DropDownItem("(Blank)", "0");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Problems(Open)", "1");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Problems", "3");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Problems(All)", "2");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Problems In My Group(Open)", "12");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Problems In My Group(Open)", "13");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Problems In My Group(All)", "10");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Problems In My Group(All)", "11");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Problems In My Group(Open) & My Assigned Problems(Open)", "20");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems Oustside SLA", "14");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems at Level 1", "15");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems at Level 2", "16");
                ddProblemHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Problems at Level 3", "17");
                ddProblemHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Open Problems", "5");
                ddProblemHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Problems", "4");
                ddProblemHome.Items.Add(item);



                // Selected after the list is complete; the stored value uses this list's own
                // codes.
                ddProblemHome.SelectedValue = problemhome;
            }
            else
            {
                // The list stays empty, and imgSave_Click still passes ddProblemHome.SelectedValue
                // to UpdUserHome.
                this.lbProblemHome.Visible = false;
                this.ddProblemHome.Visible = false;
            }

            if (allowchg > 0 || roleuser == "Administrator")
            {
                //ChG

                string chghome = UserSet.Tables[0].Rows[0]["sys_chghome"].ToString();
                // Blank becomes "1". Codes 14 to 19, the end-user and analyst requested-change
                // views, exist only in this list; "My Assigned Changes(Open)" is 1 here but 41 in
                // ddHome.
                if (chghome == "") { chghome = "1"; }
                item = new Infragistics.Web.UI.ListControls.DropDownItem("(Blank)", "0");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Changes(Open)", "1");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Changes", "3");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("My Assigned Changes(All)", "2");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Changes In My Group(Open)", "12");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Changes In My Group(Open)", "13");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Assigned Changes In My Group(All)", "10");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Changes In My Group(All)", "11");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Unassigned Changes In My Group(Open) & My Assigned Changes(Open)", "20");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Open Changes", "5");
                ddChgHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Changes", "4");
                ddChgHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("Open Changes Requested By End User", "14");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Completed Changes Requested by End User", "15");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Requested Changes By End User", "16");
                ddChgHome.Items.Add(item);

                item = new Infragistics.Web.UI.ListControls.DropDownItem("Open Requested Changes By Analyst", "17");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Completed Requested Changes By Analyst", "18");
                ddChgHome.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("All Requested Changes By Analyst", "19");
                ddChgHome.Items.Add(item);

                // Selected after the list is complete; the stored value uses this list's own
                // codes.
                ddChgHome.SelectedValue = chghome;
            }
            else
            {
                // The list stays empty, and imgSave_Click still passes ddChgHome.SelectedValue to
                // UpdUserHome.
                this.lbChgHome.Visible = false;
                this.ddChgHome.Visible = false;
            }

        }
        else
        {
            // With the setting off, both optional rows are hidden whatever the user's flags or
            // role.
            this.lbProblemHome.Visible = false;
            this.ddProblemHome.Visible = false;
            this.lbChgHome.Visible = false;
            this.ddChgHome.Visible = false;
        }

        // Called with the whole form once every list is filled and every visibility is set.
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Saves all seven selections in one call. The values are the codes set up in InitCtrl, taken
    /// from the posted state because Page_Load does not refill the lists on postback.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        if (UserDA.UpdUserHome(Session["User"].ToString(), ddAutoRefresh.SelectedValue, ddHome.SelectedValue, ddReqHome.SelectedValue, ddProblemHome.SelectedValue, ddChgHome.SelectedValue, dddateformat.SelectedValue, ddActionHome.SelectedValue))
        {
            // The date format is refreshed only after a successful update.
            lbMsg.Text = "Saved.";
            //set culture

            DataSet UserSet = UserDA.GetUserInfo(Session["User"].ToString());
            // The format is derived from the row just re-read, not from dddateformat, so the
            // session reflects what was actually stored.
            string strculture = "";
            // Cleared first so that, if the re-read finds no rows, the session holds an empty
            // string instead of a format from an earlier save.
            Session["strculture"] = "";
            string usedateformat = "";
            if (UserSet.Tables[0].Rows.Count > 0)
            {
                // Blank or "0" means the user chose the server default, so the else branch falls
                // back to the application setting.
                if (UserSet.Tables[0].Rows[0]["sys_dateformat"].ToString() != "" && UserSet.Tables[0].Rows[0]["sys_dateformat"].ToString() != "0")
                {
                    usedateformat = UserSet.Tables[0].Rows[0]["sys_dateformat"].ToString();
                    // For example, a stored "4" gives "dd/MM/yyyy HH:mm". A code outside 1 to 6
                    // leaves strculture empty.
                    switch (usedateformat)
                    {
                        case "0":
                            break;
                        case "1":
                            strculture = "MM/dd/yyyy hh:mm tt";
                            break;
                        case "2":
                            strculture = "MM/dd/yyyy HH:mm";
                            break;
                        case "3":
                            strculture = "dd/MM/yyyy hh:mm tt";
                            break;
                        case "4":
                            strculture = "dd/MM/yyyy HH:mm";
                            break;
                        case "5":
                            strculture = "yyyy-MM-dd hh:mm tt";
                            break;
                        case "6":
                            strculture = "yyyy-MM-dd HH:mm";
                            break;
                    }

                }
                else
                {
                    // Same code table applied to the application-wide default. A user value of "0"
                    // with a default of "5" gives "yyyy-MM-dd hh:mm tt", and a default of "0"
                    // leaves the string empty.
                    usedateformat = SysDA.GetSettingValue("appanaldefaultdateformat", Application);
                    switch (usedateformat)
                    {
                        case "0":
                            break;
                        case "1":
                            strculture = "MM/dd/yyyy hh:mm tt";
                            break;
                        case "2":
                            strculture = "MM/dd/yyyy HH:mm";
                            break;
                        case "3":
                            strculture = "dd/MM/yyyy hh:mm tt";
                            break;
                        case "4":
                            strculture = "dd/MM/yyyy HH:mm";
                            break;
                        case "5":
                            strculture = "yyyy-MM-dd hh:mm tt";
                            break;
                        case "6":
                            strculture = "yyyy-MM-dd HH:mm";
                            break;

                    }
                }

                // An empty string stored here means no per-user format string is in effect.
                Session["strculture"] = strculture;
            }


        }
        else
        {
            // On failure, nothing is re-read and Session["strculture"] keeps its previous value.
            lbMsg.Text = "Error updating.";
        }
    }
}
