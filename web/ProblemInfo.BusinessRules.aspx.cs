/*
 * Completes an action, reschedules the actions that depend on it and emails their assignees. It
 * also applies enabled problem business rules to the values entered on the form, and renders long
 * grid text as a short label with a tooltip. Complete_Task reads the completed action's row and
 * stores its finish time and durations. It then rewrites each dependent action's start time and
 * its resolve and escalation deadlines from that action's priority hours. CheckBusinessRule uses
 * MatchSel to test each rule's selection rows against the controls in htCtrlNode and collects the
 * chosen field values in htBRVal, which it saves to ViewState. IgnoreBRVal lets a form node opt
 * out of those values.
 */
using System;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// These public page fields are reset to these defaults on every request: bAllowChange and
    /// bClosed start true, and strTabHeight holds the string "200".
    /// </summary>
    public string strBackImg = "";
    public string strNewPK = "";
    public bool bAllowChange = true;
    public bool bClosed = true;
    public string strTabHeight = "200";

    /// <summary>
    /// Marks the action strActionId complete with DateTime.Now as its finish time, then restarts
    /// its dependent actions. If no action row is found, nothing is written. The stored durations
    /// are cut to whole numbers by the int cast, so a value of 95.8 is stored as "95".
    /// </summary>
    protected void Complete_Task(string strActionId)
    {
        string strReqId;
        string strProbId;
        string strChangeId;
        DataSet dsAction = RequestDA.GetActionById(strActionId);
        if (dsAction == null || dsAction.Tables.Count <= 0 || dsAction.Tables[0].Rows.Count <= 0) return;

        DataRow drAction = dsAction.Tables[0].Rows[0];
        strReqId = drAction["sys_request_id"].ToString();
        strProbId = drAction["sys_problem_id"].ToString();
        strChangeId = drAction["sys_change_id"].ToString();

        string strBeginTime = drAction["sys_actiondate"].ToString();
        if (strBeginTime != "")
        {
            // LoadSus runs before listSus is handed to GetReqDuration. The first non-empty id
            // among request and problem decides the arguments; the change branch and the no-id
            // branch both pass only the begin time.
            if (strReqId != "") LoadSus(strReqId, "", strBeginTime);
            else if (strProbId != "") LoadSus("", strProbId, strBeginTime);
            else if (strChangeId != "") LoadSus("", "", strBeginTime);
            else LoadSus("", "", strBeginTime);

            string strDur = ((int)RequestDA.GetReqDuration(strBeginTime, DateTime.Now, listSus)).ToString();
            // Unlike the call above, this duration call is not given listSus.
            string strDur24 = ((int)RequestDA.GetReqDuration24Min(strBeginTime, DateTime.Now)).ToString();
            RequestDA.UpdActionComplete(strActionId, DateTime.Now, strDur, strDur24);
        }
        else
        {
            // An action with no sys_actiondate has no start to measure from, so both durations are
            // stored as "0".
            RequestDA.UpdActionComplete(strActionId, DateTime.Now, "0", "0");
        }

        DataSet ds = RequestDA.GetActionDepnd(strActionId);
        if (ds != null && ds.Tables.Count > 0)
        {
            // The time is read once, so every rescheduled dependent gets the same sys_actiondate
            // and all its deadlines count from that instant. strBeginSchTime is the string form of
            // that time and is parsed back below.
            DateTime dateTime = DateTime.Now;
            string strBeginSchTime = dateTime.ToString();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strSchActionID = dr["sys_action_id"].ToString();
                if (RequestDA.ActionPreFined(strSchActionID)) //is schedule on prefine time
                {
                    string strPriorityId = "";
                    DataSet dsAc = RequestDA.GetActionById(strSchActionID);
                    if (dsAc != null && dsAc.Tables.Count > 0 && dsAc.Tables[0].Rows.Count > 0)
                    {
                        // If the priority can't be read, strPriorityId stays empty and ds2 stays
                        // null, so all four deadline columns are set to NULL.
                        strPriorityId = dsAc.Tables[0].Rows[0]["sys_actionpriority"].ToString();
                    }

                    // The SET clause is built up piece by piece. Each placeholder is appended
                    // together with its matching parameter, so the final SQL text and the
                    // Parameters collection always agree.
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandText = "";
                    cmd.CommandType = CommandType.Text;

                    string strSql = "UPDATE [action] SET sys_actiondate=@dtNow";

                    SqlParameter param = new SqlParameter();
                    param.ParameterName = "@dtNow";
                    param.Direction = ParameterDirection.Input;
                    param.Value = dateTime;
                    cmd.Parameters.Add(param);

                    DataSet ds2 = null;
                    if (strPriorityId != "") ds2 = LibPriorityDA.GetPriorityInfo(strPriorityId);

                    double dHours = 0;
                    double dEsc1 = 0;
                    double dEsc2 = 0;
                    double dEsc3 = 0;
                    if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr2 = ds2.Tables[0].Rows[0];
                        // An hour value that is empty or not numeric keeps its default of 0, and a
                        // 0 later means that column is cleared.
                        if (LayUtil.IsNumeric(dr2["sys_resolvehours"].ToString())) dHours = double.Parse(dr2["sys_resolvehours"].ToString());
                        if (LayUtil.IsNumeric(dr2["sys_escalate1hours"].ToString())) dEsc1 = double.Parse(dr2["sys_escalate1hours"].ToString());
                        if (LayUtil.IsNumeric(dr2["sys_escalate2hours"].ToString())) dEsc2 = double.Parse(dr2["sys_escalate2hours"].ToString());
                        if (LayUtil.IsNumeric(dr2["sys_escalate3hours"].ToString())) dEsc3 = double.Parse(dr2["sys_escalate3hours"].ToString());
                    }

                    // Deadlines are computed only when at least one hour value is nonzero;
                    // otherwise the else branch sets all four columns to NULL.
                    if ((dHours != 0) || (dEsc1 != 0) || (dEsc2 != 0) || (dEsc3 != 0))
                    {
                        if (strBeginSchTime != "")
                        {
                            // These ids are read again from drAction, the completed action, not
                            // from the dependent action, so LoadSus is given the completed
                            // action's parent before listSus is used below.
                            strReqId = drAction["sys_request_id"].ToString();
                            strProbId = drAction["sys_problem_id"].ToString();
                            strChangeId = drAction["sys_change_id"].ToString();
                            if (strReqId != "") LoadSus(strReqId, "", strBeginSchTime);
                            else if (strProbId != "") LoadSus("", strProbId, strBeginSchTime);
                            else if (strChangeId != "") LoadSus("", "", strBeginSchTime);
                            else LoadSus("", "", strBeginSchTime);

                            DateTime dBeginSch = DateTime.Parse(strBeginSchTime);

                            if (dHours != 0)
                            {
                                // Hours become whole minutes and any fraction is dropped: 1.5
                                // hours gives 90 minutes, while 0.01 hours gives 0.6, which is cut
                                // to 0.
                                TimeSpan ts = new TimeSpan(0, (int)(dHours * 60), 0); //minutes
                                // If GetDurationTime returns an empty string, the column is
                                // written as NULL instead of taking a parameter.
                                string strEstimateTime = RequestDA.GetDurationTime(strBeginSchTime, ts, listSus);
                                if (strEstimateTime != "")
                                {
                                    strSql += ", [sys_resolve]=@sys_resolve";

                                    param = new SqlParameter();
                                    param.ParameterName = "@sys_resolve";
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(strEstimateTime);
                                    cmd.Parameters.Add(param);
                                }
                                else
                                {
                                    strSql += ", [sys_resolve]=NULL";
                                }
                            }
                            else
                            {
                                strSql += ", [sys_resolve]=NULL";
                            }

                            // Escalation levels 1, 2 and 3 repeat the resolve pattern above, each
                            // with its own hours and its own parameter.
                            if (dEsc1 != 0)
                            {
                                TimeSpan ts = new TimeSpan(0, (int)(dEsc1 * 60), 0); //minutes
                                string strEstimateTime = RequestDA.GetDurationTime(strBeginSchTime, ts, listSus);
                                if (strEstimateTime != "")
                                {
                                    strSql += ", [sys_escalate1]=@sys_escalate1";

                                    param = new SqlParameter();
                                    param.ParameterName = "@sys_escalate1";
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(strEstimateTime);
                                    cmd.Parameters.Add(param);
                                }
                                else
                                {
                                    strSql += ", [sys_escalate1]=NULL";
                                }
                            }
                            else
                            {
                                strSql += ", [sys_escalate1]=NULL";
                            }

                            if (dEsc2 != 0)
                            {
                                TimeSpan ts = new TimeSpan(0, (int)(dEsc2 * 60), 0); //minutes
                                string strEstimateTime = RequestDA.GetDurationTime(strBeginSchTime, ts, listSus);
                                if (strEstimateTime != "")
                                {
                                    strSql += ", [sys_escalate2]=@sys_escalate2";

                                    param = new SqlParameter();
                                    param.ParameterName = "@sys_escalate2";
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(strEstimateTime);
                                    cmd.Parameters.Add(param);
                                }
                                else
                                {
                                    strSql += ", [sys_escalate2]=NULL";
                                }
                            }
                            else
                            {
                                strSql += ", [sys_escalate2]=NULL";
                            }

                            if (dEsc3 != 0)
                            {
                                TimeSpan ts = new TimeSpan(0, (int)(dEsc3 * 60), 0); //minutes
                                string strEstimateTime = RequestDA.GetDurationTime(strBeginSchTime, ts, listSus);
                                if (strEstimateTime != "")
                                {
                                    strSql += ", [sys_escalate3]=@sys_escalate3";

                                    param = new SqlParameter();
                                    param.ParameterName = "@sys_escalate3";
                                    param.Direction = ParameterDirection.Input;
                                    param.Value = DateTime.Parse(strEstimateTime);
                                    cmd.Parameters.Add(param);
                                }
                                else
                                {
                                    strSql += ", [sys_escalate3]=NULL";
                                }
                            }
                            else
                            {
                                strSql += ", [sys_escalate3]=NULL";
                            }
                        }
                        else
                        {
                            strSql += ", [sys_resolve]=NULL";
                            strSql += ", [sys_escalate1]=NULL";
                            strSql += ", [sys_escalate2]=NULL";
                            strSql += ", [sys_escalate3]=NULL";
                        }
                    }
                    else
                    {
                        strSql += ", [sys_resolve]=NULL";
                        strSql += ", [sys_escalate1]=NULL";
                        strSql += ", [sys_escalate2]=NULL";
                        strSql += ", [sys_escalate3]=NULL";
                    }

                    // The WHERE clause is always appended after every SET piece, so the statement
                    // has the same shape whichever branches ran.
                    strSql += " WHERE [sys_action_id]=@sys_action_id";
                    param = new SqlParameter();
                    param.ParameterName = "@sys_action_id";
                    param.Direction = ParameterDirection.Input;
                    param.Value = strSchActionID;
                    cmd.Parameters.Add(param);

                    cmd.CommandText = strSql;
                    LayUtilDA.RunSqlCmd(cmd);

                    //send email
                    DataSet dsReqA = RequestDA.GetReqActionInfo(strSchActionID);
                    // The notice goes to the user named on the dependent action, and only when
                    // that user's email is not empty.
                    if (dsReqA != null && dsReqA.Tables.Count > 0 && dsReqA.Tables[0].Rows.Count > 0)
                    {
                        DataRow drA = dsReqA.Tables[0].Rows[0];
                        string strUserName = drA["sys_username"].ToString();
                        DataSet dsUser1 = UserDA.GetUserInfo(strUserName);
                        if (dsUser1 != null && dsUser1.Tables.Count > 0 && dsUser1.Tables[0].Rows.Count > 0)
                        {
                            string strEmail = dsUser1.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strEmail != "")
                            {
                                // The template is picked by the first id column, checked in the
                                // order request, problem, change, that holds a number and whose
                                // application setting is "true". The last branch sends the request
                                // template with no id only when the request setting is "true" and
                                // the request id was not numeric.
                                if (LayUtil.IsNumeric(drA["sys_request_id"].ToString()) && Application["appemailuserassignaction"].ToString() == "true")
                                {
                                    //send email
                                    LayUtil.SendOutEmail(Application, "action_assign_notify", strEmail, strUserName, "", "request", drA["sys_request_id"].ToString(), drA["sys_requestclass_id"].ToString(), RequestDA.GetReqActionMailCmd(strSchActionID));
                                }
                                else if (LayUtil.IsNumeric(drA["sys_problem_id"].ToString()) && Application["appemailproblemuserassignaction"].ToString() == "true")
                                {
                                    //send email
                                    LayUtil.SendOutEmail(Application, "actionproblem_assign_notify", strEmail, strUserName, "", "problem", drA["sys_problem_id"].ToString(), "", ProblemDA.GetProblemActionMailCmd(strSchActionID));
                                }
                                else if (LayUtil.IsNumeric(drA["sys_change_id"].ToString()) && Application["appemailchangeuserassignaction"].ToString() == "true")
                                {
                                    //send email
                                    LayUtil.SendOutEmail(Application, "actionchange_assign_notify", strEmail, strUserName, "", "change", drA["sys_change_id"].ToString(), "", ChangeDA.GetChgActionMailCmd(strSchActionID));
                                }
                                else if (Application["appemailuserassignaction"].ToString() == "true") LayUtil.SendOutEmail(Application, "action_assign_notify", strEmail, strUserName, "", "request", "", "", RequestDA.GetReqActionMailCmd(strSchActionID));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests one selection row of a business rule against the value the user entered in the control
    /// for sys_brsel_field. Both sides are lower-cased, so the match ignores case. For
    /// sys_company_id and sys_eclient_id, and for any field with no entry in htCtrlNode, the user's
    /// value is compared as an empty string.
    /// </summary>
    private bool MatchSel(DataRow dr)
    {
        bool bMatch = false;
        string strField = dr["sys_brsel_field"].ToString();
        string strOp = dr["sys_brsel_op"].ToString();
        string strValue = dr["sys_brsel_value"].ToString().ToLower();

        string strUserInput = "";
        if ((strField != "sys_company_id") && (strField != "sys_eclient_id") && (htCtrlNode[strField] != null))
        {
            strUserInput = GetUserInput((XmlElement)htCtrlNode[strField]);
            // For sys_urgency, sys_impact and sys_itservice the control returns an id, which is
            // replaced by the text in the same-named column of the looked-up row; if no row is
            // found, the id itself is compared.
            if (strField == "sys_urgency")
            {
                DataSet ds1 = LibUrgencyDA.GetItemInfoById(strUserInput);
                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    strUserInput = ds1.Tables[0].Rows[0]["sys_urgency"].ToString();
                }
            }
            else if (strField == "sys_impact")
            {
                DataSet ds1 = LibImpactDA.GetItemInfoById(strUserInput);
                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    strUserInput = ds1.Tables[0].Rows[0]["sys_impact"].ToString();
                }
            }
            else if (strField == "sys_itservice")
            {
                DataSet ds1 = LibITServiceDA.GetItemInfoById(strUserInput);
                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    strUserInput = ds1.Tables[0].Rows[0]["sys_itservice"].ToString();
                }
            }
        }
        strUserInput = strUserInput.ToLower();

        // An operator not listed here leaves bMatch false. For example, op "contains" with value
        // "Net" and input "Network" compares "network" with "net" and matches. With an empty
        // value, "contains", "begins with" and "ends with" match any input.
        switch (strOp)
        {
            case "is":
                if (strUserInput == strValue) bMatch = true;
                break;
            case "is not":
                if (strUserInput != strValue) bMatch = true;
                break;
            case "contains":
                if (strUserInput.IndexOf(strValue) != -1) bMatch = true;
                break;
            case "does not contain":
                if (strUserInput.IndexOf(strValue) == -1) bMatch = true;
                break;
            case "begins with":
                bMatch = strUserInput.StartsWith(strValue);
                break;
            case "ends with":
                bMatch = strUserInput.EndsWith(strValue);
                break;
        }

        return (bMatch);
    }

    /// <summary>
    /// Checks every enabled problem business rule in list order and collects the action values of
    /// the rules that match into htBRVal. htBRVal is emptied at the start of each call. htCtrlNode
    /// and htCols must already be filled, because MatchSel and the custom-field checks read them.
    /// </summary>
    public void CheckBusinessRule()
    {
        htBRVal = new Hashtable();
        DataSet ds = BusinessRuleDA.GetEnableProblemBRList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strBRID = dr["sys_businessrule_id"].ToString();
                string strLogic = dr["sys_businessrule_logic"].ToString();
                bool bAnd = false;
                // Any logic text other than "AND" is treated as OR.
                if (strLogic == "AND") bAnd = true;

                DataSet dsSel = BusinessRuleDA.GetBRSelList(strBRID);
                if (dsSel != null && dsSel.Tables.Count > 0 && dsSel.Tables[0].Rows.Count > 0)
                {
                    // AND starts true and stops at the first row that fails; OR starts false and
                    // stops at the first row that passes, so the remaining MatchSel lookups are
                    // skipped. A rule with no selection rows is never applied.
                    bool bSelected = false;
                    if (bAnd) bSelected = true;
                    foreach (DataRow drSel in dsSel.Tables[0].Rows)
                    {
                        if (bAnd)
                        {
                            bSelected = bSelected && MatchSel(drSel);
                            if (!bSelected) break;
                        }
                        else //or
                        {
                            bSelected = bSelected || MatchSel(drSel);
                            if (bSelected) break;
                        }
                    }
                    //selected
                    if (bSelected)
                    {
                        //get actions
                        DataSet dsAction = BusinessRuleDA.GetBRActionList(strBRID);
                        if (dsAction != null && dsAction.Tables.Count > 0 && dsAction.Tables[0].Rows.Count > 0)
                        {
                            // bRule and the ViewState flag are set as soon as a matching rule has
                            // action rows, even if every one of those actions is later skipped as
                            // invalid.
                            bRule = true;
                            this.ViewState["bRule"] = "true";
                            foreach (DataRow drAction in dsAction.Tables[0].Rows)
                            {
                                string strField = drAction["sys_braction_field"].ToString();
                                string strValue = drAction["sys_braction_value"].ToString();
                                // The first value wins: a field already set by an earlier rule, or
                                // by an earlier row of this rule, is not overwritten.
                                if (htBRVal[strField] == null)
                                {
                                    // A value for one of these known fields is kept only if the
                                    // user, group or library entry it names exists; a failed check
                                    // skips just this action row, and a later row may still set
                                    // the field.
                                    if (strField == "sys_assignedto")
                                    {
                                        //check user exist
                                        if (!UserDA.CheckExistUser(strValue)) continue;
                                    }
                                    else if (strField == "sys_assignedtoanalgroup")
                                    {
                                        //check usergroup exist
                                        if (!UserDA.CheckExistAnaGrp(strValue)) continue;
                                    }
                                    else if (strField == "sys_change_requesttype")
                                    {
                                        //check request type exist
                                        if (!LibChgReqTypeDA.CheckExist(strValue)) continue;
                                    }
                                    else if (strField == "sys_change_status")
                                    {
                                        //check status exist
                                        if (!LibChgStatusDA.CheckExist(strValue)) continue;
                                    }
                                    else if (strField == "sys_urgency")
                                    {
                                        //check urgency exist
                                        if (!LibUrgencyDA.CheckExistId(strValue)) continue;
                                    }
                                    else if (strField == "sys_itservice")
                                    {
                                        //check itservice exist
                                        if (!LibITServiceDA.CheckExistId(strValue)) continue;
                                    }
                                    else if (strField == "sys_impact")
                                    {
                                        //check impact exist
                                        if (!LibImpactDA.CheckExistId(strValue)) continue;
                                    }
                                    else if (strField.Length >= 4)
                                    {
                                        // Fields that don't start with sys_ must appear in htCols,
                                        // and a field whose htCols entry is Integer or Decimal
                                        // needs a numeric value. A field name shorter than four
                                        // characters gets none of these checks and is stored as it
                                        // is.
                                        if (strField.Substring(0, 4) != "sys_")
                                        {
                                            //ignore unexist column
                                            if (htCols[strField] == null) continue;

                                            //ignore value type unmatch
                                            string strCol = htCols[strField].ToString();
                                            if ((strCol == "Integer" || strCol == "Decimal") && !LayUtil.IsNumeric(strValue))
                                            {
                                                continue;
                                            }
                                        }

                                    }

                                    //store value
                                    htBRVal[strField] = strValue;
                                }
                            }
                            // ViewState is written only when a rule matches and has actions; if no
                            // rule matches, the earlier ViewState entry stays as it was.
                            this.ViewState["htBRVal"] = htBRVal;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Tells whether a form node opts out of business-rule values. The IgnoreBRNew attribute is
    /// used when ViewState holds no sys_request_id, and IgnoreBRUpd otherwise. Only the exact text
    /// "true" returns true; a missing attribute reads as an empty string and so gives false.
    /// </summary>
    public bool IgnoreBRVal(XmlElement node)
    {
        string strProbId = "";
        if (this.ViewState["sys_request_id"] != null) strProbId = this.ViewState["sys_request_id"].ToString();
        string strIgnoreBR = "false";
        if (strProbId == "")
        {
            strIgnoreBR = node.GetAttribute("IgnoreBRNew");
        }
        else
        {
            strIgnoreBR = node.GetAttribute("IgnoreBRUpd");
        }
        if (strIgnoreBR == "true")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cell template for a grid column that shows the plain text of one field, shortened and given
    /// a hover tooltip when it is long. Each instance holds its field name and the owning page.
    /// </summary>
    private class GridCell : ITemplate
    {
        private string strField = "";
        private ProblemInfo page = null;
        public GridCell(string Field, ProblemInfo pPage)
        {
            strField = Field;
            page = pPage;
        }
        public void InstantiateIn(Control container)
        {
            // The container's DataItem must be a DataRowView that has the column strField; an
            // empty value leaves the cell with no controls.
            string strContent = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[strField].ToString();
            if (strContent == "") return;

            strContent = LayUtil.RemoveTroublesomeCharacters(strContent);
            // The rich-text editor control is used only to get the plain-text form of the content
            // through its Text property.
            Telerik.Web.UI.RadEditor editor = new Telerik.Web.UI.RadEditor();
            editor.Content = strContent;
            string strText = editor.Text;

            System.Web.UI.WebControls.Label lbText = new Label();
            lbText.Text = strField;
            lbText.ID = "lb" + strField;

            // Text under 15 characters is shown in full. Longer text keeps its first 12 characters
            // plus "...", so a 40-character text shows as 15 characters. The tooltip then carries
            // the full cleaned content rather than the plain text.
            if (strText.Length < 15)
            {
                lbText.Text = strText;
                container.Controls.Add(lbText);
            }
            else
            {
                lbText.Text = strText.Substring(0, 12) + "...";

                Telerik.Web.UI.RadToolTip tt = new Telerik.Web.UI.RadToolTip();
                tt.ID = "tt" + strField;
                tt.TargetControlID = lbText.ID;
                tt.Position = Telerik.Web.UI.ToolTipPosition.BottomCenter;
                tt.Text = strContent;
                tt.Style["Z-Index"] = "20001";
                tt.Width = new Unit("600px");

                container.Controls.Add(lbText);
                container.Controls.Add(tt);
            }
        }
    }
}
