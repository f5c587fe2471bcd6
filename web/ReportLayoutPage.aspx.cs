/*
 * Edits a report's page colour and background image, both stored as attributes on the root of the
 * report's layout XML. Page_Load checks the login, and on the first request keeps the numeric
 * sys_report_id in ViewState and checks access for users other than Admin. MyInit then loads the
 * XML on every request, and InitCtrl fills the controls only on the first. Saving writes the two
 * attributes into the loaded XML, stores it through ReportingDA and redirects to
 * ReportMngLayout.aspx for the same report.
 */
using Telerik.Web.UI;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Shared;
using Infragistics.WebUI.WebDataInput;
using System.Collections;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.LayoutControls;
using System.Xml;
using Infragistics.Web.UI.EditorControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail;

public partial class ReportLayoutPage : System.Web.UI.Page
{
    /// <summary>
    /// Reloaded by MyInit on every request, so edits exist only within the request that saves them.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds = null;
    public Hashtable htROUser;


    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!Page.IsPostBack)
        {
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");

            String sys_report_id = ViewState["sys_report_id"].ToString();

            // A missing or non-numeric id ends the response before any report data is read.
            if (!LayUtil.IsNumeric(sys_report_id))
            {
                Response.End(); return;
            }

            // Admin skips the check; for other users, a report whose resaccess flag is "true"
            // needs UserAllowed to pass.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow dr = ReportingDA.GetReportInfo(sys_report_id).Tables[0].Rows[0];

                if (dr["sys_report_resaccess"].ToString() == "true")
                {
                    if (ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString()) == false)
                    {
                        Response.End(); return;
                    }
                }
            }
        }

        // Runs on postbacks too, because xmlForm is not kept between requests and imgSave_Click
        // needs it; it reads the id saved in ViewState on the first load.
        MyInit();

        if (!Page.IsPostBack)
        {
            InitCtrl();
        }
    }


    private void MyInit()
    {
        String sys_report_id = ViewState["sys_report_id"].ToString();
        xmlForm = ReportingDA.LoadReportXml(sys_report_id);
    }


    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        String pagecolor = LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor");
        // Background and text share one colour, so the box shows as a swatch and its text blends
        // into it.
        textPageColor.Style.Add("background-color", pagecolor);
        textPageColor.Style.Add("color", pagecolor);
        textPageColor.Text = pagecolor;
        cpPage.SelectedColor = LayUtil.GetColorFrmStr(pagecolor);

        String backimg = LayUtil.GetAttribute(xmlForm.DocumentElement, "backimg");
        textBkGnd.Text = backimg;

        imgBack.PostBackUrl = "ReportMngLayout.aspx?sys_report_id=" + ViewState["sys_report_id"];

        LayUtil.SetFont(form1, Application);
    }


    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        LayUtil.SetAttribute(xmlForm.DocumentElement, "pagecolor", textPageColor.Text);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "backimg", textBkGnd.Text);

        // NavigateBack redirects whatever SaveXML returns.
        SaveXML();

        NavigateBack();
    }


    public Boolean SaveXML()
    {
        String sys_report_id = ViewState["sys_report_id"].ToString();

        return ReportingDA.SaveReport(sys_report_id, xmlForm);
    }


    private void NavigateBack()
    {
        // Response.Redirect also ends the current response by default.
        Response.Redirect("ReportMngLayout.aspx?sys_report_id=" + ViewState["sys_report_id"]);
    }
}
