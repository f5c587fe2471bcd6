/*
 * Lets an administrator copy the three form layouts of one request class to other request classes.
 * The drop-down lists every class, and the grid shows one row per class returned by
 * GetUsersWithoutMe for the selected class. Each row has three auto-postback checkboxes, one per
 * form column. A tick records the row's class ID in a Hashtable kept in view state, with one
 * Hashtable per column. On save, ProcessCopy loads the selected class's XML for each column and
 * writes it to every class ticked in that column.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebNavigator;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Collections;

public partial class FormDesignerCpyReqClassForm : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
		LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            
            lbTTL.Text = "Copy " + Application["apprequestterm"] + " Class Forms";
           
            DropDownItem c;

            DataSet dsReq = LibReqClassDA.GetReqClass("");
            if (dsReq != null && dsReq.Tables.Count > 0 && dsReq.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow r in dsReq.Tables[0].Rows)
                {
                    // Text and value are both the class ID, so SelectedItem.Value is the ID passed
                    // to the data-access calls.
                    c = new DropDownItem(r["sys_requestclass_id"].ToString(), r["sys_requestclass_id"].ToString());
                    ddReqClass.Items.Add(c);
                }
                // Selects the first class so that SelectedItem is not null when UpdateList runs.
                // If no classes exist, nothing is selected and UpdateList binds no rows.
                ddReqClass.SelectedItemIndex = 0;
            }

        }
        // Runs on every request, postbacks included, so the template columns and their checkboxes
        // are rebuilt before ASP.NET raises CheckedChanged for them; otherwise the ticks would not
        // be recorded.
        UpdateList();
    }

    public void UpdateList()
    {

        // Columns must exist with their templates before DataBind, because binding calls
        // CheckTemplate.InstantiateIn for each row.
        CreateColumns();
        if (ddReqClass.SelectedItem == null)
        {
            LayUtil.SetFont(form1, Application);
            return;
        }
        dgUser.DataSource = LibReqClassDA.GetUsersWithoutMe(ddReqClass.SelectedItem.Value);
        dgUser.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler is in place before Page_Load binds the grid; it
        // reapplies the font as each row is initialised.
        this.dgUser.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void CreateColumns()
    {

        // The keys "userreq", "enduserreq" and "userspawnreq" are the strType values that
        // CheckTemplate maps to the view-state keys htUserReq, htEUserReq and htSpawnReq.
        AddColumn(Application["appuserterm"].ToString() + " " + Application["apprequestterm"].ToString() + " Form", "userreq");
        AddColumn(Application["appenduserterm"].ToString() + " " + Application["apprequestterm"].ToString() + " Form", "enduserreq");
        AddColumn(Application["appuserterm"].ToString() + " Spawn " + Application["apprequestterm"].ToString() + " Form", "userspawnreq");
  
  
    }

    private void AddColumn(string strText, string strType)
    {
        // The column is looked up by key, so calling this on each request adds it only once, but a
        // new template is assigned every time.
        TemplateDataField tf = (TemplateDataField)dgUser.Columns[strType];
        if (tf == null)
        {
            TemplateDataField tField = new TemplateDataField();
            tField.Key = strType;
            tField.Header.Text = strText;
            dgUser.Columns.Add(tField);
        }

        tf = (TemplateDataField)dgUser.Columns[strType];
        tf.ItemTemplate = new CheckTemplate(strType, this);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Each call pairs a view-state Hashtable with the XML field it copies. The message is set
        // even when nothing was ticked.
        ProcessCopy("htUserReq", "sys_requestclass_xmluserform");
        ProcessCopy("htEUserReq", "sys_requestclass_xmlenduserform");
        ProcessCopy("htSpawnReq", "sys_requestclass_xmluserformspawn"); 
        
        lbMsg.Text = "Updated.";

    }

    private void ProcessCopy(string strType, string strXmlId)
    {
        

        // Returns early when no box in this column was ever ticked, or when every tick was later
        // removed.
        if (ViewState[strType] == null) return;
        Hashtable ht = (Hashtable)ViewState[strType];

        if (ht.Count <= 0) return;

        // The source class's XML is read once and then written unchanged to each target.
        string strXml = FormDesignerDA.LoadClassFormXML(strXmlId, ddReqClass.SelectedItem.Value);

        // An "(All)" entry set to "true" takes the two-argument save, which receives no class ID,
        // instead of the per-class loop.
        if (ht["(All)"]!=null && ht["(All)"].ToString() == "true")
        {
            FormDesignerDA.SaveClassFormXML(strXmlId, strXml);
        }
        else
        {
            DataSet dsReq = LibReqClassDA.GetReqClass("");
            if (dsReq != null && dsReq.Tables.Count > 0 && dsReq.Tables[0].Rows.Count > 0)
            {
                string strClassId;
                foreach (DataRow r in dsReq.Tables[0].Rows)
                {
                    strClassId = r["sys_requestclass_id"].ToString();
                    // Empty IDs and the source class itself are skipped. For example, with source
                    // "A", classes A, B and C, and ht = {"C":"true"}, only C receives the XML.
                    if (strClassId != "" && strClassId!=ddReqClass.SelectedItem.Value)
                    {
                        if (ht[strClassId] != null && ht[strClassId].ToString() == "true")
                        {
                            FormDesignerDA.SaveClassFormXML(strXmlId, strClassId, strXml);
                        }
                    }
                }
            }

           
        }
        
    }

    private class CheckTemplate : System.Web.UI.ITemplate
    {
        private FormDesignerCpyReqClassForm ParentPage;
        private string strType = "";
        public CheckTemplate(string type, FormDesignerCpyReqClassForm page)
        {
            strType = type;
            ParentPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {

            // The container's DataItem is the DataRowView bound to the current grid row, which
            // supplies the row's class ID.
            string strClassId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestclass_id"].ToString();

            
            CheckBox chkBtn = new CheckBox();
            chkBtn.Checked = false;

            // Combining the class ID and the column type keeps the three boxes in a row distinct:
            // class "B" gives "Buserreq", "Benduserreq" and "Buserspawnreq".
            chkBtn.ID = strClassId + strType;
            chkBtn.AutoPostBack = true;
            chkBtn.Attributes.Add("ReqClass", strClassId);
            chkBtn.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(chkBtn);
        }

      
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
           
            CheckBox chkBtn = (CheckBox)sender;
            string strClassId = chkBtn.Attributes["ReqClass"].ToString();
            
            string strViewState = "htUserReq";

            // Any type other than the three known ones falls back to htUserReq.
            if (strType == "userreq")
            {
              strViewState = "htUserReq";
           
            }
            else if (strType == "enduserreq")
            {
                strViewState = "htEUserReq";
            }
            else if (strType == "userspawnreq")
            {
                strViewState = "htSpawnReq";

            }
            Hashtable ht=null;
            if (ParentPage.ViewState[strViewState] == null)
            {
                ht = new Hashtable();
            }
            else
            {
                ht = (Hashtable)ParentPage.ViewState[strViewState];
            }


            // A tick stores "true" and an untick removes the key, so the Hashtable holds only
            // currently ticked classes. ProcessCopy tests for exactly that value.
            if (chkBtn.Checked)
            {
                ht[strClassId] = "true";
            }
            else
            {

                if (ht.Contains(strClassId))
                {
                    ht.Remove(strClassId);
                }

            }

            // Written back so the change survives to later postbacks and to the save click.
            ParentPage.ViewState[strViewState] = ht;
            
        }
    }

   
    protected void ddReqClass_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // Rebinds the grid so its rows and empty checkboxes match the newly selected source class.
        UpdateList();
    }
}
