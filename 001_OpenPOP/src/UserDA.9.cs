using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

public partial class UserDA {
    /// <summary>
    /// Saves every incoming and outgoing mail setting of one site in a single UPDATE. Parameters
    /// are bound by name, so the order they are added in does not have to follow the SET list.
    /// Ports and SSL flags arrive as strings and are passed through unchecked, so the database
    /// column types decide what is accepted.
    /// </summary>
    public static Boolean SaveSiteMails(String strSiteId, String inemailmethod, String inemailpopserver, String inemailpopusr, String inemailpoppwd, String inemailpopport, String inemailpopssl, String inemailimapserver, String inemailimapusr, String inemailimappwd, String inemailimapport, String inemailimapssl,
        String inemailimapmailbox, String outemailsmtpserver, String outemailsmtpport, String outemailsmtpuser, String outemailaddr, String outemailsmtppass, String outemailrpladdr, String outemaildispname, String outemailssl, String inemailimportrequests, String inemailimportcomments) {
        SqlCommand sqlCmd = new SqlCommand();
        // Only the row matching sys_siteid changes. An unknown site id updates no rows and is not
        // treated as an error here. The CDO and WebDAV columns are not in this list, so they keep
        // whatever value was saved earlier.
        sqlCmd.CommandText = "UPDATE site SET inemailmethod=@inemailmethod, inemailpopserver=@inemailpopserver, inemailpopusr=@inemailpopusr, inemailpoppwd=@inemailpoppwd, inemailpopport=@inemailpopport, inemailpopssl=@inemailpopssl, inemailimapserver=@inemailimapserver, inemailimapusr=@inemailimapusr, inemailimappwd=@inemailimappwd, inemailimapport=@inemailimapport, inemailimapssl=@inemailimapssl, inemailimapmailbox=@inemailimapmailbox, outemailsmtpserver=@outemailsmtpserver, outemailsmtpport=@outemailsmtpport, outemailsmtpuser=@outemailsmtpuser, outemailaddr=@outemailaddr, outemailsmtppass=@outemailsmtppass, outemailrpladdr=@outemailrpladdr, outemaildispname=@outemaildispname, outemailssl=@outemailssl, inemailimportrequests=@inemailimportrequests, inemailimportcomments=@inemailimportcomments WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        // AddWithValue and the explicit SqlParameter blocks give the same result here. Both bind
        // an input parameter whose type is taken from the string value.
        sqlCmd.Parameters.AddWithValue("@inemailmethod", inemailmethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopusr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopusr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpoppwd";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpoppwd;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopssl;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@inemailimapserver", inemailimapserver);
        sqlCmd.Parameters.AddWithValue("@inemailimapusr", inemailimapusr);
        sqlCmd.Parameters.AddWithValue("@inemailimappwd", inemailimappwd);
        sqlCmd.Parameters.AddWithValue("@inemailimapport", inemailimapport);
        sqlCmd.Parameters.AddWithValue("@inemailimapssl", inemailimapssl);
        sqlCmd.Parameters.AddWithValue("@inemailimapmailbox", inemailimapmailbox);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpuser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpuser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailaddr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailaddr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtppass";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtppass;
        sqlCmd.Parameters.Add(sqlPar);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailrpladdr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailrpladdr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemaildispname";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemaildispname;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        sqlCmd.Parameters.AddWithValue("@inemailimportrequests", inemailimportrequests);
        sqlCmd.Parameters.AddWithValue("@inemailimportcomments", inemailimportcomments);

        // The returned flag comes straight from RunSqlCmd. This method adds no check of its own on
        // the values or on how many rows were changed.
        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Switches a site to drop-folder mail. Both inemailmethod and outemailmethod get strMethod, so
    /// incoming and outgoing mail always use the same method after this call. The POP, IMAP and
    /// SMTP columns are left as they were.
    /// </summary>
    public static Boolean SaveSiteMailCDO(String strSiteId, String strMethod, String strDropFolder, String strFromAddress) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE site SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailcdodropfolder=@inemailcdodropfolder, outemailcdofromaddress=@outemailcdofromaddress WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        // The same value is bound a second time under its own name, because the statement needs
        // two distinct parameters.
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailcdodropfolder";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDropFolder;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailcdofromaddress";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strFromAddress;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Saves Exchange WebDAV access for a site. As with the CDO save, the in and out methods are
    /// both set from strMethod. strFrom is stored as inemailwebdavemail.
    /// </summary>
    public static Boolean SaveSiteMailWebDAV(String strSiteId, String strMethod, String strURL, String strUser, String strPass, String strFrom) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE site SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailwebdavexchangeurl=@inemailwebdavexchangeurl, inemailwebdavusername=@inemailwebdavusername,inemailwebdavpassword=@inemailwebdavpassword,inemailwebdavemail=@inemailwebdavemail WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavexchangeurl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strURL;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavusername";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavpassword", strPass);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavemail", strFrom);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// This is the company version of SaveSiteMailCDO. The columns and rules are the same, and the
    /// row is keyed by sys_company_id.
    /// </summary>
    public static Boolean SaveCompanyMailCDO(String strComId, String strMethod, String strDropFolder, String strFromAddress) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailcdodropfolder=@inemailcdodropfolder, outemailcdofromaddress=@outemailcdofromaddress WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strComId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailcdodropfolder";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDropFolder;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailcdofromaddress";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strFromAddress;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// This is the company version of SaveSiteMailWebDAV. Both methods are set from strMethod, and
    /// the row is keyed by sys_company_id.
    /// </summary>
    public static Boolean SaveCompanyMailWebDAV(String strComId, String strMethod, String strURL, String strUser, String strPass, String strFrom) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailwebdavexchangeurl=@inemailwebdavexchangeurl, inemailwebdavusername=@inemailwebdavusername,inemailwebdavpassword=@inemailwebdavpassword,inemailwebdavemail=@inemailwebdavemail WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strComId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavexchangeurl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strURL;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavusername";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavpassword", strPass);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavemail", strFrom);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Saves the overdue-request notification settings for one site: the threshold, the group to
    /// notify and the notify interval.
    /// </summary>
    public static Boolean SaveSiteSetting(String strSiteId, String strMailOverReq, String strMailUserGrp, String strMailUserGrpIntvl) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE site SET sys_requestsover=@sys_requestsover,sys_requestsovernotifygroup=@sys_requestsovernotifygroup,sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsover";
        sqlPar.Direction = ParameterDirection.Input;
        // A value that is not numeric, including an empty string, is stored as 0. For example
        // "abc" becomes 0, while "5" is passed on as the string "5" and the server converts it.
        if(LayUtil.IsNumeric(strMailOverReq)) {
            sqlPar.Value = strMailOverReq;
        } else {
            sqlPar.Value = 0;
        }        
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifygroup";
        sqlPar.Direction = ParameterDirection.Input;
        
        // "0" is the value for no group, and it is stored as NULL rather than 0. This lets the
        // column hold NULL when no group is chosen instead of pointing at group 0. Any other
        // value, including an empty string, is stored as given.
        if(strMailUserGrp == "0") {
            sqlPar.Value = System.DBNull.Value;
        } else {
            sqlPar.Value = strMailUserGrp;
        }
        
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifyfreq";
        sqlPar.Direction = ParameterDirection.Input;
        // The interval is not checked here. A non-numeric value reaches the database unchanged.
        sqlPar.Value = strMailUserGrpIntvl;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }

    /// <summary>
    /// Saves POP and SMTP settings for a company. inemailmethod, the IMAP columns and the import
    /// flags are not in this statement, so they keep their stored values.
    /// </summary>
    public static Boolean SaveCompanyMails(String strCompanyId, String inemailpopserver, String inemailpopusr, String inemailpoppwd, String inemailpopport, String inemailpopssl, String outemailsmtpserver, String outemailsmtpport, String outemailsmtpuser, String outemailaddr, String outemailsmtppass, String outemailrpladdr, String outemaildispname, String outemailssl) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailpopserver=@inemailpopserver, inemailpopusr=@inemailpopusr, inemailpoppwd=@inemailpoppwd, inemailpopport=@inemailpopport, inemailpopssl=@inemailpopssl, outemailsmtpserver=@outemailsmtpserver, outemailsmtpport=@outemailsmtpport, outemailsmtpuser=@outemailsmtpuser, outemailaddr=@outemailaddr, outemailsmtppass=@outemailsmtppass, outemailrpladdr=@outemailrpladdr, outemaildispname=@outemaildispname, outemailssl=@outemailssl WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strCompanyId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopusr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopusr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpoppwd";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpoppwd;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopssl;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpuser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpuser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailaddr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailaddr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtppass";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtppass;
        sqlCmd.Parameters.Add(sqlPar);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailrpladdr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailrpladdr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemaildispname";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemaildispname;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// This is the company version of SaveSiteSetting. Non-numeric thresholds become 0 here as
    /// well. The group value is stored exactly as passed, so "0" is saved as "0" and not as NULL.
    /// </summary>
    public static Boolean SaveCompanySetting(String strCompanyId, String strMailOverReq, String strMailUserGrp, String strMailUserGrpIntvl) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET sys_requestsover=@sys_requestsover,sys_requestsovernotifygroup=@sys_requestsovernotifygroup,sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strCompanyId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsover";
        sqlPar.Direction = ParameterDirection.Input;
        if (LayUtil.IsNumeric(strMailOverReq)) {
            sqlPar.Value = strMailOverReq;
        } else {
            sqlPar.Value = 0;
        }
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifygroup";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMailUserGrp;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifyfreq";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMailUserGrpIntvl;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }

    /// <summary>
    /// Saves the full company mail configuration, with the same columns as SaveSiteMails. The POP
    /// SSL column is filled from the parameter named inemailssl.
    /// </summary>
    public static Boolean SaveComMails(String strComId, String inemailmethod, String inemailpopserver, String inemailpopusr, String inemailpoppwd, String inemailpopport, String inemailssl, String inemailimapserver,
        String inemailimapusr, String inemailimappwd, String inemailimapport, String inemailimapssl, String inemailimapmailbox, String outemailsmtpserver, String outemailsmtpport, String outemailsmtpuser, String outemailaddr,
        String outemailsmtppass, String outemailrpladdr, String outemaildispname, String outemailssl, String inemailimportrequests, String inemailimportcomments) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailmethod=@inemailmethod, inemailpopserver=@inemailpopserver, inemailpopusr=@inemailpopusr, inemailpoppwd=@inemailpoppwd, inemailpopport=@inemailpopport, inemailpopssl=@inemailpopssl, inemailimapserver=@inemailimapserver, inemailimapusr=@inemailimapusr, inemailimappwd=@inemailimappwd, inemailimapport=@inemailimapport, inemailimapssl=@inemailimapssl, inemailimapmailbox=@inemailimapmailbox, outemailsmtpserver=@outemailsmtpserver, outemailsmtpport=@outemailsmtpport, outemailsmtpuser=@outemailsmtpuser, outemailaddr=@outemailaddr, outemailsmtppass=@outemailsmtppass, outemailrpladdr=@outemailrpladdr, outemaildispname=@outemaildispname, outemailssl=@outemailssl, inemailimportrequests=@inemailimportrequests, inemailimportcomments=@inemailimportcomments  WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strComId;
        sqlCmd.Parameters.Add(sqlPar);
        // SqlClient matches this name to @inemailmethod in the statement even though it has no
        // leading @.
        sqlCmd.Parameters.AddWithValue("inemailmethod",inemailmethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopusr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopusr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpoppwd";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpoppwd;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        sqlCmd.Parameters.AddWithValue("@inemailimapserver", inemailimapserver);
        sqlCmd.Parameters.AddWithValue("@inemailimapusr", inemailimapusr);
        sqlCmd.Parameters.AddWithValue("@inemailimappwd", inemailimappwd);
        sqlCmd.Parameters.AddWithValue("@inemailimapport", inemailimapport);
        sqlCmd.Parameters.AddWithValue("@inemailimapssl", inemailimapssl);
        sqlCmd.Parameters.AddWithValue("@inemailimapmailbox", inemailimapmailbox);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpuser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpuser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailaddr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailaddr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtppass";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtppass;
        sqlCmd.Parameters.Add(sqlPar);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailrpladdr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailrpladdr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemaildispname";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemaildispname;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        sqlCmd.Parameters.AddWithValue("@inemailimportrequests", inemailimportrequests);
        sqlCmd.Parameters.AddWithValue("@inemailimportcomments", inemailimportcomments);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Returns the sites whose mail the given user imports. A site qualifies when its incoming
    /// method is 'cdo' with a drop folder that is neither NULL nor empty. It also qualifies when it
    /// has a POP server that is neither NULL nor empty. A site with only IMAP settings is not
    /// returned. Sites are limited to those linked to the user in analsite.
    /// </summary>
    public static DataSet GetUserPop3Site(String strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        // Both NULL and '' are tested, because an empty string is not NULL in SQL and would
        // otherwise count as configured.
        sqlCmd.CommandText = "SELECT * FROM [site] WHERE ((inemailmethod='cdo' AND inemailcdodropfolder IS NOT NULL AND inemailcdodropfolder<>'' ) OR (inemailpopserver IS NOT NULL AND inemailpopserver<>'')) AND sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@sys_username)" ;
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_username";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);
        return (LayUtilDA.GetDSCMD(sqlCmd));
    }

    /// <summary>
    /// Adds one row for each login, with the server's current time from GetDate(). Nothing stops a
    /// second row for the same user, so one user can have several rows.
    /// </summary>
    public static Boolean InsUserSession(String strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        // The INSERT has no column list, so it depends on userloggin having exactly these two
        // columns in this order: user name first, then time. Adding or reordering columns in the
        // table breaks this statement.
        sqlCmd.CommandText = "INSERT INTO userloggin VALUES(@strUser, GetDate())";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strUser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Removes every row for the user in one statement. This includes duplicates left by repeated
    /// logins.
    /// </summary>
    public static Boolean DelUserSession(String strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM userloggin WHERE sys_username=@strUser";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strUser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// DISTINCT is needed because InsUserSession can store several rows for the same user. The
    /// result holds one row per user.
    /// </summary>
    public static DataSet GetUsersInSession() {
        return LayUtilDA.GetDSSQL("SELECT DISTINCT(sys_username) FROM userloggin");
    }

    /// <summary>
    /// Deletes every session row for all users, with no filter.
    /// </summary>
    public static Boolean ClearUserSession() {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM userloggin";
        sqlCmd.CommandType = CommandType.Text;
        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Adds a change-approval board group with a name and a description. The INSERT has no column
    /// list, so it depends on [cab] having exactly two columns in the order name, description.
    /// </summary>
    public static Boolean InsCabGrp(String strName, String strDesc) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO [cab] VALUES(@strName,@strDesc)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strName";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strName;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strDesc";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Renames a group and replaces its description. sys_cab is both the match key and a column
    /// that changes. If strOldName matches no row, nothing changes. Rows elsewhere that refer to
    /// the old name are not updated by this statement.
    /// </summary>
    public static Boolean UpdCabGrp(String strOldName, String strName, String strDesc) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [cab] SET sys_cab=@strName,sys_cab_description=@strDesc WHERE sys_cab=@strOldName";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strName";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strName;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strOldName";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strOldName;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strDesc";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
}
