<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysSecurity" %>
<%@ Register TagPrefix="x576" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserChgPass" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserCloseReq" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserHelp" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserLogNewReq" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserLogin" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserMtDetl" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserSelfReg" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserSelfSv" runat="server" />
        <x576:WebDropDown ID="ddAllowEUserSrchReq" runat="server" />
        <x576:WebDropDown ID="ddAllowInternetHis" runat="server" />
        <x576:WebDropDown ID="ddAllowReqDateEdit" runat="server" />
        <x576:WebDropDown ID="ddAllowUserHelp" runat="server" />
        <x576:WebDropDown ID="ddAllowViewAllReq" runat="server" />
        <x576:WebDropDown ID="ddAllowViewClsReq" runat="server" />
        <x576:WebDropDown ID="ddAllowViewOpenReq" runat="server" />
        <x576:WebDropDown ID="ddAuditFullPromDesc" runat="server" />
        <x576:WebDropDown ID="ddClsByOwnerOnly" runat="server" />
        <x576:WebDropDown ID="ddClsWTInComTask" runat="server" />
        <x576:WebDropDown ID="ddDefCommStatus" runat="server" />
        <x576:WebDropDown ID="ddEUserAddChange" runat="server" />
        <x576:WebDropDown ID="ddEUserAllowViewChange" runat="server" />
        <x576:WebDropDown ID="ddEUserAllowViewProblems" runat="server" />
        <x576:WebDropDown ID="ddEUserAttch" runat="server" />
        <x576:WebDropDown ID="ddEUserAttchDel" runat="server" />
        <x576:WebDropDown ID="ddEUserAttchOvrWrt" runat="server" />
        <x576:WebDropDown ID="ddEUserCommRdNotify" runat="server" />
        <x576:WebDropDown ID="ddEUserHideLogoff" runat="server" />
        <x576:WebDropDown ID="ddEUserHomeScrn" runat="server" />
        <x576:WebDropDown ID="ddEUserMinPassLen" runat="server" />
        <x576:WebDropDown ID="ddEUserOwnReq" runat="server" />
        <x576:WebDropDown ID="ddEUserPageIntvl" runat="server" />
        <x576:WebDropDown ID="ddEUserdoc" runat="server" />
        <x576:WebDropDown ID="ddHideUserLogOff" runat="server" />
        <x576:WebDropDown ID="ddPrvEUserEdtClsReq" runat="server" />
        <x576:WebDropDown ID="ddPrvEUserEdtOpenReq" runat="server" />
        <x576:WebDropDown ID="ddPrvUserEdtClsReq" runat="server" />
        <x576:WebDropDown ID="ddResEUserReqClsss" runat="server" />
        <x576:WebDropDown ID="ddRqType" runat="server" />
        <x576:WebDropDown ID="ddUserMinPassLen" runat="server" />
        <x576:WebDropDown ID="ddeformat" runat="server" />
        <x576:WebDropDown ID="ddformat" runat="server" />
        <asp:Label ID="lbAllowEUserChgPass" runat="server" />
        <asp:Label ID="lbAllowEUserCloseReq" runat="server" />
        <asp:Label ID="lbAllowEUserHelp" runat="server" />
        <asp:Label ID="lbAllowEUserLogNewReq" runat="server" />
        <asp:Label ID="lbAllowEUserLogin" runat="server" />
        <asp:Label ID="lbAllowEUserMtDetl" runat="server" />
        <asp:Label ID="lbAllowEUserSelfReg" runat="server" />
        <asp:Label ID="lbAllowEUserSelfSv" runat="server" />
        <asp:Label ID="lbAllowEUserSrchReq" runat="server" />
        <asp:Label ID="lbAllowReqDateEdit" runat="server" />
        <asp:Label ID="lbAllowUserHelp" runat="server" />
        <asp:Label ID="lbAllowViewAllReq" runat="server" />
        <asp:Label ID="lbAllowViewClsReq" runat="server" />
        <asp:Label ID="lbAllowViewOpenReq" runat="server" />
        <asp:Label ID="lbDefCommStatus" runat="server" />
        <asp:Label ID="lbEUserAddChange" runat="server" />
        <asp:Label ID="lbEUserAllowViewChange" runat="server" />
        <asp:Label ID="lbEUserAttch" runat="server" />
        <asp:Label ID="lbEUserAttchDel" runat="server" />
        <asp:Label ID="lbEUserAttchOvrWrt" runat="server" />
        <asp:Label ID="lbEUserCommRdNotify" runat="server" />
        <asp:Label ID="lbEUserDefLogin" runat="server" />
        <asp:Label ID="lbEUserHelpLink" runat="server" />
        <asp:Label ID="lbEUserHideLogoff" runat="server" />
        <asp:Label ID="lbEUserHomeScrn" runat="server" />
        <asp:Label ID="lbEUserMinPassLen" runat="server" />
        <asp:Label ID="lbEUserOwnReq" runat="server" />
        <asp:Label ID="lbEUserPageIntvl" runat="server" />
        <asp:Label ID="lbHideUserLogOff" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbPrvEUserEdtClsReq" runat="server" />
        <asp:Label ID="lbPrvEUserEdtOpenReq" runat="server" />
        <asp:Label ID="lbPrvUserEdtClsReq" runat="server" />
        <asp:Label ID="lbResEUserReqClsss" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbUserHelpLink" runat="server" />
        <asp:Label ID="lbUserMinPassLen" runat="server" />
        <asp:Label ID="lblEUserAllowViewProblems" runat="server" />
        <asp:Label ID="lblEUserdoc" runat="server" />
        <asp:Label ID="lblRquestType" runat="server" />
        <asp:TextBox ID="textEUserDefLogin" runat="server" />
        <table><tr id="trEUserHelpLink" runat="server"><td></td></tr></table>
        <table><tr id="trUserHelpLink" runat="server"><td></td></tr></table>
        <asp:TextBox ID="txtEUserHelpLink" runat="server" />
        <asp:TextBox ID="txtUserHelpLink" runat="server" />
        <ig:WebTab ID="wtSetting" runat="server" />
    </form>
</body>
</html>
