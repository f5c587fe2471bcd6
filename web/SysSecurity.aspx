<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysSecurity" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserChgPass" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserCloseReq" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserHelp" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserLogNewReq" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserLogin" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserMtDetl" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserSelfReg" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserSelfSv" runat="server" />
        <igl:WebDropDown ID="ddAllowEUserSrchReq" runat="server" />
        <igl:WebDropDown ID="ddAllowInternetHis" runat="server" />
        <igl:WebDropDown ID="ddAllowReqDateEdit" runat="server" />
        <igl:WebDropDown ID="ddAllowUserHelp" runat="server" />
        <igl:WebDropDown ID="ddAllowViewAllReq" runat="server" />
        <igl:WebDropDown ID="ddAllowViewClsReq" runat="server" />
        <igl:WebDropDown ID="ddAllowViewOpenReq" runat="server" />
        <igl:WebDropDown ID="ddAuditFullPromDesc" runat="server" />
        <igl:WebDropDown ID="ddClsByOwnerOnly" runat="server" />
        <igl:WebDropDown ID="ddClsWTInComTask" runat="server" />
        <igl:WebDropDown ID="ddDefCommStatus" runat="server" />
        <igl:WebDropDown ID="ddEUserAddChange" runat="server" />
        <igl:WebDropDown ID="ddEUserAllowViewChange" runat="server" />
        <igl:WebDropDown ID="ddEUserAllowViewProblems" runat="server" />
        <igl:WebDropDown ID="ddEUserAttch" runat="server" />
        <igl:WebDropDown ID="ddEUserAttchDel" runat="server" />
        <igl:WebDropDown ID="ddEUserAttchOvrWrt" runat="server" />
        <igl:WebDropDown ID="ddEUserCommRdNotify" runat="server" />
        <igl:WebDropDown ID="ddEUserHideLogoff" runat="server" />
        <igl:WebDropDown ID="ddEUserHomeScrn" runat="server" />
        <igl:WebDropDown ID="ddEUserMinPassLen" runat="server" />
        <igl:WebDropDown ID="ddEUserOwnReq" runat="server" />
        <igl:WebDropDown ID="ddEUserPageIntvl" runat="server" />
        <igl:WebDropDown ID="ddEUserdoc" runat="server" />
        <igl:WebDropDown ID="ddHideUserLogOff" runat="server" />
        <igl:WebDropDown ID="ddPrvEUserEdtClsReq" runat="server" />
        <igl:WebDropDown ID="ddPrvEUserEdtOpenReq" runat="server" />
        <igl:WebDropDown ID="ddPrvUserEdtClsReq" runat="server" />
        <igl:WebDropDown ID="ddResEUserReqClsss" runat="server" />
        <igl:WebDropDown ID="ddRqType" runat="server" />
        <igl:WebDropDown ID="ddUserMinPassLen" runat="server" />
        <igl:WebDropDown ID="ddeformat" runat="server" />
        <igl:WebDropDown ID="ddformat" runat="server" />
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
        <ig:WebTab ID="wtSetting" runat="server"><Tabs><ig:ContentTabItem Text="General" /><ig:ContentTabItem Text="End User" /><ig:ContentTabItem Text="User" /></Tabs></ig:WebTab>
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
