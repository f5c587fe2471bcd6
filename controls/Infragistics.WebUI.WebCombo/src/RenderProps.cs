// The combo's render properties: the values the WebCombo keeps (in its view state) and its renderers read.
namespace Infragistics.WebUI.WebCombo
{
	using System;
	using System.Drawing;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Infragistics.WebUI.UltraWebGrid;

	/// <summary>
	/// Holds the combo's settings in a StateBag, plus its two styles, client-side events and expand
	/// effects. These five parts are tracked, saved and restored together as a five-slot array. The
	/// grid, combo and selected row are kept only in fields for the current request.
	/// </summary>
	internal class RenderProps : IStateManager
	{
		/// <summary>
		/// Created with ignoreCase false, so keys are case-sensitive and the getters and setters
		/// must use the same spelling.
		/// </summary>
		private StateBag bag = new StateBag(false);
		/// <summary>
		/// Set by TrackViewState. Child objects created after that point start tracking at once, so
		/// their later changes are saved.
		/// </summary>
		private bool tracking;
		internal UltraWebGrid grid;
		internal WebCombo combo;
		/// <summary>
		/// Holds any value for the current request. Only simple values are also copied into the
		/// bag.
		/// </summary>
		internal object dataValue;
		internal bool _showDesignTimeDropDown;
		internal bool SelectedRowChangedEvent;
		internal string Name;
		internal string UniqueID;
		private UltraGridRow selectedRow;
		private Style style, selStyle;
		private ClientSideEvents clientSideEvents;
		private ExpandEffects expandEffects;

		/// <summary>
		/// Gives the default when the key is missing or holds another type. For example,
		/// SelectedIndex stored as a string reads as -1.
		/// </summary>
		private T Get<T>(string key, T def) { object o = bag[key]; return o is T ? (T)o : def; }

		/// <summary>
		/// Both styles are created on first read, so LoadViewState creates them only when saved
		/// state exists for them.
		/// </summary>
		internal Style Style { get { return style ?? (style = new Style(tracking)); } }
		internal Style SelStyle { get { return selStyle ?? (selStyle = new Style(tracking)); } }

		internal ClientSideEvents ClientSideEvents
		{
			get
			{
				// Created on demand. If tracking has already begun, it starts tracking right away
				// so that changes made later are saved.
				if (clientSideEvents == null)
				{
					clientSideEvents = new ClientSideEvents();
					if (tracking) ((IStateManager)clientSideEvents).TrackViewState();
				}
				return clientSideEvents;
			}
			set { clientSideEvents = value; }
		}

		internal ExpandEffects ExpandEffects
		{
			get
			{
				// Same on-demand creation and tracking as the client-side events.
				if (expandEffects == null)
				{
					expandEffects = new ExpandEffects();
					if (tracking) ((IStateManager)expandEffects).TrackViewState();
				}
				return expandEffects;
			}
			set { expandEffects = value; }
		}

		internal string DataTextField { get { return Get<string>("DataTextField", null); } set { bag["DataTextField"] = value; } }
		internal string DataValueField { get { return Get<string>("DataValueField", null); } set { bag["DataValueField"] = value; } }
		internal string DisplayValue { get { return Get<string>("DisplayValue", null); } set { bag["DisplayValue"] = value; } }

		/// <summary>The selected value (kept in view state when it is a simple value).</summary>
		internal object DataValue
		{
			get { return dataValue; }
			// Null, strings, primitives, DateTime, decimal and Guid are stored in the bag to
			// survive postbacks. Any other object, such as a data row, is removed from the bag and
			// lives only in the field for this request. Example: 5 is stored, and a DataRowView is
			// dropped from the bag.
			set
			{
				dataValue = value;
				if (value == null || value is string || value.GetType().IsPrimitive || value is DateTime || value is decimal || value is Guid)
					bag["DataValue"] = value;
				else
					bag.Remove("DataValue");
			}
		}

		/// <summary>
		/// -1 means no row is selected.
		/// </summary>
		internal int SelectedIndex { get { return Get("SelectedIndex", -1); } set { bag["SelectedIndex"] = value; } }

		internal UltraGridRow SelectedRow
		{
			get
			{
				// Resolved lazily from SelectedIndex when a grid is set and the index is within
				// its rows, then cached in the field.
				if (selectedRow == null && grid != null && SelectedIndex >= 0 && SelectedIndex < grid.Rows.Count)
					selectedRow = grid.Rows[SelectedIndex];
				return selectedRow;
			}
			set
			{
				selectedRow = value;
				// Keeps the saved index in step with the row. Null gives -1.
				SelectedIndex = value == null ? -1 : value.Index;
			}
		}

