/*
 * Prepares a request template for client-side use. It loads the template row named in the query
 * string, then loads the user-form XML of that template's request class. From both, it emits a
 * script that declares parallel arrays of control ids and values plus their count.
 * GetValueWithTemplate lazily fetches and caches the template row, which both LoadForm and
 * PrepareArray use. When no template row exists, it supplies default values per field instead. The
 * three setup steps run only on the first load, in the order Page_Load calls them.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
public partial class SelReqTemplateApply : System.Web.UI.Page
{
    public DataSet dsTemplateValue;
    public XmlDocument xmlForm;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        // The session template id is cleared on every request, including postbacks. Only the first
        // load sets it again, so after any postback it stays empty.
        Session["templateID"] = "";
        if (IsPostBack == false)
        {
            // InitCtrl must run first, because GetValueWithTemplate reads the template id from
            // ViewState. LoadForm must precede PrepareArray, which walks xmlForm.
            InitCtrl();
            LoadForm();
            PrepareArray();
        }
    }

    private void InitCtrl()
    {
        ViewState["templateid"] = LayUtil.GetQueryString(this.Request, "templateid");
        Session["templateID"] = ViewState["templateid"];
    }

    private void LoadForm()
    {
        // Reads the request class id from the template row. This first call also fetches and
        // caches dsTemplateValue for PrepareArray.
        string reqclassid = GetValueWithTemplate("sys_requestclass_id");
        DataSet ds = LibReqClassDA.GetReqClassAllInfo(reqclassid);

        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
        {
            string xmlstr = "";
            xmlstr = ds.Tables[0].Rows[0]["sys_requestclass_xmluserform"].ToString();
            // xmlForm stays null when the class row is missing, and holds an empty document when
            // the XML column is blank. PrepareArray checks for both.
            xmlForm = new XmlDocument();
            if (xmlstr != "")
            {
                xmlForm.LoadXml(xmlstr);
            }
        }
    }

    private void PrepareArray()
    {
        // For a single element "sys_field1" whose text is "title" and whose template value is
        // "abc", the output is var arrCtrlID = new Array();var arrVal = new
        // Array();arrCtrlID[0]='title';arrVal[0]='abc';var ctrlno=1;
        StringBuilder myStr = new StringBuilder();
        myStr.Append("var arrCtrlID = new Array();");
        myStr.Append("var arrVal = new Array();");

        int i = 0;
        string strValue;
        if (xmlForm != null && xmlForm.DocumentElement != null)
        foreach (XmlElement xmlele in xmlForm.DocumentElement.ChildNodes)
        {
            // The element's text names a template column, and its value is looked up before the
            // element name is checked.
            strValue = GetValueWithTemplate(xmlele.InnerText);
            // Only elements whose names start with "sys_field" or "field" (in any case) are
            // emitted. The length checks keep Substring from throwing on shorter names.
            if (xmlele.Name.Length >= 9 && xmlele.Name.Substring(0, 9).ToLower() == "sys_field")
            {
                // The request id column is skipped, so it is never sent to the client as a value.
                if (xmlele.InnerText != "sys_request_id")
                {
                    myStr.Append("arrCtrlID[");
                    myStr.Append(i.ToString());
                    myStr.Append("]='");
                    myStr.Append(xmlele.InnerText);
                    myStr.Append("';");
                    myStr.Append("arrVal[");
                    myStr.Append(i.ToString());
                    myStr.Append("]='");
                    // Single quotes, carriage returns and line feeds are replaced with marker
                    // strings, which keeps each value inside its single-quoted literal and on one
                    // line.
                    myStr.Append(strValue.Replace("'", "LeiZi").Replace("\r", "RRRRRR").Replace("\n", "NNNNNN"));
                    myStr.Append("';");
                    i++;
                }
            }
            else if (xmlele.Name.Length >= 5 && xmlele.Name.Substring(0, 5).ToLower() == "field")
            {
                if (xmlele.InnerText != "sys_request_id")
                {
                    myStr.Append("arrCtrlID[");
                    myStr.Append(i.ToString());
                    myStr.Append("]='");
                    myStr.Append(xmlele.InnerText);
                    myStr.Append("';");
                    myStr.Append("arrVal[");
                    myStr.Append(i.ToString());
                    myStr.Append("]='");
                    myStr.Append(strValue.Replace("'", "LeiZi").Replace("\r", "RRRRRR").Replace("\n", "NNNNNN"));
                    myStr.Append("';");
                    i++;
                }
            }
        }
        // ctrlno equals the number of emitted pairs, because i advances only when a pair is
        // written.
        myStr.Append("var ctrlno=");
        myStr.Append(i.ToString());
        myStr.Append(";");

        // The script text is delivered through the txtArray control.
        txtArray.Text = myStr.ToString();
    }

    /// <summary>
    /// If a template row exists, returns that row's column named strField; a missing column throws
    /// and is turned into "". If there is no template row, it falls back to per-field defaults
    /// drawn from settings, the session user and the clock.
    /// </summary>
    public string GetValueWithTemplate(string strField)
    {
        if (dsTemplateValue == null)
        {
            // The fetch happens only while nothing is cached, so later calls reuse the same
            // template row.
            if (ViewState["templateid"] != "")
            {
                dsTemplateValue = RequestDA.GetReqTemplateById(ViewState["templateid"].ToString());
            }
        }

        if ((dsTemplateValue != null) && (dsTemplateValue.Tables.Count > 0) && (dsTemplateValue.Tables[0].Rows.Count > 0))
        {
            try
            {
                DataRow row = dsTemplateValue.Tables[0].Rows[0];
                return row[strField].ToString();
            }
            catch
            {
                return "";
            }
        }
        else
        {
            string strValue = "";
            switch (strField)
            {
                case "sys_request_id":
                    // For example, if apprequestterm is "Request", this yields "(New Request)".
                    strValue = "(New " + Application["apprequestterm"] + ")";
                    break;
                case "sys_ownedby":
                    // "true" fills in the current session user. "spec" fills in the configured
                    // user, but only if that user exists. Any other setting leaves the value
                    // empty.
                    string tempOwnedBy = SysDA.GetSettingValue("appautopopulateownedby", Application);
                    if (tempOwnedBy == "true")
                    {
                        strValue = Session["User"].ToString();
                    }
                    else if (tempOwnedBy == "spec")
                    {
                        if (SysDA.GetSettingValue("appautopopulateownedbyspec", Application) != "")
                        {
                            if (UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateownedbyspec", Application)))
                            {
                                strValue = SysDA.GetSettingValue("appautopopulateownedbyspec", Application);
                            }
                        }
                    }
                    break;
                case "sys_assignedto":
                    string tempAssignTo = SysDA.GetSettingValue("appautopopulateassignedto", Application);
                    if (tempAssignTo == "true")
                    {
                        strValue = Session["User"].ToString();
                    }
                    else if (tempAssignTo == "spec")
                    {
                        if (SysDA.GetSettingValue("appautopopulateassignedtospec", Application) != "")
                        {
                            if (UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateassignedtospec", Application)))
                            {
                                strValue = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
                            }
                        }
                    }
                    break;
                case "sys_assignedtoanalgroup":
                    // The group reuses the assigned-to setting and takes the default group of
                    // either the current user or the configured user. In the "spec" case, no
                    // existence check is made.
                    string tempAssignToGrp = SysDA.GetSettingValue("appautopopulateassignedto", Application);
                    if (tempAssignToGrp == "true")
                    {
                        strValue = UserDA.GetUserDefGrp(Session["User"].ToString());
                    }
                    else if (tempAssignToGrp == "spec")
                    {
                        if (SysDA.GetSettingValue("appautopopulateassignedtospec", Application) != "")
                        {
                            strValue = UserDA.GetUserDefGrp(SysDA.GetSettingValue("appautopopulateassignedtospec", Application));
                        }
                    }
                    break;
                case "sys_requestdate":
                    // Uses the server's local time, formatted by the current culture.
                    strValue = DateTime.Now.ToString();
                    break;
                case "sys_requestpriority":
                    strValue = SysDA.GetSettingValue("appdefaultpriority", Application);
                    break;
                case "sys_requestparent_id":
                    // Stays empty unless ViewState already holds a parent id.
                    if (ViewState["sys_requestparent_id"] != null)
                    {
                        strValue = ViewState["sys_requestparent_id"].ToString();
                    }
                    break;
                default:
                    strValue = "";
                    break;
            }
            return strValue;
        }
    }

}
