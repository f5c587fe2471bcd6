using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;

namespace Infragistics.WebUI.Data
{
    /// <summary>
    /// Data Provider for WebSchedule that uses the SqlClient provider to access data.
    /// </summary>
    [LicenseProvider(typeof(Infragistics.WebUI.Shared.UltraLicenseProvider))]
    [Infragistics.WebUI.Design.IntellisenseTargetNamespace(@"http://schemas.infragistics.com/ASPNET/WebControls/WebScheduleData")]
    [Infragistics.WebUI.Shared.UltraLicense("WebScheduleSqlClientDataProvider")]
    public class WebScheduleSqlClientProvider : WebScheduleDbProvider
    {
        #region Private Members

        /// <summary>
        /// Targets the default instance on the local machine with SQL authentication; any real
        /// deployment is expected to supply its own connection string.
        /// </summary>
        static readonly string defaultConnectionString = @"Data Source=(local); Initial Catalog=WebSchedule1; User ID=sa; Password=; Packet Size=4096;";

        #endregion //Private Members

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public WebScheduleSqlClientProvider()
        {
            // Stored procedures are turned on at construction so the setting matches
            // UseStoredProcedureDefault before any property is read.
            base._shouldUseStoredProcs = true;
        }

        #endregion //Construction
        
        #region Base Class Overrides

        #region ConnectionStringDefault
        /// <summary>
        /// Returns the connection string to use for the sample database.
        /// </summary>
        protected override string ConnectionStringDefault
        {
            get
            {
                return defaultConnectionString;
            }
        }
        #endregion //ConnectionStringDefault

        #region UseStoredProcedureDefault
        /// <summary>
        /// Returns the value of the UseStoredProcedure default.
        /// </summary>
        protected override bool UseStoredProcedureDefault
        {
            get
            {
                // The SQL Server provider runs its commands through stored procedures unless this
                // default is overridden.
                return true;
            }
        }
        #endregion //UseStoredProcedureDefault

        #region CreateConnection
        /// <summary>
        /// Returns an object that implements the IDbConnection interface.
        /// The connection string passed in is luaded into the connection object
        /// returned.
        /// </summary>
        protected override IDbConnection CreateConnection(string connectionStr)
        {
            return new SqlConnection(connectionStr);
        }
        #endregion //CreateConnection

        #region GetTimestampFunction
        /// <summary>
        /// Returns a function which will yield a server timestamp. Called from SelectionUpdatedTime method.
        /// </summary>
        protected override string GetTimestampFunction()
        {
            // Timestamps come from the server in UTC, so values stay comparable across clients in
            // different time zones.
            return "getutcdate()";
        }
		#endregion //GetTimestampFunction

        #endregion //Base Class Overrides
    }
}
