/*
 * Pop-up picker that lists departments and hands the chosen department id back to the opener
 * window through its effect_dept script function, together with the element name from the query
 * string, then closes itself. When the appcompanylevel setting is "true", a company drop-down
 * filters the list. UpdateList runs on every request and rebuilds the grid's template columns.
 * Their NameTemplate instances read the element name from the page's ViewState while rows bind.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using TemplateContainer = Infragistics.Web.UI.TemplateContainer;

public partial class SelDept : System.Web.UI.Page
{
    /// <summary>
    /// Result of the latest UpdateList call; replaced on every bind.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select " + Application["appeclientterm"];

        // Read once and kept in ViewState; the clear link and every NameTemplate link pass it back
        // to the opener.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // The clear link sends an empty department id to the opener.
        hlClear.NavigateUrl = "javascript:window.opener.effect_dept('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbCompany.Text = "Select " + Application["appcompanyterm"];

            DropDownItem item;
            DataSet dsCom = UserDA.GetCompanies();
            // The first entry, "All", has an empty value, and that empty value is what GetComDepts
            // receives while it is selected.
            item = new DropDownItem("All", "");
            ddCom.Items.Add(item);
            foreach (DataRow dr in dsCom.Tables[0].Rows.Cast<DataRow>())
            {
                item = new DropDownItem(dr["sys_company_id"].ToString(), dr["sys_company_id"].ToString());
                ddCom.Items.Add(item);
            }
            // Index 0 selects "All", so the first list shows every department.
            ddCom.SelectedItemIndex = 0;
        }
        else
        {
            lbCompany.Visible = false;
            ddCom.Visible = false;
        }
    }

    /// <summary>
    /// Makes a value fit inside a single-quoted string in a javascript: URL. It is first escaped as
    /// JavaScript string content, then percent-encoded, because the browser decodes percent escapes
    /// in such a URL before running it. For example "Sales 2" becomes "Sales%202"; null becomes an
    /// empty string.
    /// </summary>
    private static string JsArg(string value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value ?? ""));
    }

    #region - Database Binding -
    /// <summary>
    /// Runs on every request, so the template columns and their links exist again on postbacks. The
    /// company filter comes from ddCom only when company levels are on; otherwise an empty company
    /// is passed.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();

        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            ds = UserDA.GetComDepts(ddCom.SelectedValue);
        }
        else
        {
            ds = UserDA.GetComDepts("");
        }

        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                // Columns are set up before DataBind because the templates create each row's
                // content during binding.
                CreateColumns();
                dg.DataSource = ds;
                dg.DataBind();
                LayUtil.SetFont(this.form1, Application);
            }
        }
    }

    /// <summary>
    /// Any setting value other than "false" gives a Company and a Dept column; "false" gives a
    /// single Dept column using the DeptOnly template. Each column is added once, found by key, and
    /// then given a new template on every call.
    /// </summary>
    private void CreateColumns()
    {
        if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
        {
            // Company
            TemplateDataField myCbColumn = (TemplateDataField)dg.Columns["Company"];
            if (myCbColumn == null)
            {
                TemplateDataField colDep = new TemplateDataField();
                colDep.Key = "Company";
                colDep.Header.Text = Application["appcompanyterm"].ToString();
                colDep.CssClass = "Col_Left";
                dg.Columns.Add(colDep);
            }

            myCbColumn = (TemplateDataField)dg.Columns["Company"];
            NameTemplate Itemtemplate = new NameTemplate(this, "Company");
            myCbColumn.ItemTemplate = Itemtemplate;


            // Department
            myCbColumn = (TemplateDataField)dg.Columns["Dept"];
            if (myCbColumn == null)
            {
                TemplateDataField colDep = new TemplateDataField();
                colDep.Key = "Dept";
                colDep.Header.Text = Application["appeclientterm"].ToString();
                colDep.CssClass = "Col_Left";
                dg.Columns.Add(colDep);
            }

            myCbColumn = (TemplateDataField)dg.Columns["Dept"];
            Itemtemplate = new NameTemplate(this, "Dept");
            myCbColumn.ItemTemplate = Itemtemplate;
        }
        else
        {
            // Department
            TemplateDataField myCbColumn = (TemplateDataField)dg.Columns["Dept"];
            if (myCbColumn == null)
            {
                TemplateDataField colDep = new TemplateDataField();
                colDep.Key = "Dept";
                colDep.Header.Text = Application["appeclientterm"].ToString();
                dg.Columns.Add(colDep);
            }

            myCbColumn = (TemplateDataField)dg.Columns["Dept"];
            NameTemplate Itemtemplate = new NameTemplate(this, "DeptOnly");
            myCbColumn.ItemTemplate = Itemtemplate;
        }
    }

    /// <summary>
    /// Renders one cell as a link, with strComorSite choosing the text. "Company" shows the company
    /// name of the row's department, "DeptOnly" shows the raw sys_eclient_id, and any other value
    /// shows the department name. Every link passes the same department id to the opener, so either
    /// column selects the department.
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

        public void InstantiateIn(Control container)
        {
            TemplateContainer mytemplateContainer = (TemplateContainer)container;
            string strSel = ((DataRowView)mytemplateContainer.DataItem)["sys_eclient_id"].ToString();
            string strCom;
            HyperLink hlCom;
            string strDept;
            HyperLink hlDept;
            string strDeptOnly;
            HyperLink hlDeptOnly;		

            if (strComorSite == "Company")
            {
                strCom = UserDA.GetComNameFrmDeptId(strSel);
                hlCom = new HyperLink();
                hlCom.NavigateUrl = "javascript:window.opener.effect_dept('" + JsArg(strSel) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                hlCom.Text = strCom;
                // Prefixing the ID with the mode keeps the Company and Dept links of one row from
                // sharing an ID.
                hlCom.ID = "Company" + strSel;
                container.Controls.Add(hlCom);
            }
            else if (strComorSite == "DeptOnly")
            {
                strDeptOnly = strSel;
                hlDeptOnly = new HyperLink();
                hlDeptOnly.NavigateUrl = "javascript:window.opener.effect_dept('" + JsArg(strSel) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                hlDeptOnly.Text = strDeptOnly;
                hlDeptOnly.ID = "DeptOnly" + strSel;
                container.Controls.Add(hlDeptOnly);
            }
            else
            {
                strDept = UserDA.GetDeptNameFrmDeptId(strSel);
                hlDept = new HyperLink();
                hlDept.NavigateUrl = "javascript:window.opener.effect_dept('" + JsArg(strSel) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                hlDept.Text = strDept;
                hlDept.ID = "Dept" + strSel;
                container.Controls.Add(hlDept);
            }
        }
    }
    #endregion

    /// <summary>
    /// Rebinds the grid for the newly chosen company.
    /// </summary>
    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    #region Database Binding
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += dg_InitializeRow;
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    #endregion
}
