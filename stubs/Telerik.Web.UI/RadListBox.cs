// Stands in for Telerik.Web.UI's list box items: the list box draws its items as a multi-select list
// that posts back which are selected.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text) { Text = text; Value = text; }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
        public bool Checked { get; set; }
    }

    public class RadListBoxItemCollection : List<RadListBoxItem> { }

    public partial class RadListBox : IPostBackDataHandler
    {
        private RadListBoxItemCollection items = new RadListBoxItemCollection();
        public RadListBoxItemCollection Items { get { return items; } }
        public object DataSource { get; set; }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Select; } }

        protected override void AddAttributesToRender(HtmlTextWriter w)
        {
            w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            w.AddAttribute("multiple", "multiple");
            base.AddAttributesToRender(w);
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            foreach (RadListBoxItem i in items)
                w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(i.Value) + "\"" + (i.Selected ? " selected=\"selected\"" : "") + ">" + HttpUtility.HtmlEncode(i.Text) + "</option>");
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        /// <summary>The items live in view state so that the posted selection finds them again.</summary>
        protected override object SaveViewState()
        {
            var list = new List<string>();
            foreach (RadListBoxItem i in items) { list.Add(i.Text); list.Add(i.Value); }
            return new Pair(base.SaveViewState(), list.ToArray());
        }

        protected override void LoadViewState(object state)
        {
            Pair p = state as Pair;
            if (p == null) { base.LoadViewState(state); return; }
            base.LoadViewState(p.First);
            string[] a = p.Second as string[];
            items = new RadListBoxItemCollection();
            if (a != null) for (int i = 0; i + 1 < a.Length; i += 2) items.Add(new RadListBoxItem(a[i], a[i + 1]));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string[] sel = postCollection.GetValues(postDataKey) ?? new string[0];
            foreach (RadListBoxItem i in items) i.Selected = Array.IndexOf(sel, i.Value) >= 0;
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
