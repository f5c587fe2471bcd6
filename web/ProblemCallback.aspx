<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCallback" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server"></iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:TextBox ID="textNameH" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
