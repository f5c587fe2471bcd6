using System;
using System.Collections;
using System.Linq;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Net;
using System.Net.Mail;
using System.IO;
using Timer = System.Threading.Timer;

using CyleLia;

using Independentsoft.Webdav.Exchange;
using System.Security.AccessControl;
using CDO;
using System.Net.Mime;
using System.Reflection;

namespace CyleLia
{
    public partial class HBThread
    {

        private string SendExchangeMail(string strId, string strFromMail, string strFromName, string strTo, string strSubject, string strBody, string strReplyTo, string strUser, string strSignatureUser, string exchangeUser, string accessToken, string exchangeDisplayName)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-1: ", DateTime.Now);

            EASendMail.SmtpServer _objEasendSmtpServer = new EASendMail.SmtpServer("outlook.office365.com");
            EASendMail.SmtpMail _objEasendSmtpMail = new EASendMail.SmtpMail("YOUR-EASENDMAIL-LICENSE-CODE");
            String strExchangeSendResult = "";

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-2: ", DateTime.Now);
            try
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-3: ", DateTime.Now);

                // This sends through Exchange Web Services. The OAuth access token goes in the
                // password field and is used as an XOAUTH2 credential.
                _objEasendSmtpServer.Protocol = EASendMail.ServerProtocol.ExchangeEWS;
                _objEasendSmtpServer.User = exchangeUser;
                _objEasendSmtpServer.Password = accessToken;
                _objEasendSmtpServer.AuthType = EASendMail.SmtpAuthType.XOAUTH2;
                _objEasendSmtpServer.ConnectType = EASendMail.SmtpConnectType.ConnectSSLAuto;

                _objEasendSmtpMail = new EASendMail.SmtpMail("YOUR-EASENDMAIL-LICENSE-CODE");

