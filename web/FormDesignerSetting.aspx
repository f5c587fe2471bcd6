<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormDesignerSetting" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Snap to Grid Size" />
        <asp:TextBox ID="textPixels" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="pixels" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
