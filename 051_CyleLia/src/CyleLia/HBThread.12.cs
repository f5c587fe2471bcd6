using System;
using System.Xml;
using System.IO;
using System.Data;
using System.DirectoryServices;
using System.Configuration;
using System.Collections;
using System.Data.SqlClient;

namespace CyleLia
{
    public partial class HBThread
    {
        void ImportNode(string strPath,bool isdisable=false)
        {
            string strUserName = htLdapSetting["sys_ldap_user"].ToString();
            string strPwd = htLdapSetting["sys_ldap_pass"].ToString();
            DirectoryEntry ou;
            // An empty configured user name binds with the identity of the running process.
            // Otherwise the stored name and password are used.
            if (strUserName == "")
                ou = new DirectoryEntry(strPath);
            else
                ou = new DirectoryEntry(strPath, strUserName, strPwd);

            try
            {
                // The DirectoryEntry constructor does not bind. Reading NativeObject forces the
                // bind, so an unreachable path or rejected credentials surfaces here as a
                // COMException instead of partway through the walk.
                Object o=ou.NativeObject;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                WriteImportLog("Cannot connect to:"+strPath);
                return;
            }
 
            // The disable pass only collects user names into htADUser and writes nothing to the
            // database. The normal pass creates or updates rows.
            if (!isdisable)         
               ImportNodeUsers(ou);
            else
               ImportNodeUsersDisable(ou);
           
        }

        void ImportNodeUsers(DirectoryEntry deNode)
        {
            // Schema class names are compared in lower case. A user or organizationalPerson is
            // imported directly. A group is expanded one level through its ADSI Members. Any other
            // object is treated as a container and walked recursively.
            if ((deNode.SchemaClassName.ToLower() == "user")||(deNode.SchemaClassName.ToLower() == "organizationalperson"))
            {
                ImportUser(deNode);
            }
            else if (deNode.SchemaClassName.ToLower() == "group")
            {
                // Members returns raw ADSI COM objects, so each one is wrapped in a DirectoryEntry
                // before its properties can be read.
                foreach (Object member in (IEnumerable)deNode.Invoke("Members", null))
                {
                    DirectoryEntry memberobj = new DirectoryEntry(member);
                    ImportUser(memberobj);
                }
            }
            else
            {
                foreach (DirectoryEntry de in deNode.Children)
                {
                    // Only children that OUHasUser accepts are descended into, which keeps the
                    // recursion away from branches it rejects.
                    if (OUHasUser(de))
                    {
                        ImportNodeUsers(de);
                    }
                }
            }

        }



         void ImportNodeUsersDisable(DirectoryEntry deNode)
        {
            if ((deNode.SchemaClassName.ToLower() == "user")||(deNode.SchemaClassName.ToLower() == "organizationalperson"))
            {

                string strUserAttr = "samAccountName";
                // The user-name attribute defaults to samAccountName unless sys_username is mapped
                // to a non-empty attribute. The same rule is used in ImportUser, so both passes
                // key users the same way.
                if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
                    strUserAttr = htMapFld["sys_username"].ToString();
                   string strUsername = "";
                   if (deNode.Properties[strUserAttr].Value == null || deNode.Properties[strUserAttr].Value.ToString() == "")
                        return;

                   strUsername = deNode.Properties[strUserAttr].Value.ToString();
        
                    // Keys are lower-cased so the later comparison against existing accounts
                    // ignores case.
                    htADUser[strUsername.ToLower()] = "true";
            }
            else if (deNode.SchemaClassName.ToLower() == "group")
            {
                foreach (Object member in (IEnumerable)deNode.Invoke("Members", null))
                {
                    DirectoryEntry memberobj = new DirectoryEntry(member);
                    string strUserAttr = "samAccountName";
                    if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
                        strUserAttr = htMapFld["sys_username"].ToString();
                    string strUsername = "";
                    if (memberobj.Properties[strUserAttr].Value == null || memberobj.Properties[strUserAttr].Value.ToString() == "")
                        return;

                    strUsername = memberobj.Properties[strUserAttr].Value.ToString();

                    htADUser[strUsername.ToLower()] = "true";
                }
            }
            else
            {
                foreach (DirectoryEntry de in deNode.Children)
                {
                    if (OUHasUser(de))
                    {
                        ImportNodeUsersDisable(de);
                    }
                }
            }

        }

