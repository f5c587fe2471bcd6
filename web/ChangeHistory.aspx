<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeHistory" %>
<%@ Register TagPrefix="x576" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="x711" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="EPrev" runat="server" />
        <asp:HyperLink ID="Prev" runat="server" />
        <x576:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged" />
        <x711:WebDataGrid ID="dgHistory" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
