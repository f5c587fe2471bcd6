/*
 * A thin business layer over LibReqClassDA for request classes and their request-type exclusions.
 * Most methods forward their arguments unchanged. The rest add an empty-name check, a fixed
 * "(Default)" value, or a set order of data calls. Renaming a class inserts the new class, calls
 * UpdateClassRelated with both names, and then deletes the old class. Deleting a class removes its
 * dependency rows before the class row.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class LibReqClassBR
{
	public LibReqClassBR()
	{
	}


    public static DataSet GetRequestTypeNodes(string strParentType)
    {
        return LibReqClassDA.GetRequestTypeNodes(strParentType);
    }


    public static DataSet GetRequestTypeExclude(string strClass)
    {
        return LibReqClassDA.GetRequestTypeExclude(strClass);
    }


    public static DataSet GetReqClassList()
    {
        // An empty class name is what requests the whole list from GetReqClass.
        return LibReqClassDA.GetReqClass("");
    }


    public static DataSet GetReqClassListOrderByDescription()
    {
        return LibReqClassDA.GetReqClassOrderByDescription("");
    }


    public static void ClearReqTypeExc(string strClass)
    {
        LibReqClassDA.ClearReqTypeExc(strClass);
    }


    public static void AddTypeExc(string strType, string strClass)
    {
        LibReqClassDA.AddTypeExc(strType, strClass);
    }


    /// <summary>
    /// GetReqClassList passes "" to the same GetReqClass call to get the list. The early return
    /// keeps an empty name from being checked through that path.
    /// </summary>
    public static bool ReqClassExist(string strClass)
    {
        if (strClass == "")
        {
            return false;
        }

        DataSet dsResult = LibReqClassDA.GetReqClass(strClass);

        if (dsResult.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public static void InsertClass(string strClass, string strDesc, int nNewUser, int nNewEndUser, int nComplete,
                                   int nAnalClass, int nEuserClass, int nSpawnClass, int nFrmGen,int nOnlyFrm, string strRpyEmail)
    {
        // "(Default)" fills the argument that UpdateClassChangeClass fills with the old class
        // name.
        LibReqClassDA.InsertClass(strClass, strDesc, nNewUser, nNewEndUser, nComplete, 
                                   "(Default)", nAnalClass, nEuserClass,nSpawnClass, nFrmGen, nOnlyFrm, strRpyEmail);
    }


    /// <summary>
    /// The new class is inserted first, so both classes exist while UpdateClassRelated runs. Only
    /// then is the old class deleted.
    /// </summary>
    public static void UpdateClassChangeClass(string strOldClass, string strNewClass, string strDesc, int nNewUser, int nNewEndUser, int nComplete,
                                              int nAnalClass, int nEuserClass,int nSpawnClass, int nFrmGen,int nOnlyFrm, string strRpyEmail)
    {
        LibReqClassDA.InsertClass(strNewClass, strDesc, nNewUser, nNewEndUser, nComplete,
                                   strOldClass, nAnalClass, nEuserClass,nSpawnClass, nFrmGen, nOnlyFrm, strRpyEmail);
        LibReqClassDA.UpdateClassRelated(strOldClass, strNewClass);
        // The one-argument DeleteClass also removes the old class's dependency rows.
        DeleteClass(strOldClass);
    }


    public static void UpdateClassSameClass(string strClass, string strDesc, int nNewUser, int nNewEndUser, int nComplete,
                                              int nAnalClass, int nEuserClass,int nSpawnClass, int nFrmGen,int nOnlyFrm, string strRpyEmail)
    {
        LibReqClassDA.UpdateClassSameClass(strClass, strDesc, nNewUser, nNewEndUser, nComplete, 
                                            nAnalClass, nEuserClass,nSpawnClass, nFrmGen, nOnlyFrm, strRpyEmail);
    }


    public static void DeleteClass(string strClass)
    {
        // Dependency rows are removed before the class row itself.
        LibReqClassDA.DeleteDependancy(strClass);
        LibReqClassDA.DeleteReqClass(strClass);
    }


    public static void DeleteClass(string strOldClass, string strNewClass)
    {
        // DependantReplace gets both names before the old class's dependency rows and class row
        // are removed.
        LibReqClassDA.DependantReplace(strOldClass, strNewClass);
        LibReqClassDA.DeleteDependancy(strOldClass);
        LibReqClassDA.DeleteReqClass(strOldClass);

    }


    public static int GetClassRequestCount(string strClass)
    {
        return LibReqClassDA.GetClassRequestCount(strClass);
    }
}
