// Stands in for Telerik.Web.UI's tree nodes: the tree view's node collection, drawn as nested lists of
// links; a node whose children load on demand posts back its value to raise NodeExpand.
using System;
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
        public RadTreeNode(string text, string value) : this(text) { Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public string ImageUrl { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public string ToolTip { get; set; }
        public bool Expanded { get; set; }
        public bool Selected { get; set; }
        public TreeNodeExpandMode ExpandMode { get; set; }
        public RadTreeNodeCollection Nodes { get; private set; }
        public RadTreeNode ParentNode { get; internal set; }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
    }

    public class RadTreeNodeCollection : List<RadTreeNode>
    {
        private readonly RadTreeNode owner;
        public RadTreeNodeCollection(RadTreeNode owner) { this.owner = owner; }
        public new void Add(RadTreeNode node) { node.ParentNode = owner; base.Add(node); }
        /// <summary>The first node of this level with the given text.</summary>
        public RadTreeNode FindNodeByText(string text) { return Find(n => n.Text == text); }
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; private set; }
    }

    public delegate void RadTreeViewEventHandler(object sender, RadTreeNodeEventArgs e);

    public partial class RadTreeView : IPostBackEventHandler
    {
        private readonly RadTreeNodeCollection nodes = new RadTreeNodeCollection(null);
        public RadTreeNodeCollection Nodes { get { return nodes; } }
        public event RadTreeViewEventHandler NodeExpand;

        /// <summary>The node with the given value, searched through the whole tree.</summary>
        public RadTreeNode FindNodeByValue(string value) { return Find(nodes, value); }

        private static RadTreeNode Find(RadTreeNodeCollection list, string value)
        {
            foreach (RadTreeNode n in list)
            {
                if (n.Value == value) return n;
                RadTreeNode c = Find(n.Nodes, value);
                if (c != null) return c;
            }
            return null;
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter w) { RenderList(w, nodes); }

        private void RenderList(HtmlTextWriter w, RadTreeNodeCollection list)
        {
            if (list.Count == 0) return;
            w.Write("<ul>");
            foreach (RadTreeNode n in list)
            {
                w.Write("<li>");
                if (n.Nodes.Count == 0 && n.ExpandMode != TreeNodeExpandMode.ClientSide && Page != null)
                    w.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, n.Value ?? "")) + "\">+</a> ");
                if (!string.IsNullOrEmpty(n.ImageUrl)) w.Write("<img src=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(n.ImageUrl)) + "\" alt=\"\" /> ");
                if (!string.IsNullOrEmpty(n.NavigateUrl))
                    w.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(n.NavigateUrl)) + "\"" + (string.IsNullOrEmpty(n.Target) ? "" : " target=\"" + HttpUtility.HtmlAttributeEncode(n.Target) + "\"") + ">" + n.Text + "</a>");
                else w.Write(n.Text);
                RenderList(w, n.Nodes);
                w.Write("</li>");
            }
            w.Write("</ul>");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            RadTreeNode n = FindNodeByValue(eventArgument);
            if (n == null) { n = new RadTreeNode("", eventArgument); nodes.Add(n); }
            n.Expanded = true;
            if (NodeExpand != null) NodeExpand(this, new RadTreeNodeEventArgs(n));
        }
    }
}
