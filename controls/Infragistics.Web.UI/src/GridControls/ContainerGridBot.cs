/*
 * Runs server-side rendering and the client-state round-trip for one nested grid inside a
 * hierarchical grid. Where this grid has no style set name, style path, embedded-script setting or
 * client events of its own, it uses the main grid's bot instead. SaveClientProperties and
 * SaveClientObjects write client-only values and objects: the expand button, the collapse button,
 * then the child descriptors. LoadClientObjects reads them back in that same order, using the
 * descriptor count stored in ViewState. LoadAdditionalClientState applies expand and collapse
 * changes posted from the client to data rows and grouped rows, loading child data on demand when
 * needed.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Collections;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
    internal class ContainerGridBot : GridBot
    {
        /// <summary>
        /// CSS class name returned by the styling registry for the stopper style and sent to the
        /// client as szTRCl; it stays null when HandlePreRender skips registration.
        /// </summary>
        private string _sizeRowClass;
        /// <summary>
        /// Selector template whose {0} is replaced by the registered class name; the IE6 variant
        /// below uses descendant selectors instead of the child combinator.
        /// </summary>
        private string _tdCssSelector = "TBODY>TR.{0}>TD";
        private string _tdCssSelectorIE6 = "TBODY TR.{0} TD";
        private string _stopperStyle = "border-width: 0px; padding-top: 0px; padding-bottom: 0px; font-size: 0px; height: auto;";
        /// <summary>
        /// Filled from the second element of the posted additional state, and only when row data is
        /// present in the first element.
        /// </summary>
        internal object[] _resizingInfos;
        private ContainerGrid _grid;

        public ContainerGridBot(IControlMain iControlMain)
            : base(iControlMain)
        {
            // The cast yields null for any other control type, and most members below read Grid
            // without a null check.
            _grid = iControlMain as ContainerGrid;
        }

        public override void HandlePreRender()
        {
            // The stopper style is registered on full postbacks, callbacks and load-on-demand
            // requests; on other ajax postbacks _sizeRowClass keeps its earlier value.
            if (!AppSettings.IsAjaxPostBack || IsCallback || _grid.MainGrid.RunBot.IsCallback || _grid.IsLoadingOnDemand)
            {
                _sizeRowClass = AppSettings.AppStylingManager.CssRegistry.Add(this._stopperStyle, UserAgent.IsIE6 ? _tdCssSelectorIE6 : _tdCssSelector, true);
            }
            base.HandlePreRender();
        }
        protected override void WriteClientEvents(StringBuilder builder)
        {
            // The top-level band renders its own client events; nested grids render the main grid
            // view's client events instead, and only if that bot has any.
            if(Grid.Band == Grid.MainGrid)
            {
                base.WriteClientEvents(builder);
                return;
            }
            RunBot bot = Grid.MainGrid.GridView.RunBot;
            if(bot.HasClientEvents)
                bot.ClientEvents.Render(builder);
        }

        public ContainerGrid Grid
        {
            get
            {
                return _grid;
            }
        }

        public override string StyleSetName
        {
            get
            {
                // Falls back to the main grid bot's value when this bot's own value is null or
                // empty; the setter stores only this bot's value.
                if (string.IsNullOrEmpty(base.StyleSetName))
                    return Grid.MainGrid.RunBot.StyleSetName;
                return base.StyleSetName;
            }

            set
            {
                base.StyleSetName = value;
            }
        }

        public override bool EnableEmbeddedJavaScript
        {
            get
            {
                // Always taken from the main grid, so a nested grid has no independent setting.
                return Grid.MainGrid.RunBot.EnableEmbeddedJavaScript;
            }
        }

        public override string StyleSetPath
        {
            get
            {
                if (string.IsNullOrEmpty(base.StyleSetPath))
                    return Grid.MainGrid.RunBot.StyleSetPath;
                return base.StyleSetPath;
            }

            set
            {
                base.StyleSetPath = value;
            }
        }
        
        /// <summary>
        /// Populates the ScriptControlDescriptor properties.
        /// </summary>
        /// <param name="descriptor">The ScriptControlDescriptor instance that properties 
        /// should be populated on.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="descriptor"/> is null.</exception>
        protected internal override void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);
            // The client component is named after the grid ID and created as the client-side
            // ContainerGrid type.
            descriptor.Name = Grid.ID;
            descriptor.Type = "Infragistics.Web.UI.ContainerGrid";
        }

        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            // The drag-drop script is added only when the main grid's group area is visible.
            if (Grid.MainGrid.GroupingSettings.GroupAreaVisibility == GroupSectionVisibility.Visible)
                scriptReferences.Add(Grid.RunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igDragDrop.js"));

            scriptReferences.Add(Grid.RunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid.js", "Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid.js_obf", "igWebHierarchicalDataGrid.js"));
        }
        public override void RegisterScriptDescriptors()
        {
            // Descriptors for child grids are registered before this grid's own descriptors.
            Grid.RegisterScriptDescriptorsForChildGrids();
            base.RegisterScriptDescriptors();
        }

        protected override void RegisterIScriptControlScript(Control c, ArrayList scripts)
        {
            // When a child container is registered again, recheck whether the error template 
            // is enabled and reset it if the grid is not in the error state.
            if (Grid.Band is WebHierarchicalDataGrid && Grid.HasErrorTemplate && !Grid.IsError)
                Grid.ResetErrorTemplate();

            // Child grids are rendered during PreRender, so their registration is skipped here.
            if(c != null && c.GetType() != typeof(ContainerGrid))
                base.RegisterIScriptControlScript (c, scripts);
        }

        /// <summary>
        /// Returns a string composed of the passed in attributes.
        /// </summary>
        /// <param name="attributes">Optional collection of string attributes.</param>
        /// <returns>A string.</returns>
        public override string GetXAttributeString(params string[] attributes)
        {
            int level = Grid.Level;
            return base.GetXAttributeString(attributes);
        }

        /// <summary>
        /// Gets serialized client state.
        /// </summary>
        protected internal string GetClientStatePropsString()
        {
            // Builds the serialized client state into a string through WriteClientState.
            StringBuilder sb = new StringBuilder();
            this.WriteClientState(sb);
            return sb.ToString();
        }

        protected override void SaveClientProperties()
        {
            WriteClientOnlyProperty("cgxah", Grid.RunBot.XAttributeHash);
            WriteClientOnlyProperty("mgId", Grid.MainGrid.ClientID);
            // Example: with CellIndexOffIncrement 1, column grouping enabled, one grouped column
            // and three grouped rows, the value sent as inccio is 2; if any of these conditions
            // fails, it stays 1.
            int indexOffIncrement = Grid.CellIndexOffIncrement;
            if (Grid.Band != null && Grid.Band.GroupingSettings.EnableColumnGroupingResolved &&
                Grid.Band.GroupingSettings.GroupedColumns.Count > 0 && Grid.GroupedRows.Count > 0)
                ++indexOffIncrement;
            WriteClientOnlyProperty("inccio", indexOffIncrement);
            // Counts only enabled behaviors; for example, four behaviors with one disabled send
            // behCnt 3.
            int behaviorsCount = Grid.Behaviors.Count;
            for (int i = 0; i < Grid.Behaviors.Count; i++)
            {
                if (!Grid.Behaviors[i].Enabled)
                    behaviorsCount--;
            }
            WriteClientOnlyProperty("behCnt", behaviorsCount);
            // The count is kept in ViewState so that LoadClientObjects, on the next request, knows
            // how many descriptor entries to skip.
            ViewState["descCnt"] = Grid.ChildDescriptors.Count;
            WriteClientOnlyProperty("descCnt", Grid.ChildDescriptors.Count);
            WriteClientOnlyProperty("expRows", BaseGrid.JavaScriptSerializer.Serialize(Grid.VisibleChildGridRowIndecies));
            WriteClientOnlyProperty("lvl", Grid.Level);
            WriteClientOnlyProperty("grpRowCnt", Grid.GroupedRows.Count);
            WriteClientOnlyProperty("grpingEnbl", Grid.Band != null ? Grid.Band.GroupingSettings.EnableColumnGroupingResolved : false);
            // An empty band address is sent when the grid has no band.
            WriteClientOnlyProperty("bandAdr", Grid.Band != null ? Grid.Band.BandIndexAddress : "");
            WriteClientOnlyProperty("szTRCl", _sizeRowClass);
            base.SaveClientProperties();
        }

        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // The order here is base objects, expand button, collapse button, then descriptors;
            // LoadClientObjects depends on these positions.
            base.SaveClientObjects(propertyObjectList);
            propertyObjectList.Add(Grid.ExpandButton);
            propertyObjectList.Add(Grid.CollapseButton);
            foreach (DescriptorObject o in Grid.ChildDescriptors)
                propertyObjectList.Add(o);                        
        }

        internal void WriteClientObjectsInternal(StringBuilder sb, System.Collections.IEnumerable objects)
        {
            // Copies any enumerable into an ArrayList because WriteClientObjects takes one.
            ArrayList al = new ArrayList();
            System.Collections.IEnumerator e = objects.GetEnumerator();
            while (e.MoveNext())
                al.Add(e.Current);

            WriteClientObjects(sb, al);
        }

        protected override int LoadClientObjects(object[] objects)
        {
            // Example: if the base consumes entries 0–2 and returns 3, the expand button reads
            // entry 3 and the collapse button reads entry 4. With descCnt 2, the method returns 7,
            // the first entry after the descriptors, which are skipped rather than loaded. A
            // missing descCnt counts as zero.
            int index = base.LoadClientObjects(objects);
            (Grid.ExpandButton as IClientState).LoadClientState(objects[index] as object[]);
            (Grid.CollapseButton as IClientState).LoadClientState(objects[index + 1] as object[]);
            int descriptors = ViewState["descCnt"] == null ? 0 : int.Parse(ViewState["descCnt"].ToString());
            return index + descriptors + 2;
        }

        protected override void LoadAdditionalClientState(object state)
        {
            // Layout of the posted array: [0] data-row changes, [1] resizing info, [2] grouped-row
            // changes, [3] state passed to the base. Any state that is not an object array is
            // ignored.
            object[] arr = state as object[];
            if (arr != null)
            {
                try
                {
                    object[] rowData = arr[0] as object[];
                    if (rowData != null)
                    {
                        if (arr.Length > 1)
                            _resizingInfos = arr[1] as object[];
                        for (int i = 0; i < rowData.Length; i++)
                        {
                            Dictionary<string, object> updatedProperties = rowData[i] as Dictionary<string, object>;
                            IDPair idPair = new IDPair(updatedProperties["idPair"] as Dictionary<string, object>);
                            if (idPair.Key != null)
                            {
                                // Key parts at positions listed in _dateIndeces as "j," are
                                // converted from client date strings when the grid has a date data
                                // key; other string parts are URL-decoded; non-string parts are
                                // left as they are.
                                for (int j = 0; j < idPair.Key.Length; j++)
                                {
                                    object key = idPair.Key[j];
                                    if (Grid.HasDateDataKey && Grid._dateIndeces.Contains(j + ","))
                                        idPair.Key[j] = Grid.ConvertClientStringToServerDate((string)key);
                                    else if (key != null && key is string)// only string keys are decoded
                                        idPair.Key[j] = System.Web.HttpUtility.UrlDecode(idPair.Key[j] as string);
                                }
                            }

                            // Posted rows that no longer match a record are skipped.
                            ContainerGridRecord row = Grid.Rows.FromIDPair(idPair);
                            if (row != null)
                            {
                                bool expanded = (bool)updatedProperties["expanded"];
                                if (row.Expanded != expanded)
                                {
                                    if (expanded)
                                    {
                                        // When the grid level is at or below a nonnegative
                                        // InitialDataBindDepth and the row has no islands yet, its
                                        // children are loaded first. If PopulateRecord fails, the
                                        // expansion is dropped and no event fires. Example: depth
                                        // 1 and level 2 with no islands means the row is
                                        // populated.
                                        int initialDataBindDepth = Grid.MainGrid.InitialDataBindDepth;
                                        if (initialDataBindDepth >= 0 && Grid.Level >= initialDataBindDepth &&
                                            row.RowIslands.Count == 0 && !Grid.PopulateRecord(row, true))
                                            expanded = false;
                                        if (expanded)
                                        {
                                            row.Expanded = expanded;
                                            Grid.MainGrid.OnEventRowExpanded(row);
                                        }
                                    }
                                    else
                                    {
                                        row.Expanded = expanded;
                                        Grid.MainGrid.OnEventRowCollapsed(row);
                                    }
                                }
                                else
                                {
                                    // A row that stays collapsed at an on-demand level has its
                                    // islands cleared, so it holds no child grids until it is
                                    // expanded again.
                                    if (!expanded && row.HasRowIslands && Grid.MainGrid.InitialDataBindDepth >= 0 && Grid.Level >= Grid.MainGrid.InitialDataBindDepth)
                                        row.RowIslands.Clear();
                                }
                            }
                        }
                    }
                    if (arr.Length > 2)
                    {
                        object[] groupedRowData = arr[2] as object[];
                        if (groupedRowData != null)
                        {
                            for (int i = 0; i < groupedRowData.Length; i++)
                            {
                                Dictionary<string, object> updatedProperties = groupedRowData[i] as Dictionary<string, object>;
                                object[] indecies = updatedProperties["indecies"] as object[];
                                GroupedRecord gr = null;
                                GroupedRecord parentRow = null;

                                // The path is walked from last to first: the last index selects a
                                // top-level GroupedRows entry, and each earlier index selects from
                                // the previous row's ChildGroupRows. Example: [2, 0] resolves to
                                // GroupedRows[0].ChildGroupRows[2].
                                for (int j = indecies.Length - 1; j >= 0; j--)
                                {
                                    int index = (int)indecies[j];
                                    if (parentRow == null)
                                        gr = Grid.GroupedRows[index];
                                    else
                                        gr = parentRow.ChildGroupRows[index];

                                    parentRow = gr;
                                }

                                // gr is null only when the index path is empty.
                                if (gr != null)
                                    gr.Expanded = (bool)updatedProperties["expanded"];
                            }
                        }
                    }
                    // Also initialize the row islands for non loaded rows.
                    if (arr.Length > 3)
                        base.LoadAdditionalClientState(arr[3]);
                }
                catch (Exception)
                {
                    // A child grid does not treat a failed callback as a callback, so the 
                    // error state is set here since its error template may differ.
                    if (Grid.MainGrid.GridView.HasErrorTemplate && !Grid.MainGrid.EnableAjax)
                        Grid.MainGrid.GridView.IsError = true;
                    else
                        throw;
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating whether elements on the page that would support an AsyncPostback for UpdatePanel support 
        /// should use a delay before displaying the hourglass. This flag will be ignored if the app setting 
        /// Async Postbacks do not use hourglass is true.
        /// </summary>
        protected override bool SupportsAjaxIndicator
        {
            // Nested grids always report that they do not support the ajax indicator.
            get { return false; }
        }

        /// <summary>
        /// After the base handling, view state is turned off for each DataBoundLiteralControl
        /// directly inside the template container; other child controls keep their setting.
        /// </summary>
        protected override void TemplateInstantiated(TemplateContainer tc)
        {
            base.TemplateInstantiated(tc);

            for (int i = 0; i < tc.Controls.Count; i++)
            {
                Type t = tc.Controls[i].GetType();

                if (t == typeof(DataBoundLiteralControl))
                {
                    tc.Controls[i].EnableViewState = false;
                }
            }
        }
    }
}
