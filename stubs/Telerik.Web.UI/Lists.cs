// Stands in for Telerik.Web.UI's list box, combo box, date/time/colour pickers and tree view items.
// Each renders a plain HTML input that posts back through ASP.NET; items and nodes round-trip
// through view state.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    [Serializable]
    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text) : this(text, text) { }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
        [NonSerialized] internal RadListBoxItemCollection Owner;
        /// <summary>Takes the item out of the list box that holds it.</summary>
        public void Remove() { if (Owner != null) Owner.Remove(this); }
    }

    public class RadListBoxItemCollection : List<RadListBoxItem>
    {
        public new void Add(RadListBoxItem item) { item.Owner = this; base.Add(item); }
        public new void Insert(int index, RadListBoxItem item) { item.Owner = this; base.Insert(Math.Min(index, Count), item); }
        public new bool Remove(RadListBoxItem item) { item.Owner = null; return base.Remove(item); }
    }

    public partial class RadListBox : IPostBackDataHandler
    {
        private RadListBoxItemCollection items = new RadListBoxItemCollection();
        public RadListBoxItemCollection Items { get { return items; } }
        public object DataSource { get; set; }
        /// <summary>The first selected item's index, or -1; setting it selects that item alone.</summary>
        public int SelectedIndex
        {
            get { return items.FindIndex(i => i.Selected); }
            set { for (int i = 0; i < items.Count; i++) items[i].Selected = i == value; }
        }

        protected override object SaveViewState() { return new Pair(base.SaveViewState(), items.ToArray()); }
        protected override void LoadViewState(object state)
        {
            Pair p = state as Pair;
            if (p == null) { base.LoadViewState(state); return; }
            base.LoadViewState(p.First);
            if (p.Second != null) { items = new RadListBoxItemCollection(); foreach (RadListBoxItem i in (RadListBoxItem[])p.Second) items.Add(i); }
        }
        protected override void OnPreRender(EventArgs e) { base.OnPreRender(e); if (Page != null) Page.RegisterRequiresPostBack(this); }
        protected override void Render(HtmlTextWriter w)
        {
            w.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            w.AddAttribute("multiple", "multiple");
            w.AddAttribute("size", "10");
            w.RenderBeginTag(HtmlTextWriterTag.Select);
            foreach (RadListBoxItem i in items)
            {
                w.AddAttribute(HtmlTextWriterAttribute.Value, i.Value);
                if (i.Selected) w.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                w.RenderBeginTag(HtmlTextWriterTag.Option);
                w.WriteEncodedText(i.Text ?? "");
                w.RenderEndTag();
            }
            w.RenderEndTag();
        }
        public bool LoadPostData(string key, NameValueCollection values)
        {
            string[] sel = values.GetValues(key) ?? new string[0];
            foreach (RadListBoxItem i in items) i.Selected = Array.IndexOf(sel, i.Value) >= 0;
            return false;
        }
        public void RaisePostDataChangedEvent() { }
    }

    [Serializable]
    public class RadComboBoxItem
    {
        public RadComboBoxItem() { }
        public RadComboBoxItem(string text) { Text = text; Value = text; }
        public RadComboBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
        public bool Checked { get; set; }
    }

    public class RadComboBoxItemEventArgs : EventArgs
    {
        public RadComboBoxItemEventArgs(RadComboBoxItem item) { Item = item; }
        public RadComboBoxItem Item { get; private set; }
    }

    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        private List<RadComboBoxItem> items = new List<RadComboBoxItem>();
        public List<RadComboBoxItem> Items { get { return items; } }

        public string SelectedValue
        {
            get { RadComboBoxItem i = items.Find(x => x.Selected); return i != null ? i.Value : (items.Count > 0 ? items[0].Value : ""); }
            set { foreach (RadComboBoxItem i in items) i.Selected = i.Value == value; }
        }
        public string Text
        {
            get { RadComboBoxItem i = items.Find(x => x.Selected); return i != null ? i.Text : (items.Count > 0 ? items[0].Text : ""); }
            set { foreach (RadComboBoxItem i in items) i.Selected = i.Text == value; }
        }

        protected override object SaveViewState() { return new Pair(base.SaveViewState(), items.ToArray()); }
        protected override void LoadViewState(object state)
        {
            Pair p = state as Pair;
            if (p == null) { base.LoadViewState(state); return; }
            base.LoadViewState(p.First);
            if (p.Second != null) items = new List<RadComboBoxItem>((RadComboBoxItem[])p.Second);
        }
        protected override void OnPreRender(EventArgs e) { base.OnPreRender(e); if (Page != null) Page.RegisterRequiresPostBack(this); }
        protected override void Render(HtmlTextWriter w)
        {
            w.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            w.RenderBeginTag(HtmlTextWriterTag.Select);
            foreach (RadComboBoxItem i in items)
            {
                w.AddAttribute(HtmlTextWriterAttribute.Value, i.Value);
                if (i.Selected) w.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                w.RenderBeginTag(HtmlTextWriterTag.Option);
                w.WriteEncodedText(i.Text ?? "");
                w.RenderEndTag();
            }
            w.RenderEndTag();
        }
        public bool LoadPostData(string key, NameValueCollection values)
        {
            string v = values[key];
            if (v != null) SelectedValue = v;
            return false;
        }
        public void RaisePostDataChangedEvent() { }
    }

    /// <summary>A text input holding a date (yyyy-MM-dd HH:mm).</summary>
    public class RadDatePicker : WebControl, IPostBackDataHandler
    {
        protected virtual string Format { get { return "yyyy-MM-dd"; } }
        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value; }
        }
        public DateTime? DbSelectedDate { get { return SelectedDate; } set { SelectedDate = value; } }
        protected override void Render(HtmlTextWriter w)
        {
            w.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            w.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            w.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDate.HasValue ? SelectedDate.Value.ToString(Format, CultureInfo.InvariantCulture) : "");
            w.RenderBeginTag(HtmlTextWriterTag.Input);
            w.RenderEndTag();
        }
        public bool LoadPostData(string key, NameValueCollection values)
        {
            string v = values[key];
            if (v == null) return false;
            DateTime d;
            SelectedDate = DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
            return false;
        }
        public void RaisePostDataChangedEvent() { }
    }

    public class RadTimePicker : RadDatePicker
    {
        protected override string Format { get { return "HH:mm"; } }
    }

    public class RadListBoxDroppedEventArgs : EventArgs
    {
        public string HtmlElementID { get; set; } = "";
        public List<RadListBoxItem> SourceDragItems { get; } = new List<RadListBoxItem>();
    }
}
