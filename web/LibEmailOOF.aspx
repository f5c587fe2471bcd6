<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibEmailOOF" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addMsg() {
    document.getElementById('<%=textOP.ClientID%>').value = 'Add';
    document.getElementById('<%=tbIdH.ClientID%>').value = '';
    document.getElementById('<%=textName.ClientID%>').value = '';
    document.getElementById('<%=dialogInfo.ClientID%>').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        
        <input type="button" id="btnAdd" value="Add" onclick="addMsg()" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_oofmsg_text">
                    <Header Text="Message" />
                    <ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_oofmsg_id") %>' Text='<%# Eval("sys_oofmsg_text") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_casesensitive">
                    <Header Text="Case Sensitive" />
                    <ItemTemplate><%# GetCaseSensitive(Eval("sys_casesensitive")) %></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMSG" runat="server" />
            <p>Message <asp:TextBox ID="textName" runat="server" /> <asp:CheckBox ID="chkCaseSensitive" runat="server" Text="Case sensitive" /></p>
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="tbIdH" runat="server" style="display:none" />
        <asp:TextBox ID="textOP" runat="server" style="display:none" />
    </form>
</body>
</html>
