/*
 * On every load, the page passes its session and response to LayUtil.CheckLoginUser and does
 * nothing else.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class QukInfoEUserFrm : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginUser(this.Session, this.Response);
    }
}
