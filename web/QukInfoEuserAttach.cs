/*
 * Lists one user's attachments in a grid, with each row linking to a download page, and deletes a
 * chosen file on request. Page_Load checks the login, keeps the target user name in ViewState from
 * the first request's query string, and rebinds the grid on every request. AddColumn gives each
 * grid column a RequestCell template that builds the cell's link. btnDel_Click deletes the file
 * named in a hidden text box for that same user, then rebinds the grid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.Profile;

public class QukInfoEuserAttach : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected PlaceHolder phCtrls;
    protected HtmlGenericControl StyleArea;
    protected UpdatePanel UpdatePanel1;
    protected Label lbTTL;
    protected WebDataGrid dgAttach;
    protected Label lbDelMSG;
    protected ImageButton btnDel;
    protected WebDialogWindow dialogDelConfirm;
    protected TextBox textNameH;
    protected WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        //Put user code to initialize the page here
        if (Session["EuserDocAttach"] == "EuserDocument")
        {
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }

        lbTTL.Text = "End User Attachments";

        if (!IsPostBack)
        {
            // The name is read only on the first request; postbacks reuse the ViewState copy, so
            // the target user stays fixed for the page's life.
            ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");  
  
        }
        //An end user sees and deletes only their own attachments.
        if (Session["Role"].ToString() == "enduser" && ViewState["sys_eusername"].ToString().ToLower() != Session["User"].ToString().ToLower())
        {
            // Ending the response here means no grid is bound or rendered for a mismatched user.
            Response.End();
            return;
        }
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

        // The grid is rebuilt on every request, postbacks included, so the column templates exist
        // before any row is rendered.
        UpdateList();

    }

    private void UpdateList()
    {
        // Clear results
        dgAttach.ClearDataSource();

        AddColumn(dgAttach, "AttachDate");
 
        AddColumn(dgAttach, "FileName");

        dgAttach.DataSource = RequestDA.GetEuserAttachment(ViewState["sys_eusername"].ToString());

        dgAttach.DataBind();

    }


    private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, string strField)
    {
        // The lookup returns null on the first build, so the column is created and then fetched
        // again. Either way, the template is replaced on each call.
        TemplateDataField tc = (TemplateDataField)dgResult.Columns[strField];

        if (tc == null)
        {
            TemplateDataField df = new TemplateDataField();
            df.Key = strField;
            dgResult.Columns.Add(df);
        }

        tc = (TemplateDataField)dgResult.Columns[strField];

        tc.ItemTemplate = new RequestCell(strField, ViewState["sys_eusername"].ToString(), this);

    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Runs once per row, so the form's font is reapplied for every bound row.
        LayUtil.SetFont(form1, Application);
    }


    /// <summary>
    /// Click Del
    /// </summary>
    protected void btnDel_Click(Object sender, ImageClickEventArgs e)
    {
        // The file name comes from the hidden box, not from the grid, so it must be filled before
        // the delete button posts back.
        string sName = textNameH.Text;
        RequestDA.DelEAttachFile(ViewState["sys_eusername"].ToString(), sName);

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    private class RequestCell : ITemplate
    {
        private string strField;

        private string strEuser;

        private QukInfoEuserAttach ParentPage;

        public RequestCell(string field, string Euser, QukInfoEuserAttach page)
        {
            strField = field;

            strEuser = Euser;

            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            // The link always targets the row's FileName, whichever column this cell shows; only
            // the link text comes from strField.
            string filename = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();

            HyperLink c = new HyperLink();

            // Only the file name is URL-encoded; the user name is appended as is.
            c.NavigateUrl = "~/GetEuserAttachment.aspx?fn=" + ParentPage.Server.UrlEncode(filename) + "&sys_eusername=" + strEuser;
            c.Text = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();

            string ext = LayUtil.GetFileExt(filename).ToLower();
            // Opens these listed extensions in a new window; any other extension opens in the same
            // window.
            if (ext == "txt" || ext == "doc" || ext == "xls" || ext == "pdf" || ext == "htm"
                || ext == "bmp" || ext == "jpg" || ext == "jpeg" || ext == "gif" || ext == "mht")
            {
                c.Target = "_blank";
            }

            container.Controls.Add(c);

        }
    }

}
