/*
 * An ordered collection of ControlDataField objects owned by a BaseGrid. It looks fields up by
 * key, IDPair or visible index, requires keys on Add to be present and unique, and creates items
 * from type names. It also serves XPath-style navigation over the visible fields, using one cached
 * VisibleItemsEnumerator: GetEnumerator resets and returns that same instance, so this
 * collection's GetFirstChild, GetNextSibling and GetPrevSibling and any caption collection over it
 * move a shared position. The navigable node and enumerators are built lazily and dropped by
 * Reset. In design mode, visibility filtering is off.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.GridControls
{
    #region Fields
    /// <summary>
    /// Represents a collection of field objects.
    /// </summary>
    public class FieldCollection : ObjectCollection, IXPathDataNavigableParent, IXPathDataNavigableObject, IXPathDataNavigableChild, IVisibleItemsEnumerable, IEnumerable
    {
        private BaseGrid _grid;
        private Hashtable _xmlAttributes;

        public FieldCollection()
        {
        }

        public FieldCollection(BaseGrid ownerGrid)
        {
            _grid = ownerGrid;
			// Starts tracking view state right away when the grid's RunBot is already tracking;
			// ownerGrid must not be null.
			if (((IStateManager)ownerGrid.RunBot).IsTrackingViewState)
				((IStateManager)this).TrackViewState();
        }


        /// <summary>
        /// Returns the grid associated with this FieldCollection.
        /// </summary>
        protected internal BaseGrid Grid
        {
            get { return _grid; }
        }

        #region Items

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ControlDataField this[int index]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing, as do items that are not
                // ControlDataField instances.
                if ( index >= Count || index < 0)
                    return null;

                return InnerList[index] as ControlDataField;
            }
        }
        
        // Useful when you want to apply appearance based on the item type.
        public virtual bool HasItemTemplates { get { return false; } }

        #endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasUnboundField
		{
			get
			{
				// Each item is cast to GridField by the foreach; the loop stops at the first
				// UnboundField.
				foreach (GridField item in this)
				{
					if (item is UnboundField)
						return true;
				}
				return false;
			}
		}

        #region Collection Management

        #region CreateCollectionObject
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // '~' is turned into '.' before resolving the name, so "Ns~MyField" becomes
            // "Ns.MyField". A name Type.GetType cannot resolve throws NotSupportedException; a
            // type that is not an ICollectionObject yields null.
            objectType = objectType.Replace('~', '.');
            System.Type cType = System.Type.GetType(objectType);
            
            if (cType == null)
                throw new System.NotSupportedException();

            return Activator.CreateInstance(cType) as ICollectionObject;
        }
        #endregion CreateCollectionObject

        #region Add

        public virtual int Add(ControlDataField item)
        {
            // Keys must be non-empty and unique under case-sensitive string equality; the
            // duplicate check scans every existing field.
            if (string.IsNullOrEmpty(item.Key))
                throw new NotSupportedException(Infragistics.Web.UI.SR.GetString("WDG_FC_NoKey"));
            
            for (int i = 0; i < Count; i++)
                if (item.Key == this[i].Key)
                    throw new NotSupportedException(String.Format(Infragistics.Web.UI.SR.GetString("WDG_FC_UniqueKey"), item.Key));
            
            // The item is told it joined the collection only after it is stored.
            int result = this.InternalAdd(item);
            ((ICollectionObject)item).OnAddedToCollection(this);
            return result;
        }

        #endregion

        #region Insert

        /// <summary>
        /// Unlike Add, this performs no key checks, so an empty or duplicate key can enter through
        /// Insert.
        /// </summary>
        public virtual int Insert(int index, ControlDataField item)
        {
            int result = this.InternalInsert(index, item);
            ((ICollectionObject)item).OnAddedToCollection(this);
            return result;
        }

        #endregion

        #region FromKey

        public virtual ControlDataField FromKey(string key)
        {
            // Case-sensitive; the first match wins and null is returned when there is none.
            for (int i = 0; i < this.Count; i++)
                if (this[i].Key == key)
                    return this[i];

            return null;
        }

        #endregion

        #region FromIDPair

        public virtual ControlDataField FromIDPair(IDPair idPair)
        {
            // Compound keys with more than one part throw ArgumentException. A non-empty string
            // key is looked up by key; otherwise a non-negative Index is used through the indexer,
            // which returns null when out of range. No key and Index -1 gives null.
            object[] keys = idPair.Key;

            if (keys != null && keys.Length > 1)
                throw new System.ArgumentException(Infragistics.Web.UI.SR.GetString("WDG_FC_ColCompoundKey"));
            
            string key = keys != null ? keys[0] as string : null;

            if (!string.IsNullOrEmpty(key)) 
                return this.FromKey(key);

            if (idPair.Index != -1)
                return this[idPair.Index];

            return null;
        }

        #endregion

        #region FromVisibleIndex
        public virtual ControlDataField FromVisibleIndex(int visibleIndex)
        {
            // Linear scan; the first field whose resolved visible index matches wins, null
            // otherwise.
            for (int i = 0; i < this.Count; i++)
                if (this[i].VisibleIndexResolved == visibleIndex)
                    return this[i];

            return null;
        }

        protected internal string ResolveUniqueKey(string key)
        {
            // Prefixes underscores until the key is free. For example, with keys "A" and "_A"
            // present, "A" is found, then "_A" is found, and "__A" is returned.
            ControlDataField test = FromKey(key);

            while (test != null)
            {
                key = "_" + test.Key;
                test = FromKey(key);
            }

            return key;
        }

        #endregion

		#region GetFirstVisibleColumn

		/// <summary>
		/// This method is obsolete. For backward compatibility it simply refers to GetFirstVisibleColumn. Please change your logic to refer to GetFirstVisibleColumn.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[Obsolete("GetFirstVisbleColumn is obsolete. Left for backward compatibility. It simply refers to GetFirstVisibleColumn. Please change your logic to refer to GetFirstVisibleColumn.")]
		public ControlDataField GetFirstVisbleColumn()
		{
			return this.GetFirstVisibleColumn();
		}

		/// <summary>
		/// Returns the first visible column.
		/// </summary>
		public ControlDataField GetFirstVisibleColumn()
		{
			// Picks the field with resolved visible index 0, which need not be the first in list
			// order; null when no field has it.
			for (int i = 0; i < this.Count; i++)
				if (this[i].VisibleIndexResolved == 0)
					return this[i];

			return null;
		}
		#endregion GetFirstVisibleColumn

		protected override void OnClear()
        {
            base.OnClear();
        }
        
        #endregion
        #region IXPathDataNavigableChild Members

        protected internal Hashtable XmlAttributes
        {
            get
            {

                // Allocated on first read; GenerateAttributes tests the field so it does not
                // allocate when nothing was added.
                if (this._xmlAttributes == null)
                    this._xmlAttributes = new Hashtable();
                return this._xmlAttributes;
            }

        }

        private void GenerateAttributes(Hashtable attributes)
        {
            // Passed to XPathDataNavigable as its attribute callback; copies every stored
            // attribute into the target table, overwriting entries with the same key.
            if (this._xmlAttributes != null)
                foreach (object key in this.XmlAttributes.Keys)
                    attributes[key] = this.XmlAttributes[key];
        }

        private IXPathDataNavigable _xml;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get
            {
                 // Built once: the first child and the siblings among the grid's children are
                 // looked up now and kept until Reset.
                 if (this._xml == null)
                 {
                     IXPathDataNavigableObject thisChild = ((IXPathDataNavigableParent)this).GetFirstChild() as IXPathDataNavigableObject;
                     IXPathDataNavigableObject parentChild = (_grid as IXPathDataNavigableParent).GetFirstChild() as IXPathDataNavigableObject;
                     IXPathDataNavigableObject nextSibling = (_grid as IXPathDataNavigableParent).GetNextSibling(this) as IXPathDataNavigableObject;
                     IXPathDataNavigableObject prevSibling = (_grid as IXPathDataNavigableParent).GetPrevSibling(this) as IXPathDataNavigableObject;

                     this._xml = new XPathDataNavigable(this, "Fields", this.Grid, thisChild, parentChild, nextSibling, prevSibling, this.GenerateAttributes);
                 }

                 return this._xml;
            }
        }

        void IXPathDataNavigableObject.Reset()
        {
            // Dropping both enumerators makes the next navigation start from a freshly created,
            // reset enumerator.
            this._xml = null;
            this.__visItemsEnumtr = null;
            this.__visEnumrtr = null;
        }

        private VisibleItemsEnumerator __visItemsEnumtr = null;

        private VisibleItemsEnumerator VisItemsEnumtr
        {
            get { 
                if (this.__visItemsEnumtr == null)
                    this.__visItemsEnumtr = new VisibleItemsEnumerator(this, this.Grid == null || !this.Grid.RunBot.DesignMode); // when in design mode we shouldn't filter based on visibility
                
                return this.__visItemsEnumtr;
            }
        }

        VisibleItemsEnumerator IVisibleItemsEnumerable.GetEnumerator()
        {
            // Every call resets and returns the same instance, so anyone already holding it sees
            // its position move back to the start.
            this.VisItemsEnumtr.Reset();
            return this.VisItemsEnumtr;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        IXPathDataNavigableParent IXPathDataNavigableChild.Parent
        {
            get
            {
                // The owning grid is always the parent; it cannot be reassigned.
                return _grid;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        int IXPathDataNavigableChild.ChildIndex
        {
            get { throw new NotSupportedException(); }
        }

        private VisibleItemsEnumerator __visEnumrtr = null;

        private VisibleItemsEnumerator VisEnumrtr
        {
            get
            {
                if (this.__visEnumrtr == null)
                    this.__visEnumrtr = ((IVisibleItemsEnumerable)this).GetEnumerator();

                return this.__visEnumrtr;
            }
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetFirstChild()
        {
            IXPathDataNavigableChild child = null;
            
            // No reset is done here, so the first visible field is returned only when the shared
            // enumerator is at its start; an empty collection gives null.
            if (this.Count > 0)
                if (this.VisEnumrtr.MoveNext())
                    child = this.VisEnumrtr.Current as IXPathDataNavigableChild;

            return child;
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
        {
            // When the enumerator already sits on the item, one MoveNext yields its next sibling;
            // otherwise the enumerator is reset and scanned for the item, then stepped once if the
            // item was found.
            if (this.VisEnumrtr.Current == item)
                this.VisEnumrtr.MoveNext();
            else
            {
                this.VisEnumrtr.Reset();
                while (this.VisEnumrtr.MoveNext())
                    if (this.VisEnumrtr.Current == item)
                        break;

                if (this.VisEnumrtr.Current != null)
                    this.VisEnumrtr.MoveNext();
            }

            // Null past the last visible field.
            return this.VisEnumrtr.Current as IXPathDataNavigableChild;
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
        {
            // Rescans from the start, remembering the last visible field before the item. For
            // visible A, B, C, GetPrevSibling(C) returns B and GetPrevSibling(A) returns null; a
            // null Current after the loop also gives null.
            this.VisEnumrtr.Reset();

            IXPathDataNavigableChild child = null;

            while (this.VisEnumrtr.MoveNext())
            {
                if (this.VisEnumrtr.Current == item)
                    break;

                child = this.VisEnumrtr.Current as IXPathDataNavigableChild;
            }

            if (this.VisEnumrtr.Current == null) return null;

            return child;
        }
        #endregion
    }
    #endregion
}
