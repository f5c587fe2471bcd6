<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAbsenceExchange" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:TextBox ID="tbPassword" runat="server" />
        <ig:WebDialogWindow ID="dialogTestUser" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <iglist:WebDropDown ID="ddExchangeVersion" runat="server"></iglist:WebDropDown>
        <asp:TextBox ID="tbServerUrl" runat="server" />
        <asp:TextBox ID="tbUser" runat="server" />
        <asp:CheckBox ID="chkUseEmail" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:TextBox ID="tbTestUser" runat="server" />
        <asp:ImageButton ID="btnSave" runat="server" AlternateText="btnSave" OnClick="btnSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="imgBack" OnClick="imgBack_Click" />
        <asp:ImageButton ID="btnTest" runat="server" AlternateText="btnTest" OnClick="btnTest_Click" />
    </form>
</body>
</html>
