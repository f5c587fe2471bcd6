// Base of the grid's special boxes (group-by box, add-new box): view state, a box style and backup/commit.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class SpecialBoxBase : IStateManager, IDisposable
	{
		/// <summary>
		/// The layout the box belongs to. It is needed when BoxStyle is first created to register
		/// the style, and it is cleared on Dispose.
		/// </summary>
		internal UltraGridLayout lo;
		private StateBag viewState;
		private bool isTracking;
		private GridItemStyle boxStyle;
		/// <summary>
		/// A snapshot of the view-state entries taken by CreateBackup. It is restored by Rollback
		/// and dropped by Commit.
		/// </summary>
		private object backup;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				// The bag is created lazily. A bag created after tracking began starts tracking
				// too, so its changes are included in SaveViewState.
				if (this.viewState == null)
				{
					this.viewState = new StateBag();
					if (this.isTracking)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		[Browsable(false)]
		public bool IsTrackingViewState { get { return this.isTracking; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle BoxStyle
		{
			get
			{
				if (this.boxStyle == null)
				{
					// The style's role depends on the runtime type: AddNewBox for an add-new box,
					// GroupByBox for any other box, registered at priority 300. Without a layout
					// the style is not registered.
					this.boxStyle = new GridItemStyle(this.isTracking);
					if (this.lo != null)
						this.lo.AppStylingParticipant.PreRegisterStyle(this.boxStyle, null, this is AddNewBox ? GridStyleRole.AddNewBox : GridStyleRole.GroupByBox, 300);
				}
				return this.boxStyle;
			}
		}

		[Browsable(false)]
		public bool HasStyle { get { return this.boxStyle != null; } }

		/// <summary>
		/// Both objects are recreated lazily on next access, so Reset returns every setting to its
		/// default.
		/// </summary>
		public virtual void Reset()
		{
			this.viewState = null;
			this.boxStyle = null;
		}

		/// <summary>
		/// Source entries overwrite or add to this box's view state, but keys only this box holds
		/// are kept. The style is reset before copying, so none of its old settings survive.
		/// </summary>
		public virtual SpecialBoxBase CopyFrom(SpecialBoxBase source)
		{
			if (source == null || source == this)
				return this;
			if (source.viewState != null)
				foreach (string key in source.viewState.Keys)
					this.ViewState[key] = source.viewState[key];
			if (this.HasStyle)
				this.BoxStyle.Reset();
			if (source.HasStyle)
				this.BoxStyle.CopyFrom(source.BoxStyle);
			return this;
		}

		public virtual void TrackViewState()
		{
			this.isTracking = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
			if (this.boxStyle != null)
				((IStateManager)this.boxStyle).TrackViewState();
		}

		/// <summary>
		/// Expects the pair written by SaveViewState: index 0 is the view state and index 1 is the
		/// style state. A null slot is skipped.
		/// </summary>
		public virtual void LoadViewState(object savedState)
		{
			if (savedState == null)
				return;
			object[] state = (object[])savedState;
			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)this.BoxStyle).LoadViewState(state[1]);
		}

		public virtual object SaveViewState()
		{
			object vs = this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
			object st = this.boxStyle == null ? null : ((IStateManager)this.boxStyle).SaveViewState();
			// Returns null when neither part has state, so an unchanged box adds nothing to the
			// page's view state.
			if (vs == null && st == null)
				return null;
			return new object[] { vs, st };
		}

		[Browsable(false)]
		public virtual bool HasChanges
		{
			get { return (this.viewState != null && this.viewState.Count > 0) || (this.boxStyle != null && this.boxStyle.HasChanges); }
		}

		/// <summary>
		/// Snapshots the current view-state values; the style keeps its own backup. Rollback and
		/// Commit then act on both parts.
		/// </summary>
		public virtual void CreateBackup()
		{
			this.backup = this.SaveAll();
			if (this.boxStyle != null)
				this.boxStyle.CreateBackup();
		}

		public virtual void Commit()
		{
			this.backup = null;
			if (this.boxStyle != null)
				this.boxStyle.Commit();
		}

		/// <summary>
		/// The view state is rebuilt from the snapshot in a new bag, which starts tracking if
		/// tracking is on. Without a snapshot, only the style is rolled back.
		/// </summary>
		public virtual void Rollback()
		{
			if (this.backup != null)
			{
				this.viewState = null;
				foreach (System.Collections.DictionaryEntry e in (System.Collections.Hashtable)this.backup)
					this.ViewState[(string)e.Key] = e.Value;
				this.backup = null;
			}
			if (this.boxStyle != null)
				this.boxStyle.Rollback();
		}

		/// <summary>
		/// Copies every view-state key and value into a new table. With no bag yet, the table is
		/// empty.
		/// </summary>
		private System.Collections.Hashtable SaveAll()
		{
			System.Collections.Hashtable h = new System.Collections.Hashtable();
			if (this.viewState != null)
				foreach (string key in this.viewState.Keys)
					h[key] = this.viewState[key];
			return h;
		}

		/// <summary>
		/// Drops the style and the layout reference. Any later BoxStyle access creates an
		/// unregistered style.
		/// </summary>
		public virtual void Dispose()
		{
			this.boxStyle = null;
			this.lo = null;
		}

		bool IStateManager.IsTrackingViewState { get { return this.IsTrackingViewState; } }
		void IStateManager.TrackViewState() { this.TrackViewState(); }
		object IStateManager.SaveViewState() { return this.SaveViewState(); }
		void IStateManager.LoadViewState(object state) { this.LoadViewState(state); }
	}
}
