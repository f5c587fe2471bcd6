#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;

using Infragistics.WebUI.Shared;

#endregion Using directives

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Class used to manage the behaviors of stock filtering, which can be enabled on any band or column in the grid.
	/// </summary>
	/// <seealso cref="GridItemStyle"/>
	public class FilterOptions : Infragistics.WebUI.Shared.WebComponentBase, IDisposable
	{
		#region Private Members
		private const string defaultAllString             = "(All)";
		private const string defaultEmptyString           = "(Empty)";
		private const string defaultNonEmptyString        = "(NonEmpty)";
		private const string defaultLikeString            = "Like";
		private const string defaultNotLikeString         = "Not Like";
		private const string defaultEqualsString          = "Equals";
		private const string defaultNotEqualsString       = "Not Equals";
		private const string defaultGreaterThanString     = "Greater Than";
		private const string defaultGreaterThanOrEqualsString = "Greater Than Or Equals";
		private const string defaultLessThanString        = "Less Than";
		private const string defaultLessThanOrEqualsString = "Less Than Or Equals";
		private const string defaultStartsWithString      = "Starts With";
		private const string defaultDoesNotStartWithString = "Does Not Start With";
		private const string defaultEndsWithString        = "Ends With";
		private const string defaultDoesNotEndWithString  = "Does Not End With";
		private const string defaultContainsString        = "Contains";
		private const string defaultDoesNotContainString  = "Does Not Contain";

		private const DefaultableBoolean defaultGatherFilterData = DefaultableBoolean.NotSet;

		private UltraGridLayout lo = null;
		private UltraGridBand band = null;
		private const int defaultDropDownRowCount = 0;
		private const int expectedViewStateSize = 8;
		
		internal GridItemStyle filterDropDownStyle = null;
		internal GridItemStyle filterHighlightRowStyle = null;
		private GridItemStyle filterDropDownStyleMerged = null;
		private GridItemStyle filterHighlightRowStyleMerged = null;
		private GridItemStyle filterRowStyle = null;
		private GridItemStyle filterRowStyleMerged = null;
		private GridItemStyle filterOperandDropDownStyle = null;
		private GridItemStyle filterOperandItemStyle = null;
		private GridItemStyle filterOperandItemHoverStyle = null;
		private GridItemStyle filterOperandButtonStyle = null;

		private char likeSingleCharacterReplaceDefault = '?';
		private char likeMultiCharacterReplaceDefault = '*';

#endregion Private Members

#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public FilterOptions()
		{
			// A localized text is written to ViewState only when it differs from the built-in
			// default. Untranslated resources therefore leave ViewState empty, the Is*Default
			// checks stay true, and SaveViewState can return null.
			string Value = string.Empty;

			Value = SR.GetString("IV_FilterOptions_P_AllString");
			if (Value != FilterOptions.defaultAllString)
				this.AllString = Value;

			Value = SR.GetString("IV_FilterOptions_P_EmptyString");
			if (Value != FilterOptions.defaultEmptyString)
				this.EmptyString = Value;

			Value = SR.GetString("IV_FilterOptions_P_NonEmptyString");
			if (Value != FilterOptions.defaultNonEmptyString)
				this.NonEmptyString = Value;

			Value = SR.GetString("IV_FilterOptions_P_Equals");
			if (Value != FilterOptions.defaultEqualsString)
				this.EqualsString = Value;

			Value = SR.GetString("IV_FilterOptions_P_NotEquals");
			if (Value != FilterOptions.defaultNotEqualsString)
				this.NotEqualsString = Value;			

			Value = SR.GetString("IV_FilterOptions_P_Like");
			if (Value != FilterOptions.defaultLikeString)
				this.LikeString = Value;			

			Value = SR.GetString("IV_FilterOptions_P_NotLike");
			if (Value != FilterOptions.defaultNotLikeString)
				this.NotLikeString = Value;			


			Value = SR.GetString("IV_FilterOptions_P_GreaterThan");
			if (Value != FilterOptions.defaultGreaterThanString)
				this.GreaterThanString = Value;			

			Value = SR.GetString("IV_FilterOptions_P_GreaterThanOrEquals");
			if (Value != FilterOptions.defaultGreaterThanOrEqualsString)
				this.GreaterThanOrEqualsString = Value;
			
			Value = SR.GetString("IV_FilterOptions_P_LessThan");
			if (Value != FilterOptions.defaultLessThanString)
				this.LessThanString = Value;			
			

			Value = SR.GetString("IV_FilterOptions_P_LessThanOrEquals");
			if (Value != FilterOptions.defaultLessThanOrEqualsString)
				this.LessThanOrEqualsString = Value;			

			Value = SR.GetString("IV_FilterOptions_P_StartsWith");
			if (Value != FilterOptions.defaultStartsWithString)
				this.StartsWithString = Value;			

			Value = SR.GetString("IV_FilterOptions_P_DoesNotStartWith");
			if (Value != FilterOptions.defaultDoesNotStartWithString)
				this.DoesNotStartWithString = Value;			

			Value = SR.GetString("IV_FilterOptions_P_EndsWith");
			if (Value != FilterOptions.defaultEndsWithString)
				this.EndsWithString = Value;
			
			Value = SR.GetString("IV_FilterOptions_P_DoesNotEndWith");
			if (Value != FilterOptions.defaultDoesNotEndWithString)
				this.DoesNotEndWithString = Value;
			
			Value = SR.GetString("IV_FilterOptions_P_Contains");
			if (Value != FilterOptions.defaultContainsString)
				this.ContainsString = Value;			
			
			Value = SR.GetString("IV_FilterOptions_P_DoesNotContain");
			if (Value != FilterOptions.defaultDoesNotContainString)
				this.DoesNotContainString = Value;
		}
#endregion Constructors

#region Non-Public regions

		#region  Lo
		/// <summary>
		/// Gets or sets the Lo
		/// </summary>
		/// <returns>An <see cref="UltraGridLayout"/> object</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal UltraGridLayout Lo
		{
			get
			{
				// The band's layout takes priority over a directly assigned layout, so an instance
				// attached to a band always follows that band's layout.
				if(this.Band != null)
					return this.Band.Layout;

				return lo;
			}
			set
			{
				lo = value;
			}
		}
		#endregion Lo

		#region  Band
		/// <summary>
		/// Gets or sets the Band
		/// </summary>
		/// <returns>An <see cref="UltraGridBand"/> object</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal UltraGridBand Band
		{
			get
			{
				return band;
			}
			set
			{
				band = value;
			}
		}
		#endregion Band

		#endregion Non-Public

#region Performance related properties

		#region GatherFilterData
		/// <summary>
		/// In order to use the Dropdown and stats features GatherFilterData cannot be disabled.
		/// When set to True filter options checks all grid’s rows and based on 
		/// its values fills the filter dropdown
		/// </summary>
		[LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_FilterOption_P_GatherFilterData"),
		DefaultValue(defaultGatherFilterData),
		NotifyParentProperty(true)]
		public Infragistics.WebUI.Shared.DefaultableBoolean GatherFilterData
		{
			get
			{
				// NotSet means the value is unset here. It is returned whenever ViewState holds
				// nothing.
				object bResult =  ViewState["GatherFilterData"];
				if(bResult != null)
					return (Infragistics.WebUI.Shared.DefaultableBoolean) bResult;
				return FilterOptions.defaultGatherFilterData;
			}
			set
			{
				ViewState["GatherFilterData"] = value;
			}
		}
		#endregion GatherFilterData

		#region FilterIcon
		/// <summary>
		/// FilterIcon property.
		/// This property determines if Icons are shown in the filter dialog.  If this 
		/// property is set to false, no Icons will show up in the filter dialog. Defaults
		/// to NotSet.
		/// </summary>
		[LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_FilterOption_P_FilterIcon"),
		DefaultValue(Shared.DefaultableBoolean.NotSet), 
		NotifyParentProperty(true)]
		public DefaultableBoolean FilterIcon 
		{
			get 
			{
				object oResult = ViewState["FilterIcon"];
				if (oResult != null)
					return (DefaultableBoolean)oResult;
				return DefaultableBoolean.NotSet;
			}
			set 
			{
				ViewState["FilterIcon"] = value;
			}
		}  
		#endregion FilterIcon

		#region DropDownRowCount
		/// <summary>
		/// DropDownRowCount.
		/// Filter dropdown by default is resizeable and user can view all available options,
		/// But this option allows you to expand the dropdown view according to specified amount of rows.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_DropDownRowCount"),
		DefaultValue(defaultDropDownRowCount), 
		NotifyParentProperty(true)]
		public int DropDownRowCount 
		{
			get 
			{
				// The default is 0 when nothing is stored. Any int is stored as given, with no
				// range check.
				object oResult = ViewState["DropDownRowCount"];
				if (oResult != null)
					return (int)oResult;

				return FilterOptions.defaultDropDownRowCount;
			}
			set 
			{
				ViewState["DropDownRowCount"] = value;
			}
		}
		#endregion DropDownRowCount

