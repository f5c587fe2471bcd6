// Stands in for Telerik.Web.UI's RadSiteMap (the administration site map): nodes with text, link and
// tooltip, rendered as nested <ul> lists of links.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadSiteMapNodeCollection : List<RadSiteMapNode> { }

    public class RadSiteMapNode
    {
        private readonly RadSiteMapNodeCollection nodes = new RadSiteMapNodeCollection();
        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public string ToolTip { get; set; }
        public RadSiteMapNodeCollection Nodes { get { return nodes; } }
    }

    public class RadSiteMap : WebControl
    {
        private readonly RadSiteMapNodeCollection nodes = new RadSiteMapNodeCollection();

        public RadSiteMap() : base(HtmlTextWriterTag.Div) { }

        public RadSiteMapNodeCollection Nodes { get { return nodes; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, nodes);
        }

        private static void RenderNodes(HtmlTextWriter writer, RadSiteMapNodeCollection list)
        {
            if (list.Count == 0) return;
            // The lists are written with no CSS classes, unlike Telerik's site map, which adds its
            // own list classes for its skins.
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (RadSiteMapNode node in list)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (!string.IsNullOrEmpty(node.NavigateUrl)) writer.AddAttribute(HtmlTextWriterAttribute.Href, node.NavigateUrl);
                if (!string.IsNullOrEmpty(node.ToolTip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(node.Text ?? "");
                writer.RenderEndTag();
                RenderNodes(writer, node.Nodes);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