        void ImportUser(DirectoryEntry entry)
        {
            string entryName = entry.Properties["samAccountName"].Value.ToString();

            // The licence check runs before the email and user-name filters. An entry that fails
            // it is only logged and counted in nLicUser.
            if (!LicenseDA.AddNewUser(htSetting))
            {
                WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + GetSettingVal("appuserterm") + " Limit Is Reached");
                nLicUser += 1;
                return;
            }
            // With sys_filter_emptyemail set to "true", entries without a mail value are skipped
            // and counted in nFilteredUser before any database work.
            if (htLdapSetting["sys_filter_emptyemail"].ToString() == "true")
            {
                if (entry.Properties["mail"].Value == null 
                    || entry.Properties["mail"].Value.ToString() == "")
                {
                    WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
                    nFilteredUser += 1;
                    return;
                }
            }
            string strUserAttr="samAccountName";
            if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
                strUserAttr=htMapFld["sys_username"].ToString();
            string strUsername = "";
            
            if (entry.Properties[strUserAttr].Value == null || entry.Properties[strUserAttr].Value.ToString() == "")
            {
                WriteImportLog("Username of '"+entry.Path+"' was empty.");
                nUsername += 1;
                return;
            }

            strUsername = entry.Properties[strUserAttr].Value.ToString();

            string strEClientId = GetFldVal(entry, "sys_eclient_id");
            string strSiteId = GetFldVal(entry, "sys_siteid");

            // Department and site values are passed through CheckDept and CheckSite only when
            // present. An empty value stays empty and is later written as NULL.
            if (strEClientId != "")
            {
                strEClientId = CheckDept(strEClientId);
            }
            if (strSiteId != "")
            {
                strSiteId = CheckSite(strSiteId);
            }


