<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGSiteMail" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <asp:RadioButton ID="radioPOP3" runat="server" GroupName="inemailmethod" AutoPostBack="true" OnCheckedChanged="radioPOP3_CheckedChanged" />
        <asp:RadioButton ID="radioIMAP" runat="server" GroupName="inemailmethod" AutoPostBack="true" OnCheckedChanged="radioIMAP_CheckedChanged" />
        <asp:Label ID="Label17" runat="server" />
        <asp:TextBox ID="textPop3Server" runat="server" />
        <asp:Label ID="Label44" runat="server" />
        <asp:TextBox ID="textPop3Port" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:TextBox ID="textPop3Account" runat="server" />
        <asp:Label ID="lbSSL" runat="server" />
        <asp:CheckBox ID="checkPop3SSL" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <asp:TextBox ID="textPop3Pass" runat="server" />
        <asp:LinkButton ID="lbTestIncoming" runat="server" OnClick="lbTestIncoming_Click" />
        <asp:Panel ID="pnlPOP3" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:TextBox ID="tbIMAPServer" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbIMAPPort" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbIMAPAccount" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:CheckBox ID="chkIMAPSSL" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="tbIMAPPass" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbIMAPMailbox" runat="server" />
        <asp:LinkButton ID="lbTestIMAP" runat="server" OnClick="lbTestIMAP_Click" />
        <asp:Panel ID="pnlIMAP" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="Label46" runat="server" />
        <asp:Label ID="Label43" runat="server" />
        <asp:TextBox ID="textSMTPServer" runat="server" />
        <asp:Label ID="Label45" runat="server" />
        <asp:TextBox ID="textSMTPPort" runat="server" />
        <asp:Label ID="Label47" runat="server" />
        <asp:TextBox ID="textSMTPUser" runat="server" />
        <asp:Label ID="Label48" runat="server" />
        <asp:TextBox ID="textSMTPEmail" runat="server" />
        <asp:Label ID="Label49" runat="server" />
        <asp:TextBox ID="textSMTPPass" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <asp:TextBox ID="textSMTPRplyEmail" runat="server" />
        <asp:Label ID="Label51" runat="server" />
        <asp:TextBox ID="textSMTPDispName" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:CheckBox ID="chkSMTPSSL" runat="server" />
        <asp:LinkButton ID="lbTestOutgoing" runat="server" />
        <asp:Label ID="lbImpEmailReq" runat="server" />
        <igl:WebDropDown ID="ddImpEmailReq" runat="server" />
        <asp:Label ID="lbImpEmailComm" runat="server" />
        <igl:WebDropDown ID="ddImpEmailComm" runat="server" />
        <asp:HyperLink ID="hlPendingEMails" runat="server" />
        <asp:HyperLink ID="hlPendingInEMails" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" />
        <asp:HyperLink ID="hlCDO" runat="server" Text="Alternative email settings" />
        <asp:Label ID="lbPopMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="tbToEmail" runat="server" />
        <asp:ImageButton ID="btnTestSend" runat="server" OnClick="btnTestSend_Click" AlternateText="btnTestSend" />
        <ig:WebDialogWindow ID="dialogSendEmail" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" OnClick="imgBack_Click" />
    </form>
</body>
</html>
