public partial class EChgHdgCommt
{
    protected global::Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgCommntData;
    protected global::Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hdsCommnt;
}
