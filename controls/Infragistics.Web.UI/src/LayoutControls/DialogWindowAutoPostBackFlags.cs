using System.ComponentModel;

using Ig = Infragistics.Shared;

using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
	/// Run-time object that contains properties that determine whether a specific client action triggers server events.
	/// </summary>
	public class DialogWindowAutoPostBackFlags : ObjectBase
    {
        #region Member Variables

        /// <summary>
        /// The one-letter keys name the stored values, so each must stay distinct from the others
        /// in this object.
        /// </summary>
        private const string WindowStateChangeID = "W";
        private const string MovedID = "M";
        private const string ResizedID = "R";

        #endregion Member Variables

        #region Constructor

        /// <summary>
		/// Initializes a new instance of <see cref="DialogWindowAutoPostBackFlags"/>.
		/// </summary>
		/// <param name="trackViewState">A boolean that determines whether the instance tracks changes in its property values.</param>
		public DialogWindowAutoPostBackFlags(bool trackViewState) : base(trackViewState) { }

        #endregion Constructor
      
        #region Properties 
      
		 
		#region Public Properties


        /// <summary>
        /// Used internally to specify whether the move action triggers an immediate server event.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowAutoPostBackFlags_P_Moved")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag Moved
        {
            get
            {
                // Zero is stored as the default, so an unset flag reads back as
                // AutoPostBackFlag.Off, matching the DefaultValue attribute.
                return (AutoPostBackFlag)this.GetValue( MovedID, 0 );
            }
            set
            {
                this.SetValue( MovedID, (int)value);
            }
        }

        /// <summary>
        /// Used internally to specify whether the resize action triggers an immediate server event.       
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowAutoPostBackFlags_P_Resized")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag Resized
        {
            get
            {
                return (AutoPostBackFlag)this.GetValue( ResizedID, 0 );
            }
            set
            {
                this.SetValue( ResizedID, (int)value );
            }
        }

        /// <summary>
        /// Used internally to specify whether the window state action triggers an immediate server event.
        /// </summary>
        [Ig.LocalizedDescription("LD_DialogWindowAutoPostBackFlags_P_WindowStateChange")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag WindowStateChange
        {
            get
            {
                return (AutoPostBackFlag)this.GetValue( WindowStateChangeID, 0 );
            }
            set
            {
                this.SetValue( WindowStateChangeID, (int)value );
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the object has any data.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // When the object cannot hold data it counts as empty, whatever the flags say.
                if (!this.IsDataPossible)
                    return true;

                // Empty means all three flags are at their zero value; a single non-Off flag makes
                // the object worth persisting.
                return this.Moved == 0 &&
                    this.Resized == 0 &&
                    this.WindowStateChange == AutoPostBackFlag.Off;
            }
        }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Returns the property's settings as a string.
        /// </summary>
        public override string ToString()
        {
            // An empty object shows as an empty string, so designers display nothing for untouched
            // flags.
            if (this.IsEmpty)
                return string.Empty;

            // The localized text is preferred; the literal fallback covers a missing or empty
            // resource.
            string text = Ig.SR.GetString("LD_HasData");
            if (text != null && text.Length != 0)
                return text;

            return "(Has Data)";
        }

        #endregion Base Class Overrides

        #endregion Properties 
    }
}
