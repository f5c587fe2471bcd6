<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysEmailCDO" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbPopMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSendEmail" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlPendingInEMails" runat="server" Text="Pending Incoming E-mails" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:RadioButton ID="rbCDO" runat="server" GroupName="opt" Text="CDO" />
        <asp:RadioButton ID="rbSMTPPop3" runat="server" GroupName="opt" Text="SMTP / POP3" />
        <asp:RadioButton ID="rbWebDAV" runat="server" GroupName="opt" Text="WebDAV" /><br />
        Drop Folder <asp:TextBox ID="tbDropFolder" runat="server" /><br />
        Exchange Server URL <asp:TextBox ID="tbExchangeURL" runat="server" /><br />
        Reply Email <asp:TextBox ID="tbFromAddress" runat="server" /><br />
        WebDAV Email <asp:TextBox ID="tbFromEmailWebDAV" runat="server" /><br />
        Password <asp:TextBox ID="tbPassword" runat="server" /><br />
        Send To Email <asp:TextBox ID="tbToEmail" runat="server" /><br />
        User Name <asp:TextBox ID="tbUserName" runat="server" /><br />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
        <asp:Button ID="lbTestIncoming" runat="server" Text="Test Incoming" OnClick="lbTestIncoming_Click" />
        <asp:Button ID="lbTestWebDAVIncoming" runat="server" Text="Test WebDAV Incoming" OnClick="lbTestWebDAVIncoming_Click" />
        <asp:ImageButton ID="btnTestSend" runat="server" AlternateText="Test Send" OnClick="btnTestSend_Click" />
    </form>
</body>
</html>
