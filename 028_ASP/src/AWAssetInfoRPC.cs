/*
 * Shows one asset's details and three grids of the requests, problems and changes linked to it.
 * Page_Load first checks the login, in a way chosen by a setting. On the first load, InitCtrl
 * reads AssetID and sys_asset_id from the query string and keeps them in ViewState. It then fills
 * the labels from the asset row and its OS row. UpdateList runs on every request and needs the
 * ViewState that InitCtrl saved. The public helpers build detail links from a row id, and
 * GetChgTypeText turns a change type id into its name.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections;
using Infragistics.Documents.Report.Document;

public partial class AWAssetInfoRPC : System.Web.UI.Page
{
    /// <summary>
    /// Cache of change type id (as a string) to change type name, filled on the first
    /// GetChgTypeText call and kept only for the life of this page instance.
    /// </summary>
    private Hashtable htChgType = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the exact string "true" selects CheckLogin; any other value, including a missing
        // setting, selects CheckLoginUser.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
        { 
            LayUtil.CheckLogin(Session, Response); 
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response); 
        }

        if(!IsPostBack)
        {
            InitCtrl();
        }

        // Runs on postbacks too, so the three grids are rebound on every request from the ids
        // saved in ViewState.
        UpdateList();

    }

    private void InitCtrl()
    {
        // Each setting check compares with the exact string "true"; any other value ends the
        // response before any label is filled.
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            Response.End();
            return;
        }

        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            // Both query values are URL-encoded and forwarded, and Server.Transfer switches pages
            // on the server, so the browser keeps the current URL.
            string strURL = "AWAssetInfo.aspx?AssetID=" + HttpUtility.UrlEncode(Convert.ToString(LayUtil.GetQueryString(Request, "AssetID"))) + "&sys_asset_id=" + HttpUtility.UrlEncode(Convert.ToString(LayUtil.GetQueryString(Request, "sys_asset_id")));
            Server.Transfer(strURL);
            return;
        }

        ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
        ViewState["sys_asset_id"] = LayUtil.GetQueryString(Request, "sys_asset_id");
        // Guards the int.Parse below; a non-numeric AssetID such as "12a" ends the response
        // instead of throwing.
        if(!LayUtil.IsNumeric(ViewState["AssetID"].ToString()))
        {
            Response.End();
            return;
        }

        tabAssetInfo.Tabs[1].Text = Application["apprequestterm"] + " History";

        // Column index 2 of the request and problem grids takes the configured request type term;
        // the change grid header is not touched.
        dgReq.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();
        dgProblem.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();

        DataSet ds = AssetDA.GetAssetByID(int.Parse(ViewState["AssetID"].ToString()));
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            AssetObj myAsset = new AssetObj(ds.Tables[0].Rows[0]);

            lbTTL.Text = myAsset._name;
            lbType.Text = myAsset._assetTypeName;
            lbMake.Text = myAsset._make;
            lbModel.Text = myAsset._model;
            lbTag.Text = myAsset._assetTag;
            lbSN.Text = myAsset._serial;
            lbIPAddr.Text = myAsset._ipaddress;
            lbMacAddr.Text = myAsset._macAddress;
            lbDomain.Text = myAsset._domain;

            lbLastAudit.Text = string.Empty;
            lbScannerType.Text = string.Empty;
            lbFamily.Text = string.Empty;
            lbExtendedName.Text = string.Empty;
            lbProductID.Text = string.Empty;
            lbCDKey.Text = string.Empty;

            // DateTime.MinValue marks an asset with no audit, and then the scanner and last audit
            // labels stay empty.
            if (myAsset._lastAudit != DateTime.MinValue)
            {
                lbScannerType.Text = myAsset._agentVersion;
                lbLastAudit.Text = myAsset._lastAudit.ToString();
            }

            // The OS panel is shown only for auditable assets; if the OS query returns no row, the
            // four OS labels stay empty.
            pnlOSInfo.Visible = false;
            if (myAsset._auditable)
            {
                pnlOSInfo.Visible = true;
                DataSet dsOS = AssetDA.GetAssetOS(myAsset._assetID);
                if (dsOS != null && dsOS.Tables.Count > 0 && dsOS.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = dsOS.Tables[0].Rows[0];

                    lbFamily.Text = dr["_NAME"].ToString();
                    // Joins name and version with one space, so _NAME "A" and _VERSION "2" give "A
                    // 2".
                    lbExtendedName.Text = dr["_NAME"].ToString() + " " + dr["_VERSION"].ToString();
                    lbProductID.Text = dr["_PRODUCTID"].ToString();
                    lbCDKey.Text = dr["_CDKEY"].ToString();
                }
            }

        }
        else
        {
            // No row for the numeric AssetID ends the response, so the font step below is reached
            // only after a successful fill.
            Response.End();
            return;
        }
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // All three lists are keyed by sys_asset_id, not by the numeric AssetID; each grid is
        // cleared before its new source is bound.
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

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The same handler serves all three grids, so the font is reapplied as each row is
        // initialized.
        this.dgReq.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        this.dgProblem.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        this.dgChg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);

    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    public string GetReqUrl(object obj)
    {
        // Carries from=asset and both asset ids along with the request id, each URL-encoded.
        return "ReqInfo.aspx?from=asset&sys_request_id=" + HttpUtility.UrlEncode(obj.ToString()) + "&AssetID=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["AssetID"])) + "&sys_asset_id=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["sys_asset_id"])); 
    }

    public string GetProbelmUrl(object obj)
    {
        return "ProblemInfo.aspx?from=asset&sys_problem_id=" + HttpUtility.UrlEncode(obj.ToString()) + "&AssetID=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["AssetID"])) + "&sys_asset_id=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["sys_asset_id"]));
    }

    public string GetChgUrl(object obj)
    {
        return "ChangeInfo.aspx?from=asset&sys_change_id=" + HttpUtility.UrlEncode(obj.ToString()) + "&AssetID=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["AssetID"])) + "&sys_asset_id=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["sys_asset_id"]));
    }

    public string GetChgTypeText(object objId)
    {
        string strTypeId = objId.ToString();
        if (htChgType == null)
        {
            htChgType = new Hashtable();

            // GetList("") is called once per page instance; every later lookup reads only the
            // cache.
            DataSet ds = LibChgTypeDA.GetList("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htChgType[dr["sys_changetype_id"].ToString()] = dr["sys_changetype"].ToString();
                }
            }
        }

        // An id with no matching change type gives an empty string, not null.
        if (htChgType[strTypeId] != null)
            return htChgType[strTypeId].ToString();
        else
            return "";
    }
}
