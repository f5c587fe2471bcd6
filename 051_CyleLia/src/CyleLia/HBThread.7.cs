#define DEBUG


using System;
using System.Net;
using System.IO;



using CDO;
using Independentsoft.Webdav.Exchange;
using Independentsoft.Webdav.Exchange.Access;
using Independentsoft.Webdav.Exchange.Properties;
using Independentsoft.Webdav.Exchange.Method;
using Independentsoft.Webdav.Exchange.ContentClass;
using Independentsoft.Webdav.Exchange.Rule;
using Independentsoft.Webdav.Exchange.FreeBusyInformation;
using Independentsoft.Webdav.Exchange.Acl;
using Independentsoft.Webdav.Exchange.Sql;

using System.Net.Security;
using System.ServiceProcess;




namespace CyleLia
{
    public partial class HBThread
    {
        /// <summary>
        /// Reads every message in the Inbox of strUrl + strEmail over WebDAV. Out-of-office replies
        /// and messages already stored are deleted. Each new message is stored with its body,
        /// inline images and attachments, then deleted. Returns false only when the credential or
        /// session cannot be created.
        /// </summary>
        private bool ReceiveEmail(string strUrl, string strUser, string strPass, string strEmail, string strSiteId, string strCompanyId)
        {
            int nPosEndAddSign = 0;

            NetworkCredential nc;
            try
            {
                nc = new NetworkCredential(strUser, strPass);
            }
            catch (Exception exNC)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV ReceiveEmail;new NetworkCredential . Detail:" + exNC.Message, exNC, DateTime.Now);
                return false;
            }

            WebdavSession session;
            try
            {
                session = new WebdavSession(nc);
            }
            catch (Exception exWD)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV ReceiveEmail;new WebdavSession . Detail:" + exWD.Message, exWD, DateTime.Now);
                return false;
            }

            // Ensures a single '/' sits between the server URL and the mailbox name.
            if (!strUrl.EndsWith("/"))
            {
                strUrl = strUrl + "/";
            }


            session.UserMailbox = strUrl + strEmail;
            Resource r = new Resource(session);

            Mailbox m = r.Mailbox;

            PropertyName[] props = new PropertyName[1];
            props[0] = ItemProperty.ContentClass;
            Select select = new Select(props);

            From from = new From(m.Inbox);

            Where where = new Where();
            // Restricts the search to items whose content class is a mail message.
            Condition condition = new Condition(ItemProperty.ContentClass, Operator.IsEqualTo, ContentClassType.Message);
            where.Add(condition);

            SqlQuery query = new SqlQuery(select, from, where);
            SearchResult result = r.Search(query);
            SearchResultRecord[] record = new SearchResult(result, props).Record;

