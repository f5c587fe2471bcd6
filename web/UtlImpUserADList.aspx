<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImpUserADList" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addServer() {
    document.getElementById('textOP').value = 'Add';
    document.getElementById('textIDH').value = '';
    document.getElementById('dialogInfo').style.display = '';
}
function impServer(id) {
    document.getElementById('textIDH').value = id;
    if (confirm('Import the users selected in this server\'s filter now?')) document.getElementById('btnImp').click();
}
function delServer(id) {
    document.getElementById('textIDH').value = id;
    document.getElementById('dialogDelConfirm').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <a href="javascript:addServer();">Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_ldap_id">
            <Columns>
                <iggrid:TemplateDataField Key="Name">
                    <Header Text="Name" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# DataBinder.Eval(Container, "DataItem.sys_ldap_name") %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_ldap_id") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="Server" DataFieldName="sys_ldap_server"><Header Text="Server" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Map">
                    <Header Text="Mapping" />
                    <ItemTemplate>
                        <asp:HyperLink ID="hlMap" runat="server" Text="Mapping" NavigateUrl='<%# ((UtlImpUserADList)Page).GetMapUrl(DataBinder.Eval(Container, "DataItem.sys_ldap_id"), DataBinder.Eval(Container, "DataItem.sys_ldap_name")) %>' />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Filter">
                    <Header Text="Filter" />
                    <ItemTemplate>
                        <asp:HyperLink ID="hlFilter" runat="server" Text="Filter" NavigateUrl='<%# ((UtlImpUserADList)Page).GetFilterUrl(DataBinder.Eval(Container, "DataItem.sys_ldap_id"), DataBinder.Eval(Container, "DataItem.sys_ldap_name")) %>' />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Log">
                    <Header Text="Log" />
                    <ItemTemplate>
                        <asp:HyperLink ID="hlLog" runat="server" Text="Log" NavigateUrl='<%# ((UtlImpUserADList)Page).GetLogUrl(DataBinder.Eval(Container, "DataItem.sys_ldap_id"), DataBinder.Eval(Container, "DataItem.sys_ldap_name")) %>' />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Imp">
                    <Header Text="" />
                    <ItemTemplate>
                        <a href="javascript:impServer('<%# DataBinder.Eval(Container, "DataItem.sys_ldap_id") %>');">Import</a>
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Del">
                    <Header Text="" />
                    <ItemTemplate>
                        <a href="javascript:delServer('<%# DataBinder.Eval(Container, "DataItem.sys_ldap_id") %>');">Delete</a>
                    </ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            Name <asp:TextBox ID="textName" runat="server" /><br />
            Directory Type <igl:WebDropDown ID="ddLDAP" runat="server" /><br />
            Server <asp:TextBox ID="textLDAPServer" runat="server" /><br />
            User <asp:TextBox ID="textLDAPUser" runat="server" /><br />
            Password <asp:TextBox ID="textLDAPPass" runat="server" /><br />
            Base DN <asp:TextBox ID="textNameBaseDN" runat="server" /><br />
            <asp:Label ID="lbFilterUserEmpEmail" runat="server" /> <igl:WebDropDown ID="ddFilterUserEmpEmail" runat="server" /><br />
            Automatic Import <igl:WebDropDown ID="ddLDAPUserImpIntvl" runat="server" /><br />
            <asp:Label ID="lbDefPassImpEUser" runat="server" /> <asp:TextBox ID="textDefPassImpEUser" runat="server" /><br />
            <asp:Label ID="lbMSG" runat="server" ForeColor="Red" /><br />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnUpdate_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template>
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" ToolTip="Delete" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogImpConfirm" runat="server"><ContentPane><Template>
            <asp:ImageButton ID="btnImp" runat="server" ClientIDMode="Static" AlternateText="Import" ToolTip="Import" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnImp_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg2" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRes" runat="server"><ContentPane><Template>
            <asp:Label ID="lbTotal" runat="server" /><br />
            <asp:Label ID="lbValid" runat="server" /><br />
            <asp:Label ID="lbInvalidPK" runat="server" /><br />
            <asp:Label ID="lbNullPK" runat="server" /><br />
            <asp:Label ID="lbFilterout" runat="server" /><br />
            <asp:Label ID="lbLicense" runat="server" /><br />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textOP" runat="server" />
        </div>
    </form>
</body>
</html>
