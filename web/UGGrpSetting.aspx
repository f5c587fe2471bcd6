<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGGrpSetting" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <ig:WebTab ID="wtSetting" runat="server"><Tabs>
            <ig:ContentTabItem Text="General"><Template>
                <div><asp:Label ID="lbUserDisbl" runat="server" /> <igl:WebDropDown ID="ddUserDisbl" runat="server" /></div>
                <div><asp:Label ID="lbDefGrp" runat="server" Text="Default Group" /> <igl:WebDropDown ID="ddDefGrp" runat="server" /></div>
                <div>NTLM Login <igl:WebDropDown ID="ddNTLMLg" runat="server" /></div>
                <div>Refresh <igl:WebDropDown ID="ddRFIntvl" runat="server" /></div>
                <div>Home Screen <igl:WebDropDown ID="ddHmScn" runat="server" /></div>
                <div>Home Page Update <igl:WebDropDown ID="ddPdUpd" runat="server" /></div>
                <div><asp:Label ID="lbUserColor" runat="server" /> <asp:TextBox ID="tbUserColor" runat="server" /> <telerik:RadColorPicker ID="cpField" runat="server" /></div>
                <div><asp:Label ID="lbShowUserOnly" runat="server" /> <igl:WebDropDown ID="ddShowUserOnly" runat="server" /></div>
                <div><asp:Label ID="lbUserCalendar" runat="server" /> <igl:WebDropDown ID="ddUserCalendar" runat="server" /></div>
                <div>Suspend <igl:WebDropDown ID="ddUseSuspnd" runat="server" /></div>
            </Template></ig:ContentTabItem>
            <ig:ContentTabItem Text="Access"><Template>
                <div><asp:Label ID="lbAsnReqAccess" runat="server" /> <igl:WebDropDown ID="ddAsnReqAccess" runat="server" /></div>
                <div>Assigned Problem Access <igl:WebDropDown ID="ddAsnProblemAccess" runat="server" /></div>
                <div>Assigned Change Access <igl:WebDropDown ID="ddAsnChangeAccess" runat="server" /></div>
                <div>Statistics Access <igl:WebDropDown ID="ddStatAccess" runat="server" /></div>
                <div>Report Access <igl:WebDropDown ID="ddReportAccess" runat="server" /></div>
                <div>Dashboard Access <igl:WebDropDown ID="ddDashboardAccess" runat="server" /></div>
                <div><asp:Label ID="lbRecurringTask" runat="server" /> <igl:WebDropDown ID="ddRecurringTask" runat="server" /></div>
                <div>Problem Access <igl:WebDropDown ID="ddProblemAccess" runat="server" /></div>
                <div>Change Access <igl:WebDropDown ID="ddChngAccess" runat="server" /></div>
                <div><asp:Label ID="lbReqOwnership" runat="server" /> <igl:WebDropDown ID="ddReqOwnership" runat="server" /></div>
                <div><asp:Label ID="lbReqAssign" runat="server" /> <igl:WebDropDown ID="ddReqAssign" runat="server" /></div>
                <div><asp:Label ID="lbProblemAssign" runat="server" /> <igl:WebDropDown ID="ddProblemAssign" runat="server" /></div>
                <div><asp:Label ID="lbChgAssign" runat="server" /> <igl:WebDropDown ID="ddChgAssign" runat="server" /></div>
                <div><asp:Label ID="lbRsReqClass" runat="server" /> <igl:WebDropDown ID="ddRsReqClass" runat="server" /></div>
                <div><asp:Label ID="lbCReqChgDate" runat="server" /> <igl:WebDropDown ID="ddCReqChgDate" runat="server" /></div>
                <div><asp:Label ID="lbReqLV" runat="server" /> <igl:WebDropDown ID="ddReqLV" runat="server" /></div>
                <div><asp:Label ID="lbActLV" runat="server" /> <igl:WebDropDown ID="ddActLV" runat="server" /></div>
                <div><asp:Label ID="lbProblemLV" runat="server" Text="Edit Problem ListView" /> <igl:WebDropDown ID="ddProblemLV" runat="server" /></div>
                <div><asp:Label ID="lbChgLV" runat="server" Text="Edit Change ListView" /> <igl:WebDropDown ID="ddChgLV" runat="server" /></div>
                <div><asp:Label ID="lbSurveyLV" runat="server" /> <igl:WebDropDown ID="ddSurveyLV" runat="server" /></div>
                <div><asp:Label ID="lbSelEUserLV" runat="server" /> <igl:WebDropDown ID="ddSelEUserLV" runat="server" /></div>
                <div><asp:Label ID="lbSetChgApprovalStatus" runat="server" Text="Set Change Approval Status" /> <igl:WebDropDown ID="ddSetChgApprovalStatus" runat="server" /></div>
                <div><asp:Label ID="lbChgApproverList" runat="server" Text="Change Approver List" /> <igl:WebDropDown ID="ddChgApproverList" runat="server" /></div>
            </Template></ig:ContentTabItem>
            <ig:ContentTabItem Text="Site Access"><Template>
                <div><asp:Label ID="lbSiteReqAccess" runat="server" /> <igl:WebDropDown ID="ddSiteReqAccess" runat="server" /></div>
                <div>Asset Access <igl:WebDropDown ID="ddAssetAccess" runat="server" /></div>
                <div><asp:Label ID="lbEUserAccess" runat="server" /> <igl:WebDropDown ID="ddEUserAccess" runat="server" /></div>
                <div>Statistics Access <igl:WebDropDown ID="ddSiteStatAccess" runat="server" /></div>
                <div><asp:Label ID="lbUserGrpAccess" runat="server" /> <igl:WebDropDown ID="ddUserGrpAccess" runat="server" /></div>
                <div><asp:Label ID="lbAllowAnySite" runat="server" /> <igl:WebDropDown ID="ddAllowAnySite" runat="server" /></div>
                <div><asp:Label ID="lbUserPriorityAccess" runat="server" /> <igl:WebDropDown ID="ddUserPriorityAccess" runat="server" /></div>
                <div><asp:Label ID="lbUserWBAccess" runat="server" /> <igl:WebDropDown ID="ddUserWBAccess" runat="server" /></div>
                <div><asp:Label ID="lbEmailAccessSite" runat="server" /> <igl:WebDropDown ID="ddEmailAccessSite" runat="server" /></div>
            </Template></ig:ContentTabItem>
            <ig:ContentTabItem Text="Comment"><Template>
                <div>Delete <igl:WebDropDown ID="ddComDel" runat="server" /></div>
                <div>Edit <igl:WebDropDown ID="ddComEdit" runat="server" /></div>
                <div>Public/Private <igl:WebDropDown ID="ddComPubPri" runat="server" /></div>
                <div>Private <igl:WebDropDown ID="ddComPriCom" runat="server" /></div>
            </Template></ig:ContentTabItem>
            <ig:ContentTabItem Text="Mail"><Template>
                <div><asp:Label ID="lbMailUserGrp" runat="server" /> <igl:WebDropDown ID="ddMailUserGrp" runat="server" /></div>
                <div><asp:Label ID="lbMailUserGrpIntvl" runat="server" /> <igl:WebDropDown ID="ddMailUserGrpIntvl" runat="server" /></div>
                <div><asp:Label ID="lbMailOverReq" runat="server" /> <asp:TextBox ID="textMailOverReq" runat="server" /></div>
                <div>Escalation 1 <asp:TextBox ID="textEsc1" runat="server" /></div>
                <div>Escalation 2 <asp:TextBox ID="textEsc2" runat="server" /></div>
                <div>Escalation 3 <asp:TextBox ID="textEsc3" runat="server" /></div>
                <div>Resolved <asp:TextBox ID="textMsRes" runat="server" /></div>
            </Template></ig:ContentTabItem>
        </Tabs></ig:WebTab>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
