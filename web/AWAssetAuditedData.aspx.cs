/*
 * Shows one asset's audited data in a grid, either as flat name/value pairs under a single
 * category or as a table in which each child category becomes a row. Page_Load first runs a login
 * check, and which check runs depends on a setting. On the first request InitCtrl copies itemKey,
 * Grouped and AssetID from the query string into ViewState. Every request, postbacks included,
 * then rebuilds the grid in UpdateList from those ViewState values. AuditedItemList turns the raw
 * audit table into category lookups, and AddColumn with ItemCell gives each grid column a template
 * that renders an HTML-encoded label.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class AWAssetAuditedData : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The setting decides between CheckLogin and CheckLoginUser, so enabling end-user asset
        // viewing changes which login check guards this page.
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
        // This check runs on postbacks too and reads itemKey from ViewState, so it relies on
        // InitCtrl having stored it on the first request. Any key beginning "Internet", such as
        // "Internet|Cookie", gets an empty response and UpdateList never runs.
        if (SysDA.GetSettingValue("appallowviewinternethistory", Application) == "false")
        {
            String strItemKey = ViewState["itemKey"].ToString();
            if(strItemKey.StartsWith("Internet"))
            {
                //对外提供href则需要进行权限验证
                Response.Clear();
                Response.End();
                return;
            }
        }
        UpdateList();
    
    }

    private void InitCtrl()
    {

        // With asset auditing turned off, the response ends before any ViewState value is stored.
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            Response.End();
        }
        else
        {
            ViewState["itemKey"] = LayUtil.GetQueryString(Request, "itemKey");
            ViewState["Grouped"] = LayUtil.GetQueryString(Request, "Grouped");
            ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
            // AssetID must be numeric because UpdateList hands it to int.Parse; a value such as
            // "12a" ends the response here.
            if (!LayUtil.IsNumeric(ViewState["AssetID"].ToString()))
            {
                Response.End();
                return;
            }

            lbTTL.Text = "Audited Data";
            LayUtil.SetFont(form1, Application);
        }

    }


    private void UpdateList()
    {
        // If no data set or no tables come back, the grid keeps whatever it was last bound to.
        DataSet ds = AssetDA.GetAssetAuditedData(int.Parse(ViewState["AssetID"].ToString()), "");
        if (ds == null || ds.Tables.Count <= 0)
            return;
        String strItemKey = ViewState["itemKey"].ToString();
        String strGrouped = ViewState["Grouped"].ToString();
        DataSet result= new DataSet();
        DataTable t = new DataTable();
        result.Tables.Add(t);

        //创建

        if (strGrouped == "true")
        {
            // Grouped mode rebuilds the columns from scratch, because the column set depends on
            // which child category comes first.
            dg.Columns.Clear();

            //Audit    
            AuditedItemList audit = new AuditedItemList(ds.Tables[0]);
            // Each key in itemList is a child category under strItemKey and becomes one grid row;
            // with no children the grid is left unbound.
            List<String> itemList = audit.GetChildrenInCategory(strItemKey);
            if (itemList.Count == 0)
                return;
            DataColumn col0 = new DataColumn("Item", typeof(string));
            result.Tables[0].Columns.AddRange(new DataColumn[] { col0 });
            AddColumn("Item", dg);
            //1.根据第1个Item来构建Column
            List<AuditedItem> itemList1 = audit.GetItemsInCategory(itemList[0]);
            // Columns come only from the first child's items and are deduplicated by name, so a
            // repeated item name yields a single column.
            foreach (AuditedItem item1 in itemList1)
            {
                DataColumn col1 = new DataColumn(item1.Name, typeof(string));
                if (!result.Tables[0].Columns.Contains(col1.ColumnName))
                {
                    result.Tables[0].Columns.Add(col1);
                    AddColumn(item1.Name, dg);
                }
            }
            //2.根据1，我们可以按照这个形式来创建一行数据填充        
            int colNumber = result.Tables[0].Columns.Count;
            // For Internet keys the row holds just two values, the label and the first item value;
            // further values overflow the array and are dropped by the catch below.
            if (strItemKey.StartsWith("Internet"))
                colNumber = 2;
            foreach (String key2 in itemList)
            {
                int rowColIndex = 0;
                object[] objs = new object[colNumber];
                // The row label is the text after the last '|', so "Internet|Cookie|site.com/"
                // gives "site.com/", which the cookie branch trims to "site.com".
                int pos = key2.LastIndexOf('|');
                String value2;
                if (pos == key2.Length)
                    value2 = "";
                else
                    value2 = key2.Substring(pos + 1);
                if (strItemKey == "Internet|Cookie")
                {
                    value2 = value2.TrimEnd('/');
                }
                objs[rowColIndex++] = value2;
                List<AuditedItem> itemList2 = audit.GetItemsInCategory(key2);
                foreach (AuditedItem item2 in itemList2)
                {
                    // Values are placed by position, not matched by column name, so they line up
                    // only when every child lists its items in the first child's order. Values
                    // beyond the array raise IndexOutOfRangeException, which is swallowed.
                    try
                    {
                        objs[rowColIndex++] = item2.Value;
                    }
                    catch (Exception e1)
                    {

                    }
                }
                result.Tables[0].Rows.Add(objs);
            }
            // An empty Unit clears any fixed width on the grid.
            dg.Width = new Unit();
        }
        //平级
        else if (strGrouped == "false")
        {
            // Flat mode gives one row per item, with the value and its display units joined as
            // text, e.g. "512" and "MB" give "512MB".
            DataColumn col0 = new DataColumn("Item", typeof(string));
            DataColumn col1 = new DataColumn("Value", typeof(object));
            result.Tables[0].Columns.AddRange(new DataColumn[] { col0, col1 });

            //Audit    
            AuditedItemList audit = new AuditedItemList(ds.Tables[0]);
            List<AuditedItem> itemList = audit.GetItemsInCategory(strItemKey);
            foreach (AuditedItem item in itemList)
            {
                result.Tables[0].Rows.Add(new object[] { item.Name, item.Value+item.DisplayUnits });
            }
        }
        else
        {
            // Any other Grouped value, including empty, binds an empty two-column table.
            DataColumn col0 = new DataColumn("Item", typeof(string));
            DataColumn col1 = new DataColumn("Value", typeof(object));
            result.Tables[0].Columns.AddRange(new DataColumn[] { col0, col1 });
        }

        dg.ClearDataSource();
        dg.DataSource = result;
        dg.DataBind();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // The row handler is attached in OnInit, so it is in place before Page_Load binds the
        // grid.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Expects a bound row item that is a DataRowView; any other object throws InvalidCastException
    /// before AuditTrailEntry is built.
    /// </summary>
    public string GetTypeDescription(object obj){
        DataRowView drv = (DataRowView)obj;
        AuditTrailEntry entry = new AuditTrailEntry(drv.Row);
        return entry.GetTypeDescription();
    }

    private void AddColumn(string strField, Infragistics.Web.UI.GridControls.WebDataGrid dgResult)
    {
        // Creates the column only when none exists with that key, but always replaces its template
        // and width, so repeated calls for one name add no duplicates.
        var tdfField0 = dgResult.Columns[strField] as Infragistics.Web.UI.GridControls.TemplateDataField;
        if (tdfField0 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField tdfField1 = new Infragistics.Web.UI.GridControls.TemplateDataField();
            tdfField1.Key = strField;
            tdfField1.Header.Text = strField;
            tdfField1.CssClass = "Col_Left";

            dgResult.Columns.Add(tdfField1);
        }

        var tdfField = dgResult.Columns[strField] as Infragistics.Web.UI.GridControls.TemplateDataField;
        tdfField.ItemTemplate = new ItemCell(strField, Application);
        tdfField.Width = new System.Web.UI.WebControls.Unit("140px");
    }


    /// <summary>
    /// Renders one field of the bound row as a label. The value is HTML-encoded so that markup in
    /// audit text shows literally, and the label ID is derived from the field name.
    /// </summary>
    class ItemCell : ITemplate
    {
        public String strField;
        private System.Web.HttpApplicationState application;
        public ItemCell(string str, System.Web.HttpApplicationState app)
        {
            strField = str;
            application = app;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            Infragistics.Web.UI.TemplateContainer tc = (Infragistics.Web.UI.TemplateContainer)container;

            Label lbl = new Label();

            lbl.Text = HttpUtility.HtmlEncode(((DataRowView)(tc.DataItem))[strField].ToString());
            lbl.ID = "label" + strField;
            LayUtil.SetFont(lbl, application);
            container.Controls.Add(lbl);
        }
    }

}
