<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportADUserSetting" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:Label ID="Label2" runat="server" Text="Directory Type" /> <igl:WebDropDown ID="ddLDAP" runat="server" Width="200px" /><br />
        <asp:Label ID="Label60" runat="server" Text="Server" /> <asp:TextBox ID="textLDAPServer" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="User" /> <asp:TextBox ID="textLDAPUser" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Password" /> <asp:TextBox ID="textLDAPPass" runat="server" TextMode="Password" /><br />
        <asp:Label ID="Label61" runat="server" Text="Base DN" /> <asp:TextBox ID="textLDAPBaseDN" runat="server" /><br />
        <asp:Label ID="lbFilterUserEmpEmail" runat="server" /> <igl:WebDropDown ID="ddFilterUserEmpEmail" runat="server" Width="200px" /><br />
        <asp:Label ID="lbLDAPUserImpIntvl" runat="server" Text="Automatic Import" /> <igl:WebDropDown ID="ddLDAPUserImpIntvl" runat="server" Width="200px" /><br />
        <asp:Label ID="lbDefPassImpEUser" runat="server" /> <asp:TextBox ID="textDefPassImpEUser" runat="server" /><br />
        <asp:Label ID="lbCompany" runat="server" Text="Company" /> <asp:TextBox ID="textCompany" runat="server" ReadOnly="true" /> <asp:ImageButton ID="imgSelCom" runat="server" ImageUrl="Application_Images/16x16/select_16px.png" AlternateText="Select" ToolTip="Select" OnClientClick="return false;" /><br />
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" /><br />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden">
            <ContentPane><Template><div style="display:none"><asp:TextBox ID="sys_company_idH" runat="server" /></div></Template></ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