		internal bool Editable { get { return Get("Editable", false); } set { bag["Editable"] = value; } }
		internal bool EnableXmlHTTP { get { return Get("EnableXmlHTTP", false); } set { bag["EnableXmlHTTP"] = value; } }
		internal bool EnableProgressIndicator { get { return Get("EnableProgressIndicator", true); } set { bag["EnableProgressIndicator"] = value; } }
		internal bool CompactRendering { get { return Get("CompactRendering", true); } set { bag["CompactRendering"] = value; } }
		internal bool HideDropDowns { get { return Get("HideDropDowns", true); } set { bag["HideDropDowns"] = value; } }
		internal TypeAhead ComboTypeAhead { get { return Get("ComboTypeAhead", TypeAhead.Extended); } set { bag["ComboTypeAhead"] = value; } }
		internal string Version { get { return Get<string>("Version", null); } set { bag["Version"] = value; } }
		internal string BaseTableName { get { return Get<string>("BaseTableName", null); } set { bag["BaseTableName"] = value; } }
		internal string ImageDirectory { get { return Get("ImageDirectory", string.Empty); } set { bag["ImageDirectory"] = value; } }
		internal string JavaScriptFileName { get { return Get<string>("JavaScriptFileName", WebCombo.JavaScriptFileNameDefault); } set { bag["JavaScriptFileName"] = value; } }
		internal string JavaScriptFileNameCommon { get { return Get<string>("JavaScriptFileNameCommon", WebCombo.JavaScriptFileNameCommonDefault); } set { bag["JavaScriptFileNameCommon"] = value; } }
		internal string DropImage1 { get { return Get("DropImage1", string.Empty); } set { bag["DropImage1"] = value; } }
		internal string DropImage2 { get { return Get("DropImage2", string.Empty); } set { bag["DropImage2"] = value; } }
		internal string DropImageXP1 { get { return Get("DropImageXP1", string.Empty); } set { bag["DropImageXP1"] = value; } }
		internal string DropImageXP2 { get { return Get("DropImageXP2", string.Empty); } set { bag["DropImageXP2"] = value; } }
		internal Color SelForeColor { get { return Get("SelForeColor", Color.Empty); } set { bag["SelForeColor"] = value; } }
		internal Color SelBackColor { get { return Get("SelBackColor", Color.Empty); } set { bag["SelBackColor"] = value; } }
		/// <summary>
		/// Defaults to 325 pixels when never set.
		/// </summary>
		internal Unit DropdownWidth { get { return Get("DropdownWidth", Unit.Pixel(325)); } set { bag["DropdownWidth"] = value; } }
		internal Unit DropdownHeight { get { return Get("DropdownHeight", Unit.Empty); } set { bag["DropdownHeight"] = value; } }

		bool IStateManager.IsTrackingViewState { get { return tracking; } }

		void IStateManager.TrackViewState()
		{
			// Starts tracking the bag and any children that already exist. Children created later
			// are handled by their getters.
			tracking = true;
			((IStateManager)bag).TrackViewState();
			if (style != null) ((IStateManager)style).TrackViewState();
			if (selStyle != null) ((IStateManager)selStyle).TrackViewState();
			if (clientSideEvents != null) ((IStateManager)clientSideEvents).TrackViewState();
			if (expandEffects != null) ((IStateManager)expandEffects).TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			// Slots are bag, Style, SelStyle, ClientSideEvents and ExpandEffects, in that order.
			// LoadViewState reads them by the same positions.
			object[] s = {
				((IStateManager)bag).SaveViewState(),
				style == null ? null : ((IStateManager)style).SaveViewState(),
				selStyle == null ? null : ((IStateManager)selStyle).SaveViewState(),
				clientSideEvents == null ? null : ((IStateManager)clientSideEvents).SaveViewState(),
				expandEffects == null ? null : ((IStateManager)expandEffects).SaveViewState() };
			// Returns null when every slot is null, so an unchanged object adds nothing to view
			// state.
			foreach (object o in s)
				if (o != null) return s;
			return null;
		}

		void IStateManager.LoadViewState(object state)
		{
			// State that is not an array is ignored. A null slot leaves that part untouched and
			// does not create it.
			object[] s = state as object[];
			if (s == null) return;
			if (s[0] != null) ((IStateManager)bag).LoadViewState(s[0]);
			if (s[1] != null) ((IStateManager)Style).LoadViewState(s[1]);
			if (s[2] != null) ((IStateManager)SelStyle).LoadViewState(s[2]);
			if (s[3] != null) ((IStateManager)ClientSideEvents).LoadViewState(s[3]);
			if (s[4] != null) ((IStateManager)ExpandEffects).LoadViewState(s[4]);
			// Restores the field from the simple value kept in the bag, since dataValue itself is
			// not saved.
			if (bag["DataValue"] != null) dataValue = bag["DataValue"];
		}
	}
}
