using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using Infragistics.Shared;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Represents a pane of a <b>WebSplitter</b> control.
    /// </summary>
    /// <remarks>
    /// <b>SplitterPane</b> represents a pane of the <b>WebSplitter</b> control.
    /// </remarks>
    public class SplitterPane : ContentPane
    {
        /// <summary>
        /// Pane property IDs continue from 5, above the base pane's range.
        /// PropertyIDCountSplitterPane must stay one above the highest ID.
        /// </summary>
        private const int Collapsed_ID = 5;
        private const int CollapsedDirection_ID = 6;
        private const int Locked_ID = 7;
        private const int MaxSize_ID = 8;
        private const int MinSize_ID = 9;
        private const int Size_ID = 10;
        /// <summary>
        /// This is 11 because the highest pane ID is 10. A new pane property needs the next ID, and
        /// this count must go up by one.
        /// </summary>
        private const int PropertyIDCountSplitterPane = 11;

        /// <summary>
        /// A margin value is sent to the client only when this is greater than zero.
        /// </summary>
        internal int MarginFlag;
        /// <summary>
        /// InitialSize starts empty, so SaveClientProperties writes no client size until something
        /// assigns a value here.
        /// </summary>
        internal string InitialSize = string.Empty;

        /// <summary>
        /// Determines whether the pane is hidden or displayed.
        /// Applies only to the client-side
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }


        /// <summary>
        /// CSS Class which should be applied to the underlying content pane element
        /// </summary>
        /// <value>The cascading style sheet (CSS) class rendered by the object on the client.</value>
        /// <remarks>
        /// <para class="body">
        /// The value specified for this property will be rendered as the value of the CSS class attribute
        /// of the underlying content pane element. If no specific CSS class is specified, the
        /// Split control will automatically assign a default CSS class to the underlying content
        /// pane element.
        /// </para>
        /// <para class="body">
        /// When maintaining a visual state across post backs or page refreshes, any CSS classes that
        /// have been applied to the underlying content pane element will also be automatically
        /// re-applied when the page is re-rendered.
        /// </para>
        /// </remarks>
        [LocalizedDescription("LD_SplitterPane_P_CssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string CssClass
        {
            get
            {
                return base.CssClass;
            }
            set
            {
                base.CssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the indication of whether the pane is expanded or collapsed.
        /// </summary>
        /// <value>Indication that the pane is collapsed (true) or expanded (false).</value>
        /// <remarks>
        /// <p class="body">
        /// Setting this property to <b>True</b> causes the <b>Splitter</b> control to
        /// cause the pane to be collapsed according to the direction specified in the 
        /// <b>CollapsedDirection</b> property. Setting this property back to <b>False</b> 
        /// expands the pane if it is collapsed.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_SplitterPane_P_Collapsed")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool Collapsed
        {
            get
            {
                return this.GetValue(Collapsed_ID, false);
            }
            set
            {
                this.SetValue(Collapsed_ID, value);
            }
        }

        /// <summary>
        /// Direction the pane will collapse.
        /// </summary>
        /// <value>The direction the pane will collapse.</value>
        /// <remarks>
        /// <p class="body">
        /// Setting this value to <b>Left</b>, <b>Right</b>, <b>Up</b> or <b>Down</b> allows a pane 
        /// to be collapsed along that direction.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_SplitterPane_P_CollapsedDirection")]
        [NotifyParentProperty(true)]
        [DefaultValue(CollapseDirection.None)]
        public CollapseDirection CollapsedDirection
        {
            get
            {
                // An unset value returns the CollapseDirection whose underlying value is 0.
                return (CollapseDirection)this.GetValue(CollapsedDirection_ID, 0);
            }
            set
            {
                this.SetValue(CollapsedDirection_ID, value);
            }
        }

        /// <summary>
        /// Gets or sets the indication of whether the pane can be expanded or collapsed.
        /// </summary>
        /// <value>Indication that the pane is collapsed (true) or expanded (false) and the <b>Collapsed</b> property value cannot be changed in the Web browser.</value>
        /// <remarks>
        /// <p class="body">
        /// Setting this property to <b>True</b> prevents the end-user from collapsing
        /// or expanding the pane in the web browser.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_SplitterPane_P_Locked")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool Locked
        {
            get
            {
                return this.GetValue(Locked_ID, false);
            }
            set
            {
                this.SetValue(Locked_ID, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum size of the content pane
        /// </summary>
        /// <value>Specifies the maximum size of the content pane</value>
        /// <remarks>
        /// <p class="body">
        /// Specifies the maximum size of the content pane in pixels or percentage.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_SplitterPane_P_MaxSize")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public Unit MaxSize
        {
            get
            {
                // An unset value reads back as Unit.Empty.
                return this.GetValue(MaxSize_ID, Unit.Empty, false);
            }
            set
            {
                // An empty Unit bypasses both checks and clears the stored value.
                if (!value.IsEmpty)
                {
                    string sMessage;

                    // Do not allow negative value
                    if (value.Value < 0)
                    {
                        // If the resource lookup returns null or an empty string, a built-in
                        // English message is used instead, so the exception never has a blank
                        // text.
                        sMessage = SR.GetString("LS_SplitterPane_MaxSizeNegativeException");
                        if (null == sMessage || sMessage.Length == 0)
                        {
                            sMessage = "SplitterPane.MaxSize property can not be set to negative value";
                        }
                        throw new System.ArgumentException(sMessage);
                    }

                    // Do not allow values of any other unit types than Pixel or Percentage
                    if (!value.Type.Equals(UnitType.Pixel) && !value.Type.Equals(UnitType.Percentage))
                    {
                        sMessage = SR.GetString("LS_SplitterPane_MaxSizeUnitException");
                        if (null == sMessage || sMessage.Length == 0)
                        {
                            sMessage = "SplitterPane.MaxSize property can be set only to UnitType Pixel or Percentage";
                        }
                        throw new System.ArgumentException(sMessage);
                    }
                }

                // The value is stored as an invariant-culture string, so the client sees a stable
                // format. For example, Unit.Pixel(200) is stored as "200px" and
                // Unit.Percentage(25) as "25%", whatever the server culture.
                this.SetValue(MaxSize_ID, value.IsEmpty ? string.Empty : value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or sets the minimum size of the content pane
        /// </summary>
        /// <value>Specifies the minimum size of the content pane</value>
        /// <remarks>
        /// <p class="body">
        /// Specifies the minimum size of the content pane in pixels or percentage. Default value is 10px.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_SplitterPane_P_MinSize")]
        [DefaultValue(typeof(Unit), "10px")]
        [NotifyParentProperty(true)]
        public Unit MinSize
        {
            get
            {
                // An unset MinSize reads back as 10 pixels, matching the DefaultValue attribute.
                // Assigning an empty Unit stores an empty string.
                return this.GetValue(MinSize_ID, Unit.Pixel(10), false);
            }
            set
            {
                // MinSize applies the same rules as MaxSize: empty clears the value, a negative
                // value throws, and only Pixel or Percentage is allowed.
                if (!value.IsEmpty)
                {
                    string sMessage;

                    // Do not allow negative value
                    if (value.Value < 0)
                    {

                        sMessage = SR.GetString("LS_SplitterPane_MinSizeNegativeException");
                        if (null == sMessage || sMessage.Length == 0)
                        {
                            sMessage = "SplitterPane.MinSize property can not be set to negative value";
                        }
                        throw new System.ArgumentException(sMessage);
                    }

                    // Do not allow values of any other unit types than Pixel or Percentage
                    if (!value.Type.Equals(UnitType.Pixel) && !value.Type.Equals(UnitType.Percentage))
                    {
                        sMessage = SR.GetString("LS_SplitterPane_MinSizeUnitException");
                        if (null == sMessage || sMessage.Length == 0)
                        {
                            sMessage = "SplitterPane.MinSize property can be set only to UnitType Pixel or Percentage";
                        }
                        throw new System.ArgumentException(sMessage);
                    }
                }
                // The value is stored in the same invariant string form as MaxSize, for example
                // "10px".
                this.SetValue(MinSize_ID, value.IsEmpty ? string.Empty : value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or sets the current size of the content pane
        /// </summary>
        /// <value>Specifies the size of the content pane</value>
        /// <remarks>
        /// <p class="body">
        /// Specifies the size of the content pane in pixels or percentage. If not set, default size depends on whether the pane
        /// is collapsible. If the pane is collapsible, it'll be collapsed by default. If the pane is not collapsible, it'll have
        /// a size that equals the the remaining size of the splitter.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_SplitterPane_P_Size")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public Unit Size
        {
            get
            {
                // An unset Size reads back as Unit.Empty.
                return this.GetValue(Size_ID, Unit.Empty, false);
            }
            set
            {
                // Size uses the same validation as MaxSize and MinSize. Zero is allowed, because
                // only values below 0 are rejected.
                if (!value.IsEmpty)
                {
                    string sMessage;

                    // Do not allow negative value
                    if (value.Value < 0)
                    {
                        sMessage = SR.GetString("LS_SplitterPane_SizeNegativeException");
                        if (null == sMessage || sMessage.Length == 0)
                        {
                            sMessage = "SplitterPane.Size property can not be set to negative value";
                        }
                        throw new System.ArgumentException(sMessage);
                    }

                    // Do not allow values of any other unit types than Pixel or Percentage
                    if (!value.Type.Equals(UnitType.Pixel) && !value.Type.Equals(UnitType.Percentage))
                    {
                        sMessage = SR.GetString("LS_SplitterPane_SizeUnitException");
                        if (null == sMessage || sMessage.Length == 0)
                        {
                            sMessage = "SplitterPane.Size property can be set only to UnitType Pixel or Percentage";
                        }
                        throw new System.ArgumentException(sMessage);
                    }
                }

                // The value is stored in invariant form, so "50%" stays "50%" even on a server
                // culture that uses a comma decimal separator.
                this.SetValue(Size_ID, value.IsEmpty ? string.Empty : value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        // Number of allocated properties in the collection
        protected override int PropCount { get { return PropertyIDCountSplitterPane; } }

        /// <summary>
        /// Client-only properties are written before the base class saves its properties.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // An empty InitialSize means no "size" entry is written at all, rather than an empty
            // one.
            if (this.InitialSize.Length > 0)
            {
                this.WriteClientOnlyProperty("size", this.InitialSize);
            }

            // Zero and negative MarginFlag values are skipped, so "margin" appears only for a
            // positive flag.
            if (this.MarginFlag > 0)
            {
                this.WriteClientOnlyProperty("margin", this.MarginFlag);
            }

            base.SaveClientProperties();
        }
    }
}
