/*
 * Lists the attachments of one change record in a grid and lets the user upload new files or
 * delete existing ones. On the first request Page_Load checks the login, checks the "apprpclevel"
 * setting and validates the change id through InitCtrl. On every request it rebuilds the grid
 * through UpdateList. The id is kept in ViewState["sys_change_id"], and the upload, delete and
 * cell-rendering code all read it from there. For that reason InitCtrl must run before the first
 * UpdateList. Each grid cell is drawn by the nested RequestCell template as a link to
 * GetAttachment.aspx.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Resources;
    using System.Security.Permissions;
    using System.Text.RegularExpressions;
    using System.Web.Caching;
    using System.Web.Compilation;
    using System.Web.Profile;
    using System.Web.Hosting;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.SessionState;
    using System.Data;
    using Infragistics.Web.UI.GridControls;
    using Infragistics.Web.UI.LayoutControls;
    
    
    public class ChangeAttach : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.UI.ScriptManager ScriptManager1;
        
        protected System.Web.UI.WebControls.Label lbTTL;
        
        protected Infragistics.Web.UI.GridControls.WebDataGrid dgAttach;
        
        protected System.Web.UI.WebControls.Label lbDelMSG;
        
        protected System.Web.UI.WebControls.ImageButton btnDel;
        
        protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
        
        protected System.Web.UI.WebControls.Label Label1;
        
        protected System.Web.UI.WebControls.FileUpload fuMain;
        
        protected System.Web.UI.WebControls.Label lbMSG;
        
        protected System.Web.UI.WebControls.ImageButton btnUpload;
        
        protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
        
        protected System.Web.UI.WebControls.TextBox textNameH;
        
        protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
        
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// The session flag picks between the end-user and the regular login check. The setting is
        /// read only on the first request, and any value other than "true" ends the response with
        /// no page output.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            if ((Session["AddChg"] == "AddChgByEuser")) {
                LayUtil.CheckLoginEUser(base.Session, base.Response);
            }
            else {
                LayUtil.CheckLogin(base.Session, base.Response);
            }
            if ((this.IsPostBack != true)) {
                if ((SysDA.GetSettingValue("apprpclevel", base.Application) != "true")) {
                    base.Response.End();
                    return;
                }
                this.InitCtrl();
            }
            // This runs on postbacks too, so the grid and its template columns are rebuilt before
            // any click handler runs.
            this.UpdateList();
        }
        
        /// <summary>
        /// The id from the query string is stored in ViewState, so postbacks keep it without
        /// reading the URL again. A non-numeric id ends the response.
        /// </summary>
        private void InitCtrl() {
            this.ViewState["sys_change_id"] = LayUtil.GetQueryString(base.Request, "sys_change_id");
            if ((LayUtil.IsNumeric(this.ViewState["sys_change_id"].ToString()) != true)) {
                base.Response.End();
            }
            // Both dialogs start hidden. The upload and delete handlers hide them again after they
            // act.
            this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            LayUtil.SetFont(this.form1, base.Application);
        }
        
        /// <summary>
        /// The grid is cleared first. An empty id returns early and leaves the grid with no data
        /// source.
        /// </summary>
        private void UpdateList() {
            this.dgAttach.ClearDataSource();
            string strChangeID = this.ViewState["sys_change_id"].ToString();
            if ((strChangeID == "")) {
                return;
            }
            this.AddColumn(this.dgAttach, "AttachDate");
            this.AddColumn(this.dgAttach, "FileName");
            System.Data.DataSet ds = ChangeDA.GetChangeAttachment(strChangeID);
            // With local time on, each AttachDate is shifted by the session's UtcTimeset, read as
            // minutes. The values "+0", empty and null leave the offset at 0. For example, "-300"
            // turns 14:00 into 09:00. The result is then formatted as a string with the session's
            // "strculture" value.
            if ((SysDA.GetSettingValue("applocaltime", base.Application) == "true")) {
                if (((ds != null) 
                            && (ds.Tables.Count > 0))) {
                    int offset;
                    System.DateTime tmpDt;
                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows) {
                        offset = 0;
                        if (((System.Convert.ToString(Session["UtcTimeset"]) != "+0") 
                                    && (Session["UtcTimeset"] != "")
                                    && (Session["UtcTimeset"] != null))) {
                            offset = System.Convert.ToInt32(Session["UtcTimeset"]);
                        }
                        tmpDt = System.Convert.ToDateTime(dr["AttachDate"]).AddMinutes(offset);
                        dr["AttachDate"] = tmpDt.ToString(Session["strculture"].ToString());
                    }
                }
            }
            this.dgAttach.DataSource = ds;
            this.dgAttach.DataBind();
        }
        
        /// <summary>
        /// The column is looked up by key and is only created when it is missing, so repeated
        /// UpdateList calls add no duplicates. The ItemTemplate is always replaced with a new
        /// RequestCell that carries the current change id.
        /// </summary>
        private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, string strField) {
            Infragistics.Web.UI.GridControls.TemplateDataField tdfField;
            tdfField = ((Infragistics.Web.UI.GridControls.TemplateDataField)(dgResult.Columns[strField]));
            if ((tdfField == null)) {
                Infragistics.Web.UI.GridControls.TemplateDataField tdfTemp;
                tdfTemp = new Infragistics.Web.UI.GridControls.TemplateDataField();
                tdfTemp.Key = strField;
                dgResult.Columns.Add(tdfTemp);
            }
            tdfField = ((Infragistics.Web.UI.GridControls.TemplateDataField)(dgResult.Columns[strField]));
            tdfField.ItemTemplate = new RequestCell(strField, this.ViewState["sys_change_id"].ToString(), this);
        }
        
        /// <summary>
        /// InitializeRow is wired here, before Page_Load, so it also fires for the DataBind in the
        /// first UpdateList.
        /// </summary>
        protected override void OnInit(System.EventArgs e) {
            base.OnInit(e);
            this.dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        }
        
        /// <summary>
        /// Every row that is created applies the font to the whole form again.
        /// </summary>
        private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e) {
            LayUtil.SetFont(this.form1, base.Application);
        }
        
        protected void btnUpload_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
            string strFN;
            // Every run of characters other than letters, digits, hyphen and dot is removed. For
            // example, "my report (1).pdf" becomes "myreport1.pdf", and the file is saved under
            // that name.
            strFN = System.Text.RegularExpressions.Regex.Replace(this.fuMain.FileName, @"[^0-9a-zA-Z-.]+", "", System.Text.RegularExpressions.RegexOptions.Compiled);
            string strExtension;
            strExtension = LayUtil.GetFileExt(strFN).ToLower();
            // The lower-cased extension is compared with a fixed list of blocked types. A match
            // only sets the message, and nothing is written.
            if ((((((((strExtension == "dll") 
                        || (strExtension == "hta")) 
                        || (strExtension == "exe")) 
                        || (strExtension == "vbs")) 
                        || (strExtension == "asp")) 
                        || (strExtension == "aspx")) 
                        || (strExtension == "js"))
                        || (strExtension == "asa") || (strExtension == "asax") || (strExtension == "ascx") || (strExtension == "ashx") || (strExtension == "asmx") || (strExtension == "axd")
                        || (strExtension == "cer") || (strExtension == "config") || (strExtension == "cshtml") || (strExtension == "vbhtml") || (strExtension == "svc") || (strExtension == "soap")
                        || (strExtension == "rem") || (strExtension == "xamlx") || (strExtension == "shtml") || (strExtension == "shtm") || (strExtension == "stm")
                        || (strExtension == "cdx") || (strExtension == "master")) {
                this.lbMSG.Text = "You are not permitted to upload illegal file types.";
                return;
            }
            // Any exception from building the path or saving the file is caught and shown as a
            // generic message. On success the info dialog is hidden and the list is reloaded so
            // the new file appears.
            try {
                this.fuMain.SaveAs(ChangeDA.GetChangeFileFullPath(this.ViewState["sys_change_id"].ToString(), strFN));
                this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
                this.UpdateList();
            }
            catch {
                this.lbMSG.Text = "Failed to upload attachment.";
            }
        }
        
        /// <summary>
        /// The file name comes from the hidden text box. The file is deleted only if
        /// IsPlainFileName accepts the name. In every case the dialog is hidden and the list is
        /// reloaded.
        /// </summary>
        protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
            string strFN;
            strFN = this.textNameH.Text;
            if (this.IsPlainFileName(strFN)) {
                ChangeDA.DelChangeFile(this.ViewState["sys_change_id"].ToString(), strFN);
            }
            this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.UpdateList();
        }
        
        /// <summary>
        /// A name is accepted only if it is a single bare file name. Null, empty, "." and ".." are
        /// rejected, as are names that contain any character Path.GetInvalidFileNameChars reports.
        /// Any value that GetFileName would shorten is also rejected; for example, "a/b.txt" gives
        /// "b.txt" and so fails the check.
        /// </summary>
        private bool IsPlainFileName(string strFN) {
            if (string.IsNullOrEmpty(strFN) || (strFN == ".") || (strFN == "..")) {
                return false;
            }
            if (strFN.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0) {
                return false;
            }
            return (System.IO.Path.GetFileName(strFN) == strFN);
        }
        
        /// <summary>
        /// These two members return typed views of the current context's profile and application
        /// instance, and hide the base members of the same name.
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Grid template shared by both columns. It renders each cell as a link whose text comes
        /// from its own field, while the link target always uses the row's FileName.
        /// </summary>
        private class RequestCell : System.Web.UI.ITemplate {
            
            private string strField;
            
            private string strChangeId;
            
            private ChangeAttach ParentPage;
            
            public RequestCell(string field, string id, ChangeAttach page) {
                this.strField = field;
                this.strChangeId = id;
                this.ParentPage = page;
            }
            
            /// <summary>
            /// The container is cast to the grid's template container, and its DataItem to a
            /// DataRowView. The cast fails if the grid is bound to anything else.
            /// </summary>
            public void InstantiateIn(System.Web.UI.Control container) {
                string strFileName;
                strFileName = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["FileName"].ToString();
                System.Web.UI.WebControls.HyperLink hlTemp;
                hlTemp = new System.Web.UI.WebControls.HyperLink();
                // The file name is URL-encoded, so "a b.txt" becomes "a+b.txt". The change id is
                // appended as it is.
                hlTemp.NavigateUrl = ("~/GetAttachment.aspx?fn=" 
                            + (this.ParentPage.Server.UrlEncode(strFileName) + ("&sys_change_id=" + this.strChangeId)));
                hlTemp.Text = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[this.strField].ToString();
                string strFileType;
                strFileType = LayUtil.GetFileExt(strFileName).ToLower();
                // Only the listed types get a new-window target. All other types open in the
                // current window.
                if (((((((((((strFileType == "txt") 
                            || (strFileType == "doc")) 
                            || (strFileType == "xls")) 
                            || (strFileType == "pdf")) 
                            || (strFileType == "htm")) 
                            || (strFileType == "bmp")) 
                            || (strFileType == "jpg")) 
                            || (strFileType == "jpeg")) 
                            || (strFileType == "gif")) 
                            || (strFileType == "mht"))) {
                    hlTemp.Target = "_blank";
                }
                container.Controls.Add(hlTemp);
            }
        }
    }
}
