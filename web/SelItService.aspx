<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelItService" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <tk:RadListBox ID="RadListBoxDestination" runat="server" />
        <tk:RadListBox ID="RadListBoxSource" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
