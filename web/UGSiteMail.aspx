<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGSiteMail" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label16" runat="server" Text="Incoming Email" />
        <asp:RadioButton ID="radioPOP3" runat="server" GroupName="inemailmethod" AutoPostBack="true" OnCheckedChanged="radioPOP3_CheckedChanged" Text="POP3" />
        <asp:RadioButton ID="radioIMAP" runat="server" GroupName="inemailmethod" AutoPostBack="true" OnCheckedChanged="radioIMAP_CheckedChanged" Text="IMAP" /><br />
        <asp:Label ID="Label17" runat="server" Text="POP3 Server" />
        <asp:TextBox ID="textPop3Server" runat="server" />
        <asp:Label ID="Label44" runat="server" Text="Port" />
        <asp:TextBox ID="textPop3Port" runat="server" /><br />
        <asp:Label ID="Label18" runat="server" Text="Account" />
        <asp:TextBox ID="textPop3Account" runat="server" />
        <asp:Label ID="lbSSL" runat="server" Text="SSL" />
        <asp:CheckBox ID="checkPop3SSL" runat="server" /><br />
        <asp:Label ID="Label19" runat="server" Text="Password" />
        <asp:TextBox ID="textPop3Pass" runat="server" />
        <asp:LinkButton ID="lbTestIncoming" runat="server" OnClick="lbTestIncoming_Click" Text="Test Incoming" />
        <asp:Panel ID="pnlPOP3" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="IMAP Server" />
        <asp:TextBox ID="tbIMAPServer" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="Port" />
        <asp:TextBox ID="tbIMAPPort" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Account" />
        <asp:TextBox ID="tbIMAPAccount" runat="server" />
        <asp:Label ID="Label8" runat="server" Text="SSL" />
        <asp:CheckBox ID="chkIMAPSSL" runat="server" /><br />
        <asp:Label ID="Label9" runat="server" Text="Password" />
        <asp:TextBox ID="tbIMAPPass" runat="server" />
        <asp:Label ID="Label10" runat="server" Text="Mailbox" />
        <asp:TextBox ID="tbIMAPMailbox" runat="server" />
        <asp:LinkButton ID="lbTestIMAP" runat="server" OnClick="lbTestIMAP_Click" Text="Test Incoming" />
        <asp:Panel ID="pnlIMAP" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="Label46" runat="server" />
        <asp:Label ID="Label43" runat="server" Text="SMTP Server" />
        <asp:TextBox ID="textSMTPServer" runat="server" />
        <asp:Label ID="Label45" runat="server" Text="Port" />
        <asp:TextBox ID="textSMTPPort" runat="server" /><br />
        <asp:Label ID="Label47" runat="server" Text="User Name" />
        <asp:TextBox ID="textSMTPUser" runat="server" />
        <asp:Label ID="Label48" runat="server" Text="From Address" />
        <asp:TextBox ID="textSMTPEmail" runat="server" /><br />
        <asp:Label ID="Label49" runat="server" Text="Password" />
        <asp:TextBox ID="textSMTPPass" runat="server" />
        <asp:Label ID="Label50" runat="server" Text="Reply Address" />
        <asp:TextBox ID="textSMTPRplyEmail" runat="server" /><br />
        <asp:Label ID="Label51" runat="server" Text="Display Name" />
        <asp:TextBox ID="textSMTPDispName" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="SSL" />
        <asp:CheckBox ID="chkSMTPSSL" runat="server" />
        <asp:LinkButton ID="lbTestOutgoing" runat="server" Text="Test Outgoing" OnClientClick="document.getElementById('dialogSendEmail').style.display='';return false;" /><br />
        <asp:Label ID="lbImpEmailReq" runat="server" />
        <igl:WebDropDown ID="ddImpEmailReq" runat="server" /><br />
        <asp:Label ID="lbImpEmailComm" runat="server" />
        <igl:WebDropDown ID="ddImpEmailComm" runat="server" /><br />
        <asp:HyperLink ID="hlPendingEMails" runat="server" Text="Pending Outgoing E-mails" />
        <asp:HyperLink ID="hlPendingInEMails" runat="server" Text="Pending Incoming E-mails" /><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" />
        <asp:HyperLink ID="hlCDO" runat="server" Text="Alternative email settings" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbPopMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSendEmail" runat="server"><ContentPane><Template>
            <asp:Label ID="Label4" runat="server" Text="Send to" />
            <asp:TextBox ID="tbToEmail" runat="server" />
            <asp:ImageButton ID="btnTestSend" runat="server" OnClick="btnTestSend_Click" AlternateText="Send" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" ToolTip="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
