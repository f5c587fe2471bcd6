<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGGrpSetting" %>
<%@ Register TagPrefix="x695" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="x576" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x695:RadColorPicker ID="cpField" runat="server" />
        <x576:WebDropDown ID="ddActLV" runat="server" />
        <x576:WebDropDown ID="ddAllowAnySite" runat="server" />
        <x576:WebDropDown ID="ddAsnChangeAccess" runat="server" />
        <x576:WebDropDown ID="ddAsnProblemAccess" runat="server" />
        <x576:WebDropDown ID="ddAsnReqAccess" runat="server" />
        <x576:WebDropDown ID="ddAssetAccess" runat="server" />
        <x576:WebDropDown ID="ddCReqChgDate" runat="server" />
        <x576:WebDropDown ID="ddChgApproverList" runat="server" />
        <x576:WebDropDown ID="ddChgAssign" runat="server" />
        <x576:WebDropDown ID="ddChgLV" runat="server" />
        <x576:WebDropDown ID="ddChngAccess" runat="server" />
        <x576:WebDropDown ID="ddComDel" runat="server" />
        <x576:WebDropDown ID="ddComEdit" runat="server" />
        <x576:WebDropDown ID="ddComPriCom" runat="server" />
        <x576:WebDropDown ID="ddComPubPri" runat="server" />
        <x576:WebDropDown ID="ddDashboardAccess" runat="server" />
        <x576:WebDropDown ID="ddDefGrp" runat="server" />
        <x576:WebDropDown ID="ddEUserAccess" runat="server" />
        <x576:WebDropDown ID="ddEmailAccessSite" runat="server" />
        <x576:WebDropDown ID="ddHmScn" runat="server" />
        <x576:WebDropDown ID="ddMailUserGrp" runat="server" />
        <x576:WebDropDown ID="ddMailUserGrpIntvl" runat="server" />
        <x576:WebDropDown ID="ddNTLMLg" runat="server" />
        <x576:WebDropDown ID="ddPdUpd" runat="server" />
        <x576:WebDropDown ID="ddProblemAccess" runat="server" />
        <x576:WebDropDown ID="ddProblemAssign" runat="server" />
        <x576:WebDropDown ID="ddProblemLV" runat="server" />
        <x576:WebDropDown ID="ddRFIntvl" runat="server" />
        <x576:WebDropDown ID="ddRecurringTask" runat="server" />
        <x576:WebDropDown ID="ddReportAccess" runat="server" />
        <x576:WebDropDown ID="ddReqAssign" runat="server" />
        <x576:WebDropDown ID="ddReqLV" runat="server" />
        <x576:WebDropDown ID="ddReqOwnership" runat="server" />
        <x576:WebDropDown ID="ddRsReqClass" runat="server" />
        <x576:WebDropDown ID="ddSelEUserLV" runat="server" />
        <x576:WebDropDown ID="ddSetChgApprovalStatus" runat="server" />
        <x576:WebDropDown ID="ddShowUserOnly" runat="server" />
        <x576:WebDropDown ID="ddSiteReqAccess" runat="server" />
        <x576:WebDropDown ID="ddSiteStatAccess" runat="server" />
        <x576:WebDropDown ID="ddStatAccess" runat="server" />
        <x576:WebDropDown ID="ddSurveyLV" runat="server" />
        <x576:WebDropDown ID="ddUseSuspnd" runat="server" />
        <x576:WebDropDown ID="ddUserCalendar" runat="server" />
        <x576:WebDropDown ID="ddUserDisbl" runat="server" />
        <x576:WebDropDown ID="ddUserGrpAccess" runat="server" />
        <x576:WebDropDown ID="ddUserPriorityAccess" runat="server" />
        <x576:WebDropDown ID="ddUserWBAccess" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:Label ID="lbActLV" runat="server" />
        <asp:Label ID="lbAllowAnySite" runat="server" />
        <asp:Label ID="lbAsnReqAccess" runat="server" />
        <asp:Label ID="lbCReqChgDate" runat="server" />
        <asp:Label ID="lbChgApproverList" runat="server" />
        <asp:Label ID="lbChgAssign" runat="server" />
        <asp:Label ID="lbChgLV" runat="server" />
        <asp:Label ID="lbDefGrp" runat="server" />
        <asp:Label ID="lbEUserAccess" runat="server" />
        <asp:Label ID="lbEmailAccessSite" runat="server" />
        <asp:Label ID="lbMailOverReq" runat="server" />
        <asp:Label ID="lbMailUserGrp" runat="server" />
        <asp:Label ID="lbMailUserGrpIntvl" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbProblemAssign" runat="server" />
        <asp:Label ID="lbProblemLV" runat="server" />
        <asp:Label ID="lbRecurringTask" runat="server" />
        <asp:Label ID="lbReqAssign" runat="server" />
        <asp:Label ID="lbReqLV" runat="server" />
        <asp:Label ID="lbReqOwnership" runat="server" />
        <asp:Label ID="lbRsReqClass" runat="server" />
        <asp:Label ID="lbSelEUserLV" runat="server" />
        <asp:Label ID="lbSetChgApprovalStatus" runat="server" />
        <asp:Label ID="lbShowUserOnly" runat="server" />
        <asp:Label ID="lbSiteReqAccess" runat="server" />
        <asp:Label ID="lbSurveyLV" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbUserCalendar" runat="server" />
        <asp:Label ID="lbUserColor" runat="server" />
        <asp:Label ID="lbUserDisbl" runat="server" />
        <asp:Label ID="lbUserGrpAccess" runat="server" />
        <asp:Label ID="lbUserPriorityAccess" runat="server" />
        <asp:Label ID="lbUserWBAccess" runat="server" />
        <asp:TextBox ID="tbUserColor" runat="server" />
        <asp:TextBox ID="textEsc1" runat="server" />
        <asp:TextBox ID="textEsc2" runat="server" />
        <asp:TextBox ID="textEsc3" runat="server" />
        <asp:TextBox ID="textMailOverReq" runat="server" />
        <asp:TextBox ID="textMsRes" runat="server" />
        <ig:WebTab ID="wtSetting" runat="server" />
    </form>
</body>
</html>
