/*
 * Backs a layout page for a search form whose XML is chosen by the searchform query value. On
 * every request MyInit loads the XML and collects the child nodes flagged htmleditor="true". It
 * puts a RadEditor into each matching placeholder, and then InitCtrl wires the snap-to-grid
 * button. On any postback PrepareXML copies the "top,left" pairs, read through
 * LayUtil.GetQueryString, into the XML, and SaveXML stores it. The snap-to-grid choice is kept in
 * Session["SnapGrid"] as "true" or "false" across requests.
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
using Telerik.Web.UI;
using System.Xml;

public partial class Admin_FormDesignerSrch : System.Web.UI.Page
{
    public string phName = "MyHtml";

    public Hashtable htmlNodes;
    public XmlDocument xmlForm;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        MyInit();

        // InitCtrl runs on every request because a handler attached in code must be attached again
        // on each postback for Snap2Grid_Click to fire.
        InitCtrl();

        // Saving happens on every postback, including the one raised by the snap-to-grid button.
        // It runs before that button's click handler, because Page_Load precedes control events.
        if (IsPostBack)
        {
            // Save form
            PrepareXML();
            SaveXML();
        }
    }


    /// <summary>
    /// Init control event
    /// </summary>
    private void InitCtrl()
    {
        SetSnapImg();

        imgGridSwitch4.Click += new ImageClickEventHandler(Snap2Grid_Click);
    }
        
    private void SetSnapImg()
    {
        // A missing session value is treated the same as "false".
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            imgGridSwitch4.ImageUrl = "Application_Images/32x32/snap_to_grid_on.png";
            imgGridSwitch4.ToolTip = "Snap to Grid OFF";
        }
        else
        {
            imgGridSwitch4.ImageUrl = "Application_Images/32x32/snap_to_grid_off.png";
            imgGridSwitch4.ToolTip = "Snap to Grid ON";
        }
    }



    /// <summary>
    /// Flips the session flag and then refreshes the button, because SetSnapImg already ran in
    /// Page_Load with the old value.
    /// </summary>
    protected void Snap2Grid_Click(object sender, ImageClickEventArgs e)
    {
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            Session["SnapGrid"] = "true";
        }
        else
        {
            Session["SnapGrid"] = "false";
        }

        SetSnapImg();
    }


    /// <summary>
    /// Init values
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request);

        // Init values
        htmlNodes = new Hashtable();

		// Find HTML editor
		foreach(XmlNode node in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(node, "htmleditor") == "true")
            {
                // Each key is the count before insertion, as a string: "0", "1", and so on. This
                // lets AddHtml look up nodes by index in document order.
                htmlNodes.Add(htmlNodes.Count.ToString(), node);
            }
        }

        // Add html editor
        AddHtml();
    }

    /// <summary>
    /// Create html editor
    /// </summary>
    private void AddHtml()
    {
        int htmlCnt = htmlNodes.Count;

        for (int i = 0; i < htmlCnt; i++)
        {
            RadEditor radEditor = new RadEditor();
            // The size strings come from the flagged node's htmleditorwidth and htmleditorheight
            // attributes and are parsed by Unit's string constructor.
            radEditor.Width = new System.Web.UI.WebControls.Unit(LayUtil.GetAttribute(htmlNodes[i.ToString()] as XmlNode, "htmleditorwidth"));
            radEditor.Height = new System.Web.UI.WebControls.Unit(LayUtil.GetAttribute(htmlNodes[i.ToString()] as XmlNode, "htmleditorheight"));
            radEditor.ID = "html" + i.ToString();

            // Editor i goes into the placeholder named phHtml plus i when the page has one.
            // Otherwise the editor is created but never added.
            PlaceHolder phHtml = aspnetForm.FindControl("phHtml" + i.ToString()) as PlaceHolder;

            if(phHtml != null)
            {
                phHtml.Controls.Add(radEditor);
            }
        }
    }

    /// <summary>
    /// Returns true only when strField names a column whose ColType is "DateTime" in the table
    /// mapped from searchform. enduserrequest maps to request, searchselectenduser maps to euser,
    /// and any other value is used as it is. The first column with a matching name decides the
    /// result.
    /// </summary>
    public bool IsDataField(string strField)
    {
        string tblView = LayUtil.GetQueryString(Request, "searchform");

        if (tblView == "enduserrequest")
            tblView = "request";
        else if (tblView == "searchselectenduser")
            tblView = "euser";

        DataSet dsTable = DataDesignDA.GetTblCol(tblView);

        foreach (DataRow dr in dsTable.Tables[0].Rows)
        {
            if (dr["ColName"].ToString() == strField)
            {
                if (dr["ColType"].ToString() == "DateTime")
                    return true;
                else
                    return false;
            }
        }

        return false;
    }


    /// <summary>
    /// Save form
    /// </summary>
    /// <returns>Success or not</returns>
    private bool SaveXML()
    {
        bool blnReturn = true;

        // Stores the XML under the searchform key. With an empty key nothing is stored and true is
        // returned.
        string strSearchForm = LayUtil.GetQueryString(Request, "searchform");

        // Save general layout
        if (strSearchForm != "")
        {
            return FormDesignerDA.SaveSrchForm(strSearchForm, xmlForm.InnerXml);
        }
        
        return blnReturn;
    }


    /// <summary>
    /// Check pos
    /// </summary>
    /// <param name="strLoc">Value</param>
    private string CheckPos(string strLoc)
    {
        // Normalizes one coordinate. Null or empty gives "1", and "25px" gives "25". "-3px" parses
        // to -3 and gives "1". "abc" fails to parse and is returned unchanged.
        if (strLoc == null || strLoc == string.Empty)
            return "1";
        else
        {
            if(strLoc.ToLower().IndexOf("px") != -1)
            {
                // The last two characters are dropped whenever "px" appears anywhere in the text,
                // which assumes it is the suffix.
                strLoc = strLoc.Substring(0, strLoc.Length-2);
            }

            try
            {
                int intLoc = int.Parse(strLoc);

                if(intLoc < 1)
                    return "1";
            }
            catch
            {
            }
            
            return strLoc;
        }
    }

    /// <summary>
    /// Prepare xml
    /// </summary>
    /// <returns>True or false</returns>
    private bool PrepareXML()
    {
        // Each value must contain a comma, and the text before the first comma becomes top while
        // the rest becomes left. With no comma, IndexOf returns -1 and Substring(0, -1) throws
        // ArgumentOutOfRangeException.
        string strResult = LayUtil.GetQueryString(Request, "ele_toolbox");

        string strResult1 = strResult.Substring(0, strResult.IndexOf(","));
        string strResult2 = strResult.Substring(strResult.IndexOf(",") + 1);

        strResult1 = CheckPos(strResult1);
        strResult2 = CheckPos(strResult2);

        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", strResult1);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", strResult2);

        // Change element
        foreach (XmlElement ele in xmlForm.DocumentElement.ChildNodes)
        {
            // Each element's position is looked up by "ele_" plus its tag name, so elements
            // sharing a name get the same position. The foreach casts every child to XmlElement,
            // so a non-element child would fail the cast.
            strResult = LayUtil.GetQueryString(Request, "ele_" + ele.Name);

            strResult1 = strResult.Substring(0, strResult.IndexOf(","));
            strResult2 = strResult.Substring(strResult.IndexOf(",") + 1);

            strResult1 = CheckPos(strResult1);
            strResult2 = CheckPos(strResult2);

            ele.SetAttribute("top", strResult1);
            ele.SetAttribute("left", strResult2);
        }

        return true;
    }
}
