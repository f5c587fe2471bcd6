<%@ Control Language="C#" AutoEventWireup="true" Inherits="EProblemHdgCommt" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<igds:WebHierarchicalDataSource ID="hdsCommnt" runat="server">
    <DataViews>
        <igds:DataView ID="dvMain" />
        <igds:DataView ID="dvDetail" />
    </DataViews>
    <DataRelations>
        <igds:DataRelation ParentDataViewID="dvMain" ChildDataViewID="dvDetail" ParentColumns="sys_comment_id" ChildColumns="sys_comment_id" />
    </DataRelations>
</igds:WebHierarchicalDataSource>
<igg:WebHierarchicalDataGrid ID="hdgCommntData" runat="server" AutoGenerateColumns="false" AutoGenerateBands="false" DataKeyFields="sys_comment_id" OnRowIslandsPopulated="hdgData_RowIslandsPopulated">
    <Columns>
        <igg:TemplateDataField Key="Subject"><Header Text="Subject" />
            <ItemTemplate><a href='<%# GetCommntUrl(Eval("sys_comment_id")) %>'><%# Eval("sys_commentsubject") %></a></ItemTemplate></igg:TemplateDataField>
        <igg:BoundDataField Key="Date" DataFieldName="sys_commentdate"><Header Text="Date" /></igg:BoundDataField>
        <igg:TemplateDataField Key="Author"><Header Text="Author" />
            <ItemTemplate><%# GetCommntAuthor(Eval("sys_comment_user"), Eval("sys_comment_euser")) %></ItemTemplate></igg:TemplateDataField>
        <igg:TemplateDataField Key="Visible"><Header Text="Visible" />
            <ItemTemplate><%# GetCommntVisibleText(Eval("sys_visible_euser")) %></ItemTemplate></igg:TemplateDataField>
    </Columns>
    <Bands>
        <igg:Band Key="Detail" DataMember="dvDetail" AutoGenerateColumns="false" DataKeyFields="sys_comment_id">
            <Columns>
                <igg:TemplateDataField Key="Comment"><Header Text="Comment" />
                    <ItemTemplate><%# Eval("sys_comment") %></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:Band>
    </Bands>
</igg:WebHierarchicalDataGrid>
