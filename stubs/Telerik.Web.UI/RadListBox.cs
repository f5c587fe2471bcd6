// Stands in for Telerik.Web.UI's list box: a plain <select multiple> that posts back. Its items
// (text, value) are kept in view state; the posted selection marks the selected items. With
// TransferToID set it shows two buttons that move the selected items to that list box and back.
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

        /// <summary>ID of the list box the transfer buttons move items to.</summary>
        public string TransferToID { get; set; }

        private string transfer;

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

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            if (string.IsNullOrEmpty(TransferToID)) return;
            foreach (string[] b in new[] { new[] { "$to", ">" }, new[] { "$from", "<" } })
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + b[0]);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, b[1]);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string[] selected = postCollection.GetValues(postDataKey) ?? new string[0];
            var set = new HashSet<string>(selected);
            foreach (RadListBoxItem item in items) item.Selected = set.Contains(item.Value);
            transfer = postCollection[UniqueID + "$to"] != null ? "to" : postCollection[UniqueID + "$from"] != null ? "from" : null;
            return transfer != null;
        }

        public void RaisePostDataChangedEvent()
        {
            RadListBox other = NamingContainer == null ? null : NamingContainer.FindControl(TransferToID) as RadListBox;
            if (other == null) return;
            RadListBox from = transfer == "to" ? this : other, to = transfer == "to" ? other : this;
            foreach (RadListBoxItem item in from.Items.FindAll(i => i.Selected))
            {
                from.Items.Remove(item);
                item.Selected = false;
                to.Items.Add(item);
            }
        }
    }
}
