// Missing slider control written from its callers (the slider's track, tick marks, value label, client events, the
// grid's slider provider and the pages): a value between a minimum and a maximum, rendered as a range input that
// posts its value with the form.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Chooses how StringToObject reads the stored text: Int and Long are parsed as double and
	/// truncated, Decimal and DateTime use their own parsers, and anything else yields a double.
	/// </summary>
	public enum SliderValueType { Double = 0, Int = 1, Long = 2, Decimal = 3, DateTime = 4 }
	public enum SliderTrackFillValueMode { None = 0, All = 1 }
	public enum SliderTrackClickAction { None = 0, MoveToPoint = 1, MoveBySmallChange = 2, MoveByLargeChange = 3 }
	public enum SliderTickmarkClickAction { None = 0, MoveToTick = 1 }
	public enum SliderTickmarkLabelClickAction { None = 0, MoveToLabel = 1 }
	public enum SliderTickmarksLocation { None = 0, TopOrLeft = 1, BottomOrRight = 2, Both = 3 }
	public enum SliderTickmarkLabelLocation { None = 0, TopOrLeft = 1, BottomOrRight = 2, Both = 3 }
	public enum SliderValueLabelLocation { Hidden = 0, TopOrLeft = 1, BottomOrRight = 2 }

	/// <summary>Design-time assembly name used in editor attributes.</summary>
	internal static class Utils
	{
		internal static class AssemblyRef
		{
			internal const string Design = Infragistics.Web.UI.AssemblyRef.ASSEMBLYREF_WEBDESIGN;
		}
	}

	/// <summary>Css classes of the slider track, stored with the track.</summary>
	public class SliderTrackCssClasses
	{
		private readonly SliderTrack _owner;

		internal SliderTrackCssClasses(SliderTrack owner) { _owner = owner; }

		[DefaultValue(""), NotifyParentProperty(true)]
		public string CssClass
		{
			// The class is stored in the owning track under the key TC0. With no owner, the getter
			// reports an empty string and the setter does nothing.
			get { return _owner == null ? string.Empty : _owner.GetSubValue("TC0"); }
			set { if (_owner != null) _owner.SetSubValue("TC0", value); }
		}

		public bool IsEmpty { get { return CssClass.Length == 0; } }

		public void Reset() { CssClass = string.Empty; }

		public override string ToString() { return IsEmpty ? string.Empty : "(Has Data)"; }
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SliderAutoPostBackFlags : ObjectBase
	{
		public SliderAutoPostBackFlags(bool trackViewState) : base(trackViewState) { }

		/// <summary>
		/// Stored under VC. Any value other than Off makes the renderer attach a postback to the
		/// input's change event.
		/// </summary>
		[DefaultValue(AutoPostBackFlag.Off), NotifyParentProperty(true)]
		public AutoPostBackFlag ValueChanged { get { return GetValue<AutoPostBackFlag>("VC", AutoPostBackFlag.Off); } set { SetValue("VC", value); } }
	}

	public class SliderValueChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both values carry the type that the slider's ValueType gives when they are read, for
		/// example int for Int.
		/// </summary>
		public SliderValueChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}

	public delegate void SliderValueChangedEventHandler(object sender, SliderValueChangedEventArgs e);

	/// <summary>A slider: a value between MinValue and MaxValue.</summary>
	[ToolboxData("<{0}:WebSlider runat=\"server\"></{0}:WebSlider>")]
	[LicenseProvider(typeof(UltraLicenseProvider)), UltraLicense("WebSlider")]
	public class WebSlider : ControlMain
	{
		private static readonly object EventValueChanged = new object();
		private SliderTickmarks _tickmarks;
		private SliderTrack _track;
		private SliderValueLabel _valueLabel;
		private SliderAutoPostBackFlags _autoPostBackFlags;

		/// <summary>
		/// Each AsString property keeps its value in the run bot under a short key, as
		/// invariant-culture text. The typed properties below are views over that text.
		/// </summary>
		[DefaultValue(SliderValueType.Double)]
		public SliderValueType ValueType { get { return RunBot.GetValue<SliderValueType>("VT", SliderValueType.Double); } set { RunBot.SetValue("VT", value); } }

		[DefaultValue("")]
		public string ValueAsString { get { return RunBot.GetValue<string>("V", string.Empty); } set { RunBot.SetValue("V", value ?? string.Empty); } }

		[DefaultValue("0")]
		public string MinValueAsString { get { return RunBot.GetValue<string>("MN", "0"); } set { RunBot.SetValue("MN", value ?? string.Empty); } }

		[DefaultValue("100")]
		public string MaxValueAsString { get { return RunBot.GetValue<string>("MX", "100"); } set { RunBot.SetValue("MX", value ?? string.Empty); } }

		[DefaultValue("")]
		public string SmallChangeAsString { get { return RunBot.GetValue<string>("SC", string.Empty); } set { RunBot.SetValue("SC", value ?? string.Empty); } }

		[DefaultValue("")]
		public string FirstTickmarkValueAsString { get { return RunBot.GetValue<string>("FT", string.Empty); } set { RunBot.SetValue("FT", value ?? string.Empty); } }

		[DefaultValue("")]
		public string LastTickmarkValueAsString { get { return RunBot.GetValue<string>("LT", string.Empty); } set { RunBot.SetValue("LT", value ?? string.Empty); } }

		/// <summary>
		/// Reading parses ValueAsString with the current ValueType, so changing ValueType changes
		/// the type that Value returns. Writing stores the invariant text of whatever is given.
		/// With ValueType Int, setting 42.5 stores "42.5", and reading it back gives the int 42.
		/// </summary>
		[Bindable(true)]
		public object Value { get { return StringToObject(ValueAsString, false); } set { SetStringProp("ValueAsString", value, false); } }

		public object MinValue { get { return StringToObject(MinValueAsString, false); } set { SetStringProp("MinValueAsString", value, false); } }

		public object MaxValue { get { return StringToObject(MaxValueAsString, false); } set { SetStringProp("MaxValueAsString", value, false); } }

		/// <summary>
		/// Reads through ObjectToDouble, so an empty value gives NaN and a date gives its ticks.
		/// </summary>
		public double ValueAsDouble
		{
			get { return ObjectToDouble(Value, ValueType, false); }
			set { Value = value; }
		}

		/// <summary>
		/// Each sub-object is created on first use with the control's current tracking state, so an
		/// object made after tracking started still records its changes in view state.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SliderTickmarks Tickmarks { get { return _tickmarks ?? (_tickmarks = new SliderTickmarks(this, IsTrackingViewState)); } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SliderTrack Track { get { return _track ?? (_track = new SliderTrack(IsTrackingViewState)); } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SliderValueLabel ValueLabel { get { return _valueLabel ?? (_valueLabel = new SliderValueLabel(IsTrackingViewState)); } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SliderAutoPostBackFlags AutoPostBackFlags { get { return _autoPostBackFlags ?? (_autoPostBackFlags = new SliderAutoPostBackFlags(IsTrackingViewState)); } }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public SliderClientEvents ClientEvents { get { return (SliderClientEvents)GetClientEventsObject(); } }

		protected override ClientEventsBase CreateClientEvents() { return new SliderClientEvents(this, IsTrackingViewState); }
		protected override RunBot CreateRunBot() { return new SliderBot(this); }
		protected override RendererBase CreateRenderer() { return new SliderRenderer(); }

		/// <summary>
		/// Handlers live in the control's Events list under the static EventValueChanged key, which
		/// is where OnValueChanged looks them up.
		/// </summary>
		public event SliderValueChangedEventHandler ValueChanged { add { Events.AddHandler(EventValueChanged, value); } remove { Events.RemoveHandler(EventValueChanged, value); } }

		protected internal virtual void OnValueChanged(SliderValueChangedEventArgs e)
		{
			SliderValueChangedEventHandler h = Events[EventValueChanged] as SliderValueChangedEventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>Stores a value as invariant text under the named property.</summary>
		internal void SetStringProp(string name, object value, bool tickmark)
		{
			// A DateTime uses the round-trip "o" format so that StringToObject can restore its
			// kind. Null becomes empty text, which reads back as null.
			string text = value == null ? string.Empty : value is DateTime ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
			switch (name)
			{
				case "ValueAsString": ValueAsString = text; break;
				case "MinValueAsString": MinValueAsString = text; break;
				case "MaxValueAsString": MaxValueAsString = text; break;
				case "FirstTickmarkValueAsString": FirstTickmarkValueAsString = text; break;
				case "LastTickmarkValueAsString": LastTickmarkValueAsString = text; break;
				// Any other name is stored in the run bot under that name itself.
				default: RunBot.SetValue(name, text); break;
			}
		}

		/// <summary>Reads stored invariant text as a value of the slider's value type; empty text is null.</summary>
		internal object StringToObject(string text, bool tickmark)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			CultureInfo c = CultureInfo.InvariantCulture;
			// Text that does not parse for the current type reads as null instead of throwing.
			try
			{
				switch (ValueType)
				{
					// The text is parsed as a double and then cast, so fractional text truncates
					// toward zero: "-2.7" gives -2.
					case SliderValueType.Int: return (int)double.Parse(text, c);
					case SliderValueType.Long: return (long)double.Parse(text, c);
					case SliderValueType.Decimal: return decimal.Parse(text, c);
					case SliderValueType.DateTime: return DateTime.Parse(text, c, DateTimeStyles.RoundtripKind);
					default: return double.Parse(text, c);
				}
			}
			catch (FormatException) { return null; }
		}

		/// <summary>A value as a double (dates as ticks); NaN when it cannot be read.</summary>
		public static double ObjectToDouble(object value, SliderValueType type, bool throwOnError)
		{
			if (value == null)
				return double.NaN;
			try
			{
				// Dates become ticks, so they share one numeric scale with the rendered min, max
				// and value attributes.
				if (value is DateTime)
					return ((DateTime)value).Ticks;
				if (value is string && type == SliderValueType.DateTime)
					return DateTime.Parse((string)value, CultureInfo.InvariantCulture).Ticks;
				// Other values use invariant conversion: the string "12.5" gives 12.5, and a bool
				// gives 1 or 0.
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				// Any failure, including an unsupported type, returns NaN unless the caller asked
				// for a rethrow.
				if (throwOnError)
					throw;
				return double.NaN;
			}
		}

		protected override object SaveAdditionalViewState()
		{
			// The slot order is tickmarks, track, value label, postback flags.
			// LoadAdditionalViewState reads the same positions, so both methods must change
			// together.
			object[] s = new object[]
			{
				_tickmarks == null ? null : ((IStateManager)_tickmarks).SaveViewState(),
				_track == null ? null : ((IStateManager)_track).SaveViewState(),
				_valueLabel == null ? null : ((IStateManager)_valueLabel).SaveViewState(),
				_autoPostBackFlags == null ? null : ((IStateManager)_autoPostBackFlags).SaveViewState()
			};
			// Returns null when no sub-object has state, so nothing extra is stored.
			return s[0] == null && s[1] == null && s[2] == null && s[3] == null ? null : s;
		}

		protected override void LoadAdditionalViewState(object savedState)
		{
			object[] s = savedState as object[];
			// Missing or short state is ignored. The getters used below create a sub-object only
			// for a slot that holds state.
			if (s == null || s.Length < 4)
				return;
			if (s[0] != null) ((IStateManager)Tickmarks).LoadViewState(s[0]);
			if (s[1] != null) ((IStateManager)Track).LoadViewState(s[1]);
			if (s[2] != null) ((IStateManager)ValueLabel).LoadViewState(s[2]);
			if (s[3] != null) ((IStateManager)AutoPostBackFlags).LoadViewState(s[3]);
		}

		protected override void TrackViewState()
		{
			// Base tracking starts first. The getters then create any sub-object not made yet, so
			// all four track from here on.
			base.TrackViewState();
			((IStateManager)Tickmarks).TrackViewState();
			((IStateManager)Track).TrackViewState();
			((IStateManager)ValueLabel).TrackViewState();
			((IStateManager)AutoPostBackFlags).TrackViewState();
		}
	}

	/// <summary>Run bot of the slider: takes the posted value.</summary>
	internal class SliderBot : RunBot
	{
		private readonly WebSlider _slider;
		/// <summary>
		/// Holds the value from before the postback, kept from HandleLoadPostData until
		/// RaisePostDataChangedEvent passes it on as OldValue.
		/// </summary>
		private object _old;

		public SliderBot(IControlMain controlMain) : base(controlMain) { _slider = controlMain as WebSlider; }

		protected internal override bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// The range input posts under the control's UniqueID. A missing field or a disabled
			// slider leaves the value untouched.
			string posted = postCollection[_slider.UniqueID];
			if (posted == null || !_slider.Enabled)
				return false;
			_old = _slider.Value;
			double d;
			// Text that is not an invariant number is ignored, and no change event is queued.
			if (!double.TryParse(posted, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return false;
			// Posted numbers are doubles. For DateTime they are read as ticks, which matches what
			// ObjectToDouble produced when rendering.
			object value = _slider.ValueType == SliderValueType.DateTime ? (object)new DateTime((long)d) : d;
			// The check compares doubles, so posting 5 to an Int slider that holds 5 counts as no
			// change and raises nothing.
			if (WebSlider.ObjectToDouble(_old, _slider.ValueType, false) == d)
				return false;
			_slider.Value = value;
			// Queues a value entry. RaisePostDataChangedEvent raises ValueChanged once for each
			// such entry.
			EventList.Add(new Pair("value", null));
			return true;
		}

		protected override void RaisePostDataChangedEvent()
		{
			foreach (Pair p in EventList)
				if ((string)p.First == "value")
					_slider.OnValueChanged(new SliderValueChangedEventArgs(_old, _slider.Value));
		}
	}

	/// <summary>Renders the slider as a range input.</summary>
	internal class SliderRenderer : RendererBase
	{
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebSlider slider = (WebSlider)Control;
			SliderValueType t = slider.ValueType;
			AddStandardPropertiesToRender(writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, slider.UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "range");
			// Min and max are written as doubles in invariant text, with dates as ticks.
			writer.AddAttribute("min", WebSlider.ObjectToDouble(slider.MinValue, t, false).ToString(CultureInfo.InvariantCulture));
			writer.AddAttribute("max", WebSlider.ObjectToDouble(slider.MaxValue, t, false).ToString(CultureInfo.InvariantCulture));
			string step = slider.SmallChangeAsString;
			// An explicit SmallChange wins. Otherwise Double and Decimal allow any step, while
			// Int, Long and DateTime step by 1, which is one tick for dates.
			writer.AddAttribute("step", step.Length > 0 ? step : (t == SliderValueType.Double || t == SliderValueType.Decimal ? "any" : "1"));
			double v = WebSlider.ObjectToDouble(slider.Value, t, false);
			// A value that cannot be read gives NaN, which leaves out the value attribute so the
			// browser places the thumb at its default.
			if (!double.IsNaN(v))
				writer.AddAttribute(HtmlTextWriterAttribute.Value, v.ToString(CultureInfo.InvariantCulture));
			if (slider.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, slider.CssClass);
			// With a ValueChanged postback flag and a page, the change event posts back with an
			// empty argument, and the posted field then reaches HandleLoadPostData.
			if (slider.AutoPostBackFlags.ValueChanged != AutoPostBackFlag.Off && slider.Page != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Onchange, slider.Page.ClientScript.GetPostBackEventReference(slider, string.Empty));
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}
}
