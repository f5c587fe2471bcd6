<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatByIncident" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.EditorControls" TagPrefix="x4" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        Asset <x2:WebDropDown ID="ddAsset" runat="server" />
        Incident <x2:WebDropDown ID="ddIncident" runat="server" />
        <x3:RadGrid ID="dgResult" runat="server" />
        From <x4:WebDatePicker ID="dpFrom" runat="server" />
        To <x4:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
