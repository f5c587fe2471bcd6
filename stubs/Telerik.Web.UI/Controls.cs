// Stands in for Telerik.Web.UI's tree view, list box and file explorer controls. The data layer only
// sets their font and colour, so they are plain web controls here; the list box renders its items.
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTreeView : WebControl { }
    /// <summary>A list box: its items render as a multiple-choice select list.</summary>
    public class RadListBox : WebControl
    {
        public RadListBox() : base(System.Web.UI.HtmlTextWriterTag.Select) { }
        public System.Collections.Generic.List<RadListBoxItem> Items { get; } = new System.Collections.Generic.List<RadListBoxItem>();

        protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
        {
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Multiple, "multiple");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
        {
            foreach (RadListBoxItem item in Items)
            {
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Value, item.Value);
                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
            }
        }
    }
    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
    }
    public class RadFileExplorer : WebControl { }
}
