/*
 * Lists, reads, renames and deletes rows of the requesttemplate table, where sys_request_id
 * identifies a template and sys_requesttemplate holds its name. Each call builds one SqlCommand,
 * binding the id and name as parameters, and hands it to the LayUtilDA helpers. Reads come back as
 * the helpers' DataSet, and writes return RunSqlCmd's bool unchanged.
 */
using System.Web;
using System.Data.SqlClient;
using System.Data;

/// <summary>
///LibReqTemplateDA 的摘要说明
/// </summary>
public class LibReqTemplateDA
{
	public LibReqTemplateDA()
	{

	}
    /// <summary>
    /// 获取所有模板
    /// </summary>
    /// <returns></returns>
    public static DataSet GetTemplateList()
    {
        // Templates come back sorted by name.
        return LayUtilDA.GetDSSQL("SELECT * FROM requesttemplate ORDER BY sys_requesttemplate");
    }

    /// <summary>
    /// 根据id获取模板信息
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    public static DataSet GetTemplateInfoById(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        // The id goes in as a parameter, so its text is never inserted into the SQL.
        cmd.CommandText = "SELECT * FROM requesttemplate WHERE sys_request_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter par = new SqlParameter();
        par.ParameterName = "@strId";
        par.Direction = ParameterDirection.Input;
        par.Value = strId;
        cmd.Parameters.Add(par);

        return LayUtilDA.GetDSCMD(cmd);
       
    }

    /// <summary>
    /// 更新模板名称
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public static bool UpdateName(string strId, string strName)
    {
        SqlCommand cmd = new SqlCommand();
        // Only the name column changes; the id stays the same.
        cmd.CommandText = "UPDATE requesttemplate SET sys_requesttemplate=@strName WHERE sys_request_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter par = new SqlParameter();
        par.ParameterName = "@strId";
        par.Direction = ParameterDirection.Input;
        par.Value = strId;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@strName";
        par.Direction = ParameterDirection.Input;
        par.Value = strName;
        cmd.Parameters.Add(par);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// 删除模板
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    public static bool DeleteTemplate(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        // Deletes only the row whose id matches exactly.
        cmd.CommandText = "DELETE FROM requesttemplate WHERE sys_request_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter par = new SqlParameter();
        par.ParameterName = "@strId";
        par.Direction = ParameterDirection.Input;
        par.Value = strId;
        cmd.Parameters.Add(par);

        return LayUtilDA.RunSqlCmd(cmd);
    }

}
