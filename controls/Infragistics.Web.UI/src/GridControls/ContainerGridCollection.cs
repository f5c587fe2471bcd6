using System;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Nested Containers contained in <see cref="ContainerGridRecord" /> records
    /// </summary>
    public class ContainerGridCollection : ObjectCollection, IXPathDataNavigableParent, IXPathDataNavigableChild, IXPathDataNavigableObject
    {        
        /// <summary>
        /// These containers belong to this record. The record's OwnerControl also hosts them as
        /// child controls.
        /// </summary>
        private ContainerGridRecord _owner;
        private IXPathDataNavigable _xml;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerGridCollection" /> class.
        /// </summary>
        public ContainerGridCollection(ContainerGridRecord owner)
        {
            this._owner = owner;
            // A collection created after the owner began tracking starts tracking too, so later
            // changes are recorded.
            if (((IStateManager)this.Owner.OwnerControl).IsTrackingViewState)
                ((IStateManager)this).TrackViewState();
        }

        /// <summary>
        /// Gets the owner of this collection.
        /// </summary>
        /// <value>The owner.</value>
        protected internal ContainerGridRecord Owner
        {
            get { return this._owner; }
        }

        /// <summary>
        /// Creates an instance of the collections ViewStateJournal.
        /// </summary>
        /// <returns></returns>
        protected override ViewStateJournal CreateViewStateJournal()
        {
            return new ContainerGridViewStateJournal();
        }

        /// <summary>
        /// Creates the collection object.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // This is the fallback and creates a container without a band.
            return new ContainerGrid(this.Owner.OwnerControl.MainGrid, this, null);
        }

        #region CreateCollection
        protected internal ICollectionObject CreateCollectionObject(string objectType, string DataMember, string Key)
        {
            // Bands are searched only when the owning control has a band that has child bands or
            // is self-referencing. Otherwise a bandless container is created.
            if (this.Owner.OwnerControl.HasBand && (this.Owner.OwnerControl.Bands.Count > 0 || this.Owner.OwnerControl.Band.IsSelfReference))
            {
                IBand targetBand = null;
                IBand candidateBand = this.Owner.OwnerControl.Band;

                // A self-referencing band with a matching DataMember and Key is reused for the
                // child level.
                if (candidateBand.IsSelfReference && 
                    candidateBand.DataMember == DataMember && candidateBand.Key == Key)
                {
                    targetBand = candidateBand;
                }
                else
                {
                    // since the band may be the same as the band for the child, we
                    // should be sure we're looking at the descendents
                    for (int i = 0; i < this.Owner.OwnerControl.Bands.Count; i++)
                    {
                        // If several bands match, the last one wins. If none match, targetBand
                        // stays null.
                        if (this.Owner.OwnerControl.Bands[i].DataMember == DataMember &&
                            this.Owner.OwnerControl.Bands[i].Key == Key)
                        {
                            targetBand = this.Owner.OwnerControl.Bands[i];
                        }
                    }
                }

                return new ContainerGrid(Owner.OwnerControl.MainGrid, this, targetBand);
            }

            return CreateCollectionObject(objectType);
        }
        #endregion //CreateCollection

        /// <summary>
        /// Removes all elements from the collection
        /// </summary>
        public override void Clear()
        {
            // Editor providers are cleared and each container is removed from the owner's controls
            // before the list itself is emptied.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].HasEditorProviders)
                    this[i].EditorProviders.Clear();
                // remove it from the controls collection
                this.Owner.OwnerControl.Controls.Remove(this[i]);
            }
            base.Clear();
        }

        /// <summary>
        /// Adds a new object in the collections
        /// </summary>
        /// <param name="item"></param>
        public void Add(ContainerGrid item)
        {
            this.InternalAdd(item);
            // when the collection is tracking view state it is marked dirty
            if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
                this.SetDirty();
        }

        /// <summary>
        /// Inserts a <see cref="ContainerGrid" /> object at specified index in the collection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="collectionObject">The collection object.</param>
        /// <returns>The index where the object was added.</returns>
        protected internal override int InternalInsert(int index, ICollectionObject collectionObject)
        {
            bool wasInsert = false;
            if (collectionObject == null)
                throw new ArgumentNullException(String.Format(SR.GetString("LE_ArgumentNullException"), new object[0]), "collectionObject");
            this.OnInsert(index, collectionObject);
            // Index -1 appends. The returned index is the position actually used.
            if (index == -1)
            {
                this.InnerList.Add(collectionObject);
                index = this.InnerList.Count - 1;

            }
            else
            {
                wasInsert = true;
                this.InnerList.Insert(index, collectionObject);
            }
            collectionObject.OnAddedToCollection(this);
            System.Web.UI.Control containerGridControl = collectionObject as System.Web.UI.Control;
            if (containerGridControl != null)
            {
                // An insert in the middle shifts later positions, so every ID is rebuilt, while an
                // append sets only the new one. IDs are the cleaned key plus the position, so key
                // "a:b" at index 2 gives "a~b_2".
                if (wasInsert)
                {
                    this.ReCreateIds();
                }
                else
                {
                    (collectionObject as ContainerGrid).SetID(this.CleanupKeyString(Owner.IDPair.KeyString.Trim()) + "_" + index.ToString());
                }
                // The control is placed at the same index among the owner's controls as in the
                // list.
                this.Owner.OwnerControl.Controls.AddAt(index, containerGridControl);
            }


            // The new item starts tracking and is marked dirty so it is saved in full. The journal
            // then records the insert as "t" at this index.
            if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
            {
                ((System.Web.UI.IStateManager)collectionObject).TrackViewState();
                collectionObject.SetDirty();
            }
            this.OnInsertComplete(index, collectionObject);
            
            // when tracking view state, the insert is also recorded in the journal
            if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
                this.ViewStateJournal.AddRecord(index, "t", collectionObject);
            return index;
        }

        /// <summary>
        /// ':', '&amp;' and '$' become '~' so the key can be used in a control ID, where '$' is the
        /// ASP.NET UniqueID separator.
        /// </summary>
        private string CleanupKeyString(string keyString)
        {
            return keyString.Replace(":", "~").Replace("&", "~").Replace("$", "~");
        }

        private void ReCreateIds()
        {
            for (int i = 0; i < this.Count; i++)
            {
                ContainerGrid cg = this.GetItem(i) as ContainerGrid;
                if (cg != null)
                {
                    cg.SetID(this.CleanupKeyString(cg.ParentRow.IDPair.KeyString.Trim()) + "_" + i.ToString());
                }
                else
                {
                    // update the ids of any ART Controls too i.e. Checkbox and other editors
                    Infragistics.Web.UI.Framework.UIObject uio = this.GetItem(i) as Infragistics.Web.UI.Framework.UIObject;
                    if (uio != null && uio.HasTemplate)
                        uio.TemplateContainer.ID = uio.FullAddress;
                }

            }
        }


        /// <summary>
        /// Searches for the specified item and returns the index of the first occurrence within the entire collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public int IndexOf(ContainerGrid item)
        {
            return this.InnerList.IndexOf(item);
        }

        /// <summary>
        /// Gets the <see cref="ContainerGrid" /> with the given band key.
        /// </summary>
        /// <value><see cref="ContainerGrid" />.</value>
        /// <returns>The ContainerGrid with the given band key</returns>
        public ContainerGrid this[string bandKey]
        {
            get
            {
                foreach (ContainerGrid container in this.InnerList)
                {
                    // The key comparison is case-sensitive, and containers without a band are
                    // skipped.
                    if(container.HasBand && container.Band.Key.Equals(bandKey))
                        return container;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="ContainerGrid" /> at the given index.
        /// </summary>
        /// <value><see cref="ContainerGrid"/>.</value>
        /// <returns>The ContainerGrid at the given index</returns>
        public ContainerGrid this[int index]
        {
            get
            {
                return (ContainerGrid)this.InnerList[index];
            }
        }

        /// <summary>
        /// Finds the container grid by data member.
        /// </summary>
        /// <param name="dataMember">The data member.</param>
        public ContainerGrid FindByDataMember(string dataMember)
        {
            foreach(ContainerGrid container in this.InnerList)
            {
                // The comparison is case-sensitive. It returns the first match, or null.
                if(container.DataMember.Equals(dataMember))
                    return container;
            }
            return null;
        }

        /// <summary>
        /// Finds the container grid by key.
        /// </summary>
        /// <param name="key">The key.</param>
        public ContainerGrid FindByKey(string key)
        {
            foreach(ContainerGrid container in this.InnerList)
            {
                if(container.Key.Equals(key))
                    return container;
            }
            return null;
        }


        IXPathDataNavigableChild IXPathDataNavigableParent.GetFirstChild()
        {
            if (this.Count > 0)
                return this[0];
            return null;
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
        {
            // IndexOf returns -1 for an item outside the collection. GetNextSibling then yields
            // the first child, and GetPrevSibling yields null.
            int index = this.IndexOf(item as ContainerGrid) + 1;

            if (index < this.Count)
                return this[index];

            return null;
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
        {
            int index = this.IndexOf(item as ContainerGrid) - 1;

            if (index >= 0)
                return this[index];

            return null;
        }

        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get
            {
                // The node is built once on first access and cached, so the sibling links are
                // fixed at that moment.
                if (this._xml == null)
                {
                    IXPathDataNavigableParent parent = ((IXPathDataNavigableChild)this).Parent;
                    IXPathDataNavigableObject firstChild = ((IXPathDataNavigableParent)this).GetFirstChild() as IXPathDataNavigableObject;
                    IXPathDataNavigableObject firstSibling = parent.GetFirstChild() as IXPathDataNavigableObject;
                    IXPathDataNavigableObject nextSibling = parent.GetNextSibling(this) as IXPathDataNavigableObject;
                    IXPathDataNavigableObject prevSibling = parent.GetPrevSibling(this) as IXPathDataNavigableObject;

                    this._xml = new XPathDataNavigable(this, "RowIslands", 
                        this.Owner, firstChild, firstSibling, nextSibling, prevSibling, (XpathGenerateAttributes)null);
                }

                return this._xml;
            }
        }

        void IXPathDataNavigableObject.Reset()
        {
            throw new NotSupportedException();
        }

        IXPathDataNavigableParent IXPathDataNavigableChild.Parent
        {
            get
            {
                return this.Owner;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        int IXPathDataNavigableChild.ChildIndex
        {
            get { return 1; }
        }
    }
}
