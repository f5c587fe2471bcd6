/*
 * After a login check, the page looks up one solution record on first load and exposes its id and
 * cleaned description through public fields.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Telerik.Web.UI;

public partial class SelReqTypeEffectSoluBack : System.Web.UI.Page
{
    public string strSolId = "";
    public string strSolDesc = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        if (!IsPostBack)
        {
            // Saved on first load only, so the value carries across postbacks in view state.
            ViewState["element"] = LayUtil.GetQueryString(Request, "element");           
            DataSet ds = RequestDA.GetSolutionById(Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_solution_id")));
            // Only the first row is read; with no data, tables or rows, both fields keep their
            // empty defaults.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count>0)
            { 
                 
                strSolId =ds.Tables[0].Rows[0]["sys_solution_id"].ToString();
                // Apostrophes become a fixed marker and line breaks are dropped, so the
                // description is one line without single quotes.
                strSolDesc =ds.Tables[0].Rows[0]["sys_solutiondesc"].ToString().Replace("'","LeiZi").Replace("\r","").Replace("\n","");
            }
        }
    }
}
