/*
 * Sends a file download to a logged-in admin in one of three modes, tried in this order. "fn"
 * sends an existing file from the export folder. "tbl" writes a CSV of a table to a temp file and
 * sends it. requestxmlexport=true builds XML for the request whose id is in the session. The first
 * two modes set strExportFileName and strSendFilePath and fall through to the shared sending code
 * at the end. The XML mode writes and ends its own response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.IO;
using System.Xml;

public partial class Admin_UtlGetExpFile : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        SendFile();
    }

    private void SendFile()
    {
        string strFileName = LayUtil.GetQueryString(Request, "fn");
        string strTableName = LayUtil.GetQueryString(Request, "tbl");

        string strRequestxmlexport = LayUtil.GetQueryString(Request, "requestxmlexport");

        string strExportFileName = "";
        string strSendFilePath = "";

        // The name is appended to the mapped export folder, and IsInsideFolder decides whether the
        // result still lies in that folder. Names that resolve outside it, such as "..\x", end the
        // response without sending anything.
        if (strFileName != "")
        {
            string strFolder = HostingEnvironment.MapPath(DataCommon.ExportFolder);
            strSendFilePath = strFolder + strFileName;

            if (!IsInsideFolder(strFolder, strSendFilePath))
            {
                Response.End();
                return;
            }

            strExportFileName = strFileName;
        }
        else if (strTableName != "")
        {
            // The TEMP environment variable is preferred, with a backslash appended; without it,
            // the export folder is used.
            string strFolder = System.Environment.GetEnvironmentVariable("TEMP");
            if (string.IsNullOrEmpty(strFolder))
            {
                strFolder = HostingEnvironment.MapPath(DataCommon.ExportFolder);
            }
            else
            {
                strFolder += "\\";
            }
            // The name comes from the current tick count, for example "638000000000000000.csv".
            strExportFileName = DateTime.Now.Ticks.ToString() + ".csv";
            strSendFilePath = strFolder  + strExportFileName;

            FileInfo myFile = new FileInfo(strSendFilePath);

            StreamWriter sw = myFile.CreateText();

            // The header line lists the table's column names, quoted, skipping the two password
            // columns.
            DataSet dsColumnList = DataDesignDA.GetTblCol(strTableName);
            if ((dsColumnList != null) && (dsColumnList.Tables.Count > 0))
            {
                bool blnFirst = true;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dsColumnList.Tables[0].Rows.Count; i++)
                {
                    DataRow drData = dsColumnList.Tables[0].Rows[i];
                    string strData = drData["ColName"].ToString();

                    //enduserpassword are not included
                    if ((strData != "sys_euserpwd") && (strData != "sys_userpwd"))
                    {
                        if (!blnFirst)
                        {
                            sb.Append(",");
                        }
                        blnFirst = false;

                        // Inner quotes are doubled inside the surrounding quotes, so a"b becomes
                        // "a""b".
                        strData = "\"" + strData.Replace("\"", "\"\"") + "\"";
                        sb.Append(strData);
                    }
                }
                sw.WriteLine(sb.ToString());
            }

            // Value i of each data row is paired with row i of the column list, so GetExpTblData
            // must return columns in GetTblCol's order. Dropping the same two names keeps header
            // and values aligned.
            DataSet dsExp = SysUtlDA.GetExpTblData(strTableName);
            if ((dsExp != null) && (dsExp.Tables.Count > 0))
            {
                foreach (DataRow drData in dsExp.Tables[0].Rows)
                {
                    bool blnFirst = true;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < dsColumnList.Tables[0].Rows.Count; i++)
                    {
                        DataRow drCol = dsColumnList.Tables[0].Rows[i];
                        string strData = drCol["ColName"].ToString();

                        string strValue = drData[i].ToString();

                        //enduserpassword are not included
                        if ((strData != "sys_euserpwd") && (strData != "sys_userpwd"))
                        {
                            if (!blnFirst)
                            {
                                sb.Append(",");
                            }
                            blnFirst = false;

                            strValue = "\"" + strValue.Replace("\"", "\"\"") + "\"";

                            sb.Append(strValue);

                        }

                    }
                    sw.WriteLine(sb.ToString());
                }
            }
            // The file is flushed and closed before WriteFile sends it below.
            sw.Flush();
            sw.Close();

        }
        else if (strRequestxmlexport == "true")
        {
            // send xml file as download
            string strRequestID = Session["requestexportid"].ToString();
            
            // A non-numeric id writes a message and ends the response.
            if (!LayUtil.IsNumeric(strRequestID))
            {
                Response.Write("Please save " + Application["apprequestterm"] + " first before trying to export.");
                Response.End();
                return;
            }

            DataTable dtXMLMatching = RequestExportXMLDA.GetTagList();
            DataTable dtRequest = RequestDA.GetReqInfoWithEUserById(strRequestID);
            
            // A missing mapping table or request ends the response with nothing written.
            if ((dtXMLMatching == null) || (dtRequest == null) || (dtRequest.Rows.Count <= 0))
            {
                Response.End();
                return;
            }

            DataRow drRequest = dtRequest.Rows[0];

            XmlDocument doc = new XmlDocument();
            // Each mapping row becomes a child of this root, named by sys_xmltagname, with its
            // text taken from the request column named by sys_datafield.
            doc.LoadXml("<?xml version=\"1.0\"?><LSD_Request></LSD_Request>");
            foreach (DataRow drXMLMatching in dtXMLMatching.Rows)
            {
                XmlElement field = doc.CreateElement(drXMLMatching["sys_xmltagname"].ToString());

                // A mapped column absent from the request row throws; the element is then left
                // empty and the export continues.
                try
                {
                    field.InnerText = drRequest[drXMLMatching["sys_datafield"].ToString()].ToString();
                }
                catch
                {
                    field.InnerText = "";
                }

                doc.DocumentElement.AppendChild(field);
            }

            // attach to http header
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            // With the request term "Request" and id 15, the file name is "Request_15.xml".
            Response.AddHeader("Content-Disposition", "attachment; filename=" + Application["apprequestterm"] + "_" + strRequestID + ".xml");

            Response.Flush();

            Response.Write(doc.OuterXml);

            Response.End();


            return;
        }

        Response.Clear();
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + strExportFileName);
        Response.Flush();
        Response.WriteFile(strSendFilePath);
        
        Response.End();
    }

    /// <summary>
    /// Both paths are normalized with GetFullPath, and the base gets a trailing separator, so a
    /// sibling such as "C:\export2\a" does not match the base "C:\export\". The comparison ignores
    /// case.
    /// </summary>
    private static bool IsInsideFolder(string strFolder, string strPath)
    {
        string strBase = Path.GetFullPath(strFolder);
        if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            strBase += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(strPath).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
    }
   
}
