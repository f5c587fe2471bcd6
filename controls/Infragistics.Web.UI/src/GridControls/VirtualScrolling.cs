/*
 * Loads and shows grid rows in windows as the user scrolls, so only a slice of the data source is
 * bound at a time. VirtualScrolling keeps a window offset and size. When the client sends a
 * "MoreRows" action, it updates both and rebinds the grid, and its DataBinding handler narrows the
 * data source's StartRowIndex and MaximumRows to that window. OnCallbackRender then returns the
 * window, either as transformed row HTML or as JSON data, together with the index and size used. A
 * paging behavior found among the grid's behaviors caps the window and resets it on page changes,
 * and the offset survives postbacks through view state.
 */
using System;
#pragma warning disable 1591
using System.Collections.Generic;
using System.Text;
using System.Drawing.Design;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework.Design;
using Infragistics.Web.UI.Design;
using System.ComponentModel.Design;
using System.Xml.Xsl;
using System.Xml;
using System.IO;
using Infragistics.Web.UI.Framework.AppStyling;
using GridRoleInfo = Infragistics.Web.UI.Framework.AppStyling.RoleInfo;
using System.Web.Script.Serialization;
using System.Collections;

namespace Infragistics.Web.UI.GridControls
{

    /// <summary>
    /// Grid behavior holding the window state. Its event handlers are wired in OnLoad and removed
    /// in OnUnload, and other code reads its offset through IRecordOffsetIndex.
    /// </summary>
    [LocalizedDisplayName("BHVR_VirtualScrolling"), LocalizedDescription("BHVRD_VirtualScrolling")]
    public class VirtualScrolling : GridBehavior, IRecordOffsetIndex
    {
        /// <summary>
        /// Returned by Name.
        /// </summary>
        internal const string BehaviorName = "VirtualScrolling";

        /// <summary>
        /// Key under which RowsRequested handlers are stored in the grid's GridEvents list; a
        /// private object instance, so no other key can equal it.
        /// </summary>
        internal static readonly object EventRowsRequestedID = new object();
        

        #region Properties

        #region ScrollingMode

        private const string SCROLLING_MODE_PROP = "GVS0";

