<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditPrv" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:PlaceHolder ID="phHtml0" runat="server" />
        <asp:PlaceHolder ID="phHtml1" runat="server" />
        <asp:PlaceHolder ID="phHtml2" runat="server" />
        <asp:PlaceHolder ID="phHtml3" runat="server" />
        <asp:PlaceHolder ID="phHtml4" runat="server" />
        <asp:PlaceHolder ID="phTree" runat="server" />
        <asp:PlaceHolder ID="phTab" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" />
    </form>
</body>
</html>
