using System;
using System.Net;
using System.Net.Security;

namespace ASP
{
  public class global_asax : System.Web.HttpApplication
  {

    /// <summary>
    /// Normal application start events
    /// </summary>
    void Application_Start(object sender, EventArgs e)
    {
      AppBR _appBR = new AppBR();
      _appBR.LoadGlobal(Application);
      Infragistics.WebUI.Shared.AppStyling.AppStylingManager _asm = Infragistics.WebUI.Shared.AppStyling.AppStylingManager.Settings;

      _asm.EnableAppStyling = true;
      _asm.StyleSetPath = "~/ig_res/";
      // Throws if LoadGlobal did not store "apptheme" in Application.
      _asm.StyleSetName = Application["apptheme"].ToString();

      // Replaces the outgoing protocol set for the whole process with TLS 1.0, 1.1 and 1.2.
      System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                | SecurityProtocolType.Tls11
                                                | SecurityProtocolType.Tls12;
    }

    void Application_End(object sender, EventArgs e)
    {
      UserDA.ClearUserSession();
    }

    /// <summary>
    /// Normal application error events
    /// </summary>
    void Application_Error(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Request session start e.g. if session timeout
    /// </summary>
    void Session_Start(object sender, EventArgs e)
    {
      Session["ReqList"] = "UserRequest.aspx";
      // ButtonBack starts out as the same page as ReqList, so a back button in a new session lands
      // on the request list.
      Session["ButtonBack"] = Session["ReqList"];

      // code that runs when a new session is started
      if (DataCommon.ConnectionString == "" || Application["apptitle"] == null)
      {
        AppBR _appBR = new AppBR();
        _appBR.LoadGlobal(Application);
        Infragistics.WebUI.Shared.AppStyling.AppStylingManager _asm = Infragistics.WebUI.Shared.AppStyling.AppStylingManager.Settings;

        _asm.EnableAppStyling = true;
        _asm.StyleSetPath = "~/ig_res/";
        _asm.StyleSetName = Application["apptheme"].ToString();
      }
    }

    void Session_End(object sender, EventArgs e)
    {
      // code that runs when a session ends. 
      // Note: The Session_End event is raised only when the sessionstate mode
      // is set to InProc in the Web.config file. If session mode is set to StateServer 
      // or SQLServer, the event is not raised.
      if (Session["User"] != null)
      {
        // Runs only for sessions that stored "User".
        UserDA.DelUserSession(Session["User"].ToString());
      }
    }
  }

}
