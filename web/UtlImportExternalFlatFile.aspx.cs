/*
 * Admin page that lists external flat-file import definitions in a grid, lets an admin add, edit
 * and delete them, and imports the files in a definition's pickup folder into a database table.
 * Page_Load checks admin login, fills the dropdowns once, and rebinds the grid on every request.
 * The edit handler copies a record into the dialog and into the hidden textIDH and textOP fields,
 * which later postbacks read to know which record and which operation to act on. An import runs
 * ImportFlatFileById, which loads the settings, the field mapping and the existing key values,
 * then calls ImportFlatFile for each file not yet recorded in the import history. ImportFlatFile
 * writes to a log file held in shared fields and passes each line to ProcessFlatFileLine, which
 * builds a parameterized INSERT or UPDATE.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using System.Data;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using System.Collections;
using System.IO;
using System.Web.Hosting;
using System.Data.SqlClient;

public partial class UtlImportExternalFlatFile : System.Web.UI.Page
{
    private int nTotal;
    private int nFilteredUser;
    private int nLicUser;
    private int nInsUser;
    private int nUpdUser;
    private int nEUsername;
    private int nError;

    /// <summary>
    /// Log file state shared by OpenFlatFileLogFile, WriteFlatFileImportLog and
    /// CloseFlatFileLogFile; it holds only one open log at a time.
    /// </summary>
    private FileInfo fiFile;
    private FileStream fsFile;
    private StreamWriter swFile;

    /// <summary>
    /// Holds the script timeout that was in effect before Page_Init raised it, so that Page_Unload
    /// can restore it.
    /// </summary>
    private int timeOut;

    private void Page_Init(object sender, EventArgs e)
    {
        timeOut = this.Server.ScriptTimeout;
        // ScriptTimeout is in seconds, so this allows one hour, because imports run synchronously
        // inside the request.
        this.Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(object sender, EventArgs e)
    {
        this.Server.ScriptTimeout = timeOut;
    }

    protected void Page_Load(Object sender, EventArgs e)
    {
        // Runs before any control setup, so every request to this page, including postbacks, goes
        // through the admin login check.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!this.IsPostBack)
        {
            InitMyCtrl();
        }

        // Runs on postbacks as well, before the click handlers, which call UpdateList again after
        // they change data.
        UpdateList();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Web.UI.Control.Init"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> object that contains the event data.</param>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attaches the row handler, so the form font is reapplied once for each grid row as it is
        // initialized.
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void InitMyCtrl()
    {
        this.dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogImpConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        this.lbTTL.Text = "External Flat File List";

        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Each item's value is the delimiter itself, and the tab item holds a real tab character.
        // ProcessFlatFileLine splits on only the first character of the stored value.
        DropDownItem item = new DropDownItem("Comma {,}", ",");
        this.ddDelimiter.Items.Add(item);
        item = new DropDownItem("Semicolon {;}", ";");
        this.ddDelimiter.Items.Add(item);
        item = new DropDownItem("Colon {:}", ":");
        this.ddDelimiter.Items.Add(item);
        item = new DropDownItem("Tab {t}", "\t");
        this.ddDelimiter.Items.Add(item);
        item = new DropDownItem("Vertical Bar {|}", "|");
        this.ddDelimiter.Items.Add(item);
        this.ddDelimiter.SelectedItemIndex = 0;

        // The values "true" and "false" are what is saved as sys_auto_imp and matched again when a
        // record is edited.
        item = new DropDownItem("True", "true");
        this.ddAutoImport.Items.Add(item);
        item = new DropDownItem("False", "false");
        this.ddAutoImport.Items.Add(item);
        this.ddAutoImport.SelectedItemIndex = 0;

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Adds Off and On items to the given dropdown, with the values "false" and "true".
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    private void UpdateList()
    {
        this.dg.ClearDataSource();
        System.Data.DataTable dt = UtlDA.GetExternalFlatFileList();

        // When the data layer returns null, the grid stays cleared and shows no rows.
        if (dt == null)
        {
            return;
        }

        this.dg.DataSource = dt;
        this.dg.DataBind();

    }

    private void UpdatePage()
    {
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        this.lbMSG.Text = "";
        LinkButton lb = (LinkButton)sender;
        // The record id comes from the link's CommandArgument. It is kept in textIDH so that the
        // later update, delete and import postbacks act on this record.
        string strId = lb.CommandArgument;
        this.textIDH.Text = strId;

        DataTable dt = UtlDA.GetExternalFlatFileInfoById(strId);

        if (dt == null || dt.Rows.Count == 0)
        {
            return;
        }

        DataRow drfound = dt.Rows[0];
        this.tbName.Text = drfound["sys_name"].ToString();
        this.tbPickupFolder.Text = drfound["sys_pickupfolder"].ToString();
        // The stored values must equal one of the dropdown item values set in InitMyCtrl for the
        // selection to match.
        this.ddDelimiter.SelectedValue = drfound["sys_delimiter"].ToString();
        this.tbLSDTableName.Text = drfound["sys_lsd_tablename"].ToString();
        this.tbRunOrder.Text = drfound["sys_run_order"].ToString();
        this.ddAutoImport.SelectedValue = drfound["sys_auto_imp"].ToString();
        // textOP tells btnUpdate_Click to update this record rather than insert a new one.
        this.textOP.Text = "Update";
        this.dialogInfo.Header.CaptionText = "Edit External Flat File";
        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (this.tbName.Text.Trim() == "")
        {
            lbMSG.Text = "Name cannot be empty";
            return;
        }

        // Run order may be left empty; when it is not empty, it must be numeric.
        if (this.tbRunOrder.Text.Trim() != "" && !LayUtil.IsNumeric(this.tbRunOrder.Text.Trim()))
        {
            lbMSG.Text = "Run Order should be number.";
            return;
        }

        string strOP = this.textOP.Text;
        string strId = this.textIDH.Text;

        // Any value of textOP other than Add or Update saves nothing, but the dialog still closes
        // and the list refreshes.
        if (strOP == "Add")
        {
            if (UtlDA.InsExternalFlatFile(this.tbName.Text.Trim(), this.tbPickupFolder.Text.Trim(), this.ddDelimiter.SelectedValue
                    , this.tbLSDTableName.Text.Trim(), this.ddAutoImport.SelectedValue, this.tbRunOrder.Text.Trim()) == false)
            {
                lbMSG.Text = "Database error.";
                return;
            }
            else
            {
                // The new record's id is taken as the largest flat-file id, and the admin is sent
                // to the mapping page to define the fields. When that id is empty, the code falls
                // through, hides the dialog and refreshes the list.
                string strFlatFileId = UtlDA.GetMaxFlatFileId();
                if (strFlatFileId != "")
                {
                    this.Response.Redirect("UtlImportExternalFlatFileMapping.aspx?sys_flatfile_id=" + strFlatFileId + "&sys_name=" + Server.UrlEncode(this.tbName.Text.Trim()));
                }
            }
        }
        else if (strOP == "Update")
        {
            if (UtlDA.UpdExternalFlatFile(strId, this.tbName.Text.Trim(), this.tbPickupFolder.Text.Trim(), this.ddDelimiter.SelectedValue
                    , this.tbLSDTableName.Text.Trim(), this.ddAutoImport.SelectedValue, this.tbRunOrder.Text.Trim()) == false)
            {
                lbMSG.Text = "Database error.";
                return;
            }
        }

        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strId = this.textIDH.Text;

        // The result of the delete is not checked; the dialog is hidden and the list refreshed in
        // either case.
        UtlDA.DelExternalFlatFile(strId);
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnImp_Click(object sender, ImageClickEventArgs e)
    {
        string strId = this.textIDH.Text;

        // The whole import runs inside this request, which is why Page_Init raises the script
        // timeout.
        ImportFlatFileById(strId);

        this.dialogImpConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    private void ImportFlatFileById(string strId)
    {
        Hashtable htFlatFileSetting = new Hashtable();
        // Only these four settings are copied into the table, and they are what ImportFlatFile and
        // ProcessFlatFileLine read.
        DataTable dt = UtlDA.GetExternalFlatFileInfoById(strId);
        DataRow dr;
        if (dt != null && dt.Rows.Count > 0)
        {
            dr = dt.Rows[0];
            htFlatFileSetting["sys_name"] = dr["sys_name"].ToString();
            htFlatFileSetting["sys_pickupfolder"] = dr["sys_pickupfolder"].ToString();
            htFlatFileSetting["sys_delimiter"] = dr["sys_delimiter"].ToString();
            htFlatFileSetting["sys_lsd_tablename"] = dr["sys_lsd_tablename"].ToString();
        }
        else
        {
            // This failure is shown through the total label of the result dialog, not through
            // ShowMsg.
            lbTotal.Text = "Failed to load Flat File settings.";
            this.dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }

        string strPckFolder = htFlatFileSetting["sys_pickupfolder"].ToString();
        if (!System.IO.Directory.Exists(strPckFolder))
        {
            ShowMsg("Pickup Folder doesn't exist.");
            return;
        }

        DataTable dtMapping = UtlDA.GetExternalFlatFileMapping(strId);
        if (dtMapping == null || dtMapping.Rows.Count <= 0)
        {
            ShowMsg("No mapping fiels.");
            return;
        }

        // Set of mapped field names; the value is always "true", and only whether a key is present
        // is checked.
        Hashtable htMapping = new Hashtable();
        foreach (DataRow drMapping in dtMapping.Rows)
        {
            htMapping[drMapping["sys_lsd_field"].ToString()] = "true";
        }

        bool bChkPK = false;
        string strTblPK;
        string strTableName = htFlatFileSetting["sys_lsd_tablename"].ToString();
        // When the key name comes back empty, bChkPK stays false, so every line of every file
        // becomes an INSERT.
        strTblPK = LayUtilDA.GetTablePK(strTableName);
        Hashtable htTblPKs = new Hashtable();
        int nPKPos = -1;

        System.Data.DataTable dtDbData;
        if (strTblPK != "")
        {
            dtDbData = LayUtilDA.GetTableAllData(strTableName);
            // load all primary keys in a hashtable, just easy to check if one of the item pks is in the table.
            if (dtDbData != null && dtDbData.Rows.Count > 0)
            {
                foreach (DataRow dr2 in dtDbData.Rows)
                {
                    // Every existing key value of the table, stored as a string, lets a line's key
                    // be checked without a query per line.
                    htTblPKs[dr2[strTblPK].ToString()] = "true";
                }
            }

            // Updates are possible only when the key column is one of the mapped fields.
            if (htMapping[strTblPK] != null)
            {
                bChkPK = true;
            }

            // nPKPos is the index of the mapping row for the key. Because line fields map to
            // mapping rows by position, it is also the key's field index in each line. The
            // lower-cased mapping name is compared with strTblPK as returned.
            for (int i = 0; i < dtMapping.Rows.Count; i++)
            {
                if (dtMapping.Rows[i]["sys_lsd_field"].ToString().ToLower() == strTblPK)
                {
                    nPKPos = i;
                    break;
                }
            }
        }

        DirectoryInfo di;
        try
        {
            di = new DirectoryInfo(strPckFolder);

            foreach (System.IO.FileInfo fi in di.GetFiles())
            {
                // History is matched on full path and last write time. If file a.csv was imported
                // and is later dropped again with a newer write time, it is imported again.
                // History is written only after ImportFlatFile returns.
                if (!UtlDA.FlatFileImported(fi.FullName, fi.LastWriteTime))
                {
                    ImportFlatFile(strId, fi.FullName, bChkPK, strTblPK, nPKPos, htFlatFileSetting, htTblPKs, dtMapping);

                    UtlDA.InsFlatFileImportHistory(fi.FullName, fi.LastWriteTime);
                }
                // Every file found is deleted after its turn, including files skipped because they
                // were already in the history.
                System.IO.File.Delete(fi.FullName);
            }
        }
        catch (Exception e)
        {
            // An exception ends the loop, so the remaining files in the folder are neither
            // imported nor deleted. The error is only written to the application log.
            LayUtil.LogInfo(LayUtil.LogType.Error, "ImportFlatFileById", e.Message, DateTime.Now);
        }
    }

    private void ImportFlatFile(string strId, string strFileName
        , bool bChkPK, string strTblPK, int nPKPos
        , Hashtable htFlatFileSetting
        , Hashtable htDbData, DataTable dtMapping)
    {
        int nLine = 0;
        int nImported = 0;
        int nFailed = 0;

        System.IO.FileInfo fi;
        string strLine;
        System.IO.FileStream fs;
        System.IO.StreamReader sr;
        bool bRes;

        // Any log left open by an earlier file is closed first, so each file gets its own log
        // file.
        this.CloseFlatFileLogFile();
        this.OpenFlatFileLogFile(strId);
        this.WriteFlatFileImportLog("Flat File: '" + htFlatFileSetting["sys_name"] + "' Import Begin At: " + DateTime.Now.ToString());
        this.WriteFlatFileImportLog("Begun By:" + this.Session["User"]);
        this.WriteFlatFileImportLog("");

        fi = new System.IO.FileInfo(strFileName);
        using (fs = fi.OpenRead())
        {
            sr = new System.IO.StreamReader(fs);
            // Every line, blank ones included, is counted and processed. A line that fails does
            // not stop the file.
            while (!sr.EndOfStream)
            {
                nLine++;
                strLine = sr.ReadLine();
                bRes = ProcessFlatFileLine(strLine, bChkPK, strTblPK, nPKPos, htFlatFileSetting, htDbData, dtMapping);
                if (bRes)
                {
                    nImported++;
                }
                else
                {
                    nFailed++;
                }
            }
        }

        WriteFlatFileImportLog(nLine.ToString() + " lines were proccessed");
        WriteFlatFileImportLog(nImported.ToString() + " lines were imported successfully");
        WriteFlatFileImportLog(nFailed.ToString() + " lines failed to imported");
        WriteFlatFileImportLog("");
        WriteFlatFileImportLog("Flat File Import Complete At: " + DateTime.Now.ToString());
        CloseFlatFileLogFile();

        // These labels are overwritten for each file, so when a folder holds several files the
        // dialog shows the counts of the last one.
        this.lbTotal.Text = (nLine).ToString() + " lines were processed";
        this.lbSuccess.Text = nImported.ToString() + " lines were imported successfully"; ;
        this.lbFail.Text = nFailed.ToString() + " lines were failed to imported";

        // An empty file shows a message instead of the result dialog.
        if (nLine == 0)
        {
            ShowMsg("No data in the files.");
        }
        else
        {
            this.dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }

    private void OpenFlatFileLogFile(string strId)
    {
        string strFileName;
        string strBasePath;

        // Tick count in the name keeps the log files of different runs apart. The name is appended
        // directly to the mapped export path, so that path needs a trailing separator for the file
        // to be created inside the folder.
        strFileName = "FlatFile" + strId + "_" + DateTime.Now.Ticks.ToString() + ".txt";
        strBasePath = HostingEnvironment.MapPath(DataCommon.ExportFolder);

        fiFile = new FileInfo(strBasePath + strFileName);
        // A new file gets a writer from CreateText and fsFile stays null. An existing file is
        // opened for writing from its start, and both stream and writer are kept so that
        // CloseFlatFileLogFile closes both.
        if (!fiFile.Exists)
        {
            swFile = fiFile.CreateText();
            fsFile = null;
            return;
        }
        fsFile = fiFile.OpenWrite();
        swFile = new StreamWriter(fsFile);
    }

    private void CloseFlatFileLogFile()
    {
        // Nulling the fields makes later WriteFlatFileImportLog calls do nothing and repeated
        // closes harmless.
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

    private bool ProcessFlatFileLine(string strLine, bool bChkPK, string strTblPK, int nPKPos
        , Hashtable htFlatFileSetting
        , Hashtable htDbData, DataTable dtMapping)
    {
        string strDelimiter = htFlatFileSetting["sys_delimiter"].ToString();

        // Plain split on the first delimiter character, with no quoting support: "1;Ann;x" with
        // ";" gives ["1","Ann","x"]. An empty delimiter setting makes the index throw.
        string[] astrItems = strLine.Split(strDelimiter.ToCharArray()[0]);
        bool bInsert = true;
        string strTblPkVal = "";
        // A line is an update only when the key is mapped, the line reaches the key position, and
        // its key value is already known. Otherwise it is inserted.
        if (bChkPK && astrItems.Length > nPKPos)
        {
            if (htDbData[astrItems[nPKPos]] != null)
            {
                bInsert = false;
            }

            strTblPkVal = astrItems[nPKPos];
        }

        string strTblName = htFlatFileSetting["sys_lsd_tablename"].ToString().ToLower();

        bool bRes;
        if (bInsert)
        {
            // License checks apply only to inserts into the euser and user tables. A false result
            // fails the line and logs the reason.
            if (strTblName == "euser" && !CheckEUserLicense())
            {
                WriteFlatFileImportLog(this.Application["appenduserterm"] + " couldn't be Created Because " + this.Application["appenduserterm"] + " Limit Is Reached");
                return false;
            }
            if (strTblName == "user" && !CheckUserLicense())
            {
                WriteFlatFileImportLog(this.Application["appuserterm"] + " couldn't be Created Because " + this.Application["appuserterm"] + " Limit Is Reached");
                return false;
            }

            // The table and column names go into the SQL text, while every field value is passed
            // as a parameter.
            string strInsSql = "INSERT INTO [" + strTblName + "](";
            string strInsVal = "";
            SqlCommand cmdIns = new SqlCommand();
            cmdIns.CommandType = CommandType.Text;
            bool bFirstItem = true;
            for (int i = 0; i < astrItems.Length && i < dtMapping.Rows.Count; i++)
            {
                string strItemValue = astrItems[i];

                // Empty fields are left out of the INSERT entirely, so their columns get whatever
                // the table supplies.
                if (strItemValue != "")
                {
                    // Field i of the line is mapped by row i of dtMapping, so the mapping rows
                    // must come back in column order; fields beyond the mapping rows are ignored.
                    string strLSDField = dtMapping.Rows[i]["sys_lsd_field"].ToString();

                    // Password fields are never imported, on insert or on update.
                    if (strLSDField == "sys_euserpwd" || strLSDField == "sys_userpwd")
                    {
                        continue;
                    }

                    if (!bFirstItem)
                    {
                        strInsSql += ", ";
                        strInsVal += ", ";
                    }

                    bFirstItem = false;

                    strInsSql += strLSDField;
                    strInsVal += "@" + strLSDField;

                    // The site id value is built from the field after it and itself, joined by
                    // "/"; for example fields "A" and "B" at i and i+1 give "B/A". When i is the
                    // last field, its own value is used.
                    if (strLSDField != "" && strLSDField == "sys_siteid")
                    {
                        if (astrItems.Length > i + 1)
                        {
                            strItemValue = astrItems[i + 1] + "/" + astrItems[i];
                        }
                    }

                    cmdIns.Parameters.AddWithValue("@" + strLSDField, strItemValue);
                }
            }

            strInsSql += ") VALUES (";
            strInsVal += ")";

            cmdIns.CommandText = strInsSql + strInsVal;

            bRes = LayUtilDA.RunSqlCmd(cmdIns);

            if (bRes)
            {
                WriteFlatFileImportLog("Data was imported to database: " + strLine);
                if (bChkPK && astrItems.Length > nPKPos)
                {
                    // The new key is added to the shared set, so a later line with the same key in
                    // this run, even in a later file, becomes an update.
                    htDbData[astrItems[nPKPos]] = "true";
                }
            }
            else
            {
                WriteFlatFileImportLog("Failed to create new data in database. Please check system log file. Data:" + strLine);
            }

            return bRes;
        }

        // Unlike the insert, the update sets every mapped field except the key and the passwords,
        // and an empty field sets its column to NULL.
        string strUpdSql = "UPDATE [" + strTblName + "] SET ";

        SqlCommand cmdUpd = new SqlCommand();
        cmdUpd.CommandType = CommandType.Text;
        bool bFirst = true;
        for (int i = 0; i < astrItems.Length && i < dtMapping.Rows.Count; i++)
        {
            string strItemValue = astrItems[i];

            string strLSDField = dtMapping.Rows[i]["sys_lsd_field"].ToString().ToLower();

            if (strLSDField == strTblPK || strLSDField == "sys_euserpwd" || strLSDField == "sys_userpwd")
            {
                continue;
            }

            if (!bFirst)
            {
                strUpdSql += ", ";
            }

            bFirst = false;

            strUpdSql += strLSDField + "=@" + strLSDField;

            if (strItemValue != "")
            {
                cmdUpd.Parameters.AddWithValue("@" + strLSDField, strItemValue);
            }
            else
            {
                cmdUpd.Parameters.AddWithValue("@" + strLSDField, DBNull.Value);
            }
        }

        // The row is matched on the key value taken from this line at nPKPos.
        cmdUpd.CommandText = strUpdSql + " WHERE " + strTblPK + "=@" + strTblPK;
        cmdUpd.Parameters.AddWithValue("@" + strTblPK, strTblPkVal);
        bRes = LayUtilDA.RunSqlCmd(cmdUpd);

        if (bRes)
        {
            WriteFlatFileImportLog("Data was updated: " + strLine);
        }
        else
        {
            WriteFlatFileImportLog("Failed to update data in database. Please check system log file.");
        }

        return bRes;
    }

    /// <summary>
    /// Returns the result of LicenseDA.AddNewEUser; false makes ProcessFlatFileLine refuse the
    /// insert.
    /// </summary>
    private bool CheckEUserLicense()
    {
        return LicenseDA.AddNewEUser(this.Application);
    }

    /// <summary>
    /// Returns the result of LicenseDA.AddNewUser; false makes ProcessFlatFileLine refuse the
    /// insert.
    /// </summary>
    private bool CheckUserLicense()
    {
        return LicenseDA.AddNewUser(this.Application);
    }

    private void WriteFlatFileImportLog(string strMsg)
    {
        // Writes nothing when no log file is open.
        if (swFile != null)
        {
            swFile.WriteLine(strMsg);
        }
    }

    public string GetMapUrl(object obj, object obj2)
    {
        // Builds the mapping page link from the id and name passed in; the values are joined into
        // the query string as they are.
        return "UtlImportExternalFlatFileMapping.aspx?sys_flatfile_id=" + obj.ToString() + "&sys_name=" + obj2.ToString();
    }

    public string GetLogUrl(object obj, object obj2)
    {
        // Builds the log viewer link the same way, from the id and name passed in.
        return "UtlImportExternalFlatFileVWLog.aspx?sys_flatfile_id=" + obj.ToString() + "&sys_name=" + obj2.ToString();
    }

    private void ShowMsg(string strMsg)
    {
        // Shows the message in its own dialog, separate from the import result dialog.
        this.lbMsg2.Text = strMsg;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
}
