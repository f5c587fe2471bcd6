// Stands in for Telerik.Web.UI's tree view (nodes, click and drop events), list box items, colour
// picker, window and chart types that the library and change-type pages, the comment pages and the
// form editor use. The tree draws nested lists whose node links post back a click; its nodes are kept
// in view state. A drop is posted back as "d:source|destination" (the pages also take it through their
// own hidden fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTreeNode
    {
        public RadTreeNode() { Nodes = new RadTreeNodeCollection(this); }
        public RadTreeNode(string text, string value) : this() { Text = text; Value = value; }

        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public string ImageUrl { get; set; } = "";
        public string NavigateUrl { get; set; } = "";
        public bool Expanded { get; set; }
        public bool AllowDrag { get; set; } = true;
        public bool AllowDrop { get; set; } = true;
        public RadTreeNodeCollection Nodes { get; }
        public RadTreeNode ParentNode { get; internal set; }
        internal RadTreeView TreeView { get; set; }
        internal RadTreeNodeCollection Owner { get; set; }

        public bool Selected
        {
            get { RadTreeView t = Tree; return t != null && t.SelectedNode == this; }
            set
            {
                RadTreeView t = Tree;
                if (t == null) return;
                if (value) t.SelectedNode = this;
                else if (t.SelectedNode == this) t.SelectedNode = null;
            }
        }

        internal RadTreeView Tree { get { RadTreeNode n = this; while (n.ParentNode != null) n = n.ParentNode; return n.TreeView; } }

        public int Level { get { int l = 0; for (RadTreeNode n = ParentNode; n != null; n = n.ParentNode) l++; return l; } }
        public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
        public RadTreeNode Next { get { int i = Index; return (Owner != null && i >= 0 && i + 1 < Owner.Count) ? Owner[i + 1] : null; } }
        public RadTreeNode Prev { get { int i = Index; return (Owner != null && i > 0) ? Owner[i - 1] : null; } }

        public bool IsAncestorOf(RadTreeNode node)
        {
            for (RadTreeNode n = node == null ? null : node.ParentNode; n != null; n = n.ParentNode)
                if (n == this) return true;
            return false;
        }

        public void ExpandParentNodes()
        {
            for (RadTreeNode n = ParentNode; n != null; n = n.ParentNode) n.Expanded = true;
        }

        internal IEnumerable<RadTreeNode> Descendants()
        {
            foreach (RadTreeNode c in Nodes)
            {
                yield return c;
                foreach (RadTreeNode d in c.Descendants()) yield return d;
            }
        }
    }

    /// <summary>A node list; like the library's, it is a state-managed collection (callers clear it as one).</summary>
    public class RadTreeNodeCollection : StateManagedCollection
    {
        private readonly RadTreeNode parent;
        private readonly RadTreeView tree;
        internal RadTreeNodeCollection(RadTreeNode parent) { this.parent = parent; }
        internal RadTreeNodeCollection(RadTreeView tree) { this.tree = tree; }

        public RadTreeNode this[int index] { get { return (RadTreeNode)((IList)this)[index]; } }
        public int IndexOf(RadTreeNode node) { return ((IList)this).IndexOf(node); }
        public RadTreeNode[] ToArray() { RadTreeNode[] a = new RadTreeNode[Count]; CopyTo(a, 0); return a; }

        private void Attach(RadTreeNode node)
        {
            node.ParentNode = parent;
            node.TreeView = tree;
            node.Owner = this;
        }

        private static void Detach(RadTreeNode node)
        {
            RadTreeView t = node.Tree;
            if (t != null && (t.SelectedNode == node || node.IsAncestorOf(t.SelectedNode))) t.SelectedNode = null;
            node.ParentNode = null;
            node.TreeView = null;
            node.Owner = null;
        }

        public void Add(RadTreeNode node) { Attach(node); ((IList)this).Add(node); }
        public void Insert(int index, RadTreeNode node) { Attach(node); ((IList)this).Insert(index, node); }
        public void Remove(RadTreeNode node) { if (IndexOf(node) < 0) return; Detach(node); ((IList)this).Remove(node); }

        protected override void OnClear()
        {
            foreach (RadTreeNode n in ToArray()) Detach(n);
            base.OnClear();
        }

        protected override object CreateKnownType(int index) { return new RadTreeNode(); }
        protected override Type[] GetKnownTypes() { return new[] { typeof(RadTreeNode) }; }
        protected override void SetDirtyObject(object o) { }
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; }
    }
    public delegate void RadTreeNodeEventHandler(object sender, RadTreeNodeEventArgs e);

    public class RadTreeNodeDragDropEventArgs : EventArgs
    {
        public RadTreeNode SourceDragNode { get; set; }
        public RadTreeNode DestDragNode { get; set; }
        public List<RadTreeNode> DraggedNodes { get; } = new List<RadTreeNode>();
    }
    public delegate void RadTreeNodeDragDropEventHandler(object sender, RadTreeNodeDragDropEventArgs e);

    public partial class RadTreeView : IPostBackEventHandler
    {
        private RadTreeNodeCollection nodes;
        private RadTreeNode selected;

        public RadTreeNodeCollection Nodes { get { return nodes ?? (nodes = new RadTreeNodeCollection(this)); } }
        public bool EnableDragAndDrop { get; set; }
        public string OnClientNodeClicked { get; set; } = "";
        public string OnClientNodeDropping { get; set; } = "";

        public RadTreeNode SelectedNode
        {
            get { return selected; }
            internal set { selected = value; }
        }

        public event RadTreeNodeEventHandler NodeClick;
        public event RadTreeNodeDragDropEventHandler NodeDrop;

        private IEnumerable<RadTreeNode> All()
        {
            foreach (RadTreeNode n in Nodes)
            {
                yield return n;
                foreach (RadTreeNode d in n.Descendants()) yield return d;
            }
        }

        public RadTreeNode FindNodeByValue(string value)
        {
            foreach (RadTreeNode n in All()) if (n.Value == value) return n;
            return null;
        }

        public RadTreeNode FindNodeByText(string text)
        {
            foreach (RadTreeNode n in All()) if (n.Text == text) return n;
            return null;
        }

        public void ExpandAllNodes() { foreach (RadTreeNode n in All()) n.Expanded = true; }
        public void CollapseAllNodes() { foreach (RadTreeNode n in All()) n.Expanded = false; }

        private static object Save(RadTreeNode n)
        {
            List<object> kids = new List<object>();
            foreach (RadTreeNode c in n.Nodes) kids.Add(Save(c));
            return new object[] { n.Text, n.Value, n.Expanded, n.ToolTip, n.ImageUrl, n.NavigateUrl, kids.ToArray() };
        }

        private RadTreeNode Load(object state, RadTreeNodeCollection into, string selValue, ref RadTreeNode sel)
        {
            object[] s = (object[])state;
            RadTreeNode n = new RadTreeNode((string)s[0], (string)s[1]) { Expanded = (bool)s[2], ToolTip = (string)s[3], ImageUrl = (string)s[4], NavigateUrl = (string)s[5] };
            into.Add(n);
            if (sel == null && selValue != null && n.Value == selValue) sel = n;
            foreach (object k in (object[])s[6]) Load(k, n.Nodes, selValue, ref sel);
            return n;
        }

        protected override object SaveViewState()
        {
            List<object> list = new List<object>();
            foreach (RadTreeNode n in Nodes) list.Add(Save(n));
            return new object[] { base.SaveViewState(), list.ToArray(), selected == null ? null : selected.Value };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = (object[])savedState;
            base.LoadViewState(s[0]);
            Nodes.Clear();
            RadTreeNode sel = null;
            foreach (object n in (object[])s[1]) Load(n, Nodes, (string)s[2], ref sel);
            selected = sel;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("c:"))
            {
                RadTreeNode n = FindNodeByValue(eventArgument.Substring(2));
                if (n == null) return;
                selected = n;
                if (NodeClick != null) NodeClick(this, new RadTreeNodeEventArgs(n));
            }
            else if (eventArgument.StartsWith("d:"))
            {
                string[] p = eventArgument.Substring(2).Split('|');
                RadTreeNodeDragDropEventArgs e = new RadTreeNodeDragDropEventArgs { SourceDragNode = FindNodeByValue(p[0]), DestDragNode = p.Length > 1 ? FindNodeByValue(p[1]) : null };
                if (e.SourceDragNode != null) e.DraggedNodes.Add(e.SourceDragNode);
                if (NodeDrop != null && e.SourceDragNode != null) NodeDrop(this, e);
            }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, Nodes);
        }

        private void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection list)
        {
            if (list.Count == 0) return;
            writer.Write("<ul>");
            foreach (RadTreeNode n in list)
            {
                writer.Write("<li>");
                string href = n.NavigateUrl != "" ? n.NavigateUrl
                    : (Page != null ? "javascript:" + Page.ClientScript.GetPostBackEventReference(this, "c:" + n.Value) : "#");
                writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\"" + (n.Selected ? " class=\"rtSelected\" style=\"font-weight:bold\"" : "") + ">");
                writer.Write(HttpUtility.HtmlEncode(n.Text));
                writer.Write("</a>");
                if (n.Expanded || n.Level == 0 || n.IsAncestorOf(selected)) RenderNodes(writer, n.Nodes);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }

    public class RadListBoxItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text) { Text = text; Value = text; }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
        public bool Selected { get; set; }
    }

    /// <summary>The list box posts its items back as a hidden field of lines "value\ttext" (a picker adds lines to it).</summary>
    public partial class RadListBox : IPostBackDataHandler
    {
        public List<RadListBoxItem> Items { get; } = new List<RadListBoxItem>();
        public object DataSource { get; set; }
        public string DataTextField { get; set; } = "";
        public string DataValueField { get; set; } = "";

        protected override object SaveViewState()
        {
            List<string> s = new List<string>();
            foreach (RadListBoxItem i in Items) s.Add(i.Value + "\t" + i.Text);
            return new object[] { base.SaveViewState(), s.ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = (object[])savedState;
            base.LoadViewState(s[0]);
            Items.Clear();
            foreach (string line in (string[])s[1]) Items.Add(Parse(line));
        }

        private static RadListBoxItem Parse(string line)
        {
            int t = line.IndexOf('\t');
            return t < 0 ? new RadListBoxItem(line) : new RadListBoxItem(line.Substring(t + 1), line.Substring(0, t));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[UniqueID + "$items"];
            if (posted == null) return false;
            Items.Clear();
            foreach (string line in posted.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) Items.Add(Parse(line.TrimEnd('\r')));
            return true;
        }

        public void RaisePostDataChangedEvent() { }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            List<string> lines = new List<string>();
            writer.Write("<ul>");
            foreach (RadListBoxItem i in Items)
            {
                lines.Add(i.Value + "\t" + i.Text);
                writer.Write("<li>" + HttpUtility.HtmlEncode(i.Text) + "</li>");
            }
            writer.Write("</ul>");
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_items\" name=\"" + UniqueID + "$items\" value=\"" + HttpUtility.HtmlAttributeEncode(string.Join("\n", lines)) + "\" />");
        }
    }

    /// <summary>A text box holding the colour as #rrggbb.</summary>
    public class RadColorPicker : WebControl, IPostBackDataHandler
    {
        public RadColorPicker() : base(HtmlTextWriterTag.Input) { }

        public Color SelectedColor
        {
            get { object o = ViewState["SelectedColor"]; return o == null ? Color.Empty : (Color)o; }
            set { ViewState["SelectedColor"] = value; }
        }
        public string OnClientColorChange { get; set; } = "";
        public bool ShowIcon { get; set; }
        public string Preset { get; set; } = "";

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            Color c = SelectedColor;
            writer.AddAttribute(HtmlTextWriterAttribute.Value, c.IsEmpty ? "" : ColorTranslator.ToHtml(Color.FromArgb(c.R, c.G, c.B)));
            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string v = postCollection[postDataKey];
            if (string.IsNullOrEmpty(v)) return false;
            try { SelectedColor = ColorTranslator.FromHtml(v); } catch (Exception) { return false; }
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }

    /// <summary>A pop-up window: an iframe on the page, shown when VisibleOnPageLoad.</summary>
    public class RadWindow : WebControl
    {
        public RadWindow() : base(HtmlTextWriterTag.Div) { }
        public string NavigateUrl { get; set; } = "";
        public bool VisibleOnPageLoad { get; set; }
        public bool Modal { get; set; }
        public string Title { get; set; } = "";
        public string OnClientClose { get; set; } = "";

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (VisibleOnPageLoad && NavigateUrl != "")
                writer.Write("<iframe src=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(NavigateUrl)) + "\" style=\"width:100%;height:100%\"></iframe>");
        }
    }

    public class ChartSeries
    {
        public string Name { get; set; } = "";
    }

    /// <summary>The chart type the report page's chart handlers cast their sender to.</summary>
    public class RadChart : WebControl
    {
        public List<ChartSeries> Series { get; } = new List<ChartSeries>();
        public object DataSource { get; set; }
    }
}

// Namespaces the callers import; nothing in them is called.
namespace Telerik.Web.UI.Upload { internal class Placeholder { } }
namespace Telerik.Web.UI.Calendar { internal class Placeholder { } }
namespace Telerik.Web.UI.Editor.Commanding { internal class Placeholder { } }
namespace Telerik.Examples.Common.Data { internal class Placeholder { } }
