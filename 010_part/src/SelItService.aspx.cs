/*
 * Builds a two-list picker of IT services. The services already chosen arrive in the query string
 * as parallel pipe-separated text and value lists, and they fill the destination list. Every IT
 * service from the data layer that is not among them fills the source list. The query values are
 * kept in ViewState so that postbacks still have them, and the lists are filled only on the first
 * request.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

public partial class SelItService : System.Web.UI.Page
{
    private DataRow drUser;
    public bool bRefresh = false;
    protected void Page_Load(object sender, EventArgs e)
    {
        // A session marker set by the end-user flow picks the end-user login check instead of the
        // staff one.
        if (Session["EUserChgSelIT"] == "EUserChgSelITService")
        {
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }
        
 
        // Filling only on the first request lets postbacks keep the items the user has moved
        // between the lists.
        if (!IsPostBack)
        {
            LoadItems();
            LayUtil.SetFont(form1, Application);
        }
    }
    public void LoadItems()
    { 
        ViewState["seltext"] = LayUtil.GetQueryString(Request, "seltext");
        ViewState["selval"] = LayUtil.GetQueryString(Request, "selval");
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // htSels records the chosen ids so that the source list can leave them out. For example,
        // selval "3|7" with seltext "Email|VPN" puts Email and VPN on the destination side and
        // keeps ids 3 and 7 out of the source.
        Hashtable htSels = new Hashtable();

        string[] sText = ViewState["seltext"].ToString().Split('|');
        string[] sVal = ViewState["selval"].ToString().Split('|');
        for (int i = 0; i < sVal.Length; i++)
        {
            // Empty pieces, such as the one a trailing pipe leaves, are skipped and not added as
            // blank items.
            if (sVal[i] != "" && sText[i] != "")
            {
                RadListBoxItem item1 = new RadListBoxItem(sText[i], sVal[i]);
                RadListBoxDestination.Items.Add(item1);
                htSels[sVal[i]] = "true";
            }
        }
        DataSet ds;
        ds = LibITServiceDA.GetItemInfo("");
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                // The Hashtable indexer returns null for a missing key, so only services not
                // already chosen go to the source list.
                if (htSels[r["sys_itservice_id"].ToString()] == null)
                {
                    RadListBoxItem item1 = new RadListBoxItem(r["sys_itservice"].ToString(), r["sys_itservice_id"].ToString());
                    RadListBoxSource.Items.Add(item1);
                }
            }
        }
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
    }
}
