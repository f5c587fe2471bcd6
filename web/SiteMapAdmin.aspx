<%@ Page Language="C#" AutoEventWireup="true" Inherits="SiteMapAdmin" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
    // A node opens its page: through the menu frame that holds this page when there is one, else here.
    function Navto(section, url) {
        if (url == '') return;
        if (parent != window && parent.Navto) parent.Navto(section, url); else location.href = url;
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadSiteMap ID="treeCompany" runat="server" />
        <telerik:RadSiteMap ID="treeData" runat="server" />
        <telerik:RadSiteMap ID="treeForm1" runat="server" />
        <telerik:RadSiteMap ID="treeForm2" runat="server" />
        <telerik:RadSiteMap ID="treeGLV" runat="server" />
        <telerik:RadSiteMap ID="treeGS" runat="server" />
        <telerik:RadSiteMap ID="treeLib" runat="server" />
        <telerik:RadSiteMap ID="treeSys" runat="server" />
        <telerik:RadSiteMap ID="treeUtil" runat="server" />
    </form>
</body>
</html>
