<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeCommentInline" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" Text="Add" /> <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <igds:WebHierarchicalDataSource ID="hds" runat="server">
            <DataViews>
                <igds:DataView ID="dvMain" />
                <igds:DataView ID="dvDetail" />
            </DataViews>
            <DataRelations>
                <igds:DataRelation ParentDataViewID="dvMain" ChildDataViewID="dvDetail" ParentColumns="sys_comment_id" ChildColumns="sys_comment_id" />
            </DataRelations>
        </igds:WebHierarchicalDataSource>
        <iggrid:WebHierarchicalDataGrid ID="hdgData" runat="server" DataKeyFields="sys_comment_id" OnRowIslandsPopulated="hdgData_RowIslandsPopulated"></iggrid:WebHierarchicalDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:TextBox ID="textNameH" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
    </form>
</body>
</html>
