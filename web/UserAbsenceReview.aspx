<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAbsenceReview" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbNote" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbStartTime" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="lbEndTime" runat="server" />
        <asp:Label ID="lbUserTerm" runat="server" />
        <asp:Label ID="lbUser" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="lbType" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <tk:RadComboBox ID="cbStatus" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
    </form>
</body>
</html>
