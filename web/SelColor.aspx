<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelColor" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadColorPicker ID="RadColorPicker1" runat="server"></telerik:RadColorPicker>
    </form>
</body>
</html>
