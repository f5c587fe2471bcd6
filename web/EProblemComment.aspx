<%@ Page Language="C#" AutoEventWireup="true" Inherits="EProblemComment" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="lbCount" runat="server" /> <asp:HyperLink ID="hlAdd" runat="server" Text="Add" /></p>
        <asp:PlaceHolder ID="phList" runat="server" />
    </form>
</body>
</html>
