<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibChgReqTypeTaskTemplate" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x0:WebDataGrid ID="dg" runat="server" />
        <x0:WebDataGrid ID="dgTaskTemplateList" runat="server" />
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogSelDepend" runat="server" WindowState="Hidden" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="btnDel" />
    </form>
</body>
</html>
