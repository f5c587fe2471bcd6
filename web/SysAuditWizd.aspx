<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysAuditWizd" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:TextBox ID="textAWDBPass" runat="server" />
        <igl:WebDropDown ID="ddAWLinkEnabled" runat="server" />
        <asp:Label ID="lbEUserVwAsset" runat="server" />
        <igl:WebDropDown ID="ddEUserVwAsset" runat="server" />
        <igl:WebDropDown ID="ddAWGetLastAsset" runat="server" />
        <igl:WebDropDown ID="ddAWAutoLoc" runat="server" />
        <igl:WebDropDown ID="ddViewSubLoc" runat="server" />
        <asp:TextBox ID="textAWDBPath" runat="server" />
        <asp:TextBox ID="textAWDBName" runat="server" />
        <asp:TextBox ID="textAWDBUser" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" OnClick="imgBack_Click" />
    </form>
</body>
</html>
