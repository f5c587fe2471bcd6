<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysEmail" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="Label17" runat="server" Text="Incoming Mail (POP3)" />
        <asp:Label ID="Label5" runat="server" Text="Incoming Mail (IMAP)" />
        <asp:CheckBox ID="checkPop3SSL" runat="server" Text="POP3 SSL" />
        <asp:CheckBox ID="chkIMAPSSL" runat="server" Text="IMAP SSL" />
        <asp:CheckBox ID="chkSMTPSSL" runat="server" Text="SMTP SSL" />
        <asp:Label ID="lbImpEmailComm" runat="server" />
        <x2:WebDropDown ID="ddImpEmailComm" runat="server" />
        <asp:Label ID="lbImpEmailReq" runat="server" />
        <x2:WebDropDown ID="ddImpEmailReq" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbPopMsg" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogSendEmail" runat="server" WindowState="Hidden"><ContentPane><Template>
            Send Test E-mail To <asp:TextBox ID="tbToEmail" runat="server" />
            <asp:ImageButton ID="btnTestSend" runat="server" OnClick="btnTestSend_Click" AlternateText="Test Send" />
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:HyperLink ID="hlPendingInEMails" runat="server" Text="Pending Incoming E-mails" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Panel ID="pnlIMAP" runat="server" />
        <asp:Panel ID="pnlPOP3" runat="server" />
        <asp:RadioButton ID="radioIMAP" runat="server" Text="IMAP" OnCheckedChanged="radioIMAP_CheckedChanged" AutoPostBack="true" />
        <asp:RadioButton ID="radioPOP3" runat="server" Text="POP3" OnCheckedChanged="radioPOP3_CheckedChanged" AutoPostBack="true" />
        IMAP Account <asp:TextBox ID="tbIMAPAccount" runat="server" />
        IMAP Mailbox <asp:TextBox ID="tbIMAPMailbox" runat="server" />
        IMAP Password <asp:TextBox ID="tbIMAPPass" runat="server" TextMode="Password" />
        IMAP Port <asp:TextBox ID="tbIMAPPort" runat="server" />
        IMAP Server <asp:TextBox ID="tbIMAPServer" runat="server" />
        POP3 Account <asp:TextBox ID="textPop3Account" runat="server" />
        POP3 Password <asp:TextBox ID="textPop3Pass" runat="server" TextMode="Password" />
        POP3 Port <asp:TextBox ID="textPop3Port" runat="server" />
        POP3 Server <asp:TextBox ID="textPop3Server" runat="server" />
        Display Name <asp:TextBox ID="textSMTPDispName" runat="server" />
        E-mail Address <asp:TextBox ID="textSMTPEmail" runat="server" />
        SMTP Password <asp:TextBox ID="textSMTPPass" runat="server" TextMode="Password" />
        SMTP Port <asp:TextBox ID="textSMTPPort" runat="server" />
        Reply E-mail Address <asp:TextBox ID="textSMTPRplyEmail" runat="server" />
        SMTP Server <asp:TextBox ID="textSMTPServer" runat="server" />
        SMTP User <asp:TextBox ID="textSMTPUser" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" AlternateText="Save" />
        <asp:ImageButton ID="imgBack" runat="server" OnClick="imgBack_Click" AlternateText="Back" />
        <a href="#" onclick="document.getElementById('dialogSendEmail').style.display='';return false;">Test Send</a>
        <asp:LinkButton ID="lbTestIncoming" runat="server" OnClick="lbTestIncoming_Click" Text="Test POP3" />
        <asp:LinkButton ID="lbTestIMAP" runat="server" OnClick="lbTestIMAP_Click" Text="Test IMAP" />
    </form>
</body>
</html>
