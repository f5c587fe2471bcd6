<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAbsenceExchange" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        Password <asp:TextBox ID="tbPassword" runat="server" /><br />
        <ig:WebDialogWindow ID="dialogTestUser" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        Exchange Version <iglist:WebDropDown ID="ddExchangeVersion" runat="server"></iglist:WebDropDown><br />
        Exchange Server URL <asp:TextBox ID="tbServerUrl" runat="server" /><br />
        User Name <asp:TextBox ID="tbUser" runat="server" /><br />
        <asp:CheckBox ID="chkUseEmail" runat="server" Text="Use Email Address" /><br />
        <asp:Label ID="lbMsg" runat="server" /><br />
        Test User Email <asp:TextBox ID="tbTestUser" runat="server" /><br />
        <asp:ImageButton ID="btnSave" runat="server" AlternateText="Save" OnClick="btnSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
        <asp:ImageButton ID="btnTest" runat="server" AlternateText="Test" OnClick="btnTest_Click" />
    </form>
</body>
</html>
