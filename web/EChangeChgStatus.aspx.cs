using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.Web.UI.ListControls;
using NReco.PdfGenerator;

public partial class EChangeChgStatus : System.Web.UI.Page
{
    public String strBackImg = "";
    public String strNewPK = "";

    public bool bAllowChange = true;

    public XmlDocument xmlForm;
    public DataSet dsChangeValue;
    public DataSet dsUser;
    public Hashtable htOpenStatus;
    public Hashtable htReqOpenStatus;
    public Hashtable htStatus;
    public string strClientIDs;
    public string strEuserChgSt;

    #region Web Form Designer generated code

    private void Page_Init()
    {
    }
    #endregion

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The login check runs before anything else, on first loads and postbacks alike.
        LayUtil.CheckLoginEUser(Session, Response);

        if (!IsPostBack)
        {
            // Unless the "apprpclevel" setting is exactly "true", the response is ended on first
            // load and the page renders nothing.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }

            SaveQueryStr();
            // The message dialog starts hidden; ShowMsg makes it visible only when a check fails.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            lbTTL.Text = "Change Change Status";

            string strStatus = GetChangeValue("sys_change_status");

            DropDownItem item;

            DataSet dsStatus = LibChgStatusDA.GetChgStatusList("");
            if (dsStatus != null && dsStatus.Tables.Count > 0)
            {
                foreach (DataRow row in dsStatus.Tables[0].Rows)
                {
                    // The change's current status is left out of the list, so whatever is selected
                    // always differs from the stored status unless the list is empty.
                    if (row["sys_change_status_id"].ToString() != strStatus)
                    {
                        item = new DropDownItem(row["sys_change_status"].ToString(), row["sys_change_status_id"].ToString());
                        ddStatus.Items.Add(item);
                    }
                }
            }

            // The first remaining status is preselected.
            ddStatus.SelectedItemIndex = 0;

            LayUtil.SetFont(form1, Application);
        }

