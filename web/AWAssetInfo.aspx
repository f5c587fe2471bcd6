<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbType" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbMake" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="lbModel" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="lbTag" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:Label ID="lbSN" runat="server" />
        <asp:Panel ID="pnlSummary" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="lbIPAddr" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:Label ID="lbMacAddr" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:Label ID="lbDomain" runat="server" />
        <asp:Panel ID="pnlNetInfo" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="lbLastAudit" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:Label ID="lbScannerType" runat="server" />
        <asp:Panel ID="pnlAuditInfo" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:Label ID="lbFamily" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:Label ID="lbExtendedName" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:Label ID="lbProductID" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:Label ID="lbCDKey" runat="server" />
        <asp:Panel ID="pnlOSInfo" runat="server" />
        <x0:WebDataGrid ID="dgReq" runat="server" />
        <x1:WebTab ID="tabAssetInfo" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
