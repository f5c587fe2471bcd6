<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelMultiUsers" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <telerik:RadListBox ID="RadListBoxDestination" runat="server"></telerik:RadListBox>
        <telerik:RadListBox ID="RadListBoxSource" runat="server"></telerik:RadListBox>
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
