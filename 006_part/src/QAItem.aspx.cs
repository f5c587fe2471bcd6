/*
 * Lets a logged-in user choose and order quick-access menu entries using two Telerik list boxes.
 * The destination list holds the entries already saved for the user, and the source list holds
 * library entries not yet chosen. LoadItems fills the destination first and records each saved key
 * in a table, then skips those keys while filling the source, so the two loops must run in that
 * order. Request-class and template entries are expanded per class or template and carry a
 * compound value, which imgSave_Click splits apart when it rewrites the user's saved list in list
 * order.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using HelpDesk.Common;
using System.Data;
using System.Collections;
using HelpDesk.BusinessRules;

public class QAItems : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.ImageButton imgSave;
    protected Telerik.Web.UI.RadListBox RadListBoxSource;
    protected Telerik.Web.UI.RadListBox RadListBoxDestination;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Starts false on each request and becomes true only after imgSave_Click has rewritten the
    /// saved list.
    /// </summary>
    public bool bRefresh = false;
    /// <summary>
    /// Row of the current user's settings; it is set by LoadItems and stays null before LoadItems
    /// runs.
    /// </summary>
    private DataRow drUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before any read of Session["User"] below.
        LayUtil.CheckLoginUser(Session, Response);

        // The lists are built only on the first request; on postback they are not reloaded from
        // the database, so the save handler works on the items as they were posted.
        if (!this.IsPostBack)
        {
            LoadItems();
            LayUtil.SetFont(form1, Application);
        }
    }

    public void LoadItems()
    {
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        // Without a user row nothing else can be built, so the response is ended here.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }
        drUser = ds.Tables[0].Rows[0];

        DataSet dsReqClass = null;
        // When the user is restricted to request classes ("1"), only their own classes are used;
        // otherwise every class in the library list is used.
        if (drUser["sys_requestclassrestrict"].ToString() == "1")
        {
            dsReqClass = UserDA.GetUserReqClassInfo(Session["User"].ToString());
        }
        else
        {
            dsReqClass = LibReqClassBR.GetReqClassList();
        }

        // Set of allowed request class ids used as a lookup; a missing key reads as null.
        Hashtable hsReqClass = new Hashtable();
        if (dsReqClass != null && dsReqClass.Tables.Count > 0)
        {
            foreach (DataRow drReqClass in dsReqClass.Tables[0].Rows)
            {
                hsReqClass[drReqClass["sys_requestclass_id"].ToString()] = "true";
            }
        }

        DataSet dsTemplate = LibReqTemplateDA.GetTemplateList();

        String sRole = Convert.ToString(Session["Role"]); //User role
        // A value of 0 or below means the right is absent; both values are checked only for "pc"
        // entries.
        int nAllowProblem = Convert.ToInt32(ds.Tables[0].Rows[0]["sys_userallowproblem"]); //user has "Problem" right
        int nAllowChg = Convert.ToInt32(ds.Tables[0].Rows[0]["sys_userallowchg"]); //user has "Change" right


        // Keys of entries already placed in the destination list. The key is the menu id alone, or
        // for request-class and template entries the menu id followed directly by its value, e.g.
        // menu 4 with class 7 gives "47". The source loop below skips any key found here.
        Hashtable hsQA = new Hashtable();
        DataSet QADataset = UserDA.GetUserQA(Session["User"].ToString());
        if (QADataset != null && QADataset.Tables.Count > 0 && QADataset.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow QADr in QADataset.Tables[0].Rows)
            {
                string sCategory = QADr["sys_menu_category"].ToString();
                if (sCategory == "reqclass")
                {
                    // A saved request-class entry is dropped when its class is not among the
                    // classes allowed above.
                    if (hsReqClass[QADr["sys_menu_val"].ToString()] != null)
                    {
                        hsQA[QADr["sys_menu_id"].ToString() + QADr["sys_menu_val"].ToString()] = "true";
                        // The {{reqclass}} placeholder is filled with the stored val2 text, and
                        // the result is passed through LayUtil.RplTm.
                        string sCustText = QADr["sys_menu_text"].ToString().Replace("{{reqclass}}", QADr["sys_menu_val2"].ToString());
                        string sReplyText = LayUtil.RplTm(Application, sCustText);

                        // Compound value "menuid///val@@@val2", e.g. "4///7@@@Hardware";
                        // imgSave_Click splits it at these markers.
                        RadListBoxItem item = new RadListBoxItem(sReplyText, QADr["sys_menu_id"].ToString() + "///" + QADr["sys_menu_val"].ToString() + "@@@" + QADr["sys_menu_val2"].ToString());

                        RadListBoxDestination.Items.Add(item);
                    }
                }
                else if (sCategory == "pc")
                {
                    // Entries in this category appear only while the apprpclevel setting is
                    // "true".
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        string sMenuName = Convert.ToString(QADr["sys_menu_text"]);

                        // A name containing "problem" or "change", in any case, is hidden from a
                        // non-Administrator who lacks the matching right.
                        if (sMenuName.ToLower().Contains("problem") && nAllowProblem <= 0 && sRole != "Administrator"
                            ) continue;

                        if (sMenuName.ToLower().Contains("change") && nAllowChg <= 0 && sRole != "Administrator"
                             ) continue;

                        hsQA[QADr["sys_menu_id"].ToString()] = "true";
                        RadListBoxItem item = new RadListBoxItem(LayUtil.RplTm(Application ,QADr["sys_menu_text"].ToString()), QADr["sys_menu_id"].ToString());

                        RadListBoxDestination.Items.Add(item);
                    }
                }
                else if (sCategory == "dashboard")
                {
                    // Dashboard entries need the user's monitor flag to be "1".
                    if (drUser["sys_userallowmonitor"].ToString() == "1")
                    {
                        hsQA[QADr["sys_menu_id"].ToString()] = "true";
                        RadListBoxItem item = new RadListBoxItem(LayUtil.RplTm(Application ,QADr["sys_menu_text"].ToString()), QADr["sys_menu_id"].ToString());

                        RadListBoxDestination.Items.Add(item);
                    }
                }
                else if (sCategory == "reqtemplate")
                {
                    // Saved template entries are shown without being checked against the current
                    // template list.
                    hsQA[QADr["sys_menu_id"].ToString() + QADr["sys_menu_val"].ToString()] = "true";
                    string sCustText = "Template: " + QADr["sys_menu_text"].ToString().Replace("{{name}}", QADr["sys_menu_val2"].ToString());
                    string sReplyText = LayUtil.RplTm(Application, sCustText);

                    RadListBoxItem item = new RadListBoxItem(sReplyText, QADr["sys_menu_id"].ToString() + "///" + QADr["sys_menu_val"].ToString() + "@@@" + QADr["sys_menu_val2"].ToString());

                    RadListBoxDestination.Items.Add(item);
                }
                else
                {
                    // Any other category is shown as a plain entry keyed by its menu id alone.
                    hsQA[QADr["sys_menu_id"].ToString()] = "true";
                    RadListBoxItem item = new RadListBoxItem(LayUtil.RplTm(Application ,QADr["sys_menu_text"].ToString()), QADr["sys_menu_id"].ToString());
                    RadListBoxDestination.Items.Add(item);
                }
            }
        }

        // Library of all entries; each one whose key is not already in hsQA goes to the source
        // list.
        DataSet dsQA = UserDA.GetQALib();
        if (dsQA != null && dsQA.Tables.Count > 0 && dsQA.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow QADr in dsQA.Tables[0].Rows)
            {
                string sCategory = QADr["sys_menu_category"].ToString();
                if (sCategory == "reqclass")
                {
                    if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
                    {

                        // One source item is built per allowed request class, so a single library
                        // entry can yield several items.
                        foreach (DataRow drReqClass in dsReqClass.Tables[0].Rows)
                        {
                            if (hsReqClass[drReqClass["sys_requestclass_id"].ToString()] != null)
                            {
                                // Uses the same menu id plus value key that the destination loop
                                // wrote to hsQA.
                                if (hsQA[QADr["sys_menu_id"].ToString() + drReqClass["sys_requestclass_id"]] == null)
                                {
                                    string sCustText = QADr["sys_menu_text"].ToString().Replace("{{reqclass}}", drReqClass["sys_requestclass_desc"].ToString());
                                    string sReplyText = LayUtil.RplTm(Application, sCustText);

                                    RadListBoxItem item = new RadListBoxItem(sReplyText, QADr["sys_menu_id"].ToString() + "///" + drReqClass["sys_requestclass_id"].ToString() + "@@@" + drReqClass["sys_requestclass_desc"].ToString());

                                    RadListBoxSource.Items.Add(item);
                                }
                            }
                        }
                    }
                }
                else if (sCategory == "pc")
                {
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        string sMenuName = Convert.ToString(QADr["sys_menu_text"]);

                        if (sMenuName.ToLower().Contains("problem") && nAllowProblem <= 0 && sRole != "Administrator"
                            ) continue;

                        if (sMenuName.ToLower().Contains("change") && nAllowChg <= 0 && sRole != "Administrator"
                             ) continue;

                        if (hsQA[QADr["sys_menu_id"].ToString()] == null)
                        {
                            RadListBoxItem item = new RadListBoxItem(LayUtil.RplTm(Application ,QADr["sys_menu_text"].ToString()), QADr["sys_menu_id"].ToString());

                            RadListBoxSource.Items.Add(item);
                        }
                    }
                }
                else if (sCategory == "dashboard")
                {
                    if (drUser["sys_userallowmonitor"].ToString() == "1")
                    {
                        if (hsQA[QADr["sys_menu_id"].ToString()] == null)
                        {
                            RadListBoxItem item = new RadListBoxItem(LayUtil.RplTm(Application ,QADr["sys_menu_text"].ToString()), QADr["sys_menu_id"].ToString());

                            RadListBoxSource.Items.Add(item);
                        }
                    }
                }
                else if (sCategory == "reqtemplate")
                {
                    if (dsTemplate != null && dsTemplate.Tables.Count > 0 && dsTemplate.Tables[0].Rows.Count > 0)
                    {
                        // One item per template, with the template name filled into {{name}} and
                        // the template's sys_request_id used as the value part.
                        foreach (DataRow drTemplate in dsTemplate.Tables[0].Rows)
                        {
                            if (hsQA[QADr["sys_menu_id"].ToString() + drTemplate["sys_request_id"]] == null)
                            {
                                string sCustText = "Template: " + QADr["sys_menu_text"].ToString().Replace("{{name}}", drTemplate["sys_requesttemplate"].ToString());
                                string sReplyText = LayUtil.RplTm(Application, sCustText);

                                RadListBoxItem item = new RadListBoxItem(sReplyText, QADr["sys_menu_id"].ToString() + "///" + drTemplate["sys_request_id"].ToString() + "@@@" + drTemplate["sys_requesttemplate"].ToString());

                                RadListBoxSource.Items.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    // Plain entries are offered only when their menu id is not already saved.
                    if (hsQA[QADr["sys_menu_id"].ToString()] == null)
                    {
                        RadListBoxItem item = new RadListBoxItem(LayUtil.RplTm(Application ,QADr["sys_menu_text"].ToString()), QADr["sys_menu_id"].ToString());

                        RadListBoxSource.Items.Add(item);
                    }
                }
            }
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        String strUser = Session["User"].ToString();

        // The user's saved list is cleared first and then rebuilt entirely from the destination
        // list.
        UserDA.ClearUserQA(strUser);

        int nCount = RadListBoxDestination.Items.Count;
        // The index i is stored with each entry, so the order of the destination list becomes the
        // saved order.
        for (int i = 0; i < nCount; i++)
        {
            string sCustRCId = RadListBoxDestination.Items[i].Value;
            // A numeric value is a plain menu id with no extra values.
            if (LayUtil.IsNumeric(sCustRCId))
            {
                UserDA.InsUserQA(strUser, sCustRCId, "", "", i);
            }
            else
            {
                int pos = sCustRCId.IndexOf("///");
                int pos2 = sCustRCId.IndexOf("@@@");

                // A value lacking either marker is skipped and not saved.
                if (pos == -1 || pos2 == -1) continue;
                // For "4///7@@@Hardware", pos is 1 and pos2 is 5, giving id "4", value "7" (length
                // 5-1-3=1) and value2 "Hardware".
                string sCustomQAId = sCustRCId.Substring(0, pos);
                string sCustomValue = sCustRCId.Substring(pos + 3, pos2 - pos - 3);
                string sCustomValue2 = sCustRCId.Substring(pos2 + 3);

                UserDA.InsUserQA(strUser, sCustomQAId, sCustomValue, sCustomValue2, i);                
            }
        }

        bRefresh = true;
    }
}
