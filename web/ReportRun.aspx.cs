// Running a saved report (ReportRun.aspx), which the first commit lacks: the report list, the filter-value page
// and the report's way back from a record list open it with sys_report_id= (report=: the same), uservalue=true
// after the filter-value page (its values in Session["htUserDefineVal"]). A report with a filter asked at run
// time goes first to the filter-value page (ReportUserDefineVal), which comes back with uservalue=true; the run
// then names its values with filterSetting=, kept in the session so that the run's exports read them too. It
// draws the report as the PDF page does (ReportPdf), refusing a report the user may not see or that has no
// layout; export=XLS|CSV (the Reporting menu's export) sends the report's rows as a file.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Xml;
using Infragistics.Documents.Excel;
using Telerik.Web.UI;

public partial class ReportRun : ReportPdf
{
    protected new void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            string strId = LayUtil.GetQueryString(Request, "sys_report_id");
            if (strId == "" && LayUtil.IsNumeric(LayUtil.GetQueryString(Request, "report")))
            {
                Response.Redirect("ReportRun.aspx?sys_report_id=" + LayUtil.GetQueryString(Request, "report"));
                return;
            }
            if (!LayUtil.IsNumeric(strId) || !ReportingDA.ExistReport(strId))
            {
                Refuse("The report does not exist.");
                return;
            }
            DataRow dr = ReportingDA.GetReportInfo(strId).Tables[0].Rows[0];
            if (Session["User"].ToString() != "Admin" && dr["sys_report_resaccess"].ToString() == "true" && !ReportingDA.UserAllowed(strId, Session["User"].ToString()))
            {
                Refuse("Sorry! You do not have access to this report.");
                return;
            }
            XmlDocument xml = ReportingDA.LoadReportXml(strId);
            if (xml == null || xml.GetElementsByTagName("header").Count == 0 || xml.GetElementsByTagName("detail").Count == 0 || xml.GetElementsByTagName("filter").Count == 0)
            {
                Refuse("The report has no layout. Please design its layout first.");
                return;
            }
            if (LayUtil.GetQueryString(Request, "uservalue") == "true" && Session["htUserDefineVal"] is Hashtable)
            {
                // The values stay in the session under the name filterSetting= gives.
                string strN = "htUserDefineVal" + Guid.NewGuid().ToString("N");
                Session[strN] = Session["htUserDefineVal"];
                Session.Remove("htUserDefineVal");
                Response.Redirect("ReportRun.aspx?sys_report_id=" + strId + "&filterSetting=" + strN);
                return;
            }
            if (LayUtil.GetQueryString(Request, "filterSetting") == "" && new Report(xml).FilterFields.Exists(f => f.Split('&').Length > 7 && f.Split('&')[6] == "true"))
            {
                Response.Redirect("ReportUserDefineVal.aspx?sys_report_id=" + strId);
                return;
            }
            // A record opened from the report's rows comes back to it (ReportPdf's way back: report=).
            ViewState["report"] = strId;
        }
        // The report page reads (and drops) the filter values from the application: each request of the run hands them over.
        string strSetting = LayUtil.GetQueryString(Request, "filterSetting");
        if (strSetting != "") Application[strSetting] = Session[strSetting];
        base.Page_Load(sender, e);
        string strExport = LayUtil.GetQueryString(Request, "export").ToUpper();
        if (!IsPostBack && (strExport == "XLS" || strExport == "CSV"))
        {
            Export(strExport);
        }
    }

    private void Refuse(string strMsg)
    {
        Response.Write(System.Web.HttpUtility.HtmlEncode(strMsg));
        Response.End();
    }

    /// <summary>The rows the report drew (its grid, else its chart) as an Excel or CSV file.</summary>
    private void Export(string strType)
    {
        object oData = null;
        foreach (Control ctrl in phCtrls.Controls)
        {
            if (ctrl is RadGrid && ((RadGrid)ctrl).DataSource != null)
            {
                oData = ((RadGrid)ctrl).DataSource;
                break;
            }
        }
        if (oData == null)
        {
            foreach (Infragistics.WebUI.UltraWebChart.UltraChart chart in new Infragistics.WebUI.UltraWebChart.UltraChart[] { chartTrend, chartPie, chartCol })
            {
                if (chart.Visible && chart.DataSource != null)
                {
                    oData = chart.DataSource;
                    break;
                }
            }
        }
        DataTable dt = oData is DataSet ? (((DataSet)oData).Tables.Count > 0 ? ((DataSet)oData).Tables[0] : null) : oData as DataTable;
        if (dt == null && oData is DataView) dt = ((DataView)oData).Table;
        if (dt == null) dt = new DataTable();

        byte[] data;
        if (strType == "CSV")
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataColumn dc in dt.Columns)
                sb.Append((dc.Ordinal > 0 ? "," : "") + "\"" + dc.ColumnName.Replace("\"", "\"\"") + "\"");
            sb.AppendLine();
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                    sb.Append((dc.Ordinal > 0 ? "," : "") + "\"" + dr[dc].ToString().Replace("\"", "\"\"") + "\"");
                sb.AppendLine();
            }
            data = Encoding.UTF8.GetBytes(sb.ToString());
        }
        else
        {
            Workbook wb = new Workbook();
            Worksheet ws = wb.Worksheets.Add("Report");
            foreach (DataColumn dc in dt.Columns)
                ws.Rows[0].Cells[dc.Ordinal].Value = dc.ColumnName;
            for (int i = 0; i < dt.Rows.Count; i++)
                foreach (DataColumn dc in dt.Columns)
                    ws.Rows[i + 1].Cells[dc.Ordinal].Value = dt.Rows[i][dc].ToString();
            MemoryStream ms = new MemoryStream();
            wb.Save(ms);
            data = ms.ToArray();
        }

        string strFile = LayUtil.RplTm(Application, gReport.Name) + (strType == "CSV" ? ".csv" : ".xls");
        Response.Clear();
        Response.ContentType = strType == "CSV" ? "text/csv" : "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + strFile + "\"");
        Response.BinaryWrite(data);
        Response.End();
    }
}
