using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// <para class="body">Controls <see cref="ContentTabItem"/>s which will be
    /// laid out in a <see cref="WebTab"/> control. See the <see cref="WebTab.Tabs"/>
    /// property.</para>
    /// </summary>
    public class TabItemCollection : LayoutPaneCollection
    {
        #region Properties

        internal WebTab WebTab
        {
            get
            {
                // Null when the owning control is not a WebTab, in which case template setup is
                // skipped.
                return this.ControlMain as WebTab;
            }
        }

        #endregion // Properties

        #region Methods

                #region Add
        /// <summary>
        /// Adds a <see cref="ContentTabItem"/> to the collection
        /// </summary>
        /// <returns>A reference to the added <see cref="ContentTabItem"/></returns>
        public ContentTabItem Add()
        {
            // The cast assumes CreateLayoutPane produces ContentTabItem instances for this
            // collection; anything else throws InvalidCastException here.
            ContentTabItem tab = (ContentTabItem)this.CreateLayoutPane();
            this.Add(tab);
            return tab;
        }

        /// <summary>
        /// Adds a <see cref="ContentTabItem"/> to the collection
        /// </summary>
        /// <param name="tabItem">The <see cref="ContentTabItem"/> to add</param>
        public void Add(ContentTabItem tabItem)
        {
            this.InternalAdd(tabItem);
            // Templates are set up right after adding so a tab added at run time gets its content
            // controls built at once.
            this.FixTemplate(tabItem);
        } 
                #endregion  // Add
        
        #region Insert
        /// <summary>
        /// Adds a <see cref="ContentTabItem"/> to the collection
        /// </summary>
        /// <param name="index">The index where the <see cref="ContentTabItem"/> should be inserted</param>
        /// <param name="tabItem">The <see cref="ContentTabItem"/> to add</param>
        public void Insert(int index, ContentTabItem tabItem)
        {
            base.InternalInsert(index, tabItem);
            this.FixTemplate(tabItem);
        }
        #endregion //Insert

            #region Remove
        /// <summary>
        /// Removes a <see cref="ContentTabItem"/> from the collection
        /// </summary>
        /// <param name="tabItem"><see cref="ContentTabItem"/> to remove</param>
        public void Remove(ContentTabItem tabItem)
        {
            base.Remove(tabItem);
        }
            #endregion //Remove

            #region FixTemplate
    /// <summary>
    /// Builds templates for just this one tab by pointing _itemToInstantiate at it for the duration
    /// of the call, then clears it so later calls cover every tab. Nothing happens when the
    /// collection has no owning WebTab.
    /// </summary>
    private void FixTemplate(ContentTabItem tab)
    {
		WebTab webTab = this.WebTab;

        if (null == webTab)
            return;

        webTab._itemToInstantiate = tab;
        webTab.InstantiateTemplates();
        webTab._itemToInstantiate = null;

    }
            #endregion //FixTemplate

            #region IndexOf
        /// <summary>
        /// Returns the index of a <see cref="ContentTabItem"/> in the collection.
        /// </summary>
        /// <param name="tabItem">The <see cref="ContentTabItem"/> to located</param>
        /// <returns>The index of the specified <see cref="ContentTabItem"/> if it is found in the collection; otherwise -1.</returns>
        public int IndexOf(ContentTabItem tabItem)
        {
            return base.IndexOf(tabItem);
        }
            #endregion //IndexOf

            #region Contains
        /// <summary>
        /// Determines whether a <see cref="ContentTabItem"/> is in the collection.
        /// </summary>
        /// <param name="tabItem">The <see cref="ContentTabItem"/> to locate in the collection</param>
        /// <returns>true if item is found in the collection; otherwise false</returns>
        public bool Contains(ContentTabItem tabItem)
        {
            return base.Contains(tabItem);
        }

            #endregion //Contains

            #region Indexer
        /// <summary>
        /// Returns the <see cref="ContentTabItem"/> at the specified index.
        /// </summary>
        public new ContentTabItem this[int index]
        {
            get
            {
                return (ContentTabItem)base[index];
            }
            set
            {
                base[index] = value;
            }
        }
            #endregion //Indexer

            #region FindTabFromKey
        /// <summary>
        /// Returns the first tab that has a matching <see cref="ContentTabItem.Key"/>.
        /// </summary>
        /// <param name="key">The developer defined key for which the first tab is to be returned.</param>
        /// <returns>A tab with a matching key or null.</returns>
        public ContentTabItem FindTabFromKey(string key)
        {
            // A null or empty key returns null without scanning; the match is ordinal and
            // case-sensitive, and the first tab in collection order wins when keys repeat.
            if (!String.IsNullOrEmpty(key))
            {
                foreach (ContentTabItem tab in this)
                {
                    if (tab.Key.Equals(key))
                        return tab;
                }
            }

            return null;
        }
            #endregion //FindItemFromKey

        #endregion // Methods
    }
}
