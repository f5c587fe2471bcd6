<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibChgType" %>
<%@ Register TagPrefix="x711" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="btnCabGroup" runat="server" OnClick="btnCabGroup_Click" />
        <x711:WebDataGrid ID="dgChangeType" runat="server" OnPageIndexChanged="dgChangeType_PageIndexChanged" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:TextBox ID="textDesc" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:TextBox ID="textType" runat="server" />
        <asp:TextBox ID="textTypeH" runat="server" />
    </form>
</body>
</html>
