using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Collections;
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.GridControls
{
	#region SummaryRowSetting Class
	/// <summary>
	/// Maintains a setting for a given summary row 
	/// </summary>
	public class SummaryRowSetting : ColumnSetting
	{
		#region Constants
		/// <summary>
		/// Short state keys keep view state small; each key must stay unique within this setting
		/// and must not be reused, or saved state would load into the wrong property.
		/// </summary>
		private const string ENABLE = "P0";
		private const string SHOWSUMBUTTON = "P1";
		private const string ENABLE_COLUMN_SUMMARY_OPTIONS = "P2";
		private const string CUSTOM_SUMMARY_OPTIONS = "P3";
		private const string FORMAT_STRING = "P4";
		#endregion // Constants

		#region Constructors
		/// <summary>
		/// Initializes an instance of a <see cref="SummaryRowSetting"/> for the given grid.
		/// </summary>
		public SummaryRowSetting(WebDataGrid grid)
			: base(grid)
		{

		}

		/// <summary>
		/// Initializes an instance of a <see cref="SummaryRowSetting"/>
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="columnKey"></param>
		public SummaryRowSetting(WebDataGrid grid, string columnKey)
			: base(grid)
		{
			// Ties the setting to one column; the collection looks it up by this key without
			// regard to case.
			ColumnKey = columnKey;
		}

		/// <summary>
		/// Constructor for loadable objects
		/// </summary>
		public SummaryRowSetting()
		{
		}
		#endregion // Constructors

		#region Enable

		/// <summary>
		/// Determines if the Summary row is enabled for the grid or column depending how this is applied.
		/// </summary>
		[LocalizedDescription("LD_P_FSS_Enabled")]
		[DefaultValue(true)]
		public bool Enabled 
		{
			// Defaults to enabled when nothing has been stored.
			get { return GetValue(ENABLE, true); }
			set { SetValue(ENABLE, value); }
		}
		#endregion //Enable

		#region ShowSummaryButton
		/// <summary>
		/// Indicates whether or not to show the summary button. 
		/// </summary>
		[LocalizedDescription("LD_P_FSS_ShowSummaryButton")]
		[DefaultValue(true)]
		public bool ShowSummaryButton
		{
			get { return GetValue(SHOWSUMBUTTON, true); }
			set { SetValue(SHOWSUMBUTTON, value); }
		}
		#endregion //ShowSummaryButton

		#region EnableColumnSummaryOptions
		/// <summary>
		/// Gets or sets a value that determines whether an end user can select a column to summarize
		/// </summary>
		[LocalizedDescription("LD_P_FSS_EnableColumnSummaryOptions")]
		[DefaultValue(true)]
		public bool EnableColumnSummaryOptions
		{
			get { return GetValue(ENABLE_COLUMN_SUMMARY_OPTIONS, true); }
			set { SetValue(ENABLE_COLUMN_SUMMARY_OPTIONS, value); }
		} 
		#endregion //EnableColumnSummaryOptions

		#region FormatString

		/// <summary>
		/// Gets or sets a value that determines how the summary row get displayed.
		/// </summary>
		[LocalizedDescription("LD_P_FSS_FormatString")]
		[DefaultValue(SummarySetting.DefaultFormatString)]
		public string FormatString 
		{
			// The default is the shared "{0} = {1}" pattern from SummarySetting, so row and item
			// formats start out alike.
			get { return GetValue(FORMAT_STRING, SummarySetting.DefaultFormatString); }
			set { SetValue(FORMAT_STRING, value); }
		}
		#endregion //FormatString

		#region SummarySettings
		private SummarySettings _summarySettings;

		/// <summary>
		/// Determines whether the <see cref="SummarySettings"/> property is serialized.
		/// </summary>
		protected bool ShouldSerializeSummarySettings()
		{
			// Always serialized, even when empty, so the inner collection is always written out in
			// markup.
			return true;
		}

		/// <summary>
		/// Gets or sets the summary settings for the columns.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// <b>SummarySettings</b> property determines the all the summary functions along with the custom summary functions
		/// that are used on the summary row.
		/// </para>
		/// </remarks>
		[LocalizedDescription("LD_P_SummarySettings")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.SummarySettingItemCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public SummarySettings SummarySettings 
		{
			get 
			{
				// Created lazily; a new collection must start tracking if this setting already
				// tracks, otherwise changes made after tracking began would not be saved in view
				// state.
				if (_summarySettings == null)
				{
					_summarySettings = new SummarySettings();
					if ( ((IStateManager)this).IsTrackingViewState )
						((IStateManager)_summarySettings).TrackViewState();
				}
				return _summarySettings;
			}
		} 
		#endregion //SummarySettings

		#region ClientProperties
		/// <summary>
		/// Number of client properties.
		/// </summary>
		protected override int PropCount
		{
			// Adds no properties of its own; values are written as client-only properties instead.
			get { return base.PropCount; }
		}

		private string SummaryVals
		{
			get
			{
				// Builds a pipe-separated list of the numeric enum values, one per summary setting
				// in collection order; for example, three settings give "a|b|c", and an empty
				// collection gives "".
				string result = "";

				int cnt = 0;
				for (int i = 0; i < SummarySettings.Count; i++)
				{
					if (cnt++ > 0)
						result += "|";
					result += (int)SummarySettings[i].SummaryType;
				}
				return result;
			}
		}

		private string SummaryShowVals
		{
			get
			{
				// Emits 1 or 0 per setting; for example, shown, hidden, shown gives "1|0|1". The
				// position must line up with SummaryVals and SummaryNames.
				string result = "";
				for (int i = 0; i < SummarySettings.Count; i++)
				{
					if ( SummarySettings[i].ShowOptionInDropDown )
						result += "1";
					else
						result += "0";
					if ( i < SummarySettings.Count - 1 )
						result += "|";
				}
				return result;
			}
		}

		private string SummaryNames
		{
			get
			{
				// Names are joined in the same order as the types; a built-in summary contributes
				// an empty entry, for example "||MyAvg".
				string result = "";
				int cnt = 0;
				for (int i = 0; i < SummarySettings.Count; i++)
				{
					if (cnt++ > 0)
						result += "|";
					result += SummarySettings[i].CustomSummaryName;
				}
				return result;
			}
		}

		/// <summary>
		/// Internal: Writes all client object properties to the client
		/// </summary>
		protected override void SaveClientProperties()
		{
			WriteClientOnlyProperty("srse", Enabled);
			WriteClientOnlyProperty("srsssb", ShowSummaryButton);
			WriteClientOnlyProperty("srsecso", EnableColumnSummaryOptions);
			// The count lets the client split the three lists; all three rely on the same
			// ordering.
			WriteClientOnlyProperty("srcc", SummarySettings.Count);
			WriteClientOnlyProperty("srsv", SummaryVals);
			WriteClientOnlyProperty("srsn", SummaryNames);
			WriteClientOnlyProperty("srss", SummaryShowVals);
			base.SaveClientProperties();
		}
		#endregion // ClientProperties

		#region ViewState and Changes Tracking

		/// <summary>
		/// Implements <see cref="StateManager.SaveViewState"/>.
		/// </summary>
		/// <returns>The saved state.</returns>
		protected override object SaveViewState()
		{
			// Position matters: slot 0 holds the base state and slot 1 the collection state, and
			// LoadViewState reads them by index.
			return new ArrayList()
			{	
				base.SaveViewState(),
                _summarySettings == null ? null : ((IStateManager)SummarySettings).SaveViewState()
			};
		}

		/// <summary>
		/// Implements <see cref="StateManager.LoadViewState"/>.
		/// </summary>
		/// <param name="savedState">The saved state.</param>
		protected override void LoadViewState(object savedState)
		{
			ArrayList s = (ArrayList)savedState;

			base.LoadViewState(s[0]);

			// A null slot means no collection was saved; loading is skipped so none is created
			// needlessly.
			if (s[1] != null)
				((IStateManager)SummarySettings).LoadViewState(s[1]);
		}

		/// <summary>
		/// Implements <see cref="IStateManager.TrackViewState"/>.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			// Marks the whole collection dirty when tracking starts, so items added before
			// tracking still reach view state.
			if (((IStateManager)this).IsTrackingViewState && null != _summarySettings)
			{
				((IStateManager)_summarySettings).TrackViewState();

				_summarySettings.SetDirty();

				// The journal is written only when there are items to record.
				if (_summarySettings.Count > 0)
					_summarySettings.WriteTrackingJournal();
			}
		}
		#endregion //ViewState and Changes Tracking

		#region Others
		
		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			SummaryRowSetting ss = (SummaryRowSetting)base.Clone();

			// The items are cloned one by one into the copy's own collection, so the clone never
			// shares SummarySetting instances with this object.
			if (null != this._summarySettings && this.SummarySettings.Count > 0)
			{
				int count = this.SummarySettings.Count;
				for ( int i = 0; i < count; i++ )
					ss.SummarySettings.Add( (SummarySetting)this.SummarySettings[i].Clone() );
			}

			return ss;
		}
		#endregion //Others
	}
	#endregion // SummaryRowSetting Class
}
