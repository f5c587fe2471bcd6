<%@ Page Language="C#" AutoEventWireup="true" Inherits="LoginList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <style type="text/css">body { background-color: <%=strBackColor%>; background-image: url('<%=strBackImg%>'); }</style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
    </form>
</body>
</html>
