// Base classes for the state-keeping sub-objects of the Infragistics.WebUI.* controls: objects whose
// properties live in a StateBag that takes part in the owner control's view state.
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.Shared
{
    /// <summary>A sub-object whose property values are kept in its own view state.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class WebComponentBase : IStateManager
    {
        private StateBag viewState;
        private bool isTracking;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected StateBag ViewState
        {
            get
            {
                if (viewState == null)
                {
                    viewState = new StateBag(false);
                    if (isTracking) ((IStateManager)viewState).TrackViewState();
                }
                return viewState;
            }
        }

        /// <summary>Clears every value set, so all properties read their defaults again.</summary>
        public virtual void Reset()
        {
            if (viewState != null) viewState.Clear();
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsTrackingViewState { get { return isTracking; } }

        public virtual void TrackViewState()
        {
            isTracking = true;
            if (viewState != null) ((IStateManager)viewState).TrackViewState();
        }

        public virtual object SaveViewState()
        {
            return viewState != null ? ((IStateManager)viewState).SaveViewState() : null;
        }

        public virtual void LoadViewState(object savedState)
        {
            if (savedState != null) ((IStateManager)ViewState).LoadViewState(savedState);
        }

        bool IStateManager.IsTrackingViewState { get { return IsTrackingViewState; } }
        void IStateManager.TrackViewState() { TrackViewState(); }
        object IStateManager.SaveViewState() { return SaveViewState(); }
        void IStateManager.LoadViewState(object state) { LoadViewState(state); }
    }

    /// <summary>A sub-object with typed get/set over its view state.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class WebObjectBase : WebComponentBase
    {
        protected T GetValue<T>(string key, T defaultValue)
        {
            object value = ViewState[key];
            return value is T ? (T)value : defaultValue;
        }

        protected void SetValue(string key, object value)
        {
            ViewState[key] = value;
        }

        private System.Collections.Specialized.HybridDictionary subObjects;

        /// <summary>A nested object stored under the key, or null.</summary>
        protected object GetSubObject(string key)
        {
            return subObjects == null ? null : subObjects[key];
        }

        /// <summary>Stores a nested object; a nested IStateManager takes part in this object's view state.</summary>
        protected void SetSubObject(string key, object value)
        {
            if (subObjects == null) subObjects = new System.Collections.Specialized.HybridDictionary();
            subObjects[key] = value;
            IStateManager sm = value as IStateManager;
            if (sm != null && IsTrackingViewState) sm.TrackViewState();
        }

        public override void TrackViewState()
        {
            base.TrackViewState();
            if (subObjects != null)
                foreach (object o in subObjects.Values) if (o is IStateManager) ((IStateManager)o).TrackViewState();
        }

        public override object SaveViewState()
        {
            object own = base.SaveViewState();
            if (subObjects == null) return own;
            System.Collections.Hashtable nested = new System.Collections.Hashtable();
            foreach (System.Collections.DictionaryEntry e in subObjects)
            {
                IStateManager sm = e.Value as IStateManager;
                object state = sm != null ? sm.SaveViewState() : null;
                if (state != null) nested[e.Key] = state;
            }
            return nested.Count == 0 ? own : new Pair(own, nested);
        }

        public override void LoadViewState(object savedState)
        {
            Pair p = savedState as Pair;
            if (p == null || !(p.Second is System.Collections.Hashtable)) { base.LoadViewState(savedState); return; }
            base.LoadViewState(p.First);
            foreach (System.Collections.DictionaryEntry e in (System.Collections.Hashtable)p.Second)
            {
                IStateManager sm = GetSubObject((string)e.Key) as IStateManager;
                if (sm != null) sm.LoadViewState(e.Value);
            }
        }
    }

    /// <summary>An object identified by a key within its collection.</summary>
    [Serializable]
    public abstract class KeyedObjectBase
    {
        private string key;

        protected KeyedObjectBase() { }

        protected KeyedObjectBase(string key) { this.key = key; }

        public virtual string Key
        {
            get { return key; }
            set { key = value; }
        }

        public override string ToString()
        {
            return Key != null ? Key : base.ToString();
        }
    }

    /// <summary>A data object (appointment, resource, ...) with the key of its row in the data store.</summary>
    [Serializable]
    public abstract class WebDataObject
    {
        private object dataKey;

        /// <summary>The key of the object within its collection.</summary>
        public virtual string Key { get; set; }

        /// <summary>The key of the object's record in its data source.</summary>
        public virtual object DataKey
        {
            get { return dataKey; }
            set { dataKey = value; }
        }
    }
}
