<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormDesignerSrch" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="imgGridSwitch4" runat="server" ImageUrl="Application_Images/16x16/imgGridSwitch4.png" AlternateText="imgGridSwitch4" />
        <asp:ImageButton ID="Snap2Grid" runat="server" ImageUrl="Application_Images/16x16/Snap2Grid.png" AlternateText="Snap2Grid" OnClick="Snap2Grid_Click" />
    </form>
</body>
</html>
