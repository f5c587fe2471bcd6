<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAbsenceReview" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Note:" />
        <asp:Label ID="lbNote" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Start Time:" />
        <asp:Label ID="lbStartTime" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="End Time:" />
        <asp:Label ID="lbEndTime" runat="server" />
        <asp:Label ID="lbUserTerm" runat="server" />
        <asp:Label ID="lbUser" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Type:" />
        <asp:Label ID="lbType" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="Status:" />
        <tk:RadComboBox ID="cbStatus" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
    </form>
</body>
</html>
