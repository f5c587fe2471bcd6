<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAuto" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlLink" runat="server" NavigateUrl="login.aspx">Login</asp:HyperLink>
        <asp:Label ID="lbMsg" runat="server" />
    </form>
</body>
</html>
