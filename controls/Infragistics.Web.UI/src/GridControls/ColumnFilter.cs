#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Web.UI.GridControls.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI.WebControls;
using System.Collections;
using System.Web.Util;
using System.Drawing.Design;
using System.Security.Permissions;
using Infragistics.Web.UI.LayoutControls.ComponentModel;
using Infragistics.Web.UI.GridControls.GroupBy;

#endregion //Using directives

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// The collection item mapping a column with its rule filter node used to apply filtering for the given column
    /// </summary>
    public class ColumnFilter : ObjectBase, ICollectionObject
    {
        #region Constants
        /// <summary>
        /// ColumnType is stored under this key; it is derived from the bound field's type when
        /// ColumnKey is set, not chosen directly.
        /// </summary>
        private const string TYPE_ID = "P0";
        /// <summary>
        /// Storage key for ColumnKey. The two keys fit the count of two that PropCount returns.
        /// </summary>
        private const string COLUMN_KEY_ID = "P1";
        #endregion //Constants

        #region Member Variables

        /// <summary>
        /// This grid is used only while the filter is outside a collection. Once it is added, the
        /// grid comes from OwnerCollection instead.
        /// </summary>
        private WebDataGrid _grid;
        private ColumnFilters _ownerCollection;
        /// <summary>
        /// This list never holds more than the single Condition node. It is a list only so the
        /// markup can persist the node as inner content.
        /// </summary>
        private List<FilteringNode> _nodes = new List<FilteringNode>(1);

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="ColumnFilter"/> class.
        /// </summary>
        public ColumnFilter() { }

        /// <summary>
        /// Creates an instance of <see cref="ColumnFilter"/> class.
        /// </summary>
        /// <param name="grid">The WebDataGrid to associate ColumnFilter object.</param>
        public ColumnFilter(WebDataGrid grid)
        {
            // A grid set here lets ColumnKey resolve the column type and create a default
            // condition before the filter is added to a collection.
            _grid = grid;
        }

        /// <summary>
        /// Creates an instance of <see cref="ColumnFilter"/> class.
        /// </summary>
        /// <param name="grid"><see cref="WebDataGrid"/> that is the owner of the ColumnFilter</param>
        /// <param name="columnKey">The column key in the columnFilter is created.</param>
        public ColumnFilter(WebDataGrid grid, string columnKey)
        {
            _grid = grid;
            // This goes through the property setter, so with a grid that knows this key,
            // ColumnType and a default Condition are set during construction.
            this.ColumnKey = columnKey;
        }

        #endregion //Constructor

        #region ICollectionObject Members

        string ICollectionObject.GetObjectType()
        {
            // Dots are replaced with '~' in the type name. CreateCollectionObject in ColumnFilters
            // ignores this string and always builds a ColumnFilter.
            return GetType().FullName.Replace('.', '~');
        }

        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            // Only the collection that owns this item may detach it. A remove call from some other
            // collection leaves the owner in place.
            if (_ownerCollection == owner)
            {
                _ownerCollection = null;
            }
        }

        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            // The first owner wins. Being added to a second collection does not change
            // OwnerCollection, and a collection that is not a ColumnFilters gives a null owner.
            if (_ownerCollection == null)
                _ownerCollection = owner as ColumnFilters;
            // An item added after tracking has started is marked fully dirty, so all of its values
            // go into view state rather than only later changes.
            if (((IStateManager)owner).IsTrackingViewState)
            {
                TrackViewState();
                ((ICollectionObject)this).SetDirty();
            }
        }

        void ICollectionObject.SetDirty()
        {
            // Every stored key is marked dirty, including values set before tracking began.
            ICollection viewStateKeys = this.ViewState.Keys;
            foreach (string key in viewStateKeys)
            {
                this.ViewState.SetItemDirty(key, true);
            }
        }

        int ICollectionObject.Index
        {
            get
            {
                // The result is -1 when the item is detached.
                if (_ownerCollection != null)
                    return _ownerCollection.IndexOf(this);
                else
                    return -1;
            }
        }
        #endregion

        #region Properties

        #region Public

        #region Grid [read-only]
        /// <summary>
        /// The WebDataGrid to associate ColumnFilter object.
        /// </summary>
        protected WebDataGrid Grid
        {
            get
            {
                // The owner's grid takes priority over the grid passed to the constructor.
                if (this.OwnerCollection != null)
                    return this.OwnerCollection.Grid;
                else
                    return _grid;
            }
        }
        #endregion //Grid

        #region OwnerCollection [read-only] [NotFromTemplateEngine(true)]
        /// <summary>
        /// Returns if the item is a member of a collection.
        /// </summary>
        protected internal ColumnFilters OwnerCollection
        {
            get { return _ownerCollection; }
        }
        #endregion //OwnerCollection

        #endregion //Public

        #region Internal

        #region PropCount [Override]
        /// <summary>
        /// Returns the number of properties for the class owning this instance.
        /// </summary>
        protected override int PropCount
        {
            // This must match the number of property keys used with GetValue and SetValue (P0 and
            // P1).
            get { return 2; }
        }
        #endregion //PropCount

        #endregion //Internal

        #region Public Properties

        #region ColumnKey

        /// <summary>
        /// Gets/sets the column key that the filter object is associate with.
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.ColumnFilterColumnKeyEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_ColumnKey")]
        public string ColumnKey
        {
            get { return GetValue(COLUMN_KEY_ID, string.Empty); }
            set
            {
                // The duplicate check runs only when the key actually changes, so setting the same
                // key again is allowed.
                if (GetValue(COLUMN_KEY_ID, string.Empty).Equals(value) == false)
                {
                    // We shouldn't allow duplicate column key - throw exception if the column key is being changed and is a duplicate
                    if (_ownerCollection != null && _ownerCollection.Contains(value))
                    {
                        // GetValue here returns the key the filter had before the change, falling
                        // back to the new value, for use in the message.
                        throw new Exception(string.Format(SR.GetString("WDG_F_CF_SetKey"), GetValue(COLUMN_KEY_ID, value)));
                    }
                }

                // The key is stored even if no grid or field can be found; in that case ColumnType
                // and Condition are left unchanged.
                SetValue(COLUMN_KEY_ID, value);

                if (Grid != null)
                {
                    ControlDataField dataField = this.Grid.Fields.FromKey(value);
                    if (dataField != null)
                    {
                        JsTypeResolver resolver = new JsTypeResolver();
                        // The type id must be set before initializeRuleFilterCondition, because
                        // that method chooses the node type from ColumnType.
                        SetValue(TYPE_ID, resolver.ResolveTypeId(this.Grid.Fields.FromKey(value).Type));
                        this.initializeRuleFilterCondition();
                    }
                }
            }
        }
        #endregion //ColumnKey

        #region ColumnType

        /// <summary>
        /// Gets the client type of the column that the filter object is associate with.
        /// </summary>
        [Browsable(false)]
        [LocalizedDescription("LD_P_CF_ColumnType")]
        public string ColumnType
        {
            get { return GetValue(TYPE_ID, string.Empty); }
            internal set { SetValue(TYPE_ID, value); }
        }
        #endregion //ColumnType

        #region Condition

        /// <summary>
        /// Gets/sets a rule node that evaluates a query condition against a column.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Editor("Infragistics.Web.UI.Design.FilteringConditionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_CF_Condition")]
        public FilteringNode Condition
        {
            get
            {
                // This returns null when the wrapper is empty, for example a filter created with
                // no grid and no matching field.
                return (this.ConditionWrapper != null && this.ConditionWrapper.Count > 0) ? this.ConditionWrapper[0] : null;
            }
            set
            {
                // Setting a value replaces the single node. Assigning null leaves a list holding
                // one null entry, and the getter then returns that null.
                this.ConditionWrapper.Clear();
                this.ConditionWrapper.Add(value);
            }
        }
        #endregion //Condition

        #region ConditionWrapper

        /// <summary>
        /// Collection wrapper used to serialize nodes in the rule node for each column filter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FilteringNode> ConditionWrapper
        {
            get
            {
                // The null check guards against the field being cleared, for example after
                // deserialization.
                if (this._nodes == null)
                {
                    _nodes = new List<FilteringNode>(1);
                }

                return this._nodes;
            }
        }

        #endregion //ConditionWrapper

        #region Public Methods


        /// <summary>
        /// Returns the SQL condition based on the rule node and column key.
        /// </summary>
        /// <returns>The filter condition string, or an empty string when there is no condition.</returns>
        public string GetDatabaseCondition()
        {
            if (this.Condition != null)
            {
                // With no fields yet, the grid is data-bound first so the column key can be
                // matched to a field.
                if (this.Grid != null && this.Grid.Fields.Count == 0)
                {
                    this.Grid.EnsureDataBoundInternal();
                }

                // When the grid has fields, the lookup uses Fields; otherwise it falls back to
                // Columns. If the grid is null, c stays null.
                ControlDataField c = this.Grid == null ? null : (this.Grid.Fields.Count > 0 ? this.Grid.Fields.FromKey(this.ColumnKey) : Grid.Columns[this.ColumnKey]);
                // This defaults to the column key. For bound field types it is replaced by the
                // underlying data field name, since the query must name the source field.
                string actualColumnKey = this.ColumnKey;
                if (c != null)
                {
                    // Exact type checks are used, so subclasses of these field types keep the
                    // column key.
                    if (c.GetType() == typeof(BoundDataField))
                        actualColumnKey = ((BoundDataField)c).DataFieldName;
                    else if (c.GetType() == typeof(AutoGeneratedDataField))
                        actualColumnKey = ((AutoGeneratedDataField)c).DataFieldName;
                    else if (c.GetType() == typeof(BoundCheckBoxField))
                        actualColumnKey = ((BoundCheckBoxField)c).DataFieldName;
                }
                

                // Queryable adapters receive the LINQ form of the rule string, which honours the
                // grid's case-sensitivity setting.
                if (this.Grid != null && this.Grid.GetDataView().DataAdapter is Infragistics.Web.UI.Framework.Data.IQueryableDataSourceAdapter)
                {
                    return this.Condition.GetFilterRuleStringLQ(actualColumnKey, this.Grid.Behaviors.Filtering.CaseSensitive);
                }
                else if (this.Grid != null && this.Grid.GetDataView().DataAdapter is Framework.Data.DynamicDataSourceAdapter && !this.Grid.Behaviors.Filtering.CaseSensitive)
                {
                    return this.Condition.GetFilterRuleStringEntity(actualColumnKey);
                }
                else
                {
                    return this.Condition.GetFilterRuleString(actualColumnKey);
                }
            }
            else return "";
        }
        #endregion //Public Methods

        #endregion

        #endregion //Properties

        #region Methods

        #region Private

        private void initializeRuleFilterCondition()
        {
            // An existing condition is kept, so a later change of key or type does not replace a
            // node that has already been configured.
            if (this.Condition == null)
            {
                switch (this.ColumnType)
                {
                    case "number":
                        this.Condition = new RuleNumberNode();
                        break;
                    case "date":
                        this.Condition = new RuleDateNode();
                        break;
                    case "boolean":
                        this.Condition = new RuleBoolNode();
                        break;
                    case "string":
                    // Unknown types, or an empty ColumnType, fall back to a text rule node.
                    default:
                        this.Condition = new RuleTextNode();
                        break;
                }
            }
        }
        #endregion

        #region Internal

        #region SaveClientObjects [Overrides Preview. Protected/internal]
        /// <summary>
        /// Returns the collection of 'ClientObject'.
        /// </summary>
        /// <param name="propertyObjectList">Collection that will be returned in the implementation.</param>
        protected override void SaveClientObjects(System.Collections.ArrayList propertyObjectList)
        {
            // The condition goes in slot 0. LoadClientObjects reads it from that same slot and
            // reports one slot used.
            propertyObjectList.Add(this.Condition);

            base.SaveClientCollections(propertyObjectList);
        }
        #endregion //SaveClientObjects

        #region LoadClientObjects [Overrides Preview. Protected/internal]
        /// <summary>
        /// Sets the state for all the client objects on this object. 
        /// </summary>
        /// <param name="objects">An array of [Transation[]].</param>
        /// <returns>The index of [Transation[]] in objects.</returns>
        protected override int LoadClientObjects(object[] objects)
        {
            // Client state is read only when a condition already exists; otherwise slot 0 is
            // skipped but still counted.
            if (this.Condition != null)
                ((IClientState)this.Condition).LoadClientState(objects[0] as object[]);

            // This is the number of slots taken from objects, so the caller can continue reading
            // from index 1.
            return 1;
        }
        #endregion //LoadClientObjects

        #region LoadClientObjectsTransactionList [Overrides Preview. Protected/internal]
        /// <summary>
        /// Sets the transaction for all the client objects of this object that considers list add/remove. 
        /// </summary>
        protected override void LoadClientObjectsTransactionList()
        {
            ((IClientState)this.Condition).LoadTransationList(false);
        }
        #endregion //LoadClientObjectsTransactionList

        #region SaveViewState [Overridden - Protected]

        /// <summary>
        /// Overridden. Stores the item's state in a containing object.
        /// </summary>
        /// <returns>The state of the object.</returns>
        protected override object SaveViewState()
        {
            // A default condition is made first so that its type name and state are always written
            // when a type can be resolved.
            this.initializeRuleFilterCondition();
            System.Collections.ArrayList values = new System.Collections.ArrayList();

            // Layout is [base state, condition type name, condition state]. LoadViewState relies
            // on this order and on a count greater than 1 meaning a condition was saved.
            values.Add(base.SaveViewState());

            if (this.Condition != null)
            {
                values.Add(this.Condition.GetType().FullName);
                values.Add(((IStateManager)this.Condition).SaveViewState());
            }

            return values;
        }
        #endregion //SaveViewState

        #region LoadViewState [Overridden - Protected]

        /// <summary>
        /// Loads the state of the GridLevelCollectionBase item that was previously saved.
        /// </summary>
        /// <remarks>Overridden. <seealso cref="Infragistics.Web.UI.Framework.ObjectBase.LoadViewState" path="PgLvl2/subSec[@id='LoadViewState']" />.</remarks>
        /// <param name="savedState">The saved state to restore</param>
        protected override void LoadViewState(object savedState)
        {
            System.Collections.ArrayList values = (System.Collections.ArrayList)savedState;

            base.LoadViewState(values[0]);
            if (values.Count > 1)
            {
                string type = (string)values[1];
                // The node type is resolved only from the assembly that defines FilteringNode,
                // using the saved full name.
                this.Condition = Activator.CreateInstance(typeof(FilteringNode).Assembly.GetType(type)) as FilteringNode;

                ((IStateManager)this.Condition).LoadViewState(values[2]);
            }
        }
        #endregion LoadViewState

        #region SaveClientProperties [Overrided Preview. Protected/internal]
        /// <summary>
        /// Builds the client serialization.
        /// </summary>
        protected override void SaveClientProperties()
        {
            //write client only properties
            this.WriteClientOnlyProperty("cfk", this.ColumnKey);//use different variable to store the value, so it will be available on the client
            // Key and type are written under their own client names so the client can read them
            // separately from the stored server property values.
            this.WriteClientOnlyProperty("cft", this.ColumnType);//use different variable to store the value, so it will be available on the client

            base.SaveClientProperties();
        }
        #endregion //SaveClientProperties
        #region Clone [Overridden]

        /// <summary>
        /// Returns a clone of the given column state 
        /// </summary>
        /// <returns>Returns a clone of the given column state.</returns>
        /// <remarks>Overridden. <seealso cref="Infragistics.Web.UI.Framework.ObjectBase.Clone" path="//subSec[@id='clone']/*" /></remarks>
        public override object Clone()
        {
            string key = this.ColumnKey;

            // The key is copied by base.Clone. The condition node is then cloned separately so the
            // copy does not share a node with the original.
            ColumnFilter state = (ColumnFilter)base.Clone();
            if (this.Condition != null)
            {
                // Assigning through the Condition setter clears the copy's node list before adding
                // the cloned node.
                state.Condition = (FilteringNode)(this.Condition).Clone();
            }

            return state;
        }
        #endregion

        #endregion //Internal

        #endregion //Methods
    }
}
