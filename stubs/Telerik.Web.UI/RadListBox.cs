// Stands in for Telerik.Web.UI's list box: a plain <select multiple> that posts back. Its items
// (text, value) are kept in view state; the posted selection marks the selected items.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text) : this(text, text) { }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
    }

    public class RadListBoxItemCollection : List<RadListBoxItem> { }

    public class RadListBox : WebControl, IPostBackDataHandler
    {
        readonly RadListBoxItemCollection items = new RadListBoxItemCollection();

        public RadListBox() : base(HtmlTextWriterTag.Select) { }

        public RadListBoxItemCollection Items { get { return items; } }

        public object DataSource { get; set; }

        protected override void LoadViewState(object savedState)
        {
            object[] state = (object[])savedState;
            base.LoadViewState(state[0]);
            items.Clear();
            string[] pairs = (string[])state[1];
            for (int i = 0; i + 1 < pairs.Length; i += 2) items.Add(new RadListBoxItem(pairs[i], pairs[i + 1]));
        }

        protected override object SaveViewState()
        {
            var pairs = new List<string>();
            foreach (RadListBoxItem item in items) { pairs.Add(item.Text); pairs.Add(item.Value); }
            return new object[] { base.SaveViewState(), pairs.ToArray() };
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Multiple, "multiple");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (RadListBoxItem item in items)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value ?? "");
                if (item.Selected) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text ?? "");
                writer.RenderEndTag();
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string[] selected = postCollection.GetValues(postDataKey) ?? new string[0];
            var set = new HashSet<string>(selected);
            foreach (RadListBoxItem item in items) item.Selected = set.Contains(item.Value);
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
