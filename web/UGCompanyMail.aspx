<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGCompanyMail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        POP3 server <asp:TextBox ID="inemailpopserver" runat="server" /><br />
        POP3 user <asp:TextBox ID="inemailpopusr" runat="server" /><br />
        POP3 password <asp:TextBox ID="inemailpoppwd" runat="server" /><br />
        POP3 port <asp:TextBox ID="inemailpopport" runat="server" /><br />
        POP3 SSL (true/false) <asp:TextBox ID="inemailpopssl" runat="server" /><br />
        SMTP server <asp:TextBox ID="outemailsmtpserver" runat="server" /><br />
        SMTP port <asp:TextBox ID="outemailsmtpport" runat="server" /><br />
        SMTP user <asp:TextBox ID="outemailsmtpuser" runat="server" /><br />
        From address <asp:TextBox ID="outemailaddr" runat="server" /><br />
        SMTP password <asp:TextBox ID="outemailsmtppass" runat="server" /><br />
        Reply address <asp:TextBox ID="outemailrpladdr" runat="server" /><br />
        Display name <asp:TextBox ID="outemaildispname" runat="server" /><br />
        SMTP SSL (true/false) <asp:TextBox ID="outemailssl" runat="server" /><br />
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" />
        <p><asp:HyperLink ID="hlAlt" runat="server" Text="Alternative email settings" /></p>
    </form>
</body>
</html>
