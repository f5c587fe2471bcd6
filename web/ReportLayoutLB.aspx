<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutLB" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Text</td><td><asp:TextBox ID="textText" runat="server" /></td></tr>
            <tr><td>Left</td><td><asp:TextBox ID="textLeft" runat="server" /></td></tr>
            <tr><td>Top</td><td><asp:TextBox ID="textTop" runat="server" /></td></tr>
            <tr><td>Font</td><td><asp:TextBox ID="textFont" runat="server" /></td></tr>
            <tr><td>Size</td><td><asp:TextBox ID="textSize" runat="server" /></td></tr>
            <tr><td>Colour</td><td><asp:TextBox ID="textColor" runat="server" /></td></tr>
            <tr><td>Bold</td><td><asp:CheckBox ID="chkBold" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnDel" runat="server" Text="Delete" OnClick="btnDel_Click" />
        <asp:Label ID="lbMsg" runat="server" />
    </form>
</body>
</html>
