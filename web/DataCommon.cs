/*
 * Builds the application's storage paths from one configured root folder and holds a connection
 * string for the whole process. Each folder property calls GetDataFolder, which reads the
 * DataFolder app setting again on every access, and appends a fixed subfolder name that ends in a
 * slash. Nothing is cached, so a change to the setting shows up on the next access. The connection
 * string is a static field that every caller shares.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class DataCommon
{
    /// <summary>
    /// Shared by all requests in the app domain. It stays empty until the ConnectionString setter
    /// runs, so anything that reads it before then gets an empty string.
    /// </summary>
    private static string strConn = "";
   
    public DataCommon()
    {      
    }
    private static string GetDataFolder()
    {
        AppSettingsReader reader = new AppSettingsReader();
        // AppSettingsReader.GetValue throws InvalidOperationException if the DataFolder key is
        // absent. The value is returned exactly as configured, with no separator added.
        return reader.GetValue("DataFolder", String.Empty.GetType()).ToString();
    }
    public static string DataFolder
    {
        get { return GetDataFolder(); }
    }
    public static string ConnectionString
    {
        get
        {
            return strConn;
        }
        set
        {
            strConn = value;
        }
    }
    public static string MailInFolder
    {
        get { return GetMailInFolder(); }
    }
    private static string GetMailInFolder()
    {
        // Plain concatenation adds no separator, so DataFolder must end with one. For example,
        // "D:/Data/" gives "D:/Data/MailIn/", but "D:/Data" gives "D:/DataMailIn/". The same holds
        // for every folder below.
        return DataFolder + "MailIn/";
    }
    public static string MailInLineImageFolder
    {
        get { return GetMailInlineImageFolder(); }
    }
    private static string GetMailInlineImageFolder()
    {
        return DataFolder + "MailInlineImage/"; 
    }
    public static string AttachFolder
    {
        get { return GetAttachFolder(); }
    }
    private static string GetAttachFolder()
    {
        return DataFolder + "RequestAttach/"; 
    }
    public static string EndUserAttachfolder
    {
        get { return GetEndUserAttachFolder(); }
    }
    private static string GetEndUserAttachFolder()
    {
        return DataFolder + "EnduserAttach/"; 
    }
    public static string SiteAttachfolder
    {
        get { return GetSiteAttachFolder(); }
    }
    private static string GetSiteAttachFolder()
    {
        return DataFolder + "SiteAttach/"; 
    }
    public static string ReportFolder
    {
        get { return GetReportFolder(); }
    }
    private static string GetReportFolder()
    {
        return DataFolder + "Reports/"; 
    }
    public static string ProblemAttachFolder
    {
        get { return GetProblemAttachFolder(); }
    }
    private static string GetProblemAttachFolder()
    {
        return DataFolder + "ProblemAttach/"; 
    }
    public static string ChangeAttachFolder
    {
        get { return GetChangeAttachFolder(); }
    }
    private static string GetChangeAttachFolder()
    {
        return DataFolder + "ChangeAttach/";
    }
    public static string ImportFolder
    {
        get { return GetImportFolder(); }
    }
    private static string GetImportFolder()
    {
        return DataFolder + "Import/"; 
    }
    public static string ExportFolder
    {
        get { return GetExportFolder(); }
    }
    private static string GetExportFolder()
    {
        return DataFolder + "Export/";  
    }
    public static string SolutionAttachFolder
    {
        get { return GetSolutionAttachFolder(); }
    }
    private static string GetSolutionAttachFolder()
    {
        // Like the other folders, the result ends in a slash, so callers can append a file name
        // directly.
        return DataFolder + "SolutionAttach/";
    }


}
