<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelActionType" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <ignav:WebDataTree ID="treeTaskTypes" runat="server"></ignav:WebDataTree>
    </form>
</body>
</html>
