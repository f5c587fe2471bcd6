/*
 * Builds a two-list picker for IT services: the destination list is preloaded from the
 * pipe-separated `seltext` and `selval` query values, and the source list holds every other
 * service. A session flag chooses between the end-user and the normal login check before anything
 * loads.
 */
using System;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;
using System.Data;
using System.Collections;

public partial class SelItService : System.Web.UI.Page
{
    DataRow drUser;
    public bool bRefresh;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["EUserChgSelIT"] == "EUserChgSelITService")
        {
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }

        if (!IsPostBack)
        {
            LoadItems();
            LayUtil.SetFont(form1, Application);
        }
    }

    public void LoadItems()
    {
        // The query values are kept in ViewState so they survive postbacks.
        this.ViewState["seltext"] = LayUtil.GetQueryString(Request, "seltext");
        this.ViewState["selval"] = LayUtil.GetQueryString(Request, "selval");
        this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");


        /*
         * existing
         */
        Hashtable htDest = new Hashtable();
        // The two strings are parallel, e.g. seltext "Email|Print" and selval "3|5" give items
        // (Email,3) and (Print,5); pairs with an empty part are skipped, and `htDest` records each
        // chosen id.
        string[] strSel1 = this.ViewState["seltext"].ToString().Split('|');
        string[] strSel2 = this.ViewState["selval"].ToString().Split('|');
        for (int i = 0; i < strSel2.Length; i++)
        {
            if (strSel2[i] != "" && strSel1[i] != "")
            {
                RadListBoxItem item = new RadListBoxItem(strSel1[i], strSel2[i]);
                RadListBoxDestination.Items.Add(item);
                htDest[strSel2[i]] = "true";
            }
        }

        // left list
        DataSet dsList = LibITServiceDA.GetItemInfo("");
        if (dsList != null
            && dsList.Tables.Count > 0
            && dsList.Tables[0].Rows.Count > 0
            )
        {
            foreach (DataRow dr in dsList.Tables[0].Rows)
            {
                // Services already in the destination list are left out of the source list.
                if (htDest[dr["sys_itservice_id"].ToString()] == null)
                {
                    RadListBoxItem item = new
                        RadListBoxItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                    RadListBoxSource.Items.Add(item);
                }
            }
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
    }
}
