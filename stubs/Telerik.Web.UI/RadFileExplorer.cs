// Stands in for Telerik.Web.UI's file explorer and its file-system content provider (Widgets), which the
// form editor's image browser uses. The explorer lists the files of its first view path through the
// provider named in its configuration, in its grid: a Name column that hands the file's path to the
// opener (or posts it back as the selected item), then the grid's own columns filled from each file's
// attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI.Widgets;

namespace Telerik.Web.UI.Widgets
{
    [Flags]
    public enum PathPermissions { Read = 1, Upload = 2, Delete = 4 }

    public class FileItem
    {
        public FileItem(string name, string extension, long length, string location, string url, string tag, PathPermissions permissions)
        {
            Name = name; Extension = extension; Length = length; Location = location; Url = url; Tag = tag; Permissions = permissions;
        }
        public string Name { get; }
        public string Extension { get; }
        public long Length { get; }
        public string Location { get; }
        public string Url { get; }
        public string Tag { get; }
        public PathPermissions Permissions { get; }
        public Hashtable Attributes { get; } = new Hashtable();
    }

    public class DirectoryItem
    {
        public DirectoryItem(string name, string location, string fullPath, string tag, PathPermissions permissions, FileItem[] files, DirectoryItem[] directories)
        {
            Name = name; Location = location; FullPath = fullPath; Tag = tag; Permissions = permissions; Files = files; Directories = directories;
        }
        public string Name { get; }
        public string Location { get; }
        public string FullPath { get; }
        public string Tag { get; }
        public PathPermissions Permissions { get; }
        public FileItem[] Files { get; }
        public DirectoryItem[] Directories { get; }
    }

    /// <summary>Lists a virtual folder of the site from the disk.</summary>
    public class FileSystemContentProvider
    {
        protected HttpContext Context { get; }
        protected string[] SearchPatterns { get; }
        protected string[] ViewPaths { get; }
        protected string[] UploadPaths { get; }
        protected string[] DeletePaths { get; }
        protected string SelectedUrl { get; }
        protected string SelectedItemTag { get; }

        public FileSystemContentProvider(HttpContext context, string[] searchPatterns, string[] viewPaths, string[] uploadPaths, string[] deletePaths, string selectedUrl, string selectedItemTag)
        {
            Context = context; SearchPatterns = searchPatterns; ViewPaths = viewPaths; UploadPaths = uploadPaths; DeletePaths = deletePaths;
            SelectedUrl = selectedUrl; SelectedItemTag = selectedItemTag;
        }

        public virtual DirectoryItem ResolveDirectory(string path)
        {
            string virt = VirtualPathUtility.AppendTrailingSlash(path);
            string phys = Context.Server.MapPath(virt);
            List<FileItem> files = new List<FileItem>();
            if (Directory.Exists(phys))
            {
                string[] patterns = SearchPatterns == null || SearchPatterns.Length == 0 ? new[] { "*.*" } : SearchPatterns;
                SortedSet<string> names = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string pat in patterns)
                    foreach (string f in Directory.GetFiles(phys, pat)) names.Add(f);
                foreach (string f in names)
                {
                    FileInfo fi = new FileInfo(f);
                    // Every file gets Read and nothing more, whatever UploadPaths and DeletePaths
                    // hold, whereas Telerik's provider grants upload and delete rights from those
                    // paths. Each file also gets an empty Attributes table, so grid columns that
                    // expect attribute values stay blank unless a derived provider fills them.
                    files.Add(new FileItem(fi.Name, fi.Extension, fi.Length, virt + fi.Name, virt + fi.Name, "", PathPermissions.Read));
                }
            }
            // Subfolders are never listed, since the directory array is always empty, unlike
            // Telerik's provider, which returns the child directories of the path.
            return new DirectoryItem(VirtualPathUtility.GetFileName(path.TrimEnd('/')), virt, virt, "", PathPermissions.Read, files.ToArray(), new DirectoryItem[0]);
        }
    }
}

