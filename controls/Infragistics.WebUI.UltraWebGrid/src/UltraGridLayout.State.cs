/*
 * Keeps the layout's view state: a lazily created StateBag for its own simple settings, plus a
 * fixed list of sub-parts (default styles, image urls, client-side events, bands and pager) that
 * each keep their own state. TrackViewState, SaveViewState and LoadViewState walk those parts in
 * one shared order. The saved array holds the StateBag's state in slot 0 and part i in slot i + 1.
 * The explicit IStateManager members only forward to these methods. CopyFrom copies another
 * layout's settings and rebuilds band and column definitions by position.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	using System.Web.UI;
	using System.Xml;
	using Infragistics.WebUI.Util.Serialization;

	// View state and preset members of the layout, written from their callers: UltraGridLayout.cs reads them.
	public partial class UltraGridLayout
	{
		internal StateBag ViewState
		{
			get
			{
				// Made on first use. If tracking has already begun, the new bag starts tracking at
				// once, so changes made after this point are saved.
				if (this._viewState == null)
				{
					this._viewState = new StateBag();
					if (this.isTrackingViewState)
						((IStateManager)this._viewState).TrackViewState();
				}
				return this._viewState;
			}
		}

		internal bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>
		/// This order defines the slots of the saved array and must match the list in
		/// LoadViewState; a new part has to go at the same position in both.
		/// </summary>
		private IStateManager[] StateParts
		{
			get
			{
				// These are the fields, so a part never created is null here; every caller skips
				// null parts.
				return new IStateManager[] { this.frameStyle, this.rowStyleDefault, this.rowAlternateStyleDefault, this.headerStyleDefault,
					this.footerStyleDefault, this.rowSelectorStyleDefault, this.selectedRowStyleDefault, this.editCellStyleDefault,
					this.selectedHeaderStyleDefault, this.groupByRowStyleDefault, this.imageUrls, this.clientSideEvents, this.bands, this.pager };
			}
		}

		internal void TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this._viewState != null)
				((IStateManager)this._viewState).TrackViewState();
			foreach (IStateManager part in this.StateParts)
				if (part != null)
					part.TrackViewState();
		}

		internal object SaveViewState()
		{
			IStateManager[] parts = this.StateParts;
			// One slot more than the parts, because slot 0 holds the StateBag; 14 parts give a
			// 15-element array.
			object[] state = new object[parts.Length + 1];
			bool any = false;
			state[0] = this._viewState == null ? null : ((IStateManager)this._viewState).SaveViewState();
			any = state[0] != null;
			for (int i = 0; i < parts.Length; i++)
			{
				state[i + 1] = parts[i] == null ? null : parts[i].SaveViewState();
				any |= state[i + 1] != null;
			}
			// Returns null when no slot holds anything, so an unchanged layout adds nothing to the
			// page's state.
			return any ? state : null;
		}

		internal void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);
			// Unlike SaveViewState, this list reads the style, image and event parts through their
			// properties rather than their fields.
			IStateManager[] parts = { this.FrameStyle, this.RowStyleDefault, this.RowAlternateStyleDefault, this.HeaderStyleDefault,
				this.FooterStyleDefault, this.RowSelectorStyleDefault, this.SelectedRowStyleDefault, this.EditCellStyleDefault,
				this.SelectedHeaderStyleDefault, this.GroupByRowStyleDefault, this.ImageUrls, this.ClientSideEvents, this.bands, this.pager };
			// Stops at the end of the saved array if it has fewer slots than there are parts; a
			// null slot leaves that part untouched.
			for (int i = 0; i < parts.Length && i + 1 < state.Length; i++)
				if (state[i + 1] != null)
					parts[i].LoadViewState(state[i + 1]);
		}

		bool IStateManager.IsTrackingViewState { get { return this.IsTrackingViewState; } }
		void IStateManager.TrackViewState() { this.TrackViewState(); }
		object IStateManager.SaveViewState() { return this.SaveViewState(); }
		void IStateManager.LoadViewState(object state) { this.LoadViewState(state); }

		XmlDocument ISupportPresetSerialization.FilterDocument
		{
			get
			{
				System.IO.Stream stream = typeof(UltraGridLayout).Assembly.GetManifestResourceStream("Infragistics.WebUI.UltraWebGrid.UltraWebGridPresetMask.xml");
				// Returns null when the assembly has no such embedded resource.
				if (stream == null)
					return null;
				using (stream)
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(stream);
					return doc;
				}
			}
		}
	
		/// <summary>Copies the settings, default styles, images, pager and band/column definitions of another layout.</summary>
		public void CopyFrom(UltraGridLayout source)
		{
			// Copying from null or onto itself does nothing.
			if (source == null || source == this)
				return;
			// StateBag entries are copied key by key, overwriting equal keys and keeping keys that
			// only this layout has.
			if (source._viewState != null)
				foreach (string key in source._viewState.Keys)
					this.ViewState[key] = source._viewState[key];
			// Each default style is copied only when the source has one, so a style the source
			// never created is not created here.
			if (source.HasFrameStyle) this.FrameStyle.CopyFrom(source.FrameStyle);
			if (source.HasRowStyleDefault) this.RowStyleDefault.CopyFrom(source.RowStyleDefault);
			if (source.HasRowAlternateStyleDefault) this.RowAlternateStyleDefault.CopyFrom(source.RowAlternateStyleDefault);
			if (source.HasHeaderStyleDefault) this.HeaderStyleDefault.CopyFrom(source.HeaderStyleDefault);
			if (source.HasFooterStyleDefault) this.FooterStyleDefault.CopyFrom(source.FooterStyleDefault);
			if (source.HasRowSelectorStyleDefault) this.RowSelectorStyleDefault.CopyFrom(source.RowSelectorStyleDefault);
			if (source.HasSelectedRowStyleDefault) this.SelectedRowStyleDefault.CopyFrom(source.SelectedRowStyleDefault);
			if (source.HasSelectedHeaderStyleDefault) this.SelectedHeaderStyleDefault.CopyFrom(source.SelectedHeaderStyleDefault);
			if (source.HasEditCellStyleDefault) this.EditCellStyleDefault.CopyFrom(source.EditCellStyleDefault);
			if (source.HasGroupByRowStyleDefault) this.GroupByRowStyleDefault.CopyFrom(source.GroupByRowStyleDefault);
			if (source.HasImageUrls) this.ImageUrls.CopyFrom(source.ImageUrls);
			// The pager is always copied, with no presence check.
			this.Pager.CopyFrom(source.Pager);
			for (int i = 0; i < source.Bands.Count; i++)
			{
				// Bands are matched by position and missing ones are appended. Bands of this
				// layout beyond the source's count are kept unchanged.
				if (i >= this.Bands.Count)
					this.Bands.Add(new UltraGridBand());
				UltraGridBand from = source.Bands[i], to = this.Bands[i];
				to.Key = from.Key;
				to.BaseTableName = from.BaseTableName;
				to.DataKeyField = from.DataKeyField;
				// Columns are rebuilt from scratch. Only key, caption, base column name, data
				// type, format, hidden, bound and width carry over; NullText, value lists and
				// styles are not copied.
				to.Columns.Clear();
				foreach (UltraGridColumn c in from.Columns)
				{
					UltraGridColumn n = new UltraGridColumn(c.Key, c.Header.Caption);
					n.BaseColumnName = c.BaseColumnName;
					n.DataType = c.DataType;
					n.Format = c.Format;
					n.Hidden = c.Hidden;
					n.IsBound = c.IsBound;
					n.Width = c.Width;
					to.Columns.Add(n);
				}
			}
		}
	}
}
