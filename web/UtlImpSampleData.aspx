<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImpSampleData" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <p><asp:Label ID="lbText" runat="server" /></p>
        <p><asp:Label ID="lbText2" runat="server" /></p>
        <p><asp:Label ID="lbQuestion" runat="server" /></p>
        <asp:ImageButton ID="imgImport" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="imgImport_Click" />
        <asp:HyperLink ID="hlBack" runat="server" Text="No" />
        <p><asp:Label ID="lbMsg" runat="server" /></p>
    </form>
</body>
</html>