        [LocalizedDescription("LD_WDG_VS_P_ScrollingMode")]
        [DefaultValue(typeof(ScrollingMode), "Virtual")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        public ScrollingMode ScrollingMode
        {
            get
            {
                // Stored as an int and written to the client as "vsm" in SaveClientProperties.
                return (ScrollingMode)this.GetValue(SCROLLING_MODE_PROP, 0);
            }
            set
            {
                this.SetValue(SCROLLING_MODE_PROP, (int)value);
            }
        }

        #endregion // ScrollingMode

        #region RowCacheFactor

        private const string ROW_CACHE_FACTOR_PROP = "GVS2";

        [LocalizedDescription("LD_WDG_VS_P_RowCahcheFactor")]
        [DefaultValue(3.0)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        public double RowCacheFactor
        {
            get
            {
                // Multiplies the visible row count in the RowCacheSize fallback; for a 460 pixel
                // container and 20 pixel rows, 3.0 gives 23 * 3 + 1 = 70 rows.
                return (double)this.GetValue(ROW_CACHE_FACTOR_PROP, 3.0);
            }
            set
            {
                // Values below 1 are raised to 1, so the fallback window is never smaller than one
                // container of rows.
                if (value < 1.0)
                {
                    value = 1.0;
                }
                // Compared with the old value before it is stored, so a rebind is requested only
                // when the value really changes and the behavior is enabled.
                this.RebindData(this.RowCacheFactor != value, false);
                this.SetValue(ROW_CACHE_FACTOR_PROP, value);
            }
        }

        #endregion // RowCacheFactor

        #region ThresholdFactor
        
        private const string THRESHOLD_FACTOR_PROP = "GVS3";

        [DefaultValue(0.5)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_VS_P_ThresholdFactor")]
        public double ThresholdFactor
        {
            get
            {
                // Only sent to the client as "vstf"; the server code here does not otherwise read
                // it.
                return (double)this.GetValue(THRESHOLD_FACTOR_PROP, 0.5);
            }
            set
            {
                // Negative factors are raised to 0.
                if (value < 0.0)
                {
                    value = 0.0;
                }
                this.RebindData(this.ThresholdFactor != value, false);
                this.SetValue(THRESHOLD_FACTOR_PROP, value);
            }
        }

        #endregion // ThresholdFactor

        #region DataFetchDelay

        [LocalizedDescription("LD_WDG_VS_P_DataFetchDelay")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(500)]
        public int DataFetchDelay
        {
            get
            {
                return (int)this.GetValue(PropDataFetchDelay, 500);
            }
            set
            {
                // Values below 200 are raised to 200; unlike the window settings, changing this
                // never requests a rebind.
                if (value < 200)
                {
                    value = 200;
                }
                this.SetValue(PropDataFetchDelay, value);
            }
        }

        #endregion // DataFetchDelay

        #region TooltipCssClass

        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_VS_P_TooltipCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string TooltipCssClass
        {
            get
            {
                // Holds the user's class; SaveClientProperties swaps it for the themed style
                // string only while the base properties are written.
                return (string)this.GetValue(PropCssClass, string.Empty);
            }
            set
            {
                SetValue(PropCssClass, value);
            }
        }

        #endregion // TooltipCssClass

        #region TooltipVisibility
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(DefaultableBoolean.NotSet)]
        [LocalizedDescription("LD_WDG_VS_P_TooltipVisibility")]
        [NotifyParentProperty(true)]
        public DefaultableBoolean TooltipVisibility
        {
            get
            {
                return (DefaultableBoolean)this.GetValue(PropTooltipVisibility, 0);
            }
            set
            {
                this.SetValue(PropTooltipVisibility, (int)value);
            }
        }
        #endregion TooltipVisibility

        #region AverageRowHeight
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_VS_P_AverageRowHeight")]
        [NotifyParentProperty(true)]
        [DefaultValue(20)]
        public int AverageRowHeight
        {
            get
            {
                return (int)this.GetValue(PropAverageRowHeight, 20);
            }
            set
            {
                // Heights below 10 are raised to 10, so a height set through here keeps the
                // divisor used in RowCacheSize and the scroll handler at 10 or more.
                if (value < 10)
                {
                    value = 10;
                }
                // Also used in GetContainerHeight as the allowance for the header and for the
                // footer.
                this.RebindData(this.AverageRowHeight != value, false);
                this.SetValue(PropAverageRowHeight, value);
            }
        }
        #endregion AverageRowHeight

        public override bool Enabled
	    {
		    get 
	        { 
                return base.Enabled; 
            }
            set 
	        {
                // Passes true for enabledChanged, so a rebind is requested whether the behavior is
                // being turned on or off, not only while it is enabled.
                this.RebindData(base.Enabled != value, true);
                base.Enabled = value; 
            }
	    }



        /// <summary>
        /// Asks the grid to rebind only when propChange is true and either Enabled itself is
        /// changing or the behavior is enabled; for example, changing AverageRowHeight on a
        /// disabled behavior requests nothing.
        /// </summary>
        private void RebindData(bool propChange, bool enabledChanged)
        {
            WebDataGrid grid = propChange && (enabledChanged || this.Enabled) ? 
                this.Grid : null;
            if (grid != null)
                grid.RequireDataBinding(true);
        }

        /// <summary>
        /// Integer slots used by this class: 1, 2, 5 and 6 here, plus 3 for the offset and 4 for
        /// the window size, all within the 7 reported by PropCount.
        /// </summary>
        private const int PropDataFetchDelay = 1;

        private const int PropCssClass = 2;

        private const int PropTooltipVisibility = 6;

        private const int PropAverageRowHeight = 5;

        #endregion Properties

        /// <summary>
        /// Mirror of the offset, never negative, returned by the getter when slot 3 holds 0.
        /// </summary>
        private int rowIndex;

        /// <summary>
        /// Index of the first row of the window, counted from the data source's own start row.
        /// </summary>
        private int RowCacheOffsetIndex
        {
            get
            {
                int result = this.GetValue<int>(3, 0);
                // A stored 0 or less falls back to the field.
                return result <= 0 ? this.rowIndex : result;
            }
            set
            {
                // Zero and negative values are stored as 0 and the field is clamped to 0, so the
                // getter never returns a negative offset: setting -13 leaves both at 0.
                if (value <= 0)
                {
                    this.SetValue(3, 0);
                }
                else
                {
                    this.SetValue(3, value);
                }
                this.rowIndex = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// Number of rows in the window. Slot 4 holds the count last sent by the client; 0 means
        /// none was given and the height-based size is used.
        /// </summary>
        private int RowCacheSize
        {
            get
            {
                int result = this.GetValue<int>(4, 0);

                if (result == 0)
                {
					// Example: a 500 pixel grid showing header and footer gives 460; 460 / 20 = 23
					// by integer division; 23 * 3.0 = 69; plus 1 gives 70 rows.
					result = (int)( (GetContainerHeight() / AverageRowHeight) * RowCacheFactor ) + 1;
                }

                return result;
            }
            set
            {
                this.SetValue(4, value);
            }
        }

        /// <summary>
        /// Approximate pixel height of the row area, used for the fallback window size and for
        /// centering the window in the scroll handler.
        /// </summary>
        private int GetContainerHeight()
        {
            Unit height = Grid.HeightOfControl;

            if (height.IsEmpty)
            {
                string errMessage = SR.GetString("LS_VirtualScrolling_HeightException");
                // The window cannot be sized without a grid height, so an unset height throws
                // instead of guessing.
                throw new NotSupportedException(errMessage);
            }

            // Only pixel heights are read; any other unit, such as percent, counts as 500 pixels.
            int containerHeight = height.Type == UnitType.Pixel ? (int)height.Value : 500;

            // take into account the approximate height of the headers and footers.
            if (this.Grid.ShowHeader)
            {
                containerHeight -= AverageRowHeight;
            }

            if (this.Grid.ShowFooter)
            {
                containerHeight -= AverageRowHeight;
            }

            return containerHeight;
        }

        #region Workaround for custom data sources
        /// <summary>
        /// Handler references are kept so each handler is attached only once in OnLoad and can be
        /// detached in OnUnload.
        /// </summary>
        private GridBehaviorEvents.DataBindingHandler _dataBinding;
        private GridBehaviorEvents.BehaviorsLoadedHandler _behaviorsLoaded;
        private GridBehaviorEvents.ScrollTopChangedHandler _scrollTopChanged;
        /// <summary>
        /// The grid's paging behavior, if any; found in VirtualScroll_BehaviorsLoaded.
        /// </summary>
        private IPaging _paging;
        private PageIndexChangingHandler _pageIndexChanging;
        /// <summary>
        /// Set when the page index changes; makes SaveClientProperties send "rs" to the client.
        /// </summary>
        private bool _resetScroll;
        /// <summary>
        /// Offset computed from the last server-side scroll top change. -1 means none; any value of
        /// 0 or more overrides the client's topRowIndex in OnAction.
        /// </summary>
        private int _externalScrollAdjustment = -1;
        #endregion

        public override string Name
        {
            get { return BehaviorName; }
        }

        private DataSourceObjectView _dataView;
        /// <summary>
        /// Fetched lazily from the grid and cached; returns null while the behavior has no grid.
        /// </summary>
        private DataSourceObjectView DataView
        {
            get
            {
                if (_dataView == null)
                {
                    // on deserialization we don't need to set this again
                    if (this.Grid == null)
                    {
                        return null;
                    }
                    _dataView = this.Grid.GetDataView();
                }
                return _dataView;
            }
        }

        /// <summary>
        /// Each handler is attached only when its field is null, so repeated loads never subscribe
        /// twice. The paging hookup here runs only if _paging is already known; otherwise
        /// VirtualScroll_BehaviorsLoaded does it.
        /// </summary>
        protected override void OnLoad()
        {
            if (_dataBinding == null)
            {
                _dataBinding = new GridBehaviorEvents.DataBindingHandler(VirtualScroll_DataBinding);
                Grid.BehaviorEvents.DataBinding += _dataBinding;
            }

            if (_behaviorsLoaded == null)
            {
                _behaviorsLoaded = new GridBehaviorEvents.BehaviorsLoadedHandler(VirtualScroll_BehaviorsLoaded);
                Grid.BehaviorEvents.BehaviorsLoaded += _behaviorsLoaded;
            }
            if (_scrollTopChanged == null)
            {
                _scrollTopChanged = new GridBehaviorEvents.ScrollTopChangedHandler(VirtualScroll_ScrollTopChanged);
                Grid.BehaviorEvents.ScrollTopChanged += _scrollTopChanged;
            }

            // there is a paging behavior. attach to its event
            if (_paging != null && _pageIndexChanging == null)
            {
                _pageIndexChanging = new PageIndexChangingHandler(Paging_PageIndexChanging);
                _paging.PageIndexChanging += _pageIndexChanging;
            }
        }



        /// <summary>
        /// Runs after all behaviors are loaded, so the paging behavior is found by its IPaging
        /// interface whatever order the behaviors were added in.
        /// </summary>
        void VirtualScroll_BehaviorsLoaded(object sender, EventArgs e)
        {
            // Null when the grid has no paging behavior; SaveClientProperties and OnUnload then
            // skip the paging steps.
            _paging = base.OwnerCollection.GetBehaviorByInterface<IPaging>();

            // a paging behavior was found after this has been initialized
            if (_paging != null && _pageIndexChanging == null)
            {
                _pageIndexChanging = new PageIndexChangingHandler(Paging_PageIndexChanging);
                _paging.PageIndexChanging += _pageIndexChanging;
            }
        }

        /// <summary>
        /// The offset goes back to 0, and the flag tells the client through "rs" to reset its
        /// scroll position.
        /// </summary>
        void Paging_PageIndexChanging(object sender, PagingEventArgs e)
        {
            // If the page index is changed explicitly through the API, the scrolling should reset to the top
            RowCacheOffsetIndex = 0;
            _resetScroll = true;
        }

        /// <summary>
        /// Narrows the data source to the window before the grid binds. When the behavior is
        /// disabled it changes nothing, so the full range binds.
        /// </summary>
        void VirtualScroll_DataBinding(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                DataSourceObject dataSource = this.DataView.OwnerDataSource;

                // The original start and limit are kept so the window never extends past the range
                // the data source already had.
                int oldStartRowIndex = dataSource.StartRowIndex;
                dataSource.StartRowIndex += RowCacheOffsetIndex;

                // make sure we don't go over the amount of records
                if (dataSource.MaximumRows > 0)
                {
                    // Example: original start 0 and limit 100, offset 77, size 70. The new start
                    // is 77, and 77 + 70 > 100, so the limit becomes 100 - 77 = 23; with offset 10
                    // the limit would be the full 70.
                    if (dataSource.StartRowIndex + RowCacheSize > oldStartRowIndex + dataSource.MaximumRows)
                    {
                        dataSource.MaximumRows = oldStartRowIndex + dataSource.MaximumRows - dataSource.StartRowIndex;
                    }
                    else
                    {
                        dataSource.MaximumRows = RowCacheSize;
                    }
                }
                else
                {
                    // No limit was set, so the window size is used as is.
                    dataSource.MaximumRows = RowCacheSize;
                }
                Grid.RequireRecordsClear = true;
            }
        }

        /// <summary>
        /// Centers the window on the visible rows. Example: ScrollTop 2000, rows 20 high, window
        /// 70, container 460: 2000 / 20 = 100 rows scrolled, (70 - 23) / 2 = 23 spare rows before
        /// them, so the offset is 77. A small ScrollTop such as 200 gives 10 - 23 = -13, which the
        /// setter clamps to 0.
        /// </summary>
        void VirtualScroll_ScrollTopChanged(object sender, int oldValue)
        {
            // the "middle" point of the rows that were actually returned
            RowCacheOffsetIndex = this.Grid.ScrollTop > 0
                ? this.Grid.ScrollTop / AverageRowHeight - (RowCacheSize - GetContainerHeight() / AverageRowHeight) / 2
                : 0;

            // Read back through the getter, so it holds the clamped value, which is at least 0 and
            // so marks it as set for OnAction.
            _externalScrollAdjustment = RowCacheOffsetIndex;

        }

        /// <summary>
        /// Detaches every handler and clears its field, so a later OnLoad can attach again.
        /// </summary>
        protected override void OnUnload()
        {
            if (_dataBinding != null)
            {
                Grid.BehaviorEvents.DataBinding -= _dataBinding;
                _dataBinding = null;
            }

            if (_behaviorsLoaded != null)
            {
                Grid.BehaviorEvents.BehaviorsLoaded -= _behaviorsLoaded;
                _behaviorsLoaded = null;
            }
            
            if (_scrollTopChanged != null)
            {
                Grid.BehaviorEvents.ScrollTopChanged -= _scrollTopChanged;
                _scrollTopChanged = null;
            }

            if (_paging != null && _pageIndexChanging != null)
            {
                _paging.PageIndexChanging -= _pageIndexChanging;
                _pageIndexChanging = null;
            }
        }

        /// <summary>
        /// Adds this behavior's client script after the base scripts.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            scriptReferences.Add(ControlRunBot.ResolveScriptReference(
                        "Infragistics.Web.UI.GridControls.WebDataGrid.js",
                        "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
                        "igWebDataGridVirtualScrolling.js"));
        }

