<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportExternalDBVWLog" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:PlaceHolder ID="phList" runat="server" />
        <p>Log File <asp:DropDownList ID="ddFile" runat="server" />
           <asp:Button ID="btnDel" runat="server" Text="Delete" OnClick="btnDel_Click" OnClientClick="return confirm('Delete this log?');" /></p>
        <asp:Label ID="lbLog" runat="server" />
    </form>
</body>
</html>
