/*
 * Builds a page from a stored form design in XML and fills its result grid with the requests of
 * one site, narrowed to the ones the current user may see. On each request Page_Load checks the
 * login, keeps the site id in ViewState, and calls MyInit. MyInit loads the "siteqilistview"
 * design, applies any column resize or move posted back in hidden text boxes, saves the design,
 * and then has LoadCtrl turn each top-level element into a positioned control. Result elements
 * become a WebDataGrid whose cells are drawn by RequestCell. RequestCell looks up request class
 * and type names through two per-page caches.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using System.Text;
using Telerik.Web.UI;
using System.Web.UI.WebControls.WebParts;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class QukInfoSiteReq : System.Web.UI.Page
{
    /// <summary>
    /// The parsed form design for the current request; MyInit rebuilds it on every load, and
    /// CheckColsChange, LoadCtrl and GenDG all read it.
    /// </summary>
    public XmlDocument xmlForm;
    public XmlNode dgNode;

    private void Page_Init()
    {
    }

    /// <summary>
    /// The login check runs before anything else, so the design is loaded and the data queried only
    /// once it has passed.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // The site id is read from the query string only on the first request and kept in
            // ViewState, so postbacks from the grid still filter by the same site.
            ViewState["sys_siteid"] = LayUtil.GetQueryString(Request, "sys_siteid");
        }

        // Runs on every request, postbacks included, because controls added in code are not kept
        // between requests and must be built again each time.
        MyInit();
    }

    private void MyInit()
    {
        xmlForm = new XmlDocument();           
        String sXMLDoc;
        // When no stored design is found, xmlForm stays without a document element, and no
        // controls are built.
        sXMLDoc = FormDesignerDA.LoadQukInfoFormXML("siteqilistview");
        if (sXMLDoc != "")
        {
            xmlForm.LoadXml(sXMLDoc);
        }
        if (xmlForm.DocumentElement == null)
            return;
        // Column changes are applied to xmlForm before LoadCtrl builds the grid, so the grid on
        // this response already shows the new width or order.
        CheckColsChange();
        LoadCtrl();

    }

    /// <summary>
    /// Applies one resize and one move from the posted-back hidden boxes to the first child whose
    /// name starts with "result", then saves the whole design. The save runs whenever a column name
    /// or a move column was posted, even when no column matched.
    /// </summary>
    private void CheckColsChange()
    {
        string strColName = textColNameH.Text;
        string strColWidth = textColWidthH.Text;
        string strMoveCol = textMoveColH.Text;
        string strTargetIndex = textTargetIndexH.Text;

        if (strColName != "" || strMoveCol != "")
        {
            foreach (System.Xml.XmlNode child in xmlForm.DocumentElement.ChildNodes)
            {
                // Only the first "result" child is changed; the break at the end of this block
                // ends the search after it.
                if (child.Name.Substring(0, 6).ToLower() == "result")
                {
                    if (strColName != "")
                    {
                        foreach (System.Xml.XmlElement column in child.ChildNodes)
                        {
                            if (column.InnerText == strColName)
                            {
                                // Drops the last two characters of the posted width, so a value
                                // such as "120px" is stored as "120". Every column whose text
                                // equals the name gets the width.
                                column.SetAttribute("width", strColWidth.Substring(0, strColWidth.Length - 2));
                            }
                        }
                        // Clearing the hidden box keeps a later postback from applying and saving
                        // the same resize again.
                        textColNameH.Text = "";
                    }
                    if (strMoveCol != "")
                    {
                        // A target index of "0" puts the moved column first in the result element.
                        if (strTargetIndex == "0")
                        {
                            foreach (System.Xml.XmlElement column in child.ChildNodes)
                            {
                                if (column.InnerText == strMoveCol)
                                {
                                    // The node list is changed while it is being walked, which is
                                    // why the loop breaks straight after the move.
                                    child.RemoveChild(column);
                                    child.InsertBefore(column, child.ChildNodes[0]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // AfterNode is taken before anything is removed; the column is placed
                            // after child n-1. With columns A,B,C,D and D moved to "2", AfterNode
                            // is B and the order becomes A,B,D,C, so D ends at index 2. A target
                            // that is not a whole number makes int.Parse throw.
                            System.Xml.XmlNode AfterNode = child.ChildNodes[int.Parse(strTargetIndex) - 1];
                            foreach (System.Xml.XmlElement column in child.ChildNodes)
                            {
                                if (column.InnerText == strMoveCol)
                                {
                                    // If the column is already AfterNode, nothing moves.
                                    if (AfterNode == column) break;
                                    child.RemoveChild(column);
                                    child.InsertAfter(column, AfterNode);
                                    break;
                                }
                            }
                        }
                        // Cleared for the same reason as the resize box, so the move is not
                        // repeated on the next postback.
                        textMoveColH.Text = "";
                    }
                    break;
                }
            }

            // The layout is saved under the same form name that MyInit loads,
            // "siteqilistview".
            FormDesignerDA.SaveQukInfoFormXML("siteqilistview", xmlForm.InnerXml);
        }
    }

    /// <summary>
    /// Server-side resize needs no work here; resizes reach the page through the hidden boxes that
    /// CheckColsChange reads.
    /// </summary>
    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {
    }

    /// <summary>
    /// Attached to each grid's InitializeRow in GenDG; the per-row rendering happens in RequestCell
    /// instead.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    /// <summary>
    /// Cell template for one grid column, made by AddColumn from one column element of the design.
    /// The grid calls InstantiateIn once per row, and the template reads that row's DataRowView
    /// from the container's DataItem. Font, size and color come from the column element's
    /// attributes.
    /// </summary>
    class RequestCell : ITemplate
    {
        /// <summary>
        /// The page is kept so the template can reach Application and the request class and type
        /// caches.
        /// </summary>
        QukInfoSiteReq ParentPage;
        XmlElement node;
        public RequestCell(QukInfoSiteReq pPage, XmlElement child)
        {
            ParentPage = pPage;
            node = child;
        }

        /// <summary>
        /// Only column elements whose name starts with "field" (any case) produce content; for any
        /// other name the cell stays empty. The column's inner text gives the data column to show,
        /// and a few names get special handling.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strNodeName = node.Name;

            if (strNodeName.Length >= 5 && strNodeName.Substring(0, 5).ToLower() == "field")
            {
                if (node.InnerText == "sys_request_id")
                {
                    Label lit = new Label();
                    // The request id is shown HTML-encoded after LayUtil.RplTm, followed by at
                    // most one marker label chosen from the counts and parent id below.
                    lit.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString()));
                    lit.Font.Name = node.GetAttribute("font-family");
                    lit.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    lit.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    lit.ID = "lb" + node.Name;
                    container.Controls.Add(lit);

                    string strSPCount = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["spawncount"].ToString();
                    string strLinkCount = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["linkcount"].ToString();
                    string strParentId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestparent_id"].ToString();
                    // Markers are tried in order: "SP" when spawncount is a positive number, else
                    // "LNK" when linkcount is, else a lower-case "sp" or "lnk" when the row has a
                    // parent id. Example: spawncount "0", linkcount "2" gives "LNK". A row with
                    // positive counts shows an upper-case marker even if it also has a parent.
                    if (LayUtil.IsNumeric(strSPCount) && int.Parse(strSPCount) > 0)
                    {
                        Label btnHyperLink = new Label();

                        btnHyperLink.Text = "SP";
                        btnHyperLink.Font.Name = node.GetAttribute("font-family");
                        btnHyperLink.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        btnHyperLink.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        btnHyperLink.ID = "hl" + node.Name;

                        container.Controls.Add(btnHyperLink);
                    }
                    else if (LayUtil.IsNumeric(strLinkCount) && int.Parse(strLinkCount) > 0)
                    {
                        Label btnHyperLink = new Label();

                        btnHyperLink.Text = "LNK";
                        btnHyperLink.Font.Name = node.GetAttribute("font-family");
                        btnHyperLink.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        btnHyperLink.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        btnHyperLink.ID = "hl" + node.Name;
                        container.Controls.Add(btnHyperLink);
                    }
                    else if (strParentId != "")
                    {
                        // For a row that only has a parent, link type "1" gives "sp"; any other
                        // value, empty included, gives "lnk".
                        string strLinkType = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestlinktype"].ToString();

                        if (strLinkType == "1")
                        {
                            Label btnHyperLink = new Label();

                            btnHyperLink.Text = "sp";
                            btnHyperLink.Font.Name = node.GetAttribute("font-family");
                            btnHyperLink.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            btnHyperLink.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                            btnHyperLink.ID = "hl" + node.Name;
                            container.Controls.Add(btnHyperLink);
                        }
                        else
                        {
                            Label btnHyperLink = new Label();

                            btnHyperLink.Text = "lnk";
                            btnHyperLink.Font.Name = node.GetAttribute("font-family");
                            btnHyperLink.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            btnHyperLink.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                            btnHyperLink.ID = "hl" + node.Name;
                            container.Controls.Add(btnHyperLink);
                        }
                    }
                }
                else if (node.InnerText == "sys_requeststatus")
                {
                    Label lit = new Label();
                    // The text here is replaced by the status check below; the final text depends
                    // only on the numeric sys_requeststatus value.
                    lit.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    lit.Font.Name = node.GetAttribute("font-family");
                    lit.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    lit.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    lit.ID = "hl" + node.Name;
                    container.Controls.Add(lit);

                    string strStatus = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requeststatus"].ToString();

                    // A status that is a number above zero shows the row's "status" column
                    // HTML-encoded. Zero, a negative number or a non-numeric value shows "Closed".
                    if (LayUtil.IsNumeric(strStatus) && int.Parse(strStatus) > 0)
                    {
                        lit.Text = HttpUtility.HtmlEncode(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["status"].ToString());
                    }
                    else
                    {
                        lit.Text = "Closed";
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    string strAssignedto = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_assignedto"].ToString();
                    // An empty assignee adds no label, so the cell renders empty.
                    if (strAssignedto == "")
                        return;

                    Label lit = new Label();
                    lit.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString()));
                    lit.Font.Name = node.GetAttribute("font-family");
                    lit.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    lit.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    lit.ID = "hl" + node.Name;
                    container.Controls.Add(lit);
                }
                else if (node.InnerText == "sys_requestclass_id")
                {
                    Label lit = new Label();
                    // Class ids are turned into descriptions through the page cache; an id without
                    // a known description is shown as the id itself.
                    lit.Text = HttpUtility.HtmlEncode(ParentPage.GetReqClassDesc(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString()));
                    lit.Font.Name = node.GetAttribute("font-family");
                    lit.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    lit.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    lit.ID = "hl" + node.Name;
                    container.Controls.Add(lit);
                }
                else if (node.InnerText == "sys_requesttype_id")
                {
                    Label lit = new Label();
                    // The setting is read for each cell rendered. When it is exactly "true" the
                    // type id is shortened by GetReqTypeShort; any other value sends the id
                    // through GetReqClassDesc.
                    string strAppTrReqType = SysDA.GetSettingValue("apptruncatereqtype", ParentPage.Application);
                    if (strAppTrReqType == "true")
                        lit.Text = HttpUtility.HtmlEncode(ParentPage.GetReqTypeShort(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString()));
                    else
                        lit.Text = HttpUtility.HtmlEncode(ParentPage.GetReqClassDesc(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString()));
                    lit.Font.Name = node.GetAttribute("font-family");
                    lit.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    lit.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    lit.ID = "hl" + node.Name;
                    container.Controls.Add(lit);
                }
                else
                {
                    Label lit = new Label();
                    // Any other data column is shown as the row value after RplTm, HTML-encoded.
                    lit.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString()));
                    lit.Font.Name = node.GetAttribute("font-family");
                    lit.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    lit.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    lit.ID = "hl" + node.Name;
                    container.Controls.Add(lit);
                }
            }
        }
    }

    /// <summary>
    /// Creates one grid for a result element: paging, column resizing and column moving, the named
    /// client handlers, and fonts from application settings. One column is added per child element,
    /// and the grid is placed at the element's top and left. Data is bound by the caller.
    /// </summary>
    private Infragistics.Web.UI.GridControls.WebDataGrid GenDG(XmlElement child)
    {
        Infragistics.Web.UI.GridControls.WebDataGrid dgResult = new Infragistics.Web.UI.GridControls.WebDataGrid();
        // With view state off, the grid holds nothing between requests and depends on MyInit
        // building and binding it again each time.
        dgResult.EnableViewState = false;
        dgResult.AutoGenerateColumns = false;
        dgResult.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.Paging>();
        dgResult.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.ColumnResizing>();
        dgResult.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.ColumnMoving>();

        dgResult.Behaviors.ColumnMoving.ColumnMovingClientEvents.HeaderDropped = "dgResult_ColDropped";
        dgResult.Behaviors.ColumnResizing.ColumnResizingClientEvents.ColumnResized = "dgResult_ColResized";
        // A finished column resize posts the page back, so the change is applied and saved on the
        // server.
        dgResult.Behaviors.ColumnResizing.AutoPostBackFlags.ColumnResized = true;

        dgResult.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

        // Page size comes from the "maxrows" attribute of the first "resultset" element anywhere
        // in the design, not only from the element passed in. For example, "25" gives 25 rows a
        // page; a missing or non-numeric value falls back to LayUtil.ResSetDefPageSize.
        string strRespPageSize = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        if (LayUtil.IsNumeric(strRespPageSize))
            dgResult.Behaviors.Paging.PageSize = int.Parse(strRespPageSize);
        else
            dgResult.Behaviors.Paging.PageSize = LayUtil.ResSetDefPageSize;

        // These Application entries must be set, or ToString on a missing value throws.
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        foreach (XmlElement column in child.ChildNodes)
        {
            AddColumn(column, dgResult);
        }

        dgResult.Style["Top"] = child.GetAttribute("top") + "px";
        dgResult.Style["Left"] = child.GetAttribute("left") + "px";
        dgResult.Style["Position"] = "absolute";

        return dgResult;
    }

    /// <summary>
    /// Builds the grid, queries the site's requests, removes rows the user may not see, and binds
    /// what is left. The user's access flags, group list and site list are read fresh from the data
    /// layer each time.
    /// </summary>
    private void GenDGControl(XmlElement child, Control ctrlRoot)
    {
        Infragistics.Web.UI.GridControls.WebDataGrid dgResult = GenDG(child);

        string strSiteID = "";
        if (ViewState["sys_siteid"] != null)
        {
            strSiteID = ViewState["sys_siteid"].ToString();
        }
        // The sort defaults to newest request id first unless the session holds a non-empty sort
        // for this list.
        string strOrder = "sys_request_id desc";
        if (Session["sort_enduser_request_qi_listview"] != null && Session["sort_enduser_request_qi_listview"].ToString() != "")
            strOrder = Session["sort_enduser_request_qi_listview"].ToString();
        DataSet dataSet = RequestDA.GetSiteReq(strSiteID, strOrder);

        // If no user record is found both flags stay "0", which means no assignment limit; the
        // only remaining limit is the site check, which needs the site flag "1".
        string strReqAccess = "0";
        string strReqAccessSite = "0";

        DataSet dsUserInfo = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
        {
            DataRow dbRow = dsUserInfo.Tables[0].Rows[0];
            strReqAccess = dbRow["sys_reqaccess"].ToString();
            strReqAccessSite = dbRow["sys_reqaccesssite"].ToString();
        }

        if (dataSet != null && dataSet.Tables.Count > 0)
        {
            DataSet dsUserGrps = UserDA.GetUserGrps(Session["User"].ToString());
            Hashtable htUserGrps = new Hashtable();
            if (dsUserGrps != null && dsUserGrps.Tables.Count > 0)
            {
                foreach (DataRow dbRow in dsUserGrps.Tables[0].Rows)
                {
                    // Hashtable.Add throws on a duplicate key, so a group listed twice for the
                    // user stops the page; the same holds for sites below.
                    htUserGrps.Add(dbRow["sys_analgroup"].ToString(), "true");
                }
            }

            DataSet dsUserSites = UserDA.GetUserSites(Session["User"].ToString());
            Hashtable htUserSites = new Hashtable();
            if (dsUserSites != null && dsUserSites.Tables.Count > 0)
            {
                foreach (DataRow dbRow in dsUserSites.Tables[0].Rows)
                {
                    htUserSites.Add(dbRow["sys_siteid"].ToString(), "true");
                }
            }

            // The index moves on only when a row is kept, because RemoveAt shifts the next row
            // down into the same position. Example: with rows R0,R1,R2 and R0 removed, R1 becomes
            // row 0 and is checked next with nIdx still 0.
            int nIdx = 0;
            while (nIdx < dataSet.Tables[0].Rows.Count)
            {
                DataRow dbRow = dataSet.Tables[0].Rows[nIdx];

                // A row counts as owned when sys_ownedby is empty or is the current user.
                bool bOwned = false;
                string strAssignedto = dbRow["sys_ownedby"].ToString();
                if (strAssignedto == "" || strAssignedto == Session["User"].ToString())
                {
                    bOwned = true;
                }

                bool bAssigned = false;
                strAssignedto = dbRow["sys_assignedto"].ToString();
                // Access "1" accepts rows assigned to nobody or to the user. Access "2" also
                // accepts rows whose assigned group is one of the user's groups. Any other value
                // leaves bAssigned false.
                if (strReqAccess == "1")
                {
                    if (strAssignedto == "" || strAssignedto == Session["User"].ToString())
                    {
                        bAssigned = true;
                    }
                }
                else if (strReqAccess == "2")
                {
                    bool bAssignedByGrp = false;
                    if (htUserGrps[dbRow["sys_assignedtoanalgroup"].ToString()] != null &&
                        htUserGrps[dbRow["sys_assignedtoanalgroup"].ToString()].ToString() == "true")
                    {
                        bAssignedByGrp = true;
                    }
                    if (bAssignedByGrp || strAssignedto == "" || strAssignedto == Session["User"].ToString())
                    {
                        bAssigned = true;
                    }
                }

                bool bSiteOk = false;
                // The site test passes only when the site flag is "1" and the row has no site or
                // one of the user's sites; with any other flag bSiteOk stays false, but it is then
                // never consulted.
                if (strReqAccessSite == "1")
                {
                    if (dbRow["sys_siteid"].ToString() == "" ||
                        (htUserSites[dbRow["sys_siteid"].ToString()] != null &&
                        htUserSites[dbRow["sys_siteid"].ToString()].ToString() == "true"))
                    {
                        bSiteOk = true;
                    }
                }

                // Owned or assigned rows are always kept. For the rest, access "0" removes a row
                // only when the site flag is "1" and the site test failed, and every other access
                // value removes it. Example: access "0", site flag "1", row site "S2", user sites
                // {"S1"}, owner another user, so the row is removed.
                bool bNeededShown = true;
                if (!bOwned && !bAssigned)
                {
                    if (strReqAccess == "0")
                    {
                        if (strReqAccessSite == "1" && !bSiteOk)
                        {
                            bNeededShown = false;
                        }
                    }
                    else
                    {
                        if (!bAssigned)
                        {
                            bNeededShown = false;
                        }
                    }
                }

                if (!bNeededShown)
                {
                    dataSet.Tables[0].Rows.RemoveAt(nIdx);
                }
                else
                {
                    nIdx++;
                }
            }

        }

        ctrlRoot.Controls.Add(dgResult);

        // The grid gets the whole filtered DataSet; with the columns built in GenDG and AddColumn,
        // each template reads its own named column from the row.
        dgResult.DataSource = dataSet;
        dgResult.DataBind();
    }

    private void ReqClassTab_TabClick(object sender, WebTabEvent e)
    {

    }

    /// <summary>
    /// Walks the design's top-level elements in document order and adds one control, or a control
    /// pair, per element to the phCtrls placeholder, placed by the element's top and left in
    /// pixels. Name prefixes choose the control type and are matched without regard to case, except
    /// where a full name is compared. Drop-down font CSS is gathered along the way and written into
    /// StyleArea at the end.
    /// </summary>
    private void LoadCtrl()
    {
        Control ctrlRoot = phCtrls;
        StringBuilder sbStyle = new StringBuilder("<style type=\"text/css\">");

        foreach (System.Xml.XmlElement xmlElem in xmlForm.DocumentElement.ChildNodes)
        {
            // Reset to empty for each element; branches that test it for emptiness take their
            // empty path unless a branch sets it.
            string strFieldVal = "";
            if (xmlElem.Name.Length >= 6 && xmlElem.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(xmlElem, ctrlRoot);
            }
            else if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lit = new Label();
                // Label text goes through RplTm and is not HTML-encoded.
                lit.Text = LayUtil.RplTm(Application, xmlElem.InnerText);
                lit.ID = "lb" + xmlElem.Name;
                lit.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                lit.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                lit.Style["Position"] = "absolute";
                lit.Font.Name = xmlElem.GetAttribute("font-family");
                lit.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                lit.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                if (xmlElem.GetAttribute("font-bold") == "true")
                {
                    lit.Font.Bold = true;
                }
                ctrlRoot.Controls.Add(lit);
                // A tabindex attribute of exactly "1" gives this control focus; the same test
                // follows every other control kind below.
                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    lit.Focus();
                }

            }
            else if (xmlElem.Name.Length >= 13 && xmlElem.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label lit = new Label();
                lit.Text = strFieldVal;
                lit.ID = "lb" + xmlElem.Name;
                lit.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                lit.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                lit.Style["Position"] = "absolute";
                lit.Font.Name = xmlElem.GetAttribute("font-family");
                lit.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                lit.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                ctrlRoot.Controls.Add(lit);
                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    lit.Focus();
                }

            }
            else if (xmlElem.Name.Length >= 9 && xmlElem.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink btnWebLink = new HyperLink();
                btnWebLink.Target = xmlElem.GetAttribute("target");
                btnWebLink.NavigateUrl = xmlElem.GetAttribute("url");
                if (xmlElem.GetAttribute("image") != "")
                {
                    btnWebLink.ImageUrl = xmlElem.GetAttribute("image");
                    btnWebLink.ToolTip = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                }
                else
                {
                    btnWebLink.Text = LayUtil.RplTm(Application, xmlElem.InnerText);
                    btnWebLink.Font.Name = xmlElem.GetAttribute("font-family");
                    btnWebLink.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    btnWebLink.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                }
                btnWebLink.ID = "hl" + xmlElem.Name;
                btnWebLink.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                btnWebLink.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                btnWebLink.Style["Position"] = "absolute";
                ctrlRoot.Controls.Add(btnWebLink);
                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    btnWebLink.Focus();
                }
            }
            else if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "field")
            {
                // "fieldc" is tested before the general "field" case, so these elements become
                // drop-downs and never reach the field type lookup.
                if (xmlElem.Name.Length >= 6 && xmlElem.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // Create WebDropDown
                    WebDropDown ctrlDD = new WebDropDown();
                    ctrlDD.ID = "dd" + xmlElem.Name;
                    if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        ctrlDD.TabIndex = Int16.Parse(xmlElem.GetAttribute("tabindex"));
                    string strDDWidth = xmlElem.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strDDWidth))
                    {
                        strDDWidth = LayUtil.DDDefWidth;
                    }
                    ctrlDD.Width = new Unit(strDDWidth + "px");

                    // Each drop-down adds its font rule to the shared style block written out
                    // after the loop.
                    sbStyle.Append(LayUtil.GetDropDownFontCss(ctrlDD, xmlElem.GetAttribute("font-family"), xmlElem.GetAttribute("font-size") + "px"));

                    ctrlDD.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    ctrlDD.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    ctrlDD.Style["Position"] = "absolute";
                    // Z-index is 20000 minus the top position, so a drop-down higher on the page
                    // sits above one lower down and its open list can cover controls beneath it.
                    // Example: top "100" gives 19900 and top "300" gives 19700; a top that is not
                    // a whole number keeps 20000.
                    string strZIndex = "20000";
                    string strTop = xmlElem.GetAttribute("top");
                    int topNum = 0;
                    if (Int32.TryParse(strTop, out topNum))
                    {
                        int zindex = 20000 - topNum;
                        strZIndex = zindex.ToString();
                    }
                    ctrlDD.Style["Z-Index"] = strZIndex;

                    ctrlDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ctrlDD.DropDownContainerHeight = new Unit("0px");
                    ctrlDD.Font.Name = xmlElem.GetAttribute("font-family");
                    ctrlDD.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    ctrlDD.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                    if (strFieldVal != "")
                    {
                        ctrlDD.SelectedValue = strFieldVal;
                    }
                    ctrlRoot.Controls.Add(ctrlDD);
                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        ctrlDD.Focus();
                    }
                }
                else
                {

                    // The field's type comes from the "site" table design; a field with no known
                    // type is skipped and gets no control.
                    string strFieldType = DataDesignDA.GetFieldType("site", xmlElem.InnerText);
                    if (strFieldType == "")
                        continue;

                    // The htmleditor attribute wins over the field type, so even a DateTime field
                    // with it set gets an HTML editor.
                    if (xmlElem.GetAttribute("htmleditor") == "true")
                    {
                        // Create RadEditor
                        RadEditor htmlArea = LayUtil.CreateHTMLEditor(this.Page, xmlElem);
                        // The editor is wrapped in an absolutely placed div, so the position is
                        // set on the wrapper rather than on the editor.
                        htmlArea.Content = strFieldVal;
                        HtmlGenericControl htmlAreaContainer = new HtmlGenericControl("div");
                        htmlAreaContainer.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        htmlAreaContainer.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        htmlAreaContainer.Style["Position"] = "absolute";
                        htmlAreaContainer.Controls.Add(htmlArea);
                        ctrlRoot.Controls.Add(htmlAreaContainer);
                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            htmlArea.Focus();
                        }
                    }
                    else if (strFieldType == "DateTime")
                    {
                        string strPickerW = xmlElem.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strPickerW))
                        {
                            strPickerW = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker ctrlPicker = new WebDatePicker();
                        ctrlPicker.Width = new Unit(strPickerW + "px");
                        ctrlPicker.ID = "datepicker" + xmlElem.Name;
                        // Display and edit both use the "g" format, the culture's short date with
                        // short time.
                        ctrlPicker.DisplayModeFormat = "g";
                        ctrlPicker.EditModeFormat = ctrlPicker.DisplayModeFormat;
                        ctrlPicker.Font.Name = xmlElem.GetAttribute("font-family");
                        ctrlPicker.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                        ctrlPicker.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                        ctrlPicker.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        ctrlPicker.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        ctrlPicker.Style["Position"] = "absolute";
                        ctrlPicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Left;

                        // A given value is parsed; with none, "autopopulate" set to "true" fills
                        // in the current time, and otherwise the picker is made nullable and left
                        // empty.
                        if (strFieldVal != "")
                        {
                            DateTime dt = DateTime.Parse(strFieldVal);
                            ctrlPicker.Value = dt;
                        }
                        else if (xmlElem.GetAttribute("autopopulate") == "true")
                        {
                            DateTime dt = DateTime.Now;
                            ctrlPicker.Value = dt;
                        }
                        else
                        {
                            ctrlPicker.Nullable = true;
                            ctrlPicker.Value = null;
                        }

                        ctrlRoot.Controls.Add(ctrlPicker);
                        if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                            ctrlPicker.TabIndex = Int16.Parse(xmlElem.GetAttribute("tabindex"));
                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            ctrlPicker.Focus();
                        }
                    }
                    else
                    {
                        // Create TextBox
                        TextBox ctrlText = new TextBox();
                        ctrlText.ID = "text" + xmlElem.Name;
                        if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                            ctrlText.TabIndex = Int16.Parse(xmlElem.GetAttribute("tabindex"));
                        ctrlText.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        ctrlText.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        ctrlText.Style["Position"] = "absolute";
                        ctrlText.Font.Name = xmlElem.GetAttribute("font-family");
                        ctrlText.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                        ctrlText.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                        string strTextW = xmlElem.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strTextW))
                        {
                            strTextW = LayUtil.TextDefWidth;
                        }
                        ctrlText.Width = new Unit(strTextW + "px");
                        string strTextH = xmlElem.GetAttribute("height");
                        // A numeric height makes the box multi-line with 16 pixels per unit, so
                        // height "3" gives 48px; a missing height leaves a single-line box.
                        if (LayUtil.IsNumeric(strTextH))
                        {
                            ctrlText.TextMode = TextBoxMode.MultiLine;
                            ctrlText.Height = new Unit((int.Parse(strTextH) * 16).ToString() + "px");
                        }
                        // Decimal values are shown with two decimal places, so "3.5" becomes
                        // "3.50".
                        if (strFieldType == "Decimal" && LayUtil.IsNumeric(strFieldVal))
                        {
                            strFieldVal = String.Format("{0:F2}", decimal.Parse(strFieldVal));
                        }
                        ctrlText.Text = strFieldVal;
                        ctrlRoot.Controls.Add(ctrlText);
                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            ctrlText.Focus();
                        }
                    }
                }
            }
            else if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage htmlImage = new HtmlImage();
                // The image source is the element's inner text, not an attribute; width and height
                // are set only when numeric.
                htmlImage.Src = xmlElem.InnerText;
                htmlImage.Border = 0;
                htmlImage.Style["Cursor"] = "auto !important";
                htmlImage.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                htmlImage.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                htmlImage.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(xmlElem.GetAttribute("width")))
                {
                    htmlImage.Width = int.Parse(xmlElem.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(xmlElem.GetAttribute("height")))
                {
                    htmlImage.Height = int.Parse(xmlElem.GetAttribute("height"));
                }
                ctrlRoot.Controls.Add(htmlImage);
                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    htmlImage.Focus();
                }
            }
            else if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // This test must come before the general "sys_" branch because every "sys_b" name
                // also starts with "sys_". A hide attribute of "true" skips the button entirely.
                if (LayUtil.GetAttribute(xmlElem, "hide") == "true")
                    continue;

                if (xmlElem.Name == "sys_button1")
                {
                    // sys_button1 has no PostBackUrl, so it posts back to this page.
                    ImageButton btnIB = new ImageButton();
                    btnIB.ImageUrl = xmlElem.GetAttribute("image");
                    btnIB.ToolTip = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                    btnIB.AlternateText = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                    btnIB.Style["cursor"] = "hand";
                    btnIB.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    btnIB.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    btnIB.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(btnIB);
                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        btnIB.Focus();
                    }
                }
                else
                {
                    ImageButton btnIB = new ImageButton();
                    btnIB.ImageUrl = xmlElem.GetAttribute("image");
                    // Every other "sys_b" button posts the form across to LibPriority.aspx.
                    btnIB.PostBackUrl = "LibPriority.aspx";
                    btnIB.ToolTip = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                    btnIB.AlternateText = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                    btnIB.Style["cursor"] = "hand";
                    btnIB.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    btnIB.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    btnIB.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(btnIB);
                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        btnIB.Focus();
                    }
                }
            }
            else if (xmlElem.Name.Length >= 4 && xmlElem.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Elements are matched here by inner text, not by element name; these five user
                // fields get a disabled text box with a picker link to its right.
                if (xmlElem.InnerText == "sys_autoresolve_assignto"
                    || xmlElem.InnerText == "sys_autores_assignto"
                    || xmlElem.InnerText == "sys_autoesc1_assignto"
                    || xmlElem.InnerText == "sys_autoesc2_assignto"
                    || xmlElem.InnerText == "sys_autoesc3_assignto")
                {
                    TextBox ctrlText = new TextBox();
                    ctrlText.Text = strFieldVal;
                    ctrlText.ID = "text" + xmlElem.Name;
                    string strTextW = xmlElem.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strTextW))
                    {
                        strTextW = LayUtil.TextDefWidth;
                    }
                    ctrlText.Width = new Unit(strTextW + "px");
                    ctrlText.Font.Name = xmlElem.GetAttribute("font-family");
                    ctrlText.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    ctrlText.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                    ctrlText.Enabled = false;
                    ctrlText.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    ctrlText.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    ctrlText.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(ctrlText);
                    if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        ctrlText.TabIndex = Int16.Parse(xmlElem.GetAttribute("tabindex"));
                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        ctrlText.Focus();
                    }
                    HyperLink btnHyperLink = new HyperLink();
                    // The link passes the text box's client id to the client-side selectuser
                    // function.
                    btnHyperLink.NavigateUrl = "javascript:selectuser('" + ctrlText.ClientID + "','sys_requesttype_id');";
                    btnHyperLink.ImageUrl = "Application_Images/16x16/select_16px.png";
                    btnHyperLink.ToolTip = "Select " + Application["appuserterm"];
                    btnHyperLink.ID = "hl" + xmlElem.Name;
                    btnHyperLink.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    // The link is placed after the box: left plus box width plus
                    // LayUtil.PixelSpace. Example: left "100" and width "150" give 250 plus the
                    // spacing. A left value that is not a whole number makes int.Parse throw.
                    btnHyperLink.Style["Left"] =
                        (int.Parse(xmlElem.GetAttribute("left")) + int.Parse(strTextW) + LayUtil.PixelSpace).ToString() + "px";
                    btnHyperLink.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(btnHyperLink);
                }
                else if (xmlElem.InnerText == "sys_autoresolve_assigntogroup"
                        || xmlElem.InnerText == "sys_autoesc1_assigntogroup"
                        || xmlElem.InnerText == "sys_autoesc2_assigntogroup"
                        || xmlElem.InnerText == "sys_autoesc3_assigntogroup"
                        || xmlElem.InnerText == "sys_autores_assigntogroup")
                {
                    TextBox ctrlText = new TextBox();
                    ctrlText.Text = strFieldVal;
                    ctrlText.ID = "text" + xmlElem.Name;
                    string strTextW = xmlElem.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strTextW))
                    {
                        strTextW = LayUtil.TextDefWidth;
                    }
                    ctrlText.Width = new Unit(strTextW + "px");
                    ctrlText.Font.Name = xmlElem.GetAttribute("font-family");
                    ctrlText.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    ctrlText.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                    ctrlText.Enabled = false;
                    ctrlText.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    ctrlText.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    ctrlText.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(ctrlText);
                    if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        ctrlText.TabIndex = Int16.Parse(xmlElem.GetAttribute("tabindex"));
                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        ctrlText.Focus();
                    }
                    HyperLink btnHyperLink = new HyperLink();
                    btnHyperLink.NavigateUrl = "javascript:selectanalgroup('" + ctrlText.ClientID + "','sys_requesttype_id');";
                    btnHyperLink.ImageUrl = "Application_Images/16x16/select_16px.png";
                    btnHyperLink.ToolTip = "Select " + Application["appuserterm"] + " Group";
                    btnHyperLink.ID = "hl" + xmlElem.Name;
                    btnHyperLink.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    btnHyperLink.Style["Left"] =
                        (int.Parse(xmlElem.GetAttribute("left")) + int.Parse(strTextW) + LayUtil.PixelSpace).ToString() + "px";
                    btnHyperLink.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(btnHyperLink);
                }
                else if (xmlElem.InnerText == "sys_allowedit")
                {
                    // Create WebDropDown
                    WebDropDown ctrlDD = new WebDropDown();
                    ctrlDD.ID = "dd" + xmlElem.Name;
                    if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        ctrlDD.TabIndex = Int16.Parse(xmlElem.GetAttribute("tabindex"));
                    string strDDWidth = xmlElem.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strDDWidth))
                    {
                        strDDWidth = LayUtil.DDDefWidth;
                    }
                    ctrlDD.Width = new Unit(strDDWidth + "px");

                    sbStyle.Append(LayUtil.GetDropDownFontCss(ctrlDD, xmlElem.GetAttribute("font-family"), xmlElem.GetAttribute("font-size") + "px"));

                    ctrlDD.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    ctrlDD.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    ctrlDD.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = xmlElem.GetAttribute("top");
                    int topNum = 0;
                    if (Int32.TryParse(strTop, out topNum))
                    {
                        int zindex = 20000 - topNum;
                        strZIndex = zindex.ToString();
                    }
                    ctrlDD.Style["Z-Index"] = strZIndex;

                    ctrlDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ctrlDD.DropDownContainerHeight = new Unit("0px");
                    ctrlDD.Font.Name = xmlElem.GetAttribute("font-family");
                    ctrlDD.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    ctrlDD.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                    // The allow-edit choice is a fixed No/Yes list with values "0" and "1", and an
                    // empty value selects "0".
                    DropDownItem ci = new DropDownItem("No", "0");
                    ctrlDD.Items.Add(ci);
                    ci = new DropDownItem("Yes", "1");
                    ctrlDD.Items.Add(ci);

                    if (strFieldVal == "")
                        strFieldVal = "0";
                    ctrlDD.SelectedValue = strFieldVal;

                    ctrlRoot.Controls.Add(ctrlDD);
                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        ctrlDD.Focus();
                    }
                }
                else
                {
                    // Any other "sys_" element becomes a plain editable text box.
                    TextBox ctrlText = new TextBox();
                    ctrlText.Text = strFieldVal;
                    ctrlText.ID = "text" + xmlElem.Name;
                    if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        ctrlText.TabIndex = Int16.Parse(xmlElem.GetAttribute("tabindex"));
                    string strTextW = xmlElem.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strTextW))
                    {
                        strTextW = LayUtil.TextDefWidth;
                    }
                    ctrlText.Width = new Unit(strTextW + "px");
                    ctrlText.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    ctrlText.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    ctrlText.Style["Position"] = "absolute";
                    ctrlText.Font.Name = xmlElem.GetAttribute("font-family");
                    ctrlText.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    ctrlText.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                    ctrlRoot.Controls.Add(ctrlText);
                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        ctrlText.Focus();
                    }
                }
            }
        }
        // The style block is written once after all elements, so it holds the CSS of every
        // drop-down built above.
        sbStyle.AppendLine("</style>");
        StyleArea.InnerHtml = sbStyle.ToString();
    }

    /// <summary>
    /// Adds or reuses the grid column keyed by the data column name, then sets its template and
    /// width. On a fresh grid a column is found only when the same field appears twice in one
    /// result element; the later node then replaces the earlier node's template and width.
    /// </summary>
    private void AddColumn(System.Xml.XmlElement node, Infragistics.Web.UI.GridControls.WebDataGrid dgResult)
    {
        string strFieldName = node.InnerText;
        Infragistics.Web.UI.GridControls.TemplateDataField field = (Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strFieldName];
        if (field == null)
        {
            field = new Infragistics.Web.UI.GridControls.TemplateDataField();
            field.Key = strFieldName;
            field.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            string strAlign = LayUtil.GetAttribute(node, "align");
            string strHeadingAlign = LayUtil.GetAttribute(node, "headingalign");
            // Cells and headers each default to "Col_Center"; only "left" or "right" in the align
            // or headingalign attribute changes that.
            string strCellAlign = "Col_Center";
            if (strAlign == "left")
            {
                strCellAlign = "Col_Left"; ;
            }
            else if (strAlign == "right")
            {
                strCellAlign = "Col_Right"; ;
            }
            field.CssClass = strCellAlign;
            string strColAlign = "Col_Center";
            if (strHeadingAlign == "left")
            {
                strColAlign = "Col_Left";
            }
            else if (strHeadingAlign == "right")
            {
                strColAlign = "Col_Right"; ;
            }
            field.Header.CssClass = strColAlign;
            dgResult.Columns.Add(field);
        }

        // Looked up again so the code below works the same whether the column was just made or
        // already existed.
        field = (Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strFieldName];
        // Each column gets its own template holding its design node, so font and color can differ
        // per column.
        field.ItemTemplate = new RequestCell(this, node);

        string strWidth = LayUtil.GetAttribute(node, "width");
        if (LayUtil.IsNumeric(strWidth))
        {
            // Width is taken as a plain number, so "120" gives a width of 120; anything
            // non-numeric gives 50.
            field.Width = new Unit(int.Parse(strWidth));
        }
        else
        {
            field.Width = new Unit(50);
        }
    }

    /// <summary>
    /// Lazy lookup caches that live on the page object, so they are loaded at most once per request
    /// and shared by every grid cell.
    /// </summary>
    private Hashtable htReqClass = null;
    private Hashtable htReqType = null;

    /// <summary>
    /// Returns the description for a request class id, loading every class on first use. An unknown
    /// id, or one whose table row was missing, is returned unchanged. Duplicate class ids in the
    /// list make Hashtable.Add throw.
    /// </summary>
    private string GetReqClassDesc(string strReqClassId)
    {
        if (htReqClass == null)
        {
            htReqClass = new Hashtable();
            DataSet dataSet = LibReqClassBR.GetReqClassList();
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                foreach (DataRow dbRow in dataSet.Tables[0].Rows)
                {
                    htReqClass.Add(dbRow["sys_requestclass_id"].ToString(), dbRow["sys_requestclass_desc"].ToString());
                }
            }
        }
        if (htReqClass[strReqClassId] != null)
            return htReqClass[strReqClassId].ToString();

        return strReqClassId;
    }

    /// <summary>
    /// Shortens a request type id by cutting off its parent id and one more character. Example:
    /// parent "AB" and id "AB-CD" give "CD". Ids with no parent, or not in the list, come back
    /// unchanged.
    /// </summary>
    private string GetReqTypeShort(string strReqType)
    {
        if (htReqType == null)
        {
            htReqType = new Hashtable();
            DataSet ds = LibReqTypeDA.GetReqTypeInfo("");
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dbRow in ds.Tables[0].Rows)
                {
                    // The indexer is used rather than Add, so a repeated type id keeps its last
                    // parent instead of throwing.
                    htReqType[dbRow["sys_requesttype_id"].ToString()] = dbRow["sys_requesttypeparent_id"].ToString();
                }
            }
        }
        if (htReqType[strReqType] != null && htReqType[strReqType].ToString() != "")
        {
            string strParentReqType = htReqType[strReqType].ToString();
            // Assumes the id begins with its parent followed by one separator; an id no longer
            // than the parent plus one makes Substring throw.
            return strReqType.Substring(strParentReqType.Length + 1);
        }

        return strReqType;
    }
}
