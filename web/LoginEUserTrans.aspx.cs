/// <summary>
/// LoginEUserTrans class.
/// </summary>
public class LoginEUserTrans : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Head1 control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

    public bool bTrialExpired;
    public bool bKeepInframe;

    /// <summary>
    /// Profile property.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// The trial check runs only when Application["KeyValid"] is the string "false". Otherwise only
    /// the frame flag and the session reset take effect.
    /// </summary>
    protected void Page_Load(object sender, global::System.EventArgs e) {
        // The trimmed query value must be exactly lowercase "true".
        if (LayUtil.GetQueryString(Request, "KeepInframe").Trim() == "true") {
            bKeepInframe = true;
        }
        
        if (Application["KeyValid"].ToString() == "false") {
            string strFirstRun = LayUtilDA.GetRecFromTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value").Trim();
            
            // When the stored value equals this fixed string, today's date replaces it. A key made
            // from that date is stored for later validation, and 30 days are reported as left.
            if (strFirstRun == "lsa=l4sa-0./,n,mlweori.szi421lmdoi50jlfafdlvm.xc") {
                string strToday = global::System.DateTime.Today.ToShortDateString();
                LayUtilDA.UpdRecToTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value", strToday);
                
                LSDKey newKey = new LSDKey();
                string strKey = newKey.CreateKey(strToday, (ushort)1, (ushort)1);
                LayUtilDA.UpdRecToTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value", strKey);
                
                bTrialExpired = false;
                Application["TrialLeft"] = "30";
            } else if (strFirstRun == "") {
                bTrialExpired = true;
            } else {
                try {
                    // Otherwise the stored value is read as the start date. A parse failure or any
                    // other exception in this block reaches the catch and marks the trial expired.
                    global::System.DateTime dtEnd = global::System.DateTime.Parse(strFirstRun);
                    string strValidate = LayUtilDA.GetRecFromTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value").Trim();
                    
                    LSDKey checkKey = new LSDKey();
                    // The stored key must validate against the stored date string. A mismatch
                    // means expired.
                    if (checkKey.ValidKey(strFirstRun, strValidate)) {
                        dtEnd = dtEnd.AddDays(30);
                        // The trial ends only when the end date is strictly before today. With a
                        // start on day 0, the end is day 30: on day 30 it is still open with "0"
                        // left, and on day 31 it is expired.
                        if (global::System.DateTime.Compare(dtEnd, global::System.DateTime.Today) < 0) {
                            bTrialExpired = true;
                        } else {
                            bTrialExpired = false;
                            // TotalDays is a double converted to text, so whole-day dates give
                            // values like "12".
                            Application["TrialLeft"] = dtEnd.Subtract(global::System.DateTime.Today).TotalDays.ToString();
                        }
                    } else {
                        bTrialExpired = true;
                    }
                } catch {
                    bTrialExpired = true;
                }
            }
        }
        
        // Clears any request list kept in the session, whether or not the trial branch ran.
        Session["ReqList"] = null;
    }
    
    public LoginEUserTrans() {
    }
}
