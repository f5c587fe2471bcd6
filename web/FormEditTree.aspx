<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormEditTree" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Caption <asp:TextBox ID="textcaption" runat="server" /></td></tr>
            <tr><td>Left <asp:TextBox ID="textleft" runat="server" /></td></tr>
            <tr><td>Top <asp:TextBox ID="texttop" runat="server" /></td></tr>
            <tr><td>Width <asp:TextBox ID="textwidth" runat="server" /></td></tr>
            <tr><td>Height <asp:TextBox ID="textheight" runat="server" /></td></tr>
            <tr><td>Font <asp:TextBox ID="textfontfamily" runat="server" /></td></tr>
            <tr><td>Font size <asp:TextBox ID="textfontsize" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnDel" runat="server" Text="Delete" OnClick="btnDel_Click" />
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
