<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportMngLayout" %>
<%@ Register Assembly="Infragistics.WebUI.UltraWebChart" Namespace="Infragistics.WebUI.UltraWebChart" TagPrefix="x8" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="imgGridSwitch4" runat="server" />
        <x8:UltraChart ID="radChartResults" runat="server" />
        <x3:RadGrid ID="radGridResults" runat="server" />
        <asp:TextBox ID="textColNameH" runat="server" />
        <asp:TextBox ID="textColWidthH" runat="server" />
        <asp:TextBox ID="textHeightH" runat="server" />
        <asp:TextBox ID="textMoveColH" runat="server" />
        <asp:TextBox ID="textTargetIndexH" runat="server" />
        <asp:TextBox ID="textWidthH" runat="server" />
    </form>
</body>
</html>
