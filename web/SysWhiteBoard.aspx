<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysWhiteBoard" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:Table ID="tblWB" runat="server" EnableViewState="false" />
        <p>New note: <asp:TextBox ID="tbxSubject" runat="server" /> until <asp:TextBox ID="tbxEnd" runat="server" />
           <asp:CheckBox ID="chkEUser" runat="server" Text="end users see it" />
           <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></p>
        <p>Note: <asp:DropDownList ID="ddWB" runat="server" />
           <asp:Button ID="btnDel" runat="server" Text="Remove" OnClick="btnDel_Click" /></p>
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
