-- Main database schema (T-SQL). Tables and columns are those the program's SQL and row reads name.
-- Load with db/load.sh. Batches are separated by GO lines.

-- ===== Settings and administration =====
CREATE TABLE [admin] (
    [sys_admin_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_admin_value] nvarchar(255)
)
GO
CREATE TABLE [setting] (
    [sys_setting_name] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_setting_value] nvarchar(255)
)
GO
CREATE TABLE [analdefsetting] (
    [sys_name] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_isgroup] int,
    [sys_action_resultset_modify] nvarchar(255),
    [sys_analgroupaccesssite] nvarchar(255),
    [sys_assetaccesssite] int,
    [sys_autologin] nvarchar(255),
    [sys_autorefresh] nvarchar(255),
    [sys_change_resultset_modify] nvarchar(255),
    [sys_changeaccess] nvarchar(255),
    [sys_changeassign] int,
    [sys_color] nvarchar(255),
    [sys_comment_delete] int,
    [sys_comment_edit] int,
    [sys_comment_grouppriv] nvarchar(255),
    [sys_comment_pubpriv] nvarchar(255),
    [sys_crosssiteassignto] int,
    [sys_disabled] int,
    [sys_emailaccesssite] nvarchar(255),
    [sys_escalate1email] nvarchar(255),
    [sys_escalate2email] nvarchar(255),
    [sys_escalate3email] nvarchar(255),
    [sys_euseraccesssite] int,
    [sys_home] nvarchar(255),
    [sys_manageapproverlist] nvarchar(255),
    [sys_ntlmlogin] int,
    [sys_priorityaccesssite] nvarchar(255),
    [sys_problem_resultset_modify] nvarchar(255),
    [sys_problemaccess] nvarchar(255),
    [sys_problemassign] int,
    [sys_reqaccess] nvarchar(255),
    [sys_reqaccesssite] nvarchar(255),
    [sys_request_resultset_modify] nvarchar(255),
    [sys_requestassign] int,
    [sys_requestclassrestrict] int,
    [sys_requestowner] nvarchar(255),
    [sys_requestsclosedatechange] nvarchar(255),
    [sys_requestsover] nvarchar(255),
    [sys_requestsovernotifyfreq] nvarchar(255),
    [sys_requestsovernotifygroup] nvarchar(255),
    [sys_resolveemail] nvarchar(255),
    [sys_selectenduser_resultset_modify] nvarchar(255),
    [sys_selectuser_filteranalgroup] nvarchar(255),
    [sys_setchgapprovalstatus] nvarchar(255),
    [sys_statsaccess] int,
    [sys_statsaccesssite] int,
    [sys_status_suspend] nvarchar(255),
    [sys_survey_resultset_modify] nvarchar(255),
    [sys_updatesplash] nvarchar(255),
    [sys_usecalendar] int,
    [sys_userallowmonitor] int,
    [sys_userallowrecurtask] nvarchar(255),
    [sys_userallowreport] nvarchar(255),
    [sys_whiteboardaccesssite] nvarchar(255),
    [sys_statsgroupaccess] nvarchar(255)
)
GO
CREATE TABLE [formprofile] (
    [sys_formprofile_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_formprofile_xml] nvarchar(max)
)
GO
CREATE TABLE [resultsetprofile] (
    [sys_resultsetprofile_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_resultsetprofile_xml] nvarchar(max)
)
GO
CREATE TABLE [quickinfoprofile] (
    [sys_quickinfoprofile_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_quickinfoprofile_xml] nvarchar(max)
)
GO
CREATE TABLE [searchformprofile] (
    [sys_searchformprofile_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_searchformprofile_xml] nvarchar(max)
)
GO
CREATE TABLE [userform] (
    [username] nvarchar(255),
    [formtype] nvarchar(255),
    [formname] nvarchar(255),
    [formxml] nvarchar(max)
)
GO
CREATE TABLE [brand] (
    [sys_brand_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_brand_desc] nvarchar(max),
    [sys_brandadminbanner_xml] nvarchar(max),
    [sys_brandbanner_xml] nvarchar(max)
)
GO
CREATE TABLE [qamenulib] (
    [sys_menu_order] int,
    [sys_menu_category] nvarchar(255),
    [sys_menu_id] int NOT NULL PRIMARY KEY,
    [sys_menu_text] nvarchar(max),
    [sys_menu_url] nvarchar(max),
    [sys_menu_icon] nvarchar(255),
    [sys_menu_key] nvarchar(255)
)
GO
CREATE TABLE [userqamenu] (
    [sys_username] nvarchar(255),
    [sys_menu_id] int,
    [sys_menu_val] nvarchar(255),
    [sys_menu_val2] nvarchar(255),
    [sys_menu_order] int,
    [sys_menu_category] nvarchar(255)
)
GO
CREATE TABLE [listitem] (
    [listitem] nvarchar(255),
    [listitemparent] nvarchar(255),
    [isdefault] nvarchar(255),
    [listitem_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO

-- ===== Analysts, groups and end users =====
CREATE TABLE [user] (
    [sys_action_resultset_modify] nvarchar(255) DEFAULT '1',
    [sys_action_resultset_xml] nvarchar(max),
    [sys_actionhome] nvarchar(255),
    [sys_analgroupaccesssite] nvarchar(255) DEFAULT '0',
    [sys_assetaccesssite] int DEFAULT 0,
    [sys_assign] int,
    [sys_autoassign] int,
    [sys_autologin] nvarchar(255),
    [sys_autorefresh] nvarchar(255) DEFAULT '0',
    [sys_change_resultset_modify] nvarchar(255) DEFAULT '1',
    [sys_change_resultset_xml] nvarchar(max),
    [sys_changeaccess] nvarchar(255) DEFAULT '0',
    [sys_changeassign] int DEFAULT 0,
    [sys_chghome] nvarchar(255),
    [sys_color] nvarchar(255),
    [sys_comment_delete] int DEFAULT 1,
    [sys_comment_edit] int DEFAULT 0,
    [sys_comment_grouppriv] nvarchar(255) DEFAULT '1',
    [sys_comment_pubpriv] nvarchar(255) DEFAULT '1',
    [sys_crosssiteassignto] int DEFAULT 1,
    [sys_dateformat] nvarchar(255),
    [sys_disabled] int DEFAULT 0,
    [sys_email] nvarchar(255),
    [sys_emailaccesssite] nvarchar(255) DEFAULT '1',
    [sys_emailsignature] nvarchar(max),
    [sys_enduserqirequest_xml] nvarchar(max),
    [sys_escalate1email] nvarchar(255),
    [sys_escalate2email] nvarchar(255),
    [sys_escalate3email] nvarchar(255),
    [sys_euseraccesssite] int DEFAULT 0,
    [sys_forename] nvarchar(255),
    [sys_home] nvarchar(255) DEFAULT '1',
    [sys_isapprover] int,
    [sys_manageapproverlist] nvarchar(255) DEFAULT '0',
    [sys_manualcreate] nvarchar(255),
    [sys_ntlmlogin] int DEFAULT 1,
    [sys_priorityaccesssite] nvarchar(255) DEFAULT '0',
    [sys_problem_resultset_modify] nvarchar(255) DEFAULT '1',
    [sys_problem_resultset_xml] nvarchar(max),
    [sys_problemaccess] nvarchar(255) DEFAULT '0',
    [sys_problemassign] int DEFAULT 0,
    [sys_problemhome] nvarchar(255),
    [sys_reqaccess] nvarchar(255) DEFAULT '0',
    [sys_reqaccesssite] nvarchar(255) DEFAULT '0',
    [sys_reqhome] nvarchar(255),
    [sys_request_resultset_modify] nvarchar(255) DEFAULT '1',
    [sys_request_resultset_xml] nvarchar(max),
    [sys_requestassign] int DEFAULT 0,
    [sys_requestclassrestrict] int DEFAULT 1,
    [sys_requestowner] nvarchar(255) DEFAULT '0',
    [sys_requestsclosedatechange] nvarchar(255) DEFAULT '1',
    [sys_requestsover] nvarchar(255),
    [sys_requestsovernotifyfreq] nvarchar(255) DEFAULT '0',
    [sys_requestsovernotifygroup] nvarchar(255),
    [sys_requestsovertriggereddate] datetime,
    [sys_resolveemail] nvarchar(255),
    [sys_selectenduser_resultset_modify] nvarchar(255) DEFAULT '1',
    [sys_selectenduser_resultset_xml] nvarchar(max),
    [sys_selectuser_filteranalgroup] nvarchar(255) DEFAULT '0',
    [sys_setchgapprovalstatus] nvarchar(255) DEFAULT '0',
    [sys_statsaccess] int DEFAULT 0,
    [sys_statsaccesssite] int DEFAULT 0,
    [sys_status_suspend] nvarchar(255) DEFAULT '2',
    [sys_surname] nvarchar(255),
    [sys_survey_resultset_modify] nvarchar(255) DEFAULT '1',
    [sys_survey_resultset_xml] nvarchar(max),
    [sys_updatesplash] nvarchar(255) DEFAULT '1',
    [sys_usecalendar] int DEFAULT 1,
    [sys_userallowchg] int DEFAULT 1,
    [sys_userallowmonitor] int DEFAULT 1,
    [sys_userallowproblem] int DEFAULT 1,
    [sys_userallowrecurtask] nvarchar(255) DEFAULT '0',
    [sys_userallowreport] nvarchar(255) DEFAULT '1',
    [sys_username] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_whiteboardaccesssite] nvarchar(255) DEFAULT '0',
    [sys_userallowstats] nvarchar(255),
    [sys_usergroup] nvarchar(255),
    [sys_userpwd] nvarchar(255),
    [sys_phone] nvarchar(255),
    [sys_fax] nvarchar(255),
    [sys_mobile] nvarchar(255),
    [sys_field1] nvarchar(255),
    [sys_field2] nvarchar(255),
    [sys_field3] nvarchar(255),
    [sys_statsgroupaccess] nvarchar(255),
    [sys_requestcost_rate] decimal(18,2) DEFAULT 0,
    [sys_respondemail] nvarchar(255)
)
GO
CREATE TABLE [useranalgroup] (
    [sys_analgroup] nvarchar(255),
    [sys_username] nvarchar(255),
    [sys_userdefault] int,
    [sys_escalate1email] nvarchar(255),
    [sys_escalate2email] nvarchar(255),
    [sys_escalate3email] nvarchar(255),
    [sys_resolveemail] nvarchar(255)
)
GO
CREATE TABLE [analgroup] (
    [sys_analgroup] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_escalate1email] nvarchar(255),
    [sys_escalate2email] nvarchar(255),
    [sys_escalate3email] nvarchar(255),
    [sys_resolveemail] nvarchar(255),
    [sys_requestsover] nvarchar(255),
    [sys_requestsovernotifygroup] nvarchar(255),
    [sys_requestsovernotifyfreq] nvarchar(255),
    [sys_crosssiteassignto] int,
    [sys_blockgroupemail] int,
    [sys_requestsovertriggereddate] datetime,
    [sys_respondemail] nvarchar(255)
)
GO
CREATE TABLE [analgroupsite] (
    [sys_analgroup] nvarchar(255),
    [sys_siteid] nvarchar(255)
)
GO
CREATE TABLE [analsite] (
    [sys_siteid] nvarchar(255),
    [sys_username] nvarchar(255)
)
GO
CREATE TABLE [usercab] (
    [sys_cab] nvarchar(255),
    [sys_username] nvarchar(255),
    [sys_userdefault] int
)
GO
CREATE TABLE [cab] (
    [sys_cab] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_cab_description] nvarchar(max)
)
GO
CREATE TABLE [userloggin] (
    [sys_username] nvarchar(255),
    [sys_loggindate] datetime
)
GO
CREATE TABLE [userrequestclass] (
    [sys_username] nvarchar(255),
    [sys_requestclass_id] nvarchar(255)
)
GO
CREATE TABLE [userrequesttype] (
    [sys_requesttype_id] nvarchar(255),
    [sys_username] nvarchar(255)
)
GO
CREATE TABLE [euser] (
    [sys_action] int,
    [sys_blocksurvey] int,
    [sys_company_id] nvarchar(255),
    [sys_disabled] int,
    [sys_eclient_id] nvarchar(255),
    [sys_email] nvarchar(255),
    [sys_eusername] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_forename] nvarchar(255),
    [sys_manualcreate] nvarchar(255),
    [sys_ntlmlogin] int,
    [sys_requestallaccess] int,
    [sys_requestcompanyaccess] int,
    [sys_requesteclientaccess] int,
    [sys_requestsiteaccess] int,
    [sys_restrictaddchange] int,
    [sys_selectedaction] nvarchar(255),
    [sys_siteid] nvarchar(255),
    [sys_surname] nvarchar(255),
    [sys_euserpwd] nvarchar(255),
    [sys_phone] nvarchar(255),
    [sys_fax] nvarchar(255),
    [sys_mobile] nvarchar(255),
    [sys_addstreet1] nvarchar(255),
    [sys_addstreet2] nvarchar(255),
    [sys_addsuburb] nvarchar(255),
    [sys_addstate] nvarchar(255),
    [sys_addpostcode] nvarchar(255),
    [sys_notes] nvarchar(max),
    [sys_ouname] nvarchar(255),
    [sys_cont_startdate] datetime,
    [sys_cont_enddate] datetime,
    [sys_field1] nvarchar(255),
    [sys_field2] nvarchar(255),
    [sys_field3] nvarchar(255),
    [sys_dateformat] nvarchar(255)
)
GO
CREATE TABLE [enduserrequestclass] (
    [sys_eusername] nvarchar(255),
    [sys_requestclass_id] nvarchar(255)
)
GO
CREATE TABLE [company] (
    [sys_company_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [inemailcdodropfolder] nvarchar(255),
    [inemailimapmailbox] nvarchar(255),
    [inemailimapport] nvarchar(255),
    [inemailimappwd] nvarchar(255),
    [inemailimapserver] nvarchar(255),
    [inemailimapssl] nvarchar(255),
    [inemailimapusr] nvarchar(255),
    [inemailimportcomments] nvarchar(255),
    [inemailimportrequests] nvarchar(255),
    [inemailmethod] nvarchar(255),
    [inemailpopport] nvarchar(255),
    [inemailpoppwd] nvarchar(255),
    [inemailpopserver] nvarchar(255),
    [inemailpopssl] nvarchar(255),
    [inemailpopusr] nvarchar(255),
    [inemailwebdavemail] nvarchar(255),
    [inemailwebdavexchangeurl] nvarchar(255),
    [inemailwebdavpassword] nvarchar(255),
    [inemailwebdavusername] nvarchar(255),
    [outemailaddr] nvarchar(255),
    [outemailcdofromaddress] nvarchar(255),
    [outemaildispname] nvarchar(255),
    [outemailmethod] nvarchar(255),
    [outemailrpladdr] nvarchar(255),
    [outemailsmtppass] nvarchar(255),
    [outemailsmtpport] nvarchar(255),
    [outemailsmtpserver] nvarchar(255),
    [outemailsmtpuser] nvarchar(255),
    [outemailssl] nvarchar(255),
    [sys_requestsover] nvarchar(255),
    [sys_requestsovernotifyfreq] nvarchar(255),
    [sys_requestsovernotifygroup] nvarchar(255),
    [sys_workinghours_xml] nvarchar(max),
    [sys_company_address] nvarchar(255),
    [sys_company_address1] nvarchar(255),
    [sys_company_address2] nvarchar(255),
    [sys_company_address3] nvarchar(255),
    [sys_company_city] nvarchar(255),
    [sys_company_country] nvarchar(255),
    [sys_company_email] nvarchar(255),
    [sys_company_fax] nvarchar(255),
    [sys_company_phone] nvarchar(255),
    [sys_company_postcode] nvarchar(255),
    [sys_company_state] nvarchar(255),
    [sys_company_website] nvarchar(255)
)
GO
CREATE TABLE [site] (
    [sys_siteid] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_company_id] nvarchar(255),
    [inemailcdodropfolder] nvarchar(255),
    [inemailimapmailbox] nvarchar(255),
    [inemailimapport] nvarchar(255),
    [inemailimappwd] nvarchar(255),
    [inemailimapserver] nvarchar(255),
    [inemailimapssl] nvarchar(255),
    [inemailimapusr] nvarchar(255),
    [inemailimportcomments] nvarchar(255),
    [inemailimportrequests] nvarchar(255),
    [inemailmethod] nvarchar(255),
    [inemailpopport] nvarchar(255),
    [inemailpoppwd] nvarchar(255),
    [inemailpopserver] nvarchar(255),
    [inemailpopssl] nvarchar(255),
    [inemailpopusr] nvarchar(255),
    [inemailwebdavemail] nvarchar(255),
    [inemailwebdavexchangeurl] nvarchar(255),
    [inemailwebdavpassword] nvarchar(255),
    [inemailwebdavusername] nvarchar(255),
    [outemailaddr] nvarchar(255),
    [outemailcdofromaddress] nvarchar(255),
    [outemaildispname] nvarchar(255),
    [outemailmethod] nvarchar(255),
    [outemailrpladdr] nvarchar(255),
    [outemailsmtppass] nvarchar(255),
    [outemailsmtpport] nvarchar(255),
    [outemailsmtpserver] nvarchar(255),
    [outemailsmtpuser] nvarchar(255),
    [outemailssl] nvarchar(255),
    [sys_requestsover] nvarchar(255),
    [sys_requestsovernotifyfreq] nvarchar(255),
    [sys_requestsovernotifygroup] nvarchar(255),
    [sys_requestsovertriggereddate] datetime,
    [sys_site_username] nvarchar(255),
    [sys_workinghours_xml] nvarchar(max)
)
GO
CREATE TABLE [eclient] (
    [sys_eclient_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_company_id] nvarchar(255),
    [sys_eclient_username] nvarchar(255),
    [sys_workinghours_xml] nvarchar(max),
    [usr_staffstudent] nvarchar(255)
)
GO
CREATE TABLE [directory] (
    [sys_ldap_name] nvarchar(255),
    [sys_foruser] nvarchar(255),
    [sys_ldap_type] nvarchar(255),
    [sys_ldap_server] nvarchar(255),
    [sys_ldap_user] nvarchar(255),
    [sys_ldap_pass] nvarchar(255),
    [sys_filter_emptyemail] nvarchar(255),
    [sys_auto_imp] nvarchar(255),
    [sys_def_pass] nvarchar(255),
    [sys_company_id] nvarchar(255),
    [sys_base_dn] nvarchar(255),
    [sys_firstrun] bit DEFAULT 1,
    [sys_ldap_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [directoryincl] (
    [sys_ldapserver_id] int,
    [sys_userou_id] nvarchar(255)
)
GO
CREATE TABLE [directorymapping] (
    [sys_ldap_id] int,
    [sys_euser_attribute] nvarchar(255),
    [sys_ad_attribute] nvarchar(255)
)
GO

-- ===== Absence and calendar =====
CREATE TABLE [userunavail] (
    [sys_username] nvarchar(255),
    [sys_userunavail_startdatetime] datetime,
    [sys_userunavail_enddatetime] datetime,
    [sys_userunavailreason_id] nvarchar(255),
    [sys_userunavail_note] nvarchar(max),
    [sys_status_id] int,
    [sys_approver] nvarchar(255),
    [sys_userunavail_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [userunavailreason] (
    [sys_userunavailreason_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_userunavailreason_color] nvarchar(255)
)
GO
CREATE TABLE [userunavailstatus] (
    [sys_status_id] int NOT NULL PRIMARY KEY,
    [sys_status_name] nvarchar(255),
    [sys_status_type] int
)
GO
CREATE TABLE [userunavailexchangeitemid] (
    [sys_userunavail_id] int,
    [exchangeitemid] nvarchar(255)
)
GO
CREATE TABLE [activity] (
    [ActivityID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AllDayEvent] bit,
    [ActivityDescription] nvarchar(max),
    [Duration] int,
    [Location] nvarchar(255),
    [StartDateTimeUtc] datetime,
    [Subject] nvarchar(255),
    [EnableReminder] bit,
    [ReminderInterval] int,
    [ShowTimeAs] int,
    [Importance] int,
    [Status] int,
    [VarianceID] uniqueidentifier,
    [RecurrenceID] int
)
GO
CREATE TABLE [activityresource] (
    [ActivityID] int,
    [ResourceID] nvarchar(255)
)
GO
CREATE TABLE [whiteboard] (
    [sys_analgroup] nvarchar(255),
    [sys_siteid] nvarchar(255),
    [sys_whiteboard_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_whiteboarddate] datetime,
    [sys_whiteboarddateend] datetime,
    [sys_whiteboarduser] nvarchar(255),
    [sys_eclient_id] nvarchar(255),
    [sys_company_id] nvarchar(255),
    [sys_visible_euser] int,
    [sys_whiteboardsubject] nvarchar(255)
)
GO
CREATE TABLE [callback] (
    [sys_change_id] int,
    [sys_callback_datetime] datetime,
    [sys_callback_note] nvarchar(max),
    [sys_username] nvarchar(255),
    [sys_enablereminder] bit,
    [sys_reminderinterval] int,
    [sys_problem_id] int,
    [sys_callback_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_callback_triggered] int,
    [sys_request_id] int
)
GO

-- ===== Requests =====
CREATE TABLE [request] (
    [sys_asset_id] nvarchar(255),
    [sys_asset_location] nvarchar(255),
    [sys_assignedto] nvarchar(255),
    [sys_assignedtoanalgroup] nvarchar(255),
    [sys_changestatus_date] datetime,
    [sys_closedonschedule] int,
    [sys_createdby] nvarchar(255),
    [sys_currentstatus_date] datetime,
    [sys_currentstatusdate] datetime,
    [sys_escalate1] datetime,
    [sys_escalate1_assigned] int,
    [sys_escalate1_emailed] int,
    [sys_escalate2] datetime,
    [sys_escalate2_assigned] int,
    [sys_escalate2_emailed] int,
    [sys_escalate3] datetime,
    [sys_escalate3_assigned] int,
    [sys_escalate3_emailed] int,
    [sys_eusername] nvarchar(255),
    [sys_exported] nvarchar(255),
    [sys_impact] nvarchar(255),
    [sys_itservice] nvarchar(255),
    [sys_lastcommentdate] datetime,
    [sys_ownedby] nvarchar(255),
    [sys_problemsummary] nvarchar(255),
    [sys_request_24mins] int,
    [sys_request_hdmins] int,
    [sys_request_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_request_lastupdate] datetime,
    [sys_requestclass_id] nvarchar(255),
    [sys_requestclosedate] datetime,
    [sys_requestcountreopened] int DEFAULT 0,
    [sys_requestdate] datetime,
    [sys_requestdatereopened] datetime,
    [sys_chk_requestdate] datetime,
    [sys_requestlinktype] int,
    [sys_requestparent_id] int,
    [sys_requestpriority] nvarchar(255),
    [sys_requeststatus] int,
    [sys_requesttype_id] nvarchar(255),
    [sys_resolve] datetime,
    [sys_resolve_assigned] int,
    [sys_resolve_emailed] int,
    [sys_respond] datetime,
    [sys_respond_assigned] int,
    [sys_respond_emailed] int,
    [sys_responded] datetime,
    [sys_respondedby] nvarchar(255),
    [sys_siteid] nvarchar(255),
    [sys_solution_id] nvarchar(255),
    [sys_solutiondesc] nvarchar(max),
    [sys_source] nvarchar(255),
    [sys_urgency] nvarchar(255),
    [usr_service] nvarchar(255),
    [sys_request_timespent] int,
    [sys_requestedby] nvarchar(255),
    [sys_problemdesc] nvarchar(max),
    [sys_link1] nvarchar(255),
    [sys_link2] nvarchar(255),
    [sys_link3] nvarchar(255),
    [sys_notes] nvarchar(max),
    [sys_company_id] nvarchar(255),
    [sys_blocksurvey] int
)
GO
CREATE TABLE [requestclass] (
    [sys_requestclass_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_requestclass_desc] nvarchar(max),
    [sys_requestclass_xmluserform] nvarchar(max),
    [sys_requestclass_xmluserformspawn] nvarchar(max),
    [sys_requestclass_xmlenduserform] nvarchar(max),
    [sys_requestclass_xmlenduserformspawn] nvarchar(max),
    [sys_requestclass_newuser] int,
    [sys_requestclass_neweuser] int,
    [sys_requestclass_closeontaskscomplete] int,
    [sys_requestanalclass] int,
    [sys_requesteuserclass] int,
    [sys_requestspawnclass] int,
    [sys_formgenerator] int,
    [sys_allrequestclass] int,
    [sys_replyemail] nvarchar(255)
)
GO
CREATE TABLE [requesttype] (
    [sys_priority_id] nvarchar(255),
    [sys_requesttype_assignto] nvarchar(255),
    [sys_requesttype_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_requesttypeincident] int,
    [sys_requesttypeparent_id] nvarchar(255),
    [sys_requesttype_assigntype] nvarchar(255),
    [sys_requesttype_depth] int,
    [sys_donotemail] int,
    [sys_requestclass_id] nvarchar(255)
)
GO
CREATE TABLE [requesttypedeny] (
    [sys_requesttype_id] nvarchar(255),
    [sys_requestclass_id] nvarchar(255)
)
GO
CREATE TABLE [requesttypeanalgroup] (
    [sys_requesttype_id] nvarchar(255),
    [sys_analgroup] nvarchar(255)
)
GO
CREATE TABLE [requesttemplate] (
    [sys_assignedto] nvarchar(255),
    [sys_assignedtoanalgroup] nvarchar(255),
    [sys_ownedby] nvarchar(255),
    [sys_request_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_requestclass_id] nvarchar(255),
    [sys_requestlinktype] int,
    [sys_requestpriority] nvarchar(255),
    [sys_requeststatus] int,
    [sys_requesttemplate] nvarchar(255),
    [sys_respondedby] nvarchar(255),
    [sys_siteid] nvarchar(255),
    [sys_solution_id] nvarchar(255),
    [sys_source] nvarchar(255),
    [sys_requesttype_id] nvarchar(255),
    [sys_eusername] nvarchar(255),
    [sys_asset_id] nvarchar(255),
    [sys_asset_location] nvarchar(255),
    [sys_requestparent_id] int,
    [sys_notes] nvarchar(max),
    [sys_problemsummary] nvarchar(255),
    [sys_problemdesc] nvarchar(max),
    [sys_requestdate] datetime
)
GO
CREATE TABLE [status] (
    [sys_status] nvarchar(255),
    [sys_suspend] int,
    [sys_allowenduser] int,
    [sys_statusforcecolor] nvarchar(255),
    [sys_statuscolor] nvarchar(255),
    [sys_status_type] int,
    [sys_status_value] nvarchar(255),
    [sys_changestatus] nvarchar(255),
    [sys_status_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_status_ownervalue] nvarchar(255)
)
GO
CREATE TABLE [statusdeny] (
    [sys_status_id] int,
    [sys_username] nvarchar(255),
    [sys_analgroup] nvarchar(255)
)
GO
CREATE TABLE [priority] (
    [sys_autoesc1_assignto] nvarchar(255),
    [sys_autoesc2_assignto] nvarchar(255),
    [sys_autoesc3_assignto] nvarchar(255),
    [sys_autoresolve_assignto] nvarchar(255),
    [sys_priority_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_priority_order] int,
    [sys_prioritysla] nvarchar(255),
    [usr_ResolutionWithinServiceLevel] nvarchar(255),
    [sys_respondhours] float,
    [sys_resolvehours] float,
    [sys_escalate1hours] float,
    [sys_escalate2hours] float,
    [sys_escalate3hours] float,
    [sys_resolvedays] int,
    [sys_resolvemins] int,
    [sys_escalatedays] int,
    [sys_escalatehours] int,
    [sys_escalatemins] int,
    [sys_allowedit] int,
    [sys_respondemailassignee] int,
    [sys_resolveemailassignee] int,
    [sys_escalate1emailassignee] int,
    [sys_escalate2emailassignee] int,
    [sys_escalate3emailassignee] int,
    [sys_autores_assignto] nvarchar(255),
    [sys_autores_assigntogroup] nvarchar(255),
    [sys_autoresolve_assigntogroup] nvarchar(255),
    [sys_autoesc1_assigntogroup] nvarchar(255),
    [sys_autoesc2_assigntogroup] nvarchar(255),
    [sys_autoesc3_assigntogroup] nvarchar(255),
    [sys_respondemail] nvarchar(255),
    [sys_resolveemail] nvarchar(255),
    [sys_escalate1email] nvarchar(255),
    [sys_escalate2email] nvarchar(255),
    [sys_escalate3email] nvarchar(255)
)
GO
CREATE TABLE [priorityavail] (
    [sys_priority_id] nvarchar(255),
    [sys_siteid] nvarchar(255)
)
GO
CREATE TABLE [impact] (
    [sys_impact] nvarchar(255),
    [sys_impact_description] nvarchar(max),
    [sys_impact_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [urgency] (
    [sys_urgency] nvarchar(255),
    [sys_urgency_description] nvarchar(max),
    [sys_urgency_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [itservice] (
    [sys_itservice] nvarchar(255),
    [sys_itservice_description] nvarchar(max),
    [sys_itservice_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [itserviceitem] (
    [sys_problem_id] int,
    [sys_change_id] int,
    [sys_itservice_id] int
)
GO
CREATE TABLE [assetsaffected] (
    [sys_problem_id] int,
    [sys_change_id] int,
    [sys_asset_id] nvarchar(255),
    [sys_assettype] nvarchar(255)
)
GO
CREATE TABLE [suspend] (
    [sys_request_id] int,
    [sys_suspend_begin] datetime,
    [sys_suspend_begin_user] nvarchar(255),
    [sys_suspend_end] datetime,
    [sys_suspend_end_user] nvarchar(255),
    [sys_change_id] int,
    [sys_problem_id] int,
    [sys_siteid] nvarchar(255),
    [sys_eclient_id] nvarchar(255),
    [sys_company_id] nvarchar(255),
    [sys_suspend_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [auditrequest] (
    [sys_request_id] int,
    [sys_timestamp] datetime,
    [sys_user] nvarchar(255),
    [sys_changesummary] nvarchar(255),
    [sys_changedfield] nvarchar(255),
    [sys_changedfrom] nvarchar(255),
    [sys_changedto] nvarchar(255),
    [sys_enduser] nvarchar(255),
    [sys_assignedtoanalgroup] nvarchar(255),
    [sys_auditrequest_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_changenote] nvarchar(max),
    [sys_ownedby] nvarchar(255),
    [sys_requestclosedate] datetime
)
GO
CREATE TABLE [comments] (
    [sys_change_id] int,
    [sys_commentdate] datetime,
    [sys_commentsubject] nvarchar(255),
    [sys_comment] nvarchar(max),
    [sys_comment_user] nvarchar(255),
    [sys_comment_euser] nvarchar(255),
    [sys_analgroup] nvarchar(255),
    [sys_visible_euser] int,
    [sys_additionalemail] nvarchar(255),
    [sys_problem_id] int,
    [sys_comment_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_eusername] nvarchar(255),
    [sys_request_id] int
)
GO
CREATE TABLE [commentsviewed] (
    [sys_comment_id] int,
    [sys_username] nvarchar(255)
)
GO
CREATE TABLE [commentsviewedenduser] (
    [sys_comment_id] int,
    [sys_eusername] nvarchar(255)
)
GO
CREATE TABLE [survey] (
    [sys_surveydate] datetime,
    [sys_request_id] int,
    [sys_survey_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_completeddate] datetime,
    [sys_survey_rating_1] int,
    [sys_survey_rating_2] int,
    [sys_survey_rating_3] int,
    [sys_survey_rating_4] int,
    [sys_survey_rating_5] int,
    [sys_survey_rating_6] int,
    [sys_survey_rating_7] int,
    [sys_survey_rating_8] int,
    [sys_survey_rating_9] int,
    [sys_survey_rating_10] int,
    [sys_survey_rating_11] int,
    [sys_survey_rating_12] int,
    [sys_survey_rating_13] int,
    [sys_survey_rating_14] int,
    [sys_survey_rating_15] int,
    [sys_survey_rating_16] int,
    [sys_survey_rating_17] int,
    [sys_survey_rating_18] int,
    [sys_survey_rating_19] int,
    [sys_survey_rating_20] int
)
GO
CREATE TABLE [solution] (
    [sys_count] int,
    [sys_problemdesc] nvarchar(max),
    [sys_problemsummary] nvarchar(255),
    [sys_requesttype_id] nvarchar(255),
    [sys_selfservice] int,
    [sys_solution_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_solutiondesc] nvarchar(max),
    [sys_solution_popup] nvarchar(255),
    [sys_solution_popupcount] int
)
GO
CREATE TABLE [req_problem_change] (
    [sys_request_id] int,
    [sys_problem_id] int,
    [sys_change_id] int
)
GO
CREATE TABLE [emailkeywords] (
    [sys_keyword] nvarchar(255),
    [sys_requesttype_id] nvarchar(255),
    [sys_requestclass_id] nvarchar(255),
    [sys_casesensitive] int,
    [sys_request_status] nvarchar(255)
)
GO

-- ===== Actions (tasks) =====
CREATE TABLE [action] (
    [sys_action_24mins] int,
    [sys_action_createdfrom] nvarchar(255),
    [sys_action_hdmins] int,
    [sys_action_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_action_notifybeforedue_done] datetime,
    [sys_actioncompleteddate] datetime,
    [sys_actiondate] datetime,
    [sys_actionpriority] nvarchar(255),
    [sys_actionscheduleddate] datetime,
    [sys_actionstatus] int DEFAULT 0,
    [sys_actiontype_id] nvarchar(255),
    [sys_change_id] int,
    [sys_enablereminder] bit,
    [sys_escalate1_emailed] int,
    [sys_escalate2_emailed] int,
    [sys_escalate3_emailed] int,
    [sys_problem_id] int,
    [sys_reminderinterval] int,
    [sys_request_id] int,
    [sys_resolve_emailed] int,
    [sys_username] nvarchar(255),
    [sys_action_notifybeforedue] int,
    [sys_action_timespent] int,
    [actiondesc] nvarchar(max),
    [sys_resolve] datetime,
    [sys_escalate1] datetime,
    [sys_escalate2] datetime,
    [sys_escalate3] datetime
)
GO
CREATE TABLE [actiondepend] (
    [sys_action_id] int,
    [sys_actiondependson_id] int
)
GO
CREATE TABLE [actiontemplate] (
    [sys_action_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_actionpriority] nvarchar(255),
    [sys_actiontype_id] nvarchar(255),
    [sys_username] nvarchar(255)
)
GO
CREATE TABLE [actiontype] (
    [sys_actiontype_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_actiontypeparent_id] nvarchar(255)
)
GO
CREATE TABLE [requesttypeactions] (
    [sys_action_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_actionpriority] nvarchar(255),
    [sys_actiontype_id] nvarchar(255),
    [sys_change_requesttype_id] nvarchar(255),
    [sys_requesttype_id] nvarchar(255),
    [sys_schedule_id] int,
    [sys_username] nvarchar(255),
    [sys_actionscheduleddate] datetime,
    [actiondesc] nvarchar(max)
)
GO
CREATE TABLE [requesttypeactionsdepend] (
    [sys_action_id] int,
    [sys_actiondependson_id] int
)
GO
CREATE TABLE [schedule] (
    [sys_schedule_name] nvarchar(255),
    [sys_schedule_type] nvarchar(255),
    [sys_report_id] int,
    [sys_attach_pdf] nvarchar(255),
    [sys_attach_csv] nvarchar(255),
    [sys_lastruntime] datetime,
    [sys_nextruntime] datetime,
    [sys_report_sentto] nvarchar(255),
    [sys_reportmail_body] nvarchar(max),
    [sys_reportmail_subject] nvarchar(255),
    [sys_schedule_by] nvarchar(255),
    [sys_schedule_daily_every] nvarchar(255),
    [sys_schedule_desc] nvarchar(max),
    [sys_schedule_from] nvarchar(255),
    [sys_schedule_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_schedule_monthly_day] nvarchar(255),
    [sys_schedule_time] datetime,
    [sys_schedule_weekly_every] nvarchar(255),
    [sys_schedule_weekly_fri] int,
    [sys_schedule_weekly_mon] int,
    [sys_schedule_weekly_sat] int,
    [sys_schedule_weekly_sun] int,
    [sys_schedule_weekly_thu] int,
    [sys_schedule_weekly_tue] int,
    [sys_schedule_weekly_wed] int
)
GO
CREATE TABLE [scheduledevents] (
    [sys_scheduleditem] nvarchar(255),
    [sys_lastexecution] datetime
)
GO

-- ===== Problems =====
CREATE TABLE [problem] (
    [sys_assignedto] nvarchar(255),
    [sys_assignedtoanalgroup] nvarchar(255),
    [sys_closedonschedule] int,
    [sys_escalate1] datetime,
    [sys_escalate1_assigned] int,
    [sys_escalate1_emailed] int,
    [sys_escalate2] datetime,
    [sys_escalate2_assigned] int,
    [sys_escalate2_emailed] int,
    [sys_escalate3] datetime,
    [sys_escalate3_assigned] int,
    [sys_escalate3_emailed] int,
    [sys_eusername] nvarchar(255),
    [sys_impact] nvarchar(255),
    [sys_loggedby] nvarchar(255),
    [sys_priority] nvarchar(255),
    [sys_problem_24mins] int,
    [sys_problem_closedate] datetime,
    [sys_problem_hdmins] int,
    [sys_problem_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_problem_status] int,
    [sys_problem_summary] nvarchar(255),
    [sys_problemcountreopened] int DEFAULT 0,
    [sys_problemdate] datetime,
    [sys_chk_problemdate] datetime,
    [sys_problemdatereopened] datetime,
    [sys_requesttype_id] nvarchar(255),
    [sys_resolve] datetime,
    [sys_resolve_assigned] int,
    [sys_resolve_emailed] int,
    [sys_respond_assigned] int,
    [sys_respond_emailed] int,
    [sys_siteid] nvarchar(255),
    [sys_urgency] nvarchar(255),
    [sys_respondemail] nvarchar(255),
    [sys_respond] datetime,
    [sys_problem_cause] nvarchar(max),
    [sys_problem_description] nvarchar(max),
    [sys_problem_solution] nvarchar(max),
    [sys_problem_timespent] int
)
GO
CREATE TABLE [problemstatus] (
    [sys_problem_status] nvarchar(255),
    [sys_problem_suspend] int,
    [sys_problem_statusforcecolor] nvarchar(255),
    [sys_problem_statuscolor] nvarchar(255),
    [sys_problem_status_type] nvarchar(255),
    [sys_problem_status_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [auditproblem] (
    [sys_problem_id] int,
    [sys_timestamp] datetime,
    [sys_user] nvarchar(255),
    [sys_changesummary] nvarchar(255),
    [sys_changedfield] nvarchar(255),
    [sys_changedfrom] nvarchar(255),
    [sys_changedto] nvarchar(255)
)
GO

-- ===== Changes =====
CREATE TABLE [change] (
    [sys_approval_status] nvarchar(255),
    [sys_assignedto] nvarchar(255),
    [sys_assignedtoanalgroup] nvarchar(255),
    [sys_assignedtocabgroup] nvarchar(255),
    [sys_change_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_chk_changedate] datetime,
    [sys_change_requesttype] nvarchar(255),
    [sys_change_status] int,
    [sys_change_summary] nvarchar(255),
    [sys_change_type] nvarchar(255),
    [sys_changedate] datetime,
    [sys_completedate] datetime,
    [sys_escalate1] datetime,
    [sys_escalate2] datetime,
    [sys_escalate3] datetime,
    [sys_eusername] nvarchar(255),
    [sys_impact] nvarchar(255),
    [sys_requestedby] nvarchar(255),
    [sys_resolve] datetime,
    [sys_siteid] nvarchar(255),
    [sys_startdate] datetime,
    [sys_urgency] nvarchar(255),
    [sys_change_statusforcecolor] nvarchar(255),
    [sys_finishdate] datetime,
    [sys_change_description] nvarchar(max),
    [sys_change_impact] nvarchar(max),
    [sys_change_implementation] nvarchar(max),
    [sys_change_review] nvarchar(max),
    [sys_change_rollback] nvarchar(max),
    [sys_change_timespent] int,
    [usr_service] nvarchar(255)
)
GO
CREATE TABLE [changestatus] (
    [sys_change_status] nvarchar(255),
    [sys_change_suspend] int,
    [sys_change_statuscolor] nvarchar(255),
    [sys_change_status_type] nvarchar(255),
    [sys_change_status_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [changetype] (
    [sys_changetype] nvarchar(255),
    [sys_changetype_description] nvarchar(max),
    [sys_changetype_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [changerequesttype] (
    [sys_change_requesttype_id] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_change_requesttypeparent_id] nvarchar(255),
    [sys_approvalstatus] nvarchar(255),
    [sys_change_requesttype_depth] int,
    [sys_change_requesttype_assigntype] nvarchar(255),
    [sys_change_requesttype_assignto] nvarchar(255)
)
GO
CREATE TABLE [changeapproval] (
    [sys_change_id] int,
    [sys_username] nvarchar(255),
    [sys_cab] nvarchar(255),
    [sys_approval_state] int,
    [sys_approval_requested] datetime,
    [sys_approval_commment] nvarchar(255),
    [sys_approval_received] datetime,
    [sys_changeapproval_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_approval_comment] nvarchar(max)
)
GO
CREATE TABLE [changeapprovaldepend] (
    [sys_changeapproval_id] int,
    [sys_changeapprovaldependson_id] int
)
GO
CREATE TABLE [changeapprovaltemplate] (
    [sys_changetype] nvarchar(255),
    [sys_username] nvarchar(255),
    [sys_cab] nvarchar(255),
    [sys_approval_state] int,
    [sys_change_requesttype_id] nvarchar(255),
    [sys_changeapproval_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [changeapprovaltemplatedepend] (
    [sys_changeapproval_id] int,
    [sys_changeapprovaldependson_id] int
)
GO
CREATE TABLE [auditchange] (
    [sys_change_id] int,
    [sys_timestamp] datetime,
    [sys_user] nvarchar(255),
    [sys_changesummary] nvarchar(255),
    [sys_changedfield] nvarchar(255),
    [sys_changedfrom] nvarchar(255),
    [sys_changedto] nvarchar(255)
)
GO

-- ===== Costs =====
CREATE TABLE [costitem] (
    [sys_costitem] nvarchar(255) NOT NULL PRIMARY KEY,
    [sys_costitem_description] nvarchar(max),
    [sys_costitem_value] decimal(18,2)
)
GO
CREATE TABLE [costsummary] (
    [sys_request_id] int,
    [sys_cost_date] datetime,
    [sys_cost_description] nvarchar(max),
    [sys_cost_value] decimal(18,2),
    [sys_problem_id] int,
    [sys_change_id] int,
    [sys_cost_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [costtransaction] (
    [sys_cost_id] int,
    [sys_costtransaction_type] nvarchar(255),
    [sys_costtransaction] nvarchar(255),
    [sys_costtransaction_description] nvarchar(max),
    [sys_costtransaction_value] decimal(18,2),
    [sys_costtransaction_starttime] datetime,
    [sys_costtransaction_finishtime] datetime,
    [sys_costtransaction_total] decimal(18,2),
    [sys_costtransaction_quantity] decimal(18,2),
    [sys_costtransaction_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [requestcost] (
    [sys_request_id] int,
    [sys_requestcost_rate] decimal(18,2)
)
GO

-- ===== Business rules =====
CREATE TABLE [businessrule] (
    [sys_businessrule_name] nvarchar(255),
    [sys_businessrule_desc] nvarchar(max),
    [sys_enabled] nvarchar(255),
    [sys_businessrule_priority] nvarchar(255),
    [sys_businessrule_logic] nvarchar(255),
    [sys_businessrule_type] nvarchar(255),
    [sys_businessrule_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [businessrulesel] (
    [sys_businessrule_id] int,
    [sys_brsel_text] nvarchar(max),
    [sys_brsel_field] nvarchar(255),
    [sys_brsel_op] nvarchar(255),
    [sys_brsel_value] nvarchar(255),
    [sys_brsel_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [businessruleaction] (
    [sys_businessrule_id] int,
    [sys_braction_text] nvarchar(max),
    [sys_braction_field] nvarchar(255),
    [sys_braction_value] nvarchar(255),
    [sys_braction_value_text] nvarchar(max),
    [sys_braction_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO

-- ===== Mail =====
CREATE TABLE [mail] (
    [sys_mail_to] nvarchar(255),
    [sys_mail_subject] nvarchar(255),
    [sys_mail_body] nvarchar(max),
    [sys_mail_tried] int,
    [sys_mail_status] nvarchar(255),
    [sys_mail_creationtime] datetime,
    [sys_mail_siteid] nvarchar(255),
    [sys_mail_signatureuser] nvarchar(max),
    [sys_reqclass] nvarchar(255),
    [sys_mail_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_mail_lasttrytime] datetime
)
GO
CREATE TABLE [mailin] (
    [sys_mail_messageid] nvarchar(255),
    [sys_mail_fromemail] nvarchar(255),
    [sys_mail_fromname] nvarchar(255),
    [sys_mail_subject] nvarchar(255),
    [sys_mail_body] nvarchar(max),
    [sys_mail_attachment] nvarchar(255),
    [sys_mail_date] datetime,
    [sys_mail_html] nvarchar(max),
    [sys_mail_replytoname] nvarchar(255),
    [sys_mail_replytoemail] nvarchar(255),
    [sys_mail_server] nvarchar(255),
    [sys_siteid] nvarchar(255),
    [sys_company_id] nvarchar(255),
    [sys_emailnotexists] nvarchar(max),
    [sys_mail_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_mail_tried] int DEFAULT 0
)
GO
CREATE TABLE [mailinhis] (
    [sys_mail_messageid] nvarchar(255),
    [sys_mail_fromemail] nvarchar(255),
    [sys_mail_fromname] nvarchar(255),
    [sys_mail_subject] nvarchar(255),
    [sys_mail_body] nvarchar(max),
    [sys_mail_attachment] nvarchar(255),
    [sys_mail_date] datetime,
    [sys_mail_html] nvarchar(max),
    [sys_mail_replytoname] nvarchar(255),
    [sys_mail_replytoemail] nvarchar(255),
    [sys_mail_server] nvarchar(255),
    [sys_siteid] nvarchar(255),
    [sys_company_id] nvarchar(255),
    [sys_mail_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [mailoofmsg] (
    [sys_oofmsg_text] nvarchar(max),
    [sys_casesensitive] int,
    [sys_oofmsg_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [mailoutattachment] (
    [sys_mail_id] int,
    [sys_mail_attach_filename] nvarchar(255)
)
GO

-- ===== Reports =====
CREATE TABLE [report] (
    [sys_report_name] nvarchar(255),
    [sys_report_group] nvarchar(255),
    [sys_report_content] nvarchar(max),
    [sys_report_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_report_resaccess] nvarchar(255),
    [sys_report_pdf_content] nvarchar(max)
)
GO
CREATE TABLE [reports] (
    [sys_report_name] nvarchar(255),
    [sys_report_type] nvarchar(255),
    [sys_report_mastertable] nvarchar(255),
    [sys_report_groupbyfield] nvarchar(255),
    [sys_report_trendfield] nvarchar(255),
    [sys_report_timeperiod] nvarchar(255),
    [sys_report_charttype] nvarchar(255),
    [sys_report_chartorientation] nvarchar(255),
    [sys_report_summarygrid] bit,
    [sys_report_filterfields] nvarchar(255),
    [sys_report_selectedfields] nvarchar(255),
    [sys_report_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [reportlib] (
    [sys_report_group] nvarchar(255),
    [sys_report_id] int NOT NULL PRIMARY KEY,
    [sys_report_name] nvarchar(255),
    [sys_report_content] nvarchar(max),
    [sys_report_resaccess] nvarchar(255)
)
GO
CREATE TABLE [reportallow] (
    [sys_report_id] int,
    [sys_username] nvarchar(255)
)
GO

-- ===== Import and export =====
CREATE TABLE [importexternaldb] (
    [sys_name] nvarchar(255),
    [sys_db_server] nvarchar(255),
    [sys_db_name] nvarchar(255),
    [sys_dbtable_name] nvarchar(255),
    [sys_user] nvarchar(255),
    [sys_pass] nvarchar(255),
    [sys_lsd_tablename] nvarchar(255),
    [sys_auto_imp] nvarchar(255),
    [sys_run_order] int,
    [sys_db_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [importexternaldbmapping] (
    [sys_db_id] int,
    [sys_field] nvarchar(255),
    [sys_lsd_field] nvarchar(255),
    [sys_mapping_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [importexternalflatfile] (
    [sys_name] nvarchar(255),
    [sys_pickupfolder] nvarchar(255),
    [sys_delimiter] nvarchar(255),
    [sys_lsd_tablename] nvarchar(255),
    [sys_auto_imp] nvarchar(255),
    [sys_run_order] int,
    [sys_flatfile_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [importexternalflatfilemapping] (
    [sys_flatfile_id] int,
    [sys_order] int,
    [sys_lsd_field] nvarchar(255),
    [sys_mapping_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [importexternalflatfilehistory] (
    [sys_file_name] nvarchar(255),
    [sys_file_lastwritetime] datetime,
    [sys_import_time] datetime,
    [sys_import_by] nvarchar(255)
)
GO
CREATE TABLE [requestexportxml] (
    [sys_xmltagname] nvarchar(255),
    [sys_datafield] nvarchar(255),
    [sys_requestexportxml_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [exportexternaldbfieldmapping] (
    [sys_lsd_field] nvarchar(255),
    [sys_external_field] nvarchar(255),
    [sys_mapping_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sys_xmltagname] nvarchar(255),
    [sys_datafield] nvarchar(255)
)
GO

-- ===== Stored procedures called by the main database code =====

-- Passwords: the login, password and import pages only ever pass passwords to these four
-- procedures (sp_verify* answers with a one-row result whose validpwd column is 1 or 0).
-- The value is kept as given in sys_userpwd / sys_euserpwd and compared here.
CREATE PROCEDURE sp_verifyUserPwd
    @uname nvarchar(255),
    @pwd nvarchar(255)
AS
IF EXISTS (SELECT sys_username FROM [user] WHERE sys_username = @uname AND ISNULL(sys_userpwd, '') = ISNULL(@pwd, ''))
    SELECT 1 AS validpwd
ELSE
    SELECT 0 AS validpwd
GO

CREATE PROCEDURE sp_updateUserPwd
    @uid nvarchar(255),
    @pwd nvarchar(255)
AS
UPDATE [user] SET sys_userpwd = @pwd WHERE sys_username = @uid
GO

CREATE PROCEDURE sp_verifyEuserPwd
    @uname nvarchar(255),
    @pwd nvarchar(255)
AS
IF EXISTS (SELECT sys_eusername FROM [euser] WHERE sys_eusername = @uname AND ISNULL(sys_euserpwd, '') = ISNULL(@pwd, ''))
    SELECT 1 AS validpwd
ELSE
    SELECT 0 AS validpwd
GO

CREATE PROCEDURE sp_updateEuserPwd
    @uid nvarchar(255),
    @pwd nvarchar(255)
AS
UPDATE [euser] SET sys_euserpwd = @pwd WHERE sys_eusername = @uid
GO

-- Calendar (CalendarDA): appointments of the schedule control. Duration and reminder interval
-- arrive in seconds; a recurrence key of '-999' means none. Activity_Add returns the new id.
CREATE PROCEDURE Activity_Add
    @AllDayEvent bit,
    @ActivityDescription nvarchar(max),
    @Duration float,
    @Location nvarchar(255),
    @StartDateTimeUtc datetime,
    @Subject nvarchar(255),
    @EnableReminder bit,
    @ReminderInterval float,
    @ShowTimeAs int,
    @Importance int,
    @Status int,
    @RecurrenceKey nvarchar(255),
    @ResourceName nvarchar(255)
AS
DECLARE @RecurrenceID int
DECLARE @NewID int
SET @RecurrenceID = NULL
IF @RecurrenceKey <> '-999'
    SET @RecurrenceID = @RecurrenceKey
INSERT INTO Activity (AllDayEvent, ActivityDescription, Duration, Location, StartDateTimeUtc, Subject, EnableReminder, ReminderInterval, ShowTimeAs, Importance, Status, VarianceID, RecurrenceID)
    VALUES (@AllDayEvent, @ActivityDescription, @Duration, @Location, @StartDateTimeUtc, @Subject, @EnableReminder, @ReminderInterval, @ShowTimeAs, @Importance, @Status, NEWID(), @RecurrenceID)
SET @NewID = SCOPE_IDENTITY()
INSERT INTO ActivityResource (ActivityID, ResourceID) VALUES (@NewID, @ResourceName)
SELECT @NewID AS ActivityID
GO

CREATE PROCEDURE Activity_Upd
    @DataKey nvarchar(50),
    @AllDayEvent bit,
    @ActivityDescription nvarchar(max),
    @Duration float,
    @Location nvarchar(255),
    @StartDateTimeUtc datetime,
    @Subject nvarchar(255),
    @EnableReminder bit,
    @ReminderInterval float,
    @ShowTimeAs int,
    @Importance int,
    @Status int,
    @RecurrenceKey nvarchar(255),
    @VarianceKey nvarchar(255)
AS
DECLARE @RecurrenceID int
SET @RecurrenceID = NULL
IF @RecurrenceKey <> '-999'
    SET @RecurrenceID = @RecurrenceKey
UPDATE Activity SET AllDayEvent = @AllDayEvent, ActivityDescription = @ActivityDescription, Duration = @Duration, Location = @Location,
    StartDateTimeUtc = @StartDateTimeUtc, Subject = @Subject, EnableReminder = @EnableReminder, ReminderInterval = @ReminderInterval,
    ShowTimeAs = @ShowTimeAs, Importance = @Importance, Status = @Status, RecurrenceID = @RecurrenceID
    WHERE ActivityID = @DataKey
GO

CREATE PROCEDURE Activity_Rem
    @DataKey nvarchar(50)
AS
DELETE FROM ActivityResource WHERE ActivityID = @DataKey
DELETE FROM Activity WHERE ActivityID = @DataKey
GO

-- Priority list order (LibPriorityDA): 'Up' swaps a priority with the one above it, anything
-- else with the one below; PriorityOrder_Reset closes the gap before a priority is deleted.
CREATE PROCEDURE Priority_Upd
    @sys_priority_id nvarchar(255),
    @priorityDirection nvarchar(20),
    @current_priority int
AS
IF @priorityDirection = 'Up'
BEGIN
    IF EXISTS (SELECT sys_priority_id FROM priority WHERE sys_priority_order = @current_priority - 1)
    BEGIN
        UPDATE priority SET sys_priority_order = @current_priority WHERE sys_priority_order = @current_priority - 1
        UPDATE priority SET sys_priority_order = @current_priority - 1 WHERE sys_priority_id = @sys_priority_id
    END
END
ELSE
BEGIN
    IF EXISTS (SELECT sys_priority_id FROM priority WHERE sys_priority_order = @current_priority + 1)
    BEGIN
        UPDATE priority SET sys_priority_order = @current_priority WHERE sys_priority_order = @current_priority + 1
        UPDATE priority SET sys_priority_order = @current_priority + 1 WHERE sys_priority_id = @sys_priority_id
    END
END
GO

CREATE PROCEDURE PriorityOrder_Reset
    @sys_priority_id nvarchar(255)
AS
DECLARE @order int
SELECT @order = sys_priority_order FROM priority WHERE sys_priority_id = @sys_priority_id
UPDATE priority SET sys_priority_order = sys_priority_order - 1 WHERE sys_priority_order > @order
GO

-- System utilities (SysUtlDA.ClearDB): removes the working data (requests, problems, changes and
-- everything hanging off them) and keeps the set-up. An empty result means success.
-- @Seed is accepted as sent; numbering continues from the table's identity.
CREATE PROCEDURE CleanDatabase
    @Seed int
AS
DELETE FROM actiondepend
DELETE FROM action
DELETE FROM commentsviewed
DELETE FROM commentsviewedenduser
DELETE FROM comments
DELETE FROM auditrequest
DELETE FROM auditproblem
DELETE FROM auditchange
DELETE FROM suspend
DELETE FROM survey
DELETE FROM callback
DELETE FROM costtransaction
DELETE FROM costsummary
DELETE FROM req_problem_change
DELETE FROM itserviceitem
DELETE FROM assetsaffected
DELETE FROM changeapprovaldepend
DELETE FROM changeapproval
DELETE FROM request
DELETE FROM problem
DELETE FROM change
DELETE FROM mail
DELETE FROM mailoutattachment
DELETE FROM mailin
DELETE FROM mailinhis
DBCC CHECKIDENT ('request', RESEED, @Seed)
DBCC CHECKIDENT ('problem', RESEED, @Seed)
DBCC CHECKIDENT ('change', RESEED, @Seed)
SELECT '' AS ErrMsg
GO

-- Statistics (StatFirstAllResolution): per analyst and analyst group, requests closed in the range
-- (TotalCnt, with their minutes TotalMinutes and AvgMinutes) and
-- those closed without being reopened or reassigned (FirstResolutionCnt).
CREATE PROCEDURE ReportAllFirstRequestResolution
    @DateFrom datetime,
    @DateTo datetime
AS
SELECT [user].sys_username, useranalgroup.sys_analgroup,
    (SELECT COUNT(*) FROM request WHERE request.sys_assignedto = [user].sys_username
        AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AS TotalCnt,
    (SELECT SUM(sys_request_hdmins) FROM request WHERE request.sys_assignedto = [user].sys_username
        AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AS TotalMinutes,
    (SELECT AVG(sys_request_hdmins) FROM request WHERE request.sys_assignedto = [user].sys_username
        AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AS AvgMinutes,
    (SELECT COUNT(*) FROM request WHERE request.sys_assignedto = [user].sys_username
        AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo
        AND ISNULL(request.sys_requestcountreopened, 0) = 0
        AND NOT EXISTS (SELECT sys_request_id FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id
            AND auditrequest.sys_changedfield = 'sys_assignedto' AND ISNULL(auditrequest.sys_changedfrom, '') NOT IN ('', '<NULL>'))) AS FirstResolutionCnt
FROM [user] LEFT JOIN useranalgroup ON useranalgroup.sys_username = [user].sys_username
ORDER BY [user].sys_username
GO