#endregion Performance related properties

#region Other properties

		#region LikeSingleCharacterReplace
		/// <summary>
		/// Single character symbol 
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue('?')]
		public char LikeSingleCharacterReplace
		{
			get
			{
				// Falls back to '?' until a value is stored. Once stored, the stored char is
				// returned even if it equals the default.
				if (this.ViewState["LikeSingleCharacterReplace"] == null)
					return this.likeSingleCharacterReplaceDefault;
				
				return (char) this.ViewState["LikeSingleCharacterReplace"];
			}
			set
			{
				this.ViewState["LikeSingleCharacterReplace"] = value;
			}
		}
		#endregion LikeSingleCharacterReplace
		
		#region LikeMultiCharacterReplace
		/// <summary>
		/// Multiple character symbol 
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue('*')]
		public char LikeMultiCharacterReplace
		{
			get
			{
				// Falls back to '*' until a value is stored.
				if (this.ViewState["LikeMultiCharacterReplace"] == null)
					return this.likeMultiCharacterReplaceDefault;

				return (char) this.ViewState["LikeMultiCharacterReplace"];
			}
			set
			{
				this.ViewState["LikeMultiCharacterReplace"] = value;
			}
		}
		#endregion LikeMultiCharacterReplace

		#region EqualsString
		/// <summary>
		/// The string to view in a dropdown for the Equals. default is: "Equals"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_EqualsString"),
		DefaultValue(defaultEqualsString), 
		NotifyParentProperty(true)]
		public string EqualsString
		{
			get
			{
				// A null in ViewState, including an explicit null assignment, yields the default
				// text. Setting null therefore restores "Equals".
				object Result = ViewState["EqualsString"];
				if (Result == null)
					return FilterOptions.defaultEqualsString;

				return (string) Result;
			}
			set
			{
				ViewState["EqualsString"] = value;
			}
		}
		#endregion EqualsString

		#region NotEqualsString
		/// <summary>
		/// The string to view in a dropdown for the NotEquals. default is: "Not Equals"
		/// </summary>
		[Localizable(true),
		LocalizedDescription("LD_FilterOptions_P_NotEqualsString"),
		DefaultValue(defaultNotEqualsString), 
		NotifyParentProperty(true)]
		public string NotEqualsString
		{
			get
			{
				object Result = ViewState["NotEqualsString"];
				if (Result == null)
					return FilterOptions.defaultNotEqualsString;

				return (string) Result;
			}
			set
			{
				ViewState["NotEqualsString"] = value;
			}
		}
		#endregion NotEqualsString
		
		#region LikeString
		/// <summary>
		/// The string to view in a dropdown for the Like. default is: "Like"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_LikeString"),
		DefaultValue(defaultLikeString), 
		NotifyParentProperty(true)]
		public string LikeString
		{
			get
			{
				object Result = ViewState["LikeString"];
				if (Result == null)
					return FilterOptions.defaultLikeString;

				return (string) Result;
			}
			set
			{
				ViewState["LikeString"] = value;
			}
		}
		#endregion LikeString

		#region NotLikeString
		/// <summary>
		/// The string to view in a dropdown for the NotLike. default is: "Not Like"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_NotLikeString"),
		DefaultValue(defaultNotLikeString), 
		NotifyParentProperty(true)]
		public string NotLikeString
		{
			get
			{
				object Result = ViewState["NotLikeString"];
				if (Result == null)
					return FilterOptions.defaultNotLikeString;

				return (string) Result;
			}
			set
			{
				ViewState["NotLikeString"] = value;
			}
		}
		#endregion NoteLikeString

		#region GreaterThanString
		/// <summary>
		/// The string to view in a dropdown for the GreaterThan. default is: "Greater Than"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_GreaterThanString"),
		DefaultValue(defaultGreaterThanString), 
		NotifyParentProperty(true)]
		public string GreaterThanString
		{
			get
			{
				object Result = ViewState["GreaterThanString"];
				if (Result == null)
					return FilterOptions.defaultGreaterThanString;

				return (string) Result;
			}
			set
			{
				ViewState["GreaterThanString"] = value;
			}
		}
		#endregion GreaterThanString

		#region GreaterThanOrEqualsString
		/// <summary>
		/// The string to view in a dropdown for the GreaterThanOrEquals. default is: "Greater Than Or Equals"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_GreaterThanOrEqualsString"),
		DefaultValue(defaultGreaterThanOrEqualsString), 
		NotifyParentProperty(true)]
		public string GreaterThanOrEqualsString
		{
			get
			{
				object Result = ViewState["GreaterThanOrEqualsString"];
				if (Result == null)
					return FilterOptions.defaultGreaterThanOrEqualsString;

				return (string) Result;
			}
			set
			{
				ViewState["GreaterThanOrEqualsString"] = value;
			}
		}
		#endregion GreaterThanOrEqualsString

		#region LessThanString
		/// <summary>
		/// The string to view in a dropdown for the LessThan. default is: "Less Than"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_LessThanString"),
		DefaultValue(defaultLessThanString), 
		NotifyParentProperty(true)]
		public string LessThanString
		{
			get
			{
				object Result = ViewState["LessThanString"];
				if (Result == null)
					return FilterOptions.defaultLessThanString;

				return (string) Result;
			}
			set
			{
				ViewState["LessThanString"] = value;
			}
		}
		#endregion LessThanString

		#region LessThanOrEqualsString
		/// <summary>
		/// The string to view in a dropdown for the LessThanOrEquals. default is: "Less Than Or Equals"
		/// </summary>
		[Localizable(true), 
			LocalizedDescription("LD_FilterOptions_P_LessThanOrEqualsString"),
		DefaultValue(defaultLessThanOrEqualsString), 
		NotifyParentProperty(true)]
		public string LessThanOrEqualsString
		{
			get
			{
				object Result = ViewState["LessThanOrEqualsString"];
				if (Result == null)
					return FilterOptions.defaultLessThanOrEqualsString;

				return (string) Result;
			}
			set
			{
				ViewState["LessThanOrEqualsString"] = value;
			}
		}
		#endregion LessThanOrEqualsString

		#region StartsWithString
		/// <summary>
		/// The string to view in a dropdown for the StartsWith. default is: "Starts With"
		/// </summary>
		[Localizable(true), 
			LocalizedDescription("LD_FilterOptions_P_StartsWithString"),
		DefaultValue(defaultStartsWithString), 
		NotifyParentProperty(true)]
		public string StartsWithString
		{
			get
			{
				object Result = ViewState["StartsWithString"];
				if (Result == null)
					return FilterOptions.defaultStartsWithString;

				return (string) Result;
			}
			set
			{
				ViewState["StartsWithString"] = value;
			}
		}
		#endregion StartsWithString

		#region DoesNotStartWithString
		/// <summary>
		/// The string to view in a dropdown for the DoesNotStartWith. default is: "Does Not Start With"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_DoesNotStartWithString"),
		DefaultValue(defaultDoesNotStartWithString), 
		NotifyParentProperty(true)]
		public string DoesNotStartWithString
		{
			get
			{
				object Result = ViewState["DoesNotStartWithString"];
				if (Result == null)
					return FilterOptions.defaultDoesNotStartWithString;

				return (string) Result;
			}
			set
			{
				ViewState["DoesNotStartWithString"] = value;
			}
		}
		#endregion DoesNotStartWithString

		#region EndsWithString
		/// <summary>
		/// The string to view in a dropdown for the EndsWith. default is: "Ends With"
		/// </summary>
		[Localizable(true), 
			LocalizedDescription("LD_FilterOptions_P_EndsWithString"),
		DefaultValue(defaultEndsWithString), 
		NotifyParentProperty(true)]
		public string EndsWithString
		{
			get
			{
				object Result = ViewState["EndsWithString"];
				if (Result == null)
					return FilterOptions.defaultEndsWithString;

				return (string) Result;
			}
			set
			{
				ViewState["EndsWithString"] = value;
			}
		}
		#endregion EndsWithString

		#region DoesNotEndWithString
		/// <summary>
		/// The string to view in a dropdown for the DoesNotEndWith. default is: "Does Not End With"
		/// </summary>
		[Localizable(true),
		LocalizedDescription("LD_FilterOptions_P_DoesNotEndWithString"),
		DefaultValue(defaultDoesNotEndWithString), 
		NotifyParentProperty(true)]
		public string DoesNotEndWithString
		{
			get
			{
				object Result = ViewState["DoesNotEndWithString"];
				if (Result == null)
					return FilterOptions.defaultDoesNotEndWithString;

				return (string) Result;
			}
			set
			{
				ViewState["DoesNotEndWithString"] = value;
			}
		}
		#endregion DoesNotEndWithString

		#region ContainsString
		/// <summary>
		/// The string to view in a dropdown for the Contains. default is: "Contains"
		/// </summary>
		[Localizable(true), 
			LocalizedDescription("LD_FilterOptions_P_ContainsString"),
		DefaultValue(defaultContainsString), 
		NotifyParentProperty(true)]
		public string ContainsString
		{
			get
			{
				object Result = ViewState["ContainsString"];
				if (Result == null)
					return FilterOptions.defaultContainsString;

				return (string) Result;
			}
			set
			{
				ViewState["ContainsString"] = value;
			}
		}
		#endregion ContainsString
	
		#region DoesNotContainString
		/// <summary>
		/// The string to view in a dropdown for the DoesNotContain. default is: "Does Not Contain"
		/// </summary>
		[Localizable(true),
		LocalizedDescription("LD_FilterOptions_P_DoesNotContainString"),
		DefaultValue(defaultDoesNotContainString), 
		NotifyParentProperty(true)]
		public string DoesNotContainString
		{
			get
			{
				object Result = ViewState["DoesNotContainString"];
				if (Result == null)
					return FilterOptions.defaultDoesNotContainString;

				return (string) Result;
			}
			set
			{
				ViewState["DoesNotContainString"] = value;
			}
		}
		#endregion DoesNotContainString

		#region AllString
		/// <summary>
		/// The string to view in a dropdown for the (All). default is: "(All)"
		/// </summary>
		[Localizable(true), 
		LocalizedDescription("LD_FilterOptions_P_AllString"),
		DefaultValue(defaultAllString), 
		NotifyParentProperty(true)]
		public string AllString
		{
			get
			{
				// As with the other texts, assigning null restores the default "(All)".
				object Result = ViewState["AllString"];
				if (Result == null)
					return FilterOptions.defaultAllString;

				return (string) Result;
			}
			set
			{
				ViewState["AllString"] = value;
			}
		}
		#endregion AllString

		#region EmptyString
		/// <summary>
		/// The string to view in a dropdown for the (Empty). default is: "(Empty)"
		/// </summary>
		[Localizable(true),
		LocalizedDescription("LD_FilterOptions_P_EmptyString"),
		DefaultValue(defaultEmptyString), 
		NotifyParentProperty(true)]
		public string EmptyString
		{
			get
			{
				object Result = ViewState["EmptyString"];
				if (Result == null)
					return FilterOptions.defaultEmptyString;

				return (string) Result;
			}
			set
			{
				ViewState["EmptyString"] = value;
			}
		}
		#endregion EmptyString

		#region NonEmptyString
		/// <summary>
		/// The string to view in a dropdown for the (NonEmpty). default is: "(NonEmpty)"
		/// </summary>
		[Localizable(true),
		LocalizedDescription("LD_FilterOptions_P_NonEmptyString"),
		DefaultValue(defaultNonEmptyString), 
		NotifyParentProperty(true)]
		public string NonEmptyString
		{
			get
			{
				object Result = ViewState["NonEmptyString"];
				if (Result == null)
					return FilterOptions.defaultNonEmptyString;

				return (string) Result;
			}
			set
			{
				ViewState["NonEmptyString"] = value;
			}
		}
		#endregion NonEmptyString

		#region ShowAllCondition
		/// <summary>
		/// Enables to hide ALl filter condition
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ShowAllCondition"),
		DefaultValue(Infragistics.WebUI.UltraWebGrid.ShowFilterString.NotSet), 
		NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.ShowFilterString ShowAllCondition
		{
			get
			{
				object bResult =  ViewState["ShowAllCondition"];
				if(bResult != null)
					return (Infragistics.WebUI.UltraWebGrid.ShowFilterString) bResult;
				return Infragistics.WebUI.UltraWebGrid.ShowFilterString.NotSet;
			}
			set
			{
				ViewState["ShowAllCondition"] = value;
			}
		}
		#endregion ShowAllCondition

		#region ShowEmptyCondition
		/// <summary>
		/// Enables to hide Empty filter condition
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ShowEmptyCondition"),
		DefaultValue(Infragistics.WebUI.UltraWebGrid.ShowFilterString.NotSet), 
		NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.ShowFilterString ShowEmptyCondition
		{
			get
			{
				object bResult =  ViewState["ShowEmptyCondition"];
				if(bResult != null)
					return (Infragistics.WebUI.UltraWebGrid.ShowFilterString) bResult;
				return Infragistics.WebUI.UltraWebGrid.ShowFilterString.NotSet;
			}
			set
			{
				ViewState["ShowEmptyCondition"] = value;
			}
		}
		#endregion ShowEmptyCondition

		#region ShowNonEmptyCondition
		/// <summary>
		/// When set to true, NonEmpty operator will be available in the filter dropdown
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ShowNonEmptyCondition"),
		DefaultValue(Infragistics.WebUI.UltraWebGrid.ShowFilterString.NotSet), 
		NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.ShowFilterString ShowNonEmptyCondition
		{
			get
			{
				object bResult =  ViewState["ShowNonEmptyCondition"];
				if(bResult != null)
					return (Infragistics.WebUI.UltraWebGrid.ShowFilterString) bResult;
				return Infragistics.WebUI.UltraWebGrid.ShowFilterString.NotSet;
			}
			set
			{
				ViewState["ShowNonEmptyCondition"] = value;
			}
		}
		#endregion ShowNonEmptyCondition

		#region ApplyOnAdd
		/// <summary>
		/// When true filter will be automatically applied after property change
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ApplyOnAdd"),
		DefaultValue(DefaultableBoolean.NotSet), 
		NotifyParentProperty(true)]
		public Infragistics.WebUI.Shared.DefaultableBoolean ApplyOnAdd
		{
			get
			{
				object Result = ViewState["ApplyOnAdd"];
				if (Result != null)
					return (Infragistics.WebUI.Shared.DefaultableBoolean) Result;

				return Infragistics.WebUI.Shared.DefaultableBoolean.NotSet;
			}
			set
			{
				this.ViewState["ApplyOnAdd"] = value;
			}
		}
		#endregion ApplyOnAdd
