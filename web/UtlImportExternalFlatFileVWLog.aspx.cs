/*
 * Lists the log files for one flat-file import and lets an admin delete them. The import id comes
 * from the query string and is kept in view state. Every request, postbacks included, rebuilds the
 * grid from the export folder, keeping only files whose names start with FlatFile, then the id,
 * then an underscore. Deleting a file removes it from that folder and then rebuilds the list.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Web;
using Infragistics.Web.UI.GridControls;

public partial class UtlImportExternalFlatFileVWLog : System.Web.UI.Page
{
    public System.Data.DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!Page.IsPostBack)
        {
            InitMyCtrl();
        }

        // The list is rebuilt on every request, not only the first, so the grid has data after a
        // postback and shows any deletion.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        ViewState["sys_flatfile_id"] = LayUtil.GetQueryString(Request, "sys_flatfile_id");
        ViewState["sys_name"] = LayUtil.GetQueryString(Request, "sys_name");

        string tmpID = ViewState["sys_flatfile_id"].ToString();
        if (!LayUtil.IsNumeric(tmpID))
        {
            Response.End();
            return;
        }

        lbTTL.Text = "Import '" + HttpUtility.HtmlEncode(Convert.ToString(ViewState["sys_name"])) + "' Logs";
    }


    private void UpdateList()
    {
        dg.ClearDataSource();

        ds = PrepareData();
        if (ds == null || ds.Tables.Count == 0)
            return;

        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }


    private DataSet PrepareData()
    {
        DataSet MyDataSet = new DataSet();
        DataTable tb = new DataTable("FileList");

        DataColumn column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "FileName";
        column.AutoIncrement = false;
        column.Caption = "FileName";
        column.ReadOnly = true;
        column.Unique = false;
        tb.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "CreationTime";
        column.AutoIncrement = false;
        column.Caption = "CreationTime";
        column.ReadOnly = true;
        column.Unique = false;
        tb.Columns.Add(column);

        MyDataSet.Tables.Add(tb);

        DataRow dr;
        string tmpID = ViewState["sys_flatfile_id"].ToString();
        // For id 12 the prefix is FlatFile12_, which matches FlatFile12_a.log but not
        // FlatFile123_a.log, because the underscore must come right after the id.
        string match = "FlatFile" + tmpID + "_";

        DirectoryInfo di = new DirectoryInfo(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder));
        FileInfo[] files = di.GetFiles();
        foreach (FileInfo fi in files)
        { 
            if (fi.Name.StartsWith(match))
            {
                dr = tb.NewRow();
                dr["FileName"] = fi.Name;
                // The creation time is stored as a string, formatted by the server's current
                // culture.
                dr["CreationTime"] = fi.CreationTime.ToString();
                tb.Rows.Add(dr);
            }
        }

        return MyDataSet;
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton ib = (ImageButton)sender;
        string filename = ib.CommandArgument;
        // Only a bare file name is accepted. A name with any directory part differs from its
        // Path.GetFileName result, so it is ignored and the list is just refreshed.
        if (string.IsNullOrEmpty(filename) || Path.GetFileName(filename) != filename)
        {
            UpdateList();
            return;
        }
        string path = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
        File.Delete(path + filename);
        UpdateList();
    }
}
