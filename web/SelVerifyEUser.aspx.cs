/*
 * Looks up an end user named in the query string and exposes that user's details, last requested
 * asset, attachment icon and expiry state through public fields. Control ids come from session on
 * every load, but the user lookup runs only on the first load. On a postback the detail fields
 * therefore keep their empty defaults and bMatch stays false.
 */
using System;
using System.Data;
using Telerik.Web.UI;

public partial class SelVerifyEUser : System.Web.UI.Page
{
    /// <summary>
    /// Filled only when UserDA.GetEUserInfo returns at least one row; otherwise each stays empty,
    /// apart from strEUser, which keeps the query value.
    /// </summary>
    public string strEUser = "";
    public string strSiteId = "";
    public string strAssetId = "";
    public string strAssetLoc = "";
    public string streuserexpdate = "";
    /// <summary>
    /// Set to ExpDate when the user's contract end date lies before today; empty otherwise.
    /// </summary>
    public string strEres = "";
    public string strsurname = "";
    public string strforename = "";
    public string strclient = "";
    public string strphone = "";
    public string strEmail = "";
    /// <summary>
    /// Attachment icon path; stays empty unless the document status is DocStatusOpen.
    /// </summary>
    public string linkImg = "";

    public string strmobile = String.Empty;
    public string strstreet1 = String.Empty;
    public string strstreet2 = String.Empty;
    public string strsuburb = String.Empty;
    public string strstate = String.Empty;
    public string strpostcode = String.Empty;

    /// <summary>
    /// These belong to this page instance, so each request holds its own values; each
    /// load sets them.
    /// </summary>
    public string snctrId = "";
    public string fnctrId = "";
    public string clctrId = "";
    public string phctrId = "";
    public string ectrId = "";
    public string eattachID = "";
    public string docstatus = "";

    public string mctrlId = String.Empty;
    public string s1ctrlId = String.Empty;
    public string s2ctrlId = String.Empty;
    public string suctrlId = String.Empty;
    public string stctrlId = String.Empty;
    public string pcctrlId = String.Empty;

    /// <summary>
    /// True only when the first-load lookup found the end user.
    /// </summary>
    public bool bMatch = false;

    #region Page_Load
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        // Read on every load, postbacks included; Convert.ToString returns an empty string for a
        // missing session entry.
        snctrId = Convert.ToString(Session["SNctrlID1"]);
        fnctrId = Convert.ToString(Session["FNctrlID1"]);
        clctrId = Convert.ToString(Session["CLctrlID1"]);
        phctrId = Convert.ToString(Session["PHctrlID1"]);
        ectrId = Convert.ToString(Session["EctrlID1"]);
        eattachID = Convert.ToString(Session["attachID"]);
        docstatus = Convert.ToString(Session["docstatus"]);

        mctrlId = Convert.ToString(Session["MctrlID1"]);
        s1ctrlId = Convert.ToString(Session["S1ctrlID1"]);
        s2ctrlId = Convert.ToString(Session["S2ctrlID1"]);
        suctrlId = Convert.ToString(Session["SuctrlID1"]);
        stctrlId = Convert.ToString(Session["StctrlID1"]);
        pcctrlId = Convert.ToString(Session["PCctrlID1"]);

        if (!IsPostBack)
        {
            strEUser = LayUtil.GetQueryString(Request, "sys_eusername");

            DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
            {
                bMatch = true;
                // Replaces the query value with the stored name, so the attachment and asset
                // lookups below use the name as the database holds it.
                strEUser = dsEUser.Tables[0].Rows[0]["sys_eusername"].ToString();
                strSiteId = dsEUser.Tables[0].Rows[0]["sys_siteid"].ToString();
                streuserexpdate = dsEUser.Tables[0].Rows[0]["sys_cont_enddate"].ToString();
                strsurname = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_surname"]);
                strforename = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_forename"]);
                strclient = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_eclient_id"]);
                strphone = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_phone"]);
                strEmail = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_email"]);
                strmobile = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_mobile"]);
                strstreet1 = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_addstreet1"]);
                strstreet2 = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_addstreet2"]);
                strsuburb = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_addsuburb"]);
                strstate = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_addstate"]);
                strpostcode = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_addpostcode"]);
               

                // A positive attachment count picks the icon that shows items; zero picks the
                // plain icon.
                if (docstatus == "DocStatusOpen")
                {
                    int attachcnt = RequestDA.GetEuserAttchCnt(strEUser);
                    if (attachcnt > 0)
                    {
                        linkImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                    }
                    else
                    {
                        linkImg = "Application_Images/16x16/attach_icon_16px.png";
                    }
                }

                // Asset id and location come from the first row returned for the user's requests.
                DataSet dsUsrReqLastAsset = AssetDA.GetEUserReqLastAssetDS(strEUser);
                if (dsUsrReqLastAsset != null && dsUsrReqLastAsset.Tables.Count > 0 && dsUsrReqLastAsset.Tables[0].Rows.Count > 0)
                {
                    strAssetId = dsUsrReqLastAsset.Tables[0].Rows[0]["sys_asset_id"].ToString();
                    strAssetLoc = dsUsrReqLastAsset.Tables[0].Rows[0]["sys_asset_location"].ToString();
                }

                // An empty end date skips the check. Only the date part of now is compared, so an
                // end date stored as today at midnight is not yet expired while yesterday's is.
                // The parse uses the current culture and throws on text it cannot read.
                if (streuserexpdate != "")
                {
                    //Check whether End User valid
                    if ( DateTime.Now.Date > Convert.ToDateTime(streuserexpdate))
                    {
                        strEres = "ExpDate";
                    }
                }
            }
        }
    }
    #endregion Page_Load
}
