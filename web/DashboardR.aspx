<%@ Page Language="C#" AutoEventWireup="true" Inherits="DashboardRLargeSize" %>
<%@ Register TagPrefix="x376" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="x576" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x376:UltraChart ID="chartReq" runat="server" />
        <x376:UltraChart ID="chartReq2" runat="server" OnChartDataClicked="chartReq2_ChartDataClicked" />
        <x376:UltraChart ID="chartReq3" runat="server" />
        <x376:UltraChart ID="chartReq4" runat="server" />
        <asp:Label ID="lbReqClass" runat="server" /> <x576:WebDropDown ID="ddReqClass" runat="server" AutoPostBackFlags-ValueChanged="On" /> <asp:Label ID="lbReqGrpBy" runat="server" /> <x576:WebDropDown ID="ddReqGrpBy" runat="server" OnValueChanged="ddReqGrpBy_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="lbReqClass2" runat="server" /> <x576:WebDropDown ID="ddReqClass2" runat="server" AutoPostBackFlags-ValueChanged="On" /> <asp:Label ID="lbReqGrpBy2" runat="server" /> <x576:WebDropDown ID="ddReqGrpBy2" runat="server" OnValueChanged="ddReqGrpBy2_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="lbReqClass3" runat="server" /> <x576:WebDropDown ID="ddReqClass3" runat="server" AutoPostBackFlags-ValueChanged="On" /> <asp:Label ID="lbReqGrpBy3" runat="server" /> <x576:WebDropDown ID="ddReqGrpBy3" runat="server" OnValueChanged="ddReqGrpBy3_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="lbReqClass4" runat="server" /> <x576:WebDropDown ID="ddReqClass4" runat="server" AutoPostBackFlags-ValueChanged="On" /> <asp:Label ID="lbReqGrpBy4" runat="server" /> <x576:WebDropDown ID="ddReqGrpBy4" runat="server" OnValueChanged="ddReqGrpBy4_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <ignav:WebExplorerBar ID="ebMain" runat="server">
            <Groups>
                <ignav:ExplorerBarGroup Text="My Work"><Items><ignav:ExplorerBarItem><Template><asp:HyperLink ID="hlMyAssgnReq" runat="server" /> <asp:Label ID="lbMyAssgnReq" runat="server" /> <asp:HyperLink ID="hlMyOwnedReq" runat="server" /> <asp:Label ID="lbMyOwnedReq" runat="server" /> <asp:HyperLink ID="hlMyTask" runat="server" /> <asp:Label ID="lbMyTask" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Requests"><Items><ignav:ExplorerBarItem><Template><asp:HyperLink ID="hlAllOpenReq" runat="server" /> <asp:Label ID="lbAllOpenReq" runat="server" /> <asp:HyperLink ID="hlUnAssgnReq" runat="server" /> <asp:Label ID="lbUnAssgnReq" runat="server" /> <asp:HyperLink ID="hlMissResp" runat="server" /> <asp:Label ID="lbMissResp" runat="server" /> <asp:HyperLink ID="hlOnHoldReq" runat="server" /> <asp:Label ID="lbOnHoldReq" runat="server" /> <asp:HyperLink ID="hlOutSLA" runat="server" /> <asp:Label ID="lbOutSLA" runat="server" /> <asp:HyperLink ID="hlReqL3" runat="server" /> <asp:Label ID="lbReqL3" runat="server" /> <asp:HyperLink ID="hlReqL2" runat="server" /> <asp:Label ID="lbReqL2" runat="server" /> <asp:HyperLink ID="hlReqL1" runat="server" /> <asp:Label ID="lbReqL1" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="System Stats"><Items><ignav:ExplorerBarItem><Template><asp:HyperLink ID="hlTDLogReq" runat="server" /> <asp:Label ID="lbTDLogReq" runat="server" /> <asp:HyperLink ID="hlTDClsReq" runat="server" /> <asp:Label ID="lbTDClsReq" runat="server" /> <asp:HyperLink ID="hlAvrReq" runat="server" /> <asp:Label ID="lbAvrReq" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
            </Groups>
        </ignav:WebExplorerBar>
    </form>
</body>
</html>
