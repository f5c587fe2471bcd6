<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelReqTemplateApply" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
    </form>
</body>
</html>
