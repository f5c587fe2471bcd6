<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssets" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbNoSite" runat="server" />
        <telerik:RadTreeView ID="treeAsset" runat="server" OnNodeExpand="treeAsset_NodeExpanded" />
        <iframe name="AssetInfo" style="width:100%;height:500px;border:0"></iframe>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbLinkAdmin1" runat="server" />
        <asp:HyperLink ID="hlLinkAdmin1" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="lbLinkAdmin2" runat="server" />
        <asp:HyperLink ID="hlLinkAdmin2" runat="server" />
        <asp:PlaceHolder ID="pnlNoDbInfo" runat="server" Visible="false">
            <asp:Label ID="Label5" runat="server" Text="Server" />
            <asp:TextBox ID="tbDBServer" runat="server" />
            <asp:Label ID="Label6" runat="server" Text="Database" />
            <asp:TextBox ID="tbDBName" runat="server" />
            <asp:Label ID="Label8" runat="server" Text="User" />
            <asp:TextBox ID="tbUser" runat="server" />
            <asp:Label ID="Label9" runat="server" Text="Password" />
            <asp:TextBox ID="tbPass" runat="server" />
            <asp:Label ID="lbInfo" runat="server" />
            <asp:ImageButton ID="btnImpAWDB" runat="server" AlternateText="Import database" ToolTip="Import database" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnImpAWDB_Click" />
        </asp:PlaceHolder>
        <ig:WebSplitter ID="wsMain" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
