<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlExportReqDBInfo" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:TextBox ID="textDBPass" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server"></iggrid:WebDataGrid>
        <asp:Label ID="lbLSDField" runat="server" />
        <asp:Label ID="lbInstruction" runat="server" />
        <asp:Label ID="lbInstruction2" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:TextBox ID="textDBConn" runat="server" />
        <asp:TextBox ID="textDBName" runat="server" />
        <asp:TextBox ID="textDBUser" runat="server" />
        <asp:TextBox ID="tbTable" runat="server" />
        <asp:Label ID="lbConnectionMsg" runat="server" />
        <asp:TextBox ID="tbIdH" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:TextBox ID="tbExternalField" runat="server" />
        <asp:TextBox ID="tbLSDField" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:ImageButton ID="btnSave" runat="server" AlternateText="btnSave" OnClick="btnSave_Click" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="btnUpdate" OnClick="btnUpdate_Click" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
