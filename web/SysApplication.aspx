<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysApplication" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" Text="Application Settings" />
        <asp:Label ID="Label27" runat="server" Text="Application Title" />
        <asp:TextBox ID="textAppTitle" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Background Color" />
        <asp:TextBox ID="textAppBackColor" runat="server" />
        <x3:RadColorPicker ID="cpField" runat="server" />
        <asp:Label ID="Label59" runat="server" Text="Background Image" />
        <asp:TextBox ID="textAppBackImg" runat="server" />
        <asp:Label ID="lbColorScheme" runat="server" />
        <x2:WebDropDown ID="ddColorScheme" runat="server" />
        <asp:Label ID="lbUserDefColor" runat="server" />
        <asp:TextBox ID="tbUserDefColor" runat="server" />
        <x3:RadColorPicker ID="cpUserDefColor" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Company Level" />
        <x2:WebDropDown ID="ddCompany" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="Problem and Change" />
        <x2:WebDropDown ID="ddProblemChange" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Login Authentication" />
        <x2:WebDropDown ID="ddLoginAuthentication" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="Authentication Server" />
        <asp:TextBox ID="tbLoginAuthenticationLDAPServer" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="Label7" runat="server" Text="Default Domain" />
        <asp:TextBox ID="tbLoginAuthenticationDefDomain" runat="server" />
        <asp:Label ID="lblsitedoc" runat="server" Text="Site Documents" />
        <x2:WebDropDown ID="ddSitedoc" runat="server" />
        <asp:Label ID="lblDefLocalTime" runat="server" />
        <x2:WebDropDown ID="ddDefLocalTime" runat="server" />
        <asp:Label ID="lblDashboard" runat="server" />
        <x2:WebDropDown ID="ddDashboard" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <x3:RadWindow ID="ExplorerWindow" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" OnClick="imgBack_Click" AlternateText="Back" />
    </form>
</body>
</html>
