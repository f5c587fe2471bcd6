<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportMngLayoutSave" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
