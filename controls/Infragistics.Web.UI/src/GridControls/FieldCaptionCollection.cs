/*
 * An abstract view over a FieldCollection that yields one caption per field; subclasses supply the
 * node name and which caption of a field GetItem returns. Count and indexing follow the fields,
 * hidden ones included. For XPath-style navigation it walks the fields' visible-items enumerator
 * and maps each visible field to the caption at that field's RenderIndex. The enumerator comes
 * from the FieldCollection's GetEnumerator, which resets and returns that collection's cached
 * instance, so its position can be shared with the field collection's own walks. The navigable
 * node is built once and dropped by Reset.
 */
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    public abstract class FieldCaptionCollection : IXPathDataNavigableParent, IXPathDataNavigableObject, IXPathDataNavigableChild
    {
        private FieldCollection _fields;

        public FieldCaptionCollection(FieldCollection fields)
        {
            _fields = fields;
        }

        protected FieldCollection Fields
        {
            get { return _fields; }
        }
        
        protected BaseGrid Grid
        {
            // Null when the fields' ControlMain is not a BaseGrid; the Parent getter then also
            // returns null unless a parent was assigned.
            get { return Fields.ControlMain as BaseGrid; }
        }

        #region FieldCaptions

        protected abstract string NodeName { get; }

        /// <summary>
        /// Returns a FieldCaption associated with a field at the specified index.
        /// </summary>
        public FieldCaption this[int index]
        {
            get { return GetItem(index); }
        }

        protected abstract FieldCaption GetItem(int index);

        public int Count
        {
            get
            {
                // One caption slot per field, whether or not the field is visible.
                return Fields.Count;
            }

        }
        #endregion

        /// <summary>
        /// Linear reference search through the indexer; -1 when the caption is not found.
        /// </summary>
        public int IndexOf(FieldCaption item)
        {
            for (int i = 0; i < this.Count; i++)
                if (this[i] == item)
                    return i;
            return -1;
        }

        #region IXPathDataNavigableChild Members
        private IXPathDataNavigable _xml;

        /// <summary>
        /// An object which provides methods which provide the xpath navigator with the necessary XML structure of the captions.
        /// </summary>
        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get
            {
                // Built once: the parent, first children and siblings are looked up at this moment
                // and kept until Reset.
                if (this._xml == null)
                {
                    // lets create the IXPath object if it hasnt been created yet
                    IXPathDataNavigableParent parent = ((IXPathDataNavigableChild)this).Parent;
                    IXPathDataNavigableObject thisChild = ((IXPathDataNavigableParent)this).GetFirstChild() as IXPathDataNavigableObject;            // first caption under this collection (headers or footers) that holds the fielddatafield collection
                    IXPathDataNavigableObject parentChild = parent.GetFirstChild() as IXPathDataNavigableObject;       // first caption under the parent which could either be a FooterCaptionsCollection or HeaderCaptionsCollection or null
                    IXPathDataNavigableObject nextSibling = parent.GetNextSibling(this) as IXPathDataNavigableObject;
                    IXPathDataNavigableObject prevSibling = parent.GetPrevSibling(this) as IXPathDataNavigableObject;

                    // No attribute generator is passed, so the node carries no extra attributes.
                    this._xml = new XPathDataNavigable(this, this.NodeName, (IXPathDataNavigableObject)parent, thisChild, parentChild, nextSibling, prevSibling, null);
                }

                return this._xml;
            }
        }

        void IXPathDataNavigableObject.Reset()
        {
            // Drops the cached node and enumerator, so the next access rebuilds them from the
            // current fields.
            this._xml = null;
            this.__visEnumrtr = null;
        }

        private VisibleItemsEnumerator __visEnumrtr = null;

        private VisibleItemsEnumerator VisEnumrtr
        {
            get {
                // Obtained through GetEnumerator, which resets the field collection's cached
                // enumerator before handing it over.
                if (this.__visEnumrtr == null)
                    this.__visEnumrtr = ((IVisibleItemsEnumerable)this.Fields).GetEnumerator();

                return this.__visEnumrtr;
            }
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetFirstChild()
        {
            IXPathDataNavigableChild child = null;
            
            // Returns null for an empty collection. The enumerator is advanced without a reset, so
            // this yields the first visible field's caption only when the enumerator is at its
            // start. For example, if the first visible field has RenderIndex 3, the result is
            // this[3].
            if (this.Count > 0)
            {
                if (this.VisEnumrtr.MoveNext())
                    child = this.VisEnumrtr.Current as IXPathDataNavigableChild;
                if (child != null)
                    child = this[((ControlDataField)child).RenderIndex];
            }

            return child;
        }


        IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
        {
            IXPathDataNavigableChild child = null;

            // When the enumerator already sits on the item's owner field, as in a forward walk,
            // one MoveNext is enough. For visible fields A, B, C, after GetFirstChild returns A's
            // caption, GetNextSibling(A's caption) moves to B and returns the caption at B's
            // RenderIndex. Any other position forces a reset and a scan from the start.
            if (this.VisEnumrtr.Current == ((FieldCaption)item).OwnerField)
                this.VisEnumrtr.MoveNext();
            else
            {
                this.VisEnumrtr.Reset();
                while (this.VisEnumrtr.MoveNext())
                    if (this.VisEnumrtr.Current == ((FieldCaption)item).OwnerField)
                        break;

                // The extra step runs only when the scan stopped on a field.
                if (this.VisEnumrtr.Current != null)
                    this.VisEnumrtr.MoveNext();
            }
            
            // Null past the last visible field.
            if (this.VisEnumrtr.Current != null)
                child = this[((ControlDataField)this.VisEnumrtr.Current).RenderIndex];

            return child;
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
        {
            // Always rescans from the start, keeping the caption of the last visible field seen
            // before the item's owner field. For A, B, C, GetPrevSibling(C's caption) gives B's
            // caption, and for A's caption the result stays null.
            this.VisEnumrtr.Reset();
            IXPathDataNavigableChild child = null;

            while (this.VisEnumrtr.MoveNext())
            {
                if (this.VisEnumrtr.Current == ((FieldCaption)item).OwnerField)
                    break;

                child = this[((ControlDataField)this.VisEnumrtr.Current).RenderIndex];
            }

            // Null is returned when the enumerator's Current is null after the loop.
            if (this.VisEnumrtr.Current == null) return null;

            return child;
        }

        private IXPathDataNavigableParent _xmlParent;

        IXPathDataNavigableParent IXPathDataNavigableChild.Parent
        {
            get
            {
                // Defaults to the grid when no parent has been assigned; assigning null restores
                // that default.
                if (this._xmlParent == null)
                    return this.Grid;

                return this._xmlParent;
            }
            set
            {
                this._xmlParent = value;
            }
        }

        int IXPathDataNavigableChild.ChildIndex
        {
            // These collections report no child index.
            get { return -1; }
        }
        #endregion
    }
}