        /// <summary>
        /// Number of property slots; covers the highest slot used here, 6.
        /// </summary>
        protected override int PropCount
        {
            get { return 7; }
        }

        /// <summary>
        /// Writes the settings the client needs to request rows.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // The user's class is saved and replaced by the themed class string for the base
            // serialization, then put back, so the server-side property keeps the user's value.
            string tmpCssClass = this.TooltipCssClass;

            // to support third-party themes
            string styleClassStr = this.Grid.RunBot.StyleBot.GetStyleClassString(
                GetRoleInfo(0).Index, tmpCssClass);
            SetValue(PropCssClass, styleClassStr);

            base.SaveClientProperties();

            SetValue(PropCssClass, tmpCssClass);

            WriteClientOnlyProperty("vsm", (int)this.ScrollingMode);
            
            WriteClientOnlyProperty("vscf", this.RowCacheFactor);
            WriteClientOnlyProperty("vstf", this.ThresholdFactor);

            // Only sent when a page change happened in this request.
            if (_resetScroll)
            {
                WriteClientOnlyProperty("rs", "1");
            }

            // set the number of records to return. First use the paging behavior
            int records = 0;
            // A paging behavior that is not a GridBehavior counts as enabled; a disabled
            // GridBehavior is skipped.
            if (_paging != null)
            {
                GridBehavior gridBehavior = _paging as GridBehavior;
                if (gridBehavior == null || gridBehavior.Enabled)
                {
                    records = _paging.CurrentPageSize;
                }
            }