            // htUser is keyed by lower-case user name, so an existing account matches regardless
            // of the directory's casing.
            if (htUser[strUsername.ToLower()] != null)//need update
            {
                WriteImportLog("Updating " + GetSettingVal("appuserterm") + ": " + strUsername);
                // With no mapping, or only the user name mapped, there is nothing to set. The user
                // is still counted as updated, and no SQL is run.
                if (htMapFld.Count == 0 || ((htMapFld.Count == 1)&&htMapFld["sys_username"] != null))
                {
                    nUpdUser += 1;
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Updated From Active Directory.");
                    WriteImportLog("No fields are mapped to be updated.");
                    return;
                }

                bool bPwdUpd=false;
                string strNewPwd = "";
                string strUpdSql = "UPDATE [user] SET ";
                SqlCommand oUpdCmd = new SqlCommand();
                oUpdCmd.CommandType = CommandType.Text;
                int nParam = 0;
                bool bFirst=true;
                if (dsMapping != null && dsMapping.Tables.Count > 0)
                {

                    foreach (DataRow dr in dsMapping.Tables[0].Rows)
                    {
                        string strUserField = dr["sys_euser_attribute"].ToString();

                        string strVal = GetFldVal(entry, strUserField);
                        // The user name is the WHERE key of the update, so it is never written in
                        // the SET list.
                        if (strUserField == "sys_username")
                        {
                            continue;
                        }
                        // A mapped password is not part of the UPDATE. It is applied afterwards
                        // through UpdUserPass, whether or not the update succeeded.
                        if (strUserField == "sys_userpwd")
                        {
                            bPwdUpd=true;
                            strNewPwd = strVal;
                            continue;
                        }
                        if (strUserField == "sys_eclient_id")
                        {
                            strVal = strEClientId;
                        }

                        if (strUserField == "sys_siteid")
                        {
                            strVal = strSiteId;
                        }
                        if (!bFirst)
                            strUpdSql += ", ";
                        bFirst = false;

                        // An empty value is written as a literal NULL and takes no parameter, so
                        // @fld numbers are only given to non-empty values. Example: email "" and
                        // title "Tech" give "email=NULL, title=@fld0".
                        if (strVal == "")
                            strUpdSql = strUpdSql + strUserField + "=NULL";
                        else
                        {
                            strUpdSql = strUpdSql + strUserField + "=@fld" + nParam;
                            oUpdCmd.Parameters.AddWithValue("@fld" + nParam, strVal);
                            nParam++;
                        }
                    }
                }
                strUpdSql = strUpdSql + " WHERE sys_username=@sys_username_val";
                oUpdCmd.Parameters.AddWithValue("@sys_username_val", strUsername);
                oUpdCmd.CommandText = strUpdSql;

                if (LayUtilDA.RunSqlCmd(oUpdCmd))
                {
                    nUpdUser += 1;
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Updated From Active Directory ");
                }
                else
                {
                    nError += 1;
                    WriteImportLog("Error during updating " + GetSettingVal("appuserterm") + ": '" + strUsername + "' ");
                }
                WriteImportLog("");
                if (bPwdUpd)
                {
                    UtlDA.UpdUserPass(strUsername, strNewPwd);
                }
            }
            else//need insert
            {
                WriteImportLog("Creating " + GetSettingVal("appuserterm") + ": " + strUsername);

                 // Imported users always get sys_autologin and sys_ntlmlogin set to 1, matching
                 // the leading "1,1" in VALUES.
                 string strInsSql="INSERT INTO [user] (sys_autologin, sys_ntlmlogin";
                 // When sys_username is not mapped, the column is added here and fed from
                 // @sys_username_val. When it is mapped, the loop emits it with the resolved user
                 // name.
                 if (htMapFld["sys_username"] == null)
                 {
                     strInsSql = "INSERT INTO [user] (sys_autologin, sys_ntlmlogin,sys_username";
                 }
                bool bPassExist=false;
                 string strPass="";
                 string strValues = "";
                SqlCommand oInsCmd = new SqlCommand();
                int nParam = 0;
                if (dsMapping != null && dsMapping.Tables.Count > 0)
                {
                    
                    foreach (DataRow dr in dsMapping.Tables[0].Rows)
                    {
                        string strUserField = dr["sys_euser_attribute"].ToString();

                        string strVal = GetFldVal(entry,strUserField);
                        if (strUserField == "sys_userpwd")
                        {
                            bPassExist = true;
                            strPass = strVal;
                            continue;
                        }
                        if (strUserField == "sys_username")
                        {
                            strVal = strUsername;
                        }
                        if (strUserField == "sys_eclient_id")
                        {
                            strVal = strEClientId;
                        }
                        if (strUserField == "sys_siteid")
                        {
                            strVal = strSiteId;
                        }
                        // Every mapped column and value is prefixed with a comma because fixed
                        // columns always come first. Example: mapped email "a@b" and phone "" give
                        // "..., email, phone" and ",@fld0,NULL".
                        strInsSql += ", ";
                        strInsSql += strUserField;
                        if (strVal == "")
                            strValues = strValues + ",NULL";
                        else
                        {
                            strValues = strValues + ",@fld" + nParam;
                            oInsCmd.Parameters.AddWithValue("@fld" + nParam, strVal);
                            nParam++;
                        }
                               
                    }
                }
                // The column list here and the parameter list below must stay in the same order,
                // because the INSERT pairs them by position.
                strInsSql +=
                    ", sys_request_resultset_xml, sys_action_resultset_xml, sys_survey_resultset_xml, sys_selectenduser_resultset_xml, sys_enduserqirequest_xml,sys_problem_resultset_xml,sys_change_resultset_xml";
                strValues += ", @sys_request_resultset_xml, @sys_action_resultset_xml, @sys_survey_resultset_xml, @sys_selectenduser_resultset_xml, @sys_enduserqirequest_xml,@sys_problem_resultset_xml,@sys_change_resultset_xml";
                if (htMapFld["sys_username"] == null)
                {
                    strInsSql = strInsSql + ") VALUES(1,1,@sys_username_val" + strValues+")";
                    oInsCmd.Parameters.AddWithValue("@sys_username_val", strUsername);
                }
                else
                {
                    strInsSql = strInsSql + ") VALUES(1,1" + strValues + ")";
                }
                oInsCmd.CommandText = strInsSql;
                oInsCmd.CommandType = CommandType.Text;
                SqlParameter oParam;
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_request_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
                oInsCmd.Parameters.Add(oParam);
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_action_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");
                oInsCmd.Parameters.Add(oParam);
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_survey_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");
                oInsCmd.Parameters.Add(oParam);
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_selectenduser_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");
                oInsCmd.Parameters.Add(oParam);
                
                // The quick-entry request layout starts from the default request layout, with
                // every result-set field whose name ends in "link" removed.
                string strQIXmlSrc = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
                XmlDocument oQIRessetDoc = new XmlDocument();
                if (strQIXmlSrc != "")
                {
                    oQIRessetDoc.LoadXml(strQIXmlSrc);
                    foreach (XmlElement rootNode in oQIRessetDoc.DocumentElement.ChildNodes)
                    {
                        if (rootNode.Name == "resultset")
                        {
                            // The children are copied into an ArrayList first because removing
                            // nodes while enumerating the live ChildNodes list would skip
                            // siblings.
                            ArrayList alChildNodes = new ArrayList();
                            foreach (XmlNode oChild in rootNode.ChildNodes)
                                alChildNodes.Add(oChild);
                            foreach (XmlElement childNode in alChildNodes)
                            {
                                string strFldName = childNode.Name;
                                if (strFldName.Substring(strFldName.Length - 4) == "link")
                                {
                                    rootNode.RemoveChild(childNode);
                                }

                            }

                        }
                    }
                }
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_enduserqirequest_xml";
                oParam.Direction = ParameterDirection.Input;
                // When the default request layout is empty, no XML is loaded, and the parameter
                // receives the empty InnerXml.
                oParam.Value = oQIRessetDoc.InnerXml;
                oInsCmd.Parameters.Add(oParam);

                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_problem_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");
                oInsCmd.Parameters.Add(oParam);

                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_change_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
                oInsCmd.Parameters.Add(oParam);

                if (LayUtilDA.RunSqlCmd(oInsCmd))
                {
                    nInsUser += 1;
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Created From Active Directory ");
                }
                else
                {
                    nError+=1;
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Couldn't be Created From Active Directory");
                }
                WriteImportLog("");
                // The password is set after the insert even if the insert failed. sys_def_pass is
                // used when no password attribute is mapped.
                if (!bPassExist)
                {
                    strPass =htLdapSetting["sys_def_pass"].ToString();
                }
                UtlDA.UpdUserPass(strUsername, strPass);

                // Every newly created user is granted each request class listed in
                // dtReqClass2NewUser.
                if (dtReqClass2NewUser != null)            
                {
                    foreach (DataRow dr in dtReqClass2NewUser.Rows)
                    {
                        UserDA.AddReqClass2User(strUsername, dr["sys_requestclass_id"].ToString());

                    }
                }
            }
            
        }

