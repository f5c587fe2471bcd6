<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibUrgency" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" AlternateText="Add" OnClientClick="document.getElementById('textOP').value='Add';document.getElementById('textNameH').value='';document.getElementById('dialogInfo').style.display='';return false;" />
        <x0:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_urgency_id">
            <Columns>
                <x0:BoundDataField Key="sys_urgency" DataFieldName="sys_urgency"><Header Text="Urgency" /></x0:BoundDataField>
                <x0:BoundDataField Key="sys_urgency_description" DataFieldName="sys_urgency_description"><Header Text="Description" /></x0:BoundDataField>
                <x0:TemplateDataField Key="Edit"><ItemTemplate><asp:LinkButton ID="btnEdit" runat="server" Text="Edit" OnClick="btnEditPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_urgency") %>' /></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="Label1" runat="server" />
            <asp:Label ID="Label2" runat="server" Text="Urgency" /> <asp:TextBox ID="textName" runat="server" /><br />
            <asp:Label ID="Label3" runat="server" Text="Description" /> <asp:TextBox ID="textDesc" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="textName" ErrorMessage="*" EnableClientScript="false" /><br />
            <asp:Label ID="lbMSG" runat="server" />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden" />
        <div style="display:none">
            <asp:TextBox ID="textOP" runat="server" />
            <asp:TextBox ID="textNameH" runat="server" />
        </div>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
