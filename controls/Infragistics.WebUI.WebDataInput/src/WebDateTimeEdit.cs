// The date/time editor of the data input controls: a text input whose value is a date and time,
// shown in DisplayModeFormat (EditModeFormat while editable) and read back from the form post.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebDataInput.DataFilter;

namespace Infragistics.WebUI.WebDataInput.DataFilter
{
    /// <summary>Turns the text typed into a date editor into a date (or null) and back.</summary>
    public static class DateTimeValueFilter
    {
        /// <summary>
        /// Empty or null text succeeds with a null value, leaving callers to decide whether empty
        /// is allowed. Unparsable text returns false and a null value.
        /// </summary>
        public static bool TryParse(string text, string format, CultureInfo culture, out DateTime? value)
        {
            value = null;
            if (string.IsNullOrEmpty(text)) return true;
            DateTime d;
            // Because && binds tighter than ||, the exact format is tried first when one is given.
            // Otherwise, or when that fails, a general parse in the same culture is tried; both
            // allow surrounding white space.
            if (!string.IsNullOrEmpty(format) && DateTime.TryParseExact(text, format, culture, DateTimeStyles.AllowWhiteSpaces, out d)
                || DateTime.TryParse(text, culture, DateTimeStyles.AllowWhiteSpaces, out d))
            {
                value = d;
                return true;
            }
            return false;
        }

        public static string Format(DateTime? value, string format, CultureInfo culture)
        {
            // An empty format falls back to "d", the culture's short date pattern. Null becomes an
            // empty string.
            return value.HasValue ? value.Value.ToString(string.IsNullOrEmpty(format) ? "d" : format, culture) : string.Empty;
        }
    }
}

namespace Infragistics.WebUI.WebDataInput
{
    /// <summary>A text box for a date and time value.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebDateTimeEdit")]
    [ToolboxData("<{0}:WebDateTimeEdit runat=server></{0}:WebDateTimeEdit>")]
    [ValidationProperty("Text")]
    [DefaultProperty("Value")]
    public class WebDateTimeEdit : WebControl, IPostBackDataHandler, IUltraLicensedComponent
    {
        private UltraLicense license;

        public WebDateTimeEdit() : base(HtmlTextWriterTag.Input)
        {
            // A NullReferenceException during validation is swallowed, which leaves license null.
            try { license = LicenseManager.Validate(typeof(WebDateTimeEdit), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>Raised on post back when the posted value differs from the previous one.</summary>
        public event EventHandler ValueChange;

        /// <summary>The date (DateTime) or null.</summary>
        [Bindable(true), DefaultValue(null)]
        public object Value
        {
            get { return ViewState["Value"]; }
            set
            {
                // Null and DBNull both clear the value. Other non-DateTime values are converted
                // with the current culture, and that conversion throws when they can't be read as
                // a date.
                if (value == null || value is DBNull) ViewState["Value"] = null;
                else ViewState["Value"] = value is DateTime ? value : Convert.ToDateTime(value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>The value as a DateTime (DateTime.MinValue when none).</summary>
        [Browsable(false)]
        public DateTime Date
        {
            // Reading gives DateTime.MinValue when there is no value. Writing always stores a
            // date, so Date can never clear the value.
            get { object v = Value; return v is DateTime ? (DateTime)v : DateTime.MinValue; }
            set { Value = value; }
        }

        [DefaultValue("d")]
        public string EditModeFormat
        {
            // Setting null brings back the "d" default.
            get { return ViewState["EditModeFormat"] as string ?? "d"; }
            set { ViewState["EditModeFormat"] = value; }
        }

        [DefaultValue("")]
        public string DisplayModeFormat
        {
            get { return ViewState["DisplayModeFormat"] as string ?? string.Empty; }
            set { ViewState["DisplayModeFormat"] = value; }
        }

        /// <summary>Whether the editor may be left empty.</summary>
        [DefaultValue(true)]
        public bool Nullable
        {
            // The property is true until it is explicitly set, which matches its DefaultValue.
            get { object o = ViewState["Nullable"]; return o == null || (bool)o; }
            set { ViewState["Nullable"] = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { object o = ViewState["ReadOnly"]; return o != null && (bool)o; }
            set { ViewState["ReadOnly"] = value; }
        }

        /// <summary>
        /// The display format applies only while ReadOnly and non-empty. An editable box therefore
        /// always shows the edit format, which is the format LoadPostData parses with.
        /// </summary>
        private string Format { get { return ReadOnly && DisplayModeFormat.Length > 0 ? DisplayModeFormat : EditModeFormat; } }

        /// <summary>The value as text in the edit format; setting it parses the text.</summary>
        [DefaultValue("")]
        public string Text
        {
            // Formats with Format, so a read-only editor can show the display format. The setter
            // below still parses with EditModeFormat, with a general parse as fallback.
            get { object v = Value; return DateTimeValueFilter.Format(v is DateTime ? (DateTime?)v : null, Format, CultureInfo.CurrentCulture); }
            set
            {
                DateTime? d;
                // Unparsable text leaves Value unchanged without any error. Empty text clears
                // Value even when Nullable is false.
                if (DateTimeValueFilter.TryParse(value, EditModeFormat, CultureInfo.CurrentCulture, out d)) Value = d.HasValue ? (object)d.Value : null;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Registration makes the page call LoadPostData on the next post back. Disabled or
            // read-only editors skip it, so posts for them are ignored.
            if (Page != null && Enabled && !ReadOnly) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            // The name is UniqueID, so the browser posts the text under the key that LoadPostData
            // receives.
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (ReadOnly) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            base.AddAttributesToRender(writer);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            // A missing key, such as from a disabled input that the browser does not post, leaves
            // Value unchanged.
            if (posted == null || ReadOnly) return false;
            object old = Value;
            DateTime? d;
            // Text that can't be parsed keeps the old value and reports no change.
            if (!DateTimeValueFilter.TryParse(posted.Trim(), EditModeFormat, CultureInfo.CurrentCulture, out d)) return false;
            // An empty post for a non-nullable editor is rejected and the old date is kept.
            if (!d.HasValue && !Nullable) return false;
            Value = d.HasValue ? (object)d.Value : null;
            // Equals compares the boxed dates by value, and null equals null. True makes the page
            // call RaisePostDataChangedEvent, which raises ValueChange.
            return !Equals(old, Value);
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (ValueChange != null) ValueChange(this, EventArgs.Empty);
        }
    }
}
