<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqComment" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:HyperLink ID="hlBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" Text="Back" />
        <asp:HiddenField ID="hdexpandall" runat="server" />
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="javascript:void(0)" Text="Expand All" />
        <asp:HyperLink ID="hlAdd" runat="server" Text="Add" />
        <igds:WebHierarchicalDataSource ID="hds" runat="server">
            <DataViews>
                <igds:DataView ID="dvMain" />
                <igds:DataView ID="dvDetail" />
            </DataViews>
            <DataRelations>
                <igds:DataRelation ParentDataViewID="dvMain" ChildDataViewID="dvDetail" ParentColumns="sys_comment_id" ChildColumns="sys_comment_id" />
            </DataRelations>
        </igds:WebHierarchicalDataSource>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <igg:WebHierarchicalDataGrid ID="hdgData" runat="server" AutoGenerateColumns="false" AutoGenerateBands="false" DataKeyFields="sys_comment_id" OnRowIslandsPopulated="hdgData_RowIslandsPopulated">
            <Columns>
                <igg:TemplateDataField Key="Subject"><Header Text="Subject" />
                    <ItemTemplate><a href='<%# GetURL(Eval("sys_comment_id")) %>'><%# Eval("sys_commentsubject") %></a></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="Date" DataFieldName="sys_commentdate"><Header Text="Date" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Author"><Header Text="Author" />
                    <ItemTemplate><%# GetAuthor(Eval("sys_comment_user"), Eval("sys_comment_euser")) %></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="Visible"><Header Text="Visible" />
                    <ItemTemplate><%# GetVisibleText(Eval("sys_visible_euser")) %></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete"><Header Text="Delete" />
                    <ItemTemplate><asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" Visible='<%# GetDelete() %>' CommandArgument='<%# Eval("sys_comment_id") %>' OnClick="btnDel_Click" /></ItemTemplate></igg:TemplateDataField>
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
        </ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
