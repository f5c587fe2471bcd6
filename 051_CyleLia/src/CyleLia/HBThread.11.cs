using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace CyleLia
{
    public partial class HBThread
    {
        #region Check Sus Period

        /// <summary>
        /// Builds a period that covers both inputs: the earlier start and the later end. An open
        /// end on either input makes the result open-ended. The method does not check that the
        /// inputs overlap; callers only pass pairs for which SPOverlapped returned true.
        /// </summary>
        private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
        {
            SusPeriod newSP = new SusPeriod();
            //End: if either end is open, the merged end is open, otherwise get the later of Ends
            if (spA.bEndNull || spB.bEndNull)
            {
                // An open end takes priority over any fixed end, so a merge with a period that has
                // not finished never closes it.
                newSP.bEndNull = true;
                if (spA.bEndNull)
                {
                    // When the end is open, dtEnd is copied from the open input, even though
                    // bEndNull already marks it as having no end. When both ends are open, spA's
                    // value is kept.
                    newSP.dtEnd = spA.dtEnd;
                }
                else
                {
                    newSP.dtEnd = spB.dtEnd;
                }
            }
            else
            {
                // If both ends are equal, spA.dtEnd is used, which gives the same value.
                if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
                {
                    newSP.dtEnd = spB.dtEnd;
                }
                else
                {
                    newSP.dtEnd = spA.dtEnd;
                }
                newSP.bEndNull = false;
            }


            // If both starts are equal, spB.dtStart is taken; the result is the same either way.
            // Example: starts at 09:00 and 10:00 with ends at 11:00 and 12:00 merge to 09:00 to
            // 12:00.
            if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
            {
                newSP.dtStart = spA.dtStart;
            }
            else
            {
                newSP.dtStart = spB.dtStart;
            }
            return newSP;
        }

        /// <summary>
        /// Comparison used by List.Sort to order periods by start time only. Periods with the same
        /// start have no guaranteed order relative to each other.
        /// </summary>
        private static int CompareSP(SusPeriod spA, SusPeriod spB)
        {
            return DateTime.Compare(spA.dtStart, spB.dtStart);
        }

        /// <summary>
        /// Merges every pair of overlapping suspension periods in listSus until no two overlap,
        /// then sorts the result by start time ascending. An empty or single-item list is left as
        /// is, apart from the sort.
        /// </summary>
        private void MergeSusPrdList()
        {
            int i = 0;
            // listSus.Count is read again on each pass because every merge shrinks the list by
            // one. Each merge removes two items and adds one, so the loop always ends.
            while (i < listSus.Count)
            {
                SusPeriod _sp = listSus.ElementAt(i);
                int j = i + 1;
                bool bOverlapped = false;
                // Only periods after position i are compared with _sp. Periods before i have
                // already been checked against everything after them, or were merged and moved to
                // the end.
                for (; j < listSus.Count; j++)
                {
                    SusPeriod _pp = listSus.ElementAt(j);
                    if (SPOverlapped(_sp, _pp))
                    {
                        SusPeriod newSP = MergeSP(_sp, _pp);
                        // Remove matches by equality, so these lines rely on _sp and _pp being the
                        // exact items taken from the list. If SusPeriod compares by value, a
                        // duplicate earlier in the list could be removed instead.
                        listSus.Remove(_sp);
                        listSus.Remove(_pp);
                        // The merged period goes to the end of the list rather than back into
                        // position i. It is then compared again when the scan reaches it, so it
                        // can absorb more periods later. Example: with [A, B, C], where A overlaps
                        // B and the merge AB overlaps C, the list becomes [C, AB], and then [ABC]
                        // on a later pass.
                        listSus.Add(newSP);
                        bOverlapped = true;
                        break;
                    }
                }
                // After a merge, i is not advanced. The item that moved into position i still has
                // to be checked against everything after it.
                if (!bOverlapped)
                {
                    i += 1;
                }
            }
            // Sorting happens only once, after merging, because merging does not keep the list in
            // order.
            listSus.Sort(CompareSP);
        }

        #endregion

        #region Resolution and Response Overdue

        /// <summary>
        /// Handles requests that missed their deadlines, in this order: resolution, response, then
        /// escalation levels 1 to 3. At each level, the rows returned by ReqDA decide which
        /// requests are handled. For each request it can send a one-time notice, then apply the
        /// automatic reassignment to a user and to a group.
        /// </summary>
        private void ProcessReqEsc()
        {
            // The setting is read once for the whole run. Emails go out only when its value is
            // exactly the string "true", since the comparison is case-sensitive. Every other value
            // turns emailing off, but the flag and assignment updates below still run.
            string appemailescflag = GetSettingVal("appemailescflag");
            //Resolution
            DataSet dsOverResl = ReqDA.GetEscMissReslv();
            // A null DataSet or one with no tables means this stage is skipped. Only the first
            // table is processed.
            if ((dsOverResl != null) && (dsOverResl.Tables.Count > 0))
            {
                foreach (DataRow dr in dsOverResl.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // The mail command is built for every row, even when no email will be sent,
                    // and the same command is shared by all emails for that request.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    // The name of the request creator is passed to the escalation emails sent to
                    // the configured addresses and routes.
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        // A flag of "0" or an empty value means no notice has been sent yet. A
                        // DBNull column converts to an empty string, so it also counts as not yet
                        // emailed.
                        if ((dr["sys_resolve_emailed"].ToString() == "0") ||
                            (dr["sys_resolve_emailed"].ToString() == ""))
                        {
                            // Three separate sends go to the configured address, the user route,
                            // and the group route. Each one receives the column value as it
                            // stands, including an empty string.
                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", dr["sys_resolveemail"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", dr["resolveuserroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", dr["resolvegrouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            // The current assignee gets a copy only when this column is exactly
                            // "1". Their address comes from the first row returned for that user,
                            // and an empty address is skipped.
                            if (dr["sys_resolveemailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Update flag for emailed
                    ReqDA.UpdReqReslvEMailed(requestid);

                    // The notice to the auto-assignee goes only to the address in the row's own
                    // sys_email column, and only when an auto-assign user is configured.
                    if (dr["sys_autoresolve_assignto"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_exp_user", dr["sys_email"].ToString(),
                               dr["sys_autoresolve_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                    }
                    // This update runs for every row. When no auto-assign user is configured, it
                    // receives an empty string.
                    ReqDA.UpdReqAuReslvAssgn(dr["sys_autoresolve_assignto"].ToString(), requestid);

                    if (dr["sys_autoresolve_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            // Every member address returned for the group gets its own email under
                            // that member's username. Empty addresses are skipped.
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoresolve_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_exp_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                    }
                    // Like the user update above, this runs for every row and can receive an empty
                    // group value.
                    ReqDA.UpdReqAuReslvAssgnGrp(dr["sys_autoresolve_assigntogroup"].ToString(), requestid);
                }
            }

            //Response
            DataSet dsOverRespd = ReqDA.GetEscMissRespd();
            if ((dsOverRespd != null) && (dsOverRespd.Tables.Count > 0))
            {
                foreach (DataRow dr in dsOverRespd.Tables[0].Rows)
                {
                    //Email
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // The response stage follows the same pattern as resolution, with its own
                    // emailed flag and its own templates ("req_esc0_*").
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_respond_emailed"].ToString() == "0") ||
                            (dr["sys_respond_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", dr["sys_respondemail"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", dr["escalate0userroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", dr["escalate0grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_respondemailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Update
                    ReqDA.UpdReqRespdEMailed(requestid);
                    if (dr["sys_autores_assignto"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc0_user", dr["sys_email"].ToString(),
                               dr["sys_autores_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                        // userpub is set to "1" only when the responsemarkwhen setting is exactly
                        // "0". That setting is read again for each row that has an auto-assign
                        // user.
                        string userpub = "0";
                        if (GetSettingVal("responsemarkwhen") == "0")
                        {
                            userpub = "1";
                        }
                        // The overload with an assignee runs when an auto-assign user is
                        // configured. Otherwise the overload that takes only the request id runs.
                        // Exactly one of them runs for each row.
                        ReqDA.UpdReqRespdAssgn(dr["sys_autores_assignto"].ToString(), userpub, requestid);
                    }
                    else
                    {
                        ReqDA.UpdReqRespdAssgn(requestid);
                    }

                    if (dr["sys_autores_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autores_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc0_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        // When a group is configured, the group-specific update runs first. The
                        // update on the next line runs for every row regardless, so the order of
                        // these two calls matters if either one changes the same columns.
                        ReqDA.UpdReqRespdAssgnGrp(dr["sys_autores_assigntogroup"].ToString(), requestid);
                    }
                    // This runs for every response row, after any group-specific update.
                    ReqDA.UpdReqRespdAssgnGrp(requestid);
                }
            }

            //Get Missed Esc1
            DataSet dsEsc1 = ReqDA.GetReqMissEsc1();
            if ((dsEsc1 != null) && (dsEsc1.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc1.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // Escalation level 1 follows the response pattern: a one-time notice, the
                    // emailed flag, then the user assignment and group assignment updates.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    //Email
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_escalate1_emailed"].ToString() == "0") ||
                            (dr["sys_escalate1_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", dr["sys_escalate1email"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", dr["escalate1userroute"].ToString(),
                               createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", dr["escalate1grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_escalate1emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ReqDA.UpdReqEsc1EMailed(requestid);

                    //assignto
                    if (dr["sys_autoesc1_assignto"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc1_user", dr["sys_email"].ToString(),
                               dr["sys_autoesc1_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                        // The user update has two overloads, and exactly one runs per row, chosen
                        // by whether sys_autoesc1_assignto is empty.
                        ReqDA.UpdReqEsc1Assgn(dr["sys_autoesc1_assignto"].ToString(), requestid);
                    }
                    else
                    {
                        ReqDA.UpdReqEsc1Assgn(requestid);
                    }

                    //assignto group
                    if (dr["sys_autoesc1_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc1_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc1_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        // When a group is configured, this group-specific update is followed by
                        // the id-only update on the next line. When no group is configured, only
                        // the id-only update runs.
                        ReqDA.UpdReqEsc1AssgnGrp(dr["sys_autoesc1_assigntogroup"].ToString(), requestid);
                    }
                    ReqDA.UpdReqEsc1AssgnGrp(requestid);
                }
            }

            //Get Missed Esc2
            DataSet dsEsc2 = ReqDA.GetReqMissEsc2();
            if ((dsEsc2 != null) && (dsEsc2.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc2.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // Escalation level 2 uses the same steps as level 1, with its own flag,
                    // columns and "req_*esc2*" templates.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_escalate2_emailed"].ToString() == "0") ||
                            (dr["sys_escalate2_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", dr["sys_escalate2email"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", dr["escalate2userroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", dr["escalate2grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_escalate2emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {

                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ReqDA.UpdReqEsc2EMailed(requestid);

                    //assignto
                    if (dr["sys_autoesc2_assignto"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc2_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc2_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                        // Exactly one of the two assignment overloads runs, depending on whether
                        // an auto-assign user is configured.
                        ReqDA.UpdReqEsc2Assgn(dr["sys_autoesc2_assignto"].ToString(), requestid);
                    }
                    else
                    {
                        ReqDA.UpdReqEsc2Assgn(requestid);
                    }

                    //assignto group
                    if (dr["sys_autoesc2_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc2_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc2_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        ReqDA.UpdReqEsc2AssgnGrp(dr["sys_autoesc2_assigntogroup"].ToString(), requestid);
                    }
                    // This runs for every level 2 row, after any group-specific update.
                    ReqDA.UpdReqEsc2AssgnGrp(requestid);
                }
            }

            //Get Missed Esc3
            DataSet dsEsc3 = ReqDA.GetReqMissEsc3();
            if ((dsEsc3 != null) && (dsEsc3.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc3.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // Escalation level 3 uses the same steps as levels 1 and 2, with its own flag,
                    // columns and "req_*esc3*" templates.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_escalate3_emailed"].ToString() == "0") ||
                            (dr["sys_escalate3_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", dr["sys_escalate3email"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", dr["escalate3userroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", dr["escalate3grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_escalate3emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ReqDA.UpdReqEsc3EMailed(requestid);

                    //assignto
                    if (dr["sys_autoesc3_assignto"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc3_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc3_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                        // Exactly one of the two assignment overloads runs, depending on whether
                        // an auto-assign user is configured.
                        ReqDA.UpdReqEsc3Assgn(dr["sys_autoesc3_assignto"].ToString(), requestid);
                    }
                    else
                    {
                        ReqDA.UpdReqEsc3Assgn(requestid);
                    }


                    //assignto group
                    if (dr["sys_autoesc3_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc3_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc3_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        ReqDA.UpdReqEsc3AssgnGrp(dr["sys_autoesc3_assigntogroup"].ToString(), requestid);
                    }
                    // This runs for every level 3 row, after any group-specific update.
                    ReqDA.UpdReqEsc3AssgnGrp(requestid);
                }
            }
        }

        #endregion

        /// <summary>
        /// This is the problem version of ProcessReqEsc. It covers resolution and escalation levels
        /// 1 to 3, with no response stage. Emailing is controlled by a separate setting, and the
        /// class id passed to every send is an empty string.
        /// </summary>
        private void ProcessProblemEsc()
        {
            // Emails go out only when this setting is exactly "true". The flag and assignment
            // updates run whatever its value.
            string appemailproblemescflag = GetSettingVal("appemailproblemescflag");
            //Resolution
            DataSet dsOverResl = ProblemDA.GetEscMissReslv();
            if ((dsOverResl != null) && (dsOverResl.Tables.Count > 0))
            {
                foreach (DataRow dr in dsOverResl.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    // The mail command is built for every row, and the same command is shared by
                    // all emails for that problem.
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailproblemescflag == "true")
                    {
                        // A flag of "0" or an empty value, including DBNull, means the problem has
                        // not been emailed at this stage yet.
                        if ((dr["sys_resolve_emailed"].ToString() == "0") ||
                            (dr["sys_resolve_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", dr["sys_resolveemail"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", dr["resolveuserroute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", dr["resolvegrouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_resolveemailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            // The assignee copy goes to the address in the first
                                            // returned user row, and only when that address is not
                                            // empty.
                                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Update flag for emailed
                    ProblemDA.UpdProblemReslvEMailed(problemid);

                    if (dr["sys_autoresolve_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_exp_user", dr["sys_email"].ToString(),
                               dr["sys_autoresolve_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                    }
                    // This runs for every row. When no auto-assign user is configured, it receives
                    // an empty string.
                    ProblemDA.UpdProblemAuReslvAssgn(dr["sys_autoresolve_assignto"].ToString(), problemid);

                    if (dr["sys_autoresolve_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            // Group member addresses for problems are looked up through the same
                            // ReqDA query that requests use.
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoresolve_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_exp_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                    }
                    // Like the user update above, this runs for every row and can receive an empty
                    // group value.
                    ProblemDA.UpdProblemAuReslvAssgnGrp(dr["sys_autoresolve_assigntogroup"].ToString(), problemid);
                }
            }

            //Get Missed Esc1
            DataSet dsEsc1 = ProblemDA.GetProblemMissEsc1();
            if ((dsEsc1 != null) && (dsEsc1.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc1.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    //Email
                    if (appemailproblemescflag == "true")
                    {
                        if ((dr["sys_escalate1_emailed"].ToString() == "0") ||
                            (dr["sys_escalate1_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", dr["sys_escalate1email"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", dr["escalate1userroute"].ToString(),
                               createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", dr["escalate1grouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_escalate1emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ProblemDA.UpdProblemEsc1EMailed(problemid);

                    //assignto
                    if (dr["sys_autoesc1_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc1_user", dr["sys_email"].ToString(),
                               dr["sys_autoesc1_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                        // Exactly one of the two Esc1 assignment overloads runs, depending on
                        // whether an auto-assign user is configured.
                        ProblemDA.UpdProblemEsc1Assgn(dr["sys_autoesc1_assignto"].ToString(), problemid);
                    }
                    else
                    {
                        ProblemDA.UpdProblemEsc1Assgn(problemid);
                    }

                    //assignto group
                    if (dr["sys_autoesc1_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc1_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc1_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                        ProblemDA.UpdProblemEsc1AssgnGrp(dr["sys_autoesc1_assigntogroup"].ToString(), problemid);
                    }
                    // This runs for every level 1 problem row, after any group-specific update.
                    ProblemDA.UpdProblemEsc1AssgnGrp(problemid);
                }
            }

            //Get Missed Esc2
            DataSet dsEsc2 = ProblemDA.GetProblemMissEsc2();
            if ((dsEsc2 != null) && (dsEsc2.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc2.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailproblemescflag == "true")
                    {
                        if ((dr["sys_escalate2_emailed"].ToString() == "0") ||
                            (dr["sys_escalate2_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", dr["sys_escalate2email"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", dr["escalate2userroute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", dr["escalate2grouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_escalate2emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {

                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ProblemDA.UpdProblemEsc2EMailed(problemid);

                    //assignto
                    if (dr["sys_autoesc2_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc2_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc2_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                        // Exactly one of the two Esc2 assignment overloads runs, depending on
                        // whether an auto-assign user is configured.
                        ProblemDA.UpdProblemEsc2Assgn(dr["sys_autoesc2_assignto"].ToString(), problemid);
                    }
                    else
                    {
                        ProblemDA.UpdProblemEsc2Assgn(problemid);
                    }

                    //assignto group
                    if (dr["sys_autoesc2_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc2_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc2_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                        ProblemDA.UpdProblemEsc2AssgnGrp(dr["sys_autoesc2_assigntogroup"].ToString(), problemid);
                    }
                    // This runs for every level 2 problem row, after any group-specific update.
                    ProblemDA.UpdProblemEsc2AssgnGrp(problemid);
                }
            }

            //Get Missed Esc3
            DataSet dsEsc3 = ProblemDA.GetProblemMissEsc3();
            if ((dsEsc3 != null) && (dsEsc3.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc3.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailproblemescflag == "true")
                    {
                        if ((dr["sys_escalate3_emailed"].ToString() == "0") ||
                            (dr["sys_escalate3_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", dr["sys_escalate3email"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", dr["escalate3userroute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", dr["escalate3grouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_escalate3emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ProblemDA.UpdProblemEsc3EMailed(problemid);

                    //assignto
                    if (dr["sys_autoesc3_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc3_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc3_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                        // Exactly one of the two Esc3 assignment overloads runs, depending on
                        // whether an auto-assign user is configured.
                        ProblemDA.UpdProblemEsc3Assgn(dr["sys_autoesc3_assignto"].ToString(), problemid);
                    }
                    else
                    {
                        ProblemDA.UpdProblemEsc3Assgn(problemid);
                    }


                    //assignto group
                    if (dr["sys_autoesc3_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc3_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc3_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                        ProblemDA.UpdProblemEsc3AssgnGrp(dr["sys_autoesc3_assigntogroup"].ToString(), problemid);
                    }
                    // This runs for every level 3 problem row, after any group-specific update.
                    ProblemDA.UpdProblemEsc3AssgnGrp(problemid);
                }
            }
        }
    }
}
