/*
 * Admin page for the brand list, shown in a grid with an edit dialog and a delete confirmation
 * dialog. Every request checks the admin login and rebinds the grid from BrandDA. The edit link
 * fills the dialog from the chosen brand's row. It also stores the brand's current name in the
 * hidden textNameH, which the update and delete handlers later use as the key. textOP tells the
 * save handler whether to insert a new brand or update the stored one.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Infragistics.Web.UI.LayoutControls;


public partial class LibBrands : System.Web.UI.Page
{
    public DataSet ds;

    #region "Page event handling"

    /// <summary>
    /// The grid is rebound on postbacks too, before any click handler runs; handlers that change
    /// data call UpdatePage so the grid shows their result.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {

        // Adding dialog hidden
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Brand";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1,Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    /// <summary>
    /// Applies the application font again as each grid row is initialised.
    /// </summary>
    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    #region "Methods"


    /// <summary>
    /// If the lookup returns null or no tables, the grid stays cleared and empty.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();

        ds = BrandDA.GetBrandList();

        if (ds == null || ds.Tables.Count <= 0) return;

        dg.DataSource = ds;
        dg.DataBind();
    }

    #endregion

    #region "Events handling"

    /// <summary>
    /// The link's CommandArgument carries the brand name. If no row matches it, the dialog stays
    /// closed, but textNameH already holds the name.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {

        this.lbMSG.Text = "";
        LinkButton lb = (LinkButton)sender;
        String name = lb.CommandArgument;
        textNameH.Text = name;

        DataSet ds = BrandDA.GetBrandInfo(name);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;

        DataRow r = ds.Tables[0].Rows[0];

        textName.Text = r["sys_brand_id"].ToString() ;
        textDesc.Text = r["sys_brand_desc"].ToString();

        textOP.Text = "Update";
        this.dialogInfo.Header.CaptionText = "Edit Brand";
        this.dialogInfo.WindowState = DialogWindowState.Normal;
        textName.Focus();
    }

    
    /// <summary>
    /// Both fields must be non-empty; the first empty one sets the message and stops the save,
    /// leaving the dialog open.
    /// </summary>
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textName.Text == "")
            {
                lbMSG.Text = "Brand Name cannot be empty";
                return;
            }
        if (textDesc.Text == "")
        {
            lbMSG.Text = "Brand Description cannot be empty";
            return;
        }

        
        String op = textOP.Text;

        // The name the brand had when the dialog opened; comparing it with textName detects a
        // rename.
        String name = textNameH.Text;

        if (op == "Add")
        {

            // A new brand is inserted only if its name is not taken. It then gets copies of the
            // current "banner" and "adminbanner" form XML.
            if (BrandDA.CheckExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            BrandDA.InsertItem(textName.Text, textDesc.Text);

            String formXMLStr = FormDesignerDA.LoadFormXMLFromDB("banner");
            String adminformXMLStr = FormDesignerDA.LoadFormXMLFromDB("adminbanner");

            BrandDA.UpdateXML(textName.Text, formXMLStr, adminformXMLStr);

        }
        else if (op == "Update")
        {
            // The duplicate check runs only on a rename. Saving with an unchanged name updates the
            // row in place without hitting its own record.
            if (name != textName.Text)
            {
                if (BrandDA.CheckExist(textName.Text))
                {
                    lbMSG.Text = "'" + textName.Text + "' already exists.";
                    return;
                }
            }
            BrandDA.UpdateItem(name, textName.Text, textDesc.Text);
        }

        // Keeps the hidden key in step with the saved name, so a later delete or save targets the
        // renamed brand.
        textNameH.Text = textName.Text;
        UpdatePage();
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Deletes the brand whose name textNameH holds, which is the last one opened or saved.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        String name = textNameH.Text;

        BrandDA.DeleteItem(name);

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }

    #endregion
}
