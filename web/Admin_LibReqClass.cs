public partial class Admin_LibReqClass
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    /// <summary>
    /// Grid of request classes, rebound on every request; column index 2 holds the request type.
    /// </summary>
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgRequestClass;
    protected global::System.Web.UI.WebControls.Label Label1;
    /// <summary>
    /// Editable class name. It becomes read-only when the "(Default)" class is opened.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textClass;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.TextBox textDesc;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.Label lblAltEmail;
    protected global::System.Web.UI.WebControls.TextBox txtRplEmail;
    protected global::System.Web.UI.WebControls.Label lbAdd2NewUser;
    protected global::System.Web.UI.WebControls.CheckBox chkNewUser;
    protected global::System.Web.UI.WebControls.Label lbAdd2NewEndUser;
    protected global::System.Web.UI.WebControls.CheckBox chkNewEndUser;
    protected global::System.Web.UI.WebControls.Label lbClose;
    protected global::System.Web.UI.WebControls.CheckBox chkComplete;
    protected global::System.Web.UI.WebControls.Label lbFrmGen;
    /// <summary>
    /// Form generator toggle. Its change handler shows or hides chkOnlyFrm and clears chkAnal and
    /// chkSpawn.
    /// </summary>
    protected global::System.Web.UI.WebControls.CheckBox chkFrmGen;
    protected global::System.Web.UI.WebControls.Label lblOnlyFrm;
    /// <summary>
    /// "Only show dynamic form" option. It is visible only while the form generator is checked or
    /// the stored sys_allrequestclass flag is "1".
    /// </summary>
    protected global::System.Web.UI.WebControls.CheckBox chkOnlyFrm;
    /// <summary>
    /// Inline error shown inside the property dialog when a class name already exists.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbErrorMsg;
    protected global::System.Web.UI.WebControls.Label lblCForms;
    protected global::System.Web.UI.WebControls.Label lblAnal;
    protected global::System.Web.UI.WebControls.CheckBox chkAnal;
    protected global::System.Web.UI.WebControls.Label lblEuser;
    protected global::System.Web.UI.WebControls.CheckBox chkEuser;
    protected global::System.Web.UI.WebControls.Label lblSpawn;
    protected global::System.Web.UI.WebControls.CheckBox chkSpawn;
    protected global::System.Web.UI.WebControls.ImageButton btnUpdate;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    /// <summary>
    /// Property dialog for a class, opened by btnEditPre_Clicked and closed once an update
    /// succeeds.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::System.Web.UI.WebControls.Label msgPrompt;
    protected global::System.Web.UI.WebControls.ImageButton btnDelete;
    /// <summary>
    /// Delete confirmation dialog. Every delete path in btnDeleteClass_Clicked hides it before
    /// showing the next dialog, if any.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogConfirm;
    /// <summary>
    /// Tri-state tree of request types. Unchecked and partial nodes are turned into stored
    /// exclusions.
    /// </summary>
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeRequestTypes;
    protected global::System.Web.UI.WebControls.ImageButton btnUpdateReqTypes;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRequestTypes;
    protected global::System.Web.UI.WebControls.Label lbBeforeDel;
    protected global::System.Web.UI.WebControls.Label lbBeforeDel2;
    /// <summary>
    /// Replacement class list for deletion. Each item's value is the class name and its text is the
    /// display column.
    /// </summary>
    protected global::Infragistics.Web.UI.ListControls.WebDropDown listRequestClass;
    protected global::System.Web.UI.WebControls.ImageButton btnReplaceDelete;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogReqSelClass;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    /// <summary>
    /// Dialog shown when deletion of "(Default)" is attempted.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDefNot;
    /// <summary>
    /// Hidden holder of the class currently being edited, deleted or given type exclusions. It
    /// carries the class name across postbacks between the handlers.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textCurrClassH;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    /// <summary>
    /// Message dialog opened by ShowMsg, centred, with the text placed in lbMsg.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
