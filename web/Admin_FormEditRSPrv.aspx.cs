/*
 * Renders a preview of a form's result-set grid and filter dropdown from the form XML loaded for
 * the signed-in administrator, so that each column can be picked for editing. Page_Load checks the
 * admin login, then MyInit loads the XML and stores the result and filter elements in the shared
 * fields dgNode and filNode. AddHtml and AddFilter read those fields, so MyInit must run before
 * them. Grid columns are rebuilt on every request, postbacks included, and each cell uses a
 * RequestCell template that links to the link or field editor page for its column.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Infragistics.Web.UI.GridControls;

public partial class Admin_FormEditRSPrv : System.Web.UI.Page
{
    /// <summary>
    /// Form XML for the current user, loaded again by MyInit on each request and read while the
    /// grid is built.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Last child of the form root whose name begins with "result", ignoring case; its children
    /// define the grid columns. It stays null when no child matches, and AddHtml then builds
    /// nothing.
    /// </summary>
    public XmlNode dgNode;
    /// <summary>
    /// Last child whose name begins with "filter"; while it is null, AddFilter leaves the dropdown
    /// as it is.
    /// </summary>
    public XmlElement filNode;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        MyInit();

        if (!IsPostBack)
        {
            InitCtrl();
        }

        // These run outside the IsPostBack check, so the columns and the filter styling are built
        // again on every request.
        AddHtml();
        AddFilter();

    }

    private void InitCtrl()
    {



        // The query-string values are kept in hidden text boxes so they are still there on
        // postbacks and can feed the back link.
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        // Clears the hidden boxes that hold the column name, width, move and target-index values.
        textColNameH.Text = "";
        textColWidthH.Text = "";
        textMoveColH.Text = "";
        textTargetIndexH.Text = "";

        



        // Back link carries the global and resultset parameters back to the designer.
        imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;

    }
    private void MyInit()
    {


        LayUtil.SetFont(aspnetForm, Application);

        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());

        // The prefix check compares the first six characters in lower case, so "ResultSet" and
        // "filterbox" both match; when several children match, a later one overwrites the earlier
        // one.
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.Name.Substring(0, 6).ToLower() == "result")
            {
                dgNode = child;
            }
            else if (child.Name.Substring(0, 6).ToLower() == "filter")
            {
                filNode = child;
            }
        }

    }
    public void AddFilter()
    {
        if (filNode == null) return;

        // An empty or non-numeric width falls back to LayUtil.FilterDefWidth, and the value is
        // always read as pixels: "180" becomes 180px.
        string strWidth = filNode.GetAttribute("width");
        if (!LayUtil.IsNumeric(strWidth))
        {
            strWidth = LayUtil.FilterDefWidth;
        }
        ddFilter.Width = new Unit(strWidth + "px");
        // A high z-index keeps the dropdown list drawn above the other controls on the page.
        ddFilter.Style["Z-Index"] = "20000";

        ddFilter.Font.Name = filNode.GetAttribute("font-family");
        ddFilter.Font.Size = new FontUnit(filNode.GetAttribute("font-size") + "px");
    }

    private void AddHtml()
    {
        if (dgNode == null) return;


        // Clearing first means the columns built from the XML replace any columns from an earlier
        // build.
        dgResult.Columns.Clear();
        // Page size comes from the maxrows attribute of the first resultset element in the
        // document: maxrows="25" gives 25 rows a page, while a missing or non-numeric value gives
        // 15.
        string strPageSize = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");


        if (LayUtil.IsNumeric(strPageSize))
        {
            dgResult.Behaviors.Paging.PageSize = int.Parse(strPageSize);

        }
        else
        {
            dgResult.Behaviors.Paging.PageSize = 15;
        }


        // Grid font and colour come from application-wide settings, not from the XML.
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString());
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        // Height and width are applied only when numeric, as pixel values; otherwise the grid
        // keeps the size set in its markup.
        string strMSgRsHeight = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height");


        if (LayUtil.IsNumeric(strMSgRsHeight))
        {
            dgResult.Height = new Unit(strMSgRsHeight + "px");
        }

        string strMSgRsWidth = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width");
        if (strMSgRsWidth != "" && LayUtil.IsNumeric(strMSgRsWidth))
        {
            dgResult.Width = new Unit(strMSgRsWidth + "px");
        }




        // One column per child element, in document order.
        foreach (XmlNode node in dgNode.ChildNodes)
        {
            AddColumn(node);
        }
        // Up to 50 rows from the user table give the templates rows to render; the cell content
        // comes from RequestCell, which ignores these values.
        string strSQL = "Select TOP 50 * from [user]";
        DataSet ds = LayUtilDA.GetDSSQL(strSQL);
        dgResult.DataSource = ds;
        dgResult.DataBind();
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {
        
    }

    /// <summary>
    /// Adds or updates the template column keyed by the element name. A percentage width is used as
    /// it is, a plain number becomes pixels, and anything else becomes 10%: "25%" gives 25%, "120"
    /// gives 120px, "" gives 10%. The header text, passed through LayUtil.RplTm, is set in every
    /// branch.
    /// </summary>
    private void AddColumn(XmlNode node)
    {
        string strCol = node.Name;

        TemplateDataField td = (TemplateDataField)dgResult.Columns[strCol];
        if (td == null)
        {
            td = new TemplateDataField();
            td.Key = strCol;
            td.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            dgResult.Columns.Add(td);

        }


        // Read back by key, so the same column is used whether it was found or just added.
        td = (TemplateDataField)dgResult.Columns[strCol];


        // Assigned on every build because the template holds this page and node, which it uses to
        // build its URLs when cells are created.
        td.ItemTemplate = new RequestCell(strCol, this, node);



        string strWidth = LayUtil.GetAttribute(node, "width");

        if (LayUtil.IsPercentage(strWidth))
        {
            td.Width = new Unit(strWidth);
            td.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));

        }
        else if (LayUtil.IsNumeric(strWidth))
        {
            td.Width = new Unit(strWidth + "px");
            td.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
        }
        else
        {
            td.Width = new Unit("10%");
            td.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
        }
    }


    #region RowItem hyperlink
    /// <summary>
    /// Cell template for one column. Link-type fields get an image button to the link editor, and
    /// other fields get a text link to the field editor. Both URLs carry the current page's global
    /// and resultset query values plus the element name and the field name.
    /// </summary>
    private class RequestCell : System.Web.UI.ITemplate
    {
        private Admin_FormEditRSPrv ParentPage;
        private XmlNode node;
        private string strField = "";


        public RequestCell(string Field, Admin_FormEditRSPrv pPage, XmlNode child)
        {
            strField = Field;
            this.ParentPage = pPage;
            node = child;
        }

        public void InstantiateIn(Control container)
        {
            // These six names mark action-link columns; any other name is treated as a data field.
            if (strField == "actionlink" || strField == "opencloselink" || strField == "commentlink"
                || strField == "attachlink" || strField == "deletelink" || strField == "completelink")
            {
                //Create Link


                string strImg = LayUtil.GetAttribute(node, "linkimg");
                // An empty linkimg attribute falls back to a built-in icon chosen by field name.
                if (strImg == "")
                {
                    strImg = GetDefImg(strField);
                }
                ImageButton linkImg = new ImageButton();
                linkImg.ImageUrl = strImg;
                linkImg.PostBackUrl = "FormEditRSLink.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global")
                    + "&resultset=" + LayUtil.GetQueryString(ParentPage.Request, "resultset")
                    + "&element=" + node.Name + "&fieldelement=" + strField;
                linkImg.ID = "MyLink";
                container.Controls.Add(linkImg);
            }
            else
            {
                LinkButton linkTxt = new LinkButton();
                linkTxt.Text = strField;
                linkTxt.PostBackUrl = "FormEditRSField.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global")
                    + "&resultset=" + LayUtil.GetQueryString(ParentPage.Request, "resultset")
                    + "&element=" + node.Name + "&fieldelement=" + strField;
                linkTxt.ID = "MyImg";
                // Text-link styling comes from the column element's font-family, font-size and
                // color attributes.
                linkTxt.Font.Name = LayUtil.GetAttribute(node, "font-family");
                linkTxt.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));
                linkTxt.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
                container.Controls.Add(linkTxt);

            }
        }
        #region Private Func
        /// <summary>
        /// Maps a link field to its default icon; deletelink, completelink and any unlisted name
        /// get the default image.
        /// </summary>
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
        #endregion
    }
    #endregion
}
