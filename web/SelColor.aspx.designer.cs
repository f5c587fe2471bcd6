public partial class SelColor
{
    protected global::Telerik.Web.UI.RadColorPicker RadColorPicker1;
}
