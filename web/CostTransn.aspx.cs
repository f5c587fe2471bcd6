/*
 * Lets the user edit one cost summary and the labour and item transactions under it. Page_Load
 * checks the login, and on first load InitMyCtrl copies the query-string ids into ViewState and
 * fills the date, drop-downs and entry boxes; on every request UpdateList then rebinds both grids
 * and UpdTotal recomputes the stored total. ViewState carries sys_cost_id, the transaction being
 * edited and the LabourOP/ItemOP modes ("Add" or "Update") across postbacks. UpdLabour2Add and
 * UpdItem2Add compute the entry rows and prefix the currency setting onto the boxes, and
 * StripCurrency removes it before values reach CostDA. InsCost creates the summary row the first
 * time a transaction is added or the summary is saved.
 */
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.EditorControls;
using System.Data;


using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using System; 

public partial class CostTransn : System.Web.UI.Page
{
    /// <summary>
    /// Filled with the user list inside InitMyCtrl; UpdTotal and the edit handlers declare their
    /// own local ds, so only first-load code reads this field.
    /// </summary>
    public DataSet ds;

    /// <summary>
    /// UpdateList runs on every request, postbacks included, so the grids are bound before any
    /// click handler runs; handlers that change data call it again afterwards.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        // Control values and ViewState persist across postbacks, so setup and defaults are applied
        // only once.
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl() 
    {
        // Later code reads these ids only from ViewState; InsCost overwrites sys_cost_id once a
        // new summary is created.
        ViewState["back"] = LayUtil.GetQueryString(Request, "back");
        ViewState["sys_cost_id"] = LayUtil.GetQueryString(Request, "sys_cost_id");
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");


        string strCostId = ViewState["sys_cost_id"].ToString();
        // An empty cost id means a new summary: the date defaults to now and the title says New.
        if (strCostId != "")
        {
            DataSet dsCost = CostDA.GetCostInfoById(strCostId);
            if (dsCost != null && (dsCost.Tables.Count > 0) && (dsCost.Tables[0].Rows.Count > 0))
            {
                textSummary.Text = dsCost.Tables[0].Rows[0]["sys_cost_description"].ToString();
                dpDate.Value = DateTime.Parse(dsCost.Tables[0].Rows[0]["sys_cost_date"].ToString());	   

                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    int timeset = 0;
                    // The offset is applied only when the session value is not "+0", empty or
                    // null; otherwise it stays 0 minutes.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        timeset = Convert.ToInt32(Session["UtcTimeset"]); //UtcTimeset saved as minutes
                    }

                    // Shifts the stored time by the user's offset for display, e.g. a stored 14:00
                    // with UtcTimeset "-300" shows as 09:00; InsCost and imgSave_Click subtract
                    // the same offset before saving.
                    dpDate.Value = Convert.ToString(Convert.ToDateTime(dsCost.Tables[0].Rows[0]["sys_cost_date"].ToString()).AddMinutes(timeset));
                    dpDate.DisplayModeFormat = Session["strculture"].ToString();
                }

            }

