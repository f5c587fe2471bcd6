using System;

namespace Infragistics.UltraChart.Shared.Exceptions {
    /// <summary>
    /// Represents an Exception during storing Image to a session.
    /// </summary>
    public class ImageStoreException : Exception {
        /// <summary>
        /// Constructor for ImageStoreException Class.
        /// </summary>
        public ImageStoreException() {
        }

        /// <summary>
        /// Constructor for ImageStoreException Class.
        /// </summary>
        /// <param name="message">A string containing related information.</param>
        public ImageStoreException(string message) : base( message ) {
        }

        /// <summary>
        /// Constructor for ImageStoreException Class.
        /// </summary>
        /// <param name="message">A string containing related information.</param>
        /// <param name="innerEx">Another exceprtion.</param>
        public ImageStoreException(string message, Exception innerEx) : base(message, innerEx) {
        }
    }
}
