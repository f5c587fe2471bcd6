using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;

/// <summary>
/// What the info pages built from a form layout (request, change) do alike with it: index its
/// nodes, read the column types of its table, select the stored values and build the text tabs;
/// with the problem page, the inline comment section. One copy for these pages; each passes in
/// its own tables.
/// </summary>
public static class FormPageBR
{
    /// <summary>
    /// Copies the named query-string values into ViewState ("" where one is missing), so later
    /// postbacks still see them although the form posts back to a URL without them.
    /// </summary>
    public static void SaveQueryStr(System.Web.UI.StateBag viewState, HttpRequest req, params string[] names)
    {
        foreach (string strName in names)
        {
            viewState[strName] = LayUtil.GetQueryString(req, strName);
        }
    }

    /// <summary>
    /// Indexes the layout by the field each node holds (only nodes named "field…" or "sys_…") in
    /// new htChildName, htCtrl and htCtrlNode, and the nodes placed on tabs by "ontaborder" in
    /// htTabNode; nodes that share an order take the lowest free order ("0" to "99"). True when a
    /// node is placed on a tab.
    /// </summary>
    public static bool IndexFormNodes(XmlDocument xmlForm, out Hashtable htCtrl, out Hashtable htCtrlNode, out Hashtable htChildName,
        out Hashtable htTabNode, out Hashtable htTabNodeWithInvIndex)
    {
        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();
        htChildName = new Hashtable();
        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        bool bShowTab = false;
        int nIndex = 0;
        foreach (XmlElement x in xmlForm.DocumentElement.ChildNodes)
        {
            if (x.Name.Length >= 5 && x.Name.Substring(0, 5).ToLower() == "field"
                || x.Name.Length >= 4 && x.Name.Substring(0, 4).ToLower() == "sys_")
            {
                htChildName[x.InnerText] = x.Name;
                htCtrl[x.InnerText] = "true";
                htCtrlNode[x.InnerText] = x;
            }

            if (LayUtil.GetAttribute(x, "ontab") == "true")
            {
                bShowTab = true;
                string sOrder = LayUtil.GetAttribute(x, "ontaborder");
                if (sOrder != "")
                {
                    if (htTabNode[sOrder] == null)
                    {
                        htTabNode[sOrder] = x;
                    }
                    else
                    {
                        nIndex++;
                        htTabNodeWithInvIndex[nIndex.ToString()] = x;
                    }
                }
            }
        }

        foreach (string sInvOrder in htTabNodeWithInvIndex.Keys)
        {
            for (int nOrder = 0; nOrder < 100; nOrder++)
            {
                if (htTabNode[nOrder.ToString()] == null)
                {
                    htTabNode[nOrder.ToString()] = htTabNodeWithInvIndex[sInvOrder];
                    break;
                }
            }
        }
        return bShowTab;
    }

    /// <summary>The type and size of each column of strTable, by column name.</summary>
    public static void LoadColTypes(string strTable, out Hashtable htCols, out Hashtable htColSize)
    {
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet dsCols = DataDesignDA.GetTblCol(strTable);
        if (dsCols != null && dsCols.Tables.Count > 0)
        {
            foreach (DataRow dr in dsCols.Tables[0].Rows)
            {
                htCols[dr["ColName"].ToString()] = dr["ColType"].ToString();
                htColSize[dr["ColName"].ToString()] = dr["ColSize"].ToString();
            }
        }
    }

