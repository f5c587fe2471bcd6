<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportADUserSetting" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <table>
            <tr><td><asp:Label ID="Label2" runat="server" Text="Directory Type" /></td><td><igl:WebDropDown ID="ddLDAP" runat="server" Width="200px" /></td></tr>
            <tr><td><asp:Label ID="Label60" runat="server" Text="Server" /></td><td><asp:TextBox ID="textLDAPServer" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label1" runat="server" Text="User" /></td><td><asp:TextBox ID="textLDAPUser" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label4" runat="server" Text="Password" /></td><td><asp:TextBox ID="textLDAPPass" runat="server" TextMode="Password" /></td></tr>
            <tr><td><asp:Label ID="Label61" runat="server" Text="Base DN" /></td><td><asp:TextBox ID="textLDAPBaseDN" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbFilterUserEmpEmail" runat="server" /></td><td><igl:WebDropDown ID="ddFilterUserEmpEmail" runat="server" Width="200px" /></td></tr>
            <tr><td><asp:Label ID="lbLDAPUserImpIntvl" runat="server" Text="Automatic Import" /></td><td><igl:WebDropDown ID="ddLDAPUserImpIntvl" runat="server" Width="200px" /></td></tr>
            <tr><td><asp:Label ID="lbDefPassImpEUser" runat="server" /></td><td><asp:TextBox ID="textDefPassImpEUser" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbCompany" runat="server" Text="Company" /></td>
                <td><asp:TextBox ID="textCompany" runat="server" ReadOnly="true" />
                    <asp:ImageButton ID="imgSelCom" runat="server" ImageUrl="Application_Images/16x16/select_16px.png" AlternateText="Select" OnClientClick="return false;" /></td></tr>
        </table>
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" /><br />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" OnClick="imgSave_Click" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden">
            <ContentPane><Template><asp:TextBox ID="sys_company_idH" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
