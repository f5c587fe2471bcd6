/*
 * Copies the form XML of the request class chosen in the dropdown onto other request classes.
 * Page_Load fills the dropdown with request class ids on the first load, and UpdateList rebinds
 * the grid on every request, adding three checkbox columns built by CheckTemplate. Each checkbox
 * posts back and records or clears its target class in one of three view-state Hashtables, one per
 * form kind. The save button runs ProcessCopy for each kind, which loads the source class XML and
 * writes it to the marked classes. Saving therefore copies only what earlier checkbox postbacks
 * stored.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using System.Data;
using System.Collections;

public partial class FormDesignerCpyReqClassForm : System.Web.UI.Page
{
    /// <summary>
    /// Check if uers has logged in, if not, direct to the login page
    /// Load all request classes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            lbTTL.Text = "Copy " + Application["apprequestterm"] + " Class Forms";
            DropDownItem ddi;
            DataSet ds = LibReqClassDA.GetReqClass("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ddi = new DropDownItem(dr["sys_requestclass_id"].ToString(), dr["sys_requestclass_id"].ToString());
                    this.ddReqClass.Items.Add(ddi);
                }
                // Selecting the first item gives UpdateList a source class on the first load.
                this.ddReqClass.SelectedItemIndex = 0;
            }
        }

        // Runs on postbacks too, so the dynamic columns and checkboxes are rebuilt before ASP.NET
        // raises their CheckedChanged events.
        UpdateList();

    }

    public void UpdateList()
    {
        CreateColumns();
        // The grid source is filtered by the selected source class; each row must expose
        // sys_requestclass_id, which CheckTemplate reads.
        this.dgUser.DataSource = LibReqClassDA.GetUsersWithoutMe(this.ddReqClass.SelectedItem.Value);
        this.DataBind();
        LayUtil.SetFont(this.form1, this.Application);
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Each grid row reapplies the page fonts as it is initialized.
        this.dgUser.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, this.Application);
    }

    /// <summary>
    /// Create check box columns for the class grid: user form, end user form and user spawn form
    /// </summary>
    private void CreateColumns()
    {
        AddColumn(Application["appuserterm"].ToString() + " " + Application["apprequestterm"].ToString() + " Form", "userreq");
        AddColumn(Application["appenduserterm"].ToString() + " " + Application["apprequestterm"].ToString() + " Form", "enduserreq");
        AddColumn(Application["appuserterm"].ToString() + " Spawn " + Application["apprequestterm"].ToString() + " Form", "userspawnreq");
    }

    /// <summary>
    /// Add new column to grid
    /// </summary>
    /// <param name="strText"></param>
    /// <param name="strType"></param>
    private void AddColumn(string strText, string strType)
    {
        // Columns are looked up by key, so repeated UpdateList calls add each column only once.
        TemplateDataField tdf = (TemplateDataField)dgUser.Columns[strType];
        if (tdf == null)
        {
            tdf = new TemplateDataField();
            tdf.Key = strType;
            tdf.Header.Text = strText;
            this.dgUser.Columns.Add(tdf);
        }
        // The item template is set on every call, including when the column already existed.
        tdf = (TemplateDataField)dgUser.Columns[strType];
        if (strType == "userreq")
        {
            tdf.ItemTemplate = new CheckTemplate("userreq", this);
        }
        else if (strType == "enduserreq")
        {
            tdf.ItemTemplate = new CheckTemplate("enduserreq", this);
        }
        else if (strType == "userspawnreq")
        {
            tdf.ItemTemplate = new CheckTemplate("userspawnreq", this);
        }

    }
    class CheckTemplate : ITemplate
    {
        FormDesignerCpyReqClassForm ParentPage;
        private string strType = "";
        public CheckTemplate(string type, FormDesignerCpyReqClassForm page)
        {
            strType = type;
            ParentPage = page;
        }

        #region ITemplate Members

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The row's class id becomes part of the checkbox ID, so class "X" in the enduserreq
            // column gets ID "Xenduserreq", unique per row and column.
            string strClass = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestclass_id"].ToString();
            CheckBox chk = new CheckBox();
            // New checkboxes start unchecked; a changed state reaches the server only through its
            // postback.
            chk.Checked = false;
            chk.ID = strClass + strType;
            chk.AutoPostBack = true;
            // The attribute carries the row's class id into CheckedChanged, which has only the
            // sender.
            chk.Attributes.Add("ReqClass", strClass);
            chk.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(chk);
        }
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            string strReqClass = chk.Attributes["ReqClass"].ToString();

            // Maps the column kind to the view-state key that ProcessCopy later reads.
            string strViewKey = "htUserReq";
            if (strType == "userreq")
            {
                strViewKey = "htUserReq";
            }
            else if (strType == "enduserreq")
            {
                strViewKey = "htEUserReq";
            }
            else if (strType == "userspawnreq")
            {
                strViewKey = "htSpawnReq";
            }
            Hashtable ht = null;

            // The Hashtable lives in the parent page's ViewState, so selections build up across
            // postbacks.
            if (ParentPage.ViewState[strViewKey] == null)
            {
                ht = new Hashtable();
            }
            else
            {
                ht = (Hashtable)ParentPage.ViewState[strViewKey];
            }
            if (chk.Checked)
            {
                // Checking stores "true"; unchecking removes the class, so only checked classes
                // remain.
                ht[strReqClass] = "true";
            }
            else
            {
                if (ht.Contains(strReqClass))
                {
                    ht.Remove(strReqClass);
                }
            }
            // Writing the table back keeps a newly created Hashtable in ViewState.
            ParentPage.ViewState[strViewKey] = ht;

        }

        #endregion
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Each view-state key is paired with the XML field it copies.
        ProcessCopy("htUserReq", "sys_requestclass_xmluserform");
        ProcessCopy("htEUserReq", "sys_requestclass_xmlenduserform");
        ProcessCopy("htSpawnReq", "sys_requestclass_xmluserformspawn");
        this.lbMsg.Text = "Updated.";
    }
    private void ProcessCopy(string strType, string strXmlId)
    {
        // With no stored selections, the source XML is not even loaded.
        if (this.ViewState[strType] == null)
        {
            return;
        }
        Hashtable ht = (Hashtable)this.ViewState[strType];
        if (ht.Count <= 0)
        {
            return;
        }

        string strXml = FormDesignerDA.LoadClassFormXML(strXmlId, this.ddReqClass.SelectedItem.Value);
        // An "(All)" entry takes the two-argument save and returns without visiting individual
        // classes.
        if (ht["(All)"] != null && ht["(All)"].ToString() == "true")
        {
            FormDesignerDA.SaveClassFormXML(strXmlId, strXml);
            return;
        }
        DataSet ds = LibReqClassDA.GetReqClass("");
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strC = dr["sys_requestclass_id"].ToString();
                // Empty ids and the source class itself are skipped, so a class is never copied
                // onto itself.
                if (strC != "" && strC != this.ddReqClass.SelectedItem.Value)
                {
                    if (ht[strC] != null && ht[strC].ToString() == "true")
                    {
                        FormDesignerDA.SaveClassFormXML(strXmlId, strC, strXml);
                    }
                }
            }
        }
    }
    protected void ddReqClass_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // Changing the source class rebuilds the grid for the new selection.
        this.UpdateList();
    }
}
