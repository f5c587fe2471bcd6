// The logs of an external-database import (UtlImportExternalDBVWLog.aspx), which the first commit lacks: the
// import page links each database to it with sys_db_id= and sys_name=. The import writes its log as
// AD_EUser<id><ticks>.txt in the export folder; the page lists them newest first, each linking to its text
// (file=), and deletes the one chosen, as the flat-file import's log page does.
using System;
using System.Data;
using System.IO;
using System.Web;

public partial class UtlImportExternalDBVWLog : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            ViewState["sys_db_id"] = LayUtil.GetQueryString(Request, "sys_db_id");
            ViewState["sys_name"] = LayUtil.GetQueryString(Request, "sys_name");
            if (!LayUtil.IsNumeric(ViewState["sys_db_id"].ToString()))
            {
                Response.End();
                return;
            }
            lbTTL.Text = "Import '" + HttpUtility.HtmlEncode(ViewState["sys_name"].ToString()) + "' Logs";
            string strFile = LayUtil.GetQueryString(Request, "file");
            if (IsLog(strFile))
                lbLog.Text = "<pre>" + HttpUtility.HtmlEncode(File.ReadAllText(Folder() + strFile)) + "</pre>";
        }
        UpdateList();
        LayUtil.SetFont(form1, Application);
    }

    private static string Folder()
    {
        return System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
    }

    private bool IsLog(string strFile)
    {
        // The prefix is followed by one tick count, so the logs of id 12 are not those of id 1.
        string strPrefix = "AD_EUser" + ViewState["sys_db_id"];
        return strFile != "" && Path.GetFileName(strFile) == strFile && strFile.StartsWith(strPrefix) && strFile.Length == strPrefix.Length + DateTime.Now.Ticks.ToString().Length + ".txt".Length && File.Exists(Folder() + strFile);
    }

    private void UpdateList()
    {
        DataTable tb = new DataTable();
        tb.Columns.Add("FileName");
        tb.Columns.Add("CreationTime");
        FileInfo[] files = new DirectoryInfo(Folder()).GetFiles("AD_EUser" + ViewState["sys_db_id"] + "*.txt");
        files = Array.FindAll(files, fi => IsLog(fi.Name));
        Array.Sort(files, (a, b) => b.CreationTime.CompareTo(a.CreationTime));
        ddFile.Items.Clear();
        foreach (FileInfo fi in files)
        {
            tb.Rows.Add(fi.Name, fi.CreationTime.ToString());
            ddFile.Items.Add(fi.Name);
        }
        DataSet ds = new DataSet();
        ds.Tables.Add(tb);
        phList.Controls.Clear();
        RowList.Add(phList, "tblLog", ds, new string[] { "File", "Created" }, "FileName",
            "UtlImportExternalDBVWLog.aspx?sys_db_id=" + ViewState["sys_db_id"] + "&sys_name=" + HttpUtility.UrlEncode(ViewState["sys_name"].ToString()) + "&file=",
            new string[] { "CreationTime" }, null);
        btnDel.Visible = files.Length > 0;
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        if (IsLog(ddFile.SelectedValue))
            File.Delete(Folder() + ddFile.SelectedValue);
        lbLog.Text = "";
        UpdateList();
    }
}
