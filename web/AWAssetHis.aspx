<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetHis" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="_AUDITTRAILID">
            <Columns>
                <igg:TemplateDataField Key="_DATETIME">
                    <Header Text="Date" />
                    <ItemTemplate><%# Eval("_DATETIME") %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Type">
                    <Header Text="Type" />
                    <ItemTemplate><%# GetTypeDescription(((Infragistics.Web.UI.TemplateContainer)Container).DataItem) %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="_CATEGORY">
                    <Header Text="Category" />
                    <ItemTemplate><%# Eval("_CATEGORY") %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="_NAME">
                    <Header Text="Item" />
                    <ItemTemplate><%# Eval("_NAME") %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="_OLDVALUE">
                    <Header Text="Old Value" />
                    <ItemTemplate><%# Eval("_OLDVALUE") %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="_NEWVALUE">
                    <Header Text="New Value" />
                    <ItemTemplate><%# Eval("_NEWVALUE") %></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
    </form>
</body>
</html>
