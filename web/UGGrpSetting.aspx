<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGGrpSetting" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadColorPicker ID="cpField" runat="server" />
        <igl:WebDropDown ID="ddActLV" runat="server" />
        <igl:WebDropDown ID="ddAllowAnySite" runat="server" />
        <igl:WebDropDown ID="ddAsnChangeAccess" runat="server" />
        <igl:WebDropDown ID="ddAsnProblemAccess" runat="server" />
        <igl:WebDropDown ID="ddAsnReqAccess" runat="server" />
        <igl:WebDropDown ID="ddAssetAccess" runat="server" />
        <igl:WebDropDown ID="ddCReqChgDate" runat="server" />
        <igl:WebDropDown ID="ddChgApproverList" runat="server" />
        <igl:WebDropDown ID="ddChgAssign" runat="server" />
        <igl:WebDropDown ID="ddChgLV" runat="server" />
        <igl:WebDropDown ID="ddChngAccess" runat="server" />
        <igl:WebDropDown ID="ddComDel" runat="server" />
        <igl:WebDropDown ID="ddComEdit" runat="server" />
        <igl:WebDropDown ID="ddComPriCom" runat="server" />
        <igl:WebDropDown ID="ddComPubPri" runat="server" />
        <igl:WebDropDown ID="ddDashboardAccess" runat="server" />
        <igl:WebDropDown ID="ddDefGrp" runat="server" />
        <igl:WebDropDown ID="ddEUserAccess" runat="server" />
        <igl:WebDropDown ID="ddEmailAccessSite" runat="server" />
        <igl:WebDropDown ID="ddHmScn" runat="server" />
        <igl:WebDropDown ID="ddMailUserGrp" runat="server" />
        <igl:WebDropDown ID="ddMailUserGrpIntvl" runat="server" />
        <igl:WebDropDown ID="ddNTLMLg" runat="server" />
        <igl:WebDropDown ID="ddPdUpd" runat="server" />
        <igl:WebDropDown ID="ddProblemAccess" runat="server" />
        <igl:WebDropDown ID="ddProblemAssign" runat="server" />
        <igl:WebDropDown ID="ddProblemLV" runat="server" />
        <igl:WebDropDown ID="ddRFIntvl" runat="server" />
        <igl:WebDropDown ID="ddRecurringTask" runat="server" />
        <igl:WebDropDown ID="ddReportAccess" runat="server" />
        <igl:WebDropDown ID="ddReqAssign" runat="server" />
        <igl:WebDropDown ID="ddReqLV" runat="server" />
        <igl:WebDropDown ID="ddReqOwnership" runat="server" />
        <igl:WebDropDown ID="ddRsReqClass" runat="server" />
        <igl:WebDropDown ID="ddSelEUserLV" runat="server" />
        <igl:WebDropDown ID="ddSetChgApprovalStatus" runat="server" />
        <igl:WebDropDown ID="ddShowUserOnly" runat="server" />
        <igl:WebDropDown ID="ddSiteReqAccess" runat="server" />
        <igl:WebDropDown ID="ddSiteStatAccess" runat="server" />
        <igl:WebDropDown ID="ddStatAccess" runat="server" />
        <igl:WebDropDown ID="ddSurveyLV" runat="server" />
        <igl:WebDropDown ID="ddUseSuspnd" runat="server" />
        <igl:WebDropDown ID="ddUserCalendar" runat="server" />
        <igl:WebDropDown ID="ddUserDisbl" runat="server" />
        <igl:WebDropDown ID="ddUserGrpAccess" runat="server" />
        <igl:WebDropDown ID="ddUserPriorityAccess" runat="server" />
        <igl:WebDropDown ID="ddUserWBAccess" runat="server" />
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
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
