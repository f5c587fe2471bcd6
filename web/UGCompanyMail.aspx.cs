// A company's mail settings (UGCompanyMail.aspx), which the first commit lacks: the company's alternative
// (CDO / WebDAV) mail page links here as its default with sys_company_id=. The POP3 and SMTP settings are
// shown from the company's row and saved through UserDA.SaveCompanyMails; a link leads to the alternative page.
using System;
using System.Data;
using System.Web.UI.WebControls;

public partial class UGCompanyMail : System.Web.UI.Page
{
    // The company's columns, each shown in the text box of the same name.
    private static readonly string[] aryFields = { "inemailpopserver", "inemailpopusr", "inemailpoppwd", "inemailpopport", "inemailpopssl",
        "outemailsmtpserver", "outemailsmtpport", "outemailsmtpuser", "outemailaddr", "outemailsmtppass", "outemailrpladdr", "outemaildispname", "outemailssl" };

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            ViewState["sys_company_id"] = LayUtil.GetQueryString(Request, "sys_company_id");
            string strId = ViewState["sys_company_id"].ToString();
            DataSet ds = strId != "" ? UserDA.GetCompanyInfo(strId) : null;
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                Response.End();
                return;
            }
            lbTTL.Text = "Email settings for " + Application["appcompanyterm"] + " '" + System.Web.HttpUtility.HtmlEncode(strId) + "'";
            hlAlt.NavigateUrl = "UGCompanyMailCDO.aspx?sys_company_id=" + Server.UrlEncode(strId);
            DataRow dr = ds.Tables[0].Rows[0];
            foreach (string strField in aryFields)
                Box(strField).Text = dr[strField].ToString();
        }
        LayUtil.SetFont(form1, Application);
    }

    private TextBox Box(string strField)
    {
        return (TextBox)form1.FindControl(strField);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        foreach (string strPort in new string[] { "inemailpopport", "outemailsmtpport" })
        {
            if (Box(strPort).Text.Trim() != "" && !LayUtil.IsNumeric(Box(strPort).Text.Trim()))
            {
                lbMsg.Text = "The port must be a number.";
                return;
            }
        }
        string[] v = new string[aryFields.Length];
        for (int i = 0; i < aryFields.Length; i++)
            v[i] = Box(aryFields[i]).Text.Trim();
        lbMsg.Text = UserDA.SaveCompanyMails(ViewState["sys_company_id"].ToString(), v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12]) ? "Saved." : "Failed to update database.";
    }
}