#endregion Other Properties

#region Row Filtering Properties

		#region AllowRowFiltering
		/// <summary>
		/// This property can be set on a column, band, or on the override (GridLayout) level and determines how the row filtering should be accomplished for this column, band or on the entire grid.
		/// Setting this value to on will enable this filtering behavior.  Setting it to off will disable it.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_AllowRowFiltering"),
		DefaultValue(RowFiltering.NotSet), 
		NotifyParentProperty(true)]
		public RowFiltering AllowRowFiltering
		{
			get
			{
				object Result = ViewState["AllowRowFiltering"];
				if (Result != null)
					return (RowFiltering) Result;

				return RowFiltering.NotSet;
			}
			set
			{
				this.ViewState["AllowRowFiltering"] = value;
				// Notifies the owning grid so design-time tooling sees the change. This is skipped
				// when no layout or grid is attached.
				if (this.Lo != null && this.Lo.Grid != null)
					this.Lo.Grid.RaiseComponentChanged();
			}
		}
		#endregion AllowRowFiltering

#region FilterDropDownStyle member functions & properties

		#region  FilterDropDownStyle
		/// <summary>
		/// Defines grid's FilterOptions DropDown Style
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("LD_FilterOptions_P_RowFilterStyle"),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
		DefaultValue((string)null), 
		NotifyParentProperty(true),
		LocalizedCategory("LC_Styles")]
		public GridItemStyle FilterDropDownStyle
		{
			get
			{
				if (this.filterDropDownStyle == null)
				{
					// The style is created lazily, and its tracking flag is copied from this
					// object. That way, changes made after tracking has started are recorded in
					// ViewState and survive postbacks.
					this.filterDropDownStyle = new GridItemStyle(((IStateManager)this).IsTrackingViewState);
					// The style is registered with the band when one is attached, otherwise with
					// the layout field. If neither is set, it is returned unregistered.
					if (this.Band != null)
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterDropDownStyle, null, GridStyleRole.FilterDropDown, (int) LayoutStyles.DropDown);
					else if(this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterDropDownStyle, null, GridStyleRole.FilterDropDown, (int) LayoutStyles.DropDown);
				}

				return this.filterDropDownStyle;
			}
		}
		#endregion FilterDropDownStyle

		#region  FilterHighlightRowStyle
		/// <summary>
		/// Defines grid's FilterOptions HighlightRow Style
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[PersistenceMode(PersistenceMode.InnerProperty),
		LocalizedDescription("LD_FilterOptions_P_HighlightRowStyle"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
		DefaultValue((string)null), 
		NotifyParentProperty(true),
		LocalizedCategory("LC_Styles")]
		public GridItemStyle FilterHighlightRowStyle
		{
			get
			{
				if (this.filterHighlightRowStyle == null)
				{
					// Created lazily with this object's tracking flag, and registered as the
					// DropDownSel role with the HighlightRow layout slot.
					this.filterHighlightRowStyle = new GridItemStyle(((IStateManager)this).IsTrackingViewState);
					if (this.Band != null)
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterHighlightRowStyle, null, GridStyleRole.DropDownSel, (int) LayoutStyles.HighlightRow);
					else if(this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterHighlightRowStyle, null, GridStyleRole.DropDownSel, (int) LayoutStyles.HighlightRow);
				}

				return this.filterHighlightRowStyle;
			}
		}
		#endregion

		#region FilterDropDownStyleMerged
		/// <summary>
		/// Returns the merged FilterOptionsRowStyle from all levels
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)]
		internal GridItemStyle FilterDropDownStyleMerged
		{
			get
			{
				if (filterDropDownStyleMerged == null)
				{
					// The merged style is built once and cached. Later changes to this style, the
					// layout default or the row style are not reflected until the cached field is
					// cleared, for example by Dispose.
					filterDropDownStyleMerged = new GridItemStyle();

					// This object's own style is copied first, so its attributes take priority.
					// MergeWith on a Style only fills attributes not already set. For example, a
					// red ForeColor set here survives a blue ForeColor from the layout default.
					if (HasFilterDropDownStyle)
						this.filterDropDownStyleMerged.CopyFrom(FilterDropDownStyle);

					// Values are inherited only when this object belongs to a band and the layout
					// has MergeStyles enabled. A layout-level FilterOptions gets only its own
					// style.
					if (this.Band != null && this.Band.Layout.MergeStyles)
					{
						// The layout-wide FilterOptions is merged before the row style, so
						// filter-specific defaults win over general row formatting.
						if (this.Band.Layout.FilterOptionsDefault.HasFilterDropDownStyle)
							this.filterDropDownStyleMerged.MergeWith(this.Band.Layout.FilterOptionsDefault.FilterDropDownStyle);
						
						this.filterDropDownStyleMerged.MergeWith(band.Layout.RowStyleMerged);
					}
				}

				return filterDropDownStyleMerged;
			}
		}
		#endregion FilterDropDownStyleMerged

		#region FilterHighlightRowStyleMerged
		/// <summary>
		/// Returns the merged FilterOptionsHighlightRowStyle from all levels
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)]
		internal GridItemStyle FilterHighlightRowStyleMerged
		{
			get
			{
				if (filterHighlightRowStyleMerged == null)
				{
					// Built once and cached, in the same priority order as
					// FilterDropDownStyleMerged: own style, then the layout default, then the row
					// style.
					filterHighlightRowStyleMerged = new GridItemStyle();

					if (HasFilterHighlightRowStyle)
						this.filterHighlightRowStyleMerged.CopyFrom(FilterHighlightRowStyle);

					if (this.Band != null && this.Band.Layout.MergeStyles)
					{
						if (this.Band.Layout.FilterOptionsDefault.HasFilterHighlightRowStyle)
							this.filterHighlightRowStyleMerged.MergeWith(this.Band.Layout.FilterOptionsDefault.FilterHighlightRowStyle);

						this.filterHighlightRowStyleMerged.MergeWith(band.Layout.RowStyleMerged);
					}
				}

				return filterHighlightRowStyleMerged;
			}
		}
		#endregion FilterHighlightRowStyleMerged

		#region HasFilterHighlightRowStyle
		/// <summary>
		/// Determines if the Filterhighlight style has been set by the developer
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFilterHighlightRowStyle
		{
			get
			{
				// This is true as soon as the FilterHighlightRowStyle getter has been read once,
				// even if nothing was set on it. The style is created on first read.
				return (this.filterHighlightRowStyle != null);
			}
		}
		#endregion HasFilterHighlightRowStyle

		#region GetFilterDropDownClassName
		internal string GetFilterDropDownClassName()
		{
			// Uses the layout field directly, not Lo. An instance attached only to a band
			// therefore returns an empty string here.
			if (this.lo != null)
			{
				// An explicit style takes priority over the app-styling class for the DropDown
				// role.
				if (this.HasFilterDropDownStyle)
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterDropDownStyle);

				if (this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved)
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(GridStyleRole.DropDown.ToString(), GridStyleRole.DropDown.ToString());	
			}

			return string.Empty;
		}
		#endregion GetFilterDropDownClassName

		#region GetFilterHighlightRowClassName
		internal string GetFilterHighlightRowClassName()
		{
			if (this.lo != null)
			{
				if (this.HasFilterHighlightRowStyle)
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterHighlightRowStyle);

				if (this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved)
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(GridStyleRole.DropDownSel.ToString(), GridStyleRole.DropDownSel.ToString());
			}

			return string.Empty;
		}
		#endregion GetFilterHighlightRowClassName

		#region HasFilterDropDownStyle
		/// <summary>
		/// returns a boolean value that indicates if the filter drop down style attribute is set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFilterDropDownStyle
		{
			get
			{
				// This is true once the FilterDropDownStyle getter has been read, whether or not
				// any attribute was set. Callers that only want to test for a style must use this
				// instead of the getter.
				return (this.filterDropDownStyle != null);
			}
		}
		#endregion HasFilterDropDownStyle
