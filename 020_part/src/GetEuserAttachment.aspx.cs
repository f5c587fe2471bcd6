/*
 * Sends one end user's attachment as a download after a login check. The file name and owner name
 * come from the query string, and an end user may fetch only files under their own name. The file
 * path is built from the attachment folder, the owner name and the file name. IsUnderFolder then
 * rejects any owner folder or file path that resolves outside its parent folder.
 */
using System;
using System.IO;
using System.Web;

public partial class GetEuserAttachment : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        string this_filename = Server.UrlDecode(LayUtil.GetQueryString(Request, "fn"));
        string sys_username = LayUtil.GetQueryString(Request, "sys_eusername");
        //An end user gets only their own attachments.
        if (Session["Role"].ToString() == "enduser" && sys_username.ToLower() != Session["User"].ToString().ToLower())
        {
            Response.End();
            return;
        }
        string fileSrc = "";
        string fileName = "";
        if (this_filename == "")
        {
            Response.End();
            return;
        }

        string abspath = null;
        if (this_filename != "")
        {
            abspath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + sys_username + "/");
        }
        fileSrc = abspath + this_filename;
        fileName = this_filename;

        string baseDir = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder);
        // Both checks matter: ".." in the owner name could move abspath out of the base folder,
        // and ".." in the file name could move fileSrc out of abspath.
        if (!IsUnderFolder(baseDir, abspath) || !IsUnderFolder(abspath, fileSrc))
        {
            Response.End();
            return;
        }

        Response.Clear();
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);

        Response.Flush();
        Response.WriteFile(fileSrc);

        Response.End();
    }

    private static bool IsUnderFolder(string folder, string path)
    {
        string root = Path.GetFullPath(folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string full = Path.GetFullPath(path);
        if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()) && string.Equals(full + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
}
