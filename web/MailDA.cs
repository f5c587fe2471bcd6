/*
 * Data access for mail handling: deleting and loading stored incoming mail in mailin, keeping
 * auto-reply messages in mailoofmsg, and finding a record number inside mail text. GetIdFrmText
 * scans text for runs of digits, using GetFirstNoFrmText to pull out each run. It then asks
 * RequestDA, ProblemDA or ChangeDA whether that number exists as a record of the chosen kind. All
 * SQL goes through LayUtilDA.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using EASendMail;
using EAGetMail;
using System.Security.Principal;

/// <summary>
/// Exchange管理
/// </summary>
public class MailDA
{
    public MailDA()
    {
    }

    #region 邮件接收(receive mail)

    public static bool DelMailIn(string strId)
    {
        //Sql语句
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [mailin] WHERE sys_mail_id=@strId";
        cmd.CommandType = CommandType.Text;
        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@strId";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strId;
        cmd.Parameters.Add(parm);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static DataSet LoadMailInById(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [mailin] WHERE sys_mail_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@strId";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strId;
        cmd.Parameters.Add(parm);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Returns the first unbroken run of digits, testing one character at a time with
    /// LayUtil.IsDigit. For example, "ab12c3" gives "12", and text with no digits gives "".
    /// </summary>
    public static string GetFirstNoFrmText(string strText)
    {
        StringBuilder strResult = new StringBuilder();
        for (int i = 0; i < strText.Length; i++)
        {
            string ch = strText.Substring(i, 1);
            if (LayUtil.IsDigit(ch))
            {
                strResult.Append(ch);
            }
            else
            {
                // Non-digits before the first digit are skipped, and the first non-digit after it
                // ends the run.
                if (strResult.Length > 0)
                {
                    break;
                }
            }
        }

        return strResult.ToString();
    }

    //获取id
    public static string GetIdFrmText(string strSub, string strTerm, string strType)
    {
        // Looks for strTerm ignoring case. When the term is absent, the first number anywhere in
        // the text is returned without checking that a record exists.
        int index = strSub.IndexOf(strTerm, StringComparison.OrdinalIgnoreCase);
        if (index == -1)
        {
            return GetFirstNoFrmText(strSub);
        }

        // From the term onward, each number is tried in turn while it passes LayUtil.IsNumeric,
        // until one exists as a request ("r"), problem ("p") or change ("c"). Example: "Re:
        // Request 12 ref 345" with term "request" and type "r" first tries 12, then 345, and
        // returns "" if neither exists.
        String strSubTemp = strSub.Substring(index);
        String strId = GetFirstNoFrmText(strSubTemp);
        bool isFind = false;
        while (!isFind && LayUtil.IsNumeric(strId))
        {
            if (strType == "r")
            {
                DataSet ds = RequestDA.GetReqById(strId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    isFind = true;
                    break;
                }
            }
            else if (strType == "p")
            {
                DataSet ds = ProblemDA.GetProblemById(strId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    isFind = true;
                    break;
                }
            }
            else if (strType == "c")
            {
                DataSet ds = ChangeDA.GetChangeById(strId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    isFind = true;
                    break;
                }
            }

            if (!isFind)
            {
                // The current number is the first digit run in strSubTemp, so IndexOf finds its
                // start, and cutting just past it moves on to the next number. In the example,
                // "12" starts at 8, so the text becomes " ref 345". For a type other than r, p or
                // c nothing is ever found, and the loop walks through every number.
                index = strSubTemp.IndexOf(strId);
                int i = index + strId.Length;
                // Stops when the number reaches the end of the text, since no further number can
                // follow.
                if (i >= strSubTemp.Length)
                {
                    break;
                }
                strSubTemp = strSubTemp.Substring(i);
                strId = GetFirstNoFrmText(strSubTemp);
            }
        }

        if (isFind == true)
        {
            return strId;
        }

        return "";
    }

    #endregion

    #region 自动回复(auto reply)

    /// <summary>
    /// Returns all auto-reply messages in id order, as a DataTable rather than a DataSet.
    /// </summary>
    public static DataTable GetOOFMessage()
    {
        return LayUtilDA.GetDTSQL("SELECT * FROM mailoofmsg ORDER BY sys_oofmsg_id");
    }

    public static DataTable GetOOFMessageById(String strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [mailoofmsg] WHERE sys_oofmsg_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@strId";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strId;
        cmd.Parameters.Add(parm);
        return LayUtilDA.GetDTCMD(cmd);
    }

    public static bool InsertOOFMessage(String strMessage, String strCaseSensitive)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO [mailoofmsg](sys_oofmsg_text, sys_casesensitive) VALUES(@sys_oofmsg_text, @sys_casesensitive)";
        cmd.CommandType = CommandType.Text;

        // sys_casesensitive is stored as the string given. AddWithValue lets SqlClient infer each
        // parameter type from its value.
        cmd.Parameters.AddWithValue("@sys_oofmsg_text", strMessage);
        cmd.Parameters.AddWithValue("@sys_casesensitive", strCaseSensitive);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static bool UpdOOFMessage(String strId, String strMessage, String strCaseSensitive)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [mailoofmsg] SET sys_oofmsg_text=@sys_oofmsg_text, sys_casesensitive=@sys_casesensitive WHERE sys_oofmsg_id=@sys_oofmsg_id";
        cmd.CommandType = CommandType.Text;

        // Parameters are matched by name, so their order here need not follow the SQL.
        cmd.Parameters.AddWithValue("@sys_oofmsg_id", strId);
        cmd.Parameters.AddWithValue("@sys_oofmsg_text", strMessage);
        cmd.Parameters.AddWithValue("@sys_casesensitive", strCaseSensitive);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static bool DelOOFMessage(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [mailoofmsg] WHERE sys_oofmsg_id=@sys_oofmsg_id";
        cmd.CommandType = CommandType.Text;

        cmd.Parameters.AddWithValue("@sys_oofmsg_id", strId);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    #endregion
}
