/*
 * Lists the solutions tied to one request type in a hierarchical grid and builds the link that
 * picks one. The first request copies the query parameters into view state and labels the page
 * with the site's configured terms. Every request then refetches the solutions for the stored
 * request type and rebinds the grid. The fetch passes true when the popupsolutions setting is "2"
 * and false otherwise.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;

public partial class SelReqTypeEffectSolu : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        if (!(IsPostBack))
        {

            InitCtrl();
        }
        UpdateList();
    }

    private void InitCtrl()
    {
        // Copied to view state on the first request only, so UpdateList and GetURL can still read
        // these values on postbacks.
        ViewState["requesttype_id"] = LayUtil.GetQueryString(Request, "requesttype_id");
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        ViewState["reqlinktype"] = LayUtil.GetQueryString(Request, "reqlinktype");
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        ViewState["assignto"] = LayUtil.GetQueryString(Request, "assignto");
        ViewState["assigntogrp"] = LayUtil.GetQueryString(Request, "assigntogrp");
        ViewState["sys_priority_id"] = LayUtil.GetQueryString(Request, "sys_priority_id");
        lbTTL.Text = Application["appsolutionterm"].ToString();
        hdgData.Columns[0].Header.Text = Application["appsolutionterm"].ToString();
        hdgData.Columns[1].Header.Text = Application["apprequesttypeterm"].ToString();
        hlClose.Text = "No " + Application["appsolutionterm"];
        LayUtil.SetFont(form1, Application);
    }


    private void UpdateList()
    {
        DataSet ds = null;
        string reqType_id = ViewState["requesttype_id"].ToString();
        if (SysDA.GetSettingValue("popupsolutions", Application) == "2")
        {
            ds = RequestDA.GetSolutionByReqType(reqType_id, true);
        }
        else
        {
            ds = RequestDA.GetSolutionByReqType(reqType_id, false);
        }

        // Both views of the hierarchical source get the same DataSet, and the grid is bound to the
        // source, not to the DataSet.
        hds.DataViews[0].DataSource = ds;
        hds.DataViews[1].DataSource = ds;
        hdgData.DataSource = hds;
        hdgData.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.hdgData.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Builds the return link for one solution id, carrying reqclass and reqlinktype over from view
    /// state; obj is converted with ToString, so it must not be null.
    /// </summary>
    public string GetURL(Object obj)
    {
        return "SelReqTypeEffectSoluBack.aspx?reqclass=" + ViewState["reqclass"] +
            "&reqlinktype=" + ViewState["reqlinktype"] +
            "&sys_solution_id=" + obj.ToString();
    }
}
