<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysSecurity" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbAllowEUserChgPass" runat="server" /> <igl:WebDropDown ID="ddAllowEUserChgPass" runat="server" /><br />
        <asp:Label ID="lbAllowEUserCloseReq" runat="server" /> <igl:WebDropDown ID="ddAllowEUserCloseReq" runat="server" /><br />
        <asp:Label ID="lbAllowEUserHelp" runat="server" /> <igl:WebDropDown ID="ddAllowEUserHelp" runat="server" /><br />
        <asp:Label ID="lbAllowEUserLogNewReq" runat="server" /> <igl:WebDropDown ID="ddAllowEUserLogNewReq" runat="server" /><br />
        <asp:Label ID="lbAllowEUserLogin" runat="server" /> <igl:WebDropDown ID="ddAllowEUserLogin" runat="server" /><br />
        <asp:Label ID="lbAllowEUserMtDetl" runat="server" /> <igl:WebDropDown ID="ddAllowEUserMtDetl" runat="server" /><br />
        <asp:Label ID="lbAllowEUserSelfReg" runat="server" /> <igl:WebDropDown ID="ddAllowEUserSelfReg" runat="server" /><br />
        <asp:Label ID="lbAllowEUserSelfSv" runat="server" /> <igl:WebDropDown ID="ddAllowEUserSelfSv" runat="server" /><br />
        <asp:Label ID="lbAllowEUserSrchReq" runat="server" /> <igl:WebDropDown ID="ddAllowEUserSrchReq" runat="server" /><br />
        Allow View Internet History <igl:WebDropDown ID="ddAllowInternetHis" runat="server" /><br />
        <asp:Label ID="lbAllowReqDateEdit" runat="server" /> <igl:WebDropDown ID="ddAllowReqDateEdit" runat="server" /><br />
        <asp:Label ID="lbAllowUserHelp" runat="server" /> <igl:WebDropDown ID="ddAllowUserHelp" runat="server" /><br />
        <asp:Label ID="lbAllowViewAllReq" runat="server" /> <igl:WebDropDown ID="ddAllowViewAllReq" runat="server" /><br />
        <asp:Label ID="lbAllowViewClsReq" runat="server" /> <igl:WebDropDown ID="ddAllowViewClsReq" runat="server" /><br />
        <asp:Label ID="lbAllowViewOpenReq" runat="server" /> <igl:WebDropDown ID="ddAllowViewOpenReq" runat="server" /><br />
        Audit Full Problem Description <igl:WebDropDown ID="ddAuditFullPromDesc" runat="server" /><br />
        Close By Owner Only <igl:WebDropDown ID="ddClsByOwnerOnly" runat="server" /><br />
        Close <%=Application["apprequestterm"]%> With Incomplete <%=Application["appactionterm"]%>s <igl:WebDropDown ID="ddClsWTInComTask" runat="server" /><br />
        <asp:Label ID="lbDefCommStatus" runat="server" /> <igl:WebDropDown ID="ddDefCommStatus" runat="server" /><br />
        <asp:Label ID="lbEUserAddChange" runat="server" /> <igl:WebDropDown ID="ddEUserAddChange" runat="server" /><br />
        <asp:Label ID="lbEUserAllowViewChange" runat="server" /> <igl:WebDropDown ID="ddEUserAllowViewChange" runat="server" /><br />
        <asp:Label ID="lblEUserAllowViewProblems" runat="server" /> <igl:WebDropDown ID="ddEUserAllowViewProblems" runat="server" /><br />
        <asp:Label ID="lbEUserAttch" runat="server" /> <igl:WebDropDown ID="ddEUserAttch" runat="server" /><br />
        <asp:Label ID="lbEUserAttchDel" runat="server" /> <igl:WebDropDown ID="ddEUserAttchDel" runat="server" /><br />
        <asp:Label ID="lbEUserAttchOvrWrt" runat="server" /> <igl:WebDropDown ID="ddEUserAttchOvrWrt" runat="server" /><br />
        <asp:Label ID="lbEUserCommRdNotify" runat="server" /> <igl:WebDropDown ID="ddEUserCommRdNotify" runat="server" /><br />
        <asp:Label ID="lbEUserHideLogoff" runat="server" /> <igl:WebDropDown ID="ddEUserHideLogoff" runat="server" /><br />
        <asp:Label ID="lbEUserHomeScrn" runat="server" /> <igl:WebDropDown ID="ddEUserHomeScrn" runat="server" /><br />
        <asp:Label ID="lbEUserMinPassLen" runat="server" /> <igl:WebDropDown ID="ddEUserMinPassLen" runat="server" /><br />
        <asp:Label ID="lbEUserOwnReq" runat="server" /> <igl:WebDropDown ID="ddEUserOwnReq" runat="server" /><br />
        <asp:Label ID="lbEUserPageIntvl" runat="server" /> <igl:WebDropDown ID="ddEUserPageIntvl" runat="server" /><br />
        <asp:Label ID="lblEUserdoc" runat="server" /> <igl:WebDropDown ID="ddEUserdoc" runat="server" /><br />
        <asp:Label ID="lbHideUserLogOff" runat="server" /> <igl:WebDropDown ID="ddHideUserLogOff" runat="server" /><br />
        <asp:Label ID="lbPrvEUserEdtClsReq" runat="server" /> <igl:WebDropDown ID="ddPrvEUserEdtClsReq" runat="server" /><br />
        <asp:Label ID="lbPrvEUserEdtOpenReq" runat="server" /> <igl:WebDropDown ID="ddPrvEUserEdtOpenReq" runat="server" /><br />
        <asp:Label ID="lbPrvUserEdtClsReq" runat="server" /> <igl:WebDropDown ID="ddPrvUserEdtClsReq" runat="server" /><br />
        <asp:Label ID="lbResEUserReqClsss" runat="server" /> <igl:WebDropDown ID="ddResEUserReqClsss" runat="server" /><br />
        <asp:Label ID="lblRquestType" runat="server" /> <igl:WebDropDown ID="ddRqType" runat="server" /><br />
        <asp:Label ID="lbUserMinPassLen" runat="server" /> <igl:WebDropDown ID="ddUserMinPassLen" runat="server" /><br />
        <%=Application["appenduserterm"]%> Default Date Format <igl:WebDropDown ID="ddeformat" runat="server" /><br />
        <%=Application["appuserterm"]%> Default Date Format <igl:WebDropDown ID="ddformat" runat="server" /><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbEUserDefLogin" runat="server" /> <asp:TextBox ID="textEUserDefLogin" runat="server" /><br />
        <table><tr id="trEUserHelpLink" runat="server"><td></td></tr></table>
        <table><tr id="trUserHelpLink" runat="server"><td></td></tr></table>
        <asp:Label ID="lbEUserHelpLink" runat="server" /> <asp:TextBox ID="txtEUserHelpLink" runat="server" /><br />
        <asp:Label ID="lbUserHelpLink" runat="server" /> <asp:TextBox ID="txtUserHelpLink" runat="server" /><br />
        <ig:WebTab ID="wtSetting" runat="server"><Tabs><ig:ContentTabItem Text="General" /><ig:ContentTabItem Text="End User" /><ig:ContentTabItem Text="User" /></Tabs></ig:WebTab>
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
