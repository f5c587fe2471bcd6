/*
 * Gives the grid and its behaviours one place to hook into each other's work. For each hook there
 * is a private multicast delegate field that holds the subscribers, a public event that adds and
 * removes them, usually a Handled property that reports whether any exist, and an On method that
 * builds an argument object and invokes the whole list. Most On methods pass the owning grid as
 * sender, so only an instance built with the owner constructor gives handlers a grid rather than
 * null. Several On methods read a result back from the shared argument object after all handlers
 * have run, such as a Cancel flag, formatted text, a column span, a rebind flag or data-source
 * requirements. Each of these returns a fixed default when nobody is subscribed. Three render
 * hooks also accept handlers keyed by an integer priority; these are stored in dictionaries and
 * re-subscribed in ascending key order whenever one is added.
 */
using System;
using System.Web;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;
using Infragistics.Web.UI;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Infragistics.Web.UI.ListControls;
using System.Web.UI;
using Infragistics.Web.UI.DataAccess;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Stores subscriber lists and invokes them, and decides nothing by itself. Callers choose when
	/// each On method runs, and handlers communicate only through the argument objects built here.
	/// </summary>
	public class GridBehaviorEvents
		{
        /// <summary>
        /// Allocated only by the parameterless constructor; the owner constructor leaves it null.
        /// </summary>
        private System.Collections.Hashtable _priorityEvents;
        /// <summary>
        /// Set only by the owner constructor and never reassigned afterwards. Grid returns it, and
        /// most On methods pass it to handlers as the sender.
        /// </summary>
        private WebDataGrid _grid;
        
        /// <summary>
        /// Leaves _grid unset, so Grid returns null and every hook that passes Grid hands its
        /// handlers a null sender.
        /// </summary>
        public GridBehaviorEvents() 
        {
            _priorityEvents = new System.Collections.Hashtable();
        }

		/// <summary>
		/// Binds the hub to one grid for its lifetime, since no member changes _grid later. On this
		/// path _priorityEvents stays null.
		/// </summary>
		public GridBehaviorEvents(WebDataGrid owner)
		{
			_grid = owner;
		}

        /// <summary>
        /// Hidden from the property browser and from designer serialization, so the owner reference
        /// is never written out as a design-time property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WebDataGrid Grid
        {
            get
            {
                return _grid;
            }
        }

		/// <summary>
		/// Each delegate types one hook. Most take a sender plus an argument object that carries
		/// the caller's writer, builder or value to the handlers and, for some hooks, a result back
		/// to the On method.
		/// </summary>
		public delegate void AddCellCssClassEventHandler(object sender, StringBuilderEventArgs e);
		public delegate void AfterContentRenderHandler(object sender, RenderEventArgs e);		
		public delegate void AfterFooterCaptionsXslRenderHandler(object sender, RenderingXslEventArgs e);
		public delegate void AfterFooterXslRenderHandler(object sender, RenderingXslEventArgs e);
		public delegate void AfterGridRenderHandler(object sender, RenderEventArgs e);		
		public delegate void AfterHeaderCaptionsXslRenderHandler(object sender, RenderingXslEventArgs e);
		public delegate void AfterHeaderXslRenderHandler(object sender, RenderingXslEventArgs e);	
		public delegate void AfterRecordItemsXslRenderHandler(object sender, RenderingXslEventArgs e);
		public delegate void AfterRecordXslRenderHandler(object sender, RenderingXslEventArgs e);
        public delegate void BeforeAuxiliaryRecordXslRenderHandler(object sender, RenderingXslEventArgs e);
        public delegate void BeforeClientRecordTemplateRenderingEventHandler(object sender, StringBuilderEventArgs e);
		public delegate void BeforeContentRenderHandler(object sender, RenderEventArgs e);
        public delegate void BeforeFilterItemApplyTemplateHandler(object sender, XslRenderingEventArgs e);
        public delegate void BeforeFilterItemMatchTemplateHandler(object sender, FilterItemMatchTemplateEventArgs e);
        public delegate void BeforeFooterCaptionsXslRenderHandler(object sender, RenderingXslEventArgs e);
        /// <summary>
        /// Unlike the other footer and header delegates, this one takes
        /// CancelRenderingXslEventArgs, which lets OnBeforeFooterXslRender return a Cancel flag.
        /// </summary>
        public delegate void BeforeFooterXslRenderHandler(object sender, CancelRenderingXslEventArgs e);
        public delegate void BeforeGridRenderHandler(object sender, RenderEventArgs e);
        public delegate void BeforeHeaderCaptionsXslRenderHandler(object sender, RenderingXslEventArgs e);
        public delegate void BeforeHeaderRowXslRenderHandler(object sender, RenderingXslEventArgs e);
        public delegate void BeforeHeaderXslRenderHandler(object sender, RenderingXslEventArgs e);
        public delegate void BeforeOuterTableRenderHandler(object sender, BeforeOuterTableRenderEventArgs e);
        /// <summary>
        /// Uses RenderingRowSelectorXslEventArgs so that handlers also receive the two CSS class
        /// strings that OnBeforeRecordItemsXslRender is given.
        /// </summary>
        public delegate void BeforeRecordItemsXslRenderHandler(object sender, RenderingRowSelectorXslEventArgs e);
        public delegate void BeforeRecordXslRenderHandler(object sender, RenderingXslEventArgs e);
        public delegate void BehaviorsLoadedHandler(object sender, EventArgs e);
        /// <summary>
        /// Takes only the argument object and no sender, so OnCalculatingProjectedInnerTableWidth
        /// invokes it without the grid.
        /// </summary>
        public delegate void CalculatingProjectedInnerTableWidthHandler(CalculatingProjectedInnerTableWidthEventArgs e);
        public delegate void CaptionPostTextRenderedHandler(object sender, RenderingXslEventArgs e);
        public delegate void CaptionXslRenderingHandler(object sender, XslRenderingEventArgs e);
        public delegate void ChildControlsCreatingHandler(object sender, EventArgs e);
        public delegate void ClientRecordTemplateRenderingEventHandler(object sender, ClientRecordTemplateRenderingEventArgs e);
        public delegate void ColumnHiddenHandler(object sender, ColumnEventArgs e);
        public delegate void ContainerGridRowColSpanCalculatingHandler(object sender, SpanCalculatingEventArgs e);
        public delegate void ContentTrailRenderHandler(object sender, RenderEventArgs e);
        public delegate void CreateCustomTemplateHandler(object sender, RenderingXslEventArgs e);
        public delegate void DataBindingHandler(object sender, EventArgs e);
        public delegate void DataBoundHandler(object sender, EventArgs e);
        public delegate void DataSourceAssigningHandler(object sender, DataSourceEventArgs e);
        public delegate void DataSourceChangedHandler(object sender, EventArgs e);
        public delegate void DataSourceSortResetHandler(object sender, EventArgs e);
        public delegate void DesignTimeHorizontalScrollbarRenderingHandler(object sender, XslRenderingEventArgs e);
        public delegate void FilterItemXmlAttributesHandler(object sender, GridRecordItem item);
        public delegate void FormatCellValueHandler(object sender, FormatCellValueEventArgs e);
        public delegate void HorizontalScrollbarRenderingHandler(object sender, RenderingEventArgs e);
        public delegate void ImmediatelyBeforeContentRenderHandler(object sender, RenderEventArgs e);
        public delegate void PartialResetToDefaultHandler(object sender, EventArgs e);
        /// <summary>
        /// Takes only a sender, so PreRender handlers receive the grid and nothing they could write
        /// a result into.
        /// </summary>
        public delegate void PreRenderHandler(object sender);
        public delegate void RecordItemsXslRenderingHandler(object sender, XslRenderingEventArgs e);
        public delegate void RecordXslStyleAttributeRenderingHandler(object sender, XslRenderingEventArgs e);
        public delegate void RecordsXslRenderingHandler(object sender, XslRenderingEventArgs e);
        public delegate void RegisterScriptDescriptorsHandler(object sender, EventArgs e);
        public delegate void RegisterScriptsHandler(object sender, RegisterScriptsEventArgs e);
        public delegate void RenderFilterItemXml(XmlTextWriter w);
        /// <summary>
        /// Sender-only like PreRenderHandler; OnRenderingContent passes Grid and nothing else.
        /// </summary>
        public delegate void RenderingContentHandler(object sender);
        public delegate void ResetToDefaultHandler(object sender, EventArgs e);
        public delegate void RowUpdatedHandler(object sender, RecordUpdatedEventArgs e);
        /// <summary>
        /// Carries the previous scroll position as a plain int instead of an argument object.
        /// OnScrollTopChanged forwards the caller's sender and value unchanged.
        /// </summary>
        public delegate void ScrollTopChangedHandler(object sender, int oldValue);
        public delegate void VerticalScrollbarRenderingHandler(object sender, RenderingEventArgs e);

		// PreRender
		private PreRenderHandler PreRenderMethods;
		/// <summary>
		/// The explicit accessors keep the backing field private so the On method can test it for
		/// null and invoke it directly. Using += on a null field starts a new list, -= with a
		/// handler that is not subscribed leaves the list as it was, and removing the last handler
		/// sets the field back to null.
		/// </summary>
		public event PreRenderHandler PreRender
		{
			add 
			{ 
				PreRenderMethods += value;
			}
			remove 
			{ 
				PreRenderMethods -= value; 
			}
		}
		/// <summary>
		/// True while at least one handler is subscribed. A caller can test it to skip preparing
		/// input when nobody listens.
		/// </summary>
		public bool PreRenderHandled
		{
			get
			{
				return this.PreRenderMethods != null;
			}
		}
		/// <summary>
		/// Invokes the PreRender handlers in subscription order with Grid as the sender, and does
		/// nothing when none are subscribed. If a handler throws, the handlers after it do not run
		/// and the exception reaches the caller.
		/// </summary>
		public void OnPreRender()
		{
			if (this.PreRenderHandled)
			{
				PreRenderMethods( this.Grid);
			}
		}

		// RenderingContent
		private RenderingContentHandler RenderingContentMethods;
		public event RenderingContentHandler RenderingContent
		{
			add 
			{ 
				RenderingContentMethods += value;
			}
			remove 
			{ 
				RenderingContentMethods -= value; 
			}
		}
		public bool RenderingContentHandled
		{
			get
			{
				return this.RenderingContentMethods != null;
			}
		}
		/// <summary>
		/// Same shape as OnPreRender: a sender only, no argument object and no result.
		/// </summary>
		public void OnRenderingContent()
		{
			if (this.RenderingContentHandled)
			{
				RenderingContentMethods( this.Grid );
			}
		}
		
		// BeforeGridRender
		private BeforeGridRenderHandler BeforeGridRenderMethods;
		public event BeforeGridRenderHandler BeforeGridRender
		{
			add 
			{ 
				BeforeGridRenderMethods += value;
			}
			remove 
			{ 
				BeforeGridRenderMethods -= value; 
			}
		}
		public bool BeforeGridRenderHandled
		{
			get
			{
				return this.BeforeGridRenderMethods != null;
			}
		}
		/// <summary>
		/// Wraps the writer in a RenderEventArgs only when someone listens, so an unhandled hook
		/// costs just the null test. One args object is shared by every handler in the list.
		/// </summary>
		public void OnBeforeGridRender( HtmlTextWriter writer )
		{
			if (this.BeforeGridRenderHandled)
			{
                RenderEventArgs args = new RenderEventArgs(writer);
				BeforeGridRenderMethods( this.Grid, args );
			}
		}
		
		// AfterGridRender
		private AfterGridRenderHandler AfterGridRenderMethods;
		public event AfterGridRenderHandler AfterGridRender
		{
			add 
			{ 
				AfterGridRenderMethods += value;
			}
			remove 
			{ 
				AfterGridRenderMethods -= value; 
			}
		}
		public bool AfterGridRenderHandled
		{
			get
			{
				return this.AfterGridRenderMethods != null;
			}
		}
		/// <summary>
		/// Tests the field directly instead of calling AfterGridRenderHandled; the two checks give
		/// the same answer.
		/// </summary>
		public void OnAfterGridRender( HtmlTextWriter writer )
		{
			if (this.AfterGridRenderMethods != null)
			{
                RenderEventArgs args = new RenderEventArgs(writer);
				AfterGridRenderMethods( this.Grid, args );
			}
		}
		
		// ImmediatelyBeforeContentRender
		private ImmediatelyBeforeContentRenderHandler ImmediatelyBeforeContentRenderMethods;
		public event ImmediatelyBeforeContentRenderHandler ImmediatelyBeforeContentRender
		{
			add 
			{ 
				ImmediatelyBeforeContentRenderMethods += value;
			}
			remove 
			{ 
				ImmediatelyBeforeContentRenderMethods -= value; 
			}
		}
		public bool ImmediatelyBeforeContentRenderHandled
		{
			get
			{
				return this.ImmediatelyBeforeContentRenderMethods != null;
			}
		}
		/// <summary>
		/// Gives handlers both the HTML writer and the XML writer, so at this point they can write
		/// to either stream.
		/// </summary>
		public void OnImmediatelyBeforeContentRender( System.Web.UI.HtmlTextWriter writer, XmlTextWriter xmlWriter )
		{
			if (this.ImmediatelyBeforeContentRenderMethods != null)
			{
                RenderEventArgs args = new RenderEventArgs(writer, xmlWriter);
				ImmediatelyBeforeContentRenderMethods( this.Grid, args );
			}
		}
		
		// BeforeContentRender
		private BeforeContentRenderHandler BeforeContentRenderMethods;
		public event BeforeContentRenderHandler BeforeContentRender
		{
			add 
			{ 
				BeforeContentRenderMethods += value;
			}
			remove 
			{ 
				BeforeContentRenderMethods -= value; 
			}
		}
		public bool BeforeContentRenderHandled
		{
			get
			{
				return this.BeforeContentRenderMethods != null;
			}
		}
		/// <summary>
		/// Same two-writer argument as OnImmediatelyBeforeContentRender, built afresh for this
		/// hook.
		/// </summary>
		public void OnBeforeContentRender( System.Web.UI.HtmlTextWriter writer, XmlTextWriter xmlWriter )
		{
			if (this.BeforeContentRenderMethods != null)
			{
                RenderEventArgs args = new RenderEventArgs(writer, xmlWriter);
				BeforeContentRenderMethods( this.Grid, args );
			}
		}
		
		// AfterContentRender
		private AfterContentRenderHandler AfterContentRenderMethods;
		public event AfterContentRenderHandler AfterContentRender
		{
			add 
			{ 
				AfterContentRenderMethods += value;
			}
			remove 
			{ 
				AfterContentRenderMethods -= value; 
			}
		}
		public bool AfterContentRenderHandled
		{
			get
			{
				return this.AfterContentRenderMethods != null;
			}
		}
		/// <summary>
		/// Pairs with OnBeforeContentRender and also receives both writers; nothing is read back
		/// from the handlers.
		/// </summary>
		public void OnAfterContentRender( System.Web.UI.HtmlTextWriter writer, XmlTextWriter xmlWriter )
		{
			if (this.AfterContentRenderMethods != null)
			{
                RenderEventArgs args = new RenderEventArgs(writer, xmlWriter);
				AfterContentRenderMethods( this.Grid, args );
			}
		}
		
		// VerticalScrollbarRendering
		private VerticalScrollbarRenderingHandler VerticalScrollbarRenderingMethods;
		public event VerticalScrollbarRenderingHandler VerticalScrollbarRendering
		{
			add 
			{ 
				VerticalScrollbarRenderingMethods += value;
			}
			remove 
			{ 
				VerticalScrollbarRenderingMethods -= value; 
			}
		}
		public bool VerticalScrollbarRenderingHandled
		{
			get
			{
				return this.VerticalScrollbarRenderingMethods != null;
			}
		}
		/// <summary>
		/// Returns the Cancel flag as it stands after every handler has run. Because the handlers
		/// share one args object, a later handler can clear a flag that an earlier one set. Returns
		/// false when nobody is subscribed, so an unhandled hook never reports cancellation.
		/// </summary>
		public bool OnVerticalScrollbarRendering( System.Web.UI.HtmlTextWriter writer )
		{
			if (this.VerticalScrollbarRenderingMethods != null)
			{
				RenderingEventArgs args = new RenderingEventArgs( writer );
				VerticalScrollbarRenderingMethods( this.Grid, args );
				return args.Cancel;
			}
			return false;
		}
		
		// HorizontalScrollbarRendering
		private HorizontalScrollbarRenderingHandler HorizontalScrollbarRenderingMethods;
		public event HorizontalScrollbarRenderingHandler HorizontalScrollbarRendering
		{
			add 
			{ 
				HorizontalScrollbarRenderingMethods += value;
			}
			remove 
			{ 
				HorizontalScrollbarRenderingMethods -= value; 
			}
		}
		public bool HorizontalScrollbarRenderingHandled
		{
			get
			{
				return this.HorizontalScrollbarRenderingMethods != null;
			}
		}
		/// <summary>
		/// Same cancel contract as OnVerticalScrollbarRendering, for the horizontal bar and with
		/// its own subscriber list.
		/// </summary>
		public bool OnHorizontalScrollbarRendering( System.Web.UI.HtmlTextWriter writer )
		{
			if (this.HorizontalScrollbarRenderingMethods != null)
			{
				RenderingEventArgs args = new RenderingEventArgs( writer );
				HorizontalScrollbarRenderingMethods( this.Grid, args );
				return args.Cancel;
			}
			return false;
		}
		
		// DesignTimeHorizontalScrollbarRendering
		private DesignTimeHorizontalScrollbarRenderingHandler DesignTimeHorizontalScrollbarRenderingMethods;
		public event DesignTimeHorizontalScrollbarRenderingHandler DesignTimeHorizontalScrollbarRendering
		{
			add 
			{ 
				DesignTimeHorizontalScrollbarRenderingMethods += value;
			}
			remove 
			{ 
				DesignTimeHorizontalScrollbarRenderingMethods -= value; 
			}
		}
		public bool DesignTimeHorizontalScrollbarRenderingHandled
		{
			get
			{
				return this.DesignTimeHorizontalScrollbarRenderingMethods != null;
			}
		}
		/// <summary>
		/// The design-time variant gets an XmlTextWriter wrapped in XslRenderingEventArgs instead
		/// of an HtmlTextWriter, but reports Cancel the same way as the runtime scrollbar hooks.
		/// </summary>
		public bool OnDesignTimeHorizontalScrollbarRendering( XmlTextWriter writer )
		{
			if (this.DesignTimeHorizontalScrollbarRenderingMethods != null)
			{
				XslRenderingEventArgs args = new XslRenderingEventArgs( writer );
				DesignTimeHorizontalScrollbarRenderingMethods( this.Grid, args );
				return args.Cancel;
			}
			return false;
		}
		
		// RegisterScriptDescriptors
		private RegisterScriptDescriptorsHandler RegisterScriptDescriptorsMethods;
		public event RegisterScriptDescriptorsHandler RegisterScriptDescriptors
		{
			add 
			{ 
				RegisterScriptDescriptorsMethods += value;
			}
			remove 
			{ 
				RegisterScriptDescriptorsMethods -= value; 
			}
		}
		public bool RegisterScriptDescriptorsHandled
		{
			get
			{
				return this.RegisterScriptDescriptorsMethods != null;
			}
		}
		/// <summary>
		/// Sends a newly created EventArgs, so handlers get no data and cannot return any.
		/// </summary>
		public void OnRegisterScriptDescriptors()
		{
			if (this.RegisterScriptDescriptorsMethods != null)
			{
                EventArgs args = new EventArgs();
				RegisterScriptDescriptorsMethods( this.Grid, args );
			}
		}
		
		// RegisterScripts
		private RegisterScriptsHandler RegisterScriptsMethods;
		public event RegisterScriptsHandler RegisterScripts
		{
			add 
			{ 
				RegisterScriptsMethods += value;
			}
			remove 
			{ 
				RegisterScriptsMethods -= value; 
			}
		}
		public bool RegisterScriptsHandled
		{
			get
			{
				return this.RegisterScriptsMethods != null;
			}
		}
		/// <summary>
		/// Hands the caller's list to RegisterScriptsEventArgs. The method returns nothing, so
		/// anything handlers contribute has to travel through that list or the args object.
		/// </summary>
		public void OnRegisterScripts( List<System.Web.UI.ScriptReference> scriptReferences )
		{
			if (this.RegisterScriptsMethods != null)
			{
				RegisterScriptsEventArgs args = new RegisterScriptsEventArgs(scriptReferences);
				RegisterScriptsMethods( this.Grid, args );
			}
		}
		
		// BeforeRecordItemsXslRender
		private BeforeRecordItemsXslRenderHandler BeforeRecordItemsXslRenderMethods;
		public event BeforeRecordItemsXslRenderHandler BeforeRecordItemsXslRender
		{
			add 
			{ 
				BeforeRecordItemsXslRenderMethods += value;
			}
			remove 
			{ 
				BeforeRecordItemsXslRenderMethods -= value; 
			}
		}
		public bool BeforeRecordItemsXslRenderHandled
		{
			get
			{
				return this.BeforeRecordItemsXslRenderMethods != null;
			}
		}
        /// <summary>
        /// Holds the priority-keyed handlers for BeforeRecordItemsXslRender and is created lazily
        /// by AddPriorityEvent or RemovePriorityEvent. Each key holds at most one handler, and
        /// every entry here is also subscribed in BeforeRecordItemsXslRenderMethods.
        /// </summary>
        private Dictionary<int, BeforeRecordItemsXslRenderHandler> _beforeRecordXslRenderHandlers;
		/// <summary>
		/// Plain subscribers and priority subscribers sit in the same list, so they all receive one
		/// RenderingRowSelectorXslEventArgs carrying the writer and both CSS strings.
		/// </summary>
		public void OnBeforeRecordItemsXslRender( XmlTextWriter writer, string cssClass, string expansionColumnCss)
		{
			if (this.BeforeRecordItemsXslRenderMethods != null)
			{
				RenderingRowSelectorXslEventArgs args = new RenderingRowSelectorXslEventArgs( writer, cssClass, expansionColumnCss);
				BeforeRecordItemsXslRenderMethods( this.Grid, args );
			}
		}
        /// <summary>
        /// Keeps the priority handlers ordered by key. First every handler already recorded is
        /// unsubscribed, then the new one is recorded, then all of them are subscribed again from
        /// key 0 upward. Because they are re-added, after each call the priority handlers sit at
        /// the end of the invocation list, behind any handler added directly through the event. A
        /// priority that is already taken makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void AddPriorityEvent(BeforeRecordItemsXslRenderHandler handler, int priority)
        {
            if (_beforeRecordXslRenderHandlers == null)
            {
                _beforeRecordXslRenderHandlers
                    = new Dictionary<int, BeforeRecordItemsXslRenderHandler>();
            }
            // Unsubscribing first ensures the re-add loop below does not put an already recorded
            // handler into the list a second time.
            foreach (BeforeRecordItemsXslRenderHandler h 
                in _beforeRecordXslRenderHandlers.Values)
            {
                BeforeRecordItemsXslRenderMethods -= h;
            }
            _beforeRecordXslRenderHandlers.Add(priority, handler);
            // The loop empties a copy, so the stored dictionary keeps every entry for the next
            // call.
            Dictionary<Int32, BeforeRecordItemsXslRenderHandler> temp =
                new Dictionary<int, BeforeRecordItemsXslRenderHandler>(_beforeRecordXslRenderHandlers);
            // Walks keys 0, 1, 2 and so on until the copy is empty. For example, with keys 2 and
            // 0: index 0 subscribes the key-0 handler, index 1 finds nothing and Remove does
            // nothing, and index 2 subscribes the key-2 handler and empties the copy, so the key-0
            // handler runs before the key-2 handler. The number of passes is the largest key plus
            // one, so a key of 500 means 501 passes.
            int index = 0;
            while (temp.Count > 0)
            {
                if (temp.ContainsKey(index))
                {
                    BeforeRecordItemsXslRenderMethods += temp[index];
                }
                temp.Remove(index);
                index++;
            }
        }
        /// <summary>
        /// Unsubscribes the handler and drops the dictionary entry at the given priority. The key
        /// is removed whichever handler is stored under it. A null handler makes the whole call do
        /// nothing, including leaving the dictionary untouched.
        /// </summary>
        public void RemovePriorityEvent(BeforeRecordItemsXslRenderHandler handler, int priority)
        {
            if (handler != null)
            {
                BeforeRecordItemsXslRenderMethods -= handler;
                // Creating the dictionary here lets Remove run without a null check; removing a
                // key that is absent is a no-op.
                if (_beforeRecordXslRenderHandlers == null)
                {
                    _beforeRecordXslRenderHandlers
                        = new Dictionary<int, BeforeRecordItemsXslRenderHandler>();
                }
                _beforeRecordXslRenderHandlers.Remove(priority);
            }
        }

		// RecordItemsXslRendering
		private RecordItemsXslRenderingHandler RecordItemsXslRenderingMethods;
		public event RecordItemsXslRenderingHandler RecordItemsXslRendering
		{
			add 
			{ 
				RecordItemsXslRenderingMethods += value;
			}
			remove 
			{ 
				RecordItemsXslRenderingMethods -= value; 
			}
		}
		public bool RecordItemsXslRenderingHandled
		{
			get
			{
				return this.RecordItemsXslRenderingMethods != null;
			}
		}
		/// <summary>
		/// Returns the Cancel flag from XslRenderingEventArgs after all handlers have run, or false
		/// when there are none.
		/// </summary>
		public bool OnRecordItemsXslRendering( XmlTextWriter writer )
		{
			if (this.RecordItemsXslRenderingMethods != null)
			{
				XslRenderingEventArgs args = new XslRenderingEventArgs( writer );
				RecordItemsXslRenderingMethods( this.Grid, args );
				return args.Cancel;
			}
			return false;
		}
		
		// AfterRecordItemsXslRender
		private AfterRecordItemsXslRenderHandler AfterRecordItemsXslRenderMethods;
		public event AfterRecordItemsXslRenderHandler AfterRecordItemsXslRender
		{
			add 
			{ 
				AfterRecordItemsXslRenderMethods += value;
			}
			remove 
			{ 
				AfterRecordItemsXslRenderMethods -= value; 
			}
		}
		public bool AfterRecordItemsXslRenderHandled
		{
			get
			{
				return this.AfterRecordItemsXslRenderMethods != null;
			}
		}
		/// <summary>
		/// Notification only: handlers get the writer and nothing is read back.
		/// </summary>
		public void OnAfterRecordItemsXslRender( XmlTextWriter writer )
		{
			if (this.AfterRecordItemsXslRenderMethods != null)
			{
                RenderingXslEventArgs args = new RenderingXslEventArgs(writer );
				AfterRecordItemsXslRenderMethods( this.Grid, args );
			}
		}
		
		// AfterRecordXslRender
		private AfterRecordXslRenderHandler AfterRecordXslRenderMethods;
		public event AfterRecordXslRenderHandler AfterRecordXslRender
		{
			add 
			{ 
				AfterRecordXslRenderMethods += value;
			}
			remove 
			{ 
				AfterRecordXslRenderMethods -= value; 
			}
		}
		public bool AfterRecordXslRenderHandled
		{
			get
			{
				return this.AfterRecordXslRenderMethods != null;
			}
		}
		/// <summary>
		/// Same as OnAfterRecordItemsXslRender, with a separate subscriber list.
		/// </summary>
		public void OnAfterRecordXslRender( XmlTextWriter writer )
		{
			if (this.AfterRecordXslRenderMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				AfterRecordXslRenderMethods( this.Grid, args );
			}
		}
		
		// BeforeHeaderCaptionsXslRender
		private BeforeHeaderCaptionsXslRenderHandler BeforeHeaderCaptionsXslHeaderMethods;
		/// <summary>
		/// Backed by BeforeHeaderCaptionsXslHeaderMethods, which the priority overloads of
		/// AddPriorityEvent and RemovePriorityEvent below also rewrite.
		/// </summary>
		public event BeforeHeaderCaptionsXslRenderHandler BeforeHeaderCaptionsXslRender
		{
			add 
			{ 
				BeforeHeaderCaptionsXslHeaderMethods += value;
			}
			remove 
			{ 
				BeforeHeaderCaptionsXslHeaderMethods -= value; 
			}
		}
		public bool BeforeHeaderCaptionsXslHeaderHandled
		{
			get
			{
				return this.BeforeHeaderCaptionsXslHeaderMethods != null;
			}
		}
        /// <summary>
        /// Priority store for the header-caption hook, with the same one-handler-per-key rule as
        /// the record-items store.
        /// </summary>
        private Dictionary<int, BeforeHeaderCaptionsXslRenderHandler> _beforeHeaderCaptionsXslRenderHandlers;
		/// <summary>
		/// Plain and priority handlers run in one pass over one RenderingXslEventArgs.
		/// </summary>
		public void OnBeforeHeaderCaptionsXslRender( XmlTextWriter writer )
		{
			if (this.BeforeHeaderCaptionsXslHeaderMethods != null)
			{
                RenderingXslEventArgs args = new RenderingXslEventArgs(writer);
				BeforeHeaderCaptionsXslHeaderMethods( this.Grid, args );
			}
		}
        /// <summary>
        /// Same ordering algorithm as the record-items overload: recorded handlers are stripped,
        /// the new key is stored, and all are re-subscribed in ascending key order after any
        /// directly added handlers. A repeated priority throws from Dictionary.Add.
        /// </summary>
        public void AddPriorityEvent(BeforeHeaderCaptionsXslRenderHandler handler, int priority)
        {
            if (_beforeHeaderCaptionsXslRenderHandlers == null)
            {
                _beforeHeaderCaptionsXslRenderHandlers
                    = new Dictionary<int, BeforeHeaderCaptionsXslRenderHandler>();
            }
            foreach (BeforeHeaderCaptionsXslRenderHandler h
                in _beforeHeaderCaptionsXslRenderHandlers.Values)
            {
                BeforeHeaderCaptionsXslHeaderMethods -= h;
            }
            _beforeHeaderCaptionsXslRenderHandlers.Add(priority, handler);
            Dictionary<Int32, BeforeHeaderCaptionsXslRenderHandler> temp =
                new Dictionary<int, BeforeHeaderCaptionsXslRenderHandler>(_beforeHeaderCaptionsXslRenderHandlers);
            // Example: with keys 1 and 3 stored, index 0 finds nothing, index 1 subscribes the
            // first handler, index 2 finds nothing, and index 3 subscribes the second handler and
            // empties the copy.
            int index = 0;
            while (temp.Count > 0)
            {
                if (temp.ContainsKey(index))
                {
                    BeforeHeaderCaptionsXslHeaderMethods += temp[index];
                }
                temp.Remove(index);
                index++;
            }
        }
        /// <summary>
        /// Removes the handler from the list and whatever entry is stored at the priority; a null
        /// handler leaves both untouched.
        /// </summary>
        public void RemovePriorityEvent(BeforeHeaderCaptionsXslRenderHandler handler, int priority)
        {
            if (handler != null)
            {
                BeforeHeaderCaptionsXslHeaderMethods -= handler;
                if (_beforeHeaderCaptionsXslRenderHandlers == null)
                {
                    _beforeHeaderCaptionsXslRenderHandlers
                        = new Dictionary<int, BeforeHeaderCaptionsXslRenderHandler>();
                }
                _beforeHeaderCaptionsXslRenderHandlers.Remove(priority);
            }
        }

		// AfterHeaderCaptionsXslRender
		private AfterHeaderCaptionsXslRenderHandler AfterHeaderCaptionsXslRenderMethods;
		public event AfterHeaderCaptionsXslRenderHandler AfterHeaderCaptionsXslRender
		{
			add 
			{ 
				AfterHeaderCaptionsXslRenderMethods += value;
			}
			remove 
			{ 
				AfterHeaderCaptionsXslRenderMethods -= value; 
			}
		}
		public bool AfterHeaderCaptionsXslRenderHandled
		{
			get
			{
				return this.AfterHeaderCaptionsXslRenderMethods != null;
			}
		}
		/// <summary>
		/// Notification after the header captions; the writer is the only data passed in.
		/// </summary>
		public void OnAfterHeaderCaptionsXslRender( XmlTextWriter writer )
		{
			if (this.AfterHeaderCaptionsXslRenderMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				AfterHeaderCaptionsXslRenderMethods( this.Grid, args );
			}
		}
		
		// BeforeFooterCaptionsXslRender
		private BeforeFooterCaptionsXslRenderHandler BeforeFooterCaptionsXslFooterMethods;
		public event BeforeFooterCaptionsXslRenderHandler BeforeFooterCaptionsXslRender
		{
			add 
			{ 
				BeforeFooterCaptionsXslFooterMethods += value;
			}
			remove 
			{ 
				BeforeFooterCaptionsXslFooterMethods -= value; 
			}
		}
		public bool BeforeFooterCaptionsXslRenderHandled
		{
			get
			{
				return this.BeforeFooterCaptionsXslFooterMethods != null;
			}
		}
        /// <summary>
        /// Priority store for the footer-caption hook, kept in step with
        /// BeforeFooterCaptionsXslFooterMethods by the overloads below.
        /// </summary>
        private Dictionary<int, BeforeFooterCaptionsXslRenderHandler> _beforeFooterCaptionsXslRenderHandlers;
		public void OnBeforeFooterCaptionsXslRender( XmlTextWriter writer )
		{
			if (this.BeforeFooterCaptionsXslFooterMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				BeforeFooterCaptionsXslFooterMethods( this.Grid, args );
			}
		}
        /// <summary>
        /// Third copy of the priority ordering. After the call, the footer-caption priority
        /// handlers run last, in ascending key order.
        /// </summary>
        public void AddPriorityEvent(BeforeFooterCaptionsXslRenderHandler handler, int priority)
        {
            if (_beforeFooterCaptionsXslRenderHandlers == null)
            {
                _beforeFooterCaptionsXslRenderHandlers
                    = new Dictionary<int, BeforeFooterCaptionsXslRenderHandler>();
            }
            foreach (BeforeFooterCaptionsXslRenderHandler h
                in _beforeFooterCaptionsXslRenderHandlers.Values)
            {
                BeforeFooterCaptionsXslFooterMethods -= h;
            }
            _beforeFooterCaptionsXslRenderHandlers.Add(priority, handler);
            Dictionary<Int32, BeforeFooterCaptionsXslRenderHandler> temp =
                new Dictionary<int, BeforeFooterCaptionsXslRenderHandler>(_beforeFooterCaptionsXslRenderHandlers);
            int index = 0;
            while (temp.Count > 0)
            {
                if (temp.ContainsKey(index))
                {
                    BeforeFooterCaptionsXslFooterMethods += temp[index];
                }
                temp.Remove(index);
                index++;
            }
        }
        /// <summary>
        /// Same removal rules as the other RemovePriorityEvent overloads: a null handler means no
        /// change, otherwise the list and the key are both cleared.
        /// </summary>
        public void RemovePriorityEvent(BeforeFooterCaptionsXslRenderHandler handler, int priority)
        {
            if (handler != null)
            {
                BeforeFooterCaptionsXslFooterMethods -= handler;
                if (_beforeFooterCaptionsXslRenderHandlers == null)
                {
                    _beforeFooterCaptionsXslRenderHandlers
                        = new Dictionary<int, BeforeFooterCaptionsXslRenderHandler>();
                }
                _beforeFooterCaptionsXslRenderHandlers.Remove(priority);
            }
        }

		// AfterFooterCaptionsXslRender
		private AfterFooterCaptionsXslRenderHandler AfterFooterCaptionsXslFooterMethods;
		public event AfterFooterCaptionsXslRenderHandler AfterFooterCaptionsXslRender
		{
			add 
			{ 
				AfterFooterCaptionsXslFooterMethods += value;
			}
			remove 
			{ 
				AfterFooterCaptionsXslFooterMethods -= value; 
			}
		}
		public bool AfterFooterCaptionsXslRenderHandled
		{
			get
			{
				return this.AfterFooterCaptionsXslFooterMethods != null;
			}
		}
		/// <summary>
		/// Notification after the footer captions; nothing is returned to the caller.
		/// </summary>
		public void OnAfterFooterCaptionsXslRender( XmlTextWriter writer )
		{
			if (this.AfterFooterCaptionsXslFooterMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				AfterFooterCaptionsXslFooterMethods( this.Grid, args );
			}
		}
		
		// BeforeHeaderXslRender
		private BeforeHeaderXslRenderHandler BeforeHeaderXslHeaderMethods;
		public event BeforeHeaderXslRenderHandler BeforeHeaderXslRender
		{
			add 
			{ 
				BeforeHeaderXslHeaderMethods += value;
			}
			remove 
			{ 
				BeforeHeaderXslHeaderMethods -= value; 
			}
		}
		public bool BeforeHeaderXslHeaderHandled
		{
			get
			{
				return this.BeforeHeaderXslHeaderMethods != null;
			}
		}
		/// <summary>
		/// Paired with OnAfterHeaderXslRender. Neither can cancel anything, since both return void.
		/// </summary>
		public void OnBeforeHeaderXslRender( XmlTextWriter writer )
		{
			if (this.BeforeHeaderXslHeaderMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				BeforeHeaderXslHeaderMethods( this.Grid, args );
			}
		}
		
		// AfterHeaderXslRender
		private AfterHeaderXslRenderHandler AfterHeaderXslRenderMethods;
		public event AfterHeaderXslRenderHandler AfterHeaderXslRender
		{
			add 
			{ 
				AfterHeaderXslRenderMethods += value;
			}
			remove 
			{ 
				AfterHeaderXslRenderMethods -= value; 
			}
		}
		public bool AfterHeaderXslRenderHandled
		{
			get
			{
				return this.AfterHeaderXslRenderMethods != null;
			}
		}
		public void OnAfterHeaderXslRender( XmlTextWriter writer )
		{
			if (this.AfterHeaderXslRenderMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				AfterHeaderXslRenderMethods( this.Grid, args );
			}
		}
		
		// BeforeFooterXslRender
		private BeforeFooterXslRenderHandler BeforeFooterXslFooterMethods;
		public event BeforeFooterXslRenderHandler BeforeFooterXslRender
		{
			add 
			{ 
				BeforeFooterXslFooterMethods += value;
			}
			remove 
			{ 
				BeforeFooterXslFooterMethods -= value; 
			}
		}
		public bool BeforeFooterXslHeaderHandled
		{
			get
			{
				return this.BeforeFooterXslFooterMethods != null;
			}
		}
		/// <summary>
		/// The only footer hook that reports back: it builds CancelRenderingXslEventArgs and
		/// returns its Cancel flag, or false when nobody is subscribed.
		/// </summary>
		public bool OnBeforeFooterXslRender( XmlTextWriter writer )
		{
			if (this.BeforeFooterXslFooterMethods != null)
			{
				CancelRenderingXslEventArgs args = new CancelRenderingXslEventArgs( writer );
				BeforeFooterXslFooterMethods( this.Grid, args );
                return args.Cancel;
			}
            return false;
        }
		
		// AfterFooterXslRender
		private AfterFooterXslRenderHandler AfterFooterXslRenderMethods;
		public event AfterFooterXslRenderHandler AfterFooterXslRender
		{
			add 
			{ 
				AfterFooterXslRenderMethods += value;
			}
			remove 
			{ 
				AfterFooterXslRenderMethods -= value; 
			}
		}
		public bool AfterFooterXslRenderHandled
		{
			get
			{
				return this.AfterFooterXslRenderMethods != null;
			}
		}
		/// <summary>
		/// Notification after the footer with the writer only.
		/// </summary>
		public void OnAfterFooterXslRender( XmlTextWriter writer )
		{
			if (this.AfterFooterXslRenderMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				AfterFooterXslRenderMethods( this.Grid, args );
			}
		}
		
		// CreateCustomTemplates
		private CreateCustomTemplateHandler CreateCustomTemplatesMethods;
		public event CreateCustomTemplateHandler CreateCustomTemplates
		{
			add 
			{ 
				CreateCustomTemplatesMethods += value;
			}
			remove 
			{ 
				CreateCustomTemplatesMethods -= value; 
			}
		}
		public bool CreateCustomTemplatesHandled
		{
			get
			{
				return this.CreateCustomTemplatesMethods != null;
			}
		}
		/// <summary>
		/// Handlers receive the writer through RenderingXslEventArgs, and nothing is read back
		/// afterwards.
		/// </summary>
		public void OnCreateCustomTemplates( XmlTextWriter writer )
		{
			if (this.CreateCustomTemplatesMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				CreateCustomTemplatesMethods( this.Grid, args );
			}
		}
		

        // ClientRecordTemplateRendering
        private ClientRecordTemplateRenderingEventHandler ClientRecordTemplateRenderingMethods;
        public event ClientRecordTemplateRenderingEventHandler ClientRecordTemplateRendering
        {
            add
            {
                ClientRecordTemplateRenderingMethods += value;
            }
            remove
            {
                ClientRecordTemplateRenderingMethods -= value;
            }
        }

        /// <summary>
        /// Builds ClientRecordTemplateRenderingEventArgs around the caller's StringBuilder and
        /// returns its Cancel flag after all handlers have run, or false when nothing is attached.
        /// </summary>
        public bool OnClientRecordTemplateRendering(StringBuilder rowTemplate)
        {
            if (this.ClientRecordTemplateRenderingMethods != null)
            {
                ClientRecordTemplateRenderingEventArgs args = new ClientRecordTemplateRenderingEventArgs(rowTemplate);
                ClientRecordTemplateRenderingMethods(this.Grid, args);
                return args.Cancel;
            }
            return false;
        }


        // BeforeClientRecordTemplateRendering
        private BeforeClientRecordTemplateRenderingEventHandler BeforeClientRecordTemplateRenderingMethods;
        public event BeforeClientRecordTemplateRenderingEventHandler BeforeClientRecordTemplateRendering
        {
            add
            {
                BeforeClientRecordTemplateRenderingMethods += value;
            }
            remove
            {
                BeforeClientRecordTemplateRenderingMethods -= value;
            }
        }


        /// <summary>
        /// Runs handlers against the caller's StringBuilder through StringBuilderEventArgs. The
        /// method returns nothing, so any effect has to come through the builder.
        /// </summary>
        public void OnBeforeClientRecordTemplateRendering(StringBuilder rowTemplate)
        {
            if (this.BeforeClientRecordTemplateRenderingMethods != null)
            {
                StringBuilderEventArgs args = new StringBuilderEventArgs(rowTemplate);
                BeforeClientRecordTemplateRenderingMethods(this.Grid, args);
            }
        }

        // AddCellCssClass
        private AddCellCssClassEventHandler AddCellCssClassMethods;
        public event AddCellCssClassEventHandler AddCellCssClass
        {
            add
            {
                AddCellCssClassMethods += value;
            }
            remove
            {
                AddCellCssClassMethods -= value;
            }
        }

        /// <summary>
        /// Same StringBuilderEventArgs wrapping as OnBeforeClientRecordTemplateRendering, applied
        /// to a cell's CSS class builder.
        /// </summary>
        public void OnAddCellCssClass(StringBuilder cssClass)
        {
            if (this.AddCellCssClassMethods != null)
            {
                StringBuilderEventArgs args = new StringBuilderEventArgs(cssClass);
                AddCellCssClassMethods( this.Grid, args );
            }
        }

		// ChildControlsCreating
		private ChildControlsCreatingHandler ChildControlsCreatingMethods;
		public event ChildControlsCreatingHandler ChildControlsCreating
		{
			add 
			{ 
				ChildControlsCreatingMethods += value;
			}
			remove 
			{ 
				ChildControlsCreatingMethods -= value; 
			}
		}
		public bool ChildControlsCreatingHandled
		{
			get
			{
				return this.ChildControlsCreatingMethods != null;
			}
		}
		/// <summary>
		/// Sends a newly created EventArgs with Grid as sender; handlers get no data.
		/// </summary>
		public void OnChildControlsCreating()
		{
			if (this.ChildControlsCreatingMethods != null)
			{
                EventArgs args = new EventArgs();
				ChildControlsCreatingMethods( this.Grid, args );
			}
		}
		
		// DataSourceAssigning
		private DataSourceAssigningHandler DataSourceAssigningMethods;
		public event DataSourceAssigningHandler DataSourceAssigning
		{
			add 
			{ 
				DataSourceAssigningMethods += value;
			}
			remove 
			{ 
				DataSourceAssigningMethods -= value; 
			}
		}
		public bool DataSourceAssigningHandled
		{
			get
			{
				return this.DataSourceAssigningMethods != null;
			}
		}
		/// <summary>
		/// Both out values are assigned on every path, as C# requires. They are read once from the
		/// shared args after all handlers have run, or set to false when there are none. For
		/// example, if handler A sets RequireSummary to true and handler B sets
		/// RequireSortableCollection to true, both outs come back true.
		/// </summary>
		public void OnDataSourceAssigning( object dataSource, out bool requireSummary, out bool requireSortableCol )
		{
			if (this.DataSourceAssigningMethods != null)
			{
				DataSourceEventArgs args = new DataSourceEventArgs( dataSource );
				DataSourceAssigningMethods( this.Grid, args );
				requireSummary = args.RequireSummary;
                requireSortableCol = args.RequireSortableCollection;
            }
			else
			{
                requireSummary = false;
                requireSortableCol = false;
			}
		}
		
		// DataBinding
		private DataBindingHandler DataBindingMethods;
		public event DataBindingHandler DataBinding
		{
			add 
			{ 
				DataBindingMethods += value;
			}
			remove 
			{ 
				DataBindingMethods -= value; 
			}
		}
		public bool DataBindingHandled
		{
			get
			{
				return this.DataBindingMethods != null;
			}
		}
		/// <summary>
		/// Sender is Grid, args are empty. Pairs with OnDataBound, but nothing here enforces that
		/// the two are called in order.
		/// </summary>
		public void OnDataBinding()
		{
			if (this.DataBindingMethods != null)
			{
                EventArgs args = new EventArgs();
				DataBindingMethods( this.Grid, args );
			}
		}
		
		// DataBound
		private DataBoundHandler DataBoundMethods;
		public event DataBoundHandler DataBound
		{
			add 
			{ 
				DataBoundMethods += value;
			}
			remove 
			{ 
				DataBoundMethods -= value; 
			}
		}
		public bool DataBoundHandled
		{
			get
			{
				return this.DataBoundMethods != null;
			}
		}
		/// <summary>
		/// Same empty-args notification as OnDataBinding, with its own subscriber list.
		/// </summary>
		public void OnDataBound()
		{
			if (this.DataBoundMethods != null)
			{
                EventArgs args = new EventArgs();
				DataBoundMethods( this.Grid, args );
			}
		}
		
		// DataSourceChanged
		private DataSourceChangedHandler DataSourceChangedMethods;
		public event DataSourceChangedHandler DataSourceChanged
		{
			add 
			{ 
				DataSourceChangedMethods += value;
			}
			remove 
			{ 
				DataSourceChangedMethods -= value; 
			}
		}
		public bool DataSourceChangedHandled
		{
			get
			{
				return this.DataSourceChangedMethods != null;
			}
		}
		/// <summary>
		/// Forwards the caller's sender and args unchanged instead of substituting Grid, so
		/// handlers see whatever object was passed in.
		/// </summary>
		public void OnDataSourceChanged( object sender, EventArgs args )
		{
			if (this.DataSourceChangedMethods != null)
			{
				DataSourceChangedMethods( sender, args );
			}
		}
		
		// ResetToDefault
		private ResetToDefaultHandler ResetToDefaultMethods;
		public event ResetToDefaultHandler ResetToDefault
		{
			add 
			{ 
				ResetToDefaultMethods += value;
			}
			remove 
			{ 
				ResetToDefaultMethods -= value; 
			}
		}
		public bool ResetToDefaultHandled
		{
			get
			{
				return this.ResetToDefaultMethods != null;
			}
		}
		/// <summary>
		/// Sends a new EventArgs with Grid as sender. OnPartialResetToDefault is a separate hook
		/// with its own list.
		/// </summary>
		public void OnResetToDefault()
		{
			if (this.ResetToDefaultMethods != null)
			{
                EventArgs args = new EventArgs();
				ResetToDefaultMethods( this.Grid, args );
			}
		}
		
		// ContentTrailRender
		private ContentTrailRenderHandler ContentTrailRenderMethods;
		public event ContentTrailRenderHandler ContentTrailRender
		{
			add 
			{ 
				ContentTrailRenderMethods += value;
			}
			remove 
			{ 
				ContentTrailRenderMethods -= value; 
			}
		}
		public bool ContentTrailRenderHandled
		{
			get
			{
				return this.ContentTrailRenderMethods != null;
			}
		}
		/// <summary>
		/// Wraps the HTML writer alone in RenderEventArgs; no XML writer is passed to this hook.
		/// </summary>
		public void OnContentTrailRender( HtmlTextWriter writer )
		{
			if (this.ContentTrailRenderMethods != null)
			{
                RenderEventArgs args = new RenderEventArgs(writer);
				ContentTrailRenderMethods( this.Grid, args );
			}
		}
		
		// ColumnHidden
		private ColumnHiddenHandler ColumnHiddenMethods;
		public event ColumnHiddenHandler ColumnHidden
		{
			add 
			{ 
				ColumnHiddenMethods += value;
			}
			remove 
			{ 
				ColumnHiddenMethods -= value; 
			}
		}
		public bool ColumnHiddenHandled
		{
			get
			{
				return this.ColumnHiddenMethods != null;
			}
		}
		/// <summary>
		/// Wraps the GridField in ColumnEventArgs, so handlers learn which column is involved but
		/// return nothing.
		/// </summary>
		public void OnColumnHidden( GridField column )
		{
			if (this.ColumnHiddenMethods != null)
			{
				ColumnEventArgs args = new ColumnEventArgs( column );
				ColumnHiddenMethods( this.Grid, args );
			}
		}
		
		// BehaviorsLoaded
		private BehaviorsLoadedHandler BehaviorsLoadedMethods;
		public event BehaviorsLoadedHandler BehaviorsLoaded
		{
			add 
			{ 
				BehaviorsLoadedMethods += value;
			}
			remove 
			{ 
				BehaviorsLoadedMethods -= value; 
			}
		}
		public bool BehaviorsLoadedHandled
		{
			get
			{
				return this.BehaviorsLoadedMethods != null;
			}
		}
		/// <summary>
		/// Pass-through like OnDataSourceChanged: the caller's sender and args reach the handlers
		/// unchanged.
		/// </summary>
		public void OnBehaviorsLoaded( object sender, EventArgs args )
		{
			if (this.BehaviorsLoadedMethods != null)
			{
				BehaviorsLoadedMethods( sender, args );
			}
		}
		
		// ScrollTopChanged
		private ScrollTopChangedHandler ScrollTopChangedMethods;
		public event ScrollTopChangedHandler ScrollTopChanged
		{
			add 
			{ 
				ScrollTopChangedMethods += value;
			}
			remove 
			{ 
				ScrollTopChangedMethods -= value; 
			}
		}
		public bool ScrollTopChangedHandled
		{
			get
			{
				return this.ScrollTopChangedMethods != null;
			}
		}
		/// <summary>
		/// Hands the caller's sender and the previous scroll value straight to the handlers, with
		/// no argument object.
		/// </summary>
		public void OnScrollTopChanged( object sender, int oldValue )
		{
			if (this.ScrollTopChangedMethods != null)
			{
				ScrollTopChangedMethods( sender, oldValue );
			}
		}
		
		// CalculatingProjectedInnerTableWidth
		private CalculatingProjectedInnerTableWidthHandler CalculatingProjectedInnerTableWidthMethods;
		public event CalculatingProjectedInnerTableWidthHandler CalculatingProjectedInnerTableWidth
		{
			add 
			{ 
				CalculatingProjectedInnerTableWidthMethods += value;
			}
			remove 
			{ 
				CalculatingProjectedInnerTableWidthMethods -= value; 
			}
		}
		public bool CalculatingProjectedInnerTableWidthHandled
		{
			get
			{
				return this.CalculatingProjectedInnerTableWidthMethods != null;
			}
		}
		/// <summary>
		/// Returns the args object after the handlers have filled it, or null when nobody is
		/// subscribed, so a caller has to check for null before reading it. No sender is passed.
		/// </summary>
		public CalculatingProjectedInnerTableWidthEventArgs OnCalculatingProjectedInnerTableWidth()
		{
			if (this.CalculatingProjectedInnerTableWidthMethods != null)
			{
				CalculatingProjectedInnerTableWidthEventArgs args = new CalculatingProjectedInnerTableWidthEventArgs();
				CalculatingProjectedInnerTableWidthMethods( args );
                return args;
			}
            return null;
        }
		
		// CaptionXslRendering
		private CaptionXslRenderingHandler CaptionXslRenderingMethods;
		public event CaptionXslRenderingHandler CaptionXslRendering
		{
			add 
			{ 
				CaptionXslRenderingMethods += value;
			}
			remove 
			{ 
				CaptionXslRenderingMethods -= value; 
			}
		}
		public bool CaptionXslRenderingHandled
		{
			get
			{
				return this.CaptionXslRenderingMethods != null;
			}
		}
		/// <summary>
		/// Returns Cancel from XslRenderingEventArgs after all handlers have run, or false when the
		/// list is empty.
		/// </summary>
		public bool OnCaptionXslRendering( XmlTextWriter writer )
		{
			if (this.CaptionXslRenderingMethods != null)
			{
                XslRenderingEventArgs args = new XslRenderingEventArgs(writer);
				CaptionXslRenderingMethods( this.Grid, args );
				return args.Cancel;
			}
			return false;
		}
		

        // BeforeOuterTableRender
        private BeforeOuterTableRenderHandler BeforeOuterTableRenderMethods;
        public event BeforeOuterTableRenderHandler BeforeOuterTableRender
        {
            add
            {
                BeforeOuterTableRenderMethods += value;
            }
            remove
            {
                BeforeOuterTableRenderMethods -= value;
            }
        }

        public bool BeforeOuterTableRenderHandled
        {
            get
            {
                return this.BeforeOuterTableRenderMethods != null;
            }
        }

        /// <summary>
        /// Guards with the Handled property and gives the writer to handlers inside
        /// BeforeOuterTableRenderEventArgs; nothing is returned.
        /// </summary>
        public void OnBeforeOuterTableRender(HtmlTextWriter writer)
        {
            if (this.BeforeOuterTableRenderHandled)
            {
                BeforeOuterTableRenderEventArgs args = new BeforeOuterTableRenderEventArgs(writer);
                BeforeOuterTableRenderMethods(this.Grid, args);
            }
        }









		// FormatCellValue
		private FormatCellValueHandler FormatCellValueMethods;
		public event FormatCellValueHandler FormatCellValue
		{
			add 
			{ 
				FormatCellValueMethods += value;
			}
			remove 
			{ 
				FormatCellValueMethods -= value; 
			}
		}
		public bool FormatCellValueHandled
		{
			get
			{
				return this.FormatCellValueMethods != null;
			}
		}
		/// <summary>
		/// Returns args.Text only when Cancel is true after all handlers have run; otherwise it
		/// returns null, including when nothing is attached. For example, if a handler sets Text to
		/// "N/A" but leaves Cancel false, null is returned and the text is not used.
		/// </summary>
		public string OnFormatCellValue( GridField field, object value )
		{
			if (this.FormatCellValueHandled)
			{
                FormatCellValueEventArgs args = new FormatCellValueEventArgs(field, value);
				FormatCellValueMethods( this.Grid, args );
				if ( args.Cancel ) 
				{
                    return args.Text;
				}
			}
			return null;
		}
		
		// RecordsXslRendering
		private RecordsXslRenderingHandler RecordsXslRenderingMethods;
		public event RecordsXslRenderingHandler RecordsXslRendering
		{
			add 
			{ 
				RecordsXslRenderingMethods += value;
			}
			remove 
			{ 
				RecordsXslRenderingMethods -= value; 
			}
		}
		public bool RecordsXslRenderingHandled
		{
			get
			{
				return this.RecordsXslRenderingMethods != null;
			}
		}
		/// <summary>
		/// Same Cancel contract as OnRecordItemsXslRendering, for the whole set of records instead
		/// of one record's items.
		/// </summary>
		public bool OnRecordsXslRendering( XmlTextWriter writer )
		{
			if (this.RecordsXslRenderingMethods != null)
			{
				XslRenderingEventArgs args = new XslRenderingEventArgs( writer );
				RecordsXslRenderingMethods( this.Grid, args );
				return args.Cancel;
			}
			return false;
		}
		
		// BeforeHeaderRowXslRender
		private BeforeHeaderRowXslRenderHandler BeforeHeaderRowXslHeaderMethods;
		public event BeforeHeaderRowXslRenderHandler BeforeHeaderRowXslRender
		{
			add 
			{ 
				BeforeHeaderRowXslHeaderMethods += value;
			}
			remove 
			{ 
				BeforeHeaderRowXslHeaderMethods -= value; 
			}
		}
		public bool BeforeHeaderRowXslHeaderHandled
		{
			get
			{
				return this.BeforeHeaderRowXslHeaderMethods != null;
			}
		}
		/// <summary>
		/// Notification before the header row with the writer only; it cannot cancel.
		/// </summary>
		public void OnBeforeHeaderRowXslRender( XmlTextWriter writer )
		{
			if (this.BeforeHeaderRowXslHeaderMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				BeforeHeaderRowXslHeaderMethods( this.Grid, args );
			}
		}
		
		// BeforeRecordXslRender
		private BeforeRecordXslRenderHandler BeforeRecordXslRenderMethods;
		public event BeforeRecordXslRenderHandler BeforeRecordXslRender
		{
			add 
			{ 
				BeforeRecordXslRenderMethods += value;
			}
			remove 
			{ 
				BeforeRecordXslRenderMethods -= value; 
			}
		}
		public bool BeforeRecordXslRenderHandled
		{
			get
			{
				return this.BeforeRecordXslRenderMethods != null;
			}
		}
		/// <summary>
		/// Guards through the Handled property; one RenderingXslEventArgs is shared by all the
		/// handlers.
		/// </summary>
		public void OnBeforeRecordXslRender( XmlTextWriter writer )
		{
			if (this.BeforeRecordXslRenderHandled)
			{
                RenderingXslEventArgs args = new RenderingXslEventArgs(writer );
				BeforeRecordXslRenderMethods( this.Grid, args );
			}
		}
		

		// RecordXslStyleAttributeRendering
		private RecordXslStyleAttributeRenderingHandler RecordXslStyleAttributeRenderingMethods;
		public event RecordXslStyleAttributeRenderingHandler RecordXslStyleAttributeRendering
		{
			add 
			{ 
				RecordXslStyleAttributeRenderingMethods += value;
			}
			remove 
			{ 
				RecordXslStyleAttributeRenderingMethods -= value; 
			}
		}
		public bool RecordXslStyleAttributeRenderingHandled
		{
			get
			{
				return this.RecordXslStyleAttributeRenderingMethods != null;
			}
		}
		/// <summary>
		/// Returns Cancel after all handlers have run, or false when none are attached.
		/// </summary>
		public bool OnRecordXslStyleAttributeRendering( XmlTextWriter writer )
		{
            if (this.RecordXslStyleAttributeRenderingHandled)
            {
                XslRenderingEventArgs args = new XslRenderingEventArgs(writer);
                RecordXslStyleAttributeRenderingMethods(this.Grid, args);
                return args.Cancel;
            }
            return false;
		}
		
		// BeforeAuxiliaryRecordXslRender
		private BeforeAuxiliaryRecordXslRenderHandler BeforeAuxiliaryRecordXslRenderMethods;
		public event BeforeAuxiliaryRecordXslRenderHandler BeforeAuxiliaryRecordXslRender
		{
			add 
			{ 
				BeforeAuxiliaryRecordXslRenderMethods += value;
			}
			remove 
			{ 
				BeforeAuxiliaryRecordXslRenderMethods -= value; 
			}
		}
		public bool BeforeAuxiliaryRecordXslRenderHandled
		{
			get
			{
				return this.BeforeAuxiliaryRecordXslRenderMethods != null;
			}
		}
		/// <summary>
		/// Notification only; the args carry the writer and nothing is read back.
		/// </summary>
		public void OnBeforeAuxiliaryRecordXslRender( XmlTextWriter writer )
		{
            if (this.BeforeAuxiliaryRecordXslRenderHandled)
            {
                RenderingXslEventArgs args = new RenderingXslEventArgs(writer);
                BeforeAuxiliaryRecordXslRenderMethods(this.Grid, args);
            }
		}
		
		// RowUpdated
		private RowUpdatedHandler RowUpdatedMethods;
		public event RowUpdatedHandler RowUpdated
		{
			add 
			{ 
				RowUpdatedMethods += value;
			}
			remove 
			{ 
				RowUpdatedMethods -= value; 
			}
		}
		public bool RowUpdatedHandled
		{
			get
			{
				return this.RowUpdatedMethods != null;
			}
		}
		/// <summary>
		/// Returns ForcedDataBound from the args after all handlers have run, or false when nobody
		/// is subscribed. The args are built without any input from the caller.
		/// </summary>
		public bool OnRowUpdated()
		{
			if (this.RowUpdatedHandled)
			{
				RecordUpdatedEventArgs args = new RecordUpdatedEventArgs();
				RowUpdatedMethods( this.Grid, args );
                return args.ForcedDataBound;
			}
            return false;
		}
		
		// DataSourceSortReset
		private DataSourceSortResetHandler DataSourceSortResetMethods;
		public event DataSourceSortResetHandler DataSourceSortReset
		{
			add 
			{ 
				DataSourceSortResetMethods += value;
			}
			remove 
			{ 
				DataSourceSortResetMethods -= value; 
			}
		}
		public bool DataSourceSortResetHandled
		{
			get
			{
				return this.DataSourceSortResetMethods != null;
			}
		}
		/// <summary>
		/// Sends an inline new EventArgs with Grid as sender; there is no result.
		/// </summary>
		public void OnDataSourceSortReset()
		{
			if (this.DataSourceSortResetHandled)
			{
                DataSourceSortResetMethods(this.Grid, new EventArgs());
			}
		}
		

		// CaptionPostTextRendered
		private CaptionPostTextRenderedHandler CaptionPostTextRenderedMethods;
		public event CaptionPostTextRenderedHandler CaptionPostTextRendered
		{
			add 
			{ 
				CaptionPostTextRenderedMethods += value;
			}
			remove 
			{ 
				CaptionPostTextRenderedMethods -= value; 
			}
		}
		public bool CaptionPostTextRenderedHandled
		{
			get
			{
				return this.CaptionPostTextRenderedMethods != null;
			}
		}
		/// <summary>
		/// Notification after caption text; the writer is the only data passed in.
		/// </summary>
		public void OnCaptionPostTextRendered( XmlTextWriter writer )
		{
			if (this.CaptionPostTextRenderedMethods != null)
			{
				RenderingXslEventArgs args = new RenderingXslEventArgs( writer );
				CaptionPostTextRenderedMethods( this.Grid, args );
			}
		}
		

		// PartialResetToDefault
		private PartialResetToDefaultHandler PartialResetToDefaultMethods;
		public event PartialResetToDefaultHandler PartialResetToDefault
		{
			add 
			{ 
				PartialResetToDefaultMethods += value;
			}
			remove 
			{ 
				PartialResetToDefaultMethods -= value; 
			}
		}
		public bool PartialResetToDefaultHandled
		{
			get
			{
				return this.PartialResetToDefaultMethods != null;
			}
		}
		/// <summary>
		/// Passes a new EventArgs with Grid as sender. This list is separate from ResetToDefault,
		/// so subscribing to one does not subscribe to the other.
		/// </summary>
		public void OnPartialResetToDefault()
		{
			if (this.PartialResetToDefaultHandled)
			{
                PartialResetToDefaultMethods(this.Grid, new EventArgs());
			}
		}
		

		// ContainerGridRowColSpanCalculating
		private ContainerGridRowColSpanCalculatingHandler ContainerGridRowColSpanCalculatingMethods;
		public event ContainerGridRowColSpanCalculatingHandler ContainerGridRowColSpanCalculating
		{
			add 
			{ 
				ContainerGridRowColSpanCalculatingMethods += value;
			}
			remove 
			{ 
				ContainerGridRowColSpanCalculatingMethods -= value; 
			}
		}
		public bool ContainerGridRowColSpanCalculatingHandled
		{
			get
			{
				return this.ContainerGridRowColSpanCalculatingMethods != null;
			}
		}
		/// <summary>
		/// Seeds SpanCalculatingEventArgs with 0 and returns its ColSpan after all handlers have
		/// run; with no subscribers it returns 0 directly. For example, if one handler sets ColSpan
		/// to 3 and no later handler changes it, 3 is returned.
		/// </summary>
		public int OnContainerGridSpanCalculating()
		{ 
			if (this.ContainerGridRowColSpanCalculatingMethods != null)
			{
                SpanCalculatingEventArgs args = new SpanCalculatingEventArgs(0);
				ContainerGridRowColSpanCalculatingMethods( this.Grid, args );
                return args.ColSpan;
			}
            return 0;
        }
	}
}
