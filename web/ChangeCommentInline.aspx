<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeCommentInline" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <iggrid:WebHierarchicalDataGrid ID="hdgData" runat="server" OnRowIslandsPopulated="hdgData_RowIslandsPopulated"></iggrid:WebHierarchicalDataGrid>
        <igds:WebHierarchicalDataSource ID="hds" runat="server"></igds:WebHierarchicalDataSource>
        <asp:TextBox ID="textNameH" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
