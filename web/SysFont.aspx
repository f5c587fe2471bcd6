<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysFont" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label52" runat="server" Text="Font" />
        <x2:WebDropDown ID="ddFont" runat="server" /><br />
        <asp:Label ID="Label53" runat="server" Text="Font Color" />
        <asp:TextBox ID="textFontColor" runat="server" /><br />
        <asp:Label ID="Label54" runat="server" Text="Font Size" />
        <x2:WebDropDown ID="ddFontSize" runat="server" /><br />
        <asp:Label ID="Label57" runat="server" Text="Title Font Color" />
        <asp:TextBox ID="textTTLFontColor" runat="server" /><br />
        <asp:Label ID="Label58" runat="server" Text="Title Font Size" />
        <x2:WebDropDown ID="ddTTLFontSize" runat="server" /><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" OnClick="imgBack_Click" AlternateText="Back" />
    </form>
</body>
</html>
