// The dashboard (Dashboard.aspx), which the first commit lacks under that name: the home page's dashboard
// choice and the large dashboard (when applargedashboard is "false") open it. It is the large dashboard's page
// under the name its links use.
public partial class Dashboard : DashboardLargeSize
{
}
