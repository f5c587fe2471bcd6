<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormDesignerQuk" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="imgGridSwitch1" runat="server" ImageUrl="Application_Images/16x16/imgGridSwitch1.png" AlternateText="imgGridSwitch1" />
        <asp:ImageButton ID="imgGridSwitch2" runat="server" ImageUrl="Application_Images/16x16/imgGridSwitch2.png" AlternateText="imgGridSwitch2" />
        <asp:ImageButton ID="imgGridSwitch3" runat="server" ImageUrl="Application_Images/16x16/imgGridSwitch3.png" AlternateText="imgGridSwitch3" />
        <asp:ImageButton ID="imgGridSwitch4" runat="server" ImageUrl="Application_Images/16x16/imgGridSwitch4.png" AlternateText="imgGridSwitch4" />
        <asp:ImageButton ID="Snap2Grid" runat="server" ImageUrl="Application_Images/16x16/Snap2Grid.png" AlternateText="Snap2Grid" OnClick="Snap2Grid_Click" />
    </form>
</body>
</html>
