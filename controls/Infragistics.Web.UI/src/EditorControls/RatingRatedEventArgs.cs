using System;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// The event arguments passed to the WebRating Rated event handler.    
    /// </summary>
    public class RatingRatedEventArgs : EventArgs
    {
        #region Private Variables

        private double _previousValue;
        private double _newValue;

        #endregion // Private Variables

        #region Constructors
        /// <summary>
        /// Creates a new event arguments object to pass to <see cref="WebRating.Rated"/> event handler.
        /// </summary>
        /// <param name="PreviousValue">The previous Value of the <see cref="WebRating"/> before it was changed.</param>
        /// <param name="NewValue">The new Value of the <see cref="WebRating"/> after it was changed.</param>
        public RatingRatedEventArgs(double PreviousValue, double NewValue)
        {
            // Both values are set once here and cannot be changed afterwards.
            this._previousValue = PreviousValue;
            this._newValue = NewValue;
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The previous value of the <see cref="WebRating"/> before it was changed.
        /// </summary>
        public double PreviousValue
        {
            get { return this._previousValue; }
        }

        /// <summary>
        /// The new value of the <see cref="WebRating"/> after it was changed.
        /// </summary>
        public double NewValue
        {
            get { return this._newValue; }
        }

        #endregion
    }
}
