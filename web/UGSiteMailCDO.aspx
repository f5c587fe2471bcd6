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
        <asp:Label ID="Label3" runat="server" />
        <asp:RadioButton ID="rbSMTPPop3" runat="server" GroupName="mailtype" Text="rbSMTPPop3" />
        <asp:RadioButton ID="rbCDO" runat="server" GroupName="mailtype" Text="rbCDO" />
        <asp:Label ID="Label17" runat="server" />
        <asp:TextBox ID="tbDropFolder" runat="server" />
        <asp:LinkButton ID="lbTestIncoming" runat="server" OnClick="lbTestIncoming_Click" />
        <asp:Label ID="Label43" runat="server" />
        <asp:TextBox ID="tbFromAddress" runat="server" />
        <asp:LinkButton ID="lbTestOutgoing" runat="server" />
        <asp:RadioButton ID="rbWebDAV" runat="server" GroupName="mailtype" Text="rbWebDAV" />
        <asp:Label ID="Label5" runat="server" />
        <asp:TextBox ID="tbExchangeURL" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbUserName" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbPassword" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="tbFromEmailWebDAV" runat="server" />
        <asp:LinkButton ID="lbTestWebDAVIncoming" runat="server" OnClick="lbTestWebDAVIncoming_Click" />
        <asp:HyperLink ID="hlPendingEMails" runat="server" />
        <asp:HyperLink ID="hlPendingInEMails" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:HyperLink ID="hlDefault" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="imgSave" OnClick="imgSave_Click" />
        <asp:Label ID="lbPopMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="tbToEmail" runat="server" />
        <asp:ImageButton ID="btnTestSend" runat="server" ImageUrl="Application_Images/16x16/btnTestSend.png" AlternateText="btnTestSend" OnClick="btnTestSend_Click" />
        <ig:WebDialogWindow ID="dialogSendEmail" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/16x16/imgBack.png" AlternateText="imgBack" OnClick="imgBack_Click" />
    </form>
</body>
</html>
