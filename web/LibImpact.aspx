<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibImpact" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="textDesc" runat="server" />
        <%-- RequiredFieldValidator RequiredFieldValidator1: no markup --%>
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" OnClick="btnUpdate_Click" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:TextBox ID="textNameH" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
