using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Class ColumnGroupingSetting.
    /// </summary>
    public class ColumnGroupingSetting : ColumnSetting
    {
        /// <summary>
        /// These keys hold the string-keyed properties. Groupable uses the numeric slot 0 instead.
        /// </summary>
        private const string COLUMN_CSS_CLASS = "P0";
        private const string DEFAULT_SORT_DIRECTION = "P1";
        private const string SHOW_REMOVE_BUTTON = "P2";
        /// <summary>
        /// The comparer is kept outside the property store and is persisted separately by
        /// SaveViewState and LoadViewState.
        /// </summary>
        private IGroupEqualityComparer _groupComparer;

        /// <summary>
        /// Gets or sets groupable property for column.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(true),
        LocalizedDescription("LD_CGS_P_Groupable")]
        public bool Groupable
        {
            get
            {
                return GetValue<bool>(0, true);
            }
            set
            {
                SetValue(0, value);
            }
        }

        /// <summary>
        /// Gets or sets GroupedColumnLabelCssClass.
        /// </summary>
        /// <value>The grouped column label CSS class.</value>
        [DefaultValue(""), NotifyParentProperty(true),
        LocalizedDescription("LD_GS_P_GroupedColumnLabelCssClass")]
        public string GroupedColumnLabelCssClass
        {
            get
            {
                return GetValue<string>(COLUMN_CSS_CLASS, string.Empty);
            }
            set
            {
                SetValue(COLUMN_CSS_CLASS, value);
            }
        }

        /// <summary>
        /// Gets or sets ShowRemoveButton.
        /// </summary>
        /// <value><c>true</c> if show remove button; otherwise, <c>false</c>.</value>
        [DefaultValue(true),
        LocalizedDescription("LD_GS_P_ShowRemoveButton"),
        NotifyParentProperty(true)]
        public bool ShowRemoveButton
        {
            get
            {
                return GetValue<bool>(SHOW_REMOVE_BUTTON, true);
            }
            set
            {
                SetValue(SHOW_REMOVE_BUTTON, value);
            }
        }

        /// <summary>
        /// Gets or sets default sort direction of this grouped column.
        /// </summary>
        /// <value>The default sort direction.</value>
        [NotifyParentProperty(true), DefaultValue(GroupingSortDirection.Ascending),
        LocalizedDescription("LD_CGS_P_DefaultSortDirection")]
        public GroupingSortDirection DefaultSortDirection
        {
            get
            {
                // The enum default is boxed so the object overload of GetValue is used. The result
                // is cast back.
                return (GroupingSortDirection)GetValue(DEFAULT_SORT_DIRECTION, (object)GroupingSortDirection.Ascending);
            }
            set
            {
                SetValue(DEFAULT_SORT_DIRECTION, value);
            }
        }

        /// <summary>
        /// Gets or sets group comparer for the grouped column.
        /// </summary>
        /// <value>The group comparer.</value>
        [NotifyParentProperty(true),
        DefaultValue((string)null), Browsable(false)]
        public IGroupEqualityComparer GroupComparer
        {
            get
            {
                return this._groupComparer;
            }
            set
            {
                this._groupComparer = value;
            }
        }

        /// <summary>
        /// Gets or sets PropCount.
        /// </summary>
        /// <value>The prop count.</value>
        protected override int PropCount
        {
            // This is one indexed slot, used by Groupable at index 0. The string-keyed properties
            // are not counted here.
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Tracks this instance of the view state.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            // Only comparers that implement IStateManager track their own state.
            if (this._groupComparer != null &&
                this._groupComparer is System.Web.UI.IStateManager)
                ((System.Web.UI.IStateManager)this._groupComparer).TrackViewState();
        }

        /// <summary>
        /// Saves the state of the object.
        /// </summary>
        /// <returns></returns>
        protected override object SaveViewState()
        {
            // The layout is [0] base state, [1] comparer Type when a comparer is set, and [2]
            // comparer state only if the comparer is an IStateManager. LoadViewState relies on
            // this order and count.
            ArrayList savedState = new ArrayList();
            savedState.Add(base.SaveViewState());
            if (this._groupComparer != null)
            {
                savedState.Add(this._groupComparer.GetType());
                if (this._groupComparer is System.Web.UI.IStateManager)
                    savedState.Add(((System.Web.UI.IStateManager)this._groupComparer).SaveViewState());
            }
            return savedState;
        }

        /// <summary>
        /// Loads the state of the object.
        /// </summary>
        /// <param name="state">State of the object.</param>
        protected override void LoadViewState(object state)
        {
            ArrayList stateArray = state as ArrayList;
            base.LoadViewState(stateArray[0]);
            if (stateArray.Count > 1)
            {
                // The comparer is rebuilt from its saved Type, so the type needs a public
                // parameterless constructor. A count above 2 means the comparer implemented
                // IStateManager.
                Type type = stateArray[1] as Type;
                this.GroupComparer = Activator.CreateInstance(type) as IGroupEqualityComparer;
                if (stateArray.Count > 2)
                    ((System.Web.UI.IStateManager)this.GroupComparer).LoadViewState(stateArray[2]);
            }
        }

        /// <summary>
        /// Saves the client properties.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // Only these two are sent to the client here. Groupable and GroupedColumnLabelCssClass
            // are not written.
            WriteClientOnlyProperty("sortDir", DefaultSortDirection);
            WriteClientOnlyProperty("shRmBtn", ShowRemoveButton);
            base.SaveClientProperties();
        }
    }
}
