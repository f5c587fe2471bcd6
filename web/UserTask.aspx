<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserTask" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="lbCount" runat="server" /> <asp:HyperLink ID="hlNew" runat="server" Text="New Task" Visible="false" /></p>
        <asp:PlaceHolder ID="phList" runat="server" />
    </form>
</body>
</html>