#endregion FilterDropDownStyle member functions & properties

		#region RowFilterMode
		/// <summary>
		/// If the RowFilterMode is set to SiblingRowFiltering or FilterRowFiltering, this property determines if filtering will be applied when the user hits the Enter key and/or when the user switches off a row. Default will use the Layout's RowFilterMode property value, which defaults to SiblingRowFilterAfterSwitch
		/// </summary>
		[DefaultValue(RowFilterMode.NotSet), 
		LocalizedDescription("LD_FilterOptions_P_RowFilterMode"),
		NotifyParentProperty(true) ]
		public Infragistics.WebUI.UltraWebGrid.RowFilterMode RowFilterMode
		{
			get
			{
				object Result = ViewState["RowFilterMode"];
				if (Result != null)
					return (RowFilterMode) Result;

				return RowFilterMode.NotSet;
			}
			set
			{
				ViewState["RowFilterMode"] = value;
			}
		}
		#endregion RowFilterMode

#region FilterDropDownStyle member functions & properties
		#region HasFilterRowStyle
		/// <summary>
		/// returns a boolean value that indicates if the filter row style attribute is set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasFilterRowStyle
		{
			get
			{
				// This is true once the FilterRowStyle getter has been read, because that read
				// creates the style.
				return (this.filterRowStyle  != null);
			}
		}
		#endregion HasFilterRowStyle

		#region  FilterRowStyle
		/// <summary>
		/// Defines grid's FilterOptions Row Style
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[PersistenceMode(PersistenceMode.InnerProperty),
		LocalizedDescription("LD_FilterOptions_P_RowStyle"),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
		DefaultValue((string)null), 
		NotifyParentProperty(true),
		LocalizedCategory("LC_Styles")]
		public GridItemStyle FilterRowStyle
		{
			get
			{
				if (this.filterRowStyle == null)
				{
					// Created lazily with this object's tracking flag, and registered with the
					// band in preference to the layout, the same as the other style getters.
					this.filterRowStyle = new GridItemStyle(((IStateManager)this).IsTrackingViewState);
					if (this.Band != null)
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterRowStyle, null, GridStyleRole.ItemCell, (int) LayoutStyles.Row);
					else if(this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterRowStyle, null, GridStyleRole.ItemCell, (int) LayoutStyles.Row);
				}

				return this.filterRowStyle;
			}
		}
		#endregion FilterRowStyle

		#region FilterRowStyleMerged
		/// <summary>
		/// The FilterOptions FilterRowStyle, merged from all other levels.
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle FilterRowStyleMerged
		{
			get
			{
				if (this.filterRowStyleMerged == null)
				{
					// Built once and cached. The own style comes first, then the layout default,
					// then the band's merged row style.
					this.filterRowStyleMerged = new GridItemStyle();

					if (HasFilterRowStyle)
						this.filterRowStyleMerged.CopyFrom(this.FilterRowStyle);

					// When a band is set, Lo resolves to that band's layout, so the layout default
					// and band row style are used.
					if (this.Band != null && this.Lo.MergeStyles)
					{
						if (this.Lo.FilterOptionsDefault.HasFilterRowStyle)
							this.filterRowStyleMerged.MergeWith(this.Lo.FilterOptionsDefault.FilterRowStyle);

						this.filterRowStyleMerged.MergeWith(this.Band.RowStyleMerged);		
					}
					else if (this.Lo != null && this.Lo.MergeStyles)
					{
						this.filterRowStyleMerged.MergeWith(this.Lo.RowStyleMerged);		
					}
				}

				return this.filterRowStyleMerged;
			}
		}
		#endregion FilterRowStyleMerged

		#region GetFilterRowClassName
		internal string GetFilterRowClassName()
		{
			// The layout path prefers an explicit style and falls back to the Item role class when
			// app styling is on.
			if (this.lo != null)
			{	
				if (this.HasFilterRowStyle)
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterRowStyle);

				if (this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved)
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(GridStyleRole.Item.ToString(), GridStyleRole.Item.ToString());
			}
			else 
			{	
				// The band path returns a class only for an explicit style, and never an
				// app-styling fallback.
				if (this.Band != null && HasFilterRowStyle)
					return this.Band.AppStylingParticipant.WebAgent.GetClassName(this.FilterRowStyle);
			}

			return string.Empty;
		}
		#endregion GetFilterRowClassName

		#region HasFilterOperandDropDownStyle
		/// <summary>
		/// returns a boolean value that indicates if the FilterOperandDropDown style attribute is set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFilterOperandDropDownStyle 
		{
			get 
			{
				return (this.filterOperandDropDownStyle != null);
			}
		}
		#endregion HasFilterOperandDropDownStyle

		#region  FilterOperandDropDownStyle
		/// <summary>
		/// Defines grid's FilterOperandDropDown Style
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		LocalizedDescription("LD_FilterOptions_P_FilterOperandDropDownStyle"),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
		DefaultValue((string)null), 
		NotifyParentProperty(true),
		LocalizedCategory("LC_Styles")]
		public GridItemStyle FilterOperandDropDownStyle 
		{
			get 
			{
				if (this.filterOperandDropDownStyle == null) 
				{
					// Created lazily with this object's tracking flag, and registered as a
					// FilterOperandDropDown role, band first, then layout.
					this.filterOperandDropDownStyle = new GridItemStyle(((IStateManager)this).IsTrackingViewState);
					if (this.Band != null)
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandDropDownStyle, null, GridStyleRole.FilterOperandDropDown, (int) LayoutStyles.DropDown);
					else if(this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandDropDownStyle, null, GridStyleRole.FilterOperandDropDown, (int) LayoutStyles.DropDown);
				}

				return this.filterOperandDropDownStyle;
			}
		}
		#endregion FilterOperandDropDownStyle

		#region GetFilterOperandDropDownClassName
		internal string GetFilterOperandDropDownClassName()
		{
			// The layout path uses the explicit style or the DropDown role class. The band path
			// returns only an explicit style's class.
			if (this.lo != null)
			{
				if (this.HasFilterOperandDropDownStyle)
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandDropDownStyle);

				if (this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved)
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(GridStyleRole.DropDown.ToString(), GridStyleRole.DropDown.ToString());	
			}
			else if (this.Band != null && this.HasFilterOperandDropDownStyle)
				return this.Band.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandDropDownStyle);	

			return string.Empty;
		}		
		#endregion GetFilterOperandDropDownClassName

		#region HasFilterOperandItemStyle
		/// <summary>
		/// returns a boolean value that indicates if the filter option's OperandItem style attribute is set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFilterOperandItemStyle
		{
			get
			{
				return (this.filterOperandItemStyle != null);
			}
		}
		#endregion HasFilterOperandItemStyle

		#region  FilterOperandItemStyle
		/// <summary>
		/// Defines grid's OperandDropDown item Style
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("LD_FilterOptions_P_FilterOperandItemStyle"),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
		DefaultValue((string)null), 
		NotifyParentProperty(true),
		LocalizedCategory("LC_Styles")]
		public GridItemStyle FilterOperandItemStyle
		{
			get
			{
				if (this.filterOperandItemStyle == null)
				{
					// Created lazily with this object's tracking flag. It is registered with
					// GridStyleRole.None, so no app-styling role is tied to it.
					this.filterOperandItemStyle = new GridItemStyle(((IStateManager)this).IsTrackingViewState);
					if (this.Band != null)
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemStyle, null, GridStyleRole.None, (int) LayoutStyles.HighlightRow);
					else if (this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemStyle, null, GridStyleRole.None, (int) LayoutStyles.HighlightRow);
				}

				return this.filterOperandItemStyle;
			}
		}
		#endregion FilterOperandItemStyle

		#region GetFilterOperandItemClassName
		internal string GetFilterOperandItemClassName()
		{
			// Returns a class only when both a layout field and an explicit style exist. There is
			// no app-styling fallback for operand items.
			if (this.lo != null && this.HasFilterOperandItemStyle)
				return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandItemStyle);

			return string.Empty;
		}
		#endregion GetFilterOperandItemClassName

		#region HasFilterOperand ItemHoverStyle
		/// <summary>
		/// returns a boolean value that indicates if the filter option's OperandItem hover style attribute is set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		public bool HasFilterOperandItemHoverStyle
		{
			get
			{
				return (this.filterOperandItemHoverStyle != null);
			}
		}
		#endregion HasFilterOperandItemHoverStyle

		#region  FilterOperandItemHoverStyle
		/// <summary>
		/// Defines grid's OperandDropDown selected item Style
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("LD_FilterOptions_P_FilterOperandItemHoverStyle"),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
		DefaultValue((string)null), 
		NotifyParentProperty(true),
		LocalizedCategory("LC_Styles")]
		public GridItemStyle FilterOperandItemHoverStyle
		{
			get
			{
				if (this.filterOperandItemHoverStyle == null)
				{
					// Created lazily with this object's tracking flag, and registered as the
					// DropDownSel role with the SelectedRow layout slot.
					this.filterOperandItemHoverStyle = new GridItemStyle(((IStateManager)this).IsTrackingViewState);
					if (this.Band != null)
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemHoverStyle, null, GridStyleRole.DropDownSel, (int) LayoutStyles.SelectedRow);
					else if (this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemHoverStyle, null, GridStyleRole.DropDownSel, (int) LayoutStyles.SelectedRow);
				}

				return this.filterOperandItemHoverStyle;
			}
		}
		#endregion FilterOperandItemHoverStyle

		#region GetFilterOperandItemHoverClassName
		internal string GetFilterOperandItemHoverClassName()
		{
			// The explicit hover style wins, and the fallback is the DropDownSel role class.
			if (this.lo != null)
			{	
				if (this.HasFilterOperandItemHoverStyle)
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandItemHoverStyle);

				if (this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved)
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(GridStyleRole.DropDownSel.ToString(), GridStyleRole.DropDownSel.ToString());
			}

			return string.Empty;
		}
		#endregion GetFilterOperandItemHoverClassName

		#region HasFilterOperandButtonStyle
		/// <summary>
		/// returns a boolean value that indicates if the filter drop down button style attribute is set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFilterOperandButtonStyle
		{
			get
			{
				return (this.filterOperandButtonStyle != null);
			}
		}
		#endregion HasFilterOperandButtonStyle

		#region  FilterOperandButtonStyle
		/// <summary>
		/// Defines grid's FilterOperandButton Style
		/// </summary>
		/// <returns>A <see cref="GridItemStyle"/> object</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		LocalizedDescription("LD_FilterOptions_P_FilterOperandButtonStyle"),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), 
		DefaultValue((string)null), 
		NotifyParentProperty(true),
		LocalizedCategory("LC_Styles")]
		public GridItemStyle FilterOperandButtonStyle
		{
			get
			{
				if (filterOperandButtonStyle == null)
				{
					// Created lazily with this object's tracking flag, and registered as the
					// FilterOperandButton role with the HighlightRow layout slot.
					filterOperandButtonStyle = new GridItemStyle(((IStateManager)this).IsTrackingViewState);
					if (this.Band != null)
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandButtonStyle, null, GridStyleRole.FilterOperandButton, (int) LayoutStyles.HighlightRow);
					else if (this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandButtonStyle, null, GridStyleRole.FilterOperandButton, (int) LayoutStyles.HighlightRow);
				}

				return filterOperandButtonStyle;
			}
		}
		#endregion FilterOperandButtonStyle

		#region GetFilterOperandButtonClassName
		internal string GetFilterOperandButtonClassName()
		{
			// On a band, only an explicit button style yields a class, requested with the extra
			// false argument.
			if (this.Band != null)
			{
				if (this.HasFilterOperandButtonStyle)
					return this.Band.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandButtonStyle, false);	

				return string.Empty;
			}
			else if (this.lo != null)
			{
				// On the layout, classes are joined with single spaces. The container-button class
				// comes first when app styling is on. It is followed by the explicit style's
				// class, or failing that the hover class. For example, with app styling on and no
				// explicit style, the result is "<button> <buttonHover>".
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				if (this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved)
					sb.Append(this.lo.AppStylingParticipant.WebAgent.GetStyleClassString((int) AppStyling.GridAppStyling.GridStyleResourceIds.FilterDropDownContainerButton));

				if (this.HasFilterOperandButtonStyle)
				{
					// A space is added only after a preceding class, so there is never a leading
					// space.
					if (sb.Length > 0)
						sb.Append(" ");
					sb.Append(this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandButtonStyle));
				}
				else if (this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved)
				{
					if (sb.Length > 0)
						sb.Append(" ");
					sb.Append(this.lo.AppStylingParticipant.WebAgent.GetStyleClassString((int) AppStyling.GridAppStyling.GridStyleResourceIds.FilterDropDownContainerButtonHover));
				}
				
				return sb.ToString();
			}

			return string.Empty;
		}
		#endregion GetFilterOperandButtonClassName

