/*
 * Reads and maintains request class records in the requestclass table, and the request type
 * exclusions kept in requesttypedeny, through parameterized SQL commands. Queries go through
 * LayUtilDA.GetDSCMD, GetDSSQL or GetDTSQL, and writes go through LayUtilDA.RunSqlCmd. The class
 * id is the key that ties requestclass to the request, requesttemplate, userrequestclass,
 * enduserrequestclass, userform and userqamenu tables, and to reqclass attributes in the XML email
 * body files. Renaming or deleting a class therefore takes several calls, one per group of
 * dependent rows, and no transaction is opened here to tie them together. Many getters treat an
 * empty class id as "all rows" rather than as a key.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web.Hosting;
using System.Xml;
using System.IO;
using System.Linq;

/// <summary>
/// Every member is static and no fields are declared, so an instance carries no state.
/// </summary>
public class LibReqClassDA
{
    /// <summary>
    /// Has an empty body; callers can use the static methods without constructing an instance.
    /// </summary>
    public LibReqClassDA()
    {
    }
    /// <summary>
    /// With an empty parent id this returns the top-level request types, whose parent column is
    /// NULL. Any other value returns only the direct children of that parent, one level down. For
    /// example, "" gives the roots and a root's id gives its children.
    /// </summary>
    public static DataSet GetRequestTypeNodes(string strParentType)
    {
        SqlCommand sqlComm = new SqlCommand();
        // Both branches below replace this text, so the unfiltered SELECT is never the one that
        // runs.
        sqlComm.CommandText = "SELECT [sys_requesttype_id],[sys_requesttypeparent_id] FROM [requesttype]";
        if (strParentType == "")//If not based on parent, grab parent
        {
            // An empty string is used to mean "no parent" because a NULL parent cannot be matched
            // by the equality filter in the other branch.
            sqlComm.CommandText = "SELECT [sys_requesttype_id],[sys_requesttypeparent_id] FROM [requesttype] WHERE [sys_requesttypeparent_id] is NULL";
        }
        else//If based on parent, grab them
        {
            sqlComm.CommandText = "SELECT [sys_requesttype_id],[sys_requesttypeparent_id] FROM [requesttype] WHERE [sys_requesttypeparent_id]=@sys_requesttypeparent_id";
            SqlParameter param1 = new SqlParameter();
            param1.ParameterName = "@sys_requesttypeparent_id";
            param1.Direction = ParameterDirection.Input;
            param1.Value = strParentType;
            sqlComm.Parameters.Add(param1);
        }
        sqlComm.CommandType = CommandType.Text;
        // The result holds one table with the type id and the parent id, which is enough for the
        // caller to build the type tree level by level.
        return LayUtilDA.GetDSCMD(sqlComm);
    }
    /// <summary>
    /// Returns the rows of requesttypedeny for one class, pairing each excluded request type id
    /// with the class id.
    /// </summary>
    public static DataSet GetRequestTypeExclude(string strClass)
    {
        // An empty class is mapped to the literal key "(Default)", so exclusions stored under that
        // id act as the default set. Unlike the getters below, empty here never means "all
        // classes".
        if (strClass == "")
            strClass = "(Default)";
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT [sys_requesttype_id] ,[sys_requestclass_id] FROM [requesttypedeny] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        return LayUtilDA.GetDSCMD(sqlComm);
    }
    /// <summary>
    /// Returns the summary columns of requestclass: id, description, new end-user flag,
    /// close-on-tasks-complete, form generator, spawn, end-user and anal class flags. It omits the
    /// newuser, allrequestclass and replyemail columns that GetReqClass returns.
    /// </summary>
    public static DataSet GetReqClassOrderByDescription(string strClass)
    {
        // Only this all-classes branch sorts by description. The single-class branch below has no
        // ORDER BY, which does not matter because it matches at most one id.
        if (strClass == "")
            return LayUtilDA.GetDSSQL("SELECT [sys_requestclass_id], [sys_requestclass_desc], [sys_requestclass_neweuser], [sys_requestclass_closeontaskscomplete], [sys_formgenerator],[sys_requestspawnclass],[sys_requesteuserclass],[sys_requestanalclass] FROM [requestclass] ORDER BY sys_requestclass_desc ASC");
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT [sys_requestclass_id], [sys_requestclass_desc], [sys_requestclass_neweuser], [sys_requestclass_closeontaskscomplete], [sys_formgenerator],[sys_requestspawnclass],[sys_requesteuserclass],[sys_requestanalclass] FROM [requestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        return LayUtilDA.GetDSCMD(sqlComm);
    }
    /// <summary>
    /// Like GetReqClassOrderByDescription, but it also returns sys_requestclass_newuser,
    /// sys_allrequestclass and sys_replyemail, in unspecified row order. An empty id returns every
    /// class, and any other id filters to that class.
    /// </summary>
    public static DataSet GetReqClass(string strClass)
    {
        if (strClass == "")
            return LayUtilDA.GetDSSQL("SELECT [sys_requestclass_id], [sys_requestclass_desc], [sys_requestclass_newuser], [sys_requestclass_neweuser], [sys_requestclass_closeontaskscomplete], [sys_requestanalclass] , [sys_requesteuserclass], [sys_requestspawnclass], [sys_formgenerator], [sys_allrequestclass], [sys_replyemail] FROM [requestclass]");
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT [sys_requestclass_id], [sys_requestclass_desc], [sys_requestclass_newuser], [sys_requestclass_neweuser], [sys_requestclass_closeontaskscomplete], [sys_requestanalclass] , [sys_requesteuserclass], [sys_requestspawnclass], [sys_formgenerator],[sys_allrequestclass], [sys_replyemail] FROM [requestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        return LayUtilDA.GetDSCMD(sqlComm);
    }
    /// <summary>
    /// Returns every column, including the XML form columns that InsertClass copies. An empty id
    /// returns the whole table, which makes Rows[0] there the first row the server happens to
    /// return.
    /// </summary>
    public static DataSet GetReqClassAllInfo(string strClass)
    {
        if (strClass == "")
            return LayUtilDA.GetDSSQL("SELECT * FROM [requestclass]");
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT * FROM [requestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        return LayUtilDA.GetDSCMD(sqlComm);
    }

    /// <summary>
    /// Lists the full rows of classes whose sys_formgenerator flag is 1.
    /// </summary>
    public static DataSet GetReqClassFrmGen()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [requestclass] where sys_formgenerator = 1");
    }
    /// <summary>
    /// Filters only on the class id; the query has no sys_formgenerator condition. A null id is
    /// turned into "", so it is compared as an empty id rather than treated as "all classes" the
    /// way the other getters treat "".
    /// </summary>
    public static DataSet GetReqClsFrmGenByCls(string strClass)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT * FROM [requestclass] where sys_requestclass_id = @sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        sqlComm.Parameters.AddWithValue("@sys_requestclass_id", strClass ?? "");
        return LayUtilDA.GetDSCMD(sqlComm);
    }

    /// <summary>
    /// Inserts a new class row. The three user, spawn and end-user XML form columns come either
    /// from an existing class (strXMLCopyClass) or from the built-in templates below, depending on
    /// nFrmGen. The end-user spawn form is always copied from that class. The integer flags are
    /// written as given, and nOnlyFrm is stored in sys_allrequestclass.
    /// </summary>
    public static void InsertClass(string strClass, string strDesc, int nNewUser, int nNewEndUser, int nComplete, string strXMLCopyClass, int nAnalClass, int nEuserClass, int nSpawnClass, int nFrmGen, int nOnlyFrm, string strRpyEmail)
    {
        // This is loaded before any branch because at least the end-user spawn column is always
        // read from it. If the lookup returns no rows, the later Rows[0] access throws and nothing
        // is inserted. An empty strXMLCopyClass returns all classes, so the first row returned
        // supplies the forms.
        DataSet dstXMLCopy = GetReqClassAllInfo(strXMLCopyClass);
        // These are form layout templates. The {{enduser}}, {{user}} and {{request}} tokens are
        // left in the text as placeholders, and the elements give position, font and the bound
        // column (sys_notes, sys_requesttype_id) of each control.
        string strXMLUserform = "<request pagecolor=\"#F8F8F8\" toolboxtop=\"48\" toolboxleft=\"1008\" table=\"request\" backimg=\"\" tab=\"true\"><label24 top=\"8\" left=\"264\" font-family=\"Verdana\" font-size=\"41\" color=\"#000066\" font-bold=\"false\">{{enduser}} Request Form</label24><sys_field16 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" userreq=\"false\" width=\"500\" caption=\"\" tabindex=\"\" height=\"50\" left=\"56\" top=\"328\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_notes</sys_field16><sys_field17 font-family=\"Verdana\" font-size=\"18\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"184\" top=\"104\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_requesttype_id</sys_field17><sys_field20 font-family=\"Verdana\" font-size=\"14\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"184\" top=\"160\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_requesttype_id</sys_field20><sys_button1 top=\"64\" left=\"872\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/Save_icon_24ds.png\" imagealt=\"Save {{enduser}} {{request}}\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Save</sys_button1><sys_button2 top=\"64\" left=\"824\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/cancel_icon_24ds.png\" imagealt=\"Cancel {{enduser}} {{request}} Changes\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Cancel</sys_button2><label27 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" font-bold=\"false\" left=\"56\" top=\"304\">Please add any additional information:</label27><label28 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" font-bold=\"false\" left=\"56\" top=\"432\">You must provide a copy of your monthly bill with Stipend form</label28></request>";
        string strXMLEnduserform = "<request pagecolor=\"#F8F8F8\" toolboxtop=\"48\" toolboxleft=\"1008\" table=\"request\" backimg=\"\" tab=\"true\"><label33 top=\"8\" left=\"264\" font-family=\"Verdana\" font-size=\"41\" color=\"#000066\" font-bold=\"false\">{{user}} {{request}} Form</label33><sys_field16 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" userreq=\"false\" width=\"500\" caption=\"\" tabindex=\"\" height=\"50\" left=\"56\" top=\"328\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_notes</sys_field16><sys_field17 font-family=\"Verdana\" font-size=\"18\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"184\" top=\"104\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_requesttype_id</sys_field17><sys_field20 font-family=\"Verdana\" font-size=\"14\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"184\" top=\"160\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_requesttype_id</sys_field20><sys_button1 top=\"64\" left=\"872\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/Save_icon_24ds.png\" imagealt=\"Save {{enduser}} {{request}}\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Save</sys_button1><sys_button2 top=\"64\" left=\"824\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/cancel_icon_24ds.png\" imagealt=\"Cancel {{enduser}} {{request}} Changes\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Cancel</sys_button2><label27 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" font-bold=\"false\" left=\"56\" top=\"304\">Please add any additional information:</label27><label28 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" font-bold=\"false\" left=\"56\" top=\"432\">You must provide a copy of your monthly bill with Stipend form</label28></request>";
        string strXMLUserformSpawned = "<request pagecolor=\"#F8F8F8\" toolboxtop=\"48\" toolboxleft=\"1008\" table=\"request\" backimg=\"\" tab=\"true\"><label33 top=\"8\" left=\"264\" font-family=\"Verdana\" font-size=\"41\" color=\"#000066\" font-bold=\"false\">{{user}}  Spawned {{request}}</label33><sys_field16 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" userreq=\"false\" width=\"500\" caption=\"\" tabindex=\"\" height=\"50\" left=\"56\" top=\"328\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_notes</sys_field16><sys_field17 font-family=\"Verdana\" font-size=\"18\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"184\" top=\"104\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_requesttype_id</sys_field17><sys_field20 font-family=\"Verdana\" font-size=\"14\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"184\" top=\"160\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_requesttype_id</sys_field20><sys_button1 top=\"64\" left=\"872\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/Save_icon_24ds.png\" imagealt=\"Save {{enduser}} {{request}}\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Save</sys_button1><sys_button2 top=\"64\" left=\"824\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/cancel_icon_24ds.png\" imagealt=\"Cancel {{enduser}} {{request}} Changes\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Cancel</sys_button2><label27 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" font-bold=\"false\" left=\"56\" top=\"304\">Please add any additional information:</label27><label28 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" font-bold=\"false\" left=\"56\" top=\"432\">You must provide a copy of your monthly bill with Stipend form</label28></request>";
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "INSERT INTO [requestclass](sys_requestclass_id, sys_requestclass_desc, sys_requestclass_xmluserform,sys_requestclass_xmluserformspawn, sys_requestclass_xmlenduserform, sys_requestclass_xmlenduserformspawn,sys_requestclass_newuser, sys_requestclass_neweuser, sys_requestclass_closeontaskscomplete,sys_requestanalclass,sys_requesteuserclass,sys_requestspawnclass,sys_formgenerator,sys_allrequestclass,sys_replyemail) VALUES(@strClass, @strDesc,@sys_requestclass_xmluserform, @sys_requestclass_xmluserformspawn, @sys_requestclass_xmlenduserform, @sys_requestclass_xmlenduserformspawn, @nNewUser, @nNewEndUser,@nComplete,@nAnalClass,@nEuserClass,@nSpawnClass,@nFrmGen,@nOnlyFrm,@strRpyEmail)";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strClass";
        param.Direction = ParameterDirection.Input;
        param.Value = strClass;
        sqlComm.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDesc";
        param.Direction = ParameterDirection.Input;
        param.Value = strDesc;
        sqlComm.Parameters.Add(param);
        // When nFrmGen is 1 the built-in template strings are stored; any other value, including
        // 0, copies the form XML from the source class row.
        if (nFrmGen != 1)
        {
            param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_xmluserform";
            param.Direction = ParameterDirection.Input;
            param.Value = dstXMLCopy.Tables[0].Rows[0]["sys_requestclass_xmluserform"].ToString();
             sqlComm.Parameters.Add(param);
        }
        else
        {
            param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_xmluserform";
            param.Direction = ParameterDirection.Input;
            // In the generator case this column receives strXMLEnduserform, and the end-user form
            // column further down receives strXMLUserform.
            param.Value = strXMLEnduserform;
            sqlComm.Parameters.Add(param);
        }
        if (nFrmGen != 1)
        {
            param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_xmluserformspawn";
            param.Direction = ParameterDirection.Input;
            
            param.Value = dstXMLCopy.Tables[0].Rows[0]["sys_requestclass_xmluserformspawn"].ToString(); 
            
           sqlComm.Parameters.Add(param);
        }
        else
        {
            param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_xmluserformspawn";
            param.Direction = ParameterDirection.Input;
             
            param.Value =  strXMLUserformSpawned;
            sqlComm.Parameters.Add(param);
        }
        if (nFrmGen != 1)
        {
            param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_xmlenduserform";
            param.Direction = ParameterDirection.Input;
            param.Value = dstXMLCopy.Tables[0].Rows[0]["sys_requestclass_xmlenduserform"].ToString();
            sqlComm.Parameters.Add(param);
        }
        else
        {
            param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_xmlenduserform";
            param.Direction = ParameterDirection.Input;
            param.Value = strXMLUserform;
            sqlComm.Parameters.Add(param);
        }
        // This parameter has no nFrmGen branch, so even generated classes take their end-user
        // spawn form from the copy class row.
        param = new SqlParameter();
        param.ParameterName = "@sys_requestclass_xmlenduserformspawn";
        param.Direction = ParameterDirection.Input;
        param.Value = dstXMLCopy.Tables[0].Rows[0]["sys_requestclass_xmlenduserformspawn"].ToString();
        sqlComm.Parameters.Add(param);
        // AddWithValue infers the SQL type from the int, which gives the same result as the
        // explicit parameters built around it.
        sqlComm.Parameters.AddWithValue("@nNewUser", nNewUser);
        param = new SqlParameter();
        param.ParameterName = "@nNewEndUser";
        param.Direction = ParameterDirection.Input;
        param.Value = nNewEndUser;
        sqlComm.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@nComplete";
        param.Direction = ParameterDirection.Input;
        param.Value = nComplete;
        sqlComm.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@nAnalClass";
        param.Direction = ParameterDirection.Input;
        param.Value = nAnalClass;
        sqlComm.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@nEuserClass";
        param.Direction = ParameterDirection.Input;
        param.Value = nEuserClass;
        sqlComm.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@nSpawnClass";
        param.Direction = ParameterDirection.Input;
        param.Value = nSpawnClass;
        sqlComm.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@nFrmGen";
        param.Direction = ParameterDirection.Input;
        param.Value = nFrmGen;
        sqlComm.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@nOnlyFrm";
        param.Direction = ParameterDirection.Input;
        param.Value = nOnlyFrm;
        sqlComm.Parameters.Add(param);
        // Stored in sys_replyemail exactly as given; nothing here checks the address format.
        param = new SqlParameter();
        param.ParameterName = "@strRpyEmail";
        param.Direction = ParameterDirection.Input;
        param.Value = strRpyEmail;
        sqlComm.Parameters.Add(param);
        // There is no existence check beforehand, so inserting an id that is already present
        // depends on the table's own constraints to reject it.
        LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Updates every scalar setting of an existing class, keeping its id and all XML form columns
    /// unchanged. The parameter mapping matches InsertClass, so nOnlyFrm goes to
    /// sys_allrequestclass and strRpyEmail to sys_replyemail. If no row has strClass, nothing
    /// changes.
    /// </summary>
    public static void UpdateClassSameClass(string strClass, string strDesc, int nNewUser, int nNewEndUser, int nComplete, int nAnalClass, int nEuserClass, int nSpawnClass, int nFrmGen, int nOnlyFrm, string strRpyEmail)
    {
        SqlCommand sqlComm = new SqlCommand();
        // strClass appears only in the WHERE clause, so this method cannot rename a class;
        // UpdateClassChangeClass handles renames.
        sqlComm.CommandText = "UPDATE [requestclass] SET [sys_requestclass_desc]=@strDesc, [sys_requestclass_newuser]=@nNewUser, [sys_requestclass_neweuser]=@nNewEndUser,[sys_requestclass_closeontaskscomplete]=@nComplete,[sys_requestanalclass]=@nAnalClass,[sys_requesteuserclass]=@nEuserClass,[sys_requestspawnclass]=@nSpawnClass,[sys_formgenerator]=@nFrmGen,[sys_allrequestclass]=@nOnlyFrm, sys_replyemail=@strRpyEmail WHERE [sys_requestclass_id]=@strClass";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strDesc";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strDesc;
        sqlComm.Parameters.Add(param1);
        sqlComm.Parameters.AddWithValue("@nNewUser", nNewUser);
        param1 = new SqlParameter();
        param1.ParameterName = "@nNewEndUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nNewEndUser;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nComplete";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nComplete;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nAnalClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nAnalClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nEuserClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nEuserClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nSpawnClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nSpawnClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nFrmGen";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nFrmGen;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nOnlyFrm";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nOnlyFrm;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strRpyEmail";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strRpyEmail;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Counts how many request rows and request template rows point at the class, added together.
    /// For example, 3 requests and 2 templates give 5. Each table is fetched in full and only
    /// Rows.Count is used.
    /// </summary>
    public static int GetClassRequestCount(string strClass)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT * FROM [request] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        DataSet returnValue = LayUtilDA.GetDSCMD(sqlComm);
        // The first count is kept before sqlComm and param1 are rebuilt for the template query;
        // the SqlParameter is recreated rather than reused on the new command.
        int nReturnValue = returnValue.Tables[0].Rows.Count;
        sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT * FROM [requesttemplate] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        returnValue = LayUtilDA.GetDSCMD(sqlComm);
        // A result of 0 means neither table references the class. Other tables such as
        // userrequestclass are not counted.
        nReturnValue = nReturnValue + returnValue.Tables[0].Rows.Count;
        return nReturnValue;
    }
    /// <summary>
    /// Renames a class by rewriting its primary id, and at the same time sets its description,
    /// new-user flag and close-on-tasks-complete flag. Columns such as the end-user, spawn and form
    /// settings are left as they were.
    /// </summary>
    public static void UpdateClassChangeClass(string strOldClass, string strNewClass, string strDesc, int nNewUser, int nComplete)
    {
        SqlCommand sqlComm = new SqlCommand();
        // Only the requestclass row is changed. References elsewhere are moved by
        // UpdateReqTypeExc, UpdateClassRelated and DependantReplace, each in its own statement.
        sqlComm.CommandText = "UPDATE [requestclass] SET [sys_requestclass_id]=@strNewClass, [sys_requestclass_desc]=@strDesc, [sys_requestclass_newuser]=@nNewUser,[sys_requestclass_closeontaskscomplete]=@nComplete WHERE [sys_requestclass_id]=@strOldClass";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strDesc";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strDesc;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nNewUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nNewUser;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@nComplete";
        param1.Direction = ParameterDirection.Input;
        param1.Value = nComplete;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Moves all type exclusions from the old class id to the new one. If the old id has none, zero
    /// rows change.
    /// </summary>
    public static void UpdateReqTypeExc(string strOldClass, string strNewClass)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "UPDATE [requesttypedeny] SET [sys_requestclass_id]=@strNewClass WHERE [sys_requestclass_id]=@strOldClass";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Removes all type exclusions of one class, typically before AddTypeExc rebuilds them one by
    /// one.
    /// </summary>
    public static void ClearReqTypeExc(string strClass)
    {
        // An empty id returns without touching the table, so the "(Default)" key that
        // GetRequestTypeExclude maps "" to cannot be cleared through an empty argument.
        if (strClass == "")
            return;
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "DELETE FROM [requesttypedeny] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Adds one type exclusion for a class. Empty type or class ids are ignored so that blank rows
    /// are not stored.
    /// </summary>
    public static void AddTypeExc(string strType, string strClass)
    {
        if (strClass == "" || strType == "")
            return;
        SqlCommand sqlComm = new SqlCommand();
        // The VALUES list has no column names, so it relies on requesttypedeny's column order
        // being type id then class id, the same order GetRequestTypeExclude selects. No duplicate
        // check is made here.
        sqlComm.CommandText = "INSERT INTO [requesttypedeny] VALUES(@strType, @strClass)";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strType";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strType;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Moves every reference from the old class id to the new one across five tables, then rewrites
    /// the reqclass attribute in the email body XML files. The tables are request,
    /// userrequestclass, enduserrequestclass, userform (forms named after the class) and userqamenu
    /// (menu entries of the reqclass category). requesttemplate is not updated here;
    /// DependantReplace does that.
    /// </summary>
    public static void UpdateClassRelated(string strOldClass, string strNewClass)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "UPDATE request SET sys_requestclass_id=@strNewClass WHERE sys_requestclass_id=@strOldClass";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        sqlComm.CommandText = "UPDATE userrequestclass SET sys_requestclass_id=@strNewClass WHERE sys_requestclass_id=@strOldClass";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        sqlComm.CommandText = "UPDATE enduserrequestclass SET sys_requestclass_id=@strNewClass WHERE sys_requestclass_id=@strOldClass";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        // Form rows are linked by name rather than by a class column, and only the request and
        // spawnrequest form types are renamed, so other forms that share the name are untouched.
        sqlComm.CommandText = "UPDATE userform SET formname=@strNewClass WHERE formname=@strOldClass AND (formtype='request' OR formtype='spawnrequest')";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        // sys_menu_val holds different kinds of values, so the subquery limits the rename to menu
        // ids whose qamenulib category is 'reqclass'.
        sqlComm.CommandText = "UPDATE userqamenu SET sys_menu_val=@strNewClass WHERE sys_menu_val=@strOldClass AND sys_menu_id IN (SELECT sys_menu_id FROM qamenulib WHERE sys_menu_category='reqclass')";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        // A single XmlDocument is reused for every file, since each Load replaces the previous
        // contents. A null XmlResolver stops the loader from fetching external DTDs or entities.
        XmlDocument xmlX = new XmlDocument();
        xmlX.XmlResolver = null;
        DirectoryInfo info = new DirectoryInfo(HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/"));
        // Every file in the folder is loaded and saved, with no extension filter. Each file is
        // written back even when no attribute matched.
        foreach (FileInfo fileH in info.GetFiles())
        {
            xmlX.Load(fileH.FullName);
            // Only direct children of the root element are checked, so a reqclass attribute on
            // deeper elements is left as it is. Changing an attribute does not alter the child
            // list, so the live ChildNodes collection can be walked directly.
            foreach (XmlElement xNode in xmlX.DocumentElement.ChildNodes)
            {
                if (xNode.GetAttribute("reqclass") == strOldClass)
                    xNode.SetAttribute("reqclass", strNewClass);
            }
            xmlX.Save(fileH.FullName);
        }
    }
    /// <summary>
    /// Moves requests and request templates from the old class id to the new one. The request
    /// update repeats the one in UpdateClassRelated. If both run, the second finds no rows left
    /// under the old id, so running it twice gives the same result.
    /// </summary>
    public static void DependantReplace(string strOldClass, string strNewClass)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "UPDATE request SET sys_requestclass_id=@strNewClass WHERE sys_requestclass_id=@strOldClass";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        sqlComm.CommandText = "UPDATE requesttemplate SET sys_requestclass_id=@strNewClass WHERE sys_requestclass_id=@strOldClass";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@strOldClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strOldClass;
        sqlComm.Parameters.Add(param1);
        param1 = new SqlParameter();
        param1.ParameterName = "@strNewClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strNewClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Removes everything that hangs off a class except its requests and templates: user and
    /// end-user links, type exclusions, request and spawnrequest forms, reqclass menu entries, and
    /// email body entries. The requestclass row itself stays; DeleteReqClass removes it.
    /// </summary>
    public static void DeleteDependancy(string strClass)
    {
        // An empty id returns early, which stops the DELETE statements from matching rows whose
        // key is an empty string.
        if (strClass == "")
            return;
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "DELETE FROM [userrequestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        sqlComm.CommandText = "DELETE FROM [enduserrequestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        sqlComm.CommandText = "DELETE FROM [requesttypedeny] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        sqlComm.CommandText = "DELETE FROM [userform] WHERE formname=@sys_requestclass_id AND (formtype='request' OR formtype='spawnrequest')";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        sqlComm = new SqlCommand();
        // As in the rename, the subquery restricts deletion to menu items of the 'reqclass'
        // category, so equal values under other categories are kept.
        sqlComm.CommandText = "DELETE FROM [userqamenu] WHERE sys_menu_val=@sys_requestclass_id AND sys_menu_id IN (SELECT sys_menu_id FROM qamenulib WHERE sys_menu_category='reqclass')";
        sqlComm.CommandType = CommandType.Text;
        param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        LayUtilDA.RunSqlCmd(sqlComm);
        XmlDocument xmlX = new XmlDocument();
        xmlX.XmlResolver = null;
        DirectoryInfo info = new DirectoryInfo(HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/"));
        foreach (FileInfo fileH in info.GetFiles())
        {
            // Only files whose extension is exactly ".xml" are processed; the comparison is
            // case-sensitive, so ".XML" files are skipped.
            if (fileH.Extension.Equals(".xml"))
            {
                xmlX.Load(fileH.FullName);
                // The children are copied into a list first, because calling RemoveChild while
                // walking the live ChildNodes collection would change the collection being
                // iterated and skip siblings.
                foreach (XmlElement xNode in xmlX.DocumentElement.ChildNodes.Cast<XmlNode>().ToList())
                {
                    if (xNode.GetAttribute("reqclass") == strClass)
                        xmlX.DocumentElement.RemoveChild(xNode);
                }
                // The file is saved even if no element was removed.
                xmlX.Save(fileH.FullName);
            }
        }
    }
    /// <summary>
    /// Deletes only the class row and returns whatever LayUtilDA.RunSqlCmd reports for the
    /// statement. Dependent rows are not deleted here; DeleteDependancy and GetClassRequestCount
    /// deal with them.
    /// </summary>
    public static bool DeleteReqClass(string strClass)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "DELETE FROM [requestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strClass;
        sqlComm.Parameters.Add(param1);
        return LayUtilDA.RunSqlCmd(sqlComm);
    }
    /// <summary>
    /// Returns the full class rows linked to a user through userrequestclass. The inner join drops
    /// links whose class no longer exists, and a user with no links gives an empty table.
    /// </summary>
    public static DataSet GetUserReqClass(string strUser)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT requestclass.* FROM userrequestclass INNER JOIN requestclass ON userrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_username=@strUser";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        sqlComm.Parameters.Add(param1);
        return LayUtilDA.GetDSCMD(sqlComm);
    }
    /// <summary>
    /// Lists every class id except the one given, with an extra "(All)" entry first. For example,
    /// with classes A, B and C and the argument B, the rows are "(All)", A and C, with A and C in
    /// server order.
    /// </summary>
    public static DataSet GetUsersWithoutMe(string strReqClass)
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandText = "SELECT [sys_requestclass_id] FROM [requestclass] WHERE [sys_requestclass_id]<>@strReqClass";
        sqlComm.CommandType = CommandType.Text;
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strReqClass";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strReqClass;
        sqlComm.Parameters.Add(param1);
        DataSet returnValue = LayUtilDA.GetDSCMD(sqlComm);
        // NewRow takes the table's schema from the query result, and InsertAt index 0 puts "(All)"
        // ahead of the database rows. The row exists only in the returned DataSet, not in the
        // table.
        DataRow drAdd = returnValue.Tables[0].NewRow();
        drAdd["sys_requestclass_id"] = "(All)";
        returnValue.Tables[0].Rows.InsertAt(drAdd, 0);
        return returnValue;
    }
    /// <summary>
    /// Returns a DataTable, not a DataSet, with the ids of classes whose sys_requestclass_newuser
    /// flag is 1.
    /// </summary>
    public static DataTable GetReqClass2NewUser()
    {
        return LayUtilDA.GetDTSQL("SELECT [sys_requestclass_id] FROM [requestclass] WHERE sys_requestclass_newuser=1 ");
    }
    /// <summary>
    /// Same as GetReqClass2NewUser, but it filters on the end-user flag sys_requestclass_neweuser.
    /// </summary>
    public static DataTable GetReqClass2NewEUser()
    {
        return LayUtilDA.GetDTSQL("SELECT [sys_requestclass_id] FROM [requestclass] WHERE sys_requestclass_neweuser=1 ");
    }
}
