/*
 * Saves the problem form and then sends the user to the next page. Each save button calls
 * SaveProblemData, which runs CheckBusinessRule and CheckInput, then SaveData to insert or update
 * the row. When HistFlag is set, ProcessUpdProblem then writes audit rows, emails new assignees
 * and copies mail attachments. SaveData decides between insert and update from
 * ViewState["sys_problem_id"], and GetUpdCmd builds a parameterised UPDATE from the xmlForm
 * control-to-column map plus priority and target dates. An insert's id is held in strNewProblemId,
 * which SaveItService, SaveAssets and ProcessUpdProblem read, so they must run after SaveData in
 * the same request. LoadDefEscTime fills the escalation date pickers from the priority's hour
 * settings.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.XPath;
using Telerik.Web.UI;

public partial class EProblemInfo : System.Web.UI.Page
{
    #region SQL Command

    /// <summary>
    /// Builds the UPDATE for the current problem. Each xmlForm child maps a form control (element
    /// name) to a column (inner text). Only elements whose name starts with "sys_field" or "field"
    /// and whose column is in htCols become SET clauses, and an empty input writes NULL. Priority
    /// and the resolve, escalate and respond dates are appended after the field clauses, and the
    /// WHERE key comes last.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand myCmd = new SqlCommand();
        myCmd.CommandText = "";
        myCmd.CommandType = CommandType.Text;

        SqlParameter myParm;
        String s;

        // flag stays true until the first field clause is written, so commas are placed only
        // between field clauses.
        Boolean flag = true;
        // reqflag lets only the first element mapped to sys_requesttype_id through, so that column
        // cannot get two SET clauses.
        Boolean reqflag = true;

        s = "UPDATE [problem] SET ";

        foreach (XmlElement item in xmlForm.DocumentElement.ChildNodes)
        {
            // The id is the WHERE key, and the service and asset links are written by
            // SaveItService and SaveAssets, so none of these three gets a SET clause.
            if (item.InnerText == "sys_problem_id") continue;
            if (item.InnerText == "sys_itservice") continue;
            if (item.InnerText == "sys_assetsaffected") continue;

            // A column with no entry in htCols is skipped. Later code also reads htCols for its
            // type name, so the entry must exist.
            if (htCols[item.InnerText] == null) continue;

            if (item.InnerText == "sys_requesttype_id")
            {
                if (!reqflag) continue;
                reqflag = false;
            }

            String val = GetUserInput(item);

            // Time spent goes through RequestDA.Time2Mins before it is bound. An empty value skips
            // the conversion and becomes NULL below.
            if (item.InnerText == "sys_problem_timespent" && val != "")
            {
                val = RequestDA.Time2Mins(val);
            }

            // && binds tighter than ||, so the test is (name starts with "sys_field") or (name
            // starts with "field"). The length checks keep Substring from throwing on shorter
            // names.
            if (item.Name.Length >= 9 && item.Name.Substring(0, 9) == "sys_field"
                || item.Name.Length >= 5 && item.Name.Substring(0, 5) == "field")
            {
                if (!flag)
                {
                    s = s + ",";
                }
                flag = false;

                if (val == "")
                {
                    s = s + "[" + item.InnerText + "]=NULL";
                    continue;
                }

                // The parameter is named after the control and the column after the inner text.
                // For example, element "field3" holding "sys_problemdate" gives
                // "[sys_problemdate]=@field3".
                s = s + "[" + item.InnerText + "]=@" + item.Name;

                myParm = new SqlParameter();
                myParm.ParameterName = "@" + item.Name;
                myParm.Direction = ParameterDirection.Input;

                // The two date columns, and any column htCols types as DateTime, are parsed.
                // DateTime.Parse throws on text it cannot read, and a parsed value not later than
                // DateTime.MinValue is stored as NULL.
                if (item.InnerText == "sys_problemdate"
                    || item.InnerText == "sys_problem_closedate"
                    || htCols[item.InnerText].ToString() == "DateTime")
                {
                    DateTime validDate = DateTime.Parse(val);
                    if (validDate > DateTime.MinValue)
                    {
                        myParm.Value = validDate;
                    }
                    else
                    {
                        myParm.Value = DBNull.Value;
                    }
                }
                else
                {
                    // Any other value passes through LayUtil.RplTm with Application before it is
                    // bound as a string.
                    val = LayUtil.RplTm(Application, val);
                    myParm.Value = val;
                }

                myCmd.Parameters.Add(myParm);

                continue;
            }
        }

        // flagcalres becomes true when the chosen priority has sys_allowedit "1". In that case the
        // stored target dates are left untouched by this command.
        Boolean flagcalres = false;

        String priority = "";

        // With a priority control on the form, its dropdown value is used and no priority clause
        // is added here. Without one, the priority comes from the selected request type's
        // sys_priority_id, or from the application default.
        if (htCtrl["sys_priority"] != null)
        {
            priority = GetUserInputDD("sys_priority");
        }
        else
        {
            // The request type lookup runs only when that control exists and its hidden value is
            // not empty. Otherwise, including an empty selection, appdefaultpriority is used.
            if (htCtrl["sys_requesttype_id"] != null && sys_requesttype_idH.Text != "")
            {
                DataSet dsreqtype = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
                if (dsreqtype != null && dsreqtype.Tables.Count > 0 && dsreqtype.Tables[0].Rows.Count > 0)
                {
                    priority = dsreqtype.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
            else
            {
                priority = Application["appdefaultpriority"].ToString();
            }

            if (priority == "")
            {
                s = s + ", [sys_priority]=NULL";
            }
            else
            {
                s = s + ", [sys_priority]=@sys_priority";

                myParm = new SqlParameter();
                myParm.ParameterName = "@sys_priority";
                myParm.Direction = ParameterDirection.Input;
                myParm.Value = priority;

                myCmd.Parameters.Add(myParm);
            }
        }

        DataSet ds = null;
        if (priority != "")
        {
            ds = LibPriorityDA.GetPriorityInfo(priority);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow r = ds.Tables[0].Rows[0];

                if (r["sys_allowedit"].ToString() == "1")
                {
                    flagcalres = true;
                }
            }
        }

        // Target dates are recomputed only when the priority is not editable and differs from the
        // stored one. For example, stored "2", new "3" and sys_allowedit "0" rewrites all five
        // columns. An unchanged priority appends nothing.
        String oldpr = GetValue("sys_priority");
        if (flagcalres || oldpr == priority)
        {
        }
        else
        {
            // h1 to h5 hold the resolve, escalate 1 to 3 and respond hours. A missing or
            // non-numeric value stays 0, which writes NULL for that target.
            double h1 = 0;
            double h2 = 0;
            double h3 = 0;
            double h4 = 0;
            double h5 = 0;

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow r = ds.Tables[0].Rows[0];

                if (LayUtil.IsNumeric(r["sys_resolvehours"].ToString()))
                {
                    h1 = Double.Parse(r["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(r["sys_escalate1hours"].ToString()))
                {
                    h2 = Double.Parse(r["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(r["sys_escalate2hours"].ToString()))
                {
                    h3 = Double.Parse(r["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(r["sys_escalate3hours"].ToString()))
                {
                    h4 = Double.Parse(r["sys_escalate3hours"].ToString());
                }
                if (LayUtil.IsNumeric(r["sys_respondhours"].ToString()))
                {
                    h5 = Double.Parse(r["sys_respondhours"].ToString());
                }
            }

            String reqdate = GetUserInputDate("sys_problemdate");
            String siteid = GetUserInputText("sys_siteid");

            // When all five hours are zero or the problem date is empty, all five target columns
            // are set to NULL.
            if (h1 != 0 || h2 != 0 || h3 != 0 || h4 != 0 || h5 != 0)
            {
                if (reqdate != "")
                {
                    String problemdate = GetValue("sys_problemdate");
                    DateTime orgdt = DateTime.Parse(problemdate);
                    DateTime dt = DateTime.Parse(reqdate);

                    // LoadSus is called when the site or problem date differs from the stored
                    // values. It runs before the GetDurationTime calls below, which read listSus.
                    if (siteid != GetValue("sys_siteid") || DateTime.Compare(dt, orgdt) != 0)
                    {
                        LoadSus("", GetValue("sys_problem_id"), siteid, reqdate);
                    }

                    if (h1 != 0)
                    {
                        // Hours become whole minutes, truncated by the int cast: 1.5 h gives 90
                        // minutes and 0.01 h gives 0. An empty string from GetDurationTime writes
                        // NULL.
                        TimeSpan tmpts = new TimeSpan(0, (int)(h1 * 60), 0);
                        String res_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (res_date != "")
                        {
                            s = s + ", [sys_resolve]=@sys_resolve";

                            myParm = new SqlParameter();
                            myParm.ParameterName = "@sys_resolve";
                            myParm.Direction = ParameterDirection.Input;
                            myParm.Value = DateTime.Parse(res_date);
                            myCmd.Parameters.Add(myParm);
                        }
                        else
                        {
                            s = s + ", [sys_resolve]=NULL";
                        }
                    }
                    else
                    {
                        s = s + ", [sys_resolve]=NULL";
                    }

                    if (h2 != 0)
                    {
                        TimeSpan tmpts = new TimeSpan(0, (int)(h2 * 60), 0);
                        String escalate1_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (escalate1_date != "")
                        {
                            s = s + ", [sys_escalate1]=@sys_escalate1";

                            myParm = new SqlParameter();
                            myParm.ParameterName = "@sys_escalate1";
                            myParm.Direction = ParameterDirection.Input;
                            myParm.Value = DateTime.Parse(escalate1_date);
                            myCmd.Parameters.Add(myParm);
                        }
                        else
                        {
                            s = s + ", [sys_escalate1]=NULL";
                        }
                    }
                    else
                    {
                        s = s + ", [sys_escalate1]=NULL";
                    }

                    if (h3 != 0)
                    {
                        TimeSpan tmpts = new TimeSpan(0, (int)(h3 * 60), 0);
                        String escalate2_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (escalate2_date != "")
                        {
                            s = s + ", [sys_escalate2]=@sys_escalate2";

                            myParm = new SqlParameter();
                            myParm.ParameterName = "@sys_escalate2";
                            myParm.Direction = ParameterDirection.Input;
                            myParm.Value = DateTime.Parse(escalate2_date);
                            myCmd.Parameters.Add(myParm);
                        }
                        else
                        {
                            s = s + ", [sys_escalate2]=NULL";
                        }
                    }
                    else
                    {
                        s = s + ", [sys_escalate2]=NULL";
                    }

                    if (h4 != 0)
                    {
                        TimeSpan tmpts = new TimeSpan(0, (int)(h4 * 60), 0);
                        String escalate3_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (escalate3_date != "")
                        {
                            s = s + ", [sys_escalate3]=@sys_escalate3";

                            myParm = new SqlParameter();
                            myParm.ParameterName = "@sys_escalate3";
                            myParm.Direction = ParameterDirection.Input;
                            myParm.Value = DateTime.Parse(escalate3_date);
                            myCmd.Parameters.Add(myParm);
                        }
                        else
                        {
                            s = s + ", [sys_escalate3]=NULL";
                        }
                    }
                    else
                    {
                        s = s + ", [sys_escalate3]=NULL";
                    }

                    if (h5 != 0)
                    {
                        TimeSpan tmpts = new TimeSpan(0, (int)(h5 * 60), 0);
                        String respond_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (respond_date != "")
                        {
                            s = s + ", [sys_respond]=@sys_respond";

                            myParm = new SqlParameter();
                            myParm.ParameterName = "@sys_respond";
                            myParm.Direction = ParameterDirection.Input;
                            myParm.Value = DateTime.Parse(respond_date);
                            myCmd.Parameters.Add(myParm);
                        }
                        else
                        {
                            s = s + ", [sys_respond]=NULL";
                        }
                    }
                    else
                    {
                        s = s + ", [sys_respond]=NULL";
                    }
                }
                else
                {
                    s = s + ", [sys_resolve]=NULL";
                    s = s + ", [sys_escalate1]=NULL";
                    s = s + ", [sys_escalate2]=NULL";
                    s = s + ", [sys_escalate3]=NULL";
                    s = s + ", [sys_respond]=NULL";
                }
            }
            else
            {
                s = s + ", [sys_resolve]=NULL";
                s = s + ", [sys_escalate1]=NULL";
                s = s + ", [sys_escalate2]=NULL";
                s = s + ", [sys_escalate3]=NULL";
                s = s + ", [sys_respond]=NULL";
            }
        }

        // The key comes from ViewState, so this command is only meaningful for a problem that
        // already has an id.
        s = s + " WHERE [sys_problem_id]=@sys_problem_id";

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_problem_id";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = ViewState["sys_problem_id"].ToString();

        myCmd.Parameters.Add(myParm);

        // CommandText is set last because s grows through the whole method while parameters are
        // added alongside it.
        myCmd.CommandText = s;

        return myCmd;
    }


    #endregion

    #region Save Data

    // The id of the problem this page has just inserted, as the insert itself returned it.
    string strNewProblemId = "";

    /// <summary>
    /// Inserts a new problem or updates the current one, then rewrites its service and asset links
    /// and links a source request when there is one. A failed insert or update skips the service
    /// and asset links and the request link.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand myCmd;
        Boolean ret = true;

        string sys_problem_id = "";
        if (ViewState["sys_problem_id"] != null)
        {
            sys_problem_id = ViewState["sys_problem_id"].ToString();
        }

        // A form with no id is treated as new. First, the 20 newest rows are checked against the
        // date and assignee that Session stored after this session's last insert. A match skips
        // the insert, leaves ret true and does not set HistFlag.
        if (sys_problem_id == "")
        {
            string Selectcmd1 = "Select Top 20 *from [problem] order by sys_problem_id desc";
            DataSet ds = LayUtilDA.GetDSSQL(Selectcmd1);

            bool flag1 = true;

            if (ds.Tables.Count > 0)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    string tmpprbdate, tmpaddignto;

                    tmpprbdate = r["sys_problemdate"].ToString();
                    tmpaddignto = r["sys_assignedto"].ToString();

                    // Both Session values must already exist. Before the first insert in a session
                    // they are null, and no row is treated as a match.
                    if (Session["chkPrbdate"] != null && Session["assignedto"] != null
                        && tmpprbdate == Session["chkPrbdate"].ToString() && tmpaddignto == Session["assignedto"].ToString())
                    {
                        flag1 = false;
                        break;
                    }
                }
            }

            if (flag1 == true)
            {
                //insert
                myCmd = GetInsCmd();
                // The insert and SET run as one batch, so SCOPE_IDENTITY returns the id generated
                // by this insert and not one from another scope.
                myCmd.CommandText += "; SET @sys_new_problem_id = SCOPE_IDENTITY()";
                myCmd.Parameters.Add("@sys_new_problem_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                ret = LayUtilDA.RunSqlCmd(myCmd);
                // If the insert produced no id, the parameter is null or DBNull and
                // Convert.ToString yields an empty string.
                strNewProblemId = Convert.ToString(myCmd.Parameters["@sys_new_problem_id"].Value);

                HistFlag = true;

                // The new row is read by the id its own insert returned.
                DataSet ds2 = ProblemDA.GetProblemById(strNewProblemId);

                if (ds2.Tables.Count > 0)
                {
                    foreach (DataRow r in ds2.Tables[0].Rows)
                    {
                        // Session now holds the new row's date and assignee, which the check above
                        // compares on the next save in this session.
                        Session["chkPrbdate"] = r["sys_problemdate"].ToString();
                        Session["assignedto"] = r["sys_assignedto"].ToString();
                    }
                }
            }
        }
        else
        {
            // An existing problem is updated with the command from GetUpdCmd, and HistFlag is set
            // so the follow-up steps run.
            myCmd = GetUpdCmd();
            ret = LayUtilDA.RunSqlCmd(myCmd);

            HistFlag = true;
        }

        // The message is only shown here. The method still reaches its return and reports false to
        // SaveProblemData.
        if (ret == false)
        {
            ShowMsg("Failed to Save data.");
        }

        // Links are saved only after a real insert or update. The duplicate-skip path leaves
        // HistFlag as it was, so links may not be saved on that path.
        if (ret && HistFlag)
        {
            SaveItService();
            SaveAssets();
        }

        // A numeric newfromreq means the problem was opened from a request. A saved problem links
        // its own id, a new one the id its insert returned. The link is removed first so the pair
        // is not stored twice.
        String sys_mail_id = this.ViewState["newfromreq"].ToString();
        if (ret && HistFlag && LayUtil.IsNumeric(sys_mail_id))
        {
            String problem_id = sys_problem_id != "" ? sys_problem_id : strNewProblemId;
            String req_id = this.ViewState["newfromreq"].ToString();
            RequestDA.DeLinkReq2Problem(req_id, problem_id);
            RequestDA.LinkReq2Problem(req_id, problem_id);
        }

        return ret;
    }

    /// <summary>
    /// Replaces all service links with the items in the list box. A new record has no id in
    /// ViewState yet, so the id its insert returned is used and there is nothing to clear.
    /// </summary>
    private bool SaveItService()
    {
        // A form without the service control has nothing to save, and this counts as success.
        if (htCtrl["sys_itservice"] == null)
        {
            return true;
        }

        String rid = ViewState["sys_problem_id"].ToString();
        if (rid == "")
        {
            rid = strNewProblemId;
        }
        else
        {
            ProblemDA.ClearItServices(rid);
        }

        RadListBox lbitserv;

        // The list box is looked up by name in phCtrls. If it is missing, an existing problem
        // keeps its services cleared and gets none inserted.
        lbitserv = (RadListBox)phCtrls.FindControl("lbsys_itservice");
        
        if (lbitserv != null)
        {
            for (int i = 0; i < lbitserv.Items.Count; i++)
            {
                // Each item's Value is stored as the service link for the problem.
                ProblemDA.InsItServices(rid, lbitserv.Items[i].Value);
            }
        }

        return true;
    }

    /// <summary>
    /// Replaces the problem's asset links with the items of lbsys_assetsaffected, storing each
    /// item's Text and Value. A new record uses the id its insert returned and has nothing to
    /// clear. pid and rid end up holding the same id on both branches, and both return paths give
    /// true.
    /// </summary>
    private bool SaveAssets()
    {
        // A form without the asset control skips asset saving and reports success.
        if (htCtrl["sys_assetsaffected"] == null)
        {
            return true;
        }

        String rid = ViewState["sys_problem_id"].ToString();
        String pid = "";
        if (rid == "")
        {
            rid = strNewProblemId;
            pid = rid;
        }
        else
        {
            pid = rid;
            ProblemDA.ClearAssets(pid);
        }

        RadListBox lbasset;

        // If the list box is not found, an existing problem ends with its assets cleared and none
        // re-added.
        lbasset = (RadListBox)phCtrls.FindControl("lbsys_assetsaffected");
        
        if (lbasset != null)
        {
            for (int i = 0; i < lbasset.Items.Count; i++)
            {
                ProblemDA.InsAssets(pid, lbasset.Items[i].Text, lbasset.Items[i].Value);
            }
        }

        return true;
    }
    #endregion

    /// <summary>
    /// Runs after a successful save. For a new record it stores the new id and calls the problem
    /// date setup. It then writes audit rows, emails new assignees and copies attachments from a
    /// source mail. It returns false only when the attachment copy fails.
    /// </summary>
    private bool ProcessUpdProblem()
    {
        /////audit
        Boolean newrec = false;
        String prid = "";

        if (ViewState["sys_problem_id"] != null)
        {
            prid = ViewState["sys_problem_id"].ToString();
        }

        if (prid == "")
        {
            newrec = true;

            // For a new record the id its insert returned is stored in ViewState. The redirects
            // that follow read the id from there.
            prid = strNewProblemId;
            ViewState["sys_problem_id"] = prid;

            // For a new problem that ProblemInSus reports true for, ProblemInsertSus gets the
            // form's problem date and the current user, and UpdProblemEsc runs after it.
            if (ProblemDA.ProblemInSus(prid))
            {
                ProblemDA.ProblemInsertSus(prid, GetUserInputDate("sys_problemdate"), Session["User"].ToString());
                ProblemDA.UpdProblemEsc(prid);
            }
        }

        // The setting is lowercased, so any casing of "true" turns on full logging of long text
        // values.
        String secfull = SysDA.GetSettingValue("securityauditproblemdescfull", Application).ToLower();

        if (!newrec)
        {
            // Edit branch: for each field or sys_ control, the stored value (GetValue) is compared
            // with the form input (GetUserInput). Only differences are audited. The minute and
            // time-spent columns are never audited.
            foreach (XmlElement item in xmlForm.DocumentElement.ChildNodes)
            {
                if (item.Name.Length >= 5 && item.Name.Substring(0, 5).ToLower() == "field" ||
                    item.Name.Length >= 4 && item.Name.Substring(0, 4).ToLower() == "sys_"
                    )
                {
                    if (item.InnerText == "sys_problem_hdmins") continue;
                    if (item.InnerText == "sys_problem_24mins") continue;
                    if (item.InnerText == "sys_problem_timespent") continue;

                    String svalue = GetValue(item.InnerText);
                    String avalue = GetUserInput(item);
                    if (svalue != avalue)
                    {
                        if (htCols[item.InnerText] != null)
                        {
                            if (htCols[item.InnerText].ToString() == "Text")
                            {
                                // Text longer than the column size is logged as a placeholder
                                // unless full logging is on. For example, size 255 and a
                                // 300-character input logs "(Large Text Field Edit)".
                                if (avalue.Length > Int32.Parse(htColSize[item.InnerText].ToString()) && secfull != "true")
                                {
                                    avalue = "(Large Text Field Edit)";
                                }
                            }
                            else if (htCols[item.InnerText].ToString() == "DateTime")
                            {
                                // Two date strings that differ in text but parse to the same
                                // moment are not audited. If either side is empty, the change is
                                // logged.
                                if (svalue != "" && avalue != "" && DateTime.Compare(DateTime.Parse(svalue), DateTime.Parse(avalue)) == 0)
                                {
                                    continue;
                                }
                            }
                        }

                        ProblemDA.InsProblemAudit(prid, DateTime.Now, Session["User"].ToString(), "'Edited'", item.InnerText, svalue, avalue);
                    }
                }
            }
        }
        else
        {
            // Create branch: each non-empty input is logged with "<NULL>" as its old value, and
            // empty inputs are not logged.
            foreach (XmlElement item in xmlForm.DocumentElement.ChildNodes)
            {
                if (item.Name.Length >= 5 && item.Name.Substring(0, 5).ToLower() == "field" ||
                    item.Name.Length >= 4 && item.Name.Substring(0, 4).ToLower() == "sys_"
                    )
                {
                    if (item.InnerText == "sys_problem_hdmins") continue;
                    if (item.InnerText == "sys_problem_24mins") continue;
                    if (item.InnerText == "sys_problem_timespent") continue;

                    String svalue = "<NULL>";
                    String avalue = GetUserInput(item);
                    if (avalue != "")
                    {
                        if (htCols[item.InnerText] != null)
                        {
                            if (htCols[item.InnerText].ToString() == "Text")
                            {
                                if (avalue.Length > Int32.Parse(htColSize[item.InnerText].ToString()) && secfull != "true")
                                {
                                    avalue = "(Large Text Field Edit)";
                                }
                            }
                        }

                        ProblemDA.InsProblemAudit(prid, DateTime.Now, Session["User"].ToString(), "'Created'", item.InnerText, svalue, avalue);
                    }
                }
            }
        }

        /////check email
        String oassignto = GetValue("sys_assignedto");
        String assignto = GetUserInputText("sys_assignedto");

        String oassigntogroup = GetValue("sys_assignedtoanalgroup");
        String assigntogroup = GetUserInputText("sys_assignedtoanalgroup");

        // A new record has no prior assignee, so any user or group on the form counts as a change
        // and can trigger the emails.
        if (newrec)
        {
            oassignto = "";
            oassigntogroup = "";
        }

        if (oassignto != assignto || oassigntogroup != assigntogroup)
        {
            // The user email goes out only when this setting is "true" and the user changed. It is
            // skipped when the user has no row or no address. The sender is the current user only
            // when the signature setting is "true"; otherwise an empty sender is passed.
            if (SysDA.GetSettingValue("appemailproblemassignuserflag", Application) == "true" && oassignto != assignto)
            {
                //email assigned to
                DataSet ds = UserDA.GetUserInfo(assignto);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    String toemail;

                    toemail = ds.Tables[0].Rows[0]["sys_email"].ToString();
                    if (toemail != "")
                    {
                        String emailfrom = "";
                        if (SysDA.GetSettingValue("appemailproblemassignuserflagsignature", Application) == "true")
                        {
                            emailfrom = Session["User"].ToString();
                        }

                        LayUtil.SendOutEmail(Application, "problem_assign_user", toemail, assignto, "", "problem", prid, "", ProblemDA.GetProblemMailCmd(prid), emailfrom);
                    }
                }
            }

            if (SysDA.GetSettingValue("appemailproblemassignusergroupflag", Application) == "true" && oassigntogroup != assigntogroup)
            {
                //email assigned to
                String toemail = "";

                DataSet usergroup = null;
                // The first part of this test repeats the outer check, so the choice rests on
                // assignto. Group addresses are fetched for the group only when no user is
                // assigned; otherwise GetReqGrpEMail gets an empty name.
                if (SysDA.GetSettingValue("appemailproblemassignusergroupflag", Application) == "true" && assignto == "")
                {
                    usergroup = RequestDA.GetReqGrpEMail(assigntogroup);
                }
                else
                {
                    usergroup = RequestDA.GetReqGrpEMail("");
                }

                if (usergroup != null && usergroup.Tables.Count > 0 && usergroup.Tables[0].Rows.Count > 0)
                {
                    // One email is sent per returned row that has an address, named by that row's
                    // sys_username.
                    foreach (DataRow r in usergroup.Tables[0].Rows)
                    {
                        toemail = r["sys_email"].ToString();
                        if (toemail != "")
                        {
                            LayUtil.SendOutEmail(Application, "problem_assign_usergroup", toemail, r["sys_username"].ToString(), "", "problem", prid, "", ProblemDA.GetProblemMailCmd(prid));
                        }
                    }
                }
            }
        }

        /////copy email attachement
        String sys_mail_id = this.ViewState["sys_mail_id"].ToString();
        // A numeric sys_mail_id means the problem came from an incoming mail. The mail is deleted
        // only after all attachments are copied. A failed copy shows a message and returns false,
        // so the caller does not redirect.
        if (LayUtil.IsNumeric(sys_mail_id))
        {
            if (ProblemDA.CopyAttachFrmMail(sys_mail_id, prid))
            {
                MailDA.DelMailIn(sys_mail_id);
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
    /// Order matters: CheckBusinessRule, then CheckInput, then SaveData, and ProcessUpdProblem only
    /// when SaveData set HistFlag. A save that skipped the insert as a duplicate still returns true
    /// without auditing or emailing.
    /// </summary>
    private bool SaveProblemData()
    {
        CheckBusinessRule();

        if (!CheckInput())
        {
            return false;
        }

        if (!SaveData())
        {
            return false;
        }

        if (HistFlag)
        {
            if (!ProcessUpdProblem())
            {
                return false;
            }

            return true;
        }
        else if (!HistFlag)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the page to return to: pending mail when the problem came from a mail, the source
    /// request when opened from one, the page named by "from", or otherwise the current user's
    /// problem list. An unrecognised "from" value returns an empty string.
    /// </summary>
    private string GetListURL()
    {
        String strURL = "";

        // Session["ProblemList"] is cleared on every call, including from the cancel button.
        Session["ProblemList"] = "";

        if (LayUtil.IsNumeric(this.ViewState["sys_mail_id"].ToString()))
        {
            strURL = "UserEmailPending.aspx";
        }
        else if (LayUtil.IsNumeric(this.ViewState["newfromreq"].ToString()))
        {
            strURL = "ReqInfo.aspx?sys_request_id=" + this.ViewState["newfromreq"];
        }
        else if (this.ViewState["from"].ToString() != "")
        {
            if (this.ViewState["from"].ToString() == "req")
            {
                strURL = "ReqInfo.aspx?field=" + this.ViewState["field"] +
                    "&sys_request_id=" + this.ViewState["sys_request_id"];
            }
            else if (this.ViewState["from"].ToString() == "change")
            {
                strURL = "ChangeInfo.aspx?field=" + this.ViewState["field"] +
                    "&sys_change_id=" + this.ViewState["sys_change_id"];
            }
            else if (this.ViewState["from"].ToString() == "asset")
            {
                // The asset page's ids are read from the query string of this request, not from
                // ViewState.
                strURL = "AWAssetInfoRPC.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID") +
                    "&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id");
            }
        }
        else
        {
            strURL = "EUserProblem.aspx?user=" + Session["User"].ToString();
        }

        return strURL;
    }

    /// <summary>
    /// Saves, then stores the return page in ViewState["PostConfirmURL"]. The redirect happens here
    /// only when PromptPopup returns false; otherwise the target stays in ViewState for a later
    /// request.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = GetListURL();

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// For a new problem, ProcessUpdProblem has already written the new id into ViewState, so the
    /// status page URL carries it.
    /// </summary>
    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemChgStatus.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Same save-then-redirect pattern, targeting the task page for this problem.
    /// </summary>
    protected void sys_button3_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "UserTask.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Leaves without saving or running any check, and without PromptPopup.
    /// </summary>
    protected void sys_button4_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect(GetListURL());
    }
    
    /// <summary>
    /// Same save-then-redirect pattern, targeting the history page.
    /// </summary>
    protected void sys_button5_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemHistory.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Same save-then-redirect pattern, targeting the attachment page.
    /// </summary>
    protected void sys_button6_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemAttach.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Same save-then-redirect pattern, targeting the comment page.
    /// </summary>
    protected void sys_button7_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "EProblemComment.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Redirects straight to ReqCopy with ViewState["sys_request_id"] and no PromptPopup step. On
    /// failure, the message may appear after one already shown by the save.
    /// </summary>
    protected void sys_button10_Click(object sender, ImageClickEventArgs e)
    {
        if (!SaveProblemData())
        {
            ShowMsg("Failed to save data.");
            return;
        }
        else
        {
            Response.Redirect("ReqCopy.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    /// <summary>
    /// Same as the copy button, but redirects to ReqChgClass.
    /// </summary>
    protected void sys_button11_Click(object sender, ImageClickEventArgs e)
    {
        if (!SaveProblemData())
        {
            ShowMsg("Failed to save data.");
            return;
        }
        else
        {
            Response.Redirect("ReqChgClass.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    /// <summary>
    /// Same save-then-redirect pattern, targeting the callback page.
    /// </summary>
    protected void sys_button12_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemCallback.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Same save-then-redirect pattern, targeting the cost page.
    /// </summary>
    protected void sys_button13_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemCost.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Same save-then-redirect pattern, targeting the link page.
    /// </summary>
    protected void sys_button14_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemLink.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Fills the resolve and three escalation date pickers from the problem date plus the
    /// priority's hours, but only when the priority has sys_allowedit "1". Respond hours are not
    /// read here. A non-editable or unknown priority leaves the pickers as they are.
    /// </summary>
    private void LoadDefEscTime()
    {
        Boolean flag = false;
        String priority = "";

        // Unlike GetUpdCmd, a form without a priority control goes straight to the application
        // default, with no request type lookup.
        if (htCtrl["sys_priority"] == null)
        {
            priority = Application["appdefaultpriority"].ToString();
        }
        else
        {
            priority = GetUserInputDD("sys_priority");
        }

        DataSet ds = null;
        if (priority != "")
        {
            ds = LibPriorityDA.GetPriorityInfo(priority);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow r = ds.Tables[0].Rows[0];

                if (r["sys_allowedit"].ToString() == "1")
                {
                    flag = true;
                }
            }
        }

        if (flag)
        {
            double h1 = 0;
            double h2 = 0;
            double h3 = 0;
            double h4 = 0;

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow r = ds.Tables[0].Rows[0];

                if (LayUtil.IsNumeric(r["sys_resolvehours"].ToString()))
                {
                    h1 = Double.Parse(r["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(r["sys_escalate1hours"].ToString()))
                {
                    h2 = Double.Parse(r["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(r["sys_escalate2hours"].ToString()))
                {
                    h3 = Double.Parse(r["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(r["sys_escalate3hours"].ToString()))
                {
                    h4 = Double.Parse(r["sys_escalate3hours"].ToString());
                }
            }

            String reqdate = GetUserInputDate("sys_problemdate");
            String siteid = GetUserInputText("sys_siteid");

            // Nothing is set when every hour value is zero or the problem date is empty.
            if (h1 != 0 || h2 != 0 || h3 != 0 || h4 != 0)
            {
                if (reqdate != "")
                {
                    String problemdate = GetValue("sys_problemdate");

                    DateTime tmp1 = DateTime.Parse(reqdate);
                    DateTime tmp2 = DateTime.Parse(problemdate);

                    if (h1 != 0)
                    {
                        // The hours are truncated to whole minutes as in GetUpdCmd: 2.25 h gives
                        // 135 minutes. A picker keeps its value when GetDurationTime returns an
                        // empty string.
                        TimeSpan tmpts = new TimeSpan(0, (int)(h1 * 60), 0);
                        String res_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (res_date != "")
                        {
                            dpExpire.Value = DateTime.Parse(res_date);
                        }
                    }

                    // Escalation 1 uses the same rule and fills dpEsc1.
                    if (h2 != 0)
                    {
                        TimeSpan tmpts = new TimeSpan(0, (int)(h2 * 60), 0);
                        String escalate1_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (escalate1_date != "")
                        {
                            dpEsc1.Value = DateTime.Parse(escalate1_date);
                        }
                    }

                    // Escalation 2 uses the same rule and fills dpEsc2.
                    if (h3 != 0)
                    {
                        TimeSpan tmpts = new TimeSpan(0, (int)(h3 * 60), 0);
                        String escalate2_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (escalate2_date != "")
                        {
                            dpEsc2.Value = DateTime.Parse(escalate2_date);
                        }
                    }

                    // Escalation 3 uses the same rule and fills dpEsc3.
                    if (h4 != 0)
                    {
                        TimeSpan tmpts = new TimeSpan(0, (int)(h4 * 60), 0);
                        String escalate3_date = RequestDA.GetDurationTime(reqdate, tmpts, listSus);
                        if (escalate3_date != "")
                        {
                            dpEsc3.Value = DateTime.Parse(escalate3_date);
                        }
                    }
                }
            }
        }
    }
}
