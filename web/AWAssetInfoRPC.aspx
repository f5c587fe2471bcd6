<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetInfoRPC" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dgChg" runat="server" />
        <igg:WebDataGrid ID="dgProblem" runat="server" />
        <igg:WebDataGrid ID="dgReq" runat="server" />
        <asp:Label ID="lbCDKey" runat="server" />
        <asp:Label ID="lbDomain" runat="server" />
        <asp:Label ID="lbExtendedName" runat="server" />
        <asp:Label ID="lbFamily" runat="server" />
        <asp:Label ID="lbIPAddr" runat="server" />
        <asp:Label ID="lbLastAudit" runat="server" />
        <asp:Label ID="lbMacAddr" runat="server" />
        <asp:Label ID="lbMake" runat="server" />
        <asp:Label ID="lbModel" runat="server" />
        <asp:Label ID="lbProductID" runat="server" />
        <asp:Label ID="lbSN" runat="server" />
        <asp:Label ID="lbScannerType" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbTag" runat="server" />
        <asp:Label ID="lbType" runat="server" />
        <asp:Panel ID="pnlOSInfo" runat="server" />
        <ig:WebTab ID="tabAssetInfo" runat="server" />
    </form>
</body>
</html>