            // use the datasource total count if not paging
            if (records < 1 && DataView != null)
            {
                // With no enabled paging, or a page size below 1, the data adapter's total record
                // count is used; with neither, 0 is sent.
                records = DataView.DataAdapter.GetRecordCount();
            }

            // if there is no datasource and no paging, the client will determine how many records
            // are sent based on the total height
            WriteClientOnlyProperty("rc", records);
        }

        /// <summary>
        /// Handles the "MoreRows" action the client sends when it needs a new window; other actions
        /// go only to the base. A rowsRange of 0 stores 0, so RowCacheSize then falls back to the
        /// height-based size.
        /// </summary>
        protected override void OnAction(string actionType, object id, object value, object tag)
        {
            base.OnAction(actionType, id, value, tag);

            if (actionType == "MoreRows")
            {
                // Old values are kept to decide below whether a rebind is needed.
                int prevRowIndex = RowCacheOffsetIndex;
                int prevRowSize = RowCacheSize;

                // if the scrolltop has changed the rowIndex to use will be different
                // if the data hasn't yet been received, the values will different as the fetch will alwasy be delayed.

                if (_externalScrollAdjustment >= 0)
                {
                    // An offset from a server-side scroll top change wins over the index the
                    // client sent.
                    RowCacheOffsetIndex = _externalScrollAdjustment;
                }
                else
                {
                    // otherwise see if the topRowIndex has been sent as may have been slow to fetch, if so we don't want to update the index further.
                    RowCacheOffsetIndex = DictionarySerialization.GetValue<int>(value, "topRowIndex");

                }

                // The number of rows requested will be the calculated amount or the mrc if a lower amount
                RowCacheSize = DictionarySerialization.GetValue<int>(value, "rowsRange");

                // do a new data bind if the indices or rowsingrid has changed
                if (prevRowIndex != RowCacheOffsetIndex || prevRowSize != RowCacheSize)
                {
                    // with data view state we need to notify that the ds has changed
                    if (this.Grid.EnableDataViewState)
                    {
                        this.Grid.InvalidateDataSource();
                    }
                    // this will force our datasource object to change start row index and max rows
                    this.Grid.DataBind();
                    // call to fire user event.
                    OnRowsRequested(RowCacheOffsetIndex, RowCacheSize);
                }
            }
        }

