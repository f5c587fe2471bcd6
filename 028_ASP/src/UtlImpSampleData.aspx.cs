/*
 * Offers an administrator the option to load sample data after installation and runs a bundled SQL
 * script to do it. Page_Load requires an admin login and fills the welcome texts and return link
 * only on the first load. imgImport_Click maps the script path under the data folder and passes it
 * to RunSciptFile. On success it redirects to LoginUserTrans.aspx with the form, brand and
 * pwdprompt query values passed along; otherwise it shows the returned message. RunSciptFile
 * splits the script at GO lines and runs each batch over one open connection.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using System.IO;

public partial class UtlImpSampleData : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            this.InitCtrl();
        }
    }
    private void InitCtrl()
    {
        lbTTL.Text = "Thank you for installing Renralio ServiceDesk!";
        lbText.Text = "If this is the first time you have installed Renralio ServiceDesk, we recommend you install the sample data to get you started.";
        lbText2.Text = "You can easily delete the sample data at any time by going to Administration Section selecting Utilities and then the option Clear Down Database.";

        lbQuestion.Text = "Do you want to load the sample data?";

        // imgImport_Click builds the same target, and in both places the pwdprompt value is
        // forwarded under the name updatesplash.
        hlBack.NavigateUrl = "LoginUserTrans.aspx?sampleimported=true&form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" +
            LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "pwdprompt");

        LayUtil.SetFont(form1, Application);
    }

    protected void imgImport_Click(object sender, ImageClickEventArgs e)
    {
        string FilePath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + @"SampleData\LSD_SampleDB.sql");
        string strInfo;
        if (RunSciptFile(FilePath, out strInfo))
            Response.Redirect("LoginUserTrans.aspx?sampleimported=true&form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" +
                LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "pwdprompt"));
        else
            lbMsg.Text = strInfo;
    }

    /// <summary>
    /// Runs one statement against the master database by swapping the database name in the
    /// configured connection string. Any error is logged with the command text and reported as
    /// false.
    /// </summary>
    public static bool RunSqlCmd(string strSQL)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = strSQL;
        cmd.CommandType = CommandType.Text;
        try
        {
            string strConn = DataCommon.ConnectionString.Replace("RenralioServiceDesk", "master");
            using (SqlConnection conn = new SqlConnection(strConn))
            {
                cmd.Connection = conn;
                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            return true;
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtlImpSampleData::RunSqlCmd::" + ex.Source, ex.Message + "\r\n" +
                    ex.StackTrace + "\r\n" + ex.Data + "\r\n" + cmd.CommandText, System.DateTime.Now);
        }

        return false;
    }

    /// <summary>
    /// Returns true once every batch has been attempted. A failing batch is logged and skipped, so
    /// true does not mean every statement succeeded. False comes from errors in opening or reading
    /// the file or in opening the connection.
    /// </summary>
    public bool RunSciptFile(string strFile, out string strInfo)
    {
        SqlConnection sqlConn = null;
        try
        {
            using (StreamReader reader = new StreamReader(strFile))
            {
                sqlConn = new SqlConnection(DataCommon.ConnectionString);
                sqlConn.Open();

                // Break down into GO blocks, execute, and loop until done
                while (!reader.EndOfStream)
                {
                    // A new builder and command are made for each batch, so text from one batch
                    // never carries into the next.
                    StringBuilder cmdText = new StringBuilder();
                    SqlCommand sqlCmd = sqlConn.CreateCommand();
                    // Read lines until we hit a GO...
                    while (!reader.EndOfStream)
                    {
                        String line = reader.ReadLine();
                        // GO is a client-side batch separator, not T-SQL, so it is matched on its
                        // own trimmed line in any case and never sent to the server; a line " go "
                        // ends the batch, for example.
                        if (line != null && line.ToUpper().Trim().Equals("GO"))
                        {
                            break;
                        }
                        cmdText.AppendLine(line);
                    }

                    // Execute
                    sqlCmd.CommandText = cmdText.ToString();
                    // Each batch may run for up to 600 seconds before the command times out.
                    sqlCmd.CommandTimeout = 600;
                    try
                    {
                        sqlCmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // The error is logged here and not rethrown, which lets the remaining
                        // batches still run.
                        LayUtil.LogInfo(LayUtil.LogType.Error, "Import Sample Data to SD::" + ex.Source, ex.Message + "\r\n" +
                            ex.StackTrace + "\r\n" + ex.Data + "\r\n" + sqlCmd.CommandText, System.DateTime.Now);
                    }
                }

                strInfo = "Successfully imported.";
                return true;
            }
        }
        catch(Exception ex)
        {
            strInfo = string.Format("An error occured: {0}", ex.ToString());
        }
        finally
        {
            // Closing runs on every path. If it throws, strInfo is replaced with the close error
            // while the return value already chosen stays.
            if (sqlConn != null)
            {
                try
                {
                    sqlConn.Close();
                    sqlConn.Dispose();
                }
                catch (Exception ex)
                {
                    strInfo = string.Format("Could not close the connection.  Error was {0}", ex.ToString());
                }
            }
        }

        return false;
    }
}
