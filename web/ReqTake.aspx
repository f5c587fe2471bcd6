<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqTake" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igl:WebDropDown ID="ddGrp" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:Label ID="lbGrp" runat="server" />
        <asp:Label ID="lbInfo" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:RadioButton ID="rbnOpenRq" runat="server" GroupName="opt" Text="Open Request" AutoPostBack="true" OnCheckedChanged="checked_Request" />
        <asp:RadioButton ID="rbnlistView" runat="server" GroupName="opt" Text="Return to List View" AutoPostBack="true" OnCheckedChanged="checked_OpenList" />
        <asp:ImageButton ID="imgTake" runat="server" AlternateText="Take" OnClick="imgTake_Click" />
    </form>
</body>
</html>
