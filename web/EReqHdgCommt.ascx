<%@ Control Language="C#" AutoEventWireup="true" Inherits="EReqHdgCommt" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<igds:WebHierarchicalDataSource ID="hdsCommnt" runat="server">
    <DataViews>
        <igds:DataView ID="dvCommntHdg" />
        <igds:DataView ID="dvCommntBody" />
    </DataViews>
    <DataRelations>
        <igds:DataRelation ParentDataViewID="dvCommntHdg" ParentColumns="sys_comment_id" ChildDataViewID="dvCommntBody" ChildColumns="sys_comment_id" />
    </DataRelations>
</igds:WebHierarchicalDataSource>
<igg:WebHierarchicalDataGrid ID="hdgCommntData" runat="server" AutoGenerateColumns="false" AutoGenerateBands="false" DataKeyFields="sys_comment_id" OnRowIslandsPopulated="hdgData_RowIslandsPopulated">
    <Columns>
        <igg:BoundDataField Key="sys_commentdate" DataFieldName="sys_commentdate"><Header Text="Date" /></igg:BoundDataField>
        <igg:TemplateDataField Key="sys_commentsubject"><Header Text="Subject" /><ItemTemplate><a href="<%# GetCommntUrl(Eval("sys_comment_id")) %>"><%# Eval("sys_commentsubject") %></a></ItemTemplate></igg:TemplateDataField>
        <igg:TemplateDataField Key="author"><Header Text="Author" /><ItemTemplate><%# GetCommntAuthor(Eval("sys_comment_user"), Eval("sys_comment_euser")) %></ItemTemplate></igg:TemplateDataField>
        <igg:TemplateDataField Key="visible"><Header Text="Visible" /><ItemTemplate><%# GetCommntVisibleText(Eval("sys_visible_euser")) %></ItemTemplate></igg:TemplateDataField>
    </Columns>
    <Bands>
        <igg:Band Key="dvCommntBody" DataMember="dvCommntBody" DataKeyFields="sys_comment_id" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField Key="sys_comment" DataFieldName="sys_comment"><Header Text="Comment" /></igg:BoundDataField>
            </Columns>
        </igg:Band>
    </Bands>
</igg:WebHierarchicalDataGrid>
