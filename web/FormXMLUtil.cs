/*
 * Builds XmlDocuments for form and result-set layouts whose XML text comes from FormDesignerBR,
 * FormDesignerDA or a direct formprofile query. LoadXML reads query-string values from the request
 * and picks one source: a form (plain, per class or per brand), a quick-info form, a result set or
 * a search form. The other methods follow the same path from explicit arguments. Each parses the
 * text with XmlDocument.LoadXml only when it is non-empty, so an empty source gives a document
 * with no root element, while malformed text makes LoadXml throw.
 */
using System;
using System.Data;
using System.Web;
using System.Xml;

public class FormXMLUtil
{
	public FormXMLUtil()
	{
	}
	
	/// <summary>
	/// Same as the two-argument overload with an empty user. The user only matters for result-set
	/// types that are loaded per user.
	/// </summary>
	public static XmlDocument LoadXML(System.Web.HttpRequest req)
    {
        return LoadXML(req, "");
    }
	
	/// <summary>
	/// The query-string keys are checked in a fixed order (form, quickinfo, resultset, searchform),
	/// and only the first non-empty one is used. For example, a request carrying both form and
	/// searchform loads the form.
	/// </summary>
	public static XmlDocument LoadXML(System.Web.HttpRequest req, string strUser)
    {
        XmlDocument doc = new XmlDocument();
        string strForm = LayUtil.GetQueryString(req, "form");
        string strClass = LayUtil.GetQueryString(req, "reqclass");
        string strBrand = LayUtil.GetQueryString(req, "brand");
        string strQukInfo = LayUtil.GetQueryString(req, "quickinfo");
        string strResSetFormType = LayUtil.GetQueryString(req, "resultset");
        string strSrchForm = LayUtil.GetQueryString(req, "searchform");
        string strXML = "";
        if (strForm != "") //load form
        {
            // Within a form, reqclass takes precedence over brand: the brand is consulted only
            // when no class is given.
            if (strClass.Length == 0)
            {
                if (strBrand.Length == 0)
                {
                    strXML = FormDesignerBR.LoadFormXML(strForm);
                }
                else
                {
                    strXML = FormDesignerBR.LoadBannerFormXML(strForm, strBrand);
                }
            }
            else
            {
                //load classform
                strXML = FormDesignerBR.LoadClassFormXML(strForm, strClass);
            }
        }
        else if (strQukInfo != "")
        {
            strXML = FormDesignerDA.LoadQukInfoFormXML(strQukInfo);
        }
        else if (strResSetFormType != "")
        {
            // The type name is lowercased before each comparison, so "Request" and "REQUEST" reach
            // the same branch. The seven branches that call LoadUserRessetForm load a per-user
            // layout from the column named in the call. The later branches load a shared layout
            // from the form profile or the quick-info store. Any unlisted name leaves strXML
            // empty.
            if (strResSetFormType.ToLower() == "request")
            {
                strXML = FormDesignerDA.LoadUserRessetForm("sys_request_resultset_xml", strUser);
            }
            else if (strResSetFormType.ToLower() == "action")
            {
                strXML = FormDesignerDA.LoadUserRessetForm("sys_action_resultset_xml", strUser);
            }
            else if (strResSetFormType.ToLower() == "survey")
            {
                strXML = FormDesignerDA.LoadUserRessetForm("sys_survey_resultset_xml", strUser);
            }
            else if (strResSetFormType.ToLower() == "problem")
            {
                strXML = FormDesignerDA.LoadUserRessetForm("sys_problem_resultset_xml", strUser);
            }
            else if (strResSetFormType.ToLower() == "change")
            {
                strXML = FormDesignerDA.LoadUserRessetForm("sys_change_resultset_xml", strUser);
            }
            else if (strResSetFormType.ToLower() == "selectenduser")
            {
                strXML = FormDesignerDA.LoadUserRessetForm("sys_selectenduser_resultset_xml", strUser);
            }
            else if (strResSetFormType.ToLower() == "enduserqirequest")
            {
                strXML = FormDesignerDA.LoadUserRessetForm("sys_enduserqirequest_xml", strUser);
            }
            else if (strResSetFormType.ToLower() == "enduserrequest")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("enduserrequest");
            }
            else if (strResSetFormType.ToLower() == "enduseraction")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("enduseraction");
            }
            else if (strResSetFormType.ToLower() == "defaultrequest")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
            }
            else if (strResSetFormType.ToLower() == "defaultaction")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");
            }
            else if (strResSetFormType.ToLower() == "asset")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("asset");
            }
            else if (strResSetFormType.ToLower() == "defaultsurvey")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");
            }
            else if (strResSetFormType.ToLower() == "defaultproblem")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");
            }
            else if (strResSetFormType.ToLower() == "defaultchange")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
            }
            else if (strResSetFormType.ToLower() == "defaultselectenduser")
            {
                strXML = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");
            }
            else if (strResSetFormType.ToLower() == "enduserqilistview")
            {
                strXML = FormDesignerDA.LoadRessetFormFromQukInfo("enduserqilistview");
            }
            else if (strResSetFormType.ToLower() == "siteqilistview")
            {
                strXML = FormDesignerDA.LoadRessetFormFromQukInfo("siteqilistview");
            }
        }
        else if (strSrchForm != "")
        {
            strXML = FormDesignerDA.LoadSrchForm(strSrchForm);
        }
        // An empty string is never parsed, so an unmatched or missing source returns an empty
        // document instead of throwing.
        if (strXML != "")
        {
            doc.LoadXml(strXML);
        }
        return doc;
    }

    /// <summary>
    /// Loads a per-user result-set layout. strResSet is passed straight to
    /// FormDesignerDA.LoadUserRessetForm, in the same role as the column names LoadXML uses.
    /// </summary>
    public static XmlDocument LoadResultSetXML(string strResSet, string strUser)
    {
        string strXML = FormDesignerDA.LoadUserRessetForm(strResSet, strUser);
        XmlDocument doc = new XmlDocument();
        if (strXML != "")
        {
            doc.LoadXml(strXML);
        }
        return doc;
    }

    /// <summary>
    /// Loads a shared result-set layout from the form profile, the same source LoadXML uses for
    /// names such as defaultrequest.
    /// </summary>
    public static XmlDocument LoadResultSetXML(string strResSet)
    {
        string strXML = "";
        strXML = FormDesignerDA.LoadRessetFormFromProfile(strResSet);
        XmlDocument doc = new XmlDocument();
        if (strXML != "")
        {
            doc.LoadXml(strXML);
        }
        return doc;
    }

    /// <summary>
    /// Loads a class-specific form layout, the same call LoadXML makes when reqclass is present.
    /// </summary>
    public static XmlDocument LoadFormXML(string strForm, string strReqClass)
    {
        string strXML = FormDesignerBR.LoadClassFormXML(strForm, strReqClass);
        XmlDocument doc = new XmlDocument();
        if (strXML != "")
        {
            doc.LoadXml(strXML);
        }
        return doc;
    }

    /// <summary>
    /// Loads a form with no class or brand, the same call LoadXML makes when only form is given.
    /// </summary>
    public static XmlDocument LoadFormXML(string strForm)
    {
        string strXML = FormDesignerBR.LoadFormXML(strForm);
        XmlDocument doc = new XmlDocument();
        if (strXML != "")
        {
            doc.LoadXml(strXML);
        }
        return doc;
    }

    /// <summary>
    /// The formprofile row with id 'priority' must exist, because the code reads row 0 of the first
    /// table directly. If that row's XML is empty, an empty document is returned.
    /// </summary>
    public static XmlDocument LoadPriorityXML()
    {
        string strXML;
        System.Data.DataSet objDs = LayUtilDA.GetDSSQL("SELECT sys_formprofile_xml FROM [formprofile] WHERE sys_formprofile_id = 'priority'");
        strXML = objDs.Tables[0].Rows[0][0].ToString();
        XmlDocument doc = new XmlDocument();
        if (strXML != "")
        {
            doc.LoadXml(strXML);
        }
        return doc;
    }
}