        /// <summary>
        /// Wrapper that JavaScriptSerializer turns into an object with a single RowsHTML member.
        /// </summary>
        private class CallbackResponse
        {
            public string RowsHTML
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Appends the window to the callback JSON: row HTML when rendering on the server, raw data
        /// when rendering on the client, and in both cases the index and size used.
        /// </summary>
        protected override void OnCallbackRender(CallbackObject callbackObject, StringBuilder responseJSONString)
        {
            // the rows to show are between the index and index + size
            base.OnCallbackRender(callbackObject, responseJSONString);

            CallbackResponse vsResponse = new CallbackResponse();

            // if not client-rendering, return the html for the appropriate rows
            if (!this.Grid.EnableClientRendering)
            {
                // Large initial capacity for the rendered rows.
                StringBuilder html = new StringBuilder(65536);
                StringWriter tw = new StringWriter(html);
                HtmlTextWriter writer = new HtmlTextWriter(tw);

                Grid.BehaviorEvents.OnRenderingContent();

                XslCompiledTransform xslt = new XslCompiledTransform();


                // The row markup comes from running the renderer's records XSL over the grid's
                // XML.
                XmlTextReader xslReader = new XmlTextReader(((GridRenderer)this.Grid.Renderer).GenerateRecordsXsl(this.Grid));
                xslt.Load(xslReader);
                XmlWriterSettings writerSettings = xslt.OutputSettings.Clone();
                // No indentation or line breaks, so the HTML stays compact inside the JSON string.
                writerSettings.Indent = false;
                writerSettings.NewLineChars = "";

                XmlReader xmlReader = XmlTextReader.Create(
                    new System.IO.StringReader(
                    this.Grid.XmlRoot.CreateNavigator().OuterXml));

                XmlWriter xmlWriter = XmlTextWriter.Create(writer, writerSettings);
                xslt.Transform(xmlReader, xmlWriter);

                vsResponse.RowsHTML = html.ToString().Trim();


                // the startRow in the json source is the start of our 'virtual scroll window', but we will need to get only the records corresponding to the offset and range the client desires.
                responseJSONString.Append("\"vsResponse\":");
                responseJSONString.Append(BaseGrid.JavaScriptSerializer.Serialize(vsResponse));
                // The trailing comma is needed because "vsIndex" is always appended next.
                responseJSONString.Append(",");
            }

            // These are the values after any MoreRows update made earlier in this request.
            responseJSONString.Append("\"vsIndex\":").Append(RowCacheOffsetIndex);
            responseJSONString.Append(",\"vsSize\":").Append(RowCacheSize);

            if (this.Grid.EnableClientRendering)
            {
                // the DataBind field lists
                List<string> usedDataFields = new List<string>();
                // Template fields ids.
                List<string> usedTemplateDataFields = new List<string>();

                // detect which fields are actually used by present columns in the grid
                // and pass these fields only
                for (int i = 0; i < this.Grid.Fields.Count; i++)
                {
                    // Bound fields contribute their data field name and every other field its key,
                    // so the JSON carries only data the columns use.
                    ControlDataField cdf = this.Grid.Fields[i];
                    if (cdf is BoundDataField)
                    {
                        usedDataFields.Add(((BoundDataField)cdf).DataFieldName);
                    }
                    else
                    {
                        usedTemplateDataFields.Add(cdf.Key);
                    }
                }

                // WE ARE sending all the data here because in the future we will need to have the opportunity
                // to support chaunkin and jQuery grids do not support chaunkin from the client in this format
                responseJSONString.Append(",\"vsData\":").Append(this.Grid.GetJSONDataSource(new StringBuilder(), usedDataFields, usedTemplateDataFields));
            }

           
        }