#endregion FilterDropDownStyle member functions & properties

		#endregion Row Filtering Properties
#region Comparison Properties

		#region FilterComparisonType
		/// <summary>
		/// This property determines the type of comparison that will be applied against the column.
		/// The comparison being applied against the column can greatly affect the performance of the grid.
		/// WildCardComparison, for example, will incur the greatest perforance hit in some cases.  
		/// To prevent the possibility accidental setting of this property which could negatively impact the performance of the grid, 
		/// this property can only be set in the Layout or the UltraGridColumn, not at the band level.  
		/// Values for this property can be ECaseSensitive, ECaseInsensitive or WildCardComparison
		/// </summary>
		[DefaultValue(FilterComparisonType.Default), 
		LocalizedDescription("LD_UltraGridColumn_FilterComparisonType"),
		NotifyParentProperty(true)]
		public FilterComparisonType FilterComparisonType
		{
			get
			{
				// Default is returned when nothing is stored. The setter does not enforce the band
				// restriction described above.
				object Result = ViewState["FilterComparisonType"];
				if (Result != null)
					return (FilterComparisonType) Result;

				return FilterComparisonType.Default;
			}
			set
			{
				ViewState["FilterComparisonType"] = value;
			}
		}
		#endregion FilterComparisonType
#endregion Comparison Properties

