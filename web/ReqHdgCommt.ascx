<%@ Control Language="C#" AutoEventWireup="true" Inherits="ReqHdgCommt" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
    <igds:WebHierarchicalDataSource ID="hdsCommnt" runat="server">
        <DataViews>
            <igds:DataView ID="dvMain" />
            <igds:DataView ID="dvDetail" />
        </DataViews>
        <DataRelations>
            <igds:DataRelation ParentDataViewID="dvMain" ParentColumns="sys_comment_id" ChildDataViewID="dvDetail" ChildColumns="sys_comment_id" />
        </DataRelations>
    </igds:WebHierarchicalDataSource>
    <igg:WebHierarchicalDataGrid ID="hdgCommntData" runat="server" AutoGenerateColumns="false" OnRowIslandsPopulated="hdgData_RowIslandsPopulated">
        <Columns>
            <igg:TemplateDataField Key="sys_commentsubject">
                <Header Text="Subject" />
                <ItemTemplate><a href="<%# GetCommntUrl(DataBinder.Eval(DataBinder.GetDataItem(Container) is Infragistics.Web.UI.DataSourceControls.WebHierarchyData ? ((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)DataBinder.GetDataItem(Container)).Item : DataBinder.GetDataItem(Container), "sys_comment_id")) %>"><%# HttpUtility.HtmlEncode(DataBinder.Eval(DataBinder.GetDataItem(Container) is Infragistics.Web.UI.DataSourceControls.WebHierarchyData ? ((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)DataBinder.GetDataItem(Container)).Item : DataBinder.GetDataItem(Container), "sys_commentsubject")) %></a></ItemTemplate>
            </igg:TemplateDataField>
            <igg:TemplateDataField Key="sys_commentdate">
                <Header Text="Date" />
                <ItemTemplate><%# HttpUtility.HtmlEncode(DataBinder.Eval(DataBinder.GetDataItem(Container) is Infragistics.Web.UI.DataSourceControls.WebHierarchyData ? ((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)DataBinder.GetDataItem(Container)).Item : DataBinder.GetDataItem(Container), "sys_commentdate")) %></ItemTemplate>
            </igg:TemplateDataField>
            <igg:TemplateDataField Key="sys_comment_user">
                <Header Text="Author" />
                <ItemTemplate><%# HttpUtility.HtmlEncode(GetCommntAuthor(DataBinder.Eval(DataBinder.GetDataItem(Container) is Infragistics.Web.UI.DataSourceControls.WebHierarchyData ? ((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)DataBinder.GetDataItem(Container)).Item : DataBinder.GetDataItem(Container), "sys_comment_user"), DataBinder.Eval(DataBinder.GetDataItem(Container) is Infragistics.Web.UI.DataSourceControls.WebHierarchyData ? ((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)DataBinder.GetDataItem(Container)).Item : DataBinder.GetDataItem(Container), "sys_comment_euser"))) %></ItemTemplate>
            </igg:TemplateDataField>
            <igg:TemplateDataField Key="sys_visible_euser">
                <Header Text="Visible" />
                <ItemTemplate><%# GetCommntVisibleText(DataBinder.Eval(DataBinder.GetDataItem(Container) is Infragistics.Web.UI.DataSourceControls.WebHierarchyData ? ((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)DataBinder.GetDataItem(Container)).Item : DataBinder.GetDataItem(Container), "sys_visible_euser")) %></ItemTemplate>
            </igg:TemplateDataField>
        </Columns>
    </igg:WebHierarchicalDataGrid>
