// Stands in for Telerik.Web.UI's tree view nodes. The tree renders nested lists; a node's link posts
// back and selects it. Nodes round-trip through view state.
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum TreeNodeExpandMode { ClientSide, ServerSide, ServerSideCallBack, WebService }

    public class RadTreeNodeCollection : List<RadTreeNode>
    {
        public RadTreeNode FindNodeByText(string text) { return Find(n => n.Text == text); }
        private readonly RadTreeNode owner;
        public RadTreeNodeCollection(RadTreeNode owner) { this.owner = owner; }
        public new void Add(RadTreeNode node) { node.ParentNode = owner; base.Add(node); }
        public new bool Remove(RadTreeNode node) { node.ParentNode = null; return base.Remove(node); }
    }

    public class RadTreeNode
    {
        public RadTreeNode() { Nodes = new RadTreeNodeCollection(this); }
        public RadTreeNode(string text) : this() { Text = text; }
        public RadTreeNode(string text, string value) : this() { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public string ImageUrl { get; set; } = "";
        /// <summary>Where the node's link goes; without it the link posts back and selects the node.</summary>
        public string NavigateUrl { get; set; } = "";
        public string Target { get; set; } = "";
        /// <summary>ServerSide: the node's children are added by the NodeExpand event when it is expanded.</summary>
        public TreeNodeExpandMode ExpandMode { get; set; }
        public void ExpandParentNodes() { for (RadTreeNode p = ParentNode; p != null; p = p.ParentNode) p.Expanded = true; }
        /// <summary>The data row the node was built from; not kept across post-backs.</summary>
        public object DataItem { get; set; }
        public int Level { get { return ParentNode == null || ParentNode.ParentNode == null ? 0 : ParentNode.Level + 1; } }
        /// <summary>Takes the node out of the nodes that hold it.</summary>
        public void Remove() { if (ParentNode != null) ParentNode.Nodes.Remove(this); }
        public bool Expanded { get; set; }
        public bool Selected { get; set; }
        public RadTreeNode ParentNode { get; internal set; }
        public RadTreeNodeCollection Nodes { get; private set; }
        public bool IsAncestorOf(RadTreeNode node)
        {
            for (RadTreeNode n = node == null ? null : node.ParentNode; n != null; n = n.ParentNode)
                if (n == this) return true;
            return false;
        }
        internal IEnumerable<RadTreeNode> All()
        {
            yield return this;
            foreach (RadTreeNode c in Nodes) foreach (RadTreeNode d in c.All()) yield return d;
        }
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; private set; }
    }

    public class RadTreeNodeDragDropEventArgs : EventArgs
    {
        public string HtmlElementID { get; set; } = "";
        public List<RadTreeNode> DraggedNodes { get; } = new List<RadTreeNode>();
        public RadTreeNode SourceDragNode { get; set; }
        public RadTreeNode DestDragNode { get; set; }
    }

    public partial class RadTreeView : IPostBackEventHandler
    {
        private readonly RadTreeNode root = new RadTreeNode();
        public RadTreeNodeCollection Nodes { get { return root.Nodes; } }
        public event EventHandler<RadTreeNodeEventArgs> NodeClick;
        public event EventHandler<RadTreeNodeDragDropEventArgs> NodeDrop;
        public event EventHandler<RadTreeNodeEventArgs> NodeExpand;

        private IEnumerable<RadTreeNode> AllNodes()
        {
            foreach (RadTreeNode n in root.Nodes) foreach (RadTreeNode d in n.All()) yield return d;
        }
        public IList<RadTreeNode> SelectedNodes
        {
            get { List<RadTreeNode> l = new List<RadTreeNode>(); foreach (RadTreeNode n in AllNodes()) if (n.Selected) l.Add(n); return l; }
        }
        public RadTreeNode SelectedNode { get { IList<RadTreeNode> l = SelectedNodes; return l.Count > 0 ? l[0] : null; } }
        public RadTreeNode FindNodeByValue(string value)
        {
            foreach (RadTreeNode n in AllNodes()) if (n.Value == value) return n;
            return null;
        }
        public RadTreeNode FindNodeByText(string text)
        {
            foreach (RadTreeNode n in AllNodes()) if (n.Text == text) return n;
            return null;
        }
        public void ExpandAllNodes() { foreach (RadTreeNode n in AllNodes()) n.Expanded = true; }
        public void CollapseAllNodes() { foreach (RadTreeNode n in AllNodes()) n.Expanded = false; }

        // View state: each node as (text, value, expanded, selected, children).
        private static object Save(RadTreeNode n)
        {
            object[] c = new object[n.Nodes.Count];
            for (int i = 0; i < c.Length; i++) c[i] = Save(n.Nodes[i]);
            return new object[] { n.Text, n.Value, n.Expanded, n.Selected, c, n.NavigateUrl, n.Target, n.ExpandMode, n.ImageUrl };
        }
        private static void Load(RadTreeNode into, object[] s)
        {
            foreach (object o in (object[])s[4])
            {
                object[] a = (object[])o;
                RadTreeNode n = new RadTreeNode((string)a[0], (string)a[1]) { Expanded = (bool)a[2], Selected = (bool)a[3], NavigateUrl = (string)a[5], Target = (string)a[6], ExpandMode = (TreeNodeExpandMode)a[7], ImageUrl = (string)a[8] };
                into.Nodes.Add(n);
                Load(n, a);
            }
        }
        protected override object SaveViewState() { return new Pair(base.SaveViewState(), Save(root)); }
        protected override void LoadViewState(object state)
        {
            Pair p = state as Pair;
            if (p == null) { base.LoadViewState(state); return; }
            base.LoadViewState(p.First);
            root.Nodes.Clear();
            if (p.Second != null) Load(root, (object[])p.Second);
        }

        protected override void Render(HtmlTextWriter w)
        {
            w.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            w.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderNodes(w, root.Nodes);
            w.RenderEndTag();
        }
        private void RenderNodes(HtmlTextWriter w, RadTreeNodeCollection nodes)
        {
            if (nodes.Count == 0) return;
            w.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (RadTreeNode n in nodes)
            {
                w.RenderBeginTag(HtmlTextWriterTag.Li);
                if (n.Nodes.Count == 0 && n.ExpandMode == TreeNodeExpandMode.ServerSide)
                {
                    w.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "e:" + n.Value));
                    w.RenderBeginTag(HtmlTextWriterTag.A);
                    w.Write("+");
                    w.RenderEndTag();
                    w.Write(" ");
                }
                if (!string.IsNullOrEmpty(n.ImageUrl))
                {
                    w.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(n.ImageUrl));
                    w.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                    w.RenderBeginTag(HtmlTextWriterTag.Img);
                    w.RenderEndTag();
                }
                w.AddAttribute(HtmlTextWriterAttribute.Href, string.IsNullOrEmpty(n.NavigateUrl) ? Page.ClientScript.GetPostBackClientHyperlink(this, "s:" + n.Value) : ResolveUrl(n.NavigateUrl));
                if (!string.IsNullOrEmpty(n.Target)) w.AddAttribute(HtmlTextWriterAttribute.Target, n.Target);
                if (n.Selected) w.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
                w.RenderBeginTag(HtmlTextWriterTag.A);
                w.WriteEncodedText(n.Text ?? "");
                w.RenderEndTag();
                RenderNodes(w, n.Nodes);
                w.RenderEndTag();
            }
            w.RenderEndTag();
        }

        /// <summary>"s:value" selects a node; "e:value" expands a server-side node; "d:source|dest" drops one node on another.</summary>
        public void RaisePostBackEvent(string arg)
        {
            if (arg == null) return;
            if (arg.StartsWith("s:"))
            {
                RadTreeNode n = FindNodeByValue(arg.Substring(2));
                if (n == null) return;
                foreach (RadTreeNode o in AllNodes()) o.Selected = false;
                n.Selected = true;
                if (NodeClick != null) NodeClick(this, new RadTreeNodeEventArgs(n));
            }
            else if (arg.StartsWith("e:"))
            {
                RadTreeNode n = FindNodeByValue(arg.Substring(2));
                if (n == null) return;
                n.Expanded = true;
                if (NodeExpand != null) NodeExpand(this, new RadTreeNodeEventArgs(n));
            }
            else if (arg.StartsWith("d:") && arg.IndexOf('|') > 0)
            {
                string[] a = arg.Substring(2).Split('|');
                RadTreeNode s = FindNodeByValue(a[0]), d = FindNodeByValue(a[1]);
                if (s != null && d != null && NodeDrop != null) NodeDrop(this, new RadTreeNodeDragDropEventArgs { SourceDragNode = s, DestDragNode = d });
            }
        }
    }
}
