<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibChgStatus" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" ImageUrl="Application_Images/16x16/btnAddPre.png" AlternateText="btnAddPre" />
        <igg:WebDataGrid ID="dgChangeStatus" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="textStatus" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <igl:WebDropDown ID="ddOnStatus" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <tk:RadColorPicker ID="cpField" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="?" ErrorMessage="*" />
        <asp:ImageButton ID="btnUpdate" runat="server" OnClick="btnUpdate_Click" ImageUrl="Application_Images/16x16/btnUpdate.png" AlternateText="btnUpdate" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:HyperLink ID="hlChgDef" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="btnDel" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:TextBox ID="textStatusIDH" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:Button ID="btnEditPre" runat="server" Text="btnEditPre" OnClick="btnEditPre_Clicked" />
    </form>
</body>
</html>
