<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImpEUserADList" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function impServer(id) {
    document.getElementById('textIDH').value = id;
    if (confirm('Import the end users selected in this server\'s filter now?')) document.getElementById('btnImp').click();
}
</script>
</head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HiddenField ID="hfURL" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" AlternateText="Add" OnClientClick="document.getElementById('textOP').value='Add'; document.getElementById('dialogInfo').style.display=''; return false;" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="Imp"><Header Text="" /><ItemTemplate><a href="javascript:impServer('<%# Eval("sys_ldap_id") %>');">Import</a></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_ldap_name">
                    <Header Text="Name" />
                    <ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_ldap_id") %>' Text='<%# Eval("sys_ldap_name") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField DataFieldName="sys_ldap_server" Key="sys_ldap_server"><Header Text="Server" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Filter"><Header Text="Filter" /><ItemTemplate><asp:HyperLink ID="hlFilter" runat="server" Text="Filter" NavigateUrl='<%# ((UtlImpEUserADList)Page).GetFilterUrl(Eval("sys_ldap_id"), Eval("sys_ldap_name")) %>' /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="Map"><Header Text="Mapping" /><ItemTemplate><asp:HyperLink ID="hlMap" runat="server" Text="Mapping" NavigateUrl='<%# ((UtlImpEUserADList)Page).GetMapUrl(Eval("sys_ldap_id"), Eval("sys_ldap_name")) %>' /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="Log"><Header Text="Log" /><ItemTemplate><asp:HyperLink ID="hlLog" runat="server" Text="Log" NavigateUrl='<%# ((UtlImpEUserADList)Page).GetLogUrl(Eval("sys_ldap_id"), Eval("sys_ldap_name")) %>' /></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <br /><asp:Label ID="Label6" runat="server" Text="Name" />
            <asp:TextBox ID="textName" runat="server" />
            <br /><asp:Label ID="Label1" runat="server" Text="Directory Type" />
            <igl:WebDropDown ID="ddLDAP" runat="server" />
            <br /><asp:Label ID="Label60" runat="server" Text="Server" />
            <asp:TextBox ID="textLDAPServer" runat="server" />
            <br /><asp:Label ID="Label4" runat="server" Text="User" />
            <asp:TextBox ID="textLDAPUser" runat="server" />
            <br /><asp:Label ID="Label5" runat="server" Text="Password" />
            <asp:TextBox ID="textLDAPPass" runat="server" />
            <br /><asp:Label ID="lbFilterUserEmpEmail" runat="server" />
            <igl:WebDropDown ID="ddFilterUserEmpEmail" runat="server" />
            <br /><asp:Label ID="lbLDAPUserImpIntvl" runat="server" Text="Automatic Import" />
            <igl:WebDropDown ID="ddLDAPUserImpIntvl" runat="server" />
            <br /><asp:Label ID="lbDefPassImpEUser" runat="server" />
            <asp:TextBox ID="textDefPassImpEUser" runat="server" />
            <br /><asp:Label ID="lbCompany" runat="server" />
            <asp:TextBox ID="textCompany" runat="server" />
            <asp:ImageButton ID="imgSelCom" runat="server" AlternateText="Select" />
            <br /><asp:Label ID="Label61" runat="server" Text="Base DN" />
            <asp:TextBox ID="textNameBaseDN" runat="server" />
            <br /><asp:Label ID="lbMSG" runat="server" />
            <br /><asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnUpdate_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogImpConfirm" runat="server"><ContentPane><Template>
            <asp:Label ID="lbImpMSG" runat="server" />
            <asp:ImageButton ID="btnImp" runat="server" ClientIDMode="Static" AlternateText="Import" ToolTip="Import" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnImp_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRes" runat="server"><ContentPane><Template>
            <asp:Label ID="lbTotal" runat="server" /><br />
            <asp:Label ID="lbValid" runat="server" /><br />
            <asp:Label ID="lbNullPK" runat="server" /><br />
            <asp:Label ID="lbInvalidPK" runat="server" /><br />
            <asp:Label ID="lbFilterout" runat="server" /><br />
            <asp:Label ID="lbLicense" runat="server" /><br />
            <asp:Label ID="lbdisabled" runat="server" /><br />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg2" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textOP" runat="server" />
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textNameH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
