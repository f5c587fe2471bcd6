// The filter conditions of the Filtering behavior: a rule node per column type (text, number, date, boolean)
// with its rule and value, written out as a filter expression for a DataView (RowFilter), a LINQ data source
// and an Entity SQL data source.
using System;
using System.ComponentModel;
using System.Globalization;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// All is the first member of every rule enum, so it is each enum's default, and every
	/// GetFilterRuleString returns an empty string for it.
	/// </summary>
	public enum TextFilterRules { All, Equals, DoesNotEqual, BeginsWith, EndsWith, Contains, DoesNotContain, IsNull, IsNotNull }
	public enum NumericFilterRules { All, Equals, DoesNotEqual, GreaterThan, GreaterThanOrEqualTo, LessThan, LessThanOrEqualTo, IsNull, IsNotNull }
	public enum DateTimeFilterRules { All, Equals, DoesNotEqual, Before, After, Today, Yesterday, Tomorrow, ThisYear, LastYear, NextYear, IsNull, IsNotNull }
	public enum BooleanFilterRules { All, True, False, IsNull, IsNotNull }

	/// <summary>A filter condition on one column.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class FilteringNode : ObjectBase
	{
		protected FilteringNode() : base(false) { }

		/// <summary>The condition as a DataView RowFilter expression; empty when it lets every row through.</summary>
		public abstract string GetFilterRuleString(string columnKey);

		/// <summary>The condition as a LINQ data source expression.</summary>
		public virtual string GetFilterRuleStringLQ(string columnKey, bool caseSensitive)
		{
			// This default ignores caseSensitive and returns the RowFilter form unchanged.
			return this.GetFilterRuleString(columnKey);
		}

		/// <summary>The condition as an Entity SQL expression over "it".</summary>
		public virtual string GetFilterRuleStringEntity(string columnKey)
		{
			// Wraps the key as it.[key]; Column then sees the "it." prefix and leaves it alone, so
			// a rule comes out as, for example, it.[Price] > 5.
			string rule = this.GetFilterRuleString("it.[" + columnKey + "]");
			// Collapses any doubled opening bracket after "it." in the result to a single one.
			return rule.Replace("it.[[", "it.[");
		}

		protected static string Column(string columnKey)
		{
			// Keys starting with "it." pass through; others are bracketed with every ] escaped, so
			// Order]x becomes [Order\]x].
			return columnKey.StartsWith("it.", StringComparison.Ordinal) ? columnKey : "[" + columnKey.Replace("]", "\\]") + "]";
		}

		protected static string Quote(string value)
		{
			// Single quotes are doubled and null counts as empty, so it's becomes 'it''s' and null
			// becomes ''.
			return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
		}
	}

	public class RuleTextNode : FilteringNode
	{
		public RuleTextNode() { }

		public RuleTextNode(TextFilterRules rule, string value)
		{
			this.Rule = rule;
			this.Value = value;
		}

		[DefaultValue(TextFilterRules.All)]
		public TextFilterRules Rule
		{
			// Stored through GetValue and SetValue under the key Rule; All is returned when
			// nothing is stored.
			get { return this.GetValue<TextFilterRules>("Rule", TextFilterRules.All); }
			set { this.SetValue("Rule", value); }
		}

		[DefaultValue("")]
		public string Value
		{
			get { return this.GetValue<string>("Value", string.Empty); }
			set { this.SetValue("Value", value); }
		}

		public override string GetFilterRuleString(string columnKey)
		{
			string c = Column(columnKey);
			string v = this.Value;
			// Escapes the value for LIKE patterns. [ is escaped first so the brackets added around
			// * and % are not escaped again: 5% off* becomes 5[%] off[*].
			string like = (v ?? string.Empty).Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]").Replace("'", "''");
			switch (this.Rule)
			{
				// Equals and DoesNotEqual quote the raw value, so * and % in it are not treated as
				// LIKE wildcards here.
				case TextFilterRules.Equals: return c + " = " + Quote(v);
				case TextFilterRules.DoesNotEqual: return c + " <> " + Quote(v);
				case TextFilterRules.BeginsWith: return c + " LIKE '" + like + "*'";
				case TextFilterRules.EndsWith: return c + " LIKE '*" + like + "'";
				case TextFilterRules.Contains: return c + " LIKE '*" + like + "*'";
				case TextFilterRules.DoesNotContain: return c + " NOT LIKE '*" + like + "*'";
				// IsNull and IsNotNull ignore Value.
				case TextFilterRules.IsNull: return c + " IS NULL";
				case TextFilterRules.IsNotNull: return c + " IS NOT NULL";
				default: return string.Empty;
			}
		}
	}

	public class RuleNumberNode : FilteringNode
	{
		public RuleNumberNode() { }

		[DefaultValue(NumericFilterRules.All)]
		public NumericFilterRules Rule
		{
			get { return this.GetValue<NumericFilterRules>("Rule", NumericFilterRules.All); }
			set { this.SetValue("Rule", value); }
		}

		/// <summary>The value compared with; NaN when none is set.</summary>
		public double Value
		{
			get { return this.GetValue<double>("Value", double.NaN); }
			set { this.SetValue("Value", value); }
		}

		public override string GetFilterRuleString(string columnKey)
		{
			string c = Column(columnKey);
			// The invariant culture keeps a decimal point, so 2.5 prints as 2.5 even where the
			// current culture uses a comma.
			string v = this.Value.ToString(CultureInfo.InvariantCulture);
			// An unset value (NaN) yields no condition, except for IsNull and IsNotNull, which do
			// not use the value.
			if (double.IsNaN(this.Value) && this.Rule != NumericFilterRules.IsNull && this.Rule != NumericFilterRules.IsNotNull)
			{
				return string.Empty;
			}
			switch (this.Rule)
			{
				case NumericFilterRules.Equals: return c + " = " + v;
				case NumericFilterRules.DoesNotEqual: return c + " <> " + v;
				case NumericFilterRules.GreaterThan: return c + " > " + v;
				case NumericFilterRules.GreaterThanOrEqualTo: return c + " >= " + v;
				case NumericFilterRules.LessThan: return c + " < " + v;
				case NumericFilterRules.LessThanOrEqualTo: return c + " <= " + v;
				case NumericFilterRules.IsNull: return c + " IS NULL";
				case NumericFilterRules.IsNotNull: return c + " IS NOT NULL";
				default: return string.Empty;
			}
		}
	}

	public class RuleDateNode : FilteringNode
	{
		public RuleDateNode() { }

		[DefaultValue(DateTimeFilterRules.All)]
		public DateTimeFilterRules Rule
		{
			get { return this.GetValue<DateTimeFilterRules>("Rule", DateTimeFilterRules.All); }
			set { this.SetValue("Rule", value); }
		}

		/// <summary>The date compared with; DateTime.MinValue when none is set.</summary>
		public DateTime Value
		{
			get { return this.GetValue<DateTime>("Value", DateTime.MinValue); }
			set { this.SetValue("Value", value); }
		}

		private static string Date(DateTime d)
		{
			// Wraps the date in # delimiters, month first with 24-hour time, formatted with the
			// invariant culture.
			return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
		}

		private static string Between(string c, DateTime from, DateTime to)
		{
			// A half-open range: the lower bound is included and the upper excluded, so one day
			// runs from its midnight up to, but not including, the next midnight.
			return c + " >= " + Date(from) + " AND " + c + " < " + Date(to);
		}

		public override string GetFilterRuleString(string columnKey)
		{
			string c = Column(columnKey);
			// Read once per call, so every relative rule uses the same server-local day even if
			// midnight passes during the call.
			DateTime today = DateTime.Today;
			// Drops the time part, so a Value that carries a time still matches its whole day.
			DateTime day = this.Value.Date;
			switch (this.Rule)
			{
				case DateTimeFilterRules.Equals: return Between(c, day, day.AddDays(1));
				// Negates the whole-day range, so rows on any other day pass.
				case DateTimeFilterRules.DoesNotEqual: return "NOT (" + Between(c, day, day.AddDays(1)) + ")";
				// Before stops at the chosen day's midnight and After starts at the following
				// midnight, so both leave the chosen day out.
				case DateTimeFilterRules.Before: return c + " < " + Date(day);
				case DateTimeFilterRules.After: return c + " >= " + Date(day.AddDays(1));
				case DateTimeFilterRules.Today: return Between(c, today, today.AddDays(1));
				case DateTimeFilterRules.Yesterday: return Between(c, today.AddDays(-1), today);
				case DateTimeFilterRules.Tomorrow: return Between(c, today.AddDays(1), today.AddDays(2));
				// Each year rule spans January 1 of that year up to January 1 of the next.
				case DateTimeFilterRules.ThisYear: return Between(c, new DateTime(today.Year, 1, 1), new DateTime(today.Year + 1, 1, 1));
				case DateTimeFilterRules.LastYear: return Between(c, new DateTime(today.Year - 1, 1, 1), new DateTime(today.Year, 1, 1));
				case DateTimeFilterRules.NextYear: return Between(c, new DateTime(today.Year + 1, 1, 1), new DateTime(today.Year + 2, 1, 1));
				case DateTimeFilterRules.IsNull: return c + " IS NULL";
				case DateTimeFilterRules.IsNotNull: return c + " IS NOT NULL";
				default: return string.Empty;
			}
		}
	}

	public class RuleBoolNode : FilteringNode
	{
		public RuleBoolNode() { }

		[DefaultValue(BooleanFilterRules.All)]
		public BooleanFilterRules Rule
		{
			get { return this.GetValue<BooleanFilterRules>("Rule", BooleanFilterRules.All); }
			set { this.SetValue("Rule", value); }
		}

		public override string GetFilterRuleString(string columnKey)
		{
			string c = Column(columnKey);
			switch (this.Rule)
			{
				// Compares with the literals true and false.
				case BooleanFilterRules.True: return c + " = true";
				case BooleanFilterRules.False: return c + " = false";
				case BooleanFilterRules.IsNull: return c + " IS NULL";
				case BooleanFilterRules.IsNotNull: return c + " IS NOT NULL";
				default: return string.Empty;
			}
		}
	}
}
