<%@ Page Language="C#" AutoEventWireup="true" Inherits="DashboardLargeSize" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.NavigationControls" TagPrefix="x6" %>
<%@ Register Assembly="Infragistics.WebUI.UltraWebChart" Namespace="Infragistics.WebUI.UltraWebChart" TagPrefix="x8" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <table><tr id="TrReqChart3" runat="server"><td></td></tr></table>
        <table><tr id="TrReqChart4" runat="server"><td></td></tr></table>
        <table><tr id="TrReqGrpBy3" runat="server"><td></td></tr></table>
        <table><tr id="TrReqGrpBy4" runat="server"><td></td></tr></table>
        <x8:UltraChart ID="chartReq" runat="server" />
        <x8:UltraChart ID="chartReq2" runat="server" />
        <x8:UltraChart ID="chartReq3" runat="server" />
        <x8:UltraChart ID="chartReq4" runat="server" />
        <asp:Label ID="lbReqClass" runat="server" /> <x2:WebDropDown ID="ddReqClass" runat="server" AutoPostBackFlags-ValueChanged="On" /> <asp:Label ID="lbReqGrpBy" runat="server" /> <x2:WebDropDown ID="ddReqGrpBy" runat="server" OnValueChanged="ddReqGrpBy_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="lbReqClass2" runat="server" /> <x2:WebDropDown ID="ddReqClass2" runat="server" AutoPostBackFlags-ValueChanged="On" /> <asp:Label ID="lbReqGrpBy2" runat="server" /> <x2:WebDropDown ID="ddReqGrpBy2" runat="server" OnValueChanged="ddReqGrpBy2_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="lbReqGrpBy3" runat="server" /> <x2:WebDropDown ID="ddReqGrpBy3" runat="server" OnValueChanged="ddReqGrpBy3_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="lbReqGrpBy4" runat="server" /> <x2:WebDropDown ID="ddReqGrpBy4" runat="server" OnValueChanged="ddReqGrpBy4_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <x6:WebExplorerBar ID="ebMain" runat="server" />
    </form>
</body>
</html>
