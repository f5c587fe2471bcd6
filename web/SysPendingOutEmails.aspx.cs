/*
 * An admin page that lists the outgoing mails waiting to be sent for the site named in the query
 * string. Hovering over a subject shows the mail body as a tooltip. UpdateList runs on every load,
 * including postbacks, so the grid and its template column are in place before any button handler
 * runs. One mail can be deleted through the hidden textNameH field, and checked rows can be
 * deleted or queued for resending in bulk. Each of these actions rebinds the list afterwards.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using Telerik.Web.UI;


public partial class SysPendingOutEmails : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            this.InitMyCtrl();
        }
        // Binding on every request keeps the subject template and the rows in place for the click
        // handlers that read dg.Rows.
        this.UpdateList();
    }

    private void InitMyCtrl()
    {
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // Relabels the column at index 7 with the application's site term, so the grid markup must
        // have at least eight columns.
        this.dg.Columns[7].Header.Text = Application["appsiteterm"] + " Id";
        // The site id is URL-decoded once and kept in ViewState, so later postbacks query the same
        // site.
        ViewState["sys_siteid"] = Server.UrlDecode(LayUtil.GetQueryString (Request,"sys_siteid"));
        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #region ToolTip
    /// <summary>
    /// A template that shows the encoded field value and attaches a tooltip with the mail body
    /// text.
    /// </summary>
    private class GridCell : System.Web.UI.ITemplate
    {
        private string strField = "";
        public GridCell(string Field)
        {
            this.strField = Field;
        }

        public void InstantiateIn(Control container)
        {
            string strValue = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[this.strField].ToString();
            string strMailBody = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["sys_mail_body"].ToString();
            // The RadEditor is used only to turn the HTML body into its plain Text, which then
            // goes into the tooltip.
            Telerik.Web.UI.RadEditor contents = new RadEditor();
            contents.Content = strMailBody;
            string html = contents.Text;
            //Create a new label and load it with the respective column value
            Label lb = new Label();
            lb.Text = strField;
            lb.ID = "lb" + this.strField;
            lb.Text = HttpUtility.HtmlEncode(strValue);

            Telerik.Web.UI.RadToolTip tt = new RadToolTip();
            tt.ID = "tt" + this.strField;
            // The tooltip finds its label by ID; both IDs are built from the same field name.
            tt.TargetControlID = lb.ID;
            tt.Position = ToolTipPosition.BottomCenter;

            // The tooltip shows the text extracted into html, encoded for display.
            tt.Text = HttpUtility.HtmlEncode(html);

            //Add the new controls to the container
            container.Controls.Add(lb);
            container.Controls.Add(tt);
        }
    }

    private void SetColTooltip()
    {
        this.AddColumn("sys_mail_subject");
    }

    private void AddColumn(string strField)
    {
        // The named column must be a TemplateDataField defined in the grid markup, or the cast
        // fails.
        Infragistics.Web.UI.GridControls.TemplateDataField tdf = 
            (Infragistics.Web.UI.GridControls.TemplateDataField)this.dg.Columns[strField];
            tdf.ItemTemplate = new GridCell(strField);
    }

    #endregion
    private void UpdateList()
    {
        this.SetColTooltip(); // for tooltip
        this.dg.ClearDataSource();

        this.ds = SysDA.GetMail2Send(ViewState["sys_siteid"].ToString());
        // With no result or no tables, binding is skipped and the grid keeps the data source it
        // was just cleared of.
        if ((this.ds == null) || (this.ds.Tables.Count <= 0)) { return; }
        if (this.ds.Tables[0].Rows.Count == 0)
        {
            // An empty result gets a fixed pixel width.
            this.dg.Width = new Unit(1105f, UnitType.Pixel);
        }
        this.dg.DataSource = this.ds;
        this.dg.DataBind();
    }
    private void UpdatePage()
    {
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strName = this.textNameH.Text;
        // Deletes the mail whose id was placed in textNameH, then hides the confirm dialog and
        // rebinds.
        SysDA.DelMail(strName);
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.UpdatePage();
    }

    protected void btnDeleteSelected_Click(object sender, EventArgs e)
    {
        bool isChecked = false;
        // Deletes each checked row one at a time, using the hdnMailID in the first cell. A checked
        // row with an empty id still counts as a selection but deletes nothing.
        foreach (Infragistics.Web.UI.GridControls.GridRecord rec in this.dg.Rows)
        {
            CheckBox chk = rec.Items[0].FindControl("chkMail") as CheckBox;
            if (chk != null)
            {
                if (chk.Checked)
                {
                    isChecked = true;
                    HiddenField hidMID = rec.Items[0].FindControl("hdnMailID") as HiddenField;
                    if (hidMID != null)
                    {
                        if (!string.IsNullOrEmpty(hidMID.Value))
                        {
                            SysDA.DelMail(hidMID.Value);
                        }
                    }
                }
            }
        }
        if (isChecked)
        {
            UpdateList();
        }
        else
        {
            lbMsg.Text = "Please select at least one mail to delete";
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }

    protected void btnRetry_Click(object sender, EventArgs e)
    {
        string strFinalID = string.Empty;
        foreach (Infragistics.Web.UI.GridControls.GridRecord rec in this.dg.Rows)
        {
            CheckBox chk = rec.Items[0].FindControl("chkMail") as CheckBox;
            if (chk != null)
            {
                if (chk.Checked)
                {
                    HiddenField hidMID = rec.Items[0].FindControl("hdnMailID") as HiddenField;
                    if (hidMID != null)
                    {
                        if (!string.IsNullOrEmpty(hidMID.Value))
                        {
                            // Builds a comma-separated id list; for example, rows 12 and 15 give
                            // "12,15," and the trailing comma is trimmed below to "12,15".
                            strFinalID += hidMID.Value + ",";
                        }
                    }
                }
            }
        }
        // When nothing is checked, a message dialog is shown instead of calling ResetMailIDs.
        if (!string.IsNullOrEmpty(strFinalID))
        {
            strFinalID = strFinalID.TrimEnd(',');
            SysDA.ResetMailIDs(strFinalID);
            UpdateList();
        }
        else
        {
            lbMsg.Text = "Please select at least one mail to resend";
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }
}
