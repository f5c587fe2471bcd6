<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGSiteMailCDO" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleAreaPage" runat="server"></div>
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="Incoming Email" />
        <asp:RadioButton ID="rbSMTPPop3" runat="server" GroupName="mailtype" Text="SMTP / POP3 (default settings)" /><br />
        <asp:RadioButton ID="rbCDO" runat="server" GroupName="mailtype" Text="CDO" /><br />
        <asp:Label ID="Label17" runat="server" Text="Drop Folder" />
        <asp:TextBox ID="tbDropFolder" runat="server" />
        <asp:LinkButton ID="lbTestIncoming" runat="server" OnClick="lbTestIncoming_Click" Text="Test Incoming" /><br />
        <asp:Label ID="Label43" runat="server" Text="Reply Address" />
        <asp:TextBox ID="tbFromAddress" runat="server" />
        <asp:LinkButton ID="lbTestOutgoing" runat="server" Text="Test Outgoing" OnClientClick="document.getElementById('dialogSendEmail').style.display='';return false;" /><br />
        <asp:RadioButton ID="rbWebDAV" runat="server" GroupName="mailtype" Text="WebDAV" /><br />
        <asp:Label ID="Label5" runat="server" Text="Exchange Server URL" />
        <asp:TextBox ID="tbExchangeURL" runat="server" /><br />
        <asp:Label ID="Label9" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="User Name" />
        <asp:TextBox ID="tbUserName" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Password" />
        <asp:TextBox ID="tbPassword" runat="server" /><br />
        <asp:Label ID="Label8" runat="server" Text="Email Account" />
        <asp:TextBox ID="tbFromEmailWebDAV" runat="server" />
        <asp:LinkButton ID="lbTestWebDAVIncoming" runat="server" OnClick="lbTestWebDAVIncoming_Click" Text="Test Incoming" /><br />
        <asp:HyperLink ID="hlPendingEMails" runat="server" Text="Pending Outgoing E-mails" />
        <asp:HyperLink ID="hlPendingInEMails" runat="server" Text="Pending Incoming E-mails" /><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:HyperLink ID="hlDefault" runat="server" Text="Default E-mail Settings" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbPopMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSendEmail" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="Label4" runat="server" Text="Send to" />
            <asp:TextBox ID="tbToEmail" runat="server" />
            <asp:ImageButton ID="btnTestSend" runat="server" ImageUrl="Application_Images/16x16/btnTestSend.png" AlternateText="Send" OnClick="btnTestSend_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/16x16/imgBack.png" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
