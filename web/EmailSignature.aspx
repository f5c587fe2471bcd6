<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmailSignature" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadEditor ID="edtSignature" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
    </form>
</body>
</html>