        public void RemoveOldFiles()
        {
            DateTime dtNow = DateTime.Now;
            // Cleanup runs only on the 1st of the month between 01:00 and 01:14. The caller must
            // poll at least every 15 minutes to hit the window, and polling more often can repeat
            // the run, which only deletes again.
            if (!(dtNow.Day == 1 && dtNow.Hour == 1 && dtNow.Minute < 15))
                return;
            RemoveFilesInFoler(strAppRoot + "ChartImages\\");
            RemoveFilesInFoler(strAppRoot + DataCommon.DataFolder + "Export\\");
            RemoveMainAttach(strAppRoot + DataCommon.DataFolder + "MailIn\\");
        }

        /// <summary>
        /// Attachment subfolders are named by mail id. Any subfolder whose id is not in the current
        /// inbound mail list is deleted. If the list comes back null or empty, every subfolder is
        /// removed.
        /// </summary>
        void RemoveMainAttach(string strFolderPath)
        {
            DataSet dsInMails = MailDA.GetAllInMail();
            Hashtable htMailIDs = new Hashtable();
            if (dsInMails != null && dsInMails.Tables.Count > 0 && dsInMails.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsInMails.Tables[0].Rows)
                {
                    htMailIDs[dr["sys_mail_id"].ToString()] = "true";
                }
            }

