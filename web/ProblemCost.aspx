<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCost" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_cost_date"><Header Text="Date" /><ItemTemplate><a href="<%# GetTransactionUrl(Eval("sys_cost_id")) %>"><%# Eval("sys_cost_date") %></a></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_cost_description" DataFieldName="sys_cost_description"><Header Text="Summary" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_cost_value" DataFieldName="sys_cost_value"><Header Text="Cost" /></igg:BoundDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textIDH').value='<%# Eval("sys_cost_id") %>';document.getElementById('btnDel').click();">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="lbCostTotal" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" ClientIDMode="Static" style="display:none" />
            <asp:TextBox ID="textOP" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" ClientIDMode="Static" AlternateText="Delete" OnClick="btnDel_Click" style="display:none;" />
        </div>
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlCostAdd" runat="server" Text="Add" />
    </form>
</body>
</html>
