<%@ Page Language="C#" AutoEventWireup="true" Inherits="EChgComment" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.DataSourceControls" TagPrefix="x5" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x0:WebHierarchicalDataGrid ID="hdgData" runat="server" AutoGenerateColumns="false" AutoGenerateBands="false" DataKeyFields="sys_comment_id" OnRowIslandsPopulated="hdgData_RowIslandsPopulated">
            <Columns>
                <x0:TemplateDataField Key="sys_commentsubject"><Header Text="Subject" /><ItemTemplate><asp:HyperLink ID="hlSubject" runat="server" NavigateUrl='<%# GetURL(DataBinder.Eval(Container, "DataItem.Item.sys_comment_id")) %>' Text='<%# DataBinder.Eval(Container, "DataItem.Item.sys_commentsubject") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="sys_commentdate" DataFieldName="sys_commentdate"><Header Text="Date" /></x0:BoundDataField>
                <x0:TemplateDataField Key="Author"><Header Text="Author" /><ItemTemplate><%# GetAuthor(DataBinder.Eval(Container, "DataItem.Item.sys_comment_user"), DataBinder.Eval(Container, "DataItem.Item.sys_comment_euser")) %></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Visible"><Header Text="Visible" /><ItemTemplate><%# GetVisibleText(DataBinder.Eval(Container, "DataItem.Item.sys_visible_euser")) %></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Delete"><ItemTemplate><asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" Visible='<%# GetDelete() %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.Item.sys_comment_id") %>' /></ItemTemplate></x0:TemplateDataField>
            </Columns>
            <Bands>
                <x0:Band DataMember="dvDetail" Key="Detail" AutoGenerateColumns="false" DataKeyFields="sys_comment_id">
                    <Columns>
                        <x0:BoundDataField Key="sys_comment" DataFieldName="sys_comment"><Header Text="Comment" /></x0:BoundDataField>
                    </Columns>
                </x0:Band>
            </Bands>
        </x0:WebHierarchicalDataGrid>
        <x5:WebHierarchicalDataSource ID="hds" runat="server">
            <DataViews>
                <x5:DataView ID="dvComment" />
                <x5:DataView ID="dvDetail" />
            </DataViews>
            <DataRelations>
                <x5:DataRelation ParentDataViewID="dvComment" ChildDataViewID="dvDetail" ParentColumns="sys_comment_id" ChildColumns="sys_comment_id" />
            </DataRelations>
        </x5:WebHierarchicalDataSource>
        <asp:HyperLink ID="hlAdd" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
