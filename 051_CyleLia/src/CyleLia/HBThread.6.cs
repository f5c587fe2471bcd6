using System;
using System.IO;
using System.Text.RegularExpressions;

namespace CyleLia
{
    public partial class HBThread
    {
        /// <summary>
        /// Polls one mailbox over IMAP, stores every new message with its history and files, and
        /// removes stored messages from the server. Returns the message count as a string, or
        /// "ERROR:UNAUTHORIZED" when connecting, listing or quitting throws. The host is fixed to
        /// outlook.office365.com and sign-in uses userEmail with accessToken, so strServer is used
        /// only as a key in the stored rows and duplicate check; strPass, nPort, bSSL and
        /// strIMAPMailbox are not read here.
        /// </summary>
        private string ReceiveExchangeEmailIMAP(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox, string strSiteId, string strCompanyId, string userEmail, string accessToken)
        {
            string strFrom = "";
            int nFrom = 0;
            string strMailCount = "";
            string strInDBPath = "";
            string strSaveFilePath = "";
            string strIsHTML = "";
            bool bHTML = true;

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 29", "Start A", System.DateTime.Now);
            try
            {
                // The access token takes the password slot because XOAUTH2 sends it in place of a
                // password. An expired token makes Connect throw, which the outer catch reports as
                // "ERROR:UNAUTHORIZED".
                EAGetMail.MailServer oServer = new EAGetMail.MailServer("outlook.office365.com",
                            userEmail,
                            accessToken,
                            EAGetMail.ServerProtocol.Imap4);
                // XOAUTH2 needs the TLS connection set on the next line. Without SSL the server
                // refuses OAuth sign-in.
                oServer.AuthType = EAGetMail.ServerAuthType.AuthXOAUTH2;
                oServer.SSLConnection = true;

                EAGetMail.MailClient oClient = new EAGetMail.MailClient("EAGETMAIL_LICENSE_KEY");

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 30", "Connecting ", System.DateTime.Now);
                // Connect to IMAP server
                oClient.Connect(oServer);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 31", "Connected ", System.DateTime.Now);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 32", "GetMailInfo ", System.DateTime.Now);
                // The list is read once before the loop. Messages that arrive during the run wait
                // for the next poll, and deleting inside the loop does not change the array being
                // walked.
                EAGetMail.MailInfo[] infos = oClient.GetMailInfos();
                // The returned count is every message listed, including auto-replies, duplicates
                // and skipped ones, not the number stored.
                strMailCount = infos.Length.ToString();
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 33", "Total Emails " + strMailCount, System.DateTime.Now);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Code Implement Starts Here", System.DateTime.Now);

