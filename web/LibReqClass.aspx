<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibReqClass" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.NavigationControls" TagPrefix="x6" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" OnClientClick="document.getElementById('textCurrClassH').value='';document.getElementById('textClass').value='';document.getElementById('textDesc').value='';document.getElementById('txtRplEmail').value='';document.getElementById('lbErrorMsg').innerHTML='';document.getElementById('dialogInfo').style.display='';return false;" AlternateText="Add" />
        <x0:WebDataGrid ID="dgRequestClass" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_requestclass_id">
            <Columns>
                <x0:TemplateDataField Key="sys_requestclass_id"><ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" OnClick="btnEditPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_requestclass_id") %>' Text='<%# DataBinder.Eval(Container, "DataItem.sys_requestclass_id") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="sys_requestclass_desc" DataFieldName="sys_requestclass_desc"><Header Text="Description" /></x0:BoundDataField>
                <x0:TemplateDataField Key="Types"><ItemTemplate><asp:ImageButton ID="btnClassRequestTypes" runat="server" AlternateText="Types" OnClick="btnClassRequestTypes_Click" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_requestclass_id") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Delete"><Header Text="" /><ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textCurrClassH.ClientID %>').value='<%# DataBinder.Eval(Container, "DataItem.sys_requestclass_id") %>';document.getElementById('<%= dialogConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate></x0:TemplateDataField>
            </Columns>
            <EmptyRowsTemplate><asp:Label ID="LabelNoRecord" runat="server" /></EmptyRowsTemplate>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="Label1" runat="server"><%=Application["apprequestterm"]%> Class</asp:Label> <asp:TextBox ID="textClass" runat="server" ClientIDMode="Static" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="textClass" ErrorMessage="*" EnableClientScript="false" /><br />
            <asp:Label ID="Label2" runat="server" Text="Description" /> <asp:TextBox ID="textDesc" runat="server" ClientIDMode="Static" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="textDesc" ErrorMessage="*" EnableClientScript="false" /><br />
            <asp:Label ID="lblAltEmail" runat="server" Text="Alternative Email" /> <asp:TextBox ID="txtRplEmail" runat="server" ClientIDMode="Static" /><br />
            <asp:Label ID="lbAdd2NewUser" runat="server" /> <asp:CheckBox ID="chkNewUser" runat="server" /><br />
            <asp:Label ID="lbAdd2NewEndUser" runat="server" /> <asp:CheckBox ID="chkNewEndUser" runat="server" /><br />
            <asp:Label ID="lbClose" runat="server" /> <asp:CheckBox ID="chkComplete" runat="server" /><br />
            <asp:Label ID="lbFrmGen" runat="server" /> <asp:CheckBox ID="chkFrmGen" runat="server" /><br />
            <asp:Label ID="lblOnlyFrm" runat="server" /> <asp:CheckBox ID="chkOnlyFrm" runat="server" /><br />
            <asp:Label ID="lbErrorMsg" runat="server" ClientIDMode="Static" EnableViewState="false" /><br />
            <asp:Label ID="lblCForms" runat="server" /><br />
            <asp:Label ID="lblAnal" runat="server" /> <asp:CheckBox ID="chkAnal" runat="server" />
            <asp:Label ID="lblEuser" runat="server" /> <asp:CheckBox ID="chkEuser" runat="server" />
            <asp:Label ID="lblSpawn" runat="server" /> <asp:CheckBox ID="chkSpawn" runat="server" /><br />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:Panel ID="Panel2" runat="server" />
        <x1:WebDialogWindow ID="dialogConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="msgPrompt" runat="server" /><br />
            <asp:ImageButton ID="btnDelete" runat="server" AlternateText="Delete" OnClick="btnDeleteClass_Clicked" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogRequestTypes" runat="server" WindowState="Hidden"><ContentPane><Template>
            <x6:WebDataTree ID="treeRequestTypes" runat="server" />
            <asp:ImageButton ID="btnUpdateReqTypes" runat="server" AlternateText="Save" OnClick="btnUpdateReqTypes_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogReqSelClass" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbBeforeDel" runat="server" /><br />
            <asp:Label ID="lbBeforeDel2" runat="server" /> <x2:WebDropDown ID="listRequestClass" runat="server" />
            <asp:ImageButton ID="btnReplaceDelete" runat="server" AlternateText="Replace and Delete" OnClick="btnReplaceDelete_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogDefNot" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="Label3" runat="server" Text="The default class cannot be deleted." />
            <asp:Panel ID="Panel1" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textCurrClassH" runat="server" />
            <asp:ImageButton ID="DeleteClass" runat="server" OnClick="DeleteClass_Click" AlternateText="Delete Class" />
        </div>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
