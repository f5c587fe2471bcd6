// Stands in for Telerik.Web.UI (the RadEditor rich-text editor and its settings types, RecurrenceState). The editor
// renders a plain <textarea> that posts back: Content round-trips through the post and view state.
// The file-manager, filter, module and tools-file settings are kept as plain values.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    [Flags]
    public enum EditorStripFormattingOptions { None = 0, NoneSupressCleanMessage = 1, MSWord = 2, MSWordNoFonts = 4, MSWordRemoveAll = 8, Css = 16, Font = 32, Span = 64, AllExceptNewLines = 128, All = 256 }

    [Flags]
    public enum EditorFilters
    {
        None = 0, RemoveScripts = 1, MakeUrlsAbsolute = 2, FixUlBoldItalic = 4, IECleanAnchors = 8, FixEnclosingP = 16,
        MozEmStrong = 32, ConvertFontToSpan = 64, ConvertToXhtml = 128, IndentHTMLContent = 256, OptimizeSpans = 512,
        ConvertCharactersToEntities = 1024, EncodeScripts = 2048, ConvertTags = 4096, PdfExportFilter = 8192,
        DefaultFilters = RemoveScripts | FixUlBoldItalic | IECleanAnchors | FixEnclosingP | MozEmStrong | ConvertFontToSpan | ConvertToXhtml | IndentHTMLContent | OptimizeSpans | ConvertCharactersToEntities | ConvertTags
    }

    /// <summary>An appointment's place in a recurring series (the absence data calls take it).</summary>
    public enum RecurrenceState { None, NotRecurring, Master, Occurrence, Exception }

    public class EditorModule { public string Name { get; set; } }

    public class FileManagerDialogConfiguration
    {
        public int MaxUploadFileSize { get; set; } = 204800;
        public string[] ViewPaths { get; set; } = new string[0];
        public string[] UploadPaths { get; set; } = new string[0];
        public string[] DeletePaths { get; set; } = new string[0];
    }

    public partial class RadEditor : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// The editor is a plain textarea with no toolbar, design view or preview area, unlike
        /// Telerik's RadEditor. ContentFilters, StripFormattingOptions, Modules, the manager
        /// dialogs, Skin and the client event names are kept, but nothing reads them, so posted
        /// markup is stored exactly as it arrives.
        /// </summary>
        public RadEditor() : base(HtmlTextWriterTag.Textarea) { }

        public string Content
        {
            get { return (string)ViewState["Content"] ?? ""; }
            set { ViewState["Content"] = value; }
        }

        /// <summary>The content as plain text: tags dropped, entities decoded.</summary>
        public string Text
        {
            get { return HttpUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(Content, "<[^>]*>", "")); }
        }

        public string ToolsFile { get; set; } = "";
        /// <summary>Preview alone shows the content read-only.</summary>
        public string Skin { get; set; } = "";
        public bool EnableResize { get; set; } = true;
        public bool AutoResizeHeight { get; set; }
        public string OnClientLoad { get; set; } = "";
        public string OnClientCommandExecuting { get; set; } = "";
        public string OnClientModeChange { get; set; } = "";
        public EditModes EditModes { get; set; } = EditModes.All;
        public EditorToolbarMode ToolbarMode { get; set; } = EditorToolbarMode.Default;

        public EditorStripFormattingOptions StripFormattingOptions { get; set; }
        public EditorFilters ContentFilters { get; set; } = EditorFilters.DefaultFilters;
        public List<EditorModule> Modules { get; } = new List<EditorModule>();

        public FileManagerDialogConfiguration DocumentManager { get; } = new FileManagerDialogConfiguration();
        public FileManagerDialogConfiguration MediaManager { get; } = new FileManagerDialogConfiguration();
        public FileManagerDialogConfiguration ImageManager { get; } = new FileManagerDialogConfiguration();
        public FileManagerDialogConfiguration FlashManager { get; } = new FileManagerDialogConfiguration();
        public FileManagerDialogConfiguration SilverlightManager { get; } = new FileManagerDialogConfiguration();
        public FileManagerDialogConfiguration TemplateManager { get; } = new FileManagerDialogConfiguration();

        /// <summary>The tools file only configures toolbars, which the plain editor does not draw.</summary>
        public void EnsureToolsFileLoaded() { }
        public void EnableFilter(EditorFilters filter) { ContentFilters |= filter; }
        public void DisableFilter(EditorFilters filter) { ContentFilters &= ~filter; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (EditModes == EditModes.Preview) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(HttpUtility.HtmlEncode(Content));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Content) return false;
            Content = posted;
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }
}

// Namespaces the callers import; nothing in them is called.
namespace Telerik.Web.UI.Editor.DialogControls { internal class Placeholder { } }
namespace Telerik.Web.UI.WebControls { internal class Placeholder { } }
