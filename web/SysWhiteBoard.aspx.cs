// The whiteboard (SysWhiteBoard.aspx), which the first commit lacks: the analyst's List View menu opens it.
// The notes of the whiteboard table are listed oldest first (SysDA.GetWhiteBoard); a note (its text, until when
// it shows, whether end users see it) is added under the signed-in analyst, and one is removed (SysDA.DelWB).
using System;
using System.Data;
using System.Web.UI.WebControls;

public partial class SysWhiteBoard : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            lbTTL.Text = "Whiteboard";
            tbxEnd.Text = DateTime.Today.AddDays(7).ToShortDateString();
            UpdateList();
        }
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        DataSet ds = SysDA.GetWhiteBoard("");
        tblWB.Rows.Clear();
        ddWB.Items.Clear();
        TableRow tr = new TableRow();
        foreach (string strHead in new string[] { "Note", "By", "Date", "Until" })
            tr.Cells.Add(new TableHeaderCell { Text = strHead });
        tblWB.Rows.Add(tr);
        if (ds == null || ds.Tables.Count == 0) return;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            tr = new TableRow();
            foreach (string strField in new string[] { "sys_whiteboardsubject", "sys_whiteboarduser", "sys_whiteboarddate", "sys_whiteboarddateend" })
                tr.Cells.Add(new TableCell { Text = System.Web.HttpUtility.HtmlEncode(dr[strField].ToString()) });
            tblWB.Rows.Add(tr);
            ddWB.Items.Add(new ListItem(dr["sys_whiteboardsubject"].ToString(), dr["sys_whiteboard_id"].ToString()));
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DateTime dtEnd;
        if (tbxSubject.Text.Trim() == "")
        {
            lbMsg.Text = "Please enter the note.";
            return;
        }
        if (!DateTime.TryParse(tbxEnd.Text, out dtEnd))
        {
            lbMsg.Text = "Please enter a valid date.";
            return;
        }
        lbMsg.Text = SysDA.InsWB(Session["User"].ToString(), tbxSubject.Text.Trim(), dtEnd, chkEUser.Checked) ? "" : "Failed to update database.";
        tbxSubject.Text = "";
        UpdateList();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        if (LayUtil.IsNumeric(ddWB.SelectedValue))
            SysDA.DelWB(ddWB.SelectedValue);
        UpdateList();
    }
}
