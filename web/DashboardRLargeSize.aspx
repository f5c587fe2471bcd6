<%@ Page Language="C#" AutoEventWireup="true" Inherits="DashboardRLargeSize" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igchart:UltraChart ID="chartReq" runat="server" />
        <igchart:UltraChart ID="chartReq2" runat="server" OnChartDataClicked="chartReq2_ChartDataClicked" />
        <igchart:UltraChart ID="chartReq3" runat="server" />
        <igchart:UltraChart ID="chartReq4" runat="server" />
        <igl:WebDropDown ID="ddReqClass" runat="server" />
        <igl:WebDropDown ID="ddReqClass2" runat="server" />
        <igl:WebDropDown ID="ddReqClass3" runat="server" />
        <igl:WebDropDown ID="ddReqClass4" runat="server" />
        <igl:WebDropDown ID="ddReqGrpBy" runat="server" OnValueChanged="ddReqGrpBy_ValueChanged" />
        <igl:WebDropDown ID="ddReqGrpBy2" runat="server" OnValueChanged="ddReqGrpBy2_ValueChanged" />
        <igl:WebDropDown ID="ddReqGrpBy3" runat="server" OnValueChanged="ddReqGrpBy3_ValueChanged" />
        <igl:WebDropDown ID="ddReqGrpBy4" runat="server" OnValueChanged="ddReqGrpBy4_ValueChanged" />
        <ignav:WebExplorerBar ID="ebMain" runat="server" />
        <asp:Label ID="lbReqClass" runat="server" />
        <asp:Label ID="lbReqClass2" runat="server" />
        <asp:Label ID="lbReqClass3" runat="server" />
        <asp:Label ID="lbReqClass4" runat="server" />
        <asp:Label ID="lbReqGrpBy" runat="server" />
        <asp:Label ID="lbReqGrpBy2" runat="server" />
        <asp:Label ID="lbReqGrpBy3" runat="server" />
        <asp:Label ID="lbReqGrpBy4" runat="server" />
    </form>
</body>
</html>