            // The id is HTML-encoded because it comes from the query string and is written into
            // the label.
            lbTTL.Text = "Transactions Items for Cost Summary '" + HttpUtility.HtmlEncode(ViewState["sys_cost_id"].ToString()) + "'";
        }
        else
        {
            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                int timeset = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    timeset = Convert.ToInt32(Session["UtcTimeset"]); //UtcTimeset saved as minutes
                }

                // For a new summary the server clock plus the offset is shown, matching what the
                // save path expects to subtract.
                dpDate.Value = DateTime.Now.AddMinutes(timeset);
                dpDate.DisplayModeFormat = Session["strculture"].ToString();
            }
            else
            {
                dpDate.Value = DateTime.Now;
            }

            lbTTL.Text = "Transactions Items for New Cost Summary";
        }

        // A back URL kept in Session["CostBack"] takes precedence over the default request cost
        // list.
        if (Session["CostBack"] != null)
        {
            hlBack.NavigateUrl = Session["CostBack"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "ReqCost.aspx?sys_request_id=" + ViewState["sys_request_id"];
        }



        //Labour
        //username
        DropDownItem item;
        ds = UserDA.GetUsers();

        // This blank entry has value "", so UpdLabour2Add returns at its first check whenever it
        // is selected.
        item = new DropDownItem("", "");
        ddLabourUser.Items.Add(item);

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            item = new DropDownItem(dr["sys_username"].ToString(), dr["sys_username"].ToString());
            ddLabourUser.Items.Add(item);
        }
        // Preselecting the logged-in user makes UpdLabour2Add at the end of setup load that user's
        // hourly rate.
        ddLabourUser.SelectedValue = Session["User"].ToString();
        
       lbUser.Text = Application["appuserterm"].ToString();

       DateTime dt = System.DateTime.Now;
       string strDt = dt.ToShortDateString() + " " + dt.ToShortTimeString();
       // Round-tripping through the short date and time strings drops the seconds, e.g. 10:37:52
       // becomes 10:37 when the culture's short time has no seconds.
       DateTime dtLabourStart = System.DateTime.Parse(strDt);

       dpLabourFinish.Value = dtLabourStart;
       // Finish defaults to now and start to two hours earlier, so a fresh labour row covers two
       // hours.
       dpLabourStart.Value = dtLabourStart.AddHours(-2);

       if (SysDA.GetSettingValue("applocaltime", Application) == "true")
       {
           dpLabourFinish.DisplayModeFormat = Session["strculture"].ToString();
           dpLabourStart.DisplayModeFormat = Session["strculture"].ToString();
       }

       // Rate and total are computed by UpdLabour2Add, not typed by the user.
       textLabourCost.ReadOnly = true;
       textLabourTotal.ReadOnly = true;
       UpdLabour2Add();

       dgLabour.Columns[0].Header.Text = Application["appuserterm"].ToString();

       DataSet dsCostItems = CostDA.GetCostItemsList();
       // Unlike the user list, the blank item has value "0", so UpdItem2Add does not return early;
       // it looks up an item named "0" and, if no row comes back, the cost stays 0.
       item = new DropDownItem("", "0");
       ddCostItems.Items.Add(item);            
       foreach (DataRow dr in dsCostItems.Tables[0].Rows)
       {
           item = new DropDownItem(dr["sys_costitem"].ToString(), dr["sys_costitem"].ToString());
           ddCostItems.Items.Add(item);
       }
       ddCostItems.SelectedItemIndex = 0;
       textItemQty.Text = "1";
       textItemCost.ReadOnly = true;
       textItemTotal.ReadOnly = true;
       UpdItem2Add();

        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

       // Both entry forms start in Add mode; the edit-link handlers switch them to Update.
       ViewState["LabourOP"] = "Add";
       ViewState["ItemOP"] = "Add";

       imgRate.ToolTip = "To set or edit hourly rate is under " + Application["appuserterm"] + " settings in the administration section.";
       imgItemCost.ToolTip = "To set or edit cost items is under Library->Cost Items settings in the administration section.";

       textSummary.Focus();

       LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// For a new summary the label shows zero without a query; otherwise the total is read,
    /// formatted to two decimals and written back with UpdCostTotal, so the stored total follows
    /// the transactions each time this runs.
    /// </summary>
    private void UpdTotal()
    {
        string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);
        if (ViewState["sys_cost_id"].ToString() == "")
        {
            lbTotal.Text = "Total: " + strCurrency + "0.00";
            return;
        }

        string strId = ViewState["sys_cost_id"].ToString();
        DataSet ds = CostDA.GetCostSummaryTotalCost(strId);
        // Assumes the total query always returns one row.
        string strTotal = ds.Tables[0].Rows[0]["CostTotal"].ToString();
        if (LayUtil.IsNumeric(strTotal))
        {
            // E.g. CostTotal 12.5 becomes "12.50", shown as "Total: " plus the currency setting
            // plus "12.50".
            strTotal = string.Format("{0:F2}", decimal.Parse(strTotal));
            CostDA.UpdCostTotal(strId, strTotal);

            lbTotal.Text = "Total: " + strCurrency + strTotal;
        }
        else
        {
            // A non-numeric total, as when the query finds nothing to add up, is stored and shown
            // as 0.00.
            strTotal = "0.00";
            CostDA.UpdCostTotal(strId, strTotal);
            lbTotal.Text = "Total: " + strCurrency + strTotal;
        }
    }



    /// <summary>
    /// Resets the labour entry row after an add, update or delete.
    /// </summary>
    private void ClearLabour2Add()
    {
        //Labour
        //username
        ddLabourUser.SelectedItemIndex = 0;
        // Selecting index 0 (the blank user) makes the UpdLabour2Add call below return at once, so
        // the currency-prefixed zeros set here stay shown.
        textLabourDesc.Text = "";

        DateTime dt = System.DateTime.Now;
        string strDt = dt.ToShortDateString() + " " + dt.ToShortTimeString();
        DateTime dtLabourStart = System.DateTime.Parse(strDt);
        dpLabourFinish.Value = dtLabourStart;   
        dpLabourStart.Value = dtLabourStart.AddHours(-2);


        string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);
        textLabourCost.Text = strCurrency + "0.00";
        textLabourTotal.Text = strCurrency + "0.00";

        UpdLabour2Add();

    }
    /// <summary>
    /// Loads the selected user's hourly rate and multiplies it by the hours between start and
    /// finish.
    /// </summary>
    private void UpdLabour2Add()
    {
        if (ddLabourUser.SelectedItem == null || ddLabourUser.SelectedItem.Value == "") return;

        string strValue = "0";

        string strUid = ddLabourUser.SelectedItem.Value;
        DataSet dsUserInfo = UserDA.GetUserInfo(strUid);
        if (dsUserInfo != null && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
        {
            // Without a user row the rate stays "0".
            strValue = dsUserInfo.Tables[0].Rows[0]["sys_requestcost_rate"].ToString();
        }


        if (LayUtil.IsNumeric(strValue))
        {
            textLabourCost.Text = string.Format("{0:F2}", decimal.Parse(strValue));
        }
        else
        {
            textLabourCost.Text = "0";
        }

        DateTime dtLabourStart = (System.DateTime)dpLabourStart.Value;
        DateTime dtLabourFinish = (System.DateTime)dpLabourFinish.Value;
        // Only a finish strictly after start gives a positive total; equal or reversed times give
        // 0.00.
        int iCompare = System.DateTime.Compare(dtLabourStart, dtLabourFinish);
        if (iCompare < 0)
        {
            TimeSpan span = dtLabourFinish.Subtract(dtLabourStart);

            // E.g. a rate of 40.00 from 08:00 to 10:30 gives 2.5 hours and a total of 100.00; the
            // parse works because the currency prefix is not added until the end of this method.
            double dbTotal = double.Parse(textLabourCost.Text) * span.TotalHours;            
            textLabourTotal.Text = string.Format("{0:F2}", dbTotal);
        }
        else
        {
            textLabourTotal.Text = string.Format("{0:F2}", 0);
        }

        string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);
        // The prefix is added last, so add and update paths pass these boxes through StripCurrency
        // before saving.
        textLabourCost.Text = strCurrency + textLabourCost.Text;
        textLabourTotal.Text = strCurrency + textLabourTotal.Text;

    }

    /// <summary>
    /// Resets the item entry row; quantity returns to 1 before the recomputation.
    /// </summary>
    private void ClearItem2Add()
    {
        //Item
        //itemname
        ddCostItems.SelectedItemIndex = 0;
        textItemDesc.Text = "";
        textItemQty.Text = "1";

        UpdItem2Add();
    }
    /// <summary>
    /// Loads the selected cost item's unit value and description and multiplies the value by the
    /// quantity.
    /// </summary>
    private void UpdItem2Add()
    {
        if (ddCostItems.SelectedItem == null || ddCostItems.SelectedItem.Value == "") return;


        string strValue = "0";

        DataSet dsItems = CostDA.GetCostItemByName(ddCostItems.SelectedItem.Value);
        if (dsItems != null && (dsItems.Tables.Count > 0) && (dsItems.Tables[0].Rows.Count > 0))
        {
            strValue = dsItems.Tables[0].Rows[0]["sys_costitem_value"].ToString();
            // The item's library description replaces whatever the user typed in the description
            // box.
            textItemDesc.Text = dsItems.Tables[0].Rows[0]["sys_costitem_description"].ToString();
        }

        if (LayUtil.IsNumeric(strValue))
        {
            textItemCost.Text = string.Format("{0:F2}", decimal.Parse(strValue));
        }
        else
        {
            textItemCost.Text = "0";
        }

        string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);
        // E.g. a unit cost of 12.50 with quantity 3 gives 37.50; a non-numeric quantity leaves the
        // total box with its previous text.
        if (LayUtil.IsNumeric(textItemQty.Text))
        {
            
            double dbTotal = double.Parse(textItemCost.Text) * double.Parse(textItemQty.Text);
            textItemTotal.Text = string.Format("{0:F2}", dbTotal);

            textItemTotal.Text = strCurrency + textItemTotal.Text;
        }

        textItemCost.Text = strCurrency + textItemCost.Text;
    }

        
    
    
    protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);

		// Both grids share one row handler, which reapplies the page font as each row is bound.
		dgLabour.InitializeRow +=new InitializeRowEventHandler(dg_InitializeRow);
        dgItem.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
	}
	private void dg_InitializeRow(object sender, RowEventArgs e) 
	{
        LayUtil.SetFont(form1, Application);
	}


    /// <summary>
    /// Reloads both grids for the current cost id, which may be empty for a new summary, then
    /// refreshes the total.
    /// </summary>
    private void UpdateList()
    {
        // Hides the save confirmation on the next request after imgSave_Click shows it.
        if (lbSummary.Visible) lbSummary.Visible = false;

        bool bNumber = LayUtil.IsNumeric(ViewState["sys_cost_id"].ToString());
        string strCostid = ViewState["sys_cost_id"].ToString();

        // Data sources are cleared first so a grid with no returned table does not keep showing
        // old rows.
        dgLabour.ClearDataSource();
        dgItem.ClearDataSource();

        DataSet dsCost = CostDA.GetCostLabourTransaction(strCostid);
        if (dsCost != null && dsCost.Tables.Count > 0)
        {
            dgLabour.DataSource = dsCost;
            dgLabour.DataBind();
        }

        DataSet dsCostItem = CostDA.GetCostItemTransaction(strCostid);
        if (dsCostItem != null && dsCostItem.Tables.Count > 0)
        {
            dgItem.DataSource = dsCostItem;
            dgItem.DataBind();
        }

        // Because this runs on every request, the stored summary total is rewritten each time the
        // page loads.
        UpdTotal();
    }
    
    //Add=>Edit
    protected void btnEditLabourPre_Clicked(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        string strId = btn.CommandArgument;
        // Remembered so btnAddLabour_Clicked in Update mode knows which transaction to change.
        ViewState["sys_costtransaction_id"] = strId;

        DataSet ds = CostDA.GetCostTransactionInfoById(strId);
        if (ds!= null && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
        {
            DataRow dr = ds.Tables[0].Rows[0];


            string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);

            // For labour rows this column holds the username, matched against the user drop-down
            // values.
            string strUid = dr["sys_costtransaction"].ToString();
            ddLabourUser.SelectedValue = strUid;
            textLabourDesc.Text = dr["sys_costtransaction_description"].ToString();
            // Stored values are shown as saved, with the currency prefix, and are not recomputed
            // from the current rate.
            textLabourCost.Text = strCurrency + dr["sys_costtransaction_value"].ToString();
            dpLabourStart.Value = DateTime.Parse(dr["sys_costtransaction_starttime"].ToString());   
            dpLabourFinish.Value = DateTime.Parse(dr["sys_costtransaction_finishtime"].ToString());
            textLabourTotal.Text = strCurrency + dr["sys_costtransaction_total"].ToString();


            // The next click on the labour add button updates this transaction instead of
            // inserting a new one.
            ViewState["LabourOP"] = "Update";
        }
        
    }
    protected void btnEditItemPre_Clicked(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        string strId = btn.CommandArgument;
        // Shares the same ViewState key as the labour edit, so only the last edit link clicked is
        // remembered.
        ViewState["sys_costtransaction_id"] = strId;


        DataSet ds = CostDA.GetCostTransactionInfoById(strId);
        if (ds != null && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
        {
            DataRow dr = ds.Tables[0].Rows[0];

            string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);

            // For item rows this column holds the cost item name, matched against the item
            // drop-down values.
            string strId2 = dr["sys_costtransaction"].ToString();
            ddCostItems.SelectedValue = strId2;
            textItemDesc.Text = dr["sys_costtransaction_description"].ToString();
            textItemCost.Text = strCurrency + dr["sys_costtransaction_value"].ToString();
            textItemQty.Text = dr["sys_costtransaction_quantity"].ToString();
            textItemTotal.Text = strCurrency + dr["sys_costtransaction_total"].ToString();

            // The next click on the item add button updates this transaction instead of inserting
            // a new one.
            ViewState["ItemOP"] = "Update";
        }
    }
    private void UpdatePage()
    {
        // Closes the delete confirmation before rebinding the grids and total.
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }
    //Delete
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // The id to delete arrives through the hidden text box.
        string id = textIDH.Text;
        // Deletion happens only when the id is found in one of the grids bound during this
        // request, limiting it to transactions listed under the current summary.
        if (LayUtil.ListsValue(dgLabour.DataSource as DataSet, "sys_costtransaction_id", id) || LayUtil.ListsValue(dgItem.DataSource as DataSet, "sys_costtransaction_id", id))
            CostDA.DelCostTransactionById(id);
        UpdTotal();

        // Both entry forms are reset, which also leaves any pending Update mode unused.
        ClearLabour2Add();
        ClearItem2Add();

        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // Rebinds the grids so the deleted row disappears; UpdateList calls UpdTotal again.
        UpdatePage();
                
    }

    //Save
    private void InsCost()
    {
        // The picker shows local time, so the offset is subtracted to store the value the display
        // code adds back.
        System.DateTime dtCost = (System.DateTime)dpDate.Value;
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            int timeset = 0;
            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
            {
                timeset = Convert.ToInt32(Session["UtcTimeset"]); //UtcTimeset saved as minutes
            }
            dtCost = dtCost.AddMinutes(-timeset);
        }
        // A problem id wins over a change id, which wins over the request id; the new summary
        // starts with a total of "0" and its returned id replaces the empty sys_cost_id.
        if (ViewState["sys_problem_id"].ToString() != "")
        {
            ViewState["sys_cost_id"] = CostDA.InsProblemCost(ViewState["sys_problem_id"].ToString(), dtCost, textSummary.Text, "0");
        }
        else if (ViewState["sys_change_id"].ToString() != "")
        {
            ViewState["sys_cost_id"] = CostDA.InsChangeCost(ViewState["sys_change_id"].ToString(), dtCost, textSummary.Text, "0");
        }
        else
        {
            ViewState["sys_cost_id"] = CostDA.InsReqCost(ViewState["sys_request_id"].ToString(), dtCost, textSummary.Text, "0");
        }
    }
    private string StripCurrency(string strValue)
    {
        string sCurrency = SysDA.GetSettingValue("appcostcurrency", Application);
        // Removes the prefix only when present, e.g. "$37.50" becomes "37.50" with "$" as the
        // setting; other text is returned unchanged.
        return strValue.StartsWith(sCurrency) ? strValue.Substring(sCurrency.Length) : strValue;
    }
    protected void btnAddLabour_Clicked(object sender, ImageClickEventArgs e)
    {
        // An empty total is treated as a missing rate.
        if (textLabourTotal.Text == "")
        {          
            ShowMsg(Application["appuserterm"] + " hourly rate is not yet set. Change rate in " + Application["appuserterm"] + " settings in Administration.");
            return;
        }

        string strTotal = StripCurrency(textLabourTotal.Text);

        // A total of zero or less, such as a rate of 0 or finish not after start, is rejected with
        // the same rate message.
        if (!LayUtil.IsNumeric(strTotal) || float.Parse(strTotal) <= 0)
        {
            ShowMsg(Application["appuserterm"] + " hourly rate is not yet set. Change rate in " + Application["appuserterm"] + " settings in Administration.");
            return;
        }

        if (ViewState["LabourOP"].ToString() == "Add")
        {
            // The summary is created first so the new transaction has a parent id.
            if (ViewState["sys_cost_id"].ToString() == "")
            {
                InsCost();
            }

            // The drop-down text (the username) is saved, with rate and total stripped of the
            // currency prefix.
            CostDA.InsCostLabourTransaction(ViewState["sys_cost_id"].ToString(), ddLabourUser.SelectedItem.Text, textLabourDesc.Text, StripCurrency(textLabourCost.Text) ,
                (System.DateTime)dpLabourStart.Value, (System.DateTime)dpLabourFinish.Value, StripCurrency(textLabourTotal.Text));
            
        }
        else
        {

            // Updates the transaction chosen by the last edit link and then returns to Add mode.
            CostDA.UpdCostLabourTransaction(ViewState["sys_costtransaction_id"].ToString(), ddLabourUser.SelectedItem.Text, textLabourDesc.Text, StripCurrency(textLabourCost.Text),
                 (System.DateTime)dpLabourStart.Value, (System.DateTime)dpLabourFinish.Value, StripCurrency(textLabourTotal.Text));

            ViewState["LabourOP"] = "Add";
        }

        // The total is recomputed before the grids rebind; UpdateList then recomputes it again.
        UpdTotal();
        UpdateList();
        ClearLabour2Add();
    }
    /// <summary>
    /// Saves the item entry row, rejecting a total that is non-numeric or not above zero.
    /// </summary>
    protected void btnAddItem_Clicked(object sender, ImageClickEventArgs e)
    { 
        string strTotal = StripCurrency(textItemTotal.Text);
        if (!LayUtil.IsNumeric(strTotal) || float.Parse(strTotal) <= 0)
        {
            ShowMsg("The CostValue is not correctly set. Please Check!");
            return;
        }

        if (ViewState["ItemOP"].ToString() == "Add")
        {
            // As with labour, the summary row is created before the first item transaction.
            if (ViewState["sys_cost_id"].ToString() == "")
            {
                InsCost();
            }

            // The quantity is saved as typed; cost and total have the currency prefix removed.
            CostDA.InsCostItemTransaction(ViewState["sys_cost_id"].ToString(), ddCostItems.SelectedItem.Text, textItemDesc.Text, StripCurrency(textItemCost.Text),
                textItemQty.Text, StripCurrency(textItemTotal.Text));

        }
        else
        {
            CostDA.UpdCostItemTransaction(ViewState["sys_costtransaction_id"].ToString(), ddCostItems.SelectedItem.Text, textItemDesc.Text, StripCurrency(textItemCost.Text),
                textItemQty.Text, StripCurrency(textItemTotal.Text));

            // After an update the item form goes back to inserting new rows.
            ViewState["ItemOP"] = "Add";
        }
        UpdTotal();
        UpdateList();
        ClearItem2Add();
    }


    /// <summary>
    /// Changing the start time recalculates the labour total.
    /// </summary>
    protected void dpLabourStart_ValueChanged(object sender, TextEditorValueChangedEventArgs e)
    {
        UpdLabour2Add();
    }


    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;

        // Shows the message dialog centred; InitMyCtrl hides it on first load.
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
    protected void ddCostItems_SelectionChanged(object sender, DropDownSelectionChangedEventArgs e)
    {
        UpdItem2Add();
    }
    protected void ddLabourUser_SelectionChanged(object sender, DropDownSelectionChangedEventArgs e)
    {
        UpdLabour2Add();
    }
    /// <summary>
    /// Changing the quantity recalculates the item total.
    /// </summary>
    protected void textItemQty_TextChanged(object sender, EventArgs e)
    {
        UpdItem2Add();
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // A new summary is inserted; an existing one has its date and summary text updated.
        string strCostId = ViewState["sys_cost_id"].ToString();
        if (strCostId == "")
        {
            InsCost();
   
        }       
        else
        {
            System.DateTime dtCost = (System.DateTime)dpDate.Value;
            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                int timeset = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    timeset = Convert.ToInt32(Session["UtcTimeset"]); //UtcTimeset saved as minutes
                }

                // The display offset is removed, as in InsCost, before the date is saved.
                dtCost = dtCost.AddMinutes(-timeset);
            }

            CostDA.UpdCost(strCostId, dtCost, textSummary.Text);
        }
        // UpdateList already ran in Page_Load for this request, so the confirmation stays visible
        // until the next postback hides it.
        lbSummary.Visible = true;
    }
}
