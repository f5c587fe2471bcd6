/*
 * Connects the WebDataGrid server control to its client-side script object: it registers script
 * files, writes client-only properties, serializes behaviors, fields and editor providers into
 * client state, and reads them back on postback. Saving and loading must mirror each other.
 * SaveClientObjects writes a BehaviorCount marker, then one object per enabled behavior and, with
 * client rendering, the binding data context and each ClientBinding. LoadClientObjects reads that
 * same layout and parks the behavior objects in _behaviorClientObjects, which
 * LoadClientCollections later hands to the enabled behaviors in order. Posted client actions go to
 * the grid or to a named behavior, and AppStyleInfo builds ten fixed styling roles followed by
 * every behavior's roles.
 */
namespace Infragistics.Web.UI.GridControls
{
    #region Using

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Text;
    using System.Globalization;
    using System.Reflection;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.AppStyling;
    using Infragistics.Web.UI.Framework.TemplateEngine;
    using Infragistics.Web.UI;


    #endregion // Using

    internal class GridBot : RunBot
    {
        #region Constants

            #region Resources

        /// <summary>
        /// Prefix shared by the stylesheet registration and the CSS selectors built for the Item
        /// and Alt roles in AppStyleInfo.
        /// </summary>
        protected internal const string CssStylePrefix = "igg_";
        protected internal const string CssFileName = "ig_dataGrid.css";

            #endregion // Resources

        #endregion // Constants

        #region Members
        /// <summary>
        /// Set once in the constructor; it is null when the main control is not a WebDataGrid, and
        /// every Grid access below then fails.
        /// </summary>
        private WebDataGrid _grid;
        /// <summary>
        /// Index in the client object list where SaveClientObjects placed the binding data context.
        /// SaveClientProperties writes it as "cbdci", so it only holds the right value if
        /// SaveClientObjects has already run for this request; otherwise it is 0 or left from an
        /// earlier call.
        /// </summary>
        int _positionOfClientBindingDataContext;
        /// <summary>
        /// Behavior state objects held between LoadClientObjects and LoadClientCollections, because
        /// behaviors may only load after fields and properties are in place.
        /// </summary>
        object[] _behaviorClientObjects;
        #endregion // Members

        #region Constructor
        public GridBot(IControlMain iControlMain)
            : base(iControlMain)
        {
            // The "as" cast gives null instead of throwing when the control is some other
            // IControlMain.
            _grid = iControlMain as WebDataGrid;
        }
        #endregion // Constructor

        #region Properties

        #region Public

        public WebDataGrid Grid
        {
            get { return _grid; }
        }

        #endregion // Public
        #endregion // Properties

        #region Overrides

