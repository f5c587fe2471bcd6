using System;
using System.ComponentModel;
using System.Web.UI;
using System.Text;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Defines a set of custom CSS classes applied to a tab item.
	/// </summary>
	public class TabItemCssClasses
	{
		#region CssClassID

		private const string CssClassID			= "TCS0";
		private const string TailCssClassID		= "TCS1";
		private const string CenterCssClassID	= "TCS2";
		private const string TextCssClassID		= "TCS3";
		private const string MirrorCssClassID	= "TCS4";
		private const string MirrorCenterCssClassID = "TCS5";
		private const string HoverCssClassID	= "TCS6";
		private const string TailHoverCssClassID = "TCS7";
		private const string CenterHoverCssClassID = "TCS8";
		private const string TextHoverCssClassID = "TCS9";
		private const string MirrorHoverCssClassID = "TCS10";
		private const string MirrorCenterHoverCssClassID = "TCS11";
		private const string SelectedCssClassID = "TCS12";
		private const string TailSelectedCssClassID = "TCS13";
		private const string CenterSelectedCssClassID = "TCS14";
		private const string TextSelectedCssClassID = "TCS15";
		private const string MirrorSelectedCssClassID = "TCS16";
		private const string MirrorCenterSelectedCssClassID = "TCS17";
		private const string ActiveCssClassID   = "TCS18";
		private const string TailActiveCssClassID = "TCS19";
		private const string CenterActiveCssClassID = "TCS20";
		private const string TextActiveCssClassID = "TCS21";
		private const string MirrorActiveCssClassID = "TCS22";
		private const string MirrorCenterActiveCssClassID = "TCS23";
		private const string DisabledCssClassID = "TCS24";
		private const string TailDisabledCssClassID = "TCS25";
		private const string CenterDisabledCssClassID = "TCS26";
		private const string TextDisabledCssClassID = "TCS27";
		private const string MirrorDisabledCssClassID = "TCS28";
		private const string MirrorCenterDisabledCssClassID = "TCS29";
		private const string ImageCssClassID = "TCS30";

		#endregion

		/// <summary>
		/// This must equal the count of "TCS" constants above, because Reset and IsEmpty only visit
		/// keys "TCS0" to "TCS" + (NumberOfProps - 1).
		/// </summary>
		private const int NumberOfProps = 31;

		private object		_owner;
		private string		_id;

		/// <summary>
		/// The owner may be null, which makes every read empty and every write a no-op. The id is
		/// an optional key prefix.
		/// </summary>
		internal TabItemCssClasses(object owner, string id)
		{
			_owner = owner;
			_id = id;
		}

		public override string ToString()
		{
			// An empty set shows as an empty string, which keeps the property grid entry blank.
			if (this.IsEmpty) return string.Empty;
			string sz = SR.GetString("LD_HasData");
			// This falls back to a fixed English text when the resource is missing or empty.
			if (sz != null && sz.Length > 0) return sz;
			return "(Has Data)";
		}

		#region Properties (Public)


		/// <summary>
		/// Gets/sets the CSS class applied to the entire tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_CssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CssClass
		{
			get { return this.GetValue(CssClassID); }
			set { this.SetValue(CssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'tail' part of the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TailCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string TailCssClass
		{
			get { return this.GetValue(TailCssClassID); }
			set { this.SetValue(TailCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'center' part of the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_CenterCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CenterCssClass
		{
			get { return this.GetValue(CenterCssClassID); }
			set { this.SetValue(CenterCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'text' part of the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TextCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string TextCssClass
		{
			get { return this.GetValue(TextCssClassID); }
			set { this.SetValue(TextCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string MirrorCssClass
		{
			get { return this.GetValue(MirrorCssClassID); }
			set { this.SetValue(MirrorCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the center part of the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorCenterCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string MirrorCenterCssClass
		{
			get { return this.GetValue(MirrorCenterCssClassID); }
			set { this.SetValue(MirrorCenterCssClassID, value); }
		}


        /// <summary>
        /// Gets/sets the CSS class applied to the image part of the tab item.
        /// </summary>
        [LocalizedDescription("LD_TabItemCssClasses_P_ImageCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ImageCssClass
        {
            get { return this.GetValue(ImageCssClassID); }
            set { this.SetValue(ImageCssClassID, value); }
        }

		/// <summary>
		/// Gets/sets the CSS class applied to the entire tab item when the mouse is hovering over it.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_HoverCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string HoverCssClass
		{
			get { return this.GetValue(HoverCssClassID); }
			set { this.SetValue(HoverCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'tail' part of the tab item when the mouse is hovering over the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TailHoverCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string TailHoverCssClass
		{
			get { return this.GetValue(TailHoverCssClassID); }
			set { this.SetValue(TailHoverCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'center' part of the tab item when the mouse is hovering over the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_CenterHoverCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CenterHoverCssClass
		{
			get { return this.GetValue(CenterHoverCssClassID); }
			set { this.SetValue(CenterHoverCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'text' part of the tab item when the mouse is hovering over the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TextHoverCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string TextHoverCssClass
		{
			get { return this.GetValue(TextHoverCssClassID); }
			set { this.SetValue(TextHoverCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'reflection' of the entire tab item when the mouse is hovering over the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorHoverCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string MirrorHoverCssClass
		{
			get { return this.GetValue(MirrorHoverCssClassID); }
			set { this.SetValue(MirrorHoverCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'reflection' of the center part of the tab item when the mouse is hovering over the tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorCenterHoverCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string MirrorCenterHoverCssClass
		{
			get { return this.GetValue(MirrorCenterHoverCssClassID); }
			set { this.SetValue(MirrorCenterHoverCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the entire selected tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_SelectedCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string SelectedCssClass
		{
			get { return this.GetValue(SelectedCssClassID); }
			set { this.SetValue(SelectedCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'tail' part of selected tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TailSelectedCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string TailSelectedCssClass
		{
			get { return this.GetValue(TailSelectedCssClassID); }
			set { this.SetValue(TailSelectedCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'center' part of selected tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_CenterSelectedCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string CenterSelectedCssClass
		{
			get { return this.GetValue(CenterSelectedCssClassID); }
			set { this.SetValue(CenterSelectedCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'text' part of selected tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TextSelectedCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string TextSelectedCssClass
		{
			get { return this.GetValue(TextSelectedCssClassID); }
			set { this.SetValue(TextSelectedCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the selected tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorSelectedCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string MirrorSelectedCssClass
		{
			get { return this.GetValue(MirrorSelectedCssClassID); }
			set { this.SetValue(MirrorSelectedCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the center part of the selected tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorCenterSelectedCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string MirrorCenterSelectedCssClass
		{
			get { return this.GetValue(MirrorCenterSelectedCssClassID); }
			set { this.SetValue(MirrorCenterSelectedCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the entire active tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_ActiveCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ActiveCssClass
		{
			get { return this.GetValue(ActiveCssClassID); }
			set { this.SetValue(ActiveCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'tail' part of active tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TailActiveCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string TailActiveCssClass
		{
			get { return this.GetValue(TailActiveCssClassID); }
			set { this.SetValue(TailActiveCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'center' part of active tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_CenterActiveCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CenterActiveCssClass
		{
			get { return this.GetValue(CenterActiveCssClassID); }
			set { this.SetValue(CenterActiveCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'text' part of active tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TextActiveCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string TextActiveCssClass
		{
			get { return this.GetValue(TextActiveCssClassID); }
			set { this.SetValue(TextActiveCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the active tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorActiveCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string MirrorActiveCssClass
		{
			get { return this.GetValue(MirrorActiveCssClassID); }
			set { this.SetValue(MirrorActiveCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the center part of the active tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorCenterActiveCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string MirrorCenterActiveCssClass
		{
			get { return this.GetValue(MirrorCenterActiveCssClassID); }
			set { this.SetValue(MirrorCenterActiveCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the entire disabled tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_DisabledCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string DisabledCssClass
		{
			get { return this.GetValue(DisabledCssClassID); }
			set { this.SetValue(DisabledCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'tail' part of disabled tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TailDisabledCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string TailDisabledCssClass
		{
			get { return this.GetValue(TailDisabledCssClassID); }
			set { this.SetValue(TailDisabledCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'center' part of disabled tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_CenterDisabledCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string CenterDisabledCssClass
		{
			get { return this.GetValue(CenterDisabledCssClassID); }
			set { this.SetValue(CenterDisabledCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the 'text' part of disabled tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_TextDisabledCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string TextDisabledCssClass
		{
			get { return this.GetValue(TextDisabledCssClassID); }
			set { this.SetValue(TextDisabledCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the disabled tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorDisabledCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string MirrorDisabledCssClass
		{
			get { return this.GetValue(MirrorDisabledCssClassID); }
			set { this.SetValue(MirrorDisabledCssClassID, value); }
		}

		/// <summary>
		/// Gets/sets the CSS class applied to the reflection of the center part of the disabled tab item.
		/// </summary>
		[LocalizedDescription("LD_TabItemCssClasses_P_MirrorCenterDisabledCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public virtual string MirrorCenterDisabledCssClass
		{
			get { return this.GetValue(MirrorCenterDisabledCssClassID); }
			set { this.SetValue(MirrorCenterDisabledCssClassID, value); }
		}

		#endregion // Properties (Public)

		#region Methods (Private)

		internal string GetValue(string id)
		{
			// With no owner there is no storage, so every property reads as empty and every write
			// is dropped.
			if (_owner == null) return string.Empty;
			// A non-null _id prefixes every key so that several sets of classes can share one
			// owner's storage. With _id "AN", the key "TCS3" is stored as "ANTCS3".
			if (_id != null) id = _id + id;
			// The owner is either a ContentTabItem or a WebTab. Any other non-null owner type
			// makes the cast below throw InvalidCastException.
			if (_owner is ContentTabItem)
			{
				return ((ContentTabItem)_owner).GetSubValue(id);
			}
			return ((WebTab)_owner).GetSubValue(id, string.Empty);
		}

		internal void SetValue(string id, string val)
		{
			if (_owner == null) return;
			if (_id != null) id = _id + id;
			// Before storing, the value is stripped of '|', double quotes and single quotes, and
			// commas become spaces. The client string built in AppendCssForClient uses '|' and ','
			// as separators, so leaving them in would split one class list into bogus entries. For
			// example "a,b|c" is stored as "a bc".
			if (val != null && val.Length > 0) val = val.Replace("|", "").Replace("\"", "").Replace("'", "").Replace(",", " ");
			if (_owner is ContentTabItem)
			{
				((ContentTabItem)_owner).SetSubValue(id, val);
				return;
			}
			((WebTab)_owner).SetSubValue(id, val);
		}

		#endregion // Methods (Private)

		#region Methods (Public)

		/// <summary>
		/// Clears all custom CSS classes.
		/// </summary>
		public void Reset()
		{
			if (_owner == null) return;
			// The loop rebuilds each key as "TCS" + i, so it relies on the ID constants being
			// numbered 0 to NumberOfProps - 1 with no gaps. A new property needs the next number
			// and a matching increase of NumberOfProps.
			for (int i = 0; i < NumberOfProps; i++)
			{
				// Only non-empty values are written back, so resetting an already empty set stores
				// nothing new in the owner.
				if (this.GetValue("TCS" + i).Length > 0 ) this.SetValue("TCS" + i, string.Empty  );
			}			
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			get 
			{
				if (_owner == null) return true;
				for (int i = 0; i < NumberOfProps; i++)
				{
					if (this.GetValue("TCS" + i).Length > 0) return false;
				}
				return true;
			}
		}

		internal void AppendCssForClient(StringBuilder str, int index)
		{
			if (_owner == null) return;
			// The property number written to the client is the numeric suffix of the "TCS" key, so
			// the client side depends on the ID constants keeping these exact numbers.
			for (int i = 0; i < NumberOfProps; i++)
			{
				string val = this.GetValue("TCS" + i); 
				if (val.Length < 1) continue;
				// Entries are joined as "index,propertyNumber|value", with '|' between entries. A
				// separator is added only when the builder already has content, so the caller may
				// pass a builder that already holds other tabs' entries. For example, tab 2 with
				// TCS3 = "x" appends "2,3|x".
				if (str.Length > 0) str.Append('|');
				str.Append(index.ToString(CultureInfo.InvariantCulture));
				str.Append(',');
				str.Append(i.ToString(CultureInfo.InvariantCulture));
				str.Append('|');
				str.Append(val);
			}
		}
        
        #endregion // Methods (Public)
	}

	#region TabAddNewItem

	/// <summary>
	/// Defines attributes of add tab item.
	/// </summary>
	public class TabAddNewItem
	{
		#region AddNewItemInfoID

		/// <summary>
		/// This is the upper bound, in milliseconds, that the AnimationDuration setter clamps to.
		/// </summary>
		private const int MaxAnimationDuration = 1500;
		private const string EnabledID				= "ANT0";
		private const string AnimationDurationID	= "ANT1";
		private const string ImageUrlID				= "ANT2";
		private const string HoverImageUrlID		= "ANT3";
		private const string TextID					= "ANT4";
		private const string ImageAltTextID			= "ANT5";
		private const string ToolTipID				= "ANT6";
		private const string TextForNewTabID		= "ANT7";
		private const string EnableTextEditingOnAddID = "ANT8";
		private const string EnableTextEditingOnDoubleClickID = "ANT9";
        private const string EnableSelectID         = "ANT10";

		#endregion END AddNewItemInfoID

		/// <summary>
		/// This must equal the count of "ANT" constants, because Reset and IsEmpty build the keys
		/// "ANT0" to "ANT" + (NumberOfProps - 1) by index.
		/// </summary>
		private const int NumberOfProps = 11;

		private WebTab				_owner;
		private TabAddNewItemCssClasses _cssClasses;
		private string				_textForNewTab;

		/// <summary>
		/// A null owner turns all reads into defaults and all writes into no-ops.
		/// </summary>
		internal TabAddNewItem( WebTab owner )
		{
			_owner = owner;			
		}

		public override string ToString()
		{
			if ( this.IsEmpty ) return string.Empty;
			string sz = SR.GetString( "LD_HasData" );
			if ( sz != null && sz.Length > 0 ) return sz;
			return "(Has Data)";
		}

		#region Properties (Public)

		/// <summary>
		/// Controls whether the add tab item is shown.
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_Enabled")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Enabled
		{
			// Booleans are stored as "1" for true and an empty string for false, so any non-empty
			// stored text reads as true.
			get { return this.GetValue(EnabledID).Length > 0; }
			set { this.SetValue( EnabledID, value ? "1" : string.Empty ); }
		}

		/// <summary>
		/// URL of an image to display as current item icon.
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_ImageUrl")]
		[DefaultValue("")]
		[Editor( typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor) )]
		[NotifyParentProperty(true)]
		[UrlProperty]
		public string ImageUrl
		{
			get { return this.GetValue(ImageUrlID); }
			set { this.SetValue(ImageUrlID, value); }
		}

        /// <summary>
        /// Gets or sets the URL of the image that is used for mouse hover behavior.
        /// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_HoverImageUrl")]
		[DefaultValue("")]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[UrlProperty]
		public string HoverImageUrl
		{
			get { return this.GetValue(HoverImageUrlID); }
			set { this.SetValue(HoverImageUrlID, value); }
		}

		/// <summary>
		/// Gets/sets alternate text for an image.  To take advantage of different language contexts, use:
		/// "[Default]" or "[" + "Translate this Text" + "]"
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_ImageAltText")]
		[DefaultValue("[Default]")]
		[NotifyParentProperty(true)]
		public string ImageAltText
		{
			// A missing key reads as the literal "[Default]", which GetAltText swaps for localized
			// text.
			get { return this.GetValue(ImageAltTextID, "[Default]"); }
			set { this.SetValue(ImageAltTextID, value); }
		}

		/// <summary>
		/// Gets or sets the text of the add tab item.
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_Text")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Text
		{
			get { return this.GetValue(TextID); }
			set { this.SetValue(TextID, value); }
		}

		/// <summary>
		/// Gets or sets the text that displays when the mouse pointer hovers over the add tab item.
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_ToolTip")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]    
		public string ToolTip
		{
			get { return this.GetValue(ToolTipID); }
			set { this.SetValue(ToolTipID, value); }
		}

		/// <summary>
		/// Gets or sets a new tab item's Text
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_TextForNewTab")]
		[NotifyParentProperty(true)]
		public string TextForNewTab
		{
			// When no value is stored, the localized default is returned, so the getter never
			// gives an empty string for an unset value.
			get { return this.GetValue(TextForNewTabID, this.DefaultTextForNewTab); }
			set { this.SetValue(TextForNewTabID, value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeTextForNewTab()
		{
			// The comparison is case-sensitive and ordinal, against the default as resolved now.
			// Text equal to the default is not serialized.
			return !this.TextForNewTab.Equals(this.DefaultTextForNewTab);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTextForNewTab()
		{
			if (this.ShouldSerializeTextForNewTab())
				this.SetValue(TextForNewTabID, null);
		}

		private string DefaultTextForNewTab
		{
			get
			{
				// The resolved default is cached after the first lookup, so the resource is read
				// at most once per instance.
				string rtn	= this._textForNewTab;
				if (rtn == null)
				{
					rtn = SR.GetString("LD_TabAddNewItem_TextForNewTab");
					// This falls back to "New Tab" when the resource is missing or empty.
					this._textForNewTab = rtn = (rtn == null || rtn.Length == 0) ? "New Tab" : rtn;
				}
				return rtn;
			}
		}

		/// <summary>
		/// Gets/sets the duration of tab opening animation in milliseconds. Accepts values from 0 to 1500(including).
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_AnimationDuration")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int AnimationDuration
		{
			get { 
				string val = this.GetValue(AnimationDurationID);
                if (val.Length > 0)
				{
					// Only values the setter wrote are expected here. Text that is not a valid
					// integer makes int.Parse throw FormatException.
					return int.Parse(val, CultureInfo.InvariantCulture);
				}
				return 0;
			}
			set { 
				string val = string.Empty;
				
				// The value is clamped to 0 to MaxAnimationDuration rather than rejected. For
				// example, -5 becomes 0 and 2000 becomes 1500.
				if(value < 0) value = 0; 
				if(value > MaxAnimationDuration) value = MaxAnimationDuration;
				
				// Zero, which is the default, is stored as an empty string, so an untouched
				// duration adds nothing to the owner's storage.
				if (value != 0)
				{
					val = value.ToString(CultureInfo.InvariantCulture);
				}
				this.SetValue(AnimationDurationID, val);
			}
		}


		/// <summary>
		/// Specifies when text editing is enabled on add
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_EnableTextEditingOnAdd")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool EnableTextEditingOnAdd
		{
			get { return this.GetValue(EnableTextEditingOnAddID).Length > 0; }
			set { 
				this.SetValue( EnableTextEditingOnAddID, value ? "1" : string.Empty );
			}
		}

		/// <summary>
		/// Specifies whether the text should be editable when the user double clicks on it.
		/// </summary>
		[LocalizedDescription("LD_TabAddNewItem_P_EnableTextEditingOnDoubleClick")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool EnableTextEditingOnDoubleClick
		{
			get { return this.GetValue(EnableTextEditingOnDoubleClickID).Length > 0; }
			set { 
				this.SetValue( EnableTextEditingOnDoubleClickID, value ? "1" : string.Empty );
			}
		}

        [LocalizedDescription("LD_TabAddNewItem_P_EnableSelect")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        public bool EnableSelect
        {
            // A missing key reads as true, which matches the DefaultValue(true) attribute.
            get { return this.GetValue(EnableSelectID).Length == 0; }
            set
            {
                // The storage is inverted here. An empty key means true, so the default of true
                // takes no storage and "1" records false.
                this.SetValue(EnableSelectID, value ? string.Empty : "1");
            }
        }		        

		/// <summary>
		/// Specifies the custom css classes of add tab item.
		/// </summary>
		[LocalizedDescription("LD_WebTab_P_CssClasses")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]    
		public TabAddNewItemCssClasses CssClasses
		{
			get 
			{
				if (this._cssClasses == null)
				{
					// The classes are created on first access and share this owner's storage under
					// the "AN" key prefix.
					this._cssClasses = new TabAddNewItemCssClasses(this._owner, "AN");
				}
				return this._cssClasses;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCssClasses()
		{
			// This returns false while the classes were never created, so calling it does not
			// force their creation.
			return (this._cssClasses != null && !this._cssClasses.IsEmpty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCssClasses()
		{
			// Reset is called only when there is something to clear.
			if (this.ShouldSerializeCssClasses())
				this.CssClasses.Reset();
		}

		#endregion // Properties (Public)

		#region Methods (Private)

		internal string GetValue(string id)
		{
			// With no owner, every value reads as empty, and writes through SetValue are ignored.
			if (_owner == null) return string.Empty;
			return _owner.GetSubValue(id, string.Empty);
		}

		internal string GetValue(string id, string def)
		{
			// With no owner, the caller's default is returned, so default-aware getters stay
			// consistent.
			if (_owner == null) return def;
			return _owner.GetSubValue(id, def);
		}

		internal void SetValue(string id, string val)
		{
			if (_owner == null) return;
			_owner.SetSubValue(id, val);
		}

		#endregion // Methods (Private)

		#region Methods (Public)

		internal string GetAltText()
		{
			string altText = this.ImageAltText;
			// Any value other than the exact "[Default]" marker is returned unchanged.
			if ( !altText.Equals("[Default]") ) return altText;
			
			altText = SR.GetString( "LD_TabAddNewItem_AltText" );
			if ( altText != null && altText.Length > 0 ) return altText;
			// This is the fixed English fallback, used when the localized alt text resource is
			// missing or empty.
			return "Add tab";
		}

		/// <summary>
		/// Clears all properties.
		/// </summary>
		public void Reset()
		{
			if (_owner == null) return;
			for (int i = 0; i < NumberOfProps; i++)
			{
				// Index 5 is ImageAltTextID and index 7 is TextForNewTabID. Both have non-empty
				// defaults, so clearing their keys to empty would not restore the default. They go
				// through their own reset paths instead.
				if (i == 5)
				{
					// Assigning "[Default]" stores that literal, and the getter then treats it as
					// the default.
					if (!this.ImageAltText.Equals("[Default]")) this.ImageAltText = "[Default]";
				}
				else if (i == 7)
				{
					// This clears the stored key only when the text differs from the default, so a
					// value equal to the default is left as it is.
					this.ResetTextForNewTab();
				}
				else
				{
					if (this.GetValue("ANT" + i).Length > 0) this.SetValue("ANT" + i, string.Empty);
				}
			}
			// The nested CSS classes live in the same WebTab under the "AN" prefix, so they are
			// cleared as part of this reset.
			this.ResetCssClasses();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			get 
			{
				if (_owner == null) return true;
				for (int i = 0; i < NumberOfProps; i++)
				{
					// IsEmpty mirrors Reset. Indexes 5 and 7 count as empty when they match their
					// defaults, not when their keys are blank.
					if (i == 5)
					{
						if (!this.ImageAltText.Equals("[Default]")) return false;
					}
					else if (i == 7)
					{
						if (this.ShouldSerializeTextForNewTab()) return false;
					}
					else
					{
						if (this.GetValue("ANT" + i).Length > 0) return false;
					}
				}
				// The CSS classes count only if they were ever created and hold a value, so
				// checking emptiness never creates them.
				if (this.ShouldSerializeCssClasses()) return false;				
				return true;
			}
		}

		#endregion // Methods (Public)
	}

	#endregion // TabAddNewItem
}
