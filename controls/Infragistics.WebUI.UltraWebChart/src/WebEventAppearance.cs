using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.WebUI.Design;
 namespace Infragistics.WebUI.UltraWebChart
{
	/// <summary>
	/// Encapsulates all of the settings related to the chart events.
	/// </summary>
	public	class WebEventAppearance : ChartAppearance
	{
        #region Events

        /// <summary>
        /// Designer editor named by assembly-qualified string so this type loads without a
        /// compile-time reference to the design assembly; it must match the deployed design
        /// assembly exactly.
        /// </summary>
        private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

        /// <summary>
        /// All listener fields start as "" and the setters turn null into "", so the Length checks
        /// below never see null.
        /// </summary>
        private string OverListener = "";
        private string OutListener = "";
        private string ClickListener = "";
        private string DrilledDownListener = "";
        private string CrosshairMoveListener = "";
        private string HideCrosshairListener = "";
        private string ShowCrosshairListener = "";
        private string HideTooltipListener = "";
        private string ShowTooltipListener = "";
        private string ChartScrollListener = "";

        #endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
        public WebEventAppearance()
            : base()
        { }
        /// <summary>
        /// OnMouseOver event listener property.
        /// Server code will fire event when user moves mouse over the pie slice.
        /// <br>Row, column, and value of the slice will be passed to the client code.</br>
        /// </summary>
        [ClientSideEventArguments("this_ref, row, column, value, row_label, column_label, evt_type, layer_id")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("SR_147")]
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        public string ClientOnMouseOver
        {
            get
            {
                return this.OverListener;
            }
            set
            {

                // Null is stored as "" so ShouldSerialize and ToString can read Length without a
                // null check.
                if (value == null) value = "";
                this.OverListener = value;
            }
        }

        /// <summary>
        /// Should OnMouseOver be serialized to the design file during design time: CONFIDENTIAL.
        /// </summary>
        protected bool ShouldSerializeClientOnMouseOver()
        {
            // Any non-empty handler text is persisted; an empty one means no client handler.
            return (this.OverListener.Length > 0);
        }

        /// <summary>
        /// Resets OnMouseOver when invoked by the designer (=> "").
        /// </summary>
        public void ResetClientOnMouseOver()
        {
            // Writes the field directly, bypassing the setter, which is fine because "" needs no
            // normalization.
            this.OverListener = "";
        }

        /// <summary>
        /// OnMouseOut event listener property.
        /// Server code will fire event when user moves mouse out of the pie slice.
        /// <br>Row, column, and value of the slice will be passed to the client code.</br>
        /// </summary>
        [ClientSideEventArguments("this_ref, row, column, value, row_label, column_label, evt_type, layer_id")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("SR_147")]
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        public string ClientOnMouseOut
        {
            get
            {
                return this.OutListener;
            }
            set
            {

                // Same null-to-empty rule as ClientOnMouseOver.
                if (value == null) value = "";
                this.OutListener = value;
            }
        }

        /// <summary>
        /// Should OnMouseOut be serialized to the design file during design time: CONFIDENTIAL.
        /// </summary>
        protected bool ShouldSerializeClientOnMouseOut()
        {
            return (this.OutListener.Length > 0);
        }

        /// <summary>
        /// Resets OnMouseOut when invoked by the designer (=> "").
        /// </summary>
        public void ResetClientOnMouseOut()
        {
            this.OutListener = "";
        }

        /// <summary>
        /// OnMouseClick event listener property.
        /// Server code will fire event when user clicks the pie slice.
        /// <br>Row, column, and value of the slice will be passed to the client code.</br>
        /// </summary>
        [ClientSideEventArguments("this_ref, row, column, value, row_label, column_label, evt_type, layer_id")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("SR_147")]
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        public string ClientOnMouseClick
        {
            get
            {
                return this.ClickListener;
            }
            set
            {

                // Same null-to-empty rule as ClientOnMouseOver.
                if (value == null) value = "";
                this.ClickListener = value;
            }
        }

        /// <summary>
        /// Should OnMouseClick be serialized to the design file during design time: CONFIDENTIAL.
        /// </summary>
        protected bool ShouldSerializeClientOnMouseClick()
        {
            return (this.ClickListener.Length > 0);
        }

        /// <summary>
        /// Resets OnMouseClick when invoked by the designer (=> "").
        /// </summary>
        public void ResetClientOnMouseClick()
        {
            this.ClickListener = "";
        }

        /// <summary>
        /// OnPieChartDrilledDown event listener property.
        /// Server code will fire the event when the user clicks the Pie Chart to display the drilldown on the client side.
        /// <br>Row, column, and value of the slice will be passed to the client code.</br> 
        /// </summary>
        [ClientSideEventArguments("this_ref, row, column, value, row_label, column_label, evt_type, layer_id")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("SR_147")]
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ClientOnDrilledDown
        {
            get
            {
                return this.DrilledDownListener;
            }
            set
            {

                // Same null-to-empty rule; this property is hidden from the property grid and
                // editor lists but still persisted when set.
                if (value == null) value = "";
                this.DrilledDownListener = value;
            }
        }

