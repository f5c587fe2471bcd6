using System;
using System.Diagnostics;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Authentication;
using System.Data.SqlClient;
using EASendMail;
using Independentsoft.Webdav.Exchange;
using ArrayList = System.Collections.ArrayList;
using ActiveUp.Net.Mail;
using ActiveUp.Net.Imap4;
using System.Net.Sockets;
using EAGetMail;
using System.DirectoryServices;
using CDO;

// Project Background Process NT

namespace CyleLia
{
    public partial class HBThread
    {
        private bool ProcessAsComment(DataRow drMailIn, string strTypePrefix, string strId)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Started :", DateTime.Now);
            string strSubject = LayUtilDA.RmvSubjectPrefix(drMailIn["sys_mail_subject"].ToString());
            string strEmail = drMailIn["sys_mail_body"].ToString();
            if (strSubject.Length > 255) { strSubject = strSubject.Substring(0, 255); }
            string strNewStatus = "";
            string strTypeId = "";
            string strRequestClassId = "";
            if (strSubject != "" || strEmail != "")
            {
                DataSet dsItemschk = ReqDA.GetItemInfo("");
                if (dsItemschk != null && dsItemschk.Tables.Count > 0 && dsItemschk.Tables[0].Rows.Count > 0)
                {
                    if (strSubject != "")
                    {
                        foreach (DataRow drItemInfo in dsItemschk.Tables[0].Rows)
                        {
                            string strCaseSensitive = drItemInfo["sys_casesensitive"].ToString();
                            bool blFoundMatch = false;
                            if (strCaseSensitive == "1")
                            {
                                blFoundMatch = strSubject.Contains(drItemInfo["sys_keyword"].ToString());
                            }
                            else
                            {
                                blFoundMatch = strSubject.ToLower().Contains(drItemInfo["sys_keyword"].ToString().ToLower());
                            }
                            if (blFoundMatch)
                            {
                                strTypeId = drItemInfo["sys_requesttype_id"].ToString();
                                strRequestClassId = drItemInfo["sys_requestclass_id"].ToString();
                                strNewStatus = drItemInfo["sys_request_status"].ToString();
                                break;
                            }
                        }
                    }
                    if (strTypeId == "" && strEmail != "")
                    {
                        foreach (DataRow drItemInfo in dsItemschk.Tables[0].Rows)
                        {
                            string strCaseSensitive = drItemInfo["sys_casesensitive"].ToString();
                            bool blFoundMatch = false;
                            if (strCaseSensitive == "1")
                            {
                                blFoundMatch = strEmail.Contains(drItemInfo["sys_keyword"].ToString());
                            }
                            else
                            {
                                blFoundMatch = strEmail.ToLower().Contains(drItemInfo["sys_keyword"].ToString().ToLower());
                            }
                            if (blFoundMatch)
                            {
                                strTypeId = drItemInfo["sys_requesttype_id"].ToString();
                                strRequestClassId = drItemInfo["sys_requestclass_id"].ToString();
                                strNewStatus = drItemInfo["sys_request_status"].ToString();
                                break;
                            }
                        }
                    }
                }
            }

            if (drMailIn["sys_mail_html"].ToString() != "true")
            {
                strEmail = strEmail.Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
            }

            string strRequestId = string.Empty;
            string strProblemId = string.Empty;
            string strChangeId = string.Empty;
            switch (strTypePrefix)
            {
                case "r":
                    strRequestId = strId;
                    break;
                case "p":
                    strProblemId = strId;
                    break;
                case "c":
                    strChangeId = strId;
                    break;
                default:
                    strRequestId = strId;
                    break;
            }

            if (strSubject.Length > 255)
                strSubject = strSubject.Substring(0, 255);

            string strSiteId = drMailIn["sys_siteid"].ToString();
            bool blIsAnalyst = false;
            string strUserName = "";
            if (dsMailEUser != null && dsMailEUser.Tables.Count > 0 && dsMailEUser.Tables[0].Rows.Count > 0)
            {

                try
                {
                    strUserName = dsMailEUser.Tables[0].Rows[0]["sys_eusername"].ToString();

                }
                catch (Exception)
                { 
                    try
                    {
                        strUserName = dsMailEUser.Tables[0].Rows[0]["sys_username"].ToString();
                        blIsAnalyst = true;
                    }
                    catch
                    {
                    }
                }

                if (strSiteId == "")
                {
                    try
                    {
                        strSiteId = dsMailEUser.Tables[0].Rows[0]["sys_siteid"].ToString();
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessAsComment. Detail ERROR: "+ex.Message, DateTime.Now);
                    }
                }
            }
            else
            {
                MailDA.UpdMailFail(drMailIn["sys_mail_id"].ToString());
                return false;
            }

