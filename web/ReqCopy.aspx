<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqCopy" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Copy Comments" />
        <asp:CheckBox ID="chkComm" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Copy Attachments" />
        <asp:CheckBox ID="chkAttch" runat="server" />
        <asp:Label ID="lbCpAction" runat="server" />
        <asp:CheckBox ID="chkAction" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