                // With a display name, the sender address is the Exchange account. Without one,
                // strFromMail is used as the From address instead.
                if (!String.IsNullOrEmpty(exchangeDisplayName))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Display Name : 7-3.1: " + exchangeDisplayName + ":" + exchangeUser, DateTime.Now);
                    EASendMail.MailAddress _ObjFromMailAddress = new EASendMail.MailAddress(exchangeDisplayName, exchangeUser);
                    _objEasendSmtpMail.From = _ObjFromMailAddress;
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Display Name : 7-3.2: " + _ObjFromMailAddress.ToString(), DateTime.Now);
                }
                else
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail No Display Name : 7-3.1: " + exchangeDisplayName, DateTime.Now);
                    _objEasendSmtpMail.From = strFromMail;
                }

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-4: ", DateTime.Now);

                // Recipients are separated by ';'. Blank entries are skipped. An address that
                // EASendMail rejects is logged and left out, so the other recipients still get the
                // mail.
                foreach (String item in strTo.Split(';'))
                {
                    string strTemp = item.Trim();
                    if (strTemp != "")
                    {
                        try
                        {
                            EASendMail.MailAddress _objEasendMailAdd = new EASendMail.MailAddress(strTemp);
                            _objEasendSmtpMail.To.Add(_objEasendMailAdd);
                        }
                        catch (Exception ex)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendExchangeMail Error : " + ex.ToString(), DateTime.Now);
                        }
                    }
                }
                _objEasendSmtpMail.Subject = strSubject;
                _objEasendSmtpMail.HtmlBody = strBody;

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-5: ", DateTime.Now);
            }

            catch (ArgumentOutOfRangeException ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SMTP Server was not available. Detail:" + ex.Message, DateTime.Now);
                strExchangeSendResult = "SUCCESS:SUCCESS";
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SMTP Server connection exception. Detail:" + ex.Message, DateTime.Now);
                strExchangeSendResult = "ERROR:" + ex.ToString();
            }

            // Inline images referenced under the server's MailInlineImage URL are attached as
            // files. Their references are then taken out of the body.
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "MailInlineImage Started 6: ", DateTime.Now);

            // GetLSDAppName is called here, but its result is not used in this method.
            String strcrrAppName = GetLSDAppName();

            String strREF = GetServerPath() + "/";
            strREF = strREF + DataCommon.DataFolderName + "/MailInlineImage/";

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "MailInlineImage Started 7: " + strREF, DateTime.Now);

            // Each pass replaces every copy of the found reference, so searching again from the
            // start finds the next distinct inline-image URL. A URL that is left in the body would
            // be found again.
            int intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);

            while (intOff != -1)
            {
                String strFirstPart = strBody.Substring(0, intOff);
                String strSecondPart = strBody.Substring(intOff);

                // The reference is taken to end at the next double quote, so only double-quoted
                // src values are handled. A reference with no closing quote stops the scan.
                int intOff1 = strSecondPart.IndexOf("\"");
                if (intOff1 == -1)
                    break;
                String strRef1 = strSecondPart.Substring(0, intOff1);

                // This returns "" when the reference does not map inside the MailInlineImage
                // folder, and File.Exists("") is false, so such a reference goes to the removal
                // branch below.
                String file = GetInlineImgPhysicalPath(strRef1);

                if (strRef1.EndsWith("/"))
                    break;

                int intOffset2 = strRef1.LastIndexOf("/");
                if (intOffset2 == -1)
                    break;

                String tempFile = strRef1.Substring(intOffset2 + 1);

                if (File.Exists(file))
                {
                    // The reference is replaced with this value, which is empty, after the file is
                    // attached.
                    String SNO = "";
                    try
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Adding Attachments 71: " + strREF, DateTime.Now);

                        _objEasendSmtpMail.AddAttachment(file);

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Adding Attachments 72: " + strREF, DateTime.Now);

                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Could not attach inline image of " + file + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }

                    strBody = strBody.Replace(strRef1, SNO);
                }
                else
                {
                    try
                    {
                        // A reference with no file on disk is removed from the body.
                        strBody = strBody.Replace(strRef1, "");
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Could not find inline image of " + file + ". Mail Id is: " + strId + ".", ex, DateTime.Now);
                    }
                }
                intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mail Body 8: ", DateTime.Now);
            try
            {
                _objEasendSmtpMail.HtmlBody = strBody;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Bad Email Body. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                strExchangeSendResult = "ERROR:Exchange Failed to update mails status.Mail Id is: " + strId;
            }

            try
            {
                // CR and LF are turned into spaces so the subject stays one header line.
                strSubject = strSubject.Replace('\r', ' ').Replace('\n', ' ');
                _objEasendSmtpMail.Subject = strSubject;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Bad Email Subject. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                strExchangeSendResult = "ERROR:Exchange Failed to update mails status.Mail Id is: " + strId;
            }

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Starts 9: ", DateTime.Now);
            DataSet objAttDS = MailDA.GetMailAttach(strId);
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Starts 10: ", DateTime.Now);
            // Each attachment row names a file path. A path that cannot be attached is logged and
            // skipped, and the mail is still sent without it.
            if (objAttDS != null && objAttDS.Tables.Count > 0 && objAttDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in objAttDS.Tables[0].Rows)
                {
                    String strFileName = dr["sys_mail_attach_filename"].ToString();
                    String strContType = "application/octet-stream";
                    // The content type only distinguishes PDF from everything else. The ToLower
                    // call makes ".PDF" match too.
                    if (strFileName.ToLower().EndsWith(".pdf"))
                        strContType = "application/pdf";

                    try
                    {
                        System.Net.Mail.Attachment objAtt = new System.Net.Mail.Attachment(dr["sys_mail_attach_filename"].ToString(), strContType);

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attaching Starts 80: ", DateTime.Now);

                        _objEasendSmtpMail.AddAttachment(strFileName);

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attached Starts 81: ", DateTime.Now);
                    }
                    catch (ArgumentNullException ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ArgumentNullException. Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }
                }
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Ends 11: ", DateTime.Now);
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Starts 12: ", DateTime.Now);
            //embed email signature
            try
            {
                // An empty signature user skips the signature step. The body set above is then
                // sent as it is.
                if (strSignatureUser != "")
                {
                    // Only the first user row is read for the signature.
                    DataSet objUDS = UserDA.GetUserInfo(strSignatureUser);

                    if (objUDS != null && objUDS.Tables.Count > 0 && objUDS.Tables[0].Rows.Count > 0)
                    {
                        string strSignature = objUDS.Tables[0].Rows[0]["sys_emailsignature"].ToString();

                        if (strSignature != "")
                        {
                            String imgTag = "<img";
                            String strNewSignre = "";
                            String strRestSignre = strSignature;

                            // Each <img> tag in the signature has its src value replaced, and the
                            // file it names is attached when it exists.
                            int intOff2 = strRestSignre.IndexOf(imgTag);
                            while (intOff2 != -1)
                            {
                                strNewSignre = strNewSignre + strRestSignre.Substring(0, intOff2);
                                strRestSignre = strRestSignre.Substring(intOff2);

                                // The 5 skips past `src="`. For `<img src="a.png">`, `src="` is at
                                // 5, so intOffStart is 10, the first character of a.png.
                                int intOffStart = strRestSignre.IndexOf("src=\"") + 5;
                                // The search starts one character after intOffStart, so the
                                // closing quote of the src value is found. In the example above it
                                // is at 15, and the file name is the 5 characters from 10.
                                int intOffEnd = strRestSignre.IndexOf("\"", intOffStart + 1);

                                String strFileName = strRestSignre.Substring(intOffStart, intOffEnd - intOffStart);

                                String strModFileName = strFileName;

                                String file = GetImgPhysicalPath(strModFileName);

                                // An image whose file is not found still gets a src value, so the
                                // signature markup stays well formed.
                                String strSNO = "cid:Missing";

                                if (File.Exists(file))
                                {
                                    System.Net.Mail.Attachment _objAttachment = new System.Net.Mail.Attachment(file);

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attaching Starts 90: ", DateTime.Now);
                                    _objEasendSmtpMail.AddAttachment(file);
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attaching Ends 91: ", DateTime.Now);

                                    strSNO = "cid:" + _objAttachment.ContentId;

                                }

                                // Everything up to and including `src="` is kept, and the new src
                                // value is appended.
                                strNewSignre = strNewSignre + strRestSignre.Substring(0, intOffStart) + strSNO;
                                // The rest starts at the closing quote, so the old src value is
                                // dropped and the remainder of the tag is kept.
                                strRestSignre = strRestSignre.Substring(intOffEnd);

                                intOff2 = strRestSignre.IndexOf(imgTag);
                            }
                            try
                            {
                                // This replaces the HtmlBody set earlier with the body plus a line
                                // break and the rewritten signature. It only happens when the
                                // signature is not empty.
                                _objEasendSmtpMail.HtmlBody = strBody + "<br />" + strNewSignre + strRestSignre;
                            }
                            catch (Exception ex)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Bad Email Body. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Error in Signature. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Check Signature Ends 13: ", DateTime.Now);

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Sending Mail Starts 14: ", DateTime.Now);

            string strErrorNew = "";
            string strCaughtExepErr = "";
            bool bIsMailSuccess = false;
            try
            {
                // The timeout is passed to the client unchanged, so its unit is the one EASendMail
                // uses.
                int intSMTPTimeout = 0;
                AppSettingsReader objASRSMTP = new AppSettingsReader();
                // SMTPTimeout must be present in the app settings as an int. If it is missing or
                // not a number, the general catch below records the mail as failed.
                intSMTPTimeout = Convert.ToInt32(objASRSMTP.GetValue("SMTPTimeout", typeof(int)));
                EASendMail.SmtpClient exchangesmtpclient = new EASendMail.SmtpClient();
                exchangesmtpclient.Timeout = intSMTPTimeout;
                exchangesmtpclient.SendMail(_objEasendSmtpServer, _objEasendSmtpMail);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-77: ", DateTime.Now);

                strExchangeSendResult = "SUCCESS";

                // The queue row is deleted only after SendMail returns without throwing. If the
                // delete fails, the mail has still gone out, but the result reports an error and
                // the row stays.
                if (!MailDA.DelMail(strId))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Failed to delete mails sent out sucessfully. Mail Id is: " + strId, DateTime.Now);
                    strExchangeSendResult = "ERROR:Exchange Failed to delete mails sent out sucessfully.Mail Id is: " + strId;
                }
                // Attachment rows are cleared only on this success path. Failed mails keep them
                // for a later attempt.
                MailDA.ClearMailAttachment(strId);
                bIsMailSuccess = true;
            }
            catch (ArgumentNullException ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ArgumentNullException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                strErrorNew = ex.Message;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ArgumentOutOfRangeException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (ObjectDisposedException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ObjectDisposedException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (InvalidOperationException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange InvalidOperationException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (SmtpFailedRecipientsException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpFailedRecipientsException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (EASendMail.SmtpServerException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. Failed to send out mail A, Id:" + strId + ". Detail:" + ex.Message, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.HelpLink. Detail:" + ex.HelpLink, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.StatusCode. Detail:" + ex.ErrorCode, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.TargetSite. Detail:" + ex.TargetSite, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.InnerException.Message, Id:" + strId + ". Detail:" + ex.InnerException?.Message, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.InnerException.HelpLink, Id:" + strId + ". Detail:" + ex.InnerException?.HelpLink, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.InnerException.TargetSite, Id:" + strId + ". Detail:" + ex.InnerException?.TargetSite, DateTime.Now);
                // Any EASendMail server error is reported to the caller as ERROR:UNAUTHORIZED,
                // whatever its cause. The row's error text still holds the real message.
                strExchangeSendResult = "ERROR:UNAUTHORIZED";
            }
            catch (Exception ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Exception. Failed to send out mail, Id 666:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Send Mail Ends 15: ", DateTime.Now);

            // On any failure the queue row is kept and the exception message is stored with it
            // through UpdMail.
            if (!bIsMailSuccess)
            {

                if (!MailDA.UpdMail(strId, strErrorNew))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
                }
            }
            return strExchangeSendResult;
        }

        /// <summary>
        /// Maps an editor image URL to a file under the application's Editor_Folder\Image folder.
        /// Returns "" when the URL does not contain that folder or resolves outside it.
        /// </summary>
        private string GetImgPhysicalPath(string strVPath)
        {
            string strMPath = "";

            // Slashes become backslashes, so URL segments line up with the Windows folder marker
            // searched for below.
            strVPath = strVPath.Replace(@"/", @"\");

            string strVTemp = @"\" + DataCommon.DataFolderName + "\\Editor_Folder\\Image";

            string directory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            int indexOfImage = strVPath.IndexOf(strVTemp);

            if (indexOfImage != -1)
            {
                // The +1 drops the leading backslash of the match, so the result is the
                // application base followed by a path relative to it. With a data folder named D,
                // ".../D/Editor_Folder/Image/a.png" gives the base plus
                // "D\Editor_Folder\Image\a.png".
                strMPath = directory + strVPath.Substring(indexOfImage + 1);
            }

            // The path is cut at its first dot. If the text from that dot contains "src=", the
            // part of it before its first 's' is put back. Otherwise only the text before the dot
            // is kept.
            if (strMPath.Contains('.'))
            {
                int indexOfDot = strMPath.IndexOf('.');
                string dotsrc = "";
                if (indexOfDot > 0)
                {
                    dotsrc = strMPath.Substring(indexOfDot);
                    strMPath = strMPath.Substring(0, indexOfDot);
                }
                if (dotsrc.Contains("src="))
                {
                    int indexOfS = dotsrc.IndexOf('s');
                    string realSrc = dotsrc.Substring(0, indexOfS);
                    strMPath += realSrc;
                    strMPath = strMPath.Trim();
                }
            }

            // This containment check runs last, so it sees the final path that will be opened.
            if (strMPath != "" && !IsPathInFolder(strMPath, directory + DataCommon.DataFolderName + "\\Editor_Folder\\Image"))
            {
                strMPath = "";
            }

            return strMPath;
        }

        /// <summary>
        /// Reports whether path resolves to somewhere inside folder. Any exception from path
        /// resolution, such as illegal characters, counts as outside.
        /// </summary>
        private static bool IsPathInFolder(string path, string folder)
        {
            try
            {
                // GetFullPath resolves ".." segments, so a path that climbs out of the folder
                // fails the prefix test. The trailing backslash keeps a sibling such as "Image2"
                // from matching "Image".
                string fullFolder = Path.GetFullPath(folder).TrimEnd('\\') + "\\";
                return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// This follows the same rules as GetImgPhysicalPath but for the MailInlineImage folder.
        /// The URL part is also unescaped, so "%20" becomes a space.
        /// </summary>
        private string GetInlineImgPhysicalPath(string strVPath)
        {
            string strMPath = "";

            strVPath = strVPath.Replace(@"/", @"\");

            string strVTemp = @"\" + DataCommon.DataFolderName + "\\MailInlineImage";

            string directory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            int indexOfImage = strVPath.IndexOf(strVTemp);

            if (indexOfImage != -1)
            {
                // Unescaping happens before the containment check below, so escaped ".." segments
                // are resolved and checked as well.
                strMPath = directory + Uri.UnescapeDataString(strVPath.Substring(indexOfImage + 1));
            }
            if (strMPath.Contains('.'))
            {
                int indexOfDot = strMPath.IndexOf('.');
                string dotsrc = "";
                if (indexOfDot > 0)
                {
                    dotsrc = strMPath.Substring(indexOfDot);
                    strMPath = strMPath.Substring(0, indexOfDot);
                }
                if (dotsrc.Contains("src="))
                {
                    int indexOfS = dotsrc.IndexOf('s');
                    string realSrc = dotsrc.Substring(0, indexOfS);
                    strMPath += realSrc;
                    strMPath = strMPath.Trim();
                }
            }

            // "" is returned for anything outside MailInlineImage, and callers treat that as a
            // missing file.
            if (strMPath != "" && !IsPathInFolder(strMPath, directory + DataCommon.DataFolderName + "\\MailInlineImage"))
            {
                strMPath = "";
            }

            return strMPath;
        }

        /// <summary>
        /// Sends a queued mail through Exchange WebDAV with the given credentials. It returns true
        /// only when the mail is sent and its queue row is deleted. On a send failure the error is
        /// stored on the row.
        /// </summary>
        private bool SendMail
            (
                String strId, String strServerURL, String strUser, String strPass, String strFromMail, String strTo, String strSubject,
                String strBody)
        {
            // The network credential carries the user name and password for every WebDAV request
            // in this session.
            WebdavSession session = new WebdavSession(new System.Net.NetworkCredential(strUser, strPass));

            // The mailbox URL is the server URL joined to the sender address, so a trailing slash
            // is ensured first.
            if (!strServerURL.EndsWith("/"))
                strServerURL += "/";

            session.UserMailbox = strServerURL + strFromMail;

            Resource objResource = new Resource(session);

            Independentsoft.Webdav.Exchange.ContentClass.Message objMessage = null;

            try
            {
                objMessage = new Independentsoft.Webdav.Exchange.ContentClass.Message();
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to construct WebDAV Message object. Mail Id is: " + strId + ". Detail:" + ex.Message, DateTime.Now);
                if (!MailDA.UpdMail(strId, ex.Message))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, ex, DateTime.Now);
                }

                return false;
            }

            String strHref = null;
            bool bHaveInlineImage = false;


            GetLSDAppName();

            String strREF = GetServerPath() + "/";
            strREF = strREF + DataCommon.DataFolderName + "/MailInlineImage/";

            Hashtable objImageList = new Hashtable();
            // The search ignores case, so the server path matches however the body spells it.
            int intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);

            while (intOff != -1)
            {
                String strFirstPart = strBody.Substring(0, intOff);
                String strSecondPart = strBody.Substring(intOff);

                int intOff1 = strSecondPart.IndexOf("\"");
                if (intOff1 == -1)
                    break;
                String strRef1 = strSecondPart.Substring(0, intOff1);

                String file = GetInlineImgPhysicalPath(strRef1);

                if (strRef1.EndsWith("/"))
                    break;

                int intOffset2 = strRef1.LastIndexOf("/");
                if (intOffset2 == -1)
                    break;

                String tempFile = strRef1.Substring(intOffset2 + 1);

                // The body refers to each inline image by its file name as content id. The
                // properties set after CreateItem give the attachment that same content id.
                String NewStrRef1 = "cid:" + tempFile;

                strBody = strBody.Replace(strRef1, NewStrRef1);
                // Keyed by file name, so an image used several times in the body is attached once.
                // Two different URLs ending in the same file name keep only the last path.
                objImageList[tempFile] = file;

                bHaveInlineImage = true;


                intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);
            }


            try
            {
                objMessage.Subject = strSubject;
                objMessage.HtmlBody = strBody;
                objMessage.To = strTo;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to construct WebDAV object. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                if (!MailDA.UpdMail(strId, ex.Message))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, ex, DateTime.Now);
                }

                return false;
            }
            // A file that cannot be attached is logged, while its cid reference stays in the body.
            foreach (String strKey in objImageList.Keys)
            {
                try
                {
                    objMessage.AddAttachment(objImageList[strKey].ToString());
                }
                catch
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Could not find inline images " + objImageList[strKey].ToString() + " for outgoing email. Mail Id is: " + strId, DateTime.Now);
                }
            }

            // The message is first saved as an item, so its href can be used to address each
            // attachment's properties below.
            strHref = objResource.CreateItem(objMessage).Response[0].HRef;


            foreach (String strKey in objImageList.Keys)
            {
                // Any unusable key, with no extension or an unknown one, ends the loop, so the
                // keys after it get no properties.
                if (strKey.EndsWith("."))
                    break;

                int intOff1 = strKey.LastIndexOf(".");
                if (intOff1 == -1)
                    break;
                String strExt = "";
                switch (strKey.Substring(intOff1 + 1).ToLower())
                {
                    case "gif": strExt = "image/gif";
                        break;
                    case "jpeg":
                    case "jpg": strExt = "image/jpeg";
                        break;
                    case "bmp": strExt = "image/bmp";
                        break;
                    case "png": strExt = "image/png";
                        break;
                    case "tif":
                    case "tiff": strExt = "image/tiff";
                        break;
                    default:
                        break;
                }
                if (strExt == "")
                    break;

                // MAPI property 0x3712 is the attachment content id and 0x370E its MIME type. The
                // 001f suffix marks them as Unicode strings.
                objResource.SetProperty(strHref + '/' + strKey, "x3712001f", "http://schemas.microsoft.com/mapi/proptag/", strKey);
                objResource.SetProperty(strHref + '/' + strKey, "x370e001f", "http://schemas.microsoft.com/mapi/proptag/", strExt);

            }

            //link attachments

            DataSet objAttDS = MailDA.GetMailAttach(strId);

            // File attachments from the queue are added after the item has been created.
            if (objAttDS != null && objAttDS.Tables.Count > 0 && objAttDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in objAttDS.Tables[0].Rows)
                {
                    String strFileName = dr["sys_mail_attach_filename"].ToString();

                    try
                    {
                        objMessage.AddAttachment(strFileName);
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }
                }
            }



            String strResult = "";

            bool bIsMailSuccess = false;
            try
            {
                // A message with inline images was already saved, so sending moves that saved item
                // to the submission folder. Otherwise the message object is sent directly.
                if (bHaveInlineImage && strHref != null)
                {
                    objResource.Move(strHref, objResource.Mailbox.MailSubmission);

                }
                else
                {
                    objResource.SendMessage(objMessage);
                }

                // When the delete fails, the method returns false before UpdMail, so no error text
                // is stored on the row.
                if (!MailDA.DelMail(strId))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mails sent out sucessfully. Mail Id is: " + strId, DateTime.Now);
                    return false;
                }
                MailDA.ClearMailAttachment(strId);
                bIsMailSuccess = true;
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }

            if (!bIsMailSuccess)
            {
                if (!MailDA.UpdMail(strId, strResult))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
                }
            }

            return bIsMailSuccess;
        }

        /// <summary>
        /// Sends a queued mail through CDO using the local SMTP pickup directory. It follows the
        /// same queue rules as the WebDAV overload: delete on success, error text on failure.
        /// </summary>
        private bool SendMail
            (
                String strId, String strFromMail, String strTo, String strSubject,
                String strBody)
        {
            CDO.Message objMessage = null;
            try
            {
                objMessage = new CDO.Message();
                ADODB.Fields fields;
                ADODB.Field field;
                fields = objMessage.Configuration.Fields;

                field = fields["http://schemas.microsoft.com/cdo/configuration/sendusing"];

                // Pickup mode writes the message as a file for the local SMTP service to deliver,
                // so Send succeeding does not mean delivery succeeded.
                field.Value = cdoSendUsing.cdoSendUsingPickup;

                // The configuration fields must be committed with Update before the message uses
                // them.
                fields.Update();

                objMessage.HTMLBody = strBody;
                objMessage.Subject = strSubject;
                objMessage.From = strFromMail;
                objMessage.To = strTo;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to construct CDO object. Mail Id is: " + strId + ". Detail:" + ex.Message, DateTime.Now);
                if (!MailDA.UpdMail(strId, ex.Message))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, ex, DateTime.Now);
                }

                return false;
            }

            //link attachments

            DataSet objAttDS = MailDA.GetMailAttach(strId);

            if (objAttDS != null && objAttDS.Tables.Count > 0 && objAttDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in objAttDS.Tables[0].Rows)
                {
                    String strFileName = dr["sys_mail_attach_filename"].ToString();

                    try
                    {
                        // Empty user name and password are passed for the attachment source.
                        objMessage.AddAttachment(strFileName, "", "");

                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, DateTime.Now);
                    }
                }
            }
            String strResult = "";
            bool bIsMailSuccess = false;
            try
            {
                // Attachment failures above do not stop the send.
                objMessage.Send();

                if (!MailDA.DelMail(strId))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mails sent out sucessfully. Mail Id is: " + strId, DateTime.Now);
                    return false;
                }

                MailDA.ClearMailAttachment(strId);
                bIsMailSuccess = true;
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }

            if (!bIsMailSuccess)
            {
                if (!MailDA.UpdMail(strId, strResult))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
                }
            }

            return bIsMailSuccess;
        }

        /// <summary>
        /// Returns true when the subject contains any configured out-of-office text. A null subject
        /// or an empty text table gives false.
        /// </summary>
        private bool IsEmailOOF(String strSubject)
        {
            if (strSubject == null)
                return false;


            // Each row supplies a text to look for and its case-sensitivity flag.
            DataTable dtTable = MailDA.GetOOFMessage();
            if (dtTable == null || dtTable.Rows.Count <= 0)
                return false;

            foreach (DataRow row in dtTable.Rows)
            {
                // Only rows flagged "1" compare with case. Every other value compares both sides
                // in lower case.
                if (row["sys_casesensitive"].ToString() == "1")
                {
                    if (!strSubject.Contains(row["sys_oofmsg_text"].ToString()))
                        continue;
                    else
                        return true;
                }
                else
                {
                    // The subject stays lower-cased for the rows that follow. Case-sensitive rows
                    // checked after this one therefore see the lowered subject.
                    strSubject = strSubject.ToLower();
                    if (strSubject.Contains(row["sys_oofmsg_text"].ToString().ToLower()))
                        return true;
                }
            }
            return false;
        }



    }
}
