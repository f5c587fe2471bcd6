<%@ Page Language="C#" AutoEventWireup="true" Inherits="LicRegKey" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td><asp:Label ID="Label1" runat="server" Text="Customer Name" /></td><td><asp:TextBox ID="textCustomerName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label2" runat="server" Text="Customer ID" /></td><td><asp:TextBox ID="textCustomerID" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label3" runat="server" Text="License Key" /></td><td><asp:TextBox ID="textLicenceKey" runat="server" /></td></tr>
        </table>
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <p><asp:Label ID="lbMsg" runat="server" /></p>
    </form>
</body>
</html>
