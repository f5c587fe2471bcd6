/*
 * Admin page listing the mails still waiting to be sent for one site. The site id comes from the
 * query string on the first load and is kept in ViewState. Every later request reads that
 * ViewState value to reload the grid through SysDA.GetMail2Send. Each row has a checkbox and a
 * hidden mail id. The bulk handlers read those to delete the chosen mails one by one, or to send
 * their ids together to SysDA.ResetMailIDs for another attempt. The subject column uses the
 * GridCell template, which shows the subject and a tooltip holding the mail body as plain text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.Configuration;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;


public partial class SysPendingOutEmails : System.Web.UI.Page
{
    public DataSet ds;

    #region "Page event handling"
    /// <summary>
    /// UpdateList runs on every request, postbacks included, so it needs the ViewState site id
    /// stored by InitMyCtrl on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }
    private void InitMyCtrl()
    {
        // Adding dialog hidden
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;

        //set column Site Id title as Site Id setting
        dg.Columns[7].Header.Text = Application["appsiteterm"] + " Id";

        // Stored once here because later postbacks carry no query string; UpdateList reads it on
        // every request.
        this.ViewState["sys_siteid"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_siteid"));

        LayUtil.SetFont(form1, Application);
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    
    }
    #endregion

    #region "Methods"
    private void SetColTooltip()
    {
        AddColumn("sys_mail_subject");
    }
    /// <summary>
    /// The named column must be a TemplateDataField, or the cast throws. The template is set again
    /// on each UpdateList, before the data bind.
    /// </summary>
    private void AddColumn(string strField)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField columnHoverEnabled
            = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns[strField];
        columnHoverEnabled.ItemTemplate = new GridCell(strField);
    }
    private void UpdateList()
    {
        SetColTooltip();
        dg.ClearDataSource();

        ds = SysDA.GetMail2Send(this.ViewState["sys_siteid"].ToString());

        if (ds == null || ds.Tables.Count <= 0) return;

        // An empty result fixes the grid at 1105 pixels wide.
        if (ds.Tables[0].Rows.Count == 0)
        {
            dg.Width = new Unit(1105, UnitType.Pixel);
        }

        dg.DataSource = ds;
        dg.DataBind();

    }
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
    #endregion

    #region "Events handling"
    /// <summary>
    /// Deletes the single mail whose id is in textNameH, then hides the confirmation dialog and
    /// rebinds.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        String name = textNameH.Text;

        SysDA.DelMail(name);

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }
    /// <summary>
    /// Each checked row with a non-empty hidden id is deleted by its own DelMail call. A checked
    /// row with no id still counts as a selection, so the message appears only when no box is
    /// ticked at all.
    /// </summary>
    protected void btnDeleteSelected_Click(object sender, EventArgs e)
    {
        bool anyChecked = false;
        foreach (Infragistics.Web.UI.GridControls.GridRecord row in dg.Rows)
        {
            var chkBox = ((Infragistics.Web.UI.GridControls.ControlDataItem)row.Items[0]).FindControl("chkMail") as CheckBox;
            if (chkBox != null && chkBox.Checked)
            {
                anyChecked = true;
                var hdnMailID = ((Infragistics.Web.UI.GridControls.ControlDataItem)row.Items[0]).FindControl("hdnMailID") as HiddenField;
                if (hdnMailID != null && !string.IsNullOrEmpty(hdnMailID.Value))
                {
                    SysDA.DelMail(hdnMailID.Value);
                }
            }
        }

        if (anyChecked)
        {
            UpdateList();
        }
        else
        {
            lbMsg.Text = "Please select at least one mail to delete";
            dialogMsg.WindowState = DialogWindowState.Normal;
        }
    }
    /// <summary>
    /// Collects the ids of checked rows into one comma-separated string, e.g. rows with ids 5 and 9
    /// give "5,9," and, after trimming, "5,9". That string goes to ResetMailIDs in a single call.
    /// If nothing usable is selected, a message dialog is shown instead.
    /// </summary>
    protected void btnRetry_Click(object sender, EventArgs e)
    {
        String selectedIDsStr = string.Empty;
        foreach (Infragistics.Web.UI.GridControls.GridRecord row in dg.Rows)
        {
            var chkBox = ((Infragistics.Web.UI.GridControls.ControlDataItem)row.Items[0]).FindControl("chkMail") as CheckBox;
            if (chkBox != null && chkBox.Checked)
            {
                var hdnMailID = ((Infragistics.Web.UI.GridControls.ControlDataItem)row.Items[0]).FindControl("hdnMailID") as HiddenField;
                if (hdnMailID != null && !string.IsNullOrEmpty(hdnMailID.Value))
                {
                    selectedIDsStr += hdnMailID.Value + ",";
                }
            }
        }
        if (!string.IsNullOrEmpty(selectedIDsStr))
        {
            selectedIDsStr = selectedIDsStr.TrimEnd(',');
            SysDA.ResetMailIDs(selectedIDsStr);
            UpdateList();
        }
        else
        {
            lbMsg.Text = "Please select at least one mail to resend";
            dialogMsg.WindowState = DialogWindowState.Normal;
        }
    }
    /// <summary>
    /// Cell template for a text column. It renders the field's value as a label, with a Telerik
    /// tooltip over it that shows the row's sys_mail_body.
    /// </summary>
    private class GridCell : ITemplate
    {
        private string strField = "";
        public GridCell(string Field)
        {
            strField = Field;
        }
        #region ITemplate Members

        /// <summary>
        /// The data item must be a DataRowView that has both strField and sys_mail_body. The body
        /// is given to a RadEditor as Content, and its Text gives the body as plain text. Label and
        /// tooltip text are both HTML-encoded before rendering.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // the container instance will be a TemplateContainer instance
            string str = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();
            string body = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_mail_body"].ToString();

            RadEditor editor = new RadEditor();
            editor.Content = body;
            string decodeBody = editor.Text;

            Label lb = new Label();
            lb.Text = strField;
            lb.ID = "lb" + strField;
            lb.Text = HttpUtility.HtmlEncode(str);

            RadToolTip rtt = new RadToolTip();
            // The tooltip IDs itself and targets the label by the ID made from the field name, so
            // each cell pairs its own label and tooltip.
            rtt.ID = "tt" + strField;
            rtt.TargetControlID = lb.ID;
            rtt.Position = ToolTipPosition.BottomCenter;
            rtt.Text = HttpUtility.HtmlEncode(decodeBody);
            // add label and tooltip
            container.Controls.Add(lb);
            container.Controls.Add(rtt);

        }
        #endregion ITemplate Members
    }
    #endregion
}
