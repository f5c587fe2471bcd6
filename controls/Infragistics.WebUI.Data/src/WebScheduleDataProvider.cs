namespace Infragistics.WebUI.Data
{
    /// <summary>
    /// This enumeration is used to specify the result of an operation
    /// on the current activity
    /// </summary>
    public enum ErrorCondition
    {
        /// <summary>
        /// Operation succeeded.
        /// </summary>
        OK                   = 0x00,

        /// <summary>
        /// No connection to the database at present.
        /// </summary>
        NoConnection         = 0x0100,

        /// <summary>
        /// Operation failed due to a concurrency conflict.
        /// This problem may lead to optimistic concurrency
        /// errors.
        /// </summary>
        ConcurrencyConflict  = 0x200,

        /// <summary>
        /// ADO.NET error with the database
        /// </summary>
        DataError            = 0x00FF,
    }

    #region InitializeActivityEventHandler
    /// <summary>
    /// Represents the method that handles the <see cref="WebScheduleDbProvider.InitializeActivity"/> event of a <b>WebScheduleDataProvider</b>.
    /// </summary>
    public delegate void InitializeActivityEventHandler(object sender, InitializeActivityEventArgs e);
    #endregion //InitializeActivityEventHandler

    #region InitializeRecurrenceEventHandler
    
    /// <summary>
    /// Represents the method that handles the <see cref="WebScheduleDbProvider.InitializeRecurrence"/> event of a <b>WebScheduleDataProvider</b>.
    /// </summary>
    public delegate void InitializeRecurrenceEventHandler(object sender, InitializeRecurrenceEventArgs e);
    #endregion //InitializeRecurrenceEventHandler
    
    #region InitializeResourceEventHandler
    /// <summary>
    /// Represents the method that handles the <see cref="WebScheduleDbProvider.InitializeResource"/> event of a <b>WebScheduleDataProvider</b>.
    /// </summary>
    public delegate void InitializeResourceEventHandler(object sender, InitializeResourceEventArgs e);
    #endregion //InitializeResourceEventHandler

    #region DataProviderErrorEventHandler
    /// <summary>
    /// Represents the method that handles the <see cref="WebScheduleDbProvider.DataProviderError"/> event of a <b>WebScheduleDataProvider</b>.
    /// </summary>
    public delegate void DataProviderErrorEventHandler(object sender, DataProviderErrorEventArgs e);
    #endregion //DataProviderErrorEventHandler

    /// <summary>
    /// The values run in order from Abort (0) through Skip (1) to Retry (2), and code outside this
    /// file may compare or store them as numbers.
    /// </summary>
    internal enum RecoveryStatus
    {
        /// <summary>
        /// Zero means Abort, so an unset or default-initialized RecoveryStatus stops the operation
        /// rather than skipping or retrying it.
        /// </summary>
        Abort = 0,
        Skip  = 1,
        Retry = 2,
    }
}
