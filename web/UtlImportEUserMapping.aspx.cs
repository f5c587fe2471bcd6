/*
 * Lets an administrator map the columns of an uploaded delimited file to columns of the euser
 * table, then import its rows. During Init the page validates the file name against the import
 * folder and reads the file's header and the table's column list. It then builds one label and
 * dropdown per header. When Save is clicked, UpdEUserDB reads each data line and hands it to
 * ProcessLine, which reads the dropdowns to build INSERT and UPDATE text, checks the row, runs one
 * statement and returns a result code. The codes are tallied into summary labels shown in a
 * dialog, with a link to the day's flat log when rows were rejected.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using System.IO;
using Infragistics.Web.UI.LayoutControls;
using System.Data.SqlClient;
using System.Drawing;
public partial class Admin_UtlImportEUserMapping : System.Web.UI.Page
{
    /// <summary>
    /// Header names from the first line of the file; position i here matches field i of each data
    /// line in ProcessLine, and blank entries keep their position even though they get no dropdown.
    /// </summary>
    public string[] strHeaderArray;
    /// <summary>
    /// euser column list whose first table has a ColName column; it fills every dropdown and is the
    /// list that IsKnownColumn checks against.
    /// </summary>
    public DataSet dsField;

    private void Page_Init()
    {
        // View state is restored only after Init, so this branch also runs on postbacks, and the
        // query string must keep carrying filename.
        if (ViewState["FileName"] == null)
            ViewState["FileName"] = LayUtil.GetQueryString(Request, "filename");

        // Called here only for its check: a name that resolves outside the import folder throws
        // 400 before PrepareData opens the file; the returned path is not kept.
        GetImportFilePath(ViewState["FileName"].ToString());

        PrepareData();

        // The mapping controls are rebuilt on every request during Init so that, on postback, the
        // posted dropdown selections are restored into them before imgSave_Click reads them by ID.
        HtmlTable t = new HtmlTable();
        foreach (string s in strHeaderArray)
        {
            // A blank header, such as one left by a trailing delimiter, gets no row, and
            // ProcessLine skips the same index.
            if (s !="")
                AddHeaderRow(s, t);
        }
        phMapping.Controls.Add(t);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // Title and hidden dialog are set only on first load; after a save, UpdEUserDB switches
        // the dialog to Normal.
        if (!IsPostBack)
        {
            InitCtrl();
            
        }

        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {
        lbTTL.Text = "Import " + Application["appenduserterm"] + ": Map Fields";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }
   
    private void PrepareData()
    {
        strHeaderArray = SysUtlDA.GetFileHeader(ViewState["FileName"].ToString());        
        dsField = DataDesignDA.GetTblCol("euser");
    }

    private void AddHeaderRow(string strHeaderName, HtmlTable table)
    {
        Label lb = new Label();
        lb.Text = "'" + strHeaderName +"'";
        // Control IDs are the header text with a prefix; ProcessLine finds each dropdown again
        // through FindControl with "dd" plus the header, so both places must build the ID the same
        // way.
        lb.ID = "lb" + strHeaderName;

        WebDropDown dd = new WebDropDown();
        dd.ID = "dd" + strHeaderName;
        dd.Width = new Unit("240px");
        // This 0px height is replaced by 160px in SetDDOption, which runs next.
        dd.DropDownContainerHeight = new Unit("0px");
        dd.DropDownContainerMaxHeight = new Unit("300px");
        SetDDOption(dd);

        HtmlImage img = new HtmlImage();
        img.Src = "Application_Images/24x24/Arrow.png";
        img.Border = 0;

        HtmlTableRow r = new HtmlTableRow();
        HtmlTableCell c = new HtmlTableCell();
        c.Controls.Add(lb);
        r.Cells.Add(c);

        c = new HtmlTableCell();
        c.Width = "120px";
        c.Align = "center";
        c.Controls.Add(img);
        r.Cells.Add(c);

        c = new HtmlTableCell();
        c.Width = "180px";
        c.Controls.Add(dd);
        r.Cells.Add(c);

        table.Rows.Add(r);
    }

    private void SetDDOption(WebDropDown dd)
    {
        // Option value "0" means (None), and ProcessLine drops any column whose selection is "0";
        // every other option uses the column name as both text and value.
        dd.Items.Clear();
        DropDownItem ddi = new DropDownItem();

        ddi = new DropDownItem("(None)", "0");
        dd.Items.Add(ddi);

        foreach (DataRow dr in dsField.Tables[0].Rows)
        {
            ddi = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
            dd.Items.Add(ddi);
        }
        
        dd.SelectedValue = "0";
        dd.DropDownContainerHeight = new Unit("160px");
    }

    private string GetImportFilePath(string strFileName)
    {
        // The base is normalised with GetFullPath so it compares like for like with the normalised
        // candidate path.
        string strBase = Path.GetFullPath(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ImportFolder));
        string strFull = Path.GetFullPath(strBase + strFileName);
        // A trailing separator keeps a sibling folder from passing as a prefix: with base
        // C:\site\import, the path C:\site\import2\a.txt would otherwise match. If the base is
        // C:\site\import\, the name a.txt passes, while ..\a.txt resolves to C:\site\a.txt and is
        // refused.
        string strRoot = strBase.EndsWith(Path.DirectorySeparatorChar.ToString()) ? strBase : strBase + Path.DirectorySeparatorChar;
        if (!strFull.StartsWith(strRoot, StringComparison.OrdinalIgnoreCase))
            throw new HttpException(400, "Invalid file name.");
        return strFull;
    }

    private bool IsKnownColumn(string strColName)
    {
        // Linear, case-sensitive match against ColName; ProcessLine uses it so that only names
        // from the column list are written into the SQL text as column names.
        foreach (DataRow dr in dsField.Tables[0].Rows)
        {
            if (dr["ColName"].ToString() == strColName)
                return true;
        }
        return false;
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        UpdEUserDB();
    }

    private void UpdEUserDB()
    {
        /////////////
        //Read File
        ////////////
        int ctrEUserPk = 0;
        int ctrTotalNew = 0;
        int ctrTotal = 0;
        int ctrNullPkF = 0;
        int ctrInvalidPkF = 0;
        int ctrInvalidFkF = 0;
        int ctrEffFailF = 0;
        int ctrEffSuccF = 0;
        string f = ViewState["FileName"].ToString();
        // The name is validated again here because the save runs on a later request.
        FileInfo fi = new FileInfo(GetImportFilePath(f));

        using (FileStream fs = fi.OpenRead())
        {            
            StreamReader strm = new StreamReader(fs);
            
            string sLine;
            // The first line is the header row and is discarded; every later line, blank ones
            // included, counts toward ctrTotal.
            strm.ReadLine();
            int iRes;
            while (!strm.EndOfStream)
            {
                ctrTotal++;

                sLine = strm.ReadLine();
                iRes = ProcessLine(sLine);
                // Codes from ProcessLine: 0 inserted, 1 blank username, 2 existing user updated, 3
                // unknown department or site, 4 refused by the license check; any other value
                // counts only in the total.
                switch (iRes)
                {
                    case 0:
                        ctrEffSuccF += 1;
                        break;
                    case 1:
                        ctrNullPkF += 1;
                        break;
                    case 2:
                        ctrInvalidPkF += 1;
                        break;
                    case 3:
                        ctrInvalidFkF += 1;
                        break;
                    case 4:
                        ctrEffFailF += 1;
                        break;
                    default:
                        break;
                }
            }            
        }

        //Update Txt        
        lbTotal.Text = ctrTotal.ToString() + " Rows Processed";
        lbNullPK.Text = ctrNullPkF.ToString() + " rows omitted because they have a blank Username";
        // Code 2 rows are updates rather than failures, so ctrInvalidPkF is left out of the
        // log-link test below.
        lbInvalidPK.Text = ctrInvalidPkF.ToString() + " rows updated as Username is already Present";
        lbInvalidFK.Text = ctrInvalidFkF.ToString() + " rows omitted because because of invalid Foreign Key (sys_eclient or sys_siteid)";
        
        ///////////////////
        // Check License
        //////////////////
        lbLicense.Text = ctrEffFailF.ToString() + " rows omitted because because of License limitations";
        
        /////////////////
        // Valid
        ////////////////
        lbValid.Text = ctrEffSuccF.ToString() + " rows imported sucessfully";
        
        // Only outcomes that ProcessLine writes to the flat log, codes 1, 3 and 4, make the log
        // link appear.
        if (ctrNullPkF > 0 || ctrInvalidFkF > 0 || ctrEffFailF > 0)
        {
            lbldetails.Visible = true;
            hl.Visible = true;
            hl.ForeColor = System.Drawing.ColorTranslator.FromHtml("#0000CC");
            lbldetails.Text = "See Flat Log File: for more details";
            DateTime dt = System.DateTime.Now;
            // The log name contains only the year, month and day, as LayUtil.FlatLogInfo writes it, so
            // every import on the same date shares one file. For example, March 5 gives
            // lsd_flat_log_2024_3_5.txt, with no zero padding.
            string strLogName = "lsd_flat_log_" + dt.Year.ToString() + "_" + dt.Month.ToString() + "_" + dt.Day.ToString() + ".txt";
            // The log file name is passed URL-encoded to GetAttachment.aspx in the fn parameter.
            hl.NavigateUrl = "~/GetAttachment.aspx?fn=" + Server.UrlEncode(strLogName);
        }

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        
    }

    private int ProcessLine(string strLine)
    {
        int iPkPos = -1;
        int iUnamePos = -1;
        int iDeptPos = -1;
        int iSitePos = -1;

        string strPk = "";
        string strUname = "";
        string strDept = "";
        string strSite = "";

        string insertRow = "INSERT INTO [euser](";
        string insertVal = "";
        string updateRow = "UPDATE euser SET ";
        string allrow = strLine;
        // Fields are split on both tabs and commas, so either delimiter works, and field i is
        // paired with header i by position; for example ann,,x gives three fields with an empty
        // middle one.
        string[] strAllCol = allrow.Split('\t', ',');


        ///////////////
        // Insert Row
        //////////////
        Boolean first = true;
        // First pass collects mapped columns and values for the INSERT. For example, with headers
        // Name, Login and Pwd mapped to (None), sys_eusername and sys_euserpwd, the line
        // Ann,ann1,secret yields INSERT INTO [euser](sys_eusername) VALUES ('ann1'), and the
        // password is kept in strPk from position 2.
        for (int i = 0; i < strHeaderArray.Length; i++)
        {
            string strCol = strHeaderArray[i];

            if (strCol != "")
            {
                //Find Dropdown
                WebDropDown wd = this.phMapping.FindControl("dd" + strCol) as WebDropDown;
                string strColMark = wd.SelectedValue;
                string strFlatString;
                string strPreString;

                // Get Flat String and real value
                if ((i < strAllCol.Length) && strAllCol[i] != "")
                {
                    strPreString = strAllCol[i];
                    strFlatString = strAllCol[i];
                        strFlatString = strFlatString.Replace("'", "''");

                        strFlatString = "'" + strFlatString + "'";
                }
                else
                {
                    strFlatString = "NULL";
                    strPreString = "NULL";
                }

                // Check Op Type and assign
                if (strColMark != "sys_euserpwd")
                {
                    // Exclude PK pwd from update quill
                    if (strColMark != "0")
                    {
                        // A numeric value such as "0" and any name not in the column list are
                        // skipped, so only euser column names reach the statement.
                        if (!LayUtil.IsNumeric(strColMark) && IsKnownColumn(strColMark))
                        {
                            if (!first)
                            {
                                insertRow += ", ";
                                insertVal += ", ";
                            }

                            first = false;
                            insertRow += strColMark;

                            // New Val
                            insertVal += strFlatString;

                            // Keep Var
                            if (strColMark == "sys_eusername")
                            {
                                // Username, department and site values are kept for the checks
                                // that follow both passes.
                                iUnamePos = i;
                                strUname = strPreString;
                            }
                            else if (strColMark == "sys_eclient_id")
                            {
                                iDeptPos = i;
                                strDept = strPreString;
                            }
                            else if (strColMark == "sys_siteid")
                            {
                                iSitePos = i;
                                strSite = strPreString;
                            }
                        }
                    }
                }
                else
                {
                    // The password column never enters the INSERT or UPDATE text; its position and
                    // value are kept so it can be set afterwards through UserDA.UpdEndUserPass.
                    iPkPos = i;
                    strPk = strPreString;
                }
            }
        }

        insertRow += ") VALUES (";
        insertVal += ")";

        insertRow += insertVal;

        ///////////////
        // Update Row
        //////////////
        first = true;
        // Second pass walks the same mapping to build the SET list and reassigns the kept
        // positions and values with the same results; in the example above it gives UPDATE euser
        // SET sys_eusername='ann1'.
        for (int i = 0; i < strHeaderArray.Length; i++)
        {
            string strCol = strHeaderArray[i];

            if (strCol != "")
            {
                //Find Dropdown
                WebDropDown wd = this.phMapping.FindControl("dd" + strCol) as WebDropDown;
                string strColMark = wd.SelectedValue;
                string strFlatString;
                string strPreString;

                // Get Flat String and real value
                if ((i < strAllCol.Length) && strAllCol[i] != "")
                {
                    strPreString = strAllCol[i];
                    strFlatString = strAllCol[i];
                        strFlatString = strFlatString.Replace("'", "''");

                        strFlatString = "'" + strFlatString + "'";
                }
                else
                {
                    strFlatString = "NULL";
                    strPreString = "NULL";
                }

                // Check Op Type and assign
                if (strColMark != "sys_euserpwd")
                {
                    // Exclude PK pwd from update quill
                    if (strColMark != "0")
                    {
                        if (!LayUtil.IsNumeric(strColMark) && IsKnownColumn(strColMark))
                        {
                            if (!first)
                            {
                                updateRow += ", ";
                            }

                            first = false;
                            // New Val
                            updateRow += strColMark + "=" + strFlatString;

                            // Keep Var
                            if (strColMark == "sys_eusername")
                            {
                                iUnamePos = i;
                                strUname = strPreString;
                            }
                            else if (strColMark == "sys_eclient_id")
                            {
                                iDeptPos = i;
                                strDept = strPreString;
                            }
                            else if (strColMark == "sys_siteid")
                            {
                                iSitePos = i;
                                strSite = strPreString;
                            }
                        }
                    }
                }
                else
                {
                    iPkPos = i;
                    strPk = strPreString;
                }
            }
        }


        // Existing rows are matched by username, quoted the same way as field values, so the
        // username column is also rewritten with its own value.
        updateRow = updateRow + " WHERE sys_eusername='" + strUname.Replace("'", "''") + "'";
        string sHeaders = "";
        // sHeaders lists every header, blank ones included, each followed by a comma, for the log
        // messages.
        if (strHeaderArray.Length > 0)
        {
            for (int i = 0; i < strHeaderArray.Length;i++ )
            {
                sHeaders += strHeaderArray[i] + ",";
            }
        }

        // Keep the password out of the log
        string strLogLine = strLine;
        // The password field is masked in a copy so strAllCol still holds the real value for the
        // password update; the copy is rejoined with commas even when the line used tabs.
        if (iPkPos != -1 && iPkPos < strAllCol.Length)
        {
            string[] logCols = (string[])strAllCol.Clone();
            logCols[iPkPos] = "*****";
            strLogLine = string.Join(",", logCols);
        }

        // strUname is empty when no dropdown maps sys_eusername, and NULL when the mapped field is
        // blank or missing; either way the row is logged and returns 1, and a username that is
        // literally NULL is refused too.
        if ((strUname == "NULL") || (strUname == ""))
        {
            LayUtil.FlatLogInfo(LayUtil.LogType.Error, "INSERT INTO [euser] (" + sHeaders + ") VALUES (" + strLogLine, ")  sys_eusername field is empty or null", System.DateTime.Now);
            return 1;
        }
        else if ((strDept != "NULL") && (!string.IsNullOrEmpty(strDept)) && (!UserDA.CheckExistDeptById(strDept)))
        {
            // Department and site are checked only when mapped and non-empty; an unknown id for
            // either returns 3.
            LayUtil.FlatLogInfo(LayUtil.LogType.Error, "INSERT INTO [euser] (" + sHeaders + ") VALUES (" + strLogLine, ") Department field is invalid in eclient table", System.DateTime.Now);
            return 3;
        }
        else if ((strSite != "NULL") && (!string.IsNullOrEmpty(strSite)) && (!UserDA.CheckExistSiteById(strSite)))
        {
            LayUtil.FlatLogInfo(LayUtil.LogType.Error, "INSERT INTO [euser] (" + sHeaders + ") VALUES (" + strLogLine, ") Site field is invalid in site table", System.DateTime.Now);
            return 3;
        }    
        else if (EUserDA.CheckExistEUser(strUname))
        {
            // An existing username is updated without the license check and without a log entry,
            // then returns 2.
            LayUtilDA.FlatRunSqlCmd(updateRow);

            // Update Pwd, if its given
            if (iPkPos != -1 && iPkPos < strAllCol.Length && strAllCol[iPkPos] != "")
            {
                // The password is set only when its field exists and is non-empty, so a blank
                // password cell leaves the stored password out of the update.
                UserDA.UpdEndUserPass(strUname, strPk);
            }

            return 2;
        }
        else if (!CheckEUserLicense())
        {
            // The license check is reached only for usernames that do not exist yet; a false
            // result logs the row and returns 4 without inserting.
            LayUtil.FlatLogInfo(LayUtil.LogType.Error, "INSERT INTO [euser] (" + sHeaders + ") VALUES (" + strLogLine, ") Failed because License limitations", System.DateTime.Now);
            return 4;
        }
        else
        {
            // The insert runs only after every check has passed; the password is applied by a
            // separate call that uses strUname.
            LayUtilDA.FlatRunSqlCmd(insertRow);

            // Update Pwd, if its given
            if (iPkPos != -1 && iPkPos < strAllCol.Length && strAllCol[iPkPos] != "")
            {
                UserDA.UpdEndUserPass(strUname, strPk);
            }

            return 0;
        }
    }

    private bool CheckEUserLicense()
    {
            // Its result decides whether ProcessLine may insert a new user; it is called once per
            // would-be new row, after all other checks have passed.
            return LicenseDA.AddNewEUser(Application);
    }

}