#region UI Properties

		#region FilterUIType
		/// <summary>
		/// Defines which UI type to show for this column/band
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterUIType"),
		DefaultValue(FilterUIType.Default), 
		NotifyParentProperty(true)]
		public FilterUIType FilterUIType
		{
			get
			{
				object Result = ViewState["FilterUIType"];
				if (Result != null)
					return (FilterUIType) Result;

				return FilterUIType.Default;
			}
			set
			{
				ViewState["FilterUIType"] = value;
			}
		}
		#endregion FilterUIType

		#region FilterRowView
		/// <summary>
		/// This property determines the location of the row if the FilterUIType, at this column or band level, is filter row. 
		/// All filter rows at all levels will be displayed in this location.  If this is set at the column or band level, 
		/// it will translate its state to the layout setting.
		/// </summary>
		/// <remarks>
		/// To prevent the possibility accidental setting of this property which could negatively impact the performance of the grid, 
		/// this property can only be set in the Layout or the UltraGridColumn, not at the band level.
		/// </remarks>
		[LocalizedDescription("LD_FilterOptions_P_FilterRowView"),
		DefaultValue(RowLocation.NotSet), 
		NotifyParentProperty(true)]
		public RowLocation FilterRowView
		{
			get
			{
				object Result = ViewState["FilterRowView"];
				if (Result != null)
					return (RowLocation) Result;

				return RowLocation.NotSet;
			}
			set
			{
				// The value is only stored here, and this class does not translate it to the
				// layout.
				ViewState["FilterRowView"] = value;
			}
		}
		#endregion FilterRowView

