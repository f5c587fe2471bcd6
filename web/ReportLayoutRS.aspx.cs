/*
 * Edits the left and top position of a report's detail section, for either the on-screen layout or
 * the PDF layout. On first load, Page_Load saves the report id and view mode in ViewState after
 * checking the id and the user's access. MyInit then reloads the report XML into xmlForm on every
 * request. InitCtrl fills the form once, and imgSave_Click writes the edited values into the
 * freshly loaded XML, saves it and redirects.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

using Infragistics.Web.UI.EditorControls;

using Infragistics.Web.UI.ListControls;

public partial class ReportLayoutRS : System.Web.UI.Page
{
    /// <summary>
    /// Not kept between requests; MyInit reloads it each time, so on save it holds the stored XML
    /// plus only the edits made in imgSave_Click.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        //---Check LoginUser---
        LayUtil.CheckLoginAdmin(Session, Response);
        // Query values are read only on first load; postbacks use the ViewState copies, so saving
        // targets the same id and view.
        if (!IsPostBack)
        {
            this.ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            this.ViewState["view"] = LayUtil.GetQueryString(Request, "view"); //screen or pdf
            //---Check User ---
            string sys_report_id = this.ViewState["sys_report_id"].ToString();
            // A missing or non-numeric report id ends the response with no output before any XML
            // is loaded.
            if (!LayUtil.IsNumeric(sys_report_id))
            {
                Response.End();
                return;
            }
            // Only non-Admin users are checked, and only when the report's resaccess value is
            // exactly the string "true"; any other value leaves the report open to them.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow dr = ReportingDA.GetReportInfo(sys_report_id).Tables[0].Rows[0];
                if (dr["sys_report_resaccess"].ToString() == "true")
                {
                    if (!ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString()))
                    {
                        Response.End();
                        return;
                    }
                }
            }
        }
        //---Initialize Control---
        MyInit();
        // Runs only on first load, so on postback the text boxes keep what the user typed rather
        // than being reset from the XML.
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }


    //---Initialize Control---
    private void MyInit()
    {
        string sys_report_id = this.ViewState["sys_report_id"].ToString();
        // Screen and pdf views read separate XML documents for the same report id; for any other
        // view value xmlForm is not assigned.
        if (this.ViewState["view"].ToString() == "screen")
            this.xmlForm = ReportingDA.LoadReportXml(sys_report_id);
        else if (this.ViewState["view"].ToString() == "pdf")
            this.xmlForm = ReportingDA.LoadReportPdfXml(sys_report_id);
    }

    private void InitCtrl()
    {
        this.dialogInfo.WindowState = DialogWindowState.Hidden;
        this.textGlobalH.Text = LayUtil.GetQueryString(Request, "global");
        this.textFormH.Text = LayUtil.GetQueryString(Request, "form");
        this.textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        this.textEleH.Text = LayUtil.GetQueryString(Request, "element");
        this.textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        this.textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        this.textBrandH.Text = LayUtil.GetQueryString(Request, "brand");
        // Only the first detail element is read, and it is the same element imgSave_Click updates.
        this.textLeft.Text = LayUtil.GetAttribute(this.xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "left");
        this.textTop.Text = LayUtil.GetAttribute(this.xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "top");
        //---Back---
        if (this.ViewState["view"].ToString() == "screen")
            this.imgBack.PostBackUrl = "ReportMngLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"]; 
        else
            this.imgBack.PostBackUrl = "ReportMngPdfLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"];
        
        LayUtil.SetFont(this.form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // An empty box is written as an empty attribute, while non-numeric text is skipped and the
        // loaded value stays; for example "12" is saved but "abc" is not.
        if (this.textLeft.Text == "" || LayUtil.IsNumeric(this.textLeft.Text))
        {
            LayUtil.SetAttribute((XmlElement)this.xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "left", this.textLeft.Text);
        }
        if (this.textTop.Text == "" || LayUtil.IsNumeric(this.textTop.Text))
        {
            LayUtil.SetAttribute((XmlElement)this.xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "top", this.textTop.Text);
        }

        // Saving must come first, since the redirect in NavigateBack ends the response.
        this.SaveXML();
        this.NavigateBack();
    }
    //---Save XML---
    public Boolean SaveXML()
    {
        string sys_report_id = this.ViewState["sys_report_id"].ToString();
        // Returns false without saving when the view is neither "screen" nor "pdf".
        if (this.ViewState["view"].ToString() == "screen")
            return ReportingDA.SaveReport(sys_report_id, this.xmlForm);
        else if (this.ViewState["view"].ToString() == "pdf")
            return ReportingDA.SaveReportPdf(sys_report_id, this.xmlForm);
        else return false;
    }
    //---Navigate To---
    private void NavigateBack()
    {
        if (this.ViewState["view"].ToString() == "screen")
            Response.Redirect("ReportMngLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"]);
        else
            Response.Redirect("ReportMngPdfLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"]);
    }
    //!!! Following 2 are Site/Master files specific
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
}
