<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelAssetAffected" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <x3:RadTreeView ID="treeAsset" runat="server" OnNodeDrop="treeAsset_NodeDrop" />
        <x3:RadListBox ID="RadListBoxDestination" runat="server" OnDropped="RadListBoxDestination_ItemDropped" />
    </form>
</body>
</html>
