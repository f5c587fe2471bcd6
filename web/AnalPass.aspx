<%@ Page Language="C#" AutoEventWireup="true" Inherits="AnalPass" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" Text="Change Password" /></h3>
        <table>
            <tr><td><asp:Label ID="Label1" runat="server" Text="Old Password" /></td>
                <td><asp:TextBox ID="textOldPass" runat="server" TextMode="Password" /></td></tr>
            <tr><td><asp:Label ID="Label2" runat="server" Text="New Password" /></td>
                <td><asp:TextBox ID="textNewPass" runat="server" TextMode="Password" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="textNewPass" ErrorMessage="Please enter a new password." /></td></tr>
            <tr><td><asp:Label ID="Label3" runat="server" Text="Confirm Password" /></td>
                <td><asp:TextBox ID="textNewPass2" runat="server" TextMode="Password" />
                    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="textNewPass2" ControlToCompare="textNewPass" ErrorMessage="The passwords do not match." /></td></tr>
        </table>
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
