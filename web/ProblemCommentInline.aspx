<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCommentInline" %>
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
        <iggrid:WebHierarchicalDataGrid ID="hdgData" runat="server" AutoGenerateColumns="false" AutoGenerateBands="false" DataKeyFields="sys_comment_id" OnRowIslandsPopulated="hdgData_RowIslandsPopulated">
            <Columns>
                <iggrid:TemplateDataField Key="Subject"><Header Text="Subject" />
                    <ItemTemplate><a target="_parent" href='<%# GetURL(Eval("sys_comment_id")) %>'><%# Eval("sys_commentsubject") %></a></ItemTemplate></iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="Date" DataFieldName="sys_commentdate"><Header Text="Date" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Author"><Header Text="Author" />
                    <ItemTemplate><%# GetAuthor(Eval("sys_comment_user"), Eval("sys_comment_euser")) %></ItemTemplate></iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Visible"><Header Text="Visible" />
                    <ItemTemplate><%# GetVisibleText(Eval("sys_visible_euser")) %></ItemTemplate></iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Comment"><Header Text="Comment" />
                    <ItemTemplate><%# Eval("sys_comment") %></ItemTemplate></iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Delete"><Header Text="" />
                    <ItemTemplate><a href="#" onclick="if (confirm('Delete this item?')) { document.getElementById('textNameH').value='<%# Eval("sys_comment_id") %>'; document.getElementById('btnDel').click(); } return false;">Delete</a></ItemTemplate></iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebHierarchicalDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none"><asp:TextBox ID="textNameH" runat="server" /></div>
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
    </form>
</body>
</html>
