/*
 * Shows one asset's details and a grid of the requests tied to it. Page_Load picks the login check
 * from the appallowenduserviewasset setting. On the first load, InitCtrl stores AssetID and
 * sys_asset_id in ViewState and fills the labels from the asset row and, for auditable assets,
 * from its first OS row. UpdateList runs on every load, postbacks included, and rebinds the grid
 * by the sys_asset_id held in ViewState, so InitCtrl must have stored it first. GetReqUrl passes
 * both IDs on in each request link.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Utilities;
using System.Web.SessionState;

using WNVData;

public partial class AWAssetInfo : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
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
        UpdateList();
    }

    private void InitCtrl()
    {
		string strEnabled = SysDA.GetSettingValue("appawenabled", Application);
		if (strEnabled != "true")
		{
			// Response.End stops the whole request, so neither the rest of InitCtrl nor UpdateList
			// runs when the feature is off.
			Response.End() ;
			return;
		}

        string strAppLevel = SysDA.GetSettingValue("apprpclevel", Application);
        if (strAppLevel == "true") 
        {
            // Server.Transfer hands the request, with both IDs, to the RPC-level page and ends
            // this one.
            Server.Transfer("AWAssetInfoRPC.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID") + "&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id"));
            return ;
        }

		ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
		ViewState["sys_asset_id"] = LayUtil.GetQueryString(Request, "sys_asset_id");
		// A non-numeric AssetID ends the response here, before int.Parse below would throw on it.
		if (LayUtil.IsNumeric(ViewState["AssetID"].ToString()) == false)
		{
		    Response.End();
		    return;
		}
        tabAssetInfo.Tabs[1].Text = Application["apprequestterm"] + " History";


        DataSet dsAsset = AssetDA.GetAssetByID(int.Parse(ViewState["AssetID"].ToString()));
        if (dsAsset != null && dsAsset.Tables.Count > 0 && dsAsset.Tables[0].Rows.Count > 0)
        {
			AssetObj AO = new AssetObj(dsAsset.Tables[0].Rows[0]);
			lbTTL.Text = AO._name;
			lbType.Text = AO._assetTypeName;
			lbMake.Text = AO._make;
			lbModel.Text = AO._model;
			lbTag.Text = AO._assetTag;
			lbSN.Text = AO._serial;
            lbIPAddr.Text = AO._ipaddress;
			lbMacAddr.Text = AO._macAddress;
            lbDomain.Text = AO._domain;

            // The audit and OS labels start blank, so they stay empty when the asset has no audit
            // date or no OS row.
            lbLastAudit.Text = String.Empty;
            lbScannerType.Text = String.Empty;
            lbFamily.Text = String.Empty;
            lbExtendedName.Text = String.Empty;
            lbProductID.Text = String.Empty;
            lbCDKey.Text = String.Empty;
            // DateTime.MinValue is treated as no audit recorded, which leaves scanner type and
            // last audit blank.
            if (AO._lastAudit != DateTime.MinValue)
            {
                lbScannerType.Text = AO._agentVersion;
                lbLastAudit.Text = AO._lastAudit.ToString();
            }

            pnlOSInfo.Visible = false;
            if (AO._auditable == true)
            {
                pnlOSInfo.Visible = true;

                DataSet dsOS = AssetDA.GetAssetOS(AO._assetID);
                if (dsOS != null && dsOS.Tables.Count > 0 && dsOS.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = dsOS.Tables[0].Rows[0];
                    lbFamily.Text = dr["_NAME"].ToString();
                    // Joins name and version with a space, e.g. _NAME "A" and _VERSION "2" give "A
                    // 2".
                    lbExtendedName.Text = dr["_NAME"].ToString() + " " + dr["_VERSION"].ToString();
                    lbProductID.Text = dr["_PRODUCTID"].ToString();
                    lbCDKey.Text = dr["_CDKEY"].ToString();
                }
            }
        }
        else
        {
            // When no asset row is found for the ID, the response ends, so the page never shows
            // empty details.
            Response.End() ;
            return;
        }
		LayUtil.SetFont(form1, Application);
    }


	private void UpdateList()
	{
		dgReq.ClearDataSource();
		DataSet ds = RequestDA.GetReqByAsset(ViewState["sys_asset_id"].ToString());
		dgReq.DataSource = ds;
		dgReq.DataBind();
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		// The handler is attached in OnInit so it is in place before Page_Load binds the grid.
		dgReq.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
	}

	private void dg_InitializeRow(Object sender, RowEventArgs e)
	{
		LayUtil.SetFont(form1, Application);
	}

	public string GetReqUrl(object obj)
	{
		return "ReqInfo.aspx?from=asset&sys_request_id=" + obj.ToString() + "&AssetID=" + ViewState["AssetID"] + "&sys_asset_id=" + ViewState["sys_asset_id"];
	}
}
