<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysEmail" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:CheckBox ID="checkPop3SSL" runat="server" />
        <asp:CheckBox ID="chkIMAPSSL" runat="server" />
        <asp:CheckBox ID="chkSMTPSSL" runat="server" />
        <x2:WebDropDown ID="ddImpEmailComm" runat="server" />
        <x2:WebDropDown ID="ddImpEmailReq" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogSendEmail" runat="server" WindowState="Hidden" />
        <asp:HyperLink ID="hlPendingInEMails" runat="server" />
        <asp:Label ID="lbImpEmailComm" runat="server" />
        <asp:Label ID="lbImpEmailReq" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbPopMsg" runat="server" />
        <asp:Panel ID="pnlIMAP" runat="server" />
        <asp:Panel ID="pnlPOP3" runat="server" />
        <asp:RadioButton ID="radioIMAP" runat="server" OnCheckedChanged="radioIMAP_CheckedChanged" AutoPostBack="true" />
        <asp:RadioButton ID="radioPOP3" runat="server" OnCheckedChanged="radioPOP3_CheckedChanged" AutoPostBack="true" />
        <asp:TextBox ID="tbIMAPAccount" runat="server" />
        <asp:TextBox ID="tbIMAPMailbox" runat="server" />
        <asp:TextBox ID="tbIMAPPass" runat="server" TextMode="Password" />
        <asp:TextBox ID="tbIMAPPort" runat="server" />
        <asp:TextBox ID="tbIMAPServer" runat="server" />
        <asp:TextBox ID="tbToEmail" runat="server" />
        <asp:TextBox ID="textPop3Account" runat="server" />
        <asp:TextBox ID="textPop3Pass" runat="server" TextMode="Password" />
        <asp:TextBox ID="textPop3Port" runat="server" />
        <asp:TextBox ID="textPop3Server" runat="server" />
        <asp:TextBox ID="textSMTPDispName" runat="server" />
        <asp:TextBox ID="textSMTPEmail" runat="server" />
        <asp:TextBox ID="textSMTPPass" runat="server" TextMode="Password" />
        <asp:TextBox ID="textSMTPPort" runat="server" />
        <asp:TextBox ID="textSMTPRplyEmail" runat="server" />
        <asp:TextBox ID="textSMTPServer" runat="server" />
        <asp:TextBox ID="textSMTPUser" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" AlternateText="imgSave" />
        <asp:ImageButton ID="imgBack" runat="server" OnClick="imgBack_Click" AlternateText="imgBack" />
        <asp:ImageButton ID="btnTestSend" runat="server" OnClick="btnTestSend_Click" AlternateText="btnTestSend" />
        <asp:LinkButton ID="lbTestIncoming" runat="server" OnClick="lbTestIncoming_Click" Text="lbTestIncoming" />
        <asp:LinkButton ID="lbTestIMAP" runat="server" OnClick="lbTestIMAP_Click" Text="lbTestIMAP" />
    </form>
</body>
</html>
