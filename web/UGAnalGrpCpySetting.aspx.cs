/*
 * Copies the settings of the group named by the sys_analgroup query-string value onto users the
 * operator ticks in a grid. On first load the group name is read from the query string and kept in
 * ViewState for every later postback. The response ends if the name is empty. On every request,
 * InitGrid rebuilds one template column and binds it to the users returned by
 * UserDA.GetUserInGrpFullInfo for that group. Each row gets an auto-posting checkbox whose
 * CheckedChanged handler adds or removes the user in a Hashtable kept in ViewState under
 * "htSetting". On save, ProcessCopySetting reads that table and runs one UPDATE per ticked user,
 * copying the group's settings row or, when the group has none, a fixed set of defaults for the
 * same 54 columns.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Infragistics.Web.UI.GridControls;

public partial class UGAnalGrpCpySetting : System.Web.UI.Page {

    /// <summary>
    /// Runs on every request; the group name is only read and checked on the first GET, and every
    /// later step reads it back from ViewState.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        // Called before any query-string or grid work, so whatever it decides happens before the
        // page touches data.
        LayUtil.CheckLoginAdmin(Session, Response);

        // ViewState is already restored when Load runs, so on postbacks the group name saved here
        // is still available to InitGrid and ProcessCopySetting.
        if (!IsPostBack) {
            // Stored in ViewState rather than re-read from the query string, so postbacks keep
            // working on the same group the page was opened for.
            ViewState["sys_analgroup"] = LayUtil.GetQueryString(Request, "sys_analgroup");

            // An empty group name stops the request here; without this, the grid would bind and
            // the title would show an empty name.
            if (ViewState["sys_analgroup"].ToString() == "") {
                Response.End();
                return;
            }

            // The group name is HTML-encoded before it goes into the label text, so characters
            // such as < or & in it display as text; for a group "A&B" the title reads Copy 'A&B'
            // Settings To.
            lbTTL.Text = "Copy '" + HttpUtility.HtmlEncode(ViewState["sys_analgroup"].ToString()) + "' Settings To";

            // These two style settings are made only once, on the first GET.
            dgUser.Columns[0].CssClass = "GridTextLeft";
            dgUser.Columns[1].CssClass = "GridTextLeft";
        }
        // Called on postbacks too: the checkbox template column is built in code and not restored
        // from view state, so it must be rebuilt and rebound before the postback's checkbox change
        // events and save click can find their controls.
        InitGrid();
    }


    /// <summary>
    /// Recreates the column, binds the grid to the group's users and reapplies fonts; binding makes
    /// the grid call CheckTemplate.InstantiateIn once for each row.
    /// </summary>
    public void InitGrid() {

        // The column must exist and carry its template before DataBind, or rows are created
        // without checkboxes.
        CreateUserColumns();

        //  now load the data
        dgUser.DataSource = UserDA.GetUserInGrpFullInfo(ViewState["sys_analgroup"].ToString());
        // Binding instantiates each row's checkbox; controls created during Load still receive
        // their posted values, so ticks made on the client raise CheckedChanged later in the same
        // request.
        dgUser.DataBind();

        // Runs after binding so the font settings also reach the controls the bind just created.
        LayUtil.SetFont(this.form1, Application);

    }


    /// <summary>
    /// The row handler is attached at Init so it is in place before Page_Load triggers the first
    /// DataBind.
    /// </summary>
    protected override void OnInit(EventArgs e) {
        base.OnInit(e);

        // Ties dg_InitializeRow to the grid, so it runs once for each row created by DataBind.
        dgUser.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    /// <summary>
    /// Called per row, yet it reapplies fonts to the whole form each time, so a grid of 20 rows
    /// runs LayUtil.SetFont 20 times here plus once in InitGrid.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e) {


        LayUtil.SetFont(this.form1, Application);


    }

    /// <summary>
    /// Only the "usersetting" column is added here, so the checkbox handler always resolves its
    /// ViewState key to "htSetting" on this page.
    /// </summary>
    private void CreateUserColumns() {
        // The header uses the application-wide "appuserterm" value; if that entry is null, string
        // concatenation treats it as empty and the header is just " Settings".
        AddColumn(Application["appuserterm"] + " Settings", "usersetting");


    }
    /// <summary>
    /// Adds a TemplateDataField keyed by strType only when no column with that key exists, then
    /// always assigns a fresh CheckTemplate as its item template.
    /// </summary>
    private void AddColumn(string strText, string strType) {
        // Build the colum clone if it doesn't already exist
        if ((TemplateDataField)dgUser.Columns[strType] == null) {
            // Because of the existence check, calling AddColumn again for the same key reuses the
            // column instead of adding a second one.
            TemplateDataField ctl = new TemplateDataField();
            ctl.Key = strType;
            ctl.Header.Text = strText;
            dgUser.Columns.Add(ctl);
        }
        // Now populate the template with the data
        TemplateDataField cloneItem = (TemplateDataField)dgUser.Columns[strType];
        // The template is reassigned even when the column already exists, since an ITemplate
        // object is not kept in view state and would be missing on a postback.
        cloneItem.ItemTemplate = new CheckTemplate(strType, this);
    }


    /// <summary>
    /// Item template that gives each grid row one checkbox and records its changes in the parent
    /// page's ViewState, which is why it holds a reference to the page.
    /// </summary>
    private class CheckTemplate : ITemplate {
        /// <summary>
        /// Needed because the handler runs inside this nested class but must read and write the
        /// page's ViewState.
        /// </summary>
        private UGAnalGrpCpySetting ParentPage = null;
        /// <summary>
        /// Column key passed from AddColumn; it is used both in each checkbox ID and to choose the
        /// ViewState key in the change handler.
        /// </summary>
        private string strType = "";
        public CheckTemplate(string type, UGAnalGrpCpySetting page) {
            strType = type;
            ParentPage = page;
        }
        /// <summary>
        /// Reads sys_username from the bound DataRowView, so the data source must be a
        /// DataView-backed source with that column, or the cast or lookup throws.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container) {
            string strID = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem))["sys_username"].ToString();
            CheckBox cb = new CheckBox();
            // Always starts unchecked; on a postback the posted state is applied after this, and a
            // difference from the saved state is what raises CheckedChanged.
            cb.Checked = false;
            // The ID joins username and column key, for example user "u1" with "usersetting" gives
            // "u1usersetting"; it must come out the same on every request so posted values map
            // back to the same checkbox.
            cb.ID = strID + strType;
            // Each tick or untick posts back at once, so the ViewState table is updated one click
            // at a time before the save button is pressed.
            cb.AutoPostBack = true;
            // The username is carried in an attribute so the handler can find it without parsing
            // the control ID.
            cb.Attributes.Add("User", strID);
            cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(cb);
        }
        /// <summary>
        /// Keeps a per-column Hashtable in the page's ViewState: a ticked user is stored with the
        /// value "true", an unticked one is removed.
        /// </summary>
        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e) {
            CheckBox cb = (CheckBox)sender;
            // Reads the attribute set in InstantiateIn.
            string strUser = cb.Attributes["User"].ToString();

            // Starts as "htReqClass", so any strType not listed below also lands in that table; on
            // this page strType is "usersetting", which gives "htSetting".
            string strKey = "htReqClass";
            if (strType == "reqclass") {
                strKey = "htReqClass";
            } else if (strType == "userskills") {
                strKey = "htSkill";
            } else if (strType == "usergroup") {
                strKey = "htGroup";
            } else if (strType == "usersite") {
                strKey = "htSite";
            } else if (strType == "usersetting") {
                strKey = "htSetting";
            }
            // The table lives only in ViewState, so it survives postbacks of this page but not a
            // fresh GET.
            Hashtable ht = null;

            // On the first tick no table exists yet, so a new one is created here.
            if (ParentPage.ViewState[strKey] == null) {
                ht = new Hashtable();
            } else {
                ht = (Hashtable)(ParentPage.ViewState[strKey]);
            }

            // Setting by index rather than Add means ticking the same user twice just overwrites
            // the entry instead of throwing on a duplicate key.
            if (cb.Checked == true) {
                ht[strUser] = "true";
            } else {
                // The Contains check lets an untick for a user never recorded do nothing.
                if (ht.Contains(strUser)) {
                    ht.Remove(strUser);
                }
            }

            // Written back every time so a newly created table is stored; for an existing one it
            // stores the same reference again.
            ParentPage.ViewState[strKey] = ht;

        }
    }


    /// <summary>
    /// Joins two values with a single space; DBNull turns into an empty string, so a missing first
    /// value gives " Smith", while a null reference throws.
    /// </summary>
    public string GetUserFullName(object objFore, object objSur) {
        return objFore.ToString() + " " + objSur.ToString();
    }

    /// <summary>
    /// ASP.NET raises checkbox change events before the click event, so any change posted with this
    /// request is already in the ViewState table when the copy runs.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e) {
        //  do the update

        ProcessCopySetting();

        // This text is set whenever ProcessCopySetting returns without throwing, including when
        // nothing was ticked or an UPDATE returned false.
        lbMsg.Text = "Updated.";
    }


    /// <summary>
    /// Reads the "htSetting" table built by the checkbox handler and updates each ticked user,
    /// copying from the group's settings row when one exists and from fixed defaults otherwise.
    /// </summary>
    private void ProcessCopySetting() {
        string strKey = "htSetting";
        // No table means no checkbox was ever changed on this page instance, so there is nothing
        // to update.
        if (ViewState[strKey] == null) {
            return;
        } else {
            Hashtable ht = (Hashtable)(ViewState[strKey]);

            // A table can exist but be empty after a user was ticked and then unticked; that case
            // also writes nothing.
            if (ht.Count > 0) {
                // The group's settings are fetched once and reused for every selected user.
                DataSet ds = UserDA.GetGrpSetting(ViewState["sys_analgroup"].ToString());
                DataRow drFrmGrp = null;

                // Only the first row of the first table is used; with no row at all, the else
                // branch applies defaults instead.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    drFrmGrp = ds.Tables[0].Rows[0];

                    // Hashtable key order is unspecified, so users are updated in no fixed order;
                    // each update is separate, so one user's result does not stop the others.
                    foreach (string strFor in ht.Keys) {
                        // Empty usernames are skipped, and only entries whose value is "true"
                        // count; the handler stores only "true", so this matches every key it
                        // added.
                        if (strFor != "" && ht[strFor].ToString() == "true") {
                            CpySettingFrmGrp(drFrmGrp, strFor);
                        }
                    }
                } else {
                    // Same selection rules as the loop above, but each user gets the hard-coded
                    // defaults because the group has no settings row.
                    foreach (string strFor in ht.Keys) {
                        if (strFor != "" && ht[strFor].ToString() == "true") {
                            CpyDefSetting(strFor);
                        }
                    }

                }
            }
        }


    }


    /// <summary>
    /// Builds one parameterized UPDATE that sets the user row for strToUser to fixed default values
    /// and returns the result of LayUtilDA.RunSqlCmd.
    /// </summary>
    private bool CpyDefSetting(string strToUser) {
        // CommandText stays empty until the full statement has been built and is assigned just
        // before the command runs.
        System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;

        System.Data.SqlClient.SqlParameter objParam;

        System.Text.StringBuilder strSQl = new System.Text.StringBuilder();


        strSQl.Append("UPDATE [user] SET ");

        // These three columns are cleared with a NULL literal in the SQL text instead of a
        // parameter.
        strSQl.Append("sys_assign=NULL,");
        strSQl.Append("sys_autoassign=NULL,");
        strSQl.Append("sys_disabled=NULL,");

        // Every default is passed as a string through AddWithValue, so each parameter is sent as
        // text and the database converts it to the column's type.
        strSQl.Append("sys_reqaccess=@sys_reqaccess,");
        objCmd.Parameters.AddWithValue("@sys_reqaccess", "0");
        strSQl.Append("sys_problemaccess=@sys_problemaccess,");
        objCmd.Parameters.AddWithValue("@sys_problemaccess", "0");
        strSQl.Append("sys_changeaccess=@sys_changeaccess,");
        objCmd.Parameters.AddWithValue("@sys_changeaccess", "0");
        strSQl.Append("sys_reqaccesssite=@sys_reqaccesssite,");
        objCmd.Parameters.AddWithValue("@sys_reqaccesssite", "0");
        strSQl.Append("sys_statsaccess=@sys_statsaccess,");
        objCmd.Parameters.AddWithValue("@sys_statsaccess", "0");
        strSQl.Append("sys_statsgroupaccess=@sys_statsgroupaccess,");
        objCmd.Parameters.AddWithValue("@sys_statsgroupaccess", "0");
        strSQl.Append("sys_requestowner=@sys_requestowner,");
        objCmd.Parameters.AddWithValue("@sys_requestowner", "0");

        strSQl.Append("sys_requestassign=@sys_requestassign,");
        objCmd.Parameters.AddWithValue("@sys_requestassign", "0");
        strSQl.Append("sys_autorefresh=@sys_autorefresh,");
        // The values here ("60", "15", "1", "0", "1", "2") are fixed literals applied to every
        // selected user; CpySettingFrmGrp sets these same columns from the group row instead.
        objCmd.Parameters.AddWithValue("@sys_autorefresh", "60");
        strSQl.Append("sys_home=@sys_home,");
        objCmd.Parameters.AddWithValue("@sys_home", "15");
        strSQl.Append("sys_comment_delete=@sys_comment_delete,");
        objCmd.Parameters.AddWithValue("@sys_comment_delete", "1");
        strSQl.Append("sys_comment_edit=@sys_comment_edit,");
        objCmd.Parameters.AddWithValue("@sys_comment_edit", "0");
        strSQl.Append("sys_comment_pubpriv=@sys_comment_pubpriv,");
        objCmd.Parameters.AddWithValue("@sys_comment_pubpriv", "1");
        strSQl.Append("sys_status_suspend=@sys_status_suspend,");
        objCmd.Parameters.AddWithValue("@sys_status_suspend", "2");

        // The four e-mail columns are always cleared to NULL on this default path.
        strSQl.Append("sys_escalate1email=NULL,");
        strSQl.Append("sys_escalate2email=NULL,");
        strSQl.Append("sys_escalate3email=NULL,");
        strSQl.Append("sys_resolveemail=NULL,");

        // Each remaining SET item follows the same pattern: the SQL text names a parameter, and
        // the next line supplies its value.
        strSQl.Append("sys_updatesplash=@sys_updatesplash,");
        objCmd.Parameters.AddWithValue("@sys_updatesplash", "1");

        strSQl.Append("sys_autologin=@sys_autologin,");
        objCmd.Parameters.AddWithValue("@sys_autologin", "1");

        strSQl.Append("sys_ntlmlogin=@sys_ntlmlogin,");
        objCmd.Parameters.AddWithValue("@sys_ntlmlogin", "1");

        strSQl.Append("sys_request_resultset_modify=@sys_request_resultset_modify,");
        objCmd.Parameters.AddWithValue("@sys_request_resultset_modify", "1");
        strSQl.Append("sys_action_resultset_modify=@sys_action_resultset_modify,");
        objCmd.Parameters.AddWithValue("@sys_action_resultset_modify", "1");
        strSQl.Append("sys_survey_resultset_modify=@sys_survey_resultset_modify,");
        objCmd.Parameters.AddWithValue("@sys_survey_resultset_modify", "1");
        strSQl.Append("sys_selectenduser_resultset_modify=@sys_selectenduser_resultset_modify,");
        objCmd.Parameters.AddWithValue("@sys_selectenduser_resultset_modify", "1");
        strSQl.Append("sys_selectuser_filteranalgroup=@sys_selectuser_filteranalgroup,");
        objCmd.Parameters.AddWithValue("@sys_selectuser_filteranalgroup", "0");
        strSQl.Append("sys_userallowstats=@sys_userallowstats,");
        objCmd.Parameters.AddWithValue("@sys_userallowstats", "0");
        strSQl.Append("sys_userallowmonitor=@sys_userallowmonitor,");
        objCmd.Parameters.AddWithValue("@sys_userallowmonitor", "1");
        strSQl.Append("sys_userallowreport=@sys_userallowreport,");
        objCmd.Parameters.AddWithValue("@sys_userallowreport", "1");

        strSQl.Append("sys_assetaccesssite=@sys_assetaccesssite,");
        objCmd.Parameters.AddWithValue("@sys_assetaccesssite", "0");
        strSQl.Append("sys_statsaccesssite=@sys_statsaccesssite,");
        objCmd.Parameters.AddWithValue("@sys_statsaccesssite", "0");
        strSQl.Append("sys_euseraccesssite=@sys_euseraccesssite,");
        objCmd.Parameters.AddWithValue("@sys_euseraccesssite", "0");
        strSQl.Append("sys_priorityaccesssite=@sys_priorityaccesssite,");
        objCmd.Parameters.AddWithValue("@sys_priorityaccesssite", "0");
        strSQl.Append("sys_whiteboardaccesssite=@sys_whiteboardaccesssite,");
        objCmd.Parameters.AddWithValue("@sys_whiteboardaccesssite", "0");
        strSQl.Append("sys_requestsover=@sys_requestsover,");
        objCmd.Parameters.AddWithValue("@sys_requestsover", "0");
        // This column is also written as a literal NULL, not as a parameter.
        strSQl.Append("sys_requestsovernotifygroup=NULL,");
        strSQl.Append("sys_requestsclosedatechange=@sys_requestsclosedatechange,");
        objCmd.Parameters.AddWithValue("@sys_requestsclosedatechange", "1");
        strSQl.Append("sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq,");
        objCmd.Parameters.AddWithValue("@sys_requestsovernotifyfreq", "0");
        strSQl.Append("sys_crosssiteassignto=@sys_crosssiteassignto,");
        objCmd.Parameters.AddWithValue("@sys_crosssiteassignto", "1");
        strSQl.Append("sys_emailaccesssite=@sys_emailaccesssite,");
        objCmd.Parameters.AddWithValue("@sys_emailaccesssite", "1");
        strSQl.Append("sys_requestclassrestrict=@sys_requestclassrestrict,");
        objCmd.Parameters.AddWithValue("@sys_requestclassrestrict", "1");

        strSQl.Append("sys_userallowrecurtask=@sys_userallowrecurtask,");
        objCmd.Parameters.AddWithValue("@sys_userallowrecurtask", "0");
        strSQl.Append("sys_problemassign=@sys_problemassign,");
        objCmd.Parameters.AddWithValue("@sys_problemassign", "0");
        strSQl.Append("sys_problem_resultset_modify=@sys_problem_resultset_modify,");
        objCmd.Parameters.AddWithValue("@sys_problem_resultset_modify", "1");
        strSQl.Append("sys_setchgapprovalstatus=@sys_setchgapprovalstatus,");
        objCmd.Parameters.AddWithValue("@sys_setchgapprovalstatus", "0");
        strSQl.Append("sys_usecalendar=@sys_usecalendar,");
        objCmd.Parameters.AddWithValue("@sys_usecalendar", "1");
        strSQl.Append("sys_changeassign=@sys_changeassign,");
        objCmd.Parameters.AddWithValue("@sys_changeassign", "0");
        strSQl.Append("sys_change_resultset_modify=@sys_change_resultset_modify,");
        objCmd.Parameters.AddWithValue("@sys_change_resultset_modify", "1");
        strSQl.Append("sys_manageapproverlist=@sys_manageapproverlist,");
        objCmd.Parameters.AddWithValue("@sys_manageapproverlist", "0");
        strSQl.Append("sys_analgroupaccesssite=@sys_analgroupaccesssite,");
        objCmd.Parameters.AddWithValue("@sys_analgroupaccesssite", "0");
        // The last SET item has no trailing comma; any column added after it must add a comma
        // here, or the SQL becomes invalid.
        strSQl.Append("sys_comment_grouppriv=@sys_comment_grouppriv ");
        objCmd.Parameters.AddWithValue("@sys_comment_grouppriv", "1");

        // The WHERE text starts with a space, so it stays separate from the SET list even without
        // the space in the line above.
        strSQl.Append(" WHERE sys_username=@sys_username");
        objParam = new System.Data.SqlClient.SqlParameter();

        objParam.ParameterName = "@sys_username";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strToUser;
        objCmd.Parameters.Add(objParam);
        // The text is assigned only now, after every column and parameter has been appended.
        objCmd.CommandText = strSQl.ToString();

        // The bool result goes back to ProcessCopySetting, which does not check it.
        return LayUtilDA.RunSqlCmd(objCmd);
    }



    /// <summary>
    /// Copies the group row onto the user strToUser, writing the same 54 columns in the same order
    /// as CpyDefSetting; each column becomes a literal NULL when the group value is DBNull, or
    /// otherwise a parameter holding the value's text.
    /// </summary>
    private bool CpySettingFrmGrp(DataRow drFrmGrp, string strToUser) {
        // As in CpyDefSetting, the command text is filled in only after the SET list is complete.
        System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;

        System.Data.SqlClient.SqlParameter objParam;

        System.Text.StringBuilder strSQl = new System.Text.StringBuilder();


        strSQl.Append("UPDATE [user] SET ");

        // DataRow.IsNull throws if the column is missing from the row, so the group query must
        // return every column named in this method.
        if (drFrmGrp.IsNull("sys_assign")) {
            strSQl.Append("sys_assign=NULL,");
        } else {
            // Each parameter is added only in the non-null branch, so the parameters on the
            // command always match the placeholders present in the SQL text.
            strSQl.Append("sys_assign=@sys_assign,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_assign";
            objParam.Direction = System.Data.ParameterDirection.Input;
            // The value is sent as its ToString text; for example a group sys_autorefresh of 30
            // becomes the string "30", and the database converts it back when storing it.
            objParam.Value = drFrmGrp["sys_assign"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_autoassign")) {
            strSQl.Append("sys_autoassign=NULL,");
        } else {
            strSQl.Append("sys_autoassign=@sys_autoassign,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_autoassign";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_autoassign"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_disabled")) {
            strSQl.Append("sys_disabled=NULL,");
        } else {
            strSQl.Append("sys_disabled=@sys_disabled,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_disabled";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_disabled"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        // The same null-or-parameter pattern repeats for every column, so a NULL in the group row
        // clears the user's value instead of leaving the old one in place.
        if (drFrmGrp.IsNull("sys_reqaccess")) {
            strSQl.Append("sys_reqaccess=NULL,");
        } else {
            strSQl.Append("sys_reqaccess=@sys_reqaccess,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_reqaccess";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_reqaccess"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_problemaccess")) {
            strSQl.Append("sys_problemaccess=NULL,");
        } else {
            strSQl.Append("sys_problemaccess=@sys_problemaccess,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_problemaccess";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_problemaccess"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_changeaccess")) {
            strSQl.Append("sys_changeaccess=NULL,");
        } else {
            strSQl.Append("sys_changeaccess=@sys_changeaccess,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_changeaccess";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_changeaccess"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_reqaccesssite")) {
            strSQl.Append("sys_reqaccesssite=NULL,");
        } else {
            strSQl.Append("sys_reqaccesssite=@sys_reqaccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_reqaccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_reqaccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_statsaccess")) {
            strSQl.Append("sys_statsaccess=NULL,");
        } else {
            strSQl.Append("sys_statsaccess=@sys_statsaccess,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_statsaccess";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_statsaccess"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_statsgroupaccess")) {
            strSQl.Append("sys_statsgroupaccess=NULL,");
        } else {
            strSQl.Append("sys_statsgroupaccess=@sys_statsgroupaccess,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_statsgroupaccess";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_statsgroupaccess"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_requestowner")) {
            strSQl.Append("sys_requestowner=NULL,");
        } else {
            strSQl.Append("sys_requestowner=@sys_requestowner,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_requestowner";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_requestowner"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_requestassign")) {
            strSQl.Append("sys_requestassign=NULL,");
        } else {
            strSQl.Append("sys_requestassign=@sys_requestassign,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_requestassign";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_requestassign"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        // Unlike the default path, which always sends fixed values, these columns copy whatever
        // the group holds, NULL included.
        if (drFrmGrp.IsNull("sys_autorefresh")) {
            strSQl.Append("sys_autorefresh=NULL,");
        } else {
            strSQl.Append("sys_autorefresh=@sys_autorefresh,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_autorefresh";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_autorefresh"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_home")) {
            strSQl.Append("sys_home=NULL,");
        } else {
            strSQl.Append("sys_home=@sys_home,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_home";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_home"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_comment_delete")) {
            strSQl.Append("sys_comment_delete=NULL,");
        } else {
            strSQl.Append("sys_comment_delete=@sys_comment_delete,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_comment_delete";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_comment_delete"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_comment_edit")) {
            strSQl.Append("sys_comment_edit=NULL,");
        } else {
            strSQl.Append("sys_comment_edit=@sys_comment_edit,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_comment_edit";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_comment_edit"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_comment_pubpriv")) {
            strSQl.Append("sys_comment_pubpriv=NULL,");
        } else {
            strSQl.Append("sys_comment_pubpriv=@sys_comment_pubpriv,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_comment_pubpriv";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_comment_pubpriv"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_status_suspend")) {
            strSQl.Append("sys_status_suspend=NULL,");
        } else {
            strSQl.Append("sys_status_suspend=@sys_status_suspend,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_status_suspend";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_status_suspend"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        // An empty string in the group row is not DBNull, so it is copied as an empty string; only
        // a true NULL produces the NULL literal.
        if (drFrmGrp.IsNull("sys_escalate1email")) {
            strSQl.Append("sys_escalate1email=NULL,");
        } else {
            strSQl.Append("sys_escalate1email=@sys_escalate1email,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_escalate1email";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_escalate1email"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_escalate2email")) {
            strSQl.Append("sys_escalate2email=NULL,");
        } else {
            strSQl.Append("sys_escalate2email=@sys_escalate2email,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_escalate2email";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_escalate2email"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_escalate3email")) {
            strSQl.Append("sys_escalate3email=NULL,");
        } else {
            strSQl.Append("sys_escalate3email=@sys_escalate3email,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_escalate3email";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_escalate3email"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_resolveemail")) {
            strSQl.Append("sys_resolveemail=NULL,");
        } else {
            strSQl.Append("sys_resolveemail=@sys_resolveemail,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_resolveemail";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_resolveemail"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        // Each block ends its SET text with a comma, which is only correct because another column
        // always follows until the final one.
        if (drFrmGrp.IsNull("sys_updatesplash")) {
            strSQl.Append("sys_updatesplash=NULL,");
        } else {
            strSQl.Append("sys_updatesplash=@sys_updatesplash,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_updatesplash";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_updatesplash"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_autologin")) {
            strSQl.Append("sys_autologin=NULL,");
        } else {
            strSQl.Append("sys_autologin=@sys_autologin,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_autologin";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_autologin"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_ntlmlogin")) {
            strSQl.Append("sys_ntlmlogin=NULL,");
        } else {
            strSQl.Append("sys_ntlmlogin=@sys_ntlmlogin,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_ntlmlogin";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_ntlmlogin"].ToString();
            objCmd.Parameters.Add(objParam);
        }


        // The resultset-modify columns follow the same rule; the group value, not a default,
        // decides each one.
        if (drFrmGrp.IsNull("sys_request_resultset_modify")) {
            strSQl.Append("sys_request_resultset_modify=NULL,");
        } else {
            strSQl.Append("sys_request_resultset_modify=@sys_request_resultset_modify,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_request_resultset_modify";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_request_resultset_modify"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_action_resultset_modify")) {
            strSQl.Append("sys_action_resultset_modify=NULL,");
        } else {
            strSQl.Append("sys_action_resultset_modify=@sys_action_resultset_modify,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_action_resultset_modify";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_action_resultset_modify"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_survey_resultset_modify")) {
            strSQl.Append("sys_survey_resultset_modify=NULL,");
        } else {
            strSQl.Append("sys_survey_resultset_modify=@sys_survey_resultset_modify,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_survey_resultset_modify";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_survey_resultset_modify"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_selectenduser_resultset_modify")) {
            strSQl.Append("sys_selectenduser_resultset_modify=NULL,");
        } else {
            strSQl.Append("sys_selectenduser_resultset_modify=@sys_selectenduser_resultset_modify,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_selectenduser_resultset_modify";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_selectenduser_resultset_modify"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_selectuser_filteranalgroup")) {
            strSQl.Append("sys_selectuser_filteranalgroup=NULL,");
        } else {
            strSQl.Append("sys_selectuser_filteranalgroup=@sys_selectuser_filteranalgroup,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_selectuser_filteranalgroup";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_selectuser_filteranalgroup"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_userallowstats")) {
            strSQl.Append("sys_userallowstats=NULL,");
        } else {
            strSQl.Append("sys_userallowstats=@sys_userallowstats,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_userallowstats";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_userallowstats"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_userallowmonitor")) {
            strSQl.Append("sys_userallowmonitor=NULL,");
        } else {
            strSQl.Append("sys_userallowmonitor=@sys_userallowmonitor,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_userallowmonitor";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_userallowmonitor"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_userallowreport")) {
            strSQl.Append("sys_userallowreport=NULL,");
        } else {
            strSQl.Append("sys_userallowreport=@sys_userallowreport,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_userallowreport";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_userallowreport"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        // Site-access columns are copied as they are; CpyDefSetting sets these to fixed values
        // instead.
        if (drFrmGrp.IsNull("sys_assetaccesssite")) {
            strSQl.Append("sys_assetaccesssite=NULL,");
        } else {
            strSQl.Append("sys_assetaccesssite=@sys_assetaccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_assetaccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_assetaccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_statsaccesssite")) {
            strSQl.Append("sys_statsaccesssite=NULL,");
        } else {
            strSQl.Append("sys_statsaccesssite=@sys_statsaccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_statsaccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_statsaccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_euseraccesssite")) {
            strSQl.Append("sys_euseraccesssite=NULL,");
        } else {
            strSQl.Append("sys_euseraccesssite=@sys_euseraccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_euseraccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_euseraccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_priorityaccesssite")) {
            strSQl.Append("sys_priorityaccesssite=NULL,");
        } else {
            strSQl.Append("sys_priorityaccesssite=@sys_priorityaccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_priorityaccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_priorityaccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        if (drFrmGrp.IsNull("sys_whiteboardaccesssite")) {
            strSQl.Append("sys_whiteboardaccesssite=NULL,");
        } else {
            strSQl.Append("sys_whiteboardaccesssite=@sys_whiteboardaccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_whiteboardaccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_whiteboardaccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        // Copied as is from the group row, so a non-null group value can set this column, which
        // the default path always sets to NULL.
        if (drFrmGrp.IsNull("sys_requestsover")) {
            strSQl.Append("sys_requestsover=NULL,");
        } else {
            strSQl.Append("sys_requestsover=@sys_requestsover,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_requestsover";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_requestsover"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_requestsovernotifygroup")) {
            strSQl.Append("sys_requestsovernotifygroup=NULL,");
        } else {
            strSQl.Append("sys_requestsovernotifygroup=@sys_requestsovernotifygroup,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_requestsovernotifygroup";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_requestsovernotifygroup"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_requestsclosedatechange")) {
            strSQl.Append("sys_requestsclosedatechange=NULL,");
        } else {
            strSQl.Append("sys_requestsclosedatechange=@sys_requestsclosedatechange,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_requestsclosedatechange";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_requestsclosedatechange"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_requestsovernotifyfreq")) {
            strSQl.Append("sys_requestsovernotifyfreq=NULL,");
        } else {
            strSQl.Append("sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_requestsovernotifyfreq";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_requestsovernotifyfreq"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_crosssiteassignto")) {
            strSQl.Append("sys_crosssiteassignto=NULL,");
        } else {
            strSQl.Append("sys_crosssiteassignto=@sys_crosssiteassignto,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_crosssiteassignto";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_crosssiteassignto"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_emailaccesssite")) {
            strSQl.Append("sys_emailaccesssite=NULL,");
        } else {
            strSQl.Append("sys_emailaccesssite=@sys_emailaccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_emailaccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_emailaccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_requestclassrestrict")) {
            strSQl.Append("sys_requestclassrestrict=NULL,");
        } else {
            strSQl.Append("sys_requestclassrestrict=@sys_requestclassrestrict,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_requestclassrestrict";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_requestclassrestrict"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        // The remaining blocks keep the same order as CpyDefSetting, which makes the two
        // statements easy to compare column by column.
        if (drFrmGrp.IsNull("sys_userallowrecurtask")) {
            strSQl.Append("sys_userallowrecurtask=NULL,");
        } else {
            strSQl.Append("sys_userallowrecurtask=@sys_userallowrecurtask,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_userallowrecurtask";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_userallowrecurtask"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_problemassign")) {
            strSQl.Append("sys_problemassign=NULL,");
        } else {
            strSQl.Append("sys_problemassign=@sys_problemassign,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_problemassign";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_problemassign"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_problem_resultset_modify")) {
            strSQl.Append("sys_problem_resultset_modify=NULL,");
        } else {
            strSQl.Append("sys_problem_resultset_modify=@sys_problem_resultset_modify,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_problem_resultset_modify";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_problem_resultset_modify"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        // A NULL here is written as a literal, so only non-null values add a parameter.
        if (drFrmGrp.IsNull("sys_setchgapprovalstatus")) {
            strSQl.Append("sys_setchgapprovalstatus=NULL,");
        } else {
            strSQl.Append("sys_setchgapprovalstatus=@sys_setchgapprovalstatus,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_setchgapprovalstatus";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_setchgapprovalstatus"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_usecalendar")) {
            strSQl.Append("sys_usecalendar=NULL,");
        } else {
            strSQl.Append("sys_usecalendar=@sys_usecalendar,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_usecalendar";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_usecalendar"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_changeassign")) {
            strSQl.Append("sys_changeassign=NULL,");
        } else {
            strSQl.Append("sys_changeassign=@sys_changeassign,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_changeassign";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_changeassign"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_change_resultset_modify")) {
            strSQl.Append("sys_change_resultset_modify=NULL,");
        } else {
            strSQl.Append("sys_change_resultset_modify=@sys_change_resultset_modify,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_change_resultset_modify";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_change_resultset_modify"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_manageapproverlist")) {
            strSQl.Append("sys_manageapproverlist=NULL,");
        } else {
            strSQl.Append("sys_manageapproverlist=@sys_manageapproverlist,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_manageapproverlist";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_manageapproverlist"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        if (drFrmGrp.IsNull("sys_analgroupaccesssite")) {
            strSQl.Append("sys_analgroupaccesssite=NULL,");
        } else {
            strSQl.Append("sys_analgroupaccesssite=@sys_analgroupaccesssite,");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_analgroupaccesssite";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_analgroupaccesssite"].ToString();
            objCmd.Parameters.Add(objParam);
        }
        // As the last SET item, both branches leave out the trailing comma; adding a column after
        // this one means adding a comma here.
        if (drFrmGrp.IsNull("sys_comment_grouppriv")) {
            strSQl.Append("sys_comment_grouppriv=NULL");
        } else {
            strSQl.Append("sys_comment_grouppriv=@sys_comment_grouppriv");
            objParam = new System.Data.SqlClient.SqlParameter();
            objParam.ParameterName = "@sys_comment_grouppriv";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = drFrmGrp["sys_comment_grouppriv"].ToString();
            objCmd.Parameters.Add(objParam);
        }

        // The leading space separates WHERE from the last SET item, which has no trailing
        // whitespace on this path.
        strSQl.Append(" WHERE sys_username=@sys_username");
        objParam = new System.Data.SqlClient.SqlParameter();

        objParam.ParameterName = "@sys_username";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strToUser;
        objCmd.Parameters.Add(objParam);
        // Assigned only after all the conditional parts are built, since the text depends on which
        // group values were null.
        objCmd.CommandText = strSQl.ToString();

        // Returns RunSqlCmd's bool result unchanged; ProcessCopySetting does not check it, and the
        // page reports "Updated." either way.
        return LayUtilDA.RunSqlCmd(objCmd);
    }
}
