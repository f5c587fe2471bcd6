using System;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Used to specify the auto post back flags for UpdatePanel support. When the rating control is rendered inside an UpdatePanel and a server side operation occurs that requires the UpdatePanel to postback, these flags are used to determine which operations rendered in the currently active UpdatePanel instance will trigger an async postback.
	/// </summary>
    public class RatingAutoPostBackFlags : ObjectBase
    {
        #region Private Members
        /// <summary>
        /// View-state key under which the Rated flag is stored; renaming it orphans flags already
        /// persisted in view state.
        /// </summary>
        private const string RateFlagID = "A" ;
        #endregion Private Members

        #region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="RatingAutoPostBackFlags"/> class with the specified tracking state.
		/// </summary>
		/// <param name="trackViewState">A boolean value representing if view state should be tracked.</param>
        public RatingAutoPostBackFlags( bool trackViewState )
            : base( trackViewState )
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="RatingAutoPostBackFlags"/> class.
		/// </summary>
        public RatingAutoPostBackFlags()
        {
        }

        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets and sets whether the control will checkin UpdatePanel after the value has changed.
        /// </summary>
        [NotifyParentProperty( true )]
        [LocalizedDescription( "LD_WR_APF_P_Rated" )]
        [DefaultValue( AutoPostBackFlag.Off )]
        public AutoPostBackFlag Rated
        {
            get
            {
				// Falls back to Off when nothing has been stored, so a fresh instance reports the
				// default without writing to view state.
				return (AutoPostBackFlag)this.GetValue( RateFlagID, (int)AutoPostBackFlag.Off );
            }
            set
            {
				this.SetValue( RateFlagID, (int)value );
            }
        }

         /// <summary>
        /// Gets whether this object is empty with no client changes.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // Rated is the only flag, so the object counts as empty exactly when it is Off;
                // keep this in step if flags are added.
                return this.Rated == AutoPostBackFlag.Off;
            }
        }
        #endregion Properties

        #region Overrides
        /// <summary>
        /// Converts this <see cref="RatingAutoPostBackFlags"/> to a <see cref="String"/>.
        /// </summary>
        /// <returns><see cref="String"/> that represents this <see cref="RatingAutoPostBackFlags"/>.</returns>
        public override string ToString()
        {
            // An empty string lets designers show the property as unset.
            if (this.IsEmpty)
            {
                return string.Empty;
            }
            else
            {
                // If the localized text is missing or empty, the fixed "(Has Data)" text is used
                // instead.
                string hasData = SR.GetString("LD_HasData");
			    return (hasData != null && hasData.Length > 0 ? hasData : "(Has Data)");
            }
        }
        #endregion Overrides 
    }
}
