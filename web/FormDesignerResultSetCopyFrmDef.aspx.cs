/*
 * Copies default form definitions to chosen users. A grid lists every user with one checkbox
 * column per form type, and saving pushes each type's default form to the users ticked in that
 * column. InitGrid rebuilds and rebinds the grid on every request, so the template checkboxes and
 * their data items exist when imgSave_Click runs. On save, GetAllChekedCheckBox records every box
 * into a Hashtable per form type kept in ViewState, and ProcessCopy then reads those tables to
 * write the default form for each selected user.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;

public partial class FormDesignerResultSetCopyFrmDef : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // Runs once; the first grid column's header takes the application's term for a user.
            dgUser.Columns[0].Header.Text = Application["appuserterm"].ToString();

        }
        InitGrid();
    }

    /// <summary>
    /// Columns are added before DataBind so the bound rows get the checkbox templates, and fonts
    /// are applied after binding.
    /// </summary>
    public void InitGrid()
    {                
        CreateUserColumns();
        dgUser.DataSource = UserDA.GetUsers();
        dgUser.DataBind();
        LayUtil.SetFont(form1, Application);
        HideGridColumn();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dgUser.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dgUser_InitializeRow);
    }
    private void HideGridColumn()
    {
    }
    /// <summary>
    /// Reapplies the form fonts as each row is initialised.
    /// </summary>
    void dgUser_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Column keys are the display terms themselves, and both templates' SetValues map each term
    /// back to its ViewState key, so a change to a term here needs the same change there. The
    /// Problem and Change columns appear only when the apprpclevel setting is "true".
    /// </summary>
    private void CreateUserColumns()
    {
        AddColumn(Application["apprequestterm"].ToString());
        AddColumn(Application["appactionterm"].ToString());
        AddColumn(Application["appsurveyterm"].ToString());
        AddColumn("Select " + Application["appenduserterm"].ToString());

        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            AddColumn("Problem");
            AddColumn("Change");
        }        
    }

    /// <summary>
    /// Looks the column up by key first, so calling this on every request refreshes the templates
    /// of an existing column instead of adding a duplicate.
    /// </summary>
    private void AddColumn(string strList)
    {
        TemplateDataField tField = (TemplateDataField)this.dgUser.Columns.FromKey(strList);
        if (tField == null)
        {
            tField = new TemplateDataField(true);
            tField.Key = strList;            
        }
        tField.CssClass = "Col_Left1";
        tField.Header.CssClass = "Col_Left1";
        tField.HeaderTemplate = new CheckHeaderTemplate(strList, this);
        tField.ItemTemplate = new CheckTemplate(strList, this);
        if (this.dgUser.Columns.FromKey(strList) == null)
            this.dgUser.Columns.Add(tField);     
    }

    /// <summary>
    /// Checkbox IDs are the user name plus the column key, matching CheckTemplate.InstantiateIn;
    /// each box's checked state is recorded here.
    /// </summary>
    private void GetAllChekedCheckBox()
    {
        // Depends on the rows having been bound in this request, because DataItem supplies the
        // user name used to rebuild each checkbox ID.
        foreach (GridRecord gr in dgUser.Rows)
        {
            String username = (((DataRowView)gr.DataItem)["sys_username"]).ToString();
            foreach (GridRecordItem gItem in gr.Items)
            {
                // Cells without a checkbox of that ID give null and are skipped.
                CheckBox chkbox = gItem.FindControl(username + ((ControlDataField)dgUser.Columns[gItem.Index]).Key) as CheckBox;
                if (chkbox != null)
                {
                    (new CheckTemplate(((ControlDataField)dgUser.Columns[gItem.Index]).Key, this)).SetValues(chkbox);
                }
            }
        }
    }

    /// <summary>
    /// All boxes are recorded before any copying, and then the six types are processed in turn. A
    /// type whose column is not shown has no table in ViewState and copies nothing. The message is
    /// set however many users were updated.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        GetAllChekedCheckBox();
        ProcessCopy("hrReq", "defaultrequest", "request");
        ProcessCopy("hrTask", "defaultaction", "action");
        ProcessCopy("hrSurvey", "defaultsurvey", "survey");
        ProcessCopy("hrSelEUser", "defaultselectenduser", "selectenduser");
        ProcessCopy("hrProblem", "defaultproblem", "problem");
        ProcessCopy("hrChange", "defaultchange", "change");
        lbMsg.Text = "Updated.";
    }

    /// <summary>
    /// strType is the ViewState key, strXmlId the profile form to load, and strUserXmlId the
    /// per-user form id it is saved under. A missing or empty table copies nothing. The default
    /// form is loaded once and reused for each user. An "(All)" entry equal to "true" sends it to
    /// every user with a non-empty name; otherwise only users whose entry is "true" receive it. For
    /// example, a table holding only user1 = "true" makes the hrReq call save the default request
    /// form for user1 alone.
    /// </summary>
    private void ProcessCopy(string strType, string strXmlId, string strUserXmlId)
    {
        if (ViewState[strType] == null)
        {

        }
        else
        {
            Hashtable ht = (Hashtable)ViewState[strType];
            if (ht.Count > 0)
            {
                String frmxml = FormDesignerDA.LoadRessetFormFromProfile(strXmlId);
                if (ht["(All)"] != null && ht["(All)"].ToString() == "true")
                {
                    DataSet ds = UserDA.GetUsers();
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            String rep = dr["sys_username"].ToString();
                            if (rep != "")
                            {
                                FormDesignerDA.SaveUserRessetForm(strUserXmlId, rep, frmxml);
                            }
                        }
                    }
                }
                else
                {
                    DataSet ds = UserDA.GetUsers();
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            String rep = dr["sys_username"].ToString();
                            if (rep != "")
                            {
                                if (ht[rep] != null && ht[rep].ToString() == "true")
                                {
                                    FormDesignerDA.SaveUserRessetForm(strUserXmlId, rep, frmxml);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds one checkbox per user for a form-type column and records its state into that type's
    /// ViewState table.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        private FormDesignerResultSetCopyFrmDef ParentPage;
        private string strType = "";
        public CheckTemplate(string type, FormDesignerResultSetCopyFrmDef page)
        {
            strType = type;
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            // The ID joins user name and column key, as GetAllChekedCheckBox expects. The User
            // attribute keeps the name for SetValues, while Coltag and the onclick argument use
            // the key with spaces removed for the client script.
            String userName = (((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"]).ToString();
            CheckBox chkbox = new CheckBox();
            chkbox.Checked = false;
            chkbox.ID = userName + strType;
            chkbox.Attributes.Add("User", userName);
            chkbox.Attributes.Add("Coltag", strType.Replace(" ",""));
            chkbox.Attributes.Add("onclick", "checkItem_All(this,'" + strType.Replace(" ", "") + "')");        
            container.Controls.Add(chkbox);
        }


        /// <summary>
        /// Passes only unchecked senders on to SetValues.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox && !(sender as CheckBox).Checked)
                SetValues(sender as CheckBox);      
        }

        /// <summary>
        /// Maps the column key back to its ViewState key by comparing it with the same terms used
        /// in CreateUserColumns, and a key that matches none falls back to hrReq. A checked box
        /// adds the user with "true", an unchecked one removes the user, and the table is stored
        /// back so it survives to the next postback. For example, key "Problem" with user1 checked
        /// sets ViewState["hrProblem"]["user1"] to "true".
        /// </summary>
        public void SetValues(CheckBox chkbox)
        {
            if (chkbox == null) 
                return;
            String userName = chkbox.Attributes["User"].ToString();
            String vwData = "hrReq";
            if (strType == ParentPage.Application["apprequestterm"].ToString())
            {
                vwData = "hrReq";
            }
            else if (strType == ParentPage.Application["appactionterm"].ToString())
            {
                vwData = "hrTask";
            }
            else if (strType == ParentPage.Application["appsurveyterm"].ToString())
            {
                vwData = "hrSurvey";
            }
            else if (strType == "Select " + ParentPage.Application["appenduserterm"].ToString())
            {
                vwData = "hrSelEUser";
            }
            else if (strType == "Problem")
            {
                vwData = "hrProblem";
            }
            else if (strType == "Change")
            {
                vwData = "hrChange";
            }
            Hashtable hr = null;
            if (ParentPage.ViewState[vwData] == null)
            {
                hr = new Hashtable();
            }
            else
            {
                hr = (Hashtable)ParentPage.ViewState[vwData];
            }
            if (chkbox.Checked && !hr.Contains(userName))
            {
                hr[userName] = "true";
            }
            else
            {
                if (!chkbox.Checked && hr.Contains(userName))
                {
                    hr.Remove(userName);
                } 
            }
            ParentPage.ViewState[vwData] = hr;           
        }    
    }

    /// <summary>
    /// Builds the header checkbox of a form-type column, whose click calls the client checkAll
    /// function with the key stripped of spaces.
    /// </summary>
    private class CheckHeaderTemplate : ITemplate
    {
        private FormDesignerResultSetCopyFrmDef ParentPage;
        private string strType = "";
        public CheckHeaderTemplate(string type, FormDesignerResultSetCopyFrmDef page)
        {
            strType = type;
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            CheckBox chkbox = new CheckBox();

            chkbox.Checked = false;
            // ID and Coltag drop spaces from the key, so "Select X" gives the ID chkAllSelectX.
            chkbox.ID = "chkAll" + strType.Replace(" ", "");
            chkbox.Text = strType + " List View";
            chkbox.Attributes.Add("Coltag", "ChkAll" + strType.Replace(" ", ""));
            chkbox.Attributes.Add("onclick", "checkAll(this,'" + strType.Replace(" ", "") + "')");    
            chkbox.Style.Add("color", "#27415C");
            container.Controls.Add(chkbox);
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox && !(sender as CheckBox).Checked)
                SetValues(sender as CheckBox);
        }

        /// <summary>
        /// Uses the same term mapping and add-or-remove rule as CheckTemplate.SetValues, keyed by
        /// the checkbox's User attribute.
        /// </summary>
        public void SetValues(CheckBox chkbox)
        {
            if (chkbox == null)
                return;
            String userName = chkbox.Attributes["User"].ToString();
            String vwData = "hrReq";
            if (strType == ParentPage.Application["apprequestterm"].ToString())
            {
                vwData = "hrReq";
            }
            else if (strType == ParentPage.Application["appactionterm"].ToString())
            {
                vwData = "hrTask";
            }
            else if (strType == ParentPage.Application["appsurveyterm"].ToString())
            {
                vwData = "hrSurvey";
            }
            else if (strType == "Select " + ParentPage.Application["appenduserterm"].ToString())
            {
                vwData = "hrSelEUser";
            }
            else if (strType == "Problem")
            {
                vwData = "hrProblem";
            }
            else if (strType == "Change")
            {
                vwData = "hrChange";
            }
            Hashtable hr = null;
            if (ParentPage.ViewState[vwData] == null)
            {
                hr = new Hashtable();
            }
            else
            {
                hr = (Hashtable)ParentPage.ViewState[vwData];
            }
            if (chkbox.Checked && !hr.Contains(userName))
            {
                hr[userName] = "true";
            }
            else
            {
                if (!chkbox.Checked && hr.Contains(userName))
                {
                    hr.Remove(userName);
                }
            }
            ParentPage.ViewState[vwData] = hr;
        }    
    }
}
