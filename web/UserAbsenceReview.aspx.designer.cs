public partial class UserAbsenceReview
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label lbNote;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.Label lbStartTime;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.Label lbEndTime;
    protected global::System.Web.UI.WebControls.Label lbUserTerm;
    protected global::System.Web.UI.WebControls.Label lbUser;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.Label lbType;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::Telerik.Web.UI.RadComboBox cbStatus;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
