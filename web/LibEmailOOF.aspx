<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibEmailOOF" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:CheckBox ID="chkCaseSensitive" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbMSG" runat="server" />
        <asp:TextBox ID="tbIdH" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="btnUpdate" OnClick="btnUpdate_Click" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
