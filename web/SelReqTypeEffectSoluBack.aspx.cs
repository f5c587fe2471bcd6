/*
 * On the first request, looks up one solution by the id in the query string and exposes its id and
 * description as public fields, keeping the element name from the query string in ViewState.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;

public partial class SelReqTypeEffectSoluBack : System.Web.UI.Page
{
    /// <summary>
    /// Both stay empty on postbacks, and when the id matches no solution.
    /// </summary>
    public string strSolId = "";
    public string strSolDesc = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        if (!IsPostBack)
        {
            ViewState["element"] = LayUtil.GetQueryString(Request, "element");
            DataSet ds = RequestDA.GetSolutionById(Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_solution_id")));
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strSolId = ds.Tables[0].Rows[0]["sys_solution_id"].ToString();
                // Apostrophes are replaced with a fixed token, and carriage returns and line feeds
                // are removed, so the description comes out as a single line without apostrophes.
                strSolDesc = ds.Tables[0].Rows[0]["sys_solutiondesc"].ToString().Replace("'", "LeiZi").Replace("\r", "").Replace("\n", "");
            }

        }
    }
}
