// Missing editor-control types written from their callers: enums, client events, animations, calendar helpers, the
// text editor's bot and renderer (a plain input posted with the form), and the date-time editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	public enum NumericDataMode { NotSet = 0, Double, Float, Decimal, Long, Ulong, Int, Uint, Short, Ushort, Byte, Sbyte, Text }
	public enum SelectionOnFocus { NotSet = 0, SelectAll = 1, CaretToBeginning = 2, CaretToEnd = 3 }
	public enum ButtonDisplay { None = 0, Never = 0, OnRight = 1, OnLeft = 2, OnMouseOver = 3, OnMouseEnter = 4 }
	public enum TextEditorType { NotSet = 0, Mask = 1, Date = 2, DateTime = 3, Numeric = 4 }
	public enum DatePickerEditMode { KeyboardAndCalendar = 0, CalendarOnly = 1 }
	public enum CalendarTitleFormat { MonthYear = 0, Month = 1 }
	public enum CalendarDayOfWeek { None = -1, Sunday = 0, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
	public enum VisibleDays { AllDays = 0, WeekDays = 1 }
	public enum CalendarSelectionType { Single = 0, Multiple = 1, None = 2 }

	public enum SpinButtonDisplay { None = 0, OnRight = 1, OnLeft = 2 }
	public enum MinDecimalPlaces { None = -1, Zero = 0, One = 1, Two = 2, Three = 3, Four = 4, Five = 5, Six = 6, Seven = 7, Eight = 8, Nine = 9, Ten = 10 }
	public enum DateDataMode { Date = 0, DateOrNull = 1, EditModeText = 2, DisplayModeText = 3, Text = 4 }

	/// <summary>Edit types of the text editor family (values of TextEditorType).</summary>
	internal static class EditType
	{
		internal const int MaskEditor = (int)TextEditorType.Mask;
		internal const int DateOnlyEditor = (int)TextEditorType.Date;
		internal const int DateTimeEditor = (int)TextEditorType.DateTime;
	}

	/// <summary>A control whose text a spell checker can read and write.</summary>
	public interface ISupportSpellCheck
	{
		bool EnableSpellChecking { get; }
		string ClientSideObjectDelegate { get; }
		string ClientSideGetTextDelegate { get; }
		string ClientSideSetTextDelegate { get; }
	}

	public class InvalidNumberEventArgs : EventArgs
	{
		public InvalidNumberEventArgs(string text, InvalidValueType type, double value)
		{
			Text = text; Type = type; Value = value;
		}
		public string Text { get; private set; }
		public InvalidValueType Type { get; private set; }
		public double Value { get; private set; }
	}

	public delegate void InvalidValueHandler(object sender, EventArgs e);

	/// <summary>Shows null as an empty string in the property grid.</summary>
	public class NullValueStringConverter : StringConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null && destinationType == typeof(string))
				return string.Empty;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>Client events of the text editor.</summary>
	public class TextEditorClientEvents : ClientEventsBase
	{
		public TextEditorClientEvents(WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	}

	/// <summary>Client events of the date picker.</summary>
	public class DatePickerClientEvents : TextEditorClientEvents
	{
		public DatePickerClientEvents(WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	}

	/// <summary>Multi-line settings of the text editor.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MultiLine : ObjectBase
	{
		public MultiLine(bool trackViewState) : base(trackViewState) { }

		[DefaultValue(0), NotifyParentProperty(true)]
		public int Rows { get { return GetValue<int>("R", 0); } set { SetValue("R", value); } }

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool Wrap { get { return GetValue<bool>("W", true); } set { SetValue("W", value); } }
	}

	/// <summary>Week days shown as weekend by the calendar.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CalendarWeekendDays : ObjectBase
	{
		private readonly RunBot _runBot;

		public CalendarWeekendDays(RunBot runBot) : base(false) { _runBot = runBot; }

		[NotifyParentProperty(true)]
		public bool Saturday { get { return GetValue<bool>("Sa", true); } set { SetValue("Sa", value); } }
		[NotifyParentProperty(true)]
		public bool Sunday { get { return GetValue<bool>("Su", true); } set { SetValue("Su", value); } }

		public bool IsWeekend(DayOfWeek day)
		{
			return (day == DayOfWeek.Saturday && Saturday) || (day == DayOfWeek.Sunday && Sunday);
		}
	}

	/// <summary>The dates selected in the calendar.</summary>
	public class CalendarSelectedDates : List<DateTime>
	{
		/// <summary>The first selected date, or DateTime.MinValue when none is selected.</summary>
		public DateTime GetSelectedDate { get { return Count == 0 ? DateTime.MinValue : this[0]; } }

		/// <summary>Bounds of a selected range; MinValue when there is none.</summary>
		public DateTime RangeMin { get; set; }
		public DateTime RangeMax { get; set; }
	}

	public class CalendarSelectedDateChangedEventArgs : EventArgs
	{
		public CalendarSelectedDateChangedEventArgs(DateTime oldDate, DateTime newDate) { OldDate = oldDate; NewDate = newDate; }
		public DateTime OldDate { get; private set; }
		public DateTime NewDate { get; private set; }
	}

	public class CalendarVisibleMonthChangedEventArgs : EventArgs
	{
		public CalendarVisibleMonthChangedEventArgs(DateTime oldMonth, DateTime newMonth) { OldVisibleMonth = oldMonth; NewVisibleMonth = newMonth; }
		public DateTime OldVisibleMonth { get; private set; }
		public DateTime NewVisibleMonth { get; private set; }
	}

	public delegate void CalendarSelectedDateChangedEventHandler(object sender, CalendarSelectedDateChangedEventArgs e);
	public delegate void CalendarVisibleMonthChangedEventHandler(object sender, CalendarVisibleMonthChangedEventArgs e);
}

namespace Infragistics.Web.UI.EditorControls
{
	public enum InvalidValueType { Invalid = 0, LessThanMinValue = 1, GreaterThanMaxValue = 2 }

	public enum CaptchaDictionaryMode { Off = 0, None = Off, Words = 1, LogicalQuestionAnswer = 2 }
	public enum ProtectionMode { Default = 0, Captcha = Default, InvisibleInputField = 2, FormSubmissionTimeout = 3 }
	public enum NoiseLevel { None = 0, Low = 1, Medium = 2, High = 3 }

	/// <summary>Client events of the captcha.</summary>
	public class CaptchaClientEvents : ClientEventsBase
	{
		public CaptchaClientEvents(WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	}

	/// <summary>Run bot of the captcha.</summary>
	public class CaptchaBot : RunBot
	{
		public CaptchaBot(IControlMain controlMain) : base(controlMain) { }
	}

	/// <summary>Refresh and audio buttons of the captcha.</summary>
	public class CaptchaImageButton : Infragistics.Web.UI.Framework.ImageButton
	{
		public CaptchaImageButton(RunBot runBot, string name, string defaultAltText) : base(runBot, name, defaultAltText) { }
	}
}

namespace Infragistics.Web.UI.EditorControls
{
	public enum RatingFillDirection { FromLeftOrTop = 0, FromRightOrBottom = 1 }
	public enum RatingPrecision { Whole = 0, Half = 1, Exact = 2 }

	public delegate void RatingRatedEventHandler(object sender, RatingRatedEventArgs e);
}

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>Direction of the rating's images.</summary>
	public enum Orientation { Horizontal = 0, Vertical = 1, LeftToRight = Horizontal, TopToBottom = Vertical }

	/// <summary>Indexes of the rating image's css class values.</summary>
	public enum ImagePropertyIds
	{
		Base_ImageCssClass = 0, Base_SelectedImageCssClass, Base_HoveredImageCssClass, Base_DisabledImageCssClass, Base_DisabledSelectedImageCssClass, Base
	}

	/// <summary>
	/// Renders the rating as a row of stars. Clicking a star writes "value|true" into the client state field the rating's
	/// bot reads back, and posts the page back when the Rated flag asks for it.
	/// </summary>
	public class RatingRenderer : Infragistics.Web.UI.Framework.RendererBase
	{
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebRating rating = (WebRating)Control;
			AddStandardPropertiesToRender(writer);
			if (rating.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, rating.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			bool active = !rating.ReadOnly && rating.Enabled && rating.Page != null;
			string field = rating.ClientID + ClientStateIDSuffix;
			for (int i = 1; i <= rating.ItemCount; i++)
			{
				if (active)
				{
					string script = "document.getElementById('" + field + "').value='" + i.ToString(CultureInfo.InvariantCulture) + "|true';";
					if (rating.AutoPostBackFlags.Rated != Infragistics.Web.UI.AutoPostBackFlag.Off)
						script += rating.Page.ClientScript.GetPostBackEventReference(rating, string.Empty) + ";";
					writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
					writer.AddAttribute(HtmlTextWriterAttribute.Onclick, script + "return false;");
				}
				writer.AddStyleAttribute("text-decoration", "none");
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(i <= Math.Round(rating.Value) ? "&#9733;" : "&#9734;");
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
			RenderClientStateField(writer);
		}
	}
}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Slide/fade animation settings of a drop-down part.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SlideFadeAnimation : ObjectBase
	{
		private readonly RunBot _runBot;
		private readonly string _name;
		private readonly int[] _defaults;

		public SlideFadeAnimation(RunBot runBot, string name) : this(runBot, name, 0, 0, 300, 300) { }

		public SlideFadeAnimation(RunBot runBot, string name, int openType, int closeType, int openDuration, int closeDuration) : base(false)
		{
			_runBot = runBot;
			_name = name;
			_defaults = new int[] { openType, closeType, openDuration, closeDuration };
		}

		[NotifyParentProperty(true)]
		public int OpenDuration { get { return GetValue<int>("OD", _defaults[2]); } set { SetValue("OD", value); } }

		[NotifyParentProperty(true)]
		public int CloseDuration { get { return GetValue<int>("CD", _defaults[3]); } set { SetValue("CD", value); } }

		[NotifyParentProperty(true)]
		public Infragistics.Web.UI.SlideDirection SlideOpenDirection { get { return GetValue<Infragistics.Web.UI.SlideDirection>("SOD", Infragistics.Web.UI.SlideDirection.Automatic); } set { SetValue("SOD", value); } }

		/// <summary>The settings in the form sent to the client: open and close durations.</summary>
		public string SaveToClient()
		{
			return OpenDuration.ToString(CultureInfo.InvariantCulture) + "," + CloseDuration.ToString(CultureInfo.InvariantCulture);
		}
	}

}
