using OpenPop.Mime;
using OpenPop.Pop3;
using OpenPop.Pop3.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using EA = EASendMail;
using EAG = EAGetMail;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Text.RegularExpressions;
using Independentsoft.Webdav.Exchange.Message;
using ActiveUp.Net.Imap4;
using Independentsoft.Webdav.Exchange;
using Lm = LayoutDesigner.MiscLibrary;
using System.Diagnostics.Eventing.Reader;
using NReco.PdfGenerator;
using System.Data.OleDb;
using LayoutDesigner;
using DataMaintenanceView.Areas.ExportExcel;

namespace CyleLia
{
    public partial class HBThread
    {
        /// <summary>
        /// This method reads every message in the POP3 box and stores each one that is new and not
        /// an auto-reply, together with its attachments. It marks stored, duplicate and
        /// out-of-office messages for deletion. It returns false only when connecting or logging in
        /// fails.
        /// </summary>
        private bool ReceiveEmail(string strServer,
            int nPort, string strUser, string strPass, bool bSSL, string strSiteId, string strCompanyId)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails POP Start ", DateTime.Now);
            Pop3Client client = new Pop3Client();
            // A new client is not connected yet, so this check does nothing on a fresh instance.
            if (client.Connected)
            {
                client.Disconnect();
            }
            try
            {

                // Connect to the server
                client.Connect(strServer, nPort, bSSL);


                // Authenticate ourselves towards the server
                client.Authenticate(strUser, strPass);
            }
            catch (InvalidLoginException ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "The server did not accept the user credentials!", DateTime.Now);

