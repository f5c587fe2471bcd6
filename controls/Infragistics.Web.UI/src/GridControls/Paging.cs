/*
 * Adds page-by-page navigation to a grid. It keeps a page size and a zero-based page index,
 * narrows the data source's row window to one page when the grid binds, and renders a pager above
 * the content, below it, or both. Navigation arrives three ways: an async PageChange action, a
 * Page item command, or a query-string key read on load that pairs with the plain links rendered
 * for web crawlers. Each path stores the new index, and the PageIndex setter flags the grid to
 * clear records and rebind. Grid events are wired in EnsureHandledEvents and released in OnUnload.
 * Page state is written to the client for its script.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using Infragistics.Web.Shared;using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.GridControls
{
	#region Paging

	/// <summary>
	/// A behavior that provides Paging functionality for the WebDataGrid.
	/// </summary>
	/// 
	[LocalizedDescription("BHVRD_Paging")]
	[Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_Paging")]
	public class Paging : GridBehavior, IPaging, IBehaviorInterface, ITemplateBehavior, IRecordOffsetIndex, IInheritableBehavior, IHierarchicalBehavior
	{
		/// <summary>
		/// Gets behavior name that is also used for client initialization
		/// </summary>
		internal const string BehaviorName = "Paging";

		#region Constants

		/// <summary>
		/// Short state keys for the GetValue and SetValue calls below. Each property reads and
		/// writes under its own key, so two properties sharing a key would overwrite each other.
		/// </summary>
		private const string PAGESIZE = "P0";
		private const string PAGERMODE = "P1";
		private const string CURRENTINDEXCSSCLASS = "P2";
		private const string PAGELINKCSSCLASS = "P3";
		private const string PAGERCSSCLASS = "P4";
		
		private const string PAGE_INDEX = "P5";
		private const string PAGER_APPEARANCE = "P6";
		private const string ENABLE_AJAX_PAGING = "P7";

		private const string NEXT_PAGE_TEXT = "P8";
		private const string PREVIOUS_PAGE_TEXT = "P9";
		private const string FIRST_PAGE_TEXT = "P10";
		private const string LAST_PAGE_TEXT = "P11";

        private const string QUICK_PAGES = "P12";
        private const string ENABLE_INHERITANCE = "P13";

		/// <summary>
		/// Page index that both reset handlers restore.
		/// </summary>
		private const int DefaultPageIndex = 0;

		#endregion

		/// <summary>
		/// Set by OnPageIndexChanged and sent to the client as the pic property in
		/// SaveClientProperties.
		/// </summary>
		private bool _isPageIndexChanged;

        #region Inherited Methods & Props
        public override string Name
        {
            get { return Paging.BehaviorName; }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            // Toggling paging changes which rows belong on screen, so the grid is told to drop its
            // records and bind again. With no grid yet, only the flag is stored.
            set
            {
                base.Enabled = value;
                if (this.Grid != null)
                {
                    this.Grid.RequireDataBinding(true);
                    this.Grid.RequireRecordsClear = true;
                }
            }
        }

        #endregion

        #region Public Props & Private Fields

        #region Public Non-localized

		[DefaultValue(8)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_PAGER_P_PageSize")]
		public int PageSize
		{
			get
			{
				// Defaults to 8 rows when nothing has been stored.
				return (int)this.GetValue(PAGESIZE, 8);
			}
			set
			{
				// Zero and negative sizes are ignored without error, so this setter never stores a
				// size below 1, which CalculatePageCount divides by.
				if (value <= 0)
					return;

				this.SetValue(PAGESIZE, value);
                // Only an enabled behavior attached to a grid asks for rebinding; otherwise the
                // new size takes effect at the next bind.
                if (this.Enabled == true && this.Grid != null)
                    this.Grid.RequireDataBinding(true);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentPageSize
		{
			get 
			{ 
				// calc current page size
				int pageCount = this.PageCount;

				// Every page before the last is full, and so is any case with no data view. On the
				// last page the remainder is computed: 20 records at PageSize 8 give 3 pages, and
				// on index 2 the result is 20 - 2*8 = 4.
				if (this.PageIndex < pageCount - 1 ||
					this.DataView == null)
					return this.PageSize;

				// Custom binding supplies its own total count instead of asking the data adapter.
				int recordCount = this.Grid.CustomBinding ? this.Grid._customBindingRecordCount : this.DataView.DataAdapter.GetRecordCount();
				return recordCount -
					(pageCount - 1) * this.PageSize;
			}
		}

		#endregion

		#region Public Localized

		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_PAGER_P_PagerAppearance")]
		[DefaultValue( typeof( Infragistics.Web.UI.GridControls.PagerAppearance ), "Bottom" )]
		[NotifyParentProperty(true)]
		public PagerAppearance PagerAppearance
		{
			get
			{
                // Stored as an int and defaults to Bottom.
                return (PagerAppearance)this.GetValue(PAGER_APPEARANCE, (int)PagerAppearance.Bottom);
			}
			set
			{
                this.SetValue(PAGER_APPEARANCE, (int)value);
				// Re-runs the event wiring so the top and bottom render handlers match the new
				// appearance. The call returns early until the grid is ready.
				this.EnsureHandledEvents();
			}
		}

		[LocalizedDescription("LD_WDG_PAGER_P_PagerMode")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue( typeof( PagerMode ), "Numeric" )]
		[NotifyParentProperty(true)]
		public PagerMode PagerMode
		{
			get
			{
                return (PagerMode)this.GetValue(PAGERMODE, (int)PagerMode.Numeric);
			}
			set
			{
                this.SetValue(PAGERMODE, (int)value);
			}
		}

		[DefaultValue(0)]
		[LocalizedDescription("LD_WDG_PAGER_P_PageIndex")]
		[NotifyParentProperty(true)]
		public int PageIndex
		{
			get
			{
				// Zero-based. The setter does no range check: OnItemCommand checks its targets
				// against PageCount, while OnAction and OnLoad store whatever value arrives.
				return (int)this.GetValue(PAGE_INDEX, 0);
			}
			set
			{
                // If the user is in edit mode and the paging will change,
                // Cancel the edit and close the current cell to be edited before
                // rebinding will occur
                Activation activation = this.Grid != null ? this.Grid.Behaviors.GetBehavior<Activation>() : null;
                
                // Only a real change clears the active cell; setting the current index again
                // leaves activation as it is.
                if (activation != null && value != this.PageIndex)
                    activation.ActiveCell = null;

				// Read before storing, so the comparison below can tell whether the page actually
				// moved.
				int oldPageIndex = this.PageIndex;

				this.SetValue(PAGE_INDEX, value);
				// _doNotClearRecords lets CopyTo reset a copy's index without forcing its grid to
				// rebind. An unchanged index, a disabled behavior or a missing grid also skips the
				// rebind request.
				if (this.Enabled == true && this.Grid != null && !this._doNotClearRecords
						&& oldPageIndex != value)
				{
					this.Grid.RequireRecordsClear = true;
					this.Grid.RequireDataBinding(true);
				}
			}
		}


		[LocalizedDescription("LD_WDG_PAGER_P_PageCount")]
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PageCount
		{
			get
			{
				// Computed on every read from the current record count, so it follows the data
				// rather than a stored value.
				return this.CalculatePageCount();
			}
		}
		
		

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_PAGER_P_PagerCssClass")]
		public string PagerCssClass
		{
			get
			{
				return this.GetValue(PAGERCSSCLASS, string.Empty);
			}
			set
			{
				this.SetValue(PAGERCSSCLASS, value);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_WDG_PAGER_P_CurrentPageLinkCssClass")]
		[LocalizedCategory("LC_Appearance")]
		public string CurrentPageLinkCssClass
		{
			get
			{
				return this.GetValue(CURRENTINDEXCSSCLASS, string.Empty);
			}
			set
			{
				this.SetValue(CURRENTINDEXCSSCLASS, value);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_PAGER_P_PageLinkCssClass")]
		public string PageLinkCssClass
		{
			get
			{
				return this.GetValue( PAGELINKCSSCLASS, string.Empty );
			}
			set
			{
				this.SetValue(PAGELINKCSSCLASS, value);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("&gt;")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_PAGER_P_NextPageText")]
		public string NextPageText
		{
			// The defaults are HTML entities that RenderPageLink writes into its span as they are,
			// so the browser shows them as > and <.
			get { return this.GetValue(NEXT_PAGE_TEXT, "&gt;"); }
			set { this.SetValue(NEXT_PAGE_TEXT, value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue("&lt;")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_PAGER_P_PreviousPageText")]
		public string PreviousPageText
		{
			get { return this.GetValue(PREVIOUS_PAGE_TEXT, "&lt;"); }
			set { this.SetValue(PREVIOUS_PAGE_TEXT, value); }
		}

		[DefaultValue("&lt;&lt;")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_PAGER_P_FirstPageText")]
		public string FirstPageText
		{
			get { return this.GetValue(FIRST_PAGE_TEXT, "&lt;&lt;"); }
			set { this.SetValue(FIRST_PAGE_TEXT, value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue("&gt;&gt;")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_PAGER_P_LastPageText")]
		public string LastPageText
		{
			get { return this.GetValue(LAST_PAGE_TEXT, "&gt;&gt;"); }
			set { this.SetValue(LAST_PAGE_TEXT, value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_PAGER_P_QuickPages")]
		public int QuickPages
		{
			// Number of page links shown on each side of the current page by RenderNumericPager; 0
			// shows every page.
			get { return this.GetValue(QUICK_PAGES, 0); }
			set { this.SetValue(QUICK_PAGES, value); }
		}

        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
        public bool EnableInheritance
        {
            get { return this.GetValue(ENABLE_INHERITANCE, false); }
            set { this.SetValue(ENABLE_INHERITANCE, value); }
        }
		#endregion

        #endregion

        #region Private Fields

		/// <summary>
		/// Taken from the grid at the start of RenderPager. Both RenderPageLink overloads read it,
		/// so they depend on RenderPager having run first.
		/// </summary>
		private Infragistics.Web.UI.Framework.AppStyling.StyleBot _styleBot;
		
		#region Event Delegates

		/// <summary>
		/// Each handler is kept so the same delegate can be removed later. A null field means that
		/// event is not subscribed, which lets EnsureHandledEvents run many times without adding
		/// duplicates.
		/// </summary>
		private GridBehaviorEvents.BeforeContentRenderHandler _beforeContentEvent;
		private GridBehaviorEvents.AfterContentRenderHandler _afterContentEvent;
		private GridBehaviorEvents.DataBindingHandler _dataBinding;
		private GridBehaviorEvents.DataBoundHandler _dataBound;
		private GridBehaviorEvents.ResetToDefaultHandler _resetToDefault;
		private GridBehaviorEvents.PartialResetToDefaultHandler _partialResetToDefault;

		#endregion

		/// <summary>
		/// Cache filled on the first read of DataView.
		/// </summary>
		private DataSourceObjectView _dataView;
		private Delegate _pageIndexChangedDlg;

		#endregion


		#region Private Methods

		protected override void OnLoad()
		{
			// Events are wired first so the render and binding handlers are in place for this
			// request.
			this.EnsureHandledEvents();

			// Load the paging in the session only at browser time.
			if (!this.Grid.RunBot.DesignMode)
			{
				// This is the same key that RenderSeoPageLink writes into its hrefs: a grid whose
				// ClientID is grid1 reads grid1_page=3 and moves to index 3.
				string pagingQueryStringKey = string.Format("{0}_page", this.Grid.ClientID);
				string pageIndex = this.Grid.Page.Request.QueryString[pagingQueryStringKey];
				int pageIndexInt;
				// A missing or non-numeric value leaves the page index untouched. A parsed number
				// is stored without being checked against PageCount.
				if (!string.IsNullOrEmpty(pageIndex) && int.TryParse(pageIndex, out pageIndexInt))
				{
					this.PageIndex = pageIndexInt;
				}
			}
		}

		private void EnsureHandledEvents()
		{
			// Nothing is wired without a grid, while a runtime grid is still initializing, or
			// while paging is disabled. The PagerAppearance setter calls this again later.
			if (this.Grid == null ||
				(this.Grid.IsInitialized == false && this.Grid.RunBot.DesignMode == false) ||
				this.Enabled == false)
				return;


			// Top or Both needs the before-content handler. Switching to Top alone also removes a
			// bottom handler left over from an earlier setting.
			if (this.PagerAppearance == PagerAppearance.Top ||
				this.PagerAppearance == PagerAppearance.Both)
			{
				if (this._beforeContentEvent == null)
				{
					this._beforeContentEvent = new GridBehaviorEvents.BeforeContentRenderHandler(RenderTop);
					this.Grid.BehaviorEvents.BeforeContentRender += this._beforeContentEvent;
				}

				if (this.PagerAppearance == PagerAppearance.Top)
				{
					if (this._afterContentEvent != null)
					{
						this.Grid.BehaviorEvents.AfterContentRender -= this._afterContentEvent;
						this._afterContentEvent = null;
					}
				}
			}

			// Mirror of the block above for the bottom pager: Bottom alone removes a leftover top
			// handler.
			if (this.PagerAppearance == PagerAppearance.Bottom ||
				this.PagerAppearance == PagerAppearance.Both)
			{
				if (this._afterContentEvent == null)
				{
					this._afterContentEvent = new GridBehaviorEvents.AfterContentRenderHandler(RenderBottom);
					this.Grid.BehaviorEvents.AfterContentRender += this._afterContentEvent;
				}

				if (this.PagerAppearance == PagerAppearance.Bottom)
				{
					if (this._beforeContentEvent != null)
					{
						this.Grid.BehaviorEvents.BeforeContentRender -= this._beforeContentEvent;
						this._beforeContentEvent = null;
					}
				}
			}

			// The binding, bound and reset handlers are needed whatever the appearance, and each
			// is added only once.
			if (this._dataBinding == null)
			{
				this._dataBinding = new GridBehaviorEvents.DataBindingHandler(DataBinding);
				this.Grid.BehaviorEvents.DataBinding += this._dataBinding;
			}

			if (this._dataBound == null)
			{
				this._dataBound = new GridBehaviorEvents.DataBoundHandler(DataBound);
				this.Grid.BehaviorEvents.DataBound += this._dataBound;
			}
			if (this._resetToDefault == null)
			{
				this._resetToDefault = new GridBehaviorEvents.ResetToDefaultHandler(BehaviorEvents_ResetToDefault);
				this.Grid.BehaviorEvents.ResetToDefault += this._resetToDefault;
			}

			if (this._partialResetToDefault == null)
			{
				this._partialResetToDefault = new GridBehaviorEvents.PartialResetToDefaultHandler(this.BehaviorEvents_PartialResetToDefault);
				this.Grid.BehaviorEvents.PartialResetToDefault += this._partialResetToDefault;
			}
		}

		/// <summary>
		/// Removes every handler EnsureHandledEvents may have added and nulls its field, so a later
		/// EnsureHandledEvents call subscribes afresh.
		/// </summary>
		private void DisconnectEvents()
		{
			if (this._beforeContentEvent != null)
			{
				this.Grid.BehaviorEvents.BeforeContentRender -= this._beforeContentEvent;
				this._beforeContentEvent = null;
			}

			if (this._afterContentEvent != null)
			{
				this.Grid.BehaviorEvents.AfterContentRender -= this._afterContentEvent;
				this._afterContentEvent = null;
			}

			if (this._dataBinding != null)
			{
				this.Grid.BehaviorEvents.DataBinding -= this._dataBinding;
				this._dataBinding = null;
			}

			if (this._resetToDefault != null)
			{
				this.Grid.BehaviorEvents.ResetToDefault -= this._resetToDefault;
				this._resetToDefault = null;
			}

			if (this._partialResetToDefault != null)
			{
				this.Grid.BehaviorEvents.PartialResetToDefault -= this._partialResetToDefault;
				this._partialResetToDefault = null;
			}

			if (this._dataBound != null)
			{
				this.Grid.BehaviorEvents.DataBound -= this._dataBound;
				this._dataBound = null;
			}
		}

		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);
			// Adds the paging client script after the base behavior's scripts.
			scriptReferences.Add(this.ControlRunBot.ResolveScriptReference(
				"Infragistics.Web.UI.GridControls.WebDataGrid.js",
				"Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
				"igWebDataGridPaging.js"));
		}

		protected override void OnUnload()
		{
			// unregister our global events
			this.DisconnectEvents();
		}

        #region AppStyling Support

		protected override int GetRoleCount()
		{
			// pager, page-current, page-link
			return 3;
		}

        /// <summary>
        /// Order matters. Index 0 styles the pager div in RenderPager, 1 the current page link and
        /// 2 the other links, matching properIndex in RenderPageLink and the indexes passed to
        /// ResolveCssClass.
        /// </summary>
        private readonly RoleInfo[] _roleInfos =
            new RoleInfo[] 
            {
                new RoleInfo("Pager", -1, null, 0),
                new RoleInfo("PageCurrent", -1, null, 100),
                new RoleInfo("PageLink", -1, null, 0)
            };
        protected override RoleInfo GetRoleInfo(int index)
        {
            // An out-of-range index gives null instead of throwing; the callers here only pass 0,
            // 1 or 2.
            if (index < 0 || index >= this.GetRoleCount())
                return null;

            return this._roleInfos[index];
        }

		#endregion

        protected override bool RequiresDataBinding
        {
            get
            {
                // Paging always reports that it needs data binding.
                return true;
            }
        }
		#endregion // Private Methods
		#region Protected Methods

		/// <summary>
		/// Rebinds the grid to it's datasource using 
		/// the current paging values and the settings of the datasource itself
		/// </summary>
		protected void RebindGrid()
		{
			// need to reload all views
			this.Grid.RequireRecordsClear = true;
			// need to rebind 
			this.Grid.DataBind();
		}

		/// <summary>
		/// Render the top pager.
		/// </summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">The event args.</param>
		protected virtual void RenderTop(object sender, RenderEventArgs e)
		{
			HtmlTextWriter writer = e.Writer;

			// Marks this pager as the top one in the output, so the top and bottom copies can be
			// told apart when both are rendered.
			this.Grid.RunBot.AddXAttribute(writer, "mkr", "pager_top");

			this.RenderPager(writer, PagerAppearance.Top);
		}

		/// <summary>
		/// Render the bottom pager.
		/// </summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">The event args.</param>
		protected virtual void RenderBottom(object sender, RenderEventArgs e)
		{
			HtmlTextWriter writer = e.Writer;

			this.Grid.RunBot.AddXAttribute(writer, "mkr", "pager_bottom");

			this.RenderPager(writer, PagerAppearance.Bottom);
		}


		/// <summary>
		/// Performs the rendering of the pager
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="appearance"></param>
		protected virtual void RenderPager(HtmlTextWriter writer,
			PagerAppearance appearance)
		{
			// Captured first because the link renderers called below use it.
			this._styleBot = this.Grid.RunBot.StyleBot;


			if (!this.Grid.RunBot.DesignMode)
			{
				// At runtime, a grid without a pageable data view gets only a message and no pager
				// div. Design mode skips this check, so a sample pager still renders with the 5
				// pages CalculatePageCount reports there.
				if (this.DataView == null ||
					this.DataView.CanPage == false)
				{
					writer.Write(SR.GetString("WDG_B_P_PagingNotSupported"));
					return;
				}
			}

			// Role 0 is the Pager role; its style class is merged with PagerCssClass.
			RoleInfo roleInfo = this.GetRoleInfo(0);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, this._styleBot.GetStyleClassString(roleInfo.Index, this.PagerCssClass));
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			// Web crawlers always get the anchor-based pager, ahead of any template or PagerMode.
			// The other pagers write spans without hrefs.
			if (this.Grid.RunBot.UserAgent.IsWebCrawler())
				this.RenderSeoPager(writer);
			else if (this.HasPagerTemplate)
			{
				// With a template, each side renders its own container instance, filled by
				// InstantiateTemplates.
				if (appearance == PagerAppearance.Top)
					this.PagerTemplateContainerTop.RenderControl(writer);
				else
					this.PagerTemplateContainerBottom.RenderControl(writer);
			}
			else
			{
				// A PagerMode outside these four cases leaves the div empty.
				switch (this.PagerMode)
				{
					case PagerMode.Numeric:
						RenderNumericPager(writer);
						break;
					case PagerMode.NumericFirstLast:
						RenderNumericFirstLastPager(writer);
						break;
					case PagerMode.NextPrevious:
						RenderNextPreviousPager(writer, false);
						break;
					case PagerMode.NextPreviousFirstLast:
						RenderNextPreviousPager(writer, true);
						break;
				}
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// Renders a pager for SEO-friendly paging.
		/// </summary>
		/// <param name="writer"></param>
		protected virtual void RenderSeoPager(HtmlTextWriter writer)
		{
			// all pages
			int pageCount = this.CalculatePageCount();
			int currentPageIndex = this.PageIndex;

			// Every page gets its own link, so the output grows with the page count. The current
			// page is written as plain text.
			for (int i = 0, pageEnd = pageCount - 1; i <= pageEnd; i++)
			{
				this.RenderSeoPageLink(writer, i, i == currentPageIndex);
				if (i < pageCount - 1)
					writer.Write("&nbsp;");
			}
		}

		/// <summary>
		/// Renders a Numeric pager.
		/// </summary>
		/// <param name="writer"></param>
		/// <remarks>
		/// This pager mode presents page numbers in sequence from first to last page and allows for easy navigation. If there are more pages than can be shown because
		/// they do not fit the width of the data grid, an ellipsis ("...") is shown to indicate more pages exist but should be shown. If necessary, you should increase
		/// the WebDataGrid's width to accommodate more ages or choose another paging mode.
		/// </remarks>
		protected virtual void RenderNumericPager(HtmlTextWriter writer)
		{
			int quick = this.QuickPages;

			int pageCount = this.CalculatePageCount();
			int curentPageIndex = this.PageIndex;
			// The window spans QuickPages on each side of the current page. With QuickPages 2,
			// current index 5 and 10 pages, start is 3 and end is 7: pages 4 to 8 show, with an
			// ellipsis to index 2 before them and to index 8 after. Because of the strict <, index
			// 2 with QuickPages 2 keeps start at 0.
			int start = quick > 0 && quick < curentPageIndex ? curentPageIndex - quick : 0;
			int end = quick > 0 && curentPageIndex + quick < pageCount - 1 ? curentPageIndex + quick : pageCount - 1;

			// The leading ellipsis links to the page just before the window.
			if (start > 0)
			{
				this.RenderPageLink(writer, "...", start - 1, false);
				writer.Write("&nbsp;");
			}

			for (int i = start; i <= end; i++)
			{
				this.RenderPageLink(writer, i, i == curentPageIndex);
				// The separator is skipped only after the last page overall, so a window that ends
				// early gets one here and another before the trailing ellipsis.
				if (i < pageCount - 1)
					writer.Write("&nbsp;");
			}

			// The trailing ellipsis links to the first page after the window.
			if (end < pageCount - 1)
			{
				writer.Write("&nbsp;");
				this.RenderPageLink(writer, "...", end + 1, false);
			}
		}

		/// <summary>
		/// Renders a NumericFirstLast pager.
		/// </summary>
		/// <param name="writer"></param>
		/// <remarks>
		/// This pager mode presents first and last page links "&lt;&lt;" and "&gt;&gt;" (customizable via FirstPageText and LastPageText properties) and numbers in
		/// sequence from first to last and allows for easy navigation. If there are more pages than can be shown because they do not fit the width of the data grid, an
		/// ellipsis ("...") is shown to indicate more pages exist but should be shown. If necessary, you should increase the WebDataGrid's width to accommodate more pages
		/// or choose another paging mode.
		/// </remarks>
		protected virtual void RenderNumericFirstLastPager(HtmlTextWriter writer)
		{
			int pageCount = this.CalculatePageCount();
			int currentPageIndex = this.PageIndex;
			// The first link appears on any page but the first, and the last link on any page but
			// the last. With a single page neither shows and only the numeric pager remains.
			bool prevMore = currentPageIndex > 0;
			bool nextMore = currentPageIndex < pageCount - 1;

			if (prevMore)
			{
				this.RenderPageLink(writer, this.FirstPageText, 0, false);
				writer.Write("&nbsp;");
			}

			// Reuses the numeric pager, so QuickPages applies here too.
			this.RenderNumericPager(writer);

			if (nextMore)
			{
				writer.Write("&nbsp;");
				this.RenderPageLink(writer, this.LastPageText, pageCount - 1, false);
			}
		}

		/// <summary>
		/// Renders a NextPrevious and NextPreviousFirstLast pager
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="renderFirstLast"></param>
		/// <remarks>
		/// <para>The NextPrevious pager mode presents the previous and next page links "&lt;" and "&gt;" (customizable via NextPageText and PreviousPageText
		/// properties) and allows for easy navigation. The "%lt;" link is presented for all pages except for the first and provides navigation to the previous page. The
		/// "&gt;" link is presented for all pages except for the last and provides navigation to the next page.</para>
		/// <para>The NextPreviousFirstLast pager mode presents previous, next, first and last page links "&lt;", "&gt;" "&lt;&lt;" and "&gt;&gt;" (customizable via
		/// NextPageText, PreviousPageText, FirstPageText and LastPageText properties) and allows for easy navigation. The "&lt;" link is presented for all pages except for
		/// the first and provides navigation to the previous page. The "&lt;&lt;" link is presented for all pages except for the first and provides navigation to the
		/// first page. The "&gt;" link is presented for all pages except for the last and provides navigation to the next page. The "&gt;&gt;" link is presented for all
		/// pages except for the last and provides navigation to the last page.</para>
		/// </remarks>
		protected virtual void RenderNextPreviousPager(HtmlTextWriter writer, bool renderFirstLast)
		{
			int pageCount = this.CalculatePageCount();
			// With 0 or 1 pages there is nowhere to move, so nothing is written.
			if (pageCount < 2)
				return;

			int currentPageIndex = this.PageIndex;
			// With 5 pages: index 0 shows only next (and last), index 4 only first and previous,
			// and index 2 all four.
			bool prevMore = currentPageIndex > 0;
			bool nextMore = currentPageIndex < pageCount - 1;

			if (prevMore)
			{
				if (renderFirstLast)
				{
					this.RenderPageLink(writer, this.FirstPageText, 0, false);
					writer.Write("&nbsp;");
				}

				this.RenderPageLink(writer, this.PreviousPageText, currentPageIndex - 1, false);
				// The separator between previous and next is written only when both appear.
				if (nextMore)
					writer.Write("&nbsp;");
			}

			if (nextMore)
			{
				this.RenderPageLink(writer, this.NextPageText, currentPageIndex + 1, false);
				if (renderFirstLast)
				{
					writer.Write("&nbsp;");
					this.RenderPageLink(writer, this.LastPageText, pageCount - 1, false);
				}
			}
		}

		/// <summary>
		/// Renders a SEO-friendly page link.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="index"></param>
		/// <param name="current"></param>
		protected virtual void RenderSeoPageLink(HtmlTextWriter writer, int index, bool current)
		{
			// The current page is written as text without a link; every other page gets an href.
			if (current)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write(index + 1);
				writer.RenderEndTag();
			}
			else
			{
				// just navigate to the page path?GridClientID_page=XX link
				string link = string.Format( "{0}?{1}_page={2}",
					this.Grid.Page.Request.Url.AbsolutePath,
					this.Grid.ClientID,
					index);

				// The query key matches the one OnLoad reads, so following the link loads the grid
				// on that page. The index is zero-based while the visible number is index + 1.
				writer.AddAttribute(HtmlTextWriterAttribute.Href, link);
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(index + 1);
				writer.RenderEndTag();
			}
		}

		/// <summary>
		/// Renders a numeric page link.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="index"></param>
		/// <param name="current"></param>
		/// <remarks>This is the numeric overload of this method and renders the page link as just its number.</remarks>
		protected virtual void RenderPageLink(HtmlTextWriter writer, int index, bool current)
		{
			int properIndex;
			string properClass;
			if (current)
			{
				// 1 and 2 select the PageCurrent and PageLink roles in _roleInfos.
				properIndex = 1;
				properClass = this.CurrentPageLinkCssClass;
			}
			else
			{
				properIndex = 2;
				properClass = this.PageLinkCssClass;
			}

			// The idx attribute carries the zero-based target index while the visible text is one
			// higher, so index 0 shows as 1.
			this.Grid.RunBot.AddXAttribute(writer, "idx", index.ToString());
			RoleInfo roleInfo = this.GetRoleInfo(properIndex);
			properClass = this._styleBot.GetStyleClassString(roleInfo.Index, properClass);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, properClass);
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.Write(index + 1);
			writer.RenderEndTag();
		}


		/// <summary>
		/// Renders a named page link.
		/// </summary>
		protected virtual void RenderPageLink(HtmlTextWriter writer, string text, int index, bool current)
		{
			int properIndex;
			string properClass;
			if (current)
			{
				properIndex = 1;
				properClass = this.CurrentPageLinkCssClass;
			}
			else
			{
				properIndex = 2;
				properClass = this.PageLinkCssClass;
			}

			// For text links such as ellipses and arrows, idx holds the page they lead to; the
			// previous link on index 3 carries idx 2.
			this.Grid.RunBot.AddXAttribute(writer, "idx", index.ToString());
			RoleInfo roleInfo = this.GetRoleInfo(properIndex);
			properClass = this._styleBot.GetStyleClassString(roleInfo.Index, properClass);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, properClass);
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.Write(text);
			writer.RenderEndTag();
		}

		protected override void WriteClientOnlyProperty(string name, object prop)
		{
			base.WriteClientOnlyProperty(name, prop);
		}


		#endregion // Protected Methods
		#region GridBehaviorEvents handlers

		private void DataBound(object sender, EventArgs e)
		{
			// A bind that yields no rows on a later page moves to the last existing page: 17
			// records at PageSize 8 with index 3 becomes index 2, and the setter then requests
			// another bind. An empty first page is left alone.
			if (this.Grid.Rows.Count == 0 && this.PageIndex > 0)
			{
				this.PageIndex = this.PageCount - 1;
			}
		}

		private void DataBinding(object sender, EventArgs e)
		{
			if (this.Enabled == false)
				return;

            // Narrows the data source to one page by shifting its start row by PageIndex *
            // PageSize, on top of any start it already had.
            DataSourceObject dso = this.DataView.OwnerDataSource;
            int oldStartRowIndex = dso.StartRowIndex;
            dso.StartRowIndex += (this.PageIndex * this.PageSize);
			// With PageSize 8 and index 2, a start of 0 becomes 16. If MaximumRows was 100, then
			// 24 < 100 and the limit becomes 24 - 16 = 8. If it was 20, the test 24 < 20 fails;
			// since the old start was 0 and 20 > 8, the limit becomes 8. A non-positive limit is
			// replaced by PageSize.
			if (dso.MaximumRows > 0)
			{
				if ((this.PageIndex + 1) * this.PageSize < oldStartRowIndex + dso.MaximumRows)
				{
                    dso.MaximumRows = (this.PageIndex + 1) * this.PageSize -
                        dso.StartRowIndex;
				}
				else if (oldStartRowIndex == 0 && dso.MaximumRows > this.PageSize)
				{
                    dso.MaximumRows = this.PageSize;
				}
			}
			else
			{
                dso.MaximumRows = this.PageSize;
			}
		}




		#endregion // GridBehaviorEvents handlers

		private DataSourceObjectView DataView
		{
			get
			{
				// The first successful lookup is cached for the behavior's lifetime. With no grid
				// yet, nothing is cached and null is returned, so a later read can try again.
				if (this._dataView == null)
				{
					if (this.Grid == null)
						return null;

					this._dataView = this.Grid.GetDataView();
				}

				return this._dataView;
			}
		}

		private int CalculatePageCount()
		{
			WebDataGrid grid = this.Grid;
			if (grid == null)
				return 0;

			// Design mode shows a fixed five-page sample.
			if (grid.RunBot.DesignMode)
				return 5;

			DataSourceObjectView dataView = grid.GetDataView();
			if (dataView == null || dataView.DataAdapter == null)
				return 0;

			// Custom binding supplies the total; a negative count gives 0 pages.
			int recordCount = this.Grid.CustomBinding ? this.Grid._customBindingRecordCount : dataView.DataAdapter.GetRecordCount();
			if (recordCount < 0)
				return 0;

			// Rounds up and never gives 0 for a non-negative count. 20 records at size 8 give 20/8
			// = 2, plus 1 for the remainder 4, so 3; 16 give exactly 2; 0 records give 0, then 1,
			// so an empty source still has one page.
			int pageCount = recordCount / this.PageSize;
			if (pageCount <= 0 || recordCount % this.PageSize > 0)
				pageCount++;

			return pageCount;
		}
		
		private void BehaviorEvents_ResetToDefault(object sender, EventArgs e)
		{
			// Both full and partial resets return to the first page through the setter, which
			// requests a rebind only when the index actually changes.
			this.PageIndex = DefaultPageIndex;
		}

		private void BehaviorEvents_PartialResetToDefault(object sender, EventArgs e)
		{
			this.PageIndex = DefaultPageIndex;
		}


		#region ClientSide Support

		protected override void SaveClientProperties()
		{
			base.SaveClientProperties();

			// These core values always go to the client: index, count, size, appearance and the
			// changed flag set by OnPageIndexChanged.
			this.WriteClientOnlyProperty("pi", this.PageIndex);
			this.WriteClientOnlyProperty("pc", this.PageCount);
			this.WriteClientOnlyProperty("ps", this.PageSize);
			this.WriteClientOnlyProperty("pa", this.PagerAppearance);
			this.WriteClientOnlyProperty("pic", this._isPageIndexChanged);

            // Client rendering also needs what it takes to draw the pager in the browser: mode,
            // quick-page window, link texts, and the resolved classes for roles 1 and 2.
            if (this.Grid.EnableClientRendering)
            {
                this.WriteClientOnlyProperty("pcus", this.PagerTemplate != null);
                this.WriteClientOnlyProperty("pm", this.PagerMode);
                this.WriteClientOnlyProperty("pqp", this.QuickPages);
                this.WriteClientOnlyProperty("pnxtTxt", this.NextPageText);
                this.WriteClientOnlyProperty("pprvTxt", this.PreviousPageText);
                this.WriteClientOnlyProperty("pfstTxt", this.FirstPageText);
                this.WriteClientOnlyProperty("plstTxt", this.LastPageText);
                if (this.Grid != null && this.Grid.RunBot != null && this.Grid.RunBot.StyleBot != null)
                {
                    this.WriteClientOnlyProperty("pcp", this.ResolveCssClass(this.CurrentPageLinkCssClass, 1));
                    this.WriteClientOnlyProperty("plp", this.ResolveCssClass(this.PageLinkCssClass, 2));
                }
            }
		}

		#endregion // ClientSide Support

		#region PageIndexChanged

		/// <summary>
		/// Occurs after the PageIndex has changed.
		/// </summary>
		public event PageIndexChangedHandler PageIndexChanged
		{
			add
			{
				// Handlers go straight onto the grid's PageIndexChanged event, so adding one
				// requires a grid.
				this.Grid.PageIndexChanged += value;
			}

			remove
			{
				this.Grid.PageIndexChanged -= value;
			}
		}

		#region HasPageIndexChanged

		/// <summary>
		/// Gets whether the PageIndexChanged event has any event handlers
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasPageIndexChanged
		{
			get
			{
				// The grid's handler list is checked first. Without a grid, a hierarchical grid
				// owner or a Band owner is asked instead, and any other case reports false.
				if(this.Grid != null)
					return this.Grid.GridEvents[WebDataGrid.EventPageChangedID] != null;
				else if (this.OwnerCollection != null && 
					typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.OwnerCollection.Owner.GetType()))
				{
						return ((WebHierarchicalDataGrid)this.OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventPageChangedID] != null;
				}
				else if (this.OwnerCollection != null && 
					this.OwnerCollection.Owner.GetType() == typeof(Band))
				{
					return ((Band)this.OwnerCollection.Owner).BehaviorEvents[Band.EventPageChangedID] != null;
				}
				return false;
			}
		}

		#endregion // HasPageIndexChanged

		/// <summary>
		/// Occurs after the PageIndex has changed
		/// </summary>
		/// <param name="oldIndex"></param>
		public void OnPageIndexChanged(int oldIndex)
		{
			if (this.HasPageIndexChanged)
			{
				// The stored handler is called directly, with the grid as sender and the old index
				// in the args.
				PagingEventArgs ea = new PagingEventArgs(oldIndex);
				((PageIndexChangedHandler)this.Grid.GridEvents[WebDataGrid.EventPageChangedID])(this.Grid, ea);
			}
			// Set whether or not any handler ran, then sent to the client as pic.
			this._isPageIndexChanged = true;
		}
		#endregion // PageIndexChanged

		#region AJAX Support

		/// <summary>
		/// Called to handle events from the server
		/// </summary>
		/// <param name="actionType"></param>
		/// <param name="id"></param>
		/// <param name="value"></param>
		protected override void OnAction(string actionType, object id, object value, object tag)
		{
			base.OnAction(actionType, id, value, tag);

			if (actionType == "PageChange")
			{
				int oldPageIndex = this.PageIndex;
				// A null value means page 0.
				int newPageIndex = 0;
				
				if (value != null)
					newPageIndex = (int)value;

				// Only a real move triggers work, in this order: store the new index (which flags
				// a rebind), drop cached data if the grid keeps it in view state, raise
				// PageIndexChanging with the old index, rebind, then raise PageIndexChanged. The
				// changing handlers therefore already see the new PageIndex; the old one is in
				// their args.
				if (oldPageIndex != newPageIndex)
				{
					this.PageIndex = newPageIndex;
					
                    if (this.Grid.EnableDataViewState)
                        this.Grid.InvalidateDataSource();
					

					this.OnPageIndexChanging(oldPageIndex);
					this.RebindGrid();
					this.OnPageIndexChanged(oldPageIndex);
				}
			}
		}

		protected override void OnCallbackCreated(CallbackObject callbackObject)
		{
			base.OnCallbackCreated(callbackObject);

			// never just rendering the data records when doing a partial async post back for the paging behavior
			this.Grid.RequestFullAsyncRender();
		}

		#endregion // AJAX Support

		#region Commands Support


		protected override bool OnItemCommand(object source, HandleCommandEventArgs args)
		{
			if (args.CommandName == "Page")
			{
				// Any Page command is marked handled, even one whose argument is not a string;
				// such commands still fall through to the base.
				args.Handled = true;

				if (args.CommandArgument is string)
				{
					
                    if (this.Grid.EnableDataViewState)
                        this.Grid.InvalidateDataSource();
					

					switch((string)args.CommandArgument)
					{
						case "Next":
							// Next and Prev stop at the ends and rebind only when they move.
							if (this.PageIndex < this.PageCount - 1)
							{
								this.PageIndex++;
								this.RebindGrid();
							}
							break;
						case "Prev":
							if (this.PageIndex > 0)
							{
								this.PageIndex--;
								this.RebindGrid();
							}
							break;
						case "Last":
							// Last and First rebind even if the grid is already on that page.
							this.PageIndex = this.PageCount - 1;
							this.RebindGrid();
							break;
						case "First":
							this.PageIndex = 0;
							this.RebindGrid();
							break;
						default:
							// int.TryParse sets index to 0 when parsing fails, so an unrecognised
							// argument goes to the first page if at least one page exists. A
							// parsed number outside 0..PageCount-1 is ignored.
							int index = -1;
							int.TryParse((string)args.CommandArgument, out index);

							if (index >= 0 && index < this.PageCount)
							{
								this.PageIndex = index;
								this.RebindGrid();
							}
							break; 

					}

					// Every string argument counts as handled, whether or not the page moved.
					return true;
				}
			}

			return base.OnItemCommand(source, args);
		}

		#endregion // Commands Support

        #region Client Events

		/// <summary>
		/// Gets reference to the Paging behavior client element used
		/// to specify client event handler functions
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PagingClientEvents PagingClientEvents
		{
			get
			{
				// Null when the client events object is of another type.
				return this.ClientEvents as PagingClientEvents;
			}
		}

		/// <summary>
		/// Overridden. Factory method for creating behavior specific client event instance.
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new PagingClientEvents(this.Grid, this, this.IsTrackingViewState);
		}

        #endregion // Client Events

        #region IPaging Members
        		

		#region PageIndexChanging

		/// <summary>
		/// Backing store for the explicit IPaging.PageIndexChanging event. In this class only
		/// OnAction raises it, through OnPageIndexChanging.
		/// </summary>
		private event PageIndexChangingHandler _pageIndexChanging;

		event PageIndexChangingHandler IPaging.PageIndexChanging
		{
			add
			{
				this._pageIndexChanging += value;
			}
			remove
			{
				this._pageIndexChanging -= value;
			}
		}
		

		/// <summary>
		/// Occurs before the PageIndex is about to change
		/// </summary>
		/// <param name="oldIndex"></param>
		private void OnPageIndexChanging(int oldIndex)
		{
			if (this._pageIndexChanging != null)
			{
				PagingEventArgs ea = new PagingEventArgs(oldIndex);

				// Raised with the grid as sender and the previous index in the args.
				this._pageIndexChanging(Grid, ea);
			}
		}
		#endregion // PageIndexChanging
        
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public ITemplate PagerTemplate
		{
			get { return this._pagerTemplate; }
			set
			{
				this._pagerTemplate = value;
			}
		}

		/// <summary>
		/// Template set in markup or copied from another behavior; the two containers below hold
		/// its top and bottom instances.
		/// </summary>
		private ITemplate _pagerTemplate;
		private TemplateContainer _pagerTemplateContainerTop;
		private TemplateContainer _pagerTemplateContainerBottom;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TemplateContainer PagerTemplateContainerTop
		{
			get
			{
				// Created on first read, and that read alone makes HasPagerTemplate true.
				if (this._pagerTemplateContainerTop == null)
					this._pagerTemplateContainerTop = new TemplateContainer(this);
				return this._pagerTemplateContainerTop;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TemplateContainer PagerTemplateContainerBottom
		{
			get
			{
				if (this._pagerTemplateContainerBottom == null)
					this._pagerTemplateContainerBottom = new TemplateContainer(this);
				return this._pagerTemplateContainerBottom;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("PagerTemplateContainer is obsolete. Left for backward compatibility. It simply refers to PagerTemplateContainerBottom. Please change your logic to refer to PagerTemplateContainerTop and/or PagerTemplateContainerBottom.", false)]
		public TemplateContainer PagerTemplateContainer
		{
			get
			{
				return this.PagerTemplateContainerBottom;
			}
		}
		
		/// <summary>
		/// When true, the PageIndex setter stores the value without requesting record clearing or
		/// rebinding. CopyTo raises it around its reset.
		/// </summary>
		internal bool _doNotClearRecords;
        
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		public bool HasPagerTemplate
		{
			get
			{
				// Reports whether a container exists, not whether PagerTemplate is set;
				// RenderPager uses it to choose template rendering.
				return this._pagerTemplateContainerTop != null || this._pagerTemplateContainerBottom != null;
			}
		}

		#region ITemplateBehavior Members

		public string[] GetTemplateNames()
		{
			return new string[] { "PagerTemplate", SR.GetString("PagerTemplate") };
		}

		public void InstantiateTemplates()
		{
			// Instantiates only when no container exists yet. Reading a container property creates
			// it, so the first run makes HasPagerTemplate true and later runs skip this branch.
			if (!this.HasPagerTemplate && this.PagerTemplate != null)
			{
				// Each side gets its own instance of the template, added to the grid's template
				// container control and data-bound at once.
				if (this.PagerAppearance == PagerAppearance.Top || this.PagerAppearance == PagerAppearance.Both)
				{
					this.PagerTemplateContainerTop.Controls.Clear();
					this.PagerTemplate.InstantiateIn(this.PagerTemplateContainerTop);
					this.Grid.TemplateContainerControl.Controls.Add(this.PagerTemplateContainerTop);
					this.PagerTemplateContainerTop.DataBind();
				}
				if (this.PagerAppearance == PagerAppearance.Bottom || this.PagerAppearance == PagerAppearance.Both)
				{
					this.PagerTemplateContainerBottom.Controls.Clear();
					this.PagerTemplate.InstantiateIn(this.PagerTemplateContainerBottom);
					this.Grid.TemplateContainerControl.Controls.Add(this.PagerTemplateContainerBottom);
					this.PagerTemplateContainerBottom.DataBind();
				}				
			}
			else if (this.HasPagerTemplate && this.PagerTemplate == null)
			{
				if (this.PagerAppearance == PagerAppearance.Top || this.PagerAppearance == PagerAppearance.Both)
					this.PagerTemplateContainerTop.Controls.Clear();
				if (this.PagerAppearance == PagerAppearance.Bottom || this.PagerAppearance == PagerAppearance.Both)
					this.PagerTemplateContainerBottom.Controls.Clear();
			}

		}

		#endregion

		#endregion

		#region IRecordOffsetIndex Members
		int IRecordOffsetIndex.RecordOffsetIndex
		{
			// Row offset of the first record on the current page, the same amount DataBinding adds
			// to the start row: index 2 at size 8 gives 16.
			get { return this.PageIndex * this.PageSize; }
		}
		#endregion

        #region ICopyable Members

		public override void CopyTo(ObjectBase obj, bool deep)
		{
			// base first always
			base.CopyTo(obj, deep);

			// The cast throws if the target is not a Paging.
			Paging other = (Paging)obj;

			// A shallow copy starts on page 0 without triggering a rebind on the target grid. A
			// deep copy keeps whatever base.CopyTo set.
			if (!deep)
			{
				other._doNotClearRecords = true;
				other.PageIndex = 0;
				other._doNotClearRecords = false;
			}

			// The template object is shared by reference, not cloned.
			other.PagerTemplate = this.PagerTemplate;

			// Page-changed handlers follow the copy onto the target grid when both grids exist and
			// the source has any.
			if (other.Grid != null &&
				this.Grid != null &&
				this.HasPageIndexChanged)
				other.Grid.GridEvents.AddHandler(WebDataGrid.EventPageChangedID, this.Grid.GridEvents[WebDataGrid.EventPageChangedID]);

		}
		#endregion

        #region IStateManager Members

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);

            // For a child container grid, the pager template is taken from its band's Paging
            // behavior after view state loads, so the child renders the same template as its band.
            if (this.Grid != null && this.Grid is ContainerGrid)
            {
                ContainerGrid grid = (ContainerGrid)this.Grid;
                IBand band = grid.Band;
                if (band != null && band.BandHasBehaviors && band.Behaviors.Paging != null)
                {
                    this.PagerTemplate = grid.Band.Behaviors.Paging.PagerTemplate;
                }
            }
        }
        #endregion

        #region IInheritableBehavior
        /*
         * Could have inherited the behavior but we want to ensure that 
         * both pageIndexChanged eventhandlers are cpied as well
         * */
        void IInheritableBehavior.CopyBandEvents(IBand band)
        {
            // A Band's handler list is checked first; otherwise the hierarchical grid's top-level
            // view supplies the handlers. Nothing is copied without a grid.
            if (this.Grid != null &&
                band is Band &&
                ((Band)band).BehaviorEvents[Band.EventPageChangedID] != null)
            {
                this.Grid.GridEvents.AddHandler(WebDataGrid.EventPageChangedID, ((Band)band).BehaviorEvents[Band.EventPageChangedID]);
            }
            else if (this.Grid != null &&
                band is WebHierarchicalDataGrid &&
                ((WebHierarchicalDataGrid)band).GridView.GridEvents[WebDataGrid.EventPageChangedID] != null)
            {
                this.Grid.GridEvents.AddHandler(WebDataGrid.EventPageChangedID, ((WebHierarchicalDataGrid)band).GridView.GridEvents[WebDataGrid.EventPageChangedID]);
            }
        }
        #endregion
	}
	#endregion


}
