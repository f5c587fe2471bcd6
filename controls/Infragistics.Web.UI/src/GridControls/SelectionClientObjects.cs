// The auto post back flags and client events of the Selection behavior, in the form of the other behaviors'
// flags and client events (ActivationAutoPostBackFlags, ActivationClientEvents).
using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>Which selection changes post the page back.</summary>
	public class SelectionAutoPostBackFlags : ObjectBase
	{
		/// <summary>
		/// Keys under which ObjectBase stores each flag; a key that was never set reads back as
		/// false through GetValue.
		/// </summary>
		private const string CellSelectionChangedID = "cellSelectionChanged";
		private const string RowSelectionChangedID = "rowSelectionChanged";
		private const string ColumnSelectionChangedID = "columnSelectionChanged";

		public SelectionAutoPostBackFlags(bool trackViewState) : base(trackViewState) { }

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool CellSelectionChanged
		{
			get { return base.GetValue<bool>(CellSelectionChangedID, false); }
			set { base.SetValue(CellSelectionChangedID, value); }
		}

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool RowSelectionChanged
		{
			get { return base.GetValue<bool>(RowSelectionChangedID, false); }
			set { base.SetValue(RowSelectionChangedID, value); }
		}

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool ColumnSelectionChanged
		{
			get { return base.GetValue<bool>(ColumnSelectionChangedID, false); }
			set { base.SetValue(ColumnSelectionChangedID, value); }
		}

		/// <summary>
		/// True only when none of the three flags is set; ToString then returns an empty string,
		/// and "(Has Data)" when any flag is set.
		/// </summary>
		public override bool IsEmpty
		{
			get { return !this.CellSelectionChanged && !this.RowSelectionChanged && !this.ColumnSelectionChanged; }
		}

		public override string ToString()
		{
			return this.IsEmpty ? string.Empty : "(Has Data)";
		}
	}

	/// <summary>The client events of the Selection behavior.</summary>
	public class SelectionClientEvents : BehaviorClientEventsBase
	{
		/// <summary>
		/// Indices of this object's six client event properties, read and written through
		/// GetProperty and SetProperty. PostBackAction receives the same indices, so changing an id
		/// means changing the matching case in its switch.
		/// </summary>
		private const int CellSelectionChangingID = 3;
		private const int CellSelectionChangedID = 4;
		private const int RowSelectionChangingID = 5;
		private const int RowSelectionChangedID = 6;
		private const int ColumnSelectionChangingID = 7;
		private const int ColumnSelectionChangedID = 8;
		protected new const int NumberOfProperties = 9;

		/// <summary>
		/// Listed in the same order as the ids 3 through 8 and registered with the base in the
		/// constructor.
		/// </summary>
		private static string[] _namesLocal = new string[] { "CellSelectionChanging", "CellSelectionChanged", "RowSelectionChanging", "RowSelectionChanged", "ColumnSelectionChanging", "ColumnSelectionChanged" };

		/// <summary>
		/// The owning Selection behavior. PostBackAction reads its AutoPostBackFlags and its Grid.
		/// </summary>
		private Selection _selection;

		public SelectionClientEvents(WebDataGrid owner, Selection selection, bool trackViewState) : base(owner, trackViewState)
		{
			this.AddNames(_namesLocal);
			_selection = selection;
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string CellSelectionChanging
		{
			get { return this.GetProperty(CellSelectionChangingID); }
			set { this.SetProperty(CellSelectionChangingID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string CellSelectionChanged
		{
			get { return this.GetProperty(CellSelectionChangedID); }
			set { this.SetProperty(CellSelectionChangedID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string RowSelectionChanging
		{
			get { return this.GetProperty(RowSelectionChangingID); }
			set { this.SetProperty(RowSelectionChangingID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string RowSelectionChanged
		{
			get { return this.GetProperty(RowSelectionChangedID); }
			set { this.SetProperty(RowSelectionChangedID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ColumnSelectionChanging
		{
			get { return this.GetProperty(ColumnSelectionChangingID); }
			set { this.SetProperty(ColumnSelectionChangingID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ColumnSelectionChanged
		{
			get { return this.GetProperty(ColumnSelectionChangedID); }
			set { this.SetProperty(ColumnSelectionChangedID, value); }
		}

		/// <summary>A changed event posts back when its flag is set: asynchronously when the grid uses AJAX.</summary>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			bool flag;
			// Only the three changed events consult a flag; the changing events and any other
			// index fall through to the base. Example: RowSelectionChanged with its flag set, on a
			// grid whose EnableAjax is true, yields Async. With no Grid it yields On, and with the
			// flag clear it yields Off.
			switch (indexOfClientEventName)
			{
				case CellSelectionChangedID: flag = _selection.AutoPostBackFlags.CellSelectionChanged; break;
				case RowSelectionChangedID: flag = _selection.AutoPostBackFlags.RowSelectionChanged; break;
				case ColumnSelectionChangedID: flag = _selection.AutoPostBackFlags.ColumnSelectionChanged; break;
				default: return base.PostBackAction(indexOfClientEventName);
			}
			if (!flag)
			{
				return AutoPostBackFlag.Off;
			}
			return _selection.Grid != null && _selection.Grid.EnableAjax ? AutoPostBackFlag.Async : AutoPostBackFlag.On;
		}
	}
}
