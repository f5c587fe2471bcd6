<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibChgReqTypeCabTemplate" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogSelUser" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelCab" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelDepend" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server"></iggrid:WebDataGrid>
        <iggrid:WebDataGrid ID="dgUserList" runat="server"></iggrid:WebDataGrid>
        <iglist:WebDropDown ID="ddState" runat="server"></iglist:WebDropDown>
        <ig:WebDialogWindow ID="dialogState" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <iggrid:WebDataGrid ID="dgCabList" runat="server"></iggrid:WebDataGrid>
        <iggrid:WebDataGrid ID="dgApprvalDepd" runat="server"></iggrid:WebDataGrid>
        <asp:Label ID="lbStateMsg" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" OnClick="btnDel_Click" />
        <asp:ImageButton ID="btnUpdState" runat="server" AlternateText="btnUpdState" OnClick="btnUpdState_Click" />
        <asp:ImageButton ID="btnAddUserPre" runat="server" AlternateText="btnAddUserPre" OnClick="btnAddUserPre_Click" />
        <asp:ImageButton ID="btnAddCabPre" runat="server" AlternateText="btnAddCabPre" OnClick="btnAddCabPre_Click" />
        <asp:Button ID="btnAddUser" runat="server" Text="btnAddUser" OnClick="btnAddUser_Clicked" />
        <asp:Button ID="btnAddCab" runat="server" Text="btnAddCab" OnClick="btnAddCab_Clicked" />
    </form>
</body>
</html>
