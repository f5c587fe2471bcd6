using System.Web;

/// <summary>
/// Loads the application-wide settings into Application state: the app* values of
/// ConfigXML/config.xml, the connection strings built from them, the [setting] rows of the
/// database and the database edition.
/// </summary>
public class AppBR
{
    public AppBR()
    {
    }

    public void LoadGlobal(HttpApplicationState app)
    {
        AppDA appDA = new AppDA();

        appDA.LoadGlobalFrmXML(app);
        appDA.LoadConnectionStr(app);
        appDA.LoadGlobalFrmDB(app);
        appDA.LoadDBVersion(app);

        // Licence state (KeyValid, UserLimit, EUserLimit) from the stored key, as the service does.
        LSDKey key = LicenseDA.ValidateKey(app);
        if (key != null && LicenseDA.ValidateUserCnt(key) && LicenseDA.ValidateEUserCnt(key))
            LicenseDA.SetValidApp(key, app);
        else
            LicenseDA.SetInvalidApp(app);
    }
}
