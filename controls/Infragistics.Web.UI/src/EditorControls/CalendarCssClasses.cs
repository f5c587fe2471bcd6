/*
 * Stores twenty-four CSS class names for parts of the month calendar in an owning EF.RunBot, under
 * short string keys CS0 to CS23. The parts are the header, footer, navigation buttons, day cells
 * and the month/year dropdown. Each public property passes its key to the internal GetValue and
 * SetValue helpers. While there is no owner, the getters return an empty string and the setters do
 * nothing. SetValue refuses any value containing a comma, a double quote or a single quote by
 * throwing NotSupportedException. Reset and IsEmpty walk the keys by building "CS" + n for n from
 * 0 to 23, and ToString builds on IsEmpty, so all three depend on the keys staying contiguous.
 */
using System;
using System.Web;
using EF = Infragistics.Web.UI.Framework;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using Infragistics.Web.UI.Framework.Providers;
using Infragistics.Web.UI.Framework.Resolution;
using System.Web.UI.HtmlControls;
using System.Web.UI.MobileControls;
using Infragistics.Web.UI.Framework.Util;
using System.Web.UI.WebControls;


namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
    /// Defines the CSS classes which will be set to the WebMonthCalendar header, footer, day cells, etc.
	/// </summary>
	public class CalendarCssClasses
	{
		#region Private IDs
        /// <summary>
        /// Keys are numbered CS0 through CS23 with no gaps, because Reset and IsEmpty rebuild them
        /// from a counter instead of listing these constants.
        /// </summary>
        private const string HeaderCssClassID = "CS0";
        private const string FooterCssClassID = "CS1";
        private const string HoverFooterCssClassID = "CS2";
        private const string PressedFooterCssClassID = "CS3";
        private const string DayOfTheWeekCssClassID = "CS4";
        private const string NextPrevButtonCssClassID = "CS5";
        private const string HoverNextPrevButtonCssClassID = "CS6";
        private const string PressedNextPrevButtonCssClassID = "CS7";
        private const string MonthYearCssClassID = "CS8";
        private const string HoverMonthYearCssClassID = "CS9";
        private const string PressedMonthYearCssClassID = "CS10";
        private const string WeekNumberCssClassID = "CS11";
        private const string DayCssClassID = "CS12";
        private const string WeekendDayCssClassID = "CS13";
        private const string OtherMonthDayCssClassID = "CS14";
        private const string TodayDayCssClassID = "CS15";
        private const string HoverDayCssClassID = "CS16";
        private const string SelectedDayCssClassID = "CS17";
        private const string FocusDayCssClassID = "CS18";
        private const string DisabledDayCssClassID = "CS19";
        private const string DropDownListCssClassID = "CS20";
        private const string ListItemCssClassID = "CS21";
        private const string HoverListItemCssClassID = "CS22";
        /// <summary>
        /// CS23 is the highest key. Adding a class means taking CS24 and raising NumberOfProps to
        /// 25 so the loops reach it.
        /// </summary>
        private const string SelectedListItemCssClassID = "CS23";
        #endregion

        /// <summary>
        /// Loop bound for Reset and IsEmpty: with 24, n runs from 0 to 23 and covers every key
        /// above.
        /// </summary>
        private const int NumberOfProps = 24;

        /// <summary>
        /// All values live in this owner rather than in this object. It is only assigned in the
        /// constructor and may be null, which GetValue, SetValue, Reset and IsEmpty each check.
        /// </summary>
        private EF.RunBot _owner;


		#region Constructors
		/// <summary>
		/// Internal, so only code in this assembly creates the wrapper and supplies the owner that
		/// backs its values.
		/// </summary>
		internal CalendarCssClasses(EF.RunBot owner)
		{
			_owner = owner;
		}
		#endregion // Constructors

		#region Public Properties

		#region HeaderCssClass
		/// <summary>
		/// Gets/Sets the headerCssClass (#CS0).
		/// </summary>
		[LocalizedDescription("LD_CalendarCssClasses_HeaderCssClass")]	
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string HeaderCssClass
		{
			get
			{
                // Reads key CS0. Like every getter here, it yields an empty string when there is
                // no owner.
                return this.GetValue( CalendarCssClasses.HeaderCssClassID );
			}
			set
			{
                // Goes through SetValue, so a value such as "hdr,main" throws
                // NotSupportedException, while "hdr main" is stored under CS0.
                this.SetValue( CalendarCssClasses.HeaderCssClassID, value );
			}
		}
		#endregion //HeaderCssClass

		#region FooterCssClass
		/// <summary>
		/// Gets/Sets the footerCssClass (#CS1).
		/// </summary>
		[LocalizedDescription("LD_CalendarCssClasses_FooterCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string FooterCssClass
		{
			get
			{
                return this.GetValue( CalendarCssClasses.FooterCssClassID );
			}
			set
			{
                this.SetValue( CalendarCssClasses.FooterCssClassID, value );
			}
		}
		#endregion //FooterCssClass

        #region HoverFooterCssClass
        /// <summary>
        /// Gets/Sets the hoverFooterCssClass (#CS2).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_HoverFooterCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverFooterCssClass
        {
            get
            {
                // The hover and pressed variants (CS2, CS3) are separate keys from the plain
                // footer class CS1. Reset and IsEmpty therefore clear or test each state on its
                // own.
                return this.GetValue( CalendarCssClasses.HoverFooterCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.HoverFooterCssClassID, value );
            }
        }
        #endregion //HoverFooterCssClass

        #region PressedFooterCssClass
        /// <summary>
        /// Gets/Sets the pressedFooterCssClass (#CS3).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_PressedFooterCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string PressedFooterCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.PressedFooterCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.PressedFooterCssClassID, value );
            }
        }
        #endregion //PressedFooterCssClass

        #region DayOfTheWeekCssClass
        /// <summary>
        /// Gets/Sets the dayOfTheWeekCssClass (#CS4).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_DayOfTheWeekCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DayOfTheWeekCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.DayOfTheWeekCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.DayOfTheWeekCssClassID, value );
            }
        }
        #endregion //DayOfTheWeekCssClass

        #region DayCssClass
        /// <summary>
        /// Gets/Sets the dayCssClass (#CS12).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_DayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DayCssClass
        {
            get
            {
                // DayCssClass uses CS12 even though it is declared right after the CS4 property.
                // The key, not the declaration order, decides which slot it shares with Reset and
                // IsEmpty.
                return this.GetValue( CalendarCssClasses.DayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.DayCssClassID, value );
            }
        }
        #endregion //DayCssClass

        #region HoverDayCssClass
        /// <summary>
        /// Gets/Sets the hoverDayCssClass (#CS16).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_HoverDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverDayCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.HoverDayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.HoverDayCssClassID, value );
            }
        }
        #endregion //HoverDayCssClass

        #region WeekendDayCssClass
        /// <summary>
        /// Gets/Sets the weekendDayCssClass (#CS13).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_WeekendDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string WeekendDayCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.WeekendDayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.WeekendDayCssClassID, value );
            }
        }
        #endregion //WeekendDayCssClass

        #region OtherMonthDayCssClass
        /// <summary>
        /// Gets/Sets the otherMonthDayCssClass (#CS14).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_OtherMonthDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string OtherMonthDayCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.OtherMonthDayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.OtherMonthDayCssClassID, value );
            }
        }
        #endregion //OtherMonthDayCssClass

        #region TodayDayCssClass
        /// <summary>
        /// Gets/Sets the todayDayCssClass (#CS15).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_TodayDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string TodayDayCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.TodayDayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.TodayDayCssClassID, value );
            }
        }
        #endregion //TodayDayCssClass

        #region SelectedDayCssClass
        /// <summary>
        /// Gets/Sets the selectedDayCssClass (#CS17).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_SelectedDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SelectedDayCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.SelectedDayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.SelectedDayCssClassID, value );
            }
        }
        #endregion //SelectedDayCssClass

        #region FocusDayCssClass
        /// <summary>
        /// Gets/Sets the focusDayCssClass (#CS18).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_FocusDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string FocusDayCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.FocusDayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.FocusDayCssClassID, value );
            }
        }
        #endregion //FocusDayCssClass

        #region DisabledDayCssClass
        /// <summary>
        /// Gets/Sets the disabledDayCssClass (#CS19).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_DisabledDayCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DisabledDayCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.DisabledDayCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.DisabledDayCssClassID, value );
            }
        }
        #endregion //DisabledDayCssClass

        #region WeekNumberCssClass
        /// <summary>
        /// Gets/Sets the weekNumberCssClass (#CS11).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_WeekNumberCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string WeekNumberCssClass
        {
            get
            {
                // WeekNumberCssClass reads CS11, which sits between the month/year keys CS8 to
                // CS10 and the day keys CS12 to CS19.
                return this.GetValue( CalendarCssClasses.WeekNumberCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.WeekNumberCssClassID, value );
            }
        }
        #endregion //WeekNumberCssClass

        #region NextPrevButtonCssClass
        /// <summary>
        /// Gets/Sets the nextPrevButtonCssClass(#CS5).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_NextPrevButtonCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string NextPrevButtonCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.NextPrevButtonCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.NextPrevButtonCssClassID, value );
            }
        }
        #endregion //NextPrevButtonCssClass

        #region HoverNextPrevButtonCssClass
        /// <summary>
        /// Gets/Sets the hoverNextPrevButtonCssClass(#CS6).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_HoverNextPrevButtonCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverNextPrevButtonCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.HoverNextPrevButtonCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.HoverNextPrevButtonCssClassID, value );
            }
        }
        #endregion //HoverNextPrevButtonCssClass

        #region PressedNextPrevButtonCssClass
        /// <summary>
        /// Gets/Sets the pressedNextPrevButtonCssClass(#CS7).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_PressedNextPrevButtonCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string PressedNextPrevButtonCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.PressedNextPrevButtonCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.PressedNextPrevButtonCssClassID, value );
            }
        }
        #endregion //PressedNextPrevButtonCssClass

        #region MonthYearCssClass
        /// <summary>
        /// Gets/Sets the monthYearCssClass (#CS8).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_MonthYearCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MonthYearCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.MonthYearCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.MonthYearCssClassID, value );
            }
        }
        #endregion //MonthYearCssClass

        #region HoverMonthYearCssClass
        /// <summary>
        /// Gets/Sets the hoverMonthYearCssClass (#CS9).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_HoverMonthYearCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverMonthYearCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.HoverMonthYearCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.HoverMonthYearCssClassID, value );
            }
        }
        #endregion //HoverMonthYearCssClass

        #region PressedMonthYearCssClass
        /// <summary>
        /// Gets/Sets the pressedMonthYearCssClass (#CS10).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_PressedMonthYearCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string PressedMonthYearCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.PressedMonthYearCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.PressedMonthYearCssClassID, value );
            }
        }
        #endregion //PressedMonthYearCssClass

        #region DropDownListCssClass
        /// <summary>
        /// Gets/Sets the dropDownListCssClass (#CS20).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_DropDownListCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DropDownListCssClass
        {
            get
            {
                // The last four keys, CS20 to CS23, hold the classes for the month/year dropdown
                // list and its plain, hovered and selected items.
                return this.GetValue( CalendarCssClasses.DropDownListCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.DropDownListCssClassID, value );
            }
        }
        #endregion //DropDownListCssClass

        #region ListItemCssClass
        /// <summary>
        /// Gets/Sets the listItemCssClass (#CS21).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_ListItemCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ListItemCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.ListItemCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.ListItemCssClassID, value );
            }
        }
        #endregion //ListItemCssClass

        #region HoverListItemCssClass
        /// <summary>
        /// Gets/Sets the hoverListItemCssClass (#CS22).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_HoverListItemCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string HoverListItemCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.HoverListItemCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.HoverListItemCssClassID, value );
            }
        }
        #endregion //HoverListItemCssClass

        #region SelectedListItemCssClass
        /// <summary>
        /// Gets/Sets the selectedListItemCssClass (#CS23).
        /// </summary>
        [LocalizedDescription("LD_CalendarCssClasses_SelectedListItemCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string SelectedListItemCssClass
        {
            get
            {
                return this.GetValue( CalendarCssClasses.SelectedListItemCssClassID );
            }
            set
            {
                this.SetValue( CalendarCssClasses.SelectedListItemCssClassID, value );
            }
        }
        #endregion //SelectedListItemCssClass

        #endregion

        /// <summary>
        /// Looks the key up in the owner with String.Empty as the fallback and casts the result
        /// with as string, so a stored value that is not a string comes back as null. Without an
        /// owner it returns String.Empty directly.
        /// </summary>
        internal string GetValue(string id)
        {
            if( _owner != null )
            {
                return _owner.GetValue(id, String.Empty) as string;
            }

            return String.Empty;
        }

        internal void SetValue(string id, string val)
        {
            // Without an owner a write is dropped silently, so a value set before an owner exists
            // is lost rather than raising an error.
            if (null == _owner)
            {
                return;
            }

            // A null value skips the character checks and goes straight to the owner. A non-null
            // value is rejected if it contains a comma, a double quote or a single quote; for
            // example, "a'b" throws while "a b" passes.
            if (null != val && (val.IndexOf(",") >= 0 || val.IndexOf("\"") >= 0 || val.IndexOf("'") >= 0))
            {
                // The exception text is read from the string resources by key, so it is not built
                // from the offending value.
                string message = SR.GetString("LS_CalendarCssClasses_CssValueException");
                throw new NotSupportedException(message);
            }

            // Only a value that passed the checks reaches the owner, under the same key the
            // matching getter reads.
            _owner.SetValue(id, val);
        }

        /// <summary>
        /// Clears all the values.
        /// </summary>
        public void Reset()
        {
            // With no owner there is nothing to clear, so Reset returns at once.
            if (null == _owner)
            {
                return;
            }

            // Visits CS0 to CS23 and writes String.Empty only where a value is present, so Reset
            // never writes keys that are already empty. The empty string passes SetValue's
            // character checks. For example, if only CS5 and CS17 hold values, exactly two
            // SetValue calls happen.
            for (int n = 0; n < NumberOfProps; n++)
            {
                if (this.GetValue("CS" + n).Length > 0)
                {
                    this.SetValue("CS" + n, String.Empty);
                }
            }
        }

		/// <summary>
		/// Gets if this style has a value.
		/// </summary>
        /// <exclude />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// No owner means no stored values, so the wrapper counts as empty.
				if (null == _owner)
				{
					return true;
				}

			    // Stops at the first non-empty key, and returns true only if all 24 are empty. A
			    // single class such as CS20 makes the whole object non-empty.
			    for (int n = 0; n < NumberOfProps; n++)
			    {
			        if (this.GetValue("CS" + n).Length > 0)
			        {
			            return false;
			        }
			    }

			    return true;
			}
		}

		/// <summary>
		/// Returns the value that this serializes to.
		/// </summary>
        /// <exclude />
		public override String ToString()
		{
			// Returns an empty string when no class is set and otherwise the resource text for
			// LD_HasData. The result shows only whether any data exists, not the class names
			// themselves.
			if( this.IsEmpty )
			{
                return string.Empty;
			}
			else
			{
                return SR.GetString( "LD_HasData" );
			}
		}

    }
}
