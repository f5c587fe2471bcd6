<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetAppInfo" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server"></iggrid:WebDataGrid>
    </form>
</body>
</html>
