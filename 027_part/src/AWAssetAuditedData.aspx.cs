/*
 * Shows the audited data of one asset in a grid, either as a flat name and value list for one
 * category or as a table with one row per child category. On first load the page checks the
 * feature setting and the asset number, then keeps itemKey, Grouped and AssetID in ViewState.
 * Every request rebuilds the grid through UpdateList, so postbacks show the same query. UpdateList
 * fills a new DataTable, adds a templated column per field through AddColumn, and binds it. Each
 * cell is drawn by ItemCell, which HTML-encodes the value.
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
using Infragistics.Web.UI.GridControls;
using System.Collections.Generic;

public partial class AWAssetAuditedData : System.Web.UI.Page
{
    #region
    protected void Page_Load(object sender, EventArgs e)
    {
        // The setting chooses which of the two login checks runs.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
        {
            LayUtil.CheckLogin(Session, Response);        
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }

        if (!IsPostBack)
        {
            InitCtrl();
        }

        // When Internet history is not viewable, an Internet category ends with an empty response
        // before any grid is built, and this also holds on postbacks because itemKey stays in
        // ViewState.
        if (SysDA.GetSettingValue("appallowviewinternethistory", Application) == "false")
        {
            string strQueryCategory = ViewState["itemKey"].ToString();
            if (strQueryCategory.StartsWith("Internet"))
            {
                Response.Clear();
                Response.End();
                return;
            }
        }

        // Runs on postbacks too, so columns and cell templates are recreated on every request.
        UpdateList();
    }

    private void InitCtrl()
    {
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            Response.End();
            return;
        }

        ViewState["itemKey"] = LayUtil.GetQueryString(Request, "itemKey");
        ViewState["Grouped"] = LayUtil.GetQueryString(Request, "Grouped");
        ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
        // UpdateList converts AssetID with Convert.ToInt32, so a non-numeric value ends the
        // response here instead.
        if (!LayUtil.IsNumeric(ViewState["AssetID"].ToString()))
        {
            Response.End();
            return;
        }


        lbTTL.Text = "Audited Data";

        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        DataSet ds = AssetDA.GetAssetAuditedData
            (Convert.ToInt32(ViewState["AssetID"]), "");

        // With no result the grid is left unbound.
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        string strQueryCategory = ViewState["itemKey"].ToString();
        string strGrouped = ViewState["Grouped"].ToString();

        DataSet ds1 = new DataSet();
        DataTable dt = new DataTable();
        ds1.Tables.Add(dt);
        #region Group
        // Each child category becomes a row, and the columns come only from the item names of the
        // first child.
        if (strGrouped == "true")
        {
            dg.Columns.Clear();

            AuditedItemList itemList = new AuditedItemList(ds.Tables[0]);
            List<string> childrenCategory = itemList.GetChildrenInCategory(strQueryCategory);
            if (childrenCategory.Count == 0)
            {
                return;
            }

            DataColumn dc = new DataColumn("Item", typeof(string));
            ds1.Tables[0].Columns.AddRange(new DataColumn[] { dc });
            AddColumn("Item", this.dg);

            List<AuditedItem> headers = itemList.GetItemsInCategory(childrenCategory[0]);
            foreach (AuditedItem ai in headers)
            {
                DataColumn dc1 = new DataColumn(ai.Name, typeof(string));
                // A repeated item name yields a single column, and AddColumn is not called again
                // for it.
                if (!ds1.Tables[0].Columns.Contains(dc1.ColumnName))
                {
                    ds1.Tables[0].Columns.Add(dc1);
                    AddColumn(ai.Name, this.dg);
                }
            }

            // For example, Item plus three header names gives four slots per row; for Internet
            // categories each row keeps only the label and the first value.
            int length = ds1.Tables[0].Columns.Count;
            if (strQueryCategory.StartsWith("Internet"))
            {
                length = 2;
            }
            foreach (string category in childrenCategory)
            {
                int index = 0;
                object[] objects = new object[length];

                // The row label is the text after the last '|', so "A|B|C" gives "C"; with no '|'
                // the index is -1 and the whole string is kept.
                int startIndex = category.LastIndexOf('|');
                string strText = "";
                if (startIndex == category.Length)
                {
                    strText = "";
                }
                else
                {
                    strText = category.Substring(startIndex + 1);
                }

                if (strQueryCategory == "Internet|Cookie")
                {
                    char[] temp = new char[] { '/' };
                    // Trailing slashes are removed, so "x/" shows as "x".
                    strText = strText.TrimEnd(temp);
                }
                
                objects[index++] = strText;

                List<AuditedItem> items = itemList.GetItemsInCategory(category);
                foreach (AuditedItem item in items)
                {
                    try
                    {
                        // Once index passes the row length, the IndexOutOfRangeException is caught
                        // and the extra values are dropped; a child with fewer items leaves its
                        // trailing cells null.
                        objects[index++] = item.Value;
                    }
                    catch (Exception) { }
                }

                ds1.Tables[0].Rows.Add(objects);
            }

            dg.Width = Unit.Empty;
        }
        #endregion
        #region Ungroup
        else if (strGrouped == "false")
        {
            // Ungrouped mode builds two columns with one row per item in the category, and each
            // value is joined with its display units.
            DataColumn dc = new DataColumn("Item", typeof(string));
            DataColumn dc1 = new DataColumn("Value", typeof(object));
            ds1.Tables[0].Columns.AddRange(new DataColumn[] { dc, dc1 });

            AuditedItemList itemList = new AuditedItemList(ds.Tables[0]);
            List<AuditedItem> items = itemList.GetItemsInCategory(strQueryCategory);
            foreach (AuditedItem item in items)
            {
                ds1.Tables[0].Rows.Add(new object[] { item.Name, item.Value + item.DisplayUnits });
            }
        }
        #endregion
        else
        {
            // Any other Grouped value binds an empty two-column table.
            DataColumn dc = new DataColumn("Item", typeof(string));
            DataColumn dc1 = new DataColumn("Value", typeof(object));
            ds1.Tables[0].Columns.AddRange(new DataColumn[] { dc, dc1 });
        }

        dg.ClearDataSource();
        dg.DataSource = ds1;
        dg.DataBind();
    }
    #endregion


    #region DG
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached at init, so it is in place before Page_Load binds the grid.
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);            
    }
    /// <summary>
    /// Expects a DataRowView; any other object throws InvalidCastException at the cast.
    /// </summary>
    public string GetTypeDescription(object obj)
    {
        DataRowView view = (DataRowView)obj;
        AuditTrailEntry entry = new AuditTrailEntry(view.Row);
        return entry.GetTypeDescription();
    }
    #endregion

    #region dgResult Additional Method
    /// <summary>
    /// Cell template for one column, holding the field name it reads and the application state used
    /// for fonts.
    /// </summary>
    private class ItemCell : ITemplate
    {
        public string strField;
        HttpApplicationState application;
        public ItemCell(string str, HttpApplicationState app)
        {
            strField = str;
            application = app;
        }
        public void InstantiateIn(Control container)
        {
            Infragistics.Web.UI.TemplateContainer col = (Infragistics.Web.UI.TemplateContainer)container;
            Label lb = new Label();
            // Encoding makes audited values show as text, and a DBNull cell renders as an empty
            // string.
            lb.Text = HttpUtility.HtmlEncode(((DataRowView)col.DataItem)[strField].ToString());
            // The field is part of the ID, so labels in the same row do not clash.
            lb.ID = "label" + strField;

            LayUtil.SetFont(lb, application);
            container.Controls.Add(lb);
        }
    }

    private void AddColumn(string strField, Infragistics.Web.UI.GridControls.WebDataGrid dgResult)
    {
        // An existing column with this key that is not a TemplateDataField throws here.
        TemplateDataField tf = (TemplateDataField)dgResult.Columns[strField];
        if (tf == null)
        {
            TemplateDataField temField = new TemplateDataField();
            temField.Key = strField;
            temField.Header.Text = strField;
            temField.CssClass = "Col_Left";

            dgResult.Columns.Add(temField);
        }

        tf = (TemplateDataField)dgResult.Columns[strField];
        // Both new and existing columns get a fresh template and a width of 140px.
        tf.ItemTemplate = new ItemCell(strField, Application);
        tf.Width = new Unit("140px");
    }
    #endregion


}
