/*
 * Lists the log files that an import for one directory connection has written to the export
 * folder, and lets an administrator delete them. Every request first checks for an admin login.
 * The first load reads the connection id and name from the query string into ViewState. Every
 * request then scans the folder again and rebinds the grid. The delete handler removes one file
 * and rescans, so the grid always mirrors what is on disk.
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
using System.Data.SqlClient;
using System.IO;
using Infragistics.Web.UI.GridControls;

public class Admin_UtlImportADEUserVWLog : System.Web.UI.Page
{
    /// <summary>
    /// Holds the table built by the latest scan. It is rebuilt on every request rather than kept
    /// between postbacks.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // Query-string values go into ViewState only on the first load, so later postbacks
            // keep using the id the page was opened with.
            InitMyCtrl();
        }

        // Runs on postbacks too, because the grid is bound from a fresh folder scan rather than
        // restored state.
        UpdateList();
    }
    private void InitMyCtrl()
    {
        this.ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        this.ViewState["sys_ldap_name"] = LayUtil.GetQueryString(Request, "sys_ldap_name");

        string sLdapID = this.ViewState["sys_ldap_id"].ToString();

        // The id becomes part of a file-name prefix, so anything that is not a number ends the
        // response with no content.
        if (!LayUtil.IsNumeric(sLdapID))
        {
            Response.End();
            return;
        }

        // The display name comes from the query string, so it is HTML-encoded before it goes into
        // the title.
        lbTTL.Text = "Import " + Application["appenduserterm"] +": Logs for " + HttpUtility.HtmlEncode(Convert.ToString(this.ViewState["sys_ldap_name"]));
    }
    private void UpdateList()
    {
        dg.ClearDataSource();

        ds = PrepareData();
        // The grid stays cleared when no table was produced.
        if (ds == null || ds.Tables.Count <= 0) return;

        dg.DataSource = ds;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Builds a one-table DataSet named FileList with read-only string columns FileName and
    /// CreationTime, holding one row per matching file.
    /// </summary>
    private DataSet PrepareData()
    {
        DataSet oDS = new DataSet();

        //-----Add columns to logtable for insert and update
        DataTable t0 = new DataTable("FileList");

        DataColumn col = new DataColumn();
        col.DataType = System.Type.GetType("System.String");
        col.ColumnName = "FileName";
        col.AutoIncrement = false;
        col.Caption = "FileName";
        col.ReadOnly = true;
        col.Unique = false;
        t0.Columns.Add(col);

        col = new DataColumn();
        col.DataType = System.Type.GetType("System.String");
        col.ColumnName = "CreationTime";
        col.AutoIncrement = false;
        col.Caption = "CreationTime";
        col.ReadOnly = true;
        col.Unique = false;
        t0.Columns.Add(col);

        oDS.Tables.Add(t0);

        DataRow r;

        string strSearch = (string)this.ViewState["sys_ldap_id"];
        string condition = "AD_EUser" + strSearch;
        DirectoryInfo d = new DirectoryInfo(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder));
        FileInfo f;
        foreach (FileInfo file in d.GetFiles())
        {
            f = file;
            // A name must start with the prefix and also have the exact length of prefix plus a
            // tick-count string plus ".txt". For id 3 the prefix is "AD_EUser3" (9 chars), so with
            // an 18-digit tick count the name must be 31 chars long. That rejects files for id 31,
            // whose names share the prefix but are one character longer.
            if (f.Name.StartsWith(condition) && f.Name.Length == condition.Length + DateTime.Now.Ticks.ToString().Length + ".txt".Length)
            {
                r = t0.NewRow();
                r["FileName"] = f.Name;
                r["CreationTime"] = f.CreationTime.ToString();
                t0.Rows.Add(r);
            }
        }

        return oDS;
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton imgBtn = (ImageButton)sender;
        // CommandArgument carries the file name, which is appended directly to the mapped export
        // folder path.
        string commandArgs = imgBtn.CommandArgument;

        //----Delete file
        string path = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
        System.IO.File.Delete(path + commandArgs);

        //----Re-draw grid
        UpdateList();
    }

    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

}
