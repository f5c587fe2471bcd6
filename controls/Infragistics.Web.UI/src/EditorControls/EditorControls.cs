// Missing editor classes written from their callers: the text editor's run bot and renderer (a plain input posted
// with the form), the date-time editor, and the month calendar's bot and renderer (a month table whose day links
// post back).
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>Run bot of the text editors: takes the posted text and raises value/text changed.</summary>
	public class TextEditorRunBot : RunBot
	{
		private readonly WebTextEditor _editor;
		private object _oldValue;
		private string _oldText;

		public TextEditorRunBot(IControlMain controlMain) : base(controlMain)
		{
			_editor = controlMain as WebTextEditor;
		}

		/// <summary>Url of a button image for a state (0 normal, 1 hover, 2 pressed, 3 disabled).</summary>
		internal string GetUrl(TextImageButton button, int type, int state)
		{
			if (button == null)
				return string.Empty;
			// A state without its own image falls back to ImageUrl; for example, state 1 with an
			// empty HoverImageUrl uses ImageUrl. States outside 1 to 3 count as normal, and with
			// no image set at all the result is empty.
			string url = state == 3 ? button.DisabledImageUrl : state == 2 ? button.PressedImageUrl : state == 1 ? button.HoverImageUrl : button.ImageUrl;
			if (string.IsNullOrEmpty(url))
				url = button.ImageUrl;
			return string.IsNullOrEmpty(url) ? string.Empty : StyleBot.ResolveImageUrl(url, true);
		}

		protected internal override bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// The renderer names the input after UniqueID, so that key holds the posted text; no
			// key means the editor was not posted.
			string posted = postCollection[_editor.UniqueID];
			if (posted == null || _editor.ReadOnly || !_editor.Enabled)
				return false;
			// The old value and text are captured before SetPostValue overwrites them.
			_oldValue = _editor.Value;
			_oldText = _editor.Text;
			_editor.SetPostValue(posted);
			// A change is judged on Text after formatting, so for the date editor a posted change
			// that formats to the same text raises nothing.
			if (_editor.Text == _oldText)
				return false;
			// One entry queues one change for RaisePostDataChangedEvent, and returning true
			// reports that a change happened.
			EventList.Add(new Pair("value", null));
			return true;
		}

		protected override void RaisePostDataChangedEvent()
		{
			// Each queued "value" entry raises ValueChanged first and then TextChanged.
			foreach (Pair p in EventList)
				if ((string)p.First == "value")
				{
					_editor.OnValueChanged(new TextEditorValueChangedEventArgs(true));
					_editor.OnTextChanged(EventArgs.Empty);
				}
		}
	}

	/// <summary>Renders a text editor as an input (or textarea) named after the control.</summary>
	public class TextEditorRenderer : RendererBase
	{
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebTextEditor editor = (WebTextEditor)Control;
			bool multi = editor.TextMode == TextBoxMode.MultiLine;
			// The id and all the attributes below are added before any tag begins, so they all go
			// onto the single element rendered at the end.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, editor.ClientID);
			if (editor.AccessKey.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, editor.AccessKey);
			if (!editor.Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			if (editor.TabIndex != 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, editor.TabIndex.ToString(CultureInfo.InvariantCulture));
			// The tool tip may hold "{0}" for the current text.
			string toolTip = editor.GetToolTip(editor.TextMode);
			// Password text never enters the title. The second check drops a title that the
			// replacement emptied, such as a tool tip of just {0} on an empty editor.
			if (toolTip.Length > 0)
				toolTip = toolTip.Replace("{0}", editor.TextMode == TextBoxMode.Password ? string.Empty : editor.Text);
			if (toolTip.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Title, toolTip);
			// The name must be UniqueID because TextEditorRunBot reads the post under that key.
			writer.AddAttribute(HtmlTextWriterAttribute.Name, editor.UniqueID);
			if (editor.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, editor.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			if (editor.ReadOnly)
				writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
			// NullText shows as the browser placeholder while the input is empty.
			if (editor.NullText.Length > 0)
				writer.AddAttribute("placeholder", editor.NullText);
			// When value-change autopostback is on, onchange posts the form with this editor as
			// the event target.
			if (editor.AutoPostBackFlags.ValueChanged != AutoPostBackFlag.Off && editor.Page != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Onchange, editor.Page.ClientScript.GetPostBackEventReference(editor, string.Empty));
			// Multi-line text goes into the textarea body, encoded. The method returns before the
			// input-only attributes, so a multi-line date editor renders as a plain textarea.
			if (multi)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
				writer.WriteEncodedText(editor.Text);
				writer.RenderEndTag();
				return;
			}
			// The date editor sets its own type, value and range attributes.
			WebDateTimeEditor dt = editor as WebDateTimeEditor;
			if (dt != null)
				dt.AddInputAttributes(writer);
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, editor.TextMode == TextBoxMode.Password ? "password" : "text");
				// A password's text is never written back into the page.
				if (editor.TextMode != TextBoxMode.Password)
					writer.AddAttribute(HtmlTextWriterAttribute.Value, editor.Text);
				// A MaxLength of 0 or less writes no limit.
				if (editor.MaxLength > 0)
					writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, editor.MaxLength.ToString(CultureInfo.InvariantCulture));
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}

	/// <summary>
	/// Editor of a date and time. The value is kept as a DateTime (null when empty and Nullable); the text is the value in
	/// DisplayModeFormat. In the browser the editor is a date (or date and time) input.
	/// </summary>
	[ToolboxData("<{0}:WebDateTimeEditor runat=\"server\"></{0}:WebDateTimeEditor>")]
	[UltraLicense("WebDateTimeEditor")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	public class WebDateTimeEditor : WebTextEditor
	{
		/// <summary>
		/// Keys of this editor's settings: the date itself is kept in ViewState under DateID, while
		/// the formats and range go through RunBot.
		/// </summary>
		private const string DateID = "DT", DisplayFormatID = "DF", EditFormatID = "EF", MinID = "MN", MaxID = "MX";

		/// <summary>Keys of the date picker's values.</summary>
		internal const string EditModeID = "EM", DropDownCalendarIDID = "DC", AlwaysInEditModeID = "AE", OpenCalendarOnFocusID = "OF";

		public WebDateTimeEditor()
		{
			_editType = EditType.DateTimeEditor;
		}

		internal string ButtonSizeCssClass { get { return string.Empty; } }

		[DefaultValue(""), LocalizedCategory("LC_Appearance")]
		public string DisplayModeFormat
		{
			get { return RunBot.GetValue<string>(DisplayFormatID, string.Empty); }
			set { RunBot.SetValue(DisplayFormatID, value); }
		}

		[DefaultValue(""), LocalizedCategory("LC_Appearance")]
		public string EditModeFormat
		{
			get { return RunBot.GetValue<string>(EditFormatID, string.Empty); }
			set { RunBot.SetValue(EditFormatID, value); }
		}

		[LocalizedCategory("LC_Behavior")]
		public DateTime MinValue
		{
			get { return RunBot.GetValue<DateTime>(MinID, DateTime.MinValue); }
			set { RunBot.SetValue(MinID, value); }
		}

		[LocalizedCategory("LC_Behavior")]
		public DateTime MaxValue
		{
			get { return RunBot.GetValue<DateTime>(MaxID, DateTime.MaxValue); }
			set { RunBot.SetValue(MaxID, value); }
		}

		/// <summary>The date, or null when none is set.</summary>
		[Browsable(false)]
		public DateTime? Date
		{
			get
			{
				object v = ViewState[DateID];
				return v is DateTime ? (DateTime?)(DateTime)v : null;
			}
			set
			{
				// A date outside the range is clamped: below MinValue it is stored as MinValue,
				// above MaxValue as MaxValue. Null removes the key, so the getter then returns
				// null.
				if (value.HasValue)
				{
					DateTime d = value.Value;
					if (d < MinValue) d = MinValue;
					if (d > MaxValue) d = MaxValue;
					ViewState[DateID] = d;
				}
				else
					ViewState.Remove(DateID);
			}
		}

		[Bindable(true)]
		public override object Value
		{
			get
			{
				DateTime? d = Date;
				if (d.HasValue)
					return d.Value;
				// With no date, a Nullable editor gives null; otherwise it gives today's date at
				// midnight, which is not stored.
				return Nullable ? null : (object)DateTime.Now.Date;
			}
			set
			{
				// Null, DBNull and empty text clear the date. Other non-DateTime values are parsed
				// from their current-culture text, and text that does not parse also clears the
				// date.
				if (value == null || value is DBNull || (value is string && ((string)value).Length == 0))
					Date = null;
				else if (value is DateTime)
					Date = (DateTime)value;
				else
					Date = Parse(Convert.ToString(value, CultureInfo.CurrentCulture));
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				DateTime? d = Date;
				// Empty when there is no date. Because this is formatted text, TextEditorRunBot
				// compares formatted texts.
				return d.HasValue ? Format(d.Value, DisplayModeFormat) : string.Empty;
			}
			// Setting Text parses it like any other assigned value.
			set { Value = value; }
		}

		private static string Format(DateTime d, string format)
		{
			// An empty format uses the culture's default form, and a format that throws falls back
			// to that form as well.
			try { return string.IsNullOrEmpty(format) ? d.ToString(CultureInfo.CurrentCulture) : d.ToString(format, CultureInfo.CurrentCulture); }
			catch (FormatException) { return d.ToString(CultureInfo.CurrentCulture); }
		}

		private bool HasTime
		{
			get
			{
				// The edit format decides when set, otherwise the display format. A single
				// character is a standard format, and the listed letters are the ones that include
				// a time: "g" counts, "d" does not. Otherwise any hour, minute, AM/PM or second
				// letter counts: "HH:mm" counts, "dd/MM/yyyy" does not.
				string f = EditModeFormat.Length > 0 ? EditModeFormat : DisplayModeFormat;
				if (f.Length == 1)
					return "fFgGtTuUsoOrR".IndexOf(f[0]) >= 0;
				return f.IndexOfAny(new char[] { 'H', 'h', 'm', 't', 's' }) >= 0;
			}
		}

		/// <summary>Parses posted or assigned text: the browser's ISO form first, then the edit and display formats.</summary>
		internal DateTime? Parse(string text)
		{
			text = text == null ? string.Empty : text.Trim();
			if (text.Length == 0)
				return null;
			DateTime d;
			// These ISO forms are what date and datetime-local inputs post and what
			// AddInputAttributes writes. They are tried in the invariant culture before the
			// configured formats.
			string[] iso = { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss" };
			if (DateTime.TryParseExact(text, iso, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				return d;
			// Empty formats are skipped, then a general current-culture parse is tried; text that
			// matches nothing gives null.
			foreach (string f in new string[] { EditModeFormat, DisplayModeFormat })
				if (f.Length > 0 && DateTime.TryParseExact(text, f, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d))
					return d;
			if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d))
				return d;
			return null;
		}

		protected internal override void SetPostValue(string value)
		{
			// Posted text that does not parse clears the date.
			Date = Parse(value);
		}

		public override string GetClientText()
		{
			return Text;
		}

		/// <summary>
		/// The value is serialized only while a date is set.
		/// </summary>
		protected override bool ShouldSerializeValue() { return Date.HasValue; }
		public override void ResetValue() { Date = null; }

		/// <summary>Input attributes: a date (or date-time) input holding the value in ISO form.</summary>
		internal void AddInputAttributes(HtmlTextWriter writer)
		{
			DateTime? d = Date;
			// A read-only editor shows its formatted text in a plain input instead of a picker.
			if (ReadOnly)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
				writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
				return;
			}
			// The input type follows HasTime: datetime-local down to minutes, or date only, in
			// which case no time of day is written.
			bool time = HasTime;
			writer.AddAttribute(HtmlTextWriterAttribute.Type, time ? "datetime-local" : "date");
			if (d.HasValue)
				writer.AddAttribute(HtmlTextWriterAttribute.Value, d.Value.ToString(time ? "yyyy-MM-ddTHH:mm" : "yyyy-MM-dd", CultureInfo.InvariantCulture));
			// min and max are written only when a bound is set. The default MaxValue is later than
			// MaxValue.Date, so it writes no max.
			if (MinValue > DateTime.MinValue)
				writer.AddAttribute("min", MinValue.ToString(time ? "yyyy-MM-ddTHH:mm" : "yyyy-MM-dd", CultureInfo.InvariantCulture));
			if (MaxValue < DateTime.MaxValue.Date)
				writer.AddAttribute("max", MaxValue.ToString(time ? "yyyy-MM-ddTHH:mm" : "yyyy-MM-dd", CultureInfo.InvariantCulture));
		}

		/// <summary>Id of the drop-down calendar; the browser's own date picker stands in for it.</summary>
		internal protected virtual string GetCalendarID()
		{
			return string.Empty;
		}
	}

	/// <summary>Numeric editor of currency values.</summary>
	[ToolboxData("<{0}:WebCurrencyEditor runat=\"server\"></{0}:WebCurrencyEditor>")]
	[UltraLicense("WebCurrencyEditor")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	public class WebCurrencyEditor : WebNumericEditor
	{
	}

	/// <summary>Numeric editor of percent values.</summary>
	[ToolboxData("<{0}:WebPercentEditor runat=\"server\"></{0}:WebPercentEditor>")]
	[UltraLicense("WebPercentEditor")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	public class WebPercentEditor : WebNumericEditor
	{
	}

	/// <summary>Run bot of the month calendar: a posted "d:yyyy-MM-dd" selects a date, "m:yyyy-MM" shows a month.</summary>
	internal class CalendarRunBot : RunBot
	{
		private readonly WebMonthCalendar _calendar;
		/// <summary>
		/// The values from before a change, passed into the event arguments.
		/// </summary>
		private DateTime _oldDate, _oldMonth;

		public CalendarRunBot(IControlMain controlMain) : base(controlMain)
		{
			_calendar = controlMain as WebMonthCalendar;
		}

		protected internal override bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Only postbacks aimed at this calendar, as its links produce, are handled; other
			// posts leave it unchanged.
			if (postCollection["__EVENTTARGET"] != _calendar.UniqueID)
				return false;
			string arg = postCollection["__EVENTARGUMENT"] ?? string.Empty;
			DateTime d;
			// A "d:" argument replaces the whole selection with that one date.
			if (arg.StartsWith("d:") && DateTime.TryParseExact(arg.Substring(2), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
			{
				_oldDate = _calendar.SelectedDate;
				_calendar.SelectedDates.Clear();
				_calendar.SelectedDates.Add(d);
				EventList.Add(new Pair("date", null));
			}
			else if (arg.StartsWith("m:") && DateTime.TryParseExact(arg.Substring(2), "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
			{
				// "yyyy-MM" parses to the first day of the month, so VisibleMonth is set to that
				// day.
				_oldMonth = _calendar.VisibleMonth;
				_calendar.VisibleMonth = d;
				EventList.Add(new Pair("month", null));
			}
			// An argument in neither form queues nothing and reports no change.
			return EventList.Count > 0;
		}

		protected override void RaisePostDataChangedEvent()
		{
			foreach (Pair p in EventList)
			{
				// Each queued entry raises its own event with the old and current values.
				if ((string)p.First == "date")
					_calendar.OnSelectedDateChanged(new CalendarSelectedDateChangedEventArgs(_oldDate, _calendar.SelectedDate));
				else if ((string)p.First == "month")
					_calendar.OnVisibleMonthChanged(new CalendarVisibleMonthChangedEventArgs(_oldMonth, _calendar.VisibleMonth));
			}
		}
	}

	/// <summary>Renders the month calendar as a table of days; the day and month links post back.</summary>
	internal class CalendarRenderer : RendererBase
	{
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebMonthCalendar cal = (WebMonthCalendar)Control;
			// The grid is built from the first day of the visible month.
			DateTime month = new DateTime(cal.VisibleMonth.Year, cal.VisibleMonth.Month, 1);
			DateTime selected = cal.SelectedDate;
			DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat;
			AddStandardPropertiesToRender(writer);
			if (cal.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, cal.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			// In the title row, the previous link, a five-column title and the next link fill the
			// seven day columns. The arrow text is already an HTML entity, so it is written raw.
			Link(writer, cal, "m:" + month.AddMonths(-1).ToString("yyyy-MM", CultureInfo.InvariantCulture), "&lt;", true);
			writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "5");
			writer.AddStyleAttribute("text-align", "center");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.WriteEncodedText(month.ToString("MMMM yyyy", CultureInfo.CurrentCulture));
			writer.RenderEndTag();
			Link(writer, cal, "m:" + month.AddMonths(1).ToString("yyyy-MM", CultureInfo.InvariantCulture), "&gt;", true);
			writer.RenderEndTag();
			// Day headers start at the culture's first day of the week. With Monday first (1), the
			// seventh header is (1 + 6) % 7 = 0, Sunday.
			int first = (int)dtf.FirstDayOfWeek;
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			for (int i = 0; i < 7; i++)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Th);
				writer.WriteEncodedText(dtf.AbbreviatedDayNames[(first + i) % 7]);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
			// Backs up to the start of the week that holds day one. A month starting on Wednesday
			// (3) with Monday first backs up (3 - 1 + 7) % 7 = 2 days; the + 7 keeps a Sunday
			// start non-negative, giving 6.
			DateTime day = month.AddDays(-(((int)month.DayOfWeek - first + 7) % 7));
			// Six rows of seven days always cover a month, since at most 6 leading days plus 31
			// days is 37 cells. Days of the neighbouring months fill the rest.
			for (int w = 0; w < 6; w++)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				for (int i = 0; i < 7; i++, day = day.AddDays(1))
				{
					// These styles go onto the cell that Link begins next, marking the selected
					// day bold and days outside the month grey.
					if (day.Date == selected.Date)
						writer.AddStyleAttribute("font-weight", "bold");
					if (day.Month != month.Month)
						writer.AddStyleAttribute("color", "#999");
					Link(writer, cal, "d:" + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), day.Day.ToString(CultureInfo.CurrentCulture), false);
				}
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}

		private static void Link(HtmlTextWriter writer, WebMonthCalendar cal, string argument, string text, bool raw)
		{
			// The cell begins before the href is added, so the href lands on the link and not on
			// the cell.
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			// Without a page, or when the calendar is disabled, the link has no href and does not
			// post back.
			if (cal.Page != null && cal.Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Href, cal.Page.ClientScript.GetPostBackClientHyperlink(cal, argument));
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			if (raw) writer.Write(text); else writer.WriteEncodedText(text);
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
	}
}
