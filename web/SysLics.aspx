<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysLics" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbAppVer" runat="server" />
        <asp:Label ID="lbDBVer" runat="server" />
        <asp:Label ID="lbEUserLimitLB" runat="server" /> <asp:Label ID="lbEUserLimit" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbUserLimitLB" runat="server" /> <asp:Label ID="lbUserLimit" runat="server" />
        Customer ID <asp:TextBox ID="textCustomerID" runat="server" /><br />
        Customer Name <asp:TextBox ID="textCustomerName" runat="server" /><br />
        Licence Key <asp:TextBox ID="textLicenceKey" runat="server" /><br />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
