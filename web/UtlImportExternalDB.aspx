<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportExternalDB" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addItem() {
    document.getElementById('<%= textOP.ClientID %>').value = 'Add';
    document.getElementById('<%= textIDH.ClientID %>').value = '';
    document.getElementById('<%= tbName.ClientID %>').value = '';
    document.getElementById('<%= tbDBServer.ClientID %>').value = '';
    document.getElementById('<%= tbDBName.ClientID %>').value = '';
    document.getElementById('<%= tbTableName.ClientID %>').value = '';
    document.getElementById('<%= tbUser.ClientID %>').value = '';
    document.getElementById('<%= tbPass.ClientID %>').value = '';
    document.getElementById('<%= tbLSDTableName.ClientID %>').value = '';
    document.getElementById('<%= tbRunOrder.ClientID %>').value = '';
    document.getElementById('<%= dialogInfo.ClientID %>').style.display = '';
}
function impItem(id) {
    document.getElementById('<%= textIDH.ClientID %>').value = id;
    document.getElementById('<%= dialogImpConfirm.ClientID %>').style.display = '';
}
function delItem(id) {
    document.getElementById('<%= textIDH.ClientID %>').value = id;
    document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <a href="javascript:addItem();">Add</a>
        <x0:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_db_id">
            <Columns>
                <x0:TemplateDataField Key="sys_name"><Header Text="Name" /><ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" OnClick="btnEditPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_db_id") %>' Text='<%# DataBinder.Eval(Container, "DataItem.sys_name") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="sys_db_server" DataFieldName="sys_db_server"><Header Text="Server" /></x0:BoundDataField>
                <x0:BoundDataField Key="sys_lsd_tablename" DataFieldName="sys_lsd_tablename"><Header Text="Table" /></x0:BoundDataField>
                <x0:BoundDataField Key="sys_run_order" DataFieldName="sys_run_order"><Header Text="Run Order" /></x0:BoundDataField>
                <x0:TemplateDataField Key="Mapping"><ItemTemplate><asp:HyperLink ID="hlMapping" runat="server" Text="Mapping" NavigateUrl='<%# "UtlImportExternalDBMapping.aspx?sys_db_id=" + DataBinder.Eval(Container, "DataItem.sys_db_id") + "&sys_name=" + HttpUtility.UrlEncode(DataBinder.Eval(Container, "DataItem.sys_name").ToString()) %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Log"><Header Text="Log" /><ItemTemplate><asp:HyperLink ID="hlLog" runat="server" Text="Log" NavigateUrl='<%# ((UtlImportExternalDB)Page).GetLogUrl(DataBinder.Eval(Container, "DataItem.sys_db_id"), DataBinder.Eval(Container, "DataItem.sys_name")) %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Imp"><Header Text="" /><ItemTemplate><a href="javascript:impItem('<%# DataBinder.Eval(Container, "DataItem.sys_db_id") %>');">Import</a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Del"><Header Text="" /><ItemTemplate><a href="javascript:delItem('<%# DataBinder.Eval(Container, "DataItem.sys_db_id") %>');">Delete</a></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            Delete this external database?
            <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="Delete" ToolTip="Delete" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogImpConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            Import the <%=Application["appenduserterm"]%>s selected in the filter now?
            <asp:ImageButton ID="btnImp" runat="server" OnClick="btnImp_Click" AlternateText="Import" ToolTip="Import" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            <p>Name <asp:TextBox ID="tbName" runat="server" /></p>
            <p>Server <asp:TextBox ID="tbDBServer" runat="server" /></p>
            <p>Database <asp:TextBox ID="tbDBName" runat="server" /></p>
            <p>Database Table <asp:TextBox ID="tbTableName" runat="server" /></p>
            <p>User <asp:TextBox ID="tbUser" runat="server" /></p>
            <p>Password <asp:TextBox ID="tbPass" runat="server" TextMode="Password" /></p>
            <p>Table <asp:TextBox ID="tbLSDTableName" runat="server" /></p>
            <p>Auto Import <x2:WebDropDown ID="ddDBImpIntvl" runat="server" /></p>
            <p>Run Order <asp:TextBox ID="tbRunOrder" runat="server" /></p>
            <asp:Label ID="lbMSG" runat="server" /><br />
            <asp:ImageButton ID="btnUpdate" runat="server" OnClick="btnUpdate_Click" AlternateText="Save" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg2" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogRes" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbTotal" runat="server" /><br />
            <asp:Label ID="lbValid" runat="server" /><br />
            <asp:Label ID="lbNullPK" runat="server" /><br />
            <asp:Label ID="lbInvalidPK" runat="server" /><br />
            <asp:Label ID="lbLicense" runat="server" /><br />
            <asp:Label ID="lbFilterout" runat="server" /><br />
        </Template></ContentPane></x1:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textOP" runat="server" />
        </div>
    </form>
</body>
</html>
