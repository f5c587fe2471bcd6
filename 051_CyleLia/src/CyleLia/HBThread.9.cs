using PriteTixConvertCs.LaytoncsDB;
using PriteTixConvertCs.LaytoncsDB.NotCompiled;
using System;
using System.Collections;
using System.Linq;
using System.Data;

namespace CyleLia
{
    public partial class HBThread
    {
        #region Current CheckBusinessRule Working

        public void CheckBusinessRule()
        {

            // htBRVal is rebuilt on each call, so values from an earlier run never carry over.
            htBRVal = new Hashtable();

            //Get all enable request BR data.

            DataSet ds = BusinessRuleDA.GetEnableReqBRList();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr1 in ds.Tables[0].Rows)
                {
                    string reqBRId = dr1["sys_businessrule_id"].ToString();

                    string reqLogic = dr1["sys_businessrule_logic"].ToString();

                    // Any logic value other than exactly "AND", including empty or lowercase
                    // "and", is treated as OR.
                    Boolean blnCondition = false;
                    if (reqLogic == "AND")
                    {
                        blnCondition = true;
                    }

                    DataSet dsBRSel = BusinessRuleDA.GetBRSelList(reqBRId);

                    DataSet dsBRAct;

                    if (dsBRSel != null && dsBRSel.Tables.Count > 0 && dsBRSel.Tables[0].Rows.Count > 0)
                    {
                        // AND starts from true and OR starts from false, so each condition can
                        // only narrow or widen the result. A rule with no condition rows is
                        // skipped entirely.
                        Boolean blnMatchSel = false;
                        if (blnCondition)
                        {
                            blnMatchSel = true;
                        }
                        foreach (DataRow dr in dsBRSel.Tables[0].Rows)
                        {
                            if (blnCondition)
                            {
                                // In AND mode the first failing condition ends the loop. In OR
                                // mode the first passing one ends it, so later conditions are not
                                // evaluated.
                                blnMatchSel = blnMatchSel && MatchSel(dr);
                                if (blnMatchSel)
                                {
                                    continue;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                blnMatchSel = blnMatchSel || MatchSel(dr);
                                if (blnMatchSel)
                                {
                                    break;
                                }
                            }
                        }

                        if (blnMatchSel)
                        {
                            dsBRAct = BusinessRuleDA.GetBRActionList(reqBRId);
                            if (dsBRAct != null && dsBRAct.Tables.Count > 0 && dsBRAct.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsBRAct.Tables[0].Rows)
                                {
                                    string fieldname = dr["sys_braction_field"].ToString();
                                    string val = dr["sys_braction_value"].ToString();

                                    // The first rule to set a field wins. Later enabled rules that
                                    // target the same field are ignored in this pass, because
                                    // htBRVal is keyed by field name.
                                    if (htBRVal[fieldname] == null)
                                    {
                                        if (fieldname == "sys_assignedto")
                                        {
                                            if (!ReqDA.CheckExistUser(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_assignedtoanalgroup")
                                        {
                                            if (!ReqDA.CheckExistAnaGrp(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requestclass_id")
                                        {
                                            if (!ReqDA.CheckExistReqClassId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requesttype_id")
                                        {
                                            if (!ReqDA.CheckReqTypeExist(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requeststatus")
                                        {
                                            if (!ReqDA.CheckExistReqStatusId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requestpriority")
                                        {
                                            if (!ReqDA.CheckExistPri(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_urgency")
                                        {
                                            if (!ReqDA.CheckExistUrgencyId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_itservice")
                                        {
                                            if (!ReqDA.CheckExistItServiceId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_impact")
                                        {
                                            if (!ReqDA.CheckExistImpactId(val))
                                                continue;
                                        }
                                        else if (fieldname.Length >= 4)
                                        {
                                            if (fieldname.Substring(0, 4) != "sys_")
                                            {
                                                string fieldtype = LayUtilDA.GetFieldType("request", fieldname);
                                                if ((fieldtype == "Integer" || fieldtype == "Decimal") && !LayUtilDA.IsNumeric(val))
                                                    continue;
                                            }
                                        }
                                        // This is reached only when the value passed the check for
                                        // its field. Values that fail a check leave the field open
                                        // for a later rule to fill.
                                        htBRVal[fieldname] = val;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Old working method
        private bool MatchSel1(DataRow dr, DataRow drRequest)
        {
            string fpatt1 = dr["sys_brsel_field"].ToString();
            string fpatt2 = dr["sys_brsel_op"].ToString();
            // The rule value is lowercased once here to match the lowercased request value.
            string fpatt3 = dr["sys_brsel_value"].ToString().ToLower();

            string fval = "";
            // The sys_eclient_id field is compared by its raw value. The sys_company_id field is
            // resolved to a company name first, so rule values for it must hold names, not ids. A
            // missing column in either case makes the condition false instead of throwing.
            if (fpatt1 == "sys_company_id" || fpatt1 == "sys_eclient_id") // client can be parent or child company
            {
                if (fpatt1 == "sys_eclient_id")
                {
                    try
                    {
                        fval = drRequest[fpatt1].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else if (fpatt1 == "sys_company_id") // can be parent or child company
                {
                    string deptId = "";
                    try
                    {
                        deptId = drRequest[fpatt1].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    fval = ReqDA.GetComNameFrmDeptId(deptId); // retriving company name
                }
            }
            else if (fpatt1 == "sys_requestclass_id")
            {
                fval = drRequest[fpatt1].ToString();
            }
            else if (fpatt1 == "sys_createdby")
            {
                fval = drRequest[fpatt1].ToString();
            }
            else if (fpatt1 == "sys_changestatus_date")
            {
                fval = drRequest[fpatt1].ToString();
            }
            else if (fpatt1 == "sys_requeststatus")
            {
                // Status, urgency and impact are compared by display name, not by id. All
                // comparisons are case-insensitive, because both sides are lowercased.
                fval = ReqDA.GetRequestStatusNameById(drRequest[fpatt1].ToString());
            }
            else if (fpatt1 == "sys_urgency")
            {
                fval = ReqDA.GetRequestUrgencyNameById(drRequest[fpatt1].ToString());
            }
            else if (fpatt1 == "sys_impact")
            {
                fval = ReqDA.GetRequestImpactNameById(drRequest[fpatt1].ToString());
            }
            else if (drRequest[fpatt1] != null)
            {
                fval = drRequest[fpatt1].ToString();
            }

            fval = fval.ToLower();

            // Matching for value and operator
            bool blnMatch = false;

            switch (fpatt2)
            {
                case IS:
                    if (fval == fpatt3)
                        blnMatch = true;
                    break;

                case IS_NOT:
                    if (fval != fpatt3)
                        blnMatch = true;
                    break;

                case CONTAINS:
                    if (fval.IndexOf(fpatt3) != -1)
                        blnMatch = true;
                    break;
                case "exact":
                    if (fval.IndexOf(fpatt3) != -1)
                    {
                        string inputString = fval;

                        // A single-word pattern tested against multi-word text must equal one
                        // whole word split on spaces or tabs. For example, "net" is found inside
                        // "dot network" but matches no word there, so the result stays false.
                        if (inputString.Contains(' ') && !fpatt3.Contains(' '))
                        {
                            // Break down by spaces if present
                            string[] words = inputString.Split(new char[] { ' ', '\t' });

                            for (int j = 0; j < words.Length; j++)
                            {
                                if (words[j] == fpatt3)
                                {
                                    blnMatch = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // When the text has no space, or the pattern itself has a space, only
                            // an ordinal equality of the whole lowercased value counts. An IndexOf
                            // hit alone is not enough.
                            blnMatch = fval.Equals((string)fpatt3, StringComparison.Ordinal);
                        }
                    }
                    break;

                case DOES_NOT_CONTAIN:
                    if (fval.IndexOf(fpatt3) == -1)
                        blnMatch = true;
                    break;

                case "begins with":
                    blnMatch = fval.StartsWith(fpatt3) ? true : false;
                    break;

                case ENDS_WITH:
                    blnMatch = fval.EndsWith(fpatt3) ? true : false;
                    break;

                case AFTER:
                    DateTime dtLastcommment = DateTime.MinValue;
                    DateTime dtSysChgStatus = DateTime.MinValue;
                    double longTimeElapsed = 0;
                    //Update Variable for Request Suspend
                    listSus = null;
                    htOpenHr = null;
                    htCloseHr = null;

                    string requestId = Convert.ToString((object)drRequest["sys_request_id"]);
                    string siteId = Convert.ToString((object)drRequest["sys_siteid"]);

                    if (!string.IsNullOrEmpty(Convert.ToString((object)drRequest["sys_lastcommentdate"])))
                    {
                        dtLastcommment = Convert.ToDateTime((string)(drRequest["sys_lastcommentdate"].ToString()));
                    }

                    if (!string.IsNullOrEmpty(Convert.ToString((object)drRequest["sys_changestatus_date"])))
                    {
                        dtSysChgStatus = Convert.ToDateTime((string)(drRequest["sys_changestatus_date"].ToString()));
                    }

                    // Elapsed time counts from the later of the last comment and the last status
                    // change. When both are unset, or both are equal, elapsed stays 0, so "after"
                    // cannot match.
                    if (dtLastcommment > DateTime.MinValue && dtLastcommment > dtSysChgStatus)
                    {
                        LoadSus(requestId, "", siteId, dtLastcommment.ToString());
                        longTimeElapsed = ReqDA.GetReqDuration(dtLastcommment.ToString(), DateTime.Now, listSus);
                    }
                    else if (dtSysChgStatus > DateTime.MinValue && dtSysChgStatus > dtLastcommment)
                    {
                        LoadSus(requestId, "", siteId, dtSysChgStatus.ToString());
                        longTimeElapsed = ReqDA.GetReqDuration(dtSysChgStatus.ToString(), DateTime.Now, listSus);
                    }
                    // The rule value must parse as an Int32, or Convert throws. The threshold is
                    // the value times 60, so a value of 3 gives 180, in the units GetReqDuration
                    // returns.
                    double hourValue = Convert.ToInt32((string)(fpatt3)) * 60;
                    if (longTimeElapsed > hourValue)
                        blnMatch = true;
                    break;
                case "within":
                    DateTime dtLastCmt = DateTime.MinValue;
                    //Update Variable for Request Suspend
                    if (!string.IsNullOrEmpty(Convert.ToString((object)drRequest["sys_lastcommentdate"])))
                    {
                        dtLastCmt = Convert.ToDateTime((string)(drRequest["sys_lastcommentdate"].ToString()));
                    }
                    double longTimeAgo = 0;
                    listSus = null;
                    htOpenHr = null;
                    htCloseHr = null;

                    string requestIds = Convert.ToString((object)drRequest["sys_request_id"]);
                    string siteIds = Convert.ToString((object)drRequest["sys_siteid"]);

                    if (dtLastCmt > DateTime.MinValue)
                    {
                        LoadSus(requestIds, "", siteIds, dtLastCmt.ToString());
                        longTimeAgo = ReqDA.GetReqDuration(dtLastCmt.ToString(), DateTime.Now, listSus);
                    }

                    // Same scaling as "after": the value times 60. With no last comment date,
                    // elapsed stays 0, so "within" matches for any non-negative value.
                    double hourValuee = Convert.ToInt32((string)(fpatt3)) * 60;
                    if (longTimeAgo <= hourValuee)
                        blnMatch = true;
                    break;
                // An unknown operator never matches, so under AND it makes the whole rule fail.
                default:
                    break;
            }

            return blnMatch;
        }

        /// <summary>
        /// Requests are loaded only when the first condition's field is sys_changestatus_date or
        /// sys_lastcommentdate. Rules whose first condition is any other field never run here.
        /// </summary>
        public void CheckBusinessRule1()
        {

            DataSet ds = BusinessRuleDA.GetEnableReqBRList();

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow drBR in ds.Tables[0].Rows)
                {
                    string requestBRId = drBR["sys_businessrule_id"].ToString();

                    string reqLogic = drBR["sys_businessrule_logic"].ToString();

                    Boolean blnCondition = false;
                    if (reqLogic == "AND")
                    {
                        blnCondition = true;
                    }

                    DataSet dsBRSel = BusinessRuleDA.GetBRSelList(requestBRId);

                    if (dsBRSel != null && dsBRSel.Tables.Count > 0 && dsBRSel.Tables[0].Rows.Count > 0)
                    {

                        DataSet dsRequests;

                        // The request set depends only on the first condition row, while the
                        // matching below still uses every row.
                        if (dsBRSel.Tables[0].Rows[0]["sys_brsel_field"].ToString() == "sys_changestatus_date")
                        {
                            dsRequests = ReqDA.GetAllRequestWithUpdatedStatus();
                            if (dsRequests != null && dsRequests.Tables.Count > 0 && dsRequests.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drRequest in dsRequests.Tables[0].Rows)
                                {
                                    CheckBusinessRuleforRequest(drRequest, dsBRSel, blnCondition, requestBRId);
                                }

                            }
                        }
                        else if (dsBRSel.Tables[0].Rows[0]["sys_brsel_field"].ToString() == "sys_lastcommentdate")
                        {
                            dsRequests = ReqDA.GetAllRequestWithlastCommentDate();
                            if (dsRequests != null && dsRequests.Tables.Count > 0 && dsRequests.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drRequest in dsRequests.Tables[0].Rows)
                                {
                                    CheckBusinessRuleforRequest(drRequest, dsBRSel, blnCondition, requestBRId);
                                }
                            }
                        }

                    }
                }
            }
        }


        /// <summary>
        /// This applies one rule to one request. Each action that passes its check is written to
        /// the database straight away, and actions are processed in row order.
        /// </summary>
        private void CheckBusinessRuleforRequest(DataRow drRequest, DataSet dsBRSel, Boolean blnCondition, string strBRId)
        {
            Boolean blnMatchSel = false;

            if (blnCondition)
            {
                blnMatchSel = true;
            }
            foreach (DataRow dr in dsBRSel.Tables[0].Rows)
            {
                if (blnCondition)
                {
                    blnMatchSel = blnMatchSel && MatchSel1(dr, drRequest);
                    if (blnMatchSel)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    blnMatchSel = blnMatchSel || MatchSel1(dr, drRequest);
                    if (blnMatchSel)
                    {
                        break;
                    }
                }
            }
            if (blnMatchSel)
            {
                DataSet dsBRAct = BusinessRuleDA.GetBRActionList(strBRId);
                if (dsBRAct != null && dsBRAct.Tables.Count > 0 && dsBRAct.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsBRAct.Tables[0].Rows)
                    {
                        string fieldname = dr["sys_braction_field"].ToString();
                        string val = dr["sys_braction_value"].ToString();


                        // Each action is written only if its value passes the same existence and
                        // numeric checks used in CheckBusinessRule. A value that fails is skipped
                        // without stopping the other actions.
                        if (fieldname == "sys_assignedto")
                        {
                            if (!ReqDA.CheckExistUser(val))
                                continue;
                        }
                        else if (fieldname == "sys_assignedtoanalgroup")
                        {
                            if (!ReqDA.CheckExistAnaGrp(val))
                                continue;
                        }
                        else if (fieldname == "sys_requestclass_id")
                        {
                            if (!ReqDA.CheckExistReqClassId(val))
                                continue;
                        }
                        else if (fieldname == "sys_requesttype_id")
                        {
                            if (!ReqDA.CheckReqTypeExist(val))
                                continue;
                        }
                        else if (fieldname == "sys_requeststatus")
                        {
                            if (!ReqDA.CheckExistReqStatusId(val))
                                continue;
                        }
                        else if (fieldname == "sys_requestpriority")
                        {
                            if (!ReqDA.CheckExistPri(val))
                                continue;
                        }
                        else if (fieldname == "sys_urgency")
                        {
                            if (!ReqDA.CheckExistUrgencyId(val))
                                continue;
                        }
                        else if (fieldname == "sys_itservice")
                        {
                            if (!ReqDA.CheckExistItServiceId(val))
                                continue;
                        }
                        else if (fieldname == "sys_impact")
                        {
                            if (!ReqDA.CheckExistImpactId(val))
                                continue;
                        }
                        else if (fieldname.Length >= 4)
                        {
                            if (fieldname.Substring(0, 4) != "sys_")
                            {
                                string fieldtype = LayUtilDA.GetFieldType("request", fieldname);
                                if ((fieldtype == "Integer" || fieldtype == "Decimal") && !LayUtilDA.IsNumeric(val))
                                    continue;
                            }
                        }

                        // A status email is sent only when the update reports success. drRequest
                        // still holds the values read before the update, and the notification
                        // relies on that.
                        if (ReqDA.UpdateRequest((string)drRequest["sys_request_id"].ToString(), (string)fieldname, (string)val))
                        {
                            if (fieldname.Equals("sys_requeststatus"))
                            {
                                //Sent Out E-Mail Notification
                                SendEmailRequestStatusChangeNotification(drRequest, val);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// This is called after the status update, but drRequest keeps the pre-update status. That
        /// is why reqstatus holds the old status and newStatus holds the new one.
        /// </summary>
        private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus)
        {
            string reqstatus = Convert.ToString(drRequest["sys_requeststatus"]);

            string setting_reqid = Convert.ToString((object)drRequest["sys_request_id"]);
            string setting_requestclass_id = Convert.ToString((object)drRequest["sys_requestclass_id"]);

            DataSet dsRequestStatusInfo = UserDA.Getstatus(newStatus);
            if (dsRequestStatusInfo != null && dsRequestStatusInfo.Tables.Count > 0 && dsRequestStatusInfo.Tables[0].Rows.Count > 0)
            {
                String setting_reqstatus = Convert.ToString((object)dsRequestStatusInfo.Tables[0].Rows[0]["sys_suspend"]);
                // A status whose sys_suspend is "2" sends the close emails, whether or not the
                // status actually changed. Any other status sends change emails only when the old
                // and new status ids differ.
                if (setting_reqstatus == "2")
                {

                    //Send Email To UserGroup
                    if (htSetting["appemailcloseusergroupflag"].ToString() == "true")
                    {
                        string reqtousergrp = drRequest["sys_assignedtoanalgroup"].ToString();

                        //Get all the members under this usergroup
                        if (reqtousergrp != "")
                        {
                            DataSet dsFullInfoUserInGrp = UserDA.GetUserInGrpFullInfo(reqtousergrp);
                            if (dsFullInfoUserInGrp != null && dsFullInfoUserInGrp.Tables.Count > 0 && dsFullInfoUserInGrp.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsFullInfoUserInGrp.Tables[0].Rows)
                                {
                                    String toEmail = Convert.ToString((object)dr["sys_email"]);
                                    // Members without an email address are skipped, and the rest
                                    // of the group is still notified.
                                    if (!string.IsNullOrEmpty(toEmail))
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_close_usergroup", toEmail, dr["sys_username"].ToString(), "", "request", setting_reqid,
                                            setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                    }
                                }
                            }
                        }
                    }

                    //Send Email To EndUser
                    if (htSetting["appemailcloseenduserflag"].ToString() == "true")
                    {
                        string setting_eusername = drRequest["sys_eusername"].ToString();
                        if (setting_eusername != "")
                        {

                            DataSet dsUserInfo = ReqDA.GetEUserInfo(setting_eusername);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString((object)dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                String sSignatureTemp = "";
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    if (htSetting["appemailcloseenduserflagsignature"].ToString() == "true")
                                    {
                                        // The signature is the assigned analyst when one is set,
                                        // otherwise the owner.
                                        sSignatureTemp = !string.IsNullOrEmpty(Convert.ToString(drRequest["sys_assignedto"])) ? Convert.ToString(drRequest["sys_assignedto"]) : Convert.ToString(drRequest["sys_ownedby"]);
                                    }

                                    LayUtilDA.SendOutEmail(htSetting, "req_close_enduser", toEmail, "", setting_eusername, "request", setting_reqid,
                                        setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid), sSignatureTemp);
                                }
                            }
                        }
                    }

                    //Send Email To Request Owner
                    if (htSetting["appemailcloseownerflag"].ToString() == "true")
                    {
                        string setting_reqowner = drRequest["sys_ownedby"].ToString();
                        if (setting_reqowner != "")
                        {
                            DataSet dsUserInfo = UserDA.GetUserInfo(setting_reqowner);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString((object)dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    LayUtilDA.SendOutEmail(htSetting, "req_close_requestowner", toEmail, "", setting_reqowner, "request", setting_reqid,
                                        setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                }
                            }
                        }
                    }
                }
                else if (reqstatus != newStatus)
                {
                    if (htSetting["appemailchangestatususergroupflag"].ToString() == "true")
                    {
                        //Sent Out E-Mail to User Group
                        string reqtousergrp = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);

                        //Get all the members under this usergroup
                        if (reqtousergrp != "")
                        {
                            DataSet dsFullInfoUserInGrp = UserDA.GetUserInGrpFullInfo(reqtousergrp);
                            if (dsFullInfoUserInGrp != null && dsFullInfoUserInGrp.Tables.Count > 0 && dsFullInfoUserInGrp.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsFullInfoUserInGrp.Tables[0].Rows)
                                {
                                    string toEmail = Convert.ToString(dr["sys_email"]);
                                    if (!string.IsNullOrEmpty(toEmail))
                                    {
                                        LayUtilDA.SendOutEmail(htSetting,
                                            "req_changestatus_usergroup", toEmail, dr["sys_username"].ToString(), "", "request",
                                            setting_reqid, setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                    }
                                }
                            }
                        }
                    }

                    // Send Email To EndUser
                    if ((htSetting["appemailchangestatusenduserflag"].ToString() == "true") && (dsRequestStatusInfo.Tables[0].Rows[0]["sys_status_value"].ToString() == ("True")))
                    {
                        String setting_eusername = Convert.ToString(drRequest["sys_eusername"]);
                        if (setting_eusername != "")
                        {
                            DataSet dsUserInfo = ReqDA.GetEUserInfo(setting_eusername);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString((object)dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                String sSignatureTemp = "";
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    if (htSetting["appemailchangestatusenduserflagsignature"].ToString() == "true")
                                    {
                                        sSignatureTemp = !string.IsNullOrEmpty(Convert.ToString(drRequest["sys_assignedto"])) ? Convert.ToString(drRequest["sys_assignedto"]) : Convert.ToString(drRequest["sys_ownedby"]);
                                    }
                                    LayUtilDA.SendOutEmail(htSetting, "req_changestatus_enduser", toEmail, "", setting_eusername, "request",
                                        setting_reqid, setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid), sSignatureTemp);
                                }
                            }
                        }
                    }

                    //Send Email To Request Owner
                    if ((htSetting["appemailchangestatusrequestownerflag"].ToString() == "true") && (dsRequestStatusInfo.Tables[0].Rows[0]["sys_status_ownervalue"].ToString() == ("True")))
                    {
                        string setting_reqowner = Convert.ToString(drRequest["sys_ownedby"]);
                        if (setting_reqowner != "")
                        {
                            DataSet dsUserInfo = UserDA.GetUserInfo(setting_reqowner);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString((object)dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    // In this call the owner name is passed in the position used
                                    // for the group member's username, while the close email
                                    // passes it in the next position.
                                    LayUtilDA.SendOutEmail(htSetting, "req_changestatus_requestowner", toEmail, setting_reqowner, "", "request",
                                        setting_reqid, setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
