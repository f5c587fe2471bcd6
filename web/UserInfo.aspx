<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UserInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <div id="StyleArea" runat="server"></div>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:ImageButton ID="sys_button1" runat="server" OnClick="sys_button1_Click" AlternateText="Save" />
    </form>
</body>
</html>
