using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Globalization;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>
	/// Supplies common attribute and client-state rendering. The _runBot, _styleBot and _control
	/// fields must be assigned before any rendering method runs.
	/// </summary>
	public class RendererBase
	{
        #region Const

		/// <summary>
		/// Declares a constant to use when rendering out the control, specifying the identifier (attribute name) for the address of this control.
		/// </summary>
		public const string ClientAttributeAddress = "adr";

		/// <summary>
		/// Declares a constant to use when rendering out the control, specifying the start marker identifier (attribute value) for this control.
		/// </summary>
		public const string ClientAttributeObject = "obj";

		/// <summary>
		/// Declares a constant to use when rendering out the control, specifying the marker to use for a piece of extra html element(s) rendered by this control.
		/// </summary>
		public const string ClientAttributeMarker = "mkr";
		
		/// <summary>
		/// Declares a constant to use when rendering out the control, specifying the 'no walk' value for the address identifier (attribute name). This value is used to enable in DOM walk we do for certain controls.
		/// </summary>
		public const string ClientAttributeNoWalk = "nw";

        /// <summary>
        /// Declares a constant to use when rendering out the control, specifying the identifier (attribute value) of the root control, that will be used by the client side framework.
        /// </summary>
        public const string ClientAttributeMain = "CtlMain";

        /// <summary>
		/// Specifies the identifier (attribute value) of the control, that will be used by the client side framework.
		/// </summary>
        public const string ClientValueForLayoutAttributeMain = "layout";
		
		/// <summary>
		/// The suffix for the hidden input which holds the runtime client properties.
		/// </summary>
		public const string ClientStateIDSuffix = "_clientState";

		/// <summary>
		/// Constants for various punctuation marks
		/// </summary>
		public const string quotes = "\"";
		public const string space = " ";
		public const string comma = ",";
		public const string dash = "-";
		public const string semicolon = ";";
		public const string colon = ":";
		public const string forwardSlash = "/";
		public const string period = ".";
        #endregion //Const

        #region Member Variables

        internal RunBot _runBot;
        internal StyleBot _styleBot;
        internal WebControl _control;

        #endregion //Member Variables

        #region Properties

        #region Public

        #region Page

        /// <summary>
        /// Accesses the Page this object instance is on
        /// </summary>
        public Page Page
        {
            get { return _control.Page; }
        }

        #endregion //Page

        #region ClientID

        /// <summary>
        /// Accesses the client ID
        /// </summary>
        public string ClientID
        {
            get { return _control.ClientID; }
        }

        #endregion //ClientID
        
        #region UniqueID

        /// <summary>
        /// Accesses the unique ID
        /// </summary>
        public string UniqueID
        {
            get { return _control.UniqueID; }
        }

        #endregion //UniqueID

        #region DesignMode

        /// <summary>
        /// Returns true if the renderer is in design mode
        /// </summary>
        public bool DesignMode
        {
            // Design mode is inferred only from the absence of an HTTP context, not from any
            // designer flag.
            get { return HttpContext.Current == null; }
        }

        #endregion //DesignMode
        #endregion //Public

        #region Protected

        #region RunBot

        /// <summary>
        /// Gets a reference to the run bot for the control this renderer is rendering
        /// </summary>
        protected RunBot RunBot
        {
            get { return _runBot; }
        }

        #endregion //RunBot

        #region StyleBot

        /// <summary>
        /// Gets a reference to the style bot for the control this renderer is rendering
        /// </summary>
        protected StyleBot StyleBot
        {
            get { return _styleBot; }
        }

        #endregion //StyleBot

        #region Control

        /// <summary>
        /// Gets the control that this renderer is rendering
        /// </summary>
        protected WebControl Control
        {
            get { return _control; }
        }
        #endregion //Control

        #endregion //Protected
        #endregion //Properties

        #region Methods
        public RendererBase()
        {
        }

        #region Public

        /// <summary>
        /// This is the entry point for rendering. This method is called from within RenderBegin(). 
        /// </summary>
        /// <param name="writer"></param>
        /// <remarks>This method should not be overridden by client code.  </remarks>
        protected internal virtual void RenderContents ( HtmlTextWriter writer )
        {
            // The client-state input is written first, so it comes before the control's own
            // markup.
            this.RenderClientStateField( writer );
        }
        #endregion //Public

        #region Protected

        #region RenderClientStateField

        /// <summary>
        /// Renders the hidden input element that maintains the control behavior runtime state on the client
        /// </summary>
        /// <param name="writer"></param>
        protected void RenderClientStateField( HtmlTextWriter writer )
        {
            // No hidden field is written at design time, because there is no client to keep state.
            if ( DesignMode )
                return;

            writer.AddAttribute( HtmlTextWriterAttribute.Type, "hidden" );

            // The ID is the ClientID plus "_clientState", for example "pb1_clientState". The
            // client script has to derive the same ID.
            string clientStateFieldID = _control.ClientID + ClientStateIDSuffix;

            writer.AddAttribute( HtmlTextWriterAttribute.Id, clientStateFieldID );
            // The name is set equal to the ID, so the field posts back under that key.
            writer.AddAttribute( HtmlTextWriterAttribute.Name, clientStateFieldID );
            writer.RenderBeginTag( HtmlTextWriterTag.Input );
            writer.RenderEndTag();
        } 
        
        #endregion //RenderClientStateField

        #region NewLine

        /// <summary>
        /// Used to add a new line to the output stream for debugging readability.
        /// </summary>
        /// <param name="writer"></param>
        /// <remarks>Currently not doing anything here.</remarks>
        protected void NewLine( HtmlTextWriter writer)
        {
        }

        #endregion //NewLine

        #region AddXAttribute

        /// <summary>
        /// This method is used to replace HtmlTextWriter.AddAttribute and should be used in most cases to add non-standard 
        /// attributes to an element like the address, object and nowalk attributes.  Currently it just calls AddAttribute 
        /// on the writer passed into it but in the future it will also support cross browser XAttribs.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="attributes"></param>
        protected void AddXAttribute( HtmlTextWriter writer, string attributes )
        {
            // Passes a null value, so only the attribute name is supplied.
            this.AddXAttribute( writer, attributes, null );
        }

        /// <summary>
        /// This method is used to replace HtmlTextWriter.AddAttribute and should be used in most cases to add non-standard 
        /// attributes to an element like the address, object and nowalk attributes.  Currently it just calls AddAttribute 
        /// on the writer passed into it but in the future it will also support cross browser XAttribs.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="attribute"></param>
        /// <param name="value"></param>
        protected void AddXAttribute( HtmlTextWriter writer, string attribute, string value )
        {
            RunBot.AddXAttribute( writer, attribute, value );
        }

        /// <summary>
        /// This method is used to replace HtmlTextWriter.AddAttribute but is specific to attributes that define size or position for a class for cross browser support
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="className"></param>
        /// <param name="attribute"></param>
        /// <param name="val"></param>
        protected void AddXAttributeToClassName( HtmlTextWriter writer, string className, string attribute, string val)
        {
			RunBot.AddXAttributeToClassName( writer, className, attribute, val );
		}

        #endregion //AddXAttribute

        #region Attribute Rendering

        #region AddAttributesToRender
        /// <summary>
        /// Adds all of the attributes including style for the control to the writer stream
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void AddAttributesToRender(HtmlTextWriter writer)
        {
            AddStandardPropertiesToRender(writer);
            AddStyleAttributeToRender(writer);                
            AddStandardAttributesToRender(writer);
        }
        #endregion //AddAttributesToRender

        #region AddStandardPropertiesToRender
        /// <summary>
        /// Adds all of the standard properties (id, accesskey, enabled, tabindex) to the writer
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void AddStandardPropertiesToRender(HtmlTextWriter writer)
        {
            // The id is written only for controls that have an explicit server ID, and the
            // ClientID is used as its value.
            if (Control.ID != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Id, Control.ClientID);

            string accessKey = Control.AccessKey;
            if (accessKey.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, accessKey);
            }

            if (!Control.Enabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            }

            int tabIndex = Control.TabIndex;
            // A tab index of 0 is the default and is left out. Other values are written in
            // invariant format.
            if (tabIndex != 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, tabIndex.ToString(NumberFormatInfo.InvariantInfo));
            }

            string toolTip = Control.ToolTip;
            if (toolTip.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, toolTip);
            }
        }
        #endregion //AddStandardPropertiesToRender

        #region AddStyleAttributeToRender
        /// <summary>
        /// Handles adding the style and css class attributes for the control. Called from AddStandardAttributesToRender.
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void AddStyleAttributeToRender(HtmlTextWriter writer)
        {
            // Write the style attributes
            //
            if (Control.ControlStyleCreated && !Control.ControlStyle.IsEmpty)
            {
                // The ControlStyle is checked for creation first, so this path never creates a
                // style object just to render.
                Control.ControlStyle.AddAttributesToRender(writer, Control);
            }

            CssStyleCollection style = Control.Attributes.CssStyle;

            foreach (string key in style.Keys)
            {
                // Inline CSS entries from Attributes are added after the ControlStyle entries.
                writer.AddStyleAttribute(key, style[key]);
            }
        } 
        #endregion //AddStyleAttributeToRender

        #region AddStandardAttributesToRender
        /// <summary>
        /// Adds all of the standard attributes to the writer
        /// </summary>
        /// <param name="writer"></param>
        /// <remarks>
        /// This public method calls the overloaded protected AddStandardAttributesToRender
        /// </remarks>
        protected virtual void AddStandardAttributesToRender(HtmlTextWriter writer)
        {
            AddStandardAttributesToRender(writer, Control.Attributes);            
        }

        /// <summary>
        /// Excludes the style and css class name from being added
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="attrs"></param>
        /// <remarks>
        /// Called from public AddStandardAttributesToRender method
        /// </remarks>
        protected virtual void AddStandardAttributesToRender(HtmlTextWriter writer, AttributeCollection attrs)
        {
            foreach (string key in attrs.Keys)
            {
                string keyUpper = key.ToUpper(CultureInfo.InvariantCulture);

                // Style and class are skipped because AddStyleAttributeToRender already writes
                // them, and a second copy would duplicate them.
                if ((keyUpper == "STYLE" || keyUpper == "CLASS"))
                    continue;

                writer.AddAttribute( key, attrs[key] );
            }
        } 
        #endregion //AddStandardAttributesToRender
        
        #endregion //Attribute Rendering

        #endregion //Protected
        #endregion //Methods
    }
}
