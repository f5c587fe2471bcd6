/*
 * Start page for a logged-in user that sends the browser elsewhere on every request. A non-empty
 * "fwd" query value is URL-decoded and followed only when IsLocalUrl accepts it. Otherwise the
 * user's stored sys_home code picks a start page: a blank page, a search page, a queue, the
 * dashboard, or a request, problem or change list with a filter in its query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

	public partial class Analyst_Home : System.Web.UI.Page
	{

        protected void Page_Load(object sender, System.EventArgs e)
		{
			LayUtil.CheckLoginUser(Session,Response);

            // Trim means a value made only of spaces counts as empty and falls through to the
            // sys_home choice.
            string url = Server.UrlDecode(LayUtil.GetQueryString(Request, "fwd")).Trim();
            if (url != "" && IsLocalUrl(url))
            {
                Response.Redirect(url);
            }
			else
			{
				DataSet ds=UserDA.GetUserInfo(Session["User"].ToString());
				// With no user row there is no redirect, and the page itself is rendered.
				if(ds==null||ds.Tables.Count<=0||ds.Tables[0].Rows.Count<=0)return;

				string strURL;
				// The code is compared as text, so "1" maps to my assigned open requests but "01"
				// or " 1" falls through to default.
				switch(ds.Tables[0].Rows[0]["sys_home"].ToString())
				{
					case "0"://Blank
						strURL="Blank.aspx";
						break;
				
					case "6":
						strURL="SrchReq.aspx";
						break;


					case "7":
						strURL="SrchTask.aspx";
						break;

					case "14":
						strURL="UserGrpQue.aspx";
						break;


					case "15":
						strURL="Dashboard.aspx";
						break;

					case "1":
						strURL="UserRequest.aspx?filter=myassignedopen";
						break;


					case "2":
						strURL="UserRequest.aspx?filter=myownedopen";
						break;

					case "3":
						strURL="UserRequest.aspx?filter=unassigned";
						break;

					case "4":
						strURL="UserRequest.aspx?filter=all";
						break;

					case "5":
						strURL="UserRequest.aspx?filter=allopen";
						break;

					case "8":
						strURL="UserRequest.aspx?filter=mysiteopen";
						break;

					case "9":
						strURL="UserRequest.aspx?filter=mysiteall";
						break;

					case "10":
						strURL="UserRequest.aspx?filter=mygroupassginedall";
						break;

					case "11":
						strURL="UserRequest.aspx?filter=mygroupunassginedall";
						break;

					case "12":
						strURL="UserRequest.aspx?filter=mygroupassginedopen";
						break;

					case "13":
						strURL="UserRequest.aspx?filter=mygroupunassginedopen";
						break;

                    case "16":
                        strURL = "UserRequest.aspx?filter=outsla";
						break;

					case "17":
                        strURL = "UserRequest.aspx?filter=escl1";
						break;

					case "18":
                        strURL = "UserRequest.aspx?filter=escl2";
						break;

					case "19":
                        strURL = "UserRequest.aspx?filter=escl3";
						break;

                    case "20":
                        strURL = "UserRequest.aspx?filter=mygroupunassginedandmyassignedopen";
						break;

                    case "26":
                        strURL = "UserRequest.aspx?filter=mygroupopenall";
						break;


					case "21":
						strURL="UserProblem.aspx?filter=myassignedopen";
						break;


					case "22":
						strURL="UserProblem.aspx?filter=myassignedall";
						break;

					case "23":
						strURL="UserProblem.aspx?filter=unassigned";
						break;

					case "24":
						strURL="UserProblem.aspx?filter=all";
						break;

					case "25":
						strURL="UserProblem.aspx?filter=allopen";
						break;

					
					case "30":
						strURL="UserProblem.aspx?filter=mygroupassginedall";
						break;

					case "31":
						strURL="UserProblem.aspx?filter=mygroupunassginedall";
						break;

					case "32":
						strURL="UserProblem.aspx?filter=mygroupassginedopen";
						break;

					case "33":
						strURL="UserProblem.aspx?filter=mygroupunassginedopen";
						break;

                    case "34":
                        strURL = "UserProblem.aspx?filter=outsla";
						break;

					case "35":
                        strURL = "UserProblem.aspx?filter=escl1";
						break;

					case "36":
                        strURL = "UserProblem.aspx?filter=escl2";
						break;

					case "37":
                        strURL = "UserProblem.aspx?filter=escl3";
						break;


					case "41":
						strURL="UserChange.aspx?filter=myassignedopen";
						break;


					case "42":
						strURL="UserChange.aspx?filter=myassignedall";
						break;

					case "43":
						strURL="UserChange.aspx?filter=unassigned";
						break;

					case "44":
						strURL="UserChange.aspx?filter=all";
						break;

					case "45":
						strURL="UserChange.aspx?filter=allopen";
						break;

					
					case "50":
						strURL="UserChange.aspx?filter=mygroupassginedall";
						break;

					case "51":
						strURL="UserChange.aspx?filter=mygroupunassginedall";
						break;

					case "52":
						strURL="UserChange.aspx?filter=mygroupassginedopen";
						break;

					case "53":
						strURL="UserChange.aspx?filter=mygroupunassginedopen";
						break;

					// Any code not listed above, including an empty value, gets the same page as
					// code "1".
					default:
						strURL="UserRequest.aspx?filter=myassignedopen";
						break;
				}

				// Response.Redirect(string) ends the response here, so nothing after the switch
				// runs.
				Response.Redirect(strURL);
			}
		}


		private bool IsLocalUrl(string url)
		{
			foreach (char c in url)
			{
				// A tab or newline inside the value rejects it before any parsing.
				if (char.IsControl(c)) return false;
			}
			// Rejects values that start with "//", "/\" or "\", since these can be read as a
			// reference to another host rather than a path.
			if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
			Uri target;
			// Relative values are resolved against Request.Url, and absolute ones replace it.
			if (!Uri.TryCreate(Request.Url, url, out target)) return false;
			// The host check ignores case, so "Host" and "host" count as the same server. Scheme
			// and host are both required, so ftp on the same host is rejected.
			return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
				&& string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
		}
	}
