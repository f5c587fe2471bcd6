<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlImportADEUserMapping" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:Label ID="lbEUserField" runat="server" />
        <iglist:WebDropDown ID="ddFieldName" runat="server"></iglist:WebDropDown>
        <iggrid:WebDataGrid ID="dg" runat="server"></iggrid:WebDataGrid>
        <asp:TextBox ID="textNameH" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:TextBox ID="textADAtt" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:Button ID="btnEditPre" runat="server" Text="btnEditPre" OnClick="btnEditPre_Clicked" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="btnUpdate" OnClick="btnUpdate_Click" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