                // This inner try keeps one failing message from reaching the outer catch, which
                // would report an auth error. The catch is outside the loop, though, so an
                // exception that escapes a single message still ends the pass for all later
                // messages.
                try
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "For Loop Starts Here ", System.DateTime.Now);
                    for (int i = 0; i < infos.Length; i++)
                    {
                        EAGetMail.MailInfo info = infos[i];
                        Console.WriteLine("Index: {0}; Size: {1}; UIDL: {2}",
                            info.Index, info.Size, info.UIDL);

                        // Receive email from IMAP4 server
                        EAGetMail.Mail oMail = oClient.GetMail(info);

                        if (oMail != null)
                        {
                            // The cleaned subject is used for both the auto-reply test and the
                            // stored subject. The log line below writes the raw subject.
                            string strSubject = LayUtilDA.RemoveTroublesomeCharacters(oMail.Subject);

                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Subject " + oMail.Subject, System.DateTime.Now);
                            // Auto-replies are deleted without being stored. Both paths continue,
                            // so a failed delete leaves the message in place, and it is checked
                            // again on the next poll.
                            if (IsEmailOOF(strSubject))
                            {
                                try
                                {
                                    oClient.Delete(info);
                                    continue;
                                }
                                catch (Exception)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", System.DateTime.Now);
                                }
                                continue;
                            }


                            // The IMAP UID is the key for duplicate detection. It is passed twice
                            // to CheckExistMailIn, as the id and as the last argument.
                            string strMailId = info.UIDL;

                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process 4132 ", "Mails ID " + strMailId, System.DateTime.Now);

                            // Falls back to the poll time if reading the received date throws, so
                            // the stored date can differ from the real arrival time.
                            DateTime tmailDate = DateTime.Now;

                            try
                            {
                                tmailDate = oMail.ReceivedDate;
                            }
                            catch (Exception ex)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Date Error " + strMailId + ":" + ex.ToString(), System.DateTime.Now);
                            }


                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "CheckExistMailIn Started " + strMailId, System.DateTime.Now);

                            // A message already in the database is skipped but not deleted. It
                            // stays in the mailbox and is fetched and checked again on every poll.
                            if (MailDA.CheckExistMailIn(strMailId, strServer, tmailDate, strMailId))
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "CheckExistMailIn End " + strMailId, System.DateTime.Now);
                                continue;
                                //Already exists, no need to save file and load in DataBase.
                            }
                            else
                            {
                                // strIsHTML holds whether the message has any attachment, despite
                                // its name. It is set to "true" just below when at least one
                                // attachment is present.
                                strIsHTML = "false";

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Checking Attachments Started " + strMailId, System.DateTime.Now);
                                EAGetMail.Attachment[] attachments = oMail.Attachments;
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Total Attachments : " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);


                                if (attachments.Length > 0)
                                {
                                    strIsHTML = "true";
                                }

                                string btBody = "";
                                string strHTML = "false";

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Text Body " + strMailId + ":" + oMail.TextBody, System.DateTime.Now);
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "HTML Body " + strMailId + ":" + oMail.HtmlBody, System.DateTime.Now);

                                // bHTML is forced to true, so only the first branch below ever
                                // runs and the body is always the HTML body. strHTML is therefore
                                // always "true".
                                bHTML = true;

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Geting Textbody To Check IsHTML " + strMailId + ":" + bHTML.ToString(), System.DateTime.Now);
                                if (bHTML == true)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is HTML Email", btBody, System.DateTime.Now);
                                 
                                    strHTML = "true";

                                    if (bHTML == true)
                                    {
                                        btBody = oMail.HtmlBody;
                                    }
                                    else
                                    {
                                        btBody = oMail.TextBody;
                                    }

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Text Body " + strMailId + ":" + oMail.TextBody, System.DateTime.Now);
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "HTML Body " + strMailId + ":" + oMail.HtmlBody, System.DateTime.Now);

                                    // The fallback reads HtmlBody again. A message with an empty
                                    // HTML body is therefore skipped by the check below, even when
                                    // it has a text body.
                                    if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", btBody, System.DateTime.Now);
                                        btBody = oMail.HtmlBody;
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", btBody, System.DateTime.Now);
                                    }

                                    else if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + strMailId, btBody, System.DateTime.Now);
                                        continue;
                                    }



                                    // An empty body skips the message without storing or deleting
                                    // it. It stays on the server and is retried on every poll.
                                    if (String.IsNullOrEmpty(btBody))
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", btBody, System.DateTime.Now);
                                        continue;
                                    }

                                }
                                else
                                {

                                    strHTML = "false";

                                    if (bHTML == true)
                                    {
                                        btBody = oMail.HtmlBody;
                                    }
                                    else
                                    {
                                        btBody = oMail.TextBody;
                                    }

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is TEXT/HTML Email ", bHTML.ToString(), System.DateTime.Now);
                                    if (String.IsNullOrEmpty(btBody) && strMailId.Length > 0)
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", btBody, System.DateTime.Now);
                                        btBody = oMail.HtmlBody;
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", btBody, System.DateTime.Now);
                                    }

                                    else if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + info.UIDL, btBody, System.DateTime.Now);
                                        continue;
                                    }
                                    if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", btBody, System.DateTime.Now);
                                        continue;
                                    }
                                }

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Process Inline Image", "Starts", System.DateTime.Now);
                                string AppName = GetLSDAppName();
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Process Inline Image", "Ends :" + AppName, System.DateTime.Now);

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body HTML " + strHTML, System.DateTime.Now);

                                //replace cid:1234567 with real url          
                                if (strHTML == "true")
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body HTML " + btBody, System.DateTime.Now);
                                    // One timestamp is taken per message. All of its inline images
                                    // share one folder, e.g. ...\MailInlineImage\20245\7\<ticks>
                                    // for 7 May 2024. Month and day are not zero-padded, so in the
                                    // folder segment "20241" plus day "11" and "202411" plus day
                                    // "1" stay apart only because day is a separate folder level.
                                    DateTime tDate = System.DateTime.Now;
                                    string strTicks = tDate.Ticks.ToString();

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 1 Starts: " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                    //Save Inline Image
                                    if (attachments.Length > 0)
                                    {

                                        int iAtm = attachments.Length;
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Attachments Process Starts Here : " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                        for (int i1 = 0; i1 < iAtm; i1++)
                                        {
                                            EAGetMail.Attachment attachment = attachments[i1];

                                            // Only attachments that have a Content-ID are treated
                                            // as inline. Any others are saved later, in the second
                                            // pass, after the mail row exists.
                                            if (attachment.ContentID != null && attachment.ContentID.ToString() != "")
                                            { 

                                                string cId = attachment.ContentID.ToString();

                                                // need to trim off the < and >
                                                if (cId.StartsWith("<"))
                                                {
                                                    // Content-ID headers are written as <id>, but the
                                                    // body refers to them as cid:id without the
                                                    // brackets. Without trimming, the replace below
                                                    // would never match.
                                                    cId = cId.Substring(1);
                                                }
                                                if (cId.EndsWith(">"))
                                                {
                                                    cId = cId.Substring(0, cId.Length - 1);
                                                }

                                                string strImg = "";
                                                string strFileName = attachment.Name;

                                                // Inline names often carry an @domain part copied
                                                // from the Content-ID. Everything from the first @
                                                // onward is dropped.
                                                int index = strFileName.IndexOf("@");
                                                if (index != -1)
                                                {
                                                    strFileName = strFileName.Substring(0, index);
                                                }
                                                // The ticks prefix keeps two images with the same
                                                // name in one message apart, as long as the clock
                                                // moves between them.
                                                strFileName = System.DateTime.Now.Ticks.ToString() + strFileName;

                                                // The file on disk uses this filtered name, which
                                                // keeps only letters, digits, '-' and '.'. The URL
                                                // on line 260 still uses the unfiltered strFileName,
                                                // so a name with spaces or other characters gives a
                                                // URL that does not match the saved file.
                                                strSaveFilePath = System.Text.RegularExpressions.Regex.Replace(System.Uri.UnescapeDataString(strFileName.Trim()), @"[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);


                                                string strFindText = "cid:" + cId;

                                                strImg = GetServerPath() + "/";
                                                // The URL mirrors the disk path from line 269 using
                                                // '/' separators. Both must share the same year,
                                                // month, day and ticks parts for the link to
                                                // resolve.
                                                strImg = strImg + DataCommon.DataFolderName + "/" + "MailInlineImage" + "/" + tDate.Year.ToString() + tDate.Month + "/" + tDate.Day + "/" + strTicks + "/" + strFileName;


                                                string strReplaceText = strImg;

                                                string strFolder = "";

                                                try
                                                {
                                                    strFolder = strAppRoot + DataCommon.DataFolder + "MailInlineImage\\" + tDate.Year.ToString() + tDate.Month + "\\" + tDate.Day + "\\" + strTicks;
                                                }
                                                catch (Exception ex)
                                                {
                                                    string e1 = ex.Message;
                                                    continue;
                                                }

                                                if (!Directory.Exists(strFolder))
                                                {
                                                    try
                                                    {
                                                        Directory.CreateDirectory(strFolder);
                                                    }
                                                    catch (UnauthorizedAccessException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (ArgumentNullException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (PathTooLongException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (ArgumentException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (DirectoryNotFoundException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (NotSupportedException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (System.IO.IOException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                }

                                                try
                                                {
                                                    System.IO.FileInfo fileOut = new System.IO.FileInfo(strFolder + "\\" + strSaveFilePath);
                                                    // An existing file is removed before writing, so a
                                                    // rerun replaces earlier output. SaveAs is also told
                                                    // to overwrite.
                                                    if (fileOut.Exists)
                                                    {
                                                        fileOut.Delete();
                                                    }

                                                    try
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments Path 1: " + strFolder, System.DateTime.Now);
                                                        // If saving fails, the error is only logged and the
                                                        // cid is still replaced below. The body then links
                                                        // to a file that does not exist.
                                                        attachment.SaveAs(strFolder + "\\" + strSaveFilePath, true);
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachment SUCCESS 1: " + strFolder, System.DateTime.Now);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    }



                                                    // Each replace handles every occurrence of this cid
                                                    // in the body.
                                                    btBody = btBody.Replace(strFindText, strReplaceText);
                                                }
                                                catch (UnauthorizedAccessException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (ArgumentNullException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (PathTooLongException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (ArgumentException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (DirectoryNotFoundException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (NotSupportedException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (System.IO.IOException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                            }
                                        }
                                    }

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 1 Ends: " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                    try
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "RemoveTroublesomeCharacters A", "Starts ", System.DateTime.Now);
                                        // A failure here is only logged, and the body is stored as
                                        // it stood before cleaning.
                                        btBody = LayUtilDA.RemoveTroublesomeCharacters(btBody);
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "RemoveTroublesomeCharacters A", "Ends ", System.DateTime.Now);
                                    }
                                    catch (Exception ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "RemoveTroublesomeCharacters", "Error: " + ex.ToString(), System.DateTime.Now);
                                    }               
                                  

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body after RemoveTroublesomeCharacters " + btBody, System.DateTime.Now);
                                    //Save in oMailIn                                    
                                    bool bInserted = false;
                                    string strReplyTo = "";
                                    string strReplyADD = "";

                                    // Without a Reply-To header, both reply fields are stored as
                                    // empty strings.
                                    if (oMail.ReplyTo != null)
                                    {
                                        strReplyTo = oMail.ReplyTo.Name;
                                        strReplyADD = oMail.ReplyTo.ToRcptToString();
                                    }

                                    try
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail", "Starts ", System.DateTime.Now);
                                        // From.ToString() gives "Name <addr>". The bare address is
                                        // pulled out only when both angle brackets are present;
                                        // otherwise the whole string is stored.
                                        strFrom = oMail.From.ToString();
                                        int indexOf1 = strFrom.IndexOf('<');
                                        nFrom = strFrom.IndexOf('>');

                                        if (indexOf1 > -1 && nFrom > -1)
                                        {
                                            strFrom = LayUtilDA.ExtractEmail(strFrom);
                                        }
                                        
                                        // This insert must succeed before anything else is
                                        // written. The history row, attachment files and mailbox
                                        // delete all depend on bInserted.
                                        bInserted = MailDA.InsIncomingMail(strMailId, strFrom, oMail.From.Name, strSubject, btBody, strIsHTML, tmailDate, strHTML, strReplyTo, strReplyADD, strServer, strSiteId, strCompanyId);

                                        if (bInserted == true)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail", "SUCCESS ", System.DateTime.Now);
                                        }

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail", "Ends ", System.DateTime.Now);
                                    }
                                    catch (Exception ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMail. Detail:" + ex.Message, System.DateTime.Now);
                                        // If the insert throws, the message is not deleted. It is
                                        // fetched again next poll, and CheckExistMailIn decides
                                        // whether it is then skipped.
                                        continue;
                                    }
                                    if (bInserted == true)
                                    {
                                        try
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail HIS", "Starts ", System.DateTime.Now);
                                            // The history row gets the full From string, not the
                                            // address pulled out on line 409.
                                            if (MailDA.InsIncomingMailHis(strMailId, oMail.From.ToString(), oMail.From.Name, strSubject, btBody, strIsHTML, tmailDate, strHTML, strReplyTo, strReplyADD, strServer, strSiteId, strCompanyId))
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail HIS", "SUCCESS ", System.DateTime.Now);
                                            }
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail HIS", "Ends ", System.DateTime.Now);
                                        }
                                        catch (Exception ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMailHis. Detail:" + ex.Message, System.DateTime.Now);
                                            // A history failure leaves the main row in place and
                                            // the message on the server. On the next poll the
                                            // duplicate check skips it, so the history row and
                                            // attachments are never written.
                                            continue;
                                        }

                                        //Save Attachments

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 2 Starts:" + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);

                                        int iAttCnt = attachments.Length;
                                        
                                        if (iAttCnt > 0)
                                        {
                                            // The attachment folder is named after the highest
                                            // mail-in id, on the assumption that this is the row
                                            // just inserted. Another writer inserting in between
                                            // would send files to the wrong folder.
                                            string MaxMailInID = MailDA.GetMaxMailInId();

                                            try
                                            {
                                                strInDBPath = strAppRoot + DataCommon.DataFolder + "MailIn\\" + MaxMailInID;
                                            }
                                            catch (Exception ex)
                                            {
                                                string e1 = ex.Message;
                                            }

                                            if (!Directory.Exists(strInDBPath))
                                            {
                                                try
                                                {
                                                    Directory.CreateDirectory(strInDBPath);
                                                }
                                                catch (UnauthorizedAccessException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (ArgumentNullException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (PathTooLongException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (ArgumentException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (DirectoryNotFoundException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (NotSupportedException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (System.IO.IOException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                            }

                                            try
                                            {

                                                // This pass saves every attachment, inline ones
                                                // included, so inline images are stored twice: once
                                                // under MailInlineImage and once here.
                                                for (int i2 = 0; i2 < iAttCnt; i2++)
                                                {
                                                    EAGetMail.Attachment attachment = attachments[i2];

                                                    string strFileName = attachment.Name;

                                                    int index = strFileName.IndexOf("@");
                                                    if (index != -1)
                                                    {
                                                        strFileName = strFileName.Substring(0, index);
                                                    }
                                                    // Keeps only the part after the last '\', '/' or ':'
                                                    // so a name carrying a path cannot point outside
                                                    // strInDBPath.
                                                    strFileName = strFileName.Substring(strFileName.LastIndexOfAny(new char[] { '\\', '/', ':' }) + 1);
                                                    // Names that are empty or only dots after trimming
                                                    // fall back to a ticks value with no extension.
                                                    if (strFileName.Trim().Trim('.') == "")
                                                    {
                                                        strFileName = System.DateTime.Now.Ticks.ToString();
                                                    }

                                                    System.IO.FileInfo fileOut = new System.IO.FileInfo(strInDBPath + "\\" + strFileName);
                                                    // Two attachments with the same cleaned name
                                                    // overwrite each other here, because no ticks prefix
                                                    // is added in this pass.
                                                    if (fileOut.Exists)
                                                    {
                                                        fileOut.Delete();
                                                    }

                                                    try
                                                    {
                                                        strSaveFilePath = strInDBPath + "\\" + strFileName;
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 2 Path : " + strSaveFilePath, System.DateTime.Now);
                                                        attachment.SaveAs(strInDBPath + "\\" + strFileName, true);
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachment SUCCESS 2: " + strSaveFilePath, System.DateTime.Now);

                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    }
                                                }
                                            }
                                            catch (UnauthorizedAccessException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentNullException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (PathTooLongException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (DirectoryNotFoundException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (NotSupportedException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (System.IO.IOException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                        }



                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 2 Ends: " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                        try
                                        {
                                            // The message is removed only after the mail row and
                                            // history row are stored. The directory-error
                                            // continues above skip this, so those messages stay on
                                            // the server and the duplicate check skips them on
                                            // later polls.
                                            oClient.Delete(info);
                                        }
                                        catch (Exception)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", System.DateTime.Now);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "For Loop Ends Here ", System.DateTime.Now);
                }
                catch (Exception ex)
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process ReceiveExchangeEmailIMAP Error 888 ", ex.ToString(), System.DateTime.Now);
                }

                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Code Implement Ends Here", System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Quit Client ", "Quit", System.DateTime.Now);               

                //quit and expunge all deleted messages just in case
                oClient.Quit();


                return strMailCount;

            }
            catch (Exception ex)
            {
                // The "0" is replaced at once. Every failure outside the inner try, including
                // network errors, is reported as "ERROR:UNAUTHORIZED".
                strMailCount = "0";
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process ReceiveExchangeEmailIMAP Error 999 ", ex.ToString(), System.DateTime.Now);

                strMailCount = "ERROR:UNAUTHORIZED";
            }

            return strMailCount;
        }


        /// <summary>
        /// Builds a name from local time to the millisecond plus a sequence number, e.g. 2024-05-07
        /// 13:45:09.042 with sequence 7 gives "20240507134509-042-007.eml". The en-US culture fixes
        /// the digits and calendar used. Numbers of 1000 or more print in full, not cut to three
        /// digits.
        /// </summary>
        private string GenerateEmailFileName(int sequence)
        {
            DateTime now = DateTime.Now;
            return string.Format(
                "{0}-{1:000}-{2:000}.eml",
                now.ToString("yyyyMMddHHmmss", new System.Globalization.CultureInfo("en-US")),
                now.Millisecond,
                sequence);
        }




    }
}
