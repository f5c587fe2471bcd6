<%@ Page Language="C#" AutoEventWireup="true" Inherits="Trn2Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">if (top != self) top.location.href = self.location.href;</script>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="lbTTL" runat="server" /></p>
        <p><asp:HyperLink ID="hlLink" runat="server" Target="_top">Login</asp:HyperLink></p>
    </form>
</body>
</html>
