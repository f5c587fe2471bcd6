<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGCompanyMail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <table>
            <tr><td>POP3 server</td><td><asp:TextBox ID="inemailpopserver" runat="server" /></td></tr>
            <tr><td>POP3 user</td><td><asp:TextBox ID="inemailpopusr" runat="server" /></td></tr>
            <tr><td>POP3 password</td><td><asp:TextBox ID="inemailpoppwd" runat="server" /></td></tr>
            <tr><td>POP3 port</td><td><asp:TextBox ID="inemailpopport" runat="server" /></td></tr>
            <tr><td>POP3 SSL (true/false)</td><td><asp:TextBox ID="inemailpopssl" runat="server" /></td></tr>
            <tr><td>SMTP server</td><td><asp:TextBox ID="outemailsmtpserver" runat="server" /></td></tr>
            <tr><td>SMTP port</td><td><asp:TextBox ID="outemailsmtpport" runat="server" /></td></tr>
            <tr><td>SMTP user</td><td><asp:TextBox ID="outemailsmtpuser" runat="server" /></td></tr>
            <tr><td>From address</td><td><asp:TextBox ID="outemailaddr" runat="server" /></td></tr>
            <tr><td>SMTP password</td><td><asp:TextBox ID="outemailsmtppass" runat="server" /></td></tr>
            <tr><td>Reply address</td><td><asp:TextBox ID="outemailrpladdr" runat="server" /></td></tr>
            <tr><td>Display name</td><td><asp:TextBox ID="outemaildispname" runat="server" /></td></tr>
            <tr><td>SMTP SSL (true/false)</td><td><asp:TextBox ID="outemailssl" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" />
        <p><asp:HyperLink ID="hlAlt" runat="server" Text="Alternative email settings" /></p>
    </form>
</body>
</html>
