<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibImpact" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" AlternateText="Add" OnClientClick="document.getElementById('textOP').value='Add';document.getElementById('textNameH').value='';document.getElementById('dialogInfo').style.display='';return false;" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_impact"><Header Text="Impact" /><ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" Text='<%# Eval("sys_impact") %>' CommandArgument='<%# Eval("sys_impact") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_impact_description" DataFieldName="sys_impact_description"><Header Text="Description" /></igg:BoundDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textNameH').value='<%# Eval("sys_impact") %>';document.getElementById('dialogDelConfirm').style.display='';void(0);">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <asp:Label ID="Label1" runat="server" />
            <asp:Label ID="Label2" runat="server" Text="Impact" /> <asp:TextBox ID="textName" runat="server" /><br />
            <asp:Label ID="Label3" runat="server" Text="Description" /> <asp:TextBox ID="textDesc" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="textName" ErrorMessage="*" EnableClientScript="false" /><br />
            <asp:Label ID="lbMSG" runat="server" />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textOP" runat="server" ClientIDMode="Static" style="display:none" />
        <asp:TextBox ID="textNameH" runat="server" ClientIDMode="Static" style="display:none" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
