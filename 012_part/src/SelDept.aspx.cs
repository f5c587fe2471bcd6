/*
 * Runs a popup that lists departments, optionally filtered by company, as links. Clicking a link
 * calls the opener window's effect_dept with the department id and the target element name, then
 * closes the popup. On the first load, InitMyCtrl stores the element name and fills the company
 * filter. UpdateList rebinds the grid on every request and again when the company changes.
 * CreateColumns adds the template columns only if they are missing, but reassigns their
 * NameTemplate on every bind; the template builds one link per cell.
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
using Infragistics.Web.UI.ListControls;

public partial class SelDept : System.Web.UI.Page
{
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == false)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // The element name is kept in ViewState so that later postbacks and the NameTemplate links
        // can still read it after the query string has been used.
        lbTTL.Text = "Select " + Application["appeclientterm"];
        ViewState["element"] = LayUtil.GetQueryString(this.Request, "element");
        // The Clear link calls effect_dept with an empty id, which lets the opener reset the
        // field.
        hlClear.NavigateUrl = "javascript:window.opener.effect_dept('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbCompany.Text = "Select " + Application["appcompanyterm"];
            DataSet dsCom = UserDA.GetCompanies();
            // The first item, "All", has an empty value and is selected. The first list therefore
            // matches the non-company case, GetComDepts("").
            DropDownItem ddItem = new DropDownItem("All", "");
            ddCom.Items.Add(ddItem);
            foreach (DataRow row in dsCom.Tables[0].Rows)
            {
                ddItem = new DropDownItem(row["sys_company_id"].ToString(), row["sys_company_id"].ToString());
                ddCom.Items.Add(ddItem);
            }
            ddCom.SelectedItemIndex = 0;
        }
        else
        {
            lbCompany.Visible = false;
            ddCom.Visible = false;
        }
    }

    /// <summary>
    /// Escapes quotes and backslashes for a JavaScript string, then encodes "%" as "%25". The
    /// browser percent-decodes a javascript: URL before running it, so a value such as "50%" must
    /// arrive as "50%25" to stay intact.
    /// </summary>
    private static string JsArg(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "%25");
    }

    private void UpdateList()
    {
        // Clears the previous binding, because UpdateList runs on every load and again on a
        // company change within the same request.
        dg.ClearDataSource();
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            ds = UserDA.GetComDepts(ddCom.SelectedValue);
        }
        else
        {
            ds = UserDA.GetComDepts("");
        }
        // With no result tables, the grid is left empty and no columns or fonts are set.
        if ((ds == null) || (ds.Tables.Count <= 0)) return;
        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// In company mode, the grid shows a Company column (company name) and a Dept column
    /// (department name). Otherwise it shows a single Dept column with the raw department id.
    /// Existing columns are reused by key, and only their templates are reset.
    /// </summary>
    private void CreateColumns()
    {
        TemplateDataField newcol;
        if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
        {
            newcol = (TemplateDataField)dg.Columns["Company"];
            if (newcol == null)
            {
                newcol = new TemplateDataField();
                newcol.Key = "Company";
                newcol.Header.Text = Application["appcompanyterm"].ToString();
                newcol.CssClass = "Col_Left";
                dg.Columns.Add(newcol);
            }
            newcol = (TemplateDataField)dg.Columns["Company"];
            newcol.ItemTemplate = new NameTemplate(this, "Company");

            newcol = (TemplateDataField)dg.Columns["Dept"];
            if (newcol == null)
            {
                newcol = new TemplateDataField();
                newcol.Key = "Dept";
                newcol.Header.Text = Application["appeclientterm"].ToString();
                newcol.CssClass = "Col_Left";
                dg.Columns.Add(newcol);
            }
            newcol = (TemplateDataField)dg.Columns["Dept"];
            newcol.ItemTemplate = new NameTemplate(this, "Dept");
        }
        else
        {
            newcol = (TemplateDataField)dg.Columns["Dept"];
            if (newcol == null)
            {
                newcol = new TemplateDataField();
                newcol.Key = "Dept";
                newcol.Header.Text = Application["appeclientterm"].ToString();
                dg.Columns.Add(newcol);
            }
            newcol = (TemplateDataField)dg.Columns["Dept"];
            newcol.ItemTemplate = new NameTemplate(this, "DeptOnly");
        }
    }

    /// <summary>
    /// Builds each cell from the row's sys_eclient_id. The "Company" mode looks up the company name
    /// for that department. "DeptOnly" shows the id itself. Any other mode looks up the department
    /// name. The name lookups run once per row.
    /// </summary>
    private class NameTemplate : ITemplate
    {
        private SelDept pPage;
        private string strComorSite;

        public NameTemplate(SelDept page, string name)
        {
            pPage = page;
            strComorSite = name;
        }
        #region ITemplate interface members

        public void InstantiateIn(Control container)
        {
            //Cell Content
            string strValue = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_eclient_id"].ToString();
            if (strComorSite == "Company")
            {
                string myName = UserDA.GetComNameFrmDeptId(strValue);
                HyperLink lb = new HyperLink();
                // Each link passes the department id, not the company, so clicking either column
                // selects the same department.
                lb.NavigateUrl = "javascript:window.opener.effect_dept('" + JsArg(strValue) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                lb.Text = myName;
                // Prefixing the ID with the mode keeps the Company and Dept links in the same row
                // from sharing a control ID.
                lb.ID = "Company" + strValue;
                container.Controls.Add(lb);
            }
            else if (strComorSite == "DeptOnly")
            {
                string myName = strValue ;
                HyperLink lb = new HyperLink();
                lb.NavigateUrl = "javascript:window.opener.effect_dept('" + JsArg(strValue) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                lb.Text = myName;
                lb.ID = "DeptOnly" + strValue;
                container.Controls.Add(lb);
            }
            else
            {
                string myName = UserDA.GetDeptNameFrmDeptId(strValue);

                HyperLink lb = new HyperLink();
                lb.NavigateUrl = "javascript:window.opener.effect_dept('" + JsArg(strValue) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                lb.Text = myName;
                lb.ID = "Dept" + strValue;
                container.Controls.Add(lb);
            }
        }
        #endregion ITemplate interface members
    }

    /// <summary>
    /// Rebinds the grid for the newly chosen company. Page_Load has already bound it once in this
    /// request with the selected value.
    /// </summary>
    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    /// <summary>
    /// The row handler is attached during OnInit, so it is in place before any binding in Page_Load
    /// or the company-change event.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

    }

    /// <summary>
    /// Reapplies the application font as each row is created, so that rows added by the bind get
    /// the same styling as the rest of the form.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);

    }
}
