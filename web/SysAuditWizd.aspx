<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysAuditWizd" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        SQL Password <asp:TextBox ID="textAWDBPass" runat="server" /><br />
        AuditWizard Link Enabled <igl:WebDropDown ID="ddAWLinkEnabled" runat="server" /><br />
        <asp:Label ID="lbEUserVwAsset" runat="server" />
        <igl:WebDropDown ID="ddEUserVwAsset" runat="server" /><br />
        Get Last Request Asset <igl:WebDropDown ID="ddAWGetLastAsset" runat="server" /><br />
        Auto Location <igl:WebDropDown ID="ddAWAutoLoc" runat="server" /><br />
        View Asset In Sub Location <igl:WebDropDown ID="ddViewSubLoc" runat="server" /><br />
        Database Path <asp:TextBox ID="textAWDBPath" runat="server" /><br />
        Database Name <asp:TextBox ID="textAWDBName" runat="server" /><br />
        SQL User <asp:TextBox ID="textAWDBUser" runat="server" /><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" ToolTip="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
