/*
 * Lists absence types, each with a name and a display color, and edits or deletes them through
 * dialogs. The grid reloads on every request. The hidden box textNameH holds the name of the
 * record being edited or deleted, and textOP holds the mode the update handler acts on. A type can
 * be deleted only when no records refer to it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using Telerik.Web.UI;

public partial class Admin_UGAbsType : System.Web.UI.Page {
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e) {
        // UpdateList runs before InitMyCtrl, so the grid is filled on every request, postbacks
        // included.
        LayUtil.CheckLoginAdmin(Session, Response);

        UpdateList();

        if (!IsPostBack) {
            InitMyCtrl();
        }
    }

    private void InitMyCtrl() {
        lbTTL.Text = "Manage " + Application["appuserterm"] + " Absence Type";

        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Absence Type";

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList() {
        dg.ClearDataSource();
        ds = UserDA.GetUserUnAvlRS();
        if (ds != null && ds.Tables.Count > 0) {
            dg.DataSource = ds;
            dg.DataBind();
        }
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e) {
        lbMSG.Text = "";
        LinkButton lbtn = (LinkButton)sender;
        string sURId = lbtn.CommandArgument;
        // Keeps the original name, because the update looks the record up by it even after the
        // name is renamed.
        textNameH.Text = sURId;

        DataSet ds = UserDA.GetUserUnAvlRSInfo(sURId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
            DataRow dr = ds.Tables[0].Rows[0];
            textName.Text = dr["sys_userunavailreason_id"].ToString();
            string sColor = dr["sys_userunavailreason_color"].ToString();
            // Setting both the text and the background to the color shows a solid swatch, while
            // the box still holds the color string that gets saved.
            textFieldColor.Style.Add("background-color", sColor);
            textFieldColor.Style.Add("color", sColor);
            textFieldColor.Text = sColor;
            cpField.SelectedColor = LayUtil.GetColorFrmStr(sColor);

            textOP.Text = "Update";
            dialogInfo.Header.CaptionText = "Edit Absence Type";
            dialogInfo.WindowState = DialogWindowState.Normal;
        }
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e) {
        // Keeps the dialog open, so a validation message is shown inside it; the dialog closes
        // only through UpdatePage.
        dialogInfo.WindowState = DialogWindowState.Normal;
        if (textName.Text == "") {
            lbMSG.Text = "Name cannot be empty";
            return;
        }

        string op = textOP.Text;
        string sNameH = textNameH.Text;
        string sName = textName.Text;

        if (op == "Add") {
            if (UserDA.CheckExistAbsType(textName.Text) == true) {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }
            UserDA.AddAbsType(textName.Text, textFieldColor.Text);
        } else if (op == "Update") {
            // The duplicate check is skipped when the name is unchanged, so saving only a new
            // color does not report the type's own name as taken.
            if (sNameH != textName.Text) {
                if (UserDA.CheckExistAbsType(textName.Text) == true) {
                    lbMSG.Text = "'" + textName.Text + "' already exists.";
                    return;
                }
            }
            UserDA.UpdateAbsType(sNameH, textName.Text, textFieldColor.Text);
        }

        // Points the hidden name at the new name, so a later edit or delete targets the renamed
        // record. With any other mode value, nothing is saved, but the dialog still closes.
        textNameH.Text = sName;
        UpdatePage();
    }

    private void UpdatePage() {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e) {
        string sId = textNameH.Text;

        // A positive count blocks the delete, e.g. 3 gives "... Absence is against 3 records", and
        // it hides the delete button so the confirmation cannot be submitted again.
        int iUserQty = UserDA.GetDepAbsRs(sId);
        if (iUserQty > 0) {
            lbDelMSG.Text = "The " + Application["appuserterm"] + " Absence is against " + iUserQty.ToString() + " records";
            btnDel.Style["visibility"] = "hidden";
            return;
        }

        UserDA.DeleteAbsRs(sId);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }
}
