/*
 * Serves one file from an end user's attachment folder as a download. Page_Load reads the file
 * name and the user folder from the query string, and refuses an end user who asks for another
 * user's folder or gives no file name. It then checks with IsUnderFolder that the user folder lies
 * inside the attachment root and the file inside the user folder before writing the file. Any
 * failed check ends the response before a file is written.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security; 
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration; 

public partial class GetEuserAttachment : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        string strFileName;
        string strAssetCode;
        string strRealName = "";
        string strFilePathName = "";

        strFileName = Server.UrlDecode(LayUtil.GetQueryString(Request, "fn"));
        strAssetCode = LayUtil.GetQueryString(Request, "sys_eusername");
        
        //An end user gets only their own attachments.
        if (Session["Role"].ToString() == "enduser" && strAssetCode.ToLower() != Session["User"].ToString().ToLower())
        {
            Response.End();
            return;
        }

        if (strFileName == "")
        {
            Response.End();
        }
        else
        {
            string strAppBootPath = null;
            if (strFileName != "")
            {
                strAppBootPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strAssetCode + "/");
            }
            strFilePathName = strAppBootPath + strFileName;
            strRealName = strFileName;

            string strAttachRoot = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder);
            // Both levels are checked because the user part and the file name each come from the
            // query string and could contain parent-folder steps.
            if (strAppBootPath == null || strAttachRoot == null
                || !IsUnderFolder(strAppBootPath, strAttachRoot)
                || !IsUnderFolder(strFilePathName, strAppBootPath))
            {
                Response.End();
                return;
            }

            Response.Clear();

            Response.ContentType = "application/octet-stream"; 
            Response.AddHeader("Content-Disposition", "attachment; filename=" + strRealName); 
            
            Response.Flush();
            Response.WriteFile(strFilePathName);
            Response.End();
        }        
    }

    /// <summary>
    /// Both paths are resolved to full form, and a trailing separator is added so that a folder
    /// "att" does not match a sibling "attx". The comparison ignores case.
    /// </summary>
    private static bool IsUnderFolder(string strPath, string strFolder)
    {
        string strBase = Path.GetFullPath(strFolder);
        if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            strBase += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(strPath).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
    }

}
