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
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "Interval:" + int.Parse(strProcStr + "000").ToString(), DateTime.Now);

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

                        string nNowTime = GetSettingVal("bgprocessinterval");

                        if (LayUtilDA.IsNumeric(nNowTime))
						{							
							// The setting holds whole seconds and appending "000" turns it into
							// milliseconds, so "30" becomes 30000 and the loop sleeps 30 seconds.
							// A non-numeric or missing setting falls back to a 15-second pause.
							Thread.Sleep(int.Parse(nNowTime + "000"));
						}
						else
						{
							Thread.Sleep(15000);
						}

                        LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Interval:" + int.Parse(nNowTime + "000").ToString(), DateTime.Now);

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
						// and the thread waits 15 seconds before the next pass.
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

										//20080303 - TicketID:16641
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
    }
}
