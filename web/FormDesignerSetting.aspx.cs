/*
 * Lets an administrator view and change the setting stored under "appsnappixel". The first GET
 * fills textPixels from SysDA and applies the application font. The save button writes the box's
 * text back, and lbMsg reports whether SysDA.SaveSettingValue succeeded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class FormDesignerSetting : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        textPixels.Text = SysDA.GetSettingValue("appsnappixel", Application);
        LayUtil.SetFont(form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        if (SysDA.SaveSettingValue("appsnappixel", textPixels.Text, Application))
        {
            lbMsg.Text = "Saved.";
        }
        else
        {
            lbMsg.Text = "Error updating.";
        }

    }
}
