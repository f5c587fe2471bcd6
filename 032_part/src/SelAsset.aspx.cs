/*
 * Popup for choosing an asset; the choice goes back to the opener window through its
 * effect_awasset script function, and the window then closes. ViewState "mode" switches between
 * Search, which shows the search panel and a link to the end user's last known asset, and Result,
 * which shows the matching assets and a Clear button. UpdateList fetches assets by the chosen
 * field, then removes rows whose location lies outside the sites the current user may see.
 * GetSiteFrmLoc and GetSiteFrmLocKeepSub reduce a location path to the key used in that
 * comparison.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.UI;

public partial class SelAsset : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        if (!IsPostBack)
        {
            // Query values are read only on the first request and kept in ViewState, so they
            // survive the search and result postbacks.
            ViewState["element"] = LayUtil.GetQueryString(Request, "element");
            ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
            ViewState["mode"] = "Search";
        }
        // Runs on every request so the visible panels always match the current mode.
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

            // Only the first returned row is used as the last known asset.
            DataSet ds = AssetDA.GetEUserReqLastAssetDS(ViewState["sys_eusername"].ToString());
            if (ds != null && ds.Tables.Count > 0 &&
                ds.Tables[0].Rows.Count > 0)
            {
                lbLastAsset.Text = Application["appenduserterm"].ToString() + "'s last known asset was: ";
                hlLastAsset.Text = ds.Tables[0].Rows[0]["sys_asset_id"].ToString();
                // Each value passes through JsArg before it is placed inside the quoted arguments
                // of this javascript: URL.
                hlLastAsset.NavigateUrl = "javascript:window.opener.effect_awasset('"
                    + JsArg(ds.Tables[0].Rows[0]["sys_asset_id"])
                    + "','"
                    + JsArg(ds.Tables[0].Rows[0]["sys_asset_location"])
                    + "','"
                    + JsArg(ViewState["element"])
                    + "');self.close();";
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
            // Clear sends an empty asset id and location back for the same target element.
            imgClear.OnClientClick = "javascript:window.opener.effect_awasset('','','" + JsArg(ViewState["element"]) + "');self.close();";
            UpdateList();
        }
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        string strKW = textKey.Text;
        DataSet ds = null;
        // An empty keyword lists all assets whichever radio button is selected. With a keyword but
        // no radio button checked, ds stays null and the method returns before binding.
        if (strKW == "")
        {
            ds = AssetDA.GetAssets(false, "0");
        }
        else if (radioAssetName.Checked)
        {
            ds = AssetDA.GetAssetByName(strKW);
        }
        else if (radioAssetTagName.Checked)
        {
            ds = AssetDA.GetAssetByTagName(strKW);
        }
        else if (radioIPAddr.Checked)
        {
            ds = AssetDA.GetAssetByIPAddr(strKW);
        }
        else if (radioSite.Checked)
        {
            ds = AssetDA.GetAssetBySite(strKW);
        }
        else if (radioUserName.Checked)
        {
            ds = AssetDA.GetAssetByUsername(strKW);
        }
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }
        // End users are limited to their own site, compared in lower case, and only when their
        // sys_siteid is not empty; an empty site leaves every row.
        if (Session["Role"].ToString() == "enduser")
        {
            string strUrl = "0";
            DataSet ds1 = UserDA.GetEUserInfo(Session["User"].ToString());
            if (ds1 != null && ds1.Tables.Count > 0 &&
                ds1.Tables[0].Rows.Count > 0)
            {
                string strSite = ds1.Tables[0].Rows[0]["sys_siteid"].ToString().ToLower();
                if (strSite != "")
                {
                    strUrl = "1";
                }
                if (strUrl == "1")
                {
                    // The "viewassetinsubloc" setting decides whether sub-locations count.
                    // GetSiteFrmLoc cuts a path down to its site, so assets in sub-locations
                    // match, while GetSiteFrmLocKeepSub keeps the deeper path, so only assets
                    // directly at the site match.
                    if (SysDA.GetSettingValue("viewassetinsubloc", Application) == "userandenduser" ||
                        SysDA.GetSettingValue("viewassetinsubloc", Application) == "enduser")
                    {
                        // Rows are visited from the end so that RemoveAt does not shift rows that
                        // have not been checked yet.
                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow drTemp = ds.Tables[0].Rows[i];
                            string strSiteTemp = GetSiteFrmLoc(drTemp["FULLLOCATIONNAME"].ToString().ToLower());
                            if (strSite != strSiteTemp)
                            {
                                ds.Tables[0].Rows.RemoveAt(i);
                            }
                        }
                    }
                    else
                    {
                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow drTemp = ds.Tables[0].Rows[i];
                            string strSiteTemp = GetSiteFrmLocKeepSub(drTemp["FULLLOCATIONNAME"].ToString().ToLower());
                            if (strSite != strSiteTemp)
                            {
                                ds.Tables[0].Rows.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            string strUrl = "0";
            // For other roles, a sys_assetaccesssite value of "1" limits results to the sites
            // listed in the rows of this query.
            DataSet ds1 = UserDA.GetUserInfoAndSite(Session["User"].ToString());
            if (ds1 != null && ds1.Tables.Count > 0 &&
                ds1.Tables[0].Rows.Count > 0)
            {
                strUrl = ds1.Tables[0].Rows[0]["sys_assetaccesssite"].ToString();
                if (strUrl == "1")
                {
                    Hashtable tb = new Hashtable();
                    foreach (DataRow drTemp in ds1.Tables[0].Rows)
                    {
                        // Hashtable.Add throws an ArgumentException if the same sys_siteid appears
                        // in two rows.
                        tb.Add(drTemp["sys_siteid"].ToString(), "true");
                    }
                    if (SysDA.GetSettingValue("viewassetinsubloc", Application) == "userandenduser" ||
                        SysDA.GetSettingValue("viewassetinsubloc", Application) == "user")
                    {
                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow drTemp = ds.Tables[0].Rows[i];
                            // The path is not lowercased in this branch, so matching against the
                            // site ids is case-sensitive.
                            string strSiteTemp = GetSiteFrmLoc(drTemp["FULLLOCATIONNAME"].ToString());
                            if (tb[strSiteTemp] == null)
                            {
                                ds.Tables[0].Rows.RemoveAt(i);
                            }
                        }
                    }
                    else
                    {
                        for (int i = ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow drTemp = ds.Tables[0].Rows[i];
                            string strSiteTemp = GetSiteFrmLocKeepSub(drTemp["FULLLOCATIONNAME"].ToString());
                            if (tb[strSiteTemp] == null)
                            {
                                ds.Tables[0].Rows.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }
        dgResult.DataSource = ds;
        dgResult.DataBind();
    }
    /// <summary>
    /// Backslashes become slashes before splitting. With the company level on (any value but
    /// "false"), the first two segments are kept: "a\b\c" gives "a/b". Otherwise the second segment
    /// is returned: "a/b/c" gives "b". A path with too few segments is returned whole.
    /// </summary>
    private string GetSiteFrmLoc(string strLoc)
    {
        string strLocPath = strLoc.Replace("\\", "/");
        string[] strArrayLoc = strLocPath.Split(new Char[] { '/' });
        if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
        {
            if (strArrayLoc.Length <= 2)
            {
                return strLocPath;
            }
            else
            {
                return strArrayLoc[0] + "/" + strArrayLoc[1];
            }
        }
        else
        {
            if (strArrayLoc.Length <= 1)
            {
                return strLocPath;
            }
            else
            {
                return strArrayLoc[1];
            }
        }
    }
    /// <summary>
    /// With the company level on, the whole path is kept with slashes normalised. Otherwise
    /// everything up to the first slash is dropped: "a/b/c" gives "b/c" and "a/" gives "a". A path
    /// without a slash is returned unchanged.
    /// </summary>
    private string GetSiteFrmLocKeepSub(string strLoc)
    {
        if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
        {
            return strLoc.Replace("\\", "/");
        }
        else
        {
            string strLocPath = strLoc.Replace("\\", "/");
            int iPos = strLocPath.IndexOf("/");
            if (iPos != -1)
            {
                if (iPos == strLocPath.Length - 1)
                {
                    //last
                    strLocPath = strLocPath.Substring(0, strLocPath.Length - 1);
                }
                else
                {
                    strLocPath = strLocPath.Substring(iPos + 1);
                }
            }
            return strLocPath;
        }
    }
    /// <summary>
    /// Page_Load has already run InitCtrl in the old mode, so InitCtrl runs again here to render
    /// the new mode.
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
    /// Builds the image path under Application_Images/AWIcons/ from the icon file name.
    /// </summary>
    public string GetIcon(object objIcon)
    {
        string strIcon = objIcon.ToString();
        if (strIcon == "computer.png" ||
            strIcon == "laptop.png" ||
            strIcon == "domaincontroller.png" ||
            strIcon == "server.png")
        {
            strIcon = strIcon.Substring(0, strIcon.Length - 4) + ".png";
        }
        return "Application_Images/AWIcons/" + strIcon;
    }
    /// <summary>
    /// Doubles each backslash, so "Site\Room" becomes "Site\\Room".
    /// </summary>
    public string GetLocName(object objLoc)
    {
        return objLoc.ToString().Replace("\\", "\\\\");
    }
    /// <summary>
    /// Replaces each double quote with &amp;quot; and leaves other characters as they are.
    /// </summary>
    public string GetSafeAssetName(object objAsset)
    {
        return objAsset.ToString().Replace("\"", "&quot;");
    }
    private static string JsArg(object value)
    {
        return HttpUtility.JavaScriptStringEncode(value.ToString()).Replace("%", "\\u0025");
    }
}