    /// <summary>
    /// "SELECT [strTable].*, … FROM [strTable]": the row plus one sub-select per layout node that
    /// shows a value from another table, so the stored values and their display texts come back in
    /// one row. With bNameAlias, sys_forename and sys_surname are named after their table and link
    /// (euser_…, assignedto_…, requestedby_…), as more than one linked table has them.
    /// </summary>
    public static string ValueSelectSql(XmlDocument xmlForm, string strTable, bool bNameAlias)
    {
        string sSQL = "SELECT [" + strTable + "].* ";
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            string dspTable = node.GetAttribute("displaytable");
            string dspKey = node.GetAttribute("displaytablelink");
            string mstTable = node.GetAttribute("mastertablelink");
            if (dspTable != "" && dspTable != strTable)
            {
                string fieldKey = node.InnerText;
                if (bNameAlias && (node.InnerText == "sys_forename" || node.InnerText == "sys_surname"))
                {
                    string strPart = node.InnerText.Substring(4);
                    if (dspTable == "euser") { fieldKey = "euser_" + strPart; }
                    else if (dspTable == "user")
                    {
                        if (mstTable == "sys_assignedto") { fieldKey = "assignedto_" + strPart; }
                        else if (mstTable == "sys_requestedby") { fieldKey = "requestedby_" + strPart; }
                    }
                }
                sSQL += ", (SELECT " + node.InnerText + " FROM [" + dspTable + "] WHERE [" + dspTable + "]." + dspKey + "=[" + strTable + "]." + mstTable + ") AS " + fieldKey;
            }
        }
        return sSQL + " FROM [" + strTable + "]";
    }

    /// <summary>
    /// One tab per element placed on the tab (htTabNode, keyed by order as a string or an int), in
    /// order; htTabOrders, htTabs, htTabText and htTabName are filled anew. The four text fields
    /// of a change get their editor on the tab ("html" + element name for an HTML editor, handed to
    /// onEditor when given, else a multi-line "text" + element name, read-only where readOnly
    /// says), holding getValue of the field; the item's ImageAltText names the element.
    /// </summary>
    public static void AddChangeTabs(WebTab tab, Hashtable htTabNode, Hashtable htTabOrders, Hashtable htTabs,
        Hashtable htTabText, Hashtable htTabName, HttpApplicationState app, string strTabHeight,
        Func<string, string> getValue, Func<XmlElement, bool> readOnly, Action<string, RadEditor> onEditor)
    {
        int added = 0;
        for (int order = 0; added < htTabNode.Count && order < 255; order++)
        {
            XmlElement node = (XmlElement)(htTabNode[order.ToString()] ?? htTabNode[order]);
            if (node == null)
            {
                continue;
            }
            added++;

            htTabOrders[tab.Tabs.Count.ToString()] = order.ToString();
            ContentTabItem tabItem = new ContentTabItem();
            tab.Tabs.Add(tabItem);
            tabItem.Text = LayUtil.RplTm(app, node.HasAttribute("caption") ? node.GetAttribute("caption") : node.InnerText);
            tabItem.ImageAltText = node.Name;
            htTabs[node.Name] = tabItem;
            htTabText[node.Name] = tabItem.Text;
            htTabName[tabItem.Text] = node.Name;

            string strField = node.InnerText;
            if (strField == "sys_change_description" || strField == "sys_change_impact"
                || strField == "sys_change_implementation" || strField == "sys_change_rollback")
            {
                tabItem.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
                Unit height = new Unit((int)(double.Parse(strTabHeight) - 40), UnitType.Pixel);
                if (node.GetAttribute("htmleditor") == "true")
                {
                    RadEditor re = new RadEditor();
                    re.ID = "html" + node.Name;
                    re.Content = getValue(strField);
                    re.Width = new Unit("98%");
                    re.Height = height;
                    tabItem.Controls.Add(re);
                    if (onEditor != null)
                    {
                        onEditor(strField, re);
                    }
                }
                else
                {
                    TextBox tb = new TextBox();
                    tb.ID = "text" + node.Name;
                    tb.TextMode = TextBoxMode.MultiLine;
                    tb.Text = getValue(strField);
                    tb.Width = new Unit("98%");
                    tb.Height = height;
                    if (readOnly(node))
                    {
                        tb.ReadOnly = true;
                    }
                    tabItem.Controls.Add(tb);
                }
            }
        }
    }

    /// <summary>
    /// The comment section of a saved record whose form shows comments inline, in place of its
    /// comments button (node): the record's inline comment list (strList with inline=true and
    /// strKey=strId) in a frame below the form's lowest element (its top plus its height, where it
    /// has one), so that it covers none of the form's controls; its links open in the page. The
    /// comment pages that it leads to come back to Session["ButtonBack"]: the record's page strPage.
    /// </summary>
    public static HtmlGenericControl InlineComments(XmlElement node, string strList, string strPage, string strKey, string strId, HttpSessionState session)
    {
        session["ButtonBack"] = strPage + "?" + strKey + "=" + strId;
        HtmlGenericControl frame = new HtmlGenericControl("iframe");
        frame.ID = "frm" + node.Name;
        frame.Attributes["src"] = strList + "?inline=true&" + strKey + "=" + strId;
        frame.Attributes["onload"] = "var a=this.contentDocument.links;for(var i=0;i<a.length;i++)if(a[i].protocol!='javascript:')a[i].target='_parent';";
        XmlElement lowest = node;
        double bottom = 0;
        foreach (XmlNode n in node.ParentNode.ChildNodes)
        {
            XmlElement e = n as XmlElement;
            if (e == null || !LayUtil.IsNumeric(e.GetAttribute("top")))
                continue;
            double b = double.Parse(e.GetAttribute("top")) + (LayUtil.IsNumeric(e.GetAttribute("height")) ? double.Parse(e.GetAttribute("height")) : 0);
            if (b >= bottom)
            {
                bottom = b;
                lowest = e;
            }
        }
        frame.Style["Top"] = (bottom + 40) + "px";
        frame.Style["Left"] = lowest.GetAttribute("left") + "px";
        frame.Style["Position"] = "absolute";
        frame.Style["Width"] = "500px";
        frame.Style["Height"] = "200px";
        return frame;
    }

    /// <summary>
    /// The comments tab of the end user's request and change pages (tab): the "add" button
    /// (btnAddCommnt), which posts back to onAdd where the record may change, else opens the
    /// comment list's address strListURL where the "applockenduserclose" setting is "false" and
    /// says the record is closed (chkAllowComnt) where it is not; the expand-all button; and
    /// under them the cell for the comment list, which is returned.
    /// </summary>
    public static HtmlTableCell CommentTab(Control tab, HttpApplicationState app, bool bAllowChange, ImageClickEventHandler onAdd, string strListURL)
    {
        HtmlTable html = new HtmlTable();
        HtmlTableRow htr = new HtmlTableRow();
        HtmlTableCell hti = new HtmlTableCell();
        htr.Cells.Add(hti);

        ImageButton btnAddComment = new ImageButton();
        ImageButton btnExpandAll = new ImageButton();

        btnAddComment.Style["Cursor"] = "pointer !important";
        btnExpandAll.Style["Cursor"] = "pointer !important";
        btnExpandAll.ImageUrl = "Application_Images/16x16/expandall-16.png";
        btnExpandAll.OnClientClick = "javascript:expandall();return false;";
        btnExpandAll.Style["margin-left"] = "8px";
        btnExpandAll.Style["margin-right"] = "8px";

        if (bAllowChange)
        {
            btnAddComment.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
            btnAddComment.Click += onAdd;
        }
        else
        {
            // Same lock rule as for attachments: only "false" makes the button open the
            // comment page.
            string sValue = SysDA.GetSettingValue("applockenduserclose", app);
            if (sValue == "false")
            {
                btnAddComment.OnClientClick = "window.location.href='" + strListURL + "';return false;";
            }
            else
            {
                btnAddComment.Attributes.Add("onClick", "chkAllowComnt(this); return false;");
            }
        }
        btnAddComment.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
        btnAddComment.ToolTip = "Add " + app["appcommentterm"];
        btnAddComment.ID = "btnAddCommnt";
        btnExpandAll.ID = "btnexpandall";

        hti.Align = "right";
        hti.Controls.Add(btnAddComment);
        hti.Controls.Add(btnExpandAll);
        html.Controls.Add(htr);

        htr = new HtmlTableRow();
        hti = new HtmlTableCell();
        htr.Cells.Add(hti);
        html.Controls.Add(htr);

        html.Width = "100%";
        hti.Width = "100%";

        tab.Controls.Add(html);
        return hti;
    }
}
