// Stands in for Telerik.Web.UI's tree view and list box items, their drag-and-drop event arguments,
// the colour picker and the window. The tree draws its nodes as nested lists and the list box as a
// <select>; both keep their items in view state. No client script is drawn, so no drag-and-drop
// event is raised by the browser.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    [Serializable]
    public class RadTreeNode
    {
        public RadTreeNode() { Nodes = new RadTreeNodeCollection(this); }
        public RadTreeNode(string text) : this() { Text = text; }
        public RadTreeNode(string text, string value) : this(text) { Value = value; }

        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
        public string ImageUrl { get; set; } = "";
        public bool Expanded { get; set; }
        [NonSerialized] private object dataItem;
        public object DataItem { get { return dataItem; } set { dataItem = value; } }
        public RadTreeNodeCollection Nodes { get; private set; }
        public RadTreeNode ParentNode { get; internal set; }
        internal RadTreeNodeCollection Owner { get; set; }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        public void Remove() { if (Owner != null) Owner.Remove(this); }
    }

    [Serializable]
    public class RadTreeNodeCollection : List<RadTreeNode>
    {
        private readonly RadTreeNode parent;
        public RadTreeNodeCollection() { }
        public RadTreeNodeCollection(RadTreeNode parent) { this.parent = parent; }

        public new void Add(RadTreeNode node)
        {
            node.ParentNode = parent;
            node.Owner = this;
            base.Add(node);
        }

        public new bool Remove(RadTreeNode node)
        {
            node.Owner = null;
            node.ParentNode = null;
            return base.Remove(node);
        }
    }

    public partial class RadTreeView
    {
        private RadTreeNodeCollection nodes;
        public RadTreeNodeCollection Nodes
        {
            get
            {
                if (nodes == null) nodes = (RadTreeNodeCollection)ViewState["Nodes"] ?? new RadTreeNodeCollection();
                ViewState["Nodes"] = nodes;
                return nodes;
            }
        }
        public RadTreeNode SelectedNode { get; set; }
        public event EventHandler<RadTreeNodeDragDropEventArgs> NodeDrop;

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer) { RenderNodes(writer, Nodes); }

        private static void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection list)
        {
            if (list.Count == 0) return;
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (RadTreeNode node in list)
            {
                writer.AddAttribute("data-value", node.Value);
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (node.ImageUrl != "")
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, node.ImageUrl);
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                writer.WriteEncodedText(node.Text);
                RenderNodes(writer, node.Nodes);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        protected virtual void OnNodeDrop(RadTreeNodeDragDropEventArgs e) { if (NodeDrop != null) NodeDrop(this, e); }
    }

    [Serializable]
    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
        internal RadListBoxItemCollection Owner { get; set; }
        public void Remove() { if (Owner != null) Owner.Remove(this); }
    }

    [Serializable]
    public class RadListBoxItemCollection : List<RadListBoxItem>
    {
        public new void Add(RadListBoxItem item) { item.Owner = this; base.Add(item); }
        public new void Insert(int index, RadListBoxItem item) { item.Owner = this; base.Insert(Math.Min(index, Count), item); }
        public new bool Remove(RadListBoxItem item) { item.Owner = null; return base.Remove(item); }
    }

    public partial class RadListBox
    {
        private RadListBoxItemCollection items;
        public RadListBoxItemCollection Items
        {
            get
            {
                if (items == null)
                {
                    items = (RadListBoxItemCollection)ViewState["Items"] ?? new RadListBoxItemCollection();
                    foreach (RadListBoxItem item in items) item.Owner = items;
                }
                ViewState["Items"] = items;
                return items;
            }
        }
        public int SelectedIndex { get { return (int?)ViewState["SelectedIndex"] ?? -1; } set { ViewState["SelectedIndex"] = value; } }
        public event EventHandler<RadListBoxDroppedEventArgs> Dropped;

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Select; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute("size", "10");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, Items[i].Value);
                if (i == SelectedIndex) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(Items[i].Text);
                writer.RenderEndTag();
            }
        }

        protected virtual void OnDropped(RadListBoxDroppedEventArgs e) { if (Dropped != null) Dropped(this, e); }
    }

    public class RadTreeNodeDragDropEventArgs : EventArgs
    {
        public string HtmlElementID { get; set; } = "";
        public List<RadTreeNode> DraggedNodes { get; } = new List<RadTreeNode>();
        public RadTreeNode DestDragNode { get; set; }
    }

    public class RadListBoxDroppedEventArgs : EventArgs
    {
        public string HtmlElementID { get; set; } = "";
        public List<RadListBoxItem> SourceDragItems { get; } = new List<RadListBoxItem>();
    }

    /// <summary>Colour picker: a text box holding the colour as #RRGGBB that posts back.</summary>
    public class RadColorPicker : WebControl, IPostBackDataHandler
    {
        public RadColorPicker() : base(HtmlTextWriterTag.Input) { }

        public Color SelectedColor
        {
            get { return (Color?)ViewState["SelectedColor"] ?? Color.Empty; }
            set { ViewState["SelectedColor"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            Color c = SelectedColor;
            writer.AddAttribute(HtmlTextWriterAttribute.Value, c.IsEmpty ? "" : ColorTranslator.ToHtml(Color.FromArgb(c.R, c.G, c.B)));
            base.AddAttributesToRender(writer);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = (postCollection[postDataKey] ?? "").Trim();
            Color c = Color.Empty;
            if (posted != "")
            {
                try { c = ColorTranslator.FromHtml(posted); } catch (Exception) { return false; }
            }
            if (c.ToArgb() == SelectedColor.ToArgb() && c.IsEmpty == SelectedColor.IsEmpty) return false;
            SelectedColor = c;
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }

    /// <summary>A window: a panel shown in place.</summary>
    public class RadWindow : Panel
    {
        public string NavigateUrl { get; set; } = "";
        public bool VisibleOnPageLoad { get; set; }
    }
}
