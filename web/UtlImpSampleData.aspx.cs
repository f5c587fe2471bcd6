/*
 * Offers an administrator the choice of loading sample data after install, and runs a SQL script
 * to do it. InitCtrl fills the prompt text and a skip link. imgImport_Click maps the script path
 * and runs the script batch by batch through RunSciptFile. On success it redirects to the same
 * login transfer URL the skip link uses; otherwise it shows the error text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;
using System.Text;
using System.Web.Hosting;
using Microsoft.SqlServer.Server;

public partial class UtlImpSampleData : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);


        if (!IsPostBack)
        {
            InitCtrl();
        }
    }
    private void InitCtrl()
    {

        lbTTL.Text = "Thank you for installing Renralio ServiceDesk!";
        lbText.Text = "If this is the first time you have installed Renralio ServiceDesk, we recommend you install the sample data to get you started.";
        lbText2.Text = "You can easily delete the sample data at any time by going to Administration Section selecting Utilities and then the option Clear Down Database.";
        lbQuestion.Text = "Do you want to load the sample data?";

        // The pwdprompt query value is passed on under the name updatesplash, together with form
        // and brand.
        hlBack.NavigateUrl = "LoginUserTrans.aspx?sampleimported=true&form=" + LayUtil.GetQueryString(Request, "form")
            + "&brand=" +  LayUtil.GetQueryString(Request, "brand")
            + "&updatesplash=" + LayUtil.GetQueryString(Request, "pwdprompt");

        LayUtil.SetFont(form1, Application);

    }



    protected void imgImport_Click(object sender, ImageClickEventArgs e)
    {
        // The script sits under the data folder and is mapped to a physical path on the server.
        string strPath = HostingEnvironment.MapPath(DataCommon.DataFolder + @"SampleData\LSD_SampleDB.sql");
        string strMsg = "";


        if (RunSciptFile(strPath, out strMsg))
        {
            Response.Redirect("LoginUserTrans.aspx?sampleimported=true&form=" + LayUtil.GetQueryString(Request, "form")
            + "&brand=" + LayUtil.GetQueryString(Request, "brand")
           + "&updatesplash=" + LayUtil.GetQueryString(Request, "pwdprompt"));
        }
        else
        {
            lbMsg.Text = strMsg;
        }



    }
    /// <summary>
    /// Runs one statement on the master database and returns true when it completes; on an
    /// exception it logs the error together with the command text and returns false.
    /// </summary>
    public static bool RunSqlCmd(string strSQL)
    {
        SqlCommand dbcmd = new SqlCommand();
        dbcmd.CommandText = strSQL;
        dbcmd.CommandType = CommandType.Text;
        try
        {
            // Runs against the master database by swapping that name into the connection string;
            // this works only when the string holds "RenralioServiceDesk".
            using (SqlConnection con = new SqlConnection(DataCommon.ConnectionString.Replace("RenralioServiceDesk", "master")))
            {
                dbcmd.Connection = con;
                con.Open();
                dbcmd.ExecuteNonQuery();
                con.Close();
            }
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.SysErrorLog, "UtlImpSampleData::RunSqlCmd::" + ex.Source,
                 ex.Message + "\r\n" + ex.StackTrace + "\r\n" + ex.Data + "\r\n" + dbcmd.CommandText, DateTime.Now);
            return false;
        }
        return true;

    }

    #region Execute a SQL Batch

    /// <summary>
    /// Splits the script into batches at lines that hold only GO, in any case and ignoring
    /// surrounding spaces, and runs each batch on one open connection. A file of CREATE TABLE, GO,
    /// INSERT, GO runs two batches. A failing batch is logged and skipped, so the method returns
    /// true once the whole file is read. It returns false when opening the file, opening the
    /// connection or reading fails, with the exception text in strInfo.
    /// </summary>
    public bool RunSciptFile(string strFile, out string strInfo)
    {
        SqlConnection cn = null;
        try
        {
            using (StreamReader sr = new StreamReader(strFile))
            {
                cn = new SqlConnection(DataCommon.ConnectionString);
                cn.Open();
                // The outer loop starts a new batch after each GO; the inner loop collects lines
                // up to the next GO or the end of the file.
                while (!sr.EndOfStream)
                {
                    StringBuilder sb = new StringBuilder();
                    SqlCommand cmd = cn.CreateCommand();
                    while (!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();
                        if (line != null && line.ToUpper().Trim().Equals("GO"))
                        {
                            break;
                        }
                        sb.AppendLine(line);
                    }
                    cmd.CommandText = sb.ToString();
                    // Allows each batch up to 600 seconds before the command times out.
                    cmd.CommandTimeout = 600;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch(Exception ex1)
                    {
                        LayUtil.LogInfo(LayUtil.LogType.SysErrorLog, "Import Sample Data to SD::" + ex1.Source,
                              ex1.Message + "\r\n" + ex1.StackTrace + "\r\n" + ex1.Data + "\r\n" + cmd.CommandText, DateTime.Now);
                    }
                }
                strInfo = "Successfully imported.";
                return true;
            }
        }
        catch (Exception ex)
        {
            strInfo = string.Format("An error occured: {0}", ex.ToString());
        }
        finally
        {
            // The connection is closed in finally, so it is released on both success and failure;
            // a close error replaces strInfo with its own message.
            if (cn != null)
            {
                try
                {
                    cn.Close();
                    cn.Dispose();
                }
                catch (Exception ex)
                {
                    strInfo = string.Format("Could not close the connection.  Error was {0}", ex.ToString());
                }
            }
        }
        return false;
    }
    #endregion
}