            string strEmailFrom = "";
            if (drMailIn["sys_mail_fromemail"] != null) strEmailFrom = drMailIn["sys_mail_fromemail"].ToString();
            string str_sys_mail_date = drMailIn["sys_mail_date"].ToString();
            if (str_sys_mail_date == "") str_sys_mail_date = DateTime.Now.ToString();

            SqlCommand cmdIns = new SqlCommand();
            cmdIns.CommandText = "";
            cmdIns.CommandType = CommandType.Text;

            StringBuilder strSQL = new StringBuilder();
            StringBuilder strSQL2 = new StringBuilder();
            strSQL.Append("INSERT INTO [comments] (sys_commentdate, sys_visible_euser ");
            if (!String.IsNullOrEmpty(htSetting["commentdefaultpublicprivate"].ToString()) && htSetting["commentdefaultpublicprivate"].ToString() == "private")
            {
                strSQL2.Append(" VALUES(@sys_commentdate,0 ");
            }
            else
            {
                strSQL2.Append(" VALUES(@sys_commentdate,1 ");
            }
            SqlParameter sprm = new SqlParameter();
            sprm.ParameterName = "@sys_commentdate";
            sprm.Direction = ParameterDirection.Input;
            sprm.Value = DateTime.Parse(str_sys_mail_date);
            cmdIns.Parameters.Add(sprm);

            if (strSubject != "")
            {
                strSQL.Append(", sys_commentsubject");
                strSQL2.Append(",@sys_commentsubject");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_commentsubject";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strSubject;
                cmdIns.Parameters.Add(sprm);
            }

            if (strEmail != "")
            {
                strSQL.Append(", sys_comment");
                strSQL2.Append(",@sys_comment");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_comment";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strEmail;
                cmdIns.Parameters.Add(sprm);
            }

            if (blIsAnalyst && strUserName != "")
            {
                strSQL.Append(", sys_comment_user");
                strSQL2.Append(",@sys_comment_user");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_comment_user";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strUserName;
                cmdIns.Parameters.Add(sprm);
            }
            else if (strUserName != "")
            {
                strSQL.Append(", sys_comment_euser");
                strSQL2.Append(",@sys_comment_euser");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_comment_euser";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strUserName;
                cmdIns.Parameters.Add(sprm);
            }

            if (strRequestId != "")
            {
                strSQL.Append(", sys_request_id");
                strSQL2.Append(",@sys_request_id");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_request_id";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strRequestId;
                cmdIns.Parameters.Add(sprm);
            }
            else if (strProblemId != "")
            {
                strSQL.Append(", sys_problem_id");
                strSQL2.Append(",@sys_problem_id");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_problem_id";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strProblemId;
                cmdIns.Parameters.Add(sprm);
            }
            else if (strChangeId != "")
            {
                strSQL.Append(", sys_change_id");
                strSQL2.Append(",@sys_change_id");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_change_id";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strChangeId;
                cmdIns.Parameters.Add(sprm);
            }
            strSQL.Append(")" + strSQL2.ToString() + ")");
            cmdIns.CommandText = strSQL.ToString();
            bool blResult = LayUtilDA.RunSqlCmd(cmdIns);
            if (!MailDA.CopyAttachFrmMail(drMailIn["sys_mail_id"].ToString(), strId, strTypePrefix))
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to copy attachments from Mail '" + drMailIn["sys_mail_id"].ToString() + "' to request '" + strId + "'", DateTime.Now);
            }

