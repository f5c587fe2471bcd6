using System;
using System.Globalization;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Val = System.Drawing.Color;
using System.Web.Script.Serialization;
using System.Data;

namespace Infragistics.Web.UI.Framework
{
    /// <summary>
    ///   Represents a base for the major client controls of Framework
    /// </summary>
    public abstract class ClientControlMain : WebControl, INamingContainer, IUltraLicensedComponent
    {
        

		private ClientControlClientEventsBase _clientEvents = null;		
		private UltraLicense license;



		/// <summary>
		/// Constructor
		/// </summary>
		public ClientControlMain()
		{
            try
			{
				// The license stays null if validation throws a NullReferenceException; other
				// exceptions propagate out of the constructor.
				this.license = System.ComponentModel.LicenseManager.Validate( this.GetType(), this ) as UltraLicense;
			}
            catch (NullReferenceException)
			{
			}
		}


        #region Methods

		#region Public

        /// <summary>
        ///   Renders the contents of the control to the specified writer. This method is used primarily by control developers. 
        /// </summary>
        /// <param name="writer" type="HtmlTextWriter">
        ///    A  System.Web.UI.HtmlTextWriter that represents the output stream to render HTML content on the client.
        /// </param>
        protected override void Render(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                RenderDesignHtml(writer);
                return;
            }
            RenderHtml(writer);            
        }

		/// <summary>
		/// Enables handling the <see cref="ClientControlMain"/> <see cref="Control.Load"/> event.
		/// Calls the base's method.
		/// </summary>
		/// <param name="e"> The event arguments.</param>
		protected override void OnLoad( EventArgs e )
		{
			// Call the base implementation
			base.OnLoad( e );
		}

        #region OnPreRender

        /// <summary>
        /// Enables handling the <see cref="ClientControlMain"/> <see cref="Control.PreRender"/> event.
        /// Calls the base's method, registering the startup script containing the client-side configuration for the control
        /// </summary>
        /// <param name="e"> The event arguments.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// Call the base implementation
			base.OnPreRender(e);

