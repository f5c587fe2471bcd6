<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysEmailCDO" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSendEmail" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlPendingInEMails" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbPopMsg" runat="server" />
        <asp:RadioButton ID="rbCDO" runat="server" GroupName="opt" Text="CDO" />
        <asp:RadioButton ID="rbSMTPPop3" runat="server" GroupName="opt" Text="SMTP / POP3" />
        <asp:RadioButton ID="rbWebDAV" runat="server" GroupName="opt" Text="WebDAV" />
        <asp:TextBox ID="tbDropFolder" runat="server" />
        <asp:TextBox ID="tbExchangeURL" runat="server" />
        <asp:TextBox ID="tbFromAddress" runat="server" />
        <asp:TextBox ID="tbFromEmailWebDAV" runat="server" />
        <asp:TextBox ID="tbPassword" runat="server" />
        <asp:TextBox ID="tbToEmail" runat="server" />
        <asp:TextBox ID="tbUserName" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
        <asp:Button ID="lbTestIncoming" runat="server" Text="lbTestIncoming" OnClick="lbTestIncoming_Click" />
        <asp:Button ID="lbTestWebDAVIncoming" runat="server" Text="lbTestWebDAVIncoming" OnClick="lbTestWebDAVIncoming_Click" />
        <asp:ImageButton ID="btnTestSend" runat="server" AlternateText="TestSend" OnClick="btnTestSend_Click" />
    </form>
</body>
</html>
