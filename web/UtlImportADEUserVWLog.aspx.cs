/*
 * Lists the import log text files for one directory source from the export folder in a grid, and
 * deletes a listed file when its button is clicked. Page_Load checks for an admin login. On first
 * load InitMyCtrl stores the query-string id and name in ViewState and sets the title. Every
 * request then calls UpdateList, which has PrepareData scan the folder into a one-table DataSet
 * and binds it to dg. PrepareData reads ViewState["sys_ldap_id"], so InitMyCtrl must have run on
 * the first request; btnDel_Click deletes the named file and rebinds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Telerik.Web.UI;


public class Admin_UtlImportADEUserVWLog : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected DefaultProfile Profile
    {
        get { return (Context.Profile as DefaultProfile); }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before any folder access.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, so the grid is rebuilt from the folder contents each time rather
        // than restored from earlier state.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // Kept in ViewState because InitMyCtrl runs only on the first load, while PrepareData
        // needs the id on every postback.
        ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        ViewState["sys_ldap_name"] = LayUtil.GetQueryString(Request, "sys_ldap_name");

        // Parameter check
        string sys_ldap_id = ViewState["sys_ldap_id"].ToString();
        // A non-numeric id ends the response here, so the file prefix built later holds only
        // digits after "AD_EUser".
        if (!LayUtil.IsNumeric(sys_ldap_id))
        {
            Response.End();
            return;
        }

        // Build page title
        lbTTL.Text = "Import " + Application["appenduserterm"] + ": Logs for " + HttpUtility.HtmlEncode(Convert.ToString(ViewState["sys_ldap_name"]));
    }

    public DataSet ds;
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = PrepareData();
        if (ds == null || ds.Tables.Count <= 0) { return; }

        // Bind list
        dg.DataSource = ds;
        dg.DataBind();

        // Set fonts
        LayUtil.SetFont(form1, Application);
    }

    private DataSet PrepareData()
    {
        // Table 1: File List
        DataSet dsFL = new DataSet();

        DataTable tableFL = new DataTable("FileList");

        DataColumn column;

        // Column 1 FileName
        column = new DataColumn();
        // Both columns are strings, so CreationTime holds the already formatted date text.
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "FileName";
        column.AutoIncrement = false;
        column.Caption = "FileName";
        column.ReadOnly = true;
        column.Unique = false;
        tableFL.Columns.Add(column);

        // Column 2 CreationTime
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "CreationTime";
        column.AutoIncrement = false;
        column.Caption = "CreationTime";
        column.ReadOnly = true;
        column.Unique = false;
        tableFL.Columns.Add(column);

        dsFL.Tables.Add(tableFL);

        // Get list of content in "export" folder, and select right ones

        DataRow row;
        string sys_ldap_id = ViewState["sys_ldap_id"].ToString();
        // Only files named this prefix, one tick count and ".txt" (as the imports name their logs)
        // are listed, so the logs of id 12 are not listed for id 1; for id 12 the prefix is
        // "AD_EUser12".
        string strStartsWith = "AD_EUser" + sys_ldap_id;
        // GetFiles here lists only the top level of the mapped folder, not its subfolders.
        DirectoryInfo ddir = new DirectoryInfo(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder));
        foreach (var fi in ddir.GetFiles())
        {
            // With today's 18-digit tick count, a log for id 1 must be 9+18+4 = 31 characters
            // long, while "AD_EUser12…txt" is 32, so it is skipped.
            if (fi.Name.StartsWith(strStartsWith) && fi.Name.Length == strStartsWith.Length + DateTime.Now.Ticks.ToString().Length + ".txt".Length)
            {
                row = tableFL.NewRow();

                row["FileName"] = fi.Name;
                row["CreationTime"] = fi.CreationTime.ToString();

                tableFL.Rows.Add(row);
            }
        }

        return dsFL;
    }

    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // In order to get the argument from "sender" we need to cast is into an "ImageButton" object
        ImageButton myImage = (ImageButton)sender;
        // CommandArgument holds a file name, which is appended directly to the mapped folder path
        // with no separator added.
        string strArgument = myImage.CommandArgument;

        string folderRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
        System.IO.File.Delete(folderRoot + strArgument);

        // Rebinding after the delete makes the grid drop the removed file on this same postback.
        UpdateList();
    }
}
