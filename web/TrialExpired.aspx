<%@ Page Language="C#" AutoEventWireup="true" Inherits="TrialExpired" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p>The trial period has expired.</p>
        <p><a href="LicTrialKey.aspx">Enter a trial key</a></p>
        <p><a href="LicRegKey.aspx">Register a licence key</a></p>
    </form>
</body>
</html>
