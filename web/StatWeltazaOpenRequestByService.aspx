<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatWeltazaOpenRequestByService" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igchart:UltraChart ID="chartReq" runat="server" />
        <%=Application["apprequestterm"]%> Class <igl:WebDropDown ID="ddReqClass" runat="server" />
        <telerik:RadGrid ID="dg" runat="server" />
        From <ige:WebDatePicker ID="dpFrom" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
