using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Collections.Generic;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Defines the MonthCalendar control class.
	/// </summary>
	[ToolboxData("<{0}:WebMonthCalendar runat=\"server\" ></{0}:WebMonthCalendar>")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[DefaultEvent("SelectedDateChanged"), ControlValueProperty("SelectedDate")]
	[Designer("Infragistics.Web.UI.Design.MonthCalendarDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[UltraLicense("WebMonthCalendar")]
	public class WebMonthCalendar : ControlMain
	{
        #region Private members
		/// <summary>
		/// These defaults must match the DefaultValue attributes on the properties, or the designer
		/// will persist values that equal the default.
		/// </summary>
		const CalendarTitleFormat TitleFormatDef = CalendarTitleFormat.MonthYear;
		const string FooterContentDef = "Today: {0:d}";
		const int DropDownYearRowsDef = 7;
		const int DropDownYearColumnsDef = 3;
		const int DropDownMonthColumnsDef = 2;
		const int CellSpacingDef = 0;

        /// <summary>
        /// These short keys name entries in ViewState or RunBot. They must stay unique, and
        /// renaming one drops the value posted back by existing pages.
        /// </summary>
        const string ReadOnlyID = "A";
		const string CellSpacingID = "B";
		const string DayNameFormatID = "C";
		const string NextPrevFormatID = "D";
		const string AllowNullID = "E";
		const string DropDownYearRowsID = "F";
        const string DropDownYearColumnsID = "F1";
        const string DropDownMonthColumnsID = "F2";
		const string EnableMonthDropDownID = "G";
		const string EnableYearDropDownID = "H";
        const string EnableYearGroupDropDownID = "HH";
		const string ShowFooterID = "K";
		const string ShowNextPrevMonthID = "L";
		const string ShowHeaderID = "M";
		const string HideOtherMonthDaysID = "N";
		const string ChangeMonthToDateClickedID = "O";
		const string CultureID = "P";
		const string TitleFormatID = "R";
		const string FooterContentID = "S";
		const string FirstDayOfWeekID = "T";
		const string VisibleMonthID = "Q";
		const string SelectedDateID = "U";
		const string VisibleDayNamesID = "V";
		const string MaxDateID = "W";
		const string MinDateID = "X";
		const string EnableWeekNumbersID = "Y";
		const string WeekRuleID = "Z";
        const string FocusableID = "Z1";
        /// <summary>
        /// This key is internal because CustomDays is rebuilt from this RunBot entry when view
        /// state loads.
        /// </summary>
        internal const string CustomDaysID = "Z2";
        const string WeekNumberLabelID = "Z3";
        const string SelectionTypeID = "Z4";
        const string SelectedDatesID = "Z5";
        const string CausesValidationID = "Z6";
        const string ValidationGroupID = "Z7";

		/// <summary>
		/// These strings are also the keys of the Events handler list, so the add, remove and raise
		/// code must use the same constant.
		/// </summary>
		internal const string ServerEvent_VisibleMonthChanged = "VisibleMonthChanged";
		internal const string ServerEvent_SelectedDateChanged = "SelectedDateChanged";

		CalendarAutoPostBackFlags _autoPostBackFlags;
		CalendarCssClasses _cssClasses;
		CalendarCustomDays _customDays;
		CalendarSelectedDates _selectedDates;
        CalendarHotKeys _hotKeys;
        SlideFadeAnimation _listAnimation;
		CalendarWeekendDays _weekendDays;

		CultureInfo _culture;
		CultureInfo _effectiveCulture;

		//ControlState
		object _selectedDate;
		/// <summary>
		/// This field and _selectedDate are filled from control state, not view state, so they
		/// survive even when view state is disabled.
		/// </summary>
		object _visibleMonth;

        TextImageButton _next;
        TextImageButton _prev;
        internal bool setFocus;
        #endregion //Private members
        #region Public Properties

        #region DataBindings
        /// <summary>
        /// Gets or sets the selected date from which the property returns or sets values.
        /// The property is used when the calendar's <see cref="P:SelectionType"/> property is set to CalendarSelectionType.Single.
        /// This is the default value of the selection type.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [NotifyParentProperty(true)]
        [Bindable(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_SelectedDate")]
        [DefaultValue(typeof(DateTime), "")]
        public DateTime SelectedDate
        {
            get
            {
                // The first selected date, or DateTime.MinValue when nothing is selected.
                var date = SelectedDates.GetSelectedDate;
                if (!DateTime.MinValue.Equals(date))
                    return date;

                // With an empty selection at runtime and AllowNull false, today is reported so the
                // property never reads as empty. In the designer, or before view state tracking
                // starts, MinValue is kept so the designer does not persist today's date.
                if (!AllowNull && !IsDefault)
                    return DateTime.Today;

                return DateTime.MinValue;
            }
            set
            {
                var dates = this.SelectedDates;
                // Both the range bound and the list are reset, so the setter always replaces the
                // whole selection instead of adding to it.
                dates.RangeMin = dates.RangeMax = DateTime.MinValue;
                dates.Clear();

                // DateTime.MinValue and any date in year 1 mean "no date", so assigning either
                // leaves the selection empty.
                if (!DateTime.MinValue.Equals(value) && value.Year > 1)
                    dates.Add(value);
            }
        }
        internal object SelectedDateFromControlState
        {
            get { return _selectedDate; }
        }

        /// <summary>
        /// Gets or sets a <see cref="T:System.DateTime">DateTime</see> that represents the end of the day-range for which the month is rendered.
        /// This is the maximum calendar day users can select and navigate to. It has effect only on client.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_MaxDate")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(DateTime), "2500-12-31")]
        public DateTime MaxDate
        {
            get
            {
                // The fallback must stay equal to the DefaultValue attribute, 2500-12-31.
                object obj = this.ViewState[MaxDateID];
                return (obj is DateTime)? (DateTime)obj : new DateTime(2500, 12, 31);
            }
            set
            {
                this.ViewState[MaxDateID] = value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="T:System.DateTime">DateTime</see> that represents the beginning of the day-range for which the month is rendered.
        /// This is the minimum calendar day users can select and navigate to. It has effect only on client.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WebMonthCalendar_P_MinDate")]
        [DefaultValue(typeof(DateTime), "1500-1-1")]
        [NotifyParentProperty(true)]
        public DateTime MinDate
        {
            get
            {
                // The fallback must stay equal to the DefaultValue attribute, 1500-1-1.
                object obj = this.ViewState[MinDateID];
                return (obj is DateTime) ? (DateTime)obj : new DateTime(1500, 1, 1);
            }
            set
            {
                this.ViewState[MinDateID] = value;
            }
        }

        /// <summary>
        /// Gets or sets the month for which the calendar is displayed.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_VisibleMonth")]
        [DefaultValue(typeof(DateTime), "")]
        [LocalizedCategory("LC_Behavior")]
        public DateTime VisibleMonth
        {
            get
            {
                return GetVisibleMonth(true);
            }
            set
            {
                // Assignments in the designer are dropped, so the visible month is never persisted
                // into markup.
                if (!this.DesignMode)
                    _visibleMonth = value;
            }
        }
        /// <summary>
        /// With property true this returns the stored month, falling back to the selected date and
        /// then today. With property false the same value is also clamped into MinDate..MaxDate.
        /// For example, with MinDate 1500-1-1 and a stored month of 1400-5-1, it returns 1500-1-1.
        /// </summary>
        internal DateTime GetVisibleMonth(bool property)
        {
            var obj = _visibleMonth;
            var dt = DateTime.MinValue;
            if (obj is DateTime && !dt.Equals(obj))
                dt = (DateTime)obj;
            // In the designer, or before tracking starts, the raw stored value is returned,
            // including MinValue, so no runtime fallback is persisted into markup.
            if (property && IsDefault)
                return dt;

            // The fallback order is: the stored month, then SelectedDate, then today. SelectedDate
            // can itself return today when AllowNull is false.
            if (DateTime.MinValue.Equals(dt))
                if (DateTime.MinValue.Equals(dt = this.SelectedDate))
                    dt = DateTime.Today;

            // The public property stops here, before clamping. Only internal callers get a month
            // limited to MinDate and MaxDate.
            if (property)
                return dt;

            // MinDate and MaxDate only clamp when they differ from MinValue. The comparison uses
            // the full DateTime, not just the month.
            if (DateTime.MinValue != (DateTime)(obj = this.MinDate) && (DateTime)obj > dt)
                return (DateTime)obj;

            if (DateTime.MinValue != (DateTime)(obj = this.MaxDate) && (DateTime)obj < dt)
                return (DateTime)obj;

            return dt;
        }
        #endregion //DataBindings

        #region Display properties

        #region CellSpacing
        /// <summary>
        /// Gets or sets the spacing between cells of the display table.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WebMonthCalendar_P_CellSpacing")]
        [DefaultValue(WebMonthCalendar.CellSpacingDef)]
        public int CellSpacing
        {
            get
            {
                object obj = this.ViewState[CellSpacingID];
                return (obj is int) ? (int)obj : WebMonthCalendar.CellSpacingDef;
            }
            set
            {
                this.ViewState[CellSpacingID] = value;
            }
        }
        #endregion //CellSpacing

        #region DropDownYearRows
        /// <summary>
        /// Gets or sets the number of rows of a year group.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_DropDownYearRows")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue(WebMonthCalendar.DropDownYearRowsDef)]
        public int DropDownYearRows
        {
            get
            {
                object obj = this.ViewState[DropDownYearRowsID];
                return (obj is int) ? (int)obj : WebMonthCalendar.DropDownYearRowsDef;
            }
            set
            {
                // Values are clamped into 1..30 rather than rejected. For example, 0 is stored as
                // 1 and 40 as 30.
                if (value < 1)
                    value = 1;
                if (value > 30)
                    value = 30;
                this.ViewState[DropDownYearRowsID] = value;
            }
        }
        #endregion //DropDownYearRows

        #region DropDownYearColumns
        /// <summary>
        /// Gets or sets the number of year columns of the range.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_DropDownYearColumns")]
        [DefaultValue(WebMonthCalendar.DropDownYearColumnsDef)]
        [LocalizedCategory("LC_Behavior")]
        public int DropDownYearColumns
        {
            get
            {
                object obj = this.ViewState[DropDownYearColumnsID];
                return (obj is int) ? (int)obj : WebMonthCalendar.DropDownYearColumnsDef;
            }
            set
            {
                // Values are clamped into 1..8. For example, -3 is stored as 1 and 12 as 8.
                if (value < 1)
                    value = 1;
                if (value > 8)
                    value = 8;
                this.ViewState[DropDownYearColumnsID] = value;
            }
        }
        #endregion //DropDownYearColumns

        #region DropDownMonthColumns
        /// <summary>
        /// Gets or sets the columns count of month range.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_DropDownMonthColumns")]
        [DefaultValue(WebMonthCalendar.DropDownMonthColumnsDef)]
        [LocalizedCategory("LC_Behavior")]
        public int DropDownMonthColumns
        {
            get
            {
                object obj = this.ViewState[DropDownMonthColumnsID];
                return (obj is int) ? (int)obj : WebMonthCalendar.DropDownMonthColumnsDef;
            }
            set
            {
                // Values are clamped into 1..4. For example, 0 is stored as 1 and 9 as 4.
                if (value < 1)
                    value = 1;
                if (value > 4)
                    value = 4;
                this.ViewState[DropDownMonthColumnsID] = value;
            }
        }
        #endregion //DropDownMonthColumns
        #region FooterContent
        /// <summary>
        /// Gets or sets the footer content of the control.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_FooterContent")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public string FooterContent
        {
            get
            {
                object obj = this.ViewState[FooterContentID];
                if (obj is string)
                    return (string)obj;

                // If no localized default is available, the built-in pattern with today's date in
                // short format is used.
                string value = SR.GetString("LD_WebMonthCalendar_P_FooterContent_Default");
                if (value == null || value.Length == 0)
                    value = WebMonthCalendar.FooterContentDef;
                return value;
            }
            set
            {
                object obj = this.ViewState[FooterContentID];
                string cur = null;
                if (obj is string)
                    cur = (string)obj;

                // The comparison is against the effective current text, including the localized or
                // built-in default. Assigning the default therefore writes nothing, and
                // ShouldSerializeFooterContent stays false.
                if (cur == null)
                    cur = SR.GetString("LD_WebMonthCalendar_P_FooterContent_Default");

                if (cur == null || cur.Length == 0)
                    cur = WebMonthCalendar.FooterContentDef;
                if (cur.Equals(value))
                    return;

                this.ViewState[FooterContentID] = value;
            }
        }
        #endregion //FooterContent

        #region ResetFooterContent
        /// <summary>
        /// Returns a value indicating whether the FooterContent property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeFooterContent()
        {
            // This is true only after an explicit, different value has been stored.
            return this.ViewState[FooterContentID] != null;
        }

        /// <summary>
        /// Resets the value of the FooterContent property back to the default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFooterContent()
        {
            if (this.ViewState[FooterContentID] != null)
            {
                this.ViewState.Remove(FooterContentID);
                // The designer is told about the change so the reset is reflected there.
                WebTextEditor.UpdateDesigner(this, "FooterContent");
            }
        }
        #endregion // ResetFooterContent

        #region WeekNumberLabel
        /// <summary>
        /// Gets or sets the label of the week number cells, which are displayed when <see cref="P:EnableWeekNumbers"/> is set.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_WebMonthCalendar_P_WeekNumberLabel")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public string WeekNumberLabel
        {
            get
            {
                object obj = this.ViewState[WeekNumberLabelID];
                return (obj is string) ? (string)obj : string.Empty;
            }
            set
            {
                this.ViewState[WeekNumberLabelID] = value;
            }
        }
        #endregion //WeekNumberLabel

        #region ValidationGroup
        /// <summary>
        /// Gets or sets the name of the validation group to which this calendar belongs.
        /// </summary>
        /// <value> A <see cref="T:System.String"/> that represents the name of the validation group. </value>
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TextEditor_ValidationGroup")]
        public string ValidationGroup
        {
            // This is kept in RunBot rather than ViewState, as are ReadOnly and CausesValidation.
            get { return this.RunBot.GetValue(ValidationGroupID, string.Empty); }
            set
            {
                // Names with a comma, a double quote or a single quote are rejected with an
                // ArgumentException. Null passes this check and is stored as is.
                if (value != null)
                    if (value.IndexOf(',') >= 0 || value.IndexOf('"') >= 0 || value.IndexOf('\'') >= 0)
                    {
                        string err = SR.GetString("LS_TextEditor_ValidationGroupException");
                        throw new ArgumentException(err);
                    }
                this.RunBot.SetValue(ValidationGroupID, value);
            }
        }
        #endregion //ValidationGroup

        #region ShowNextPrevMonth
        /// <summary>
        /// Gets or sets a value indicating whether to display the cells to shift the month forward and backwards.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_ShowNextPrevMonth")]
        public bool ShowNextPrevMonth
        {
            get
            {
                object obj = this.ViewState[ShowNextPrevMonthID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[ShowNextPrevMonthID] = value;
            }
        }
        #endregion //ShowNextPrevMonth

        #region ShowHeader
        /// <summary>
        /// Gets or sets a value indicating whether to display month name and arrows to move the month in the header.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_ShowHeader")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Appearance")]
        public bool ShowHeader
        {
            get
            {
                object obj = this.ViewState[ShowHeaderID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[ShowHeaderID] = value;
            }
        }
        #endregion //ShowHeader

        #region EnableMonthDropDown
        /// <summary>
        /// Gets or sets a value determining whether month drop down is enabled.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_EnableMonthDropDown")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool EnableMonthDropDown
        {
            get
            {
                object obj = this.ViewState[EnableMonthDropDownID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[EnableMonthDropDownID] = value;
            }
        }
        #endregion //EnableMonthDropDown

        #region EnableYearDropDown
        /// <summary>
        /// Gets or sets a value determining whether year drop down is enabled.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_EnableYearDropDown")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool EnableYearDropDown
        {
            get
            {
                object obj = this.ViewState[EnableYearDropDownID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[EnableYearDropDownID] = value;
            }
        }
        #endregion //EnableYearDropDown

        #region EnableYearGroupDropDown
        /// <summary>
        /// Gets or sets a value determining whether the year range of drop down is enabled.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_EnableYearGroupDropDown")]
        [LocalizedCategory("LC_Behavior")]
        public bool EnableYearGroupDropDown
        {
            get
            {
                object obj = this.ViewState[EnableYearGroupDropDownID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[EnableYearGroupDropDownID] = value;
            }
        }
        #endregion //EnableYearGroupDropDown

        #region ShowFooter
        /// <summary>
        /// Gets or sets a value indicating whether to display the footer.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_ShowFooter")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        public bool ShowFooter
        {
            get
            {
                object obj = this.ViewState[ShowFooterID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[ShowFooterID] = value;
            }
        }
        #endregion //ShowFooter

        #region ReadOnly
        /// <summary>
        /// Gets or sets a value indicating whether the control is read-only.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_ReadOnly")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Behavior")]
        public bool ReadOnly
        {
            get { return this.RunBot.GetValue(ReadOnlyID, false); }
            set { this.RunBot.SetValue(ReadOnlyID, value); }
        }
        #endregion //ReadOnly

        #region AllowNull
        /// <summary>
        /// Gets or sets a value to determine whether allow to select no date.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_AllowNull")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        public bool AllowNull
        {
            get
            {
                object obj = this.ViewState[AllowNullID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[AllowNullID] = value;
            }
        }
        #endregion //AllowNull

        #region ChangeMonthToDateClicked
        /// <summary>
        /// Gets or sets a value determining whether to change the visible month if user click some day of previous or next month.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_ChangeMonthToDateClicked")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        public bool ChangeMonthToDateClicked
        {
            get
            {
                object obj = this.ViewState[ChangeMonthToDateClickedID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[ChangeMonthToDateClickedID] = value;
            }
        }
        #endregion //ChangeMonthToDateClicked

        #region HideOtherMonthDays
        /// <summary>
        /// Gets or sets a value indicating whether days in other months are displayed
        /// in the standard MonthCalendar control.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_HideOtherMonthDays")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Appearance")]
        public bool HideOtherMonthDays
        {
            get
            {
                object obj = this.ViewState[HideOtherMonthDaysID];
                return (obj is bool) ? (bool)obj : false;
            }
            set
            {
                this.ViewState[HideOtherMonthDaysID] = value;
            }
        }
        #endregion //HideOtherMonthDays

        #region EnableWeekNumbers
        /// <summary>
        /// Gets or sets a value indicating whether to display week numbers in the date table.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_EnableWeekNumbers")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Appearance")]
        public bool EnableWeekNumbers
        {
            get
            {
                object obj = this.ViewState[EnableWeekNumbersID];
                return (obj is bool) ? (bool)obj : false;
            }
            set
            {
                this.ViewState[EnableWeekNumbersID] = value;
            }
        }
        #endregion //EnableWeekNumbers

        #region SelectionType
        /// <summary>
        /// Gets or sets a value indicating whether only one day or a range of days or 
        /// several separate days can be selected on the client.
        /// </summary>
        [DefaultValue(CalendarSelectionType.Single)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_SelectionType")]
        [LocalizedCategory("LC_Behavior")]
        public CalendarSelectionType SelectionType
        {
            get
            {
                object obj = this.ViewState[SelectionTypeID];
                return (obj is CalendarSelectionType) ? (CalendarSelectionType)obj : CalendarSelectionType.Single;
            }
            set
            {
                this.ViewState[SelectionTypeID] = value;
            }
        }
        #endregion //SelectionType

        #region Focusable
        /// <summary>
        /// Gets or sets a value indicating whether the control can receive focus and can be displayed focus visual indications.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_Focusable")]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        public bool Focusable
        {
            get
            {
                object obj = this.ViewState[FocusableID];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                this.ViewState[FocusableID] = value;
            }
        }
        #endregion //Focusable

        #region CausesValidation
        /// <summary>
        /// Gets or sets a value indicating whether to the calendar performs validation in the client side. 
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("LD_TextEditor_CausesValidation")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        public bool CausesValidation
        {
            get { return this.RunBot.GetValue(CausesValidationID, false); }
            set { this.RunBot.SetValue(CausesValidationID, value); }
        }
        #endregion //CausesValidation
        #endregion //Display properties

        #region Days Properties
        #region DayNameFormat
        /// <summary>
        /// Gets or sets the format of the day names.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(DayNameFormat.Short)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_DayNameFormat")]
        public DayNameFormat DayNameFormat
        {
            get
            {
                object obj = this.ViewState[DayNameFormatID];
                return (obj is DayNameFormat) ? (DayNameFormat)obj : System.Web.UI.WebControls.DayNameFormat.Short;
            }
            set
            {
                this.ViewState[DayNameFormatID] = value;
            }
        }
        #endregion //DayNameFormat

        #region VisibleDayNames
        /// <summary>
        /// Gets or sets a value that determines which day names are displayed in the header cells.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(VisibleDays.AllDays)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WebMonthCalendar_P_VisibleDayNames")]
        public VisibleDays VisibleDayNames
        {
            get
            {
                object obj = this.ViewState[VisibleDayNamesID];
                return (obj is VisibleDays) ? (VisibleDays)obj : VisibleDays.AllDays;
            }
            set
            {
                this.ViewState[VisibleDayNamesID] = value;
            }
        }
        #endregion //VisibleDayNames

        #region FirstDayOfWeek
        /// <summary>
        /// Gets or sets the day of the week to display in the first column of the date table.
        /// </summary>
        [DefaultValue(FirstDayOfWeek.Default)]
        [LocalizedDescription("LD_WebMonthCalendar_P_FirstDayOfWeek")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public FirstDayOfWeek FirstDayOfWeek
        {
            get
            {
                object obj = this.ViewState[FirstDayOfWeekID];
                return (obj is FirstDayOfWeek) ? (FirstDayOfWeek)obj : System.Web.UI.WebControls.FirstDayOfWeek.Default;
            }
            set
            {
                this.ViewState[FirstDayOfWeekID] = value;
            }
        }
        #endregion //FirstDayOfWeek
        #endregion //Days Properties
        #region Navigation Properties
        #region NextPrevFormat
        /// <summary>
        /// Gets or sets a value indicating the format of the start and end of month.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_NextPrevFormat")]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        [DefaultValue(NextPrevFormat.CustomText)]
        public NextPrevFormat NextPrevFormat
        {
            get
            {
                object obj = this.ViewState[NextPrevFormatID];
                return (obj is NextPrevFormat) ? (NextPrevFormat)obj : System.Web.UI.WebControls.NextPrevFormat.CustomText;
            }
            set
            {
                this.ViewState[NextPrevFormatID] = value;
            }
        }
        #endregion //NextPrevFormat

        #region TitleFormat
        /// <summary>
        /// Gets or sets the format of the title heading.
        /// </summary>
        [DefaultValue(CalendarTitleFormat.MonthYear)]
        [LocalizedDescription("LD_WebMonthCalendar_P_TitleFormat")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public CalendarTitleFormat TitleFormat
        {
            get
            {
                object obj = this.ViewState[TitleFormatID];
                return (obj is CalendarTitleFormat) ? (CalendarTitleFormat)obj : CalendarTitleFormat.MonthYear;
            }
            set
            {
                this.ViewState[TitleFormatID] = value;
            }
        }
        #endregion //TitleFormat

        #region WeekRule
        /// <summary>
        /// Gets or sets a value indicating how to calculate the week numbers.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(CalendarWeekRule.FirstDay)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WebMonthCalendar_P_WeekRule")]
        public CalendarWeekRule WeekRule
        {
            get
            {
                object obj = this.ViewState[WeekRuleID];
                return (obj is CalendarWeekRule) ? (CalendarWeekRule)obj : System.Globalization.CalendarWeekRule.FirstDay;
            }
            set
            {
                this.ViewState[WeekRuleID] = value;
            }
        }
        #endregion //WeekRule
        #endregion //NavigationProperties
        #region AjaxControl Properties
        #region BackColor
        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        #endregion //BackColor
        #region ForeColor
        /// <summary>
        /// Gets or sets the foreground color of the Calendar control.
        /// </summary>
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        #endregion //ForeColor
        #region BorderColor
        /// <summary>
        /// Gets or sets the border color of the control.
        /// </summary>
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public override System.Drawing.Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }
        #endregion //BorderColor
        #region BorderWidth
        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        [NotifyParentProperty(true)]
        public override System.Web.UI.WebControls.Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }

        #endregion //BorderWidth
        #region BorderStyle
        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        [NotifyParentProperty(true)]
        public override System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }
        #endregion //BorderStyle
        #region CssClass
        /// <summary>
        /// Gets or sets the override CSS class.
        /// </summary>
        [NotifyParentProperty(true)]
        public override string CssClass {
            get {
                return base.CssClass;
            }
            set {
                base.CssClass = value;
            }
        }
        #endregion //CssClass
        #region CssClasses
        /// <summary>
        /// Gets the definition of the style for the some part of the control.
        /// </summary>
        /// <value>The css classes.</value>
        [LocalizedDescription("LD_WebMonthCalendar_P_CssClasses")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public CalendarCssClasses CssClasses
        {
            get
            {
                // Created on first access and bound to RunBot. ShouldSerializeCssClasses checks
                // the field, so reading the property alone does not make it serialize.
                if (null == this._cssClasses)
                    this._cssClasses = new CalendarCssClasses(RunBot);
                return this._cssClasses;
            }
        }
        //Reset and ShouldSerialize methods
        /// <summary>
        /// Returns value indicating whether any of the sub-properties is changed from its default value.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCssClasses()
        {
            // Sub-properties are only serialized after the object exists and differs from its
            // defaults.
            return this._cssClasses != null && !this._cssClasses.IsEmpty;
        }

        /// <summary>
        /// Resets the values of all sub-properties back to their default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCssClasses()
        {
            // Reset only runs when something differs, so the getter does not create an object just
            // to reset it.
            if (ShouldSerializeCssClasses())
                CssClasses.Reset();
        }
        #endregion //CssClasses
        #region Hotkeys
        /// <summary>
        /// Gets the hot keys.
        /// </summary>
        /// <value>The hot keys.</value>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WebMonthCalendar_P_HotKeys")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        public CalendarHotKeys HotKeys
        {
            get
            {
                // Created on first access and bound to RunBot, like the other lazily created
                // sub-objects.
                if (null == this._hotKeys)
                    this._hotKeys = new CalendarHotKeys(RunBot);
                return this._hotKeys;
            }
        }
        //Reset and ShouldSerialize methods
        /// <summary>
        /// Returns value indicating whether any of the sub-properties is changed from its default value.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeHotKeys()
        {
            return this._hotKeys != null && !this._hotKeys.IsEmpty;
        }

        /// <summary>
        /// Resets the values of all sub-properties back to their default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHotKeys()
        {
            if (ShouldSerializeHotKeys())
                HotKeys.Reset();
        }
        #endregion //HotKeys
        #region ListAnimation
        /// <summary>
        /// Gets the List animation.
        /// </summary>
        /// <value>The list animation.</value>
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WebMonthCalendar_P_ListAnimation")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SlideFadeAnimation ListAnimation
        {
            get
            {
                if (null == _listAnimation)
                    _listAnimation = new SlideFadeAnimation(RunBot, "ListAnimation");
                return _listAnimation;
            }
        }

        /// <summary>
        /// Returns value indicating whether any of the sub-properties is changed from its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeListAnimation()
        {
            return _listAnimation != null && !_listAnimation.IsEmpty;
        }

        /// <summary>
        /// Resets the values of all sub-properties back to their default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetListAnimation()
        {
            if (ShouldSerializeListAnimation())
                ListAnimation.Reset();
        }
        #endregion //ListAnimation
        #region ClientEvents
        /// <summary>
        /// Gets an object that allows for setting client events.
        /// </summary>
        [LocalizedDescription("LD_P_ClientEvents")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        public virtual CalendarClientEvents ClientEvents
        {
            get
            {
                return (CalendarClientEvents)GetClientEventsObject();
            }
        }

        /// <summary>
        /// Creates a client events object.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            // This passes the current tracking state, so events added after tracking starts are
            // saved in view state.
            return new CalendarClientEvents(this, this.IsTrackingViewState);
        }
        #endregion //ClientEvents
        #region NextMonthButton
        /// <summary>
        /// Gets the next month button associated with the control.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WebMonthCalendar_P_NextMonthButton")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TextImageButton NextMonthButton
        {
            get
            {
                if (null == this._next)
                    this._next = new TextImageButton(this.IsTrackingViewState);
                return _next;
            }
        }
        //Reset and ShouldSerialize methods
        /// <summary>
        /// Returns a value indicating whether the next shift month button should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeNextMonthButton()
        {
            return this._next != null && !this._next.IsEmpty;
        }

        /// <summary>
        /// Restores the next shift month button to the default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetNextMonthButton()
        {
            if (ShouldSerializeNextMonthButton())
                this.NextMonthButton.Reset();
        }
        #endregion //NextMonthButton
        #region PreviousMonthButton
        /// <summary>
        /// Gets the previous month button associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WebMonthCalendar_P_PreviousMonthButton")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public TextImageButton PreviousMonthButton
        {
            get
            {
                if (null == this._prev)
                    this._prev = new TextImageButton(this.IsTrackingViewState);
                return _prev;
            }
        }
        //Reset and ShouldSerialize methods
        /// <summary>
        /// Returns a value indicating whether the previous shift month button should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializePreviousMonthButton()
        {
            return this._prev != null && !this._prev.IsEmpty;
        }

        /// <summary>
        /// Restores the previous shift month button to the default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetPreviousMonthButton()
        {
            if (ShouldSerializePreviousMonthButton())
                this.PreviousMonthButton.Reset();
        }
        #endregion //PreviousMonthButton
        #endregion //AjaxControl Properties
        #region ControlProperties
        #region AutoPostBack
        /// <summary>
        /// Gets or sets a value that determines which changes will occasion an immediate round trip.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_AutoPostBackFlags")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        public CalendarAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if (null == _autoPostBackFlags)
                    _autoPostBackFlags = new CalendarAutoPostBackFlags(IsTrackingViewState);
                return _autoPostBackFlags;
            }
        }

        #region ResetAutoPostBackFlags
        /// <summary>
        /// Returns a value indicating whether the auto post back flags should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAutoPostBackFlags()
        {
            return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
        }
        /// <summary>
        /// Resets the auto post back flags to its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAutoPostBackFlags()
        {
            if (ShouldSerializeAutoPostBackFlags())
                AutoPostBackFlags.Reset();
        }
        #endregion
        #endregion //AutoPostBack
        #region CustomDays
        /// <summary>
        /// Gets the days that have been customized for the associated with the control. 
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WebMonthCalendar_P_CustomDays")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CalendarCustomDays CustomDays
        {
            get
            {
                if (null == _customDays)
                    _customDays = new CalendarCustomDays(RunBot);
                return _customDays;
            }
        }

        #region ResetDayRenderColection
        /// <summary>
        /// Gets a value indicating whether there are items in the day renders collection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCustomDays()
        {
            // This collection counts as changed when it has any items, not when it differs from
            // defaults.
            return _customDays != null && _customDays.Count > 0;
        }

        /// <summary>
        /// Resets the collection of days that have been customized for the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCustomDays()
        {
            if (ShouldSerializeCustomDays())
                CustomDays.Clear();
        }
        #endregion
        #endregion //DayColection
        #region SelectedDates
        /// <summary>
        /// Gets the dates selected for the associated with the control.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CalendarSelectedDates SelectedDates
        {
            get
            {
                if (null == _selectedDates)
                    _selectedDates = new CalendarSelectedDates();
                return _selectedDates;
            }
        }
        #endregion //SelectedDates
        #region WeekendDays
        /// <summary>
        /// Gets the weekend days of the associated with the control. 
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WebMonthCalendar_P_WeekendDays")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public CalendarWeekendDays WeekendDays
        {
            get
            {
                if (null == _weekendDays)
                    _weekendDays = new CalendarWeekendDays(RunBot);
                return _weekendDays;
            }
        }
        //Reset and ShouldSerialize methods
        /// <summary>
        /// Returns value indicating whether any of the sub-properties is changed from its default value.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeWeekendDays()
        {
            return _weekendDays != null && !_weekendDays.IsEmpty;
        }

        /// <summary>
        /// Resets the values of all sub-properties back to their default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWeekendDays()
        {
            if (ShouldSerializeWeekendDays())
                WeekendDays.Reset();
        }
        #endregion //WeekendDays
        #region Culture

        #region EffectiveCulture
        /// <summary>
        /// This is the effective culture: Culture if set, otherwise the current thread's culture.
        /// It is cached until Culture is assigned again.
        /// </summary>
        internal CultureInfo EffectiveCulture
        {
            get
            {
                if (_effectiveCulture != null)
                    return _effectiveCulture;

                CultureInfo ci = Culture;
                if (ci == null)
                {
                    // This falls back to CultureInfo.CurrentCulture when no thread object is
                    // available.
                    ci = Thread.CurrentThread == null
                        ? CultureInfo.CurrentCulture
                        : Thread.CurrentThread.CurrentCulture;
                }
                _effectiveCulture = ci;
                return _effectiveCulture;
            }
        } 
        #endregion //EffectiveCulture

        #region Culture
        /// <summary>
        /// Gets or sets the culture of the control.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_P_Culture")]
        [LocalizedCategory("LC_Appearance")]
        [Editor(typeof(UITypeEditor), typeof(CultureInfoConverter))]
        public CultureInfo Culture
        {
            get
            {
                if (_culture == null)
                {
                    object obj = this.ViewState[CultureID];
                    // Names of one character or less, including the empty string stored for "no
                    // culture", are treated as unset. An unknown name makes ArgumentException,
                    // which leaves the culture null instead of failing.
                    if (obj is string && ((string)obj).Length > 1)
                        try
                        {
                            _culture = new CultureInfo((string)obj);
                        }
                        catch (ArgumentException)
                        {
                        }
                }
                return _culture;
            }
            set
            {
                if (value != null)
                {
                    // Neutral cultures are refused because they cannot supply the formats that a
                    // specific culture does.
                    if (value.IsNeutralCulture)
                        throw new ArgumentException(SR.GetString("LS_WebTextEditor_NoNeutralCultureInfo"));
                    // In the designer, choosing the invariant culture means "no culture", so
                    // nothing is persisted.
                    if (this.DesignMode && value.EnglishName.StartsWith("Invariant"))
                        value = null;
                }
                _culture = value;
                // In the designer, clearing the culture removes the key so no markup is written.
                // At runtime an empty string is stored so that the explicit clear is kept.
                if (this.DesignMode && value == null)
                    this.ViewState.Remove(CultureID);
                else
                    this.ViewState[CultureID] = (value == null ? string.Empty : value.Name);
                // The cached effective culture is dropped so EffectiveCulture recomputes it from the new
                // value.
                _effectiveCulture = null;
            }
        }

        #region ResetCulture
        /// <summary>
        /// Gets a value indicating whether the Culture property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCulture()
        {
            object obj = this.ViewState[CultureID];
            // An empty string or a one-character name counts as unset, matching how the getter
            // reads the stored name.
            return obj is string && ((string)obj).Length > 1;
        }

        /// <summary>
        /// Resets the Culture property to the default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCulture()
        {
            Culture = null;
        }
        #endregion // ResetCulture

        #endregion //Culture
        #endregion
        #endregion //ControlProperties
        #endregion //Public Properties

        #region Methods
        #region Focus
        /// <summary>
        /// When overridden in a derived class, sets input focus to a control.
        /// </summary>
        public override void Focus()
        {
            // This only records the request. Focus is applied later, when the flag is used.
            setFocus = true;
        }
        #endregion //Focus
 
        #region Protected
        #region CreateRunBot
        /// <summary>
        /// Creates a <see cref="T:RunBot"/> object associated with the control.
        /// </summary>
        /// <returns/>
        protected override RunBot CreateRunBot()
        {
            return new CalendarRunBot(this);
        }
        #endregion //CreateRunBot

        #region CreateRenderer
        /// <summary>
        /// Creates a <see cref="RendererBase"/> object for editor.
        /// </summary>
        /// <returns/>
        protected override RendererBase CreateRenderer()
        {
            return new CalendarRenderer();
        }
        #endregion //CreateRenderer

        #region SaveAdditionalViewState
        /// <summary>
        /// Saves any additional view state information for the control.
        /// </summary>
        /// <returns/>
        protected override object SaveAdditionalViewState()
        {
            bool anyChange = false;
            // The slots are fixed: 0 is the next button, 1 is the previous button, 2 is the
            // postback flags. LoadAdditionalViewState reads the same indexes, so the order must
            // match.
            var states = new object[3];
            if (_next!=null)
            {
                if ((states[0] = ((IStateManager)_next).SaveViewState()) != null)
                    anyChange = true;
            }
            if(_prev!=null)
            {
                if ((states[1] = ((IStateManager)_prev).SaveViewState()) != null)
                    anyChange = true;
            }
            if(_autoPostBackFlags!=null)
            {
                if ((states[2] = ((IStateManager)_autoPostBackFlags).SaveViewState()) != null)
                    anyChange = true;
            }
            // Null is returned when none of the sub-objects changed, which keeps unchanged state
            // out of the page.
            return anyChange?states:null;
        }
        #endregion //SaveAdditionalViewState

        #region LoadAdditionalViewState
        /// <summary>
        /// Provides the ability for a control to load any additional state information that was saved.
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadAdditionalViewState(object savedState)
        {
            // see SaveAdditionalViewState()
            var states = savedState as object[];
            // Anything that is not an array of at least three entries is ignored. A slot that is
            // null leaves that sub-object at its defaults.
            if (states == null || states.Length < 3)
                return;

            // Loading goes through the property getters, which create the sub-objects when they do
            // not exist yet.
            if (states[0] != null)
                ((IStateManager)NextMonthButton).LoadViewState(states[0]);
            if (states[1] != null)
                ((IStateManager)PreviousMonthButton).LoadViewState(states[1]);

            if (states[2] != null)
                ((IStateManager)AutoPostBackFlags).LoadViewState(states[2]);
        }
        #endregion //LoadAdditionalViewState

        #region TrackViewState
        /// <summary>
        /// Tracks the view state changes on the properties target editor associated with this control.
        /// </summary>
        protected override void TrackViewState()
        {
            // Calling the getters here creates all three sub-objects, so later changes to them are
            // tracked even if they were never touched before.
            base.TrackViewState();
            ((IStateManager)NextMonthButton).TrackViewState();
            ((IStateManager)PreviousMonthButton).TrackViewState();
            ((IStateManager)AutoPostBackFlags).TrackViewState();
        }
        #endregion //TrackViewState

        #region LoadViewState
        /// <summary>
        /// Loads viewstate.
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            // The base must load first, because the custom days are rebuilt from the string it
            // restores under CustomDaysID.
            base.LoadViewState(savedState);
            this.CustomDays.SetValue(this.RunBot.GetValue(CustomDaysID, string.Empty));
        }
        #endregion // LoadViewState
        #endregion //Protected

        #region Events
        #region SelectedDateChanged
        /// <summary>
        /// Occured when selected value is changed.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_E_SelectedDateChanged")]
        public event CalendarSelectedDateChangedEventHandler SelectedDateChanged
        {
            add
            {
                this.Events.AddHandler(WebMonthCalendar.ServerEvent_SelectedDateChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebMonthCalendar.ServerEvent_SelectedDateChanged, value);
            }
        }
        #endregion // SelectedDateChanged

        #region VisibleMonthChanged
        /// <summary>
        /// Occured when the displayed month changed.
        /// </summary>
        [LocalizedDescription("LD_WebMonthCalendar_E_VisibleMonthChanged")]
        public event CalendarVisibleMonthChangedEventHandler VisibleMonthChanged
        {
            add
            {
                this.Events.AddHandler(WebMonthCalendar.ServerEvent_VisibleMonthChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(WebMonthCalendar.ServerEvent_VisibleMonthChanged, value);
            }
        }
        #endregion //VisibleMonthChanged

        #region Event Trigger
        /// <summary>
        /// Raises the <see cref="E:SelectedDateChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:CalendarSelectedDateChangedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnSelectedDateChanged(CalendarSelectedDateChangedEventArgs e)
        {
            CalendarSelectedDateChangedEventHandler eh = this.Events[ServerEvent_SelectedDateChanged] as CalendarSelectedDateChangedEventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:VisibleMonthChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:CalendarVisibleMonthChangedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnVisibleMonthChanged(CalendarVisibleMonthChangedEventArgs e)
        {
            CalendarVisibleMonthChangedEventHandler eh = this.Events[ServerEvent_VisibleMonthChanged] as CalendarVisibleMonthChangedEventHandler;
            if (eh != null)
                eh(this, e);
        }
        #endregion //Event Trigger

        #endregion //Events
        #region OnInit
        /// <summary>
        /// Overrided. Overrides the OnInit method.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Control state is only registered at runtime. Without this, LoadControlState and
            // SaveControlState are never called.
            if (this.Page != null && !this.DesignMode)
                this.Page.RegisterRequiresControlState(this);
        } 
        #endregion // OnInit

        #region LoadControlState
        /// <summary>
        /// Loads the control state.
        /// </summary>
        /// <param name="savedState">State of the save.</param>
        protected override void LoadControlState(object savedState)
        {
            var states = savedState as object[];
            // Saved state of another shape is ignored, leaving both fields unchanged.
            if (states == null || states.Length!=2)
                return;

            // Only DateTime entries are taken. A null single-date slot keeps the previous value.
            if (states[0] is DateTime)
                _selectedDate = (DateTime)states[0];

            if (states[1] is DateTime)
                _visibleMonth = (DateTime)states[1];
        } 
        #endregion // LoadControlState

        #region SaveControlState
        /// <summary>
        /// Saves the control state.
        /// </summary>
        protected override object SaveControlState()
        {
            // A single date is saved only when fewer than two dates are selected. With two or
            // more, null is saved and the date list has to be restored by other means.
            object single = null;
            if (SelectedDates.Count<2)
                single = SelectedDate;
            // The array always has exactly two entries in this order. LoadControlState rejects any
            // other length.
            return new object[]{ single, VisibleMonth };
        } 
        #endregion // SaveControlState

		#region Internal
        #region IsDefault
        internal bool IsDefault
        {
            get
            {
                // "Default" means not yet tracking view state, or running in the designer. In that
                // state getters avoid runtime fallbacks such as today's date.
                return !this.IsTrackingViewState || this.DesignMode;
            }
        }
        #endregion //IsDefault
        #region IsParentsEnabled
		internal bool EnabledParents
		{
			get
			{
				// This walks every ancestor. One disabled WebControl anywhere above makes the
				// result false, while non-WebControl parents are skipped.
				for (Control control = Parent; control != null; control = control.Parent)
				{
					WebControl webControl = control as WebControl;
					if (webControl != null && !webControl.Enabled)
						return false;
				}
				return true;
			}
		} 
        #endregion //IsParentsEnabled

		/// <summary>
		/// Time of day is ignored. For example, 2020-3-5 23:00 and 2020-3-5 01:00 are the same day.
		/// </summary>
		internal static bool EqualDay(DateTime d1, DateTime d2)
		{
			return d1.Day == d2.Day && WebMonthCalendar.EqualMonth(d1, d2);
		}

		internal static bool EqualMonth(DateTime d1, DateTime d2)
		{
			return d1.Month == d2.Month && d1.Year == d2.Year;
		}

		/// <summary>
		/// This compares year, then month, then day, and ignores time. For example, 2020-3-5 23:00
		/// and 2020-3-5 01:00 give 0, while 2020-2-29 and 2020-3-1 give -1.
		/// </summary>
		internal static int CompareDay(DateTime d1, DateTime d2)
		{
			if (d1.Year > d2.Year)
				return 1;

            if (d1.Year < d2.Year)
				return -1;

			if (d1.Month > d2.Month)
				return 1;

			if (d1.Month < d2.Month)
				return -1;

			if (d1.Day > d2.Day)
				return 1;

            if (d1.Day < d2.Day)
				return -1;

			return 0;
		}
		internal bool monthFirst = true;
		#endregion //Internal
		#endregion //Methods
	}
}
