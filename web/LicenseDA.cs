/*
 * Checks a licence key and enforces user-count limits kept in application state. ValidateKey reads
 * the key and customer id from settings and returns a validated LSDKey or null. SetValidApp or
 * SetInvalidApp then stores the result as strings in application state, and AddNewUser and
 * AddNewEUser read those strings later, so one of the setters must run before the Add checks. A
 * limit of zero means unlimited.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Security.Cryptography;

public class LicenseDA
{
	public LicenseDA()
	{
	}

    public static LSDKey ValidateKey(HttpApplicationState app)
    {
        string strKey = SysDA.GetSettingValue("applicencekey",app);
        string strCustId = SysDA.GetSettingValue("appcustid",app);
        return ValidateKey(strKey, strCustId);
    }

    public static LSDKey ValidateKey(string strKey, string strCustId)
    {
        // An empty key or customer id returns null without building an LSDKey.
        if (strKey == "" || strCustId == "")
        {
            return null;
        }

        LSDKey key = new LSDKey();
        if (key.ValidKey(strCustId, strKey))
        {
            return key;
        }
        return null;
    }


    public static bool ValidateUserCnt(LSDKey key)
    {
        if (key.UserCnt == 0)
            return true;

        int iUsers =UserDA.GetEnableUserCnt();
        // Uses <= because the current enabled users may equal the limit: with a limit of 5 and 5
        // users, the check passes.
        if (iUsers <= key.UserCnt)
            return true;
        else
            return false;
    }

    public static bool ValidateEUserCnt(LSDKey key)
    {
        if (key.EUserCnt == 0)
            return true;

        int iUsers = UserDA.GetEnableEUserCnt();
        if (iUsers <= key.EUserCnt)
            return true;
        else
            return false;
    }
    public static void SetInvalidApp(HttpApplicationState app)
    {

        app["KeyValid"] = "false";
        app["UserLimit"] = "-1";
        app["EUserLimit"] = "-1";
    }

    public static void SetValidApp(LSDKey key, HttpApplicationState app)
    {

        app["KeyValid"] = "true"; 
        app["UserLimit"] =key.UserCnt.ToString();
        app["EUserLimit"] = key.EUserCnt.ToString();
    }

    public static bool AddNewUser(HttpApplicationState app)
    {
        // When the key is marked invalid, this check does not block adding.
        if (app["KeyValid"].ToString() == "false")
            return true;

        int iUsers = UserDA.GetEnableUserCnt();
        int useLimit = int.Parse(app["UserLimit"].ToString());
        if (useLimit == 0)
            return true;

        // Uses a strict < because the new user adds one more: with a limit of 5 and 5 enabled
        // users, adding is refused.
        if (iUsers < useLimit)
            return true;
        else
            return false;

            }

    public static bool AddNewEUser(HttpApplicationState app)
    {
        if (app["KeyValid"].ToString() == "false")
            return true;

        int iUsers = UserDA.GetEnableEUserCnt();
        int useLimit = int.Parse(app["EUserLimit"].ToString());
        if (useLimit == 0)
            return true;

        if (iUsers < useLimit)
            return true;
        else
            return false;

    }
}
