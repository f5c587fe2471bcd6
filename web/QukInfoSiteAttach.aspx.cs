/*
 * Lists the file attachments stored for one site in a grid, with each row linking to a download
 * page, and deletes a chosen attachment. The site id comes from the query string on first load and
 * is kept in ViewState for postbacks. Every load rebuilds the grid through UpdateList, which adds
 * template columns, normalizes the site id and binds the data. A delete postback removes the file
 * named in a hidden text box and then rebinds.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.Web.Profile;
using System.Net.Mail;
using Infragistics.WebUI.WebSchedule;
using ASP;
using ADODB;
using Independentsoft.Webdav.Exchange;


public partial class QukInfoSiteAttach : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
  {
        if (Session["SiteDocAttach"] == (object)"SiteDocument") {
            LayUtil.CheckLoginEUser(Session, Response);
        } else {
            LayUtil.CheckLoginUser(Session, Response);
        }
        lbTTL.Text = "Site Attachments";

        if (!IsPostBack)
    {
            
            // Stored only on the first request so that later postbacks, such as a delete, still
            // know the site after the query string is gone.
            ViewState["sys_sited"] = LayUtil.GetQueryString(Request, "sys_sited");     
        }
    
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        // Runs on postbacks too, so the grid is rebuilt and rebound after every round trip.
        UpdateList();
  }

    private void UpdateList()
    {
        dgAttach.ClearDataSource();
        AddColumn(dgAttach, "AttachDate");
        AddColumn(dgAttach, "FileName");

        // When the first slash is the last character, only that slash is dropped ("ABC/" gives
        // "ABC"). Otherwise everything after the first slash is kept ("north/ABC" gives "ABC").
        // The result is written back to ViewState.
        string strsited = ((string)(ViewState["sys_sited"])).ToString();
        if (((string)(ViewState["sys_sited"])).ToString().Contains("/")) {
            int pos = ((string)(ViewState["sys_sited"])).ToString().IndexOf("/");
            if (pos != -1) {
                if (pos == ((string)(ViewState["sys_sited"])).ToString().Length - 1) {
                    strsited = ((string)(ViewState["sys_sited"])).ToString().Substring(0, ((string)(ViewState["sys_sited"])).ToString().Length - 1);
                    ViewState["sys_sited"] = strsited;
                } else {
                    strsited = ((string)(ViewState["sys_sited"])).ToString().Substring(pos + 1);
                    ViewState["sys_sited"] = strsited;
                }
            }
        }

        dgAttach.DataSource = RequestDA.GetSiteAttachment(((string)(ViewState["sys_sited"])).ToString());
        dgAttach.DataBind();
    }

    void AddColumn(WebDataGrid dgResult, String strField)
    {
        // A missing column is created first. Its ItemTemplate is then always replaced, so each
        // cell gets the site id held at that moment.
        var col = (TemplateDataField)dgResult.Columns[strField];
        if (col == null)
        {
            var templateField = new TemplateDataField();
            templateField.Key = strField;
            dgResult.Columns.Add(templateField);
        }
        col = (TemplateDataField)dgResult.Columns[strField];
        col.ItemTemplate = new RequestCell(strField, ((string)(ViewState["sys_sited"])).ToString(), this);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Wired in OnInit so the handler is attached before UpdateList binds rows during
        // Page_Load.
        this.dgAttach.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }


    class RequestCell : ITemplate
    {
        private string strField;
        private string strSite;
        private QukInfoSiteAttach ParentPage;

        public RequestCell(String field, string Site, QukInfoSiteAttach page)
        {
            strField = field;            
            strSite = Site;
            ParentPage = page; 
        }

        /// <summary>
        /// Each cell becomes a link to GetSiteAttachment.aspx carrying the URL-encoded file name
        /// and the site id. The link text is this column's field, so it shows either the date or
        /// the name.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            var item =
                      ((DataRowView)((TemplateContainer)container).DataItem);
            string strFileName = item["FileName"].ToString();
            HyperLink link = new HyperLink();

            link.NavigateUrl = "~/" + "GetSiteAttachment.aspx" + "?" + "fn=" + ParentPage.Server.UrlEncode(strFileName) + "&sys_siteid=" + strSite;
            link.Text = item[strField].ToString();

            string strExt = LayUtil.GetFileExt(strFileName).ToLower();
            if (strExt == "txt" || strExt == "doc" || strExt == "xls" || strExt == "pdf" || strExt == "htm" || strExt == "bmp" || strExt == "jpg" || strExt == "jpeg" || strExt == "gif" || strExt == "mht")
            {
            }
            container.Controls.Add(link);
           
        }
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strFile = textNameH.Text;
        // Only a bare file name is accepted. For example, "..\x.doc" is skipped because
        // Path.GetFileName returns "x.doc", which differs from the input.
        if (!string.IsNullOrEmpty(strFile) && strFile == Path.GetFileName(strFile) && strFile != "." && strFile != "..")
        {
            RequestDA.DelSiteAttachFile(((string)ViewState["sys_sited"]).ToString(), strFile);
        }


        // The dialog is hidden and the list rebound whether or not a file was deleted.
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected global_asax ApplicationInstance
    {
        get
        {
            return (global_asax)Context.ApplicationInstance;
        }
    }

}
