// Stands in for Telerik.Web.UI's tree view: nested lists of nodes, each a link to its NavigateUrl
// (or plain text). The page builds the nodes on every request.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTreeNodeCollection : List<RadTreeNode>
    {
        readonly RadTreeNode owner;
        public RadTreeNodeCollection(RadTreeNode owner) { this.owner = owner; }
        public new void Add(RadTreeNode node) { node.ParentNode = owner; base.Add(node); }
    }

    public class RadTreeNode
    {
        public RadTreeNode() { Nodes = new RadTreeNodeCollection(this); }
        public RadTreeNode(string text, string value) : this() { Text = text; Value = value; }
        public string Text { get; set; }
        public string Value { get; set; }
        public string NavigateUrl { get; set; }
        public bool Selected { get; set; }
        public bool Expanded { get; set; }
        public RadTreeNode ParentNode { get; internal set; }
        public RadTreeNodeCollection Nodes { get; private set; }

        public void ExpandParentNodes()
        {
            for (RadTreeNode p = ParentNode; p != null; p = p.ParentNode) p.Expanded = true;
        }

        internal void Render(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Li);
            if (!string.IsNullOrEmpty(NavigateUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, NavigateUrl);
                if (Selected) writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtSelected");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(Text ?? "");
                writer.RenderEndTag();
            }
            else
            {
                writer.WriteEncodedText(Text ?? "");
            }
            if (Nodes.Count > 0)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Ul);
                foreach (RadTreeNode n in Nodes) n.Render(writer);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }

    public class RadTreeView : WebControl
    {
        public RadTreeView() : base(HtmlTextWriterTag.Div) { Nodes = new RadTreeNodeCollection(null); }

        public RadTreeNodeCollection Nodes { get; private set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (RadTreeNode n in Nodes) n.Render(writer);
            writer.RenderEndTag();
        }
    }
}
