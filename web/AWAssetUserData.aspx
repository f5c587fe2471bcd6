<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetUserData" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="_USERDEFID">
            <Columns>
                <igg:BoundDataField Key="Name" DataFieldName="_NAME"><Header Text="Name" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Type"><Header Text="Type" />
                    <ItemTemplate><%# GetTypeDescription(((Infragistics.Web.UI.TemplateContainer)Container).DataItem) %></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="Value" DataFieldName="_VALUE"><Header Text="Value" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
    </form>
</body>
</html>
