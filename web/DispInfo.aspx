<%@ Page Language="C#" AutoEventWireup="true" Inherits="DispInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p><%=Server.HtmlEncode(LayUtil.GetQueryString(Request, "msg"))%></p>
    </form>
</body>
</html>