namespace Telerik.Web.UI
{
    public class FileManagerDialogConfigurationEx
    {
        public string ContentProviderTypeName { get; set; } = "";
        public string[] ViewPaths { get; set; } = new string[0];
        public string[] UploadPaths { get; set; } = new string[0];
        public string[] DeletePaths { get; set; } = new string[0];
        public string[] SearchPatterns { get; set; } = new[] { "*.*" };
    }

    public class RadFileExplorer : WebControl, IPostBackEventHandler
    {
        public FileManagerDialogConfigurationEx Configuration { get; } = new FileManagerDialogConfigurationEx();
        public RadGrid Grid { get; } = new RadGrid { ID = "grid", AutoGenerateColumns = false };
        public string OnClientItemSelected { get; set; } = "";
        public string SelectedUrl { get { return (string)ViewState["SelectedUrl"] ?? ""; } set { ViewState["SelectedUrl"] = value; } }

        public event EventHandler ItemSelected;

        protected override void CreateChildControls()
        {
            Controls.Add(Grid);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            SelectedUrl = eventArgument;
            if (ItemSelected != null) ItemSelected(this, EventArgs.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            EnsureChildControls();
            // Only the first view path is shown, as a flat grid of links. There is no folder tree,
            // toolbar, upload or delete, unlike Telerik's RadFileExplorer.
            if (Configuration.ViewPaths.Length == 0) return;
            FileSystemContentProvider provider;
            Type t = Configuration.ContentProviderTypeName != "" ? Type.GetType(Configuration.ContentProviderTypeName) : null;
            object[] args = { Context, Configuration.SearchPatterns, Configuration.ViewPaths, Configuration.UploadPaths, Configuration.DeletePaths, SelectedUrl, "" };
            provider = t != null ? (FileSystemContentProvider)Activator.CreateInstance(t, args) : new FileSystemContentProvider(Context, Configuration.SearchPatterns, Configuration.ViewPaths, Configuration.UploadPaths, Configuration.DeletePaths, SelectedUrl, "");
            DirectoryItem dir = provider.ResolveDirectory(ResolveUrl(Configuration.ViewPaths[0]));

            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            foreach (GridColumn c in Grid.Columns) if (!dt.Columns.Contains(c.DataField) && c.DataField != "") dt.Columns.Add(c.DataField);
            foreach (FileItem f in dir.Files)
            {
                DataRow r = dt.NewRow();
                string pick = OnClientItemSelected != "" ? "javascript:" + OnClientItemSelected + "('" + HttpUtility.JavaScriptStringEncode(f.Location) + "')"
                    : "javascript:" + Page.ClientScript.GetPostBackEventReference(this, f.Location);
                r["Name"] = "<a href=\"" + HttpUtility.HtmlAttributeEncode(pick) + "\">" + HttpUtility.HtmlEncode(f.Name) + "</a>";
                foreach (DictionaryEntry a in f.Attributes) if (dt.Columns.Contains(a.Key.ToString())) r[a.Key.ToString()] = a.Value;
                dt.Rows.Add(r);
            }
            if (Grid.Columns.FindByUniqueNameSafe("Name") == null)
                Grid.Columns.Insert(0, new GridTemplateColumn { UniqueName = "Name", DataField = "Name", HeaderText = "Name" });
            foreach (GridColumn c in Grid.Columns)
            {
                GridTemplateColumn tc = c as GridTemplateColumn;
                if (tc != null && tc.ItemTemplate == null && tc.DataField != "") tc.ItemTemplate = new MarkupCell(tc.DataField);
            }
            Grid.DataSource = dt;
            Grid.DataBind();
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        /// <summary>A cell that writes its value as markup: the name link, and the columns a provider fills
        /// from a file's attributes (such as a thumbnail's img).</summary>
        private class MarkupCell : ITemplate
        {
            private readonly string field;
            public MarkupCell(string field) { this.field = field; }

            public void InstantiateIn(Control container)
            {
                Literal text = new Literal();
                text.DataBinding += delegate
                {
                    GridItem item = text.NamingContainer as GridItem;
                    DataRowView row = item == null ? null : item.DataItem as DataRowView;
                    text.Text = row == null ? "" : Convert.ToString(row[field]);
                };
                container.Controls.Add(text);
            }
        }
    }
}