        /// <summary>
        /// A single role, used for the tooltip.
        /// </summary>
        protected override int GetRoleCount()
        {
            return 1;
        }

        /// <summary>
        /// Role whose index SaveClientProperties uses to build the tooltip's themed class.
        /// </summary>
        private GridRoleInfo[] _roleInfos = new GridRoleInfo[] {
            new GridRoleInfo("VirtualScrollTooltip", -1, null, 0)
        };

        /// <summary>
        /// Out-of-range indexes return null instead of throwing.
        /// </summary>
        protected override GridRoleInfo GetRoleInfo(int index)
        {
            if (index < 0 || index >= GetRoleCount())
                return null;
            return _roleInfos[index];
        }

        /// <summary>
        /// Client handler names; the object is created by CreateClientEvents and cast here.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_ClientEvents")]
        public VirtualScrollingClientEvents VirtualScrollingClientEvents
        {
            get
            {
                return this.ClientEvents as VirtualScrollingClientEvents;
            }
        }

        protected override ClientEventsBase CreateClientEvents()
        {
            return new VirtualScrollingClientEvents(Grid, this, IsTrackingViewState);
        }

        #region Server Events

        /// <summary>
        /// Handlers are stored on the grid under EventRowsRequestedID, not in the behavior itself.
        /// </summary>
        [LocalizedDescription("LD_WDG_E_VirtualScrollingRowsRequested")]
        [Browsable(false)]
        public event RowsRequestedHandler RowsRequested
        {
            add
            {
                this.Grid.GridEvents.AddHandler(EventRowsRequestedID, value);
            }
            remove
            {
                this.Grid.GridEvents.RemoveHandler(EventRowsRequestedID, value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasRowsRequestedHandled
        {
            get
            {
                return (this.Grid.GridEvents[EventRowsRequestedID] != null);
            }
        }

        /// <summary>
        /// Raised after a MoreRows rebind with the new offset and size. The grid is the sender, and
        /// no arguments are built when nothing is subscribed.
        /// </summary>
        public void OnRowsRequested(int startRowIndex, int numberOfRows)
        {
            if ( HasRowsRequestedHandled )
            {
                VirtualScrollingEventArgs evt = new VirtualScrollingEventArgs(startRowIndex, numberOfRows);
                ((RowsRequestedHandler)this.Grid.GridEvents[EventRowsRequestedID])(this.Grid, evt);
            }
        }

        #endregion Server Events

        /// <summary>
        /// Lets other grid code read the window offset through the interface.
        /// </summary>
        int IRecordOffsetIndex.RecordOffsetIndex
        {
            get { return RowCacheOffsetIndex; }
        }

        /// <summary>
        /// Expects the list built by SaveViewState, with the base state at index 0. The offset is
        /// read only after the base load has restored ViewState.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            ArrayList state = (ArrayList)savedState;

            base.LoadViewState(state[0]);

            if (ViewState["RowCacheOffsetIndex"] != null)
            {
                RowCacheOffsetIndex = (int)ViewState["RowCacheOffsetIndex"];
            }
        }

        /// <summary>
        /// The offset goes into ViewState before base.SaveViewState runs, so it is part of the
        /// saved base state. A zero offset is removed, so the default adds nothing.
        /// </summary>
        protected override object SaveViewState()
        {
            if (RowCacheOffsetIndex != 0)
            {
                ViewState["RowCacheOffsetIndex"] = RowCacheOffsetIndex;
            }
            else
            {
                ViewState.Remove("RowCacheOffsetIndex");
            }

            ArrayList states = new ArrayList();
            states.Add(base.SaveViewState());

            return states;
        }
    }

    /// <summary>
    /// Holds the names of client-side handlers for the virtual scrolling client events.
    /// </summary>
    public class VirtualScrollingClientEvents : BehaviorClientEventsBase
    {
        /// <summary>
        /// Three base events plus the three added here.
        /// </summary>
        protected const int NumberOfProperties = 6;

        /// <summary>
        /// IDs follow the base class's slots and match the order of _namesLocal.
        /// </summary>
        private const int MoreRowsRequestingID = 3;
        private const int MoreRowsReceivedID = 4;
        private const int FormatToolTipID = 5;

        private const int NumberOfPropertiesLocal = 3;

        private string[] _namesLocal = new string[] { "MoreRowsRequesting", "MoreRowsReceived", "FormatToolTip"};

        VirtualScrolling _scrolling;

        /// <summary>
        /// Registers the three local event names with the base so they line up with IDs 3 to 5.
        /// </summary>
        public VirtualScrollingClientEvents(WebDataGrid owner, VirtualScrolling scrolling, bool trackViewState) :
            base (owner, trackViewState)
        {
            AddNames(_namesLocal);
            _scrolling = scrolling;
        }

        private VirtualScrolling Scrolling
        {
            get { return _scrolling; }
        }

        #region Properties

        #region MoreRows...

        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_VirtualScrollingClientEvents_MoreRowsRequesting")]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.CancelMoreRowsRequestingEventArgs")]
        [SwitchToDesignView(true)]
        [DefaultValue("")]
        public string MoreRowsRequesting
        {
            get
            {
                return GetProperty(MoreRowsRequestingID);
            }
            set
            {
                SetProperty(MoreRowsRequestingID, value);
            }
        }

        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_VirtualScrollingClientEvents_MoreRowsReceived")]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.MoreRowsReceivedEventArgs")]
        public string MoreRowsReceived
        {
            get
            {
                return GetProperty(MoreRowsReceivedID);
            }
            set
            {
                SetProperty(MoreRowsReceivedID, value);
            }
        }

        #endregion // MoreRows...

        #region FormatToolTip

        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_VirtualScrollingClientEvents_FormatToolTip")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.VirtualScrollingFormatToolTipEventArgs")]
        public string FormatToolTip
        {
            get
            {
                return GetProperty(FormatToolTipID);
            }
            set
            {
                SetProperty(FormatToolTipID, value);
            }
        }
        #endregion FormatToolTip

        /// <summary>
        /// The MoreRowsRequesting event is mapped to the asynchronous postback flag; every other
        /// event keeps the base mapping.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            if (indexOfClientEventName == MoreRowsRequestingID)
            {
                return AutoPostBackFlag.Async;
            }
            else
            {
                return base.PostBackAction(indexOfClientEventName);
            }
        }
        #endregion
    }

    /// <summary>
    /// Arguments of RowsRequested: the window offset and row count, fixed at construction.
    /// </summary>
    public class VirtualScrollingEventArgs : EventArgs
    {
        private int _startRowIndex;
        private int _numberOfRows;

        public VirtualScrollingEventArgs(int startRowIndex, int numberOfRows) 
        {
            _startRowIndex = startRowIndex;
            _numberOfRows = numberOfRows;
        }

        public int StartRowIndex
        {
            get { return _startRowIndex; }
        }
        public int NumberOfRows
        {
            get { return _numberOfRows; }
        }
    }
}
