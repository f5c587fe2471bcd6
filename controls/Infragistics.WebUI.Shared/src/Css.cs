// Reading of a control's CSS style sheet into named style rules (ParsedStyleCollection).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Web.Hosting;

namespace Infragistics.WebUI.Shared
{
    /// <summary>One rule of a style sheet: its selector and declarations.</summary>
    public class ParsedStyle
    {
        public ParsedStyle(string name)
        {
            Name = name;
            // Property names are matched without regard to case, so "Color" and "color" are the
            // same declaration.
            Properties = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
        }

        public string Name { get; private set; }
        public NameValueCollection Properties { get; private set; }
    }

    /// <summary>The rules of a style sheet by selector.</summary>
    public class ParsedStyleCollection : DictionaryBase
    {
        public ParsedStyle this[string name]
        {
            // Names are stored lowercased, so lookups ignore case; an unknown name returns null.
            get { return (ParsedStyle)Dictionary[name.ToLowerInvariant()]; }
        }

        public void Add(ParsedStyle style)
        {
            // Adding a rule whose lowercased name already exists replaces the stored entry.
            Dictionary[style.Name.ToLowerInvariant()] = style;
        }

        public bool Contains(string name)
        {
            return Dictionary.Contains(name.ToLowerInvariant());
        }
    }

    /// <summary>Parses the style sheet a control names into its ParsedStyles.</summary>
    public class CSSParser
    {
        public class CannotParseCssException : Exception
        {
            public CannotParseCssException(string message) : base(message) { }
        }

        /// <summary>Reads the control's style sheet (if any) and stores its rules on the control.</summary>
        public void CheckForCssStyleSheet(IProvideStyleSheet control, ISite site, bool force)
        {
            // A sheet already parsed is kept unless force is set.
            if (control == null || (control.ParsedStyles != null && !force)) return;
            // The two parts are joined without a separator, so "~/css/" and "a.css" give
            // "~/css/a.css".
            string file = (control.StyleSheetDirectory ?? string.Empty) + (control.StyleSheetFileName ?? string.Empty);
            if (file.Length == 0) return;
            string path = file;
            // Virtual paths are mapped only under ASP.NET hosting; otherwise the text is used as a
            // file path.
            if (HostingEnvironment.IsHosted && (file.StartsWith("~") || file.StartsWith("/")))
                path = HostingEnvironment.MapPath(file);
            // A missing file leaves ParsedStyles as it was.
            if (path == null || !File.Exists(path)) return;
            control.ParsedStyles = Parse(File.ReadAllText(path));
        }

        public ParsedStyleCollection Parse(string css)
        {
            ParsedStyleCollection result = new ParsedStyleCollection();
            int pos = 0;
            while (pos < css.Length)
            {
                int open = css.IndexOf('{', pos);
                // Text after the last closing brace that has no further opening brace is ignored.
                if (open < 0) break;
                int close = css.IndexOf('}', open);
                if (close < 0) throw new CannotParseCssException("Unclosed rule in style sheet.");
                string selectors = StripComments(css.Substring(pos, open - pos));
                string body = StripComments(css.Substring(open + 1, close - open - 1));
                // Each selector in a comma list gets the same declarations: "h1, .a { color: red
                // }" yields the rules "h1" and ".a", each with color=red.
                foreach (string sel in selectors.Split(','))
                {
                    string name = sel.Trim();
                    if (name.Length == 0) continue;
                    // A repeated selector adds to its earlier rule, and later values replace
                    // earlier ones for the same property.
                    ParsedStyle style = result.Contains(name) ? result[name] : new ParsedStyle(name);
                    foreach (string decl in body.Split(';'))
                    {
                        int colon = decl.IndexOf(':');
                        // The split is at the first colon, so "a:b:c" gives property "a" with
                        // value "b:c"; entries with no name before a colon are dropped.
                        if (colon > 0) style.Properties[decl.Substring(0, colon).Trim()] = decl.Substring(colon + 1).Trim();
                    }
                    result.Add(style);
                }
                pos = close + 1;
            }
            return result;
        }

        private static string StripComments(string s)
        {
            int start;
            while ((start = s.IndexOf("/*", StringComparison.Ordinal)) >= 0)
            {
                int end = s.IndexOf("*/", start + 2, StringComparison.Ordinal);
                // A comment with no end marker is removed to the end of the text.
                s = s.Remove(start, (end < 0 ? s.Length : end + 2) - start);
            }
            return s;
        }
    }
}
