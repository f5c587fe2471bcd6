using System;
using System.Text;

using System.Web.UI;
using Infragistics.Web.UI;
using System.ComponentModel;
using System.Collections;
using System.Web.UI.WebControls;
using System.Globalization;
using Infragistics.Web.UI.Framework;
using System.IO;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// A server control that represents a modal or modeless window.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// <see cref="WebDialogWindow"/> functions like a separate web browser window within the browsers’ web page.
	/// </para>
	/// <para class="body">
	/// Use <see cref="WebDialogWindow"/> to create modal boxes or popups.
	/// </para>
	/// <para class="body">
	/// Commonly, dialog windows are displayed in addition to existing HTML content as either a modal or modeless modal.
	/// </para>
	/// <para class="body">
	/// For example, a login window is a common usage of <see cref="WebDialogWindow"/> because it is displayed over the existing content as a modal window frame.
	/// </para>
	/// <para class="body">
	/// A <see cref="WebDialogWindow"/> may use external HTML content specified with an <see cref="System.Web.UI.UserControl"/> or an Content-Management system server control when placed on a master page and within <see cref="System.Web.UI.WebControls.ContentPlaceHolder"/>; or the content body can be created by the developer using the ASP.NET Controls.
	/// </para>
	/// <para class="body">
	/// If the content body is separate from the ASP.NET page, as in the login window example or if the content is part of the master page, there is a need to communicate with the dialog.  For some scenarios, the developer can access the dialog display itself as a property via the ASP.NET page developer.  For most scenarios, it is effective to close the dialog post back to the ASPX page.  Given the HTTP statelessness between page request and post back, the web developer should use <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowClientEvents.PostBackRequested">PostBackRequested</see> from <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowClientEvents">ClientEvents</see> to capture information like a username and password.  Prior to page post back, <see cref="WebDialogWindow"/> may be hidden.
	/// </para>
	/// </remarks>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowContentPane"/>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowHeader"/>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowState"/>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowClientEvents"/>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Modal"/>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Close"/>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.OnClose"/>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Visible"/>
	[UltraLicense("WebDialogWindow")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[Designer("Infragistics.Web.UI.Design.DialogWindowDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[PersistChildren(false)]
	[ParseChildren(true)]
	[ToolboxData("<{0}:WebDialogWindow runat=\"server\" Width=\"400px\" Height=\"300px\" ></{0}:WebDialogWindow>")]
	public class WebDialogWindow : LayoutControl
	{
		#region Constants

		/// <summary>
		/// Short string keys keep the serialized client state small; each key must stay unique
		/// among the keys this bot stores.
		/// </summary>
		private const string CssClassID = "CC";

		/// <summary>
		/// Stored under a string key rather than a DialogWindowBot.Property index, unlike Modal.
		/// </summary>
		private const string ModalTabIndicesID = "M";
		private const string UseBodyAsParentID = "UB";

		private const string ModalBackgroundCssClassID = "CM";
		private const string UpdateChildControlsByAsyncPostBackID = "U";

		/// <summary>
		/// The server event token used for the event delegate.
		/// </summary>
		internal const string ServerEvent_Moved = "Move";

		/// <summary>
		/// The server event token used for the event delegate.
		/// </summary>
		internal const string ServerEvent_Resized = "Resize";

		/// <summary>
		/// The server event token used for the event delegate.
		/// </summary>
		internal const string ServerEvent_StateChanged = "State";

		/// <summary>
		/// The server event token used for the event delegate.
		/// </summary>
		internal const string ServerEvent_PinnedChanged = "Pinned";

		#endregion Constants

		#region Member Variables

		private DialogWindowContentPane _contentPane;
		private DialogWindowHeader _header;
		private Resizer _resizer;
		private DialogWindowRoundedCorners _roundedCorners;
		private DialogWindowAutoPostBackFlags _autoPostBackFlags;

		#endregion Member Variables

		#region Constructor
		/// <summary>
		/// Creates a new instance of <see cref="WebDialogWindow"/>.
		/// </summary>
		public WebDialogWindow()
		{
			
		}
		#endregion Constructor

		#region Modal
		/// <summary>
		/// Gets or sets a value that determines whether the <see cref="WebDialogWindow"/> will use a modal.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.ModalTabIndices"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.ModalBackgroundCssClass"/>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebDialogWindow_P_Modal")]
		[DefaultValue(false)]
		public bool Modal
		{
			get
			{
				// The default passed here must match the DefaultValue attribute, or the designer
				// will persist a value that looks unchanged.
				return (bool)RunBot.GetValue((int)DialogWindowBot.Property.Modal, false);
			}
			set
			{
				RunBot.SetValue((int)DialogWindowBot.Property.Modal, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can cycle through the children of this instance using the TAB key.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If set to <b>true</b>, the web page focuses only on the <see cref="WebDialogWindow"/> children within both the <see cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Header"/> and the <see cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.ContentPane"/>.
		/// All controls outside of <see cref="WebDialogWindow"/> clear their browser tab index and they will not be accessible using the keyboard.
		/// No control outside of the <see cref="WebDialogWindow"/> will have the indexing cleared until after the user has interacted with a control in a <see cref="WebDialogWindow"/>.
		/// </para>
		/// <para>
		/// <b>Example:</b>
		/// When there are modal dialog windows open and the up arrow is hit the web page will focus the previous navigation arrow under <see cref="HeaderBarItemType"/>. 
		/// When you tab through the fields a common issue is the fields may be focused, if tabbing, but not if dragged with the mouse.
		/// Focusing the input element with a tab does not affect the look of the field, but it does communicate accessibility of keyboard support to the system.
		/// Focusing the field is as simple as adding <b>tabindex</b> to the element.
		/// <example>
		/// HTML:<code>&lt;input type=&quot;text&quot; name=&quot;txtLockedIn&quot; id=&quot;txtLockedIn&quot; class=&quot;textLarge&quot; tabindex=&quot;1&quot;/&gt;</code>
		/// </example>
		/// </para>
		/// </remarks>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Modal"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.ModalBackgroundCssClass"/>
		[LocalizedDescription("LD_WebDialogWindow_P_ModalTabIndices")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		public bool ModalTabIndices
		{
			get
			{
				// Defaults to true, so tab cycling is limited to the window unless it is turned
				// off.
				return (bool)RunBot.GetValue(ModalTabIndicesID, true);
			}
			set
			{
				RunBot.SetValue(ModalTabIndicesID, value);
			}
		}

		/// <summary>
		/// Returns or sets the css used for the modal background when the <see cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Modal"/> property is set to <b>true</b>.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Modal"/>
		[LocalizedDescription("LD_WebDialogWindow_P_ModalBackgroundCssClass")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue("")]
		public string ModalBackgroundCssClass
		{
			get
			{
				return (string)RunBot.GetValue(ModalBackgroundCssClassID, string.Empty);
			}
			set
			{
				RunBot.SetValue(ModalBackgroundCssClassID, value);
			}
		}

		/// <summary>
		/// determines if async postback should be used for updating inner controls.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If the content body is separate from the ASP.NET page, such as when using a web user control, this property can be set to <b>false</b>.  This will isolate the rendering of the web user control from an AJAX post back.
		/// </para>
		/// </remarks>
		[LocalizedCategory("LC_Behavior")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true)]
		[Browsable(false)]
		public bool UpdateChildControlsByAsyncPostBack
		{
			get
			{
				return (bool)RunBot.GetValue((int)DialogWindowBot.Property.UpdateChildControlsByAsyncPostBack, true);
			}
			set
			{
				RunBot.SetValue((int)DialogWindowBot.Property.UpdateChildControlsByAsyncPostBack, value);
			}
		}

		#endregion Modal

		#region UseBodyAsParent
		/// <summary>
		/// Gets or sets a value that determines whether the browser tree will append the instance of <see cref="WebDialogWindow"/> in the body parent.  If false, then it will not be appended in the body, and will remain in its original container of the asp.net server control tree.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_P_UseBodyAsParent")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		public bool UseBodyAsParent
		{
			get
			{
				return (bool)RunBot.GetValue(UseBodyAsParentID, false);
			}
			set
			{
				RunBot.SetValue(UseBodyAsParentID, value);
			}
		}
		#endregion

		#region Left

		/// <summary>
		/// Gets or sets a value that specifies the left position of the <see cref="WebDialogWindow"/> using a unit of measure.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Top"/>
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_WebDialogWindow_P_Left")]
		[DefaultValue(typeof(Unit),"")]
		public Unit Left
		{
			get
			{
				// Position is stored as an invariant-culture string, so a value written on one
				// culture reads back the same on another; an empty string reads back as
				// Unit.Empty.
				return ControlObject.ConvertToUnit((string)RunBot.GetValue((int)DialogWindowBot.Property.Left, string.Empty), Unit.Empty, true);
			}
			set
			{
				// Empty units are stored as an empty string so the getter can tell "not set" apart
				// from a zero position. For example, 20px is stored as "20px".
				RunBot.SetValue((int)DialogWindowBot.Property.Left, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
			}
		}

		#endregion Left

		#region Top

		/// <summary>
		/// Gets or sets a value that specifies the top position of the <see cref="WebDialogWindow"/> using a unit of measure.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Left"/>
		[LocalizedDescription("LD_WebDialogWindow_P_Top")]
		[LocalizedCategory("LC_Layout")]
		[DefaultValue(typeof(Unit), "")]
		public Unit Top
		{
			get
			{
				return ControlObject.ConvertToUnit((string)RunBot.GetValue((int)DialogWindowBot.Property.Top, string.Empty), Unit.Empty, true);
			}
			set
			{
				RunBot.SetValue((int)DialogWindowBot.Property.Top, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
			}
		}

		#endregion Top

		#region InitialLocation

		/// <summary>
		/// Determines the initial location of the <see cref="WebDialogWindow"/>.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Moveable"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Left"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Top"/>
		[LocalizedDescription("LD_WebDialogWindow_P_InitialLocation")]
		[LocalizedCategory("LC_Layout")]
		[DefaultValue(DialogWindowPosition.Manual)]
		public DialogWindowPosition InitialLocation
		{
			get
			{
				// The enum is stored as an int and cast back on read, so reordering
				// DialogWindowPosition members would change the meaning of saved state.
				return (DialogWindowPosition)RunBot.GetValue((int)DialogWindowBot.Property.InitialLocation, (int)DialogWindowPosition.Manual);
			}
			set
			{
				RunBot.SetValue((int)DialogWindowBot.Property.InitialLocation, (int)value);
			}
		}
		#endregion InitialLocation

        /// <summary>
        /// Gets or sets the height of the Web server control.
        /// </summary>
        /// <returns>
        /// A <see cref="P:System.Web.UI.WebControls.WebControl.Height"/> that contains the height of the control in pixels. If not specified, the height is <see cref="P:System.Web.UI.WebControls.Unit.Empty"/>.
        /// </returns>
		public override Unit Height
        {
            get
            {
                // At design time the designer's own size is used, not the value held in the bot.
                if (DesignMode)
                {
                    return base.Height;
                }

                return (Unit)RunBot.GetValue((int)DialogWindowBot.Property.Height, Unit.Empty, true);
            }
            set
            {
                // Set on the base as well, so WebControl keeps its own copy of the size in step
                // with the bot.
                base.Height = value;
				// Only while fixWidthHeight is on does the size also go into the inline style.
				// OnPreRender turns it off so that a measured size does not become an inline
				// style.
				if (fixWidthHeight && (!value.IsEmpty))
                    Attributes.CssStyle["height"] = value.ToString(CultureInfo.InvariantCulture);
				RunBot.SetValue((int)DialogWindowBot.Property.Height, value);
            }
        }

		/// <summary>
        /// Gets or sets the width of the Web server control.
        /// </summary>
        /// <returns>
        /// A <see cref="P:System.Web.UI.WebControls.WebControl.Width"/> that contains the width of the control in pixels. If not specified, the width is <see cref="P:System.Web.UI.WebControls.Unit.Empty"/>.
        /// </returns>
		public override Unit Width
        {
            get
            {
                if (DesignMode)
                {
                    return base.Width;
                }

                return (Unit)RunBot.GetValue((int)DialogWindowBot.Property.Width, Unit.Empty, true);
            }
            set
            {
                base.Width = value;
				if (fixWidthHeight && (!value.IsEmpty))
                    Attributes.CssStyle["width"] = value.ToString(CultureInfo.InvariantCulture);
				RunBot.SetValue((int)DialogWindowBot.Property.Width, value);
            }
        }

		#region Moveable

		/// <summary>
		/// Gets or sets a value that determines whether the <see cref="WebDialogWindow"/> can move and requires the <see cref="WebDialogWindow.Height"/> and <see cref="WebDialogWindow.Width"/> to move.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Header"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowHeader.Moveable"/>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebDialogWindow_P_Movable")]
		[DefaultValue(true)]
		public bool Moveable
		{
			get
			{
				return (bool)RunBot.GetValue((int)DialogWindowBot.Property.Moveable, true);
			}
			set
			{
				RunBot.SetValue((int)DialogWindowBot.Property.Moveable, value);
			}
		}
		#endregion Moveable

		#region MaintainLocationOnScroll

		/// <summary>
		/// Gets or sets a value that determines whether the <see cref="WebDialogWindow"/> will keep track with the web page as it scrolls.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_P_MaintainLocationOnScroll")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		public bool MaintainLocationOnScroll
		{
			get
			{
				return (bool)RunBot.GetValue((int)DialogWindowBot.Property.MaintainLocationOnScroll, false);
			}
			set
			{
				RunBot.SetValue((int)DialogWindowBot.Property.MaintainLocationOnScroll, value);
			}
		}
		#endregion MaintainLocationOnScroll

        #region AccessKey
        /// <summary>
        /// Gets or sets the AccessKey value.<br />
        /// (Inherited from WebControl.AccessKey)
        /// </summary>
        /// <returns>
        /// The access key that allows you to quickly navigate to the Web server control.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// AccessKey is set to a character string greater than 1 byte in length.
        /// </exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }
        #endregion

		#region CssClass
		/// <summary>
		/// Gets or sets a value indicating the name of the cascading style sheet (CSS) class that is used to apply styles to this instance of the <see cref="WebDialogWindow"/>.
		/// </summary>
		/// <value>The CSS class.</value>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindowContent.CssClass"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindowHeader.CssClass"/>
		/// <seealso cref="System.Web.UI.WebControls.WebControl.BackColor"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindowRoundedCorners.BackColor"/>
		/// <seealso cref="System.Web.UI.WebControls.WebControl.BorderColor"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindowRoundedCorners.BorderColor"/>
		/// <seealso cref="System.Web.UI.WebControls.WebControl.BorderWidth"/>
		/// <seealso cref="System.Web.UI.WebControls.WebControl.BorderStyle"/>
		[LocalizedDescription("LD_P_CssClass")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue("")]
		public string CssClass
		{
			get
			{
				return (string)RunBot.GetValue(CssClassID, string.Empty);
			}
			set
			{
				RunBot.SetValue(CssClassID, value);
			}
		} 
		#endregion CssClass

		#region WindowState

		/// <summary>
		/// Gets or sets the <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowState"/> setting of the <see cref="WebDialogWindow"/>.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Header"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowHeader.Pinable"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowHeader.Maximizable"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowHeader.Minimizable"/>
		[LocalizedDescription("LD_WebDialogWindow_P_WindowState")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(DialogWindowState.Normal)]
		public DialogWindowState WindowState
		{
			get
			{
				return (DialogWindowState)RunBot.GetValue((int)DialogWindowBot.Property.WindowState, (object)DialogWindowState.Normal);
			}
			set
			{
				// The previous state must be read before the new value is stored. Swapping these
				// two lines would make LastWindowState equal the new state.
				LastWindowState = WindowState;
				RunBot.SetValue((int)DialogWindowBot.Property.WindowState, value);
			}
		}

		/// <summary>
		/// Holds the state the window was in before the last change made through WindowState.
		/// </summary>
		private DialogWindowState LastWindowState
		{
			get
			{
				return (DialogWindowState)RunBot.GetValue((int)DialogWindowBot.Property.LastWindowState, (object)DialogWindowState.Normal);
			}
			set
			{
				RunBot.SetValue((int)DialogWindowBot.Property.LastWindowState, value);
			}
		}
		#endregion WindowState

		#region ContentPane
		/// <summary>
		/// Gets or sets <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowContentPane"/> which contains the third-party, OEM provider's ASP.NET controls.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// When used on a master page, the content body of the dialog may require a user control inserted as a server control within the <see cref="WebDialogWindow"/>  <see cref="WebDialogWindowContent"/>.
		/// Furthermore, the <see cref="System.Web.UI.UserControl"/> should be dropped into the <see cref="System.Web.UI.WebControls.ContentPlaceHolder"/> of the master page only once.
		/// Additional <see cref="WebDialogWindow"/> may be designed to use additional <see cref="System.Web.UI.UserControl"/>.
		/// </para>
		/// </remarks>
		[LocalizedDescription("LD_WebDialogWindow_P_ContentPane")]
		[LocalizedCategory("LC_Layout")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DialogWindowContentPane ContentPane
		{
			get
			{
				if (_contentPane == null)
				{
					// The pane is created in CreateChildControls, so the first access forces that
					// to run rather than returning null.
					EnsureChildControls();
				}
				return _contentPane;
			}
		}


		#endregion ContentPane

		#region Header

		/// <summary>
		/// Gets or sets <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowHeader"/> which contains buttons and text to identify the <see cref="WebDialogWindow"/>.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_P_Header")]
		[LocalizedCategory("LC_Behavior")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DialogWindowHeader Header
		{
			get
			{
				if (_header == null)
				{
					// Same lazy creation as ContentPane; the header only exists after
					// CreateChildControls.
					EnsureChildControls();
				}
				return _header;
			}
		}

		#endregion Header

		#region LayoutControl

		/// <summary>
		/// Makes sure everything is created and templated.
		/// </summary>
		protected override void CreateChildControls()
		{
			// The content pane is added before the header, so it sits ahead of the header in
			// Controls.
			_contentPane = CreateContentPane();
			Controls.Add(_contentPane);

			_header = CreateHeader();
			Controls.Add(_header);

			base.CreateChildControls();
		}
		#endregion LayoutControl

		#region ClientEvents

		/// <summary>
		/// Gets the <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowClientEvents"/> for the <see cref="WebDialogWindow" />.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_P_ClientEvents")]
		[LocalizedCategory("LC_Behavior")]
		public DialogWindowClientEvents ClientEvents
		{
			get { return (DialogWindowClientEvents)GetClientEventsObject(); }
		}

		/// <summary>
		/// Create the client event
		/// </summary>
		/// <returns>The client event.</returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new DialogWindowClientEvents(this, IsTrackingViewState);
		}
		#endregion ClientEvents

		#region Resizer
		/// <summary>
		/// Gets the <see cref="Resizer"/> settings used to resize the <see cref="WebDialogWindow"/>.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_WebDialogWindow_P_Resizer")]
		[LocalizedCategory("LC_Behavior")]
		public Resizer Resizer
		{
			get
			{
				if (_resizer == null)
				{
					// Created on first use and given the current tracking flag, so changes made
					// after tracking starts are recorded in view state.
					_resizer = new Resizer(IsTrackingViewState);
				}

				return _resizer;
			}
		}

		/// <summary>
		/// Serializes the <see cref="Resizer"/> instance if it is set.
		/// </summary>
		/// <returns><b>True</b> if the <see cref="Resizer"/> instance has been changed and contains any data that is serializable.</returns>
		/// <seealso cref="Resizer"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeResizer()
		{
			// A resizer that was never touched, or that holds only defaults, is not persisted to
			// markup.
			return _resizer != null && !_resizer.IsEmpty;
		}

		/// <summary>
		/// Clears the <see cref="Resizer"/> instance if it was set.
		/// </summary><seealso cref="Resizer"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetResizer()
		{
			if (ShouldSerializeResizer())
			{
				Resizer.Reset();
			}
		}
		#endregion Resizer

		#region RoundedCorners
		/// <summary>
		/// Gets <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowRoundedCorners"/>, which provide additional overriding CSS to the specified corners.  If the <b>BackColor</b> is set in the <see cref="WebDialogWindow.CssClass" /> CSS class then you do not need to set the <b>BackColor</b> within the <see cref="RoundedCorners" />.
		/// </summary>
		/// <value>The rounded corners.</value>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Header"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.ContentPane"/>
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_WebDialogWindow_P_RoundedCorners")]
		public DialogWindowRoundedCorners RoundedCorners
		{
			get
			{
				if (_roundedCorners == null)
				{
					_roundedCorners = new DialogWindowRoundedCorners(IsTrackingViewState);
				}

				return _roundedCorners;
			}
		}

		/// <summary>
		/// Serializes the <see cref="RoundedCorners"/> instance if it is set.
		/// </summary>
		/// <returns><b>True</b> if the <see cref="RoundedCorners"/> instance has been changed and contains any data that is serializable.</returns>
		/// <seealso cref="RoundedCorners"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeRoundedCorners()
		{
			return _roundedCorners != null && !_roundedCorners.IsEmpty;
		}

		/// <summary>
		/// Clears the <see cref="RoundedCorners"/> instance if it was set.
		/// </summary><seealso cref="RoundedCorners"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetRoundedCorners()
		{
			if (ShouldSerializeRoundedCorners())
			{
				RoundedCorners.Reset();
			}
		}
		#endregion RoundedCorners

		#region AutoPostBackFlags
		/// <summary>
		/// Gets or sets the <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowAutoPostBackFlags"/> for the <see cref="WebDialogWindow" />.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_WebDialogWindow_P_AutoPostBackFlags")]
		[LocalizedCategory("LC_Behavior")]
		public DialogWindowAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (_autoPostBackFlags == null)
				{
					_autoPostBackFlags = new DialogWindowAutoPostBackFlags(IsTrackingViewState);
				}

				return _autoPostBackFlags;
			}
		}

		/// <summary>
		/// Serializes the  <see cref="AutoPostBackFlags"/> instance if it is set.
		/// </summary>
		/// <returns><b>True</b> if the  <see cref="AutoPostBackFlags"/> instance has been changed and contains any data that is serializable.</returns>
		/// <seealso cref="AutoPostBackFlags"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
		}

		/// <summary>
		/// Clears the  <see cref="AutoPostBackFlags"/> instance if it was set.
		/// </summary><seealso cref="AutoPostBackFlags"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAutoPostBackFlags()
		{
			if (ShouldSerializeAutoPostBackFlags())
			{
				AutoPostBackFlags.Reset();
			}
		}
		#endregion AutoPostBackFlags

        #region DesignTimeMinimize
		/// <summary>
		/// Gets or sets a value that determines whether the <see cref="WebDialogWindow"/> is minimized (if true) at design time. Default is false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		[LocalizedDescription("LD_WebDialogWindow_P_DesignTimeMinimize")]
        public bool DesignTimeMinimize
        {
			get
			{
				// Held only in a field, not in the bot or view state, so the value is not kept
				// across postbacks.
				return _minimize;
			}
			set
			{
				_minimize = value;
			}
        }
        #endregion DesignTimeMinimize

		#region Methods

		#region Protected
		/// <summary>
		/// Returns a new instance of the <see cref="DialogWindowContentPane"/> for use with the <see cref="WebDialogWindow"/>.
		/// </summary>
		protected virtual DialogWindowContentPane CreateContentPane()
		{
			return new DialogWindowContentPane() { 
				ControlMain = this
			};
		}

		/// <summary>
		/// Creates the Header which contains the h1 and the container for internal buttons.
		/// </summary>
		/// <remarks>Sets the default CssClasses for use with the other base components.</remarks>
		protected virtual DialogWindowHeader CreateHeader()
		{
			return new DialogWindowHeader() { 
				ControlMain = this
			};
		}

		#endregion Protected

		#region Overrides

		/// <summary>
		/// Returns the <see cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow"/> bot.
		/// </summary>
		protected override RunBot CreateRunBot()
		{
			return new DialogWindowBot(this);
		}

		/// <summary>
		/// Creates the renderer for the <see cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow"/>.
		/// </summary>
		/// <returns>Returns a <see cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow"/> renderer.</returns>
		protected override RendererBase CreateRenderer()
		{
			return new DialogWindowRenderer();
		}

        /// <summary>
        /// Makes sure templates are instantiated and databound before rendering.
        /// </summary>
        public override void EnsureTemplates()
        {
            // The template is instantiated only once; if the pane already has controls, they are
            // kept as they are.
            if (ContentPane.Template != null && !ContentPane.HasControls())
            {
                RunBot.InstantiateTemplate(ContentPane, ContentPane.Template);
            }
        }

		/// <summary>
		/// Saves the view state of the sub objects
		/// </summary>
		protected override object SaveAdditionalViewState()
		{
			object resizerState = null;
			object roundedCornerState = null;
			object autoPostBackFlagsState = null;

			if (_resizer != null)
			{
				resizerState = ((IStateManager)_resizer).SaveViewState();
			}

			if (_roundedCorners != null)
			{
				roundedCornerState = ((IStateManager)_roundedCorners).SaveViewState();
			}

			if (_autoPostBackFlags != null)
			{
				autoPostBackFlagsState = ((IStateManager)_autoPostBackFlags).SaveViewState();
			}

			// With only the resizer holding state, the bare resizer state is saved rather than an
			// array. LoadAdditionalViewState relies on this: anything that is not an object[] is
			// treated as resizer state.
			if (roundedCornerState == null && autoPostBackFlagsState == null)
			{
				return resizerState;
			}

			// Slot order is resizer, rounded corners, autopostback flags. It must match the
			// indexes read in LoadAdditionalViewState.
			return new object[] { resizerState, roundedCornerState, autoPostBackFlagsState };
		}

		/// <summary>
		/// Applies the sub objects view state
		/// </summary>
		protected override void LoadAdditionalViewState(object savedState)
		{
			object resizerState = savedState;
			object roundedCornerState = null;
			object autoPostBackFlagsState = null;

			// An array means the three-slot form; any other value is the bare resizer state.
			object[] stateArray = savedState as object[];
			if (stateArray != null)
			{
				resizerState = stateArray[0];
				roundedCornerState = stateArray[1];
				autoPostBackFlagsState = stateArray[2];
			}

			// Empty slots are skipped so that sub-objects are not created only to load nothing.
			if (resizerState != null)
			{
				((IStateManager)Resizer).LoadViewState(resizerState);
			}

			if (roundedCornerState != null)
			{
				((IStateManager)RoundedCorners).LoadViewState(roundedCornerState);
			}

			if (autoPostBackFlagsState != null)
			{
				((IStateManager)AutoPostBackFlags).LoadViewState(autoPostBackFlagsState);
			}
		}

		/// <summary>
		/// Tracks the view state of the sub-components
		/// </summary>
		protected override void TrackViewState()
		{
			// Reading each property creates its sub-object if needed, so all three track changes
			// from this point on.
			base.TrackViewState();

			((IStateManager)Resizer).TrackViewState();
			((IStateManager)RoundedCorners).TrackViewState();
			((IStateManager)AutoPostBackFlags).TrackViewState();
		}

		#endregion Overrides

		/// <summary>
		/// Occurs when the <see cref="Header">Header</see> has been dragged using <see cref="AutoPostBackFlags">AutoPostBackFlags.Move</see> is set to <b>true</b>.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Header"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.ContentPane"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Height"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Width"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Moveable"/>
		[LocalizedDescription("LD_WebDialogWindow_E_Moved")]
		public event DialogWindowMovedEventHandler Moved
		{
			add
			{
				Events.AddHandler(ServerEvent_Moved, value);
			}
			remove
			{
				Events.RemoveHandler(ServerEvent_Moved, value);
			}
		}

		/// <summary>
		/// Occurs after the <see cref="WebDialogWindow"/> has been resized.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Height"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Width"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Header"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.ContentPane"/>
		[LocalizedDescription("LD_WebDialogWindow_E_Resized")]
		public event DialogWindowResizedEventHandler Resized
		{
			add
			{
				Events.AddHandler(ServerEvent_Resized, value);
			}
			remove
			{
				Events.RemoveHandler(ServerEvent_Resized, value);
			}
		}

		/// <summary>
		/// Occurs when the window state changes if <see cref="AutoPostBackFlags">AutoPostBackFlags.StateChanged</see> is set to <b>true</b>.
		/// </summary>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.DialogWindowState"/>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Header"/>
		[LocalizedDescription("LD_WebDialogWindow_E_StateChanged")]
		public event DialogWindowStateChangedEventHandler StateChanged
		{
			add
			{
				Events.AddHandler(ServerEvent_StateChanged, value);
			}
			remove
			{
				Events.RemoveHandler(ServerEvent_StateChanged, value);
			}
		}



		/// <summary>
		/// Called when the <see cref="WebDialogWindow" /> has moved.
		/// </summary>
		/// <param name="e"><see cref="DialogWindowMovedEventArgs"/> that provide the new location.</param>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.Moved"/>
		protected internal virtual void OnMoved(DialogWindowMovedEventArgs e)
		{
			// Handlers are stored in the Events list under the token string, so the cast must
			// match the delegate type used in the add accessor.
			DialogWindowMovedEventHandler handler = Events[ServerEvent_Moved] as DialogWindowMovedEventHandler;
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Run internally when the <see cref="WebDialogWindow"/> has been resized through the resizer. 
		/// </summary>
		/// <param name="e"><see cref="DialogWindowResizedEventArgs"/> containing previous state and new state information.</param>
		protected internal virtual void OnResized(DialogWindowResizedEventArgs e)
		{
			DialogWindowResizedEventHandler handler = Events[ServerEvent_Resized] as DialogWindowResizedEventHandler;
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Called when the state of the window has changed.
		/// </summary>
		/// <param name="e"><see cref="DialogWindowStateChangedEventArgs"/> with information regarding the previous state and the new state.</param>
		/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebDialogWindow.StateChanged"/>
		protected internal virtual void OnStateChanged(DialogWindowStateChangedEventArgs e)
		{
			DialogWindowStateChangedEventHandler handler = Events[ServerEvent_StateChanged] as DialogWindowStateChangedEventHandler;
			if (null != handler)
			{
				handler(this, e);
			}
		}
		#endregion Methods

		#region Internal
		internal bool IsAsyncMode
		{
			get { return _async; }
		}

		private bool _async = false;
		#endregion Internal

		internal string[] MinMaxClientSize;

		internal bool fixWidthHeight;

        #region CallbackRender
        /// <summary>
        /// Handles asynchronously partial rendering when the <see cref="AutoPostBackFlags">AutoPostBackFlags.Move</see> is set to <b>false</b> and <see cref="Moved"/> on client state changes that should not require an AJAX post back.
        /// </summary>
        /// <param name="callbackObject">Contains a <see cref="System.Collections.ArrayList"/> of data that can be bundled together in one call back sent to the client.</param>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
			// When child controls are not updated by async postback, the flag records that this
			// render is a callback render.
			if (!UpdateChildControlsByAsyncPostBack)
			{
				// Indicate that this is called via Async
				_async = true;
			}

            // The client state goes first in ReturnList and the rendered contents second; the
            // client side reads them in that order.
            StringBuilder output = new StringBuilder();
            ((IClientState)RunBot).WriteClientState(output);

            callbackObject.ReturnList.Add(output.ToString());

            StringWriter output2 = new StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(output2);

            RenderContents(writer);

            callbackObject.ReturnList.Add(output2.ToString());
        }
        #endregion CallbackRender

        private bool _minimize = false;

		/// <summary>
		/// Copies the rendered size of the control into an unset <see cref="Width"/> and <see cref="Height"/> before rendering.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// The previous flag is saved and restored so that assigning measured sizes below does
			// not write inline width or height styles.
			bool temp = fixWidthHeight;
			fixWidthHeight = false;

			// Only an unset size is filled from the control's measured size. A size that was set
			// explicitly is left alone, and an empty measurement is ignored.
			if (Width.IsEmpty)
			{
				Unit theWidth = WidthOfControl;
				if (!theWidth.IsEmpty)
					Width = theWidth;
			}
			if (Height.IsEmpty)
			{
				Unit theHeight = HeightOfControl;
				if (!theHeight.IsEmpty)
					Height = theHeight;
			}
			// The flag is restored before base.OnPreRender, so the base prerender logic sees the
			// caller's setting.
			fixWidthHeight = temp;
			base.OnPreRender(e);
		}
	}

	internal class SplitterAssemblyRef
	{
		/// <summary>
		/// Names used to locate the splitter type and its script resources; they must match the
		/// embedded resource names exactly.
		/// </summary>
		internal const string SplitterTypeName = "Infragistics.Web.UI.WebSplitter";
		internal const string SplitterBehavior = "igSplitter.js";
		internal const string SplitterFolder = "Infragistics.Web.UI.LayoutControls.WebSplitter.js";
		internal const string SplitterFolder_release = "Infragistics.Web.UI.LayoutControls.WebSplitter.js_obf";
	}
}
