<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibChgTypeCabTemplate" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:PlaceHolder ID="phList" runat="server" />
        <p>Add: <asp:DropDownList ID="ddUser" runat="server" /> <asp:Button ID="btnAddUser" runat="server" Text="Add" OnClick="btnAddUser_Click" />
           CAB group: <asp:DropDownList ID="ddCab" runat="server" /> <asp:Button ID="btnAddCab" runat="server" Text="Add group" OnClick="btnAddCab_Click" /></p>
        <p>Remove: <asp:DropDownList ID="ddApprover" runat="server" /> <asp:Button ID="btnDel" runat="server" Text="Remove" OnClick="btnDel_Click" /></p>
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /> <asp:HyperLink ID="hlBack" runat="server" Text="Back" /></p>
    </form>
</body>
</html>
