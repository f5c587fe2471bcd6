<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelAWAssetLoc" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Select Location</h3>
        <ignav:WebDataTree ID="treeLocs" runat="server" />
        <asp:HyperLink ID="hlClear" runat="server" Text="Clear" />
        <asp:HyperLink ID="hlClose" runat="server" NavigateUrl="javascript:self.close();" Text="Close" />
    </form>
</body>
</html>
