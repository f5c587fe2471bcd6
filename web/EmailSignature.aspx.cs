/*
 * Lets a logged-in user edit their HTML email signature in a rich editor. On the first request the
 * editor is set up and filled from the sys_emailsignature column of the user's record.
 * imgSave_Click writes the editor content back for the session user and reports the outcome in
 * lbMsg.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;

using ActiveUp.Net.Mail;

public partial class EmailSignature : System.Web.UI.Page
{
    #region [ Event ]
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // Section 1 : Not Post Back
        if (!IsPostBack)
        {
            // Loading only on the first request keeps the user's edits in the editor across
            // postbacks, so Save sends what was typed rather than the stored value.
            InitCtrl();

            LoadVal(Session["User"].ToString());
        }
    }
    #endregion

    #region [ Page Function ]
    private void InitCtrl()
    {
        LayUtil.SetHtmlEditorPath(this.Page, edtSignature);
        // URLs in the content are made absolute, so links and images in the signature keep full
        // addresses.
        edtSignature.EnableFilter(EditorFilters.MakeUrlsAbsolute);
        LayUtil.SetFont(form1, Application);
    }

    private void LoadVal(string strUser)
    {
        DataSet ds = UserDA.GetUserInfo(strUser);
        // With no user row, the editor stays empty.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            edtSignature.Content = ds.Tables[0].Rows[0]["sys_emailsignature"].ToString();
        }
    }
    #endregion

    #region [ Event ]
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The label shows "Saved." or "Failed to save." depending on the update's boolean result.
        if (UserDA.UpdUserEmailSignature(Session["User"].ToString(), edtSignature.Content))
        {
            lbMsg.Text = "Saved.";
        }
        else
        {
            lbMsg.Text = "Failed to save.";
        }
    }
    #endregion
}
