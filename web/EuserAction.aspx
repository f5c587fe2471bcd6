<%@ Page Language="C#" AutoEventWireup="true" Inherits="EuserAction" %>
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
        function Navigate(url) { if (url != '') { document.location = url; } else { self.close(); } }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lblexComp" runat="server" Text="Current Company" /> <asp:Label ID="lblexCompRs" runat="server" /><br />
        <asp:Label ID="lblexSite" runat="server" Text="Current Site" /> <asp:Label ID="lblexSiteRs" runat="server" /><br />
        <asp:Label ID="lblComp" runat="server" Text="Company" /> <igl:WebDropDown ID="ddComp" runat="server" OnValueChanged="ddComp_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="lblSite" runat="server" Text="Site" /> <igl:WebDropDown ID="ddSite" runat="server" /><br />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgCancel" runat="server" ImageUrl="Application_Images/16x16/imgCancel.png" AlternateText="Cancel" OnClick="imgCancel_Click" />
    </form>
</body>
</html>
