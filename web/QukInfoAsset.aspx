<%@ Page Language="C#" AutoEventWireup="true" Inherits="QukInfoAsset" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbNo" runat="server" />
        <ignav:WebDataTree ID="treeAsset" runat="server" />
        <iframe name="AssetInfo" style="width:100%;height:500px;border:0"></iframe>
        <ig:WebSplitter ID="wsMain" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
    </form>
</body>
</html>
