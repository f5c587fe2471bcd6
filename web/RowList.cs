// The plain list of the list and search pages written for links the first commit lacks (UserRequest,
// EUserRequest, UserChange, UserTask, the search pages): a table with a heading row and a row a record, whose
// first cell links to the record's info page.
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;

public static class RowList
{
    /// <summary>
    /// Adds the rows of ds to ph as table tblId: the id field links to infoUrl + id, then one cell for each
    /// field, its text through format when given. Returns the number of rows.
    /// </summary>
    public static int Add(Control ph, string tblId, DataSet ds, string[] headings, string idField, string infoUrl, string[] fields, Func<string, DataRow, string> format)
    {
        Table tbl = new Table();
        tbl.ID = tblId;
        TableHeaderRow hr = new TableHeaderRow();
        foreach (string strCol in headings)
        {
            TableHeaderCell hc = new TableHeaderCell();
            hc.Text = System.Web.HttpUtility.HtmlEncode(strCol);
            hr.Cells.Add(hc);
        }
        tbl.Rows.Add(hr);
        int nCnt = 0;
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TableRow tr = new TableRow();
                TableCell tc = new TableCell();
                HyperLink hl = new HyperLink();
                hl.Text = dr[idField].ToString();
                hl.NavigateUrl = infoUrl + dr[idField];
                tc.Controls.Add(hl);
                tr.Cells.Add(tc);
                foreach (string strField in fields)
                {
                    tc = new TableCell();
                    tc.Text = System.Web.HttpUtility.HtmlEncode(format != null ? format(strField, dr) : dr[strField].ToString());
                    tr.Cells.Add(tc);
                }
                tbl.Rows.Add(tr);
                nCnt++;
            }
        }
        ph.Controls.Add(tbl);
        return nCnt;
    }

    /// <summary>
    /// Adds the rows of ds with the columns of a designed request result set (its resultset element): the id
    /// links first, then each other column under its heading; a column with a display table shows that table's
    /// field for the row's link value.
    /// </summary>
    public static int Add(Control ph, string tblId, DataSet ds, XmlDocument xmlForm, string idField, string infoUrl)
    {
        List<string> headings = new List<string> { "ID" }, fields = new List<string>();
        foreach (XmlElement col in xmlForm.GetElementsByTagName("resultset")[0].ChildNodes)
            if (col.InnerText != idField) { headings.Add(LayUtil.RplTm(System.Web.HttpContext.Current.Application, col.GetAttribute("heading"))); fields.Add(col.Name); }
        return Add(ph, tblId, ds, headings.ToArray(), idField, infoUrl, fields.ToArray(), (strEle, dr) =>
        {
            XmlElement col = (XmlElement)xmlForm.GetElementsByTagName(strEle)[0];
            string strTbl = col.GetAttribute("displaytable");
            return strTbl != "" && strTbl != "request" ? LayUtilDA.GetRecFromTbl(strTbl, dr[col.GetAttribute("mastertablelink")].ToString(), col.GetAttribute("displaytablelink"), col.InnerText) : RequestField(col.InnerText, dr);
        });
    }

    /// <summary>
    /// Offers Take (takeUrl + id) at the end of each row of the list that Add built in ph whose record has no
    /// assignee, as the problem list does.
    /// </summary>
    public static void AddTake(Control ph, DataSet ds, string idField, string takeUrl)
    {
        Table tbl = (Table)ph.Controls[0];
        for (int i = 1; i < tbl.Rows.Count; i++)
            if (ds.Tables[0].Rows[i - 1]["sys_assignedto"].ToString() == "")
            {
                TableCell cell = new TableCell();
                cell.Controls.Add(new HyperLink { Text = "Take", ToolTip = "Take Assignment", NavigateUrl = takeUrl + ds.Tables[0].Rows[i - 1][idField] });
                tbl.Rows[i].Cells.Add(cell);
            }
    }

    /// <summary>
    /// Pages the rows of ds as the problem list does: a CustomPager whose page size is the list view's maxrows
    /// (else the default) until the pager's own size is chosen; the page and size are kept in the session under
    /// strKey. Keeps in ds only the rows of the current page and returns the pager, to stand below the list.
    /// </summary>
    public static CustomPager Pager(Page page, DataSet ds, XmlDocument xmlForm, string strKey)
    {
        CustomPager pger = (CustomPager)page.LoadControl("~/CustomPager.ascx");
        pger.ID = "pger";
        pger.OnPageChange += (s, e) => { page.Session[strKey] = e.CommandArgument; page.Response.Redirect(page.Request.RawUrl); };
        pger.OnPageSizeChange += (n, a) => { page.Session[strKey + "Size"] = n; page.Response.Redirect(page.Request.RawUrl); };
        string strSize = (page.Session[strKey + "Size"] ?? LayUtil.GetAttribute(xmlForm.GetElementsByTagName("resultset")[0], "maxrows")).ToString();
        pger.PageSize = LayUtil.IsNumeric(strSize) ? int.Parse(strSize) : LayUtil.ResSetDefPageSize;
        pger.GenerateFirstLastSection = pger.GeneratePagerInfoSection = pger.GenerateGoToSection = true;
        DataRowCollection rows = ds.Tables[0].Rows;
        pger.ItemCount = rows.Count;
        pger.CurrentIndex = Math.Max(1, Math.Min(Convert.ToInt32(page.Session[strKey] ?? 1), pger.NumbersofPages));
        pger.MinRowNumber = (pger.CurrentIndex - 1) * pger.PageSize + 1;
        pger.MaxRowNumber = Math.Min(pger.CurrentIndex * pger.PageSize, rows.Count);
        for (int i = rows.Count - 1; i >= 0; i--)
            if (i < pger.MinRowNumber - 1 || i >= pger.MaxRowNumber) rows.RemoveAt(i);
        return pger;
    }

    /// <summary>A request's field as text; its status as the status's name.</summary>
    public static string RequestField(string strField, DataRow dr)
    {
        return strField == "sys_requeststatus" ? LayUtilDA.GetRecFromTbl("status", dr[strField].ToString(), "sys_status_id", "sys_status") : dr[strField].ToString();
    }
}
