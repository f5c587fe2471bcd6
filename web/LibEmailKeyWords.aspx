<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibEmailKeyWords" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addKeyword() {
    document.getElementById('<%=textOP.ClientID%>').value = 'Add';
    document.getElementById('<%=textNameH.ClientID%>').value = '';
    document.getElementById('<%=textName.ClientID%>').value = '';
    document.getElementById('<%=textReqType.ClientID%>').value = '';
    document.getElementById('<%=dialogInfo.ClientID%>').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <input type="button" id="btnAdd" value="Add" onclick="addKeyword()" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_keyword">
                    <Header Text="Keyword" />
                    <ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_keyword") %>' Text='<%# Eval("sys_keyword") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_casesensitive">
                    <Header Text="Case Sensitive" />
                    <ItemTemplate><%# GetCaseSensitive(Eval("sys_casesensitive")) %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField DataFieldName="sys_requesttype_id" Key="sys_requesttype_id"><Header Text="Request Type" /></igg:BoundDataField>
                <igg:TemplateDataField Key="sys_requestclass_id">
                    <Header Text="Request Class" />
                    <ItemTemplate><%# GetReqClassNameFrm(Eval("sys_requestclass_id")) %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField DataFieldName="sys_request_status" Key="sys_request_status"><Header Text="Status" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <p>Keyword <asp:TextBox ID="textName" runat="server" /> <asp:Label ID="lbName" runat="server" />
            <asp:CheckBox ID="chkCaseSensitive" runat="server" Text="Case sensitive" /></p>
            <p><asp:Label ID="lbReqType2" runat="server" /> <asp:TextBox ID="textReqType" runat="server" /> <asp:Label ID="lbReqType" runat="server" />
            <asp:ImageButton ID="btnSelRequestTypePre" runat="server" AlternateText="Select" OnClick="btnSelRequestTypePre_Click" />
            <asp:ImageButton ID="btnClearRequestTypePre" runat="server" AlternateText="Clear" OnClick="btnClearRequestTypePre_Click" /></p>
            <p><asp:Label ID="lbReqClass" runat="server" /> <igl:WebDropDown ID="ddReqClass" runat="server" />
            <asp:Label ID="lbReqStatus" runat="server" /> <igl:WebDropDown ID="ddReqStatus" runat="server" /></p>
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
            <p><asp:Label ID="lbMSG" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRequestTypes" runat="server"><ContentPane><Template>
            <ignav:WebDataTree ID="treeRequestTypes" runat="server" OnNodeClick="treeRequestTypes_NodeClick" />
            <asp:ImageButton ID="btnSelRequestType" runat="server" AlternateText="OK" OnClick="btnSelRequestType_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textOP" runat="server" style="display:none" /><asp:TextBox ID="textNameH" runat="server" style="display:none" />
    </form>
</body>
</html>
