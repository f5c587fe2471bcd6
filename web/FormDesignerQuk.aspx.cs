/*
 * Lets an admin place the elements of a quick-info form by position. MyInit loads the form XML and
 * adds an HTML editor for each element marked htmleditor, and InitCtrl sets up the snap-to-grid
 * toolbox button. On postback PrepareXML copies element positions from the request into the XML
 * before SaveXML stores it. The snap setting is held in session and shared by all four grid
 * buttons.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Telerik.Web.UI;
using System.Collections;

public partial class Admin_FormDesignerQuk : System.Web.UI.Page
{
    public XmlDocument xmlForm;
    public Hashtable htmlNodes;
    public string phName = "MyHtml";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        MyInit();
        InitCtrl();
        if (IsPostBack)
        {
            PrepareXML();
            SaveXML();
        }
    }
    //initialize toolbox for various form
    #region Initialize ToolBox
    private System.Web.UI.WebControls.ImageButton GetImgButton()
    {
        // Stores the form query value in view state and picks one of four grid buttons: login
        // forms, banner forms, monitor, or any other form.
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        string form = this.ViewState["form"].ToString();
        System.Web.UI.WebControls.ImageButton theImgButton;

        if (form == "loginuser" || form == "standaloneloginuser" || form == "standaloneloginenduser")
        {
            theImgButton = imgGridSwitch1;
        }
        else if (form == "banner" || form == "adminbanner")
        {
            theImgButton = imgGridSwitch2;
        }
        else if (form == "monitor" )
        {
            theImgButton = imgGridSwitch3;
        }
        else
        {
            theImgButton = imgGridSwitch4;
        }
        return theImgButton;
    }
    private void InitCtrl()
    {
        ImageButton btnSwitchToGrid = GetImgButton();
        SetSnapImg(btnSwitchToGrid);

        // Handlers are attached on every request, because events wired in code must exist again
        // when the postback is processed.
        this.imgGridSwitch1.Click += new ImageClickEventHandler(Snap2Grid_Click);
        this.imgGridSwitch2.Click += new ImageClickEventHandler(Snap2Grid_Click);
        this.imgGridSwitch3.Click += new ImageClickEventHandler(Snap2Grid_Click);
        this.imgGridSwitch4.Click += new ImageClickEventHandler(Snap2Grid_Click);
    }

    private void SetSnapImg(ImageButton img)
    {
        // A missing session value counts as snap off.
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            img.ToolTip = "Snap to Grid OFF";
            img.ImageUrl = "Application_Images/32x32/snap_to_grid_on.png";
        }
        else
        {
            img.ImageUrl = "Application_Images/32x32/snap_to_grid_off.png";
            img.ToolTip = "Snap to Grid ON";
        }
    }
    //drop down menu snap to grid button 0
    protected void Snap2Grid_Click(object sender, ImageClickEventArgs e)
    {
        // Toggles between "true" and "false"; the image is refreshed on the button that was
        // clicked, which may differ from the one GetImgButton picked.
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            Session["SnapGrid"] = "true";
        }
        else
        {
            Session["SnapGrid"] = "false";
        }

        SetSnapImg((ImageButton)sender);

    }
    #endregion Initialize ToolBox

    //xml admin
    private void MyInit()
    {
        // Runs on every request so the editors exist before postback data is processed.
        this.xmlForm = FormXMLUtil.LoadXML(Request);

        this.htmlNodes = new Hashtable();
        foreach (XmlNode nodeHtml in this.xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(nodeHtml, "htmleditor") == "true")
            {
                this.htmlNodes.Add(this.htmlNodes.Count.ToString(), nodeHtml);
            }
        }
        AddHtml();
    }
    private void AddHtml()
    {
        for (int i = 0; i < this.htmlNodes.Count; i++)
        {
            RadEditor htmleditor = new RadEditor();
            // Editor size comes from htmleditorwidth and htmleditorheight; editor n gets ID
            // html{n} and goes into phHtml{n} when that placeholder exists.
            htmleditor.Width = new Unit(LayUtil.GetAttribute((System.Xml.XmlNode)(this.htmlNodes[i.ToString()]), "htmleditorwidth"));
            htmleditor.Height = new Unit(LayUtil.GetAttribute((System.Xml.XmlNode)(this.htmlNodes[i.ToString()]), "htmleditorheight"));
            htmleditor.ID = "html" + i.ToString();

            PlaceHolder p = (PlaceHolder)this.aspnetForm.FindControl("phHtml" + i.ToString());
            if (p != null)
            {
                p.Controls.Add(htmleditor);
            }
        }
    }

    #region admin page : btn save form
    private bool SaveXML()
    {
        bool ret = true;
        string _quickinfo = LayUtil.GetQueryString(Request, "quickinfo");
        if (_quickinfo != "")
        {
            // Saves only when a quickinfo name is present; otherwise nothing is written and true
            // is returned.
            return FormDesignerDA.SaveQukInfoFormXML(_quickinfo, this.xmlForm.InnerXml);
        }
        return ret;
    }

    /// <summary>
    /// Turns a position into a string of at least 1: empty gives "1", "px" anywhere strips the last
    /// two characters, and a parsed value below 1 gives "1", e.g. "40px" → "40", "-3" → "1". Text
    /// that doesn't parse is returned as it is after stripping.
    /// </summary>
    private string CheckPos(string strLoc)
    {
        if (strLoc ==null || strLoc ==string.Empty)
        { return "1";}
        if (strLoc.ToLower().IndexOf("px") != -1)
        {
            strLoc = strLoc.Substring(0, strLoc.Length - 2);
        }
        try
        {
            int i = int.Parse(strLoc);
            if (i < 1)
            { return "1"; }
        }
        catch { }
        return strLoc;
    }
    private bool PrepareXML()
    {
        // Positions arrive as "top,left" query values: ele_toolbox for the toolbox and ele_{name}
        // for each element.
        string strPosition = LayUtil.GetQueryString(Request, "ele_toolbox");
        string strTop = strPosition.Substring(0, strPosition.IndexOf(","));
        string strLeft = strPosition.Substring(strPosition.IndexOf(",") + 1);
        strTop = CheckPos(strTop);
        strLeft = CheckPos(strLeft);

        LayUtil.SetAttribute(this.xmlForm.DocumentElement, "toolboxtop", strTop);
        LayUtil.SetAttribute(this.xmlForm.DocumentElement, "toolboxleft", strLeft);

        foreach (XmlElement node in this.xmlForm.DocumentElement.ChildNodes)
        {
            // Elements whose names start with sys_b, in any letter case, keep their stored
            // position, while names shorter than five characters are always updated.
            if (node.Name.Length < 5 || node.Name.Substring(0, 5).ToLower() != "sys_b")
            {
                strPosition = LayUtil.GetQueryString(Request, "ele_" + node.Name);
                strTop = strPosition.Substring(0, strPosition.IndexOf(","));
                strLeft = strPosition.Substring(strPosition.IndexOf(",") + 1);
                strTop = CheckPos(strTop);
                strLeft = CheckPos(strLeft);
                node.SetAttribute("top", strTop);
                node.SetAttribute("left", strLeft);
            }
        }

        return true;
    }
    #endregion
}
