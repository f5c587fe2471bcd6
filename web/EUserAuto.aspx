<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.EUserAuto" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lblResult" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:HyperLink ID="hlLink" runat="server" NavigateUrl="login.aspx">Login</asp:HyperLink>
        <asp:HiddenField ID="hidResult" runat="server" />
    </form>
</body>
</html>
