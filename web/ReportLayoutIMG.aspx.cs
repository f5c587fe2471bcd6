/*
 * Edits one image element in the "header" section of a report layout XML document, and can add,
 * move or delete it. The report id and the view come from the query string and are kept in
 * ViewState. The view is "screen" or "pdf", and it decides which XML ReportingDA loads and saves
 * and which layout page the user returns to. MyInit reloads the XML on every request, so each
 * postback handler works on a fresh copy and must call SaveXML to keep its change. The hidden
 * textEleH box decides the mode: empty means add a new element, and a name means edit or delete
 * that child of the header.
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

public partial class ReportLayoutIMG : System.Web.UI.Page
{
    /// <summary>
    /// Both fields are set again by MyInit on every request; they point into the freshly loaded
    /// document.
    /// </summary>
    public XmlDocument xmlForm;
    public XmlNode dgHeader;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            // Storing these in ViewState lets postbacks find the report and view without relying
            // on the query string again.
            this.ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            this.ViewState["view"] = LayUtil.GetQueryString(Request, "view");

            string reportId = this.ViewState["sys_report_id"].ToString();
            // A non-numeric id stops the request before any report data is loaded.
            if (!LayUtil.IsNumeric(reportId))
            {
                Response.End();
                return;
            }

            // Users other than "Admin" are checked only when the report's restricted-access column
            // is "true"; in that case ReportingDA.UserAllowed must approve the user, or the
            // response ends.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow dr = ReportingDA.GetReportInfo(reportId).Tables[0].Rows[0];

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

        // This sits outside the IsPostBack test because xmlForm and dgHeader must exist before any
        // click handler runs on a postback.
        MyInit();
        
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }
    private void MyInit()
    {
        string reportId = this.ViewState["sys_report_id"].ToString();

        if (this.ViewState["view"].ToString() == "screen")
        {
            xmlForm = ReportingDA.LoadReportXml(reportId);
        }
        else if (this.ViewState["view"].ToString() == "pdf")
        {
            xmlForm = ReportingDA.LoadReportPdfXml(reportId);
        }

        // Only the first element named "header" is used; all image elements handled by this page
        // are its direct children.
        dgHeader = xmlForm.DocumentElement.GetElementsByTagName("header")[0];
    }

    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The query values are copied into text boxes, so they are posted back and stay available
        // to the handlers.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        string imgsrc = "", left = "", top = "", width = "", height = "";
        if (textEleH.Text != "")
        {
            // The loop has no break, so if several children have the same name, the last one's
            // values fill the form.
            foreach (XmlNode xn in dgHeader.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    imgsrc = xn.InnerText;
                    left = LayUtil.GetAttribute(xn, "left");
                    top = LayUtil.GetAttribute(xn, "top");
                    width = LayUtil.GetAttribute(xn, "width");
                    height = LayUtil.GetAttribute(xn, "height");
                }
            }
        }

        textImgSrc.Text = imgsrc;
        textLeft.Text = left;
        textTop.Text = top;
        textWidth.Text = width;
        textHeight.Text = height;
        
        // The delete button is hidden by default and shown further down only when an existing
        // element is being edited.
        imgDel.Visible = false;

        if (this.ViewState["view"].ToString() == "screen")
        {
            imgBack.PostBackUrl = "ReportMngLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"];
        }
        else if (this.ViewState["view"].ToString() == "pdf")
        {
            imgBack.PostBackUrl = "ReportMngPdfLayout.aspx?sys_report_id=" + this.ViewState["sys_report_id"];
        }

        if (textEleH.Text != "")
        {
            imgDel.Visible = true;
        }

        LayUtil.SetFont(form1, Application);
    }
    
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // An empty element name means a new image; otherwise UpdateField either edits the element
        // in place or removes and re-adds it.
        if (textEleH.Text != "")
        {
            UpdateField();
        }
        else
        {
            AddField();
        }

        SaveXML();
        NavigateBack();
    }

    private void AddField()
    {
        XmlElement xeField;

        // The name is generated only for a brand-new image; when UpdateField re-adds a removed
        // element, textEleH keeps its original name.
        if (textEleH.Text == "")
        {
            int maxEi = 0, ei = 0;

            foreach (XmlElement xe in dgHeader.ChildNodes)
            {
                // Matches names that are "image" followed by a number. Example: children image1,
                // image3 and text2 give maxEi 3, so the new element is image4; with no image
                // children it becomes image1.
                if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5) == "image" && xe.Name.Length >= 6 && LayUtil.IsNumeric(xe.Name.Substring(5)))
                {
                    ei = int.Parse(xe.Name.Substring(5));

                    if (ei > maxEi)
                    {
                        maxEi = ei;
                    }
                }
            }

            maxEi++;

            xeField = xmlForm.CreateElement("image" + maxEi.ToString());
        }
        else
        {
            xeField = xmlForm.CreateElement(textEleH.Text);
        }

        // An empty source falls back to the fixed file name "x.gif", so the element never has
        // empty text.
        if (textImgSrc.Text != "")
        {
            xeField.InnerText = textImgSrc.Text;
        }
        else
        {
            xeField.InnerText = "x.gif";
        }

        // A non-numeric left or top falls back to "1", while a non-numeric width or height is
        // stored as an empty attribute.
        if (LayUtil.IsNumeric(textLeft.Text))
        {
            LayUtil.SetAttribute(xeField, "left", textLeft.Text);
        }
        else
        {
            LayUtil.SetAttribute(xeField, "left", "1");
        }
        if (LayUtil.IsNumeric(textTop.Text))
        {
            LayUtil.SetAttribute(xeField, "top", textTop.Text);
        }
        else
        {
            LayUtil.SetAttribute(xeField, "top", "1");
        }
        if (LayUtil.IsNumeric(textWidth.Text))
        {
            LayUtil.SetAttribute(xeField, "width", textWidth.Text);
        }
        else
        {
            LayUtil.SetAttribute(xeField, "width", "");
        }
        if (LayUtil.IsNumeric(textHeight.Text))
        {
            LayUtil.SetAttribute(xeField, "height", textHeight.Text);
        }
        else
        {
            LayUtil.SetAttribute(xeField, "height", "");
        }

        // With radioSDBack checked, the element goes before all existing children, so it comes
        // first in document order. It is appended instead if there is no first child or that child
        // has empty inner XML.
        if (radioSDBack.Checked)
        {
            if (dgHeader.FirstChild != null && dgHeader.FirstChild.InnerXml != "")
            {
                dgHeader.InsertBefore(xeField, dgHeader.FirstChild);
            }
            else
            {
                dgHeader.AppendChild(xeField);
            }
        }
        else
        {
            dgHeader.AppendChild(xeField);
        }
    }

    private void UpdateField()
    {
        if (textEleH.Text == "")
        {
            return;
        }

        // Editing in place keeps the element's position among its siblings. The other branch
        // removes it and calls AddField, which puts it at the start or the end under the same
        // name.
        if (radioMTLayer.Checked)
        {
            foreach (XmlElement xe in dgHeader.ChildNodes)
            {
                if (xe.Name == textEleH.Text)
                {
                    if (textImgSrc.Text != "")
                    {
                        xe.InnerText = textImgSrc.Text;
                    }
                    else
                    {
                        xe.InnerText = "x.gif";
                    }

                    //adjust position
                    if (LayUtil.IsNumeric(textLeft.Text))
                    {
                        LayUtil.SetAttribute(xe, "left", textLeft.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(xe, "left", "1");
                    }
                    if (LayUtil.IsNumeric(textTop.Text))
                    {
                        LayUtil.SetAttribute(xe, "top", textTop.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(xe, "top", "1");
                    }
                    if (LayUtil.IsNumeric(textWidth.Text))
                    {
                        LayUtil.SetAttribute(xe, "width", textWidth.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(xe, "width", "");
                    }
                    if (LayUtil.IsNumeric(textHeight.Text))
                    {
                        LayUtil.SetAttribute(xe, "height", textHeight.Text);
                    }
                    else
                    {
                        LayUtil.SetAttribute(xe, "height", "");
                    }
                    break;
                }
            }
        }
        else
        {
            foreach (XmlElement xe in dgHeader.ChildNodes)
            {
                if (xe.Name == textEleH.Text)
                {
                    // The loop ends right after the removal because the node list it is walking
                    // has just changed.
                    dgHeader.RemoveChild(xe);
                    AddField();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false for any view other than "screen" or "pdf", without saving.
    /// </summary>
    public bool SaveXML()
    {
        string reportId = this.ViewState["sys_report_id"].ToString();
        if (this.ViewState["view"].ToString() == "screen")
        {
            return ReportingDA.SaveReport(reportId, xmlForm);
        }
        else if (this.ViewState["view"].ToString() == "pdf")
        {
            return ReportingDA.SaveReportPdf(reportId, xmlForm);
        }
        return false;
    }

    /// <summary>
    /// The element is removed and saved only in edit mode; with no element name, this just returns
    /// to the layout page.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode xn in dgHeader.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    dgHeader.RemoveChild(xn);
                    break;
                }
            }

            SaveXML();
        }

        NavigateBack();
    }

    /// <summary>
    /// For a view other than "screen" or "pdf" there is no redirect, and the current page is
    /// rendered again.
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
