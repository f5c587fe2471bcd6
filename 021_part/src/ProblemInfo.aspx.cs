/*
 * Saves the problem edit form and sends the user on to the next page. Each save button calls
 * SaveProblemData, which checks business rules and input. SaveData then either inserts a new
 * problem and keeps its identity in strNewProblemId, or runs the UPDATE that GetUpdCmd builds from
 * xmlForm, htCols and the posted controls. After a successful write, service and asset links are
 * replaced and any source request is linked. ProcessUpdProblem then stores the new id in view
 * state, writes the field audit, sends assignment emails and copies mail attachments. Target URLs
 * wait in ViewState["PostConfirmURL"] while PromptPopup may open the escalation dialog, whose date
 * pickers LoadDefEscTime can fill from the priority's hour settings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.DataVisualization.Charting;
using System.Xml;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data.Series;
using Infragistics.WebUI.Shared;
using Telerik.Web.UI;

public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Builds a parameterised UPDATE for the current problem. Column names come from xmlForm: each
    /// element's InnerText is the column and its element name is the parameter name. Column names
    /// are bracketed straight into the SQL text, while values go in as parameters or as a literal
    /// NULL. The priority and the five escalation and response dates are appended after the field
    /// list. The WHERE uses the id held in view state, and SaveData calls this method only when
    /// that id is non-empty.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter p;

        //Build command
        string strSql;
        // Tracks whether a comma is needed before the next field assignment. The later priority
        // and date assignments always start with ", ", so they rely on the field loop having
        // written at least one assignment first.
        bool bFirstField = true;
        // Only the first sys_requesttype_id element in the form is written; later elements for the
        // same column are skipped.
        bool bFirstRequestType = true;
        strSql = "UPDATE [problem] SET ";

        // Each child element maps a control (its element name) to a column (its inner text). The
        // loop turns the eligible ones into SET items and parameters.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            //Don't allow to update primary key and fields with [ ]
            if (node.InnerText == "sys_problem_id" || node.InnerText == "sys_itservice" || node.InnerText == "sys_assetsaffected")
            {
                continue;
            }
            // Skips elements whose column has no entry in htCols, so only columns with a known
            // type reach the SQL.
            if (htCols[node.InnerText] == null)
            {
                continue;
            }
            //Handle sys_requesttype_id
            if (node.InnerText == "sys_requesttype_id")
            {
                if (!bFirstRequestType)
                {
                    continue;
                }
                bFirstRequestType = false;
            }

            //Update text box, datepicker
            string strValue = GetUserInput(node);
            //Handle hh:mm columns
            if (node.InnerText == "sys_problem_timespent" && strValue != "")
            {
                strValue = RequestDA.Time2Mins(strValue);
            }

            // Only elements whose names start with sys_field or field become SET items. && binds
            // tighter than ||, so each length check guards its own Substring. Example: an element
            // named field3 with InnerText sys_problem_desc adds [sys_problem_desc]=@field3.
            if (node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field" || node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field")
            {
                if (!bFirstField)
                {
                    strSql = strSql + ",";
                }
                bFirstField = false;

                // An empty input writes NULL with no parameter. bFirstField has already been
                // cleared, so the next item still gets its comma.
                if (strValue == "")
                {
                    strSql = strSql + "[" + node.InnerText + "]=NULL";
                    continue;
                }
                strSql = strSql + "[" + node.InnerText + "]=@" + node.Name;

                p = new SqlParameter();
                p.ParameterName = "@" + node.Name;
                p.Direction = ParameterDirection.Input;

                // Date columns, picked by name or by their htCols type, go through DateTime.Parse,
                // which throws on text it cannot read. A parsed value equal to DateTime.MinValue
                // is stored as NULL.
                if (node.InnerText == "sys_problemdate" || node.InnerText == "sys_problem_closedate" || htCols[node.InnerText].ToString() == "DateTime")
                {
                    DateTime dtd = DateTime.Parse(strValue);
                    if(dtd > DateTime.MinValue)
                        p.Value = dtd;
                    else
                        p.Value = DBNull.Value;
                }
                else
                {
                    p.Value = LayUtil.RplTm(Application, strValue);
                }
                cmd.Parameters.Add(p);
            }
        }

        //update user combo box
        bool bAllowEdit = false;
        // Resolves the priority id. It comes from the priority dropdown when the form has one.
        // Otherwise it is the selected request type's priority, or the application default when
        // there is no request type. Only the path without a dropdown adds a sys_priority
        // assignment in this block.
        string priorityid = "";
        if (htCtrl["sys_priority"] != null)
        {
            priorityid = GetUserInputDD("sys_priority");
        }
        else
        {
            if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
            {
                priorityid = Application["appdefaultpriority"].ToString();
            }
            else
            {
                DataSet dsTP = LibReqTypeDA.GetReqTypeInfo(this.sys_requesttype_idH.Text);
                if (dsTP != null && dsTP.Tables.Count > 0 && dsTP.Tables[0].Rows.Count > 0)
                {
                    priorityid = dsTP.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }

            // An empty id here, for example from a request type row with a blank priority, clears
            // the column.
            if (priorityid == "")
            {
                strSql = strSql + ", [sys_priority]=NULL";
            }
            else
            {
                strSql = strSql + ", [sys_priority]=@sys_priority";

                p = new SqlParameter();
                p.ParameterName = "@sys_priority";
                p.Direction = ParameterDirection.Input;
                p.Value = priorityid;
                cmd.Parameters.Add(p);
            }
        }

        // Looks up the resolved priority; its sys_allowedit flag decides who sets the escalation
        // dates. When the flag is 1, this command leaves the escalation columns alone and
        // PromptPopup later offers them for editing.
        DataSet dsPro = null;
        if (priorityid != "")
        {
            dsPro = LibPriorityDA.GetPriorityInfo(priorityid);
        }
        if (dsPro != null && dsPro.Tables.Count > 0 && dsPro.Tables[0].Rows.Count > 0)
        {
            DataRow drPri = dsPro.Tables[0].Rows[0];
            if (drPri["sys_allowedit"].ToString() == "1")
            {
                bAllowEdit = true;
            }
        }

        // Escalation dates are recalculated only when the priority does not allow editing and the
        // resolved id differs from the stored one. Example: stored priority 2 and dropdown now 3,
        // with sys_allowedit 0 on priority 3, rewrites the five date columns below. If the id is
        // unchanged, they are left as stored.
        string olPriorityid = GetValue("sys_priority");
        //Update escaltion date only priority is changed
        if (!bAllowEdit && olPriorityid != priorityid)
        {
            //Get priority info
            double iResolveHours = 0;
            double iEscalate1Hours = 0;
            double iEscalate2Hours = 0;
            double iEscalate3Hours = 0;
            double iRespondHours = 0;
            //Get updated priority setting
            if (dsPro != null && dsPro.Tables.Count > 0 && dsPro.Tables[0].Rows.Count > 0)
            {
                DataRow drPri = dsPro.Tables[0].Rows[0];
                // Hour settings that are empty or not numeric stay 0, and 0 later means NULL for
                // that date.
                if (LayUtil.IsNumeric(drPri["sys_resolvehours"].ToString()))
                {
                    iResolveHours = double.Parse(drPri["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(drPri["sys_escalate1hours"].ToString()))
                {
                    iEscalate1Hours = double.Parse(drPri["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPri["sys_escalate2hours"].ToString()))
                {
                    iEscalate2Hours = double.Parse(drPri["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPri["sys_escalate3hours"].ToString()))
                {
                    iEscalate3Hours = double.Parse(drPri["sys_escalate3hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPri["sys_respondhours"].ToString()))
                {
                    iRespondHours = double.Parse(drPri["sys_respondhours"].ToString());
                }
            }
            //Change escalation time only valid escalation time and logdate info
            string strLogDate = GetUserInputDate("sys_problemdate"); 
            // The site is read because a change of site, like a change of log date, triggers
            // LoadSus before the durations are computed.
            string siteid = GetUserInputText("sys_siteid");
            // With no non-zero hour setting, or with no posted log date, the else branch clears
            // all five date columns.
            if ((iResolveHours != 0 || iEscalate1Hours != 0 || iEscalate2Hours != 0 || iEscalate3Hours != 0 || iRespondHours != 0) && strLogDate != "")
            {
                string olLogDate = GetValue("sys_problemdate");
                // This path requires a stored log date, because DateTime.Parse throws on an empty
                // string.
                DateTime olLogDate2 = DateTime.Parse(olLogDate);
                DateTime logDate = DateTime.Parse(strLogDate);

                //Calc duration time
                if (siteid != GetValue("sys_siteid") || DateTime.Compare(logDate, olLogDate2) != 0)
                {
                    // Called with the new site and log date only when either one differs from the
                    // stored value. All the duration calls below read listSus after this.
                    LoadSus("", GetValue("sys_problem_id"), siteid, strLogDate);
                }
                if (iResolveHours != 0)
                {
                    // Hours become whole minutes, truncated by the int cast. Example: 4.5 hours
                    // gives 270 minutes (4:30), while 0.01 hours gives 0.6, which truncates to 0
                    // minutes. GetDurationTime takes the log date, that span and listSus; an empty
                    // result stores NULL.
                    TimeSpan tsR = new TimeSpan(0, (int)(iResolveHours * 60), 0);
                    string strDurationTimeR = RequestDA.GetDurationTime(strLogDate, tsR, listSus);

                    if (strDurationTimeR != "")
                    {
                        strSql = strSql + ", [sys_resolve]=@sys_resolve";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_resolve";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strDurationTimeR);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql = strSql + ", [sys_resolve]=NULL";
                    }
                }
                else
                {
                    strSql = strSql + ", [sys_resolve]=NULL";
                }

                // Escalation levels 1 to 3 follow the same pattern as the resolve date, each with
                // its own parameter name.
                if (iEscalate1Hours != 0)
                {
                    TimeSpan tsE1 = new TimeSpan(0, (int)(iEscalate1Hours * 60), 0);
                    string strDurationTimeE1 = RequestDA.GetDurationTime(strLogDate, tsE1, listSus);

                    if (strDurationTimeE1 != "")
                    {
                        strSql = strSql + ", [sys_escalate1]=@sys_escalate1";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate1";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strDurationTimeE1);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql = strSql + ", [sys_escalate1]=NULL";
                    }
                }
                else
                {
                    strSql = strSql + ", [sys_escalate1]=NULL";
                }

                if (iEscalate2Hours != 0)
                {
                    TimeSpan tsE2 = new TimeSpan(0, (int)(iEscalate2Hours * 60), 0);
                    string strDurationTimeE2 = RequestDA.GetDurationTime(strLogDate, tsE2, listSus);

                    if (strDurationTimeE2 != "")
                    {
                        strSql = strSql + ", [sys_escalate2]=@sys_escalate2";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate2";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strDurationTimeE2);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql = strSql + ", [sys_escalate2]=NULL";
                    }
                }
                else
                {
                    strSql = strSql + ", [sys_escalate2]=NULL";
                }

                if (iEscalate3Hours != 0)
                {
                    TimeSpan tsE3 = new TimeSpan(0, (int)(iEscalate3Hours * 60), 0);
                    string strDurationTimeE3 = RequestDA.GetDurationTime(strLogDate, tsE3, listSus);

                    if (strDurationTimeE3 != "")
                    {
                        strSql = strSql + ", [sys_escalate3]=@sys_escalate3";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate3";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strDurationTimeE3);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql = strSql + ", [sys_escalate3]=NULL";
                    }
                }
                else
                {
                    strSql = strSql + ", [sys_escalate3]=NULL";
                }

                // The response date reuses the same pattern, with the response hours feeding
                // sys_respond.
                if (iRespondHours != 0)
                {
                    TimeSpan tsE3 = new TimeSpan(0, (int)(iRespondHours * 60), 0);
                    string strDurationTimeE3 = RequestDA.GetDurationTime(strLogDate, tsE3, listSus);

                    if (strDurationTimeE3 != "")
                    {
                        strSql = strSql + ", [sys_respond]=@sys_respond";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_respond";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strDurationTimeE3);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql = strSql + ", [sys_respond]=NULL";
                    }
                }
                else
                {
                    strSql = strSql + ", [sys_respond]=NULL";
                }
            }
            else
            {
                strSql = strSql + ", [sys_resolve]=NULL";
                strSql = strSql + ", [sys_escalate1]=NULL";
                strSql = strSql + ", [sys_escalate2]=NULL";
                strSql = strSql + ", [sys_escalate3]=NULL";
                strSql = strSql + ", [sys_respond]=NULL";
            }
        }


        //Add Where
        strSql = strSql + " WHERE [sys_problem_id]=@sys_problem_id";
        // The id is read from view state without a null check, so this method must run only after
        // the page has stored an id.
        p = new SqlParameter();
        p.ParameterName = "@sys_problem_id";
        p.Direction = ParameterDirection.Input;
        p.Value = ViewState["sys_problem_id"].ToString();
        cmd.Parameters.Add(p);

        // CommandText is set last because the SQL was built up in strSql while the parameters were
        // added to cmd.
        cmd.CommandText = strSql;
        return cmd;
    }

    // The id of the problem this page has just inserted, as the insert itself returned it.
    string strNewProblemId = "";

    /// <summary>
    /// Writes the problem row and its links. A problem with no id in view state is inserted; one
    /// with an id is updated. HistFlag marks that a write happened, and ProcessUpdProblem runs only
    /// when it is set. Returns false only when running the SQL fails.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cmd;
        bool ret = true;
        string strid = "";
        if (ViewState["sys_problem_id"] != null)
        {
            strid = ViewState["sys_problem_id"].ToString();
        }

        //Insert if new problem
        if (strid == "")
        {
            // Scans the 50 most recent problems and skips the insert when any sys_chk_problemdate,
            // as a string, equals the current time formatted by Convert.ToString. Example: a row
            // holding the same date-and-time text as now, at the resolution of the default format,
            // blocks the insert.
            string strSqlT = "Select Top 50 *from [problem] order by sys_problem_id desc";
            DataSet dsT = LayUtilDA.GetDSSQL(strSqlT);
            bool bInsP = true;
            if (dsT.Tables.Count > 0)
            {
                foreach (DataRow drT in dsT.Tables[0].Rows)
                {
                    string sCompT = drT["sys_chk_problemdate"].ToString();
                    if (sCompT == Convert.ToString(DateTime.Now))
                    {
                        bInsP = false;
                        break;
                    }
                }
            }
            // When the insert is skipped, ret stays true and HistFlag keeps its earlier value.
            if (bInsP)
            {
                cmd = GetInsCmd();
                // SCOPE_IDENTITY in the same batch returns the identity created by this insert. It
                // comes back through the BigInt output parameter and is kept as a string in
                // strNewProblemId.
                cmd.CommandText += "; SET @sys_new_problem_id = SCOPE_IDENTITY()";
                cmd.Parameters.Add("@sys_new_problem_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                ret = LayUtilDA.RunSqlCmd(cmd);
                strNewProblemId = Convert.ToString(cmd.Parameters["@sys_new_problem_id"].Value);
                HistFlag = true;
            }
        }
        else
        {
            cmd = GetUpdCmd();
            ret = LayUtilDA.RunSqlCmd(cmd);
            HistFlag = true;
        }

        // A failed save shows a message and skips the link and request steps below.
        if (!ret)
        {
            ShowMsg("Failed to Save data.");
            return ret;
        }
        if (!HistFlag)
            return true;

        // For a new problem these take the id its insert returned, so they run after the insert.
        SaveItService();
        SaveAssets();
        //Also DeLink it if it's linked to other problem already
        if (LayUtil.IsNumeric(ViewState["newfromreq"].ToString()))
        {
            // An existing problem uses its own id. A new problem uses the id its insert returned.
            string newproblemid = strid;
            if (newproblemid == "")
            {
                newproblemid = strNewProblemId;
            }
            string reqid = ViewState["newfromreq"].ToString();
            RequestDA.DeLinkReq2Problem(reqid, newproblemid);
            RequestDA.LinkReq2Problem(reqid, newproblemid);

            //record request change log
            RequestDA.InsReqAudit(newproblemid, System.DateTime.Now, Convert.ToString(Session["User"]), "Link to RequestId: " + reqid, "", "", "");
        }
        return ret;
    }

    /// <summary>
    /// Replaces the problem's IT service links with the items in the lbsys_itservice list box.
    /// SaveData calls this before ProcessUpdProblem copies the new id into view state. For a new
    /// problem the view-state id is therefore still empty, and strNewProblemId is used instead.
    /// Only an existing problem has its old links cleared first. Does nothing when the form has no
    /// sys_itservice control, and always returns true.
    /// </summary>
    private bool SaveItService()
    {
        if (htCtrl["sys_itservice"] == null)
        {
            return true;
        }
        string problemid = ViewState["sys_problem_id"].ToString();
        if (problemid == "")
        {
            problemid = strNewProblemId;
        }
        else
        {
            ProblemDA.ClearItServices(problemid);
        }
        RadListBox lb = (RadListBox)phCtrls.FindControl("lbsys_itservice");
        if (lb != null)
        {
            // Every list item is inserted by its Value. If the list box is not found after
            // clearing, the problem is left with no services.
            for (int i = 0; i < lb.Items.Count; i++)
            {
                ProblemDA.InsItServices(problemid, lb.Items[i].Value);
            }
        }

        return true;
    }

    /// <summary>
    /// Same replace pattern as SaveItService, applied to affected assets. Each list item's Text and
    /// Value are stored under the problem id.
    /// </summary>
    private bool SaveAssets()
    {
        if (htCtrl["sys_assetsaffected"] == null)
        {
            return true;
        }

        string problemid = ViewState["sys_problem_id"].ToString();
        string linkid = "";
        if (problemid == "")
        {
            problemid = strNewProblemId;
            linkid = problemid;
        }
        else
        {
            linkid = problemid;
            ProblemDA.ClearAssets(linkid);
        }

        RadListBox lb = (RadListBox)phCtrls.FindControl("lbsys_assetsaffected");
        if (lb != null)
        {
            for (int i = 0; i < lb.Items.Count; i++)
            {
                ProblemDA.InsAssets(linkid, lb.Items[i].Text, lb.Items[i].Value);
            }
        }

        return true;
    }

    /// <summary>
    /// Post-save work that needs the saved id: it finishes a new problem's setup, writes
    /// field-level audit rows, sends assignment emails and moves attachments from a source mail. It
    /// must run after SaveData, because a new problem's id exists only in strNewProblemId until
    /// this method stores it in view state. The button handlers read that view-state id for their
    /// redirect URLs.
    /// </summary>
    private bool ProcessUpdProblem()
    {
        bool bNew = false;
        string problemid = "";
        if (ViewState["sys_problem_id"] != null)
        {
            problemid = ViewState["sys_problem_id"].ToString();
        }
        //for new record
        if (problemid == "")
        {
            bNew = true;
            problemid = strNewProblemId;
            ViewState["sys_problem_id"] = problemid;

            //Insert to escalation table
            if (ProblemDA.ProblemInSus(problemid))
            {
                ProblemDA.ProblemInsertSus(problemid, GetUserInputDate("sys_problemdate"), Session["User"].ToString());
                //Also update record to initalize esc1time and exc2time
                ProblemDA.UpdProblemEsc(problemid);
            }
        }
        // The setting is compared in lower case; only the value true keeps long text in full in
        // the audit.
        string strSecureFull = SysDA.GetSettingValue("securityauditproblemdescfull", Application).ToLower();
        //Audit
        if (!bNew)
        {
            // Audits each field or sys_ element whose stored value (from GetValue) differs from
            // the posted value. This prefix test is wider than the one in GetUpdCmd, so sys_
            // columns the update does not write can also be audited.
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if ((node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field") ||
                    (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    //Ignore columns
                    if (node.InnerText == "sys_problem_hdmins" || node.InnerText == "sys_problem_24mins" || node.InnerText == "sys_problem_timespent")
                    {
                        continue;
                    }
                    string olValue = GetValue(node.InnerText);
                    string newValue = GetUserInput(node);
                    if (olValue != newValue)
                    {
                        //trim value if skip secure field audit
                        if (htCols[node.InnerText] != null)
                        {
                            if (htCols[node.InnerText].ToString() == "Text")
                            {
                                // htColSize gives the column's size limit. Longer text is logged
                                // as a placeholder unless the full-audit setting is true. Example:
                                // a limit of 255 and new text of 300 characters, with the setting
                                // false, stores (Large Text Field Edit).
                                if (newValue.Length > int.Parse(htColSize[node.InnerText].ToString()) && strSecureFull != "true")
                                {
                                    newValue = "(Large Text Field Edit)";
                                }
                            }
                            else if (htCols[node.InnerText].ToString() == "DateTime")
                            {
                                // Dates that differ only in text format but parse to the same
                                // instant are not audited. If either side is empty, the comparison
                                // is skipped and the change is logged.
                                if (olValue != "" && newValue != "")
                                {
                                    if (DateTime.Compare(DateTime.Parse(olValue), DateTime.Parse(newValue)) == 0)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        ProblemDA.InsProblemAudit(problemid, DateTime.Now, Session["User"].ToString(), "'Edited'", node.InnerText, olValue, newValue);
                    }
                }
            }
        }
        else
        {
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if ((node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field") ||
                    (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    //Ignore columns
                    if (node.InnerText == "sys_problem_hdmins" || node.InnerText == "sys_problem_24mins" || node.InnerText == "sys_problem_timespent")
                    {
                        continue;
                    }
                    // A new problem logs each non-empty posted value as Created, with <NULL> as
                    // the old value.
                    string olValue = "<NULL>";
                    string newValue = GetUserInput(node);
                    if (newValue == "")
                    {
                        continue;
                    }
                    if (htCols[node.InnerText] != null)
                    {
                        if (htCols[node.InnerText].ToString() == "Text")
                        {
                            if (newValue.Length > int.Parse(htColSize[node.InnerText].ToString()) && strSecureFull != "true")
                            {
                                newValue = "(Large Text Field Edit)";
                            }
                        }
                    }
                    ProblemDA.InsProblemAudit(problemid, DateTime.Now, Session["User"].ToString(), "'Created'", node.InnerText, olValue, newValue);
                }
            }
        }

        //Change Log: Email Assign user
        string olAssignedUser = GetValue("sys_assignedto");
        string assignedUser = GetUserInputText("sys_assignedto");
        string olAssignedGroup = GetValue("sys_assignedtoanalgroup");
        string assignedGroup = GetUserInputText("sys_assignedtoanalgroup");
        // For a new problem any non-empty assignee or group counts as a change, so the assignment
        // emails go out on creation.
        if (bNew)
        {
            olAssignedUser = "";
            olAssignedGroup = "";
        }
        if (olAssignedUser != assignedUser || olAssignedGroup != assignedGroup)
        {
            if (SysDA.GetSettingValue("appemailproblemassignuserflag", Application) == "true")
            {
                if (olAssignedUser != assignedUser)
                {
                    // The user email is sent only when the user-assign setting is true, the
                    // assigned user changed and the user record has a non-empty sys_email.
                    DataSet dstemp = UserDA.GetUserInfo(assignedUser);
                    if (dstemp != null && dstemp.Tables.Count > 0 && dstemp.Tables[0].Rows.Count > 0)
                    {
                        string eml = dstemp.Tables[0].Rows[0]["sys_email"].ToString();
                        if (eml != "")
                        {
                            string signature = "";
                            if (SysDA.GetSettingValue("appemailproblemassignuserflagsignature", Application) == "true")
                            {
                                signature = Session["User"].ToString();
                            }
                            LayUtil.SendOutEmail(Application, "problem_assign_user", eml, assignedUser, "", "problem", problemid, "", ProblemDA.GetProblemMailCmd(problemid), signature);
                        }
                    }
                }
            }
            if (SysDA.GetSettingValue("appemailproblemassignusergroupflag", Application) == "true")
            {
                if (olAssignedGroup != assignedGroup)
                {
                    //Send to assigned group if not
                    string eml = "";
                    DataSet dsreq;
                    //if assigned user selected, do not send email to group
                    if (SysDA.GetSettingValue("appemailproblemassignusergroupflag", Application) == "true" && assignedUser == "")
                    {
                        dsreq = RequestDA.GetReqGrpEMail(assignedGroup);
                    }
                    else
                    {
                        dsreq = RequestDA.GetReqGrpEMail("");
                    }
                    if (dsreq != null && dsreq.Tables.Count > 0 && dsreq.Tables[0].Rows.Count > 0)
                    {
                        // Each returned row with a non-empty sys_email gets its own
                        // problem_assign_usergroup mail, addressed to that row's sys_username.
                        foreach (DataRow dr in dsreq.Tables[0].Rows)
                        {
                            eml = dr["sys_email"].ToString();
                            if (eml != "")
                            {
                                LayUtil.SendOutEmail(Application, "problem_assign_usergroup", eml, dr["sys_username"].ToString(), "", "problem", problemid, "", ProblemDA.GetProblemMailCmd(problemid));
                            }
                        }
                    }
                }
            }
        }

        //Copy attachment from email
        string mailid = this.ViewState["sys_mail_id"].ToString();
        // A numeric sys_mail_id means the problem came from an incoming mail. Its attachments are
        // copied, and the mail is deleted only when the copy succeeds. A failed copy shows a
        // message and returns false, after the problem has already been saved and audited.
        if (LayUtil.IsNumeric(mailid))
        {
            if (ProblemDA.CopyAttachFrmMail(mailid, problemid))
            {
                MailDA.DelMailIn(mailid);
            }
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The save pipeline behind the buttons runs business rules, then input validation, then
    /// SaveData. When SaveData wrote something (HistFlag), ProcessUpdProblem runs. Returns true
    /// only when ProcessUpdProblem returns true, so a skipped insert or a failed step stops the
    /// caller's redirect.
    /// </summary>
    private bool SaveProblemData()
    {
        CheckBusinessRule();

        if (!CheckInput())
        {
            return false;
        }
        if (SaveData())
        {
            if (HistFlag)
            {
                return ProcessUpdProblem();
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the page to return to; the first match wins. The order is: the pending-mail page when
    /// opened from a mail, the source request when opened from one, the page named by the from
    /// value in view state, the problem list saved in session, and finally the current user's
    /// problem list.
    /// </summary>
    private String GetListURL()
    {
        string rtn = "";

        if (LayUtil.IsNumeric(this.ViewState["sys_mail_id"].ToString()))
        {
            rtn = "UserEmailPending.aspx";
        }
        else if (LayUtil.IsNumeric(this.ViewState["newfromreq"].ToString()))
        {
            rtn = "ReqInfo.aspx?sys_request_id=" + this.ViewState["newfromreq"];
        }
        else
        {
            //Get from querystring "from"
            if (this.ViewState["from"].ToString() != "")
            {
                if (this.ViewState["from"].ToString() == "req")
                {
                    rtn = "ReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"];
                }
                else if (this.ViewState["from"].ToString() == "change")
                {
                    rtn = "ChangeInfo.aspx?field=" + this.ViewState["field"] + "&sys_change_id=" + this.ViewState["sys_change_id"];
                }
                else if (this.ViewState["from"].ToString() == "asset")
                {
                    // The asset target reads its ids from the current query string rather than
                    // from view state.
                    rtn = "AWAssetInfoRPC.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID") + "&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id");
                }
                else
                {
                    rtn = Session["ProblemList"].ToString();
                }
            }
            else if (Session["ProblemList"] != null)
            {
                rtn = Session["ProblemList"].ToString();
            }
            else
            {
                rtn = "UserProblem.aspx?user=" + Session["User"].ToString();
            }
        }
        return rtn;
    }

    /// <summary>
    /// The save buttons share one pattern. After a successful save, the target URL is stored in
    /// ViewState["PostConfirmURL"] and PromptPopup may open the escalation dialog. If the dialog
    /// opens, the redirect waits in view state for a later postback; otherwise the handler
    /// redirects at once. Nothing happens when the save fails.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = this.GetListURL();
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // For a new problem, ProcessUpdProblem has already put the inserted id in view state,
            // so this URL carries it.
            this.ViewState["PostConfirmURL"] = "ProblemChgStatus.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button3_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "UserTask.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button4_Click(object sender, ImageClickEventArgs e)
    {
        // Leaves without saving.
        Response.Redirect(this.GetListURL());
    }

    protected void sys_button5_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemHistory.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button6_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemAttach.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button7_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemComment.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }

    }

    protected void sys_button10_Click(object sender, ImageClickEventArgs e)
    {
        // Unlike most save buttons, this one skips PromptPopup and redirects straight to the
        // request copy page, using the request id from view state. On failure it shows its own
        // message, possibly after one already shown by the save.
        if (!SaveProblemData())
        {
            ShowMsg("Failed to save data.");
        }
        else
        {
            Response.Redirect("ReqCopy.aspx?sys_request_id=" + this.ViewState["sys_request_id"]);
        }
    }

    protected void sys_button11_Click(object sender, ImageClickEventArgs e)
    {
        // Same flow as sys_button10_Click, but leads to the request class change page.
        if (!SaveProblemData())
        {
            ShowMsg("Failed to save data.");
        }
        else
        {
            Response.Redirect("ReqChgClass.aspx?sys_request_id=" + this.ViewState["sys_request_id"]);
        }
    }

    protected void sys_button12_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemCallback.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button13_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemCost.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button14_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ProblemLink.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button16_Click(object sender, ImageClickEventArgs e)
    {
        //Save Problem First then pass problemid only to change page
        //Change page does not save requst, user just can close Change form only
        if (SaveProblemData())
        {
            this.ViewState["PostConfirmURL"] = "ChangeInfo.aspx?newfromproblem=" + this.ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Fills the escalation dialog's date pickers with defaults computed from the posted log date
    /// and the priority's hour settings. It acts only when the priority allows editing. Unlike
    /// GetUpdCmd, it does not consult the request type and has no response date. A picker is left
    /// untouched when its setting is 0 or its computed date is empty.
    /// </summary>
    private void LoadDefEscTime()
    {
        bool bAllowEdit = false;
        string priorityid = "";
        if (htCtrl["sys_priority"] == null)
        {
            // Without a priority control the application default is used. A blank default leaves
            // dsPro null and bAllowEdit false, so nothing is filled.
            priorityid = Application["appdefaultpriority"].ToString();
        }
        else
        {
            priorityid = GetUserInputDD("sys_priority");
        }
        DataSet dsPro = null;
        if (priorityid != "")
        {
            dsPro = LibPriorityDA.GetPriorityInfo(priorityid);
        }
        if (dsPro != null && dsPro.Tables.Count > 0 && dsPro.Tables[0].Rows.Count > 0)
        {
            DataRow drPri = dsPro.Tables[0].Rows[0];
            if (drPri["sys_allowedit"].ToString() == "1")
            {
                bAllowEdit = true;
            }
        }

        if (bAllowEdit)
        {
            //Get priority info
            double iResolveHours = 0;
            double iEscalate1Hours = 0;
            double iEscalate2Hours = 0;
            double iEscalate3Hours = 0;
            if (dsPro != null && dsPro.Tables.Count > 0 && dsPro.Tables[0].Rows.Count > 0)
            {
                DataRow drPri = dsPro.Tables[0].Rows[0];
                if (LayUtil.IsNumeric(drPri["sys_resolvehours"].ToString()))
                {
                    iResolveHours = double.Parse(drPri["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(drPri["sys_escalate1hours"].ToString()))
                {
                    iEscalate1Hours = double.Parse(drPri["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPri["sys_escalate2hours"].ToString()))
                {
                    iEscalate2Hours = double.Parse(drPri["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPri["sys_escalate3hours"].ToString()))
                {
                    iEscalate3Hours = double.Parse(drPri["sys_escalate3hours"].ToString());
                }
            }
            //Change escalation time only valid escalation time and logdate info
            string strLogDate = GetUserInputDate("sys_problemdate");
            string siteid = GetUserInputText("sys_siteid");
            if ((iResolveHours != 0 || iEscalate1Hours != 0 || iEscalate2Hours != 0 || iEscalate3Hours != 0) && strLogDate != "")
            {
                string olLogDate = GetValue("sys_problemdate");
                DateTime logDate = DateTime.Parse(strLogDate);
                // The old log date is parsed but not used further. An empty stored value is not
                // parsed.
                DateTime olLogDate2 = olLogDate != "" ? DateTime.Parse(olLogDate) : DateTime.MinValue;

                //Calc duration time
                if (iResolveHours != 0)
                {
                    // Same conversion as in GetUpdCmd: 8 resolve hours give a 480-minute span,
                    // passed with the log date and listSus. The result goes to dpExpire instead of
                    // a SQL parameter.
                    TimeSpan tsR = new TimeSpan(0, (int)(iResolveHours * 60), 0);
                    string strDurationTimeR = RequestDA.GetDurationTime(strLogDate, tsR, listSus);

                    if (strDurationTimeR != "")
                    {
                        dpExpire.Value = DateTime.Parse(strDurationTimeR);
                    }
                }

                if (iEscalate1Hours != 0)
                {
                    TimeSpan tsE1 = new TimeSpan(0, (int)(iEscalate1Hours * 60), 0);
                    string strDurationTimeE1 = RequestDA.GetDurationTime(strLogDate, tsE1, listSus);

                    if (strDurationTimeE1 != "")
                    {
                        dpEsc1.Value = DateTime.Parse(strDurationTimeE1);
                    }
                }

                if (iEscalate2Hours != 0)
                {
                    TimeSpan tsE2 = new TimeSpan(0, (int)(iEscalate2Hours * 60), 0);
                    string strDurationTimeE2 = RequestDA.GetDurationTime(strLogDate, tsE2, listSus);

                    if (strDurationTimeE2 != "")
                    {
                        dpEsc2.Value = DateTime.Parse(strDurationTimeE2);
                    }
                }

                if (iEscalate3Hours != 0)
                {
                    TimeSpan tsE3 = new TimeSpan(0, (int)(iEscalate3Hours * 60), 0);
                    string strDurationTimeE3 = RequestDA.GetDurationTime(strLogDate, tsE3, listSus);

                    if (strDurationTimeE3 != "")
                    {
                        dpEsc3.Value = DateTime.Parse(strDurationTimeE3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Decides whether the escalation dialog is shown after a save. The priority is resolved the
    /// same way as in GetUpdCmd. When its sys_allowedit is 1, the four pickers are loaded from the
    /// stored resolve and escalation values, with an empty value setting a picker to null. The
    /// dialog is then opened by setting its window state to Normal. Returns true when the dialog
    /// was opened, which tells the caller not to redirect.
    /// </summary>
    private bool PromptPopup()
    {
        bool bP = false;
        string priorityid = "";
        DataSet dsTemp;
        if (htCtrl["sys_priority"] == null)
        {
            if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
            {
                priorityid = Application["appdefaultpriority"].ToString();
            }
            else
            {
                dsTemp = LibReqTypeDA.GetReqTypeInfo(this.sys_requesttype_idH.Text);
                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                {
                    priorityid = dsTemp.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
        }
        else
        {
            priorityid = GetUserInputDD("sys_priority");
        }
        DataSet dsPro = null;
        if (priorityid != "")
        {
            dsPro = LibPriorityDA.GetPriorityInfo(priorityid);
        }
        if (dsPro != null && dsPro.Tables.Count > 0 && dsPro.Tables[0].Rows.Count > 0)
        {
            DataRow drPri = dsPro.Tables[0].Rows[0];
            if (drPri["sys_allowedit"].ToString() == "1")
            {
                bP = true;
            }
        }

        if (bP)
        {
            //Prepare Date
            string strExpire = GetValue("sys_resolve");
            if (strExpire != "")
            {
                dpExpire.Value = DateTime.Parse(strExpire);
            }
            else
            {
                dpExpire.Value = null;
            }

            string strEsc1 = GetValue("sys_escalate1");
            if (strEsc1 != "")
            {
                dpEsc1.Value = DateTime.Parse(strEsc1);
            }
            else
            {
                dpEsc1.Value = null;
            }

            string strEsc2 = GetValue("sys_escalate2");
            if (strEsc2 != "")
            {
                dpEsc2.Value = DateTime.Parse(strEsc2);
            }
            else
            {
                dpEsc2.Value = null;
            }

            string strEsc3 = GetValue("sys_escalate3");
            if (strEsc3 != "")
            {
                dpEsc3.Value = DateTime.Parse(strEsc3);
            }
            else
            {
                dpEsc3.Value = null;
            }

            dialogEsc.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Loads a WebDropDown from the combo list named strList, always starting with a blank item.
    /// For a new problem, each row with a non-empty isdefault becomes the selection, so the last
    /// such row wins. When the lookup returns no tables, only the blank item is added and the
    /// selection is left as it was.
    /// </summary>
    private void SetDropDown(Infragistics.Web.UI.ListControls.WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(item);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(item);
                if (this.ViewState["sys_problem_id"].ToString() == "")
                {
                    if (dr["isdefault"].ToString() != "")
                    {
                        dd.SelectedValue = dr["listitem"].ToString();
                    }
                }
            }

            // On an existing problem no default is chosen: the blank item is selected, and the
            // caller then selects the stored field value.
            if (this.ViewState["sys_problem_id"].ToString() != "")
            {
                dd.SelectedValue = "";
            }
        }
    }
}
