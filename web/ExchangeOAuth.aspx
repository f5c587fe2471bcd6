<%@ Page Language="C#" AutoEventWireup="true" Inherits="ExchangeOAuth" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3>Exchange Online Settings</h3>
        <table>
            <tr><td>Client ID</td><td><asp:TextBox ID="textclientid" runat="server" /></td></tr>
            <tr><td>Tenant ID</td><td><asp:TextBox ID="texttenantid" runat="server" /></td></tr>
            <tr><td>Client secret</td><td><asp:TextBox ID="textclientsecret" runat="server" /></td></tr>
            <tr><td>Mailbox</td><td><asp:TextBox ID="textexchangeusername" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
