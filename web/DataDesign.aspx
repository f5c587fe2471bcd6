<%@ Page Language="C#" AutoEventWireup="true" Inherits="DataDesign" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:PlaceHolder ID="phList" runat="server" />
        <p>New field: usr_<asp:TextBox ID="tbxName" runat="server" /> type <asp:DropDownList ID="ddType" runat="server" />
           size <asp:TextBox ID="tbxSize" runat="server" Width="50px" Text="255" />
           <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></p>
        <p>Custom field: <asp:DropDownList ID="ddCustom" runat="server" />
           <asp:Button ID="btnDel" runat="server" Text="Remove" OnClick="btnDel_Click" OnClientClick="return confirm('Remove this field and its data?');" /></p>
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
