/*
 * Shows one asset's details and the requests, problems and changes linked to it, found by the
 * numeric AssetID and the sys_asset_id from the query string. Page_Load checks the login and, on
 * the first request only, runs InitCtrl. InitCtrl checks the settings and ids, stores both ids in
 * view state and fills the asset and OS labels. UpdateList then binds the three grids by
 * sys_asset_id on every request. OnInit wires one row handler to all three grids, and the public
 * helpers build detail-page links and map change type ids to names through a per-request cache.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Infragistics.Web.UI.ListControls;

public partial class AWAssetInfoRPC : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The appallowenduserviewasset setting picks the login check: LayUtil.CheckLogin when it
        // is "true", LayUtil.CheckLoginUser otherwise.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
        {
            LayUtil.CheckLogin(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }

        if (!IsPostBack)
        {
            InitCtrl();
        }
        // Runs on postbacks too, rebinding all three grids from the sys_asset_id that the first
        // request put in view state.
        UpdateList();
    }

    private void InitCtrl()
    {
        // When this setting is not "true" the response ends with nothing rendered, so UpdateList
        // is never reached.
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            Response.End();
            return;
        }
        // Unless apprpclevel is "true", the request is handed to AWAssetInfo.aspx with the same
        // AssetID and sys_asset_id.
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            Server.Transfer("AWAssetInfo.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID") + @"&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id"));
            return;
        }
        
        // Both ids go into view state so UpdateList and the link builders can still read them on
        // postbacks, when InitCtrl is skipped.
        ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
        ViewState["sys_asset_id"] = LayUtil.GetQueryString(Request, "sys_asset_id");
        // AssetID is parsed with int.Parse below, so a non-numeric value ends the response first.
        if (LayUtil.IsNumeric(ViewState["AssetID"].ToString()) == false)
        {
            Response.End();
            return;
        }

        // The second tab and the third column of the request and problem grids take their captions
        // from configured terms; a request term of "Ticket" gives "Ticket History".
        tabAssetInfo.Tabs[1].Text = Application["apprequestterm"] + " History";
        ((Infragistics.Web.UI.GridControls.FieldCaption)dgReq.Columns[2].Header).Text = Application["apprequesttypeterm"].ToString();
        ((Infragistics.Web.UI.GridControls.FieldCaption)dgProblem.Columns[2].Header).Text = Application["apprequesttypeterm"].ToString();

        // Only the first row is used; an id with no rows ends the response in the else branch.
        DataSet dsAsset = AssetDA.GetAssetByID(int.Parse(ViewState["AssetID"].ToString()));
        if (dsAsset != null && dsAsset.Tables.Count > 0 && dsAsset.Tables[0].Rows.Count > 0)
        {
            AssetObj aoAsset = new AssetObj(dsAsset.Tables[0].Rows[0]);
            lbTTL.Text = aoAsset._name;
            lbType.Text = aoAsset._assetTypeName;
            lbMake.Text = aoAsset._make;
            lbModel.Text = aoAsset._model;
            lbTag.Text = aoAsset._assetTag;
            lbSN.Text = aoAsset._serial;

            lbIPAddr.Text = aoAsset._ipaddress;
            lbMacAddr.Text = aoAsset._macAddress;
            lbDomain.Text = aoAsset._domain;
            // The audit and OS labels are cleared first so they stay blank unless the data below
            // fills them.
            lbLastAudit.Text = "";
            lbScannerType.Text = "";
            lbFamily.Text = "";
            lbExtendedName.Text = "";
            lbProductID.Text = "";
            lbCDKey.Text = "";
            // A last-audit value of DateTime.MinValue leaves both scanner type and last audit
            // empty.
            if (aoAsset._lastAudit != System.DateTime.MinValue)
            {
                lbScannerType.Text = aoAsset._agentVersion; 
                lbLastAudit.Text = aoAsset._lastAudit.ToString();
                
            }
            pnlOSInfo.Visible = false;
            // The OS panel is shown only for auditable assets and is filled from the first OS row;
            // the extended name joins name and version with a space.
            if (aoAsset._auditable == true)
            {
                pnlOSInfo.Visible = true;
                DataSet dsOS = AssetDA.GetAssetOS(aoAsset._assetID);
                if (dsOS != null && dsOS.Tables.Count > 0 && dsOS.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = dsOS.Tables[0].Rows[0];
                    lbFamily.Text = dr["_NAME"].ToString();
                    lbExtendedName.Text = dr["_NAME"].ToString() + " " + dr["_VERSION"].ToString();
                    lbProductID.Text = dr["_PRODUCTID"].ToString();
                    lbCDKey.Text = dr["_CDKEY"].ToString();
                }
            }
        }
        else
        {
            Response.End();
            return;
        }
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // Each grid's data source is cleared before the new DataSet is assigned and bound.
        dgReq.ClearDataSource();
        dgReq.DataSource = RequestDA.GetReqByAsset(ViewState["sys_asset_id"].ToString());
        dgReq.DataBind();

        dgProblem.ClearDataSource();
        dgProblem.DataSource = ProblemDA.GetProblemByAsset(ViewState["sys_asset_id"].ToString());
        dgProblem.DataBind();

        dgChg.ClearDataSource();
        dgChg.DataSource = ChangeDA.GetChgByAsset(ViewState["sys_asset_id"].ToString());
        dgChg.DataBind();
    }

    #region WebDatagrid function

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // All three grids share dg_InitializeRow, which reapplies the form font each time a row is
        // initialized.
        this.dgReq.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        this.dgProblem.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        this.dgChg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    public string GetReqUrl(object obj)
    {
        // Builds a request detail link that carries from=asset plus both asset ids from view
        // state; GetProbelmUrl and GetChgUrl do the same for problems and changes.
        return "ReqInfo.aspx?from=asset&sys_request_id=" + obj.ToString() + @"&AssetID=" + ViewState["AssetID"] + @"&sys_asset_id=" + ViewState["sys_asset_id"];
    }

    public string GetProbelmUrl(object obj)
    {
        return "ProblemInfo.aspx?from=asset&sys_problem_id=" + obj.ToString() + @"&AssetID=" + ViewState["AssetID"] + @"&sys_asset_id=" + ViewState["sys_asset_id"]; ;
    }

    public string GetChgUrl(object obj)
    {
        return "ChangeInfo.aspx?from=asset&sys_change_id=" + obj.ToString() + @"&AssetID=" + ViewState["AssetID"] + @"&sys_asset_id=" + ViewState["sys_asset_id"]; ;
    }

    /// <summary>
    /// Cache from change type id to name for this page instance, filled on the first GetChgTypeText
    /// call of the request.
    /// </summary>
    private Hashtable htChgType = null;
    public string GetChgTypeText(object objId)
    {
        string strID = objId.ToString();
        // Loaded once: later calls in the same request reuse the table, even if the list came back
        // empty.
        if(htChgType == null)
        {
            htChgType = new Hashtable();
            DataSet dsChgType = LibChgTypeDA.GetList("");
            if (dsChgType != null && dsChgType.Tables.Count > 0 && dsChgType.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsChgType.Tables[0].Rows)
                {
                    htChgType[dr["sys_changetype_id"].ToString()] = dr["sys_changetype"].ToString();
                }
            }
        }
        // An id with no matching sys_changetype_id row, such as "7" when no type has that id,
        // returns an empty string.
        if(htChgType[strID] != null)
        {
            return htChgType[strID].ToString();
        }
        else
        {
            return "";
        }
    }
    #endregion
}
