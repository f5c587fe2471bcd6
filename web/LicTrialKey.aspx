<%@ Page Language="C#" AutoEventWireup="true" Inherits="LicTrialKey" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <table>
            <tr><td><asp:Label ID="Label21" runat="server" Text="Renewal From" /></td><td><asp:TextBox ID="textDate" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label22" runat="server" Text="Key" /></td><td><asp:TextBox ID="textKey" runat="server" /></td></tr>
        </table>
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <p><asp:Label ID="lbMsg" runat="server" /></p>
    </form>
</body>
</html>
