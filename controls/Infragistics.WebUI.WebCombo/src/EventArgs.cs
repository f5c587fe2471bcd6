using System;
using System.Web.UI;
using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// EventArgs of the SelectedRowChanged event of the control.
	/// </summary>
	public class SelectedRowChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Row and cell are fixed at construction and read-only, so handlers cannot redirect the
		/// selection.
		/// </summary>
		private UltraGridRow _row;
		private UltraGridCell _cell;

		/// <summary>
		/// Returns related row
		/// </summary>
		public UltraGridRow Row 
		{
			get{return this._row;}
		}

		/// <summary>
		/// Returns related cell
		/// </summary>
		public UltraGridCell Cell 
		{
			get{return this._cell;}
		}

        /// <summary>
        /// Internal: only the combo raises this event; the cell may be null where no single cell
        /// was clicked.
        /// </summary>
        internal SelectedRowChangedEventArgs(UltraGridRow row, UltraGridCell cell) 
		{
			this._row = row;
			this._cell = cell;
		}
	}

	/// <summary>
	/// Base class for all event arguments of the control
	/// </summary>
	public class WebComboEventArgs : EventArgs
	{
		/// <summary>
		/// Handlers set Cancel to stop the action; the raiser reads it after the event returns.
		/// </summary>
		private bool cancel;
		private WebCombo _combo;
		/// <summary>
		/// Used to cancel the event. Read-write.
		/// </summary>
		public virtual bool Cancel
		{
	        get
	        {
	            return this.cancel;
	        }
	        set
	        {
	            this.cancel = value;
	        }
		}

		/// <summary>
		/// Returns reference to the control that raises an event
		/// </summary>
		public WebCombo Combo
		{
			get{return this._combo;}
		}

        /// <summary>
        /// The combo is kept so shared handlers can tell which control raised the event.
        /// </summary>
        internal WebComboEventArgs(WebCombo combo) : base()
		{
			this._combo = combo;
		}
	}
}
