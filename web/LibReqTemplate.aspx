<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibReqTemplate" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbReqClass" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <ig:WebDialogWindow ID="dialogSelReqClass" runat="server" />
        <igl:WebDropDown ID="ddReqClass" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:TextBox ID="textNameH" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:ImageButton ID="btnEdit" runat="server" ImageUrl="Application_Images/16x16/btnEdit.png" AlternateText="btnEdit" OnClick="btnEdit_Click" />
        <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/16x16/btnUpdate.png" AlternateText="btnUpdate" OnClick="btnUpdate_Click" />
        <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
