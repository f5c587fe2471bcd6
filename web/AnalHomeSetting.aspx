<%@ Page Language="C#" AutoEventWireup="true" Inherits="AnalHomeSetting" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Auto Refresh" />
        <x2:WebDropDown ID="ddAutoRefresh" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Home Screen" />
        <x2:WebDropDown ID="ddHome" runat="server" />
        <asp:Label ID="lbReqHome" runat="server" />
        <x2:WebDropDown ID="ddReqHome" runat="server" />
        <asp:Label ID="lbProblemHome" runat="server" Text="View Problems Home Screen." />
        <x2:WebDropDown ID="ddProblemHome" runat="server" />
        <asp:Label ID="lbChgHome" runat="server" Text="View Changes Home Screen." />
        <x2:WebDropDown ID="ddChgHome" runat="server" />
        <asp:Label ID="lblActionHome" runat="server" />
        <x2:WebDropDown ID="ddActionHome" runat="server" />
        <asp:Label ID="lbldtformat" runat="server" Text="Date Format" />
        <x2:WebDropDown ID="dddateformat" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
