// The page-number control inside CustomPager.ascx (field PageControl), written from CustomPager's use of it:
// page count from ItemCount and PageSize, first/previous/numbered/next/last links, a "rows x - y of n" info
// section and a go-to box; a click posts back and raises Command with the page number as CommandArgument.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Brironix.HelpDesk
{
    /// <summary>
    /// Renders inside a span and handles its own postbacks. Every setting is kept in ViewState, so
    /// the current page and the counts survive round trips.
    /// </summary>
    public class PagerControl : WebControl, IPostBackEventHandler
    {
        public event CommandEventHandler Command;

        /// <summary>
        /// Returns the stored value, or the default when the key was never set. The casts in the
        /// properties assume the stored value has the matching type.
        /// </summary>
        private object Get(string key, object def) { return ViewState[key] ?? def; }

        public int CurrentIndex { get { return (int)Get("CurrentIndex", 1); } set { ViewState["CurrentIndex"] = value; } }
        public int PageSize { get { return (int)Get("PageSize", 10); } set { ViewState["PageSize"] = value; } }
        public double ItemCount { get { return (double)Get("ItemCount", 0d); } set { ViewState["ItemCount"] = value; } }
        public int MinRowNumber { get { return (int)Get("MinRowNumber", 0); } set { ViewState["MinRowNumber"] = value; } }
        public int MaxRowNumber { get { return (int)Get("MaxRowNumber", 0); } set { ViewState["MaxRowNumber"] = value; } }
        public string RequestClass { get { return (string)Get("RequestClass", ""); } set { ViewState["RequestClass"] = value; } }
        public bool GenerateFirstLastSection { get { return (bool)Get("FirstLast", false); } set { ViewState["FirstLast"] = value; } }
        public bool GeneratePagerInfoSection { get { return (bool)Get("PagerInfo", false); } set { ViewState["PagerInfo"] = value; } }
        public bool GenerateGoToSection { get { return (bool)Get("GoTo", false); } set { ViewState["GoTo"] = value; } }

        public int NumbersofPages
        {
            // The page count rounds up: 95 items at 10 per page give 10 pages. Zero items give 0
            // pages, and a PageSize of 0 or less gives 1.
            get { return PageSize > 0 ? (int)Math.Ceiling(ItemCount / PageSize) : 1; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int n;
            // Non-numeric arguments are ignored. Other values are clamped to the range 1 to the
            // page count before Command fires with the name Page. For example, 15 with 10 pages
            // becomes 10, and 0 becomes 1.
            if (!int.TryParse(eventArgument, out n)) return;
            n = Math.Max(1, Math.Min(n, Math.Max(1, NumbersofPages)));
            CurrentIndex = n;
            if (Command != null) Command(this, new CommandEventArgs("Page", n));
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Span; } }

        private void Link(HtmlTextWriter w, string text, int page, bool enabled)
        {
            // An enabled link posts back with the page number as the event argument. A disabled
            // one is plain text, so the previous link on page 1, which points at page 0, never
            // posts.
            if (enabled)
                w.Write("<a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, page.ToString()) + "\">" + text + "</a> ");
            else
                w.Write("<span>" + text + "</span> ");
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            // Forcing at least one page and clamping the current page into range keeps the
            // rendering valid even with no items.
            int pages = Math.Max(1, NumbersofPages), cur = Math.Max(1, Math.Min(CurrentIndex, pages));
            if (GeneratePagerInfoSection)
                w.Write("<span>" + MinRowNumber + " - " + MaxRowNumber + " of " + ItemCount + "</span> ");
            if (GenerateFirstLastSection) Link(w, "&lt;&lt;", 1, cur > 1);
            Link(w, "&lt;", cur - 1, cur > 1);
            // Up to ten page numbers are shown, starting four before the current page. Page 7 of
            // 20 shows 3 to 12, page 2 shows 1 to 10, and page 19 of 20 shows 15 to 20.
            int from = Math.Max(1, cur - 4), to = Math.Min(pages, from + 9);
            for (int i = from; i <= to; i++) Link(w, i.ToString(), i, i != cur);
            Link(w, "&gt;", cur + 1, cur < pages);
            if (GenerateFirstLastSection) Link(w, "&gt;&gt;", pages, cur < pages);
            if (GenerateGoToSection)
            {
                string box = ClientID + "_goto";
                w.Write("<input type=\"text\" id=\"" + box + "\" size=\"3\" /> ");
                // The postback reference is built with an empty argument, and its '' is replaced
                // by script that reads the box. The typed value therefore becomes the argument
                // that RaisePostBackEvent parses and clamps.
                w.Write("<input type=\"button\" value=\"Go\" onclick=\"" +
                    Page.ClientScript.GetPostBackEventReference(this, "").Replace("''", "document.getElementById('" + box + "').value") + "\" />");
            }
        }
    }
}
