/*
 * Lets an administrator view and change global security settings for end users and for users. On a
 * first, non-postback request it checks the admin login, fills each drop-down with its options and
 * builds the labels from Application terms, then selects each control's stored value through
 * SysDA.GetSettingValue. Saving writes each control's value back under the same key through
 * SysDA.SaveSettingValue and then calls AppBR.LoadGlobal with Application. The two help drop-downs
 * share a selection handler, attached in Page_Init, that shows a custom-link row only when the
 * third item is picked. The same index test decides which help link gets saved.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.WebSchedule;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;

public partial class SysSecurity : System.Web.UI.Page
{
    /// <summary>
    /// The admin check runs on every request, postbacks included. Setup and loading run only on the
    /// first request, and InitCtrl must come before LoadSettingValue because setting SelectedValue
    /// matches against items that already exist in each list.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // CheckLoginAdmin gets Session and Response and runs before any setting is read or shown.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }

    }

    /// <summary>
    /// Handlers are attached at Init, before the page raises postback events, so a selection change
    /// on either help drop-down reaches ddAllowHelp_SelectionChanged. Both drop-downs use one
    /// handler, which tells them apart by control ID.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        //Attach event handler
        ddAllowEUserHelp.SelectionChanged += new DropDownSelectionChangedEventHandler(ddAllowHelp_SelectionChanged);
        ddAllowUserHelp.SelectionChanged += new DropDownSelectionChangedEventHandler(ddAllowHelp_SelectionChanged);
    }

    /// <summary>
    /// Adds Off with value "false" at index 0 and On with value "true" at index 1, so settings
    /// bound to these controls are stored as the strings "false" and "true". A caller that appends
    /// one more item gets it at index 2, as the help drop-downs do.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem dpOff = new DropDownItem("Off", "false");
        dd.Items.Add(dpOff);
        dpOff = new DropDownItem("On", "true");
        dd.Items.Add(dpOff);
        return;

    }

    /// <summary>
    /// Builds every label and option list that LoadSettingValue later selects from. Labels are
    /// concatenated from Application terms such as appenduserterm and apprequestterm, so changing
    /// those terms changes the wording here on the next first load.
    /// </summary>
    private void InitCtrl()
    {
        lbTTL.Text = "Security";
        // Tabs 1 and 2 are addressed by index, so the tab control needs at least three tabs. Tab 0
        // keeps the text it already has.
        wtSetting.Tabs[1].Text = "Global " + Application["appenduserterm"] + " Security";
        wtSetting.Tabs[2].Text = "Global " + Application["appuserterm"] + " Security";
        // Gives every tab the font name, pixel size and colour held in Application. Each entry is
        // read with ToString, so appfont, appdeffontpx and appdeffontcolor must be set. For
        // example, an appdeffontpx of "12" becomes FontUnit("12px").
        foreach (ContentTabItem ti in wtSetting.Tabs)
        {
            ti.Font.Name = Application["appfont"].ToString();
            ti.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
            ti.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        }

        //Full audit problem change
        SetDropDownOnOff(ddAuditFullPromDesc);

        //Allow request date change
        lbAllowReqDateEdit.Text = "Allow " + Application["apprequestterm"] + " Date Edit by";
        // Everybody stores an empty string. The narrower levels store "1" (users and
        // administrators), "2" (administrators only) and "3" (nobody).
        DropDownItem dpOff1 = new DropDownItem("(Everybody)", "");
        this.ddAllowReqDateEdit.Items.Add(dpOff1);
        dpOff1 = new DropDownItem(Application["appuserterm"] + "s & Administrators only", "1");
        this.ddAllowReqDateEdit.Items.Add(dpOff1);
        dpOff1 = new DropDownItem("Administrators only", "2");
        this.ddAllowReqDateEdit.Items.Add(dpOff1);
        dpOff1 = new DropDownItem("(Nobody)", "3");
        this.ddAllowReqDateEdit.Items.Add(dpOff1);

        //Close wt in incomplete task
        dpOff1 = new DropDownItem("No Warning", "nowarn");
        ddClsWTInComTask.Items.Add(dpOff1);
        dpOff1 = new DropDownItem("Show Warning", "warn");
        ddClsWTInComTask.Items.Add(dpOff1);
        dpOff1 = new DropDownItem("Prevent Close", "prevent");
        ddClsWTInComTask.Items.Add(dpOff1);

        //Allow enduser login
        lbAllowEUserLogin.Text = "Allow " + Application["appenduserterm"] + " Login";
        SetDropDownOnOff(ddAllowEUserLogin);

        //End user page interval
        this.lbEUserPageIntvl.Text = Application["appenduserterm"] + " Page Refresh";
        // Values are seconds: "1 Minute" stores "60" and "5 Minutes" stores "300".
        this.ddEUserPageIntvl.Items.Add(new DropDownItem("30 Seconds", "30"));
        this.ddEUserPageIntvl.Items.Add(new DropDownItem("45 Seconds", "45"));
        this.ddEUserPageIntvl.Items.Add(new DropDownItem("1 Minute", "60"));
        this.ddEUserPageIntvl.Items.Add(new DropDownItem("2 Minutes", "120"));
        this.ddEUserPageIntvl.Items.Add(new DropDownItem("5 Minutes", "300"));

        //Default username
        this.lbEUserDefLogin.Text = Application["appenduserterm"] + " Default Login";

        int ix;

        //End User Own Request
        lbEUserOwnReq.Text = "Confine " + Application["appenduserterm"] + " " + Application["apprequestterm"] + " Search to own " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddEUserOwnReq);

        //End User Allow attachment
        this.lbEUserAttch.Text = Application["appenduserterm"] + " Attachments";
        SetDropDownOnOff(ddEUserAttch);

        //End User Allow delete attachment
        this.lbEUserAttchDel.Text = Application["appenduserterm"] + " Attachments Delete";
        SetDropDownOnOff(ddEUserAttchDel);

        //End User Allow overwrite attachment
        this.lbEUserAttchOvrWrt.Text = Application["appenduserterm"] + " Attachments Overwrite";
        SetDropDownOnOff(ddEUserAttchOvrWrt);


        //End user hide log off menu
        this.lbEUserHideLogoff.Text = "Hide " + Application["appenduserterm"] + " Log Off menu";
        SetDropDownOnOff(ddEUserHideLogoff);

        //Allow enduser self-service
        this.lbAllowEUserSelfSv.Text = "Allow " + Application["appenduserterm"] + " " + Application["appselfserviceterm"].ToString();
        SetDropDownOnOff(ddAllowEUserSelfSv);

        //Allow enduser self-registration
        lbAllowEUserSelfReg.Text = "Allow " + Application["appenduserterm"] + " Self Registration";
        SetDropDownOnOff(ddAllowEUserSelfReg);

        //Allow end user updt personal details
        lbAllowEUserMtDetl.Text = "Allow " + Application["appenduserterm"] + " Maintain Details";
        SetDropDownOnOff(ddAllowEUserMtDetl);

        //Allow end user change own password
        lbAllowEUserChgPass.Text = "Allow " + Application["appenduserterm"] + " Change Password";
        SetDropDownOnOff(ddAllowEUserChgPass);

        lbEUserMinPassLen.Text = "Min " + Application["appenduserterm"] + " Password Length";
        // The loop runs ix from 0 through 20, giving 21 items whose label number and value match.
        // For example, a stored "8" selects "8 characters", and the item index equals the length.
        for (ix = 0; ix < 21; ix++)
        {
            DropDownItem dpOffn = new DropDownItem(ix.ToString() + " characters", ix.ToString());
            ddEUserMinPassLen.Items.Add(dpOffn);
        }

        //Allow end user log new request
        lbAllowEUserLogNewReq.Text = "Allow " + Application["appenduserterm"] + " Log New " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddAllowEUserLogNewReq);

        //Allow end user view open req
        lbAllowViewOpenReq.Text = "Allow " + Application["appenduserterm"] + " View Open " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddAllowViewOpenReq);

        //Allow end user view closed req
        lbAllowViewClsReq.Text = "Allow " + Application["appenduserterm"] + " View Closed " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddAllowViewClsReq);

        //Allow end user view all req
        lbAllowViewAllReq.Text = "Allow " + Application["appenduserterm"] + " View All " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddAllowViewAllReq);

        //Allow end user search req
        lbAllowEUserSrchReq.Text = "Allow " + Application["appenduserterm"] + " Search " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddAllowEUserSrchReq);

        //Allow end user help
        this.lbAllowEUserHelp.Text = "Allow " + Application["appenduserterm"] + " Help";
        SetDropDownOnOff(ddAllowEUserHelp);
        // Custom Link is appended after Off and On, so it sits at index 2. LoadSettingValue,
        // SaveSetting and ddAllowHelp_SelectionChanged all test index 2 to mean a custom link, so
        // the order of these three items must stay as it is.
        this.ddAllowEUserHelp.Items.Add(new DropDownItem("Custom Link", "Custom"));
        this.lbEUserHelpLink.Text = String.Format("Custom {0} Help link", Application["appenduserterm"]);
        
        //End User Home Screen
        this.lbEUserHomeScrn.Text = Application["appenduserterm"] + " Home Screen";
        // The home screen is stored as "" for Blank and "1" through "4" for the request views, in
        // the order added.
        this.ddEUserHomeScrn.Items.Add(new DropDownItem("Blank", ""));
        this.ddEUserHomeScrn.Items.Add(new DropDownItem("My Open " + Application["apprequestterm"] + "s", "1"));
        this.ddEUserHomeScrn.Items.Add(new DropDownItem("My Closed " + Application["apprequestterm"] + "s", "2"));
        this.ddEUserHomeScrn.Items.Add(new DropDownItem("All My " + Application["apprequestterm"] + "s", "3"));
        this.ddEUserHomeScrn.Items.Add(new DropDownItem("Search " + Application["apprequestterm"] + "s", "4"));

        //Allow my user prevent enduser edt req
        lbPrvEUserEdtClsReq.Text = "Prevent " + Application["appenduserterm"] + " Edit Closed " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddPrvEUserEdtClsReq);

        lbPrvEUserEdtOpenReq.Text = "Prevent " + Application["appenduserterm"] + " Edit Open " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddPrvEUserEdtOpenReq);

        //Allow end user close req
        lbAllowEUserCloseReq.Text = "Allow " + Application["appenduserterm"] + " to Close " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddAllowEUserCloseReq);

        //Restrict view req classifications
        lbResEUserReqClsss.Text = "Restrict " + Application["appenduserterm"] + " " + Application["apprequestterm"] + " Classes";
        SetDropDownOnOff(ddResEUserReqClsss);

        //Show view of whether enduser has read comments
        this.lbEUserCommRdNotify.Text = Application["appenduserterm"] + " " + Application["appcommentterm"] + "s Read Notify";
        SetDropDownOnOff(ddEUserCommRdNotify);

        //End user Allow View Change
        this.lbEUserAllowViewChange.Text = "Allow " + Application["appenduserterm"] + " View Change";
        SetDropDownOnOff(ddEUserAllowViewChange);

        //End user Allow Add Change
        this.lbEUserAddChange.Text = "Allow " + Application["appenduserterm"] + " Add Change";
        SetDropDownOnOff(ddEUserAddChange);

        //End user Allow View Problems
        this.lblEUserAllowViewProblems.Text = "Allow " + Application["appenduserterm"] + " View Problems";
        SetDropDownOnOff(ddEUserAllowViewProblems);

        //End user Allow add document
        this.lblEUserdoc.Text = "Allow " + Application["appenduserterm"] + " Documents";
        SetDropDownOnOff(ddEUserdoc);

        //End user parent request type
        this.lblRquestType.Text = "End User Parent Request Type";
        // The parent request type control gets only the Off/On pair, so its setting is stored as
        // "false" or "true".
        SetDropDownOnOff(ddRqType);

        //Date Format
        //Default date format is generated from server(application) regional Options
        DropDownItem dditem;
        // End-user date formats are stored as the codes "0" through "6". SysDA stores and returns
        // the code, not the pattern text.
        dditem = new DropDownItem("Default - Server Format", "0");
        ddeformat.Items.Add(dditem);
        dditem = new DropDownItem("MM/dd/yyyy hh:mm tt", "1");
        ddeformat.Items.Add(dditem);
        dditem = new DropDownItem("MM/dd/yyyy HH:mm", "2");
        ddeformat.Items.Add(dditem);
        dditem = new DropDownItem("dd/MM/yyyy hh:mm tt", "3");
        ddeformat.Items.Add(dditem);
        dditem = new DropDownItem("dd/MM/yyyy HH:mm", "4");
        ddeformat.Items.Add(dditem);
        dditem = new DropDownItem("yyyy-MM-dd hh:mm tt", "5");
        ddeformat.Items.Add(dditem);
        dditem = new DropDownItem("yyyy-MM-dd HH:mm", "6");
        ddeformat.Items.Add(dditem);
        this.ddformat.SelectedValue = "0";  

        //User min password
        this.lbUserMinPassLen.Text = "" + Application["appuserterm"] + " Minimum Password Length";
        // Users get the same 0-to-20 length range as end users. Values are the plain numbers.
        for (ix = 0; ix < 21; ix++)
        {
            DropDownItem dpOffn = new DropDownItem(ix.ToString() + " characters", ix.ToString());
            ddUserMinPassLen.Items.Add(dpOffn);
        }

        this.lbHideUserLogOff.Text = "Hide " + Application["appuserterm"] + " Log Off menu";
        SetDropDownOnOff(ddHideUserLogOff);

        lbPrvUserEdtClsReq.Text = "Prevent " + Application["appuserterm"] + " Edit Closed " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddPrvUserEdtClsReq);

        SetDropDownOnOff(ddClsByOwnerOnly);

        this.lbDefCommStatus.Text = "Default " + Application["appcommentterm"] + " Status";
        // The default comment status is stored as "public" or "private".
        dpOff1 = new DropDownItem("Public", "public");
        ddDefCommStatus.Items.Add(dpOff1);
        dpOff1 = new DropDownItem("Private", "private");
        ddDefCommStatus.Items.Add(dpOff1); 


        SetDropDownOnOff(ddAllowInternetHis);

        //Date Format
        //Default date format is generated from server(application) regional Options
        dditem = new DropDownItem("Default - Server Format", "0");
        ddformat.Items.Add(dditem);
        dditem = new DropDownItem("MM/dd/yyyy hh:mm tt", "1");
        ddformat.Items.Add(dditem);
        dditem = new DropDownItem("MM/dd/yyyy HH:mm", "2");
        ddformat.Items.Add(dditem);
        dditem = new DropDownItem("dd/MM/yyyy hh:mm tt", "3");
        ddformat.Items.Add(dditem);
        dditem = new DropDownItem("dd/MM/yyyy HH:mm", "4");
        ddformat.Items.Add(dditem);
        dditem = new DropDownItem("yyyy-MM-dd hh:mm tt", "5");
        ddformat.Items.Add(dditem);
        dditem = new DropDownItem("yyyy-MM-dd HH:mm", "6");
        ddformat.Items.Add(dditem);
        // This preselects "Default - Server Format". On a first load, LoadSettingValue runs right
        // after InitCtrl and replaces the selection with the stored code.
        this.ddformat.SelectedValue = "0";  

        //Allow  Help
        this.lbAllowUserHelp.Text = "Allow " + Application["appuserterm"] + " Help";
        SetDropDownOnOff(ddAllowUserHelp);
        this.ddAllowUserHelp.Items.Add(new DropDownItem("Custom Link", "Custom"));
        this.lbUserHelpLink.Text = String.Format("Custom {0} Help link", Application["appuserterm"]);
        // Fonts are applied to the whole form last, after every label text and drop-down item has
        // been created.
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Selects strDef only when strVal is exactly the empty string, and otherwise selects strVal.
    /// For example, ("", "false") selects Off and ("true", "false") selects On. A null strVal is
    /// not equal to "" and is assigned as it is.
    /// </summary>
    private void SetCtrlVal(WebDropDown dd, string strVal, string strDef)
    {
        if (strVal == "")
        {
            dd.SelectedValue = strDef;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
        return;
    }

    /// <summary>
    /// Reads each setting by key and selects the matching option. Every key here has a write under
    /// the same key in SaveSetting. Adding a setting means adding its items in InitCtrl, a read
    /// here and a write there, all with identical key strings.
    /// </summary>
    private void LoadSettingValue()
    {


        ddAuditFullPromDesc.SelectedValue = SysDA.GetSettingValue("securityauditproblemdescfull", Application);

        ddAllowReqDateEdit.SelectedValue = SysDA.GetSettingValue("appallowreqdatechanges", Application);

        ddClsWTInComTask.SelectedValue = SysDA.GetSettingValue("apprequestcloseactionoption", Application);

        ddAllowEUserLogin.SelectedValue = SysDA.GetSettingValue("appallowenduserlogin", Application);

        ddEUserPageIntvl.SelectedValue = SysDA.GetSettingValue("appenduserautorefresh", Application);

        // The default login is free text and is shown exactly as stored.
        textEUserDefLogin.Text = SysDA.GetSettingValue("appenduserdefaultlogin", Application);

        ddEUserOwnReq.SelectedValue = SysDA.GetSettingValue("appconfineenduserrequestsearch", Application);

        ddEUserAttch.SelectedValue = SysDA.GetSettingValue("appenduserattach", Application);
        ddEUserAttchDel.SelectedValue = SysDA.GetSettingValue("appenduserattachdelete", Application);
        ddEUserAttchOvrWrt.SelectedValue = SysDA.GetSettingValue("appenduserattachoverwrite", Application);
        ddEUserHideLogoff.SelectedValue = SysDA.GetSettingValue("securityhidelogoff", Application);

        ddAllowEUserSelfSv.SelectedValue = SysDA.GetSettingValue("appallowenduserselfservice", Application);

        ddAllowEUserSelfReg.SelectedValue = SysDA.GetSettingValue("appallowenduserselfreg", Application);

        ddAllowEUserMtDetl.SelectedValue = SysDA.GetSettingValue("appallowenduserselfmaint", Application);

        ddAllowEUserChgPass.SelectedValue = SysDA.GetSettingValue("appenduserallowmypwd", Application);
        ddEUserMinPassLen.SelectedValue = SysDA.GetSettingValue("appminenduserpwdlength", Application);

        ddAllowEUserLogNewReq.SelectedValue = SysDA.GetSettingValue("appenduserallowlognew", Application);

        ddAllowViewOpenReq.SelectedValue = SysDA.GetSettingValue("appenduserallowmyopenreq", Application);

        ddAllowViewClsReq.SelectedValue = SysDA.GetSettingValue("appenduserallowmyclosedreq", Application);
        ddAllowViewAllReq.SelectedValue = SysDA.GetSettingValue("appenduserallowallmyreq", Application);
        ddAllowEUserSrchReq.SelectedValue = SysDA.GetSettingValue("appenduserallowsearchreq", Application);
        ddAllowEUserHelp.SelectedValue = SysDA.GetSettingValue("appenduserallowhelp", Application);

        ddEUserHomeScrn.SelectedValue = SysDA.GetSettingValue("appenduserhomescreen", Application);

        ddPrvEUserEdtClsReq.SelectedValue = SysDA.GetSettingValue("applockenduserclose", Application);
        ddPrvEUserEdtOpenReq.SelectedValue = SysDA.GetSettingValue("applockenduseropen", Application);
        ddAllowEUserCloseReq.SelectedValue = SysDA.GetSettingValue("appallowenduserclose", Application);
        ddResEUserReqClsss.SelectedValue = SysDA.GetSettingValue("enduserrestrictrequestclass", Application);
        ddEUserCommRdNotify.SelectedValue = SysDA.GetSettingValue("endusercommentreadindicator", Application);
        ddEUserAllowViewChange.SelectedValue = SysDA.GetSettingValue("appenduserallowviewchange", Application);
        ddEUserAddChange.SelectedValue = SysDA.GetSettingValue("appenduserallowaddchange", Application);
        ddEUserAllowViewProblems.SelectedValue = SysDA.GetSettingValue("appenduserviewproblems", Application);
        ddEUserdoc.SelectedValue = SysDA.GetSettingValue("appenduserallowadddoc", Application);
        ddRqType.SelectedValue = SysDA.GetSettingValue("appenduserreqType", Application);
        ddeformat.SelectedValue = SysDA.GetSettingValue("appenduserdefaultdateformat", Application); 
        // The custom link text is loaded whatever the selection is, so a stored link is already in
        // the box if the admin switches to Custom Link.
        txtEUserHelpLink.Text = SysDA.GetSettingValue("appenduserallowhelplink", Application);
        // Visibility is set after the drop-down value, so it follows the loaded selection. Index 2
        // (Custom Link) shows the link row, and Off or On hides it.
        trEUserHelpLink.Visible = ddAllowEUserHelp.SelectedItemIndex.Equals(2);

        ddUserMinPassLen.SelectedValue = SysDA.GetSettingValue("appminuserpwdlength", Application);
        ddHideUserLogOff.SelectedValue = SysDA.GetSettingValue("securityhideuserlogoff", Application);
        ddPrvUserEdtClsReq.SelectedValue = SysDA.GetSettingValue("applockuserclose", Application);
        ddClsByOwnerOnly.SelectedValue = SysDA.GetSettingValue("appclosebyowner", Application);
        ddDefCommStatus.SelectedValue = SysDA.GetSettingValue("commentdefaultpublicprivate", Application);
        ddAllowInternetHis.SelectedValue = SysDA.GetSettingValue("appallowviewinternethistory", Application);

        ddformat.SelectedValue = SysDA.GetSettingValue("appanaldefaultdateformat", Application); 
        ddAllowUserHelp.SelectedValue = SysDA.GetSettingValue("appuserallowhelp", Application);
        txtUserHelpLink.Text = SysDA.GetSettingValue("appuserallowhelplink", Application);
        // This is the same rule for users. The row shows only when the loaded help setting lands
        // on the Custom Link item.
        trUserHelpLink.Visible = ddAllowUserHelp.SelectedItemIndex.Equals(2);
    }

    private DataSet GetSettingDS()
    {
        return null;
    }

    /// <summary>
    /// SaveSetting runs to completion first, so LoadGlobal is called only after every key has been
    /// written.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR brapp = new AppBR();
        brapp.LoadGlobal(Application);
    }
    /// <summary>
    /// Writes each control's current value under the key LoadSettingValue reads it from. Drop-down
    /// values go through unchanged, and text boxes are saved as typed. The method has no branch
    /// that returns false, so it always returns true.
    /// </summary>
    private bool SaveSetting()
    {

        SysDA.SaveSettingValue("securityauditproblemdescfull", ddAuditFullPromDesc.SelectedValue, Application);
        
        SysDA.SaveSettingValue("appallowreqdatechanges", ddAllowReqDateEdit.SelectedValue, Application);

        SysDA.SaveSettingValue("apprequestcloseactionoption", ddClsWTInComTask.SelectedValue, Application);

        SysDA.SaveSettingValue("appallowenduserlogin", ddAllowEUserLogin.SelectedValue, Application);

        SysDA.SaveSettingValue("appenduserautorefresh", ddEUserPageIntvl.SelectedValue, Application);

        // The default login is saved exactly as typed, including an empty string.
        SysDA.SaveSettingValue("appenduserdefaultlogin", textEUserDefLogin.Text, Application);

        SysDA.SaveSettingValue("appconfineenduserrequestsearch", ddEUserOwnReq.SelectedValue, Application);

        SysDA.SaveSettingValue("appenduserattach", ddEUserAttch.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserattachdelete", ddEUserAttchDel.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserattachoverwrite", ddEUserAttchOvrWrt.SelectedValue, Application);
        SysDA.SaveSettingValue("securityhidelogoff", ddEUserHideLogoff.SelectedValue, Application);

        SysDA.SaveSettingValue("appallowenduserselfservice", ddAllowEUserSelfSv.SelectedValue, Application);

        SysDA.SaveSettingValue("appallowenduserselfreg", ddAllowEUserSelfReg.SelectedValue, Application);
        SysDA.SaveSettingValue("appallowenduserselfmaint", ddAllowEUserMtDetl.SelectedValue, Application);

        SysDA.SaveSettingValue("appenduserallowmypwd", ddAllowEUserChgPass.SelectedValue, Application);
        SysDA.SaveSettingValue("appminenduserpwdlength", ddEUserMinPassLen.SelectedValue, Application);

        SysDA.SaveSettingValue("appenduserallowlognew", ddAllowEUserLogNewReq.SelectedValue, Application);

        SysDA.SaveSettingValue("appenduserallowmyopenreq", ddAllowViewOpenReq.SelectedValue, Application);

        SysDA.SaveSettingValue("appenduserallowmyclosedreq", ddAllowViewClsReq.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserallowallmyreq", ddAllowViewAllReq.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserallowsearchreq", ddAllowEUserSrchReq.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserallowhelp", ddAllowEUserHelp.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserhomescreen", ddEUserHomeScrn.SelectedValue, Application);

        SysDA.SaveSettingValue("applockenduserclose", ddPrvEUserEdtClsReq.SelectedValue, Application);
        SysDA.SaveSettingValue("applockenduseropen", ddPrvEUserEdtOpenReq.SelectedValue, Application);
        SysDA.SaveSettingValue("appallowenduserclose", ddAllowEUserCloseReq.SelectedValue, Application);
        SysDA.SaveSettingValue("enduserrestrictrequestclass", ddResEUserReqClsss.SelectedValue, Application);
        SysDA.SaveSettingValue("endusercommentreadindicator", ddEUserCommRdNotify.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserallowviewchange", ddEUserAllowViewChange.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserallowaddchange", ddEUserAddChange.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserviewproblems", ddEUserAllowViewProblems.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserallowadddoc", ddEUserdoc.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserreqType", ddRqType.SelectedValue, Application);
       
        // The end-user date format is saved as its code, for example "4" for dd/MM/yyyy HH:mm.
        SysDA.SaveSettingValue("appenduserdefaultdateformat", ddeformat.SelectedValue, Application); 
        // The typed end-user help link is kept only when index 2 (Custom Link) is selected. For
        // Off (0) or On (1), a fixed default link is saved instead. So switching away from Custom
        // Link and saving discards a link the admin typed earlier.
        string strVal;
        if (ddAllowEUserHelp.SelectedItemIndex.Equals(2))
            strVal = this.txtEUserHelpLink.Text;
        else
            strVal = "http://help.example/";
        SysDA.SaveSettingValue("appenduserallowhelplink", strVal, Application);

        SysDA.SaveSettingValue("appminuserpwdlength", ddUserMinPassLen.SelectedValue, Application);
        SysDA.SaveSettingValue("securityhideuserlogoff", ddHideUserLogOff.SelectedValue, Application);
        SysDA.SaveSettingValue("applockuserclose", ddPrvUserEdtClsReq.SelectedValue, Application);
        SysDA.SaveSettingValue("appclosebyowner", ddClsByOwnerOnly.SelectedValue, Application);
        SysDA.SaveSettingValue("commentdefaultpublicprivate", ddDefCommStatus.SelectedValue, Application);
        SysDA.SaveSettingValue("appallowviewinternethistory", ddAllowInternetHis.SelectedValue, Application);

        // The user date format is written from ddformat under its own key, separate from the
        // end-user format above.
        SysDA.SaveSettingValue("appanaldefaultdateformat", ddformat.SelectedValue, Application); 
        SysDA.SaveSettingValue("appuserallowhelp", ddAllowUserHelp.SelectedValue, Application);

        // This applies the same rule to the user help link. Only the Custom Link selection keeps
        // the text box value, and any other selection saves the fixed default link.
        if (ddAllowUserHelp.SelectedItemIndex.Equals(2))
            strVal = this.txtUserHelpLink.Text;
        else
            strVal = "http://help.example/";
        SysDA.SaveSettingValue("appuserallowhelplink", strVal, Application);

        // The message is set after the last write, once every setting has been passed to SysDA.
        lbMsg.Text = "Saved.";
        return true;

    }

    private void NavigateBack()
    {
    }
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }

    /// <summary>
    /// Handles both help drop-downs. The sender is cast with "as" and routed by ID:
    /// ddAllowEUserHelp toggles the end-user link row, and any other sender toggles the user row.
    /// NewSelection is the new item index. For example, picking Custom Link (2) shows the row and
    /// picking On (1) hides it.
    /// </summary>
    protected void ddAllowHelp_SelectionChanged(object sender, DropDownSelectionChangedEventArgs e)
    {
        WebDropDown ddl = sender as WebDropDown;
        if (ddl.ID == "ddAllowEUserHelp")
        {
            trEUserHelpLink.Visible = e.NewSelection.Equals(2);
        }
        else
        {
            trUserHelpLink.Visible = e.NewSelection.Equals(2);
        }
    }
}
