<%@ Page Language="C#" AutoEventWireup="true" Inherits="EReqChgStatus" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p>Status: <asp:Label ID="lbStatus" runat="server" /></p>
        <p>New status: <asp:DropDownList ID="ddStatus" runat="server" />
           <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
           <asp:HyperLink ID="hlBack" runat="server" Text="Back" /></p>
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
