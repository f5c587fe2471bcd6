/*
 * Builds file-system paths for the application's data folders from the DataFolder setting in the
 * application configuration, and holds one shared connection string. Each folder property reads
 * the setting again on every access. It then adds a backslash, a fixed subfolder name and a
 * trailing backslash.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;


public class DataCommon
{
    /// <summary>
    /// Shared by every caller of the class, and null until some code assigns ConnectionString.
    /// </summary>
    private static string strConn;
    public DataCommon() {}

    private static string GetDataFolder()
    {
        return GetDataFolderName() + "\\";
    }

    private static string GetDataFolderName()
    {
        AppSettingsReader reader = new AppSettingsReader();
        // AppSettingsReader.GetValue throws when the DataFolder key is absent, so every folder
        // property needs that key to be configured.
        return reader.GetValue("DataFolder", string.Empty.GetType()).ToString();
    }

    public static string DataFolder
    {
        get { return GetDataFolder(); }
    }

    public static string DataFolderName
    {
        get { return GetDataFolderName(); }
    }

    public static string ConnectionString
    {
        get { return strConn; }
        set { strConn = value; }
    }

    public static string ChangeAttachFolder
    {
        get { return GetChangeAttachFolder(); }
    }

    private static string GetChangeAttachFolder()
    {
        // With DataFolder configured as C:\Data this returns C:\Data\ChangeAttach\.
        return DataFolder + "ChangeAttach\\";
    }

    public static string ProblemAttachFolder
    {
        get { return GetProblemAttachFolder(); }
    }

    private static string GetProblemAttachFolder()
    {
        return DataFolder + "ProblemAttach\\";
    }

    public static string AttachFolder
    {
        get { return GetAttachFolder(); }
    }

    private static string GetAttachFolder()
    {
        return DataFolder + "RequestAttach\\";
    }

    public static string ExportFolder
    {
        get { return GetExportFolder(); }
    }

    private static string GetExportFolder()
    {
        return DataFolder + "Export\\";
    }
}
