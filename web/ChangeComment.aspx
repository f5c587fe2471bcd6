<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeComment" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebHierarchicalDataGrid ID="hdgData" runat="server" OnRowIslandsPopulated="hdgData_RowIslandsPopulated" />
        <igds:WebHierarchicalDataSource ID="hds" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
