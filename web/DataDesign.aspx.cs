// The administrator's data design (DataDesign.aspx), which the first commit lacks: the Data Design menu opens
// it for a table (table=request, problem, change, user, euser, company, ...). It lists the table's fields and
// adds or removes the custom ones (usr_ fields), which the form designer and the list views then offer.
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

public partial class DataDesign : System.Web.UI.Page
{
    /// <summary>
    /// Whitelist for the "table" query value. Page_Load stops the page for any name that is not
    /// listed exactly here, so only these tables can have their fields listed or changed.
    /// </summary>
    private static readonly string[] strTables = { "request", "action", "problem", "change", "user", "euser", "company", "eclient", "site", "solution", "survey", "priority" };

    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs before anything else, including the table check.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Array.IndexOf compares strings exactly and is case-sensitive, so a value such as
        // "Request" or "request " is rejected.
        if (Array.IndexOf(strTables, Table()) < 0)
        {
            Response.Write("No such table.");
            Response.End();
            return;
        }
        // The type list is bound only on the first load, so on a postback the type the user picked
        // is still selected when btnAdd_Click reads it.
        if (!IsPostBack) ddType.DataSource = new string[] { "Text", "Integer", "DateTime", "Decimal" };
        if (!IsPostBack) ddType.DataBind();
        // LoadFields runs on every request, postbacks included, before any click handler. Each
        // handler calls it again after changing the table, so the list shows the new field set.
        LoadFields();
        LayUtil.SetFont(form1, Application);
    }

    private string Table()
    {
        return LayUtil.GetQueryString(Request, "table");
    }

    private void LoadFields()
    {
        // GetTblCol returns one row per column with ColName, ColType and ColSize. The same rows
        // fill both the custom-field dropdown and the field table.
        DataSet ds = DataDesignDA.GetTblCol(Table());
        phList.Controls.Clear();
        // The current selection is saved before the items are cleared and is put back only if that
        // field still exists. After a delete, the dropdown falls back to its first item.
        string strSel = ddCustom.SelectedValue;
        ddCustom.Items.Clear();
        foreach (DataRow dr in ds.Tables[0].Rows)
            if (dr["ColName"].ToString().StartsWith("usr_")) ddCustom.Items.Add(dr["ColName"].ToString());
        if (ddCustom.Items.FindByValue(strSel) != null) ddCustom.SelectedValue = strSel;
        // With no usr_ fields there is nothing to remove, so the delete button is hidden.
        btnDel.Visible = ddCustom.Items.Count > 0;
        RowList.Add(phList, "tblFields", ds, new string[] { "Field", "Type", "Size" }, "ColName", "#", new string[] { "ColType", "ColSize" }, null);
        lbTTL.Text = "Fields of " + Server.HtmlEncode(Table());
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string strName = tbxName.Text.Trim();
        if (strName == "")
        {
            lbMsg.Text = "You must enter a field name.";
            return;
        }
        if (!Regex.IsMatch(strName, "^[A-Za-z][A-Za-z0-9_]*$"))
        {
            lbMsg.Text = "A field name takes letters, digits and _ and starts with a letter.";
            return;
        }
        // The prefix is added after the pattern check, so an input of "Cost" is stored as
        // "usr_Cost". This prefix is what marks a field as custom in LoadFields and btnDel_Click.
        strName = "usr_" + strName;
        if (DataDesignDA.CheckExist(Table(), strName))
        {
            lbMsg.Text = "The field " + strName + " already exists.";
            return;
        }
        if (!DataDesignDA.AddField(Table(), strName, ddType.SelectedValue, tbxSize.Text.Trim()))
        {
            lbMsg.Text = "The field could not be added.";
            return;
        }
        lbMsg.Text = "Added " + strName + ".";
        tbxName.Text = "";
        LoadFields();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        string strName = ddCustom.SelectedValue;
        // Only names with the usr_ prefix reach DelField, so built-in columns can't be dropped
        // from this page. A failed delete and an empty dropdown both show the same message.
        if (strName.StartsWith("usr_") && DataDesignDA.DelField(Table(), strName))
            lbMsg.Text = "Removed " + strName + ".";
        else
            lbMsg.Text = "The field could not be removed.";
        LoadFields();
    }
}
