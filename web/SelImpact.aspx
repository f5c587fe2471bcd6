<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelImpact" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlClear" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" />
    </form>
</body>
</html>
