using System;
using System.Collections;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;

 namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// <see cref="IAdvanceAxis"/>
	/// </summary>
	public interface IAdvanceAxis 
        : IOperate
		, System.Collections.IComparer
		, IScrollScaleWindow
		, IMapWindow
		, IMapLog
        ,IRangeType
	{
        /// <summary>
        /// <see cref="NumericAxisType"/>
        /// </summary>
		NumericAxisType RulerType
		{
			// Selects the numeric scale kind of the axis, such as linear or logarithmic.
			get;
			set;
		}

        /// <summary>
        /// <see cref="IAdvanceAxis.Zero"/>
        /// </summary>
		object Zero
		{
			// Axis values are typed as object so one contract serves numeric, date and other value
			// kinds; Zero is the neutral value for that kind.
			get;
		}
	}


	/// <summary>
    /// <see cref="IOperate"/>
	/// </summary>
	public interface IOperate : System.Collections.IComparer
	{
        /// <summary>
        /// <see cref="IOperate.Add(Object, Object)"/>
        /// </summary>
		object Add(object addendum, object addendee);

        /// <summary>
		/// <see cref="IOperate.Subtract(Object, Object)"/>
		/// </summary>
		object Subtract(object subtractum, object subtractee);

        /// <summary>
		/// <see cref="IOperate.Divide(Object, Object)"/>
		/// </summary>
		object Divide(object dividend, object divisor);

        /// <summary>
		/// <see cref="IOperate.Multiply(Object, Object)"/>
		/// </summary>
		object Multiply(object multiplicand, object multiplier);

        /// <summary>
		/// <see cref="IOperate.NumericOf(Object)"/>
		/// </summary>
		double NumericOf(object d_i);

        /// <summary>
		/// <see cref="IOperate.InverseNumericOf(Double)"/>
		/// </summary>
		object InverseNumericOf(double d_i);

        /// <summary>
		/// <see cref="IOperate.Max(Object, Object)"/>
		/// </summary>
		object Max(object left, object right);

        /// <summary>
		/// <see cref="IOperate.Min(Object, Object)"/>
		/// </summary>
		object Min(object left, object right);

        /// <summary>
        /// <see cref="IOperate.NullValue(Object)"/>
        /// </summary>
		object NullValue(object input);
	}

	/// <summary>
	/// <see cref="IMapLog"/>
	/// </summary>
	public interface IMapLog
	{
	
        /// <summary>
		/// <see cref="IMapLog.LogBase"/>
		/// </summary>
		double LogBase
		{
			// Logarithm base used when the axis maps values through exponents.
			get;
			set;
		}

        /// <summary>
		/// <see cref="IMapLog.Exponent_min"/>
		/// </summary>
		double  Exponent_min
		{
			get;
		}

        /// <summary>
		/// <see cref="IMapLog.Exponent_max"/>
		/// </summary>
		double  Exponent_max
		{
			get;
		}
		
        /// <summary>
		/// <see cref="IMapLog.Exponent_Range"/>
		/// </summary>
        double Exponent_Range 
		{
			// Exponent_Range spans Exponent_min to Exponent_max; the window values are the same
			// span limited to the scrolled and scaled view.
			get;
		}
		
        /// <summary>
		/// <see cref="IMapLog.ExponentWindowMin"/>
		/// </summary>
		double ExponentWindowMin
		{
			get;
		}
	
        /// <summary>
		/// <see cref="IMapLog.ExponentWindowMax"/>
		/// </summary>
		double ExponentWindowMax
		{
			get;
		}
	
        /// <summary>
		/// <see cref="IMapLog.ExponentWindowRange"/>
		/// </summary>
		double ExponentWindowRange
		{
			get;
		}

        /// <summary>
        /// Value used in place of zero, which has no logarithm.
        /// </summary>
        double LogZero
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses how zero or negative values are treated on a logarithmic axis.
        /// </summary>
        LogNegativeHandling LogNegativeHandling
        {
            get;
            set;
        }
	}

	/// <summary>
	/// <see cref="IMapWindow"/>
	/// </summary>
	public interface IMapWindow
	{
        /// <summary>
        /// <see cref="IMapWindow.Map(Object)"/>
        /// </summary>
		double Map(object d_i);

        /// <summary>
        /// <see cref="IMapWindow.MapInverse(Double)"/>
        /// </summary>
		object MapInverse(double m_i);

        /// <summary>
        /// <see cref="IMapWindow.ItemVisible(Object)"/>
        /// </summary>
		bool ItemVisible(object d_i);

        /// <summary>
        /// <see cref="IMapWindow.MapMinimum"/>
        /// </summary>
		double MapMinimum
		{
			// MapMinimum and MapMaximum are the output coordinates that the window minimum and
			// maximum map to; MapRange is their span.
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="IMapWindow.MapMaximum"/>
        /// </summary>
		double MapMaximum
		{
			get;
			set;
		}

        /// <summary>
		/// <see cref="IMapWindow.MapRange"/>
		/// </summary>
		double MapRange
		{
			get;
		}
	}

	/// <summary>
    /// <see cref="IRuler"/>
    /// </summary>
    public interface IRuler : 
        IAdvanceAxis
        ,IOperate 
        ,IComparer
	    ,IScrollScaleWindow
	    ,IMapWindow
	    ,IMapLog
	    ,IRangeType
        ,ITickmark
	{
        /// <summary>
        /// <see cref="RulerGenre"/>
        /// </summary>
        RulerGenre Genre
        {
            // Reports which kind of ruler this is, in addition to the value Type it handles.
            get;
        }

        /// <summary>
	    /// <see cref="IRuler.Type"/>
	    /// </summary>
	    Type Type
	    {
		    get;
	    }
	}

	/// <summary>
    /// <see cref="IScrollScaleWindow"/>
    /// </summary>
    public interface IScrollScaleWindow 
	{
	    /// <summary>
        /// <see cref="IScrollScaleWindow.Scroll"/>
        /// </summary>
		double Scroll
		{
			// Scroll and Scale define the visible window inside the full Minimum to Maximum range.
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="IScrollScaleWindow.Scale"/>
        /// </summary>
		double Scale
		{
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="IScrollScaleWindow.Minimum"/>
        /// </summary>
		object Minimum
		{
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="IScrollScaleWindow.Maximum"/>
        /// </summary>
		object Maximum
		{
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="IScrollScaleWindow.TotalRange"/>
        /// </summary>
		object TotalRange
		{
			get;
		}
	
        /// <summary>
        /// <see cref="IScrollScaleWindow.WindowMinimum"/>
        /// </summary>
		object WindowMinimum
		{
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="IScrollScaleWindow.WindowMaximum"/>
        /// </summary>
		object WindowMaximum
		{
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="IScrollScaleWindow.WindowRange"/>
        /// </summary>
		object WindowRange
		{
			get;
		}
	}



    /// <summary>
    /// <see cref="TickType"/>
    /// </summary>
    public enum TickType
    {
        /// <summary>
        /// Specifies the major ticks.
        /// </summary>
        Major = 0
        ,
        /// <summary>
        /// Specifies the minor ticks.
        /// </summary>
        Minor = 1
    }

    /// <summary>
    /// <see cref="ITickmark"/>
    /// </summary>
    public interface ITickmark
	{
        /// <summary>
        /// <see cref="ITickmark.TickAlign"/>
        /// </summary>
		object TickAlign
		{
			// Value that ticks are aligned to; TickAlignResolved is the one actually in use.
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="ITickmark.TickAlignResolved"/>
        /// </summary>
		object TickAlignResolved
		{
			get;
		}

        /// <summary>
        /// <see cref="ITickmark.EnableTickAlign"/>
        /// </summary>
        bool EnableTickAlign
        {
            get;
            set;
        }
		
        /// <summary>
        /// <see cref="ITickmark.TickStyle"/>
        /// </summary>
		AxisTickStyle TickStyle
		{
			get;
			set;
		}

        /// <summary>
        /// <see cref="ITickmark.TickInterval"/>
        /// </summary>
		object TickInterval
		{
			// Requested spacing between major ticks; TickIntervalResolved is the spacing actually
			// used.
			get;
			set;
		}
	
        /// <summary>
        /// <see cref="ITickmark.TickIntervalResolved"/>
        /// </summary>
		object TickIntervalResolved
		{
			get;
		}

        /// <summary>
        /// <see cref="ITickmark.LogTickIntervalResolved"/>
        /// </summary>
		double LogTickIntervalResolved
		{
			get;
		}
	
		/// <summary>
        /// <see cref="ITickmark.TickPercentage"/>
        /// </summary>
		double TickPercentage
		{
			get;
			set;
		}

        /// <summary>
        /// <see cref="ITickmark.MajorTicks"/>
        /// </summary>
        TickmarkIEnumerable MajorTicks
        {
            get;
        }

        /// <summary>
        /// <see cref="ITickmark.MinorTicks"/>
        /// </summary>
        TickmarkIEnumerable MinorTicks
        {
            get;
        }
	} 

    /// <summary>
    /// <see cref="IRangeType"/>
    /// </summary>
    public interface IRangeType
	{
        /// <summary>
        /// <see cref="IRangeType.RangeType"/>
        /// </summary>
		AxisRangeType RangeType
		{
			// Chooses whether the axis range is automatic or taken from RangeMin and RangeMax.
			get;
			set;
		}

        /// <summary>
        /// <see cref="IRangeType.RangeMin"/>
        /// </summary>
		object RangeMin
		{
			get;
			set;
		}

        /// <summary>
        /// <see cref="IRangeType.RangeMax"/>
        /// </summary>
		object RangeMax
		{
			get;
			set;
		}

        /// <summary>
        /// <see cref="IRangeType.RangeRange"/>
        /// </summary>
		object RangeRange
		{
			get;
		}
	}
}
