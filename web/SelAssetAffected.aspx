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
        <x3:RadTreeView ID="treeAsset" runat="server" EnableDragAndDrop="true" DropTargetID="RadListBoxDestination" OnNodeDrop="treeAsset_NodeDrop" />
        <x3:RadListBox ID="RadListBoxDestination" runat="server" OnDropped="RadListBoxDestination_ItemDropped" />
        <a id="linkSave" href="javascript:handback();"><img src="Application_Images/24x24/Save_icon_24ds.png" alt="Save" /></a>
    </form>
    <script type="text/javascript">
        // Hands the chosen assets (the list the tree's nodes are dropped on) back to the list of the page
        // that opened this window, as '|'-joined texts and values.
        function handback() {
            var l = document.getElementById('<%= RadListBoxDestination.ClientID %>'), t = [], v = [];
            for (var i = 0; i < l.options.length; i++) { t.push(l.options[i].text); v.push(l.options[i].value); }
            if (window.opener && !window.opener.closed) window.opener.effect_assetaffected(t.join('|'), v.join('|'), '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["element"])) %>');
            self.close();
        }
    </script>
</body>
</html>
