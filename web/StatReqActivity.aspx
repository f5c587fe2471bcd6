<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatReqActivity" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        From <igedit:WebDatePicker ID="dpFrom" runat="server"></igedit:WebDatePicker>
        <asp:Label ID="lbReqClass" runat="server" /> <iglist:WebDropDown ID="ddReqClass" runat="server"></iglist:WebDropDown>
        <telerik:RadGrid ID="dgResult" runat="server" OnColumnResized="dgResult_ColumnResized"></telerik:RadGrid>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
