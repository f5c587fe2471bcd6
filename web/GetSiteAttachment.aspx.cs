/*
 * Sends a file from a site's attachment folder as a download to a logged-in user. The fn query
 * value is URL-decoded and appended to the folder mapped from SiteAttachfolder plus sys_siteid.
 * Both that folder and the file path must resolve inside their parent folders, otherwise the
 * response ends without sending a file. A blank fn ends the response at once.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class GetSiteAttachment :  System.Web.UI.Page  
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        string fullname = Server.UrlDecode(LayUtil.GetQueryString(Request, "fn"));
        string id = LayUtil.GetQueryString(Request, "sys_siteid");

        string filename = "";
        string fullfilename = "";

        if (fullname == "")
        {
            Response.End();
            return;
        }

        string physicalpath = null;

        if (fullname != "")
        {
            physicalpath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SiteAttachfolder + id + "/");
        }

        string attachroot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SiteAttachfolder);

        fullfilename = physicalpath + fullname;
        filename = fullname;

        if (!IsInsideFolder(physicalpath, attachroot) || !IsInsideFolder(fullfilename, physicalpath))
        {
            Response.End();
            return;
        }

        Response.Clear();
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + filename);
        Response.Flush();
        Response.WriteFile(fullfilename);
        Response.End();
    }

    private static bool IsInsideFolder(string path, string folder)
    {
        // The appended separator stops a sibling such as C:\att2 from matching the root C:\att.
        // GetFullPath also collapses ".." segments, so C:\att\5\..\..\x becomes C:\x and fails the
        // check.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
}
