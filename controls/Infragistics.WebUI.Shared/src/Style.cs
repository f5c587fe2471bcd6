// The style class of the Infragistics.WebUI.* controls: an ASP.NET Style with cursor, per-side
// borders, padding, margin, background image, alignment and custom CSS rules.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.Shared
{
    /// <summary>Mouse cursors a style can set.</summary>
    public enum Cursors
    {
        /// <summary>
        /// NotSet is the unset value: CursorToCss gives no CSS for it, so no cursor rule is
        /// written.
        /// </summary>
        NotSet, Default, Hand, TextEdit, WaitCursor
    }

    /// <summary>Per-side border widths, colors and styles.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BorderDetails
    {
        /// <summary>
        /// A side counts as unset while its Unit and Color are empty and its BorderStyle is NotSet,
        /// which is how a new instance starts.
        /// </summary>
        public Unit WidthLeft, WidthTop, WidthRight, WidthBottom;
        public Color ColorLeft, ColorTop, ColorRight, ColorBottom;
        public BorderStyle StyleLeft, StyleTop, StyleRight, StyleBottom;

        public bool IsEmpty
        {
            get
            {
                // Empty only when all twelve values are unset.
                return WidthLeft.IsEmpty && WidthTop.IsEmpty && WidthRight.IsEmpty && WidthBottom.IsEmpty
                    && ColorLeft.IsEmpty && ColorTop.IsEmpty && ColorRight.IsEmpty && ColorBottom.IsEmpty
                    && StyleLeft == BorderStyle.NotSet && StyleTop == BorderStyle.NotSet && StyleRight == BorderStyle.NotSet && StyleBottom == BorderStyle.NotSet;
            }
        }

        public void CopyFrom(BorderDetails s)
        {
            // A null source changes nothing; otherwise all twelve values are copied, unset ones
            // included, so they overwrite whatever was set here.
            if (s == null) return;
            WidthLeft = s.WidthLeft; WidthTop = s.WidthTop; WidthRight = s.WidthRight; WidthBottom = s.WidthBottom;
            ColorLeft = s.ColorLeft; ColorTop = s.ColorTop; ColorRight = s.ColorRight; ColorBottom = s.ColorBottom;
            StyleLeft = s.StyleLeft; StyleTop = s.StyleTop; StyleRight = s.StyleRight; StyleBottom = s.StyleBottom;
        }

        internal void Fill(CssStyleCollection a)
        {
            Side(a, "left", WidthLeft, ColorLeft, StyleLeft);
            Side(a, "top", WidthTop, ColorTop, StyleTop);
            Side(a, "right", WidthRight, ColorRight, StyleRight);
            Side(a, "bottom", WidthBottom, ColorBottom, StyleBottom);
        }

        /// <summary>
        /// Only the set parts of a side are written: a 2px red left border with no style gives
        /// border-left-width:2px and border-left-color:Red.
        /// </summary>
        private static void Side(CssStyleCollection a, string side, Unit w, Color c, BorderStyle s)
        {
            if (!w.IsEmpty) a.Add("border-" + side + "-width", w.ToString());
            if (!c.IsEmpty) a.Add("border-" + side + "-color", ColorTranslator.ToHtml(c));
            // The enum name is lowercased, so Dashed becomes "dashed".
            if (s != BorderStyle.NotSet) a.Add("border-" + side + "-style", s.ToString().ToLowerInvariant());
        }

        /// <summary>
        /// Gives "(Has Data)" when any value is set and an empty string otherwise.
        /// </summary>
        public override string ToString() { return IsEmpty ? string.Empty : "(Has Data)"; }
    }

    /// <summary>Per-side spacing (padding or margin).</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Spacing
    {
        public Unit Left, Top, Right, Bottom;

        public bool IsEmpty { get { return Left.IsEmpty && Top.IsEmpty && Right.IsEmpty && Bottom.IsEmpty; } }

        public void CopyFrom(Spacing s)
        {
            if (s == null) return;
            // As with borders, unset sides of the source overwrite set ones here.
            Left = s.Left; Top = s.Top; Right = s.Right; Bottom = s.Bottom;
        }

        internal void Fill(CssStyleCollection a, string name)
        {
            // The name is the property prefix: Fill(a, "padding") with a Left of 5px adds
            // padding-left:5px.
            if (!Left.IsEmpty) a.Add(name + "-left", Left.ToString());
            if (!Top.IsEmpty) a.Add(name + "-top", Top.ToString());
            if (!Right.IsEmpty) a.Add(name + "-right", Right.ToString());
            if (!Bottom.IsEmpty) a.Add(name + "-bottom", Bottom.ToString());
        }

        public override string ToString() { return IsEmpty ? string.Empty : "(Has Data)"; }
    }

    /// <summary>A style with the extra CSS settings of the controls.</summary>
    public class Style : System.Web.UI.WebControls.Style
    {
        /// <summary>
        /// These are kept in plain fields, not in the state bag, and are created on first read of
        /// their properties.
        /// </summary>
        private BorderDetails borderDetails;
        private Spacing padding, margin;
        private object designerOwner;
        private string designerPropertyName;

        public Style() { }

        /// <summary>
        /// The base uses the given bag as its state, so this style reads and writes its owner's
        /// entries.
        /// </summary>
        public Style(StateBag bag) : base(bag) { }

        public Style(bool trackViewState)
        {
            // Tracking from the start marks every later set, so that value is saved with view
            // state.
            if (trackViewState) ((IStateManager)this).TrackViewState();
        }

        [DefaultValue(Cursors.NotSet), NotifyParentProperty(true)]
        public Cursors Cursor
        {
            // Each added property reads its own state entry and falls back to its default when the
            // entry is absent; CopyFrom and MergeWith test whether the entry exists, not what it
            // holds.
            get { object o = ViewState["Cursor"]; return o == null ? Cursors.NotSet : (Cursors)o; }
            set { ViewState["Cursor"] = value; }
        }

        [DefaultValue(""), NotifyParentProperty(true)]
        public string CustomRules
        {
            get { object o = ViewState["CustomRules"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["CustomRules"] = value; }
        }

        [DefaultValue(""), NotifyParentProperty(true)]
        public string BackgroundImage
        {
            get { object o = ViewState["BackgroundImage"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["BackgroundImage"] = value; }
        }

        [DefaultValue(HorizontalAlign.NotSet), NotifyParentProperty(true)]
        public HorizontalAlign HorizontalAlign
        {
            get { object o = ViewState["HorizontalAlign"]; return o == null ? HorizontalAlign.NotSet : (HorizontalAlign)o; }
            set { ViewState["HorizontalAlign"] = value; }
        }

        [DefaultValue(VerticalAlign.NotSet), NotifyParentProperty(true)]
        public VerticalAlign VerticalAlign
        {
            get { object o = ViewState["VerticalAlign"]; return o == null ? VerticalAlign.NotSet : (VerticalAlign)o; }
            set { ViewState["VerticalAlign"] = value; }
        }

        [DefaultValue(true), NotifyParentProperty(true)]
        public bool Wrap
        {
            // A missing entry means wrap; only a stored false writes white-space:nowrap.
            get { object o = ViewState["Wrap"]; return o == null || (bool)o; }
            set { ViewState["Wrap"] = value; }
        }

        [PersistenceMode(PersistenceMode.Attribute), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
        public BorderDetails BorderDetails
        {
            // Reading creates the object, so code that must not create it tests the field instead.
            get { if (borderDetails == null) borderDetails = new BorderDetails(); return borderDetails; }
        }

        [PersistenceMode(PersistenceMode.Attribute), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
        public Spacing Padding
        {
            get { if (padding == null) padding = new Spacing(); return padding; }
        }

        [PersistenceMode(PersistenceMode.Attribute), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
        public Spacing Margin
        {
            get { if (margin == null) margin = new Spacing(); return margin; }
        }

        /// <summary>Remembers the control and property this style belongs to, for the designer.</summary>
        public void SetDesignerOwner(object owner, string propertyName)
        {
            designerOwner = owner;
            designerPropertyName = propertyName;
        }

        public override bool IsEmpty
        {
            get
            {
                // Wrap must be true, and each sub-object counts as empty when it is null or has
                // nothing set.
                return base.IsEmpty && Cursor == Cursors.NotSet && CustomRules.Length == 0 && BackgroundImage.Length == 0
                    && HorizontalAlign == HorizontalAlign.NotSet && VerticalAlign == VerticalAlign.NotSet && Wrap
                    && (borderDetails == null || borderDetails.IsEmpty) && (padding == null || padding.IsEmpty) && (margin == null || margin.IsEmpty);
            }
        }

        public override void CopyFrom(System.Web.UI.WebControls.Style s)
        {
            // The base properties are copied first; the added ones are copied only when the source
            // is this Style type and is not empty.
            base.CopyFrom(s);
            Style st = s as Style;
            if (st == null || st.IsEmpty) return;
            // Only entries the source has set are copied, so the source's defaults never overwrite
            // values set here.
            if (st.ViewState["Cursor"] != null) Cursor = st.Cursor;
            if (st.ViewState["CustomRules"] != null) CustomRules = st.CustomRules;
            if (st.ViewState["BackgroundImage"] != null) BackgroundImage = st.BackgroundImage;
            if (st.ViewState["HorizontalAlign"] != null) HorizontalAlign = st.HorizontalAlign;
            if (st.ViewState["VerticalAlign"] != null) VerticalAlign = st.VerticalAlign;
            if (st.ViewState["Wrap"] != null) Wrap = st.Wrap;
            // The target's sub-objects are created through the properties as needed before
            // copying.
            if (st.borderDetails != null) BorderDetails.CopyFrom(st.borderDetails);
            if (st.padding != null) Padding.CopyFrom(st.padding);
            if (st.margin != null) Margin.CopyFrom(st.margin);
        }

        public override void MergeWith(System.Web.UI.WebControls.Style s)
        {
            if (s == null || s.IsEmpty) return;
            // An empty target takes a full copy instead of a merge.
            if (IsEmpty) { CopyFrom(s); return; }
            base.MergeWith(s);
            Style st = s as Style;
            if (st == null) return;
            // A value is taken only when this style has none and the source has one: an unset
            // Cursor takes the source's Hand, while a Cursor of Default stays.
            if (ViewState["Cursor"] == null && st.ViewState["Cursor"] != null) Cursor = st.Cursor;
            if (ViewState["CustomRules"] == null && st.ViewState["CustomRules"] != null) CustomRules = st.CustomRules;
            if (ViewState["BackgroundImage"] == null && st.ViewState["BackgroundImage"] != null) BackgroundImage = st.BackgroundImage;
            if (ViewState["HorizontalAlign"] == null && st.ViewState["HorizontalAlign"] != null) HorizontalAlign = st.HorizontalAlign;
            if (ViewState["VerticalAlign"] == null && st.ViewState["VerticalAlign"] != null) VerticalAlign = st.VerticalAlign;
        }

        public override void Reset()
        {
            base.Reset();
            // Removing the entries, instead of storing defaults, lets the getters fall back and
            // keeps the entries out of view state.
            ViewState.Remove("Cursor"); ViewState.Remove("CustomRules"); ViewState.Remove("BackgroundImage");
            ViewState.Remove("HorizontalAlign"); ViewState.Remove("VerticalAlign"); ViewState.Remove("Wrap");
            // The sub-objects are dropped and are created again, empty, on the next read.
            borderDetails = null; padding = null; margin = null;
        }

        /// <summary>True when the style has any setting (or a css class).</summary>
        public static bool HasData(Style style)
        {
            // A null style has no data, while a CSS class alone counts as data.
            return style != null && (!style.IsEmpty || !string.IsNullOrEmpty(style.CssClass));
        }

        /// <summary>CSS value of a cursor.</summary>
        public static string CursorToCss(Cursors c)
        {
            switch (c)
            {
                case Cursors.Hand: return "pointer";
                case Cursors.TextEdit: return "text";
                case Cursors.WaitCursor: return "wait";
                case Cursors.Default: return "default";
            }
            // NotSet and any value not listed give null.
            return null;
        }

        protected override void FillStyleAttributes(CssStyleCollection attributes, IUrlResolutionService urlResolver)
        {
            // The base attributes go in first and the custom rules last, so a custom rule that
            // names a property set earlier replaces its value.
            base.FillStyleAttributes(attributes, urlResolver);
            string cursor = CursorToCss(Cursor);
            if (cursor != null) attributes.Add("cursor", cursor);
            // The image URL is resolved for the client when a resolver is given and is used as
            // written otherwise, as in ToCssString.
            if (BackgroundImage.Length > 0)
                attributes.Add("background-image", "url(" + (urlResolver != null ? urlResolver.ResolveClientUrl(BackgroundImage) : BackgroundImage) + ")");
            // Enum names are lowercased, so Center becomes text-align:center.
            if (HorizontalAlign != HorizontalAlign.NotSet) attributes.Add("text-align", HorizontalAlign.ToString().ToLowerInvariant());
            if (VerticalAlign != VerticalAlign.NotSet) attributes.Add("vertical-align", VerticalAlign.ToString().ToLowerInvariant());
            if (!Wrap) attributes.Add("white-space", "nowrap");
            if (borderDetails != null) borderDetails.Fill(attributes);
            if (padding != null) padding.Fill(attributes, "padding");
            if (margin != null) margin.Fill(attributes, "margin");
            // Rules are split on semicolons: "color: red; font-weight:bold" adds color=red and
            // font-weight=bold, and pieces with no name before a colon are skipped.
            foreach (string rule in CustomRules.Split(';'))
            {
                int colon = rule.IndexOf(':');
                if (colon > 0) attributes.Add(rule.Substring(0, colon).Trim(), rule.Substring(colon + 1).Trim());
            }
        }

        /// <summary>The style as CSS declarations ("name:value;...").</summary>
        public string ToCssString()
        {
            // A new Panel's style serves only as an empty attribute collection to fill; its Value
            // is the declarations joined into one string.
            CssStyleCollection c = new System.Web.UI.WebControls.Panel().Style;
            FillStyleAttributes(c, null);
            // With nothing added, the result is an empty string.
            return c.Value ?? string.Empty;
        }
    }
}
