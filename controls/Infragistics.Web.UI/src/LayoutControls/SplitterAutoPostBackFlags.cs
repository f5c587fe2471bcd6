using System.Text;

using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Adds AutoPostBack properties for Splitter AutoPostBack events.
	/// </summary>
	public class SplitterAutoPostBackFlags : Infragistics.Web.UI.Framework.ObjectBase
	{
		/// <summary>
		/// One-letter keys into the object's state bag; each must stay distinct within this class.
		/// </summary>
		private const string CollapsedID = "C";
		private const string ExpandedID = "E";
		private const string SplitterBarPositionChangedID = "P";

		/// <summary>
		/// Initializes a new Infragistics.Web.UI.LayoutControls.SplitterAutoPostBackFlags instance and takes a parameter specifying whether it supports viewstate in design mode.
		/// </summary>
		/// <param name="trackViewState">Whether view state is tracked from the start.</param>
		public SplitterAutoPostBackFlags(bool trackViewState) : base (trackViewState) { }

		#region Collapsed
		/// <summary>
		/// Determines if the <see cref="WebSplitter"/> should perform an AutoPostBack when collapsing <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane"/> element.
		/// </summary>
		[LocalizedDescription("LD_SplitterAutoPostBackFlags_P_Collapsed")]
		[NotifyParentProperty(true)]
		[DefaultValue(AutoPostBackFlag.Off)]
		public AutoPostBackFlag Collapsed
		{
			get
			{
				// Stored as an int and cast back, so the numeric values of AutoPostBackFlag
				// members are what gets persisted.
				return (AutoPostBackFlag)GetValue(CollapsedID, (int)AutoPostBackFlag.Off);
			}
			set
			{
				SetValue(CollapsedID, (int)value);
			}
		}
		#endregion Collapsed

		#region Expanded
		/// <summary>
		/// Determines if the <see cref="WebSplitter"/> should perform an AutoPostBack when expanding <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane"/> element.
		/// </summary>
		[LocalizedDescription("LD_SplitterAutoPostBackFlags_P_Expanded")]
		[NotifyParentProperty(true)]
		[DefaultValue(AutoPostBackFlag.Off)]
		public AutoPostBackFlag Expanded
		{
			get
			{
				return (AutoPostBackFlag)GetValue(ExpandedID, (int)AutoPostBackFlag.Off);
			}
			set
			{
				SetValue(ExpandedID, (int)value);
			}
		}
		#endregion Expanded

		#region PositionChanged
		/// <summary>
		/// Determines if the <see cref="WebSplitter"/> should perform an AutoPostBack when the <see cref="Infragistics.Web.UI.LayoutControls.SplitterBar"/> position has changed.
		/// </summary>
		[LocalizedDescription("LD_SplitterAutoPostBackFlags_P_SplitterBarPositionChanged")]
		[NotifyParentProperty(true)]
		[DefaultValue(AutoPostBackFlag.Off)]
		public AutoPostBackFlag SplitterBarPositionChanged
		{
			get
			{
				return (AutoPostBackFlag)GetValue(SplitterBarPositionChangedID, (int)AutoPostBackFlag.Off);
			}
			set
			{
				SetValue(SplitterBarPositionChangedID, (int)value);
			}
		}
		#endregion PositionChanged

		/// <summary>
		/// Gets a value indicating whether the <see cref="SplitterAutoPostBackFlags"/> data is empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// When no data can be held, the object counts as empty without the individual
				// flags being read.
				if (!IsDataPossible)
				{
					return true;
				}
				// Empty only when all three flags are Off; this is what lets the owner skip
				// persisting this object.
				return Collapsed == AutoPostBackFlag.Off && Expanded == AutoPostBackFlag.Off && SplitterBarPositionChanged == AutoPostBackFlag.Off;
			}
		}

		/// <summary>
		/// Returns a string representation of the <see cref="SplitterAutoPostBackFlags"/> object.
		/// </summary>
		public override string ToString()
		{
			if (IsEmpty)
			{
				return string.Empty;
			}

			// Prefers the localized "has data" text and falls back to a fixed English string if
			// the resource is missing or empty.
			string text = SR.GetString("LD_HasData");
			if (text != null && text.Length != 0)
			{
				return text;
			}
			return "(Has Data)";
		}
	}
}