            if (blResult)
            {
                if (strRequestId != "" && strUserName!="")
                {
                    ReqDA.UpdReqstatusdate(strRequestId, DateTime.Now);
                }
                if (strTypeId != "")
                {
                    ReqDA.UpdReqType(strTypeId, strRequestId);
                }
                if (strRequestClassId != "")
                {
                    ReqDA.UpdReqClass(strRequestClassId, strRequestId);
                }

                if (strNewStatus != "" && strNewStatus != "-1")
                {
                    DataRow drUpdReq = ReqDA.GetReqById(strRequestId).Tables[0].Rows[0];
                    ReqDA.UpdReqstatus(strNewStatus, strRequestId);
                    this.SendEmailRequestStatusChangeNotification(drUpdReq, strNewStatus);
                }

                //Re-open the Request if the status is Closed
                if (!blIsAnalyst
                    && !string.IsNullOrEmpty(htSetting["closedreqchgstatusoncomment"].ToString())
                    && htSetting["closedreqchgstatusoncomment"].ToString() != "Off"
                    && ReqDA.GetReqStatusSuspend(strRequestId) == 2)
                {
                    DataRow drUpdReq = ReqDA.GetReqById(strRequestId).Tables[0].Rows[0];
                    ReqDA.ReOpenReq(strRequestId, htSetting["closedreqchgstatusoncomment"].ToString());
                    this.SendEmailRequestStatusChangeNotification(drUpdReq, htSetting["closedreqchgstatusoncomment"].ToString());
                }

            }

            string strAnalystNameComment = "";
            if (blResult)
            {
                if (drMailIn["sys_mail_body"].ToString() != "")
                {
                    MailDA.DelMailIn(drMailIn["sys_mail_id"].ToString());
                }
                else
                {
                    DataSet dsUSender = MailDA.GetUSender(drMailIn["sys_mail_fromemail"].ToString());
                    if (dsUSender != null && dsUSender.Tables.Count > 0)
                    {
                        foreach (DataRow drUSender in dsUSender.Tables[0].Rows)
                        {
                            strAnalystNameComment = drUSender["sys_username"].ToString();
                        }
                    }
                    if (strAnalystNameComment == "")
                    {
                        DataSet dsESender = MailDA.GetESender(drMailIn["sys_mail_fromemail"].ToString());
                        if (dsESender != null && dsESender.Tables.Count > 0)
                        {
                            foreach (DataRow drESender in dsESender.Tables[0].Rows)
                            {
                                strAnalystNameComment = drESender["sys_eusername"].ToString();
                            }
                        }
                    }
                    LayUtilDA.DebugLogInfo(LayUtilDA.LogType.Error, "Background Process : Adding Comment", "Blank Email Body", strAnalystNameComment, DateTime.Now);
                }
            }
            else
            {
                MailDA.UpdMailFail(drMailIn["sys_mail_id"].ToString());
                return false;
            }


