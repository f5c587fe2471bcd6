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
            // Always renders a multi-select list, so several items can come back selected, whereas
            // Telerik's RadListBox defaults to single selection.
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
            if (string.IsNullOrEmpty(TransferToID)) return;
            foreach (string[] b in new[] { new[] { "$to", ">" }, new[] { "$from", "<" } })
            {
                w.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
                w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + b[0]);
                w.AddAttribute(HtmlTextWriterAttribute.Value, b[1]);
                w.RenderBeginTag(HtmlTextWriterTag.Input);
                w.RenderEndTag();
            }
        }

        /// <summary>ID of the list box the transfer buttons (shown when it is set) move the selected items to and back.</summary>
        public string TransferToID { get; set; }
        private string transfer;

        public bool LoadPostData(string key, NameValueCollection values)
        {
            // A selection pop-up's choice comes back as the field <name>$items ("value<TAB>text"
            // a line, written by the page's script), which replaces the items.
            string posted = values[UniqueID + "$items"];
            if (posted != null)
            {
                items = new RadListBoxItemCollection();
                foreach (string line in posted.Split('\n'))
                {
                    if (line == "") continue;
                    int tab = line.IndexOf('\t');
                    items.Add(tab < 0 ? new RadListBoxItem(line, line) : new RadListBoxItem(line.Substring(tab + 1), line.Substring(0, tab)));
                }
            }
            string[] sel = values.GetValues(key) ?? new string[0];
            foreach (RadListBoxItem i in items) i.Selected = Array.IndexOf(sel, i.Value) >= 0;
            transfer = values[UniqueID + "$to"] != null ? "to" : values[UniqueID + "$from"] != null ? "from" : null;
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
        public List<RadComboBoxItem> CheckedItems { get { return items.FindAll(i => i.Checked); } }
        public int SelectedIndex
        {
            get { return items.FindIndex(i => i.Selected); }
            set { for (int i = 0; i < items.Count; i++) items[i].Selected = i == value; }
        }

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
        /// <summary>With check boxes (or a handler of ItemChecked) each item is a check box; else one is chosen.</summary>
        public bool CheckBoxes { get; set; }
        public event EventHandler<RadComboBoxItemEventArgs> ItemChecked;
        private readonly List<RadComboBoxItem> changed = new List<RadComboBoxItem>();
        private bool Checking { get { return CheckBoxes || ItemChecked != null; } }

        protected override void OnPreRender(EventArgs e) { base.OnPreRender(e); if (Page != null) Page.RegisterRequiresPostBack(this); }
        protected override void Render(HtmlTextWriter w)
        {
            w.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            if (Checking)
            {
                w.RenderBeginTag(HtmlTextWriterTag.Span);
                w.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
                w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                w.RenderBeginTag(HtmlTextWriterTag.Input);
                w.RenderEndTag();
                for (int i = 0; i < items.Count; i++)
                {
                    w.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                    w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$c");
                    w.AddAttribute(HtmlTextWriterAttribute.Value, i.ToString());
                    if (items[i].Checked) w.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                    if (ItemChecked != null && Page != null) w.AddAttribute(HtmlTextWriterAttribute.Onclick, Page.ClientScript.GetPostBackEventReference(this, ""));
                    w.RenderBeginTag(HtmlTextWriterTag.Input);
                    w.RenderEndTag();
                    w.WriteEncodedText(items[i].Text ?? "");
                    w.Write(" ");
                }
                w.RenderEndTag();
                return;
            }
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
            if (v == null) return false;
            if (!Checking) { SelectedValue = v; return false; }
            HashSet<string> on = new HashSet<string>(values.GetValues(UniqueID + "$c") ?? new string[0]);
            changed.Clear();
            for (int i = 0; i < items.Count; i++)
                if (on.Contains(i.ToString()) != items[i].Checked) { items[i].Checked = !items[i].Checked; changed.Add(items[i]); }
            return changed.Count > 0;
        }
        public void RaisePostDataChangedEvent()
        {
            if (ItemChecked != null) foreach (RadComboBoxItem i in changed) ItemChecked(this, new RadComboBoxItemEventArgs(i));
        }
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
            // Any text that parses is taken with no MinDate or MaxDate check, unlike Telerik's
            // picker, whose MinDate and MaxDate bound the accepted dates by default. Text that
            // doesn't parse clears the date.
            SelectedDate = DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
            return false;
        }
        public void RaisePostDataChangedEvent() { }
    }

    public class RadTimePicker : RadDatePicker
    {
        protected override string Format { get { return "HH:mm"; } }
        public TimeViewSettings TimeView { get; } = new TimeViewSettings();
    }

    public class RadListBoxDroppedEventArgs : EventArgs
    {
        public string HtmlElementID { get; set; } = "";
        public List<RadListBoxItem> SourceDragItems { get; } = new List<RadListBoxItem>();
    }
}
