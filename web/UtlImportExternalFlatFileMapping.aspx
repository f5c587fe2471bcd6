<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportExternalFlatFileMapping" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="tbIdH" runat="server" />
        <asp:TextBox ID="tbLSDField" runat="server" />
        <asp:TextBox ID="tbOrder" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="btnUpdate" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnUpdate_Click" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnDel_Click" />
    </form>
</body>
</html>
