/*
 * Runs a pop-up asset picker: the user searches assets by one attribute, and picking one calls
 * window.opener.effect_awasset with the asset id, its location and the caller's element name, then
 * closes the window. ViewState holds the element and end-user name from the query string plus a
 * mode, "Search" or "Result". InitCtrl runs on every request and shows the panel for the current
 * mode; the button handlers change the mode and call it again. In Result mode UpdateList fetches
 * matching assets and drops those outside the viewer's sites, using GetSiteFrmLoc or
 * GetSiteFrmLocKeepSub to turn each FULLLOCATIONNAME into a site id.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class SelAsset : System.Web.UI.Page
{      
    protected void Page_Load(object sender, EventArgs e)
    {
        //Check authentication and authorization, see if session time out
        LayUtil.CheckLogin(Session, Response);

        // Query values are read only on the first request; postbacks keep them through ViewState,
        // and every visit starts in Search mode.
        if (!IsPostBack)
        {
            ViewState["element"] = LayUtil.GetQueryString(Request,"element");
            ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
            ViewState["mode"] = "Search";
        }
        InitCtrl();
    }
    private void InitCtrl()
    {
        if (ViewState["mode"].ToString() == "Search")
        {
            pnlResult.Visible = false;
            pnlSrch.Visible = true;
            lbLastAsset.Visible = true;
            hlLastAsset.Visible = true;
	        radioSite.Text = Application["appsiteterm"].ToString();
            // When the lookup returns a row, the end-user's last known asset becomes a one-click
            // link, so it can be picked without searching.
            DataSet ds = AssetDA.GetEUserReqLastAssetDS(ViewState["sys_eusername"].ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                lbLastAsset.Text = Application["appenduserterm"].ToString() + "'s last known asset was: ";
                hlLastAsset.Text = ds.Tables[0].Rows[0]["sys_asset_id"].ToString();
                // Every value goes through JsString because it lands inside single-quoted script
                // arguments in a javascript: link.
                hlLastAsset.NavigateUrl = "javascript:window.opener.effect_awasset('" + JsString(ds.Tables[0].Rows[0]["sys_asset_id"]) + "','" + JsString(ds.Tables[0].Rows[0]["sys_asset_location"]) + "','" + JsString(ViewState["element"]) + "');self.close();";
            }
            else
            {
                lbLastAsset.Text = Application["appenduserterm"].ToString() + "'s last known asset is not known";
                hlLastAsset.Visible = false;
            }

            textKey.Focus();
        }
        else
        {
            pnlSrch.Visible = false;
            pnlResult.Visible = true;
            lbLastAsset.Visible = false;
            hlLastAsset.Visible = false;
            // The clear button sends an empty id and location for the same element, so the
            // opener's field is emptied.
            imgClear.OnClientClick = "javascript:window.opener.effect_awasset('','','" + JsString(ViewState["element"]) + "');self.close();";
            UpdateList();
        }
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        string strKey = textKey.Text;
        DataSet ds=null;
        // An empty key lists assets through GetAssets rather than a keyed search; with a key, the
        // checked radio button picks the lookup, and if none is checked ds stays null and the grid
        // is left unbound.
        if (strKey == "")
        {
            ds = AssetDA.GetAssets(false, "0");
        }
        else
        {
            if (radioAssetName.Checked)
            {
                ds = AssetDA.GetAssetByName(strKey);
            }
            else if (radioAssetTagName.Checked)
            {
                ds = AssetDA.GetAssetByTagName(strKey);
            }
            else if (radioIPAddr.Checked)
            {
                ds = AssetDA.GetAssetByIPAddr(strKey);
            }
            else if (radioSite.Checked)
            {
                ds = AssetDA.GetAssetBySite(strKey);
            }
            else if (radioUserName.Checked)
            {
                ds = AssetDA.GetAssetByUsername(strKey);
            }
        }
        if (ds != null)
        {
			if (ds.Tables.Count > 0)
			{
			    // End-User Site Security 

                if (Session["Role"].ToString() == "enduser")
                {
                    DataSet dsEUserInfo;
                    string strIsAssetAccessSite = "0"; // false;

                    dsEUserInfo = UserDA.GetEUserInfo(Session["User"].ToString());
                    if (dsEUserInfo!=null)
                    {
                        if (dsEUserInfo.Tables.Count > 0)
                        {
                            if (dsEUserInfo.Tables[0].Rows.Count > 0)
                            {
                                // Both this site id and every asset location compared below are
                                // lowercased, so the end-user match ignores case.
                                string strEUserSiteId = dsEUserInfo.Tables[0].Rows[0]["sys_siteid"].ToString().ToLower();
                                // An end-user with no site keeps the flag at "0", and then no rows
                                // are removed.
                                if (strEUserSiteId != "")
                                {
                                    strIsAssetAccessSite = "1"; // true;
                                }

                                if (strIsAssetAccessSite == "1")
                                {
                                    // With viewassetinsubloc set to "userandenduser" or "enduser",
                                    // each location is cut to its site part by GetSiteFrmLoc, so
                                    // assets in deeper sub-locations still match; otherwise
                                    // GetSiteFrmLocKeepSub keeps the deeper levels, so only assets
                                    // whose remaining path equals the site id stay.
                                    if ((SysDA.GetSettingValue("viewassetinsubloc", Application) == "userandenduser") || (SysDA.GetSettingValue("viewassetinsubloc", Application) == "enduser"))
                                    {
                                        // remove assets not in this End-User's Site
                                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                                        {
                                            // Rows are visited from last to first, so RemoveAt
                                            // never shifts a row that is still waiting to be
                                            // checked.
                                            DataRow dr = ds.Tables[0].Rows[i];
                                            string strAssetSiteId = GetSiteFrmLoc(dr["FULLLOCATIONNAME"].ToString().ToLower());
                                            if (strEUserSiteId != strAssetSiteId)
                                            {
                                                ds.Tables[0].Rows.RemoveAt(i);
                                            }

                                        }

                                    }
                                    else
                                    {
                                        // remove assets not in this End-User's Site
                                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                                        {
                                            DataRow dr = ds.Tables[0].Rows[i];
                                            string strAssetSiteId = GetSiteFrmLocKeepSub(dr["FULLLOCATIONNAME"].ToString().ToLower());
                                            if (strEUserSiteId != strAssetSiteId)
                                            {
                                                ds.Tables[0].Rows.RemoveAt(i);
                                            }

                                        }

                                    }
                                }
                            }
                        }
                    }       
                }
                else
                {
                    // Asset Mgr Site Security 
                    DataSet dsUserInfo;
                    string strIsAssetAccessSite = "0"; // false;

                    dsUserInfo = UserDA.GetUserInfoAndSite(Session["User"].ToString());
                    if (dsUserInfo != null)
                    {
                        if (dsUserInfo.Tables.Count > 0)
                        {
                            if (dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                // For other users the first row's sys_assetaccesssite decides; any
                                // value other than "1" leaves every asset in the list.
                                strIsAssetAccessSite = dsUserInfo.Tables[0].Rows[0]["sys_assetaccesssite"].ToString();

                                if (strIsAssetAccessSite == "1")
                                {
                                    Hashtable htUserSiteAccess = new Hashtable();
                                    // Each row adds one permitted site; sys_siteid must not repeat
                                    // across rows, since Hashtable.Add throws on a duplicate key.
                                    foreach (DataRow dr in dsUserInfo.Tables[0].Rows)
                                    {
                                        htUserSiteAccess.Add(dr["sys_siteid"].ToString(), "true");
                                    }

                                    if ((SysDA.GetSettingValue("viewassetinsubloc", Application) == "userandenduser") || (SysDA.GetSettingValue("viewassetinsubloc", Application) == "user"))
                                    {
                                        // remove assets not in this User's Site
                                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                                        {
                                            DataRow dr = ds.Tables[0].Rows[i];
                                            string strAssetSiteId = GetSiteFrmLoc(dr["FULLLOCATIONNAME"].ToString());
                                            // Locations are not lowercased in this branch, and the
                                            // Hashtable matches keys by exact case, so a site id
                                            // only matches location text with the same case.
                                            if (htUserSiteAccess[strAssetSiteId] == null)
                                            {
                                                ds.Tables[0].Rows.RemoveAt(i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // remove assets not in this User's Site
                                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                                        {
                                            DataRow dr = ds.Tables[0].Rows[i];
                                            string strAssetSiteId = GetSiteFrmLocKeepSub(dr["FULLLOCATIONNAME"].ToString());
                                            if (htUserSiteAccess[strAssetSiteId] == null)
                                            {
                                                ds.Tables[0].Rows.RemoveAt(i);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Binding happens only when a DataSet with at least one table came back; otherwise
                // the grid keeps whatever it showed before.
                dgResult.DataSource = ds;
                dgResult.DataBind();
            }
		}
    }
    /// <summary>
    /// Turns backslashes into slashes and keeps the site part of the path. With appcompanylevel not
    /// "false", "A\B\C" gives "A/B", the first two levels; with it "false", the same path gives
    /// "B". A path with too few levels comes back whole, e.g. "A" in both cases.
    /// </summary>
    private string GetSiteFrmLoc(string strLoc)
    {
        String tempLoc = strLoc.Replace('\\','/');

        String[] locLevels = tempLoc.Split('/');

       if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
       {
            if (locLevels.Length <= 2)     return tempLoc;
            else                           return locLevels[0] + "/" + locLevels[1];
       }
       else
       {
            if (locLevels.Length <= 1)     return tempLoc;
            else                           return locLevels[1];
       }
    }
    /// <summary>
    /// Keeps sub-locations. With appcompanylevel not "false" the whole path is returned with
    /// slashes, so "A\B\C" gives "A/B/C". Otherwise the first level is dropped, giving "B/C", and a
    /// path with no slash, such as "A", is returned unchanged.
    /// </summary>
    private string GetSiteFrmLocKeepSub(string strLoc)
    {
       if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
       {
           return strLoc.Replace('\\', '/');
       }
       else
       {
            String tempLoc = strLoc.Replace('\\', '/');

            int pos = tempLoc.IndexOf("/");

            if (pos != -1)
            {
                // When the first slash is also the last character, as in "A/", the remainder would
                // be empty, so only the slash is stripped, giving "A".
                if (pos == (tempLoc.Length - 1))
                {
                    tempLoc = tempLoc.Substring(0, tempLoc.Length - 1);
                }
                else
                {
                    tempLoc = tempLoc.Substring(pos + 1);
                }
            }

            return tempLoc;
       }
    }

    /// <summary>
    /// Page_Load has already run InitCtrl with the old mode by the time this handler fires, so
    /// InitCtrl is called again to apply the new one.
    /// </summary>
    protected void imgSearch_Click(object sender, ImageClickEventArgs e)
    {
        ViewState["mode"] = "Result";
        InitCtrl();
    }
    protected void imgNewSrch_Click(object sender, ImageClickEventArgs e)
    {
        ViewState["mode"] = "Search";
        InitCtrl();
    }
    /// <summary>
    /// Returns the icon's path under Application_Images/AWIcons, using the file name from the row
    /// value.
    /// </summary>
    public string GetIcon(object objIcon)
    {
        string strIcon = objIcon.ToString();

        if (strIcon == "computer.png" || strIcon == "laptop.png" || strIcon == "domaincontroller.png" || strIcon == "server.png")
        {
            strIcon = strIcon.Substring(0, strIcon.Length - 4) + ".png";
        }

        return "Application_Images/AWIcons/" + strIcon;
    }
    public string GetLocName(object objLoc)
    {
        // The location is encoded so it survives as a string literal in page script, with double quotes as \u0022.
        return JsString(objLoc).Replace("\\\"", "\\u0022");
    }
    public string GetSafeAssetName(object objAsset)
    {
        // Double quotes become "&quot;" so the name can sit inside a quoted attribute.
        return objAsset.ToString().Replace("\"", "&quot;");
    }
    private static string JsString(object value)
    {
        return HttpUtility.JavaScriptStringEncode(value.ToString()).Replace("%", "\\u0025");
    }
}
