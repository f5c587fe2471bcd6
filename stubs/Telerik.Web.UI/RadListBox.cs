// Stands in for Telerik.Web.UI's RadListBox: a list of text/value items kept in view state and
// rendered as a plain <select size> list.
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    [Serializable]
    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
    }

    public class RadListBox : WebControl
    {
        public RadListBox() : base(HtmlTextWriterTag.Select) { }

        public List<RadListBoxItem> Items
        {
            get
            {
                List<RadListBoxItem> items = ViewState["Items"] as List<RadListBoxItem>;
                if (items == null) { items = new List<RadListBoxItem>(); ViewState["Items"] = items; }
                return items;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Size, "4");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (RadListBoxItem item in Items)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value ?? "");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text ?? "");
                writer.RenderEndTag();
            }
        }
    }

    public enum ToolTipPosition { TopLeft, TopCenter, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>Stands in for RadToolTip: its text becomes the title of the control it targets.</summary>
    public class RadToolTip : WebControl
    {
        public string TargetControlID { get; set; }
        public ToolTipPosition Position { get; set; }
        public string Text { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WebControl target = NamingContainer == null ? null : NamingContainer.FindControl(TargetControlID ?? "") as WebControl;
            if (target != null) target.ToolTip = Text;
        }

        protected override void Render(HtmlTextWriter writer) { }
    }
}
