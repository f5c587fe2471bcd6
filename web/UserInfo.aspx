<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UserInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <div id="StyleArea" runat="server"></div>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:ImageButton ID="sys_button1" runat="server" OnClick="sys_button1_Click" AlternateText="sys_button1" />
    </form>
</body>
</html>
