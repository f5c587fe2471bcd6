/*
 * Sends a stored attachment or log file to a logged-in user as a download. Page_Load picks a root
 * folder from the first id found in the query string, adds that id as a subfolder and the decoded
 * fn value as the file name, and writes the file only when IsInsideFolder places the id folder
 * under the root and the file under that folder; otherwise it ends the response empty.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class GetAttachment : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        string filename = Server.UrlDecode(LayUtil.GetQueryString(Request, "fn"));
        string request_id = LayUtil.GetQueryString(Request, "sys_request_id");
        string problem_id = LayUtil.GetQueryString(Request, "sys_problem_id");
        string change_id = LayUtil.GetQueryString(Request, "sys_change_id");
        string solution_id = LayUtil.GetQueryString(Request, "sys_solution_id");
        string strFilename = "";
        string strFile = "";
        // A file name is required along with at least one id; the only exception is a name
        // containing flat_log, which may arrive with no id and is then served from the log folder.
        if (filename == "" || (request_id == "" && problem_id == "" && change_id == "" && solution_id == ""))
        {
            if (!filename.Contains("flat_log"))
            {
                Response.End();
                return;
            }
        }
        string strPath;
        string strRoot;
        // The order of these tests decides the folder when several ids are given: a request id
        // wins over all the others, and the change folder is used whenever no earlier branch
        // matches, even if change_id is empty.
        if (request_id != "")
        {
            strRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.AttachFolder);
            strPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.AttachFolder + request_id + "/");
        }
        else if (problem_id != "")
        {
            strRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder);
            strPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder + problem_id + "/");
        }
        else if (solution_id != "")
        {
            strRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SolutionAttachFolder);
            strPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SolutionAttachFolder + solution_id + "/");
        }
        else if (filename.Contains("flat_log"))
        {
            strRoot = System.Web.Hosting.HostingEnvironment.MapPath("~/LogFiles/");
            strPath = strRoot;
        }
        else
        {
            strRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder);
            strPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder + change_id + "/");
        }



        strFile = strPath + filename;
        // Both checks are needed: the first keeps the id from naming a folder outside the root,
        // and the second keeps the file name from leaving that record's folder.
        if (!IsInsideFolder(strPath, strRoot) || !IsInsideFolder(strFile, strPath))
        {
            Response.End();
            return;
        }
        strFilename = filename;
        Response.Clear();
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + strFilename + "\"");
        Response.Flush();
        Response.WriteFile(strFile);
        Response.End();
    }

    private static bool IsInsideFolder(string path, string folder)
    {
        // GetFullPath resolves segments such as '..', so with folder C:\site\Attach\12\ the path
        // C:\site\Attach\12\..\13\a.pdf becomes C:\site\Attach\13\a.pdf and fails the prefix test.
        string full = System.IO.Path.GetFullPath(path);
        // The root is trimmed and given exactly one trailing separator, so the prefix Attach1\
        // never matches a sibling folder such as Attach12, and the comparison ignores case.
        string root = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
            + System.IO.Path.DirectorySeparatorChar;
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
}
