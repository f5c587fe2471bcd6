/*
 * Holds the grid's auto-postback options in the view-state-backed ObjectBase property store. It
 * currently has a single flag, for the header checkbox, and that flag alone decides whether the
 * object counts as empty and what ToString returns.
 */
using System;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Persistence;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
    // Class which holds the auto postback flags of the grid
    public class DataGridAutoPostBackFlags : ObjectBase
    {
        #region Constants

        private const string HeaderCheckBoxCheckedID = "af0";

        #endregion // Constants
        
        #region Constructors

        public DataGridAutoPostBackFlags(bool trackViewState) : base(trackViewState)
        {
        }

        #endregion // Constructors

        #region Properties

        [LocalizedDescription("LD_UnboundCheckbox_HeaderChecked")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool HeaderCheckBoxChecked
        {
            get
            {
                // Read from the store under "af0"; false when nothing is stored.
                return this.GetValue<bool>(HeaderCheckBoxCheckedID, false);
            }
            set
            {
                this.SetValue(HeaderCheckBoxCheckedID, value);
            }
        }

        #endregion // Properties

        #region Base Class Overrides

        #region IsEmpty
        public override bool IsEmpty
        {
            // Empty exactly when the header flag is false, since that flag is the only property.
            get { return !this.HeaderCheckBoxChecked; }
        }
        #endregion // IsEmpty

        #region ToString
        public override string ToString()
        {
            if (this.IsEmpty)
                return String.Empty;

            // Falls back to a fixed English label when the localized string is null or empty.
            string text = SR.GetString("LD_HasData");
            if (text != null && text.Length != 0)
                return text;

            return "(Has Data)";
        }
        #endregion // ToString

        #endregion // Base Class Overrides
    }
}