        /// <summary>
        /// Should OnDrilledDown be serialized to the design file during design time: CONFIDENTIAL.
        /// </summary>
        protected bool ShouldSerializeClientOnDrilledDown()
        {
            return (this.DrilledDownListener.Length > 0);
        }

        /// <summary>
        /// Resets OnDrilledDown when invoked by the designer (=> "").
        /// </summary>
        public void ResetClientOnDrilledDown()
        {
            this.DrilledDownListener = "";
        }

        /// <summary>
        /// Returns a description of this instance.
        /// </summary>
        public override string ToString()
        {
            string desc = "";

			// Only mouse over, out and click handlers appear in the description; the other events
			// do not.
			desc += OverListener.Length > 0 ? "OVER("+OverListener+") " : "";
            desc += OutListener.Length > 0 ? "OUT(" + OutListener + ") " : "";
            desc += ClickListener.Length > 0 ? "CLICK(" + ClickListener + ") " : "";

			// With no mouse handler set, a localized placeholder text is shown instead of an empty
			// string.
			if (desc.Length < 1)
            {
				desc += SR.GetString("Web_SR_3");
            }

            return desc;
        }

         /// <summary>
         /// Supports serialization of this instance.
         /// </summary>
        public bool ShouldSerialize()
        {
            // The object is persisted when any handler is set.
            return  this.ShouldSerializeClientOnMouseClick() ||
                    this.ShouldSerializeClientOnMouseOut() ||
                    this.ShouldSerializeClientOnMouseOver() ||
                    this.ShouldSerializeClientOnChartScroll() ||
                    this.ShouldSerializeClientOnCrosshairMove() ||
                    this.ShouldSerializeClientOnDrilledDown() ||
                    this.ShouldSerializeClientOnHideTooltip() ||
                    this.ShouldSerializeClientOnShowCrosshair() ||
                    this.ShouldSerializeClientOnHideCrosshair() ||
                    this.ShouldSerializeClientOnShowTooltip();
        }

