<%@ Page Language="C#" AutoEventWireup="true" Inherits="EReqComment" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" />
        <igg:WebHierarchicalDataGrid ID="hdgData" runat="server" />
        <igds:WebHierarchicalDataSource ID="hds" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
