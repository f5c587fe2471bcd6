// Stands in for Telerik.Web.UI's tree view: nodes, their state-managed node lists (callers clear them as
// one), click, expand and drop events. The tree draws nested lists; a node's link goes to its NavigateUrl
// or posts back a click ("c:value"); a server-side node without children, or a collapsed one with children,
// offers an expand link ("e:node"); a drop is posted back as "d:source|destination[|HTML element id]". A node
// in "e:" and "d:" is named by its value or, as the links do, by "#" and its path of indexes ("#0.2"), which
// holds where values repeat. With drag and drop on and a DropTargetID, each draggable node offers a link that
// drops it there. Nodes are kept in view state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum TreeNodeExpandMode { ClientSide, ServerSide, ServerSideCallBack, WebService }

    public class RadTreeNode
    {
        public RadTreeNode() { Nodes = new RadTreeNodeCollection(this); }
        public RadTreeNode(string text) : this() { Text = text; }
        public RadTreeNode(string text, string value) : this() { Text = text; Value = value; }

        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public string ImageUrl { get; set; } = "";
        public string NavigateUrl { get; set; } = "";
        public string Target { get; set; } = "";
        /// <summary>ServerSide and ServerSideCallBack: the node's children are added by the NodeExpand event when it is expanded.</summary>
        public TreeNodeExpandMode ExpandMode { get; set; }
        /// <summary>The data row the node was built from; not kept across post-backs.</summary>
        public object DataItem { get; set; }
        public bool Expanded { get; set; }
        public bool AllowDrag { get; set; } = true;
        public bool AllowDrop { get; set; } = true;
        public RadTreeNodeCollection Nodes { get; }
        public RadTreeNode ParentNode { get; internal set; }
        internal RadTreeView TreeView { get; set; }
        internal RadTreeNodeCollection Owner { get; set; }

        public bool Selected
        {
            // Selection lives only on the tree in this stub, so setting Selected on a node that is
            // not yet in a tree has no effect. In Telerik's tree the node keeps the flag itself.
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

        /// <summary>Takes the node out of the node list that holds it.</summary>
        public void Remove() { if (Owner != null) Owner.Remove(this); }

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
        public RadTreeNode FindNodeByText(string text) { foreach (RadTreeNode n in this) if (n.Text == text) return n; return null; }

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
        public string HtmlElementID { get; set; } = "";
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
        /// <summary>
        /// These client handler names are stored but never written into the page. Telerik's tree
        /// calls these client functions from its script.
        /// </summary>
        public string OnClientNodeClicked { get; set; } = "";
        public string OnClientNodeDropping { get; set; } = "";
        /// <summary>
        /// The control a node can be dropped on (in a browser the library's script finds it under the mouse):
        /// with EnableDragAndDrop each draggable node offers a link that drops it there.
        /// </summary>
        public string DropTargetID { get; set; } = "";

        /// <summary>
        /// This list holds at most one node in this stub. Telerik's tree can hold several selected
        /// nodes when MultipleSelect is on.
        /// </summary>
        public IList<RadTreeNode> SelectedNodes { get { List<RadTreeNode> l = new List<RadTreeNode>(); if (selected != null) l.Add(selected); return l; } }

        public RadTreeNode SelectedNode
        {
            get { return selected; }
            internal set { selected = value; }
        }

        public event RadTreeNodeEventHandler NodeClick;
        public event RadTreeNodeDragDropEventHandler NodeDrop;
        public event RadTreeNodeEventHandler NodeExpand;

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

        /// <summary>A node by "#" and its path of indexes, else by value.</summary>
        private RadTreeNode FindNode(string reference)
        {
            if (!reference.StartsWith("#")) return FindNodeByValue(reference);
            RadTreeNode n = null;
            foreach (string i in reference.Substring(1).Split('.'))
            {
                int k;
                RadTreeNodeCollection list = n == null ? Nodes : n.Nodes;
                if (!int.TryParse(i, out k) || k < 0 || k >= list.Count) return null;
                n = list[k];
            }
            return n;
        }

        private static string PathOf(RadTreeNode n)
        {
            string path = n.Index.ToString();
            for (RadTreeNode p = n.ParentNode; p != null; p = p.ParentNode) path = p.Index + "." + path;
            return "#" + path;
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
            // AllowDrag, AllowDrop and DataItem are not saved, so after a post-back every restored
            // node can be dragged and dropped again. Telerik's tree keeps a node's settings across
            // post-backs.
            return new object[] { n.Text, n.Value, n.Expanded, n.ToolTip, n.ImageUrl, n.NavigateUrl, kids.ToArray(), n.Target, n.ExpandMode };
        }

        private RadTreeNode Load(object state, RadTreeNodeCollection into, string selValue, ref RadTreeNode sel)
        {
            object[] s = (object[])state;
            RadTreeNode n = new RadTreeNode((string)s[0], (string)s[1]) { Expanded = (bool)s[2], ToolTip = (string)s[3], ImageUrl = (string)s[4], NavigateUrl = (string)s[5], Target = (string)s[7], ExpandMode = (TreeNodeExpandMode)s[8] };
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
            if (eventArgument.StartsWith("c:") || eventArgument.StartsWith("s:"))
            {
                // The clicked node is found by value, so where values repeat, the first node with
                // that value in depth-first order is selected and raised.
                RadTreeNode n = FindNodeByValue(eventArgument.Substring(2));
                if (n == null) return;
                selected = n;
                if (NodeClick != null) NodeClick(this, new RadTreeNodeEventArgs(n));
            }
            else if (eventArgument.StartsWith("e:"))
            {
                RadTreeNode n = FindNode(eventArgument.Substring(2));
                if (n == null) return;
                n.Expanded = true;
                if (NodeExpand != null) NodeExpand(this, new RadTreeNodeEventArgs(n));
            }
            else if (eventArgument.StartsWith("d:"))
            {
                string[] p = eventArgument.Substring(2).Split('|');
                RadTreeNodeDragDropEventArgs e = new RadTreeNodeDragDropEventArgs { SourceDragNode = FindNode(p[0]), DestDragNode = p.Length > 1 && p[1] != "" ? FindNode(p[1]) : null, HtmlElementID = p.Length > 2 ? p[2] : "" };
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
            Control target = EnableDragAndDrop && DropTargetID != "" && NamingContainer != null ? NamingContainer.FindControl(DropTargetID) : null;
            writer.Write("<ul>");
            foreach (RadTreeNode n in list)
            {
                writer.Write("<li>");
                // Top-level nodes and ancestors of the selected node always show their children
                // here, even when Expanded is false. Every other collapsed node with children
                // needs a post-back to open, including ClientSide ones, which Telerik's tree opens
                // in the browser without a post-back.
                bool open = n.Expanded || n.Level == 0 || n.IsAncestorOf(selected);
                if (n.Nodes.Count == 0 && (n.ExpandMode == TreeNodeExpandMode.ServerSide || n.ExpandMode == TreeNodeExpandMode.ServerSideCallBack) && Page != null)
                    writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode("javascript:" + Page.ClientScript.GetPostBackEventReference(this, "e:" + n.Value)) + "\">+</a> ");
                else if (n.Nodes.Count > 0 && !open && Page != null)
                    writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode("javascript:" + Page.ClientScript.GetPostBackEventReference(this, "e:" + PathOf(n))) + "\">+</a> ");
                if (n.ImageUrl != "") writer.Write("<img src=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(n.ImageUrl)) + "\" alt=\"\" /> ");
                string href = n.NavigateUrl != "" ? n.NavigateUrl
                    : (Page != null ? "javascript:" + Page.ClientScript.GetPostBackEventReference(this, "c:" + n.Value) : "#");
                writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\"" + (n.Target != "" ? " target=\"" + HttpUtility.HtmlAttributeEncode(n.Target) + "\"" : "") + (n.Selected ? " class=\"rtSelected\" style=\"font-weight:bold\"" : "") + ">");
                writer.Write(HttpUtility.HtmlEncode(n.Text));
                writer.Write("</a>");
                if (target != null && n.AllowDrag && Page != null)
                    writer.Write(" <a href=\"" + HttpUtility.HtmlAttributeEncode("javascript:" + Page.ClientScript.GetPostBackEventReference(this, "d:" + PathOf(n) + "||" + target.ClientID)) + "\" title=\"Drop\">&gt;&gt;</a>");
                if (open) RenderNodes(writer, n.Nodes);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }
}