#endregion UI Properties

#region Not used properties
		#region FilterEvaluationTrigger
		/// <summary>
		/// This property determines when to check to see if the user has entered a new value in the Row.
		/// OnChange will fire each time the editor value changes.  OnEnter fires when the user presses Enter 
		/// while the editor has focus, OnLostFocus when the editor loses focus and RowEditTemplate for this row also loses focus.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterEvaluationTrigger"),
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(FilterEvaluationTrigger.NotSet), 
		NotifyParentProperty(true)]
		public FilterEvaluationTrigger FilterEvaluationTrigger
		{
			get
			{
				object Result = ViewState["FilterEvaluationTrigger"];
				if (Result != null)
					return (FilterEvaluationTrigger) Result;

				return FilterEvaluationTrigger.NotSet;
			}
			set
			{
				ViewState["FilterEvaluationTrigger"] = value;
			}
		}
		#endregion FilterEvaluationTrigger
#endregion Not used properties

#region Is*Default

		/// <summary>
		/// These compare the resolved value, so a value explicitly set equal to the default still
		/// counts as default.
		/// </summary>
		internal bool IsAllStringDefault { get { return this.AllString == FilterOptions.defaultAllString;}}
		internal bool IsEmptyStringDefault { get { return this.EmptyString == FilterOptions.defaultEmptyString;}}
		internal bool IsNonEmptyStringDefault { get { return this.NonEmptyString == FilterOptions.defaultNonEmptyString;}}
		internal bool IsEqualsStringDefault { get { return this.EqualsString == FilterOptions.defaultEqualsString;}}
		internal bool IsNotEqualsStringDefault { get { return this.NotEqualsString == FilterOptions.defaultNotEqualsString;}}
		internal bool IsLikeStringDefault { get { return this.LikeString == FilterOptions.defaultLikeString;}}
		internal bool IsNotLikeStringDefault { get { return this.NotLikeString == FilterOptions.defaultNotLikeString;}}
		internal bool IsGreaterThanStringDefault { get { return this.GreaterThanString == FilterOptions.defaultGreaterThanString;}}
		internal bool IsGreaterThanOrEqualsStringDefault { get { return this.GreaterThanOrEqualsString == FilterOptions.defaultGreaterThanOrEqualsString;}}
		internal bool IsLessThanStringDefault { get { return this.LessThanString == FilterOptions.defaultLessThanString;}}
		internal bool IsLessThanOrEqualsStringDefault { get { return this.LessThanOrEqualsString == FilterOptions.defaultLessThanOrEqualsString;}}
		internal bool IsContainsStringDefault { get { return this.ContainsString == FilterOptions.defaultContainsString;}}
		internal bool IsDoesNotContainStringDefault { get { return this.DoesNotContainString == FilterOptions.defaultDoesNotContainString;}}
		internal bool IsStartsWithStringDefault { get { return this.StartsWithString == FilterOptions.defaultStartsWithString;}}
		internal bool IsDoesNotStartWithStringDefault { get { return this.DoesNotStartWithString == FilterOptions.defaultDoesNotStartWithString;}}
		internal bool IsEndsWithStringDefault { get { return this.EndsWithString == FilterOptions.defaultEndsWithString;}}
		internal bool IsDoesNotEndWithStringDefault { get { return this.DoesNotEndWithString == FilterOptions.defaultDoesNotEndWithString;}}
#endregion  Is*Default

