using System;

namespace Infragistics.WebUI.WebSpellChecker
{
    using System.ComponentModel;
    using Infragistics.WebUI.Shared;
    using System.Web.UI;

    /// <summary>
    /// Contains the autopostback flags for the Infragistics Webspellchecker control
    /// </summary>
    public class AutoPostBackFlags : WebObjectBase
    {
        /// <summary>
        /// GetValue and SetValue keep the property under this key. If the key is renamed, values
        /// stored under the old key are no longer read.
        /// </summary>
        private const string SpellCheckCompleteId = "SpellCheckComplete";
        /// <summary>
        /// Initialize new instance of <see cref="AutoPostBackFlags"/> class
        /// </summary>
        internal AutoPostBackFlags()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether server side events should be fired on spell check complete.
        /// <p class="body">
        /// Server side events cause a postback to happen on the page.
        /// </p>
        /// </summary>
        [LocalizedDescription("LD_AutoPostBackFlags_P_SpellCheckComplete")]
        [Category("Behavior")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(false)]
        public bool SpellCheckComplete
        {
            // Returns false when nothing has been stored under the key, which matches
            // DefaultValue(false).
            get { return this.GetValue(SpellCheckCompleteId, false); }
            set
            {
                this.SetValue(SpellCheckCompleteId, value);
            }

        }
    }
}
