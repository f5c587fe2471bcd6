<%@ Page Language="C#" AutoEventWireup="true" Inherits="EChgComment" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.DataSourceControls" TagPrefix="x5" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:HyperLink ID="hlAdd" runat="server" Text="Add" />
        <x5:WebHierarchicalDataSource ID="hds" runat="server">
            <DataViews>
                <x5:DataView ID="dvMain" />
                <x5:DataView ID="dvDetail" />
            </DataViews>
            <DataRelations>
                <x5:DataRelation ParentDataViewID="dvMain" ChildDataViewID="dvDetail" ParentColumns="sys_comment_id" ChildColumns="sys_comment_id" />
            </DataRelations>
        </x5:WebHierarchicalDataSource>
        <x0:WebHierarchicalDataGrid ID="hdgData" runat="server" AutoGenerateColumns="false" AutoGenerateBands="false" InitialDataBindDepth="0" DataKeyFields="sys_comment_id" OnRowIslandsPopulated="hdgData_RowIslandsPopulated">
            <Columns>
                <x0:TemplateDataField Key="Subject"><Header Text="Subject" />
                    <ItemTemplate><a href='<%# GetURL(Eval("sys_comment_id")) %>'><%# Eval("sys_commentsubject") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="Date" DataFieldName="sys_commentdate"><Header Text="Date" /></x0:BoundDataField>
                <x0:TemplateDataField Key="Author"><Header Text="Author" />
                    <ItemTemplate><%# GetAuthor(Eval("sys_comment_user"), Eval("sys_comment_euser")) %></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Delete"><Header Text="" />
                    <ItemTemplate><asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" Visible='<%# GetDelete() %>' CommandArgument='<%# Eval("sys_comment_id") %>' OnClick="btnDel_Click" /></ItemTemplate></x0:TemplateDataField>
            </Columns>
            <Bands>
                <x0:Band Key="Detail" DataMember="dvDetail" AutoGenerateColumns="false" DataKeyFields="sys_comment_id">
                    <Columns>
                        <x0:TemplateDataField Key="Comment"><Header Text="Comment" />
                            <ItemTemplate><%# Eval("sys_comment") %></ItemTemplate></x0:TemplateDataField>
                    </Columns>
                </x0:Band>
            </Bands>
        </x0:WebHierarchicalDataGrid>
    </form>
</body>
</html>
