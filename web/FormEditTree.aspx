<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormEditTree" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Caption</td><td><asp:TextBox ID="textcaption" runat="server" /></td></tr>
            <tr><td>Left</td><td><asp:TextBox ID="textleft" runat="server" /></td></tr>
            <tr><td>Top</td><td><asp:TextBox ID="texttop" runat="server" /></td></tr>
            <tr><td>Width</td><td><asp:TextBox ID="textwidth" runat="server" /></td></tr>
            <tr><td>Height</td><td><asp:TextBox ID="textheight" runat="server" /></td></tr>
            <tr><td>Font</td><td><asp:TextBox ID="textfontfamily" runat="server" /></td></tr>
            <tr><td>Font size</td><td><asp:TextBox ID="textfontsize" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnDel" runat="server" Text="Delete" OnClick="btnDel_Click" />
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
