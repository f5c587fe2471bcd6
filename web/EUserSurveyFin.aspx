<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserSurveyFin" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
    </form>
</body>
</html>
