<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelDept" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x2:WebDropDown ID="ddCom" runat="server" OnValueChanged="ddCom_ValueChanged" />
        <x0:WebDataGrid ID="dg" runat="server" />
        <asp:HyperLink ID="hlClear" runat="server" />
        <asp:Label ID="lbCompany" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
