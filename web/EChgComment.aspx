<%@ Page Language="C#" AutoEventWireup="true" Inherits="EChgComment" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.DataSourceControls" TagPrefix="x5" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x0:WebHierarchicalDataGrid ID="hdgData" runat="server" />
        <x5:WebHierarchicalDataSource ID="hds" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="btnDel" />
    </form>
</body>
</html>
