// The tree element of a form (FormEditTree.aspx), which the first commit lacks: the form designer opens it
// through FormDesignerSave with form=, reqclass= and element=tree (the solutions form's category tree). As the
// designer's other element pages (FormEditStat, ...): the form's XML is loaded from the query string, the
// tree's caption, place, size and font are saved in its "tree" element, delete removes the element; both
// return to the form designer.
using System;
using System.Xml;

public partial class FormEditTree : System.Web.UI.Page
{
    public XmlDocument xmlForm;

    // The tree's attributes, each shown in the text box of the same name with "text" before it.
    private static readonly string[] aryAttr = { "caption", "left", "top", "width", "height", "font-family", "font-size" };

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        if (xmlForm.DocumentElement == null)
        {
            Response.End();
            return;
        }
        if (!IsPostBack)
        {
            XmlElement xe = TreeNode();
            foreach (string strAttr in aryAttr)
                Box(strAttr).Text = xe != null ? LayUtil.GetAttribute(xe, strAttr) : "";
            btnDel.Visible = xe != null;
        }
        LayUtil.SetFont(form1, Application);
    }

    private System.Web.UI.WebControls.TextBox Box(string strAttr)
    {
        return (System.Web.UI.WebControls.TextBox)form1.FindControl("text" + strAttr.Replace("-", ""));
    }

    private XmlElement TreeNode()
    {
        foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node is XmlElement && node.Name == "tree")
                return (XmlElement)node;
        }
        return null;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        foreach (string strAttr in new string[] { "left", "top", "width", "height", "font-size" })
        {
            if (Box(strAttr).Text.Trim() != "" && !LayUtil.IsNumeric(Box(strAttr).Text.Trim()))
            {
                lbMsg.Text = "The " + strAttr + " must be a number.";
                return;
            }
        }
        XmlElement xe = TreeNode();
        if (xe == null)
        {
            xe = xmlForm.CreateElement("tree");
            xmlForm.DocumentElement.AppendChild(xe);
        }
        foreach (string strAttr in aryAttr)
            LayUtil.SetAttribute(xe, strAttr, Box(strAttr).Text.Trim());
        SaveAndBack();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        XmlElement xe = TreeNode();
        if (xe != null)
            xmlForm.DocumentElement.RemoveChild(xe);
        SaveAndBack();
    }

    private void SaveAndBack()
    {
        string strForm = LayUtil.GetQueryString(Request, "form");
        string strClass = LayUtil.GetQueryString(Request, "reqclass");
        if (!FormDesignerDA.SaveFormXML(strForm, strClass, xmlForm.InnerXml))
        {
            lbMsg.Text = "Failed to update database.";
            return;
        }
        Response.Redirect("FormDesigner.aspx?form=" + Server.UrlEncode(strForm) + "&reqclass=" + Server.UrlEncode(strClass));
    }
}
