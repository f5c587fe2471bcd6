/*
 * Stores one behavior setting for a single grid column, identified by a column key kept in the
 * base property store. The setting finds its grid through the collection that owns it, or else
 * through the grid given to the constructor. It uses that grid to subscribe to the matching
 * field's KeyChanged event, so the stored key follows a column rename. Setting ColumnKey and being
 * added to or removed from a collection turn that subscription on and off.
 */
using System;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents column settings, for the specific behavior.
    /// </summary>
    public class ColumnSetting : ObjectBase, ICollectionObject
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of a column setting.
        /// </summary>
        public ColumnSetting(WebDataGrid grid)
            : base()
        {
            _grid = grid;
        }
        /// <summary>
        /// Initializes a new instance of a column setting.
        /// </summary>
        public ColumnSetting()
            : base()
        { }
        #endregion //Constructor

        #region Member Variables
        private const string ColumnKeyID = "CS_CK";

        private WebDataGrid _grid;
        /// <summary>
        /// Set on the first add to a collection and cleared only by removal from that same
        /// collection.
        /// </summary>
        private ColumnSettingCollection ownerCollection;
        /// <summary>
        /// Non-null while subscribed to a field's KeyChanged. It is both the guard against
        /// subscribing twice and the delegate used to unsubscribe.
        /// </summary>
        private KeyChangedEventHandler _keyChangedEvent;
        #endregion //Member Variables

        #region Framework

        #region FullAddress
        protected internal override string FullAddress
        {
            get { return this.ColumnKey; }
        }
        #endregion //FullAddress
        #endregion //Framework
        #region Properties

        #region Public

        #region Grid
        /// <summary>
        /// Gets the Grid that this collection belongs to.
        /// </summary>
        protected WebDataGrid Grid
        {
            get
            {
                // The owner collection's main control takes priority over the constructor grid. If
                // that control is not a WebDataGrid, the result is null rather than the
                // constructor grid.
                if (OwnerCollection != null)
                    return OwnerCollection.ControlMain as WebDataGrid;

                return _grid;
            }
        }
        #endregion //Grid

        #region OwnerCollection

        /// <summary>
        /// Gets the OwnerCollection of the ColumnSetting
        /// </summary>
        protected internal ColumnSettingCollection OwnerCollection
        {
            get
            {
                return ownerCollection;
            }
        }

        #endregion //OwnerCollection

        #region ColumnKey
        /// <summary>
        /// Gets or sets the column key of the column this setting is to apply to.
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.ColumnSettingKeyEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_ColumnKey")]
        public string ColumnKey
        {
            get { return GetValue<string>(ColumnKeyID, ""); }
            set
            {
                // Detach runs before the new key is stored because it looks up the field by the
                // current key. Storing first would search for the new column and leave the old
                // subscription attached.
                if (!String.IsNullOrEmpty(this.ColumnKey))
                    DetachEventHandlers();

                SetValue(ColumnKeyID, value);

                if (!String.IsNullOrEmpty(value))
                    this.AttachEventHandlers();
            }
        }
       
        #endregion //ColumnKey
        #endregion //Public
        #endregion //Properties
        #region Methods

        #region Protected

        #region AttachEventHandlers
        /// <summary>
        /// Attaches event handlers.
        /// </summary>
        protected internal void AttachEventHandlers()
        {
            if (this.Grid == null)
                return;

            ControlDataField fld = null;
            if (this.Grid.Fields != null)
                fld = this.Grid.Fields.FromKey(ColumnKey);
            if (fld == null && this.Grid.Columns != null)
                fld = this.Grid.Columns.FromKey(ColumnKey);

            // The stored delegate and the one added are separate instances. The later -= in
            // DetachEventHandlers still removes the subscription because delegates compare equal
            // when their target and method match.
            if (fld != null && _keyChangedEvent == null)
            {
                _keyChangedEvent = new KeyChangedEventHandler(ColumnKeyChanged);
                fld.KeyChanged += new KeyChangedEventHandler(ColumnKeyChanged);
            }
        }
        #endregion //AttachEventHandlers

        #region DetachEventHandlers
        /// <summary>
        /// Detaches event handlers.
        /// </summary>
        protected internal void DetachEventHandlers()
        {
            if (this.Grid == null)
                return;

            ControlDataField fld = null;
            if (this.Grid.Fields != null)
                fld = this.Grid.Fields.FromKey(ColumnKey);
            if (fld == null && this.Grid.Columns != null)
                fld = this.Grid.Columns.FromKey(ColumnKey);

            if (fld != null && _keyChangedEvent != null)
            {
                fld.KeyChanged -= _keyChangedEvent;
                _keyChangedEvent = null;
            }
        }
        #endregion //DetachEventHandlers

        #endregion //Protected

        #region Private
        private void ColumnKeyChanged(object sender, KeyChangedEventArgs e)
        {
            // Writes the store directly rather than through ColumnKey, so the existing
            // subscription stays in place. For example, a field renamed from "Price" to "Cost"
            // leaves this setting keyed "Cost" and still listening.
            SetValue(ColumnKeyID, e.Field.Key);
        }
        #endregion //Private

        #endregion //Methods

        #region IJSONSerializable Members

        /// <summary>
        /// Uses the runtime type, so a ColumnFixingSetting reports
        /// "Infragistics~Web~UI~GridControls~ColumnFixingSetting".
        /// </summary>
        string ICollectionObject.GetObjectType()
        {
            return GetType().FullName.Replace('.', '~');
        }
        #endregion

        #region ICollectionObject Members
        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            // Only the current owner is forgotten; removal from some other collection leaves
            // ownerCollection unchanged. Handlers are detached in either case.
            if (ownerCollection == owner)
            {
                ownerCollection = null;
            }
            DetachEventHandlers();
        }

        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            // Only the first owner is kept; adding the setting to a second collection does not
            // move ownership.
            if (ownerCollection == null)
                ownerCollection = owner as ColumnSettingCollection;

            // When the owner already tracks view state, this setting starts tracking too and marks
            // every stored key dirty. That way, values set before the add are still saved.
            if (((System.Web.UI.IStateManager)owner).IsTrackingViewState)
            {
                TrackViewState();
                ((ICollectionObject)this).SetDirty();
            }
            // Runs after the owner is set, so Grid can already resolve through it.
            AttachEventHandlers();
        }
        void ICollectionObject.SetDirty()
        {
            foreach (string key in this.ViewState.Keys)
            {
                this.ViewState.SetItemDirty(key, true);
            }
        }
        int ICollectionObject.Index
        {
            get
            {
                if (ownerCollection != null)
                {
                    return ownerCollection.IndexOf(this);
                }
                return -1;
            }
        }
        #endregion

        #region PropCount
        /// <summary>
        /// Gets the PropCount, indicating the number of properties in this object
        /// </summary>
        protected override int PropCount
        {
            get { return 0; }
        }
        #endregion //PropCount
        #region SaveClientProperties

        #region SaveClientProperties
        /// <summary>
        /// Saves client properties.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // Subclasses write their own client properties and then call this, which adds the key
            // under "ck" before the base properties.
            WriteClientOnlyProperty("ck", ColumnKey);
            base.SaveClientProperties();
        }
        #endregion //SaveClientProperties

        #endregion //SaveClientProperties
    }
}
