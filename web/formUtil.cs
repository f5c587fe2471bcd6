/*
 * Form helpers; GetFullOUPath joins an LDAP URL and an OU string with a slash, so a and b give
 * a/b.
 */
using System.Web;

public class FormUtil
{
    public FormUtil()
    {
    }

    public static string GenComboOpt(string strList, string strValue)
    {
        return "";
    }
    public static string GetFullOUPath(string strLDAPURL, string OUString)
    {
        string strID = strLDAPURL;
        strID = strID + @"/" + OUString;
        return strID;
    }

}
