/*
 * Base type for the toolbar's items. Key, string or int Tag values, tab index, access key and
 * selection live in a stateful dictionary exposed as ViewState, which is saved and restored across
 * postbacks. Subclasses supply CSS bodies and class names, and WriteStyles wraps them into class
 * rules, recursing into a button group's buttons first. The item finds its toolbar through its
 * parent, which is either the toolbar itself or a button group held by it. InitializeLifetime must
 * set a lifecycle stage before TrackViewState can start tracking, and ProofID refuses a second
 * owner outside design mode.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebToolbar
{
	/// <summary>
	/// Base class for ToolBarButton, ToolBarCheckButton and ToolBarLabel.
	/// </summary>
	[Serializable()]
	public abstract class TBObject : Infragistics.WebUI.Shared.KeyedObjectBase, System.ICloneable
	{
        // Id's for StatefulObject items
        internal const string TabIndexID = "A";
        /// <summary>
        /// These one-letter strings are the ViewState keys for tab index, access key and selection;
        /// they are kept short because they are stored as keys in saved state.
        /// </summary>
        internal const string AccessKeyID = "B";
        internal const string SelectedID = "C";

        /// <summary>
        /// Constructor default for ParentTxn, meaning the item is not yet tied to a parent.
        /// </summary>
        internal const int TXN_UNATTACHED = 0;

		/// <summary>
		/// ID and ToolBar cast this to TBButtonGroup when the item sits in a group, otherwise to
		/// UltraWebToolbar.
		/// </summary>
		internal object parent;
        /// <summary>
        /// Holds Tag values other than string or int, which stay in memory only; null whenever Tag
        /// is stored in ViewState.
        /// </summary>
        private object tag;
        private int parentTxn;
        /// <summary>
        /// Guid.Empty until first assigned; the ProofID setter uses that to tell a first owner from
        /// a second one.
        /// </summary>
        private Guid proofID;
        protected IStatefulDictionary stateObj; // reference to our statefuldictionary, currently just a proxy
        internal PostChange postChangeState;    // internal tracking variable for processing post-back
        internal bool dontMergeDefaultClsName;
        private InitLifecycle il;
        private bool _ilSetFlag;
        
        /// <summary>
        /// Each writer returns the CSS declarations for one state; WriteStyles adds the selector
        /// and braces, so these should not.
        /// </summary>
        protected internal abstract string WriteDefaultStyle(ToolBarRendererBase renderer, string newline);
        protected internal abstract string WriteSelectedStyle(ToolBarRendererBase renderer, string newline);
        protected internal abstract string WriteHoverStyle(ToolBarRendererBase renderer, string newline);

        public TBObject()
        {
            this.parentTxn = TBObject.TXN_UNATTACHED;
            this.proofID = Guid.Empty;

            // Every keyed property below reads and writes through this dictionary via ViewState.
            this.stateObj = StatefulDictionary.Create();
        }

        [
            LocalizedDescription("LD_UltraWebToolbar_P_Key"),
            LocalizedCategory("LC_Data"),
            DefaultValue(null),
            NotifyParentProperty(true)
        ]
        public override string Key
        {
            get
            {
                // Returns null when no key was ever set.
                string ret = (string)this.ViewState["Key"];

                return (null != ret ? ret : null);
            }
            set
            {
                this.ViewState["Key"] = value;
            }
        }

        /// <summary>
        /// Class-name hooks used as selectors by WriteStyles; subclasses that report a style must
        /// override the matching hook.
        /// </summary>
        protected internal virtual String GetDefStyleClsName()
        {
            return String.Empty;
        }

        protected internal virtual String GetSelStyleClsName()
        {
            return String.Empty;
        }

        protected internal virtual String GetHovStyleClsName()
        {
            return String.Empty;
        }

        /// <summary>
        /// Removes each listed built-in class name only where it is followed by a space, e.g.
        /// "igtb_Button btn1" becomes "btn1"; a listed name at the very end is left in place.
        /// </summary>
        private string FilterAppStylingCssClasses(string unfilteredCls)
        {
            return unfilteredCls.Replace("igtb_Button ", "").Replace("igtb_Separator ", "").Replace("igtb_TextBox ", "").Replace("igtb_Label ", "").Replace("igtb_ButtonGroup ", "");
        }

        /// <summary>
        /// Output order is group children, then default, hover and selected rules. A part is
        /// written only when its Has flag is true and its writer returns a non-empty string. For
        /// class "igtb_Button btn1" and style "color:red;" the default part is
        /// ".btn1\n{\ncolor:red;}\n". The wrapper always uses "\n"; newline is only passed on to
        /// the writers.
        /// </summary>
        protected internal virtual String WriteStyles(ToolBarRendererBase renderer, string newline)
        {
            StringBuilder builder = new StringBuilder();

            if (this is TBButtonGroup)
            {
                for (int i = 0; i < ((TBButtonGroup)this).Buttons.Count; i++)
                {
                    builder.Append( ((TBButtonGroup)this).Buttons[i].WriteStyles(renderer, newline) );
                }
            }

            //
            // write out default style
            //
            if (this.HasDefaultStyle)
            {
                string style = this.WriteDefaultStyle(renderer, newline);

                if (null != style && style.Length > 0)
                {
					string autoClassNameValue = GetDefStyleClsName();
                    autoClassNameValue = this.FilterAppStylingCssClasses(autoClassNameValue);

					builder.Append( "." + autoClassNameValue + "\n");
					builder.Append( "{\n" );
					builder.Append( style );
					builder.Append( "}\n" );
                }
            }

            //
            // write out hover style
            //
            if (this.HasHoverStyle)
            {
				string style = this.WriteHoverStyle(renderer, newline);

				if (null != style && style.Length > 0)
				{
					string autoClassNameValue = GetHovStyleClsName();
                    autoClassNameValue = this.FilterAppStylingCssClasses(autoClassNameValue);

					builder.Append( "." + autoClassNameValue + "\n");
					builder.Append( "{\n" );
					builder.Append( style );
					builder.Append( "}\n" );
				}
            }

            //
            // write out selected style
            //
            if (this.HasSelectedStyle)
            {
				string style = this.WriteSelectedStyle( renderer, newline );

                if (null != style && style.Length > 0)
                {
					string autoClassNameValue = GetSelStyleClsName();
                    autoClassNameValue = this.FilterAppStylingCssClasses(autoClassNameValue);

					builder.Append( "." + autoClassNameValue + "\n");
					builder.Append( "{\n" );
					builder.Append( style );
					builder.Append( "}\n" );
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// All Has flags default to false, so the base type emits no CSS and no images.
        /// </summary>
        protected internal virtual bool HasSelectedStyle
        {
            get
            {
                return false;
            }
        }

        protected internal virtual bool HasHoverStyle
        {
            get
            {
                return false;
            }
        }

        protected internal virtual bool HasDefaultStyle
        {
            get
            {
                return false;
            }
        }

        protected internal virtual bool HasDefaultImage
        {
            get
            {
                return false;
            }
        }

        protected internal virtual bool HasSelectedImage
        {
            get
            {
                return false;
            }
        }

        protected internal virtual bool HasHoverImage
        {
            get
            {
                return false;
            }
        }

        protected internal virtual String GetHoverImage()
        {
            return "";
        }

        protected internal virtual String GetDefaultImage()
        {
            return "";
        }

        protected internal virtual String GetSelectedImage()
        {
            return "";
        }

        #region Public Methods

        public object Clone ()
        {
            TBObject result = null;

			// Only Key and Tag are copied; every other property keeps the new instance's defaults.
			if ( this is ITBarButton )
			{
                TBarButton button = null;
                try
                {
                    // When ToolBar is null the cast yields null and Create throws
                    // NullReferenceException, which is caught below so an unattached button clones
                    // to a plain TBarButton.
                    ITBarButton factorButton = ((IButtonFactory) this.ToolBar).Create();
                    button = factorButton.Button;
                }
                catch (NullReferenceException)
                {
                    button = new TBarButton();
                }

                result = button;
			}
			else if ( this is TBButtonGroup )
			{
				result = new TBButtonGroup();	
			}
			else if ( this is TBLabel )
			{
				result = new TBLabel();	
			}
			else if ( this is TBSeparator )
			{
				result = new TBSeparator();	
			}
			else if( this is TBTextBox )
			{
				result = new TBTextBox();	
			}

			result.Key = this.Key;
			
			// Cloneable tags are copied; any other tag is shared by reference. Assigning through
			// the Tag setter puts string or int tags into the clone's ViewState.
			if (this.Tag is ICloneable)
				result.Tag = ((ICloneable) this.Tag).Clone();
			else
				result.Tag = this.Tag;

			return result; 
        }

        #endregion //Public Methods

        #region Public Properties

        [ 
            Browsable(false), 
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string ID 
        {
            // The ID depends on position: if Items.Index returns 3 for the group and Buttons.Index
            // returns 1 for this button, the ID is "Group_3_1"; an item directly on the toolbar at
            // index 2 gives "Item_2". Items inside a group must be TBarButton for the cast to
            // succeed.
            get 
            {
                UltraWebToolbar toolbar;
                if (this.Parent is TBButtonGroup) 
                {
                    TBButtonGroup grp = (TBButtonGroup)this.Parent;
                    toolbar = (UltraWebToolbar)grp.Parent;

                    return "Group_" + toolbar.Items.Index(grp) + "_" + grp.Buttons.Index((TBarButton)this);
                }
              
                toolbar = (UltraWebToolbar)this.Parent;


                return "Item_" + toolbar.Items.Index(this);
            }
        }

        [ 
            Browsable(false), 
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object Parent 
        {
            get 
            {
                return this.parent;
            }
        }

        [ 
            Browsable(false), 
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public UltraWebToolbar ToolBar
        {
            // Goes up one extra level when the parent is a group; a null parent gives null.
            get
            {
                UltraWebToolbar ret;
                if (this.Parent is TBButtonGroup)
                {
                    TBButtonGroup grp = (TBButtonGroup) this.Parent;
                    ret = (UltraWebToolbar) grp.Parent;
                    return ret;

                }
                ret = (UltraWebToolbar) this.Parent;

                return ret;
            }
        }

		[ 
			LocalizedDescription("LD_UltraWebToolbar_P_Tag"),
            LocalizedCategory("LC_Data"),
            TypeConverter(typeof(TagConverter))
        ]
        public object Tag
        {
            get 
            {
                // The in-memory value is checked first, so a non-string, non-int tag hides any
                // older ViewState entry.
                return (null != this.tag) ? this.tag : this.ViewState["Tag"];
            }

            set
            {
					// TFS36178: since a code update can be done here with limited serialization ability for it, we should store it in ViewState whenever possible
					// in order to survive across page-postbacks
				if ( value is string || value is int )
				{
					this.ViewState["Tag"] = value;
					this.tag = null;
				}
				else // set in-memory only
				{					
					this.tag = value;			
				}            
            }
        }
		

		/// <summary>
		/// Gets/Sets the state to make state recording active
		/// </summary>
		protected bool IsTrackingViewState
		{
			get { return stateObj.IsTracking; }
			// Only true has an effect, and only after InitializeLifetime has moved LifeStage away
			// from None; false never stops tracking.
			set
			{
				if (value == true && LifeStage != InitLifecycle.None)
				{
					stateObj.Track();
				}
			}
		}
        
        #endregion //Public Properties

        #region Internal Properties
        internal InitLifecycle LifeStage { get { return il; } }

        internal int ParentTxn
        {
            get
            { 
                return this.parentTxn;
            }

            set
            { 
                this.parentTxn = value;
            }
        }

        internal Guid ProofID
        {
            get
            { 
                return this.proofID;
            }

            // The first assignment over Guid.Empty is accepted. Later assignments throw, which
            // rejects adding one instance to a collection twice, unless the toolbar is sited in
            // design mode, where the new value simply replaces the old.
            set
            {
                if (this.proofID == Guid.Empty)
                    this.proofID = value;
                else
                    if ( this.ToolBar == null || 
                         this.ToolBar.Site == null || 
                         this.ToolBar.Site.DesignMode == false )
                    throw new InvalidOperationException("Attempt to add a duplicate object reference to the collection was refused.  Object reference is already a member of this collection; clone the object instead if this was intended.");

                this.proofID = value;
            }
        }
		#endregion //Internal Properties


		#region Protected/Internal Methods

        /// <summary>
        /// Stores the stage and starts tracking right away, without the LifeStage check the
        /// IsTrackingViewState setter makes. At PreInit the dictionary is flushed so entries
        /// recorded at design time are not carried into runtime state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void InitializeLifetime(int stage)
        {
            il = (InitLifecycle)stage;
            stateObj.Track();
            if (il == InitLifecycle.PreInit)
            {
                // transition from design to runtime stages, we need to flush the viewstate
                // to prevent "error with duplicates"
                stateObj.Flush();
            }
        }

		#endregion //Protected/Internal Methods


        #region ViewState Save / Load Implementation
		[
			Browsable(false), 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		protected IDictionary ViewState
		{
			// The dictionary is returned directly, so indexer writes through ViewState go into
			// stateObj.
			get { return stateObj; }
		}


		/// <summary>
		/// Sets flag to make "viewstate" but make this object dirty
		/// </summary>
		internal void SetDirty()
		{
			// Marks every key that exists now as dirty, so the next save includes all of them and
			// not just the ones changed since tracking began.
			ICollection keys = this.stateObj.Keys;

			foreach (string key in keys)
			{
				this.stateObj.SetItemDirty(key, true);
			}
		}

		/// <summary>
		/// Tracks changes to the StatefulPropertyBag class
		/// </summary>
		public void TrackViewState()
		{
			// Goes through the IsTrackingViewState setter, so this does nothing until a lifecycle
			// stage has been set.
			IsTrackingViewState = true;
		}

		/// <summary>
		/// Saves any state that was modified since IsTrackingViewState(bool)
		/// </summary>
		/// <returns>An object that contains the current view state of the control</returns>
		protected object SaveViewState()
		{
            try
            {
                // An empty dictionary saves as null. If the dictionary is not tracking, the
                // StateNotTrackingException is caught and null is returned.
                return (stateObj.Count == 0) ? null : ((IStateManager)stateObj.GetStateBag()).SaveViewState();
            }
            catch (StateNotTrackingException)
            {
                // no need to do anything here
                return null;
            }
        }

		/// <summary>
		/// Restores view-state information from a previous user control request
		/// </summary>
		/// <param name="savedState"></param>
		protected void LoadViewState(object savedState)
		{
            // Null saved state leaves current values untouched.
            if (savedState == null)
                return;

		    // TFS57438 - for Buttons only, preserve the selected state when the StatefulPropertyBag is loaded
		    // since it may override our internal change
            object oldSelectedState = this.ViewState[TBObject.SelectedID];

		    // Tracking is forced on before the load.
		    if (!stateObj.IsTracking)
				stateObj.Track();

            ((IStateManager)stateObj.GetStateBag()).LoadViewState(savedState);

            // For a button in a group, a loaded selection that is a bool and differs from the
            // value before loading updates the group: true makes this button SelectedButton, false
            // clears SelectedButton to null.
            if (this is TBarButton 
                && Parent is TBButtonGroup)
            {
                object state = this.ViewState[TBObject.SelectedID];
                if (state is bool && false == state.Equals(oldSelectedState))
                    ((TBButtonGroup)Parent).SelectedButton = ((bool)state) ? (TBarButton)this : null;
            }


		}

        #endregion
    }

    #region TBFocusable
    /// <summary>
    /// Class proper to handle properties inherited from IFocusable interface
    /// </summary>
    [Serializable()]
    public abstract class TBFocusable : TBObject
    {
        #region IFocusable Members
        /// <summary>
        /// -2 means "not set"; the getter also returns -2 when the stored value is not an int.
        /// </summary>
        [
            LocalizedDescription("LD_UltraWebToolbar_P_TabIndex"),
            LocalizedCategory("LC_Behavior"),
            DefaultValue(-2),
            NotifyParentProperty(true)
        ]
        public int TabIndex
        {
            get
            {
                object ret = this.ViewState[TBObject.TabIndexID];

                if (!(ret is int))
                    return -2;

                return (int)ret;
            }
            set
            {
                this.ViewState[TBObject.TabIndexID] = value;
            }
        }

        /// <summary>
        /// Holds at most one character; null and the empty string are accepted, and the getter
        /// returns the empty string for anything that is not a string.
        /// </summary>
        [
            LocalizedDescription("LD_TBFocusable_AccessKey"),
            LocalizedCategory("LC_Behavior"),
            DefaultValue(""),
            Localizable(true),
            NotifyParentProperty(true)
        ]
        public string AccessKey
        {
            get
            {
                object ret = this.ViewState[TBObject.AccessKeyID];

                if (!(ret is string))
                    return String.Empty;

                return (string)ret;
            }
            set
            {
                if (value != null && value.Length > 1)
                    throw new ArgumentException("Value should contain no more than 1 letter.");

                this.ViewState[TBObject.AccessKeyID] = value;
            }
        }

        /// <summary>
        /// Falls back to the toolbar's TabIndex only when this item's is -2 and a toolbar exists,
        /// e.g. unset item plus toolbar TabIndex 5 gives 5; an explicit 3 stays 3.
        /// </summary>
        internal int TabIndex0
        {
            get 
            {
                int index = this.TabIndex;
                if (index == -2 && null != this.ToolBar)
                    return this.ToolBar.TabIndex;

                return index;
            }
        }
        #endregion IFocusable

        protected TBFocusable()
        {

        }
    }
    #endregion End of TBFocusable

}
