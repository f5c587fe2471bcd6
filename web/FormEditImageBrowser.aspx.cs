/*
 * Configures an image-browsing page so that each listed .jpg, .gif or .png file carries an HTML
 * thumbnail. The nested content provider resolves a directory through the base file-system
 * provider, then adds an encoded img tag to each matching file as a Thumb attribute. Every load
 * checks the admin login and rebuilds a Thumb grid column whose data field matches that attribute.
 * The first load also applies the application font and registers the provider with fileImg by its
 * type name.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI.Widgets;
using Telerik.Web.UI;
using System.Collections.Generic;





public partial class FormEditImageBrowser : System.Web.UI.Page
{
    /// <summary>
    /// Content provider that keeps the base file-system behavior and only decorates the files it
    /// returns.
    /// </summary>
    public class CustomColumnsContentProvider : FileSystemContentProvider
    {
        public CustomColumnsContentProvider(HttpContext context, string[] searchPatterns, string[] viewPaths, string[] uploadPaths, string[] deletePaths, string selectedUrl, string selectedItemTag) :
            base(context, searchPatterns, viewPaths, uploadPaths, deletePaths, selectedUrl, selectedItemTag)
        {
        }

        /// <summary>
        /// Extensions are compared with plain string equality, which is case-sensitive, so
        /// photo.JPG gets no Thumb attribute.
        /// </summary>
        public override DirectoryItem ResolveDirectory(string path)
        {
            DirectoryItem directoryitem = base.ResolveDirectory(path);
            foreach (FileItem fileName in directoryitem.Files)
            {
                string[] strExtensions = new string[] { ".jpg", ".gif", ".png" };
                if (strExtensions.Contains(fileName.Extension))
                {
                    string strPath = fileName.Location;
                    // Path and name are HTML-encoded so that quotes or angle brackets in them
                    // cannot break the generated tag.
                    string strImgCode = "<img src=\"" + HttpUtility.HtmlEncode(strPath) + "\" title=\"" + HttpUtility.HtmlEncode(fileName.Name) + "\" class='thumbImages'/>";
                    fileName.Attributes.Add("Thumb", strImgCode);
                }
            }
            return directoryitem;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (IsPostBack == false)
        {
            LayUtil.SetFont(form1, Application);
            // The assembly-qualified name includes the assembly, so the provider type can be
            // located from the name alone.
            fileImg.Configuration.ContentProviderTypeName = typeof(CustomColumnsContentProvider).AssemblyQualifiedName;
        }
        // Runs on postbacks as well, so the column exists on every request.
        AddThumbnailColumn();
    }

    private void AddGridColumn(string name, string uniqueName, bool sortable)
    {
        // Removing any column with the same unique name first keeps repeated calls from adding
        // duplicates.
        RemoveGridColumn(uniqueName);
        GridTemplateColumn templateColumn = new GridTemplateColumn();
        templateColumn.HeaderText = name;
        if (sortable)
        {
            // Only sortable columns get a sort expression; the thumbnail column passes false.
            templateColumn.SortExpression = uniqueName;
        }
        templateColumn.UniqueName = uniqueName;
        templateColumn.DataField = uniqueName;
        fileImg.Grid.Columns.Add(templateColumn);
    }

    private void RemoveGridColumn(string uniqueName)
    {
        // The safe lookup is used because the column may not exist yet; it is repeated to fetch
        // the column for removal.
        if (!Object.Equals(fileImg.Grid.Columns.FindByUniqueNameSafe(uniqueName), null))
        {
            fileImg.Grid.Columns.Remove(fileImg.Grid.Columns.FindByUniqueNameSafe(uniqueName));
        }
    }
    private void AddThumbnailColumn()
    {
        AddGridColumn("Thumb", "Thumb", false);
    }
}
