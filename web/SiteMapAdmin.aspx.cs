/*
 * Builds the administration site map. On the first, non-postback request it gives each of nine
 * Telerik RadSiteMap controls (treeGS, treeUtil, treeSys, treeLib, treeCompany, treeGLV, treeData,
 * treeForm1, treeForm2) one root node and a child node per admin page. It then reads the
 * application version from the admin values table. Every node gets display text, a javascript: URL
 * that calls Navto with a section key and a page, and a tooltip. Most texts are assembled from
 * terms kept in Application state. Settings read through SysDA decide which optional pages appear,
 * and data sets from BrandDA and LibReqClassBR add one node per brand and per request class.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;

public partial class SiteMapAdmin : System.Web.UI.Page
{

    /// <summary>
    /// Filled only by LoadAppVersion from the admin row whose id is db_compatible_app. It starts as
    /// an empty string and stays empty in several cases: when no such row exists, when the data set
    /// is null or has no rows, and on every postback. Postbacks leave it empty because each request
    /// gets a new page instance and LoadAppVersion runs only on the first load. A reader of this
    /// field cannot tell a missing row from a postback.
    /// </summary>
    public string strAppVersion = "";


    /// <summary>
    /// Runs on every request, postbacks included. The admin check sits before the IsPostBack test,
    /// so it covers postbacks as well as the first load. Both builders run only on the first load.
    /// On a postback this code does not rebuild the trees or set the version, and it makes none of
    /// their setting, brand, request-class or admin-value queries.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The current Session and Response are handed over before anything else happens. Whatever
        // this call does with the request therefore takes effect before any tree is built or any
        // setting is read, so keep it as the first statement.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            // Tree building and the version lookup are independent. InitCtrl writes only the tree
            // controls and LoadAppVersion writes only strAppVersion, so swapping these two calls
            // changes nothing.
            InitCtrl();
            LoadAppVersion();
        }
    }

    /// <summary>
    /// Fills every admin tree in one fixed sequence, section by section. Two locals are reused
    /// throughout: rsmn0 holds the current section root and rsmn0_0 the current child. A child is
    /// attached through rsmn0.Nodes.Add, so it lands under whatever root rsmn0 points to at that
    /// moment. Moving a block of child code past the next reassignment of rsmn0 would file it under
    /// the wrong section. Each child is a new RadSiteMapNode and only the variable is reused.
    /// Sibling order in every tree is the order of the Add calls, and conditional blocks only
    /// insert or omit nodes at their place in that order.
    /// </summary>
    private void InitCtrl()
    {
        //general settings
        RadSiteMapNode rsmn0 = new RadSiteMapNode();
        // First root. A root passes an empty second argument to Navto, while a child passes the
        // .aspx page it opens, with any query string. The first argument names the section and is
        // the same for a root and every one of its children. Here it is 'GeneralSettings'
        // throughout treeGS.
        rsmn0.Text = "General Settings";
        rsmn0.NavigateUrl = "javascript:Navto('GeneralSettings','');";
        // Application entries are joined as objects through string concatenation. A term missing
        // from Application state therefore becomes empty text, not an exception, and the sentence
        // simply reads with a gap. The same applies to every tooltip and label below that
        // concatenates a term without calling ToString on it.
        rsmn0.ToolTip = "Settings that control Renralio ServiceDesk as a whole. These settings can change everything from how a user logs in, to how " + this.Application["apprequestterm"] + "s are assigned. This is the heart of the Administration section for configuring the program.";
        // treeGS receives only this root. Every General Settings page is added as a child of it,
        // never at top level.
        treeGS.Nodes.Add(rsmn0);

        RadSiteMapNode rsmn0_0 = new RadSiteMapNode();
        // The label is the configured request term plus a fixed suffix. For example, a request
        // term of "Ticket" gives "Ticket Settings", and an absent term gives " Settings".
        rsmn0_0.Text = this.Application["apprequestterm"] + " Settings";
        rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysReq.aspx');";
        // This tooltip draws on three terms: request, priority and user. Each occurrence is a
        // separate lookup in Application state, so all of them reflect the values held there when
        // the page is first loaded.
        rsmn0_0.ToolTip = "How your " + this.Application["apprequestterm"] + "s are owned and assigned by default. It also covers the color changes should a " + this.Application["apprequestterm"] + " be escalated by its " + this.Application["apppriorityterm"] + ". Here is where you would specify if all " + this.Application["apprequestterm"] + "s were owned by a specific " + this.Application["appuserterm"] + " upon creation or if you wanted time sensitive " + this.Application["apprequestterm"] + "s to be labeled in red after a certain amount of time.";
        rsmn0.Nodes.Add(rsmn0_0);

        // The Problem and Change settings pages are offered only when the apprpclevel setting
        // compares equal to "true". The same key is read again at every later gate in this method
        // instead of being kept in a local. Keeping the key identical at each gate is what keeps
        // the Problem and Change pages consistent across all the trees.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            // Assigning a new node to rsmn0_0 leaves the Request Settings node already in
            // rsmn0.Nodes untouched. The collection holds the earlier node, and the variable now
            // refers to the next one.
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Problem Settings";
            rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysProblem.aspx');";
            rsmn0_0.ToolTip = "How your Problems are owned and assigned by default. Here is where you would specify if all Problems were owned by a specific " + this.Application["appuserterm"] + " upon creation or if you wanted all Problems to have a default timeframe to be completed by.";
            rsmn0.Nodes.Add(rsmn0_0);

            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Change Settings";
            rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysChg.aspx');";
            rsmn0_0.ToolTip = "How your Changes are owned and assigned by default. Here is where you would specify if all Changes were owned by a specific " + this.Application["appuserterm"] + " upon creation or if you wanted all Changes to have a default timeframe to be completed by.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        //assign settings

        rsmn0_0 = new RadSiteMapNode();
        // Added whatever apprpclevel holds, so its place among the siblings shifts. It is the
        // second child of General Settings when the level is off and the fourth when the Problem
        // and Change settings are present.
        rsmn0_0.Text = "Auto Assignment Options";
        rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysAssignment.aspx');";
        rsmn0_0.ToolTip = "Control how " + this.Application["apprequestterm"] + "s, Problems, and Changes get assigned. You can have them assigned by an " + this.Application["appuserterm"] + " skill set, their current load, or by the " + this.Application["appsiteterm"] + " they are at.";
        rsmn0.Nodes.Add(rsmn0_0);

        // Chooses between one business-rule page per record kind and a single combined entry. With
        // apprpclevel equal to "true", three nodes open SysBRList.aspx with sys_businessrule_type
        // r, p and c. Otherwise a single "Business Rules" node opens the same page with type r.
        // The request rules are therefore reachable in both modes, and the p and c lists only when
        // Problems and Changes are enabled.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            rsmn0_0 = new RadSiteMapNode();
            // The label prefixes the request term, for example "Ticket Business Rules". The
            // Problem and Change nodes below use fixed words, because those two record kinds have
            // no configurable term in this method.
            rsmn0_0.Text = this.Application["apprequestterm"] + " Business Rules";
            rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysBRList.aspx?sys_businessrule_type=r');";
            rsmn0_0.ToolTip = "Define specific rules for your business.  You can define \"if\" this happens \"do this\" scenarios. For example, if a specific word shows up in your problem description, you can have the " + this.Application["apprequestterm"] + " reassigned to a specific " + this.Application["appuserterm"] + ".";
            rsmn0.Nodes.Add(rsmn0_0);

            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Problem Business Rules";
            rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysBRList.aspx?sys_businessrule_type=p');";
            rsmn0_0.ToolTip = "Define specific rules for your business.  You can define \"if\" this happens \"do this\" scenarios. For example, if a specific word shows up in your problem description, you can have the Problem reassigned to a specific " + this.Application["appuserterm"] + ".";
            rsmn0.Nodes.Add(rsmn0_0);

            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Change Business Rules";
            rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysBRList.aspx?sys_businessrule_type=c');";
            rsmn0_0.ToolTip = "Define specific rules for your business.  You can define \"if\" this happens \"do this\" scenarios. For example, if a specific word shows up in your problem description, you can have the Change reassigned to a specific " + this.Application["appuserterm"] + ".";
            rsmn0.Nodes.Add(rsmn0_0);
        }
        else
        {
            // Same target as the request-rule node in the other branch, with type r. Only the
            // label drops the request term, since in this mode it is the only rules entry.
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Business Rules";
            rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysBRList.aspx?sys_businessrule_type=r');";
            rsmn0_0.ToolTip = "Define specific rules for your business.  You can define \"if\" this happens \"do this\" scenarios. For example, if a specific word shows up in your problem description, you can have the " + this.Application["apprequestterm"] + " reassigned to a specific " + this.Application["appuserterm"] + ".";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        //security settings

        rsmn0_0 = new RadSiteMapNode();
        // From here to the working-hours node, the General Settings children are added
        // unconditionally and always follow the auto-assignment and business-rule entries.
        rsmn0_0.Text = "Security";
        rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysSecurity.aspx');";
        // This tooltip mixes the user and end-user terms with the request term. Each is looked up
        // again at every occurrence, so a term changed in Application state shows up here on the
        // next first load.
        rsmn0_0.ToolTip = "Access rights for " + this.Application["appuserterm"] + " and " + this.Application["appenduserterm"] + "s. You can control everything from minimum " + this.Application["appenduserterm"] + " password length, to your " + this.Application["appuserterm"] + " only being able to closes " + this.Application["apprequestterm"] + "s if they are the owner. Most of the options here revolve around " + this.Application["appenduserterm"] + " rights.  The majority of " + this.Application["appuserterm"] + " settings are location under Company Structure > Manage " + this.Application["appuserterm"] + ".";
        rsmn0.Nodes.Add(rsmn0_0);

        //survey

        rsmn0_0 = new RadSiteMapNode();
        // ToString is called directly on the survey term. Unlike the concatenated labels, this
        // line throws a NullReferenceException when appsurveyterm is absent from Application
        // state. The same holds for every later Text assignment that calls ToString on a term,
        // such as the priority, action, user, end-user, company, site, client and solution labels.
        rsmn0_0.Text = this.Application["appsurveyterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysSurvey.aspx');";
        rsmn0_0.ToolTip = this.Application["appsurveyterm"] + "s can be enabled or disabled. Upon completion of a " + this.Application["apprequestterm"] + ", you have the option of sending the " + this.Application["appenduserterm"] + " a " + this.Application["appsurveyterm"] + ". These can be useful to determine if your departments are keeping clients happy by responding to " + this.Application["apprequestterm"] + "s in a timely and friendly manner.";
        rsmn0.Nodes.Add(rsmn0_0);

        //period settings

        rsmn0_0 = new RadSiteMapNode();
        // Both this node and the next open pages whose names begin with SysGlobal (SysGlobalCP and
        // SysGlobalWH). Their tooltips are fixed text apart from the request term in the
        // closed-periods one.
        rsmn0_0.Text = "Default Closed Periods";
        rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysGlobalCP.aspx');";
        rsmn0_0.ToolTip = "In some cases, your office will be closed (Thanksgiving, Christmas, ect). In these cases you will not want " + this.Application["apprequestterm"] + "s to escalate or be reassigned. Here is where you can define the dates and times your business will be closed.";
        rsmn0.Nodes.Add(rsmn0_0);

        //working hours

        rsmn0_0 = new RadSiteMapNode();
        // Last child of General Settings. The working-hours tooltip contains no configurable term.
        rsmn0_0.Text = "Default Working Hours";
        rsmn0_0.NavigateUrl = "javascript:Navto('GeneralSettings','SysGlobalWH.aspx');";
        rsmn0_0.ToolTip = "In conjunction with closed periods, you will also want to define when your office will be open. These settings define your normal business hours, however \"Closed Periods\" obviously override this. The default setting is 9:00am to 5:30pm, with Saturday and Sunday off.";
        rsmn0.Nodes.Add(rsmn0_0);


        //UTILITY BEGINS

        rsmn0 = new RadSiteMapNode();
        // The second root is assigned to the same rsmn0 variable. Everything added from here until
        // the next reassignment belongs to treeUtil. Its tooltip uses \r\n pairs to put each
        // numbered item on its own line.
        rsmn0.Text = "Utilities";
        rsmn0.NavigateUrl = "javascript:Navto('Utilities','');";
        rsmn0.ToolTip = "Modules that help control Renralio ServiceDesk. These include: \r\n1) A way to import " + this.Application["appuserterm"] + "s and " + this.Application["appenduserterm"] + "s. \r\n2) The ability to purge out unwanted items. \r\n3) The power to clear down the entire database.";
        // treeUtil gets this single root, and all utility pages become its children.
        treeUtil.Nodes.Add(rsmn0);

        //import users

        rsmn0_0 = new RadSiteMapNode();
        // The two LDAP import nodes differ only in the term they show and the list page they open.
        // UtlImpEUserADList.aspx goes with the end-user term and UtlImpUserADList.aspx with the
        // user term. The end-user label has no plural "s", while the user tooltip adds one.
        rsmn0_0.Text = "LDAP (AD) Import " + this.Application["appenduserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlImpEUserADList.aspx');";
        rsmn0_0.ToolTip = "Import your " + this.Application["appenduserterm"] + " from Active Directory, or any LDAP (Lightweight Directory Access Protocol) system. You can import their name, e-mail address, phone number, ect. You can also filter out users or groups you do not want, and schedule the import to run on a regular basis.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "LDAP (AD) Import " + this.Application["appuserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlImpUserADList.aspx');";
        rsmn0_0.ToolTip = "Import your " + this.Application["appuserterm"] + "s from Active Directory, or any LDAP (Lightweight Directory Access Protocol) system. You can import their name, e-mail address, phone number, ect. You can also filter out users or groups you do not want, and schedule the import to run on a regular basis.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        // With an end-user term of "Customer" the label reads "Import Customer .CSV .TXT". This
        // import is listed whatever the settings, unlike the flat-file import below.
        rsmn0_0.Text = "Import " + this.Application["appenduserterm"] + " .CSV .TXT";
        rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlImportEUserMenu.aspx');";
        rsmn0_0.ToolTip = "If your company does not support LDAP (Lightweight Directory Access Protocol). You can import your users from a CSV or Text file. There is a sample file with the layout defined in the \\HB_Data folder of Renralio ServiceDesk.";
        rsmn0.Nodes.Add(rsmn0_0);

        //import flat file
        if (SysDA.GetSettingValue("appenableimportflatfile", this.Application) == "true")
        {
            // Present only when appenableimportflatfile compares equal to "true". This node is the
            // only one in the method gated by that setting, so switching the setting affects
            // nothing else.
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Import Flat File";
            rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlImportExternalFlatFile.aspx');";
            rsmn0_0.ToolTip = "You can import data from a flat file into LSD system by defining mapping fields. The files can be imported manully or automatically.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        //export data

        rsmn0_0 = new RadSiteMapNode();
        // Export Data and the XML export node below are always listed. The database export between
        // XML export and Purging depends on its own setting.
        rsmn0_0.Text = "Export Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlExportTbl.aspx');";
        rsmn0_0.ToolTip = "The export data section allows you to export the entire contents of a single table of the database. In some cases, you may want to see all " + this.Application["apprequestterm"] + "s currently in your system, in one large spreadsheet. In this scenario, you can export the request table.";
        rsmn0.Nodes.Add(rsmn0_0);

        //export xml
        rsmn0_0 = new RadSiteMapNode();
        // With a request term of "Ticket" the label is "Ticket Export XML". The target page
        // UtlExportReqXMLFormat.aspx has no query string.
        rsmn0_0.Text = this.Application["apprequestterm"] + " Export XML";
        rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlExportReqXMLFormat.aspx');";
        rsmn0_0.ToolTip = "Define " + this.Application["apprequestterm"] + " Export XML format.";
        rsmn0.Nodes.Add(rsmn0_0);

        //export db
        if (SysDA.GetSettingValue("appenableexportreqexternaldb", this.Application) == "true")
        {
            // Gated separately by appenableexportreqexternaldb. When that setting is anything
            // other than "true", Purging directly follows the XML export node.
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = this.Application["apprequestterm"] + " Export DB";
            rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlExportReqDBInfo.aspx');";
            rsmn0_0.ToolTip = "Export " + this.Application["apprequestterm"] + " data to external database.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        //purging
        rsmn0_0 = new RadSiteMapNode();
        // Purging and Clear Down Database close the Utilities list and are added whatever the
        // settings.
        rsmn0_0.Text = "Purging";
        rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlPurge.aspx');";
        rsmn0_0.ToolTip = "In some cases, you will need to clean up older " + this.Application["apprequestterm"] + "s in the system, or possibly remove an inaccurate " + this.Application["apprequestterm"] + ". The purging options allow you to remove " + this.Application["apprequestterm"] + "s individually, by date range, or remove all that are closed.";
        rsmn0.Nodes.Add(rsmn0_0);

        //clear db

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Clear Down Database";
        rsmn0_0.NavigateUrl = "javascript:Navto('Utilities','UtlClearDB.aspx');";
        // The tooltip uses two \r\n pairs to set its closing note apart as a separate paragraph.
        // The node itself is added for every admin reaching this page; nothing here restricts it
        // further.
        rsmn0_0.ToolTip = "If you are trialling the software, and entering non-relevant information, you may want to restore the system back to its default settings. The clear down database option will restore the system back to a fresh install. \r\n\r\nNote: This option can only be performed by the Admin";
        rsmn0.Nodes.Add(rsmn0_0);

        //SYSTEM SETTINGS
        rsmn0 = new RadSiteMapNode();
        // Third root, for treeSys. Its children have no conditions: the same eight pages are
        // listed whatever any setting holds.
        rsmn0.Text = "System Settings";
        rsmn0.NavigateUrl = "javascript:Navto('SystemSettings','');";
        // Like the Clear Down Database tooltip, this root tooltip separates its closing note with
        // two \r\n pairs.
        rsmn0.ToolTip = "Control how Renralio ServiceDesk interacts with the server it is on, your e-mail server, and other environmental items. \r\n\r\nNote: These settings should only be changed if you are familiar with your servers environment.";
        treeSys.Nodes.Add(rsmn0);

        //application settings
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Application Settings";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','SysApplication.aspx');";
        // Application Settings, Database Connection, Terms and Font are fixed text. Only the Terms
        // tooltip below reads a configurable term.
        rsmn0_0.ToolTip = "Change the name of the application that will appear in your browser window, the background color of the entire application, and additional application wide options.";
        rsmn0.Nodes.Add(rsmn0_0);

        //database connection

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Database Connection";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','SysDBConn.aspx');";
        rsmn0_0.ToolTip = "Control where the SQL Database is, and how Renralio ServiceDesk connects to it. \r\n\r\nNote: Only change this if you are familiar with SQL Server.";
        rsmn0.Nodes.Add(rsmn0_0);

        //terms
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Application Terms";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','SysTerms.aspx');";
        // The tooltip's example quotes the current user term, so with a user term of "Analyst" it
        // reads "change the word Analyst to Team Member".
        rsmn0_0.ToolTip = "You can change the terminology of certain words throughout the system to make your users more familiar with the program. For example, you can change the word " + this.Application["appuserterm"] + " to Team Member, as your users may know this to be the IT Team.";
        rsmn0.Nodes.Add(rsmn0_0);

        //font
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Application Font";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','SysFont.aspx');";
        rsmn0_0.ToolTip = "Customize font size of the entire application.";
        rsmn0.Nodes.Add(rsmn0_0);

        //email settings
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Email Server Settings";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','SysEmail.aspx');";
        // Both mail-related nodes, this one and the next, carry the same tooltip text and differ
        // in label and target page (SysEmail.aspx and ExchangeOAuth.aspx).
        rsmn0_0.ToolTip = "E-mail is configured in the system here.  The e-mail set-up is similar to Outlook, where you simply need to define your POP and SMTP accounts, and you are up and running. In some cases you may need to speak to your IT admin and have them create a specific account for Renralio ServiceDesk.";
        rsmn0.Nodes.Add(rsmn0_0);

        //Exchange OAuth settings
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Exchange Online Settings";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','ExchangeOAuth.aspx');";
        rsmn0_0.ToolTip = "E-mail is configured in the system here.  The e-mail set-up is similar to Outlook, where you simply need to define your POP and SMTP accounts, and you are up and running. In some cases you may need to speak to your IT admin and have them create a specific account for Renralio ServiceDesk.";
        rsmn0.Nodes.Add(rsmn0_0);

        //auditwizard
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "AuditWizard";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','SysAuditWizd.aspx');";
        rsmn0_0.ToolTip = "AuditWizard is the next generation of PC Auditing. These settings allow you to connect to your AuditWizard database to view your assets in real time. You simply need to specify the SQL Server where the AuditWizard database is, if you do not have AuditWizard, please contact Sales@vendor.example for more info.";
        rsmn0.Nodes.Add(rsmn0_0);

        //license
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "License Information";
        rsmn0_0.NavigateUrl = "javascript:Navto('SystemSettings','SysLics.aspx');";
        // License Information is the last child of treeSys. Its tooltip is fixed text.
        rsmn0_0.ToolTip = "Apply your Company Name, ID Number, and License Key to activate the program.";
        rsmn0.Nodes.Add(rsmn0_0);


        //LIBRARIES BEGINS
        rsmn0 = new RadSiteMapNode();
        // Fourth root, for treeLib. Library children open pages whose names mostly begin with Lib;
        // Cost Items opens CostItem.aspx.
        rsmn0.Text = "Libraries";
        rsmn0.NavigateUrl = "javascript:Navto('Libraries','');";
        // The root tooltip uses the request and action terms, each followed by an appended "s".
        rsmn0.ToolTip = "Libraries are user-defined and pre-determined information or structures needed for creating and progressing " + this.Application["apprequestterm"] + "s, Problems & Changes. Here is where you will populate all the system information for use on your " + this.Application["apprequestterm"] + "s, " + this.Application["appactionterm"] + "s, ect.";
        treeLib.Nodes.Add(rsmn0);

        //request class
        rsmn0_0 = new RadSiteMapNode();
        // With a request term of "Ticket" the label is "Ticket Classes". Request classes also
        // drive the treeForm2 nodes built at the end of this method.
        rsmn0_0.Text = this.Application["apprequestterm"] + " Classes";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibReqClass.aspx');";
        rsmn0_0.ToolTip = this.Application["apprequestterm"] + " Classes are essentially " + this.Application["apprequestterm"] + " forms that are designable under form design. These can be totally different from each other, consisting of different fields, terms, images, ect. \r\n\r\nNote: These " + this.Application["apprequestterm"] + " Classes can be restricted to certain " + this.Application["appuserterm"] + "s or " + this.Application["appenduserterm"] + "s, and fully designed under \"Form Design\".";
        rsmn0.Nodes.Add(rsmn0_0);

        //request type
        rsmn0_0 = new RadSiteMapNode();
        // Plurals here and throughout are formed by appending "s" to the configured term, so a
        // label shows exactly the term followed by s.
        rsmn0_0.Text = this.Application["apprequesttypeterm"] + "s";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibReqType.aspx');";
        rsmn0_0.ToolTip = this.Application["apprequesttypeterm"] + "s are your knowledge base articles displayed in a tree structure. These articles are selected by " + this.Application["appuserterm"] + "s and " + this.Application["appenduserterm"] + "s to give a short description of " + this.Application["appenduserterm"] + "s issues. The structure is intended to start out very broad, and then narrow down to a specific issue. The issues can also have " + this.Application["appsolutionterm"] + "s applied to them as well.";
        rsmn0.Nodes.Add(rsmn0_0);

        //request status
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["apprequestterm"] + " Statuses";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibReqStatus.aspx');";
        // This tooltip repeats the request term many times. Every repetition is an Application
        // lookup, and a missing term leaves gaps in each of them.
        rsmn0_0.ToolTip = "Each " + this.Application["apprequestterm"] + " placed into the system has a status. This denotes the state the " + this.Application["apprequestterm"] + " is in. For Example, if a " + this.Application["apprequestterm"] + " is \"Open\" it is currently being worked on by an " + this.Application["appuserterm"] + ".  If a " + this.Application["apprequestterm"] + " is \"Closed\", it usually means that the " + this.Application["apprequestterm"] + " has been dealt with, and is no longer being looked at.  You can also create additional statuses based on your " + this.Application["apprequestterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);

        //request template
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["apprequestterm"] + " Templates";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibReqTemplate.aspx');";
        rsmn0_0.ToolTip = "There are some issues that occur on a regular basis within your company. To save time, you can create a \"" + this.Application["apprequestterm"] + " Template\" to outline the items that do not change. For example, you can specify the " + this.Application["apprequesttypeterm"] + ", Problem, and " + this.Application["appsolutionterm"] + ". So that all you have to define is the " + this.Application["appenduserterm"] + " experiencing the problem.";
        rsmn0.Nodes.Add(rsmn0_0);

        //task type
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appactionterm"] + " Types";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibTaskType.aspx');";
        rsmn0_0.ToolTip = "Similar to " + this.Application["apprequesttypeterm"] + ", these are a tree structure of items to give a short description of " + this.Application["appactionterm"] + "s to be completed. Like " + this.Application["apprequesttypeterm"] + "s, they should start very broad, and get more specific as they narrow down.";
        rsmn0.Nodes.Add(rsmn0_0);

        //priority
        rsmn0_0 = new RadSiteMapNode();
        // ToString on the priority term means the label is the bare term and throws if it is
        // absent. The Form Design priority node near the end uses the same pattern.
        rsmn0_0.Text = this.Application["apppriorityterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibPriority.aspx');";
        rsmn0_0.ToolTip = "Each " + this.Application["apprequestterm"] + " placed into the system can be given a time frame in which the " + this.Application["apprequestterm"] + " needs to be closed by, these are called \"" + this.Application["apppriorityterm"] + "\" levels. For example, you can create a \"High\" " + this.Application["apppriorityterm"] + ", and set the time for 1 hour. Thus, any " + this.Application["apprequestterm"] + " given this " + this.Application["apppriorityterm"] + " needs to be resolved and closed within one hour of being created.";
        rsmn0.Nodes.Add(rsmn0_0);


        //problem status

        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            // Under the apprpclevel gate this block adds four Libraries pages: Problem statuses,
            // Change statuses, Change types and Change request types. They come after the priority
            // node and before Services.
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Problem Statuses";
            rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibProblemStatus.aspx');";
            rsmn0_0.ToolTip = "Each Problem placed into the system has a status. This denotes the state in which the Problem is in. For Example, if a Problem is \"Open\" it is currently being worked on by an " + this.Application["appuserterm"] + ". If a Problem is \"Closed\", it usually means that it has been dealt with, and is no longer being looked at. You can also create additional statuses based on your Problems.";
            rsmn0.Nodes.Add(rsmn0_0);

            //change status
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Change Statuses";
            rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibChgStatus.aspx');";
            rsmn0_0.ToolTip = "Each Change placed into the system has a status. This denotes the state in which the Change is in. For Example, if a Change is \"Open\" it is currently being worked on by an " + this.Application["appuserterm"] + ". If a Change is \"Closed\", it usually means that it has been dealt with, and is no longer being looked at. You can also create additional statuses based on your Changes.";
            rsmn0.Nodes.Add(rsmn0_0);


            //change type
            rsmn0_0 = new RadSiteMapNode();
            // Change Types and Change Request Types open separate pages, LibChgType.aspx and
            // LibChgReqType.aspx, and only Change Request Types mentions the request type term in
            // its tooltip.
            rsmn0_0.Text = "Change Types";
            rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibChgType.aspx');";
            rsmn0_0.ToolTip = "Change Types are selected by " + this.Application["appuserterm"] + "s from a drop down list of the Change Request form and will indicate the type of Change request, for example a Minor, Major, Routine or Emergency Change. The Change Types can also have a brief description added to them.";
            rsmn0.Nodes.Add(rsmn0_0);

            //change request type
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Change Request Types";
            rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibChgReqType.aspx');";
            rsmn0_0.ToolTip = "Change Request Types are similar to " + this.Application["apprequesttypeterm"] + " and are displayed in a tree structure. Change Request Types are used to help categorize the different types of Change Requests. Like " + this.Application["apprequesttypeterm"] + "s the structure should start our very broad and get more specific as they narrow down.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        //services
        rsmn0_0 = new RadSiteMapNode();
        // Services, Impact and Urgency are outside the apprpclevel gate. They are listed even when
        // the Problem and Change pages are hidden, and their tooltips are fixed text.
        rsmn0_0.Text = "Services";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibITService.aspx');";
        rsmn0_0.ToolTip = "When submitting a Problem or a Change, you can specify Services that will be affected if the Change takes place, or if the Problem arises. You can also add in a small description of the Service as well.";
        rsmn0.Nodes.Add(rsmn0_0);

        //impact
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Impact";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibImpact.aspx');";
        rsmn0_0.ToolTip = "When submitting a Problem or a Change, you can specify the Impact the Problem or Change will have if the Change or Problem takes place. You can also add in a small description of the Impact as well.";
        rsmn0.Nodes.Add(rsmn0_0);

        //urgency
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Urgency";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibUrgency.aspx');";
        rsmn0_0.ToolTip = "When submitting a Problem or a Change, you can specify the Urgency the Problem or Change will need if the Change or Problem takes place. You can also add in a small description of the Urgency as well.";
        rsmn0.Nodes.Add(rsmn0_0);

        //email keyword
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Email Keywords";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibEmailKeyWords.aspx');";
        // The tooltip's keyword example is fixed text, while the request type term in it is looked
        // up twice.
        rsmn0_0.ToolTip = "When setting up incoming e-mail, you can have e-mail automatically be assigned " + this.Application["apprequesttypeterm"] + "s based on keywords. An example of a Keyword would be CD-ROM. If CD-ROM is seen in the subject line of the incoming e-mail, it can automatically assign a " + this.Application["apprequesttypeterm"] + " by the system.";
        rsmn0.Nodes.Add(rsmn0_0);

        //email templates

        rsmn0_0 = new RadSiteMapNode();
        // This node is always added, and apprpclevel only chooses its target page. The label and
        // tooltip are shared by both modes, which is why Text is set before the branch and ToolTip
        // after it.
        rsmn0_0.Text = "Email Settings & Bodies";

        // LibEmailBodyRPC.aspx is opened when apprpclevel compares equal to "true", and
        // LibEmailBody.aspx for any other value.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibEmailBodyRPC.aspx');";
        }
        else
        {
            rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibEmailBody.aspx');";
        }

        // Set after the branch, so the same tooltip applies whichever page was chosen.
        rsmn0_0.ToolTip = "Every e-mail that is sent out via Renralio ServiceDesk can be edited and configured to say whatever you want. From this section, you can reword the e-mails, and enable / disable whether they are sent or not.";
        rsmn0.Nodes.Add(rsmn0_0);

        //email filter
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Email Filter";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibEmailOOF.aspx');";
        // The Email Filter tooltip is a single fixed sentence, and the node opens
        // LibEmailOOF.aspx.
        rsmn0_0.ToolTip = "Automatically delete emails containing these strings";
        rsmn0.Nodes.Add(rsmn0_0);


        //costs
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Cost Items";
        // Unlike the other Libraries pages, this node opens CostItem.aspx, whose name has no Lib
        // prefix.
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','CostItem.aspx');";
        rsmn0_0.ToolTip = "In some scenarios, you may need to assign costs to different " + this.Application["apprequestterm"] + "s, Problems, or Changes. From the Cost screen you can create items such as \"Training\", and give it an hourly rate. These items are mostly used to assign costs to Change requests.";
        rsmn0.Nodes.Add(rsmn0_0);

        //combo
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Drop Down Lists";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibCombo.aspx');";
        rsmn0_0.ToolTip = "On a " + this.Application["apprequestterm"] + ", Problem, or Change form, you can add a list of items to select from. This list is called a Drop Down list. For example, you can ask a question on your form - \"Was this Helpful\", and in the drop down list, you can have a Yes and a No.";
        rsmn0.Nodes.Add(rsmn0_0);

        //Brands
        rsmn0_0 = new RadSiteMapNode();
        // Brands is the last Libraries child. Brand rows read later through BrandDA each add one
        // banner node to treeForm1, so the number of banner nodes follows the brand list.
        rsmn0_0.Text = "Brands";
        rsmn0_0.NavigateUrl = "javascript:Navto('Libraries','LibBrands.aspx');";
        rsmn0_0.ToolTip = "Adding brands will allow you to create individual Banners for multiple customers in the Form Design section.";
        rsmn0.Nodes.Add(rsmn0_0);

        //COMPANY STRUCTURE BEGINS
        rsmn0 = new RadSiteMapNode();
        // Fifth root, for treeCompany. Its children open pages whose names begin with UG or
        // UserAbsence.
        rsmn0.Text = "Company Structure";
        rsmn0.NavigateUrl = "javascript:Navto('CompanyStructure','');";
        // This tooltip uses the site, client, user and company terms. The company term appears
        // here even when the company pages are hidden by appcompanylevel.
        rsmn0.ToolTip = "The Company Structure section is where you will define your different " + this.Application["appsiteterm"] + "s, " + this.Application["appeclientterm"] + "s, " + this.Application["appuserterm"] + " Groups, ect. This is where you will build your " + this.Application["appcompanyterm"] + " within the program.";
        treeCompany.Nodes.Add(rsmn0);

        //user manager
        rsmn0_0 = new RadSiteMapNode();
        // Manage user, user group, end user, client and site are always listed, in this order,
        // before the optional company and CAB entries.
        rsmn0_0.Text = "Manage " + this.Application["appuserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGAnalyst.aspx');";
        rsmn0_0.ToolTip = this.Application["appuserterm"] + "s are the users that work on " + this.Application["apprequestterm"] + " tickets. Once you have imported your " + this.Application["appuserterm"] + "s from either LDAP (Light Weight Directory Access Protocol) or a CSV/TXT file, you will define their access rights, skills, " + this.Application["appsiteterm"] + "s, ect, from this section.";
        rsmn0.Nodes.Add(rsmn0_0);

        //user group
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Manage " + this.Application["appuserterm"] + " Group";
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGAnalGroup.aspx');";
        rsmn0_0.ToolTip = "Create your " + this.Application["appuserterm"] + "s Groups, and assign " + this.Application["appuserterm"] + "s to them. You can also define skills for your groups, and " + this.Application["appsiteterm"] + "s they might be at.";
        rsmn0.Nodes.Add(rsmn0_0);

        //enduser manager
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Manage " + this.Application["appenduserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGEUser.aspx');";
        rsmn0_0.ToolTip = this.Application["appenduserterm"] + "s are usually the ones that submit " + this.Application["apprequestterm"] + "s to be worked on. Once imported or created, you can change their e-mail, phone number, password, ect from this section.";
        rsmn0.Nodes.Add(rsmn0_0);

        //eclient
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Manage " + this.Application["appeclientterm"];
        // The client page is UGDept.aspx, though the label uses the appeclientterm term.
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGDept.aspx');";
        rsmn0_0.ToolTip = "Create your " + this.Application["appeclientterm"] + "s that exist within your " + this.Application["appcompanyterm"] + ", an example of these are: Accounting, IT, Sales, and Administrative. You can also define separate working hours and closed periods for each.";
        rsmn0.Nodes.Add(rsmn0_0);

        //site

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Manage " + this.Application["appsiteterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGSite.aspx');";
        rsmn0_0.ToolTip = "Your " + this.Application["appsiteterm"] + "s can be as simple as different buildings, or as large as different countries. When setting these up, you can define their own working hours / closed periods, e-mail settings, ect.";
        rsmn0.Nodes.Add(rsmn0_0);

        //company
        if (SysDA.GetSettingValue("appcompanylevel", this.Application) == "true")
        {
            // appcompanylevel controls three nodes in this method: this management page, the
            // company Data Design node and the company Form Design node. Each is added only when
            // the setting compares equal to "true".
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Manage " + this.Application["appcompanyterm"];
            rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGCompany.aspx');";
            rsmn0_0.ToolTip = "Similar to " + this.Application["appsiteterm"] + "s, Manage " + this.Application["appcompanyterm"] + " is used to separate your " + this.Application["appenduserterm"] + "s into their own buildings or countries. As with " + this.Application["appsiteterm"] + "s, you can define working hours / closed periods, e-mail settings, ect.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        //cab group
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            // Only present with apprpclevel equal to "true". The CAB group page sits between the
            // optional company page and the absence pages.
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Manage CAB Group";
            rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGCabGrp.aspx');";
            rsmn0_0.ToolTip = "A CAB (Change Advisory Board) member assists the manager in the assessment, prioritization and scheduling of Change Requests. Here you can manage the CAB groups, and the " + this.Application["appuserterm"] + "s that make them up.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        //absence approver
        rsmn0_0 = new RadSiteMapNode();
        // The absence approver, absence type and availability server pages are always listed and
        // close the Company Structure children.
        rsmn0_0.Text = "Manage " + this.Application["appuserterm"] + " Absence Approver";
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UserAbsenceApprover.aspx');";
        rsmn0_0.ToolTip = "Specify " + this.Application["appuserterm"] + " absence approver, who can approve or reject " + this.Application["appuserterm"] + " absence request.";
        rsmn0.Nodes.Add(rsmn0_0);

        //absence type
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Manage " + this.Application["appuserterm"] + " Absence Types";
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UGAbsType.aspx');";
        rsmn0_0.ToolTip = "Specify different types of reasons " + this.Application["appuserterm"] + "s may take leave from the office. These reasons can then be added to the calendar feature within the program. You can also specify a color code for each reason as well.";
        rsmn0.Nodes.Add(rsmn0_0);

        //exchange server for user absence
        rsmn0_0 = new RadSiteMapNode();
        // With a user term of "Analyst" the label reads "Analyst Availability Server". The page
        // opened is UserAbsenceExchange.aspx.
        rsmn0_0.Text = this.Application["appuserterm"] + " Availability Server";
        rsmn0_0.NavigateUrl = "javascript:Navto('CompanyStructure','UserAbsenceExchange.aspx');";
        rsmn0_0.ToolTip = "Specify Exchange server to save into Outlook when " + this.Application["appuserterm"] + "s take leave from the office.";
        rsmn0.Nodes.Add(rsmn0_0);

        //GLOBAL LIST VIEWS BEGINS
        rsmn0 = new RadSiteMapNode();
        // Sixth root, for treeGLV. Most children open FormDesignerResultSet.aspx with global=true
        // and a resultset key naming the list. The two copy entries at the end open their own
        // pages.
        rsmn0.Text = "Global List View";
        rsmn0.NavigateUrl = "javascript:Navto('GlobalListViews','');";
        rsmn0.ToolTip = "All users (" + this.Application["appuserterm"] + " or " + this.Application["appenduserterm"] + ") have a grid of " + this.Application["apprequestterm"] + "s on their Home Screen, these are called \"List Views\". Each " + this.Application["appuserterm"] + " can alter their individual List View, where " + this.Application["appenduserterm"] + "s all have the same one, and cannot be changed. Here is where you can change your " + this.Application["appuserterm"] + "s or " + this.Application["appenduserterm"] + "s list view, so they see " + this.Application["apprequestterm"] + "s as you want them to.";
        treeGLV.Nodes.Add(rsmn0);

        //request

        rsmn0_0 = new RadSiteMapNode();
        // resultset keys here are fixed words (defaultrequest, defaultaction,
        // defaultselectenduser, defaultsurvey, enduserrequest, enduseraction, asset). They do not
        // depend on the terms shown in Text.
        rsmn0_0.Text = "Default " + this.Application["apprequestterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=defaultrequest');";
        rsmn0_0.ToolTip = "Default " + this.Application["apprequestterm"] + " list view for your " + this.Application["appuserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appuserterm"] + " will not see the changes until you copy them down. See \"Copy List Views\" for more info.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Default " + this.Application["appactionterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=defaultaction');";
        rsmn0_0.ToolTip = "Default " + this.Application["appactionterm"] + " list view for your " + this.Application["appuserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appuserterm"] + " will not see the changes until you copy them down. See \"Copy List Views\" for more info.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Default Select " + this.Application["appenduserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=defaultselectenduser');";
        rsmn0_0.ToolTip = "Default select " + this.Application["appenduserterm"] + " list view for your " + this.Application["appuserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appuserterm"] + " will not see the changes until you copy them down. See \"Copy List Views\" for more info.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Default " + this.Application["appsurveyterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=defaultsurvey');";
        rsmn0_0.ToolTip = "Default " + this.Application["appsurveyterm"] + " list view for your " + this.Application["appuserterm"] + ". You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appuserterm"] + " will not see the changes until you copy them down. See \"Copy List Views\" for more info.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        // The label joins two terms with a space, for example "Customer Ticket" for end-user term
        // "Customer" and request term "Ticket".
        rsmn0_0.Text = this.Application["appenduserterm"] + " " + this.Application["apprequestterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=enduserrequest');";
        rsmn0_0.ToolTip = "Default " + this.Application["apprequestterm"] + " list view for your " + this.Application["appenduserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appenduserterm"] + "s will see the change immediately, there is no need to copy them down.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appenduserterm"] + " " + this.Application["appactionterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=enduseraction');";
        rsmn0_0.ToolTip = "Default " + this.Application["appactionterm"] + " list view for your " + this.Application["appenduserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appenduserterm"] + "s will see the change immediately, there is no need to copy them down.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        // The Asset label and resultset key are fixed words, and only its tooltip uses the
        // end-user term.
        rsmn0_0.Text = "Asset";
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=asset');";
        rsmn0_0.ToolTip = "Default Asset list view for your " + this.Application["appenduserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appenduserterm"] + "s will see the change immediately, there is no need to copy them down.";
        rsmn0.Nodes.Add(rsmn0_0);


        // The Problem and Change list views are inserted after Asset and before the copy pages.
        // The two copy entries therefore stay last whether or not this block runs.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Default Problem";
            rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=defaultproblem');";
            rsmn0_0.ToolTip = "Default Problem list view for your " + this.Application["appuserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appuserterm"] + " will not see the changes until you copy them down. See \"Copy List Views\" for more info.";
            rsmn0.Nodes.Add(rsmn0_0);

            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Default Change";
            rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSet.aspx?global=true&resultset=defaultchange');";
            rsmn0_0.ToolTip = "Default Change list view for your " + this.Application["appuserterm"] + "s. You can move around the columns, change there size, and add new ones if you wish. \r\n\r\nNote: " + this.Application["appuserterm"] + " will not see the changes until you copy them down. See \"Copy List Views\" for more info.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        rsmn0_0 = new RadSiteMapNode();
        // The two copy pages, FormDesignerResultSetCopyFrmDef.aspx and
        // FormDesignerResultSetCopyToDef.aspx, are always listed.
        rsmn0_0.Text = "Copy List Views From Default";
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSetCopyFrmDef.aspx');";
        rsmn0_0.ToolTip = "Once Changes have been made to your List Views viewable by " + this.Application["appuserterm"] + "s, you will need to copy them down so your " + this.Application["appuserterm"] + "s can see the changes. From this screen you can select which List Views you want to copy, and which " + this.Application["appuserterm"] + "s you want to copy them to.";
        rsmn0.Nodes.Add(rsmn0_0);


        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Copy List Views To Default";
        rsmn0_0.NavigateUrl = "javascript:Navto('GlobalListViews','FormDesignerResultSetCopyToDef.aspx');";
        rsmn0_0.ToolTip = "This section works opposite to \"Copy List Views From Default\". With this option, you can copy a single " + this.Application["appuserterm"] + "s List View that may have been laid out rather well, to the Default. In return you can push this down to all other " + this.Application["appuserterm"] + "s so their screen matches the one " + this.Application["appuserterm"] + " in question.";
        rsmn0.Nodes.Add(rsmn0_0);

        //DB BEGIN
        rsmn0 = new RadSiteMapNode();
        // Seventh root, for treeData. Every child opens DataDesign.aspx with a table key. The keys
        // are fixed lower-case words (action, request, problem, change, user, euser, company,
        // eclient, site, solution, priority, survey) independent of the term shown in Text.
        rsmn0.Text = "Data Design";
        rsmn0.NavigateUrl = "javascript:Navto('DataDesign','');";
        rsmn0.ToolTip = "The Data Design function provides users with the ability to add user defined fields to data tables in the Renralio ServiceDesk database. These can be useful if you need to record data that is not present by default in the database.";
        treeData.Nodes.Add(rsmn0);

        rsmn0_0 = new RadSiteMapNode();
        // With an action term of "Task" the label is "Task Data", while the table key stays
        // action.
        rsmn0_0.Text = this.Application["appactionterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=action');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appactionterm"] + "s table. These fields can then be added to your " + this.Application["appactionterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["apprequestterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=request');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["apprequestterm"] + " table. These fields can then be added to your " + this.Application["apprequestterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        // Problem and Change data tables are offered only with apprpclevel equal to "true". They
        // sit between the request and user entries.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Problem Data";
            rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=problem');";
            rsmn0_0.ToolTip = "Add additional fields to your Problem table. These fields can then be added to your Problem form to record the needed data.";
            rsmn0.Nodes.Add(rsmn0_0);

            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Change Data";
            rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=change');";
            rsmn0_0.ToolTip = "Add additional fields to your Change table. These fields can then be added to your Change form to record the needed data.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appuserterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=user');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appuserterm"] + " table. These fields can then be added to your " + this.Application["appuserterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appenduserterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=euser');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appenduserterm"] + " table. These fields can then be added to your " + this.Application["appenduserterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        // Company data is offered only with appcompanylevel equal to "true". It sits between the
        // end-user and client entries.
        if (SysDA.GetSettingValue("appcompanylevel", this.Application) == "true")
        {
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = this.Application["appcompanyterm"] + " Data";
            rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=company');";
            rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appcompanyterm"] + " table. These fields can then be added to your " + this.Application["appcompanyterm"] + " form to record the needed data.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appeclientterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=eclient');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appeclientterm"] + " table. These fields can then be added to your " + this.Application["appeclientterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsiteterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=site');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appsiteterm"] + " table. These fields can then be added to your " + this.Application["appsiteterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        // The solution, priority and survey data nodes are unconditional and close the Data Design
        // list, with survey last.
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsolutionterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=solution');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appsolutionterm"] + " table. These fields can then be added to your " + this.Application["appsolutionterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["apppriorityterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=priority');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["apppriorityterm"] + " table.  These fields can then be added to your " + this.Application["apppriorityterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsurveyterm"] + " Data";
        rsmn0_0.NavigateUrl = "javascript:Navto('DataDesign','DataDesign.aspx?table=survey');";
        rsmn0_0.ToolTip = "Add additional fields to your " + this.Application["appsurveyterm"] + " table.  These fields can then be added to your " + this.Application["appsurveyterm"] + " form to record the needed data.";
        rsmn0.Nodes.Add(rsmn0_0);

        //form designer begin
        rsmn0 = new RadSiteMapNode();
        // Seventh and eighth roots share the label "Form Design" and the identical Navto call with
        // an empty page. They differ in their children: treeForm1 lists the fixed forms and
        // banners, and treeForm2 lists the request-class forms.
        rsmn0.Text = "Form Design";
        rsmn0.NavigateUrl = "javascript:Navto('FormDesign','');";
        rsmn0.ToolTip = "There are many different forms that make up Renralio ServiceDesk. Each form can be customized to fit most any company structure. All field names or labels can be changed, fields moved around using \"drag and drop\" technique and database fields removed or added as required. ";
        treeForm1.Nodes.Add(rsmn0);

        rsmn0_0 = new RadSiteMapNode();
        // Children open FormDesigner.aspx with a form key, except the search, quick-info and
        // settings nodes, which open FormDesignerSrch.aspx, FormDesignerQuk.aspx,
        // FormDesignerResultSet.aspx or FormDesignerSetting.aspx.
        rsmn0_0.Text = this.Application["appactionterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=action');";
        rsmn0_0.ToolTip = "Defines the " + this.Application["appactionterm"] + " form for " + this.Application["appactionterm"] + "s either associated with " + this.Application["apprequestterm"] + "s, Problems, Changes, Recurring " + this.Application["appactionterm"] + "s or freestanding.";
        rsmn0.Nodes.Add(rsmn0_0);

        // Problem and Change forms appear directly after the action form, and only with
        // apprpclevel equal to "true".
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Problem";
            rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=problem');";
            rsmn0_0.ToolTip = "This form allows you to configure the default Problem form, and with the use of Data Design add additional fields to it.";
            rsmn0.Nodes.Add(rsmn0_0);

            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Change";
            rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=change');";
            rsmn0_0.ToolTip = "This form allows you to configure the default Change form, and with the use of Data Design add additional fields to it.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appuserterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=user');";
        rsmn0_0.ToolTip = "Defines the " + this.Application["appuserterm"] + "s Attributes for creating / amending " + this.Application["appuserterm"] + "s. ";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appenduserterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=enduser');";
        rsmn0_0.ToolTip = "Defines the " + this.Application["appenduserterm"] + " attributes for creating/amending " + this.Application["appenduserterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);

        // Company form, gated by appcompanylevel like its management and data pages. Site and
        // client forms follow whatever its value.
        if (SysDA.GetSettingValue("appcompanylevel", this.Application) == "true")
        {
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = this.Application["appcompanyterm"].ToString();
            rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=company');";
            rsmn0_0.ToolTip = "Defines the " + this.Application["appcompanyterm"] + " form. ";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsiteterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=site');";
        rsmn0_0.ToolTip = "Defines the " + this.Application["appsiteterm"] + " form. ";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appeclientterm"].ToString();
        // The client form key is client, whereas the Data Design node for the same term uses the
        // table key eclient.
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=client');";
        rsmn0_0.ToolTip = "Defines the " + this.Application["appeclientterm"] + " form.";
        rsmn0.Nodes.Add(rsmn0_0);



        //login
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Login";
        // The three login forms differ only in their form key: loginuser, standaloneloginuser and
        // standaloneloginenduser. The register form follows with registerenduser.
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=loginuser');";
        rsmn0_0.ToolTip = "Allows you to change the format of the Renralio ServiceDesk logon screen. You can modify the color, logo, and layout to fit your Company image.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Login " + this.Application["appuserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=standaloneloginuser');";
        rsmn0_0.ToolTip = "Allows you to change the format of the Renralio ServiceDesk " + this.Application["appuserterm"] + " logon screen. You can modify the color, logo, and layout to fit your company image.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Login " + this.Application["appenduserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=standaloneloginenduser');";
        rsmn0_0.ToolTip = "Allows you to change the format of the Renralio ServiceDesk " + this.Application["appenduserterm"] + " logon screen. You can modify the color, logo, and layout to fit your company image.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Register " + this.Application["appenduserterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=registerenduser');";
        rsmn0_0.ToolTip = "Details of what the " + this.Application["appenduserterm"] + " should enter to Register themselves. In combination with Data Design, you have the ability to collect more data than what is currently displayed by default.";
        rsmn0.Nodes.Add(rsmn0_0);

        //priority
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["apppriorityterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=priority');";
        rsmn0_0.ToolTip = "Used for defining the " + this.Application["apppriorityterm"] + " / SLA details: times and escalation process.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsurveyterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=survey');";
        rsmn0_0.ToolTip = "Defines the " + this.Application["appsurveyterm"] + " form. Here is where you can also add additional " + this.Application["appsurveyterm"] + " questions, such as timeliness and friendliness.";
        rsmn0.Nodes.Add(rsmn0_0);

        //solution

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsolutionterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=solution');";
        rsmn0_0.ToolTip = "This form defines the items that can be added to a " + this.Application["appsolutionterm"] + ".";
        rsmn0.Nodes.Add(rsmn0_0);

        //endusr soln
        rsmn0_0 = new RadSiteMapNode();
        // Only the solution term has ToString called here, and the end-user term is concatenated.
        // A missing solution term throws, while a missing end-user term leaves the label beginning
        // with a space.
        rsmn0_0.Text = this.Application["appenduserterm"] + " " + this.Application["appsolutionterm"].ToString();
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=endusersolution');";
        rsmn0_0.ToolTip = "This form defines what an " + this.Application["appenduserterm"] + " sees when looking up a " + this.Application["appsolutionterm"] + ".";
        rsmn0.Nodes.Add(rsmn0_0);


        //search form
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Search " + this.Application["apprequestterm"] + "s";
        // Search forms open FormDesignerSrch.aspx with a searchform key. The request search comes
        // first, then the optional Problem and Change searches, then action, survey and the two
        // end-user searches.
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSrch.aspx?searchform=request');";
        rsmn0_0.ToolTip = "Search parameters for finding and displaying " + this.Application["apprequestterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);


        // The Problem and Change search forms are gated by apprpclevel and placed between the
        // request and action searches.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Search Problems";
            rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSrch.aspx?searchform=problem');";
            rsmn0_0.ToolTip = "Search parameters for finding and displaying Problems.";
            rsmn0.Nodes.Add(rsmn0_0);

            rsmn0_0 = new RadSiteMapNode();
            rsmn0_0.Text = "Search Changes";
            rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSrch.aspx?searchform=change');";
            rsmn0_0.ToolTip = "Search parameters for finding and displaying Changes.";
            rsmn0.Nodes.Add(rsmn0_0);
        }

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Search " + this.Application["appactionterm"] + "s";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSrch.aspx?searchform=action');";
        rsmn0_0.ToolTip = "Search parameters for finding and displaying " + this.Application["appactionterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Search " + this.Application["appsurveyterm"] + "s";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSrch.aspx?searchform=survey');";
        rsmn0_0.ToolTip = "Search parameters for finding and displaying " + this.Application["appsurveyterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = "Search " + this.Application["appenduserterm"];
        // The key is searchselectenduser, not enduser, and enduserrequest follows it for the
        // end-user request search.
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSrch.aspx?searchform=searchselectenduser');";
        rsmn0_0.ToolTip = "Search parameters for finding and displaying " + this.Application["appenduserterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appenduserterm"] + " Search " + this.Application["apprequestterm"];
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSrch.aspx?searchform=enduserrequest');";
        rsmn0_0.ToolTip = "Search parameters for finding and displaying " + this.Application["apprequestterm"] + "s by " + this.Application["appenduserterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);

        //quick info
        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsiteterm"] + " Quick Info";
        // Quick info comes in pairs. FormDesignerQuk.aspx designs the screen for site or enduser,
        // and a following FormDesignerResultSet.aspx node with global=true designs the request
        // list shown inside that screen.
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerQuk.aspx?quickinfo=site');";
        rsmn0_0.ToolTip = "Defines the look and feel of your quick info screen when searching on a " + this.Application["appsiteterm"] + ".";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appsiteterm"] + " Quick Info List View";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerResultSet.aspx?global=true&resultset=siteqilistview')";
        rsmn0_0.ToolTip = "Defines the look and feel of the " + this.Application["apprequestterm"] + " list view in your quick info screen when searching on a " + this.Application["appsiteterm"] + ".";
        rsmn0.Nodes.Add(rsmn0_0);


        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appenduserterm"] + " Quick Info";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerQuk.aspx?quickinfo=enduser');";
        rsmn0_0.ToolTip = "Defines the look and feel of your quick info screen when searching on a " + this.Application["appenduserterm"] + ".";
        rsmn0.Nodes.Add(rsmn0_0);

        rsmn0_0 = new RadSiteMapNode();
        rsmn0_0.Text = this.Application["appenduserterm"] + " Quick Info List View";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerResultSet.aspx?global=true&resultset=enduserqilistview')";
        rsmn0_0.ToolTip = "Defines the look and feel of the " + this.Application["apprequestterm"] + " list view in your quick info screen when searching on a " + this.Application["appenduserterm"] + ".";
        rsmn0.Nodes.Add(rsmn0_0);


        //banner

        rsmn0_0 = new RadSiteMapNode();
        // The default banner passes an empty brand value, while the brand loop below puts each
        // brand id after brand=.
        rsmn0_0.Text = "Banner - Default";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=banner&brand=');";
        rsmn0_0.ToolTip = "This form enables you to design the default banner that is displayed to all " + this.Application["appenduserterm"] + "s and " + this.Application["appuserterm"] + "s.";
        rsmn0.Nodes.Add(rsmn0_0);

        // Adds one banner node per row of the first table, in row order, after the default banner
        // and before Settings. A null data set or one without tables adds nothing, and an empty
        // first table adds nothing because the loop has no rows. For example, two brand rows give
        // Banner - Default, Banner - first description, Banner - second description, then
        // Settings.
        DataSet dsBrand = BrandDA.GetBrandList();
        if (dsBrand != null)
        {
            if (dsBrand.Tables.Count > 0)
            {
                foreach (DataRow drBrand in dsBrand.Tables[0].Rows)
                {
                    rsmn0_0 = new RadSiteMapNode();
                    rsmn0_0.Text = "Banner - " + drBrand["sys_brand_desc"].ToString();
                    // sys_brand_id is joined into the Navto argument through concatenation, which
                    // converts it to text implicitly. A DBNull id gives an empty brand, the same
                    // value the default banner uses.
                    rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=banner&brand=" + drBrand["sys_brand_id"] + "');";
                    // The brand description appears in both label and tooltip. Only the label and
                    // tooltip calls use ToString on the column value.
                    rsmn0_0.ToolTip = "This form enables you to design the banner of " + drBrand["sys_brand_desc"].ToString() + " that is displayed to all " + this.Application["appenduserterm"] + " and " + this.Application["appuserterm"] + "s.";
                    rsmn0.Nodes.Add(rsmn0_0);
                }
            }
        }

        rsmn0_0 = new RadSiteMapNode();
        // Settings is always the last child of treeForm1 and follows any brand banners.
        rsmn0_0.Text = "Settings";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerSetting.aspx');";
        rsmn0_0.ToolTip = "On each form, you can enable the \"Snap to Grid\" guide to help you properly position you items. The Settings screen allows you to control how many pixels the \"Snap to Grid\" moves.";
        rsmn0.Nodes.Add(rsmn0_0);


        //FORM DESIGN TREE
        rsmn0 = new RadSiteMapNode();
        // Ninth root, for treeForm2. Its children are built from request-class rows, with a fixed
        // copy node at the end.
        rsmn0.Text = "Form Design";
        rsmn0.NavigateUrl = "javascript:Navto('FormDesign','');";
        rsmn0.ToolTip = "The many different " + this.Application["apprequestterm"] + " Forms that " + this.Application["appuserterm"] + "s and " + this.Application["appenduserterm"] + "s fill out. Each form can be customized to fit most any company structure. All field names or labels can be changed, fields moved around using \"drag and drop\" technique and database fields removed or added as required.";
        treeForm2.Nodes.Add(rsmn0);

        
        // The class list is read once and walked three times, so the three groups draw on the same
        // rows. The passes run in a fixed order, which groups the tree: every end-user request
        // form, then every spawn form, then every user request form, each group in row order. A
        // row flagged in all three columns yields three nodes, one per group. A row with no flags
        // adds nothing.
        DataSet dsReqClass = LibReqClassBR.GetReqClassList();

        //request class form design
        if (dsReqClass != null)
        {
            // Only Tables[0] is read. If the data set is null, has no tables or has no rows, none
            // of the three passes adds anything, and Copy Request Forms becomes the only child.
            if (dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsReqClass.Tables[0].Rows)
                {
                    //enduser request class
                    if (dr["sys_requesteuserclass"].ToString() == "1")
                    {
                        rsmn0_0 = new RadSiteMapNode();
                        // The flag columns are compared as text with "1". A stored integer 1
                        // matches, but a boolean column, whose ToString gives "True", would not.
                        // The label joins end-user term, request term and class description, for
                        // example "Customer Ticket - Hardware".
                        rsmn0_0.Text = this.Application["appenduserterm"] + " " + this.Application["apprequestterm"] + " - " + dr["sys_requestclass_desc"].ToString();
                        // Uses form=enduserrequest and the class id as reqclass. The same id is
                        // then tested against "(Default)" to pick the tooltip.
                        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=enduserrequest&reqclass=" + dr["sys_requestclass_id"] + "');";

                        // Only the class whose id is the literal text "(Default)" gets the default
                        // wording. Every other class gets wording built from its description,
                        // which appears three times in that tooltip.
                        if (dr["sys_requestclass_id"].ToString() == "(Default)")
                        {
                            rsmn0_0.ToolTip = "Default form for " + this.Application["appenduserterm"] + "s to submit " + dr["sys_requestclass_desc"] + ". This form is very basic by default to make it simple for " + this.Application["appenduserterm"] + "s to submit " + this.Application["apprequestterm"] + "s.";
                        }
                        else
                        {
                            rsmn0_0.ToolTip = "Additional form for " + this.Application["appenduserterm"] + "s to submit " + dr["sys_requestclass_desc"] + ". This form is designed for " + dr["sys_requestclass_desc"] + " " + this.Application["appenduserterm"] + "s may have. This form is very basic by default to make it simple for " + this.Application["appenduserterm"] + "s to submit " + dr["sys_requestclass_desc"] + ".";
                        }

                        rsmn0.Nodes.Add(rsmn0_0);
                    }
                }
            }
        }

        if (dsReqClass != null)
        {
            if (dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsReqClass.Tables[0].Rows)
                {
                    //spawned request class
                    if (dr["sys_requestspawnclass"].ToString() == "1")
                    {
                        rsmn0_0 = new RadSiteMapNode();
                        // The spawn pass keys on sys_requestspawnclass and opens
                        // form=userspawnedrequest. The label starts with "Spawn " and then the
                        // request term and class description.
                        rsmn0_0.Text = "Spawn " + this.Application["apprequestterm"] + " - " + dr["sys_requestclass_desc"].ToString();
                        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=userspawnedrequest&reqclass=" + dr["sys_requestclass_id"] + "');";
                        // The spawn tooltip ends with the class description and makes no
                        // "(Default)" distinction.
                        rsmn0_0.ToolTip = "A Spawned " + this.Application["apprequestterm"] + " is a child " + this.Application["apprequestterm"] + ", that is linked to a parent. The Spawned " + this.Application["apprequestterm"] + " form is much shorter than the parent. As such they are used to create " + this.Application["apprequestterm"] + "s that are similar to each other, thus only a few items differ. This specific form is for " + this.Application["appuserterm"] + "s to spawn " + dr["sys_requestclass_desc"] + ".";
                        rsmn0.Nodes.Add(rsmn0_0);
                    }
                }
            }
        }
        
        if (dsReqClass != null)
        {
            if (dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsReqClass.Tables[0].Rows)
                {
                    //user request class
                    if (dr["sys_requestanalclass"].ToString() == "1")
                    {
                        rsmn0_0 = new RadSiteMapNode();
                        // The user pass keys on sys_requestanalclass and opens form=userrequest.
                        // The label starts with the user term instead of the end-user term.
                        rsmn0_0.Text = this.Application["appuserterm"] + " " + this.Application["apprequestterm"] + " - " + dr["sys_requestclass_desc"].ToString();
                        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesigner.aspx?form=userrequest&reqclass=" + dr["sys_requestclass_id"] + "');";
                        // Every user request node gets the same "Default form" wording, with only
                        // the class description changing. Unlike the end-user pass, this pass has
                        // no "(Default)" test.
                        rsmn0_0.ToolTip = "Default form for " + this.Application["appuserterm"] + "s to submit " + dr["sys_requestclass_desc"] + ". This form is much more detailed than the " + this.Application["appenduserterm"] + " form, as the " + this.Application["appuserterm"] + " will need to add more detailed information about the " + this.Application["apprequestterm"] + ".";
                        rsmn0.Nodes.Add(rsmn0_0);
                    }
                }
            }
        }

        //copy request form
        rsmn0_0 = new RadSiteMapNode();
        // Added after all class nodes whether or not any class exists, so it is always the last
        // child of treeForm2. The font call that follows runs once, after every tree has been
        // filled.
        rsmn0_0.Text = "Copy " + this.Application["apprequestterm"] + " Forms";
        rsmn0_0.NavigateUrl = "javascript:Navto('FormDesign','FormDesignerCpyReqClassForm.aspx');";
        rsmn0_0.ToolTip = "In combination with Request Classes, if you create multiple forms, you can use the \"Copy Request\" option to copy all fields and labels from an existing form to a newly made one.";
        rsmn0.Nodes.Add(rsmn0_0);

        //apply font
        LayUtil.SetFont(this.form1, this.Application);
    }


    /// <summary>
    /// This function loads the application version
    /// </summary>
    private void LoadAppVersion()
    {
        // GetAdminVal's data set is scanned row by row for the admin id db_compatible_app. A null
        // data set, one without tables, or an empty first table leaves strAppVersion as it was.
        DataSet dsVal = SysDA.GetAdminVal();
        if (dsVal != null)
        {
            if (dsVal.Tables.Count > 0 && dsVal.Tables[0].Rows.Count > 0)
            {
                // The admin id is compared as text, and only the first table is searched.
                foreach (DataRow dr in dsVal.Tables[0].Rows)
                    if (dr["sys_admin_id"].ToString() == "db_compatible_app")
                    {   
                        // The value column, converted to text, becomes the version. A DBNull value
                        // gives an empty string.
                        strAppVersion = dr["sys_admin_value"].ToString();
                        // Stops at the first matching row, so a later row with the same id is
                        // never read.
                        break;
                    }
            }   
        } 

    }

}
