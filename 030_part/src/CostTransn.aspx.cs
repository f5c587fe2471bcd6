/*
 * ASP.NET page for viewing and editing one cost summary, made up of labour and item transactions.
 * Page_Load checks the login on every request. On the first request only, InitMyCtrl copies the
 * query-string ids into ViewState and fills the entry controls. On every request, UpdateList
 * rebinds both grids from the database and recalculates the stored total. The entry panels show
 * preview totals with a currency prefix. The add buttons strip that prefix, create the summary
 * through InsCost if none exists yet, and then insert or update the row according to the ViewState
 * LabourOP and ItemOP flags that the edit handlers set. When applocaltime is on, the session
 * offset in minutes is added to times for display and subtracted again before the summary date is
 * saved.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
public partial class CostTransn : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label16;
    protected WebDatePicker dpDate;
    protected Label Label6;
    protected TextBox textSummary;
    protected HyperLink hlBack;
    protected ImageButton imgSave;
    protected Label Label5;
    protected Label lbUser;
    protected WebDropDown ddLabourUser;
    protected Label Label2;
    protected TextBox textLabourDesc;
    protected Label Label3;
    protected TextBox textLabourCost;
    protected System.Web.UI.WebControls.Image imgRate;
    protected Label Label4;
    protected WebDatePicker dpLabourStart;
    protected WebDatePicker dpLabourFinish;
    protected Label Label9;
    protected TextBox textLabourTotal;
    protected ImageButton btnAddLabour;
    protected Label Label15;
    protected Label Label10;
    protected WebDropDown ddCostItems;
    protected Label Label11;
    protected TextBox textItemDesc;
    protected Label Label12;
    protected TextBox textItemCost;
    protected System.Web.UI.WebControls.Image imgItemCost;
    protected Label Label13;
    protected TextBox textItemQty;
    protected Label Label14;
    protected TextBox textItemTotal;
    protected ImageButton btnAddItem;
    protected Panel pnlCost;
    protected Label Label1;
    protected WebDataGrid dgLabour;
    protected Label Label8;
    protected WebDataGrid dgItem;
    protected Label lbTotal;
    protected Label lbSummary;
    protected Label lbDelMSG;
    protected ImageButton btnDel;
    protected WebDialogWindow dialogDelConfirm;
    protected Label lbMsg;
    protected WebDialogWindow dialogMsg;
    protected TextBox textOP;
    protected TextBox textIDH;
    protected WebDialogWindow dialogHidden;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // ViewState keeps the ids and operation flags, so they are read from the query string
            // only once; later postbacks use the stored copies.
            InitMyCtrl();
        }
        // This runs before any click handler, so the grids hold fresh data sources when the
        // handlers run; btnDel_Click depends on this to check which ids are listed.
        UpdateList();
    }
    private void InitMyCtrl()
    {
        ViewState["back"] = LayUtil.GetQueryString(Request, "back");
        this.ViewState["sys_cost_id"] = LayUtil.GetQueryString(Request, "sys_cost_id");
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        this.ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        // An empty id means the summary is not stored yet; it is created later by InsCost on the
        // first save or the first added transaction.
        string iCostId = this.ViewState["sys_cost_id"].ToString();
        if (iCostId != "")
        {
            DataSet ds = CostDA.GetCostInfoById(iCostId);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                textSummary.Text = ds.Tables[0].Rows[0]["sys_cost_description"].ToString();
                dpDate.Value = DateTime.Parse(ds.Tables[0].Rows[0]["sys_cost_date"].ToString());
                if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                {
                    int i = 0;
                    // UtcTimeset is an offset in minutes held as a string, and "+0", empty or
                    // missing leaves it at 0. For example, "60" shows a stored 10:00 as 11:00.
                    if (Convert.ToString(this.Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) i = Convert.ToInt32(Session["UtcTimeset"]);
                    dpDate.Value = Convert.ToString(Convert.ToDateTime(ds.Tables[0].Rows[0]["sys_cost_date"].ToString()).AddMinutes(i));
                    dpDate.DisplayModeFormat = this.Session["strculture"].ToString();
                }
            }
            // The id comes from the query string and is HTML-encoded before it is placed in the
            // title label.
            lbTTL.Text = "Transactions Items for Cost Summary '" + HttpUtility.HtmlEncode(this.ViewState["sys_cost_id"].ToString()) + "'";
        }else{
            if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
            {
                int i = 0;
                if (Convert.ToString(this.Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) i = Convert.ToInt32(Session["UtcTimeset"]);
                dpDate.Value = DateTime.Now.AddMinutes(i);
                dpDate.DisplayModeFormat = this.Session["strculture"].ToString();
            }
            else
            {
                dpDate.Value = DateTime.Now;
            }
            lbTTL.Text = "Transactions Items for New Cost Summary";
        }
        // A back URL held in the session takes precedence over the default link to the request's
        // cost list.
        if (Session["CostBack"] != null)
        {
            hlBack.NavigateUrl = Session["CostBack"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "ReqCost.aspx?sys_request_id=" + this.ViewState["sys_request_id"];
        }
        DropDownItem li;
        DataSet dsUser = UserDA.GetUsers();
        // The blank first entry has an empty value, so UpdLabour2Add returns early whenever it is
        // selected.
        li = new DropDownItem("", "");
        ddLabourUser.Items.Add(li);
        foreach (DataRow dr_u in dsUser.Tables[0].Rows)
        {
            li = new DropDownItem(dr_u["sys_username"].ToString(), dr_u["sys_username"].ToString());
            ddLabourUser.Items.Add(li);
        }
        // The logged-in user is preselected so that UpdLabour2Add below can compute a rate
        // straight away.
        ddLabourUser.SelectedValue = Session["User"].ToString();
        lbUser.Text = this.Application["appuserterm"].ToString();
        DateTime finishdt = DateTime.Now;
        // Formatting to short date and time strings and parsing them back drops the seconds. For
        // example, 14:37:52 becomes 14:37 as the finish time and 12:37 as the start, a default
        // two-hour window.
        string strtmp = finishdt.ToShortDateString() + " " + finishdt.ToShortTimeString();
        DateTime startdt = DateTime.Parse(strtmp);
        dpLabourFinish.Value = startdt;
        dpLabourStart.Value = startdt.AddHours(-2);
        if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
        {
            dpLabourFinish.DisplayModeFormat = this.Session["strculture"].ToString();
            dpLabourStart.DisplayModeFormat = this.Session["strculture"].ToString();
        }
        // The cost and total boxes are read-only because UpdLabour2Add derives them from the
        // user's rate and the time window.
        textLabourCost.ReadOnly = true;
        textLabourTotal.ReadOnly = true;
        UpdLabour2Add();
        ((FieldCaption)dgLabour.Columns[0].Header).Text = Application["appuserterm"].ToString();
        DataSet dscostitem = CostDA.GetCostItemsList();

        // This blank entry's value is "0" rather than "", so UpdItem2Add does not stop early. It
        // looks up an item named "0" and shows cost 0 if no row comes back.
        li = new DropDownItem("", "0");
        ddCostItems.Items.Add(li);
        foreach (DataRow dr in dscostitem.Tables[0].Rows)
        {
            li = new DropDownItem(dr["sys_costitem"].ToString(), dr["sys_costitem"].ToString());
            ddCostItems.Items.Add(li);
        }
        ddCostItems.SelectedItemIndex = 0;
        textItemQty.Text = "1";
        textItemCost.ReadOnly = true;
        textItemTotal.ReadOnly = true;
        UpdItem2Add();
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;
        // "Add" means the next save inserts a new transaction. The edit handlers switch this to
        // "Update", and a successful update switches it back.
        this.ViewState["LabourOP"] = "Add";
        this.ViewState["ItemOP"] = "Add";
        imgRate.ToolTip = "To set or edit hourly rate is under " + this.Application["appuserterm"] + " settings in the administration section.";
        imgItemCost.ToolTip = "To set or edit cost items is under Library->Cost Items settings in the administration section.";
        textSummary.Focus();
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Reads the summed transaction total from the database, rounds it to two decimals, writes it
    /// back with UpdCostTotal and shows it with the currency prefix. For example, 123.456 is stored
    /// and shown as 123.46. A value that is not numeric, such as an empty sum, is stored as 0.00.
    /// </summary>
    private void UpdTotal()
    {
        string sCurrency = SysDA.GetSettingValue("appcostcurrency", this.Application);
        if (this.ViewState["sys_cost_id"].ToString() == "")
        {
            lbTotal.Text = "Total: " + sCurrency + "0.00";
        }
        else
        {
            string iCostId = this.ViewState["sys_cost_id"].ToString();
            DataSet dsTotal = CostDA.GetCostSummaryTotalCost(iCostId);
            // The first row of the total query is read without a row-count check.
            string sCost = dsTotal.Tables[0].Rows[0]["CostTotal"].ToString();
            if (LayUtil.IsNumeric(sCost))
            {
                sCost = string.Format("{0:F2}", float.Parse(sCost));
                CostDA.UpdCostTotal(iCostId, sCost);
                lbTotal.Text = "Total: " + sCurrency + sCost;
            }
            else
            {
                sCost = "0.00";
                CostDA.UpdCostTotal(iCostId, sCost);
                lbTotal.Text = "Total: " + sCurrency + sCost;
            }
        }
    }
    /// <summary>
    /// Resets the labour inputs to their defaults. Because index 0 is the blank user, UpdLabour2Add
    /// returns early here and the currency-prefixed 0.00 values set above stay in place.
    /// </summary>
    private void ClearLabour2Add()
    {
        ddLabourUser.SelectedItemIndex = 0;
        textLabourDesc.Text = "";
        DateTime finishdt = DateTime.Now;
        string strtmp = finishdt.ToShortDateString() + " " + finishdt.ToShortTimeString();
        DateTime startdt = DateTime.Parse(strtmp);
        dpLabourFinish.Value = startdt;
        dpLabourStart.Value = startdt.AddHours(-2);
        string sCurrency = SysDA.GetSettingValue("appcostcurrency", this.Application);
        textLabourCost.Text = sCurrency + "0.00";
        textLabourTotal.Text = sCurrency + "0.00";
        UpdLabour2Add();
    }
    /// <summary>
    /// Computes the labour preview as the selected user's hourly rate times the hours from start to
    /// finish. For example, a rate of 25 over 12:37 to 14:37 gives 2 hours and a total of 50.00. A
    /// finish that is not after the start gives 0.00.
    /// </summary>
    private void UpdLabour2Add()
    {
        if (ddLabourUser.SelectedItem == null || ddLabourUser.SelectedItem.Value == "") return;
        string sCost = "0";
        DataSet ds = UserDA.GetUserInfo(ddLabourUser.SelectedItem.Value);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            sCost = ds.Tables[0].Rows[0]["sys_requestcost_rate"].ToString();
        }
        // A rate that is missing or not numeric becomes "0", so the double.Parse below always gets
        // a plain number.
        if (LayUtil.IsNumeric(sCost))
        {
            textLabourCost.Text = string.Format("{0:F2}", float.Parse(sCost));
        }
        else
        {
            textLabourCost.Text = "0";
        }
        DateTime startdt = (DateTime)dpLabourStart.Value;
        DateTime finishdt = (DateTime)dpLabourFinish.Value;
        if (DateTime.Compare(startdt, finishdt) < 0)
        {

            TimeSpan workinghours = finishdt.Subtract(startdt);
            // The rate is parsed back from the text box, so the currency prefix must not be added
            // until after this line.
            double dblTotal = double.Parse(textLabourCost.Text) * workinghours.TotalHours;
            textLabourTotal.Text = string.Format("{0:F2}", dblTotal);
        }
        else
        {
            textLabourTotal.Text = string.Format("{0:F2}", 0);
        }
        string sCurrency = SysDA.GetSettingValue("appcostcurrency", this.Application);
        // The prefix is added only after both figures are final; StripCurrency removes it again
        // before anything is saved.
        textLabourCost.Text = sCurrency + textLabourCost.Text;
        textLabourTotal.Text = sCurrency + textLabourTotal.Text;
    }
    private void ClearItem2Add()
    {
        ddCostItems.SelectedItemIndex = 0;
        textItemDesc.Text = "";
        textItemQty.Text = "1";
        UpdItem2Add();
    }
    /// <summary>
    /// Shows the selected library item's unit value and description, and a total of value times
    /// quantity. For example, a value of 12.5 and a quantity of 3 give 37.50. If the quantity is
    /// not numeric, the total text is left as it was.
    /// </summary>
    private void UpdItem2Add()
    {
        if (ddCostItems.SelectedItem == null || ddCostItems.SelectedItem.Value == "") return;
        string sCost = "0";
        DataSet ds = CostDA.GetCostItemByName(ddCostItems.SelectedItem.Value);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            sCost = ds.Tables[0].Rows[0]["sys_costitem_value"].ToString();
            // The description is overwritten with the library text each time the item or the
            // quantity changes.
            textItemDesc.Text = ds.Tables[0].Rows[0]["sys_costitem_description"].ToString();
        }
        if (LayUtil.IsNumeric(sCost))
        {
            textItemCost.Text = string.Format("{0:F2}", float.Parse(sCost));
        }
        else
        {
            textItemCost.Text = "0";
        }
        string sCurrency = SysDA.GetSettingValue("appcostcurrency", this.Application);
        if (LayUtil.IsNumeric(textItemQty.Text))
        {
            double dblTotal = double.Parse(textItemCost.Text) * double.Parse(textItemQty.Text);
            textItemTotal.Text = string.Format("{0:F2}", dblTotal);
            textItemTotal.Text = sCurrency + textItemTotal.Text;
        }
        // The prefix goes on after the total is computed from the unprefixed cost text.
        textItemCost.Text = sCurrency + textItemCost.Text;
    }
    /// <summary>
    /// Hooks row initialization on both grids, so that the form font is reapplied while grid rows
    /// are built.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dgLabour.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        this.dgItem.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, this.Application);
    }
    /// <summary>
    /// Hides the save confirmation, rebinds both grids for the current summary id, then
    /// recalculates and stores the total. An empty id queries with an empty string, and the total
    /// then shows 0.00.
    /// </summary>
    private void UpdateList()
    {
        if (lbSummary.Visible)
        {
            lbSummary.Visible = false;
        }
        string iCostId = this.ViewState["sys_cost_id"].ToString();
        // Clearing the old sources first makes each bind reflect only what was just loaded.
        this.dgLabour.ClearDataSource();
        this.dgItem.ClearDataSource();
        DataSet dsLabour = CostDA.GetCostLabourTransaction(iCostId);
        if (dsLabour != null && dsLabour.Tables.Count > 0)
        {
            dgLabour.DataSource = dsLabour;
            dgLabour.DataBind();
        }
        DataSet dsItem = CostDA.GetCostItemTransaction(iCostId);
        if (dsItem != null && dsItem.Tables.Count > 0)
        {
            dgItem.DataSource = dsItem;
            dgItem.DataBind();
        }
        UpdTotal();
    }
    /// <summary>
    /// Loads an existing labour transaction into the entry controls for editing. The link's
    /// CommandArgument carries the transaction id, which is kept in ViewState for the update path
    /// of btnAddLabour_Clicked.
    /// </summary>
    protected void btnEditLabourPre_Clicked(object sender, EventArgs e)
    {
        LinkButton lbtn = (LinkButton)sender;
        string iTransId = lbtn.CommandArgument;
        this.ViewState["sys_costtransaction_id"] = iTransId;
        DataSet ds = CostDA.GetCostTransactionInfoById(iTransId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            string sCurrency = SysDA.GetSettingValue("appcostcurrency", this.Application);
            string strtmp = dr["sys_costtransaction"].ToString();
            // For labour rows, the sys_costtransaction column holds the user name, which matches
            // the drop-down values filled from sys_username.
            ddLabourUser.SelectedValue = dr["sys_costtransaction"].ToString();
            textLabourDesc.Text = dr["sys_costtransaction_description"].ToString();
            // The stored rate and total are shown as saved and are not recomputed from the user's
            // current rate.
            textLabourCost.Text = sCurrency + dr["sys_costtransaction_value"].ToString();
            dpLabourStart.Value = DateTime.Parse(dr["sys_costtransaction_starttime"].ToString());
            dpLabourFinish.Value = DateTime.Parse(dr["sys_costtransaction_finishtime"].ToString());
            textLabourTotal.Text = sCurrency + dr["sys_costtransaction_total"].ToString();
            this.ViewState["LabourOP"] = "Update";
        }
    }
    /// <summary>
    /// Loads an existing item transaction for editing. Here sys_costtransaction holds the cost item
    /// name, which matches the drop-down values.
    /// </summary>
    protected void btnEditItemPre_Clicked(object sender, EventArgs e)
    {
        LinkButton lbtn = (LinkButton)sender;
        string iTransId = lbtn.CommandArgument;
        this.ViewState["sys_costtransaction_id"] = iTransId;
        DataSet ds = CostDA.GetCostTransactionInfoById(iTransId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            string sCurrency = SysDA.GetSettingValue("appcostcurrency", this.Application);
            ddCostItems.SelectedValue = dr["sys_costtransaction"].ToString();
            textItemDesc.Text = dr["sys_costtransaction_description"].ToString();
            textItemCost.Text = sCurrency + dr["sys_costtransaction_value"].ToString();
            textItemQty.Text = dr["sys_costtransaction_quantity"].ToString();
            textItemTotal.Text = sCurrency + dr["sys_costtransaction_total"].ToString();
            this.ViewState["ItemOP"] = "Update";
        }
    }
    private void UpdatePage()
    {
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }
    /// <summary>
    /// textIDH holds the id chosen for deletion. The row is deleted only if that id appears in the
    /// data set currently bound to one of the two grids. After that, both entry panels are reset
    /// and the list is refreshed.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string iTransId = textIDH.Text;
        if (LayUtil.ListsValue(dgLabour.DataSource as DataSet, "sys_costtransaction_id", iTransId) || LayUtil.ListsValue(dgItem.DataSource as DataSet, "sys_costtransaction_id", iTransId))
            CostDA.DelCostTransactionById(iTransId);
        UpdTotal();
        ClearLabour2Add();
        ClearItem2Add();

        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }
    /// <summary>
    /// Removes the configured currency prefix only when it is present. For example, "$50.00"
    /// becomes "50.00", while "50.00" is returned unchanged.
    /// </summary>
    private string StripCurrency(string strValue)
    {
        string sCurrency = SysDA.GetSettingValue("appcostcurrency", this.Application);
        return strValue.StartsWith(sCurrency) ? strValue.Substring(sCurrency.Length) : strValue;
    }
    /// <summary>
    /// Creates the cost summary with a zero total and stores the new id in ViewState, so later
    /// transactions attach to it. The parent is the problem if that id is set, otherwise the
    /// change, otherwise the request.
    /// </summary>
    private void InsCost()
    {
        DateTime dtCost = (DateTime)dpDate.Value;
        if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
        {
            int i = 0;
            if (Convert.ToString(this.Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) i = Convert.ToInt32(Session["UtcTimeset"]);
            // The display offset is subtracted so the stored date is the reverse of the shift
            // applied in InitMyCtrl.
            dtCost = dtCost.AddMinutes(-i);
        }
        if (this.ViewState["sys_problem_id"].ToString() != "")
        {
            this.ViewState["sys_cost_id"] = CostDA.InsProblemCost(this.ViewState["sys_problem_id"].ToString(), dtCost, textSummary.Text, "0");
        }
        else if (this.ViewState["sys_change_id"].ToString() != "")
        {
            this.ViewState["sys_cost_id"] = CostDA.InsChangeCost(this.ViewState["sys_change_id"].ToString(), dtCost, textSummary.Text, "0");
        }
        else
        {
            this.ViewState["sys_cost_id"] = CostDA.InsReqCost(this.ViewState["sys_request_id"].ToString(), dtCost, textSummary.Text, "0");
        }
    }
    /// <summary>
    /// Saves the labour entry. A total that is empty, not numeric or not positive (as with a zero
    /// rate) shows the rate message, and nothing is saved.
    /// </summary>
    protected void btnAddLabour_Clicked(object sender, ImageClickEventArgs e)
    {
        if (textLabourTotal.Text == "")
        {
            ShowMsg(this.Application["appuserterm"] + " hourly rate is not yet set. Change rate in " + this.Application["appuserterm"] + " settings in Administration.");
        }
        else
        {
            string sCost = StripCurrency(textLabourTotal.Text);
            if (!LayUtil.IsNumeric(sCost) || float.Parse(sCost) <= 0)
            {
                ShowMsg(this.Application["appuserterm"] + " hourly rate is not yet set. Change rate in " + this.Application["appuserterm"] + " settings in Administration.");
            }
            else
            {
                if (this.ViewState["LabourOP"].ToString() == "Add")
                {
                    // On the first added transaction the summary row is created here, so the
                    // insert below has an id to attach to.
                    if (this.ViewState["sys_cost_id"].ToString() == "")
                    {
                        InsCost();
                    }
                    // The selected item's Text, which is the user name, is stored as the
                    // transaction name.
                    CostDA.InsCostLabourTransaction(this.ViewState["sys_cost_id"].ToString(),
                                    ddLabourUser.SelectedItem.Text,
                                    textLabourDesc.Text,
                                    StripCurrency(textLabourCost.Text),
                                    (DateTime)dpLabourStart.Value,
                                    (DateTime)dpLabourFinish.Value,
                                    StripCurrency(textLabourTotal.Text));
                }
                else
                {
                    // The update path uses the id saved by btnEditLabourPre_Clicked.
                    CostDA.UpdCostLabourTransaction(this.ViewState["sys_costtransaction_id"].ToString(),
                                    ddLabourUser.SelectedItem.Text,
                                    textLabourDesc.Text,
                                    StripCurrency(textLabourCost.Text),
                                    (DateTime)dpLabourStart.Value,
                                    (DateTime)dpLabourFinish.Value,
                                    StripCurrency(textLabourTotal.Text));
                    this.ViewState["LabourOP"] = "Add";
                }
                UpdTotal();
                // UpdateList also calls UpdTotal, so the total is refreshed again after the grids
                // are rebound.
                UpdateList();
                ClearLabour2Add();
            }
        }
    }
    /// <summary>
    /// Saves the item entry with the same add-or-update flow as labour. A non-positive or
    /// non-numeric total shows a message and saves nothing.
    /// </summary>
    protected void btnAddItem_Clicked(object sender, ImageClickEventArgs e)
    {
        string sCost = StripCurrency(textItemTotal.Text);
        if (!LayUtil.IsNumeric(sCost) || float.Parse(sCost) <= 0)
        {
            ShowMsg("The CostValue is not correctly set. Please Check!");
        }
        else
        {
            if (this.ViewState["ItemOP"].ToString() == "Add")
            {
                if (this.ViewState["sys_cost_id"].ToString() == "")
                {
                    InsCost();
                }
                CostDA.InsCostItemTransaction(this.ViewState["sys_cost_id"].ToString(),
                                ddCostItems.SelectedItem.Text,
                                textItemDesc.Text,
                                StripCurrency(textItemCost.Text),
                                textItemQty.Text,
                                StripCurrency(textItemTotal.Text));
            }
            else
            {
                CostDA.UpdCostItemTransaction(this.ViewState["sys_costtransaction_id"].ToString(),
                                ddCostItems.SelectedItem.Text,
                                textItemDesc.Text,
                                StripCurrency(textItemCost.Text),
                                textItemQty.Text,
                                StripCurrency(textItemTotal.Text));
                this.ViewState["ItemOP"] = "Add";
            }
            UpdTotal();
            UpdateList();
            ClearItem2Add();
        }
    }
    /// <summary>
    /// Recomputes the labour preview when the start time changes.
    /// </summary>
    protected void dpLabourStart_ValueChanged(object sender, Infragistics.Web.UI.EditorControls.TextEditorValueChangedEventArgs e)
    {
        UpdLabour2Add();
    }
    /// <summary>
    /// Puts the text in the message dialog and opens it centred on the page.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
    /// <summary>
    /// Recomputes the item preview when another library item is chosen.
    /// </summary>
    protected void ddCostItems_SelectionChanged(object sender, Infragistics.Web.UI.ListControls.DropDownSelectionChangedEventArgs e)
    {
        UpdItem2Add();
    }
    /// <summary>
    /// Recomputes the labour preview from the newly selected user's rate.
    /// </summary>
    protected void ddLabourUser_SelectionChanged(object sender, Infragistics.Web.UI.ListControls.DropDownSelectionChangedEventArgs e)
    {
        UpdLabour2Add();
    }
    /// <summary>
    /// Recomputes the item total for the new quantity.
    /// </summary>
    protected void textItemQty_TextChanged(object sender, EventArgs e)
    {
        UpdItem2Add();
    }
    /// <summary>
    /// Saves the summary's date and description. A new summary is inserted through InsCost, and an
    /// existing one is updated with the local-time offset removed. The confirmation label shown
    /// here is hidden again by UpdateList on the next request.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {

        if (this.ViewState["sys_cost_id"].ToString() == "")
        {
            InsCost();
        }
        else
        {
            DateTime dtCost = (DateTime)dpDate.Value;
            if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
            {
                int i = 0;
                // Same offset rule as InsCost: "+0", empty or missing means no shift.
                if (Convert.ToString(this.Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"]!=null) i = Convert.ToInt32(Session["UtcTimeset"]);
                dtCost = dtCost.AddMinutes(-i);
            }
            CostDA.UpdCost(this.ViewState["sys_cost_id"].ToString(), dtCost, textSummary.Text);
        }
        this.lbSummary.Visible = true;
    }
}
