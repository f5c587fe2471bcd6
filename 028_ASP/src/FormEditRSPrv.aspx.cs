/*
 * Renders a preview of a form's result-set grid and filter dropdown from the form's XML
 * definition, so an admin can pick a column to edit. On every request the page loads the XML,
 * finds the result and filter elements, sizes the filter dropdown, rebuilds one template column
 * per result child and binds sample rows. Each column's cells come from RequestCell. Link-type
 * fields render as image buttons that post to FormEditRSLink.aspx, and all other fields render as
 * text links that post to FormEditRSField.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml; 

public class Admin_FormEditRSPrv : System.Web.UI.Page
{
    /// <summary>
    /// Form definition loaded by MyInit on every request; AddHtml reads the resultset attributes
    /// from it.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// The last child of the root whose name starts with "result" in any letter case, or null when
    /// there is none; AddHtml does nothing while it is null.
    /// </summary>
    public XmlNode dgNode = null;
    /// <summary>
    /// The last root child whose name starts with "filter" in any letter case, or null; AddFilter
    /// does nothing while it is null.
    /// </summary>
    public XmlElement filNode = null;

    protected Infragistics.Web.UI.ListControls.WebDropDown ddFilter;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgResult;
    protected ImageButton imgBack;
    protected ScriptManager ScriptManager1;
    protected TextBox textRessetH;
    protected TextBox textGlobalH;
    protected TextBox textColNameH;
    protected TextBox textColWidthH;
    protected TextBox textMoveColH;
    protected TextBox textTargetIndexH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected HtmlForm aspnetForm;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response); 

        // MyInit must run first, because AddHtml and AddFilter depend on the nodes it finds.
        MyInit();    

        if (!IsPostBack)
        {
            // The hidden boxes keep their query-string values through later postbacks, so they are
            // filled only on the first load.
            InitCtrl(); 
        }

        // The grid columns and their item templates are set in code, so they are rebuilt on every
        // request, postbacks included.
        AddHtml();
        AddFilter(); 
    }

    private void InitCtrl()
    {
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global"); 
        textColNameH.Text = ""; 
        textColWidthH.Text = ""; 
        textMoveColH.Text = ""; 
        textTargetIndexH.Text = ""; 

        // The back button returns to the designer with the same global and resultset values the
        // page was opened with.
        imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text
                + "&resultset=" + textRessetH.Text;

    }

    private void MyInit()
    {
        LayUtil.SetFont(aspnetForm, Application);
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        foreach (XmlElement e in xmlForm.DocumentElement.ChildNodes)
        {

            // This does not stop at the first match, so when two children match, the later one
            // wins.
            if (e.Name.Substring(0, 6).ToLower() == "result")
            {
                dgNode = e; 
            }

            if (e.Name.Substring(0, 6).ToLower() == "filter")
            {
                filNode = e; 
            }
        }
    }

    public void AddFilter()
    {
        if (filNode == null)
            return; 

        string strWidth = filNode.GetAttribute("width");
        // A missing or non-numeric width falls back to LayUtil.FilterDefWidth; for example "abc"
        // uses that default and "200" becomes 200px.
        if (!LayUtil.IsNumeric(strWidth))
        {
            strWidth = LayUtil.FilterDefWidth;
        }
        ddFilter.Width = new Unit(strWidth + "px");
        // A high z-index keeps the opened dropdown list drawn above the grid.
        ddFilter.Style["Z-Index"] = "20000";
        ddFilter.Font.Name = filNode.GetAttribute("font-family");
        ddFilter.Font.Size = new FontUnit(filNode.GetAttribute("font-size") + "px");

    }

    private void AddHtml()
    {
        if (dgNode == null)
            return; 

        // Clearing first means AddColumn always adds fresh columns, so repeated builds never stack
        // duplicates.
        dgResult.Columns.Clear();

        // The attributes come from the first "resultset" element anywhere in the document, looked
        // up by tag name, not from dgNode.
        string strPageSize = LayUtil.GetAttribute(this.xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        // For example, maxrows "25" gives 25 rows per page, and an empty or non-numeric value
        // gives 15.
        if (LayUtil.IsNumeric(strPageSize)) 
        {
            dgResult.Behaviors.Paging.PageSize = int.Parse(strPageSize);
        }
        else
            dgResult.Behaviors.Paging.PageSize = 15;


        dgResult.Font.Name = this.Application["appfont"].ToString(); 

        dgResult.Font.Size = new FontUnit(this.Application ["appdeffontpx"].ToString());
           
        dgResult.ForeColor = LayUtil.GetColorFrmStr(this.Application["appdeffontcolor"].ToString());

        string strHeight = LayUtil.GetAttribute(this.xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height");
        // Height and width are applied only when they are numeric; otherwise the grid keeps its
        // markup size.
        if (LayUtil.IsNumeric(strHeight))
        {
            this.dgResult.Height = new Unit(strHeight + "px");
        }
        string strWidth = LayUtil.GetAttribute(this.xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width");
        if (strWidth != "")
        {
            if (LayUtil.IsNumeric(strWidth))
            {
                this.dgResult.Width = new Unit(strWidth + "px");
            }
            
        }

        foreach (XmlNode child in dgNode.ChildNodes)
        {
            AddColumn(child);
        }

        System.Data.DataSet ds; 

        // Up to 50 rows from the [user] table give the grid rows to show; each cell displays its
        // field's link from the template, whatever the row holds.
        ds = LayUtilDA.GetDSSQL("Select TOP 50 * from [user]"); 
        dgResult.DataSource = ds;
        dgResult.DataBind();

    }


    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
        
    }


    /// <summary>
    /// Finds or creates the column keyed by the element name, then assigns its template, width and
    /// header. Width rules: a percentage such as "30%" is used as-is, a plain number such as "120"
    /// becomes 120px, and anything else becomes 10%.
    /// </summary>
    private void AddColumn(XmlNode node)
    {
        string strField = node.Name; 
        Infragistics.Web.UI.GridControls.TemplateDataField col =
            (Infragistics.Web.UI.GridControls.TemplateDataField)
            this.dgResult.Columns[strField];
        if (col == null)
        {
            col = new Infragistics.Web.UI.GridControls.TemplateDataField();
            col.Key = strField;
            col.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            this.dgResult.Columns.Add(col);
        }
        // Looked up again so that both the new-column and existing-column paths continue with the
        // instance that is actually in the grid.
        col = (Infragistics.Web.UI.GridControls.TemplateDataField)this.dgResult.Columns[strField];
        col.ItemTemplate = new RequestCell(strField, this, node);
        string strColWidth = LayUtil.GetAttribute(node, "width"); 
        if (LayUtil.IsPercentage(strColWidth))
        {
            col.Width = new Unit(strColWidth); 
            col.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
        }
        else if (LayUtil.IsNumeric(strColWidth))
        {
            col.Width = new Unit(strColWidth + "px");
            col.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
        }
        else
        {
            col.Width = new Unit("10%");
            col.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
        }
    }

    /// <summary>
    /// Cell template that the grid calls once per cell. It keeps the field name, the owning page
    /// (for its query string) and the XML element whose attributes style the cell.
    /// </summary>
    private class RequestCell : System.Web.UI.ITemplate
    {
        private Admin_FormEditRSPrv ParentPage;
        private XmlNode node;
        private string strField = "";

        public RequestCell(string Field, Admin_FormEditRSPrv pPage, XmlNode child)
        {
            strField = Field;
            ParentPage = pPage;
            node = child;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // These six field names are action links and are shown as images, not text.
            if (strField == "actionlink" || strField == "opencloselink" || strField == "commentlink"
                || strField == "attachlink" || strField == "deletelink" || strField == "completelink")
            {
                string strImgUrl = LayUtil.GetAttribute(node, "linkimg");
                // An empty linkimg attribute uses the built-in icon for the field; deletelink and
                // completelink both fall to the default icon.
                if (strImgUrl == "")
                {
                    strImgUrl = GetDefImg(strField); 
                }

                System.Web.UI.WebControls.ImageButton lb = new ImageButton();
                lb.ImageUrl = strImgUrl;
                // The link carries the current global and resultset query values plus the element
                // name, so the target page can find the same definition.
                lb.PostBackUrl = "FormEditRSLink.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global") 
                    + "&resultset=" +LayUtil.GetQueryString(ParentPage.Request, "resultset")
                    + "&element=" + node.Name
                    + "&fieldelement" + strField;
                lb.ID = "MyLink";
                container.Controls.Add(lb);
            }
            else
            {
                System.Web.UI.WebControls.LinkButton lb = new System.Web.UI.WebControls.LinkButton();
                lb.Text = strField;
                lb.PostBackUrl = "FormEditRSField.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global") 
                    + "&resultset=" +LayUtil.GetQueryString(ParentPage.Request, "resultset")
                    + "&element=" + node.Name
                    + "&fieldelement" + strField;
                lb.ID = "MyImg";
                lb.Font.Name = LayUtil.GetAttribute(node, "font-family");
                // Font size is passed without a unit suffix, unlike the filter and grid sizes
                // built above.
                lb.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));
                lb.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
 
                container.Controls.Add(lb);
            }
        }

        private string GetDefImg(string strField)
        {
            switch (strField)
            {
                case "opencloselink":
                    return "images/open.gif";
                case "attachlink":
                    return "images/attachicon.gif";
                case "commentlink":
                    return "images/commenticon.gif";
                case "actionlink":
                    return "images/view.gif";
                default:
                    return "images/x.gif";
            }
        }
    }
}
