/*
 * Lets an administrator add, edit or delete one statistic element inside a form layout stored as
 * XML. On every request Page_Load checks the admin login and MyInit reloads the XML. On the first
 * request only, InitCtrl copies the query string into hidden text boxes and fills the controls
 * from the named element, or from defaults. On save, UpdateField or AddField changes the in-memory
 * XML, SaveXML writes it to the store chosen by whichever hidden context box is filled, and
 * NavigateBack redirects to the designer page. Delete removes the element and goes through the
 * same save and redirect path.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI;
using System.Xml;
using Infragistics.WebUI.UltraWebChart;

public partial class Admin_FormEditStat : System.Web.UI.Page {
    /// <summary>
    /// Rebuilt by MyInit on every request, postbacks included, so the click handlers edit a freshly
    /// loaded document and not one kept from the first request.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session,Response);

        // Runs before the IsPostBack test because the save and delete handlers fire after
        // Page_Load and need xmlForm already loaded.
        MyInit();

        // Controls are filled only on the first request, so values the user posts back are not
        // overwritten before the click handlers read them.
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit() {
        LayUtil.SetFont(form1,Application);

        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }


    private void InitCtrl() {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The hidden boxes carry the query-string context across postbacks, and every later method
        // reads them instead of Request.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");

        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

        // Defaults apply when no element is named or no child matches it.
        string strval = "Total {{request}}s";
        string font = Application["appfont"].ToString();
        string fontSize = Application["appdeffontpx"].ToString();
        string fontColor = "#000000";
        string left = "";
        string top = "";
        string strSiteid = "";

        if (textEleH.Text != "")
        {
            // There is no break here, so if several children share the name, the last one supplies
            // the values.
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    strval = node.InnerText;

                    font = LayUtil.GetAttribute(node, "font-family");
                    fontSize = LayUtil.GetAttribute(node, "font-size");
                    fontColor = LayUtil.GetAttribute(node, "color");
                    left = LayUtil.GetAttribute(node, "left");
                    top = LayUtil.GetAttribute(node, "top");
                    strSiteid = LayUtil.GetAttribute(node, "sys_siteid");
                }
            }
        }

        ddStatItem.Items.Clear();
        // Each item's display text has {{request}} replaced by RplTm, while its value keeps the
        // raw template. The raw template is what is stored as the node's text, which is why the
        // SelectedValue assignment below can match it.
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total {{request}}s"), "Total {{request}}s");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total Open {{request}}s"), "Total Open {{request}}s");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total Open {{request}}s Inside SLA"), "Total Open {{request}}s Inside SLA");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total Open {{request}}s Outside SLA"), "Total Open {{request}}s Outside SLA");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "New {{request}}s Today"), "New {{request}}s Today");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "{{request}}s Closed Today"), "{{request}}s Closed Today");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "{{request}}s Closed Inside SLA Today"), "{{request}}s Closed Inside SLA Today");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "{{request}}s Closed Outside SLA Today"), "{{request}}s Closed Outside SLA Today");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total Open {{request}}s Inside Response Time"), "Total Open {{request}}s Inside Response Time");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total Open {{request}}s Outside Response Time"), "Total Open {{request}}s Outside Response Time");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total Closed {{request}}s Closed Inside Response Time"), "Total Closed {{request}}s Closed Inside Response Time");
        ddStatItem.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.RplTm(Application, "Total Closed {{request}}s Closed Outside Response Time"), "Total Closed {{request}}s Closed Outside Response Time");
        ddStatItem.Items.Add(item);

        ddStatItem.SelectedValue = strval;

        textLeft.Text = left;
        textTop.Text = top;

        ddFont.Items.Clear();
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(item);

        ddFont.SelectedValue = font;

        // Offers sizes 8 through 48 inclusive. The loop stops when i reaches 49.
        int i = 0;
        for (i = 8; i < 49; i++)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(item);
        }

        ddFontSize.SelectedValue = fontSize;

        // Setting the same color for background and text makes the box show a solid swatch of the
        // chosen color.
        textFieldColor.Style.Add("background-color", fontColor);
        textFieldColor.Style.Add("color", fontColor);
        textFieldColor.Text = fontColor;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(fontColor);

        //site
        ddSite.Items.Clear();
        // The blank first entry lets the user choose no site, which is saved as an empty
        // sys_siteid attribute.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        ddSite.Items.Add(item);
        DataSet ds = UserDA.GetComSites("");
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_siteid"].ToString(), dr["sys_siteid"].ToString());
            ddSite.Items.Add(item);
        }
        ddSite.SelectedValue = strSiteid;


        // The back link is set only for the form and search-form contexts; quick-info and
        // result-set pages get no target here.
        if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
        }
        else if(textSrchFormH.Text!="")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }

        // Delete is offered only when an existing element is being edited.
        imgDel.Visible = false;
        if (textEleH.Text != "")
        {
            imgDel.Visible = true;
        }
    }



    /// <summary>
    /// A named element means edit; no name means add. If saving fails, an alert is queued and the
    /// page renders again without navigating away.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e) {
        if (textEleH.Text != "")
        {
            UpdateField();
        }
        else
        {
            AddField();
        }
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        NavigateBack();
    }

    private void AddField() {
        int iStatId = 0;
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // Counts only names made of "sys_stat" plus a numeric suffix. For example, existing
            // sys_stat3 and sys_stat7 give a maximum of 7, so the new element is sys_stat8. With
            // none present, the new element is sys_stat1.
            if ((node.Name.Length >= 8) && (node.Name.Substring(0, 8) == "sys_stat") &&
               ((node.Name.Length >= 9) && LayUtil.IsNumeric(node.Name.Substring(8))))
            {
                int inode = int.Parse(node.Name.Substring(8));
                if (inode > iStatId)
                    iStatId = inode;
            }
        }
        iStatId++;

        
        XmlElement xnode = xmlForm.CreateElement("sys_stat" + iStatId.ToString());

        xnode.InnerText = ddStatItem.SelectedValue;
        LayUtil.SetAttribute(xnode, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(xnode, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(xnode, "color", textFieldColor.Text);

        // A left or top value that is not numeric is stored as "1".
        if(LayUtil.IsNumeric(textLeft.Text))
           LayUtil.SetAttribute(xnode, "left", textLeft.Text);
        else
           LayUtil.SetAttribute(xnode, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text))
            LayUtil.SetAttribute(xnode, "top", textTop.Text);
        else
            LayUtil.SetAttribute(xnode, "top", "1");

        LayUtil.SetAttribute(xnode, "sys_siteid", ddSite.SelectedValue);
        

        // GetElementsByTagName searches all descendants. New stats go ahead of the first
        // sys_button1 found and are appended at the end when there is none.
        XmlNodeList xmlNodes = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if (xmlNodes.Count > 0)
            xmlForm.DocumentElement.InsertBefore(xnode, xmlNodes[0]);
        else
            xmlForm.DocumentElement.AppendChild(xnode);
    }


    private void UpdateField() {
        // Guards against a call with no element named, so nothing is touched.
        if (textEleH.Text == "")
            return;
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name == textEleH.Text)
            {
                node.InnerText = ddStatItem.SelectedValue;
                LayUtil.SetAttribute(node, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(node, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(node, "color", textFieldColor.Text);

                if (LayUtil.IsNumeric(textLeft.Text))
                    LayUtil.SetAttribute(node, "left", textLeft.Text);
                else
                    LayUtil.SetAttribute(node, "left", "1");
                if (LayUtil.IsNumeric(textTop.Text))
                    LayUtil.SetAttribute(node, "top", textTop.Text);
                else
                    LayUtil.SetAttribute(node, "top", "1");

                LayUtil.SetAttribute(node, "sys_siteid", ddSite.SelectedValue);

                // Only the first child with the matching name is updated.
                break;
            }
        }
    }

    /// <summary>
    /// Picks the target by priority: form, then quick info, then result set, then search form. The
    /// whole document is serialized through InnerXml. If no context is set, nothing is written and
    /// the method still returns true.
    /// </summary>
    public bool SaveXML() {
        if (textFormH.Text != "")
        {
            return FormDesignerDA.SaveFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
        }
        else if (textQukInfoH.Text != "")
        {
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if (textRessetH.Text != "")
        {
            // Result-set layouts are stored per user, keyed by the session user as well as the
            // result-set name.
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }

    /// <summary>
    /// With no element named, this only navigates back. Otherwise it removes the first matching
    /// child and saves.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e) {
        if (textEleH.Text != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    // Breaking right after RemoveChild stops enumeration of the live child list
                    // that has just changed.
                    xmlForm.DocumentElement.RemoveChild(node);
                    break;
                }
            }

            SaveXML();
        }

        NavigateBack();
    }

    /// <summary>
    /// Redirect targets mirror the back link set in InitCtrl. For quick-info or result-set contexts
    /// no redirect happens, and the current page renders again.
    /// </summary>
    private void NavigateBack() {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }
        else if (textQukInfoH.Text != "")
        {
           
        }
    }
}
