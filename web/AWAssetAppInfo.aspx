<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetAppInfo" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:BoundDataField Key="_NAME" DataFieldName="_NAME"><Header Text="Application" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="_PUBLISHER" DataFieldName="_PUBLISHER"><Header Text="Publisher" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="_VERSION" DataFieldName="_VERSION"><Header Text="Version" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="_PRODUCTID" DataFieldName="_PRODUCTID"><Header Text="Product ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="_CDKEY" DataFieldName="_CDKEY"><Header Text="CD Key" /></iggrid:BoundDataField>
            </Columns>
        </iggrid:WebDataGrid>
    </form>
</body>
</html>