        // MyInit runs on every request, postbacks included, so the click handler always has
        // htStatus, dsUser and the cached change row.
        MyInit();
    }

    private void SaveQueryStr()
    {
        // The change id is kept in ViewState, and every later lookup and redirect reads it from
        // there.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
    }

    private void MyInit()
    {
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());

        // The return value is discarded; the call only fills the dsChangeValue cache with the
        // change row as it stood before any update in this request.
        GetChangeValue("sys_change_status");
        htStatus = new Hashtable();
        DataSet dsStatus = LibChgStatusDA.GetChgStatusList("");
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow row in dsStatus.Tables[0].Rows)
            {
                // Maps status id to display name for the audit text; Hashtable.Add throws if the
                // list holds the same id twice.
                htStatus.Add(row["sys_change_status_id"].ToString(), row["sys_change_status"].ToString());
            }
        }
    }


    /// <summary>
    /// Shows the message in the centered dialog and leaves the page in place, so the user can
    /// correct the input and save again.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Center;
    }

    public string GetUserVal(string strField)
    {
        // Returns an empty string when there is no user row or the field is missing, because the
        // catch swallows the lookup error.
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            return "";
        }

        try
        {
            return dsUser.Tables[0].Rows[0][strField].ToString();
        }
        catch
        {
        }

        return "";
    }

    public string GetChangeValue(string strField)
    {
        // The full change record is loaded once per page instance and reused by every later call.
        if (dsChangeValue == null)
        {
            dsChangeValue = ChangeDA.GetChangeFullInfoById(ViewState["sys_change_id"].ToString());
        }

        if (dsChangeValue == null || dsChangeValue.Tables.Count <= 0 || dsChangeValue.Tables[0].Rows.Count <= 0)
        {
            return "";
        }

        try
        {
            DataRow dr = dsChangeValue.Tables[0].Rows[0];
            return dr[strField].ToString();
        }
        catch
        {
        }

        return "";
    }

    protected void imgSaveStatus_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strtkid = ViewState["sys_change_id"].ToString();

        string strNewStatus = ddStatus.SelectedValue;
        string strOldStatus = GetChangeValue("sys_change_status");

        // Saving with no real change or an empty selection just returns to the info page, with no
        // update and no audit entry.
        if (strNewStatus == strOldStatus || strNewStatus == "")
        {
            NavigateBack();
            return;
        }

        // The close checks and the completion time apply only when moving from an open status to a
        // non-open one; reopening or moving between two closed statuses skips them.
        if (!IsStatusOpen(strNewStatus) && IsStatusOpen(strOldStatus))
        {
            //completetime
            DataSet ds = ChangeDA.GetChangeById(strtkid);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find this Change");
                return;
            }

            // 处理当前用户的Change Form
            string strFormXML = "";
            if (FormDesignerDA.ExistUserChangeForm(Session["User"].ToString()))
            {
                DataSet dsForm = FormDesignerDA.GetUserChangeForm(Session["User"].ToString());
                // A form stored for the current user takes precedence over the shared "change"
                // form.
                strFormXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
            }
            else
            {
                strFormXML = FormDesignerDA.LoadFormXMLFromDB("change");
            }
            // 处理结束xmlForm

            xmlForm = new XmlDocument();
            if (strFormXML != "")
            {
                xmlForm.LoadXml(strFormXML);
                foreach (XmlElement row in xmlForm.DocumentElement.ChildNodes)
                {
                    // Each child element's text names a column of the change row. The first field
                    // flagged closereq whose value is empty stops the save with a message, and
                    // nothing is written.
                    if (row.GetAttribute("closereq") == "true" && ds.Tables[0].Rows[0][row.InnerText].ToString() == "")
                    {
                        ShowMsg("You must enter a value in the \"" + row.GetAttribute("caption") + "\" field before you close this Change.");
                        return;
                    }
                }
            }

            // The completion time is written only after every required field has passed.
            ChangeDA.SetCompleteTime(strtkid, DateTime.Now);
        }
        ChangeDA.UpdChangeStatus(strtkid, strNewStatus);

        // audit
        string strNewInfo = "";
        if (htStatus[strNewStatus] != null)
        {
            // The audit text pairs id and name, e.g. id 3 named Closed gives "3 - Closed". An
            // unknown new id leaves this empty.
            strNewInfo = strNewStatus + " - " + htStatus[strNewStatus].ToString();
        }

        // This still returns the old status, because dsChangeValue was cached before
        // UpdChangeStatus ran. An unknown old id is logged as the bare id.
        string strOldInfo = GetChangeValue("sys_change_status");
        if (htStatus[strOldInfo] != null)
        {
            strOldInfo = strOldInfo + " - " + htStatus[strOldInfo].ToString();
        }
        ChangeDA.InsChangeAudit(strtkid, DateTime.Now, Session["User"].ToString(), "Status Changed", "sys_change_status", strOldInfo, strNewInfo);

        //发送Email给提交者
        // Requested For

        if (SysDA.GetSettingValue("appemailchangestatusflag", Application) == "true")
        {
            // Only the requested-by user is notified, and only if that user record has a non-empty
            // email.
            string strFor = GetChangeValue("sys_requestedby");

            //Requested For 邮寄地址
            if (strFor != "")
            {
                DataSet dsForUser = UserDA.GetUserInfo(strFor);
                if (dsForUser != null && dsForUser.Tables.Count > 0 && dsForUser.Tables[0].Rows.Count > 0)
                {
                    string strEmail = dsForUser.Tables[0].Rows[0]["sys_email"].ToString();

                    if (strEmail != "")
                    {
                        LayUtil.SendOutEmail(Application, "change_status_requestedby",
                                            strEmail, strFor, "", "change", strtkid, "", ChangeDA.GetChgMailCmd(strtkid));
                    }
                }
            }
        }

        NavigateBack();
    }

    /// <summary>
    /// Returns to the change info page for the same id; Response.Redirect ends the current request.
    /// </summary>
    private void NavigateBack()
    {
        if (Session["EUserChgStatus"] == (object)strEuserChgSt)
        {
            Response.Redirect("EChangeInfo.aspx?sys_change_id=" + ViewState["sys_change_id"]);
        }
        else
        {
            Response.Redirect("EChangeInfo.aspx?sys_change_id=" + ViewState["sys_change_id"]);
        }
    }

    /// <summary>
    /// The set of open status ids is built lazily on the first call and reused, so the two calls in
    /// one click query GetOpenStatus once. A status counts as open only if its id appears in that
    /// set.
    /// </summary>
    private bool IsStatusOpen(string strStatus)
    {
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();

            DataSet dsOpenStatus = ChangeDA.GetOpenStatus();
            if (dsOpenStatus != null && dsOpenStatus.Tables.Count > 0)
            {
                foreach (DataRow row in dsOpenStatus.Tables[0].Rows)
                {
                    htOpenStatus[row["sys_change_status_id"].ToString()] = "true";
                }
            }
        }

        if (htOpenStatus != null && htOpenStatus[strStatus] != null)
        {
            return true;
        }

        return false;
    }

}
