#define DEBUG
using System;
using System.Data;
using System.Threading;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net.Sockets;
using EASendMail;
using System.Configuration.Install;
using Independentsoft.Webdav.Exchange;
using System.Linq;
using System.Diagnostics;
using System.ServiceProcess;
using System.Net;
using System.Net.Mail;
using Timer = System.Threading.Timer;
using CyleLia;
using System.Security.AccessControl;
using CDO;
using System.Net.Mime;
using System.Reflection;
using OpenPop.Mime;
using OpenPop.Pop3;
using OpenPop.Pop3.Exceptions;
using EA = EASendMail;
using EAG = EAGetMail;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Text.RegularExpressions;
using Independentsoft.Webdav.Exchange.Message;
using ActiveUp.Net.Imap4;
using System.Diagnostics.Eventing.Reader;
using NReco.PdfGenerator;
using System.Data.OleDb;
using ActiveUp.Net.Mail;
using System.Text;
using EAGetMail;
using Independentsoft.Webdav.Exchange.Access;
using Independentsoft.Webdav.Exchange.Properties;
using Independentsoft.Webdav.Exchange.Method;
using Independentsoft.Webdav.Exchange.ContentClass;
using Independentsoft.Webdav.Exchange.Rule;
using Independentsoft.Webdav.Exchange.FreeBusyInformation;
using Independentsoft.Webdav.Exchange.Acl;
using Independentsoft.Webdav.Exchange.Sql;
using System.Net.Security;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using ArrayList = System.Collections.ArrayList;
using System.Runtime.CompilerServices;


// Project Background Process NT
namespace CyleLia
{
	public partial class HBThread
	{

		#region "Exchange Online variables"
		/// <summary>
		/// Set on each pass from whether the access-token setting is present; it is true when
		/// outgoing mail goes through Exchange Online.
		/// </summary>
		private bool ExchangeActivated = false;
		#endregion

		#region variables

		private string[] ErrorArray = null;

		private Hashtable htSetting = null;
		private Hashtable htLdapSetting = null;
		private Hashtable htDayofWeek = null;
		private List<SusPeriod> listSus = null;
		private XmlDocument xmlHours = null;
		private Hashtable htOpenHr = null;
		private Hashtable htCloseHr = null;

		private FileInfo fiFile = null;
		private FileStream fsFile = null;
		private StreamWriter swFile = null;


		private Hashtable htUser = null;
		private Hashtable htEUser = null;

		private Hashtable htMapFld = null;
		private Hashtable htADUser = null;
		private Hashtable htADEUser = null;
		private bool bPresenceFailed = false;
		private DataSet dsMapping = null;



		public Hashtable htMailVal = null;

		public Hashtable htBRVal = null;

		private int nFilteredUser = 0;
		private int nLicUser = 0;


		private int nInsUser = 0;
		private int nUpdUser = 0;
		private int nEUsername = 0;
		private int nUsername = 0;
		private int nError = 0;

		private DataSet dsMailEUser = null;

		private List<string> _listTableJoins = null;

		private int nParamCnt = 0;

		/// <summary>
		/// Static, so the test-mode flag is shared by every instance in the process.
		/// </summary>
		static bool m_bTestAppMode = false;

		private DataTable dtReqClass2NewUser = null;
		private DataTable dtReqClass2NewEUser = null;

		private Hashtable htAvaFields = null;
		private Hashtable htSummary = null;

		#endregion

		#region properties
		public static bool TestAppMode
		{
			get
			{
				return m_bTestAppMode;
			}
			set
			{
				m_bTestAppMode = value;
			}
		}
		#endregion
		#region constants

		// operators
		const string IS = "is";
		const string IS_NOT = "is not";
		const string IS_EMPTY = "is empty";
		const string IS_NOT_EMPTY = "is not empty";
		const string STARTS_WITH = "starts with";
		const string ENDS_WITH = "ends with";
		const string CONTAINS = "contains";
		const string DOES_NOT_CONTAIN = "does not contain";
		const string ON = "on / within";
		const string NOT_ON = "not on / within";
		const string BEFORE = "before";
		const string AFTER = "after";
		const string BETWEEN = "between";
		const string EQUALS = "=";
		const string NOT_EQUALS = "<>";
		const string LESS_THAN = "<";
		const string LESS_THAN_OR_EQUAL = "<=";
		const string GREATER_THAN = ">";
		const string GREATER_THAN_OR_EQUAL = ">=";


		// within operators
		const string TODAY = "Today";
		const string YESTERDAY = "Yesterday";
		const string TOMORROW = "Tomorrow";

		const string THIS_WEEK = "This Week";
		const string LAST_WEEK = "Last Week";
		const string NEXT_WEEK = "Next Week";

		const string THIS_MONTH = "This Month";
		const string LAST_MONTH = "Last Month";
		const string NEXT_MONTH = "Next Month";

		const string THIS_YEAR = "This Year";
		const string LAST_YEAR = "Last Year";
		const string NEXT_YEAR = "Next Year";

		const string LAST_30_DAYS = "Last 30 days";
		const string NEXT_30_DAYS = "Next 30 days";
		const string LAST_60_DAYS = "Last 60 days";
		const string NEXT_60_DAYS = "Next 60 days";
		const string LAST_90_DAYS = "Last 90 days";
		const string NEXT_90_DAYS = "Next 90 days";

		const string LAST_1_HOUR = "Last 1 hour";
		const string NEXT_1_HOUR = "Next 1 hour";
		const string LAST_15_MINS = "Last 15 minutes";
		const string NEXT_15_MINS = "Next 15 minutes";
		const string LAST_30_MINS = "Last 30 minutes";
		const string NEXT_30_MINS = "Next 30 minutes";
		const string LAST_1_MIN = "Last 1 minute";
		const string NEXT_1_MIN = "Next 1 minute";
		#endregion

		#region "Threading"
		public void Worker()
		{
            string strProcStr = "";

			// Startup waits ten seconds before the first pass begins.
			Thread.Sleep(10000);
			// get strAppRoot
			strAppRoot = AppDomain.CurrentDomain.BaseDirectory;

			if (!strAppRoot.EndsWith("\\"))
			{
				strAppRoot += "\\";
			}

			LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Worker", "Worker Starts: " + strProcStr, DateTime.Now);

			try
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Worker", "While Starts: " + strProcStr, DateTime.Now);

				// The loop never ends by itself; only an exception escaping the inner handler
				// reaches the outer catch and stops the worker.
				while (true)
				{

					try
					{
						// One lock on this instance covers every step of a pass, so another caller
						// locking the same object waits until the whole pass has finished.
						Monitor.Enter(this);

						// Without a connection string no step can reach the database, so the pass
						// is skipped and the loop tries again at once.
						if (!SysDA.LoadConnStr())
						{
							Monitor.Exit(this);
							continue;
						}


						// Each step has its own try block, so a failure in one step is logged and
						// the later steps in the same pass still run.
						try
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "LoadSetting Starts :", DateTime.Now);

							// Settings and the licence state are reloaded on every pass, so
							// changes made in the application take effect on the next cycle
							// without a restart.
							LoadSetting();

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "LoadSetting Ends :", DateTime.Now);

						}
						catch (Exception e)
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in LoadSetting. Detail:" + e.Message, DateTime.Now);

						}

						try
						{
                            strProcStr = GetSettingVal("bgprocessinterval");

                            // The logged interval is the setting in seconds with "000" appended,
                            // so "60" is logged as 60000 milliseconds.
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Interval:" + strProcStr + "000", DateTime.Now);

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Process Email Starts :", DateTime.Now);

							ProcessEmail();

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Process Email Ends :", DateTime.Now);

						}
						catch(Exception e)
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessEmail. Detail:" + e.Message, DateTime.Now);

						}

						try
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessEscalation Starts :", DateTime.Now);

							ProcessEscalation();

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessEscalation Ends :", DateTime.Now);


						}
						catch(Exception e)
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessEscalation. Detail:" + e.Message, DateTime.Now);

						}

						try
						{

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessRecurringTasks Starts :", DateTime.Now);

							ProcessRecurringTasks();

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessRecurringTasks Ends :", DateTime.Now);


						}
						catch(Exception e)
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessRecurringTasks. Detail:" + e.Message, DateTime.Now);

						}

                        // The parameter counter is reset before recurring reports run, so each
                        // pass starts counting from zero.
                        nParamCnt = 0;
                        try
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessRecurringReports Starts :", DateTime.Now);

                            ProcessRecurringReports();

                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessRecurringReports Ends :", DateTime.Now);


                        }
                        catch (Exception e)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessRecurringReports. Detail:" + e.Message, DateTime.Now);

                        }

						try
						{

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessLDAP Starts :", DateTime.Now);

							ProcessLDAP();

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessLDAP Ends :", DateTime.Now);
							
						}
						catch(Exception e)
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessLDAP. Detail:" + e.Message, DateTime.Now);

						}

						// Flat-file import runs only when this setting is exactly the lowercase
						// string "true"; any other value, including an empty one, skips it.
						if (GetSettingVal("appenableimportflatfile") == "true")
						{
							try
							{

								LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessFlatFileImport Starts :", DateTime.Now);

								ProcessFlatFileImport();

								LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessFlatFileImport Ends :", DateTime.Now);

							}
							catch (Exception e)
							{
								LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessFlatFileImport. Detail:" + e.Message, DateTime.Now);

							}
						}

						try
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessReminder Starts :", DateTime.Now);

							ProcessReminder();

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "ProcessReminder Ends :", DateTime.Now);
						}
						catch (Exception e)
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessReminder. Detail:" + e.Message, DateTime.Now);
						}

						try
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "RemoveOldFiles Starts :", DateTime.Now);

							RemoveOldFiles();

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "RemoveOldFiles Ends :", DateTime.Now);
						}
						catch (Exception e)
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in RemoveOldFiles. Detail:" + e.Message, DateTime.Now);
						}

						Monitor.Exit(this);

                        string strIntervalSecs = GetSettingVal("bgprocessinterval");

                        if (LayUtilDA.IsNumeric(strIntervalSecs))
						{							
							// The setting holds whole seconds and appending "000" turns it into
							// milliseconds, so "30" becomes 30000 and the loop sleeps 30 seconds.
							// A non-numeric or missing setting falls back to a 15-second pause.
							Thread.Sleep(int.Parse(strIntervalSecs + "000"));
						}
						else
						{
							Thread.Sleep(15000);
						}

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Interval:" + strIntervalSecs + "000", DateTime.Now);

                    }
					catch (Exception e)
					{
						// Logging is wrapped in its own try so a failing logger cannot end the
						// loop.
						try
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Worker Process", "ERROR:" + e.Message, DateTime.Now);
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ERROR:" + e.Message, DateTime.Now);
						}
						catch
						{}

						// When a pass fails outside the per-step handlers, the lock is released
						// (unless the pass had already released it) and the thread waits 15
						// seconds before the next pass.
						if (Monitor.IsEntered(this))
							Monitor.Exit(this);

						Thread.Sleep(15000);
					}

					LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Worker", "Worker Ends: " + strProcStr, DateTime.Now);


				}
			}
			catch (Exception exp)
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process Worker", "ERROR:" + exp.Message, DateTime.Now);
			}
		}

		/// <summary>
		/// Rebuilds the settings table from scratch on each call, so a setting removed from the
		/// database disappears here too. The licence check then marks the application valid or
		/// invalid inside that same table.
		/// </summary>
		private void LoadSetting()
		{
			htSetting = new Hashtable();

			DataSet ds = null;
			LSDKey objKey = null;

			ds = SysDA.GetAllSettingValue();

			if ((ds != null) && (ds.Tables.Count > 0))
			{
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					// Setting names become hash keys; when a name appears twice, the later row
					// overwrites the earlier one.
					htSetting[dr["sys_setting_name"].ToString()] = dr["sys_setting_value"].ToString();
				}
			}

			objKey = LicenseDA.ValidateKey(GetSettingVal("applicencekey"), GetSettingVal("appcustid"));

			if (objKey != null)
			{
				// Both the user count and the end-user count must pass for the licence to be
				// valid. A missing key or either count failing marks the application invalid.
				if (LicenseDA.ValidateUserCnt(objKey) && LicenseDA.ValidateEUserCnt(objKey))
				{
					LicenseDA.SetValidApp(objKey, htSetting);
				}
				else
				{
					LicenseDA.SetInvalidApp(htSetting);
				}
			}
			else
			{
				LicenseDA.SetInvalidApp(htSetting);
			}
		}

		/// <summary>
		/// Returns an empty string for an unknown setting, so callers compare against "" instead of
		/// checking for null.
		/// </summary>
		private string GetSettingVal(string strSetting)
		{
			if (htSetting[strSetting] != null)
			{
				return htSetting[strSetting].ToString();
			}
			else
			{
				return "";
			}

		}



		/// <summary>
		/// Runs the mail steps in a fixed order: send out, receive, process incoming, then
		/// auto-close. Each step has its own handler, so one failure does not stop the rest.
		/// </summary>
		private void ProcessEmail()
		{
			string strReceiveExchEmail = "";

			#region Exchange Logic to Check Exchange Settings
			// New Code to Check Setting for Exchange if Exchange not configured proceed with SMTP other wise Abort Entire SMTP
			try
			{
				AccessTokenStr = GetSettingVal("accesstoken");

				//Check Exchange Setting. if setting found no need to call SendOutEmail()
				if (!string.IsNullOrEmpty(AccessTokenStr))
				{
					LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutEmail SMTP Starts Exchange Settings Present SMTP Will not be execute :", DateTime.Now);
					ExchangeActivated = true;
				}
				else
				{
					ExchangeActivated = false;
				}

				if (!ExchangeActivated)
				{
					LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutEmail SMTP Starts Exchange Settings Present SMTP Will be execute :", DateTime.Now);
					// No Exchange Setting Found so SMTP execution should begin thats why below execution is Valid Because of No Exchange settings.
					LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutEmail SMTP Starts :", DateTime.Now);
					SendOutEmail();
					LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutEmail SMTP Ends :", DateTime.Now);
				}

			}
			catch (Exception e)
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in SendOutEmail. Detail:" + e.Message, e, DateTime.Now);
			}
			#endregion

			#region Exchange Online Email Processing
			// Email Send Out Code for Exchange Online
			try
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Exchange Server Online Starts :", DateTime.Now);

				// This call is made whatever the token check decided; it sends nothing when the
				// token is empty.
				SendOutExchangeEmail();

				LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Exchange Server Online Ends :", DateTime.Now);


			}
			catch (Exception e)
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in SendOutExchangeEmail. Detail:" + e.Message, e, DateTime.Now);

			}
			#endregion
			#region Exchange Online Email Received
			// Email Received for Exchange Online.
			try
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Recieve Exchange Email Starts :", DateTime.Now);

				// Any result other than the exact string "SUCCESS" is logged as an error.
				strReceiveExchEmail = ReceiveExchangeEmail();

				if (strReceiveExchEmail == "SUCCESS")
				{
					LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Recieve Exchange Email SUCCESS :" + strReceiveExchEmail, DateTime.Now);
				}
				else
				{
					LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Recieve Exchange Email ERROR : " + strReceiveExchEmail, DateTime.Now);
				}

				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Recieve Exchange Email Ends :", DateTime.Now);


			}
			catch (Exception e)
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in Receive Exchange Email :" + e.Message, e, DateTime.Now);

			}
			#endregion

			#region ServiceDesk Email Received
			// ServiceDesk Received Email Code
			try
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Recieve Email Starts :", DateTime.Now);

				ReceiveEmail();

				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Recieve Email Ends :", DateTime.Now);
			}
			catch (Exception e)
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ReceiveEmail. Detail:" + e.Message, e, DateTime.Now);
			}
			#endregion
			
			#region ServiceDesk Email Processing
			// ProcessInComingEmail Save data to database so that database worker can perform 
			// actions accordingly taking data from database
			try
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process InComing Email Starts :", DateTime.Now);

				ProcessInComingEmail();

				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process InComing Email Ends :", DateTime.Now);
			}
			catch (Exception e)
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessInComingEmail. Detail:" + e.Message, DateTime.Now);
			}

			#endregion

			#region ServiceDesk Email Close

			try
			{
                ProcessAutoCloseEmail();
			}
			catch (Exception e)
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessEmail. Detail:" + e.Message, DateTime.Now);
			}

			#endregion
		}
		#endregion
		#region Outgoing Email

		///	<Summary>
		///	This method will get all the mail waiting to be sent and try to send them via CDO, WebDAV or SMTP
		///	</Summary>
		private void SendOutEmail()
		{
			LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutEmail Starts Begining:", DateTime.Now);
			string strSMTPServer = "";
			string strSMTPPort = "25";
			int nPort = 25;
			bool bSSL = false;
			string strSMTPFromAddr = "";
			string strSMTPDispName = "";
			string strSMTPReplyAddr = "";
			string strSMTPUser = "";
			string strSMTPPass = "";
			//added 03.sep.2009
			int nCnt = 0;
			//added 08.sep.2009, variables for webdav
			string strSMTPUserWD = "";
			string strSMTPPassWD = "";
			string strreqclass = "";

			// The setting caps how many send attempts a queued message gets. Non-numeric values
			// fall back to five.
			string strNumTry = GetSettingVal("appemailmaxtry");
			
			//added 3/7/2008. Allow Error setting in appemailmaxtry
			if (!LayUtilDA.IsNumeric(strNumTry))
			{
				strNumTry = "5";
			}
			string strCon = DataCommon.ConnectionString;
			DataSet dsMail = null;
			dsMail = MailDA.GetMail2Send(strNumTry);

			if ((dsMail != null) && (dsMail.Tables.Count > 0))
			{
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutEmail Starts Email:", DateTime.Now);
				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutEmail Email Try: " + strNumTry, DateTime.Now);

				nCnt = dsMail.Tables[0].Rows.Count;

				if (nCnt > 0)
				{
					LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutEmail Starts No Emails To Send :" + nCnt.ToString(), DateTime.Now);
				}
				else
				{
					LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutEmail Starts Total Emails To Send :" + nCnt.ToString(), DateTime.Now);
				}
				#region if each site can use different email setting

				foreach (DataRow dr in dsMail.Tables[0].Rows)
				{
					LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutEmail Starts Total Emails To Send :" + nCnt.ToString(), DateTime.Now);
					string strToMail = dr["sys_mail_to"].ToString().Trim();

					// Messages with no recipient after trimming are passed over and stay in the
					// queue.
					if (strToMail == "")
					{
						continue;
					}

					// The server is cleared for each message so SMTP details found for one site do
					// not carry over to the next.
					strSMTPServer = "";

					string strMailSiteID = dr["sys_mail_siteid"].ToString();

					string strMethod = "";
					string strCDOAddress = "";

					if (strMailSiteID != "")
					{
						DataSet dsSite = MailDA.GetSitesById(strMailSiteID);

						if ((dsSite != null) && (dsSite.Tables.Count > 0))
						{
							if (dsSite.Tables[0].Rows.Count > 0)
							{
								DataRow drSite = dsSite.Tables[0].Rows[0];
								strMethod = drSite["outemailmethod"].ToString();
								strCDOAddress = drSite["outemailcdofromaddress"].ToString();

								if (strMethod == "cdo")
								{

                                    // CDO needs a from address. Without one the message is not
                                    // sent, but the continue still stops it from falling through
                                    // to SMTP.
                                    if (strCDOAddress != "")
									{
										SendMail(dr["sys_mail_id"].ToString(), strCDOAddress, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString());
									}
									continue;
								}
								else if (strMethod == "webdav")
								{
									strCDOAddress = drSite["inemailwebdavemail"].ToString();
									strSMTPUserWD = drSite["inemailwebdavusername"].ToString();
									strSMTPPassWD = drSite["inemailwebdavpassword"].ToString();

									string strWebdavUrl = drSite["inemailwebdavexchangeurl"].ToString();
									SendMail(dr["sys_mail_id"].ToString(), strWebdavUrl, strSMTPUserWD, strSMTPPassWD, strCDOAddress, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString());
									continue;
								}

								// The company settings are only reached when the site method is
								// neither "cdo" nor "webdav".
								DataSet dsCom = ReqDA.GetCompanyInfo(ReqDA.GetComNameFrmSiteId(strMailSiteID));

								if ((dsCom != null) && (dsCom.Tables.Count > 0))
								{
									if (dsCom.Tables[0].Rows.Count > 0)
									{
										DataRow drCom = dsCom.Tables[0].Rows[0];

										strMethod = drCom["outemailmethod"].ToString();
										strCDOAddress = drCom["outemailcdofromaddress"].ToString();

										if (strMethod == "cdo")
										{
											if (strCDOAddress != "")
											{
												SendMail(dr["sys_mail_id"].ToString(), strCDOAddress, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString());
											}
											continue;
										}
										else if (strMethod == "webdav")
										{
											strCDOAddress = drCom["inemailwebdavemail"].ToString();
											strSMTPUserWD = drCom["inemailwebdavusername"].ToString();
											strSMTPPassWD = drCom["inemailwebdavpassword"].ToString();

											string strWebdavUrl = drCom["inemailwebdavexchangeurl"].ToString();
											SendMail(dr["sys_mail_id"].ToString(), strWebdavUrl, strSMTPUserWD, strSMTPPassWD, strCDOAddress, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString());
											continue;
										}
									}
								}
							}
						}
					}

					// Global method used when neither the site nor the company chose CDO or
					// WebDAV.
					strMethod = GetSettingVal("outemailmethod");

					if (strMethod == "cdo")
					{
						strCDOAddress = GetSettingVal("outemailcdofromaddress");

						if (strCDOAddress != "")
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendMail cdo Starts:", DateTime.Now);

							SendMail(dr["sys_mail_id"].ToString(), strCDOAddress, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString());

							LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendMail cdo Ends:", DateTime.Now);

						}
					}
					else if (strMethod == "webdav")
					{
						strCDOAddress = GetSettingVal("inemailwebdavemail");
						strSMTPUserWD = GetSettingVal("inemailwebdavusername");
						strSMTPPassWD = GetSettingVal("inemailwebdavpassword");

						string strWebdavUrl = GetSettingVal("inemailwebdavexchangeurl");
						SendMail(dr["sys_mail_id"].ToString(), strWebdavUrl, strSMTPUserWD, strSMTPPassWD, strCDOAddress, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString());
					}
					else
					{
						if (strMailSiteID != "")
						{
							DataSet dsSite = MailDA.GetSitesById(strMailSiteID);

							if ((dsSite != null) && (dsSite.Tables.Count > 0) && (dsSite.Tables[0].Rows.Count > 0))
							{
								DataRow drSite = dsSite.Tables[0].Rows[0];
								strMethod = drSite["outemailmethod"].ToString();
								// The site is read again here. When it uses CDO or WebDAV, the
								// message is skipped, because those paths were already tried
								// above.
								if (strMethod == "cdo" || strMethod == "webdav")
								{
									continue;
								}

								if (drSite["outemailsmtpserver"].ToString() != "")
								{
									strSMTPServer = drSite["outemailsmtpserver"].ToString();
									strSMTPPort = drSite["outemailsmtpport"].ToString();

									// The port defaults to 25 when the stored value is
									// non-numeric, zero or negative. For example, "" or "-1" both
									// give 25, while "587" gives 587.
									nPort = 25;
									if (LayUtilDA.IsNumeric(strSMTPPort))
									{
										nPort = int.Parse(strSMTPPort);

										if (nPort <= 0)
										{
											nPort = 25;
										}
									}

									bSSL = false;

									if (drSite["outemailssl"].ToString() == "true")
									{
										bSSL = true;
									}

									strSMTPFromAddr = drSite["outemailaddr"].ToString();
									strSMTPDispName = drSite["outemaildispname"].ToString();
									strSMTPReplyAddr = drSite["outemailrpladdr"].ToString();
									strSMTPUser = drSite["outemailsmtpuser"].ToString();
									strSMTPPass = drSite["outemailsmtppass"].ToString();
								}
							}

							// The company SMTP settings are used only when the site has no SMTP
							// server of its own.
							if (strSMTPServer == "" && strMailSiteID != "")
							{

								DataSet dsCom = ReqDA.GetCompanyInfo(ReqDA.GetComNameFrmSiteId(strMailSiteID));

								if ((dsCom != null) && (dsCom.Tables.Count > 0) && (dsCom.Tables[0].Rows.Count > 0))
								{
									DataRow drSite = dsCom.Tables[0].Rows[0];

									strMethod = drSite["outemailmethod"].ToString();
									if (strMethod == "cdo" || strMethod == "webdav")
									{
										continue;
									}

									if (drSite["outemailsmtpserver"].ToString() != "")
									{
										strSMTPServer = drSite["outemailsmtpserver"].ToString();
										strSMTPPort = drSite["outemailsmtpport"].ToString();

										nPort = 25;


										if (LayUtilDA.IsNumeric(strSMTPPort))
										{
											nPort = int.Parse(strSMTPPort);

											if (nPort <= 0)
											{
												nPort = 25;
											}
										}

										bSSL = false;

										if (drSite["outemailssl"].ToString() == "true")
										{
											bSSL = true;
										}

										strSMTPFromAddr = drSite["outemailaddr"].ToString();
										strSMTPDispName = drSite["outemaildispname"].ToString();
										strSMTPReplyAddr = drSite["outemailrpladdr"].ToString();
										strSMTPUser = drSite["outemailsmtpuser"].ToString();
										strSMTPPass = drSite["outemailsmtppass"].ToString();
									}
								}
							}
						}

						// Global SMTP settings are the last fallback when neither the site nor the
						// company gave a server.
						if (strSMTPServer == "")
						{
							strMethod = GetSettingVal("outemailmethod");
							if (strMethod == "cdo" || strMethod == "webdav")
							{
								continue;
							}

							strSMTPServer = GetSettingVal("outemailsmtpserver");
							// exit the method when no smtp server is set, otherwise an exception is raised in SMTP validation
							if (strSMTPServer == "")
							{
								// Returning here, rather than continuing, ends the whole batch:
								// later messages wait for the next pass.
								return;
							}

							strSMTPPort = GetSettingVal("outemailsmtpport");
							nPort = 25;


							if (LayUtilDA.IsNumeric(strSMTPPort))
							{
								nPort = int.Parse(strSMTPPort);

								if (nPort <= 0)
								{
									nPort = 25;
								}
							}

							bSSL = false;

							if (GetSettingVal("outemailssl") == "true")
							{
								bSSL = true;
							}

							strSMTPFromAddr = GetSettingVal("outemailaddr");
							strSMTPDispName = GetSettingVal("outemaildispname");
							strSMTPReplyAddr = GetSettingVal("outemailrpladdr");
							strSMTPUser = GetSettingVal("outemailsmtpuser");
							strSMTPPass = GetSettingVal("outemailsmtppass");
						}

						// A request class with a reply address overrides the reply address chosen
						// above. When several rows come back, the last one wins.
						strreqclass = dr["sys_reqclass"].ToString();
						if ((strreqclass != "") || (strreqclass != null))
						{
							DataSet dsClass = null;
							dsClass = ReqDA.Getreqclass(strreqclass);
							if (dsClass != null)
							{
								if (dsClass.Tables.Count > 0)
								{
									foreach (DataRow dr2 in dsClass.Tables[0].Rows)
									{
										strSMTPReplyAddr = dr2["sys_replyemail"].ToString();
									}
								}
							}
						}

						LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendMail SMTP Starts:", DateTime.Now);
						SendMail(dr["sys_mail_id"].ToString(), strSMTPFromAddr, strSMTPDispName, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString(), strSMTPServer, nPort, bSSL, strSMTPReplyAddr, strSMTPUser, strSMTPPass, dr["sys_mail_signatureuser"].ToString());
						LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendMail SMTP Ends:", DateTime.Now);
					}
				}
				#endregion

				LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutEmail No Emails To Send:", DateTime.Now);
			}

		} // SendOutEmail

		/// <summary>
		/// This method will get all the mail waiting to be sent and, when the AccessToken setting is present,
		/// try to send them via Exchange Online M365 Api.
		/// </summary>
		private void SendOutExchangeEmail()
		{
			LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Exchange Server Online 1:", DateTime.Now);

			//added 03.sep.2009
			int nCnt = 0;

			string strExchangeAccessToken = "";
			string strExchangeEmailAddr = "";
			string strExchangeDispName = "";
			string strFromAddr = "";
			string strFromDispName = "";
			string strSMTPReplyAddr = "";
			string strSMTPUser = "";
			string strMethod = "";
			string strCDOAddress = "";
			
			// Uses the same attempt cap and five-attempt fallback as SMTP sending.
			string strNumTry = GetSettingVal("appemailmaxtry");

			//added 3/7/2008. Allow Error setting in appemailmaxtry
			if (!LayUtilDA.IsNumeric(strNumTry))
			{
				strNumTry = "5";
			}
			LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Getting Mails to Send 2:", DateTime.Now);

			DataSet dsMail = null;

			// Get record from Sys_mail to check If there is any Mail to be send 
			dsMail = MailDA.GetMail2Send(strNumTry);
			
			if (dsMail != null)
			{
				nCnt = dsMail.Tables.Count;
			}


			LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Getting Mails to Send Total 3: " + nCnt.ToString(), DateTime.Now);

			// The method read here is kept only in a local variable and does not change how
			// messages are sent below.
			strMethod = GetSettingVal("outemailmethod");

			//Get Access Token for Exchange Online Server

			strExchangeAccessToken = GetSettingVal("accesstoken");

			strExchangeEmailAddr = GetSettingVal("exchangeusername");

			strExchangeDispName = GetSettingVal("exchangedisplayname");

			LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Get Access Token 4:", DateTime.Now);
			
			LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Emails To Send 5:" +nCnt, DateTime.Now);

			#region if each site can use different email setting

			if (dsMail != null && dsMail.Tables.Count > 0)
			{

				LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Emails Send For Look Started 6:" + nCnt, DateTime.Now);
				foreach (DataRow dr in dsMail.Tables[0].Rows)
				{
		
					string strToMail = dr["sys_mail_to"].ToString().Trim();

					if (strToMail == "")
					{
						continue;
					}


					string strMailSiteID = dr["sys_mail_siteid"].ToString();


					if (strMailSiteID != "")
					{
						DataSet dsSite = MailDA.GetSitesById(strMailSiteID);

						if ((dsSite != null) && (dsSite.Tables.Count > 0))
						{
			 
							if (dsSite.Tables[0].Rows.Count > 0)
							{
								DataRow drSite = dsSite.Tables[0].Rows[0];
								strMethod = drSite["outemailmethod"].ToString();
								strCDOAddress = drSite["outemailcdofromaddress"].ToString();
								DataSet dsCom = ReqDA.GetCompanyInfo(ReqDA.GetComNameFrmSiteId(strMailSiteID));
							}
						}
					}


					#region Exchange Online Send Email by Internet not Exchange Server Within LAN
				
					// Send Email Using Exchange Credentials
					try
					{
						if (strExchangeAccessToken != "")
						{
							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7: "+dr["sys_mail_id"].ToString(), DateTime.Now);

							String strResultmsg = "";

							strResultmsg = SendExchangeMail(dr["sys_mail_id"].ToString(), strFromAddr, strFromDispName, strToMail, dr["sys_mail_subject"].ToString(), dr["sys_mail_body"].ToString(), strSMTPReplyAddr, strSMTPUser, dr["sys_mail_signatureuser"].ToString(), strExchangeEmailAddr, strExchangeAccessToken, strExchangeDispName);

							// The result is read as "STATUS:DETAIL". Index 1 is read whenever
							// index 0 is "ERROR", so an error result must always carry a colon and
							// a detail.
							string[] arrResMessage = strResultmsg.Split(':');
							if ((arrResMessage[0]) == "ERROR") {
								LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail End Unauthorized: " + arrResMessage[0] + ":" + arrResMessage[1], DateTime.Now);
								if (arrResMessage[1] == "UNAUTHORIZED") {
									LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail End Unauthorized: " + arrResMessage[1], DateTime.Now);
								}
							}

							LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail End 8: " + dr["sys_mail_id"].ToString(), DateTime.Now);


						}
					}
					catch (Exception ex)
					{
						LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7777: "+ex, DateTime.Now);
					}

					#endregion

			}
				LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Emails Send For Loops End 999:" + nCnt, DateTime.Now);


            }
			#endregion
		
		} // SendOutExchangeEmail
		#endregion

        private string SendExchangeMail(string strId, string strFromMail, string strFromName, string strTo, string strSubject, string strBody, string strReplyTo, string strUser, string strSignatureUser, string exchangeUser, string accessToken, string exchangeDisplayName)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-1: ", DateTime.Now);

            EASendMail.SmtpServer _objEasendSmtpServer = new EASendMail.SmtpServer("outlook.office365.com");
            EASendMail.SmtpMail _objEasendSmtpMail = new EASendMail.SmtpMail("YOUR-EASENDMAIL-LICENSE-CODE");
            String strExchangeSendResult = "";

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-2: ", DateTime.Now);
            try
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-3: ", DateTime.Now);

                // This sends through Exchange Web Services. The OAuth access token goes in the
                // password field and is used as an XOAUTH2 credential.
                _objEasendSmtpServer.Protocol = EASendMail.ServerProtocol.ExchangeEWS;
                _objEasendSmtpServer.User = exchangeUser;
                _objEasendSmtpServer.Password = accessToken;
                _objEasendSmtpServer.AuthType = EASendMail.SmtpAuthType.XOAUTH2;
                _objEasendSmtpServer.ConnectType = EASendMail.SmtpConnectType.ConnectSSLAuto;

                _objEasendSmtpMail = new EASendMail.SmtpMail("YOUR-EASENDMAIL-LICENSE-CODE");

                // With a display name, the sender address is the Exchange account. Without one,
                // strFromMail is used as the From address instead.
                if (!String.IsNullOrEmpty(exchangeDisplayName))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Display Name : 7-3.1: " + exchangeDisplayName + ":" + exchangeUser, DateTime.Now);
                    EASendMail.MailAddress _ObjFromMailAddress = new EASendMail.MailAddress(exchangeDisplayName, exchangeUser);
                    _objEasendSmtpMail.From = _ObjFromMailAddress;
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Display Name : 7-3.2: " + _ObjFromMailAddress.ToString(), DateTime.Now);
                }
                else
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail No Display Name : 7-3.1: " + exchangeDisplayName, DateTime.Now);
                    _objEasendSmtpMail.From = strFromMail;
                }

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-4: ", DateTime.Now);

                // Recipients are separated by ';'. Blank entries are skipped. An address that
                // EASendMail rejects is logged and left out, so the other recipients still get the
                // mail.
                foreach (String item in strTo.Split(';'))
                {
                    string strTemp = item.Trim();
                    if (strTemp != "")
                    {
                        try
                        {
                            EASendMail.MailAddress _objEasendMailAdd = new EASendMail.MailAddress(strTemp);
                            _objEasendSmtpMail.To.Add(_objEasendMailAdd);
                        }
                        catch (Exception ex)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendExchangeMail Error : " + ex.ToString(), DateTime.Now);
                        }
                    }
                }
                _objEasendSmtpMail.Subject = strSubject;
                _objEasendSmtpMail.HtmlBody = strBody;

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-5: ", DateTime.Now);
            }

            catch (ArgumentOutOfRangeException ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SMTP Server was not available. Detail:" + ex.Message, DateTime.Now);
                strExchangeSendResult = "SUCCESS:SUCCESS";
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SMTP Server connection exception. Detail:" + ex.Message, DateTime.Now);
                strExchangeSendResult = "ERROR:" + ex.ToString();
            }

            // Inline images referenced under the server's MailInlineImage URL are attached as
            // files. Their references are then taken out of the body.
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "MailInlineImage Started 6: ", DateTime.Now);

            // GetLSDAppName is called here, but its result is not used in this method.
            String strcrrAppName = GetLSDAppName();

            String strREF = GetServerPath() + "/";
            strREF = strREF + DataCommon.DataFolderName + "/MailInlineImage/";

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "MailInlineImage Started 7: " + strREF, DateTime.Now);

            // Each pass replaces every copy of the found reference, so searching again from the
            // start finds the next distinct inline-image URL. A URL that is left in the body would
            // be found again.
            int intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);

            while (intOff != -1)
            {
                String strFirstPart = strBody.Substring(0, intOff);
                String strSecondPart = strBody.Substring(intOff);

                // The reference is taken to end at the next double quote, so only double-quoted
                // src values are handled. A reference with no closing quote stops the scan.
                int intOff1 = strSecondPart.IndexOf("\"");
                if (intOff1 == -1)
                    break;
                String strRef1 = strSecondPart.Substring(0, intOff1);

                // This returns "" when the reference does not map inside the MailInlineImage
                // folder, and File.Exists("") is false, so such a reference goes to the removal
                // branch below.
                String file = GetInlineImgPhysicalPath(strRef1);

                if (strRef1.EndsWith("/"))
                    break;

                int intOffset2 = strRef1.LastIndexOf("/");
                if (intOffset2 == -1)
                    break;

                String tempFile = strRef1.Substring(intOffset2 + 1);

                if (File.Exists(file))
                {
                    // The reference is replaced with this value, which is empty, after the file is
                    // attached.
                    String SNO = "";
                    try
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Adding Attachments 71: " + strREF, DateTime.Now);

                        _objEasendSmtpMail.AddAttachment(file);

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Adding Attachments 72: " + strREF, DateTime.Now);

                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Could not attach inline image of " + file + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }

                    strBody = strBody.Replace(strRef1, SNO);
                }
                else
                {
                    try
                    {
                        // A reference with no file on disk is removed from the body.
                        strBody = strBody.Replace(strRef1, "");
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Could not find inline image of " + file + ". Mail Id is: " + strId + ".", ex, DateTime.Now);
                    }
                }
                intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mail Body 8: ", DateTime.Now);
            try
            {
                _objEasendSmtpMail.HtmlBody = strBody;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Bad Email Body. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                strExchangeSendResult = "ERROR:Exchange Failed to update mails status.Mail Id is: " + strId;
            }

            try
            {
                // CR and LF are turned into spaces so the subject stays one header line.
                strSubject = strSubject.Replace('\r', ' ').Replace('\n', ' ');
                _objEasendSmtpMail.Subject = strSubject;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Bad Email Subject. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                strExchangeSendResult = "ERROR:Exchange Failed to update mails status.Mail Id is: " + strId;
            }

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Starts 9: ", DateTime.Now);
            DataSet objAttDS = MailDA.GetMailAttach(strId);
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Starts 10: ", DateTime.Now);
            // Each attachment row names a file path. A path that cannot be attached is logged and
            // skipped, and the mail is still sent without it.
            if (objAttDS != null && objAttDS.Tables.Count > 0 && objAttDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in objAttDS.Tables[0].Rows)
                {
                    String strFileName = dr["sys_mail_attach_filename"].ToString();
                    String strContType = "application/octet-stream";
                    // The content type only distinguishes PDF from everything else. The ToLower
                    // call makes ".PDF" match too.
                    if (strFileName.ToLower().EndsWith(".pdf"))
                        strContType = "application/pdf";

                    try
                    {
                        System.Net.Mail.Attachment objAtt = new System.Net.Mail.Attachment(dr["sys_mail_attach_filename"].ToString(), strContType);

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attaching Starts 80: ", DateTime.Now);

                        _objEasendSmtpMail.AddAttachment(strFileName);

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attached Starts 81: ", DateTime.Now);
                    }
                    catch (ArgumentNullException ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ArgumentNullException. Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }
                }
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Ends 11: ", DateTime.Now);
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Starts 12: ", DateTime.Now);
            //embed email signature
            try
            {
                // An empty signature user skips the signature step. The body set above is then
                // sent as it is.
                if (strSignatureUser != "")
                {
                    // Only the first user row is read for the signature.
                    DataSet objUDS = UserDA.GetUserInfo(strSignatureUser);

                    if (objUDS != null && objUDS.Tables.Count > 0 && objUDS.Tables[0].Rows.Count > 0)
                    {
                        string strSignature = objUDS.Tables[0].Rows[0]["sys_emailsignature"].ToString();

                        if (strSignature != "")
                        {
                            String imgTag = "<img";
                            String strNewSignre = "";
                            String strRestSignre = strSignature;

                            // Each <img> tag in the signature has its src value replaced, and the
                            // file it names is attached when it exists.
                            int intOff2 = strRestSignre.IndexOf(imgTag);
                            while (intOff2 != -1)
                            {
                                strNewSignre = strNewSignre + strRestSignre.Substring(0, intOff2);
                                strRestSignre = strRestSignre.Substring(intOff2);

                                // The 5 skips past `src="`. For `<img src="a.png">`, `src="` is at
                                // 5, so intOffStart is 10, the first character of a.png.
                                int intOffStart = strRestSignre.IndexOf("src=\"") + 5;
                                // The search starts one character after intOffStart, so the
                                // closing quote of the src value is found. In the example above it
                                // is at 15, and the file name is the 5 characters from 10.
                                int intOffEnd = strRestSignre.IndexOf("\"", intOffStart + 1);

                                String strFileName = strRestSignre.Substring(intOffStart, intOffEnd - intOffStart);

                                String strModFileName = strFileName;

                                String file = GetImgPhysicalPath(strModFileName);

                                // An image whose file is not found still gets a src value, so the
                                // signature markup stays well formed.
                                String strSNO = "cid:Missing";

                                if (File.Exists(file))
                                {
                                    System.Net.Mail.Attachment _objAttachment = new System.Net.Mail.Attachment(file);

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attaching Starts 90: ", DateTime.Now);
                                    _objEasendSmtpMail.AddAttachment(file);
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailAttach Attaching Ends 91: ", DateTime.Now);

                                    strSNO = "cid:" + _objAttachment.ContentId;

                                }

                                // Everything up to and including `src="` is kept, and the new src
                                // value is appended.
                                strNewSignre = strNewSignre + strRestSignre.Substring(0, intOffStart) + strSNO;
                                // The rest starts at the closing quote, so the old src value is
                                // dropped and the remainder of the tag is kept.
                                strRestSignre = strRestSignre.Substring(intOffEnd);

                                intOff2 = strRestSignre.IndexOf(imgTag);
                            }
                            try
                            {
                                // This replaces the HtmlBody set earlier with the body plus a line
                                // break and the rewritten signature. It only happens when the
                                // signature is not empty.
                                _objEasendSmtpMail.HtmlBody = strBody + "<br />" + strNewSignre + strRestSignre;
                            }
                            catch (Exception ex)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Bad Email Body. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Error in Signature. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Check Signature Ends 13: ", DateTime.Now);

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Sending Mail Starts 14: ", DateTime.Now);

            string strErrorNew = "";
            string strCaughtExepErr = "";
            bool bIsMailSuccess = false;
            try
            {
                // The timeout is passed to the client unchanged, so its unit is the one EASendMail
                // uses.
                int intSMTPTimeout = 0;
                AppSettingsReader objASRSMTP = new AppSettingsReader();
                // SMTPTimeout must be present in the app settings as an int. If it is missing or
                // not a number, the general catch below records the mail as failed.
                intSMTPTimeout = Convert.ToInt32(objASRSMTP.GetValue("SMTPTimeout", typeof(int)));
                EASendMail.SmtpClient exchangesmtpclient = new EASendMail.SmtpClient();
                exchangesmtpclient.Timeout = intSMTPTimeout;
                exchangesmtpclient.SendMail(_objEasendSmtpServer, _objEasendSmtpMail);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail 7-77: ", DateTime.Now);

                strExchangeSendResult = "SUCCESS";

                // The queue row is deleted only after SendMail returns without throwing. If the
                // delete fails, the mail has still gone out, but the result reports an error and
                // the row stays.
                if (!MailDA.DelMail(strId))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Failed to delete mails sent out sucessfully. Mail Id is: " + strId, DateTime.Now);
                    strExchangeSendResult = "ERROR:Exchange Failed to delete mails sent out sucessfully.Mail Id is: " + strId;
                }
                // Attachment rows are cleared only on this success path. Failed mails keep them
                // for a later attempt.
                MailDA.ClearMailAttachment(strId);
                bIsMailSuccess = true;
            }
            catch (ArgumentNullException ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ArgumentNullException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                strErrorNew = ex.Message;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ArgumentOutOfRangeException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (ObjectDisposedException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange ObjectDisposedException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (InvalidOperationException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange InvalidOperationException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (SmtpFailedRecipientsException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpFailedRecipientsException. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            catch (EASendMail.SmtpServerException ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. Failed to send out mail A, Id:" + strId + ". Detail:" + ex.Message, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.HelpLink. Detail:" + ex.HelpLink, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.StatusCode. Detail:" + ex.ErrorCode, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.TargetSite. Detail:" + ex.TargetSite, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.InnerException.Message, Id:" + strId + ". Detail:" + ex.InnerException?.Message, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.InnerException.HelpLink, Id:" + strId + ". Detail:" + ex.InnerException?.HelpLink, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange SmtpException. e.InnerException.TargetSite, Id:" + strId + ". Detail:" + ex.InnerException?.TargetSite, DateTime.Now);
                // Any EASendMail server error is reported to the caller as ERROR:UNAUTHORIZED,
                // whatever its cause. The row's error text still holds the real message.
                strExchangeSendResult = "ERROR:UNAUTHORIZED";
            }
            catch (Exception ex)
            {
                strErrorNew = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Exception. Failed to send out mail, Id 666:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Send Mail Ends 15: ", DateTime.Now);

            // On any failure the queue row is kept and the exception message is stored with it
            // through UpdMail.
            if (!bIsMailSuccess)
            {

                if (!MailDA.UpdMail(strId, strErrorNew))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exchange Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
                }
            }
            return strExchangeSendResult;
        }

        /// <summary>
        /// Maps an editor image URL to a file under the application's Editor_Folder\Image folder.
        /// Returns "" when the URL does not contain that folder or resolves outside it.
        /// </summary>
        private string GetImgPhysicalPath(string strVPath)
        {
            string strMPath = "";

            // Slashes become backslashes, so URL segments line up with the Windows folder marker
            // searched for below.
            strVPath = strVPath.Replace(@"/", @"\");

            string strVTemp = @"\" + DataCommon.DataFolderName + "\\Editor_Folder\\Image";

            string directory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            int indexOfImage = strVPath.IndexOf(strVTemp);

            if (indexOfImage != -1)
            {
                // The +1 drops the leading backslash of the match, so the result is the
                // application base followed by a path relative to it. With a data folder named D,
                // ".../D/Editor_Folder/Image/a.png" gives the base plus
                // "D\Editor_Folder\Image\a.png".
                strMPath = directory + strVPath.Substring(indexOfImage + 1);
            }

            // Only when the text from the first dot after the application base contains "src="
            // is the path cut at that dot, and the part of that text before its first 's' put
            // back. Otherwise the path is kept whole, extension included.
            if (strMPath.Contains('.'))
            {
                int indexOfDot = strMPath.IndexOf('.', directory.Length);
                string dotsrc = "";
                if (indexOfDot > 0 && strMPath.IndexOf("src=", indexOfDot) != -1)
                {
                    dotsrc = strMPath.Substring(indexOfDot);
                    strMPath = strMPath.Substring(0, indexOfDot);
                }
                if (dotsrc.Contains("src="))
                {
                    int indexOfS = dotsrc.IndexOf('s');
                    string realSrc = dotsrc.Substring(0, indexOfS);
                    strMPath += realSrc;
                    strMPath = strMPath.Trim();
                }
            }

            // This containment check runs last, so it sees the final path that will be opened.
            if (strMPath != "" && !IsPathInFolder(strMPath, directory + DataCommon.DataFolderName + "\\Editor_Folder\\Image"))
            {
                strMPath = "";
            }

            return strMPath;
        }

        /// <summary>
        /// Reports whether path resolves to somewhere inside folder. Any exception from path
        /// resolution, such as illegal characters, counts as outside.
        /// </summary>
        private static bool IsPathInFolder(string path, string folder)
        {
            try
            {
                // GetFullPath resolves ".." segments, so a path that climbs out of the folder
                // fails the prefix test. The trailing backslash keeps a sibling such as "Image2"
                // from matching "Image".
                string fullFolder = Path.GetFullPath(folder).TrimEnd('\\') + "\\";
                return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// This follows the same rules as GetImgPhysicalPath but for the MailInlineImage folder.
        /// The URL part is also unescaped, so "%20" becomes a space.
        /// </summary>
        private string GetInlineImgPhysicalPath(string strVPath)
        {
            string strMPath = "";

            strVPath = strVPath.Replace(@"/", @"\");

            string strVTemp = @"\" + DataCommon.DataFolderName + "\\MailInlineImage";

            string directory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            int indexOfImage = strVPath.IndexOf(strVTemp);

            if (indexOfImage != -1)
            {
                // Unescaping happens before the containment check below, so escaped ".." segments
                // are resolved and checked as well.
                strMPath = directory + Uri.UnescapeDataString(strVPath.Substring(indexOfImage + 1));
            }
            if (strMPath.Contains('.'))
            {
                int indexOfDot = strMPath.IndexOf('.', directory.Length);
                string dotsrc = "";
                if (indexOfDot > 0 && strMPath.IndexOf("src=", indexOfDot) != -1)
                {
                    dotsrc = strMPath.Substring(indexOfDot);
                    strMPath = strMPath.Substring(0, indexOfDot);
                }
                if (dotsrc.Contains("src="))
                {
                    int indexOfS = dotsrc.IndexOf('s');
                    string realSrc = dotsrc.Substring(0, indexOfS);
                    strMPath += realSrc;
                    strMPath = strMPath.Trim();
                }
            }

            // "" is returned for anything outside MailInlineImage, and callers treat that as a
            // missing file.
            if (strMPath != "" && !IsPathInFolder(strMPath, directory + DataCommon.DataFolderName + "\\MailInlineImage"))
            {
                strMPath = "";
            }

            return strMPath;
        }

        /// <summary>
        /// Sends a queued mail through Exchange WebDAV with the given credentials. It returns true
        /// only when the mail is sent and its queue row is deleted. On a send failure the error is
        /// stored on the row.
        /// </summary>
        private bool SendMail
            (
                String strId, String strServerURL, String strUser, String strPass, String strFromMail, String strTo, String strSubject,
                String strBody)
        {
            // The network credential carries the user name and password for every WebDAV request
            // in this session.
            WebdavSession session = new WebdavSession(new System.Net.NetworkCredential(strUser, strPass));

            // The mailbox URL is the server URL joined to the sender address, so a trailing slash
            // is ensured first.
            if (!strServerURL.EndsWith("/"))
                strServerURL += "/";

            session.UserMailbox = strServerURL + strFromMail;

            Resource objResource = new Resource(session);

            Independentsoft.Webdav.Exchange.ContentClass.Message objMessage = null;

            try
            {
                objMessage = new Independentsoft.Webdav.Exchange.ContentClass.Message();
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to construct WebDAV Message object. Mail Id is: " + strId + ". Detail:" + ex.Message, DateTime.Now);
                if (!MailDA.UpdMail(strId, ex.Message))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, ex, DateTime.Now);
                }

                return false;
            }

            String strHref = null;
            bool bHaveInlineImage = false;


            GetLSDAppName();

            String strREF = GetServerPath() + "/";
            strREF = strREF + DataCommon.DataFolderName + "/MailInlineImage/";

            Hashtable objImageList = new Hashtable();
            // The search ignores case, so the server path matches however the body spells it.
            int intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);

            while (intOff != -1)
            {
                String strFirstPart = strBody.Substring(0, intOff);
                String strSecondPart = strBody.Substring(intOff);

                int intOff1 = strSecondPart.IndexOf("\"");
                if (intOff1 == -1)
                    break;
                String strRef1 = strSecondPart.Substring(0, intOff1);

                String file = GetInlineImgPhysicalPath(strRef1);

                if (strRef1.EndsWith("/"))
                    break;

                int intOffset2 = strRef1.LastIndexOf("/");
                if (intOffset2 == -1)
                    break;

                String tempFile = strRef1.Substring(intOffset2 + 1);

                // The body refers to each inline image by its file name as content id. The
                // properties set after CreateItem give the attachment that same content id.
                String NewStrRef1 = "cid:" + tempFile;

                strBody = strBody.Replace(strRef1, NewStrRef1);
                // Keyed by file name, so an image used several times in the body is attached once.
                // Two different URLs ending in the same file name keep only the last path.
                objImageList[tempFile] = file;

                bHaveInlineImage = true;


                intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);
            }


            try
            {
                objMessage.Subject = strSubject;
                objMessage.HtmlBody = strBody;
                objMessage.To = strTo;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to construct WebDAV object. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                if (!MailDA.UpdMail(strId, ex.Message))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, ex, DateTime.Now);
                }

                return false;
            }
            // A file that cannot be attached is logged, while its cid reference stays in the body.
            foreach (String strKey in objImageList.Keys)
            {
                try
                {
                    objMessage.AddAttachment(objImageList[strKey].ToString());
                }
                catch
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Could not find inline images " + objImageList[strKey].ToString() + " for outgoing email. Mail Id is: " + strId, DateTime.Now);
                }
            }

            // The message is first saved as an item, so its href can be used to address each
            // attachment's properties below.
            strHref = objResource.CreateItem(objMessage).Response[0].HRef;


            foreach (String strKey in objImageList.Keys)
            {
                // Any unusable key, with no extension or an unknown one, ends the loop, so the
                // keys after it get no properties.
                if (strKey.EndsWith("."))
                    break;

                int intOff1 = strKey.LastIndexOf(".");
                if (intOff1 == -1)
                    break;
                String strExt = "";
                switch (strKey.Substring(intOff1 + 1).ToLower())
                {
                    case "gif": strExt = "image/gif";
                        break;
                    case "jpeg":
                    case "jpg": strExt = "image/jpeg";
                        break;
                    case "bmp": strExt = "image/bmp";
                        break;
                    case "png": strExt = "image/png";
                        break;
                    case "tif":
                    case "tiff": strExt = "image/tiff";
                        break;
                    default:
                        break;
                }
                if (strExt == "")
                    break;

                // MAPI property 0x3712 is the attachment content id and 0x370E its MIME type. The
                // 001f suffix marks them as Unicode strings.
                objResource.SetProperty(strHref + '/' + strKey, "x3712001f", "http://schemas.microsoft.com/mapi/proptag/", strKey);
                objResource.SetProperty(strHref + '/' + strKey, "x370e001f", "http://schemas.microsoft.com/mapi/proptag/", strExt);

            }

            //link attachments

            DataSet objAttDS = MailDA.GetMailAttach(strId);

            // File attachments from the queue are added after the item has been created.
            if (objAttDS != null && objAttDS.Tables.Count > 0 && objAttDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in objAttDS.Tables[0].Rows)
                {
                    String strFileName = dr["sys_mail_attach_filename"].ToString();

                    try
                    {
                        objMessage.AddAttachment(strFileName);
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }
                }
            }



            String strResult = "";

            bool bIsMailSuccess = false;
            try
            {
                // A message with inline images was already saved, so sending moves that saved item
                // to the submission folder. Otherwise the message object is sent directly.
                if (bHaveInlineImage && strHref != null)
                {
                    objResource.Move(strHref, objResource.Mailbox.MailSubmission);

                }
                else
                {
                    objResource.SendMessage(objMessage);
                }

                // When the delete fails, the method returns false before UpdMail, so no error text
                // is stored on the row.
                if (!MailDA.DelMail(strId))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mails sent out sucessfully. Mail Id is: " + strId, DateTime.Now);
                    return false;
                }
                MailDA.ClearMailAttachment(strId);
                bIsMailSuccess = true;
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }

            if (!bIsMailSuccess)
            {
                if (!MailDA.UpdMail(strId, strResult))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
                }
            }

            return bIsMailSuccess;
        }

        /// <summary>
        /// Sends a queued mail through CDO using the local SMTP pickup directory. It follows the
        /// same queue rules as the WebDAV overload: delete on success, error text on failure.
        /// </summary>
        private bool SendMail
            (
                String strId, String strFromMail, String strTo, String strSubject,
                String strBody)
        {
            CDO.Message objMessage = null;
            try
            {
                objMessage = new CDO.Message();
                ADODB.Fields fields;
                ADODB.Field field;
                fields = objMessage.Configuration.Fields;

                field = fields["http://schemas.microsoft.com/cdo/configuration/sendusing"];

                // Pickup mode writes the message as a file for the local SMTP service to deliver,
                // so Send succeeding does not mean delivery succeeded.
                field.Value = cdoSendUsing.cdoSendUsingPickup;

                // The configuration fields must be committed with Update before the message uses
                // them.
                fields.Update();

                objMessage.HTMLBody = strBody;
                objMessage.Subject = strSubject;
                objMessage.From = strFromMail;
                objMessage.To = strTo;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to construct CDO object. Mail Id is: " + strId + ". Detail:" + ex.Message, DateTime.Now);
                if (!MailDA.UpdMail(strId, ex.Message))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, ex, DateTime.Now);
                }

                return false;
            }

            //link attachments

            DataSet objAttDS = MailDA.GetMailAttach(strId);

            if (objAttDS != null && objAttDS.Tables.Count > 0 && objAttDS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in objAttDS.Tables[0].Rows)
                {
                    String strFileName = dr["sys_mail_attach_filename"].ToString();

                    try
                    {
                        // Empty user name and password are passed for the attachment source.
                        objMessage.AddAttachment(strFileName, "", "");

                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, DateTime.Now);
                    }
                }
            }
            String strResult = "";
            bool bIsMailSuccess = false;
            try
            {
                // Attachment failures above do not stop the send.
                objMessage.Send();

                if (!MailDA.DelMail(strId))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mails sent out sucessfully. Mail Id is: " + strId, DateTime.Now);
                    return false;
                }

                MailDA.ClearMailAttachment(strId);
                bIsMailSuccess = true;
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception. Failed to send out mail, Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }

            if (!bIsMailSuccess)
            {
                if (!MailDA.UpdMail(strId, strResult))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
                }
            }

            return bIsMailSuccess;
        }

        /// <summary>
        /// Returns true when the subject contains any configured out-of-office text. A null subject
        /// or an empty text table gives false.
        /// </summary>
        private bool IsEmailOOF(String strSubject)
        {
            if (strSubject == null)
                return false;


            // Each row supplies a text to look for and its case-sensitivity flag.
            DataTable dtTable = MailDA.GetOOFMessage();
            if (dtTable == null || dtTable.Rows.Count <= 0)
                return false;

            foreach (DataRow row in dtTable.Rows)
            {
                // Only rows flagged "1" compare with case. Every other value compares both sides
                // in lower case.
                if (row["sys_casesensitive"].ToString() == "1")
                {
                    if (!strSubject.Contains(row["sys_oofmsg_text"].ToString()))
                        continue;
                    else
                        return true;
                }
                else
                {
                    // The subject stays lower-cased for the rows that follow. Case-sensitive rows
                    // checked after this one therefore see the lowered subject.
                    strSubject = strSubject.ToLower();
                    if (strSubject.Contains(row["sys_oofmsg_text"].ToString().ToLower()))
                        return true;
                }
            }
            return false;
        }



        /// <summary>
        /// This method reads every message in the POP3 box and stores each one that is new and not
        /// an auto-reply, together with its attachments. It marks stored, duplicate and
        /// out-of-office messages for deletion. It returns false only when connecting or logging in
        /// fails.
        /// </summary>
        private bool ReceiveEmail(string strServer,
            int nPort, string strUser, string strPass, bool bSSL, string strSiteId, string strCompanyId)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails POP Start ", DateTime.Now);
            Pop3Client client = new Pop3Client();
            // A new client is not connected yet, so this check does nothing on a fresh instance.
            if (client.Connected)
            {
                client.Disconnect();
            }
            try
            {

                // Connect to the server
                client.Connect(strServer, nPort, bSSL);


                // Authenticate ourselves towards the server
                client.Authenticate(strUser, strPass);
            }
            catch (InvalidLoginException ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "The server did not accept the user credentials!", DateTime.Now);

                // Every connect or login failure returns false before any message is read or
                // deleted.
                return false;
            }
            catch (PopServerNotFoundException ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "The server could not be found!", DateTime.Now);
                return false;
            }
            catch (PopServerLockedException ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "The mailbox is locked. It might be in use or under maintenance. Are you connected elsewhere?", DateTime.Now);
                return false;
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Error,
                    "Background Process",
                    "Error occurred retrieving mail.", DateTime.Now);

                return false;

            }

            int messageCount = client.GetMessageCount();
            LayUtilDA.LogInfo(
                    LayUtilDA.LogType.Info,
                    "Background Process",
                    "Mails count " + messageCount, DateTime.Now);
            // MailinMaxId stays empty when the mailbox has no messages. It is read only once per
            // run and is passed to every duplicate check below.
            string MailinMaxId = "";
            if (messageCount > 0)
            {
                MailinMaxId = MailDA.GetMaxMailInHisId();
            }
            // Messages are walked from the highest number down to 1. POP3 keeps message numbers
            // fixed for the whole session, and DeleteMessage only marks a message. Marked messages
            // are removed when Disconnect ends the session, so deleting inside the loop does not
            // shift the numbers still to be read.
            for (int i = messageCount; i >= 1; i--)
            {
                OpenPop.Mime.Message message = client.GetMessage(i);
                if (message != null)
                {
                    string subject = LayUtilDA.RemoveTroublesomeCharacters(message.Headers.Subject);
                    LayUtilDA.LogInfo(
                   LayUtilDA.LogType.Info,
                   "Background Process",
                   "Mails subject" + subject, DateTime.Now);

                    // Out-of-office messages are decided by subject alone. They are removed from
                    // the server without being stored.
                    if (IsEmailOOF(subject))
                    {
                        client.DeleteMessage(i);
                    }
                    else
                    {
                        string strMessageId = message.Headers.MessageId;
                        LayUtilDA.LogInfo(
                   LayUtilDA.LogType.Info,
                   "Background Process 2387 ",
                   "Mails ID " + strMessageId, DateTime.Now);

                        // DateTime.Now is the fallback whenever reading the Date header throws.
                        // The same value is used for the duplicate check and for both inserts.
                        DateTime DMailDate = DateTime.Now;
                        try
                        {
                            DMailDate = message.Headers.DateSent;
                        }
                        catch { }
                        // Messages judged already stored are deleted from the server without being
                        // saved again. The check takes the message id, server, sent date and the
                        // highest history id read once before the loop.
                        if (MailDA.CheckExistMailIn(strMessageId, strServer, DMailDate, MailinMaxId))
                        {
                            client.DeleteMessage(i);
                        }
                        else
                        {
                            string strHasAttachment = "false";
                            List<MessagePart> attachs = message.FindAllAttachments();
                            if (attachs.Count > 0)
                            {
                                strHasAttachment = "true";
                            }


                            // The HTML body is preferred. With neither an HTML nor a plain-text
                            // part, the body is stored as an empty string.
                            string strHasHtml = "true";
                            MessagePart html = message.FindFirstHtmlVersion();
                            MessagePart plainText = message.FindFirstPlainTextVersion();
                            if (html == null)
                            {
                                strHasHtml = "false";
                            }
                            string strBody = "";
                            if (html != null)
                            {
                                strBody = html.GetBodyAsText();
                            }

                            else if (plainText != null)
                            {
                                // A trailing "=" is stripped from plain-text bodies. The HTML body
                                // is left as it is.
                                strBody = plainText.GetBodyAsText();
                                //Remove last "=" at the end

                                if (strBody.EndsWith("="))
                                {
                                    strBody = strBody.Substring(0, strBody.Length - 1);

                                }

                            }
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body first " + strBody, DateTime.Now);
                            string LSDAppName = GetLSDAppName();
                            // Inline images are handled only when an HTML body exists. A
                            // plain-text body has no cid: references to rewrite.
                            if (strHasHtml == "true" && attachs.Count > 0)
                            {
                                DateTime dtStamp = DateTime.Now;
                                // All inline images of one message share one timestamp folder.
                                // This is taken once before the loop.
                                string timetick = dtStamp.Ticks.ToString();
                                foreach (OpenPop.Mime.MessagePart email in attachs)
                                {
                                    // Only parts that carry a Content-ID are treated as inline
                                    // images. Parts without one are still saved later with the
                                    // ordinary attachments.
                                    if (email.ContentId != null && email.ContentId.ToString() != "")
                                    {
                                        string ContentID = email.ContentId.ToString();
                                        string directorypath = "";
                                        string attfilename = email.FileName;
                                        // The file name is cut at the first "@". For example,
                                        // "logo.png@01D2" becomes "logo.png".
                                        int intAt = attfilename.IndexOf("@");
                                        if (intAt != -1)
                                        {
                                            attfilename = attfilename.Substring(0, intAt);

                                        }
                                        // The tick count is prefixed so that images with the same
                                        // name in different mails do not overwrite each other. For
                                        // example, ticks 638000000000000000 and "logo.png" give
                                        // "638000000000000000logo.png".
                                        attfilename = DateTime.Now.Ticks + attfilename;

                                        // The saved file name keeps only letters, digits, "-" and
                                        // ".". The web path below ends in the same cleaned name.
                                        string cleanfilename = System.Text.RegularExpressions.Regex.Replace(Uri.UnescapeDataString(attfilename.Trim()), "[^0-9a-zA-Z-.]+", "", System.Text.RegularExpressions.RegexOptions.Compiled);
                                        // Body references take the form "cid:<Content-ID>". Every
                                        // occurrence is replaced with the web path after the save
                                        // is attempted.
                                        string strclientpath = "cid:" + ContentID;
                                        string mailinlineimgpath = GetServerPath() + "/";

                                        // Year and month are joined with no separator. For
                                        // example, 2024 and 3 give "20243", so March 2024 and a
                                        // month-23 date could never be told apart, but 2024/11
                                        // gives "202411", the same segment as 2024-1 followed by
                                        // day folders. The directory on disk uses the same layout.
                                        mailinlineimgpath = mailinlineimgpath + DataCommon.DataFolderName + "/MailInlineImage/" + dtStamp.Year + dtStamp.Month + "/" + dtStamp.Day + "/" + timetick + "/" + cleanfilename;

                                        try
                                        {
                                            directorypath = strAppRoot + DataCommon.DataFolder + "MailInlineImage\\" + dtStamp.Year + dtStamp.Month + "\\" + dtStamp.Day + "\\" + timetick;
                                        }
                                        catch (Exception ex)
                                        {
                                            string ssd = ex.Message;
                                            continue;
                                        }

                                        // When the folder cannot be created, this image is
                                        // skipped. The body keeps its cid: reference for this
                                        // image.
                                        if (!System.IO.Directory.Exists(directorypath))
                                        {
                                            try
                                            {
                                                System.IO.DirectoryInfo dri = System.IO.Directory.CreateDirectory(directorypath);
                                            }
                                            catch (UnauthorizedAccessException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentNullException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (System.IO.PathTooLongException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (DirectoryNotFoundException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (NotSupportedException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                            catch (IOException e)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                                continue;
                                            }
                                        }

                                        try
                                        {
                                            // Any existing file of the same name is replaced
                                            // rather than kept.
                                            System.IO.FileInfo fiImages = new System.IO.FileInfo(directorypath + "\\" + cleanfilename);
                                            if (fiImages.Exists)
                                            {
                                                fiImages.Delete();
                                            }

                                            try
                                            {
                                                email.Save(fiImages);
                                            }
                                            catch (Exception ex)
                                            {
                                                LayUtilDA.LogInfo(
                                                LayUtilDA.LogType.Error,
                                                "Background Process",
                                                "Attachment saving failed. Detail:" + ex.Message, ex, DateTime.Now);
                                            }

                                            //Replace CID with web path
                                            strBody = strBody.Replace(strclientpath, mailinlineimgpath);

                                        }

                                        catch (UnauthorizedAccessException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (ArgumentNullException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (System.IO.PathTooLongException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (ArgumentException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (DirectoryNotFoundException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (NotSupportedException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                        }
                                        catch (IOException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                        }

                                    }
                                }
                            }

                            LayUtilDA.LogInfo(
                           LayUtilDA.LogType.Info,
                           "Background Process",
                           "Mails Body " + strBody, DateTime.Now);
                            // Characters are cleaned after the cid: rewrite. This is done so the
                            // replacement above matches the raw body text.
                            strBody = LayUtilDA.RemoveTroublesomeCharacters(strBody);

                            LayUtilDA.LogInfo(
                           LayUtilDA.LogType.Info,
                           "Background Process",
                           "Mails body after  RemoveTroublesomeCharacters" + strBody, DateTime.Now);

                            bool blnInsert = false;
                            string strFirstName = "";
                            string strFromAddress = "";

                            // The sender name and address come from Reply-To when it is present,
                            // and otherwise from From. From itself is always passed separately to
                            // the inserts.
                            if (message.Headers.ReplyTo != null)
                            {
                                strFirstName = message.Headers.ReplyTo.DisplayName;
                                strFromAddress = message.Headers.ReplyTo.Address;
                            }
                            else
                            {
                                strFirstName = message.Headers.From.DisplayName;
                                strFromAddress = message.Headers.From.Address;
                            }
                            try
                            {
                                LayUtilDA.LogInfo(
                        LayUtilDA.LogType.Info,
                        "Background Process",
                        "Mails body Saving Mail Starts " + strBody, DateTime.Now);
                                // A false result means neither the history row is written nor the
                                // message is deleted. The message is fetched again on the next
                                // run.
                                blnInsert = MailDA.InsIncomingMail(message.Headers.MessageId, message.Headers.From.Address, message.Headers.From.DisplayName, subject, strBody, strHasAttachment, DMailDate, strHasHtml, strFirstName, strFromAddress, strServer, strSiteId, strCompanyId);
                                LayUtilDA.LogInfo(
                        LayUtilDA.LogType.Info,
                        "Background Process",
                        "Mails body Saved Mail Ends " + blnInsert.ToString(), DateTime.Now);
                            }
                            catch (Exception ex)
                            {
                                LayUtilDA.LogInfo(
                                LayUtilDA.LogType.Error,
                                "Background Process",
                                "POP3 Failed to InsIncomingMail. Detail: " + ex.Message, DateTime.Now);
                                // If the insert throws, the message stays on the server. Inline
                                // images already written to disk remain there.
                                continue;
                            }
                            if (blnInsert)
                            {
                                try
                                {
                                    LayUtilDA.LogInfo(
                        LayUtilDA.LogType.Info,
                        "Background Process",
                        "Mails body Saving Mail In History Starts " + strBody, DateTime.Now);
                                    // The history row feeds the duplicate check. If it is not
                                    // written, a later run can store the same message again.
                                    MailDA.InsIncomingMailHis(message.Headers.MessageId, message.Headers.From.Address, message.Headers.From.DisplayName, subject, strBody, strHasAttachment, DMailDate, strHasHtml, strFirstName, strFromAddress, strServer, strSiteId, strCompanyId);
                                    LayUtilDA.LogInfo(
                LayUtilDA.LogType.Info,
                "Background Process",
                "Mails body Saving Mail In History Ends " + strBody, DateTime.Now);
                                }
                                catch (Exception ex)
                                {
                                    LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "POP3 Failed to InsIncomingMailHis. Detail:" + ex.Message, DateTime.Now);
                                    // Once the incoming row exists, a history failure leaves the
                                    // message on the server. The next run can then insert it
                                    // twice.
                                    continue;
                                }
                                // The attachment folder is created when it is not on disk yet;
                                // the files are saved into it either way.
                                if (attachs.Count > 0)
                                {
                                    // The folder name is the highest incoming-mail id read after
                                    // the insert. This is taken as the id of the row just written.
                                    // The match depends on no other insert landing in between.
                                    string strMax = MailDA.GetMaxMailInId();
                                    string directorypath = "";
                                    try
                                    {
                                        directorypath = strAppRoot + DataCommon.DataFolder + @"MailIn\" + strMax.ToString();
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Info,
                                        "MailIn Folder Path",
                                        directorypath, DateTime.Now);
                                    }
                                    catch (Exception ex)
                                    {
                                        string ssd = ex.Message;
                                    }

                                    if (!System.IO.Directory.Exists(directorypath))
                                    {
                                        try
                                        {
                                            System.IO.DirectoryInfo dri = System.IO.Directory.CreateDirectory(directorypath);
                                        }
                                        catch (UnauthorizedAccessException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentNullException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (DirectoryNotFoundException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                        catch (IOException e)
                                        {
                                            LayUtilDA.LogInfo(
                                            LayUtilDA.LogType.Error,
                                            "Background Process",
                                            "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                            continue;
                                        }
                                    }
                                    try
                                    {
                                        foreach (OpenPop.Mime.MessagePart email in attachs)
                                        {
                                            string fileName = email.FileName;
                                            // Attachment names are cut at "@". Path.GetFileName
                                            // then drops any directory part, which keeps the
                                            // file inside the message folder.
                                            int intAt = fileName.IndexOf("@");
                                            if (intAt != -1)
                                            {
                                                fileName = fileName.Substring(0, intAt);

                                            }
                                            fileName = System.IO.Path.GetFileName(fileName);
                                            // A name that is empty or made only of dots is
                                            // replaced by the current tick count.
                                            if (fileName.Trim().Trim('.') == "")
                                            {
                                                // Tick counts taken in quick succession can repeat.
                                                // A second unnamed attachment can then replace the
                                                // first.
                                                fileName = DateTime.Now.Ticks.ToString();


                                            }
                                            System.IO.FileInfo fiImages = new System.IO.FileInfo(directorypath + "\\" + fileName);
                                            if (fiImages.Exists)
                                            {
                                                fiImages.Delete();
                                            }
                                            try
                                            {
                                                email.Save(fiImages);
                                            }
                                            catch (Exception ex)
                                            {

                                                LayUtilDA.LogInfo(
                                                  LayUtilDA.LogType.Error,
                                                  "Background Process",
                                                  "Attachment saving failed. Detail:" + ex.Message, DateTime.Now);
                                            }

                                        }
                                    }
                                    catch (UnauthorizedAccessException e)
                                    {
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "The caller does not have the required permission. Detail:" + e.Message, e, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException e)
                                    {
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "path is nullNothingnullptra null reference. Detail:" + e.Message, e, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.PathTooLongException e)
                                    {
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + e.Message, e, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException e)
                                    {
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "ArgumentException. Detail:" + e.Message, e, DateTime.Now);
                                        continue;
                                    }
                                    catch (DirectoryNotFoundException e)
                                    {
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "The specified path is invalid. Detail:" + e.Message, e, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException e)
                                    {
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + e.Message, e, DateTime.Now);
                                        continue;
                                    }
                                    catch (IOException e)
                                    {
                                        LayUtilDA.LogInfo(
                                        LayUtilDA.LogType.Error,
                                        "Background Process",
                                        "The directory specified by path is read-only. Detail:" + e.Message, e, DateTime.Now);
                                        continue;
                                    }
                                }
                                // Delete that email
                                client.DeleteMessage(i);
                            }
                        }

                    }
                }
            }
            // The deletions marked with DeleteMessage during the loop are committed only when the
            // session is closed here. If an exception escapes the loop before this point, the
            // client is never disconnected.
            if (client.Connected)
            {
                client.Disconnect();
            }

            return true;
        }

        /// <summary>
        /// Polls one IMAP mailbox and processes every message in it. Out-of-office and
        /// already-recorded mails are expunged. Other mails have their inline images saved and
        /// linked, are recorded through MailDA, and are then expunged. Returns false when
        /// connecting, logging in or selecting the mailbox fails. Returns true once the message
        /// loop has finished, even if single messages failed.
        /// </summary>
        private bool ReceiveEmailIMAPold(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox, string strSiteId, string strCompanyId)
        {
            ActiveUp.Net.Mail.Imap4Client mapClient = new ActiveUp.Net.Mail.Imap4Client();

            // The letters at the end of these log texts mark how far the connection step got.
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Starts A", "IMAP", DateTime.Now);

            try
            {
                string strResponse = "";
                if (bSSL)
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connecting SSL B", "IMAP", DateTime.Now);

                    strResponse = mapClient.ConnectSsl(strServer, nPort, new ActiveUp.Net.Security.SslHandShake(strServer, System.Security.Authentication.SslProtocols.Tls12));

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connected SSL C", "IMAP", DateTime.Now);
                }
                else
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connecting D", "IMAP", DateTime.Now);

                    strResponse = mapClient.Connect(strServer, nPort);

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connected F", "IMAP", DateTime.Now);
                }

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Checking OK G \n " + strResponse, "IMAP", DateTime.Now);

                if (!strResponse.ToLower().StartsWith("ok") && !strResponse.ToLower().StartsWith("* ok"))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Checking Response Not Match K \n " + strResponse, "IMAP", DateTime.Now);

                    if (bSSL)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connecting SSL I", "IMAP", DateTime.Now);

                        strResponse = mapClient.ConnectSsl(strServer, nPort, new ActiveUp.Net.Security.SslHandShake(strServer, System.Security.Authentication.SslProtocols.Tls12));

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold Connected SSL J", "IMAP", DateTime.Now);

                        if (!strResponse.ToLower().StartsWith("ok") && !strResponse.ToLower().StartsWith("* ok"))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Cannot connect to IMAP TLS server!", DateTime.Now);
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmailIMAPold OK Confirm H", "IMAP", DateTime.Now);
                }
            }
            catch (System.TimeoutException ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ReceiveEmailIMAPold Timeout: " + ex.ToString(), DateTime.Now);
            }
            catch (Exception)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Cannot connect to IMAP server!", DateTime.Now);

                if (bSSL)
                {
                    string strResponse = (mapClient.ConnectSsl(strServer, nPort, new ActiveUp.Net.Security.SslHandShake(strServer, System.Security.Authentication.SslProtocols.Tls12)));
                    if (!strResponse.ToLower().StartsWith("ok") && !strResponse.ToLower().StartsWith("* ok"))
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Cannot connect to IMAP TLS server!", DateTime.Now);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            try
            {
                // The login reply is lowercased and accepted when it contains "success" or "ok"
                // anywhere.
                string strResponse = (mapClient.Login(strUser, strPass)).ToLower();
                if (!strResponse.Contains("success") && !strResponse.Contains("ok"))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Authenticate Failed! Response:" + strResponse, DateTime.Now);
                    return false;
                }
            }
            catch (Exception ex)
            {

                // A login exception ends the run with false.
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Authenticate Failed! Detail: " + ex.Message, ex, DateTime.Now);
                return false;
            }

            ActiveUp.Net.Mail.Mailbox mb = null;
            MessageCollection msgs = null;
            int[] uids = null;
            try
            {
                mb = mapClient.SelectMailbox(strIMAPMailbox);

                // A null result from the search counts as a mailbox failure.
                msgs = mb.SearchParse("ALL");
                // The same "ALL" search is run a second time to get UIDs, and uids[i] is used as
                // the UID of msgs[i]. Both arrays are read by the same index, so they must stay in
                // the same order and length.
                uids = mb.Search("ALL");
                if (msgs == null)
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Could connect mail box!", DateTime.Now);

                    return false;
                }
            }
            catch (Exception)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Could connect mail box!", DateTime.Now);
                return false;
            }

            int nMailCount = msgs.Count;
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails coutn " + nMailCount, DateTime.Now);
            string strMaxHisId = "";
            if (nMailCount > 0)
            {
                // The highest history id is read once per run, and only when the mailbox is not
                // empty. The same value is handed to every duplicate check below, so mails
                // recorded during this run do not change it.
                strMaxHisId = MailDA.GetMaxMailInHisId();
            }

            // Messages are walked from last to first because each removal expunges at once (the
            // second argument to DeleteMessage is true). Expunging shifts the sequence numbers of
            // every later message down by one. Going backwards means index i + 1 still names the
            // intended message for all messages not yet visited. A forward loop would delete the
            // wrong mail after the first removal.
            for (int i = nMailCount - 1; i >= 0; i--)
            {

                ActiveUp.Net.Mail.Message msg = msgs[i];

                if (msg != null)
                {
                    // The cleaned subject is used for the out-of-office check and for storage,
                    // while the log line shows the raw subject.
                    string strSubject = LayUtilDA.RemoveTroublesomeCharacters(msg.Subject);
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Subject " + msg.Subject, DateTime.Now);

                    // Out-of-office detection is based on the cleaned subject only.
                    if (IsEmailOOF(strSubject))
                    {
                        try
                        {
                            // IMAP sequence numbers start at 1 while the collection index starts
                            // at 0, so message msgs[i] is sequence number i + 1. Out-of-office
                            // replies are expunged here without being recorded anywhere. A failed
                            // delete is only logged, so the mail stays and is checked again on the
                            // next run.
                            mb.DeleteMessage(i + 1, true);
                        }
                        catch (Exception)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", DateTime.Now);
                        }
                        continue;
                    }

                    string strMailId = msg.MessageId;


                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process 3014 ", "Mails ID " + msg.MessageId, DateTime.Now);

                    // ReceivedDate can throw when the header is missing or unparsable. The current
                    // time is then used instead, for both the duplicate check and the stored
                    // record.
                    DateTime tmpReceivedDate = DateTime.Now;
                    try
                    {
                        tmpReceivedDate = msg.ReceivedDate;
                    }
                    catch
                    {

                    }

                    // A mail already recorded is expunged without being stored again. This makes a
                    // rerun harmless when an earlier run recorded the mail but failed to delete
                    // it.
                    if (MailDA.CheckExistMailIn(strMailId, strServer, tmpReceivedDate, strMaxHisId))
                    {
                        try
                        {
                            mb.DeleteMessage(i + 1, true);
                        }
                        catch (Exception)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", DateTime.Now);
                        }
                        continue;
                    }

                    // The attachment and HTML flags are passed to MailDA as the strings "true" and
                    // "false", not as booleans.
                    string strHasAttachment = "false";
                    ActiveUp.Net.Mail.AttachmentCollection att = msg.Attachments;

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Check Attachments 1 " + att, DateTime.Now);

                    // Only the attachment collection sets the flag. Embedded objects and
                    // unknown-disposition parts do not.
                    if (att.Count > 0)
                    {
                        strHasAttachment = "true";
                    }

                    string strMailBody = "";
                    string strIsHTMLEmail = "false";
                    if (msg.IsHtml)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is HTML Email", strMailBody, DateTime.Now);

                        strIsHTMLEmail = "true";
                        strMailBody = msg.BodyHtml.Text;
                        // An empty HTML body is fetched again from the server by UID, but only
                        // when the UID is positive. If the body is still empty, the mail is
                        // skipped by continue. It is neither recorded nor deleted, so it is met
                        // again on every later run.
                        if (string.IsNullOrEmpty(strMailBody) && uids[i] > 0)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", strMailBody, DateTime.Now);
                            strMailBody = mb.Fetch.MessageObject(uids[i]).BodyHtml.Text;
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", strMailBody, DateTime.Now);
                        }
                        else
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + uids[i], strMailBody, DateTime.Now);
                            // Skipping here leaves the message on the server untouched.
                            continue;
                        }
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", strMailBody, DateTime.Now);
                            continue;
                        }
                    }
                    else
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is TEXT Email", strMailBody, DateTime.Now);

                        strIsHTMLEmail = "false";
                        strMailBody = msg.BodyText.Text;
                        // Same refetch rule as the HTML branch, applied to the plain-text body.
                        if (string.IsNullOrEmpty(strMailBody) && uids[i] > 0)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", strMailBody, DateTime.Now);
                            strMailBody = mb.Fetch.MessageObject(uids[i]).BodyText.Text;
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", strMailBody, DateTime.Now);
                        }
                        else
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            // Skipping here leaves the message on the server untouched.
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + msg.Id, strMailBody, DateTime.Now);
                            continue;
                        }
                        if (string.IsNullOrEmpty(strMailBody))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", strMailBody, DateTime.Now);
                            continue;
                        }

                    }

                    GetLSDAppName();

                    if (strIsHTMLEmail == "true")
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body HTML " + strMailBody, DateTime.Now);

                        DateTime tmpDT = DateTime.Now;
                        // One tick value is taken per message, so every inline image of this mail
                        // lands in the same folder. Both the disk path and the rewritten link use
                        // this value.
                        string strTick = tmpDT.Ticks.ToString();

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Check Attachments 2 " + strMailBody, DateTime.Now);

                        if (att.Count > 0)
                        {
                            foreach (MimePart x in att)
                            {
                                if (x.ContentId != null && x.ContentId.ToString() != "")
                                {
                                    string strAttContID = x.ContentId.ToString();
                                    // A Content-ID header carries the id inside angle brackets,
                                    // while the body refers to it as "cid:" plus the bare id. The
                                    // brackets are stripped so the search string matches the body.
                                    // For example, "<img1@x>" becomes "img1@x" and is searched as
                                    // "cid:img1@x".
                                    if (strAttContID.StartsWith("<"))
                                    {
                                        strAttContID = strAttContID.Substring(1);
                                    }

                                    if (strAttContID.EndsWith(">"))
                                    {
                                        strAttContID = strAttContID.Substring(0, strAttContID.Length - 1);
                                    }
                                    string strAttachmentPath = "";
                                    string strFNAtt = x.Filename;
                                    // Only the part of the file name before the first '@' is kept.
                                    // For example, "logo.png@01D2" becomes "logo.png".
                                    int nFNAtt = strFNAtt.IndexOf("@");
                                    if (nFNAtt != -1)
                                    {
                                        strFNAtt = strFNAtt.Substring(0, nFNAtt);
                                    }
                                    // Current ticks are put in front of the name so that two parts
                                    // with the same file name in one mail get different names.
                                    strFNAtt = DateTime.Now.Ticks.ToString() + strFNAtt;
                                    // The name on disk is the unescaped name with every character
                                    // outside letters, digits, '-' and '.' removed. For example,
                                    // ticks "638" plus "my image%281%29.png" unescapes to "638my
                                    // image(1).png" and is stored as "638myimage1.png".
                                    string strImageCode = Regex.Replace(Uri.UnescapeDataString(strFNAtt.Trim()), "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);

                                    string strSearchString = "cid:" + strAttContID;
                                    // The link written into the body uses forward slashes under
                                    // the server path. Year and month are joined with no separator
                                    // and no padding, so a four-digit year followed by month 3
                                    // gives the year digits then "3". The day is its own segment,
                                    // so day 7 gives "/7/".
                                    string strNewAttachmentPath = GetServerPath() + "/" + DataCommon.DataFolderName + "" + "/MailInlineImage/" + tmpDT.Year.ToString()
                                                                  + tmpDT.Month + "/" + tmpDT.Day + "/" + strTick + "/" + strImageCode;

                                    try
                                    {
                                        // The disk folder follows the same year-month, day and
                                        // tick layout as the link, using backslashes under
                                        // strAppRoot.
                                        strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailInlineImage\\" + tmpDT.Year.ToString()
                                                  + tmpDT.Month + "\\" + tmpDT.Day + "\\" + strTick;
                                    }
                                    catch (Exception ex)
                                    {
                                        string strEx = ex.Message;
                                        continue;
                                    }

                                    // The folder is created only once per message, because later
                                    // parts of the same mail find it already present.
                                    if (!System.IO.Directory.Exists(strAttachmentPath))
                                    {
                                        try
                                        {
                                            System.IO.Directory.CreateDirectory(strAttachmentPath);
                                        }
                                        catch (UnauthorizedAccessException unauth)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                            // Here and in the other catches of this loop, continue
                                            // moves to the next part of the same mail, not the
                                            // next message. The cid link for the skipped part is
                                            // left unchanged in the body.
                                            continue;
                                        }
                                        catch (ArgumentNullException arguementNull)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException pathTooLong)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException arguementException)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException notSupported)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.IOException ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                            continue;
                                        }
                                    }

                                    try
                                    {
                                        System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strImageCode);

                                        // Any file already at that name is removed first, so the
                                        // stored part does not mix with an earlier file.
                                        if (fi.Exists)
                                        {
                                            fi.Delete();
                                        }

                                        try
                                        {
                                            // A failed store is only logged. The body is still
                                            // rewritten below, so the link then points at a file
                                            // that was not written.
                                            x.StoreToFile(strAttachmentPath + "\\" + strImageCode);
                                        }
                                        catch (Exception exStoreEx)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                        }

                                        // Every occurrence of "cid:" plus the id in the body is
                                        // replaced by the saved copy's link.
                                        strMailBody = strMailBody.Replace(strSearchString, strNewAttachmentPath);
                                    }
                                    catch (UnauthorizedAccessException unauth)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException arguementNull)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.PathTooLongException pathTooLong)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException arguementException)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException notSupported)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.IOException ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                        continue;
                                    }
                                }
                            }
                        }

                        // Embedded objects get the same save-and-rewrite treatment as attachments
                        // that carry a Content-ID. A part present in both collections is stored
                        // twice under different tick-prefixed names. Its link ends up pointing at
                        // whichever copy replaced the cid text first.
                        if (msg.EmbeddedObjects.Count > 0)
                        {
                            foreach (MimePart x in msg.EmbeddedObjects)
                            {
                                if (x.ContentId != null && x.ContentId != "")
                                {
                                    string strAttContID = x.ContentId;
                                    if (strAttContID.StartsWith("<"))
                                    {
                                        strAttContID = strAttContID.Substring(1);
                                    }

                                    if (strAttContID.EndsWith(">"))
                                    {
                                        strAttContID = strAttContID.Substring(0, strAttContID.Length - 1);
                                    }
                                    string strAttachmentPath = "";
                                    string strFNAtt = x.Filename;
                                    int nFNAtt = strFNAtt.IndexOf("@");
                                    if (nFNAtt != -1)
                                    {
                                        strFNAtt = strFNAtt.Substring(0, nFNAtt);
                                    }
                                    strFNAtt = DateTime.Now.Ticks.ToString() + strFNAtt;
                                    string strImageCode = Regex.Replace(Uri.UnescapeDataString(strFNAtt.Trim()), "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);

                                    string strSearchString = "cid:" + strAttContID;
                                    string strNewAttachmentPath = GetServerPath() + "/" + DataCommon.DataFolderName + "" + "/MailInlineImage/" + tmpDT.Year.ToString()
                                                                + tmpDT.Month + "/" + tmpDT.Day + "/" + strTick + "/" + strImageCode;

                                    try
                                    {
                                        strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailInlineImage\\" + tmpDT.Year.ToString()
                                                  + tmpDT.Month + "\\" + tmpDT.Day + "\\" + strTick;
                                    }
                                    catch (Exception ex)
                                    {
                                        string strEx = ex.Message;
                                        continue;
                                    }

                                    if (!System.IO.Directory.Exists(strAttachmentPath))
                                    {
                                        try
                                        {
                                            System.IO.Directory.CreateDirectory(strAttachmentPath);
                                        }
                                        catch (UnauthorizedAccessException unauth)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                            // Here and in the other catches of this loop, continue
                                            // moves to the next embedded part of the same mail.
                                            continue;
                                        }
                                        catch (ArgumentNullException arguementNull)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException pathTooLong)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException arguementException)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException notSupported)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.IOException ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                            continue;
                                        }
                                    }

                                    try
                                    {
                                        System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strImageCode);

                                        if (fi.Exists)
                                        {
                                            fi.Delete();
                                        }

                                        try
                                        {
                                            x.StoreToFile(strAttachmentPath + "\\" + strImageCode);
                                        }
                                        catch (Exception exStoreEx)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                        }

                                        strMailBody = strMailBody.Replace(strSearchString, strNewAttachmentPath);
                                    }
                                    catch (UnauthorizedAccessException unauth)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException arguementNull)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.PathTooLongException pathTooLong)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException arguementException)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException notSupported)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.IOException ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                        continue;
                                    }
                                }

                            }
                        }
                        // Parts with an unrecognised Content-Disposition are also checked for a
                        // Content-ID, so inline images tagged that way are still saved and linked.
                        if (msg.UnknownDispositionMimeParts.Count > 0)
                        {
                            foreach (MimePart x in msg.UnknownDispositionMimeParts)
                            {
                                if (x.ContentId != null && x.ContentId != "")
                                {
                                    string strAttContID = x.ContentId;
                                    if (strAttContID.StartsWith("<"))
                                    {
                                        strAttContID = strAttContID.Substring(1);
                                    }

                                    if (strAttContID.EndsWith(">"))
                                    {
                                        strAttContID = strAttContID.Substring(0, strAttContID.Length - 1);
                                    }

                                    string strAttachmentPath = "";
                                    string strFNAtt = x.Filename;
                                    int nFNAtt = strFNAtt.IndexOf("@");
                                    if (nFNAtt != -1)
                                    {
                                        strFNAtt = strFNAtt.Substring(0, nFNAtt);
                                    }
                                    strFNAtt = DateTime.Now.Ticks.ToString() + strFNAtt;
                                    string strImageCode = Regex.Replace(Uri.UnescapeDataString(strFNAtt.Trim()), "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);

                                    string strSearchString = "cid:" + strAttContID;
                                    string strNewAttachmentPath = GetServerPath() + "/" + DataCommon.DataFolderName + "" + "/MailInlineImage/" + tmpDT.Year.ToString()
                                                                + tmpDT.Month + "/" + tmpDT.Day + "/" + strTick + "/" + strImageCode;

                                    try
                                    {
                                        strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailInlineImage\\" + tmpDT.Year.ToString()
                                                  + tmpDT.Month + "\\" + tmpDT.Day + "\\" + strTick;
                                    }
                                    catch (Exception ex)
                                    {
                                        string strEx = ex.Message;
                                        continue;
                                    }

                                    if (!System.IO.Directory.Exists(strAttachmentPath))
                                    {
                                        try
                                        {
                                            System.IO.Directory.CreateDirectory(strAttachmentPath);
                                        }
                                        catch (UnauthorizedAccessException unauth)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                            // Here and in the other catches of this loop, continue
                                            // moves to the next such part of the same mail.
                                            continue;
                                        }
                                        catch (ArgumentNullException arguementNull)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.PathTooLongException pathTooLong)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                            continue;
                                        }
                                        catch (ArgumentException arguementException)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                            continue;
                                        }
                                        catch (NotSupportedException notSupported)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                            continue;
                                        }
                                        catch (System.IO.IOException ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                            continue;
                                        }
                                    }

                                    try
                                    {
                                        System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strImageCode);

                                        if (fi.Exists)
                                        {
                                            fi.Delete();
                                        }

                                        try
                                        {
                                            x.StoreToFile(strAttachmentPath + "\\" + strImageCode);
                                        }
                                        catch (Exception exStoreEx)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                        }

                                        strMailBody = strMailBody.Replace(strSearchString, strNewAttachmentPath);
                                    }
                                    catch (UnauthorizedAccessException unauth)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException arguementNull)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.PathTooLongException pathTooLong)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException arguementException)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException notSupported)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                        continue;
                                    }
                                    catch (System.IO.IOException ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body Text " + strMailBody, DateTime.Now);

                    }

                    // Cleaning runs after the cid links are rewritten, so the stored body holds
                    // the cleaned text with the new links.
                    strMailBody = LayUtilDA.RemoveTroublesomeCharacters(strMailBody);

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body after RemoveTroublesomeCharacters " + strMailBody, DateTime.Now);

                    bool bInsert = false;
                    string strReplyTo = "";
                    string strReplyToEmail = "";
                    // With no Reply-To header, both reply fields are stored as empty strings.
                    if (msg.ReplyTo != null)
                    {
                        strReplyTo = msg.ReplyTo.Name;
                        strReplyToEmail = msg.ReplyTo.Email;
                    }
                    try
                    {
                        // If the insert throws, the message is skipped and left on the server, so
                        // the next run tries it again. If it returns false, the mail is also not
                        // deleted.
                        bInsert = MailDA.InsIncomingMail(msg.MessageId, msg.From.Email, msg.From.Name, strSubject, strMailBody, strHasAttachment, tmpReceivedDate, strIsHTMLEmail, strReplyTo, strReplyToEmail, strServer, strSiteId, strCompanyId);
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMail. Detail:" + ex.Message, DateTime.Now);
                        continue;
                    }

                    if (bInsert)
                    {
                        try
                        {
                            // The history row is written only after the main insert succeeds. The
                            // duplicate check reads the history, so a failure here leaves the mail
                            // undeleted and lets the next run insert it again.
                            MailDA.InsIncomingMailHis(msg.MessageId, msg.From.Email, msg.From.Name, strSubject, strMailBody, strHasAttachment, tmpReceivedDate, strIsHTMLEmail, strReplyTo, strReplyToEmail, strServer, strSiteId, strCompanyId);
                        }
                        catch (Exception ex)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMailHis. Detail:" + ex.Message, DateTime.Now);
                            continue;
                        }

                        if (att.Count > 0)
                        {
                            // The current highest mail id is taken as the id of the row just
                            // inserted. Attachments are filed in a folder named by that id.
                            string strCurMaxId = MailDA.GetMaxMailInId();
                            string strAttachmentPath = "";
                            try
                            {
                                strAttachmentPath = strAppRoot + DataCommon.DataFolder + "" + "MailIn\\" + strCurMaxId;
                            }
                            catch (Exception ex)
                            {
                                string strEx = ex.Message;
                            }

                            if (!System.IO.Directory.Exists(strAttachmentPath))
                            {
                                try
                                {
                                    System.IO.Directory.CreateDirectory(strAttachmentPath);
                                }
                                catch (UnauthorizedAccessException unauth)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                    // From here down to the attachment catches, continue applies
                                    // to the message loop. The message is then not deleted and
                                    // stays on the server.
                                    continue;
                                }
                                catch (ArgumentNullException arguementNull)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.PathTooLongException pathTooLong)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException arguementException)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.DirectoryNotFoundException directoryNotFound)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException notSupported)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                    continue;
                                }
                                catch (System.IO.IOException ex)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                    continue;
                                }
                            }

                            try
                            {
                                foreach (MimePart x in att)
                                {
                                    string strFN = x.Filename;
                                    // As with inline images, only the text before the first
                                    // '@' is kept.
                                    int nFN = strFN.IndexOf("@");
                                    if (nFN != -1)
                                    {
                                        strFN = strFN.Substring(0, nFN);
                                    }
                                    // Keeping only the last path segment stops a name such as
                                    // "..\\x.txt" from writing outside the mail's folder. An
                                    // empty name, "." or ".." is replaced by the current
                                    // ticks.
                                    strFN = System.IO.Path.GetFileName(strFN);
                                    if (strFN == "" || strFN == "." || strFN == "..")
                                    {
                                        strFN = DateTime.Now.Ticks.ToString();
                                    }
                                    System.IO.FileInfo fi = new System.IO.FileInfo(strAttachmentPath + "\\" + strFN);

                                    if (fi.Exists)
                                    {
                                        fi.Delete();
                                    }

                                    try
                                    {
                                        // A failed store is only logged, and the loop goes on
                                        // with the next attachment.
                                        x.StoreToFile(strAttachmentPath + "\\" + strFN);
                                    }
                                    catch (Exception exStoreEx)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + exStoreEx.Message, exStoreEx, DateTime.Now);
                                    }
                                }
                            }
                            catch (UnauthorizedAccessException unauth)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + unauth.Message, unauth, DateTime.Now);
                                continue;
                            }
                            catch (ArgumentNullException arguementNull)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + arguementNull.Message, arguementNull, DateTime.Now);
                                continue;
                            }
                            catch (System.IO.PathTooLongException pathTooLong)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + pathTooLong.Message, pathTooLong, DateTime.Now);
                                continue;
                            }
                            catch (ArgumentException arguementException)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + arguementException.Message, arguementException, DateTime.Now);
                                continue;
                            }
                            catch (System.IO.DirectoryNotFoundException directoryNotFound)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + directoryNotFound.Message, directoryNotFound, DateTime.Now);
                                continue;
                            }
                            catch (NotSupportedException notSupported)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + notSupported.Message, notSupported, DateTime.Now);
                                continue;
                            }
                            catch (System.IO.IOException ex)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, DateTime.Now);
                                continue;
                            }
                        }

                        try
                        {
                            // The message is expunged only after both rows were written.
                            // Attachment errors caught above skip this step, so such a mail stays
                            // on the server.
                            mb.DeleteMessage(i + 1, true);
                        }
                        catch (Exception)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", DateTime.Now);
                        }
                    }
                }

            }

            // The connection is closed only on this normal path. The early returns above leave it
            // as it is.
            if (mapClient.IsConnected)
            {
                mapClient.Disconnect();
            }


            return true;
        }
        /// <summary>
        /// Sends requestData as a form-encoded POST and returns the whole response body as text. On
        /// any WebException the error is logged and rethrown, so the caller always sees the
        /// failure; a protocol error (an HTTP error status) also has its status code and body
        /// written out first.
        /// </summary>
        private string _postString_EWS(string uri, string requestData)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Start Posting", System.DateTime.Now);
            HttpWebRequest httpRequest = WebRequest.Create(uri) as HttpWebRequest;
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            // Write request content  
            using (Stream stream = httpRequest.GetRequestStream())
            {
                byte[] data = Encoding.UTF8.GetBytes(requestData);
                stream.Write(data, 0, data.Length);
                stream.Close();
            }

            // Read http response  
            try
            {
                using (StreamReader reader = new StreamReader((httpRequest.GetResponse() as HttpWebResponse).GetResponseStream()))
                {
                    string content = reader.ReadToEnd();
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Success Posting", System.DateTime.Now);
                    return content;
                }
            }
            catch (WebException webEx)
            {
                if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse errResp = webEx.Response as HttpWebResponse;
                    if (errResp != null)
                    {
                        Console.WriteLine("HTTP: " + errResp.StatusCode);

                        // On a protocol error the token endpoint sends its reason in the response
                        // body, so the body is read here, before the exception is rethrown.
                        using (StreamReader reader = new StreamReader(errResp.GetResponseStream()))
                        {
                            string content = reader.ReadToEnd();
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth Protocal Error", content, System.DateTime.Now);
                            Console.WriteLine(content);
                        }
                    }
                }
                // Rethrowing keeps the original stack; ValidateExchangeEmail catches it and turns
                // it into an "ERROR:..." result string.
                throw;
            }
        }

        /// <summary>
        /// Gets an app-only token through the OAuth client credentials grant, then proves it works
        /// by opening an IMAP session and listing headers. It never throws: it returns
        /// "SUCCESS:&lt;token&gt;:&lt;status&gt;" or "ERROR:&lt;exception&gt;:&lt;status&gt;", and
        /// callers split that text on ':'.
        /// </summary>
        private string ValidateExchangeEmail(string clientid, string clientsecret, string tenant, string userEmail)
        {
            string uVResult = "";
            string AT = "";
            System.Text.StringBuilder Status = new System.Text.StringBuilder();
            try
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ValidateExchangeEmail", "Validation Started", System.DateTime.Now);

                Status.AppendLine("" + String.Format("{0}-{1}", "ValidateExchangeEmail Started", DateTime.Now));

                string clientId = clientid;
                string clientSecret = clientsecret;
                string tenantId = tenant;
                // The .default scope on outlook.office365.com asks for the application permissions
                // already granted to this app, which is what an IMAP login with XOAUTH2 needs.
                // clientSecret is URL-encoded, so a secret holding '&', '+' or '=' reaches the
                // server as it is.
                string postString = string.Format(@"client_id={0}&client_secret={1}&scope=https://outlook.office365.com/.default&grant_type=client_credentials", clientId, Uri.EscapeDataString(clientSecret));
                // The tenant id goes into the path, so the token is issued by that tenant's
                // authority and not by a common endpoint.
                string uri = string.Format("https://login.microsoftonline.com/{0}/oauth2/v2.0/token", tenantId);
                Status.AppendLine("" + String.Format("{0}-{1}", "Poststring Started", DateTime.Now));
                string content = _postString_EWS(uri, postString);
                Status.AppendLine("" + String.Format("{0}-{1}", "Poststring End", DateTime.Now));
                OAuthResponseParser parser = new OAuthResponseParser();
                parser.Load(content);
                string strUser = userEmail;
                // inboxLocalDir and filepath are only logged and written to the status text;
                // nothing below reads them.
                string inboxLocalDir = System.IO.Directory.GetCurrentDirectory() + @"\inbox";
                Status.AppendLine("" + String.Format("{0}-{1}", "Local Inbox ", inboxLocalDir));
                string filePath1 = AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory can end with a separator or not, so one is added to keep the later
                // join from running two folder names together.
                if (!filePath1.EndsWith(@"\"))
                {
                    filePath1 = filePath1 + @"\";
                }
                string filepath = filePath1 + DataCommon.DataFolder + "\\emailbodies\\";
                Status.AppendLine("" + String.Format("{0}-{1}", "File Path ", inboxLocalDir));
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth LocalInbox", inboxLocalDir, System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth FilePath", filepath, System.DateTime.Now);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Checking Email Done", System.DateTime.Now);

                // use the parser to retrieve access_token
                AT = parser.AccessToken;

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Got Access Token", System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Checking Email Started", System.DateTime.Now);
                // A server connection
                MailServer oServer = new MailServer("outlook.office365.com", strUser, AT, EAGetMail.ServerProtocol.Imap4);

                // Outlook.com uses SSL connection.
                oServer.AuthType = ServerAuthType.AuthXOAUTH2;
                oServer.SSLConnection = true;

                // The license string is passed to the MailClient constructor as it stands.
                MailClient oClient = new MailClient("YOUR-EAGETMAIL-LICENSE-CODE");

                // Set Email Header only mode to significantly speed up retrieving.
                oClient.GetMailInfosParam.GetMailInfosOptions = GetMailInfosOptionType.Header;

                Console.WriteLine("Connecting {0} ...", oServer.Server);
                oClient.Connect(oServer);


                // The header list is fetched just to prove the mailbox can be read; only its count
                // is printed.
                MailInfo[] infos = oClient.GetMailInfos();
                Console.WriteLine("Total {0} email(s)\r\n", infos.Length);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Checking Email Done", System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Validation Exchange Done", System.DateTime.Now);


                // The access token is the second field, and callers take it from there by
                // splitting on ':'. Because the status text holds timestamps with ':' in them,
                // only the first two fields can be trusted after a split.
                uVResult = String.Format("{0}:{1}:{2}", "SUCCESS", AT, Status.ToString());

                oClient.Quit();

                // After this line the status text appears twice in the result.
                uVResult = uVResult + ":" + Status.ToString();

                return uVResult;
            }
            catch (Exception e)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Validate Exchange Email ", e.ToString() + "==" + Status.ToString(), System.DateTime.Now);
                Console.WriteLine(e.ToString());
                uVResult = String.Format("{0}:{1}:{2}", "ERROR", e.ToString(), Status.ToString());
            }
            return uVResult;
        }
        /// <summary>
        /// Receives mail for the Exchange mailbox over IMAP with OAuth, but only when an access
        /// token is given; with a blank token it does nothing and returns "". If the receive
        /// reports "ERROR:UNAUTHORIZED", a fresh token is fetched and saved in the settings for the
        /// next run, and this run is not retried. Any exception makes it return "0".
        /// </summary>
        private string ExchangeReceiveMails(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox, string strSiteId, string strCompanyId, string ExchangeEmail, string AccessToken)
        {
            string strReceiveResult = "";
            string newAccessToken = "";
            try
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 26", ExchangeEmail, System.DateTime.Now);
                if (!String.IsNullOrWhiteSpace(AccessToken)) //oAuth
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 27", "IMAP", System.DateTime.Now);
                    //RetrieveSettings
                    string oAuthUserName = GetSettingVal("clientid");
                    // These three settings are read but not used below; the refresh path reads
                    // them again itself.
                    string oAuthTenantId = GetSettingVal("tenantid");
                    string oAuthClientSecret = GetSettingVal("clientsecret");

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 27.1", " Eachange Email " + ExchangeEmail, System.DateTime.Now);

                    if (ExchangeEmail != "")
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 28", "Started", System.DateTime.Now);
                        // ExchangeEmail is passed both as the login user and as the last-but-one
                        // argument, while strUser is ignored.
                        strReceiveResult = ReceiveExchangeEmailIMAP(strServer, nPort, ExchangeEmail, strPass, bSSL, strIMAPMailbox, strSiteId, strCompanyId, ExchangeEmail, AccessToken);
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5050", "End " + strReceiveResult, System.DateTime.Now);
                        if (!string.IsNullOrEmpty(strReceiveResult))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5051", "End " + strReceiveResult, System.DateTime.Now);
                            // IndexOf > 0 means a colon that is not the first character, so
                            // ErrorArray[0] is never empty. ErrorArray[1] is always there, since
                            // one colon at least gives two parts.
                            if (strReceiveResult.IndexOf(":") > 0)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5052", "End " + strReceiveResult, System.DateTime.Now);
                                ErrorArray = strReceiveResult.Split(':');
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5053", "End " + strReceiveResult, System.DateTime.Now);
                                if (ErrorArray[0] == "ERROR")
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail End Unauthorized A: " + ErrorArray[0] + ":" + ErrorArray[1], System.DateTime.Now);
                                    if (ErrorArray[1] == "UNAUTHORIZED")
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail End Unauthorized B: " + ErrorArray[1], System.DateTime.Now);

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Call ReceiveExchangeEmailIMAP AAA: " + ErrorArray[1], System.DateTime.Now);
                                        string uVClientId = GetSettingVal("clientid");
                                        string uVTenantId = GetSettingVal("tenantid");
                                        string uVClientSecret = GetSettingVal("clientsecret");
                                        // The token is checked against the mailbox stored in the
                                        // "exchangeusername" setting, which may differ from
                                        // ExchangeEmail.
                                        string uVExchangeEmail = GetSettingVal("exchangeusername");
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Call Validating Exchange : " + uVClientId + ":" + uVTenantId, System.DateTime.Now);

                                        string tempExchangeEmailResult = ValidateExchangeEmail(uVClientId, uVClientSecret, uVTenantId, uVExchangeEmail);
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Call Validated Exchange : " + tempExchangeEmailResult.Split(':')[0], System.DateTime.Now);

                                        string[] uVResultArr = tempExchangeEmailResult.Split(':');
                                        if (uVResultArr[0] == "SUCCESS")
                                        {
                                            // This is the token field of "SUCCESS:<token>:...".
                                            // Tokens issued this way carry no ':', so the split
                                            // does not break the token apart.
                                            newAccessToken = uVResultArr[1].ToString();
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5054 Fresh Access Token", "End", System.DateTime.Now);
                                            // The token is saved only on success. On a failed
                                            // refresh the old stored token stays, and the next run
                                            // hits the same unauthorized path again.
                                            UtlDA.SaveSettingValue("accesstoken", newAccessToken);
                                        }
                                        // This line runs even when the refresh fails, leaving
                                        // AccessToken empty. The value is local, so only the saved
                                        // setting reaches the next run.
                                        AccessToken = newAccessToken;
                                    }
                                }
                            }
                        }
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 50", "End " + strReceiveResult, System.DateTime.Now);
                    }
                }
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 51", "End " + strReceiveResult, System.DateTime.Now);
                return strReceiveResult;
            }
            catch (Exception uvEx)
            {
                // "0" marks an unexpected failure for the caller, as opposed to "" (no OAuth
                // token) or the receive result text.
                strReceiveResult = "0";
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 999", uvEx.ToString(), System.DateTime.Now);
            }
            return strReceiveResult;
        }
        /// <summary>
        /// Polls one mailbox over IMAP, stores every new message with its history and files, and
        /// removes stored messages from the server. Returns the message count as a string, or
        /// "ERROR:UNAUTHORIZED" when connecting, listing or quitting throws. The host is fixed to
        /// outlook.office365.com and sign-in uses userEmail with accessToken, so strServer is used
        /// only as a key in the stored rows and duplicate check; strPass, nPort, bSSL and
        /// strIMAPMailbox are not read here.
        /// </summary>
        private string ReceiveExchangeEmailIMAP(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox, string strSiteId, string strCompanyId, string userEmail, string accessToken)
        {
            string strFrom = "";
            int nFrom = 0;
            string strMailCount = "";
            string strInDBPath = "";
            string strSaveFilePath = "";
            string strIsHTML = "";
            bool bHTML = true;

            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 29", "Start A", System.DateTime.Now);
            try
            {
                // The access token takes the password slot because XOAUTH2 sends it in place of a
                // password. An expired token makes Connect throw, which the outer catch reports as
                // "ERROR:UNAUTHORIZED".
                EAGetMail.MailServer oServer = new EAGetMail.MailServer("outlook.office365.com",
                            userEmail,
                            accessToken,
                            EAGetMail.ServerProtocol.Imap4);
                // XOAUTH2 needs the TLS connection set on the next line. Without SSL the server
                // refuses OAuth sign-in.
                oServer.AuthType = EAGetMail.ServerAuthType.AuthXOAUTH2;
                oServer.SSLConnection = true;

                EAGetMail.MailClient oClient = new EAGetMail.MailClient("EAGETMAIL_LICENSE_KEY");

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 30", "Connecting ", System.DateTime.Now);
                // Connect to IMAP server
                oClient.Connect(oServer);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 31", "Connected ", System.DateTime.Now);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 32", "GetMailInfo ", System.DateTime.Now);
                // The list is read once before the loop. Messages that arrive during the run wait
                // for the next poll, and deleting inside the loop does not change the array being
                // walked.
                EAGetMail.MailInfo[] infos = oClient.GetMailInfos();
                // The returned count is every message listed, including auto-replies, duplicates
                // and skipped ones, not the number stored.
                strMailCount = infos.Length.ToString();
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 33", "Total Emails " + strMailCount, System.DateTime.Now);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Code Implement Starts Here", System.DateTime.Now);

                // This inner try, around each message, keeps one failing message from reaching
                // the outer catch, which would report an auth error, and from ending the pass for
                // the later messages. The failing message is not deleted from the server.
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "For Loop Starts Here ", System.DateTime.Now);
                for (int i = 0; i < infos.Length; i++)
                {
                    try
                    {
                        EAGetMail.MailInfo info = infos[i];
                        Console.WriteLine("Index: {0}; Size: {1}; UIDL: {2}",
                            info.Index, info.Size, info.UIDL);

                        // Receive email from IMAP4 server
                        EAGetMail.Mail oMail = oClient.GetMail(info);

                        if (oMail != null)
                        {
                            // The cleaned subject is used for both the auto-reply test and the
                            // stored subject. The log line below writes the raw subject.
                            string strSubject = LayUtilDA.RemoveTroublesomeCharacters(oMail.Subject);

                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Subject " + oMail.Subject, System.DateTime.Now);
                            // Auto-replies are deleted without being stored. Both paths continue,
                            // so a failed delete leaves the message in place, and it is checked
                            // again on the next poll.
                            if (IsEmailOOF(strSubject))
                            {
                                try
                                {
                                    oClient.Delete(info);
                                    continue;
                                }
                                catch (Exception)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", System.DateTime.Now);
                                }
                                continue;
                            }


                            // The IMAP UID is the key for duplicate detection. It is passed twice
                            // to CheckExistMailIn, as the id and as the last argument.
                            string strMailId = info.UIDL;

                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process 4132 ", "Mails ID " + strMailId, System.DateTime.Now);

                            // Falls back to the poll time if reading the received date throws, so
                            // the stored date can differ from the real arrival time.
                            DateTime tmailDate = DateTime.Now;

                            try
                            {
                                tmailDate = oMail.ReceivedDate;
                            }
                            catch (Exception ex)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Date Error " + strMailId + ":" + ex.ToString(), System.DateTime.Now);
                            }


                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "CheckExistMailIn Started " + strMailId, System.DateTime.Now);

                            // A message already in the database is skipped but not deleted. It
                            // stays in the mailbox and is fetched and checked again on every poll.
                            if (MailDA.CheckExistMailIn(strMailId, strServer, tmailDate, strMailId))
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "CheckExistMailIn End " + strMailId, System.DateTime.Now);
                                continue;
                                //Already exists, no need to save file and load in DataBase.
                            }
                            else
                            {
                                // strIsHTML holds whether the message has any attachment, despite
                                // its name. It is set to "true" just below when at least one
                                // attachment is present.
                                strIsHTML = "false";

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Checking Attachments Started " + strMailId, System.DateTime.Now);
                                EAGetMail.Attachment[] attachments = oMail.Attachments;
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Total Attachments : " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);


                                if (attachments.Length > 0)
                                {
                                    strIsHTML = "true";
                                }

                                string btBody = "";
                                string strHTML = "false";

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Text Body " + strMailId + ":" + oMail.TextBody, System.DateTime.Now);
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "HTML Body " + strMailId + ":" + oMail.HtmlBody, System.DateTime.Now);

                                // bHTML is forced to true, so only the first branch below ever
                                // runs and the body is the HTML body, or the text body when that
                                // is empty. strHTML is therefore always "true".
                                bHTML = true;

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Geting Textbody To Check IsHTML " + strMailId + ":" + bHTML.ToString(), System.DateTime.Now);
                                if (bHTML == true)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is HTML Email", btBody, System.DateTime.Now);
                                 
                                    strHTML = "true";

                                    if (bHTML == true)
                                    {
                                        btBody = oMail.HtmlBody;
                                    }
                                    else
                                    {
                                        btBody = oMail.TextBody;
                                    }

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Text Body " + strMailId + ":" + oMail.TextBody, System.DateTime.Now);
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "HTML Body " + strMailId + ":" + oMail.HtmlBody, System.DateTime.Now);

                                    // An empty HTML body falls back to the text body, so a
                                    // plain-text message is not skipped by the check below.
                                    if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", btBody, System.DateTime.Now);
                                        btBody = oMail.TextBody;
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", btBody, System.DateTime.Now);
                                    }

                                    else if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + strMailId, btBody, System.DateTime.Now);
                                        continue;
                                    }



                                    // An empty body skips the message without storing or deleting
                                    // it. It stays on the server and is retried on every poll.
                                    if (String.IsNullOrEmpty(btBody))
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", btBody, System.DateTime.Now);
                                        continue;
                                    }

                                }
                                else
                                {

                                    strHTML = "false";

                                    if (bHTML == true)
                                    {
                                        btBody = oMail.HtmlBody;
                                    }
                                    else
                                    {
                                        btBody = oMail.TextBody;
                                    }

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Is TEXT/HTML Email ", bHTML.ToString(), System.DateTime.Now);
                                    if (String.IsNullOrEmpty(btBody) && strMailId.Length > 0)
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty start", btBody, System.DateTime.Now);
                                        btBody = oMail.HtmlBody;
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "If Body is Empty end", btBody, System.DateTime.Now);
                                    }

                                    else if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "mail UID is " + info.UIDL, btBody, System.DateTime.Now);
                                        continue;
                                    }
                                    if (String.IsNullOrEmpty(btBody))
                                    {

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Email Body is empty ", btBody, System.DateTime.Now);
                                        continue;
                                    }
                                }

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Process Inline Image", "Starts", System.DateTime.Now);
                                string AppName = GetLSDAppName();
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Process Inline Image", "Ends :" + AppName, System.DateTime.Now);

                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body HTML " + strHTML, System.DateTime.Now);

                                //replace cid:1234567 with real url          
                                if (strHTML == "true")
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body HTML " + btBody, System.DateTime.Now);
                                    // One timestamp is taken per message. All of its inline images
                                    // share one folder, e.g. ...\MailInlineImage\20245\7\<ticks>
                                    // for 7 May 2024. Month and day are not zero-padded, so in the
                                    // folder segment "20241" plus day "11" and "202411" plus day
                                    // "1" stay apart only because day is a separate folder level.
                                    DateTime tDate = System.DateTime.Now;
                                    string strTicks = tDate.Ticks.ToString();

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 1 Starts: " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                    //Save Inline Image
                                    if (attachments.Length > 0)
                                    {

                                        int iAtm = attachments.Length;
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Attachments Process Starts Here : " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                        for (int i1 = 0; i1 < iAtm; i1++)
                                        {
                                            EAGetMail.Attachment attachment = attachments[i1];

                                            // Only attachments that have a Content-ID are treated
                                            // as inline. Any others are saved later, in the second
                                            // pass, after the mail row exists.
                                            if (attachment.ContentID != null && attachment.ContentID.ToString() != "")
                                            { 

                                                string cId = attachment.ContentID.ToString();

                                                // need to trim off the < and >
                                                if (cId.StartsWith("<"))
                                                {
                                                    // Content-ID headers are written as <id>, but the
                                                    // body refers to them as cid:id without the
                                                    // brackets. Without trimming, the replace below
                                                    // would never match.
                                                    cId = cId.Substring(1);
                                                }
                                                if (cId.EndsWith(">"))
                                                {
                                                    cId = cId.Substring(0, cId.Length - 1);
                                                }

                                                string strImg = "";
                                                string strFileName = attachment.Name;

                                                // Inline names often carry an @domain part copied
                                                // from the Content-ID. Everything from the first @
                                                // onward is dropped.
                                                int index = strFileName.IndexOf("@");
                                                if (index != -1)
                                                {
                                                    strFileName = strFileName.Substring(0, index);
                                                }
                                                // The ticks prefix keeps two images with the same
                                                // name in one message apart, as long as the clock
                                                // moves between them.
                                                strFileName = System.DateTime.Now.Ticks.ToString() + strFileName;

                                                // The file on disk and the URL below use this
                                                // filtered name, which keeps only letters, digits,
                                                // '-' and '.'.
                                                strSaveFilePath = System.Text.RegularExpressions.Regex.Replace(System.Uri.UnescapeDataString(strFileName.Trim()), @"[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);


                                                string strFindText = "cid:" + cId;

                                                strImg = GetServerPath() + "/";
                                                // The URL mirrors the disk path from line 269 using
                                                // '/' separators. Both must share the same year,
                                                // month, day and ticks parts for the link to
                                                // resolve.
                                                strImg = strImg + DataCommon.DataFolderName + "/" + "MailInlineImage" + "/" + tDate.Year.ToString() + tDate.Month + "/" + tDate.Day + "/" + strTicks + "/" + strSaveFilePath;


                                                string strReplaceText = strImg;

                                                string strFolder = "";

                                                try
                                                {
                                                    strFolder = strAppRoot + DataCommon.DataFolder + "MailInlineImage\\" + tDate.Year.ToString() + tDate.Month + "\\" + tDate.Day + "\\" + strTicks;
                                                }
                                                catch (Exception ex)
                                                {
                                                    string e1 = ex.Message;
                                                    continue;
                                                }

                                                if (!Directory.Exists(strFolder))
                                                {
                                                    try
                                                    {
                                                        Directory.CreateDirectory(strFolder);
                                                    }
                                                    catch (UnauthorizedAccessException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (ArgumentNullException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (PathTooLongException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (ArgumentException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (DirectoryNotFoundException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (NotSupportedException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                    catch (System.IO.IOException ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                        continue;
                                                    }
                                                }

                                                try
                                                {
                                                    System.IO.FileInfo fileOut = new System.IO.FileInfo(strFolder + "\\" + strSaveFilePath);
                                                    // An existing file is removed before writing, so a
                                                    // rerun replaces earlier output. SaveAs is also told
                                                    // to overwrite.
                                                    if (fileOut.Exists)
                                                    {
                                                        fileOut.Delete();
                                                    }

                                                    try
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments Path 1: " + strFolder, System.DateTime.Now);
                                                        // If saving fails, the error is only logged and the
                                                        // cid is still replaced below. The body then links
                                                        // to a file that does not exist.
                                                        attachment.SaveAs(strFolder + "\\" + strSaveFilePath, true);
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachment SUCCESS 1: " + strFolder, System.DateTime.Now);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    }



                                                    // Each replace handles every occurrence of this cid
                                                    // in the body.
                                                    btBody = btBody.Replace(strFindText, strReplaceText);
                                                }
                                                catch (UnauthorizedAccessException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (ArgumentNullException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (PathTooLongException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (ArgumentException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (DirectoryNotFoundException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (NotSupportedException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                                catch (System.IO.IOException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                }
                                            }
                                        }
                                    }

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 1 Ends: " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                    try
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "RemoveTroublesomeCharacters A", "Starts ", System.DateTime.Now);
                                        // A failure here is only logged, and the body is stored as
                                        // it stood before cleaning.
                                        btBody = LayUtilDA.RemoveTroublesomeCharacters(btBody);
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "RemoveTroublesomeCharacters A", "Ends ", System.DateTime.Now);
                                    }
                                    catch (Exception ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "RemoveTroublesomeCharacters", "Error: " + ex.ToString(), System.DateTime.Now);
                                    }               
                                  

                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Mails Body after RemoveTroublesomeCharacters " + btBody, System.DateTime.Now);
                                    //Save in oMailIn                                    
                                    bool bInserted = false;
                                    string strReplyTo = "";
                                    string strReplyADD = "";

                                    // Without a Reply-To header, both reply fields are stored as
                                    // empty strings.
                                    if (oMail.ReplyTo != null)
                                    {
                                        strReplyTo = oMail.ReplyTo.Name;
                                        strReplyADD = oMail.ReplyTo.ToRcptToString();
                                    }

                                    try
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail", "Starts ", System.DateTime.Now);
                                        // From.ToString() gives "Name <addr>". The bare address is
                                        // pulled out only when both angle brackets are present;
                                        // otherwise the whole string is stored.
                                        strFrom = oMail.From.ToString();
                                        int indexOf1 = strFrom.IndexOf('<');
                                        nFrom = strFrom.IndexOf('>');

                                        if (indexOf1 > -1 && nFrom > -1)
                                        {
                                            strFrom = LayUtilDA.ExtractEmail(strFrom);
                                        }
                                        
                                        // This insert must succeed before anything else is
                                        // written. The history row, attachment files and mailbox
                                        // delete all depend on bInserted.
                                        bInserted = MailDA.InsIncomingMail(strMailId, strFrom, oMail.From.Name, strSubject, btBody, strIsHTML, tmailDate, strHTML, strReplyTo, strReplyADD, strServer, strSiteId, strCompanyId);

                                        if (bInserted == true)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail", "SUCCESS ", System.DateTime.Now);
                                        }

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail", "Ends ", System.DateTime.Now);
                                    }
                                    catch (Exception ex)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMail. Detail:" + ex.Message, System.DateTime.Now);
                                        // If the insert throws, the message is not deleted. It is
                                        // fetched again next poll, and CheckExistMailIn decides
                                        // whether it is then skipped.
                                        continue;
                                    }
                                    if (bInserted == true)
                                    {
                                        try
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail HIS", "Starts ", System.DateTime.Now);
                                            // The history row gets the full From string, not the
                                            // address pulled out on line 409.
                                            if (MailDA.InsIncomingMailHis(strMailId, oMail.From.ToString(), oMail.From.Name, strSubject, btBody, strIsHTML, tmailDate, strHTML, strReplyTo, strReplyADD, strServer, strSiteId, strCompanyId))
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail HIS", "SUCCESS ", System.DateTime.Now);
                                            }
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Saving Incoming Mail HIS", "Ends ", System.DateTime.Now);
                                        }
                                        catch (Exception ex)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "IMAP Failed to InsIncomingMailHis. Detail:" + ex.Message, System.DateTime.Now);
                                            // A history failure leaves the main row in place and
                                            // the message on the server. On the next poll the
                                            // duplicate check skips it, so the history row and
                                            // attachments are never written.
                                            continue;
                                        }

                                        //Save Attachments

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 2 Starts:" + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);

                                        int iAttCnt = attachments.Length;
                                        
                                        if (iAttCnt > 0)
                                        {
                                            // The attachment folder is named after the highest
                                            // mail-in id, on the assumption that this is the row
                                            // just inserted. Another writer inserting in between
                                            // would send files to the wrong folder.
                                            string MaxMailInID = MailDA.GetMaxMailInId();

                                            try
                                            {
                                                strInDBPath = strAppRoot + DataCommon.DataFolder + "MailIn\\" + MaxMailInID;
                                            }
                                            catch (Exception ex)
                                            {
                                                string e1 = ex.Message;
                                            }

                                            if (!Directory.Exists(strInDBPath))
                                            {
                                                try
                                                {
                                                    Directory.CreateDirectory(strInDBPath);
                                                }
                                                catch (UnauthorizedAccessException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (ArgumentNullException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (PathTooLongException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (ArgumentException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (DirectoryNotFoundException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (NotSupportedException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                                catch (System.IO.IOException ex)
                                                {
                                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    continue;
                                                }
                                            }

                                            try
                                            {

                                                // This pass saves every attachment, inline ones
                                                // included, so inline images are stored twice: once
                                                // under MailInlineImage and once here.
                                                for (int i2 = 0; i2 < iAttCnt; i2++)
                                                {
                                                    EAGetMail.Attachment attachment = attachments[i2];

                                                    string strFileName = attachment.Name;

                                                    int index = strFileName.IndexOf("@");
                                                    if (index != -1)
                                                    {
                                                        strFileName = strFileName.Substring(0, index);
                                                    }
                                                    // Keeps only the part after the last '\', '/' or ':'
                                                    // so a name carrying a path cannot point outside
                                                    // strInDBPath.
                                                    strFileName = strFileName.Substring(strFileName.LastIndexOfAny(new char[] { '\\', '/', ':' }) + 1);
                                                    // Names that are empty or only dots after trimming
                                                    // fall back to a ticks value with no extension.
                                                    if (strFileName.Trim().Trim('.') == "")
                                                    {
                                                        strFileName = System.DateTime.Now.Ticks.ToString();
                                                    }

                                                    System.IO.FileInfo fileOut = new System.IO.FileInfo(strInDBPath + "\\" + strFileName);
                                                    // Two attachments with the same cleaned name
                                                    // overwrite each other here, because no ticks prefix
                                                    // is added in this pass.
                                                    if (fileOut.Exists)
                                                    {
                                                        fileOut.Delete();
                                                    }

                                                    try
                                                    {
                                                        strSaveFilePath = strInDBPath + "\\" + strFileName;
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 2 Path : " + strSaveFilePath, System.DateTime.Now);
                                                        attachment.SaveAs(strInDBPath + "\\" + strFileName, true);
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachment SUCCESS 2: " + strSaveFilePath, System.DateTime.Now);

                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Attachment saving failed. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                    }
                                                }
                                            }
                                            catch (UnauthorizedAccessException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentNullException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (PathTooLongException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (ArgumentException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (DirectoryNotFoundException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (NotSupportedException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                            catch (System.IO.IOException ex)
                                            {
                                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + ex.Message, ex, System.DateTime.Now);
                                                continue;
                                            }
                                        }



                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Save Attachments 2 Ends: " + attachments.Length.ToString() + ":" + strMailId, System.DateTime.Now);
                                        try
                                        {
                                            // The message is removed only after the mail row and
                                            // history row are stored. The directory-error
                                            // continues above skip this, so those messages stay on
                                            // the server and the duplicate check skips them on
                                            // later polls.
                                            oClient.Delete(info);
                                        }
                                        catch (Exception)
                                        {
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception during DeleteMessage", System.DateTime.Now);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process ReceiveExchangeEmailIMAP Error 888 ", ex.ToString(), System.DateTime.Now);
                    }
                }
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "For Loop Ends Here ", System.DateTime.Now);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Code Implement Ends Here", System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Quit Client ", "Quit", System.DateTime.Now);               

                //quit and expunge all deleted messages just in case
                oClient.Quit();


                return strMailCount;

            }
            catch (Exception ex)
            {
                // The "0" is replaced at once. Every failure outside the inner try, including
                // network errors, is reported as "ERROR:UNAUTHORIZED".
                strMailCount = "0";
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process ReceiveExchangeEmailIMAP Error 999 ", ex.ToString(), System.DateTime.Now);

                strMailCount = "ERROR:UNAUTHORIZED";
            }

            return strMailCount;
        }


        /// <summary>
        /// Builds a name from local time to the millisecond plus a sequence number, e.g. 2024-05-07
        /// 13:45:09.042 with sequence 7 gives "20240507134509-042-007.eml". The en-US culture fixes
        /// the digits and calendar used. Numbers of 1000 or more print in full, not cut to three
        /// digits.
        /// </summary>
        private string GenerateEmailFileName(int sequence)
        {
            DateTime now = DateTime.Now;
            return string.Format(
                "{0}-{1:000}-{2:000}.eml",
                now.ToString("yyyyMMddHHmmss", new System.Globalization.CultureInfo("en-US")),
                now.Millisecond,
                sequence);
        }




        /// <summary>
        /// Reads every message in the Inbox of strUrl + strEmail over WebDAV. Out-of-office replies
        /// and messages already stored are deleted. Each new message is stored with its body,
        /// inline images and attachments, then deleted. Returns false only when the credential or
        /// session cannot be created.
        /// </summary>
        private bool ReceiveEmail(string strUrl, string strUser, string strPass, string strEmail, string strSiteId, string strCompanyId)
        {
            int nPosEndAddSign = 0;

            NetworkCredential nc;
            try
            {
                nc = new NetworkCredential(strUser, strPass);
            }
            catch (Exception exNC)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV ReceiveEmail;new NetworkCredential . Detail:" + exNC.Message, exNC, DateTime.Now);
                return false;
            }

            WebdavSession session;
            try
            {
                session = new WebdavSession(nc);
            }
            catch (Exception exWD)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV ReceiveEmail;new WebdavSession . Detail:" + exWD.Message, exWD, DateTime.Now);
                return false;
            }

            // Ensures a single '/' sits between the server URL and the mailbox name.
            if (!strUrl.EndsWith("/"))
            {
                strUrl = strUrl + "/";
            }


            session.UserMailbox = strUrl + strEmail;
            Resource r = new Resource(session);

            Independentsoft.Webdav.Exchange.Mailbox m = r.Mailbox;

            PropertyName[] props = new PropertyName[1];
            props[0] = ItemProperty.ContentClass;
            Select select = new Select(props);

            From from = new From(m.Inbox);

            Where where = new Where();
            // Restricts the search to items whose content class is a mail message.
            Condition condition = new Condition(ItemProperty.ContentClass, Operator.IsEqualTo, ContentClassType.Message);
            where.Add(condition);

            SqlQuery query = new SqlQuery(select, from, where);
            Independentsoft.Webdav.Exchange.SearchResult result = r.Search(query);
            SearchResultRecord[] record = new Independentsoft.Webdav.Exchange.SearchResult(result, props).Record;

            for (int i = 0; i < record.Length; i++)
            {
                string strDelAddress = record[i].Address;

                string address = record[i].Address;
                Independentsoft.Webdav.Exchange.ContentClass.Message message = r.GetMessage(address);

                // Read once for each message, before the duplicate check. It is handed to
                // CheckExistMailIn, which narrows that check.
                string strMaxMailInId = MailDA.GetMaxMailInHisId();

                if (message != null)
                {
                    string strSubject = LayUtilDA.RemoveTroublesomeCharacters(message.Subject);
                    if (IsEmailOOF(strSubject))
                    {
                        r.Delete(strDelAddress);
                        continue;
                    }

                    string strMessageId = message.MessageID;
                    DateTime dDateReceived = System.DateTime.Now;

                    try
                    {
                        // If the message has no readable date, the current time is kept as the
                        // received date.
                        dDateReceived = message.Date;
                    }
                    catch { }

                    // A message already stored is deleted from the Inbox without being stored
                    // again. The same happens to out-of-office replies just above.
                    if (MailDA.CheckExistMailIn(strMessageId, strUrl, dDateReceived, strMaxMailInId))
                    {
                        r.Delete(strDelAddress);
                        continue;
                    }


                    Independentsoft.Webdav.Exchange.Attachment[] attachment = r.GetAttachment(address);
                    string strHasAttach = "false";

                    if (attachment.Length != 0)
                    {
                        strHasAttach = "true";
                    }

                    // Both the WebDAV path and the HTML body are always treated as HTML, even when
                    // the message is plain text.
                    string strHasHtmlBody = "false";
                    strHasHtmlBody = "true";

                    string strHtmlBody = ((Item)message).HtmlBody;


                    string strLSDAppName = GetLSDAppName();

                    // Inline images are only rewritten when the mail has attachments.
                    // strHasHtmlBody is always "true" at this point, so attachment count alone
                    // decides.
                    if ((strHasHtmlBody == "true") && (attachment.Length != 0))
                    {
                        // One timestamp, taken once per mail, names the folder shared by all of
                        // that mail's inline images. Each file name also gets its own tick prefix,
                        // which keeps two images with the same name apart.
                        DateTime dt = DateTime.Now;
                        Int64 lTick = dt.Ticks;
                        string strTickStamp = lTick.ToString();

                        foreach (Independentsoft.Webdav.Exchange.Attachment att in attachment)
                        {

                            // Only attachments with a Content-ID are treated as inline images that
                            // the HTML body refers to as "cid:<id>".
                            if ((att.ContentID != null) && (att.ContentID.ToString() != ""))
                            {
                                string strCI = att.ContentID.ToString();

                                string strFileImgFullName = "";

                                string strFileImgName = att.FileName;

                                if (strFileImgName == null)
                                {
                                    strFileImgName = att.Address.Substring(att.Address.LastIndexOf("/") + 1);
                                }
                                strFileImgName = GetAttachmentFileName(strFileImgName);

                                //Need remove substring from '@'
                                int nPosAddr = strFileImgName.IndexOf("@");
                                if (nPosAddr != -1)
                                {
                                    strFileImgName = strFileImgName.Substring((0), nPosAddr);
                                }


                                lTick = System.DateTime.Now.Ticks;
                                strFileImgName = lTick.ToString() + strFileImgName;

                                string strOldImgSrc = "cid:" + strCI;
                                string strNewImgSrc = GetServerPath() + "/";
                                // This is the URL form of the folder written just below. The two
                                // must stay in step, or the rewritten img src will point to a
                                // missing file.
                                strNewImgSrc = strNewImgSrc + DataCommon.DataFolderName + "/" + "MailInlineImage/" + dt.Year.ToString() + dt.Month + "/" + dt.Day + "/" + strTickStamp + "/" + strFileImgName;

                                try
                                {
                                    strFileImgFullName = strAppRoot + DataCommon.DataFolder + "MailInlineImage\\" + dt.Year.ToString() + dt.Month + "\\" + dt.Day + "\\" + strTickStamp;
                                }
                                catch (Exception exEF)
                                {
                                    string exMsg = exEF.Message;
                                    continue;
                                }

                                if (!Directory.Exists(strFileImgFullName))
                                {
                                    //Create the full path
                                    try
                                    {
                                        Directory.CreateDirectory(strFileImgFullName);
                                    }
                                    catch (UnauthorizedAccessException exUA)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentNullException exAxN_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN_Dir.Message, exAxN_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (PathTooLongException exPTL_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL_Dir.Message, exPTL_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (ArgumentException exAx_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx_Dir.Message, exAx_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (DirectoryNotFoundException exDirNF)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                        continue;
                                    }
                                    catch (NotSupportedException exNS_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS_Dir.Message, exNS_Dir, DateTime.Now);
                                        continue;
                                    }
                                    catch (IOException exIO_Dir)
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO_Dir.Message, exIO_Dir, DateTime.Now);
                                        continue;
                                    }

                                }

                                try
                                {
                                    // CreateNew throws IOException if the file already exists.
                                    // That lands in the IOException catch, and the image is
                                    // skipped with its cid left unreplaced.
                                    FileStream fs = new FileStream(strFileImgFullName + "\\" + strFileImgName, FileMode.CreateNew);

                                    Stream attstream = r.GetInputStream(att.Address);
                                    byte[] buffer = new byte[2048];
                                    int offset = 0;
                                    while ((offset = attstream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        fs.Write(buffer, 0, offset);
                                    }

                                    fs.Close();
                                    attstream.Close();


                                    // The cid is only replaced once the file has been written, so
                                    // the body never points at an image that failed to save.
                                    strHtmlBody = strHtmlBody.Replace(strOldImgSrc, strNewImgSrc);

                                }
                                catch (UnauthorizedAccessException exUA)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentNullException exAxN)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                    continue;
                                }
                                catch (PathTooLongException exPTL)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException exAx)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                    continue;
                                }
                                catch (DirectoryNotFoundException exDirNF)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException exNS)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                    continue;
                                }
                                catch (IOException exIO)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, DateTime.Now);
                                    continue;
                                }

                            }
                        }
                    }

                    strHtmlBody = LayUtilDA.RemoveTroublesomeCharacters(strHtmlBody);


                    string strFromAddEmail = "";
                    if (message.FromEmail != null)
                    {
                        strFromAddEmail = message.FromEmail;
                    }

                    // remove additional text around <>
                    nPosEndAddSign = strFromAddEmail.IndexOf('<');
                    int nPosStartAddSign = strFromAddEmail.IndexOf('>');
                    if (nPosEndAddSign > -1 && nPosStartAddSign > -1)
                    {
                        strFromAddEmail = LayUtilDA.ExtractEmail(strFromAddEmail);
                    }

                    //***************************************
                    string strFromName = "";
                    if (message.FromName != null)
                    {
                        strFromName = message.FromName;
                    }
                    // Strips one pair of surrounding quotes from the display name, if present.
                    if (strFromName.StartsWith("\""))
                    {
                        strFromName = strFromName.Substring(1);
                    }
                    if (strFromName.EndsWith("\""))
                    {
                        strFromName = strFromName.Substring(0, strFromName.Length - 1);
                    }

                    //*************************************




                    string strToAddress = "";
                    if (message.ReplyTo != null)
                    {
                        strToAddress = message.ReplyTo;
                    }

                    bool isSuccess = false;

                    try
                    {
                        // The same ReplyTo value fills both the reply-to name and the reply-to
                        // address.
                        isSuccess = MailDA.InsIncomingMail(message.MessageID, strFromAddEmail, strFromName, strSubject, strHtmlBody, strHasAttach, dDateReceived, strHasHtmlBody, strToAddress, strToAddress, strUrl, strSiteId, strCompanyId);
                    }
                    catch (Exception exII)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV Failed to InsIncomingMail. Detail:" + exII.Message, exII, DateTime.Now);
                        continue;
                    }

                    // The mailbox item is deleted only after the insert succeeds. A failed insert
                    // leaves the mail in the Inbox to be picked up again on the next run.
                    if (isSuccess == true)
                    {

                        try
                        {
                            // Also log to mailincominghistory
                            MailDA.InsIncomingMailHis(message.MessageID, message.FromEmail, strFromName, strSubject, strHtmlBody, strHasAttach, dDateReceived, strHasHtmlBody, message.ReplyTo, message.ReplyTo, strUrl, strSiteId, strCompanyId);
                        }
                        catch (Exception exIIH)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "WebDAV Failed to InsIncomingMailHis. Detail:" + exIIH.Message, exIIH, DateTime.Now);
                            // If the history insert fails, the mail is left in the Inbox even
                            // though the main insert already succeeded. On the next run the
                            // duplicate check decides what happens to it.
                            continue;
                        }

                        if (attachment.Length != 0)
                        {
                            // Attachments go in a folder named after the highest MailIn id. This
                            // relies on the row just inserted being that highest id, so nothing
                            // else may insert between the two calls.
                            string strMaxId = MailDA.GetMaxMailInId();

                            string path = "";
                            try
                            {
                                // The catch below leaves path as "". Directory.CreateDirectory("")
                                // would then throw ArgumentException, and the mail is skipped
                                // without being deleted.
                                path = strAppRoot + DataCommon.DataFolder + "MailIn\\" + strMaxId;
                            }
                            catch (Exception exEF)
                            {
                                string exMsg = exEF.Message;
                            }

                            if (!Directory.Exists(path))
                            {
                                //Create the full path
                                try
                                {
                                    Directory.CreateDirectory(path);

                                }
                                catch (UnauthorizedAccessException exUA)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentNullException exAxN)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                    continue;
                                }
                                catch (PathTooLongException exPTL)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                    continue;
                                }
                                catch (ArgumentException exAx)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                    continue;
                                }
                                catch (DirectoryNotFoundException exDirNF)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                    continue;
                                }
                                catch (NotSupportedException exNS)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                    continue;
                                }
                                catch (IOException exIO)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, exIO, DateTime.Now);
                                    continue;
                                }
                            }

                            //Save Files to Folder
                            foreach (Independentsoft.Webdav.Exchange.Attachment att in attachment)
                            {
                                string strFileName = att.FileName;

                                if (strFileName == null)
                                {
                                    strFileName = att.Address.Substring(att.Address.LastIndexOf("/") + 1);
                                }
                                strFileName = GetAttachmentFileName(strFileName);

                                //Need remove substring from '@'
                                int nPosAddr = strFileName.IndexOf("@");
                                if (nPosAddr != -1)
                                {
                                    strFileName = strFileName.Substring((0), nPosAddr);
                                }
                                // A name that sanitizing reduced to "" is replaced by the current
                                // tick count.
                                if (strFileName == "")
                                {
                                    Int64 lTick = System.DateTime.Now.Ticks;
                                    strFileName = lTick.ToString();
                                }

                                // One attachment failing to save is logged and does not stop the
                                // others, so the mail is still deleted afterwards.
                                try
                                {
                                    FileStream fs = new FileStream(path + "\\" + strFileName, FileMode.CreateNew);

                                    Stream attstream = r.GetInputStream(att.Address);
                                    byte[] buffer = new byte[2048];
                                    int offset = 0;
                                    while ((offset = attstream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        fs.Write(buffer, 0, offset);
                                    }

                                    fs.Close();
                                    attstream.Close();

                                }
                                catch (UnauthorizedAccessException exUA)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                }
                                catch (ArgumentNullException exAxN)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                }
                                catch (PathTooLongException exPTL)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                }
                                catch (ArgumentException exAx)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                }
                                catch (DirectoryNotFoundException exDirNF)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                }
                                catch (NotSupportedException exNS)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                }
                                catch (IOException exIO)
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, exIO, DateTime.Now);
                                }
                            }

                        }


                        // The message is deleted from the Inbox after it has been stored,
                        // including when single attachments failed.
                        r.Delete(strDelAddress);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Processes every message file in the drop folder through CDO, in the same way as the
        /// WebDAV overload: skip out-of-office replies and duplicates, store the mail and its
        /// attachments, then delete the file.
        /// </summary>
        private bool ReceiveEmail(string strDropFolder, string strSiteId, string strCompanyId)
        {
            CDO.DropDirectory objDropDir = new CDO.DropDirectoryClass();
            CDO.IMessages objMessages;

            objMessages = objDropDir.GetMessages(strDropFolder);

            int nTotalRow = objMessages.Count;
            string strMaxMailInHisId = "";

            // The history id is only read when there is something to process. An empty drop folder
            // returns at once.
            if (nTotalRow > 0)
            {
                strMaxMailInHisId = MailDA.GetMaxMailInHisId();
            }
            else
            {
                return true;
            }


            // Walks from the last message down to the first. Delete(i) is called inside the loop,
            // and counting downward means a removal never shifts the index of a message not yet
            // visited.
            for (int i = nTotalRow; i >= 1; i--)
            {
                CDO.IMessage objMessage;
                objMessage = objMessages[i];

                if (objMessage != null)
                {
                    string strEmailFile = objMessages.FileName[objMessage];

                    if (IsEmailOOF(objMessage.Subject))
                    {
                        try
                        {
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, exDel, DateTime.Now);
                        }
                        continue;
                    }

                    string strHasAttachment = "false";
                    try
                    {
                        if (objMessage.Attachments.Count > 0)
                        {
                            strHasAttachment = "true";
                        }
                    }
                    catch { }



                    string strHasHTMLBody = "false";
                    // HTMLBody is trimmed to decide whether the message has HTML. The plain text
                    // body is used otherwise.
                    if (objMessage.HTMLBody.Trim() != "")
                    {
                        strHasHTMLBody = "true";
                    }

                    DateTime dDateReceived = System.DateTime.Now;
                    try
                    {
                        // The datereceived field is parsed from its string form. On any failure
                        // the current time stays.
                        dDateReceived = System.DateTime.Parse(objMessage.Fields["urn:schemas:httpmail:datereceived"].Value.ToString());
                    }
                    catch { };

                    string strHtmlBody = "";

                    if (objMessage.HTMLBody.Trim() != "")
                    {
                        strHtmlBody = objMessage.HTMLBody;
                    }
                    else
                    {
                        strHtmlBody = objMessage.TextBody;
                    }


                    //Get From Address

                    string strFromAdd = "";
                    try
                    {
                        strFromAdd = objMessage.Fields["urn:schemas:httpmail:from"].Value.ToString().Trim();
                    }
                    catch (Exception exMailFDelErr)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "CDO.ReceiveEmail", "Failed to read urn:schemas:httpmail:from. Detail: " + exMailFDelErr.Message, exMailFDelErr, DateTime.Now);
                        try
                        {
                            // A message whose From field cannot be read is deleted rather than
                            // retried.
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, exDel, DateTime.Now);
                        }
                        continue;
                    }


                    string strFromAddEmail = strFromAdd;
                    try
                    {
                        string NewVal = strFromAdd.Trim();
                        if (NewVal != "")
                        {
                            NewVal = NewVal.Substring(1);
                            int nLast = NewVal.IndexOf("\"");
                            strFromAdd = NewVal.Substring(0, nLast);

                            nLast = NewVal.IndexOf("<");
                            // If there is no '<', IndexOf returns -1 and nLast + 1 is 0, so the
                            // whole remainder minus its last character is taken as the address.
                            if (NewVal.Length > nLast + 1)
                            {
                                NewVal = NewVal.Substring(nLast + 1);
                                strFromAddEmail = NewVal.Substring(0, NewVal.Length - 1);
                            };
                        };

                    }
                    catch { }

                    //Get Reply To Address
                    string strReplyToEmail = strFromAdd;
                    string strReplyTo = strFromAddEmail;
                    try
                    {
                        string strReplyAdd = "";

                        try
                        {
                            strReplyAdd = objMessage.Fields["urn:schemas:mailheader:return-path"].Value.ToString().Trim();
                        }
                        catch (Exception exMailRetPath)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "CDO.ReceiveEmail", "Failed to read urn:schemas:mailheader:return-path. Detail: " + exMailRetPath.Message, DateTime.Now);
                        }

                        //Handle "Display Name <mailbox>"
                        string NewVal = strReplyAdd;
                        if (NewVal != "")
                        {
                            // Applies the same "\"Name\" <mailbox>" parsing to Return-Path. If the
                            // header is missing or has another form, the reply-to values stay the
                            // From name and address set just above.
                            NewVal = NewVal.Substring(1);
                            int nLast = NewVal.IndexOf("\"");
                            strReplyToEmail = NewVal.Substring(0, nLast);

                            nLast = NewVal.IndexOf("<");
                            if (NewVal.Length > nLast + 1)
                            {
                                NewVal = NewVal.Substring(nLast + 1);
                                strReplyTo = NewVal.Substring(0, NewVal.Length - 1);
                            };

                        }
                    }
                    catch
                    {
                    };

                    //Get Email MessageID
                    string strMessageID = "";
                    try
                    {
                        strMessageID = objMessage.Fields["urn:schemas:mailheader:message-id"].Value.ToString();

                    }
                    catch (Exception exMIIDErr)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "CDO.ReceiveEmail", "Failed to read urn:schemas:mailheader:message-id. Detail: " + exMIIDErr.Message, DateTime.Now);
                    }


                    // Here the drop file name takes the place of the server URL in the duplicate
                    // check.
                    if (MailDA.CheckExistMailIn(strMessageID, strEmailFile, dDateReceived, strMaxMailInHisId))
                    {
                        try
                        {
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, exDel, DateTime.Now);
                        }
                        continue;
                    }

                    bool isSuccess = false;

                    try
                    {
                        isSuccess = MailDA.InsIncomingMail(strMessageID, strFromAddEmail, strFromAdd, objMessage.Subject, strHtmlBody, strHasAttachment, dDateReceived, strHasHTMLBody, strReplyToEmail, strReplyTo, strEmailFile, strSiteId, strCompanyId);
                    }
                    catch (Exception exII)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "CDO Failed to InsIncomingMail. Detail:" + exII.Message, exII, DateTime.Now);
                        continue;

                    }

                    if (isSuccess == true)
                    {
                        try
                        {
                            //Also log to mailincominghistory
                            MailDA.InsIncomingMailHis(strMessageID, strFromAddEmail, strFromAdd, objMessage.Subject, strHtmlBody, strHasAttachment, dDateReceived, strHasHTMLBody, strReplyToEmail, strReplyTo, strEmailFile, strSiteId, strCompanyId);
                        }
                        catch (Exception exIIH)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "CDO Failed to InsIncomingMailHis. Detail:" + exIIH.Message, exIIH, DateTime.Now);
                            continue;
                        }

                        //Attachment
                        if (objMessage.Attachments.Count > 0)
                        {
                            string strMaxMailInId = MailDA.GetMaxMailInId();
                            string path = "";
                            try
                            {
                                path = strAppRoot + DataCommon.DataFolder + "MailIn\\" + strMaxMailInId;
                            }
                            catch (Exception exEF)
                            {
                                string exMsg = exEF.Message;
                            }

                            // The folder is created when it is not there yet; the attachments are
                            // saved into it either way.
                            //Create the full path
                            try
                            {
                                if (!Directory.Exists(path))
                                    Directory.CreateDirectory(path);

                                string strUniqueDateTime = "";
                                foreach (CDO.IBodyPart objBodyPart in objMessage.Attachments)
                                {
                                    string strMailFileUnique = GetAttachmentFileName(objBodyPart.FileName);
                                    // An attachment whose name sanitizes to "" is saved under
                                    // the tick count.
                                    if (strMailFileUnique == "")
                                    {
                                        strUniqueDateTime = System.DateTime.Now.Ticks.ToString();
                                        strMailFileUnique = strUniqueDateTime;
                                    }

                                    objBodyPart.SaveToFile(path + "\\" + strMailFileUnique);
                                }
                            }
                            catch (UnauthorizedAccessException exUA)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The caller does not have the required permission. Detail:" + exUA.Message, exUA, DateTime.Now);
                                continue;
                            }
                            catch (ArgumentNullException exAxN)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path is nullNothingnullptra null reference. Detail:" + exAxN.Message, exAxN, DateTime.Now);
                                continue;
                            }
                            catch (PathTooLongException exPTL)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path, file name, or both exceed the system-defined maximum length. Detail:" + exPTL.Message, exPTL, DateTime.Now);
                                continue;
                            }
                            catch (ArgumentException exAx)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ArgumentException. Detail:" + exAx.Message, exAx, DateTime.Now);
                                continue;
                            }
                            catch (DirectoryNotFoundException exDirNF)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The specified path is invalid. Detail:" + exDirNF.Message, exDirNF, DateTime.Now);
                                continue;
                            }
                            catch (NotSupportedException exNS)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "path contains a colon character (:) that is not part of a drive label (\"C:\\\"). Detail:" + exNS.Message, exNS, DateTime.Now);
                                continue;
                            }
                            catch (IOException exIO)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "The directory specified by path is read-only. Detail:" + exIO.Message, exIO, DateTime.Now);
                                continue;
                            }


                        }

                        //Delete from emailserverfolder
                        try
                        {

                            // Deleted only after a successful insert. A failed main insert keeps
                            // the file in the drop folder for the next run.
                            objMessages.Delete(i);
                        }
                        catch (Exception exDel)
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mail '" + strEmailFile + "' via CDO. Detail:" + exDel.Message, DateTime.Now);
                        }


                    }

                }

            }
            return true;


        }

        /// <summary>
        /// Turns an attachment name into a bare file name. Null stays null; a name that ends in a
        /// separator comes back as "".
        /// </summary>
        private static string GetAttachmentFileName(string strName)
        {
            if (strName == null)
            {
                return null;
            }
            // Keeps only the part after the last '/' or '\', so a name carrying a path cannot
            // place the file outside the target folder. Example: "a\b/c.png" gives "c.png".
            int nPos = strName.LastIndexOfAny(new char[] { '/', '\\' });
            if (nPos != -1)
            {
                strName = strName.Substring(nPos + 1);
            }
            // "." and ".." would name the folder itself or its parent, so they become "". Callers
            // treat "" as "make a name from the clock ticks".
            if (strName == "." || strName == "..")
            {
                strName = "";
            }
            return strName;
        }

        /// <summary>
        /// Reads the mail settings and hands them to ExchangeReceiveMails. Returns "SUCCESS", or
        /// "ERROR:" followed by the exception text. Failures are reported through the return value,
        /// not thrown.
        /// </summary>
        private string ReceiveExchangeEmail()
        {
            string strMsg = "";

            string strMailInPath = "";
            string strAccessToken = "", inEmailImapServer = "", inEmailImapPassword = "", inEmailImapMailbox = "";
            string clientId = "", tenantId = "", clientSecret = "", exchangeUserName = "";
            # region Local Variables
            int inEmailImapPort = 143;
            Boolean inEmailImapSsl = false;
            # endregion
            try
            {

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail", DateTime.Now);
                strMailInPath = strAppRoot + DataCommon.DataFolder + "MailIn\\";
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "MailIn Folder Path", strMailInPath, DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail Method: ", DateTime.Now);
                strAccessToken = GetSettingVal("accesstoken");
                inEmailImapServer = GetSettingVal("inemailimapserver");
                // Port and SSL are fixed values here and are not read from the settings.
                inEmailImapPort = 143;
                GetSettingVal("inemailimapusr");
                inEmailImapPassword = GetSettingVal("inemailimappwd"); ;
                inEmailImapSsl = false;
                inEmailImapMailbox = GetSettingVal("inemailimapmailbox");
                clientId = GetSettingVal("clientid");
                tenantId = GetSettingVal("tenantid");
                clientSecret = GetSettingVal("clientsecret");
                exchangeUserName = GetSettingVal("exchangeusername");


                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeUserEmail 23", exchangeUserName, DateTime.Now);

                #region New Exchange Online handling mails

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 24", "Started", DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 24.1", "Starts : " + exchangeUserName, DateTime.Now);

                // exchangeUserName is passed both as the login user and in the last user slot. The
                // two empty strings fill the parameters between them.
                string TotalRows = ExchangeReceiveMails(inEmailImapServer, inEmailImapPort, exchangeUserName, inEmailImapPassword, inEmailImapSsl, inEmailImapMailbox, "", "", exchangeUserName, strAccessToken);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails ", "Ends TotalEmails:" + TotalRows, DateTime.Now);
                strMsg = "SUCCESS";

                #endregion

                strMsg = "SUCCESS";
                return strMsg;

            }
            catch (Exception ex)
            {
                strMsg = "ERROR:" + string.Format("{0}", ex);

            }

            return strMsg;
        }
        /// <summary>
        /// Polls every configured inbound mailbox in a fixed order: the global setting first, then
        /// each site row, then each company row when company level is on. Site runs pass the site
        /// id and leave the company id empty, and company runs do the reverse, so a request is
        /// tagged with only one of them.
        /// </summary>
        private void ReceiveEmail()
        {


            // These locals are shared by all three passes and every row. Each branch resets the
            // port and SSL flag before reading a row, so a value from the previous row never
            // carries over.
            string strDropFolder = "";
            string strWebDAVURL = "";
            string strWebDavUserName = "";
            string strWebDavPassword = "";
            string strWebDavEmail = "";
            string strInEmailMethod = "";

            string strPOPServer = "";
            // Ports fall back to the standard defaults, 110 for POP and 143 for IMAP, unless the
            // setting holds a numeric value.
            int iPOPPort = 110;
            string strPOPUserName = "";
            string strPOPPassword = "";
            bool bPOPSSL = false;

            string strIMAPServer = "";
            int iIMAPPort = 143;
            string strIMAPUserName = "";
            string strIMAPPassword = "";
            bool bIMAPSSL = false;
            string strIMAPMailBox = "";
            string strExchangeToken = "";

            string strMailInFolder = "";
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail", DateTime.Now);

            strMailInFolder = strAppRoot + DataCommon.DataFolder + @"MailIn\";
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "MailIn Folder Path", strMailInFolder, DateTime.Now);

            strInEmailMethod = GetSettingVal("inemailmethod");
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail Method: " + strInEmailMethod, DateTime.Now);

            strExchangeToken = GetSettingVal("accesstoken");
            // The method name is compared exactly and is case sensitive. Any unknown or empty
            // value falls through to POP.
            if (strInEmailMethod == "cdo")
            {
                strDropFolder = GetSettingVal("inemailcdodropfolder");
                if (Directory.Exists(strDropFolder))
                {
                    ReceiveEmail(strDropFolder, "", "");
                }
            }
            else if (strInEmailMethod == "webdav")
            {
                strWebDAVURL = GetSettingVal("inemailwebdavexchangeurl").Trim();
                strWebDavEmail = GetSettingVal("inemailwebdavemail").Trim();
                if (strWebDAVURL != "" && strWebDavEmail != "")
                {
                    ReceiveEmail(strWebDAVURL, GetSettingVal("inemailwebdavusername"), GetSettingVal("inemailwebdavpassword"), strWebDavEmail, "", "");
                }
            }
            else if (strInEmailMethod == "imap")
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 25", "End", DateTime.Now);
                strIMAPServer = GetSettingVal("inemailimapserver");
                iIMAPPort = 143;
                strIMAPUserName = GetSettingVal("inemailimapusr");
                strIMAPPassword = GetSettingVal("inemailimappwd");
                bIMAPSSL = false;
                strIMAPMailBox = GetSettingVal("inemailimapmailbox");
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmail Starts 22", "IMAP", DateTime.Now);
                if (strIMAPServer != "")
                {
                    string strPort = GetSettingVal("inemailimapport");
                    if (LayUtilDA.IsNumeric(strPort)) { iIMAPPort = int.Parse(strPort); }
                    // SSL is enabled only when the setting is exactly "true". "True" or "1" leave
                    // it off.
                    if (GetSettingVal("inemailimapssl") == "true") { bIMAPSSL = true; }
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmail Starts 70", "IMAP", DateTime.Now);
                    ReceiveEmailIMAPold(strIMAPServer, iIMAPPort, strIMAPUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox, "", "");
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmail Ends 70", "IMAP", DateTime.Now);
                }
            }
            else if (strInEmailMethod == "exchange")
            {

                // Without an access token the exchange method does nothing, even if the other
                // exchange settings are filled in.
                if (!string.IsNullOrWhiteSpace(strExchangeToken))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process Exchange 4", "IMAP", DateTime.Now);
                    strIMAPServer = GetSettingVal("inemailimapserver");
                    string strClientId = GetSettingVal("clientid");
                    string tenantid = GetSettingVal("tenantid");
                    string strClientSecret = GetSettingVal("clientsecret");
                    string strUserName = GetSettingVal("exchangeusername");
                    if (strUserName != "")
                    {
                        // Exchange always uses port 993, SSL and the "Inbox" folder. The
                        // configured user name serves both as the login and as the mailbox owner,
                        // and the password is passed empty.
                        ExchangeReceiveMails(strIMAPServer, 993, strUserName, "", true, "Inbox", "", "", strUserName, strExchangeToken);
                    }
                }
            }
            else
            {

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process POP", "POP", DateTime.Now);

                strPOPServer = GetSettingVal("inemailpopserver");
                iPOPPort = 110;
                strPOPUserName = GetSettingVal("inemailpopusr");
                strPOPPassword = GetSettingVal("inemailpoppwd");
                bPOPSSL = false;
                if (strPOPServer != "")
                {
                    string strPort = GetSettingVal("inemailpopport");
                    if (LayUtilDA.IsNumeric(strPort)) { iPOPPort = int.Parse(strPort); }
                    if (GetSettingVal("inemailpopssl") == "true") { bPOPSSL = true; }
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", " RecieveEmail Starts ", DateTime.Now);
                    ReceiveEmail(strPOPServer, iPOPPort
                            , strPOPUserName, strPOPPassword, bPOPSSL, "", "");
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", " RecieveEmail Ends ", DateTime.Now);
                }
            }
            // Every site row is processed, whether or not the global pass above fetched anything.
            DataSet dsTenant = MailDA.GetSiteList();
            if (dsTenant != null && dsTenant.Tables.Count > 0)
            {
                foreach (DataRow dr in dsTenant.Tables[0].Rows)
                {

                    if (dr["inemailmethod"].ToString() == "cdo")
                    {
                        strDropFolder = dr["inemailcdodropfolder"].ToString();
                        if (Directory.Exists(strDropFolder))
                        {
                            ReceiveEmail(strDropFolder, dr["sys_siteid"].ToString(),"");
                        }
                    }
                    else if (dr["inemailmethod"].ToString() == "webdav")
                    {
                        strWebDAVURL = dr["inemailwebdavexchangeurl"].ToString().Trim();
                        strWebDavEmail = dr["inemailwebdavemail"].ToString().Trim();
                        if (strWebDAVURL != "" && strWebDavEmail != "")
                        {
                            ReceiveEmail(strWebDAVURL, dr["inemailwebdavusername"].ToString()
                                , dr["inemailwebdavpassword"].ToString(), strWebDavEmail,
                                dr["sys_siteid"].ToString(), "");
                        }
                    }
                    else if (dr["inemailmethod"].ToString() == "imap")
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process 5", "IMAP Site", DateTime.Now);
                        strIMAPServer = dr["inemailimapserver"].ToString().Trim();
                        // Reset to the defaults for this row before the row's own port and SSL
                        // values are read.
                        iIMAPPort = 143;
                        strIMAPUserName = dr["inemailimapusr"].ToString().Trim();
                        strIMAPPassword = dr["inemailimappwd"].ToString().Trim();
                        bIMAPSSL = false;
                        strIMAPMailBox = dr["inemailimapmailbox"].ToString().Trim();
                        string strUserName = GetSettingVal("exchangeusername");
                        ExchangeReceiveMails(strIMAPServer, iIMAPPort, strUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox,
                            dr["sys_siteid"].ToString(), "", strUserName, strExchangeToken);
                        if (strIMAPServer != "")
                        {
                            string strPort = dr["inemailimapport"].ToString().Trim();
                            if (LayUtilDA.IsNumeric(strPort)) { iIMAPPort = int.Parse(strPort); }
                            if (dr["inemailimapssl"].ToString().Trim() == "true") { bIMAPSSL = true; }

                            ReceiveEmailIMAPold(strIMAPServer, iIMAPPort, strIMAPUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox,
                                dr["sys_siteid"].ToString(), "");

                        }
                    }
                    else if (dr["inemailpopserver"].ToString() != "")
                    {
                        strPOPServer = dr["inemailpopserver"].ToString();
                        iPOPPort = 110;
                        string strPort = dr["inemailpopport"].ToString();
                        if (LayUtilDA.IsNumeric(strPort)) { iPOPPort = int.Parse(strPort); }
                        strPOPUserName = dr["inemailpopusr"].ToString();
                        strPOPPassword = dr["inemailpoppwd"].ToString();
                        bPOPSSL = false;
                        if (dr["inemailpopssl"].ToString() == "true") { bPOPSSL = true; }

                        ReceiveEmail(strPOPServer, iPOPPort, strPOPUserName, strPOPPassword, bPOPSSL,
                            dr["sys_siteid"].ToString(),"");
                    }
                }
            }


            /// if methods setting is company level
            if (GetSettingVal("appcompanylevel") == "true")
            {

                DataSet dsCom = MailDA.GetComList();

                if (dsCom != null && dsCom.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsCom.Tables[0].Rows)
                    {
                        if (dr["inemailmethod"].ToString() == "cdo")
                        {
                            strDropFolder = dr["inemailcdodropfolder"].ToString();
                            if (Directory.Exists(strDropFolder))
                            {
                                ReceiveEmail(strDropFolder, "", dr["sys_company_id"].ToString());
                            }
                        }
                        else if (dr["inemailmethod"].ToString() == "webdav")
                        {
                            strWebDAVURL = dr["inemailwebdavexchangeurl"].ToString().Trim();
                            strWebDavEmail = dr["inemailwebdavemail"].ToString().Trim();
                            if (strWebDAVURL != "" && strWebDavEmail != "")
                            {
                                ReceiveEmail(strWebDAVURL, dr["inemailwebdavusername"].ToString()
                                    , dr["inemailwebdavpassword"].ToString(), strWebDavEmail,
                                   "", dr["sys_company_id"].ToString());
                            }
                        }
                        else if (dr["inemailmethod"].ToString() == "imap")
                        {
                            strIMAPServer = dr["inemailimapserver"].ToString().Trim();
                            iIMAPPort = 143;
                            strIMAPUserName = dr["inemailimapusr"].ToString().Trim();
                            strIMAPPassword = dr["inemailimappwd"].ToString().Trim();
                            bIMAPSSL = false;
                            strIMAPMailBox = dr["inemailimapmailbox"].ToString().Trim();

                            if (strIMAPServer != "")
                            {
                                string strPort = dr["inemailimapport"].ToString().Trim();
                                if (LayUtilDA.IsNumeric(strPort)) { iIMAPPort = int.Parse(strPort); }
                                if (dr["inemailimapssl"].ToString().Trim() == "true") { bIMAPSSL = true; }
                                ReceiveEmailIMAPold(strIMAPServer, iIMAPPort, strIMAPUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox, 
                                    "", dr["sys_company_id"].ToString());
                            }
                        }
                        else if (dr["inemailpopserver"].ToString() != "")
                        {
                            strPOPServer = dr["inemailpopserver"].ToString();
                            iPOPPort = 110;
                            string strPort = dr["inemailpopport"].ToString();
                            if (LayUtilDA.IsNumeric(strPort)) { iPOPPort = int.Parse(strPort); }
                            strPOPUserName = dr["inemailpopusr"].ToString();
                            strPOPPassword = dr["inemailpoppwd"].ToString();
                            bPOPSSL = false;
                            if (dr["inemailpopssl"].ToString() == "true") { bPOPSSL = true; }

                            ReceiveEmail(strPOPServer, iPOPPort, strPOPUserName, strPOPPassword, bPOPSSL,
                                "", dr["sys_company_id"].ToString());
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Inserts one request built from a mail and returns false only if the insert itself fails.
        /// After a successful insert, a failure in attachment copying, notification or auditing
        /// does not change the result. Columns are added only for non-empty arguments, so an empty
        /// string means "leave the database default".
        /// </summary>
        private bool SaveNewReq2DB(string strMailId, string strReqClass, string strEUser
            , string strSiteId, string strReqDate, string strReqType, string strSummary, string strDesc, string strPriority
            , string strAssignedTo, string strAssignedToGrp, string strOwnedBy, string strAssetId, string strAssetLoc
            , string strImpact, string strUrgency, string strItService, string strCreatedBy, string strKeywordStatus)
        {

            SqlCommand cmdTmp = new SqlCommand(); // for parameter use
            cmdTmp.CommandText = "";
            cmdTmp.CommandType = CommandType.Text;
            SqlParameter parm;

            StringBuilder strFields = new StringBuilder();
            StringBuilder strValues = new StringBuilder();
            // The field list and the value list are built side by side. Every append to one needs
            // a matching append to the other in the same position, or the INSERT columns and
            // values fall out of step.
            strFields.Append("INSERT INTO request (sys_requestclass_id, sys_source, sys_requeststatus "); // 'EMail'
            // The request class and status parameters are always added below, so these two
            // placeholders always have values.
            strValues.Append(" VALUES(@strReqClass,'EMail',@strReqStatus");
            if (strReqClass != "")
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqClass";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strReqClass;
                cmdTmp.Parameters.Add(parm);
            }
            else
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqClass";
                parm.Direction = ParameterDirection.Input;
                // An empty request class falls back to the application default class.
                parm.Value = GetSettingVal("appdefaultreqclass");
                cmdTmp.Parameters.Add(parm);
            }
            // Both an empty value and "-1" mean that no keyword override applies, and the default
            // status is used.
            if (strKeywordStatus != "" && strKeywordStatus != "-1") // From Keyword override setting in setting_keyword
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqStatus";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strKeywordStatus;
                cmdTmp.Parameters.Add(parm);
            }
            else
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqStatus";
                parm.Direction = ParameterDirection.Input;
                parm.Value = GetSettingVal("appdefaultstatus");
                cmdTmp.Parameters.Add(parm);
            }
            if (strSiteId != "")
            {
                strFields.Append(", sys_siteid");
                strValues.Append(",@sys_siteid");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_siteid";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strSiteId;
                cmdTmp.Parameters.Add(parm);
            }
            if (strReqDate != "")
            {
                strFields.Append(", sys_requestdate");
                strValues.Append(",@sys_requestdate");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_requestdate";
                parm.Direction = ParameterDirection.Input;
                // The request date is parsed with the current culture. A string that does not
                // parse throws here, before anything is written.
                parm.Value = DateTime.Parse(strReqDate);
                cmdTmp.Parameters.Add(parm);
            }
            if (strEUser != "")
            {
                strFields.Append(", sys_eusername");
                strValues.Append(",@sys_eusername");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_eusername";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strEUser;
                cmdTmp.Parameters.Add(parm);
            }
            if (strSummary != "")
            {
                strFields.Append(", sys_problemsummary");
                strValues.Append(",@sys_problemsummary");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_problemsummary";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strSummary;
                cmdTmp.Parameters.Add(parm);
            }
            if (strDesc != "")
            {
                strFields.Append(", sys_problemdesc");
                strValues.Append(",@sys_problemdesc");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_problemdesc";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strDesc;
                cmdTmp.Parameters.Add(parm);
            }
            if (strReqType != "")
            {
                strFields.Append(", sys_requesttype_id");
                strValues.Append(",@sys_requesttype_id");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_requesttype_id";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strReqType;
                cmdTmp.Parameters.Add(parm);
            }
            if (strPriority != "")
            {
                strFields.Append(", sys_requestpriority");
                strValues.Append(",@sys_requestpriority");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_requestpriority";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strPriority;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssignedTo != "")
            {
                strFields.Append(", sys_assignedto");
                strValues.Append(",@sys_assignedto");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_assignedto";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssignedTo;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssignedToGrp != "")
            {
                strFields.Append(", sys_assignedtoanalgroup");
                strValues.Append(",@sys_assignedtoanalgroup");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_assignedtoanalgroup";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssignedToGrp;
                cmdTmp.Parameters.Add(parm);
            }
            if (strOwnedBy != "")
            {
                strFields.Append(", sys_ownedby");
                strValues.Append(",@sys_ownedby");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_ownedby";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strOwnedBy;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssetId != "")
            {
                strFields.Append(", sys_asset_id");
                strValues.Append(",@sys_asset_id");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_asset_id";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssetId;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssetLoc != "")
            {
                strFields.Append(", sys_asset_location");
                strValues.Append(",@sys_asset_location");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_asset_location";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssetLoc;
                cmdTmp.Parameters.Add(parm);
            }
            if (strImpact != "")
            {
                strFields.Append(", sys_impact");
                strValues.Append(",@sys_impact");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_impact";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strImpact;
                cmdTmp.Parameters.Add(parm);
            }
            if (strUrgency != "")
            {
                strFields.Append(", sys_urgency");
                strValues.Append(",@sys_urgency");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_urgency";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strUrgency;
                cmdTmp.Parameters.Add(parm);
            }
            if (strItService != "")
            {
                strFields.Append(", sys_itservice");
                strValues.Append(",@sys_itservice");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_itservice";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strItService;
                cmdTmp.Parameters.Add(parm);
            }
            if (strCreatedBy != "")
            {
                strFields.Append(", sys_createdby");
                strValues.Append(",@sys_createdby");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_createdby";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strCreatedBy;
                cmdTmp.Parameters.Add(parm);
            }
            // Only business-rule values whose key contains "usr_" become columns, and the key is
            // used as the column name. Null entries are skipped entirely. An empty string is
            // stored as NULL rather than as an empty text.
            foreach (string key in htBRVal.Keys)
            {
                if (htBRVal[key] != null && key.Contains("usr_"))
                {
                    strFields.Append(", " + key);
                    strValues.Append(", @" + key);
                    string strVal = htBRVal[key].ToString();
                    if (strVal == "")
                    {
                        cmdTmp.Parameters.AddWithValue("@" + key, DBNull.Value);
                    }
                    else
                    {
                        cmdTmp.Parameters.AddWithValue("@" + key, strVal);
                    }
                }
            }

            // Deadlines are looked up only when a priority is given. With no priority, or no
            // matching row, all hour values stay 0 and no deadline columns are written.
            DataSet dsPriority = null;
            if (strPriority != "")
            {
                dsPriority = ReqDA.GetPriorityInfo(strPriority);
            }
            double dblResHour = 0;
            double dblEscalate1Hours = 0;
            double dblEscalate2Hours = 0;
            double dblEscalate3Hours = 0;
            double dblRespHours = 0;
            if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsPriority.Tables[0].Rows[0];
                // A non-numeric or empty hour value counts as 0, which means "no deadline" for
                // that column.
                if (LayUtilDA.IsNumeric(dr["sys_resolvehours"].ToString())) { dblResHour = double.Parse(dr["sys_resolvehours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_escalate1hours"].ToString())) { dblEscalate1Hours = double.Parse(dr["sys_escalate1hours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_escalate2hours"].ToString())) { dblEscalate2Hours = double.Parse(dr["sys_escalate2hours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_escalate3hours"].ToString())) { dblEscalate3Hours = double.Parse(dr["sys_escalate3hours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_respondhours"].ToString())) { dblRespHours = double.Parse(dr["sys_respondhours"].ToString()); }
            }

            string strReqDate2 = strReqDate;
            // Deadlines are computed only when at least one hour value is non-zero and a request
            // date is available.
            if (dblResHour != 0 || dblEscalate1Hours != 0 || dblEscalate2Hours != 0 || dblEscalate3Hours != 0 || dblRespHours != 0)
            {
                if (strReqDate2 != "")
                {
                    DateTime reqDate = DateTime.Parse(strReqDate2);
                    // LoadSus fills listSus for this site and date. It must run before the
                    // GetDurationTime calls, which skip those suspension periods when adding
                    // hours.
                    LoadSus("", "", strSiteId, strReqDate2);

                    if (dblResHour != 0)
                    {
                        // Hours are turned into whole minutes, and any fraction of a minute is
                        // dropped. For example, 1.5 h gives 90 minutes, while 0.01 h gives 0.6,
                        // which truncates to 0 minutes.
                        TimeSpan tsResTime = new TimeSpan(0, (int)(dblResHour * 60), 0);
                        string strResolveTime = ReqDA.GetDurationTime(strReqDate2, tsResTime, listSus);
                        // An empty result from GetDurationTime means no date could be worked out,
                        // so the column is left out.
                        if (strResolveTime != "")
                        {
                            strFields.Append(", [sys_resolve]");
                            strValues.Append(",@sys_resolve");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_resolve";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strResolveTime);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                    if (dblEscalate1Hours != 0)
                    {
                        TimeSpan tsEscalate1Time = new TimeSpan(0, (int)(dblEscalate1Hours * 60), 0);
                        string strEscalate1Time = ReqDA.GetDurationTime(strReqDate2, tsEscalate1Time, listSus);
                        if (strEscalate1Time != "")
                        {
                            strFields.Append(", [sys_escalate1]");
                            strValues.Append(", @sys_escalate1");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_escalate1";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strEscalate1Time);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                    if (dblEscalate2Hours != 0)
                    {
                        TimeSpan tsEscalate2Time = new TimeSpan(0, (int)(dblEscalate2Hours * 60), 0);
                        string strEscalate2Time = ReqDA.GetDurationTime(strReqDate2, tsEscalate2Time, listSus);
                        if (strEscalate2Time != "")
                        {
                            strFields.Append(", [sys_escalate2]");
                            strValues.Append(", @sys_escalate2");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_escalate2";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strEscalate2Time);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                    if (dblEscalate3Hours != 0)
                    {
                        TimeSpan tsEscalate3Time = new TimeSpan(0, (int)(dblEscalate3Hours * 60), 0);
                        string strEscalate3Time = ReqDA.GetDurationTime(strReqDate2, tsEscalate3Time, listSus);
                        if (strEscalate3Time != "")
                        {
                            strFields.Append(", [sys_escalate3]");
                            strValues.Append(", @sys_escalate3");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_escalate3";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strEscalate3Time);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                }
            }


            // This closes the column list, appends the VALUES part and closes it, giving INSERT
            // INTO request (...) VALUES(...).
            strFields.Append(")" + strValues.ToString() + ")");
            cmdTmp.CommandText = strFields.ToString() + "; SET @sys_new_request_id = SCOPE_IDENTITY()";
            cmdTmp.Parameters.Add("@sys_new_request_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;

            // Start Create Request
            if (!LayUtilDA.RunSqlCmd(cmdTmp)) { return false; }

            // The new request id is the one its own insert returned.
            String strReqId = Convert.ToString(cmdTmp.Parameters["@sys_new_request_id"].Value);
            // Attachment copy failure is only logged. The request stays created and the method
            // still returns true.
            if (!MailDA.CopyAttachFrmMail(strMailId, strReqId, ""))
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to copy attachments from Mail '" + strMailId + "' to request '" + strReqId + "'", DateTime.Now);
            }
            // If the new request falls in a suspension period, the suspension is recorded and the
            // escalation times are recalculated after the insert.
            if (ReqDA.ReqInSus(strReqId))
            {
                ReqDA.ReqInsertSus(strReqId, strReqDate);
                ReqDA.UpdReqEsc(strReqId);
            }

            // When the response is marked on creation (setting "0") and a user is assigned, the
            // request is marked responded now by that user.
            if (SysDA.GetSettingValue("responsemarkwhen") == "0" && strReqId != "" && strAssignedTo != "")
            {
                ReqDA.UpdReqRespond(strReqId, DateTime.Now, strAssignedTo);
            }


            // The requester's address is looked up once and reused by both end-user mails below.
            if (GetSettingVal("inemailnewreqacknowledge") == "true" || GetSettingVal("appemailassignenduserflag") == "true")
            {
                // Send email to EndUser
                string strEmail = "";
                if (strEUser != "")
                {
                    DataSet dsTmp = ReqDA.GetEUserInfo(strEUser);
                    if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                    {
                        strEmail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                    }
                }
                // An acknowledgement needs the setting, a requester and a stored address. Without
                // an address no mail is sent and nothing is logged.
                if (GetSettingVal("inemailnewreqacknowledge") == "true" && strEUser != "" && strEmail != "")
                {
                    LayUtilDA.SendOutEmail(htSetting, "requestacknow", strEmail, "", strEUser
                        , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                }
                // The auto-assign notice to the requester is sent only if the request was assigned
                // to a user or a group.
                if (GetSettingVal("appemailautoassignenduserflag") == "true" &&
                    (strAssignedTo != "" || strAssignedToGrp != ""))
                {
                    if (strEUser != "" && strEmail != "")
                    {
                        LayUtilDA.SendOutEmail(htSetting, "req_autoassign_enduser", strEmail, "", strEUser
                            , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                    }
                }

            }

            string strNewReqUserGrp = SysDA.GetSettingValue("appemailnewrequsergroup");
            // Staff in the new-request group are told only when the request has neither a user nor
            // a group assigned.
            if (strNewReqUserGrp != "" && strAssignedTo == "" && strAssignedToGrp == "")
            {
                string strEmail = "";
                DataSet dsGrp = ReqDA.GetReqGrpEMail(strNewReqUserGrp);
                if (dsGrp != null && dsGrp.Tables.Count > 0 && dsGrp.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsGrp.Tables[0].Rows)
                    {
                        strEmail = dr["sys_email"].ToString();
                        // Only members with an address and an Absence value of exactly "0" are
                        // mailed.
                        if (strEmail != "" && dr["Absence"].ToString() == "0")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_newunassigned_usergroup", strEmail, dr["sys_username"].ToString(), ""
, "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                        }
                    }
                }
            }

            if (GetSettingVal("appemailautoassignuserflag") == "true" && strAssignedTo != "")
            {
                DataSet dsTmp = ReqDA.GetUserInfo(strAssignedTo);
                if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                {
                    string strEmail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                    if (strEmail != "")
                    {
                        LayUtilDA.SendOutEmail(htSetting, "req_autoassign_user", strEmail, strAssignedTo, ""
                           , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                    }
                }
            }

            if (GetSettingVal("appemailautoassignusergroupflag") == "true" && strAssignedToGrp != "")
            {
                string strEmail = "";
                DataSet dsGrp;
                // When a user is also assigned, the group lookup is called with an empty group
                // instead of the assigned group.
                if (GetSettingVal("appemailautoassignusergroupflag") == "true" && strAssignedTo == "")
                {
                    dsGrp = ReqDA.GetReqGrpEMail(strAssignedToGrp);
                }
                else
                {
                    dsGrp = ReqDA.GetReqGrpEMail("");
                }
                if (dsGrp != null && dsGrp.Tables.Count > 0 && dsGrp.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsGrp.Tables[0].Rows)
                    {
                        strEmail = dr["sys_email"].ToString();
                        if (strEmail != "" && dr["Absence"].ToString() == "0")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoassign_usergroup", strEmail
                                , dr["sys_username"].ToString(), ""
                                        , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                        }
                    }
                }

            }

            // All audit rows share one timestamp, so they record a single creation event.
            DateTime datTmp = System.DateTime.Now;

            // Save Audit
            if (strReqClass != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_requestclass_id", "", strReqClass);
            }
            if (strEUser != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_eusername", "", strEUser);
            }
            if (strAssetId != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_asset_id", "", strAssetId);
            }
            if (strAssetLoc != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                            , "sys_asset_location", "", strAssetLoc);
            }
            if (strSiteId != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                            , "sys_siteid", "", strSiteId);
            }
            if (strSummary != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_problemsummary", "", strSummary);
            }
            if (strDesc != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_problemdesc", "", strDesc);
            }
            if (strAssignedTo != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_assignedto", "", strAssignedTo);
            }
            if (strAssignedToGrp != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_assignedtoanalgroup", "", strAssignedToGrp);
            }
            return true;
        }


        /// <summary>
        /// Checks one routing-rule condition row against the current mail. Both sides are
        /// lower-cased first, so every operator compares without regard to case. An unknown
        /// operator never matches.
        /// </summary>
        private bool MatchSel(DataRow dr)
        {
            string strBRSel_Field = dr["sys_brsel_field"].ToString();
            string strBRSel_Op = dr["sys_brsel_op"].ToString();
            string strBRSel_Val = dr["sys_brsel_value"].ToString().ToLower();
            // "sys_eclientid" is accepted as another name for "sys_eclient_id".
            if (strBRSel_Field == "sys_eclientid")
            {
                strBRSel_Field = "sys_eclient_id";
            }
            string strBRInVal = "";
            if (strBRSel_Field == "sys_company_id" || strBRSel_Field == "sys_eclient_id")
            {
                if (strBRSel_Field == "sys_eclient_id")
                {
                    // When there is no end-user row to read, the condition fails instead of
                    // throwing.
                    try
                    {
                        strBRInVal = dsMailEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else if (strBRSel_Field == "sys_company_id")
                {
                    string strClientId = "";
                    try
                    {
                        strClientId = dsMailEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    // For a company condition, the rule value is compared with the company name
                    // found from the end user's client id, not with the id itself.
                    strBRInVal = ReqDA.GetComNameFrmDeptId(strClientId);
                }
            }
            else if (strBRSel_Field == "sys_requestclass_id")
            {
                strBRInVal = htMailVal["sys_requestclass_id"].ToString();
            }
            else if (strBRSel_Field == "sys_createdby")
            {
                // For created-by, the compared value is a placeholder token: "{{enduser}}" when
                // the sender is a known end user, otherwise "{{user}}".
                if (bEUserEmail)
                {
                    strBRInVal = "{{enduser}}";
                }
                else
                {
                    strBRInVal = "{{user}}";
                }
            }
            else if (strBRSel_Field == "euser_sys_ouname")
            {
                try
                {
                    strBRInVal = Convert.ToString(dsMailEUser.Tables[0].Rows[0]["sys_ouname"]);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else if (htMailVal[strBRSel_Field] != null)
            {
                strBRInVal = htMailVal[strBRSel_Field].ToString();
            }

            strBRInVal = strBRInVal.ToLower();

            bool bMatch = false;
            switch (strBRSel_Op)
            {
                case IS:
                    {
                        if (strBRInVal == strBRSel_Val)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case IS_NOT:
                    {
                        if (strBRInVal != strBRSel_Val)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case CONTAINS:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) != -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                // "exact" needs the rule value to appear somewhere first. If the input has spaces
                // and the rule value does not, a whole word must equal it. For example, "printer
                // down" matches "down" but not "dow". Otherwise the whole input must equal the
                // rule value.
                case "exact":
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) != -1)
                        {
                            String oneWord = strBRInVal;
                            if (oneWord.Contains(' ') && !strBRSel_Val.Contains(' '))
                            {
                                //for seatch one word
                                string[] array = oneWord.Split(new char[] { ' ', '\t' });
                                for (int j = 0; j < array.Length; j++)
                                {
                                    if (array[j] == strBRSel_Val)
                                    {
                                        bMatch = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                bMatch = strBRInVal.Equals(strBRSel_Val, StringComparison.Ordinal);
                            }
                        }
                    }
                    break;
                case DOES_NOT_CONTAIN:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) == -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case "begins with":
                    {
                        bMatch = strBRInVal.StartsWith(strBRSel_Val);
                    }
                    break;
                case ENDS_WITH:
                    {
                        bMatch = strBRInVal.EndsWith(strBRSel_Val);
                    }
                    break;
                case AFTER:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) == -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case BETWEEN:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) == -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
            }
            return bMatch;
        }




        #region Current CheckBusinessRule Working

        public void CheckBusinessRule()
        {

            // htBRVal is rebuilt on each call, so values from an earlier run never carry over.
            htBRVal = new Hashtable();

            //Get all enable request BR data.

            DataSet ds = BusinessRuleDA.GetEnableReqBRList();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr1 in ds.Tables[0].Rows)
                {
                    string reqBRId = dr1["sys_businessrule_id"].ToString();

                    string reqLogic = dr1["sys_businessrule_logic"].ToString();

                    // Any logic value other than exactly "AND", including empty or lowercase
                    // "and", is treated as OR.
                    Boolean blnCondition = false;
                    if (reqLogic == "AND")
                    {
                        blnCondition = true;
                    }

                    DataSet dsBRSel = BusinessRuleDA.GetBRSelList(reqBRId);

                    DataSet dsBRAct;

                    if (dsBRSel != null && dsBRSel.Tables.Count > 0 && dsBRSel.Tables[0].Rows.Count > 0)
                    {
                        // AND starts from true and OR starts from false, so each condition can
                        // only narrow or widen the result. A rule with no condition rows is
                        // skipped entirely.
                        Boolean blnMatchSel = false;
                        if (blnCondition)
                        {
                            blnMatchSel = true;
                        }
                        foreach (DataRow dr in dsBRSel.Tables[0].Rows)
                        {
                            if (blnCondition)
                            {
                                // In AND mode the first failing condition ends the loop. In OR
                                // mode the first passing one ends it, so later conditions are not
                                // evaluated.
                                blnMatchSel = blnMatchSel && MatchSel(dr);
                                if (blnMatchSel)
                                {
                                    continue;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                blnMatchSel = blnMatchSel || MatchSel(dr);
                                if (blnMatchSel)
                                {
                                    break;
                                }
                            }
                        }

                        if (blnMatchSel)
                        {
                            dsBRAct = BusinessRuleDA.GetBRActionList(reqBRId);
                            if (dsBRAct != null && dsBRAct.Tables.Count > 0 && dsBRAct.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsBRAct.Tables[0].Rows)
                                {
                                    string fieldname = dr["sys_braction_field"].ToString();
                                    string val = dr["sys_braction_value"].ToString();

                                    // The first rule to set a field wins. Later enabled rules that
                                    // target the same field are ignored in this pass, because
                                    // htBRVal is keyed by field name.
                                    if (htBRVal[fieldname] == null)
                                    {
                                        if (fieldname == "sys_assignedto")
                                        {
                                            if (!ReqDA.CheckExistUser(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_assignedtoanalgroup")
                                        {
                                            if (!ReqDA.CheckExistAnaGrp(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requestclass_id")
                                        {
                                            if (!ReqDA.CheckExistReqClassId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requesttype_id")
                                        {
                                            if (!ReqDA.CheckReqTypeExist(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requeststatus")
                                        {
                                            if (!ReqDA.CheckExistReqStatusId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_requestpriority")
                                        {
                                            if (!ReqDA.CheckExistPri(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_urgency")
                                        {
                                            if (!ReqDA.CheckExistUrgencyId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_itservice")
                                        {
                                            if (!ReqDA.CheckExistItServiceId(val))
                                                continue;
                                        }
                                        else if (fieldname == "sys_impact")
                                        {
                                            if (!ReqDA.CheckExistImpactId(val))
                                                continue;
                                        }
                                        else if (fieldname.Length >= 4)
                                        {
                                            if (fieldname.Substring(0, 4) != "sys_")
                                            {
                                                string fieldtype = LayUtilDA.GetFieldType("request", fieldname);
                                                if ((fieldtype == "Integer" || fieldtype == "Decimal") && !LayUtilDA.IsNumeric(val))
                                                    continue;
                                            }
                                        }
                                        // This is reached only when the value passed the check for
                                        // its field. Values that fail a check leave the field open
                                        // for a later rule to fill.
                                        htBRVal[fieldname] = val;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Old working method
        private bool MatchSel1(DataRow dr, DataRow drRequest)
        {
            string strBRSel_Field = dr["sys_brsel_field"].ToString();
            string strBRSel_Op = dr["sys_brsel_op"].ToString();
            // The rule value is lowercased once here to match the lowercased request value.
            string strBRSel_Val = dr["sys_brsel_value"].ToString().ToLower();

            string fval = "";
            // The sys_eclient_id field is compared by its raw value. The sys_company_id field is
            // resolved to a company name first, so rule values for it must hold names, not ids. A
            // missing column in either case makes the condition false instead of throwing.
            if (strBRSel_Field == "sys_company_id" || strBRSel_Field == "sys_eclient_id") // client can be parent or child company
            {
                if (strBRSel_Field == "sys_eclient_id")
                {
                    try
                    {
                        fval = drRequest[strBRSel_Field].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else if (strBRSel_Field == "sys_company_id") // can be parent or child company
                {
                    string deptId = "";
                    try
                    {
                        deptId = drRequest[strBRSel_Field].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    fval = ReqDA.GetComNameFrmDeptId(deptId); // retriving company name
                }
            }
            else if (strBRSel_Field == "sys_requestclass_id")
            {
                fval = drRequest[strBRSel_Field].ToString();
            }
            else if (strBRSel_Field == "sys_createdby")
            {
                fval = drRequest[strBRSel_Field].ToString();
            }
            else if (strBRSel_Field == "sys_changestatus_date")
            {
                fval = drRequest[strBRSel_Field].ToString();
            }
            else if (strBRSel_Field == "sys_requeststatus")
            {
                // Status, urgency and impact are compared by display name, not by id. All
                // comparisons are case-insensitive, because both sides are lowercased.
                fval = ReqDA.GetRequestStatusNameById(drRequest[strBRSel_Field].ToString());
            }
            else if (strBRSel_Field == "sys_urgency")
            {
                fval = ReqDA.GetRequestUrgencyNameById(drRequest[strBRSel_Field].ToString());
            }
            else if (strBRSel_Field == "sys_impact")
            {
                fval = ReqDA.GetRequestImpactNameById(drRequest[strBRSel_Field].ToString());
            }
            else if (drRequest[strBRSel_Field] != null)
            {
                fval = drRequest[strBRSel_Field].ToString();
            }

            fval = fval.ToLower();

            // Matching for value and operator
            bool blnMatch = false;

            switch (strBRSel_Op)
            {
                case IS:
                    if (fval == strBRSel_Val)
                        blnMatch = true;
                    break;

                case IS_NOT:
                    if (fval != strBRSel_Val)
                        blnMatch = true;
                    break;

                case CONTAINS:
                    if (fval.IndexOf(strBRSel_Val) != -1)
                        blnMatch = true;
                    break;
                case "exact":
                    if (fval.IndexOf(strBRSel_Val) != -1)
                    {
                        string inputString = fval;

                        // A single-word pattern tested against multi-word text must equal one
                        // whole word split on spaces or tabs. For example, "net" is found inside
                        // "dot network" but matches no word there, so the result stays false.
                        if (inputString.Contains(' ') && !strBRSel_Val.Contains(' '))
                        {
                            // Break down by spaces if present
                            string[] words = inputString.Split(new char[] { ' ', '\t' });

                            for (int j = 0; j < words.Length; j++)
                            {
                                if (words[j] == strBRSel_Val)
                                {
                                    blnMatch = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // When the text has no space, or the pattern itself has a space, only
                            // an ordinal equality of the whole lowercased value counts. An IndexOf
                            // hit alone is not enough.
                            blnMatch = fval.Equals(strBRSel_Val, StringComparison.Ordinal);
                        }
                    }
                    break;

                case DOES_NOT_CONTAIN:
                    if (fval.IndexOf(strBRSel_Val) == -1)
                        blnMatch = true;
                    break;

                case "begins with":
                    blnMatch = fval.StartsWith(strBRSel_Val) ? true : false;
                    break;

                case ENDS_WITH:
                    blnMatch = fval.EndsWith(strBRSel_Val) ? true : false;
                    break;

                case AFTER:
                    DateTime dtLastcommment = DateTime.MinValue;
                    DateTime dtSysChgStatus = DateTime.MinValue;
                    double longTimeElapsed = 0;
                    //Update Variable for Request Suspend
                    listSus = null;
                    htOpenHr = null;
                    htCloseHr = null;

                    string requestId = Convert.ToString(drRequest["sys_request_id"]);
                    string siteId = Convert.ToString(drRequest["sys_siteid"]);

                    if (!string.IsNullOrEmpty(Convert.ToString(drRequest["sys_lastcommentdate"])))
                    {
                        dtLastcommment = Convert.ToDateTime(drRequest["sys_lastcommentdate"].ToString());
                    }

                    if (!string.IsNullOrEmpty(Convert.ToString(drRequest["sys_changestatus_date"])))
                    {
                        dtSysChgStatus = Convert.ToDateTime(drRequest["sys_changestatus_date"].ToString());
                    }

                    // Elapsed time counts from the later of the last comment and the last status
                    // change. When both are unset, or both are equal, elapsed stays 0, so "after"
                    // cannot match.
                    if (dtLastcommment > DateTime.MinValue && dtLastcommment > dtSysChgStatus)
                    {
                        LoadSus(requestId, "", siteId, dtLastcommment.ToString());
                        longTimeElapsed = ReqDA.GetReqDuration(dtLastcommment.ToString(), DateTime.Now, listSus);
                    }
                    else if (dtSysChgStatus > DateTime.MinValue && dtSysChgStatus > dtLastcommment)
                    {
                        LoadSus(requestId, "", siteId, dtSysChgStatus.ToString());
                        longTimeElapsed = ReqDA.GetReqDuration(dtSysChgStatus.ToString(), DateTime.Now, listSus);
                    }
                    // The rule value must parse as an Int32, or Convert throws. The threshold is
                    // the value times 60, so a value of 3 gives 180, in the units GetReqDuration
                    // returns.
                    double hourValue = Convert.ToInt32(strBRSel_Val) * 60;
                    if (longTimeElapsed > hourValue)
                        blnMatch = true;
                    break;
                case "within":
                    DateTime dtLastCmt = DateTime.MinValue;
                    //Update Variable for Request Suspend
                    if (!string.IsNullOrEmpty(Convert.ToString(drRequest["sys_lastcommentdate"])))
                    {
                        dtLastCmt = Convert.ToDateTime(drRequest["sys_lastcommentdate"].ToString());
                    }
                    double longTimeAgo = 0;
                    listSus = null;
                    htOpenHr = null;
                    htCloseHr = null;

                    string requestIds = Convert.ToString(drRequest["sys_request_id"]);
                    string siteIds = Convert.ToString(drRequest["sys_siteid"]);

                    if (dtLastCmt > DateTime.MinValue)
                    {
                        LoadSus(requestIds, "", siteIds, dtLastCmt.ToString());
                        longTimeAgo = ReqDA.GetReqDuration(dtLastCmt.ToString(), DateTime.Now, listSus);
                    }

                    // Same scaling as "after": the value times 60. With no last comment date,
                    // elapsed stays 0, so "within" matches for any non-negative value.
                    double hourValuee = Convert.ToInt32(strBRSel_Val) * 60;
                    if (longTimeAgo <= hourValuee)
                        blnMatch = true;
                    break;
                // An unknown operator never matches, so under AND it makes the whole rule fail.
                default:
                    break;
            }

            return blnMatch;
        }

        /// <summary>
        /// Requests are loaded only when the first condition's field is sys_changestatus_date or
        /// sys_lastcommentdate. Rules whose first condition is any other field never run here.
        /// </summary>
        public void CheckBusinessRule1()
        {

            DataSet ds = BusinessRuleDA.GetEnableReqBRList();

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow drBR in ds.Tables[0].Rows)
                {
                    string requestBRId = drBR["sys_businessrule_id"].ToString();

                    string reqLogic = drBR["sys_businessrule_logic"].ToString();

                    Boolean blnCondition = false;
                    if (reqLogic == "AND")
                    {
                        blnCondition = true;
                    }

                    DataSet dsBRSel = BusinessRuleDA.GetBRSelList(requestBRId);

                    if (dsBRSel != null && dsBRSel.Tables.Count > 0 && dsBRSel.Tables[0].Rows.Count > 0)
                    {

                        DataSet dsRequests;

                        // The request set depends only on the first condition row, while the
                        // matching below still uses every row.
                        if (dsBRSel.Tables[0].Rows[0]["sys_brsel_field"].ToString() == "sys_changestatus_date")
                        {
                            dsRequests = ReqDA.GetAllRequestWithUpdatedStatus();
                            if (dsRequests != null && dsRequests.Tables.Count > 0 && dsRequests.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drRequest in dsRequests.Tables[0].Rows)
                                {
                                    CheckBusinessRuleforRequest(drRequest, dsBRSel, blnCondition, requestBRId);
                                }

                            }
                        }
                        else if (dsBRSel.Tables[0].Rows[0]["sys_brsel_field"].ToString() == "sys_lastcommentdate")
                        {
                            dsRequests = ReqDA.GetAllRequestWithlastCommentDate();
                            if (dsRequests != null && dsRequests.Tables.Count > 0 && dsRequests.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drRequest in dsRequests.Tables[0].Rows)
                                {
                                    CheckBusinessRuleforRequest(drRequest, dsBRSel, blnCondition, requestBRId);
                                }
                            }
                        }

                    }
                }
            }
        }


        /// <summary>
        /// This applies one rule to one request. Each action that passes its check is written to
        /// the database straight away, and actions are processed in row order.
        /// </summary>
        private void CheckBusinessRuleforRequest(DataRow drRequest, DataSet dsBRSel, Boolean blnCondition, string strBRId)
        {
            Boolean blnMatchSel = false;

            if (blnCondition)
            {
                blnMatchSel = true;
            }
            foreach (DataRow dr in dsBRSel.Tables[0].Rows)
            {
                if (blnCondition)
                {
                    blnMatchSel = blnMatchSel && MatchSel1(dr, drRequest);
                    if (blnMatchSel)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    blnMatchSel = blnMatchSel || MatchSel1(dr, drRequest);
                    if (blnMatchSel)
                    {
                        break;
                    }
                }
            }
            if (blnMatchSel)
            {
                DataSet dsBRAct = BusinessRuleDA.GetBRActionList(strBRId);
                if (dsBRAct != null && dsBRAct.Tables.Count > 0 && dsBRAct.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsBRAct.Tables[0].Rows)
                    {
                        string fieldname = dr["sys_braction_field"].ToString();
                        string val = dr["sys_braction_value"].ToString();


                        // Each action is written only if its value passes the same existence and
                        // numeric checks used in CheckBusinessRule. A value that fails is skipped
                        // without stopping the other actions.
                        if (fieldname == "sys_assignedto")
                        {
                            if (!ReqDA.CheckExistUser(val))
                                continue;
                        }
                        else if (fieldname == "sys_assignedtoanalgroup")
                        {
                            if (!ReqDA.CheckExistAnaGrp(val))
                                continue;
                        }
                        else if (fieldname == "sys_requestclass_id")
                        {
                            if (!ReqDA.CheckExistReqClassId(val))
                                continue;
                        }
                        else if (fieldname == "sys_requesttype_id")
                        {
                            if (!ReqDA.CheckReqTypeExist(val))
                                continue;
                        }
                        else if (fieldname == "sys_requeststatus")
                        {
                            if (!ReqDA.CheckExistReqStatusId(val))
                                continue;
                        }
                        else if (fieldname == "sys_requestpriority")
                        {
                            if (!ReqDA.CheckExistPri(val))
                                continue;
                        }
                        else if (fieldname == "sys_urgency")
                        {
                            if (!ReqDA.CheckExistUrgencyId(val))
                                continue;
                        }
                        else if (fieldname == "sys_itservice")
                        {
                            if (!ReqDA.CheckExistItServiceId(val))
                                continue;
                        }
                        else if (fieldname == "sys_impact")
                        {
                            if (!ReqDA.CheckExistImpactId(val))
                                continue;
                        }
                        else if (fieldname.Length >= 4)
                        {
                            if (fieldname.Substring(0, 4) != "sys_")
                            {
                                string fieldtype = LayUtilDA.GetFieldType("request", fieldname);
                                if ((fieldtype == "Integer" || fieldtype == "Decimal") && !LayUtilDA.IsNumeric(val))
                                    continue;
                            }
                        }

                        // A status email is sent only when the update reports success. drRequest
                        // still holds the values read before the update, and the notification
                        // relies on that.
                        if (ReqDA.UpdateRequest(drRequest["sys_request_id"].ToString(), fieldname, val))
                        {
                            if (fieldname.Equals("sys_requeststatus"))
                            {
                                //Sent Out E-Mail Notification
                                SendEmailRequestStatusChangeNotification(drRequest, val);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// This is called after the status update, but drRequest keeps the pre-update status. That
        /// is why reqstatus holds the old status and newStatus holds the new one.
        /// </summary>
        private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus)
        {
            string reqstatus = Convert.ToString(drRequest["sys_requeststatus"]);

            string setting_reqid = Convert.ToString(drRequest["sys_request_id"]);
            string setting_requestclass_id = Convert.ToString(drRequest["sys_requestclass_id"]);

            DataSet dsRequestStatusInfo = UserDA.Getstatus(newStatus);
            if (dsRequestStatusInfo != null && dsRequestStatusInfo.Tables.Count > 0 && dsRequestStatusInfo.Tables[0].Rows.Count > 0)
            {
                String setting_reqstatus = Convert.ToString(dsRequestStatusInfo.Tables[0].Rows[0]["sys_suspend"]);
                // A status whose sys_suspend is "2" sends the close emails, whether or not the
                // status actually changed. Any other status sends change emails only when the old
                // and new status ids differ.
                if (setting_reqstatus == "2")
                {

                    //Send Email To UserGroup
                    if (htSetting["appemailcloseusergroupflag"].ToString() == "true")
                    {
                        string reqtousergrp = drRequest["sys_assignedtoanalgroup"].ToString();

                        //Get all the members under this usergroup
                        if (reqtousergrp != "")
                        {
                            DataSet dsFullInfoUserInGrp = UserDA.GetUserInGrpFullInfo(reqtousergrp);
                            if (dsFullInfoUserInGrp != null && dsFullInfoUserInGrp.Tables.Count > 0 && dsFullInfoUserInGrp.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsFullInfoUserInGrp.Tables[0].Rows)
                                {
                                    String toEmail = Convert.ToString(dr["sys_email"]);
                                    // Members without an email address are skipped, and the rest
                                    // of the group is still notified.
                                    if (!string.IsNullOrEmpty(toEmail))
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_close_usergroup", toEmail, dr["sys_username"].ToString(), "", "request", setting_reqid,
                                            setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                    }
                                }
                            }
                        }
                    }

                    //Send Email To EndUser
                    if (htSetting["appemailcloseenduserflag"].ToString() == "true")
                    {
                        string setting_eusername = drRequest["sys_eusername"].ToString();
                        if (setting_eusername != "")
                        {

                            DataSet dsUserInfo = ReqDA.GetEUserInfo(setting_eusername);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString(dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                String sSignatureTemp = "";
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    if (htSetting["appemailcloseenduserflagsignature"].ToString() == "true")
                                    {
                                        // The signature is the assigned analyst when one is set,
                                        // otherwise the owner.
                                        sSignatureTemp = !string.IsNullOrEmpty(Convert.ToString(drRequest["sys_assignedto"])) ? Convert.ToString(drRequest["sys_assignedto"]) : Convert.ToString(drRequest["sys_ownedby"]);
                                    }

                                    LayUtilDA.SendOutEmail(htSetting, "req_close_enduser", toEmail, "", setting_eusername, "request", setting_reqid,
                                        setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid), sSignatureTemp);
                                }
                            }
                        }
                    }

                    //Send Email To Request Owner
                    if (htSetting["appemailcloseownerflag"].ToString() == "true")
                    {
                        string setting_reqowner = drRequest["sys_ownedby"].ToString();
                        if (setting_reqowner != "")
                        {
                            DataSet dsUserInfo = UserDA.GetUserInfo(setting_reqowner);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString(dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    LayUtilDA.SendOutEmail(htSetting, "req_close_requestowner", toEmail, "", setting_reqowner, "request", setting_reqid,
                                        setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                }
                            }
                        }
                    }
                }
                else if (reqstatus != newStatus)
                {
                    if (htSetting["appemailchangestatususergroupflag"].ToString() == "true")
                    {
                        //Sent Out E-Mail to User Group
                        string reqtousergrp = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);

                        //Get all the members under this usergroup
                        if (reqtousergrp != "")
                        {
                            DataSet dsFullInfoUserInGrp = UserDA.GetUserInGrpFullInfo(reqtousergrp);
                            if (dsFullInfoUserInGrp != null && dsFullInfoUserInGrp.Tables.Count > 0 && dsFullInfoUserInGrp.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsFullInfoUserInGrp.Tables[0].Rows)
                                {
                                    string toEmail = Convert.ToString(dr["sys_email"]);
                                    if (!string.IsNullOrEmpty(toEmail))
                                    {
                                        LayUtilDA.SendOutEmail(htSetting,
                                            "req_changestatus_usergroup", toEmail, dr["sys_username"].ToString(), "", "request",
                                            setting_reqid, setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                    }
                                }
                            }
                        }
                    }

                    // Send Email To EndUser
                    if ((htSetting["appemailchangestatusenduserflag"].ToString() == "true") && (dsRequestStatusInfo.Tables[0].Rows[0]["sys_status_value"].ToString() == ("True")))
                    {
                        String setting_eusername = Convert.ToString(drRequest["sys_eusername"]);
                        if (setting_eusername != "")
                        {
                            DataSet dsUserInfo = ReqDA.GetEUserInfo(setting_eusername);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString(dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                String sSignatureTemp = "";
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    if (htSetting["appemailchangestatusenduserflagsignature"].ToString() == "true")
                                    {
                                        sSignatureTemp = !string.IsNullOrEmpty(Convert.ToString(drRequest["sys_assignedto"])) ? Convert.ToString(drRequest["sys_assignedto"]) : Convert.ToString(drRequest["sys_ownedby"]);
                                    }
                                    LayUtilDA.SendOutEmail(htSetting, "req_changestatus_enduser", toEmail, "", setting_eusername, "request",
                                        setting_reqid, setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid), sSignatureTemp);
                                }
                            }
                        }
                    }

                    //Send Email To Request Owner
                    if ((htSetting["appemailchangestatusrequestownerflag"].ToString() == "true") && (dsRequestStatusInfo.Tables[0].Rows[0]["sys_status_ownervalue"].ToString() == ("True")))
                    {
                        string setting_reqowner = Convert.ToString(drRequest["sys_ownedby"]);
                        if (setting_reqowner != "")
                        {
                            DataSet dsUserInfo = UserDA.GetUserInfo(setting_reqowner);
                            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                            {
                                String toEmail = Convert.ToString(dsUserInfo.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(toEmail))
                                {
                                    // In this call the owner name is passed in the position used
                                    // for the group member's username, while the close email
                                    // passes it in the next position.
                                    LayUtilDA.SendOutEmail(htSetting, "req_changestatus_requestowner", toEmail, setting_reqowner, "", "request",
                                        setting_reqid, setting_requestclass_id, ReqDA.GetReqMailCmd(setting_reqid));
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        private bool ProcessAsComment(DataRow drMailIn, string strTypePrefix, string strId)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Started :", DateTime.Now);
            string strSubject = LayUtilDA.RmvSubjectPrefix(drMailIn["sys_mail_subject"].ToString());
            string strEmail = drMailIn["sys_mail_body"].ToString();
            if (strSubject.Length > 255) { strSubject = strSubject.Substring(0, 255); }
            string strNewStatus = "";
            string strTypeId = "";
            string strRequestClassId = "";
            if (strSubject != "" || strEmail != "")
            {
                DataSet dsItemschk = ReqDA.GetItemInfo("");
                if (dsItemschk != null && dsItemschk.Tables.Count > 0 && dsItemschk.Tables[0].Rows.Count > 0)
                {
                    if (strSubject != "")
                    {
                        foreach (DataRow drItemInfo in dsItemschk.Tables[0].Rows)
                        {
                            string strCaseSensitive = drItemInfo["sys_casesensitive"].ToString();
                            bool blFoundMatch = false;
                            if (strCaseSensitive == "1")
                            {
                                blFoundMatch = strSubject.Contains(drItemInfo["sys_keyword"].ToString());
                            }
                            else
                            {
                                blFoundMatch = strSubject.ToLower().Contains(drItemInfo["sys_keyword"].ToString().ToLower());
                            }
                            if (blFoundMatch)
                            {
                                strTypeId = drItemInfo["sys_requesttype_id"].ToString();
                                strRequestClassId = drItemInfo["sys_requestclass_id"].ToString();
                                strNewStatus = drItemInfo["sys_request_status"].ToString();
                                break;
                            }
                        }
                    }
                    if (strTypeId == "" && strEmail != "")
                    {
                        foreach (DataRow drItemInfo in dsItemschk.Tables[0].Rows)
                        {
                            string strCaseSensitive = drItemInfo["sys_casesensitive"].ToString();
                            bool blFoundMatch = false;
                            if (strCaseSensitive == "1")
                            {
                                blFoundMatch = strEmail.Contains(drItemInfo["sys_keyword"].ToString());
                            }
                            else
                            {
                                blFoundMatch = strEmail.ToLower().Contains(drItemInfo["sys_keyword"].ToString().ToLower());
                            }
                            if (blFoundMatch)
                            {
                                strTypeId = drItemInfo["sys_requesttype_id"].ToString();
                                strRequestClassId = drItemInfo["sys_requestclass_id"].ToString();
                                strNewStatus = drItemInfo["sys_request_status"].ToString();
                                break;
                            }
                        }
                    }
                }
            }

            if (drMailIn["sys_mail_html"].ToString() != "true")
            {
                strEmail = strEmail.Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
            }

            string strRequestId = string.Empty;
            string strProblemId = string.Empty;
            string strChangeId = string.Empty;
            switch (strTypePrefix)
            {
                case "r":
                    strRequestId = strId;
                    break;
                case "p":
                    strProblemId = strId;
                    break;
                case "c":
                    strChangeId = strId;
                    break;
                default:
                    strRequestId = strId;
                    break;
            }

            if (strSubject.Length > 255)
                strSubject = strSubject.Substring(0, 255);

            string strSiteId = drMailIn["sys_siteid"].ToString();
            bool blIsAnalyst = false;
            string strUserName = "";
            if (dsMailEUser != null && dsMailEUser.Tables.Count > 0 && dsMailEUser.Tables[0].Rows.Count > 0)
            {

                try
                {
                    strUserName = dsMailEUser.Tables[0].Rows[0]["sys_eusername"].ToString();

                }
                catch (Exception)
                { 
                    try
                    {
                        strUserName = dsMailEUser.Tables[0].Rows[0]["sys_username"].ToString();
                        blIsAnalyst = true;
                    }
                    catch
                    {
                    }
                }

                if (strSiteId == "")
                {
                    try
                    {
                        strSiteId = dsMailEUser.Tables[0].Rows[0]["sys_siteid"].ToString();
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in ProcessAsComment. Detail ERROR: "+ex.Message, DateTime.Now);
                    }
                }
            }
            else
            {
                MailDA.UpdMailFail(drMailIn["sys_mail_id"].ToString());
                return false;
            }

            string strEmailFrom = "";
            if (drMailIn["sys_mail_fromemail"] != null) strEmailFrom = drMailIn["sys_mail_fromemail"].ToString();
            string str_sys_mail_date = drMailIn["sys_mail_date"].ToString();
            if (str_sys_mail_date == "") str_sys_mail_date = DateTime.Now.ToString();

            SqlCommand cmdIns = new SqlCommand();
            cmdIns.CommandText = "";
            cmdIns.CommandType = CommandType.Text;

            StringBuilder strSQL = new StringBuilder();
            StringBuilder strSQL2 = new StringBuilder();
            strSQL.Append("INSERT INTO [comments] (sys_commentdate, sys_visible_euser ");
            if (!String.IsNullOrEmpty(htSetting["commentdefaultpublicprivate"].ToString()) && htSetting["commentdefaultpublicprivate"].ToString() == "private")
            {
                strSQL2.Append(" VALUES(@sys_commentdate,0 ");
            }
            else
            {
                strSQL2.Append(" VALUES(@sys_commentdate,1 ");
            }
            SqlParameter sprm = new SqlParameter();
            sprm.ParameterName = "@sys_commentdate";
            sprm.Direction = ParameterDirection.Input;
            sprm.Value = DateTime.Parse(str_sys_mail_date);
            cmdIns.Parameters.Add(sprm);

            if (strSubject != "")
            {
                strSQL.Append(", sys_commentsubject");
                strSQL2.Append(",@sys_commentsubject");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_commentsubject";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strSubject;
                cmdIns.Parameters.Add(sprm);
            }

            if (strEmail != "")
            {
                strSQL.Append(", sys_comment");
                strSQL2.Append(",@sys_comment");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_comment";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strEmail;
                cmdIns.Parameters.Add(sprm);
            }

            if (blIsAnalyst && strUserName != "")
            {
                strSQL.Append(", sys_comment_user");
                strSQL2.Append(",@sys_comment_user");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_comment_user";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strUserName;
                cmdIns.Parameters.Add(sprm);
            }
            else if (strUserName != "")
            {
                strSQL.Append(", sys_comment_euser");
                strSQL2.Append(",@sys_comment_euser");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_comment_euser";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strUserName;
                cmdIns.Parameters.Add(sprm);
            }

            if (strRequestId != "")
            {
                strSQL.Append(", sys_request_id");
                strSQL2.Append(",@sys_request_id");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_request_id";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strRequestId;
                cmdIns.Parameters.Add(sprm);
            }
            else if (strProblemId != "")
            {
                strSQL.Append(", sys_problem_id");
                strSQL2.Append(",@sys_problem_id");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_problem_id";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strProblemId;
                cmdIns.Parameters.Add(sprm);
            }
            else if (strChangeId != "")
            {
                strSQL.Append(", sys_change_id");
                strSQL2.Append(",@sys_change_id");
                sprm = new SqlParameter();
                sprm.ParameterName = "@sys_change_id";
                sprm.Direction = ParameterDirection.Input;
                sprm.Value = strChangeId;
                cmdIns.Parameters.Add(sprm);
            }
            strSQL.Append(")" + strSQL2.ToString() + ")");
            cmdIns.CommandText = strSQL.ToString() + "; SET @sys_new_comment_id = SCOPE_IDENTITY()";
            cmdIns.Parameters.Add("@sys_new_comment_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
            bool blResult = LayUtilDA.RunSqlCmd(cmdIns);
            if (!MailDA.CopyAttachFrmMail(drMailIn["sys_mail_id"].ToString(), strId, strTypePrefix))
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to copy attachments from Mail '" + drMailIn["sys_mail_id"].ToString() + "' to request '" + strId + "'", DateTime.Now);
            }

            if (blResult)
            {
                if (strRequestId != "" && strUserName!="")
                {
                    ReqDA.UpdReqstatusdate(strRequestId, DateTime.Now);
                }
                if (strTypeId != "")
                {
                    ReqDA.UpdReqType(strTypeId, strRequestId);
                }
                if (strRequestClassId != "")
                {
                    ReqDA.UpdReqClass(strRequestClassId, strRequestId);
                }

                if (strNewStatus != "" && strNewStatus != "-1" && strRequestId != "")
                {
                    DataRow drUpdReq = ReqDA.GetReqById(strRequestId).Tables[0].Rows[0];
                    ReqDA.UpdReqstatus(strNewStatus, strRequestId);
                    this.SendEmailRequestStatusChangeNotification(drUpdReq, strNewStatus);
                }

                //Re-open the Request if the status is Closed
                if (!blIsAnalyst
                    && !string.IsNullOrEmpty(htSetting["closedreqchgstatusoncomment"].ToString())
                    && htSetting["closedreqchgstatusoncomment"].ToString() != "Off"
                    && ReqDA.GetReqStatusSuspend(strRequestId) == 2)
                {
                    DataRow drUpdReq = ReqDA.GetReqById(strRequestId).Tables[0].Rows[0];
                    ReqDA.ReOpenReq(strRequestId, htSetting["closedreqchgstatusoncomment"].ToString());
                    this.SendEmailRequestStatusChangeNotification(drUpdReq, htSetting["closedreqchgstatusoncomment"].ToString());
                }

            }

            string strAnalystNameComment = "";
            if (blResult)
            {
                if (drMailIn["sys_mail_body"].ToString() != "")
                {
                    MailDA.DelMailIn(drMailIn["sys_mail_id"].ToString());
                }
                else
                {
                    DataSet dsUSender = MailDA.GetUSender(drMailIn["sys_mail_fromemail"].ToString());
                    if (dsUSender != null && dsUSender.Tables.Count > 0)
                    {
                        foreach (DataRow drUSender in dsUSender.Tables[0].Rows)
                        {
                            strAnalystNameComment = drUSender["sys_username"].ToString();
                        }
                    }
                    if (strAnalystNameComment == "")
                    {
                        DataSet dsESender = MailDA.GetESender(drMailIn["sys_mail_fromemail"].ToString());
                        if (dsESender != null && dsESender.Tables.Count > 0)
                        {
                            foreach (DataRow drESender in dsESender.Tables[0].Rows)
                            {
                                strAnalystNameComment = drESender["sys_eusername"].ToString();
                            }
                        }
                    }
                    LayUtilDA.DebugLogInfo(LayUtilDA.LogType.Error, "Background Process : Adding Comment", "Blank Email Body", strAnalystNameComment, DateTime.Now);
                }
            }
            else
            {
                MailDA.UpdMailFail(drMailIn["sys_mail_id"].ToString());
                return false;
            }


            //Start of notification
            // The comment id is the one its own insert returned.
            string strCommentId = Convert.ToString(cmdIns.Parameters["@sys_new_comment_id"].Value);
            if (strRequestId != "")
            {
                if (blIsAnalyst)
                {
                    DataSet dsReqListInfo = ReqDA.GetReqByIdWithEUser(strId);
                    if (htSetting["appemailenduserusercomment"].ToString() == "true" && dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                    {
                        DataRow drReqListInfo = dsReqListInfo.Tables[0].Rows[0];
                        if (drReqListInfo["sys_email"].ToString() != "" &&
                            drReqListInfo["sys_email"].ToString() != strEmailFrom &&
                            htSetting["commentdefaultpublicprivate"].ToString().ToLower() == "public")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "comment_add_notify_enduser", drReqListInfo["sys_email"].ToString(), "", strAnalystNameComment, "request", strRequestId, drReqListInfo["sys_requestclass_id"].ToString(), ReqDA.GetReqCommentsMailCmdAnylest(strCommentId));
                        }
                    }

                    if (blIsAnalyst && GetSettingVal("inemailcommentacknowledgeanalyst") == "true")
                    {
                        string strReqClassId = "(Default)";
                        if (dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                        {
                            DataRow drReqListInfo = dsReqListInfo.Tables[0].Rows[0];
                            try
                            {
                                strReqClassId = drReqListInfo["sys_requestclass_id"].ToString();
                            }
                            catch
                            {
                                strReqClassId = "(Default)";
                            }                            
                        }
                        try { LayUtilDA.SendOutEmail(htSetting, "commentacknow_analyst", drMailIn["sys_mail_fromemail"].ToString(), "", strAnalystNameComment, "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                        catch
                        {
                            try { LayUtilDA.SendOutEmail(htSetting, "commentacknow_analyst", drMailIn["sys_mail_fromemail"].ToString(), strAnalystNameComment, "", "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                            catch { }
                        }
                    }

                    if ((SysDA.GetSettingValue("responsemarkwhen") == "1" 
                    || SysDA.GetSettingValue("responsemarkwhen") == "2")
                        && (strRequestId != "" && strUserName != ""))
                    {
                        ReqDA.UpdReqRespond(strRequestId, DateTime.Now, strUserName);
                    }
                }
                else
                {
                    DataSet dsReqListInfo = ReqDA.GetReqByIdWithUser(strId);
                    if (GetSettingVal("appemailuserendusercomment") == "true" && dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                    {
                        DataRow drReqListInfo = dsReqListInfo.Tables[0].Rows[0];
                        if (drReqListInfo["sys_assignedto"].ToString() != "")
                        {
                            if (drReqListInfo["sys_email"].ToString() != "" && drReqListInfo["sys_email"].ToString() != strEmailFrom)
                            {
                                LayUtilDA.SendOutEmail(htSetting, "comment_add_notify_user", drReqListInfo["sys_email"].ToString(), drReqListInfo["sys_assignedto"].ToString(), "", "request", strId, drReqListInfo["sys_requestclass_id"].ToString(), ReqDA.GetReqCommentsMailCmd(strCommentId));
                            }
                        }
                        else if (drReqListInfo["sys_assignedtoanalgroup"].ToString() != "")
                        {
                            DataSet dsAnalGrp = ReqDA.GetReqGrpEMail(drReqListInfo["sys_assignedtoanalgroup"].ToString());
                            if (dsAnalGrp != null && dsAnalGrp.Tables.Count > 0 && dsAnalGrp.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drUser in dsAnalGrp.Tables[0].Rows)
                                {
                                    string UserEmail = drUser["sys_email"].ToString();
                                    if (UserEmail != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "comment_add_notify_user", UserEmail, drUser["sys_username"].ToString(), "", "request", strId, drReqListInfo["sys_requestclass_id"].ToString(), ReqDA.GetReqCommentsMailCmd(strCommentId));
                                    }
                                }
                            }
                        }
                    }
                    if (GetSettingVal("inemailcommentacknowledge") == "true" && dsMailEUser != null && dsMailEUser.Tables.Count > 0 && dsMailEUser.Tables[0].Rows.Count > 0)
                    {
                        DataRow drMailEUser = dsMailEUser.Tables[0].Rows[0];
                        string strReqClassId = "(Default)";
                        if (dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                        {
                            strReqClassId = dsReqListInfo.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                        }

                        try { LayUtilDA.SendOutEmail(htSetting, "commentacknow", drMailIn["sys_mail_fromemail"].ToString(), "", drMailEUser["sys_eusername"].ToString(), "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                        catch
                        {
                            try { LayUtilDA.SendOutEmail(htSetting, "commentacknow", drMailIn["sys_mail_fromemail"].ToString(), drMailEUser["sys_username"].ToString(), "", "request", strId, strReqClassId, ReqDA.GetReqCommentsMailCmd(strCommentId)); }
                            catch { }
                        }
                    }
                }
            }

            if (strChangeId != "")
            {
                DataSet dsChgListInfo = ChangeDA.GetChgByIdWithEUser(strId);
                if (htSetting["appemailenduserusercomment"].ToString() == "true" && dsChgListInfo != null && dsChgListInfo.Tables.Count > 0 && dsChgListInfo.Tables[0].Rows.Count > 0)
                {
                    DataRow drChgListInfo = dsChgListInfo.Tables[0].Rows[0];
                    if (drChgListInfo["sys_email"].ToString() != "" && drChgListInfo["sys_email"].ToString() != strEmailFrom)
                    {
                        //Send to enduser
                        LayUtilDA.SendOutEmail(htSetting, "commentchange_add_notify", drChgListInfo["sys_email"].ToString(), "", drChgListInfo["sys_eusername"].ToString(), "change", "", "", ChangeDA.GetChgCommentsMailCmd(strCommentId));
                    }
                }

                DataSet dsChgListUserInfo = ChangeDA.GetChgByIdWithUser(strId);
                if (GetSettingVal("appemailuserendusercomment") == "true" && dsChgListUserInfo != null && dsChgListUserInfo.Tables.Count > 0 && dsChgListUserInfo.Tables[0].Rows.Count > 0)
                {
                    DataRow drChgListUserInfo = dsChgListUserInfo.Tables[0].Rows[0];
                    if (drChgListUserInfo["sys_assignedto"].ToString() != "" && drChgListUserInfo["sys_email"].ToString() != "" && drChgListUserInfo["sys_email"].ToString() != strEmailFrom)
                    {
                        LayUtilDA.SendOutEmail(htSetting, "commentchange_add_notify_user", drChgListUserInfo["sys_email"].ToString(), "", drChgListUserInfo["sys_assignedto"].ToString(), "change", strId, "", ChangeDA.GetChgCommentsMailCmd(strCommentId));
                    }
                }
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Finish :", DateTime.Now);
            return true;
        }



        #region Mail Format
        public string GetFirstNoFrmText(string strText)
        {
            StringBuilder sbNum = new StringBuilder();
            for (int i = 0; i < strText.Length; i++)
            {
                string str = strText.Substring(i, 1);
                if (LayUtilDA.IsDigit(str))
                    sbNum.Append(str);
                else if (sbNum.Length > 0)
                    break;
            }
            return sbNum.ToString();
        }

        public string GetIdFrmText(string strSub, string strTerm, string strType)
        {
            int i = strSub.IndexOf(strTerm, StringComparison.OrdinalIgnoreCase);
            if (i == -1) return "";

            string strNewSub = strSub.Substring(i);
            string strNum = GetFirstNoFrmText(strNewSub);

            bool blFound = false;
            while (!blFound && LayUtilDA.IsNumeric(strNum))
            {
                if (strType == "r")
                {
                    DataSet dsReqChk = ReqDA.GetReqById(strNum);
                    if (dsReqChk != null && dsReqChk.Tables.Count > 0 && dsReqChk.Tables[0].Rows.Count > 0)
                    {
                        blFound = true;
                        break;
                    } 
                }
                else if (strType == "p")
                {
                    DataSet dsProChk = ProblemDA.GetProblemById(strNum);
                    if (dsProChk != null && dsProChk.Tables.Count > 0 && dsProChk.Tables[0].Rows.Count > 0)
                    {
                        blFound = true;
                        break;
                    }
                }
                else if (strType == "c")
                {
                    DataSet dsChgChk = ChangeDA.GetChangeById(strNum);
                    if (dsChgChk != null && dsChgChk.Tables.Count > 0 && dsChgChk.Tables[0].Rows.Count > 0)
                    {
                        blFound = true;
                        break;
                    }
                }
                if (!blFound)
                {
                    i = strNewSub.IndexOf(strNum);
                    int intPos = i + strNum.Length;
                    if (intPos >= strNewSub.Length) break;
                    strNewSub = strNewSub.Substring(intPos);
                    strNum = GetFirstNoFrmText(strNewSub);
                }
            }

            if (blFound) return strNum;
            else return "";
        }

        public string GetMailType(string strSub,string strBody)
        {
            //Put Request Tick Number into string
            string strReqTerm = GetSettingVal("apprequestterm");
            string strPrbTerm = "Problem";
            string strChgTerm = "Change";

            string strCheckId = GetIdFrmText(strSub, strReqTerm,"r");
            if (strCheckId != "")
            {
                DataSet dsReqListInfo = ReqDA.GetReqById(strCheckId);
                if (dsReqListInfo != null && dsReqListInfo.Tables.Count > 0 && dsReqListInfo.Tables[0].Rows.Count > 0)
                {
                    return "r" + strCheckId;
                }
            }

            strCheckId = GetIdFrmText(strSub, strPrbTerm,"p");
            if (strCheckId != "")
            {
                DataSet dsPrbListInfo = ProblemDA.GetProblemById(strCheckId);
                if (dsPrbListInfo != null && dsPrbListInfo.Tables.Count > 0 && dsPrbListInfo.Tables[0].Rows.Count > 0)
                {
                    return "p" + strCheckId;
                }
            }

            strCheckId = GetIdFrmText(strSub, strChgTerm,"c");
            if (strCheckId != "")
            {
                DataSet dsChgListInfo = ChangeDA.GetChangeById(strCheckId);
                if (dsChgListInfo != null && dsChgListInfo.Tables.Count > 0 && dsChgListInfo.Tables[0].Rows.Count > 0)
                {
                    return "c" + strCheckId;
                }
            }

            return "newrequest";
        }

        public string GetIdFrmText(string strSub, string strBody)
        {
            return GetFirstNoFrmText(strSub);
        }
        #endregion
        
        #region Process Incoming Email        
        public bool ProcessInComingEmail()
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process InComing Email Started :", DateTime.Now);
            DataSet dsMailListInfoForAll = MailDA.GetInMail2Proc();
            if (dsMailListInfoForAll != null && dsMailListInfoForAll.Tables.Count > 0 && dsMailListInfoForAll.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow drMailListInfo in dsMailListInfoForAll.Tables[0].Rows)
                {
                    //Process Batch of Email - begin
                    string strimportrequestsrattingsite = "";
                    string strimportrequestsrattingcom = "";

                    string strThisSiteId = drMailListInfo["sys_siteid"].ToString();
                    string strThisComId = drMailListInfo["sys_company_id"].ToString();

                    if (strThisSiteId != "")
                    {
                        DataSet dsSitesSettings = ReqDA.GetSitesById(strThisSiteId);
                        if (dsSitesSettings != null && dsSitesSettings.Tables.Count > 0 && dsSitesSettings.Tables[0].Rows.Count > 0)
                        {
                            strimportrequestsrattingsite = dsSitesSettings.Tables[0].Rows[0]["inemailimportrequests"].ToString();
                            strimportrequestsrattingcom = dsSitesSettings.Tables[0].Rows[0]["inemailimportcomments"].ToString();
                        }
                    }

                    if (htSetting["appcompanylevel"].ToString() == "true")
                    {
                        if (strimportrequestsrattingsite == "" || strimportrequestsrattingcom == "")
                        {
                            if (strThisComId != "")
                            {
                                DataSet dsCompanySettings = ReqDA.GetCompanyInfo(strThisComId);
                                if (dsCompanySettings != null && dsCompanySettings.Tables.Count > 0 && dsCompanySettings.Tables[0].Rows.Count > 0)
                                {
                                    if (strimportrequestsrattingsite == "")
                                    {
                                        strimportrequestsrattingsite = dsCompanySettings.Tables[0].Rows[0]["inemailimportrequests"].ToString();
                                    }

                                    if (strimportrequestsrattingcom == "")
                                    {
                                        strimportrequestsrattingcom = dsCompanySettings.Tables[0].Rows[0]["inemailimportcomments"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    
                    if (strimportrequestsrattingsite == "")
                    {
                        strimportrequestsrattingsite = GetSettingVal("inemailimportrequests");
                    }

                    if (strimportrequestsrattingcom == "")
                    {
                        strimportrequestsrattingcom = GetSettingVal("inemailimportcomments");
                    }
                    
                    string strMailEmail = drMailListInfo["sys_mail_fromemail"].ToString();
                    dsMailEUser = ReqDA.GetEnabledEUserInfoByEmail(strMailEmail);
                    

                    if (dsMailEUser == null || dsMailEUser.Tables.Count <= 0 || dsMailEUser.Tables[0].Rows.Count > 0)
                    {
                        EmailNotExists = false;
                    }
                    else
                    {
                        //Value assignment here before deleting the temp email
                        MailId = drMailListInfo["sys_mail_id"].ToString();
                        MessageId = drMailListInfo["sys_mail_messageid"].ToString();
                        MailEmail = drMailListInfo["sys_mail_fromemail"].ToString();
                        MailFromName = drMailListInfo["sys_mail_fromname"].ToString();
                        MailStr = String.Format("Mail Id: {0},Message Id: {1}, From Email : {2}, From Name : {3}", MailId, MessageId, MailEmail, MailFromName);                        
                        EmailNotExists = true;
                        MailDA.UpdEMailNotExistsInMailin(drMailListInfo["sys_mail_id"].ToString());
                        MailDA.UpdMailFail(drMailListInfo["sys_mail_id"].ToString());
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "ProcessInComingEmail User Not Exists in [user] table : " + MailStr, DateTime.Now);
                    }
                    string strMailSubject = drMailListInfo["sys_mail_subject"].ToString();
                    string strMailBody = drMailListInfo["sys_mail_body"].ToString();
                    string strType = GetMailType(strMailSubject, strMailBody);
                    string strTypePrefix = strType.Substring(0, 1);
                    string strId = strType.Substring(1);

                    if (!EmailNotExists)
                    {
                        if (strTypePrefix == "n")  //Process it as a New Request
                        {
                            if (strimportrequestsrattingsite == "true")
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Request Starts :", DateTime.Now);
                                ProcessAsRequest(drMailListInfo);
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Request Stops :", DateTime.Now);
                            }
                        }
                        else  //Process it as a comment for the target type of request
                        {
                            if (strimportrequestsrattingcom == "true")
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Starts :", DateTime.Now);
                                ProcessAsComment(drMailListInfo, strTypePrefix, strId);
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Process As Comment Ends :", DateTime.Now);
                            }
                        }
                        //Process Batch of Email - end
                        MailDA.UpdMailFail(drMailListInfo["sys_mail_id"].ToString());
                    }
                }
            }
            return true;
        }
        #endregion Process Incoming Email

        #region For Email to pack Xml suspensions - begin
        string GetWeekDayNum(DateTime dt)
        {
            string strDay;
            switch (dt.DayOfWeek.ToString())
            {
                case "Monday":
                    strDay = "1";
                    break;
                case "Tuesday":
                    strDay = "2";
                    break;
                case "Wednesday":
                    strDay = "3";
                    break;
                case "Thursday":
                    strDay = "4";
                    break;
                case "Friday":
                    strDay = "5";
                    break;
                case "Saturday":
                    strDay = "6";
                    break;
                case "Sunday":
                    strDay = "7";
                    break;
                default:
                    strDay = "7";
                    break;
            }
            return strDay;
        }

        void PrePareHrHash()
        {
            htOpenHr = new Hashtable();
            htCloseHr = new Hashtable();
            for (int i = 1; i < 8; i++)
            {
                string sOpen = "open" + i.ToString();
                string sClose = "close" + i.ToString();
                htOpenHr.Add(sOpen, xmlHours.DocumentElement.GetElementsByTagName(sOpen).Item(0).InnerText);
                htCloseHr.Add(sClose, xmlHours.DocumentElement.GetElementsByTagName(sClose).Item(0).InnerText);
            }
        }

        string GetOpenTime(DateTime dt)
        {
            if (htOpenHr == null) PrePareHrHash();
            string sOpen = "open" + GetWeekDayNum(dt);
            if (htOpenHr[sOpen] != null)
            {
                return htOpenHr[sOpen].ToString();
            }
            return "";
        }

        string GetCloseTime(DateTime dt)
        {
            if (htCloseHr == null) PrePareHrHash();
            string sClose = "close" + GetWeekDayNum(dt);
            if (htCloseHr[sClose] != null)
            {
                return htCloseHr[sClose].ToString();
            }
            return "";
        }

        bool IsWorking(DateTime dt)
        {
            string sOpen = GetOpenTime(dt);
            string sClose = GetCloseTime(dt);

            if (sOpen == "" || sClose == "") return false;
            return true;
        }

        void LoadSus(string strReqId, string strProblemId, string strSiteId, string strBegin)
        {
            if (strBegin == "") return;

            string strComName = ReqDA.GetComNameFrmSiteId(strSiteId);
            string strHours = "";

            DataSet dsSites = ReqDA.GetSitesById(strSiteId);
            if (dsSites != null && dsSites.Tables.Count > 0 && dsSites.Tables[0].Rows.Count > 0 && dsSites.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "")
            {
                strHours = dsSites.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strHours);
            }
            else
            {
                DataSet dsCompany = ReqDA.GetCompanyInfo(strComName);
                if (dsCompany != null && dsCompany.Tables.Count > 0 && dsCompany.Tables[0].Rows.Count > 0 && dsCompany.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "")
                {
                    strHours = dsCompany.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                    xmlHours = new XmlDocument();
                    xmlHours.LoadXml(strHours);
                }
                else
                {
                    xmlHours = ReqDA.LoadGlobalHoursXML();
                }
            }

            listSus = new List<SusPeriod>();
            DateTime dtSubmit = DateTime.Parse(strBegin);

            DateTime dtEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit")));
            if (DateTime.Compare(dtSubmit.Date, dtEnd.Date) == 0)
            {
                if (!IsWorking(dtSubmit))
                {
                    SusPeriod sp = new SusPeriod(dtSubmit, dtEnd);
                    listSus.Add(sp);
                }
                else
                {
                    string sOpen = GetOpenTime(dtSubmit);
                    string sClose = GetCloseTime(dtSubmit);

                    DateTime dtOpen = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sOpen);
                    DateTime dtClose = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sClose);
                    if (DateTime.Compare(dtSubmit, dtOpen) < 0)
                    {
                        if (DateTime.Compare(dtEnd, dtOpen) < 0)
                        {
                            SusPeriod sp = new SusPeriod(dtSubmit, dtEnd);
                            listSus.Add(sp);
                        }
                        else if (DateTime.Compare(dtEnd, dtClose) > 0)
                        {
                            SusPeriod sp = new SusPeriod(dtSubmit, dtOpen);
                            listSus.Add(sp);
                            sp = new SusPeriod(dtClose, dtEnd);
                            listSus.Add(sp);
                        }
                        else
                        {
                            SusPeriod sp = new SusPeriod(dtSubmit, dtOpen);
                            listSus.Add(sp);
                        }
                    }
                    else if (DateTime.Compare(dtSubmit, dtClose) < 0)
                    {
                        if (DateTime.Compare(dtEnd, dtClose) > 0)
                        {
                            SusPeriod sp = new SusPeriod(dtClose, dtEnd);
                            listSus.Add(sp);
                        }
                    }
                    else
                    {
                        SusPeriod sp = new SusPeriod(dtSubmit, dtEnd);
                        listSus.Add(sp);
                    }
                }
            }
            else
            {
                TimeSpan tsDateDiff = dtEnd.Date.Subtract(dtSubmit.Date);
                int iDiff = tsDateDiff.Days;

                DateTime startSus;
                if (!IsWorking(dtSubmit))
                {
                    startSus = dtSubmit;
                }
                else
                {
                    string sOpen = GetOpenTime(dtSubmit);
                    string sClose = GetCloseTime(dtSubmit);

                    DateTime dtOpen = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sOpen);
                    DateTime dtClose = DateTime.Parse(dtSubmit.ToShortDateString() + " " + sClose);

                    if (DateTime.Compare(dtSubmit, dtOpen) < 0)
                    {
                        SusPeriod sp = new SusPeriod(dtSubmit, dtOpen);
                        listSus.Add(sp);
                        startSus = dtClose;
                    }
                    else if (DateTime.Compare(dtSubmit, dtClose) < 0)
                    {
                        startSus = dtClose;
                    }
                    else
                    {
                        startSus = dtSubmit;
                    }
                }

                for (int i = 1; i < iDiff; i++)
                {
                    DateTime dtDiff = dtSubmit.AddDays(i);
                    if (IsWorking(dtDiff))
                    {
                        string sOpen = GetOpenTime(dtDiff);
                        string sClose = GetCloseTime(dtDiff);

                        DateTime dtOpen = DateTime.Parse(dtDiff.ToShortDateString() + " " + sOpen);
                        DateTime dtClose = DateTime.Parse(dtDiff.ToShortDateString() + " " + sClose);

                        SusPeriod sp = new SusPeriod(startSus, dtOpen);
                        listSus.Add(sp);
                        startSus = dtClose;
                    }
                }

                if (!IsWorking(dtEnd))
                {
                    SusPeriod sp = new SusPeriod(startSus, dtEnd);
                    listSus.Add(sp);
                }
                else
                {
                    string sOpen = GetOpenTime(dtEnd);
                    string sClose = GetCloseTime(dtEnd);

                    DateTime dtOpen = DateTime.Parse(dtEnd.ToShortDateString() + " " + sOpen);
                    DateTime dtClose = DateTime.Parse(dtEnd.ToShortDateString() + " " + sClose);
                    if (DateTime.Compare(dtEnd, dtOpen) < 0)
                    {
                        SusPeriod sp = new SusPeriod(startSus, dtEnd);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(dtEnd, dtClose) < 0)
                    {
                        SusPeriod sp = new SusPeriod(startSus, dtOpen);
                        listSus.Add(sp);
                    }
                    else
                    {
                        SusPeriod sp = new SusPeriod(startSus, dtOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtClose, dtEnd);
                        listSus.Add(sp);
                    }
                }
            }

            if (LayUtilDA.IsNumeric(strReqId) || LayUtilDA.IsNumeric(strProblemId))
            {
                DataSet dsSus = null;
                if (LayUtilDA.IsNumeric(strReqId))
                {
                    dsSus = ReqDA.GetSuspension(strReqId, strSiteId, strComName, dtSubmit, DateTime.Now);
                }
                else if (LayUtilDA.IsNumeric(strProblemId))
                {
                    dsSus = ReqDA.GetProblemSuspension(strProblemId, strSiteId, strComName, dtSubmit, DateTime.Now);
                }
                if (dsSus != null && dsSus.Tables.Count > 0)
                {
                    foreach (DataRow drSus in dsSus.Tables[0].Rows)
                    {
                        if (drSus["sys_suspend_end"].ToString() == "")
                        {
                            SusPeriod sp = new SusPeriod(DateTime.Parse(drSus["sys_suspend_begin"].ToString()), dtEnd.AddYears(1000), true);
                            listSus.Add(sp);
                        }
                        else
                        {
                            SusPeriod sp = new SusPeriod(DateTime.Parse(drSus["sys_suspend_begin"].ToString()), DateTime.Parse(drSus["sys_suspend_end"].ToString()));
                            listSus.Add(sp);
                        }
                    }
                }
            }

            MergeSusPrdList();
        }

        bool SPOverlapped(SusPeriod spA, SusPeriod spB)
        {
            if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)
            {
                return false;
            }
            return true;
        }

        #endregion For Email to pack Xml suspensions - end
        #region Check Sus Period

        /// <summary>
        /// Builds a period that covers both inputs: the earlier start and the later end. An open
        /// end on either input makes the result open-ended. The method does not check that the
        /// inputs overlap; callers only pass pairs for which SPOverlapped returned true.
        /// </summary>
        private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
        {
            SusPeriod newSP = new SusPeriod();
            //End: if either end is open, the merged end is open, otherwise get the later of Ends
            if (spA.bEndNull || spB.bEndNull)
            {
                // An open end takes priority over any fixed end, so a merge with a period that has
                // not finished never closes it.
                newSP.bEndNull = true;
                if (spA.bEndNull)
                {
                    // When the end is open, dtEnd is copied from the open input, even though
                    // bEndNull already marks it as having no end. When both ends are open, spA's
                    // value is kept.
                    newSP.dtEnd = spA.dtEnd;
                }
                else
                {
                    newSP.dtEnd = spB.dtEnd;
                }
            }
            else
            {
                // If both ends are equal, spA.dtEnd is used, which gives the same value.
                if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
                {
                    newSP.dtEnd = spB.dtEnd;
                }
                else
                {
                    newSP.dtEnd = spA.dtEnd;
                }
                newSP.bEndNull = false;
            }


            // If both starts are equal, spB.dtStart is taken; the result is the same either way.
            // Example: starts at 09:00 and 10:00 with ends at 11:00 and 12:00 merge to 09:00 to
            // 12:00.
            if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
            {
                newSP.dtStart = spA.dtStart;
            }
            else
            {
                newSP.dtStart = spB.dtStart;
            }
            return newSP;
        }

        /// <summary>
        /// Comparison used by List.Sort to order periods by start time only. Periods with the same
        /// start have no guaranteed order relative to each other.
        /// </summary>
        private static int CompareSP(SusPeriod spA, SusPeriod spB)
        {
            return DateTime.Compare(spA.dtStart, spB.dtStart);
        }

        /// <summary>
        /// Merges every pair of overlapping suspension periods in listSus until no two overlap,
        /// then sorts the result by start time ascending. An empty or single-item list is left as
        /// is, apart from the sort.
        /// </summary>
        private void MergeSusPrdList()
        {
            int i = 0;
            // listSus.Count is read again on each pass because every merge shrinks the list by
            // one. Each merge removes two items and adds one, so the loop always ends.
            while (i < listSus.Count)
            {
                SusPeriod _sp = listSus.ElementAt(i);
                int j = i + 1;
                bool bOverlapped = false;
                // Only periods after position i are compared with _sp. Periods before i have
                // already been checked against everything after them, or were merged and moved to
                // the end.
                for (; j < listSus.Count; j++)
                {
                    SusPeriod _pp = listSus.ElementAt(j);
                    if (SPOverlapped(_sp, _pp))
                    {
                        SusPeriod newSP = MergeSP(_sp, _pp);
                        // Remove matches by equality, so these lines rely on _sp and _pp being the
                        // exact items taken from the list. If SusPeriod compares by value, a
                        // duplicate earlier in the list could be removed instead.
                        listSus.Remove(_sp);
                        listSus.Remove(_pp);
                        // The merged period goes to the end of the list rather than back into
                        // position i. It is then compared again when the scan reaches it, so it
                        // can absorb more periods later. Example: with [A, B, C], where A overlaps
                        // B and the merge AB overlaps C, the list becomes [C, AB], and then [ABC]
                        // on a later pass.
                        listSus.Add(newSP);
                        bOverlapped = true;
                        break;
                    }
                }
                // After a merge, i is not advanced. The item that moved into position i still has
                // to be checked against everything after it.
                if (!bOverlapped)
                {
                    i += 1;
                }
            }
            // Sorting happens only once, after merging, because merging does not keep the list in
            // order.
            listSus.Sort(CompareSP);
        }

        #endregion

        #region Resolution and Response Overdue

        /// <summary>
        /// Handles requests that missed their deadlines, in this order: resolution, response, then
        /// escalation levels 1 to 3. At each level, the rows returned by ReqDA decide which
        /// requests are handled. For each request it can send a one-time notice, then apply the
        /// automatic reassignment to a user and to a group.
        /// </summary>
        private void ProcessReqEsc()
        {
            // The setting is read once for the whole run. Emails go out only when its value is
            // exactly the string "true", since the comparison is case-sensitive. Every other value
            // turns emailing off, but the flag and assignment updates below still run.
            string appemailescflag = GetSettingVal("appemailescflag");
            //Resolution
            DataSet dsOverResl = ReqDA.GetEscMissReslv();
            // A null DataSet or one with no tables means this stage is skipped. Only the first
            // table is processed.
            if ((dsOverResl != null) && (dsOverResl.Tables.Count > 0))
            {
                foreach (DataRow dr in dsOverResl.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // The mail command is built for every row, even when no email will be sent,
                    // and the same command is shared by all emails for that request.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    // The name of the request creator is passed to the escalation emails sent to
                    // the configured addresses and routes.
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        // A flag of "0" or an empty value means no notice has been sent yet. A
                        // DBNull column converts to an empty string, so it also counts as not yet
                        // emailed.
                        if ((dr["sys_resolve_emailed"].ToString() == "0") ||
                            (dr["sys_resolve_emailed"].ToString() == ""))
                        {
                            // Three separate sends go to the configured address, the user route,
                            // and the group route. Each one receives the column value as it
                            // stands, including an empty string.
                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", dr["sys_resolveemail"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", dr["resolveuserroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", dr["resolvegrouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            // The current assignee gets a copy only when this column is exactly
                            // "1". Their address comes from the first row returned for that user,
                            // and an empty address is skipped.
                            if (dr["sys_resolveemailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_exp_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Update flag for emailed
                    ReqDA.UpdReqReslvEMailed(requestid);

                    // This update runs for every row. When no auto-assign user is configured, it
                    // receives an empty string.
                    ReqDA.UpdReqAuReslvAssgn(dr["sys_autoresolve_assignto"].ToString(), requestid);
                    // The notice to the auto-assignee goes only to the address in the row's own
                    // sys_email column, and only when an auto-assign user is configured.
                    if (dr["sys_autoresolve_assignto"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_exp_user", dr["sys_email"].ToString(),
                               dr["sys_autoresolve_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                    }

                    if (dr["sys_autoresolve_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            // Every member address returned for the group gets its own email under
                            // that member's username. Empty addresses are skipped.
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoresolve_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_exp_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                    }
                    // Like the user update above, this runs for every row and can receive an empty
                    // group value.
                    ReqDA.UpdReqAuReslvAssgnGrp(dr["sys_autoresolve_assigntogroup"].ToString(), requestid);
                }
            }

            //Response
            DataSet dsOverRespd = ReqDA.GetEscMissRespd();
            if ((dsOverRespd != null) && (dsOverRespd.Tables.Count > 0))
            {
                foreach (DataRow dr in dsOverRespd.Tables[0].Rows)
                {
                    //Email
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // The response stage follows the same pattern as resolution, with its own
                    // emailed flag and its own templates ("req_esc0_*").
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_respond_emailed"].ToString() == "0") ||
                            (dr["sys_respond_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", dr["sys_respondemail"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", dr["escalate0userroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", dr["escalate0grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_respondemailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc0_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Update
                    ReqDA.UpdReqRespdEMailed(requestid);
                    if (dr["sys_autores_assignto"].ToString() != "")
                    {
                        // userpub is set to "1" only when the responsemarkwhen setting is exactly
                        // "0". That setting is read again for each row that has an auto-assign
                        // user.
                        string userpub = "0";
                        if (GetSettingVal("responsemarkwhen") == "0")
                        {
                            userpub = "1";
                        }
                        // The overload with an assignee runs when an auto-assign user is
                        // configured. Otherwise the overload that takes only the request id runs.
                        // Exactly one of them runs for each row.
                        ReqDA.UpdReqRespdAssgn(dr["sys_autores_assignto"].ToString(), userpub, requestid);
                        // Sent once the request is assigned, so the mail names its new assignee.
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc0_user", dr["sys_email"].ToString(),
                               dr["sys_autores_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                    }
                    else
                    {
                        ReqDA.UpdReqRespdAssgn(requestid);
                    }

                    if (dr["sys_autores_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autores_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc0_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        // When a group is configured, the group-specific update runs first. The
                        // update on the next line runs for every row regardless, so the order of
                        // these two calls matters if either one changes the same columns.
                        ReqDA.UpdReqRespdAssgnGrp(dr["sys_autores_assigntogroup"].ToString(), requestid);
                    }
                    // This runs for every response row, after any group-specific update.
                    ReqDA.UpdReqRespdAssgnGrp(requestid);
                }
            }

            //Get Missed Esc1
            DataSet dsEsc1 = ReqDA.GetReqMissEsc1();
            if ((dsEsc1 != null) && (dsEsc1.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc1.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // Escalation level 1 follows the response pattern: a one-time notice, the
                    // emailed flag, then the user assignment and group assignment updates.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    //Email
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_escalate1_emailed"].ToString() == "0") ||
                            (dr["sys_escalate1_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", dr["sys_escalate1email"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", dr["escalate1userroute"].ToString(),
                               createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", dr["escalate1grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_escalate1emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc1_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ReqDA.UpdReqEsc1EMailed(requestid);

                    //assignto
                    if (dr["sys_autoesc1_assignto"].ToString() != "")
                    {
                        // The user update has two overloads, and exactly one runs per row, chosen
                        // by whether sys_autoesc1_assignto is empty.
                        ReqDA.UpdReqEsc1Assgn(dr["sys_autoesc1_assignto"].ToString(), requestid);
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc1_user", dr["sys_email"].ToString(),
                               dr["sys_autoesc1_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                    }
                    else
                    {
                        ReqDA.UpdReqEsc1Assgn(requestid);
                    }

                    //assignto group
                    if (dr["sys_autoesc1_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc1_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc1_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        // When a group is configured, this group-specific update is followed by
                        // the id-only update on the next line. When no group is configured, only
                        // the id-only update runs.
                        ReqDA.UpdReqEsc1AssgnGrp(dr["sys_autoesc1_assigntogroup"].ToString(), requestid);
                    }
                    ReqDA.UpdReqEsc1AssgnGrp(requestid);
                }
            }

            //Get Missed Esc2
            DataSet dsEsc2 = ReqDA.GetReqMissEsc2();
            if ((dsEsc2 != null) && (dsEsc2.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc2.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // Escalation level 2 uses the same steps as level 1, with its own flag,
                    // columns and "req_*esc2*" templates.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_escalate2_emailed"].ToString() == "0") ||
                            (dr["sys_escalate2_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", dr["sys_escalate2email"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", dr["escalate2userroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", dr["escalate2grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_escalate2emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {

                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc2_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ReqDA.UpdReqEsc2EMailed(requestid);

                    //assignto
                    if (dr["sys_autoesc2_assignto"].ToString() != "")
                    {
                        // Exactly one of the two assignment overloads runs, depending on whether
                        // an auto-assign user is configured.
                        ReqDA.UpdReqEsc2Assgn(dr["sys_autoesc2_assignto"].ToString(), requestid);
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc2_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc2_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                    }
                    else
                    {
                        ReqDA.UpdReqEsc2Assgn(requestid);
                    }

                    //assignto group
                    if (dr["sys_autoesc2_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc2_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc2_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        ReqDA.UpdReqEsc2AssgnGrp(dr["sys_autoesc2_assigntogroup"].ToString(), requestid);
                    }
                    // This runs for every level 2 row, after any group-specific update.
                    ReqDA.UpdReqEsc2AssgnGrp(requestid);
                }
            }

            //Get Missed Esc3
            DataSet dsEsc3 = ReqDA.GetReqMissEsc3();
            if ((dsEsc3 != null) && (dsEsc3.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc3.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string requestid = dr["sys_request_id"].ToString();
                    string classid = dr["sys_requestclass_id"].ToString();
                    // Escalation level 3 uses the same steps as levels 1 and 2, with its own flag,
                    // columns and "req_*esc3*" templates.
                    SqlCommand sqlCmd = ReqDA.GetReqMailCmd(requestid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailescflag == "true")
                    {
                        if ((dr["sys_escalate3_emailed"].ToString() == "0") ||
                            (dr["sys_escalate3_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", dr["sys_escalate3email"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", dr["escalate3userroute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", dr["escalate3grouproute"].ToString(),
                                createby, "", "request", requestid, classid, sqlCmd);
                            if (dr["sys_escalate3emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "req_esc3_spec", email,
                                                assginedTo, "", "request", requestid, classid, sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ReqDA.UpdReqEsc3EMailed(requestid);

                    //assignto
                    if (dr["sys_autoesc3_assignto"].ToString() != "")
                    {
                        // Exactly one of the two assignment overloads runs, depending on whether
                        // an auto-assign user is configured.
                        ReqDA.UpdReqEsc3Assgn(dr["sys_autoesc3_assignto"].ToString(), requestid);
                        if (appemailescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc3_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc3_assignto"].ToString(), "", "request", requestid, classid, sqlCmd);
                        }
                    }
                    else
                    {
                        ReqDA.UpdReqEsc3Assgn(requestid);
                    }


                    //assignto group
                    if (dr["sys_autoesc3_assigntogroup"].ToString() != "")
                    {
                        if (appemailescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc3_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "req_autoreassign_esc3_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "request", requestid, classid, sqlCmd);
                                    }
                                }
                            }
                        }
                        ReqDA.UpdReqEsc3AssgnGrp(dr["sys_autoesc3_assigntogroup"].ToString(), requestid);
                    }
                    // This runs for every level 3 row, after any group-specific update.
                    ReqDA.UpdReqEsc3AssgnGrp(requestid);
                }
            }
        }

        #endregion

        /// <summary>
        /// This is the problem version of ProcessReqEsc. It covers resolution and escalation levels
        /// 1 to 3, with no response stage. Emailing is controlled by a separate setting, and the
        /// class id passed to every send is an empty string.
        /// </summary>
        private void ProcessProblemEsc()
        {
            // Emails go out only when this setting is exactly "true". The flag and assignment
            // updates run whatever its value.
            string appemailproblemescflag = GetSettingVal("appemailproblemescflag");
            //Resolution
            DataSet dsOverResl = ProblemDA.GetEscMissReslv();
            if ((dsOverResl != null) && (dsOverResl.Tables.Count > 0))
            {
                foreach (DataRow dr in dsOverResl.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    // The mail command is built for every row, and the same command is shared by
                    // all emails for that problem.
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailproblemescflag == "true")
                    {
                        // A flag of "0" or an empty value, including DBNull, means the problem has
                        // not been emailed at this stage yet.
                        if ((dr["sys_resolve_emailed"].ToString() == "0") ||
                            (dr["sys_resolve_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", dr["sys_resolveemail"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", dr["resolveuserroute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", dr["resolvegrouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_resolveemailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            // The assignee copy goes to the address in the first
                                            // returned user row, and only when that address is not
                                            // empty.
                                            LayUtilDA.SendOutEmail(htSetting, "problem_exp_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Update flag for emailed
                    ProblemDA.UpdProblemReslvEMailed(problemid);

                    if (dr["sys_autoresolve_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_exp_user", dr["sys_email"].ToString(),
                               dr["sys_autoresolve_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                    }
                    // This runs for every row. When no auto-assign user is configured, it receives
                    // an empty string.
                    ProblemDA.UpdProblemAuReslvAssgn(dr["sys_autoresolve_assignto"].ToString(), problemid);

                    if (dr["sys_autoresolve_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            // Group member addresses for problems are looked up through the same
                            // ReqDA query that requests use.
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoresolve_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_exp_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                    }
                    // Like the user update above, this runs for every row and can receive an empty
                    // group value.
                    ProblemDA.UpdProblemAuReslvAssgnGrp(dr["sys_autoresolve_assigntogroup"].ToString(), problemid);
                }
            }

            //Get Missed Esc1
            DataSet dsEsc1 = ProblemDA.GetProblemMissEsc1();
            if ((dsEsc1 != null) && (dsEsc1.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc1.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    //Email
                    if (appemailproblemescflag == "true")
                    {
                        if ((dr["sys_escalate1_emailed"].ToString() == "0") ||
                            (dr["sys_escalate1_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", dr["sys_escalate1email"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", dr["escalate1userroute"].ToString(),
                               createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", dr["escalate1grouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_escalate1emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "problem_esc1_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ProblemDA.UpdProblemEsc1EMailed(problemid);

                    //assignto
                    if (dr["sys_autoesc1_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc1_user", dr["sys_email"].ToString(),
                               dr["sys_autoesc1_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                        // Exactly one of the two Esc1 assignment overloads runs, depending on
                        // whether an auto-assign user is configured.
                        ProblemDA.UpdProblemEsc1Assgn(dr["sys_autoesc1_assignto"].ToString(), problemid);
                    }
                    else
                    {
                        ProblemDA.UpdProblemEsc1Assgn(problemid);
                    }

                    //assignto group
                    if (dr["sys_autoesc1_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc1_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc1_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                        ProblemDA.UpdProblemEsc1AssgnGrp(dr["sys_autoesc1_assigntogroup"].ToString(), problemid);
                    }
                    // This runs for every level 1 problem row, after any group-specific update.
                    ProblemDA.UpdProblemEsc1AssgnGrp(problemid);
                }
            }

            //Get Missed Esc2
            DataSet dsEsc2 = ProblemDA.GetProblemMissEsc2();
            if ((dsEsc2 != null) && (dsEsc2.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc2.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailproblemescflag == "true")
                    {
                        if ((dr["sys_escalate2_emailed"].ToString() == "0") ||
                            (dr["sys_escalate2_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", dr["sys_escalate2email"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", dr["escalate2userroute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", dr["escalate2grouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_escalate2emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {

                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "problem_esc2_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ProblemDA.UpdProblemEsc2EMailed(problemid);

                    //assignto
                    if (dr["sys_autoesc2_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc2_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc2_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                        // Exactly one of the two Esc2 assignment overloads runs, depending on
                        // whether an auto-assign user is configured.
                        ProblemDA.UpdProblemEsc2Assgn(dr["sys_autoesc2_assignto"].ToString(), problemid);
                    }
                    else
                    {
                        ProblemDA.UpdProblemEsc2Assgn(problemid);
                    }

                    //assignto group
                    if (dr["sys_autoesc2_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc2_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc2_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                        ProblemDA.UpdProblemEsc2AssgnGrp(dr["sys_autoesc2_assigntogroup"].ToString(), problemid);
                    }
                    // This runs for every level 2 problem row, after any group-specific update.
                    ProblemDA.UpdProblemEsc2AssgnGrp(problemid);
                }
            }

            //Get Missed Esc3
            DataSet dsEsc3 = ProblemDA.GetProblemMissEsc3();
            if ((dsEsc3 != null) && (dsEsc3.Tables.Count > 0))
            {
                foreach (DataRow dr in dsEsc3.Tables[0].Rows)
                {
                    //Check if overdue emailed
                    string problemid = dr["sys_problem_id"].ToString();
                    SqlCommand sqlCmd = ProblemDA.GetProblemMailCmd(problemid);
                    string createby = dr["sys_username"].ToString();
                    if (appemailproblemescflag == "true")
                    {
                        if ((dr["sys_escalate3_emailed"].ToString() == "0") ||
                            (dr["sys_escalate3_emailed"].ToString() == ""))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", dr["sys_escalate3email"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", dr["escalate3userroute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", dr["escalate3grouproute"].ToString(),
                                createby, "", "problem", problemid, "", sqlCmd);
                            if (dr["sys_escalate3emailassignee"].ToString() == "1")
                            {
                                string assginedTo = dr["sys_assignedto"].ToString();
                                if (assginedTo != "")
                                {
                                    DataSet dsUserInfo = UserDA.GetUserInfo(assginedTo);
                                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                                    {
                                        string email = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtilDA.SendOutEmail(htSetting, "problem_esc3_spec", email,
                                                assginedTo, "", "problem", problemid, "", sqlCmd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update flag for emailed
                    ProblemDA.UpdProblemEsc3EMailed(problemid);

                    //assignto
                    if (dr["sys_autoesc3_assignto"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc3_user", dr["sys_email"].ToString(),
                                dr["sys_autoesc3_assignto"].ToString(), "", "problem", problemid, "", sqlCmd);
                        }
                        // Exactly one of the two Esc3 assignment overloads runs, depending on
                        // whether an auto-assign user is configured.
                        ProblemDA.UpdProblemEsc3Assgn(dr["sys_autoesc3_assignto"].ToString(), problemid);
                    }
                    else
                    {
                        ProblemDA.UpdProblemEsc3Assgn(problemid);
                    }


                    //assignto group
                    if (dr["sys_autoesc3_assigntogroup"].ToString() != "")
                    {
                        if (appemailproblemescflag == "true")
                        {
                            DataSet dsUserInfo = ReqDA.GetReqGrpEMail(dr["sys_autoesc3_assigntogroup"].ToString());
                            if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow dr1 in dsUserInfo.Tables[0].Rows)
                                {
                                    string email = dr1["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtilDA.SendOutEmail(htSetting, "problem_autoreassign_esc3_usergroup", email,
                                            dr1["sys_username"].ToString(), "", "problem", problemid, "", sqlCmd);
                                    }
                                }
                            }
                        }
                        ProblemDA.UpdProblemEsc3AssgnGrp(dr["sys_autoesc3_assigntogroup"].ToString(), problemid);
                    }
                    // This runs for every level 3 problem row, after any group-specific update.
                    ProblemDA.UpdProblemEsc3AssgnGrp(problemid);
                }
            }
        }
        void ImportNode(string strPath,bool isdisable=false)
        {
            string strUserName = htLdapSetting["sys_ldap_user"].ToString();
            string strPwd = htLdapSetting["sys_ldap_pass"].ToString();
            DirectoryEntry ou;
            // An empty configured user name binds with the identity of the running process.
            // Otherwise the stored name and password are used.
            if (strUserName == "")
                ou = new DirectoryEntry(strPath);
            else
                ou = new DirectoryEntry(strPath, strUserName, strPwd);

            try
            {
                // The DirectoryEntry constructor does not bind. RefreshCache forces the
                // bind, so an unreachable path or rejected credentials surfaces here as a
                // COMException (under Mono, the LDAP library's LdapException) instead of
                // partway through the walk.
                ou.RefreshCache();
            }
            catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException || ex is Novell.Directory.Ldap.LdapException)
            {
                WriteImportLog("Cannot connect to:"+strPath);
                if (isdisable) bPresenceFailed = true;
                return;
            }
 
            // The disable pass only collects user names into htADUser and writes nothing to the
            // database. The normal pass creates or updates rows.
            if (!isdisable)         
               ImportNodeUsers(ou);
            else
               ImportNodeUsersDisable(ou);
           
        }

        /// <summary>A group member (a DN of its member attribute) on the group's server, with the directory's credentials.</summary>
        DirectoryEntry MemberEntry(DirectoryEntry deGroup, object member)
        {
            return new DirectoryEntry(deGroup.Path.Substring(0, deGroup.Path.LastIndexOf('/') + 1) + member, deGroup.Username, htLdapSetting["sys_ldap_pass"].ToString());
        }

        void ImportNodeUsers(DirectoryEntry deNode)
        {
            // Schema class names are compared in lower case. A user or organizationalPerson is
            // imported directly. A group is expanded one level through its member attribute. Any other
            // object is treated as a container and walked recursively.
            if ((deNode.SchemaClassName.ToLower() == "user")||(deNode.SchemaClassName.ToLower() == "organizationalperson"))
            {
                ImportUser(deNode);
            }
            else if (deNode.SchemaClassName.ToLower() == "group")
            {
                // The member attribute holds the members' DNs, so each one is opened as a
                // DirectoryEntry before its properties can be read.
                foreach (Object member in (IEnumerable)deNode.Properties["member"])
                {
                    DirectoryEntry memberobj = MemberEntry(deNode, member);
                    ImportUser(memberobj);
                }
            }
            else
            {
                foreach (DirectoryEntry de in deNode.Children)
                {
                    // Only children that OUHasUser accepts are descended into, which keeps the
                    // recursion away from branches it rejects.
                    if (OUHasUser(de))
                    {
                        ImportNodeUsers(de);
                    }
                }
            }

        }



         void ImportNodeUsersDisable(DirectoryEntry deNode)
        {
            if ((deNode.SchemaClassName.ToLower() == "user")||(deNode.SchemaClassName.ToLower() == "organizationalperson"))
            {

                string strUserAttr = "samAccountName";
                // The user-name attribute defaults to samAccountName unless sys_username is mapped
                // to a non-empty attribute. The same rule is used in ImportUser, so both passes
                // key users the same way.
                if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
                    strUserAttr = htMapFld["sys_username"].ToString();
                   string strUsername = "";
                   if (deNode.Properties[strUserAttr].Value == null || deNode.Properties[strUserAttr].Value.ToString() == "")
                        return;

                   strUsername = deNode.Properties[strUserAttr].Value.ToString();
        
                    // Keys are lower-cased so the later comparison against existing accounts
                    // ignores case.
                    htADUser[strUsername.ToLower()] = "true";
            }
            else if (deNode.SchemaClassName.ToLower() == "group")
            {
                foreach (Object member in (IEnumerable)deNode.Properties["member"])
                {
                    DirectoryEntry memberobj = MemberEntry(deNode, member);
                    string strUserAttr = "samAccountName";
                    if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
                        strUserAttr = htMapFld["sys_username"].ToString();
                    string strUsername = "";
                    if (memberobj.Properties[strUserAttr].Value == null || memberobj.Properties[strUserAttr].Value.ToString() == "")
                        continue;

                    strUsername = memberobj.Properties[strUserAttr].Value.ToString();

                    htADUser[strUsername.ToLower()] = "true";
                }
            }
            else
            {
                foreach (DirectoryEntry de in deNode.Children)
                {
                    if (OUHasUser(de))
                    {
                        ImportNodeUsersDisable(de);
                    }
                }
            }

        }

        void ImportUser(DirectoryEntry entry)
        {
            string entryName = Convert.ToString(entry.Properties["samAccountName"].Value);

            // The licence check runs before the email and user-name filters. An entry that fails
            // it is only logged and counted in nLicUser.
            if (!LicenseDA.AddNewUser(htSetting))
            {
                WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + GetSettingVal("appuserterm") + " Limit Is Reached");
                nLicUser += 1;
                return;
            }
            // With sys_filter_emptyemail set to "true", entries without a mail value are skipped
            // and counted in nFilteredUser before any database work.
            if (htLdapSetting["sys_filter_emptyemail"].ToString() == "true")
            {
                if (entry.Properties["mail"].Value == null 
                    || entry.Properties["mail"].Value.ToString() == "")
                {
                    WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
                    nFilteredUser += 1;
                    return;
                }
            }
            string strUserAttr="samAccountName";
            if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
                strUserAttr=htMapFld["sys_username"].ToString();
            string strUsername = "";
            
            if (entry.Properties[strUserAttr].Value == null || entry.Properties[strUserAttr].Value.ToString() == "")
            {
                WriteImportLog("Username of '"+entry.Path+"' was empty.");
                nUsername += 1;
                return;
            }

            strUsername = entry.Properties[strUserAttr].Value.ToString();

            string strEClientId = GetFldVal(entry, "sys_eclient_id");
            string strSiteId = GetFldVal(entry, "sys_siteid");

            // Department and site values are passed through CheckDept and CheckSite only when
            // present. An empty value stays empty and is later written as NULL.
            if (strEClientId != "")
            {
                strEClientId = CheckDept(strEClientId);
            }
            if (strSiteId != "")
            {
                strSiteId = CheckSite(strSiteId);
            }


            // htUser is keyed by lower-case user name, so an existing account matches regardless
            // of the directory's casing.
            if (htUser[strUsername.ToLower()] != null)//need update
            {
                WriteImportLog("Updating " + GetSettingVal("appuserterm") + ": " + strUsername);
                // With no mapping, or only the user name mapped, there is nothing to set. The user
                // is still counted as updated, and no SQL is run.
                if (htMapFld.Count == 0 || ((htMapFld.Count == 1)&&htMapFld["sys_username"] != null))
                {
                    nUpdUser += 1;
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Updated From Active Directory.");
                    WriteImportLog("No fields are mapped to be updated.");
                    return;
                }

                bool bPwdUpd=false;
                string strNewPwd = "";
                string strUpdSql = "UPDATE [user] SET ";
                SqlCommand oUpdCmd = new SqlCommand();
                oUpdCmd.CommandType = CommandType.Text;
                int nParam = 0;
                bool bFirst=true;
                if (dsMapping != null && dsMapping.Tables.Count > 0)
                {

                    foreach (DataRow dr in dsMapping.Tables[0].Rows)
                    {
                        string strUserField = dr["sys_euser_attribute"].ToString();

                        string strVal = GetFldVal(entry, strUserField);
                        // The user name is the WHERE key of the update, so it is never written in
                        // the SET list.
                        if (strUserField == "sys_username")
                        {
                            continue;
                        }
                        // A mapped password is not part of the UPDATE. It is applied afterwards
                        // through UpdUserPass, whether or not the update succeeded.
                        if (strUserField == "sys_userpwd")
                        {
                            bPwdUpd=true;
                            strNewPwd = strVal;
                            continue;
                        }
                        if (strUserField == "sys_eclient_id")
                        {
                            strVal = strEClientId;
                        }

                        if (strUserField == "sys_siteid")
                        {
                            strVal = strSiteId;
                        }
                        if (!bFirst)
                            strUpdSql += ", ";
                        bFirst = false;

                        // An empty value is written as a literal NULL and takes no parameter, so
                        // @fld numbers are only given to non-empty values. Example: email "" and
                        // title "Tech" give "email=NULL, title=@fld0".
                        if (strVal == "")
                            strUpdSql = strUpdSql + strUserField + "=NULL";
                        else
                        {
                            strUpdSql = strUpdSql + strUserField + "=@fld" + nParam;
                            oUpdCmd.Parameters.AddWithValue("@fld" + nParam, strVal);
                            nParam++;
                        }
                    }
                }
                strUpdSql = strUpdSql + " WHERE sys_username=@sys_username_val";
                oUpdCmd.Parameters.AddWithValue("@sys_username_val", strUsername);
                oUpdCmd.CommandText = strUpdSql;

                // With only the user name and password mapped there is no column to set.
                if (bFirst || LayUtilDA.RunSqlCmd(oUpdCmd))
                {
                    nUpdUser += 1;
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Updated From Active Directory ");
                }
                else
                {
                    nError += 1;
                    WriteImportLog("Error during updating " + GetSettingVal("appuserterm") + ": '" + strUsername + "' ");
                }
                WriteImportLog("");
                if (bPwdUpd)
                {
                    UtlDA.UpdUserPass(strUsername, strNewPwd);
                }
            }
            else//need insert
            {
                WriteImportLog("Creating " + GetSettingVal("appuserterm") + ": " + strUsername);

                 // Imported users always get sys_autologin and sys_ntlmlogin set to 1, matching
                 // the leading "1,1" in VALUES.
                 string strInsSql="INSERT INTO [user] (sys_autologin, sys_ntlmlogin";
                 // When sys_username is not mapped, the column is added here and fed from
                 // @sys_username_val. When it is mapped, the loop emits it with the resolved user
                 // name.
                 if (htMapFld["sys_username"] == null)
                 {
                     strInsSql = "INSERT INTO [user] (sys_autologin, sys_ntlmlogin,sys_username";
                 }
                bool bPassExist=false;
                 string strPass="";
                 string strValues = "";
                SqlCommand oInsCmd = new SqlCommand();
                int nParam = 0;
                if (dsMapping != null && dsMapping.Tables.Count > 0)
                {
                    
                    foreach (DataRow dr in dsMapping.Tables[0].Rows)
                    {
                        string strUserField = dr["sys_euser_attribute"].ToString();

                        string strVal = GetFldVal(entry,strUserField);
                        if (strUserField == "sys_userpwd")
                        {
                            bPassExist = true;
                            strPass = strVal;
                            continue;
                        }
                        if (strUserField == "sys_username")
                        {
                            strVal = strUsername;
                        }
                        if (strUserField == "sys_eclient_id")
                        {
                            strVal = strEClientId;
                        }
                        if (strUserField == "sys_siteid")
                        {
                            strVal = strSiteId;
                        }
                        // Every mapped column and value is prefixed with a comma because fixed
                        // columns always come first. Example: mapped email "a@b" and phone "" give
                        // "..., email, phone" and ",@fld0,NULL".
                        strInsSql += ", ";
                        strInsSql += strUserField;
                        if (strVal == "")
                            strValues = strValues + ",NULL";
                        else
                        {
                            strValues = strValues + ",@fld" + nParam;
                            oInsCmd.Parameters.AddWithValue("@fld" + nParam, strVal);
                            nParam++;
                        }
                               
                    }
                }
                // The column list here and the parameter list below must stay in the same order,
                // because the INSERT pairs them by position.
                strInsSql +=
                    ", sys_request_resultset_xml, sys_action_resultset_xml, sys_survey_resultset_xml, sys_selectenduser_resultset_xml, sys_enduserqirequest_xml,sys_problem_resultset_xml,sys_change_resultset_xml";
                strValues += ", @sys_request_resultset_xml, @sys_action_resultset_xml, @sys_survey_resultset_xml, @sys_selectenduser_resultset_xml, @sys_enduserqirequest_xml,@sys_problem_resultset_xml,@sys_change_resultset_xml";
                if (htMapFld["sys_username"] == null)
                {
                    strInsSql = strInsSql + ") VALUES(1,1,@sys_username_val" + strValues+")";
                    oInsCmd.Parameters.AddWithValue("@sys_username_val", strUsername);
                }
                else
                {
                    strInsSql = strInsSql + ") VALUES(1,1" + strValues + ")";
                }
                oInsCmd.CommandText = strInsSql;
                oInsCmd.CommandType = CommandType.Text;
                SqlParameter oParam;
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_request_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
                oInsCmd.Parameters.Add(oParam);
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_action_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");
                oInsCmd.Parameters.Add(oParam);
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_survey_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");
                oInsCmd.Parameters.Add(oParam);
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_selectenduser_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");
                oInsCmd.Parameters.Add(oParam);
                
                // The quick-entry request layout starts from the default request layout, with
                // every result-set field whose name ends in "link" removed.
                string strQIXmlSrc = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
                XmlDocument oQIRessetDoc = new XmlDocument();
                if (strQIXmlSrc != "")
                {
                    oQIRessetDoc.LoadXml(strQIXmlSrc);
                    foreach (XmlElement rootNode in oQIRessetDoc.DocumentElement.ChildNodes)
                    {
                        if (rootNode.Name == "resultset")
                        {
                            // The children are copied into an ArrayList first because removing
                            // nodes while enumerating the live ChildNodes list would skip
                            // siblings.
                            ArrayList alChildNodes = new ArrayList();
                            foreach (XmlNode oChild in rootNode.ChildNodes)
                                alChildNodes.Add(oChild);
                            foreach (XmlElement childNode in alChildNodes)
                            {
                                string strFldName = childNode.Name;
                                if (strFldName.Substring(strFldName.Length - 4) == "link")
                                {
                                    rootNode.RemoveChild(childNode);
                                }

                            }

                        }
                    }
                }
                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_enduserqirequest_xml";
                oParam.Direction = ParameterDirection.Input;
                // When the default request layout is empty, no XML is loaded, and the parameter
                // receives the empty InnerXml.
                oParam.Value = oQIRessetDoc.InnerXml;
                oInsCmd.Parameters.Add(oParam);

                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_problem_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");
                oInsCmd.Parameters.Add(oParam);

                oParam = new SqlParameter();
                oParam.ParameterName = "@sys_change_resultset_xml";
                oParam.Direction = ParameterDirection.Input;
                oParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
                oInsCmd.Parameters.Add(oParam);

                if (LayUtilDA.RunSqlCmd(oInsCmd))
                {
                    nInsUser += 1;
                    htUser[strUsername.ToLower()] = "true";
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Created From Active Directory ");
                }
                else
                {
                    nError+=1;
                    WriteImportLog(GetSettingVal("appuserterm") + ": '" + strUsername + "' Couldn't be Created From Active Directory");
                }
                WriteImportLog("");
                // The password is set after the insert even if the insert failed. sys_def_pass is
                // used when no password attribute is mapped.
                if (!bPassExist)
                {
                    strPass =htLdapSetting["sys_def_pass"].ToString();
                }
                UtlDA.UpdUserPass(strUsername, strPass);

                // Every newly created user is granted each request class listed in
                // dtReqClass2NewUser.
                if (dtReqClass2NewUser != null)            
                {
                    foreach (DataRow dr in dtReqClass2NewUser.Rows)
                    {
                        UserDA.AddReqClass2User(strUsername, dr["sys_requestclass_id"].ToString());

                    }
                }
            }
            
        }

        public void RemoveOldFiles()
        {
            DateTime dtNow = DateTime.Now;
            // Cleanup runs only on the 1st of the month between 01:00 and 01:14. The caller must
            // poll at least every 15 minutes to hit the window, and polling more often can repeat
            // the run, which only deletes again.
            if (!(dtNow.Day == 1 && dtNow.Hour == 1 && dtNow.Minute < 15))
                return;
            RemoveFilesInFoler(strAppRoot + "ChartImages\\");
            RemoveFilesInFoler(strAppRoot + DataCommon.DataFolder + "Export\\");
            RemoveMainAttach(strAppRoot + DataCommon.DataFolder + "MailIn\\");
        }

        /// <summary>
        /// Attachment subfolders are named by mail id. Any subfolder whose id is not in the current
        /// inbound mail list is deleted. If the list comes back null or empty, every subfolder is
        /// removed.
        /// </summary>
        void RemoveMainAttach(string strFolderPath)
        {
            DataSet dsInMails = MailDA.GetAllInMail();
            Hashtable htMailIDs = new Hashtable();
            if (dsInMails != null && dsInMails.Tables.Count > 0 && dsInMails.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsInMails.Tables[0].Rows)
                {
                    htMailIDs[dr["sys_mail_id"].ToString()] = "true";
                }
            }

            try
            {
                if (!Directory.Exists(strFolderPath))
                    return;

                DirectoryInfo di = new DirectoryInfo(strFolderPath);
                foreach (DirectoryInfo subdi in di.GetDirectories())
                {
                    if (htMailIDs[subdi.Name] == null)
                    {
                        try
                        {
                            // Delete failures are swallowed per folder, so one locked folder does
                            // not stop the rest.
                            subdi.Delete(true);
                        }
                        catch (Exception ex)
                        {
                            string strEx = ex.Message;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;

            }
        }

        void RemoveFilesInFoler(string strFolderPath)
        {
            try
            {
                if (!Directory.Exists(strFolderPath))
                    return;

                DirectoryInfo di = new DirectoryInfo(strFolderPath);
                foreach (FileInfo subFile in di.GetFiles())
                {
                    // The age limit is one calendar month from creation time. Example: a file
                    // created on 31 January expires after 28 or 29 February, when AddMonths clamps
                    // the day.
                    if (subFile.CreationTime.AddMonths(1) < DateTime.Now)
                    {
                        subFile.Delete();
                    }
                }
            }
            catch
            {

            }
        }

        void ProcessFlatFileImport()
        {
            DataTable dtImp = UtlDA.GetAutoImpExternalFlatFileList();
            if (dtImp != null && dtImp.Rows.Count > 0)
            {
                foreach (DataRow dr in dtImp.Rows)
                {
                    ImportFlatFileById(dr);
                }
            }
        }

        void ImportFlatFileById(DataRow dr)
        {
            // This local htSetting holds only the flat-file definition and hides the field of the
            // same name inside this method. ProcessFlatFileLine still reads the field for its user
            // terms.
            Hashtable htSetting = new Hashtable();
            string strId = dr["sys_flatfile_id"].ToString();
            htSetting["sys_name"] = dr["sys_name"].ToString();
            htSetting["sys_pickupfolder"] = dr["sys_pickupfolder"].ToString();
            htSetting["sys_delimiter"] = dr["sys_delimiter"].ToString();
            htSetting["sys_lsd_tablename"] = dr["sys_lsd_tablename"].ToString();

            string strFilePath = htSetting["sys_pickupfolder"].ToString();

            if (!Directory.Exists(strFilePath))
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "ImportFlatFileById",
                    "'" + htSetting["sys_name"] + "' Pickup Folder doesn't exist.", DateTime.Now);
                return;
            }
            DataTable dtMap = UtlDA.GetExternalFlatFileMapping(strId);
            if (dtMap == null || dtMap.Rows.Count <= 0)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "ImportFlatFileById",
                    "'" + htSetting["sys_name"] + "' No mapping fiels.", DateTime.Now);
                return;
            }
            // The local htMapFld hides the directory mapping field. It only records which table
            // columns this flat file maps.
            Hashtable htMapFld = new Hashtable();
            foreach (DataRow oMapDr in dtMap.Rows)
            {
                htMapFld[oMapDr["sys_lsd_field"].ToString()] = "true";
            }
            bool bChkPK = false;

            string strTbl = htSetting["sys_lsd_tablename"].ToString();
            string strTblPK = LayUtilDA.GetTablePK(strTbl);
            Hashtable htTblData = new Hashtable();
            int nPKPos = -1;
            if (strTblPK != "")
            {
                DataTable dtTbl = LayUtilDA.GetTableAllData(strTbl);
                if (dtTbl != null && dtTbl.Rows.Count > 0)
                {
                    foreach (DataRow dr1 in dtTbl.Rows)
                    {
                        // Existing keys are stored as their string form and later matched against
                        // the raw text from the file, so the match is exact and case-sensitive.
                        htTblData[dr1[strTblPK].ToString()] = "true";                        
                    }
                }
                if (htMapFld[strTblPK] != null)
                {
                    bChkPK = true;
                }
                // nPKPos is the index of the mapping row for the key. File columns are matched to
                // mapping rows by position, so the column order in the file must follow the
                // mapping rows.
                for (int i = 0; i < dtMap.Rows.Count; i++)
                {
                    if (dtMap.Rows[i]["sys_lsd_field"].ToString().ToLower() == strTblPK)
                    {
                        nPKPos = i;
                        break;
                    }
                }
            }

            try
            {
                DirectoryInfo di = new DirectoryInfo(strFilePath);
                foreach (FileInfo subFile in di.GetFiles())
                {
                    // Import history is keyed by full path plus last write time. The file is
                    // deleted afterwards whether or not it was imported this run. An exception
                    // ends the loop for the remaining files in the folder.
                    if (!UtlDA.FlatFileImported(subFile.FullName, subFile.LastWriteTime))
                    {
                        ImportFlatFile(strId, subFile.FullName, 
                            bChkPK,strTblPK,nPKPos,htSetting,htTblData, dtMap);
                        UtlDA.InsFlatFileImportHistory(subFile.FullName, subFile.LastWriteTime);
                    }
                    System.IO.File.Delete(subFile.FullName);
                }
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "ImportFlatFileById", ex.Message, DateTime.Now);
            }

        }

        void ImportFlatFile(string strId, string strFileName,
            bool bChkPK,string strTblPK,int nPKPos,
            Hashtable htFlatFileSetting,Hashtable htDbData,DataTable dtMapping)
        {
 
            int nTotalRecords = 0;
            int nSucRecords = 0;
            int nFailRecords = 0;

            // Any earlier log is closed first, so each imported file gets its own log. The tick
            // count in the name keeps the names distinct.
            CloseFlatFileLogFile();
            OpenFlatFileLogFile(strId);

            WriteFlatFileImportLog("Flat File: '" + htFlatFileSetting["sys_name"] + "' Import Begin At: " + DateTime.Now.ToString());
            WriteFlatFileImportLog("Begun By: Background Process");
            WriteFlatFileImportLog("");

            FileInfo fiFlat = new System.IO.FileInfo(strFileName);

            using (FileStream fsFlatFile = fiFlat.OpenRead())
            {
                StreamReader streamFile = new StreamReader(fsFlatFile);
                while (!streamFile.EndOfStream)
                {

                    nTotalRecords += 1;
                    string strRecord = streamFile.ReadLine();
                    if (ProcessFlatFileLine(strRecord, bChkPK, strTblPK, nPKPos, htFlatFileSetting, htDbData,dtMapping))
                    {
                        nSucRecords += 1;                        
                    }
                    else
                    {
                        nFailRecords += 1;
                    }
                }

                WriteFlatFileImportLog(nTotalRecords.ToString() + " lines were proccessed");
                WriteFlatFileImportLog(nSucRecords.ToString() + " lines were imported successfully");
                WriteFlatFileImportLog(nFailRecords.ToString() + " lines failed to imported");
                WriteFlatFileImportLog("");


                WriteFlatFileImportLog("Flat File Import Complete At: " + DateTime.Now.ToString());

                CloseFlatFileLogFile();

            }
        }

        void OpenFlatFileLogFile(string strId)
        {

            string strFileName = "FlatFile" + strId + "_" + DateTime.Now.Ticks.ToString() + ".txt";
            string strLogFolder = strAppRoot + DataCommon.ExportFolder;
            fiFile = new FileInfo(strLogFolder + strFileName);
            // If the name already exists, OpenWrite writes from the start without truncating, so
            // longer old content would remain after the new text.
            if (!fiFile.Exists)
            {
                swFile = fiFile.CreateText();
                fsFile = null;
            }
            else
            {
                fsFile = fiFile.OpenWrite();
                swFile = new StreamWriter(fsFile);

            }
        }

        void CloseFlatFileLogFile()
        {
            if (swFile != null)
            {
                swFile.Close();
                swFile = null;
            }
            if (fsFile != null)
            {
                fsFile.Close();
                fsFile = null;
            }

        }

        bool ProcessFlatFileLine(string strLine, 
            bool bChkPK, string strTblPK, int nPKPos, Hashtable htFlatFileSetting, Hashtable htDbData,DataTable dtMapping)
        {
            
            string strDelimiter = htFlatFileSetting["sys_delimiter"].ToString();
            // Only the first character of sys_delimiter splits the line. No quoting is handled, so
            // a delimiter inside a value splits that value.
            string[] strFlds = strLine.Split(strDelimiter.ToCharArray()[0]);
            bool bNew = true;
            string strPKVal="";
            // Without a key check, every line is treated as new and inserted.
            if (bChkPK && strFlds.Length> nPKPos)
            {
                if (htDbData[strFlds[nPKPos]] != null)
                {
                    bNew = false;
                }
                strPKVal=strFlds[nPKPos];
            }

            string strTable = htFlatFileSetting["sys_lsd_tablename"].ToString().ToLower();
            if (bNew)
            {

                if (strTable == "euser" && !CheckEUserLicense())
                {
                    WriteFlatFileImportLog(htSetting["appenduserterm"] + " couldn't be Created Because " + htSetting["appenduserterm"] + " Limit Is Reached");

                    return false;

                }
                if (strTable == "user" && !CheckUserLicense())
                {
                    WriteFlatFileImportLog(htSetting["appuserterm"] + " couldn't be Created Because " + htSetting["appuserterm"] + " Limit Is Reached");

                    return false;

                }


                string strInsSql = "INSERT INTO [" + strTable + "](";
                string strInsVal="";
                SqlCommand oInsCmd = new SqlCommand();
                oInsCmd.CommandType = CommandType.Text;
                bool bFirst=true;
                for (int i = 0; i < strFlds.Length && i < dtMapping.Rows.Count; i++)
                {
                    string strVal = strFlds[i];
                    // On insert, empty fields are left out so column defaults apply. On update,
                    // empty fields are set to NULL.
                    if (strVal == "")
                        continue;
                    // Field i maps to mapping row i. Fields beyond the mapping rows are ignored.
                    string strLsdField= dtMapping.Rows[i]["sys_lsd_field"].ToString();
                    // Password columns are never taken from flat files, on insert or update.
                    if (strLsdField == "sys_euserpwd" || strLsdField == "sys_userpwd")
                    {
                        continue;
                    }
                    if (!bFirst)
                    {
                        strInsSql += ", ";
                        strInsVal += ", ";
                    }
                    bFirst = false;

                    strInsSql += strLsdField;
                    strInsVal = strInsVal + "@" + strLsdField;

                    oInsCmd.Parameters.AddWithValue("@" + strLsdField, strVal);
                }
                strInsSql += ") VALUES (";
                strInsVal += ")";
                oInsCmd.CommandText = strInsSql + strInsVal;
                bool bRtnIns=LayUtilDA.RunSqlCmd(oInsCmd);
                if (bRtnIns)
                {
                    WriteFlatFileImportLog("Data was imported to database: " + strLine);
                    if (bChkPK && strFlds.Length > nPKPos)
                    {
                        // The new key is added to the in-memory set, so a later line with the same
                        // key in this run becomes an update.
                        htDbData[strFlds[nPKPos]] = "true";
                        return bRtnIns;
                    }
                }
                else
                {
                    WriteFlatFileImportLog("Failed to create new data in database. Please check system log file. Data:" + strLine);
                }
                return bRtnIns;
            }
            else
            {
                string strUpdSql = "UPDATE [" + strTable + "] SET ";
                SqlCommand oUpCmd = new SqlCommand();
                oUpCmd.CommandType = CommandType.Text;
                bool bFirst=true;
                for (int i = 0; i < strFlds.Length && i < dtMapping.Rows.Count; i++)
                {
                    string strVal = strFlds[i];
                    string strLsdField = dtMapping.Rows[i]["sys_lsd_field"].ToString().ToLower();

                    // The key column is left out of the SET list because it is the WHERE
                    // condition.
                    if (strLsdField== strTblPK)
                    {
                        continue;
                    }

                    if (strLsdField == "sys_euserpwd" || strLsdField == "sys_userpwd")
                    {
                        continue;
                    }
                    if (!bFirst)
                    {
                        strUpdSql += ", ";
                    }
                    bFirst = false;

                    strUpdSql = strUpdSql + strLsdField + "=@" + strLsdField;

                    if (strVal != "")
                    {
                        oUpCmd.Parameters.AddWithValue("@" + strLsdField, strVal);
                    }
                    else
                    {
                        oUpCmd.Parameters.AddWithValue("@" + strLsdField, DBNull.Value);
                    }
 

                }
                oUpCmd.CommandText = strUpdSql + " WHERE " + strTblPK + "=@" + strTblPK;

                oUpCmd.Parameters.AddWithValue("@" + strTblPK, strPKVal);

                bool bRtnUpd = LayUtilDA.RunSqlCmd(oUpCmd);
                if (bRtnUpd)
                {
                    WriteFlatFileImportLog("Data was updated: " + strLine);
                    return bRtnUpd;
                }
                else
                {
                    WriteFlatFileImportLog("Failed to update data in database. Please check system log file.");
                    return bRtnUpd;
                }
            }
        }


        bool CheckEUserLicense()
        {
            return LicenseDA.AddNewEUser(htSetting);
        }

        bool CheckUserLicense()
        {

            return LicenseDA.AddNewUser(htSetting);

        }

        void WriteFlatFileImportLog(string strMsg)
        {
            if (swFile != null)
                swFile.WriteLine(strMsg);
        }

        /// <summary>
        /// Emails go out for due actions and callbacks. Users with an active session get no email,
        /// but their items are still marked as notified.
        /// </summary>
        void ProcessReminder()
        {
            DataSet dsRemd = TaskDA.GetRemdTasks();
            DataSet dsRemdCb =TaskDA.GetRemdCallback();
            if ((dsRemd == null || dsRemd.Tables.Count <= 0 ||dsRemd.Tables[0].Rows.Count <= 0)
                && (dsRemdCb==null ||dsRemdCb.Tables.Count <= 0 ||dsRemdCb.Tables[0].Rows.Count <= 0))
            {

                return;
            }

            DataSet dsUsers = ReqDA.GetUsersInSession();
            Hashtable htUserQi = new Hashtable();
            if (dsUsers != null && dsUsers.Tables.Count > 0 && dsUsers.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsUsers.Tables[0].Rows)
                {
                    htUserQi[dr["sys_username"].ToString()] = "true";
                }
            }
            if (dsRemd != null && dsRemd.Tables.Count > 0 && dsRemd.Tables[0].Rows.Count > 0)
            {
                string strUserActRemd = GetSettingVal("appemailuseractionremind");
                string strProblemActRemd = GetSettingVal("appemailproblemuseractionremind");
                string strChangeActRemd = GetSettingVal("appemailchangeuseractionremind");
                foreach (DataRow dr in dsRemd.Tables[0].Rows)
                {

                    string strActionId = dr["sys_action_id"].ToString();
                    string strReqId = dr["sys_request_id"].ToString();
                    string strProblemId = dr["sys_problem_id"].ToString();
                    string strChangeId = dr["sys_change_id"].ToString();

                    if (dr["sys_email"].ToString() != ""
                    && htUserQi[dr["sys_username"].ToString()] == null)
                    {
                        // When several options apply, the problem reminder is tried first, then
                        // the change reminder, then the request reminder. Only one email is sent
                        // per row.
                        if (strProblemActRemd == "true" && LayUtilDA.IsNumeric(strProblemId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "actionproblem_due_notify", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "problem", strProblemId, "", ReqDA.GetProblemActionMailCmd(strActionId));
                        }
                        else if (strChangeActRemd == "true" && LayUtilDA.IsNumeric(strChangeId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "actionchange_due_notify", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "change", strChangeId, "", ReqDA.GetChgActionMailCmd(strActionId));
                        }
                        else if (strUserActRemd == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "action_due_notify", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "request", strReqId, dr["sys_requestclass_id"].ToString(), ReqDA.GetReqActionMailCmd(strActionId));
                        }

                    }

                    // Each row is marked notified whether or not an email was sent, so a due
                    // action is processed only once.
                    TaskDA.UpdTaskNotified(dr["sys_action_id"].ToString(), DateTime.Now);


                }
            }

            if (dsRemdCb != null && dsRemdCb.Tables.Count > 0 && dsRemdCb.Tables[0].Rows.Count > 0)
            {
                string strPrompt = GetSettingVal("callbackprompt");
                string strProblemCbPrt = GetSettingVal("callbackproblemprompt");
                string strChangeCbPrt = GetSettingVal("callbackchangeprompt");
                foreach (DataRow dr in dsRemdCb.Tables[0].Rows)
                {

                    string strCallbackId = dr["sys_callback_id"].ToString();
                    string strReqId = dr["sys_request_id"].ToString();
                    string strProblemId = dr["sys_problem_id"].ToString();
                    string strChangeId = dr["sys_change_id"].ToString();
                    if (dr["sys_email"].ToString() != ""
                    && htUserQi[dr["sys_username"].ToString()] == null)
                    {
                        if (strProblemCbPrt == "true" && LayUtilDA.IsNumeric(strProblemId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "callbackproblem_prompt", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "problem", strProblemId, "", ReqDA.GetProblemCallbackMailCmd(strCallbackId));
                        }
                        else if (strChangeCbPrt == "true" && LayUtilDA.IsNumeric(strChangeId))
                        {
                            LayUtilDA.SendOutEmail(htSetting, "callbackchange_prompt", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "change", strChangeId, "", ReqDA.GetChgCallbackMailCmd(strCallbackId));
                        }
                        else if (strPrompt == "true")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "callback_prompt", dr["sys_email"].ToString(), dr["sys_username"].ToString(), "", "request", strReqId, dr["sys_requestclass_id"].ToString(), ReqDA.GetReqCallbackMailCmd(strCallbackId));
                        }

                    }

                    // Each callback is likewise marked notified after one pass, sent or not.
                    TaskDA.UpdCallbackNotified(dr["sys_callback_id"].ToString());


                }
            }
        }

        string GetLSDAppName()
        {
            string strAppName = "";
            AppSettingsReader configurationAppSettings = new AppSettingsReader();
            // With MultipleInstance set to "true", the name comes from the AppName setting in the
            // configuration file. Otherwise it is read from the registry.
            if (configurationAppSettings.GetValue("MultipleInstance",
                    typeof(System.String)).ToString() == "true")
            {
                strAppName = configurationAppSettings.GetValue("AppName", typeof(System.String)).ToString().Trim();

            }
            else
            {
                try
                {
                    Microsoft.Win32.RegistryKey bhlm = Microsoft.Win32.Registry.LocalMachine;

                    Microsoft.Win32.RegistryKey software;
                    // The Wow6432Node key is tried first, then the native key. The keys are opened
                    // writable, so missing write rights raise an error that the catch turns into
                    // an empty name.
                    software = bhlm.OpenSubKey("SOFTWARE\\Wow6432Node\\Renralio Technology, Inc.\\Renralio ServiceDesk", true);
                    if (software == null)
                        software = bhlm.OpenSubKey("SOFTWARE\\Renralio Technology, Inc.\\Renralio ServiceDesk", true);
                    if (software != null)
                        strAppName = software.GetValue("AppName", "PriteTix").ToString();

                    strAppName = strAppName.Trim();
                }
                catch
                {

                }
            }

            return strAppName;
        }



        private string AccessTokenStr = "";

        private void ReceiveEmailWebDav()
        {
            System.Net.ICredentials credentials = new System.Net.NetworkCredential("USERNAME", "PASSWORD");

            Independentsoft.Webdav.Exchange.Resource resource = new Independentsoft.Webdav.Exchange.Resource(new Independentsoft.Webdav.Exchange.WebdavSession(credentials) { UserMailbox = "https://owa.mailhost.example/exchange/user@mailhost.example" });
            Independentsoft.Webdav.Exchange.Mailbox mailBox = resource.Mailbox;

            Independentsoft.Webdav.Exchange.PropertyName[] propertyNames = new Independentsoft.Webdav.Exchange.PropertyName[] { Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass };
            Independentsoft.Webdav.Exchange.Sql.Select select = new Independentsoft.Webdav.Exchange.Sql.Select(propertyNames);

            Independentsoft.Webdav.Exchange.Sql.From from = new Independentsoft.Webdav.Exchange.Sql.From(mailBox.Inbox);

            Independentsoft.Webdav.Exchange.Sql.Where where = new Independentsoft.Webdav.Exchange.Sql.Where();
            Independentsoft.Webdav.Exchange.Sql.Condition condition = new Independentsoft.Webdav.Exchange.Sql.Condition(Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass, Independentsoft.Webdav.Exchange.Sql.Operator.Eq, Independentsoft.Webdav.Exchange.ContentClassType.Message);
            
            where.Add(condition);
            
            Independentsoft.Webdav.Exchange.Sql.SqlQuery sqlQuery = new Independentsoft.Webdav.Exchange.Sql.SqlQuery(select, from, where);
            // Only the content class is requested, so each record carries its address and the
            // message itself is fetched by that address below.
            Independentsoft.Webdav.Exchange.SearchResult result = new Independentsoft.Webdav.Exchange.SearchResult(resource.Search(sqlQuery), propertyNames);

            // Index i numbers the saved files, so message files follow the order of the search
            // results.
            for (int i = 0; i < result.Record.Length; i++)
            {
                string address = result.Record[i].Address;
                Console.WriteLine("messageUrl=" + address);
                // FileMode.Create replaces a file left by an earlier run over the same inbox.
                FileStream fileStream = new FileStream(@"c:\temp\message" + i + ".eml", FileMode.Create);
                
                Stream inputStream = resource.GetInputStream(address);
                byte[] buffer = new byte[4096];

                int count = 0;
                // Read returns 0 only at end of stream; writing exactly count bytes keeps a short
                // final read from copying stale buffer bytes.
                while ((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, count);
                }

                fileStream.Close();
                inputStream.Close();

                Independentsoft.Webdav.Exchange.Attachment[] attachments = resource.GetAttachment(address);

                Independentsoft.Webdav.Exchange.ContentClass.Message message = resource.GetMessage(address);
                string body = message.Body;
                string htmlBody = message.HtmlBody;

                for (int j = 0; j < attachments.Length; j++)
                {
                    Independentsoft.Webdav.Exchange.Attachment file = attachments[j];

                    string fileUrl = attachments[j].Address;
                    string fileName = attachments[j].FileName;
                    if (fileName == null)
                    {
                        // When the server gives no file name, the last segment of the attachment
                        // URL is used; with no slash, LastIndexOf returns -1 and the whole URL is
                        // taken.
                        fileName = fileUrl.Substring(fileUrl.LastIndexOf("/") + 1);
                    }
                    // Path.GetFileName strips any directory part, so a name like "a/b.txt" is
                    // written as "b.txt" directly under c:\temp.
                    fileName = Path.GetFileName(fileName);
                    // Attachments from different messages share c:\temp, so of two attachments
                    // with the same name the second replaces the first.
                    fileStream = new FileStream(@"c:\temp\" + fileName, FileMode.Create);

                    inputStream = resource.GetInputStream(attachments[j].Address);
                    buffer = new byte[2048];
                    count = 0;

                    while ((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fileStream.Write(buffer, 0, count);
                    }

                    fileStream.Close();
                    inputStream.Close();
                }
            }
        }

        private StringBuilder Results = new StringBuilder();


        private bool EmailNotExists = true;
        private string MailId = "";
        private string MessageId = "";
        private string MailFromName = "";
        private string MailEmail = "";
        private string MailStr = "";
        public string strAppRoot = "";

        private bool bEUserEmail = true;
        

        #region Members written from their callers (SMTP sending, new requests from mail, escalation, closing)

        /// <summary>
        /// Web address of the application (stored by the web application's sign-in in
        /// admin.ap_serverpath), which the inline-image links of stored mails start with.
        /// </summary>
        private string GetServerPath()
        {
            return LayUtilDA.GetRecFromTbl("admin", "ap_serverpath", "sys_admin_id", "sys_admin_value").Trim();
        }

        /// <summary>
        /// Sends a queued mail through an SMTP server. Same queue rules as the other overloads: the
        /// row is deleted on success, the error text is stored on it on failure. Inline images
        /// under the MailInlineImage folder and the signature images are sent as inline parts.
        /// </summary>
        private bool SendMail(string strId, string strFromMail, string strFromName, string strTo, string strSubject, string strBody,
            string strServer, int nPort, bool bSSL, string strReplyTo, string strUser, string strPass, string strSignatureUser)
        {
            System.Net.Mail.MailMessage objMail = new System.Net.Mail.MailMessage();
            try
            {
                objMail.From = new System.Net.Mail.MailAddress(strFromMail, strFromName);
                foreach (string item in strTo.Split(';'))
                {
                    string strTemp = item.Trim();
                    if (strTemp == "")
                        continue;
                    try
                    {
                        objMail.To.Add(strTemp);
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "SendMail bad address '" + strTemp + "'. Detail:" + ex.Message, DateTime.Now);
                    }
                }
                if (strReplyTo != "")
                    objMail.ReplyToList.Add(strReplyTo);
                objMail.IsBodyHtml = true;
                objMail.Subject = strSubject.Replace('\r', ' ').Replace('\n', ' ');
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Bad mail header. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                if (!MailDA.UpdMail(strId, ex.Message))
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
                return false;
            }

            // Inline images stored under the MailInlineImage folder go with the mail and are
            // referenced by content id.
            string strREF = GetServerPath() + "/" + DataCommon.DataFolderName + "/MailInlineImage/";
            int intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);
            while (intOff != -1)
            {
                string strSecondPart = strBody.Substring(intOff);
                int intOff1 = strSecondPart.IndexOf("\"");
                if (intOff1 == -1)
                    break;
                string strRef1 = strSecondPart.Substring(0, intOff1);
                string file = GetInlineImgPhysicalPath(strRef1);
                string strCid = "";
                if (File.Exists(file))
                {
                    System.Net.Mail.Attachment objImg = new System.Net.Mail.Attachment(file);
                    objImg.ContentDisposition.Inline = true;
                    objMail.Attachments.Add(objImg);
                    strCid = "cid:" + objImg.ContentId;
                }
                strBody = strBody.Replace(strRef1, strCid);
                intOff = strBody.IndexOf(strREF, StringComparison.OrdinalIgnoreCase);
            }

            DataSet objAttDS = MailDA.GetMailAttach(strId);
            if (objAttDS != null && objAttDS.Tables.Count > 0)
            {
                foreach (DataRow dr in objAttDS.Tables[0].Rows)
                {
                    string strFileName = dr["sys_mail_attach_filename"].ToString();
                    string strContType = strFileName.ToLower().EndsWith(".pdf") ? "application/pdf" : "application/octet-stream";
                    try
                    {
                        objMail.Attachments.Add(new System.Net.Mail.Attachment(strFileName, strContType));
                    }
                    catch (Exception ex)
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to add attachments. FileName is: '" + strFileName + "', Id:" + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
                    }
                }
            }

            // The signature of the signature user follows the body; its images go inline.
            try
            {
                if (strSignatureUser != "")
                {
                    DataSet objUDS = UserDA.GetUserInfo(strSignatureUser);
                    if (objUDS != null && objUDS.Tables.Count > 0 && objUDS.Tables[0].Rows.Count > 0)
                    {
                        string strRest = objUDS.Tables[0].Rows[0]["sys_emailsignature"].ToString();
                        if (strRest != "")
                        {
                            string strNew = "";
                            int intImg = strRest.IndexOf("<img");
                            while (intImg != -1)
                            {
                                strNew += strRest.Substring(0, intImg);
                                strRest = strRest.Substring(intImg);
                                int intStart = strRest.IndexOf("src=\"") + 5;
                                int intEnd = strRest.IndexOf("\"", intStart + 1);
                                string file = GetImgPhysicalPath(strRest.Substring(intStart, intEnd - intStart));
                                string strSNO = "cid:Missing";
                                if (File.Exists(file))
                                {
                                    System.Net.Mail.Attachment objImg = new System.Net.Mail.Attachment(file);
                                    objImg.ContentDisposition.Inline = true;
                                    objMail.Attachments.Add(objImg);
                                    strSNO = "cid:" + objImg.ContentId;
                                }
                                strNew += strRest.Substring(0, intStart) + strSNO;
                                strRest = strRest.Substring(intEnd);
                                intImg = strRest.IndexOf("<img");
                            }
                            strBody = strBody + "<br />" + strNew + strRest;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Error in Signature. Mail Id is: " + strId + ". Detail:" + ex.Message, ex, DateTime.Now);
            }
            objMail.Body = strBody;

            string strError = "";
            try
            {
                System.Net.Mail.SmtpClient objSmtp = new System.Net.Mail.SmtpClient(strServer, nPort);
                objSmtp.EnableSsl = bSSL;
                if (strUser != "")
                    objSmtp.Credentials = new System.Net.NetworkCredential(strUser, strPass);
                objSmtp.Send(objMail);
                objMail.Dispose();
                if (!MailDA.DelMail(strId))
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to delete mails sent out sucessfully. Mail Id is: " + strId, DateTime.Now);
                MailDA.ClearMailAttachment(strId);
                return true;
            }
            catch (Exception ex)
            {
                strError = ex.Message + (ex.InnerException != null ? " " + ex.InnerException.Message : "");
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to send out mail, Id:" + strId + ". Detail:" + strError, ex, DateTime.Now);
            }
            objMail.Dispose();
            if (!MailDA.UpdMail(strId, strError))
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to update mails status. Mail Id is: " + strId, DateTime.Now);
            return false;
        }

        /// <summary>
        /// Turns an incoming mail of a known end user into a new request. The keyword table may
        /// set type, class and status; the enabled request business rules (CheckBusinessRule, run
        /// on htMailVal) may set any field and win over the keywords. The mail is removed once the
        /// request is saved.
        /// </summary>
        private bool ProcessAsRequest(DataRow drMailIn)
        {
            string strMailId = drMailIn["sys_mail_id"].ToString();
            string strSubject = LayUtilDA.RmvSubjectPrefix(drMailIn["sys_mail_subject"].ToString());
            if (strSubject.Length > 255) { strSubject = strSubject.Substring(0, 255); }
            string strDesc = drMailIn["sys_mail_body"].ToString();
            string strTypeId = "", strClassId = "", strKeywordStatus = "";

            DataSet dsKeywords = ReqDA.GetItemInfo("");
            if (dsKeywords != null && dsKeywords.Tables.Count > 0)
            {
                foreach (string strText in new string[] { strSubject, strDesc })
                {
                    foreach (DataRow drKey in dsKeywords.Tables[0].Rows)
                    {
                        string strKey = drKey["sys_keyword"].ToString();
                        bool bFound = drKey["sys_casesensitive"].ToString() == "1" ? strText.Contains(strKey) : strText.ToLower().Contains(strKey.ToLower());
                        if (strKey != "" && bFound)
                        {
                            strTypeId = drKey["sys_requesttype_id"].ToString();
                            strClassId = drKey["sys_requestclass_id"].ToString();
                            strKeywordStatus = drKey["sys_request_status"].ToString();
                            break;
                        }
                    }
                    if (strTypeId != "" || strClassId != "" || strKeywordStatus != "")
                        break;
                }
            }

            if (drMailIn["sys_mail_html"].ToString() != "true")
            {
                strDesc = strDesc.Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
            }

            DataRow drEUser = dsMailEUser.Tables[0].Rows[0];
            string strEUser = drEUser["sys_eusername"].ToString();
            string strSiteId = drMailIn["sys_siteid"].ToString();
            if (strSiteId == "")
                strSiteId = drEUser["sys_siteid"].ToString();
            string strReqDate = drMailIn["sys_mail_date"].ToString();
            if (strReqDate == "")
                strReqDate = DateTime.Now.ToString();

            bEUserEmail = true;
            htMailVal = new Hashtable();
            htMailVal["sys_requestclass_id"] = strClassId != "" ? strClassId : GetSettingVal("appdefaultreqclass");
            htMailVal["sys_requesttype_id"] = strTypeId;
            htMailVal["sys_problemsummary"] = strSubject;
            htMailVal["sys_problemdesc"] = strDesc;
            htMailVal["sys_eusername"] = strEUser;
            htMailVal["sys_siteid"] = strSiteId;
            htMailVal["sys_requeststatus"] = strKeywordStatus;
            htMailVal["sys_email"] = drMailIn["sys_mail_fromemail"].ToString();
            CheckBusinessRule();

            Func<string, string, string> brVal = (strField, strDefault) => htBRVal[strField] != null ? htBRVal[strField].ToString() : strDefault;
            string strAssetId = "", strAssetLoc = "";
            DataSet dsAsset = ReqDA.GetEUserReqLastAssetDS(strEUser);
            if (dsAsset != null && dsAsset.Tables.Count > 0 && dsAsset.Tables[0].Rows.Count > 0)
            {
                strAssetId = dsAsset.Tables[0].Rows[0]["sys_asset_id"].ToString();
                strAssetLoc = dsAsset.Tables[0].Rows[0]["sys_asset_location"].ToString();
            }

            bool bSaved = SaveNewReq2DB(strMailId, brVal("sys_requestclass_id", strClassId), strEUser, brVal("sys_siteid", strSiteId), strReqDate,
                brVal("sys_requesttype_id", strTypeId), strSubject, strDesc, brVal("sys_requestpriority", ""),
                brVal("sys_assignedto", ""), brVal("sys_assignedtoanalgroup", ""), brVal("sys_ownedby", ""),
                brVal("sys_asset_id", strAssetId), brVal("sys_asset_location", strAssetLoc),
                brVal("sys_impact", ""), brVal("sys_urgency", ""), brVal("sys_itservice", ""), strEUser, brVal("sys_requeststatus", strKeywordStatus));
            if (bSaved)
            {
                MailDA.DelMailIn(strMailId);
            }
            else
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to create request from mail '" + strMailId + "'", DateTime.Now);
            }
            return bSaved;
        }

        /// <summary>
        /// Finishes the closing of requests that were put into a closed status (suspend 2) without
        /// a close date, for example by a mail keyword or a business rule: stamps the close date and
        /// closes spawned requests with them when "requestspawnclose" is on. The close notices
        /// were sent when the status changed.
        /// </summary>
        private void ProcessAutoCloseEmail()
        {
            DataSet ds = LayUtilDA.GetDSSQL("SELECT request.sys_request_id FROM request INNER JOIN status ON request.sys_requeststatus = status.sys_status_ID WHERE status.sys_suspend = 2 AND request.sys_requestclosedate IS NULL");
            if (ds == null || ds.Tables.Count == 0)
                return;
            foreach (DataRow drId in ds.Tables[0].Rows)
            {
                DataSet dsClose = ReqDA.GetAllReq2Close(drId["sys_request_id"].ToString(), GetSettingVal("requestspawnclose") == "true");
                if (dsClose == null || dsClose.Tables.Count == 0)
                    continue;
                string strClosedStatus = "";
                foreach (DataRow dr in dsClose.Tables[0].Rows)
                    if (dr["sys_request_id"].ToString() == drId["sys_request_id"].ToString())
                        strClosedStatus = dr["sys_requeststatus"].ToString();
                foreach (DataRow dr in dsClose.Tables[0].Rows)
                {
                    string strReqId = dr["sys_request_id"].ToString();
                    if (dr["sys_requestclosedate"].ToString() != "")
                        continue;
                    // Spawned requests take the parent's closed status; all get the close date.
                    SqlCommand cmdClose = new SqlCommand("UPDATE [request] SET sys_requeststatus=@status, sys_requestclosedate=@closeddate, sys_currentstatusdate=@closeddate WHERE sys_request_id=@reqId");
                    cmdClose.Parameters.AddWithValue("@status", strClosedStatus);
                    cmdClose.Parameters.AddWithValue("@closeddate", DateTime.Now);
                    cmdClose.Parameters.AddWithValue("@reqId", strReqId);
                    LayUtilDA.RunSqlCmd(cmdClose);
                }
            }
        }

        /// <summary>
        /// Runs the deadline and load checks: request and problem escalations, task escalations
        /// and the overflow notices for users, groups and sites. Each part has its own handler.
        /// </summary>
        private void ProcessEscalation()
        {
            Action<string, Action> run = (strName, step) =>
            {
                try { step(); }
                catch (Exception e) { LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Exception in " + strName + ". Detail:" + e.Message, DateTime.Now); }
            };
            run("ProcessReqEsc", ProcessReqEsc);
            run("ProcessProblemEsc", ProcessProblemEsc);
            run("ProcessTaskEsc", ProcessTaskEsc);
            run("ProcessUserOverflow", () => ProcessOverflow(ReqDA.GetUserReqOverflow(), "sys_username", "req_overflow_user", ReqDA.GetUserReqOverflowCmd, ReqDA.UpdUserOF, ReqDA.UpdUserOFNull));
            run("ProcessGrpOverflow", () => ProcessOverflow(ReqDA.GetGrpReqOverflow(), "sys_analgroup", "req_overflow_analgroup", ReqDA.GetGrpReqOverflowCmd, ReqDA.UpdGrpOF, ReqDA.UpdGrpOFNull));
            run("ProcessSiteOverflow", () => ProcessOverflow(ReqDA.GetSiteReqOverflow(), "sys_siteid", "req_overflow_site", ReqDA.GetSiteReqOverflowCmd, ReqDA.UpdSiteOF, ReqDA.UpdSiteOFNull));
        }

        /// <summary>
        /// Tasks that missed resolution or an escalation point: one notice to the priority's address
        /// and to the assignee's route for that level (when escalation mails are on), then the
        /// level is flagged so it is handled once.
        /// </summary>
        private void ProcessTaskEsc()
        {
            bool bMail = GetSettingVal("appemailescflag") == "true";
            var levels = new[] {
                Tuple.Create(ReqDA.GetTaskMissReslv(), "action_exp_spec", "sys_resolveemail", "resolveuserroute", (Func<string, bool>)ReqDA.UpdTaskReslv),
                Tuple.Create(ReqDA.GetTaskMissEsc1(), "action_esc1_spec", "sys_escalate1email", "esc1userroute", (Func<string, bool>)ReqDA.UpdTaskEsc1),
                Tuple.Create(ReqDA.GetTaskMissEsc2(), "action_esc2_spec", "sys_escalate2email", "esc2userroute", (Func<string, bool>)ReqDA.UpdTaskEsc2),
                Tuple.Create(ReqDA.GetTaskMissEsc3(), "action_esc3_spec", "sys_escalate3email", "esc3userroute", (Func<string, bool>)ReqDA.UpdTaskEsc3) };
            foreach (var level in levels)
            {
                if (level.Item1 == null || level.Item1.Tables.Count == 0)
                    continue;
                foreach (DataRow dr in level.Item1.Tables[0].Rows)
                {
                    string strActionId = dr["sys_action_id"].ToString();
                    if (bMail)
                    {
                        foreach (string strCol in new string[] { level.Item3, level.Item4 })
                        {
                            if (dr[strCol].ToString() != "")
                                LayUtilDA.SendOutEmail(htSetting, level.Item2, dr[strCol].ToString(), dr["sys_username"].ToString(), "", "request",
                                    dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), ReqDA.GetReqActionMailCmd(strActionId));
                        }
                    }
                    level.Item5(strActionId);
                }
            }
        }

        /// <summary>
        /// A user, group or site whose open requests exceed its limit gets its notify group
        /// mailed, again every "notify every" days (0: once) while it stays over; the trigger date
        /// is cleared when the count drops back to the limit.
        /// </summary>
        private void ProcessOverflow(DataSet ds, string strKeyCol, string strTemplate, Func<string, SqlCommand> getCmd, Func<string, bool> updOF, Func<string, bool> updOFNull)
        {
            if (ds == null || ds.Tables.Count == 0)
                return;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strKey = dr[strKeyCol].ToString();
                int nOver, nCount, nFreq;
                if (!int.TryParse(dr["sys_requestsover"].ToString(), out nOver) || nOver <= 0)
                    continue;
                int.TryParse(dr["reqcount"].ToString(), out nCount);
                string strTrig = dr["sys_requestsovertriggereddate"].ToString();
                if (nCount <= nOver)
                {
                    if (strTrig != "")
                        updOFNull(strKey);
                    continue;
                }
                if (strTrig != "")
                {
                    int.TryParse(dr["sys_requestsovernotifyfreq"].ToString(), out nFreq);
                    if (nFreq <= 0 || DateTime.Parse(strTrig).AddDays(nFreq) > DateTime.Now)
                        continue;
                }
                string strGrp = dr["sys_requestsovernotifygroup"].ToString();
                if (strGrp != "")
                {
                    DataSet dsGrp = ReqDA.GetReqGrpEMail(strGrp);
                    if (dsGrp != null && dsGrp.Tables.Count > 0)
                        foreach (DataRow drGrp in dsGrp.Tables[0].Rows)
                            if (drGrp["sys_email"].ToString() != "")
                                LayUtilDA.SendOutEmail(htSetting, strTemplate, drGrp["sys_email"].ToString(), drGrp["sys_username"].ToString(), "", "", "", "", getCmd(strKey));
                }
                updOF(strKey);
            }
        }

        /// <summary>
        /// Imports the analysts of every user directory whose import interval is due: "h" hourly,
        /// "dN" daily from hour N, "0" never; then the end users of the end-user directories.
        /// </summary>
        private void ProcessLDAP()
        {
            DataSet ds = UtlDA.GetUserAD();
            if (ds == null || ds.Tables.Count == 0)
                return;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strId = dr["sys_ldap_id"].ToString();
                string strIntvl = dr["sys_auto_imp"].ToString();
                string strLast = UtlDA.GetLastRun(strId);
                DateTime dtNow = DateTime.Now;
                DateTime dtLast = strLast == "" ? DateTime.MinValue : DateTime.Parse(strLast);
                int nHour;
                bool bDue = (strIntvl == "h" && dtNow - dtLast >= TimeSpan.FromHours(1))
                    || (strIntvl.StartsWith("d") && int.TryParse(strIntvl.Substring(1), out nHour) && dtNow.Hour >= nHour && dtLast < dtNow.Date.AddHours(nHour));
                if (bDue)
                    ImportLdapUsers(strId);
            }
            ProcessLDAPEUser();
        }

        /// <summary>
        /// One directory import, as the import page does it: a first pass collects the user names
        /// found in the selected nodes and disables analysts no longer there, a second pass creates
        /// or updates the analysts. The log goes to the Export folder.
        /// </summary>
        private void ImportLdapUsers(string strId)
        {
            DataSet dsLdap = UtlDA.GetLDAPInfo(strId);
            if (dsLdap == null || dsLdap.Tables.Count == 0 || dsLdap.Tables[0].Rows.Count == 0)
                return;
            htLdapSetting = new Hashtable();
            foreach (DataColumn dc in dsLdap.Tables[0].Columns)
                htLdapSetting[dc.ColumnName] = dsLdap.Tables[0].Rows[0][dc].ToString();

            nFilteredUser = 0; nLicUser = 0; nInsUser = 0; nUpdUser = 0; nUsername = 0; nError = 0;
            htMapFld = new Hashtable();
            dsMapping = UtlDA.GetEUserADMapping(strId);
            if (dsMapping != null && dsMapping.Tables.Count > 0)
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                    htMapFld[dr["sys_euser_attribute"].ToString()] = dr["sys_ad_attribute"].ToString();
            htUser = new Hashtable();
            DataSet dsUser = UtlDA.GetUsers();
            if (dsUser != null && dsUser.Tables.Count > 0)
                foreach (DataRow dr in dsUser.Tables[0].Rows)
                    htUser[dr["sys_username"].ToString().ToLower()] = "true";
            htADUser = new Hashtable();
            dtReqClass2NewUser = ReqDA.GetReqClass2NewUser();

            string strTerm = GetSettingVal("appuserterm");
            fiFile = new FileInfo(strAppRoot + DataCommon.ExportFolder + "AD_User" + strId + DateTime.Now.Ticks.ToString() + ".txt");
            swFile = fiFile.CreateText();
            fsFile = null;
            try
            {
                WriteImportLog("Active Directory " + strTerm + " Import Begin At: " + DateTime.Now.ToString());
                WriteImportLog("Begun By: Background Process");
                WriteImportLog("");
                DataSet dsSel = UtlDA.GetEUserADSel(strId);
                bPresenceFailed = false;
                if (dsSel != null && dsSel.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsSel.Tables[0].Rows)
                        ImportNode(dr["sys_userou_id"].ToString(), true);
                    // Nothing read from the directory (unreachable) disables nobody, nor does a
                    // unit that could not be bound.
                    if (htADUser.Count > 0 && !bPresenceFailed && dsUser != null && dsUser.Tables.Count > 0)
                    {
                        foreach (DataRow dr in dsUser.Tables[0].Rows)
                        {
                            string strName = dr["sys_username"].ToString();
                            // can't disable admin
                            if (htADUser[strName.ToLower()] == null && strName.ToLower() != "admin")
                            {
                                WriteImportLog(strTerm + ": '" + strName + "'  no longer in Active Directory, disabled");
                                UserDA.DisableUser(strName, true);
                            }
                        }
                    }
                    WriteImportLog("");
                    foreach (DataRow dr in dsSel.Tables[0].Rows)
                        ImportNode(dr["sys_userou_id"].ToString());
                }
                UtlDA.UpdADImportSchdl(strId);
                WriteImportLog(nUsername.ToString() + " " + strTerm + " omitted because they have a blank Username");
                WriteImportLog(nUpdUser.ToString() + " " + strTerm + " updated as Username is already Present");
                WriteImportLog(nLicUser.ToString() + " " + strTerm + " omitted because because of License limitations");
                WriteImportLog(nInsUser.ToString() + " " + strTerm + " imported sucessfully");
                WriteImportLog(nFilteredUser.ToString() + " " + strTerm + " filtered out because of empty email");
                WriteImportLog(nError.ToString() + " errors");
                WriteImportLog("");
                WriteImportLog("Active Directory Import Complete At: " + DateTime.Now.ToString());
            }
            finally
            {
                CloseFlatFileLogFile();
            }
        }

        /// <summary>
        /// Imports the end users of every end-user directory whose import interval is due (same
        /// interval codes as the analyst directories).
        /// </summary>
        private void ProcessLDAPEUser()
        {
            DataSet ds = UtlDA.GetEUserAD();
            if (ds == null || ds.Tables.Count == 0)
                return;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strId = dr["sys_ldap_id"].ToString();
                string strIntvl = dr["sys_auto_imp"].ToString();
                string strLast = UtlDA.GetLastRun(strId);
                DateTime dtNow = DateTime.Now;
                DateTime dtLast = strLast == "" ? DateTime.MinValue : DateTime.Parse(strLast);
                int nHour;
                if ((strIntvl == "h" && dtNow - dtLast >= TimeSpan.FromHours(1))
                    || (strIntvl.StartsWith("d") && int.TryParse(strIntvl.Substring(1), out nHour) && dtNow.Hour >= nHour && dtLast < dtNow.Date.AddHours(nHour)))
                    ImportLdapEUsers(strId);
            }
        }

        /// <summary>
        /// One end-user directory import, as the end-user import page does it: the first pass
        /// collects the names in the selected nodes and disables end users no longer there, the
        /// second creates or updates them. The log goes to the Export folder.
        /// </summary>
        private void ImportLdapEUsers(string strId)
        {
            DataSet dsLdap = UtlDA.GetLDAPInfo(strId);
            if (dsLdap == null || dsLdap.Tables.Count == 0 || dsLdap.Tables[0].Rows.Count == 0)
                return;
            htLdapSetting = new Hashtable();
            foreach (DataColumn dc in dsLdap.Tables[0].Columns)
                htLdapSetting[dc.ColumnName] = dsLdap.Tables[0].Rows[0][dc].ToString();
            nFilteredUser = 0; nLicUser = 0; nInsUser = 0; nUpdUser = 0; nEUsername = 0; nError = 0;
            htMapFld = new Hashtable();
            dsMapping = UtlDA.GetEUserADMapping(strId);
            if (dsMapping != null && dsMapping.Tables.Count > 0)
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                    htMapFld[dr["sys_euser_attribute"].ToString()] = dr["sys_ad_attribute"].ToString();
            htEUser = new Hashtable();
            DataSet dsEUser = UtlDA.GetAllEUser();
            if (dsEUser != null && dsEUser.Tables.Count > 0)
                foreach (DataRow dr in dsEUser.Tables[0].Rows)
                    htEUser[dr["sys_eusername"].ToString().ToLower()] = "true";
            htADEUser = new Hashtable();
            dtReqClass2NewEUser = ReqDA.GetReqClass2NewEUser();

            string strTerm = GetSettingVal("appenduserterm");
            fiFile = new FileInfo(strAppRoot + DataCommon.ExportFolder + "AD_EUser" + strId + DateTime.Now.Ticks.ToString() + ".txt");
            swFile = fiFile.CreateText();
            fsFile = null;
            try
            {
                WriteImportLog("Active Directory " + strTerm + " Import Begin At: " + DateTime.Now.ToString());
                WriteImportLog("Begun By: Background Process");
                WriteImportLog("");
                DataSet dsSel = UtlDA.GetEUserADSel(strId);
                bPresenceFailed = false;
                if (dsSel != null && dsSel.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsSel.Tables[0].Rows)
                        ImportEUserNode(dr["sys_userou_id"].ToString(), true);
                    if (htADEUser.Count > 0 && !bPresenceFailed && dsEUser != null && dsEUser.Tables.Count > 0)
                    {
                        foreach (DataRow dr in dsEUser.Tables[0].Rows)
                        {
                            string strName = dr["sys_eusername"].ToString();
                            // Only end users a directory import created (sys_manualcreate 0) are disabled.
                            if (htADEUser[strName.ToLower()] == null && dr["sys_manualcreate"].ToString() == "0")
                            {
                                WriteImportLog("Disabled end user :" + strName);
                                UserDA.DisableEUser(strName, true);
                            }
                        }
                    }
                    WriteImportLog("");
                    foreach (DataRow dr in dsSel.Tables[0].Rows)
                        ImportEUserNode(dr["sys_userou_id"].ToString(), false);
                }
                UtlDA.UpdADImportSchdl(strId);
                WriteImportLog(nEUsername.ToString() + " " + strTerm + " omitted because they have a blank Username");
                WriteImportLog(nUpdUser.ToString() + " " + strTerm + " updated as Username is already Present");
                WriteImportLog(nLicUser.ToString() + " " + strTerm + " omitted because because of License limitations");
                WriteImportLog(nInsUser.ToString() + " " + strTerm + " imported sucessfully");
                WriteImportLog(nFilteredUser.ToString() + " " + strTerm + " filtered out because of empty email");
                WriteImportLog(nError.ToString() + " errors");
                WriteImportLog("");
                WriteImportLog("Active Directory Import Complete At: " + DateTime.Now.ToString());
            }
            finally
            {
                CloseFlatFileLogFile();
            }
        }

        /// <summary>
        /// Binds one selected directory node and walks it: users and organizationalPersons are
        /// taken, groups one level through their members, other containers recursively.
        /// </summary>
        void ImportEUserNode(string strPath, bool bDisablePass)
        {
            string strUserName = htLdapSetting["sys_ldap_user"].ToString();
            DirectoryEntry ou = strUserName == "" ? new DirectoryEntry(strPath) : new DirectoryEntry(strPath, strUserName, htLdapSetting["sys_ldap_pass"].ToString());
            try
            {
                ou.RefreshCache();
            }
            catch (Exception)
            {
                WriteImportLog("Cannot connect to:" + strPath);
                if (bDisablePass) bPresenceFailed = true;
                return;
            }
            WalkEUserNode(ou, bDisablePass);
        }

        void WalkEUserNode(DirectoryEntry deNode, bool bDisablePass)
        {
            string strClass = deNode.SchemaClassName.ToLower();
            List<DirectoryEntry> entries = new List<DirectoryEntry>();
            if (strClass == "user" || strClass == "organizationalperson")
                entries.Add(deNode);
            else if (strClass == "group")
                foreach (Object member in (IEnumerable)deNode.Properties["member"])
                    entries.Add(MemberEntry(deNode, member));
            else
            {
                foreach (DirectoryEntry de in deNode.Children)
                    if (OUHasUser(de))
                        WalkEUserNode(de, bDisablePass);
                return;
            }
            string strAttr = htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "" ? htMapFld["sys_eusername"].ToString() : "samAccountName";
            foreach (DirectoryEntry entry in entries)
            {
                if (!bDisablePass)
                    ImportEUser(entry, strAttr);
                else if (entry.Properties[strAttr].Value != null && entry.Properties[strAttr].Value.ToString() != "")
                    htADEUser[entry.Properties[strAttr].Value.ToString().ToLower()] = "true";
            }
        }

        /// <summary>
        /// Creates or updates one end user from a directory entry with the mapped fields; the
        /// licence, empty-email and empty-name rules come first. New end users get the default
        /// password and the request classes marked for new end users.
        /// </summary>
        void ImportEUser(DirectoryEntry entry, string strAttr)
        {
            if (!LicenseDA.AddNewEUser(htSetting))
            {
                WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + GetSettingVal("appenduserterm") + " Limit Is Reached");
                nLicUser++;
                return;
            }
            if (htLdapSetting["sys_filter_emptyemail"].ToString() == "true" && (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString() == ""))
            {
                WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
                nFilteredUser++;
                return;
            }
            if (entry.Properties[strAttr].Value == null || entry.Properties[strAttr].Value.ToString() == "")
            {
                WriteImportLog("Username of '" + entry.Path + "' was empty.");
                nEUsername++;
                return;
            }
            string strUserName = entry.Properties[strAttr].Value.ToString();

            string strCom = "";
            if (GetSettingVal("appcompanylevel") == "true")
                strCom = htMapFld["sys_company_id"] != null ? GetFldVal(entry, "sys_company_id") : htLdapSetting["sys_company_id"].ToString().Trim();
            if (strCom != "" && !UserDA.CheckExistCom(strCom))
                UserDA.InsCompany(strCom);
            string strPrefix = (GetSettingVal("appcompanylevel") == "true" && strCom != "") ? strCom + "/" : "";
            string strDept = GetFldVal(entry, "sys_eclient_id");
            if (strDept != "")
            {
                strDept = strPrefix + strDept;
                if (!UtlDA.CheckExistDeptById(strDept))
                    UtlDA.InsDept(strDept, strCom);
            }
            string strSite = GetFldVal(entry, "sys_siteid");
            if (strSite != "")
            {
                strSite = strPrefix + strSite;
                if (!UtlDA.CheckExistSiteById(strSite))
                    UtlDA.InsSite(strSite, strCom);
            }

            // Mapped fields as column -> value; the password is set through its own procedure.
            List<string> cols = new List<string>();
            SqlCommand cmd = new SqlCommand();
            string strPwd = null;
            bool bClient = false, bCompany = false;
            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                {
                    string strFld = dr["sys_euser_attribute"].ToString();
                    string strVal = GetFldVal(entry, strFld);
                    if (strFld == "sys_euserpwd") { strPwd = strVal; continue; }
                    if (strFld == "sys_eusername") continue;
                    if (strFld == "sys_eclient_id" || strFld == "sys_siteid") { strVal = strFld == "sys_siteid" ? strSite : strDept; bClient = true; }
                    if (strFld == "sys_company_id") { strVal = strCom; bCompany = true; }
                    cols.Add(strFld);
                    cmd.Parameters.AddWithValue("@p" + cols.Count, strVal == "" ? (object)DBNull.Value : strVal);
                }
            }
            if (strCom != "" && !bCompany && bClient)
            {
                cols.Add("sys_company_id");
                cmd.Parameters.AddWithValue("@p" + cols.Count, strCom);
            }
            cmd.Parameters.AddWithValue("@sys_eusername", strUserName);

            bool bUpdate = htEUser[strUserName.ToLower()] != null;
            WriteImportLog((bUpdate ? "Updating " : "Creating ") + GetSettingVal("appenduserterm") + ": " + strUserName);
            if (bUpdate)
            {
                List<string> sets = new List<string>();
                for (int i = 0; i < cols.Count; i++)
                    sets.Add("[" + cols[i].Replace("]", "]]") + "]=@p" + (i + 1));
                cmd.CommandText = sets.Count == 0 ? "" : "UPDATE [euser] SET " + string.Join(", ", sets.ToArray()) + " WHERE sys_eusername=@sys_eusername";
            }
            else
            {
                StringBuilder sbCols = new StringBuilder("INSERT INTO [euser] (sys_manualcreate, sys_ntlmlogin, sys_eusername");
                StringBuilder sbVals = new StringBuilder(" VALUES(0, 1, @sys_eusername");
                for (int i = 0; i < cols.Count; i++)
                {
                    sbCols.Append(", [" + cols[i].Replace("]", "]]") + "]");
                    sbVals.Append(", @p" + (i + 1));
                }
                cmd.CommandText = sbCols.Append(")").Append(sbVals.ToString()).Append(")").ToString();
            }
            if (cmd.CommandText == "" || LayUtilDA.RunSqlCmd(cmd))
            {
                if (bUpdate) nUpdUser++; else nInsUser++;
                htEUser[strUserName.ToLower()] = "true";
                WriteImportLog(GetSettingVal("appenduserterm") + ": '" + strUserName + "' " + (bUpdate ? "Updated" : "Created") + " From Active Directory ");
            }
            else
            {
                nError++;
                WriteImportLog(GetSettingVal("appenduserterm") + ": '" + strUserName + "' Couldn't be " + (bUpdate ? "Updated" : "Created") + " From Active Directory");
                return;
            }
            WriteImportLog("");
            if (bUpdate)
            {
                if (strPwd != null)
                    UtlDA.UpdEndUserPass(strUserName, strPwd);
                return;
            }
            UtlDA.UpdEndUserPass(strUserName, htLdapSetting["sys_def_pass"].ToString());
            if (dtReqClass2NewEUser != null)
                foreach (DataRow dr in dtReqClass2NewEUser.Rows)
                    UserDA.AddReqClass2EndUser(strUserName, dr["sys_requestclass_id"].ToString());
        }

        /// <summary>
        /// Does nothing while no import log is open.
        /// </summary>
        void WriteImportLog(string strMsg)
        {
            if (swFile != null)
                swFile.WriteLine(strMsg);
        }

        /// <summary>
        /// True when the entry is a user, group or organizationalPerson, or any descendant is.
        /// </summary>
        bool OUHasUser(DirectoryEntry de)
        {
            string strClass = de.SchemaClassName.ToLower();
            if (strClass == "user" || strClass == "group" || strClass == "organizationalperson")
                return true;
            foreach (DirectoryEntry child in de.Children)
                if (OUHasUser(child))
                    return true;
            return false;
        }

        /// <summary>
        /// Value of the directory attribute mapped to a user field; empty when the field is not
        /// mapped or the entry lacks the attribute.
        /// </summary>
        string GetFldVal(DirectoryEntry entry, string strFld)
        {
            if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
                return "";
            object val = entry.Properties[htMapFld[strFld].ToString()].Value;
            return val == null ? "" : val.ToString();
        }

        /// <summary>
        /// With company level on, the department gets the directory's company as a prefix
        /// ("C1/Sales"); a missing department is created.
        /// </summary>
        string CheckDept(string strDept)
        {
            string strCompanyId = GetLdapCompany();
            if (strCompanyId != "")
                strDept = strCompanyId + "/" + strDept;
            if (!UtlDA.CheckExistDeptById(strDept))
                UtlDA.InsDept(strDept, strCompanyId);
            return strDept;
        }

        /// <summary>
        /// Same rule as CheckDept, applied to sites.
        /// </summary>
        string CheckSite(string strSite)
        {
            string strCompanyId = GetLdapCompany();
            if (strCompanyId != "")
                strSite = strCompanyId + "/" + strSite;
            if (!UtlDA.CheckExistSiteById(strSite))
                UtlDA.InsSite(strSite, strCompanyId);
            return strSite;
        }

        string GetLdapCompany()
        {
            if (GetSettingVal("appcompanylevel") == "true" && htLdapSetting["sys_company_id"] != null)
                return htLdapSetting["sys_company_id"].ToString();
            return "";
        }

        /// <summary>
        /// Creates the tasks of every due task schedule from its template tasks (dependencies are
        /// copied; tasks without a predecessor start now, with due and escalation times from their
        /// priority) and moves the schedule to its next run time.
        /// </summary>
        private void ProcessRecurringTasks()
        {
            DataSet ds = TaskDA.GetRecurringDueSchedule();
            if (ds == null || ds.Tables.Count == 0)
                return;
            DataTable dtActionCols = LayUtilDA.GetDTSQL("SELECT TOP 0 * FROM [action]");
            foreach (DataRow drSchedule in ds.Tables[0].Rows)
            {
                string strScheduleId = drSchedule["sys_schedule_id"].ToString();
                // The schedule moves on first, so a failure below never creates the tasks twice.
                TaskDA.UpdScheduleRunTime(strScheduleId, GetNextRunTime(drSchedule), DateTime.Now);
                Hashtable htActionIds = new Hashtable();
                DataSet dsTasks = TaskDA.GetScheduleTasks(strScheduleId);
                if (dsTasks != null && dsTasks.Tables.Count > 0)
                {
                    foreach (DataRow action in dsTasks.Tables[0].Rows)
                    {
                        SqlCommand sqlCmd = new SqlCommand();
                        StringBuilder sb1 = new StringBuilder("INSERT INTO [action](sys_action_createdfrom");
                        StringBuilder sb2 = new StringBuilder(" VALUES(NULL");
                        foreach (DataColumn dcCol in dtActionCols.Columns)
                        {
                            string colName = dcCol.ColumnName;
                            if (colName == "sys_action_id" || colName == "sys_actiondepends_id" || colName == "sys_requesttype_id" || colName == "sys_schedule_id"
                                || colName == "sys_action_createdfrom" || !action.Table.Columns.Contains(colName) || action[colName].ToString() == "")
                                continue;
                            sb1.Append("," + colName);
                            sb2.Append(",@" + colName);
                            sqlCmd.Parameters.AddWithValue("@" + colName, action[colName]);
                        }
                        sqlCmd.CommandText = sb1.Append(")").Append(sb2.ToString()).Append(")").ToString() + "; SET @sys_inserted_action_id = SCOPE_IDENTITY()";
                        SqlParameter newIdParam = sqlCmd.Parameters.Add("@sys_inserted_action_id", SqlDbType.BigInt);
                        newIdParam.Direction = ParameterDirection.Output;
                        if (LayUtilDA.RunSqlCmd(sqlCmd))
                            htActionIds[action["sys_action_id"].ToString()] = Convert.ToString(newIdParam.Value);
                    }
                    foreach (DataRow action in dsTasks.Tables[0].Rows)
                    {
                        string strNewId = (string)htActionIds[action["sys_action_id"].ToString()];
                        if (strNewId == null)
                            continue;
                        DataSet dsDepends = TaskDA.GetTemplateDependedAction(action["sys_action_id"].ToString());
                        if (dsDepends != null && dsDepends.Tables.Count > 0 && dsDepends.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drDepend in dsDepends.Tables[0].Rows)
                                if (htActionIds[drDepend["sys_actiondependson_id"].ToString()] != null)
                                    TaskDA.InsRealDpd(strNewId, htActionIds[drDepend["sys_actiondependson_id"].ToString()].ToString());
                        }
                        else
                        {
                            StartTask(strNewId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives a started task its action date and the resolve and escalation times of its
        /// priority, counted in working time.
        /// </summary>
        private void StartTask(string strActionId)
        {
            DataSet dsNew = TaskDA.GetActionById(strActionId);
            if (dsNew == null || dsNew.Tables.Count == 0 || dsNew.Tables[0].Rows.Count == 0)
                return;
            DataRow drAction = dsNew.Tables[0].Rows[0];
            DateTime dtStart = DateTime.Now;
            string strStart = dtStart.ToString();
            SqlCommand sqlCmd = new SqlCommand();
            StringBuilder sb = new StringBuilder("UPDATE [action] SET sys_actiondate=@sys_actiondate");
            sqlCmd.Parameters.AddWithValue("@sys_actiondate", dtStart);
            DataSet dsPriority = drAction["sys_actionpriority"].ToString() == "" ? null : ReqDA.GetPriorityInfo(drAction["sys_actionpriority"].ToString());
            if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
            {
                LoadSus(drAction["sys_request_id"].ToString(), "", "", strStart);
                string[,] cols = { { "sys_resolve", "sys_resolvehours" }, { "sys_escalate1", "sys_escalate1hours" }, { "sys_escalate2", "sys_escalate2hours" }, { "sys_escalate3", "sys_escalate3hours" } };
                for (int i = 0; i < 4; i++)
                {
                    string strHours = dsPriority.Tables[0].Rows[0][cols[i, 1]].ToString();
                    string strEnd = LayUtilDA.IsNumeric(strHours) && double.Parse(strHours) != 0
                        ? ReqDA.GetDurationTime(strStart, new TimeSpan(0, (int)(double.Parse(strHours) * 60), 0), listSus) : "";
                    if (strEnd == "")
                        sb.Append(", [" + cols[i, 0] + "]=NULL");
                    else
                    {
                        sb.Append(", [" + cols[i, 0] + "]=@" + cols[i, 0]);
                        sqlCmd.Parameters.AddWithValue("@" + cols[i, 0], DateTime.Parse(strEnd));
                    }
                }
            }
            sb.Append(" WHERE sys_action_id=@sys_action_id");
            sqlCmd.Parameters.AddWithValue("@sys_action_id", strActionId);
            sqlCmd.CommandText = sb.ToString();
            LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Next run time of a schedule row, after now (same rules as the scheduling page): daily
        /// every n days, weekly every n weeks on the ticked days, monthly on a day. Returns "" for
        /// an unknown mode or a weekly schedule with no day ticked.
        /// </summary>
        private string GetNextRunTime(DataRow rs)
        {
            string strMode = rs["sys_schedule_by"].ToString();
            DateTime dtFrom = rs["sys_schedule_from"].ToString() != "" ? DateTime.Parse(rs["sys_schedule_from"].ToString()) : DateTime.Now;
            DateTime dtTime = dtFrom.Date.Add(DateTime.Parse(rs["sys_schedule_time"].ToString()).TimeOfDay);
            DateTime dtNow = DateTime.Now < dtTime ? dtTime : DateTime.Now;
            int v;
            if (strMode == "daily")
            {
                if (!int.TryParse(rs["sys_schedule_daily_every"].ToString(), out v) || v <= 0) v = 1;
                DateTime dtNext = dtTime;
                while (dtNext < DateTime.Now)
                    dtNext = dtNext.AddDays(v);
                return dtNext.ToString();
            }
            else if (strMode == "weekly")
            {
                if (!int.TryParse(rs["sys_schedule_weekly_every"].ToString(), out v) || v <= 0) v = 1;
                string[] days = { "mon", "tue", "wed", "thu", "fri", "sat", "sun" };
                htDayofWeek = new Hashtable();
                for (int i = 0; i < 7; i++)
                    htDayofWeek[i.ToString()] = rs["sys_schedule_weekly_" + days[i]].ToString() == "1" ? "true" : "false";
                DateTime dtWeek = dtTime.AddDays(-(((int)dtTime.DayOfWeek + 6) % 7));
                for (int n = 0; n < 10000; n++, dtWeek = dtWeek.AddDays(v * 7))
                    for (int i = 0; i < 7; i++)
                        if (htDayofWeek[i.ToString()].ToString() == "true" && dtWeek.AddDays(i) >= dtNow)
                            return dtWeek.AddDays(i).ToString();
                return "";
            }
            else if (strMode == "monthly")
            {
                if (!int.TryParse(rs["sys_schedule_monthly_day"].ToString(), out v)) v = 1;
                // The chosen day, or the last day of a shorter month, in each month from the start's.
                DateTime dtMonth = dtFrom.Date.AddDays(1 - dtFrom.Day);
                DateTime dtNext = dtMonth.AddDays(Math.Min(v, DateTime.DaysInMonth(dtMonth.Year, dtMonth.Month)) - 1).Add(dtTime.TimeOfDay);
                while (dtNext < dtNow)
                {
                    dtMonth = dtMonth.AddMonths(1);
                    dtNext = dtMonth.AddDays(Math.Min(v, DateTime.DaysInMonth(dtMonth.Year, dtMonth.Month)) - 1).Add(dtTime.TimeOfDay);
                }
                return dtNext.ToString();
            }
            return "";
        }

        /// <summary>
        /// Runs every due report schedule: the report's query with its filters, written as HTML and,
        /// as the schedule asks, a PDF and/or CSV file in the Export folder, queued as a mail to each
        /// address in "sent to" with the files attached; then the schedule moves on.
        /// </summary>
        private void ProcessRecurringReports()
        {
            DataSet ds = ReportDA.GetRecurringDueSchedule();
            if (ds == null || ds.Tables.Count == 0)
                return;
            foreach (DataRow drSchedule in ds.Tables[0].Rows)
            {
                string strScheduleId = drSchedule["sys_schedule_id"].ToString();
                try
                {
                    RunScheduledReport(drSchedule);
                }
                catch (Exception e)
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Scheduled report " + strScheduleId + " failed. Detail:" + e.Message, e, DateTime.Now);
                }
                ReportDA.UpdScheduleRunTime(strScheduleId, GetNextRunTime(drSchedule), DateTime.Now);
            }
        }

        private void RunScheduledReport(DataRow drSchedule)
        {
            string strReportId = drSchedule["sys_report_id"].ToString();
            System.Xml.XmlDocument xml = ReportDA.LoadReportXml(strReportId);
            if (xml == null || drSchedule["sys_report_sentto"].ToString().Trim() == "")
                return;
            Report aReport = new Report(xml);
            if (aReport.SelectedFields.Count == 0 && aReport.GroupByField == "")
                return;

            _listTableJoins = new List<string>();
            foreach (string sFilter in aReport.FilterFields)
            {
                string FieldandTable = sFilter.Split('&')[1];
                GetTableJoins(new List<string>(FieldandTable.Substring(FieldandTable.IndexOf("|") + 1).Split('|')));
            }
            List<string> SelectFields = new List<string>();
            string strGroupBy = "";
            if (aReport.Type == "Grid")
            {
                foreach (string sField in aReport.SelectedFields)
                {
                    SelectFields.Add(sField.Split('|')[0]);
                    GetTableJoins(new List<string>(sField.Substring(sField.IndexOf("|") + 1).Split('|')));
                }
            }
            else
            {
                // Charts are sent as the table they are drawn from: count per group value.
                string strField = (aReport.Type == "Trend Chart" && aReport.GroupByField == "") ? aReport.TrendField : aReport.GroupByField;
                strGroupBy = strField.Split('|')[0];
                GetTableJoins(new List<string>(strField.Substring(strField.IndexOf("|") + 1).Split('|')));
                SelectFields.Add(strGroupBy);
                SelectFields.Add("COUNT(*) AS [Count]");
            }
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            string sFilterStmt = GenerateFilterStatements(aReport.FilterFields, cmd).Replace("WHERE (())", "");
            cmd.CommandText = "SELECT " + string.Join(", ", SelectFields.ToArray()) + " FROM [" + aReport.MasterTableName + "]"
                + string.Join("", _listTableJoins.ToArray()) + sFilterStmt + (strGroupBy != "" ? " GROUP BY " + strGroupBy : "");
            DataSet data = LayUtilDA.GetDSCMD(cmd);
            DataTable dt = (data != null && data.Tables.Count > 0) ? data.Tables[0] : new DataTable();

            StringBuilder sbHtml = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>" + System.Net.WebUtility.HtmlEncode(aReport.Name) + "</title></head><body><h2>"
                + System.Net.WebUtility.HtmlEncode(aReport.Name) + "</h2><table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>");
            StringBuilder sbCsv = new StringBuilder();
            foreach (DataColumn dc in dt.Columns)
            {
                sbHtml.Append("<th>" + System.Net.WebUtility.HtmlEncode(dc.ColumnName) + "</th>");
                sbCsv.Append((dc.Ordinal > 0 ? "," : "") + "\"" + dc.ColumnName.Replace("\"", "\"\"") + "\"");
            }
            sbHtml.Append("</tr>");
            sbCsv.AppendLine();
            foreach (DataRow dr in dt.Rows)
            {
                sbHtml.Append("<tr>");
                foreach (DataColumn dc in dt.Columns)
                {
                    sbHtml.Append("<td>" + System.Net.WebUtility.HtmlEncode(dr[dc].ToString()) + "</td>");
                    sbCsv.Append((dc.Ordinal > 0 ? "," : "") + "\"" + dr[dc].ToString().Replace("\"", "\"\"") + "\"");
                }
                sbHtml.Append("</tr>");
                sbCsv.AppendLine();
            }
            sbHtml.Append("</table></body></html>");

            string strFolder = strAppRoot + DataCommon.ExportFolder;
            string strBase = strFolder + "Report" + strReportId + "_" + DateTime.Now.Ticks.ToString();
            List<string> listFiles = new List<string>();
            File.WriteAllText(strBase + ".html", sbHtml.ToString());
            if (drSchedule["sys_attach_pdf"].ToString() == "true")
            {
                NReco.PdfGenerator.HtmlToPdfConverter pdfConv = new NReco.PdfGenerator.HtmlToPdfConverter();
                File.WriteAllBytes(strBase + ".pdf", pdfConv.GeneratePdfFromFile(strBase + ".html", null));
                listFiles.Add(strBase + ".pdf");
            }
            if (drSchedule["sys_attach_csv"].ToString() == "true")
            {
                File.WriteAllText(strBase + ".csv", sbCsv.ToString());
                listFiles.Add(strBase + ".csv");
            }

            string strSubject = drSchedule["sys_reportmail_subject"].ToString();
            if (strSubject == "")
                strSubject = aReport.Name;
            string strBody = drSchedule["sys_reportmail_body"].ToString();
            if (listFiles.Count == 0)
                strBody += sbHtml.ToString();
            foreach (string strTo in drSchedule["sys_report_sentto"].ToString().Split(';', ','))
            {
                if (strTo.Trim() == "" || !LayUtilDA.InsMail(strTo.Trim(), strSubject, strBody, ""))
                    continue;
                string strMailId = MailDA.GetMaxSendOutMailId();
                foreach (string strFile in listFiles)
                    MailDA.InsMailAttachment(strMailId, strFile);
            }
        }

            #region Report filters (the same rules as the report pages)
        /// <summary>
        /// The GenerateFilterStatements Generates the Filter Statement derived from adding Filter conditions in the Report Screen
        /// </summary>
        /// <param name="aRows"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private string GenerateFilterStatements(List<string> aRows, SqlCommand cmd)
        {
            StringBuilder sbAndFilter = new StringBuilder();
            StringBuilder sbAndStmts = new StringBuilder();
            StringBuilder sbWhere = new StringBuilder();

            for (int i = 0; i < aRows.Count; i++)
            {
                var c = aRows[i];
                string[] stmts = c.Split('&');
                string AndOr = stmts[0];
                string FilterValue = stmts[1].Split('|')[0];
                string DateFilterOperator = stmts[2];
                string EnteredFilterValue1 = stmts[3];
                string EnteredFilterValue2 = stmts[4];
                bool bAndStmts = false;

                // A scheduled run has nobody to ask for "user defined" filter values, so the
                // values stored with the report are used.

                nParamCnt++;
                string ParamValue1 = "@Param" + nParamCnt.ToString();
                double dNumber;
                object SqlFilterValue1 = double.TryParse(EnteredFilterValue1, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dNumber) ? (object)dNumber : EnteredFilterValue1;

                if (sbWhere.ToString().Trim() == "WHERE (()") sbWhere.Clear();
                if (AndOr == "AND" && !(sbWhere.ToString().Equals(string.Empty)))
                {
                    bAndStmts = false;
                    if (!(sbWhere.ToString().Equals(string.Empty)))
                        sbAndStmts.Append(string.Format(" {0} (", AndOr));
                    else
                        sbAndStmts.Append(" WHERE (");
                }
                else
                {
                    if (!(sbWhere.ToString().Equals(string.Empty)))
                    {
                        sbWhere.Append(string.Format(" {0} (", AndOr));
                        bAndStmts = false;
                    }
                    else
                    {
                        sbWhere.Append(" WHERE ((");
                        bAndStmts = true;

                    }
                }

                string sTablesAdded = string.Empty;

                List<string> oListofTables = new List<string>();


                ///
                /// Add table names along with the field name that is used in the Filter statement
                ///
                foreach (string sFld in c.Split('&')[5].Split('|'))
                {
                    string sFile = sFld;
                    if (sFile != "") oListofTables.Add(sFile.ToString());
                }
                ///
                /// With all the table names added to the List<>, call GetTableJoins() to get the foreign key join statements
                ///
                GetTableJoins(oListofTables);

                switch (DateFilterOperator)
                {
                    case IS:
                        cmd.Parameters.AddWithValue(ParamValue1, EnteredFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts))
                        {
                            sbAndStmts.Append(string.Format(" {0} = {1}", FilterValue, ParamValue1));
                            if (EnteredFilterValue1 == "")
                            {
                                sbAndStmts.Append(string.Format(" OR {0} IS NULL", FilterValue));
                            }
                        }
                        else
                        {
                            sbWhere.Append(string.Format(" {0} = {1}", FilterValue, ParamValue1));
                            if (EnteredFilterValue1 == "")
                            {
                                sbWhere.Append(string.Format(" OR {0} IS NULL", FilterValue));
                            }
                        }
                        break;

                    case IS_NOT:
                        cmd.Parameters.AddWithValue(ParamValue1, EnteredFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts))
                        {
                            sbAndStmts.Append(string.Format(" {0} <> {1}", FilterValue, ParamValue1));
                            if (EnteredFilterValue1 == "")
                            {
                                sbAndStmts.Append(string.Format(" AND {0} IS NOT NULL", FilterValue));
                            }
                        }
                        else
                        {
                            sbWhere.Append(string.Format(" {0} <> {1}", FilterValue, ParamValue1));
                            if (EnteredFilterValue1 == "")
                            {
                                sbWhere.Append(string.Format(" AND {0} IS NOT NULL", FilterValue));
                            }
                        }
                        break;

                    case IS_EMPTY:
                        if (AndOr == "AND" && !(bAndStmts))
                        {
                            sbAndStmts.Append(string.Format(" {0} = ''", FilterValue));
                            if (EnteredFilterValue1 == "")
                            {
                                sbAndStmts.Append(string.Format(" OR {0} IS NULL", FilterValue));
                            }
                        }
                        else
                        {
                            sbWhere.Append(string.Format(" {0} = ''", FilterValue));
                            if (EnteredFilterValue1 == "")
                            {
                                sbWhere.Append(string.Format(" OR {0} IS NULL", FilterValue));
                            }
                        }
                        break;

                    case IS_NOT_EMPTY:
                        if (AndOr == "AND" && !(bAndStmts))
                        {
                            sbAndStmts.Append(string.Format(" {0} <> ''", FilterValue));
                            if (EnteredFilterValue1 == "")
                            {
                                sbAndStmts.Append(string.Format(" AND {0} IS NOT NULL", FilterValue));
                            }
                        }
                        else
                        {
                            sbWhere.Append(string.Format(" {0} <> ''", FilterValue));
                            if (EnteredFilterValue1 == "")
                            {
                                sbWhere.Append(string.Format(" AND {0} IS NOT NULL", FilterValue));
                            }
                        }
                        break;

                    case STARTS_WITH:
                        cmd.Parameters.AddWithValue(ParamValue1, EnteredFilterValue1 + "%");
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} LIKE {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} LIKE {1}", FilterValue, ParamValue1));
                        break;

                    case ENDS_WITH:
                        cmd.Parameters.AddWithValue(ParamValue1, "%" + EnteredFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} LIKE {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} LIKE {1}", FilterValue, ParamValue1));
                        break;

                    case CONTAINS:
                        cmd.Parameters.AddWithValue(ParamValue1, "%" + EnteredFilterValue1 + "%");
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} LIKE {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} LIKE {1}", FilterValue, ParamValue1));
                        break;

                    case DOES_NOT_CONTAIN:
                        cmd.Parameters.AddWithValue(ParamValue1, "%" + EnteredFilterValue1 + "%");
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} NOT LIKE {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} NOT LIKE {1}", FilterValue, ParamValue1));
                        break;

                    case EQUALS:
                        cmd.Parameters.AddWithValue(ParamValue1, SqlFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} = {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} = {1}", FilterValue, ParamValue1));
                        break;

                    case NOT_EQUALS:
                        cmd.Parameters.AddWithValue(ParamValue1, SqlFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} <> {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} <> {1}", FilterValue, ParamValue1));
                        break;

                    case LESS_THAN:
                        cmd.Parameters.AddWithValue(ParamValue1, SqlFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} < {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} < {1}", FilterValue, ParamValue1));
                        break;

                    case LESS_THAN_OR_EQUAL:
                        cmd.Parameters.AddWithValue(ParamValue1, SqlFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} <= {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} <= {1}", FilterValue, ParamValue1));
                        break;

                    case GREATER_THAN:
                        cmd.Parameters.AddWithValue(ParamValue1, SqlFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} > {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} > {1}", FilterValue, ParamValue1));
                        break;

                    case GREATER_THAN_OR_EQUAL:
                        cmd.Parameters.AddWithValue(ParamValue1, SqlFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} >= {1}", FilterValue, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} >= {1}", FilterValue, ParamValue1));
                        break;

                    case ON:
                    case NOT_ON:
                    case BEFORE:
                    case AFTER:
                    case BETWEEN:
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(GenerateDateFilterString(FilterValue, DateFilterOperator, EnteredFilterValue1, EnteredFilterValue2, cmd));
                        else sbWhere.Append(GenerateDateFilterString(FilterValue, DateFilterOperator, EnteredFilterValue1, EnteredFilterValue2, cmd));
                        break;

                    default:
                        cmd.Parameters.AddWithValue(ParamValue1, EnteredFilterValue1);
                        if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} {1} {2}", FilterValue, DateFilterOperator, ParamValue1));
                        else sbWhere.Append(string.Format(" {0} {1} {2}", FilterValue, DateFilterOperator, ParamValue1));
                        break;
                }
                if (AndOr == "AND" && bAndStmts == false)
                    sbAndStmts.Append(")");
                else
                    sbWhere.Append(")");
            }

            if (sbWhere.Length > 0)
                sbWhere.Append(")");

            if (sbWhere.ToString().Trim() == "WHERE(())" && string.IsNullOrEmpty(sbAndStmts.ToString()))
                return "";

            return sbWhere.ToString() + sbAndStmts.ToString();
        }

        /// <summary>
        /// This function generates the Date Filter String
        /// </summary>
        /// <param name="aFilterField">Date Field</param>
        /// <param name="aDateFilterOperator"></param>
        /// <param name="aFilterValue1"></param>
        /// <param name="aFilterValue2"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private string GenerateDateFilterString(string aFilterField, string aDateFilterOperator, string aFilterValue1, string aFilterValue2, SqlCommand cmd)
        {
            StringBuilder sbDateFilter = new StringBuilder();

            string filterValue1 = GetFirstDateValue(aFilterValue1);
            string filterValue2 = aDateFilterOperator == BETWEEN ? GetSecondDateValue(aFilterValue2) : GetSecondDateValue(aFilterValue1);
            if ((aDateFilterOperator == ON || aDateFilterOperator == NOT_ON) && filterValue2 == aFilterValue1)
                filterValue2 = DateTime.Parse(filterValue2).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");

            nParamCnt++;
            string DateValue1 = "@Param" + nParamCnt.ToString();
            nParamCnt++;
            string DateValue2 = "@Param" + nParamCnt.ToString();

            switch (aDateFilterOperator)
            {
                case ON:
                    sbDateFilter.Append(string.Format(" {0} >= {1} AND {0} < {2}", aFilterField, DateValue1, DateValue2));
                    cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                    cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                    break;

                case NOT_ON:
                    sbDateFilter.Append(string.Format(" {0} < {1} OR {0} >= {2}", aFilterField, DateValue1, DateValue2));
                    cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                    cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                    break;

                case BEFORE:
                    sbDateFilter.Append(string.Format(" {0} < {1}", aFilterField, DateValue1));
                    cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                    break;

                case AFTER:
                    sbDateFilter.Append(string.Format(" {0} >= {1}", aFilterField, DateValue2));
                    cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                    break;

                case BETWEEN:
                    sbDateFilter.Append(string.Format(" {0} BETWEEN {1} AND {2}", aFilterField, DateValue1, DateValue2));
                    cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                    cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                    break;
            }

            return sbDateFilter.ToString();
        }

        private string GetFirstDateValue(string aFilterValue)
        {
            string firstDateValue = "";
            switch (aFilterValue)
            {
                case TODAY:

                    firstDateValue = DateTime.Now.ToString("yyyy-MM-dd");
                    break;

                case YESTERDAY:
                    firstDateValue = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                    break;

                case TOMORROW:
                    firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case THIS_WEEK:
                    firstDateValue = DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek).ToString("yyyy-MM-dd");
                    break;

                case THIS_MONTH:
                    firstDateValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("yyyy-MM-dd");
                    break;

                case THIS_YEAR:
                    firstDateValue = new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM-dd");
                    break;

                case LAST_WEEK:
                    firstDateValue = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
                    break;

                case NEXT_WEEK:
                    firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_MONTH:
                    firstDateValue = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_MONTH:
                    firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_YEAR:
                    firstDateValue = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_YEAR:
                    firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_30_DAYS:
                    firstDateValue = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd");
                    break;

                case NEXT_30_DAYS:
                    firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_60_DAYS:
                    firstDateValue = DateTime.Now.AddDays(-60).ToString("yyyy-MM-dd");
                    break;

                case NEXT_60_DAYS:
                    firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_90_DAYS:
                    firstDateValue = DateTime.Now.AddDays(-90).ToString("yyyy-MM-dd");
                    break;

                case NEXT_90_DAYS:
                    firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_1_HOUR:
                    firstDateValue = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_1_HOUR:
                    firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case LAST_30_MINS:
                    firstDateValue = DateTime.Now.AddMinutes(-30).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_30_MINS:
                    firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case LAST_15_MINS:
                    firstDateValue = DateTime.Now.AddMinutes(-15).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_15_MINS:
                    firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case LAST_1_MIN:
                    firstDateValue = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_1_MIN:
                    firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                default:
                    firstDateValue = aFilterValue;
                    break;
            }

            return firstDateValue;
        }

        private string GetSecondDateValue(string aFilterValue)
        {
            string secondDateValue = "";
            switch (aFilterValue)
            {
                case TODAY:
                    secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case YESTERDAY:
                    secondDateValue = DateTime.Now.ToString("yyyy-MM-dd");
                    break;

                case TOMORROW:
                    secondDateValue = DateTime.Now.AddDays(2).ToString("yyyy-MM-dd");
                    break;

                case THIS_WEEK:
                    secondDateValue = DateTime.Now.AddDays(7 - (int)DateTime.Now.DayOfWeek).ToString("yyyy-MM-dd");
                    break;

                case THIS_MONTH:
                    secondDateValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).ToString("yyyy-MM-dd");
                    break;

                case THIS_YEAR:
                    secondDateValue = new DateTime(DateTime.Now.Year + 1, 1, 1).ToString("yyyy-MM-dd");
                    break;

                case LAST_WEEK:
                    secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_WEEK:
                    secondDateValue = DateTime.Now.AddDays(8).ToString("yyyy-MM-dd");
                    break;

                case LAST_MONTH:
                    secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_MONTH:
                    secondDateValue = DateTime.Now.AddMonths(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_YEAR:
                    secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_YEAR:
                    secondDateValue = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd");
                    break;

                case LAST_30_DAYS:
                    secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_30_DAYS:
                    secondDateValue = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");
                    break;

                case LAST_60_DAYS:
                    secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_60_DAYS:
                    secondDateValue = DateTime.Now.AddDays(60).ToString("yyyy-MM-dd");
                    break;

                case LAST_90_DAYS:
                    secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    break;

                case NEXT_90_DAYS:
                    secondDateValue = DateTime.Now.AddDays(90).ToString("yyyy-MM-dd");
                    break;

                case LAST_1_HOUR:
                    secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_1_HOUR:
                    secondDateValue = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case LAST_30_MINS:
                    secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_30_MINS:
                    secondDateValue = DateTime.Now.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case LAST_15_MINS:
                    secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_15_MINS:
                    secondDateValue = DateTime.Now.AddMinutes(15).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case LAST_1_MIN:
                    secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                case NEXT_1_MIN:
                    secondDateValue = DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                default:
                    secondDateValue = aFilterValue;
                    break;
            }

            return secondDateValue;
        }

        private void GetTableJoins(List<string> aTableJoins)
        {
            if (aTableJoins.Count == 1) return;

            string strFKMapping = string.Empty;
            for (int i = 1; i < aTableJoins.Count; i++)
            {
                string sTable1 = aTableJoins[i - 1].Substring(0, aTableJoins[i - 1].IndexOf(" fields"));
                string sTable2 = aTableJoins[i].Substring(0, aTableJoins[i].IndexOf(" fields"));
                DataTable tables = ReportDA.GetTableRelationships(sTable1, sTable2);
                if (tables.Rows.Count > 0)
                {
                    strFKMapping = string.Format(" LEFT JOIN [{0}] ON ([{1}].{2} = [{3}].{4})", sTable2, tables.Rows[0][1], tables.Rows[0][2], tables.Rows[0][4], tables.Rows[0][5]);
                    if (!_listTableJoins.Contains(strFKMapping)) _listTableJoins.Add(strFKMapping);
                }
            }
        }
        #endregion
        #endregion
    }
}
