/*
 * Lets a user edit the width, height and maximum row count stored on the first resultset element
 * of a form definition held as XML. Each request checks the admin login, then loads the document
 * for the session user. On first load only, the query values go into hidden boxes and the three
 * attributes into text boxes. Saving writes accepted values back onto that element and stores the
 * whole document. It then redirects to the result-set designer; a failed save shows an alert
 * instead.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Infragistics.Web.UI.ListControls;

public partial class Admin_FormEditRS : System.Web.UI.Page
{
    public DataSet ds;
    /// <summary>
    /// Reloaded by MyInit on every request; InitCtrl reads it and imgSave_Click changes it in
    /// memory before SaveXML stores it.
    /// </summary>
    public XmlDocument xmlForm;
    public Hashtable htROUser;

    #region Page Event

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before MyInit, which depends on Session["User"].
        LayUtil.CheckLoginAdmin(Session,Response);
            
        // Runs on every request, postbacks included, because imgSave_Click edits and saves this
        // loaded document.
        MyInit();

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit()
    {
        // Session["User"] must be non-null, or ToString throws before any control is filled.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }

    #endregion


    #region Init Ctrl
    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        // The first resultset element is assumed to exist; each of the three attributes is read
        // from it.
        textWidth.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width");
        textHeight.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height");
        textPageSize.Text = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");

        // The query values are copied into hidden text boxes so they survive postbacks and can
        // rebuild the return URL.
        imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;

        LayUtil.SetFont(this.form1, Application);
    }
    #endregion

    #region Save button

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        //Save desiger
        if (textWidth.Text == "" || LayUtil.IsNumeric(textWidth.Text))
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0],
                "width", textWidth.Text);
        }
        if (textHeight.Text == "" || LayUtil.IsNumeric(textHeight.Text))
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0],
                "height", textHeight.Text);
        }
        // Unlike width and height, maxrows needs a number, so an empty box leaves the stored value
        // unchanged.
        if (LayUtil.IsNumeric(textPageSize.Text))
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0],
                "maxrows", textPageSize.Text);
        }

        // On failure there is no redirect, so the page stays open with the entered values.
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        NavigateBack();
    }

    /// <summary>
    /// Stores the whole document's InnerXml under the resultset name and user, and returns false
    /// only when FormDesignerDA reports a failed save.
    /// </summary>
    public bool SaveXML()
    {
        // save resultset
        if (textRessetH.Text != "")
        {
            // With no resultset name in the query string nothing is written, and true is still
            // returned.
            if (!FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml))
                return false;
        }

        return true;
    }

    #endregion

    #region Navigate Back
    private void NavigateBack()
    {
        // Builds the same target as imgBack's PostBackUrl, from the hidden boxes filled on first
        // load.
        Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text
            + "&resultset=" + textRessetH.Text);
    }
    #endregion

}
