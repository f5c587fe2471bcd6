/*
 * Shows a read-only summary of one asset (its network, audit and operating system details) plus a
 * grid of the requests tied to it. Page_Load checks login first, picking the end-user rule or the
 * stricter user rule by a setting. On the first request InitCtrl validates the query string,
 * copies both asset ids into ViewState and fills the labels. UpdateList runs on every request and
 * rebinds the grid from the sys_asset_id kept in ViewState, so InitCtrl must have stored it first.
 * GetReqUrl builds request links from the same ViewState values.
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

public class AWAssetInfo : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label1;
    protected Label lbType;
    protected Label Label2;
    protected Label lbMake;
    protected Label Label4;
    protected Label lbModel;
    protected Label Label6;
    protected Label lbTag;
    protected Label Label8;
    protected Label lbSN;
    protected Panel pnlSummary;
    protected Label Label3;
    protected Label lbIPAddr;
    protected Label Label7;
    protected Label lbMacAddr;
    protected Label Label10;
    protected Label lbDomain;
    protected Panel pnlNetInfo;
    protected Label Label5;
    protected Label lbLastAudit;
    protected Label Label11;
    protected Label lbScannerType;
    protected Panel pnlAuditInfo;
    protected Label Label9;
    protected Label lbFamily;
    protected Label Label13;
    protected Label lbExtendedName;
    protected Label Label15;
    protected Label lbProductID;
    protected Label Label17;
    protected Label lbCDKey;
    protected Panel pnlOSInfo;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgReq;
    protected Infragistics.Web.UI.LayoutControls.WebTab tabAssetInfo;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The setting must be exactly "true" to let end users in; any other value falls back to
        // CheckLoginUser.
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

        // Runs on postbacks too, reading the ids saved by InitCtrl rather than the query string.
        UpdateList();
    }

    private void InitCtrl()
    {
        // check if page is viewable
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            // Response.End stops the response, so a disabled feature yields an empty page and
            // nothing below runs.
            Response.End();
            return;
        }

        // AssetWatch RPC, redirect page to RPC level
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            // Both query values are passed on unchanged so the other page receives the same asset.
            string url = "AWAssetInfoRPC.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID") + "&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id");
            Server.Transfer(url);
            return;
        }

        // Kept in ViewState so postbacks, UpdateList and GetReqUrl still have the ids without
        // rereading the query string.
        this.ViewState["AssetID"] = LayUtil.GetQueryString(Request, "AssetID");
        this.ViewState["sys_asset_id"] = LayUtil.GetQueryString(Request, "sys_asset_id");

        // Only AssetID is checked, because it is parsed to an int below; sys_asset_id goes to the
        // request lookup as a string.
        if (!LayUtil.IsNumeric(this.ViewState["AssetID"].ToString()))
        {
            Response.End();
            return;
        }

        // The second tab's caption follows the configured request term, e.g. a term of "Case"
        // gives "Case History".
        tabAssetInfo.Tabs[1].Text = Application["apprequestterm"] + " History";

        DataSet ds = AssetDA.GetAssetByID(int.Parse(this.ViewState["AssetID"].ToString()));

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // Only the first row is used if the lookup returns several.
            AssetObj obj = new AssetObj(ds.Tables[0].Rows[0]);

            lbTTL.Text = obj._name;
            lbType.Text = obj._assetTypeName;
            lbMake.Text = obj._make;
            lbModel.Text = obj._model;
            lbTag.Text = obj._assetTag;
            lbSN.Text = obj._serial;
            lbIPAddr.Text = obj._ipaddress;
            lbMacAddr.Text = obj._macAddress;
            lbDomain.Text = obj._domain;

            // default
            lbLastAudit.Text = string.Empty;
            // These are cleared first so the audit and OS labels show nothing when the asset was
            // never audited or has no OS row.
            lbScannerType.Text = string.Empty;
            lbFamily.Text = string.Empty;
            lbExtendedName.Text = string.Empty;
            lbProductID.Text = string.Empty;
            lbCDKey.Text = string.Empty;

            // DateTime.MinValue marks an asset with no audit, so scanner type and last audit stay
            // blank.
            if (obj._lastAudit != DateTime.MinValue)
            {
                lbScannerType.Text = obj._agentVersion;
                lbLastAudit.Text = obj._lastAudit.ToString();
            }

            pnlOSInfo.Visible = false;

            // The OS panel is shown only for auditable assets; it stays visible with blank labels
            // if no OS row is found.
            if (obj._auditable == true)
            {
                pnlOSInfo.Visible = true;

                DataSet dsos = AssetDA.GetAssetOS(obj._assetID);

                if (dsos != null && dsos.Tables.Count > 0 && dsos.Tables[0].Rows.Count > 0)
                {
                    DataRow dros = dsos.Tables[0].Rows[0];

                    lbFamily.Text = dros["_NAME"].ToString();
                    // Joins name and version with a space, e.g. "X" and "2" give "X 2".
                    lbExtendedName.Text = dros["_NAME"].ToString() + " " + dros["_VERSION"].ToString();
                    lbProductID.Text = dros["_PRODUCTID"].ToString();
                    lbCDKey.Text = dros["_CDKEY"].ToString();
                }
            }
        }
        else
        {
            // A missing asset ends the response the same way as a non-numeric id.
            Response.End();
            return;
        }

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // tickets initialization
        dgReq.ClearDataSource();
        // Cleared first so the grid drops its previous binding before the request list for this
        // asset is bound.
        dgReq.DataSource = RequestDA.GetReqByAsset(this.ViewState["sys_asset_id"].ToString());
        dgReq.DataBind();
    }

    #region Web Form Designer generated code
    override protected void OnInit(EventArgs e)
    {
        
        base.OnInit(e);

        // Attached in OnInit so the handler is in place before rows are created during binding.
        dgReq.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Reapplies the form font each time a grid row is initialized.
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    public string GetReqUrl(object obj)
    {
        // Passes from=asset and both asset ids next to the request id; a null obj throws on
        // ToString.
        return "ReqInfo.aspx?from=asset&sys_request_id=" + obj.ToString() + "&AssetID=" + this.ViewState["AssetID"] + "&sys_asset_id=" + this.ViewState["sys_asset_id"];
    }
}
