<%@ Page Language="C#" AutoEventWireup="true" Inherits="EChangeChgStatus" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></x1:WebDialogWindow>
        <asp:Label ID="lbTTL" runat="server" /><br />
        Status <x2:WebDropDown ID="ddStatus" runat="server" /><br />
        <asp:ImageButton ID="imgSaveStatus" runat="server" OnClick="imgSaveStatus_Click" AlternateText="Save" />
    </form>
</body>
</html>
