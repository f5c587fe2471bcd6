<%@ Page Language="C#" AutoEventWireup="true" Inherits="EReqComment" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:HyperLink ID="hlAdd" runat="server" Text="Add" ImageUrl="Application_Images/16x16/add_icon_16px.png" />
        <igds:WebHierarchicalDataSource ID="hds" runat="server">
            <DataViews>
                <igds:DataView ID="dvComment" />
                <igds:DataView ID="dvCommentText" />
            </DataViews>
        </igds:WebHierarchicalDataSource>
        <igg:WebHierarchicalDataGrid ID="hdgData" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_comment_id">
            <Columns>
                <igg:TemplateDataField Key="sys_commentsubject">
                    <Header Text="Subject" />
                    <ItemTemplate><asp:HyperLink ID="hlComment" runat="server" Text='<%# Eval("sys_commentsubject") %>' NavigateUrl='<%# GetURL(Eval("sys_comment_id")) %>' /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_commentdate">
                    <Header Text="Date" />
                    <ItemTemplate><%# Eval("sys_commentdate") %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Author">
                    <Header Text="Author" />
                    <ItemTemplate><%# GetAuthor(Eval("sys_comment_user"), Eval("sys_comment_euser")) %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" Visible='<%# GetDelete() %>' CommandArgument='<%# Eval("sys_comment_id") %>' OnClick="btnDel_Click" /></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebHierarchicalDataGrid>
    </form>
</body>
</html>
