/*
 * Lets an administrator edit the width, height and maxrows attributes of the first resultset
 * element in the user's form XML and store the changed document. Page_Load checks the admin login
 * and reloads the XML on every request, so imgSave_Click edits a fresh copy and not one kept from
 * the first view. The query string values are copied into the ...H text boxes on the first view
 * only. Those boxes then carry the resultset key and the return URL parts across postbacks.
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
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.Xml;

public partial class Admin_FormEditRS : System.Web.UI.Page
{
    public XmlDocument xmlForm;

    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // Runs before the IsPostBack check because imgSave_Click needs xmlForm on the postback as
        // well.
        MyInit();

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    /// <summary>
    /// Init value
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }

    /// <summary>
    /// Init Controls
    /// </summary>
    private void InitCtrl()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;

        // Control ID
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        // The fields start with the current attribute values, so saving untouched fields writes
        // the same values back.
        textWidth.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width");
        textHeight.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height");
        textPageSize.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");

        // Event
        imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;

        // Set font
        LayUtil.SetFont(form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Save value
        if (textWidth.Text == "" || LayUtil.IsNumeric(textWidth.Text))
        {
            LayUtil.SetAttribute(((XmlElement)(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0])), "width", textWidth.Text);
        }

        if (textHeight.Text == "" || LayUtil.IsNumeric(textHeight.Text))
        {
            LayUtil.SetAttribute(((XmlElement)(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0])), "height", textHeight.Text);
        }
        
        // maxrows has no empty-string branch, so it is written only when LayUtil.IsNumeric accepts
        // the text.
        if (LayUtil.IsNumeric(textPageSize.Text))
        {
            LayUtil.SetAttribute(((XmlElement)(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0])), "maxrows", textPageSize.Text);
        }

        // NavigateBack runs whatever SaveXML returns.
        SaveXML();
        NavigateBack();
    }

    /// <summary>
    /// Stores the whole document under the resultset key for the current session user. With an
    /// empty resultset key nothing is stored and true is returned.
    /// </summary>
    public bool SaveXML()
    {
        // Save Result Set
        if (textRessetH.Text != "")
        {
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }

        return true;
    }

    private void NavigateBack()
    {
        Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text);
    }
}
