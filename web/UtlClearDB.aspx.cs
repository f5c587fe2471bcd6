/*
 * Page for clearing the database with a chosen ID seed, limited to a session user named "admin" in
 * any letter case. Page_Load hides the warnings, seed input and save button for anyone else.
 * imgSave_Click checks the user again, checks the seed and calls SysUtlDA.ClearDB.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

public partial class Admin_UtlClearDB : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if ((Session["User"] == null) || (Session["User"].ToString().ToLower() != "admin"))
        {
            lbWarning1.Text = "You must be logged in as 'Admin' to run this script.";
            lbWarning2.Visible = false;
            lbWarning3.Visible = false;
            lbWarning4.Visible = false;
            lbSeed.Visible = false;
            txtSeed.Visible = false;
            imgSave.Visible = false;
        }
        LayUtil.SetFont(this.form1, Application);
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The check is repeated because the click handler can run without Page_Load's hidden
        // controls having stopped it.
        if ((Session["User"] == null) || (Session["User"].ToString().ToLower() != "admin"))
            return;
        int SeedValue;
        // Non-integer input or a value above 9,000,000 shows a red message and nothing is cleared;
        // 9,000,000 itself is accepted.
        if (!int.TryParse(txtSeed.Text, out SeedValue) || SeedValue > 9000000)
        {
            lbMsg.Text = @"You must enter a numeric value less 9,000,000 in the Reset ID textbox.";
            lbMsg.ForeColor = Color.Red;
        }
        else
            lbMsg.Text = SysUtlDA.ClearDB(SeedValue) ? "Database Cleared." : "Error occured during Database clean-up. Please contact support.";
    }
}
