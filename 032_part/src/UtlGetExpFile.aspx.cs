using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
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
        string strFn = LayUtil.GetQueryString(Request, "fn");
        string strTbl = LayUtil.GetQueryString(Request, "tbl");
        string strRequestXmlExport = LayUtil.GetQueryString(Request, "requestxmlexport");

        string strFileName = "";
        string strFullPath = "";

        if (strFn != "")
        {
            string strExpFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);

            strFullPath = strExpFolder + strFn;
            strFileName = strFn;
        }
        else if (strTbl != "")
        {
            // create temp file
            //  create header
            //  read data

            string strTempFolder = System.Environment.GetEnvironmentVariable("TEMP") + "\\";
            if (strTempFolder == "")
            {
                strTempFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
            }

            strFileName = System.DateTime.Now.Ticks.ToString() + ".csv";
            strFullPath = strTempFolder + strFileName;

            System.IO.FileInfo f = new System.IO.FileInfo(strFullPath);
            System.IO.StreamWriter objSw = f.CreateText();

            DataSet dsCol = DataDesignDA.GetTblCol(strTbl);
            if (dsCol != null && dsCol.Tables.Count > 0)
            {
                bool bFirst = true;
                StringBuilder strBHeader = new StringBuilder();
                for (int i = 0; i < dsCol.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dsCol.Tables[0].Rows[i];
                    string strName = dr["ColName"].ToString();
                    if (strName == "sys_euserpwd"
                        || strName == "sys_userpwd"
                        )
                    {
                        continue;
                    }

                    if (!bFirst)
                    {
                        strBHeader.Append(",");
                    }
                    bFirst = false;

                    strName = "\"" + strName.Replace("\"", "\"\"") + "\"";
                    strBHeader.Append(strName);
                }
                objSw.WriteLine(strBHeader.ToString());
            }
            DataSet ds = SysUtlDA.GetExpTblData(strTbl);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    bool bFirst = true;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < dsCol.Tables[0].Rows.Count; i++)
                    {
                        DataRow drCol = dsCol.Tables[0].Rows[i];
                        string strName = drCol["ColName"].ToString();
                        string strValue = dr[i].ToString();
                        if (strName == "sys_euserpwd"
                            || strName == "sys_userpwd"
                            )
                        {
                            continue;
                        }

                        if (!bFirst)
                        {
                            sb.Append(",");
                        }
                        bFirst = false;

                        strValue = "\"" + strValue.Replace("\"", "\"\"") + "\"";
                        sb.Append(strValue);
                    }
                    objSw.WriteLine(sb.ToString());
                }
            }

            objSw.Flush();
            objSw.Close();
        }
        else if (strRequestXmlExport == "true")
        {
            XmlDocument xmlDoc = new XmlDocument();

            string strId = Session["requestexportid"].ToString();
            if (!LayUtil.IsNumeric(strId))
            {
                Response.Write("Please save " + Application["apprequestterm"] + " first before trying to export.");
                Response.End();
                return;
            }

            DataTable dtListData = RequestExportXMLDA.GetTagList();
            DataTable dtReqData = RequestDA.GetReqInfoWithEUserById(strId);
            if (dtListData == null || dtReqData == null || dtReqData.Rows.Count <= 0)
            {
                Response.End();
                return;
            }
            DataRow drData = dtReqData.Rows[0];

            xmlDoc.LoadXml("<?xml version=\"1.0\"?><LSD_Request></LSD_Request>");

            foreach (DataRow dr in dtListData.Rows)
            {
                XmlElement newElem = xmlDoc.CreateElement(dr["sys_xmltagname"].ToString());

                try
                {
                    newElem.InnerText = drData[dr["sys_datafield"].ToString()].ToString();
                }
                catch
                {
                    newElem.InnerText = "";
                }

                xmlDoc.DocumentElement.AppendChild(newElem);
            }

            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + Application["apprequestterm"] + "_" + strId + ".xml");
            Response.Flush();
            Response.Write(xmlDoc.OuterXml);

            Response.End();
            return;
        }

        Response.Clear();
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + strFileName);
        Response.Flush();
        Response.WriteFile(strFullPath);

        Response.End();
    }
}
