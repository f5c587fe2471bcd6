/*
 * Lists brands in a grid and edits them through dialogs on the same page. The list is reloaded
 * from BrandDA on every request. The edit button loads one brand into the dialog and stores its
 * current name in textNameH, which the update and delete handlers then use as the key of the brand
 * to change. textOP holds the pending operation, Add or Update, and btnUpdate_Click branches on
 * it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class LibBrands : System.Web.UI.Page
{
    public DataSet ds;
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
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Brand";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);

    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // The row hook applies the application font to the form again each time a grid row is
        // initialised.
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {

        // Clears the old data source before rebinding; when no data set comes back, the grid stays
        // empty.
        dg.ClearDataSource();

        ds = BrandDA.GetBrandList();
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }
        dg.DataSource = ds;
        dg.DataBind();




    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton lb = (LinkButton)sender;
        // CommandArgument carries the brand id of the clicked row.
        string strID = lb.CommandArgument;

        // The original name is kept so that a later rename can still find the row to update.
        textNameH.Text = strID;

        DataSet ds = BrandDA.GetBrandInfo(strID);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }
        DataRow dr = ds.Tables[0].Rows[0];



        textName.Text = dr["sys_brand_id"].ToString();
        textDesc.Text = dr["sys_brand_desc"].ToString();
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Brand";


        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        textName.Focus();
    }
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

        string strOP = textOP.Text;
        string strName = textNameH.Text;
        string strNewName = textName.Text;
        if (strOP == "Add")
        {
            
            // The new brand's name is checked for duplicates, and after the insert it gets copies
            // of the current banner and adminbanner form XML, so it starts with the same layouts.
            if (BrandDA.CheckExist(textName.Text)) 
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            BrandDA.InsertItem(textName.Text, textDesc.Text);

            string strBannerXML = FormDesignerDA.LoadFormXMLFromDB("banner");
            string strAdminBannerXML = FormDesignerDA.LoadFormXMLFromDB("adminbanner");
            BrandDA.UpdateXML(textName.Text, strBannerXML,strAdminBannerXML);
        }
        else if (strOP == "Update")
        {
            // The duplicate check runs only when the name changes; saving the same name with a new
            // description skips it.
            if (strName != textName.Text)
            {
                if (BrandDA.CheckExist(textName.Text))
                {
                    lbMSG.Text = "'" + textName.Text + "' already exists.";
                    return;
                }
            }


            BrandDA.UpdateItem(strName, textName.Text, textDesc.Text);
            
        }
        // The hidden key follows the new name, so a later delete targets the renamed brand.
        textNameH.Text = strNewName;
        UpdatePage();

    }
    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Deletes the brand whose name the last edit click stored in textNameH.
        string strName = textNameH.Text;
        BrandDA.DeleteItem(strName);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }

}
