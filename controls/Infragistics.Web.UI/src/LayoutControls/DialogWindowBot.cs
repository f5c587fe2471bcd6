/*
 * Connects the dialog window control to its client script object. It names the client type and
 * scripts, describes the app-style roles, writes client-only settings such as the header buttons
 * and resizer, and reads the client's state back on postback. During loading, LoadClientObjects
 * and LoadClientPropsTransactionList restore the header, content pane, size and position.
 * LoadClientPropsTransactionList and LoadAdditionalClientState queue Move, Resize and State
 * entries into EventList, and the shared _movedEvtRaised flag keeps Move from being queued twice.
 * RaisePostDataChangedEvent later replays that list in order as server events, and HandlePreRender
 * adds a submit script that keeps the posted window state in step with what the browser displays.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Globalization;
using System.Text;

using Ig = Infragistics.Shared;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
    /// Provides core functionality for DialogWindow, specifying how it interacts with the client framework.
	/// </summary>
	/// <seealso cref="Control"/>
	/// <seealso cref="ControlBot"/>
    internal class DialogWindowBot : RunBot
    {
        // Indexes of the dialog window values kept on the bot (referenced as DialogWindowBot.Property).
        internal enum Property { Left, Top, Width, Height, InitialLocation, WindowState, LastWindowState, Modal, Moveable, MaintainLocationOnScroll, UpdateChildControlsByAsyncPostBack }
        #region Member Variables

        /// <summary>
        /// The owning control, cast once in the constructor. It is null when the owner is not a
        /// WebDialogWindow, and the methods below use it without a null check.
        /// </summary>
        private WebDialogWindow _dialogWindow;
        /// <summary>
        /// Set by whichever of LoadClientPropsTransactionList or LoadAdditionalClientState queues a
        /// Move first. Once true, it stays true for the life of this bot, so a later call cannot
        /// add a second Move entry.
        /// </summary>
        private bool _movedEvtRaised;

        #endregion

        #region Constructor

        public DialogWindowBot( IControlMain iControlMain ) : base( iControlMain )
        {
            _dialogWindow = iControlMain as WebDialogWindow;
        }

		#endregion // Constructor

        #region Overridden Properties/Methods

		/// <summary>
        /// Populates the scripting descriptor that represents the client-side object (or control).
		/// </summary>
		/// <param name="descriptor">The descriptor to modify.</param>
        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            // The base fills the descriptor first; the name and client type are then overwritten
            // so the script object is created as the dialog window type under the control's ID.
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebDialogWindow";
        }

        protected override void RegisterScripts(System.Collections.Generic.List<ScriptReference> scriptReferences)
        {
            // The two shared scripts are added to the list ahead of the dialog window's own
            // script.
            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igLayoutPane.js"));
            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igResizeBehavior.js"));
            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.LayoutControls.WebDialogWindow.js", "Infragistics.Web.UI.LayoutControls.WebDialogWindow.js_obf", "igDialogWindow.js"));
        }

        protected override AppStyleInfo AppStyleInfo()
        {
            // Only Control and HeaderArea carry an index other than -1. The other roles are passed
            // to the style system with -1.
            RoleInfo[] roles = new RoleInfo[] { 
                new RoleInfo(AppStyleRole.Control, 0 ),
                new RoleInfo(AppStyleRole.HeaderArea, 9 ),
                new RoleInfo(AppStyleRole.BodyContent, -1 ),
                // App Style Guide v2
                new RoleInfo(AppStyleRole.HeaderButton, -1 ),
                new RoleInfo(AppStyleRole.HeaderButtonArea, -1 ),
                new RoleInfo(AppStyleRole.HeaderImage, -1 ),
                new RoleInfo(AppStyleRole.HeaderCaption, -1 ),
                new RoleInfo(AppStyleRole.ModalBackground, -1 ),
                new RoleInfo(AppStyleRole.ResizingHandle, -1 ),
                new RoleInfo(AppStyleRole.HeaderCornerLeft, -1 ),
                new RoleInfo(AppStyleRole.HeaderContent, -1),
                new RoleInfo(AppStyleRole.HeaderCornerRight, -1),
                new RoleInfo(AppStyleRole.BodyEdgeLeft, -1),
                new RoleInfo(AppStyleRole.BodyEdgeRight, -1),
                new RoleInfo(AppStyleRole.BodyCornerBottomLeft, -1),
                new RoleInfo(AppStyleRole.BodyContentArea, -1),
                new RoleInfo(AppStyleRole.BodyCornerBottomRight, -1),
                new RoleInfo(AppStyleRole.BodyEdgeBottom, -1),
                new RoleInfo(AppStyleRole.BodyCornerTopLeft, -1),
                new RoleInfo(AppStyleRole.BodyEdgeTop, -1),
                new RoleInfo(AppStyleRole.BodyCornerTopRight, -1)
                
            };

            // The "igdw_" prefix here matches the default resizer image name used in
            // SaveClientProperties.
            return new AppStyleInfo("WebDialogWindow", "ig_dialogwindow.css", "igdw_", roles);
        }

        private string ResolveUrlOfImage(string url)
        {
            // Resolves image names through the style bot, passing true as its second argument.
            return this.StyleBot.ResolveImageUrl(url, true);
        }

        #region IsAppStyling
        private bool IsAppStyling
        {
            get
            {
                // True when app styling is enabled or compatibility mode is on. Either one makes
                // SaveClientProperties fall back to the default resizing-handle image.
                return this.StyleBot.EnableAppStylingResolved || this.StyleBot.CompatibilityMode;
            }
        }


        #endregion //IsAppStyling

        /// <summary>
        /// The pages show and hide the window by its style, so the form's submit writes the state the browser shows
        /// into the client state field where it differs from the one there; LoadAdditionalClientState reads it back
        /// with the post, so a window opened in the browser stays open.
        /// </summary>
        public override void HandlePreRender()
        {
            base.HandlePreRender();
            // The submit statement is registered through Page.ClientScript, so nothing is
            // registered without a page or at design time.
            if (this.DesignMode || this.Page == null)
                return;
            DialogWindowState state = _dialogWindow.WindowState;
            // A Hidden or Closed window that the browser still displays is reported as Normal. Any
            // other state is reported as itself.
            DialogWindowState shown = state == DialogWindowState.Hidden || state == DialogWindowState.Closed ? DialogWindowState.Normal : state;
            string id = _dialogWindow.ClientID;
            // The control's ClientID is the registration key, so each dialog on a page gets its
            // own statement. For example, when the server state is Hidden but the element is
            // displayed, s becomes (int)Normal. If the field's first item differs, the field is
            // rewritten as "s,(int)Hidden,,,,,0": seven items with event id "0", so
            // LoadAdditionalClientState sets the state without queuing a State event.
            this.Page.ClientScript.RegisterOnSubmitStatement(typeof(WebDialogWindow), id, string.Format(CultureInfo.InvariantCulture,
                "var d=document.getElementById('{0}'),c=document.getElementById('{0}{1}');if(d&&c){{var s=d.style.display=='none'?'{2}':'{3}';if(c.value.split(',')[0]!=s)c.value=s+',{4},,,,,0';}}",
                id, RendererBase.ClientStateIDSuffix, (int)DialogWindowState.Hidden, (int)shown, (int)state));
        }

        protected override void RaisePostDataChangedEvent()
        {
            string id = null;
            // Entries run in the order they were queued. Ids other than Move, Resize and State are
            // ignored, and the "as" casts pass null when the payload is of another type.
            foreach (Pair p in this.EventList)
            {
                id = p.First as string;

                switch (id)
                {
                    case "Move":
                        _dialogWindow.OnMoved(p.Second as DialogWindowMovedEventArgs);
                        break;
                    case "Resize":
                        _dialogWindow.OnResized(p.Second as DialogWindowResizedEventArgs);
                        break;
                    case "State":
                        _dialogWindow.OnStateChanged(p.Second as DialogWindowStateChangedEventArgs);
                        break;
                }
            }
        }

        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            base.SaveClientObjects(propertyObjectList);

            // Header goes in at index 0 and ContentPane at index 1; LoadClientObjects reads them
            // back by those positions, so the two orders must match.
            propertyObjectList.Add(_dialogWindow.Header);
            propertyObjectList.Add(_dialogWindow.ContentPane);
        }

        protected override int LoadClientObjects(object[] objects)
        {
            // Set before the length check, so width and height are fixed even when no objects
            // arrive.
            _dialogWindow.fixWidthHeight = true;
            if (objects == null || objects.Length < 2)
                return 2;

            ((IClientState)_dialogWindow.Header).LoadClientState(objects[0] as object[]);
			((IClientState)_dialogWindow.ContentPane).LoadClientState(objects[1] as object[]);

            // Reports two objects consumed whether or not they were loaded.
            return 2;
        }

        protected override void LoadClientObjectsTransactionList()
        {
            ((IClientState)_dialogWindow.Header).LoadTransationList( false );
            ((IClientState)_dialogWindow.ContentPane).LoadTransationList( false );
        }

        protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
        {
            // An empty or null list returns before fixWidthHeight is set, and no Resize or Move is
            // queued.
            if (list == null || list.Count == 0)
                return;

			// Position and control size are captured before the base applies the transactions; the
			// comparisons below need the pre-transaction values.
			Unit oldTop=_dialogWindow.Top;
            Unit oldLeft = _dialogWindow.Left;
            Unit oldConHeight = _dialogWindow.HeightOfControl;
			Unit oldConWidth = _dialogWindow.WidthOfControl;

            base.LoadClientPropsTransactionList(list);

            //fixed width/height after loadstate transactions
            this._dialogWindow.fixWidthHeight = true;

            Unit h = _dialogWindow.Height;
            if (h.IsEmpty)
            {
                // An empty Height falls back to the measured control height. The result goes both
                // to the property and to the inline style, written with the invariant culture.
                h = this._dialogWindow.HeightOfControl;
            }
            this._dialogWindow.Height = h;
            this._dialogWindow.Attributes.CssStyle["height"] = h.ToString(CultureInfo.InvariantCulture);

            Unit w = _dialogWindow.Width;
            if (w.IsEmpty)
            {
                w = this._dialogWindow.WidthOfControl;
            }
            this._dialogWindow.Width = w;
            this._dialogWindow.Attributes.CssStyle["width"] = w.ToString(CultureInfo.InvariantCulture);

            Unit newTop =_dialogWindow.Top;
            Unit newLeft = this._dialogWindow.Left;

            // Resize is queued on any size change, whatever the auto-postback flags say. For
            // example, a width of 300px changed to 400px at a height of 200px queues Resize(300px,
            // 200px, 400px, 200px).
            if (!w.Equals(oldConWidth) || !h.Equals(oldConHeight))
            {
                this.EventList.Add(new Pair("Resize", new DialogWindowResizedEventArgs(oldConWidth, oldConHeight, w, h)));
            }
            
            #region Moved
            //if move event has not been raised due to loadstate transactions of width/height changes
            if (_movedEvtRaised == false)
            {
                // Move is queued only if top or left actually changed and no Move has been queued
                // yet in this request.
                if (!newTop.Equals(oldTop) || !newLeft.Equals(oldLeft))
                {
                    //Move event needs to be raised regardless of autoPostback
                    _movedEvtRaised = true;
					this.EventList.Add(new Pair("Move", new DialogWindowMovedEventArgs(oldLeft, oldTop, newLeft, newTop)));
                    
                    
                }
            }
            #endregion
        }

		protected override void SaveClientProperties()
        {
            // The client UI Enabled flag mirrors the control's Enabled property in both
            // directions, so a re-enabled control sends True rather than leaving the flag unset.
            if (!_dialogWindow.Enabled)	// if control is disabled set the UI enabled flag to false
                SetValue(ClientUIFlags.Enabled, DefaultableBoolean.False);
            else
                SetValue(ClientUIFlags.Enabled, DefaultableBoolean.True);

            DialogWindowHeader h = this._dialogWindow.Header;
            // A hidden header sends no button script, and "buts" is written only when the script
            // is non-empty.
            string script = h.Visible ? h.GetButtonScript() : string.Empty;
            if (script.Length > 0)
                this.WriteClientOnlyProperty("buts", script);

            Resizer r = this._dialogWindow.Resizer;
            // Resizer settings go out only when both the resizer and the control are enabled. The
            // value is a "key|value" list joined by '|', with keys 0 css class, 1 image, 3 min
            // width, 4 min height, 5 max width, 6 max height and 12 tooltip. A '|' inside a value
            // becomes "&pipe;" so it cannot split the list.
            if (r.Enabled && _dialogWindow.Enabled == true)
            {
                StringBuilder resizer = new StringBuilder();

                string cssClass = StyleBot.GetCssClassAttribute(r.CssClass, 8);
                if (cssClass.Length > 0)
                {
                    if (resizer.Length > 0)
                        resizer.Append('|');
                    resizer.Append("0|").Append(cssClass.Replace("|", "&pipe;"));
                }

                string image = r.ImageUrl;
                // With no image set and app styling active, the default handle image name is used.
                if (image.Length == 0 && this.IsAppStyling)
                {
                    image = "igdw_ResizingHandle.gif";
                }

                // Only names longer than one character are resolved and sent.
                if (image.Length > 1)
                {
                    image = this.ResolveUrlOfImage(image);
                    if (resizer.Length > 0)
                        resizer.Append('|');
                    resizer.Append("1|").Append(image.Replace("|","&pipe;"));
                }

				if (r.MinWidth > 0)
				{
					if (resizer.Length > 0)
						resizer.Append('|');
					// For example, MinWidth 100 and MaxWidth 500, with nothing else set, produce
					// "3|100|5|500".
					resizer.Append("3|").Append(r.MinWidth.ToString(CultureInfo.InvariantCulture));
				}

				if (r.MinHeight > 0)
				{
					if (resizer.Length > 0)
						resizer.Append('|');
					resizer.Append("4|").Append(r.MinHeight.ToString(CultureInfo.InvariantCulture));
				}

				// enable resizing according to MaxHeight and MaxWidth properties
				if ( r.MaxWidth > 0 )
				{
					if ( resizer.Length > 0 )
						resizer.Append( '|' );
					resizer.Append( "5|" ).Append( r.MaxWidth.ToString( CultureInfo.InvariantCulture ) );				
				}

				if ( r.MaxHeight > 0 )
				{
					if ( resizer.Length > 0 )
						resizer.Append( '|' );
					resizer.Append( "6|" ).Append( r.MaxHeight.ToString( CultureInfo.InvariantCulture ) );
				}

                string toolTip = r.GetToolTip();
                if (toolTip.Length > 0)
                {
                    if (resizer.Length > 0)
                        resizer.Append('|');
                    resizer.Append("12|").Append(toolTip.Replace("|", "&pipe;"));
                }

                // When no setting applies, "3|0" is sent, so "rp" is never an empty string.
                if (resizer.Length == 0)
					resizer.Append("3|0");

                WriteClientOnlyProperty("rp", resizer.ToString());
            }

            if (this._dialogWindow.ModalTabIndices == false)
            {
                WriteClientOnlyProperty("mh", "1");
            }

            if (this._dialogWindow.UseBodyAsParent)
            {
                // Walks up the parent chain. Reaching an UpdatePanel stops the loop with p
                // non-null, so "ub" is written only when no ancestor is an UpdatePanel.
                Control p = this._dialogWindow;
                while ((p = p.Parent) != null)
                {
                    if (p is UpdatePanel)
                        break;
                }
                if (p == null)
                {
                    WriteClientOnlyProperty("ub", "1");
                }
            }

            // Written on every render, even when the resolved class attribute is empty.
            this.WriteClientOnlyProperty("mbc", StyleBot.GetCssClassAttribute(_dialogWindow.ModalBackgroundCssClass, 7));

            // Runs after the client-only properties above are written.
            base.SaveClientProperties();
		}

		protected override int PropCount
		{
			get
			{
				return 12;
			}
		}

        // Handles when the client raised a postback event on the 
        // server and we had additional state that needed to be restored.
        //
        protected override void LoadAdditionalClientState(object state)
        {
            string clientState = state as string;

            if (clientState == null)
                return;

            // Items used: [0] new window state, [1] previous state, [2] left, [3] top, [6] event
            // id. Strings with fewer than seven items are ignored.
            string[] items = clientState.Split(',');

            // we need at least 7 items so we'll return unless we 
            // have that many
            if (items.Length < 7)
                return;

            string eventID = items[6];

            // load state in the host
            DialogWindowState s = this._dialogWindow.WindowState = (DialogWindowState)int.Parse(items[0]);

            if (items.Length > 6)
            {
                if (eventID.Equals("1"))
                {
                    // Event id "1" queues a State event from the previous state in items[1] to the
                    // new state.
                    this.EventList.Add(new Pair("State", new DialogWindowStateChangedEventArgs((DialogWindowState)int.Parse(items[1]), s)));
                }
                else if (!_movedEvtRaised && eventID.Equals("2"))
                {
                    _movedEvtRaised = true;
                    // Event id "2" reads the old position before assigning the posted left and
                    // top, so the Move arguments carry both pairs.
                    Unit oldTop = this._dialogWindow.Top;
                    Unit oldLeft = this._dialogWindow.Left;
                    Unit newTop = this._dialogWindow.Top = Unit.Parse(items[3]);
                    Unit newLeft = this._dialogWindow.Left = Unit.Parse(items[2]);
                    this.EventList.Add(new Pair("Move", new DialogWindowMovedEventArgs(oldLeft, oldTop, newLeft, newTop)));
                }
            }
        }
		#endregion	//	Overridden Properties/Methods
	}
}