            try
            {
                if (!Directory.Exists(strFolderPath))
                    return;

                DirectoryInfo di = new DirectoryInfo(strFolderPath);
                foreach (DirectoryInfo subdi in di.GetDirectories())
                {
                    if (htMailIDs[subdi.Name] == null)
                    {
                        try
                        {
                            // Delete failures are swallowed per folder, so one locked folder does
                            // not stop the rest.
                            subdi.Delete(true);
                        }
                        catch (Exception ex)
                        {
                            string strEx = ex.Message;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;

            }
        }

        void RemoveFilesInFoler(string strFolderPath)
        {
            try
            {
                if (!Directory.Exists(strFolderPath))
                    return;

                DirectoryInfo di = new DirectoryInfo(strFolderPath);
                foreach (FileInfo subFile in di.GetFiles())
                {
                    // The age limit is one calendar month from creation time. Example: a file
                    // created on 31 January expires after 28 or 29 February, when AddMonths clamps
                    // the day.
                    if (subFile.CreationTime.AddMonths(1) < DateTime.Now)
                    {
                        subFile.Delete();
                    }
                }
            }
            catch
            {

            }
        }

        void ProcessFlatFileImport()
        {
            DataTable dtImp = UtlDA.GetAutoImpExternalFlatFileList();
            if (dtImp != null && dtImp.Rows.Count > 0)
            {
                foreach (DataRow dr in dtImp.Rows)
                {
                    ImportFlatFileById(dr);
                }
            }
        }

        void ImportFlatFileById(DataRow dr)
        {
            // This local htSetting holds only the flat-file definition and hides the field of the
            // same name inside this method. ProcessFlatFileLine still reads the field for its user
            // terms.
            Hashtable htSetting = new Hashtable();
            string strId = dr["sys_flatfile_id"].ToString();
            htSetting["sys_name"] = dr["sys_name"].ToString();
            htSetting["sys_pickupfolder"] = dr["sys_pickupfolder"].ToString();
            htSetting["sys_delimiter"] = dr["sys_delimiter"].ToString();
            htSetting["sys_lsd_tablename"] = dr["sys_lsd_tablename"].ToString();

            string strFilePath = htSetting["sys_pickupfolder"].ToString();

            if (!Directory.Exists(strFilePath))
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "ImportFlatFileById",
                    "'" + htSetting["sys_name"] + "' Pickup Folder doesn't exist.", DateTime.Now);
                return;
            }
            DataTable dtMap = UtlDA.GetExternalFlatFileMapping(strId);
            if (dtMap == null || dtMap.Rows.Count <= 0)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "ImportFlatFileById",
                    "'" + htSetting["sys_name"] + "' No mapping fiels.", DateTime.Now);
                return;
            }
            // The local htMapFld hides the directory mapping field. It only records which table
            // columns this flat file maps.
            Hashtable htMapFld = new Hashtable();
            foreach (DataRow oMapDr in dtMap.Rows)
            {
                htMapFld[oMapDr["sys_lsd_field"].ToString()] = "true";
            }
            bool bChkPK = false;

            string strTbl = htSetting["sys_lsd_tablename"].ToString();
            string strTblPK = LayUtilDA.GetTablePK(strTbl);
            Hashtable htTblData = new Hashtable();
            int nPKPos = -1;
            if (strTblPK != "")
            {
                DataTable dtTbl = LayUtilDA.GetTableAllData(strTbl);
                if (dtTbl != null && dtTbl.Rows.Count > 0)
                {
                    foreach (DataRow dr1 in dtTbl.Rows)
                    {
                        // Existing keys are stored as their string form and later matched against
                        // the raw text from the file, so the match is exact and case-sensitive.
                        htTblData[dr1[strTblPK].ToString()] = "true";                        
                    }
                }
                if (htMapFld[strTblPK] != null)
                {
                    bChkPK = true;
                }
                // nPKPos is the index of the mapping row for the key. File columns are matched to
                // mapping rows by position, so the column order in the file must follow the
                // mapping rows.
                for (int i = 0; i < dtMap.Rows.Count; i++)
                {
                    if (dtMap.Rows[i]["sys_lsd_field"].ToString().ToLower() == strTblPK)
                    {
                        nPKPos = i;
                        break;
                    }
                }
            }

            try
            {
                DirectoryInfo di = new DirectoryInfo(strFilePath);
                foreach (FileInfo subFile in di.GetFiles())
                {
                    // Import history is keyed by full path plus last write time. The file is
                    // deleted afterwards whether or not it was imported this run. An exception
                    // ends the loop for the remaining files in the folder.
                    if (!UtlDA.FlatFileImported(subFile.FullName, subFile.LastWriteTime))
                    {
                        ImportFlatFile(strId, subFile.FullName, 
                            bChkPK,strTblPK,nPKPos,htSetting,htTblData, dtMap);
                        UtlDA.InsFlatFileImportHistory(subFile.FullName, subFile.LastWriteTime);
                    }
                    System.IO.File.Delete(subFile.FullName);
                }
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "ImportFlatFileById", ex.Message, DateTime.Now);
            }

        }

        void ImportFlatFile(string strId, string strFileName,
            bool bChkPK,string strTblPK,int nPKPos,
            Hashtable htFlatFileSetting,Hashtable htDbData,DataTable dtMapping)
        {
 
            int nTotalRecords = 0;
            int nSucRecords = 0;
            int nFailRecords = 0;

            // Any earlier log is closed first, so each imported file gets its own log. The tick
            // count in the name keeps the names distinct.
            CloseFlatFileLogFile();
            OpenFlatFileLogFile(strId);

            WriteFlatFileImportLog("Flat File: '" + htFlatFileSetting["sys_name"] + "' Import Begin At: " + DateTime.Now.ToString());
            WriteFlatFileImportLog("Begun By: Background Process");
            WriteFlatFileImportLog("");

            FileInfo fiFlat = new System.IO.FileInfo(strFileName);

            using (FileStream fsFlatFile = fiFlat.OpenRead())
            {
                StreamReader streamFile = new StreamReader(fsFlatFile);
                while (!streamFile.EndOfStream)
                {

                    nTotalRecords += 1;
                    string strRecord = streamFile.ReadLine();
                    if (ProcessFlatFileLine(strRecord, bChkPK, strTblPK, nPKPos, htFlatFileSetting, htDbData,dtMapping))
                    {
                        nSucRecords += 1;                        
                    }
                    else
                    {
                        nFailRecords += 1;
                    }
                }

                WriteFlatFileImportLog(nTotalRecords.ToString() + " lines were proccessed");
                WriteFlatFileImportLog(nSucRecords.ToString() + " lines were imported successfully");
                WriteFlatFileImportLog(nFailRecords.ToString() + " lines failed to imported");
                WriteFlatFileImportLog("");


                WriteFlatFileImportLog("Flat File Import Complete At: " + DateTime.Now.ToString());

                CloseFlatFileLogFile();

            }
        }

        void OpenFlatFileLogFile(string strId)
        {

            string strFileName = "FlatFile" + strId + "_" + DateTime.Now.Ticks.ToString() + ".txt";
            string strLogFolder = strAppRoot + DataCommon.ExportFolder;
            fiFile = new FileInfo(strLogFolder + strFileName);
            // If the name already exists, OpenWrite writes from the start without truncating, so
            // longer old content would remain after the new text.
            if (!fiFile.Exists)
            {
                swFile = fiFile.CreateText();
                fsFile = null;
            }
            else
            {
                fsFile = fiFile.OpenWrite();
                swFile = new StreamWriter(fsFile);

            }
        }

        void CloseFlatFileLogFile()
        {
            if (swFile != null)
            {
                swFile.Close();
                swFile = null;
            }
            if (fsFile != null)
            {
                fsFile.Close();
                fsFile = null;
            }

        }

        bool ProcessFlatFileLine(string strLine, 
            bool bChkPK, string strTblPK, int nPKPos, Hashtable htFlatFileSetting, Hashtable htDbData,DataTable dtMapping)
        {
            
            string strDelimiter = htFlatFileSetting["sys_delimiter"].ToString();
            // Only the first character of sys_delimiter splits the line. No quoting is handled, so
            // a delimiter inside a value splits that value.
            string[] strFlds = strLine.Split(strDelimiter.ToCharArray()[0]);
            bool bNew = true;
            string strPKVal="";
            // Without a key check, every line is treated as new and inserted.
            if (bChkPK && strFlds.Length> nPKPos)
            {
                if (htDbData[strFlds[nPKPos]] != null)
                {
                    bNew = false;
                }
                strPKVal=strFlds[nPKPos];
            }

            string strTable = htFlatFileSetting["sys_lsd_tablename"].ToString().ToLower();
            if (bNew)
            {

                if (strTable == "euser" && !CheckEUserLicense())
                {
                    WriteFlatFileImportLog(htSetting["appenduserterm"] + " couldn't be Created Because " + htSetting["appenduserterm"] + " Limit Is Reached");

                    return false;

                }
                if (strTable == "user" && !CheckUserLicense())
                {
                    WriteFlatFileImportLog(htSetting["appuserterm"] + " couldn't be Created Because " + htSetting["appuserterm"] + " Limit Is Reached");

                    return false;

                }


                string strInsSql = "INSERT INTO [" + strTable + "](";
                string strInsVal="";
                SqlCommand oInsCmd = new SqlCommand();
                oInsCmd.CommandType = CommandType.Text;
                bool bFirst=true;
                for (int i = 0; i < strFlds.Length; i++)
                {
                    string strVal = strFlds[i];
                    // On insert, empty fields are left out so column defaults apply. On update,
                    // empty fields are set to NULL.
                    if (strVal == "")
                        continue;
                    // Field i maps to mapping row i. A line with more fields than mapping rows
                    // fails on that lookup.
                    string strLsdField= dtMapping.Rows[i]["sys_lsd_field"].ToString();
                    // Password columns are never taken from flat files, on insert or update.
                    if (strLsdField == "sys_euserpwd" || strLsdField == "sys_userpwd")
                    {
                        continue;
                    }
                    if (!bFirst)
                    {
                        strInsSql += ", ";
                        strInsVal += ", ";
                    }
                    bFirst = false;

                    strInsSql += strLsdField;
                    strInsVal = strInsVal + "@" + strLsdField;

                    oInsCmd.Parameters.AddWithValue("@" + strLsdField, strVal);
                }
                strInsSql += ") VALUES (";
                strInsVal += ")";
                oInsCmd.CommandText = strInsSql + strInsVal;
                bool bRtnIns=LayUtilDA.RunSqlCmd(oInsCmd);
                if (bRtnIns)
                {
                    WriteFlatFileImportLog("Data was imported to database: " + strLine);
                    if (bChkPK && strFlds.Length > nPKPos)
                    {
                        // The new key is added to the in-memory set, so a later line with the same
                        // key in this run becomes an update.
                        htDbData[strFlds[nPKPos]] = "true";
                        return bRtnIns;
                    }
                }
                else
                {
                    WriteFlatFileImportLog("Failed to create new data in database. Please check system log file. Data:" + strLine);
                }
                return bRtnIns;
            }
            else
            {
                string strUpdSql = "UPDATE [" + strTable + "] SET ";
                SqlCommand oUpCmd = new SqlCommand();
                oUpCmd.CommandType = CommandType.Text;
                bool bFirst=true;
                for (int i = 0; i < strFlds.Length; i++)
                {
                    string strVal = strFlds[i];
                    string strLsdField = dtMapping.Rows[i]["sys_lsd_field"].ToString().ToLower();

                    // The key column is left out of the SET list because it is the WHERE
                    // condition.
                    if (strLsdField== strTblPK)
                    {
                        continue;
                    }

                    if (strLsdField == "sys_euserpwd" || strLsdField == "sys_userpwd")
                    {
                        continue;
                    }
                    if (!bFirst)
                    {
                        strUpdSql += ", ";
                    }
                    bFirst = false;

                    strUpdSql = strUpdSql + strLsdField + "=@" + strLsdField;

                    if (strVal != "")
                    {
                        oUpCmd.Parameters.AddWithValue("@" + strLsdField, strVal);
                    }
                    else
                    {
                        oUpCmd.Parameters.AddWithValue("@" + strLsdField, DBNull.Value);
                    }
 

                }
                oUpCmd.CommandText = strUpdSql + " WHERE " + strTblPK + "=@" + strTblPK;

                oUpCmd.Parameters.AddWithValue("@" + strTblPK, strPKVal);

                bool bRtnUpd = LayUtilDA.RunSqlCmd(oUpCmd);
                if (bRtnUpd)
                {
                    WriteFlatFileImportLog("Data was updated: " + strLine);
                    return bRtnUpd;
                }
                else
                {
                    WriteFlatFileImportLog("Failed to update data in database. Please check system log file.");
                    return bRtnUpd;
                }
            }
        }


        bool CheckEUserLicense()
        {
            return LicenseDA.AddNewEUser(htSetting);
        }

        bool CheckUserLicense()
        {

            return LicenseDA.AddNewUser(htSetting);

        }

        void WriteFlatFileImportLog(string strMsg)
        {
            if (swFile != null)
                swFile.WriteLine(strMsg);
        }

        /// <summary>
        /// Emails go out for due actions and callbacks. Users with an active session get no email,
        /// but their items are still marked as notified.
        /// </summary>
        void ProcessReminder()
        {
            DataSet dsRemd = TaskDA.GetRemdTasks();
            DataSet dsRemdCb =TaskDA.GetRemdCallback();
            if ((dsRemd == null || dsRemd.Tables.Count <= 0 ||dsRemd.Tables[0].Rows.Count <= 0)
                && (dsRemdCb==null ||dsRemdCb.Tables.Count <= 0 ||dsRemdCb.Tables[0].Rows.Count <= 0))
            {

                return;
            }

            DataSet dsUsers = ReqDA.GetUsersInSession();
            Hashtable htUserQi = new Hashtable();
            if (dsUsers != null && dsUsers.Tables.Count > 0 && dsUsers.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsUsers.Tables[0].Rows)
                {
                    htUserQi[dr["sys_username"].ToString()] = "true";
                }
            }
            if (dsRemd != null && dsRemd.Tables.Count > 0 && dsRemd.Tables[0].Rows.Count > 0)
            {
                string strUserActRemd = GetSettingVal("appemailuseractionremind");
                string strProblemActRemd = GetSettingVal("appemailproblemuseractionremind");
                string strChangeActRemd = GetSettingVal("appemailchangeuseractionremind");
                foreach (DataRow dr in dsRemd.Tables[0].Rows)
                {

                    string strActionId = dr["sys_action_id"].ToString();
                    string strReqId = dr["sys_request_id"].ToString();
                    string strProblemId = dr["sys_problem_id"].ToString();
                    string strChangeId = dr["sys_change_id"].ToString();

                    if (dr["sys_email"].ToString() != ""
                    && htUserQi[dr["sys_username"].ToString()] == null)
                    {
                        // When several options apply, the problem reminder is tried first, then
                        // the change reminder, then the request reminder. Only one email is sent
                        // per row.
                        if (strProblemActRemd == "true" && LayUtilDA.IsNumeric(strProblemId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "actionproblem_due_notify", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "problem", strProblemId, "", ReqDA.GetProblemActionMailCmd(strActionId));
                        }
                        else if (strChangeActRemd == "true" && LayUtilDA.IsNumeric(strChangeId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "actionchange_due_notify", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "change", strChangeId, "", ReqDA.GetChgActionMailCmd(strActionId));
                        }
                        else if (strUserActRemd == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "action_due_notify", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "request", strReqId, dr["sys_requestclass_id"].ToString(), ReqDA.GetReqActionMailCmd(strActionId));
                        }

                    }

                    // Each row is marked notified whether or not an email was sent, so a due
                    // action is processed only once.
                    TaskDA.UpdTaskNotified(dr["sys_action_id"].ToString(), DateTime.Now);


                }
            }

            if (dsRemdCb != null && dsRemdCb.Tables.Count > 0 && dsRemdCb.Tables[0].Rows.Count > 0)
            {
                string strPrompt = GetSettingVal("callbackprompt");
                string strProblemCbPrt = GetSettingVal("callbackproblemprompt");
                string strChangeCbPrt = GetSettingVal("callbackchangeprompt");
                foreach (DataRow dr in dsRemdCb.Tables[0].Rows)
                {

                    string strCallbackId = dr["sys_callback_id"].ToString();
                    string strReqId = dr["sys_request_id"].ToString();
                    string strProblemId = dr["sys_problem_id"].ToString();
                    string strChangeId = dr["sys_change_id"].ToString();
                    if (dr["sys_email"].ToString() != ""
                    && htUserQi[dr["sys_username"].ToString()] == null)
                    {
                        if (strProblemCbPrt == "true" && LayUtilDA.IsNumeric(strProblemId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "callbackproblem_prompt", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "problem", strProblemId, "", ReqDA.GetProblemCallbackMailCmd(strCallbackId));
                        }
                        else if (strChangeCbPrt == "true" && LayUtilDA.IsNumeric(strChangeId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "callbackchange_prompt", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "change", strChangeId, "", ReqDA.GetChgActionMailCmd(strCallbackId));
                        }
                        else if (strPrompt == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "callback_prompt", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "request", strReqId, dr["sys_requestclass_id"].ToString(), ReqDA.GetReqCallbackMailCmd(strCallbackId));
                        }

                    }

                    // Each callback is likewise marked notified after one pass, sent or not.
                    TaskDA.UpdCallbackNotified(dr["sys_callback_id"].ToString());


                }
            }
        }

        string GetLSDAppName()
        {
            string strAppName = "";
            AppSettingsReader configurationAppSettings = new AppSettingsReader();
            // With MultipleInstance set to "true", the name comes from the AppName setting in the
            // configuration file. Otherwise it is read from the registry.
            if (configurationAppSettings.GetValue("MultipleInstance",
                    typeof(System.String)).ToString() == "true")
            {
                strAppName = configurationAppSettings.GetValue("AppName", typeof(System.String)).ToString().Trim();

            }
            else
            {
                try
                {
                    Microsoft.Win32.RegistryKey bhlm = Microsoft.Win32.Registry.LocalMachine;

                    Microsoft.Win32.RegistryKey software;
                    // The Wow6432Node key is tried first, then the native key. The keys are opened
                    // writable, so missing write rights raise an error that the catch turns into
                    // an empty name.
                    software = bhlm.OpenSubKey("SOFTWARE\\Wow6432Node\\Renralio Technology, Inc.\\Renralio ServiceDesk", true);
                    if (software == null)
                        software = bhlm.OpenSubKey("SOFTWARE\\Renralio Technology, Inc.\\Renralio ServiceDesk", true);
                    if (software != null)
                        strAppName = software.GetValue("AppName", "PriteTix").ToString();

                    strAppName = strAppName.Trim();
                }
                catch
                {

                }
            }

            return strAppName;
        }



    }

}
