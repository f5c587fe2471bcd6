using System;
using System.Diagnostics;

namespace OpenPop.Common.Logging
{
    /// <summary>
    ///   Logs OpenPop related messages to the system Trace
    /// </summary>
    /// <seealso cref="Trace" />
    public class DiagnosticsLogger : ILog
    {
        #region Implementation of ILog

        /// <summary>
        ///   Logs an error message to the logging system. This message is about an error that can be ignored, but where it is
        ///   still recommended to log the error.
        /// </summary>
        /// <param name="message">The message that should be logged concerning the error.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="message" /> is <c>null</c></exception>
        public void LogError(string message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            Trace.WriteLine("OpenPOP: " + message);
        }

        /// <summary>
        ///   Logs a debug message to the logging system. This message is for debug purposes and could contain valuable
        ///   information to OpenPop developers.
        /// </summary>
        /// <param name="message">The message that should be logged.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="message" /> is <c>null</c></exception>
        public void LogDebug(string message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            Trace.WriteLine("OpenPOP: (DEBUG) " + message);
        }

        #endregion
    }
}
