<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelChgReqType" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:HyperLink ID="hlClear" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <telerik:RadTreeView ID="treeChgReqTypes" runat="server" />
    </form>
</body>
</html>
