// Stands in for Telerik.Web.UI's combo box with check boxes: one check box an item; a checked change
// posts back and raises ItemChecked for the item. Items and their checked state are kept in view state.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadComboBoxItem
    {
        public RadComboBoxItem() { }
        public RadComboBoxItem(string text) : this(text, text) { }
        public RadComboBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Checked { get; set; }
        public bool Selected { get; set; }
    }

    public class RadComboBoxItemCollection : List<RadComboBoxItem> { }

    public class RadComboBoxItemEventArgs : EventArgs
    {
        public RadComboBoxItemEventArgs(RadComboBoxItem item) { Item = item; }
        public RadComboBoxItem Item { get; private set; }
    }

    public delegate void RadComboBoxItemEventHandler(object sender, RadComboBoxItemEventArgs e);

    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        readonly RadComboBoxItemCollection items = new RadComboBoxItemCollection();
        readonly List<RadComboBoxItem> changed = new List<RadComboBoxItem>();

        public RadComboBox() : base(HtmlTextWriterTag.Span) { }

        public RadComboBoxItemCollection Items { get { return items; } }

        public List<RadComboBoxItem> CheckedItems { get { return items.FindAll(i => i.Checked); } }

        public int SelectedIndex
        {
            get { return items.FindIndex(i => i.Selected); }
            set { for (int i = 0; i < items.Count; i++) items[i].Selected = i == value; }
        }

        public event RadComboBoxItemEventHandler ItemChecked;

        protected override void LoadViewState(object savedState)
        {
            object[] state = (object[])savedState;
            base.LoadViewState(state[0]);
            items.Clear();
            string[] s = (string[])state[1];
            for (int i = 0; i + 3 < s.Length; i += 4)
                items.Add(new RadComboBoxItem(s[i], s[i + 1]) { Checked = s[i + 2] == "1", Selected = s[i + 3] == "1" });
        }

        protected override object SaveViewState()
        {
            var s = new List<string>();
            foreach (RadComboBoxItem i in items) { s.Add(i.Text); s.Add(i.Value); s.Add(i.Checked ? "1" : "0"); s.Add(i.Selected ? "1" : "0"); }
            return new object[] { base.SaveViewState(), s.ToArray() };
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int i = 0; i < items.Count; i++)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, i.ToString());
                if (items[i].Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                if (Page != null) writer.AddAttribute(HtmlTextWriterAttribute.Onclick, Page.ClientScript.GetPostBackEventReference(this, ""));
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                writer.WriteEncodedText(items[i].Text ?? "");
                writer.Write(" ");
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!Enabled) return false;
            var on = new HashSet<string>(postCollection.GetValues(UniqueID) ?? new string[0]);
            changed.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                bool c = on.Contains(i.ToString());
                if (c != items[i].Checked) { items[i].Checked = c; changed.Add(items[i]); }
            }
            return changed.Count > 0;
        }

        public void RaisePostDataChangedEvent()
        {
            if (ItemChecked != null) foreach (RadComboBoxItem i in changed) ItemChecked(this, new RadComboBoxItemEventArgs(i));
        }
    }
}