         /// <summary>
         /// ClientOnShowTooltip event listener property. 
         /// Server code will fire the event when tooltip pops up on the client side.
         /// <br>Tooltip text and reference to the tooltip html container will be passed to the client code.</br> 
         /// </summary>
         [ClientSideEventArguments("text, tooltip_ref")]
         [DefaultValue("")]
         [NotifyParentProperty(true)]
         [LocalizedDescription("SR_147")]
         [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
         public string ClientOnShowTooltip
         {
             get
             {
                 return this.ShowTooltipListener;
             }
             set
             {

                 // Same null-to-empty rule as ClientOnMouseOver.
                 if (value == null) value = "";
                 this.ShowTooltipListener = value;
             }
         }

         /// <summary>
         /// Should OnShowTooltip be serialized to the design file during design time: CONFIDENTIAL.
         /// </summary>
         protected bool ShouldSerializeClientOnShowTooltip()
         {
             return (this.ShowTooltipListener.Length > 0);
         }

         /// <summary>
         /// Resets OnShowTooltip when invoked by the designer (=> "").
         /// </summary>
         public void ResetClientOnShowTooltip()
         {
             this.ShowTooltipListener = "";
         }

         /// <summary>
         /// ClientOnHideTooltip event listener property.
         /// Server code will fire the event when tooltip is hidden on the client side.
         /// <br>Reference to the tooltip html container will be passed to the client code.</br> 
         /// </summary>
         [ClientSideEventArguments("text, tooltip_ref")]
         [DefaultValue("")]
         [NotifyParentProperty(true)]
         [LocalizedDescription("SR_147")]
         [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
         public string ClientOnHideTooltip
         {
             get
             {
                 return this.HideTooltipListener;
             }
             set
             {

                 // Same null-to-empty rule as ClientOnMouseOver.
                 if (value == null) value = "";
                 this.HideTooltipListener = value;
             }
         }

         /// <summary>
         /// Should OnHideTooltip be serialized to the design file during design time: CONFIDENTIAL.
         /// </summary>
         protected bool ShouldSerializeClientOnHideTooltip()
         {
             return (this.HideTooltipListener.Length > 0);
         }

         /// <summary>
         /// Resets OnHideTooltip when invoked by the designer (=> "").
         /// </summary>
         public void ResetClientOnHideTooltip()
         {
             this.HideTooltipListener = "";
         }

         /// <summary>
         /// ClientOnShowCrosshair event listener property.
         /// Server code will fire the event when cursair crosses chart area on the client side.
         /// <br>Cursor x and y coordinates will be passed to the client code.</br> 
         /// </summary>
         [ClientSideEventArguments("x, y")]
         [DefaultValue("")]
         [NotifyParentProperty(true)]
         [LocalizedDescription("SR_147")]
         [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
         public string ClientOnShowCrosshair
         {
             get
             {
                 return this.ShowCrosshairListener;
             }
             set
             {

                 // Same null-to-empty rule as ClientOnMouseOver.
                 if (value == null) value = "";
                 this.ShowCrosshairListener = value;
             }
         }

         /// <summary>
         /// Should OnShowCrosshair be serialized to the design file during design time: CONFIDENTIAL.
         /// </summary>
         protected bool ShouldSerializeClientOnShowCrosshair()
         {
             return (this.ShowCrosshairListener.Length > 0);
         }

         /// <summary>
         /// Resets OnShowCrosshair when invoked by the designer (=> "").
         /// </summary>
         public void ResetClientOnShowCrosshair()
         {
             this.ShowCrosshairListener = "";
         }

         /// <summary>
         /// ClientOnHideCrosshair event listener property. 
         /// Server code will fire the event when cursair leaves chart area on the client side.
         /// <br>Cursor x and y coordinates will be passed to the client code.</br>
         /// </summary>
         [ClientSideEventArguments("x, y")]
         [DefaultValue("")]
         [NotifyParentProperty(true)]
         [LocalizedDescription("SR_147")]
         [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
         public string ClientOnHideCrosshair
         {
             get
             {
                 return this.HideCrosshairListener;
             }
             set
             {

                 // Same null-to-empty rule as ClientOnMouseOver.
                 if (value == null) value = "";
                 this.HideCrosshairListener = value;
             }
         }

         /// <summary>
         /// Should OnHideCrosshair be serialized to the design file during design time: CONFIDENTIAL.
         /// </summary>
         protected bool ShouldSerializeClientOnHideCrosshair()
         {
             return (this.HideCrosshairListener.Length > 0);
         }

         /// <summary>
         /// Resets OnHideCrosshair when invoked by the designer (=> "").
         /// </summary>
         public void ResetClientOnHideCrosshair()
         {
             this.HideCrosshairListener = "";
         }

         /// <summary>
         /// ClientOnCrosshairMove event listener property.
         /// Server code will fire the event when cursair moves inside chart area on the client side.
         /// <br>Cursor x and y coordinates will be passed to the client code.</br> 
         /// </summary>
         [ClientSideEventArguments("x, y")]
         [DefaultValue("")]
         [NotifyParentProperty(true)]
         [LocalizedDescription("SR_147")]
         [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
         public string ClientOnCrosshairMove
         {
             get
             {
                 return this.CrosshairMoveListener;
             }
             set
             {

                 // Same null-to-empty rule as ClientOnMouseOver.
                 if (value == null) value = "";
                 this.CrosshairMoveListener = value;
             }
         }

         /// <summary>
         /// Should OnCrosshairMove be serialized to the design file during design time: CONFIDENTIAL.
         /// </summary>
         protected bool ShouldSerializeClientOnCrosshairMove()
         {
             return (this.CrosshairMoveListener.Length > 0);
         }

         /// <summary>
         /// Resets OnCrosshairMove when invoked by the designer (=> "").
         /// </summary>
         public void ResetClientOnCrosshairMove()
         {
             this.CrosshairMoveListener = "";
         }

         /// <summary>
         /// ChartScroll event listener.
         ///  Server code will fire the event when the user scrolls the Bar, Pareto or Chart on the client side.
         ///  <br>The reference to the scrollbar will be passed to the client code.</br>
         /// </summary>
         [ClientSideEventArguments("oIGScrollBar")]
         [DefaultValue("")]
         [NotifyParentProperty(true)]
         [LocalizedDescription("SR_147")]
         [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
         public string ClientOnChartScroll
         {
             get
             {
                 return this.ChartScrollListener;
             }
             set
             {

                 // Same null-to-empty rule as ClientOnMouseOver.
                 if (value == null) value = "";
                 this.ChartScrollListener = value;
             }
         }

         /// <summary>
         /// Should OnChartScroll be serialized to the design file during design time: CONFIDENTIAL.
         /// </summary>
         protected bool ShouldSerializeClientOnChartScroll()
         {
             return (this.ChartScrollListener.Length > 0);
         }

         /// <summary>
         /// Resets OnChartScroll when invoked by the designer (=> "").
         /// </summary>
         public void ResetClientOnChartScroll()
         {
             this.ChartScrollListener = "";
         }

         /// <summary>
         /// Called by the designer to reset the object to its defaults.
         /// </summary>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public void Reset()
         {
             // Clears all ten handlers.
             this.ResetClientOnChartScroll();
             this.ResetClientOnCrosshairMove();
             this.ResetClientOnDrilledDown();
             this.ResetClientOnHideCrosshair();
             this.ResetClientOnHideTooltip();
             this.ResetClientOnMouseClick();
             this.ResetClientOnMouseOut();
             this.ResetClientOnMouseOver();
             this.ResetClientOnShowCrosshair();
             this.ResetClientOnShowTooltip();
         }
	}
}
