<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysBRList" %>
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
        <p><asp:Label ID="lbTTL" runat="server" /> <asp:HyperLink ID="hlBRAdd" runat="server" Text="Add" /></p>
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_businessrule_id">
            <Columns>
                <igg:TemplateDataField Key="sys_businessrule_name">
                    <Header Text="Name" />
                    <ItemTemplate><a href="<%# GetBRInfoUrl(Eval("sys_businessrule_id")) %>"><%# HttpUtility.HtmlEncode(Eval("sys_businessrule_name")) %></a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField Key="sys_businessrule_desc" DataFieldName="sys_businessrule_desc"><Header Text="Description" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_businessrule_priority" DataFieldName="sys_businessrule_priority"><Header Text="Priority" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Enabled"><Header Text="Enabled" /></igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="#" onclick="document.getElementById('<%# textIDH.ClientID %>').value='<%# Eval("sys_businessrule_id") %>';document.getElementById('<%# btnDel.ClientID %>').click();return false;">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
        </div>
        <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
    </form>
</body>
</html>
