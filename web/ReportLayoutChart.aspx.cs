/*
 * Edits the chart position and size and the two column captions of a report layout stored as XML.
 * Whether the screen or the PDF layout is edited depends on the "view" query value. Access checks
 * run on the first request only: a non-numeric report id ends the response, and a user other than
 * "Admin" is stopped when the report has restricted access and that user is not allowed. MyInit
 * loads the XML again on every request, so Save edits a fresh copy of the stored layout, writes it
 * back and redirects to the matching layout page. A view other than "screen" or "pdf" leaves the
 * XML unloaded.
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

public partial class ReportLayoutChart : System.Web.UI.Page
{
    /// <summary>
    /// The layout document for the current view; it stays null until MyInit loads it.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public System.Collections.Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            this.ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            this.ViewState["view"] = LayUtil.GetQueryString(Request, "view");

            string strReportID = this.ViewState["sys_report_id"].ToString();
            if (!LayUtil.IsNumeric(strReportID))
            {
                Response.End();
                return;

            }
            else
            {
                // The allowed-user list is checked only for users other than "Admin", and only
                // when the report's restricted-access flag is the string "true".
                if (Session["User"].ToString() != "Admin")
                {
                    DataRow drInfo = ReportingDA.GetReportInfo(strReportID).Tables[0].Rows[0];
                    if (drInfo["sys_report_resaccess"].ToString() == "true")
                    {
                        if (!ReportingDA.UserAllowed(drInfo["sys_report_id"].ToString(), Session["User"].ToString()))
                        {
                            Response.End();
                            return;
                        }
                    }
                }
            }
        }
        
        // Must run before InitCtrl and before any click handler, because all of them read xmlForm.
        MyInit();

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }


    /// <summary>
    /// Chooses between the screen and PDF layout stored for the same report id.
    /// </summary>
    private void MyInit()
    {
        string strReportID = this.ViewState["sys_report_id"].ToString();

        if (this.ViewState["view"].ToString() == "screen")
        {
            xmlForm = ReportingDA.LoadReportXml(strReportID);
        }
        else if (this.ViewState["view"].ToString() == "pdf")
        {
            xmlForm = ReportingDA.LoadReportPdfXml(strReportID);
        }
    }

 
    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The query values are copied into text boxes on the first request only.
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        // All four chart values are attributes of the first detail element.
        textWidth.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "chartwidth");
        textHeight.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "chartheight");
        textTop.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "charttop");
        textLeft.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "chartleft");
        lbGrpByField.Text = xmlForm.DocumentElement.GetAttribute("groupbyfield")+ " Caption";

        XmlNode nodeDetail = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];
        // Each child is cast to XmlElement, so a comment or text node inside detail would throw
        // InvalidCastException.
        foreach (XmlElement elem in nodeDetail.ChildNodes)
        {
            if (elem.Name == "field1")
            {
                textGrpbyCaption.Text = elem.GetAttribute("heading");
            }
            else if (elem.Name == "field2")
            {
                textTotalCaption.Text = elem.GetAttribute("heading");
            }
        }  

        if (this.ViewState["view"].ToString() == "screen")
        {
            // The back button returns to the layout page matching the view being edited.
            imgBack.PostBackUrl = "ReportMngLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"];
        }
        else if (this.ViewState["view"].ToString() == "pdf")
        {
            imgBack.PostBackUrl = "ReportMngPdfLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"];
        }

        LayUtil.SetFont(form1, Application);
    }


    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // A size or position is written only when its box is empty or numeric. An empty box stores
        // an empty attribute, while a value such as "12px" is skipped and the old value stays.
        if (this.textWidth.Text == "" || LayUtil.IsNumeric(this.textWidth.Text))
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "chartwidth", this.textWidth.Text);
        }
        if (this.textHeight.Text == "" || LayUtil.IsNumeric(this.textHeight.Text))
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "chartheight", this.textHeight.Text);
        }
        if (this.textTop.Text == "" || LayUtil.IsNumeric(this.textTop.Text))
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "charttop", this.textTop.Text);
        }
        if (this.textLeft.Text == "" || LayUtil.IsNumeric(this.textLeft.Text))
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("detail")[0], "chartleft", this.textLeft.Text);
        }

        XmlNode nodeDetail = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];
        // The captions are written without any check, into the same field1 and field2 elements
        // that InitCtrl read them from.
        foreach (XmlElement elem in nodeDetail.ChildNodes)
        {
            if (elem.Name == "field1")
            {
                elem.SetAttribute("heading", textGrpbyCaption.Text);
            }
            else if (elem.Name == "field2")
            {
                elem.SetAttribute("heading", textTotalCaption.Text);
            }
        }  
        SaveXML();
        NavigateBack();
    }


    /// <summary>
    /// For an unknown view nothing is saved and false is returned.
    /// </summary>
    public bool SaveXML()
    {
        string strReportID = this.ViewState["sys_report_id"].ToString();
        if (this.ViewState["view"].ToString() == "screen")
        {
            return ReportingDA.SaveReport(strReportID, xmlForm);
        }
        else if (this.ViewState["view"].ToString() == "pdf")
        {
            return ReportingDA.SaveReportPdf(strReportID, xmlForm);
        }
        return false;
    }


    /// <summary>
    /// Response.Redirect ends the request, so nothing after it runs; with an unknown view the user
    /// stays on this page.
    /// </summary>
    private void NavigateBack()
    {
        if (this.ViewState["view"].ToString() == "screen")
        {
            Response.Redirect("ReportMngLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"]);
        }
        else if (this.ViewState["view"].ToString() == "pdf")
        {
            Response.Redirect("ReportMngPdfLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"]);
        }
    }
}
