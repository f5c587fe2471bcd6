<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormDesignerResultSetCopyFrmDef" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
    // A column's boxes by their Coltag (the box, or the box inside the element that carries it).
    function colboxes(tag) {
        var r = [], all = document.getElementsByTagName('*');
        for (var i = 0; i < all.length; i++)
            if (all[i].getAttribute('coltag') == tag) r.push(all[i].tagName == 'INPUT' ? all[i] : all[i].getElementsByTagName('input')[0]);
        return r;
    }
    // A column's header box (Coltag ChkAll<column>) ticks or clears each user's box of the column;
    // a user's box ticks the header box when every box of its column is ticked.
    function checkAll(box, tag) {
        var on = colboxes('ChkAll' + tag)[0].checked, b = colboxes(tag);
        for (var i = 0; i < b.length; i++) b[i].checked = on;
    }
    function checkItem_All(box, tag) {
        var head = colboxes('ChkAll' + tag), b = colboxes(tag), on = true;
        for (var i = 0; i < b.length; i++) on = on && b[i].checked;
        if (head.length > 0) head[0].checked = on;
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igg:WebDataGrid ID="dgUser" runat="server" AutoGenerateColumns="false"><Columns><igg:BoundDataField DataFieldName="sys_username" Key="sys_username"><Header Text="User" /></igg:BoundDataField></Columns></igg:WebDataGrid>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
