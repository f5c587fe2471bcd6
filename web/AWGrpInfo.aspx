<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWGrpInfo" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField Key="LOCATIONNAME" DataFieldName="LOCATIONNAME"><Header Text="Location" /></igg:BoundDataField>
                <igg:TemplateDataField Key="_NAME"><Header Text="Asset" /><ItemTemplate><a href="AWAssetInfo.aspx?AssetID=<%# Eval("_ASSETID") %>"><%# Eval("_NAME") %></a></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="_ASSETTYPENAME" DataFieldName="_ASSETTYPENAME"><Header Text="Type" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
    </form>
</body>
</html>
