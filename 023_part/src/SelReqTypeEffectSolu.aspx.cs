/*
 * Lists the solutions linked to a request type in the hierarchical grid hdgData. On first load,
 * InitCtrl copies the query values into ViewState and sets titles from configured terms. On every
 * request, UpdateList fetches solutions for the stored requesttype_id and binds them through the
 * data source hds. GetURL builds each row's link to SelReqTypeEffectSoluBack.aspx, carrying
 * reqclass and reqlinktype forward.
 */
using System.Data;

public partial class SelReqTypeEffectSolu
  :System.Web.UI.Page
{
  

  protected void Page_Load(object sender, System.EventArgs e)
  {
    LayUtil.CheckLogin(Session, Response);

    if (!IsPostBack)
    {
      InitCtrl();
    }

    UpdateList();
  }

  private void InitCtrl()
  {
    ViewState["requesttype_id"] = LayUtil.GetQueryString(Request, "requesttype_id");
    ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
    ViewState["reqlinktype"] = LayUtil.GetQueryString(Request, "reqlinktype");
    ViewState["element"] = LayUtil.GetQueryString(Request, "element");
    ViewState["assignto"] = LayUtil.GetQueryString(Request, "assignto");
    ViewState["assigntogrp"] = LayUtil.GetQueryString(Request, "assigntogrp");
    ViewState["sys_priority_id"] = LayUtil.GetQueryString(Request, "sys_priority_id");

    // The title and column headers use the configurable terms kept in Application, so they follow
    // the site's wording.
    lbTTL.Text = Application["appsolutionterm"].ToString();
    hdgData.Columns[0].Header.Text = Application["appsolutionterm"].ToString();
    hdgData.Columns[1].Header.Text = Application["apprequesttypeterm"].ToString();
    hlClose.Text = "No " + Application["appsolutionterm"];

    LayUtil.SetFont(form1, Application);
  }

  private void UpdateList()
  {
    DataSet ds = null;
    string requesttype_id = ViewState["requesttype_id"].ToString();

    // Only the setting value "2" passes true; any other value passes false.
    if (SysDA.GetSettingValue("popupsolutions", Application) == "2")
    {
      ds = RequestDA.GetSolutionByReqType(requesttype_id, true);
    }
    else
    {
      ds = RequestDA.GetSolutionByReqType(requesttype_id, false);
    }

    // Both data views read the same DataSet.
    hds.DataViews[0].DataSource = ds;
    hds.DataViews[1].DataSource = ds;

    hdgData.DataSource = hds;
    hdgData.DataBind();
  }

  protected override void OnInit(System.EventArgs e)
  {
    base.OnInit(e);

    hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
  }

  void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
  {
    LayUtil.SetFont(form1, Application);
  }

  public string GetURL(object obj)
  {
    // For example, a solution id of 7 ends the URL with &sys_solution_id=7.
    return "SelReqTypeEffectSoluBack.aspx?reqclass=" + ViewState["reqclass"] + "&reqlinktype=" + ViewState["reqlinktype"] + "&sys_solution_id=" + obj.ToString();
  }
}
