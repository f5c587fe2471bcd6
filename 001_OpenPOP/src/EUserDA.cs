using System;
using System.Data;

/// <summary>
/// End-user data calls of the directory import. The field mappings of a directory server are the
/// rows of [directorymapping] (server id, end-user field, directory attribute), which UserDA
/// already reads and writes; these calls, and the end-user lookups, are those of UserDA under
/// the end-user names.
/// </summary>
public partial class EUserDA
{
    public static DataSet GetEUserADMapping(String strId)
    {
        return UserDA.GetUserADMapping(strId);
    }

    public static DataSet GetEUserADMappingField(String strId, String strEUserField)
    {
        return UserDA.GetUserADMappingField(strId, strEUserField);
    }

    public static Boolean CheckExistEUserFldMapping(String strId, String strName)
    {
        return UserDA.CheckExistUserFldMapping(strId, strName);
    }

    public static Boolean InsEUserFldMapping(String strId, String strEUserFld, String strADAttr)
    {
        return UserDA.InsUserFldMapping(strId, strEUserFld, strADAttr);
    }

    public static Boolean UpdEUserFldMapping(String strId, String strOldEUserFld, String strEUserFld, String strADAttr)
    {
        return UserDA.UpdUserFldMapping(strId, strOldEUserFld, strEUserFld, strADAttr);
    }

    public static DataSet DelEUserADMappingField(String strId, String strEUserField)
    {
        return UserDA.DelUserADMappingField(strId, strEUserField);
    }

    public static DataSet GetDeptByEUser(String strEUser)
    {
        return UserDA.GetDeptByEUser(strEUser);
    }

    public static DataSet GetEUserInfo(String strName)
    {
        return UserDA.GetEUserInfo(strName);
    }
}