            for (int i = 0; i < record.Length; i++)
            {
                string strDelAddress = record[i].Address;

                string address = record[i].Address;
                Independentsoft.Webdav.Exchange.ContentClass.Message message = r.GetMessage(address);

                // Read once for each message, before the duplicate check. It is handed to
                // CheckExistMailIn, which narrows that check.
                string strMaxMailInId = MailDA.GetMaxMailInHisId();

                if (message != null)
                {
                    string strSubject = LayUtilDA.RemoveTroublesomeCharacters(message.Subject);
                    if (IsEmailOOF(strSubject))
                    {
                        r.Delete(strDelAddress);
                        continue;
                    }

                    string strMessageId = message.MessageID;
                    DateTime dDateReceived = System.DateTime.Now;

                    try
                    {
                        // If the message has no readable date, the current time is kept as the
                        // received date.
                        dDateReceived = message.Date;
                    }
                    catch { }

                    // A message already stored is deleted from the Inbox without being stored
                    // again. The same happens to out-of-office replies just above.
                    if (MailDA.CheckExistMailIn(strMessageId, strUrl, dDateReceived, strMaxMailInId))
                    {
                        r.Delete(strDelAddress);
                        continue;
                    }


                    Attachment[] attachment = r.GetAttachment(address);
                    string strHasAttach = "false";

                    if (attachment.Length != 0)
                    {
                        strHasAttach = "true";
                    }

                    // Both the WebDAV path and the HTML body are always treated as HTML, even when
                    // the message is plain text.
                    string strHasHtmlBody = "false";
                    strHasHtmlBody = "true";

                    string strHtmlBody = ((Item)message).HtmlBody;


                    string strLSDAppName = GetLSDAppName();

                    // Inline images are only rewritten when the mail has attachments.
                    // strHasHtmlBody is always "true" at this point, so attachment count alone
                    // decides.
                    if ((strHasHtmlBody == "true") && (attachment.Length != 0))
                    {
                        // One timestamp, taken once per mail, names the folder shared by all of
                        // that mail's inline images. Each file name also gets its own tick prefix,
                        // which keeps two images with the same name apart.
                        DateTime dt = DateTime.Now;
                        Int64 lTick = dt.Ticks;
                        string strTickStamp = lTick.ToString();

                        foreach (Attachment att in attachment)
                        {

                            // Only attachments with a Content-ID are treated as inline images that
                            // the HTML body refers to as "cid:<id>".
                            if ((att.ContentID != null) && (att.ContentID.ToString() != ""))
                            {
                                string strCI = att.ContentID.ToString();

                                string strFileImgFullName = "";

                                string strFileImgName = att.FileName;

                                if (strFileImgName == null)
                                {
                                    strFileImgName = att.Address.Substring(att.Address.LastIndexOf("/") + 1);
                                }
                                strFileImgName = GetAttachmentFileName(strFileImgName);

                                //Need remove substring from '@'
                                int nPosAddr = strFileImgName.IndexOf("@");
                                if (nPosAddr != -1)
                                {
                                    strFileImgName = strFileImgName.Substring((0), nPosAddr);
                                }


                                lTick = System.DateTime.Now.Ticks;
                                strFileImgName = lTick.ToString() + strFileImgName;

                                string strOldImgSrc = "cid:" + strCI;
                                string strNewImgSrc = GetServerPath() + "/";
                                // This is the URL form of the folder written just below. The two
                                // must stay in step, or the rewritten img src will point to a
                                // missing file.
                                strNewImgSrc = strNewImgSrc + DataCommon.DataFolderName + "/" + "MailInlineImage/" + dt.Year.ToString() + dt.Month + "/" + dt.Day + "/" + strTickStamp + "/" + strFileImgName;

                                try
                                {
                                    strFileImgFullName = strAppRoot + DataCommon.DataFolder + "MailInlineImage\\" + dt.Year.ToString() + dt.Month + "\\" + dt.Day + "\\" + strTickStamp;
                                }
                                catch (Exception exEF)
                                {
                                    string exMsg = exEF.Message;
                                    continue;
                                }

                                if (!Directory.Exists(strFileImgFullName))
                                {
                                    //Create the full path
                                    try
                                    {
                                        Directory.CreateDirectory(strFileImgFullName);
                                    }
                                    catch (UnauthorizedAccessException exUA)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException exAxN_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN_Dir.Message, exAxN_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (PathTooLongException exPTL_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL_Dir.Message, exPTL_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException exAx_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx_Dir.Message, exAx_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (DirectoryNotFoundException exDirNF)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException exNS_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS_Dir.Message, exNS_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (IOException exIO_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO_Dir.Message, exIO_Dir, DateTime.Now);
                                        continue;
                                    }

                                }

                                try
                                {
                                    // CreateNew throws IOException if the file already exists.
                                    // That lands in the IOException catch, and the image is
                                    // skipped with its cid left unreplaced.
                                    FileStream fs = new FileStream(strFileImgFullName + "\\" + strFileImgName, FileMode.CreateNew);

                                    Stream attstream = r.GetInputStream(att.Address);
                                    byte[] buffer = new byte[2048];
                                    int offset = 0;
                                    while ((offset = attstream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        fs.Write(buffer, 0, offset);
                                    }

                                    fs.Close();
                                    attstream.Close();


                                    // The cid is only replaced once the file has been written, so
                                    // the body never points at an image that failed to save.
                                    strHtmlBody = strHtmlBody.Replace(strOldImgSrc, strNewImgSrc);

                                }
                                catch (UnauthorizedAccessException exUA)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentNullException exAxN)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                    continue;
                                }
                                catch (PathTooLongException exPTL)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException exAx)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                    continue;
                                }
                                catch (DirectoryNotFoundException exDirNF)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException exNS)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                    continue;
                                }
                                catch (IOException exIO)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, DateTime.Now);
                                    continue;
                                }

                            }
                        }
                    }

                    strHtmlBody = LayUtilDA.RemoveTroublesomeCharacters(strHtmlBody);


                    string strFromAddEmail = "";
                    if (message.FromEmail != null)
                    {
                        strFromAddEmail = message.FromEmail;
                    }

                    // remove additional text around <>
                    nPosEndAddSign = strFromAddEmail.IndexOf('<');
                    int nPosStartAddSign = strFromAddEmail.IndexOf('>');
                    if (nPosEndAddSign > -1 && nPosStartAddSign > -1)
                    {
                        strFromAddEmail = LayUtilDA.ExtractEmail(strFromAddEmail);
                    }

                    //***************************************
                    string strFromName = "";
                    if (message.FromName != null)
                    {
                        strFromName = message.FromName;
                    }
                    // Strips one pair of surrounding quotes from the display name, if present.
                    if (strFromName.StartsWith("\""))
                    {
                        strFromName = strFromName.Substring(1);
                    }
                    if (strFromName.EndsWith("\""))
                    {
                        strFromName = strFromName.Substring(0, strFromName.Length - 1);
                    }

                    //*************************************




                    string strToAddress = "";
                    if (message.ReplyTo != null)
                    {
                        strToAddress = message.ReplyTo;
                    }

                    bool isSuccess = false;

                    try
                    {
                        // The same ReplyTo value fills both the reply-to name and the reply-to
                        // address.
                        isSuccess = MailDA.InsIncomingMail(message.MessageID, strFromAddEmail, strFromName, strSubject, strHtmlBody, strHasAttach, dDateReceived, strHasHtmlBody, strToAddress, strToAddress, strUrl, strSiteId, strCompanyId);
                    }
                    catch (Exception exII)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV Failed to InsIncomingMail. Detail:" + exII.Message, exII, DateTime.Now);
                        continue;
                    }

                    // The mailbox item is deleted only after the insert succeeds. A failed insert
                    // leaves the mail in the Inbox to be picked up again on the next run.
                    if (isSuccess == true)
                    {

                        try
                        {
                            // Also log to mailincominghistory
                            MailDA.InsIncomingMailHis(message.MessageID, message.FromEmail, strFromName, strSubject, strHtmlBody, strHasAttach, dDateReceived, strHasHtmlBody, message.ReplyTo, message.ReplyTo, strUrl, strSiteId, strCompanyId);
                        }
                        catch (Exception exIIH)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV Failed to InsIncomingMailHis. Detail:" + exIIH.Message, exIIH, DateTime.Now);
                            // If the history insert fails, the mail is left in the Inbox even
                            // though the main insert already succeeded. On the next run the
                            // duplicate check decides what happens to it.
                            continue;
                        }

                        if (attachment.Length != 0)
                        {
                            // Attachments go in a folder named after the highest MailIn id. This
                            // relies on the row just inserted being that highest id, so nothing
                            // else may insert between the two calls.
                            string strMaxId = MailDA.GetMaxMailInId();

                            string path = "";
                            try
                            {
                                // The catch below leaves path as "". Directory.CreateDirectory("")
                                // would then throw ArgumentException, and the mail is skipped
                                // without being deleted.
                                path = strAppRoot + DataCommon.DataFolder + "MailIn\\" + strMaxId;
                            }
                            catch (Exception exEF)
                            {
                                string exMsg = exEF.Message;
                            }

                            if (!Directory.Exists(path))
                            {
                                //Create the full path
                                try
                                {
                                    Directory.CreateDirectory(path);

                                }
                                catch (UnauthorizedAccessException exUA)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentNullException exAxN)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                    continue;
                                }
                                catch (PathTooLongException exPTL)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException exAx)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                    continue;
                                }
                                catch (DirectoryNotFoundException exDirNF)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException exNS)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                    continue;
                                }
                                catch (IOException exIO)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, exIO, DateTime.Now);
                                    continue;
                                }
                            }

                            //Save Files to Folder
                            foreach (Attachment att in attachment)
                            {
                                string strFileName = att.FileName;

                                if (strFileName == null)
                                {
                                    strFileName = att.Address.Substring(att.Address.LastIndexOf("/") + 1);
                                }
                                strFileName = GetAttachmentFileName(strFileName);

                                //Need remove substring from '@'
                                int nPosAddr = strFileName.IndexOf("@");
                                if (nPosAddr != -1)
                                {
                                    strFileName = strFileName.Substring((0), nPosAddr);
                                }
                                // A name that sanitizing reduced to "" is replaced by the current
                                // tick count.
                                if (strFileName == "")
                                {
                                    Int64 lTick = System.DateTime.Now.Ticks;
                                    strFileName = lTick.ToString();
                                }

                                // One attachment failing to save is logged and does not stop the
                                // others, so the mail is still deleted afterwards.
                                try
                                {
                                    FileStream fs = new FileStream(path + "\\" + strFileName, FileMode.CreateNew);

                                    Stream attstream = r.GetInputStream(att.Address);
                                    byte[] buffer = new byte[2048];
                                    int offset = 0;
                                    while ((offset = attstream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        fs.Write(buffer, 0, offset);
                                    }

                                    fs.Close();
                                    attstream.Close();

                                }
                                catch (UnauthorizedAccessException exUA)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                }
                                catch (ArgumentNullException exAxN)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                }
                                catch (PathTooLongException exPTL)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                }
                                catch (ArgumentException exAx)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                }
                                catch (DirectoryNotFoundException exDirNF)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                }
                                catch (NotSupportedException exNS)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                }
                                catch (IOException exIO)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, exIO, DateTime.Now);
                                }
                            }

                        }


                        // The message is deleted from the Inbox after it has been stored,
                        // including when single attachments failed.
                        r.Delete(strDelAddress);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Processes every message file in the drop folder through CDO, in the same way as the
        /// WebDAV overload: skip out-of-office replies and duplicates, store the mail and its
        /// attachments, then delete the file.
        /// </summary>
        private bool ReceiveEmail(string strDropFolder, string strSiteId, string strCompanyId)
        {
            CDO.DropDirectory objDropDir = new CDO.DropDirectoryClass();
            CDO.IMessages objMessages;

            objMessages = objDropDir.GetMessages(strDropFolder);

            int nTotalRow = objMessages.Count;
            string strMaxMailInHisId = "";

            // The history id is only read when there is something to process. An empty drop folder
            // returns at once.
            if (nTotalRow > 0)
            {
                strMaxMailInHisId = MailDA.GetMaxMailInHisId();
            }
            else
            {
                return true;
            }


            // Walks from the last message down to the first. Delete(i) is called inside the loop,
            // and counting downward means a removal never shifts the index of a message not yet
            // visited.
            for (int i = nTotalRow; i >= 1; i--)
            {
                CDO.IMessage objMessage;
                objMessage = objMessages[i];

                if (objMessage != null)
                {
                    string strEmailFile = objMessages.FileName[objMessage];

                    if (IsEmailOOF(objMessage.Subject))
                    {
                        try
                        {
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, exDel, DateTime.Now);
                        }
                        continue;
                    }

                    string strHasAttachment = "false";
                    try
                    {
                        if (objMessage.Attachments.Count > 0)
                        {
                            strHasAttachment = "true";
                        }
                    }
                    catch { }



                    string strHasHTMLBody = "false";
                    // HTMLBody is trimmed to decide whether the message has HTML. The plain text
                    // body is used otherwise.
                    if (objMessage.HTMLBody.Trim() != "")
                    {
                        strHasHTMLBody = "true";
                    }

                    DateTime dDateReceived = System.DateTime.Now;
                    try
                    {
                        // The datereceived field is parsed from its string form. On any failure
                        // the current time stays.
                        dDateReceived = System.DateTime.Parse(objMessage.Fields["urn:schemas:httpmail:datereceived"].Value.ToString());
                    }
                    catch { };

                    string strHtmlBody = "";

                    if (objMessage.HTMLBody.Trim() != "")
                    {
                        strHtmlBody = objMessage.HTMLBody;
                    }
                    else
                    {
                        strHtmlBody = objMessage.TextBody;
                    }


                    //Get From Address

                    string strFromAdd = "";
                    try
                    {
                        strFromAdd = objMessage.Fields["urn:schemas:httpmail:from"].Value.ToString().Trim();
                    }
                    catch (Exception exMailFDelErr)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "CDO.ReceiveEmail", "Failed to read urn:schemas:httpmail:from. Detail: " + exMailFDelErr.Message, exMailFDelErr, DateTime.Now);
                        try
                        {
                            // A message whose From field cannot be read is deleted rather than
                            // retried.
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, exDel, DateTime.Now);
                        }
                        continue;
                    }


                    string strFromAddEmail = strFromAdd;
                    try
                    {
                        string NewVal = strFromAdd.Trim();
                        if (NewVal != "")
                        {
                            NewVal = NewVal.Substring(1);
                            int nLast = NewVal.IndexOf("\"");
                            strFromAdd = NewVal.Substring(0, nLast);

                            nLast = NewVal.IndexOf("<");
                            // If there is no '<', IndexOf returns -1 and nLast + 1 is 0, so the
                            // whole remainder minus its last character is taken as the address.
                            if (NewVal.Length > nLast + 1)
                            {
                                NewVal = NewVal.Substring(nLast + 1);
                                strFromAddEmail = NewVal.Substring(0, NewVal.Length - 1);
                            };
                        };

                    }
                    catch { }

                    //Get Reply To Address
                    string strReplyToEmail = strFromAdd;
                    string strReplyTo = strFromAddEmail;
                    try
                    {
                        string strReplyAdd = "";

                        try
                        {
                            strReplyAdd = objMessage.Fields["urn:schemas:mailheader:return-path"].Value.ToString().Trim();
                        }
                        catch (Exception exMailRetPath)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "CDO.ReceiveEmail", "Failed to read urn:schemas:mailheader:return-path. Detail: " + exMailRetPath.Message, DateTime.Now);
                        }

                        //Handle "Display Name <mailbox>"
                        string NewVal = strReplyAdd;
                        if (NewVal != "")
                        {
                            // Applies the same "\"Name\" <mailbox>" parsing to Return-Path. If the
                            // header is missing or has another form, the reply-to values stay the
                            // From name and address set just above.
                            NewVal = NewVal.Substring(1);
                            int nLast = NewVal.IndexOf("\"");
                            strReplyToEmail = NewVal.Substring(0, nLast);

                            nLast = NewVal.IndexOf("<");
                            if (NewVal.Length > nLast + 1)
                            {
                                NewVal = NewVal.Substring(nLast + 1);
                                strReplyTo = NewVal.Substring(0, NewVal.Length - 1);
                            };

                        }
                    }
                    catch
                    {
                    };

                    //Get Email MessageID
                    string strMessageID = "";
                    try
                    {
                        strMessageID = objMessage.Fields["urn:schemas:mailheader:message-id"].Value.ToString();

                    }
                    catch (Exception exMIIDErr)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "CDO.ReceiveEmail", "Failed to read urn:schemas:mailheader:message-id. Detail: " + exMIIDErr.Message, DateTime.Now);
                    }


                    // Here the drop file name takes the place of the server URL in the duplicate
                    // check.
                    if (MailDA.CheckExistMailIn(strMessageID, strEmailFile, dDateReceived, strMaxMailInHisId))
                    {
                        try
                        {
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, exDel, DateTime.Now);
                        }
                        continue;
                    }

                    bool isSuccess = false;

                    try
                    {
                        isSuccess = MailDA.InsIncomingMail(strMessageID, strFromAddEmail, strFromAdd, objMessage.Subject, strHtmlBody, strHasAttachment, dDateReceived, strHasHTMLBody, strReplyToEmail, strReplyTo, strEmailFile, strSiteId, strCompanyId);
                    }
                    catch (Exception exII)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "CDO Failed to InsIncomingMail. Detail:" + exII.Message, exII, DateTime.Now);
                        continue;

                    }

                    if (isSuccess == true)
                    {
                        try
                        {
                            //Also log to mailincominghistory
                            MailDA.InsIncomingMailHis(strMessageID, strFromAddEmail, strFromAdd, objMessage.Subject, strHtmlBody, strHasAttachment, dDateReceived, strHasHTMLBody, strReplyToEmail, strReplyTo, strEmailFile, strSiteId, strCompanyId);
                        }
                        catch (Exception exIIH)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "CDO Failed to InsIncomingMailHis. Detail:" + exIIH.Message, exIIH, DateTime.Now);
                            continue;
                        }

                        //Attachment
                        if (objMessage.Attachments.Count > 0)
                        {
                            string strMaxMailInId = MailDA.GetMaxMailInId();
                            string path = "";
                            try
                            {
                                path = strAppRoot + DataCommon.DataFolder + "MailIn\\" + strMaxMailInId;
                            }
                            catch (Exception exEF)
                            {
                                string exMsg = exEF.Message;
                            }

                            // Attachments are only saved when the folder does not exist yet. If it
                            // already exists, nothing is written for this mail, and the mail is
                            // still deleted below.
                            if (!Directory.Exists(path))
                            {
                                //Create the full path
                                try
                                {
                                    Directory.CreateDirectory(path);

                                    string strUniqueDateTime = "";
                                    foreach (CDO.IBodyPart objBodyPart in objMessage.Attachments)
                                    {
                                        string strMailFileUnique = GetAttachmentFileName(objBodyPart.FileName);
                                        // An attachment whose name sanitizes to "" is saved under
                                        // the tick count.
                                        if (strMailFileUnique == "")
                                        {
                                            strUniqueDateTime = System.DateTime.Now.Ticks.ToString();
                                            strMailFileUnique = strUniqueDateTime;
                                        }

                                        objBodyPart.SaveToFile(path + "\\" + strMailFileUnique);
                                    }
                                }
                                catch (UnauthorizedAccessException exUA)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentNullException exAxN)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                    continue;
                                }
                                catch (PathTooLongException exPTL)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException exAx)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                    continue;
                                }
                                catch (DirectoryNotFoundException exDirNF)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException exNS)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                    continue;
                                }
                                catch (IOException exIO)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, exIO, DateTime.Now);
                                    continue;
                                }
                            }


                        }

                        //Delete from emailserverfolder
                        try
                        {

                            // Deleted only after a successful insert. A failed main insert keeps
                            // the file in the drop folder for the next run.
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, DateTime.Now);
                        }


                    }

                }

            }
            return true;


        }

        /// <summary>
        /// Turns an attachment name into a bare file name. Null stays null; a name that ends in a
        /// separator comes back as "".
        /// </summary>
        private static string GetAttachmentFileName(string strName)
        {
            if (strName == null)
            {
                return null;
            }
            // Keeps only the part after the last '/' or '\', so a name carrying a path cannot
            // place the file outside the target folder. Example: "a\b/c.png" gives "c.png".
            int nPos = strName.LastIndexOfAny(new char[] { '/', '\\' });
            if (nPos != -1)
            {
                strName = strName.Substring(nPos + 1);
            }
            // "." and ".." would name the folder itself or its parent, so they become "". Callers
            // treat "" as "make a name from the clock ticks".
            if (strName == "." || strName == "..")
            {
                strName = "";
            }
            return strName;
        }

        /// <summary>
        /// Reads the mail settings and hands them to ExchangeReceiveMails. Returns "SUCCESS", or
        /// "ERROR:" followed by the exception text. Failures are reported through the return value,
        /// not thrown.
        /// </summary>
        private string ReceiveExchangeEmail()
        {
            string strMsg = "";

            string strMailInPath = "";
            string strAccessToken = "", inEmailImapServer = "", inEmailImapPassword = "", inEmailImapMailbox = "";
            string clientId = "", tenantId = "", clientSecret = "", exchangeUserName = "";
            # region Local Variables
            int inEmailImapPort = 143;
            Boolean inEmailImapSsl = false;
            # endregion
            try
            {

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail", DateTime.Now);
                strMailInPath = strAppRoot + DataCommon.DataFolder + "MailIn\\";
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "MailIn Folder Path", strMailInPath, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail Method: ", DateTime.Now);
                //Step 1
                strAccessToken = GetSettingVal("accesstoken");
                inEmailImapServer = GetSettingVal("inemailimapserver");
                // Port and SSL are fixed values here and are not read from the settings.
                inEmailImapPort = 143;
                GetSettingVal("inemailimapusr");
                inEmailImapPassword = GetSettingVal("inemailimappwd"); ;
                inEmailImapSsl = false;
                inEmailImapMailbox = GetSettingVal("inemailimapmailbox");
                clientId = GetSettingVal("clientid");
                tenantId = GetSettingVal("tenantid");
                clientSecret = GetSettingVal("clientsecret");
                exchangeUserName = GetSettingVal("exchangeusername");


                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeUserEmail 23", exchangeUserName, DateTime.Now);

                #region New Exchange Online handling mails

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 24", "Started", DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 24.1", "Starts : " + exchangeUserName, DateTime.Now);

                // exchangeUserName is passed both as the login user and in the last user slot. The
                // two empty strings fill the parameters between them.
                string TotalRows = ExchangeReceiveMails(inEmailImapServer, inEmailImapPort, exchangeUserName, inEmailImapPassword, inEmailImapSsl, inEmailImapMailbox, "", "", exchangeUserName, strAccessToken);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails ", "Ends TotalEmails:" + TotalRows, DateTime.Now);
                strMsg = "SUCCESS";

                #endregion

                strMsg = "SUCCESS";
                return strMsg;

            }
            catch (Exception ex)
            {
                strMsg = "ERROR:" + string.Format("{0}", ex);

            }

            return strMsg;
        }
    }
}
