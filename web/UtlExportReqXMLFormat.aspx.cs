// The XML format of the request export (UtlExportReqXMLFormat.aspx), which the first commit lacks: the
// utilities menu opens it. The export (UtlGetExpFile) writes one element a row of requestexportxml, named by
// the tag and holding the request's field; the page lists the tags, adds one (a valid XML name not yet in use,
// and a field of the request) and removes one.
using System;
using System.Data;
using System.Xml;

public partial class UtlExportReqXMLFormat : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            lbTTL.Text = Application["apprequestterm"] + " Export XML Format";
            foreach (DataRow dr in ReportingDA.GetColumnNamesByTable("request").Rows)
                ddField.Items.Add(dr["COLUMN_NAME"].ToString());
            // The export reads the request with its end user's department.
            ddField.Items.Add("sys_eclient_id");
        }
        UpdateList();
        LayUtil.SetFont(form1, Application);
    }

    private DataTable UpdateList()
    {
        DataTable dt = RequestExportXMLDA.GetTagList();
        tblTag.Rows.Clear();
        ddTag.Items.Clear();
        System.Web.UI.WebControls.TableRow tr = new System.Web.UI.WebControls.TableRow();
        tr.Cells.Add(new System.Web.UI.WebControls.TableHeaderCell { Text = "Tag" });
        tr.Cells.Add(new System.Web.UI.WebControls.TableHeaderCell { Text = "Field" });
        tblTag.Rows.Add(tr);
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                tr = new System.Web.UI.WebControls.TableRow();
                tr.Cells.Add(new System.Web.UI.WebControls.TableCell { Text = System.Web.HttpUtility.HtmlEncode(dr["sys_xmltagname"].ToString()) });
                tr.Cells.Add(new System.Web.UI.WebControls.TableCell { Text = System.Web.HttpUtility.HtmlEncode(dr["sys_datafield"].ToString()) });
                tblTag.Rows.Add(tr);
                ddTag.Items.Add(new System.Web.UI.WebControls.ListItem(dr["sys_xmltagname"].ToString(), dr["sys_requestexportxml_id"].ToString()));
            }
        }
        return dt;
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string strTag = tbxTag.Text.Trim();
        try
        {
            XmlConvert.VerifyName(strTag);
        }
        catch (Exception)
        {
            lbMsg.Text = "'" + System.Web.HttpUtility.HtmlEncode(strTag) + "' is not a valid XML tag name.";
            return;
        }
        DataTable dt = RequestExportXMLDA.GetTagList();
        if (dt != null && dt.Select("sys_xmltagname='" + strTag.Replace("'", "''") + "'").Length > 0)
        {
            lbMsg.Text = "The tag " + strTag + " is already in use.";
            return;
        }
        lbMsg.Text = RequestExportXMLDA.InsTag(strTag, ddField.SelectedValue) ? "Added " + strTag + "." : "Failed to update database.";
        tbxTag.Text = "";
        UpdateList();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        if (LayUtil.IsNumeric(ddTag.SelectedValue))
            RequestExportXMLDA.DelTag(ddTag.SelectedValue);
        lbMsg.Text = "";
        UpdateList();
    }
}
