/*
 * Holds the rounded-background and scroll-button settings of a WebTab without fields of their own:
 * every value is a short string kept by the owning WebTab through GetSubValue/SetSubValue under a
 * fixed key. TabRoundedBackground and TabScrollButtons talk to WebTab directly, while each
 * TabScrollButton goes through TabScrollButtons, which adds an "A" or "B" prefix to its keys. A
 * value equal to its default is stored as an empty string, so an unset key and a default value
 * read back the same. IsEmpty scans the keys to decide whether anything was set, which drives
 * ToString and the ShouldSerialize methods. Reset clears the keys one by one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design;
using Infragistics.Web.UI.EditorControls;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Rounded-corner look of the tab strip; each property reads and writes one "TRC" key in the
	/// owning WebTab.
	/// </summary>
	public class TabRoundedBackground
	{
		/// <summary>
		/// Corner size is clamped to the Min/Max pair below, and the default is stored as an empty
		/// string.
		/// </summary>
		private const int SizeOfCornersDefault = 8;
		private const int ContentPaddingDefault = 6;
		private const int MinSizeOfCorners = 2;
		private const int MaxSizeOfCorners = 30;
		private const int MinContentPadding = 0;
		private const int MaxContentPadding = 50;

		/// <summary>
		/// The numeric suffixes run 0 to 14 without gaps, because Reset and IsEmpty rebuild the
		/// keys as "TRC" + i for i below NumberOfProps.
		/// </summary>
		private const string
			EnabledID							= "TRC0",
			CornersCssClassID					= "TRC1",
			LeftRightCssClassID					= "TRC2",
			TopBottomCssClassID					= "TRC3",
			FillCssClassID						= "TRC4",
			SizeOfCornersID						= "TRC5",
			ContentPaddingLeftID				= "TRC6",
			ContentPaddingTopID					= "TRC7",
			ContentPaddingRightID				= "TRC8",
			ContentPaddingBottomID				= "TRC9",
			HolderOfScrollButtonsCssClassID		= "TRC10",
			HolderOfTabsCssClassID				= "TRC11",
			HolderOfScrollableTabsCssClassID	= "TRC12",
			HolderInnerOfTabsCssClassID			= "TRC13",
			HolderInnerOfScrollableTabsCssClassID = "TRC14";

		/// <summary>
		/// Must equal the count of TRC keys above, or Reset and IsEmpty skip or overshoot keys.
		/// </summary>
		private const int NumberOfProps = 15;

		/// <summary>
		/// With no owner, getters return empty strings, so every property reads as its default, and
		/// setters do nothing.
		/// </summary>
		private WebTab _owner = null;
		
		internal TabRoundedBackground(WebTab owner) {_owner = owner;}

		/// <summary>
		/// Returns an empty string when nothing is set, otherwise the localized "has data" text,
		/// falling back to the literal "(Has Data)" when the resource is missing or empty.
		/// </summary>
		public override string ToString()
		{
			if (IsEmpty)
				return string.Empty;
			else {
				string hasData = SR.GetString("LD_HasData");
				if (hasData != null && hasData.Length > 0)
					return hasData;
				else
					return "(Has Data)";
			}
		}


		#region Properties

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_Enabled"), DefaultValue(false)]
		public bool Enabled
		{
			// Any non-empty stored value reads as true; false is stored as an empty string so it
			// does not make IsEmpty false.
			get { return GetValue(EnabledID).Length > 0; }
			set { SetValue(EnabledID, value ? "1" : ""); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_SizeOfCorners"), DefaultValue(SizeOfCornersDefault)]
		public int SizeOfCorners
		{
			get
			{
				// An empty value means never set or set to the default, so 8 is returned; a stored
				// value that is not an invariant integer makes Int32.Parse throw FormatException.
				string val = GetValue(SizeOfCornersID);
				if (val.Length > 0)
					return Int32.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else
					return SizeOfCornersDefault;
			}
			set 
			{
				string setVal = string.Empty;
				// Out-of-range values are clamped, not rejected: 1 becomes 2 and 40 becomes 30,
				// and the clamped value is stored as "2" or "30".
				if (value < MinSizeOfCorners) 
					value = MinSizeOfCorners;
				if (value > MaxSizeOfCorners)
					value = MaxSizeOfCorners;
				// Setting 8 stores an empty string, so the key reads back as the default and does
				// not count as data in IsEmpty.
				if (value != SizeOfCornersDefault)
					setVal = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

				SetValue(SizeOfCornersID, setVal);
			}
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_ContentPaddingLeft"), DefaultValue(ContentPaddingDefault)]
		public int ContentPaddingLeft
		{
			get
			{
				// Empty storage yields the default padding of 6.
				string val = GetValue(ContentPaddingLeftID);
				if (val.Length > 0)
					return Int32.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else
					return ContentPaddingDefault;
			}
			set
			{
				string setVal = string.Empty;
				// Clamped to 0..50: -3 stores "0", which differs from the default and so is kept,
				// and 70 stores "50"; exactly 6 stores an empty string.
				if (value < MinContentPadding) 
					value = MinContentPadding;
				if (value > MaxContentPadding)
					value = MaxContentPadding;
				if (value != ContentPaddingDefault)
					setVal = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

				SetValue(ContentPaddingLeftID, setVal);
			}
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_ContentPaddingTop"), DefaultValue(ContentPaddingDefault)]
		public int ContentPaddingTop
		{
			get
			{
				// Same storage pattern as ContentPaddingLeft, on its own key.
				string val = GetValue(ContentPaddingTopID);
				if (val.Length > 0)
					return Int32.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else
					return ContentPaddingDefault;
			}
			set
			{
				// Same clamp to 0..50 as the left padding, with 6 stored as empty.
				string setVal = string.Empty;
				if (value < MinContentPadding) 
					value = MinContentPadding;
				if (value > MaxContentPadding)
					value = MaxContentPadding;
				if (value != ContentPaddingDefault)
					setVal = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

				SetValue(ContentPaddingTopID, setVal);
			}
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_ContentPaddingRight"), DefaultValue(ContentPaddingDefault)]
		public int ContentPaddingRight
		{
			get
			{
				// Same storage pattern as ContentPaddingLeft, on its own key.
				string val = GetValue(ContentPaddingRightID);
				if (val.Length > 0)
					return Int32.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else
					return ContentPaddingDefault;
			}
			set
			{
				// Same clamp to 0..50 as the left padding, with 6 stored as empty.
				string setVal = string.Empty;
				if (value < MinContentPadding) 
					value = MinContentPadding;
				if (value > MaxContentPadding)
					value = MaxContentPadding;
				if (value != ContentPaddingDefault)
					setVal = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

				SetValue(ContentPaddingRightID, setVal);
			}
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_ContentPaddingBottom"), DefaultValue(ContentPaddingDefault)]
		public int ContentPaddingBottom
		{
			get
			{
				// Same storage pattern as ContentPaddingLeft, on its own key.
				string val = GetValue(ContentPaddingBottomID);
				if (val.Length > 0)
					return Int32.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else
					return ContentPaddingDefault;
			}
			set
			{
				// Same clamp to 0..50 as the left padding, with 6 stored as empty.
				string setVal = string.Empty;
				if (value < MinContentPadding) 
					value = MinContentPadding;
				if (value > MaxContentPadding)
					value = MaxContentPadding;
				if (value != ContentPaddingDefault)
					setVal = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

				SetValue(ContentPaddingBottomID, setVal);
			}
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_CornersCssClass"), DefaultValue("")]
		public string CornersCssClass
		{
			// CSS class strings are stored as given, with no clamping or default substitution; an
			// empty string is the default.
			get { return GetValue(CornersCssClassID); }
			set { SetValue(CornersCssClassID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_LeftRightCssClass"), DefaultValue("")]
		public string LeftRightCssClass
		{
			get { return GetValue(LeftRightCssClassID); }
			set { SetValue(LeftRightCssClassID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_TopBottomCssClass"), DefaultValue("")]
		public string TopBottomCssClass
		{
			get { return GetValue(TopBottomCssClassID); }
			set { SetValue(TopBottomCssClassID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabRoundedBackground_P_FillCssClass"), DefaultValue("")]
		public string FillCssClass
		{
			get { return GetValue(FillCssClassID); }
			set { SetValue(FillCssClassID, value); }
		}


		[LocalizedDescription("LD_TabRoundedBackground_P_HolderOfTabsCssClass"), DefaultValue(""), NotifyParentProperty(true)]
		public string HolderOfTabsCssClass
		{
			get { return GetValue(HolderOfTabsCssClassID); }
			set { SetValue(HolderOfTabsCssClassID, value); }
		}

		[LocalizedDescription("LD_TabRoundedBackground_P_HolderOfScrollButtonsCssClass"), DefaultValue(""), NotifyParentProperty(true)]
		public string HolderOfScrollButtonsCssClass
		{
			get { return GetValue(HolderOfScrollButtonsCssClassID); }
			set { SetValue(HolderOfScrollButtonsCssClassID, value); }
		}

		[LocalizedDescription("LD_TabRoundedBackground_P_HolderOfScrollableTabsCssClass"), DefaultValue(""), NotifyParentProperty(true)]
		public string HolderOfScrollableTabsCssClass
		{
			get { return GetValue(HolderOfScrollableTabsCssClassID); }
			set { SetValue(HolderOfScrollableTabsCssClassID, value); }
		}

		[LocalizedDescription("LD_TabRoundedBackground_P_HolderInnerOfTabsCssClass"), DefaultValue(""), NotifyParentProperty(true)]
		public string HolderInnerOfTabsCssClass
		{
			get { return GetValue(HolderInnerOfTabsCssClassID); }
			set { SetValue(HolderInnerOfTabsCssClassID, value); }
		}

		[LocalizedDescription("LD_TabRoundedBackground_P_HolderInnerOfScrollableTabsCssClass"), DefaultValue(""), NotifyParentProperty(true)]
		public string HolderInnerOfScrollableTabsCssClass
		{
			get { return GetValue(HolderInnerOfScrollableTabsCssClassID); }
			set { SetValue(HolderInnerOfScrollableTabsCssClassID, value); }
		}
		

		#endregion //Properties


		#region Private and Internal methods

		internal string GetValue(string id)
		{
			// Passes an empty default so an unset key reads as "" and callers can test Length.
			if (_owner == null)
				return string.Empty;
			return _owner.GetSubValue(id, string.Empty);
		}

		internal void SetValue(string id, string val)
		{
			if (_owner != null)
				_owner.SetSubValue(id, val);
		}


		#endregion //Private and Internal methods

		#region Public methods

		/// <summary>
		/// Writes only keys that currently hold data, so untouched keys are not written again.
		/// </summary>
		public void Reset()
		{
			if (_owner == null)
				return;
			for (int i = 0; i < NumberOfProps; i++)
			{
				string thisProp = GetValue("TRC" + i);
				if (thisProp.Length > 0)
					// Reset This Property
					SetValue("TRC" + i, string.Empty);
			}
		}

		#endregion //Public methods

		#region ISerializable Members

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				if (_owner == null)
					return true;
				// Returns false at the first key that holds data; true only when all 15 are empty.
				for (int i = 0; i < NumberOfProps; i++)
				{
					string thisProp = GetValue("TRC" + i);
					if (thisProp.Length > 0)
						return false;
				}
				return true;
			}
		}
		#endregion
	}

	/// <summary>
	/// One scroll button's CSS class, images and texts; its keys are "TSB0" to "TSB6" with the
	/// owner-chosen prefix in front.
	/// </summary>
	public class TabScrollButton 
	{

		/// <summary>
		/// These go through TabScrollButtons with a prefix, for example "A" + "TSB0" gives "ATSB0",
		/// so they do not clash with the owner's own unprefixed "TSB0" to "TSB3" keys.
		/// </summary>
		private const string
			CssClassID							= "TSB0",
			ImageUrlID							= "TSB1",
			HoverImageUrlID						= "TSB2",
			PressedImageUrlID					= "TSB3",
			DisabledImageUrlID					= "TSB4",
			ImageAltTextID						= "TSB5",
			ToolTipID							= "TSB6";

		private const int NumberOfProps = 7;
		
		private TabScrollButtons _owner = null;
		/// <summary>
		/// The constructor always replaces this value: TabScrollButtons passes "A" for the previous
		/// button and "B" for the next.
		/// </summary>
		private string _prefix = "A";

		internal TabScrollButton(TabScrollButtons owner, string prefix) 
		{ 
			_owner = owner; 
			_prefix = prefix;
		}
		
		public override string ToString()
		{
			if (IsEmpty)
				return string.Empty;
			else {
				string hasData = SR.GetString("LD_HasData");
				if (hasData != null && hasData.Length > 0)
					return hasData;
				else
					return "(Has Data)";
			}
		}

	
		#region Properties

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButton_P_CssClass"), DefaultValue("")]
		public string CssClass
		{
			get { return GetValue(CssClassID); }
			set { SetValue(CssClassID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButton_P_ImageUrl"), DefaultValue("")]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string ImageUrl
		{
			get { return GetValue(ImageUrlID); }
			set { SetValue(ImageUrlID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButton_P_HoverImageUrl"), DefaultValue("")]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string HoverImageUrl
		{
			get { return GetValue(HoverImageUrlID); }
			set { SetValue(HoverImageUrlID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButton_P_PressedImageUrl"), DefaultValue("")]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string PressedImageUrl
		{
			get { return GetValue(PressedImageUrlID); }
			set { SetValue(PressedImageUrlID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButton_P_DisabledImageUrl"), DefaultValue("")]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string DisabledImageUrl
		{
			get { return GetValue(DisabledImageUrlID); }
			set { SetValue(DisabledImageUrlID, value); }
		}

		/// <summary>
		/// The default is the marker text "[Default]" rather than an empty string;
		/// TabScrollButtons.GetAltText replaces the marker with localized text.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButton_P_ImageAltText"), DefaultValue("[Default]")]
		
		public string ImageAltText
		{
			// Passes "[Default]" as the fallback, so an unset key reads as the marker instead of
			// an empty string.
			get { return GetValue(ImageAltTextID, "[Default]"); }
			set { SetValue(ImageAltTextID, value); }
		}
		
		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButton_P_ToolTip"), DefaultValue("")]
		
		public string ToolTip
		{
			get { return GetValue(ToolTipID); }
			set { SetValue(ToolTipID, value); }
		}
		

		#endregion //Properties


		#region Private and Internal methods

		internal string GetValue(string id)
		{
			if (_owner == null)
				return string.Empty;
			return _owner.GetValue(_prefix + id);
		}

		internal string GetValue(string id, string def)
		{
			if (_owner == null)
				return def;
			return _owner.GetValue(_prefix + id, def);
		}

		internal void SetValue(string id, string val)
		{
			if (_owner == null)
				return;
			_owner.SetValue(_prefix + id, val);
		}

		/// <summary>
		/// State 1 picks the hover image, 2 the pressed image and 3 the disabled image; any other
		/// state keeps an empty string.
		/// </summary>
		internal string GetImgUrl(int state)
		{
			string val = string.Empty;
			switch (state) 
			{
				case 1:
					val = HoverImageUrl;
					break;
				case 2:
					val = PressedImageUrl;
					break;
				case 3:
					val = DisabledImageUrl;
					break;
				default: // Normal or Error;
					break;
			}
			// A chosen URL of one character or less falls back to ImageUrl, so state 2 with no
			// pressed image set returns the normal image.
			if (val.Length > 1)
				return val;
			else
				return ImageUrl;
		}


		#endregion //Private and Internal methods

		#region Public methods

		/// <summary>
		/// Index 5 is ImageAltText, whose default is "[Default]" and not an empty string, so it is
		/// compared and reset through the property instead of by length.
		/// </summary>
		public void Reset()
		{
			if (_owner == null)
				return;
			for (int i = 0; i < NumberOfProps; i++)
			{
				if (i == 5)
				{
					// Assigning "[Default]" stores that literal text, so after a reset key 5 may
					// hold "[Default]" rather than being empty, which is why IsEmpty also
					// special-cases index 5.
					if (ImageAltText.Equals("[Default]") == false)
						// Reset
						ImageAltText = "[Default]";
				}
				else 
				{
					string thisProp = GetValue("TSB" + i);
					if (thisProp.Length > 0)
						// Reset This Property
						SetValue("TSB" + i, string.Empty);
				}
			}
		}

		#endregion //Public methods


		#region ISerializable Members

		/// <summary>
		/// Empty means every key except index 5 is blank and ImageAltText still equals "[Default]".
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			get
			{
				if (_owner == null)
					return true;
				for (int i = 0; i < NumberOfProps; i++)
				{
					if (i == 5)
					{
						if (ImageAltText.Equals("[Default]") == false)
							// Not Default
							return false;
					}
					else 
					{
						string thisProp = GetValue("TSB" + i);
						if (thisProp.Length > 0)
							// Has This Property
							return false;
					}
				}
				return true;
			}
		}
		#endregion
	}

	/// <summary>
	/// Scrolling behaviour of the tab strip: speed, auto-hide, CSS class and scroll position, plus
	/// the two child buttons whose settings also end up in the WebTab.
	/// </summary>
	public class TabScrollButtons
	{
		
		/// <summary>
		/// Both speeds are clamped to 30..3000; the defaults are 60 for StartSpeed and 300 for
		/// EndSpeed.
		/// </summary>
		private const int
			StartSpeedDefault				= 60,
			EndSpeedDefault					= 300,
			MinSpeed						= 30,
			MaxSpeed						= 3000;
		
		private const bool
			AutoHideDefault					= true;

		/// <summary>
		/// Stored without a prefix in the WebTab; the child buttons use the same "TSB" names with
		/// "A" or "B" in front, so the keys stay distinct.
		/// </summary>
		private const string
			CssClassID						= "TSB0",
			StartSpeedID					= "TSB1",
			EndSpeedID						= "TSB2",
			AutoHideID						= "TSB3";

		private const int NumberOfProps = 4;

		private WebTab _owner = null;
		/// <summary>
		/// Created lazily by the PreviousButton and NextButton getters; null means never accessed
		/// and therefore nothing set.
		/// </summary>
		private TabScrollButton _previousButton = null;
		private TabScrollButton _nextButton = null;

		internal TabScrollButtons(WebTab owner) { _owner = owner; }

		public override string ToString()
		{
			if (IsEmpty)
				return string.Empty;
			else {
				string hasData = SR.GetString("LD_HasData");
				if (hasData != null && hasData.Length > 0)
					return hasData;
				else
					return "(Has Data)";
			}
		}

		#region Properties

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButtons_P_CssClass"), DefaultValue("")]
		public string CssClass
		{
			get { return GetValue(CssClassID); }
			set { SetValue(CssClassID, value); }
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButtons_P_StartSpeed"), DefaultValue(StartSpeedDefault)]
		public int StartSpeed
		{
			get 
			{ 
				// Empty storage yields 60; a non-numeric stored value makes Int32.Parse throw.
				string val = GetValue(StartSpeedID);
				if (val.Length > 0)
					return Int32.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else
					return StartSpeedDefault;
			}
			set
			{
				string setVal = string.Empty;
				// Clamped, for example 5000 stores "3000" and 10 stores "30"; exactly 60 stores an
				// empty string.
				if (value < MinSpeed) value = MinSpeed;
				if (value > MaxSpeed) value = MaxSpeed;
				if (value != StartSpeedDefault)
					setVal = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				SetValue(StartSpeedID, setVal);
			}
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButtons_P_EndSpeed"), DefaultValue(EndSpeedDefault)]
		public int EndSpeed
		{
			get 
			{ 
				string val = GetValue(EndSpeedID);
				if (val.Length > 0)
					return Int32.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else
					return EndSpeedDefault;
			}
			set
			{
				string setVal = string.Empty;
				// Same clamp to 30..3000 as StartSpeed; exactly 300 stores an empty string.
				if (value < MinSpeed) value = MinSpeed;
				if (value > MaxSpeed) value = MaxSpeed;
				if (value != EndSpeedDefault)
					setVal = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				SetValue(EndSpeedID, setVal);
			}
		}

		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButtons_P_AutoHide"), DefaultValue(AutoHideDefault)]
		public bool AutoHide
		{
			// The storage is inverted so the default true is the empty string: true stores "" and
			// false stores "1", and any non-empty value reads as false.
			get { return GetValue(AutoHideID).Length <= 0; }
			set { SetValue(AutoHideID, value ? "" : "1"); }
		}


		/// <summary>
		/// Not kept in a sub-value key but forwarded to WebTab.ScrollPosition, which is why IsEmpty
		/// and Reset handle it separately; with no owner it reads 0.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_TabScrollButtons_P_ScrollPosition"), DefaultValue(0)]
		public int ScrollPosition
		{
			get 
			{ 
				if (_owner == null)
					return 0;
				return _owner.ScrollPosition;
			}
			set
			{
				if (_owner != null)
					_owner.ScrollPosition = value;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty), 
		NotifyParentProperty(true), 
		LocalizedDescription("LD_TabScrollButtons_P_PreviousButton"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter))]
		public TabScrollButton PreviousButton
		{
			// Built on first access with prefix "A", so reading the property is enough to create
			// it.
			get 
			{ 
				if (_previousButton == null)
					_previousButton = new TabScrollButton(this, "A");
				return _previousButton;
			}
		}

		/// <summary>
		/// Uses the field rather than the property so that checking does not create the button; an
		/// unaccessed button counts as nothing to serialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializePreviousButton()
		{
			return (_previousButton != null && _previousButton.IsEmpty == false);
		}

		/// <summary>
		/// Resets only when the button exists and has data, so an unaccessed button is not created.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPreviousButton()
		{
			if (ShouldSerializePreviousButton())
				PreviousButton.Reset();
		}


		[PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		LocalizedDescription("LD_TabScrollButtons_P_NextButton"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter))]
		public TabScrollButton NextButton
		{
			get 
			{ 
				// Built on first access with prefix "B".
				if (_nextButton == null)
					_nextButton = new TabScrollButton(this, "B");
				return _nextButton;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeNextButton()
		{
			return (_nextButton != null && _nextButton.IsEmpty == false);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetNextButton()
		{
			if (ShouldSerializeNextButton())
				NextButton.Reset();
		}

		#endregion //Properties


		#region Private and Internal methods

		internal string GetValue(string id)
		{
			if (_owner == null)
				return string.Empty;
			return _owner.GetSubValue(id, string.Empty);
		}

		/// <summary>
		/// Used by TabScrollButton.ImageAltText to pass its own fallback through to the WebTab
		/// lookup.
		/// </summary>
		internal string GetValue(string id, string def)
		{
			if (_owner == null)
				return def;
			return _owner.GetSubValue(id, def);
		}

		internal void SetValue(string id, string val)
		{
			if (_owner != null)
				_owner.SetSubValue(id, val);
		}

		/// <summary>
		/// Picks the alt text in order: the button's own text if it is not "[Default]", then the
		/// localized resource, then an English literal. For example, left with no text set and no
		/// resource returns "Scroll backward".
		/// </summary>
		internal string GetAltText(bool left, bool horiz)
		{
			string val = left ? PreviousButton.ImageAltText : NextButton.ImageAltText;
			if (val.Equals("[Default]") == false)
				return val;

			val = SR.GetString(left ? "LD_TabScrollButton_PreviousImageAltText" : "LD_TabScrollButton_NextImageAltText");
			if (val != null && val.Length > 0)
				return val;

			if (left == false)
				return "Scroll forward";
			return "Scroll backward";
		}


		#endregion //Private and Internal methods

		#region Public methods

		/// <summary>
		/// Clears this object's keys first, then the child buttons, then sets ScrollPosition to 0
		/// even when it is already 0.
		/// </summary>
		public void Reset()
		{
			if (_owner == null)
				return;
			for (int i = 0; i < NumberOfProps; i++)
			{
				string thisProp = GetValue("TSB" + i);
				if (thisProp.Length > 0)
					SetValue("TSB" + i, string.Empty); // Reset This Property
			}
			ResetPreviousButton();
			ResetNextButton();
			ScrollPosition = 0;
		}

		#endregion //Public methods

		#region ISerializable Members

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			get
			{
				if (_owner == null)
					return true;
				// Checks the four own keys, then the two buttons, then ScrollPosition; any of
				// these holding data makes the whole object non-empty.
				for (int i = 0; i < NumberOfProps; i++)
				{
					string thisProp = GetValue("TSB" + i);
					if (thisProp.Length > 0)
						return false;
				}
				if (ShouldSerializePreviousButton())
					return false;  
				if (ShouldSerializeNextButton())
					return false;  

				if (ScrollPosition != 0)
					return false;

				return true;
			}
		}
		#endregion
	}

}