#region Overrides for viewstate save/load

		#region LoadViewState
		/// <summary>
		/// Load previously saved grid's Filteroptions state.
		/// </summary>
		/// <param name="savedState">Object that represents the outerClass settings that persisted from previous page</param>
		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public override void LoadViewState(object savedState)
		{
			// Restores state written by SaveViewState. Slot 0 holds the base ViewState and slots 1
			// to 7 hold one style each, in the same fixed order SaveViewState uses. Changing
			// either order without the other loads a style's state into the wrong style.
			object[] TempState = null;

			// A null state means SaveViewState found nothing to persist, so every property keeps
			// its default.
			if (savedState == null) 
				return;

			int nExpectedSize = FilterOptions.expectedViewStateSize; 

			TempState = (object[]) savedState;

			// The array must have exactly expectedViewStateSize (8) slots. If a style slot is
			// added or removed, this constant and both methods must change together; otherwise
			// state from the older layout is rejected with an ArgumentException.
			if (TempState.Length != nExpectedSize)
				throw new System.ArgumentException(SR.GetString("LE_InvalidViewstate"));

			if (TempState[0] != null)
				base.LoadViewState(TempState[0]);

			// Load Styles' Overrides
			if (TempState[1] != null)
				((System.Web.UI.IStateManager) this.FilterDropDownStyle).LoadViewState(TempState[1]);

			if (TempState[2] != null)
				((System.Web.UI.IStateManager) this.FilterHighlightRowStyle).LoadViewState(TempState[2]);

			if (TempState[3] != null)
				((System.Web.UI.IStateManager) this.FilterRowStyle).LoadViewState(TempState[3]);

			if (TempState[4] != null)
				((System.Web.UI.IStateManager) this.FilterOperandItemStyle).LoadViewState(TempState[4]);

			if (TempState[5] != null)
				((System.Web.UI.IStateManager) this.FilterOperandItemHoverStyle).LoadViewState(TempState[5]);

			if (TempState[6] != null)
				((System.Web.UI.IStateManager) this.FilterOperandDropDownStyle).LoadViewState(TempState[6]);

			if (TempState[7] != null)
				((System.Web.UI.IStateManager) this.FilterOperandButtonStyle).LoadViewState(TempState[7]);
		}
		#endregion LoadViewState

		#region SaveViewState
		/// <summary>
		/// Saves the current state of the FilterOptions object
		/// </summary>
		/// <returns></returns>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object SaveViewState()
		{
			// The slot layout must match LoadViewState: 0 is the base state, then drop-down,
			// highlight row, filter row, operand item, operand item hover, operand drop-down and
			// operand button.
			int nExpectedSize = FilterOptions.expectedViewStateSize;

			object[] SavedState = new object[nExpectedSize];

			SavedState[0] = base.SaveViewState();
			
			// Save Styles Overrides
			if (HasFilterDropDownStyle)
				SavedState[1] = ((System.Web.UI.IStateManager) this.FilterDropDownStyle).SaveViewState();

			if (HasFilterHighlightRowStyle)
				SavedState[2] = ((System.Web.UI.IStateManager) this.FilterHighlightRowStyle).SaveViewState();

			if (HasFilterRowStyle)
				SavedState[3] = ((System.Web.UI.IStateManager) this.FilterRowStyle).SaveViewState();

			if (HasFilterOperandItemStyle)
				SavedState[4] = ((System.Web.UI.IStateManager) this.FilterOperandItemStyle).SaveViewState();

			if (HasFilterOperandItemHoverStyle)
				SavedState[5] = ((System.Web.UI.IStateManager) this.FilterOperandItemHoverStyle).SaveViewState();

			if (this.HasFilterOperandDropDownStyle)
				SavedState[6] = ((System.Web.UI.IStateManager) this.FilterOperandDropDownStyle).SaveViewState();

			if (this.HasFilterOperandButtonStyle)
				SavedState[7] = ((System.Web.UI.IStateManager) this.FilterOperandButtonStyle).SaveViewState();

			// If every slot is null, the method returns null rather than an all-null array. This
			// keeps untouched FilterOptions out of the page state, and LoadViewState accepts null
			// for that case.
			for (int i = 0; i < SavedState.Length; i++)
				if (SavedState[i] != null) return SavedState;

			return null;
		}
		#endregion SaveViewState

		#region TrackViewState
		/// <summary>
		/// Starts tracking state changes for the FilterOptions object
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override void TrackViewState()
		{
			// Only styles that already exist are switched to tracking here. Styles created later
			// pick up the current tracking flag in their getter instead.
			base.TrackViewState();
			if (HasFilterDropDownStyle)
				((System.Web.UI.IStateManager) this.FilterDropDownStyle).TrackViewState();

			if (HasFilterHighlightRowStyle)
				((System.Web.UI.IStateManager) this.FilterHighlightRowStyle).TrackViewState();

			if (HasFilterRowStyle)
				((System.Web.UI.IStateManager) this.FilterRowStyle).TrackViewState();

			if (HasFilterOperandItemStyle)
				((System.Web.UI.IStateManager) this.FilterOperandItemStyle).TrackViewState();

			if (HasFilterOperandItemHoverStyle)
				((System.Web.UI.IStateManager) this.FilterOperandItemHoverStyle).TrackViewState();

			if (this.HasFilterOperandDropDownStyle)
				((System.Web.UI.IStateManager) this.FilterOperandDropDownStyle).TrackViewState();

			if (this.HasFilterOperandButtonStyle)
				((System.Web.UI.IStateManager) this.FilterOperandButtonStyle).TrackViewState();
		}
		#endregion TrackViewState

		#region ToString
		/// <summary>
		/// Returns a string representation of the FilterOptions object.
		/// </summary>
		/// <returns>A String</returns>
		public override string ToString()
		{
			// Always returns an empty string, whatever the settings.
			return "";
		}
		#endregion ToString

#endregion Overrides for viewstate save/load

#region Public Member functions

		#region CopyFrom
		/// <summary>
		/// Copies the property settings of the specified object to this instance.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public FilterOptions CopyFrom (FilterOptions source)
		{
			// Only these properties are copied. GatherFilterData, FilterIcon, DropDownRowCount,
			// the Like wildcard characters, FilterComparisonType and the operator texts other than
			// All, Empty and NonEmpty keep this instance's values. The source must not be null.
			this.AllowRowFiltering				= source.AllowRowFiltering;
			this.AllString						= source.AllString;
			this.ApplyOnAdd						= source.ApplyOnAdd;
			this.EmptyString					= source.EmptyString;
			this.NonEmptyString					= source.NonEmptyString;
			this.ShowAllCondition				= source.ShowAllCondition;
			this.ShowEmptyCondition				= source.ShowEmptyCondition;
			this.ShowNonEmptyCondition			= source.ShowNonEmptyCondition;
			this.RowFilterMode					= source.RowFilterMode;
			this.FilterUIType					= source.FilterUIType;
			this.FilterRowView					= source.FilterRowView;
			
			// Styles
			if (this.HasFilterDropDownStyle)
				this.FilterDropDownStyle.Reset();

			if (source.HasFilterDropDownStyle)
				this.FilterDropDownStyle.CopyFrom(source.FilterDropDownStyle);

			if (source.HasFilterHighlightRowStyle)
				this.FilterHighlightRowStyle.CopyFrom(source.FilterHighlightRowStyle);

			if (source.HasFilterRowStyle)
				this.FilterRowStyle.CopyFrom(source.FilterRowStyle);

			if (source.HasFilterOperandDropDownStyle)
				this.FilterOperandDropDownStyle.CopyFrom(source.FilterOperandDropDownStyle);

			if (source.HasFilterOperandItemHoverStyle)
				this.FilterOperandItemHoverStyle.CopyFrom(source.FilterOperandItemHoverStyle);

			if (source.HasFilterOperandItemStyle)
				this.FilterOperandItemStyle.CopyFrom(source.FilterOperandItemStyle);

			if (source.HasFilterOperandButtonStyle)
				this.FilterOperandButtonStyle.CopyFrom(source.FilterOperandButtonStyle);

			// Returns this instance so calls can be chained.
			return this;
		}
		#endregion CopyFrom

		#region Reset
		/// <summary>
		/// Resets the property settings of this object to their default values
		/// </summary>
		public override void Reset()
		{
			// Clears the base ViewState, which returns every simple property to its default.
			base.Reset();
			
			// Existing styles are reset in place, not dropped, so their Has* flags stay true after
			// Reset.
			if (HasFilterDropDownStyle)
				this.FilterDropDownStyle.Reset();

			if (HasFilterHighlightRowStyle)
				this.FilterHighlightRowStyle.Reset();

			if (HasFilterRowStyle)
				this.FilterRowStyle.Reset();

			if (HasFilterOperandItemStyle)
				this.FilterOperandItemStyle.Reset();

			if (HasFilterOperandItemHoverStyle)
				this.FilterOperandItemHoverStyle.Reset();

			if (this.HasFilterOperandDropDownStyle)
				this.FilterOperandDropDownStyle.Reset();

			if (this.HasFilterOperandButtonStyle)
				this.FilterOperandButtonStyle.Reset();
		}
#endregion Reset

		#region Dispose
			public void Dispose()
			{

			// Drops references to all styles, caches and owners. Any later getter call creates
			// fresh, unregistered styles unless Band or Lo is set again.
			this.filterDropDownStyle = null;
			this.filterHighlightRowStyle = null;
			this.filterDropDownStyle = null;
			this.filterDropDownStyleMerged = null;
			this.filterHighlightRowStyleMerged = null;
			this.filterRowStyle = null;
			this.filterRowStyleMerged = null;
			this.filterOperandDropDownStyle = null;
			this.filterOperandItemStyle = null;
			this.filterOperandItemHoverStyle = null;
			this.filterOperandButtonStyle = null;
			this.band = null;
			this.lo = null;
			}
			#endregion Dispose
#endregion Public Member functions
	}
}