                // Every connect or login failure returns false before any message is read or
                // deleted.
                return false;
            }
            catch (PopServerNotFoundException ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "The server could not be found!", DateTime.Now);
                return false;
            }
            catch (PopServerLockedException ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "The mailbox is locked. It might be in use or under maintenance. Are you connected elsewhere?", DateTime.Now);
                return false;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "Error occurred retrieving mail.", DateTime.Now);

                return false;

            }

            int messageCount = client.GetMessageCount();
            LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Info,
                    "Background Process",
                    "Mails count " + messageCount, DateTime.Now);
            // MailinMaxId stays empty when the mailbox has no messages. It is read only once per
            // run and is passed to every duplicate check below.
            string MailinMaxId = "";
            if (messageCount > 0)
            {
                MailinMaxId = MailDA.GetMaxMailInHisId();
            }
            // Messages are walked from the highest number down to 1. POP3 keeps message numbers
            // fixed for the whole session, and DeleteMessage only marks a message. Marked messages
            // are removed when Disconnect ends the session, so deleting inside the loop does not
            // shift the numbers still to be read.
            for (int i = messageCount; i >= 1; i--)
            {
                OpenPop.Mime.Message message = client.GetMessage(i);
                if (message != null)
                {
                    string subject = LayUtilDA.RemoveTroublesomeCharacters(message.Headers.Subject);
                    LayUtilDA.LogInfo(
                   LayUtilDA.LogType.Info,
                   "Background Process",
                   "Mails subject" + subject, DateTime.Now);

                    // Out-of-office messages are decided by subject alone. They are removed from
                    // the server without being stored.
                    if (IsEmailOOF(subject))
                    {
                        client.DeleteMessage(i);
                    }
                    else
                    {
                        string strMessageId = message.Headers.MessageId;
                        LayUtilDA.LogInfo(
                   LayUtilDA.LogType.Info,
                   "Background Process 2387 ",
                   "Mails ID " + strMessageId, DateTime.Now);

                        // DateTime.Now is the fallback whenever reading the Date header throws.
                        // The same value is used for the duplicate check and for both inserts.
                        DateTime DMailDate = DateTime.Now;
                        try
                        {
                            DMailDate = message.Headers.DateSent;
                        }
                        catch { }
                        // Messages judged already stored are deleted from the server without being
                        // saved again. The check takes the message id, server, sent date and the
                        // highest history id read once before the loop.
                        if (MailDA.CheckExistMailIn(strMessageId, strServer, DMailDate, MailinMaxId))
                        {
                            client.DeleteMessage(i);
                        }
                        else
                        {
                            string strHasAttachment = "false";
                            List<MessagePart> attachs = message.FindAllAttachments();
                            if (attachs.Count > 0)
                            {
                                strHasAttachment = "true";
                            }


                            // The HTML body is preferred. With neither an HTML nor a plain-text
                            // part, the body is stored as an empty string.
                            string strHasHtml = "true";
                            MessagePart html = message.FindFirstHtmlVersion();
                            MessagePart plainText = message.FindFirstPlainTextVersion();
                            if (html == null)
                            {
                                strHasHtml = "false";
                            }
                            string strBody = "";
                            if (html != null)
                            {
                                strBody = html.GetBodyAsText();
                            }

                            else if (plainText != null)
                            {
                                // A trailing "=" is stripped from plain-text bodies. The HTML body
                                // is left as it is.
                                strBody = plainText.GetBodyAsText();
                                //Remove last "=" at the end

                                if (strBody.EndsWith("="))
                                {
                                    strBody = strBody.Substring(0, strBody.Length - 1);

                                }

                            }
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body first " + strBody, DateTime.Now);
                            string LSDAppName = GetLSDAppName();
                            // Inline images are handled only when an HTML body exists. A
                            // plain-text body has no cid: references to rewrite.
                            if (strHasHtml == "true" && attachs.Count > 0)
                            {
                                DateTime DATTST = DateTime.Now;
                                // All inline images of one message share one timestamp folder.
                                // This is taken once before the loop.
                                string timetick = DATTST.Ticks.ToString();
                                foreach (OpenPop.Mime.MessagePart email in attachs)
                                {
                                    // Only parts that carry a Content-ID are treated as inline
                                    // images. Parts without one are still saved later with the
                                    // ordinary attachments.
                                    if (email.ContentId != null && email.ContentId.ToString() != "")
                                    {
                                        string ContentID = email.ContentId.ToString();
                                        string directorypath = "";
                                        string attfilename = email.FileName;
                                        // The file name is cut at the first "@". For example,
                                        // "logo.png@01D2" becomes "logo.png".
                                        int intAt = attfilename.IndexOf("@");
                                        if (intAt != -1)
                                        {
                                            attfilename = attfilename.Substring(0, intAt);

                                        }
                                        // The tick count is prefixed so that images with the same
                                        // name in different mails do not overwrite each other. For
                                        // example, ticks 638000000000000000 and "logo.png" give
                                        // "638000000000000000logo.png".
                                        attfilename = DateTime.Now.Ticks + attfilename;

                                        // The saved file name keeps only letters, digits, "-" and
                                        // ".". The web path below is built from attfilename,
                                        // before this cleaning, so the two names differ whenever
                                        // characters were removed.
                                        string cleanfilename = System.Text.RegularExpressions.Regex.Replace(Uri.UnescapeDataString(attfilename.Trim()), "[^0-9a-zA-Z-.]+", "", System.Text.RegularExpressions.RegexOptions.Compiled);
                                        // Body references take the form "cid:<Content-ID>". Every
                                        // occurrence is replaced with the web path after the save
                                        // is attempted.
                                        string strclientpath = "cid:" + ContentID;
                                        string mailinlineimgpath = GetServerPath() + "/";

                                        // Year and month are joined with no separator. For
                                        // example, 2024 and 3 give "20243", so March 2024 and a
                                        // month-23 date could never be told apart, but 2024/11
                                        // gives "202411", the same segment as 2024-1 followed by
                                        // day folders. The directory on disk uses the same layout.
                                        mailinlineimgpath = mailinlineimgpath + DataCommon.DataFolderName + "/MailInlineImage/" + DATTST.Year + DATTST.Month + "/" + DATTST.Day + "/" + timetick + "/" + attfilename;

                                        try
                                        {
                                            directorypath = strAppRoot + DataCommon.DataFolder + "MailInlineImage\\" + DATTST.Year + DATTST.Month + "\\" + DATTST.Day + "\\" + timetick;
                                        }
                                        catch (Exception ex)
                                        {
                                            string ssd = ex.Message;
                                            continue;
                                        }

                                        // When the folder cannot be created, this image is
                                        // skipped. The body keeps its cid: reference for this
                                        // image.
                                        if (!System.IO.Directory.Exists(directorypath))
                                        {
                                            try
                                            {
                                                System.IO.DirectoryInfo dri = System.IO.Directory.CreateDirectory(directorypath);
                                            }
                                            catch (UnauthorizedAccessException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentNullException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (System.IO.PathTooLongException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (DirectoryNotFoundException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (NotSupportedException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (IOException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                        }

                                        try
                                        {
                                            // Any existing file of the same name is replaced
                                            // rather than kept.
                                            System.IO.FileInfo fiImages = new System.IO.FileInfo(directorypath + "\\" + cleanfilename);
                                            if (fiImages.Exists)
                                            {
                                                fiImages.Delete();
                                            }

                                            try
                                            {
                                                email.Save(fiImages);
                                            }
                                            catch (Exception ex)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "Attachment saving failed. Detail:" + ex.Message, ex, DateTime.Now);
                                            }

                                            //Replace CID with web path
                                            strBody = strBody.Replace(strclientpath, mailinlineimgpath);

                                        }

                                        catch (UnauthorizedAccessException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (ArgumentNullException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (System.IO.PathTooLongException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (ArgumentException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (DirectoryNotFoundException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (NotSupportedException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (IOException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                        }

                                    }
                                }
                            }

                            LayUtilDA.LogInfo(
                           LayUtilDA.LogType.Info,
                           "Background Process",
                           "Mails Body " + strBody, DateTime.Now);
                            // Characters are cleaned after the cid: rewrite. This is done so the
                            // replacement above matches the raw body text.
                            strBody = LayUtilDA.RemoveTroublesomeCharacters(strBody);

                            LayUtilDA.LogInfo(
                           LayUtilDA.LogType.Info,
                           "Background Process",
                           "Mails body after  RemoveTroublesomeCharacters" + strBody, DateTime.Now);

                            bool blnInsert = false;
                            string strFirstName = "";
                            string strFromAddress = "";

                            // The sender name and address come from Reply-To when it is present,
                            // and otherwise from From. From itself is always passed separately to
                            // the inserts.
                            if (message.Headers.ReplyTo != null)
                            {
                                strFirstName = message.Headers.ReplyTo.DisplayName;
                                strFromAddress = message.Headers.ReplyTo.Address;
                            }
                            else
                            {
                                strFirstName = message.Headers.From.DisplayName;
                                strFromAddress = message.Headers.From.Address;
                            }
                            try
                            {
                                LayUtilDA.LogInfo(
                        LayUtilDA.LogType.Info,
                        "Background Process",
                        "Mails body Saving Mail Starts " + strBody, DateTime.Now);
                                // A false result means neither the history row is written nor the
                                // message is deleted. The message is fetched again on the next
                                // run.
                                blnInsert = MailDA.InsIncomingMail(message.Headers.MessageId, message.Headers.From.Address, message.Headers.From.DisplayName, subject, strBody, strHasAttachment, DMailDate, strHasHtml, strFirstName, strFromAddress, strServer, strSiteId, strCompanyId);
                                LayUtilDA.LogInfo(
                        LayUtilDA.LogType.Info,
                        "Background Process",
                        "Mails body Saved Mail Ends " + blnInsert.ToString(), DateTime.Now);
                            }
                            catch (Exception ex)
                            {
                                LayUtilDA.LogInfo(
                                LayUtilDA.LogType.Error,
                                "Background Process",
                                "POP3 Failed to InsIncomingMail. Detail: " + ex.Message, DateTime.Now);
                                // If the insert throws, the message stays on the server. Inline
                                // images already written to disk remain there.
                                continue;
                            }
                            if (blnInsert)
                            {
                                try
                                {
                                    LayUtilDA.LogInfo(
                        LayUtilDA.LogType.Info,
                        "Background Process",
                        "Mails body Saving Mail In History Starts " + strBody, DateTime.Now);
                                    // The history row feeds the duplicate check. If it is not
                                    // written, a later run can store the same message again.
                                    MailDA.InsIncomingMailHis(message.Headers.MessageId, message.Headers.From.Address, message.Headers.From.DisplayName, subject, strBody, strHasAttachment, DMailDate, strHasHtml, strFirstName, strFromAddress, strServer, strSiteId, strCompanyId);
                                    LayUtilDA.LogInfo(
                LayUtilDA.LogType.Info,
                "Background Process",
                "Mails body Saving Mail In History Ends " + strBody, DateTime.Now);
                                }
                                catch (Exception ex)
                                {
                                    LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "POP3 Failed to InsIncomingMailHis. Detail:" + ex.Message, DateTime.Now);
                                    // Once the incoming row exists, a history failure leaves the
                                    // message on the server. The next run can then insert it
                                    // twice.
                                    continue;
                                }
                                // The attachment folder is created only when the directory does
                                // not already exist. If MailIn\<max id> is already on disk, that
                                // whole block is skipped, including the foreach that saves the
                                // files, so no attachments are written for this message.
                                if (attachs.Count > 0)
                                {
                                    // The folder name is the highest incoming-mail id read after
                                    // the insert. This is taken as the id of the row just written.
                                    // The match depends on no other insert landing in between.
                                    string strMax = MailDA.GetMaxMailInId();
                                    string directorypath = "";
                                    try
                                    {
                                        directorypath = strAppRoot + DataCommon.DataFolder + @"MailIn\" + strMax.ToString();
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Info,
                                        "MailIn Folder Path",
                                        directorypath, DateTime.Now);
                                    }
                                    catch (Exception ex)
                                    {
                                        string ssd = ex.Message;
                                    }

                                    if (!System.IO.Directory.Exists(directorypath))
                                    {
                                        try
                                        {
                                            System.IO.DirectoryInfo dri = System.IO.Directory.CreateDirectory(directorypath);
                                        }
                                        catch (UnauthorizedAccessException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentNullException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (DirectoryNotFoundException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (IOException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        try
                                        {
                                            foreach (OpenPop.Mime.MessagePart email in attachs)
                                            {
                                                string fileName = email.FileName;
                                                // Attachment names are cut at "@". Path.GetFileName
                                                // then drops any directory part, which keeps the
                                                // file inside the message folder.
                                                int intAt = fileName.IndexOf("@");
                                                if (intAt != -1)
                                                {
                                                    fileName = fileName.Substring(0, intAt);

                                                }
                                                fileName = System.IO.Path.GetFileName(fileName);
                                                // A name that is empty or made only of dots is
                                                // replaced by the current tick count.
                                                if (fileName.Trim().Trim('.') == "")
                                                {
                                                    // Tick counts taken in quick succession can repeat.
                                                    // A second unnamed attachment can then replace the
                                                    // first.
                                                    fileName = DateTime.Now.Ticks.ToString();


                                                }
                                                System.IO.FileInfo fiImages = new System.IO.FileInfo(directorypath + "\\" + fileName);
                                                if (fiImages.Exists)
                                                {
                                                    fiImages.Delete();
                                                }
                                                try
                                                {
                                                    email.Save(fiImages);
                                                }
                                                catch (Exception ex)
                                                {

                                                    LayUtilDA.LogInfo(
                                                      LayUtilDA.LogType.Error,
                                                      "Background Process",
                                                      "Attachment saving failed. Detail:" + ex.Message, DateTime.Now);
                                                }

                                            }
                                        }
                                        catch (UnauthorizedAccessException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentNullException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (DirectoryNotFoundException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (IOException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                    }
                                }
                                // Delete that email
                                client.DeleteMessage(i);
                            }
                        }

                    }
                }
            }
            // The deletions marked with DeleteMessage during the loop are committed only when the
            // session is closed here. If an exception escapes the loop before this point, the
            // client is never disconnected.
            if (client.Connected)
            {
                client.Disconnect();
            }

            return true;
        }

    }
}
