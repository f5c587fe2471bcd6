<%@ Page Language="C#" AutoEventWireup="true" Inherits="SrchList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:PlaceHolder ID="phFields" runat="server" />
           <asp:PlaceHolder ID="phFixed" runat="server">ID <asp:TextBox ID="tbxId" runat="server" Width="80px" />
           Contains <asp:TextBox ID="tbxText" runat="server" /></asp:PlaceHolder>
           <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /></p>
        <p><asp:Label ID="lbCount" runat="server" /></p>
        <asp:PlaceHolder ID="phList" runat="server" />
    </form>
</body>
</html>
