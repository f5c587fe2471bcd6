/*
 * Builds a page that lets an administrator map the columns of an uploaded import file to columns
 * of the euser table, then imports each data row as a new or updated end user. Page_Init reads the
 * file's header line and the euser column list, and adds one row per header with a label and a
 * drop-down named "dd" plus the header text. On save, UpdEUserDB reads the file and hands each
 * data line to ProcessLine, which finds those same drop-downs by ID to build an INSERT and an
 * UPDATE statement. ProcessLine then validates the row and returns a result code that UpdEUserDB
 * tallies into the summary dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Web.Security;
using Infragistics.Web.UI.ListControls;


public partial class Admin_UtlImportEUserMapping : System.Web.UI.Page
{
    #region Property
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return this.Context.Profile as System.Web.Profile.DefaultProfile; }
    }
	
    protected ASP.global_asax ApplicationInstance
    { 
        get { return this.Context.ApplicationInstance as ASP.global_asax; }
    }
	
	#endregion

    /// <summary>
    /// Header names from the first line of the import file, in file order; position i matches field
    /// i of each data line, empty names included.
    /// </summary>
    public String[] strHeaderArray;
    /// <summary>
    /// Column list of the euser table, read from the ColName column of its first table; it fills
    /// each drop-down and backs IsMappableColumn.
    /// </summary>
    public DataSet dsField;

    #region Page events
    /// <summary>
    /// Runs on every request, postbacks included, so the dynamic drop-downs exist again before
    /// posted values are applied and before imgSave_Click reads them. ViewState is not yet restored
    /// during Init, so on a postback the file name is read from the query string again.
    /// </summary>
    private void Page_Init()
    {
        // Retrieve the file import

        if (this.ViewState["FileName"] == null)
            this.ViewState["FileName"] = LayUtil.GetQueryString(Request, "filename");

        PrepareData();

        // Header part of CSV File
        HtmlTable table = new HtmlTable();

        // Empty header names get no row, but they still hold their index in strHeaderArray, so
        // data fields stay aligned with their headers.
        foreach (String s in strHeaderArray)
        {
            if (s != "")
                AddHeaderRow(s, table);
        }

        phMapping.Controls.Add(table);

    }

    protected void Page_Load(object sender, System.EventArgs e)
    {       
        LayUtil.CheckLoginAdmin(Session, Response);
        
        // Setting the title and hiding the dialog only on the first request leaves the result
        // dialog shown by a save unchanged.
        if (!IsPostBack)
        {
            this.InitCtrl();
        }

        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {
        // Page title
        lbTTL.Text = "Import " + Application["appenduserterm"] + ": Map Fields";

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    #endregion

    /// <summary>
    /// Runs GetImportFilePath first for its check alone, so a name that resolves outside the import
    /// folder throws before the header is read.
    /// </summary>
    private void PrepareData()
    {
        // File Header
        this.GetImportFilePath(this.ViewState["FileName"].ToString());
        strHeaderArray = SysUtlDA.GetFileHeader(this.ViewState["FileName"].ToString());

        // EUser table fields
        dsField = DataDesignDA.GetTblCol("euser");

    }

    /// <summary>
    /// The control IDs built here ("lb" and "dd" plus the header text) are the keys ProcessLine
    /// uses with FindControl, so both sides must build them the same way.
    /// </summary>
    private void AddHeaderRow(String strHeaderName, HtmlTable table)
    {
        Label lb = new Label();
        lb.Text = "'" + strHeaderName + "'";       
        lb.ID = "lb" + strHeaderName; 

        Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
        dd.ID = "dd" + strHeaderName;
        dd.Width = new Unit("240px");
        dd.DropDownContainerHeight = new Unit("0px");
        dd.DropDownContainerMaxHeight = new Unit("300px");

        // SetDDOption runs after the sizes above, so its 160px container height replaces the 0px
        // set here.
        SetDDOption(dd);

        HtmlImage img = new HtmlImage();
        img.Src = "Application_Images/24x24/Arrow.png";
        img.Border = 0;                                

        HtmlTableRow row = new HtmlTableRow();
        HtmlTableCell cell = new HtmlTableCell();
        cell.Controls.Add(lb);
        row.Cells.Add(cell);
        cell = new HtmlTableCell();
        cell.Width = "120px";
        cell.Align = "center";
        cell.Controls.Add(img);
        row.Cells.Add(cell);
        cell = new HtmlTableCell();
        cell.Width = "180px";
        cell.Controls.Add(dd);
        row.Cells.Add(cell);
        table.Rows.Add(row);        
    }

    /// <summary>
    /// Lists "(None)" with value "0" first, then one item per euser column whose text and value are
    /// both the column name; "0" is the selection that ProcessLine skips.
    /// </summary>
    private void SetDDOption(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        dd.Items.Clear();

        // default value
        Infragistics.Web.UI.ListControls.DropDownItem ddi = new Infragistics.Web.UI.ListControls.DropDownItem();

        // none
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "0");
        dd.Items.Add(ddi);

        foreach (DataRow dr in dsField.Tables[0].Rows)
        {
            ddi = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
            dd.Items.Add(ddi);
        }

        dd.SelectedValue = "0";


        dd.DropDownContainerHeight = new Unit("160px");
    }

    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Update EUser DB     
        UpdEUserDB();
    }

    /// <summary>
    /// Reads the import file from the import folder, skips its header line and processes each
    /// remaining line in order, so a row's result can depend on rows imported before it. Every line
    /// counts toward the total, blank ones included, and a code outside 0 to 4 is counted in no
    /// category.
    /// </summary>
    private void UpdEUserDB()
    {
        // Imported row counters
        int nTotalRows = 0;
        int nDup = 0;
        int nInvalidFK = 0;
        int nNotImportLicense = 0;
        int nValid = 0;
        int nNullPK = 0;
        String strFileName;

        strFileName = this.ViewState["FileName"].ToString();
        FileInfo fi = new FileInfo(this.GetImportFilePath(strFileName));        

        using (FileStream tfs = fi.OpenRead())
        {
            StreamReader tr = new StreamReader(tfs);

            // skip first line
            tr.ReadLine();
            while (!tr.EndOfStream)
            {
                nTotalRows++;
                String strLine = tr.ReadLine();
                

                int nResult = this.ProcessLine(strLine);
                switch (nResult)
                {
                    case 0:
                        nValid++;
                        break;

                    case 1:
                        nNullPK++;
                        break;

                    case 2:
                        nDup++;
                        break;

                    case 3:
                        nInvalidFK++;
                        break;

                    case 4:
                        nNotImportLicense++;
                        break;

                    default:
                        break;
                }
            }
        }

        // Code 2 is counted as "updated" because ProcessLine runs the UPDATE for usernames that
        // already exist.
        this.lbTotal.Text = nTotalRows.ToString() + " Rows Processed";
        this.lbNullPK.Text = nNullPK.ToString() + " rows omitted because they have a blank Username";
        this.lbInvalidPK.Text = nDup.ToString() + " rows updated as Username is already Present";
        this.lbInvalidFK.Text = nInvalidFK.ToString() + " rows omitted because because of invalid Foreign Key (sys_eclient or sys_siteid)";
        this.lbLicense.Text = nNotImportLicense.ToString() + " rows omitted because because of License limitations";
        this.lbValid.Text = nValid.ToString() + " rows imported sucessfully";

        // The log link appears only when rows were omitted; updated rows write nothing to the flat
        // log. Day and month are not zero-padded, so day 5 of month 3 gives
        // "flat_log_5_3_<year>.txt".
        if ((nNullPK > 0) || (nInvalidFK > 0) || (nNotImportLicense > 0))
        {
            lbldetails.Visible = true;
            hl.Visible = true;
            hl.ForeColor = System.Drawing.ColorTranslator.FromHtml("#0000CC");
            lbldetails.Text = "See Flat Log File: for more details";
            DateTime dt = DateTime.Now;
            String strLogFile = "flat_log_" + dt.Day.ToString() + "_" + dt.Month.ToString() + "_" + dt.Year.ToString() + ".txt";
            hl.NavigateUrl = "~/GetAttachment.aspx?fn=" + Server.UrlEncode(strLogFile);
        }


        // Show Log popup
        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Builds an INSERT and an UPDATE for one line in two passes that apply the same rules, then
    /// runs the checks in a fixed order. A blank username returns 1, an unknown department or site
    /// returns 3, an existing username is updated and returns 2, a failed license check returns 4,
    /// and anything else is inserted and returns 0. The department and site checks come before the
    /// existing-user check, so an existing user with an invalid department or site is not updated.
    /// </summary>
    private int ProcessLine(string strLine)
    {
        // Parse and process a line of CSV file
        // return result codes:          
        // 0=success
        // 1=Null PK
        // 2=Invalid PK
        // 3=Invalid FK
        // 4=Failed License
        int index = -1;

        String strLCPack = "";
        String strPK = "";

        string strInsert = "INSERT INTO [euser](";
        string strValue = "";
        string strUpdate = "UPDATE euser SET ";

        string strDeptValue = "";
        string strSiteValue = "";

        // Fields are split on every tab or comma, with no quote handling, so a value that contains
        // a comma shifts every later field off its header.
        String[] strValues = strLine.Split('\t', ',');

        // INSERT INTO euser (col1,col2,...) VALUES (val1,val2)
        //--------------
        bool bFirst = true;
        for (int i = 0; i < strHeaderArray.Length; i++)
        {

            String strHeaderName = strHeaderArray[i];
            if (strHeaderName != "")
            {
                Infragistics.Web.UI.ListControls.WebDropDown dd = phMapping.FindControl("dd" + strHeaderName) as Infragistics.Web.UI.ListControls.WebDropDown;
                // The selected value is the posted choice for that header: a column name, or "0"
                // for "(None)".
                String strColName = dd.SelectedValue;

                String strColValue;   // value for insert
                String strColValue2;  // value for update

                // do not process id if it is 0
                if (strColName != "0")
                {
                    // process actual value
                    if (i < strValues.Length && strValues[i] != "")
                    {
                        strColValue = strValues[i];
                        strColValue2 = strValues[i];
                        strColValue = strColValue.Replace("'", "''");
                        strColValue = "'" + strColValue + "'";
                    }
                    else
                    {
                        strColValue = "NULL";
                        strColValue2 = "NULL";
                    }                 
                    // The password column is never written by the INSERT or UPDATE; its raw value
                    // is kept and stored through UserDA.UpdEndUserPass after the row is written.
                    if (strColName != "sys_euserpwd")
                    {
                        // add field name
                        if (strColName != "0" && !LayUtil.IsNumeric(strColName) && IsMappableColumn(strColName))
                        {
                            if (!bFirst)
                            {
                                strInsert += ", ";
                                strValue += ", ";
                            }
                            bFirst = false;

                            strInsert += strColName;

                            // add for Insert
                            strValue += strColValue;

                            // The raw username, department and site values are kept for the checks
                            // below; a blank username leaves strPK as "NULL".
                            if (strColName == "sys_eusername")
                                strPK = strColValue2;
                            else if (strColName == "sys_eclient_id")
                                strDeptValue = strColValue2;
                            else if (strColName == "sys_siteid")
                                strSiteValue = strColValue2;

                        }
                    }
                    else
                    {
                        // store the value for insert/update
                        index = i;
                        strLCPack = strColValue2;
                    }
                }
            }             
        }
        
        strInsert += ") VALUES (";
        strValue += ")";

        // With headers "u" and "n" mapped to sys_eusername and lastname and the line "ab,c'd", the
        // statement becomes INSERT INTO [euser](sys_eusername, lastname) VALUES ('ab', 'c''d').
        strInsert += strValue;

        //--------------

        // UPDATE euser SET col1=val1, col2=val2 ... WHERE sys_eusername='abc'
        bFirst = true;
        // This second pass repeats the mapping rules of the first, producing col=value pairs for
        // an UPDATE instead, and sets strPK, strDeptValue and strSiteValue again to the same
        // values.
        for (int i = 0; i < strHeaderArray.Length; i++)
        {

            String strHeaderName = strHeaderArray[i];
            if (strHeaderName != "")
            {
                Infragistics.Web.UI.ListControls.WebDropDown dd = phMapping.FindControl("dd" + strHeaderName) as Infragistics.Web.UI.ListControls.WebDropDown;
                String strColName = dd.SelectedValue;
                String strColValue;   // value for insert
                String strColValue2;  // value for update
                // do not process id if it is 0
                if (strColName != "0")
                {
                    // process actual value
                    if (i < strValues.Length && strValues[i] != "")
                    {
                        strColValue = strValues[i];
                        strColValue2 = strValues[i];
                        strColValue = strColValue.Replace("'", "''");
                        strColValue = "'" + strColValue + "'";
                    }
                    else
                    {
                        strColValue = "NULL";
                        strColValue2 = "NULL";
                    }                    
                    if (strColName != "sys_euserpwd")
                    {
                        // add field names
                        if (strColName != "0" && !LayUtil.IsNumeric(strColName) && IsMappableColumn(strColName))
                        {
                            if (!bFirst)
                                strUpdate += ", ";
                            bFirst = false;

                            strUpdate += strColName + "=" + strColValue;


                            if (strColName == "sys_eusername")
                                strPK = strColValue2;
                            else if (strColName == "sys_eclient_id")
                                strDeptValue = strColValue2;
                            else if (strColName == "sys_siteid")
                                strSiteValue = strColValue2;
                        }
                    }
                    else
                    {
                        // store the value for insert/update
                        index = i;
                        strLCPack = strColValue2;
                    }
                }
            }                   
           
        }

        // The row is matched on the raw username with apostrophes doubled, so the username column
        // is also rewritten to its own value in the SET list.
        strUpdate += " WHERE sys_eusername='" + strPK.Replace("'", "''") + "'";


        // Header names joined with a trailing comma after each, such as "u,n,", used only in the
        // log text.
        String strHeaderAll = "";
        if (strHeaderArray.Length > 0)
        {
            for (int i = 0; i < strHeaderArray.Length; i++)
            {
                strHeaderAll += strHeaderArray[i] + ",";
            }
        }

        // The log copy of the line has the password text replaced by asterisks before it is
        // written to the flat log.
        String strLogLine = MaskPassword(strLine, strValues, index);

        // validation: user name is null
        if (strPK == "NULL" || strPK == "")
        {
            LayUtil.FlatLogInfo(LayUtil.LogType.Import, "INSERT INTO [euser] (" + strHeaderAll + ") VALUES (" + strLogLine, ")  sys_eusername field is empty or null", DateTime.Now);
            return 1;
        }
        else if (strDeptValue != "NULL" && !String.IsNullOrEmpty(strDeptValue) && !UserDA.CheckExistDeptById(strDeptValue))
        {
            LayUtil.FlatLogInfo(LayUtil.LogType.Import, "INSERT INTO [euser] (" + strHeaderAll + ") VALUES (" + strLogLine, ") Department field is invalid in eclient table", DateTime.Now);
            return 3;
        }
        else if (strSiteValue != "NULL" && !String.IsNullOrEmpty(strSiteValue) && !UserDA.CheckExistSiteById(strSiteValue))
        {
            LayUtil.FlatLogInfo(LayUtil.LogType.Import, "INSERT INTO [euser] (" + strHeaderAll + ") VALUES (" + strLogLine, ") Site field is invalid in site table", DateTime.Now);
            return 3;
        }
        // validation: user name is valid
        else if (EUserDA.CheckExistEUser(strPK))
        {
            LayUtilDA.FlatRunSqlCmd(strUpdate);

            // Update password if on the end user packet is presented
            if (index != -1 && index < strValues.Length && strValues[index] != "")
                UserDA.UpdEndUserPass(strPK, strLCPack);

            return 2;
        }
        // License check
        else if (!CheckEUserLicense())
        {
            LayUtil.FlatLogInfo(LayUtil.LogType.Import, "INSERT INTO [euser] (" + strHeaderAll + ") VALUES (" + strLogLine, ") Failed because License limitations", DateTime.Now);
            return 4;
        }
        else
        {
            // insert into table
            LayUtilDA.FlatRunSqlCmd(strInsert);

            // Update password if on the end user packet is presented
            if (index != -1 && index < strValues.Length && strValues[index] != "")
                UserDA.UpdEndUserPass(strPK, strLCPack);

            return 0;
        }
    }

    /// <summary>
    /// Resolves the file name against the mapped import folder and throws
    /// UnauthorizedAccessException when the full path does not start with the base directory.
    /// Appending "_" and taking the directory name yields the import folder itself when the mapped
    /// path ends with a separator. A name such as "..\x.csv" resolves above that folder and is
    /// rejected.
    /// </summary>
    private string GetImportFilePath(string strFileName)
    {
        String strPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ImportFolder);
        string strBase = Path.GetDirectoryName(Path.GetFullPath(strPath + "_"));
        if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            strBase += Path.DirectorySeparatorChar;
        string strFull = Path.GetFullPath(strPath + strFileName);
        if (!strFull.StartsWith(strBase, StringComparison.OrdinalIgnoreCase))
            throw new UnauthorizedAccessException("Invalid import file name.");
        return strFull;
    }

    /// <summary>
    /// Linear search of the euser column list with an exact, case-sensitive match; it returns false
    /// when the list is empty.
    /// </summary>
    private bool IsMappableColumn(string strColName)
    {
        foreach (DataRow dr in dsField.Tables[0].Rows)
        {
            if (dr["ColName"].ToString() == strColName)
                return true;
        }
        return false;
    }

    /// <summary>
    /// String.Replace swaps every occurrence of the password text in the line, not just the
    /// password field.
    /// </summary>
    private string MaskPassword(string strLine, string[] strValues, int index)
    {
        if (index != -1 && index < strValues.Length && strValues[index] != "")
            return strLine.Replace(strValues[index], "******");
        return strLine;
    }

    private bool CheckEUserLicense()
    {
        return LicenseDA.AddNewEUser(Application);
    }
}
