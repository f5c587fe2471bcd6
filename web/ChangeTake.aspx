<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeTake" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="lbInfo" runat="server" /><br />
        <asp:Label ID="lbGrp" runat="server" /> <igl:WebDropDown ID="ddGrp" runat="server" /><br />
        <asp:ImageButton ID="imgTake" runat="server" AlternateText="Take" OnClick="imgTake_Click" />
    </form>
</body>
</html>
