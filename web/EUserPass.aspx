<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserPass" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Old Password" />
        <asp:TextBox ID="textOld" runat="server" TextMode="Password" />
        <asp:Label ID="Label2" runat="server" Text="New Password" />
        <asp:TextBox ID="textPass" runat="server" TextMode="Password" />
        <asp:Label ID="Label3" runat="server" Text="Confirm Password" />
        <asp:TextBox ID="textRePass" runat="server" TextMode="Password" />
        <asp:Label ID="lbPassMsg" runat="server" />
        <asp:ImageButton ID="btnSavePass" runat="server" AlternateText="Save" OnClick="btnSavePass_Click" />
    </form>
</body>
</html>
