<%@ Page Language="C#" AutoEventWireup="true" Inherits="EProblemTake" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p>Do you wish to take assignment of this Problem?</p>
        <asp:Button ID="btnTake" runat="server" Text="Take" OnClick="btnTake_Click" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
