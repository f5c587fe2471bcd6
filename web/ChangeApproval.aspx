<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeApproval" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:ImageButton ID="btnAddUserPre" runat="server" AlternateText="Add Approver" OnClick="btnAddUserPre_Click" />
        <asp:ImageButton ID="btnAddGrpPre" runat="server" AlternateText="Add CAB Group" OnClick="btnAddCabPre_Click" />
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_changeapproval_id">
            <Columns>
                <iggrid:BoundDataField Key="sys_changeapproval_id" DataFieldName="sys_changeapproval_id"><Header Text="ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_username" DataFieldName="sys_username"><Header Text="Approver" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_cab" DataFieldName="sys_cab"><Header Text="CAB" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="State">
                    <Header Text="State" />
                    <ItemTemplate><asp:LinkButton ID="btnState" runat="server" CommandArgument='<%# Eval("sys_changeapproval_id") %>' Text='<%# GetStateName(Eval("sys_approval_state")) %>' OnClick="btnStateClick" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Dependency">
                    <Header Text="Depends On" />
                    <ItemTemplate><asp:LinkButton ID="btnDependency" runat="server" CommandArgument='<%# Eval("sys_changeapproval_id") %>' Text='<%# GetDependency(Eval("sys_changeapproval_id")) %>' OnClick="btnDependencyClick" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="sys_approval_commment"><Header Text="Comment" /></iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="DeletePre">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textIDH.ClientID %>').value='<%# Eval("sys_changeapproval_id") %>';document.getElementById('<%= btnDel.ClientID %>').click();">Delete</a></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textOP" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </div>
        <ig:WebDialogWindow ID="dialogSelUser" runat="server" WindowState="Hidden"><ContentPane><Template>
        <iggrid:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:TemplateDataField Key="User">
                    <Header Text="Analyst" />
                    <ItemTemplate><asp:LinkButton ID="btnAddUser" runat="server" CommandArgument='<%# Eval("sys_username") %>' Text='<%# Eval("sys_username") %>' OnClick="btnAddUser_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelCab" runat="server" WindowState="Hidden"><ContentPane><Template>
        <iggrid:WebDataGrid ID="dgCabList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:TemplateDataField Key="Cab">
                    <Header Text="CAB Group" />
                    <ItemTemplate><asp:LinkButton ID="btnAddCab" runat="server" CommandArgument='<%# Eval("sys_cab") %>' Text='<%# Eval("sys_cab") %>' OnClick="btnAddCab_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelDepend" runat="server" WindowState="Hidden"><ContentPane><Template>
        <iggrid:WebDataGrid ID="dgApprvalDepd" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:BoundDataField Key="sys_changeapproval_id" DataFieldName="sys_changeapproval_id"><Header Text="ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_username" DataFieldName="sys_username"><Header Text="Approver" /></iggrid:BoundDataField>
            </Columns>
        </iggrid:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
        <p>Comment: <asp:TextBox ID="textCommt" runat="server" TextMode="MultiLine" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save Comment" OnClick="btnUpdate_Click" />
        <asp:Label ID="lbInfoMsg" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogState" runat="server" WindowState="Hidden"><ContentPane><Template>
        <p>State: <iglist:WebDropDown ID="ddState" runat="server"></iglist:WebDropDown>
        <asp:ImageButton ID="btnUpdState" runat="server" AlternateText="Save State" OnClick="btnUpdState_Click" />
        <asp:Label ID="lbStateMsg" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
    </form>
</body>
</html>
