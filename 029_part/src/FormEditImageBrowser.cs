/// <summary>
/// Image browser page built on a Telerik file explorer that shows a thumbnail for each image in its
/// file grid. Page_Load calls LayUtil.CheckLoginAdmin first. On the first load it applies the font
/// and installs the nested content provider. That provider tags each .jpg, .gif and .png file with
/// an HTML img snippet under the "Thumb" attribute. The page then adds a "Thumb" template column to
/// the grid on every request, replacing any earlier column with that name.
/// </summary>
public class FormEditImageBrowser : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected Telerik.Web.UI.RadFileExplorer fileImg;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance {
        get {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, System.EventArgs e) {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack) {
            LayUtil.SetFont((System.Web.UI.Control)form1, Application);
            // The explorer is given the provider type by assembly-qualified name and creates the
            // instance itself.
            fileImg.Configuration.ContentProviderTypeName = typeof(FormEditImageBrowser.CustomColumnsContentProvider).AssemblyQualifiedName;
        }
        // This runs on postbacks too; AddGridColumn removes an existing Thumb column first, so
        // repeated calls never leave two.
        AddThumbnailColumn();
    }
    private void AddGridColumn(string name, string uniqueName, bool sortable) {
        // Removing first keeps the unique name unique within the grid's columns.
        RemoveGridColumn(uniqueName);
        Telerik.Web.UI.GridTemplateColumn column = new Telerik.Web.UI.GridTemplateColumn();
        column.HeaderText = name;
        if (sortable) {
            column.SortExpression = uniqueName;
        }
        column.UniqueName = uniqueName;
        // The data field equals the unique name, so the column matches the "Thumb" attribute the
        // provider adds.
        column.DataField = uniqueName;
        fileImg.Grid.Columns.Add(column);
    }
    private void RemoveGridColumn(string uniqueName) {
        // FindByUniqueNameSafe yields null when no column has that name, so nothing is removed in
        // that case.
        if (!object.Equals(fileImg.Grid.Columns.FindByUniqueNameSafe(uniqueName), null)) {
            fileImg.Grid.Columns.Remove(fileImg.Grid.Columns.FindByUniqueNameSafe(uniqueName));
        }
    }
    private void AddThumbnailColumn() {
        AddGridColumn("Thumb", "Thumb", false);
    }
    public FormEditImageBrowser() {
    }
    public class CustomColumnsContentProvider : Telerik.Web.UI.Widgets.FileSystemContentProvider {
        public CustomColumnsContentProvider(System.Web.HttpContext context, string[] searchPatterns, string[] viewPaths, string[] uploadPaths, string[] deletePaths, string selectedUrl, string selectedItemTag) : base((System.Web.HttpContext)context, searchPatterns, viewPaths, uploadPaths, deletePaths, selectedUrl, selectedItemTag) {
        }
        public override Telerik.Web.UI.Widgets.DirectoryItem ResolveDirectory(string path) {
            // The base provider builds the listing; the loop only adds attributes to the files it
            // returns.
            Telerik.Web.UI.Widgets.DirectoryItem content = base.ResolveDirectory(path);
            foreach (Telerik.Web.UI.Widgets.FileItem child in content.Files) {
                string[] exts = new string[] { ".jpg", ".gif", ".png" };
                // The match is exact and case-sensitive: ".jpg" gets a thumbnail, but ".JPG" and
                // ".jpeg" do not.
                if (System.Linq.Enumerable.Contains(exts, child.Extension)) {
                    string refpath = child.Location;
                    // Both values are attribute-encoded because they sit inside single-quoted
                    // attributes; the thumbImages class is there for styling.
                    string thumbStr = "<img src=\'" + System.Web.HttpUtility.HtmlAttributeEncode(refpath) + "\' title=\'" + System.Web.HttpUtility.HtmlAttributeEncode(child.Name) + "\' class=\'thumbImages\'/>";
                    child.Attributes.Add("Thumb", thumbStr);
                }
            }
            return content;
        }
    }
}
