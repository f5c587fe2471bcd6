using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

using Infragistics.Shared;
using Infragistics.Web.UI.Framework;

using Resources = Infragistics.Web.UI.Framework.IGFramework;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// base class for any control that derives from NavControl bot.
    /// </summary>
    public class NavBot : RunBot
    {
        private NavControl _navControl;
        #region Constructor
        /// <summary>
        /// Defaul constructor
        /// </summary>
        /// <param name="IControlMain"> pointer to the control</param>
        public NavBot(IControlMain IControlMain)
            : base(IControlMain)
        {
            _navControl = IControlMain as NavControl;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Indicates whether the client state of the webtree is dirty.
        /// </summary>
        protected virtual bool IsClientStateDirty
        {
            get { return false; }
        }

        #endregion

        #region LoadClientCollections
        /// <summary>
        /// Loads the client side changes that were made to the server collections, like when new navi-
        /// gation nodes are added with their properties, etc.
        /// </summary>
        /// <param name="collections">The array of collections returned from the client component, using
        /// the specialized name-value pair API</param>
        protected override void LoadClientCollectionsTransactionList(object[] collections)
        {
            // are there any modified collections at all?
            Dictionary<string, object> collDict = collections[0] as Dictionary<string, object>; // 0 is collectionIDsAndTransactions
            // Slot 0 of the collections array holds a map from collection id to its transaction
            // array; a null or empty map means there are no client changes.
            if (collDict != null && collDict.Count > 0)
            {
                // go through the list of collection id and collection transactions
                foreach (KeyValuePair<string, object> pair in collDict)
                {
                    // pair key is the collection id and pair value is transaction array
                    object[] transaction = (object[])pair.Value;

                    // get the flat tab page using the collection id
                    NavItem flatItem = null;                    

                    // FlatTreeTabPane.FullAddress would give something like, "tg_tv_0_3,a"
                    // W/ or w/o the suffix "a", the method CollectionUIObject.Address.ResolveUIObject works fine
                    // So in the case below, get rid of "a" or any suffix after the comma in the transaction key                    
                    if (IsClientStateDirty)
                    {
                        // A transaction is [address, property index or name, new value]. Any
                        // suffix after a comma is stripped from the address before it is looked
                        // up.
                        string idKey = transaction[0] as string;
                        if (!String.IsNullOrEmpty(idKey))
                        {                            
                            if (idKey.IndexOf(',') != -1) transaction[0] = idKey.Split(',')[0];                            
                        }

                        WebDataTree wdt = this.Control as WebDataTree;
                        // Tree node addresses without an ",a" or ",c" suffix are looked up in the
                        // tree's node snapshot; a missing key leaves the item null and the
                        // transaction is skipped.
                        if (wdt != null && idKey.IndexOf(",a") == -1 && idKey.IndexOf(",c") == -1)
                        {
                            try { flatItem = wdt.AllNodesSnapshot[transaction[0] as string]; }
                            catch (KeyNotFoundException) { }
                        }
                        else if (idKey.IndexOf(",a") != -1 || idKey.IndexOf(",c") != -1)
                        {
                            flatItem = this.ResolveItem((string)transaction[0]);
                        }
                    }
                    else
                    {
                        // When the client state is not dirty the address is passed to the control
                        // as it is.
                        flatItem = _navControl.ResolveItem((string)transaction[0]);
                    }
                    if (flatItem != null)
                    {
                        object newValue = transaction[2];
                        // An int key is applied as a positional property and a string key as an
                        // occasional property; any other key type is ignored.
                        if (transaction[1] is int)
                        {                            
                            int propIndex = (int)transaction[1];
                            // Derived bots can veto loading a value by returning false.
                            if (this.FormatCollectionEvent(flatItem, propIndex, newValue))
                                ((IClientState)flatItem).LoadPositionalProperty(propIndex, newValue);
                        }
                        else if (transaction[1] is string)
                        {
                            string propName = (string)transaction[1];
                            if (this.FormatCollectionEvent(flatItem, propName, newValue))
                                ((IClientState)flatItem).LoadOccasionalProperty(propName, newValue);
                        }
                    }
                }
            }
        }

        #endregion

        #region FormatCollectionEvent

        /// <summary>
        /// Allows for a derived control to control if a positional property should be loaded from client to server after an event in the item collection client api is fired.
        /// </summary>
        /// <param name="item"> The NavItem associated with this </param>
        /// <param name="propIndex"> The index of the positional property to be loaded </param>
        /// <param name="value"> The value being set on the server property</param>
        /// <returns> A boolean that controls if the the LoadPositionalProperty call should occur</returns>
        protected virtual bool FormatCollectionEvent(NavItem item, int propIndex, object value)
        {
            return true;
        }

        /// <summary>
        /// Allows for a derived control to control if an occasional property should be loaded from client to server after an event in the item collection client api is fired.
        /// </summary>
        /// <param name="item"> The NavItem associated with this </param>
        /// <param name="propName"> The name of the occasional property to be loaded </param>
        /// <param name="value"> The value being set on the server property</param>
        /// <returns> A boolean that controls if the the LoadPositionalProperty call should occur</returns>
        protected virtual bool FormatCollectionEvent(NavItem item, string propName, object value)
        {
            return true;
        }

        #endregion

        #region ResolveItem
        /// <summary>
        /// Resolves the item by its full address.
        /// </summary>
        /// <param name="fullAddress"></param>
        /// <returns></returns>
        protected internal NavItem ResolveItem(string fullAddress)
        {
            return _navControl.ResolveItem(fullAddress);
        }
        #endregion

        #region EnsureFlags
        protected override void EnsureFlags()
        {
            base.EnsureFlags();

            // Navigation items are enabled, hoverable and selectable unless something says
            // otherwise.
            EnsureFlag(ClientUIFlags.Enabled, DefaultableBoolean.True);
            EnsureFlag(ClientUIFlags.Hoverable, DefaultableBoolean.True);
            EnsureFlag(ClientUIFlags.Selectable, DefaultableBoolean.True);

        }
        #endregion
    }
}
