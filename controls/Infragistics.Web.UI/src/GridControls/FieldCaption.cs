/*
 * A caption attached to one field of a grid. Its text, tooltip and template id are stored as keyed
 * values through the base GetValue/SetValue, with an empty string as the default. The owner field,
 * a template and a lazily built template container are held in fields. The caption also acts as a
 * child node in XPath-style navigation: its parent is the grid's HeaderCaptions when it is its
 * owner field's header caption, and FooterCaptions otherwise. Its own Xml node is null and its
 * Reset does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.UI;
using System.Xml;
using Infragistics.Web.UI.Framework;
using System.Collections;

namespace Infragistics.Web.UI.GridControls
{
    public class FieldCaption : ObjectBase, ITemplatedGridObject, ITemplatedObject, IXPathDataNavigableObject, IXPathDataNavigableChild
    {
        /// <summary>
        /// Keys passed to GetValue and SetValue; a property's getter and setter must use the same
        /// key, or the value is written under one key and read under another.
        /// </summary>
        private const string TEXT = "FC1";
        private const string TEMPLATEID = "FC2";
		private const string TOOLTIP = "FC31";

        private ControlDataField _ownerField;
        private Hashtable _xmlAttributes;

        private System.Web.UI.ITemplate _template;
        private TemplateContainer _templateContainer;

        /// <summary>
        /// Leaves the owner null, so FieldKey returns null and Index returns -1, while
        /// IsHeaderCaption and the navigation Parent dereference OwnerField.
        /// </summary>
        public FieldCaption()
        {
        }

        /// <summary>
        /// ownerField must not be null: its IsTrackingViewState is read for the base constructor
        /// before the body runs.
        /// </summary>
        public FieldCaption(ControlDataField ownerField) : base(((IStateManager)ownerField).IsTrackingViewState) {
            _ownerField = ownerField;
            _templateContainer = null;
        }

        #region OwnerField property

        /// <summary>
        /// Returns the field associated with this caption.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlDataField OwnerField
        {
            get { return _ownerField; }
        }

        #endregion

        #region FieldKey property

        /// <summary>
        /// Returns the key of the field associated with this caption.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FieldKey
        {
            // Null when the caption has no owner field.
            get { if (_ownerField != null) return _ownerField.Key; return null; }
        }

        #endregion

        #region Caption specific methods


            #region Text property

        /// <summary>
        /// Gets or sets the text of the caption.
        /// </summary>
        [DefaultValue("")]
        public virtual string Text
        {
			get { return this.GetValue(TEXT, string.Empty); }
			set { this.SetValue(TEXT, value, string.Empty); }
        }

            #endregion

		#region Tooltip property

		/// <summary>
		/// Gets/sets the tooltip for the caption
		/// </summary>
		[DefaultValue("")]
		public virtual string Tooltip
		{
			get { return this.GetValue(TOOLTIP, string.Empty); }
			set { this.SetValue(TOOLTIP, value, string.Empty); }
		}
		#endregion //Tooltip

		#region IsHeaderCaption property
		
		// This informs its caller whether this caption is the OwnerField.HeaderCaption object.
		//
		internal bool IsHeaderCaption
		{
			// Reference comparison against the owner's HeaderCaption; a caption that is not the
			// header caption is treated as a footer caption by the navigation Parent.
			get { return this.OwnerField.HeaderCaption == this; }
		}
		#endregion //IsHeaderCaption

		/// <summary>
		/// Copies text, tooltip and template id onto the target. The template container is shared
		/// by reference, and only when this caption has one; otherwise the target keeps its own.
		/// The _template field is not copied.
		/// </summary>
		public virtual void CopyPropertiesTo( FieldCaption caption )
		{
			caption.TemplateId = this.TemplateId;
			caption.Text = this.Text;
			caption.Tooltip = this.Tooltip;
			if ( _templateContainer != null )
				caption._templateContainer = _templateContainer;
		}

        #endregion


        #region Collection Index

        /// <summary>
        /// Gets the index in the parent collection
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            get
            {
                // Captions have no index of their own: an owned caption reports its field's index,
                // and an unowned one reports -1.
                if (OwnerField == null) return -1;
                return OwnerField.Index;
            }
        }
        #endregion

        #region IXPathDataNavigableObject

        /// <summary>
        /// Dictionary containing the attributes used in the generation of the xpath xml element
        /// </summary>
        protected internal Hashtable XmlAttributes
        {
            get
            {
                // Allocated on first read with capacity 10; HasXmlAttributes tests the field
                // directly, so checking does not allocate.
                if (_xmlAttributes == null)
                    _xmlAttributes = new Hashtable(10);
                return _xmlAttributes;
            }
        }

        protected bool HasXmlAttributes
        {
            get
            {
                return _xmlAttributes != null;
            }
        }



        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get { return null; }
        }

        protected virtual IXPathDataNavigableObject GetTextNode()
        {
            return null;
        }

        void IXPathDataNavigableObject.Reset()
        {

        }
        #endregion

        public override string ToString()
        {
            // For example, a caption whose field has index 2 and key "Price" gives "Caption 2 -
            // Price"; an unowned caption gives "Caption -1 - ".
            return "Caption " + Index.ToString() + " - " + FieldKey;
        }

        #region TemplateId 
        [LocalizedDescription("WDG_FC_P_TemplateId")]
        [DefaultValue("")]
        public string TemplateId
        {
            get { return GetValue(TEMPLATEID, String.Empty); }
            set { SetValue(TEMPLATEID, value, String.Empty); }
        }

        #endregion //TemplateId

        #region ITemplatedGridObject Members

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        ITemplate ITemplatedGridObject.Template
        {
            get
            {
                return this._template;
            }
            set
            {
                this._template = value;
            }
        }

        #endregion

        #region TemplateContainer
	    [TemplateContainer(typeof(TemplateContainer))]
	    [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TemplateContainer TemplateContainer
	    {
		    get 
            { 
                // Reading this property creates the container, and from then on HasTemplate
                // reports true even if no template was ever assigned.
                if ( _templateContainer == null )
				    _templateContainer = new TemplateContainer(this);

                return _templateContainer;
            }
	    }
		
	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    [Browsable(false)]
	    public bool HasTemplate
        {
	        get { return _templateContainer != null; }
	    }

        protected internal void ResetTemplateContainer()
        {
            // Clears the container's controls and drops it, so HasTemplate is false until
            // TemplateContainer is read again, which builds a new, empty container.
            if (_templateContainer != null) {
                _templateContainer.Controls.Clear();
                _templateContainer = null;
            }
        }

	    public virtual Control FindControl(string id)
        {
            // HasTemplate is checked first, so a lookup on a caption without a container returns
            // null instead of creating one.
            return this.HasTemplate ? this.TemplateContainer.FindControl(id) : null;
	    }

        #endregion


		#region IXPathDataNavigableChild Members

        IXPathDataNavigableParent IXPathDataNavigableChild.Parent {
            // Needs OwnerField, its OwnerCollection and that collection's Grid to be set; the
            // parent is chosen by comparing this caption with OwnerField.HeaderCaption.
            get {
                // there is no concrete parent object for the Footer and Header Captions
                return this == OwnerField.HeaderCaption ? (IXPathDataNavigableParent)OwnerField.OwnerCollection.Grid.HeaderCaptions : OwnerField.OwnerCollection.Grid.FooterCaptions;
            }
            set {
                // The parent is derived from the owner field, so it cannot be assigned.
                throw new NotSupportedException();
            }
        }

		int IXPathDataNavigableChild.ChildIndex
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		#endregion
    }
}
