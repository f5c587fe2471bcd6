// Supporting types of the UltraWebToolbar written from their callers (TBObject, TBarButton, TBTextBox):
// the toolbar style, the state dictionary of the items, image urls, enums and small interfaces.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebToolbar
{
    internal static class SR
    {
        internal static string GetString(string name) { return Infragistics.WebUI.Shared.SR.GetString(name); }
    }

    /// <summary>Style of the toolbar and its items: the shared style plus text alignment.</summary>
    public class Style : Infragistics.WebUI.Shared.Style
    {
        public Style() { }

        public Style(StateBag bag) : base(bag) { }

        [DefaultValue(TextAlign.Right), NotifyParentProperty(true)]
        public TextAlign TextAlign
        {
            get { object o = ViewState["TextAlign"]; return o == null ? TextAlign.Right : (TextAlign)o; }
            set { ViewState["TextAlign"] = value; }
        }

        /// <summary>True when no setting (other than the css class) is made.</summary>
        public new bool IsEmpty()
        {
            return base.IsEmpty && ViewState["TextAlign"] == null;
        }

        /// <summary>Fills the settings of this style that are unset from the other style.</summary>
        public void MergeWith(System.Web.UI.WebControls.Style s, bool onlyUnset)
        {
            if (s == null) return;
            if (!onlyUnset) { CopyFrom(s); return; }
            base.MergeWith(s);
            Style ts = s as Style;
            if (ts != null && ViewState["TextAlign"] == null && ts.ViewState["TextAlign"] != null) TextAlign = ts.TextAlign;
        }

        public override void CopyFrom(System.Web.UI.WebControls.Style s)
        {
            base.CopyFrom(s);
            Style ts = s as Style;
            if (ts != null && ts.ViewState["TextAlign"] != null) TextAlign = ts.TextAlign;
        }

        protected override void FillStyleAttributes(CssStyleCollection attributes, IUrlResolutionService urlResolver)
        {
            base.FillStyleAttributes(attributes, urlResolver);
            if (ViewState["TextAlign"] != null) attributes.Add("text-align", TextAlign == TextAlign.Left ? "left" : "right");
        }
    }

    /// <summary>Where an item stands in the page life cycle.</summary>
    public enum InitLifecycle
    {
        None = 0, PreInit = 1, Init = 2, Load = 3
    }

    /// <summary>Post-back change tracking of a selectable item.</summary>
    public enum PostChange
    {
        Off = 0, On = 1, WasTrue = 2, WasFalse = 3
    }

    /// <summary>When a toggle button navigates to its TargetURL.</summary>
    public enum TargetUrlTriggerMode
    {
        OnToggleSelectOff = 0, OnToggleSelectOn = 1, Always = 2
    }

    /// <summary>Implemented by the buttons of the toolbar.</summary>
    public interface ITBarButton
    {
        TBarButton Button { get; }
    }

    /// <summary>Makes the buttons of a toolbar (used when cloning a button).</summary>
    public interface IButtonFactory
    {
        ITBarButton Create();
    }

    /// <summary>Which image urls of a button were set explicitly.</summary>
    public interface IButtonImagePropertySpecifiedFlagProvider
    {
        bool IsDefaultImageSpecified { get; }
        bool IsSelectedImageSpecified { get; }
        bool IsHoverImageSpecified { get; }
        bool IsDisabledImageSpecified { get; }
    }

    /// <summary>Supplies the image urls of a button in place of its own properties.</summary>
    public interface IButtonImagePropertyProvider
    {
        bool RequiresChangeIndicators { get; }
        IButtonImagePropertySpecifiedFlagProvider SpecifiedFlags { set; }
        string GetDefaultImage();
        string GetSelectedImage();
        string GetHoverImage();
        string GetDisabledImage();
    }

    /// <summary>The view-state backed dictionary of an item's properties.</summary>
    public interface IStatefulDictionary : IDictionary
    {
        bool IsTracking { get; }
        void Track();
        void Flush();
        void SetItemDirty(string key, bool dirty);
        StateBag GetStateBag();
    }

    /// <summary>Raised when the state of an item is used before tracking started.</summary>
    public class StateNotTrackingException : InvalidOperationException
    {
        public StateNotTrackingException() : base("The item's state is not being tracked.") { }
    }

    /// <summary>Creates the state dictionaries of the toolbar items.</summary>
    public class StatefulDictionary : IStatefulDictionary
    {
        private StateBag bag = new StateBag(false);
        private bool tracking;

        protected StatefulDictionary() { }

        public static IStatefulDictionary Create() { return new StatefulDictionary(); }

        public bool IsTracking { get { return tracking; } }

        public void Track()
        {
            if (tracking) return;
            tracking = true;
            ((IStateManager)bag).TrackViewState();
        }

        /// <summary>Marks every value as set before tracking, so it is not saved as a change.</summary>
        public void Flush()
        {
            foreach (string key in bag.Keys) bag.SetItemDirty(key, false);
        }

        public void SetItemDirty(string key, bool dirty) { bag.SetItemDirty(key, dirty); }

        public StateBag GetStateBag() { return bag; }

        public object this[object key]
        {
            get { return bag[(string)key]; }
            set { bag[(string)key] = value; }
        }

        public ICollection Keys { get { return bag.Keys; } }
        public ICollection Values { get { return bag.Values; } }
        public int Count { get { return bag.Count; } }
        public bool IsReadOnly { get { return false; } }
        public bool IsFixedSize { get { return false; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public void Add(object key, object value) { bag.Add((string)key, value); }
        public void Clear() { bag.Clear(); }
        public bool Contains(object key) { return bag[(string)key] != null; }
        public void Remove(object key) { bag.Remove((string)key); }
        public IDictionaryEnumerator GetEnumerator() { return bag.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return bag.GetEnumerator(); }
        public void CopyTo(Array array, int index)
        {
            foreach (DictionaryEntry e in bag) array.SetValue(e, index++);
        }
    }

    /// <summary>One image url of a button.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonImageUrl
    {
        private StateBag bag;
        private string key;

        internal ButtonImageUrl(StateBag bag, string key) { this.bag = bag; this.key = key; }

        [DefaultValue(null)]
        public string Url
        {
            get { return bag[key] as string; }
            set { bag[key] = value; }
        }

        public void Reset() { bag.Remove(key); }

        public override string ToString() { return Url ?? string.Empty; }
    }

    /// <summary>The default, selected, hover and disabled image urls of a button.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonImageUrls : IStateManager
    {
        private StateBag bag = new StateBag(false);
        private bool tracking;

        public ButtonImageUrls(bool trackViewState)
        {
            if (trackViewState) ((IStateManager)this).TrackViewState();
            DefaultImage = new ButtonImageUrl(bag, "Default");
            SelectedImage = new ButtonImageUrl(bag, "Selected");
            HoverImage = new ButtonImageUrl(bag, "Hover");
            DisabledImage = new ButtonImageUrl(bag, "Disabled");
        }

        public ButtonImageUrl DefaultImage { get; private set; }
        public ButtonImageUrl SelectedImage { get; private set; }
        public ButtonImageUrl HoverImage { get; private set; }
        public ButtonImageUrl DisabledImage { get; private set; }

        bool IStateManager.IsTrackingViewState { get { return tracking; } }
        void IStateManager.TrackViewState() { tracking = true; ((IStateManager)bag).TrackViewState(); }
        object IStateManager.SaveViewState() { return ((IStateManager)bag).SaveViewState(); }
        void IStateManager.LoadViewState(object state) { if (state != null) ((IStateManager)bag).LoadViewState(state); }

        public override string ToString() { return string.Empty; }
    }

    /// <summary>Makes the event arguments of a kind of toolbar event.</summary>
    public class EventFactory
    {
        private Type eventType;

        private EventFactory(Type eventType) { this.eventType = eventType; }

        public static EventFactory CreateFactory(Type eventType) { return new EventFactory(eventType); }

        public EventArgs Create(params object[] args) { return (EventArgs)Activator.CreateInstance(eventType, args); }
    }

    /// <summary>Converts an item's Tag (string or int are kept in view state) from and to text.</summary>
    public class TagConverter : StringConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string)) return value == null ? string.Empty : Convert.ToString(value, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>Writes the CSS rules of the toolbar's styles.</summary>
    public class ToolBarRendererBase
    {
        /// <summary>True while the style of a button (not the toolbar) is being written.</summary>
        public bool IsRenderingButton { get; set; }

        /// <summary>The declarations of a style, one per line; background images are resolved against the image directory.</summary>
        public string writeStyles(System.Web.UI.WebControls.Style style, string newline, string imageDirectory)
        {
            if (style == null) return string.Empty;
            Infragistics.WebUI.Shared.Style shared = style as Infragistics.WebUI.Shared.Style;
            string bgImage = null;
            if (shared != null && shared.BackgroundImage.Length > 0)
            {
                bgImage = shared.BackgroundImage;
                if (bgImage[0] != '/' && bgImage[0] != '~' && !bgImage.Contains("://")) bgImage = imageDirectory + bgImage;
            }
            StringBuilder sb = new StringBuilder();
            CssStyleCollection collected = style.GetStyleAttributes(null);
            foreach (string key in collected.Keys)
            {
                string value = collected[key];
                if (key == "background-image" && bgImage != null) value = "url(" + bgImage + ")";
                sb.Append(key).Append(':').Append(value).Append(';').Append(newline);
            }
            return sb.ToString();
        }
    }
}
