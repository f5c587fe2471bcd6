<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGEUser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="lbCount" runat="server" /> <a href="EUserInfoUser.aspx">Add</a> <a href="UGEUserSrch.aspx">Search</a></p>
        <asp:PlaceHolder ID="phList" runat="server" />
    </form>
</body>
</html>
