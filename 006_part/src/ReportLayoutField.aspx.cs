/*
 * Lets an administrator edit the display settings of one column in a report layout, for either the
 * screen layout or the PDF layout. On the first request, Page_Load checks access and copies
 * sys_report_id and view from the query string into ViewState, and every later postback depends on
 * those values. MyInit reloads the layout XML on every request, so xmlForm is current for both of
 * its users. InitCtrl fills the controls from the chosen element on first load. imgSave_Click
 * writes the control values back into that XML, saves it and redirects to the matching layout
 * page.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;

public partial class ReportLayoutField : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // Kept in ViewState so that MyInit, SaveXML and NavigateBack read the same report id
            // and view on every postback.
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            ViewState["view"] = LayUtil.GetQueryString(Request, "view"); 
            String id = ViewState["sys_report_id"].ToString();
            // A non-numeric report id stops the response before any XML is loaded.
            if (!LayUtil.IsNumeric(id))
            {
                Response.End();
                return;
            }
            // The Admin user skips the per-report check. Other users are turned away only when the
            // report's sys_report_resaccess is "true" and UserAllowed refuses them.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow dr = ReportingDA.GetReportInfo(id).Tables[0].Rows[0];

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
        // Runs on postbacks too, because xmlForm is a plain field that must be loaded again each
        // request before UpdateField edits it.
        MyInit();
        if (!this.IsPostBack)
        {
            InitCtrl();
        }
    }

    /// <summary>
    /// Layout XML for the current view, filled by MyInit and saved by SaveXML.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    /// <summary>
    /// Chooses the screen or PDF layout by the view value; any other value leaves xmlForm null.
    /// </summary>
    private void MyInit()
    {
        String id = ViewState["sys_report_id"].ToString();
        if (ViewState["view"].ToString() == "screen")
        {
            xmlForm = ReportingDA.LoadReportXml(id);
        }
        else if (ViewState["view"].ToString() == "pdf")
        {
            xmlForm = ReportingDA.LoadReportPdfXml(id);
        }        
        LayUtil.SetFont(form1, Application);
    }    

    /// <summary>
    /// Fills the editing controls once, on first load. The element query value names the column's
    /// XML element. Each child of the root whose name starts with "detail", in any case, is
    /// scanned, and a matching child overwrites the defaults, so a match in a later detail section
    /// wins. With no element, or no match, the placeholder texts and defaults such as width 60 and
    /// center alignment remain.
    /// </summary>
    private void InitCtrl()
    {
       
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
      
        // textEleH carries the element name across postbacks, so imgSave_Click knows which element
        // to update.
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        String fieldName = "Enter DB Field";
        String heading = "Enter Heading";
        String fontfamily = Application["appfont"].ToString();
        String fontsize = Application["appdeffontpx"].ToString();
        String fontcolor = "#000000";
        String fieldwidth = "60";
        String alignment = "center";
        string headingalignment = "center";
        String showfilter = "yes";

        if (textEleH.Text != "")
        {
            foreach (XmlNode objNode in xmlForm.DocumentElement.ChildNodes)
            {
                // The length test keeps Substring from throwing on names shorter than six
                // characters.
                if ((objNode.Name.Length >= 6) && (objNode.Name.Substring(0, 6).ToLower() == "detail"))
                {
                    foreach (XmlNode objNode1 in objNode.ChildNodes)
                    {
                        if (objNode1.Name == textEleH.Text)
                        {
                            fieldName = objNode1.InnerText;
                            heading = LayUtil.GetAttribute(objNode1, "heading");
                            fontfamily = LayUtil.GetAttribute(objNode1, "font-family");
                            fontsize = LayUtil.GetAttribute(objNode1, "font-size");
                            fontcolor = LayUtil.GetAttribute(objNode1, "color");
                            fieldwidth = LayUtil.GetAttribute(objNode1, "width");
                            alignment = LayUtil.GetAttribute(objNode1, "align");
                            headingalignment = LayUtil.GetAttribute(objNode1, "headingalign");
                            showfilter = LayUtil.GetAttribute(objNode1, "showfilter");
                            lbFieldName.Text = objNode1.InnerText;
                        }
                    }
                }
            }
        }

        textHeading.Text = heading;

        ddFont.Items.Clear();
        DropDownItem option = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(option);
        option = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(option);
        option = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(option);
        option = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(option);
        ddFont.SelectedValue = fontfamily;

        // Offers sizes 8 through 20, thirteen entries in all.
        for (int j = 8; j < 21; j++)
        {
            option = new DropDownItem(j.ToString(), j.ToString());
            ddFontSize.Items.Add(option);
        }
        ddFontSize.SelectedValue = fontsize;

        // Background and text share the same colour, so the box shows as a plain swatch of the
        // stored value.
        textFieldColor.Style.Add("background-color", fontcolor);
        textFieldColor.Style.Add("color", fontcolor);
        textFieldColor.Text = fontcolor;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(fontcolor);

        // A non-numeric stored width leaves textWidth at its markup value.
        if (LayUtil.IsNumeric(fieldwidth))
        {
            textWidth.Text = fieldwidth;
        }
        // Only an explicit "no" clears the filter box; any other value shows it checked.
        if (showfilter == "no")
        {
            chkFilter.Checked = false;
        }
        else
        {
            chkFilter.Checked = true;
        }
        // The back button posts to the layout manager for the current view, and any view other
        // than screen goes to the PDF one.
        imgBack.PostBackUrl = (ViewState["view"].ToString() == "screen" ? "ReportMnglayout.aspx" : "ReportMngPdfLayout.aspx") + "?sys_report_id=" + ViewState["sys_report_id"].ToString();

        ddAlign.Items.Clear();
        option = new DropDownItem("Center", "center");
        ddAlign.Items.Add(option);
        option = new DropDownItem("Left", "left");
        ddAlign.Items.Add(option);
        option = new DropDownItem("Right", "right");
        ddAlign.Items.Add(option);
        // An empty stored align selects left, while the center default applies only when no
        // element matched.
        if (alignment == "")
        {
            ddAlign.SelectedValue = "left";
        }
        else
        {
            ddAlign.SelectedValue = alignment;
        }

        ddHeaderAlign.Items.Clear();
        option = new DropDownItem("Center", "center");
        ddHeaderAlign.Items.Add(option);
        option = new DropDownItem("Left", "left");
        ddHeaderAlign.Items.Add(option);
        option = new DropDownItem("Right", "right");
        ddHeaderAlign.Items.Add(option);
        // Same rule as the field alignment: an empty stored headingalign selects left.
        if (headingalignment == "")
        {
            ddHeaderAlign.SelectedValue = "left";
        }
        else
        {
            ddHeaderAlign.SelectedValue = headingalignment;
        }

        LayUtil.SetFont(form1, Application);        
    }

    /// <summary>
    /// UpdateField runs only when a column element was chosen; the XML is saved and the page
    /// redirected either way.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            UpdateField();
        }
        SaveXML();
        NavigateBack();
    }

    private void UpdateField()
    {
        // As in InitCtrl, every detail section is searched, so a column found in a later detail
        // section is updated too.
        if (textEleH.Text == "") return;
        foreach (XmlNode objNode in xmlForm.DocumentElement.ChildNodes)
        {
            if ((objNode.Name.Length >= 6) && (objNode.Name.Substring(0, 6).ToLower() == "detail"))
            {
                foreach (XmlElement el in objNode.ChildNodes)
                {
                    if (el.Name == textEleH.Text)
                    {
                        LayUtil.SetAttribute(el, "heading", textHeading.Text);
                        LayUtil.SetAttribute(el, "font-family", ddFont.SelectedValue);
                        LayUtil.SetAttribute(el, "font-size", ddFontSize.SelectedValue);
                        LayUtil.SetAttribute(el, "color", textFieldColor.Text);
                        // A non-numeric width leaves the element's existing width attribute as it
                        // was.
                        if (LayUtil.IsNumeric(textWidth.Text))
                        {
                            LayUtil.SetAttribute(el, "width", textWidth.Text);
                        }
                        LayUtil.SetAttribute(el, "align", ddAlign.SelectedValue);
                        LayUtil.SetAttribute(el, "headingalign", ddHeaderAlign.SelectedValue);
                        if (chkFilter.Checked)
                        {
                            LayUtil.SetAttribute(el, "showfilter", "yes");
                        }
                        else
                        {
                            LayUtil.SetAttribute(el, "showfilter", "no");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes xmlForm through the store that matches the view, and returns false without saving for
    /// any other view.
    /// </summary>
    public bool SaveXML()
    {
        String id = ViewState["sys_report_id"].ToString();
        if (ViewState["view"].ToString() == "screen")
        {
            return ReportingDA.SaveReport(id, xmlForm);
        }
        else if (ViewState["view"].ToString() == "pdf")
        {
            return ReportingDA.SaveReportPdf(id, xmlForm);
        }
        return false;
    }

    /// <summary>
    /// Any view other than screen returns to the PDF layout page, as imgBack does.
    /// </summary>
    private void NavigateBack()
    {
        if (ViewState["view"].ToString() == "screen")
        {
            Response.Redirect("ReportMngLayout.aspx?sys_report_id=" + ViewState["sys_report_id"].ToString());
        }
        else
        {
            Response.Redirect("ReportMngPdfLayout.aspx?sys_report_id=" + ViewState["sys_report_id"].ToString());
        }
    }

}