            if (this.Page != null)
            {
                string javaScriptClass = this.GetType().Name;
                // The checks run in order (jQuery, then jQuery UI, then the widget), so the first
                // missing library is the one reported before any widget is created.
                string javaScript = "if (typeof (jQuery) === \"undefined\" ) {throw new Error(\"" + string.Format(SR.GetString("FX_LE_NoJQuery"), javaScriptClass) + "\");}";
                javaScript += "if (typeof (jQuery.ui) === \"undefined\" ) {throw new Error(\"" + string.Format(SR.GetString("FX_LE_NoJQueryUI"), javaScriptClass) + "\");}";
                javaScript += "if (typeof (jQuery.ui." + this.WidgetName + ") === \"undefined\" ) {throw new Error(\"" + string.Format(SR.GetString("FX_LE_NoJQueryIG"), javaScriptClass) + "\");}";
                // Keyed by type and ClientID, so each control instance registers one startup
                // script even if PreRender runs more than once.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID, javaScript + LoadingScript(), true);
            }
		}
		#endregion OnPreRender

        #region OnInit

		/// <summary>
		/// Enables processing the imports for scripts and stylesheets.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected override void OnInit( EventArgs e )
		{
			base.OnInit( e );

			ImportManager manager = new ImportManager( this );

			manager.EnsureInitialized( this );

		}

        protected override object SaveViewState()
        {
            // Slot 1 holds the client events state, or null when the control creates no client
            // events object. LoadViewState relies on this two-slot layout.
            return new System.Collections.ArrayList() { base.SaveViewState(), (GetClientEventsObject() != null?((IStateManager)GetClientEventsObject()).SaveViewState(): null)};
        }

        protected override void LoadViewState(object savedState)
        {
            ArrayList baseArray = (ArrayList)savedState;
            base.LoadViewState(baseArray[0]);
            // A null slot is skipped; otherwise GetClientEventsObject creates the events object
            // before its state is loaded.
            if (baseArray[1] != null)
            {
                ((IStateManager)GetClientEventsObject()).LoadViewState(baseArray[1]);
            }
        }
        protected override void TrackViewState()
        {
            base.TrackViewState();
            // Only an existing events object is switched to tracking.
            if (_clientEvents != null)
            {
                ((IStateManager)_clientEvents).TrackViewState();
            }

        }
        #endregion OnInit

		#endregion Public

        #region Protected
        /// <summary>
        /// Called by the Render and it renders the html content
        /// </summary>
        /// <param name="writer">The HtmlTextWriter object used for rendering. </param>
        protected virtual void RenderHtml(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(ClientID))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            }

            if (!string.IsNullOrEmpty(this.CssClass))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
            }

            if (!string.IsNullOrEmpty(this.AccessKey))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, this.AccessKey);
            }

            if (!BorderWidth.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, BorderWidth.ToString());
            }

            if (!BorderColor.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderColor, ColorTranslator.ToHtml(BorderColor));
            }

            if (!BorderStyle.ToString().Equals(BorderStyle.NotSet.ToString()))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, BorderStyle.ToString());
            }

            if (!string.IsNullOrEmpty(Font.Name))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, Font.Name);
            }
            if (!Font.Size.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, Font.Size.ToString());
            }

            if (TabIndex != 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, TabIndex.ToString(NumberFormatInfo.InvariantInfo));
            }

            if (!string.IsNullOrEmpty(ToolTip))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();

            
        }

        /// <summary>
        ///   Gets the javascript container that instantiates the controls and applies loading scripts based on the environment 
        /// </summary>
        public virtual string LoadingScript()
        {
            // The widget is created on document ready and again after every partial postback from
            // ASP.NET AJAX, because an UpdatePanel refresh replaces the element. WriteOptions runs
            // twice here, once for each call.
            return "$(function(){$(\'#" + ClientID + "\')." + WidgetName + "({" + WriteOptions() + "}); if (typeof(Sys) !== \"undefined\" && typeof(Sys.WebForms) !== \"undefined\") {(Sys.WebForms.PageRequestManager.getInstance()).add_endRequest(function() {$(\'#" + ClientID + "\')." + WidgetName + "({" + WriteOptions() + "});});} });";
        }

        /// <summary>
        ///   Gets the javascript represantation for the widget options 
        /// </summary>
        protected virtual string WriteOptions()
        {
            // A disabled control always emits disabled:true, even if no other option differs.
            string popts = (!Enabled)? "disabled:true":string.Empty;
            Type type = GetType();
            PropertyInfo[] properties = type.GetProperties();
            JavaScriptSerializer js = new JavaScriptSerializer();
            string evBinding = string.Empty;
            foreach (PropertyInfo p in properties)
            {
                // Only public properties marked WidgetOption are considered, in the order
                // reflection returns them.
                object[] attributes = p.GetCustomAttributes(typeof (WidgetOption), true);
                if (attributes.Length > 0)
                {
                    object[] defAattributes = p.GetCustomAttributes(typeof (DefaultValueAttribute), true);

                    // Properties without a DefaultValue are always emitted; properties with one
                    // are emitted only when the current value differs from that default.
                    bool shouldSerialize = defAattributes.Length == 0;
                    object value = p.GetValue(this, null);
                    Type propType = p.PropertyType;
                    if (!shouldSerialize)
                    {
                        DefaultValueAttribute defattr = defAattributes[0] as DefaultValueAttribute;
                        // Comparable values use ClientDataBot.Compare, Units use Unit equality,
                        // and all other values are converted to the property type and compared by
                        // reference.
                        if ((value is IComparable && ClientDataBot.Compare(value, defattr.Value) != 0)
                            || (!(value is IComparable) && !(value is Unit) && ClientDataBot.ChangeType(value, p.PropertyType) != ClientDataBot.ChangeType(defattr.Value, p.PropertyType))
                            || (value is Unit && (Unit)value != (Unit)defattr.Value))
                        {
                            shouldSerialize = true;
                        }
                        
                        
                    }
                    if (shouldSerialize)
                    {
                        if (popts.Length > 0)
                        {
                            popts += ",";
                        }
                        // With no OptionName given, the property name is used with its first
                        // letter lowercased, e.g. AutoPlay becomes autoPlay.
                        string settingName = string.IsNullOrEmpty(((WidgetOption)attributes[0]).OptionName)? toJQueryOptionName(p.Name) : ((WidgetOption)attributes[0]).OptionName;
                        string settingValue = "";

                        if (value == null)
                        {
                            settingValue =  "null";
                        }
                        else if (value is IJQueryOption)
                        {
                            settingValue = ((IJQueryOption)value).ToOption();
                        }
                        else if (value is Unit)
                        {
                            
                            // An empty Unit is sent as null instead of an empty string.
                            if ((Unit)value == Unit.Empty)
                            {
                                settingValue = js.Serialize(null);
                            }
                            else
                            {
                                string unitString = value.ToString();
                                settingValue = js.Serialize(unitString);
                            }
                        }
                        else 
                        {
                            if(propType.IsEnum)
                            {
                                // Enum values are sent as lowercase names, e.g. an enum value Auto
                                // becomes "auto".
                                value = value.ToString().ToLower();
                            }
                            settingValue = js.Serialize(value);
                        }
                        popts += string.Format("{0} : {1}", settingName, settingValue);
                    }
                }
            }
            evBinding = BindEvents();
            if(!string.IsNullOrEmpty(evBinding))
            {
                if(popts.Length <= 0)
                {
                    popts = string.Format("{0}", evBinding);
                }
                else
                {
                    // The client event handlers come last, separated from the other options by a
                    // comma.
                    popts = string.Format("{0}, {1}", popts, evBinding);
                }
                
            }
            return popts;

        }
        /// <summary>
        ///   Gets the jQuery option name for a property name 
        /// </summary>
        protected string toJQueryOptionName(string propertyName)
        {
            // Throws when given an empty name, because Substring(0, 1) needs at least one
            // character.
            return propertyName.Substring(0, 1).ToLowerInvariant() + propertyName.Substring(1);
        }
        protected virtual string BindEvents()
        {
            ClientControlClientEventsBase ev = GetClientEventsObject();
            string result = string.Empty;
            if (ev != null && !ev.IsEmpty)
            {
                result +=  ((IJQueryOption)ev).ToOption();
            }
            return result;
        }
        /// <summary>
        ///   Called by the  Render in design mode and it renders the client representation of the component.
        /// </summary>
        /// <param name="writer">The HtmlTextWriter object used for rendering. </param>
        protected virtual void RenderDesignHtml(HtmlTextWriter writer)
        {
            
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            if (Width != Unit.Empty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            }
            if (Height != Unit.Empty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
                
                writer.AddAttribute(HtmlTextWriterAttribute.Src, DesignTimeImgSrc);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();

            writer.RenderEndTag();

            
        }
        
        
        /// <summary>
        /// In inheritors overriden to return file names dependable by the widget
        /// </summary>
        protected virtual void GetCssFiles(List<string> cssFiles)
        {
            
        }

		protected internal virtual string WidgetName
		{
			get
			{
                return "";
			}
		}

        /// <summary>
        /// Overriden in inherited class the get the image for rendering in the design tool
        /// </summary>
        protected virtual string DesignTimeImgSrc
        {
            get
            {
                return "";
            }
        }

        protected bool DesignMode
        {
            get
            {
                // Here design mode means there is no current HTTP request, not the
                // Control.DesignMode flag.
                return HttpContext.Current == null;
            }
        }
        #endregion Protected

        #region Internal

        protected internal virtual bool HasValue(string id)
        {
            return ViewState[id] != null;
        }

        // Called as GetValue<T>(id, default) by the upload and video player objects.
        protected internal T GetValue<T>(string id, T def)
        {
            object val = GetValue(id, (object)def);
            return val is T ? (T)val : def;
        }

        protected internal virtual object GetValue(string id, object def)
        {
            object result = this.ViewState[id];
            return result == null ? def : result;
        }

        protected internal virtual string GetValue(string id, string def)
        {
            object result = this.ViewState[id];
            // Returns the default when the stored value is not a string, so a value of another
            // type is never cast.
            return result is string ? (string)result : def;
        }

        protected internal virtual int GetValue(string id, int def)
        {
            object result = def;
            // If the stored value is not a boxed int, the cast throws InvalidCastException, which
            // is caught, and the default is returned.
            try
            {
                object val = this.ViewState[id];
                if (val != null)
                    result = (int)val;
            }
            catch (InvalidCastException)
            {
            }
            return (int)result;
        }

        protected internal virtual double GetValue(string id, double def)
        {
            object result = this.ViewState[id];
            return result is double ? (double)result : def;
        }

        protected internal virtual bool GetValue(string id, bool def)
        {
            object result = this.ViewState[id];
            return result is bool ? (bool)result : def;
        }

        protected internal virtual DateTime GetValue(string id, DateTime def)
        {
            object result = this.ViewState[id];
            return result is DateTime ? (DateTime)result : def;
        }

        protected internal virtual TimeSpan GetValue(string id, TimeSpan def)
        {
            object result = this.ViewState[id];
            return result is TimeSpan ? (TimeSpan)result : def;
        }

        protected internal virtual Val GetValue(string id, Val def)
        {
            object result = this.ViewState[id];
            return result is Val ? (Val)result : def;
        }

        protected internal virtual Guid GetValue(string id, Guid def)
        {
            object result = this.ViewState[id];
            return result is Guid ? (Guid)result : def;
        }

        protected internal virtual Unit GetValue(string id, Unit def)
        {
            object result = this.ViewState[id];
            return result is Unit ? (Unit)result : def;

        }


        protected virtual void SetValue(string id, object value)
        {
            this.ViewState[id] = value;
            OnPropertyChange(id, value);
        }

        protected virtual void SetValue(string id, object value, object defaultValue)
        {
            object currentValue = this.ViewState[id];

            this.ViewState[id] = value;

            // OnPropertyChange is raised only when the value really changes; with nothing stored
            // yet, the new value is compared to the default instead.
            if ((currentValue != null && !currentValue.Equals(value))
                || currentValue == null && ((defaultValue == null && value != null) || (defaultValue != null && !defaultValue.Equals(value))))
                OnPropertyChange(id, value);
        }
        #region Events
        #region OnPropertyChange

        /// <summary>
        ///	Called by the SetValue method.
        /// </summary>
        /// <param name="id">The id of the property whose value is being changed. </param>
        /// <param name="value">The new value of the property. </param>
        protected virtual void OnPropertyChange(string id, object value)
        {			
		}


        /// <summary>
        ///	Used when the specific getter and setters store the property value to int.
        /// </summary>
        /// <param name="index">The index of the property. </param>
        /// <param name="value">The new value of the property. </param>
        protected virtual void OnPropertyChange(int index, object value)
        {			
		}
        #endregion OnPropertyChange
        #endregion Events

        #endregion Internal

		#endregion Methods
        #region IUltraLicensedComponent Members

		/// <summary>
		/// License implementation to support the validation flow.
		/// </summary>
		UltraLicense IUltraLicensedComponent.License
		{
            get { return this.license; }
		}

		#endregion

		#region Disposing
        /// <summary>
        /// Overrides the base class method and releases the resources, consumed by the ClientControlMain's instance.
        /// </summary>
        public override void Dispose()
        {
            // license is at the base of the hierarchy
            if (null != this.license)
            {
                // The license is released and cleared so that a second Dispose call does nothing
                // with it.
                this.license.Dispose();
                this.license = null;
            }

            base.Dispose();
        }

		#endregion

		#region Client Events

		private bool HasClientEvents
		{
			get { return _clientEvents != null; }
		}

        /// <summary>
        /// Create a default Client Events Info object
        /// </summary>
        protected virtual ClientControlClientEventsBase CreateClientEvents()
        {
            return null;
        }

		#region Methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ClientControlClientEventsBase GetClientEventsObject()
		{
			// make sure the client events object has been created
			if (_clientEvents == null)
				_clientEvents = CreateClientEvents();

			return _clientEvents;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeClientEvents()
		{
			// The events object counts as worth persisting only when it exists and is not empty;
			// this check does not create it.
			return HasClientEvents && !_clientEvents.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetClientEvents()
		{
			if (ShouldSerializeClientEvents())
				_clientEvents.Reset();
		}

		#endregion //Methods

		#endregion
    }
}
