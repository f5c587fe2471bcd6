// Directory sign-in used by the login pages when apploginauthentication is "ldap": binds to the
// configured server path as DOMAIN\user with the given password and looks the account up. The directory
// imports open a group's members through MemberEntry.
using System;
using System.DirectoryServices;

public class LdapAuthentication
{
    private string _path;

    public LdapAuthentication(string path)
    {
        _path = path;
    }

    public bool IsAuthenticated(string domain, string username, string pwd)
    {
        try
        {
            using (DirectoryEntry entry = new DirectoryEntry(_path, domain + "\\" + username, pwd))
            {
                entry.RefreshCache(); // forces the bind with these credentials (Mono does not implement NativeObject)
                DirectorySearcher search = new DirectorySearcher(entry);
                search.Filter = "(SAMAccountName=" + username.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29") + ")";
                search.PropertiesToLoad.Add("cn");
                return search.FindOne() != null;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>A failed bind: COMException on Windows; under Mono, the LDAP library's LdapException.</summary>
    public static bool BindFailed(Exception ex)
    {
        return ex is System.Runtime.InteropServices.COMException || ex is Novell.Directory.Ldap.LdapException;
    }

    /// <summary>A group member (a DN of its member attribute) on the group's server, with the directory's credentials.</summary>
    public static DirectoryEntry MemberEntry(DirectoryEntry group, object member, string pwd)
    {
        return new DirectoryEntry(group.Path.Substring(0, group.Path.LastIndexOf('/') + 1) + member, group.Username, pwd);
    }
}
