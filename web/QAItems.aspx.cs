/*
 * Lets a logged-in user choose quick-access menu items by moving them between two Telerik list
 * boxes, and then saves the chosen order. LoadItems first fills RadListBoxDestination with the
 * user's saved items and records a key for each one in a table. It then fills RadListBoxSource
 * with library items the user may see that have not already been chosen. Request-class and
 * template items expand into one entry per class or template, with values of the form
 * "menuId///val@@@val2"; other items carry only the menu id. imgSave_Click deletes the user's
 * saved items and writes the destination list back in its current order.
 */
using System;
using System.Data;
using System.Web;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using Telerik.Web.UI;

public partial class QAItems : System.Web.UI.Page
{
    /// <summary>
    /// The user's row is set in LoadItems and read in both loops to check the monitor permission.
    /// </summary>
    private DataRow drUser;
    /// <summary>
    /// Set to true once imgSave_Click has saved the list.
    /// </summary>
    public bool bRefresh;

    //----------------------------------------------------------------------------
    // Page Event Handlers
    //----------------------------------------------------------------------------
    #region Page Event Handlers

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // The lists are built only on the first visit, so a postback does not rebuild them before
        // imgSave_Click reads the destination order.
        if (!IsPostBack) {
            LoadItems();
            LayUtil.SetFont(form1, Application);
        }

    }

    public void LoadItems()
    {
        // The session user is the key for every lookup. If no user row comes back, Response.End
        // stops the request.
        DataSet dsuser = UserDA.GetUserInfo(Session["User"].ToString());

        if (dsuser == null || dsuser.Tables.Count <= 0 || dsuser.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }
        drUser = dsuser.Tables[0].Rows[0];

        DataSet dsrc = null;

        // When the restriction flag is "1", only the classes assigned to this user are used;
        // otherwise every class from the library is used.
        if (drUser["sys_requestclassrestrict"].ToString() == "1")
        {
            dsrc = UserDA.GetUserReqClassInfo(Session["User"].ToString());
        }
        else
        {
            dsrc = LibReqClassBR.GetReqClassList();
        }

        // rctb is a set of allowed request-class ids. Only whether a key is present matters, not
        // the stored "true" value.
        Hashtable rctb = new Hashtable();

        if (dsrc != null && dsrc.Tables.Count > 0)
        {
            foreach (DataRow dr in dsrc.Tables[0].Rows)
            {
                rctb[dr["sys_requestclass_id"].ToString()] = "true";
            }
        }

        DataSet ds = LibReqTemplateDA.GetTemplateList();
        string role = Convert.ToString(Session["Role"]);
        // A null permission counts as 0, which hides matching "pc" items unless the role is
        // Administrator.
        int uallowproblem = dsuser.Tables[0].Rows[0].IsNull("sys_userallowproblem") ? 0 : Convert.ToInt32(dsuser.Tables[0].Rows[0]["sys_userallowproblem"]);
        int uallowchg = dsuser.Tables[0].Rows[0].IsNull("sys_userallowchg") ? 0 : Convert.ToInt32(dsuser.Tables[0].Rows[0]["sys_userallowchg"]);

        // Keys are the menu id alone, or the menu id joined directly to a class or template id for
        // expanded items. For example, menu 5 with class 12 gives "512". The source loop skips any
        // entry whose key is already here.
        Hashtable tb = new Hashtable();

        //Load Item already exists
        DataSet dsqur = UserDA.GetUserQA(Session["User"].ToString());

        if (dsqur != null && dsqur.Tables.Count > 0 && dsqur.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in dsqur.Tables[0].Rows)
            {
                string ctg = dr["sys_menu_category"].ToString();

                if (ctg == "reqclass")
                {
                    // A saved request-class item is shown only while its class is still in rctb.
                    // Otherwise it is not recorded in tb, and the source loop does not offer it
                    // either.
                    if (rctb[dr["sys_menu_val"].ToString()] != null)
                    {
                        tb[dr["sys_menu_id"].ToString() + dr["sys_menu_val"].ToString()] = "true";
                        // The placeholder is filled with the class text that was saved with the
                        // item.
                        string txt = dr["sys_menu_text"].ToString().Replace("{{reqclass}}", dr["sys_menu_val2"].ToString());
                        // The value packs the menu id, the class id and the class text, separated
                        // by "///" and "@@@", so that imgSave_Click can split it back into three
                        // parts.
                        RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, txt), dr["sys_menu_id"].ToString() + "///" + dr["sys_menu_val"].ToString() + "@@@" + dr["sys_menu_val2"].ToString());
                        this.RadListBoxDestination.Items.Add(li);
                    }
                }
                else if (ctg == "pc")
                {
                    // Items in the "pc" category appear only when the apprpclevel setting is
                    // exactly the string "true".
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        string val = Convert.ToString(dr["sys_menu_text"]);
                        // The text is matched in lower case. For example, with uallowproblem 0 and
                        // role "User", an item whose text contains "Problem" is skipped.
                        if (val.ToLower().Contains("problem") && uallowproblem <= 0 && role != "Administrator")
                        {
                            continue;
                        }
                        if (val.ToLower().Contains("change") && uallowchg <= 0 && role != "Administrator")
                        {
                            continue;
                        }
                        tb[dr["sys_menu_id"].ToString()] = "true";
                        RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, dr["sys_menu_text"].ToString()), dr["sys_menu_id"].ToString());
                        this.RadListBoxDestination.Items.Add(li);
                    }
                }
                else if (ctg == "dashboard")
                {
                    // Dashboard items are listed only when the user's monitor flag is "1".
                    if (drUser["sys_userallowmonitor"].ToString() == "1")
                    {
                        tb[dr["sys_menu_id"].ToString()] = "true";
                        RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, dr["sys_menu_text"].ToString()), dr["sys_menu_id"].ToString());
                        this.RadListBoxDestination.Items.Add(li);
                    }
                }
                else if (ctg == "reqtemplate")
                {
                    // Saved template items are keyed like request classes but go through no
                    // permission check, and "Template: " is put before their text.
                    tb[dr["sys_menu_id"].ToString() + dr["sys_menu_val"].ToString()] = "true";
                    string txt = "Template: " + dr["sys_menu_text"].ToString().Replace("{{name}}", dr["sys_menu_val2"].ToString());
                    RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, txt), dr["sys_menu_id"].ToString() + "///" + dr["sys_menu_val"].ToString() + "@@@" + dr["sys_menu_val2"].ToString());
                    this.RadListBoxDestination.Items.Add(li);
                }
                else
                {
                    //Others
                    tb[dr["sys_menu_id"].ToString()] = "true";
                    RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, dr["sys_menu_text"].ToString()), dr["sys_menu_id"].ToString());
                    this.RadListBoxDestination.Items.Add(li);
                }

            }
        }

        //Load Item in source
        DataSet ds2 = UserDA.GetQALib();

        if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds2.Tables[0].Rows)
            {
                string ctg = dr["sys_menu_category"].ToString();

                if (ctg == "reqclass")
                {
                    // Each library request-class item becomes one source entry for each class in
                    // dsrc that is not already saved under this menu id.
                    if (dsrc != null && dsrc.Tables.Count > 0 && dsrc.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr2 in dsrc.Tables[0].Rows)
                        {
                            // For example, the saved key "512" keeps menu 5 with class 12 out of
                            // the source list.
                            if (rctb[dr2["sys_requestclass_id"].ToString()] != null && tb[dr["sys_menu_id"].ToString() + dr2["sys_requestclass_id"].ToString()] == null)
                            {
                                string txt = dr["sys_menu_text"].ToString().Replace("{{reqclass}}", dr2["sys_requestclass_desc"].ToString());
                                RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, txt), dr["sys_menu_id"].ToString() + "///" + dr2["sys_requestclass_id"].ToString() + "@@@" + dr2["sys_requestclass_desc"].ToString());
                                this.RadListBoxSource.Items.Add(li);
                            }
                        }
                    }
                }
                else if (ctg == "pc")
                {
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        string val = Convert.ToString(dr["sys_menu_text"]);
                        if (val.ToLower().Contains("problem") && uallowproblem <= 0 && role != "Administrator")
                        {
                            continue;
                        }
                        if (val.ToLower().Contains("change") && uallowchg <= 0 && role != "Administrator")
                        {
                            continue;
                        }

                        if (tb[dr["sys_menu_id"].ToString()] == null)
                        {
                            RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, dr["sys_menu_text"].ToString()), dr["sys_menu_id"].ToString());
                            this.RadListBoxSource.Items.Add(li);
                        }
                    }
                }
                else if (ctg == "dashboard")
                {
                    if (drUser["sys_userallowmonitor"].ToString() == "1" && tb[dr["sys_menu_id"].ToString()] == null)
                    {
                        RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, dr["sys_menu_text"].ToString()), dr["sys_menu_id"].ToString());
                        this.RadListBoxSource.Items.Add(li);
                    }
                }
                else if (ctg == "reqtemplate")
                {
                    // Every template from GetTemplateList is offered once for each template menu
                    // item, except those already chosen.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr2 in ds.Tables[0].Rows)
                        {
                            if (tb[dr["sys_menu_id"].ToString() + dr2["sys_request_id"].ToString()] == null)
                            {
                                string txt = "Template: " + dr["sys_menu_text"].ToString().Replace("{{name}}", dr2["sys_requesttemplate"].ToString());
                                RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, txt),  dr["sys_menu_id"].ToString() + "///" + dr2["sys_request_id"].ToString() + "@@@" + dr2["sys_requesttemplate"].ToString());
                                this.RadListBoxSource.Items.Add(li);
                            }
                        }
                    }
                }
                else
                {
                    // Items in any other category are offered unless their menu id is already
                    // saved.
                    if (tb[dr["sys_menu_id"].ToString()] == null)
                    {
                        //Others
                        RadListBoxItem li = new RadListBoxItem(LayUtil.RplTm(Application, dr["sys_menu_text"].ToString()), dr["sys_menu_id"].ToString());
                        this.RadListBoxSource.Items.Add(li);
                    }
                }

            }
        }
    }

    #endregion

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string uid = Session["User"].ToString();

        // All saved items are removed first, so the destination list fully replaces them; j
        // records each item's position.
        UserDA.ClearUserQA(uid);

        // The item count is captured once in i, and j runs from 0 to count minus one.
        for (int i = RadListBoxDestination.Items.Count, j = 0; j < i; j++)
        {
            string val = RadListBoxDestination.Items[j].Value;

            // Numeric values are plain menu ids and are saved with empty second and third parts.
            if (LayUtil.IsNumeric(val))
            {
                UserDA.InsUserQA(uid, val, "", "", j);
            }
            else
            {
                // For "5///12@@@Sales", fp is 1 and sp is 6, so p1 is "5", p2 is Substring(4, 2) =
                // "12", and p3 is "Sales".
                int fp = val.IndexOf("///");
                int sp = val.IndexOf("@@@");

                // A value that is neither numeric nor contains both separators is not saved, but j
                // still advances, so the saved positions can have gaps.
                if (fp != -1 && sp != -1)
                {
                    string p1 = val.Substring(0, fp);
                    string p2 = val.Substring(fp + 3, sp - fp - 3);
                    string p3 = val.Substring(sp + 3);

                    UserDA.InsUserQA(uid, p1, p2, p3, j);
                }
            }
        }
        // Marks that a save has happened on this request.
        this.bRefresh = true;
    }
}
