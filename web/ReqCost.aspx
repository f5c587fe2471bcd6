<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReqCost" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_cost_id">
            <Columns>
                <igg:TemplateDataField Key="sys_cost_date">
                    <Header Text="Date" />
                    <ItemTemplate><a href="<%# GetTransactionUrl(Eval("sys_cost_id")) %>"><%# Eval("sys_cost_date") %></a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField Key="sys_cost_description" DataFieldName="sys_cost_description"><Header Text="Description" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_cost_value" DataFieldName="sys_cost_value"><Header Text="Cost" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="#" onclick="document.getElementById('<%# textIDH.ClientID %>').value='<%# Eval("sys_cost_id") %>';document.getElementById('<%# btnDel.ClientID %>').click();return false;">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:HyperLink ID="hlCostAdd" runat="server" Text="Add" />
        <asp:Label ID="lbCostTotal" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
        </div>
    </form>
</body>
</html>
