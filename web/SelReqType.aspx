<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelReqType" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <ignav:WebDataTree ID="treeReqTypes" runat="server" />
        <asp:HyperLink ID="hlClear" runat="server" Text="Clear" />
    </form>
</body>
</html>
