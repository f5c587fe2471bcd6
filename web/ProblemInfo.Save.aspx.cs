/*
 * Saves the problem form of the ProblemInfo page and then sends the user on to another page. A
 * button handler calls SaveProblemData, which runs CheckInput, then SaveData, which either inserts
 * a new row or runs the UPDATE that GetUpdCmd builds from the xmlForm field list, and then
 * rewrites the linked IT services, assets and request links. ProcessUpdProblem comes next and
 * writes audit rows, sends assignment emails and copies mail attachments; the handler then
 * redirects to a URL kept in ViewState. The methods share page state: ViewState["sys_problem_id"]
 * (empty for a new record until ProcessUpdProblem fills it), strNewProblemId, HistFlag, and the
 * htCols, htCtrl and listSus collections. LoadDefEscTime fills the due-date pickers with default
 * times when the priority allows editing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Builds the parameterized UPDATE for the current problem row but does not run it. The SET
    /// clause gets one item per writable form field, an optional priority column, and recomputed
    /// due times when the priority changed to one that does not allow editing. Each node gives the
    /// column name through its InnerText and the parameter name through its element name, so both
    /// must be valid in SQL. SaveData runs the returned command.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand objCmd = new SqlCommand();
        objCmd.CommandText = "";
        objCmd.CommandType = CommandType.Text;
        SqlParameter objParam;
        string strSQL;

        // bFirst puts a comma between the SET items of the field loop. bChangeRequestFirst lets
        // only the first node naming sys_requesttype_id through, so that column cannot appear
        // twice in the SET clause.
        bool bFirst = true;
        bool bChangeRequestFirst = true;
        strSQL = "UPDATE [problem] SET ";
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The id is the WHERE key, and IT services and assets are saved by SaveItService and
            // SaveAssets, so none of these three is set here.
            if (node.InnerText == "sys_problem_id")
                continue;
            if (node.InnerText == "sys_itservice")
                continue;
            if (node.InnerText == "sys_assetsaffected")
                continue;
            // Only columns that have an entry in htCols are written. htCols also supplies the type
            // name used below to decide whether a value is parsed as a date.
            if (htCols[node.InnerText] == null)
                continue;
            if (node.InnerText == "sys_requesttype_id")
            {
                if (!bChangeRequestFirst)
                    continue;
                bChangeRequestFirst = false;
            }

            string strValue = GetUserInput(node);
            // Time spent is entered as a time and stored as minutes via RequestDA.Time2Mins. An
            // empty value stays empty, so it becomes NULL below.
            if (node.InnerText == "sys_problem_timespent")
            {
                if (strValue != "")
                {
                    strValue = RequestDA.Time2Mins(strValue);
                }
            }
            // Only element names that start with sys_field or field (case-sensitive) become SET
            // items. Other nodes pass the checks above but write nothing. For example, a node
            // <field3>sys_title</field3> with a non-empty input adds [sys_title]=@field3 and a
            // parameter @field3.
            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field") || (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                    strSQL += ",";
                bFirst = false;

                // An empty input clears the column to NULL instead of storing an empty string.
                if (strValue == "")
                {
                    strSQL += "[" + node.InnerText + "]=NULL";
                }
                else
                {
                    strSQL += "[" + node.InnerText + "]=@" + node.Name;
                    objParam = new SqlParameter();
                    objParam.ParameterName = "@" + node.Name;
                    objParam.Direction = ParameterDirection.Input;
                    // The two named date columns, and any column typed DateTime in htCols, are
                    // parsed to DateTime, and DateTime.MinValue is stored as DBNull. Every other
                    // value passes through LayUtil.RplTm with the Application state first.
                    if (node.InnerText == "sys_problemdate" || node.InnerText == "sys_problem_closedate" || htCols[node.InnerText].ToString() == "DateTime")
                    {
                        DateTime tmpDate = DateTime.Parse(strValue);
                        if (tmpDate > DateTime.MinValue)
                            objParam.Value = tmpDate;
                        else
                            objParam.Value = DBNull.Value;
                    }
                    else
                    {
                        objParam.Value = LayUtil.RplTm(Application, strValue);
                    }
                    objCmd.Parameters.Add(objParam);
                }
            }
        }

        //process priority section and update timers
        bool bAllowEdit = false;
        // When the form has a sys_priority control, its value is read here only to drive the timer
        // logic. This block writes [sys_priority] only in the else branch, using the request
        // type's default priority or, if there is no request type, the application default.
        string strTmpPriority = "";
        if (htCtrl["sys_priority"] != null)
        {
            strTmpPriority = GetUserInputDD("sys_priority");
        }
        else
        {
            if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
            {
                strTmpPriority = Application["appdefaultpriority"].ToString();
            }
            else
            {
                // Takes sys_priority_id from the selected request type. If the lookup returns no
                // row, strTmpPriority stays empty and the column is set to NULL.
                DataSet dsT = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
                if (dsT != null && dsT.Tables.Count > 0 && dsT.Tables[0].Rows.Count > 0)
                {
                    strTmpPriority = dsT.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
            if (strTmpPriority == "")
            {
                strSQL += ", [sys_priority]=NULL";
            }
            else
            {
                strSQL += ", [sys_priority]=@sys_priority";
                objParam = new SqlParameter();
                objParam.ParameterName = "@sys_priority";
                objParam.Direction = ParameterDirection.Input;
                objParam.Value = strTmpPriority;
                objCmd.Parameters.Add(objParam);
            }
        }
        // ds keeps the priority row for the hours read below. It stays null when no priority is
        // known, which leaves every hour at zero.
        DataSet ds = null;
        if (strTmpPriority != "")
        {
            ds = LibPriorityDA.GetPriorityInfo(strTmpPriority);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                // With sys_allowedit "1", this method leaves the timer columns untouched.
                // LoadDefEscTime fills the date pickers only in that same case.
                if (dr["sys_allowedit"].ToString() == "1")
                    bAllowEdit = true;
            }
        }
        string origPriority = GetValue("sys_priority");
        // Timers are recomputed only when the chosen priority differs from the stored one and does
        // not allow editing. If the priority is unchanged, the stored due times stay as they are
        // even when the start date moved.
        if (!bAllowEdit && origPriority != strTmpPriority)
        {
            double dblResTime = 0;
            double dblEsc1 = 0;
            double dblEsc2 = 0;
            double dblEsc3 = 0;
            double dblRespond = 0;

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                // An empty or non-numeric hour value stays 0. Below, 0 means no timer, and the
                // matching column is set to NULL.
                if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString()))
                    dblResTime = Double.Parse(dr["sys_resolvehours"].ToString());
                if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString()))
                    dblEsc1 = Double.Parse(dr["sys_escalate1hours"].ToString());
                if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString()))
                    dblEsc2 = Double.Parse(dr["sys_escalate2hours"].ToString());
                if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString()))
                    dblEsc3 = Double.Parse(dr["sys_escalate3hours"].ToString());
                if (LayUtil.IsNumeric(dr["sys_respondhours"].ToString()))
                    dblRespond = Double.Parse(dr["sys_respondhours"].ToString());
            }

            string strStart = GetUserInputDate("sys_problemdate");
            string strSiteID = GetUserInputText("sys_siteid");

            // If every hour is zero, or no start date was entered, all five timer columns are
            // cleared in the else branches.
            if (dblResTime != 0 || dblEsc1 != 0 || dblEsc2 != 0 || dblEsc3 != 0 || dblRespond != 0)
            {
                if (strStart != "")
                {
                    string strOStart = GetValue("sys_problemdate");
                    DateTime dtNewStart = DateTime.Parse(strStart);
                    DateTime dtOldStart = DateTime.Parse(strOStart);

                    // LoadSus runs again only when the site or start date changed, and it runs
                    // before the duration calls that read listSus. Otherwise the listSus the page
                    // already holds is used.
                    if (strSiteID != GetValue("sys_siteid") || DateTime.Compare(dtNewStart, dtOldStart) != 0)
                        LoadSus("", GetValue("sys_problem_id"), strSiteID, strStart);
                    if (dblResTime != 0)
                    {
                        // Hours become whole minutes: 1.5 hours gives new TimeSpan(0, 90, 0). The
                        // cast truncates, so 0.01 hours (0.6 minutes) gives zero minutes.
                        // GetDurationTime returns a date string measured from strStart; an empty
                        // result stores NULL.
                        TimeSpan ts = new TimeSpan(0, (int)(dblResTime * 60), 0);
                        string strEndTime = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEndTime != "")
                        {
                            strSQL += ", [sys_resolve]=@sys_resolve";
                            objParam = new SqlParameter();
                            objParam.ParameterName = "@sys_resolve";
                            objParam.Direction = ParameterDirection.Input;
                            objParam.Value = DateTime.Parse(strEndTime);
                            objCmd.Parameters.Add(objParam);
                        }
                        else
                            strSQL += ", [sys_resolve]=NULL";
                    }
                    else
                        strSQL += ", [sys_resolve]=NULL";
                    // Escalation levels 1 to 3 and the respond time follow the resolve pattern.
                    // Each is measured from the same start date with its own hours, and each adds
                    // either a parameter or NULL.
                    if (dblEsc1 != 0)
                    {

                        TimeSpan ts = new TimeSpan(0, (int)(dblEsc1 * 60), 0);

                        string strEscStart = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEscStart != "")
                        {
                            strSQL += ", [sys_escalate1]=@sys_escalate1";
                            objParam = new SqlParameter();
                            objParam.ParameterName = "@sys_escalate1";
                            objParam.Direction = ParameterDirection.Input;
                            objParam.Value = DateTime.Parse(strEscStart);
                            objCmd.Parameters.Add(objParam);
                        }
                        else
                            strSQL += ", [sys_escalate1]=NULL";
                    }
                    else
                        strSQL += ", [sys_escalate1]=NULL";
                    if (dblEsc2 != 0)
                    {

                        TimeSpan ts = new TimeSpan(0, (int)(dblEsc2 * 60), 0);

                        string strEscStart = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEscStart != "")
                        {
                            strSQL += ", [sys_escalate2]=@sys_escalate2";
                            objParam = new SqlParameter();
                            objParam.ParameterName = "@sys_escalate2";
                            objParam.Direction = ParameterDirection.Input;
                            objParam.Value = DateTime.Parse(strEscStart);
                            objCmd.Parameters.Add(objParam);
                        }
                        else
                            strSQL += ", [sys_escalate2]=NULL";
                    }
                    else
                        strSQL += ", [sys_escalate2]=NULL";

                    if (dblEsc3 != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblEsc3 * 60), 0);
                        string strEscStart = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEscStart != "")
                        {
                            strSQL += ", [sys_escalate3]=@sys_escalate3";
                            objParam = new SqlParameter();
                            objParam.ParameterName = "@sys_escalate3";
                            objParam.Direction = ParameterDirection.Input;
                            objParam.Value = DateTime.Parse(strEscStart);
                            objCmd.Parameters.Add(objParam);
                        }
                        else
                            strSQL += ", [sys_escalate3]=NULL";
                    }
                    else
                        strSQL += ", [sys_escalate3]=NULL";

                    if (dblRespond != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblRespond * 60), 0);
                        string strEscStart = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEscStart != "")
                        {
                            strSQL += ", [sys_respond]=@sys_respond";
                            objParam = new SqlParameter();
                            objParam.ParameterName = "@sys_respond";
                            objParam.Direction = ParameterDirection.Input;
                            objParam.Value = DateTime.Parse(strEscStart);
                            objCmd.Parameters.Add(objParam);
                        }
                        else
                            strSQL += ", [sys_respond]=NULL";
                    }
                    else
                        strSQL += ", [sys_respond]=NULL";
                }
                else
                {
                    strSQL += ", [sys_resolve]=NULL";
                    strSQL += ", [sys_escalate1]=NULL";
                    strSQL += ", [sys_escalate2]=NULL";
                    strSQL += ", [sys_escalate3]=NULL";
                    strSQL += ", [sys_respond]=NULL";
                }
            }
            else
            {
                strSQL += ", [sys_resolve]=NULL";
                strSQL += ", [sys_escalate1]=NULL";
                strSQL += ", [sys_escalate2]=NULL";
                strSQL += ", [sys_escalate3]=NULL";
                strSQL += ", [sys_respond]=NULL";
            }
        }
        // The key comes from ViewState, so this command can only target a record that already has
        // an id; SaveData calls it only in that case.
        strSQL += " WHERE [sys_problem_id]=@sys_problem_id";
        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_problem_id";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = this.ViewState["sys_problem_id"].ToString();
        objCmd.Parameters.Add(objParam);
        objCmd.CommandText = strSQL;

        return objCmd;
    }

    // The id of the problem this page has just inserted, as the insert itself returned it.
    string strNewProblemId = "";

    /// <summary>
    /// Writes the main row, then its dependent data. With no id in ViewState it inserts via
    /// GetInsCmd and reads the new identity back through an output parameter; otherwise it runs
    /// GetUpdCmd. HistFlag is set true only when one of these commands ran. Returns false only when
    /// that command failed, after showing a message.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand objCmd;

        bool bIsOK = true;
        // A missing or empty ViewState id means the record is new.
        string strProbleId = "";
        if (this.ViewState["sys_problem_id"] != null)
            strProbleId = this.ViewState["sys_problem_id"].ToString();
        if (strProbleId == "")
        {
            // Guards against a second insert. If any of the 50 newest rows has sys_chk_problemdate
            // equal to the current time in its default string form, hasDuplicate becomes false and
            // no insert happens. So hasDuplicate true means no match was found. If no table comes
            // back, the insert goes ahead.
            string strSQL1 = "Select Top 50 *from [problem] order by sys_problem_id desc";
            DataSet ds = LayUtilDA.GetDSSQL(strSQL1);
            bool hasDuplicate = true;
            if (ds.Tables.Count>0)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    string chk_problemdate = r["sys_chk_problemdate"].ToString();
                    if (chk_problemdate == Convert.ToString(DateTime.Now))
                    {
                        hasDuplicate = false;
                        break;
                    }
                }
            }
            if (hasDuplicate)
            {
                objCmd = GetInsCmd();
                // Appending SET @sys_new_problem_id = SCOPE_IDENTITY() to the same batch returns
                // the identity created in this insert's scope. The output value is read into
                // strNewProblemId after the command runs.
                objCmd.CommandText += "; SET @sys_new_problem_id = SCOPE_IDENTITY()";
                objCmd.Parameters.Add("@sys_new_problem_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                bIsOK = LayUtilDA.RunSqlCmd(objCmd);
                strNewProblemId = Convert.ToString(objCmd.Parameters["@sys_new_problem_id"].Value);
                HistFlag = true;
            }
        }
        else
        {
            objCmd = GetUpdCmd();
            bIsOK = LayUtilDA.RunSqlCmd(objCmd);
            HistFlag = true;
        }
        if (!bIsOK)
        {
            ShowMsg("Failed to Save data.");
            return false;
        }
        // When the duplicate check skipped the insert, nothing else is written and true is
        // returned. SaveProblemData then sees HistFlag false and stops.
        if (!HistFlag)
            return true;

        // These run after the record is written, because for a new record they take the id its
        // insert returned.
        SaveItService();
        SaveAssets();
        // A numeric ViewState newfromreq is passed as the request ids to unlink and then link to
        // this problem. An audit row naming those ids is then written with the current user.
        if (LayUtil.IsNumeric(this.ViewState["newfromreq"].ToString()))
        {
            // An edit keeps its ViewState id; a new record uses the identity returned by the
            // insert.
            string strNewProblemID = strProbleId != "" ? strProbleId : strNewProblemId;
            string strReqIDs = this.ViewState["newfromreq"].ToString();
            RequestDA.DeLinkReq2Problem(strReqIDs, strNewProblemID);
            RequestDA.LinkReq2Problem(strReqIDs, strNewProblemID);
            RequestDA.InsReqAudit(strNewProblemID, System.DateTime.Now, Convert.ToString(Session["User"]), "Link to RequestId: " + strReqIDs, "", "", "");
        }
        return bIsOK;
    }

    /// <summary>
    /// Replaces the problem's IT service list with the items in the lbsys_itservice list box. For
    /// an existing record ClearItServices runs first, then each item's Value is inserted. Does
    /// nothing when the form has no sys_itservice control. If the list box is not found, an
    /// existing record is left with no services. Returns true on every path, and SaveData does not
    /// read the result.
    /// </summary>
    private bool SaveItService()
    {
        if (htCtrl["sys_itservice"] == null)
            return true;
        string strTmpID = this.ViewState["sys_problem_id"].ToString();
        // A new record has no id in ViewState yet, so the id its insert returned is taken.
        if (strTmpID == "")
        {
            strTmpID = strNewProblemId;
        }
        else
        {
            ProblemDA.ClearItServices(strTmpID);
        }
        Telerik.Web.UI.RadListBox lbTmp = (Telerik.Web.UI.RadListBox)phCtrls.FindControl("lbsys_itservice");
        if (lbTmp != null)
        {
            for (int i = 0; i < lbTmp.Items.Count; i++)
            {
                ProblemDA.InsItServices(strTmpID, lbTmp.Items[i].Value);
            }
        }
        return true;
    }


    /// <summary>
    /// Uses the same clear-then-insert pattern as SaveItService for lbsys_assetsaffected, storing
    /// each item's Text and Value. In both branches strProblemID ends up equal to strTmpID.
    /// </summary>
    private bool SaveAssets()
    {
        if (htCtrl["sys_assetsaffected"] == null)
            return true;
        string strTmpID = this.ViewState["sys_problem_id"].ToString();
        string strProblemID = "";
        if (strTmpID == "")
        {
            strTmpID = strNewProblemId;
            strProblemID = strTmpID;
        }
        else
        {
            strProblemID = strTmpID;
            ProblemDA.ClearAssets(strProblemID);
        }
        Telerik.Web.UI.RadListBox lbTmp = (Telerik.Web.UI.RadListBox)phCtrls.FindControl("lbsys_assetsaffected");
        if (lbTmp != null)
        {
            for (int i = 0; i < lbTmp.Items.Count; i++)
            {
                ProblemDA.InsAssets(strProblemID, lbTmp.Items[i].Text, lbTmp.Items[i].Value);
            }
        }
        return true;
    }


    /// <summary>
    /// Writes the audit trail, sends assignment emails and moves attachments from an incoming mail.
    /// It runs after SaveData, so for a new record the id is the one SaveData's insert returned.
    /// </summary>
    private bool ProcessUpdProblem()
    {
        // bIsAdd marks a record that had no id when the page posted back. It switches the audit to
        // 'Created' rows and treats the original assignment as empty.
        bool bIsAdd = false;
        string strProblemID = "";
        if (this.ViewState["sys_problem_id"] != null)
            strProblemID = this.ViewState["sys_problem_id"].ToString();
        if (strProblemID == "")
        {
            bIsAdd = true;
            strProblemID = strNewProblemId;
            // Storing the new id in ViewState lets the button handlers, which build their next URL
            // from ViewState["sys_problem_id"] after saving, point at the record just created.
            this.ViewState["sys_problem_id"] = strProblemID;
            // For a new record, ProblemInSus decides whether ProblemInsertSus and UpdProblemEsc
            // run. They receive the entered problem date and the current user.
            if (ProblemDA.ProblemInSus(strProblemID))
            {
                ProblemDA.ProblemInsertSus(strProblemID, GetUserInputDate("sys_problemdate"), Session["User"].ToString());
                ProblemDA.UpdProblemEsc(strProblemID);
            }
        }

        string strValue;
        string strOrgValue;

        // When this setting is "true" (compared case-insensitively), long text values are audited
        // in full. Otherwise a value longer than its column size in htColSize is recorded as
        // (Large Text Field Edit).
        string securityauditproblemdescfull = SysDA.GetSettingValue("securityauditproblemdescfull", Application).ToLower();
        if (!bIsAdd)
        {
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if ((node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field") || (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    // These three columns are left out of the audit in both branches.
                    if (node.InnerText == "sys_problem_hdmins")
                        continue;
                    if (node.InnerText == "sys_problem_24mins")
                        continue;
                    if (node.InnerText == "sys_problem_timespent")
                        continue;
                    // Compares the value loaded with the record to the posted value as strings.
                    // Only a difference produces an audit row.
                    strOrgValue = GetValue(node.InnerText);
                    strValue = GetUserInput(node);
                    if (strOrgValue != strValue)
                    {
                        if (htCols[node.InnerText] != null)
                        {
                            if (htCols[node.InnerText].ToString() == "Text")
                            {
                                if (strValue.Length > int.Parse(htColSize[node.InnerText].ToString()) && securityauditproblemdescfull != "true")
                                    strValue = "(Large Text Field Edit)";
                            }
                            else if (htCols[node.InnerText].ToString() == "DateTime")
                            {
                                // Date values can differ as strings yet be the same moment, for
                                // example when only the format differs; those are skipped. A
                                // change to or from an empty date is still audited.
                                if (strOrgValue != "" && strValue != "" && DateTime.Compare(DateTime.Parse(strOrgValue),DateTime.Parse(strValue)) == 0)
                                    continue;
                            }
                        }
                        ProblemDA.InsProblemAudit(strProblemID, System.DateTime.Now, Session["User"].ToString(), "'Edited'", node.InnerText, strOrgValue, strValue);
                    }
                }

            }
        }
        else
        {
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if ((node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field") || (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    if (node.InnerText == "sys_problem_hdmins")
                        continue;
                    if (node.InnerText == "sys_problem_24mins")
                        continue;
                    if (node.InnerText == "sys_problem_timespent")
                        continue;
                    // A new record logs every non-empty value against the original text <NULL>;
                    // empty inputs produce no row.
                    strOrgValue = "<NULL>";
                    strValue = GetUserInput(node);
                    if (strValue == "")
                        continue;
                    if (htCols[node.InnerText] != null)
                    {
                        // Unlike the edit branch, only Text columns are checked here, and dates
                        // are logged as entered.
                        if (htCols[node.InnerText].ToString() == "Text" && strValue.Length > int.Parse(htColSize[node.InnerText].ToString()) && securityauditproblemdescfull != "true")
                            strValue = "(Large Text Field Edit)";
                    }
                    ProblemDA.InsProblemAudit(strProblemID, System.DateTime.Now, Session["User"].ToString(), "'Created'", node.InnerText, strOrgValue, strValue);
                }
            }
        }
        string strOriginalAssignedUser = GetValue("sys_assignedto");
        string strAssignedUser = GetUserInputText("sys_assignedto");
        string strOriginalAssignedGrp = GetValue("sys_assignedtoanalgroup");
        string strAssignedGrp = GetUserInputText("sys_assignedtoanalgroup");
        // On an add the original user and group are blanked, so any assignment made at creation
        // counts as a change and can trigger the emails.
        if (bIsAdd)
        {
            strOriginalAssignedUser = "";
            strOriginalAssignedGrp = "";
        }
        if (strOriginalAssignedUser != strAssignedUser || strOriginalAssignedGrp != strAssignedGrp)
        {
            // The user email is sent only when this setting is "true", the user changed, and the
            // user's record has a non-empty sys_email. The current user is added as signature when
            // the signature setting is "true".
            if (SysDA.GetSettingValue("appemailproblemassignuserflag", Application) == "true")
            {
                if (strOriginalAssignedUser != strAssignedUser)
                {
                    DataSet ds = UserDA.GetUserInfo(strAssignedUser);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        string strEMail = ds.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strEMail != "")
                        {
                            string strSignature = "";
                            if (SysDA.GetSettingValue("appemailproblemassignuserflagsignature", Application) == "true")
                                strSignature = Session["User"].ToString();
                            LayUtil.SendOutEmail(Application, "problem_assign_user", strEMail, strAssignedUser, "", "problem", strProblemID, "", ProblemDA.GetProblemMailCmd(strProblemID), strSignature);
                        }
                    }
                }
            }

            if (SysDA.GetSettingValue("appemailproblemassignusergroupflag", Application) == "true")
            {
                if (strOriginalAssignedGrp != strAssignedGrp)
                {
                    string strEMail = "";
                    DataSet ds;
                    // The group setting is tested again here. With the group changed and no user
                    // assigned, mail goes to each address returned for that group; otherwise
                    // GetReqGrpEMail is called with an empty group. Each row with a non-empty
                    // sys_email gets a mail addressed to its sys_username.
                    if (SysDA.GetSettingValue("appemailproblemassignusergroupflag", Application) == "true" && strAssignedUser == "")
                        ds = RequestDA.GetReqGrpEMail(strAssignedGrp);
                    else
                        ds = RequestDA.GetReqGrpEMail("");

                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {

                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            strEMail = dr["sys_email"].ToString();
                            if (strEMail != "")
                            {
                                LayUtil.SendOutEmail(
                                    Application, "problem_assign_usergroup", strEMail, dr["sys_username"].ToString(), "", "problem", strProblemID, "", ProblemDA.GetProblemMailCmd(strProblemID)
                                    );
                            }
                        }
                    }
                }
            }
        }


        // For a numeric sys_mail_id, the incoming mail is deleted only if copying its attachments
        // succeeded. On failure the problem is already saved and audited, but false is returned,
        // so the calling handler does not redirect.
        string strMailID = this.ViewState["sys_mail_id"].ToString();
        if (LayUtil.IsNumeric(strMailID))
        {
            if (ProblemDA.CopyAttachFrmMail(strMailID, strProblemID))
                MailDA.DelMailIn(strMailID);
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runs the save steps in order and stops at the first one that returns false; the result of
    /// CheckBusinessRule is not used. When SaveData skipped the insert as a duplicate, it returns
    /// true but leaves HistFlag false, so this method returns false and the page does not redirect.
    /// ProcessUpdProblem must come after SaveData because it needs the new id.
    /// </summary>
    private bool SaveProblemData()
    {
        CheckBusinessRule();
        if (!CheckInput())
            return false;
        if (!SaveData())
            return false;
        else if (!HistFlag)
            return false;
        else if (!ProcessUpdProblem())
            return false;
        return true;
    }

    /// <summary>
    /// Picks the page to return to, in this order: the pending mail page when sys_mail_id is
    /// numeric, the request page for a numeric newfromreq, then the page named by ViewState from
    /// (req, change or asset), and finally Session ProblemList or the current user's problem page.
    /// Any other non-empty from value also uses Session ProblemList.
    /// </summary>
    private string GetListURL()
    {
        string strURL = "";
        if (LayUtil.IsNumeric(this.ViewState["sys_mail_id"].ToString()))
        {
            strURL = "UserEmailPending.aspx";
        }
        else if (LayUtil.IsNumeric(this.ViewState["newfromreq"].ToString()))
        {
            strURL = "ReqInfo.aspx?sys_request_id=" + this.ViewState["newfromreq"].ToString();
        }
        else if (this.ViewState["from"].ToString() != "")
        {
            if (this.ViewState["from"].ToString() == "req")
            {
                // The request id, change id and field come from ViewState, while the asset case
                // reads AssetID and sys_asset_id from the current query string.
                strURL = "ReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"];
            }
            else if (this.ViewState["from"].ToString() == "change")
            {
                strURL = "ChangeInfo.aspx?field=" + this.ViewState["field"] + "&sys_change_id=" + this.ViewState["sys_change_id"];
            }
            else if (this.ViewState["from"].ToString() == "asset")
            {
                strURL = "AWAssetInfoRPC.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID") + "&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id");
            }
            else
            {
                strURL = Session["ProblemList"].ToString();
            }
        }
        else
        {
            if (Session["ProblemList"] != null)
                strURL = Session["ProblemList"].ToString();
            else
                strURL = "UserProblem.aspx?user=" + Session["User"].ToString();
        }
        return strURL;
    }
    #region Click Handlers
    /// <summary>
    /// Saves, then stores the list URL in ViewState as PostConfirmURL, where it stays available on
    /// later postbacks of this page. The redirect happens at once only when PromptPopup returns
    /// false. The other save buttons below follow this pattern, each with its own target page.
    /// </summary>
    protected void sys_button1_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = GetListURL();
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button2_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // The target uses ViewState["sys_problem_id"], which ProcessUpdProblem has already
            // filled for a new record.
            this.ViewState["PostConfirmURL"] = "ProblemChgStatus.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button3_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "UserTask.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    /// <summary>
    /// Goes back to the list without saving anything.
    /// </summary>
    protected void sys_button4_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        Response.Redirect(GetListURL());
    }

    protected void sys_button5_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemHistory.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button6_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemAttach.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button7_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemComment.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button10_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Redirects at once with ViewState sys_request_id, without PromptPopup, and shows a
        // message when the save returned false.
        if (SaveProblemData())
            Response.Redirect("ReqCopy.aspx?sys_request_id=" + this.ViewState["sys_request_id"]);
        else
            ShowMsg("Failed to save data.");
    }

    protected void sys_button11_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
            Response.Redirect("ReqChgClass.aspx?sys_request_id=" + this.ViewState["sys_request_id"]);
        else
            ShowMsg("Failed to save data.");
    }

    protected void sys_button12_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemCallback.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button13_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemCost.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button14_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemLink.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }

    protected void sys_button16_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // Opens a new change with this problem's id passed as newfromproblem.
            this.ViewState["PostConfirmURL"] = "ChangeInfo.aspx?newfromproblem=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
        }
    }
    #endregion

    #region Load DefEscTime
    /// <summary>
    /// Fills the due-time date pickers (dpExpire and dpEsc1 to dpEsc3) with defaults computed from
    /// the priority's hours and the entered problem date. It acts only for a priority with
    /// sys_allowedit "1", which is the case where GetUpdCmd leaves the timer columns alone. The
    /// priority comes from the sys_priority control or the application default, and no respond time
    /// is computed. A picker keeps its current value when its hours are zero or GetDurationTime
    /// returns an empty string.
    /// </summary>
    private void LoadDefEscTime()
    {

        bool bAllowEdit = false;
        string strTmpPriority = "";
        if (htCtrl["sys_priority"] == null)
        {
            strTmpPriority = Application["appdefaultpriority"].ToString();
        }
        else
        {
            strTmpPriority = GetUserInputDD("sys_priority");
        }
        DataSet ds = null;
        if (strTmpPriority != "")
        {
            ds = LibPriorityDA.GetPriorityInfo(strTmpPriority);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                if (dr["sys_allowedit"].ToString() == "1")
                    bAllowEdit = true;
            }
        }
        if (bAllowEdit)
        {
            double dblResTime = 0;
            double dblEsc1 = 0;
            double dblEsc2 = 0;
            double dblEsc3 = 0;

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString()))
                    dblResTime = Double.Parse(dr["sys_resolvehours"].ToString());
                if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString()))
                    dblEsc1 = Double.Parse(dr["sys_escalate1hours"].ToString());
                if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString()))
                    dblEsc2 = Double.Parse(dr["sys_escalate2hours"].ToString());
                if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString()))
                    dblEsc3 = Double.Parse(dr["sys_escalate3hours"].ToString());
            }

            string strStart = GetUserInputDate("sys_problemdate");
            string strSiteID = GetUserInputText("sys_siteid");

            // Nothing changes when all four hours are zero or the start date is empty.
            if (dblResTime != 0 || dblEsc1 != 0 || dblEsc2 != 0 || dblEsc3 != 0)
            {
                if (strStart != "")
                {
                    string strOStart = GetValue("sys_problemdate");
                    DateTime dtNewStart = DateTime.Parse(strStart);
                    DateTime dtOldStart = DateTime.Parse(strOStart);
                    if (dblResTime != 0)
                    {
                        // Uses the same conversion as GetUpdCmd: 8 hours gives 480 minutes,
                        // measured from the start with the current listSus. Unlike GetUpdCmd, this
                        // method does not call LoadSus first.
                        TimeSpan ts = new TimeSpan(0, (int)(dblResTime * 60), 0);
                        string strEndTime = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEndTime != "")
                        {
                            dpExpire.Value = DateTime.Parse(strEndTime);
                        }
                    }
                    if (dblEsc1 != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblEsc1 * 60), 0);
                        string strEscStart = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEscStart != "")
                        {
                            dpEsc1.Value = DateTime.Parse(strEscStart);
                        }
                    }
                    if (dblEsc2 != 0)
                    {

                        TimeSpan ts = new TimeSpan(0, (int)(dblEsc2 * 60), 0);

                        string strEscStart = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEscStart != "")
                        {
                            dpEsc2.Value = DateTime.Parse(strEscStart);
                        }
                    }
                    if (dblEsc3 != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblEsc3 * 60), 0);
                        string strEscStart = RequestDA.GetDurationTime(strStart, ts, listSus);
                        if (strEscStart != "")
                        {
                            dpEsc3.Value = DateTime.Parse(strEscStart);
                        }

                    }

                }
            }
        }
    }
    #endregion
}
