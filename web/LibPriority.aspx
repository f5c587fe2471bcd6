<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibPriority" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" NavigateUrl="PriorityDetail.aspx" Text="Add" />
        <x0:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_priority_id">
            <Columns>
                <x0:TemplateDataField Key="sys_priority_id"><ItemTemplate><asp:HyperLink ID="hlPriority" runat="server" NavigateUrl='<%# "PriorityDetail.aspx?sys_priority_id=" + HttpUtility.UrlEncode(DataBinder.Eval(Container, "DataItem.sys_priority_id").ToString()) %>' Text='<%# DataBinder.Eval(Container, "DataItem.sys_priority_id") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="sys_prioritysla" DataFieldName="sys_prioritysla"><Header Text="SLA" /></x0:BoundDataField>
                <x0:TemplateDataField Key="Sites"><ItemTemplate><asp:ImageButton ID="btnSite" runat="server" AlternateText="Sites" OnClick="btnSite_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_priority_id") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Order"><ItemTemplate><asp:ImageButton ID="btnPriorityUp" runat="server" AlternateText="Up" CommandName="Up" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_priority_id") + "_" + DataBinder.Eval(Container, "DataItem.sys_priority_order") %>' /><asp:ImageButton ID="btnPriorityDown" runat="server" AlternateText="Down" CommandName="Down" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_priority_id") + "_" + DataBinder.Eval(Container, "DataItem.sys_priority_order") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Delete"><ItemTemplate><asp:ImageButton ID="btnDelPre" runat="server" AlternateText="Delete" OnClick="btnDelPre_Click" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_priority_id") %>' /></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbConfirm" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="Delete" /></Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogDelInfo" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbDelMSG" runat="server" /></Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogSelSite" runat="server" WindowState="Hidden"><ContentPane><Template><x0:WebDataGrid ID="dgSiteList" runat="server" />
        <x0:WebDataGrid ID="dgSiteListWithoutCom" runat="server" /></Template></ContentPane></x1:WebDialogWindow>
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
