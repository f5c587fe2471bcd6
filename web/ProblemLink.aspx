<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemLink" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igl:WebDropDown ID="ddChgfield" runat="server" />
        <igl:WebDropDown ID="ddReqfield" runat="server" />
        <igg:WebDataGrid ID="dgChange" runat="server" />
        <igg:WebDataGrid ID="dgReq" runat="server" />
        <asp:HyperLink ID="hl" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="txtdatafield" runat="server" />
        <ig:WebTab ID="WebTab1" runat="server" />
    </form>
</body>
</html>
