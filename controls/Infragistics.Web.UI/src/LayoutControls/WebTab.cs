#region Using directives

using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Drawing.Design;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Validation;

#endregion

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// WebTab Component
    /// </summary>
    /// <remarks>
    /// <p class="body">A tabstrip is a vital part of a logically arranged user interface. The TabStrip control not only organizes your application in a way easy for the user to understand, but also provides a common look and feel to your interface.</p>
    /// <p class="body">The TabStrip works with 'tabs' and 'groups'. Together these objects form a multipage interface. Each group is coupled to a tab and displayed when the tab is invoked. Tabs and groups can contain not only text information, but HTML templates as well.</p>
    /// <p class="body">A group can be either pre-rendered on the page initially, loaded in the tab via an attribute, or as the page initializes. There are times when a tab’s contents should not necessarily be stored within the TabStrip control’s content using GroupTab elements. Instead, it may be beneficial to load tab contents directly from an external file or generate tab contents using Java, JScript, or VBScript. This is where the ContentURL attribute comes into play. The ContentURL attribute allows you to specify a file to be displayed when this tab is invoked. This file can be an external file, generated with server-side code, or even retrieved from a database.</p>
    /// <p class="body"><b>Customizing Colors Using CSS Stylesheet and Skinning</b></p>
    /// <p class="body">All elements of Tab are customizable via CSS classes. Most controls in Infragistics UI control suite include a collection of themes, which contain base CSS classes ready for you to use. These classes are responsible for the default appearance of Tab, that is the implementation of the standard Tab style out-of-the-box. In an ASP.NET project all images and JavaScript files used on the client-side are deployed in the WebResource.axd file, which comes as an embedded resource in Infragistics NetAdvantage for ASP.NET assemblies. CSS classes are not part of the control assemblies, because they are deployed to the designated folder on the web server as static CSS files. </p>
    /// <p class="body">You can also learn how to substitute these standard Infragistics classes with custom ones to alter look and feel of Tab when NetAdvantage control is only a part of the entire ASP.NET application. Consult Advanced CSS Topics section for more information. Use the designer in order to create new theme, or to alter the look and feel of the existing one.</p>
    /// <p class="body"><strong>Note: </strong>We recommend that you review the <a href="asp.layout_control_css.html" target="_blank"><em><strong>General Structure and Styling of the Layout Controls</strong></em></a> topic before continuing with specific information about Tab styling.</p>
    /// <h3>Tab Structure</h3>
    /// <p class="body">The default Tab appearance is built from several individual settings, each applied on separate element of the Tab layout. Following picture illustrates the Tab layout. </p>
    /// <div><img src="images/WebTab_01.gif" alt="" /></div>
    /// <h3>Available CSS Classes for Customization</h3>
    /// <p class="body">The following table lists CSS classes available for Tab styling.</p>
    /// <p class="body"><table class="table">
    ///     <colgroup width="30%"></colgroup>
    ///  <colgroup width="70%"></colgroup>
    /// 	
    /// <tbody valign="top">
    /// <tr><th scope="col">CSS Class</th>
    /// <th scope="col">Description</th></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabStrip</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the default style of the tab strip element. </p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabStripTop, ignTabStripBottom, ignTabStripLeft, ignTabStripRight</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">These CSS classes define the specific style of the tab strip element to be displayed in specified orientation.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItem</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the default style of the tab item element.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemFirst</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the first tab item element.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemLast</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the last tab item element.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemTextVertical</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the tab item element if its TextMode property is set to Vertical or VerticalDownwards.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemDisabled</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the tab item element if it is disabled.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemSelected</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the tab item element that is currently selected.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemActive</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the 'clicked' tab item element whilst the left button of the mouse is down.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemHover</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This style is applied to the tab item element when hovered with mouse pointer.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemLeftLast</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the left style of the last tab item element.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemTopLast</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the top style of the last tab item element.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemPrefix, ignTabItemPostfix</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">These CSS classes define the style of the tab item prefix boundary element and tab item postfix boundary element respectively.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemPrefixHover</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This style is applied to the tab item element postfix boundary element when hovered with mouse pointer.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemContent</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the default style of the tab item text box element.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemContentDisabled</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the tab item text box element if the tab item to which it belongs is disabled.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemContentSelected</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the tab item text box element if the tab item to which it belongs is currently selected.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemContentActive</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines specific style applied to the tab item text box element if the tab item to which it belongs is 'clicked' whilst the left button of the mouse is down.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabItemContentHover</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the style of the tab item element when hovered with mouse pointer.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabClose, ignTabScrollButtonPrevious, ignTabScrollButtonNext, ignTabMenuButton, ignTabAddNewTabItem</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">These CSS classes define the styles of the elements representing tab close button, tab scroll previous button, tab scroll next button, tab menu button and tab add new button respectively.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabClose:after</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the specific style for content inside the tab close button used unless the content has been overridden by the explicitly specified content.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span>.ignTabStrip .ignTabItem .ignTabContent <i>.some-custom-css-class</i></span><br />
    /// <span>or</span><br />
    /// <span>.<i>some-custom-css-class</i> .ignTabStrip .ignTabItem .ignTabContent .ignTabClose <i>.some-custom-css-class</i></span><br />
    /// <span>and</span><br />
    /// <span>.ignTabStrip .ignTabItem .ignTabContent .ignTabClose.ignTabOver<i>.some-custom-css-class</i></span>, <span>ignTabStrip .ignTabItem .ignTabContent .ignTabClose.ignTabDown</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class is responsible for the appearance of the close button down or hover state that is applied over the standard close button state, when mouse is over the close button or the mouse button is pressed.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabClose:before</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This style simply draws the line separating tab close button from tab text box.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabMenuButton.document</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This style is responsible for drawing menu with document items used unless the content has been overridden by the explicitly specified content.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabMenuButton:after</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the specific style for content inside the menu button used unless the content has been overridden by the explicitly specified content.</p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000">
    /// <p>.ignTabStrip .ignTabItem .ignTabContent <i>.some-custom-css-class</i></p>
    /// <p>or</p>
    /// <p>.<i>some-custom-css-class</i> .ignTabStrip .ignTabItem .ignTabContent .ignTabClose <i>.some-custom-css-class</i></p>
    /// <p>and</p>
    /// <p>.ignTabStrip .ignTabItem .ignTabContent .ignTabMenuButton.ignTabOver<i>.some-custom-css-class</i>.ignTabStrip.ignTabItem.ignTabContent.ignTabMenuButton.ignTabDown</p></td>
    /// <td valign="top" flex="2.200000">This CSS class is responsible for the appearance of the menu button down or hover state that is applied over the standard menu button state, when mouse is over the menu button or the mouse button is pressed.
    /// </td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabScrollButtonPrevious:after</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the specific style for the content inside the tab scroll previous button used unless the content has been overridden by the explicitly specified content. </p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabScrollButtonNext:after</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the specific style for the content inside the tab scroll next button used unless the content has been overridden by the explicitly specified content. </p></td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000">
    /// <p>.ignTabStrip .ignTabItem .ignTabContent .ignTabWrapper <i>.some-custom-css-class</i></p>
    /// <p>or</p>
    /// <p>.<i>some-custom-css-class</i> .ignTabStrip .ignTabItem .ignTabContent .ignTabClose <i>.some-custom-css-class</i></p>
    /// <p>and</p>
    /// <p>.ignTabStrip .ignTabItem .ignTabContent .ignTabWrapper.ignTabOver <i>.some-custom-css-class</i>.ignTabStrip.ignTabItem.ignTabContent.ignTabWrapper.ignTabDown</p></td>
    /// <td valign="top" flex="2.200000">This CSS class is responsible for the appearance of the text box element down or hover state that is applied over the standard tab item style, when mouse is over the tab item element or the mouse button is pressed.
    /// </td></tr>
    /// <tr>
    /// <td valign="top" flex="1.800000"><span class="cssClass">ignTabContentPane</span></td>
    /// <td valign="top" flex="2.200000">
    /// <p class="body">This CSS class defines the default style of the pane element.</p></td></tr></tbody></table></p>
    /// </remarks>
    /// <p class="body">See Also: <a href="Infragistics.Web.UI.LayoutControls.ContentTabItem.html" target="_blank">ContentTabItem Object</a></p>
    [ToolboxData("<{0}:WebTab runat=server Width=\"300px\" Height=\"200px\">" +
        "<Tabs>" +
        "<{0}:ContentTabItem runat=\"server\" Text=\"Tab 1\">" +
        "</{0}:ContentTabItem>" +
        "<{0}:ContentTabItem runat=\"server\" Text=\"Tab 2\">" +
        "</{0}:ContentTabItem>" +
        "</Tabs></{0}:WebTab>")]
    [ParseChildren(true)]
    [PersistChildren(false)]
    [Designer("Infragistics.Web.UI.Design.TabDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [Infragistics.Web.UI.Framework.UltraLicense("WebTab")]
    [LicenseProvider(typeof(Infragistics.Web.UI.Framework.UltraLicenseProvider))]
    public class WebTab : LayoutControl
    {
        /// <summary>
        /// Keys into Events for the server-side handlers; the same strings identify events raised
        /// from postback.
        /// </summary>
        internal const string ServerEvent_SelectedIndexChanged = "SelectedIndexChanged";
        internal const string ServerEvent_TabItemClosed = "TabItemClosed";
        internal const string ServerEvent_TabItemAdded = "TabItemAdded";
        internal const string ServerEvent_TabItemsMoved = "TabItemsMoved";

        private const int SelectedIndexDefault = 0;
        private const TabsOverflow TabsOverflowDefault = TabsOverflow.Reduce;
        private const bool EnableValidationDefault = true;

        // - IDs - IDs must be unique for each client control !!!
        private const string TabLocationID = "A";
        private const string TabOrientationID = "B";
        private const string DisplayModeID = "C";
        private const string EnableOverlappingTabsID = "D";
        private const string VerticalTextModeID = "E";
        private const string EnableActivationID = "F";

        // ID  'CC' is used for application css classes
        private const string CssClassID = "CC";

        private TabItemCollection _tabs;
        private TabAutoPostBackFlags _autoPostBackFlags;
        private TabItemCssClasses _tabItemCssClasses;
        private TabCssClasses _cssClasses;
        private TabCloseButton _closeButton;
        private TabAddNewItem _addNewTabItem;
        private TabScrollButtons _scrollButtons;
        private TabContentPane _contentPane;
        private TabPostBackOptions _postBackOptions;
        private TabMoving _tabMoving;
        private TabItemStates _tabItemStates;

        private bool _async;
        internal bool _appStylist;
        private int[] _loadedIndexes;
        private bool _wasInstantiated;
        internal ContentTabItem _itemToInstantiate;
        private int _newSelectedIndex = -2;
        private int _oldSelectedIndex = -2;

        #region Properties
        #region RunBot Properties

        [LocalizedDescription("LD_WebTab_P_TabOrientation")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(Orientation.Horizontal)]
        public Orientation TabOrientation
        {
            get { return (Orientation)RunBot.GetValue(TabOrientationID, (int)Orientation.Horizontal); }
            set { RunBot.SetValue(TabOrientationID, (int)value); ((TabBot)RunBot).ResetLocationAndOrientation(); }
        }

        [LocalizedDescription("LD_WebTab_P_TabLocation")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(TabLocation.TopLeft)]
        public TabLocation TabLocation
        {
            get { return (TabLocation)RunBot.GetValue(TabLocationID, (int)TabLocation.TopLeft); }
            set { RunBot.SetValue(TabLocationID, (int)value); ((TabBot)RunBot).ResetLocationAndOrientation(); }
        }

        [LocalizedDescription("LD_WebTab_P_DisplayMode")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(TabDisplayMode.SingleRow)]
        public TabDisplayMode DisplayMode
        {
            get { return (TabDisplayMode)RunBot.GetValue(DisplayModeID, (int)TabDisplayMode.SingleRow); }
            set { RunBot.SetValue(DisplayModeID, (int)value); }
        }

        [LocalizedDescription("LD_WebTab_P_EnableOverlappingTabs")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(false)]
        public bool EnableOverlappingTabs
        {
            get { return this.RunBot.GetValue(EnableOverlappingTabsID, false); }
            set { this.RunBot.SetValue(EnableOverlappingTabsID, value); }
        }

        [LocalizedDescription("LD_WebTab_P_VerticalTextMode")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(TabVerticalTextMode.LineBreaks)]
        public TabVerticalTextMode VerticalTextMode
        {
            get { return (TabVerticalTextMode)RunBot.GetValue(VerticalTextModeID, (int)TabVerticalTextMode.LineBreaks); }
            set { RunBot.SetValue(VerticalTextModeID, (int)value); }
        }

        [LocalizedDescription("LD_WebTab_P_EnableActivation")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        public bool EnableActivation
        {
            get { return this.RunBot.GetValue(EnableActivationID, false); }
            set { this.RunBot.SetValue(EnableActivationID, value); }
        }

        [LocalizedDescription("LD_WebTab_P_TabItemSize")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public Unit TabItemSize
        {
            get 
            {
                // Stored as a string such as "120px" or "50%" and parsed with the invariant
                // culture, which matches how the setter writes it.
                string val = RunBot.GetValue(1, String.Empty);
                if (val.Length == 0) return Unit.Empty;
                return Unit.Parse(val, CultureInfo.InvariantCulture);
            }
            set 
            {
                string val = String.Empty;
                if (!value.IsEmpty)
                {
                    // The value is truncated to an int; zero, negative values and units other than
                    // pixel or percent are all stored as empty, so the getter then returns
                    // Unit.Empty. For example 12.7px is stored as "12px".
                    int size = (int)value.Value;
                    if (size > 0)
                    {
                        if (value.Type.Equals(UnitType.Pixel))
                        {
                            val = String.Format(CultureInfo.InvariantCulture, "{0}px", size);
                        }
                        else if (value.Type.Equals(UnitType.Percentage))
                        {
                            val = String.Format(CultureInfo.InvariantCulture, "{0}%", size);
                        }
                    }
                }
                RunBot.SetValue(1, val);
            }
        }

        [LocalizedDescription("LD_WebTab_P_TextOverflow")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(TabTextOverflow.Clip)]
        public TabTextOverflow TextOverflow
        {
            get { return (TabTextOverflow)RunBot.GetValue(2, (int)TabTextOverflow.Clip); }
            set { RunBot.SetValue(2, (int)value); }
        }

        [LocalizedDescription("LD_WebTab_P_SelectedIndex")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(0)]
        public int SelectedIndex
        {
            get { return RunBot.GetValue(3, SelectedIndexDefault); }
            set { 
                RunBot.SetValue(3, value); 
                
                // _newSelectedIndex starts at -2, so the first assignment, for example from
                // markup, never counts as a runtime change.
                int oldVal = _newSelectedIndex; 
                _newSelectedIndex = value;

                // ASYNC: if the selected index is changed at runtime, then it
                // should be loaded if it is not already done
                bool ajaxNewTab = false;
                // A runtime change under load on demand, or a move to a tab whose template has not
                // been instantiated, triggers another instantiation pass so the new tab gets its
                // content.
                if (oldVal > -2 && value >= 0 && value != oldVal && this.PostBackOptions.EnableLoadOnDemand)
                {
                    ajaxNewTab = true;
                }
                else if (this._wasInstantiated && this._tabs != null && value >= 0 && value < this._tabs.Count)
                {
                    if (!this._tabs[value].WasInstantiated) 
                    {
                        ajaxNewTab = true;
                    }
                }
                if (ajaxNewTab) 
                {
                    CheckTemplates();
                }
            }
        }

        [LocalizedDescription("LD_WebTab_P_TabsOverflow")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(TabsOverflowDefault)]
        public TabsOverflow TabsOverflow
        {
            get { return (TabsOverflow)RunBot.GetValue(4, (int)TabsOverflowDefault); }
            set { RunBot.SetValue(4, (int)value); }
        }

        [LocalizedDescription("LD_WebTab_P_EnabledValidation")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(true)]
        public bool EnableValidation
        {
            get { return RunBot.GetValue(5, EnableValidationDefault); }
            set { RunBot.SetValue(5, value); }
        }

        internal Int32 ScrollPosition
        {
            get { return RunBot.GetValue(6, 0); }
            // Negative positions are clamped to 0.
            set { RunBot.SetValue(6, value < 0 ? 0 : value); }
        }

        [LocalizedDescription("LD_WebTab_P_VisibleHeader")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(true)]
        public bool VisibleHeader
        {
            get { return RunBot.GetValue(7, true); }
            set { RunBot.SetValue(7, value); }
        }

        [LocalizedDescription("LD_WebTab_P_VisibleContent")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(true)]
        public bool VisibleContent
        {
            get { return RunBot.GetValue(8, true); }
            set { RunBot.SetValue(8, value); }
        }

        #endregion

        #region InnerProperties

        [LocalizedDescription("LD_P_ClientEvents")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TabClientEvents ClientEvents
        {
            get { return (TabClientEvents)GetClientEventsObject(); }
        }

        protected override ClientEventsBase CreateClientEvents()
        {
            return new TabClientEvents(this, IsTrackingViewState);
        }

        [LocalizedDescription("LD_WebTab_P_AutoPostBackFlags")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TabAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if (_autoPostBackFlags == null)
                {
                    _autoPostBackFlags = new TabAutoPostBackFlags(IsTrackingViewState);
                }
                return _autoPostBackFlags;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAutoPostBackFlags()
        {
            return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAutoPostBackFlags()
        {
            if (ShouldSerializeAutoPostBackFlags())
            {
                AutoPostBackFlags.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_Tabs")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.Design.ItemCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore()]
        public TabItemCollection Tabs
        {
            get
            {
                if (_tabs == null)
                {
                    // The collection is given a plain child Control to host the tab content, and
                    // that control is added to Controls when the collection is first accessed.
                    Control c = new Control();
                    Controls.Add(c);
                    _tabs = CreateLayoutPaneCollection();
                    _tabs.InitializeReferences(this, c);
                }
                return _tabs;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTabs()
        {
            return _tabs != null && _tabs.Count > 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTabs()
        {
            if (ShouldSerializeTabs())
            {
                Tabs.Clear();
            }
        }

        [LocalizedDescription("LD_WebTab_P_TabItemCssClasses")]
        [LocalizedCategory("LC_Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabItemCssClasses TabItemCssClasses
        {
            get
            {
                if (_tabItemCssClasses == null)
                {
                    _tabItemCssClasses = new TabItemCssClasses(this, null);
                }
                return _tabItemCssClasses;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTabItemCssClasses()
        {
            return _tabItemCssClasses != null && !_tabItemCssClasses.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTabItemCssClasses()
        {
            if (ShouldSerializeTabItemCssClasses())
            {
                TabItemCssClasses.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_CssClasses")]
        [LocalizedCategory("LC_Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabCssClasses CssClasses
        {
            get
            {
                if (_cssClasses == null)
                {
                    _cssClasses = new TabCssClasses(this);
                }
                return _cssClasses;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCssClasses()
        {
            return _cssClasses != null && !_cssClasses.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCssClasses()
        {
            if (ShouldSerializeCssClasses())
            {
                CssClasses.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_CloseButton")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabCloseButton CloseButton
        {
            get
            {
                if (_closeButton == null)
                {
                    _closeButton = new TabCloseButton(this);
                }
                return _closeButton;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCloseButton()
        {
            return _closeButton != null && !_closeButton.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCloseButton()
        {
            if (ShouldSerializeCloseButton())
            {
                CloseButton.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_AddNewTabItem")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabAddNewItem AddNewTabItem
        {
            get
            {
                if (_addNewTabItem == null)
                {
                    _addNewTabItem = new TabAddNewItem(this);
                }
                return _addNewTabItem;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAddNewTabItem()
        {
            return _addNewTabItem != null && !_addNewTabItem.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAddNewTabItem()
        {
            if (ShouldSerializeAddNewTabItem())
            {
                AddNewTabItem.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_ScrollButtons")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabScrollButtons ScrollButtons
        {
            get
            {
                if (_scrollButtons == null)
                {
                    _scrollButtons = new TabScrollButtons(this);
                }
                return _scrollButtons;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeScrollButtons()
        {
            return _scrollButtons != null && !_scrollButtons.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScrollButtons()
        {
            if (ShouldSerializeScrollButtons())
            {
                ScrollButtons.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_ContentPane")]
        [LocalizedCategory("LC_Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabContentPane ContentPane
        {
            get
            {
                if (_contentPane == null)
                {
                    _contentPane = new TabContentPane(this);
                }
                return _contentPane;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeContentPane()
        {
            return _contentPane != null && !_contentPane.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetContentPane()
        {
            if (ShouldSerializeContentPane())
            {
                ContentPane.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_PostBackOptions")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabPostBackOptions PostBackOptions
        {
            get
            {
                if (_postBackOptions == null)
                {
                    _postBackOptions = new TabPostBackOptions(this);
                }
                return _postBackOptions;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializePostBackOptions()
        {
            return _postBackOptions != null && !_postBackOptions.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetPostBackOptions()
        {
            if (ShouldSerializePostBackOptions())
            {
                PostBackOptions.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_TabMoving")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabMoving TabMoving
        {
            get
            {
                if (_tabMoving == null)
                {
                    _tabMoving = new TabMoving(this);
                }
                return _tabMoving;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTabMoving()
        {
            return _tabMoving != null && !_tabMoving.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTabMoving()
        {
            if (ShouldSerializeTabMoving())
            {
                TabMoving.Reset();
            }
        }

        [LocalizedDescription("LD_WebTab_P_TabItemStates")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TabItemStates TabItemStates
        {
            get
            {
                if (_tabItemStates == null)
                {
                    _tabItemStates = new TabItemStates(this);
                }
                return _tabItemStates;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTabItemStates()
        {
            return _tabItemStates != null && !_tabItemStates.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTabItemStates()
        {
            if (ShouldSerializeTabItemStates())
            {
                TabItemStates.Reset();
            }
        }

        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WebTab_P_AjaxIndicator")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual AjaxIndicator AjaxIndicator
        {
            get { return RunBot.AjaxIndicator; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAjaxIndicator()
        {
            return !AjaxIndicator.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxIndicator()
        {
            AjaxIndicator.Reset();
        }
        #endregion

        #region PropertyOverrides

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string AccessKey
        {
            get { return base.AccessKey; }
            set { base.AccessKey = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string CssClass
        {
            // Always returns empty and ignores assignments, so this property never contributes a
            // CSS class.
            get { return String.Empty; }
            set { }
        }

        #endregion
        #endregion
        #region Methods

        #region Overrriden

        protected internal override LayoutPane CreateLayoutPane()
        {
            return new ContentTabItem();
        }

        protected virtual TabItemCollection CreateLayoutPaneCollection()
        {
            return new TabItemCollection();
        }

        #region ASP.NET Core

        protected override RendererBase CreateRenderer()
        {
            return new TabRenderer();
        }
        protected override RunBot CreateRunBot()
        {
            // When the "_ig_stylist" attribute equals "xx" outside design mode, _appStylist is
            // set; this check must run before the TabBot is created.
            if (!DesignMode && Attributes["_ig_stylist"] == "xx")
                _appStylist = true;
            return new TabBot(this);
        }

        protected override void OnInit(EventArgs e)
        {
            // On the first request, child controls are built before base.OnInit; on a postback
            // they are built in OnLoad, after the posted hidden field can be read.
            if (!_wasInstantiated && Page != null && !Page.IsPostBack) EnsureChildControls();
            base.OnInit(e);
            // Design mode never instantiates templates, and _wasInstantiated stops a second pass
            // here after CreateChildControls has already run one.
            if (!DesignMode && !_wasInstantiated) InstantiateTemplates();
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!_wasInstantiated) EnsureChildControls();
            base.OnLoad(e);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            if (!DesignMode && !_wasInstantiated) InstantiateTemplates();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void EnsureTemplates()
        {
        }

        public void InstantiateTemplates() {
            // While a single tab is queued for instantiation and the full pass has not run yet,
            // this waits so that all tabs are instantiated together on the first pass.
            if ((this._itemToInstantiate != null) && !this._wasInstantiated) return; //if single instantiate, wait for all
            TabPostBackOptions opt = this.PostBackOptions;
            bool ajaxMode = opt.EnableAjax;
            bool dynamicLoading = opt.EnableDynamicUpdatePanels || opt.EnableLoadOnDemand;
            // A per-tab prefix is built only for the reload or load-on-demand modes; it becomes
            // "<ClientID>:ajax.<index>", e.g. "WebTab1:ajax.2".
            String prefix = opt.EnableReloadingUnselectedTab || opt.EnableReloadingOnTabClick || opt.EnableLoadOnDemand ? this.ClientID + ":ajax." : null;
            int selIndex = GetPostBackSelectedIndex(opt.EnableLoadOnDemand);
            // Values below -1 mean nothing was posted, so the stored SelectedIndex is used.
            if (selIndex < -1) selIndex = this.SelectedIndex;
            // Without load on demand the index is forced to -2, which makes every tab load its
            // content below.
            selIndex = opt.EnableLoadOnDemand ? selIndex : -2;

            int loadedCount = this._loadedIndexes == null ? 0 : this._loadedIndexes.Length;
            foreach (ContentTabItem tab in this.Tabs) {
                if ((this._itemToInstantiate == null) || (this._itemToInstantiate == tab)) {
                    int ind = tab.Index;
                    // A tab loads when all tabs load (-2), when it is the selected tab, or when
                    // the posted loaded list contains its index.
                    bool b = selIndex < -1 || ind == selIndex;  //on refresh
                    int v = loadedCount;
                    while (!b && v-- > 0) {
                        if (this._loadedIndexes[v] == ind) { //on PostBack
                            b = true;
                        }
                    }
                    tab.InstantiateTemplate(ajaxMode, dynamicLoading, prefix == null ? null : prefix + ind, b);
                }
            }
            // Set after the loop so CheckTemplates and the SelectedIndex setter can detect a later
            // change and run instantiation again.
            this._wasInstantiated = true;
        }

        internal void CheckTemplates() {
            if (this._wasInstantiated && !DesignMode) InstantiateTemplates();
        }
        #endregion // ASP.NET Core

        // ASYNC: the the postback indexes for client client loaded templates
        internal String GetInputID() {
            return this.ClientID + ".i";
        }

        // ASYNC: the the postback indexes for client client loaded templates
        internal String GetInputValue() {
            // Produces the format that GetPostBackSelectedIndex parses: the selected index
            // followed by ":"-separated loaded indexes.
            StringBuilder builder = new StringBuilder();
            builder.Append(SelectedIndex);
            if (null != this._loadedIndexes) {
                for (int i = 0; i < _loadedIndexes.Length; ++i) {
                    builder.Append(':').Append(this._loadedIndexes[i]);
                }
            }
            return builder.ToString();
        }

        internal int GetPostBackSelectedIndex(bool loadOnDemand) {
            // Returns the cached index once the hidden field has been parsed and the index list
            // built; otherwise the field is parsed at most once per request, because
            // _loadedIndexes is filled only while it is still null.
            if (this._newSelectedIndex > -2 && this._loadedIndexes != null) return this._newSelectedIndex;
            Page page = this.Page;
            if (this._loadedIndexes == null && null != page && page.IsPostBack) {
                // The hidden field named by GetInputID carries "selected[:loaded...]" as written
                // by GetInputValue, e.g. "2:0:2" means selected 2 with loaded entries 0 and 2.
                string inputVal = page.Request.Form[this.GetInputID()];
                if (null != inputVal && inputVal.Length > 0) {
                    // The check is for a colon after the first character, so a value that starts
                    // with ':' is treated as having no list and falls to the single-index branch.
                    if (inputVal.IndexOf(':') > 0) {
                        string[] values = inputVal.Split(new char[] { ':' });
                        // The loaded list is kept only when LoadOnDemandViewState is enabled, or
                        // when load on demand runs inside an async postback; otherwise
                        // _loadedIndexes stays null and only the selected and previous indexes are
                        // taken.
                        int i = values.Length; //ignore on LoD if not EnableLoadOnDemandViewState && no AsyncPost
                        if (this.PostBackOptions.EnableLoadOnDemandViewState) this._loadedIndexes = new int[i];
                        else {
                            ScriptManager mgr = loadOnDemand ? ScriptManager.GetCurrent(page) : null;
                            if (null != mgr && mgr.IsInAsyncPostBack) this._loadedIndexes = new int[i];
                        }
                        // Walks backwards so slot 0, the selected index, is handled last; an entry
                        // that is empty or does not start with a digit is stored as -2.
                        while (i-- > 0) {
                            String val = values[i];
                            int j = -2; //not found
                            if (this._loadedIndexes != null) this._loadedIndexes[i] = -2;
                            if (val.Length > 0) {
                                // Only the first character is checked; int.Parse throws on input
                                // such as "1x".
                                if (Char.IsDigit(val[0])) j = int.Parse(val, CultureInfo.InvariantCulture);
                                if (this._loadedIndexes != null) this._loadedIndexes[i] = j;
                                // A selected index already set through the SelectedIndex setter
                                // wins over the posted one, since this assigns only while the
                                // field still holds -2.
                                if (i == 0 && this._newSelectedIndex == -2) this._newSelectedIndex = j;
                                // The second entry is the previous selection as sent by the
                                // client, kept in _oldSelectedIndex.
                                if (i == 1) this._oldSelectedIndex = j;
                            }
                        }
                    }
                    else if (this._newSelectedIndex == -2 && Char.IsDigit(inputVal[0])) {
                        this._newSelectedIndex = int.Parse(inputVal, CultureInfo.InvariantCulture);
                    }
                }
            }
            return this._newSelectedIndex;
        }

        protected override object SaveAdditionalViewState()
        {
            object tabsState = null;
            object flagsState = null;
            if (_tabs != null)
            {
                tabsState = ((IStateManager)_tabs).SaveViewState();
            }
            if (_autoPostBackFlags != null)
            {
                flagsState = ((IStateManager)_autoPostBackFlags).SaveViewState();
            }
            // Returns null when neither the tabs nor the flags have state, so nothing extra is
            // saved; otherwise the array is always [tabs, flags].
            return tabsState != null || flagsState != null
                ? new object[] { tabsState, flagsState }
                : null;
        }

        protected override void LoadAdditionalViewState(object savedState)
        {
            object[] states = savedState as object[];
            // State that is missing or malformed is ignored, and the collections are left as they
            // are.
            if (states == null || states.Length < 2)
            {
                return;
            }
            if (states[0] != null)
            {
                ((IStateManager)Tabs).LoadViewState(states[0]);
            }
            if (states[1] != null)
            {
                ((IStateManager)AutoPostBackFlags).LoadViewState(states[1]);
            }
        }

        protected override void TrackViewState()
        {
            // The Tabs and AutoPostBackFlags getters create those objects when they are missing,
            // so both always start tracking here.
            base.TrackViewState();

            ((IStateManager)Tabs).TrackViewState();
            ((IStateManager)AutoPostBackFlags).TrackViewState();
        }

        #endregion

        #region Events

        protected internal virtual void OnSelectedIndexChanged(TabSelectedIndexChangedEventArgs e)
        {
            TabSelectedIndexChangedEventHandler eh = Events[ServerEvent_SelectedIndexChanged] as TabSelectedIndexChangedEventHandler;
            if (null != eh) eh(this, e);
        }

        protected internal virtual void OnTabItemClosed(TabItemEventArgs e)
        {
            TabItemClosedEventHandler eh = Events[ServerEvent_TabItemClosed] as TabItemClosedEventHandler;
            if (null != eh) eh(this, e);
        }

        protected internal virtual void OnTabItemAdded(TabItemEventArgs e)
        {
            TabItemAddedEventHandler eh = Events[ServerEvent_TabItemAdded] as TabItemAddedEventHandler;
            if (null != eh) eh(this, e);
        }

        protected internal virtual void OnTabItemsMoved(EventArgs e)
        {
            TabItemsMovedEventHandler eh = Events[ServerEvent_TabItemsMoved] as TabItemsMovedEventHandler;
            if (null != eh) eh(this, e);
        }

        [LocalizedDescription("LD_WebTab_E_SelectedIndexChanged")]
        public event TabSelectedIndexChangedEventHandler SelectedIndexChanged
        {
            add
            {
                Events.AddHandler(ServerEvent_SelectedIndexChanged, value);
            }
            remove
            {
                Events.RemoveHandler(ServerEvent_SelectedIndexChanged, value);
            }
        }

        [LocalizedDescription("LD_WebTab_E_TabItemClosed")]
        public event TabItemClosedEventHandler TabItemClosed
        {
            add
            {
                Events.AddHandler(ServerEvent_TabItemClosed, value);
            }
            remove
            {
                Events.RemoveHandler(ServerEvent_TabItemClosed, value);
            }
        }

        [LocalizedDescription("LD_WebTab_E_TabItemAdded")]
        public event TabItemAddedEventHandler TabItemAdded
        {
            add 
            {
                Events.AddHandler(ServerEvent_TabItemAdded, value);
            }
            remove 
            {
                Events.RemoveHandler(ServerEvent_TabItemAdded, value);
            }
        }

        [LocalizedDescription("LD_WebTab_E_TabItemsMoved")]
        public event TabItemsMovedEventHandler TabItemsMoved
        {
            add
            {
                Events.AddHandler(ServerEvent_TabItemsMoved, value);
            }
            remove
            {
                Events.RemoveHandler(ServerEvent_TabItemsMoved, value);
            }
        }

        #endregion

        internal string GetSubValue(string id, string def)
        {
            return RunBot.GetValue(id, def);
        }

        internal void SetSubValue(string id, string val)
        {
            RunBot.SetValue(id, val);
        }

        internal RunBot GetRunBotInternal()
        {
            return RunBot;
        }

        #region Miscellaneous

        /// <summary>
        /// Always false in this class, because no code here ever assigns _async.
        /// </summary>
        internal bool IsAsyncMode
        {
            get { return _async; }
        }

        public ContentTabItem FindTabFromKey(string key)
        {
            return this.Tabs.FindTabFromKey(key);
        }
        #endregion
        #endregion
    }
}
