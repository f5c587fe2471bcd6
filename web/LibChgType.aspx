<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibChgType" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addType() {
    document.getElementById('<%=textOP.ClientID%>').value = 'Add';
    document.getElementById('<%=textTypeH.ClientID%>').value = '';
    document.getElementById('<%=textType.ClientID%>').value = '';
    document.getElementById('<%=textDesc.ClientID%>').value = '';
    document.getElementById('<%=dialogInfo.ClientID%>').style.display = '';
}
function delType(type) {
    document.getElementById('<%=textTypeH.ClientID%>').value = type;
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <input type="button" id="btnAdd" value="Add" onclick="addType()" />
        <igg:WebDataGrid ID="dgChangeType" runat="server" AutoGenerateColumns="false" OnPageIndexChanged="dgChangeType_PageIndexChanged">
            <Columns>
                <igg:TemplateDataField Key="sys_changetype">
                    <Header Text="Type" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_changetype") %>' Text='<%# Eval("sys_changetype") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField DataFieldName="sys_changetype_description" Key="sys_changetype_description"><Header Text="Description" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <p>Type <asp:TextBox ID="textType" runat="server" /> Description <asp:TextBox ID="textDesc" runat="server" />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
            <asp:ImageButton ID="btnCabGroup" runat="server" AlternateText="Approval template" OnClick="btnCabGroup_Click" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" /></p>
            <p><asp:Label ID="lbMSG" runat="server" /> <asp:Label ID="lbDelMSG" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textOP" runat="server" style="display:none" /><asp:TextBox ID="textTypeH" runat="server" style="display:none" />
    </form>
</body>
</html>
