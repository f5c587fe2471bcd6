<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGCabGrp" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:ImageButton ID="btnAddPre" runat="server" AlternateText="Add"
            OnClientClick="document.getElementById('textOP').value='Add';document.getElementById('textNameH').value='';document.getElementById('textName').value='';document.getElementById('textDesc').value='';document.getElementById('dialogInfo').style.display='';return false;" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_cab"><Header Text="Group" /><ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" Text='<%# Eval("sys_cab") %>' CommandArgument='<%# Eval("sys_cab") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_cab_description" DataFieldName="sys_cab_description"><Header Text="Description" /></igg:BoundDataField>
                <igg:TemplateDataField Key="members"><Header Text="Members" /><ItemTemplate><asp:ImageButton ID="btnEditAnalystPre" runat="server" AlternateText="Members" CommandArgument='<%# Eval("sys_cab") %>' OnClick="btnEditAnalystPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textNameH').value='<%# Eval("sys_cab") %>';document.getElementById('dialogDelConfirm').style.display='';void(0);">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
        <p>
            <asp:Label ID="lbName" runat="server" Text="Name" /> <asp:TextBox ID="textName" runat="server" ClientIDMode="Static" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="textName" ErrorMessage="*" EnableClientScript="false" />
            <asp:Label ID="Label3" runat="server" Text="Description" /> <asp:TextBox ID="textDesc" runat="server" ClientIDMode="Static" />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
            <asp:Label ID="lbMSG" runat="server" /><asp:Label ID="Label1" runat="server" />
        </p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template>
        <p><asp:Label ID="lbDelMSG" runat="server" /> <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelUser" runat="server"><ContentPane><Template>
        <igg:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField Key="sys_username" DataFieldName="sys_username"><Header Text="User" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:TextBox ID="textOP" runat="server" ClientIDMode="Static" style="display:none" />
        <asp:TextBox ID="textNameH" runat="server" ClientIDMode="Static" style="display:none" />
    </form>
</body>
</html>
