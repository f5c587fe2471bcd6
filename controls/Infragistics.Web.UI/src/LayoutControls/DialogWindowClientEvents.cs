/*
 * Holds the names of the client-side handler functions for the dialog window's events, each stored
 * under a fixed integer index through the base class's GetProperty and SetProperty. The
 * constructor registers the thirteen local event names, listed in the same order as the indexes 3
 * through 15, so the name list and the IDs must change together. PostBackAction tells the base
 * which events post back. It reads the Moved, Resized and WindowStateChange settings from the
 * owner's auto-postback flags, fetched once and cached, and answers Off for every other event.
 */
using System;
using System.ComponentModel;

using Ig = Infragistics.Shared;

using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Run-time object that contains names of client side event handlers specified within the markup for a DialogWindow Web server control. 
    /// </summary>
    public class DialogWindowClientEvents : ClientEventsBase
    {
        /// <summary>
        /// The header mouse events use indexes 3 to 6. PostBackAction has no case for them, so
        /// their postback action is always Off.
        /// </summary>
        private const int HeaderMouseDownID = 3;
        private const int HeaderMouseUpID = 4;
        private const int HeaderMouseOverID = 5;
        private const int HeaderMouseOutID = 6;

        /// <summary>
        /// Moving (7) has no postback flag; only MovedID (8) is matched in PostBackAction.
        /// </summary>
        private const int MovingID = 7;
        private const int MovedID = 8;

        /// <summary>
        /// Indexes 9 and 10 are the resizer hover events, whose postback action is always Off.
        /// </summary>
        private const int ResizerMouseOverID = 9;
        private const int ResizerMouseOutID = 10;
        /// <summary>
        /// Of the resize pair, only ResizedID (12) maps to a flag; Resizing (11) answers Off.
        /// </summary>
        private const int ResizingID = 11;
        private const int ResizedID = 12;

        /// <summary>
        /// WindowStateChanging (13) answers Off; WindowStateChanged (14) maps to the
        /// WindowStateChange flag.
        /// </summary>
        private const int WindowStateChangingID = 13;
        private const int WindowStateChangedID = 14;

        /// <summary>
        /// The highest local index, matching "Loaded", the last entry of _namesLocal.
        /// </summary>
        private const int LoadedID = 15;

        /// <summary>
        /// Equals the number of entries in _namesLocal, one per index from 3 to 15.
        /// </summary>
        private const int NumberOfPropertiesLocal = 13;

        /// <summary>
        /// One more than the highest index, 15: the 13 local entries plus the three indexes below 3
        /// that this class does not define. It is protected, so derived classes can read it.
        /// </summary>
        protected const int NumberOfProperties = 16;


        /// <summary>
        /// Null until the AutoPostBackFlags property first reads it from the owner.
        /// </summary>
        private DialogWindowAutoPostBackFlags _autoPostBack;

        /// <summary>
        /// Initializes a new instance of <see cref="DialogWindowClientEvents"/>.
        /// </summary>
        protected internal DialogWindowClientEvents(WebDialogWindow owner, bool trackViewState)
            : base(owner, trackViewState) 
        {
            // Registers the 13 local names with the base. Their order must follow the IDs so that
            // each name lines up with its index.
            AddNames( _namesLocal );
        }

        #region Public Properties

        #region Local Post Back Events

        /// <summary>
        /// Occurs when HeaderMouseDown event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseDown")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string HeaderMouseDown
        {
            get
            {
                // Returns the handler name kept at index 3; the declared default is an empty
                // string.
                return this.GetProperty(HeaderMouseDownID);
            }
            set
            {
                // Stores the name under index 3, the first of the header events.
                this.SetProperty(HeaderMouseDownID, value);
            }
        }

        /// <summary>
        /// Occurs when HeaderMouseUp event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseUp")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string HeaderMouseUp
        {
            get
            {
                // Reads index 4; like the other header events, this one never posts back.
                return this.GetProperty(HeaderMouseUpID);
            }
            set
            {
                // Stores the name under index 4.
                this.SetProperty(HeaderMouseUpID, value);
            }
        }

        /// <summary>
        /// Occurs when HeaderMouseOver event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseOver")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string HeaderMouseOver
        {
            get
            {
                // Reads index 5, the header mouse-over handler.
                return this.GetProperty(HeaderMouseOverID);
            }
            set
            {
                // Stores the name under index 5.
                this.SetProperty(HeaderMouseOverID, value);
            }
        }

        /// <summary>
        /// Occurs when HeaderMouseOut event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseOut")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string HeaderMouseOut
        {
            get
            {
                // Reads index 6, the last of the header events.
                return this.GetProperty(HeaderMouseOutID);
            }
            set
            {
                // Stores the name under index 6.
                this.SetProperty(HeaderMouseOutID, value);
            }
        }

        /// <summary>
        /// Occurs when Moving event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_Moving")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.MoveEventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Moving
        {
            get
            {
                // Reads index 7. The handler's arguments are declared as MoveEventArgs, the same
                // type as for Moved.
                return this.GetProperty(MovingID);
            }
            set
            {
                // Stores the name under index 7, which never posts back.
                this.SetProperty(MovingID, value);
            }
        }

        /// <summary>
        /// Occurs when Moved event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_Moved")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.MoveEventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Moved
        {
            get
            {
                // Reads index 8, the only move event whose postback follows a flag,
                // AutoPostBackFlags.Moved.
                return this.GetProperty(MovedID);
            }
            set
            {
                // Stores the name under index 8.
                this.SetProperty(MovedID, value);
            }
        }

        /// <summary>
        /// Occurs when ResizerMouseOver event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_ResizerMouseOver")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string ResizerMouseOver
        {
            get
            {
                // Reads index 9; the resizer hover handlers take the plain EventArgs type.
                return this.GetProperty(ResizerMouseOverID);
            }
            set
            {
                // Stores the name under index 9.
                this.SetProperty(ResizerMouseOverID, value);
            }
        }

        /// <summary>
        /// Occurs when ResizerMouseOut event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_ResizerMouseOut")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string ResizerMouseOut
        {
            get
            {
                // Reads index 10.
                return this.GetProperty(ResizerMouseOutID);
            }
            set
            {
                // Stores the name under index 10.
                this.SetProperty(ResizerMouseOutID, value);
            }
        }

        /// <summary>
        /// Occurs when Resizing event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_Resizing")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.ResizeEventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Resizing
        {
            get
            {
                // Reads index 11. Its arguments are declared as ResizeEventArgs, and it never
                // posts back.
                return this.GetProperty(ResizingID);
            }
            set
            {
                // Stores the name under index 11.
                this.SetProperty(ResizingID, value);
            }
        }

        /// <summary>
        /// Occurs when Resized event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_Resized")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.ResizeEventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Resized
        {
            get
            {
                // Reads index 12, whose postback follows AutoPostBackFlags.Resized.
                return this.GetProperty(ResizedID);
            }
            set
            {
                // Stores the name under index 12.
                this.SetProperty(ResizedID, value);
            }
        }

        /// <summary>
        /// Occurs when WindowStateChanging event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_WindowStateChanging")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.WindowStateCancelEventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string WindowStateChanging
        {
            get
            {
                // Reads index 13. Its arguments are declared as WindowStateCancelEventArgs, and
                // its postback action is always Off.
                return this.GetProperty(WindowStateChangingID);
            }
            set
            {
                // Stores the name under index 13.
                this.SetProperty(WindowStateChangingID, value);
            }
        }

        /// <summary>
        /// Occurs when WindowStateChanged event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_WindowStateChanged")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.PostBackEventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string WindowStateChanged
        {
            get
            {
                // Reads index 14. Its arguments are declared as PostBackEventArgs, and its
                // postback follows AutoPostBackFlags.WindowStateChange.
                return this.GetProperty(WindowStateChangedID);
            }
            set
            {
                // Stores the name under index 14.
                this.SetProperty(WindowStateChangedID, value);
            }
        }

        /// <summary>
        /// Occurs when Loaded event For the DialogWindow is raised client-side.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowClientEvents_P_Loaded")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDialogWindow", "eventArgs", "Infragistics.Web.UI.EventArgs")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Loaded
        {
            get
            {
                // Reads index 15, the last local handler.
                return this.GetProperty(LoadedID);
            }
            set
            {
                // Stores the name under index 15.
                this.SetProperty(LoadedID, value);
            }
        }

        #endregion

        #endregion

        #region Overridden Properties/Methods

        private DialogWindowAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                // The constructor receives the owner as a WebDialogWindow, so the cast matches.
                // The owner's flags object is fetched on first use and that same reference is
                // returned afterward.
                if (_autoPostBack == null)
                {
                    _autoPostBack = ((WebDialogWindow)this.Owner).AutoPostBackFlags;
                }

                return _autoPostBack;
            }
        }

        protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
        {
            // Maps an event index to its postback setting. For example, index 8 (Moved) returns
            // AutoPostBackFlags.Moved, while index 7 (Moving) falls to the default and returns
            // Off.
            switch (indexOfClientEventName)
            {
                case MovedID:
                    return this.AutoPostBackFlags.Moved;
                case ResizedID:
                    return this.AutoPostBackFlags.Resized;
                case WindowStateChangedID:
                    return this.AutoPostBackFlags.WindowStateChange;

                // Covers the header and resizer hover events, Moving, Resizing,
                // WindowStateChanging, Loaded and any index not defined here.
                default:
                    return AutoPostBackFlag.Off;
            }
        }

        /// <summary>
        /// Static and shared by every instance. Its positions run in step with the IDs 3 through
        /// 15, so a new event needs both a new ID and a new entry at the matching position.
        /// </summary>
        private static string[] _namesLocal = new string[]
		{
            "HeaderMouseDown",
            "HeaderMouseUp",
            "HeaderMouseOver",
            "HeaderMouseOut",
            "Moving",
            "Moved",
            "ResizerMouseOver",
            "ResizerMouseOut",
            "Resizing",
            "Resized",
            "WindowStateChanging",
            "WindowStateChanged",
            "Loaded"
		};

        #endregion	//	Overridden Properties/Methods
    }
}
