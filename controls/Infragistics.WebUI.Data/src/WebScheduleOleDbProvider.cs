using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;

namespace Infragistics.WebUI.Data
{
    /// <summary>
    /// Data Provider for WebSchedule that uses the OleDb provider to access data.
    /// </summary>
    [LicenseProvider(typeof(Infragistics.WebUI.Shared.UltraLicenseProvider))]
    [Infragistics.WebUI.Shared.UltraLicense("WebScheduleOleDbDataProvider")]
    [Infragistics.WebUI.Design.IntellisenseTargetNamespace(@"http://schemas.infragistics.com/ASPNET/WebControls/WebScheduleData")]
    public class WebScheduleOleDbProvider : WebScheduleDbProvider
    {
        #region Private Members

        /// <summary>
        /// The $INSTALLPATH$ token is swapped for the full path of the sample database file, which
        /// sits inside quotes, so a path containing spaces still parses as one Data Source value.
        /// </summary>
        private static readonly string _defaultConnectionStringTemplate = @"Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;Jet OLEDB:Database Locking Mode=1;Data Source=""$INSTALLPATH$"";Mode=Share Deny None;Jet OLEDB:Engine Type=5;Provider=""Microsoft.Jet.OLEDB.4.0"";Jet OLEDB:System database=;Jet OLEDB:SFP=False;persist security info=False;Extended Properties=;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Create System Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;User ID=Admin;Jet OLEDB:Global Bulk Transactions=1";
        private static string _defaultConnectionString = null;

        /// <summary>
        /// {0} takes WebScheduleDbProvider.SCHEMAVERSION, so the file name follows the schema
        /// version the base class expects.
        /// </summary>
        private static string _defaultDataFileName = @"WebSchedule{0}.mdb";
        private static string _defaultDataDirRegistryLocation = @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR3x\Version11.1\WebDataDir";

        #endregion //Private Members

        #region Internal Methods

        internal static string GetDefaultDatabasePath()
        {
            // The first four characters of the version string name the product year and the fifth
            // the volume, so "20111" gives "2011" and "1".
            string products = "20111".Substring(0, 4);
			string version = "20111".Substring(4, 1);
            //assumes SP/FP are single digit 0-9
            string installDir = string.Format(@"C:\Program Files\Infragistics\NetAdvantage {0} Volume {1} CLR 3.5\ASP.NET\Samples\Data\", products, version);
            return installDir;
        }

        #endregion //Internal Methods
        
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public WebScheduleOleDbProvider()
        {
           
        }

        /// <summary>
        /// Built once on first read and cached in a static field; concurrent first reads may each
        /// build it, but they yield the same string.
        /// </summary>
        private static string defaultConnectionString
        {
            get
            {
                //Lazy loaded option for building default connection string, after SCHEMAVERSION static property is initialized.
                //During static initialization of base class, the virtual method / property is accessed and SCHEMAVERSION statis is 
                // not yet set - resulting in endingless initialization.
                if (_defaultConnectionString == null)
                {
                    string installPath = null;

                    // ClassesRoot is searched before CurrentUser, and the first key that holds a
                    // default value wins.
                    Microsoft.Win32.RegistryKey[] baseKeys = new Microsoft.Win32.RegistryKey[] { Microsoft.Win32.Registry.ClassesRoot, Microsoft.Win32.Registry.CurrentUser };

                    int keysIndex = 0;
                    while (installPath == null && keysIndex < baseKeys.Length)
                    {
                        try
                        {
                            // A missing subkey returns null rather than throwing, so the loop
                            // moves on to the next hive.
                            using (Microsoft.Win32.RegistryKey installKey = baseKeys[keysIndex].OpenSubKey(_defaultDataDirRegistryLocation))
                            {
                                if (installKey != null)
                                {
                                    // The key's unnamed default value holds the folder; if it is
                                    // absent the result is null and the search goes on.
                                    installPath = (string)installKey.GetValue(null);
                                    installKey.Close();
                                }
                            }
                            keysIndex++;
                        }
                        catch (Exception)
                        {
                            // Any registry failure, such as denied access, stops the whole search
                            // and falls back to the standard install folder instead of trying the
                            // other hive.
                            keysIndex = baseKeys.Length;
                        }
                    }
                    if (installPath == null)
                        installPath = GetDefaultDatabasePath();

                    // The folder is joined to the file name with no separator added, so the
                    // registry value and the fallback path must both end with a backslash.
                    installPath = installPath + string.Format(_defaultDataFileName, WebScheduleDbProvider.SCHEMAVERSION);

                    _defaultConnectionString = _defaultConnectionStringTemplate.Replace("$INSTALLPATH$", installPath);
                }

                return _defaultConnectionString;
            }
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

        #region CreateConnection
        /// <summary>
        /// Factory method. Returns an object that implements the IDbConnection interface.
        /// The connection string passed in is luaded into the connection object
        /// returned.
        /// </summary>
        protected override IDbConnection CreateConnection(string connectionStr)
        {
            return new OleDbConnection(connectionStr);
        }
		#endregion //CreateConnection

		#region FilterDataSource
        /// <summary>
        /// Ensures the DataSource is an OLEDB data source.
        /// </summary>
        protected override bool FilterDataSource(DataSourceControl source)
        {
            // Only AccessDataSource controls are accepted, since they point at the same desktop
            // file database format this provider opens through OLE DB.
            return source is System.Web.UI.WebControls.AccessDataSource;
        }
		#endregion //FilterDataSource

		#region GetTimestampFunction
        /// <summary>
        /// Returns a function which will yield a server timestamp. Called from SelectionUpdatedTime method.
        /// </summary>
        protected override string GetTimestampFunction()
        {
            // Now() is evaluated by the database engine and gives local time, unlike the UTC
            // function used by the SQL Server provider.
            return "Now()";
        }
		#endregion //GetTimestampFunction

        #endregion //Base Class Overrides
    }
}
