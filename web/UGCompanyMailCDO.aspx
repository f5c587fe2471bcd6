<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGCompanyMailCDO" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
    function ShowSendEmail() { document.getElementById('<%=dialogSendEmail.ClientID%>').style.display = ''; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:HyperLink ID="hlDefault" runat="server" Text="Default E-mail Settings" />
        <asp:HyperLink ID="hlPendingEMails" runat="server" Text="Pending Outgoing E-mails" />
        <p><asp:RadioButton ID="rbSMTPPop3" runat="server" GroupName="method" Text="SMTP / POP3 (default settings)" /></p>
        <p><asp:RadioButton ID="rbCDO" runat="server" GroupName="method" Text="CDO" /><br />
            Drop Folder <asp:TextBox ID="tbDropFolder" runat="server" />
            <asp:LinkButton ID="lbTestIncoming" runat="server" Text="Test Incoming" OnClick="lbTestIncoming_Click" /><br />
            Reply Address <asp:TextBox ID="tbFromAddress" runat="server" />
            <a href="javascript:ShowSendEmail()">Test Outgoing</a></p>
        <p><asp:RadioButton ID="rbWebDAV" runat="server" GroupName="method" Text="WebDAV" /><br />
            Exchange Server URL <asp:TextBox ID="tbExchangeURL" runat="server" /><br />
            User Name <asp:TextBox ID="tbUserName" runat="server" /><br />
            Password <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /><br />
            Email Account <asp:TextBox ID="tbFromEmailWebDAV" runat="server" />
            <asp:LinkButton ID="lbTestWebDAVIncoming" runat="server" Text="Test Incoming" OnClick="lbTestWebDAVIncoming_Click" /></p>
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" /><br />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" ToolTip="Back" OnClick="imgBack_Click" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <ig:WebDialogWindow ID="dialogSendEmail" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Send Test E-mail" />
            <ContentPane><Template>
                Send to <asp:TextBox ID="tbToEmail" runat="server" />
                <asp:ImageButton ID="btnTestSend" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Send" ToolTip="Send" OnClick="btnTestSend_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane><Template><asp:Label ID="lbPopMsg" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
