using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Xml;

/// <summary>
/// Points the project's data classes at the SQL Server stand-in that ./run.sh test started, the way
/// the site does: the app* values of web/Data/ConfigXML/config.xml go into Application state and
/// AppDA.LoadConnectionStr builds the connection strings from them.
/// </summary>
static class Database
{
    public static readonly string Root = FindRoot();

    static Database()
    {
        HttpApplicationState app = NewApplicationState();
        XmlDocument config = new XmlDocument();
        config.Load(Path.Combine(Root, "web/Data/ConfigXML/config.xml"));
        foreach (XmlElement ele in config.DocumentElement.ChildNodes)
            app[ele.Name] = ele.InnerText;
        new AppDA().LoadConnectionStr(app);
    }

    public static void Use() { }

    public static HttpApplicationState NewApplicationState()
    {
        return (HttpApplicationState)Activator.CreateInstance(typeof(HttpApplicationState), true);
    }

    /// <summary>A scalar of the site's database (DataCommon.ConnectionString).</summary>
    public static object Db(string sql, params SqlParameter[] parameters)
    {
        return Scalar(DataCommon.ConnectionString, sql, parameters);
    }

    /// <summary>The text with a short random tag, so that a test's rows don't clash with earlier runs.</summary>
    public static string Unique(string text)
    {
        return text + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
    }

    public static object Scalar(string connectionString, string sql, params SqlParameter[] parameters)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            conn.Open();
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddRange(parameters);
            return cmd.ExecuteScalar();
        }
    }

    private static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "HelpDesk.sln")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
