/*
 * Lets an administrator copy one user's request classes, skills, groups, sites and user-row
 * settings onto other users picked in a grid. Page_Load keeps the source user name from the query
 * string in view state. InitGrid then builds five checkbox template columns and binds every user
 * except the source. Each checkbox posts back when it changes, and its handler records the row's
 * user name in a view-state Hashtable kept for that column. The save button walks the user list
 * again and, for each name marked "true" in a table, makes the matching remove-and-copy data calls
 * or rewrites the target's settings with one parameterised UPDATE.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;
using System.Data;
using System.Xml.Schema;
using Infragistics.Web.UI.GridControls;
public partial class UGAnalCpySetting : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check is called before any other work on every request, first load and
        // postback alike, so it also comes before the save handler.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Reading the query string only on the first load means postbacks keep using the name
        // already held in view state, even if the query string differs.
        if (!IsPostBack)
        {
            // Every later method reads the source user from this view-state entry, including the
            // save steps and the grid binding, so it must be set before InitGrid runs on the first
            // load.
            ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");
            // With no user name there is nothing to copy from, so the response is ended before the
            // grid is built or bound.
            if (ViewState["sys_username"].ToString() == "")
            {
                Response.End();
                return;
            }
            // The name comes straight from the query string, so it is HTML-encoded before being
            // written into the label text.
            lbTTL.Text = "Copy '" + Server.HtmlEncode(ViewState["sys_username"].ToString()) + "' Settings To";
            // Columns 0 and 1 are read here before InitGrid runs on the first load, so they must
            // already be declared with the grid rather than be among the checkbox columns added
            // later.
            dgUser.Columns[0].CssClass = "GridTextLeft";
            dgUser.Columns[1].CssClass = "GridTextLeft";
        }
        // InitGrid runs on every request, postbacks included, so the checkbox columns and their
        // CheckedChanged handlers are created again before checkbox events or the save click are
        // handled.
        InitGrid();
    }
    /// <summary>
    /// Rebuilds the checkbox columns, binds the grid to every user except the source, then
    /// reapplies the font settings to the form. CreateUserColumns has to run before DataBind so the
    /// template columns exist when the rows are instantiated.
    /// </summary>
    public void  InitGrid(){
    

        CreateUserColumns();
        // Each Process method makes this same call again at save time, so the rows shown and the
        // rows acted on come from separate queries.
        dgUser.DataSource =  UserDA.GetUsersWithoutMe(ViewState["sys_username"].ToString());

        // Binding instantiates a CheckTemplate cell for every row in each checkbox column, and it
        // raises InitializeRow for each row.
        dgUser.DataBind();
        // The font call comes after binding so that it also reaches the controls that DataBind has
        // just created.
        LayUtil.SetFont(this.form1, this.Application);
    }
    


    /// <summary>
    /// The row handler is attached in OnInit so it is already in place when Page_Load binds the
    /// grid.
    /// </summary>
    protected override void  OnInit(EventArgs e)
    {

            base.OnInit(e);
            dgUser.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
 
    }
    /// <summary>
    /// Runs once for each initialised row and reapplies the font settings to the whole form each
    /// time. It is the same call that InitGrid makes after binding.
    /// </summary>
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
            LayUtil.SetFont(this.form1, this.Application);
    }
    /// <summary>
    /// Adds the five checkbox columns in a fixed order. Each key here must match one of the strType
    /// cases in CheckTemplate.CheckBtn_CheckedChanged; a key that matches none would record its
    /// checks in the request-class table. The header text is built from application-level terms, so
    /// the captions follow those settings while the keys stay fixed.
    /// </summary>
    private void CreateUserColumns()
    {
        // The key "reqclass" ties this column to the htReqClass table and so to
        // ProcessCopyReqClass at save time.
        AddColumn(Application["appuserterm"] + " " + Application["apprequestterm"].ToString() + " Classes", "reqclass");
        AddColumn(Application["appuserterm"] + " Skills", "userskills");
        AddColumn(Application["appuserterm"] + " Groups", "usergroup");
        AddColumn(Application["appuserterm"] + " " + Application["appsiteterm"] + "s", "usersite");
        AddColumn(Application["appuserterm"] + " Settings", "usersetting");
    }
    /// <summary>
    /// Looks up the column by key and creates it only when the grid has no column with that key, so
    /// repeated calls on postback add no duplicate columns. When the column already exists, its
    /// header text is left as it is.
    /// </summary>
    private void AddColumn(string strText, string strType)
    {
        // The cast expects any column found under this key to be a TemplateDataField.
        TemplateDataField field = (TemplateDataField)dgUser.Columns[strType];
        if (field == null)
        {
            // A new column gets the key as its Key and the caption as its header. The key is what
            // the lookup here and the template's strType use, so it must stay stable.
            TemplateDataField newField = new TemplateDataField();
            newField.Key = strType;
            newField.Header.Text = strText;
            dgUser.Columns.Add(newField);
        }
        // The lookup is repeated after the add so one path sets the template for a new column and
        // for an existing one alike. A fresh CheckTemplate carrying the key is attached on every
        // call.
        field = (TemplateDataField)dgUser.Columns[strType];
        field.ItemTemplate = new CheckTemplate(strType, this);
    }
    /// <summary>
    /// Joins the two values with a single space. DBNull becomes an empty string through ToString,
    /// so forename "A" with a null surname gives "A " with a trailing space, while a null reference
    /// throws.
    /// </summary>
    public string GetUserFullName(Object objFore,Object objSur){

            return objFore.ToString()+" "+ objSur.ToString();
    }
    /// <summary>
    /// Runs the five copy steps in a fixed order, each reading its own view-state table; a step
    /// with no checked users returns without any data call. The message is set after all five
    /// return, whether or not any user was checked, and an exception in one step stops the steps
    /// after it.
    /// </summary>
    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ProcessCopyReqClass();
        ProcessCopySkills();
        ProcessCopyGroups();
        ProcessCopySites();
        ProcessCopySetting();
        lbMsg.Text = "Updated.";
    }
    /// <summary>
    /// Copies the source user's request classes to each checked user. It returns early when the
    /// table was never created, because no checkbox in that column changed, or when it is empty,
    /// because every check was later cleared. Only names found both in the fresh user list and in
    /// the table with value "true" are processed. For example, table {"u2": "true"} with users u1
    /// and u2 gives one removal and one copy, both for u2.
    /// </summary>
    private void ProcessCopyReqClass()
    {
        string viewStateName = "htReqClass";
        if (ViewState[viewStateName] == null)
        {
            return;
        }

        // The table holds user names as keys and the string "true" as values. CheckTemplate writes
        // it and removes a key when its box is cleared.
        System.Collections.Hashtable ht = (System.Collections.Hashtable)ViewState[viewStateName];
        if (ht.Count <= 0)
        {
            return;
        }
        //Get user without me
        DataSet dsUser = UserDA.GetUsersWithoutMe(ViewState["sys_username"].ToString());
        // With no other users listed, checked names in the table are ignored, since only listed
        // users are acted on.
        if (dsUser != null && dsUser.Tables.Count > 0
            && dsUser.Tables[0].Rows.Count > 0)
        {
            string sys_username;
            foreach (DataRow drUser in dsUser.Tables[0].Rows)
            {
                sys_username = drUser["sys_username"].ToString();
                if (sys_username != "")
                {
                    // For each target the removal call comes first and takes only the target. The
                    // copy call then takes the source name first and the target second.
                    if (ht[sys_username] != null && ht[sys_username].ToString() == "true")
                    {
                        //remove all request classes
                        UserDA.RmvAllReqClassFrmUser(sys_username);
                        //copy
                        UserDA.CpyReqClassFrmUser(ViewState["sys_username"].ToString(), sys_username);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same flow as ProcessCopyReqClass, but it reads the htSkill table, which CheckTemplate fills
    /// from the "userskills" column, and calls the skill removal and copy pair.
    /// </summary>
    private void ProcessCopySkills()
    {
        string viewStateName = "htSkill";
        if (ViewState[viewStateName] == null)
        {
            return;
        }

        System.Collections.Hashtable ht = (System.Collections.Hashtable)ViewState[viewStateName];
        if (ht.Count <= 0)
        {
            return;
        }
        //Get user without me
        DataSet dsUser = UserDA.GetUsersWithoutMe(ViewState["sys_username"].ToString());
        if (dsUser != null && dsUser.Tables.Count > 0
            && dsUser.Tables[0].Rows.Count > 0)
        {
            string sys_username;
            foreach (DataRow drUser in dsUser.Tables[0].Rows)
            {
                sys_username = drUser["sys_username"].ToString();
                if (sys_username != "")
                {
                    // A name missing from the table makes the Hashtable indexer return null rather
                    // than throw, so users never checked in this column fall through without any
                    // call.
                    if (ht[sys_username] != null && ht[sys_username].ToString() == "true")
                    {
                        //remove all skills
                        UserDA.RmvAllSkillFrmUser(sys_username);
                        //copy
                        UserDA.CpySkillFrmUser(ViewState["sys_username"].ToString(), sys_username);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same flow as ProcessCopyReqClass, but it reads htGroup, filled from the "usergroup" column,
    /// and calls the group removal and copy pair.
    /// </summary>
    private void ProcessCopyGroups()
    {
        string viewStateName = "htGroup";
        if (ViewState[viewStateName] == null)
        {
            return;
        }

        System.Collections.Hashtable ht = (System.Collections.Hashtable)ViewState[viewStateName];
        if (ht.Count <= 0)
        {
            return;
        }
        //Get user without me
        DataSet dsUser = UserDA.GetUsersWithoutMe(ViewState["sys_username"].ToString());
        if (dsUser != null && dsUser.Tables.Count > 0
            && dsUser.Tables[0].Rows.Count > 0)
        {
            string sys_username;
            foreach (DataRow drUser in dsUser.Tables[0].Rows)
            {
                sys_username = drUser["sys_username"].ToString();
                // Empty user names are skipped before the lookup, so a row whose sys_username is
                // blank or DBNull never reaches the data calls.
                if (sys_username != "")
                {
                    if (ht[sys_username] != null && ht[sys_username].ToString() == "true")
                    {
                        //remove all groups
                        UserDA.RmvAllGroupFrmUser(sys_username);
                        //copy
                        UserDA.CpyGroupFrmUser(ViewState["sys_username"].ToString(), sys_username);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same flow as ProcessCopyReqClass, but it reads htSite, filled from the "usersite" column,
    /// and calls the site removal and copy pair.
    /// </summary>
    private void ProcessCopySites()
    {
        string viewStateName = "htSite";
        if (ViewState[viewStateName] == null)
        {
            return;
        }

        System.Collections.Hashtable ht = (System.Collections.Hashtable)ViewState[viewStateName];
        if (ht.Count <= 0)
        {
            return;
        }
        //Get user without me
        DataSet dsUser = UserDA.GetUsersWithoutMe(ViewState["sys_username"].ToString());
        if (dsUser != null && dsUser.Tables.Count > 0
            && dsUser.Tables[0].Rows.Count > 0)
        {
            string sys_username;
            foreach (DataRow drUser in dsUser.Tables[0].Rows)
            {
                sys_username = drUser["sys_username"].ToString();
                if (sys_username != "")
                {
                    // The source name is read from view state again for each target, so every
                    // target in one save receives a copy from the same source user.
                    if (ht[sys_username] != null && ht[sys_username].ToString() == "true")
                    {
                        //remove all Site
                        UserDA.RmvAllSiteFrmUser(sys_username);
                        //copy
                        UserDA.CpySiteFrmUser(ViewState["sys_username"].ToString(), sys_username);
                    }
                }
            }
        }
    }
  
    /// <summary>
    /// Unlike the other steps, this one reads the source user's row once with GetUserInfo and
    /// passes it to CpySettingFrmUser for each checked target, so every target gets the same column
    /// values. It uses only the first row of the first table.
    /// </summary>
    private void ProcessCopySetting()
    {
        string viewStateName = "htSetting";
        if (ViewState[viewStateName] == null)
        {
            return;
        }

        System.Collections.Hashtable ht = (System.Collections.Hashtable)ViewState[viewStateName];
        if (ht.Count <= 0)
        {
            return;
        }
        //Get user without me
        DataSet dsUser = UserDA.GetUsersWithoutMe(ViewState["sys_username"].ToString());
        // The source row is fetched only after the target list is known to be non-empty, so no
        // lookup is made when there are no other users.
        if (dsUser != null && dsUser.Tables.Count > 0
            && dsUser.Tables[0].Rows.Count > 0)
        {
            //Get infomation form user
            DataSet dsFrmUser = UserDA.GetUserInfo(ViewState["sys_username"].ToString());
            // When the source lookup returns no row, nothing is written, even if users were
            // checked in the settings column.
            if (dsFrmUser != null && dsFrmUser.Tables.Count > 0
                && dsFrmUser.Tables[0].Rows.Count > 0)
            {

                string sys_username;
                foreach (DataRow drUser in dsUser.Tables[0].Rows)
                {
                    sys_username = drUser["sys_username"].ToString();
                    if (sys_username != "")
                    {
                        if (ht[sys_username] != null && ht[sys_username].ToString() == "true")
                        {

                            // The same DataRow is passed for every target, and CpySettingFrmUser
                            // only reads from it.
                            CpySettingFrmUser(dsFrmUser.Tables[0].Rows[0], sys_username);

                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Builds one UPDATE on the [user] table that sets each listed column of strToUser to the value
    /// held in the source row. Every column is handled the same way: a null in the source writes
    /// the literal NULL with no parameter, and any other value is bound to a parameter named after
    /// the column. The finished command is handed to LayUtilDA.RunSqlCmd once, after the WHERE
    /// clause and its parameter are added.
    /// </summary>
    private void CpySettingFrmUser(DataRow drFrmUser,string strToUser)
    {
        //Copy user settings from DataRow
        System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
        // The text stays empty until the whole statement is assembled at the end of the method.
        sqlCmd.CommandText = "";
        sqlCmd.CommandType = CommandType.Text;
        System.Data.SqlClient.SqlParameter parameter;
        System.Text.StringBuilder strSql = new System.Text.StringBuilder();
        strSql.Append("UPDATE [user] SET ");
        // Example for the first two columns: with sys_usergroup null and sys_assign holding 1, the
        // text so far is "UPDATE [user] SET sys_usergroup=NULL,sys_assign=@sys_assign," and only
        // @sys_assign is in the parameter list, with the value "1".
        if (drFrmUser.IsNull("sys_usergroup"))
        {
            strSql.Append("sys_usergroup=NULL,");
        }
        else
        {
            strSql.Append("sys_usergroup=@sys_usergroup,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_usergroup";
            parameter.Direction = ParameterDirection.Input;
            // ToString sends each non-null value as text, which leaves conversion to the column's
            // type to the database.
            parameter.Value = drFrmUser["sys_usergroup"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        // Every column name read here must exist in the source row's table, because DataRow.IsNull
        // throws for a column name it does not know.
        if (drFrmUser.IsNull("sys_assign"))
        {
            strSql.Append("sys_assign=NULL,");
        }
        else
        {
            strSql.Append("sys_assign=@sys_assign,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_assign";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_assign"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_autoassign"))
        {
            strSql.Append("sys_autoassign=NULL,");
        }
        else
        {
            strSql.Append("sys_autoassign=@sys_autoassign,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_autoassign";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_autoassign"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_disabled"))
        {
            strSql.Append("sys_disabled=NULL,");
        }
        else
        {
            strSql.Append("sys_disabled=@sys_disabled,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_disabled";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_disabled"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_reqaccess"))
        {
            strSql.Append("sys_reqaccess=NULL,");
        }
        else
        {
            strSql.Append("sys_reqaccess=@sys_reqaccess,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_reqaccess";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_reqaccess"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_problemaccess"))
        {
            strSql.Append("sys_problemaccess=NULL,");
        }
        else
        {
            strSql.Append("sys_problemaccess=@sys_problemaccess,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_problemaccess";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_problemaccess"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_changeaccess"))
        {
            strSql.Append("sys_changeaccess=NULL,");
        }
        else
        {
            strSql.Append("sys_changeaccess=@sys_changeaccess,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_changeaccess";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_changeaccess"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_reqaccesssite"))
        {
            strSql.Append("sys_reqaccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_reqaccesssite=@sys_reqaccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_reqaccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_reqaccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_statsaccess"))
        {
            strSql.Append("sys_statsaccess=NULL,");
        }
        else
        {
            strSql.Append("sys_statsaccess=@sys_statsaccess,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_statsaccess";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_statsaccess"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_statsgroupaccess"))
        {
            strSql.Append("sys_statsgroupaccess=NULL,");
        }
        else
        {
            strSql.Append("sys_statsgroupaccess=@sys_statsgroupaccess,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_statsgroupaccess";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_statsgroupaccess"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_requestowner"))
        {
            strSql.Append("sys_requestowner=NULL,");
        }
        else
        {
            strSql.Append("sys_requestowner=@sys_requestowner,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_requestowner";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_requestowner"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_requestassign"))
        {
            strSql.Append("sys_requestassign=NULL,");
        }
        else
        {
            strSql.Append("sys_requestassign=@sys_requestassign,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_requestassign";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_requestassign"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_autorefresh"))
        {
            strSql.Append("sys_autorefresh=NULL,");
        }
        else
        {
            strSql.Append("sys_autorefresh=@sys_autorefresh,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_autorefresh";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_autorefresh"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_home"))
        {
            strSql.Append("sys_home=NULL,");
        }
        else
        {
            strSql.Append("sys_home=@sys_home,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_home";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_home"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_comment_delete"))
        {
            strSql.Append("sys_comment_delete=NULL,");
        }
        else
        {
            strSql.Append("sys_comment_delete=@sys_comment_delete,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_comment_delete";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_comment_delete"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_comment_edit"))
        {
            strSql.Append("sys_comment_edit=NULL,");
        }
        else
        {
            strSql.Append("sys_comment_edit=@sys_comment_edit,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_comment_edit";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_comment_edit"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_comment_pubpriv"))
        {
            strSql.Append("sys_comment_pubpriv=NULL,");
        }
        else
        {
            strSql.Append("sys_comment_pubpriv=@sys_comment_pubpriv,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_comment_pubpriv";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_comment_pubpriv"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_status_suspend"))
        {
            strSql.Append("sys_status_suspend=NULL,");
        }
        else
        {
            strSql.Append("sys_status_suspend=@sys_status_suspend,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_status_suspend";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_status_suspend"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_escalate1email"))
        {
            strSql.Append("sys_escalate1email=NULL,");
        }
        else
        {
            strSql.Append("sys_escalate1email=@sys_escalate1email,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_escalate1email";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_escalate1email"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_escalate2email"))
        {
            strSql.Append("sys_escalate2email=NULL,");
        }
        else
        {
            strSql.Append("sys_escalate2email=@sys_escalate2email,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_escalate2email";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_escalate2email"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_escalate3email"))
        {
            strSql.Append("sys_escalate3email=NULL,");
        }
        else
        {
            strSql.Append("sys_escalate3email=@sys_escalate3email,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_escalate3email";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_escalate3email"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_resolveemail"))
        {
            strSql.Append("sys_resolveemail=NULL,");
        }
        else
        {
            strSql.Append("sys_resolveemail=@sys_resolveemail,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_resolveemail";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_resolveemail"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_updatesplash"))
        {
            strSql.Append("sys_updatesplash=NULL,");
        }
        else
        {
            strSql.Append("sys_updatesplash=@sys_updatesplash,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_updatesplash";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_updatesplash"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_autologin"))
        {
            strSql.Append("sys_autologin=NULL,");
        }
        else
        {
            strSql.Append("sys_autologin=@sys_autologin,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_autologin";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_autologin"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_ntlmlogin"))
        {
            strSql.Append("sys_ntlmlogin=NULL,");
        }
        else
        {
            strSql.Append("sys_ntlmlogin=@sys_ntlmlogin,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_ntlmlogin";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_ntlmlogin"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        // The blocks do not depend on one another. One can be added, removed or moved anywhere
        // above sys_color, as long as it keeps its trailing comma and adds a parameter whose name
        // matches its placeholder.
        if (drFrmUser.IsNull("sys_request_resultset_modify"))
        {
            strSql.Append("sys_request_resultset_modify=NULL,");
        }
        else
        {
            strSql.Append("sys_request_resultset_modify=@sys_request_resultset_modify,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_request_resultset_modify";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_request_resultset_modify"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_action_resultset_modify"))
        {
            strSql.Append("sys_action_resultset_modify=NULL,");
        }
        else
        {
            strSql.Append("sys_action_resultset_modify=@sys_action_resultset_modify,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_action_resultset_modify";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_action_resultset_modify"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_survey_resultset_modify"))
        {
            strSql.Append("sys_survey_resultset_modify=NULL,");
        }
        else
        {
            strSql.Append("sys_survey_resultset_modify=@sys_survey_resultset_modify,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_survey_resultset_modify";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_survey_resultset_modify"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_selectenduser_resultset_modify"))
        {
            strSql.Append("sys_selectenduser_resultset_modify=NULL,");
        }
        else
        {
            strSql.Append("sys_selectenduser_resultset_modify=@sys_selectenduser_resultset_modify,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_selectenduser_resultset_modify";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_selectenduser_resultset_modify"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_selectuser_filteranalgroup"))
        {
            strSql.Append("sys_selectuser_filteranalgroup=NULL,");
        }
        else
        {
            strSql.Append("sys_selectuser_filteranalgroup=@sys_selectuser_filteranalgroup,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_selectuser_filteranalgroup";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_selectuser_filteranalgroup"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_userallowstats"))
        {
            strSql.Append("sys_userallowstats=NULL,");
        }
        else
        {
            strSql.Append("sys_userallowstats=@sys_userallowstats,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_userallowstats";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_userallowstats"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_userallowmonitor"))
        {
            strSql.Append("sys_userallowmonitor=NULL,");
        }
        else
        {
            strSql.Append("sys_userallowmonitor=@sys_userallowmonitor,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_userallowmonitor";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_userallowmonitor"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_userallowreport"))
        {
            strSql.Append("sys_userallowreport=NULL,");
        }
        else
        {
            strSql.Append("sys_userallowreport=@sys_userallowreport,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_userallowreport";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_userallowreport"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_assetaccesssite"))
        {
            strSql.Append("sys_assetaccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_assetaccesssite=@sys_assetaccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_assetaccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_assetaccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_statsaccesssite"))
        {
            strSql.Append("sys_statsaccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_statsaccesssite=@sys_statsaccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_statsaccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_statsaccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_euseraccesssite"))
        {
            strSql.Append("sys_euseraccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_euseraccesssite=@sys_euseraccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_euseraccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_euseraccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_priorityaccesssite"))
        {
            strSql.Append("sys_priorityaccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_priorityaccesssite=@sys_priorityaccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_priorityaccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_priorityaccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_whiteboardaccesssite"))
        {
            strSql.Append("sys_whiteboardaccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_whiteboardaccesssite=@sys_whiteboardaccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_whiteboardaccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_whiteboardaccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        // Each parameter name is used only once in the statement, so a column must not appear
        // twice; a repeated block would give the command two parameters with the same name.
        if (drFrmUser.IsNull("sys_requestsover"))
        {
            strSql.Append("sys_requestsover=NULL,");
        }
        else
        {
            strSql.Append("sys_requestsover=@sys_requestsover,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_requestsover";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_requestsover"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_requestsovernotifygroup"))
        {
            strSql.Append("sys_requestsovernotifygroup=NULL,");
        }
        else
        {
            strSql.Append("sys_requestsovernotifygroup=@sys_requestsovernotifygroup,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_requestsovernotifygroup";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_requestsovernotifygroup"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_requestsclosedatechange"))
        {
            strSql.Append("sys_requestsclosedatechange=NULL,");
        }
        else
        {
            strSql.Append("sys_requestsclosedatechange=@sys_requestsclosedatechange,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_requestsclosedatechange";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_requestsclosedatechange"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_requestsovernotifyfreq"))
        {
            strSql.Append("sys_requestsovernotifyfreq=NULL,");
        }
        else
        {
            strSql.Append("sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_requestsovernotifyfreq";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_requestsovernotifyfreq"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_crosssiteassignto"))
        {
            strSql.Append("sys_crosssiteassignto=NULL,");
        }
        else
        {
            strSql.Append("sys_crosssiteassignto=@sys_crosssiteassignto,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_crosssiteassignto";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_crosssiteassignto"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_emailaccesssite"))
        {
            strSql.Append("sys_emailaccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_emailaccesssite=@sys_emailaccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_emailaccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_emailaccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_requestclassrestrict"))
        {
            strSql.Append("sys_requestclassrestrict=NULL,");
        }
        else
        {
            strSql.Append("sys_requestclassrestrict=@sys_requestclassrestrict,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_requestclassrestrict";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_requestclassrestrict"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_userallowrecurtask"))
        {
            strSql.Append("sys_userallowrecurtask=NULL,");
        }
        else
        {
            strSql.Append("sys_userallowrecurtask=@sys_userallowrecurtask,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_userallowrecurtask";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_userallowrecurtask"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_problemassign"))
        {
            strSql.Append("sys_problemassign=NULL,");
        }
        else
        {
            strSql.Append("sys_problemassign=@sys_problemassign,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_problemassign";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_problemassign"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_problem_resultset_modify"))
        {
            strSql.Append("sys_problem_resultset_modify=NULL,");
        }
        else
        {
            strSql.Append("sys_problem_resultset_modify=@sys_problem_resultset_modify,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_problem_resultset_modify";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_problem_resultset_modify"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_setchgapprovalstatus"))
        {
            strSql.Append("sys_setchgapprovalstatus=NULL,");
        }
        else
        {
            strSql.Append("sys_setchgapprovalstatus=@sys_setchgapprovalstatus,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_setchgapprovalstatus";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_setchgapprovalstatus"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_usecalendar"))
        {
            strSql.Append("sys_usecalendar=NULL,");
        }
        else
        {
            strSql.Append("sys_usecalendar=@sys_usecalendar,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_usecalendar";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_usecalendar"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_changeassign"))
        {
            strSql.Append("sys_changeassign=NULL,");
        }
        else
        {
            strSql.Append("sys_changeassign=@sys_changeassign,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_changeassign";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_changeassign"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_change_resultset_modify"))
        {
            strSql.Append("sys_change_resultset_modify=NULL,");
        }
        else
        {
            strSql.Append("sys_change_resultset_modify=@sys_change_resultset_modify,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_change_resultset_modify";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_change_resultset_modify"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_manageapproverlist"))
        {
            strSql.Append("sys_manageapproverlist=NULL,");
        }
        else
        {
            strSql.Append("sys_manageapproverlist=@sys_manageapproverlist,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_manageapproverlist";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_manageapproverlist"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_analgroupaccesssite"))
        {
            strSql.Append("sys_analgroupaccesssite=NULL,");
        }
        else
        {
            strSql.Append("sys_analgroupaccesssite=@sys_analgroupaccesssite,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_analgroupaccesssite";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_analgroupaccesssite"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        if (drFrmUser.IsNull("sys_comment_grouppriv"))
        {
            strSql.Append("sys_comment_grouppriv=NULL,");
        }
        else
        {
            strSql.Append("sys_comment_grouppriv=@sys_comment_grouppriv,");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_comment_grouppriv";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_comment_grouppriv"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }
        // sys_color is the last assignment and the only one without a trailing comma, which keeps
        // the SET list valid before the WHERE clause. A column added after it must move the comma
        // with it.
        if (drFrmUser.IsNull("sys_color"))
        {
            strSql.Append("sys_color=NULL");
        }
        else
        {
            strSql.Append("sys_color=@sys_color");
            parameter = new System.Data.SqlClient.SqlParameter();
            parameter.ParameterName = "@sys_color";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = drFrmUser["sys_color"].ToString();
            sqlCmd.Parameters.Add(parameter);
        }

        // The WHERE clause limits the update to the target user. The target name is bound as a
        // parameter, like the copied values.
        strSql.Append(" WHERE sys_username=@sys_username");

        parameter = new System.Data.SqlClient.SqlParameter();
        parameter.ParameterName = "@sys_username";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strToUser;
        sqlCmd.Parameters.Add(parameter);
        //Executer
        sqlCmd.CommandText = strSql.ToString();
        // The command is built here without a connection and passed whole to LayUtilDA.RunSqlCmd,
        // once for each target user.
        LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Item template that puts one auto-postback checkbox in each cell of a checkbox column. Its
    /// handler records which users are checked in that column in the parent page's view state.
    /// AddColumn creates one instance per column, carrying the column key in strType.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        /// <summary>
        /// Held so the handler can read and write the page's view state, where the save steps later
        /// find the tables.
        /// </summary>
        private UGAnalCpySetting ParentPage;
        /// <summary>
        /// The column key. It sets both the checkbox ID suffix and which view-state table the
        /// handler updates.
        /// </summary>
        private string strType = "";

        public CheckTemplate(string type, UGAnalCpySetting page)
        {
            strType = type;
            ParentPage = page;
        }

        /// <summary>
        /// Called for each row's cell. The cast expects the data item to be a DataRowView, which
        /// holds while the grid is bound to the DataSet from GetUsersWithoutMe.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            DataRowView drv = (DataRowView)((TemplateContainer)container).DataItem;
            // The sys_username column of the bound row must be present, because it names both the
            // checkbox and the table key.
            string sys_username = drv["sys_username"].ToString();

            CheckBox ckBox = new CheckBox();
            // Each new checkbox starts unchecked. The marks that count at save time are the ones
            // kept in the view-state tables, not this initial state.
            ckBox.Checked = false;
            // The ID joins user name and column key so the checkboxes of one row get different IDs
            // in different columns; user u2 in the site column gets "u2usersite".
            ckBox.ID = sys_username + strType;
            // AutoPostBack makes each click post back at once, so CheckedChanged updates view
            // state before the save button is pressed.
            ckBox.AutoPostBack = true;
            // The user name travels in an attribute so the handler can get it back without
            // splitting the ID.
            ckBox.Attributes.Add("User", sys_username);
            ckBox.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            // The handler is attached each time the cell is built, which works together with
            // InitGrid running on every request so that change events can still be raised on
            // postback.
            container.Controls.Add(ckBox);

        }
        /// <summary>
        /// Maps the column key to its view-state table, then adds or removes the row's user in that
        /// table. For example, checking the "usersite" box of u2 stores "true" under u2 in htSite,
        /// and clearing it removes u2, so ProcessCopySites then skips that user.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ck = (CheckBox)sender;
            // The attribute set in InstantiateIn is the only source of the user name here.
            string sys_username = ck.Attributes["User"].ToString();

            // The starting value is the fallback for any key not listed below.
            string viewStateName = "htReqClass";
            if (strType == "reqclass")
            {
                viewStateName = "htReqClass";
            }
            else if (strType == "userskills")
            {
                viewStateName = "htSkill";
            }
            else if (strType == "usergroup")
            {
                viewStateName = "htGroup";
            }
            else if (strType == "usersite")
            {
                viewStateName = "htSite";
            }
            else if (strType == "usersetting")
            {
                viewStateName = "htSetting";
            }

            // A table is created only on the first change in a column, which is why the Process
            // methods treat a missing table as nothing to do.
            System.Collections.Hashtable ht = null;
            if (ParentPage.ViewState[viewStateName] == null)
            {
                ht = new System.Collections.Hashtable();
            }
            else
            {
                ht = (System.Collections.Hashtable)ParentPage.ViewState[viewStateName];
            }
            // The box's current state decides the entry, so repeated checking and clearing of the
            // same box ends with the state of the last change.
            if (ck.Checked)
            {
                // The value is the string "true", exactly what the Process methods compare
                // against. A bool would not match, since true.ToString() gives "True".
                ht[sys_username] = "true";
            }
            else
            {
                // Clearing a box whose user is not in the table leaves the table unchanged.
                if (ht.Contains(sys_username))
                {
                    ht.Remove(sys_username);
                }
            }
            // The table is written back on every change so that a newly created table is stored.
            // Its keys and values are strings, so the Hashtable can be serialised into view state
            // with the page.
            ParentPage.ViewState[viewStateName] = ht;

        }
    }
    
}
