using ActiveUp.Net.Mail;
using PriteTix;
using PriteTix.Configure.MailSetting.DA;
using PriteTix.LicenseDefine;
using PriteTix.User.Login.DA;
using ServiceDesk.Tickets.DA;
using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace CyleLia
{
    public partial class HBThread
    {
        /// <summary>
        /// Polls one IMAP mailbox and processes every message in it. Out-of-office and
        /// already-recorded mails are expunged. Other mails have their inline images saved and
        /// linked, are recorded through MailDA, and are then expunged. Returns false when
        /// connecting, logging in or selecting the mailbox fails. Returns true once the message
        /// loop has finished, even if single messages failed.
        /// </summary>
        private bool ReceiveEmailIMAPold(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox, string strSiteId, string strCompanyId)
        {
            ActiveUp.Net.Mail.Imap4Client mapClient = new ActiveUp.Net.Mail.Imap4Client();

            // The letters at the end of these log texts mark how far the connection step got.
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Starts A", "IMAP", DateTime.Now);

            try
            {
                string strResponse = "";
                if (bSSL)
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connecting SSL B", "IMAP", DateTime.Now);

                    strResponse = mapClient.ConnectSsl(strServer, nPort, new ActiveUp.Net.Security.SslHandShake(strServer, System.Security.Authentication.SslProtocols.Tls12));

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connected SSL C", "IMAP", DateTime.Now);
                }
                else
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connecting D", "IMAP", DateTime.Now);

                    strResponse = mapClient.Connect(strServer, nPort);

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connected F", "IMAP", DateTime.Now);
                }

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Checking OK G \n " + strResponse, "IMAP", DateTime.Now);

                if (strResponse.ToLower().StartsWith("ok") || strResponse.ToLower().StartsWith("* ok"))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold OK Confirm H", "IMAP", DateTime.Now);

                    if (bSSL)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connecting SSL I", "IMAP", DateTime.Now);

                        strResponse = mapClient.ConnectSsl(strServer, nPort, new ActiveUp.Net.Security.SslHandShake(strServer, System.Security.Authentication.SslProtocols.Tls12));

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connected SSL J", "IMAP", DateTime.Now);

                        if (strResponse.ToLower().StartsWith("ok"))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Cannot connect to IMAP TLS server!", DateTime.Now);
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Checking Response Not Match K \n " + strResponse, "IMAP", DateTime.Now);
                }
            }
            catch (System.TimeoutException ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ReceiveEmailIMAPold Timeout: " + ex.ToString(), DateTime.Now);
            }
            catch (Exception)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Cannot connect to IMAP server!", DateTime.Now);

                if (bSSL)
                {
                    string strResponse = (mapClient.ConnectSsl(strServer, nPort, new ActiveUp.Net.Security.SslHandShake(strServer, System.Security.Authentication.SslProtocols.Tls)));
                    if (strResponse.ToLower().StartsWith("ok"))
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Cannot connect to IMAP TLS server!", DateTime.Now);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            try
            {
                // The login reply is lowercased and accepted when it contains "success" or "ok"
                // anywhere.
                string strResponse = (mapClient.Login(strUser, strPass)).ToLower();
                if (!strResponse.Contains("success") && !strResponse.Contains("ok"))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Authenticate Failed! Response:" + strResponse, DateTime.Now);
                    return false;
                }
            }
            catch (Exception ex)
            {

                // A login exception ends the run with false.
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Authenticate Failed! Detail: " + ex.Message, ex, DateTime.Now);
                return false;
            }

            ActiveUp.Net.Mail.Mailbox mb = null;
            MessageCollection msgs = null;
            int[] uids = null;
            try
            {
                mb = mapClient.SelectMailbox(strIMAPMailbox);

                // A null result from the search counts as a mailbox failure.
                msgs = mb.SearchParse("ALL");
                // The same "ALL" search is run a second time to get UIDs, and uids[i] is used as
                // the UID of msgs[i]. Both arrays are read by the same index, so they must stay in
                // the same order and length.
                uids = mb.Search("ALL");
                if (msgs == null)
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Could connect mail box!", DateTime.Now);

                    return false;
                }
            }
            catch (Exception)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Could connect mail box!", DateTime.Now);
                return false;
            }

            int nMailCount = msgs.Count;
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails coutn " + nMailCount, DateTime.Now);
            string strMaxHisId = "";
            if (nMailCount > 0)
            {
                // The highest history id is read once per run, and only when the mailbox is not
                // empty. The same value is handed to every duplicate check below, so mails
                // recorded during this run do not change it.
                strMaxHisId = MailDA.GetMaxMailInHisId();
            }

            // Messages are walked from last to first because each removal expunges at once (the
            // second argument to DeleteMessage is true). Expunging shifts the sequence numbers of
            // every later message down by one. Going backwards means index i + 1 still names the
            // intended message for all messages not yet visited. A forward loop would delete the
            // wrong mail after the first removal.
            for (int i = nMailCount - 1; i >= 0; i--)
            {

                ActiveUp.Net.Mail.Message msg = msgs[i];

                if (msg != null)
                {
                    // The cleaned subject is used for the out-of-office check and for storage,
                    // while the log line shows the raw subject.
                    string strSubject = LayUtilDA.RemoveTroublesomeCharacters(msg.Subject);
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Subject " + msg.Subject, DateTime.Now);

                    // Out-of-office detection is based on the cleaned subject only.
                    if (IsEmailOOF(strSubject))
                    {
                        try
                        {
                            // IMAP sequence numbers start at 1 while the collection index starts
                            // at 0, so message msgs[i] is sequence number i + 1. Out-of-office
                            // replies are expunged here without being recorded anywhere. A failed
                            // delete is only logged, so the mail stays and is checked again on the
                            // next run.
                            mb.DeleteMessage(i + 1, true);
                        }
                        catch (Exception)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", DateTime.Now);
                        }
                        continue;
                    }

                    string strMailId = msg.MessageId;


                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process 3014 ", "Mails ID " + msg.MessageId, DateTime.Now);

                    // ReceivedDate can throw when the header is missing or unparsable. The current
                    // time is then used instead, for both the duplicate check and the stored
                    // record.
                    DateTime tmpReceivedDate = DateTime.Now;
                    try
                    {
                        tmpReceivedDate = msg.ReceivedDate;
                    }
                    catch
                    {

                    }

                    // A mail already recorded is expunged without being stored again. This makes a
                    // rerun harmless when an earlier run recorded the mail but failed to delete
                    // it.
                    if (MailDA.CheckExistMailIn(strMailId, strServer, tmpReceivedDate, strMaxHisId))
                    {
                        try
                        {
                            mb.DeleteMessage(i + 1, true);
                        }
                        catch (Exception)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", DateTime.Now);
                        }
                        continue;
                    }

                    // The attachment and HTML flags are passed to MailDA as the strings "true" and
                    // "false", not as booleans.
                    string strHasAttachment = "false";
                    AttachmentCollection att = msg.Attachments;

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Check Attachments 1 " + att, DateTime.Now);

                    // Only the attachment collection sets the flag. Embedded objects and
                    // unknown-disposition parts do not.
                    if (att.Count > 0)
                    {
                        strHasAttachment = "true";
                    }

                    string strMailBody = "";
                    string strIsHTMLEmail = "false";
                    if (msg.IsHtml)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is HTML Email", strMailBody, DateTime.Now);

                        strIsHTMLEmail = "true";
                        strMailBody = msg.BodyHtml.Text;
                        // An empty HTML body is fetched again from the server by UID, but only
                        // when the UID is positive. If the body is still empty, the mail is
                        // skipped by continue. It is neither recorded nor deleted, so it is met
                        // again on every later run.
                        if (string.IsNullOrEmpty(strMailBody) && uids[i] > 0)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", strMailBody, DateTime.Now);
                            strMailBody = mb.Fetch.MessageObject(uids[i]).BodyHtml.Text;
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", strMailBody, DateTime.Now);
                        }
                        else
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + uids[i], strMailBody, DateTime.Now);
                            // Skipping here leaves the message on the server untouched.
                            continue;
                        }
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", strMailBody, DateTime.Now);
                            continue;
                        }
                    }
                    else
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is TEXT Email", strMailBody, DateTime.Now);

                        strIsHTMLEmail = "false";
                        strMailBody = msg.BodyText.Text;
                        // Same refetch rule as the HTML branch, applied to the plain-text body.
                        if (string.IsNullOrEmpty(strMailBody) && uids[i] > 0)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", strMailBody, DateTime.Now);
                            strMailBody = mb.Fetch.MessageObject(uids[i]).BodyText.Text;
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", strMailBody, DateTime.Now);
                        }
                        else
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            // Skipping here leaves the message on the server untouched.
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + msg.Id, strMailBody, DateTime.Now);
                            continue;
                        }
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", strMailBody, DateTime.Now);
                            continue;
                        }

                    }

                    GetLSDAppName();

                    if (strIsHTMLEmail == "true")
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body HTML " + strMailBody, DateTime.Now);

                        DateTime tmpDT = DateTime.Now;
                        // One tick value is taken per message, so every inline image of this mail
                        // lands in the same folder. Both the disk path and the rewritten link use
                        // this value.
                        string strTick = tmpDT.Ticks.ToString();

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Check Attachments 2 " + strMailBody, DateTime.Now);

                        if (att.Count > 0)
                        {
                            foreach (MimePart x in att)
                            {
                                if (x.ContentId != null && x.ContentId.ToString() != "")
                                {
                                    string strAttContID = x.ContentId.ToString();
                                    // A Content-ID header carries the id inside angle brackets,
                                    // while the body refers to it as "cid:" plus the bare id. The
                                    // brackets are stripped so the search string matches the body.
                                    // For example, "<img1@x>" becomes "img1@x" and is searched as
                                    // "cid:img1@x".
                                    if (strAttContID.StartsWith("<"))
                                    {
                                        strAttContID = strAttContID.Substring(1);
                                    }

                                    if (strAttContID.EndsWith(">"))
                                    {
                                        strAttContID = strAttContID.Substring(0, strAttContID.Length - 1);
                                    }
                                    string strAttachmentPath = "";
                                    string strFNAtt = x.Filename;
                                    // Only the part of the file name before the first '@' is kept.
                                    // For example, "logo.png@01D2" becomes "logo.png".
                                    int nFNAtt = strFNAtt.IndexOf("@");
                                    if (nFNAtt != -1)
                                    {
                                        strFNAtt = strFNAtt.Substring(0, nFNAtt);
                                    }
                                    // Current ticks are put in front of the name so that two parts
                                    // with the same file name in one mail get different names.
                                    strFNAtt = DateTime.Now.Ticks.ToString() + strFNAtt;
                                    // The name on disk is the unescaped name with every character
                                    // outside letters, digits, '-' and '.' removed. For example,
                                    // ticks "638" plus "my image%281%29.png" unescapes to "638my
                                    // image(1).png" and is stored as "638myimage1.png".
                                    string strImageCode = Regex.Replace(Uri.UnescapeDataString(strFNAtt.Trim()), "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);

                                    string strSearchString = "cid:" + strAttContID;
                                    // The link written into the body uses forward slashes under
                                    // the server path. Year and month are joined with no separator
                                    // and no padding, so a four-digit year followed by month 3
                                    // gives the year digits then "3". The day is its own segment,
                                    // so day 7 gives "/7/".
                                    string strNewAttachmentPath = GetServerPath() + "/" + DataCommon.DataFolderName + "" + "/MailInlineImage/" + tmpDT.Year.ToString()
                                                                  + tmpDT.Month + "/" + tmpDT.Day + "/" + strTick + "/" + strFNAtt;

                                    try
                                    {
                                        // The disk folder follows the same year-month, day and
                                        // tick layout as the link, using backslashes under
                                        // strAppRoot.
                                        strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailInlineImage\\" + tmpDT.Year.ToString()
                                                  + tmpDT.Month + "\\" + tmpDT.Day + "\\" + strTick;
                                    }
                                    catch (Exception ex)
                                    {
                                        string strEx = ex.Message;
                                        continue;
                                    }

                                    // The folder is created only once per message, because later
                                    // parts of the same mail find it already present.
                                    if (!System.IO.Directory.Exists(strAttachmentPath))
                                    {
                                        try
                                        {
                                            System.IO.Directory.CreateDirectory(strAttachmentPath);
                                        }
                                        catch (UnauthorizedAccessException unauth)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                            // Here and in the other catches of this loop, continue
                                            // moves to the next part of the same mail, not the
                                            // next message. The cid link for the skipped part is
                                            // left unchanged in the body.
                                            continue;
                                        }
                                        catch (ArgumentNullException arguementNull)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException pathTooLong)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException arguementException)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException notSupported)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.IOException ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                            continue;
                                        }
                                    }

                                    try
                                    {
                                        System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strImageCode);

                                        // Any file already at that name is removed first, so the
                                        // stored part does not mix with an earlier file.
                                        if (fi.Exists)
                                        {
                                            fi.Delete();
                                        }

                                        try
                                        {
                                            // A failed store is only logged. The body is still
                                            // rewritten below, so the link then points at a file
                                            // that was not written.
                                            x.StoreToFile(strAttachmentPath + "\\" + strImageCode);
                                        }
                                        catch (Exception exStoreEx)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                        }

                                        // Every occurrence of "cid:" plus the id in the body is
                                        // replaced by the saved copy's link.
                                        strMailBody = strMailBody.Replace(strSearchString, strNewAttachmentPath);
                                    }
                                    catch (UnauthorizedAccessException unauth)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException arguementNull)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.PathTooLongException pathTooLong)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException arguementException)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException notSupported)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.IOException ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                        continue;
                                    }
                                }
                            }
                        }

                        // Embedded objects get the same save-and-rewrite treatment as attachments
                        // that carry a Content-ID. A part present in both collections is stored
                        // twice under different tick-prefixed names. Its link ends up pointing at
                        // whichever copy replaced the cid text first.
                        if (msg.EmbeddedObjects.Count > 0)
                        {
                            foreach (MimePart x in msg.EmbeddedObjects)
                            {
                                if (x.ContentId != null && x.ContentId != "")
                                {
                                    string strAttContID = x.ContentId;
                                    if (strAttContID.StartsWith("<"))
                                    {
                                        strAttContID = strAttContID.Substring(1);
                                    }

                                    if (strAttContID.EndsWith(">"))
                                    {
                                        strAttContID = strAttContID.Substring(0, strAttContID.Length - 1);
                                    }
                                    string strAttachmentPath = "";
                                    string strFNAtt = x.Filename;
                                    int nFNAtt = strFNAtt.IndexOf("@");
                                    if (nFNAtt != -1)
                                    {
                                        strFNAtt = strFNAtt.Substring(0, nFNAtt);
                                    }
                                    strFNAtt = DateTime.Now.Ticks.ToString() + strFNAtt;
                                    string strImageCode = Regex.Replace(Uri.UnescapeDataString(strFNAtt.Trim()), "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);

                                    string strSearchString = "cid:" + strAttContID;
                                    string strNewAttachmentPath = GetServerPath() + "/" + DataCommon.DataFolderName + "" + "/MailInlineImage/" + tmpDT.Year.ToString()
                                                                + tmpDT.Month + "/" + tmpDT.Day + "/" + strTick + "/" + strFNAtt;

                                    try
                                    {
                                        strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailInlineImage\\" + tmpDT.Year.ToString()
                                                  + tmpDT.Month + "\\" + tmpDT.Day + "\\" + strTick;
                                    }
                                    catch (Exception ex)
                                    {
                                        string strEx = ex.Message;
                                        continue;
                                    }

                                    if (!System.IO.Directory.Exists(strAttachmentPath))
                                    {
                                        try
                                        {
                                            System.IO.Directory.CreateDirectory(strAttachmentPath);
                                        }
                                        catch (UnauthorizedAccessException unauth)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                            // Here and in the other catches of this loop, continue
                                            // moves to the next embedded part of the same mail.
                                            continue;
                                        }
                                        catch (ArgumentNullException arguementNull)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException pathTooLong)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException arguementException)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException notSupported)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.IOException ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                            continue;
                                        }
                                    }

                                    try
                                    {
                                        System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strImageCode);

                                        if (fi.Exists)
                                        {
                                            fi.Delete();
                                        }

                                        try
                                        {
                                            x.StoreToFile(strAttachmentPath + "\\" + strImageCode);
                                        }
                                        catch (Exception exStoreEx)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                        }

                                        strMailBody = strMailBody.Replace(strSearchString, strNewAttachmentPath);
                                    }
                                    catch (UnauthorizedAccessException unauth)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException arguementNull)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.PathTooLongException pathTooLong)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException arguementException)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException notSupported)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.IOException ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                        continue;
                                    }
                                }

                            }
                        }
                        // Parts with an unrecognised Content-Disposition are also checked for a
                        // Content-ID, so inline images tagged that way are still saved and linked.
                        if (msg.UnknownDispositionMimeParts.Count > 0)
                        {
                            foreach (MimePart x in msg.UnknownDispositionMimeParts)
                            {
                                if (x.ContentId != null && x.ContentId != "")
                                {
                                    string strAttContID = x.ContentId;
                                    if (strAttContID.StartsWith("<"))
                                    {
                                        strAttContID = strAttContID.Substring(1);
                                    }

                                    if (strAttContID.EndsWith(">"))
                                    {
                                        strAttContID = strAttContID.Substring(0, strAttContID.Length - 1);
                                    }

                                    string strAttachmentPath = "";
                                    string strFNAtt = x.Filename;
                                    int nFNAtt = strFNAtt.IndexOf("@");
                                    if (nFNAtt != -1)
                                    {
                                        strFNAtt = strFNAtt.Substring(0, nFNAtt);
                                    }
                                    strFNAtt = DateTime.Now.Ticks.ToString() + strFNAtt;
                                    string strImageCode = Regex.Replace(Uri.UnescapeDataString(strFNAtt.Trim()), "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);

                                    string strSearchString = "cid:" + strAttContID;
                                    string strNewAttachmentPath = GetServerPath() + "/" + DataCommon.DataFolderName + "" + "/MailInlineImage/" + tmpDT.Year.ToString()
                                                                + tmpDT.Month + "/" + tmpDT.Day + "/" + strTick + "/" + strFNAtt;

                                    try
                                    {
                                        strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailInlineImage\\" + tmpDT.Year.ToString()
                                                  + tmpDT.Month + "\\" + tmpDT.Day + "\\" + strTick;
                                    }
                                    catch (Exception ex)
                                    {
                                        string strEx = ex.Message;
                                        continue;
                                    }

                                    if (!System.IO.Directory.Exists(strAttachmentPath))
                                    {
                                        try
                                        {
                                            System.IO.Directory.CreateDirectory(strAttachmentPath);
                                        }
                                        catch (UnauthorizedAccessException unauth)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                            // Here and in the other catches of this loop, continue
                                            // moves to the next such part of the same mail.
                                            continue;
                                        }
                                        catch (ArgumentNullException arguementNull)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException pathTooLong)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException arguementException)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException notSupported)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.IOException ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                            continue;
                                        }
                                    }

                                    try
                                    {
                                        System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strImageCode);

                                        if (fi.Exists)
                                        {
                                            fi.Delete();
                                        }

                                        try
                                        {
                                            x.StoreToFile(strAttachmentPath + "\\" + strImageCode);
                                        }
                                        catch (Exception exStoreEx)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                        }

                                        strMailBody = strMailBody.Replace(strSearchString, strNewAttachmentPath);
                                    }
                                    catch (UnauthorizedAccessException unauth)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException arguementNull)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.PathTooLongException pathTooLong)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException arguementException)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException notSupported)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.IOException ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body Text " + strMailBody, DateTime.Now);

                    }

                    // Cleaning runs after the cid links are rewritten, so the stored body holds
                    // the cleaned text with the new links.
                    strMailBody = LayUtilDA.RemoveTroublesomeCharacters(strMailBody);

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body after RemoveTroublesomeCharacters " + strMailBody, DateTime.Now);

                    bool bInsert = false;
                    string strReplyTo = "";
                    string strReplyToEmail = "";
                    // With no Reply-To header, both reply fields are stored as empty strings.
                    if (msg.ReplyTo != null)
                    {
                        strReplyTo = msg.ReplyTo.Name;
                        strReplyToEmail = msg.ReplyTo.Email;
                    }
                    try
                    {
                        // If the insert throws, the message is skipped and left on the server, so
                        // the next run tries it again. If it returns false, the mail is also not
                        // deleted.
                        bInsert = MailDA.InsIncomingMail(msg.MessageId, msg.From.Email, msg.From.Name, strSubject, strMailBody, strHasAttachment, tmpReceivedDate, strIsHTMLEmail, strReplyTo, strReplyToEmail, strServer, strSiteId, strCompanyId);
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMail. Detail:" + ex.Message, DateTime.Now);
                        continue;
                    }

                    if (bInsert)
                    {
                        try
                        {
                            // The history row is written only after the main insert succeeds. The
                            // duplicate check reads the history, so a failure here leaves the mail
                            // undeleted and lets the next run insert it again.
                            MailDA.InsIncomingMailHis(msg.MessageId, msg.From.Email, msg.From.Name, strSubject, strMailBody, strHasAttachment, tmpReceivedDate, strIsHTMLEmail, strReplyTo, strReplyToEmail, strServer, strSiteId, strCompanyId);
                        }
                        catch (Exception ex)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMailHis. Detail:" + ex.Message, DateTime.Now);
                            continue;
                        }

                        if (att.Count > 0)
                        {
                            // The current highest mail id is taken as the id of the row just
                            // inserted. Attachments are filed in a folder named by that id.
                            string strCurMaxId = MailDA.GetMaxMailInId();
                            string strAttachmentPath = "";
                            try
                            {
                                strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailIn\\" + strCurMaxId;
                            }
                            catch (Exception ex)
                            {
                                string strEx = ex.Message;
                            }

                            if (!System.IO.Directory.Exists(strAttachmentPath))
                            {
                                try
                                {
                                    System.IO.Directory.CreateDirectory(strAttachmentPath);
                                }
                                catch (UnauthorizedAccessException unauth)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                    // From here down to the attachment catches, continue applies
                                    // to the message loop. The message is then not deleted and
                                    // stays on the server.
                                    continue;
                                }
                                catch (ArgumentNullException arguementNull)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.PathTooLongException pathTooLong)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException arguementException)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException notSupported)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.IOException ex)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                    continue;
                                }

                                try
                                {
                                    foreach (MimePart x in att)
                                    {
                                        string strFN = x.Filename;
                                        // As with inline images, only the text before the first
                                        // '@' is kept.
                                        int nFN = strFN.IndexOf("@");
                                        if (nFN != -1)
                                        {
                                            strFN = strFN.Substring(0, nFN);
                                        }
                                        // Keeping only the last path segment stops a name such as
                                        // "..\\x.txt" from writing outside the mail's folder. An
                                        // empty name, "." or ".." is replaced by the current
                                        // ticks.
                                        strFN = System.IO.Path.GetFileName(strFN);
                                        if (strFN == "" || strFN == "." || strFN == "..")
                                        {
                                            strFN = DateTime.Now.Ticks.ToString();
                                        }
                                        System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strFN);

                                        if (fi.Exists)
                                        {
                                            fi.Delete();
                                        }

                                        try
                                        {
                                            // A failed store is only logged, and the loop goes on
                                            // with the next attachment.
                                            x.StoreToFile(strAttachmentPath + "\\" + strFN);
                                        }
                                        catch (Exception exStoreEx)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                        }
                                    }
                                }
                                catch (UnauthorizedAccessException unauth)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentNullException arguementNull)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.PathTooLongException pathTooLong)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException arguementException)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException notSupported)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.IOException ex)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                    continue;
                                }
                            }
                        }

                        try
                        {
                            // The message is expunged only after both rows were written.
                            // Attachment errors caught above skip this step, so such a mail stays
                            // on the server.
                            mb.DeleteMessage(i + 1, true);
                        }
                        catch (Exception)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", DateTime.Now);
                        }
                    }
                }

            }

            // The connection is closed only on this normal path. The early returns above leave it
            // as it is.
            if (mapClient.IsConnected)
            {
                mapClient.Disconnect();
            }


            return true;
        }
    }
}
