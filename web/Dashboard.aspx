<%@ Page Language="C#" AutoEventWireup="true" Inherits="Dashboard" %>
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
        <x6:WebExplorerBar ID="ebMain" runat="server">
            <Groups>
                <x6:ExplorerBarGroup Text="My Work"><Items><x6:ExplorerBarItem><Template><asp:HyperLink ID="hlMyAssgnReq" runat="server" /> <asp:Label ID="lbMyAssgnReq" runat="server" /> <asp:HyperLink ID="hlMyOwnedReq" runat="server" /> <asp:Label ID="lbMyOwnedReq" runat="server" /> <asp:HyperLink ID="hlMyTask" runat="server" /> <asp:Label ID="lbMyTask" runat="server" /><table><tr id="trMyAssignProblem" runat="server"><td><asp:HyperLink ID="hlMyAssgnProblem" runat="server" /> My Assigned Problems</td></tr><tr id="trMyAssignChg" runat="server"><td><asp:HyperLink ID="hlMyAssgnChg" runat="server" /> My Assigned Changes</td></tr><tr id="trMyChgApp" runat="server"><td><asp:HyperLink ID="hlMyChgAppr" runat="server" /> My Change Approvals</td></tr></table></Template></x6:ExplorerBarItem></Items></x6:ExplorerBarGroup>
                <x6:ExplorerBarGroup Text="Requests"><Items><x6:ExplorerBarItem><Template><asp:HyperLink ID="hlAllOpenReq" runat="server" /> <asp:Label ID="lbAllOpenReq" runat="server" /> <asp:HyperLink ID="hlUnAssgnReq" runat="server" /> <asp:Label ID="lbUnAssgnReq" runat="server" /> <asp:HyperLink ID="hlMissResp" runat="server" /> <asp:Label ID="lbMissResp" runat="server" /> <asp:HyperLink ID="hlOnHoldReq" runat="server" /> <asp:Label ID="lbOnHoldReq" runat="server" /> <asp:HyperLink ID="hlOutSLA" runat="server" /> <asp:Label ID="lbOutSLA" runat="server" /> <asp:HyperLink ID="hlReqL3" runat="server" /> <asp:Label ID="lbReqL3" runat="server" /> <asp:HyperLink ID="hlReqL2" runat="server" /> <asp:Label ID="lbReqL2" runat="server" /> <asp:HyperLink ID="hlReqL1" runat="server" /> <asp:Label ID="lbReqL1" runat="server" /></Template></x6:ExplorerBarItem></Items></x6:ExplorerBarGroup>
                <x6:ExplorerBarGroup Text="Problems"><Items><x6:ExplorerBarItem><Template><asp:HyperLink ID="hlAllOpenProblem" runat="server" /> All Open Problems <asp:HyperLink ID="hlOnHoldProblem" runat="server" /> Problems on Hold <asp:HyperLink ID="hlOutSLAProblem" runat="server" /> Problems Outside SLA <asp:HyperLink ID="hlProblemL3" runat="server" /> Problems at Level 3 <asp:HyperLink ID="hlProblemL2" runat="server" /> Problems at Level 2 <asp:HyperLink ID="hlProblemL1" runat="server" /> Problems at Level 1</Template></x6:ExplorerBarItem></Items></x6:ExplorerBarGroup>
                <x6:ExplorerBarGroup Text="Changes"><Items><x6:ExplorerBarItem><Template><asp:HyperLink ID="hlAllOpenChg" runat="server" /> All Open Changes <asp:HyperLink ID="hlChgThisWk" runat="server" /> Changes Starting This Week <asp:HyperLink ID="hlChgOD" runat="server" /> Overdue Changes</Template></x6:ExplorerBarItem></Items></x6:ExplorerBarGroup>
                <x6:ExplorerBarGroup Text="Today"><Items><x6:ExplorerBarItem><Template><asp:HyperLink ID="hlTDLogReq" runat="server" /> <asp:Label ID="lbTDLogReq" runat="server" /> <asp:HyperLink ID="hlTDClsReq" runat="server" /> <asp:Label ID="lbTDClsReq" runat="server" /> <asp:HyperLink ID="hlAvrReq" runat="server" /> <asp:Label ID="lbAvrReq" runat="server" /></Template></x6:ExplorerBarItem></Items></x6:ExplorerBarGroup>
            </Groups>
        </x6:WebExplorerBar>
    </form>
</body>
</html>
