/*
 * Serves a stored attachment as a download after a login check. The query string gives a file name
 * and record ids, and the first non-empty id, in request, problem, solution, change order, picks
 * the base attachment folder. MapRecordFolder resolves that record's subfolder or returns null. A
 * name containing flat_log with no id is read from LogFiles instead. Only the file-name part of fn
 * is joined to the folder, and the file is sent as an octet-stream attachment.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebChart;
using System.Data.OleDb;

public partial class GetAttachment : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
		LayUtil.CheckLogin(Session, Response);

        string fn = Server.UrlDecode(LayUtil.GetQueryString(Request, "fn"));
        string sys_request_id = LayUtil.GetQueryString(Request, "sys_request_id");
        string sys_problem_id = LayUtil.GetQueryString(Request, "sys_problem_id");
        string sys_change_id = LayUtil.GetQueryString(Request, "sys_change_id");
        string sys_solution_id = LayUtil.GetQueryString(Request, "sys_solution_id");

        string fname = "";
        string filePath = "";
        // A missing file name or missing ids end the response empty unless the name contains
        // flat_log, so an empty fn always ends here.
        if (fn == "" || (sys_request_id == "" && sys_problem_id == "" && sys_change_id == "" && sys_solution_id == ""))
        {
            if (!fn.Contains("flat_log")) { Response.End(); return; }
        }

        string folderName;
        if (sys_request_id != "")
        {
            folderName = MapRecordFolder(DataCommon.AttachFolder, sys_request_id);
        }
        else if (sys_problem_id != "")
        {
            folderName = MapRecordFolder(DataCommon.ProblemAttachFolder, sys_problem_id);
        }
        else if (sys_solution_id != "")
        {
            folderName = MapRecordFolder(DataCommon.SolutionAttachFolder, sys_solution_id);
        }
        else
        {
            if (fn.Contains("flat_log"))
            {
                folderName = System.Web.Hosting.HostingEnvironment.MapPath("~/LogFiles/");
            }
            else
            {
                folderName = MapRecordFolder(DataCommon.ChangeAttachFolder, sys_change_id);
            }
        }
        // Null means the record folder resolved outside its base folder.
        if (folderName == null) { Response.End(); return; }
        // GetFileName keeps only the last segment, so fn "a/b.txt" reads b.txt from the record
        // folder.
        filePath = folderName + Path.GetFileName(fn);
        fname = fn;
        Response.Clear();
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + fname + "\"");
        Response.Flush();
        Response.WriteFile(filePath);
        Response.End();

    }

    private static string MapRecordFolder(string baseVirtual, string id)
    {
        string baseFolder = Path.GetFullPath(System.Web.Hosting.HostingEnvironment.MapPath(baseVirtual));
        // For id 7 this maps baseVirtual + "7/", one subfolder per record.
        string folder = System.Web.Hosting.HostingEnvironment.MapPath(baseVirtual + id + "/");
        string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        // The trailing separator stops a sibling such as C:\attach2 from passing as inside base
        // C:\attach.
        baseFolder = baseFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (!fullFolder.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        return folder;
    }

}
