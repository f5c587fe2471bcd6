<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeAttach" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <x0:WebDataGrid ID="dgAttach" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" />
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden" />
        <asp:Label ID="Label1" runat="server" />
        <asp:FileUpload ID="fuMain" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="btnUpload" runat="server" OnClick="btnUpload_Click" />
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden" />
        <asp:TextBox ID="textNameH" runat="server" />
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
