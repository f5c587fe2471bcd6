/*
 * Fills a Telerik two-list picker for choosing several users. Users already chosen arrive as
 * pipe-separated text and value lists on the query string and go to the destination list, and
 * every other enabled user goes to the source list. The lists are filled only on the first
 * request, after the login check.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Telerik.Web.UI;


public partial class SelMultiUsers : System.Web.UI.Page {
	private DataRow drUser;

	protected void Page_Load(object sender, EventArgs e) {
		LayUtil.CheckLoginUser(Session, Response);
		if (!IsPostBack) {
			lbTTL.Text = @"Select " +Application["appuserterm"]+ @"s";

			LoadItems();

			LayUtil.SetFont(form1, Application);

		}

	}

	public bool bRefresh = false;
	public void LoadItems() {
		ViewState["seltext"] = LayUtil.GetQueryString(Request, "seltext");
		ViewState["selval"] = LayUtil.GetQueryString(Request, "selval");
		ViewState["element"] = LayUtil.GetQueryString(Request, "element");

		Hashtable htSelected = new Hashtable();

		// seltext and selval are parallel lists, e.g. "Ann|Bob" with "ann|bob"; selval drives the
		// loop, so seltext needs at least as many entries or indexing throws, and a pair with
		// either side empty is skipped.
		string[] arrSel = ViewState["seltext"].ToString().Split('|');
		string[] arrVal = ViewState["selval"].ToString().Split('|');
		for (int i = 0; i < arrVal.Length; i++) {
			if (arrVal[i] != "" && arrSel[i] != "") {
				RadListBoxItem item = new RadListBoxItem(arrSel[i], arrVal[i]);
				RadListBoxDestination.Items.Add(item);
				htSelected[arrVal[i]] = "true";
			}
		}

		DataSet dsUserList = UserDA.GetEnableUserList();
		if (dsUserList != null && dsUserList.Tables.Count > 0 && dsUserList.Tables[0].Rows.Count > 0) {
			foreach (DataRow dr in dsUserList.Tables[0].Rows) {
				// A user is kept out of the source list when its sys_username equals a selected
				// value; the match is on value, not display text, and is case-sensitive.
				if (htSelected[dr["sys_username"].ToString()] == null) {
					RadListBoxItem item = new RadListBoxItem(dr["sys_username"].ToString(), dr["sys_username"].ToString());
					RadListBoxSource.Items.Add(item);
				}
			}
		}

	}


	protected void imgSave_Click(object sender, ImageClickEventArgs e) {
	}

}