        #region PopulateScriptDescriptor

        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);
            // Uses the control ID as the client object's name and the client type name of the grid
            // as its script type.
            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebDataGrid";
        }

        #endregion // PopulateScriptDescriptor

        #region RegisterScripts

        /// <summary>
        /// Assembly that holds the embedded grid scripts; derived classes can override it to
        /// resolve the scripts from another assembly.
        /// </summary>
        protected virtual string AssemblyName
        {
            get
            {
                return typeof(GridBot).Assembly.FullName;
            }
        }

        /// <summary>
        /// Adds scripts in a fixed order: the base grid script first, then editor providers when
        /// the grid asks for them, the main grid script, the client binding script only when client
        /// rendering is on, the shared animation script, and last any scripts the behaviors add
        /// through OnRegisterScripts.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            const string WebDataGridEditorProvidersScript = "igWebDataGridEditorProviders.js";
            const string WebDataGridScript = "igWebDataGrid.js";
            const string WebDataGridScriptLocalization = "igWebDataGridBase.js";
            const string WebDataGridClientBindingScript = "igWebDataGridClientBinding.js";

            ScriptReference sr = new ScriptReference();
            sr.Assembly = this.AssemblyName;

            //****** Load javascrpt ******//
            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", WebDataGridScriptLocalization));

            if (this.Grid.ShouldRegisterEditorProviders)
            {
                scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", WebDataGridEditorProvidersScript));
            }

            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", WebDataGridScript));
            if (this.Grid.EnableClientRendering)
                scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", WebDataGridClientBindingScript));

            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igAnimation.js"));
            this.Grid.BehaviorEvents.OnRegisterScripts(scriptReferences);
        }

        #endregion // RegisterScripts

        #region SaveClientProperties

        protected override void SaveClientProperties()
        {
            // Stores the current row count in property slot 1 of this object's own client
            // properties, which PropCount sizes to four slots.
            this.SetValue(1, this.Grid.Rows.Count);
            // "we" is always written, as the lowercase string "true" or "false" taken from
            // IsWidthEmpty.
            if (this.Grid.IsWidthEmpty)
            {
                this.WriteClientOnlyProperty("we", "true");
            }
            else
            {
                this.WriteClientOnlyProperty("we", "false");
            }

            // "sv" is only written when the grid is set visible on the client; otherwise the key
            // is left out entirely.
            if (this.Grid.IsSetVisibleOnClient)
            {
                this.WriteClientOnlyProperty("sv", "1");
            }

            // Booleans go out lowercased, so True becomes "true" as script expects.
            this.WriteClientOnlyProperty("ea", this.Grid.EnableAjax.ToString().ToLower());

            this.WriteClientOnlyProperty("en", this.Grid.Enabled.ToString().ToLower());

            this.WriteClientOnlyProperty("ti", this.Grid.TabIndex);

            this.WriteClientOnlyProperty("ecr", this.Grid.EnableClientRendering);
            this.WriteClientOnlyProperty("cbc", this.Grid.ClientBindingSettings.Count);
            // The templates come from the renderer, which must be a GridClientRenderer whenever
            // EnableClientRendering is true, or the cast throws.
            if(this.Grid.EnableClientRendering)
            {
                this.WriteClientOnlyProperty("tmpl", ((GridClientRenderer)this._grid.Renderer).GenerateRowTemplate());

                if (this.Grid.HasEmptyRowsTemplate)
                    this.WriteClientOnlyProperty("ertmpl", ((GridClientRenderer)_grid.Renderer).GenerateEmptyRowsTemplate());
            }

            // Combines the alternate-item style type with the grid's AltItemCssClass into a single
            // class string for alternating rows.
            this.WriteClientOnlyProperty("rac", StyleBot.GetStyleClassString((int)StyleProperty.TypeClass.ALT_ITEM, this.Grid.AltItemCssClass));
            this.WriteClientOnlyProperty("cbdci", this._positionOfClientBindingDataContext);
            this.WriteClientOnlyProperty("dcwidth", this.Grid.DefaultColumnWidth.ToString());

            // The date data key indices are only sent when the grid reports a date-typed data key.
            if (this.Grid.HasDateDataKey)
                WriteClientOnlyProperty("ddkf", this.Grid._dateIndeces);

            // The base class writes its own properties after the grid's keys are queued.
            base.SaveClientProperties();
        }

        #endregion // SaveClientProperties

        #region SaveClientObjects

        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // Base objects come first, so startIndex is the first slot the grid owns. For example,
            // with three base objects and two of four behaviors enabled, the list becomes base0,
            // base1, base2, BehaviorCount(2), behavior A, behavior B.
            base.SaveClientObjects(propertyObjectList);

            // Add objects for each control behavior which is enabled
            int enabledBehaviors = 0;
            // Behaviors are appended first and the count marker is inserted in front of them
            // afterward, because the count is only known once the loop ends.
            int startIndex = propertyObjectList.Count;
            for (int i = 0; i < this.Grid.BehaviorsInternal.Count; i++)
            {
                if (this.Grid.BehaviorsInternal[i].Enabled)
                {
                    enabledBehaviors++;
                    propertyObjectList.Add(this.Grid.BehaviorsInternal[i]);
                }
            }

            // Insert a behavior count object so we know how many behavior client objects were written.
            propertyObjectList.Insert(startIndex, new BehaviorCount(enabledBehaviors));

            //reserved object for bind object
            if (this.Grid.EnableClientRendering)
            {
                // Continuing the example, the data context lands at index 6 and the client
                // bindings at 7 and onward. LoadClientObjects skips the same 1 + binding count
                // objects.
                this._positionOfClientBindingDataContext = propertyObjectList.Count;
                propertyObjectList.Add(this.Grid.ClientBindingDataContext);

                foreach (ClientBinding cb in this.Grid.ClientBindingSettings)
                {
                    propertyObjectList.Add(cb);
                }
            }
        }
        
        #endregion // SaveClientObjects

        #region SaveClientCollections

        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);

            // Order matters: LoadClientCollections reads fields from index 0 and editor providers
            // from index 1 of what comes back.
            collectionList.Add(this._grid.Fields);
            collectionList.Add(this._grid.EditorProviders);
        }
        
        #endregion // SaveClientCollections

        #region WriteAdditionalClientProperties

        /// <summary>
        /// Appends a comma and then the grid's JSON data, built only for the field names the client
        /// needs.
        /// </summary>
        protected override void WriteAdditionalClientProperties(StringBuilder builder)
        {
            base.WriteAdditionalClientProperties(builder);

            builder.Append(",");

            List<string> bounFields = new List<string>();
            List<string> unboundFields = new List<string>();
            int i;
            ControlDataField dataField;
            // Bound names are de-duplicated but unbound keys are not. For example, bound Name,
            // bound Name and unbound Total give bound [Name] and unbound [Total].
            for (i = 0; i < this.Grid.Fields.Count; i++)
            {
                dataField = this.Grid.Fields[i];
                if (dataField is BoundDataField && !bounFields.Contains(((BoundDataField)dataField).DataFieldName))
                {
                    bounFields.Add(((BoundDataField)dataField).DataFieldName);
                }
                else if (dataField is UnboundField)
                {
                    unboundFields.Add(dataField.Key);
                }
            }

            // Data key names are added even when no column shows them. With DataKeyFields
            // "ID,Name" the example above becomes bound [Name, ID]. The split does not trim, so
            // spaces after commas stay in the names.
            string[] dataFields = this.Grid.DataKeyFields.Split(',');
            foreach (string dataKey in dataFields)
            {
                if (!bounFields.Contains(dataKey))
                {
                    bounFields.Add(dataKey);
                }
            }


            builder.Append(this.Grid.GetJSONDataSource(new StringBuilder(), bounFields, unboundFields));
        }
        
        #endregion // WriteAdditionalClientProperties

        #region LoadClientObjects

        protected override int LoadClientObjects(object[] objects)
        {
            // The base returns the index of the first object it did not consume, and the
            // BehaviorCount marker written by SaveClientObjects sits there.
            int i = base.LoadClientObjects(objects);

            // Load the control's behavior objects
            BehaviorCount bc = new BehaviorCount(0);
            ((IClientState)bc).LoadClientState(objects[i] as object[]);
            // A fresh BehaviorCount with zero is filled from the posted array so Count gives how
            // many behavior objects follow the marker.
            i++;

            // We need to save the behavior objects here because loading the collections needs
            // to have all of the properties/fields loaded when the behaviors are loaded.
            this._behaviorClientObjects = new object[objects.Length - i];
            // Copies everything after the marker, including any binding context and bindings that
            // follow the behavior objects; LoadClientCollections only reads the first entries, one
            // per enabled behavior.
            Array.Copy(objects, i, this._behaviorClientObjects, 0, objects.Length - i);

            // Returns the index past the objects this level consumed. For example, with the base
            // returning 3 and two behaviors, i is 4 and the result is 6. With client rendering and
            // two bindings it is 6 + 1 + 2 = 9.
            if(this.Grid.EnableClientRendering)
            {
                int rempCount = 1;
                rempCount += this.Grid.ClientBindingSettings.Count;

                return i + bc.Count + rempCount;
            }

            return i + bc.Count;
        }

        #endregion // LoadClientObjects

        #region LoadClientObjectsTransactionList

        protected override void LoadClientObjectsTransactionList()
        {
            // Every behavior loads its transaction list, enabled or not, and always with false as
            // the argument.
            for (int i = 0; i < this.Grid.BehaviorsInternal.Count; i++)
            {
                ((IClientState)this.Grid.BehaviorsInternal[i]).LoadTransationList(false);
            }
        }

        #endregion // LoadClientObjectsTransactionList

        #region LoadClientCollections

        protected override void LoadClientCollections(object[] collections)
        {
            #region Load the Behavior Client Objects

            int behaviorCount = 0;
            // Entries are matched to enabled behaviors by position, so the set of enabled
            // behaviors must be the same as when the state was saved. With A disabled and B and C
            // enabled, B gets entry 0 and C gets entry 1.
            if (this._behaviorClientObjects != null)
            {
                for (int j = 0; j < this.Grid.BehaviorsInternal.Count; j++)
                {
                    if (this.Grid.BehaviorsInternal[j].Enabled)
                    {
                        ((IClientState)this.Grid.BehaviorsInternal[j]).LoadClientState(this._behaviorClientObjects[behaviorCount] as object[]);
                        behaviorCount++;
                    }
                }
            }

            #endregion // Load the Behavior Client Objects

            #region Fields

            // Keys are field indices as strings, parsed with the current culture, and each value
            // is that field's posted property array.
            Dictionary<string, object> values = collections[0] as Dictionary<string, object>;
            GridField gridField;
            foreach (KeyValuePair<string, object> pair in values)
            {
                gridField = (GridField)this.Grid.Fields[int.Parse(pair.Key)];

                if (gridField != null)
                {
                    ((IClientState)gridField).LoadClientProperties(pair.Value as object[]);

                    // The loaded properties are copied onto the Columns entry with the same key,
                    // so both views of the column agree.
                    GridField localCopy = this.Grid.Columns.FromKey(gridField.Key) as GridField;

                    // Since the column's position and key were the only properties being persisted to client, we can
                    // essentially "clone" the instance (refer to WARF's Field.CloneCore for a more comprehensive copy).
                    if (localCopy != null)
                    {
                        gridField.CopyPropertiesTo( localCopy );
                    }
                }
            }
            
            #endregion // Fields

            #region EditorProviders

            // Editor provider state is optional; keys are provider indices parsed with the
            // invariant culture.
            if (collections != null && collections.Length > 1)
            {
                Dictionary<string, object> values2 = collections[1] as Dictionary<string, object>;
                if (values2 != null)
                {
                    foreach (KeyValuePair<string, object> pair in values2)
                    {
                        string key = pair.Key;
                        if (key != null && key.Length > 0)
                        {
                            // A bad key or index throws inside this try and is dropped, so one
                            // broken entry does not stop the rest from loading.
                            try
                            {
                                int index = int.Parse(pair.Key, CultureInfo.InvariantCulture);

                                object[] values1 = pair.Value as object[];

                                EditorProviderBase ep = this.Grid.EditorProviders[index];
                                if (ep != null && values1 != null)
                                {
                                    ((IClientState)ep).LoadClientProperties(values1);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            #endregion // EditorProviders

            // The base collections load only after fields, editor providers and behaviors are
            // restored.
            base.LoadClientCollections(collections);
        }
        
        #endregion // LoadClientCollections

        #region LoadClientCollectionsTransationList

        protected override void LoadClientCollectionsTransactionList(object[] collections)
        {
            base.LoadClientCollectionsTransactionList(collections);

            // Each value is an array holding the field index as a string, a property index and the
            // new value. For example, {"2", 5, x} applies property 5 with x to field 2.
            Dictionary<string, object> values = collections[0] as Dictionary<string, object>;
            if (values != null && values.Count > 0)
            {
                object[] objs;
                GridField gridField;
                foreach (KeyValuePair<string, object> pair in values)
                {
                    objs = (object[])pair.Value;
                    gridField = (GridField)this.Grid.Fields[int.Parse((string)(objs[0]))] as GridField;
                    if (gridField != null)
                    {
                        ((IClientState)gridField).LoadPositionalProperty((int)objs[1], objs[2]);

                        // Same copy as in LoadClientCollections, so a change to one property also
                        // reaches the matching Columns entry.
                        GridField localCopy = this.Grid.Columns.FromKey(gridField.Key) as GridField;

                        // Since the column's position and key were the only properties being persisted to client, we can
                        // essentially "clone" the instance (refer to WARF's Field.CloneCore for a more comprehensive copy).
                        if (localCopy != null)
                        {
                            gridField.CopyPropertiesTo( localCopy );
                        }


                    }
                }
            }
        }

        #endregion // LoadClientCollectionsTransationList

        #region PropCount

        protected override int PropCount
        {
            get
            {
                // Four property slots for this object's client properties; SetValue(1, ...) in
                // SaveClientProperties relies on slot 1 being in range.
                return 4;
            }
        }

        #endregion // PropCount

        #region RefreshAppStyleInfo

        internal void RefreshAppStyleInfo()
        {
            // Runs the role-building pass; the returned AppStyleInfo is not kept here.
            this.AppStyleInfo();
        }

        #endregion // RefreshAppStyleInfo

        #region AppStyleInfo

        protected override AppStyleInfo AppStyleInfo()
        {
            // Ten fixed roles occupy indices 0 through 9. The behavior collection's GetRoleCount
            // must cover nested container behaviors too, because FillBehaviorsRoleInfoArray writes
            // their roles into the same array.
            int roleCount = 10;
            roleCount += this.Grid.BehaviorsInternal.GetRoleCount();

            RoleInfo[] roles = new RoleInfo[roleCount];

            // Add the species and core roles
            roles[0] = new RoleInfo("Control", RoleInfo.SpeciesType.GridControl, null, 0);
            roles[1] = new RoleInfo("Header", RoleInfo.SpeciesType.GridHeaderArea, null, 0);
            roles[2] = new RoleInfo("HeaderCaption", RoleInfo.SpecialStyleType.None, null, 0);
            roles[3] = new RoleInfo("Footer", RoleInfo.SpeciesType.GridFooterArea, null, 0);
            roles[4] = new RoleInfo("FooterCaption", RoleInfo.SpecialStyleType.None, null, 0);

            // On IE6 the role names gain an "IE6" suffix and selectors use a space instead of the
            // child combinator ">".
            string ie6SpecificClassName     = UserAgent.IsIE6 ? "IE6" : string.Empty;
            string descendantSelectorChar   = UserAgent.IsIE6 ? " " : ">";

            string cssClassPrefix = string.Concat(CssStylePrefix, StyleInfoCatalog.SelectorStyleSetNamePlaceHolder);
            string cssSelector;

            #region RoleItem and RoleItemAlt

            // Without IE6 this gives "TBODY." + prefix + "Item>TR>TD". With IE6 it gives "TBODY."
            // + prefix + "ItemIE6 TR TD", where prefix is CssStylePrefix joined to the style set
            // placeholder.
            cssSelector = "TBODY.{0}Item{1}{2}TR{2}TD";
            roles[5] = new RoleInfo(
                // the name of the role, 'Item' in this case
                "Item" + ie6SpecificClassName,                                                                             
                //the role species a normal grid item (as oposed to an alt item)
                RoleInfo.SpeciesType.GridItem,                                                          
                // the selector to which we can apply styles
                string.Format(cssSelector,
                    cssClassPrefix, 
                    ie6SpecificClassName, 
                    descendantSelectorChar),
                0);

            // The Alt role targets rows carrying the alternate class, and its priority of 100
            // against 0 for Item is meant to let its styles win over the Item role.
            cssSelector = "TBODY{2}TR.{0}Alt{1}{2}TD";
            roles[6]  = new RoleInfo(
                // the name of the role, 'Alt' in this case
                "Alt" + ie6SpecificClassName,
                //the role species an alt grid item (as oposed to a normal item)
                RoleInfo.SpeciesType.GridAlternateItem,                                     
                // the selector to which we can apply styles
                string.Format(cssSelector,
                    cssClassPrefix, 
                    ie6SpecificClassName, 
                    descendantSelectorChar),
                100);

            #endregion // RoleItem and RoleItemAlt

            #region Scrollbar Intersections

            roles[7] = new RoleInfo("ScrollbarIntersection", RoleInfo.SpecialStyleType.None, null, 0);

            roles[8] = new RoleInfo("HeaderScrollbarIntersection", 
                        RoleInfo.SpecialStyleType.None, null, (int)RoleInfo.Priority.Appearance);
            
            roles[9] = new RoleInfo("FooterScrollbarIntersection",
                        RoleInfo.SpecialStyleType.None, null, (int)RoleInfo.Priority.Appearance);

            #endregion // Scrollbar Intersections

            // Behavior roles start right after the ten fixed roles.
            int behaviorIndex = 10;

            FillBehaviorsRoleInfoArray(roles, behaviorIndex, this.Grid.BehaviorsInternal);

            AppStyleInfo styleInfo = new AppStyleInfo("WebDataGrid", CssFileName,
                            CssStylePrefix, roles);

            return styleInfo;
        }

        /// <summary>
        /// Walks behaviors depth first, writing each behavior's roles and then those of any nested
        /// container, and returns the next free index. For example, a behavior with two roles
        /// starting at 10 fills 10 and 11 and returns 12.
        /// </summary>
        private int FillBehaviorsRoleInfoArray(RoleInfo[] roles, int roleIndex,
                GridBehaviorCollection behaviors)
        {
            if (behaviors == null)
                return roleIndex;

            for (int i = 0; i < behaviors.Count; i++)
            {
                for (int j = 0; j < ((IGridBehavior)behaviors[i]).GetRoleCount(); j++)
                {
                    RoleInfo rInfo = ((IGridBehavior)behaviors[i]).GetRoleInfo(j);
                    // The source RoleInfo is stamped with its array position before a clone of it
                    // is stored.
                    rInfo.Index = roleIndex;
                    roles[roleIndex++] = rInfo.Clone();
                    
                }

                if (behaviors[i] is IGridBehaviorContainer)
                    roleIndex = FillBehaviorsRoleInfoArray(roles, roleIndex, ((IGridBehaviorContainer)behaviors[i]).Behaviors);
            }

            return roleIndex;
        }

        #endregion // AppStyleInfo

        #region RegisterScriptDescriptors

        /// <summary>
        /// This method is called before the prerender method and before any
        ///  script descriptors are registered. A start up script is placed on the
        /// client side.
        /// </summary>
        public override void RegisterScriptDescriptors() 
        {
            // When the grid is in error and shows an error template, no descriptors are
            // registered, so the client grid object is not created.
            if (this.Grid.IsError
                && this.Grid.HasErrorTemplate)
            {
                return;
            }

            this.Grid.BehaviorEvents.OnRegisterScriptDescriptors();

            base.RegisterScriptDescriptors();
        }
 
        #endregion // RegisterScriptDescriptors

        #region HandlePreRender

        public override void HandlePreRender()
        {
            base.HandlePreRender();

            this.Grid.BehaviorEvents.OnPreRender();
        }

        #endregion // HandlePreRender

        #region HandleLoadPostData

        protected internal override bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // DeferLoadPostDataProcessing is true in this class, so the binding reset here is
            // skipped and happens in HandleRaisePostDataChangedEvent instead.
            if (!this.DeferLoadPostDataProcessing)
            {
                this.Grid.RequireDataBinding(false);
            }

            return base.HandleLoadPostData(postDataKey, postCollection);
        }
 
        #endregion // HandleLoadPostData

        #region LoadAdditionalClientState

        protected override void LoadAdditionalClientState(object state)
        {
            base.LoadAdditionalClientState(state);

            // Each action is a dictionary with "ownerName", "type", "value" and "tag", and
            // behavior actions also carry "id". The "grid" owner goes to the grid itself; any
            // other owner names a behavior.
            object[] actionRecords = state as object[];
            foreach(object o in actionRecords)
            {
                Dictionary<string, object> action = o as Dictionary<string, object>;
                string ownerName = action["ownerName"] as string;

                if(ownerName == "grid")
                {
                    try
                    {
                        this.Grid.ProcessGridAction( action["type"] as string, action["value"], action["tag"] );
                    }
                    catch (Exception ex)
                    {
					    // Outside a callback the error is recorded on the grid. With an error
					    // template the template is bound and processing continues with the next
					    // action; without one the exception is rethrown with its stack intact.
					    // Callbacks always rethrow.
					    if ( this.IsCallback == false )
					    {
					        this._grid.IsError = true;
					        this._grid.ErrorMessage = ex.Message;
					        this._grid.ErrorStackTrace = ex.StackTrace;
					        // The inner exception's stack trace replaces the outer one when
					        // present, while the message stays the outer one.
					        if ( ex.InnerException != null )
						        this._grid.ErrorStackTrace = ex.InnerException.StackTrace;
					        if ( this._grid.HasErrorTemplate )
						        this._grid.ErrorTemplateContainer.DataBind();
					        else
						        throw;
					    }
					    else
					    {
						    throw;
					    }
                    }

                    // Grid actions never fall through to the behavior lookup below.
                    continue;
                }

                GridBehavior behavior = this.Grid.BehaviorsInternal.GetBehavior(action["ownerName"] as string);

                try
                {
                    ((IGridBehavior)behavior).OnAction(action["type"] as string, action["id"], action["value"], action["tag"]);
                }
                catch (Exception ex)
                {
                    // Same error handling as for grid actions: record it, then either bind the
                    // error template and continue, or rethrow.
                    if ( this.IsCallback == false )
                    {
					    this._grid.IsError = true;
					    this._grid.ErrorMessage = ex.Message;
					    this._grid.ErrorStackTrace = ex.StackTrace;
					    if ( ex.InnerException != null )
						    this._grid.ErrorStackTrace = ex.InnerException.StackTrace;

					    if ( this._grid.HasErrorTemplate )
						    this._grid.ErrorTemplateContainer.DataBind();
					    else
						    throw;
				    }
				    else
				    {
					    throw;
				    }
                }
            }

            // Checked once after all actions, so several actions that need a new data source cause
            // only one invalidation and rebind request.
            if (this.Grid.NeedsDataSourceInvalidated)
            {
                this.Grid.InvalidateDataSource();
                this.Grid.RequireDataBinding(true);
            }
        }
        
        #endregion // LoadAdditionalClientState

        #region HandleRaisePostDataChangedEvent

        protected internal override void HandleRaisePostDataChangedEvent()
        {
            // Runs only when data loading was deferred, which is the case for this class, so the
            // binding reset happens once per postback, here or in HandleLoadPostData.
            if (this.DeferLoadPostDataProcessing)
            {
                this.Grid.RequireDataBinding(false);
            }

            base.HandleRaisePostDataChangedEvent();
        }

        #endregion // HandleRaisePostDataChangedEvent

        #region RaisePostDataChangedEvent

        protected override void RaisePostDataChangedEvent()
        {
            base.RaisePostDataChangedEvent();
            // Behavior server events fire after the base events.
            this.RaiseBehaviorServerEvents(this.Grid.BehaviorsInternal);
        }
        
        #endregion // RaisePostDataChangedEvent

        #region RaiseBehaviorServerEvents

        private void RaiseBehaviorServerEvents(GridBehaviorCollection behaviors)
        {
            if (behaviors == null)
                return;

            // Parents raise their events before their nested behaviors, and every behavior is
            // visited, enabled or not.
            for (int i = 0; i < behaviors.Count; i++)
            {
                behaviors[i].RaiseServerEvents();
                if (behaviors[i] is IGridBehaviorContainer)
                    this.RaiseBehaviorServerEvents(((IGridBehaviorContainer)behaviors[i]).Behaviors);
            }
        }
        
        #endregion // RaiseBehaviorServerEvents

        #region DeferDataLoading

        protected internal bool DeferDataLoading
        {
            get
            {
                // Exposes the deferral flag to other grid classes, which are otherwise blocked by
                // its protected access.
                return this.DeferLoadPostDataProcessing;
            }
        }

        #endregion // DeferDataLoading

        #region DeferLoadPostDataProcessing

        protected override bool DeferLoadPostDataProcessing
        {
            // Always true here, which moves the data binding reset from load post data to the post
            // data changed phase.
            get { return true; }
        }

        #endregion // DeferLoadPostDataProcessing

        #region SupportsAjaxIndicator
        /// <summary>
        /// Gets a value indicating whether the control supports the new App.AjaxIndicator element.
        /// </summary>
        protected override bool SupportsAjaxIndicator
        {
            // Always true for the grid.
            get { return true; }
        }
        #endregion //SupportsAjaxIndicator

        #endregion // Overrides
    }

    /// <summary>
    /// Marker object written just before the behavior objects in the client object list. Its single
    /// slot holds how many enabled behaviors were serialized, and LoadClientObjects reads it back
    /// to know how many entries to skip.
    /// </summary>
    internal class BehaviorCount : ObjectBase
    {
        #region Constructor

        public BehaviorCount(int count)
        {
            this.Count = count;
        }

        #endregion // Constructor

        #region Properties

        #region Count

        public int Count
        {
            get
            {
                // Slot 0 with a default of 0, so a marker loaded from empty state reads as no
                // behaviors.
                return this.GetValue(0, 0);
            }
            set
            {
                this.SetValue(0, value);
            }
        }

        #endregion // Count

        #region PropCount

        protected override int PropCount
        {
            get
            {
                // One slot, holding Count.
                return 1;
            }
        }

        #endregion // PropCount

        #endregion // Properties
    }
}