            //Start of notification
            string strCommentId = ReqDA.GetMaxCommentId();
            if (strRequestId != "")
            {
                if (blIsAnalyst)
                {
                    DataSet dsReqListInfo = ReqDA.GetReqByIdWithEUser(strId);
                    if (htSetting["appemailenduserusercomment"].ToString() == "true" && dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                    {
                        DataRow drReqListInfo = dsReqListInfo.Tables[0].Rows[0];
                        if (drReqListInfo["sys_email"].ToString() != "" &&
                            drReqListInfo["sys_email"].ToString() != strEmailFrom &&
                            htSetting["commentdefaultpublicprivate"].ToString().ToLower() == "public")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "comment_add_notify_enduser", drReqListInfo["sys_email"].ToString(), "", strAnalystNameComment, "request", strRequestId, drReqListInfo["sys_requestclass_id"].ToString(), ReqDA.GetReqCommentsMailCmdAnylest(strCommentId));
                        }
                    }

                    if (blIsAnalyst && GetSettingVal("inemailcommentacknowledgeanalyst") == "true")
                    {
                        string strReqClassId = "(Default)";
                        if (dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                        {
                            DataRow drReqListInfo = dsReqListInfo.Tables[0].Rows[0];
                            try
                            {
                                strReqClassId = drReqListInfo["sys_requestclass_id"].ToString();
                            }
                            catch
                            {
                                strReqClassId = "(Default)";
                            }                            
                        }
                        try { LayUtilDA.SendOutEmail(htSetting, "commentacknow_analyst", drMailIn["sys_mail_fromemail"].ToString(), "", strAnalystNameComment, "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                        catch
                        {
                            try { LayUtilDA.SendOutEmail(htSetting, "commentacknow_analyst", drMailIn["sys_mail_fromemail"].ToString(), strAnalystNameComment, "", "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                            catch { }
                        }
                    }

                    if ((SysDA.GetSettingValue("responsemarkwhen") == "1" 
                    || SysDA.GetSettingValue("responsemarkwhen") == "2")
                        && (strRequestId != "" && strUserName != ""))
                    {
                        ReqDA.UpdReqRespond(strRequestId, DateTime.Now, strUserName);
                    }
                }
                else
                {
                    DataSet dsReqListInfo = ReqDA.GetReqByIdWithUser(strId);
                    if (GetSettingVal("appemailuserendusercomment") == "true" && dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                    {
                        DataRow drReqListInfo = dsReqListInfo.Tables[0].Rows[0];
                        if (drReqListInfo["sys_assignedto"].ToString() != "")
                        {
                            if (drReqListInfo["sys_email"].ToString() != "" && drReqListInfo["sys_email"].ToString() != strEmailFrom)
                            {
                                LayUtilDA.SendOutEmail(htSetting, "comment_add_notify_user", drReqListInfo["sys_email"].ToString(), drReqListInfo["sys_assignedto"].ToString(), "", "request", strId, drReqListInfo["sys_requestclass_id"].ToString(), ReqDA.GetReqCommentsMailCmd(strCommentId));
                            }
                        }
                        else if (drReqListInfo["sys_assignedtoanalgroup"].ToString() != "")
                        {
                            DataSet dsAnalGrp = ReqDA.GetReqGrpEMail(drReqListInfo["sys_assignedtoanalgroup"].ToString());
                            if (dsAnalGrp != null && dsAnalGrp.Tables.Count > 0 && dsAnalGrp.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drUser in dsAnalGrp.Tables[0].Rows)
                                {
                                    string UserEmail = drUser["sys_email"].ToString();
                                    if (UserEmail != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "comment_add_notify_user", UserEmail, drUser["sys_username"].ToString(), "", "request", strId, drReqListInfo["sys_requestclass_id"].ToString(), ReqDA.GetReqCommentsMailCmd(strCommentId));
                                    }
                                }
                            }
                        }
                    }
                    if (GetSettingVal("inemailcommentacknowledge") == "true" && dsMailEUser != null && dsMailEUser.Tables.Count > 0 && dsMailEUser.Tables[0].Rows.Count > 0)
                    {
                        DataRow drMailEUser = dsMailEUser.Tables[0].Rows[0];
                        string strReqClassId = "(Default)";
                        if (dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                        {
                            strReqClassId = dsReqListInfo.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                        }

                        try { LayUtilDA.SendOutEmail(htSetting, "commentacknow", drMailIn["sys_mail_fromemail"].ToString(), "", drMailEUser["sys_eusername"].ToString(), "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                        catch
                        {
                            try { LayUtilDA.SendOutEmail(htSetting, "commentacknow", drMailIn["sys_mail_fromemail"].ToString(), drMailEUser["sys_username"].ToString(), "", "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                            catch { }
                        }
                    }
                }
            }

            if (strChangeId != "")
            {
                DataSet dsChgListInfo = ChangeDA.GetChgByIdWithEUser(strId);
                if (htSetting["appemailenduserusercomment"].ToString() == "true" && dsChgListInfo != null && dsChgListInfo.Tables.Count > 0 && dsChgListInfo.Tables[0].Rows.Count > 0)
                {
                    DataRow drChgListInfo = dsChgListInfo.Tables[0].Rows[0];
                    if (drChgListInfo["sys_email"].ToString() != "" && drChgListInfo["sys_email"].ToString() != strEmailFrom)
                    {
                        //Send to enduser
                        LayUtilDA.SendOutEmail(htSetting, "commentchange_add_notify", drChgListInfo["sys_email"].ToString(), "", drChgListInfo["sys_eusername"].ToString(), "change", "", "", ChangeDA.GetChgCommentsMailCmd(strCommentId));
                    }
                }

                DataSet dsChgListUserInfo = ChangeDA.GetChgByIdWithUser(strId);
                if (GetSettingVal("appemailuserendusercomment") == "true" && dsChgListUserInfo != null && dsChgListUserInfo.Tables.Count > 0 && dsChgListUserInfo.Tables[0].Rows.Count > 0)
                {
                    DataRow drChgListUserInfo = dsChgListUserInfo.Tables[0].Rows[0];
                    if (drChgListUserInfo["sys_assignedto"].ToString() != "" && drChgListUserInfo["sys_email"].ToString() != "" && drChgListUserInfo["sys_email"].ToString() != strEmailFrom)
                    {
                        LayUtilDA.SendOutEmail(htSetting, "commentchange_add_notify_user", drChgListUserInfo["sys_email"].ToString(), "", drChgListUserInfo["sys_assignedto"].ToString(), "change", strId, "", ChangeDA.GetChgCommentsMailCmd(strCommentId));
                    }
                }
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Finish :", DateTime.Now);
            return true;
        }



        #region Mail Format
        public string GetFirstNoFrmText(string strText)
        {
            StringBuilder sbNum = new StringBuilder();
            for (int i = 0; i < strText.Length; i++)
            {
                string str = strText.Substring(i, 1);
                if (LayUtilDA.IsDigit(str))
                    sbNum.Append(str);
                else if (sbNum.Length > 0)
                    break;
            }
            return sbNum.ToString();
        }

        public string GetIdFrmText(string strSub, string strTerm, string strType)
        {
            int i = strSub.IndexOf(strTerm, StringComparison.OrdinalIgnoreCase);
            if (i == -1) return "";

            string strNewSub = strSub.Substring(i);
            string strNum = GetFirstNoFrmText(strNewSub);

            bool blFound = false;
            while (!blFound && LayUtilDA.IsNumeric(strNum))
            {
                if (strType == "r")
                {
                    DataSet dsReqChk = ReqDA.GetReqById(strNum);
                    if (dsReqChk != null && dsReqChk.Tables.Count > 0 && dsReqChk.Tables[0].Rows.Count > 0)
                    {
                        blFound = true;
                        break;
                    } 
                }
                else if (strType == "p")
                {
                    DataSet dsProChk = ProblemDA.GetProblemById(strNum);
                    if (dsProChk != null && dsProChk.Tables.Count > 0 && dsProChk.Tables[0].Rows.Count > 0)
                    {
                        blFound = true;
                        break;
                    }
                }
                else if (strType == "c")
                {
                    DataSet dsChgChk = ChangeDA.GetChangeById(strNum);
                    if (dsChgChk != null && dsChgChk.Tables.Count > 0 && dsChgChk.Tables[0].Rows.Count > 0)
                    {
                        blFound = true;
                        break;
                    }
                }
                if (!blFound)
                {
                    i = strNewSub.IndexOf(strNum);
                    int intPos = i + strNum.Length;
                    if (intPos >= strNewSub.Length) break;
                    strNewSub = strNewSub.Substring(intPos);
                    strNum = GetFirstNoFrmText(strNewSub);
                }
            }

            if (blFound) return strNum;
            else return "";
        }

        public string GetMailType(string strSub,string strBody)
        {
            //Put Request Tick Number into string
            string strReqTerm = GetSettingVal("apprequestterm");
            string strPrbTerm = "Problem";
            string strChgTerm = "Change";

            string strCheckId = GetIdFrmText(strSub, strReqTerm,"r");
            if (strCheckId != "")
            {
                DataSet dsReqListInfo = ReqDA.GetReqById(strCheckId);
                if (dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                {
                    return "r" + strCheckId;
                }
            }

            strCheckId = GetIdFrmText(strSub, strPrbTerm,"p");
            if (strCheckId != "")
            {
                DataSet dsPrbListInfo = ProblemDA.GetProblemById(strCheckId);
                if (dsPrbListInfo != null && dsPrbListInfo.Tables.Count > 0 && dsPrbListInfo.Tables[0].Rows.Count > 0)
                {
                    return "p" + strCheckId;
                }
            }

            strCheckId = GetIdFrmText(strSub, strChgTerm,"c");
            if (strCheckId != "")
            {
                DataSet dsChgListInfo = ChangeDA.GetChangeById(strCheckId);
                if (dsChgListInfo != null && dsChgListInfo.Tables.Count > 0 && dsChgListInfo.Tables[0].Rows.Count > 0)
                {
                    return "c" + strCheckId;
                }
            }

            return "newrequest";
        }

        public string GetIdFrmText(string strSub, string strBody)
        {
            string strFrmSubject = GetFirstNoFrmText(strSub);
            return strFrmSubject;
        }
        #endregion
        
        #region Process Incoming Email        
        public bool ProcessInComingEmail()
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process InComing Email Started :", DateTime.Now);
            DataSet dsMailListInfoForAll = MailDA.GetInMail2Proc();
            if (dsMailListInfoForAll != null && dsMailListInfoForAll.Tables.Count > 0 && dsMailListInfoForAll.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow drMailListInfo in dsMailListInfoForAll.Tables[0].Rows)
                {
                    //Process Batch of Email - begin
                    string strimportrequestsrattingsite = "";
                    string strimportrequestsrattingcom = "";

                    string strThisSiteId = drMailListInfo["sys_siteid"].ToString();
                    string strThisComId = drMailListInfo["sys_company_id"].ToString();

                    if (strThisSiteId != "")
                    {
                        DataSet dsSitesSettings = ReqDA.GetSitesById(strThisSiteId);
                        if (dsSitesSettings != null && dsSitesSettings.Tables.Count > 0 && dsSitesSettings.Tables[0].Rows.Count > 0)
                        {
                            strimportrequestsrattingsite = dsSitesSettings.Tables[0].Rows[0]["inemailimportrequests"].ToString();
                            strimportrequestsrattingcom = dsSitesSettings.Tables[0].Rows[0]["inemailimportcomments"].ToString();
                        }
                    }

                    if (htSetting["appcompanylevel"].ToString() == "true")
                    {
                        if (strimportrequestsrattingsite == "" || strimportrequestsrattingcom == "")
                        {
                            if (strThisComId != "")
                            {
                                DataSet dsCompanySettings = ReqDA.GetCompanyInfo(strThisComId);
                                if (dsCompanySettings != null && dsCompanySettings.Tables.Count > 0 && dsCompanySettings.Tables[0].Rows.Count > 0)
                                {
                                    if (strimportrequestsrattingsite == "")
                                    {
                                        strimportrequestsrattingsite = dsCompanySettings.Tables[0].Rows[0]["inemailimportrequests"].ToString();
                                    }

                                    if (strimportrequestsrattingcom == "")
                                    {
                                        strimportrequestsrattingcom = dsCompanySettings.Tables[0].Rows[0]["inemailimportcomments"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    
                    if (strimportrequestsrattingsite == "")
                    {
                        strimportrequestsrattingsite = GetSettingVal("inemailimportrequests");
                    }

                    if (strimportrequestsrattingcom == "")
                    {
                        strimportrequestsrattingcom = GetSettingVal("inemailimportcomments");
                    }
                    
                    string strMailEmail = drMailListInfo["sys_mail_fromemail"].ToString();
                    dsMailEUser = ReqDA.GetEnabledEUserInfoByEmail(strMailEmail);
                    

                    if (dsMailEUser == null || dsMailEUser.Tables.Count <= 0 || dsMailEUser.Tables[0].Rows.Count > 0)
                    {
                        EmailNotExists = false;
                    }
                    else
                    {
                        //Value assignment here before deleting the temp email
                        MailId = drMailListInfo["sys_mail_id"].ToString();
                        MessageId = drMailListInfo["sys_mail_messageid"].ToString();
                        MailEmail = drMailListInfo["sys_mail_fromemail"].ToString();
                        MailFromName = drMailListInfo["sys_mail_fromname"].ToString();
                        MailStr = String.Format("Mail Id: {0},Message Id: {1}, From Email : {2}, From Name : {3}", MailId, MessageId, MailEmail, MailFromName);                        
                        EmailNotExists = true;
                        MailDA.UpdEMailNotExistsInMailin(drMailListInfo["sys_mail_id"].ToString());
                        MailDA.UpdMailFail(drMailListInfo["sys_mail_id"].ToString());
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ProcessInComingEmail User Not Exists in [user] table : " + MailStr, DateTime.Now);
                    }
                    string strMailSubject = drMailListInfo["sys_mail_subject"].ToString();
                    string strMailBody = drMailListInfo["sys_mail_body"].ToString();
                    string strType = GetMailType(strMailSubject, strMailBody);
                    string strTypePrefix = strType.Substring(0, 1);
                    string strId = strType.Substring(1);

                    if (!EmailNotExists)
                    {
                        if (strTypePrefix == "n")  //Process it as a New Request
                        {
                            if (strimportrequestsrattingsite == "true")
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Request Starts :", DateTime.Now);
                                ProcessAsRequest(drMailListInfo);
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Request Stops :", DateTime.Now);
                            }
                        }
                        else  //Process it as a comment for the target type of request
                        {
                            if (strimportrequestsrattingcom == "true")
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Starts :", DateTime.Now);
                                ProcessAsComment(drMailListInfo, strTypePrefix, strId);
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Ends :", DateTime.Now);
                            }
                        }
                        //Process Batch of Email - end
                        MailDA.UpdMailFail(drMailListInfo["sys_mail_id"].ToString());
                    }
                }
            }
            return true;
        }
        #endregion Process Incoming Email

        #region For Email to pack Xml suspensions - begin
        string GetWeekDayNum(DateTime dt)
        {
            string iDay;
            switch (dt.DayOfWeek.ToString())
            {
                case "Monday":
                    iDay = "1";
                    break;
                case "Tuesday":
                    iDay = "2";
                    break;
                case "Wednesday":
                    iDay = "3";
                    break;
                case "Thursday":
                    iDay = "4";
                    break;
                case "Friday":
                    iDay = "5";
                    break;
                case "Saturday":
                    iDay = "6";
                    break;
                case "Sunday":
                    iDay = "7";
                    break;
                default:
                    iDay = "7";
                    break;
            }
            return iDay;
        }

        void PrePareHrHash()
        {
            htOpenHr = new Hashtable();
            htCloseHr = new Hashtable();
            for (int i = 1; i < 8; i++)
            {
                string sOpen = "open" + i.ToString();
                string sClose = "close" + i.ToString();
                htOpenHr.Add(sOpen, xmlHours.DocumentElement.GetElementsByTagName(sOpen).Item(0).InnerText);
                htCloseHr.Add(sClose, xmlHours.DocumentElement.GetElementsByTagName(sClose).Item(0).InnerText);
            }
        }

        string GetOpenTime(DateTime dt)
        {
            if (htOpenHr == null) PrePareHrHash();
            string sOpen = "open" + GetWeekDayNum(dt);
            if (htOpenHr[sOpen] != null)
            {
                return htOpenHr[sOpen].ToString();
            }
            return "";
        }

        string GetCloseTime(DateTime dt)
        {
            if (htCloseHr == null) PrePareHrHash();
            string sClose = "close" + GetWeekDayNum(dt);
            if (htCloseHr[sClose] != null)
            {
                return htCloseHr[sClose].ToString();
            }
            return "";
        }

        bool IsWorking(DateTime dt)
        {
            string sOpen = GetOpenTime(dt);
            string sClose = GetCloseTime(dt);

            if (sOpen == "" || sClose == "") return false;
            return true;
        }

        void LoadSus(string strReqId, string strProblemId, string strSiteId, string strBegin)
        {
            if (strBegin == "") return;

            string strComName = ReqDA.GetComNameFrmSiteId(strSiteId);
            string strHours = "";

            DataSet dsSites = ReqDA.GetSitesById(strSiteId);
            if (dsSites != null && dsSites.Tables.Count > 0 && dsSites.Tables[0].Rows.Count > 0 && dsSites.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "")
            {
                strHours = dsSites.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strHours);
            }
            else
            {
                DataSet dsCompany = ReqDA.GetCompanyInfo(strComName);
                if (dsCompany != null && dsCompany.Tables.Count > 0 && dsCompany.Tables[0].Rows.Count > 0 && dsCompany.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "")
                {
                    strHours = dsCompany.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                    xmlHours = new XmlDocument();
                    xmlHours.LoadXml(strHours);
                }
                else
                {
                    xmlHours = ReqDA.LoadGlobalHoursXML();
                }
            }

            listSus = new List<SusPeriod>();
            DateTime dtSubmit = DateTime.Parse(strBegin);

            DateTime dtEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit")));
            if (DateTime.Compare(dtSubmit.Date, dtEnd.Date) == 0)
            {
                if (!IsWorking(dtSubmit))
                {
                    SusPeriod sp = new SusPeriod(dtSubmit, dtEnd);
                    listSus.Add(sp);
                }
                else
                {
                    string sOpen = GetOpenTime(dtSubmit);
                    string sClose = GetCloseTime(dtSubmit);

                    DateTime dtOpen = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sOpen);
                    DateTime dtClose = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sClose);
                    if (DateTime.Compare(dtSubmit, dtOpen) < 0)
                    {
                        if (DateTime.Compare(dtEnd, dtOpen) < 0)
                        {
                            SusPeriod sp = new SusPeriod(dtSubmit, dtEnd);
                            listSus.Add(sp);
                        }
                        else if (DateTime.Compare(dtEnd, dtClose) > 0)
                        {
                            SusPeriod sp = new SusPeriod(dtSubmit, dtOpen);
                            listSus.Add(sp);
                            sp = new SusPeriod(dtClose, dtEnd);
                            listSus.Add(sp);
                        }
                        else
                        {
                            SusPeriod sp = new SusPeriod(dtSubmit, dtOpen);
                            listSus.Add(sp);
                        }
                    }
                    else if (DateTime.Compare(dtSubmit, dtClose) < 0)
                    {
                        if (DateTime.Compare(dtEnd, dtClose) > 0)
                        {
                            SusPeriod sp = new SusPeriod(dtClose, dtEnd);
                            listSus.Add(sp);
                        }
                    }
                    else
                    {
                        SusPeriod sp = new SusPeriod(dtSubmit, dtEnd);
                        listSus.Add(sp);
                    }
                }
            }
            else
            {
                TimeSpan tsDateDiff = dtEnd.Date.Subtract(dtSubmit.Date);
                int iDiff = tsDateDiff.Days;

                DateTime startSus;
                if (!IsWorking(dtSubmit))
                {
                    startSus = dtSubmit;
                }
                else
                {
                    string sOpen = GetOpenTime(dtSubmit);
                    string sClose = GetCloseTime(dtSubmit);

                    DateTime dtOpen = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sOpen);
                    DateTime dtClose = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sClose);

                    if (DateTime.Compare(dtSubmit, dtOpen) < 0)
                    {
                        SusPeriod sp = new SusPeriod(dtSubmit, dtOpen);
                        listSus.Add(sp);
                        startSus = dtClose;
                    }
                    else if (DateTime.Compare(dtSubmit, dtClose) < 0)
                    {
                        startSus = dtClose;
                    }
                    else
                    {
                        startSus = dtSubmit;
                    }
                }

                for (int i = 1; i < iDiff; i++)
                {
                    DateTime dtDiff = dtSubmit.AddDays(i);
                    if (IsWorking(dtDiff))
                    {
                        string sOpen = GetOpenTime(dtDiff);
                        string sClose = GetCloseTime(dtDiff);

                        DateTime dtOpen = DateTime.Parse(dtDiff.ToShortDateString() + " " + sOpen);
                        DateTime dtClose = DateTime.Parse(dtDiff.ToShortDateString() + " " + sClose);

                        SusPeriod sp = new SusPeriod(startSus, dtOpen);
                        listSus.Add(sp);
                        startSus = dtClose;
                    }
                }

                if (!IsWorking(dtEnd))
                {
                    SusPeriod sp = new SusPeriod(startSus, dtEnd);
                    listSus.Add(sp);
                }
                else
                {
                    string sOpen = GetOpenTime(dtEnd);
                    string sClose = GetCloseTime(dtEnd);

                    DateTime dtOpen = DateTime.Parse(dtEnd.ToShortDateString() + " " + sOpen);
                    DateTime dtClose = DateTime.Parse(dtEnd.ToShortDateString() + " " + sClose);
                    if (DateTime.Compare(dtEnd, dtOpen) < 0)
                    {
                        SusPeriod sp = new SusPeriod(startSus, dtEnd);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(dtEnd, dtClose) < 0)
                    {
                        SusPeriod sp = new SusPeriod(startSus, dtOpen);
                        listSus.Add(sp);
                    }
                    else
                    {
                        SusPeriod sp = new SusPeriod(startSus, dtOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtClose, dtEnd);
                        listSus.Add(sp);
                    }
                }
            }

            if (LayUtilDA.IsNumeric(strReqId) || LayUtilDA.IsNumeric(strProblemId))
            {
                DataSet dsSus = null;
                if (LayUtilDA.IsNumeric(strReqId))
                {
                    dsSus = ReqDA.GetSuspension(strReqId, strSiteId, strComName, dtSubmit, DateTime.Now);
                }
                else if (LayUtilDA.IsNumeric(strProblemId))
                {
                    dsSus = ReqDA.GetProblemSuspension(strProblemId, strSiteId, strComName, dtSubmit, DateTime.Now);
                }
                if (dsSus != null && dsSus.Tables.Count > 0)
                {
                    foreach (DataRow drSus in dsSus.Tables[0].Rows)
                    {
                        if (drSus["sys_suspend_end"].ToString() == "")
                        {
                            SusPeriod sp = new SusPeriod(DateTime.Parse(drSus["sys_suspend_begin"].ToString()), dtEnd.AddYears(1000), true);
                            listSus.Add(sp);
                        }
                        else
                        {
                            SusPeriod sp = new SusPeriod(DateTime.Parse(drSus["sys_suspend_begin"].ToString()), DateTime.Parse(drSus["sys_suspend_end"].ToString()));
                            listSus.Add(sp);
                        }
                    }
                }
            }

            MergeSusPrdList();
        }

        bool SPOverlapped(SusPeriod spA, SusPeriod spB)
        {
            if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)
            {
                return false;
            }
            return true;
        }

        #endregion For Email to pack Xml suspensions - end
    }
}
