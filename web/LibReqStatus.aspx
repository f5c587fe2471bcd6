<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibReqStatus" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" OnClick="btnAddPre_Click" OnClientClick="document.getElementById('textOP').value='Add';document.getElementById('textStatus').value='';document.getElementById('dialogInfo').style.display='';return false;" AlternateText="Add" />
        <x0:WebDataGrid ID="dgRequestStatus" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_status_ID">
            <Columns>
                <x0:TemplateDataField Key="sys_status"><Header Text="Status" /><ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" OnClick="btnEditPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_status_ID") %>' Text='<%# DataBinder.Eval(Container, "DataItem.sys_status") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="sys_suspend"><Header Text="Type" /><ItemTemplate><%# GetStatusName(DataBinder.Eval(Container, "DataItem.sys_suspend")) %></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Access"><ItemTemplate><asp:ImageButton ID="btnAccess" runat="server" AlternateText="Access" OnClick="btnAccess_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_status_ID") %>' /><asp:ImageButton ID="btnDelPre" runat="server" AlternateText="Delete" OnClick="btnDelPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_status_ID") %>' /></ItemTemplate></x0:TemplateDataField>
            </Columns>
            <EmptyRowsTemplate><asp:Label ID="LabelNoRecord" runat="server" /></EmptyRowsTemplate>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            Status <asp:TextBox ID="textStatus" runat="server" ClientIDMode="Static" /><br />
            Behaviour <x2:WebDropDown ID="ddOnStatus" runat="server" /><br />
            Allow End User <x2:WebDropDown ID="ddAllowUser" runat="server" /><br />
            Force Colour <x2:WebDropDown ID="ddForceColor" runat="server" /><br />
            Colour <asp:TextBox ID="textFieldColor" runat="server" /> <x3:RadColorPicker ID="cpField" runat="server" /><br />
            <asp:Label ID="lblchgstatus" runat="server" Text="Change Status" /> <x2:WebDropDown ID="ddchangeStatus" runat="server" /><br />
            <asp:Label ID="lblNoOfDays" runat="server" Text="Days" /> <asp:TextBox ID="txtNoOfDays" runat="server" /><br />
            <asp:Label ID="lblSolution" runat="server" Text="Solution" /> <asp:TextBox ID="txtSolution" runat="server" /><br />
            <asp:Label ID="lblClosedby" runat="server" Text="Closed By" /> <asp:TextBox ID="txtClosedby" runat="server" /><br />
            <asp:Label ID="lbMSG" runat="server" /><br />
            <asp:ImageButton ID="btnUpdate" runat="server" OnClick="btnUpdate_Click" AlternateText="Save" />
            <asp:ImageButton ID="btnClose" runat="server" OnClick="btnClose_Click" AlternateText="Close" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" /> <asp:HyperLink ID="hlChgDef" runat="server" /><br />
            <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="Yes" />
            <asp:ImageButton ID="btnDelClose" runat="server" OnClick="btnDelClose_Click" AlternateText="No" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg1" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogSelUserAccess" runat="server" WindowState="Hidden"><ContentPane><Template>
            <x1:WebTab ID="tabAccess" runat="server"><Tabs><x1:ContentTabItem Text="Users" /><x1:ContentTabItem Text="Groups" /></Tabs></x1:WebTab>
            <x0:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false" >
                <Columns>
                    <x0:BoundDataField Key="Name" DataFieldName="sys_username" />
                </Columns>
            </x0:WebDataGrid>
            <x0:WebDataGrid ID="dgGrpList" runat="server" AutoGenerateColumns="false" >
                <Columns>
                    <x0:BoundDataField Key="Name" DataFieldName="sys_analgroup" />
                </Columns>
            </x0:WebDataGrid>
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <div style="display:none">
            <asp:TextBox ID="textOP" runat="server" />
            <asp:TextBox ID="textStatusIDH" runat="server" />
        </div>
    </form>
</body>
</html>
