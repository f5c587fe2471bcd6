using System.Web;
using System.Security.Cryptography;
using System.Web.Mail;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI.WebDataInput;

using Independentsoft.Webdav.Exchange;

using System.DirectoryServices;

using System.Xml.Xsl;

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;



namespace OpenPOP.POP3 
{
	/// <summary>
	/// The authentication methods supported by the POP3 Client
	/// </summary>
	public enum AuthenticationMethod
	{
		/// <summary>
		/// Uses the standard USER & PASS commands to authenticate.
		/// The USER/PASS commands are deprecated in the RFC1939 documentation and any
		/// servers implementing the POP3 protocol should use the methods SASL or APOP
		/// </summary>
		USERPASS=0,

		/// <summary>
		/// Uses the APOP command to authenticate
		/// </summary>
		APOP=1,

		/// <summary>
		/// Tries both the USER/PASS command and if that fails tries the APOP command
		/// </summary>
		TRYBOTH=2
	}

	/// <summary>
	/// All the responses you can get back from a Authenticate call is described in this enum
	/// </summary>
	public enum AuthenticationResponse
	{
		/// <summary>
		/// Logon succeeded
		/// </summary>
		SUCCESS=0,

		/// <summary>
		/// Logon failed. The username is unknown to the POP3 server.
		/// Use another username.
		/// </summary>
		INVALIDUSER=1,

		/// <summary>
		/// You supplied the wrong password for the specified username. Try again.
		/// Only retry the login a few times. Some servers try disconnect you if you
		/// fail multiple times. This behavior is server specific and you should
		/// contact your server administrator.
		/// </summary>
		INVALIDPASSWORD=2,

		/// <summary>
		/// SASL/NTLM/SPA only. If this response is returned the server didn't inform
		/// us if it was the username or password that was wrong or unknown.
		/// </summary>
		INVALIDUSERORPASSWORD=3
	}

}
