/*
 * Connects a menu control on the server to its client script object. It registers the scripts,
 * then sends the items, group settings, item settings, style class names and behaviour settings to
 * the client. It also turns client changes that come back on postback into server events.
 * SaveClientCollections, SaveClientObjects and SaveClientProperties each add this menu's data and
 * call their base versions, so entry order depends on where each one calls its base. On postback,
 * FormatCollectionEvent queues Pair entries in the inherited EventList, and
 * RaisePostDataChangedEvent later replays them as ItemSelected and ItemClick events on the menu
 * held in _dataMenu, which is set once in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.Framework
{
    #region DataMenuBot
    /// <summary>
    /// Specialises the navigation helper for the menu; the event list, transaction lists, flag
    /// handling, item resolution and script resolution used below are inherited members that the
    /// overrides build on.
    /// </summary>
    internal class DataMenuBot :
            NavigationControls.NavBot
    {
        public DataMenuBot(IControlMain iControlMain)
            : base(iControlMain)
        {
            // The as cast leaves _dataMenu null when the given control is not the menu type, and
            // the members below use it without a check, so this helper must be constructed with
            // the menu itself.
            _dataMenu = iControlMain as NavigationControls.WebDataMenu;
        }

        private NavigationControls.WebDataMenu _dataMenu;

        private NavigationControls.WebDataMenu DataMenu { get { return _dataMenu; } }

        /// <summary>
        /// Tells the base helper that this control supports an AJAX indicator.
        /// </summary>
        protected override bool SupportsAjaxIndicator
        {
            get { return true; }
        }

        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            // The base populates the descriptor first, so the name and client type set on the next
            // two lines replace any values it assigned.
            base.PopulateScriptDescriptor(descriptor);
            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebDataMenu";
        }

          protected override void RegisterScripts(System.Collections.Generic.List<System.Web.UI.ScriptReference> scriptReferences)
        {          
            // The base references are added first, then the animation script, then the two menu
            // scripts, so the list keeps that order. Each ResolveScriptReference call passes two
            // resource names and a file name, and the inherited helper decides which one is used.
            base.RegisterScripts(scriptReferences);
            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.SharedScripts",
                "Infragistics.Web.UI.SharedScripts_obf",
                "igAnimation.js"));

            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.NavigationControls.WebDataMenu.js",
                "Infragistics.Web.UI.NavigationControls.WebDataMenu.js_obf",
                "igWebDataMenu.js"));

            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.NavigationControls.WebDataMenu.js",
                "Infragistics.Web.UI.NavigationControls.WebDataMenu.js_obf",
                "igDataMenuItem.js"));
        }

        protected internal void WriteClientProperties(StringBuilder builder)
        {
            base.WriteClientProperties(builder);
            // No additional properties are required
        }

        #region Client Collections/Objects

        /// <summary>
        /// Appends two entries after the base collections: the item list and a matching list of
        /// group settings. The group list starts with the menu-wide settings, tagged with owner
        /// address -1, then holds one entry per item tagged with that item's full address. For
        /// three items it holds four entries, which is why it is presized to Count + 1.
        /// </summary>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);

            ArrayList rootItems = _dataMenu.Allitems;
            collectionList.Add(rootItems);

            ArrayList groupSettings = new ArrayList(rootItems.Count + 1);
            // The -1 address marks the menu-level group that belongs to no item;
            // RaisePostDataChangedEvent also refuses to store an item whose address contains -1 as
            // the selection.
            _dataMenu.GroupSettings.OwnerItemFullAddress = "-1";
            groupSettings.Add(_dataMenu.GroupSettings);

            foreach (NavigationControls.DataMenuItem item in rootItems)
            {
                // Each item's settings are stamped with its own address before being added, so
                // every entry in the list carries the address of its owner.
                item.GroupSettings.OwnerItemFullAddress = item.FullAddress;
                groupSettings.Add(item.GroupSettings);
            }

            collectionList.Add(groupSettings);
        }

        protected override void LoadClientCollections(object[] data)
        {
            // Only data[0] is read: a dictionary whose string keys ResolveItem maps back to items
            // and whose values are object arrays of client properties; keys that resolve to null
            // are skipped.
            Dictionary<String, Object> items = data[0] as Dictionary<String, Object>;
            foreach (KeyValuePair<String, Object> itemData in items)
            {
                // This is a direct cast, so a resolved object that is not a menu item throws
                // InvalidCastException here rather than being skipped.
                NavigationControls.DataMenuItem item = (NavigationControls.DataMenuItem)ResolveItem(itemData.Key);
                if (item != null)
                {
                    item.CallLoadClientProperties(itemData.Value as Object[]);
                }
            }
        }

        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // The item settings are added before the base objects, so they sit ahead of everything
            // the base contributes to the list.
            propertyObjectList.Add(_dataMenu.ItemSettings);
            base.SaveClientObjects(propertyObjectList);
        }

        #endregion Client Collections/Objects
        #region ClientOnlyProperties

        /// <summary>
        /// Writes every vertical and then every horizontal style class name under short keys, then
        /// the behaviour settings, then the selected item's address when there is one, and finally
        /// lets the base write its own properties.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // The vertical keys join a prefix with a state: mv for the control, mgv for groups and
            // miv for items, for example mivRootHover for a hovered root item.
            WriteClientOnlyProperty("mvDisabled", StyleBot.GetStyleClassString(ControlStyle.MenuVerticalDisabled));
            WriteClientOnlyProperty("mvActive", StyleBot.GetStyleClassString(ControlStyle.MenuVerticalActive));
            WriteClientOnlyProperty("mgvRoot", StyleBot.GetStyleClassString(ControlStyle.MenuGroupVerticalRoot));
            WriteClientOnlyProperty("mivRoot", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalRoot));
            WriteClientOnlyProperty("mivIcon", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalIcon));
            WriteClientOnlyProperty("mivRootLink", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalRootLink));
            WriteClientOnlyProperty("mivRootHover", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalRootHover));
            WriteClientOnlyProperty("mivRootActive", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalRootActive));
            WriteClientOnlyProperty("mivRootSelected", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalRootSelected));
            WriteClientOnlyProperty("mivRootDisabled", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalRootDisabled));
            WriteClientOnlyProperty("mgv", StyleBot.GetStyleClassString(ControlStyle.MenuGroupVertical));
            WriteClientOnlyProperty("miv", StyleBot.GetStyleClassString(ControlStyle.MenuItemVertical));
            WriteClientOnlyProperty("mivLink", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalLink));
            WriteClientOnlyProperty("mivParent", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalParent));
            WriteClientOnlyProperty("mivParentLink", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalParentLink));
            WriteClientOnlyProperty("mivActive", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalActive));
            WriteClientOnlyProperty("mivHover", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalHover));
            WriteClientOnlyProperty("mivDisabled", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalDisabled));
            WriteClientOnlyProperty("mivSelected", StyleBot.GetStyleClassString(ControlStyle.MenuItemVerticalSelected));

            // This block mirrors the vertical one key for key, with h in place of v, so both
            // orientations' classes are always sent.
            WriteClientOnlyProperty("mhDisabled", StyleBot.GetStyleClassString(ControlStyle.MenuHorizontalDisabled));
            WriteClientOnlyProperty("mhActive", StyleBot.GetStyleClassString(ControlStyle.MenuHorizontalActive));
            WriteClientOnlyProperty("mghRoot", StyleBot.GetStyleClassString(ControlStyle.MenuGroupHorizontalRoot));
            WriteClientOnlyProperty("mihRoot", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalRoot));
            WriteClientOnlyProperty("mihIcon", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalIcon));
            WriteClientOnlyProperty("mihRootLink", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalRootLink));
            WriteClientOnlyProperty("mihRootHover", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalRootHover));
            WriteClientOnlyProperty("mihRootActive", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalRootActive));
            WriteClientOnlyProperty("mihRootSelected", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalRootSelected));
            WriteClientOnlyProperty("mihRootDisabled", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalRootDisabled));
            WriteClientOnlyProperty("mgh", StyleBot.GetStyleClassString(ControlStyle.MenuGroupHorizontal));
            WriteClientOnlyProperty("mih", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontal));
            WriteClientOnlyProperty("mihLink", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalLink));
            WriteClientOnlyProperty("mihParent", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalParent));
            WriteClientOnlyProperty("mihParentLink", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalParentLink));
            WriteClientOnlyProperty("mihActive", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalActive));
            WriteClientOnlyProperty("mihHover", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalHover));
            WriteClientOnlyProperty("mihDisabled", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalDisabled));
            WriteClientOnlyProperty("mihSelected", StyleBot.GetStyleClassString(ControlStyle.MenuItemHorizontalSelected));

            // The behaviour settings follow; aoh carries ActivateOnHover, cmonc carries
            // CloseMenuOnClick, and TabIndex is sent as a string.
            WriteClientOnlyProperty("enableScrolling", DataMenu.EnableScrolling);
            WriteClientOnlyProperty("tabIndex", DataMenu.TabIndex.ToString());
            WriteClientOnlyProperty("subMenuClosingDelay", this.DataMenu.SubMenuClosingDelay);
            WriteClientOnlyProperty("subMenuOpeningDelay", DataMenu.SubMenuOpeningDelay);
            WriteClientOnlyProperty("aoh", DataMenu.ActivateOnHover);
            WriteClientOnlyProperty("cmonc", DataMenu.CloseMenuOnClick);
            WriteClientOnlyProperty("enabled", DataMenu.Enabled);

            // The address is written only when an item is selected, so no selectedItemAdr key is
            // sent otherwise.
            if (DataMenu.SelectedItem != null)
                WriteClientOnlyProperty("selectedItemAdr", DataMenu.SelectedItem.FullAddress);
           

            base.SaveClientProperties();
        }

        #endregion ClientOnlyProperties

        #region PostData and Events
        // DataMenu events-related fields, methods a properties
        protected override bool FormatCollectionEvent(NavigationControls.NavItem item, int propIndex, object value)
        {
            // A click is queued with the enum value itself as its key, while a selection below
            // uses the integer propIndex. RaisePostDataChangedEvent casts First to int in both
            // comparisons, so both forms match. Returning true skips the base handling for this
            // change.
            if (propIndex == (int)NavigationControls.DataMenuItemProps.Clicked)
            {
                NavigationControls.DataMenuItemEventArgs args = new NavigationControls.DataMenuItemEventArgs(item as NavigationControls.DataMenuItem);
                EventList.Add(new Pair(NavigationControls.DataMenuItemProps.Clicked, args));
                return true;
            }

            // The Bools property packs several flags into one int. Only a change with the Selected
            // flag set is queued as a selection; any other Bools change falls through to the base.
            if (propIndex == (int)NavigationControls.DataMenuItemProps.Bools &&
                StateBot.CheckBoolFlag((int)value, ClientUIFlags.Selected))
            {
                NavigationControls.DataMenuItemEventArgs args = new NavigationControls.DataMenuItemEventArgs(item as NavigationControls.DataMenuItem);
                EventList.Add(new Pair(propIndex, args));
                return true;
            }

            return base.FormatCollectionEvent(item, propIndex, value);
        }

       

        /// <summary>
        /// Exposes the inherited event queue to other code in the assembly without widening the
        /// protected member itself.
        /// </summary>
        internal List<Pair> EventListInternal
        {
            get { return EventList; }
        }

        /// <summary>
        /// Exposes the inherited transaction lists to other code in the assembly in the same way.
        /// </summary>
        internal object[] TransactionListsInternal
        {
            get { return TransactionLists; }
        }

        protected override void RaisePostDataChangedEvent()
        {
            // Entries are replayed in the order FormatCollectionEvent queued them, so a selection
            // and a click from one postback fire in that order.
            foreach (Pair e in EventList)
            {
                if ((int)e.First == (int)NavigationControls.DataMenuItemProps.Bools)
                //Raise the ItemSelected event
                {
                    NavigationControls.DataMenuItemEventArgs a =
                        e.Second as NavigationControls.DataMenuItemEventArgs;
                    // The selection is stored on the menu only when the item's address contains no
                    // -1, matching the -1 tag used for the menu-level group; ItemSelected is
                    // raised in both cases.
                    if (a.Item != null && a.Item.FullAddress.Contains("-1") == false)
                        _dataMenu.SelectedItem = a.Item;

                    _dataMenu.OnItemSelected(a);
                }

                if ((int)e.First == (int)NavigationControls.DataMenuItemProps.Clicked)
                //Raise the ItemClick event
                {
                    NavigationControls.DataMenuItemEventArgs a =
                        e.Second as NavigationControls.DataMenuItemEventArgs;
                    // ItemClick gets the same event args object that was built when the click was
                    // queued.
                    _dataMenu.OnItemClick(a);
                }
            }//end foreach
        }

        protected override bool DeferLoadPostDataProcessing
        {
            get
            {
                // Processing is deferred only when view state has not been loaded yet and the menu
                // still has no items, which is when posted changes would have no items to apply
                // to.
                if (!this.LoadViewStateCalled &&_dataMenu.Items.Count == 0)
                    return true;

                return false;
            }
        }
        
        protected internal override void HandleRaisePostDataChangedEvent()
        {
            base.HandleRaisePostDataChangedEvent();
        }
        #endregion // PostData and Events

        protected override Int32 PropCount
        {
            get { return 6; }
        }

        #region Client/Server property management
        // This will set the default value for the client-side flags
        protected override void EnsureFlags()
        {
            // The base defaults are set first, then dragging and dropping are both defaulted to
            // false for this control.
            base.EnsureFlags();

            EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
        }
        #endregion Client/Server property management

        protected override AppStyling.AppStyleInfo AppStyleInfo()
        {
            // Each RoleInfo names a style role for this control. Only ControlVertical and
            // ControlHorizontal pass 0 as the second argument; every other role passes -1.
            AppStyling.RoleInfo[] roleInfo = new AppStyling.RoleInfo[] {
            new AppStyling.RoleInfo("ControlVertical", 0, null, 0),
            new AppStyling.RoleInfo("ControlVerticalActive", -1, null, 0),
            new AppStyling.RoleInfo("ControlVerticalDisabled", -1, null, 0),
            new AppStyling.RoleInfo("MenuGroupVerticalRoot", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalRoot", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalIcon", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalRootLink", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalRootSelected", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalRootActive", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalRootHover", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalRootDisabled", -1, null, 0),
            new AppStyling.RoleInfo("MenuGroupVertical", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVertical", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalLink", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalParent", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalParentLink", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalSelected", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalActive", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalHover", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalDisabled", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemVerticalSeparator", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollContainerVertical", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerRootTop", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerRootBottom", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerTop", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerBottom", -1, null, 0),

            new AppStyling.RoleInfo("ControlHorizontal", 0, null, 0),
            new AppStyling.RoleInfo("ControlHorizontalActive", -1, null, 0),
            new AppStyling.RoleInfo("ControlHorizontalDisabled", -1, null, 0),
            new AppStyling.RoleInfo("MenuGroupHorizontalRoot", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalRoot", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalIcon", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalRootLink", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalRootSelected", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalRootActive", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalRootHover", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalRootDisabled", -1, null, 0),
            new AppStyling.RoleInfo("MenuGroupHorizontal", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontal", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalLink", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalParent", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalParentLink", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalSelected", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalActive", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalHover", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalDisabled", -1, null, 0),
            new AppStyling.RoleInfo("MenuItemHorizontalSeparator", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollContainerHorizontal", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerRootLeft", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerRootRight", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerLeft", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollerRight", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollButton", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollIcon", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollIconTop", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollIconBottom", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollIconLeft", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollIconRight", -1, null, 0),

            new AppStyling.RoleInfo("MenuScrollContainer", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollContainerRootVertical", -1, null, 0),
            new AppStyling.RoleInfo("MenuScrollContainerRootHorizontal", -1, null, 0),
            new AppStyling.RoleInfo("MenuGroupScrollingVertical", -1, null, 0),
            new AppStyling.RoleInfo("MenuGroupScrollingHorizontal", -1, null, 0)
            };

            // Combines the control name, the stylesheet file name, the igdm_ string and the role
            // table into the style info handed back to the base helper.
            AppStyling.AppStyleInfo appStyleInfo = new AppStyling.AppStyleInfo(
                "WebDataMenu",    // Control name
                "ig_datamenu.css", // appearanceCssFilename
                "igdm_",
                roleInfo);

            return appStyleInfo;
        }
    }
    #endregion DataMenuBot
}
