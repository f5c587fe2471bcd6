using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Provides functionality for registering client-side functions for a WebSplitter control.
    /// </summary>
    public class SplitterClientEvents : ClientEventsBase
    {
        /// <summary>
        /// The event IDs start at 3 and run without gaps to 16. Together with NumberOfProperties =
        /// 17, this means the base class takes slots 0 to 2 and this class adds the 14 slots that
        /// follow.
        /// </summary>
        private const int SplitterBarMouseDownID = 3;
        private const int SplitterBarMouseUpID = 4;
        private const int SplitterBarMouseOverID = 5;
        private const int SplitterBarMouseOutID = 6;
        private const int SplitterBarMovingID = 7;
        private const int SplitterBarPositionChangingID = 8;
        private const int SplitterBarPositionChangedID = 9;
        private const int CollapseButtonMouseOverID = 10;
        private const int CollapseButtonMouseOutID = 11;
        private const int CollapsingID = 12;
        private const int CollapsedID = 13;
        private const int ExpandingID = 14;
        private const int ExpandedID = 15;
        private const int LoadedID = 16;
        private SplitterAutoPostBackFlags _autoPostBack;

        /// <summary>
        /// This must equal the length of _namesLocal. NumberOfProperties must equal the base count
        /// plus this value, so adding an event means changing both constants.
        /// </summary>
        private const int NumberOfPropertiesLocal = 14;  // Update when add new property
        /// <summary>
        /// 17 is 3 slots owned by the base class plus the 14 local events. If this number is too
        /// small, the higher IDs fall outside the allocated property range.
        /// </summary>
        protected new const int NumberOfProperties = 17;
        /// <summary>
        /// Each name's position must match its ID constant minus 3. For example,
        /// "SplitterBarMouseDown" at position 0 pairs with ID 3 and "Loaded" at position 13 pairs
        /// with ID 16. Reordering the names attaches handlers to the wrong client events.
        /// </summary>
        private static string[] _namesLocal = new string[]  // Update when add new property
        {
            "SplitterBarMouseDown",
            "SplitterBarMouseUp",
            "SplitterBarMouseOver",
            "SplitterBarMouseOut",
            "SplitterBarMoving",
            "SplitterBarPositionChanging",
            "SplitterBarPositionChanged",
            "CollapseButtonMouseOver",
            "CollapseButtonMouseOut",
            "Collapsing",
            "Collapsed",
            "Expanding",
            "Expanded",
            "Loaded"
        };

        protected internal SplitterClientEvents(WebSplitter owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // The local names are registered once per instance in the constructor, so they are in
            // place before any property is read or written.
            this.AddNames(SplitterClientEvents._namesLocal);
        }

        #region Public properties

        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the user presses the left mouse button on the splitter bar.
        /// </summary>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the function.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>LayoutControlEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>SplitterBarMouseDown</b> 
        /// property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the SplitterBarMouseDown event
        /// webSplitter.ClientEvents.SplitterBarMouseDown = "SplitterBarMouseDown_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseDown")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [SwitchToDesignView(true)]
        public string SplitterBarMouseDown
        {
            get
            {
                // Every handler property reads and writes its own ID slot in the base store. A
                // property that uses another event's ID would silently share that event's handler
                // name.
                return this.GetProperty(SplitterBarMouseDownID);
            }
            set
            {
                this.SetProperty(SplitterBarMouseDownID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the user releases the left mouse button over the splitter bar.
        /// </summary>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the function.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>LayoutControlEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>SplitterBarMouseUp</b> 
        /// property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the SplitterBarMouseUp event
        /// webSplitter.ClientEvents.SplitterBarMouseUp = "SplitterBarMouseUp_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseUp")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [SwitchToDesignView(true)]
        public string SplitterBarMouseUp
        {
            get
            {
                return this.GetProperty(SplitterBarMouseUpID);
            }
            set
            {
                this.SetProperty(SplitterBarMouseUpID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the mouse cursor hovers over the splitter bar.
        /// </summary>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the function.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>LayoutControlEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>SplitterBarMouseOver</b> 
        /// property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the SplitterBarMouseOver event
        /// webSplitter.ClientEvents.SplitterBarMouseOver = "SplitterBarMouseOver_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseOver")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [SwitchToDesignView(true)]
        public string SplitterBarMouseOver
        {
            get
            {
                return this.GetProperty(SplitterBarMouseOverID);
            }
            set
            {
                this.SetProperty(SplitterBarMouseOverID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the mouse cursor leaves the splitter bar.
        /// </summary>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the function.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>LayoutControlEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>SplitterBarMouseOut</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the SplitterBarMouseOut event
        /// webSplitter.ClientEvents.SplitterBarMouseOut = "SplitterBarMouseOut_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMouseOut")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [SwitchToDesignView(true)]
        public string SplitterBarMouseOut
        {
            get
            {
                return this.GetProperty(SplitterBarMouseOutID);
            }
            set
            {
                this.SetProperty(SplitterBarMouseOutID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the splitter bar of the <b>WebSplitter</b> is being moved.
        /// </summary>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the function.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>SplitterBarPositionCancelEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>SplitterBarMoving</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the SplitterBarMoving event
        /// webSplitter.ClientEvents.SplitterBarMoving = "SplitterBarMoving_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarMoving")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterBarPositionCancelEventArgs")]
        [SwitchToDesignView(true)]
        public string SplitterBarMoving
        {
            // SplitterBarMoving is declared with a cancelable argument type, unlike the plain
            // mouse events declared above it.
            get
            {
                return this.GetProperty(SplitterBarMovingID);
            }
            set
            {
                this.SetProperty(SplitterBarMovingID, value);
            }
        }

        
        /// <summary>
        /// Specifies the name of a JavaScript function which is called before the position of the splitter bar is changed.
        /// </summary>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the function.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>SplitterBarPositionCancelEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>SplitterBarPositionChanging</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the SplitterBarPositionChanging event
        /// webSplitter.ClientEvents.SplitterBarPositionChanging = "SplitterBarPositionChanging_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarPositionChanging")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterBarPositionCancelEventArgs")]
        [SwitchToDesignView(true)]
        public string SplitterBarPositionChanging
        {
            // SplitterBarPositionChanging is the cancelable counterpart of
            // SplitterBarPositionChanged, and only the Changed event can trigger a postback.
            get
            {
                return this.GetProperty(SplitterBarPositionChangingID);
            }
            set
            {
                this.SetProperty(SplitterBarPositionChangingID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the position of the splitter bar is changed.
        /// </summary>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the function.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>SplitterBarPositionEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>SplitterBarPositionChanged</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the SplitterBarPositionChanged event
        /// webSplitter.ClientEvents.SplitterBarPositionChanged = "SplitterBarPositionChanged_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_SplitterBarPositionChanged")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterBarPositionEventArgs")]
        [SwitchToDesignView(true)]
        public string SplitterBarPositionChanged
        {
            get
            {
                return this.GetProperty(SplitterBarPositionChangedID);
            }
            set
            {
                this.SetProperty(SplitterBarPositionChangedID, value);
            }
        }


        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the mouse cursor hovers over the button used to collapse and expand a panel.
        /// </summary>
        /// <value>The name of the client-side event handler.</value>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the event handler.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>LayoutControlEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>CollapseButtonMouseOver</b> 
        /// property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the CollapseButtonMouseOver event
        /// webSplitter.ClientEvents.CollapseButtonMouseOver = "CollapseButtonMouseOver_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_CollapseButtonMouseOver")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [SwitchToDesignView(true)]
        public string CollapseButtonMouseOver
        {
            get
            {
                return this.GetProperty(CollapseButtonMouseOverID);
            }
            set
            {
                this.SetProperty(CollapseButtonMouseOverID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called when the mouse cursor leaves the button used to collapse and expand a panel.
        /// </summary>
        /// <value>The name of the client-side event handler.</value>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the event handler.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>LayoutControlEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>CollapseButtonMouseOut</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the CollapseButtonMouseOut event
        /// webSplitter.ClientEvents.CollapseButtonMouseOut = "CollapseButtonMouseOut_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_CollapseButtonMouseOut")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [SwitchToDesignView(true)]
        public string CollapseButtonMouseOut
        {
            get
            {
                return this.GetProperty(CollapseButtonMouseOutID);
            }
            set
            {
                this.SetProperty(CollapseButtonMouseOutID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called before the panel is collapsed.
        /// </summary>
        /// <value>The name of the client-side event handler.</value>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the event handler.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>SplitterCollapsedStateCancelEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>Collapsing</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the Collapsing event
        /// webSplitter.ClientEvents.Collapsing = "Collapsing_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_Collapsing")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateCancelEventArgs")]
        [SwitchToDesignView(true)]
        public string Collapsing
        {
            // Collapsing has a cancelable argument type. PostBackAction always returns Off for it,
            // so a handler runs only on the client.
            get
            {
                return this.GetProperty(CollapsingID);
            }
            set
            {
                this.SetProperty(CollapsingID, value);
            }
        }
        
        /// <summary>
        /// Specifies the name of a JavaScript function which is called after the panel is collapsed.
        /// </summary>
        /// <value>The name of the client-side event handler.</value>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the event handler.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>SplitterCollapsedStateEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>Collapsed</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the Collapsed event
        /// webSplitter.ClientEvents.Collapsed = "Collapsed_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_Collapsed")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateEventArgs")]
        [SwitchToDesignView(true)]
        public string Collapsed
        {
            get
            {
                return this.GetProperty(CollapsedID);
            }
            set
            {
                this.SetProperty(CollapsedID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called before the panel is expanded.
        /// </summary>
        /// <value>The name of the client-side event handler.</value>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the event handler.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>SplitterCollapsedStateCancelEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>Expanding</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the Expanding event
        /// webSplitter.ClientEvents.Expanding = "Expanding_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_Expanding")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateCancelEventArgs")]
        [SwitchToDesignView(true)]
        public string Expanding
        {
            // Expanding mirrors Collapsing. It is cancelable and always client-only.
            get
            {
                return this.GetProperty(ExpandingID);
            }
            set
            {
                this.SetProperty(ExpandingID, value);
            }
        }
        
        /// <summary>
        /// Specifies the name of a JavaScript function which is called after the panel is expanded.
        /// </summary>
        /// <value>The name of the client-side event handler.</value>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the event handler.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>SplitterCollapsedStateEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>Expanded</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the Expanded event
        /// webSplitter.ClientEvents.Expanded = "Expanded_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_Expanded")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.SplitterCollapsedStateEventArgs")]
        [SwitchToDesignView(true)]
        public string Expanded
        {
            get
            {
                return this.GetProperty(ExpandedID);
            }
            set
            {
                this.SetProperty(ExpandedID, value);
            }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function which is called after a web page is loaded.
        /// </summary>
        /// <value>The name of the client-side event handler.</value>
        /// <remarks>
        /// Before calling the specified JavaScript function, an object is created and passed as a parameter to the event handler.
        /// The object contains the following properties:
        /// <ul>
        /// <li><b>sender</b> - a reference to the <b>WebSplitter</b> whose event handler is called.</li>
        /// <li><b>eventArgs</b> - an <b>LayoutControlEventArgs</b> object.</li>
        /// </ul>
        /// All JavaScript-related terms like function name and code are case-sensitive.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates how to set the <b>Loaded</b> property of <b>WebSplitter</b>'s <b>ClientEvents</b>.
        /// <code lang="C#">
        /// // Set the Loaded event
        /// webSplitter.ClientEvents.Loaded = "Loaded_Handler";
        /// </code>
        /// </example>
        [LocalizedDescription("LD_SplitterClientEvents_P_Loaded")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSplitter", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [SwitchToDesignView(true)]
        public string Loaded
        {
            get
            {
                return this.GetProperty(LoadedID);
            }
            set
            {
                this.SetProperty(LoadedID, value);
            }
        }

        #endregion // Public properties

        /// <summary>
        /// The owner's flags object is fetched lazily on first use and then cached. Every later
        /// call therefore sees that same object, even if the owner is given a new flags object.
        /// </summary>
        private SplitterAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                // The null check means SplitterAutoPostBackFlags is a reference type. A null
                // result from the owner is not cached and is fetched again on the next read.
                if (this._autoPostBack == null)
                {
                    // The cast assumes the owner is a WebSplitter, which the constructor's
                    // parameter type guarantees.
                    this._autoPostBack = ((WebSplitter)this.Owner).AutoPostBackFlags;
                }
                return this._autoPostBack;
            }
        }

        /// <summary>
        /// Gets the AutoPostBack setting based on the event
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // The cases match on the ID constants, so the index passed in must use the same
            // numbering as the ID constants.
            switch (indexOfClientEventName)
            {
                // Only the three completed-state events (Collapsed, Expanded and
                // SplitterBarPositionChanged) can post back. Each one takes its setting from the
                // owner's flags.
                case CollapsedID:
                    return this.AutoPostBackFlags.Collapsed;
                case ExpandedID:
                    return this.AutoPostBackFlags.Expanded;
                case SplitterBarPositionChangedID:
                    return this.AutoPostBackFlags.SplitterBarPositionChanged;
                // Mouse events, the cancelable "-ing" events, Loaded and any unknown index never
                // post back.
                default:
                    return AutoPostBackFlag.Off;
            }
        }
    }
}
