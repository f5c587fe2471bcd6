/*
 * Collects CSS rules built at run time, from WebControls.Style objects or raw rule text, each
 * under a class name, and renders the new ones as a CSS block. Each rule goes into a registry list
 * kept in ASP.NET session state, reused on ajax postbacks and cleared on other requests. It also
 * goes into a per-instance churn list when its name is new or churn is forced. GetStyleBlock
 * writes only the churn list, so rules an earlier ajax request registered are not sent again.
 * Generated names come from the key's hash code, probed against IDs this instance already handed
 * out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Collections;
using Infragistics.Shared;
using Infragistics.Web.UI.ListControls;

namespace Infragistics.Web.UI.Framework.AppStyling
{
	 #region CssRegistry
    /// <summary>
    /// Used internally to manage runtime generated css rules
    /// </summary>
    public class CssRegistry
    {
        #region Members

        private const string CssRegistryKey = "IG_APP_STYLING_CSS_REGISTRY";

        private List<CssDescription> _registry;
        private List<CssDescription> _churn;
        private Hashtable _uniqueIds = new Hashtable();

        #endregion //Members

        #region Constructor

        public CssRegistry()
        {
        }

        #endregion //Constructor
      

        #region Properties

        #region Private

        /// <summary>
        /// Loaded on first use per instance. With a session, the stored list is reused on ajax
        /// postbacks and emptied on any other request, so a full page load starts with no known
        /// rules. Without a session, the list lives only in this instance.
        /// </summary>
        private List<CssDescription> Registry
        {
            get
            {
                if (this._registry == null)
                {
                    // try to load the registry from the session
                    if (HttpContext.Current != null && HttpContext.Current.Session != null)
                        this._registry = HttpContext.Current.Session[CssRegistryKey] as List<CssDescription>;

                    // if the session was not available or did not contain the registry then create a new one
                    if ( null == this._registry )
                    {
                        this._registry = new List<CssDescription>();

                        // and store it in the session
                        if (HttpContext.Current != null && HttpContext.Current.Session != null)
                            HttpContext.Current.Session[CssRegistryKey] = this._registry;
                    }
                    else if (!AppSettings.IsAjaxPostBack)
                    {
                        // if this is not an ajax postback we should clear the items from the previous request
                        this._registry.Clear();
                    }
                }

                return this._registry;
            }
        }

        /// <summary>
        /// Rules added through this instance for GetStyleBlock to write; never stored in the
        /// session.
        /// </summary>
        private List<CssDescription> Churn
        {
            get
            {
                if (null == this._churn)
                    this._churn = new List<CssDescription>();

                return this._churn;
            }
        }

        #endregion //Private

        #endregion //Properties

        #region Methods

        #region Private

        /// <summary>
        /// Steps up from the key's hash, wrapping from int.MaxValue to int.MinValue, until a value
        /// is unused, then formats it as hex. A hash of 255 gives "igff", or "ig100" if 255 is
        /// taken; -1 gives "igffffffff". IDs are unique only within this instance.
        /// </summary>
        private string GetUniqueID(object key)
        {
            int hash = key.GetHashCode();
            while (this._uniqueIds[hash] != null)
            {
                if (hash == int.MaxValue)
                    hash = int.MinValue;
                else
                    hash++;
            }

            this._uniqueIds[hash] = true;
            return String.Format("ig{0:x}", hash);
        }

        private void Add(CssDescription desc)
        {
            this.Add(desc, false);
        }

        /// <summary>
        /// The registry keeps the first description for a name. Churn gets the description when the
        /// name is new, or whenever forceChurn is set, so an already known rule can be written
        /// again.
        /// </summary>
        private void Add(CssDescription desc, bool forceChurn)
        {
            bool exists = Exists(desc.Name);

            if (!exists)
                this.Registry.Add(desc);

            // notify monitors for changes on the css registry
            if (!exists || forceChurn)
                this.Churn.Add(desc);
        }

        #endregion //Private
        
        #region Public
        /// <summary>
        /// The default selector ".{0}" makes a class rule from the generated name, e.g.
        /// ".igff{...}". {0} in a custom selector is replaced by the name, and literal braces must
        /// be doubled because it goes through String.Format.
        /// </summary>
        public string Add(System.Web.UI.WebControls.Style style, string selector)
        {
            string id = this.GetUniqueID(style);
            this.Add(new CssDescription { Name = id, Style = style, Selector = string.IsNullOrEmpty(selector) ? ".{0}" : selector });

            return id;
        }
        
        /// <summary>
        /// The caller's class name is the key, so a second call with the same name changes neither
        /// list and the first style wins.
        /// </summary>
        public void Add(System.Web.UI.WebControls.Style style, string cssClass, string selector)
        {
            this.Add(new CssDescription { Name = cssClass, Style = style, Selector = string.IsNullOrEmpty(selector) ? ".{0}" : selector });
        }

        public string Add(string rules, string selector)
        {
            return this.Add(rules, selector, false);
        }

        /// <summary>
        /// Identical text gets the same first ID in a new instance, which may already be in the
        /// session registry; forceChurn still makes the next GetStyleBlock write it.
        /// </summary>
        public string Add(string rules, string selector, bool forceChurn)
        {
            string id = this.GetUniqueID(rules);
            this.Add( new CssDescription { Name = id, CustomRules = rules, Selector = string.IsNullOrEmpty(selector) ? ".{0}" : selector }, forceChurn);

            return id;
        }

        public void Add(string rules, string cssClass, string selector)
        {
            this.Add(new CssDescription { Name = cssClass, CustomRules = rules, Selector = string.IsNullOrEmpty(selector) ? ".{0}" : selector });
        }

        public string GetStyleBlock(Page page, bool includeTags)
        {
            // Checks the field first, so an instance with no additions returns an empty string
            // without creating the churn list.
            if (null == this._churn || this.Churn.Count == 0)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            if (includeTags)
            {
                // A user agent containing "MSIE" gets id="igStyles" on the style tag; others get a
                // plain tag.
                bool isIE = page != null && page.Request != null && page.Request.UserAgent != null && 
                              !(page.Request.UserAgent.IndexOf("MSIE") < 0);
                sb.AppendLine(String.Format("<style{0} type=\"text/css\">", isIE ? " id=\"igStyles\"" : string.Empty ));
            }

            // Churn is not cleared here, so calling again on the same instance writes the same
            // rules again.
            for (int i = 0; i < this.Churn.Count; i++)
            {
 
                CssDescription item = this.Churn[i];

                if (item != null)
                {
                    // Each rule renders as the selector, then key:value; pairs from the Style,
                    // then the custom rules text as is, all inside braces.
                    sb.Append(String.Format(item.Selector, item.Name));
                    sb.Append("{");

                    if (item.Style != null)
                    {
                        CssStyleCollection styleAttributesCollection = item.Style.GetStyleAttributes(page);

                        if (styleAttributesCollection != null && styleAttributesCollection.Keys != null)
                            foreach (string key in styleAttributesCollection.Keys)
                            {
                                sb.Append(key);
                                sb.Append(":");
                                sb.Append(styleAttributesCollection[key]);
                                sb.Append(";");
                            }
                    }

                    if (item.CustomRules != null)
                        sb.Append(item.CustomRules);

                    sb.AppendLine("}");
                }
            }

            if (includeTags)
                sb.AppendLine("</style>");

            return sb.ToString();
        }
        #endregion //Public

        #region DataContext

        private bool Exists(string id)
        {
            // Linear search by name; reading Registry may first load or clear the session list.
            foreach (CssDescription desc in this.Registry)
            {
                if ( desc.Name == id)
                    return true;
            }

            return false;
        }

        #endregion //DataContext

        #endregion //Methods
        
        #region Nested Types

        /// <summary>
        /// Style is NonSerialized, so if the session store serializes the registry, restored
        /// entries keep name, selector and rules but lose the Style; Exists reads only Name.
        /// </summary>
        [Serializable]
        private class CssDescription 
        {
            private string _name;
            [NonSerialized]
            private System.Web.UI.WebControls.Style _style;
            private string _selector;
            private string _customRules;

            public string Name
            {
                get { return this._name; }
                set { this._name = value; }
            }

            public System.Web.UI.WebControls.Style Style
            {
                get { return this._style; }
                set { this._style = value; }
            }

            public string Selector
            {
                get { return this._selector; }
                set { this._selector = value; }
            }

            public string CustomRules
            {
                get { return this._customRules; }
                set { this._customRules = value; }
            }
        }
        #endregion //Nested Types
    }
    #endregion // CssRegistry
}
