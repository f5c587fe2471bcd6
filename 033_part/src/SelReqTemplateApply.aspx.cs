/*
 * Builds a client-side script that pre-fills a request form from a saved request template. On
 * first load the template id from the query string goes into ViewState and session. LoadForm then
 * reads the request class's XML form layout, and PrepareArray walks its field elements, asking
 * GetValueWithTemplate for each value and writing paired control-id and value arrays into
 * txtArray. GetValueWithTemplate loads the template row lazily into dsTemplateValue and falls back
 * to configured defaults when no template row exists. LoadForm must run before PrepareArray,
 * because PrepareArray reads xmlForm.
 */
using System;
using System.Xml;
using System.Data;
using System.Text;
using System.Web;

public partial class SelReqTemplateApply : System.Web.UI.Page
{
    /// <summary>
    /// Cached template result: null until GetValueWithTemplate first loads it, after which later
    /// calls in the same request reuse it.
    /// </summary>
    public DataSet dsTemplateValue;
    /// <summary>
    /// Parsed form layout set by LoadForm; it stays null when the request class is not found, which
    /// PrepareArray checks for.
    /// </summary>
    public XmlDocument xmlForm;

    #region Page_Load
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        // Cleared on every load, postbacks included, and set again only by InitCtrl on the first
        // load, so after a postback the session holds an empty template id.
        Session["templateID"] = "";
        if (!IsPostBack)
        {
            InitCtrl();
            // Order matters: LoadForm fills xmlForm, which PrepareArray then reads.
            LoadForm();
            PrepareArray();
        }
    }
    #endregion Page_Load

    #region User Method
    private void InitCtrl()
    {
        this.ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");
        Session["templateID"] = this.ViewState["templateid"];
    }

    #region LoadForm
    private void LoadForm()
    {
        // The request class id itself comes from the template row, so with no template row this
        // falls to the switch's default and the lookup below is made with an empty id.
        string strReqClassID = GetValueWithTemplate("sys_requestclass_id");
        DataSet ds = LibReqClassDA.GetReqClassAllInfo(strReqClassID);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        string strFormLayout = "";
        strFormLayout = ds.Tables[0].Rows[0]["sys_requestclass_xmluserform"].ToString();
        xmlForm = new XmlDocument();
        // With no resolver, parsing the layout cannot pull in external entities or DTDs.
        xmlForm.XmlResolver = null;
        // An empty layout leaves xmlForm with no document element, so PrepareArray emits empty
        // arrays and ctrlno=0.
        if (strFormLayout != "")
        {
            xmlForm.LoadXml(strFormLayout);
        }
    }
    #endregion LoadForm

    #region PrepareArray
    private void PrepareArray()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("var arrCtrlID = new Array();");
        sb.Append("var arrVal = new Array();");
        int ctrlno = 0;

        if (xmlForm != null && xmlForm.DocumentElement != null)
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // Each child element's text names a request column. Its value is looked up before the
            // name prefix is tested, so elements that produce no entry still trigger a lookup.
            string sFieldValue = GetValueWithTemplate(node.InnerText);
            // Prefixes are matched case-insensitively: names starting with sys_field are system
            // fields and names starting with field are user fields. The request id is never
            // emitted by either branch.
            if (node.Name.Length >= 9 && node.Name.Substring(0, 9).ToLower() == "sys_field")
            {
                if (node.InnerText != "sys_request_id")
                {
                    sb.Append("arrCtrlID[");
                    sb.Append(ctrlno.ToString());
                    sb.Append("]='");
                    sb.Append(HttpUtility.JavaScriptStringEncode(node.InnerText));
                    sb.Append("';");
                    sb.Append("arrVal[");
                    sb.Append(ctrlno.ToString());
                    sb.Append("]='");
                    // System field values have apostrophes, carriage returns and line feeds
                    // swapped for placeholder tokens before JavaScript encoding; user field values
                    // in the branch below are only encoded.
                    sb.Append(HttpUtility.JavaScriptStringEncode(sFieldValue.Replace("'", "LeiZi").Replace("\r", "RRRRRR").Replace("\n", "NNNNNN")));
                    sb.Append("';");
                    // ctrlno counts emitted pairs and is the next free index in both arrays,
                    // keeping them aligned.
                    ctrlno++;
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field" && node.InnerText != "sys_request_id")
            {
                sb.Append("arrCtrlID[");
                sb.Append(ctrlno.ToString());
                sb.Append("]='");
                sb.Append(HttpUtility.JavaScriptStringEncode(node.InnerText));
                sb.Append("';");
                sb.Append("arrVal[");
                sb.Append(ctrlno.ToString());
                sb.Append("]='");
                sb.Append(HttpUtility.JavaScriptStringEncode(sFieldValue));
                sb.Append("';");
                ctrlno++;
            }
        }

        // Example: elements sys_field1 naming sys_ownedby, field2 naming a user column and
        // sys_field3 naming sys_request_id yield entries 0 and 1, then var ctrlno=2;.
        sb.Append("var ctrlno=");
        sb.Append(ctrlno.ToString());
        sb.Append(";");

        this.txtArray.Text = sb.ToString();

    }
    #endregion PrepareArray
    #region GetValueWithTemplate

    public string GetValueWithTemplate(String strField)
    {
        // Loads the template on the first call that finds dsTemplateValue null; later calls in
        // this request reuse it.
        if (dsTemplateValue == null && this.ViewState["templateid"] != (object)"")
        {
            dsTemplateValue = RequestDA.GetReqTemplateById(this.ViewState["templateid"].ToString());
        }
        // No template row: return a default chosen by field name; any field without a case returns
        // an empty string.
        if (dsTemplateValue == null || dsTemplateValue.Tables.Count <= 0 || dsTemplateValue.Tables[0].Rows.Count <= 0)
        {
            String sDefValue = "";
            switch (strField)
            {
                case "sys_request_id":
                    // Example: with apprequestterm set to Request this returns (New Request).
                    sDefValue = "(New " + Application["apprequestterm"] + ")";
                    break;
                case "sys_ownedby":
                    {
                        string strPopOwnedBy = SysDA.GetSettingValue("appautopopulateownedby", Application);
                        // The setting true uses the logged-in user. The setting spec uses the
                        // configured user only when it is non-empty and UserDA.CheckExistUser
                        // accepts it. Any other value leaves the field empty.
                        if (strPopOwnedBy == "true")
                        {
                            sDefValue = Session["User"].ToString();
                        }
                        else if (strPopOwnedBy == "spec" && SysDA.GetSettingValue("appautopopulateownedbyspec", Application) != "" && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateownedbyspec", Application)))
                        {
                            sDefValue = SysDA.GetSettingValue("appautopopulateownedbyspec", Application);
                        }
                        break;
                    }
                case "sys_assignedto":
                    {
                        string strPopAssignTo = SysDA.GetSettingValue("appautopopulateassignedto", Application);
                        if (strPopAssignTo == "true")
                        {
                            sDefValue = Session["User"].ToString();
                        }
                        else if (strPopAssignTo == "spec" && SysDA.GetSettingValue("appautopopulateassignedtospec", Application) != "" && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateassignedtospec", Application)))
                        {
                            sDefValue = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
                        }
                        break;
                    }
                case "sys_assignedtoanalgroup":
                    {
                        // Reuses the assigned-to settings but returns a default group; unlike the
                        // case above, the spec branch here skips the user existence check.
                        string strPopAssignTo = SysDA.GetSettingValue("appautopopulateassignedto", Application);
                        if (strPopAssignTo == "true")
                        {
                            sDefValue = UserDA.GetUserDefGrp(Session["User"].ToString());
                        }
                        else if (strPopAssignTo == "spec" && SysDA.GetSettingValue("appautopopulateassignedtospec", Application) != "")
                        {
                            sDefValue = UserDA.GetUserDefGrp(SysDA.GetSettingValue("appautopopulateassignedtospec", Application));
                        }
                        break;
                    }
                case "sys_requestdate":
                    // Current server time, formatted by the current culture.
                    sDefValue = DateTime.Now.ToString();
                    break;
                case "sys_requestpriority":
                    sDefValue = SysDA.GetSettingValue("appdefaultpriority", Application);
                    break;
                case "sys_requestparent_id":
                    // Empty unless a parent id is present in ViewState.
                    if (this.ViewState["sys_requestparent_id"] != null)
                    {
                        sDefValue = this.ViewState["sys_requestparent_id"].ToString();
                    }
                    break;
                default:
                    break;
            }
            return sDefValue;
        }
        else
        {
            try
            {
                DataRow drEvent = dsTemplateValue.Tables[0].Rows[0];
                // Reads the column named by strField from the first template row; an unknown
                // column throws and the catch turns it into an empty string.
                string sVal = drEvent[strField].ToString();
                return sVal;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
    #endregion GetValueWithTemplate
    #endregion User Method
}
