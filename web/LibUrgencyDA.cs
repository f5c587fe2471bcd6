/*
 * Static data access for the urgency lookup table. It finds rows by name (sys_urgency) or id
 * (sys_urgency_id), inserts, renames and deletes them, and counts request, problem and change rows
 * that use a given urgency value. Every statement is a SqlCommand with bound parameters, run
 * through LayUtilDA.GetDSSQL, GetDSCMD or RunSqlCmd. The class keeps no state, so the methods can
 * be called in any order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public class LibUrgencyDA
{
    public LibUrgencyDA()
    {
    }

    /// <summary>
    /// An empty name returns the whole table ordered by sys_urgency; any other name returns only
    /// rows whose sys_urgency equals it exactly.
    /// </summary>
    public static DataSet GetItemInfo(string strName)
    {
        if(strName=="")
            return(LayUtilDA.GetDSSQL("SELECT * FROM urgency ORDER BY sys_urgency"));
        else
        {
            SqlCommand cmd=new SqlCommand();
            cmd.CommandText="SELECT * FROM urgency WHERE sys_urgency=@sys_urgency";
            cmd.CommandType=CommandType.Text;
            SqlParameter p=new SqlParameter();

            p.ParameterName="@sys_urgency";
            p.Direction=ParameterDirection.Input;
            p.Value=strName;
            cmd.Parameters.Add(p);
            
            return(LayUtilDA.GetDSCMD(cmd));
        }
    }
    
    /// <summary>
    /// Reads sys_urgency_id from the first returned row, or gives "" when there is no dataset,
    /// table or row; because an empty name makes GetItemInfo return every row, "" yields the id of
    /// the first urgency in sys_urgency order.
    /// </summary>
    public static string GetItemIdByName(string strName)
    {
        DataSet ds=GetItemInfo(strName);
        if(ds!=null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count>0)
        {
            return(ds.Tables[0].Rows[0]["sys_urgency_id"].ToString());
        }   
        return("");
    }
    
    public static DataSet GetItemInfoById(string strId)
    {
        // An empty id returns null rather than an empty DataSet, so callers must test for null
        // before reading tables.
        if(strId=="")
        {
            return(null);
        }
        else
        {
            SqlCommand cmd=new SqlCommand();
            cmd.CommandText="SELECT * FROM urgency WHERE sys_urgency_id=@strId";
            cmd.CommandType=CommandType.Text;
            SqlParameter p=new SqlParameter();

            p.ParameterName="@strId";
            p.Direction=ParameterDirection.Input;
            p.Value=strId;
            cmd.Parameters.Add(p);
            
            return(LayUtilDA.GetDSCMD(cmd));
        }
    }
    
    public static bool CheckExist(string strName)
    {
        // This guard matters: GetItemInfo("") returns the whole table, which would report true
        // whenever any urgency exists.
        if(strName=="")
            return false;
        
        DataSet ds=GetItemInfo(strName);
        if(ds.Tables[0].Rows.Count>0)
            return(true);
        return(false);
    }
    
    public static bool CheckExistId(string strId)
    {
        // GetItemInfoById("") returns null, so returning early here keeps the Tables lookup below
        // from running on a null dataset.
        if(strId=="")
            return false;
        
        DataSet ds=GetItemInfoById(strId);
        if(ds.Tables[0].Rows.Count>0)
            return(true);
        return(false);
    }
    
    /// <summary>
    /// Adds one row with the given name and description and returns RunSqlCmd's result; it does not
    /// test for an existing name, which CheckExist can be used for first.
    /// </summary>
    public static bool InsertItem(string strName,string strDesc)
    {
        SqlCommand cmd=new SqlCommand();
        cmd.CommandText="INSERT INTO " + 
        "urgency(sys_urgency,"+
        "sys_urgency_description)" +
        " VALUES " +
        "(@sys_urgency,"+
        "@sys_urgency_description)";
        
        SqlParameter p=new SqlParameter();
        p.ParameterName="@sys_urgency";
        p.Direction=ParameterDirection.Input;
        p.Value=strName;
        cmd.Parameters.Add(p);
        
        p=new SqlParameter();
        p.ParameterName="@sys_urgency_description";
        p.Direction=ParameterDirection.Input;
        p.Value=strDesc;
        cmd.Parameters.Add(p);
        
        return(LayUtilDA.RunSqlCmd(cmd));
    }

    /// <summary>
    /// Every row whose name equals strOldName gets the new name and description; parameters are
    /// bound by name, so adding them in a different order from the SQL text does not matter.
    /// </summary>
    public static bool UpdateItem(string strOldName, string strNewName, string strDesc)
    {
        SqlCommand cmd=new SqlCommand();
        cmd.CommandText="UPDATE urgency " +
                        "SET " +
                        "sys_urgency=@sys_urgency_new,"+
                        "sys_urgency_description=@sys_urgency_description " +
                        "WHERE sys_urgency=@sys_urgency_old";
        
        SqlParameter p=new SqlParameter();
        
        p.ParameterName="@sys_urgency_old";
        p.Direction=ParameterDirection.Input;
        p.Value=strOldName;
        cmd.Parameters.Add(p);

        
        p=new SqlParameter();
        p.ParameterName="@sys_urgency_new";
        p.Direction=ParameterDirection.Input;
        p.Value=strNewName;
        cmd.Parameters.Add(p);
        
        p=new SqlParameter();
        p.ParameterName="@sys_urgency_description";
        p.Direction=ParameterDirection.Input;
        p.Value=strDesc;
        cmd.Parameters.Add(p);

        return(LayUtilDA.RunSqlCmd(cmd));
    }
    
    public static int CheckDependant(string strName)
    {
        return(0);
    }

    /// <summary>
    /// Removes every row with this name; it does not consult the CheckDependant counts itself.
    /// </summary>
    public static bool DeleteItem(string strName)
    {
        SqlCommand cmd=new SqlCommand();
        cmd.CommandText="DELETE FROM urgency WHERE sys_urgency=@sys_urgency";
        
        SqlParameter p=new SqlParameter();
        p.ParameterName="@sys_urgency";
        p.Direction=ParameterDirection.Input;
        p.Value=strName;
        cmd.Parameters.Add(p);
        
        return(LayUtilDA.RunSqlCmd(cmd));
    }

    /// <summary>
    /// Although the parameter is named strId, its value is compared with the sys_urgency column of
    /// request; all matching rows are fetched and counted in memory.
    /// </summary>
    public static int CheckDependantReq(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM request WHERE sys_urgency=@sys_urgency";
        cmd.CommandType = CommandType.Text;
        SqlParameter p = new SqlParameter();

        p.ParameterName = "@sys_urgency";
        p.Direction = ParameterDirection.Input;
        p.Value = strId;
        cmd.Parameters.Add(p);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        return (ds.Tables[0].Rows.Count);
    }

    /// <summary>
    /// Same lookup as CheckDependantReq, against the problem table.
    /// </summary>
    public static int CheckDependantProblem(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM problem WHERE sys_urgency=@sys_urgency";
        cmd.CommandType = CommandType.Text;
        SqlParameter p = new SqlParameter();

        p.ParameterName = "@sys_urgency";
        p.Direction = ParameterDirection.Input;
        p.Value = strId;
        cmd.Parameters.Add(p);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        return (ds.Tables[0].Rows.Count);
    }

    /// <summary>
    /// Same lookup as CheckDependantReq, against the change table.
    /// </summary>
    public static int CheckDependantChg(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM change WHERE sys_urgency=@sys_urgency";
        cmd.CommandType = CommandType.Text;
        SqlParameter p = new SqlParameter();

        p.ParameterName = "@sys_urgency";
        p.Direction = ParameterDirection.Input;
        p.Value = strId;
        cmd.Parameters.Add(p);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        return (ds.Tables[0].Rows.Count);
    }

}
