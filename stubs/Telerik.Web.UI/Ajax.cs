// Stands in for Telerik.Web.UI's AJAX panels, loading panel, window manager, tool tip, colour picker and
// the editor's mode enums, and the list box's items.
// The pages declare them and the colour picker's chosen colour is read and set; the others are plain
// web controls here, and their content posts back through ASP.NET.
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadAjaxPanel : Panel { }
    public class RadAjaxLoadingPanel : Panel { }
    public class RadWindowManager : WebControl { }
    public enum ToolTipPosition { TopLeft, TopCenter, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public class RadToolTip : Panel
    {
        public string TargetControlID { get; set; } = "";
        public ToolTipPosition Position { get; set; } = ToolTipPosition.BottomCenter;
        public string Text { get; set; } = "";

        // The tip shows as the title of its target: the text is rendered there by the browser.
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            var target = NamingContainer == null ? null : NamingContainer.FindControl(TargetControlID) as WebControl;
            if (target != null) target.ToolTip = Text;
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer) { }
    }

    [System.Flags]
    public enum EditModes { Design = 1, Html = 2, Preview = 4, All = 7 }
    public enum EditorToolbarMode { Default, Floating, PageTop, ShowOnFocus, RibbonBar, RibbonBarFloating, RibbonBarPageTop, RibbonBarShowOnFocus }

    public class RadColorPicker : WebControl
    {
        public Color SelectedColor
        {
            get { object o = ViewState["SelectedColor"]; return o == null ? Color.Empty : (Color)o; }
            set { ViewState["SelectedColor"] = value; }
        }
    }

    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
    }

    // The list box keeps its items in view state and shows them as a list.
    public partial class RadListBox
    {
        readonly List<RadListBoxItem> items = new List<RadListBoxItem>();
        public List<RadListBoxItem> Items { get { return items; } }

        protected override object SaveViewState()
        {
            var pairs = new List<string>();
            foreach (var i in items) { pairs.Add(i.Text); pairs.Add(i.Value); }
            return new Pair(base.SaveViewState(), pairs.ToArray());
        }

        protected override void LoadViewState(object state)
        {
            var p = state as Pair;
            if (p == null) { base.LoadViewState(state); return; }
            base.LoadViewState(p.First);
            var a = (string[])p.Second;
            items.Clear();
            for (int i = 0; i + 1 < a.Length; i += 2) items.Add(new RadListBoxItem(a[i], a[i + 1]));
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Select; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Multiple, "multiple");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (var i in items)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, i.Value);
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(i.Text);
                writer.RenderEndTag();
            }
        }
    }
}
