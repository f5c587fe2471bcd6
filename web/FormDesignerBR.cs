/*
 * Chooses where form-designer XML is read from and written to, and hands each request to
 * FormDesignerDA. Shared forms are looked up in the database first and fall back to a file only
 * when the database returns null. Per-class request forms map a designer form name to a
 * request-class column. Saving a shared or class form first calls the matching FormDesignerDA
 * clear method for per-user copies. Per-user saves check for an existing row before choosing
 * update or insert.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class FormDesignerBR
{
    public FormDesignerBR()
    {
    }

    /// <summary>
    /// Null from the database means no stored form. An empty string is returned as it is and does
    /// not trigger the file fallback.
    /// </summary>
    public static string LoadFormXML(string strForm)
    {
        string strFormXML;
        //load from database
        strFormXML = LoadFormXMLFromDB(strForm);
        if (strFormXML != null)
            return strFormXML;

        //can not load from database, load from form file
        strFormXML = LoadFormXMLFromFS(GetFormFilePath(strForm));

        return strFormXML;
    }

    static string LoadFormXMLFromDB(string strForm)
    {
        return FormDesignerDA.LoadFormXMLFromDB(strForm);
    }

    //load form from .xml file in FS
    static string LoadFormXMLFromFS(string strFormFilePath)
    {
        return FormDesignerDA.LoadFormXMLFromFS(strFormFilePath);
    }

    /// <summary>
    /// Only "loginuser" maps to a file path. Any other name yields an empty path, which is still
    /// passed on to FormDesignerDA.LoadFormXMLFromFS.
    /// </summary>
    static string GetFormFilePath(string strForm)
    {
        string strFormFilePath = string.Empty;
        switch (strForm)
        {
            case "loginuser":
                strFormFilePath = "formprofiles/loginuser.xml";
                break;
            default:
                break;
        }
        return strFormFilePath;
    }

    //banner
    public static string LoadBannerFormXML(string strForm, string strBanner)
    {
        return FormDesignerDA.LoadBannerFormXML(strForm, strBanner);
    }

    //class
    public static string LoadClassFormXML(string strForm, string strClass)
    {
        string strColFldName = string.Empty;
        // Each designer form name selects the request-class column that holds its XML. For
        // example, "enduserrequest" reads sys_requestclass_xmlenduserform for strClass.
        switch (strForm)
        {
            case "userrequest":
                strColFldName = "sys_requestclass_xmluserform";
                break;
            case "userspawnedrequest":
                strColFldName = "sys_requestclass_xmluserformspawn";
                break;
            case "enduserrequest":
                strColFldName = "sys_requestclass_xmlenduserform";
                break;
            case "enduserrequestspawn":
                strColFldName = "sys_requestclass_xmlenduserformspawn";
                break;
            default:
                break;
        }
        // An unknown form name returns the empty string rather than null, without calling the data
        // layer.
        if (strColFldName.Length == 0) return strColFldName;

        return FormDesignerDA.LoadClassFormXML(strColFldName, strClass);
    }

    public static bool SaveFormXML(string strForm, string strXML)
    {
        // Only problem, change and solution forms have per-user copies cleared here. Every form
        // name, including an unknown one, is then saved by SaveFormXMLToDB.
        if (strForm == "problem")
        {
            FormDesignerDA.ClearUserProblemForm();
        }
        else if (strForm == "change")
        {
            FormDesignerDA.ClearUserChangeForm();
        }
        else if (strForm == "solution")
        {
            FormDesignerDA.ClearUserSolutionForm();
        }

        return FormDesignerDA.SaveFormXMLToDB(strForm, strXML);
    }

    //banner
    public static bool SaveBannerFormXML( string strForm, string strBanner, string strXML )
	{
		return FormDesignerDA.SaveBannerFormXML( strForm, strBanner, strXML );
	}

    //class
    public static bool SaveClassFormXML( string strForm, string strClass, string strXML )
	{
		string strColFldName = string.Empty;
		switch( strForm )
		{
			case "userrequest":
                strColFldName = "sys_requestclass_xmluserform";
                // Request forms clear per-user copies for this class, with "request" or
                // "spawnrequest" selecting which kind. The end-user forms have no clear step.
                FormDesignerDA.ClearUserReqForm("request", strClass);
				break;
			case "userspawnedrequest":
				strColFldName = "sys_requestclass_xmluserformspawn";
                FormDesignerDA.ClearUserReqForm("spawnrequest", strClass);
                break;
			case "enduserrequest":
				strColFldName = "sys_requestclass_xmlenduserform";
				break;
			case "enduserrequestspawn":
				strColFldName = "sys_requestclass_xmlenduserformspawn";
				break;
			default:
				break;
		}

		// An unknown form name returns false and saves nothing.
		if( strColFldName.Length == 0 )
			return false;

		return FormDesignerDA.SaveClassFormXML( strColFldName, strClass, strXML );
	}

    public static bool SaveUserReqForm(string strUser, string strReqClass, string strXml)
    {
        // Checks for an existing row and then updates or inserts, so a second save for the same
        // user and request class updates rather than inserts. The other SaveUser methods follow
        // the same pattern.
        if (FormDesignerDA.ExistUserReqForm(strUser, strReqClass))
            return FormDesignerDA.UpdUserReqForm(strUser, strReqClass, strXml);

        return FormDesignerDA.InsUserReqForm(strUser, strReqClass, strXml);
    }

    public static bool SaveUserSpawnReqForm(string strUser, string strReqClass, string strXml)
    {
        if (FormDesignerDA.ExistUserSpawnReqForm(strUser, strReqClass))
            return FormDesignerDA.UpdUserSpawnReqForm(strUser, strReqClass, strXml);

        return FormDesignerDA.InsUserSpawnReqForm(strUser, strReqClass, strXml);
    }

    /// <summary>
    /// Problem, change and solution forms are keyed by user alone, with no request class.
    /// </summary>
    public static bool SaveUserProblemForm(string strUser, string strXml)
    {
        if (FormDesignerDA.ExistUserProblemForm(strUser))
            return FormDesignerDA.UpdUserProblemForm(strUser, strXml);

        return FormDesignerDA.InsUserProblemForm(strUser, strXml);
    }
    public static bool SaveUserChangeForm(string strUser, string strXml)
    {
        if (FormDesignerDA.ExistUserChangeForm(strUser))
            return FormDesignerDA.UpdUserChangeForm(strUser, strXml);

        return FormDesignerDA.InsUserChangeForm(strUser, strXml);
    }
    public static bool SaveUserSolutionForm(string strUser, string strXml)
    {
        if (FormDesignerDA.ExistUserSolutionForm(strUser))
            return FormDesignerDA.UpdUserSolutionForm(strUser, strXml);

        return FormDesignerDA.InsUserSolutionForm(strUser, strXml);
    }
}
